using Xunit;

namespace Brametra.Tests;

/// <summary>
/// ProductData/Item and ProductData/FeaturesOption (产品数据 / 物料档案, 特征选项): the jobs driven
/// through their pages from the menu as the browser's script would. Item categories (BaseInfo's) are
/// written through SqlClient.
/// </summary>
[Collection("brametra")]
public class ProductDataTests
{
	const string ItemDir = "ProductData/Item/";
	readonly BrametraFixture fx;
	public ProductDataTests(BrametraFixture fx) { this.fx = fx; }

	static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();

	/// <summary>A category of 物料档案_物料分类 (two digits: the first level of coding rule 116).</summary>
	string Category()
	{
		for (int i = 10; ; i++)
		{
			string c = i.ToString();
			if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_物料分类 WHERE 分类编号 = @c", ("@c", c)) == 0
				&& fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_基本档案 WHERE 物料分类 = @c", ("@c", c)) == 0)
			{
				fx.Execute("INSERT INTO 物料档案_物料分类 (分类编号, 分类名称, 末级标志, 编号级次) VALUES (@c, N'测试分类', 1, 1)", ("@c", c));
				return c;
			}
		}
	}

	class ItemJob
	{
		public Page Top, Left, Middle, Right;
	}

	/// <summary>物料档案维护 from the menu, with a category picked in the left tree.</summary>
	static ItemJob OpenItems(Browser b, string category)
	{
		var entry = Jobs.OpenEntry(b, "物料档案", ItemDir + "itembase.aspx");
		var j = new ItemJob { Top = entry.Frame("frame_top"), Left = entry.Frame("frame_left"), Right = entry.Frame("frame_right") };
		var link = j.Left.Links.First(l => l.Href.Contains("itembase_middle.aspx?MenuID=" + category));
		j.Middle = j.Left.Get(System.Net.WebUtility.HtmlDecode(link.Href));
		Assert.Equal(200, j.Middle.Status);
		j.Top = j.Top.Form().Submit();
		return j;
	}

	/// <summary>增加, fill the right frame, then 保存 (or 下一条): the top submits the add form.</summary>
	static Page AddItem(ItemJob j, string no, string name, string button = "btnAddSave", string unit = "件")
	{
		var r = j.Top.Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(r.HasScript("item_right_add.aspx"), string.Join("\n", r.Scripts));
		j.Top = r;
		var add = j.Top.Get("item_right_add.aspx");
		var f = add.Form("item_right_add");
		f["txtNo"] = no;
		f["txtName"] = name;
		f["txtSpec"] = "M8";
		f.Select("ddlBuy", "M");
		f["txtUnit"] = unit;
		f["txtPlanCost"] = "12.5";
		j.Top = j.Top.Form().Toolbar("Toolbar3", button);
		Assert.True(j.Top.HasScript("item_right_add"), string.Join("\n", j.Top.Scripts));
		return f.Submit();
	}

	[Fact]
	public void Item_master_adds_edits_and_deletes_items_of_a_category()
	{
		string cat = Category();
		string a = Unique("IA"), c = Unique("IC");
		var b = fx.Login();
		var j = OpenItems(b, cat);

		// two items, the second with 下一条, then 退出
		var r = AddItem(j, a, "齿轮");
		Assert.Empty(r.Alerts);
		r = AddItem(j, c, "轴", "btnAddNext");
		Assert.Empty(r.Alerts);
		Assert.Equal("", r.Form()["txtNo"]);
		j.Top = j.Top.Form().Toolbar("Toolbar3", "btnAddExit");
		Assert.Equal("齿轮", fx.Scalar<string>("SELECT 物料名称 FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", a)));
		Assert.Equal(cat, fx.Scalar<string>("SELECT 物料分类 FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", c)).Trim());
		foreach (var t in new[] { "物料档案_数量档案", "物料档案_控制档案", "物料档案_成本档案", "物料档案_设计档案" })
			Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM " + t + " WHERE 物料编号 = @n", ("@n", a)));
		Assert.Equal(12.5m, fx.Scalar<decimal>("SELECT 计划成本 FROM 物料档案_成本档案 WHERE 物料编号 = @n", ("@n", c)));

		// the grid of the category shows both; pick the first and edit it
		j.Middle = j.Middle.Form().Submit();
		Assert.True(Jobs.RowIndex(j.Middle, "物料编号", c) >= 0, j.Middle.Text);
		var f = j.Middle.Form();
		f["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(j.Middle, "物料编号", a).ToString();
		f["DataGridPro1_bCtrl"] = "false";
		f["DataGridPro1_bShift"] = "false";
		j.Middle = f.Submit();
		j.Top = j.Top.Form().Submit();
		j.Right = j.Top.Get("item_right_edit.aspx");
		Assert.Contains("value=\"" + a + "\"", j.Right.ById("txtNo"));
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnEdit");
		Assert.True(j.Top.HasScript("item_right_edit"), string.Join("\n", j.Top.Scripts));
		j.Right = j.Right.Form().Submit();
		var e = j.Right.Form();
		e["txtName"] = "大齿轮";
		e["txtSafe"] = "5";
		j.Top = j.Top.Form().Toolbar("Toolbar2", "btnEditSave");
		r = e.Submit();
		Assert.Empty(r.Alerts);
		Assert.Equal("大齿轮", fx.Scalar<string>("SELECT 物料名称 FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", a)));
		Assert.Equal(5m, fx.Scalar<decimal>("SELECT 安全库存 FROM 物料档案_数量档案 WHERE 物料编号 = @n", ("@n", a)));

		// delete the picked item (confirm yes)
		r = j.Top.Form().Toolbar("Toolbar1", "btnDelete");
		Assert.True(r.HasScript("itembase_top.aspx?Event=Delete"), string.Join("\n", r.Scripts));
		j.Top = b.Post(new Uri(r.Url, "itembase_top.aspx?Event=Delete"), r.Form().Fields);
		Assert.Equal(200, j.Top.Status);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", a)));
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_控制档案 WHERE 物料编号 = @n", ("@n", a)));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", c)));
	}

	[Fact]
	public void Item_master_refuses_a_duplicate_number_an_empty_name_and_a_bad_number()
	{
		string cat = Category();
		string a = Unique("ID");
		var b = fx.Login();
		var j = OpenItems(b, cat);
		Assert.Empty(AddItem(j, a, "垫圈").Alerts);

		var r = AddItem(j, a, "另一个");
		Assert.Contains("物料编号" + a + "已经存在！", r.Alerts);
		Assert.Equal("垫圈", fx.Scalar<string>("SELECT 物料名称 FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", a)));

		r = AddItem(j, Unique("IE"), "");
		Assert.Contains("物料名称不能为空！", r.Alerts);
		Assert.True(r.HasScript("itembase_top"), "the top goes back to adding");
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_基本档案 WHERE 物料分类 = @c", ("@c", cat)));
	}

	// ---------------------------------------------------------------- 特征选项

	const string OptDir = "ProductData/FeaturesOption/";

	class OptionJob
	{
		public Page Top, Left, Main;
	}

	/// <summary>产品特征定义: click a node of the left tree (the root when code is ""), 增加, pick
	/// 添加下级分类 or 添加同级分类, fill the fields, 保存: the main frame hands the row to the left frame.</summary>
	static Page DefineOption(Browser b, string parent, string kind, string code, string name, int relation = 0, string remark = "")
	{
		var entry = Jobs.OpenEntry(b, "特征选项", OptDir + "productdefine.aspx");
		var j = new OptionJob { Top = entry.Frame("frame_top"), Left = entry.Frame("frame_left") };
		// open the branches above the node (ExpandAdd posts the expanded node's index in Expand)
		for (int len = 2; len < parent.Length; len += 2)
		{
			var node = j.Left.Document.QuerySelector("div[nodeid='" + parent.Substring(0, len) + "']");
			var f0 = j.Left.Form();
			f0["Expand"] = node.GetAttribute("index");
			j.Left = f0.Submit();
		}
		var link = j.Left.Links.FirstOrDefault(l => System.Net.WebUtility.HtmlDecode(l.Href).Contains("PdefineID=" + parent + "&"));
		Assert.True(link.Href != null, "no node " + parent + " in\n" + j.Left.Html);
		j.Main = j.Left.Get(System.Net.WebUtility.HtmlDecode(link.Href));
		Assert.Equal(200, j.Main.Status);
		j.Top = j.Top.Form().Submit();
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(j.Top.HasScript("productdefine_main"), string.Join("\n", j.Top.Scripts));
		j.Main = j.Main.Form().Submit();
		var f = j.Main.Form();
		f.Select("DropDownList1", kind);
		j.Main = f.Submit();
		f = j.Main.Form();
		f["TextBox4"] = code;
		f["TextBox1"] = name;
		f["TextBox3"] = remark;
		if (f.Has("rbtnlst_OR_NOT_AND"))
			f["rbtnlst_OR_NOT_AND"] = relation.ToString();
		j.Top = j.Top.Form().Toolbar("Toolbar2", "btn_Save");
		var r = f.Submit();
		if (r.HasScript("productdefine_left"))
			return j.Left.Form().Submit();
		return r;
	}

	string OptionName(string code) => fx.Scalar<string>("SELECT 选项名称 FROM 特征选项_选项编号 WHERE 选项编号 = @c", ("@c", code));

	[Fact]
	public void Product_features_and_options_are_defined_in_the_tree()
	{
		string p = "Q" + Unique("").Substring(0, 1);
		fx.Execute("DELETE FROM 特征选项_选项编号 WHERE 选项编号 LIKE @p + '%'", ("@p", p));
		var b = fx.Login();
		var r = DefineOption(b, "", "添加下级分类", p, "电动机");
		Assert.Empty(r.Alerts);
		Assert.Equal("电动机", OptionName(p));
		r = DefineOption(b, p, "添加下级分类", p + "01", "功率");
		Assert.Empty(r.Alerts);
		r = DefineOption(b, p + "01", "添加下级分类", p + "0101", "3千瓦", 2);
		Assert.Empty(r.Alerts);
		r = DefineOption(b, p + "0101", "添加同级分类", p + "0102", "5千瓦", 1);
		Assert.Empty(r.Alerts);
		Assert.Equal("5千瓦", OptionName(p + "0102"));
		Assert.True(fx.Scalar<bool>("SELECT 默认关系 FROM 特征选项_选项编号 WHERE 选项编号 = @c", ("@c", p + "0101")));
		Assert.True(fx.Scalar<bool>("SELECT 末级标志 FROM 特征选项_选项编号 WHERE 选项编号 = @c", ("@c", p + "0102")));
		Assert.False(fx.Scalar<bool>("SELECT 末级标志 FROM 特征选项_选项编号 WHERE 选项编号 = @c", ("@c", p + "01")));

		// a code that does not follow the coding rule is refused
		r = DefineOption(b, p + "01", "添加同级分类", p + "2", "电压");
		Assert.NotEmpty(r.Alerts);
		Assert.Null(OptionName(p + "2"));
	}
}
