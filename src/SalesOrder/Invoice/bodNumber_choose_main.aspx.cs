/*
 * Lists shipment headers from 销售订单_出货主表 in a single-select grid, limited to 交易格式 '1' and a 销售类型
 * starting with 'O', and reports the user's pick through the session. The first load shows all
 * rows. Later loads act on a ShowAll or Search event left in Session Event and clear it once it is
 * handled. Selecting a row stores its first cell in Session Selection and resubmits
 * bodNumber_choose_top in frame_top. Double-clicking a row stores that cell in Session BodID and
 * closes the window with returnValue SubmitForm.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Security.Cryptography;
using brametra.CustomControl;

namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// bodNumber_choose_main 的摘要说明。
	/// </summary>
	public class bodNumber_choose_main : System.Web.UI.Page
	{
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected string [] strs;
		protected DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			// Handlers are attached on every request, postbacks included, because each request
			// builds a new page instance.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

			
			if (!this.Page.IsPostBack)
			{
				ShowAll();
			}
			
			// Now handle Main window SubmitForm Event
			if (Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					// Show All records
					case "ShowAll":
						ShowAll();
						Session["Event"] = null;
						break;
						// Search records
					case "Search":
						ShowSearchResult();
						Session["Event"] = null;
						break;     
				}
			}// End

		}

		#region Function Implementation
		// Search Results

		void ShowSearchResult()
		{
			
			string strSQLCmd;
			strSQLCmd = " select 出货单号,单据日期, 客户编号, 销售订单号,状态 from  销售订单_出货主表 "; 
			// The same pattern is tested against all five columns with OR, so a row matches if any
			// one of them contains the search text.
			strSQLCmd += " where (( 交易格式='1' and substring(销售类型,1,1) = 'O') and (出货单号 like @arg or 单据日期 like @arg or 客户编号 like @arg or 销售订单号 like @arg  or 状态 like @arg)) ";
			
			SqlCommand cmd = new SqlCommand();

			cmd.Connection = sqlConnection1;  
			cmd.CommandText = strSQLCmd;
			// Session EventArg must hold the search text; wrapped in % signs it becomes a
			// contains-match, so A12 gives %A12%. Passing it as a parameter keeps the text out of
			// the SQL string.
			cmd.Parameters.Add("@arg", SqlDbType.NVarChar).Value = "%" + Session["EventArg"].ToString() + "%";
			
			sqlConnection1.Open();
			SqlDataReader dataReader = cmd.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}

		void ShowDataGrid(SqlDataReader dataReader)
		{
			// A data reader can be bound only once and only while it is open, so both callers bind
			// before they close the reader and the connection.
			DataGridPro1.DataSource=dataReader;
			DataGridPro1.DataBind();
		}

		void ShowAll()
		{
			SqlCommand cmd = new SqlCommand();

			cmd.Connection = sqlConnection1;  
			cmd.CommandText = "SELECT 出货单号,单据日期,客户编号,销售订单号,状态 FROM 销售订单_出货主表 where( 交易格式='1' and substring(销售类型,1,1) = 'O') ORDER BY 出货单号,单据日期";

			sqlConnection1.Open();
			SqlDataReader dataReader = cmd.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}

		#endregion    

		#region Functions for DataGridPro
		
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			int iIndex=DataGridPro1.GetFirstSelectedItemIndex(); //currornt selection index
			//如果用户重又取消选择，应该让Top窗口知道此消息
			//注意：无论用户怎样操作，只能使得一个窗口复选框记录
			if (iIndex==-1) 
				{
				// Clearing Selection and resubmitting the top frame lets the top page disable its
				// 确定 button on reload when nothing is selected.
				this.Session["Selection"]=null;	
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bodNumber_choose_top");
				return;
				}
            
			// Column 0 holds the shipment number; empty cells render as &nbsp;, which is stripped
			// so an empty string is stored instead.
			string strTemp=DataGridPro1.theDataGrid.Items[iIndex].Cells[0].Text; 
			strTemp=strTemp.Replace("&nbsp;", ""); //If no data comfirm button is enalbled then error
			this.Session.Add("Selection",strTemp);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bodNumber_choose_top");
		}

		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			int iIndex=DataGridPro1.GetFirstSelectedItemIndex(); //currornt selection index
			string strTemp=DataGridPro1.theDataGrid.Items[iIndex].Cells[0].Text; 
			strTemp=strTemp.Replace("&nbsp;", ""); //If no data comfirm button is enalbled then error
			// A double-click skips the confirm step: it fills BodID, the same key the top page's
			// confirm button fills, and closes the window at once.
			this.Session.Add("BodID",strTemp);
			
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}


		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// base.OnInit raises Init, so it must follow InitializeComponent, which hooks
			// bodNumber_choose_main_Init; in the other order the grid columns would not be built.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.bodNumber_choose_main_Init);

		}
		#endregion

	
		private void bodNumber_choose_main_Init(object sender, System.EventArgs e)
		{
			//         *************  For DataGridPro ************
			DataGridPro1.bAllowMultiSelection=false;	//可以多选，可以复选=true,false;
			DataGridPro1.szColumnsWidth="60,100";
			DataGridPro1.Align=DataGridPro.GridAlign.Full;
			
			// Each name is both header text and DataField, so it must match a column returned by
			// ShowAll and ShowSearchResult.
			strs = new string [5];
			strs[0]="出货单号";
			strs[1]="单据日期";
			strs[2]="客户编号";
			strs[3]="销售订单号";
			strs[4]="状态";
		
			BoundColumn bcol;
			//String Format
			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{
				bcol=new BoundColumn();
				bcol.HeaderText=strs[i];
				bcol.DataField=strs[i];
				if (i==1)	
				{
					// Index 1 is 单据日期; {0:d} shows it as a short date with no time part.
					bcol.DataFormatString="{0:d}";
				}
				DataGridPro1.theDataGrid.Columns.Add(bcol);
			}
		}

		
	}
}
