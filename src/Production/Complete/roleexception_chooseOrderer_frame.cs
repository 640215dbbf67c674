/*
 * Lists completed process-step records in a DataGridPro grid and, when a row is double-clicked,
 * hands back that row's document number. Init builds four bound columns whose DataField values
 * equal the query's column names, so ShowAll and SearchResult must keep those names. Page_Load
 * loads every row on the first request and then acts on a command left in Session["Event"]:
 * "ShowAll" reloads everything and "Search" filters by Session["EventArg"]. Both queries share one
 * connection field, which they open for the query and close after the grid has bound.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.Production.Complete
{
	public class roleexception_chooseOrderer_frame : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private SqlConnection sqlconnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#region Page_Load
		private void Page_Load(object sender, EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				DataGridPro1.szColumnsWidth = "80,30";
				ShowAll();
			}
			// The command is cleared after it runs so a later postback of this frame does not
			// repeat it.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString() )
				{
					case "ShowAll":
						ShowAll();
						Session["Event"] = null;
						break;
					case "Search":
						SearchResult();
						Session["Event"] = null;
						break;
				}
			}
		}
		#endregion

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.roleexception_chooseOrderer_frame_Init);

		}

		#region ShowDataGrid
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}
		#endregion

		#region ShowAll
		private void ShowAll()
		{
			SqlCommand scommand = new SqlCommand();
			scommand.CommandText = " SELECT  生产控制_工序完工.单据编号 ,  生产控制_工序完工.单据行号 , 生产控制_工序完工.生产订单号 ,  ";
			// The alias returns the fourth column under the name that Init's fourth BoundColumn
			// binds to.
			scommand.CommandText +="  生产控制_工序完工.工序名称 as 工序代号 ";
			scommand.CommandText +="  FROM 生产控制_工序完工     ";
			scommand.CommandText +="  ORDER BY 生产控制_工序完工.单据编号          ASC,   生产控制_工序完工.单据行号         ASC  ";
			scommand.Connection = sqlconnection1;
			sqlconnection1.Open();
			SqlDataReader sdreader = scommand.ExecuteReader();
			// The reader is closed only after binding, because DataBind reads rows from it while
			// it is still open.
			ShowDataGrid(sdreader);
			sdreader.Close();
			sqlconnection1.Close();
		}
		#endregion
 
		#region SearchResult
		
		private void SearchResult()
		{
			SqlCommand scommand = new SqlCommand();
			scommand.CommandText = "  SELECT  生产控制_工序完工.单据编号 ,  生产控制_工序完工.单据行号 , 生产控制_工序完工.生产订单号 ,  ";
			scommand.CommandText +=" 生产控制_工序完工.工序名称 as 工序代号  ";

			// This is a substring match on the document number: an EventArg of 015 matches A0152
			// and 0150.
			scommand.CommandText+=" FROM 生产控制_工序完工   where   (生产控制_工序完工.单据编号 like '%' + @EventArg + '%' )   ";
			// Session["EventArg"] must be set before this runs, because ToString on a missing
			// entry throws. It is cleared at the end, so the next search needs a fresh value.
			scommand.Parameters.Add(new SqlParameter("@EventArg", Session["EventArg"].ToString()));
			scommand.CommandText +="  ORDER BY 生产控制_工序完工.单据编号          ASC,   生产控制_工序完工.单据行号         ASC  ";
			scommand.Connection = sqlconnection1;
			sqlconnection1.Open();
			SqlDataReader sdreader = scommand.ExecuteReader();
			ShowDataGrid(sdreader);
			sdreader.Close();
			sqlconnection1.Close();
			Session["EventArg"] = null;


		}

		#endregion
 
		#region  在DataGridPro中双击某行，获得该行相关单据信息
		/// <summary>
		/// 双击某行触发事件
		/// </summary>
		/// <param name="theDataGrid">在DtaGridPro中定义的DataGrid控件实例</param>
		/// <param name="iMouseDblClickedRowIndex">被双击行的索引</param>
		/// <param name="iMouseDblClickedColumnIndex">被双击列的索引</param>
		private void DblclickRowd( ref DataGrid theDataGrid , int iMouseDblClickedRowIndex , int iMouseDblClickedColumnIndex )
		{
			// Cell 0 holds the document number, the first column added in Init.
			string str_ID = ((TableRow)(this.DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex])).Cells[0].Text.Trim();
			Session.Add("ProductionID" , str_ID);
			// Sets the dialog's return value to SubmitForm for the opening window to read, then
			// closes the dialog. The chosen number itself travels in Session["ProductionID"].
			JSUtil.ExecuteBlock(this,"window.returnValue='SubmitForm'");
            JSUtil.CloseWindow(this);
		}
		#endregion

		private void roleexception_chooseOrderer_frame_Init(object sender, System.EventArgs e)
		{
			//在PageLoad事件中设定列宽
			this.DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(this.DblclickRowd);		//设置列标题，列数由theStringArray的大小决定
			string[] theStringArray = { "单据编号" ,"单据行号"  ,"生产订单号"    ,"工序代号"		};
			for(int i=0; i < theStringArray.Length ; ++i)
			{
				BoundColumn colTitle = new BoundColumn();
				colTitle.HeaderText = theStringArray[i];
				colTitle.DataField =  theStringArray[i];
				this.DataGridPro1.theDataGrid.Columns.Add( colTitle );
			}
		}
	
	}
}
