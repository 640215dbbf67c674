using Xunit;

namespace Brametra.Tests;

/// <summary>
/// SalesOrder/Object (销售目标): collecting the year's shipments into the target tables (XS_collect) and
/// computing next year's targets from them with a growth rate (XS_pullulation).
/// Each test uses its own year and keys. Shipments and items are written through SqlClient (their
/// pages belong to other modules).
/// </summary>
[Collection("brametra")]
public class SalesTargetTests
{
	readonly BrametraFixture fx;
	public SalesTargetTests(BrametraFixture fx) { this.fx = fx; }

	void Ship(string no, DateTime day, string customer, string person, params (string Item, double Qty, double Amount)[] lines)
	{
		fx.Execute("DELETE FROM 销售订单_出货子表 WHERE 出货单号 = @n", ("@n", no));
		fx.Execute("DELETE FROM 销售订单_出货主表 WHERE 出货单号 = @n", ("@n", no));
		fx.Execute("INSERT INTO 销售订单_出货主表 (出货单号, 单据日期, 客户编号, 业务员, 货币名称) VALUES (@n, @d, @c, @p, '人民币')",
			("@n", no), ("@d", day), ("@c", customer), ("@p", person));
		var i = 1;
		foreach (var (item, qty, amount) in lines)
			fx.Execute("INSERT INTO 销售订单_出货子表 (出货单号, 行号, 物料编号, 数量, 金额) VALUES (@n, @l, @i, @q, @a)",
				("@n", no), ("@l", i++), ("@i", item), ("@q", qty), ("@a", amount));
	}

	Page Open(string entry) => Jobs.OpenEntry(fx.Login(), "销售目标", "SalesOrder/Object/" + entry).Frame("frame_main");

	static Page Run(Page main, string form, string type, string year, string rate = null)
	{
		var f = main.Form(form);
		f["RadioButtonList1"] = type;
		f["txtYear"] = year;
		if (rate != null)
			f["txtRate"] = rate;
		return f.Toolbar("Toolbar1", "btnOK");
	}

	[Fact]
	public void Collect_puts_the_years_shipments_into_the_product_targets_per_month()
	{
		Ship("STC-01", new DateTime(2041, 1, 5), "STC", "STP", ("STC-A", 2, 100), ("STC-B", 3, 60));
		Ship("STC-02", new DateTime(2041, 1, 20), "STC", "STP", ("STC-A", 1, 50));
		Ship("STC-03", new DateTime(2041, 3, 2), "STC", "STP", ("STC-A", 4, 200));
		var j = Open("Collect.aspx");

		Assert.Contains("处理成功！", Run(j, "collect_main", "1", "2041").Alerts);
		Assert.Equal(3.0, fx.Scalar<double>("SELECT 销售数量 FROM 销售订单_产品分析 WHERE 年 = 2041 AND 月 = 1 AND 物料编号 = 'STC-A'"));
		Assert.Equal(150.0, fx.Scalar<double>("SELECT 销售金额 FROM 销售订单_产品分析 WHERE 年 = 2041 AND 月 = 1 AND 物料编号 = 'STC-A'"));
		Assert.Equal(200.0, fx.Scalar<double>("SELECT 销售金额 FROM 销售订单_产品分析 WHERE 年 = 2041 AND 月 = 3 AND 物料编号 = 'STC-A'"));
		Assert.Equal(60.0, fx.Scalar<double>("SELECT 销售金额 FROM 销售订单_产品分析 WHERE 年 = 2041 AND 月 = 1 AND 物料编号 = 'STC-B'"));

		// by salesperson, and a year without shipments / without a year
		Assert.Contains("处理成功！", Run(j, "collect_main", "3", "2041").Alerts);
		Assert.Equal(210.0, fx.Scalar<double>("SELECT 销售金额 FROM 销售订单_人员分析 WHERE 年 = 2041 AND 月 = 1 AND 销售员 = 'STP'"));
		Assert.Contains("无处理数据！", Run(j, "collect_main", "1", "2039").Alerts);
		Assert.Contains("年度不能为空！", Run(j, "collect_main", "1", "").Alerts);
	}

	[Fact]
	public void Pullulation_sets_next_years_targets_from_the_actuals_and_the_rate()
	{
		Ship("STG-01", new DateTime(2043, 2, 5), "STGC", "STG", ("STG-A", 10, 1000));
		Ship("STG-02", new DateTime(2043, 5, 5), "STGC", "STG", ("STG-A", 20, 500));
		var j = Open("Collect.aspx");
		Assert.Contains("处理成功！", Run(j, "collect_main", "2", "2043").Alerts);

		var p = Open("pullulation.aspx");
		Assert.Contains("处理成功！", Run(p, "pullulation_main", "2", "2044", "10").Alerts);
		Assert.Equal(1100.0, fx.Scalar<double>("SELECT 预计销售金额 FROM 销售订单_客户货币 WHERE 年 = 2044 AND 月 = 2 AND 客户编号 = 'STGC'"));
		Assert.Equal(22.0, fx.Scalar<double>("SELECT 预计销售数量 FROM 销售订单_客户货币 WHERE 年 = 2044 AND 月 = 5 AND 客户编号 = 'STGC'"));
		Assert.Contains("无处理数据！", Run(p, "pullulation_main", "2", "2038", "10").Alerts);
	}
}
