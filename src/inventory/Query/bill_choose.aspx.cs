/*
 * Serves the inventory adjustment document lookup as a set of framed pages: an empty frameset
 * host, a chooser split into a toolbar frame (bill_choose_top) and a grid frame
 * (bill_choose_main), a condition frame (bill_top) and a line-item frame (bill_main). The two
 * chooser frames talk only through Session: the toolbar submits the grid frame, which reads and
 * clears "Event" and uses "EventArg"; a row selection is written to "Selection", and confirm or
 * double click writes "thingNumber" and closes the dialog. bill_top opens the chooser, reads
 * "thingNumber" on a later load, fills the acceptance date, and then loads bill_main with the
 * number in the query string.
 */
namespace brametra.inventory.Query
{
	using brametra.CustomControl;
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using CrystalDecisions.CrystalReports.Engine;
	using CrystalDecisions.Web;
	using CrystalDecisions.Shared;



	#region  库存调整单 选择用框架
	/// <summary>
	/// 选择业务的框架
	/// </summary>

	public class bill_choose : System.Web.UI.Page
	{
		/// <summary>
		/// The frameset host has no server-side work, so its load handler stays empty.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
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

		}
		#endregion
	}


	#endregion



	#region 库存调整单 选择页面下部分
	/// <summary>
	/// 库存调整，选择页面下部分
	/// </summary>
	public class bill_choose_main : System.Web.UI.Page
	{

		/// <summary>
		/// Grid of matching documents; cell 0 of each row holds the document number used as the
		/// selection value.
		/// </summary>
		protected CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Column names used as both header text and DataField, so they must match the column names
		/// returned by the three queries below.
		/// </summary>
		protected string[] strs;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Login guard; Response.End stops the request, so nothing below runs for an anonymous
			// user.
			if ((Session["uid"] == null) || (Session["uid"].ToString() == "")) {
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// Event handlers are not kept across postbacks, so they are attached on every load;
			// without this, selection and double-click would not reach this page.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick += new CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			// 显示
			if (!Page.IsPostBack) {
				ShowAll();
			}

			// 处理传来的事件，用这种办法处理的原因是
			// 当点击 top 页面工具条上的功能按钮时，会自动跳转到 main 页面，不经过顶端提交事件。
			if (Session["Event"] != null) {
				// Each handled Event is cleared so a later postback, such as a row selection, does
				// not rerun the query; an unrecognised value is left in Session.
				switch (Session["Event"].ToString()) {
					case "ShowAll":
						// 显示所有被批准的业务申请
						ShowAll();
						Session["Event"] = null;
						break;
					case "Search":
						// 查找符合条件的所有数据
						ShowSearchResult();
						Session["Event"] = null;
						break;
					case "Filter":
						// 按照条件筛选
						ShowFilterResult();
						Session["Event"] = null;
						break;
				}
			}
		}

		// 显示查询的结果
		private void ShowSearchResult()
		{
			// 读取所有的 业务申请
			string strSql;
			// Search matches EventArg as a substring of either the document number or the
			// description, and EventArg must be set before this runs; single quotes are doubled,
			// so A'1 becomes like '%A''1%'. The five excluded business codes also appear in the
			// filter, show-all, filter-dialog and date queries, so keep all of them in step.
			strSql = " select 仓储库存_调整主表.单据编号,系统数据_业务控制.业务说明 " +
				" from 仓储库存_调整主表  INNER JOIN 系统数据_业务控制   " +
				" on  ( 仓储库存_调整主表.业务编号 = 系统数据_业务控制.业务编号)  where "
+ "(仓储库存_调整主表.业务编号 <> '6001' and  仓储库存_调整主表.业务编号 <> '6101' and  仓储库存_调整主表.业务编号 <> '6102' and  仓储库存_调整主表.业务编号 <> '7301' and  仓储库存_调整主表.业务编号 <> '7302' ) and  " + "( 仓储库存_调整主表.单据编号  like  '%" + Session["EventArg"].ToString().Replace("'", "''") + "%'  ";
			// The closing parenthesis groups the two LIKE tests, so the OR cannot bypass the
			// excluded business codes.
			strSql = strSql + " or  系统数据_业务控制.业务说明  like  '%" + Session["EventArg"].ToString().Replace("'", "''") + "%' )";

			DBZenberia DB = new DBZenberia();
			DB.ExecuteSelectCommand(strSql, "系统数据_业务控制");
			// The table name read back here must equal the name passed to ExecuteSelectCommand.
			ShowDataGrid(DB.theDataSet.Tables["系统数据_业务控制"]);
		}

		// 显示筛选的结果集
		private void ShowFilterResult()
		{
			// 读取所有的 业务申请
			string strSql;

			strSql = "select 仓储库存_调整主表.单据编号,系统数据_业务控制.业务说明 " +
				" from 仓储库存_调整主表  INNER JOIN 系统数据_业务控制   " +
				" on  ( 仓储库存_调整主表.业务编号 = 系统数据_业务控制.业务编号)  where "
+ "仓储库存_调整主表.业务编号 <> '6001' and  仓储库存_调整主表.业务编号 <> '6101' and  仓储库存_调整主表.业务编号 <> '6102' and  仓储库存_调整主表.业务编号 <> '7301' and  仓储库存_调整主表.业务编号 <> '7302'";

			// DB is created before the condition is built because ParameterizeFilter receives its
			// select command.
			DBZenberia DB = new DBZenberia();
			// The filter text is wrapped in parentheses and joined with AND, so an OR inside it
			// still stays within the exclusions.
			strSql = strSql + "  and  (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), DB.theSqlSelectCommand) + ")";
			// 最后的织入条件
			DB.ExecuteSelectCommand(strSql, "系统数据_业务控制");

			ShowDataGrid(DB.theDataSet.Tables["系统数据_业务控制"]);
		}

		// 显示所有的数据
		private void ShowAll()
		{

			// 读取所有的 业务申请
			string strSql;

			strSql = "select 仓储库存_调整主表.单据编号,系统数据_业务控制.业务说明 " +
				" from 仓储库存_调整主表  INNER JOIN 系统数据_业务控制   " +
				" on  ( 仓储库存_调整主表.业务编号 = 系统数据_业务控制.业务编号) " +
				" where 仓储库存_调整主表.业务编号 <> '6001' and  仓储库存_调整主表.业务编号 <> '6101' and  仓储库存_调整主表.业务编号 <> '6102' and  仓储库存_调整主表.业务编号 <> '7301' and  仓储库存_调整主表.业务编号 <> '7302'";
			DBZenberia DB = new DBZenberia();
			DB.ExecuteSelectCommand(strSql, "仓储库存");

			ShowDataGrid(DB.theDataSet.Tables["仓储库存"]);
		}

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}


		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			int iRow;
			// GetFirstSelectedItemIndex returns -1 when nothing is selected.
			iRow = DataGridPro1.GetFirstSelectedItemIndex();

			// With no selection, Selection is cleared before the top frame is submitted, so its
			// confirm button is disabled again.
			if (iRow == -1) {
				Session["Selection"] = null;
				// 向上触发回调
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].bill_choose_top");
				return;
			}

			// 如果所选的行数不为零，把这个文本的值附加在 Session对象中
			Session.Add("Selection", DataGridPro1.theDataGrid.Items[iRow].Cells[0].Text);

			// 向上触发回调
			JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].bill_choose_top");
		}


		// 用双击模仿 选择确定机制
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			int iRow;
			// Reads the first selected row rather than the clicked index, so it relies on the
			// double-clicked row already being selected; a -1 here would index out of range.
			iRow = DataGridPro1.GetFirstSelectedItemIndex();

			Session.Add("thingNumber", DataGridPro1.theDataGrid.Items[iRow].Cells[0].Text);

			// Sets the dialog's return value to "SubmitForm" for the opener to act on, then closes
			// the chooser.
			JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit because base.OnInit raises Init, and
			// bill_choose_main_Init is attached in InitializeComponent.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(bill_choose_main_Init);
		}

		private void bill_choose_main_Init(object sender, EventArgs e)
		{
			// With single selection, the "first selected" row is the only selected row.
			DataGridPro1.bAllowMultiSelection = false;
			// One width for each of the two columns.
			DataGridPro1.szColumnsWidth = "80,120";

			if (!Page.IsPostBack) {
				DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			}

			strs = new string[2];
			strs[0] = "单据编号";
			strs[1] = "业务说明";

			// Bound columns are created on every request during Init, before view state is
			// restored, so the grid can rebuild its rows on postback.
			for (int j = 0; j <= strs.GetUpperBound(0); j++) {
				BoundColumn boundColumn = new BoundColumn();
				boundColumn.HeaderText = strs[j];
				boundColumn.DataField = strs[j];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}
		}
		#endregion
	}


	#endregion




	#region 选择页面上部分
	/// <summary>
	/// 选择业务定单页面的上部，完成工具条的功能。
	/// </summary>
	public class bill_choose_top : System.Web.UI.Page
	{
		/// <summary>
		/// Code assumes Items[1] is the search button and Items[2] is the filter button.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// There is no return, but Response.End aborts the request, so the rest is not run.
			if (((Session["uid"] == null) || (Session["uid"].ToString() == ""))) {
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// A first load clears any earlier choice so confirm starts disabled.
			if (!Page.IsPostBack) {
				// 清空 Session
				Session["Selection"] = null;
			}


			if (Session["Selection"] == null) {
				UIUtil.EnableToolbarButton(this.Toolbar1, "确定", false);
			} else {
				UIUtil.EnableToolbarButton(this.Toolbar1, "确定", true);
			}

			// 选择按钮触发的Event
			if (Session["Event"] != null) {
				// 工具条上的按钮发来的请求。
				ToolbarButton tlbBtn;
				// After a search or filter, the matching button becomes an "all" toggle, and the
				// grid frame is submitted to run the query; the grid frame, not this page, clears
				// Event.
				switch (Session["Event"].ToString()) {
					case "Search":
						tlbBtn = (ToolbarButton)this.Toolbar1.Items[1];
						tlbBtn.Text = "全部";
						tlbBtn.ImageUrl = "../../images/all.png";

						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].bill_choose_main");
						break;

					case "Filter":
						tlbBtn = (ToolbarButton)this.Toolbar1.Items[2];
						tlbBtn.Text = "全部";
						tlbBtn.ImageUrl = "../../images/all.png";

						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].bill_choose_main");
						break;
				}
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are identified by their ToString text "ToolbarButton - <id>", so the ids in
			// the markup must match these strings.
			if (sender.ToString() == "ToolbarButton - btnExit") {
				JSUtil.CloseWindow(this);
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnConfirm") {
				// Copies the chosen number into thingNumber, the key bill_top reads. No later
				// check matches btnConfirm, so falling through does nothing more.
				Session["thingNumber"] = Session["Selection"];


				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}

			ToolbarButton tlbBtn;
			// 当按钮的 Label 是 "搜索" 时
			if (sender.ToString() == "ToolbarButton - btnSearch") {
				tlbBtn = (ToolbarButton)this.Toolbar1.Items[1];
				// While the label is still "搜索" no search is active, so the search dialog opens
				// and calls back to this frame. Otherwise the label is restored and the full list
				// is shown again.
				if (tlbBtn.Text == "搜索") {
					JSUtil.OpenDialog(this, "../Purchase/search_dialog.aspx", 280, 120, "parent.frames[\"frame_top\"].bill_choose_top");
					return;
				} else {
					tlbBtn.Text = "搜索";
					tlbBtn.ImageUrl = "../../images/search.png";
					// Session.Add overwrites an existing Event, so ShowAll replaces any earlier
					// request.
					Session.Add("Event", "ShowAll");

					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].bill_choose_main");
					return;
				}
			}

			if (sender.ToString() == "ToolbarButton - btnFilter") {
				tlbBtn = (ToolbarButton)this.Toolbar1.Items[2];
				if (tlbBtn.Text == "筛选") {
					// 用来传递 Datagrid 标题文本和列宽信息 和查询条件
					string[] arrContext;
					// Context passed to common_filter.aspx through Session "strContext": headers,
					// field names, the join clause and the fixed exclusion condition, in that
					// order.
					arrContext = new string[4];
					arrContext[0] = "单据编号,业务说明";		// 文本标题
					arrContext[1] = "仓储库存_调整主表.单据编号,系统数据_业务控制.业务说明";	// 过滤查询的字段
					arrContext[2] = "仓储库存_调整主表  INNER JOIN 系统数据_业务控制   on  ( 仓储库存_调整主表.业务编号 = 系统数据_业务控制.业务编号)";				// 查询过滤表名
					arrContext[3] = "仓储库存_调整主表.业务编号 <> '6001' and  仓储库存_调整主表.业务编号 <> '6101' and  仓储库存_调整主表.业务编号 <> '6102' and  仓储库存_调整主表.业务编号 <> '7301' and  仓储库存_调整主表.业务编号 <> '7302'";				// 过滤查询条件
					Session["strContext"] = arrContext;
					JSUtil.OpenDialog(this, "common_filter.aspx", 385, 320, "parent.frames[\"frame_top\"].bill_choose_top");
					return;
				} else {
					// 改变按钮显示的文本
					tlbBtn.Text = "筛选";
					tlbBtn.ImageUrl = "../../images/filter.png";
					Session.Add("Event", "ShowAll");

					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].bill_choose_main");
					return;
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
	#endregion



	#region 库存调整单 功能的主要实现部分
	/// <summary>
	/// 库存调整单 功能的主要实现部分
	/// </summary>
	/// 
	public class bill_main : System.Web.UI.Page
	{
		protected CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Displayed column names; each must equal an alias or column name in the ShowContent
		/// query.
		/// </summary>
		protected string[] strShowFileds;


		private void Page_Load(object sender, System.EventArgs e)
		{
			if ((Session["uid"] == null) || (Session["uid"].ToString() == "")) {
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if (!Page.IsPostBack) {
				// A missing or empty strNumber shows an empty grid.
				if ((Request.QueryString["strNumber"] != null) && (Request.QueryString["strNumber"] != "")) {
					ShowContent(Request.QueryString["strNumber"]);
				} else {
					ShowContent("");
				}
			}
		}

		private void ShowContent(string strNumber)
		{
			string strSql;

			// Joins the lines to material, quantity and business records by matching keys in the
			// WHERE clause; quotes in the number are doubled.
			strSql = "select  系统数据_业务控制.业务说明, 物料档案_基本档案.物料编号 , 物料档案_基本档案.物料名称 ," +
				"仓储库存_调整子表.调入仓库  as 仓库编号,物料档案_数量档案.库存单位,仓储库存_调整子表.批次编号 as  批号 ," +
				"仓储库存_调整子表.数量 as  交易数量 ,物料档案_数量档案.辅助单位,仓储库存_调整子表.辅助量 as  辅助数量 " +
				" from  系统数据_业务控制,仓储库存_调整子表,物料档案_基本档案,物料档案_数量档案   where " +
				" 物料档案_数量档案.物料编号 = 仓储库存_调整子表.物料编号 and " +
				"  物料档案_基本档案.物料编号 = 仓储库存_调整子表.物料编号 and " +
				"  仓储库存_调整子表.业务编号 = 系统数据_业务控制.业务编号 and " +
				" 仓储库存_调整子表.单据编号 = '" + strNumber.Replace("'", "''") + "'";
			// A blank number swaps in a "top 0" query, which returns no rows but keeps the column
			// schema so the grid headers still render.
			if (strNumber.Trim() == "") {
				strSql = "select  top 0  系统数据_业务控制.业务说明, 物料档案_基本档案.物料编号 , 物料档案_基本档案.物料名称," +
					"仓储库存_调整子表.调入仓库  as 仓库编号,物料档案_数量档案.库存单位,仓储库存_调整子表.批次编号 as  批号 ," +
					"仓储库存_调整子表.数量 as  交易数量 ,物料档案_数量档案.辅助单位,仓储库存_调整子表.辅助量 as  辅助数量 " +
					" from  系统数据_业务控制,仓储库存_调整子表,物料档案_基本档案,物料档案_数量档案 ";
			}

			DBZenberia DB = new DBZenberia();
			DB.ExecuteSelectCommand(strSql, "仓储库存_调拨数量");

			ShowDataGrid(DB.theDataSet.Tables["仓储库存_调拨数量"]);
		}

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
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
			this.Init += new System.EventHandler(bill_main_Init);

		}
		#endregion
		private void bill_main_Init(object sender, EventArgs e)
		{
			if (!Page.IsPostBack) {
				DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			}
			// Read-only listing, so row selection is turned off.
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.szColumnsWidth = "80,80,60";
			DataGridPro1.bAllowMultiSelection = false;

			strShowFileds = new string[9];
			strShowFileds[0] = "业务说明";
			strShowFileds[1] = "物料编号";
			strShowFileds[2] = "仓库编号";
			strShowFileds[3] = "库存单位";
			strShowFileds[4] = "交易数量";
			strShowFileds[5] = "批号";
			strShowFileds[6] = "辅助单位";
			strShowFileds[7] = "辅助数量";
			strShowFileds[8] = "物料名称";

			// Same per-request column rebuild as the chooser grid; the order here sets the display
			// order.
			for (int j = 0; j <= strShowFileds.GetUpperBound(0); j++) {
				BoundColumn boundColumn = new BoundColumn();
				boundColumn.HeaderText = strShowFileds[j];
				boundColumn.DataField = strShowFileds[j];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}


		}
	}

	/// <summary>
	/// 库存调整单 查询条件的设定部分
	/// </summary>
	///	
	public class bill_top : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.Label Label1;
		/// <summary>
		/// Filled by txtNumber_TextChanged with the acceptance date of the entered document.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (((Session["uid"] == null) || (Session["uid"].ToString() == ""))) {
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if (!Page.IsPostBack) {
				//// 定义双击

				txtNumber.Attributes.Add("OnDblClick", "return TextBoxCommon_OnDblClick('单据编号')");
			}

			// Return path from the chooser: KindCommon in ViewState shows this page opened it for
			// a document number. The number is copied and looked up, and both keys are cleared so
			// a later postback does not repeat it.
			if ((Session["thingNumber"] != null) && (ViewState["KindCommon"] != null) && (ViewState["KindCommon"].ToString() == "单据编号"))		// 选择了 单据编号
			{
				txtNumber.Text = Session["thingNumber"].ToString();
				txtNumber_TextChanged(null, null);

				Session["thingNumber"] = null;
				ViewState["KindCommon"] = null;
				return;
			}

			// HiddenCommon is re-registered empty on each render, so it holds the kind only on the
			// post that asks for the chooser.
			if ((Request["HiddenCommon"] != null) && (Request["HiddenCommon"] == "单据编号")) {
				JSUtil.OpenDialog(this, "bill_choose.aspx", 280, 480, "bill_top");
				// Remembered so the load that follows the chooser knows which field to fill.
				ViewState["KindCommon"] = "单据编号";
			}

		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit") {
				JSUtil.CloseWindow(this);
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnQuery") {
				if (txtNumber.Text.Trim() == "") {
					JSUtil.Alert(this, "单据编号不能为空！");
					return;
				}
				// UrlEncode keeps characters such as & or # in the number from breaking the query
				// string of the main frame's new location.
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location = \"bill_main.aspx?strNumber=" + HttpUtility.UrlEncode(txtNumber.Text) + "\"");
			}

			if (sender.ToString() == "ToolbarButton - btnHelp") {
				// Help is looked for first as a static file, then as a stored help page, and an
				// alert is shown only when neither exists.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\Query\\bill.htm")) {
					JSUtil.OpenIEWindowRight(this, "../../help/inventory/Query/bill.htm", 250);
					return;
				}


				if (DBUtil.IsHelpExists("inventory/Query/bill.aspx")) {
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Query/bill.aspx", 250);
					return;
				}
				JSUtil.Alert(this, "帮助不存在！");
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.txtNumber.TextChanged += new System.EventHandler(this.txtNumber_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.bill_top_PreRender);

		}
		#endregion

		private void bill_top_PreRender(object sender, System.EventArgs e)
		{
			// Re-registered empty on each render, so a stale kind is not posted again.
			RegisterHiddenField("HiddenCommon", "");
		}

		private void txtNumber_TextChanged(object sender, System.EventArgs e)
		{
			// A blank number skips the lookup and leaves the date as it is.
			if (txtNumber.Text.Trim() == "") return;
			// 读取验收日期
			string strSql;
			// Finds only documents outside the five excluded business codes, the same set the
			// chooser lists.
			strSql = " select  验收日期  from 仓储库存_调整主表 where  仓储库存_调整主表.业务编号 <> '6001' and  仓储库存_调整主表.业务编号 <> '6101' and  仓储库存_调整主表.业务编号 <> '6102' and  仓储库存_调整主表.业务编号 <> '7301' and  仓储库存_调整主表.业务编号 <> '7302'  and  单据编号 = '" + txtNumber.Text.Replace("'", "''") + "'";

			DBZenberia DB = new DBZenberia();
			// A positive count is taken as found, and only the first row is read.
			if (DB.ExecuteSelectCommand(strSql, "仓储库存_调整主表") > 0) {
				// An empty ToString means a null date, which is shown as blank; otherwise the
				// value is cast to DateTime.
				if (DB.theDataSet.Tables["仓储库存_调整主表"].Rows[0]["验收日期"].ToString() != "") {
					txtDate.Text = ((DateTime)DB.theDataSet.Tables["仓储库存_调整主表"].Rows[0]["验收日期"]).ToShortDateString();
				} else {
					txtDate.Text = "";
				}
			} else {
				// An unknown or excluded number clears both boxes before the alert.
				txtNumber.Text = "";
				txtDate.Text = "";
				JSUtil.Alert(this, "单据编号不存单或不需要查询！");
			}
		}

	}
	#endregion


}

namespace brametra.inventory.Query
{
	using brametra.CustomControl;
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using CrystalDecisions.CrystalReports.Engine;
	using CrystalDecisions.Web;
	using CrystalDecisions.Shared;



	#region 库存调整单
	/// <summary>
	/// Page with no server-side behaviour beyond designer wiring; its load handler is empty.
	/// </summary>
	public class circs : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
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

		}
		#endregion
	}

	#endregion
}
