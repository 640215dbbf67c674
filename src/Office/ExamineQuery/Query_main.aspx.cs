/*
 * Lists office affair requests, joined with their category names, in a selectable grid and lets
 * the caller switch the listing by an "action" request value. Init builds six bound columns and
 * hooks row formatting and selection handlers. Load shows every request on the first visit and
 * then runs ShowAll, Search or Filter, which each build a SELECT, fill a named table through
 * ff_database and hand it to ShowDataGrid. Search and Filter read their text from
 * Session["EventArg"]. Print gathers the serials of selected rows and opens a print dialog, while
 * selection changes tell the top frame to enable or disable printing.
 */
namespace brametra.Office.ExamineQuery
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		Query_main 的摘要说明。
	/// </summary>
	public class Query_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds the DataSet each query fills; each query writes its own table name and reads it
		/// back straight after.
		/// </summary>
		protected DBZenberia ff_database = new DBZenberia();

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.Query_main_Init);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 调用初始化数据

			if(!this.Page.IsPostBack)
			{
				// Runs before the action switch, so a first request that also names ShowAll
				// queries twice.
				ShowAll();
			}

			if((Request["action"])!=null)
			{
				switch (Request["action"])
				{
					case "ShowAll":
						ShowAll();
						break;

					case "Search":
						ShowSearchResult();
						break;

					case "Filter":
						ShowFilterResult();
						break;
					
					case"Print":
						string selectedSQ="";
						int iSelectedCount = DataGridPro1.SelectedItemCount;
						// Each pass reads cell 0 (the serial) of the first selected row and then
						// deselects that row, so the next pass finds the following selected row;
						// with serials A and B selected the string grows to ",A,B".
						for(int i=0;i<iSelectedCount;i++)
						{
							selectedSQ+=",";
							selectedSQ+=((TableRow)DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()]).Cells[0].Text;
							DataGridPro1.SetSelectedRow(DataGridPro1.GetFirstSelectedItemIndex(),false);
						}
						// Drops the leading comma, giving "A,B" for the SQXH parameter.
						selectedSQ=selectedSQ.Remove(0,1);
						MCUtil.OpenDialog(this,"../ExamineApprove/DBFrame.aspx?sTitle="+Server.UrlEncode("打印事务申请审批")
							+"&sSrc=Query_print_top.aspx,Query_print.aspx"
							+"&sQueryPara=SQXH="+Server.UrlEncode(selectedSQ),790,600);
						break;
				}
				// Points the form back at the page with no query string, so the next postback does
				// not repeat the action.
				JSUtil.ExecuteBlock(this,"document.forms[0].action='Query_main.aspx'");
			}
		}

		


		/// <summary>
		/// 获取关键字查询结果内容并显示到DataGridPro
		/// </summary>
		private void ShowSearchResult()
		{
			string sSql = "";

			sSql+=" SELECT  协同办公_事务申请.申请序号,";
			sSql+="         协同办公_事务类别.类别名称 AS  类别,协同办公_事务申请.填报人,";
			sSql+="         协同办公_事务申请.申请时间,协同办公_事务申请.申请部门,";
			sSql+="         协同办公_事务申请.审批否 AS 审批情况";
			sSql+=" FROM    协同办公_事务申请,协同办公_事务类别";
			sSql+=" WHERE   协同办公_事务类别.类别编号=协同办公_事务申请.类别 AND ";
			// The session text has its single quotes doubled and is matched as a substring of each
			// of six columns, joined by OR.
			sSql+=string.Format(" (协同办公_事务申请.申请序号 like '%{0}%' OR ",Session["EventArg"].ToString().Replace("'","''"));
			sSql+=string.Format("协同办公_事务类别.类别名称 like '%{0}%' OR ",Session["EventArg"].ToString().Replace("'","''"));
			sSql+=string.Format("协同办公_事务申请.填报人 like '%{0}%' OR ",Session["EventArg"].ToString().Replace("'","''"));
			sSql+=string.Format("协同办公_事务申请.申请时间 like '%{0}%' OR ",Session["EventArg"].ToString().Replace("'","''"));
			sSql+=string.Format("协同办公_事务申请.申请部门 like '%{0}%' OR ",Session["EventArg"].ToString().Replace("'","''"));
			sSql+=string.Format("协同办公_事务申请.审批否 like '%{0}%'  ",Session["EventArg"].ToString().Replace("'","''"));
			sSql+=")";
			sSql+=" ORDER BY   协同办公_事务申请.申请时间";

			ff_database.ExecuteSelectCommand(sSql,"searchresult");
			ShowDataGrid(ff_database.theDataSet.Tables["searchresult"]);
		}

		private void ShowFilterResult()
		{
			string sSql = "";

			sSql+=" SELECT  协同办公_事务申请.申请序号,";
			sSql+="         协同办公_事务类别.类别名称 AS  类别,协同办公_事务申请.填报人,";
			sSql+="         协同办公_事务申请.申请时间,协同办公_事务申请.申请部门,";
			sSql+="         协同办公_事务申请.审批否 AS 审批情况";
			sSql+=" FROM    协同办公_事务申请,协同办公_事务类别";
			sSql+="  WHERE   (  协同办公_事务类别.类别编号=协同办公_事务申请.类别 AND ";
			// The filter text and the select command go to DBUtil.ParameterizeFilter, whose result
			// is bracketed and ANDed with the join condition.
			sSql+="("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),ff_database.theSqlSelectCommand)+"))";
			sSql+=" ORDER BY   协同办公_事务申请.申请时间";

			ff_database.ExecuteSelectCommand(sSql,"filterresult");
			ShowDataGrid(ff_database.theDataSet.Tables["filterresult"]);			
		}
	
		/// <summary>
		/// 将数据库表里内容显示到DataGrid控件上
		/// </summary>
		/// <param name="DT">所要显示的数据库表</param>
		private void ShowDataGrid(DataTable DT)
		{	
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();

			
			// Indexes grid items by the table's row count, setting each row to 22 units high and
			// centring its text.
			for(int i=0;i<DT.Rows.Count;i++)
			{
				DataGridPro1.theDataGrid.Items[i].Height=Unit.Parse("22");
				DataGridPro1.theDataGrid.Items[i].Style.Add("TEXT-ALIGN","center");
			}
		}

		private void ShowAll()
		{
			string sSql = "";
			
			sSql+=" SELECT  协同办公_事务申请.申请序号,";
			sSql+="         协同办公_事务类别.类别名称 AS  类别,协同办公_事务申请.填报人,";
			sSql+="         协同办公_事务申请.申请时间,协同办公_事务申请.申请部门,";
			sSql+="         协同办公_事务申请.审批否 AS 审批情况";
			sSql+=" FROM    协同办公_事务申请,协同办公_事务类别";
			sSql+=" WHERE   协同办公_事务类别.类别编号=协同办公_事务申请.类别  ";
			sSql+=" ORDER BY   协同办公_事务申请.申请时间";

			ff_database.ExecuteSelectCommand(sSql,"result");
			ShowDataGrid(ff_database.theDataSet.Tables["result"]);
	
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string commandstring;
			// Zero selected rows disables printing; any other count enables it.
			if(DataGridPro1.SelectedItemCount==0){
				commandstring="DisablePrint";
			}
			else{	
				commandstring="EnablePrint";}
			// Posts the top frame's form to Query_top.aspx with that action.
			JSUtil.SubmitForm(this,"parent.frames['frame_top'].document.forms[0]","Query_top.aspx?action="+commandstring);
		}

		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// 当该行记录不是表头和表尾时
			if (e.Item.ItemType != ListItemType.Header && e.Item.ItemType != ListItemType.Footer)
			{
				// Cell 5 is the 审批情况 column; the codes 0, 1, 2, Y and N become labels, and any
				// other value is left as bound.
				switch (e.Item.Cells[5].Text)
				{
					case "0":
						e.Item.Cells[5].Text="未审批";
						break;
					case "1":
						e.Item.Cells[5].Text="不同意且退回";
						break;
					case "2":
						e.Item.Cells[5].Text="审批中";
						break;
					case "Y":
						e.Item.Cells[5].Text="同意";
						break;
					case "N":
						e.Item.Cells[5].Text="不同意";
						break;
				}
				
			}
		}

		private void Query_main_Init(object sender, System.EventArgs e)
		{
			// Six widths, one per column in header order.
			DataGridPro1.szColumnsWidth = "50,100,100,150,200,150";
			DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			string[] szHeaderText = new string[]{"申请序号","类别","填报人","申请时间","申请部门","审批情况"};
			int i;
			// Each header text doubles as the DataField, so it must match the column alias in the
			// SELECT statements exactly; columns are added on every request before Load binds
			// data.
			for (i = 0; i <= szHeaderText.GetUpperBound(0); i++)
			{
				BoundColumn column = new BoundColumn();
				column.HeaderText = szHeaderText[i];
				// 确定详细定类时关联的字段名
				column.DataField = szHeaderText[i];
				// 表头:采用的CSS类名。
				column.HeaderStyle.CssClass = "CommonCenter";
				// 将自定义的列加入DataGrid中
				DataGridPro1.theDataGrid.Columns.Add(column);
			}
		}
	}
}
