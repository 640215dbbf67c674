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
		foreach (var t in new[] { "物料档案_基本档案", "物料档案_控制档案", "物料档案_成本档案", "计划成本_成本主表", "计划成本_成本子表", "工艺路线_工艺文件" })
			fx.Execute("DELETE FROM " + t + " WHERE 物料编号 = @n", ("@n", no));
		fx.Execute("DELETE FROM 产品结构_结构文件 WHERE 父项编号 = @n", ("@n", no));
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 物料分类, 购制, 低位代码) VALUES (@n, @n, '', '01', @m, 0)", ("@n", no), ("@m", make));
		fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 经济批量) VALUES (@n, @l)", ("@n", no), ("@l", lot));
		fx.Execute(@"INSERT INTO 计划成本_成本主表 (物料编号, 当前材料增值, 当前人工增值, 当前制造增值, 当前材料累计, 当前人工累计, 当前制造累计,
				计划材料增值, 计划人工增值, 计划制造增值, 计划材料累计, 计划人工累计, 计划制造累计, 上次材料增值, 上次人工增值, 上次制造增值)
			VALUES (@n, @a, @b, @c, @a, @b, @c, 0, 0, 0, 0, 0, 0, 0, 0, 0)", ("@n", no), ("@a", mat), ("@b", lab), ("@c", ovh));
	}

	decimal Cost(string no, string col) => fx.Scalar<decimal>("SELECT " + col + " FROM 计划成本_成本主表 WHERE 物料编号 = @n", ("@n", no));

	/// <summary>The entry page of a job from the menu group, with a frame of it.</summary>
	static Page Frame(Browser b, string entry, string frame = "frame_main") => Jobs.OpenEntry(b, Group, Dir + entry).Frame(frame);

	[Fact]
	public void Maintain_current_cost_of_a_purchased_item()
	{
		Item("SCE-1", "P", 5);
		Item("SCE-2", "P", 7);
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "costedit.aspx");
		var up = entry.Frame("frame_right_up");
		var down = entry.Frame("frame_right_down");
		var top = entry.Frame("frame_top");
		Assert.True(Jobs.RowIndex(up, "物料编号", "SCE-1") >= 0, up.Text);

		// a click on the row shows its costs below
		var f = up.Form();
		f["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(up, "物料编号", "SCE-2").ToString();
		f["DataGridPro1_bCtrl"] = "false";
		f["DataGridPro1_bShift"] = "false";
		Assert.True(f.Submit().HasScript("costedit_right_down"));
		down = down.Form().Submit();
		var d = down.Form();
		Assert.Equal("SCE-2", d["t11"]);

		d["t21"] = "12.5";
		d["t31"] = "3";
		d["t41"] = "1.25";
		Assert.True(top.Form().Toolbar("Toolbar1", "btnSave").HasScript("costedit_right_down"));
		var r = d.Submit();

		Assert.Contains("当前成本维护成功！", r.Alerts);
		Assert.Equal(12.5m, Cost("SCE-2", "当前材料增值"));
		Assert.Equal(1.25m, Cost("SCE-2", "当前制造增值"));
		Assert.Equal(5m, Cost("SCE-1", "当前材料增值"));
	}
}
