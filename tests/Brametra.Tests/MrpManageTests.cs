using Xunit;

namespace Brametra.Tests;

/// <summary>
/// PlanManage/MrpManage (物料需求计划): every entry opens from its menu group with the frames its code
/// addresses; the MRP explosion nets forecast demand against stock and plans the parent and its
/// components; the queries, plan edits and prints run on what it leaves.
/// </summary>
[Collection("brametra")]
public class MrpManageTests
{
	readonly BrametraFixture fx;
	public MrpManageTests(BrametraFixture fx) { this.fx = fx; }

	const string Group = "物料需求计划";
	const string Dir = "PlanManage/MrpManage/";

	static string Code(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();

	/// <summary>An item MRP plans (计划方法 MRP) got by <paramref name="how"/> (M made, P bought), on hand <paramref name="onHand"/>.</summary>
	void SeedItem(string no, string how, decimal onHand = 0, int lead = 0)
	{
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制, 计划员, 低位代码) VALUES (@n, N'MRP件', '', 'R', @h, N'001', 0)", ("@n", no), ("@h", how));
		fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 计划方法, 使用状态, 需求运算, 供需政策, 最小订货量, 最大订货量, 订货基数, MRP提前期, 结构批量) VALUES (@n, 'MRP', 1, 'T', 'LP', 0, 0, 0, @l, 1)", ("@n", no), ("@l", lead));
		fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 物料单位, 安全库存, 现有数量) VALUES (@n, N'件', 0, @q)", ("@n", no), ("@q", onHand));
	}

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
		foreach (var name in frames.Split(',', StringSplitOptions.RemoveEmptyEntries))
		{
			var f = page.Frame(name);
			Assert.True(f.Status == 200 && !f.Html.Contains("Server Error") && !f.Html.Contains("Exception"), name + ": " + f.Html);
		}
	}

	[Fact]
	public void Mrp_explosion_plans_the_forecast_parent_less_its_stock_and_its_bought_component()
	{
		string parent = Code("MRA"), child = Code("MRC");
		SeedItem(parent, "M", onHand: 4, lead: 2);
		SeedItem(child, "P");
		fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量, 使用数量) VALUES (@p, @c, 3, 3)", ("@p", parent), ("@c", child));
		fx.Execute("INSERT INTO 计划管理_MRP预测 (预测编号, 行号, 物料编号, 需求数量, 需求日期) VALUES (@f, 1, @p, 10, @d)", ("@f", Code("F").Substring(0, 6)), ("@p", parent), ("@d", DateTime.Today.AddDays(20)));

		var page = Jobs.OpenEntry(fx.Login(), Group, Dir + "count.aspx").Frame("frame_main");
		Assert.Equal(DateTime.Today.ToString("yyyy/M/d") + " 0:00:00", page.Form()["txtStart"]);
		var done = page.Form().Toolbar("Toolbar1", "btnCalculate");
		Assert.True(done.Alerts.Contains("展开完毕!\n"), string.Join(" | ", done.Alerts));
		Assert.Equal(6m, fx.Scalar<decimal>("SELECT SUM(建议计划量) FROM 计划管理_供需主表 WHERE 物料编号 = @n AND 类型 = '0'", ("@n", parent)));
		Assert.Equal(18m, fx.Scalar<decimal>("SELECT SUM(建议计划量) FROM 计划管理_供需主表 WHERE 物料编号 = @n AND 类型 = '4'", ("@n", child)));
	}
}
