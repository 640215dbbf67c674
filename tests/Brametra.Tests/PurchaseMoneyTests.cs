using Xunit;

namespace Brametra.Tests;

/// <summary>
/// 采购管理: 应付款 (Purchase/Money: the payables set on receipt documents, and the payables report), 采购报表
/// (Purchase/Print: reports handed to the shared preview CommonPage/Print/Default.htm with the selection formula the
/// page computed) and 询价管理 (Purchase/Quaere: enquiries entered, queried and printed). The receipt documents of
/// 仓储库存_调整主表/子表 and the trade history 采购进货_交易资料 are seeded here: no served job writes them.
/// </summary>
[Collection("brametra")]
public class PurchaseMoneyTests
{
	readonly BrametraFixture fx;
	public PurchaseMoneyTests(BrametraFixture fx) { this.fx = fx; }

	static string Key(string p) => p + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();

	// ---------------------------------------------------------------- 询价管理

	/// <summary>询价单录入: 增加 from the toolbar, the form filled, 保存 (the top frame's script submits the form).</summary>
	Page AddEnquiry(Job j, string supplier, string item, string currency, string price)
	{
		var top = j.Top.Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(top.HasScript("create_main.submit()"), string.Join("\n", top.Scripts));
		var main = j.Main.Form().Submit();
		var f = main.Form();
		f["x1"] = supplier; f["x4"] = currency; f["x5"] = item; f["x3"] = "17";
		f["x7"] = "S-" + item; f["x10"] = price; f["x11"] = (double.Parse(price) * 1.17).ToString();
		f["x12"] = "2031-12-31"; f["x13"] = "2031-06-01";
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnSave");
		j.Main = f.Submit();
		return j.Main;
	}

	[Fact]
	public void Enquiries_are_entered_listed_queried_and_printed_by_material_and_by_supplier()
	{
		string v1 = Key("V"), v2 = Key("W"), item = Key("QI");
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格) VALUES (@i, N'询价件', N'M8')", ("@i", item));
		fx.Execute("INSERT INTO 基础信息_供应商档案 (供应商编号, 供应商简称, 货币名称) VALUES (@v, N'甲厂', N'人民币')", ("@v", v1));
		fx.Execute("INSERT INTO 基础信息_供应商档案 (供应商编号, 供应商简称, 货币名称) VALUES (@v, N'乙厂', N'人民币')", ("@v", v2));
		var b = fx.Login();
		var j = Jobs.Open(b, "询价管理", "Purchase/Quaere/creat.aspx");
		j.Main = j.Entry.Frame("frame_main");
		AddEnquiry(j, v1, item, "人民币", "10");
		AddEnquiry(j, v2, item, "人民币", "12");
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 采购进货_询价主表 WHERE 物料编号 = @i", ("@i", item)));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 采购进货_询价子表 WHERE 物料编号 = @i AND 供应商 = @v AND 序号 = 1", ("@i", item), ("@v", v1)));
		// the same supplier, item and currency again is refused
		Assert.Contains("资料重复，请重试！", AddEnquiry(j, v1, item, "人民币", "11").Alerts);
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 采购进货_询价主表 WHERE 物料编号 = @i", ("@i", item)));
		// 询价查询 by material: a change of the material box posts the middle frame, which refreshes the grid below
		var q = Jobs.OpenEntry(b, "询价管理", "Purchase/Quaere/query.aspx");
		var middle = q.Frame("middle");
		var mf = middle.Form();
		mf["txtMaterial"] = item;
		middle = b.Post(new Uri(middle.Url, "query_middle.aspx?myonchange1=true"), mf.Fields);
		Assert.Equal("询价件", middle.Form()["txtMaterialName"]);
		Assert.True(middle.HasScript("query_main.action=\"query_main.aspx\""), string.Join("\n", middle.Scripts));
		var grid = q.Frame("main").Form().Submit();
		Assert.True(Jobs.RowIndex(grid, "供应商", v1) >= 0 && Jobs.RowIndex(grid, "供应商", v2) >= 0, grid.Text);
		// an unknown material empties the grid
		mf = middle.Form();
		mf["txtMaterial"] = "NONE-" + item;
		middle = b.Post(new Uri(middle.Url, "query_middle.aspx?myonchange1=true"), mf.Fields);
		Assert.True(middle.HasScript("query_main.aspx?nodate1=true"));

		// 询价历史查询: the supplier's enquiries within the material range
		var h = Jobs.OpenEntry(b, "询价管理", "Purchase/Quaere/queryhistory.aspx");
		var hm = h.Frame("middle");
		var hf = hm.Form();
		hf["txtProvider"] = v2; hf["txtMaterialForm"] = item; hf["txtMaterialTo"] = item;
		hm = b.Post(new Uri(hm.Url, "queryhistory_middle.aspx?myonchange=txtProvider"), hf.Fields);
		Assert.Equal("乙厂", hm.Form()["txtProviderShort"]);
		var hg = h.Frame("main").Form().Submit();
		Assert.True(Jobs.RowIndex(hg, "物料编号", item) >= 0, hg.Text);

		// 询价单打印: by material and by supplier, each naming what it found in the formula
		var byItem = Jobs.OpenEntry(b, "询价管理", "Purchase/Quaere/printpart.aspx").Frame("frame_main").Form();
		byItem["txtMaterialFrom"] = item; byItem["txtMaterialTo"] = item;
		var preview = byItem.Toolbar("Toolbar1", "btnQuery");
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		Assert.Contains("/brametra/Purchase/Quaere/myprintpart.rpt", shown);
		Assert.Contains("{采购进货_询价子表.物料编号}>='" + item + "'", shown);
		var bySupplier = Jobs.OpenEntry(b, "询价管理", "Purchase/Quaere/printprovider.aspx").Frame("frame_main").Form();
		bySupplier["txtProviderFrom"] = v1; bySupplier["txtProviderTo"] = v1;
		preview = bySupplier.Toolbar("Toolbar1", "btnQuery");
		shown = preview.Frame("main").Text;
		Assert.Contains("{采购进货_询价子表.供应商}='" + v1 + "'", shown);
		Assert.DoesNotContain(v2, shown);
		bySupplier = Jobs.OpenEntry(b, "询价管理", "Purchase/Quaere/printprovider.aspx").Frame("frame_main").Form();
		bySupplier["txtProviderFrom"] = "~"; bySupplier["txtProviderTo"] = "~~";
		Assert.Contains("无任何数据！", bySupplier.Toolbar("Toolbar1", "btnQuery").Alerts);
	}
}
