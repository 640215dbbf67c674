/*
 * Drives the purchase query pages through a scripted browser: most tests seed rows straight into
 * the database, open an entry under the 采购查询 menu, fill its range dialog and press 确定, then follow
 * the frameset that answers. Pick joins the two frames the way the page script does: it posts a
 * row click on the left grid, reads the main-frame action URL that the answer scripts, and posts
 * the main frame's own fields there. Print cases stop at the shared preview and check the report
 * path and selection formula it shows. Seeded keys are deleted before they are inserted, so a test
 * can run again on the same database.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// Purchase/Query (采购管理 / 采购查询): the delivery, lock, plan and receipt queries (a range dialog, then a
/// frameset whose left grid lists keys and whose main grid shows the lines of the key clicked) and the two
/// Crystal prints. Orders, plan lines, locked orders and receipts are written through SqlClient: the jobs
/// that make them live in other folders.
/// </summary>
[Collection("brametra")]
public class PurchaseQueryTests
{
	/// <summary>
	/// Supplied by xUnit through the brametra collection, so every test class in that collection
	/// shares one instance.
	/// </summary>
	readonly BrametraFixture fx;
	public PurchaseQueryTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// The menu group and path prefix handed to Jobs.OpenEntry for every query entry below.
	/// </summary>
	const string Group = "采购查询";
	const string Dir = "Purchase/Query/";

	/// <summary>
	/// Replaces one open ('OP') order line and its header for supplier GYS31 with fixed dates; only
	/// the key, item, quantity, arrived quantity and sales order vary. Deleting first lets the same
	/// numbers be seeded on every run.
	/// </summary>
	void SeedOrderLine(string no, int row, string item, double qty, double arrived, string salesOrder = "")
	{
		fx.Execute("DELETE FROM 采购进货_订单子表 WHERE 采购订单号 = @n AND 采购订单行号 = @r", ("@n", no), ("@r", row));
		fx.Execute("DELETE FROM 采购进货_订单主表 WHERE 采购订单号 = @n", ("@n", no));
		fx.Execute("INSERT INTO 采购进货_订单主表 (采购订单号, 采购类型, 状态, 货币名称, 输入日期, 供应商, 采购人员) VALUES (@n, 'P', 'OP', '人民币', '2031-05-10', 'GYS31', 'admin')", ("@n", no));
		fx.Execute("INSERT INTO 采购进货_订单子表 (采购订单号, 采购订单行号, 物料编号, 状态, 供应商, 数量, 到货数量, 销售订单号, 预交日期) VALUES (@n, @r, @i, 'OP', 'GYS31', @q, @a, @so, '2031-06-01')",
			("@n", no), ("@r", row), ("@i", item), ("@q", qty), ("@a", arrived), ("@so", salesOrder));
	}

	/// <summary>A click on the left grid's row <paramref name="key"/>: the left page points the main frame's
	/// form at X_main.aspx?leftkey=... and submits it, as its script does.</summary>
	static Page Pick(Page left, Page main, string header, string key)
	{
		// A negative index means the key is not in the column, and the failure message carries the
		// whole left page.
		int i = Jobs.RowIndex(left, header, key);
		Assert.True(i >= 0, "no " + key + " under " + header + " in\n" + left.Text);
		var f = left.Form();
		// The grid reads the clicked row index from this field, and both modifier flags false make
		// it a plain single click.
		f["DataGridPro1_iMouseClickedRowIndex"] = i.ToString();
		f["DataGridPro1_bCtrl"] = "false";
		f["DataGridPro1_bShift"] = "false";
		// Group 1 captures the relative URL assigned to a form action, ending in _main.aspx with
		// its query (leftkey=...). Scripts are joined so the match can be anywhere in the answer.
		var m = Regex.Match(string.Join("\n", f.Submit().Scripts), "\\.action=\"([^\"]+_main\\.aspx\\?[^\"]*)\"");
		Assert.True(m.Success, "the row click did not aim the main frame");
		// Resolved against the main frame's URL and posted with the main frame's current fields,
		// which is what the script's form submit sends.
		var r = main.Browser.Post(new Uri(main.Url, m.Groups[1].Value), main.Form().Fields);
		Assert.True(r.Status == 200, r.Text);
		return r;
	}

	[Fact]
	public void Deliveries_by_material_list_the_open_lines_and_a_bad_date_is_refused()
	{
		// 10 ordered and 4 arrived leaves 6 open. The second line has 5 of 5 arrived, so the
		// default 未交完 filter must hide it.
		SeedOrderLine("Q31C01", 1, "CQ31-A", 10, 4);
		SeedOrderLine("Q31C02", 1, "CQ31-B", 5, 5);
		var dialog = Jobs.OpenEntry(fx.Login(), Group, Dir + "consignment.aspx").Frame("frame_main");
		var f = dialog.Form();
		f["txtMaterial11"] = "CQ31-A";
		// The range CQ31-A..CQ31-Z covers both seeded items, so only the filter can keep CQ31-B
		// out.
		f["txtMaterial22"] = "CQ31-Z";
		var view = f.Toolbar("Toolbar1", "btnOK");
		Assert.EndsWith("/consignment1.aspx", view.Url.AbsolutePath);

		// 未交完 (the default): only the line still short of its quantity
		var left = view.Frame("frame_left");
		Assert.Contains("CQ31-A", left.Text);
		Assert.DoesNotContain("CQ31-B", left.Text);
		var main = Pick(left, view.Frame("frame_main"), "物料编号", "CQ31-A");
		var row = main.Table("DataGridPro1_theDataGrid").Single(r => r.Contains("Q31C01"));
		// The open quantity of Q31C01 is 10 - 4 = 6.
		Assert.Contains("6", row);

		// 预交日期 tab: a date that is no date is refused when the box is left
		var again = Jobs.OpenEntry(fx.Login(), Group, Dir + "consignment.aspx").Frame("frame_main");
		// The blur check is posted directly, with the bad date (month 13, day 45) and the id of
		// the box it came from in the query.
		var bad = again.Browser.Post(new Uri(again.Url, "consignment_frame.aspx?dateonblur=2031-13-45&dateonblurid=txtDate1"), again.Form().Fields);
		Assert.Contains("输入的日期有误！", bad.Alerts);
	}

	[Fact]
	public void Locks_by_sales_order_show_the_locked_purchase_lines()
	{
		fx.Execute("DELETE FROM 生产控制_锁定母件 WHERE 生产订单号 IN ('L31K01', 'L31K02')");
		// Both locks belong to sales order S31K1 but differ in 类型: '4' is expected in the main
		// grid and 'M' is not.
		fx.Execute("INSERT INTO 生产控制_锁定母件 (生产订单号, 类型, 物料编号, 行号, 销售订单号, 销售订单行号, 生产数量, 库存单位, 预完工日, 创建日期) VALUES ('L31K01', '4', 'LQ31-A', 1, 'S31K1', 2, 7, 'PCS', '2031-07-01', '2031-06-01')");
		fx.Execute("INSERT INTO 生产控制_锁定母件 (生产订单号, 类型, 物料编号, 行号, 销售订单号, 销售订单行号, 生产数量, 库存单位, 预完工日, 创建日期) VALUES ('L31K02', 'M', 'LQ31-B', 1, 'S31K1', 3, 9, 'PCS', '2031-07-01', '2031-06-01')");
		var dialog = Jobs.OpenEntry(fx.Login(), Group, Dir + "lock.aspx").Frame("frame_main");

		// the end of the range must be filled
		var f = dialog.Form();
		f["txtSalesOrderNum1"] = "S31K0";
		// With only the start of the range filled, the answer carries the required-field script
		// instead of the view.
		Assert.True(f.Toolbar("Toolbar1", "btnOK").HasScript("此栏位必须填入！"));

		f["txtSalesOrderNum2"] = "S31K9";
		var view = f.Toolbar("Toolbar1", "btnOK");
		Assert.EndsWith("/lock1.aspx", view.Url.AbsolutePath);
		var main = Pick(view.Frame("frame_left"), view.Frame("frame_main"), "销售订单号", "S31K1");
		Assert.Contains("L31K01", main.Text);
		Assert.DoesNotContain("L31K02", main.Text);
	}

	[Fact]
	public void Locks_by_purchase_order_show_the_sales_order_line()
	{
		fx.Execute("DELETE FROM 生产控制_锁定母件 WHERE 生产订单号 = 'L31P01'");
		fx.Execute("INSERT INTO 生产控制_锁定母件 (生产订单号, 类型, 物料编号, 行号, 销售订单号, 销售订单行号, 生产数量, 库存单位, 预完工日, 创建日期) VALUES ('L31P01', '4', 'LQ31-P', 1, 'S31P1', 7, 4, 'PCS', '2031-07-01', '2031-06-01')");
		var f = Jobs.OpenEntry(fx.Login(), Group, Dir + "lock.aspx").Frame("frame_main").Form();
		// Ticking item 2 and posting back re-renders the dialog with the purchase-order boxes,
		// which leads to lock3.aspx.
		f.Check("RadioButtonList1", true, "2");
		f = f.PostBack("RadioButtonList1$2").Form();
		f["txtOrderNum1"] = "L31P01";
		f["txtOrderNum2"] = "L31P01";
		var view = f.Toolbar("Toolbar1", "btnOK");
		Assert.EndsWith("/lock3.aspx", view.Url.AbsolutePath);
		var grid = Pick(view.Frame("frame_left"), view.Frame("frame_main"), "采购订单号", "L31P01").Table("DataGridPro1_theDataGrid");
		// The column is found by its header text in the first grid row, so the check does not
		// depend on column order. The expected 7 is the 销售订单行号 seeded above.
		int col = Array.IndexOf(grid[0], "销售订单行号");
		Assert.True(col >= 0, string.Join(" | ", grid[0]));
		Assert.Equal("7", grid.Single(r => r.Contains("LQ31-P"))[col]);
	}

	[Fact]
	public void Print_locked_orders_by_material_hands_the_range_to_the_preview()
	{
		var f = Jobs.OpenEntry(fx.Login(), Group, Dir + "lockorder.aspx").Frame("frame_main").Form();
		// Item 1 switches the print to the material range, which picks printlockorder2.rpt and
		// bounds 物料编号 in the formula.
		f.Check("RadioButtonList1", true, "1");
		f = f.PostBack("RadioButtonList1$1").Form();
		f["txtMaterialNum1"] = "LQ31-A";
		f["txtMaterialNum2"] = "LQ31-Z";
		var preview = f.Toolbar("Toolbar1", "btnOK");
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		// The preview shows the report's full path under the repository root.
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/Purchase/Print/printlockorder2.rpt"), shown);
		Assert.Contains("{生产控制_锁定母件.物料编号}>='LQ31-A'", shown);
	}

	[Fact]
	public void Unapproved_orders_want_the_end_of_the_range()
	{
		var f = Jobs.OpenEntry(fx.Login(), Group, Dir + "offauditingorder.aspx").Frame("frame_main").Form();
		// After the postback only the order-number boxes are rendered; the sales-order end box
		// must be gone.
		f.Check("RadioButtonList1", true, "2");
		var page = f.PostBack("RadioButtonList1$2");
		Assert.NotNull(page.ById("txtOrderNum2"));
		Assert.Null(page.ById("txtSalesOrderNum2"));
		f = page.Form();
		f["txtOrderNum1"] = "Q31C01";
		Assert.True(f.Toolbar("Toolbar1", "btnOK").HasScript("此栏位必须填入！"));
		f["txtOrderNum2"] = "Q31C09";
		var r = f.Toolbar("Toolbar1", "btnOK");
		Assert.Equal(200, r.Status);
		// With both ends filled, the required-field script must not come back.
		Assert.False(r.HasScript("此栏位必须填入！"));
	}

	[Fact]
	public void Plan_of_bought_items_shows_what_orders_do_not_cover_yet()
	{
		fx.Execute("DELETE FROM 计划管理_供需主表 WHERE 预测单号 = 'S31P1'");
		// 10 is suggested for PQ31-B and order Q31P01 covers 4 of it for S31P1, so the main grid
		// should show 10 - 4 = 6. PQ31-M, of 类型 '0', must not be listed under 采购件.
		fx.Execute("INSERT INTO 计划管理_供需主表 (预测单号, 预测行号, 物料编号, 类型, 建议计划量, 供需日期, 预开工日, 预完工日) VALUES ('S31P1', 1, 'PQ31-B', '4', 10, '2031-06-01', '2031-05-20', '2031-06-01')");
		fx.Execute("INSERT INTO 计划管理_供需主表 (预测单号, 预测行号, 物料编号, 类型, 建议计划量, 供需日期, 预开工日, 预完工日) VALUES ('S31P1', 2, 'PQ31-M', '0', 5, '2031-06-01', '2031-05-20', '2031-06-01')");
		SeedOrderLine("Q31P01", 1, "PQ31-B", 4, 0, "S31P1");
		var f = Jobs.OpenEntry(fx.Login(), Group, Dir + "plan.aspx").Frame("frame_main").Form();
		f.Select("DropDownList1", "采购件");
		f = f.PostBack("DropDownList1").Form();
		// The postback copies the dropdown's text into txtQuerySelect, which carries the choice to
		// the query.
		Assert.Equal("采购件", f["txtQuerySelect"]);
		f["txtSalesOrderNum1"] = "S31P0";
		f["txtSalesOrderNum2"] = "S31P9";
		var view = f.Toolbar("Toolbar1", "btnOK");
		Assert.EndsWith("/plan4.aspx", view.Url.AbsolutePath);

		var main = Pick(view.Frame("frame_left"), view.Frame("frame_main"), "销售订单号", "S31P1");
		var row = main.Table("DataGridPro1_theDataGrid").Single(r => r.Contains("PQ31-B"));
		Assert.Contains("6", row);
		Assert.DoesNotContain("PQ31-M", main.Text);
	}

	[Fact]
	public void Print_plan_of_subcontracted_items_by_material_hands_the_range_to_the_preview()
	{
		var f = Jobs.OpenEntry(fx.Login(), Group, Dir + "purchaseplan.aspx").Frame("frame_main").Form();
		// Material range first, then 委外件; the formula then selects 类型 '6' and bounds 物料编号 from
		// above.
		f.Check("RadioButtonList1", true, "1");
		f = f.PostBack("RadioButtonList1$1").Form();
		f.Select("DropDownList1", "委外件");
		f = f.PostBack("DropDownList1").Form();
		f["txtMaterialNum1"] = "PQ31-A";
		// Only the start of the material range is filled here, so the print must be refused.
		var refused = f.Toolbar("Toolbar1", "btnOK");
		Assert.True(refused.HasScript("此栏位必须填入！"));
		f["txtMaterialNum2"] = "PQ31-Z";
		var preview = f.Toolbar("Toolbar1", "btnOK");
		var shown = preview.Frame("main").Text;
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/Purchase/Print/printpurchaseplan13.rpt"), shown);
		Assert.Contains("{计划管理_供需主表.类型}='6'", shown);
		Assert.Contains("{计划管理_供需主表.物料编号}<='PQ31-Z'", shown);
	}

	[Fact]
	public void Receipt_detail_lists_the_receipts_of_the_material_range()
	{
		SeedOrderLine("Q31T01", 1, "TQ31-A", 10, 6, "S31T1");
		fx.Execute("DELETE FROM 仓储库存_业务子表 WHERE 单据编号 = 'R31T01'");
		fx.Execute("DELETE FROM 仓储库存_业务主表 WHERE 单据编号 = 'R31T01'");
		fx.Execute("INSERT INTO 仓储库存_业务主表 (业务编号, 状态, 单据编号, 单据日期, 采购订单号) VALUES ('6101', '1', 'R31T01', '2031-06-02', 'Q31T01')");
		fx.Execute("INSERT INTO 仓储库存_业务子表 (业务编号, 单据编号, 物料编号, 采购订单号, 采购订单行号, 数量, 行号) VALUES ('6101', 'R31T01', 'TQ31-A', 'Q31T01', 1, 6, 1)");
		var entry = Jobs.OpenEntry(fx.Login(), Group, Dir + "test.aspx");
		var middle = entry.Frame("middle");
		var main = entry.Frame("main");

		var f = middle.Form();
		f["txtMaterialNum1"] = "TQ31-A";
		f["txtMaterialNum2"] = "TQ31-Z";
		f.Check("RadioButtonList1", true, "1");
		// The postback answer only retargets test_main's form by script, so the test submits the
		// main frame's form itself to get the list.
		var r = f.PostBack("RadioButtonList1$0");
		Assert.True(r.HasScript("test_main.action"), string.Join("\n", r.Scripts));
		var list = main.Form().Submit();
		var row = list.Table("DataGridPro1_theDataGrid").Single(x => x.Contains("R31T01"));
		Assert.Contains("Q31T01", row);
		Assert.Contains("S31T1", row);
	}

	[Fact]
	public void Plan_of_a_material_whose_code_holds_an_ampersand_shows_its_lines()
	{
		fx.Execute("DELETE FROM 计划管理_供需主表 WHERE 预测单号 = 'S31A1'");
		// A material code containing '&', which would end a query value if it were not encoded.
		fx.Execute("INSERT INTO 计划管理_供需主表 (预测单号, 预测行号, 物料编号, 类型, 建议计划量, 供需日期, 预开工日, 预完工日) VALUES ('S31A1', 1, 'AQ31&B', '4', 10, '2031-06-01', '2031-05-20', '2031-06-01')");
		var f = Jobs.OpenEntry(fx.Login(), Group, Dir + "plan.aspx").Frame("frame_main").Form();
		f.Check("RadioButtonList1", true, "1");
		f = f.PostBack("RadioButtonList1$1").Form();
		f["txtMaterialNum1"] = "AQ31&B";
		f["txtMaterialNum2"] = "AQ31&B";
		var view = f.Toolbar("Toolbar1", "btnOK");
		Assert.EndsWith("/plan11.aspx", view.Url.AbsolutePath);
		// the row click hands the code to the main frame in its action URL: the & must not cut it short
		var main = Pick(view.Frame("frame_left"), view.Frame("frame_main"), "物料编号", "AQ31&B");
		Assert.Contains("S31A1", main.Text);
	}

	// 采购报表 (Purchase/Print) and 询价管理 (Purchase/Quaere) cases

	[Fact]
	public void Print_purchases_of_a_supplier_code_with_a_quote_keeps_the_formula_whole()
	{
		var f = Jobs.OpenEntry(fx.Login(), "采购报表", "Purchase/Print/printpurchase.aspx").Frame("frame_main").Form();
		// Both ends of the supplier range hold a quote, which the formula must double to 'O''31'
		// to stay one string literal.
		f["txtProvider1"] = "O'31";
		f["txtProvider2"] = "O'31";
		// The ends of the order and date ranges are filled only so that the required-field checks
		// pass.
		f["txtOrderNum2"] = "ZZ";
		f["txtDate2"] = "2031-12-31";
		var shown = f.Toolbar("Toolbar1", "btnOK").Frame("main").Text;
		Assert.Contains("{采购进货_订单子表.供应商}>='O''31'", shown);
		Assert.Contains("{采购进货_订单子表.供应商}<='O''31'", shown);
	}

	[Fact]
	public void An_enquiry_price_that_is_no_number_leaves_the_form_standing()
	{
		// A rate of 17 is inserted only when none exists, so the 17 typed into x3 has a row to
		// resolve to, whatever earlier runs left.
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_税率编号 WHERE 税率 = 17") == 0)
			fx.Execute("INSERT INTO 基础信息_税率编号 (税率编号, 税率) VALUES ('Q17', 17)");
		// 增加 on the top frame prepares the add state, and submitting the main frame's form loads
		// the add page.
		var j = Jobs.Open(fx.Login(), "询价管理", "Purchase/Quaere/creat.aspx");
		j.Top.Form().Toolbar("Toolbar1", "btnAdd");
		var main = j.Entry.Frame("frame_main").Form().Submit();
		var f = main.Form();
		f["x3"] = "17";
		// leaving the price box, then the rate box: a price that is no number leaves the page standing
		f["x10"] = "12a";
		// Each blur is posted to create_main.aspx with its query, and the form of each answer
		// feeds the next post, so the page's state carries from the price blur to the rate blur.
		foreach (var blur in new[] { "priceonblur=x10", "rateonblur=true" })
		{
			var r = main.Browser.Post(new Uri(main.Url, "create_main.aspx?" + blur), f.Fields);
			Assert.True(r.Status == 200, blur + "\n" + r.Text);
			Assert.Equal("12a", r.Form()["x10"]);
			f = r.Form();
		}
		// a number gets its tax price
		f["x10"] = "10";
		// A price of 10 at a rate of 17 gives the tax price 10 × 1.17 = 11.7 in x11.
		Assert.Equal("11.7", main.Browser.Post(new Uri(main.Url, "create_main.aspx?priceonblur=x10"), f.Fields).Form()["x11"]);
	}
}
