using Xunit;
using static Brametra.Tests.Jobs;

namespace Brametra.Tests;

/// <summary>
/// inventory/Query and inventory/Print (仓储库存 / 库存查询、库存报表): the queries and prints driven from the
/// menu through their frames, and the shared 筛选 dialog (common_filter_frame) that pages of many modules open.
/// </summary>
[Collection("brametra")]
public class InventoryQueryTests
{
	readonly BrametraFixture fx;
	public InventoryQueryTests(BrametraFixture fx) { this.fx = fx; }

	static string Key(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

	/// <summary>筛选 (CommonUtility/xuUtility/filter.htm holding common_filter_frame): a value is required, 选择
	/// lists the field's values, a hand-edited clause is not run, 确定 narrows the opener's grid to the chosen row.</summary>
	[Fact]
	public void Shared_filter_dialog_narrows_the_opener_to_the_chosen_value()
	{
		string k1 = Key("筛"), k2 = Key("筛");
		fx.Execute("INSERT INTO 协同办公_邮编区号 (省份, 地区名称, 邮政编码, 区号) VALUES (N'江苏', @a, N'y1', N'y1'), (N'江苏', @b, N'y2', N'y2')",
			("@a", k1), ("@b", k2));
		var j = new Job { Entry = OpenEntry(fx.Login(), "公共信息", "Office/publicInfo/AreaCode.aspx") };
		j.Top = j.Entry.Frame("frame_top");
		j.Main = j.Entry.Frame("frame_main");
		var opened = j.Top.Form().Toolbar("Toolbar1", "btnFilter");
		Assert.True(opened.HasScript("CommonUtility/xuUtility/filter.htm"), string.Join("\n", opened.Scripts));
		var f = opened.Get("../../CommonUtility/xuUtility/filter.htm").Frame("frame_dialog").Form();
		f.Select("ddlField", "地区名称");
		Assert.Contains("筛选值不能为空！", f.Toolbar("Toolbar1", "btnAdd").Alerts);

		f = f.Toolbar("Toolbar1", "btnChoose").Form();                 // 选择: the field's values in a list
		Assert.Contains(f.Options("ddlFieldMembers"), o => o.Text == k1);
		f.Select("ddlFieldMembers", k1);
		f = f.Toolbar("Toolbar1", "btnAdd").Form();
		Assert.Contains("地区名称='" + k1 + "'", f["txtFilterClause"]);
		f["txtFilterClause"] = "地区名称 ==";                            // a hand-edited clause is not run: the built one is
		Assert.True(Returned(f.Toolbar("Toolbar1", "btnOK")));

		j.Top = opened.Form().Submit();
		Assert.True(j.Top.HasScript("AreaCode_main.aspx?Event=Filter"), string.Join("\n", j.Top.Scripts));
		j.Main = j.Main.Browser.Post(new Uri(j.Main.Url, "AreaCode_main.aspx?Event=Filter"), j.Main.Form().Fields);
		Assert.Contains(k1, j.Main.Text);
		Assert.DoesNotContain(k2, j.Main.Text);
	}

	/// <summary>数量查询 / 金额查询: the month's movements of an item over all warehouses (按账套) and in one warehouse
	/// (按仓库); a month out of range and 按仓库 without a warehouse are refused.</summary>
	[Theory]
	[InlineData("number", "数量")]
	[InlineData("money", "金额")]
	public void Period_query_shows_the_months_movements_of_an_item(string page, string what)
	{
		string item = Key("Q"), depot = Key("D").Substring(0, 6);
		fx.Execute("INSERT INTO 仓储库存_期初物料 (物料编号, 年, 月, 期初" + what + ", " + what + "1, " + what + "3, 平均成本) VALUES (@i, 2038, 4, 11, 7, 2, 1.5)", ("@i", item));
		fx.Execute("INSERT INTO 仓储库存_期初仓库 (物料编号, 仓库编号, 年, 月, 期初" + what + ", " + what + "1, " + what + "3) VALUES (@i, @d, 2038, 4, 5, 4, 1)", ("@i", item), ("@d", depot));
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称) VALUES (@d, @d)", ("@d", depot));
		var j = Open(fx.Login(), "库存查询", "inventory/Query/" + page + ".aspx");
		var f = j.Top.Form();
		f["txtGoods"] = item; f["txtYear"] = "2038"; f["txtMonth"] = "13";
		Assert.Contains("月份不正确！", f.Toolbar("Toolbar1", "btnQuery").Alerts);

		f["txtMonth"] = "4";
		var r = f.Toolbar("Toolbar1", "btnQuery");
		Assert.True(r.HasScript(page + "_mainA.aspx?Show=Yes"), string.Join("\n", r.Scripts));
		var main = j.Main.Get(page + "_mainA.aspx?Show=Yes");
		Assert.True(main.HasScript("txtGroup.value = '11'"), string.Join("\n", main.Scripts));
		Assert.Equal("7", main.Form()["TextBox1"]);
		Assert.Equal("2", main.Form()["TextBox3"]);

		f = r.Form();
		f["Toolbar1$0"] = "按仓库";
		f = f.Submit().Form();
		Assert.Contains("仓库编号不能为空！", f.Toolbar("Toolbar1", "btnQuery").Alerts);
		f["txtDepot"] = depot;
		r = f.Toolbar("Toolbar1", "btnQuery");
		Assert.True(r.HasScript(page + "_mainB.aspx?Show=Yes"), string.Join("\n", r.Scripts));
		main = j.Main.Get(page + "_mainB.aspx?Show=Yes");
		Assert.True(main.HasScript("txtGroup.value = '5'"), string.Join("\n", main.Scripts));
		Assert.Equal("4", main.Form()["TextBox1"]);
	}

	/// <summary>期初查询: a changed item code shows the opening total and the opening of each warehouse, by
	/// quantity and (期初金额) by value; a bad year is refused.</summary>
	[Fact]
	public void Opening_query_lists_the_items_opening_per_warehouse()
	{
		string item = Key("B"), d1 = Key("W").Substring(0, 6), d2 = Key("W").Substring(0, 6);
		fx.Execute("INSERT INTO 仓储库存_期初物料 (物料编号, 年, 月, 期初数量, 期初金额) VALUES (@i, 2037, 2, 9, 90)", ("@i", item));
		fx.Execute("INSERT INTO 仓储库存_期初仓库 (物料编号, 仓库编号, 年, 月, 期初数量, 期初金额) VALUES (@i, @a, 2037, 2, 4, 40), (@i, @b, 2037, 2, 5, 50)",
			("@i", item), ("@a", d1), ("@b", d2));
		var j = Open(fx.Login(), "库存查询", "inventory/Query/begin.aspx");
		var f = j.Top.Form();
		f["txtGoods"] = item; f["txtYear"] = "20x"; f["txtMonth"] = "2";
		Assert.Contains("年份类型出错！", f.Submit().Alerts);

		f["txtYear"] = "2037";
		var r = f.Submit();                                            // the item code changed: its opening shows
		Assert.Equal("9", r.Form()["txtGroup"]);
		Assert.True(r.HasScript("begin_main_number.aspx?Show=Yes"), string.Join("\n", r.Scripts));
		var main = j.Main.Get("begin_main_number.aspx?Show=Yes");
		Assert.True(RowIndex(main, "仓库编号", d1) >= 0 && RowIndex(main, "仓库编号", d2) >= 0, main.Text);

		f = r.Form();
		f["Toolbar1$0"] = "期初金额";
		f["txtGoods"] = "";
		f = f.Submit().Form();
		f["txtGoods"] = item;
		r = f.Submit();
		Assert.Equal("90", r.Form()["txtGroup"]);
		Assert.True(r.HasScript("begin_main_money.aspx?Show=Yes"), string.Join("\n", r.Scripts));
		main = j.Main.Get("begin_main_money.aspx?Show=Yes");
		Assert.Contains("50", main.Text);
	}

	/// <summary>金额报表: a month with stock rows hands monthReport.rpt with the printer's post, the period and
	/// the detail flag to the preview; a month without rows and a bad month are refused.</summary>
	[Fact]
	public void Value_report_prints_a_month_with_stock()
	{
		fx.Execute("INSERT INTO 仓储库存_期初物料 (物料编号, 年, 月, 期初数量, 期初金额) VALUES (@i, 2036, 8, 3, 30), (@j, 2036, 8, 1, 10)",
			("@i", Key("P")), ("@j", Key("P")));
		var f = OpenEntry(fx.Login(), "库存报表", "inventory/Print/money.aspx").Frame("main").Form();
		f["txtYear"] = "2036"; f["txtMonth"] = "0";
		Assert.Contains("月份不正确！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		f["txtMonth"] = "9";
		Assert.Contains("没有数据处理！", f.Toolbar("Toolbar1", "btnOK").Alerts);

		f["txtMonth"] = "8";
		f["CheckBox1"] = "on";
		var preview = f.Toolbar("Toolbar1", "btnOK");
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/inventory/print/monthReport.rpt"), shown);
		Assert.Contains("[交易年月： 2036/8]", shown);
		Assert.Contains("系统管理员", shown);
	}

	/// <summary>库存报表, 再订货点报表, 负库存统计报表: an empty end of the range is refused; a range hands the
	/// page's report with its selection formula to the preview.</summary>
	[Theory]
	[InlineData("praxis.aspx", "CrystalReport1.rpt", "{仓储库存_平均成本.物料编号} >= 'A' AND {仓储库存_平均成本.物料编号} <= 'Z'")]
	[InlineData("reorderpoint.aspx", "CrystalReport3.rpt", "{物料档案_基本档案.物料编号} >= 'A' AND {物料档案_基本档案.物料编号} <= 'Z'")]
	[InlineData("exception.aspx", "CrystalReport4.rpt", "{仓储库存_平均成本.现有量} < 0")]
	public void Range_report_prints_its_selection(string entry, string report, string formula)
	{
		var f = OpenEntry(fx.Login(), "库存报表", "inventory/Print/" + entry).Frame("main").Form();
		f["txtStartPart"] = "A";
		Assert.Contains("此栏位必须输入!", f.Toolbar("Toolbar1", "btnPrint").Alerts);
		foreach (var (start, end, v) in new[] { ("txtStartPart", "txtEndPart", "Z"), ("txtStartProc", "txtEndProc", "ZZ"), ("txtStartLotno", "txtEndLotno", "ZZ") })
			if (f.Fields.Any(x => x.Key == end)) f[end] = v;
		var preview = f.Toolbar("Toolbar1", "btnPrint");
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/Inventory/Print/" + report), shown);
		Assert.Contains(formula, shown);
	}

	/// <summary>物料流水账明细查询: the adjustment lines of an item in a warehouse within the month, each with
	/// its balance over the month's opening; lines of another month stay out; an unknown warehouse is refused.</summary>
	[Fact]
	public void Movement_history_lists_the_items_lines_of_the_month()
	{
		string item = Key("M"), depot = Key("D").Substring(0, 6), d1 = Key("J"), d2 = Key("J"), d3 = Key("J");
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称) VALUES (@d, @d)", ("@d", depot));
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称) VALUES (@i, N'流水物料')", ("@i", item));
		fx.Execute("INSERT INTO 仓储库存_期初仓库 (物料编号, 仓库编号, 年, 月, 期初数量) VALUES (@i, @d, 2035, 3, 10)", ("@i", item), ("@d", depot));
		fx.Execute("INSERT INTO 仓储库存_调整主表 (业务编号, 单据编号, 验收日期, 业务单位) VALUES ('ADJI', @a, '2035-03-05', ''), ('ADJI', @b, '2035-03-20', ''), ('ADJI', @c, '2035-04-02', '')",
			("@a", d1), ("@b", d2), ("@c", d3));
		fx.Execute("INSERT INTO 仓储库存_调整子表 (业务编号, 单据编号, 行号, 物料编号, 调入仓库, 数量) VALUES ('ADJI', @a, 1, @i, @d, 2), ('ADJI', @b, 1, @i, @d, -3), ('ADJI', @c, 1, @i, @d, 5)",
			("@a", d1), ("@b", d2), ("@c", d3), ("@i", item), ("@d", depot));
		var j = Open(fx.Login(), "库存查询", "inventory/Query/operation.aspx");
		var f = j.Top.Form();
		f["txtYear"] = "2035"; f["txtMonth"] = "3"; f["txtGoods"] = item; f["txtDepot"] = "没有";
		Assert.Contains("仓库编号不存在！", f.Submit().Alerts);

		f["txtDepot"] = depot;
		var r = f.Submit();
		Assert.Equal("10", r.Form()["txtFirstNumber"]);
		Assert.Equal("流水物料", r.Form()["txtName"]);
		Assert.True(r.HasScript("operation_main.aspx"), string.Join("\n", r.Scripts));
		var main = j.Main.Get("operation_main.aspx");
		Assert.True(RowIndex(main, "单据编号", d1) >= 0 && RowIndex(main, "单据编号", d2) >= 0, main.Text);
		Assert.True(RowIndex(main, "单据编号", d3) < 0, main.Text);
		Assert.Contains("12", main.Text);
	}

	/// <summary>明细账 and 流水账 by item: an empty end item is refused; a range and period hand the ledger report
	/// with the item range and the period in its selection to the preview.</summary>
	[Theory]
	[InlineData("particular.aspx", "CrystalReport7.rpt", "{仓储库存_调整主表.验收日期} >=CDate('2035/3/1') AND {仓储库存_调整主表.验收日期} <= CDate('2035/3/31')")]
	[InlineData("wastebook.aspx", "CrystalReport5.rpt", "{仓储库存_期初物料.年} = 2035 AND {仓储库存_期初物料.月}= 3")]
	public void Ledger_prints_an_item_range_for_a_period(string entry, string report, string period)
	{
		var f = OpenEntry(fx.Login(), "库存报表", "inventory/Print/" + entry).Frame("frame_main").Form();
		f["txtStartPart"] = "A";
		Assert.Contains("此栏位必须输入!", f.Toolbar("Toolbar1", "btnPrint").Alerts);
		f["txtEndPart"] = "Z";
		foreach (var (k, v) in new[] { ("txtStartDate", "2035/3/1"), ("txtEndDate", "2035/3/31"), ("txtYear", "2035"), ("txtMonth", "3") })
			if (f.Fields.Any(x => x.Key == k)) f[k] = v;
		var preview = f.Toolbar("Toolbar1", "btnPrint");
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/Inventory/Print/" + report), shown);
		Assert.Contains("{仓储库存_调整子表.物料编号} >= 'A' AND {仓储库存_调整子表.物料编号} <= 'Z'", shown);
		Assert.Contains(period, shown);
	}

	/// <summary>收发汇总表: the document lines of an item and warehouse range within two dates are printed
	/// (pr_XprintCollectReport counts them); an empty end item and a range without lines are refused.</summary>
	[Fact]
	public void Receive_issue_summary_prints_the_lines_of_a_range()
	{
		string k = Key("CL"), doc = Key("S");
		fx.Execute("INSERT INTO 仓储库存_业务主表 (业务编号, 单据编号, 单据日期) VALUES ('6101', @s, '2034-05-10')", ("@s", doc));
		fx.Execute("INSERT INTO 仓储库存_业务子表 (业务编号, 单据编号, 行号, 物料编号, 调入仓库, 数量) VALUES ('6101', @s, 1, @a, 'W1', 3), ('6101', @s, 2, @b, 'W1', 4)",
			("@s", doc), ("@a", k + "1"), ("@b", k + "2"));
		var f = OpenEntry(fx.Login(), "库存报表", "inventory/Print/collect.aspx").Frame("main").Form();
		f["txtStartGoods"] = k; f["txtStartDepot"] = "W"; f["txtEndDepot"] = "W9";
		f["txtStartDate"] = "2034/5/1"; f["txtEndDate"] = "2034/5/31";
		Assert.Contains("结束编号不能为空！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		f["txtEndGoods"] = k + "0";
		Assert.Contains("没有数据处理！", f.Toolbar("Toolbar1", "btnOK").Alerts);

		f["txtEndGoods"] = k + "9";
		var preview = f.Toolbar("Toolbar1", "btnOK");
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/inventory/print/collectReport.rpt"), shown);
		Assert.Contains("[物料编号： " + k + " -- " + k + "9]", shown);
	}

	/// <summary>库存状况查询 按物料: 查询 opens the item range dialog (an empty end refused); its range lists the
	/// items with their stock on hand in the left frame.</summary>
	[Fact]
	public void Stock_status_lists_the_items_of_a_range()
	{
		string k = Key("CS");
		foreach (var (i, q) in new[] { (k + "1", 6), (k + "2", 8) })
		{
			fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 库存) VALUES (@i, @i, 'S')", ("@i", i));
			fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 使用状态) VALUES (@i, '1')", ("@i", i));
			fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 现有数量) VALUES (@i, @q)", ("@i", i), ("@q", q));
		}
		var entry = OpenEntry(fx.Login(), "库存查询", "inventory/Query/circs.aspx");
		var left = entry.Frame("frame_left");
		var opened = entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnQuery");
		Assert.True(opened.HasScript("query_goods.aspx"), string.Join("\n", opened.Scripts));
		var f = opened.Get("query_goods.aspx").Frame("frame_dialog").Form();
		f["txtStartGoods"] = k;
		Assert.Contains("结束编号不能为空！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		f["txtEndGoods"] = k + "9";
		Assert.True(Returned(f.Toolbar("Toolbar1", "btnOK")));
		left = left.Form().Submit();                                   // the dialog's opener: circs_leftA
		Assert.True(RowIndex(left, "物料编号", k + "1") >= 0 && RowIndex(left, "物料编号", k + "2") >= 0, left.Text);
		Assert.Contains("8", left.Text);
	}

	/// <summary>库存状况查询 按物料 lists an item made in 物料主档维护: the page leaves 使用状态 to the column's default,
	/// an item in use (the list keeps out 作废 items, 4, and so kept out every item the program made while it was NULL).</summary>
	[Fact]
	public void Stock_status_lists_an_item_made_in_the_item_master()
	{
		string k = "SM" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_物料分类 WHERE 分类编号 = '97'") == 0)
			fx.Execute("INSERT INTO 物料档案_物料分类 (分类编号, 分类名称, 末级标志, 编号级次) VALUES ('97', N'状况测试', 1, 1)");
		var b = fx.Login();
		Assert.Empty(ProductDataTests.AddItem(ProductDataTests.OpenItems(b, "97"), k, "状况物料").Alerts);
		var entry = OpenEntry(b, "库存查询", "inventory/Query/circs.aspx");
		var left = entry.Frame("frame_left");
		var f = entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnQuery").Get("query_goods.aspx").Frame("frame_dialog").Form();
		f["txtStartGoods"] = k; f["txtEndGoods"] = k;
		Assert.True(Returned(f.Toolbar("Toolbar1", "btnOK")));
		left = left.Form().Submit();
		Assert.True(RowIndex(left, "物料编号", k) >= 0, left.Text);
	}

	/// <summary>库存调整单查询: double-clicking the number opens the adjustment picker that lists the document; an
	/// unknown number is refused; a number shows its date and 查询 lists its lines with item and warehouse.</summary>
	[Fact]
	public void Adjustment_query_lists_the_lines_of_a_document()
	{
		string doc = Key("AJ"), i1 = Key("AI"), i2 = Key("AI");
		fx.Execute("INSERT INTO 仓储库存_调整主表 (业务编号, 单据编号, 验收日期) VALUES ('ADJI', @d, '2033-06-07')", ("@d", doc));
		fx.Execute("INSERT INTO 仓储库存_调整子表 (业务编号, 单据编号, 行号, 物料编号, 调入仓库, 数量) VALUES ('ADJI', @d, 1, @a, 'WA', 4), ('ADJI', @d, 2, @b, 'WB', -2)",
			("@d", doc), ("@a", i1), ("@b", i2));
		foreach (var i in new[] { i1, i2 })
		{
			fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称) VALUES (@i, @i)", ("@i", i));
			fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 库存单位) VALUES (@i, N'个')", ("@i", i));
		}
		var j = Open(fx.Login(), "库存查询", "inventory/Query/bill.aspx");
		var f = j.Top.Form();
		f["HiddenCommon"] = "单据编号";
		var r = f.Submit();
		Assert.True(r.HasScript("bill_choose.aspx"), string.Join("\n", r.Scripts));
		Assert.True(RowIndex(r.Get("bill_choose.aspx").Frame("frame_main"), "单据编号", doc) >= 0);

		f = r.Form();
		f["txtNumber"] = "没有" + doc;
		Assert.Contains("单据编号不存单或不需要查询！", f.Submit().Alerts);
		f["txtNumber"] = doc;
		r = f.Submit();
		Assert.Equal("2033/6/7", r.Form()["txtDate"]);
		r = r.Form().Toolbar("Toolbar1", "btnQuery");
		Assert.True(r.HasScript("bill_main.aspx?strNumber=" + doc), string.Join("\n", r.Scripts));
		var main = j.Main.Get("bill_main.aspx?strNumber=" + doc);
		Assert.True(RowIndex(main, "物料编号", i1) >= 0 && RowIndex(main, "物料编号", i2) >= 0, main.Text);
		Assert.Contains("WB", main.Text);
	}

	/// <summary>例外查询: the business picker lists 调拨 (TFO); an unknown code and an empty one are refused; TFO
	/// lists its transfer lines with the stock left.</summary>
	[Fact]
	public void Transfer_exception_query_lists_the_lines_of_a_business()
	{
		string d1 = Key("TX"), d2 = Key("TX");
		fx.Execute("INSERT INTO 仓储库存_调拨数量 (业务编号, 单据编号, 单据行号, 物料编号, 仓库编号, 数量, 现有数量, 交易日期) VALUES ('TFO', @a, 1, 'EX1', 'W1', 5, -3, '2033-02-02'), ('TFO', @b, 1, 'EX2', 'W2', 2, -1, '2033-02-03')",
			("@a", d1), ("@b", d2));
		var j = Open(fx.Login(), "库存查询", "inventory/Query/exception.aspx");
		var f = j.Top.Form();
		Assert.Contains("交易单号不能为空！", f.Toolbar("Toolbar1", "btnQuery").Alerts);
		f["HiddenCommon"] = "单据编号";
		var r = f.Submit();
		Assert.True(r.HasScript("trade_choose.aspx"), string.Join("\n", r.Scripts));
		Assert.Contains("调拨", r.Get("trade_choose.aspx").Frame("frame_main").Text);

		f = r.Form();
		f["txtNumber"] = "NOPE";
		Assert.Contains("业务编号不存在或不需要查询！", f.Submit().Alerts);
		f["txtNumber"] = "TFO";
		r = f.Submit();
		Assert.Equal("调拨", r.Form()["txtShow"]);
		r = r.Form().Toolbar("Toolbar1", "btnQuery");
		Assert.True(r.HasScript("exception_main.aspx?strNumber=TFO"), string.Join("\n", r.Scripts));
		var main = j.Main.Get("exception_main.aspx?strNumber=TFO");
		Assert.True(RowIndex(main, "单据编号", d1) >= 0 && RowIndex(main, "单据编号", d2) >= 0, main.Text);
	}

	/// <summary>月报表: an empty end item and a range without month rows are refused; the item and warehouse range
	/// of a month hands monthReport.rpt with the range to the preview, and 不分仓库 needs no warehouse.</summary>
	[Fact]
	public void Month_report_prints_the_range_of_a_month()
	{
		string k = Key("MR");
		fx.Execute("INSERT INTO 仓储库存_期初仓库 (物料编号, 仓库编号, 年, 月, 期初数量) VALUES (@a, 'MW1', 2032, 7, 3), (@b, 'MW2', 2032, 7, 4)", ("@a", k + "1"), ("@b", k + "2"));
		fx.Execute("INSERT INTO 仓储库存_期初物料 (物料编号, 年, 月, 期初数量) VALUES (@a, 2032, 7, 3)", ("@a", k + "1"));
		var f = OpenEntry(fx.Login(), "库存报表", "inventory/Print/month.aspx").Frame("main").Form();
		f["txtStartNumber"] = k; f["txtStartDepot"] = "MW"; f["txtEndDepot"] = "MW9"; f["txtYear"] = "2032"; f["txtMonth"] = "7";
		Assert.Contains("结束物料编号不能为空！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		f["txtEndNumber"] = k + "0";
		Assert.Contains("没有数据处理！", f.Toolbar("Toolbar1", "btnOK").Alerts);

		f["txtEndNumber"] = k + "9";
		var shown = f.Toolbar("Toolbar1", "btnOK").Frame("main").Text;
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/inventory/print/monthReport.rpt"), shown);
		Assert.Contains("[物料编号： " + k + " -- " + k + "9] [仓库编号： MW -- MW9] [交易年月： 2032/7]", shown);

		f.Select("DropDownList1", "不分仓库");
		f = f.Submit().Form();
		f["txtStartNumber"] = k; f["txtEndNumber"] = k + "9"; f["txtStartDepot"] = ""; f["txtEndDepot"] = "";
		shown = f.Toolbar("Toolbar1", "btnOK").Frame("main").Text;
		Assert.Contains("[物料编号： " + k + " -- " + k + "9] [交易年月： 2032/7]", shown);
	}

	/// <summary>综合报表: an empty end item is refused, and so is a range without movements in the month, and one
	/// that pr_WBprintMoneyReport refuses (it takes 9 characters of an item); a range with adjustments and a month
	/// row hands colligateA.rpt with the period to the preview.</summary>
	[Fact]
	public void Comprehensive_report_prints_the_moved_items_of_a_month()
	{
		string k = Key("CG").Substring(0, 8), doc = Key("CD");
		foreach (var i in new[] { k + "1", k + "2", k + "30" })
		{
			fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 购制) VALUES (@i, @i, 'P')", ("@i", i));
			fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号) VALUES (@i)", ("@i", i));
			fx.Execute("INSERT INTO 物料档案_成本档案 (物料编号, 平均成本) VALUES (@i, 2)", ("@i", i));
			fx.Execute("INSERT INTO 仓储库存_期初物料 (物料编号, 年, 月, 期初数量) VALUES (@i, 2031, 5, 1)", ("@i", i));
		}
		fx.Execute("INSERT INTO 仓储库存_调整主表 (业务编号, 单据编号, 验收日期) VALUES ('ADJI', @d, '2031-05-06')", ("@d", doc));
		fx.Execute("INSERT INTO 仓储库存_调整子表 (业务编号, 单据编号, 行号, 物料编号, 调入仓库, 数量) VALUES ('ADJI', @d, 1, @a, 'W1', 1), ('ADJI', @d, 2, @b, 'W1', 2), ('ADJI', @d, 3, @c, 'W1', 3)",
			("@d", doc), ("@a", k + "1"), ("@b", k + "2"), ("@c", k + "30"));
		var f = OpenEntry(fx.Login(), "库存报表", "inventory/Print/colligate.aspx").Frame("main").Form();
		f["txtStartProductID"] = k; f["txtYear"] = "2031"; f["txtMonth"] = "5";
		Assert.Contains("结束产品编号不能为空！", f.Toolbar("Toolbar1", "btnOk").Alerts);
		f["txtEndProductID"] = k + "0";
		Assert.Contains("查询条件内无数据可供打印！", f.Toolbar("Toolbar1", "btnOk").Alerts);
		f["txtStartProductID"] = k + "30"; f["txtEndProductID"] = k + "30";
		Assert.Contains(f.Toolbar("Toolbar1", "btnOk").Alerts, a => a.StartsWith("操作失败！"));

		f["txtStartProductID"] = k; f["txtEndProductID"] = k + "9";
		var preview = f.Toolbar("Toolbar1", "btnOk");
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/inventory/Print/colligateA.rpt"), shown);
		Assert.Contains("[单据年月2031/5]", shown);
	}

	/// <summary>单据打印: the number picker lists the documents of the chosen type; an empty end number and a range
	/// without documents are refused; 调整单 over a number and
	/// date range hands billofdocument_adjust.rpt with that range and the business code to the preview.</summary>
	[Fact]
	public void Document_print_prints_the_adjustments_of_a_range()
	{
		string k = Key("BD"), item = Key("BI");
		fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号) VALUES (@i)", ("@i", item));
		fx.Execute("INSERT INTO 仓储库存_业务主表 (业务编号, 单据编号, 单据日期, 有无订单, 状态) VALUES ('ADJI', @a, '2030-03-03', 'R', 'CL'), ('ADJI', @b, '2030-03-09', 'R', 'CL')", ("@a", k + "1"), ("@b", k + "2"));
		fx.Execute("INSERT INTO 仓储库存_业务子表 (业务编号, 单据编号, 行号, 物料编号, 调入仓库, 数量) VALUES ('ADJI', @a, 1, @i, 'W1', 1), ('ADJI', @b, 1, @i, 'W1', 2)",
			("@a", k + "1"), ("@b", k + "2"), ("@i", item));
		var f = OpenEntry(fx.Login(), "库存报表", "inventory/Print/billofdocument.aspx").Frame("main").Form();
		f["RadioButtonList1"] = "调整单";
		f["HiddenCommon"] = "起始单据编号";
		var r = f.Submit();                                            // double-click: the documents of the type
		Assert.True(r.HasScript("billofdocument_business_choose.aspx"), string.Join("\n", r.Scripts));
		var picked = r.Get("billofdocument_business_choose.aspx").Frame("frame_main");
		Assert.True(RowIndex(picked, "交易单号", k + "1") >= 0 && RowIndex(picked, "交易单号", k + "2") >= 0, picked.Text);

		f = r.Form();
		f["txtStartOddnumber"] = k; f["txtStartDate"] = "2030-03-01"; f["txtEndDate"] = "2030-03-31";
		Assert.Contains("结束单据编号不允许为空，请填写！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		f["txtEndOddnumber"] = k + "0";
		Assert.Contains("查询条件内无数据可供打印！", f.Toolbar("Toolbar1", "btnOK").Alerts);

		f["txtEndOddnumber"] = k + "9";
		var preview = f.Toolbar("Toolbar1", "btnOK");
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/inventory/Print/billofdocument_adjust.rpt"), shown);
		Assert.Contains("{仓储库存_业务子表.单据编号} >='" + k + "')", shown);
		Assert.Contains("{仓储库存_业务子表.单据编号} <='" + k + "9')", shown);
		Assert.Contains("({仓储库存_业务子表.业务编号} = 'ADJI' )", shown);
	}

	/// <summary>采购入库报表: an empty end item and crossed months are refused; the month rows of purchased items
	/// hand purchase_Print.rpt with the item range and the months to the preview.</summary>
	[Fact]
	public void Purchase_receipt_report_prints_the_months_of_an_item_range()
	{
		string k = Key("PR");
		foreach (var i in new[] { k + "1", k + "2" })
		{
			fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 购制) VALUES (@i, @i, 'P')", ("@i", i));
			fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 库存单位) VALUES (@i, N'个')", ("@i", i));
			fx.Execute("INSERT INTO 仓储库存_期初物料 (物料编号, 年, 月, 期初数量, 数量1) VALUES (@i, 2029, 2, 1, 5), (@i, 2029, 3, 6, 2)", ("@i", i));
		}
		var f = OpenEntry(fx.Login(), "库存报表", "inventory/Print/purchase.aspx").Frame("main").Form();
		f["txtStartMaterielNumber"] = k; f["txtYear"] = "2029"; f["txtMonth1"] = "3"; f["txtMonth2"] = "2";
		Assert.Contains("结束物料编号不允许为空，请填写！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		f["txtEndMaterielNumber"] = k + "9";
		Assert.Contains("输入月份范围出错！", f.Toolbar("Toolbar1", "btnOK").Alerts);

		f["txtMonth1"] = "2"; f["txtMonth2"] = "3";
		var preview = f.Toolbar("Toolbar1", "btnOK");
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/inventory/Print/purchase_Print.rpt"), shown);
		Assert.Contains("2029/2 至 2029/3", shown);
		Assert.Contains("{仓储库存_期初物料.物料编号} >='" + k + "')", shown);
		Assert.Contains("{仓储库存_期初物料.物料编号} <='" + k + "9')", shown);
	}

	/// <summary>批号来源报表: an empty lot is refused, and so is a lot without remarks; a lot with its receipt
	/// remark hands sourceA.rpt with item and lot to the preview. 追踪报表 and its picker open (both empty pages).</summary>
	[Fact]
	public void Lot_source_report_prints_a_lots_remarks()
	{
		string item = Key("LS"), lot = Key("L");
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称) VALUES (@i, @i)", ("@i", item));
		fx.Execute("INSERT INTO 仓储库存_批号备注主表 (编号类型, 验收单号, 验收单行号, 物料编号, 批次编号, 采购订单号, 采购订单行号, 验收日期, 供应商编号) VALUES ('P', 'YS1', 1, @i, @l, 'PO1', 1, '2028-01-05', 'S1')",
			("@i", item), ("@l", lot));
		var b = fx.Login();
		var f = OpenEntry(b, "库存报表", "inventory/Print/source.aspx").Frame("main").Form();
		f["txtMaterielID"] = item;
		Assert.Contains("批号不能为空！", f.Toolbar("Toolbar1", "btnOk").Alerts);
		f["txtLotNo"] = lot + "X";
		Assert.Contains("查询条件内无数据可供打印！", f.Toolbar("Toolbar1", "btnOk").Alerts);

		f["txtLotNo"] = lot;
		var preview = f.Toolbar("Toolbar1", "btnOk");
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/inventory/Print/sourceA.rpt"), shown);
		Assert.Contains("[物料编号： " + item + "][批号：" + lot + "]", shown);

		var track = OpenEntry(b, "库存报表", "inventory/Print/track.aspx");
		Assert.Equal(200, track.Get("track_choose.aspx").Status);
	}

	/// <summary>综合报表, 批号来源报表 and 采购入库报表 open while an item picked on another page's picker is still in the
	/// session (they answered 500).</summary>
	[Fact]
	public void Range_prints_open_after_another_pages_picker_returned()
	{
		var b = fx.Login();
		Assert.True(Returned(b.Get("inventory/Purchase/goodsNumberA_choose_top.aspx?SelectionNumber=X1").Form().Toolbar("Toolbar1", "btnOK")));
		Assert.True(Returned(b.Get("Quality/Standard/manufacturer_QueryWindow_basic_choose_top.aspx?SelectionNumber=X1").Form().Toolbar("Toolbar1", "btnOK")));
		foreach (var entry in new[] { "colligate.aspx", "source.aspx", "purchase.aspx" })
			Assert.Equal(200, OpenEntry(b, "库存报表", "inventory/Print/" + entry).Frame("main").Status);
	}

	/// <summary>库存状况查询 按仓库: choosing it opens the item and warehouse range dialog (its item box opens the
	/// item picker of inventory/Purchase); the range lists each item's stock per warehouse in the left frame, and a
	/// picked row shows that item and warehouse. The stock comes from a stock-in of two warehouses confirmed in
	/// 入库确认 (seeded open: the stock-in pages are another job).</summary>
	[Fact]
	public void Stock_status_by_warehouse_lists_the_stock_of_each_warehouse()
	{
		string k = Key("GW"), doc = Key("Q"), today = DateTime.Today.ToString("yyyy-MM-dd");
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称) VALUES (@i, N'仓库状况物料')", ("@i", k));
		fx.Execute("INSERT INTO 仓储库存_业务主表 (业务编号, 单据编号, 单据日期, 业务单位, 状态, 有无订单) VALUES ('6302', @n, @t, 'GWS', 'OP', 'S')", ("@n", doc), ("@t", today));
		fx.Execute("INSERT INTO 仓储库存_业务子表 (业务编号, 单据编号, 行号, 物料编号, 调入仓库, 批次编号, 数量, 采购数量) VALUES ('6302', @n, 1, @i, 'GW1', '**********', 7, 7), ('6302', @n, 2, @i, 'GW2', '**********', 9, 9)",
			("@n", doc), ("@i", k));
		var c = OpenEntry(fx.Login(), "采购收料入库", "inventory/Purchase/incomeconfirm.aspx").Frame("main").Form();
		c.Check("RadioButtonList1", true, "S");
		c["txtStartNumber"] = doc; c["txtEndNumber"] = doc; c["txtStartDate"] = ""; c["txtEndDate"] = today;
		Assert.Contains("操作成功！", c.Toolbar("Toolbar1", "btnOK").Alerts);
		var entry = OpenEntry(fx.Login(), "库存查询", "inventory/Query/circs.aspx");
		var f = entry.Frame("frame_top").Form();
		f["Toolbar1$0"] = "仓库";
		var opened = f.Submit();
		Assert.True(opened.HasScript("query_GDepot.aspx") && opened.HasScript("circs_leftB.aspx"), string.Join("\n", opened.Scripts));
		var left = entry.Get("circs_leftB.aspx");
		var d = opened.Get("query_GDepot.aspx").Frame("frame_dialog").Form();
		d["HiddenCommon"] = "开始物料编号";
		var r = d.Submit();
		Assert.True(r.HasScript("../Purchase/goodsNumberA_choose.aspx"), string.Join("\n", r.Scripts));
		Assert.Equal(200, r.Get("../Purchase/goodsNumberA_choose.aspx").Status);

		d = r.Form();
		d["txtStartGoods"] = k; d["txtEndGoods"] = k; d["txtStartDepot"] = "GW"; d["txtEndDepot"] = "GW9";
		Assert.True(Returned(d.Toolbar("Toolbar1", "btnOK")));
		left = left.Form().Submit();                                   // the dialog's opener
		Assert.True(RowIndex(left, "仓库编号", "GW1") >= 0 && RowIndex(left, "仓库编号", "GW2") >= 0, left.Text);
		Assert.Equal(RowIndex(left, "仓库编号", "GW2"), RowIndex(left, "现有数量", "9"));
		var lf = left.Form();
		lf["DataGridPro1_iMouseClickedRowIndex"] = RowIndex(left, "仓库编号", "GW2").ToString();
		lf["DataGridPro1_bCtrl"] = "false"; lf["DataGridPro1_bShift"] = "false";
		Assert.True(lf.Submit().HasScript("circs_mainB.aspx?strNumber=" + k + "&strDepot=GW2"));
	}

	/// <summary>库存状况查询 按仓库: the range dialog opens once the left frame holds its list (opened while that frame
	/// loaded, its return found no list); a range whose list was never posted is not run by the next window's
	/// 按物料 list (it answered 500).</summary>
	[Fact]
	public void Stock_status_by_warehouse_dialog_waits_for_its_list_and_leaves_no_range_behind()
	{
		var b = fx.Login();
		var f = OpenEntry(b, "库存查询", "inventory/Query/circs.aspx").Frame("frame_top").Form();
		f["Toolbar1$0"] = "仓库";
		var opened = f.Submit();
		Assert.True(opened.HasScript("d.forms[\"circs_leftB\"]") && opened.HasScript("query_GDepot.aspx"), string.Join("\n", opened.Scripts));
		var d = opened.Get("query_GDepot.aspx").Frame("frame_dialog").Form();
		d["txtStartGoods"] = "A"; d["txtEndGoods"] = "Z"; d["txtStartDepot"] = "A"; d["txtEndDepot"] = "Z";
		Assert.True(Returned(d.Toolbar("Toolbar1", "btnOK")));
		Assert.Equal(200, OpenEntry(b, "库存查询", "inventory/Query/circs.aspx").Frame("frame_left").Status);
	}

	/// <summary>数量查询 / 金额查询: a result frame reloaded after it showed its query (the filter is taken from the
	/// session once) comes back empty, 按账套 and 按仓库 alike (it answered 500).</summary>
	[Theory]
	[InlineData("number", "数量")]
	[InlineData("money", "金额")]
	public void Period_query_result_reloaded_after_its_run_comes_back_empty(string page, string what)
	{
		string item = Key("Q");
		fx.Execute("INSERT INTO 仓储库存_期初物料 (物料编号, 年, 月, 期初" + what + ", " + what + "1) VALUES (@i, 2039, 5, 11, 7)", ("@i", item));
		var j = Open(fx.Login(), "库存查询", "inventory/Query/" + page + ".aspx");
		var f = j.Top.Form();
		f["txtGoods"] = item; f["txtYear"] = "2039"; f["txtMonth"] = "5";
		Assert.True(f.Toolbar("Toolbar1", "btnQuery").HasScript(page + "_mainA.aspx?Show=Yes"));
		Assert.Equal("7", j.Main.Get(page + "_mainA.aspx?Show=Yes").Form()["TextBox1"]);
		foreach (var main in new[] { "_mainA", "_mainB" })
		{
			var again = j.Main.Get(page + main + ".aspx?Show=Yes");
			Assert.Equal(200, again.Status);
			Assert.Equal("", again.Form()["TextBox1"]);
		}
	}

	/// <summary>物料流水账明细查询 查询: the button checks the boxes as a changed warehouse does; a year that is not a
	/// number and a month out of range are refused instead of handed to the list (a December of year "20x" answered 500).</summary>
	[Fact]
	public void Movement_history_query_button_refuses_a_bad_year_or_month()
	{
		string item = Key("M"), depot = Key("D").Substring(0, 6);
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称) VALUES (@d, @d)", ("@d", depot));
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称) VALUES (@i, N'流水物料')", ("@i", item));
		var j = Open(fx.Login(), "库存查询", "inventory/Query/operation.aspx");
		var f = j.Top.Form();
		f["txtGoods"] = item; f["txtDepot"] = depot;
		f = f.Submit().Form();
		f["txtYear"] = "20x"; f["txtMonth"] = "12";
		var r = f.Toolbar("Toolbar1", "btnQuery");
		Assert.Contains("年份类型出错！", r.Alerts);
		Assert.False(r.HasScript("operation_main.aspx"), string.Join("\n", r.Scripts));
		f = r.Form();
		f["txtYear"] = "2035"; f["txtMonth"] = "13";
		r = f.Toolbar("Toolbar1", "btnQuery");
		Assert.Contains("月份不正确！", r.Alerts);
		Assert.False(r.HasScript("operation_main.aspx"), string.Join("\n", r.Scripts));
		f = r.Form();
		f["txtMonth"] = "12";
		Assert.True(f.Toolbar("Toolbar1", "btnQuery").HasScript("operation_main.aspx"));
	}
}
