/*
 * Lists the open rows (状态='OP') of 仓储库存_申请主表 in a single-select grid with four columns. The column
 * names live in strs, which is filled during Init so every query method can read it in Load. Other
 * pages steer the grid through Session["Event"], which picks a full list, a LIKE search over all
 * columns, or a raw filter clause; the event is cleared once handled. Selecting a row puts its
 * first cell in Session["Selection"] and submits the top frame's form. Double-clicking stores that
 * cell in Session["thingNumber"] and closes the window with returnValue SubmitForm.
 */
using System;
using System.Data;
using Microsoft.Web.UI.WebControls;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.Production
{
	/// <summary>
	/// application_choose_main 的摘要说明。
	/// </summary>
	public class application_choose_main : System.Web.UI.Page
	{	
	
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected string[] strs;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			#region 检查用户是否已登录，如没有登录则跳转到登录画面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			#endregion

            // The grid's event delegates are not kept between requests, so they are attached again
            // on every load.
            DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);
			if(!Page.IsPostBack)
				ShowAll();
			// Runs after the first-load ShowAll, so an event pending on first load replaces that
			// list. Setting Event to null means each event is handled once.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						break;
					case "Filter":
						ShowFilterResult();
						Session["Event"]=null;
						break;
				}
			}
		}

		private void ShowSearchResult()
		{
			// Quotes in the search text are doubled for the literal: a search for A'1 tests each
			// column with like '%A''1%'. The tests are joined by or inside parentheses so the
			// 状态='OP' condition applies to every match.
			string searchText=Session["EventArg"].ToString().Replace("'","''");
			string sql="Select  "+strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				sql=sql+","+strs[i];
			}
			sql=sql+"  from 仓储库存_申请主表 where  状态='OP' and ( "+strs[0]+"  like  '%"+searchText+"%'  ";
			for(int j=1;j<=strs.GetUpperBound(0);j++)
			{
				sql=sql+" or  "+strs[j]+"  like  '%"+searchText+"%'  ";
			}
			sql=sql+")";
			DBZenberia Objdb=new DBZenberia();
			Objdb.ExecuteSelectCommand(sql,"仓储库存_申请主表");
			ShowDataGrid(Objdb.theDataSet.Tables["仓储库存_申请主表"]);
		}

		private void ShowFilterResult()
		{
			string sql="Select  "+strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				sql=sql+","+strs[i];
			}
			// The clause from the filter dialog is inserted as it is, inside parentheses, which
			// keeps conditions joined with or under the 状态='OP' restriction.
			sql=sql+"  from  仓储库存_申请主表 where 状态='OP' and  ("+Session["EventArg"].ToString()+")";
			DBZenberia Objdb=new DBZenberia();
			Objdb.ExecuteSelectCommand(sql,"仓储库存_申请主表");
			ShowDataGrid(Objdb.theDataSet.Tables["仓储库存_申请主表"]);
		}

		
		private void ShowAll()
		{
			string sql="Select  "+strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				sql=sql+","+strs[i];
			}
			sql=sql+"  from  仓储库存_申请主表 where  状态='OP'";
			DBZenberia Objdb=new DBZenberia();
			Objdb.ExecuteSelectCommand(sql,"仓储库存_申请主表");
			ShowDataGrid(Objdb.theDataSet.Tables["仓储库存_申请主表"]);
		}


		private void ShowDataGrid(DataTable DT)
		{
            DataGridPro1.DataSource=DT;
            DataGridPro1.DataBind();
		}
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// With multiple selection turned off, the first selected index is the only one. A
			// value of -1 means the selection was cleared, so Selection is emptied before the top
			// frame is submitted.
			int index=DataGridPro1.GetFirstSelectedItemIndex();
			if(index==-1)
			{
				Session["Selection"]=null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].application_choose_top");
				return;
			}
			// The row's first cell is the value passed on; Session.Add replaces any earlier
			// Selection.
			Session.Add("Selection",DataGridPro1.theDataGrid.Items[index].Cells[0].Text);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].application_choose_top");
		}

		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			int index=DataGridPro1.GetFirstSelectedItemIndex();
			// Uses the selected row's first cell, as the selection handler does, and sets
			// window.returnValue to SubmitForm before closing the window.
			Session.Add("thingNumber",DataGridPro1.theDataGrid.Items[index].Cells[0].Text);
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
			this.Init += new System.EventHandler(this.application_choose_main_Init);
		}
		#endregion

		/// <summary>
		/// Runs on every request, before Load, so strs is ready for the query methods. The bound
		/// columns are added each time, with header text and data field both set to the column
		/// name; alignment is set only on first load.
		/// </summary>
		private void application_choose_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowMultiSelection=false;
			if( !Page.IsPostBack )
			{
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			strs=new string[4];
			strs[0]="申请单号";
			strs[1]="申请日期";
			strs[2]="部门编号";
			strs[3]="状态";
			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{
				BoundColumn tcol;
				tcol=new BoundColumn();
				tcol.HeaderText=strs[i];
				tcol.DataField=strs[i];
				DataGridPro1.theDataGrid.Columns.Add(tcol);
			}
		}
	}
}
