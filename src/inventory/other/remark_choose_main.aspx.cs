/*
 * Lists remark groups (组群码, 说明) from 基础信息_备注主表 in a single-select grid inside the remark chooser.
 * The grid's columns are built in Init. The rows are loaded on the first request and again when
 * Session["Event"] asks for all rows, a search or a filter. Selecting a row passes its code to the
 * top frame through Session["Selection"]. Double-clicking stores the code in
 * Session["thingNumber"], where purchaseno_main_topEdit picks it up, and closes the dialog.
 */
using System;

using System.Data;

using System.Data.SqlClient; 
using System.Web.UI; 
using System.Web.UI.WebControls;

namespace brametra.inventory.other
{
	/// <summary>
	/// remark_choose_main 的摘要说明。
	/// </summary>
	public class remark_choose_main : System.Web.UI.Page
	{

		#region 声明子控件
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		#endregion

		/// <summary>
		/// Column names used by the Init handler as both header text and data field.
		/// </summary>
		protected string[] strs;

		private void Page_Load(object sender, System.EventArgs e)
		{
			
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath.ToString()+"/PleaseLogin.aspx");
				Response.End();
				return;
			} 

			// Handlers are attached on every request because each request gets a new page
			// instance.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			if (!Page.IsPostBack) 
			{
				ShowAll();
			}

			// Each handled event is cleared so a later load does not repeat it; other values stay
			// in Session.
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString()) 
				{
					case "ShowAll" :
						ShowAll();
						Session["Event"]=null;
						break;
					case "Search" :
						ShowSearchResult();
						Session["Event"]=null;
						break;
					case "Filter" :
						ShowFilterResult();
						Session["Event"]=null;
						break;
				}
			}					

		}
		
		private void ShowSearchResult()
		{
			String strSQL  =   " select 组群码,说明   from 基础信息_备注主表 " ;
			// Matches EventArg anywhere in the code or the description, after doubling its quotes.
			// For example, "A1" finds "XA12" in either column.
			strSQL = strSQL  + " where ( 组群码 like '%" + Session["EventArg"].ToString().Replace("'","''") + "%'"; 
			strSQL = strSQL  + " or  说明  like  '%" + Session["EventArg"].ToString().Replace("'","''") + "%' )"; 
			
			
			DBZenberia conn = new DBZenberia();
			// The result table is named 系统数据_业务控制 here, and the next line must read it back under
			// the same name.
			conn.ExecuteSelectCommand(strSQL,"系统数据_业务控制");
			ShowDataGrid(conn.theDataSet.Tables["系统数据_业务控制"]);
		}
		
		private void ShowFilterResult()
		{
			String strSQL = "select  组群码,说明   from 基础信息_备注主表" ;
			// EventArg is used unchanged as the whole WHERE condition.
			strSQL = strSQL +" where ("  + Session["EventArg"].ToString() + ") ";
			DBZenberia conn = new DBZenberia();
			conn.ExecuteSelectCommand(strSQL,"系统数据_业务控制");

			ShowDataGrid(conn.theDataSet.Tables["系统数据_业务控制"]);
		}

		private void ShowAll()
		{
		
			String strSQL    =  "select 组群码,说明   from 基础信息_备注主表  " ;
			DBZenberia conn = new DBZenberia();
			conn.ExecuteSelectCommand(strSQL,"基础信息_备注主表");
			ShowDataGrid(conn.theDataSet.Tables["基础信息_备注主表"]);
		}		

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			
			int iRow = DataGridPro1.GetFirstSelectedItemIndex();
			// -1 means no row is selected; the top frame is then submitted with
			// Session["Selection"] cleared.
			if (iRow == -1)
			{
				Session["Selection"]=null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].remark_choose_top");
				return;
			}
			Session.Add("Selection",DataGridPro1.theDataGrid.Items[iRow].Cells[0].Text) ;
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].remark_choose_top");		
		
		}

		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			
			int iRow = DataGridPro1.GetFirstSelectedItemIndex();
			// Cell 0 is the 组群码 column, so only the code is returned.
			Session.Add("thingNumber",DataGridPro1.theDataGrid.Items[iRow].Cells[0].Text) ;
			
			// Sets window.returnValue to "SubmitForm" for the opener before the window is closed.
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}
		
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.remark_choose_main_Init);

		}
		#endregion

		/// <summary>
		/// Runs on every request, so the two bound columns are added again each time. The width
		/// string "80,120" gives one width per column, in the order of strs.
		/// </summary>
		private void remark_choose_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro1.szColumnsWidth = "80,120" ;
			if (!Page.IsPostBack)
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			
			strs = new string[2];
			strs[0] = "组群码";
			strs[1] = "说明";
			for (int i=0;i<=strs.GetUpperBound(0);i++)
			{
				BoundColumn boundColumn=new BoundColumn();
				boundColumn.HeaderText=strs[i];
				boundColumn.DataField=strs[i];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}

		}



	}
}
