using Xunit;

namespace Brametra.Tests;

/// <summary>
/// SalesOrder/Statistics (销售管理 / 销售统计): each entry page is a frameset whose frame_main holds the
/// ranges; 打印 (btnOK) checks them and hands the chosen .rpt with its parameters to the shared preview
/// (CommonPage/Print/Default.htm) through the Crystal Reports stand-in.
/// </summary>
[Collection("brametra")]
public class SalesStatisticsTests
{
	readonly BrametraFixture fx;
	public SalesStatisticsTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>The entry from the 销售统计 menu group, its frame_main, filled and printed.</summary>
	Page Print(string entry, params (string Name, string Value)[] values)
	{
		var b = fx.Login();
		var form = Jobs.OpenEntry(b, "销售统计", "SalesOrder/Statistics/" + entry).Frame("frame_main");
		Assert.Equal(200, form.Status);
		var f = form.Form();
		foreach (var v in values)
			f[v.Name] = v.Value;
		return f.Toolbar("Toolbar1", "btnOK");
	}

	/// <summary>A fresh key of 8 characters (the shortest parameter the procedures take: 销售员 nvarchar(8)).</summary>
	static string Key() => "S" + Guid.NewGuid().ToString("N").Substring(0, 7).ToUpperInvariant();

	/// <summary>Two keys (products by default) with targets and sales in 2031/3 and 2031/4, in ascending order;
	/// the tables are what 销售目标 / 收集实绩 (SalesOrder/Object) fills.</summary>
	(string, string) Seed(string table = "销售订单_产品分析", string key = "物料编号")
	{
		string a = Key(), z = Key();
		if (string.CompareOrdinal(a, z) > 0)
			(a, z) = (z, a);
		foreach (var (item, month) in new[] { (a, 3), (z, 4) })
			fx.Execute("INSERT INTO " + table + " (年, " + key + ", 月, 销售金额, 预计销售金额, 销退金额, 销售成本) VALUES (2031, @i, @m, 100, 120, 0, 80)",
				("@i", item), ("@m", month));
		return (a, z);
	}

	static string Previewed(Page r, string report)
	{
		Assert.True(r.Url.AbsolutePath.EndsWith("/CommonPage/Print/Default.htm"), r.Url + " " + string.Join(" / ", r.Alerts));
		var shown = r.Frame("main").Text;
		Assert.Contains(report, shown);
		return shown;
	}

	/// <summary>A start year typed with its unit ("2031年") is refused with the page's alert instead of breaking the print.</summary>
	[Theory]
	[InlineData("increasearea.aspx", "txtAreaID2", "年度输入错误！")]
	[InlineData("increaseclass.aspx", "txtProductClass2", "年度输入错误！")]
	[InlineData("increaseclient.aspx", "txtClientID2", "年度输入错误！")]
	[InlineData("increasepersonnel.aspx", "txtSalesID2", "年度输入错误！")]
	[InlineData("increaseproduct.aspx", "txtProductID2", "年度输入错误！")]
	[InlineData("placearea.aspx", "txtAreaID2", "年份输入错误！")]
	[InlineData("placeclient.aspx", "txtClientID2", "年份输入错误！")]
	[InlineData("placeclass.aspx", "txtProduce2", "年份输入错误！")]
	[InlineData("placepersonnel.aspx", "txtProduce2", "年份输入错误！")]
	[InlineData("placeproduct.aspx", "txtProduce2", "年份输入错误！")]
	[InlineData("ratearea.aspx", "txtAreaID2", "年份输入错误！")]
	[InlineData("rateclass.aspx", "txtProductClass2", "年份输入错误！")]
	[InlineData("rateclient.aspx", "txtClientID2", "年份输入错误！")]
	[InlineData("ratepersonnel.aspx", "txtSalesID2", "年份输入错误！")]
	[InlineData("rateproduct.aspx", "txtProductID2", "年份输入错误！")]
	[InlineData("succeedarea.aspx", "txtAreaID2", "年份输入错误！")]
	[InlineData("succeedclass.aspx", "txtProductClass2", "年份输入错误！")]
	[InlineData("succeedclient.aspx", "txtClientID2", "年份输入错误！")]
	[InlineData("succeedpersonnel.aspx", "txtSalesID2", "年份输入错误！")]
	[InlineData("succeedproduct.aspx", "txtProductID2", "年份输入错误！")]
	public void A_print_refuses_a_start_year_that_is_not_a_number(string entry, string endBox, string refusal)
	{
		var r = Print(entry, (endBox, "Z"), ("txtYear1", "2031年"), ("txtMonth1", "1"), ("txtYear2", "2031"), ("txtMonth2", "12"));
		Assert.Equal(200, r.Status);
		Assert.Contains(refusal, r.Alerts);
	}

	[Fact]
	public void Sales_volume_by_product_prints_the_seeded_range_through_the_preview()
	{
		var (a, z) = Seed();
		Previewed(Print("lotclient.aspx", ("txtProduce1", a), ("txtProduce2", z), ("txtYear1", "2031"), ("txtYear2", "2031")), "lotclient_CR1.rpt");

		Assert.Contains("年份不能为空！", Print("lotclient.aspx", ("txtProduce2", z), ("txtYear1", "")).Alerts);
	}

	[Fact]
	public void Target_achievement_by_product_prints_only_a_range_with_rows()
	{
		var (a, z) = Seed();
		Previewed(Print("succeedproduct.aspx", ("txtProductID1", a), ("txtProductID2", z), ("txtMonth1", "1"), ("txtMonth2", "4"),
			("txtYear1", "2031"), ("txtYear2", "2031")), "succeedproduct_CR1.rpt");
		// the months before the seeded ones hold nothing
		Assert.Contains("查询条件内无数据可供打印！", Print("succeedproduct.aspx", ("txtProductID1", a), ("txtProductID2", z),
			("txtMonth1", "1"), ("txtMonth2", "2"), ("txtYear1", "2031"), ("txtYear2", "2031")).Alerts);
	}

	[Fact]
	public void Target_achievement_by_salesperson_and_by_product_class_print_their_reports()
	{
		var (a, z) = Seed("销售订单_人员分析", "销售员");
		Previewed(Print("succeedpersonnel.aspx", ("txtSalesID1", a), ("txtSalesID2", z), ("txtMonth1", "1"), ("txtMonth2", "12"),
			("txtYear1", "2031"), ("txtYear2", "2031")), "succeedpersonnel_CR1.rpt");
		(a, z) = Seed("销售订单_商品代码", "商品代码");
		Previewed(Print("succeedclass.aspx", ("txtProductClass1", a), ("txtProductClass2", z), ("txtMonth1", "1"), ("txtMonth2", "12"),
			("txtYear1", "2031"), ("txtYear2", "2031")), "succeedclass_CR1.rpt");
	}

	/// <summary>Jobs whose data check finds nothing in an empty range stay on the page with the alert.</summary>
	[Theory]
	[InlineData("increaseclass.aspx", "txtDepartmentID2=ZZ", "txtProductClass2=ZZ", "txtMonth2=6")]
	[InlineData("increaseclient.aspx", "txtClientID2=ZZ", "txtMonth2=6")]
	[InlineData("increasepersonnel.aspx", "txtSalesID2=ZZ", "txtMonth2=6")]
	[InlineData("increaseproduct.aspx", "txtDepartmentID2=ZZ", "txtProductID2=ZZ", "txtMonth2=6")]
	[InlineData("lotproduct.aspx", "txtCustom2=ZZ", "txtYear1=2026", "txtYear2=2026")]
	[InlineData("rateclass.aspx", "txtDepartmentID2=ZZ", "txtProductClass2=ZZ", "txtMonth2=6", "txtYear1=2026", "txtYear2=2026")]
	[InlineData("rateclient.aspx", "txtClientID2=ZZ", "txtMonth2=6", "txtYear1=2026", "txtYear2=2026")]
	[InlineData("ratepersonnel.aspx", "txtSalesID2=ZZ", "txtMonth2=6", "txtYear1=2026", "txtYear2=2026")]
	[InlineData("rateproduct.aspx", "txtDepartmentID2=ZZ", "txtProductID2=ZZ", "txtMonth2=6", "txtYear1=2026", "txtYear2=2026")]
	[InlineData("ratearea.aspx", "txtAreaID2=ZZ", "txtMonth2=6", "txtYear1=2026", "txtYear2=2026")]
	public void An_empty_range_is_answered_with_no_data(string entry, params string[] values)
	{
		var r = Print(entry, values.Select(v => (v.Split('=')[0], v.Split('=')[1])).ToArray());
		Assert.True(r.Alerts.Any(x => x.StartsWith("查询条件内无数据可供打印")), r.Url + " " + string.Join(" / ", r.Alerts));
	}

	/// <summary>Each remaining job over its analysis table (what 销售目标 / 收集实绩 fill): two keys with sales print the
	/// job's first report; the harmless mistake named stays on the page with its alert.</summary>
	[Theory]
	[InlineData("succeedarea.aspx", "销售订单_地区分析", "地区编号", "txtAreaID", "succeedarea_CR1.rpt", "txtMonth2=13", "月份输入错误！")]
	[InlineData("succeedclient.aspx", "销售订单_客户货币", "客户编号", "txtClientID", "succeedclient_CR1.rpt", "txtClientID2=", "结束客户编号不能为空！")]
	[InlineData("placearea.aspx", "销售订单_地区分析", "地区编号", "txtAreaID", "placearea_CR1.rpt", "txtAreaID2=", "结束地区编号不能为空！")]
	[InlineData("placeclient.aspx", "销售订单_客户货币", "客户编号", "txtClientID", "placeclient_CR1.rpt", "txtYear2=", "结束年份不能为空！")]
	[InlineData("placeproduct.aspx", "销售订单_产品分析", "物料编号", "txtProduce", "placeproduct_CR1-1.rpt", "txtProduce2=", "结束产品编号不能为空！")]
	[InlineData("placeclass.aspx", "销售订单_商品代码", "商品代码", "txtProduce", "placeclass_CR1-1.rpt", "txtYear2=20x1", "年份输入错误！")]
	[InlineData("placepersonnel.aspx", "销售订单_人员分析", "销售员", "txtProduce", "placepersonnel_CR1-1.rpt", "txtMonth2=", "结束月份不能为空！")]
	[InlineData("increasearea.aspx", "销售订单_地区分析", "地区编号", "txtAreaID", "increasearea_CR1.rpt", "txtMonth2=0", "月份输入错误！")]
	public void A_job_prints_its_seeded_range_and_answers_a_mistake(string entry, string table, string key, string box, string report, string mistake, string alert)
	{
		var (a, z) = Seed(table, key);
		var values = new List<(string, string)> { (box + "1", a), (box + "2", z), ("txtMonth1", "1"), ("txtMonth2", "12"), ("txtYear1", "2031") };
		if (entry != "increasearea.aspx")
			values.Add(("txtYear2", "2031"));
		Previewed(Print(entry, values.ToArray()), report);

		values.Add((mistake.Split('=')[0], mistake.Split('=')[1]));
		Assert.Contains(alert, Print(entry, values.ToArray()).Alerts);
	}

	/// <summary>The jobs that query the analysis table joined to its master data (the master row named, keyed and
	/// named by the seeded key) print the seeded keys.</summary>
	[Theory]
	[InlineData("increaseclass.aspx", "销售订单_商品代码", "商品代码", "物料档案_设计分类 (设计分类, 备注)", "txtProductClass", "txtYear1=2031")]
	[InlineData("increaseclient.aspx", "销售订单_客户货币", "客户编号", "基础信息_客户档案 (客户编号, 客户名称)", "txtClientID", "txtYear1=2031")]
	[InlineData("increasepersonnel.aspx", "销售订单_人员分析", "销售员", "基础信息_员工编号 (员工编号, 其它编号, 员工姓名)", "txtSalesID", "txtYear1=2031", "txtYear2=2031")]
	[InlineData("increaseproduct.aspx", "销售订单_产品分析", "物料编号", "物料档案_基本档案 (物料编号, 物料名称)", "txtProductID", "txtYear1=2031")]
	[InlineData("rateclass.aspx", "销售订单_商品代码", "商品代码", "物料档案_设计分类 (设计分类, 备注)", "txtProductClass", "txtYear1=2031", "txtYear2=2031")]
	[InlineData("rateclient.aspx", "销售订单_客户货币", "客户编号", "基础信息_客户档案 (客户编号, 客户名称)", "txtClientID", "txtYear1=2031", "txtYear2=2031")]
	[InlineData("ratepersonnel.aspx", "销售订单_人员分析", "销售员", "基础信息_员工编号 (员工编号, 其它编号, 员工姓名)", "txtSalesID", "txtYear1=2031", "txtYear2=2031")]
	[InlineData("rateproduct.aspx", "销售订单_产品分析", "物料编号", "物料档案_基本档案 (物料编号, 物料名称)", "txtProductID", "txtYear1=2031", "txtYear2=2031")]
	[InlineData("ratearea.aspx", "销售订单_地区分析", "地区编号", "基础信息_地区分类 (分类编号, 地区名称)", "txtAreaID", "txtYear1=2031", "txtYear2=2031")]
	[InlineData("lotproduct.aspx", "销售订单_客户货币", "客户编号", null, "txtCustom", "txtYear1=2031", "txtYear2=2031")]
	public void A_job_over_master_data_prints_its_seeded_range(string entry, string table, string key, string master, string box, params string[] years)
	{
		var (a, z) = Seed(table, key);
		foreach (var k in new[] { a, z })
			if (master != null)
				fx.Execute("INSERT INTO " + master + " VALUES (@k" + string.Concat(Enumerable.Repeat(", @k", master.Count(c => c == ','))) + ")", ("@k", k));
		var values = new List<(string, string)> { (box + "1", a), (box + "2", z), ("txtMonth1", "1"), ("txtMonth2", "12") };
		values.AddRange(years.Select(v => (v.Split('=')[0], v.Split('=')[1])));
		var shown = Previewed(Print(entry, values.ToArray()), entry.Replace(".aspx", "_CR1.rpt"));
		// the start key goes into the selection formula with no padding space (a padded start left the start out)
		Assert.DoesNotContain(a + " '", shown);
	}

	/// <summary>A sale with no returns recorded (销退数量/销退金额 null) is data, as the report's formula counts it.</summary>
	[Theory]
	[InlineData("increaseproduct.aspx", "销售订单_产品分析", "物料编号", "物料档案_基本档案 (物料编号, 物料名称)", "txtProductID")]
	[InlineData("increasepersonnel.aspx", "销售订单_人员分析", "销售员", "基础信息_员工编号 (员工编号, 其它编号, 员工姓名)", "txtSalesID")]
	[InlineData("increaseclient.aspx", "销售订单_客户货币", "客户编号", "基础信息_客户档案 (客户编号, 客户名称)", "txtClientID")]
	[InlineData("increaseclass.aspx", "销售订单_商品代码", "商品代码", "物料档案_设计分类 (设计分类, 备注)", "txtProductClass")]
	public void A_sale_without_recorded_returns_prints(string entry, string table, string key, string master, string box)
	{
		var k = Key();
		fx.Execute("INSERT INTO " + table + " (年, " + key + ", 月, 销售数量, 销售金额) VALUES (2031, @k, 3, 5, 100)", ("@k", k));
		fx.Execute("INSERT INTO " + master + " VALUES (@k" + string.Concat(Enumerable.Repeat(", @k", master.Count(c => c == ','))) + ")", ("@k", k));
		Previewed(Print(entry, (box + "1", k), (box + "2", k), ("txtMonth1", "1"), ("txtMonth2", "12"), ("txtYear1", "2031")), entry.Replace(".aspx", "_CR1.rpt"));
	}

	/// <summary>目标达成 (地区)'s area box: its double-click picks an area and hands it back.</summary>
	[Fact]
	public void Target_achievement_by_area_picks_its_area_by_double_click()
	{
		SalesResultTests.SeedPicks(fx);
		var form = Jobs.OpenEntry(fx.Login(), "销售统计", "SalesOrder/Statistics/succeedarea.aspx").Frame("frame_main");
		Assert.Equal("RPA1", SalesResultTests.Pick(form, "txtAreaID2", "RPA1").Form()["txtAreaID2"]);
	}
}
