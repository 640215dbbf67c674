/*
 * Drives the 主计划参数 and 产品预测 pages: saving the planning parameters, the lead-time calculation,
 * averaging forecasts into child forecasts, forecast entry with close and revert, time fences,
 * item time fences, family structures, time grids and two queries. Most tests use fixed MPT-
 * codes, clear their own rows before seeding and create items through Item, which skips items
 * already present, so reruns against the same database still hold. Edit pages follow one order: a
 * button is pressed on the top frame, often fetched straight by its URL, and then the edit frame's
 * form is posted and its reply checked.
 */
using System.Data;
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// PlanManage/MpsParameter and MpsSource (主计划参数, 产品预测): planning parameters, lead-time calculation
/// and the child forecasts of product forecasts. Each test makes its own items (codes MPT-...).
/// </summary>
[Collection("brametra")]
public class MpsSourceTests
{
	/// <summary>
	/// Shared collection fixture giving logins and direct SQL access.
	/// </summary>
	readonly BrametraFixture fx;
	public MpsSourceTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Creates the basic, control and quantity records of an item once; an existing item is left as
	/// it is, so a changed lead time or method in a later call has no effect.
	/// </summary>
	void Item(string no, string name, string make, int lead, string method)
	{
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", no)) > 0)
			return;
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 购制) VALUES (@n, @m, '', @p)", ("@n", no), ("@m", name), ("@p", make));
		fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 使用状态, MRP提前期, 计划方法) VALUES (@n, 1, @l, @c)", ("@n", no), ("@l", lead), ("@c", method));
		// every item 物料档案 makes has its quantity record (MPS计算 reads each MPS item's on-hand quantity)
		fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 物料单位, 安全库存, 现有数量) VALUES (@n, N'件', 0, 0)", ("@n", no));
	}

	[Fact]
	public void Parameters_save_a_version_and_time_fence_and_refuse_an_empty_one()
	{
		fx.Execute("INSERT INTO 计划管理_时栅主表 (时栅编号, 说明) VALUES ('MPT-TF', '测试时栅')");
		var b = fx.Login();
		var page = Jobs.OpenEntry(b, "主计划参数", "PlanManage/MpsParameter/parameter.aspx").Frame("frame01");
		var f = page.Form("parameter01");
		f["txtVersion"] = "";
		// An empty forecast version is refused with an alert containing 不可为空.
		Assert.Contains("不可为空", f.Toolbar("Toolbar1", "btnSave").Alerts);

		// The parameter frame is fetched again by URL to get a fresh form for the valid save.
		f = b.Get("PlanManage/MpsParameter/parameter01.aspx").Form("parameter01");
		f["txtVersion"] = "MPT-V2";
		f["txtTfcode"] = "MPT-TF";
		var r = f.Toolbar("Toolbar1", "btnSave");
		Assert.Contains(r.Alerts, a => a.StartsWith("受影响的行数"));
		Assert.Equal("MPT-TF", fx.Scalar<string>("SELECT 时栅编号 FROM 计划管理_计划参数 WHERE 关键字 = '1'").Trim());
		// Restores version V1 and clears the time fence, the defaults the forecast-entry test
		// expects when it reads V1.
		fx.Execute("UPDATE 计划管理_计划参数 SET 预测版本 = 'V1', 时栅编号 = '' WHERE 关键字 = '1'");
	}

	[Fact]
	public void Lead_time_calculation_keeps_the_longest_cumulative_lead_time()
	{
		// Chain A (5 days) → B (7) → C (30), cumulatively 5 + 7 + 30 = 42 days.
		Item("MPT-A", "总成", "M", 5, "MPS");
		Item("MPT-B", "部件", "M", 7, "MRP");
		Item("MPT-C", "零件", "P", 30, "MRP");
		// Clears every MPT- structure first so only the chain built below links these items.
		fx.Execute("DELETE FROM 产品结构_结构文件 WHERE 父项编号 LIKE 'MPT-%'");
		fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量) VALUES ('MPT-A', 'MPT-B', 1)");
		fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量) VALUES ('MPT-B', 'MPT-C', 2)");
		var b = fx.Login();
		var frames = Jobs.OpenEntry(b, "产品预测", "PlanManage/MpsSource/date.aspx");
		frames.Frame("frame01").Form("date01").Toolbar("Toolbar1", "btnCalculate");
		var wait = frames.Frame("frame02");
		// Polls the waiting frame up to 30 times every 500 ms, about 15 seconds, until an alert
		// appears.
		for (int i = 0; i < 30 && wait.Alerts.Count == 0; i++)
		{
			Thread.Sleep(500);
			wait = wait.Form("date02").Submit();
		}
		Assert.Contains("数据处理成功", wait.Alerts);
		var p = fx.Query("SELECT 最长提前期, 物料编号 FROM 计划管理_计划参数 WHERE 关键字 = '1'").Rows[0];
		// At least 42, because other items in the shared database may have a longer chain.
		Assert.True(Convert.ToInt32(p["最长提前期"]) >= 42);
	}

	[Fact]
	public void Average_makes_child_forecasts_of_a_family_and_drops_closed_lines()
	{
		Item("MPT-F", "品种", "C", 0, "MPS");
		Item("MPT-F1", "品种甲", "M", 0, "MPS");
		Item("MPT-F2", "品种乙", "M", 0, "MPS");
		Item("MPT-G", "单品", "M", 0, "MPS");
		fx.Execute("DELETE FROM 计划管理_品种结构 WHERE 品种编号 = 'MPT-F'");
		// Family MPT-F splits into MPT-F1 (60) and MPT-F2 (40).
		fx.Execute("INSERT INTO 计划管理_品种结构 (品种编号, 子项编号, 行号, 计划比例) VALUES ('MPT-F', 'MPT-F1', 1, 60)");
		fx.Execute("INSERT INTO 计划管理_品种结构 (品种编号, 子项编号, 行号, 计划比例) VALUES ('MPT-F', 'MPT-F2', 2, 40)");
		fx.Execute("DELETE FROM 计划管理_产品预测 WHERE 物料编号 LIKE 'MPT-%'");
		foreach (var (item, line, state) in new[] { ("MPT-F", 1, "OP"), ("MPT-G", 1, "OP"), ("MPT-G", 2, "CL") })
			fx.Execute("INSERT INTO 计划管理_产品预测 (预测版本, 物料编号, 行号, 起始日期, 结束日期, 预测数量, 状态, 均化类型) VALUES ('V1', @i, @l, '2031-1-1', '2031-1-31', 100, @s, 'N')",
				("@i", item), ("@l", line), ("@s", state));
		var b = fx.Login();
		var f = Jobs.OpenEntry(b, "产品预测", "PlanManage/MpsSource/average.aspx").Frame("frame01").Form("average01");
		f["txtStart"] = "MPT-F";
		f["txtEnd"] = "MPT-G";
		Assert.Contains("执行完毕!", f.Toolbar("Toolbar1", "btnCalculate").Alerts);
		var rows = fx.Query("SELECT 号码, 物料编号, 行号 FROM 计划管理_子项预测 WHERE 号码 BETWEEN 'MPT-F' AND 'MPT-G' ORDER BY 号码, 物料编号, 行号");
		Assert.Equal(new[] { "MPT-F/MPT-F1/1", "MPT-F/MPT-F2/1", "MPT-G/MPT-G/1" },
			rows.Rows.Cast<DataRow>().Select(r => r["号码"].ToString().Trim() + "/" + r["物料编号"].ToString().Trim() + "/" + r["行号"]).ToArray());
	}

	[Fact]
	public void Forecast_entry_adds_lines_of_an_MPS_item_and_close_then_revert_them()
	{
		Item("MPT-E", "预测件", "M", 0, "MPS");
		Item("MPT-N", "非计划件", "P", 0, "MRP");
		fx.Execute("DELETE FROM 计划管理_产品预测 WHERE 物料编号 = 'MPT-E'");
		var b = fx.Login();
		var frames = Jobs.OpenEntry(b, "产品预测", "PlanManage/MpsSource/create.aspx");
		var top = frames.Frame("frame01").Form("create01");
		// btnAdd comes first; the main frame's form is posted afterwards to show the empty entry.
		top.Toolbar("Toolbar1", "btnAdd");
		var main = frames.Frame("frame03").Form("create03").Submit();
		var f = main.Form("create03");
		Assert.Equal("V1", f["txtVersion"]);
		f["txtId"] = "MPT-N";
		// A purchased MRP item is refused with 物品必须是规划品或MPS件! as soon as its code posts back.
		Assert.Contains("物品必须是规划品或MPS件!", f.PostBack("txtId").Alerts);
		f["txtId"] = "MPT-E";
		f = f.PostBack("txtId").Form("create03");
		foreach (var (from, to, qty) in new[] { ("2031-1-1", "2031-1-31", "100"), ("2031-2-1", "2031-2-28", "80") })
		{
			// Each new line needs btnAddRow on the top frame and then a post of the main frame to
			// render the empty row.
			b.Get("PlanManage/MpsSource/create01.aspx").Form("create01").Toolbar("Toolbar1", "btnAddRow");
			f = f.Submit().Form("create03");
			// The first three still-empty grid boxes are the new line's start date, end date and
			// quantity.
			var boxes = f.Fields.Where(x => x.Key.Contains("theDataGrid") && x.Value == "").Select(x => x.Key).ToList();
			Assert.True(boxes.Count >= 3, f.Page.Html);
			f[boxes[0]] = from;
			f[boxes[1]] = to;
			f[boxes[2]] = qty;
		}
		b.Get("PlanManage/MpsSource/create01.aspx").Form("create01").Toolbar("Toolbar1", "btnSave");
		f.Submit();
		// Both saved lines are open: 100 + 80 = 180.
		Assert.Equal(180m, fx.Scalar<decimal>("SELECT SUM(预测数量) FROM 计划管理_产品预测 WHERE 物料编号 = 'MPT-E' AND 状态 = 'OP'"));
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 计划管理_子项预测 WHERE 号码 = 'MPT-E'"));

		// 关闭产品预测: the range dialog, the item's row, line 1 ticked, 关闭
		Assert.Equal(1, CloseOrRevert(b, "closeorder", "OP"));
		Assert.Equal("CL", fx.Scalar<string>("SELECT 状态 FROM 计划管理_产品预测 WHERE 物料编号 = 'MPT-E' AND 行号 = 1").Trim());
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 计划管理_子项预测 WHERE 号码 = 'MPT-E'"));
		// 还原产品预测 opens it again
		CloseOrRevert(b, "revertorder", "CL");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 计划管理_产品预测 WHERE 物料编号 = 'MPT-E' AND 状态 = 'CL'"));
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 计划管理_子项预测 WHERE 号码 = 'MPT-E'"));
	}

	/// <summary>The close (or revert) job on MPT-E: 查询 range, pick the item, tick its first line, save.</summary>
	int CloseOrRevert(Browser b, string page, string state)
	{
		var frames = Jobs.OpenEntry(b, "产品预测", "PlanManage/MpsSource/" + page + ".aspx");
		var j = new Job { Entry = frames, Top = frames.Frame("frame01"), Main = frames.Frame("frame02") };
		var range = b.Get("PlanManage/MpsSource/" + page + "0401.aspx").Form(page + "0401");
		range["txtStart"] = "MPT-E";
		range["txtEnd"] = "MPT-E";
		Assert.True(Jobs.Returned(range.Toolbar("Toolbar1", "btnConfirm")));
		// The list frame is posted again after the dialog so it shows the chosen range.
		j.Main = j.Main.Form().Submit();
		Jobs.SelectRow(j, "物料编号", "MPT-E");
		var detail = frames.Frame("frame03").Form().Submit().Form();
		// The first grid checkbox is the item's first line.
		var check = detail.Page.Document.QuerySelectorAll("input[type=checkbox]").Select(e => e.GetAttribute("name")).First(n => n.Contains("theDataGrid"));
		detail.Check(check);
		// Save is pressed on the top frame before the detail form posts the ticked line.
		b.Get("PlanManage/MpsSource/" + page + "01.aspx").Form(page + "01").Toolbar("Toolbar1", "btnSave");
		detail.Submit();
		return fx.Scalar<int>("SELECT COUNT(*) FROM 计划管理_产品预测 WHERE 物料编号 = 'MPT-E' AND 状态 <> @s", ("@s", state));
	}

	[Fact]
	public void Time_fence_is_added_with_its_rows_and_a_row_without_source_is_refused()
	{
		fx.Execute("DELETE FROM 计划管理_时栅子表 WHERE 时栅编号 = 'MPT-T1'");
		fx.Execute("DELETE FROM 计划管理_时栅主表 WHERE 时栅编号 = 'MPT-T1'");
		var b = fx.Login();
		var frames = Jobs.OpenEntry(b, "主计划参数", "PlanManage/MpsParameter/time.aspx");
		frames.Frame("frame01").Form("time01").Toolbar("Toolbar1", "btnAdd");
		var f = frames.Frame("frame03").Form("time03").Submit().Form("time03");
		f["txtCode"] = "MPT-T1";
		f["txtContext"] = "三段时栅";
		// The three empty grid text boxes are the day fields of the three fence rows; the grid's
		// selects are their sources.
		var days = f.Fields.Where(x => x.Key.Contains("theDataGrid") && x.Value == "").Select(x => x.Key).ToList();
		var sources = f.Page.Document.QuerySelectorAll("select").Select(e => e.GetAttribute("name")).Where(n => n.Contains("theDataGrid")).ToList();
		Assert.Equal(3, days.Count);
		for (int i = 0; i < 3; i++)
		{
			f[days[i]] = (10 * (i + 1)).ToString();
			// Days 10, 20 and 30; the third row's source is left at 0, which the save must refuse.
			f[sources[i]] = i < 2 ? (i + 1).ToString() : "0";
		}
		b.Get("PlanManage/MpsParameter/time01.aspx").Form("time01").Toolbar("Toolbar1", "btnSave");
		var r = f.Submit();
		Assert.Contains("3\t行预测来源必须选择", r.Alerts);
		// The refusal saves nothing, not even the header.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 计划管理_时栅主表 WHERE 时栅编号 = 'MPT-T1'"));

		f = r.Form("time03");
		f[sources[2]] = "3";
		b.Get("PlanManage/MpsParameter/time01.aspx").Form("time01").Toolbar("Toolbar1", "btnSave");
		f.Submit();
		// After the third source is set, all rows are kept: 10 + 20 + 30 = 60.
		Assert.Equal(60, fx.Scalar<int>("SELECT SUM(时间) FROM 计划管理_时栅子表 WHERE 时栅编号 = 'MPT-T1'"));
		Assert.Equal("三段时栅", fx.Scalar<string>("SELECT 说明 FROM 计划管理_时栅主表 WHERE 时栅编号 = 'MPT-T1'"));
	}

	[Fact]
	public void Item_time_fence_is_set_from_the_item_list_and_an_unknown_fence_is_refused()
	{
		Item("MPT-I", "时栅物料", "M", 0, "MPS");
		fx.Execute("DELETE FROM 计划管理_时栅主表 WHERE 时栅编号 = 'MPT-T2'");
		fx.Execute("INSERT INTO 计划管理_时栅主表 (时栅编号, 说明) VALUES ('MPT-T2', '物料时栅')");
		var b = fx.Login();
		var frames = Jobs.OpenEntry(b, "主计划参数", "PlanManage/MpsParameter/itemtime.aspx");
		var j = new Job { Entry = frames, Top = frames.Frame("frame01"), Main = frames.Frame("frame02") };
		var range = b.Get("PlanManage/MpsParameter/itemtime0401.aspx").Form("itemtime0401");
		range["txtStart"] = "MPT-I";
		range["txtEnd"] = "MPT-I";
		Assert.True(Jobs.Returned(range.Toolbar("Toolbar1", "btnConfirm")));
		j.Main = j.Main.Form().Submit();
		Jobs.SelectRow(j, "物料编号", "MPT-I");
		var f = frames.Frame("frame03").Form("itemtime03").Submit().Form("itemtime03");
		Assert.Equal("时栅物料", f["txtDescription"]);
		// An unknown fence is refused with 无此时栅编号, then MPT-T2 is saved, affecting one row.
		foreach (var (code, said) in new[] { ("MPT-XX", "无此时栅编号\n"), ("MPT-T2", "1\t行受影响") })
		{
			// Each attempt presses btnEdit and posts, sets the code, then presses btnSave and
			// posts again.
			b.Get("PlanManage/MpsParameter/itemtime01.aspx").Form("itemtime01").Toolbar("Toolbar1", "btnEdit");
			f = f.Submit().Form("itemtime03");
			f["txtTimecode"] = code;
			b.Get("PlanManage/MpsParameter/itemtime01.aspx").Form("itemtime01").Toolbar("Toolbar1", "btnSave");
			var r = f.Submit();
			Assert.Contains(said, r.Alerts);
			f = r.Form("itemtime03");
		}
		Assert.Equal("MPT-T2", fx.Scalar<string>("SELECT 时栅编号 FROM 物料档案_控制档案 WHERE 物料编号 = 'MPT-I'").Trim());
	}

	[Fact]
	public void Family_structure_saves_its_children_and_refuses_a_parent_that_is_no_planning_item()
	{
		// the parent has no 结构批量 (the box stays empty)
		foreach (var (no, plan) in new[] { ("MPT-P", "M"), ("MPT-P1", ""), ("MPT-P2", ""), ("MPT-Q", "") })
		{
			Item(no, "品种" + no, "M", 0, "MPS");
			// Runs on every call, so the 规划料品 marks and the empty 结构批量 hold even when Item skipped
			// an existing item.
			fx.Execute("UPDATE 物料档案_控制档案 SET 规划料品 = @p, 结构批量 = NULL WHERE 物料编号 = @n", ("@p", plan), ("@n", no));
		}
		fx.Execute("DELETE FROM 计划管理_品种结构 WHERE 品种编号 = 'MPT-P'");
		var b = fx.Login();
		var frames = Jobs.OpenEntry(b, "主计划参数", "PlanManage/MpsParameter/item.aspx");
		Page Top(string button) => b.Get("PlanManage/MpsParameter/item01.aspx").Form("item01").Toolbar("Toolbar1", button);
		Top("btnAdd");
		var f = frames.Frame("frame03").Form("item03").Submit().Form("item03");
		f["txtId"] = "MPT-Q";
		Top("btnAddRow");
		// MPT-Q carries an empty 规划料品 and is refused as parent with 母件必须为产品类型件.
		Assert.Contains("母件必须为产品类型件", f.Submit().Alerts);

		f["txtId"] = "MPT-P";
		foreach (var (child, percent) in new[] { ("MPT-P1", "60"), ("MPT-P2", "40") })
		{
			Top("btnAddRow");
			f = f.Submit().Form("item03");
			var boxes = f.Fields.Where(x => x.Key.Contains("theDataGrid")).Select(x => x.Key).ToList();
			// The last three grid boxes belong to the row just added: child code, a quantity of 1
			// and the plan percentage.
			f[boxes[boxes.Count - 3]] = child;
			f[boxes[boxes.Count - 2]] = "1";
			f[boxes[boxes.Count - 1]] = percent;
		}
		Top("btnSave");
		Assert.Contains("保存数据成功", f.Submit().Alerts);
		// Both children are stored: 60 + 40 = 100.
		Assert.Equal(100m, fx.Scalar<decimal>("SELECT SUM(计划比例) FROM 计划管理_品种结构 WHERE 品种编号 = 'MPT-P'"));
	}

	[Fact]
	public void Time_grid_is_added_row_by_row_and_a_day_row_without_days_is_refused()
	{
		// G plus three hex digits, a four-character grid code.
		string code = "G" + Guid.NewGuid().ToString("N").Substring(0, 3).ToUpperInvariant();
		var b = fx.Login();
		var frames = Jobs.OpenEntry(b, "主计划参数", "PlanManage/MpsParameter/setdate.aspx");
		Page top = frames.Frame("frame01"), edit = frames.Frame("frame03");
		top.Form().Toolbar("Toolbar1", "btnAdd");
		var f = edit.Form().Submit().Form();
		f["txtCode"] = code;
		f["txtDescription"] = "旬加日";
		// Code and description are posted before rows are added, and the top frame is reloaded to
		// act on the new grid.
		f = f.Submit().Form();
		top = top.Form().Submit();
		foreach (var type in new[] { "2", "6" })
		{
			top.Form().Toolbar("Toolbar1", "btnAddRow");
			f = f.Submit().Form();
			var types = f.Page.Document.QuerySelectorAll("select").Select(e => e.GetAttribute("name")).Where(n => n.Contains("theDataGrid")).ToList();
			// Each row has two selects, so Count - 2 is the new row's 类型.
			f[types[types.Count - 2]] = type;
		}
		// each row: 类型 (select), 日数 (text), 起始位置 (select); the second row is the day-count row
		var dayBox = f.Fields.Select(x => x.Key).Last(k => k.Contains("theDataGrid") && k.EndsWith("$ctl01"));
		// Zero days on the day-count row must be refused and nothing of the grid saved.
		f[dayBox] = "0";
		top.Form().Toolbar("Toolbar1", "btnSave");
		var r = f.Submit();
		Assert.Contains("1\t行,[日期]值无效!", r.Alerts);
		f = r.Form();
		f[dayBox] = "5";
		top.Form().Toolbar("Toolbar1", "btnSave");
		f.Submit();
		var rows = fx.Query("SELECT 类型, 日数 FROM 计划管理_时格子表 WHERE 时格编号 = @c ORDER BY 行号", ("@c", code)).Rows.Cast<System.Data.DataRow>().Select(x => x[0] + ":" + x[1]);
		// After 5 days are entered both rows are saved in row order: type 2 with 0 days, type 6
		// with 5.
		Assert.Equal(new[] { "2:0", "6:5" }, rows);
		Assert.Equal("旬加日", fx.Scalar<string>("SELECT 说明 FROM 计划管理_时格主表 WHERE 时格编号 = @c", ("@c", code)));
	}

	[Fact]
	public void Forecast_query_lists_the_open_order_lines_of_the_chosen_item()
	{
		// the range dialog's codes go to the list whole: an item code longer than nine characters is listed
		string key = Guid.NewGuid().ToString("N").Substring(0, 7).ToUpperInvariant();
		// The item code is MQ plus seven characters plus -01, twelve in all.
		string item = "MQ" + key + "-01", customer = "QC" + key, order = "QO" + key;
		Item(item, "查询件", "M", 0, "MPS");
		fx.Execute("INSERT INTO 基础信息_客户档案 (客户编号, 客户名称, 客户简称) VALUES (@c, N'预测查询客户', N'查询客户')", ("@c", customer));
		// Two open lines of one order: 30 with 12 in stock, 8 with none, both due in 10 days.
		foreach (var (line, qty, shipped) in new[] { (1, 30, 12), (2, 8, 0) })
			fx.Execute("INSERT INTO 销售订单_订单子表 (销售订单号, 行号, 物料编号, 客户编号, 数量, 库存数量, 退货数量, 状态, 预完工日) VALUES (@o, @l, @n, @c, @q, @s, 0, 'OP', @d)",
				("@o", order), ("@l", line), ("@n", item), ("@c", customer), ("@q", qty), ("@s", shipped), ("@d", DateTime.Today.AddDays(10)));
		var b = fx.Login();
		var frames = Jobs.OpenEntry(b, "产品预测", "PlanManage/MpsSource/query.aspx");
		Page list = frames.Frame("frame02"), lines = frames.Frame("frame03");
		// The query button opens the range dialog through a script naming query04.aspx.
		Assert.True(frames.Frame("frame01").Form().Toolbar("Toolbar1", "btnQuery").HasScript("query04.aspx"));
		var d = b.Get("PlanManage/MpsSource/query0401.aspx").Form();
		// Choosing 完工日期 posts back to show date bounds, where an impossible start date is refused
		// with 日期格式错误!.
		d["rdlChoose"] = "完工日期";
		d = d.Submit().Form();
		d["txtStart"] = "2031-13-40";
		d["txtEnd"] = "2031-1-1";
		Assert.Contains("日期格式错误!", d.Toolbar("Toolbar1", "btnConfirm").Alerts);
		d["rdlChoose"] = "物料编号";
		d = d.Submit().Form();
		d["txtStart"] = item;
		d["txtEnd"] = item;
		Assert.True(Jobs.Returned(d.Toolbar("Toolbar1", "btnConfirm")));
		list = list.Form().Submit();
		lines = lines.Form().Submit();
		int row = Jobs.RowIndex(list, "物料编号", item);
		Assert.True(row >= 0, list.Text);
		var f = list.Form();
		// These hidden fields make the post act as a plain mouse click on the found row of
		// DataGridPro2.
		f["DataGridPro2_iMouseClickedRowIndex"] = row.ToString();
		f["DataGridPro2_bCtrl"] = "false";
		f["DataGridPro2_bShift"] = "false";
		f.Submit();
		var shown = lines.Form().Submit().Text;
		// 未交数量 = 数量 - 库存数量 + 退货数量
		Assert.Matches(@"30(\.0+)?\s*12(\.0+)?\s*18(\.0+)?\s*查询客户", shown);
		Assert.Matches(@"8(\.0+)?\s*0(\.0+)?\s*8(\.0+)?\s*查询客户", shown);
	}

	[Fact]
	public void Item_bill_query_lists_the_made_items_without_a_bill()
	{
		Item("MPT-B1", "无结构件", "M", 0, "MPS");
		Item("MPT-B2", "有结构件", "M", 0, "MPS");
		fx.Execute("DELETE FROM 产品结构_结构文件 WHERE 父项编号 IN ('MPT-B1', 'MPT-B2')");
		// Only MPT-B2 gets a bill, with MPT-B1 as its component.
		fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量, 使用数量, 结构状态) VALUES ('MPT-B2', 'MPT-B1', 1, 1, 'A')");
		var entry = Jobs.OpenEntry(fx.Login(), "产品预测", "PlanManage/MpsSource/itembill.aspx");
		var list = entry.Frame("frame02").Form();
		// The item prefix MPT-B is entered before the query button runs the list.
		list["TextBox1"] = "MPT-B";
		Assert.True(entry.Frame("frame01").Form().Toolbar("Toolbar1", "btnQuery").HasScript("nobill02"));
		var shown = list.Submit().Text;
		// Code and name appear side by side in the list text.
		Assert.Contains("MPT-B1无结构件", shown);
		Assert.DoesNotContain("MPT-B2", shown);
	}

	[Theory]
	[InlineData("btnClose", "closeorder.aspx")]
	[InlineData("btnRevert", "revertorder.aspx")]
	public void Close_revert_switch_goes_to_the_chosen_job(string button, string page)
	{
		// Each switch button must send the frame to its job's page and that page must render
		// without a server error.
		var r = Jobs.OpenEntry(fx.Login(), "产品预测", "PlanManage/MpsSource/onoff.aspx").Frame("frame01").Form().Toolbar("Toolbar1", button);
		Assert.EndsWith("/PlanManage/MpsSource/" + page, r.Url.AbsolutePath);
		Assert.DoesNotContain("Server Error", r.Html);
	}
}
