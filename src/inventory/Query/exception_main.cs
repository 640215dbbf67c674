/*
 * Lists the transfer-quantity rows for the business number in the strNumber query string, shown in
 * a DataGridPro. The grid's columns are built during Init from a fixed caption list that must
 * match the aliases in the select. With no number, a top 0 query binds an empty table, so the
 * headers still show. While rows bind, the confirmation date cell is cut down to its date part.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.Query
{
	/// <summary>
	/// exception_main 的摘要说明。
	/// </summary>
	public class exception_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Each caption is both header text and DataField, so it must equal an alias in
		/// ShowContent's select.
		/// </summary>
		protected string [] strShowFileds ;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
	
			if ( ! this.Page.IsPostBack)
			{
				// The query runs only on first load; a postback does not re-query.
				if (Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"]!="" )
					ShowContent(Request.QueryString["strNumber"]);
				else
					ShowContent("");
			}
		}


		private void ShowContent(string strNumber)
		{
			string 	strSql ;
			
			strSql = "select 单据编号,单据行号 as 行号, 物料编号,仓库编号,批次编号 as  批号,交易日期 as 确认日期 ," +
				"数量 as  交易数量 ,现有数量 as 现存量 from  仓储库存_调拨数量  where  业务编号 = '" + strNumber.Replace("'","''") + "'" ;

			// A blank or whitespace-only number binds the same columns with no rows.
			if ( strNumber.Trim() == "")
				strSql = "select  top 0  单据编号,单据行号 as 行号, 物料编号,仓库编号,批次编号 as  批号,交易日期 as 确认日期 ," +
				"数量 as  交易数量 ,现有数量 as 现存量 from  仓储库存_调拨数量 " ;

			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(strSql,"仓储库存_调拨数量");
		
			ShowDataGrid(db.theDataSet.Tables["仓储库存_调拨数量"]);
		
		}
		
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		private void theDataGridPro_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if ( e.Item.ItemType != ListItemType.Header && e.Item.ItemType != ListItemType.Footer)
			{
				// Cell 5 is 确认日期, the sixth caption. Only the text before the first space is kept,
				// which drops the time part for every row type except header and footer.
				e.Item.Cells[5].Text = e.Item.Cells[5].Text.Split(' ')[0];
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
			this.Init += new EventHandler(this.exception_main_Init);
		}
		#endregion

		/// <summary>
		/// Runs inside base.OnInit, after InitializeComponent has registered it. Columns are
		/// therefore added on every request before view state loads, which lets the grid rebuild
		/// itself on postback.
		/// </summary>
		private void exception_main_Init(object sender, EventArgs e)
		{
			// DataGrid控件，处理时间行为
			
			this.DataGridPro1.theDataGrid.ItemDataBound += new
				DataGridItemEventHandler(this.theDataGridPro_ItemDataBound);
	
			if (! this.Page.IsPostBack)
			{
				DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			}

			DataGridPro1.bAllowSelection = false ;
			// Widths are given for the first three columns only.
			DataGridPro1.szColumnsWidth = "80,80,60";
			DataGridPro1.bAllowMultiSelection = false ;

			strShowFileds = new string[8] ;

			strShowFileds[0] = "单据编号";
			strShowFileds[1] = "行号";
			strShowFileds[2] = "物料编号";
			strShowFileds[3] = "仓库编号";
			strShowFileds[4] = "批号";
			strShowFileds[5] = "确认日期";
			strShowFileds[6] = "交易数量";
			strShowFileds[7] = "现存量";

			
			BoundColumn bc;

			for(int i=0; i <= strShowFileds.GetUpperBound(0); i++ )
			{
				bc = new BoundColumn();
				bc.HeaderText = strShowFileds[i];
				bc.DataField = strShowFileds[i] ;
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}
	}
}
