/*
 * Drives the item master and the feature-option pages through the test browser, frame by frame,
 * and checks their effect with SQL through the shared fixture. A toolbar click in a top frame only
 * answers with script, so the test then submits or fetches the frame that script names, replaying
 * the page's steps in order. OpenItems and AddItem build items in a fresh category from Category.
 * DefineOption, ExpandTo, Node and SetRelations work the option tree, and Product and Products
 * build whole trees for the check and query pages that RunRange runs. The database is shared, so
 * codes get random parts and their prefixes are cleared before reuse.
 */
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

	/// <summary>
	/// Appends the first six hex digits of a new GUID in upper case, so Unique("IA") gives eight
	/// characters: IA followed by six of 0-9 and A-F. Callers that keep only Substring(0, 1) of
	/// Unique("") get one of sixteen characters, which is why they delete the rows under their
	/// prefix before building on it.
	/// </summary>
	static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();

	/// <summary>A category of 物料档案_物料分类 (two digits: the first level of coding rule 116).</summary>
	string Category()
	{
		// Tries 10, 11, 12 ... and takes the first code that neither a category nor an item uses,
		// so each test gets a category of its own even though earlier runs' categories stay in the
		// table.
		for (int i = 10; ; i++)
		{
			string c = i.ToString();
			if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_物料分类 WHERE 分类编号 = @c", ("@c", c)) == 0
				&& fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_基本档案 WHERE 物料分类 = @c", ("@c", c)) == 0)
			{
				// Inserted as a leaf at level one, which makes it a node of the item master's left
				// tree that OpenItems can click.
				fx.Execute("INSERT INTO 物料档案_物料分类 (分类编号, 分类名称, 末级标志, 编号级次) VALUES (@c, N'测试分类', 1, 1)", ("@c", c));
				return c;
			}
		}
	}

	/// <summary>
	/// The four frames of the item master; each field is overwritten with the page a later submit
	/// returns, so the helpers always act on the current page of that frame.
	/// </summary>
	internal class ItemJob
	{
		public Page Top, Left, Middle, Right;
	}

	/// <summary>物料档案维护 from the menu, with a category picked in the left tree (other modules' tests
	/// make their items with it too).</summary>
	internal static ItemJob OpenItems(Browser b, string category)
	{
		// The middle frame is not taken from the entry page but fetched from the category's link
		// in the left tree.
		var entry = Jobs.OpenEntry(b, "物料档案", ItemDir + "itembase.aspx");
		var j = new ItemJob { Top = entry.Frame("frame_top"), Left = entry.Frame("frame_left"), Right = entry.Frame("frame_right") };
		// First throws if the tree has no link for the category, so the category must exist before
		// the item master is opened. The href is HTML-decoded because an ampersand in its query
		// string can be written as &amp;.
		var link = j.Left.Links.First(l => l.Href.Contains("itembase_middle.aspx?MenuID=" + category));
		j.Middle = j.Left.Get(System.Net.WebUtility.HtmlDecode(link.Href));
		Assert.Equal(200, j.Middle.Status);
		// The top frame is posted back once the category is shown, so later toolbar clicks start
		// from its refreshed form.
		j.Top = j.Top.Form().Submit();
		return j;
	}

	/// <summary>增加, fill the right frame, then 保存 (or 下一条): the top submits the add form.</summary>
	internal static Page AddItem(ItemJob j, string no, string name, string button = "btnAddSave", string unit = "件", Action<Form> fill = null)
	{
		// 增加 only answers with script naming item_right_add.aspx; the add form itself is fetched
		// next.
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(j.Top.HasScript("item_right_add.aspx"), string.Join("\n", j.Top.Scripts));
		var add = j.Top.Get("item_right_add.aspx");
		var f = add.Form("item_right_add");
		f["txtNo"] = no;
		f["txtName"] = name;
		f["txtSpec"] = "M8";
		f.Select("ddlBuy", "M");
		f["txtUnit"] = unit;
		f["txtPlanCost"] = "12.5";
		// The callback runs after the defaults, so it can override them, as the purchased-items
		// test does by setting ddlBuy to P.
		fill?.Invoke(f);
		// The top toolbar click comes first and the add form is submitted afterwards, matching the
		// page script, which submits item_right_add when 保存 or 下一条 is pressed in the top frame.
		j.Top = j.Top.Form().Toolbar("Toolbar3", button);
		Assert.True(j.Top.HasScript("item_right_add"), string.Join("\n", j.Top.Scripts));
		var r = f.Submit();
		// On success the response names the middle frame, which is reposted so its grid holds the
		// new item; on a refused entry it names the top frame, which is reposted to stay in
		// adding. The add page's own response is returned, so callers can read its alerts or keep
		// filling its form.
		if (r.HasScript("itembase_middle"))             // the grid shows the new item
			j.Middle = j.Middle.Form().Submit();
		if (r.HasScript("itembase_top"))                // a mistake: the top goes back to adding
			j.Top = j.Top.Form().Submit();
		return r;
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
		// After 下一条 the add page comes back with an empty number box, ready for the next item.
		Assert.Equal("", r.Form()["txtNo"]);
		j.Top = j.Top.Form().Toolbar("Toolbar3", "btnAddExit");
		Assert.Equal("齿轮", fx.Scalar<string>("SELECT 物料名称 FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", a)));
		// Trimmed so blanks padding the stored category code do not fail the comparison.
		Assert.Equal(cat, fx.Scalar<string>("SELECT 物料分类 FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", c)).Trim());
		// One save writes the item into the base table and one row into each of these four tables
		// under the same number.
		foreach (var t in new[] { "物料档案_数量档案", "物料档案_控制档案", "物料档案_成本档案", "物料档案_设计档案" })
			Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM " + t + " WHERE 物料编号 = @n", ("@n", a)));
		Assert.Equal(12.5m, fx.Scalar<decimal>("SELECT 计划成本 FROM 物料档案_成本档案 WHERE 物料编号 = @n", ("@n", c)));

		// the grid of the category shows both; pick the first and edit it
		j.Middle = j.Middle.Form().Submit();
		Assert.True(Jobs.RowIndex(j.Middle, "物料编号", c) >= 0, j.Middle.Text);
		var f = j.Middle.Form();
		// A grid click is posted as the grid's hidden fields: the row index found by
		// Jobs.RowIndex, with Ctrl and Shift false so only that row is picked.
		f["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(j.Middle, "物料编号", a).ToString();
		f["DataGridPro1_bCtrl"] = "false";
		f["DataGridPro1_bShift"] = "false";
		j.Middle = f.Submit();
		// The top and then the right frame are refreshed, so the edit page shows the picked item,
		// checked by its number box.
		j.Top = j.Top.Form().Submit();
		j.Right = j.Top.Get("item_right_edit.aspx");
		Assert.Contains("value=\"" + a + "\"", j.Right.ById("txtNo"));
		// 修改 in the top frame, then the right frame is posted back to switch it into editing.
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnEdit");
		Assert.True(j.Top.HasScript("item_right_edit"), string.Join("\n", j.Top.Scripts));
		j.Right = j.Right.Form().Submit();
		var e = j.Right.Form();
		e["txtName"] = "大齿轮";
		e["txtSafe"] = "五";                             // a mistake: nothing saved, still editing
		// 保存 in the edit toolbar, then the edit form is submitted, in the order the page script
		// takes them.
		j.Top = j.Top.Form().Toolbar("Toolbar2", "btnEditSave");
		r = e.Submit();
		Assert.Contains("请输入正确的数字！", r.Alerts);
		Assert.True(r.HasScript("itembase_top"));
		// The refused save sends the top back to editing, and the table still holds the old name,
		// so nothing of the bad edit was written.
		j.Top = j.Top.Form().Submit();
		Assert.Equal("齿轮", fx.Scalar<string>("SELECT 物料名称 FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", a)));
		// The next attempt starts from the form the refused save returned, which still holds 大齿轮,
		// so only the stock figure needs correcting.
		e = r.Form();
		e["txtSafe"] = "5";
		j.Top = j.Top.Form().Toolbar("Toolbar2", "btnEditSave");
		r = e.Submit();
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript("itembase_middle"));
		j.Middle = j.Middle.Form().Submit();
		Assert.Equal("大齿轮", fx.Scalar<string>("SELECT 物料名称 FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", a)));
		Assert.Equal(5m, fx.Scalar<decimal>("SELECT 安全库存 FROM 物料档案_数量档案 WHERE 物料编号 = @n", ("@n", a)));

		// delete the picked item (confirm yes)
		r = j.Top.Form().Toolbar("Toolbar1", "btnDelete");
		// The delete button's script posts the top form to itembase_top.aspx?Event=Delete after
		// its confirm; posting those fields directly plays the answer yes.
		Assert.True(r.HasScript("itembase_top.aspx?Event=Delete"), string.Join("\n", r.Scripts));
		j.Top = b.Post(new Uri(r.Url, "itembase_top.aspx?Event=Delete"), r.Form().Fields);
		Assert.Equal(200, j.Top.Status);
		// The item is gone from the base and control tables, while the other item of the category
		// stays.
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

		// The same number again: refused with an alert, and the first item's name is kept.
		var r = AddItem(j, a, "另一个");
		Assert.Contains("物料编号" + a + "已经存在！", r.Alerts);
		Assert.Equal("垫圈", fx.Scalar<string>("SELECT 物料名称 FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", a)));

		// still adding: another number, no name, a bad cost, then right
		string e = Unique("IE");
		// Each round fills the form the round before returned: first no name, then the bad cost
		// x1, then a valid entry whose alert is null and which must create the item. After each
		// refusal no row exists under the new number.
		foreach (var (name, cost, alert) in new[] { ("", "1", "物料名称不能为空！"), ("挡圈", "x1", "请输入正确的数字！"), ("挡圈", "1", null) })
		{
			var f = r.Form("item_right_add");
			f["txtNo"] = e;
			f["txtName"] = name;
			f["txtPlanCost"] = cost;
			j.Top = j.Top.Form().Toolbar("Toolbar3", "btnAddSave");
			r = f.Submit();
			if (alert != null)
			{
				Assert.Contains(alert, r.Alerts);
				Assert.True(r.HasScript("itembase_top"), "the top goes back to adding");
				j.Top = j.Top.Form().Submit();
				Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", e)));
			}
		}
		Assert.Empty(r.Alerts);
		Assert.Equal("挡圈", fx.Scalar<string>("SELECT 物料名称 FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", e)));
	}

	// ---------------------------------------------------------------- 特征选项

	const string OptDir = "ProductData/FeaturesOption/";

	/// <summary>
	/// The three frames of 产品特征定义, replaced page by page like ItemJob's.
	/// </summary>
	class OptionJob
	{
		public Page Top, Left, Main;
	}

	/// <summary>产品特征定义: click a node of the left tree (the root when code is ""), 增加, pick
	/// 添加下级分类 or 添加同级分类, fill the fields, 保存: the main frame hands the row to the left frame.</summary>
	static Page DefineOption(Browser b, string parent, string kind, string code, string name, int relation = 0, string remark = "")
	{
		// Each call opens the entry page afresh, so nothing carries from one definition to the
		// next except the table.
		var entry = Jobs.OpenEntry(b, "特征选项", OptDir + "productdefine.aspx");
		var j = new OptionJob { Top = entry.Frame("frame_top"), Left = entry.Frame("frame_left") };
		j.Left = ExpandTo(j.Left, parent);
		// The trailing & keeps a code from matching a longer one that starts with it: for parent
		// QA the text PdefineID=QA& matches QA's node but not QA000001's. For the root, parent is
		// "" and the text is PdefineID=&.
		var link = j.Left.Links.FirstOrDefault(l => System.Net.WebUtility.HtmlDecode(l.Href).Contains("PdefineID=" + parent + "&"));
		Assert.True(link.Href != null, "no node " + parent + " in\n" + j.Left.Html);
		j.Main = j.Left.Get(System.Net.WebUtility.HtmlDecode(link.Href));
		Assert.Equal(200, j.Main.Status);
		j.Top = j.Top.Form().Submit();
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(j.Top.HasScript("productdefine_main"), string.Join("\n", j.Top.Scripts));
		j.Main = j.Main.Form().Submit();
		var f = j.Main.Form();
		// Choosing 添加下级分类 or 添加同级分类 posts the page back, which brings up the fields for that kind;
		// they are filled on the returned form.
		f.Select("DropDownList1", kind);
		j.Main = f.Submit();
		f = j.Main.Form();
		f["TextBox4"] = code;
		f["TextBox1"] = name;
		f["TextBox3"] = remark;
		// The relation buttons are on the form only at some levels, so relation is set only where
		// they exist.
		if (f.Has("rbtnlst_OR_NOT_AND"))
			f["rbtnlst_OR_NOT_AND"] = relation.ToString();
		j.Top = j.Top.Form().Toolbar("Toolbar2", "btn_Save");
		var r = f.Submit();
		// On success the response names the left frame and the refreshed tree is returned;
		// otherwise the main frame's response with its alerts is, so callers check Alerts either
		// way.
		if (r.HasScript("productdefine_left"))
			return j.Left.Form().Submit();
		return r;
	}

	/// <summary>
	/// The refused-code test expects null here for a code with no row.
	/// </summary>
	string OptionName(string code) => fx.Scalar<string>("SELECT 选项名称 FROM 特征选项_选项编号 WHERE 选项编号 = @c", ("@c", code));

	[Fact]
	public void Product_features_and_options_are_defined_in_the_tree()
	{
		string p = "Q" + Unique("").Substring(0, 1);
		// The one-character random part gives few distinct prefixes, so any rows left under this
		// one are deleted first.
		fx.Execute("DELETE FROM 特征选项_选项编号 WHERE 选项编号 LIKE @p + '%'", ("@p", p));
		var b = fx.Login();
		// Product p, feature p000001 and options p0000010001 and p0000010002 have 2, 8 and 12
		// characters, the lengths ExpandTo opens by.
		var r = DefineOption(b, "", "添加下级分类", p, "电动机");
		Assert.Empty(r.Alerts);
		Assert.Equal("电动机", OptionName(p));
		r = DefineOption(b, p, "添加下级分类", p + "000001", "功率");
		Assert.Empty(r.Alerts);
		r = DefineOption(b, p + "000001", "添加下级分类", p + "0000010001", "3千瓦", 2);
		Assert.Empty(r.Alerts);
		r = DefineOption(b, p + "0000010001", "添加同级分类", p + "0000010002", "5千瓦", 1);
		Assert.Empty(r.Alerts);
		Assert.Equal("5千瓦", OptionName(p + "0000010002"));
		// The option saved with relation 2 has 默认关系 set; the option is a leaf, while the feature
		// above it is not.
		Assert.True(fx.Scalar<bool>("SELECT 默认关系 FROM 特征选项_选项编号 WHERE 选项编号 = @c", ("@c", p + "0000010001")));
		Assert.True(fx.Scalar<bool>("SELECT 末级标志 FROM 特征选项_选项编号 WHERE 选项编号 = @c", ("@c", p + "0000010002")));
		Assert.False(fx.Scalar<bool>("SELECT 末级标志 FROM 特征选项_选项编号 WHERE 选项编号 = @c", ("@c", p + "000001")));

		// a code that does not follow the coding rule is refused
		r = DefineOption(b, p + "000001", "添加同级分类", p + "2", "电压");
		Assert.NotEmpty(r.Alerts);
		Assert.Null(OptionName(p + "2"));

		// another product added with this one's branch not expanded leaves its leaf flags right
		fx.Execute("DELETE FROM 特征选项_选项编号 WHERE 选项编号 LIKE 'QZ%'");
		Assert.Empty(DefineOption(b, "", "添加下级分类", "QZ", "发电机").Alerts);
		Assert.False(fx.Scalar<bool>("SELECT 末级标志 FROM 特征选项_选项编号 WHERE 选项编号 = @c", ("@c", p)));
		Assert.True(fx.Scalar<bool>("SELECT 末级标志 FROM 特征选项_选项编号 WHERE 选项编号 = @c", ("@c", p + "0000010002")));
	}

	/// <summary>A product with one feature and the given options, through 产品特征定义.</summary>
	string Product(Browser b, params (string Name, int Relation)[] options)
	{
		string p = "R" + Unique("").Substring(0, 1);
		// Relation rows are removed before the options they point at.
		fx.Execute("DELETE FROM 特征选项_选项关系 WHERE 选中选项 LIKE @p + '%'", ("@p", p));
		fx.Execute("DELETE FROM 特征选项_选项编号 WHERE 选项编号 LIKE @p + '%'", ("@p", p));
		Assert.Empty(DefineOption(b, "", "添加下级分类", p, "产品" + p).Alerts);
		Assert.Empty(DefineOption(b, p, "添加下级分类", p + "000001", "颜色").Alerts);
		// Option codes are the feature code, 000 and the index, so the first nine options keep
		// twelve characters: index 3 gives p0000010003.
		for (int i = 0; i < options.Length; i++)
			Assert.Empty(DefineOption(b, p + "000001", "添加下级分类", p + "000001000" + (i + 1), options[i].Name, options[i].Relation).Alerts);
		return p;
	}

	/// <summary>A left tree (product / feature / option) with the branches above the node opened.</summary>
	static Page ExpandTo(Page left, string code)
	{
		// the option codes follow parameter 234 ("264"): product 2, feature 8, option 12 characters
		foreach (int len in new[] { 2, 8 })
		{
			// For a two-character code the loop stops at once; for an option such as R30000010001
			// it opens R3 and then R3000001, one postback each, since the feature node is listed
			// only once its product is open. An empty code opens nothing.
			if (len >= code.Length)
				break;
			var node = left.Document.QuerySelector("div[nodeid='" + code.Substring(0, len) + "']");
			var f = left.Form();
			// A node is opened by posting its index attribute in the Expand field, as the tree's
			// script does.
			f["Expand"] = node.GetAttribute("index");
			left = f.Submit();
		}
		return left;
	}

	static Page Node(Page left, string code, string page)
	{
		// The match takes the page name, the code and the trailing &, so a link to another page or
		// to a longer code is not taken.
		var link = left.Links.FirstOrDefault(l => System.Net.WebUtility.HtmlDecode(l.Href).Contains(page + "?PdefineID=" + code + "&"));
		Assert.True(link.Href != null, "no node " + code + " in\n" + left.Text);
		var r = left.Get(System.Net.WebUtility.HtmlDecode(link.Href));
		Assert.Equal(200, r.Status);
		return r;
	}

	/// <summary>选项关系定义: pick the option in the tree, 全部显示, 修改, set the relations (RBL1 必选,
	/// RBL2 可选, RBL3 不选) of the rows named by their 相关选项, 保存.</summary>
	static Page SetRelations(Browser b, Page top, Page left, string option, params (string Related, string Value)[] relations)
	{
		left = ExpandTo(left, option);
		var main = Node(left, option, "define_main_color.aspx");
		var f = main.Form();
		// With all shown, the grid has a row for each related option, not only for those already
		// set.
		f["RadioButtonList1"] = "1";                     // 全部显示
		main = f.Submit();
		// 修改 in the top frame names define_main_color; reposting the main frame turns the grid's
		// radio groups editable.
		top = top.Form().Toolbar("Toolbar1", "btnInit");
		Assert.True(top.HasScript("define_main_color"), string.Join("\n", top.Scripts));
		main = main.Form().Submit();
		f = main.Form();
		// Every radio button of a group shares its name, so Distinct keeps one key per group; the
		// groups are taken in the grid's row order, so a row index from Jobs.RowIndex picks the
		// group of that row.
		var radios = f.Fields.Select(x => x.Key).Where(k => k.EndsWith("ckSet")).Distinct().ToList();
		foreach (var (related, value) in relations)
		{
			int row = Jobs.RowIndex(main, "相关选项", related);
			Assert.True(row >= 0, "no relation to " + related + " in\n" + main.Text);
			f[radios[row]] = value;
		}
		// The save click's response is not used; its script submits the main form, which is done
		// next and returned.
		top.Form().Toolbar("Toolbar1", "btnSave");
		return f.Submit();
	}

	[Fact]
	public void Option_relations_are_completed_and_changed()
	{
		var b = fx.Login();
		string p = Product(b, ("红", 2), ("蓝", 0), ("白", 0));     // 红 必选, the others 可选
		var entry = Jobs.OpenEntry(b, "特征选项", OptDir + "define.aspx");
		var top = entry.Frame("frame_top");
		var left = entry.Frame("frame_left");

		// 补充关系: every two options of the product get a relation
		top = b.Post(new Uri(top.Url, "define_top.aspx?Event=Renew"), top.Form().Fields);
		Assert.Contains("补充选项关系的完整性成功!", top.Alerts);
		Assert.True(top.HasScript("define_top.action=\"define_top.aspx\""));
		top = top.Get("define_top.aspx");      // the page's script resets its form's action
		// Three options give 3 × 2 = 6 ordered pairs. 红, saved as 必选, has both its rows with
		// relation 1, while 蓝's two rows stay NULL.
		Assert.Equal(6, fx.Scalar<int>("SELECT COUNT(*) FROM 特征选项_选项关系 WHERE 选中选项 LIKE @p + '%'", ("@p", p)));
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 特征选项_选项关系 WHERE 选中选项 = @a AND 选项关系 = 1", ("@a", p + "0000010001")));
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 特征选项_选项关系 WHERE 选中选项 = @a AND 选项关系 IS NULL", ("@a", p + "0000010002")));

		// pick 红, show all its relations, 修改, set 红-蓝 to 不选, 保存
		var main = SetRelations(b, top, left, p + "0000010001", (p + "0000010002，蓝", "RBL3"));
		Assert.Empty(main.Alerts);
		// 不选 stores false for 红-蓝, while 红-白 keeps the true that 补充关系 gave it.
		Assert.False(fx.Scalar<bool>("SELECT 选项关系 FROM 特征选项_选项关系 WHERE 选中选项 = @a AND 相关选项 = @b", ("@a", p + "0000010001"), ("@b", p + "0000010002")));
		Assert.True(fx.Scalar<bool>("SELECT 选项关系 FROM 特征选项_选项关系 WHERE 选中选项 = @a AND 相关选项 = @b", ("@a", p + "0000010001"), ("@b", p + "0000010003")));
	}

	[Fact]
	public void Material_check_lists_purchased_items_without_a_first_supplier()
	{
		string cat = Category();
		string p1 = Unique("VP"), p2 = Unique("VQ"), s = Unique("VS");
		var b = fx.Login();
		var j = OpenItems(b, cat);
		// ddlBuy P marks the items as purchased; only the third has a first supplier.
		Assert.Empty(AddItem(j, p1, "螺钉", fill: f => f.Select("ddlBuy", "P")).Alerts);
		Assert.Empty(AddItem(j, p2, "螺母", fill: f => f.Select("ddlBuy", "P")).Alerts);
		Assert.Empty(AddItem(j, s, "垫片", fill: f => { f.Select("ddlBuy", "P"); f["txtSupplier"] = "GYS01"; }).Alerts);

		var entry = Jobs.OpenEntry(b, "物料档案", ItemDir + "validation.aspx");
		var top = entry.Frame("frame_top");
		var main = entry.Frame("frame_main");
		var tf = top.Form();
		tf["rule"] = "RadioButton1";
		var r = tf.Toolbar("toolbar1", "btnConfirm");
		Assert.True(r.HasScript("frame_main"), string.Join("\n", r.Scripts));
		main = main.Form().Submit();
		Assert.True(Jobs.RowIndex(main, "物料编号", p1) >= 0, main.Text);
		Assert.True(Jobs.RowIndex(main, "物料编号", p2) >= 0);
		Assert.True(Jobs.RowIndex(main, "物料编号", s) < 0);
		// The count covers every purchased item in the table, other tests' included, so it is read
		// from the table rather than taken to be two.
		int n = fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_基本档案 b JOIN 物料档案_控制档案 c ON c.物料编号 = b.物料编号 WHERE b.购制 = 'P' AND (c.第一供应商 IS NULL OR c.第一供应商 = '')");
		Assert.Contains("有" + n + "条第一供应商为空记录", main.Text);
	}

	/// <summary>Three products through 产品特征定义: x1 complete, x2 without features, x3 with a feature
	/// without options.</summary>
	string Products(Browser b)
	{
		// One letter from G to R, since Next(12) gives 0 to 11; all options and relations under it
		// are cleared before the three products are built.
		string x = ((char)('G' + new Random().Next(12))).ToString();
		fx.Execute("DELETE FROM 特征选项_选项关系 WHERE 选中选项 LIKE @p + '%' OR 相关选项 LIKE @p + '%'", ("@p", x));
		fx.Execute("DELETE FROM 特征选项_选项编号 WHERE 选项编号 LIKE @p + '%'", ("@p", x));
		// x1 gets feature x1000001 and option x10000010001; x2 gets nothing below it; x3 gets
		// feature x3000001 with no option.
		foreach (var (parent, code, name) in new[] { ("", x + "1", "水泵"), (x + "1", x + "1000001", "口径"), (x + "1000001", x + "10000010001", "50毫米"),
			("", x + "2", "阀门"), ("", x + "3", "电缆"), (x + "3", x + "3000001", "长度") })
			Assert.Empty(DefineOption(b, parent, "添加下级分类", code, name).Alerts);
		return x;
	}

	/// <summary>A check page (check/circle/query) with a range typed into its top frame and the check
	/// button pressed: the result frame it submits.</summary>
	static Page RunRange(Browser b, string entry, string button, string from, string to, string mainFrame = "frame_main", string topFrame = "frame_top")
	{
		// The top frame's two text boxes hold the range; the query page's top frame is called
		// query_frame, hence the frame names as parameters.
		var page = Jobs.OpenEntry(b, "特征选项", OptDir + entry);
		var top = page.Frame(topFrame).Form();
		var main = page.Frame(mainFrame);
		top["TextBox1"] = from;
		top["TextBox2"] = to;
		var r = top.Toolbar("Toolbar1", button);
		// The button only answers with script naming the result frame, which is then posted back
		// and returned.
		Assert.True(r.HasScript(mainFrame), string.Join("\n", r.Scripts));
		return main.Form().Submit();
	}

	[Fact]
	public void Validity_check_lists_products_without_features_and_features_without_options()
	{
		var b = fx.Login();
		string x = Products(b);
		var main = RunRange(b, "check.aspx", "btnCheck", x + "1", x + "3");
		Assert.True(Jobs.RowIndex(main, "选项编号", x + "2") >= 0, main.Text);
		Assert.Contains("此产品下无特征和相关选项！", main.Text);
		Assert.True(Jobs.RowIndex(main, "选项编号", x + "3000001") >= 0);
		Assert.Contains("此产品特征下无选项！", main.Text);
		// x1's feature has an option, so it is not listed.
		Assert.True(Jobs.RowIndex(main, "选项编号", x + "1000001") < 0);

		// 筛选 after the range check narrows the ones the check found
		var entry = Jobs.OpenEntry(b, "特征选项", OptDir + "check.aspx");
		var top = entry.Frame("frame_top").Form();
		top["TextBox1"] = x + "1";
		top["TextBox2"] = x + "3";
		var t = top.Toolbar("Toolbar1", "btnCheck");
		// The result frame is filled by the range check first; the filter then works on that list.
		main = entry.Frame("frame_main").Form().Submit();
		var opened = t.Form().Toolbar("Toolbar1", "btnFilter");
		Assert.True(opened.HasScript("check_filter_dialog.aspx"), string.Join("\n", opened.Scripts));
		var f = opened.Get("check_filter_dialog.aspx").Frame("frame_dialog").Form();
		// One condition, 包含 x3, added with btnAdd and confirmed with btnOK, which must return from
		// the dialog; the reposted result keeps only the rows containing x3.
		f.Select("ddlOperator", "包含");
		f["txtFilterValue"] = x + "3";
		f = f.Toolbar("Toolbar1", "btnAdd").Form();
		Assert.True(Jobs.Returned(f.Toolbar("Toolbar1", "btnOK")));
		main = main.Form().Submit();
		Assert.True(Jobs.RowIndex(main, "选项编号", x + "3000001") >= 0, main.Text);
		Assert.True(Jobs.RowIndex(main, "选项编号", x + "2") < 0);

		// a range the wrong way round is refused
		main = RunRange(b, "check.aspx", "btnCheck", x + "3", x + "1");
		Assert.Contains("查询范围出错，请双击文本框选择。", main.Alerts);
	}

	/// <summary>选项关系定义's 补充关系 (setup for the relation queries and checks).</summary>
	static void CompleteRelations(Browser b)
	{
		var top = Jobs.OpenEntry(b, "特征选项", OptDir + "define.aspx").Frame("frame_top");
		top = b.Post(new Uri(top.Url, "define_top.aspx?Event=Renew"), top.Form().Fields);
		Assert.Contains("补充选项关系的完整性成功!", top.Alerts);
	}

	[Fact]
	public void Relation_query_lists_the_relations_of_a_range_by_kind()
	{
		var b = fx.Login();
		string p = Product(b, ("红", 2), ("蓝", 0));     // 红 必选: 红-蓝 1, 蓝-红 NULL
		CompleteRelations(b);

		// The product code is both ends, so the range covers only this product's options.
		var main = RunRange(b, "query.aspx", "btnQuery", p, p, "frame_main", "query_frame");
		Assert.True(Jobs.RowIndex(main, "选中选项", p + "0000010001，红") >= 0, main.Text);
		Assert.True(Jobs.RowIndex(main, "选中选项", p + "0000010002，蓝") >= 0);

		// only 必选 and 不选
		var page = Jobs.OpenEntry(b, "特征选项", OptDir + "query.aspx");
		var top = page.Frame("query_frame").Form();
		main = page.Frame("frame_main");
		top["TextBox1"] = p;
		top["TextBox2"] = p;
		// The query click's response is not used; the main frame is posted with cbOR cleared,
		// which drops the 可选 rows, so 蓝's row with its NULL relation goes.
		top.Toolbar("Toolbar1", "btnQuery");
		var f = main.Form();
		f.Check("cbOR", false);
		main = f.Submit();
		Assert.True(Jobs.RowIndex(main, "选中选项", p + "0000010001，红") >= 0, main.Text);
		Assert.True(Jobs.RowIndex(main, "选中选项", p + "0000010002，蓝") < 0);
	}

	[Fact]
	public void Option_query_lists_the_options_of_a_product()
	{
		var b = fx.Login();
		string p = Product(b, ("大", 0), ("小", 0));
		var page = Jobs.OpenEntry(b, "特征选项", OptDir + "optionquery.aspx");
		var top = page.Frame("frame_top").Form();
		// The query click names the middle frame, whose submit with the ranges then names the main
		// frame that shows the result.
		var middle = page.Frame("frame_middle");
		var main = page.Frame("frame_main");
		var r = top.Toolbar("Toolbar1", "btnQuery");
		Assert.True(r.HasScript("optionquery_middle"), string.Join("\n", r.Scripts));
		var m = middle.Form();
		m["TextBox1"] = p;
		m["TextBox2"] = p;
		// Empty option boxes leave the product range alone to pick the options.
		m["TextBox3"] = "";                              // no option range
		m["TextBox4"] = "";
		r = m.Submit();
		Assert.True(r.HasScript("optionquery_main"), string.Join("\n", r.Scripts));
		main = main.Form().Submit();
		Assert.Contains(p + "0000010001", main.Text);
		Assert.Contains(p + "0000010002", main.Text);
	}

	[Fact]
	public void Circle_check_finds_an_option_both_required_and_excluded()
	{
		var b = fx.Login();
		string p = Product(b, ("红", 0), ("蓝", 0), ("白", 0));
		CompleteRelations(b);
		// 红 requires 蓝, 蓝 requires 白, but 红 excludes 白
		var entry = Jobs.OpenEntry(b, "特征选项", OptDir + "define.aspx");
		var top = entry.Frame("frame_top");
		var left = entry.Frame("frame_left");
		// 红 requires 蓝 and excludes 白, and 蓝 requires 白, so choosing 红 leads to 白 both ways: the
		// circle the check reports.
		Assert.Empty(SetRelations(b, top, left, p + "0000010001", (p + "0000010002，蓝", "RBL1"), (p + "0000010003，白", "RBL3")).Alerts);
		Assert.Empty(SetRelations(b, top, left, p + "0000010002", (p + "0000010003，白", "RBL1")).Alerts);

		var main = RunRange(b, "circle.aspx", "btnCheck", p, p);
		Assert.Contains("出现循环互斥", main.Text);
		Assert.True(Jobs.RowIndex(main, "相关选项", p + "0000010003，白") >= 0, main.Text);

		// without the exclusion there is no circle
		Assert.Empty(SetRelations(b, top, left, p + "0000010001", (p + "0000010003，白", "RBL2")).Alerts);
		main = RunRange(b, "circle.aspx", "btnCheck", p, p);
		Assert.Contains("在您检查的范围内没有“循环互斥”关系发生。", main.Alerts);
	}

	[Fact]
	public void Circle_check_shows_each_conflict_once_for_an_option_of_several_relations()
	{
		// LED requires 玻璃 and 按键, 玻璃 requires 塑料, but LED excludes 塑料; LED's two 必选 rows come back apart
		string x = "C" + Unique("").Substring(0, 1);
		fx.Execute("DELETE FROM 特征选项_选项关系 WHERE 选中选项 LIKE @p + '%'", ("@p", x));
		fx.Execute("DELETE FROM 特征选项_选项编号 WHERE 选项编号 LIKE @p + '%'", ("@p", x));
		string led = x + "0000010001", glass = x + "0000020001", plastic = x + "0000020002", key = x + "0000030001";
		foreach (var (code, name) in new[] { (x, "台灯"), (x + "000001", "灯泡"), (led, "LED"), (x + "000002", "灯罩"), (glass, "玻璃"), (plastic, "塑料"),
			(x + "000003", "开关"), (key, "按键") })
			fx.Execute("INSERT INTO 特征选项_选项编号 (选项编号, 选项名称) VALUES (@c, @n)", ("@c", code), ("@n", name));
		foreach (var (chosen, related, relation) in new[] { (led, glass, 1), (glass, plastic, 1), (led, plastic, 0), (led, key, 1) })
			fx.Execute("INSERT INTO 特征选项_选项关系 (选中选项, 相关选项, 选项关系) VALUES (@a, @r, @k)", ("@a", chosen), ("@r", related), ("@k", relation));
		var b = fx.Login();

		// the product's range, and the whole table (both boxes empty)
		foreach (var range in new[] { x, "" })
		{
			var main = RunRange(b, "circle.aspx", "btnCheck", range, range);
			// Matches counts the code, full-width comma and name in the page text; the code has
			// only letters and digits, so nothing needs escaping, and the count must be one for
			// both ranges though LED has two 必选 rows.
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(main.Text, glass + "，玻璃"));
		}
	}

	[Fact]
	public void Product_code_picker_searches_the_code_names()
	{
		// The name carries the code's six random characters but not its SC prefix, so finding the
		// code proves the search runs over the names.
		string code = Unique("SC"), other = Unique("SC"), name = "割草机" + code.Substring(2);
		fx.Execute("INSERT INTO 物料档案_商品代码 (商品代码, 代码名称) VALUES (@c, @n)", ("@c", code), ("@n", name));
		fx.Execute("INSERT INTO 物料档案_商品代码 (商品代码, 代码名称) VALUES (@c, N'电钻')", ("@c", other));
		// 产品结构分解's 商品代码 box (double-click) opens the picker
		var opener = Jobs.OpenEntry(fx.Login(), "产品结构", "ProductData/BillOfMaterials/reduce.aspx").Frame("frame_top");
		// Fetching the dialog from the opener frame stands in for the double-click on the 商品代码
		// box.
		var dialog = opener.Get("../Item/SHang_code_choose_dialog.aspx");
		var top = dialog.Frame("frame_top");
		var main = dialog.Frame("frame_main");

		// 搜索: an empty term is refused; a term of the name finds the code, which the term does not contain
		var search = Jobs.OpenDialog(top, "btn_Search", "item_search_dialog.aspx");
		Assert.Contains("搜索内容不能为空!", search.Form().Toolbar("Toolbar1", "btnOK").Alerts);
		Jobs.SaveDialog(search, "btnOK", f => f["txtSearch"] = name);
		// After the search dialog closes, the picker's top frame is posted back; its script names
		// the main frame, which is then refreshed.
		Assert.True(top.Form().Submit().HasScript("shang_code_choose_main"));
		main = main.Form().Submit();
		Assert.True(Jobs.RowIndex(main, "商品代码", code) >= 0, main.Text);
		Assert.Equal(-1, Jobs.RowIndex(main, "商品代码", other));
	}

	[Fact]
	public void Product_feature_definition_refuses_an_option_number_already_there()
	{
		string p = "V" + Unique("").Substring(0, 1);
		fx.Execute("DELETE FROM 特征选项_选项编号 WHERE 选项编号 LIKE @p + '%'", ("@p", p));
		var b = fx.Login();
		Assert.Empty(DefineOption(b, "", "添加下级分类", p, "水泵").Alerts);
		var r = DefineOption(b, "", "添加下级分类", p, "阀门");
		Assert.Contains(r.Alerts, a => a.StartsWith("您填写的选项编号已经存在，请重新填写!"));
		// Still one row under the code, holding the first name.
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 特征选项_选项编号 WHERE 选项编号 = @p", ("@p", p)));
		Assert.Equal("水泵", OptionName(p));
	}

	[Fact]
	public void Item_queries_find_the_items_made_in_the_item_master()
	{
		string cat = Category();
		string p = "W" + Unique("").Substring(0, 1);
		fx.Execute("DELETE FROM 特征选项_选项编号 WHERE 选项编号 LIKE @p + '%'", ("@p", p));
		fx.Execute("DELETE FROM 物料档案_基本档案 WHERE 物料分类 = @p", ("@p", p));
		string a = Unique("IQ"), c = Unique("IQ");
		// The option is inserted directly and given as the second item's class, so 产品特征选项查询 lists
		// that item under it.
		fx.Execute("INSERT INTO 特征选项_选项编号 (选项编号, 选项名称) VALUES (@p, '减速机系列')", ("@p", p));
		var b = fx.Login();
		var j = OpenItems(b, cat);
		Assert.Empty(AddItem(j, a, "减速机").Alerts);
		Assert.Empty(AddItem(j, c, "减速机配置件", fill: f => f["txtClass"] = p).Alerts);
		Assert.Equal("C", fx.Scalar<string>("SELECT 控制 FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", a)).Trim());

		// 物料公共查询: the made items of the category
		var left = Jobs.OpenEntry(b, "产品结构", "ProductData/BillOfMaterials/public.aspx").Frame("frame_left");
		// EndsWith on the category code keeps a link of a longer code that starts with it from
		// matching.
		var link = left.Links.First(l => l.Href.EndsWith("main.aspx?publicID=" + cat));
		var main = left.Get(System.Net.WebUtility.HtmlDecode(link.Href));
		Assert.True(Jobs.RowIndex(main, "物料编号", a) >= 0, main.Text);
		// 产品特征选项查询: the made items of the option
		left = Jobs.OpenEntry(b, "产品结构", "ProductData/BillOfMaterials/query_CharacterOption.aspx").Frame("frame_left");
		link = left.Links.First(l => l.Href.EndsWith("query_CharacterOptionID=" + p));
		main = left.Get(System.Net.WebUtility.HtmlDecode(link.Href));
		Assert.True(Jobs.RowIndex(main, "物料编号", c) >= 0, main.Text);
	}

	[Fact]
	public void Quotation_lines_take_the_options_defined_for_their_product()
	{
		// a matrix product of series p with a feature and two options, coded as 产品特征定义 codes them (parameter
		// 234), made in the item master
		string p = "U" + Unique("").Substring(0, 1);
		// The setting's second and third characters are digits giving the widths of the feature
		// and option parts; with 264 the feature is p followed by 000001 and the option that
		// followed by 0002.
		string rule = fx.Scalar<string>("SELECT 设置值 FROM 系统数据_参数规则 WHERE 参数编号 = 234").Trim();
		string feature = p + "1".PadLeft(rule[1] - '0', '0'), option = feature + "2".PadLeft(rule[2] - '0', '0');
		fx.Execute("DELETE FROM 特征选项_选项编号 WHERE 选项编号 LIKE @p + '%'", ("@p", p));
		foreach (var (code, name) in new[] { (p, "电机系列"), (feature, "功率"), (feature + "1".PadLeft(rule[2] - '0', '0'), "3千瓦"), (option, "5千瓦") })
			fx.Execute("INSERT INTO 特征选项_选项编号 (选项编号, 选项名称) VALUES (@c, @n)", ("@c", code), ("@n", name));
		var b = fx.Login();
		string m = Unique("IM");
		Assert.Empty(AddItem(OpenItems(b, Category()), m, "电机", fill: f => { f["txtSeries"] = p; f.Check("chkMatrix"); f["txtPrice"] = "500"; f["txtMinPrice"] = "400"; }).Alerts);
		// Currency, tax rate and customer are inserted only when missing, so reruns and other
		// tests' rows are left as they are.
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_货币种类 WHERE 货币名称 = '人民币'") == 0)
			fx.Execute("INSERT INTO 基础信息_货币种类 (货币名称, 货币符号, 是否本币, 是否使用) VALUES ('人民币', 'RMB', 'Y', 1)");
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_税率编号 WHERE 税率 = 17") == 0)
			fx.Execute("INSERT INTO 基础信息_税率编号 (税率编号, 税率) VALUES ('Q17', 17)");
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_客户档案 WHERE 客户编号 = 'PDQ'") == 0)
			fx.Execute("INSERT INTO 基础信息_客户档案 (客户编号, 客户简称, 客户名称, 货币名称, 税率, 折扣率) VALUES ('PDQ', '华东', '华东机电', '人民币', 17, 100)");

		// 报价单录入: 增加, the customer, 增行, the product; double-clicking 产品配制 opens the option picker
		var entry = Jobs.OpenEntry(b, "销售报价", "SalesOrder/Price/create.aspx");
		// 增加 in the top toolbar; its response is kept for the 增行 click below.
		var top = entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		// The main and line frames are fetched from the entry page; the main form takes the
		// customer.
		var mf = entry.Get("create_main.aspx").Form();
		var below = entry.Get("create_addbom.aspx");
		mf["txtClientID"] = "PDQ";
		top.Form().Toolbar("Toolbar2", "btnAddRow");
		// After 增行 the main form is submitted, and its script names create_addbom, the line frame.
		Assert.True(mf.Submit().HasScript("create_addbom"));
		// The line frame is reposted, then the product number is typed and posted so the line
		// fills in from the item.
		var bf = below.Form().Submit().Form();
		bf["text1"] = m;
		bf = bf.Submit().Form();
		bf["text7"] = "2";
		bf["text8"] = "450";
		// hiddenTxt true plays the double-click on 产品配制; the response's script opens
		// chooseitem.aspx.
		bf["hiddenTxt"] = "true";
		var opened = bf.Submit();
		Assert.True(opened.HasScript("chooseitem.aspx"), string.Join("\n", opened.Scripts) + string.Join("\n", opened.Alerts));
		var dialog = opened.Get("chooseitem.aspx");
		var left = dialog.Frame("frame_left");
		// The option is clicked in the picker's tree; the trailing & keeps a longer code from
		// matching.
		var link = left.Links.First(l => System.Net.WebUtility.HtmlDecode(l.Href).Contains("ItemID=" + option + "&"));
		var chosen = left.Get(System.Net.WebUtility.HtmlDecode(link.Href));
		Assert.True(Jobs.RowIndex(chosen, "特征", "功率") >= 0, chosen.Text);
		dialog.Frame("frame_top").Form().Toolbar("Toolbar1", "btnSave");
		// Saving in the picker's top frame makes the chosen page's submit return SubmitForm, after
		// which the opener is reposted and its text11 holds the option code.
		Assert.True(chosen.Form().Submit().HasScript("SubmitForm"));
		Assert.Equal(option, opened.Form().Submit().Form()["text11"]);
	}

	[Fact]
	public void Opening_stock_takes_its_item_from_the_item_number_picker()
	{
		// The warehouse is deleted and inserted anew so its fields are the ones given here.
		fx.Execute("DELETE FROM 仓储库存_仓库编号 WHERE 仓库编号 = 'PDB'");
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称, 负责人, 所属部门) VALUES ('PDB', '期初仓', '001', '01')");
		string a = Unique("IB");
		var b = fx.Login();
		Assert.Empty(AddItem(OpenItems(b, Category()), a, "油漆").Alerts);
		var j = Jobs.Open(b, "库存其他", "inventory/other/begin.aspx");
		var t = j.Top.Form();
		t["txtDepot"] = "PDB";
		t["txtYear"] = "2043";
		t["txtMonth"] = "1";
		j.Top = t.Toolbar("Toolbar1", "btnAdd");
		var add = j.Entry.Get("begin_add.aspx").Form();
		add["HiddenCommon"] = "name0";                   // the double-click on 物料编号
		var opened = add.Submit();
		Assert.True(opened.HasScript("item_right_edit_number_choose_dialog.htm"), string.Join("\n", opened.Scripts));
		var dialog = opened.Get("../../ProductData/item/item_right_edit_number_choose_dialog.htm");
		Assert.Equal(200, dialog.Status);
		var top = dialog.Frame("frame_top");
		var main = dialog.Frame("frame_main");
		var g = main.Form();
		// The new item's row is picked in the dialog's grid with the same hidden fields as the
		// item master grid; the response names the dialog's top frame, which is reposted before
		// 确定.
		g["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(main, "物料编号", a).ToString();
		g["DataGridPro1_bCtrl"] = "false";
		g["DataGridPro1_bShift"] = "false";
		Assert.True(g.Submit().HasScript("item_right_edit_number_choose_top"));
		top = top.Form().Submit();
		Assert.True(Jobs.Returned(top.Form().Toolbar("Toolbar1", "btn_Confirm")));
		var back = opened.Form();
		back["HiddenCommon"] = "";                        // the page's script clears it once the dialog is open
		// The reposted opener carries the picked number in the first line's 物料编号 box, name0.
		Assert.Equal(a, back.Submit().Form()["name0"]);
	}

	// ---------------------------------------------------------------- 特征选项 筛选 of either of two values

	[Fact]
	public void Option_filters_on_either_of_two_values_keep_to_the_checked_and_queried_lists()
	{
		var b = fx.Login();
		// 有效性检查 of x1..x3 lists x3000001 (no options), not x1000001 (which has one)
		string x = Products(b);
		var entry = Jobs.OpenEntry(b, "特征选项", OptDir + "check.aspx");
		var top = entry.Frame("frame_top").Form();
		top["TextBox1"] = x + "1";
		top["TextBox2"] = x + "3";
		var t = top.Toolbar("Toolbar1", "btnCheck");
		var main = entry.Frame("frame_main").Form().Submit();
		// Two conditions joined by 或者; x1000001 passes its condition yet stays out because it was
		// never in the check's list, so only x3000001 is shown.
		Jobs.FilterIn(Jobs.OpenDialog(t, "btnFilter", "check_filter_dialog.aspx"), (null, "选项编号", "=", x + "1000001"), ("或者", "选项编号", "=", x + "3000001"));
		main = main.Form().Submit();
		Assert.True(Jobs.RowIndex(main, "选项编号", x + "3000001") >= 0, main.Text);
		Assert.True(Jobs.RowIndex(main, "选项编号", x + "1000001") < 0, main.Text);

		// 选项关系查询 of 必选 and 不选 only: 红-蓝 is 必选, 蓝-红 可选
		string p = Product(b, ("红", 2), ("蓝", 0));
		CompleteRelations(b);
		var page = Jobs.OpenEntry(b, "特征选项", OptDir + "query.aspx");
		var q = page.Frame("query_frame").Form();
		q["TextBox1"] = p;
		q["TextBox2"] = p;
		var qt = q.Toolbar("Toolbar1", "btnQuery");
		var mf = page.Frame("frame_main").Form();
		// Clearing cbOR drops 蓝's 可选 row before the filter, so of the two options the filter names
		// only 红 is listed.
		mf.Check("cbOR", false);
		main = mf.Submit();
		Jobs.FilterIn(Jobs.OpenDialog(qt, "btnFilter", "query_filter_dialog.aspx"), (null, "选中选项", "=", p + "0000010001"), ("或者", "选中选项", "=", p + "0000010002"));
		main = main.Form().Submit();
		Assert.True(Jobs.RowIndex(main, "选中选项", p + "0000010001，红") >= 0, main.Text);
		Assert.True(Jobs.RowIndex(main, "选中选项", p + "0000010002，蓝") < 0, main.Text);
	}
}
