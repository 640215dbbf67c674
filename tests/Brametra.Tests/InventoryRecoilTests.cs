using Xunit;

namespace Brametra.Tests;

/// <summary>
/// inventory/recoil (仓储库存 / 倒冲): 差异调整 and 倒冲检查. The 倒冲检查 tests use the year 2041, which no other
/// test uses, and warehouses RQ1/RQ2 that exist only in 仓储库存_开工数量.
/// </summary>
[Collection("brametra")]
public class InventoryRecoilTests
{
	readonly BrametraFixture fx;
	public InventoryRecoilTests(BrametraFixture fx) { this.fx = fx; }

	const string Group = "倒冲";
	const string Dir = "inventory/recoil/";

	/// <summary>差异调整 with the period date mistyped or cleared: 确定 says what is wrong (the page failed, 500,
	/// before its checks ran).</summary>
	[Fact]
	public void AdjustDifference_AMistypedOrEmptyPeriodIsRefused()
	{
		var f = Jobs.OpenEntry(fx.Login(), Group, Dir + "adjustdifference.aspx").Frame("main").Form();
		f["txtDepot"] = "RQ9";
		f["txtPeriod"] = "2041-2-30";
		var r = f.Toolbar("Toolbar1", "btnOK");
		Assert.Equal(200, r.Status);
		Assert.Contains("输入日期类型出错，请重新输入！", r.Alerts);
		f["txtPeriod"] = "";
		r = f.Toolbar("Toolbar1", "btnOK");
		Assert.Equal(200, r.Status);
		Assert.Contains("期间范围不允许为空，请填写！", r.Alerts);
	}

	void SeedWip()
	{
		fx.Execute("DELETE FROM 仓储库存_开工数量 WHERE 年 = 2041");
		fx.Execute("INSERT INTO 仓储库存_开工数量 (仓库编号, 年, 月, 物料编号, 批次编号, 起始数量, 结束数量) VALUES " +
			"('RQ1', 2041, 3, 'RQX-1', '**********', 10, NULL), ('RQ2', 2041, 3, 'RQX-2', '**********', 6, NULL)");
	}

	/// <summary>The top frame's 查询 or 修改 (2041-3, warehouse <paramref name="depot"/>), then the grid it submits.</summary>
	static (Page Top, Page Grid) Query(Job j, string depot, string button)
	{
		var top = j.Top.Form();
		(top["txtYear"], top["txtMonth"], top["txtDepot"], top["txtThing"]) = ("2041", "3", depot, "");
		var r = top.Toolbar("Toolbar1", button);
		var where = System.Text.RegularExpressions.Regex.Match(string.Join("\n", r.Scripts), "strWhere.value=\"([^\"]*)\"");
		Assert.True(where.Success, string.Join("\n", r.Scripts));
		var main = j.Main.Form();
		main["strWhere"] = System.Net.WebUtility.HtmlDecode(where.Groups[1].Value);
		var grid = main.Submit();
		Assert.Equal(200, grid.Status);
		return (r, grid);
	}

	/// <summary>The 盘点数量 shown in the grid row of an item.</summary>
	static string Count(Page grid, string item)
	{
		foreach (var table in grid.Document.QuerySelectorAll("table").OfType<AngleSharp.Html.Dom.IHtmlTableElement>())
		{
			var rows = table.Rows.Select(r => r.Cells.Select(c => c.TextContent.Trim()).ToArray()).ToList();
			int h = rows.FindIndex(r => r.Contains("盘点数量") && r.Contains("物料编号"));
			if (h < 0)
				continue;
			var row = rows.Skip(h + 1).FirstOrDefault(r => r.Contains(item));
			if (row != null)
				return row[Array.IndexOf(rows[h], "盘点数量")];
		}
		return null;
	}

	/// <summary>倒冲检查 for a warehouse picked in the box lists that warehouse's rows (the filter left it out and
	/// listed only the warehouses after it).</summary>
	[Fact]
	public void CheckRecoil_ListsThePickedWarehouse()
	{
		SeedWip();
		var j = Jobs.Open(fx.Login(), Group, Dir + "checkrecoil.aspx");
		var grid = Query(j, "RQ1", "btnQuery").Grid;
		Assert.True(Jobs.RowIndex(grid, "物料编号", "RQX-1") >= 0, grid.Text);
	}

	/// <summary>倒冲检查: 修改, a count of 5, 保存, then 查询 shows the saved count (the grid took the 保存 again and
	/// showed every count empty).</summary>
	[Fact]
	public void CheckRecoil_AQueryAfterSaveShowsTheSavedCount()
	{
		SeedWip();
		var j = Jobs.Open(fx.Login(), Group, Dir + "checkrecoil.aspx");
		var (edit, grid) = Query(j, "", "btnEdit");
		int row = Jobs.RowIndex(grid, "物料编号", "RQX-2");
		Assert.True(row >= 0, grid.Text);
		edit.Form().Toolbar("ToolbarEdit", "btnOK");
		var g = grid.Form();
		g["Name" + row] = "5";
		Assert.Empty(g.Submit().Alerts);
		Assert.Equal(5.0, fx.Scalar<double>("SELECT 结束数量 FROM 仓储库存_开工数量 WHERE 年 = 2041 AND 物料编号 = 'RQX-2'"));

		grid = Query(j, "", "btnQuery").Grid;
		Assert.Equal("5", Count(grid, "RQX-2"));
	}
}
