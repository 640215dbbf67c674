using Xunit;

namespace Brametra.Tests;

/// <summary>
/// Grid cells that echo a user's text into an input's value: a text with a double quote comes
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

	/// <summary>工艺路线维护 / 修改: an operation whose 工序内容 and 备注 hold double quotes opens whole in the
	/// input row, and 保存退出 after changing 配备人数 keeps them whole (empty cells stay empty).</summary>
	[Fact]
	public void A_routing_operation_with_quotes_opens_for_edit_whole_and_is_saved_whole()
	{
		const string item = "GTT01";
		fx.Execute("DELETE FROM 工艺路线_工艺文件 WHERE 物料编号 = @n", ("@n", item));
		fx.Execute("DELETE FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", item));
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 购制) VALUES (@n, N'法兰', '', 'M')", ("@n", item));
		fx.Execute("INSERT INTO 工艺路线_工艺文件 (物料编号, 工序号, 工序类型, 工序名称, 工序内容, 备注, 配备人数) VALUES (@n, 10, 'M', N'车削', @c, @r, 2)",
			("@n", item), ("@c", "车1/2\" 螺纹 & 倒角"), ("@r", "按\"A\"版图纸"));

		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, "工艺路线", "ProductData/StandardRouting/techedit.aspx");
		Page a = entry.Frame("frame_a"), c = entry.Frame("frame_c"), d = entry.Frame("frame_d");
		var fc = c.Form();
		fc["txtMaterielNumber"] = item;
		c = b.Post(new Uri(c.Url, "techedit_c.aspx?entered=1"), fc.Fields);
		Assert.True(c.HasScript("techedit_d"), c.Text);
		d = ClickRow(d.Form().Submit(), "工序号", "10");
		c = c.Form().Submit();
		a = a.Form().Submit();
		Assert.True(a.Form().Toolbar("Toolbar1", "btnEdit").HasScript("techedit_c"));
		c = c.Form().Submit();
		d = d.Form().Submit();
		a = a.Form().Submit();

		// 工序内容 (xxx3) and 备注 (xxx15) open whole; 相关信息 (xxx4), empty, opens blank
		var f = d.Form();
		Assert.Equal("车1/2\" 螺纹 & 倒角", f["xxx3"]);
		Assert.Equal("按\"A\"版图纸", f["xxx15"]);
		Assert.Equal("", f["xxx4"].Trim());

		f["xxx7"] = "5";
		Assert.True(a.Form().Toolbar("Toolbar2", "btnSaveExit").HasScript("techedit_d"));
		Assert.Empty(f.Submit().Alerts);
		var row = fx.Query("SELECT 配备人数, 工序内容, 备注, 相关信息 FROM 工艺路线_工艺文件 WHERE 物料编号 = @n AND 工序号 = 10", ("@n", item)).Rows[0];
		Assert.Equal(5, Convert.ToInt32(row["配备人数"]));
		Assert.Equal("车1/2\" 螺纹 & 倒角", row["工序内容"]);
		Assert.Equal("按\"A\"版图纸", row["备注"]);
		Assert.Equal(DBNull.Value, row["相关信息"]);
	}
}
