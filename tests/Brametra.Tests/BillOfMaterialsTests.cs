/*
 * Tests for the bill-of-materials pages, driven through a scripted browser. Each test writes its
 * items and structure links straight into the database through the fixture, logs in, and steps
 * through the pages frame by frame, submitting each returned form the way the page's script would.
 * It then checks alerts, scripts, grid cells and database rows. Item, Link, Tree and Codes build
 * the data. Check and Run wrap the top-frame flow shared by the check and query pages. Tests in
 * one xUnit collection do not run in parallel, so direct table writes from one test cannot
 * interleave with another's.
 */
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// ProductData/BillOfMaterials (产品数据 / 产品结构): maintaining, querying, exploding, comparing and
/// checking bills of material. The items (物料档案, ProductData/Item's pages) are written through SqlClient;
/// each test uses item numbers of its own.
/// </summary>
[Collection("brametra")]
public class BillOfMaterialsTests
{
	/// <summary>
	/// Shared fixture that gives SQL access (Execute, Scalar, Query) and logins; every helper below
	/// writes through it.
	/// </summary>
	readonly BrametraFixture fx;
	public BillOfMaterialsTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Menu group name passed to every Jobs.Open and Jobs.OpenEntry call, together with a page path
	/// under Dir.
	/// </summary>
	const string Group = "产品结构";
	const string Dir = "ProductData/BillOfMaterials/";

	// ---- sample business data -------------------------------------------------------------------

	/// <summary>An item (made 'M' or bought 'P').</summary>
	void Item(string no, string name, string make = "M")
	{
		// The base row is deleted first so the insert below cannot collide when a test reruns with
		// the same item numbers.
		fx.Execute("DELETE FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", no));
		// Removes links where the item is parent or child. A loop left by an earlier test sharing
		// a prefix (the loop tests add one without removing it) is therefore gone as soon as the
		// prefix's top item is recreated.
		fx.Execute("DELETE FROM 产品结构_结构文件 WHERE 父项编号 = @n OR 子项编号 = @n", ("@n", no));
		// Only number, name, make flag and a few fixed columns are set. 购制 takes the make
		// argument, so "M" items count as parents and "P" items as bought parts in the tests
		// below.
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制, 物料分类) VALUES (@n, @m, '', 'S', @k, '01')", ("@n", no), ("@m", name), ("@k", make));
		fx.Execute("DELETE FROM 物料档案_数量档案 WHERE 物料编号 = @n", ("@n", no));
		// Each item also gets a quantity-file row with a unit, alongside its base row.
		fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 物料单位) VALUES (@n, '件')", ("@n", no));
	}

	/// <summary>
	/// The same quantity goes into both 构成数量 and 使用数量, with a fixed validity window. The query test
	/// relies on a date before that window finding nothing.
	/// </summary>
	void Link(string parent, string child, decimal qty) =>
		fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量, 使用数量, 生效日期, 失效日期) VALUES (@p, @c, @q, @q, '2001-01-01', '2029-01-01')", ("@p", parent), ("@c", child), ("@q", qty));

	/// <summary>
	/// Used in finally blocks to remove a loop link, so that later jobs run against a structure
	/// without a cycle.
	/// </summary>
	void Unlink(string parent, string child) =>
		fx.Execute("DELETE FROM 产品结构_结构文件 WHERE 父项编号 = @p AND 子项编号 = @c", ("@p", parent), ("@c", child));

	/// <summary>P is made of S (x2) and C2 (x3); S of C1 (x4) and C2 (x1).</summary>
	void Tree(string p)
	{
		// Item calls come before links, because each Item call deletes every link touching that
		// number.
		Item(p, "产品" + p);
		Item(p + "S", "部件" + p);
		Item(p + "C1", "零件一", "P");
		Item(p + "C2", "零件二", "P");
		// Per P, these links imply 2×4 = 8 of C1, and 3 + 2×1 = 5 of C2, since C2 sits both
		// directly under P and under S.
		Link(p, p + "S", 2);
		Link(p, p + "C2", 3);
		Link(p + "S", p + "C1", 4);
		Link(p + "S", p + "C2", 1);
	}

	/// <summary>The low-level codes 低位码重置 gives the tree.</summary>
	void Codes(string p)
	{
		// Writes directly the codes the reset job is expected to give. C2 appears at level 1 under
		// P and at level 2 under S, and takes the deepest, 2. The query tests therefore do not
		// depend on running the reset job.
		foreach (var (no, code) in new[] { (p, 0), (p + "S", 1), (p + "C1", 2), (p + "C2", 2) })
			fx.Execute("UPDATE 物料档案_基本档案 SET 低位代码 = @c WHERE 物料编号 = @n", ("@c", code), ("@n", no));
	}

	/// <summary>
	/// Read after the reset job to compare each item's stored code.
	/// </summary>
	int? LowCode(string no) => fx.Scalar<int?>("SELECT 低位代码 FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", no));

	/// <summary>
	/// Opens the page with its frames (Top, Main) as a job.
	/// </summary>
	static Job Open(Browser b, string entry) => Jobs.Open(b, Group, Dir + entry);

	// ---- one test per job -----------------------------------------------------------------------

	[Fact]
	public void Lowcode_reset_numbers_each_item_by_its_deepest_level()
	{
		Tree("BLA");
		var b = fx.Login();
		var j = Open(b, "Lowcode.aspx");

		// The reset button first answers with a "resetting" page. Submitting that page's form is
		// what performs the reset.
		var r = j.Top.Form().Toolbar("Toolbar1", "btnRefashion");
		Assert.Contains("正在重置中", r.Text);
		r = r.Form().Submit();
		Assert.Contains("重置成功!", r.Alerts);
		// Resubmits the main frame so its list reflects the new codes.
		var main = j.Main.Form().Submit();

		Assert.Equal(0, LowCode("BLA"));
		Assert.Equal(1, LowCode("BLAS"));
		// BLAC1 sits only at level 2. BLAC2 also sits at level 1 under BLA, yet expects 2: the
		// deepest level wins.
		Assert.Equal(2, LowCode("BLAC1"));
		Assert.Equal(2, LowCode("BLAC2"));
		Assert.True(Jobs.RowIndex(main, "物料编号", "BLAC1") >= 0, main.Text);

		// 帮助 with no help text written for the page
		var help = j.Top.Form().Toolbar("Toolbar1", "btnHelp");
		// Help must still answer with status 200 when no help text exists for the page.
		Assert.Equal(200, help.Status);
		// The expected alert is read from the prompt table rather than written here, so the test
		// holds whatever prompt 1400 contains.
		Assert.Contains(fx.Scalar<string>("SELECT 提示内容 FROM 基础信息_信息提示 WHERE 提示编号 = 1400"), help.Alerts);
	}

	/// <summary>A check page (top frame with the item range, list frame below): the check's list.</summary>
	Page Check(Browser b, string entry, string list, string from, string to)
	{
		// Opened as an entry page because the range is typed into its frame_top, not into a job's
		// Top.
		var entryPage = Jobs.OpenEntry(b, Group, Dir + entry);
		var f = entryPage.Frame("frame_top").Form();
		f["TextBox1"] = from;
		f["TextBox2"] = to;
		var r = f.Toolbar("Toolbar1", "btnInspect");
		// The inspect button does not return the list itself. It answers with a script that
		// relocates the list frame, and failure output shows both scripts and alerts.
		Assert.True(r.HasScript("location=\"" + list + "\""), string.Join("\n", r.Scripts) + string.Join("\n", r.Alerts));
		// Fetches the list URL the script named, relative to the answer.
		return r.Get(list);
	}

	/// <summary>
	/// Flattens a page's table cells into one list, so assertions check whether an item appears
	/// anywhere, not in which column.
	/// </summary>
	static List<string> Keys(Page grid)
	{
		var keys = new List<string>();
		foreach (var row in grid.Document.QuerySelectorAll("tr"))
		{
			// Cell text is trimmed, and Assert.Contains on the list compares whole strings. "BFA"
			// therefore does not match a cell holding "BFAX".
			var cells = row.QuerySelectorAll("td").Select(c => c.TextContent.Trim()).ToList();
			// Rows with one cell or none are skipped.
			if (cells.Count > 1)
				keys.AddRange(cells);
		}
		return keys;
	}

	/// <summary>
	/// The range BFA..BFAX covers all five items. Only BFAX is made (default "M") and has no
	/// children. BFAS has children, and BFAC1 is bought.
	/// </summary>
	[Fact]
	public void Fullcheck_lists_made_components_without_a_structure()
	{
		Tree("BFA");
		Item("BFAX", "外壳");
		Link("BFA", "BFAX", 1);
		var list = Check(fx.Login(), "fullcheck.aspx", "fullcheck_below.aspx", "BFA", "BFAX");
		var keys = Keys(list);
		Assert.Contains("BFAX", keys);
		Assert.DoesNotContain("BFAS", keys);
		Assert.DoesNotContain("BFAC1", keys);
	}

	[Fact]
	public void Nestingcheck_lists_the_items_of_a_loop()
	{
		// Closes the loop BNA → BNAS → BNAC1 → BNA. BNAC2 hangs off BNA and BNAS but leads back to
		// nothing, so it is not listed.
		Tree("BNA");
		Link("BNAC1", "BNA", 1);
		var b = fx.Login();
		var keys = Keys(Check(b, "nestingcheck.aspx", "nestingcheck_below.aspx", "BNA", "BNAS"));
		Assert.Contains("BNA", keys);
		Assert.Contains("BNAS", keys);
		Assert.Contains("BNAC1", keys);
		Assert.DoesNotContain("BNAC2", keys);

		// a start item that does not exist is refused
		var f = Jobs.OpenEntry(b, Group, Dir + "nestingcheck.aspx").Frame("frame_top").Form();
		// Only the start box is filled; the check refuses before any list is produced.
		f["TextBox1"] = "BNA-NONE";
		Assert.Contains("您输入的开始物料编号不存在！", f.Toolbar("Toolbar1", "btnInspect").Alerts);
	}

	[Fact]
	public void Techcheck_lists_parents_without_a_routing()
	{
		Tree("BTA");
		// Deletes first so reruns do not add a second routing row. Each row takes a fresh Guid as
		// its number.
		fx.Execute("DELETE FROM 工艺路线_工艺文件 WHERE 物料编号 = 'BTA'");
		fx.Execute("INSERT INTO 工艺路线_工艺文件 (自动编号, 物料编号, 工序号, 工序名称, 工作中心编号) VALUES (@g, 'BTA', 10, '装配', 'WC1')", ("@g", Guid.NewGuid()));
		var keys = Keys(Check(fx.Login(), "techcheck.aspx", "techcheck_main.aspx", "BTA", "BTAS"));
		// BTAS is a made parent with children and no routing, so it is listed. BTA now has one
		// routing step, so it is not.
		Assert.Contains("BTAS", keys);
		Assert.DoesNotContain("BTA", keys);
	}

	/// <summary>A query page's top form with the item range, its run button and the second post the
	/// page sends itself; then the list page it puts in frame_main.</summary>
	Page Run(Browser b, string entry, string button, string list, string from, string to, Action<Form> fill = null)
	{
		// Query pages live in frame_top of their entry page, like the check pages.
		var f = Jobs.OpenEntry(b, Group, Dir + entry).Frame("frame_top").Form();
		f["TextBox1"] = from;
		// A null end leaves TextBox2 as served, for pages that take one item.
		if (to != null)
			f["TextBox2"] = to;
		// Optional hook to set radio buttons or other fields before the button is pressed.
		fill?.Invoke(f);
		var r = f.Toolbar("Toolbar1", button);
		// The first answer must carry no alert. A refusal would surface here with its text.
		Assert.True(r.Alerts.Count == 0, string.Join(" | ", r.Alerts));
		// The page then posts itself a second time. Only that answer holds the script that loads
		// the list.
		r = r.Form().Submit();
		Assert.True(r.HasScript("location=\"" + list + "\""), string.Join("\n", r.Scripts) + string.Join("\n", r.Alerts));
		return r.Get(list);
	}

	[Fact]
	public void Reverse_lists_every_parent_an_item_goes_into()
	{
		Tree("BRA");
		Codes("BRA");
		var b = fx.Login();
		// Start and end are both BRAC1, so only its parents are traced upward.
		var list = Run(b, "reverse.aspx", "btnReverse", "reverse_main.aspx", "BRAC1", "BRAC1");
		var rows = list.Table("DataGridPro1_theDataGrid");
		Assert.Contains(rows, r => r.Contains("BRAS") && r.Contains("BRAC1"));
		// BRA appears through BRAS, one level above BRAC1's direct parent.
		Assert.Contains(rows, r => r.Contains("BRA") && r.Contains("BRAS"));
		// BRAC2 is a sibling, not an ancestor, so no row may hold it as a whole cell.
		Assert.DoesNotContain(rows, r => r.Contains("BRAC2"));

		// the top item has no parent
		var f = Jobs.OpenEntry(b, Group, Dir + "reverse.aspx").Frame("frame_top").Form();
		// Both boxes get BRA. The refusal comes on the button's first answer, before any second
		// post.
		f["TextBox1"] = f["TextBox2"] = "BRA";
		Assert.Contains("您输入的物料是最顶层的物料,其没有父项！", f.Toolbar("Toolbar1", "btnReverse").Alerts);
	}

	[Fact]
	public void Reduce_explodes_a_product_down_to_its_parts()
	{
		Tree("BDA");
		Codes("BDA");
		// Each grid row pairs a component with its parent, so each assertion names both cells of
		// one link.
		var rows = Run(fx.Login(), "reduce.aspx", "btnAnalyze", "reduce_main.aspx", "BDA", "BDA").Table("DataGridPro1_theDataGrid");
		Assert.Contains(rows, r => r.Contains("BDAS") && r.Contains("BDA"));
		Assert.Contains(rows, r => r.Contains("BDAC1") && r.Contains("BDAS"));
		Assert.Contains(rows, r => r.Contains("BDAC2") && r.Contains("BDA"));
	}

	[Fact]
	public void Reduce_ends_on_a_loop_in_the_structure()
	{
		Tree("BDL");
		Codes("BDL");
		// Closes the loop BDLS → BDLC1 → BDLS after the codes are written, so the explosion has to
		// stop on its own.
		Link("BDLC1", "BDLS", 1);
		try
		{
			var rows = Run(fx.Login(), "reduce.aspx", "btnAnalyze", "reduce_main.aspx", "BDL", "BDL").Table("DataGridPro1_theDataGrid");
			// 物料编号 and 子项编号: the loop is shown once round
			Assert.Contains(rows, r => r.Length > 4 && r[1] == "BDLS" && r[4] == "BDLC1");
			// Columns 1 and 4 hold the two numbers named above. The Length check keeps shorter
			// rows from throwing.
			Assert.Contains(rows, r => r.Length > 4 && r[1] == "BDLC1" && r[4] == "BDLS");
		}
		finally { Unlink("BDLC1", "BDLS"); }   // 低位码重置 refuses while any loop is stored
	}

	[Fact]
	public void Bomquery_shows_the_levels_below_a_product_and_above_a_part()
	{
		Tree("BQA");
		Codes("BQA");
		var b = fx.Login();
		// No end item is passed; the page's default direction lists the levels below BQA.
		var rows = Run(b, "bomquery.aspx", "btnQuery", "bomquery_main.aspx", "BQA", null).Table("DataGridPro1_theDataGrid");
		Assert.Contains(rows, r => r.Contains("BQAS"));
		Assert.Contains(rows, r => r.Contains("BQAC1"));

		// RadioButton2 in group "way" switches to the levels above BQAC1. Its parent BQAS is
		// listed, and the sibling BQAC2 is not.
		rows = Run(b, "bomquery.aspx", "btnQuery", "bomquery_main.aspx", "BQAC1", null, f => f.Check("way", true, "RadioButton2")).Table("DataGridPro1_theDataGrid");
		Assert.Contains(rows, r => r.Contains("BQAS"));
		Assert.DoesNotContain(rows, r => r.Contains("BQAC2"));

		// a bought part has no children
		var top = Jobs.OpenEntry(b, Group, Dir + "bomquery.aspx").Frame("frame_top").Form();
		// BQAC2 was created as bought with no links of its own, so the query refuses it on the
		// button's first answer.
		top["TextBox1"] = "BQAC2";
		Assert.Contains("您所要查询的物料为最底层物料，其没有子项！", top.Toolbar("Toolbar1", "btnQuery").Alerts);
	}

	[Fact]
	public void Bomquery_reports_a_loop_in_the_structure_below_and_above()
	{
		Tree("BLA");
		Codes("BLA");
		// Makes BLA → BLAS → BLAC1 → BLA a loop. It is not removed here; the next Item("BLA")
		// deletes it.
		Link("BLAC1", "BLA", 1);
		var b = fx.Login();
		foreach (var (from, way) in new[] { ("BLA", "RadioButton1"), ("BLAC1", "RadioButton2") })
		{
			var f = Jobs.OpenEntry(b, Group, Dir + "bomquery.aspx").Frame("frame_top").Form();
			f["TextBox1"] = from;
			f.Check("way", true, way);
			// Unlike the leaf refusal, the loop alert arrives only on the page's second post, so
			// the button's answer is submitted once more.
			Assert.Contains("产品结构中有结构嵌套，请先进行结构嵌套检查！", f.Toolbar("Toolbar1", "btnQuery").Form().Submit().Alerts);
		}
	}

	[Fact]
	public void Bomquery_filter_keeps_the_rows_of_the_item_named()
	{
		Tree("BFQ");
		Codes("BFQ");
		var f = Jobs.OpenEntry(fx.Login(), Group, Dir + "bomquery.aspx").Frame("frame_top").Form();
		f["TextBox1"] = "BFQ";
		var top = f.Toolbar("Toolbar1", "btnQuery").Form().Submit();
		// The list is fetched before filtering so that it can be resubmitted afterwards, picking
		// up the filter.
		var list = top.Get("bomquery_main.aspx");
		// the list puts 筛选 on in the top frame, which it submits
		var d = Jobs.OpenDialog(top.Form().Submit(), "btnFilter", "bomquery_filter_dialog.aspx").Form();
		// One condition, 物料编号 = BFQS, is added to the dialog's list, then confirmed with OK.
		d.Select("ddlField", "物料编号");
		d["txtFilterValue"] = "BFQS";
		d = d.Toolbar("Toolbar1", "btnAdd").Form();
		Assert.True(Jobs.Returned(d.Toolbar("Toolbar1", "btnOK")));
		var rows = list.Form().Submit().Table("DataGridPro1_theDataGrid");
		// Rows where BFQS is the item stay, like its link to BFQC1.
		Assert.Contains(rows, x => x.Contains("BFQS") && x.Contains("BFQC1"));
		// Rows whose item cell is exactly BFQ (its links to BFQS and BFQC2) are gone. Row matching
		// is by whole cell, so BFQS does not count as BFQ.
		Assert.DoesNotContain(rows, x => x.Contains("BFQ"));
	}

	[Fact]
	public void Query_CharacterOption_lists_the_configurable_products_of_an_option()
	{
		fx.Execute("DELETE FROM 特征选项_选项编号 WHERE 选项编号 = 'Z8'");
		// Creates the option code so the left tree shows a Z8 node to click.
		fx.Execute("INSERT INTO 特征选项_选项编号 (选项编号, 选项名称, 末级标志, 编号级次) VALUES ('Z8', '颜色', 1, 1)");
		foreach (var (no, control) in new[] { ("BOCA", "C"), ("BOCB", "C"), ("BOCN", "N") })
		{
			Item(no, "可配置产品" + no);
			// Two items get 控制 "C" and one "N". The list below expects only the "C" ones.
			fx.Execute("UPDATE 物料档案_基本档案 SET 物料分类 = 'Z8', 控制 = @c WHERE 物料编号 = @n", ("@c", control), ("@n", no));
		}
		var entry = Jobs.OpenEntry(fx.Login(), Group, Dir + "query_CharacterOption.aspx");
		var left = entry.Frame("frame_left");
		var link = left.Links.First(l => l.Text.StartsWith("Z8"));
		// The href is HTML-decoded before the request, so character references in the attribute
		// become plain characters in the URL.
		var main = left.Get(System.Net.WebUtility.HtmlDecode(link.Href));

		var rows = main.Table("DataGridPro1_theDataGrid");
		Assert.Contains(rows, r => r.Contains("BOCA"));
		Assert.Contains(rows, r => r.Contains("BOCB"));
		Assert.DoesNotContain(rows, r => r.Contains("BOCN"));
	}

	[Fact]
	public void Parent_pickers_filter_on_either_of_two_items_keeps_to_their_list()
	{
		fx.Execute("DELETE FROM 物料档案_物料分类 WHERE 分类编号 = 'Z6'");
		// Z6 is created both as a category and as an option. The public pages show the category
		// tree, and the option query shows the option tree, so each finds a Z6 node.
		fx.Execute("INSERT INTO 物料档案_物料分类 (分类编号, 分类名称, 末级标志, 编号级次) VALUES ('Z6', '整机', 1, 1)");
		fx.Execute("DELETE FROM 特征选项_选项编号 WHERE 选项编号 = 'Z6'");
		fx.Execute("INSERT INTO 特征选项_选项编号 (选项编号, 选项名称, 末级标志, 编号级次) VALUES ('Z6', '颜色', 1, 1)");
		foreach (var (no, make) in new[] { ("BPFA", "M"), ("BPFP", "P") })
		{
			Item(no, "整机" + no, make);
			fx.Execute("UPDATE 物料档案_基本档案 SET 物料分类 = 'Z6', 控制 = 'C' WHERE 物料编号 = @n", ("@n", no));
		}
		var b = fx.Login();
		// 物料公共查询, its dialog form, and 产品特征选项查询: a bought item is no parent
		foreach (var entry in new[] { Jobs.OpenEntry(b, Group, Dir + "public.aspx"), b.Get(Dir + "public1_dialog.aspx"), Jobs.OpenEntry(b, Group, Dir + "query_CharacterOption.aspx") })
		{
			// Each entry has a top frame (toolbar) and a left frame (tree).
			var (top, left) = (entry.Frame("frame_top"), entry.Frame("frame_left"));
			// the tree's click lists the category and has the top enable 筛选
			var main = left.Get(System.Net.WebUtility.HtmlDecode(left.Links.First(l => l.Text.StartsWith("Z6")).Href));
			// Option-query pages use a different filter dialog, chosen by whether the entry URL
			// contains "query_". The two conditions are joined by 或者.
			Jobs.FilterIn(Jobs.OpenDialog(top.Form().Submit(), "btnFilter", entry.Url.ToString().Contains("query_") ? "define_filter_dialog.aspx" : "public_filter_dialog.aspx"),
				(null, "物料编号", "=", "BPFA"), ("或者", "物料编号", "=", "BPFP"));
			var rows = main.Form().Submit().Table("DataGridPro1_theDataGrid");
			// BPFA matches the first condition and is made. BPFP matches the second but is bought,
			// so it stays out of a parent picker.
			Assert.Contains(rows, r => r.Contains("BPFA"));
			Assert.DoesNotContain(rows, r => r.Contains("BPFP"));
		}
	}

	[Fact]
	public void Bomedit_tech_query_filter_keeps_to_the_item_routing()
	{
		Item("BTF", "整机");
		Item("BTG", "机架");
		fx.Execute("DELETE FROM 工艺路线_工艺文件 WHERE 物料编号 IN ('BTF', 'BTG')");
		// Two routing steps each for BTF and BTG, with step 10 in both. A list that leaked BTG's
		// rows would show 下料.
		foreach (var (no, step, name) in new[] { ("BTF", 10, "装配"), ("BTF", 20, "检验"), ("BTG", 10, "下料"), ("BTG", 30, "喷漆") })
			fx.Execute("INSERT INTO 工艺路线_工艺文件 (自动编号, 物料编号, 工序号, 工序名称, 工作中心编号) VALUES (@g, @n, @s, @m, 'WC1')", ("@g", Guid.NewGuid()), ("@n", no), ("@s", step), ("@m", name));
		var entry = Jobs.OpenEntry(fx.Login(), Group, Dir + "bomedit.aspx");
		var main1 = entry.Frame("frame_main1").Form();
		main1["TextBox1"] = "BTF";
		var shown = main1.Submit();
		// The routing query button hands off to bomedit_main1, whose resubmitted form then points
		// at bomtech.aspx.
		Assert.True(entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnTechQuery").HasScript("bomedit_main1"));
		var tech = shown.Form().Submit().Get("bomtech.aspx");
		var list = tech.Frame("frame_d");
		// Unfiltered, BTF's step 20 (检验) is listed.
		Assert.Contains(list.Table("DataGridPro1_theDataGrid"), r => r.Contains("检验"));

		// Filter: step 10 or step 30. Step 30 exists only for BTG.
		Jobs.FilterIn(Jobs.OpenDialog(tech.Frame("frame_a"), "btnFilter", "bomtech_filter_dialog.aspx"), (null, "工序号", "=", "10"), ("或者", "工序号", "=", "30"));
		var rows = list.Form().Submit().Table("DataGridPro1_theDataGrid");
		Assert.Contains(rows, r => r.Contains("装配"));
		// Only BTF's step 10 survives. BTG's steps 10 and 30 stay out because the list keeps to
		// BTF's routing.
		Assert.DoesNotContain(rows, r => r.Contains("检验") || r.Contains("下料") || r.Contains("喷漆"));
	}

	/// <summary>预配置物料维护's 矩阵物料 picker: 筛选 lists the matrix parents among the items named (its list orders by
	/// 物料编号, which both its tables hold and its select list names).</summary>
	[Fact]
	public void Matrix_picker_filter_on_either_of_two_items_lists_the_matrix_parent()
	{
		Item("BMPA", "矩阵整机");
		Item("BMPB", "普通整机");
		fx.Execute("DELETE FROM 物料档案_设计档案 WHERE 物料编号 IN ('BMPA', 'BMPB')");
		// BMPA is a matrix parent (1) and BMPB is not (0); the filter below names both.
		fx.Execute("INSERT INTO 物料档案_设计档案 (物料编号, 矩阵父项) VALUES ('BMPA', 1), ('BMPB', 0)");
		var picker = fx.Login().Get(Dir + "SelectMatrixMaterielNumber_dialog.aspx");
		var main = picker.Frame("frame_main");
		// The picker is fetched directly, not through the menu. Its filter dialog opens from
		// frame_top and applies to frame_main.
		Jobs.FilterIn(Jobs.OpenDialog(picker.Frame("frame_top"), "btnFilter", "main1user_filter_dialog.aspx"), (null, "物料编号", "=", "BMPA"), ("或者", "物料编号", "=", "BMPB"));
		var rows = main.Form().Submit().Table("DataGridPro1_theDataGrid");
		Assert.Contains(rows, r => r.Contains("BMPA"));
		Assert.DoesNotContain(rows, r => r.Contains("BMPB"));
	}

	[Fact]
	public void Compare_shows_the_parts_two_products_share_and_those_of_one_alone()
	{
		Item("BCA", "产品甲");
		Item("BCB", "产品乙");
		foreach (var c in new[] { "BCX", "BCY", "BCZ", "BCW" })
			Item(c, "零件" + c, "P");
		// BCA has X, Y and Z (Z twice); BCB has Y, Z and W. Shared: Y and Z, even though Z's
		// quantity differs.
		Link("BCA", "BCX", 1); Link("BCA", "BCY", 1); Link("BCA", "BCZ", 2);
		Link("BCB", "BCY", 1); Link("BCB", "BCZ", 1); Link("BCB", "BCW", 1);
		var j = Open(fx.Login(), "compare.aspx");
		var f = j.Top.Form();
		f["TextBox1"] = "BCA";
		f["TextBox2"] = "BCB";
		var r = f.Toolbar("Toolbar1", "btnCompare");
		// Compare answers with a script loading the top compare list; the rows come from
		// resubmitting the main frame.
		Assert.True(r.HasScript("compare_main_top"), string.Join("\n", r.Scripts));

		var rows = j.Main.Form().Submit().Table("DataGridPro1_theDataGrid");
		Assert.Contains(rows, x => x.Contains("BCY"));
		Assert.Contains(rows, x => x.Contains("BCZ"));
		Assert.DoesNotContain(rows, x => x.Contains("BCX") || x.Contains("BCW"));

		// 物料A alone: the top frame puts the list of A's own parts in frame_main
		f = r.Form();
		// Radio value "1" switches to 物料A alone, and the resubmitted top form loads
		// compare_main_middle into frame_main.
		f.Check("RadioButtonList1", true, "1");
		r = f.Submit();
		Assert.True(r.HasScript("compare_main_middle.aspx"), string.Join("\n", r.Scripts));
		rows = r.Get("compare_main_middle.aspx").Table("DataGridPro1_theDataGrid");
		Assert.Contains(rows, x => x.Contains("BCX"));
		// Only X belongs to BCA alone. Y is shared and W belongs to BCB.
		Assert.DoesNotContain(rows, x => x.Contains("BCY") || x.Contains("BCW"));
	}

	[Fact]
	public void Compare_ends_on_a_loop_in_the_structure()
	{
		Item("BKA", "产品甲");
		Item("BKB", "产品乙");
		Item("BKX", "部件X");
		Item("BKY", "部件Y");
		// BKX and BKY point at each other, and both products reach the loop through different
		// items.
		Link("BKA", "BKX", 1); Link("BKX", "BKY", 1); Link("BKY", "BKX", 1);
		Link("BKB", "BKY", 1);
		try
		{
			var j = Open(fx.Login(), "compare.aspx");
			var f = j.Top.Form();
			f["TextBox1"] = "BKA";
			f["TextBox2"] = "BKB";
			// The compare must still answer and load its list despite the loop.
			Assert.True(f.Toolbar("Toolbar1", "btnCompare").HasScript("compare_main_top"));
			var rows = j.Main.Form().Submit().Table("DataGridPro1_theDataGrid");
			Assert.Contains(rows, x => x.Contains("BKX"));
			// Both loop members are shared by BKA and BKB, so both appear once the walk stops.
			Assert.Contains(rows, x => x.Contains("BKY"));
		}
		finally { Unlink("BKY", "BKX"); }
	}

	[Fact]
	public void Public_picks_a_parent_item_by_category_into_the_next_query()
	{
		fx.Execute("DELETE FROM 物料档案_物料分类 WHERE 分类编号 = 'Z7'");
		// Category Z7, with two made items and one bought item.
		fx.Execute("INSERT INTO 物料档案_物料分类 (分类编号, 分类名称, 末级标志, 编号级次) VALUES ('Z7', '整机', 1, 1)");
		foreach (var (no, make) in new[] { ("BPA", "M"), ("BPB", "M"), ("BPP", "P") })
		{
			Item(no, "整机" + no, make);
			fx.Execute("UPDATE 物料档案_基本档案 SET 物料分类 = 'Z7', 控制 = 'C' WHERE 物料编号 = @n", ("@n", no));
		}
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "public.aspx");
		var left = entry.Frame("frame_left");
		var link = left.Links.First(l => l.Text.StartsWith("Z7"));
		var main = left.Get(System.Net.WebUtility.HtmlDecode(link.Href));
		// The tree's link loads the category list into main.aspx.
		Assert.Contains("main.aspx", main.Url.ToString());
		Assert.True(Jobs.RowIndex(main, "物料编号", "BPA") >= 0, main.Text);
		Assert.True(Jobs.RowIndex(main, "物料编号", "BPB") >= 0, main.Text);
		// BPP is classified Z7 too, yet it is bought, so it is absent.
		Assert.True(Jobs.RowIndex(main, "物料编号", "BPP") < 0, "a bought item is no parent");

		// ticking a row closes the picker with SubmitForm; the query page it serves takes the item
		var f = main.Form();
		// Finds the checkbox in the row whose text contains BPB and takes its form field name.
		var box = main.Document.QuerySelectorAll("input[type=checkbox]").First(e => e.Closest("tr").TextContent.Contains("BPB")).GetAttribute("name");
		f.Check(box);
		// Posts back with the box as event source, then submits the returned form; that answer
		// closes the picker.
		var r = f.PostBack(box).Form().Submit();
		Assert.True(r.HasScript("window.returnValue='SubmitForm'"), string.Join("\n", r.Scripts));
		// A later fetch of the query page in the same browser shows the picked item in its start
		// box.
		var top = b.Get(Dir + "Fullcheck_top.aspx");
		Assert.Equal("BPB", top.Form()["TextBox1"]);
	}

	[Fact]
	public void Prefabricate_adds_a_preconfigured_item_of_a_matrix_product()
	{
		Item("BMX", "矩阵产品");
		// Removes any earlier BMX-01 rows so that the first add starts fresh and the duplicate
		// check below is meaningful.
		fx.Execute("DELETE FROM 物料档案_设计档案 WHERE 物料编号 IN ('BMX', 'BMX-01')");
		fx.Execute("DELETE FROM 产品结构_预配置表 WHERE 预配置号 = 'BMX-01'");
		fx.Execute("DELETE FROM 物料档案_基本档案 WHERE 物料编号 = 'BMX-01'");
		foreach (var t in new[] { "物料档案_成本档案", "物料档案_数量档案", "物料档案_控制档案", "计划成本_成本主表" })
			fx.Execute("DELETE FROM " + t + " WHERE 物料编号 = 'BMX-01'");
		fx.Execute("INSERT INTO 物料档案_设计档案 (物料编号, 矩阵父项, 产品系列) VALUES ('BMX', 1, 'Z8')");
		// Category '99' is created only when missing. The new item is expected to land in it.
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_物料分类 WHERE 分类编号 = '99'") == 0)
			fx.Execute("INSERT INTO 物料档案_物料分类 (分类编号, 分类名称, 末级标志, 编号级次) VALUES ('99', '预配置物料', 1, 1)");
		var b = fx.Login();

		// Local function, run twice: once to add, and once more to meet the duplicate refusal.
		Page Add()
		{
			var (page, a) = StartPrefab(b, "BMX-01", "矩阵产品红色", "BMX");
			// the configuration is chosen for the matrix item found
			var g = page.Form();
			// The looked-up name is read from the form field, or else from the element's value
			// attribute.
			Assert.Equal("矩阵产品", g["txtMaterielName"] ?? page.Document.GetElementById("txtMaterielName")?.GetAttribute("value"));
			// Set after the lookup, because the lookup post clears 产品配置.
			g["txtProductConfigure"] = "Z8";
			return SavePrefab(page, a, g);
		}

		var r = Add();
		Assert.True(r.Alerts.Count == 0, string.Join(" | ", r.Alerts));
		Assert.Equal("BMX", fx.Scalar<string>("SELECT 物料编号 FROM 产品结构_预配置表 WHERE 预配置号 = 'BMX-01'"));
		Assert.Equal("Z8", fx.Scalar<string>("SELECT 产品配置 FROM 产品结构_预配置表 WHERE 预配置号 = 'BMX-01'"));
		Assert.Equal("99", fx.Scalar<string>("SELECT 物料分类 FROM 物料档案_基本档案 WHERE 物料编号 = 'BMX-01'"));

		// the same number again is refused
		Assert.Contains("预配置号已存在，请重新输入！", Add().Alerts);
		// The refused second add leaves exactly one row.
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 产品结构_预配置表 WHERE 预配置号 = 'BMX-01'"));
	}

	/// <summary>预配置物料维护 from the menu: 增加, the number, name and matrix item typed; leaving the matrix box
	/// looks the item up (name, specification, its components' planned cost). The form and the toolbar frame.</summary>
	internal static (Page Form, Page Toolbar) StartPrefab(Browser b, string no, string name, string matrix)
	{
		// The entry has a toolbar frame (frame_a) and a form frame (frame_b).
		var entry = Jobs.OpenEntry(b, Group, Dir + "prefabricate.aspx");
		var form = entry.Frame("frame_b");
		// Pressing 增加 answers with a script that reposts prefabricate_b; that reply is also needed
		// later by SavePrefab.
		var a = entry.Frame("frame_a").Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(a.HasScript("prefabricate_b"), string.Join("\n", a.Scripts));
		// Submitting frame_b's form yields the empty entry form filled below.
		var f = form.Form().Submit().Form();
		f["txtPrefabricateNum"] = no;
		f["txtPrefabricateName"] = name;
		f["txtMatrixMateriel"] = matrix;
		// Reposts the fields to the same page with the blur flag, as leaving the matrix box would,
		// so the server fills name, specification and costs.
		return (b.Post(new Uri(f.Page.Url, "prefabricate_b.aspx?txtMatrixMaterielOnBlur=1"), f.Fields), a);
	}

	/// <summary>保存: the toolbar asks the form to post, which posts where it posts (not again with the lookup's
	/// flag, which cleared 产品配置).</summary>
	internal static Page SavePrefab(Page form, Page toolbar, Form f = null)
	{
		// Pressing 保存 on the second toolbar must answer with a script posting prefabricate_b.
		var save = toolbar.Form().Toolbar("Toolbar2", "btn2Save");
		Assert.True(save.HasScript("prefabricate_b"), string.Join("\n", save.Scripts));
		// A form a caller has already changed can be passed in; otherwise the page's form is read
		// as served.
		return (f ?? form.Form()).Submit();
	}

	[Fact]
	public void Prefabricate_sums_the_components_cost_and_takes_the_picked_configuration()
	{
		// a matrix product of series Z9 (two features: parameter 234 codes them 2/8/12) made of two components
		Item("BMY", "矩阵电钻");
		// Two bought components, BMYA taking 2 per product and BMYB 1. The costs below are planned
		// per component.
		Item("BMYA", "机壳", "P");
		Item("BMYB", "电机", "P");
		Link("BMY", "BMYA", 2);
		Link("BMY", "BMYB", 1);
		fx.Execute("DELETE FROM 物料档案_设计档案 WHERE 物料编号 IN ('BMY', 'BMY-01')");
		fx.Execute("DELETE FROM 产品结构_预配置表 WHERE 预配置号 = 'BMY-01'");
		fx.Execute("DELETE FROM 物料档案_基本档案 WHERE 物料编号 = 'BMY-01'");
		foreach (var t in new[] { "物料档案_成本档案", "物料档案_数量档案", "物料档案_控制档案", "计划成本_成本主表" })
			fx.Execute("DELETE FROM " + t + " WHERE 物料编号 IN ('BMY-01', 'BMYA', 'BMYB')");
		fx.Execute("INSERT INTO 物料档案_设计档案 (物料编号, 矩阵父项, 产品系列) VALUES ('BMY', 1, 'Z9')");
		// Each tuple is item, material, labour, overhead. Each value goes into both the planned 累计
		// and 增值 columns, with current and previous costs zero.
		foreach (var (no, m, l, o) in new[] { ("BMYA", 6m, 1m, 0.5m), ("BMYB", 20m, 2m, 1m) })
			fx.Execute(@"INSERT INTO 计划成本_成本主表 (物料编号, 计划材料累计, 计划人工累计, 计划制造累计, 计划材料增值, 计划人工增值, 计划制造增值,
					当前材料增值, 当前人工增值, 当前制造增值, 当前材料累计, 当前人工累计, 当前制造累计, 上次材料增值, 上次人工增值, 上次制造增值)
				VALUES (@n, @m, @l, @o, @m, @l, @o, 0, 0, 0, 0, 0, 0, 0, 0, 0)", ("@n", no), ("@m", m), ("@l", l), ("@o", o));
		fx.Execute("DELETE FROM 特征选项_选项编号 WHERE 选项编号 LIKE 'Z9%'");
		// The option codes nest by prefix: the series, two features under it, and one value under
		// each feature.
		foreach (var (code, name) in new[] { ("Z9", "电钻"), ("Z9000001", "颜色"), ("Z90000010001", "红色"), ("Z9000002", "电压"), ("Z90000020001", "220V") })
			fx.Execute("INSERT INTO 特征选项_选项编号 (选项编号, 选项名称) VALUES (@c, @n)", ("@c", code), ("@n", name));
		// Same category guard as the other prefab test.
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_物料分类 WHERE 分类编号 = '99'") == 0)
			fx.Execute("INSERT INTO 物料档案_物料分类 (分类编号, 分类名称, 末级标志, 编号级次) VALUES ('99', '预配置物料', 1, 1)");
		var b = fx.Login();
		var (page, a) = StartPrefab(b, "BMY-01", "电钻红色220V", "BMY");

		// both components' planned costs added up: material 26, labour 3, overhead 1.5
		var f = page.Form();
		// The expected figures add one row per component: 6 + 20 = 26, 1 + 2 = 3, 0.5 + 1 = 1.5,
		// total 26 + 3 + 1.5 = 30.5. The link quantities do not multiply them here.
		Assert.Equal(new[] { "30.5", "26", "3", "1.5" }, new[] { "TextBox11", "TextBox22", "TextBox33", "TextBox44" }.Select(x => f[x]));

		// 产品配置 (double-click): the picker hands its choice back through JSU.dialog, which posts the form when
		// the dialog closes with "SubmitForm" (showModalDialog's own return value never comes in Chromium)
		Assert.Contains("JSU.dialog(url, w, h, \"document.prefabricate_b\", null)", page.Html);
		// The dialog is fetched directly; its frame_main holds the option tree.
		var dialog = page.Get("bomproductconfigure_dialog.aspx");
		var main = dialog.Frame("frame_main");
		foreach (var option in new[] { "Z90000010001", "Z90000020001" })
		{
			// a click on the option enables 选择 (the tree's link loads the toolbar); 选择 posts the tree
			var top = main.Get("bomproductconfigure_top.aspx?allow=true");
			// With allow=true the top's 选择 answers with a script that posts the tree frame.
			Assert.True(top.Form().Toolbar("Toolbar1", "btnSelected").HasScript("bomproductconfigure_main"));
			var t = main.Form();
			// The tree's selection is posted as the index attribute of the node whose nodeid is
			// the option code.
			t["TreeView1"] = main.Document.QuerySelector("div.iewc-tn[nodeid='" + option + "']").GetAttribute("index");
			// main is replaced, so the second pick posts from a tree page that already holds the
			// first.
			main = t.Submit();
		}
		// Pressing 保存 in the dialog's top; the tree's resubmit then closes the dialog with a
		// return.
		dialog.Frame("frame_top").Form().Toolbar("Toolbar1", "btnSave");
		Assert.True(Jobs.Returned(main.Form().Submit()));
		// The form is resubmitted as the dialog helper does on "SubmitForm", which writes the
		// choice into the box.
		page = page.Form().Submit();
		// Both picked values, comma-joined in the order picked.
		Assert.Equal("Z90000010001,Z90000020001", page.Form()["txtProductConfigure"]);

		var r = SavePrefab(page, a);
		Assert.True(r.Alerts.Count == 0, string.Join(" | ", r.Alerts));
		Assert.Equal("Z90000010001,Z90000020001", fx.Scalar<string>("SELECT 产品配置 FROM 产品结构_预配置表 WHERE 预配置号 = 'BMY-01'"));
		// The saved planned material cost equals the summed 26 shown on the form.
		Assert.Equal(26m, fx.Scalar<decimal>("SELECT 计划材料累计 FROM 计划成本_成本主表 WHERE 物料编号 = 'BMY-01'"));
		Assert.Equal(1.5m, fx.Scalar<decimal>("SELECT 计划制造累计 FROM 计划成本_成本主表 WHERE 物料编号 = 'BMY-01'"));
		// a made item (存货成本重置 reads 购制) with zero current costs (成本累计 adds them up)
		Assert.Equal("M", fx.Scalar<string>("SELECT 购制 FROM 物料档案_基本档案 WHERE 物料编号 = 'BMY-01'"));
		// Current added cost is saved as zero, matching the components' zero current costs.
		Assert.Equal(0m, fx.Scalar<decimal>("SELECT 当前材料增值 FROM 计划成本_成本主表 WHERE 物料编号 = 'BMY-01'"));
	}

	[Fact]
	public void Bomedit_copies_a_structure_to_another_item()
	{
		Tree("BEA");
		Item("BEN", "新产品");
		var b = fx.Login();

		// Local function: shows BEA in main1, presses 复制, opens the copy dialog and saves with the
		// given target.
		Page Copy(string to)
		{
			var entry = Jobs.OpenEntry(b, Group, Dir + "bomedit.aspx");
			var main1 = entry.Frame("frame_main1").Form();
			main1["TextBox1"] = "BEA";
			var shown = main1.Submit();
			Assert.True(Jobs.RowIndex(shown, "物料编号", "BEA") >= 0, shown.Text);
			var top = entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnCopy");
			Assert.True(top.HasScript("bomedit_main1"), string.Join("\n", top.Scripts));
			// After the toolbar hands off, resubmitting main1 answers with a script opening the
			// copy dialog.
			var opened = shown.Form().Submit();
			Assert.True(opened.HasScript("bomedit_copy_dialog.aspx"), string.Join("\n", opened.Scripts));
			var frame = opened.Get("bomedit_copy_dialog.aspx").Frame("main");
			// The dialog arrives with the source filled in; only the target is typed.
			Assert.Equal("BEA", frame.Form()["TextBox2"]);
			var f = frame.Form();
			f["TextBox1"] = to;
			var r = f.Toolbar("Toolbar1", "btnSave");
			// Save answers with a script posting the copy frame. When the target already has a
			// structure, that URL carries Event=confirm and the page is returned unsent.
			Assert.True(r.HasScript("bomedit_copy_frame"), string.Join("\n", r.Scripts) + string.Join("\n", r.Alerts));
			// a target with its own structure is asked about first
			return r.HasScript("Event=confirm") ? r : r.Form().Submit();
		}

		// BEN has no structure, so no confirmation is asked and the copy runs.
		var copied = Copy("BEN");
		Assert.True(Jobs.Returned(copied));
		// bomedit_main1 then submits the tree frame: it shows the structure copied to
		var tree = copied.Get("bomedit_left.aspx").Form().Submit();
		// The tree shows BEA's grandchild under the copied structure as well as BEN itself.
		Assert.Contains("bomedit_main1.aspx?MaterielNumber=BEAC1", tree.Html);
		Assert.Contains("MaterielNumber=BEN", tree.Html);
		// Ordered by child number, BEAC2 sorts before BEAS, so row 0 is BEAC2 with the quantity 3
		// copied from BEA.
		var rows = fx.Query("SELECT 子项编号, 构成数量 FROM 产品结构_结构文件 WHERE 父项编号 = 'BEN' ORDER BY 子项编号");
		Assert.Equal(2, rows.Rows.Count);
		Assert.Equal("BEAC2", rows.Rows[0]["子项编号"].ToString().Trim());
		Assert.Equal(3m, Convert.ToDecimal(rows.Rows[0]["构成数量"]));
		Assert.Equal("BEAS", rows.Rows[1]["子项编号"].ToString().Trim());

		// a part of the structure itself can't take it: it would contain itself; the part's own
		// structure, which the user agreed to overwrite, stays whole
		Item("BEAX", "垫片", "P");
		// Gives BEAC1 a structure of its own, so a copy to it must be confirmed first.
		Link("BEAC1", "BEAX", 6);
		var asked = Copy("BEAC1");
		Assert.True(asked.HasScript("bomedit_copy_frame.aspx?Event=confirm"), string.Join("\n", asked.Scripts));
		// Posts the confirm URL with the asked page's fields, as the browser would after the user
		// agrees.
		var confirmed = b.Post(new Uri(asked.Url, "bomedit_copy_frame.aspx?Event=confirm"), asked.Form().Fields);
		Assert.Contains("记录复制会引起循环调用，请重新检查！", confirmed.Form().Submit().Alerts);
		// The refused copy leaves BEAC1's single link and its quantity 6 as they were.
		Assert.Equal(6m, fx.Scalar<decimal>("SELECT 构成数量 FROM 产品结构_结构文件 WHERE 父项编号 = 'BEAC1' AND 子项编号 = 'BEAX'"));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 产品结构_结构文件 WHERE 父项编号 = 'BEAC1'"));
	}

	[Fact]
	public void Bomedit_starts_the_structure_of_a_parent_without_components()
	{
		Item("BNA", "新产品");
		Item("BNC1", "零件一", "P");
		Item("BNC2", "零件二", "P");
		Item("BNT", "总成");
		// BNT contains BNA, so adding BNT under BNA must close a loop.
		Link("BNT", "BNA", 1);
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "bomedit.aspx");
		var main1 = entry.Frame("frame_main1");
		// the parent box is above the grid, not under it
		Assert.Contains("TOP:30px", main1.Html);
		// BNA has no links, so the grid below starts empty apart from its input row.
		var f1 = main1.Form();
		f1["TextBox1"] = "BNA";
		var shown = f1.Submit();

		Page Add(string child, string qty)
		{
			var top = entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
			// The add button hands off to main1, whose resubmit must script main2.
			Assert.True(shown.Form().Submit().HasScript("bomedit_main2"));
			var main2 = entry.Frame("frame_main2").Form().Submit();
			// The input row's fields are text0, text1 and so on. Without text0 there is no row to
			// fill.
			Assert.True(main2.Form().Has("text0"), "no input row:\n" + main2.Text);
			var f = main2.Form();
			f["text0"] = child;
			f["text5"] = qty;
			// Presses 保存退出, then posts the input row; dates are left as served.
			top.Form().Toolbar("Toolbar2", "btnSaveExit");
			return f.Submit();
		}

		Assert.Empty(Add("BNC1", "2").Alerts);
		var r = Add("BNC2", "3");
		Assert.Empty(r.Alerts);
		// After the second save the list still shows BNC1, so the first row was kept.
		Assert.True(Jobs.RowIndex(r, "子项物料编号", "BNC1") >= 0, r.Text);
		Assert.Equal(3m, fx.Scalar<decimal>("SELECT 构成数量 FROM 产品结构_结构文件 WHERE 父项编号 = 'BNA' AND 子项编号 = 'BNC2'"));
		// its own assembly can't go into it
		Assert.Contains("增加该子项会使产品结构循环嵌套，请重新输入！", Add("BNT", "1").Alerts);
		// The refused add leaves BNA with its two children.
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 产品结构_结构文件 WHERE 父项编号 = 'BNA'"));
	}

	[Fact]
	public void Query_lists_the_structure_of_the_item_named()
	{
		Tree("BQA");
		var entry = Jobs.OpenEntry(fx.Login(), Group, Dir + "query.aspx");
		// The list frame is reassigned on each query, so each resubmit posts from the latest list.
		var below = entry.Frame("frame_below");

		Page Query(string item, string date)
		{
			var f = entry.Frame("frame_main").Form();
			f["TextBox1"] = item;
			f["TextBox2"] = date;
			var r = f.Submit();
			// Submitting the criteria answers with a script that refreshes query_below, whose
			// resubmit gives the list.
			Assert.True(r.HasScript("query_below"), string.Join("\n", r.Scripts));
			return below = below.Form().Submit();
		}

		var list = Query("BQA", "");
		Assert.True(list.HasScript("query_top"), "the list enables the top's buttons");
		var rows = list.Table("DataGridPro1_theDataGrid");
		// Matches whole cells: parent, child and quantity 2 in one row.
		Assert.Contains(rows, x => x.Contains("BQA") && x.Contains("BQAS") && x.Contains("2"));
		Assert.Contains(rows, x => x.Contains("BQAS") && x.Contains("BQAC1") && x.Contains("4"));
		// on a day before the links were valid there is nothing
		Assert.Contains("此次查询没有查出符合条件的记录项！", Query("BQA", "2000-01-01").Alerts);
	}

	[Fact]
	public void Bomedit_replaces_a_part_in_every_structure_that_uses_it()
	{
		Tree("BRA");
		Item("BRN", "新零件", "P");
		var b = fx.Login();

		Page Replace(string by)
		{
			var entry = Jobs.OpenEntry(b, Group, Dir + "bomedit.aspx");
			var main1 = entry.Frame("frame_main1").Form();
			main1["TextBox1"] = "BRAC2";
			var shown = main1.Submit();
			entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnReplace");
			var opened = shown.Form().Submit();
			Assert.True(opened.HasScript("bomedit_replace_dialog.aspx"), string.Join("\n", opened.Scripts));
			var f = opened.Get("bomedit_replace_dialog.aspx").Frame("main").Form();
			Assert.Equal("BRAC2", f["TextBox2"]);
			// Only the replacement is typed; TextBox2 arrives with the part being replaced.
			f["TextBox1"] = by;
			return f.Toolbar("Toolbar1", "btnSave");
		}

		// an unknown number, and the product itself (it holds the parts' parents), are refused
		Assert.Contains("物料编号（BRX）不存在！", Replace("BRX").Alerts);
		// BRA is an ancestor of BRAC2, so putting it under BRAS would make BRA contain itself.
		Assert.Contains("记录替换会引起循环调用，请重新检查！", Replace("BRA").Alerts);
		// BRAS already has BRAC1, so replacing its BRAC2 with BRAC1 would duplicate a child.
		Assert.Contains("BRAS已有子项BRAC1，不能替换！", Replace("BRAC1").Alerts);
		Assert.True(Jobs.Returned(Replace("BRN")));
		// BRAC2 went into BRA and BRAS: both now hold BRN, with their quantities
		var rows = fx.Query("SELECT 父项编号, 构成数量 FROM 产品结构_结构文件 WHERE 子项编号 = 'BRN' ORDER BY 父项编号");
		Assert.Equal(2, rows.Rows.Count);
		Assert.Equal(3m, Convert.ToDecimal(rows.Rows[0]["构成数量"]));
		Assert.Equal("BRAS", rows.Rows[1]["父项编号"].ToString().Trim());
		// No link to BRAC2 remains in any structure.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 产品结构_结构文件 WHERE 子项编号 = 'BRAC2'"));
	}

	[Fact]
	public void Bomedit_adds_a_child_to_a_parent()
	{
		Tree("BGA");
		Item("BGAN", "新零件", "P");
		var b = fx.Login();

		Page Add(string child, string qty)
		{
			// Each call opens bomedit afresh, so a refused add does not leave the next one with
			// stale frames.
			var entry = Jobs.OpenEntry(b, Group, Dir + "bomedit.aspx");
			var main1 = entry.Frame("frame_main1").Form();
			main1["TextBox1"] = "BGA";
			var shown = main1.Submit();
			var top = entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
			Assert.True(top.HasScript("bomedit_main1"), string.Join("\n", top.Scripts));
			var handed = shown.Form().Submit();
			Assert.True(handed.HasScript("bomedit_main2"), string.Join("\n", handed.Scripts));
			// the children of BGA and an empty row to fill in
			var main2 = entry.Frame("frame_main2").Form().Submit();
			// Before the add, BGA's existing child BGAS is listed above the empty row.
			Assert.True(Jobs.RowIndex(main2, "子项物料编号", "BGAS") >= 0, main2.Text);
			var f = main2.Form();
			f["text0"] = child;
			f["text5"] = qty;
			// text7 takes a status value; text10 and text11 take the validity window.
			f["text7"] = "A-活动";
			f["text10"] = "2001-01-01";
			f["text11"] = "2029-01-01";
			var save = top.Form().Toolbar("Toolbar2", "btnSaveExit");
			Assert.True(save.HasScript("bomedit_main2"), string.Join("\n", save.Scripts));
			// The save-exit answer scripts main2; posting the row is what stores it.
			return f.Submit();
		}

		var r = Add("BGAN", "2");
		Assert.True(r.Alerts.Count == 0, string.Join(" | ", r.Alerts));
		Assert.Equal(2m, fx.Scalar<decimal>("SELECT 构成数量 FROM 产品结构_结构文件 WHERE 父项编号 = 'BGA' AND 子项编号 = 'BGAN'"));
		Assert.True(Jobs.RowIndex(r, "子项物料编号", "BGAN") >= 0, r.Text);
		// the save submits the tree frame: it shows BGA's structure with the new child
		Assert.True(r.HasScript("bomedit_left"), string.Join("\n", r.Scripts));
		// The tree frame is resubmitted and must list the new child and the grandchild BGAC1.
		var tree = r.Get("bomedit_left.aspx").Form().Submit();
		Assert.Contains("bomedit_main1.aspx?MaterielNumber=BGAN", tree.Html);
		Assert.Contains("bomedit_main1.aspx?MaterielNumber=BGAC1", tree.Html);
		// a node shows its material in frame_main1, and its children below
		var node = tree.Get("bomedit_main1.aspx?MaterielNumber=BGAS");
		Assert.True(node.HasScript("bomedit_main2"), string.Join("\n", node.Scripts));
		var below = r.Form().Submit();
		Assert.True(Jobs.RowIndex(below, "子项物料编号", "BGAC1") >= 0, below.Text);
		// The list now belongs to BGAS: it has BGAC1 and lacks BGAN, which was added only under
		// BGA.
		Assert.True(Jobs.RowIndex(below, "子项物料编号", "BGAN") < 0, below.Text);

		// a child the parent already has, and a child that contains the parent, are refused
		Assert.Contains("该子项已经存在，不能重复增加！", Add("BGAS", "1").Alerts);
		// BGAM holds BGA, so adding BGAM under BGA would close a loop.
		Item("BGAM", "总成");
		Link("BGAM", "BGA", 1);
		Assert.Contains("增加该子项会使产品结构循环嵌套，请重新输入！", Add("BGAM", "1").Alerts);
		// The refusal stores nothing.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 产品结构_结构文件 WHERE 父项编号 = 'BGA' AND 子项编号 = 'BGAM'"));
	}

	[Fact]
	public void Bomedit_deletes_the_chosen_child_then_clears_the_rest()
	{
		Tree("BHA");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "bomedit.aspx");
		var main1 = entry.Frame("frame_main1").Form();
		main1["TextBox1"] = "BHA";
		var shown = main1.Submit();
		var main2 = entry.Frame("frame_main2").Form().Submit();

		// 搜索 keeps the children with the text in a cell
		var search = entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnSearch");
		// The search button opens a dialog, whose OK returns and hands off to main2.
		Assert.True(search.HasScript("search_dialog.aspx"), string.Join("\n", search.Scripts));
		var sf = search.Get("search_dialog.aspx").Frame("frame_dialog").Form();
		sf["txtSearch"] = "零件二";
		Assert.True(Jobs.Returned(sf.Toolbar("Toolbar1", "btnOK")));
		var all = search.Form().Submit();
		Assert.True(all.HasScript("bomedit_main2"));
		// Only BHAC2 (named 零件二) has the text in a cell; BHAS drops out.
		var found = main2.Form().Submit();
		var visible = found.Table("DataGridPro1_theDataGrid");
		Assert.Contains(visible, x => x.Contains("BHAC2"));
		Assert.DoesNotContain(visible, x => x.Contains("BHAS"));
		// 全部 shows them all again
		Assert.True(all.Form().Toolbar("Toolbar1", "btnSearch").HasScript("bomedit_main2"));
		// Pressing the button a second time shows all children again before a row is chosen.
		main2 = found.Form().Submit();

		// The row index in the grid is posted as the clicked row, with neither Ctrl nor Shift, to
		// select BHAS.
		int row = Jobs.RowIndex(main2, "子项物料编号", "BHAS");
		Assert.True(row >= 0, main2.Text);
		var g = main2.Form();
		g["DataGridPro1_iMouseClickedRowIndex"] = row.ToString();
		g["DataGridPro1_bCtrl"] = "false";
		g["DataGridPro1_bShift"] = "false";
		main2 = g.Submit();

		Page Delete(string button, Page list)
		{
			var top = entry.Frame("frame_top");
			var r = top.Form().Toolbar("Toolbar1", button);
			// The event name is the button name without its "btn" prefix: "btnDeletePart" gives
			// Event=DeletePart.
			var url = "bomedit_top.aspx?Event=" + button.Substring(3);
			Assert.True(r.HasScript(url), string.Join("\n", r.Scripts));
			// Posts the top's fields to that event URL, as the button's script would.
			b.Post(new Uri(r.Url, url), r.Form().Fields);
			var handed = shown.Form().Submit();
			Assert.True(handed.HasScript("bomedit_main2"), string.Join("\n", handed.Scripts) + string.Join("\n", handed.Alerts));
			// The list is resubmitted to show the structure after the delete.
			return list.Form().Submit();
		}

		main2 = Delete("btnDeletePart", main2);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 产品结构_结构文件 WHERE 父项编号 = 'BHA' AND 子项编号 = 'BHAS'"));
		// Only the chosen link is gone; BHA keeps BHAC2.
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 产品结构_结构文件 WHERE 父项编号 = 'BHA'"));
		Assert.True(Jobs.RowIndex(main2, "子项物料编号", "BHAS") < 0, main2.Text);

		Delete("btnDelete", main2);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 产品结构_结构文件 WHERE 父项编号 = 'BHA'"));
		// 删除 clears every link under BHA, while BHAS's own two links stay.
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 产品结构_结构文件 WHERE 父项编号 = 'BHAS'"));
	}

	[Fact]
	public void Bomedit_changes_the_quantity_of_a_chosen_child()
	{
		Tree("BJA");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "bomedit.aspx");
		var main1 = entry.Frame("frame_main1").Form();
		main1["TextBox1"] = "BJA";
		var shown = main1.Submit();
		var main2 = entry.Frame("frame_main2").Form().Submit();
		var g = main2.Form();
		// Selects BJAS's row by posting its grid index as the clicked row.
		g["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(main2, "子项物料编号", "BJAS").ToString();
		g["DataGridPro1_bCtrl"] = "false";
		g["DataGridPro1_bShift"] = "false";
		main2 = g.Submit();

		var top = entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnEdit");
		Assert.True(shown.Form().Submit().HasScript("bomedit_main2"));
		var f = main2.Form().Submit().Form();
		// The edit form arrives with the current quantity, 2 from the tree.
		Assert.Equal(2m, decimal.Parse(f["text5"]));
		f["text5"] = "5";
		Assert.True(top.Form().Toolbar("Toolbar2", "btnSaveExit").HasScript("bomedit_main2"));
		var r = f.Submit();
		Assert.True(r.Alerts.Count == 0, string.Join(" | ", r.Alerts));
		Assert.Equal(5m, fx.Scalar<decimal>("SELECT 构成数量 FROM 产品结构_结构文件 WHERE 父项编号 = 'BJA' AND 子项编号 = 'BJAS'"));
		// The unchosen child keeps its quantity 3.
		Assert.Equal(3m, fx.Scalar<decimal>("SELECT 构成数量 FROM 产品结构_结构文件 WHERE 父项编号 = 'BJA' AND 子项编号 = 'BJAC2'"));
	}

	[Fact]
	public void Bomedit_record_query_opens_its_dialog_where_there_is_no_showModalDialog()
	{
		// 记录查询 registers its window.showModalDialog in the click: the Chromium fallback must come before it
		var top = Jobs.OpenEntry(fx.Login(), Group, Dir + "bomedit.aspx").Frame("frame_top").Form().Toolbar("Toolbar1", "btnRecordQuery");
		// The fallback that defines window.showModalDialog must appear earlier in the page than
		// the call, or the call would run before a fallback existed where the browser has none.
		int call = top.Html.IndexOf("window.showModalDialog(\"bomedit_recordquery.aspx\"", StringComparison.Ordinal);
		int fallback = top.Html.IndexOf("window.showModalDialog=function", StringComparison.Ordinal);
		Assert.True(call >= 0 && fallback >= 0 && fallback < call, top.Html);
		// The dialog the call names must answer with status 200 and contain the text 事件描述.
		var log = top.Get("bomedit_recordquery.aspx").Frame("frame_dialog");
		Assert.True(log.Status == 200 && log.Text.Contains("事件描述"), log.Text);
	}
}
