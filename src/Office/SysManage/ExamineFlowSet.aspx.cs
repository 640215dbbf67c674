/*
 * Shows the approval-flow entry rows in a grid, either all rows or those matching a filter read
 * from Session["EventArg"] when Session["Event"] is "Filter". Every load saves the bound DataTable
 * in ViewState, so the click handlers can turn a grid row index into that row's entry number. A
 * single click points the top frame's form at ExamineFlowSet_top.aspx with that number. A
 * double-click stores the number in Session["RowInfo"] and opens Main_Setting.aspx in a modal
 * dialog.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.Office.SysManage
{
	public class ExamineFlowSet : System.Web.UI.Page
	{

		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Filled on each load or, in the click handlers, read back from ViewState.
		/// </summary>
		protected DataTable DTable;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				TableInit();
			}
			if(Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					// These commands are only cleared; the grid is not reloaded for them.
					case "btnAdd":
						Session.Remove("Event");
						break;
					case "btnDelete":
						Session.Remove("Event");
						
						break;
					case "ShowAll":
						Session.Remove("Event");
						TableInit();
						break;
					case "Filter":
						Session.Remove("Event");

						// The filter runs only when an argument is present, and the argument is
						// removed afterwards so the next request does not apply it again.
						if(Session["EventArg"] != null)
						{
							filter_Table();
							Session.Remove("EventArg");
						}
						break;
				}
			}

		}

		//筛选后刷新数据
		private void filter_Table()
		{
			DBZenberia Hexiedata = new DBZenberia();
			string strSQL=" select 审请类别,入口序号,流程名称,备注 from 协同办公_审批流程入口  where ( " + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), Hexiedata.theSqlSelectCommand) + " )  order by 入口序号  ";
			Hexiedata.ExecuteSelectCommand(strSQL,"审批流程入口1");
			DTable = Hexiedata.theDataSet.Tables["审批流程入口1"];

			DataGridShow(DTable);

			// Later clicks index into this saved table, so a row index is correct only while the
			// grid shows these rows in the same order.
			this.ViewState["DTable"] = DTable;
		}
		
		//初始化数据
		private void TableInit()
		{
			string strSQL=" select 审请类别,入口序号,流程名称,备注 from 协同办公_审批流程入口  order by 入口序号  ";
			DBZenberia Hexiedata = new DBZenberia();
			Hexiedata.ExecuteSelectCommand(strSQL,"审批流程入口");
			DTable = Hexiedata.theDataSet.Tables["审批流程入口"];

			DataGridShow(DTable);

			this.ViewState["DTable"] = DTable;
		}


		//datagrip  数据显示
		private void DataGridShow(DataTable DT)
		{
			DataGridPro1.DataSource =DT;
			DataGridPro1.DataBind();
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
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
			this.Init += new System.EventHandler(this.ExamineFlowSet_Init);

		}
		#endregion


		//点击后响应并弹出dialog
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			DTable = (DataTable)this.ViewState["DTable"] ;
			string test1 = DTable.Rows[iMouseClickedRowIndex]["入口序号"].ToString();
			// The number is URL-encoded because it goes into the query string of the top frame
			// form's action.
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].ExamineFlowSet_top.action=\'ExamineFlowSet_top.aspx?strNumber=" + Server.UrlEncode(test1) + "\'");
		}


		//datagrip dbclick Row
		private void DblclickRowd(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			DTable = (DataTable)this.ViewState["DTable"] ;
			string str1 = DTable.Rows[iMouseDblClickedRowIndex]["入口序号"].ToString();

			Session["RowInfo"] = str1;
			
			// The entry number is written into the script as a bare expression, both appended to
			// the dialog URL and passed as the dialog argument.
			string str = " window.showModalDialog(\"Main_Setting.aspx?RowNum=\" + "+str1+" ,"+str1+",\"dialogWidth:530px;dialogHeight:400px;help:no;unadorned:yes;resizable:yes;status:no\");";
			JSUtil.ExecuteStartup(this,str);
		}



		//完成初始化
		private void ExamineFlowSet_Init(object sender, System.EventArgs e)
		{

			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DblclickRowd);
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.bAllowSelection = true;
			DataGridPro1.szColumnsWidth="80,80,120,200";
			
			string[] strHeader= new string[]{"审请类别","入口序号","流程名称","备注"};
			foreach(string str in strHeader)
			{
				// The header text is also the DataField, so it must match the column names in both
				// SELECTs.
				BoundColumn bd1=new BoundColumn();
				bd1.HeaderText = str;
				bd1.DataField = str;
				DataGridPro1.theDataGrid.Columns.Add(bd1);
			}

		}
		
	}
}
