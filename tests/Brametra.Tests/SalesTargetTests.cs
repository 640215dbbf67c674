/*
 * Drives the 销售目标 pages end to end. Shipments and master data are seeded straight into the
 * database, and the pages are opened through the menu and posted like a browser would post them.
 * Results are checked both in the alerts a page returns and in the target tables it writes.
 * Collect reads a year's shipments into per-month rows, and pullulation derives the next year's
 * planned quantities and amounts from those rows. Each manual target page is a pair of frames:
 * main checks the keys, and when they pass it answers with a script that triggers the below
 * frame's save, which writes one row per month filled.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// SalesOrder/Object (销售目标): collecting the year's shipments into the target tables (XS_collect) and
/// computing next year's targets from them with a growth rate (XS_pullulation).
/// Each test uses its own year and keys. Shipments and items are written through SqlClient (their
/// pages belong to other modules).
/// </summary>
[Collection("brametra")]
public class SalesTargetTests
{
	/// <summary>
	/// Shared fixture from the "brametra" xUnit collection, which supplies logins, browsers and the
	/// SQL helpers; tests in one xUnit collection run one after another rather than in parallel.
	/// </summary>
	readonly BrametraFixture fx;
	public SalesTargetTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Writes one shipment as a master row plus one child row per line, numbering lines from 1 in
	/// the order given. The 交易格式 column is not set here, so tests that need a return update it
	/// afterwards.
	/// </summary>
	void Ship(string no, DateTime day, string customer, string person, params (string Item, double Qty, double Amount)[] lines)
	{
		// Child rows are removed before their master, so a rerun with the same shipment number
		// starts clean instead of adding to the earlier lines.
		fx.Execute("DELETE FROM 销售订单_出货子表 WHERE 出货单号 = @n", ("@n", no));
		fx.Execute("DELETE FROM 销售订单_出货主表 WHERE 出货单号 = @n", ("@n", no));
		// The currency is fixed to 人民币 for every shipment this helper writes.
		fx.Execute("INSERT INTO 销售订单_出货主表 (出货单号, 单据日期, 客户编号, 业务员, 货币名称) VALUES (@n, @d, @c, @p, '人民币')",
			("@n", no), ("@d", day), ("@c", customer), ("@p", person));
		var i = 1;
		foreach (var (item, qty, amount) in lines)
			fx.Execute("INSERT INTO 销售订单_出货子表 (出货单号, 行号, 物料编号, 数量, 金额) VALUES (@n, @l, @i, @q, @a)",
				("@n", no), ("@l", i++), ("@i", item), ("@q", qty), ("@a", amount));
	}

	/// <summary>
	/// Logs in afresh, opens the entry under the 销售目标 menu, and returns only its frame_main, where
	/// the collect and pullulation forms are.
	/// </summary>
	Page Open(string entry) => Jobs.OpenEntry(fx.Login(), "销售目标", "SalesOrder/Object/" + entry).Frame("frame_main");

	/// <summary>
	/// Fills a collect or pullulation form and presses its OK button. In the tests below, type "1"
	/// is checked in 销售订单_产品分析, "2" in 销售订单_客户货币 and "3" in 销售订单_人员分析.
	/// </summary>
	static Page Run(Page main, string form, string type, string year, string rate = null)
	{
		var f = main.Form(form);
		f["RadioButtonList1"] = type;
		f["txtYear"] = year;
		// The rate box is set only when a rate is passed, so the collect calls, which pass none,
		// can share this helper.
		if (rate != null)
			f["txtRate"] = rate;
		// The page this returns carries the alerts that the assertions read.
		return f.Toolbar("Toolbar1", "btnOK");
	}

	[Fact]
	public void Collect_puts_the_years_shipments_into_the_product_targets_per_month()
	{
		// January holds two A lines (2 + 1 units, 100 + 50) plus one B line, and March holds one
		// more A line, so collect must sum within a month and keep months apart.
		Ship("STC-01", new DateTime(2041, 1, 5), "STC", "STP", ("STC-A", 2, 100), ("STC-B", 3, 60));
		Ship("STC-02", new DateTime(2041, 1, 20), "STC", "STP", ("STC-A", 1, 50));
		Ship("STC-03", new DateTime(2041, 3, 2), "STC", "STP", ("STC-A", 4, 200));
		var j = Open("Collect.aspx");

		Assert.Contains("处理成功！", Run(j, "collect_main", "1", "2041").Alerts);
		// January's A quantity is 2 + 1 = 3, and on the next line its amount is 100 + 50 = 150.
		Assert.Equal(3.0, fx.Scalar<double>("SELECT 销售数量 FROM 销售订单_产品分析 WHERE 年 = 2041 AND 月 = 1 AND 物料编号 = 'STC-A'"));
		Assert.Equal(150.0, fx.Scalar<double>("SELECT 销售金额 FROM 销售订单_产品分析 WHERE 年 = 2041 AND 月 = 1 AND 物料编号 = 'STC-A'"));
		// March stays its own row at 200, and B's January row holds only its own 60.
		Assert.Equal(200.0, fx.Scalar<double>("SELECT 销售金额 FROM 销售订单_产品分析 WHERE 年 = 2041 AND 月 = 3 AND 物料编号 = 'STC-A'"));
		Assert.Equal(60.0, fx.Scalar<double>("SELECT 销售金额 FROM 销售订单_产品分析 WHERE 年 = 2041 AND 月 = 1 AND 物料编号 = 'STC-B'"));

		// by salesperson, and a year without shipments / without a year
		Assert.Contains("处理成功！", Run(j, "collect_main", "3", "2041").Alerts);
		// Per salesperson, all three January lines of STP add up to 100 + 60 + 50 = 210; the March
		// 200 is not part of it.
		Assert.Equal(210.0, fx.Scalar<double>("SELECT 销售金额 FROM 销售订单_人员分析 WHERE 年 = 2041 AND 月 = 1 AND 销售员 = 'STP'"));
		// A year with no shipments gives 无处理数据！ rather than success, and an empty year is refused
		// with its own alert.
		Assert.Contains("无处理数据！", Run(j, "collect_main", "1", "2039").Alerts);
		Assert.Contains("年度不能为空！", Run(j, "collect_main", "1", "").Alerts);
	}

	[Fact]
	public void Pullulation_sets_next_years_targets_from_the_actuals_and_the_rate()
	{
		// Two shipments in different months, February with 10 units for 1000 and May with 20 units
		// for 500, are collected per customer so that pullulation has actuals to grow from.
		Ship("STG-01", new DateTime(2043, 2, 5), "STGC", "STG", ("STG-A", 10, 1000));
		Ship("STG-02", new DateTime(2043, 5, 5), "STGC", "STG", ("STG-A", 20, 500));
		var j = Open("Collect.aspx");
		Assert.Contains("处理成功！", Run(j, "collect_main", "2", "2043").Alerts);

		var p = Open("pullulation.aspx");
		// The target year 2044 is one after the collected 2043, with a rate of 10.
		Assert.Contains("处理成功！", Run(p, "pullulation_main", "2", "2044", "10").Alerts);
		// February's amount grows by the rate: 1000 × (1 + 10/100) = 1100. On the next line, May's
		// quantity grows the same way: 20 × 1.1 = 22.
		Assert.Equal(1100.0, fx.Scalar<double>("SELECT 预计销售金额 FROM 销售订单_客户货币 WHERE 年 = 2044 AND 月 = 2 AND 客户编号 = 'STGC'"));
		Assert.Equal(22.0, fx.Scalar<double>("SELECT 预计销售数量 FROM 销售订单_客户货币 WHERE 年 = 2044 AND 月 = 5 AND 客户编号 = 'STGC'"));
		// For 2038 the page finds nothing to grow and answers with the no-data alert.
		Assert.Contains("无处理数据！", Run(p, "pullulation_main", "2", "2038", "10").Alerts);
	}

	[Fact]
	public void Pullulation_runs_only_after_login()
	{
		// Actuals are collected first, so a missing row afterwards can only come from the refused
		// post and not from an empty source year.
		Ship("STL-01", new DateTime(2045, 3, 5), "STLC", "STL", ("STL-A", 10, 1000));
		Assert.Contains("处理成功！", Run(Open("Collect.aspx"), "collect_main", "2", "2045").Alerts);
		var p = Open("pullulation.aspx");
		var f = p.Form("pullulation_main");
		f["RadioButtonList1"] = "2";
		f["txtYear"] = "2046";
		f["txtRate"] = "10";
		// the page's 确定 posted by a browser that has not logged in
		var fields = f.Fields.Where(kv => !kv.Key.StartsWith("__EVENT")).Concat(Jobs.ToolbarFields(p, "Toolbar1", "btnOK").Select(t => new KeyValuePair<string, string>(t.Name, t.Value)));
		// A new browser from the fixture has not logged in, so this is the same post made
		// anonymously.
		var anonymous = fx.NewBrowser().Post(p.Url, fields);
		// The page answers by landing on PleaseLogin.aspx, and the count below shows that nothing
		// was written for 2046.
		Assert.EndsWith("/PleaseLogin.aspx", anonymous.Url.AbsolutePath);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 销售订单_客户货币 WHERE 年 = 2046 AND 客户编号 = 'STLC'"));
	}

	[Fact]
	public void Collect_and_pullulation_refuse_a_year_that_is_not_a_number()
	{
		// Joining turns each check into a substring match over all alerts, so other text around
		// the message does not fail it; a year with a trailing 年 and a rate with % are both
		// refused.
		Assert.Contains("请检查年度！", string.Join(" | ", Run(Open("Collect.aspx"), "collect_main", "1", "2041年").Alerts));
		Assert.Contains("请检查设定年度与成长率！", string.Join(" | ", Run(Open("pullulation.aspx"), "pullulation_main", "1", "2044", "10%").Alerts));
	}

	/// <summary>Posts a frame's form to its page with an Event, as the toolbar's script does.</summary>
	static Page Event(Page frame, string form, string query, Action<Form> fill = null)
	{
		var f = frame.Form(form);
		fill?.Invoke(f);
		// The address is resolved against the frame's own URL. For example, "area_main" with
		// "?Event=Add" posts the frame's current fields to area_main.aspx?Event=Add beside it.
		return frame.Browser.Post(new Uri(frame.Url, form + ".aspx" + query), f.Fields);
	}

	[Fact]
	public void Area_targets_are_added_for_the_months_filled_and_a_wrong_area_is_refused()
	{
		// Area 95 is recreated and its old targets removed, so the count of two rows below stays
		// exact on reruns.
		fx.Execute("DELETE FROM 基础信息_地区分类 WHERE 分类编号 = '95'");
		fx.Execute("INSERT INTO 基础信息_地区分类 (分类编号, 地区名称) VALUES ('95', '华东')");
		fx.Execute("DELETE FROM 销售订单_地区分析 WHERE 地区编号 = '95'");
		var entry = Jobs.OpenEntry(fx.Login(), "销售目标", "SalesOrder/Object/area.aspx");
		// The top frame's help button must answer with its no-help alert.
		Assert.Contains("本页面暂时没有帮助信息。", entry.Frame("frame_top").Form("area_top").Toolbar("Toolbar1", "btnHelp").Alerts);
		// The below frame is put into Add mode before main, and the pages returned here are the
		// ones the later saves post from.
		var below = Event(entry.Frame("frame_below"), "area_below", "?Event=Add");
		var main = Event(entry.Frame("frame_main"), "area_main", "?Event=Add");

		// An area number absent from 基础信息_地区分类 is refused by main with this alert, whose text
		// begins with a space.
		Assert.Contains(" 输入有误！", Event(main, "area_main", "?Event=AddSave", f => { f["txtAreaID"] = "NOSUCH"; f["txtYear"] = "2045"; }).Alerts);
		var saved = Event(main, "area_main", "?Event=AddSave", f => { f["txtAreaID"] = "95"; f["txtYear"] = "2045"; });
		// A good save answers with a script that calls area_below.aspx?Event=AddSave. Nothing runs
		// scripts here, so the test makes that post itself next.
		Assert.True(saved.HasScript("area_below.aspx?Event=AddSave"), string.Join("\n", saved.Alerts));
		// Row N maps to month N + 1, and Column1/Column2 to quantity/amount: Row0 gives month 1,
		// Row2 gives month 3, and the unfilled Row1 writes no row.
		Event(below, "area_below", "?Event=AddSave", f =>
		{
			f["Row0Column1"] = "10"; f["Row0Column2"] = "1000";
			f["Row2Column1"] = "5"; f["Row2Column2"] = "400";
		});
		// Only the two filled months get rows, which is why the count is 2 and not 12.
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 销售订单_地区分析 WHERE 地区编号 = '95' AND 年 = 2045"));
		Assert.Equal(1000.0, fx.Scalar<double>("SELECT 预计销售金额 FROM 销售订单_地区分析 WHERE 地区编号 = '95' AND 年 = 2045 AND 月 = 1"));
		Assert.Equal(5.0, fx.Scalar<double>("SELECT 预计销售数量 FROM 销售订单_地区分析 WHERE 地区编号 = '95' AND 年 = 2045 AND 月 = 3"));
	}

	/// <summary>
	/// Seeds the area, department, salesperson, customer, class and item that the target pages
	/// share. The area is rebuilt each time, and the rest is written only while item STI is absent,
	/// so reruns do not insert it twice.
	/// </summary>
	void SeedBase()
	{
		fx.Execute("DELETE FROM 基础信息_地区分类 WHERE 分类编号 = '95'");
		fx.Execute("INSERT INTO 基础信息_地区分类 (分类编号, 地区名称) VALUES ('95', '华东')");
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_基本档案 WHERE 物料编号 = 'STI'") > 0)
			return;
		fx.Execute("INSERT INTO 基础信息_部门编号 (部门编号, 部门名称, 末级标志, 编码级次) VALUES ('96', '销售一部', 1, 1)");
		fx.Execute("INSERT INTO 基础信息_员工编号 (员工编号, 员工姓名, 部门编号, 其它编号, 销售) VALUES ('STS', '王五', '96', 'STS', '1')");
		fx.Execute("INSERT INTO 基础信息_客户档案 (客户编号, 客户简称, 客户名称, 货币名称) VALUES ('STK', '东方', '东方公司', '人民币')");
		// The currency is inserted only when no 人民币 row exists yet.
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_货币种类 WHERE 货币名称 = '人民币'") == 0)
			fx.Execute("INSERT INTO 基础信息_货币种类 (货币名称, 货币符号, 是否本币, 是否使用) VALUES ('人民币', 'RMB', 'Y', 1)");
		fx.Execute("INSERT INTO 物料档案_设计分类 (设计分类, 备注) VALUES ('STCL', '齿轮类')");
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制) VALUES ('STI', '齿轮', '', 'S', 'M')");
	}

	/// <summary>Each target job: 增加, fill the keys, 保存 (main checks them, below writes the months filled).</summary>
	[Theory]
	[InlineData("Branch.aspx", "branch", "txtDepartmentID=96;txtProductID=STI", "销售订单_部门产品", 2051)]
	[InlineData("branchclass.aspx", "branchclass", "txtDepartmentID=96;txtProductClass=STCL", "销售订单_部门商品", 2052)]
	[InlineData("areaclass.aspx", "areaclass", "txtAreaID=95;txtProductClass=STCL", "销售订单_地区商品", 2053)]
	[InlineData("areapersonnel.aspx", "areapersonnel", "txtAreaID=95;txtSalesID=STS", "销售订单_地区人员", 2054)]
	[InlineData("areaproduct.aspx", "areaproduct", "txtAreaID=95;txtProductID=STI", "销售订单_地区产品", 2055)]
	[InlineData("class.aspx", "class", "txtProductClass=STCL", "销售订单_商品代码", 2056)]
	[InlineData("client.aspx", "client", "txtClientID=STK;txtCurrency=人民币", "销售订单_客户货币", 2057)]
	[InlineData("clientclass.aspx", "clientclass", "txtClientID=STK;txtProductClass=STCL;txtCurrency=人民币", "销售订单_客户商品", 2062)]
	[InlineData("clientproduct.aspx", "clientproduct", "txtClientID=STK;txtProductID=STI;txtCurrency=人民币", "销售订单_客户产品", 2063)]
	[InlineData("personnel.aspx", "personnel", "txtSalesID=STS", "销售订单_人员分析", 2058)]
	[InlineData("personnelclass.aspx", "personnelclass", "txtSalesID=STS;txtProductClass=STCL", "销售订单_人员商品", 2059)]
	[InlineData("personnelproduct.aspx", "personnelproduct", "txtSalesID=STS;txtProductID=STI", "销售订单_人员产品", 2060)]
	[InlineData("product.aspx", "product", "txtProductID=STI", "销售订单_产品分析", 2061)]
	public void Targets_are_added_from_the_menu(string entryPage, string p, string keys, string table, int year)
	{
		SeedBase();
		// Each case has its own year, and that year's rows are cleared first, so no other case's
		// targets enter the SUM below.
		fx.Execute("DELETE FROM " + table + " WHERE 年 = @y", ("@y", year));
		var entry = Jobs.OpenEntry(fx.Login(), "销售目标", "SalesOrder/Object/" + entryPage);
		var below = Event(entry.Frame("frame_below"), p + "_below", "?Event=Add");
		var main = Event(entry.Frame("frame_main"), p + "_main", "?Event=Add");
		var saved = Event(main, p + "_main", "?Event=AddSave", f =>
		{
			// Keys arrive as "box=value" pairs separated by ';', and each pair is split on '='
			// into the box name and its value.
			foreach (var kv in keys.Split(';'))
				f[kv.Split('=')[0]] = kv.Split('=')[1];
			f["txtYear"] = year.ToString();
		});
		// On failure the message shows both the alerts and the whole page text.
		Assert.True(saved.HasScript(p + "_below.aspx?Event=AddSave"), string.Join("\n", saved.Alerts) + saved.Text);
		// Row1 is month 2 in the grid, and the SUM over 月 = 2 reads it back as 700.
		Event(below, p + "_below", "?Event=AddSave", f => { f["Row1Column1"] = "7"; f["Row1Column2"] = "700"; });
		Assert.Equal(700.0, fx.Scalar<double>("SELECT SUM(预计销售金额) FROM " + table + " WHERE 年 = @y AND 月 = 2", ("@y", year)));
	}

	/// <summary>A month's amount of eight digits or with cents, after a whole one, is stored as typed.</summary>
	[Theory]
	[InlineData("client.aspx", "client", "txtClientID=STK;txtCurrency=人民币", "销售订单_客户货币", 2065, "23456789")]
	[InlineData("branchclass.aspx", "branchclass", "txtDepartmentID=96;txtProductClass=STCL", "销售订单_部门商品", 2066, "1234.56")]
	[InlineData("areaclass.aspx", "areaclass", "txtAreaID=95;txtProductClass=STCL", "销售订单_地区商品", 2073, "1234.56")]
	[InlineData("areapersonnel.aspx", "areapersonnel", "txtAreaID=95;txtSalesID=STS", "销售订单_地区人员", 2074, "23456789")]
	[InlineData("areaproduct.aspx", "areaproduct", "txtAreaID=95;txtProductID=STI", "销售订单_地区产品", 2075, "23456789")]
	[InlineData("class.aspx", "class", "txtProductClass=STCL", "销售订单_商品代码", 2076, "23456789")]
	[InlineData("clientclass.aspx", "clientclass", "txtClientID=STK;txtProductClass=STCL;txtCurrency=人民币", "销售订单_客户商品", 2077, "1234.56")]
	[InlineData("clientproduct.aspx", "clientproduct", "txtClientID=STK;txtProductID=STI;txtCurrency=人民币", "销售订单_客户产品", 2078, "23456789")]
	[InlineData("personnel.aspx", "personnel", "txtSalesID=STS", "销售订单_人员分析", 2079, "23456789")]
	[InlineData("personnelclass.aspx", "personnelclass", "txtSalesID=STS;txtProductClass=STCL", "销售订单_人员商品", 2080, "23456789")]
	[InlineData("personnelproduct.aspx", "personnelproduct", "txtSalesID=STS;txtProductID=STI", "销售订单_人员产品", 2081, "23456789")]
	[InlineData("product.aspx", "product", "txtProductID=STI", "销售订单_产品分析", 2082, "23456789")]
	[InlineData("area.aspx", "area", "txtAreaID=95", "销售订单_地区分析", 2083, "1234.56")]
	[InlineData("Branch.aspx", "branch", "txtDepartmentID=96;txtProductID=STI", "销售订单_部门产品", 2084, "23456789")]
	public void Target_amounts_are_stored_as_typed(string entryPage, string p, string keys, string table, int year, string amount)
	{
		SeedBase();
		fx.Execute("DELETE FROM " + table + " WHERE 年 = @y", ("@y", year));
		var entry = Jobs.OpenEntry(fx.Login(), "销售目标", "SalesOrder/Object/" + entryPage);
		var below = Event(entry.Frame("frame_below"), p + "_below", "?Event=Add");
		var main = Event(entry.Frame("frame_main"), p + "_main", "?Event=Add");
		Event(main, p + "_main", "?Event=AddSave", f =>
		{
			foreach (var kv in keys.Split(';'))
				f[kv.Split('=')[0]] = kv.Split('=')[1];
			f["txtYear"] = year.ToString();
		});
		// Month 1 is filled with 7 so that the amount under test is the second row the page
		// writes, in month 2.
		Event(below, p + "_below", "?Event=AddSave", f => { f["Row0Column1"] = "1"; f["Row0Column2"] = "7"; f["Row1Column1"] = "1"; f["Row1Column2"] = amount; });
		// The expected value is the typed text parsed, so 23456789 and 1234.56 must come back
		// exactly as typed.
		Assert.Equal(double.Parse(amount), fx.Scalar<double>("SELECT 预计销售金额 FROM " + table + " WHERE 年 = @y AND 月 = 2", ("@y", year)));
	}

	/// <summary>销售收集 over a shipment and a return (交易格式 '2') of one month: sales and returns apart, so 销售增长
	/// (客户), which tests 销售 - 销退, prints the customer.</summary>
	[Fact]
	public void Collect_keeps_returns_apart_and_the_growth_by_customer_prints_them()
	{
		// The customer is inserted once and kept across runs.
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_客户档案 WHERE 客户编号 = 'STRC'") == 0)
			fx.Execute("INSERT INTO 基础信息_客户档案 (客户编号, 客户简称, 客户名称, 货币名称) VALUES ('STRC', '退货', '退货客户', '人民币')");
		Ship("STR-01", new DateTime(2046, 12, 5), "STRC", "STR", ("STR-A", 78, 780));
		Ship("STR-02", new DateTime(2046, 12, 20), "STRC", "STR", ("STR-A", 20, 200));
		// The second shipment becomes a return by setting 交易格式 to '2' on its line after Ship has
		// written it.
		fx.Execute("UPDATE 销售订单_出货子表 SET 交易格式 = '2' WHERE 出货单号 = 'STR-02'");
		Assert.Contains("处理成功！", Run(Open("Collect.aspx"), "collect_main", "2", "2046").Alerts);
		// One format string reads a chosen column from STRC's December row.
		string month = "SELECT {0} FROM 销售订单_客户货币 WHERE 年 = 2046 AND 月 = 12 AND 客户编号 = 'STRC'";
		// Sales keep 780 and returns keep 200 in their own columns, rather than one net 580.
		Assert.Equal(780.0, fx.Scalar<double>(string.Format(month, "销售金额")));
		Assert.Equal(200.0, fx.Scalar<double>(string.Format(month, "销退金额")));
		Assert.Equal(20.0, fx.Scalar<double>(string.Format(month, "销退数量")));

		// The growth-by-customer page gets a customer range of just STRC, the year 2046 and months
		// 1 to 12.
		var f = Jobs.OpenEntry(fx.Login(), "销售统计", "SalesOrder/Statistics/increaseclient.aspx").Frame("frame_main").Form();
		foreach (var (box, value) in new[] { ("txtClientID1", "STRC"), ("txtClientID2", "STRC"), ("txtYear1", "2046"), ("txtMonth1", "1"), ("txtMonth2", "12") })
			f[box] = value;
		var r = f.Toolbar("Toolbar1", "btnOK");
		// Success means the OK button leads to the shared print page; if it does not, the alerts
		// say why.
		Assert.True(r.Url.AbsolutePath.EndsWith("/CommonPage/Print/Default.htm"), string.Join(" / ", r.Alerts));
	}

	/// <summary>销售收集 also fills 销售订单_地区分析 (the customer's 地区编号) and 销售订单_商品代码 (the item's 商品代码), so
	/// 销售比率 (地区), 销售比率 (类别) and 销售增长 (类别) print the ranges typed.</summary>
	[Fact]
	public void Collect_fills_the_area_and_class_tables_that_ratios_and_growth_print()
	{
		// The region, customer, classes and items are seeded once, guarded on customer STAC. Each
		// item carries its class in 商品代码.
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_客户档案 WHERE 客户编号 = 'STAC'") == 0)
		{
			fx.Execute("INSERT INTO 基础信息_地区分类 (分类编号, 地区名称) VALUES ('STAR', '西北区')");
			fx.Execute("INSERT INTO 基础信息_客户档案 (客户编号, 客户简称, 客户名称, 货币名称, 地区编号) VALUES ('STAC', '西北', '西北客户', '人民币', 'STAR')");
			foreach (var (item, cls) in new[] { ("STA-A", "STCA"), ("STA-B", "STCB") })
			{
				fx.Execute("INSERT INTO 物料档案_设计分类 (设计分类, 备注) VALUES (@c, '类别')", ("@c", cls));
				fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 库存, 商品代码) VALUES (@i, '类别物料', 'S', @c)", ("@i", item), ("@c", cls));
			}
		}
		Ship("STA-01", new DateTime(2047, 4, 3), "STAC", "STA", ("STA-A", 5, 500), ("STA-B", 2, 300));
		Ship("STA-02", new DateTime(2047, 4, 10), "STAC", "STA", ("STA-A", 1, 100));
		// STA-02 becomes a return, so April has 500 + 300 = 800 in sales and 100 in returns for
		// the region.
		fx.Execute("UPDATE 销售订单_出货子表 SET 交易格式 = '2' WHERE 出货单号 = 'STA-02'");
		Assert.Contains("处理成功！", Run(Open("Collect.aspx"), "collect_main", "1", "2047").Alerts);
		// Collect type "1" also fills the area table through the customer's 地区编号: 800 in sales
		// here, and 100 in returns on the next line.
		Assert.Equal(800.0, fx.Scalar<double>("SELECT 销售金额 FROM 销售订单_地区分析 WHERE 年 = 2047 AND 月 = 4 AND 地区编号 = 'STAR'"));
		Assert.Equal(100.0, fx.Scalar<double>("SELECT 销退金额 FROM 销售订单_地区分析 WHERE 年 = 2047 AND 月 = 4 AND 地区编号 = 'STAR'"));
		// Class STCA has a single April row holding the 5 sold, and on the lines below, the 1
		// returned on STA-02.
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 销售订单_商品代码 WHERE 年 = 2047 AND 月 = 4 AND 商品代码 = 'STCA'"));
		Assert.Equal(5.0, fx.Scalar<double>("SELECT 销售数量 FROM 销售订单_商品代码 WHERE 年 = 2047 AND 月 = 4 AND 商品代码 = 'STCA'"));
		Assert.Equal(1.0, fx.Scalar<double>("SELECT 销退数量 FROM 销售订单_商品代码 WHERE 年 = 2047 AND 月 = 4 AND 商品代码 = 'STCA'"));

		// Each tuple names a statistics page, its range box, the range, and how many year boxes
		// the page has: two for the ratio pages, one for growth.
		foreach (var (entry, box, from, to, years) in new[] { ("ratearea", "txtAreaID", "STAR", "STAR", 2), ("rateclass", "txtProductClass", "STCA", "STCB", 2), ("increaseclass", "txtProductClass", "STCA", "STCB", 1) })
		{
			var f = Jobs.OpenEntry(fx.Login(), "销售统计", "SalesOrder/Statistics/" + entry + ".aspx").Frame("frame_main").Form();
			foreach (var (name, value) in new[] { (box + "1", from), (box + "2", to), ("txtYear1", "2047"), ("txtMonth1", "1"), ("txtMonth2", "12") })
				f[name] = value;
			// Only pages with a second year box get txtYear2.
			if (years == 2)
				f["txtYear2"] = "2047";
			var r = f.Toolbar("Toolbar1", "btnOK");
			Assert.True(r.Url.AbsolutePath.EndsWith("/CommonPage/Print/Default.htm"), entry + ": " + string.Join(" / ", r.Alerts));
		}
	}

	/// <summary>产品分析目标's item box: its double-click picks an item and hands it back.</summary>
	[Fact]
	public void Product_targets_pick_their_item_by_double_click()
	{
		// Items and the picker helper come from SalesResultTests; Pick's result is read as a form,
		// whose txtProductID must start with RPI1.
		SalesResultTests.SeedPicks(fx);
		var main = Jobs.OpenEntry(fx.Login(), "销售目标", "SalesOrder/Object/product.aspx").Frame("frame_main");
		Assert.StartsWith("RPI1", SalesResultTests.Pick(main, "txtProductID", "RPI1", "R8").Form()["txtProductID"]);
	}

	/// <summary>部门产品目标's 保存: the month frame (served from DepartmentOrder/Object) reloads the toolbar frame, which answers.</summary>
	[Fact]
	public void Department_product_targets_keep_their_toolbar_after_save()
	{
		SeedBase();
		fx.Execute("DELETE FROM 销售订单_部门产品 WHERE 年 = 2064");
		var entry = Jobs.OpenEntry(fx.Login(), "销售目标", "SalesOrder/Object/Branch.aspx");
		var below = Event(entry.Frame("frame_below"), "branch_below", "?Event=Add");
		var main = Event(entry.Frame("frame_main"), "branch_main", "?Event=Add");
		Event(main, "branch_main", "?Event=AddSave", f => { f["txtDepartmentID"] = "96"; f["txtProductID"] = "STI"; f["txtYear"] = "2064"; });
		// The below frame's save reply is kept because it carries the script that reloads the
		// toolbar frame.
		below = Event(below, "branch_below", "?Event=AddSave", f => { f["Row0Column1"] = "3"; f["Row0Column2"] = "300"; });
		// The regex captures the address assigned to frames["frame_top"].location in any of the
		// reply's scripts.
		var top = Regex.Match(string.Join("\n", below.Scripts), @"frames\[""frame_top""\]\.location='([^']+)'");
		Assert.True(top.Success, string.Join("\n", below.Scripts));
		// Fetching that address stands in for the reload; a 200 whose text includes 增加 shows that
		// the toolbar came back.
		var toolbar = below.Get(top.Groups[1].Value);
		Assert.Equal(200, toolbar.Status);
		Assert.Contains("增加", toolbar.Text);
		// Row0's 300 lands in month 1 of 2064.
		Assert.Equal(300.0, fx.Scalar<double>("SELECT 预计销售金额 FROM 销售订单_部门产品 WHERE 年 = 2064 AND 月 = 1"));
	}
}
