/*
 * Drives the 计划打印查询 pages through a logged-in browser session, seeding planning rows straight into
 * the database and then checking the rendered grid text, the report path and selection the print
 * preview receives, or the rows a page staged in its work tables. Each test makes fresh item and
 * order codes through Code, so tests sharing the brametra collection and its database never see
 * each other's rows. Multi-frame queries are driven in a fixed order: the criteria in frame02 are
 * posted, the toolbar button in frame01 is pressed, the criteria frame is posted again and frame03
 * is reloaded to read the result.
 */
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// PlanManage/MpsPrint (计划打印查询): every entry opens from its menu group with the frames its code
/// addresses; 逾期订单查询 lists the past open orders of the checked types, 打印逾期订单 stages them for
/// its report.
/// </summary>
[Collection("brametra")]
public class MpsPrintTests
{
	/// <summary>
	/// Shared collection fixture; it supplies logins, the repository root and direct SQL access to
	/// the database the pages use.
	/// </summary>
	readonly BrametraFixture fx;
	public MpsPrintTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Returns the prefix plus the first eight hex digits of a new GUID in upper case, so a
	/// one-letter prefix gives a nine-character code and repeated runs never collide.
	/// </summary>
	static string Code(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();

	/// <summary>An MPS item with an overdue production order, an overdue purchase order and a future one.</summary>
	(string Item, string Made, string Bought, string Future) SeedOrders()
	{
		// One item and three order numbers, each unique to this call.
		string item = Code("OD"), made = Code("M"), bought = Code("P"), future = Code("F");
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制) VALUES (@n, N'逾期件', '', 'R', 'M')", ("@n", item));
		// All three rows keep 4 of 10 open; made is 5 days past, bought 3 days past and future 7
		// days ahead, counted from today so the overdue split holds whenever the test runs.
		foreach (var (no, type, days) in new[] { (made, "0", -5), (bought, "1", -3), (future, "0", 7) })
			fx.Execute("INSERT INTO 计划管理_供需展开 (物料编号, 审核单号, 审核行号, 供需日期, 令单形态, 令单原量, 令单余量) VALUES (@n, @o, 1, @d, @t, 10, 4)",
				("@n", item), ("@o", no), ("@d", DateTime.Today.AddDays(days)), ("@t", type));
		return (item, made, bought, future);
	}

	/// <summary>
	/// Each case opens one entry from the 计划打印查询 menu and names, comma-separated, the frames the
	/// entry loads; an empty string checks the entry page alone.
	/// </summary>
	[Theory]
	[InlineData("PlanManage/MpsPrint/printdopeout.aspx", "frame_main")]
	[InlineData("PlanManage/MpsPrint/printfuture.aspx", "frame_main")]
	[InlineData("PlanManage/MpsPrint/printnew.aspx", "frame_main")]
	[InlineData("PlanManage/MpsPrint/printold.aspx", "frame_main")]
	[InlineData("PlanManage/MpsPrint/printstalk.aspx", "frame_main")]
	[InlineData("PlanManage/MpsPrint/querycollect.aspx", "frame01,frame02,frame03")]
	[InlineData("PlanManage/MpsPrint/queryfuture.aspx", "")]
	[InlineData("PlanManage/MpsPrint/queryhow.aspx", "frame01,frame02,frame03")]
	[InlineData("PlanManage/MpsPrint/querynew.aspx", "frame01,frame02,frame03")]
	[InlineData("PlanManage/MpsPrint/queryold.aspx", "frame01,frame02")]
	[InlineData("PlanManage/MpsPrint/querystore.aspx", "")]
	public void Entry_opens_from_the_menu_with_its_frames(string entry, string frames)
	{
		var page = Jobs.OpenEntry(fx.Login(), "计划打印查询", entry);
		Assert.DoesNotContain("Server Error", page.Html);
		// RemoveEmptyEntries turns the empty frames value into no names at all, so no frame is
		// fetched for those entries.
		foreach (var name in frames.Split(',', StringSplitOptions.RemoveEmptyEntries))
		{
			var f = page.Frame(name);
			// The frame's HTML goes into the failure message so a broken frame shows what it
			// rendered.
			Assert.True(f.Status == 200 && !f.Html.Contains("Server Error"), name + ": " + f.Html);
		}
	}

	[Fact]
	public void Overdue_query_lists_the_past_open_orders_of_the_checked_types()
	{
		var (item, made, bought, future) = SeedOrders();
		var entry = Jobs.OpenEntry(fx.Login(), "计划打印查询", "PlanManage/MpsPrint/queryold.aspx");
		// The query button is pressed before the criteria frame is posted, so the posted criteria
		// are read as a query.
		entry.Frame("frame01").Form().Toolbar("Toolbar1", "btnQuery");
		var f = entry.Frame("frame02").Form();
		f["txtPart"] = item;
		// Clears the box at index 4 of CheckBoxList1; with it cleared the assertions below expect
		// the production order listed and the purchase order left out.
		f.Check("CheckBoxList1$4", false);
		var list = f.Submit();
		Assert.Contains(made, list.Text);
		Assert.Contains("生产订单", list.Text);
		Assert.DoesNotContain(bought, list.Text);
		// The future order is still open but not yet due, so it must not count as overdue.
		Assert.DoesNotContain(future, list.Text);
	}

	[Fact]
	public void Print_overdue_stages_the_past_orders_of_the_range_and_hands_the_range_to_the_preview()
	{
		var (item, made, bought, future) = SeedOrders();
		var form = Jobs.OpenEntry(fx.Login(), "计划打印查询", "PlanManage/MpsPrint/printold.aspx").Frame("frame_main");
		var f = form.Form();
		f["txtStartPart"] = item;
		f["txtEndPart"] = item;
		// btnPrint moves the session to the shared preview page, whose main frame shows the report
		// file and its selection.
		var preview = f.Toolbar("Toolbar1", "btnPrint");
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		// The full path is built from the fixture's repository root, so the check holds on any
		// checkout location.
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/PlanManage/MpsPrint/CrystalReport1.rpt"), shown);
		Assert.Contains(item, shown);
		var staged = fx.Query("SELECT 令单号码 FROM 计划管理_逾期订单 WHERE 物料编号 = @n ORDER BY 令单号码", ("@n", item));
		// Only the two past orders are staged; the M and P prefixes sort the same ordinally and in
		// SQL, so the expected order matches the ORDER BY.
		Assert.Equal(new[] { made, bought }.OrderBy(x => x, StringComparer.Ordinal), staged.Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]));
	}

	[Fact]
	public void Print_forecast_consumption_stages_each_forecast_with_the_orders_that_consume_it()
	{
		// A forecast of 10 for March 2031 and two sales lines inside it, 6 on the 5th and 8 on the
		// 9th.
		string item = Code("FC"), first = Code("S"), second = Code("S");
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制) VALUES (@n, N'预测件', '', 'R', 'M')", ("@n", item));
		fx.Execute("INSERT INTO 计划管理_产品预测 (预测版本, 物料编号, 行号, 起始日期, 结束日期, 预测数量, 状态, 均化类型) VALUES ('V1', @n, 1, '2031-3-1', '2031-3-31', 10, 'OP', 'N')", ("@n", item));
		foreach (var (no, qty, day) in new[] { (first, 6, 5), (second, 8, 9) })
			fx.Execute("INSERT INTO 销售订单_订单子表 (销售订单号, 物料编号, 行号, 数量, 预出货日) VALUES (@o, @n, 1, @q, @d)",
				("@o", no), ("@n", item), ("@q", qty), ("@d", new DateTime(2031, 3, day)));
		var f = Jobs.OpenEntry(fx.Login(), "计划打印查询", "PlanManage/MpsPrint/printdopeout.aspx").Frame("frame_main").Form();
		// A range holding only item+Z, which has no forecast, must make btnPrint answer 无可打印资料
		// rather than open a preview.
		f["txtStartPart"] = item + "Z";
		f["txtEndPart"] = item + "Z";
		Assert.Contains("无可打印资料", f.Toolbar("Toolbar1", "btnPrint").Html);
		// The entry is opened again so the second print starts from a fresh form.
		f = Jobs.OpenEntry(fx.Login(), "计划打印查询", "PlanManage/MpsPrint/printdopeout.aspx").Frame("frame_main").Form();
		f["txtStartPart"] = item;
		f["txtEndPart"] = item;
		var preview = f.Toolbar("Toolbar1", "btnPrint");
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/PlanManage/MpsPrint/CrystalReport4.rpt"), preview.Frame("main").Text);
		var staged = fx.Query("SELECT 销售单号, 订单原量, 消抵数量, 预测数量 FROM 计划管理_预测消抵 WHERE 物料编号 = @n ORDER BY 预出日期", ("@n", item));
		// Traced: the first line takes 6 of the 10, leaving 4; the second line of 8 can consume
		// only those 4, and each staged row carries the forecast quantity 10.
		Assert.Equal(new[] { first + " 6 6 10", second + " 8 4 10" },
			staged.Rows.Cast<System.Data.DataRow>().Select(r => $"{r[0]} {Convert.ToInt32(r[1])} {Convert.ToInt32(r[2])} {Convert.ToInt32(r[3])}"));
	}

	[Fact]
	public void Available_to_promise_counts_stock_orders_and_the_promise_per_period()
	{
		// The bucket code has two rows of type 6 with 10 days each, giving two ten-day periods
		// from today.
		string item = Code("AT"), bucket = Code("TB");
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制) VALUES (@n, N'承诺件', '', 'R', 'M')", ("@n", item));
		fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 物料单位, 安全库存, 现有数量) VALUES (@n, N'件', 0, 10)", ("@n", item));
		fx.Execute("INSERT INTO 计划管理_时格主表 (时格编号, 说明) VALUES (@t, N'两个十日')", ("@t", bucket));
		for (int line = 1; line <= 2; line++)
			fx.Execute("INSERT INTO 计划管理_时格子表 (时格编号, 行号, 类型, 日数) VALUES (@t, @l, '6', 10)", ("@t", bucket), ("@l", line));
		// Rows of type 7 (4 in 2 days), type 1 (6 in 12 days) and type 3 (3 in 15 days), each
		// fully open.
		foreach (var (type, qty, days) in new[] { ("7", 4, 2), ("1", 6, 12), ("3", 3, 15) })
			fx.Execute("INSERT INTO 计划管理_供需展开 (物料编号, 审核单号, 审核行号, 供需日期, 令单形态, 令单原量, 令单余量) VALUES (@n, @o, 1, @d, @t, @q, @q)",
				("@n", item), ("@o", Code("O")), ("@d", DateTime.Today.AddDays(days)), ("@t", type), ("@q", qty));
		var entry = Jobs.OpenEntry(fx.Login(), "计划打印查询", "PlanManage/MpsPrint/queryhow.aspx");
		var f = entry.Frame("frame02").Form();
		// An item code with no records must be answered with 无此资料! before any calculation.
		f["txtPart"] = item + "Z";
		Assert.Contains("无此资料!", f.Submit().Html);
		f["txtPart"] = item;
		f["txtTbcode"] = bucket;
		var form = f.Submit();
		// Calculation runs after the item and bucket were posted, and the promise is entered on
		// the form that post returned.
		entry.Frame("frame01").Form().Toolbar("Toolbar1", "btnCalculate");
		f = form.Form();
		// Day 13 falls in the second ten-day period, together with the rows at days 12 and 15.
		f["txtDate"] = DateTime.Today.AddDays(13).ToString("yyyy-MM-dd");
		f["txtQtyUc"] = "5";
		f.Submit();
		var grid = entry.Frame("frame03").Form().Submit().Text;
		// 现有 10 - 订单 4 = 6; 采购 6 + 锁定 3 - 承诺 5 = 4, 累计 10
		Assert.Matches(@"4(\.0+)?\s*0(\.0+)?\s*0(\.0+)?\s*6(\.0+)?\s*6(\.0+)?", grid);
		Assert.Matches(@"5(\.0+)?\s*6(\.0+)?\s*3(\.0+)?\s*4(\.0+)?\s*10(\.0+)?", grid);
	}

	[Fact]
	public void Summary_query_gives_the_item_s_orders_reservations_and_supply_per_period()
	{
		// A four-character bucket code, shorter than those Code makes.
		string item = Code("SQ"), bucket = Guid.NewGuid().ToString("N").Substring(0, 4).ToUpperInvariant();
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制) VALUES (@n, N'汇总件', '', 'R', 'M')", ("@n", item));
		// Two bucket rows of types 2 and 1 with zero days.
		fx.Execute("INSERT INTO 计划管理_时格子表 (时格编号, 行号, 类型, 日数) VALUES (@t, 1, '2', 0)", ("@t", bucket));
		fx.Execute("INSERT INTO 计划管理_时格子表 (时格编号, 行号, 类型, 日数) VALUES (@t, 2, '1', 0)", ("@t", bucket));
		// Three rows of the item (4 at day 3, 2 at day 12, 9 at day 14) and one of 50 for another
		// item, which must not be summed in.
		foreach (var (part, type, qty, days) in new[] { (item, "7", 4, 3), (item, "5", 2, 12), (item, "0", 9, 14), (Code("SQ"), "7", 50, 3) })
			fx.Execute("INSERT INTO 计划管理_供需展开 (物料编号, 审核单号, 审核行号, 供需日期, 令单形态, 令单原量, 令单余量) VALUES (@n, @o, 1, @d, @t, @q, @q)",
				("@n", part), ("@o", Code("O")), ("@d", DateTime.Today.AddDays(days)), ("@t", type), ("@q", qty));
		var entry = Jobs.OpenEntry(fx.Login(), "计划打印查询", "PlanManage/MpsPrint/querycollect.aspx");
		var f = entry.Frame("frame02").Form();
		f["txtPart"] = item;
		f["txtTimebucket"] = bucket;
		var form = f.Submit();
		entry.Frame("frame01").Form().Toolbar("Toolbar1", "btnQuery");
		form.Form().Submit();
		var grid = entry.Frame("frame03").Form().Submit().Text;
		// 旬: 订单 4, 在单 0 → 现存 -4; 周: 预约 2, 在单 9 → 现存 5
		Assert.Matches(@"4(\.0+)?\s*0(\.0+)?\s*0(\.0+)?\s*-4\b", grid);
		Assert.Matches(@"0(\.0+)?\s*2(\.0+)?\s*9(\.0+)?\s*5\b", grid);
	}

	[Fact]
	public void Print_pegging_stages_the_demands_each_order_of_the_range_covers_after_stock_and_earlier_supply()
	{
		// Stock 5, a purchase of 4 at day 1, demands of 6 at day 2 and 7 at day 8, and a
		// production order of 10 at day 5.
		string item = Code("PG"), made = Code("M"), bought = Code("P"), first = Code("S"), second = Code("S");
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制) VALUES (@n, N'追溯件', '', 'R', 'M')", ("@n", item));
		fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 物料单位, 安全库存, 现有数量) VALUES (@n, N'件', 0, 5)", ("@n", item));
		foreach (var (no, type, qty, days) in new[] { (made, "0", 10, 5), (bought, "1", 4, 1), (first, "7", 6, 2), (second, "7", 7, 8) })
			fx.Execute("INSERT INTO 计划管理_供需展开 (物料编号, 审核单号, 审核行号, 供需日期, 令单形态, 令单原量, 令单余量) VALUES (@n, @o, 1, @d, @t, @q, @q)",
				("@n", item), ("@o", no), ("@d", DateTime.Today.AddDays(days)), ("@t", type), ("@q", qty));
		var f = Jobs.OpenEntry(fx.Login(), "计划打印查询", "PlanManage/MpsPrint/printstalk.aspx").Frame("frame_main").Form();
		// Choosing type 0 posts back and the form the post returns carries the range fields filled
		// in next.
		f["rdlType"] = "0";
		f = f.Submit().Form();
		f["txtStartPart"] = made;
		f["txtEndPart"] = made;
		// An item range without order sequence numbers is refused with 输入值无效!.
		Assert.Contains("输入值无效!", f.Toolbar("Toolbar1", "btnPrint").Html);
		// Sequence 1 matches the 审核行号 every seeded row was given.
		f["txtStartSeq"] = "1";
		f["txtEndSeq"] = "1";
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/PlanManage/MpsPrint/CrystalReport3.rpt"), f.Toolbar("Toolbar1", "btnPrint").Frame("main").Text);
		// 库存 5 and the purchase (4, earlier) meet the first order; the production order gives 4 to the second
		var staged = fx.Query("SELECT 审核号码, 数量 FROM 计划管理_供需追溯 WHERE 令单号码 = @o", ("@o", made));
		Assert.Equal(new[] { second + " 4" }, staged.Rows.Cast<System.Data.DataRow>().Select(r => $"{r[0]} {Convert.ToInt32(r[1])}"));
	}

	[Fact]
	public void New_plan_query_lists_the_mps_items_whose_orders_are_overdue()
	{
		string late = Code("NL"), onTime = Code("NT");
		// Two MPS items alike except that the late one's production order was due 3 days ago and
		// the other's is due in 3 days.
		foreach (var (item, days) in new[] { (late, -3), (onTime, 3) })
		{
			fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制) VALUES (@n, N'新计划件', '', 'R', 'M')", ("@n", item));
			// The control record makes each item an MPS item in use with demand calculation on.
			fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 计划方法, 使用状态, 需求运算, 消耗算法, 超过时界算法, 需求时界, 计划时界, 最小订货量, 最大订货量, 订货基数, MRP提前期) VALUES (@n, 'MPS', 1, 'Y', N'取最大值', N'取预测值', 2, 4, 1, 1000, 1, 0)", ("@n", item));
			fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 物料单位, 安全库存, 现有数量) VALUES (@n, N'件', 0, 0)", ("@n", item));
			fx.Execute("INSERT INTO 计划管理_供需展开 (物料编号, 审核单号, 审核行号, 供需日期, 审核日期, 令单形态, 令单原量, 令单余量) VALUES (@n, @o, 1, @d, @d, '0', 5, 5)",
				("@n", item), ("@o", Code("M")), ("@d", DateTime.Today.AddDays(days)));
		}
		var entry = Jobs.OpenEntry(fx.Login(), "计划打印查询", "PlanManage/MpsPrint/querynew.aspx");
		var f = entry.Frame("frame02").Form();
		// Ticking the box at index 5 and posting brings up the date box tried next.
		f.Check("CheckBoxList2$5");
		f = f.Submit().Form();
		// An impossible date must be answered with 时期格式无效!.
		f["txtRelDate"] = "13/45/2026";
		var bad = f.Submit();
		Assert.Contains("时期格式无效!", bad.Html);
		f = bad.Form();
		f.Check("CheckBoxList2$5", false);
		f.Check("CheckBoxList2$0");
		// The range NL to NLZ takes in every code Code("NL") makes, since its hex digits sort
		// below Z.
		f["txtStartPart"] = late.Substring(0, 2);
		f["txtEndPart"] = late.Substring(0, 2) + "Z";
		f = f.Submit().Form();
		entry.Frame("frame01").Form().Toolbar("Toolbar1", "btnQuery");
		f.Submit();
		var grid = entry.Frame("frame03").Form().Submit().Text;
		Assert.Contains(late, grid);
		Assert.DoesNotContain(onTime, grid);
	}

	[Fact]
	public void New_plan_query_cancel_lists_the_orders_an_mps_run_no_longer_needs()
	{
		// Planning and scheduling parameters are inserted only when missing, because other tests
		// share the database and may have set them.
		fx.Execute("IF NOT EXISTS (SELECT * FROM 计划管理_计划参数 WHERE 关键字 = '1') INSERT INTO 计划管理_计划参数 (关键字, 上次计划, 冻结天数, 截止天数, 截止日期, 预测版本, 编码) VALUES ('1', 0, 0, 365, @d, '1', '')", ("@d", DateTime.Today.AddYears(1)));
		fx.Execute("IF NOT EXISTS (SELECT * FROM 计划管理_排程参数 WHERE 关键字 = '2') INSERT INTO 计划管理_排程参数 (关键字, 上次计划) VALUES ('2', 0)");
		// Marks each of the next 60 days as a working day in the factory calendar, unless the day
		// already has a calendar row.
		for (var d = DateTime.Today; d < DateTime.Today.AddDays(60); d = d.AddDays(1))
			fx.Execute("IF NOT EXISTS (SELECT * FROM 基础信息_工厂日历 WHERE 公历日期 = @d) INSERT INTO 基础信息_工厂日历 (公历日期, 是否休息) VALUES (@d, 0)", ("@d", d));
		// an approved order of 5 nothing needs (the run re-plans it by -5: to cancel), one of 5 of which a sales
		// order needs 3 (re-planned by -2)
		string unused = Code("NC"), used = unused + "U";
		foreach (var item in new[] { unused, used })
		{
			fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制, 计划员) VALUES (@n, N'取消件', '', 'R', 'M', N'001')", ("@n", item));
			fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 计划方法, 使用状态, 需求运算, 最小订货量, 最大订货量, 订货基数, MRP提前期) VALUES (@n, 'MPS', 1, 'Y', 1, 1000, 1, 0)", ("@n", item));
			fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 物料单位, 安全库存, 现有数量) VALUES (@n, N'件', 0, 0)", ("@n", item));
			// Each item gets an approved production order of 5 due in 5 days.
			fx.Execute("INSERT INTO 生产控制_已审订单 (生产订单号, 行号, 物料编号, 类型, 状态, 生产数量, 完工数量, 预完工日) VALUES (@o, 1, @n, 'M', '1', 5, 0, @d)", ("@o", Code("M").Substring(0, 9)), ("@n", item), ("@d", DateTime.Today.AddDays(5)));
		}
		// Only the used item has demand: a sales line of 3 due in 10 days.
		fx.Execute("INSERT INTO 销售订单_订单子表 (销售订单号, 行号, 物料编号, 数量, 累计发货数量, 预发日期) VALUES (@o, 1, @n, 3, 0, @d)", ("@o", Code("S").Substring(0, 9)), ("@n", used), ("@d", DateTime.Today.AddDays(10)));
		var b = fx.Login();
		// Runs MPS需求展开 in the same session first; the query reads what that run produced, and the
		// run must report 展开完毕.
		Assert.True(Jobs.OpenEntry(b, "MPS需求展开", "PlanManage/MpsCount/countdemand.aspx").Form().Toolbar("Toolbar1", "btnCalculate").HasScript("展开完毕"));

		var entry = Jobs.OpenEntry(b, "计划打印查询", "PlanManage/MpsPrint/querynew.aspx");
		var f = entry.Frame("frame02").Form();
		f.Check("CheckBoxList2$3");                          // 取消
		f["txtStartPart"] = unused;
		// used is unused plus U, so it sorts straight after unused and this range covers exactly
		// the two items.
		f["txtEndPart"] = used;
		f = f.Submit().Form();
		entry.Frame("frame01").Form().Toolbar("Toolbar1", "btnQuery");
		f.Submit();
		var grid = entry.Frame("frame03").Form().Submit().Text;
		Assert.Contains(unused, grid);
		Assert.DoesNotContain(used, grid);
	}

	[Fact]
	public void New_plan_query_lists_after_an_mps_run_with_every_status_ticked()
	{
		fx.Execute("IF NOT EXISTS (SELECT * FROM 计划管理_计划参数 WHERE 关键字 = '1') INSERT INTO 计划管理_计划参数 (关键字, 上次计划, 冻结天数, 截止天数, 截止日期, 预测版本, 编码) VALUES ('1', 0, 0, 365, @d, '1', '')", ("@d", DateTime.Today.AddYears(1)));
		fx.Execute("IF NOT EXISTS (SELECT * FROM 计划管理_排程参数 WHERE 关键字 = '2') INSERT INTO 计划管理_排程参数 (关键字, 上次计划) VALUES ('2', 0)");
		for (var d = DateTime.Today; d < DateTime.Today.AddDays(60); d = d.AddDays(1))
			fx.Execute("IF NOT EXISTS (SELECT * FROM 基础信息_工厂日历 WHERE 公历日期 = @d) INSERT INTO 基础信息_工厂日历 (公历日期, 是否休息) VALUES (@d, 0)", ("@d", d));
		// an MPS item with an overdue production order and a sales order the run plans for
		string item = Code("NR"), made = Code("M").Substring(0, 9), order = Code("S").Substring(0, 9);
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制, 计划员) VALUES (@n, N'新计划件', '', 'R', 'M', N'001')", ("@n", item));
		fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 计划方法, 使用状态, 需求运算, 最小订货量, 最大订货量, 订货基数, MRP提前期) VALUES (@n, 'MPS', 1, 'Y', 1, 1000, 1, 2)", ("@n", item));
		fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 物料单位, 安全库存, 现有数量) VALUES (@n, N'件', 0, 0)", ("@n", item));
		fx.Execute("INSERT INTO 生产控制_已审订单 (生产订单号, 行号, 物料编号, 类型, 状态, 生产数量, 完工数量, 预完工日) VALUES (@o, 1, @n, 'M', '1', 4, 0, @d)", ("@o", made), ("@n", item), ("@d", DateTime.Today.AddDays(-3)));
		fx.Execute("INSERT INTO 销售订单_订单子表 (销售订单号, 行号, 物料编号, 数量, 累计发货数量, 预发日期) VALUES (@o, 1, @n, 20, 0, @d)", ("@o", order), ("@n", item), ("@d", DateTime.Today.AddDays(15)));
		var b = fx.Login();
		Assert.True(Jobs.OpenEntry(b, "MPS需求展开", "PlanManage/MpsCount/countdemand.aspx").Form().Toolbar("Toolbar1", "btnCalculate").HasScript("展开完毕"));

		var entry = Jobs.OpenEntry(b, "计划打印查询", "PlanManage/MpsPrint/querynew.aspx");
		var f = entry.Frame("frame02").Form();
		// Ticks all five status boxes, indexes 0 through 4.
		for (int i = 0; i <= 4; i++)                         // 逾期 提前 延后 取消 冲突
			f.Check("CheckBoxList2$" + i);
		f["txtStartPart"] = item;
		f["txtEndPart"] = item;
		f = f.Submit().Form();
		entry.Frame("frame01").Form().Toolbar("Toolbar1", "btnQuery");
		f.Submit();
		var grid = entry.Frame("frame03").Form().Submit();
		// The grid must render with every status ticked at once, not only with one.
		Assert.Equal(200, grid.Status);
		Assert.Contains(item, grid.Text);                    // the overdue production order
	}

	[Fact]
	public void Print_new_plans_hands_the_ticked_supply_types_and_the_range_to_the_preview()
	{
		var f = Jobs.OpenEntry(fx.Login(), "计划打印查询", "PlanManage/MpsPrint/printnew.aspx").Frame("frame_main").Form();
		// The range bounds are fixed strings; the test checks only the selection text, not any
		// data.
		f["txtStartPart"] = "NP-A";
		f["txtEndPart"] = "NP-Z";
		// Clearing the box at index 2 is expected to leave the P condition out of the selection
		// while keeping M.
		f.Check("CheckBoxList1$2", false);
		var shown = f.Toolbar("Toolbar1", "btnPrint").Frame("main").Text;
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/PlanManage/MpsPrint/CrystalReport2.rpt"), shown);
		Assert.Contains("{物料档案_基本档案.购制}='M'", shown);
		Assert.DoesNotContain("{物料档案_基本档案.购制}='P'", shown);
		Assert.Contains("{物料档案_基本档案.物料编号}<= 'NP-Z'", shown);
	}

	[Fact]
	public void Print_future_supply_and_demand_hands_the_item_range_to_the_preview()
	{
		var f = Jobs.OpenEntry(fx.Login(), "计划打印查询", "PlanManage/MpsPrint/printfuture.aspx").Frame("frame_main").Form();
		f["txtStartPart"] = "FP-A";
		// The end bound holds an apostrophe; the preview selection must show it doubled inside the
		// quoted literal.
		f["txtEndPart"] = "FP'Z";
		var shown = f.Toolbar("Toolbar1", "btnPrint").Frame("main").Text;
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/PlanManage/MpsPrint/CrystalReport5.rpt"), shown);
		Assert.Contains("{计划管理_供需展开.物料编号} <= 'FP''Z'", shown);
	}
}
