/*
 * Shows book category names in a grid inside one frame of a chooser window, loading them from the
 * database on the first request or when Session "Event" asks for show-all, search or filter. Init
 * adds the grid's single bound column before Load wires the grid's selection and double-click
 * handlers. Selecting a row stores its text in Session "Selection" and submits the top frame's
 * form. Double-clicking stores it as "BookClassID", sets the window's return value and closes it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.InnerResource
{
	/// <summary>
	/// BookCatalog_choose_main 的摘要说明。
	/// </summary>
	public class BookCatalog_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置初始化页的用户代码
			this.DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick +=new  brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);
			if (!this.Page.IsPostBack)
			{	
				ShowAll();
			}
			// A recognized event is cleared after it runs, so the same query is not repeated on
			// the next postback. Other values stay in the session.
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"] = null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"] = null;
						break;
					case "Filter":
						ShowFilterResult();
						Session["Event"] = null;
						break;

				}
			}

		}
		#region 显示数据
		/// <summary>
		/// All three queries fill named tables in this helper's theDataSet, which the grid then
		/// reads by name.
		/// </summary>
		protected DBZenberia ff_database = new DBZenberia();

		/// <summary>
		/// 显示搜索结果
		/// </summary>
		private void ShowSearchResult()
		{	
			// Single quotes are doubled so the search text stays inside the LIKE literal. For
			// example, O'Neil becomes O''Neil.
			string strSQL = string.Format(" select 类别名称 AS 图书类别 from 协同办公_图书类别  where ( 类别名称 like '%{0}%' ) ORDER BY 类别名称",Session["EventArg"].ToString().Replace("'", "''"));

			ff_database.ExecuteSelectCommand(strSQL,"result");
			ShowDataGrid(ff_database.theDataSet.Tables["result"]);	
		}

		/// <summary>
		/// 显示筛选结果
		/// </summary>
		private void ShowFilterResult()
		{
			// The filter text goes through DBUtil.ParameterizeFilter together with the helper's
			// select command before it is placed in the WHERE clause.
			string strSQL = string.Format(" select 类别名称 AS 图书类别 from 协同办公_图书类别  where ( {0} ) ORDER BY 类别名称",DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),ff_database.theSqlSelectCommand));
			ff_database.ExecuteSelectCommand(strSQL,"filterresult");
			ShowDataGrid(ff_database.theDataSet.Tables["filterresult"]);		
		}

		/// <summary>
		/// 显示数据集的内容
		/// </summary>
		/// <param name="DT">数据集表</param>
		private void ShowDataGrid(DataTable DT)
		{
			this.DataGridPro1.DataSource = DT;
			this.DataGridPro1.DataBind();
		}
		/// <summary>
		/// 显示全部
		/// </summary>
		private void ShowAll()
		{		
			this.ff_database.ExecuteSelectCommand("select 类别名称 AS 图书类别 from 协同办公_图书类别 ORDER BY 类别名称","result");
			ShowDataGrid(ff_database.theDataSet.Tables["result"]);	
		}
		#endregion

		#region DataGridPro事件处理函数
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection ,int iMouseClickedRowIndex)
		{
			string strSQL;
			int SelectedItemIndex = DataGridPro1.GetFirstSelectedItemIndex();
			// A value of -1 means no row is selected. Selection is cleared so the top frame sees
			// that nothing is chosen.
			if (SelectedItemIndex == -1)
			{
				Session["Selection"] = null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].BookCatalog_choose_top");
				return ;
			}
			 
			strSQL = DataGridPro1.theDataGrid.Items[SelectedItemIndex].Cells[0].Text;
			// An empty cell renders as "&nbsp;", so this stores an empty string instead of that
			// markup.
			strSQL = strSQL.Replace("&nbsp;","");
			Session.Add("Selection",strSQL);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].BookCatalog_choose_top");
		}

		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid , int iMouseDblClickedRowIndex , int  iMouseDblClickedColumnIndex)
		{
			string strSQL;
			int SelectedItemIndex = DataGridPro1.GetFirstSelectedItemIndex();
			// This reads the first selected row, not the double-clicked row index passed in.
			strSQL = DataGridPro1.theDataGrid.Items[SelectedItemIndex].Cells[0].Text;
			strSQL = strSQL.Replace("&nbsp;","");
			Session.Add("BookClassID",strSQL);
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
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.BookCatalog_choose_main_Init);

		}
		#endregion

		private void BookCatalog_choose_main_Init(object sender, EventArgs e)
		{
			// Init runs before Load, so the column exists before any binding. Its DataField
			// matches the SQL alias 图书类别.
			DataGridPro1.szColumnsWidth = "200";
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;

			string[] fieldName_Array = new string[] {"图书类别"};
			for( int iTemp = 0; iTemp <= fieldName_Array.GetUpperBound(0) ; iTemp++ )
			{
				BoundColumn boundColumn = new BoundColumn();
				boundColumn.HeaderText = fieldName_Array[iTemp];
				boundColumn.DataField = fieldName_Array[iTemp];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);		
			}
		}
	}
}
