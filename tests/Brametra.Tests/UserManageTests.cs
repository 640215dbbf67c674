/*
 * Drives the 用户管理 pages the way the pages' scripts would: users, positions, position menu rights,
 * menus, messages, help texts, the user log and the own-password page. Each test logs in through
 * the shared fixture, clicks toolbars, fills and saves dialogs, and resubmits the opener's forms.
 * It then checks the stored rows through the fixture's Scalar, Query and Execute. Helpers build
 * users and positions through the dialogs, grant or revoke a menu for a position, and find a
 * position's box in the rights grid. The rights tests reuse them to set up logins with chosen
 * menus.
 */
using System.Data;
using Xunit;
using static Brametra.Tests.Jobs;

namespace Brametra.Tests;

/// <summary>
/// BaseInfo/UserManage (用户管理): the jobs of the module driven through its pages as the browser's
/// script would drive them: a toolbar click in frame_top opens a dialog (JSUtil.OpenDialog), the dialog's
/// frame saves and sets returnValue, then the opener's named form is submitted (JSUtil.SubmitForm).
/// </summary>
[Collection("brametra")]
public class UserManageTests
{
	/// <summary>
	/// Folder of this module's pages, put before every entry name.
	/// </summary>
	const string Dir = "BaseInfo/UserManage/";
	readonly BrametraFixture fx;
	public UserManageTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Adds the first eight hex digits of a new GUID to the prefix.
	/// </summary>
	static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

	// ---------------------------------------------------------------- helpers (the browser's part: Jobs.cs)

	const string Group = "用户管理";

	static Page Menu(Browser b) => Jobs.Menu(b, Group);

	/// <summary>
	/// Returns only the entry page, for tests that work with its frames directly instead of a Job.
	/// </summary>
	static Page OpenEntry(Browser b, string entry) => Jobs.OpenEntry(b, Group, Dir + entry);

	static Job Open(Browser b, string entry) => Jobs.Open(b, Group, Dir + entry);

	/// <summary>
	/// Adds the account through the user dialog with the given password and position code, then
	/// resubmits the grid so the returned Job lists it.
	/// </summary>
	static Job AddUser(Browser b, string account, string password, string position)
	{
		var j = Open(b, "sys_user.aspx");
		var frame = OpenDialog(j.Top, "btnAdd", "sys_user_add_dialog.aspx");
		SaveDialog(frame, "btnSave", f =>
		{
			f["txtUserName"] = account;
			f["txtPassword"] = password;
			f.Select("ddlPosition", position);
		});
		j.Main = j.Main.Form().Submit();
		return j;
	}

	/// <summary>
	/// The list is not resubmitted; callers read the database or open the list again.
	/// </summary>
	static void AddPosition(Browser b, string id, string name)
	{
		var j = Open(b, "sys_jobid.aspx");
		var frame = OpenDialog(j.Top, "btnAdd", "sys_jobid_add_dialog.aspx");
		SaveDialog(frame, "btnSave", f =>
		{
			f["txtPositionID"] = id;
			f["txtPositionName"] = name;
		});
	}

	/// <summary>岗位菜单权限设置: choose the menu in the left tree, tick the position, press 设置.</summary>
	static void GrantMenu(Browser b, string position, int menu, bool on = true)
	{
		var entry = OpenEntry(b, "sys_jobmenu.aspx");
		var top = entry.Frame("frame_top");
		var left = entry.Frame("frame_left");
		// Picks the tree link for the menu and loads the rights grid it points to.
		var link = left.Links.First(l => l.Href.Contains("sys_jobmenu_main.aspx?MenuID=" + menu));
		var main = left.Get(System.Net.WebUtility.HtmlDecode(link.Href));
		Assert.Equal(200, main.Status);
		top = top.Form().Submit();                       // the grid submits the top frame: 设置 becomes usable
		// 设置 answers with a script naming sys_jobmenu_main; the grid's form is then posted here.
		var r = top.Form().Toolbar("Toolbar1", "btnSetup");
		Assert.True(r.HasScript("sys_jobmenu_main"), string.Join("\n", r.Scripts));
		var f = main.Form();
		// Ticks the position's box to grant the menu, or clears it when on is false.
		f.Check(CheckBoxOf(main, position), on);
		var saved = f.Submit();
		Assert.Equal(200, saved.Status);
		// The saved page must carry no alert.
		Assert.True(saved.Alerts.Count == 0, string.Join(" | ", saved.Alerts));
	}

	/// <summary>The name of the 显示 check box on the grid row of this position.</summary>
	static string CheckBoxOf(Page grid, string position)
	{
		foreach (var tr in grid.Document.QuerySelectorAll("tr"))
		{
			var cells = tr.QuerySelectorAll("td").ToList();
			// A row matches when its first cell starts with the code and a comma. The comma keeps
			// a code from matching a longer code that begins with it.
			if (cells.Count >= 2 && cells[0].TextContent.Trim().StartsWith(position + ","))
			{
				var box = tr.QuerySelector("input[type=checkbox]");
				if (box != null)
					return box.GetAttribute("name");
			}
		}
		// Throws with the grid's text when no row for the position has a check box.
		throw new InvalidOperationException("no row for position " + position + " in\n" + grid.Text);
	}

	// ---------------------------------------------------------------- one test per job

	[Fact]
	public void User_add_saves_the_account_and_the_grid_shows_it()
	{
		var account = Unique("u");
		var j = AddUser(fx.Login(), account, "pw" + account, "01");

		var row = fx.Query("SELECT 用户口令, 岗位编号, 开关 FROM 基础信息_用户口令 WHERE 用户帐号 = @a", ("@a", account));
		Assert.Equal(1, row.Rows.Count);
		// The stored password is trimmed before comparing, as it may carry trailing spaces.
		Assert.Equal("pw" + account, row.Rows[0][0].ToString().Trim());
		Assert.Equal("01", row.Rows[0][1].ToString().Trim());
		// 开关 is true for a newly added account.
		Assert.True((bool)row.Rows[0][2]);
		Assert.True(RowIndex(j.Main, "用户帐号", account) >= 0, j.Main.Text);
	}

	[Fact]
	public void User_edit_changes_password_and_switch()
	{
		var b = fx.Login();
		var account = Unique("e");
		var j = AddUser(b, account, "old" + account, "01");

		SelectRow(j, "用户帐号", account);
		var frame = OpenDialog(j.Top, "btnEdit", "sys_user_edit_dialog.aspx");
		Assert.Equal(account, frame.Form()["txtUserName"]);
		SaveDialog(frame, "btnSave", f =>
		{
			f["txtPassword"] = "new" + account;
			// rbSwitch False turns the account off, stored as 开关 false.
			f["rbSwitch"] = "False";
			f["txtDescription"] = "改过";
		});
		j.Main = j.Main.Form().Submit();

		var row = fx.Query("SELECT 用户口令, 开关, 备注 FROM 基础信息_用户口令 WHERE 用户帐号 = @a", ("@a", account));
		Assert.Equal("new" + account, row.Rows[0][0].ToString().Trim());
		Assert.False((bool)row.Rows[0][1]);
		Assert.Equal("改过", row.Rows[0][2].ToString());
		Assert.Contains("改过", j.Main.Text);
	}

	[Fact]
	public void User_filter_shows_only_the_matching_accounts()
	{
		var b = fx.Login();
		var a1 = Unique("f");
		var a2 = Unique("f");
		AddUser(b, a1, "x1", "01");
		var j = AddUser(b, a2, "x2", "01");

		var frame = OpenDialog(j.Top, "btnFilter", "sys_user_filter_dialog.aspx");
		var f = frame.Form();
		f.Select("ddlField", "用户帐号");
		f.Select("ddlOperator", "=");
		f["txtFilterValue"] = a1;
		var added = f.Toolbar("Toolbar1", "btnAdd");
		// 添加 moves the condition into txtFilterClause, which must now contain the account.
		Assert.Contains(a1, added.Form()["txtFilterClause"]);
		var ok = added.Form().Toolbar("Toolbar1", "btnOK");
		Assert.True(Returned(ok), string.Join("\n", ok.Scripts));
		j.Top = j.Top.Form().Submit();                   // the dialog returned: the opener (top) is submitted
		// The submitted top answers with a script naming sys_user_main, the grid's refresh.
		Assert.True(j.Top.HasScript("sys_user_main"), j.Top.Html);
		j.Main = j.Main.Form().Submit();

		Assert.True(RowIndex(j.Main, "用户帐号", a1) >= 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, "用户帐号", a2) < 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, "用户帐号", "admin") < 0, j.Main.Text);
	}

	/// <summary>筛选 of a list: each (逻辑, 字段, 条件, 值) is 添加ed, then 确定; the top frame and the grid are
	/// submitted as the dialog's return does.</summary>
	static Job Filter(Browser b, string entry, string dialog, params (string Logic, string Field, string Op, string Value)[] conditions)
	{
		var j = Open(b, entry);
		var frame = OpenDialog(j.Top, "btnFilter", dialog);
		foreach (var c in conditions)
		{
			var f = frame.Form();
			// A null Logic leaves the dialog's own choice, as for the first condition.
			if (c.Logic != null)
				f.Select("ddlLogic", c.Logic);
			f.Select("ddlField", c.Field);
			f.Select("ddlOperator", c.Op);
			f["txtFilterValue"] = c.Value;
			frame = f.Toolbar("Toolbar1", "btnAdd");
			Assert.Empty(frame.Alerts);
		}
		var ok = frame.Form().Toolbar("Toolbar1", "btnOK");
		Assert.True(Returned(ok), string.Join(" | ", ok.Alerts) + "\n" + string.Join("\n", ok.Scripts));
		j.Top = j.Top.Form().Submit();
		j.Main = j.Main.Form().Submit();
		return j;
	}

	/// <summary>岗位, 信息提示 and 用户日志 筛选 on two conditions (并且 / 或者; numbers and a date given as quoted
	/// values) list only the matching rows.</summary>
	[Fact]
	public void Position_message_and_log_filters_on_two_conditions()
	{
		var b = fx.Login();
		// With an empty prefix, Unique gives just eight hex digits, used inside codes, names and
		// the account.
		var tag = Unique("");
		fx.Execute("INSERT INTO 基础信息_岗位编号 (岗位编号, 岗位名称) VALUES (@a, @n), (@b, @m)",
			("@a", "P" + tag), ("@n", "岗" + tag + "甲"), ("@b", "Q" + tag), ("@m", "岗" + tag + "乙"));
		// Both positions have tag in the name, and only P matches the code as well.
		var j = Filter(b, "sys_jobid.aspx", "sys_jobid_filter_dialog.aspx", (null, "岗位名称", "包含", tag), ("并且", "岗位编号", "=", "P" + tag));
		Assert.True(RowIndex(j.Main, "岗位编号", "P" + tag) >= 0 && RowIndex(j.Main, "岗位编号", "Q" + tag) < 0, j.Main.Text);

		// Random numbers from 800000 to 889999 for the two seeded messages.
		int n = 800000 + Random.Shared.Next(90000);
		fx.Execute("INSERT INTO 基础信息_信息提示 (提示编号, 提示内容) VALUES (@n, @t), (@m, @u)", ("@n", n), ("@t", "提示" + tag), ("@m", n + 1), ("@u", "提示'" + tag));
		// 或者 joins the two conditions: number n, or the content with the apostrophe. Both n and
		// n+1 must therefore be listed.
		j = Filter(b, "sys_msg.aspx", "sys_msg_filter_dialog.aspx", (null, "提示编号", "=", n.ToString()), ("或者", "提示内容", "=", "提示'" + tag));
		Assert.True(RowIndex(j.Main, "提示编号", n.ToString()) >= 0 && RowIndex(j.Main, "提示编号", (n + 1).ToString()) >= 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, "提示编号", "1001") < 0, j.Main.Text);

		// Two log rows for the account tag: one dated 2001-02-03 and one at the current time.
		fx.Execute("INSERT INTO 基础信息_用户日志 (日志时间, 用户帐号, 事件描述) VALUES ('2001-02-03', @a, @o), (GETDATE(), @a, @n)",
			("@a", tag), ("@o", "旧" + tag), ("@n", "新" + tag));
		// The date condition >= 2020-01-01 keeps only the current row.
		j = Filter(b, "sys_log.aspx", "sys_log_filter_dialog.aspx", (null, "用户帐号", "=", tag), ("并且", "日志时间", ">=", "2020-01-01"));
		Assert.Contains("新" + tag, j.Main.Text);
		Assert.DoesNotContain("旧" + tag, j.Main.Text);
	}

	[Fact]
	public void User_search_finds_accounts_by_a_part_of_their_text()
	{
		var b = fx.Login();
		var mark = Unique("s");
		AddUser(b, mark + "a", "x", "01");
		var j = AddUser(b, mark + "b", "x", "01");

		var frame = OpenDialog(j.Top, "btnSearch", "sys_user_search_dialog.aspx");
		var f = frame.Form();
		f["txtSearch"] = mark;
		var ok = f.Toolbar("Toolbar1", "btnOK");
		Assert.True(Returned(ok), string.Join("\n", ok.Scripts));
		j.Top = j.Top.Form().Submit();
		Assert.Contains("全部", j.Top.Text);             // the 搜索 button now shows all again
		j.Main = j.Main.Form().Submit();

		// Both accounts contain mark and admin does not, so only the two new accounts are listed.
		Assert.True(RowIndex(j.Main, "用户帐号", mark + "a") >= 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, "用户帐号", mark + "b") >= 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, "用户帐号", "admin") < 0, j.Main.Text);
	}

	[Fact]
	public void Column_setup_hides_a_column_and_orders_the_grid()
	{
		var j = Open(fx.Login(), "sys_user.aspx");
		Assert.Contains("备注", j.Main.Text);

		var frame = OpenDialog(j.Top, "btnSetup", "sys_user_setup_dialog.aspx");
		var f = frame.Form();
		// 备注 is selected in the shown list and moved out with btnRemove.
		f.SelectMany("lstShow", "备注");
		var removed = f.Click("btnRemove");
		Assert.DoesNotContain(removed.Form().Options("lstShow"), o => o.Text == "备注");
		f = removed.Form();
		// ddlOrder is set to 用户口令, and the header checked below must still show that column.
		f.Select("ddlOrder", "用户口令");
		var ok = f.Toolbar("Toolbar1", "btnSave");
		Assert.True(Returned(ok), string.Join("\n", ok.Scripts));
		// Only the grid is resubmitted after this dialog, not the top.
		j.Main = j.Main.Form().Submit();

		// The header is taken as the first row whose text contains 用户帐号.
		var header = j.Main.Document.QuerySelectorAll("tr").Select(r => r.TextContent).First(t => t.Contains("用户帐号"));
		Assert.DoesNotContain("备注", header);
		Assert.Contains("用户口令", header);
	}

	[Fact]
	public void User_delete_removes_the_selected_account()
	{
		var b = fx.Login();
		var account = Unique("d");
		var j = AddUser(b, account, "x", "01");

		SelectRow(j, "用户帐号", account);
		ConfirmDelete(j, "sys_user_top");

		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_用户口令 WHERE 用户帐号 = @a", ("@a", account)));
		Assert.True(RowIndex(j.Main, "用户帐号", account) < 0);
		// The other rows, admin among them, stay in the grid.
		Assert.True(RowIndex(j.Main, "用户帐号", "admin") >= 0);
	}

	[Fact]
	public void Position_add_edit_and_delete()
	{
		var b = fx.Login();
		// Cut to seven characters: P followed by six hex digits.
		var id = Unique("P").Substring(0, 7);
		AddPosition(b, id, "质检员");
		Assert.Equal("质检员", fx.Scalar<string>("SELECT 岗位名称 FROM 基础信息_岗位编号 WHERE 岗位编号 = @p", ("@p", id)));

		var j = Open(b, "sys_jobid.aspx");
		SelectRow(j, "岗位编号", id);
		var frame = OpenDialog(j.Top, "btnEdit", "sys_jobid_edit_dialog.aspx");
		SaveDialog(frame, "btnSave", f => f["txtPositionName"] = "质检主管");
		j.Main = j.Main.Form().Submit();
		Assert.Equal("质检主管", fx.Scalar<string>("SELECT 岗位名称 FROM 基础信息_岗位编号 WHERE 岗位编号 = @p", ("@p", id)));
		Assert.Contains("质检主管", j.Main.Text);

		SelectRow(j, "岗位编号", id);
		ConfirmDelete(j, "sys_jobid_top");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_岗位编号 WHERE 岗位编号 = @p", ("@p", id)));
	}

	[Fact]
	public void Position_menu_grant_gives_the_menu_and_its_parents()
	{
		var b = fx.Login();
		var id = Unique("M").Substring(0, 7);
		AddPosition(b, id, "仓管员");

		// Granting menu 4 must also store its parent menus, checked below.
		GrantMenu(b, id, 4);

		var menus = fx.Query("SELECT 菜单编号 FROM 基础信息_岗位菜单 WHERE 岗位编号 = @p", ("@p", id)).Rows
			.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToList();
		Assert.Contains(4, menus);
		Assert.Contains(2, menus);       // 用户管理
		Assert.Contains(1001, menus);    // 基础信息

		// Clearing the box removes the row for menu 4.
		GrantMenu(b, id, 4, false);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_岗位菜单 WHERE 岗位编号 = @p AND 菜单编号 = 4", ("@p", id)));
	}

	/// <summary>软件菜单维护 增加: the dialog saves the menu under the chosen parent and the tree shows it.</summary>
	[Fact]
	public void Menu_add_puts_the_menu_under_its_parent()
	{
		var b = fx.Login();
		var name = Unique("菜单");
		var entry = OpenEntry(b, "sys_menu.aspx");
		var top = entry.Frame("frame_top");
		var left = entry.Frame("frame_left");

		// choose 用户管理 in the tree, then add a menu under it
		var main = left.Get("sys_menu_main.aspx?MenuID=2");
		Assert.Equal("用户管理", main.Form()["txtMenu"]);
		// Submitting the top after the tree choice readies its toolbar for 增加.
		top = top.Form().Submit();
		var frame = OpenDialog(top, "btnAdd", "sys_menu_add_dialog.aspx");
		SaveDialog(frame, "btnSave", f =>
		{
			f.Select("ddlParent", "2");
			f["txtMenu"] = name;
			f["txtFile"] = "BaseInfo/UserManage/x.aspx";
			// The size is typed with a full-width comma and is stored with an ASCII comma as
			// 600,400.
			f["txtWindowSize"] = "600，400";
		});
		left = left.Form().Submit();                     // the dialog's opener: frame_left
		Assert.Contains(name, left.Text);
		var row = fx.Query("SELECT 菜单编号, 组别, 窗口大小 FROM 基础信息_软件菜单 WHERE 菜单名称 = @n", ("@n", name));
		Assert.Equal(1, row.Rows.Count);
		// 组别 is the chosen parent, 2.
		Assert.Equal(2, Convert.ToInt32(row.Rows[0][1]));
		Assert.Equal("600,400", row.Rows[0][2].ToString());
		// logged as menu 6 with the new row's 自动编号
		Assert.Equal(1, fx.Scalar<int>(@"SELECT COUNT(*) FROM 基础信息_用户日志 l INNER JOIN 基础信息_软件菜单 m ON l.数据编号 = m.自动编号
			WHERE m.菜单名称 = @n AND l.菜单编号 = 6", ("@n", name)));
		// Removes the new menu by name.
		fx.Execute("DELETE FROM 基础信息_软件菜单 WHERE 菜单名称 = @n", ("@n", name));
	}

	[Fact]
	public void Menu_edit_and_delete_in_the_tree()
	{
		var b = fx.Login();
		var name = Unique("菜单");
		// Places the seeded menu last among the children of group 2: their count plus one.
		int order = fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_软件菜单 WHERE 组别 = 2") + 1;
		fx.Execute(@"INSERT INTO 基础信息_软件菜单 (组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小)
			VALUES (2, @n, @o, 1, 2, N'BaseInfo/UserManage/x.aspx', N'', N'', N'')", ("@n", name), ("@o", order));
		int id = fx.Scalar<int>("SELECT 菜单编号 FROM 基础信息_软件菜单 WHERE 菜单名称 = @n", ("@n", name));

		var entry = OpenEntry(b, "sys_menu.aspx");
		var top = entry.Frame("frame_top");
		var left = entry.Frame("frame_left");
		Assert.Contains(name, left.Text);

		// a click in the tree shows the menu; 修改 turns the main frame into the edit form, 保存 on the top saves it
		var main = left.Get(System.Net.WebUtility.HtmlDecode(left.Links.First(l => l.Text == name).Href));
		Assert.Equal(name, main.Form()["txtMenu"]);
		top = top.Form().Submit();
		// 修改 answers with a script loading sys_menu_edit_frame.aspx, which is fetched here.
		var r = top.Form().Toolbar("Toolbar1", "btnEdit");
		Assert.True(r.HasScript("sys_menu_edit_frame.aspx"), string.Join("\n", r.Scripts));
		var edit = r.Get("sys_menu_edit_frame.aspx");
		Assert.Equal(name, edit.Form()["txtMenu"]);
		// The second toolbar's 保存 is pressed before the edit frame is posted, as the page's script
		// does.
		r = r.Form().Toolbar("Toolbar2", "btnEditSave");
		var ef = edit.Form();
		ef["txtMenu"] = name + "改";
		// Full-width comma again, stored as 640,480.
		ef["txtWindowSize"] = "640，480";
		edit = ef.Submit();
		Assert.True(edit.Alerts.Count == 0, string.Join(" | ", edit.Alerts));
		left = left.Form().Submit();                     // the edit frame submits frame_left
		Assert.Contains(name + "改", left.Text);
		var row = fx.Query("SELECT 菜单名称, 窗口大小 FROM 基础信息_软件菜单 WHERE 菜单编号 = @i", ("@i", id));
		Assert.Equal(name + "改", row.Rows[0][0].ToString());
		Assert.Equal("640,480", row.Rows[0][1].ToString());

		// a menu with children cannot be deleted
		left.Get("sys_menu_main.aspx?MenuID=2");
		// Menu 2 has children, so 删除 alerts once and its reply carries no DeleteMenu post.
		top = top.Form().Submit();
		r = top.Form().Toolbar("Toolbar1", "btnDelete");
		Assert.Single(r.Alerts);
		Assert.False(r.HasScript("Event=DeleteMenu"));

		// a leaf is deleted after the confirmation
		left.Get("sys_menu_main.aspx?MenuID=" + id);
		// For the leaf, the reply scripts a post of the tree with Event=DeleteMenu, which the test
		// makes with the tree's own fields.
		top = top.Form().Submit();
		r = top.Form().Toolbar("Toolbar1", "btnDelete");
		Assert.True(r.HasScript("sys_menu_left.aspx?Event=DeleteMenu"), string.Join("\n", r.Scripts));
		left = b.Post(new Uri(left.Url, "sys_menu_left.aspx?Event=DeleteMenu"), left.Form().Fields);
		Assert.Equal(200, left.Status);
		Assert.DoesNotContain(name, left.Text);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_软件菜单 WHERE 菜单编号 = @i", ("@i", id)));
	}

	/// <summary>修改 with another 顺序: the menus between the old and the new place move by one, so no two share it.</summary>
	[Fact]
	public void Menu_edit_to_an_earlier_place_moves_the_siblings_down()
	{
		var b = fx.Login();
		var name = Unique("菜单");
		// The seeded parent goes last in group 2, and its children A, B and C take the places 1, 2
		// and 3.
		int order = fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_软件菜单 WHERE 组别 = 2") + 1;
		fx.Execute(@"INSERT INTO 基础信息_软件菜单 (组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小)
			VALUES (2, @n, @o, 1, 2, N'', N'', N'', N'')", ("@n", name), ("@o", order));
		int parent = fx.Scalar<int>("SELECT 菜单编号 FROM 基础信息_软件菜单 WHERE 菜单名称 = @n", ("@n", name));
		foreach (var (child, o) in new[] { ("A", 1), ("B", 2), ("C", 3) })
			fx.Execute(@"INSERT INTO 基础信息_软件菜单 (组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小)
				VALUES (@p, @n, @o, 1, 3, N'BaseInfo/UserManage/x.aspx', N'', N'', N'')", ("@p", parent), ("@n", name + child), ("@o", o));
		int c = fx.Scalar<int>("SELECT 菜单编号 FROM 基础信息_软件菜单 WHERE 菜单名称 = @n", ("@n", name + "C"));
		try
		{
			var entry = OpenEntry(b, "sys_menu.aspx");
			var top = entry.Frame("frame_top");
			// Loads C in the main frame the way a tree click would.
			entry.Frame("frame_left").Get("sys_menu_main.aspx?MenuID=" + c);
			top = top.Form().Submit();
			var r = top.Form().Toolbar("Toolbar1", "btnEdit");
			var edit = r.Get("sys_menu_edit_frame.aspx");
			r.Form().Toolbar("Toolbar2", "btnEditSave");
			var ef = edit.Form();
			// Moving C to place 1 shifts A and B down by one, giving A 2, B 3 and C 1.
			ef.Select("ddlOrder", "1");
			edit = ef.Submit();
			Assert.True(edit.Alerts.Count == 0, string.Join(" | ", edit.Alerts));
			var orders = fx.Query("SELECT 菜单名称, 顺序 FROM 基础信息_软件菜单 WHERE 组别 = @p", ("@p", parent)).Rows.Cast<System.Data.DataRow>()
				.ToDictionary(row => row[0].ToString().Substring(name.Length), row => Convert.ToInt32(row[1]));
			Assert.Equal(new Dictionary<string, int> { ["A"] = 2, ["B"] = 3, ["C"] = 1 }, orders);
		}
		finally
		{
			// Removes the children (组别 = parent) and the parent itself.
			fx.Execute("DELETE FROM 基础信息_软件菜单 WHERE 组别 = @p OR 菜单编号 = @p", ("@p", parent));
		}
	}

	[Fact]
	public void Message_add_edit_and_delete()
	{
		var b = fx.Login();
		// Random numbers from 900000 to 989999 for the message.
		int no = 900000 + Random.Shared.Next(90000);
		var j = Open(b, "sys_msg.aspx");
		var frame = OpenDialog(j.Top, "btnAdd", "sys_msg_add_dialog.aspx");
		SaveDialog(frame, "btnSave", f =>
		{
			f["txtInfoID"] = no.ToString();
			f["txtInfo"] = "测试提示";
		});
		j.Main = j.Main.Form().Submit();
		Assert.Equal("测试提示", fx.Scalar<string>("SELECT 提示内容 FROM 基础信息_信息提示 WHERE 提示编号 = @n", ("@n", no)));
		Assert.Contains("测试提示", j.Main.Text);

		SelectRow(j, "提示编号", no.ToString());
		frame = OpenDialog(j.Top, "btnEdit", "sys_msg_edit_dialog.aspx");
		SaveDialog(frame, "btnSave", f => f["txtInfo"] = "改过的提示");
		j.Main = j.Main.Form().Submit();
		Assert.Equal("改过的提示", fx.Scalar<string>("SELECT 提示内容 FROM 基础信息_信息提示 WHERE 提示编号 = @n", ("@n", no)));

		SelectRow(j, "提示编号", no.ToString());
		ConfirmDelete(j, "sys_msg_top");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_信息提示 WHERE 提示编号 = @n", ("@n", no)));
	}

	[Fact]
	public void Help_add_edit_and_delete()
	{
		var b = fx.Login();
		var file = "Test/" + Unique("h") + ".aspx";
		var j = Open(b, "sys_help.aspx");
		var frame = OpenDialog(j.Top, "btnAdd", "sys_help_add_dialog.aspx");
		SaveDialog(frame, "btnSave", f =>
		{
			f["txtFileName"] = file;
			f["txtHelpTitle"] = "测试帮助";
			f["txtHelpContent"] = "第一行\r\n第二行";
		});
		j.Main = j.Main.Form().Submit();
		// The line break in the content is stored as <br>.
		Assert.Equal("第一行<br>第二行", fx.Scalar<string>("SELECT 帮助内容 FROM 系统数据_帮助文件 WHERE 文件名称 = @f", ("@f", file)));

		SelectRow(j, "文件名称", file);
		frame = OpenDialog(j.Top, "btnEdit", "sys_help_edit_dialog.aspx");
		// The edit dialog shows line breaks again; the Replace calls turn any \n or \r\n into \r\n
		// before comparing.
		Assert.Equal("第一行\r\n第二行", frame.Form()["txtHelpContent"].Replace("\r\n", "\n").Replace("\n", "\r\n"));
		SaveDialog(frame, "btnSave", f => f["txtHelpTitle"] = "改过的帮助");
		j.Main = j.Main.Form().Submit();
		Assert.Equal("改过的帮助", fx.Scalar<string>("SELECT 帮助标题 FROM 系统数据_帮助文件 WHERE 文件名称 = @f", ("@f", file)));

		SelectRow(j, "文件名称", file);
		ConfirmDelete(j, "sys_help_top");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 系统数据_帮助文件 WHERE 文件名称 = @f", ("@f", file)));
	}

	[Fact]
	public void Log_shows_the_actions_and_deletes_a_row()
	{
		var b = fx.Login();
		var account = Unique("l");
		AddUser(b, account, "x", "01");                  // logged as 增加用户成功！ (menu 4)

		var j = Open(b, "sys_log.aspx");
		Assert.Contains("增加用户成功！", j.Main.Text);
		// Takes the newest such entry by 日志时间; the number is read as an object and turned into
		// text to match the grid cell.
		var no = fx.Scalar<object>("SELECT TOP 1 顺序编号 FROM 基础信息_用户日志 WHERE 事件描述 = N'增加用户成功！' ORDER BY 日志时间 DESC").ToString();

		SelectRow(j, "顺序编号", no);
		ConfirmDelete(j, "sys_log_top");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_用户日志 WHERE 顺序编号 = @n", ("@n", no)));
		Assert.True(RowIndex(j.Main, "顺序编号", no) < 0);
	}

	[Fact]
	public void Own_password_change_takes_effect()
	{
		var admin = fx.Login();
		var account = Unique("p");
		AddUser(admin, account, "old1", "01");

		var b = fx.Login(account, "old1");
		var entry = OpenEntry(b, "sys_idedit.aspx");
		// The password form lives in frame_dialog of the entry page.
		var frame = entry.Frame("frame_dialog");
		var f = frame.Form();
		f["txtOldPass"] = "old1";
		f["txtNewPass"] = "new1";
		f["txtPassAgain"] = "new1";
		var r = f.Toolbar("Toolbar1", "btnSave");

		// A single alert follows the save.
		Assert.Single(r.Alerts);
		Assert.Equal("new1", fx.Scalar<string>("SELECT 用户口令 FROM 基础信息_用户口令 WHERE 用户帐号 = @a", ("@a", account)).Trim());
		// The new password logs in, and a fresh browser with the old one ends on Login.aspx.
		fx.Login(account, "new1");
		Assert.EndsWith("/Login.aspx", fx.NewBrowser().Login(account, "old1").Url.AbsolutePath);
		// The change is logged once for the account under menu 3.
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_用户日志 WHERE 用户帐号 = @a AND 菜单编号 = 3", ("@a", account)));
	}

	// ---------------------------------------------------------------- rules, branches, error paths

	[Fact]
	public void A_new_account_can_log_in_and_a_switched_off_one_cannot()
	{
		var account = Unique("n");
		AddUser(fx.Login(), account, "pw1", "01");

		// A fresh browser logs in as the new account and lands on Default.aspx.
		var page = fx.NewBrowser().Login(account, "pw1");
		Assert.EndsWith("/Default.aspx", page.Url.AbsolutePath);

		fx.Execute("UPDATE 基础信息_用户口令 SET 开关 = 0 WHERE 用户帐号 = @a", ("@a", account));
		// With 开关 set to 0, the same login ends on Login.aspx.
		Assert.EndsWith("/Login.aspx", fx.NewBrowser().Login(account, "pw1").Url.AbsolutePath);
	}

	[Fact]
	public void A_position_without_the_menu_does_not_get_the_page()
	{
		var admin = fx.Login();
		var position = Unique("Q").Substring(0, 7);
		var account = Unique("q");
		AddPosition(admin, position, "无权限岗位");
		AddUser(admin, account, "pw", position);

		var b = fx.Login(account, "pw");
		// The menu tree is the contents frame of Default.aspx.
		var left = b.Get("Default.aspx").Frame("contents");
		Assert.DoesNotContain("用户管理", left.Text);
		var page = b.Get(Dir + "sys_user.aspx");
		// Requesting the page directly without the right sends the browser to Login.aspx.
		Assert.EndsWith("/Login.aspx", page.Url.AbsolutePath);

		// once the position has the menu, the user gets the page
		GrantMenu(admin, position, 4);
		// A fresh login picks up the newly granted right.
		var b2 = fx.Login(account, "pw");
		Assert.Contains("用户管理", b2.Get("Default.aspx").Frame("contents").Text);
		Assert.EndsWith("/sys_user.aspx", b2.Get(Dir + "sys_user.aspx").Url.AbsolutePath);
	}

	[Fact]
	public void A_duplicate_account_is_refused()
	{
		var j = Open(fx.Login(), "sys_user.aspx");
		var frame = OpenDialog(j.Top, "btnAdd", "sys_user_add_dialog.aspx");
		var f = frame.Form();
		// The fixture's admin account exists already, so the add must fail.
		f["txtUserName"] = fx.AdminAccount;
		f["txtPassword"] = "other";
		var r = f.Toolbar("Toolbar1", "btnSave");

		Assert.Single(r.Alerts);
		// The dialog does not return, and admin's row and password stay as they were.
		Assert.False(Returned(r));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_用户口令 WHERE 用户帐号 = @a", ("@a", fx.AdminAccount)));
		Assert.Equal(fx.AdminPassword, fx.Scalar<string>("SELECT 用户口令 FROM 基础信息_用户口令 WHERE 用户帐号 = @a", ("@a", fx.AdminAccount)).Trim());
	}

	[Fact]
	public void An_empty_account_or_password_is_refused()
	{
		var j = Open(fx.Login(), "sys_user.aspx");
		var frame = OpenDialog(j.Top, "btnAdd", "sys_user_add_dialog.aspx");
		// The count taken before both tries must be unchanged at the end.
		int before = fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_用户口令");

		var f = frame.Form();
		f["txtUserName"] = "";
		f["txtPassword"] = "x";
		var r = f.Toolbar("Toolbar1", "btnSave");
		Assert.Single(r.Alerts);

		// The second try starts from the form of the refused page.
		f = r.Form();
		f["txtUserName"] = Unique("z");
		f["txtPassword"] = "";
		r = f.Toolbar("Toolbar1", "btnSave");
		Assert.Contains("密码不能为空！", r.Alerts);

		Assert.Equal(before, fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_用户口令"));
	}

	[Fact]
	public void A_duplicate_position_is_refused()
	{
		var j = Open(fx.Login(), "sys_jobid.aspx");
		var frame = OpenDialog(j.Top, "btnAdd", "sys_jobid_add_dialog.aspx");
		var f = frame.Form();
		f["txtPositionID"] = "01";
		f["txtPositionName"] = "重复";
		var r = f.Toolbar("Toolbar1", "btnSave");

		Assert.Single(r.Alerts);
		// Position 01 keeps its stored name.
		Assert.Equal("系统管理员", fx.Scalar<string>("SELECT 岗位名称 FROM 基础信息_岗位编号 WHERE 岗位编号 = '01'").Trim());
	}

	[Fact]
	public void A_wrong_old_password_or_a_mismatched_repeat_changes_nothing()
	{
		var admin = fx.Login();
		var account = Unique("w");
		AddUser(admin, account, "keep", "01");
		var b = fx.Login(account, "keep");
		var frame = OpenEntry(b, "sys_idedit.aspx").Frame("frame_dialog");

		var f = frame.Form();
		f["txtOldPass"] = "wrong";
		f["txtNewPass"] = "n1";
		f["txtPassAgain"] = "n1";
		var r = f.Toolbar("Toolbar1", "btnSave");
		// A wrong old password gives a single alert.
		Assert.Single(r.Alerts);

		f = r.Form();
		f["txtOldPass"] = "keep";
		f["txtNewPass"] = "n1";
		f["txtPassAgain"] = "n2";
		r = f.Toolbar("Toolbar1", "btnSave");
		// Differing new passwords give a single alert too.
		Assert.Single(r.Alerts);

		// The stored password is still keep after both refusals.
		Assert.Equal("keep", fx.Scalar<string>("SELECT 用户口令 FROM 基础信息_用户口令 WHERE 用户帐号 = @a", ("@a", account)).Trim());
	}

	[Fact]
	public void Every_page_of_the_folder_is_served()
	{
		var b = fx.Login();
		Job j;
		var root = Path.Combine(fx.RepoRoot, "src", "BaseInfo", "UserManage");
		var failed = new List<string>();
		// Walks every .aspx under the module's source folder, in sorted order.
		foreach (var file in Directory.GetFiles(root, "*.aspx", SearchOption.AllDirectories).OrderBy(f => f))
		{
			var rel = Path.GetRelativePath(root, file).Replace('\\', '/');
			if (rel == "parameter_edit_frame.aspx")
				continue;                                // needs the 参数规则 grid's selection (BaseInfo/SoftwareInfo)
			if (rel.StartsWith("sys_msg") || rel.StartsWith("sys_Message"))
			{
				j = Open(b, "sys_msg.aspx");             // the dialogs read the selection of their own grid
				SelectRow(j, "提示编号", "1001");
			}
			else if (rel.Contains("edit"))
			{
				j = Open(b, "sys_user.aspx");            // an edit dialog opens only with a row selected
				SelectRow(j, "用户帐号", "admin");
			}
			var p = b.Get(Dir + rel);
			// A page fails on a status other than 200, on Server Error in its text, or on a
			// redirect to Login.aspx. Failures are gathered so one run lists them all.
			if (p.Status != 200 || p.Text.Contains("Server Error") || p.Url.AbsolutePath.EndsWith("/Login.aspx"))
				failed.Add(rel + " -> " + p.Status + " " + p.Url.AbsolutePath);
		}
		Assert.True(failed.Count == 0, string.Join("\n", failed));
	}
}
