/*
 * Drives the 软件信息 pages end to end, doing what the pages' scripts would do. Each test logs in
 * through the shared fixture, opens an entry through Jobs.Open, and clicks toolbars in the top
 * frame. It then fills the dialog frames and resubmits the grid, and checks the stored rows
 * through the fixture's Scalar, Query and Execute. A Job holds the entry, top and main pages;
 * after every toolbar or dialog step the tests replace j.Top and j.Main with the pages returned,
 * since later steps must work on the newest copies. Several tests that seed rows or change a
 * shared parameter undo it in finally blocks.
 */
using Xunit;
using static Brametra.Tests.Jobs;

namespace Brametra.Tests;

/// <summary>
/// BaseInfo/SoftwareInfo (软件信息): system parameters, document numbering, fiscal periods, report files and
/// the management knowledge base, each driven from the menu through its frames as the pages' script would.
/// </summary>
[Collection("brametra")]
public class SoftwareInfoTests
{
	/// <summary>
	/// Folder of this module's pages, put before every entry name handed to Jobs.Open.
	/// </summary>
	const string Dir = "BaseInfo/SoftwareInfo/";
	/// <summary>
	/// Menu group passed to Jobs.Open together with each entry path.
	/// </summary>
	const string Group = "软件信息";
	/// <summary>
	/// Shared fixture of the brametra collection, used for logins and for direct reads and writes
	/// of the database.
	/// </summary>
	readonly BrametraFixture fx;
	public SoftwareInfoTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Adds the first six hex digits of a new GUID, e.g. 参数 plus six characters such as 3f9a1c.
	/// That gives 16^6, about 16.7 million, values to keep names of different runs apart.
	/// </summary>
	static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 6);

	/// <summary>
	/// Opens an entry of this folder within the 软件信息 group and returns its Job.
	/// </summary>
	static Job Open(Browser b, string entry) => Jobs.Open(b, Group, Dir + entry);

	/// <summary>A page's form posted to its own page with a query (the markup's onblur/ondblclick script).</summary>
	static Page PostTo(Page page, string query, Action<Form> fill = null)
	{
		// The fields come from the page as last returned, so values drawn by the server stay in
		// the post.
		var f = page.Form();
		fill?.Invoke(f);
		// The target is the page's own file name (the last segment of its path) plus the query,
		// resolved against the page's URL. For example, .../autonumber_main.aspx with Onblur=true
		// posts to .../autonumber_main.aspx?Onblur=true.
		var r = page.Browser.Post(new Uri(page.Url, page.Url.AbsolutePath.Substring(page.Url.AbsolutePath.LastIndexOf('/') + 1) + "?" + query), f.Fields);
		// Only a 200 reply passes; the reply is returned so the caller goes on from the redrawn
		// form.
		Assert.Equal(200, r.Status);
		return r;
	}

	/// <summary>筛选: in the dialog each (字段, 条件, 值) is 添加ed (joined by 并且, the dialog's choice after the
	/// first), then 确定; the top frame and the grid are submitted as the dialog's return does.</summary>
	static void Filter(Job j, string dialog, params (string Field, string Op, string Value)[] conditions)
	{
		// The dialog is opened from the top frame's btnFilter, the same button in every list of
		// the module.
		var frame = OpenDialog(j.Top, "btnFilter", dialog);
		var f = frame.Form();
		// 添加 with no value must alert. The page this returns is discarded, so the loop starts
		// again from the dialog as first opened.
		Assert.Contains("筛选值为空！", f.Toolbar("Toolbar1", "btnAdd").Alerts);     // 添加 without a value
		foreach (var c in conditions)
		{
			// Each condition is filled on the page the previous 添加 returned, so clauses already
			// added travel on in that page's fields.
			f = frame.Form();
			f.Select("ddlField", c.Field);
			f.Select("ddlOperator", c.Op);
			f["txtFilterValue"] = c.Value;
			frame = f.Toolbar("Toolbar1", "btnAdd");
			// Any alert means the dialog refused the condition, and the test stops here.
			Assert.Empty(frame.Alerts);
		}
		var ok = frame.Form().Toolbar("Toolbar1", "btnOK");
		// On failure the message shows the reply's alerts and scripts, which tell why the dialog
		// did not return.
		Assert.True(Returned(ok), string.Join(" | ", ok.Alerts) + "\n" + string.Join("\n", ok.Scripts));
		// Top first, then the grid, in the order of the dialog's return; the grid then lists rows
		// by the new clause.
		j.Top = j.Top.Form().Submit();
		j.Main = j.Main.Form().Submit();
	}

	// ---------------------------------------------------------------- 参数规则维护

	[Fact]
	public void Parameter_add_takes_the_next_number_edit_and_delete()
	{
		var b = fx.Login();
		var name = Unique("参数");
		// The new parameter is expected to take the highest 参数编号 plus one, e.g. 150 when the
		// highest is 149.
		int next = fx.Scalar<int>("SELECT MAX(参数编号) FROM 系统数据_参数规则") + 1;
		var j = Open(b, "parameter.aspx");
		// SaveDialog fills the add dialog and presses 保存; RadioButtonList1 set to 否 is stored as
		// 是否可见 false.
		SaveDialog(OpenDialog(j.Top, "btnAdd", "parameter_add_dialog.aspx"), "btnSave", f =>
		{
			f["txtParaName"] = name;
			f["txtParaStyle"] = "字符";
			f["txtParaSetup"] = "A";
			f["txtParaDefault"] = "B";
			f["RadioButtonList1"] = "否";
		});
		// The grid is resubmitted so it lists the new row for the SelectRow below.
		j.Main = j.Main.Form().Submit();
		var row = fx.Query("SELECT 名称, 设置值, 是否可见, 是否有效 FROM 系统数据_参数规则 WHERE 参数编号 = @n", ("@n", next));
		Assert.Equal(name, row.Rows[0][0]);
		// 是否可见 follows the radio choice, while 是否有效 is expected true although the test sets no
		// field for it.
		Assert.False((bool)row.Rows[0][2]);
		Assert.True((bool)row.Rows[0][3]);

		SelectRow(j, "参数编号", next.ToString());
		// The edit dialog is the one in the UserManage folder, hence the relative path.
		var frame = OpenDialog(j.Top, "btnEdit", "../UserManage/parameter_edit_dialog.aspx");
		// The dialog is filled from the stored row, so 设置值 still reads A before the change.
		Assert.Equal("A", frame.Form()["txtParaSetup"]);
		SaveDialog(frame, "btnSave", f => f["txtParaSetup"] = "C");
		j.Main = j.Main.Form().Submit();
		Assert.Equal("C", fx.Scalar<string>("SELECT 设置值 FROM 系统数据_参数规则 WHERE 参数编号 = @n", ("@n", next)));

		SelectRow(j, "参数编号", next.ToString());                    // one row chosen: 增加 copies it
		// The add dialog is only read and never saved. Its name is the selected one followed by
		// (复制1).
		Assert.Equal(name + "(复制1)", OpenDialog(j.Top, "btnAdd", "parameter_add_dialog.aspx").Form()["txtParaName"]);
		// ConfirmDelete presses 删除 on the grid's selection, with the top page named parameter_top
		// passed along.
		ConfirmDelete(j, "parameter_top");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 系统数据_参数规则 WHERE 参数编号 = @n", ("@n", next)));
	}

	[Fact]
	public void Parameter_change_takes_effect_where_the_program_reads_it()
	{
		var b = fx.Login();
		// Keeps the stored value so the finally block can put it back whatever happens below.
		var old = fx.Scalar<string>("SELECT 设置值 FROM 系统数据_参数规则 WHERE 参数编号 = 142");
		var text = Unique("菜单");
		try
		{
			var j = Open(b, "parameter.aspx");
			SelectRow(j, "参数编号", "142");                 // 菜单树名称, read by Left.aspx
			SaveDialog(OpenDialog(j.Top, "btnEdit", "../UserManage/parameter_edit_dialog.aspx"), "btnSave", f => f["txtParaSetup"] = text);
			// Left.aspx is fetched after the save and must already show the new text, so the value
			// is read when that page is drawn.
			Assert.Contains(text, b.Get("Left.aspx").Text);

			// an empty name is refused and changes nothing
			SelectRow(j, "参数编号", "142");
			var r = OpenDialog(j.Top, "btnEdit", "../UserManage/parameter_edit_dialog.aspx").Form();
			r["txtParaName"] = "";
			r["txtParaSetup"] = "X";
			// With 名称 empty, 保存 alerts; the check after it shows that X was not stored and the
			// earlier text remains.
			Assert.Contains("名称不能为空！！", r.Toolbar("Toolbar1", "btnSave").Alerts);
			Assert.Equal(text, fx.Scalar<string>("SELECT 设置值 FROM 系统数据_参数规则 WHERE 参数编号 = 142"));
		}
		finally
		{
			// Runs even when an assert fails, restoring the value read at the start.
			fx.Execute("UPDATE 系统数据_参数规则 SET 设置值 = @v WHERE 参数编号 = 142", ("@v", old));
		}
	}

	/// <summary>筛选 (the dialog of BaseInfo/UserManage): 名称 包含 a text and 参数编号 >= a number list only the
	/// parameters that match both.</summary>
	[Fact]
	public void Parameter_filter_by_name_and_number()
	{
		var b = fx.Login();
		var mark = Unique("筛选");
		// The seeded rows take the numbers n, n+1 and n+2, above every number in use at this
		// moment.
		int n = fx.Scalar<int>("SELECT MAX(参数编号) FROM 系统数据_参数规则") + 1;
		try
		{
			// The first two names are mark, an apostrophe and the index; the third is unrelated.
			// Only n+1 matches both 名称 包含 mark' and 参数编号 >= n+1, and the apostrophe checks quotes
			// inside a filter value.
			for (int i = 0; i < 3; i++)
				fx.Execute("INSERT INTO 系统数据_参数规则 (参数编号, 名称, 类型, 设置值, 缺省值, 是否可见, 是否有效) VALUES (@n, @m, N'字符', N'A', N'A', 1, 1)",
					("@n", n + i), ("@m", i < 2 ? mark + "'" + i : Unique("其他")));
			var j = Open(b, "parameter.aspx");
			Filter(j, "../UserManage/parameter_filter_dialog.aspx", ("名称", "包含", mark + "'"), ("参数编号", ">=", (n + 1).ToString()));
			// Each check takes a negative RowIndex as the row not being listed; the page text is
			// shown on failure.
			Assert.True(RowIndex(j.Main, "参数编号", (n + 1).ToString()) >= 0, j.Main.Text);
			Assert.True(RowIndex(j.Main, "参数编号", n.ToString()) < 0, j.Main.Text);
			Assert.True(RowIndex(j.Main, "参数编号", (n + 2).ToString()) < 0, j.Main.Text);
			Assert.True(RowIndex(j.Main, "参数编号", "45") < 0, j.Main.Text);
		}
		finally
		{
			// Deletes every row from n upward, which covers all three seeded rows.
			fx.Execute("DELETE FROM 系统数据_参数规则 WHERE 参数编号 >= @n", ("@n", n));
		}
	}

	// ---------------------------------------------------------------- 管理知识维护

	[Fact]
	public void Lore_add_two_edit_and_delete()
	{
		var b = fx.Login();
		var t1 = Unique("知识");
		var t2 = Unique("知识");
		var j = Open(b, "lore.aspx");
		// The add dialog is used twice: once through 下一条 and once through 保存.
		var frame = OpenDialog(j.Top, "btnAdd", "lore_add_dialog.aspx");
		var f = frame.Form();
		f["txtTitle"] = t1;
		f["txtContent"] = "内容一";
		frame = f.Toolbar("Toolbar1", "btnNext");               // 下一条: saved, the dialog stays open
		Assert.Empty(frame.Alerts);
		// The second entry is saved from the page 下一条 returned, with its own title.
		SaveDialog(frame, "btnSave", g => g["txtTitle"] = t2);
		j.Main = j.Main.Form().Submit();
		// Both titles are looked up to show that two separate rows were stored.
		var id1 = fx.Scalar<int>("SELECT 知识编号 FROM 系统数据_管理知识 WHERE 知识标题 = @t", ("@t", t1));
		var id2 = fx.Scalar<int>("SELECT 知识编号 FROM 系统数据_管理知识 WHERE 知识标题 = @t", ("@t", t2));
		Assert.NotEqual(id1, id2);
		Assert.True(RowIndex(j.Main, "知识标题", t2) >= 0, j.Main.Text);

		// Only the first entry is selected, so 修改 and later 删除 act on id1 alone.
		SelectRow(j, "知识编号", id1.ToString());
		frame = OpenDialog(j.Top, "btnEdit", "lore_edit_dialog.aspx");
		Assert.Equal(t1, frame.Form()["txtTitle"]);
		SaveDialog(frame, "btnSave", g => g["txtContent"] = "改过的内容");
		j.Main = j.Main.Form().Submit();
		Assert.Equal("改过的内容", fx.Scalar<string>("SELECT 知识内容 FROM 系统数据_管理知识 WHERE 知识编号 = @n", ("@n", id1)));

		SelectRow(j, "知识编号", id1.ToString());
		// Deleting the selection removes id1 and leaves id2, as the two counts below check.
		ConfirmDelete(j, "lore_top");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 系统数据_管理知识 WHERE 知识编号 = @n", ("@n", id1)));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 系统数据_管理知识 WHERE 知识编号 = @n", ("@n", id2)));
	}

	/// <summary>筛选: 知识标题 包含 a text and 知识编号 != a number list only the knowledge that matches both.</summary>
	[Fact]
	public void Lore_filter_by_title_and_number()
	{
		var b = fx.Login();
		var mark = Unique("知识");
		var ids = new List<int>();
		try
		{
			// Two titles start with mark, the first with quotes around 甲; the third does not. ids
			// keeps their 知识编号 in that order for the checks and the cleanup.
			foreach (var title in new[] { mark + "'甲'", mark + "乙", Unique("其他") })
			{
				fx.Execute("INSERT INTO 系统数据_管理知识 (知识标题, 知识内容) VALUES (@t, N'内容')", ("@t", title));
				// The insert gives no 知识编号, so each number is read back by its unique title.
				ids.Add(fx.Scalar<int>("SELECT 知识编号 FROM 系统数据_管理知识 WHERE 知识标题 = @t", ("@t", title)));
			}
			var j = Open(b, "lore.aspx");
			// Only ids[0] matches both conditions: ids[1] is excluded by !=, and ids[2] lacks
			// mark.
			Filter(j, "lore_filter_dialog.aspx", ("知识标题", "包含", mark), ("知识编号", "!=", ids[1].ToString()));
			Assert.True(RowIndex(j.Main, "知识编号", ids[0].ToString()) >= 0, j.Main.Text);
			Assert.True(RowIndex(j.Main, "知识编号", ids[1].ToString()) < 0, j.Main.Text);
			Assert.True(RowIndex(j.Main, "知识编号", ids[2].ToString()) < 0, j.Main.Text);

			j = Open(b, "lore.aspx");                                      // (筛选 now reads 全部)
			Filter(j, "lore_filter_dialog.aspx", ("知识标题", "=", mark + "'甲'"));          // quotes in the value
			// The exact title, quotes included, matches ids[0] only; the 乙 row is left out.
			Assert.True(RowIndex(j.Main, "知识编号", ids[0].ToString()) >= 0, j.Main.Text);
			Assert.True(RowIndex(j.Main, "知识编号", ids[1].ToString()) < 0, j.Main.Text);
		}
		finally
		{
			// Deletes by the ids collected so far, so rows inserted before a failure are removed
			// too.
			foreach (var id in ids)
				fx.Execute("DELETE FROM 系统数据_管理知识 WHERE 知识编号 = @n", ("@n", id));
		}
	}

	// ---------------------------------------------------------------- 报表文件维护

	[Fact]
	public void Report_add_duplicate_refused_edit_and_delete()
	{
		var b = fx.Login();
		// A random file name such as R3f9a1c.rpt, so this run's row cannot clash with stored ones.
		var file = Unique("R") + ".rpt";
		var j = Open(b, "report.aspx");
		SaveDialog(OpenDialog(j.Top, "btnAdd", "report_add_dialog.aspx"), "btnSave", f =>
		{
			f["txtReportFile"] = file;
			f["txtReportName"] = "测试报表";
			f["txtTransferReport"] = "Print/test.aspx";
		});
		j.Main = j.Main.Form().Submit();
		Assert.Equal("测试报表", fx.Scalar<string>("SELECT 报表名称 FROM 系统数据_报表文件 WHERE 报表文件 = @f", ("@f", file)));

		// A second add with the same 报表文件 must be refused.
		var f2 = OpenDialog(j.Top, "btnAdd", "report_add_dialog.aspx").Form();
		f2["txtReportFile"] = file;
		f2["txtReportName"] = "重复";
		f2["txtTransferReport"] = "x.aspx";
		Assert.Contains("报表文件已经存在，请重新输入！", f2.Toolbar("Toolbar1", "btnSave").Alerts);
		// A fresh file name gets past the duplicate check, and clearing 调用文件 then hits the next
		// check.
		f2["txtReportFile"] = Unique("R");
		f2["txtTransferReport"] = "";
		Assert.Contains("调用文件不能为空！", f2.Toolbar("Toolbar1", "btnSave").Alerts);
		// One row counted for the original file or for the name 重复 shows that neither refused save
		// stored anything.
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 系统数据_报表文件 WHERE 报表文件 = @f OR 报表名称 = N'重复'", ("@f", file)));

		SelectRow(j, "报表文件", file);
		var frame = OpenDialog(j.Top, "btnEdit", "report_edit_dialog.aspx");
		Assert.Equal(file, frame.Form()["txtReportFile"]);
		SaveDialog(frame, "btnSave", f => f["txtReportName"] = "改过的报表");
		j.Main = j.Main.Form().Submit();
		Assert.Equal("改过的报表", fx.Scalar<string>("SELECT 报表名称 FROM 系统数据_报表文件 WHERE 报表文件 = @f", ("@f", file)));

		// The top frame's help button only alerts that the page has no help.
		Assert.Contains("本页面暂时没有帮助信息。", j.Top.Form().Toolbar("Toolbar1", "btnHelp").Alerts);

		SelectRow(j, "报表文件", file);
		ConfirmDelete(j, "report_top");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 系统数据_报表文件 WHERE 报表文件 = @f", ("@f", file)));
	}

	/// <summary>筛选: 报表名称 包含 a text and 报表文件 = one file list only that report file.</summary>
	[Fact]
	public void Report_filter_by_name_and_file()
	{
		var b = fx.Login();
		var mark = Unique("报表");
		// Three random file names; the filter conditions and the cleanup refer to them by index.
		var files = new[] { Unique("R") + ".rpt", Unique("R") + ".rpt", Unique("R") + ".rpt" };
		try
		{
			// Files 0 and 1 get names containing mark and file 2 an unrelated one; 报表文件 = files[1]
			// then leaves file 1 alone.
			for (int i = 0; i < 3; i++)
				fx.Execute("INSERT INTO 系统数据_报表文件 (报表文件, 报表名称, 调用文件) VALUES (@f, @n, N'Print/test.aspx')",
					("@f", files[i]), ("@n", i < 2 ? "采购" + mark : Unique("销售")));
			var j = Open(b, "report.aspx");
			Filter(j, "report_filter_dialog.aspx", ("报表名称", "包含", mark), ("报表文件", "=", files[1]));
			Assert.True(RowIndex(j.Main, "报表文件", files[1]) >= 0, j.Main.Text);
			Assert.True(RowIndex(j.Main, "报表文件", files[0]) < 0, j.Main.Text);
			Assert.True(RowIndex(j.Main, "报表文件", files[2]) < 0, j.Main.Text);
		}
		finally
		{
			// Removes all three seeded files by name.
			foreach (var file in files)
				fx.Execute("DELETE FROM 系统数据_报表文件 WHERE 报表文件 = @f", ("@f", file));
		}
	}

	// ---------------------------------------------------------------- 单据编号/单据用户设置

	/// <summary>A document kind (级数 1 row; no page makes these) chosen in the left tree: the grid
	/// of its prefixes, and the top frame the grid submits.</summary>
	Job OpenKind(Browser b, string kind)
	{
		// Seeds the kind as a 级数 1 row, which the left tree lists as a link.
		fx.Execute("INSERT INTO 系统数据_单据编号 (组别, 级数, 说明) VALUES (@g, 1, @d)", ("@g", kind), ("@d", "测试单据" + kind));
		var j = Open(b, "autonumber.aspx");
		var left = j.Entry.Frame("frame_left");
		// The link is found by its href; First throws when the kind is not in the tree.
		var link = left.Links.First(l => l.Href.Contains("autonumber_main.aspx?ID=" + kind));
		// The href is HTML-encoded in the markup, so it is decoded before it is requested.
		j.Main = left.Get(System.Net.WebUtility.HtmlDecode(link.Href));
		// The grid must answer with a script naming autonumber_top; the test then submits the top
		// frame itself.
		Assert.True(j.Main.HasScript("autonumber_top"), string.Join("\n", j.Main.Scripts));
		j.Top = j.Top.Form().Submit();
		return j;
	}

	/// <summary>增加 in the top frame: the grid gets an input row.</summary>
	static void AddRow(Job j)
	{
		// 增加 answers with a script naming autonumber_main, the grid's refresh.
		var r = j.Top.Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(r.HasScript("autonumber_main"), string.Join("\n", r.Scripts));
		j.Top = r;
		j.Main = j.Main.Form().Submit();
		Assert.Contains("name=\"txt1\"", j.Main.Html);
	}

	/// <summary>保存 in the top frame's second toolbar: the grid saves the input row.</summary>
	static void SaveRow(Job j, Action<Form> fill)
	{
		// The grid's form is taken and filled first, and posted only after the top's 保存, in the
		// order the page's script posts them.
		var f = j.Main.Form();
		fill(f);
		// 保存 sits in the top frame's second toolbar, not in Toolbar1.
		j.Top = j.Top.Form().Toolbar("Toolbar2", "btnSave");
		j.Main = f.Submit();
		Assert.Equal(200, j.Main.Status);
		if (j.Main.HasScript("autonumber_top"))                         // refused: the grid keeps the 保存 toolbar
			j.Top = j.Top.Form().Submit();
	}

	[Fact]
	public void Autonumber_add_prefixes_with_their_users_and_delete()
	{
		var b = fx.Login();
		var kind = Unique("K");
		// Seeds an employee whose 员工编号 and 用户帐号 are both the kind string. The user dialog can then
		// look up the name 编号员 for that account.
		fx.Execute("INSERT INTO 基础信息_员工编号 (员工编号, 用户帐号, 员工姓名) VALUES (@e, @u, N'编号员')", ("@e", kind), ("@u", kind));
		var j = OpenKind(b, kind);

		// first prefix, with two users set in 单据用户 (设定 on the input row)
		AddRow(j);
		var f = j.Main.Form();
		// txt1 to txt4 are the prefix, current number, end number and description; the row check
		// below reads them back as 5, 9999 and 第一种.
		f["txt1"] = "AA";
		f["txt2"] = "5";
		f["txt3"] = "9999";
		f["txt4"] = "第一种";
		// The input row's 设定 button is taken as the last submit input whose name ends in btn.
		var button = j.Main.Document.QuerySelectorAll("input[type=submit]").Select(e => e.GetAttribute("name")).Last(n => n.EndsWith("btn"));
		var clicked = f.Click(button);
		// The click answers with a script that opens proof_users_dialog.aspx, which the test then
		// fetches itself.
		Assert.True(clicked.HasScript("proof_users_dialog.aspx"), string.Join("\n", clicked.Scripts));
		var dialog = clicked.Get("proof_users_dialog.aspx");
		// The dialog is a frameset: its top frame holds the toolbar and its main frame the user
		// rows.
		var top = dialog.Frame("frame_top");
		var main = dialog.Frame("frame_main");
		// Each account gets 增加 on the top, followed by the two posts the main frame's script
		// makes.
		foreach (var user in new[] { "admin", kind })
		{
			top = top.Form().Toolbar("Toolbar1", "btnAdd");
			main = PostTo(main, "OnblurID=false");                    // the action the page's script leaves
			main = PostTo(main, "OnblurID=true", g => g["userID"] = user);   // blur: the account's name is looked up
			Assert.Empty(main.Alerts);
		}
		// After 保存, the main frame posts once more with OnblurID=false, and that post must return
		// from the dialog.
		top = top.Form().Toolbar("Toolbar1", "btnSave");
		main = PostTo(main, "OnblurID=false");
		Assert.True(Returned(main), string.Join(" | ", main.Alerts) + main.Text);
		j.Main = clicked.Form().Submit();                               // the dialog's opener form
		// The input row still holds the values set above, so SaveRow stores it with no change.
		SaveRow(j, g => { });
		Assert.Empty(j.Main.Alerts);
		var row = fx.Query("SELECT 当前编号, 结束编号, 说明, 缺省, 禁用 FROM 系统数据_单据编号 WHERE 组别 = @g AND 级数 = 2 AND 前缀 = N'AA'", ("@g", kind));
		Assert.Equal(1, row.Rows.Count);
		Assert.Equal(5, row.Rows[0][0]);
		Assert.Equal(9999, row.Rows[0][1]);
		Assert.Equal("第一种", row.Rows[0][2]);
		var users = fx.Query("SELECT 用户帐号, 员工姓名 FROM 系统数据_单据用户 WHERE 组别 = @g AND 前缀 = N'AA' ORDER BY 用户帐号", ("@g", kind));
		// Both accounts are stored for prefix AA; sorting makes the check independent of the order
		// in which they were stored.
		Assert.Equal(new[] { "admin", kind }, users.Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString()).OrderBy(s => s).ToArray());
		// The employee name comes from the seeded row, looked up when the account field was left.
		Assert.Contains("编号员", users.Rows.Cast<System.Data.DataRow>().Select(r => r[1].ToString()));

		// second prefix; a repeated prefix is refused
		AddRow(j);
		// The same prefix AA on a new input row alerts 前缀不能重复, and the row is then saved again
		// with BB.
		SaveRow(j, g => { g["txt1"] = "AA"; g["txt2"] = "1"; g["txt3"] = "99"; g["txt4"] = ""; });
		Assert.Contains("前缀不能重复！", j.Main.Alerts);
		SaveRow(j, g => { g["txt1"] = "BB"; g["txt2"] = "1"; g["txt3"] = "99"; g["txt4"] = ""; });
		Assert.Empty(j.Main.Alerts);
		// Two 级数 2 rows for this kind: AA and BB.
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 系统数据_单据编号 WHERE 组别 = @g AND 级数 = 2", ("@g", kind)));

		SelectRow(j, "前缀", "AA");
		// Deleting AA also removes its users in 系统数据_单据用户, while BB remains.
		ConfirmDelete(j, "autonumber_top");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 系统数据_单据编号 WHERE 组别 = @g AND 前缀 = N'AA'", ("@g", kind)));
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 系统数据_单据用户 WHERE 组别 = @g AND 前缀 = N'AA'", ("@g", kind)));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 系统数据_单据编号 WHERE 组别 = @g AND 前缀 = N'BB'", ("@g", kind)));
	}

	/// <summary>A description with double quotes (英寸) keeps them when the input row is drawn again after a blur.</summary>
	[Fact]
	public void Autonumber_description_with_quotes_is_saved_whole()
	{
		var kind = Unique("K");
		var j = OpenKind(fx.Login(), kind);
		AddRow(j);
		// Posts with Onblur=true as the blur script does, so the input row is drawn again from the
		// posted values, including a description with a double quote.
		j.Main = PostTo(j.Main, "Onblur=true", g => { g["txt1"] = "EE"; g["txt2"] = "1"; g["txt3"] = "99"; g["txt4"] = "3\"钢管"; });
		// SaveRow stores the redrawn row unchanged, so the quote must have survived the redraw.
		SaveRow(j, g => { });
		Assert.Equal("3\"钢管", fx.Scalar<string>("SELECT 说明 FROM 系统数据_单据编号 WHERE 组别 = @g AND 前缀 = N'EE'", ("@g", kind)));
	}

	/// <summary>单据用户 of a new prefix: 增加 and 保存 with the account left empty closes the dialog with no user.</summary>
	[Fact]
	public void Autonumber_prefix_users_save_with_the_new_account_left_empty()
	{
		var kind = Unique("K");
		var j = OpenKind(fx.Login(), kind);
		AddRow(j);
		var f = j.Main.Form();
		// Only the prefix is filled before the dialog is opened from the row's button.
		f["txt1"] = "DD";
		var button = j.Main.Document.QuerySelectorAll("input[type=submit]").Select(e => e.GetAttribute("name")).Last(n => n.EndsWith("btn"));
		var dialog = f.Click(button).Get("proof_users_dialog.aspx");
		var top = dialog.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		// After 增加, the main frame's post draws an empty userID box.
		var main = PostTo(dialog.Frame("frame_main"), "OnblurID=false");
		Assert.Contains("name=\"userID\"", main.Html);
		// The top's reply to 保存 is not needed, only the main frame's post after it.
		top.Form().Toolbar("Toolbar1", "btnSave");
		main = PostTo(main, "OnblurID=false");
		// With the account left empty, the dialog must still return.
		Assert.True(Returned(main), string.Join(" | ", main.Alerts) + main.Text);
	}

	[Fact]
	public void Autonumber_edit_changes_the_range_and_refuses_an_end_below_the_current_number()
	{
		var b = fx.Login();
		var kind = Unique("K");
		var j = OpenKind(b, kind);
		AddRow(j);
		SaveRow(j, g => { g["txt1"] = "CC"; g["txt2"] = "1"; g["txt3"] = "500"; g["txt4"] = ""; });

		SelectRow(j, "前缀", "CC");
		// 修改 on the selected row; after the grid is resubmitted its inputs are named t2 to t4
		// instead of txt.
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnEdit");
		j.Main = j.Main.Form().Submit();
		Assert.Contains("name=\"t2\"", j.Main.Html);
		// An end of 20 below the current 50 is refused, and the alert is matched by its exact
		// text.
		SaveRow(j, g => { g["t2"] = "50"; g["t3"] = "20"; g["t4"] = ""; });
		Assert.Contains("当前编号必须大于结束编号！", j.Main.Alerts);
		// With end 800 the change is stored, so the row reads 50, 800 and 改过.
		SaveRow(j, g => { g["t2"] = "50"; g["t3"] = "800"; g["t4"] = "改过"; });
		Assert.Empty(j.Main.Alerts);
		var row = fx.Query("SELECT 当前编号, 结束编号, 说明 FROM 系统数据_单据编号 WHERE 组别 = @g AND 前缀 = N'CC'", ("@g", kind));
		Assert.Equal(50, row.Rows[0][0]);
		Assert.Equal(800, row.Rows[0][1]);
		Assert.Equal("改过", row.Rows[0][2]);
	}

	// ---------------------------------------------------------------- 系统期间设置

	[Fact]
	public void Period_add_a_year_refuse_it_twice_and_delete()
	{
		var b = fx.Login();
		// Random.Shared.Next(800) gives 0 to 799, so the year falls between 2100 and 2899.
		int year = 2100 + Random.Shared.Next(800);
		var j = Open(b, "period.aspx");
		// Presses 增加, fills the system, the year and twelve month ranges, lets fill change some of
		// them, then presses 保存 and posts the grid.
		void Add(Action<Form> fill)
		{
			j.Top = j.Top.Form().Toolbar("Toolbar1", "btnAdd");
			j.Main = j.Main.Form().Submit();
			Assert.Contains("name=\"start12\"", j.Main.Html);
			var f = j.Main.Form();
			f.Select("DropDownList1", "仓储库存系统");
			f["txt_Year"] = year.ToString();
			// Month m uses the boxes start(m-1) and end(m-1). For 2100 (not a leap year), m = 2
			// fills start1 with 2100-2-1 and end1 with 2100-2-28.
			for (int m = 1; m <= 12; m++)
			{
				f["start" + (m - 1)] = $"{year}-{m}-1";
				f["end" + (m - 1)] = new DateTime(year, m, DateTime.DaysInMonth(year, m)).ToString("yyyy-M-d");
			}
			fill(f);
			// 保存 on the top comes before the grid's form is posted.
			j.Top = j.Top.Form().Toolbar("Toolbar1", "btnSave");
			j.Main = f.Submit();
			if (j.Main.HasScript("period_top"))                         // saved: the grid refreshes the toolbar
				j.Top = j.Top.Form().Submit();
		}
		// Counts the year's rows under system 'INV', which the test expects for 仓储库存系统; a full
		// year gives 12.
		int Count() => fx.Scalar<int>("SELECT COUNT(*) FROM 系统数据_系统期间 WHERE 系统编号 = 'INV' AND 年度 = @y", ("@y", year));

		Add(f => f["end1"] = $"{year}-3-5");                       // February overlaps March
		// The overlap alert begins with this text and nothing is stored; 退出 then leaves input mode
		// before the next try.
		Assert.Contains(j.Main.Alerts, a => a.StartsWith("出现系统设定期间重复"));
		Assert.Equal(0, Count());
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnQuit");
		j.Main = j.Main.Form().Submit();

		Add(f => f["end2"] = "");                                    // March has no end: no row is stored
		// The alert names row 3, the row of March.
		Assert.Contains("开始日期或结束日期不能为空！（第3行）", j.Main.Alerts);
		Assert.Equal(0, Count());
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnQuit");
		j.Main = j.Main.Form().Submit();

		// With all twelve ranges valid, 12 rows are stored and February starts on the 1st.
		Add(f => { });
		Assert.Empty(j.Main.Alerts);
		Assert.Equal(12, Count());
		Assert.Equal(new DateTime(year, 2, 1), fx.Scalar<DateTime>("SELECT 开始日期 FROM 系统数据_系统期间 WHERE 系统编号 = 'INV' AND 年度 = @y AND 月份 = 2", ("@y", year)));

		// Adding the same year again is refused and leaves the 12 rows as they were.
		Add(f => { });
		Assert.Contains("此年度的期间已经存在。若需要请修改或删除后重建。", j.Main.Alerts);
		Assert.Equal(12, Count());
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnQuit");
		j.Main = j.Main.Form().Submit();

		// choose the year in the left grid (it submits the grid and the toolbar)
		void Choose()
		{
			var left = j.Entry.Frame("frame_left");
			int index = RowIndex(left, "年度", year.ToString());
			Assert.True(index >= 0, left.Text);
			var lf = left.Form();
			// The left grid reads the click from hidden fields: the row index and whether Ctrl or
			// Shift was held. Both false select that single row.
			lf["DataGridPro1_iMouseClickedRowIndex"] = index.ToString();
			lf["DataGridPro1_bCtrl"] = "false";
			lf["DataGridPro1_bShift"] = "false";
			lf.Submit();
			// The main frame must then show the chosen year in txt_Year.
			j.Main = j.Main.Form().Submit();
			Assert.Contains("value=\"" + year + "\"", j.Main.ById("txt_Year"));
			j.Top = j.Top.Form().Submit();
		}
		Choose();

		// 修改: the year's dates come back in the inputs; December is shortened and the year rewritten
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnEdit");
		j.Main = j.Main.Form().Submit();
		// start11 is December's start box, filled from the stored rows.
		var e = j.Main.Form();
		Assert.Equal(new DateTime(year, 12, 1), DateTime.Parse(e["start11"]));
		e["end11"] = $"{year}-12-25";
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnSave");
		j.Main = e.Submit();
		Assert.Empty(j.Main.Alerts);
		j.Top = j.Top.Form().Submit();                                // saved: the grid refreshes the toolbar
		Assert.Equal(12, Count());
		Assert.Equal(new DateTime(year, 12, 25), fx.Scalar<DateTime>("SELECT 结束日期 FROM 系统数据_系统期间 WHERE 系统编号 = 'INV' AND 年度 = @y AND 月份 = 12", ("@y", year)));
		Choose();
		// The year is chosen again before 删除, which removes all twelve of its rows.
		ConfirmDelete(j, "period_top");
		Assert.Equal(0, Count());
	}
}
