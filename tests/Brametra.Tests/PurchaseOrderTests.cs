/*
 * Drives the purchase-order pages through a scripted browser that the shared fixture logs in, and
 * checks each outcome directly in the database. Every test first seeds its own rows under keys
 * used by no other test. SeedOrder writes an order header with one line, SeedBasics writes a
 * supplier, warehouse, currency and materials, and some tests insert plan rows directly. The test
 * then opens a menu entry and posts its frames in the order a browser would. Finally it reads back
 * 状态 or quantities through State, LineState and fx.Scalar. The frame_top toolbar post always comes
 * before the submit of the frame it governs, and the tests keep that order.
 */
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// Purchase/Order (采购管理 / 采购订单): approving purchase orders by number range and from the order grid,
/// locking and unlocking them and approving locked orders (each writes its own orders, 状态 NA and LK, through
/// SqlClient); entering orders (采购订单录入), planning demand lines into orders (采购需求规划 and the two 储备件 jobs),
/// locking plan lines (锁定计划, 锁定计划修改), re-planning an order line (重工计划), deleting locked orders, deleting/reworking open orders (删除/重工, 重工) and closing/reopening orders and lines.
/// </summary>
[Collection("brametra")]
public class PurchaseOrderTests
{
	/// <summary>
	/// The fixture that logs in and runs SQL. It is shared through the "brametra" collection, so
	/// xUnit runs the tests of that collection one after another and never in parallel, which lets
	/// them share one database.
	/// </summary>
	readonly BrametraFixture fx;
	public PurchaseOrderTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Menu group name handed to Jobs.OpenEntry; Dir is prefixed to every page name opened under
	/// it.
	/// </summary>
	const string Group = "采购订单";
	const string Dir = "Purchase/Order/";

	/// <summary>
	/// Replaces any earlier rows of order no with one header and one line, both in the given state,
	/// so that a rerun starts from the same rows. Lines are deleted before the header. The single
	/// line holds part PO29-1, quantity 5, supplier GYS29, and salesOrder (empty by default) in
	/// 销售订单号, which the sales-order range approval and the re-plan test match on.
	/// </summary>
	void SeedOrder(string no, string state, string salesOrder = "")
	{
		fx.Execute("DELETE FROM 采购进货_订单子表 WHERE 采购订单号 = @n", ("@n", no));
		fx.Execute("DELETE FROM 采购进货_订单主表 WHERE 采购订单号 = @n", ("@n", no));
		fx.Execute("INSERT INTO 采购进货_订单主表 (采购订单号, 采购类型, 状态, 货币名称, 输入日期, 供应商, 采购人员) VALUES (@n, 'P', @s, '人民币', '2031-05-10', 'GYS29', 'admin')",
			("@n", no), ("@s", state));
		fx.Execute("INSERT INTO 采购进货_订单子表 (采购订单号, 采购订单行号, 物料编号, 状态, 供应商, 数量, 销售订单号, 预交日期) VALUES (@n, 1, 'PO29-1', @s, 'GYS29', 5, @so, '2031-06-01')",
			("@n", no), ("@s", state), ("@so", salesOrder));
	}

	/// <summary>
	/// Trim lets a fixed-width 状态 compare equal to the two-letter codes the tests expect.
	/// </summary>
	string State(string no) => fx.Scalar<string>("SELECT 状态 FROM 采购进货_订单主表 WHERE 采购订单号 = @n", ("@n", no)).Trim();
	/// <summary>
	/// With SeedOrder's single line there is one child row, so this scalar is that line's state.
	/// </summary>
	string LineState(string no) => fx.Scalar<string>("SELECT 状态 FROM 采购进货_订单子表 WHERE 采购订单号 = @n", ("@n", no)).Trim();

	/// <summary>A range dialog (X.aspx holding X_frame.aspx) opened from the menu, filled and confirmed.</summary>
	Page RangeDialog(Browser b, string entry, Action<Form> fill)
	{
		// Opens the entry, fills frame_main's form through the caller's action, then clicks 确定 and
		// returns the answering page, whose Alerts the tests read.
		var f = Jobs.OpenEntry(b, Group, Dir + entry).Frame("frame_main").Form();
		fill(f);
		return f.Toolbar("Toolbar1", "btnOK");
	}

	[Fact]
	public void Approve_by_order_number_range_from_the_approval_menu_page()
	{
		SeedOrder("P29A01", "NA");
		SeedOrder("P29A02", "NA");
		SeedOrder("P29A09", "NA");
		var b = fx.Login();
		var menu = Jobs.OpenEntry(b, Group, Dir + "auditingpurchase.aspx").Frame("frame_main");
		// 确定 enables the two choices; 按采购订单号审核 goes on to auditingpurchase2
		var byOrder = menu.Form().Toolbar("Toolbar1", "btnOK").Form().Click("Button2");
		// Button2 must lead to a page holding exactly one frame, the order-number variant of the
		// dialog.
		Assert.Contains("auditingpurchase2_frame", byOrder.Frames.Single().Src);
		var f = byOrder.Frame("frame_main").Form();
		// By string order, P29A01..P29A05 covers 01 and 02 but not 09, which stays NA as the
		// control.
		f["txtOrderNum1"] = "P29A01";
		f["txtOrderNum2"] = "P29A05";

		Assert.Contains("处理成功！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		Assert.Equal("OP", State("P29A01"));
		// Approval moves the line to OP as well, not only the header.
		Assert.Equal("OP", LineState("P29A02"));
		Assert.Equal("NA", State("P29A09"));

		// the same range again holds nothing to approve; an empty end number is refused
		var again = byOrder.Frame("frame_main").Form();
		again["txtOrderNum1"] = "P29A01";
		again["txtOrderNum2"] = "P29A05";
		Assert.Contains("无处理数据！", again.Toolbar("Toolbar1", "btnOK").Alerts);
		again["txtOrderNum2"] = "";
		// The empty end number is caught by client script on the answering page, not by a server
		// alert.
		Assert.True(again.Toolbar("Toolbar1", "btnOK").HasScript("此栏位必须填入！"));
		Assert.Equal("NA", State("P29A09"));
	}

	[Fact]
	public void Approve_by_sales_order_range()
	{
		// S29X1 lies inside S29X0..S29X9 and S29Y1 does not, so only P29S01 may be approved.
		SeedOrder("P29S01", "NA", "S29X1");
		SeedOrder("P29S02", "NA", "S29Y1");
		var b = fx.Login();

		var r = RangeDialog(b, "auditingpurchase1.aspx", f => { f["txtSalesOrderNum1"] = "S29X0"; f["txtSalesOrderNum2"] = "S29X9"; });

		Assert.Contains("处理成功！", r.Alerts);
		Assert.Equal("OP", State("P29S01"));
		Assert.Equal("NA", State("P29S02"));
	}

	[Fact]
	public void Lock_unlock_and_approve_locked_orders()
	{
		SeedOrder("P29L01", "NA");
		SeedOrder("P29L02", "NA");
		SeedOrder("P29L03", "NA");
		var b = fx.Login();

		// 加锁 (the default choice) over the first two
		var r = RangeDialog(b, "lockofforder.aspx", f => { f["txtOrderNum1"] = "P29L01"; f["txtOrderNum2"] = "P29L02"; f["txtDate1"] = "2031-05-01"; f["txtDate2"] = "2031-05-31"; });
		Assert.Contains("处理成功！", r.Alerts);
		Assert.Equal("LK", State("P29L01"));
		Assert.Equal("LK", LineState("P29L02"));
		Assert.Equal("NA", State("P29L03"));

		// 解锁 the second one again
		r = RangeDialog(b, "lockofforder.aspx", f => { f["txtOrderNum1"] = "P29L02"; f["txtOrderNum2"] = "P29L02"; f["txtDate2"] = "2031-05-31"; f.Check("mode", true, "RadioButton2"); });
		Assert.Contains("处理成功！", r.Alerts);
		// Unlocking returns the order to NA, not to OP.
		Assert.Equal("NA", State("P29L02"));

		// a mistyped date is refused with an alert and changes nothing
		foreach (var job in new[] { "lockofforder.aspx", "auditinglockorder.aspx" })
			Assert.Contains("输入的日期有误！", RangeDialog(b, job, f => { f["txtOrderNum1"] = "P29L01"; f["txtOrderNum2"] = "P29L03"; f["txtDate1"] = "2031-05-3x"; f["txtDate2"] = "2031-05-31"; }).Alerts);
		// P29L01 still being LK shows that the refused posts wrote nothing.
		Assert.Equal("LK", State("P29L01"));

		// 锁定订单审核: only the locked one becomes open; a date range before its input day holds nothing
		r = RangeDialog(b, "auditinglockorder.aspx", f => { f["txtOrderNum1"] = "P29L01"; f["txtOrderNum2"] = "P29L03"; f["txtDate2"] = "2031-04-30"; });
		Assert.Contains("无处理数据！", r.Alerts);
		r = RangeDialog(b, "auditinglockorder.aspx", f => { f["txtOrderNum1"] = "P29L01"; f["txtOrderNum2"] = "P29L03"; f["txtDate2"] = "2031-05-31"; });
		Assert.Contains("处理成功！", r.Alerts);
		Assert.Equal("OP", State("P29L01"));
		// P29L02 was unlocked back to NA, so the locked-order approval skips it although it lies
		// in the range; the same holds for P29L03.
		Assert.Equal("NA", State("P29L02"));
	}

	[Fact]
	public void Approve_ticked_orders_in_the_grid()
	{
		SeedOrder("P29G01", "NA");
		SeedOrder("P29G02", "NA");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "auditingorder.aspx");
		var main = entry.Frame("main");
		var top = entry.Frame("frame_top");
		Assert.Contains("P29G01", main.Text);

		// 审核 opens the tick boxes, 保存 approves the ticked order only
		Assert.True(top.Form().Toolbar("Toolbar1", "btnEdit").HasScript("auditingorder_main.submit()"));
		// After the 审核 toolbar post, submitting main brings the grid back with tick boxes.
		main = main.Form().Submit();
		var f = main.Form();
		// The tick boxes are taken to come in grid-row order, one per row, with names ending in
		// Chset, so box[row] belongs to P29G01's row.
		var row = Jobs.RowIndex(main, "采购订单号", "P29G01");
		var box = main.Document.QuerySelectorAll("input[type=checkbox]").Select(x => x.GetAttribute("name"))
			.Where(n => n != null && n.EndsWith("Chset")).ToList();
		// Both seeded orders need a box; on failure the page HTML is the message.
		Assert.True(box.Count >= 2, main.Html);
		f.Check(box[row]);
		// 保存 is posted on the top frame first; main is then submitted with only P29G01 ticked.
		top.Form().Toolbar("Toolbar1", "btnSave");
		f.Submit();

		Assert.Equal("OP", State("P29G01"));
		Assert.Equal("NA", State("P29G02"));
	}
	/// <summary>A text box's value, also when it is disabled (a browser does not post it).</summary>
	static string Value(Page p, string id) => p.Document.GetElementById(id)?.GetAttribute("value");

	/// <summary>A supplier, warehouse, currency and purchased materials with keys of their own.</summary>
	void SeedBasics(string key, params string[] parts)
	{
		// Codes are the key with a prefix per kind, so SeedBasics("29E", ...) makes supplier G29E,
		// warehouse C29E and currency M29E, the values the entry test types.
		fx.Execute("DELETE FROM 基础信息_供应商档案 WHERE 供应商编号 = @k", ("@k", "G" + key));
		fx.Execute("INSERT INTO 基础信息_供应商档案 (供应商编号, 供应商名称, 货币名称) VALUES (@k, N'测试供应商', @m)", ("@k", "G" + key), ("@m", "M" + key));
		fx.Execute("DELETE FROM 仓储库存_仓库编号 WHERE 仓库编号 = @k", ("@k", "C" + key));
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称) VALUES (@k, N'测试仓库')", ("@k", "C" + key));
		fx.Execute("DELETE FROM 基础信息_货币种类 WHERE 货币名称 = @k", ("@k", "M" + key));
		fx.Execute("INSERT INTO 基础信息_货币种类 (货币名称, 货币符号, 是否使用) VALUES (@k, 'X', 1)", ("@k", "M" + key));
		foreach (var part in parts)
		{
			// The part's rows in all three material tables are cleared before the inserts, so a
			// rerun does not meet its own rows.
			foreach (var t in new[] { "物料档案_基本档案", "物料档案_数量档案", "物料档案_控制档案" })
				fx.Execute("DELETE FROM " + t + " WHERE 物料编号 = @p", ("@p", part));
			fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 库存, 购制) VALUES (@p, N'测试料', 'Y', 'P')", ("@p", part));
			// Stock unit 个 and purchase unit 箱 with a purchase/stock ratio of 10; the entry test
			// expects its lines in 箱.
			fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 库存单位, 采购单位, 采购库存比) VALUES (@p, N'个', N'箱', 10)", ("@p", part));
			// The key's supplier becomes the material's first supplier, which the planning pages
			// propose in txtProvider.
			fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 第一供应商) VALUES (@p, @g)", ("@p", part), ("@g", "G" + key));
		}
	}

	[Fact]
	public void Enter_an_order_with_two_lines()
	{
		SeedBasics("29E", "WL29E1", "WL29E2");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "createorder.aspx");
		var top = entry.Frame("frame_top");
		// 增加 posts both frames: main1 takes a new number, main2 an empty editable grid
		Assert.True(top.Form().Toolbar("Toolbar1", "btnAdd").HasScript("createorder_main1.submit()"));
		// 增加 prepares both frames, so each is submitted: main1 returns the new number and main2
		// the empty grid.
		var m1 = entry.Frame("frame_main1").Form().Submit();
		var m2 = entry.Frame("frame_main2").Form().Submit();
		var no = Value(m1, "txtOrderNum");
		Assert.StartsWith("PUR", no);
		var f1 = m1.Form();
		// NOPE29 is an unknown supplier, so that the first save is refused.
		f1["txtProvider"] = "NOPE29"; f1["txtStorehouse"] = "C29E"; f1["txtMoney"] = "M29E"; f1["txtCess"] = "17";
		// Each 增加明细 toolbar post plus a main2 submit adds one grid row; hiddenText carries the
		// same 17 typed into txtCess.
		for (int i = 0; i < 2; i++)
		{
			top.Form().Toolbar("Toolbar1", "btnAddChild");
			var f = m2.Form(); f["hiddenText"] = "17";
			m2 = f.Submit();
		}
		var f2 = m2.Form();
		// Row fields are numbered from 0, so part0 and part1 are the first and second lines; so1
		// gives only the second line a sales order.
		f2["part0"] = "WL29E1"; f2["qty0"] = "5"; f2["date0"] = "2031-07-01";
		f2["part1"] = "WL29E2"; f2["qty1"] = "8"; f2["date1"] = "2031-07-05"; f2["so1"] = "S29E";

		// 保存 with an unknown supplier is refused by main1; with the right one main1 hands over to main2
		top.Form().Toolbar("Toolbar1", "btnSave");
		var r = f1.Submit();
		Assert.Contains("您输入的供应商不存在！", r.Alerts);
		f1 = r.Form(); f1["txtProvider"] = "G29E";
		top.Form().Toolbar("Toolbar1", "btnSave");
		// Once the header is saved, the answer holds script moving on to createorder_main2.aspx,
		// and posting f2 then saves the lines.
		Assert.True(f1.Submit().HasScript("createorder_main2.aspx"));
		m2 = f2.Submit();
		// The line save must raise no alert; any alerts that do come are joined into the failure
		// message.
		Assert.True(m2.Alerts.Count == 0, string.Join(" | ", m2.Alerts));

		Assert.Equal("NA", State(no));
		Assert.Equal("C29E", fx.Scalar<string>("SELECT 收料仓库 FROM 采购进货_订单主表 WHERE 采购订单号 = @n", ("@n", no)));
		// 5 + 8 = 13 over both lines, each taking the header's supplier G29E and the material's
		// purchase unit 箱.
		Assert.Equal(13.0, fx.Scalar<double>("SELECT SUM(数量) FROM 采购进货_订单子表 WHERE 采购订单号 = @n AND 供应商 = 'G29E' AND 采购单位 = N'箱'", ("@n", no)));
		// so1 lands on line number 2 because grid rows count from 0 and 采购订单行号 counts from 1.
		Assert.Equal("S29E", fx.Scalar<string>("SELECT 销售订单号 FROM 采购进货_订单子表 WHERE 采购订单号 = @n AND 采购订单行号 = 2", ("@n", no)));
		Assert.Contains(no, entry.Frame("frame_left").Text);
	}

	[Theory]
	[InlineData("editpurchase1")]
	[InlineData("editpurchase2")]
	[InlineData("editpurchase3")]
	public void Plan_a_demand_line_into_an_order(string job)
	{
		// job[^1] is the job's last character, so editpurchase1 gives key 291, part WL291P and
		// supplier G291, which keeps the three cases' rows apart.
		var key = "29" + job[^1];
		var part = "WL" + key + "P";
		SeedBasics(key, part);
		fx.Execute("DELETE FROM 计划管理_供需主表 WHERE 物料编号 = @p", ("@p", part));
		// One demand line with a suggested quantity of 100 in the key's warehouse; 修改计划量 is not
		// given, so nothing of it is planned yet.
		fx.Execute("INSERT INTO 计划管理_供需主表 (预测单号, 物料编号, 预测行号, 审核单号, 审核行号, 仓库编号, 优先级别, 供需日期, 建议计划量, 低位代码, 计划员) VALUES ('YC29P', @p, 1, 'SH29P', 1, @c, 1, '2031-08-01', 100, 0, 'admin')",
			("@p", part), ("@c", "C" + key));
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + job + ".aspx");
		var left = entry.Frame("frame_left");
		var top = entry.Frame("frame_top");
		if (job == "editpurchase1")
		{
			// 查询 with the lower date left empty (allowed) keeps the line in the list
			var qf = top.Form().Toolbar("Toolbar1", "btnQuery").Get("editpurchase1_query.aspx").Frame("frame_main").Form();
			qf["txtBuyer2"] = "admin"; qf["txtdate2"] = "2031-12-31";
			Assert.True(Jobs.Returned(qf.Click("Button1")));
			// The left frame is reposted so that it lists what the query selected.
			left = left.Form().Submit();
		}
		var lf = left.Form();
		// Posting the grid's hidden click fields, with no Ctrl or Shift, acts as a plain click on
		// the part's row.
		lf["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(left, "物料编号", part).ToString();
		lf["DataGridPro1_bCtrl"] = "false"; lf["DataGridPro1_bShift"] = "false";
		left = lf.Submit();
		var main = entry.Frame("frame_main").Form().Submit();
		// The material's first supplier from SeedBasics is proposed on the detail page.
		Assert.Equal("G" + key, Value(main, "txtProvider"));

		// 修改 proposes a new order number; more than the unplanned 100 is refused, 30 is planned
		top.Form().Toolbar("Toolbar1", "btnEdit");
		main = main.Form().Submit();
		var f = main.Form();
		var no = Value(main, "txtOrderNum");
		// 500 is more than the 100 still unplanned, so the save must be refused.
		f["txtStockQuantity"] = "500";
		top.Form().Toolbar("Toolbar1", "btnSave");
		var r = f.Submit();
		Assert.Contains("采购数量应大于零且不能大于未规划数量！", r.Alerts);
		f = r.Form(); f["txtStockQuantity"] = "30";
		top.Form().Toolbar("Toolbar1", "btnSave");
		// A successful save answers with script reloading the job's left page.
		Assert.True(f.Submit().HasScript(job + "_left.aspx"));
		left = left.Form().Submit();

		// 100 suggested − 30 planned leaves 70 in 修改计划量.
		Assert.Equal(70.0, fx.Scalar<double>("SELECT 修改计划量 FROM 计划管理_供需主表 WHERE 物料编号 = @p", ("@p", part)));
		// The order line carries the 30, the plan's warehouse as 收料仓库 and the forecast number
		// YC29P as 销售订单号.
		Assert.Equal(30.0, fx.Scalar<double>("SELECT 数量 FROM 采购进货_订单子表 WHERE 采购订单号 = @n AND 物料编号 = @p AND 收料仓库 = @c AND 销售订单号 = 'YC29P'", ("@n", no), ("@p", part), ("@c", "C" + key)));
		Assert.Equal("NA", State(no));
	}
	/// <summary>A click on the left grid's row whose 采购订单号 is <paramref name="no"/>: the posted left page.</summary>
	static Page PickOrder(Page left, string no)
	{
		var f = left.Form();
		f["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(left, "采购订单号", no).ToString();
		f["DataGridPro1_bCtrl"] = "false"; f["DataGridPro1_bShift"] = "false";
		return f.Submit();
	}

	[Fact]
	public void Delete_a_locked_order()
	{
		SeedOrder("P29D01", "LK");
		SeedOrder("P29D02", "LK");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "lockonorder.aspx");
		var left = PickOrder(entry.Frame("frame_left"), "P29D01");
		var main2 = entry.Frame("frame_main2");
		// Posting main2 with leftkey=P29D01 must list the seeded line PO29-1.
		Assert.Contains("PO29-1", b.Post(new Uri(main2.Url, "lockonorder_main2.aspx?leftkey=P29D01"), main2.Form().Fields).Text);
		// 删除 asks window.confirm in the browser; the test only checks that it is wired, and then
		// the picked left page is submitted, which removes the order.
		Assert.True(entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnDelete").HasScript("window.confirm("));
		left.Form().Submit();
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 采购进货_订单子表 WHERE 采购订单号 = 'P29D01'"));
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 采购进货_订单主表 WHERE 采购订单号 = 'P29D01'"));
		// The second locked order is untouched by the delete.
		Assert.Equal("LK", State("P29D02"));
	}

	[Theory]
	[InlineData("reworkorder", "P29W")]
	[InlineData("reworkonorder", "P29X")]
	public void Delete_or_rework_an_open_order(string job, string key)
	{
		// Both jobs take the same steps; key keeps their orders apart as P29W01/02 and P29X01/02.
		SeedOrder(key + "01", "OP");
		SeedOrder(key + "02", "OP");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + job + ".aspx");
		var left = PickOrder(entry.Frame("frame_left"), key + "01");
		var main2 = entry.Frame("frame_main2");
		Assert.Contains("PO29-1", b.Post(new Uri(main2.Url, job + "_main2.aspx?leftkey=" + key + "01"), main2.Form().Fields).Text);
		Assert.True(entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnDelete").HasScript("window.confirm("));
		left.Form().Submit();
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 采购进货_订单子表 WHERE 采购订单号 = @n", ("@n", key + "01")));
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 采购进货_订单主表 WHERE 采购订单号 = @n", ("@n", key + "01")));
		Assert.Equal("OP", State(key + "02"));
	}

	[Fact]
	public void Close_and_reopen_an_order_and_its_lines()
	{
		SeedOrder("P29C01", "OP");
		SeedOrder("P29C02", "OP");
		var b = fx.Login();

		// 按订单: 还原 an open order is refused, 关闭 closes it with its lines
		var entry = Jobs.OpenEntry(b, Group, Dir + "onofforder1.aspx");
		PickOrder(entry.Frame("frame_left"), "P29C01");
		var main2 = entry.Frame("frame_main2").Form().Submit();
		// Reopening is allowed only for closed orders, so an open one is refused.
		Assert.Contains("只有已关闭的采购订单才能还原！", main2.Form().Click("btnOpen").Alerts);
		// Closing sets CL on the header and on its line.
		main2.Form().Click("btnClose");
		Assert.Equal("CL", State("P29C01"));
		Assert.Equal("CL", LineState("P29C01"));

		// 按行: within P29C01..P29C02 untick P29C01's line (reopened) and tick P29C02's (closed)
		entry = Jobs.OpenEntry(b, Group, Dir + "onofforder2.aspx");
		var top = entry.Frame("frame_top");
		var q = top.Form().Toolbar("Toolbar1", "btnQuery").Get("onofforder2_query.aspx").Form();
		q["txtStartNum"] = "P29C01"; q["txtEndNum"] = "P29C02";
		Assert.True(Jobs.Returned(q.Click("btnOK")));
		var main = entry.Frame("main").Form().Submit();
		top.Form().Toolbar("Toolbar1", "btnEdit");
		main = main.Form().Submit();
		var f = main.Form();
		// Tick box names are close + order number + | + line number; unticking P29C01's line
		// reopens it and ticking P29C02's line closes it.
		f.Check("closeP29C01|1", false);
		f.Check("closeP29C02|1");
		top.Form().Toolbar("Toolbar1", "btnSave");
		Assert.Contains("处理成功！", f.Submit().Alerts);
		// With one line each, the header ends in the same state as its line.
		Assert.Equal("OP", LineState("P29C01"));
		Assert.Equal("OP", State("P29C01"));
		Assert.Equal("CL", LineState("P29C02"));
		Assert.Equal("CL", State("P29C02"));
	}
	[Fact]
	public void Lock_a_plan_line_then_plan_more_of_it()
	{
		const string part = "WL29LP";
		SeedBasics("29L", part);
		// Clears by forecast number, the key the query dialog below selects on.
		fx.Execute("DELETE FROM 计划管理_供需主表 WHERE 预测单号 = 'YC29L'");
		fx.Execute("INSERT INTO 计划管理_供需主表 (预测单号, 物料编号, 预测行号, 审核单号, 审核行号, 仓库编号, 优先级别, 供需日期, 建议计划量, 低位代码, 计划员) VALUES ('YC29L', @p, 1, 'SH29L', 1, 'C29L', 1, '2031-09-01', 100, 0, 'admin')", ("@p", part));
		var b = fx.Login();

		// 锁定计划: the query dialog's range fills the left frame; 30 of the 100 go into an order, the line is locked
		var entry = Jobs.OpenEntry(b, Group, Dir + "lockplan1.aspx");
		var top = entry.Frame("frame_top");
		var q = top.Form().Toolbar("Toolbar1", "btnQuery").Get("lockplan1_query_frame.aspx").Form();
		// Forecast numbers YC29L..YC29L with rows 1 to 9 cover the single seeded line.
		q["txtOrdernumFrom"] = "YC29L"; q["txtStartRow"] = "1"; q["txtOrdernumTo"] = "YC29L"; q["txtEndRow"] = "9";
		Assert.True(Jobs.Returned(q.Click("Button1")));
		var left = entry.Frame("frame_left").Form().Submit();
		var lf = left.Form();
		lf["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(left, "物料编号", part).ToString();
		lf["DataGridPro1_bCtrl"] = "false"; lf["DataGridPro1_bShift"] = "false";
		left = lf.Submit();
		var main = entry.Frame("frame_main").Form().Submit();
		top.Form().Toolbar("Toolbar1", "btnEdit");
		var f = main.Form().Submit().Form();
		f["txtStockQuantity"] = "30";
		top.Form().Toolbar("Toolbar1", "btnSave");
		Assert.True(f.Submit().HasScript("lockplan1_left.aspx"));
		// Once locked, the line no longer appears in lockplan1's list.
		Assert.DoesNotContain(part, left.Form().Submit().Text);
		// 状态 L marks the plan line as locked.
		Assert.Equal("L", fx.Scalar<string>("SELECT 状态 FROM 计划管理_供需主表 WHERE 预测单号 = 'YC29L'"));

		// 锁定计划修改 lists the locked line with 70 left; 20 more go into another order
		entry = Jobs.OpenEntry(b, Group, Dir + "lockplan2.aspx");
		top = entry.Frame("frame_top");
		left = entry.Frame("frame_left");
		lf = left.Form();
		lf["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(left, "物料编号", part).ToString();
		lf["DataGridPro1_bCtrl"] = "false"; lf["DataGridPro1_bShift"] = "false";
		left = lf.Submit();
		main = entry.Frame("frame_main").Form().Submit();
		// 100 − 30 = 70 is shown as still to plan.
		Assert.Equal("70", Value(main, "txtPlanQuantity"));
		top.Form().Toolbar("Toolbar1", "btnEdit");
		f = main.Form().Submit().Form();
		f["txtStockQuantity"] = "20";
		top.Form().Toolbar("Toolbar1", "btnSave");
		Assert.True(f.Submit().HasScript("lockplan2_left.aspx"));
		left.Form().Submit();
		// 70 − 20 = 50 remain unplanned, and the two orders together hold 30 + 20 = 50 of the
		// part.
		Assert.Equal(50.0, fx.Scalar<double>("SELECT 修改计划量 FROM 计划管理_供需主表 WHERE 预测单号 = 'YC29L'"));
		Assert.Equal(50.0, fx.Scalar<double>("SELECT SUM(数量) FROM 采购进货_订单子表 WHERE 物料编号 = @p", ("@p", part)));
	}
	[Fact]
	public void Replan_an_order_line_made_from_a_plan_line()
	{
		const string part = "WL29RP";
		SeedBasics("29R", part);
		fx.Execute("DELETE FROM 计划管理_供需主表 WHERE 预测单号 = 'YC29R'");
		// 100 suggested with 70 unplanned, which matches the 30 that the order line below already
		// holds.
		fx.Execute("INSERT INTO 计划管理_供需主表 (预测单号, 物料编号, 预测行号, 审核单号, 审核行号, 仓库编号, 优先级别, 供需日期, 建议计划量, 修改计划量, 低位代码) VALUES ('YC29R', @p, 1, 'SH29R', 1, 'C29R', 1, '2031-09-01', 100, 70, 0)", ("@p", part));
		// SeedOrder's line is turned into a planned line: same part, quantity 30, key 29R's
		// supplier and currency, and YC29R in 销售订单号, as the planning pages write it.
		SeedOrder("P29R01", "NA", "YC29R");
		fx.Execute("UPDATE 采购进货_订单子表 SET 物料编号 = @p, 数量 = 30, 供应商 = 'G29R', 货币名称 = 'M29R' WHERE 采购订单号 = 'P29R01'", ("@p", part));
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "reworkonplan.aspx");
		var top = entry.Frame("frame_top");
		var q = top.Form().Toolbar("Toolbar1", "btnQuery").Get("reworkonplan_query_frame.aspx").Form();
		q["txtOrdernumFrom"] = "YC29R"; q["txtStartRow"] = "1"; q["txtOrdernumTo"] = "YC29R"; q["txtEndRow"] = "9";
		Assert.True(Jobs.Returned(q.Click("Button1")));
		// The query fills frame_left, and PickOrder then clicks P29R01's row in it.
		var left = PickOrder(entry.Frame("frame_left").Form().Submit(), "P29R01");
		var main = entry.Frame("frame_main").Form().Submit();
		top.Form().Toolbar("Toolbar1", "btnEdit");
		var f = main.Form().Submit().Form();

		// 30 -> 200 would take more than the 70 unplanned; 30 -> 50 takes 20 of them
		f["txtStockQuantity"] = "200";
		top.Form().Toolbar("Toolbar1", "btnSave");
		var r = f.Submit();
		Assert.Contains("采购数量应大于零，增加的数量不能大于未规划数量！", r.Alerts);
		f = r.Form(); f["txtStockQuantity"] = "50";
		top.Form().Toolbar("Toolbar1", "btnSave");
		Assert.True(f.Submit().HasScript("reworkonplan_left.aspx"));
		// The line becomes 50 and the plan's unplanned quantity falls from 70 to 70 − 20 = 50.
		Assert.Equal(50.0, fx.Scalar<double>("SELECT 数量 FROM 采购进货_订单子表 WHERE 采购订单号 = 'P29R01'"));
		Assert.Equal(50.0, fx.Scalar<double>("SELECT 修改计划量 FROM 计划管理_供需主表 WHERE 预测单号 = 'YC29R'"));
	}
}
