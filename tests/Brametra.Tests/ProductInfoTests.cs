using Xunit;
using static Brametra.Tests.Jobs;

namespace Brametra.Tests;

/// <summary>
/// BaseInfo/ProductInfo (基础信息 / 产品信息): 设计分类, 物料单位, 材料分类, 工艺分类 (list pages: toolbar frame
/// over a grid, add/edit/filter dialogs that return "SubmitForm"), 物料分类 and 工序分类 (trees edited in the
/// main frame) and 工序名称 (operations under the 工序分类 tree, with their work centres), opened from the menu
/// and driven as the pages' script drives them.
/// </summary>
[Collection("brametra")]
public class ProductInfoTests
{
	const string Dir = "BaseInfo/ProductInfo/";
	const string Group = "产品信息";
	readonly BrametraFixture fx;
	public ProductInfoTests(BrametraFixture fx) { this.fx = fx; }

	static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 6);

	static Job Open(Browser b, string entry) => Jobs.Open(b, Group, Dir + entry);

	static void Add(Job j, string family, Action<Form> fill)
	{
		SaveDialog(OpenDialog(j.Top, "btnAdd", family + "_add_dialog.aspx"), "btnSave", fill);
		j.Main = j.Main.Form().Submit();
	}

	static void Edit(Job j, string family, string header, string key, Action<Form> fill)
	{
		SelectRow(j, header, key);
		SaveDialog(OpenDialog(j.Top, "btnEdit", family + "_edit_dialog.aspx"), "btnSave", fill);
		j.Main = j.Main.Form().Submit();
	}

	/// <summary>The list jobs keyed by one text: two rows added, the second added again (refused with
	/// message 1506), one edited, one deleted; returns the job for more checks.</summary>
	Job KeyedList(string family, string table, string key, string keyBox, string header)
	{
		var j = Open(fx.Login(), family + ".aspx");
		var a = Unique("甲");
		var c = Unique("乙");
		Add(j, family, f => { f[keyBox] = a; f["txtRemark"] = "一"; });
		Add(j, family, f => { f[keyBox] = c; f["txtRemark"] = "二"; });
		Assert.True(RowIndex(j.Main, header, a) >= 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, header, c) >= 0, j.Main.Text);

		var again = OpenDialog(j.Top, "btnAdd", family + "_add_dialog.aspx").Form();
		again[keyBox] = a;
		again["txtRemark"] = "重复";
		Assert.Contains("已经存在", string.Join(" ", again.Toolbar("Toolbar1", "btnSave").Alerts));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM " + table + " WHERE " + key + " = @k", ("@k", a)));

		Edit(j, family, header, a, f => f["txtRemark"] = "改过");
		Assert.Equal("改过", fx.Scalar<string>("SELECT 备注 FROM " + table + " WHERE " + key + " = @k", ("@k", a)));

		SelectRow(j, header, c);
		ConfirmDelete(j, family + "_top");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM " + table + " WHERE " + key + " = @k", ("@k", c)));
		Assert.True(RowIndex(j.Main, header, a) >= 0, j.Main.Text);
		return j;
	}

	// ---------------------------------------------------------------- one test per job

	[Fact]
	public void Design_category_add_edit_delete() => KeyedList("designclassify", "物料档案_设计分类", "设计分类", "txtDesign", "设计分类");

	[Fact]
	public void Unit_add_edit_delete() => KeyedList("itemunit", "物料档案_物料单位", "物料单位", "txtUnit", "物料单位");

	[Fact]
	public void Material_category_add_edit_delete() => KeyedList("stuffclassify", "物料档案_材料分类", "材料", "txtStuff", "材料");

	[Fact]
	public void Routing_category_add_edit_delete()
	{
		var j = Open(fx.Login(), "techclassify.aspx");
		var a = Unique("T");
		var c = Unique("T");
		Add(j, "techclassify", f => { f["txtID"] = a; f["txtTech"] = "机加工艺"; f["txtRemark"] = "一"; });
		Add(j, "techclassify", f => { f["txtID"] = c; f["txtTech"] = "装配工艺"; });
		Assert.True(RowIndex(j.Main, "分类编号", c) >= 0, j.Main.Text);

		Edit(j, "techclassify", "分类编号", a, f => f["txtTech"] = "热处理工艺");
		Assert.Equal("热处理工艺", fx.Scalar<string>("SELECT 分类名称 FROM 工艺路线_工艺分类 WHERE 分类编号 = @k", ("@k", a)));

		SelectRow(j, "分类编号", c);
		ConfirmDelete(j, "techclassify_top");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 工艺路线_工艺分类 WHERE 分类编号 = @k", ("@k", c)));
	}
}
