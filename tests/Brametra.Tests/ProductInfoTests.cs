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

	/// <summary>筛选 on a list: a 包含 condition 或者 an exact one (the clause built by the dialog) lists the rows
	/// that meet either and no other.</summary>
	[Theory]
	[InlineData("designclassify", "物料档案_设计分类", "设计分类", "设计分类")]
	[InlineData("itemunit", "物料档案_物料单位", "物料单位", "物料单位")]
	[InlineData("stuffclassify", "物料档案_材料分类", "材料", "材料")]
	[InlineData("techclassify", "工艺路线_工艺分类", "分类编号", "分类名称")]
	public void List_filter_with_either_of_two_conditions(string family, string table, string key, string field)
	{
		var rows = new[] { Unique("甲"), Unique("乙"), Unique("丙") };
		foreach (var r in rows)
			fx.Execute("INSERT INTO " + table + " (" + key + (key == field ? "" : ", " + field) + ", 备注) VALUES (@k" + (key == field ? "" : ", @k") + ", N'筛')", ("@k", r));
		var j = Open(fx.Login(), family + ".aspx");
		var f = OpenDialog(j.Top, "btnFilter", family + "_filter_dialog.aspx").Form();
		f.Select("ddlField", field);
		f = f.Submit().Form();
		f.Select("ddlOperator", "包含");
		f["txtFilterValue"] = rows[0].Substring(1);
		f = f.Toolbar("Toolbar1", "btnAdd").Form();
		f.Select("ddlLogic", "或者");
		f["txtFilterValue"] = rows[2];
		f.Select("ddlOperator", "=");
		f = f.Toolbar("Toolbar1", "btnAdd").Form();
		Assert.True(Returned(f.Toolbar("Toolbar1", "btnOK")));
		j.Top = j.Top.Form().Submit();
		j.Main = j.Main.Form().Submit();
		Assert.True(RowIndex(j.Main, key, rows[0]) >= 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, key, rows[1]) < 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, key, rows[2]) >= 0, j.Main.Text);
	}

	// ---------------------------------------------------------------- the category trees (codes by rule "222")

	class Tree
	{
		public string Family;
		public Page Top, Left, Main;
	}

	Tree OpenTree(string family)
	{
		var entry = Jobs.OpenEntry(fx.Login(), Group, Dir + family + ".aspx");
		return new Tree { Family = family, Top = entry.Frame("frame_top"), Left = entry.Frame("frame_left"), Main = entry.Frame("frame_main") };
	}

	/// <summary>A node of the left tree clicked ("" the root): frame_main shows it and enables the toolbar.</summary>
	static void Click(Tree t, string id)
	{
		var link = t.Left.Links.First(l => l.Href.Contains("ClassID=" + Uri.EscapeDataString(id) + "&"));
		t.Main = t.Left.Get(System.Net.WebUtility.HtmlDecode(link.Href));
		Assert.True(t.Main.HasScript(t.Family + "_top"), t.Main.Html);
		t.Top = t.Top.Form().Submit();
	}

	/// <summary>增加 under the clicked node: the main frame's 添加同级分类 / 添加下级分类 choice opens the fields,
	/// which are filled and saved.</summary>
	static Page AddNode(Tree t, string at, string choice, string id, string name)
	{
		Click(t, at);
		t.Top = t.Top.Form().Toolbar("Toolbar1", "btnAdd");
		t.Main = t.Main.Form().Submit();
		var f = t.Main.Form();
		f.Select("DropDownList1", choice);
		t.Main = f.Submit();
		f = t.Main.Form();
		f["txtClassifyID"] = id;
		f["txtClassifyName"] = name;
		return Save(t, f);
	}

	/// <summary>保存 on the editing toolbar; the main frame checks the fields and submits frame_left, which
	/// writes. Returns the page that answered (alerts on a refusal).</summary>
	static Page Save(Tree t, Form f)
	{
		t.Top = t.Top.Form().Toolbar("Toolbar2", "btnEditSave");
		Assert.True(t.Top.HasScript(t.Family + "_main"), t.Top.Text);
		t.Main = f.Submit();
		if (!t.Main.HasScript(t.Family + "_left"))
			return Reopen(t, t.Main);
		t.Left = t.Left.Form().Submit();
		return Reopen(t, t.Left);
	}

	/// <summary>After a refusal the page submits the top frame, which goes back to add or edit mode and
	/// submits the main frame again (the form comes back with the values typed).</summary>
	static Page Reopen(Tree t, Page refused)
	{
		if (refused.HasScript(t.Family + "_top"))
		{
			t.Top = t.Top.Form().Submit();
			if (t.Top.HasScript(t.Family + "_main"))
				t.Main = t.Main.Form().Submit();
		}
		return refused;
	}

	static Page DeleteNode(Tree t, string id)
	{
		Click(t, id);
		var r = t.Top.Form().Toolbar("Toolbar1", "btnDelete");
		Assert.True(r.HasScript(t.Family + "_top.aspx?Event=Delete"), string.Join("\n", r.Scripts));
		t.Top = r.Browser.Post(new Uri(r.Url, t.Family + "_top.aspx?Event=Delete"), r.Form().Fields);
		t.Main = t.Main.Form().Submit();
		if (!t.Main.HasScript(t.Family + "_left"))
			return t.Main;
		t.Left = t.Left.Form().Submit();
		return t.Left;
	}

	[Fact]
	public void Item_category_tree_add_edit_delete()
	{
		fx.Execute("DELETE FROM 物料档案_物料分类 WHERE 分类编号 LIKE 'K%'");
		var t = OpenTree("itemclassify");
		Assert.Empty(AddNode(t, "", "添加下级分类", "K1", "原材料").Alerts);
		Assert.Empty(AddNode(t, "K1", "添加下级分类", "K101", "钢材").Alerts);
		Assert.Empty(AddNode(t, "K101", "添加同级分类", "K102", "铜材").Alerts);
		var rows = fx.Query("SELECT 分类编号, 编号级次, 末级标志 FROM 物料档案_物料分类 WHERE 分类编号 LIKE 'K%' ORDER BY 分类编号").Rows
			.Cast<System.Data.DataRow>().Select(r => string.Join(" ", r.ItemArray)).ToList();
		Assert.Equal(new[] { "K1 1 False", "K101 2 True", "K102 2 True" }, rows);
		Assert.Contains("K102 铜材", t.Left.Text);

		// refused: a code the rule has no level for, a code twice
		Assert.Contains(AddNode(t, "K1", "添加下级分类", "K1012", "五位").Scripts, x => x.Contains("编码规则"));
		t.Top = t.Top.Form().Toolbar("Toolbar2", "btnEditExit");
		Assert.Contains(AddNode(t, "K1", "添加下级分类", "K101", "重复").Alerts, a => a.Contains("已经存在"));
		t.Top = t.Top.Form().Toolbar("Toolbar2", "btnEditExit");
		Assert.Equal(3, fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_物料分类 WHERE 分类编号 LIKE 'K%'"));

		Click(t, "K102");
		t.Top = t.Top.Form().Toolbar("Toolbar1", "btnEdit");
		t.Main = t.Main.Form().Submit();
		var f = t.Main.Form();
		f["txtClassifyName"] = "有色金属";
		Save(t, f);
		Assert.Equal("有色金属", fx.Scalar<string>("SELECT 分类名称 FROM 物料档案_物料分类 WHERE 分类编号 = 'K102'"));

		// a category that an item uses, or that has children, stays; a free leaf goes
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料分类) VALUES (@i, N'圆钢', 'K101')", ("@i", Unique("I")));
		Assert.Contains(DeleteNode(t, "K101").Alerts, a => a.Contains("正被使用"));
		Assert.Contains(DeleteNode(t, "K1").Alerts, a => a.Contains("子目录"));
		DeleteNode(t, "K102");
		Assert.Equal(new[] { "K1", "K101" }, fx.Query("SELECT 分类编号 FROM 物料档案_物料分类 WHERE 分类编号 LIKE 'K%' ORDER BY 分类编号").Rows
			.Cast<System.Data.DataRow>().Select(r => r[0].ToString()).ToArray());
	}

	/// <summary>The tree is drawn whatever order the rows come in (SQL Server gives them in the order of
	/// the random 自动编号): here a child is stored before its parent.</summary>
	[Fact]
	public void Item_category_tree_draws_a_child_stored_before_its_parent()
	{
		fx.Execute("DELETE FROM 物料档案_物料分类 WHERE 分类编号 LIKE 'L%'");
		fx.Execute("INSERT INTO 物料档案_物料分类 (分类编号, 分类名称, 末级标志, 编号级次) VALUES (N'L101', N'螺栓', 1, 2)");
		fx.Execute("INSERT INTO 物料档案_物料分类 (分类编号, 分类名称, 末级标志, 编号级次) VALUES (N'L1', N'标准件', 0, 1)");
		Assert.Contains("L101 螺栓", OpenTree("itemclassify").Left.Text);
		fx.Execute("DELETE FROM 物料档案_物料分类 WHERE 分类编号 LIKE 'L%'");
	}

	[Fact]
	public void Operation_category_tree_add_edit_delete()
	{
		fx.Execute("DELETE FROM 工艺路线_工序分类 WHERE 分类编号 LIKE 'J%'");
		var t = OpenTree("phaseclassify");
		Assert.Empty(AddNode(t, "", "添加下级分类", "J1", "机加").Alerts);
		Assert.Empty(AddNode(t, "J1", "添加下级分类", "J101", "车削").Alerts);
		Assert.Empty(AddNode(t, "J1", "添加同级分类", "J2", "装配").Alerts);
		Assert.Equal("J101 2 True", string.Join(" ", fx.Query("SELECT 分类编号, 分类级次, 末级标志 FROM 工艺路线_工序分类 WHERE 分类编号 = 'J101'").Rows[0].ItemArray));

		// refused: a child code no longer than its parent's
		Assert.Contains(AddNode(t, "J1", "添加下级分类", "J3", "短").Alerts, a => a.Contains("编码规则"));
		t.Top = t.Top.Form().Toolbar("Toolbar2", "btnEditExit");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 工艺路线_工序分类 WHERE 分类编号 = 'J3'"));

		Click(t, "J2");
		t.Top = t.Top.Form().Toolbar("Toolbar1", "btnEdit");
		t.Main = t.Main.Form().Submit();
		var f = t.Main.Form();
		f["txtClassifyName"] = "总装";
		Save(t, f);
		Assert.Equal("总装", fx.Scalar<string>("SELECT 分类名称 FROM 工艺路线_工序分类 WHERE 分类编号 = 'J2'"));

		DeleteNode(t, "J2");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 工艺路线_工序分类 WHERE 分类编号 = 'J2'"));
	}

	/// <summary>工序名称维护: operations of the 工序分类 chosen in the tree; double-clicking 工作中心 opens the
	/// work centre chooser, whose ticked codes come back into the field.</summary>
	[Fact]
	public void Operation_add_with_work_centres_edit_delete()
	{
		fx.Execute("DELETE FROM 工艺路线_工序分类 WHERE 分类编号 LIKE 'N%'");
		var tree = OpenTree("phaseclassify");
		Assert.Empty(AddNode(tree, "", "添加下级分类", "N1", "冲压").Alerts);
		var wc = new[] { Unique("W"), Unique("W") };
		foreach (var w in wc)
			fx.Execute("INSERT INTO 基础信息_工作中心 (工作中心编号, 工作中心名称) VALUES (@w, N'冲床')", ("@w", w));

		var entry = Jobs.OpenEntry(fx.Login(), Group, Dir + "phasename.aspx");
		var j = new Job { Entry = entry, Top = entry.Frame("frame_top"), Main = entry.Frame("frame_main") };
		var left = entry.Frame("frame_left");
		j.Main = left.Get(System.Net.WebUtility.HtmlDecode(left.Links.First(l => l.Href.Contains("PhaseID=N1&")).Href));
		j.Top = j.Top.Form().Submit();

		var name = Unique("落料");
		var frame = OpenDialog(j.Top, "btnAdd", "phasename_add_dialog.aspx");
		Assert.Equal("N1，冲压", frame.Document.GetElementById("txtClassify").GetAttribute("value"));   // shown, not editable
		var f = frame.Form();
		f["workcenter"] = "true";                   // ReMark_DBClick()
		var asked = f.Submit();
		Assert.True(asked.HasScript("Remark_Work_Center_dialog.aspx"), string.Join("\n", asked.Scripts));
		var chooser = asked.Get("Remark_Work_Center_dialog.aspx");
		var main = chooser.Frame("frame_main");
		var pick = main.Form();
		var boxes = main.Document.QuerySelectorAll("input[type=checkbox]").ToList();
		foreach (var w in wc)
			pick.Check(boxes[RowIndex(main, "工作中心编号", w)].GetAttribute("name"));
		Assert.True(chooser.Frame("frame_top").Form().Toolbar("Toolbar1", "btn_Save").HasScript("Remark_Work_Center"));
		Assert.True(Returned(pick.Submit()));
		frame = asked.Form().Submit();              // the dialog returned: the add frame is submitted
		Assert.Equal(wc[0] + "," + wc[1], frame.Form()["txtRemark"]);
		SaveDialog(frame, "btnSave", x => x["txtName"] = name);
		j.Main = j.Main.Form().Submit();
		Assert.Equal("N1 " + wc[0] + "," + wc[1], string.Join(" ", fx.Query("SELECT 工序分类, 备注 FROM 工艺路线_工序名称 WHERE 工序名称 = @n", ("@n", name)).Rows[0].ItemArray));
		Assert.True(RowIndex(j.Main, "工序名称", name) >= 0, j.Main.Text);

		// the same name again is refused
		var again = OpenDialog(j.Top, "btnAdd", "phasename_add_dialog.aspx").Form();
		again["txtName"] = name;
		Assert.Contains("已经存在", string.Join(" ", again.Toolbar("Toolbar1", "btnSave").Alerts));

		SelectRow(j, "工序名称", name);
		SaveDialog(OpenDialog(j.Top, "btnEdit", "phasename_edit_dialog.aspx"), "btnSave", x => x["txtRemark"] = wc[1]);
		j.Main = j.Main.Form().Submit();
		Assert.Equal(wc[1], fx.Scalar<string>("SELECT 备注 FROM 工艺路线_工序名称 WHERE 工序名称 = @n", ("@n", name)));

		SelectRow(j, "工序名称", name);
		var r = j.Top.Form().Toolbar("Toolbar1", "btnDelete");
		Assert.True(r.HasScript("phasename_top.aspx?Event=Delete"), string.Join("\n", r.Scripts));
		j.Top = r.Browser.Post(new Uri(r.Url, "phasename_top.aspx?Event=Delete"), r.Form().Fields);
		j.Main = j.Main.Form().Submit();
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 工艺路线_工序名称 WHERE 工序名称 = @n", ("@n", name)));
	}
}
