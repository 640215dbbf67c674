/*
 * Lists the type 'M' lot records from the lot remark master table in a single-select grid and,
 * when a row is picked, points the neighbouring frames at that record. Session["Event"] chooses
 * how the grid is rebuilt: all rows, a keyword search or a filter clause. Session["EventArg"]
 * carries the argument, and each case clears Event once it has run. On selection the four visible
 * cells are joined with ① into one key, passed as strNumber to both main frames and as
 * SelectionNumber to the top frame. The Init handler builds the columns on every request so that
 * Load can bind to them.
 */
namespace brametra.inventory.other
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	
	public class productionno_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected string[] strShowFileds;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a logged-in uid the request goes to the login page, and Response.End stops
			// the rest of this page from running.
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// Postbacks keep the grid the control already holds, unless Session["Event"] asks for
			// a rebuild below.
			if(this.Page.IsPostBack == false)
			{
				ShowAll();
			}

			// Event subscriptions do not survive between requests, so the selection handler is
			// attached again on every load, postbacks included.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			// Another frame sets Event before it posts this page. Clearing it after use stops an
			// ordinary later postback from running the same query again.
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
						//点在ShowAll按钮
					case "ShowAll":
						ShowAll();
						Session["Event"] = null;
						break;
						
						//点了搜索按钮
					case "Search":
						ShowSearchResult();
						Session["Event"] = null;
						break;

						//点了滤器按钮
					case "Filter":
						ShowFilterResult();
						Session["Event"] = null;
						break;

					default:
						break;
				}
			}
		}

		//显示搜索结果
		private void ShowSearchResult()
		{
			string strSql = "Select  验收单号,验收单行号 as 行号 ,物料编号 , 批次编号 as  批号 from  仓储库存_批号备注主表  where  编号类型 = 'M' "; 
			// Quotes are doubled so the keyword stays inside the LIKE literals, e.g. O'Neil
			// becomes O''Neil. A row matches when any of the four columns contains the keyword.
			string strArg = Session["EventArg"].ToString().Replace("'", "''");
			strSql += " and ( 验收单号 like '%" + strArg + "%'  or  验收单行号  like '%" + strArg + "%'";
			strSql += " or 物料编号 like '%" + strArg + "%'  or 批次编号 like '%" + strArg + "%'";
			strSql += ")";

			DBZenberia objZenberia = new DBZenberia();
			objZenberia.ExecuteSelectCommand(strSql,"仓储库存_批号备注主表");
			ShowDataGrid(objZenberia.theDataSet.Tables["仓储库存_批号备注主表"]);
		}

		//显示滤器结果
		private void ShowFilterResult()
		{
			string strSql = "Select   验收单号,验收单行号 as 行号 ,物料编号 , 批次编号 as  批号 from  仓储库存_批号备注主表  where  编号类型 = 'M'";
			//get the filter string
			strSql += " and (" + Session["EventArg"].ToString() + ")";

			// The EventArg text is placed inside the parentheses unchanged, so it must be a
			// complete boolean expression over this table's columns.
			DBZenberia objZenberia = new DBZenberia();
			objZenberia.ExecuteSelectCommand(strSql,"仓储库存_批号备注主表");
			ShowDataGrid(objZenberia.theDataSet.Tables["仓储库存_批号备注主表"]);
		}	


			//操作datagrid中item的响应事件
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// -1 means the click left no row selected.
			int iSelectedIndexOf = DataGridPro1.GetFirstSelectedItemIndex();

			//取消选择
			if(iSelectedIndexOf == -1)
			{
				Session.Remove("DataGridSelection");
				JSUtil.ExecuteBlock(this , "parent.frames[\"frame_top\"].productionno_top.action=\"productionno_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].productionno_top.submit();");

				// Both main frames are reset to empty show pages. This is skipped when EventArg
				// holds the marker that the edit page stores after a successful save, because that
				// page's script has already pointed those frames at the saved record.
				if(Session["EventArg"] == null || Session["EventArg"].ToString() !="Yes{************}")
				{
					JSUtil.ExecuteBlock(this , "parent.frames[\"frame_main_top\"].location=\"productionno_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this , "parent.frames[\"frame_main_down\"].location=\"productionno_main_downShow.aspx\"");	
				}
				Session["EventArg"] = null;

				return;
			}

			// A new selection discards any leftover search text or save marker.
			Session["EventArg"] = null;
			
			string strTemp;
			// Cells "A001", "2", "M-10" and "L5" give "A001①2①M-10①L5". The show and edit pages
			// split this on ① back into the same four parts, in the same order.
			strTemp = "" 
				+ DataGridPro1.theDataGrid.Items[iSelectedIndexOf].Cells[0].Text + "①" //验收单号
				+ DataGridPro1.theDataGrid.Items[iSelectedIndexOf].Cells[1].Text + "①" //行号
				+ DataGridPro1.theDataGrid.Items[iSelectedIndexOf].Cells[2].Text + "①" //料号
				+ DataGridPro1.theDataGrid.Items[iSelectedIndexOf].Cells[3].Text        //批号
				+ "";

			// UrlEncode keeps ① and any & or = inside the values from breaking the query string.
			JSUtil.ExecuteBlock(this , "parent.frames[\"frame_main_top\"].location=\"productionno_main_topShow.aspx?strNumber=" + Server.UrlEncode(strTemp) + "\"");
			JSUtil.ExecuteBlock(this , "parent.frames[\"frame_main_down\"].location=\"productionno_main_downShow.aspx?strNumber=" + Server.UrlEncode(strTemp) + "\"");
			JSUtil.ExecuteBlock(this , "parent.frames[\"frame_top\"].productionno_top.action=\"productionno_top.aspx?SelectionNumber=" + Server.UrlEncode(strTemp)  + "\";\n parent.frames[\"frame_top\"].productionno_top.submit();");
		}


		//直接显示全部
		private void ShowAll()
		{
			string strSql = "Select 验收单号,验收单行号 as 行号 ,物料编号 , 批次编号 as  批号 from  仓储库存_批号备注主表  where  编号类型 = 'M' "; 

			DBZenberia objZenberia = new DBZenberia();
			objZenberia.ExecuteSelectCommand(strSql,"仓储库存_批号备注主表");
			ShowDataGrid(objZenberia.theDataSet.Tables["仓储库存_批号备注主表"]);
		}


		//显示到datagrid中
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			this.DataGridPro1.DataBind();
		}
		#region Web Form 设计器生成的代码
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
			this.Init += new System.EventHandler(this.productionno_left_Init);
		}
		#endregion

		//初始化DataGrid
		private void productionno_left_Init(object sender, System.EventArgs e)
		{
			if(this.Page.IsPostBack == false)
			{
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			DataGridPro1.szColumnsWidth = "80,48,100,60";  // 列宽
			DataGridPro1.bAllowMultiSelection = false;

			// These names must equal the aliases in the SELECT (行号, 批号), because each BoundColumn
			// binds by DataField.
			strShowFileds = new string[]{"验收单号", "行号", "物料编号", "批号"}; 
			//建立 每个栏位
			for(int i=0;i <= strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn lc = new BoundColumn();
				lc.HeaderText = strShowFileds[i]; 			//设置 列名
				lc.DataField = strShowFileds[i];			//设置 数据DataField
				if(i == 1)
					lc.DataFormatString = "{0:d}";
				DataGridPro1.theDataGrid.Columns.Add(lc);   //加入该列

			}
		}
	}
}
