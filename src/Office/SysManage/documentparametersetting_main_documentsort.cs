/*
 * Lists rows of 协同办公_公文类别 (序号, 类别名称, 类别说明) in a single-select DataGridPro and passes the user's
 * choices on to other frames. The Init handler builds the columns, with each DataField equal to an
 * SQL alias. Page_Load shows all rows on the first request. It re-queries whenever
 * Session["Event"] holds "ShowAll", "Search" or "Filter", with the argument in
 * Session["EventArg"]. A row click submits the top frame's form with the row's 序号, and a
 * double-click stores that 序号 in Session["strMatter"] before opening the add dialog.
 */
using System;
using System.Data;
using System.Web;
using brametra.CustomControl;

namespace brametra.Office.SysManage
{
	//============================================================================
	// 定制表格上方控制导航栏按钮
	//============================================================================
	/// <summary>
	/// documentparametersetting_main_documentsort 的摘要说明。
	/// </summary>
	public class documentparametersetting_main_documentsort : System.Web.UI.Page
	{
		private string[] strs;
		protected brametra.CustomControl.DataGridPro	DataGridPro1;

		/// <summary>
		/// The column names in DT must match the DataField values that the Init handler set up, or
		/// the bound columns find no data.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Reports the selection to the top frame by rewriting its form's action with a
		/// SelectionNumber query value and then submitting the form.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid	theDataGrid,  bool[]  arr_bSelection, int	 iMouseClickedRowIndex)
		{
			int iFirstSelectedItemIndex;
			string theValue;

			iFirstSelectedItemIndex = DataGridPro1.GetFirstSelectedItemIndex();
			// -1 means no row is selected; the literal {*null*} is sent as SelectionNumber, so the
			// top frame is still submitted.
			if(iFirstSelectedItemIndex == -1)
			{
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].documentparametersetting_top.action=\"documentparametersetting_top.aspx?SelectionNumber={*null*}\";\n "
					+" parent.frames[\"frame_top\"].documentparametersetting_top.submit()");
				return;
			}
			theValue = DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex].Cells[0].Text;

			// UrlEncode keeps spaces or & in the cell text from breaking the query string.
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].documentparametersetting_top.action=\"documentparametersetting_top.aspx?SelectionNumber="
				+Server.UrlEncode(theValue)
				+"\";\n"
				+" parent.frames[\"frame_top\"].documentparametersetting_top.submit()");
		}

		
		/// <summary>
		/// Uses the first selected row, not the double-clicked index, and opens the dialog at 690
		/// by 420 after storing the trimmed 序号.
		/// </summary>
		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid	theDataGrid,  int	 iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			string	sortnum;
			int		intindex;

			intindex = DataGridPro1.GetFirstSelectedItemIndex();
			sortnum = DataGridPro1.theDataGrid.Items[intindex].Cells[0].Text.Trim();
			Session.Add("strMatter",sortnum);
			JSUtil.OpenDialog(this,"documentparametersetting_documentsort_add_dialog.htm", 690, 420, "documentparametersetting_main_documentsort");			
		}					
		
		private void ShowAll()
		{
			string strSql;
			DBZenberia oDB;

			strSql = "select 类别序号 as 序号,类别名称,类别说明";
			strSql = strSql + " from 协同办公_公文类别 order by 类别序号 ASC";

			oDB = new DBZenberia();
			oDB.ExecuteSelectCommand(strSql, "协同办公_公文类别");
			ShowDataGrid(oDB.theDataSet.Tables["协同办公_公文类别"]);
		}

		private void ShowSearchResult()
		{
			string strSql;
			string strArg;
			DBZenberia oDB;

			// Doubling single quotes keeps the argument inside the SQL string literals; for
			// example, ab'c becomes ab''c.
			strArg = Session["EventArg"].ToString().Replace("'", "''");
			strSql = "select 类别序号 as 序号,类别名称,类别说明";
			strSql = strSql + " from 协同办公_公文类别";
			// The argument matches as a substring of any of the three columns, so "12" finds 序号
			// 112 as well as any name containing 12.
			strSql = strSql + " where ( 类别序号 like '%"+strArg+"%'"; 
			strSql = strSql + " or 类别名称 like '%"+strArg+"%'";
			strSql = strSql + " or 类别说明 like '%"+strArg+"%') order by 类别序号 ASC";
			
			oDB = new DBZenberia();
			oDB.ExecuteSelectCommand(strSql, "协同办公_公文类别");
			ShowDataGrid(oDB.theDataSet.Tables["协同办公_公文类别"]);
		}
	
		private void ShowFilterResult()
		{
			string strSql;
			DBZenberia oDB;

			strSql = "select 类别序号 as 序号,类别名称,类别说明";
			strSql = strSql + " from 协同办公_公文类别";
			// oDB must exist before the where text is built, because ParameterizeFilter receives
			// its select command along with the raw filter text.
			oDB = new DBZenberia();
			strSql = strSql + " where ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), oDB.theSqlSelectCommand);
			strSql = strSql + ") order by 类别序号 ASC";
			
			oDB.ExecuteSelectCommand(strSql, "协同办公_公文类别");
			ShowDataGrid(oDB.theDataSet.Tables["协同办公_公文类别"]);
		}
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 控制表格上方导航栏按钮添加方法。
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			//====================================================================
			// 定制表格的双击事件
			//====================================================================
			DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);
			//====================================================================
			if((Session["uid"] == null) || (Session["uid"].ToString() == "" ))
			{
				// A missing or empty Session["uid"] sends the user to the login page before any
				// data is bound.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}		

			if(!Page.IsPostBack)
			{
				// Only the first request queries all rows here; postbacks query only when an event
				// below asks for it.
				ShowAll();
			}

			// Each command is cleared after it runs, so it is handled once; any other value is
			// left in Session and ignored.
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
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

			// This runs after any rebinding above, so freshly bound rows are centered too.
			if (DataGridPro1.theDataGrid.Items.Count > 0)
			{
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");  
				}
			}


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
			this.Init += new System.EventHandler(this.documentparametersetting_main_documentsort_Init);
		}
		#endregion

		/// <summary>
		/// Runs on every request and adds the three bound columns; Align is set only on the first
		/// request.
		/// </summary>
		private void documentparametersetting_main_documentsort_Init(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}
			DataGridPro1.bAllowMultiSelection = false;
			// The widths pair with strs by position: 序号 40, 类别名称 200, 类别说明 400.
			DataGridPro1.szColumnsWidth = "40,200,400";//与 strs={"序号","类别名称","类别说明"} 中的定义顺序相对应
			strs = new string[]{"序号","类别名称","类别说明"}; //与szColumnsWidth中的顺序相对应
			// 定制列表中显示的每一列标题
			for(int k=strs.GetLowerBound(0);k<=strs.GetUpperBound(0);k++)
			{
				System.Web.UI.WebControls.BoundColumn aBoundColumn = new System.Web.UI.WebControls.BoundColumn();
				aBoundColumn.HeaderText = strs[k];
				aBoundColumn.DataField= strs[k];
				DataGridPro1.theDataGrid.Columns.Add(aBoundColumn);
			}
		}
	}
}
