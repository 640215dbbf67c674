using Xunit;

namespace Brametra.Tests;

/// <summary>
/// Grid cells that echo a user's text into an input's value (issue 99): a text with a double quote comes
/// back whole after the round trip, and is stored whole. Orders and remarks are written through SqlClient
/// (keys GT*).
/// </summary>
[Collection("brametra")]
public class GridTextTests
{
	readonly BrametraFixture fx;
	public GridTextTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>A click on a grid row of <paramref name="grid"/> (DataGridPro posts the row index).</summary>
	static Page ClickRow(Page grid, string header, string key)
	{
		int index = Jobs.RowIndex(grid, header, key);
		Assert.True(index >= 0, "no row " + key + " under " + header + " in\n" + grid.Text);
		var f = grid.Form();
		f["DataGridPro1_iMouseClickedRowIndex"] = index.ToString();
		f["DataGridPro1_bCtrl"] = "false";
		f["DataGridPro1_bShift"] = "false";
		var r = f.Submit();
		Assert.Equal(200, r.Status);
		return r;
	}

	/// <summary>销售订单录入 / 备注: a remark line whose title and text hold double quotes opens for 修改 whole, and
	/// 保存 after changing the 行序 keeps them whole.</summary>
	[Fact]
	public void An_order_remark_with_quotes_opens_for_edit_whole_and_is_saved_whole()
	{
		const string no = "GTR01";
		const string bill = "GTR01    000";   // the order number padded to nine, then 000 (GetBillID)
		fx.Execute("DELETE FROM 销售订单_订单主表 WHERE 销售订单号 = @n", ("@n", no));
		fx.Execute("INSERT INTO 销售订单_订单主表 (销售订单号, 状态, 单据日期) VALUES (@n, 'NA', '2031-4-1')", ("@n", no));
		fx.Execute("DELETE FROM 基础信息_单据备注 WHERE 单据号 = @b", ("@b", bill));
		fx.Execute("INSERT INTO 基础信息_单据备注 (单据号, 单据种类, 行号, 行序, 标题, 备注) VALUES (@b, 'ORD', 1, '1', @t, @r)",
			("@b", bill), ("@t", "包装\"A\"级"), ("@r", "用1/2\" 管 & 木箱"));

		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, "销售订单", "SalesOrder/Order/create.aspx");
		var left = ClickRow(entry.Frame("frame_left"), "销售订单号", no);
		var top = entry.Frame("frame_top").Form().Submit();
		top.Form().Toolbar("Toolbar1", "btnRemarkData");
		left.Form().Submit();
		Assert.True(top.Form().Submit().HasScript("create_remarkdata.aspx"));
		var rtop = b.Get(new Uri(entry.Url, "create_remarkdata_top.aspx"));
		var below = b.Get(new Uri(entry.Url, "create_remarkdata_below.aspx"));

		// pick the line, 修改: 标题 (text2) and 备注 (text3) open whole
		below = ClickRow(below, "行号", "1");
		rtop = rtop.Form().Submit();
		rtop = rtop.Form().Toolbar("Toolbar2", "btnEditRow");
		below = below.Form().Submit();
		var f = below.Form();
		Assert.Equal("包装\"A\"级", f["text2"]);
		Assert.Equal("用1/2\" 管 & 木箱", f["text3"]);

		// 保存 with a new 行序: title and remark stay whole
		f["text1"] = "2";
		rtop.Form().Toolbar("Toolbar4", "btnSaveEditRow");
		Assert.Empty(f.Submit().Alerts);
		Assert.Equal("2", fx.Scalar<string>("SELECT 行序 FROM 基础信息_单据备注 WHERE 单据号 = @b AND 行号 = 1", ("@b", bill)).Trim());
		Assert.Equal("包装\"A\"级", fx.Scalar<string>("SELECT 标题 FROM 基础信息_单据备注 WHERE 单据号 = @b AND 行号 = 1", ("@b", bill)));
		Assert.Equal("用1/2\" 管 & 木箱", fx.Scalar<string>("SELECT 备注 FROM 基础信息_单据备注 WHERE 单据号 = @b AND 行号 = 1", ("@b", bill)));
	}
}
