/*
 * Drives the MRP menu pages through a logged-in browser from the shared fixture. Each test seeds
 * item, bill, calendar, forecast and order rows directly with SQL, then asserts on the frames,
 * alerts, grids and table rows the pages produce. SeedItem and RunMrp are the common set-up: items
 * come first, then demand and supply, then the explosion, then the page under test. Tests in the
 * collection share one database, so each test makes its own codes instead of clearing tables. Many
 * pages come as frame sets: a toolbar click only returns script naming another frame, and the test
 * then submits that frame's form itself, in the order the page script would.
 */
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// PlanManage/MrpManage (物料需求计划): every entry opens from its menu group with the frames its code
/// addresses; the MRP explosion nets forecast demand against stock; the queries and prints run on what it
/// leaves; the preparation data feeds the low-level codes and the planned orders.
/// </summary>
[Collection("brametra")]
public class MrpManageTests
{
	/// <summary>
	/// Fixture shared by the "brametra" collection; it gives the logins and the direct SQL helpers
	/// Execute, Scalar and Query.
	/// </summary>
	readonly BrametraFixture fx;
	public MrpManageTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Menu group that Jobs.OpenEntry opens entries from; every page path below is Dir plus the
	/// page name.
	/// </summary>
	const string Group = "物料需求计划";
	const string Dir = "PlanManage/MrpManage/";

	/// <summary>
	/// Prefix plus the first 8 hex digits of a new GUID, upper-cased, so "MRF" gives an
	/// 11-character code. Order numbers below are cut to 9 characters, so "MA" keeps 7 of the hex
	/// digits.
	/// </summary>
	static string Code(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();

	/// <summary>An item MRP plans (计划方法 MRP) got by <paramref name="how"/> (M made, P bought), on hand <paramref name="onHand"/>,
	/// at the bill level <paramref name="level"/> (低位代码, as 低位码重置 leaves it), of the supply/demand policy
	/// <paramref name="policy"/> (none, as the item pages leave it, is planned 'PE').</summary>
	void SeedItem(string no, string how, decimal onHand = 0, int lead = 0, int level = 0, string policy = "LP")
	{
		// Basic record: 购制 takes how and 低位代码 takes level, so a test can give a component the
		// level a reset would have left it.
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制, 计划员, 低位代码) VALUES (@n, N'MRP件', '', 'R', @h, N'001', @v)", ("@n", no), ("@h", how), ("@v", level));
		// The cast to object lets a null policy reach the parameter as DBNull, which leaves 供需政策
		// NULL. Minimum, maximum and multiple order quantities are 0 and 结构批量 is 1, and the tests
		// expect the bare shortfall quantities.
		fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 计划方法, 使用状态, 需求运算, 供需政策, 最小订货量, 最大订货量, 订货基数, MRP提前期, 结构批量) VALUES (@n, 'MRP', 1, 'T', @p, 0, 0, 0, @l, 1)", ("@n", no), ("@l", lead), ("@p", (object)policy ?? DBNull.Value));
		// Safety stock is 0, so every netting test nets only on-hand stock and open orders.
		fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 物料单位, 安全库存, 现有数量) VALUES (@n, N'件', 0, @q)", ("@n", no), ("@q", onHand));
	}

	/// <summary>MRP展开计算 from the menu: the run from today to the scheduling row's cut-off date.</summary>
	void RunMrp(Browser b)
	{
		var page = Jobs.OpenEntry(b, Group, Dir + "count.aspx").Frame("frame_main");
		// The start field must show today at midnight in this exact form. The run's window
		// therefore begins today, and all demand in these tests is dated from today onward.
		Assert.Equal(DateTime.Today.ToString("yyyy/M/d") + " 0:00:00", page.Form()["txtStart"]);
		var done = page.Form().Toolbar("Toolbar1", "btnCalculate");
		// Exactly one alert, the completion message, is expected; on failure every alert is shown.
		Assert.True(done.Alerts.Count == 1 && done.Alerts.Contains("展开完毕!\n"), string.Join(" | ", done.Alerts));
	}

	/// <summary>
	/// Each case pairs a page with the comma-separated frames it must load. The empty list for
	/// mrpcout_LLC.aspx means only the page itself is checked.
	/// </summary>
	[Theory]
	[InlineData("count.aspx", "frame_main")]
	[InlineData("exception.aspx", "frame_main")]
	[InlineData("forecastplan.aspx", "frame_top,frame_left_up,frame_left_down,frame_right")]
	[InlineData("forecastquery.aspx", "frame_top,frame_main")]
	[InlineData("mrpcount.aspx", "frame_top,frame_mid,frame_down")]
	[InlineData("mrpcout_LLC.aspx", "")]
	[InlineData("mrpquery.aspx", "frame_top,frame_down")]
	[InlineData("planedit.aspx", "frame_top,frame_down")]
	[InlineData("print.aspx", "frame_main")]
	[InlineData("printnew.aspx", "frame_main")]
	[InlineData("printold.aspx", "frame_main")]
	[InlineData("printplan.aspx", "frame_main")]
	[InlineData("query.aspx", "frame01,frame02,frame03")]
	[InlineData("queryfuture.aspx", "frame01,frame02")]
	[InlineData("querynew.aspx", "frame01,frame02")]
	[InlineData("queryold.aspx", "frame01,frame02")]
	[InlineData("queryplan.aspx", "frame01,frame02,frame03")]
	[InlineData("setoutedit.aspx", "frame_top,frame_below")]
	public void Entry_opens_from_the_menu_with_its_frames(string entry, string frames)
	{
		var page = Jobs.OpenEntry(fx.Login(), Group, Dir + entry);
		Assert.DoesNotContain("Server Error", page.Html);
		// RemoveEmptyEntries turns "" into no names at all, so no frame is fetched for a frameless
		// page.
		foreach (var name in frames.Split(',', StringSplitOptions.RemoveEmptyEntries))
		{
			var f = page.Frame(name);
			// Each frame must load with status 200 and show neither error text; its HTML is the
			// failure message.
			Assert.True(f.Status == 200 && !f.Html.Contains("Server Error") && !f.Html.Contains("Exception"), name + ": " + f.Html);
		}
	}

	[Fact]
	public void Forecast_add_saves_one_line_of_the_item_and_refuses_an_empty_item()
	{
		// The forecast number is a six-digit string from 100000 to 999997, because Next excludes
		// its upper bound.
		string item = Code("MRF"), no = Random.Shared.Next(100000, 999998).ToString();
		SeedItem(item, "M");
		var entry = Jobs.OpenEntry(fx.Login(), Group, Dir + "forecastplan.aspx");
		var up = entry.Frame("frame_left_up").Form();
		var right = entry.Frame("frame_right").Form();
		// btnAdd only returns script aimed at frame_left_up; the test then posts that frame
		// itself.
		var top = entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(top.HasScript("frame_left_up"));
		// Posting with txtID still empty must bring the alert asking for an item number.
		Assert.Contains("请输入要增加的物料编号", string.Join("|", up.Submit().Alerts));

		// The add is started afresh before the item is filled in, so the second post runs on a new
		// top-frame state.
		top = entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		up["txtID"] = item;
		Assert.True(up.Submit().HasScript("frame_right"));
		// Posting the right frame yields the add grid with exactly one blank line; its fields are
		// ADDDATA plus a column index.
		var add = right.Submit().Form();
		Assert.Equal(1, add.Fields.Count(f => f.Key == "ADDDATA0"));
		// Column 0 is the forecast number, 2 the quantity and 3 the due date, ten days out.
		add["ADDDATA0"] = no;
		add["ADDDATA2"] = "12";
		add["ADDDATA3"] = DateTime.Today.AddDays(10).ToString("yyyy-MM-dd");
		// btnSave on Toolbar3 only aims script at frame_right; the save happens when the add form
		// is posted.
		Assert.True(top.Form().Toolbar("Toolbar3", "btnSave").HasScript("frame_right"));
		var saved = add.Submit();
		Assert.False(saved.Alerts.Any(a => a.Contains("不成功")), string.Join(" | ", saved.Alerts));
		// The summed quantity for this item and number must be the 12 typed, which also shows that
		// only one line was written.
		Assert.Equal(12m, fx.Scalar<decimal>("SELECT SUM(需求数量) FROM 计划管理_MRP预测 WHERE 物料编号 = @n AND 预测编号 = @f", ("@n", item), ("@f", no)));

		// 预测查询 lists it by item range; a date that is no date is refused
		var query = Jobs.OpenEntry(entry.Browser, Group, Dir + "forecastquery.aspx");
		var main = query.Frame("frame_main").Form();
		var q = query.Frame("frame_top").Form();
		q["txtStartID"] = item;
		q["txtEndID"] = item;
		// An impossible day of the month must be refused by the display button before any listing.
		q["txtStartDate"] = "2026-02-31";
		Assert.Contains("输入的不是日期格式,请重新输入", string.Join("|", q.Toolbar("Toolbar1", "btnDisp").Alerts));
		q["txtStartDate"] = DateTime.Today.ToString("yyyy-MM-dd");
		q["txtEndDate"] = DateTime.Today.AddDays(10).ToString("yyyy-MM-dd");
		Assert.True(q.Toolbar("Toolbar1", "btnDisp").HasScript("frame_main"));
		// The list appears only when frame_main is posted after the button's script.
		var listed = main.Submit();
		Assert.True(listed.Text.Contains(no) && listed.Text.Contains(item), listed.Text);
	}

	[Fact]
	public void Forecast_query_without_a_configuration_lists_a_configured_line_with_its_status_named()
	{
		string item = Code("MRQ"), no = Random.Shared.Next(100000, 999998).ToString();
		SeedItem(item, "M");
		// Stored status '1' with configuration 红色, due in five days.
		fx.Execute("INSERT INTO 计划管理_MRP预测 (预测编号, 行号, 物料编号, 产品配制, 需求数量, 需求日期, 制单人, 制单日期, 状态) VALUES (@f, 1, @p, N'红色', 5, @d, N'admin', @d, '1')",
			("@f", no), ("@p", item), ("@d", DateTime.Today.AddDays(5)));
		var query = Jobs.OpenEntry(fx.Login(), Group, Dir + "forecastquery.aspx");
		var main = query.Frame("frame_main").Form();
		var q = query.Frame("frame_top").Form();
		q["txtStartID"] = item;
		q["txtEndID"] = item;
		// No start date is set, so only the end date bounds the dates.
		q["txtEndDate"] = DateTime.Today.AddDays(10).ToString("yyyy-MM-dd");
		Assert.True(q.Toolbar("Toolbar1", "btnDisp").HasScript("frame_main"));
		// Single fails if the forecast number appears in no row or in more than one row.
		var row = main.Submit().Table("DataGridPro1_theDataGrid").Single(r => r.Contains(no));
		// Column 3 must show the configuration and column 8 the status by name, with '1' shown as
		// 未确定.
		Assert.Equal(("红色", "未确定"), (row[3], row[8]));
	}

	[Fact]
	public void Mrp_explosion_nets_the_forecast_against_stock_and_passes_the_planned_order_down_the_bill()
	{
		string parent = Code("MRB"), child = Code("MRC");
		// The parent is made, has 4 on hand and a lead time of 2; the child is bought, has 1 on
		// hand and sits at level 1.
		SeedItem(parent, "M", onHand: 4, lead: 2);
		SeedItem(child, "P", onHand: 1, level: 1);
		// One active ('A') bill line: 2 of the child per parent.
		fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量, 使用数量, 结构状态) VALUES (@p, @c, 2, 2, 'A')", ("@p", parent), ("@c", child));
		// due on a Monday; the factory calendar around it works Monday to Friday
		var due = DateTime.Today.AddDays(40);
		// Moves forward at most six days to reach a Monday.
		while (due.DayOfWeek != DayOfWeek.Monday)
			due = due.AddDays(1);
		// The calendar is rewritten from two weeks before the due date to a week after, so the
		// lead-time offset lands on known working days.
		for (var d = due.AddDays(-14); d <= due.AddDays(7); d = d.AddDays(1))
		{
			// Deleting first keeps one calendar row per day, even if a day was already present.
			fx.Execute("DELETE FROM 基础信息_工厂日历 WHERE 公历日期 = @d", ("@d", d));
			// Saturdays and Sundays are stored as rest days (是否休息 1).
			fx.Execute("INSERT INTO 基础信息_工厂日历 (公历日期, 是否休息) VALUES (@d, @r)", ("@d", d), ("@r", d.DayOfWeek is DayOfWeek.Saturday or DayOfWeek.Sunday ? 1 : 0));
		}
		fx.Execute("INSERT INTO 计划管理_MRP预测 (预测编号, 行号, 物料编号, 需求数量, 需求日期) VALUES (@f, 1, @p, 10, @d)", ("@f", Random.Shared.Next(100000, 999998).ToString()), ("@p", parent), ("@d", due));

		RunMrp(fx.Login());
		// The parent needs 10, has 4 on hand and no open orders, so the run suggests 10 − 4 = 6 as
		// a 类型 '0' plan.
		Assert.Equal(6m, fx.Scalar<decimal>("SELECT SUM(建议计划量) FROM 计划管理_供需主表 WHERE 物料编号 = @n AND 类型 = '0'", ("@n", parent)));
		// 6 of the parent, made in 2 days, start on the Saturday before, on the calendar the Friday: then 12 of the
		// component are needed, of which 1 is on hand: a planned purchase order (令单形态 4 PLPO) of 11 due that Friday
		var plan = fx.Query("SELECT 类型, 建议计划量, 供需日期 FROM 计划管理_供需主表 WHERE 物料编号 = @n", ("@n", child)).Rows.Cast<System.Data.DataRow>().Single();
		// Monday minus 3 days is the Friday; 2 × 6 = 12 needed, less 1 on hand, is 11.
		Assert.Equal(("4", 11m, due.AddDays(-3)), ((string)plan[0], Convert.ToDecimal(plan[1]), Convert.ToDateTime(plan[2])));
	}

	[Fact]
	public void Mrp_explosion_nets_stock_and_the_open_approved_orders_and_plans_the_shortfall_only()
	{
		// A: 12 needed, 4 on hand, an approved order of 3 open: 5 to plan. B: 1 and 2 needed on one day, 2 later,
		// orders of 3 then 4 open: the first order is used up by the first day, the second covers the other and
		// keeps 2 over
		string a = Code("MRA"), b = Code("MRB"), forecast = Random.Shared.Next(100000, 999990).ToString();
		// Three 9-character order numbers; the two for B come from separate GUIDs.
		string oa = Code("MA").Substring(0, 9), ob1 = Code("MB").Substring(0, 9), ob2 = Code("MB").Substring(0, 9);
		SeedItem(a, "M", onHand: 4, policy: null);
		SeedItem(b, "M", policy: null);
		int line = 1;
		// Line numbers count up from 1 across all four forecast lines under one forecast number.
		foreach (var (item, qty, days) in new[] { (a, 12, 20), (b, 1, 10), (b, 2, 10), (b, 2, 20) })
			fx.Execute("INSERT INTO 计划管理_MRP预测 (预测编号, 行号, 物料编号, 需求数量, 需求日期) VALUES (@f, @l, @p, @q, @d)",
				("@f", forecast), ("@l", line++), ("@p", item), ("@q", qty), ("@d", DateTime.Today.AddDays(days)));
		// Approved orders: type 'M', status '1', nothing finished, start today, due on the given
		// day.
		foreach (var (order, item, qty, days) in new[] { (oa, a, 3, 15), (ob1, b, 3, 5), (ob2, b, 4, 15) })
			fx.Execute("INSERT INTO 生产控制_已审订单 (生产订单号, 行号, 类型, 状态, 物料编号, 生产数量, 预开工日, 预完工日, 完工数量) VALUES (@o, 1, 'M', '1', @i, @q, @s, @e, 0)",
				("@o", order), ("@i", item), ("@q", qty), ("@s", DateTime.Today), ("@e", DateTime.Today.AddDays(days)));

		RunMrp(fx.Login());
		// A: 12 needed − 4 on hand − 3 on order = 5.
		Assert.Equal(5m, fx.Scalar<decimal>("SELECT SUM(建议计划量) FROM 计划管理_供需主表 WHERE 物料编号 = @n", ("@n", a)));
		// B gets no planned row. The order of 3 due on day 5 covers 1 + 2 on day 10, and the order
		// of 4 due on day 15 covers 2 on day 20 with 2 to spare.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 计划管理_供需主表 WHERE 物料编号 = @n", ("@n", b)));
		// Reads the 重规划量 of the order's supply ('S') row in the expansion.
		decimal Replan(string order) => fx.Scalar<decimal>("SELECT 重规划量 FROM 计划管理_供需展开 WHERE 审核单号 = @o AND 供需 = 'S'", ("@o", order));
		// The A order and B's first order are fully used (0); the −2 on B's second order is the 2
		// kept over.
		Assert.Equal((0m, 0m, -2m), (Replan(oa), Replan(ob1), Replan(ob2)));
	}

	[Fact]
	public void Forecast_maintenance_shows_the_item_s_months_and_edits_and_deletes_a_line_of_the_month_clicked()
	{
		string item = Code("MRM");
		// Two consecutive numbers; keep is below 999990, so gone stays six digits.
		int keep = Random.Shared.Next(100000, 999990), gone = keep + 1;
		SeedItem(item, "M");
		// Both lines fall in the current month (7 and 3) with status '1', so the month's total is
		// 10.
		foreach (var (no, qty) in new[] { (keep, 7), (gone, 3) })
			fx.Execute("INSERT INTO 计划管理_MRP预测 (预测编号, 行号, 物料编号, 需求数量, 需求日期, 状态) VALUES (@f, 1, @p, @q, @d, '1')",
				("@f", no.ToString()), ("@p", item), ("@q", qty), ("@d", DateTime.Today));
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "forecastplan.aspx");
		var top = entry.Frame("frame_top");
		var below = entry.Frame("frame_left_down");
		var up = entry.Frame("frame_left_up").Form();
		up["txtID"] = item;
		Assert.True(top.Form().Toolbar("Toolbar1", "btnDisp").HasScript("frame_left_up"));
		// The display button feeds frame_left_up, and posting that frame feeds frame_left_down.
		Assert.True(up.Submit().HasScript("frame_left_down"));
		// 显示: this year's quantity of each month; a click on the month lists its lines on the right
		var months = below.Form().Submit();
		// Each month's box is named DataList1$ctl plus the two-digit month plus $txtNow; it must
		// show 7 + 3.
		Assert.Equal(10m, decimal.Parse(months.Form()["DataList1$ctl" + DateTime.Today.Month.ToString("00") + "$txtNow"]));
		Assert.Contains("ShowMonth('" + DateTime.Today.Month + "')", months.Html);
		// The page the ShowMonth click would open is requested directly, with SetMonth set to
		// "month,item," URL-escaped.
		var right = b.Get(Dir + "forecastplan_right.aspx?SetMonth=" + Uri.EscapeDataString(DateTime.Today.Month + "," + item + ","));
		// Marks the grid row whose 预测编号 matches as clicked, with no Ctrl or Shift, and posts the
		// grid so the server records the pick. It then reposts the top frame so its toolbar
		// follows the pick. Both captured page variables are updated for later steps.
		Page Pick(int no)
		{
			var f = right.Form();
			f["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(right, "预测编号", no.ToString()).ToString();
			f["DataGridPro1_bCtrl"] = "false";
			f["DataGridPro1_bShift"] = "false";
			right = f.Submit();
			return top = top.Form().Submit();
		}

		// 修改 the picked line, 确定
		top = Pick(keep).Form().Toolbar("Toolbar1", "btnEdit");
		// Posting the right frame after btnEdit yields the edit form; INPUTDATA2 is the quantity.
		var edit = right.Form().Submit().Form();
		edit["INPUTDATA2"] = "12";
		top = top.Form().Toolbar("Toolbar2", "btnOK");
		// The save runs when the edit form is posted after btnOK's script.
		right = edit.Submit();
		Assert.Equal(12m, fx.Scalar<decimal>("SELECT 需求数量 FROM 计划管理_MRP预测 WHERE 预测编号 = @f", ("@f", keep.ToString())));
		// 删除 the other, confirmed
		Assert.True(Pick(gone).Form().Toolbar("Toolbar1", "btnDelete").HasScript("ForecastEvent=DeleteSelect"));
		Assert.True(b.Get(Dir + "forecastplan_top.aspx?ForecastEvent=DeleteSelect").HasScript("frame_right"));
		Assert.Contains("[计划管理_MRP预测]删除数据成功行数1", right.Form().Submit().Alerts);
		// Only the kept line remains for the item.
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 计划管理_MRP预测 WHERE 物料编号 = @p", ("@p", item)));
	}

	/// <summary>The report, and the selection formula the page computed, as the preview shows them.</summary>
	static string Preview(Page r, string report)
	{
		// Every print must land on the common preview page; its main frame's text holds the report
		// path and the selection formula.
		Assert.EndsWith("/CommonPage/Print/Default.htm", r.Url.AbsolutePath);
		var shown = r.Frame("main").Text;
		// the report engine gets the report's file on disk, not its web address
		Assert.Contains("/src/PlanManage/MrpManage/" + report, shown);
		return shown;
	}

	[Fact]
	public void Prints_hand_their_report_and_the_chosen_range_to_the_preview()
	{
		var b = fx.Login();
		Preview(Jobs.OpenEntry(b, Group, Dir + "exception.aspx").Frame("frame_main").Form().Toolbar("Toolbar1", "btnPrint"), "CrystalReport2.rpt");

		var f = Jobs.OpenEntry(b, Group, Dir + "print.aspx").Frame("frame_main").Form();
		f["txtStart"] = "F1";
		f["txtEnd"] = "F9";
		// The typed range bounds 预测单号 in the formula.
		Assert.Contains("{计划管理_供需展开.预测单号}>='F1' AND {计划管理_供需展开.预测单号}<='F9'", Preview(f.Toolbar("Toolbar1", "btnPrint"), "CrystalReport1.rpt"));

		// 打印未来供需 forwards to MpsPrint's page of the same name
		f = Jobs.OpenEntry(b, Group, Dir + "printfuture.aspx").Frame("frame_main").Form();
		f["txtStartPart"] = "P1";
		f["txtEndPart"] = "P9";
		var future = f.Toolbar("Toolbar1", "btnPrint").Frame("main").Text;
		// The path is built from the fixture's repository root, so the forward must reach
		// MpsPrint's own report file.
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/PlanManage/MpsPrint/CrystalReport5.rpt"), future);
		Assert.Contains("{计划管理_供需展开.物料编号} >= 'P1' and {计划管理_供需展开.物料编号} <= 'P9'", future);

		f = Jobs.OpenEntry(b, Group, Dir + "printold.aspx").Frame("frame_main").Form();
		// The single quote in the start value must come back doubled in the formula as 'A''1'.
		f["txtStart"] = "A'1";
		f["txtEnd"] = "Z9";
		Assert.Contains("{计划管理_供需展开.供需日期} < CurrentDate AND {计划管理_供需展开.物料编号}>='A''1' AND {计划管理_供需展开.物料编号}<='Z9'", Preview(f.Toolbar("Toolbar1", "btnPrint"), "CrystalReport4.rpt"));

		var plan = Jobs.OpenEntry(b, Group, Dir + "printplan.aspx").Frame("frame_main").Form();
		// Posting radio choice 2 first returns the form that carries the range fields.
		plan["RadioButtonList1"] = "2";
		f = plan.Submit().Form();
		f["txtStart"] = "A-1";
		f["txtEnd"] = "Z-9";
		f.Select("DropDownList1", "采购件");
		// Choosing 采购件 must add 类型 ='4' to the range clauses.
		Assert.Contains("{计划管理_供需主表.物料编号}>='A-1' AND {计划管理_供需主表.物料编号}<='Z-9' AND {计划管理_供需主表.类型} ='4'", Preview(f.Toolbar("Toolbar1", "btnPrint"), "CrystalReport3.rpt"));
	}

	[Fact]
	public void Print_new_plan_narrows_to_the_ticked_kinds_and_refuses_a_bad_date()
	{
		var page = Jobs.OpenEntry(fx.Login(), Group, Dir + "printnew.aspx").Frame("frame_main");
		var f = page.Form();
		// The first kind is unticked and CheckBox1 ticked; the formula below must then lack the 购制
		// 'M' clause and keep 'P' and the MPS件 'N' clause.
		f.Check("CheckBoxList1$0", false);
		f.Check("CheckBox1");
		// An impossible month must be refused with the alert; the refused page's form is then
		// reused with a valid date.
		f["txtDate"] = "2026-13-45";
		var refused = f.Toolbar("Toolbar1", "btnPrint");
		Assert.Contains("日期格式无效", refused.Alerts);
		f = refused.Form();
		f["txtDate"] = "2031-05-01";
		var shown = Preview(f.Toolbar("Toolbar1", "btnPrint"), "CrystalReport5.rpt");
		Assert.DoesNotContain("购制}='M'", shown);
		Assert.Contains("{物料档案_基本档案.购制}='P'", shown);
		Assert.True(shown.Contains("{计划管理_供需展开.MPS件}='N'") && shown.Contains("{计划管理_供需展开.供需日期}< CDate('2031-05-01')"), shown);
	}

	[Fact]
	public void Overdue_query_lists_the_items_late_orders_of_the_ticked_kinds()
	{
		string item = Code("MRO"), order = Code("MO").Substring(0, 9);
		SeedItem(item, "M");
		// Status '6' order of 8, due three days ago and unfinished; the run comes next so the
		// expansion includes it.
		fx.Execute("INSERT INTO 生产控制_已审订单 (生产订单号, 行号, 类型, 状态, 物料编号, 生产数量, 预开工日, 预完工日, 完工数量) VALUES (@o, 1, 'M', '6', @i, 8, @s, @e, 0)",
			("@o", order), ("@i", item), ("@s", DateTime.Today.AddDays(-9)), ("@e", DateTime.Today.AddDays(-3)));
		var b = fx.Login();
		RunMrp(b);
		var entry = Jobs.OpenEntry(b, Group, Dir + "queryold.aspx");
		// The query button must script queryold02. The item goes in TextBox1, then the caller's
		// extra changes are applied, then frame02 is posted.
		Page Query(Action<Form> fill)
		{
			var f = entry.Frame("frame02").Form();
			Assert.True(entry.Frame("frame01").Form().Toolbar("Toolbar1", "btnQuery").HasScript("queryold02"));
			f["TextBox1"] = item;
			fill(f);
			return f.Submit();
		}
		// With the default ticks the late order appears under the kind 生产订单.
		var all = Query(f => { });
		Assert.Contains(order, all.Text);
		Assert.Contains("生产订单", all.Text);
		// Unticking the third box (index 2) must drop the order, so that box covers production
		// orders.
		Assert.DoesNotContain(order, Query(f => f.Check("CheckBoxList1$2", false)).Text);
	}

	[Fact]
	public void Plan_query_shows_the_planned_lines_of_the_item_range_and_kind()
	{
		string parent = Code("MRQ");
		SeedItem(parent, "M");
		// Demand of 5 in fifteen days with nothing on hand, so the run plans the made item.
		fx.Execute("INSERT INTO 计划管理_MRP预测 (预测编号, 行号, 物料编号, 需求数量, 需求日期) VALUES (@f, 1, @p, 5, @d)", ("@f", Random.Shared.Next(100000, 999998).ToString()), ("@p", parent), ("@d", DateTime.Today.AddDays(15)));
		var b = fx.Login();
		RunMrp(b);
		var entry = Jobs.OpenEntry(b, Group, Dir + "queryplan.aspx");
		Page Query(string kind)
		{
			var r = entry.Frame("frame01").Form().Toolbar("Toolbar1", "btnQuery");
			// The button's script must open the queryplan04.aspx dialog; all scripts are shown on
			// failure.
			Assert.True(r.HasScript("queryplan04.aspx"), string.Join("\n", r.Scripts));
			var d = r.Get("queryplan04.aspx").Frame("frame_dialog").Form();
			// Radio choice 2 returns the form with the item range and kind list.
			d["RadioButtonList1"] = "2";
			var f = d.Submit().Form();
			f["txtStart"] = parent;
			f["txtEnd"] = parent;
			f.Select("DropDownList1", kind);
			// Confirm must close the dialog (Jobs.Returned) before frame02 is posted to list the
			// results.
			Assert.True(Jobs.Returned(f.Toolbar("Toolbar1", "btnConfirm")));
			return entry.Frame("frame02").Form().Submit();
		}
		Assert.Contains(parent, Query("自制件").Text);
		// The made item appears under 自制件 and not under 采购件.
		Assert.DoesNotContain(parent, Query("采购件").Text);
	}

	[Fact]
	public void Preparation_takes_the_released_forecast_then_low_level_codes_and_planned_orders_follow_the_bill()
	{
		string parent = Code("MRS"), child = Code("MRT");
		string forecast = Random.Shared.Next(100000, 999998).ToString();
		SeedItem(parent, "M", lead: 1);
		SeedItem(child, "P");
		fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量, 使用数量, 结构状态) VALUES (@p, @c, 2, 2, 'A')", ("@p", parent), ("@c", child));
		// Two forecasts of 7 each: the first with status '2', the next number with status '1'.
		foreach (var (no, state) in new[] { (forecast, "2"), ((int.Parse(forecast) + 1).ToString(), "1") })
			fx.Execute("INSERT INTO 计划管理_MRP预测 (预测编号, 行号, 物料编号, 需求数量, 需求日期, 状态) VALUES (@f, 1, @p, 7, @d, @s)",
				("@f", no), ("@p", parent), ("@d", DateTime.Today.AddDays(30)), ("@s", state));
		var b = fx.Login();

		var entry = Jobs.OpenEntry(b, Group, Dir + "setoutedit.aspx");
		var below = entry.Frame("frame_below").Form();
		var top = entry.Frame("frame_top").Form();
		top["txtStartID1"] = parent;
		top["txtEndID1"] = parent;
		// btnCarry scripts setoutedit_below, and posting that frame performs the carry.
		Assert.True(top.Toolbar("Toolbar1", "btnCarry").HasScript("setoutedit_below"));
		var carried = below.Submit();
		// Either there are no alerts or none reports a failure.
		Assert.True(carried.Alerts.Count == 0 || !carried.Alerts.Any(a => a.Contains("不成功")), string.Join(" | ", carried.Alerts));
		// only the released line (状态 2) is prepared
		Assert.Equal(7m, fx.Scalar<decimal>("SELECT SUM(需求数量) FROM 计划管理_MRP准备 WHERE 物料编号 = @p", ("@p", parent)));

		var llc = Jobs.OpenEntry(b, Group, Dir + "mrpcout_LLC.aspx");
		var rows = llc.Table("DataGrid1");
		// The low-level grid must show the parent-child pair with 1 in column 4.
		Assert.Contains(rows, r => r[0] == parent && r[1] == child && r[4] == "1");

		var count = Jobs.OpenEntry(b, Group, Dir + "mrpcount.aspx");
		var mid = count.Frame("frame_mid").Form();
		var down = count.Frame("frame_down").Form();
		// mrpcount runs as a chain: the top button scripts frame_mid, posting mid scripts
		// frame_down, and posting down imports the planned orders.
		Assert.True(count.Frame("frame_top").Form().Toolbar("Toolbar1", "btnCalculate").HasScript("mrpcount_mid"));
		Assert.True(mid.Submit().HasScript("mrpcount_down"));
		var done = down.Submit();
		Assert.True(done.Alerts.Contains("[计划管理_计划订单]导入数据成功\n"), string.Join(" | ", done.Alerts));
		// The child needs 7 parents × 2 = 14.
		Assert.Equal(14m, fx.Scalar<decimal>("SELECT SUM(需求数量) FROM 计划管理_计划订单 WHERE 物料编号 = @c", ("@c", child)));
	}

	[Fact]
	public void Planned_orders_follow_the_product_s_configuration_below_an_unconfigured_level()
	{
		// P (红色) -> C, a line of no configuration, 2 each -> G, a line for 红色 only, 3 each: 5 P need 30 G
		string p = Code("MRP"), c = Code("MRU"), g = Code("MRG"), forecast = Random.Shared.Next(100000, 999998).ToString();
		SeedItem(p, "M");
		SeedItem(c, "M");
		SeedItem(g, "P");
		foreach (var (parent, child, qty, config) in new[] { (p, c, 2, ""), (c, g, 3, "红色") })
			fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量, 使用数量, 结构状态, 产品配制) VALUES (@p, @c, @q, @q, 'A', @f)", ("@p", parent), ("@c", child), ("@q", qty), ("@f", config));
		fx.Execute("INSERT INTO 计划管理_MRP预测 (预测编号, 行号, 物料编号, 产品配制, 需求数量, 需求日期, 状态) VALUES (@f, 1, @p, N'红色', 5, @d, '2')", ("@f", forecast), ("@p", p), ("@d", DateTime.Today.AddDays(30)));
		// The preparation row is written directly, in the form setoutedit would leave it, so the
		// calculation runs without that page.
		fx.Execute("INSERT INTO 计划管理_MRP准备 (准备编号, 行号, 需求来源, 物料编号, 需求数量, 需求日期, 备注, 产品配制) VALUES (@f, 1, @f, @p, 5, @d, N'预测', N'红色')", ("@f", forecast), ("@p", p), ("@d", DateTime.Today.AddDays(30)));

		var count = Jobs.OpenEntry(fx.Login(), Group, Dir + "mrpcount.aspx");
		var mid = count.Frame("frame_mid").Form();
		var down = count.Frame("frame_down").Form();
		// The returned pages are not checked here; only the final import alert and quantity are.
		count.Frame("frame_top").Form().Toolbar("Toolbar1", "btnCalculate");
		mid.Submit();
		Assert.Contains("[计划管理_计划订单]导入数据成功\n", down.Submit().Alerts);
		// 5 P × 2 C × 3 G = 30 G.
		Assert.Equal(30m, fx.Scalar<decimal>("SELECT SUM(需求数量) FROM 计划管理_计划订单 WHERE 物料编号 = @g", ("@g", g)));
	}

	[Fact]
	public void Plan_edit_adds_an_MRP_line_that_the_requirements_query_lists()
	{
		string item = Code("MRE");
		// 增加 on an empty table: a blank line to fill in
		fx.Execute("DELETE FROM 计划管理_物料需求计划");
		var entry = Jobs.OpenEntry(fx.Login(), Group, Dir + "planedit.aspx");
		var grid = entry.Frame("frame_down");
		// the grid's script writes the view it opens in (ROP) into txtClientHidden; MRP is ticked first
		Assert.True(grid.Form().Has("txtClientHidden") && grid.HasScript("document.all.txtClientHidden.value =\"ROP\""));
		var radio = entry.Frame("frame_top").Form();
		radio.Check("rdlSet", true, "MRP");
		// Posting the radio back with MRP returns script reloading frame_down, and posting the
		// grid switches it.
		var switched = radio.PostBack("rdlSet");
		Assert.True(switched.HasScript("frame_down"));
		var down = grid.Form().Submit().Form();
		var top = switched.Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(top.HasScript("frame_down"));
		var add = down.Submit().Form();
		// The add grid holds exactly one blank line.
		Assert.Equal(1, add.Fields.Count(f => f.Key == "ADDDATA0"));
		add["ADDDATA0"] = item;
		add["ADDDATA1"] = DateTime.Today.AddDays(5).ToString("yyyy-MM-dd");
		// ADDDATA1 is the due date and ADDDATA6 the net requirement.
		add["ADDDATA6"] = "9";
		Assert.True(top.Form().Toolbar("Toolbar2", "btnSaveAdd").HasScript("frame_down"));
		var saved = add.Submit();
		Assert.False(saved.Alerts.Any(a => a.Contains("不成功")), string.Join(" | ", saved.Alerts));
		// The stored 净需求 must be the 9 typed.
		Assert.Equal(9m, fx.Scalar<decimal>("SELECT SUM(净需求) FROM 计划管理_物料需求计划 WHERE 物料编号 = @n", ("@n", item)));

		var query = Jobs.OpenEntry(entry.Browser, Group, Dir + "mrpquery.aspx");
		var result = query.Frame("frame_down").Form();
		var q = query.Frame("frame_top").Form();
		q["txtStartID"] = item;
		q["txtEndID"] = item;
		Assert.True(q.Toolbar("Toolbar1", "btnDisp").HasScript("frame_down"));
		var rows = result.Submit().Table("DataGridPro1_theDataGrid");
		// The requirements query lists the new item in column 0.
		Assert.Contains(rows, r => r[0] == item);
	}

	[Fact]
	public void Plan_edit_opened_again_in_one_login_lists_each_row_once_in_the_view_its_radio_shows()
	{
		string rop = Code("MRO"), mrp = Code("MRP");
		// One ROP row and one MRP row, each counted by item in the grid.
		fx.Execute("INSERT INTO 计划管理_重订货计划 (物料编号, 需求数量, 需求日期) VALUES (@n, 6, @d)", ("@n", rop), ("@d", DateTime.Today.AddDays(5)));
		fx.Execute("INSERT INTO 计划管理_物料需求计划 (物料编号, 需求日期, 净需求) VALUES (@n, @d, 7)", ("@n", mrp), ("@d", DateTime.Today.AddDays(5)));
		var b = fx.Login();
		// Counts grid rows whose first cell is the item, skipping empty rows.
		int Rows(Page grid, string item) => grid.Table("DataGridPro1_theDataGrid").Count(r => r.Length > 0 && r[0] == item);
		// Opens the entry again in the same login. The radio must be back on ROP and the ROP row
		// listed exactly once, however the earlier visit left the view.
		Page Reopen()
		{
			var entry = Jobs.OpenEntry(b, Group, Dir + "planedit.aspx");
			Assert.Equal("ROP", entry.Frame("frame_top").Form()["rdlSet"]);
			var grid = entry.Frame("frame_down");
			Assert.True(grid.Status == 200 && !grid.Html.Contains("Server Error"), grid.Text);
			Assert.Equal(1, Rows(grid, rop));
			return entry;
		}
		// the MRP view from the radio, then 计划修改 opened again
		var entry = Reopen();
		var down = entry.Frame("frame_down").Form();
		var radio = entry.Frame("frame_top").Form();
		radio.Check("rdlSet", true, "MRP");
		Assert.True(radio.PostBack("rdlSet").HasScript("frame_down"));
		// After the switch the MRP row is listed once.
		Assert.Equal(1, Rows(down.Submit(), mrp));
		// 增加 and 取消 in the ROP view, then opened again
		entry = Reopen();
		down = entry.Frame("frame_down").Form();
		var top = entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		down = down.Submit().Form();
		// The add is cancelled, so nothing is saved, and the ROP row must still show once.
		top.Form().Toolbar("Toolbar2", "btnCancelAdd");
		Assert.Equal(1, Rows(down.Submit(), rop));
		// A last reopen after the cancelled add must still pass the same checks.
		Reopen();
	}

	[Fact]
	public void Result_future_and_new_plan_queries_show_the_runs_lines_of_the_item()
	{
		// due inside the lead time: the planned order's release date is past
		string item = Code("MRR");
		// Bought, 2 on hand, lead 6; demand of 8 due in two days gives a release date four days
		// before today.
		SeedItem(item, "P", onHand: 2, lead: 6);
		fx.Execute("INSERT INTO 计划管理_MRP预测 (预测编号, 行号, 物料编号, 需求数量, 需求日期) VALUES (@f, 1, @p, 8, @d)", ("@f", Random.Shared.Next(100000, 999998).ToString()), ("@p", item), ("@d", DateTime.Today.AddDays(2)));
		// an open purchase line of 5 (day 10) and an open sales line of 3 (day 15), for 未来供需查询
		string po = Code("PO"), so = Code("SO"), customer = Code("MC");
		// Purchase line of 5, nothing received or in inspection, due on day 10 into W1.
		fx.Execute("INSERT INTO 采购进货_订单子表 (采购订单号, 采购订单行号, 分类行号, 物料编号, 状态, 数量, 验收数量, 在检数量, 到货数量, 收料仓库, 预交日期) VALUES (@o, 1, 1, @n, 'AP', 5, 0, 0, 0, 'W1', @d)", ("@o", po), ("@n", item), ("@d", DateTime.Today.AddDays(10)));
		fx.Execute("INSERT INTO 基础信息_客户档案 (客户编号, 客户名称, 客户简称) VALUES (@c, N'未来供需客户', N'供需客户')", ("@c", customer));
		fx.Execute("INSERT INTO 销售订单_订单主表 (销售订单号, 状态, 客户编号, 预出仓库) VALUES (@o, 'OP', @c, 'W2')", ("@o", so), ("@c", customer));
		// Sales line of 3 with nothing shipped or returned, due on day 15 from W2.
		fx.Execute("INSERT INTO 销售订单_订单子表 (销售订单号, 行号, 分类行号, 物料编号, 数量, 库存数量, 退货数量, 累计发货数量, 预发日期) VALUES (@o, 1, 1, @n, 3, 0, 0, 0, @d)", ("@o", so), ("@n", item), ("@d", DateTime.Today.AddDays(15)));
		// and an approved production order (类型 M, as the order pages write it), due on day 20
		string mo = Code("MO").Substring(0, 9);
		// Production order of 4, nothing finished, due on day 20 into W3.
		fx.Execute("INSERT INTO 生产控制_已审订单 (生产订单号, 行号, 类型, 状态, 物料编号, 生产数量, 完工数量, 预开工日, 预完工日, 预入仓库) VALUES (@o, 1, 'M', '1', @n, 4, 0, @s, @d, 'W3')", ("@o", mo), ("@n", item), ("@s", DateTime.Today), ("@d", DateTime.Today.AddDays(20)));
		var b = fx.Login();
		RunMrp(b);

		// MRP结果查询: the item range from its dialog, then the item's row
		var entry = Jobs.OpenEntry(b, Group, Dir + "query.aspx");
		var list = entry.Frame("frame02").Form();
		var lines = entry.Frame("frame03").Form();
		var r = entry.Frame("frame01").Form().Toolbar("Toolbar1", "btnQuery");
		// The query button must open the query04.aspx dialog.
		Assert.True(r.HasScript("query04.aspx"), string.Join("\n", r.Scripts));
		var d = r.Get("query04.aspx").Frame("frame_dialog").Form();
		d["RadioButtonList1"] = "2";
		var f = d.Submit().Form();
		f["txtStart"] = item;
		f["txtEnd"] = item;
		Assert.True(Jobs.Returned(f.Toolbar("Toolbar1", "btnConfirm")));
		var listed = list.Submit();
		// Jobs.RowIndex finds the item's row by the 物料编号 column; −1 fails the next check.
		int row = Jobs.RowIndex(listed, "物料编号", item);
		Assert.True(row >= 0, listed.Text);
		var pick = listed.Form();
		pick["DataGridPro2_iMouseClickedRowIndex"] = row.ToString();
		pick["DataGridPro2_bCtrl"] = "false";
		pick["DataGridPro2_bShift"] = "false";
		// Picking the row in DataGridPro2 scripts frame03, which is then posted to show the item.
		Assert.True(pick.Submit().HasScript("frame03"));
		var shown = lines.Submit();
		Assert.False(shown.Html.Contains("Exception"), shown.Text);
		Assert.Equal(item, shown.Form()["TextBox1"]);
		// Only the integer part of txtNow is compared; the item's 2 on hand.
		Assert.Equal("2", shown.Form()["txtNow"].Split('.')[0]);

		// 未来供需查询: the item's data, then its open orders by date with the running balance (no stock: 0 + 5 - 3)
		entry = Jobs.OpenEntry(b, Group, Dir + "queryfuture.aspx");
		f = entry.Frame("frame02").Form();
		Assert.True(entry.Frame("frame01").Form().Toolbar("Toolbar1", "btnQuery").HasScript("queryfuture02"));
		f["txtID"] = item;
		shown = f.Submit();
		Assert.False(shown.Html.Contains("Exception"), shown.Text);
		Assert.Equal("采购", shown.Form()["txtType"]);
		// For the purchase and sales rows only: customer, kind, order number, warehouse, quantity
		// and running balance.
		var future = shown.Table("DataGridPro1_theDataGrid").Where(l => l.Length > 8 && (l[3] == po || l[3] == so)).Select(l => string.Join(",", l[1], l[2], l[3], l[5], l[7], l[8])).ToList();
		// The balance runs 0 + 5 = 5 after the purchase, then 5 − 3 = 2 after the sale; the
		// purchase row has no customer.
		Assert.Equal(new[] { ",审核采购," + po + ",W1,5,5", "未来供需客户,客户销售订单," + so + ",W2,3,2" }, future);
		// The production order is listed with its warehouse W3; its balance is not checked.
		Assert.Contains(shown.Table("DataGridPro1_theDataGrid"), l => l.Length > 5 && l[2] == "审核生产订单" && l[3] == mo && l[5] == "W3");

		// 新计划查询: the item, its planned order overdue for release
		entry = Jobs.OpenEntry(b, Group, Dir + "querynew.aspx");
		f = entry.Frame("frame02").Form();
		Assert.True(entry.Frame("frame01").Form().Toolbar("Toolbar1", "btnQuery").HasScript("querynew02"));
		f["txtStart"] = item;
		f["txtEnd"] = item;
		shown = f.Submit();
		// The planned order overdue for release lists the item; on failure the alerts are shown
		// with the text.
		Assert.True(shown.Text.Contains(item), string.Join(" | ", shown.Alerts) + shown.Text);
	}

	[Fact]
	public void Future_query_counts_an_approved_order_by_what_is_still_to_come_in()
	{
		// an approved order of 5 with 2 finished, as the MRP run leaves it in 计划管理_供需展开: 3 to come in
		string item = Code("MRQ"), mo = Code("MQ").Substring(0, 9);
		SeedItem(item, "M");
		// Order of 5 with 2 finished.
		fx.Execute("INSERT INTO 生产控制_已审订单 (生产订单号, 行号, 类型, 状态, 物料编号, 生产数量, 完工数量, 预开工日, 预完工日, 预入仓库) VALUES (@o, 1, 'M', '1', @n, 5, 2, @d, @d, 'W3')", ("@o", mo), ("@n", item), ("@d", DateTime.Today.AddDays(5)));
		// The expansion row carries 5 as 令单原量 and 3 as 令单余量, the remainder to come in.
		fx.Execute("INSERT INTO 计划管理_供需展开 (物料编号, 审核单号, 审核行号, 供需日期, 令单形态, 令单原量, 令单余量) VALUES (@n, @o, 1, @d, '0', 5, 3)", ("@n", item), ("@o", mo), ("@d", DateTime.Today.AddDays(5)));
		var entry = Jobs.OpenEntry(fx.Login(), Group, Dir + "queryfuture.aspx");
		var f = entry.Frame("frame02").Form();
		Assert.True(entry.Frame("frame01").Form().Toolbar("Toolbar1", "btnQuery").HasScript("queryfuture02"));
		f["txtID"] = item;
		var row = f.Submit().Table("DataGridPro1_theDataGrid").Single(l => l.Length > 8 && l[3] == mo);
		// The grid shows the 5 and then 3 twice, each with four decimal places.
		Assert.Equal("审核生产订单,5.0000,3.0000,3.0000", string.Join(",", row[2], row[6], row[7], row[8]));
	}

	[Fact]
	public void Future_query_takes_a_sales_order_line_as_the_order_page_writes_it()
	{
		// 销售订单录入 writes no 库存数量 or 退货数量 (nothing shipped or returned yet): the whole line is open
		string item = Code("MRL"), so = Code("SL"), customer = Code("MC");
		SeedItem(item, "M");
		fx.Execute("INSERT INTO 基础信息_客户档案 (客户编号, 客户名称, 客户简称) VALUES (@c, N'订单页客户', N'订单页')", ("@c", customer));
		fx.Execute("INSERT INTO 销售订单_订单主表 (销售订单号, 状态, 客户编号, 预出仓库) VALUES (@o, 'NA', @c, 'W2')", ("@o", so), ("@c", customer));
		// Header and line both have status 'NA' and no 库存数量 or 退货数量 column is written.
		fx.Execute("INSERT INTO 销售订单_订单子表 (销售订单号, 行号, 分类行号, 客户编号, 物料编号, 数量, 销售单位, 预出仓库, 状态) VALUES (@o, 1, 1, @c, @n, 6, N'件', 'W2', 'NA')", ("@o", so), ("@c", customer), ("@n", item));
		// Expansion row with 令单形态 '7' and 6 as both original and remaining quantity.
		fx.Execute("INSERT INTO 计划管理_供需展开 (物料编号, 预测单号, 预测行号, 审核单号, 审核行号, 供需日期, 令单形态, 令单原量, 令单余量) VALUES (@n, @o, 1, '*********', 0, @d, '7', 6, 6)", ("@n", item), ("@o", so), ("@d", DateTime.Today.AddDays(5)));
		var entry = Jobs.OpenEntry(fx.Login(), Group, Dir + "queryfuture.aspx");
		var f = entry.Frame("frame02").Form();
		Assert.True(entry.Frame("frame01").Form().Toolbar("Toolbar1", "btnQuery").HasScript("queryfuture02"));
		f["txtID"] = item;
		var shown = f.Submit();
		Assert.False(shown.Html.Contains("Exception"), shown.Text);
		var row = shown.Table("DataGridPro1_theDataGrid").Single(l => l.Length > 8 && l[3] == so);
		// The line must show its quantity 6 in both columns, without decimals, and the page must
		// raise no exception.
		Assert.Equal("客户销售订单,6,6", string.Join(",", row[2], row[6], row[7]));
	}
}
