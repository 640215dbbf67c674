/*
 * Drives the sales-order pages over HTTP and then checks the database. Each test seeds rows
 * through the fixture's SQL helpers, logs in, and clicks toolbar buttons and submits frame forms
 * in the order the pages expect. It then reads the results back with scalar queries. SeedBase
 * writes the shared customer, warehouse, tax and item rows once, SeedOrder rewrites a named order
 * on every call, and Key makes fresh codes so the shipment and planning tests see only their own
 * rows. ClickRow and Confirm play a grid click and a confirmed toolbar action, Post runs the stock
 * posting for one document, and Totals reads the two stock figures that posting moves.
 */
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// SalesOrder/Order (销售管理 / 销售订单): approving, closing and reopening lines, carrying orders to the sales
/// analysis, the status and line queries and the four Crystal prints, each from the menu; and what 出货/退货结转库存
/// moves: the stock totals and the order line shipped. Customers, items, shipments and the orders the jobs start
/// from are written through SqlClient (keys SO*), each test with its own orders.
/// </summary>
[Collection("brametra")]
public class SalesOrderTests
{
	/// <summary>
	/// The shared fixture of the xUnit collection: every test here uses the same instance, and so
	/// the same database, through its Scalar, Execute and Login helpers.
	/// </summary>
	readonly BrametraFixture fx;
	public SalesOrderTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Menu group passed to the Jobs helpers with each page path.
	/// </summary>
	const string Group = "销售订单";
	/// <summary>
	/// Page folder, relative to the site, that each sales-order page path is built from.
	/// </summary>
	const string Dir = "SalesOrder/Order/";

	/// <summary>
	/// Writes customer SOC1 with address A1, warehouse SOW, tax rate SOT17 and items SOI-1..3 with
	/// reference prices 10, 20 and 30, so a line of 4 × SOI-2 comes to 80 unless another price is
	/// typed.
	/// </summary>
	void SeedBase()
	{
		// The whole set is taken as present once SOC1 exists, so the inserts run only on the first
		// call against a database.
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_客户档案 WHERE 客户编号 = 'SOC1'") > 0)
			return;
		fx.Execute("INSERT INTO 基础信息_客户档案 (客户编号, 客户名称, 客户简称, 税率, 折扣率) VALUES ('SOC1', '订单客户一', '客户一', 17, 100)");
		fx.Execute("INSERT INTO 基础信息_客户地址 (地址编号, 客户编号, 地址) VALUES ('A1', 'SOC1', '上海')");
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称) VALUES ('SOW', '成品仓')");
		fx.Execute("INSERT INTO 基础信息_税率编号 (税率, 税率编号, 说明) VALUES (17, 'SOT17', '17%')");
		// Each item gets a row in each of the three item tables, with sales unit 个 and lowest
		// price 1.
		foreach (var (i, n, p) in new[] { ("SOI-1", "订单物料一", 10), ("SOI-2", "订单物料二", 20), ("SOI-3", "订单物料三", 30) })
		{
			fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存) VALUES (@i, @n, '', 'S')", ("@i", i), ("@n", n));
			fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 销售单位) VALUES (@i, '个')", ("@i", i));
			fx.Execute("INSERT INTO 物料档案_成本档案 (物料编号, 参考售价, 最低售价) VALUES (@i, @p, 1)", ("@i", i), ("@p", p));
		}
	}

	/// <summary>An order of SOC1 dated 2031-3-1 with lines SOI-1 x 5 and SOI-2 x 4, header and lines in <paramref name="state"/>.</summary>
	void SeedOrder(string no, string state)
	{
		// Customer, warehouse, tax and items must exist before the order's rows can name them.
		SeedBase();
		// Deleting both tables first lets a test reseed the same order number and start from
		// exactly two lines, whatever an earlier run left.
		fx.Execute("DELETE FROM 销售订单_订单主表 WHERE 销售订单号 = @n", ("@n", no));
		fx.Execute("DELETE FROM 销售订单_订单子表 WHERE 销售订单号 = @n", ("@n", no));
		// The header gets the same state as its lines, so "NA" gives an entered order and "OP" an
		// approved one.
		fx.Execute(@"INSERT INTO 销售订单_订单主表 (销售订单号, 状态, 客户编号, 单据日期, 预出日期, 预出仓库, 税率编号, 折扣率, 发票地址, 发票联式)
			VALUES (@n, @s, 'SOC1', '2031-3-1', '2031-3-20', 'SOW', 'SOT17', 100, 'A1', '2')", ("@n", no), ("@s", state));
		int line = 1;
		foreach (var (i, q, p) in new[] { ("SOI-1", 5, 10), ("SOI-2", 4, 20) })
			fx.Execute(@"INSERT INTO 销售订单_订单子表 (销售订单号, 行号, 客户编号, 物料编号, 数量, 单价, 金额, 状态, 预出仓库, 库存, 销售单位, 预出货日, 预完工日, 税率)
				VALUES (@n, @l, 'SOC1', @i, @q, @p, @a, @s, 'SOW', 'S', '个', '2031-3-20', '2031-3-15', 17)",
				("@n", no), ("@l", line++), ("@i", i), ("@q", q), ("@p", p), ("@a", q * p), ("@s", state));
	}

	/// <summary>
	/// Trim drops any padding around the stored code so it compares equal to a two-letter literal;
	/// an order with no row gives null, and Trim then throws.
	/// </summary>
	string State(string no) => fx.Scalar<string>("SELECT 状态 FROM 销售订单_订单主表 WHERE 销售订单号 = @n", ("@n", no)).Trim();
	/// <summary>
	/// Same as State, for one line of the order picked by its number.
	/// </summary>
	string LineState(string no, int line) => fx.Scalar<string>("SELECT 状态 FROM 销售订单_订单子表 WHERE 销售订单号 = @n AND 行号 = @l", ("@n", no), ("@l", line)).Trim();

	/// <summary>A click on a grid row of <paramref name="grid"/> (DataGridPro posts the row index).</summary>
	static Page ClickRow(Page grid, string header, string key)
	{
		// RowIndex looks up the row whose cell under the given header holds the key; a negative
		// result fails here, with the page text in the message.
		int index = Jobs.RowIndex(grid, header, key);
		Assert.True(index >= 0, "no row " + key + " under " + header + " in\n" + grid.Text);
		// The grid's hidden fields are filled as a plain click, with Ctrl and Shift up, and the
		// form is posted back; the response is returned so callers can keep using that frame.
		var f = grid.Form();
		f["DataGridPro1_iMouseClickedRowIndex"] = index.ToString();
		f["DataGridPro1_bCtrl"] = "false";
		f["DataGridPro1_bShift"] = "false";
		var r = f.Submit();
		Assert.Equal(200, r.Status);
		return r;
	}

	/// <summary>The top frame's confirmed action: JSUtil.Confirm answered yes posts the top form to <paramref name="url"/>.</summary>
	static Page Confirm(Page top, string buttonId, string url)
	{
		// Pressing the button is expected to answer with a confirm script naming the url; the test
		// checks for it and then plays the "yes" answer itself.
		var r = top.Form().Toolbar("Toolbar1", buttonId);
		Assert.True(r.HasScript(url), buttonId + ":\n" + string.Join("\n", r.Scripts));
		// The fields are taken from the form the button returned and posted to the url resolved
		// against that page's address, as the confirmed script would.
		var done = r.Browser.Post(new Uri(r.Url, url), r.Form().Fields);
		Assert.Equal(200, done.Status);
		return done;
	}

	// ---------------------------------------------------------------- the jobs

	[Fact]
	public void Enter_an_order_with_two_lines()
	{
		// Only the master data is seeded; the order itself is typed through the pages.
		SeedBase();
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "create.aspx");
		// 新增 on the top frame must answer with a script that opens the line frame; its page object
		// is kept and reused for the later toolbar clicks.
		var top = entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(top.HasScript("create_addbom.aspx"), string.Join("\n", top.Scripts));
		// The header and line frames are fetched after 新增, so they open in adding mode, and the
		// header already proposes an order number.
		var main = b.Get(new Uri(entry.Url, "create_main.aspx"));
		var addbom = b.Get(new Uri(entry.Url, "create_addbom.aspx"));
		string no = main.Form()["txtSaleOrderID"];
		Assert.False(string.IsNullOrEmpty(no), main.Text);
		// Rows left under the proposed number by an earlier run are removed so that only what this
		// test types is read back.
		fx.Execute("DELETE FROM 销售订单_订单主表 WHERE 销售订单号 = @n", ("@n", no));
		fx.Execute("DELETE FROM 销售订单_订单子表 WHERE 销售订单号 = @n", ("@n", no));

		// the header: an unknown customer is refused, then the customer's tax rate and discount come with it
		var f = main.Form();
		// An unknown customer code must be refused with an alert before the real header values are
		// entered.
		f["txtClientID"] = "SO-NONE";
		Assert.Contains("您输入的客户编号有误！", string.Join(" ", f.Submit().Alerts));
		f["txtClientID"] = "SOC1";
		f["txtDepot"] = "SOW";
		f["txtPrepDate"] = "2031/3/20";
		f["txtInvoiceAddress"] = "A1";
		main = f.Submit();
		// The tax rate of 17 seeded for SOC1 is copied into the header once the customer is
		// accepted.
		Assert.Equal("17", main.Form()["txtCess"]);

		// 增行 twice: the header is checked, then the line frame takes the item and quantity typed in
		foreach (var (item, qty) in new[] { ("SOI-1", "5"), ("SOI-2", "4") })
		{
			// The click's response is not used; it must precede the header submit, which is
			// expected to answer with the script that opens the line frame.
			top.Form().Toolbar("Toolbar2", "btnAddRow");
			main = main.Form().Submit();
			Assert.True(main.HasScript("create_addbom"), string.Join("\n", main.Alerts));
			// The line frame is reloaded into adding mode before the item (text2) and quantity
			// (text10) are typed and posted.
			addbom = addbom.Form().Submit();
			var g = addbom.Form();
			g["text2"] = item;
			g["text10"] = qty;
			addbom = g.Submit();
		}
		// 保存 is played in three posts: the header, then the line frame, whose reply must open
		// create_main, then the header once more, which must raise no alert.
		top.Form().Toolbar("Toolbar2", "btnSaveAdd");
		main = main.Form().Submit();
		addbom = addbom.Form().Submit();
		Assert.True(addbom.HasScript("create_main"), string.Join("\n", addbom.Alerts));
		main = main.Form().Submit();
		Assert.True(main.Alerts.Count == 0, string.Join(" ", main.Alerts));

		// A new order is stored as "NA" until it is approved.
		Assert.Equal("NA", State(no));
		Assert.Equal("SOC1", fx.Scalar<string>("SELECT 客户编号 FROM 销售订单_订单主表 WHERE 销售订单号 = @n", ("@n", no)).Trim());
		Assert.Equal(5.0, fx.Scalar<double>("SELECT 数量 FROM 销售订单_订单子表 WHERE 销售订单号 = @n AND 物料编号 = 'SOI-1'", ("@n", no)));
		// With no price typed, SOI-2's line amount equals 4 × the reference price of 20, which is
		// 80.
		Assert.Equal(80.0, fx.Scalar<double>("SELECT 金额 FROM 销售订单_订单子表 WHERE 销售订单号 = @n AND 物料编号 = 'SOI-2'", ("@n", no)));
	}

	[Fact]
	public void Change_a_line_of_an_entered_order_whose_item_code_has_capitals()
	{
		// An entered order whose lines the edit page can open.
		SeedOrder("SOE01", "NA");
		fx.Execute("UPDATE 销售订单_订单子表 SET 折扣率 = 100 WHERE 销售订单号 = 'SOE01'");   // as the line frame writes it
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "create.aspx");
		var top = entry.Frame("frame_top");
		// Picking the order in the left list and then submitting the top frame loads that order
		// into the header and line frames fetched next.
		ClickRow(entry.Frame("frame_left"), "销售订单号", "SOE01");
		top = top.Form().Submit();
		var main = b.Get(new Uri(entry.Url, "create_main.aspx"));
		var below = b.Get(new Uri(entry.Url, "create_below.aspx"));

		// 修改, pick line SOI-1, 改行: the line opens with its code as stored; an empty quantity is refused, 7 is kept
		top = top.Form().Toolbar("Toolbar1", "btnEdit");
		main.Form().Submit();
		below = below.Form().Submit();
		below = ClickRow(below, "物料编号", "SOI-1");
		// The top frame is refreshed after the line is picked, and 改行 on its third toolbar opens
		// that line for editing.
		top = top.Form().Submit().Form().Toolbar("Toolbar3", "btnEditRow");
		below = below.Form().Submit();
		Assert.Equal(200, below.Status);
		var f = below.Form();
		// The line opens with its item code exactly as stored.
		Assert.Equal("SOI-1", f["text2"]);
		// A blank quantity must be refused by 保存改行 before the valid value of 7 is tried.
		f["text10"] = "";
		top.Form().Toolbar("Toolbar4", "btnSaveEditRow");
		Assert.Contains("数量不允许为空！", f.Submit().Alerts);
		f["text10"] = "7";
		top.Form().Toolbar("Toolbar4", "btnSaveEditRow");
		// A successful save answers with a script that reloads create_top; the item code stays
		// SOI-1 and the quantity becomes 7.
		Assert.True(f.Submit().HasScript("create_top"));
		Assert.Equal("SOI-1", fx.Scalar<string>("SELECT 物料编号 FROM 销售订单_订单子表 WHERE 销售订单号 = 'SOE01' AND 行号 = 1").Trim());
		Assert.Equal(7.0, fx.Scalar<double>("SELECT 数量 FROM 销售订单_订单子表 WHERE 销售订单号 = 'SOE01' AND 行号 = 1"));
	}

	[Fact]
	public void Approve_an_entered_order_from_the_menu()
	{
		// Two entered orders, so the test can show that approval changes only the selected one.
		SeedOrder("SOA01", "NA");
		SeedOrder("SOA02", "NA");
		var b = fx.Login();
		var j = Jobs.Open(b, Group, Dir + "auditing.aspx");
		Assert.Contains("SOA01", j.Main.Text);
		Assert.Contains("SOA02", j.Main.Text);

		Jobs.SelectRow(j, "销售订单号", "SOA01");
		// 审核 must answer with a script that reloads the list frame; the list is then resubmitted
		// to read its new contents.
		var top = Confirm(j.Top, "btnAuditing", "auditing_top.aspx?Auditing=Yes");
		Assert.True(top.HasScript("auditing_main"), string.Join("\n", top.Scripts));
		var main = j.Main.Form().Submit();

		// Approval sets the header and both lines to "OP", leaves SOA02 at "NA" and drops SOA01
		// from the list of orders still to approve.
		Assert.Equal("OP", State("SOA01"));
		Assert.Equal("OP", LineState("SOA01", 1));
		Assert.Equal("OP", LineState("SOA01", 2));
		Assert.Equal("NA", State("SOA02"));
		Assert.DoesNotContain("SOA01", main.Text);
		Assert.Contains("SOA02", main.Text);
	}

	[Fact]
	public void Close_a_line_then_reopen_it()
	{
		SeedOrder("SOB01", "OP");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "close.aspx");
		var top = entry.Frame("frame_top");
		ClickRow(entry.Frame("frame_left"), "销售订单号", "SOB01");
		top = top.Form().Submit();
		var below = ClickRow(b.Get(new Uri(entry.Url, "close_below.aspx")), "行号", "2");
		top = top.Form().Submit();
		Confirm(top, "btnCloseRow", "close_top.aspx?Event=CloseRow");
		below.Form().Submit();
		Assert.Equal("CL", LineState("SOB01", 2));
		Assert.Equal("OP", LineState("SOB01", 1));

		entry = Jobs.OpenEntry(b, Group, Dir + "revert.aspx");
		top = entry.Frame("frame_top");
		ClickRow(entry.Frame("frame_left"), "销售订单号", "SOB01");
		top = top.Form().Submit();
		below = b.Get(new Uri(entry.Url, "revert_below.aspx"));
		Assert.DoesNotContain("SOI-1", below.Text);
		below = ClickRow(below, "行号", "2");
		top = top.Form().Submit();
		Confirm(top, "btnRevertRow", "revert_top.aspx?Event=RevertRow");
		below.Form().Submit();
		Assert.Equal("OP", LineState("SOB01", 2));
	}

	[Fact]
	public void Carry_approved_orders_to_the_sales_analysis()
	{
		// An approved and a closed order, both in range: the assertions show that both are
		// carried.
		SeedOrder("SOD01", "OP");
		SeedOrder("SOD02", "CL");
		// Earlier totals for the two items are removed so the sums below come from this run alone.
		fx.Execute("DELETE FROM 销售订单_部门产品 WHERE 物料编号 IN ('SOI-1', 'SOI-2')");
		var b = fx.Login();
		var j = Jobs.Open(b, Group, Dir + "conversion.aspx");
		var f = j.Main.Form();
		f["txtBeginDate"] = "2031/3/1";
		f["txtEndDate"] = "2031/3/31";
		f["txtBeginID"] = "SOD01";
		f["txtEndID"] = "SOD02";
		j.Top.Form().Toolbar("Toolbar1", "btnConversion");
		var r = f.Submit();
		Assert.True(r.Alerts.Any(a => a.Contains("结转销售分析成功")), "alerts: " + string.Join("\n", r.Alerts));
		Assert.Equal("Y", fx.Scalar<string>("SELECT 销售分析 FROM 销售订单_订单主表 WHERE 销售订单号 = 'SOD02'"));
		// Both orders hold 5 of SOI-1, so that month's quantity is 5 + 5 = 10, and SOI-2's amount
		// is 80 + 80 = 160.
		Assert.Equal(10.0, fx.Scalar<double>("SELECT 销售订单数量 FROM 销售订单_部门产品 WHERE 物料编号 = 'SOI-1' AND 年 = 2031 AND 月 = 3"));
		Assert.Equal(160.0, fx.Scalar<double>("SELECT 销售订单金额 FROM 销售订单_部门产品 WHERE 物料编号 = 'SOI-2' AND 年 = 2031 AND 月 = 3"));

		// carried orders are not carried twice; a reversed date range is refused
		j.Top.Form().Toolbar("Toolbar1", "btnConversion");
		Assert.Contains("没有符合条件的销售订单！", string.Join(" ", f.Submit().Alerts));
		// With the dates reversed the job must refuse with an alert, and the earlier total of 10
		// must be unchanged.
		f["txtBeginDate"] = "2031/3/31";
		f["txtEndDate"] = "2031/3/1";
		j.Top.Form().Toolbar("Toolbar1", "btnConversion");
		Assert.Contains("结束销售订单日期不能小于起始销售订单日期！", string.Join(" ", f.Submit().Alerts));
		Assert.Equal(10.0, fx.Scalar<double>("SELECT 销售订单数量 FROM 销售订单_部门产品 WHERE 物料编号 = 'SOI-1' AND 年 = 2031 AND 月 = 3"));
	}

	[Fact]
	public void Query_order_status_and_lines_by_range()
	{
		// One approved and one entered order, to show that the status query lists both states.
		SeedOrder("SOE01", "OP");
		SeedOrder("SOE02", "NA");
		var b = fx.Login();
		var j = Jobs.Open(b, Group, Dir + "querystatus.aspx");
		var f = j.Top.Form();
		// The status query is bounded by order number; both orders must show up as rows under
		// 销售订单号.
		f["txtBeginID"] = "SOE01";
		f["txtEndID"] = "SOE02";
		f.Toolbar("Toolbar1", "btnQuery");
		var main = j.Main.Form().Submit();
		Assert.True(Jobs.RowIndex(main, "销售订单号", "SOE01") >= 0, main.Text);
		Assert.True(Jobs.RowIndex(main, "销售订单号", "SOE02") >= 0, main.Text);

		// The line query is bounded by date instead, and its result shows both the order number
		// and an item from its lines.
		j = Jobs.Open(b, Group, Dir + "querypart.aspx");
		f = j.Top.Form();
		f["txtBeginDate"] = "2031/3/1";
		f["txtEndDate"] = "2031/3/31";
		f.Toolbar("Toolbar1", "btnQuery");
		main = j.Main.Form().Submit();
		Assert.True(main.Text.Contains("SOE01"), main.Text);
		Assert.Contains("SOI-2", main.Text);
	}

	[Fact]
	public void Change_an_approved_order_header_and_add_a_line()
	{
		// The change page works on approved orders.
		SeedOrder("SOG01", "OP");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "rework.aspx");
		var top = entry.Frame("frame_top");
		ClickRow(entry.Frame("frame_left"), "销售订单号", "SOG01");
		top = top.Form().Submit();
		var main = b.Get(new Uri(entry.Url, "rework_main.aspx"));
		var below = b.Get(new Uri(entry.Url, "rework_below.aspx"));
		// The header frame opens on the order picked in the left list.
		Assert.Equal("SOG01", main.Form()["txtSaleOrderID"]);

		// 保存: a 预出日期 before the order date is refused, a later one is kept
		var f = main.Form();
		// A planned ship date earlier than the order date must be refused; the later date and a
		// remark are then saved and read back.
		f["txtPrepDate"] = "2031/2/1";
		top.Form().Toolbar("Toolbar1", "btnSave");
		Assert.Contains("预出日期不允许小于输入日期！", string.Join(" ", f.Submit().Alerts));
		f["txtPrepDate"] = "2031/3/25";
		f["txtRemark"] = "客户变更";
		top.Form().Toolbar("Toolbar1", "btnSave");
		main = f.Submit();
		Assert.Equal(new DateTime(2031, 3, 25), fx.Scalar<DateTime>("SELECT 预出日期 FROM 销售订单_订单主表 WHERE 销售订单号 = 'SOG01'"));

		// 增加: the header hands the customer and rates to the line frame; the typed line is saved as line 3
		top = top.Form().Toolbar("Toolbar1", "btnAdd");
		main = main.Form().Submit();
		below = below.Form().Submit();
		var g = below.Form();
		g["text2"] = "SOI-3";
		g["text10"] = "6";
		below = g.Submit();
		top.Form().Toolbar("Toolbar3", "btnSaveAddRow");
		below = below.Form().Submit();
		Assert.Equal(3, fx.Scalar<int>("SELECT COUNT(*) FROM 销售订单_订单子表 WHERE 销售订单号 = 'SOG01'"));
		Assert.Equal(180.0, fx.Scalar<double>("SELECT 金额 FROM 销售订单_订单子表 WHERE 销售订单号 = 'SOG01' AND 行号 = 3"));
	}

	/// <summary>Item SOI-9 with no row in 物料档案_成本档案 (no reference or lowest price).</summary>
	void SeedItemWithoutCosts()
	{
		// The customer, warehouse and other items are seeded first, as orders using SOI-9 also
		// need them.
		SeedBase();
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_基本档案 WHERE 物料编号 = 'SOI-9'") > 0)
			return;
		// SOI-9 gets rows in the basic and quantity tables only, so any price lookup finds no cost
		// row.
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存) VALUES ('SOI-9', '无成本物料', '', 'S')");
		fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 销售单位) VALUES ('SOI-9', '个')");
	}

	[Fact]
	public void An_order_without_a_planned_date_and_with_an_item_without_costs_opens_for_entry_approval_change_and_revert()
	{
		SeedItemWithoutCosts();
		SeedOrder("SOH01", "NA");
		SeedOrder("SOH02", "OP");
		fx.Execute("UPDATE 销售订单_订单主表 SET 预出日期 = NULL WHERE 销售订单号 IN ('SOH01', 'SOH02')");
		fx.Execute("UPDATE 销售订单_订单子表 SET 物料编号 = 'SOI-9' WHERE 销售订单号 IN ('SOH01', 'SOH02') AND 行号 = 1");
		fx.Execute("UPDATE 销售订单_订单子表 SET 状态 = 'CL' WHERE 销售订单号 = 'SOH02' AND 行号 = 2");
		var b = fx.Login();

		// 订单维护: header and lines of the picked order
		var entry = Jobs.OpenEntry(b, Group, Dir + "create.aspx");
		// Each check only needs the pages to load (status 200) and show the order or the SOI-9
		// line.
		ClickRow(entry.Frame("frame_left"), "销售订单号", "SOH01");
		var page = b.Get(new Uri(entry.Url, "create_main.aspx"));
		Assert.True(page.Status == 200 && page.Html.Contains("SOH01"), page.Text);
		page = b.Get(new Uri(entry.Url, "create_below.aspx"));
		Assert.True(page.Status == 200 && Jobs.RowIndex(page, "物料编号", "SOI-9") >= 0, page.Text);

		// 订单审核: a double click on the order shows its header
		var j = Jobs.Open(b, Group, Dir + "auditing.aspx");
		var f = j.Main.Form();
		// The same row index is posted as both clicked and double-clicked, in column 0, which must
		// answer with a script that opens the order's display page.
		f["DataGridPro1_iMouseClickedRowIndex"] = f["DataGridPro1_iMouseDblClickedRowIndex"] = Jobs.RowIndex(j.Main, "销售订单号", "SOH01").ToString();
		f["DataGridPro1_iMouseDblClickedColumnIndex"] = "0";
		Assert.True(f.Submit().HasScript("auditing_saleordershow.aspx"));
		page = b.Get(new Uri(j.Main.Url, "auditing_saleordershow_main.aspx"));
		Assert.True(page.Status == 200 && page.Html.Contains("SOH01"), page.Text);

		// 订单变更 lists the open line; 订单反结 shows the header of the order with a closed line
		entry = Jobs.OpenEntry(b, Group, Dir + "rework.aspx");
		// The change page's line list must still include the SOI-9 line of SOH02.
		ClickRow(entry.Frame("frame_left"), "销售订单号", "SOH02");
		page = b.Get(new Uri(entry.Url, "rework_below.aspx"));
		Assert.True(page.Status == 200 && Jobs.RowIndex(page, "物料编号", "SOI-9") >= 0, page.Text);
		entry = Jobs.OpenEntry(b, Group, Dir + "revert.aspx");
		ClickRow(entry.Frame("frame_left"), "销售订单号", "SOH02");
		// The 反结 header page loads for SOH02, an order with one closed line.
		page = b.Get(new Uri(entry.Url, "revert_main.aspx"));
		Assert.True(page.Status == 200 && page.Html.Contains("SOH02"), page.Text);
	}

	[Fact]
	public void Change_the_open_line_of_an_order_whose_first_line_is_closed_and_add_an_item_without_costs()
	{
		SeedItemWithoutCosts();
		SeedOrder("SOJ01", "OP");
		fx.Execute("UPDATE 销售订单_订单子表 SET 状态 = 'CL' WHERE 销售订单号 = 'SOJ01' AND 行号 = 1");
		fx.Execute("UPDATE 销售订单_订单子表 SET 折扣率 = 100 WHERE 销售订单号 = 'SOJ01'");   // as the line frame writes it
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "rework.aspx");
		var top = entry.Frame("frame_top");
		ClickRow(entry.Frame("frame_left"), "销售订单号", "SOJ01");
		top = top.Form().Submit();
		var main = b.Get(new Uri(entry.Url, "rework_main.aspx"));
		var below = b.Get(new Uri(entry.Url, "rework_below.aspx"));

		// 修改 line 2 (the only open one): its quantity goes to line 2, closed line 1 stays as it was
		below = ClickRow(below, "物料编号", "SOI-2");
		top = top.Form().Submit().Form().Toolbar("Toolbar1", "btnEdit");
		below = below.Form().Submit();
		var g = below.Form();
		Assert.Equal("4", g["text10"]);
		g["text10"] = "9";
		top.Form().Toolbar("Toolbar2", "btnSaveEditRow");
		below = g.Submit();
		Assert.True(below.Alerts.Count == 0, string.Join(" ", below.Alerts));
		Assert.Equal(9.0, fx.Scalar<double>("SELECT 数量 FROM 销售订单_订单子表 WHERE 销售订单号 = 'SOJ01' AND 行号 = 2"));
		Assert.Equal(5.0, fx.Scalar<double>("SELECT 数量 FROM 销售订单_订单子表 WHERE 销售订单号 = 'SOJ01' AND 行号 = 1"));

		// 增加 a line of an item without costs, at a typed price
		entry = Jobs.OpenEntry(b, Group, Dir + "rework.aspx");
		top = entry.Frame("frame_top");
		ClickRow(entry.Frame("frame_left"), "销售订单号", "SOJ01");
		top = top.Form().Submit();
		main = b.Get(new Uri(entry.Url, "rework_main.aspx"));
		below = b.Get(new Uri(entry.Url, "rework_below.aspx"));
		top = top.Form().Toolbar("Toolbar1", "btnAdd");
		main = main.Form().Submit();
		below = below.Form().Submit();
		g = below.Form();
		g["text2"] = "SOI-9";
		g["text10"] = "2";
		// Item and quantity are posted first; the price (text11) is then typed on the returned
		// form, as the item has no reference price.
		below = g.Submit();
		g = below.Form();
		g["text11"] = "3";
		top.Form().Toolbar("Toolbar3", "btnSaveAddRow");
		below = g.Submit();
		Assert.Equal(200, below.Status);
		// The new line's amount is 2 × the typed 3, which is 6.
		Assert.Equal(6.0, fx.Scalar<double>("SELECT 金额 FROM 销售订单_订单子表 WHERE 销售订单号 = 'SOJ01' AND 物料编号 = 'SOI-9'"));
	}

	[Fact]
	public void Enter_an_order_of_an_item_without_costs_at_a_typed_price()
	{
		SeedItemWithoutCosts();
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "create.aspx");
		var top = entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		var main = b.Get(new Uri(entry.Url, "create_main.aspx"));
		var addbom = b.Get(new Uri(entry.Url, "create_addbom.aspx"));
		// As in the two-line entry test, leftovers under the proposed number are deleted first.
		string no = main.Form()["txtSaleOrderID"];
		fx.Execute("DELETE FROM 销售订单_订单主表 WHERE 销售订单号 = @n", ("@n", no));
		fx.Execute("DELETE FROM 销售订单_订单子表 WHERE 销售订单号 = @n", ("@n", no));
		var f = main.Form();
		f["txtClientID"] = "SOC1";
		f["txtDepot"] = "SOW";
		f["txtPrepDate"] = "2031/3/20";
		f["txtInvoiceAddress"] = "A1";
		main = f.Submit();

		top.Form().Toolbar("Toolbar2", "btnAddRow");
		main = main.Form().Submit();
		addbom = addbom.Form().Submit();
		var g = addbom.Form();
		g["text2"] = "SOI-9";
		g["text10"] = "2";
		// Here the price is typed together with the item and quantity before the line frame is
		// posted.
		g["text11"] = "3";
		addbom = g.Submit();
		top.Form().Toolbar("Toolbar2", "btnSaveAdd");
		main = main.Form().Submit();
		addbom = addbom.Form().Submit();
		Assert.True(addbom.HasScript("create_main"), string.Join("\n", addbom.Alerts) + addbom.Text);
		main = main.Form().Submit();
		// Amount 2 × 3 = 6, even though SOI-9 has no cost row.
		Assert.Equal(6.0, fx.Scalar<double>("SELECT 金额 FROM 销售订单_订单子表 WHERE 销售订单号 = @n AND 物料编号 = 'SOI-9'", ("@n", no)));
	}

	[Fact]
	public void An_order_with_a_three_part_invoice_keeps_it_when_its_header_is_changed()
	{
		SeedOrder("SOK01", "NA");
		// The seeded order uses 发票联式 "2"; it is switched to "3" to check that an edit keeps it.
		fx.Execute("UPDATE 销售订单_订单主表 SET 发票联式 = '3' WHERE 销售订单号 = 'SOK01'");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "create.aspx");
		var top = entry.Frame("frame_top");
		ClickRow(entry.Frame("frame_left"), "销售订单号", "SOK01");
		top = top.Form().Submit();
		var main = b.Get(new Uri(entry.Url, "create_main.aspx"));
		// The header's invoice-type list must open on the stored value 3.
		Assert.Equal("3", main.Form()["ddlInvoiceType"]);

		// 修改, a new remark, 保存
		top = top.Form().Toolbar("Toolbar1", "btnEdit");
		main = main.Form().Submit();
		var f = main.Form();
		f["txtRemark"] = "改备注";
		// On the entry page, saving a header edit is 保存修改 on the third toolbar.
		top.Form().Toolbar("Toolbar3", "btnSaveEdit");
		main = f.Submit();
		Assert.True(main.Alerts.Count == 0, string.Join(" ", main.Alerts));
		Assert.Equal("改备注", fx.Scalar<string>("SELECT 备注 FROM 销售订单_订单主表 WHERE 销售订单号 = 'SOK01'").Trim());
		// After a remark-only save the invoice type must still read 3.
		Assert.Equal("3", fx.Scalar<string>("SELECT 发票联式 FROM 销售订单_订单主表 WHERE 销售订单号 = 'SOK01'").Trim());
	}

	// ---------------------------------------------------------------- posting shipments (出货/退货结转库存)

	static string Key(string p) => p + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();

	/// <summary>A shipment (交易格式 1) or return (2) of SOC1 dated 2031-4-1, open, of one line: <paramref name="qty"/> of
	/// <paramref name="item"/> from <paramref name="depot"/> without lot, naming order line <paramref name="order"/>/1 when given.</summary>
	void SeedShipment(string no, string format, string item, string depot, double qty, string order = null)
	{
		// The header is open, with receivables and sales analysis both "N".
		fx.Execute(@"INSERT INTO 销售订单_出货主表 (出货单号, 交易格式, 销售类型, 单据日期, 客户编号, 状态, 应收账款, 销售分析)
			VALUES (@n, @f, 'O.一般销售', '2031-4-1', 'SOC1', 'OP', 'N', 'N')", ("@n", no), ("@f", format));
		// The lot code is the same one written to 仓储库存_物料数量 by the callers, so the line matches
		// that stock row.
		fx.Execute(@"INSERT INTO 销售订单_出货子表 (出货单号, 交易格式, 行号, 物料编号, 批次编号, 仓库编号, 数量, 状态, 销售订单号, 销售订单行号)
			VALUES (@n, @f, 1, @i, '**********', @w, @q, 'OP', @o, @l)", ("@n", no), ("@f", format), ("@i", item), ("@w", depot), ("@q", qty),
			("@o", (object)order ?? DBNull.Value), ("@l", order == null ? DBNull.Value : (object)1));
	}

	/// <summary>出货/退货结转库存 from the menu over the one document <paramref name="no"/>; the alert it gives.</summary>
	string Post(string format, string no)
	{
		// Each call logs in again and opens the posting page under menu group 销售结转.
		var f = Jobs.OpenEntry(fx.Login(), "销售结转", "SalesOrder/Carry/inventory.aspx").Form();
		// The radio list picks shipment ("1") or return ("2"), and both the number range and the
		// date range are narrowed to this one document.
		f.Check("RadioButtonList1", true, format);
		f["txtStartNumber"] = no; f["txtEndNumber"] = no; f["txtStartDate"] = "2031/4/1"; f["txtEndDate"] = "2031/4/1";
		// All alerts from 确定 are joined with spaces, so callers can test for the success text.
		return string.Join(" ", f.Toolbar("Toolbar1", "btnOk").Alerts);
	}

	/// <summary>What 库存状况查询 shows of <paramref name="item"/>: 按物料 (物料档案_数量档案.现有数量) and 按仓库 in
	/// <paramref name="depot"/> (仓储库存_平均成本.现有量).</summary>
	(double ByItem, double ByDepot) Totals(string item, string depot) =>
		(fx.Scalar<double>("SELECT 现有数量 FROM 物料档案_数量档案 WHERE 物料编号 = @i", ("@i", item)),
		 fx.Scalar<double>("SELECT 现有量 FROM 仓储库存_平均成本 WHERE 物料编号 = @i AND 仓库编号 = @w", ("@i", item), ("@w", depot)));

	[Fact]
	public void A_posted_shipment_and_return_move_the_stock_status_by_item_and_by_warehouse()
	{
		SeedBase();
		// Fresh item, warehouse and document codes; the warehouse code is cut to six characters,
		// "W" plus five hex digits.
		string item = Key("SOS"), depot = Key("W").Substring(0, 6), ship = Key("S"), back = Key("R");
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存) VALUES (@i, N'结转物料', '', 'S')", ("@i", item));
		fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 使用状态) VALUES (@i, 1)", ("@i", item));
		// Stock starts at 10 in all three places (the item total, the warehouse average-cost row
		// and the lot row), so every change below is counted from 10.
		fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 现有数量) VALUES (@i, 10)", ("@i", item));
		fx.Execute("INSERT INTO 仓储库存_平均成本 (仓库编号, 物料编号, 现有量) VALUES (@w, @i, 10)", ("@w", depot), ("@i", item));
		fx.Execute("INSERT INTO 仓储库存_物料数量 (批次编号, 物料编号, 仓库编号, 现有数量) VALUES ('**********', @i, @w, 10)", ("@i", item), ("@w", depot));
		SeedShipment(ship, "1", item, depot, 3);
		SeedShipment(back, "2", item, depot, 1);

		Assert.Contains("操作成功", Post("1", ship));
		// Posting the shipment of 3 brings both figures from 10 to 7; the return of 1 then raises
		// them to 8.
		Assert.Equal((7.0, 7.0), Totals(item, depot));
		Assert.Contains("操作成功", Post("2", back));
		Assert.Equal((8.0, 8.0), Totals(item, depot));
	}

	/// <summary>The planning setup MPS需求展开 needs (计划参数, 排程参数, 30 days of 工厂日历) and a new MPS item of
	/// SOC1's base data with <paramref name="onHand"/> on hand; its code.</summary>
	string SeedMpsItem(double onHand)
	{
		// The parameter rows and calendar days are written only when absent, so items from several
		// tests share one planning setup.
		SeedBase();
		fx.Execute("IF NOT EXISTS (SELECT * FROM 计划管理_计划参数 WHERE 关键字 = '1') INSERT INTO 计划管理_计划参数 (关键字, 上次计划, 冻结天数, 截止天数, 截止日期, 预测版本, 编码) VALUES ('1', 0, 0, 365, @d, '1', '')", ("@d", DateTime.Today.AddYears(1)));
		fx.Execute("IF NOT EXISTS (SELECT * FROM 计划管理_排程参数 WHERE 关键字 = '2') INSERT INTO 计划管理_排程参数 (关键字, 上次计划) VALUES ('2', 0)");
		// Thirty working days (是否休息 0) are written from today on, so dates set 20 days ahead fall
		// inside the calendar.
		for (var day = DateTime.Today; day < DateTime.Today.AddDays(30); day = day.AddDays(1))
			fx.Execute("IF NOT EXISTS (SELECT * FROM 基础信息_工厂日历 WHERE 公历日期 = @d) INSERT INTO 基础信息_工厂日历 (公历日期, 是否休息) VALUES (@d, 0)", ("@d", day));
		// A fresh item code keeps this test's supply and demand rows apart from any other test's.
		string item = Key("SOM");
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制, 计划员) VALUES (@i, N'订单成品', '', 'S', 'M', N'001')", ("@i", item));
		// The item is planned by MPS with demand calculation on, so the demand run can pick it up.
		fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 计划方法, 需求运算, 使用状态, 消耗算法, 超过时界算法, 需求时界, 计划时界, 最小订货量, 最大订货量, 订货基数, MRP提前期) VALUES (@i, 'MPS', 'Y', 1, N'取最大值', N'取预测值', 2, 4, 1, 1000, 1, 0)", ("@i", item));
		fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 物料单位, 安全库存, 现有数量, 销售单位) VALUES (@i, N'件', 0, @q, N'件')", ("@i", item), ("@q", onHand));
		fx.Execute("INSERT INTO 物料档案_成本档案 (物料编号, 参考售价, 最低售价) VALUES (@i, 10, 1)", ("@i", item));
		return item;
	}

	[Fact]
	public void A_posted_shipment_counts_on_its_order_line_in_closing_and_in_the_mps_demand()
	{
		string item = SeedMpsItem(5), order = Key("O"), ship = Key("S"), back = Key("R");
		// The 5 on hand sit in warehouse SOW under the same lot as the shipment line.
		fx.Execute("INSERT INTO 仓储库存_物料数量 (批次编号, 物料编号, 仓库编号, 现有数量) VALUES ('**********', @i, 'SOW', 5)", ("@i", item));
		fx.Execute("INSERT INTO 销售订单_订单主表 (销售订单号, 状态, 客户编号, 单据日期) VALUES (@o, 'OP', 'SOC1', '2031-3-1')", ("@o", order));
		// One approved line of 12 with nothing shipped yet; its dates are 20 days ahead, inside
		// the seeded calendar.
		fx.Execute(@"INSERT INTO 销售订单_订单子表 (销售订单号, 行号, 客户编号, 物料编号, 数量, 状态, 预出仓库, 库存, 预发日期, 预完工日, 累计发货数量)
			VALUES (@o, 1, 'SOC1', @i, 12, 'OP', 'SOW', 'S', @d, @d, 0)", ("@o", order), ("@i", item), ("@d", DateTime.Today.AddDays(20)));
		SeedShipment(ship, "1", item, "SOW", 5, order);
		SeedShipment(back, "2", item, "SOW", 1, order);
		Assert.Contains("操作成功", Post("1", ship));

		// the 5 on hand went out with the shipment: of the order only the 7 still to ship is planned
		var b = fx.Login();
		var run = Jobs.OpenEntry(b, "MPS需求展开", "PlanManage/MpsCount/countdemand.aspx").Form().Toolbar("Toolbar1", "btnCalculate");
		Assert.True(run.HasScript("展开完毕"), run.Text);
		// 12 ordered minus 5 shipped leaves 7 to plan; the 5 on hand also left with the shipment,
		// so none of the 7 is covered from stock.
		Assert.Equal(7m, fx.Scalar<decimal>("SELECT SUM(建议计划量) FROM 计划管理_供需主表 WHERE 物料编号 = @i", ("@i", item)));

		// 关闭销售订单 shows the line's 出货量 and, once a return of 1 is posted, its 退货量
		Assert.Contains("操作成功", Post("2", back));
		var entry = Jobs.OpenEntry(b, Group, Dir + "close.aspx");
		ClickRow(entry.Frame("frame_left"), "销售订单号", order);
		entry.Frame("frame_top").Form().Submit();
		var below = b.Get(new Uri(entry.Url, "close_below.aspx"));
		// The order's single line is row 0, and it shows 5 shipped and 1 returned.
		Assert.True(Jobs.RowIndex(below, "出货量", "5") == 0 && Jobs.RowIndex(below, "退货量", "1") == 0, below.Text);
	}

	[Fact]
	public void An_order_entered_and_approved_from_the_menu_is_planned_by_the_mps_demand_run()
	{
		// The item starts with nothing on hand, so the whole order quantity must be planned.
		string item = SeedMpsItem(0);
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "create.aspx");
		var top = entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		var main = b.Get(new Uri(entry.Url, "create_main.aspx"));
		var addbom = b.Get(new Uri(entry.Url, "create_addbom.aspx"));
		string no = main.Form()["txtSaleOrderID"];
		var f = main.Form();
		// The planned dates are 20 days from today, in the yyyy/M/d form the fields accept, so
		// they fall inside the 30 seeded calendar days.
		f["txtClientID"] = "SOC1"; f["txtDepot"] = "SOW"; f["txtPrepDate"] = DateTime.Today.AddDays(20).ToString("yyyy/M/d"); f["txtInvoiceAddress"] = "A1";
		main = f.Submit();
		top.Form().Toolbar("Toolbar2", "btnAddRow");
		main = main.Form().Submit();
		addbom = addbom.Form().Submit();
		var g = addbom.Form();
		// text20 carries the line's own date, also 20 days ahead.
		g["text2"] = item; g["text10"] = "12"; g["text20"] = DateTime.Today.AddDays(20).ToString("yyyy/M/d");
		addbom = g.Submit();
		// The same three-post save as in the two-line entry test; the line frame's reply must open
		// create_main.
		top.Form().Toolbar("Toolbar2", "btnSaveAdd");
		main.Form().Submit();
		Assert.True(addbom.Form().Submit().HasScript("create_main"));
		main.Form().Submit();

		var j = Jobs.Open(b, Group, Dir + "auditing.aspx");
		Jobs.SelectRow(j, "销售订单号", no);
		// Approval makes the line "OP", and the run that follows plans only approved lines.
		Confirm(j.Top, "btnAuditing", "auditing_top.aspx?Auditing=Yes");
		j.Main.Form().Submit();
		Assert.Equal("OP", LineState(no, 1));

		var run = Jobs.OpenEntry(b, "MPS需求展开", "PlanManage/MpsCount/countdemand.aspx").Form().Toolbar("Toolbar1", "btnCalculate");
		Assert.True(run.HasScript("展开完毕"), run.Text);
		// 12 ordered and 0 on hand give a planned total of 12.
		Assert.Equal(12m, fx.Scalar<decimal>("SELECT SUM(建议计划量) FROM 计划管理_供需主表 WHERE 物料编号 = @i", ("@i", item)));
	}

	[Theory]
	[InlineData("printno.aspx", "printno_CR.rpt", "txtBeginID", "SOF01", "txtEndID", "SOF02")]
	[InlineData("printpart.aspx", "printpart_CR.rpt", "txtBeginID", "SOF01", "txtEndID", "SOF02")]
	[InlineData("printdelivery.aspx", "subprint.rpt", "txtBeginID", "SOF01", "txtEndID", "SOF02")]
	[InlineData("printcredit.aspx", "SubCredit.rpt", "txtBeginID", "SOC1", "txtEndID", "SOC1")]
	public void Print_hands_the_range_to_the_report(string entry, string report, string from, string a, string to, string z)
	{
		// One entered and one approved order; the range covers both.
		SeedOrder("SOF01", "NA");
		SeedOrder("SOF02", "OP");
		var b = fx.Login();
		// The form sits in the entry page's main frame, and every print page takes a date range.
		var form = Jobs.OpenEntry(b, Group, Dir + entry).Frame("frame_main");
		var f = form.Form();
		f["txtBeginDate"] = "2031/3/1";
		f["txtEndDate"] = "2031/3/31";
		f[from] = a;
		f[to] = z;
		// Only some print pages have a customer range; when they do it is narrowed to SOC1.
		if (f.Has("txtBeginClientID"))
		{
			f["txtBeginClientID"] = "SOC1";
			f["txtEndClientID"] = "SOC1";
		}
		// 打印 must go to the shared print page, whose main frame names the report and carries the
		// range.
		var preview = f.Toolbar("Toolbar1", "btnPrint");
		Assert.True(preview.Url.AbsolutePath.EndsWith("/CommonPage/Print/Default.htm"), preview.Url + string.Join("\n", preview.Alerts));
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		Assert.Contains(report, shown);
		// The start of the range is expected in single quotes, and the end date between # signs.
		Assert.Contains("'" + a + "'", shown);
		Assert.Contains("#2031/3/31#", shown);
	}

	/// <summary>The line's 物料公共选择 (库存 S--库存): 筛选 on either of two items keeps to the clicked category's stock items.</summary>
	[Fact]
	public void Item_picker_filter_on_either_of_two_items_keeps_to_the_category()
	{
		SeedBase();
		// Two end-level categories, inserted only if absent: S4 for the SOQ items, S5 for SOR-Z.
		foreach (var (c, n) in new[] { ("S4", "订单电机"), ("S5", "订单水泵") })
			if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_物料分类 WHERE 分类编号 = @c", ("@c", c)) == 0)
				fx.Execute("INSERT INTO 物料档案_物料分类 (分类编号, 分类名称, 末级标志, 编号级次) VALUES (@c, @n, 1, 1)", ("@c", c), ("@n", n));
		// Each item's name is its code; SOQ-A and SOQ-B are in S4, SOR-Z in S5.
		foreach (var (i, c) in new[] { ("SOQ-A", "S4"), ("SOQ-B", "S4"), ("SOR-Z", "S5") })
			if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_基本档案 WHERE 物料编号 = @i", ("@i", i)) == 0)
				fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 物料分类) VALUES (@i, @i, '', 'S', @c)", ("@i", i), ("@c", c));
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "create.aspx");
		var top = entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		var main = b.Get(new Uri(entry.Url, "create_main.aspx"));
		var addbom = b.Get(new Uri(entry.Url, "create_addbom.aspx"));
		var f = main.Form();
		f["txtClientID"] = "SOC1";
		f["txtDepot"] = "SOW";
		f["txtPrepDate"] = "2031/3/20";
		f["txtInvoiceAddress"] = "A1";
		main = f.Submit();
		top.Form().Toolbar("Toolbar2", "btnAddRow");
		main.Form().Submit();
		// The line frame is reloaded into adding mode before the stock type S--库存 is chosen.
		var g = addbom.Form().Submit().Form();
		g.Select("text1", "S--库存");
		g["hiddenBomID"] = "true";   // the double-click on the line's field
		// The line's answer must open the item picker dialog.
		Assert.True(g.Submit().HasScript("public_dialog.aspx"));
		var picker = b.Get(new Uri(entry.Url, "public_dialog.aspx"));
		var pickerTop = picker.Frame("frame_top");
		// Listing category S4 first shows SOQ-B, which the filter must later remove.
		var list = picker.Frame("frame_main").Get("public_main.aspx?publicID=S4");
		Assert.True(Jobs.RowIndex(list, "物料编号", "SOQ-B") >= 0, list.Text);
		// The top frame is resubmitted after the category list loads, and only then is 筛选 pressed;
		// it must answer with a script that opens the filter dialog.
		var r = pickerTop.Form().Submit().Form().Toolbar("Toolbar1", "btnFilter");   // the tree's click has the top enable 筛选
		Assert.True(r.HasScript("public_filter_dialog.aspx"), string.Join("\n", r.Scripts));
		// The condition is SOQ-A OR SOR-Z; after it the list keeps only SOQ-A, as SOR-Z is outside
		// S4 and SOQ-B does not match.
		Jobs.FilterIn(r.Get("public_filter_dialog.aspx").Frame("frame_main"), (null, "物料编号", "=", "SOQ-A"), ("或者", "物料编号", "=", "SOR-Z"));
		list = list.Form().Submit();
		Assert.True(Jobs.RowIndex(list, "物料编号", "SOQ-A") >= 0, list.Text);
		Assert.True(Jobs.RowIndex(list, "物料编号", "SOQ-B") < 0 && Jobs.RowIndex(list, "物料编号", "SOR-Z") < 0, list.Text);
	}
}
