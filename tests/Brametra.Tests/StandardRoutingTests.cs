/*
 * Drives the routing pages under ProductData/StandardRouting through a scripted browser and checks
 * what they write to the database. Each test first seeds its own items, operation names, tools and
 * work centres with SQL through the shared fixture, then logs in. It replays the chain of frame
 * posts the pages trigger by script: a toolbar post on one frame answers with a script naming
 * another frame, and the test submits that frame's form next. OpenRouting, StartAdd, StartEdit and
 * AddOperation hold these chains for the maintenance page, and the Routing object carries each
 * frame's latest page between them. Results are checked through alerts, scripts, page text and
 * table rows.
 */
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// ProductData/StandardRouting (工艺路线): maintaining an item's routing, querying and checking routings.
/// Items and operation names are written through SqlClient (their pages belong to other modules).
/// </summary>
[Collection("brametra")]
public class StandardRoutingTests
{
	/// <summary>
	/// The fixture is shared by every test in the "brametra" collection, so all of them see one
	/// database; tests delete and re-insert their own keys instead of relying on an empty one.
	/// </summary>
	readonly BrametraFixture fx;
	public StandardRoutingTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Group is the menu group passed to Jobs.Open and Jobs.OpenEntry, and Dir prefixes every page
	/// path of this module.
	/// </summary>
	const string Group = "工艺路线";
	const string Dir = "ProductData/StandardRouting/";

	/// <summary>A made item (购制 M) without routing, and the operation names the routing grid offers.</summary>
	void SeedItem(string no, string make = "M")
	{
		// Routing rows go before the item row, so each run starts with an item that has no
		// operations and leftovers cannot change the counts that Operations returns.
		fx.Execute("DELETE FROM 工艺路线_工艺文件 WHERE 物料编号 = @n", ("@n", no));
		fx.Execute("DELETE FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", no));
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 购制) VALUES (@n, N'工艺测试件', '', @m)", ("@n", no), ("@m", make));
		// Only 车削 is looked up, and both names are inserted together when it is missing.
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 工艺路线_工序名称 WHERE 工序名称 = N'车削'") == 0)
		{
			fx.Execute("INSERT INTO 工艺路线_工序名称 (工序名称, 工序分类) VALUES (N'车削', 'M')");
			fx.Execute("INSERT INTO 工艺路线_工序名称 (工序名称, 工序分类) VALUES (N'铣削', 'M')");
		}
	}

	/// <summary>
	/// Counts the routing rows of one item; tests use it to see whether a save or a delete reached
	/// the table.
	/// </summary>
	int Operations(string item) => fx.Scalar<int>("SELECT COUNT(*) FROM 工艺路线_工艺文件 WHERE 物料编号 = @n", ("@n", item));

	/// <summary>
	/// Posts the form's fields to a URL resolved against the page's address rather than the form's
	/// own action, so a test can add the query strings the page's script would add, such as
	/// entered=1 or Del111=OK.
	/// </summary>
	static Page PostTo(Form f, string url) => f.Page.Browser.Post(new Uri(f.Page.Url, url), f.Fields);

	/// <summary>工艺路线维护 from the menu, its frames loaded, an item chosen in frame_c (typed, then
	/// Enter); frame_c then submits frame_d, which lists the item's operations.</summary>
	class Routing { public Page A, C, D, E, F, G; }

	Routing OpenRouting(Browser b, string item)
	{
		var entry = Jobs.OpenEntry(b, Group, Dir + "techedit.aspx");
		var r = new Routing { A = entry.Frame("frame_a"), C = entry.Frame("frame_c"), D = entry.Frame("frame_d"), E = entry.Frame("frame_e"), F = entry.Frame("frame_f"), G = entry.Frame("frame_g") };
		Assert.Equal(200, r.A.Status);
		// Typing the item number and pressing Enter is replayed as a post of frame_c with
		// entered=1.
		var f = r.C.Form();
		f["txtMaterielNumber"] = item;
		r.C = PostTo(f, "techedit_c.aspx?entered=1");
		Assert.Equal(200, r.C.Status);
		// frame_d is reloaded only when frame_c's answer scripts techedit_d; otherwise D keeps the
		// page that came with the frameset.
		if (r.C.HasScript("techedit_d"))
			r.D = r.D.Form().Submit();
		return r;
	}

	/// <summary>增加 on frame_a: frame_c then makes frame_d show the input row and frame_e the tool rows.</summary>
	static void StartAdd(Routing t)
	{
		// The add button on frame_a must answer with a script for techedit_c before frame_c is
		// submitted; its scripts are the failure message.
		var r = t.A.Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(r.HasScript("techedit_c"), string.Join("\n", r.Scripts));
		// The order follows the page's own script chain: c, then d (input row), then e (tool
		// rows), and frame_a last so later toolbar posts start from its current page.
		t.C = t.C.Form().Submit();
		Assert.True(t.C.HasScript("techedit_d") && t.C.HasScript("techedit_e"), t.C.Html);
		t.D = t.D.Form().Submit();
		Assert.True(t.D.Html.Contains("name=\"yyy0\""), t.D.Text + string.Join("\n", t.D.Scripts));
		t.E = t.E.Form().Submit();
		t.A = t.A.Form().Submit();
	}

	/// <summary>The input row filled and 保存退出: frame_d saves the operation, then submits frame_e,
	/// which saves the tool.</summary>
	Page AddOperation(Routing t, string opNo, string people, string tool = null)
	{
		StartAdd(t);
		// The form is read before the save toolbar post and submitted after it, because the
		// btnSaveExit post on frame_a is what makes frame_d's submission a save.
		var f = t.D.Form();
		f["yyy0"] = opNo;
		f.Select("yyy2", "车削");
		f["yyy5"] = "RTC";
		f["yyy7"] = people;
		f["yyy8"] = "0.5";
		f["yyy9"] = "1.5";
		var s = t.A.Form().Toolbar("Toolbar2", "btnSaveExit");
		Assert.True(s.HasScript("techedit_d"), string.Join("\n", s.Scripts));
		var saved = f.Submit();
		// Tool row 1 is filled only when a tool is given; without one, frame_e is left unposted.
		if (tool != null)
		{
			Assert.True(saved.HasScript("techedit_e"), saved.Text);
			var fe = t.E.Form();
			fe["eee00"] = "1";
			fe["eee01"] = tool;
			var te = fe.Submit();
			// An alert from frame_e fails the test with the alert texts joined by " | ".
			Assert.True(te.Alerts.Count == 0, string.Join(" | ", te.Alerts));
		}
		// frame_a is reposted so the next StartAdd begins from a fresh toolbar; the frame_d answer
		// is returned so callers can check its alerts.
		t.A = t.A.Form().Submit();
		return saved;
	}

	[Fact]
	public void Routing_maintenance_adds_operations_to_an_item()
	{
		SeedItem("RT-100");
		// Tool RTT-1 is inserted only when absent, so reruns do not duplicate it.
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 工艺路线_工具编号 WHERE 工具编号 = 'RTT-1'") == 0)
			fx.Execute("INSERT INTO 工艺路线_工具编号 (工具编号, 工具名称, 工具规格) VALUES ('RTT-1', N'车刀', '25x25')");
		var b = fx.Login();
		var t = OpenRouting(b, "RT-100");
		// The item has no routing yet, and frame_c's answer carries the 是否增加工艺 prompt.
		Assert.True(t.C.HasScript("是否增加工艺"), t.C.Html);

		var saved = AddOperation(t, "10", "2", "RTT-1");
		Assert.True(saved.Alerts.Count == 0, string.Join(" | ", saved.Alerts));
		AddOperation(t, "20", "1");
		Assert.Equal(2, Operations("RT-100"));
		// The tool row points at its operation through 相关工序 = 自动编号, so this join finds the tool
		// saved with operation 10.
		Assert.Equal("RTT-1", fx.Scalar<string>("SELECT t.工具编号 FROM 工艺路线_工序工具 t, 工艺路线_工艺文件 p WHERE p.自动编号 = t.相关工序 AND p.物料编号 = 'RT-100' AND p.工序号 = 10").Trim());
		// ORDER BY 工序号 makes Rows[0] operation 10, whose work centre and 单件工时 came from yyy5 and
		// yyy9.
		var row = fx.Query("SELECT 工序号, 工作中心编号, 配备人数, 单件工时 FROM 工艺路线_工艺文件 WHERE 物料编号 = 'RT-100' ORDER BY 工序号").Rows[0];
		Assert.Equal("RTC", row["工作中心编号"].ToString().Trim());
		Assert.Equal(1.5m, Convert.ToDecimal(row["单件工时"]));
	}

	[Fact]
	public void Routing_maintenance_rejects_a_bought_item_and_a_bad_operation_number()
	{
		SeedItem("RT-200", "P");
		SeedItem("RT-201");
		var b = fx.Login();
		Assert.True(OpenRouting(b, "RT-200").C.HasScript("不是自制件"));

		// "1x" holds a letter, so the page alerts instead of saving, and the zero count confirms
		// no row was written.
		var r = AddOperation(OpenRouting(b, "RT-201"), "1x", "2");
		Assert.Contains("输入的工序号类型(不在0-9范围)有误，请重新输入！", r.Alerts);
		Assert.Equal(0, Operations("RT-201"));
	}

	void SeedRouting(string item, string type)
	{
		SeedItem(item);
		// Writes one operation 10 of the given type; 自动编号 is left to the database, and tests that
		// need it read it back.
		fx.Execute("INSERT INTO 工艺路线_工艺文件 (物料编号, 工序号, 工序类型, 工序名称, 工作中心编号, 单件工时) VALUES (@n, 10, @t, N'车削', 'RTC', 1)", ("@n", item), ("@t", type));
	}

	[Fact]
	public void Routing_maintenance_clears_a_routing_after_confirmation()
	{
		SeedRouting("RT-300", "M");
		var b = fx.Login();
		var t = OpenRouting(b, "RT-300");
		// Delete on frame_a only scripts frame_c; the confirmation comes from frame_c's answer,
		// whose OK path posts Del111=OK.
		var r = t.A.Form().Toolbar("Toolbar1", "btnDelete");
		Assert.True(r.HasScript("techedit_c"), string.Join("\n", r.Scripts));
		var c = t.C.Form().Submit();
		Assert.True(c.HasScript("techedit_c.aspx?Del111=OK"), string.Join("\n", c.Scripts));
		// Nothing is removed before the confirmation is posted.
		Assert.Equal(1, Operations("RT-300"));
		// PostTo replays the OK answer to the confirmation, and only then are the rows gone.
		c = PostTo(c.Form(), "techedit_c.aspx?Del111=OK");
		Assert.Equal(0, Operations("RT-300"));

		// a new operation, then frame_c posted again (its action still carries Del111): nothing more is deleted
		fx.Execute("INSERT INTO 工艺路线_工艺文件 (物料编号, 工序号, 工序类型, 工序名称) VALUES ('RT-300', 20, 'M', N'铣削')");
		c.Form().Submit();
		Assert.Equal(1, Operations("RT-300"));
	}

	[Fact]
	public void Work_report_lists_the_operations_of_a_range_of_work_centres()
	{
		// Work centres are inserted only when missing, all in department '01'.
		foreach (var (wc, name) in new[] { ("RTW1", "车床组"), ("RTW2", "铣床组"), ("RTW9", "装配组") })
			if (fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_工作中心 WHERE 工作中心编号 = @w", ("@w", wc)) == 0)
				fx.Execute("INSERT INTO 基础信息_工作中心 (工作中心编号, 工作中心名称, 所属部门) VALUES (@w, @n, '01')", ("@w", wc), ("@n", name));
		SeedItem("RTW-1");
		SeedItem("RTW-2");
		var op = Guid.NewGuid();
		// The operation gets its own Guid so the tool row below can reference it through 相关工序.
		fx.Execute("INSERT INTO 工艺路线_工艺文件 (自动编号, 物料编号, 工序号, 工序类型, 工序名称, 工作中心编号) VALUES (@g, 'RTW-1', 10, 'M', N'车削', 'RTW1')", ("@g", op));
		fx.Execute("INSERT INTO 工艺路线_工序工具 (工具编号, 相关工序, 顺序编号) VALUES ('T-07', @g, 1)", ("@g", op));
		fx.Execute("INSERT INTO 工艺路线_工艺文件 (物料编号, 工序号, 工序类型, 工序名称, 工作中心编号) VALUES ('RTW-2', 10, 'M', N'铣削', 'RTW2')");
		// RTW9 lies outside the RTW1 to RTW2 range, so its 装配 operation must not show in the
		// report.
		fx.Execute("INSERT INTO 工艺路线_工艺文件 (物料编号, 工序号, 工序类型, 工序名称, 工作中心编号) VALUES ('RTW-2', 20, 'M', N'装配', 'RTW9')");
		var b = fx.Login();
		var j = Jobs.Open(b, Group, Dir + "workreport.aspx");
		var f = j.Entry.Frame("frame_middle").Form();

		// no range chosen yet
		Assert.Contains("请您先选择查询范围！", j.Top.Form().Toolbar("Toolbar1", "btnPrint").Alerts);

		// Ticking RadioButton1 and posting back returns the page whose form has the work-centre
		// range boxes used below.
		f.Check("RadioButton1");
		f = f.PostBack("RadioButton1").Form();
		f["txtWFrom"] = "RTW1";
		f["txtWTo"] = "RTW2";
		// The query toolbar post's answer is not kept; the middle frame's submission carries the
		// range.
		j.Top.Form().Toolbar("Toolbar1", "btnQuery");
		var m = f.Submit();
		Assert.True(m.HasScript("workreport_main"), m.Text + string.Join("\n", m.Scripts));
		// The main frame is submitted again to load the list the middle frame asked for.
		var main = j.Main.Form().Submit();
		Assert.True(RowIndexOf(main, "RTW-1") >= 0, main.Text);
		Assert.Contains("T-07", main.Text);
		Assert.Contains("RTW-2", main.Text);
		Assert.DoesNotContain("装配", main.Text);
	}

	[Fact]
	public void Work_report_filters_on_either_of_two_work_centres_or_materials()
	{
		foreach (var (wc, name) in new[] { ("RTF1", "车床组"), ("RTF2", "铣床组"), ("RTF3", "装配组") })
			if (fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_工作中心 WHERE 工作中心编号 = @w", ("@w", wc)) == 0)
				fx.Execute("INSERT INTO 基础信息_工作中心 (工作中心编号, 工作中心名称, 所属部门) VALUES (@w, @n, '01')", ("@w", wc), ("@n", name));
		foreach (var n in new[] { "1", "2", "3" })
		{
			SeedItem("RTF-" + n);
			fx.Execute("INSERT INTO 工艺路线_工艺文件 (物料编号, 工序号, 工序类型, 工序名称, 工作中心编号) VALUES (@i, 10, 'M', N'车削', @w)", ("@i", "RTF-" + n), ("@w", "RTF" + n));
		}
		var j = Jobs.Open(fx.Login(), Group, Dir + "workreport.aspx");
		var middle = j.Entry.Frame("frame_middle").Form();
		// Each tuple holds the radio button, the range boxes, the filter dialog, the filtered
		// column, the range ends, and the three values expected in the other column; ranging over
		// work centres lists items, ranging over items lists work centres.
		foreach (var (radio, from, to, dialog, field, a, b, rows) in new[] {
			("RadioButton1", "txtWFrom", "txtWTo", "workreport_filter_dialog.aspx", "工作中心编号", "RTF1", "RTF3", new[] { "RTF-1", "RTF-2", "RTF-3" }),
			("RadioButton2", "txtMFrom", "txtMTo", "workreport_filter1_dialog.aspx", "物料编号", "RTF-1", "RTF-3", new[] { "RTF1", "RTF2", "RTF3" }) })
		{
			middle.Check(radio);
			middle = middle.PostBack(radio).Form();
			middle[from] = a;
			middle[to] = b;
			j.Top.Form().Toolbar("Toolbar1", "btnQuery");
			// middle is replaced by the reloaded form, so the next pass ticks its radio on the
			// current page.
			middle = middle.Submit().Form();
			Assert.Contains(rows[1], j.Main.Form().Submit().Text);

			// 筛选 on the first or the last of the range: the middle one drops out
			Jobs.FilterIn(Jobs.OpenDialog(j.Top, "btnFilter", dialog), (null, field, "=", a), ("或者", field, "=", b));
			var top = j.Top.Form().Submit();
			// After filtering, the top frame must script workreport_middle; the middle and main
			// frames are then resubmitted in that order.
			Assert.True(top.HasScript("workreport_middle"), top.Text + string.Join("\n", top.Scripts));
			middle = middle.Submit().Form();
			var main = j.Main.Form().Submit();
			Assert.Equal(200, main.Status);
			Assert.Contains(rows[0], main.Text);
			Assert.Contains(rows[2], main.Text);
			Assert.DoesNotContain(rows[1], main.Text);
		}
	}

	/// <summary>
	/// Index of the grid row whose 物料编号 equals item; a negative value means it is missing.
	/// </summary>
	static int RowIndexOf(Page grid, string item) => Jobs.RowIndex(grid, "物料编号", item);

	[Fact]
	public void Routing_maintenance_edits_a_chosen_operation()
	{
		SeedRouting("RT-400", "M");
		var b = fx.Login();
		var t = OpenRouting(b, "RT-400");
		Page a = t.A, c = t.C, d = t.D;
		// SeedRouting wrote operation 10, so its row index is looked up in frame_d's grid.
		int row = Jobs.RowIndex(d, "工序号", "10");
		Assert.True(row >= 0, d.Text);
		var f = d.Form();
		// Replays a plain click on that grid row: the clicked index, with neither Ctrl nor Shift
		// held.
		f["DataGridPro1_iMouseClickedRowIndex"] = row.ToString();
		f["DataGridPro1_bCtrl"] = "false";
		f["DataGridPro1_bShift"] = "false";
		// The click answers with a script for techedit_c; frames c and a are resubmitted so they
		// pick up the chosen row.
		d = f.Submit();
		Assert.True(d.HasScript("techedit_c"), d.Text);
		c = c.Form().Submit();
		a = a.Form().Submit();

		var r = a.Form().Toolbar("Toolbar1", "btnEdit");
		Assert.True(r.HasScript("techedit_c"), string.Join("\n", r.Scripts));
		c = c.Form().Submit();
		Assert.True(c.HasScript("techedit_d"), c.Text + string.Join("\n", c.Scripts));
		d = d.Form().Submit();
		// The edit row uses xxx names where the add row uses yyy; xxx7 holds 配备人数, as the final
		// query shows.
		Assert.True(d.Html.Contains("name=\"xxx7\""), d.Text + string.Join("\n", d.Scripts));
		a = a.Form().Submit();
		f = d.Form();
		f["xxx7"] = "5";
		Assert.True(a.Form().Toolbar("Toolbar2", "btnSaveExit").HasScript("techedit_d"));
		var saved = f.Submit();
		Assert.True(saved.Alerts.Count == 0, string.Join(" | ", saved.Alerts));
		Assert.Equal(5, fx.Scalar<int>("SELECT 配备人数 FROM 工艺路线_工艺文件 WHERE 物料编号 = 'RT-400' AND 工序号 = 10"));
	}

	/// <summary>The row of operation 10 chosen in frame_d, then 修改: frame_c makes frame_d show the
	/// input row and frames e, f and g the tool, gauge and die rows of the operation.</summary>
	static void StartEdit(Routing t)
	{
		var f = t.D.Form();
		// Operation 10 is the row SeedRouting writes, which callers rely on.
		f["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(t.D, "工序号", "10").ToString();
		f["DataGridPro1_bCtrl"] = "false";
		f["DataGridPro1_bShift"] = "false";
		t.D = f.Submit();
		t.C = t.C.Form().Submit();
		t.A = t.A.Form().Submit();
		Assert.True(t.A.Form().Toolbar("Toolbar1", "btnEdit").HasScript("techedit_c"));
		// After the edit post, frames c, d, e, f and g are reloaded in the order frame_c's script
		// chain names them, then a.
		t.C = t.C.Form().Submit();
		t.D = t.D.Form().Submit();
		t.E = t.E.Form().Submit();
		t.F = t.F.Form().Submit();
		t.G = t.G.Form().Submit();
		t.A = t.A.Form().Submit();
	}

	[Fact]
	public void Routing_edit_keeps_the_tools_gauges_and_dies_of_the_operation()
	{
		// Delete then insert, so each tool, gauge and die id exists exactly once.
		fx.Execute("DELETE FROM 工艺路线_工具编号 WHERE 工具编号 = 'RTE-T'");
		fx.Execute("DELETE FROM 工艺路线_量具编号 WHERE 量具编号 = 'RTE-G'");
		fx.Execute("DELETE FROM 工艺路线_模具编号 WHERE 模具编号 = 'RTE-D'");
		fx.Execute("INSERT INTO 工艺路线_工具编号 (工具编号, 工具名称, 工具规格) VALUES ('RTE-T', N'车刀', '')");
		fx.Execute("INSERT INTO 工艺路线_量具编号 (量具编号, 量具名称, 量具规格) VALUES ('RTE-G', N'卡规', '')");
		fx.Execute("INSERT INTO 工艺路线_模具编号 (模具编号, 模具名称, 模具规格) VALUES ('RTE-D', N'冲模', '')");
		SeedRouting("RTE-1", "M");
		SeedRouting("RTE-2", "M");
		// The item has a single operation, so Scalar reads its 自动编号 for the links below.
		var op = fx.Scalar<Guid>("SELECT 自动编号 FROM 工艺路线_工艺文件 WHERE 物料编号 = 'RTE-1'");
		fx.Execute("INSERT INTO 工艺路线_工序工具 (工具编号, 相关工序, 顺序编号) VALUES ('RTE-T', @g, 1)", ("@g", op));
		fx.Execute("INSERT INTO 工艺路线_工序量具 (量具编号, 相关工序, 顺序编号) VALUES ('RTE-G', @g, 1)", ("@g", op));
		fx.Execute("INSERT INTO 工艺路线_工序模具 (模具编号, 相关工序, 顺序编号) VALUES ('RTE-D', @g, 1)", ("@g", op));

		// one user edits operation 10 of RTE-1, another opens operation 10 of RTE-2, which has none
		var t = OpenRouting(fx.Login(), "RTE-1");
		StartEdit(t);
		// The first die box showing RTE-D proves StartEdit loaded the operation's existing rows.
		Assert.Equal("RTE-D", t.G.Form()["ggg01"]);
		// A second login opens an edit on RTE-2 between the load and the save of RTE-1; the counts
		// at the end show RTE-1 still keeps one tool, one gauge and one die.
		StartEdit(OpenRouting(fx.Login(), "RTE-2"));

		// 保存退出: frame_d saves the operation, then e, f and g their rows, each submitting the next
		var f = t.D.Form();
		f["xxx7"] = "3";
		Assert.True(t.A.Form().Toolbar("Toolbar2", "btnSaveExit").HasScript("techedit_d"));
		Assert.True(f.Submit().HasScript("techedit_e"));
		Assert.True(t.E.Form().Submit().HasScript("techedit_f"));
		Assert.True(t.F.Form().Submit().HasScript("techedit_g"));
		t.G.Form().Submit();
		Assert.Equal(3, fx.Scalar<int>("SELECT 配备人数 FROM 工艺路线_工艺文件 WHERE 物料编号 = 'RTE-1'"));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 工艺路线_工序工具 WHERE 相关工序 = @g", ("@g", op)));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 工艺路线_工序量具 WHERE 相关工序 = @g", ("@g", op)));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 工艺路线_工序模具 WHERE 相关工序 = @g", ("@g", op)));
	}

	[Fact]
	public void Matrix_dialog_puts_the_chosen_options_into_a_new_operation()
	{
		SeedItem("RTM-1");
		// The design record marks RTM-1 as a matrix parent in series '91', which makes the input
		// row offer matrix().
		fx.Execute("DELETE FROM 物料档案_设计档案 WHERE 物料编号 = 'RTM-1'");
		fx.Execute("INSERT INTO 物料档案_设计档案 (物料编号, 矩阵父项, 产品系列) VALUES ('RTM-1', 1, '91')");
		// options coded as the feature pages code them, by parameter 234; the rows go again at the end
		string rule = fx.Scalar<string>("SELECT 设置值 FROM 系统数据_参数规则 WHERE 参数编号 = 234").Trim();
		// Digits 1 and 2 of the rule give the code widths: if rule[1] is '2', "1".PadLeft(2,'0')
		// is "01" and the feature is "9101"; if rule[2] is also '2', red is "910101". The rule
		// needs at least three characters.
		string feature = "91" + "1".PadLeft(rule[1] - '0', '0');
		red = feature + "1".PadLeft(rule[2] - '0', '0');
		// Series, feature and two options are inserted only when missing.
		foreach (var (no, name) in new[] { ("91", "箱体系列"), (feature, "颜色"), (red, "红色"), (feature + "2".PadLeft(rule[2] - '0', '0'), "蓝色") })
			if (fx.Scalar<int>("SELECT COUNT(*) FROM 特征选项_选项编号 WHERE 选项编号 = @n", ("@n", no)) == 0)
				fx.Execute("INSERT INTO 特征选项_选项编号 (选项编号, 选项名称) VALUES (@n, @m)", ("@n", no), ("@m", name));
		// The finally block removes every option starting with 91 even when an assertion fails.
		try { ChooseMatrixOption(); }
		finally { fx.Execute("DELETE FROM 特征选项_选项编号 WHERE 选项编号 LIKE '91%'"); }
	}

	/// <summary>
	/// Set by the matrix test before ChooseMatrixOption runs; xUnit builds a new instance per test,
	/// so no other test sees it.
	/// </summary>
	string red;

	void ChooseMatrixOption()
	{
		var b = fx.Login();
		var t = OpenRouting(b, "RTM-1");
		StartAdd(t);
		// matrix() in frame_d's markup is the cell that opens the option dialog.
		Assert.Contains("matrix()", t.D.Html);

		// the 选择选项 cell's matrix() opens matrix_dialog: the options of the item's series, 保存
		var m = t.D.Get("matrix_dialog.aspx").Frame("frame_dialog");
		var top = m.Frame("frame_top");
		var main = m.Frame("frame_main");
		// Finds the tree node whose text is red's code followed by 红色 and captures the value of
		// the nearest following TreeView1_chk box; Singleline lets the lazy match cross line
		// breaks.
		var leaf = System.Text.RegularExpressions.Regex.Match(main.Html, "text=\"" + red + " 红色\".*?name=\"TreeView1_chk\" value=\"([0-9.]+)\"", System.Text.RegularExpressions.RegexOptions.Singleline);
		Assert.True(leaf.Success, main.Text);
		// The save button on the dialog's top frame must script matrix_main before the main frame
		// is posted.
		Assert.True(top.Form().Toolbar("Toolbar1", "btnSave").HasScript("matrix_main"));
		var f = main.Form();
		// The value picks the one checkbox that belongs to the red node among the boxes sharing
		// that name.
		f.Check("TreeView1_chk", true, leaf.Groups[1].Value);
		Assert.True(Jobs.Returned(f.Submit()));

		// the dialog returned: frame_d shows the options in 产品配制 and saves them with the operation
		t.D = t.D.Form().Submit();
		f = t.D.Form();
		Assert.Equal("红色", f["yyy14"]);
		f["yyy0"] = "10";
		f.Select("yyy2", "车削");
		t.A.Form().Toolbar("Toolbar2", "btnSaveExit");
		Assert.True(f.Submit().Alerts.Count == 0);
		Assert.Equal("红色", fx.Scalar<string>("SELECT 产品配制 FROM 工艺路线_工艺文件 WHERE 物料编号 = 'RTM-1'").Trim());
	}

	[Fact]
	public void Routing_copy_gives_another_made_item_the_same_operations()
	{
		SeedRouting("RT-700", "M");
		// A second operation lets the copy be checked by count: two rows expected on the target.
		fx.Execute("INSERT INTO 工艺路线_工艺文件 (物料编号, 工序号, 工序类型, 工序名称) VALUES ('RT-700', 20, 'M', N'铣削')");
		SeedItem("RT-701");
		SeedItem("RT-702", "P");
		var b = fx.Login();
		var t = OpenRouting(b, "RT-700");
		t.A.Form().Toolbar("Toolbar1", "btnCopy");
		var c = t.C.Form().Submit();
		Assert.True(c.HasScript("techedit_copy_dialog.aspx"), string.Join("\n", c.Scripts));
		var copy = c.Get("techedit_copy_dialog.aspx").Frame("main");
		// The copy dialog opens with the source item already in TextBox2.
		Assert.Equal("RT-700", copy.Form()["TextBox2"]);

		var f = copy.Form();
		f["TextBox1"] = "RT-702";
		// A bought target is refused with an alert, and nothing is copied.
		Assert.Contains("您所添入的物料编号的物料不是自制件！", f.Toolbar("Toolbar1", "btnSave").Alerts);

		// The form is read again from the dialog page, so the rejected entry does not carry over.
		f = copy.Form();
		f["TextBox1"] = "RT-701";
		var r = f.Toolbar("Toolbar1", "btnSave");
		// Saving scripts techedit_copy_frame, and submitting that page's form is what performs the
		// copy.
		Assert.True(r.HasScript("techedit_copy_frame"), string.Join("\n", r.Scripts));
		r.Form().Submit();
		Assert.Equal(2, Operations("RT-701"));
	}

	[Fact]
	public void Routing_query_lists_the_routings_of_a_range_of_items()
	{
		SeedRouting("RTQ-1", "M");
		SeedRouting("RTQ-2", "S");
		// RTQ-9 lies outside the RTQ-1 to RTQ-2 range typed below.
		SeedRouting("RTQ-9", "M");
		var b = fx.Login();
		var j = Jobs.Open(b, Group, Dir + "techquery.aspx");
		var middle = j.Entry.Frame("frame_middle");
		var r = j.Top.Form().Toolbar("Toolbar1", "btnQuery");
		Assert.True(r.HasScript("techquery_middle"), string.Join("\n", r.Scripts));
		var f = middle.Form();
		f["txtFrom"] = "RTQ-1";
		f["txtTo"] = "RTQ-2";
		var m = f.Submit();
		Assert.True(m.HasScript("techquery_main"), m.Text + string.Join("\n", m.Scripts));
		var main = j.Main.Form().Submit();
		Assert.Contains("RTQ-1", main.Text);
		Assert.Contains("RTQ-2", main.Text);
		Assert.DoesNotContain("RTQ-9", main.Text);
	}

	[Fact]
	public void Operation_category_dialog_sets_the_categories_of_the_query()
	{
		var b = fx.Login();
		var j = Jobs.Open(b, Group, Dir + "techquery.aspx");
		var middle = j.Entry.Frame("frame_middle");
		var d = middle.Get("txtGXFL_dialog.aspx").Frame("frame_dialog");
		var f = d.Form();
		// With all three categories unticked, OK alerts instead of returning.
		foreach (var box in new[] { "CheckBoxS", "CheckBoxP", "CheckBoxM" })
			f.Check(box, false);
		Assert.Contains("您还没有选择工序分类!", f.Toolbar("Toolbar1", "btnOK").Alerts);

		// A fresh form unticks only P, leaving S and M as the dialog shows them, which the middle
		// frame then lists as "S-准备,M-制造".
		f = d.Form();
		f.Check("CheckBoxP", false);
		Assert.True(Jobs.Returned(f.Toolbar("Toolbar1", "btnOK")));
		var m = middle.Form().Submit();
		Assert.Equal("S-准备,M-制造", m.Form()["txtGXFL"]);
	}

	[Fact]
	public void Routing_check_lists_made_items_lacking_an_operation_type()
	{
		SeedItem("RTC-1");
		SeedItem("RTC-3", "P");                          // bought: no routing needed
		// RTC-2 gets operations of types M, S and P, so it is not listed, while RTC-1 has no
		// routing and is.
		SeedRouting("RTC-2", "M");
		fx.Execute("INSERT INTO 工艺路线_工艺文件 (物料编号, 工序号, 工序类型, 工序名称) VALUES ('RTC-2', 20, 'S', N'铣削')");
		fx.Execute("INSERT INTO 工艺路线_工艺文件 (物料编号, 工序号, 工序类型, 工序名称) VALUES ('RTC-2', 30, 'P', N'铣削')");
		var b = fx.Login();
		var j = Jobs.Open(b, Group, Dir + "techcheck.aspx");
		var middle = j.Entry.Frame("frame_middle");
		var r = j.Top.Form().Toolbar("Toolbar1", "btnCheck");
		Assert.True(r.HasScript("techcheck_middle"), string.Join("\n", r.Scripts));
		var m = middle.Form().Submit();
		Assert.True(m.HasScript("techcheck_main"), m.Text);
		var main = j.Main.Form().Submit();
		Assert.Contains("RTC-1", main.Text);
		Assert.DoesNotContain("RTC-2", main.Text);
		Assert.DoesNotContain("RTC-3", main.Text);
	}

	[Fact]
	public void Gauge_picker_puts_the_gauge_into_the_operation()
	{
		SeedItem("RTG-1");
		// Category 97 is reset and recreated as a leaf with two gauges.
		fx.Execute("DELETE FROM 工艺路线_量具分类 WHERE 分类编号 = '97'");
		fx.Execute("DELETE FROM 工艺路线_量具编号 WHERE 量具分类 = '97'");
		fx.Execute("INSERT INTO 工艺路线_量具分类 (分类编号, 分类名称, 末级标志, 分类级次) VALUES ('97', '检具', 1, 1)");
		fx.Execute("INSERT INTO 工艺路线_量具编号 (量具编号, 量具名称, 量具规格, 量具分类) VALUES ('97001', '卡规', '0-25', '97')");
		fx.Execute("INSERT INTO 工艺路线_量具编号 (量具编号, 量具名称, 量具规格, 量具分类) VALUES ('97002', '塞规', 'D10', '97')");
		var t = OpenRouting(fx.Login(), "RTG-1");
		StartAdd(t);
		// frame_f is submitted after StartAdd to get its gauge input box fff01.
		t.F = t.F.Form().Submit();
		Assert.True(t.F.Form().Has("fff01"), t.F.Text);

		// double-clicking the gauge box: the category in the tree, the gauge ticked
		var dialog = t.F.Get("techedit_f_selectMeasureID_dialog.aspx");
		var left = dialog.Frame("frame_left");
		// Hrefs are HTML-decoded because the markup escapes & as &amp;; the trailing & keeps
		// "MeasureID=97" from matching a longer code such as 970.
		var link = left.Links.First(l => System.Net.WebUtility.HtmlDecode(l.Href).Contains("MeasureID=97&"));
		var list = left.Get(System.Net.WebUtility.HtmlDecode(link.Href));
		int row = Jobs.RowIndex(list, "量具编号", "97002");
		Assert.True(row >= 0, list.Text);
		// The checkbox is taken by the grid row index, pairing the nth checkbox with the nth row.
		var box = list.Document.QuerySelectorAll("input[type=checkbox]")[row].GetAttribute("name");
		var f = list.Form();
		f.Check(box);
		// Posting back the ticked box closes the dialog, which Jobs.Returned checks.
		Assert.True(Jobs.Returned(f.PostBack(box)));
		// the dialog returned: the gauge frame is posted with the box it was opened from
		t.F = t.F.Browser.Post(new Uri(t.F.Url, "techedit_f.aspx?clickedid=fff01"), t.F.Form().Fields);
		Assert.Equal("97002", t.F.Form()["fff01"]);
		Assert.Contains("塞规", t.F.Text);
	}
}
