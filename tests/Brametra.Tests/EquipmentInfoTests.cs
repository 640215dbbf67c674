using Xunit;
using static Brametra.Tests.Jobs;

namespace Brametra.Tests;

/// <summary>
/// BaseInfo/EquipmentInfo (设备信息): the classification trees of equipment, dies, gauges and tools
/// (frame_top toolbar, frame_left tree, frame_main form: the frames submit each other through Session
/// events) and the lists of dies, tools and equipment under a chosen category (toolbar, tree, grid and
/// dialogs). Codes follow the code rule "222" of parameters 228-232: two characters a level.
/// </summary>
[Collection("brametra")]
public class EquipmentInfoTests
{
	const string Dir = "BaseInfo/EquipmentInfo/";
	const string Group = "设备信息";
	readonly BrametraFixture fx;
	public EquipmentInfoTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>A fresh two-character top-level code (upper-case letters and digits).</summary>
	static string Code() => Guid.NewGuid().ToString("N").Substring(0, 2).ToUpperInvariant();

	Browser Admin()
	{
		var b = fx.NewBrowser();
		b.Login(fx.AdminAccount, fx.AdminPassword);
		return b;
	}

	// ---------------------------------------------------------------- classification trees

	/// <summary>The entry page with its three frames.</summary>
	class Tree
	{
		public string Name, IdParam;
		public Page Top, Left, Main;
	}

	Tree OpenTree(Browser b, string name, string idParam)
	{
		var j = Jobs.Open(b, Group, Dir + name + ".aspx");
		var t = new Tree { Name = name, IdParam = idParam, Top = j.Top, Main = j.Main, Left = j.Entry.Frame("frame_left") };
		Assert.Equal(200, t.Left.Status);
		return t;
	}

	/// <summary>A click on a tree node (root: empty code): the main frame opens the node and submits the top frame.</summary>
	static void Click(Tree t, string code, string name = "")
	{
		var link = t.Left.Links.FirstOrDefault(l => System.Net.WebUtility.HtmlDecode(l.Href).Contains("?" + t.IdParam + "=" + code + "&"));
		Assert.True(link.Href != null, "no node " + code + " in the tree:\n" + t.Left.Html);
		t.Main = t.Left.Get(System.Net.WebUtility.HtmlDecode(link.Href));
		Assert.Equal(200, t.Main.Status);
		Assert.True(t.Main.HasScript(t.Name + "_top"), string.Join("\n", t.Main.Scripts));
		t.Top = t.Top.Form().Submit();
	}

	/// <summary>A top toolbar click that submits the main frame (Session["Event"]), then that submit.</summary>
	static void TopToMain(Tree t, string toolbar, string button, Action<Form> fill = null)
	{
		var r = t.Top.Form().Toolbar(toolbar, button);
		Assert.True(r.HasScript(t.Name + "_main"), button + ":\n" + string.Join("\n", r.Scripts));
		t.Top = r;
		var f = t.Main.Form();
		fill?.Invoke(f);
		t.Main = f.Submit();
		Assert.Equal(200, t.Main.Status);
	}

	/// <summary>The main frame handed the change to the tree: the left frame saves it and submits the top.</summary>
	static void MainToLeft(Tree t)
	{
		Assert.True(t.Main.Alerts.Count == 0, "alert: " + string.Join(" | ", t.Main.Alerts));
		Assert.True(t.Main.HasScript(t.Name + "_left"), string.Join("\n", t.Main.Scripts));
		t.Left = t.Left.Form().Submit();
		Assert.Equal(200, t.Left.Status);
		t.Top = t.Top.Form().Submit();
	}

	/// <summary>增加 under the clicked node: 添加下级分类 fills the parent's code, the user completes it, 保存.</summary>
	static void AddChild(Tree t, string parent, string code, string name)
	{
		Click(t, parent);
		TopToMain(t, "Toolbar1", "btnAdd");
		var f = t.Main.Form();
		f.Select("DropDownList1", "添加下级分类");
		t.Main = f.PostBack("DropDownList1");
		Assert.Equal(parent, t.Main.Form()["TextBox1"]);
		TopToMain(t, "Toolbar2", "btnEditSave", m => { m["TextBox1"] = code; m["TextBox2"] = name; });
		MainToLeft(t);
	}

	[Theory]
	[InlineData("dieclassify", "DieID", "工艺路线_模具分类")]
	[InlineData("equipclassify", "EquipID", "工艺路线_设备分类")]
	[InlineData("measureclassify", "MeasureID", "工艺路线_量具分类")]
	[InlineData("toolclassify", "ToolID", "工艺路线_工具分类")]
	public void Classification_tree_add_edit_delete(string page, string idParam, string table)
	{
		string top = Code(), child = top + "01";
		fx.Execute("DELETE FROM " + table + " WHERE 分类编号 LIKE @c", ("@c", top + "%"));
		var t = OpenTree(Admin(), page, idParam);

		AddChild(t, "", top, "一级" + top);
		AddChild(t, top, child, "二级" + top);
		Assert.Contains(t.Left.Links, l => l.Text.Contains(child + " 二级" + top));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM " + table + " WHERE 分类编号 = @c AND 分类级次 = 1 AND 末级标志 = 0", ("@c", top)));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM " + table + " WHERE 分类编号 = @c AND 分类级次 = 2 AND 末级标志 = 1", ("@c", child)));

		// 修改 the child's name
		Click(t, child);
		TopToMain(t, "Toolbar1", "btnEdit");
		TopToMain(t, "Toolbar2", "btnEditSave", m => m["TextBox2"] = "改名" + top);
		MainToLeft(t);
		Assert.Equal("改名" + top, fx.Scalar<string>("SELECT 分类名称 FROM " + table + " WHERE 分类编号 = @c", ("@c", child)));

		// 删除: a node with children stays; the leaf goes and its parent becomes a leaf again
		Delete(t, top);
		Assert.Contains(t.Left.Alerts, a => a.Contains("不能删除"));
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM " + table + " WHERE 分类编号 LIKE @c", ("@c", top + "%")));
		Delete(t, child);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM " + table + " WHERE 分类编号 = @c", ("@c", child)));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM " + table + " WHERE 分类编号 = @c AND 末级标志 = 1", ("@c", top)));
	}

	/// <summary>删除 confirmed: top (?Event=Delete) submits main, main submits the tree, which deletes.</summary>
	static void Delete(Tree t, string code)
	{
		Click(t, code);
		var r = t.Top.Form().Toolbar("Toolbar1", "btnDelete");
		Assert.True(r.HasScript(t.Name + "_top.aspx?Event=Delete"), string.Join("\n", r.Scripts));
		t.Top = r.Browser.Post(new Uri(r.Url, t.Name + "_top.aspx?Event=Delete"), r.Form().Fields);
		Assert.True(t.Top.HasScript(t.Name + "_main"), string.Join("\n", t.Top.Scripts));
		t.Main = t.Main.Form().Submit();
		Assert.True(t.Main.HasScript(t.Name + "_left"), string.Join("\n", t.Main.Scripts));
		t.Left = t.Left.Form().Submit();
		Assert.Equal(200, t.Left.Status);
		t.Top = t.Top.Form().Submit();
	}

	[Fact]
	public void Classification_code_must_follow_the_rule_have_its_parent_and_be_new()
	{
		string top = Code();
		fx.Execute("DELETE FROM 工艺路线_模具分类 WHERE 分类编号 LIKE @c", ("@c", top + "%"));
		fx.Execute("INSERT INTO 工艺路线_模具分类 (分类编号, 分类名称, 分类级次, 末级标志) VALUES (@c, N'已有', 1, 1)", ("@c", top));
		var t = OpenTree(Admin(), "dieclassify", "DieID");
		Click(t, "");
		TopToMain(t, "Toolbar1", "btnAdd");
		var f = t.Main.Form();
		f.Select("DropDownList1", "添加下级分类");
		t.Main = f.PostBack("DropDownList1");
		foreach (var (code, message) in new[] { (top + "1", "必须按照编码规则"), (top + "0102", "父结点"), (top + "-", "0-9,a-z,A-Z"), (top, "已经存在") })
		{
			TopToMain(t, "Toolbar2", "btnEditSave", m => { m["TextBox1"] = code; m["TextBox2"] = "错" + code; });
			Assert.True(t.Main.Alerts.Any(a => a.Contains(message)), code + ": " + string.Join(" | ", t.Main.Alerts));
		}
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 工艺路线_模具分类 WHERE 分类编号 LIKE @c", ("@c", top + "%")));
	}

	/// <summary>The classification and list trees read their rows in any order: a child added before its
	/// parent still shows (the database returns it first).</summary>
	[Theory]
	[InlineData("dieclassify", "工艺路线_模具分类")]
	[InlineData("equipclassify", "工艺路线_设备分类")]
	[InlineData("measureclassify", "工艺路线_量具分类")]
	[InlineData("toolclassify", "工艺路线_工具分类")]
	[InlineData("dieid", "工艺路线_模具分类")]
	[InlineData("equipments", "工艺路线_设备分类")]
	[InlineData("measureid", "工艺路线_量具分类")]
	[InlineData("toolid", "工艺路线_工具分类")]
	public void Tree_shows_a_child_added_before_its_parent(string page, string table)
	{
		string top = Code(), child = top + "01";
		string insert = "INSERT INTO " + table + " (分类编号, 分类名称, 分类级次, 末级标志) VALUES (@c, @n, @l, @e)";
		fx.Execute("DELETE FROM " + table + " WHERE 分类编号 LIKE @c", ("@c", top + "%"));
		fx.Execute(insert, ("@c", child), ("@n", "先加子类"), ("@l", 2), ("@e", 1));
		fx.Execute(insert, ("@c", top), ("@n", "后加父类"), ("@l", 1), ("@e", 0));
		try
		{
			var left = Jobs.Open(Admin(), Group, Dir + page + ".aspx").Entry.Frame("frame_left");
			Assert.Equal(200, left.Status);
			Assert.Contains(left.Links, l => l.Text.Contains(child + " 先加子类"));
		}
		finally
		{
			fx.Execute("DELETE FROM " + table + " WHERE 分类编号 LIKE @c", ("@c", top + "%"));
		}
	}

	/// <summary>增加 in one window while 修改 is open in another window of the same login: the new category is
	/// saved (the edit mode of the other window does not turn the save into an edit).</summary>
	[Theory]
	[InlineData("dieclassify", "DieID", "工艺路线_模具分类")]
	[InlineData("equipclassify", "EquipID", "工艺路线_设备分类")]
	[InlineData("measureclassify", "MeasureID", "工艺路线_量具分类")]
	[InlineData("toolclassify", "ToolID", "工艺路线_工具分类")]
	public void Category_added_while_another_window_edits_is_saved(string page, string idParam, string table)
	{
		string top = Code(), child = top + "01";
		fx.Execute("DELETE FROM " + table + " WHERE 分类编号 LIKE @c", ("@c", top + "%"));
		fx.Execute("INSERT INTO " + table + " (分类编号, 分类名称, 分类级次, 末级标志) VALUES (@c, N'一级', 1, 1)", ("@c", top));
		var b = Admin();
		var adding = OpenTree(b, page, idParam);
		Click(adding, top);
		var editing = OpenTree(b, page, idParam);
		Click(editing, top);
		TopToMain(editing, "Toolbar1", "btnEdit");

		TopToMain(adding, "Toolbar1", "btnAdd");
		var f = adding.Main.Form();
		f.Select("DropDownList1", "添加下级分类");
		adding.Main = f.PostBack("DropDownList1");
		TopToMain(adding, "Toolbar2", "btnEditSave", m => { m["TextBox1"] = child; m["TextBox2"] = "二级"; });
		MainToLeft(adding);
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM " + table + " WHERE 分类编号 = @c", ("@c", child)));
		Assert.Contains(adding.Left.Links, l => l.Text.Contains(child + " 二级"));
	}

	/// <summary>An add dialog requested without a login (none made, or login and session both lapsed) sends
	/// the browser to the login page.</summary>
	[Theory]
	[InlineData("dieid")]
	[InlineData("equipments")]
	[InlineData("measureid")]
	[InlineData("toolid")]
	public void Add_dialog_without_a_login_goes_to_the_login_page(string page)
	{
		var r = fx.NewBrowser().Get(Dir + page + "_add_frame.aspx");
		Assert.Equal(200, r.Status);
		Assert.EndsWith("/PleaseLogin.aspx", r.Url.AbsolutePath);
	}

	// ---------------------------------------------------------------- lists under a category

	/// <summary>The list's entry page, with a category clicked.</summary>
	Job OpenList(Browser b, string name, string idParam, string category)
	{
		var j = Jobs.Open(b, Group, Dir + name + ".aspx");
		ClickCategory(j, name, idParam, category);
		return j;
	}

	/// <summary>A click on the category in the tree lists it and enables 增加 for one click (the top's
	/// next postback disables it again).</summary>
	static void ClickCategory(Job j, string name, string idParam, string category)
	{
		var left = j.Entry.Frame("frame_left");
		var link = left.Links.FirstOrDefault(l => System.Net.WebUtility.HtmlDecode(l.Href).Contains("?" + idParam + "=" + category + "&"));
		Assert.True(link.Href != null, "no category " + category + " in the tree:\n" + left.Html);
		j.Main = left.Get(System.Net.WebUtility.HtmlDecode(link.Href));
		Assert.True(j.Main.HasScript(name + "_top"), string.Join("\n", j.Main.Scripts));
		j.Top = j.Top.Form().Submit();
	}

	[Theory]
	[InlineData("dieid", "DieID", "工艺路线_模具分类", "工艺路线_模具编号", "模具", "模具分类")]
	[InlineData("toolid", "ToolID", "工艺路线_工具分类", "工艺路线_工具编号", "工具", "工具分类")]
	[InlineData("equipments", "EquipID", "工艺路线_设备分类", "工艺路线_生产设备", "生产设备", "设备分类")]
	[InlineData("measureid", "MeasureID", "工艺路线_量具分类", "工艺路线_量具编号", "量具", "量具分类")]
	public void List_add_edit_delete(string page, string idParam, string classTable, string table, string what, string catColumn)
	{
		string cat = Code(), a = "L" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant(), b2 = a + "B";
		string key = what + "编号", name = what + "名称", spec = what + "规格";
		fx.Execute("DELETE FROM " + classTable + " WHERE 分类编号 = @c", ("@c", cat));
		fx.Execute("INSERT INTO " + classTable + " (分类编号, 分类名称, 分类级次, 末级标志) VALUES (@c, @n, 1, 1)", ("@c", cat), ("@n", "类" + cat));
		var j = OpenList(Admin(), page, idParam, cat);

		foreach (var no in new[] { a, b2 })
		{
			ClickCategory(j, page, idParam, cat);
			var add = OpenDialog(j.Top, "btnAdd", page + "_add_dialog.aspx");
			Assert.Contains("类" + cat, add.ById("TextBox4"));
			SaveDialog(add, "btnSave", f => { f["TextBox1"] = no; f["TextBox2"] = "名" + no; f["TextBox3"] = "规格1"; });
			j.Main = j.Main.Form().Submit();
		}
		Assert.True(RowIndex(j.Main, key, b2) >= 0, j.Main.Text);
		Assert.Equal(cat, fx.Scalar<string>("SELECT " + catColumn + " FROM " + table + " WHERE " + key + " = @k", ("@k", a)).Trim());

		// the same code again is refused
		ClickCategory(j, page, idParam, cat);
		var again = OpenDialog(j.Top, "btnAdd", page + "_add_dialog.aspx").Form();
		again["TextBox1"] = a;
		again["TextBox2"] = "重复";
		var refused = again.Toolbar("Toolbar1", "btnSave");
		Assert.Contains(refused.Alerts, m => m.Contains("已经存在"));
		Assert.False(Returned(refused));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM " + table + " WHERE " + key + " = @k", ("@k", a)));

		// 修改 the first one
		SelectRow(j, key, a);
		var edit = OpenDialog(j.Top, "btnEdit", page + "_edit_dialog.aspx");
		Assert.Contains(a, edit.ById("TextBox1"));
		SaveDialog(edit, "btnSave", f => f["TextBox3"] = "规格2");
		Assert.Equal("规格2", fx.Scalar<string>("SELECT " + spec + " FROM " + table + " WHERE " + key + " = @k", ("@k", a)));
		Assert.Equal("名" + a, fx.Scalar<string>("SELECT " + name + " FROM " + table + " WHERE " + key + " = @k", ("@k", a)));

		// 删除 it
		j.Main = j.Main.Form().Submit();
		SelectRow(j, key, a);
		ConfirmDelete(j, page + "_top");
		j.Main = j.Main.Form().Submit();
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM " + table + " WHERE " + key + " = @k", ("@k", a)));
		Assert.True(RowIndex(j.Main, key, a) < 0 && RowIndex(j.Main, key, b2) >= 0, j.Main.Text);
	}

	/// <summary>A top toolbar click that opens a dialog on the top itself (搜索, 筛选): the dialog's frame
	/// is filled and confirmed, the top is submitted and hands the event to the grid.</summary>
	static void TopDialog(Job j, string button, string dialog, Func<Form, Page> confirm)
	{
		var frame = OpenDialog(j.Top, button, dialog);
		var r = confirm(frame.Form());
		Assert.True(Returned(r), string.Join("\n", r.Scripts) + string.Join(" | ", r.Alerts));
		j.Top = j.Top.Form().Submit();
		Assert.True(j.Top.HasScript("_main"), string.Join("\n", j.Top.Scripts));
		j.Main = j.Main.Form().Submit();
		Assert.Equal(200, j.Main.Status);
	}

	[Theory]
	[InlineData("dieid", "DieID", "工艺路线_模具分类", "工艺路线_模具编号", "模具", "模具分类")]
	[InlineData("toolid", "ToolID", "工艺路线_工具分类", "工艺路线_工具编号", "工具", "工具分类")]
	[InlineData("equipments", "EquipID", "工艺路线_设备分类", "工艺路线_生产设备", "生产设备", "设备分类")]
	[InlineData("measureid", "MeasureID", "工艺路线_量具分类", "工艺路线_量具编号", "量具", "量具分类")]
	public void List_search_filter_print_output(string page, string idParam, string classTable, string table, string what, string catColumn)
	{
		string cat = Code(), tag = Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();
		string key = what + "编号", name = what + "名称";
		fx.Execute("DELETE FROM " + classTable + " WHERE 分类编号 = @c", ("@c", cat));
		fx.Execute("INSERT INTO " + classTable + " (分类编号, 分类名称, 分类级次, 末级标志) VALUES (@c, @n, 1, 1)", ("@c", cat), ("@n", "类" + cat));
		foreach (var (no, n) in new[] { ("S" + tag + "1", "甲" + tag), ("S" + tag + "2", "乙" + tag), ("S" + tag + "3", "丙") })
			fx.Execute("INSERT INTO " + table + " (" + key + ", " + name + ", " + catColumn + ", 备注) VALUES (@k, @n, @c, @r)",
				("@k", no), ("@n", n), ("@c", cat), ("@r", "备注说明 " + no + " 较长的一段文字"));
		var j = OpenList(Admin(), page, idParam, cat);
		Assert.True(RowIndex(j.Main, key, "S" + tag + "3") >= 0, j.Main.Text);

		// the long 备注 links to mzlink.aspx, which shows it whole
		var link = j.Main.Links.First(l => l.Href.Contains("mzlink.aspx") && l.Text.StartsWith("备注说明"));
		Assert.Contains("备注说明 S" + tag + "1 较长的一段文字", j.Main.Get(System.Net.WebUtility.HtmlDecode(link.Href)).TextById("Label1"));

		// 搜索: an empty text is refused; the tag finds the two rows named with it
		var empty = OpenDialog(j.Top, "btnSearch", page + "_search_dialog.aspx").Form().Toolbar("Toolbar1", "btnOK");
		Assert.Contains(empty.Alerts, a => a.Contains("不能为空"));
		TopDialog(j, "btnSearch", page + "_search_dialog.aspx", f => { f["txtSearch"] = tag; return f.Toolbar("Toolbar1", "btnOK"); });
		Assert.True(RowIndex(j.Main, key, "S" + tag + "2") >= 0 && RowIndex(j.Main, key, "S" + tag + "3") >= 0, j.Main.Text);
		Assert.Equal(3, j.Main.Document.QuerySelectorAll("a[href*='mzlink.aspx']").Count(a => a.TextContent.StartsWith("备注说明")));
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnSearch");          // 全部: back to the category
		j.Main = j.Main.Form().Submit();

		// 筛选: 名称 = 乙<tag> (添加 writes the clause, 确定 applies it)
		TopDialog(j, "btnFilter", page + "_filter_dialog.aspx", f =>
		{
			f.Select("ddlField", name);
			f["txtFilterValue"] = "乙" + tag;
			var added = f.Toolbar("Toolbar1", "btnAdd").Form();
			Assert.Contains(name + "='乙" + tag + "'", added["txtFilterClause"]);
			return added.Toolbar("Toolbar1", "btnOK");
		});
		Assert.True(RowIndex(j.Main, key, "S" + tag + "2") >= 0 && RowIndex(j.Main, key, "S" + tag + "1") < 0, j.Main.Text);

		// 打印: the grid page calls its Print() with the table's name; 输出 opens the output dialog
		var r = j.Top.Form().Toolbar("Toolbar1", "btnPrint");
		j.Main = j.Main.Form().Submit();
		Assert.True(j.Main.HasScript("Print(\"" + table + "\")") && j.Main.Html.Contains("function Print("), string.Join("\n", j.Main.Scripts));
		r = j.Top.Form().Toolbar("Toolbar1", "btnOutput");
		j.Main = j.Main.Form().Submit();
		Assert.Contains("sSrc=Output.aspx", j.Main.Html);
		var output = j.Main.Get("../../CommonPage/Output.aspx").Form();
		output.Select("ddlFileExt", "csv");
		Assert.Contains(".csv", output.Click("btnGenerateFile").Html);
	}

	/// <summary>筛选 of 生产设备 on two conditions, a name 包含 a text and a rate (a number, written without
	/// quotes) at least a value; 包含 on a rate is refused on 确定 with the dialog's own message.</summary>
	[Fact]
	public void Equipment_filter_on_a_name_and_a_rate()
	{
		string cat = Code(), tag = Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();
		fx.Execute("DELETE FROM 工艺路线_设备分类 WHERE 分类编号 = @c", ("@c", cat));
		fx.Execute("INSERT INTO 工艺路线_设备分类 (分类编号, 分类名称, 分类级次, 末级标志) VALUES (@c, @n, 1, 1)", ("@c", cat), ("@n", "类" + cat));
		foreach (var (no, n, rate) in new[] { ("F" + tag + "1", "数控车床" + tag, 15), ("F" + tag + "2", "普通车床" + tag, 10), ("F" + tag + "3", "数控铣床" + tag, 20) })
			fx.Execute("INSERT INTO 工艺路线_生产设备 (生产设备编号, 生产设备名称, 制造费用费率, 人工费用费率, 设备分类) VALUES (@k, @n, @r, 8, @c)",
				("@k", no), ("@n", n), ("@r", rate), ("@c", cat));
		var j = OpenList(Admin(), "equipments", "EquipID", cat);

		var wrong = OpenDialog(j.Top, "btnFilter", "equipments_filter_dialog.aspx").Form();
		wrong.Select("ddlField", "制造费用费率");
		wrong = wrong.PostBack("ddlField").Form();
		wrong.Select("ddlOperator", "包含");
		wrong["txtFilterValue"] = "1";
		var refused = wrong.Toolbar("Toolbar1", "btnAdd").Form().Toolbar("Toolbar1", "btnOK");
		Assert.Contains(refused.Alerts, a => a.Contains("筛选字符串格式错误"));
		Assert.False(Returned(refused));

		TopDialog(j, "btnFilter", "equipments_filter_dialog.aspx", f =>
		{
			f.Select("ddlOperator", "包含");
			f.Select("ddlField", "生产设备名称");
			f["txtFilterValue"] = "车床" + tag;
			f = f.Toolbar("Toolbar1", "btnAdd").Form();
			f.Select("ddlField", "制造费用费率");
			f = f.PostBack("ddlField").Form();
			f.Select("ddlOperator", ">=");
			f["txtFilterValue"] = "12";
			var added = f.Toolbar("Toolbar1", "btnAdd").Form();
			Assert.Contains("制造费用费率>=12", added["txtFilterClause"]);
			return added.Toolbar("Toolbar1", "btnOK");
		});
		Assert.True(RowIndex(j.Main, "生产设备编号", "F" + tag + "1") >= 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, "生产设备编号", "F" + tag + "2") < 0 && RowIndex(j.Main, "生产设备编号", "F" + tag + "3") < 0, j.Main.Text);
	}

	[Fact]
	public void A_die_used_by_an_operation_and_a_category_holding_dies_are_not_deleted()
	{
		string cat = Code(), die = "U" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
		fx.Execute("DELETE FROM 工艺路线_模具分类 WHERE 分类编号 = @c", ("@c", cat));
		fx.Execute("INSERT INTO 工艺路线_模具分类 (分类编号, 分类名称, 分类级次, 末级标志) VALUES (@c, @n, 1, 1)", ("@c", cat), ("@n", "类" + cat));
		fx.Execute("INSERT INTO 工艺路线_模具编号 (模具编号, 模具名称, 模具分类) VALUES (@d, N'压铸模', @c)", ("@d", die), ("@c", cat));
		fx.Execute("INSERT INTO 工艺路线_工序模具 (模具编号, 相关工序, 顺序编号) VALUES (@d, @g, 1)", ("@d", die), ("@g", Guid.NewGuid()));
		var b = Admin();
		var j = OpenList(b, "dieid", "DieID", cat);
		SelectRow(j, "模具编号", die);
		ConfirmDelete(j, "dieid_top");
		Assert.Contains(j.Main.Alerts, a => a.Contains(die + "模具编号在其他地方已被使用"));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 工艺路线_模具编号 WHERE 模具编号 = @d", ("@d", die)));

		var t = OpenTree(b, "dieclassify", "DieID");
		Delete(t, cat);
		Assert.Contains(t.Left.Alerts, a => a.Contains("已被使用"));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 工艺路线_模具分类 WHERE 分类编号 = @c", ("@c", cat)));
	}

	[Fact]
	public void Equipment_rates_take_whole_numbers_only()
	{
		string cat = Code(), no = "R" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
		fx.Execute("DELETE FROM 工艺路线_设备分类 WHERE 分类编号 = @c", ("@c", cat));
		fx.Execute("INSERT INTO 工艺路线_设备分类 (分类编号, 分类名称, 分类级次, 末级标志) VALUES (@c, @n, 1, 1)", ("@c", cat), ("@n", "类" + cat));
		var j = OpenList(Admin(), "equipments", "EquipID", cat);
		var f = OpenDialog(j.Top, "btnAdd", "equipments_add_dialog.aspx").Form();
		f["TextBox1"] = no;
		f["TextBox2"] = "车床";
		f["TextBox5"] = "1.5";
		var refused = f.Toolbar("Toolbar1", "btnSave");
		Assert.Contains(refused.Alerts, a => a.Contains("制造费用费率"));
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 工艺路线_生产设备 WHERE 生产设备编号 = @n", ("@n", no)));
		SaveDialog(refused, "btnSave", g => { g["TextBox5"] = "15"; g["TextBox6"] = "8"; });
		Assert.Equal(15m, fx.Scalar<decimal>("SELECT 制造费用费率 FROM 工艺路线_生产设备 WHERE 生产设备编号 = @n", ("@n", no)));
		Assert.Equal(8m, fx.Scalar<decimal>("SELECT 人工费用费率 FROM 工艺路线_生产设备 WHERE 生产设备编号 = @n", ("@n", no)));
	}
}
