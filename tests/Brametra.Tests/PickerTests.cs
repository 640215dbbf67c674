using Xunit;

namespace Brametra.Tests;

/// <summary>
/// The shared pickers and dialog hosts of CommonUtility, opened as their callers' code opens them: the date
/// picker BaseInfo/CorporationInfo/calendardate_dialog.aspx (frame CommonUtility/xuUtility/calendardate_frame.aspx)
/// hands the chosen day back through Session["Date"] and returnValue "SubmitForm", on which the opener
/// submits its form and reads the day into its field. The comInterface choosers return the chosen key as
/// returnValue; no page of the first commit opens them (nor Calendar_choose, Common_Filter, Common_Search).
/// </summary>
[Collection("brametra")]
public class PickerTests
{
	readonly BrametraFixture fx;
	public PickerTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>A click on a day of an asp:Calendar: the argument is the number of days since 2000-01-01.</summary>
	static Page PickDay(Page calendar, DateTime day) =>
		calendar.Form().PostBack("Calendar1", (day - new DateTime(2000, 1, 1)).Days.ToString());

	/// <summary>The date picker from a served caller, 客户档案维护's edit dialog (BaseInfo/CorporationInfo/client_edit_frame):
	/// a double-click on a date box posts the box's tag (TxtDate), the page opens the picker, the day clicked
	/// comes back into that box when the dialog's "SubmitForm" submits the page (its script clears TxtDate).</summary>
	[Fact]
	public void The_date_picker_fills_the_double_clicked_box_of_the_customer_edit_page()
	{
		string c = Key("D");
		fx.Execute("INSERT INTO 基础信息_客户档案 (客户编号, 客户名称, 客户简称, 分类编号) VALUES (@c, N'日期测试', N'日', N'79')", ("@c", c));
		var b = fx.Login();
		var j = Jobs.Open(b, "企业信息", "BaseInfo/CorporationInfo/client.aspx");
		j.Main = j.Entry.Frame("frame_left").Get("client_main.aspx?MenuID=79");
		j.Top = j.Top.Form().Submit();
		Jobs.SelectRow(j, "客户编号", c);
		var edit = Jobs.OpenDialog(j.Top, "btnEdit", "client_edit_dialog.aspx");

		Page Pick(Page form, string tag, DateTime? day)
		{
			var f = form.Form();
			f["TxtDate"] = tag;
			var opened = f.Submit();
			Assert.True(opened.HasScript("JSU.dialog(\"calendardate_dialog.aspx\""), string.Join("\n", opened.Scripts));
			var cal = opened.Get("calendardate_dialog.aspx").Frame("frame_dialog");
			if (day != null)
				Assert.True(Jobs.Returned(PickDay(cal, day.Value)));
			f = opened.Form();
			f["TxtDate"] = "";
			return f.Submit();
		}
		var back = Pick(edit, "stopDate", new DateTime(2026, 3, 7));
		Assert.Equal("2026/3/7", back.Form()["txtStopDate4"]);
		back = Pick(back, "DevelopDate", new DateTime(2026, 11, 30));
		Assert.Equal("2026/11/30", back.Form()["txtDevelop4"]);
		Assert.Equal("2026/3/7", back.Form()["txtStopDate4"]);
		// the dialog closed without a day (取消): the page's next post leaves the box as it was
		var before = back.Form()["txtFinallyData4"];
		back = Pick(back, "fFinallyDate", null);
		Assert.Equal(before, back.Form()["txtFinallyData4"]);
	}

	static string Key(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();

	/// <summary>A chooser frameset (frame_top toolbar, frame_main DataGridPro) opened as the dialog is.</summary>
	static Job OpenChooser(Browser b, string url)
	{
		var j = new Job { Entry = b.Get(url) };
		Assert.Equal(200, j.Entry.Status);
		j.Top = j.Entry.Frame("frame_top");
		j.Main = j.Entry.Frame("frame_main");
		Assert.Equal(200, j.Top.Status);
		Assert.Equal(200, j.Main.Status);
		return j;
	}

	/// <summary>Clicks the row, then 确定: the chooser closes with the row's key as returnValue.</summary>
	static void Choose(Job j, string header, string key)
	{
		Jobs.SelectRow(j, header, key);
		var r = j.Top.Form().Toolbar("f_toolbar1", "btnConfirm");
		Assert.True(r.HasScript("window.returnValue='" + key + "'"), string.Join("\n", r.Scripts));
	}

	/// <summary>退出 closes the chooser and hands nothing back.</summary>
	static void Cancel(Job j)
	{
		var r = j.Top.Form().Toolbar("f_toolbar1", "btnExit");
		Assert.True(r.HasScript("JSU.close(window);"), string.Join("\n", r.Scripts));
		Assert.DoesNotContain(r.Scripts, s => s.Contains("window.returnValue='"));
	}

	[Fact]
	public void The_account_code_chooser_lists_the_asked_catalog_and_returns_the_chosen_code()
	{
		string c1 = Key("C"), c2 = Key("C"), p1 = Key("P");
		foreach (var (code, catalog) in new[] { (c1, "C"), (c2, "C"), (p1, "P") })
			fx.Execute("INSERT INTO 基础信息_总账分类 (总帐分类, 类别, 说明) VALUES (@c, @k, N'测试科目')", ("@c", code), ("@k", catalog));

		var j = OpenChooser(fx.Login(), "CommonUtility/comInterface/AccountCode_choose.aspx?sCatalog=C");
		Assert.Contains(c1, j.Main.Text);
		Assert.DoesNotContain(p1, j.Main.Text);
		Choose(j, "总帐分类", c1);
		Choose(j, "总帐分类", c2);

		// 筛选 (xuUtility/filter.htm) with two conditions joined by 或者 keeps to the asked catalog
		var opened = j.Top.Form().Toolbar("f_toolbar1", "btnFilter");
		var ff = opened.Get("../xuUtility/filter.htm").Frame("frame_dialog").Form();
		ff.Select("ddlField", "总帐分类");
		ff["txtFilterValue"] = c1;
		ff = ff.Toolbar("Toolbar1", "btnAdd").Form();
		ff.Select("ddlLogic", "或者");
		ff.Select("ddlField", "说明");
		ff.Select("ddlOperator", "包含");
		ff["txtFilterValue"] = "测试科目";
		Assert.True(Jobs.Returned(ff.Toolbar("Toolbar1", "btnAdd").Form().Toolbar("Toolbar1", "btnOK")));
		j.Top = opened.Form().Submit();
		j.Main = j.Main.Form().Submit();
		Assert.Contains(c2, j.Main.Text);
		Assert.DoesNotContain(p1, j.Main.Text);
		Cancel(j);
	}

	[Fact]
	public void The_bank_chooser_searches_and_returns_the_chosen_bank()
	{
		string k1 = Key("B"), k2 = Key("B");
		fx.Execute("INSERT INTO 票据现金_银行编号 (银行编号, 银行名称, 分行名称) VALUES (@a, N'测试银行', @n), (@b, N'测试银行', N'其他支行')",
			("@a", k1), ("@n", "支行" + k1), ("@b", k2));

		var b = fx.Login();
		var j = OpenChooser(b, "CommonUtility/comInterface/BankNO_choose.aspx");
		Assert.Contains(k2, j.Main.Text);
		// 搜索: the shared search dialog sets the keyword, the top frame submits the grid
		var opened = j.Top.Form().Toolbar("f_toolbar1", "btnSearch");
		Assert.True(opened.HasScript("../../BaseInfo/UserManage/sys_user_search_dialog.aspx"), string.Join("\n", opened.Scripts));
		var search = opened.Get("../../BaseInfo/UserManage/sys_user_search_dialog.aspx").Frame("frame_dialog");
		var sf = search.Form();
		sf["txtSearch"] = "支行" + k1;
		Assert.True(Jobs.Returned(sf.Toolbar("Toolbar1", "btnOK")));
		j.Top = opened.Form().Submit();
		j.Main = j.Main.Form().Submit();
		Assert.Contains(k1, j.Main.Text);
		Assert.DoesNotContain(k2, j.Main.Text);
		Choose(j, "银行编号", k1);

		j = OpenChooser(b, "CommonUtility/comInterface/BankNO_choose.aspx");
		Choose(j, "银行编号", k2);
		Cancel(j);
	}

	[Fact]
	public void The_calendar_chooser_returns_the_clicked_day_itself()
	{
		var cal = fx.Login().Get("CommonUtility/comInterface/Calendar_choose.aspx").Frame("frame_main");
		Assert.Equal(200, cal.Status);
		Assert.DoesNotContain(cal.Scripts, s => s.Contains("window.returnValue="));
		Assert.True(PickDay(cal, new DateTime(2026, 3, 7)).HasScript("window.returnValue='2026/3/7'"));
		Assert.True(PickDay(cal, new DateTime(2026, 11, 30)).HasScript("window.returnValue='2026/11/30'"));
	}

	[Fact]
	public void The_dialog_frame_hosts_load_the_named_pages_with_their_parameter()
	{
		var b = fx.Login();
		const string Dir = "CommonUtility/comInterface/";
		const string Top = "../../BaseInfo/UserManage/sys_jobid_top.aspx", Main = "../../BaseInfo/UserManage/sys_jobid_main.aspx";
		var hosts = new[]
		{
			(Dir + "comFrame.aspx?sTitle=T&sSrc=" + Uri.EscapeDataString(Main + "?x=1"), "main", Main + "?x=1"),
			(Dir + "MyFrame.aspx?sTitle=T&sSrc=" + Main + "&QueryPara=No=A 1", "frame_main", Main + "?No=A+1"),
			(Dir + "FormFrame.aspx?sTitle=T&sSrc=" + Main + "&QueryPara=No=A 1", "frame_main", Main + "?No=A+1"),
			(Dir + "FormFrame.aspx?sTitle=T&sSrc=" + Main, "main", Main),
			(Dir + "DoubleFormFrame.aspx?sTitle=T&sSrc=" + Top + "," + Main + "&sQueryPara=No=A 1", "frame_main", Main + "?No=A+1"),
		};
		foreach (var (url, frame, src) in hosts)
		{
			var host = b.Get(url);
			Assert.Contains((frame, src), host.Frames);
			Assert.Equal(200, host.Frame(frame).Status);
		}
		Assert.Contains(("frame_top", Top + "?No=A+1"), b.Get(hosts[4].Item1).Frames);
	}

	[Fact]
	public void The_generic_search_and_filter_dialogs_return_a_where_clause_over_the_named_table()
	{
		var b = fx.Login();
		var search = b.Get("CommonUtility/FlsUtility/Common_Search.aspx?szTableName=" + Uri.EscapeDataString("票据现金_银行编号"));
		Assert.Contains("票据现金_银行编号", search.TextById("Label_TableName"));
		var sf = search.Form();
		sf["TextBox_Key"] = "O'K";
		var found = sf.Click("Button_OK");
		Assert.True(found.HasScript("window.returnValue = \"([票据现金_银行编号].分行名称 Like '%O''K%' Or [票据现金_银行编号].银行名称 Like '%O''K%' Or [票据现金_银行编号].银行编号 Like '%O''K%')\""),
			string.Join("\n", found.Scripts));

		var filter = b.Get("CommonUtility/FlsUtility/Common_Filter.aspx?szTableName=" + Uri.EscapeDataString("基础信息_总账分类"));
		var f = filter.Form();
		f.Select("DropDownList_FieldName", "类别");
		f.Select("DropDownList_Condition", "=");
		f["TextBox_Content"] = "C";
		var one = f.Click("Button_Insert");
		f = one.Form();
		f.Select("DropDownList_Connector", "Or");
		f.Select("DropDownList_FieldName", "总帐分类");
		f.Select("DropDownList_Condition", "Like");
		f["TextBox_Content"] = "1";
		var two = f.Click("Button_Insert");
		const string Where = "[基础信息_总账分类].类别 = 'C' Or [基础信息_总账分类].总帐分类 Like '%1%'";
		Assert.Equal(Where, two.Form()["TextBox_Answer"]);
		// a NULL compared other than by 等于 is refused with message 2026
		f = two.Form();
		f.Select("DropDownList_Condition", "<>");
		f["TextBox_Content"] = "NULL";
		var refused = f.Click("Button_Insert");
		Assert.Contains(fx.Scalar<string>("SELECT 提示内容 FROM 基础信息_信息提示 WHERE 提示编号 = 2026"), refused.Html);
		Assert.Equal(Where, refused.Form()["TextBox_Answer"]);
		Assert.True(refused.Form().Click("Button_OK").HasScript("window.returnValue = \"" + Where + "\""));
		Assert.True(refused.Form().Click("Button_Cancel").HasScript("window.returnValue = \"\""));
	}

	[Fact]
	public void The_filter_dialog_compares_a_chosen_NULL_with_IS()
	{
		string code = Key("N");
		fx.Execute("INSERT INTO 基础信息_总账分类 (总帐分类, 类别) VALUES (@c, 'N')", ("@c", code));
		var f = fx.Login().Get("CommonUtility/FlsUtility/Common_Filter.aspx?szTableName=" + Uri.EscapeDataString("基础信息_总账分类")).Form();
		f.Select("DropDownList_FieldName", "说明");
		f.Select("DropDownList_Condition", "=");
		f["TextBox_Content"] = "NULL";
		string where = f.Click("Button_Insert").Form()["TextBox_Answer"];
		Assert.Equal("[基础信息_总账分类].说明 IS NULL", where);
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_总账分类 WHERE 总帐分类 = @c AND " + where, ("@c", code)));
	}

	/// <summary>销售订单审核: 搜索 finds one order, then 筛选 (its dialog lists the orders' columns) picks another by
	/// number: the filter runs over every listed order, not only over the ones the search found.</summary>
	[Fact]
	public void The_order_approval_list_filters_all_orders_after_a_search()
	{
		string c = Key("K"), o1 = Key("SA"), o2 = Key("SA");
		fx.Execute("INSERT INTO 基础信息_客户档案 (客户编号, 客户名称, 客户简称) VALUES (@c, N'审核客户', N'审')", ("@c", c));
		foreach (var o in new[] { o1, o2 })
			fx.Execute("INSERT INTO 销售订单_订单主表 (销售订单号, 状态, 客户编号, 单据日期) VALUES (@o, 'NA', @c, '2031-3-1')", ("@o", o), ("@c", c));
		var j = Jobs.Open(fx.Login(), "销售订单", "SalesOrder/Order/auditing.aspx");
		Assert.True(Jobs.RowIndex(j.Main, "销售订单号", o2) >= 0, j.Main.Text);

		var sf = Jobs.OpenDialog(j.Top, "btnSearch", "../../BaseInfo/SaleInfo/salefee_search_dialog.aspx").Form();
		sf["txtSearch"] = o1;
		Assert.True(Jobs.Returned(sf.Toolbar("Toolbar1", "btnOK")));
		j.Top = j.Top.Form().Submit();
		j.Main = j.Main.Form().Submit();
		Assert.True(Jobs.RowIndex(j.Main, "销售订单号", o1) >= 0 && Jobs.RowIndex(j.Main, "销售订单号", o2) < 0, j.Main.Text);

		j.Top.Form().Toolbar("Toolbar1", "btnFilter");   // the grid hands its table to the top frame, which opens the dialog
		j.Main = j.Main.Form().Submit();
		j.Top = j.Top.Form().Submit();
		Assert.True(j.Top.HasScript("auditing_filter_dialog.aspx"), string.Join("\n", j.Top.Scripts));
		var f = j.Top.Get("auditing_filter_dialog.aspx").Frame("frame_main").Form();
		f.Select("ddlField", "销售订单号");
		f["txtFilterValue"] = o2;
		f = f.Toolbar("Toolbar1", "btnAdd").Form();
		Assert.Contains("销售订单号='" + o2 + "'", f["txtFilterClause"]);
		Assert.True(Jobs.Returned(f.Toolbar("Toolbar1", "btnOK")));
		j.Top = j.Top.Form().Submit();
		j.Main = j.Main.Form().Submit();
		Assert.True(Jobs.RowIndex(j.Main, "销售订单号", o2) >= 0 && Jobs.RowIndex(j.Main, "销售订单号", o1) < 0, j.Main.Text);
	}

	/// <summary>销售订单录入's address picker, opened by a double-click on 发票地址 once the customer is typed in:
	/// 搜索 narrows the customer's addresses, 全部 lists them all again.</summary>
	[Fact]
	public void The_order_address_picker_lists_every_address_again_after_a_search()
	{
		string c = Key("K");
		fx.Execute("INSERT INTO 基础信息_客户档案 (客户编号, 客户名称, 客户简称) VALUES (@c, N'地址客户', N'址')", ("@c", c));
		fx.Execute("INSERT INTO 基础信息_客户地址 (地址编号, 客户编号, 地址) VALUES ('A1', @c, N'上海'), ('A2', @c, N'北京')", ("@c", c));
		var b = fx.Login();
		var j = Jobs.Open(b, "销售订单", "SalesOrder/Order/create.aspx");
		j.Top.Form().Toolbar("Toolbar1", "btnAdd");
		var f = j.Main.Form().Submit().Form();
		f["txtClientID"] = c;
		f["Dbl_InvoiceAddress"] = "true";
		var opened = f.Submit();
		Assert.True(opened.HasScript("clientaddress_choose.aspx"), string.Join("\n", opened.Scripts));
		var p = OpenChooser(b, "SalesOrder/Order/clientaddress_choose.aspx");
		Assert.True(Jobs.RowIndex(p.Main, "地址", "北京") >= 0, p.Main.Text);

		var sf = Jobs.OpenDialog(p.Top, "btnSearch", "../../BaseInfo/SaleInfo/salefee_search_dialog.aspx").Form();
		sf["txtSearch"] = "上海";
		Assert.True(Jobs.Returned(sf.Toolbar("Toolbar1", "btnOK")));
		p.Top = p.Top.Form().Submit();
		p.Main = p.Main.Form().Submit();
		Assert.True(Jobs.RowIndex(p.Main, "地址", "上海") >= 0 && Jobs.RowIndex(p.Main, "地址", "北京") < 0, p.Main.Text);
		p.Top = p.Top.Form().Toolbar("Toolbar1", "btnSearch");   // 全部
		p.Main = p.Main.Form().Submit();
		Assert.True(Jobs.RowIndex(p.Main, "地址", "上海") >= 0 && Jobs.RowIndex(p.Main, "地址", "北京") >= 0, p.Main.Text);
	}

	/// <summary>The receipt picker of the inspections (inventory/Purchase/formAccept_choose.aspx): 筛选 on 到货日期
	/// builds a clause the list can run and narrows the receipt lines to the later receipt.</summary>
	[Fact]
	public void The_receipt_picker_filters_its_lines_by_arrival_date()
	{
		string early = Key("FD"), late = Key("FD");
		foreach (var (n, day) in new[] { (early, "2031-06-01"), (late, "2031-06-20") })
		{
			fx.Execute("INSERT INTO 仓储库存_业务主表 (业务编号, 单据编号, 单据日期, 业务单位, 状态, 有无订单) VALUES ('6101', @n, @t, 'FD-S', 'CL', 'S')", ("@n", n), ("@t", day));
			fx.Execute("INSERT INTO 仓储库存_业务子表 (业务编号, 单据编号, 行号, 物料编号, 库存单位, 调入仓库, 数量, 采购数量) VALUES ('6101', @n, 1, 'FD-1', '个', 'FD1', 2, 2)", ("@n", n));
			fx.Execute("INSERT INTO 仓储库存_表变数量 (数据表名, 单据编号, 单据行号, 数量, 到货数量) VALUES ('仓储库存_采购记录', @n, 1, 2, 2)", ("@n", n));
		}
		var picker = fx.Login().Get("inventory/Purchase/formAccept_choose.aspx");
		Page top = picker.Frame("frame_top"), main = picker.Frame("frame_main");
		Assert.True(Jobs.RowIndex(main, "收料单号", early) >= 0 && Jobs.RowIndex(main, "收料单号", late) >= 0, main.Text);

		var f = Jobs.OpenDialog(top, "btnFilter", "formAccept_choose_filter_dialog.aspx").Form();
		f.Select("ddlField", "到货日期");
		f.Select("ddlOperator", ">=");
		f["txtFilterValue"] = "2031-06-10";
		var added = f.Toolbar("Toolbar1", "btnAdd");
		var ok = added.Form().Toolbar("Toolbar1", "btnOK");
		Assert.True(Jobs.Returned(ok), string.Join("\n", ok.Alerts) + "\n" + added.Form()["txtFilterClause"]);
		top = top.Form().Submit();
		main = main.Form().Submit();
		Assert.True(Jobs.RowIndex(main, "收料单号", late) >= 0 && Jobs.RowIndex(main, "收料单号", early) < 0, main.Text);
	}
}
