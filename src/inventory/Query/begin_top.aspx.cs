/*
 * Drives the top frame of the opening-balance query. The user enters a material code, year and
 * month, and the page looks up the item's name, spec and unit and the stored opening quantity or
 * amount. It then puts a WHERE clause in Session["strWhere"] and sends the sibling frame_main to
 * the number or money page. Picking a material takes two postbacks: the first opens a picker when
 * HiddenCommon arrives as 物料编号, and the next one reads the choice back from
 * Session["thingNumber"]. check_Where is the one validator, shared by the text-change path and the
 * Query button.
 */
namespace brametra.inventory.Query
{
	using brametra.CustomControl;
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using CrystalDecisions.CrystalReports.Engine;
	using CrystalDecisions.Web;
	using CrystalDecisions.Shared;



	#region  起初数 开始页面
	///	<summary>
	///	开始页面按钮部分
	///	</summary>


	public class begin_top : System.Web.UI.Page {
		#region  声明变量
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtUnit;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtMonth;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtStandard;
		protected System.Web.UI.WebControls.TextBox txtGroup;
		protected System.Web.UI.WebControls.TextBox txtGoods;
		/// <summary>
		/// Buttons are told apart in Toolbar1_ButtonClick by sender.ToString(), so their IDs
		/// btnExit, btnQuery and btnHelp are part of that contract.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label_Kind;
		/// <summary>
		/// Index 0 means quantity and index 1 means amount. The label, the queried column and the
		/// target page all switch on it.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.ToolbarDropDownList DDLKind;
		#endregion


		#region 初始化


		/// <summary>
		/// The DDLKind handler is attached here on every request because delegates are not kept
		/// between requests. The event is raised after Load, so attaching it here is early enough.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 逻辑判断部分
			DDLKind.SelectedIndexChanged += new System.EventHandler(this.DDLKind_SelectedIndexChanged);

			// 未登录,要求登录
			if ((this.Session["uid"] == null) || (this.Session["uid"].ToString() == "")) {
				// Response.End ends the request, so none of the query logic below runs without a
				// logged-in uid.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// 读取数据
			if (!Page.IsPostBack) {
				// 系统时间
				txtYear.Text = DateTime.Now.Year.ToString();
				// Year and month default to the current date only on first load, so edits survive
				// postbacks.
				txtMonth.Text = DateTime.Now.Month.ToString();

				// 定义双击的属性
				txtGoods.Attributes.Add("OnDblClick", "return TextBoxCommon_OnDblClick('物料编号')");
			}


			/*
			（1）如果HiddenCommon 的值为“物料编号”则				1
			a． 如果存在 Session["thingNumber"],并且 
			this.ViewState["KindCommon"].ToString() 的值为“物料编号”
			则修改“物料编号”文本框的值为“Session["thingNumber"]”
			然后将 Session["thingNumber"] 和 this.ViewState["KindCommon"] 赋值为空。
			和产生文本框 txtGoods 的“TextChanged”事件。
			b． 弹出选择窗口，选择物料编号；
			*/

			// 选择了 物料代码
			if ((Session["thingNumber"] != null) && (ViewState["KindCommon"] != null) && (ViewState["KindCommon"].ToString() == "物料编号")) {
				// Both markers are required: the value the picker leaves in Session and the
				// ViewState flag this page set when it opened the dialog. A thingNumber set while
				// this page never asked for one is ignored.
				txtGoods.Text = Session["thingNumber"].ToString();

				// The markers are cleared before the lookup so a later postback does not apply the
				// same pick again.
				Session["thingNumber"] = null;
				ViewState["KindCommon"] = null;

				// Assigning Text from code raises no TextChanged, so the lookup is called
				// directly. The return skips the dialog check below.
				txtGoods_TextChanged(null, null);
				return;
			}

			if ((Request["HiddenCommon"] != null) && (Request["HiddenCommon"].ToString() == "物料编号")) {
				// The picker's filter shares the Session["strWhere"] key with the main frame's
				// condition and is overwritten once a query runs.
				Session["strWhere"] = "  物料档案_基本档案.库存='S'  and 物料档案_基本档案.物料编号 in (SELECT 物料编号  FROM 物料档案_控制档案  WHERE (使用状态 <> 4) ) ";
				JSUtil.OpenDialog(this, "../Purchase/goodsNumber_choose.aspx", 580, 500, "begin_top");
				// Remembering the request in ViewState is what lets the next postback recognise
				// the returned Session["thingNumber"].
				ViewState["KindCommon"] = Request["HiddenCommon"];
			}
		}


		/*
			检验查询条件是否正确
		*/

		private string check_Where()
		{
			// 非空限制

			if (txtGoods.Text.Trim() == "") {
				// Every failure raises an alert and returns "", which callers treat as "stop".
				// Checks run in order (material, year, month), so only the first problem is
				// reported.
				JSUtil.Alert(this, "物料编号不能为空！");
				return "";
			}

			if (txtYear.Text.Trim() == "") {
				JSUtil.Alert(this, "年份不能为空！");
				return "";
			}
			try {
				// The year is parsed only to validate it. The text itself, not the parsed value,
				// goes into the clause.
				int.Parse(txtYear.Text);
			} catch (Exception) {
				// The bad field is cleared so the user must enter it again.
				txtYear.Text = "";
				JSUtil.Alert(this, "年份类型出错！");
				return "";
			}

			if (txtMonth.Text.Trim() == "") {
				JSUtil.Alert(this, "月份不能为空！");
				return "";
			}
			int Imonth = 0;
			try {
				Imonth = int.Parse(txtMonth.Text);
			} catch (Exception) {
				txtMonth.Text = "";
				JSUtil.Alert(this, "月份类型出借！");
				return "";
			}
			// A value such as 13 parses but is rejected here.
			if ((Imonth < 1) || (Imonth > 12)) {
				txtMonth.Text = "";
				JSUtil.Alert(this, "月份不正确！");
				return "";
			}



			string strWhere;


			// Only the material code is quoted, with quotes doubled. Year and month go in as bare
			// numbers, which is why they were parsed first. For example, code A'1 with month 3
			// gives 物料编号='A''1' and 月=3.
			strWhere = string.Format("  物料编号='{0}' and  年={1} and  月={2}  ", txtGoods.Text.Replace("'", "''"), txtYear.Text, txtMonth.Text);

			// 返回
			return strWhere;
		}
		#endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent wires the handlers before base.OnInit runs, so they are in place for
		/// the rest of the life cycle.
		/// </summary>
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
			this.txtGoods.TextChanged += new System.EventHandler(this.txtGoods_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.begin_top_PreRender);

		}
		#endregion


		private void begin_top_PreRender(object sender, System.EventArgs e)
		{
			// HiddenCommon is registered empty on every render. It therefore posts back empty
			// unless client script fills it, so an unrelated postback does not reopen the picker.
			RegisterHiddenField("HiddenCommon","");
		}

		private void txtGoods_TextChanged(object sender, System.EventArgs e)
		{
			// The detail fields are reset first. An empty or unknown code leaves them blank and
			// the total at 0.00.
			txtGroup.Text = "0.00";
			txtName.Text = "";
			txtStandard.Text = "";
			txtUnit.Text = "";

			if (txtGoods.Text.Trim() == "") {
				return;
			}

			// 比较是否存在这个处理
			string strSql;
			// This is an inner join with 物料档案_数量档案, so a material without a 数量档案 row finds
			// nothing.
			strSql = "select 物料名称,物料规格,库存单位 from  物料档案_基本档案,物料档案_数量档案  where    物料档案_基本档案.物料编号=物料档案_数量档案.物料编号  and 物料档案_基本档案.物料编号 = '" + txtGoods.Text.Replace("'", "''") + "'";

			DBZenberia DB = new DBZenberia();

			// Only the first returned row is used.
			if (DB.ExecuteSelectCommand(strSql, "物料档案_基本档案") > 0) {
				txtName.Text = DB.theDataSet.Tables["物料档案_基本档案"].Rows[0]["物料名称"].ToString();
				txtUnit.Text = DB.theDataSet.Tables["物料档案_基本档案"].Rows[0]["库存单位"].ToString();
				txtStandard.Text = DB.theDataSet.Tables["物料档案_基本档案"].Rows[0]["物料规格"].ToString();
			}


			// Without year or month the item details stay on screen, but the query returns quietly
			// rather than letting check_Where raise an alert.
			if ((txtYear.Text.Trim() == "") || (txtMonth.Text.Trim() == "")) {
				return;
			}

			// 读取起初总量
			string strWhere;
			// check_Where can still fail on a non-numeric or out-of-range year or month, alerting
			// and clearing that field.
			strWhere = check_Where();

			if (strWhere == "") {
				return;
			}

			strSql = string.Format("select  期初数量  from  仓储库存_期初物料  where  物料编号='{0}'  and  年={1}  and  月={2}",
								txtGoods.Text.Replace("'", "''"), txtYear.Text, txtMonth.Text);

			if (DDLKind.SelectedIndex == 1) {
				strSql = string.Format("select  期初金额  from  仓储库存_期初物料  where  物料编号='{0}'  and  年={1}  and  月={2}",
									txtGoods.Text.Replace("'", "''"), txtYear.Text, txtMonth.Text);
			}

			if (DB.ExecuteSelectCommand(strSql, "仓储库存_期初物料") > 0) {
				// Column 0 is whichever of 期初数量 or 期初金额 was selected. With no row, the field keeps
				// the 0.00 set above.
				txtGroup.Text = DB.theDataSet.Tables["仓储库存_期初物料"].Rows[0][0].ToString();
			}

			// 为上边的Frame 提供查询条件
			Session["strWhere"] = strWhere;

			// Session["strWhere"] is set just above, before the navigation, so the main-frame page
			// can read the condition from it.
			if (DDLKind.SelectedIndex == 0) {
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location=\"begin_main_number.aspx?Show=Yes\"");
				return;
			}

			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location=\"begin_main_money.aspx?Show=Yes\"");
		}

		/// <summary>
		/// Changing the kind relabels the field and reruns the lookup, so the value and the main
		/// frame follow the new kind.
		/// </summary>
		private void DDLKind_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (DDLKind.SelectedIndex == 0) {
				Label_Kind.Text = "期初总量：";
			} else {
				Label_Kind.Text = "期初金额：";
			}
			// 改变品种
			txtGoods_TextChanged(null, null);
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit") {
				JSUtil.CloseWindow(this);
				return ;
			}

			if (sender.ToString() == "ToolbarButton - btnQuery") {
				string strWhere;
				// Query only validates and navigates. It does not refresh the detail fields the
				// way the text-change path does.
				strWhere = check_Where();

				if (strWhere != "") {
					Session["strWhere"] = strWhere;
					if (DDLKind.SelectedIndex == 0) {
						JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location=\"begin_main_number.aspx?Show=Yes\"");
					} else {
						JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location=\"begin_main_money.aspx?Show=Yes\"");
					}

				}
			}

			if (sender.ToString() == "ToolbarButton - btnHelp") {
				// Help is looked up in order: a static page under the application's help folder,
				// then DBUtil.IsHelpExists for the shared Help page, and otherwise an alert.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\inventory\\Query\\begin.htm")) {
					JSUtil.OpenIEWindowRight(this, "../../help/inventory/Query/begin.htm", 250);
					return;
				}


				if (DBUtil.IsHelpExists("inventory/Query/begin.aspx")) {
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/Query/begin.aspx", 250);
					return;
				}
				JSUtil.Alert(this, "帮助不存在！");
			}
		}
	}

	#endregion





}
