using Xunit;

namespace Brametra.Tests;

/// <summary>
/// inventory/Purchase (仓储库存 / 采购收料入库): receipts, inspections, stock-ins and returns of purchased goods
/// and their confirmations. Each test seeds its own supplier, items and warehouse with keys no other test uses.
/// </summary>
[Collection("brametra")]
public class InventoryPurchaseTests
{
	readonly BrametraFixture fx;
	public InventoryPurchaseTests(BrametraFixture fx) { this.fx = fx; }

	const string Group = "采购收料入库";
	const string Dir = "inventory/Purchase/";

	/// <summary>A supplier, stock items (库存 'S', unit 个, default warehouse) and a warehouse the administrator (员工 001) keeps.</summary>
	void Seed(string supplier, string depot, params string[] items)
	{
		fx.Execute("DELETE FROM 基础信息_供应商档案 WHERE 供应商编号 = @s", ("@s", supplier));
		fx.Execute("INSERT INTO 基础信息_供应商档案 (自动编号, 供应商编号, 供应商名称, 货币名称) VALUES (NEWID(), @s, '收料供应商', 'RMB')", ("@s", supplier));
		fx.Execute("DELETE FROM 仓储库存_仓库编号 WHERE 仓库编号 = @d", ("@d", depot));
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (自动编号, 仓库编号, 仓库名称, 负责人, 所属部门) VALUES (NEWID(), @d, '收料仓', '001', '01')", ("@d", depot));
		foreach (var i in items)
		{
			fx.Execute("DELETE FROM 物料档案_基本档案 WHERE 物料编号 = @i", ("@i", i));
			fx.Execute("DELETE FROM 物料档案_数量档案 WHERE 物料编号 = @i", ("@i", i));
			fx.Execute("INSERT INTO 物料档案_基本档案 (自动编号, 物料编号, 物料名称, 库存, 购制, 缺省仓库) VALUES (NEWID(), @i, '收料件', 'S', 'P', @d)", ("@i", i), ("@d", depot));
			fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 库存单位, 采购单位, 采购库存比, 现有数量) VALUES (@i, '个', '个', 1, 0)", ("@i", i));
		}
	}

	/// <summary>The entry from the menu and its toolbar frame.</summary>
	Page OpenTop(string entry, out Page frameset)
	{
		frameset = Jobs.OpenEntry(fx.Login(), Group, Dir + entry);
		var top = frameset.Frame("frame_top");
		Assert.Equal(200, top.Status);
		return top;
	}

	[Fact]
	public void DirectComeIn_ReceivesTwoItems_AndRefusesAnEmptySupplier()
	{
		Seed("DCX-S", "DC1", "DCX-1", "DCX-2");
		var top = OpenTop("directcomein.aspx", out var entry);
		Assert.Equal(200, entry.Frame("frame_left").Status);

		top = top.Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(top.HasScript("directcomein_main_top.aspx"), string.Join("\n", top.Scripts));
		var head = entry.Get("directcomein_main_top.aspx");
		var lines = entry.Get("directcomein_main_down.aspx");
		string number = head.Form()["txtNumber"];
		Assert.StartsWith("6101", number);

		// 增行 with the first line filled, then the second line.
		var f = lines.Form();
		f["Name0Row1"] = "DCX-1"; f["Name0Row4"] = "个"; f["Name0Row5"] = "DC1"; f["Name0Row6"] = "3";
		top = top.Form().Toolbar("ToolbarAdd", "btnAddAddRow");
		Assert.True(top.HasScript("directcomein_main_down"), string.Join("\n", top.Scripts));
		lines = f.Submit();
		f = lines.Form();
		Assert.Equal("DCX-1", f["Name0Row1"]);
		f["Name1Row1"] = "DCX-2"; f["Name1Row4"] = "个"; f["Name1Row5"] = "DC1"; f["Name1Row6"] = "5";

		// 保存 without a supplier: the header refuses it and the toolbar goes back to adding.
		top = top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		var h = head.Form();
		h["txtManufacturer"] = "";
		var r = h.Submit();
		Assert.Contains("供应厂商不能为空，请输入！", r.Alerts);
		top = top.Form().Submit();

		// 保存 with the supplier: the header passes to the lines, which write the receipt.
		top = top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		h = r.Form();
		h["txtManufacturer"] = "DCX-S";
		r = h.Submit();
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript("frame_main_down"), string.Join("\n", r.Scripts));
		r = f.Submit();
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript("directcomein_main_topShow.aspx?strNumber=" + number), string.Join("\n", r.Scripts));

		Assert.Equal("DCX-S", fx.Scalar<string>("SELECT 业务单位 FROM 仓储库存_业务主表 WHERE 业务编号 = '6101' AND 单据编号 = @n", ("@n", number)));
		var rows = fx.Query("SELECT 物料编号, 数量, 调入仓库 FROM 仓储库存_业务子表 WHERE 业务编号 = '6101' AND 单据编号 = @n ORDER BY 行号", ("@n", number));
		Assert.Equal(2, rows.Rows.Count);
		Assert.Equal(("DCX-2", 5.0, "DC1"), ((string)rows.Rows[1][0], Convert.ToDouble(rows.Rows[1][1]), (string)rows.Rows[1][2]));

		var show = entry.Get("directcomein_main_downShow.aspx?strNumber=" + number);
		Assert.Equal(200, show.Status);
		Assert.Contains("DCX-2", show.Text);
	}
}
