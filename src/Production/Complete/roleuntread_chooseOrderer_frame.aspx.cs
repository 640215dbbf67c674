/*
 * Lists stock transactions from 仓储库存_业务主表 that have detail lines in 仓储库存_业务子表, and lets a
 * double-click hand one transaction number back to the page that opened the dialog. The full list
 * is bound on the first request and again on a ShowAll event, while a Search event narrows it to
 * numbers containing Session["EventArg"]. Columns are built in the Init handler and bound by
 * alias, and the chosen value leaves through Session["ProductionID"].
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;
using System.Configuration;

namespace brametra.Production.Complete
{
	/// <summary>
	/// roleuntread_chooseOrderer_frame 的摘要说明。
	/// </summary>
	public class roleuntread_chooseOrderer_frame : System.Web.UI.Page
	{
		private SqlConnection sqlconnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
		
			// The first request shows the full list without waiting for an event.
			if(!IsPostBack)
			{
				DataGridPro1.szColumnsWidth="80,30";	
				ShowAll();
			}
			

			// Event is cleared after a handled case so its query runs once; any other value is
			// left untouched.
			if (Session["Event"]!=null)
				switch (Session["Event"].ToString())
				{
					
					case "ShowAll":
						ShowAll(); 
						Session["Event"] =null;
						break;
					case "Search":
						SearchResult();	 
						Session["Event"] =null;
						break;
					
				}
		}

        protected override void OnInit(System.EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // base.OnInit raises Init, so the column-building handler attached in
            // InitializeComponent runs here.
            base.OnInit(e);
        }
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.roleuntread_chooseOrderer_frame_Init);

        }

        #region Web 窗体设计器生成的代码
        
        #endregion

		//=========================================================================
		/// <summary>
		/// 说明：ShowDataGrid
		/// 功能：用于把查询的结果绑定到DataGridPro1上
		/// </summary>
		//=========================================================================
		private void ShowDataGrid(SqlDataReader dreader) 
		{
			
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
			
		}

		private void ShowAll()
		{

			SqlCommand thecommand = new SqlCommand();
			
		
			
			// DISTINCT turns the join, which gives one row per detail line, into one row per
			// transaction. The fixed filter values in this WHERE are repeated in SearchResult, so
			// a change to one query needs the same change in the other.
			thecommand.CommandText="  SELECT DISTINCT  仓储库存_业务主表.单据编号  as 交易代号,仓储库存_业务主表.单据日期 as 交易日期 , ";
			thecommand.CommandText=thecommand.CommandText+" 仓储库存_业务主表.业务编号 ,   仓储库存_业务主表.业务单位 as 厂商代号,  仓储库存_业务主表.状态 as 更新库存   ";
			thecommand.CommandText=thecommand.CommandText+" FROM 仓储库存_业务主表 ,      仓储库存_业务子表   ";
			thecommand.CommandText=thecommand.CommandText+" WHERE ( 仓储库存_业务子表.业务编号 = 仓储库存_业务主表.业务编号 ) and   ";
			thecommand.CommandText=thecommand.CommandText+" ( 仓储库存_业务子表.单据编号 = 仓储库存_业务主表.单据编号 )  ";
			thecommand.CommandText=thecommand.CommandText+" and   ( 仓储库存_业务主表.业务编号 = '8102' ) and     ( 仓储库存_业务主表.有无订单 in ( 'R' ) ) and   ";
			thecommand.CommandText=thecommand.CommandText+" ( 仓储库存_业务主表.状态 in ( 'OP','CL' ) ) and ( 仓储库存_业务主表.反冲类型 = 'N' ) and ";
			thecommand.CommandText=thecommand.CommandText+" (仓储库存_业务子表.工序名称 is not null )   ORDER BY 仓储库存_业务主表.单据编号          ASC";
			thecommand.Connection = sqlconnection1;
			sqlconnection1.Open();
		

			SqlDataReader dreader ;
			dreader = thecommand.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlconnection1.Close();
		}

		private void SearchResult()
		{
			SqlCommand thecommand = new SqlCommand();
			

				thecommand.CommandText="SELECT DISTINCT  仓储库存_业务主表.单据编号  as 交易代号,仓储库存_业务主表.单据日期 as 交易日期 , ";
				thecommand.CommandText=thecommand.CommandText+" 仓储库存_业务主表.业务编号 ,   仓储库存_业务主表.业务单位 as 厂商代号,  仓储库存_业务主表.状态 as 更新库存   ";
				thecommand.CommandText=thecommand.CommandText+" FROM 仓储库存_业务主表 ,      仓储库存_业务子表   ";
				// Adds a substring match on 单据编号: the text "05" keeps numbers such as "R0051", an
				// empty text keeps all rows, and % or _ act as wildcards.
				thecommand.CommandText=thecommand.CommandText+" WHERE ( 仓储库存_业务子表.业务编号 = 仓储库存_业务主表.业务编号 ) and (仓储库存_业务主表.单据编号 like '%'+@searchText+'%' ) and";
				thecommand.CommandText=thecommand.CommandText+" ( 仓储库存_业务子表.单据编号 = 仓储库存_业务主表.单据编号 )  ";
				thecommand.CommandText=thecommand.CommandText+" and   ( 仓储库存_业务主表.业务编号 = '8102' ) and     ( 仓储库存_业务主表.有无订单 in ( 'R' ) ) and   ";
				thecommand.CommandText=thecommand.CommandText+" ( 仓储库存_业务主表.状态 in ( 'OP','CL' ) ) and ( 仓储库存_业务主表.反冲类型 = 'N' ) and ";
				thecommand.CommandText=thecommand.CommandText+" (仓储库存_业务子表.工序名称 is not null )   ORDER BY 仓储库存_业务主表.单据编号          ASC";
				// Session["EventArg"] must be set whenever Event is Search, because ToString on a
				// missing entry throws.
				thecommand.Parameters.Add(new SqlParameter("@searchText",Session["EventArg"].ToString()));
				thecommand.Connection = sqlconnection1;
				sqlconnection1.Open();
		

			
				SqlDataReader dreader ;
				dreader = thecommand.ExecuteReader();
				ShowDataGrid(dreader);
				dreader.Close();
				sqlconnection1.Close();
				// Cleared so the next search does not reuse this text.
				Session["EventArg"] =null;
		}

		private void DblclickRowd(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex) 
		{
			string strProvide;

			// Cells[0] is the first grid column, 交易代号 in the order built at Init, and only that
			// value is returned.
			strProvide=((System.Web.UI.WebControls.TableRow) DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[0].Text.Trim();
			// roleuntread_choose_frame reads ProductionID on a later load and puts it in whichever
			// box opened the dialog.
			Session.Add("ProductionID",strProvide);
			JSUtil.ExecuteBlock(this,"window.returnValue='SubmitForm'");
			JSUtil.CloseWindow(this);
			
		
		}

		private void roleuntread_chooseOrderer_frame_Init(object sender, System.EventArgs e)
		{

			// Hooked at Init together with the columns, so both exist on every request, postbacks
			// included.
			DataGridPro1.OnDblClick +=new DataGridPro.dlgtDblClickEventHandler(DblclickRowd);
			
			BoundColumn freeCol;
			// Each header doubles as the DataField, so it must match an alias in the queries; 业务编号
			// is selected but has no column here.
			string[] headStr={"交易代号","交易日期","厂商代号","更新库存"};
			for(int i=0;i<headStr.Length;i++)
			{
				freeCol=new BoundColumn();
				freeCol.HeaderText=headStr[i];
				freeCol.DataField=headStr[i];
				DataGridPro1.theDataGrid.Columns.Add(freeCol);
			}
		}

	
	}
}
