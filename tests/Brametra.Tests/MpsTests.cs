/*
 * Drives the MPS planning pages through a logged-in session and checks both what the frames render
 * and what the database holds afterwards. Each test seeds its own items under random codes from
 * Code and SeedItem, so its rows stay apart from those of other tests sharing the fixture. It then
 * follows the frame chain the pages use: a toolbar click in one frame returns a script naming the
 * next frame, which the test submits itself. HasScript on those replies stands in for the
 * browser's frame-to-frame navigation, and SQL through fx confirms what was saved.
 */
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// PlanManage/MpsManage (主生产计划) and PlanManage/MpsCount (MPS需求展开): every entry opens from its menu
/// group with the frames its code addresses; and 打印计划 hands its report and range to the preview.
/// </summary>
[Collection("brametra")]
public class MpsTests
{
	/// <summary>
	/// Shared through the "brametra" collection, so xunit runs these tests one at a time against
	/// one fixture instance; it supplies Login, Execute, Scalar and RepoRoot.
	/// </summary>
	readonly BrametraFixture fx;
	public MpsTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Appends the first eight hex digits of a new GUID, upper-cased, so Code("MQ") gives "MQ" plus
	/// eight characters, ten in all; some callers cut the result shorter with Substring.
	/// </summary>
	static string Code(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();

	/// <summary>An item planned by <paramref name="method"/> whose planner is admin's employee 001.</summary>
	void SeedItem(string no, string method, string type = null, DateTime? lastRun = null)
	{
		// Basic record: stocked ('R'), made ('M'), planner 001. A null type is sent as
		// DBNull.Value, because ADO.NET needs DBNull rather than null to write SQL NULL.
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制, 计划员, 物料分类) VALUES (@n, N'MPS件', '', 'R', 'M', N'001', @t)", ("@n", no), ("@t", (object)type ?? DBNull.Value));
		// Control record with demand fence 2, planning fence 4, order quantity between 1 and 1000
		// in steps of 1, and no lead time; later tests read 1000 as the mark of an item a save did
		// not touch.
		fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 计划方法, 使用状态, 消耗算法, 超过时界算法, 上次MPS计算时间, 需求时界, 计划时界, 最小订货量, 最大订货量, 订货基数, MRP提前期) VALUES (@n, @m, 1, N'取最大值', N'取预测值', @d, 2, 4, 1, 1000, 1, 0)", ("@n", no), ("@m", method), ("@d", (object)lastRun ?? DBNull.Value));
		// Safety stock and on-hand both start at zero, so any plan figure comes only from the
		// demand a test seeds.
		fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 物料单位, 安全库存, 现有数量) VALUES (@n, N'件', 0, 0)", ("@n", no));
	}

	/// <summary>
	/// Each case gives the menu group, the entry path and a comma-separated list of the frames to
	/// load; an empty list checks the entry page alone.
	/// </summary>
	[Theory]
	[InlineData("主生产计划", "PlanManage/MpsManage/parameter.aspx", "frame_top,frame_left,frame_right")]
	[InlineData("主生产计划", "PlanManage/MpsManage/batch.aspx", "frame_top,frame_left,frame_right")]
	[InlineData("主生产计划", "PlanManage/MpsManage/mpscount.aspx", "frame_top,frame_disp,frame_hidden")]
	[InlineData("主生产计划", "PlanManage/MpsManage/mpsmenu.aspx", "mps_top,mps_left,mps_middle,mps_right")]
	[InlineData("主生产计划", "PlanManage/MpsManage/mpsedit.aspx", "edit_top,edit_left,edit_right")]
	[InlineData("主生产计划", "PlanManage/MpsManage/MpsAgree.aspx", "frame_top,frame_main")]
	[InlineData("主生产计划", "PlanManage/MpsManage/mpsplan.aspx", "plan_top,plan_left,plan_right")]
	[InlineData("主生产计划", "PlanManage/MpsManage/mpsquery.aspx", "frame_top,frame_left,frame_right")]
	[InlineData("主生产计划", "PlanManage/MpsManage/mpssyntheticplan.aspx", "")]
	[InlineData("MPS需求展开", "PlanManage/MpsCount/countdemand.aspx", "")]
	[InlineData("MPS需求展开", "PlanManage/MpsCount/querydemand.aspx", "frame01,frame02,frame03")]
	[InlineData("MPS需求展开", "PlanManage/MpsCount/queryplan.aspx", "frame01,frame02,frame03")]
	[InlineData("MPS需求展开", "PlanManage/MpsCount/printdemand.aspx", "frame_main")]
	[InlineData("MPS需求展开", "PlanManage/MpsCount/printplan.aspx", "frame_main")]
	public void Entry_opens_from_the_menu_with_its_frames(string group, string entry, string frames)
	{
		var page = Jobs.OpenEntry(fx.Login(), group, entry);
		Assert.DoesNotContain("Server Error", page.Html);
		// RemoveEmptyEntries turns "" into no names, so frameless entries skip the loop.
		foreach (var name in frames.Split(',', StringSplitOptions.RemoveEmptyEntries))
		{
			var f = page.Frame(name);
			// A frame passes only with status 200 and no ASP.NET error page in its HTML; on
			// failure the message carries the frame's name and HTML.
			Assert.True(f.Status == 200 && !f.Html.Contains("Server Error"), name + ": " + f.Html);
		}
	}

	[Fact]
	public void Print_plan_hands_the_item_range_and_plan_type_to_the_preview()
	{
		var form = Jobs.OpenEntry(fx.Login(), "MPS需求展开", "PlanManage/MpsCount/printplan.aspx").Frame("frame_main");
		var f = form.Form();
		f["RadioButtonList1"] = "料品";
		form = f.Submit();
		Assert.Equal("起始  物料编号:", form.TextById("Label1"));
		f = form.Form();
		f["txtStart"] = "A-1";
		f["txtEnd"] = "Z-9";
		// The plan type 委外件 appears in the selection formula below as 类型 '6'.
		f.Select("DropDownList1", "委外件");
		// The confirm button answers with the shared print preview page rather than a script.
		var preview = f.Toolbar("Toolbar1", "btnConfirm");
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		// The report is named by an absolute path, so the expected value is built from the
		// fixture's repository root.
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/PlanManage/MpsCount/CrystalReport2.rpt"), shown);
		// The preview receives the whole record-selection formula: the item range joined by "and"
		// with the plan-type condition.
		Assert.Contains("({计划管理_供需主表.物料编号}>='A-1' and {计划管理_供需主表.物料编号}<='Z-9') and ( {计划管理_供需主表.类型}='6')", shown);
	}

	[Fact]
	public void Edit_plan_lists_the_exception_items_first_then_every_mps_item()
	{
		// Three items: a plain MPS item, an MPS item that gets an exception report, and an MRP
		// item that must never be listed.
		string mps = Code("MQ"), odd = Code("MX"), mrp = Code("MR");
		SeedItem(mps, "MPS");
		SeedItem(odd, "MPS");
		SeedItem(mrp, "MRP");
		fx.Execute("INSERT INTO 计划管理_例外报告 (物料编号, 例外说明) VALUES (@n, N'供应晚于需求')", ("@n", odd));

		var entry = Jobs.OpenEntry(fx.Login(), "主生产计划", "PlanManage/MpsManage/mpsedit.aspx");
		// On first load the right frame lists only items with exception reports, so the plain MPS
		// item is absent.
		var right = entry.Frame("edit_right");
		Assert.Contains(odd, right.Text);
		Assert.DoesNotContain(mps, right.Text);

		// Submitting the right frame's form again switches to the full list of MPS items, which
		// still leaves out the MRP item.
		var all = right.Form().Submit();
		Assert.Contains(odd, all.Text);
		Assert.Contains(mps, all.Text);
		Assert.DoesNotContain(mrp, all.Text);

		// a picked item enables 工作单, which opens the item's MPS bill
		var rf = all.Form();
		// A grid click is simulated through the grid's hidden fields: the clicked row index, found
		// by item number, with Ctrl and Shift released.
		rf["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(all, "物料编号", mps).ToString();
		rf["DataGridPro1_bCtrl"] = "false";
		rf["DataGridPro1_bShift"] = "false";
		// A script naming mpsedit_top shows the pick was accepted and the top frame should reload
		// with 工作单 enabled.
		Assert.True(rf.Submit().HasScript("mpsedit_top"));
		// The top frame is resubmitted first so its toolbar reflects the pick; only then is
		// btnBill pressed.
		var bill = entry.Frame("edit_top").Form().Submit().Form().Toolbar("Toolbar1", "btnBill");
		Assert.True(bill.HasScript("mpsbill.aspx"), string.Join("\n", bill.Scripts));
		var frames = bill.Get("mpsbill.aspx");
		foreach (var name in new[] { "bill_top", "bill_title", "bill_up", "bill_mid", "bill_down" })
		{
			var f = frames.Frame(name);
			// Each bill frame must load and must not raise the alert that no item number arrived.
			Assert.True(f.Status == 200 && !f.Html.Contains("Server Error") && !f.HasScript("没有得到物料编号"), name + ": " + f.Text);
		}
	}

	[Fact]
	public void Edit_plan_opens_the_work_sheet_of_the_typed_item()
	{
		// the typed item sorts after another, so the whole list's first row is not it
		string a = Code("MV"), z = a + "Z";
		SeedItem(a, "MPS");
		SeedItem(z, "MPS");
		var entry = Jobs.OpenEntry(fx.Login(), "主生产计划", "PlanManage/MpsManage/mpsedit.aspx");
		var right = entry.Frame("edit_right").Form();
		var left = entry.Frame("edit_left").Form();
		left["txtID"] = z;
		// Posting back txtID answers with a script that reloads edit_right, which the test then
		// submits itself.
		Assert.True(left.PostBack("txtID").HasScript("edit_right"));
		var listed = right.Submit();
		// After filtering, the typed item is the first row, so clicking row 0 picks it.
		Assert.Equal(0, Jobs.RowIndex(listed, "物料编号", z));
		var rf = listed.Form();
		rf["DataGridPro1_iMouseClickedRowIndex"] = "0";
		rf["DataGridPro1_bCtrl"] = "false";
		rf["DataGridPro1_bShift"] = "false";
		Assert.True(rf.Submit().HasScript("mpsedit_top"));
		var bill = entry.Frame("edit_top").Form().Submit().Form().Toolbar("Toolbar1", "btnBill");
		// The bill's own item box must hold z, which proves the sheet follows the picked row and
		// not the first row of the full list.
		Assert.Equal(z, bill.Get("mpsbill.aspx").Frame("bill_up").Form()["txtID"]);
	}

	[Fact]
	public void Work_sheet_counts_the_item_s_released_work_orders_as_planned_receipts()
	{
		string item = Code("MR");
		SeedItem(item, "MPS");
		// One released work order (status '3') of 25, finishing two weeks out, is the only supply
		// seeded for the item.
		fx.Execute("INSERT INTO 生产控制_车间任务 (物料编号, 状态, 计划开工日期, 计划生产数量, 计划完工日期) VALUES (@n, '3', @s, 25, @e)", ("@n", item), ("@s", DateTime.Today), ("@e", DateTime.Today.AddDays(14)));
		var entry = Jobs.OpenEntry(fx.Login(), "主生产计划", "PlanManage/MpsManage/mpsedit.aspx");
		var left = entry.Frame("edit_left").Form();
		left["txtID"] = item;
		Assert.True(left.PostBack("txtID").HasScript("edit_right"));
		var listed = entry.Frame("edit_right").Form().Submit();
		var rf = listed.Form();
		rf["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(listed, "物料编号", item).ToString();
		rf["DataGridPro1_bCtrl"] = "false";
		rf["DataGridPro1_bShift"] = "false";
		Assert.True(rf.Submit().HasScript("mpsedit_top"));
		var down = entry.Frame("edit_top").Form().Submit().Form().Toolbar("Toolbar1", "btnBill").Get("mpsbill.aspx").Frame("bill_down");
		// Sums every weekly plan box in bill_down; a total of 25 means the order appears exactly
		// once across the weeks.
		var plans = down.Form().Fields.Where(f => f.Key.EndsWith("txtPlan")).Select(f => decimal.Parse(f.Value)).ToList();
		Assert.Equal(25m, plans.Sum());
	}

	[Fact]
	public void Work_sheet_saves_its_own_item_after_another_item_s_sheet_was_opened()
	{
		string a = Code("MK"), z = Code("MK");
		SeedItem(a, "MPS");
		SeedItem(z, "MPS");
		var entry = Jobs.OpenEntry(fx.Login(), "主生产计划", "PlanManage/MpsManage/mpsedit.aspx");
		// Repeats the whole path for one item (filter, pick, reload top, open the bill) and
		// returns the sheet's bill_up frame.
		Page Sheet(string item)
		{
			var left = entry.Frame("edit_left").Form();
			left["txtID"] = item;
			Assert.True(left.PostBack("txtID").HasScript("edit_right"));
			var listed = entry.Frame("edit_right").Form().Submit();
			var rf = listed.Form();
			rf["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(listed, "物料编号", item).ToString();
			rf["DataGridPro1_bCtrl"] = "false";
			rf["DataGridPro1_bShift"] = "false";
			Assert.True(rf.Submit().HasScript("mpsedit_top"));
			return entry.Frame("edit_top").Form().Submit().Form().Toolbar("Toolbar1", "btnBill").Get("mpsbill.aspx").Frame("bill_up");
		}
		// The first sheet's form is kept unsubmitted while the second item's sheet is opened.
		var first = Sheet(a).Form();
		// Opening the second sheet must show the second item, confirming both sheets were really
		// opened.
		Assert.Equal(z, Sheet(z).Form()["txtID"]);
		first["txtMax"] = "600";
		// Saving the form from the first sheet must come back, and save, under its own item rather
		// than the one opened last.
		Assert.Equal(a, first.Submit().Form()["txtID"]);
		Assert.Equal(600m, fx.Scalar<decimal>("SELECT 最大订货量 FROM 物料档案_控制档案 WHERE 物料编号 = @n", ("@n", a)));
		// The second item keeps its seeded maximum of 1000, so the save reached one item only.
		Assert.Equal(1000m, fx.Scalar<decimal>("SELECT 最大订货量 FROM 物料档案_控制档案 WHERE 物料编号 = @n", ("@n", z)));
	}

	[Fact]
	public void Item_parameters_are_saved_for_the_picked_item_and_a_planning_fence_inside_the_demand_fence_is_refused()
	{
		string a = Code("MP"), z = Code("MP");
		SeedItem(a, "MPS");
		SeedItem(z, "MPS");
		var entry = Jobs.OpenEntry(fx.Login(), "主生产计划", "PlanManage/MpsManage/parameter.aspx");
		var left = entry.Frame("frame_left");
		// The item is found in the left grid by number; a negative index means it was not listed,
		// and the message shows the grid text.
		int row = Jobs.RowIndex(left, "物料编号", z);
		Assert.True(row >= 0, left.Text);
		var lf = left.Form();
		lf["DataGridPro1_iMouseClickedRowIndex"] = row.ToString();
		lf["DataGridPro1_bCtrl"] = "false";
		lf["DataGridPro1_bShift"] = "false";
		// A script naming parameter_right shows the pick was taken, and the right frame is then
		// reloaded to show that item.
		Assert.True(lf.Submit().HasScript("parameter_right"));
		var right = entry.Frame("frame_right").Form().Submit();
		Assert.Equal(z, right.Form()["txtID"]);

		// Each save clicks btnSave first, whose script targets the right frame, then submits that
		// frame with the changes; right is replaced by the reply, so the next save starts from
		// what the page returned.
		Page Save(Action<Form> fill)
		{
			Assert.True(entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnSave").HasScript("parameter_right"));
			var f = right.Form();
			fill(f);
			return right = f.Submit();
		}
		// Planning fence 2 with demand fence 4 puts the planning fence inside the demand fence, so
		// the save is refused and the seeded maximum of 1000 stays.
		var refused = Save(f => { f["txtMax"] = "100"; f["txtMin"] = "10"; f["txtBase"] = "5"; f["txtPre"] = "3"; f["txtNeed"] = "4"; f["txtPlan"] = "2"; f["txtSafe"] = "7"; });
		Assert.True(refused.HasScript("输入值为空或无效,重新输入"), string.Join("\n", refused.Scripts));
		Assert.Equal(1000m, fx.Scalar<decimal>("SELECT 最大订货量 FROM 物料档案_控制档案 WHERE 物料编号 = @n", ("@n", z)));

		// Only the planning fence and the selections are changed; the other values typed into the
		// refused form are still there and are saved with it.
		Save(f => { f["txtPlan"] = "8"; f.Select("ddlUse", "反推法"); f.Select("ddlOver", "与消耗算法相同"); f.Check("chkSafe"); });
		// 100 comes from the refused attempt's txtMax, carried over in the form the refusal
		// returned.
		Assert.Equal(100m, fx.Scalar<decimal>("SELECT 最大订货量 FROM 物料档案_控制档案 WHERE 物料编号 = @n", ("@n", z)));
		Assert.Equal(8, fx.Scalar<int>("SELECT 计划时界 FROM 物料档案_控制档案 WHERE 物料编号 = @n", ("@n", z)));
		Assert.Equal("反推法", fx.Scalar<string>("SELECT 消耗算法 FROM 物料档案_控制档案 WHERE 物料编号 = @n", ("@n", z)));
		// With chkSafe checked, the safety stock of 7 is written to the quantity record, not the
		// control record.
		Assert.Equal(7m, fx.Scalar<decimal>("SELECT 安全库存 FROM 物料档案_数量档案 WHERE 物料编号 = @n", ("@n", z)));
		Assert.Equal(1000m, fx.Scalar<decimal>("SELECT 最大订货量 FROM 物料档案_控制档案 WHERE 物料编号 = @n", ("@n", a)));
	}

	[Fact]
	public void Batch_parameters_reach_the_items_of_the_range_category_and_run_date_and_an_empty_range_is_refused()
	{
		// Shares one category between all three items; the type code is cut to six characters. a
		// and b are swapped into ordinal order so the range runs from low to high.
		string type = Code("T").Substring(0, 6), a = Code("MB"), b = Code("MB"), other = Code("MB");
		if (string.CompareOrdinal(a, b) > 0)
			(a, b) = (b, a);
		var run = new DateTime(2026, 3, 1);
		SeedItem(a, "MPS", type, run);
		SeedItem(b, "MPS", type, run);
		// The third item shares the category but has a later run date, so the date criterion keeps
		// it out even if its random code falls inside the range.
		SeedItem(other, "MPS", type, run.AddDays(7));
		var entry = Jobs.OpenEntry(fx.Login(), "主生产计划", "PlanManage/MpsManage/batch.aspx");
		var left = entry.Frame("frame_left");
		// The run-date list is filled from the items' stored run dates, so the seeded year must be
		// among its options.
		Assert.Contains("2026", string.Join(",", left.Form().Options("ddlDate").Select(o => o.Text)));

		Page Save(Action<Form> fill)
		{
			Assert.True(entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnSave").HasScript("batch_left"));
			var f = left.Form();
			fill(f);
			return left = f.Submit();
		}
		// Saving with nothing filled is refused with the alert that the item number must not be
		// empty.
		Assert.True(Save(f => { }).HasScript("物料编号不可为空"));
		// A valid filter answers with a script that opens the parameter frame for the matching
		// items.
		var ok = Save(f => { f["txtStartId"] = a; f["txtEndId"] = b; f["txtType"] = type; f["txtDate"] = "2026-03-01"; });
		Assert.True(ok.HasScript("batch_right"), string.Join("\n", ok.Scripts));

		var right = entry.Frame("frame_right").Form();
		// The right frame is filled and submitted directly, since the left frame's reply has
		// already targeted it.
		foreach (var (k, v) in new[] { ("txtMax", "500"), ("txtMin", "50"), ("txtBase", "10"), ("txtPre", "2"), ("txtNeed", "3"), ("txtPlan", "6"), ("txtSafe", "4") })
			right[k] = v;
		right.Select("ddlUse", "反推前查");
		right.Submit();
		foreach (var item in new[] { a, b })
		{
			Assert.Equal(500m, fx.Scalar<decimal>("SELECT 最大订货量 FROM 物料档案_控制档案 WHERE 物料编号 = @n", ("@n", item)));
			Assert.Equal("反推前查", fx.Scalar<string>("SELECT 消耗算法 FROM 物料档案_控制档案 WHERE 物料编号 = @n", ("@n", item)));
		}
		// The item left out by run date keeps its seeded maximum.
		Assert.Equal(1000m, fx.Scalar<decimal>("SELECT 最大订货量 FROM 物料档案_控制档案 WHERE 物料编号 = @n", ("@n", other)));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Mps_calculation_plans_the_forecast_weeks_of_every_mps_item(bool nextYear)
	{
		string item = Code("MC");
		SeedItem(item, "MPS");
		// no demand fence: from the first week on the larger of forecast and orders (取最大值) is the gross demand
		fx.Execute("UPDATE 物料档案_控制档案 SET 需求时界 = 0 WHERE 物料编号 = @n", ("@n", item));
		// the run reads every MPS item's planning data and quantity record, which 物料档案 makes with each item (it
		// stops on the first item without them); other modules' tests seed bare MPS items, so those get them here
		fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 安全库存, 现有数量) SELECT 物料编号, 0, 0 FROM 物料档案_控制档案 c WHERE 计划方法 = 'MPS' AND NOT EXISTS (SELECT * FROM 物料档案_数量档案 q WHERE q.物料编号 = c.物料编号)");
		// Replaces NULL stock figures with 0 for every MPS item in the database, not just the
		// seeded one.
		fx.Execute("UPDATE 物料档案_数量档案 SET 安全库存 = COALESCE(安全库存, 0), 现有数量 = COALESCE(现有数量, 0) WHERE 物料编号 IN (SELECT 物料编号 FROM 物料档案_控制档案 WHERE 计划方法 = 'MPS')");
		// Gives every MPS item usable control values, and resets unknown 消耗算法 or 超过时界算法 to the
		// defaults the seeded item uses.
		fx.Execute(@"UPDATE 物料档案_控制档案 SET 需求时界 = COALESCE(需求时界, 0), 计划时界 = COALESCE(计划时界, 0), 最小订货量 = COALESCE(最小订货量, 1),
			最大订货量 = COALESCE(最大订货量, 1000), 订货基数 = COALESCE(订货基数, 1), MRP提前期 = COALESCE(MRP提前期, 0),
			消耗算法 = CASE WHEN 消耗算法 IN (N'取最大值', N'反推法', N'反推前查') THEN 消耗算法 ELSE N'取最大值' END,
			超过时界算法 = CASE WHEN 超过时界算法 IN (N'取预测值', N'与消耗算法相同') THEN 超过时界算法 ELSE N'取预测值' END
			WHERE 计划方法 = 'MPS'");
		// Takes the next Monday after today: (DayOfWeek + 6) % 7 counts days since Monday, so a
		// Wednesday gives 2 and 7 − 2 = 5 days ahead; on a Monday it gives 7, never today.
		var monday = DateTime.Today.AddDays(7 - ((int)DateTime.Today.DayOfWeek + 6) % 7);
		// the 52 weeks run into next year: a forecast of next year's first week counts as well
		if (nextYear)
		{
			// Takes the first Monday of next year: (8 − DayOfWeek of 1 January) % 7 is 0 when that
			// day is a Monday, 1 when a Sunday, 6 when a Tuesday.
			monday = new DateTime(DateTime.Today.Year + 1, 1, 1).AddDays((8 - (int)new DateTime(DateTime.Today.Year + 1, 1, 1).DayOfWeek) % 7);
			// in the first days of January no week of next year is inside the run yet
			if (monday > DateTime.Today.AddDays(51 * 7))
				return;
		}
		// The only demand is a forecast of 40 on that Monday.
		fx.Execute("INSERT INTO 计划管理_MPS预测 (物料编号, 需求数量, 需求日期) VALUES (@n, 40, @d)", ("@n", item), ("@d", monday));
		var entry = Jobs.OpenEntry(fx.Login(), "主生产计划", "PlanManage/MpsManage/mpscount.aspx");
		// The recalculation runs as a chain: the top button targets the display frame, the display
		// frame targets the hidden frame, and the hidden frame does the work.
		Assert.True(entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnReCulculate").HasScript("mpscount_display"));
		var shown = entry.Frame("frame_disp").Form().Submit();
		Assert.True(shown.HasScript("mpscount_hidden"), shown.Html);
		var done = entry.Frame("frame_hidden").Form().Submit();
		Assert.True(done.HasScript("重计算成功"), string.Join("\n", done.Scripts));
		// Resubmitting the display frame shows the success text the hidden frame left behind.
		Assert.Equal("重计算成功！", shown.Form().Submit().TextById("lblDisp"));
		// With no orders, the larger of forecast and orders is the forecast itself, so the gross
		// demand over all weeks is 40.
		Assert.Equal(40m, fx.Scalar<decimal>("SELECT SUM(毛需求量) FROM 计划管理_主生产计划 WHERE 物料编号 = @n", ("@n", item)));
		// The run stamps the item with today's date as its last MPS run.
		Assert.Equal(DateTime.Today, fx.Scalar<DateTime>("SELECT 上次MPS计算时间 FROM 物料档案_控制档案 WHERE 物料编号 = @n", ("@n", item)));
	}

	[Fact]
	public void Approval_marks_the_checked_plan_weeks_confirmed_and_the_others_open()
	{
		string item = Code("MA");
		SeedItem(item, "MPS");
		var week = new DateTime(2030, 6, 3);
		foreach (var d in new[] { week, week.AddDays(7) })
			fx.Execute("INSERT INTO 计划管理_主生产计划 (物料编号, 需求日期, 毛需求量, MPS计划, 状态) VALUES (@n, @d, 10, 10, N'2')", ("@n", item), ("@d", d));
		var entry = Jobs.OpenEntry(fx.Login(), "主生产计划", "PlanManage/MpsManage/MpsAgree.aspx");
		var main = entry.Frame("frame_main");
		// Keeps the table rows whose second cell is exactly the item number, skipping rows too
		// short to have one.
		var rows = main.Document.QuerySelectorAll("tr").Where(tr => tr.Children.Length > 2 && tr.Children[1].TextContent.Trim() == item).ToList();
		Assert.Equal(2, rows.Count);
		var f = main.Form();
		// Only the first week's checkbox is ticked; the second is left clear.
		f.Check(rows[0].QuerySelector("input[type=checkbox]").GetAttribute("name"));
		// The top save button targets the main frame, and the form is then submitted with the
		// ticks.
		Assert.True(entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnSave").HasScript("mpsagree_main"));
		Assert.True(f.Submit().HasScript("修改数据库成功"));
		Assert.Equal("2", fx.Scalar<string>("SELECT 状态 FROM 计划管理_主生产计划 WHERE 物料编号 = @n AND 需求日期 = @d", ("@n", item), ("@d", week)));
		// After the save the ticked week stays '2' and the unticked week becomes '1', so every
		// listed row is rewritten from its checkbox.
		Assert.Equal("1", fx.Scalar<string>("SELECT 状态 FROM 计划管理_主生产计划 WHERE 物料编号 = @n AND 需求日期 = @d", ("@n", item), ("@d", week.AddDays(7))));
	}

	[Fact]
	public void Query_lists_the_plan_weeks_of_the_item_and_date_range_and_refuses_an_empty_range()
	{
		string item = Code("MS");
		SeedItem(item, "MPS");
		var week = new DateTime(2030, 9, 2);
		foreach (var d in new[] { week, week.AddDays(7), week.AddDays(35) })
			fx.Execute("INSERT INTO 计划管理_主生产计划 (物料编号, 需求日期, 毛需求量, MPS计划, 状态) VALUES (@n, @d, 10, 25, N'1')", ("@n", item), ("@d", d));
		var entry = Jobs.OpenEntry(fx.Login(), "主生产计划", "PlanManage/MpsManage/mpsquery.aspx");
		var top = entry.Frame("frame_top");
		var left = entry.Frame("frame_left");

		Page Query(Action<Form> fill)
		{
			Assert.True(top.Form().Toolbar("Toolbar1", "btnQuery").HasScript("mpsquery_left"));
			var f = left.Form();
			fill(f);
			return left = f.Submit();
		}
		// Querying with empty fields is refused with the alert that the content must not be empty.
		Assert.True(Query(f => { }).HasScript("内容不可为空"));
		var ok = Query(f => { f["txtStartID"] = item; f["txtEndID"] = item; f["txtDateStart"] = "2030-09-01"; f["txtDateEnd"] = "2030-09-30"; });
		Assert.True(ok.HasScript("mpsquery_right"), string.Join("\n", ok.Scripts));
		var right = entry.Frame("frame_right").Form().Submit();
		var rows = right.Document.QuerySelectorAll("tr").Where(tr => tr.TextContent.Contains(item)).ToList();
		// Rows are counted by whether they contain the item number; two means the week outside the
		// range was dropped.
		Assert.Equal(2, rows.Count);
	}

	[Fact]
	public void Plan_view_narrows_by_item_and_a_picked_item_opens_the_order_confirmation()
	{
		string item = Code("MV");
		SeedItem(item, "MPS");
		// the view lists the items whose plan runs short (预计可用量 < 0) between the demand and planning fences (2 and 4 weeks)
		fx.Execute("INSERT INTO 计划管理_主生产计划 (物料编号, 需求日期, 毛需求量, 预计可用量, 状态) VALUES (@n, @d, 10, -5, N'1')", ("@n", item), ("@d", DateTime.Today.AddDays(21)));
		var entry = Jobs.OpenEntry(fx.Login(), "主生产计划", "PlanManage/MpsManage/mpsplan.aspx");
		var top = entry.Frame("plan_top");
		var lf = entry.Frame("plan_left").Form();
		lf["txtMaterID"] = item;
		// Submitting the item filter answers with a script that reloads the right frame, which the
		// test then loads itself.
		Assert.True(lf.Submit().HasScript("mpsplan_right"));
		var right = entry.Frame("plan_right").Form().Submit();
		int row = Jobs.RowIndex(right, "物料编号", item);
		Assert.True(row >= 0, right.Text);
		var rf = right.Form();
		rf["DataGridPro1_iMouseClickedRowIndex"] = row.ToString();
		rf["DataGridPro1_bCtrl"] = "false";
		rf["DataGridPro1_bShift"] = "false";
		Assert.True(rf.Submit().HasScript("mpsplan_top"));
		// The top frame is resubmitted so it sees the pick before btnWorkMenu opens mpsmenu.aspx.
		var opened = top.Form().Submit().Form().Toolbar("Toolbar1", "btnWorkMenu");
		Assert.True(opened.HasScript("mpsmenu.aspx"), string.Join("\n", opened.Scripts));
		var menu = opened.Get("mpsmenu.aspx");
		var frames = new Dictionary<string, Page>();
		foreach (var name in new[] { "mps_top", "mps_left", "mps_middle", "mps_right" })
		{
			var f = frames[name] = menu.Frame(name);
			Assert.True(f.Status == 200 && !f.Html.Contains("Server Error") && !f.HasScript("没有得到物料编号"), name + ": " + f.Text);
		}

		// ReCulculate with "abc" in next week's forecast: the page's own check refuses it, nothing is saved
		var bad = frames["mps_middle"].Form();
		// This box in the middle frame's list holds next week's forecast.
		bad["model_dltNumber$ctl27$dl_txtMpsF"] = "abc";
		Assert.True(frames["mps_top"].Form().Toolbar("Toolbar1", "btnReCulculate").HasScript("mps_left"));
		// The save order is top button, then left frame, then middle frame; each reply names the
		// next frame.
		Assert.True(frames["mps_left"].Form().Submit().HasScript("mps_middle"));
		var refused = bad.Submit();
		Assert.True(refused.Status == 200 && refused.Alerts.Contains("输入数值为空或不是数值型"), refused.Text);
		// The refused entry leaves no forecast row for the item.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 计划管理_MPS预测 WHERE 物料编号 = @n", ("@n", item)));

		// ReCulculate with next week's forecast typed in (the others left as they show): the left frame saves
		// the parameters, the middle one the weekly forecast, and shows it again
		var week = refused.Form();
		week["model_dltNumber$ctl27$dl_txtMpsF"] = "12";
		Assert.True(frames["mps_top"].Form().Toolbar("Toolbar1", "btnReCulculate").HasScript("mps_left"));
		Assert.True(frames["mps_left"].Form().Submit().HasScript("mps_middle"));
		var saved = week.Submit();
		Assert.True(saved.Status == 200 && !saved.Alerts.Contains("输入数值为空或不是数值型"), saved.Text);
		// The page redisplays the saved value; decimal.Parse accepts it whatever trailing zeros it
		// is shown with.
		Assert.Equal(12m, decimal.Parse(saved.Form()["model_dltNumber$ctl27$dl_txtMpsF"]));
		// Gives the Monday of next week: 7 − DayOfWeek + 1 days, so a Wednesday (3) gives 5 days
		// and a Saturday (6) gives 2.
		var monday = DateTime.Today.AddDays(7 - (int)DateTime.Today.DayOfWeek + 1);
		Assert.Equal(12m, fx.Scalar<decimal>("SELECT 需求数量 FROM 计划管理_MPS预测 WHERE 物料编号 = @n AND 需求日期 = @d", ("@n", item), ("@d", monday)));
	}

	[Fact]
	public void Demand_query_lists_the_sales_orders_of_the_range_chosen_in_its_dialog()
	{
		string item = Code("MD"), a = Code("S"), b = Code("S"), c = Code("S");
		// The three order numbers are sorted ordinally so the dialog's range can take the first
		// two and leave out the third.
		var nos = new[] { a, b, c }.OrderBy(x => x, StringComparer.Ordinal).ToArray();
		SeedItem(item, "MPS");
		fx.Execute("UPDATE 物料档案_控制档案 SET 需求运算 = 'Y' WHERE 物料编号 = @n", ("@n", item));
		foreach (var no in nos)
			fx.Execute("INSERT INTO 计划管理_供需展开 (物料编号, 预测单号, 预测行号, 供需日期, 令单形态, 净需求量) VALUES (@n, @o, 1, @d, '1', 5)", ("@n", item), ("@o", no), ("@d", DateTime.Today.AddDays(10)));
		var entry = Jobs.OpenEntry(fx.Login(), "MPS需求展开", "PlanManage/MpsCount/querydemand.aspx");
		var opened = entry.Frame("frame01").Form().Toolbar("Toolbar1", "btnQuery");
		Assert.True(opened.HasScript("querydemand04.aspx"), string.Join("\n", opened.Scripts));
		// The query button opens a dialog page whose form sits in frame_dialog.
		var dialog = opened.Get("querydemand04.aspx").Frame("frame_dialog");
		var f = dialog.Form();
		f["txtStart"] = nos[0];
		f["txtEnd"] = nos[1];
		// Returned confirms the dialog closed with a value, as the browser would hand it back to
		// the opener.
		Assert.True(Jobs.Returned(f.Toolbar("Toolbar1", "btnConfirm")));
		// The list frame is then reloaded to pick up the chosen range, and its reply points on to
		// querydemand03.
		var list = entry.Frame("frame02").Form().Submit();
		Assert.True(list.HasScript("querydemand03"));
		Assert.Contains(nos[0], list.Text);
		Assert.Contains(nos[1], list.Text);
		Assert.DoesNotContain(nos[2], list.Text);
	}

	[Fact]
	public void Demand_explosion_turns_an_open_sales_order_of_an_mps_item_into_a_plan_line()
	{
		// the planning parameters (MpsParameter's job) and this year's working days
		fx.Execute("IF NOT EXISTS (SELECT * FROM 计划管理_计划参数 WHERE 关键字 = '1') INSERT INTO 计划管理_计划参数 (关键字, 上次计划, 冻结天数, 截止天数, 截止日期, 预测版本, 编码) VALUES ('1', 0, 0, 365, @d, '1', '')", ("@d", DateTime.Today.AddYears(1)));
		fx.Execute("IF NOT EXISTS (SELECT * FROM 计划管理_排程参数 WHERE 关键字 = '2') INSERT INTO 计划管理_排程参数 (关键字, 上次计划) VALUES ('2', 0)");
		// Marks the next 60 days as working days, skipping dates already in the factory calendar.
		for (var d = DateTime.Today; d < DateTime.Today.AddDays(60); d = d.AddDays(1))
			fx.Execute("IF NOT EXISTS (SELECT * FROM 基础信息_工厂日历 WHERE 公历日期 = @d) INSERT INTO 基础信息_工厂日历 (公历日期, 是否休息) VALUES (@d, 0)", ("@d", d));
		string item = Code("ME"), order = Code("SO").Substring(0, 9);
		SeedItem(item, "MPS");
		fx.Execute("UPDATE 物料档案_控制档案 SET 需求运算 = 'Y' WHERE 物料编号 = @n", ("@n", item));
		// One open sales order line of 30, nothing shipped, due in 20 days.
		fx.Execute("INSERT INTO 销售订单_订单子表 (销售订单号, 行号, 物料编号, 数量, 累计发货数量, 预发日期) VALUES (@o, 1, @n, 30, 0, @d)", ("@o", order), ("@n", item), ("@d", DateTime.Today.AddDays(20)));

		var page = Jobs.OpenEntry(fx.Login(), "MPS需求展开", "PlanManage/MpsCount/countdemand.aspx");
		// The end of the range is filled in when the page opens, so the explosion can run without
		// typing one.
		Assert.NotEqual("", page.Form()["txtEnd"]);
		var done = page.Form().Toolbar("Toolbar1", "btnCalculate");
		Assert.True(done.HasScript("展开完毕"), string.Join("\n", done.Scripts));
		// With no supply, the full 30 becomes the suggested plan quantity, and every line for the
		// item has type '0'.
		Assert.Equal(30m, fx.Scalar<decimal>("SELECT SUM(建议计划量) FROM 计划管理_供需主表 WHERE 物料编号 = @n", ("@n", item)));
		Assert.Equal("0", fx.Scalar<string>("SELECT MAX(类型) FROM 计划管理_供需主表 WHERE 物料编号 = @n", ("@n", item)));
	}

	[Fact]
	public void Demand_explosion_nets_the_open_orders_and_plans_the_shortfall_only()
	{
		fx.Execute("IF NOT EXISTS (SELECT * FROM 计划管理_计划参数 WHERE 关键字 = '1') INSERT INTO 计划管理_计划参数 (关键字, 上次计划, 冻结天数, 截止天数, 截止日期, 预测版本, 编码) VALUES ('1', 0, 0, 365, @d, '1', '')", ("@d", DateTime.Today.AddYears(1)));
		fx.Execute("IF NOT EXISTS (SELECT * FROM 计划管理_排程参数 WHERE 关键字 = '2') INSERT INTO 计划管理_排程参数 (关键字, 上次计划) VALUES ('2', 0)");
		// 30 ordered; an approved production order of 5 and a purchase line of 4 open: 21 to plan
		string item = Code("MN"), order = Code("SO").Substring(0, 9), made = Code("MO").Substring(0, 9), bought = Code("PO").Substring(0, 9);
		SeedItem(item, "MPS");
		fx.Execute("UPDATE 物料档案_控制档案 SET 需求运算 = 'Y' WHERE 物料编号 = @n", ("@n", item));
		fx.Execute("INSERT INTO 销售订单_订单子表 (销售订单号, 行号, 物料编号, 数量, 累计发货数量, 预发日期) VALUES (@o, 1, @n, 30, 0, @d)", ("@o", order), ("@n", item), ("@d", DateTime.Today.AddDays(20)));
		// Approved (状态 '1') made order, none finished, due in 5 days.
		fx.Execute("INSERT INTO 生产控制_已审订单 (生产订单号, 行号, 物料编号, 类型, 状态, 生产数量, 完工数量, 预完工日) VALUES (@o, 1, @n, 'M', '1', 5, 0, @d)", ("@o", made), ("@n", item), ("@d", DateTime.Today.AddDays(5)));
		// Purchase line with status 'AP', nothing received, due in 10 days.
		fx.Execute("INSERT INTO 采购进货_订单子表 (采购订单号, 采购订单行号, 物料编号, 状态, 数量, 到货数量, 预交日期) VALUES (@o, 1, @n, 'AP', 4, 0, @d)", ("@o", bought), ("@n", item), ("@d", DateTime.Today.AddDays(10)));

		Assert.True(Jobs.OpenEntry(fx.Login(), "MPS需求展开", "PlanManage/MpsCount/countdemand.aspx").Form().Toolbar("Toolbar1", "btnCalculate").HasScript("展开完毕"));
		Assert.Equal(21m, fx.Scalar<decimal>("SELECT SUM(建议计划量) FROM 计划管理_供需主表 WHERE 物料编号 = @n", ("@n", item)));
	}

	[Fact]
	public void Demand_explosion_gives_the_demand_and_promise_queries_the_sales_order_as_demand()
	{
		fx.Execute("IF NOT EXISTS (SELECT * FROM 计划管理_计划参数 WHERE 关键字 = '1') INSERT INTO 计划管理_计划参数 (关键字, 上次计划, 冻结天数, 截止天数, 截止日期, 预测版本, 编码) VALUES ('1', 0, 0, 365, @d, '1', '')", ("@d", DateTime.Today.AddYears(1)));
		fx.Execute("IF NOT EXISTS (SELECT * FROM 计划管理_排程参数 WHERE 关键字 = '2') INSERT INTO 计划管理_排程参数 (关键字, 上次计划) VALUES ('2', 0)");
		string item = Code("MA"), order = Code("SO").Substring(0, 9), made = Code("MO").Substring(0, 9), bucket = Code("TB");
		SeedItem(item, "MPS");
		fx.Execute("UPDATE 物料档案_控制档案 SET 需求运算 = 'Y' WHERE 物料编号 = @n", ("@n", item));
		fx.Execute("INSERT INTO 销售订单_订单子表 (销售订单号, 行号, 物料编号, 数量, 累计发货数量, 预发日期) VALUES (@o, 1, @n, 30, 0, @d)", ("@o", order), ("@n", item), ("@d", DateTime.Today.AddDays(20)));
		fx.Execute("INSERT INTO 生产控制_已审订单 (生产订单号, 行号, 物料编号, 类型, 状态, 生产数量, 完工数量, 预完工日) VALUES (@o, 1, @n, 'M', '1', 5, 0, @d)", ("@o", made), ("@n", item), ("@d", DateTime.Today.AddDays(5)));
		var b = fx.Login();
		Assert.True(Jobs.OpenEntry(b, "MPS需求展开", "PlanManage/MpsCount/countdemand.aspx").Form().Toolbar("Toolbar1", "btnCalculate").HasScript("展开完毕"));

		// 需求查询 of the order: a customer order, on the demand side
		var entry = Jobs.OpenEntry(b, "MPS需求展开", "PlanManage/MpsCount/querydemand.aspx");
		// The Job holds the entry page and frame03 as its top frame, where SelectRow shows the
		// detail of the chosen row.
		var job = new Job { Entry = entry, Top = entry.Frame("frame03") };
		var f = entry.Frame("frame01").Form().Toolbar("Toolbar1", "btnQuery").Get("querydemand04.aspx").Frame("frame_dialog").Form();
		f["txtStart"] = order;
		f["txtEnd"] = order;
		Assert.True(Jobs.Returned(f.Toolbar("Toolbar1", "btnConfirm")));
		job.Main = entry.Frame("frame02").Form().Submit();
		// Selecting the order's row fills frame03, whose line for the order is checked next.
		Jobs.SelectRow(job, "销售订单号", order);
		var line = job.Top.Document.QuerySelectorAll("tr").Single(tr => tr.TextContent.Contains(order)).TextContent;
		// The order must be shown as a customer order on the demand side.
		Assert.True(line.Contains("客户订单") && line.Contains("需求"), line);

		// 可承诺量查询 in two 30-day periods: the order's 30 against the 5 on order
		fx.Execute("INSERT INTO 计划管理_时格主表 (时格编号, 说明) VALUES (@t, N'两个三十日')", ("@t", bucket));
		for (int l = 1; l <= 2; l++)
			fx.Execute("INSERT INTO 计划管理_时格子表 (时格编号, 行号, 类型, 日数) VALUES (@t, @l, '6', 30)", ("@t", bucket), ("@l", l));
		var atp = Jobs.OpenEntry(b, "计划打印查询", "PlanManage/MpsPrint/queryhow.aspx");
		var af = atp.Frame("frame02").Form();
		af["txtPart"] = item;
		af["txtTbcode"] = bucket;
		var form = af.Submit();
		// The calculate click is made for its effect on the session; the query form is then
		// resubmitted and the result frame loaded.
		atp.Frame("frame01").Form().Toolbar("Toolbar1", "btnCalculate");
		form.Form().Submit();
		// Expects 30 of demand, 5 on order, 0 and then −25 (5 − 30) in that order; the optional
		// ".0+" groups allow decimal formatting such as 30.00.
		Assert.Matches(@"30(\.0+)?\s*5(\.0+)?\s*0(\.0+)?\s*-25", atp.Frame("frame03").Form().Submit().Text);
	}

	[Fact]
	public void Query_prints_its_grid_through_the_page_s_print_function()
	{
		var entry = Jobs.OpenEntry(fx.Login(), "主生产计划", "PlanManage/MpsManage/mpsquery.aspx");
		var right = entry.Frame("frame_right");
		// The print button targets the right frame, whose reply must both call Print with the plan
		// table and define that function.
		Assert.True(entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnPrint").HasScript("mpsquery_right"));
		var printed = right.Form().Submit();
		Assert.True(printed.HasScript("Print(\"计划管理_主生产计划\");"), string.Join("\n", printed.Scripts));
		Assert.True(printed.HasScript("function Print(sTableName)"));
	}

	[Fact]
	public void Plan_query_lists_the_sales_orders_with_plan_lines_in_the_range_chosen_in_its_dialog()
	{
		string item = Code("MQ");
		var nos = new[] { Code("P"), Code("P"), Code("P") }.OrderBy(x => x, StringComparer.Ordinal).ToArray();
		SeedItem(item, "MPS");
		foreach (var no in nos)
			fx.Execute("INSERT INTO 计划管理_供需主表 (预测单号, 预测行号, 物料编号, 类型, 建议计划量, 供需日期) VALUES (@o, 1, @n, '0', 8, @d)", ("@o", no), ("@n", item), ("@d", DateTime.Today.AddDays(10)));
		var entry = Jobs.OpenEntry(fx.Login(), "MPS需求展开", "PlanManage/MpsCount/queryplan.aspx");
		var opened = entry.Frame("frame01").Form().Toolbar("Toolbar1", "btnQuery");
		Assert.True(opened.HasScript("queryplan04.aspx"), string.Join("\n", opened.Scripts));
		var f = opened.Get("queryplan04.aspx").Frame("frame_dialog").Form();
		// The dialog's range runs from the second number to the third, so the first must drop out.
		f["TextBox1"] = nos[1];
		f["TextBox2"] = nos[2];
		Assert.True(Jobs.Returned(f.Toolbar("Toolbar1", "btnConfirm")));
		var list = entry.Frame("frame02").Form().Submit();
		Assert.DoesNotContain(nos[0], list.Text);
		Assert.Contains(nos[1], list.Text);
		Assert.Contains(nos[2], list.Text);
	}

	[Fact]
	public void Print_demand_hands_the_order_range_to_the_preview()
	{
		var f = Jobs.OpenEntry(fx.Login(), "MPS需求展开", "PlanManage/MpsCount/printdemand.aspx").Frame("frame_main").Form();
		f["txtStart"] = "SO-A";
		f["txtEnd"] = "SO-K";
		var preview = f.Toolbar("Toolbar1", "btnConfirm");
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		// The demand report is named by an absolute path under the repository root.
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/PlanManage/MpsCount/CrystalReport1.rpt"), shown);
		// The order range is appended to the preview's formula with a leading " and ".
		Assert.Contains(" and ({计划管理_供需展开.预测单号}>='SO-A' and {计划管理_供需展开.预测单号}<='SO-K')", shown);
	}

	[Fact]
	public void Edit_plan_lists_the_items_got_as_chosen_under_purchase()
	{
		// 购制 in the left frame: 采购 lists the bought MPS item, not the made one; the item box's double-click
		// calls a function the page defines
		string made = Code("MW"), bought = Code("MW");
		SeedItem(made, "MPS");
		SeedItem(bought, "MPS");
		// Switching the second item to 'P' makes it bought while the first stays made.
		fx.Execute("UPDATE 物料档案_基本档案 SET 购制 = 'P' WHERE 物料编号 = @n", ("@n", bought));
		var entry = Jobs.OpenEntry(fx.Login(), "主生产计划", "PlanManage/MpsManage/mpsedit.aspx");
		var right = entry.Frame("edit_right").Form();
		var left = entry.Frame("edit_left");
		// The left frame must define txtdblclick, the handler its item box calls on a
		// double-click.
		Assert.True(left.HasScript("function txtdblclick()"), left.Html);
		var f = left.Form();
		f.Select("ddlPurchase", "采购");
		// Changing the 购制 list posts back and answers with a script that reloads the right frame.
		Assert.True(f.PostBack("ddlPurchase").HasScript("edit_right"));
		var listed = right.Submit();
		Assert.Contains(bought, listed.Text);
		// Only the bought item is listed; the made one is filtered out.
		Assert.DoesNotContain(made, listed.Text);
	}
}
