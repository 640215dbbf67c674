/*
 * Lists rows of 协同办公_日志列表 in a single-select DataGridPro, together with the 文号 and 公文标题 of the
 * related document and the editing employee's name. The Init handler builds the columns, with each
 * DataField equal to an SQL alias. Page_Load shows every row on the first request. It re-queries
 * when Session["Event"] holds "ShowAll", "Search" or "Filter", with the argument in
 * Session["EventArg"]. An ItemDataBound handler puts a message in rows that have no document, and
 * a row click submits the top frame's form with the row's 序号.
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
	/// documentparametersetting_main_logmanagement 的摘要说明。
	/// </summary>
	public class documentparametersetting_main_logmanagement : System.Web.UI.Page
	{
		private string[] strs;
		protected brametra.CustomControl.DataGridPro	DataGridPro1;

		/// <summary>
		/// The column names in DT must match the aliases 序号, 文号, 公文标题, 修改人 and 修改日期, which are used
		/// as DataField values.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid	theDataGrid,  bool[]  arr_bSelection, int	 iMouseClickedRowIndex)
		{
			int iFirstSelectedItemIndex;
			string theValue;

			iFirstSelectedItemIndex = DataGridPro1.GetFirstSelectedItemIndex();
			// With nothing selected, the literal {*null*} is sent as SelectionNumber, so the top
			// frame is still submitted.
			if(iFirstSelectedItemIndex == -1)
			{
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].documentparametersetting_top.action=\"documentparametersetting_top.aspx?SelectionNumber={*null*}\";\n "
					+" parent.frames[\"frame_top\"].documentparametersetting_top.submit()");
				return;
			}
			theValue = DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex].Cells[0].Text;

			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].documentparametersetting_top.action=\"documentparametersetting_top.aspx?SelectionNumber="
				+Server.UrlEncode(theValue)
				+"\";\n"
				+" parent.frames[\"frame_top\"].documentparametersetting_top.submit()");
		}

		private void ShowAll()
		{
			string strSql;
			DBZenberia oDB;

			strSql = "select a.日志序号 as 序号, b.公文字号 as 文号, b.公文标题 as 公文标题,c.员工姓名 as 修改人,a.修改时间 as 修改日期 from 协同办公_日志列表 a ";
			// The left outer join keeps log rows whose 公文序号 has no match in 协同办公_公文时限 and leaves
			// their 文号 and 公文标题 empty. The inner join drops log rows whose 修改人 matches no 员工编号.
			strSql = strSql + " left outer join 协同办公_公文时限 b on a.公文序号 = b.公文序号 inner join 基础信息_员工编号 c on a.修改人 = c.员工编号";
			// 1<2 is always true; the search and filter versions use it so they can append "and
			// (...)" to the same where clause.
			strSql = strSql + " Where 1<2 order by a.日志序号 ASC";

			oDB = new DBZenberia();
			oDB.ExecuteSelectCommand(strSql, "协同办公_日志列表");
			ShowDataGrid(oDB.theDataSet.Tables["协同办公_日志列表"]);
		}

	
		private void ShowSearchResult()
		{
			string strSql;
			string strArg;
			DBZenberia oDB;

			// Doubling single quotes keeps the argument inside the string literals; for example,
			// ab'c becomes ab''c.
			strArg = Session["EventArg"].ToString().Replace("'", "''");
			strSql = "select a.日志序号 as 序号, b.公文字号 as 文号, b.公文标题 as 公文标题,c.员工姓名 as 修改人,a.修改时间 as 修改日期 from 协同办公_日志列表 a ";
			strSql = strSql + " left outer join 协同办公_公文时限 b on a.公文序号 = b.公文序号 inner join 基础信息_员工编号 c on a.修改人 = c.员工编号";
			strSql = strSql + " where 1<2 and ( a.日志序号 like '%"+strArg+"%'"; 
			strSql = strSql + " or b.公文字号 like '%"+strArg+"%'"; 
			strSql = strSql + " or b.公文标题 like '%"+strArg+"%'"; 
			strSql = strSql + " or c.员工姓名 like '%"+strArg+"%'"; 
			// Style 20 renders 修改时间 as yyyy-mm-dd hh:mi:ss text, so part of a timestamp, such as
			// "-05-" or "10:3", can match.
			strSql = strSql + " or convert(char(19),a.修改时间,20) like '%"+strArg+"%') order by a.日志序号 ASC";
			
			oDB = new DBZenberia();
			oDB.ExecuteSelectCommand(strSql, "协同办公_日志列表");
			ShowDataGrid(oDB.theDataSet.Tables["协同办公_日志列表"]);
		}
	

		private void ShowFilterResult()
		{
			string strSql;
			DBZenberia oDB;

			strSql = "select a.日志序号 as 序号, b.公文字号 as 文号, b.公文标题 as 公文标题,c.员工姓名 as 修改人,a.修改时间 as 修改日期 from 协同办公_日志列表 a ";
			strSql = strSql + " left outer join 协同办公_公文时限 b on a.公文序号 = b.公文序号 inner join 基础信息_员工编号 c on a.修改人 = c.员工编号";
			// oDB must exist before the where text is built, because ParameterizeFilter receives
			// its select command along with the raw filter text.
			oDB = new DBZenberia();
			strSql = strSql + " where 1<2 and ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), oDB.theSqlSelectCommand);
			strSql = strSql + ") order by a.日志序号 ASC";
			
			oDB.ExecuteSelectCommand(strSql, "协同办公_日志列表");
			ShowDataGrid(oDB.theDataSet.Tables["协同办公_日志列表"]);
		}
		//============================================================================
		// 方法用于处理一条公文已被删除的记录
		//============================================================================
		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			System.Web.UI.WebControls.TableCell tc;
			// Cell 1 is 文号, which is empty when the left outer join found no document, and the
			// message replaces it. The handler also fires for the header item, whose cell 1 holds
			// the header text 文号 and so is left unchanged.
			tc = ((System.Web.UI.WebControls.TableCell) e.Item.Cells[1]);
			if (tc.Text.Trim() == "")
				tc.Text="公文已被删除或销毁";

		}
		//============================================================================
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 控制表格上方导航栏按钮添加方法。
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			//============================================================================
			// 方法用于处理一条公文已被删除的记录
			//============================================================================
			DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			//============================================================================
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
				// The ItemDataBound handler attached above must already be in place for this first
				// bind; otherwise rows without a document would show a blank 文号.
				ShowAll();
			}

			// Each command is cleared after it runs, so it is handled once; any other value stays
			// in Session and is ignored.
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

			if (DataGridPro1.theDataGrid.Items.Count > 0)
			{
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					// This runs after any rebinding above, so freshly bound rows are centered too.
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
			this.Init += new System.EventHandler(this.documentparametersetting_main_logmanagement_Init);
		}
		#endregion

		/// <summary>
		/// Adds the five bound columns on every request; Align is set only on the first request.
		/// </summary>
		private void documentparametersetting_main_logmanagement_Init(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}
			DataGridPro1.bAllowMultiSelection = false;
			// The widths pair with strs by position: 序号 40, 文号 100, 公文标题 200, 修改人 80, 修改日期 160.
			DataGridPro1.szColumnsWidth = "40,100,200,80,160";//与 strs={"序号","文号","公文标题","修改人","修改日期"} 中的定义顺序相对应
			strs = new string[]{"序号","文号","公文标题","修改人","修改日期"}; //与szColumnsWidth中的顺序相对应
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
