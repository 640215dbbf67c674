/*
 * Tests the standard-cost pages. Each test writes the items, cost rows, bills, routings and work
 * centres it needs straight into the tables, drives one page's form and toolbar, then reads cost
 * columns back. Item clears a key from every table these tests write before it seeds the key, so
 * reruns start empty. SaveCost, Find and Cell hold the frame choreography and grid reading that
 * the tests share. MadeProduct builds its product through the item-master pages of
 * ProductDataTests instead of SQL, under a fresh key each time.
 */
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// ProductData/StandardCost (标准成本): maintaining, computing, rolling up, resetting, checking and querying
/// the items' standard costs (计划成本_成本主表). Items, bills and routings are other modules' pages: each
/// test writes the rows it needs through SqlClient, under keys of its own.
/// </summary>
[Collection("brametra")]
public class StandardCostTests
{
	readonly BrametraFixture fx;
	public StandardCostTests(BrametraFixture fx) { this.fx = fx; }

	const string Group = "标准成本";
	const string Dir = "ProductData/StandardCost/";

	/// <summary>An item (购制 P or M) with its control row and a cost row of current material/labour/overhead values.</summary>
	void Item(string no, string make, decimal mat = 0, decimal lab = 0, decimal ovh = 0, decimal lot = 1)
	{
		// The deletes cover every table these tests write for an item, including bill rows where
		// it is the parent, so any earlier seeding of the same key is gone first.
		foreach (var t in new[] { "物料档案_基本档案", "物料档案_控制档案", "物料档案_成本档案", "计划成本_成本主表", "计划成本_成本子表", "工艺路线_工艺文件" })
			fx.Execute("DELETE FROM " + t + " WHERE 物料编号 = @n", ("@n", no));
		fx.Execute("DELETE FROM 产品结构_结构文件 WHERE 父项编号 = @n", ("@n", no));
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 物料分类, 购制, 低位代码) VALUES (@n, @n, '', '01', @m, 0)", ("@n", no), ("@m", make));
		fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 经济批量) VALUES (@n, @l)", ("@n", no), ("@l", lot));
		// Each current cumulative column starts equal to its value added, as for an item with no
		// components; the plan and last columns start at zero. Item("X", "P", 5) gives 当前材料增值 =
		// 当前材料累计 = 5.
		fx.Execute(@"INSERT INTO 计划成本_成本主表 (物料编号, 当前材料增值, 当前人工增值, 当前制造增值, 当前材料累计, 当前人工累计, 当前制造累计,
				计划材料增值, 计划人工增值, 计划制造增值, 计划材料累计, 计划人工累计, 计划制造累计, 上次材料增值, 上次人工增值, 上次制造增值)
			VALUES (@n, @a, @b, @c, @a, @b, @c, 0, 0, 0, 0, 0, 0, 0, 0, 0)", ("@n", no), ("@a", mat), ("@b", lab), ("@c", ovh));
	}

	/// <summary>
	/// The column name is joined into the SQL text, so only column names written in these tests are
	/// passed.
	/// </summary>
	decimal Cost(string no, string col) => fx.Scalar<decimal>("SELECT " + col + " FROM 计划成本_成本主表 WHERE 物料编号 = @n", ("@n", no));

	/// <summary>The entry page of a job from the menu group, with a frame of it.</summary>
	static Page Frame(Browser b, string entry, string frame = "frame_main") => Jobs.OpenEntry(b, Group, Dir + entry).Frame(frame);

	/// <summary>当前成本维护: the item's row clicked in the list, its current values typed below, 保存.</summary>
	Page SaveCost(Browser b, string no, string mat, string lab, string ovh)
	{
		var entry = Jobs.OpenEntry(b, Group, Dir + "costedit.aspx");
		// The item list is in frame_right_up, the edit form in frame_right_down and the toolbar in
		// frame_top.
		var up = entry.Frame("frame_right_up");
		var down = entry.Frame("frame_right_down");
		var top = entry.Frame("frame_top");
		var f = up.Form();
		f["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(up, "物料编号", no).ToString();
		f["DataGridPro1_bCtrl"] = "false";
		f["DataGridPro1_bShift"] = "false";
		// A row click returns a script that reloads the lower frame. Submitting the lower frame's
		// form then yields the item's form: t11 holds the item, and t21, t31 and t41 hold
		// material, labour and overhead.
		Assert.True(f.Submit().HasScript("costedit_right_down"));
		var d = down.Form().Submit().Form();
		Assert.Equal(no, d["t11"]);
		d["t21"] = mat;
		d["t31"] = lab;
		d["t41"] = ovh;
		Assert.True(top.Form().Toolbar("Toolbar1", "btnSave").HasScript("costedit_right_down"));
		// The save click only returns the script for the lower frame; posting the filled form does
		// the save, and its page carries the success alert.
		return d.Submit();
	}

	[Fact]
	public void Maintain_current_cost_of_a_purchased_item()
	{
		Item("SCE-1", "P", 5);
		Item("SCE-2", "P", 7);
		Item("SCE-3", "M", 7);
		var b = fx.Login();
		var list = Jobs.OpenEntry(b, Group, Dir + "costedit.aspx").Frame("frame_right_up");
		Assert.True(Jobs.RowIndex(list, "物料编号", "SCE-1") >= 0, list.Text);
		// The made item SCE-3 is seeded like the others but is not in the list, while the bought
		// SCE-1 is.
		Assert.Equal(-1, Jobs.RowIndex(list, "物料编号", "SCE-3"));

		var r = SaveCost(b, "SCE-2", "12.5", "3", "1.25");

		Assert.Contains("当前成本维护成功！", r.Alerts);
		Assert.Equal(12.5m, Cost("SCE-2", "当前材料增值"));
		Assert.Equal(1.25m, Cost("SCE-2", "当前制造增值"));
		// SCE-1 still has its seeded 5, so the save touched only the chosen item.
		Assert.Equal(5m, Cost("SCE-1", "当前材料增值"));
	}

	[Fact]
	public void Cost_log_shows_the_changes_of_a_day()
	{
		Item("SCL-1", "P", 1);
		Item("SCL-2", "P", 1);
		var b = fx.Login();
		SaveCost(b, "SCL-1", "2", "0", "0");
		SaveCost(b, "SCL-2", "3", "0", "0");
		var today = DateTime.Today.ToString("yyyy-MM-dd");

		// Both saves were made today, so a range of today to today holds their log rows.
		var r = Find(b, "costlog.aspx", "costlog_main", today, today);

		Assert.Equal("修改当前成本信息成功！", Cell(r, "事件描述", "SCL-1"));
		Assert.Equal("admin", Cell(r, "用户帐号", "SCL-2"));
		// A range with none of these saves in it lists no row for SCL-1.
		Assert.Equal(-1, Jobs.RowIndex(Find(b, "costlog.aspx", "costlog_main", "2000-01-01", "2000-01-02"), "物料编号", "SCL-1"));
	}

	[Fact]
	public void Routing_cost_computes_labour_and_overhead_of_the_operations()
	{
		Item("SCT-1", "M", lot: 10);
		Item("SCT-2", "M", 1, 7, 2);
		fx.Execute("DELETE FROM 基础信息_工作中心 WHERE 工作中心编号 = 'SCWC'");
		fx.Execute("INSERT INTO 基础信息_工作中心 (工作中心编号, 工作中心名称, 人工费用费率, 制造费用费率) VALUES ('SCWC', '成本测试', 5, 4)");
		// Operation 10 is of type P with only setup time; operation 20 is of type M, with 2 run
		// hours, 2 people and 3 machine hours. The centre's rates are 5 for labour and 4 for
		// overhead.
		foreach (var (op, kind, setup, run, men, mach) in new[] { (10, "P", 20m, 0m, 1, 0m), (20, "M", 0m, 2m, 2, 3m) })
		{
			fx.Execute("INSERT INTO 工艺路线_工艺文件 (物料编号, 工序号, 工序名称, 工作中心编号, 工序类型, 准备工时, 单件工时, 配备人数, 单件机时) VALUES ('SCT-1', @o, 'x', 'SCWC', @k, @s, @r, @m, @c)",
				("@o", op), ("@k", kind), ("@s", setup), ("@r", run), ("@m", men), ("@c", mach));
			fx.Execute("INSERT INTO 计划成本_成本子表 (物料编号, 工序号, 工序分类, 购制, 当前人工增值, 当前制造增值) VALUES ('SCT-1', @o, @k, 'M', 0, 0)", ("@o", op), ("@k", kind));
		}
		var page = Frame(fx.Login(), "techcost.aspx");

		// 自制件 in a range: its M/S operations get (单件工时 x 人数 x 人工费率) and (单件机时 x 制造费率)
		var f = page.Form();
		f.Check("chkID");
		f["txtStartID"] = "SCT-1";
		f["txtEndID"] = "SCT-1";
		var r = f.Toolbar("Toolbar1", "btnRepeat").Form().Submit();

		Assert.Contains("兄弟！恭喜你重置成功", r.Alerts);
		var ops = fx.Query("SELECT 工序号, 当前人工增值, 当前制造增值 FROM 计划成本_成本子表 WHERE 物料编号 = 'SCT-1' ORDER BY 工序号");
		Assert.Equal(0m, Convert.ToDecimal(ops.Rows[0]["当前人工增值"]));
		// Operation 20 gets 2 × 2 × 5 = 20 labour and 3 × 4 = 12 overhead; the type-P operation
		// gets 0, and its setup time of 20 adds nothing.
		Assert.Equal(20m, Convert.ToDecimal(ops.Rows[1]["当前人工增值"]));
		Assert.Equal(12m, Convert.ToDecimal(ops.Rows[1]["当前制造增值"]));
		// the item's value added is the sum over its own operations; an item without operations keeps its own
		Assert.Equal(20m, Cost("SCT-1", "当前人工增值"));
		Assert.Equal(12m, Cost("SCT-1", "当前制造增值"));
		Assert.Equal(7m, Cost("SCT-2", "当前人工增值"));
		// SCT-2 is seeded with 上次人工增值 0; after the run it reads 7, its current labour value.
		Assert.Equal(7m, Cost("SCT-2", "上次人工增值"));
	}

	[Fact]
	public void Inventory_cost_reset_takes_the_latest_cost_of_made_items()
	{
		Item("SCI-1", "M", 1);
		Item("SCI-2", "M", 1);
		Item("SCI-3", "P", 1);
		// Each item gets a latest cost in 物料档案_成本档案, the value the reset is expected to copy.
		foreach (var (no, cost) in new[] { ("SCI-1", 8.5m), ("SCI-2", 3m), ("SCI-3", 9m) })
			fx.Execute("INSERT INTO 物料档案_成本档案 (物料编号, 最新成本) VALUES (@n, @c)", ("@n", no), ("@c", cost));
		// SCI-2R, a pre-configuration of the matrix product SCI-2, made in 预配置物料维护 (no latest cost)
		foreach (var t in new[] { "物料档案_基本档案", "物料档案_成本档案", "物料档案_数量档案", "物料档案_控制档案", "物料档案_设计档案", "计划成本_成本主表" })
			fx.Execute("DELETE FROM " + t + " WHERE 物料编号 = 'SCI-2R'");
		fx.Execute("DELETE FROM 产品结构_预配置表 WHERE 预配置号 = 'SCI-2R'");
		fx.Execute("DELETE FROM 物料档案_设计档案 WHERE 物料编号 = 'SCI-2'");
		fx.Execute("INSERT INTO 物料档案_设计档案 (物料编号, 矩阵父项, 产品系列) VALUES ('SCI-2', 1, 'Z7')");
		// Category 99 is added only if it is missing, so other tests that use it are unaffected.
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_物料分类 WHERE 分类编号 = '99'") == 0)
			fx.Execute("INSERT INTO 物料档案_物料分类 (分类编号, 分类名称, 末级标志, 编号级次) VALUES ('99', '预配置物料', 1, 1)");
		var b = fx.Login();
		var (form, toolbar) = BillOfMaterialsTests.StartPrefab(b, "SCI-2R", "SCI-2 红色", "SCI-2");
		var g = form.Form();
		g["txtProductConfigure"] = "Z70000010001";
		Assert.Empty(BillOfMaterialsTests.SavePrefab(form, toolbar, g).Alerts);
		var page = Jobs.OpenEntry(b, Group, Dir + "inventorycost.aspx");

		var f = page.Form();
		f["txtStartID"] = "SCI-1";
		f["txtEndID"] = "SCI-3";
		var r = f.Toolbar("Toolbar1", "btnRepeat").Form().Submit();

		Assert.Contains("兄弟！恭喜你重置成功", r.Alerts);
		Assert.Equal(8.5m, Cost("SCI-1", "当前材料增值"));
		Assert.Equal(3m, Cost("SCI-2", "当前材料增值"));
		// SCI-3 is bought and keeps its seeded 1, although it lies inside the range and has a
		// latest cost of 9.
		Assert.Equal(1m, Cost("SCI-3", "当前材料增值"));
		// The pre-configured item has no latest cost and ends with 0 material.
		Assert.Equal(0m, Cost("SCI-2R", "当前材料增值"));
	}

	[Fact]
	public void Sum_cost_rolls_the_components_up_into_the_parent()
	{
		// Parent: own material 2, labour 1, overhead 0.5. C1 is 4 material used 2 times; C2 is 1
		// material and 0.5 labour used once. The components get 低位代码 1, the parent keeps 0.
		Item("SCS-P", "M", 2, 1, 0.5m);
		Item("SCS-C1", "P", 4);
		Item("SCS-C2", "P", 1, 0.5m);
		fx.Execute("UPDATE 物料档案_基本档案 SET 低位代码 = 1 WHERE 物料编号 IN ('SCS-C1', 'SCS-C2')");
		fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量, 使用数量) VALUES ('SCS-P', 'SCS-C1', 2, 2)");
		fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量, 使用数量) VALUES ('SCS-P', 'SCS-C2', 1, 1)");
		var page = Frame(fx.Login(), "sumcost.aspx");

		// no range: the code's check stops it
		Assert.Contains("我没有物料编号", page.Form().Toolbar("Toolbar1", "btnSum").Alerts);

		var f = page.Form();
		f["txtStart"] = "SCS-C1";
		f["txtEnd"] = "SCS-P";
		// "SCS-C1" to "SCS-P" covers C1, C2 and P in string order.
		var r = f.Toolbar("Toolbar1", "btnSum").Form().Submit();

		Assert.Contains("累计完毕！", r.Alerts);
		// 2 + 2 × 4 + 1 × 1 = 11.
		Assert.Equal(2m + 2 * 4 + 1, Cost("SCS-P", "当前材料累计"));
		Assert.Equal(1m + 0.5m, Cost("SCS-P", "当前人工累计"));
	}

	[Fact]
	public void Sum_cost_counts_a_sub_assembly_used_twice_in_one_structure_once()
	{
		// SCD-S is a part of SCD-P and again of SCD-Q, which is a part of SCD-P too
		Item("SCD-P", "M", 3);
		Item("SCD-Q", "M", 2);
		Item("SCD-S", "M", 1);
		Item("SCD-C", "P", 4);
		// Each item's low-level code is its deepest position: S is reached through Q, so it gets 2
		// and C gets 3.
		foreach (var (no, level) in new[] { ("SCD-Q", 1), ("SCD-S", 2), ("SCD-C", 3) })
			fx.Execute("UPDATE 物料档案_基本档案 SET 低位代码 = @l WHERE 物料编号 = @n", ("@n", no), ("@l", level));
		foreach (var (parent, child) in new[] { ("SCD-P", "SCD-S"), ("SCD-P", "SCD-Q"), ("SCD-Q", "SCD-S"), ("SCD-S", "SCD-C") })
			fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量, 使用数量) VALUES (@p, @c, 1, 1)", ("@p", parent), ("@c", child));
		var f = Frame(fx.Login(), "sumcost.aspx").Form();
		// "SCD-C" to "SCD-S" covers C, P, Q and S in string order.
		f["txtStart"] = "SCD-C";
		f["txtEnd"] = "SCD-S";
		Assert.Contains("累计完毕！", f.Toolbar("Toolbar1", "btnSum").Form().Submit().Alerts);

		Assert.Equal(1m + 4, Cost("SCD-S", "当前材料累计"));
		Assert.Equal(2m + 5, Cost("SCD-Q", "当前材料累计"));
		// S = 1 + 4 = 5 and Q = 2 + 5 = 7; P adds S's 5 once on its direct line and Q's 7 once, 3
		// + 5 + 7 = 15.
		Assert.Equal(3m + 5 + 7, Cost("SCD-P", "当前材料累计"));
	}

	[Fact]
	public void Sum_cost_rolls_up_the_siblings_of_a_component_without_cost_row()
	{
		Item("SCX-P", "M", 2);
		Item("SCX-C2", "P", 4);
		// C1 is never seeded, and any cost row left for it is removed, so it has no 成本主表 row at
		// all.
		fx.Execute("DELETE FROM 计划成本_成本主表 WHERE 物料编号 = 'SCX-C1'");
		fx.Execute("UPDATE 物料档案_基本档案 SET 低位代码 = 1 WHERE 物料编号 = 'SCX-C2'");
		// a cost value left empty counts as 0
		fx.Execute("UPDATE 计划成本_成本主表 SET 当前人工增值 = NULL, 当前人工累计 = NULL WHERE 物料编号 = 'SCX-C2'");
		// the part without cost row comes first, its sibling after it
		foreach (var child in new[] { "SCX-C1", "SCX-C2" })
			fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量, 使用数量) VALUES ('SCX-P', @c, 1, 1)", ("@c", child));
		var f = Frame(fx.Login(), "sumcost.aspx").Form();
		f["txtStart"] = "SCX-C1";
		f["txtEnd"] = "SCX-P";
		var r = f.Toolbar("Toolbar1", "btnSum").Form().Submit();

		// The missing row is reported by an alert naming C1, and the run still goes on to the end.
		Assert.Contains(r.Alerts, a => a.Contains("SCX-C1") && a.Contains("[成本主表]中没有此行"));
		Assert.Contains("累计完毕！", r.Alerts);
		Assert.Equal(2m + 4, Cost("SCX-P", "当前材料累计"));
		// C2's labour is NULL and P's own labour is 0, so P's labour total is 0 and not NULL.
		Assert.Equal(0m, Cost("SCX-P", "当前人工累计"));
	}

	/// <summary>The cell under <paramref name="header"/> in the grid row whose <paramref name="key"/> is <paramref name="item"/>.</summary>
	static string Cell(Page grid, string header, string item, string key = "物料编号")
	{
		// Searches every table for a header row that has both the header and the key among its
		// cell texts, then for the first later row with a cell equal to the item. It reads the
		// cell at the header's column, so it assumes data cells line up with header cells. It
		// returns null if no table matches.
		foreach (var table in grid.Document.QuerySelectorAll("table").OfType<AngleSharp.Html.Dom.IHtmlTableElement>())
		{
			var rows = table.Rows.Select(r => r.Cells.Select(c => c.TextContent.Trim()).ToArray()).ToList();
			int h = rows.FindIndex(r => r.Contains(header) && r.Contains(key));
			if (h < 0)
				continue;
			var row = rows.Skip(h + 1).FirstOrDefault(r => r.Contains(item));
			if (row != null)
				return row[Array.IndexOf(rows[h], header)];
		}
		return null;
	}

	/// <summary>A query job's range (物料编号 or 日期 from/to in the top frame) through its 查询 button: the
	/// content frame as the top's script submits it.</summary>
	static Page Find(Browser b, string entry, string main, string from, string to)
	{
		var page = Jobs.OpenEntry(b, Group, Dir + entry);
		var content = page.Frame("frame_main");
		var f = page.Frame("frame_top").Form();
		f["txtStart"] = from;
		f["txtEnd"] = to;
		// The 查询 click only returns a script naming the content page; the content frame's form is
		// then submitted as that script would do.
		Assert.True(f.Toolbar("Toolbar1", "btnFind").HasScript(main));
		var r = content.Form().Submit();
		Assert.Equal(200, r.Status);
		return r;
	}

	/// <summary>物料档案维护 with category 98.</summary>
	ProductDataTests.ItemJob ItemMaster(Browser b)
	{
		// Category 98 is added only if it is missing.
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_物料分类 WHERE 分类编号 = '98'") == 0)
			fx.Execute("INSERT INTO 物料档案_物料分类 (分类编号, 分类名称, 末级标志, 编号级次) VALUES ('98', '成本测试', 1, 1)");
		return ProductDataTests.OpenItems(b, "98");
	}

	/// <summary>A product and its two bought parts made in 物料档案维护 (each with a cost row of zeros), the
	/// parts' current costs kept in 当前成本维护, the product made of 2 A and 1 B, with the low-level codes
	/// 低位码重置 gives.</summary>
	string MadeProduct(Browser b)
	{
		// A fresh upper-case key per call, so no cleanup is needed before the items are added.
		string p = "SCU" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();
		var items = ItemMaster(b);
		Assert.Empty(ProductDataTests.AddItem(items, p, "电钻").Alerts);
		foreach (var (no, name) in new[] { (p + "A", "机壳"), (p + "B", "电机") })
			Assert.Empty(ProductDataTests.AddItem(items, no, name, fill: f => f.Select("ddlBuy", "P")).Alerts);
		Assert.Contains("当前成本维护成功！", SaveCost(b, p + "A", "6", "1", "0.5").Alerts);
		Assert.Contains("当前成本维护成功！", SaveCost(b, p + "B", "20", "2", "1").Alerts);
		foreach (var (child, qty) in new[] { (p + "A", 2), (p + "B", 1) })
			fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量, 使用数量) VALUES (@p, @c, @q, @q)", ("@p", p), ("@c", child), ("@q", qty));
		// LIKE @p + '_' matches the key plus exactly one character, here pA and pB; they get
		// low-level code 1 and the product gets 0.
		fx.Execute("UPDATE 物料档案_基本档案 SET 低位代码 = 1 WHERE 物料编号 LIKE @p + '_'", ("@p", p));
		fx.Execute("UPDATE 物料档案_基本档案 SET 低位代码 = 0 WHERE 物料编号 = @p", ("@p", p));
		return p;
	}

	[Fact]
	public void Sum_cost_rolls_up_items_made_in_the_item_master()
	{
		var b = fx.Login();
		string p = MadeProduct(b);
		var f = Frame(b, "sumcost.aspx").Form();
		f["txtStart"] = p;
		// p to p + "B" covers p, pA and pB in string order.
		f["txtEnd"] = p + "B";
		var r = f.Toolbar("Toolbar1", "btnSum").Form().Submit();

		Assert.Contains("累计完毕！", r.Alerts);
		// The product's own cost row is all zeros: material 2 × 6 + 20 = 32, labour 2 × 1 + 2 = 4,
		// overhead 2 × 0.5 + 1 = 2.
		Assert.Equal(2 * 6m + 20, Cost(p, "当前材料累计"));
		Assert.Equal(2 * 1m + 2, Cost(p, "当前人工累计"));
		Assert.Equal(2 * 0.5m + 1, Cost(p, "当前制造累计"));
	}

	[Fact]
	public void Roll_up_breaks_down_an_item_made_in_the_item_master()
	{
		var b = fx.Login();
		string p = MadeProduct(b);
		var page = Jobs.OpenEntry(b, Group, Dir + "reducecost.aspx");
		var main = page.Frame("frame_main");
		var top = page.Frame("frame_top").Form();
		top["txtStart"] = p;
		top["txtEnd"] = p;
		Assert.True(top.Toolbar("Toolbar1", "btnFind").HasScript("reducecost_mainnew"));
		var r = main.Form().Submit();

		Assert.Equal(12m, decimal.Parse(Cell(r, "当前材料增值", p + "A", "子项编号")));
		Assert.Equal(20m, decimal.Parse(Cell(r, "当前材料增值", p + "B", "子项编号")));
		// The 合计 row sums the component rows, 12 + 20 = 32.
		Assert.Equal(32m, decimal.Parse(Cell(r, "当前材料增值", "合计：" + p, "子项编号")));
	}

	[Fact]
	public void Cost_query_lists_the_items_of_a_range()
	{
		Item("SCQ-1", "P", 2);
		Item("SCQ-2", "M", 3);
		Item("SCQ-3", "P", 4);

		// The range holds one bought item and one made item; SCQ-3 lies outside it.
		var r = Find(fx.Login(), "costquery.aspx", "costquery_main", "SCQ-1", "SCQ-2");

		Assert.True(Jobs.RowIndex(r, "物料编号", "SCQ-1") >= 0, r.Text);
		Assert.True(Jobs.RowIndex(r, "物料编号", "SCQ-2") >= 0, r.Text);
		Assert.Equal(-1, Jobs.RowIndex(r, "物料编号", "SCQ-3"));
	}

	[Fact]
	public void Cost_difference_shows_plan_less_current_as_a_share_of_plan()
	{
		Item("SCD-1", "P", 2);
		Item("SCD-2", "P", 5);
		fx.Execute("UPDATE 计划成本_成本主表 SET 计划材料增值 = 3.5 WHERE 物料编号 IN ('SCD-1', 'SCD-2')");

		var r = Find(fx.Login(), "differencecost.aspx", "differencecost_main", "SCD-1", "SCD-2");

		// (3.5 - 2) / 3.5 and (3.5 - 5) / 3.5
		Assert.StartsWith("0.42857", Cell(r, "材料增值差异", "SCD-1"));
		Assert.StartsWith("-0.42857", Cell(r, "材料增值差异", "SCD-2"));
	}

	[Fact]
	public void Cost_check_lists_the_items_without_cost()
	{
		// SCK-1 and SCK-2 have every cost column at zero; SCK-3 has current material 6, and 计划材料累计
		// is set to 6 as well.
		Item("SCK-1", "P");
		Item("SCK-2", "M");
		Item("SCK-3", "P", 6);
		fx.Execute("UPDATE 计划成本_成本主表 SET 计划材料累计 = 6 WHERE 物料编号 = 'SCK-3'");
		var page = Jobs.OpenEntry(fx.Login(), Group, Dir + "costcheck.aspx");
		var main = page.Frame("frame_main");

		Assert.True(page.Frame("frame_top").Form().Toolbar("Toolbar1", "btnCheck").HasScript("costcheck_main"));
		var r = main.Form().Submit();

		Assert.True(Jobs.RowIndex(r, "物料编号", "SCK-1") >= 0, r.Text);
		Assert.True(Jobs.RowIndex(r, "物料编号", "SCK-2") >= 0, r.Text);
		Assert.Equal(-1, Jobs.RowIndex(r, "物料编号", "SCK-3"));
	}

	[Fact]
	public void Roll_up_breaks_a_parent_down_into_its_components()
	{
		Item("SCR-P", "M", 2);
		Item("SCR-C1", "P", 4);
		Item("SCR-C2", "P", 1);
		fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量, 使用数量) VALUES ('SCR-P', 'SCR-C1', 2, 2)");
		fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量, 使用数量) VALUES ('SCR-P', 'SCR-C2', 1, 1)");
		var page = Jobs.OpenEntry(fx.Login(), Group, Dir + "reducecost.aspx");
		var main = page.Frame("frame_main");
		var top = page.Frame("frame_top").Form();
		top["txtStart"] = "SCR-P";
		top["txtEnd"] = "SCR-P";

		// both levels ticked: the code's check stops it
		top.Check("chkSign");
		// Ticking chkSign on top of the level box already ticked is refused with an alert before
		// any grid is drawn.
		Assert.Contains("哎！你不可复选级次", top.Toolbar("Toolbar1", "btnFind").Alerts);

		top.Check("chkSign", false);
		Assert.True(top.Toolbar("Toolbar1", "btnFind").HasScript("reducecost_mainnew"));
		var r = main.Form().Submit();

		// each component at level 1 with its share (构成数量 x 当前材料增值) of the parent
		Assert.Equal("1", Cell(r, "层次", "SCR-C1", "子项编号"));
		// The component's share is 构成数量 × its 当前材料增值, 2 × 4 = 8.
		Assert.Equal(8m, decimal.Parse(Cell(r, "当前材料增值", "SCR-C1", "子项编号")));
		Assert.Equal(1m, decimal.Parse(Cell(r, "当前材料增值", "SCR-C2", "子项编号")));
		Assert.Contains("合计：SCR-P", r.Text);
	}

	[Fact]
	public void Roll_up_counts_a_component_without_cost_values_as_zero()
	{
		Item("SCZ-P", "M", 2);
		Item("SCZ-C1", "P", 4);
		Item("SCZ-C2", "P", 1);
		fx.Execute("UPDATE 计划成本_成本主表 SET 当前材料增值 = NULL, 计划材料增值 = NULL WHERE 物料编号 = 'SCZ-C2'");
		foreach (var child in new[] { "SCZ-C1", "SCZ-C2" })
			fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量, 使用数量) VALUES ('SCZ-P', @c, 2, 2)", ("@c", child));
		var page = Jobs.OpenEntry(fx.Login(), Group, Dir + "reducecost.aspx");
		var main = page.Frame("frame_main");
		var top = page.Frame("frame_top").Form();
		top["txtStart"] = "SCZ-P";
		top["txtEnd"] = "SCZ-P";
		Assert.True(top.Toolbar("Toolbar1", "btnFind").HasScript("reducecost_mainnew"));
		var r = main.Form().Submit();

		Assert.Equal(200, r.Status);
		Assert.Equal(8m, decimal.Parse(Cell(r, "当前材料增值", "SCZ-C1", "子项编号")));
		// C2's NULL material shows as 0, and the 合计 row is 8 + 0 = 8, without the parent's own 2.
		Assert.Equal(0m, decimal.Parse(Cell(r, "当前材料增值", "SCZ-C2", "子项编号")));
		Assert.Equal(8m, decimal.Parse(Cell(r, "当前材料增值", "合计：SCZ-P", "子项编号")));
	}

	[Fact]
	public void Roll_plan_cost_takes_the_current_cost_of_the_chosen_items()
	{
		Item("SCO-1", "M", 6, 2, 1);
		Item("SCO-2", "P", 9);
		var page = Jobs.OpenEntry(fx.Login(), Group, Dir + "rollcost.aspx");

		// Rolling with no range is refused with an alert.
		Assert.Contains("俺没有编号，同志！", page.Form().Toolbar("Toolbar1", "btnRoll").Alerts);

		var f = page.Form();
		f.Select("ddlType", "自制件");
		f.Check("chkID");
		f["txtStart"] = "SCO-1";
		f["txtEnd"] = "SCO-2";
		var r = f.Toolbar("Toolbar1", "btnRoll").Form().Submit();

		Assert.Contains("兄弟！恭喜你，滚动计划成本成功", r.Alerts);
		Assert.Equal(6m, Cost("SCO-1", "计划材料累计"));
		Assert.Equal(2m, Cost("SCO-1", "计划人工增值"));
		// With 自制件 chosen, the bought SCO-2 keeps its plan at 0 although it lies inside the range.
		Assert.Equal(0m, Cost("SCO-2", "计划材料累计"));
	}

	[Fact]
	public void Roll_up_of_a_matrix_parent_asks_for_its_options_first()
	{
		Item("SCM-P", "M", 1);
		Item("SCM-C", "P", 2);
		fx.Execute("DELETE FROM 物料档案_设计档案 WHERE 物料编号 = 'SCM-P'");
		// 矩阵父项 = 1 marks SCM-P as a matrix parent.
		fx.Execute("INSERT INTO 物料档案_设计档案 (物料编号, 矩阵父项, 产品系列) VALUES ('SCM-P', 1, 'SCM')");
		fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量, 使用数量) VALUES ('SCM-P', 'SCM-C', 1, 1)");
		var page = Jobs.OpenEntry(fx.Login(), Group, Dir + "reducecost.aspx");
		var top = page.Frame("frame_top").Form();
		top["txtStart"] = "SCM-P";
		top["txtEnd"] = "SCM-P";

		var r = top.Toolbar("Toolbar1", "btnFind");

		// For a matrix parent the 查询 click opens the options dialog instead of the roll-up grid.
		Assert.True(r.HasScript("reducecost_series.aspx"), string.Join("\n", r.Scripts));
		var dialog = r.Get("reducecost_series.aspx");
		Assert.Equal(200, dialog.Frame("frame_left").Status);
		var list = dialog.Frame("frame_right");
		Assert.True(Jobs.RowIndex(list, "物料编号", "SCM-P") >= 0, list.Text);
	}

	[Fact]
	public void Items_made_in_the_item_master_get_their_current_and_routing_cost()
	{
		string tag = Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();
		string made = "SCM" + tag, bought = "SCP" + tag;
		var b = fx.Login();
		var items = ItemMaster(b);
		Assert.Empty(ProductDataTests.AddItem(items, made, "减速机", fill: f => f["txtLot"] = "10").Alerts);
		Assert.Empty(ProductDataTests.AddItem(items, bought, "轴承", fill: f => f.Select("ddlBuy", "P")).Alerts);

		// 当前成本维护: the bought item's cost form, saved
		Assert.Contains("当前成本维护成功！", SaveCost(b, bought, "8", "1", "0.5").Alerts);
		Assert.Equal(8m, Cost(bought, "当前材料增值"));

		// 工艺成本计算: two operations of 2 people (工序类型 as 工艺路线维护 keeps it) at a centre of rates 20 and 10
		fx.Execute("DELETE FROM 基础信息_工作中心 WHERE 工作中心编号 = 'SCWM'");
		fx.Execute("INSERT INTO 基础信息_工作中心 (工作中心编号, 工作中心名称, 人工费用费率, 制造费用费率) VALUES ('SCWM', '成本测试', 20, 10)");
		// Each operation has type M, setup time 1, 2 people, and run and machine hours of 0.5/0.2
		// and 1.5/0.4.
		foreach (var (op, run, mach) in new[] { (10, 0.5m, 0.2m), (20, 1.5m, 0.4m) })
			fx.Execute("INSERT INTO 工艺路线_工艺文件 (物料编号, 工序号, 工序名称, 工作中心编号, 工序类型, 准备工时, 单件工时, 配备人数, 单件机时) VALUES (@n, @o, 'x', 'SCWM', 'M', 1, @r, 2, @c)",
				("@n", made), ("@o", op), ("@r", run), ("@c", mach));
		var f = Frame(b, "techcost.aspx").Form();
		f.Check("chkID");
		f["txtStartID"] = made;
		var r = f.Toolbar("Toolbar1", "btnRepeat").Form().Submit();
		// With only the start number filled, the run is refused; the reply's form still holds the
		// tick and the start, and only the end is added.
		Assert.Contains("兄弟！对不起，我没有结束编号", r.Alerts);
		f = r.Form();
		f["txtEndID"] = made;
		r = f.Toolbar("Toolbar1", "btnRepeat").Form().Submit();
		Assert.Contains("兄弟！恭喜你重置成功", r.Alerts);
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 计划成本_成本子表 WHERE 物料编号 = @n", ("@n", made)));
		// (0.5 + 1.5) × 2 people × 20 = 80, so the setup hours and the lot of 10 add nothing to
		// labour.
		Assert.Equal(80m, Cost(made, "当前人工增值"));
		// (0.2 + 0.4) machine hours × 10 = 6.
		Assert.Equal(6m, Cost(made, "当前制造增值"));
	}
}
