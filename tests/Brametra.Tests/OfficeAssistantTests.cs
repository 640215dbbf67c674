/*
 * Runs the 个人办公 pages end to end through the fixture's browser pages, seeding and checking SQL
 * tables directly through the fixture's Execute and Scalar calls. Each test opens an entry or
 * frame and fills the page's form. It presses a toolbar button, then requests the URL that the
 * returned script names, doing by hand what the browser's script would do. It asserts on alerts,
 * scripts, page text and rows written. Names come from Key, so reruns on the shared database find
 * their own rows. Tests that need an approval flow first delete every flow of their category, so
 * the flow they insert is the only one the page can find.
 */
using System.Text.RegularExpressions;
using Xunit;
using static Brametra.Tests.Jobs;

namespace Brametra.Tests;

/// <summary>
/// Office/assistant, Office/assistant/File, Office/document (个人办公): 个人文件柜, 通讯录, 事务申请, 考勤登记,
/// 今日工作, 公文办理, 公告通知浏览.
/// </summary>
[Collection("brametra")]
public class OfficeAssistantTests
{
	/// <summary>
	/// Collection fixture that xUnit hands to the constructor for the "brametra" collection. Tests
	/// in one collection do not run in parallel, which these tests rely on, since several of them
	/// delete and refill shared tables.
	/// </summary>
	readonly BrametraFixture fx;
	public OfficeAssistantTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Menu group under which OpenEntry and Open look up each entry; the announcement and mail
	/// tests pass other groups by hand.
	/// </summary>
	const string Group = "个人办公";
	/// <summary>
	/// Appends the first six hex digits of a fresh GUID in "N" format to the prefix, so Key("夹")
	/// gives 夹 followed by six characters from 0-9 and a-f. That keeps names unique enough for rows
	/// that are later found by name.
	/// </summary>
	static string Key(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 6);

	/// <summary>Each entry of the group opens from the menu, and so do the frames it holds.</summary>
	[Theory]
	[InlineData("Office/assistant/SelfFile.aspx", "frame_top", "frame_left", "frame_main", "frame_below")]
	[InlineData("Office/assistant/address.aspx", "frame_top")]
	[InlineData("Office/assistant/application.aspx", "frame_top", "frame_left", "frame_middle", "frame_main")]
	[InlineData("Office/assistant/timecard.htm", "frame_top", "frame_left", "frame_main")]
	[InlineData("Office/assistant/todaywork.aspx")]
	[InlineData("Office/document/beonthemove.aspx", "frame_top", "frame_left", "frame_main")]
	[InlineData("Office/document/proclaim.aspx", "frame_top", "frame_main")]
	public void EntryOpensWithItsFrames(string entry, params string[] frames)
	{
		// For the entries with no frames listed, the loop runs zero times, so only OpenEntry
		// itself has to succeed.
		var page = OpenEntry(fx.Login(), Group, entry);
		foreach (var f in frames)
			Assert.Equal(200, page.Frame(f).Status);
	}

	/// <summary>个人文件柜: a folder is added (an empty or repeated name is refused), a file is saved into it
	/// (not without content), listed and shown below the list.</summary>
	[Fact]
	public void FileIsSavedInANewFolder()
	{
		// Both names are unique, so the later lookups by 分类名称 and 文件名称 match only this run's rows.
		string folder = Key("夹"), name = Key("文件");
		var left = OpenEntry(fx.Login(), Group, "Office/assistant/SelfFile.aspx").Frame("frame_left");
		// Fetches a fresh AddFolder.aspx form on every call, so each attempt posts only its own
		// folder name and not what an earlier post left in the form.
		Page AddFolder(string n)
		{
			var f = left.Get("AddFolder.aspx").Form();
			f["txtFolderName"] = n;
			return f.Toolbar("f_toolbar1", "btnSave");
		}
		// The order matters: the empty name comes first, the new name then succeeds, and the same
		// name posted again must hit the duplicate check.
		Assert.Contains("文件夹名称不能为空！", AddFolder("").Alerts);
		// On success the dialog hands the name back to its opener through window.returnValue,
		// which is what the tree would read.
		Assert.True(AddFolder(folder).HasScript("window.returnValue='" + folder + "'"));
		Assert.Contains("这个文件夹已经存在，请重新命名！", AddFolder(folder).Alerts);
		Assert.Contains(folder, left.Get("File_left.aspx").Text);

		// The folder number is looked up under admin, the account every other query in this class
		// names for the logged-in user; it becomes the FolderNO of the pages that follow.
		int no = fx.Scalar<int>("SELECT 分类编号 FROM 协同办公_文件分类 WHERE 分类名称 = @n AND 用户帐号 = 'admin'", ("@n", folder));
		var page = left.Get("NewFilePage.aspx?FolderNO=" + no);
		// Fills a fresh NewFilePage form each call and sends it as a multipart post with the
		// inputAttach file field, plus the f_toolbar btnOK fields that a click on the toolbar
		// would add.
		Page Save(string content)
		{
			var f = page.Form();
			f["txtFileName"] = name;
			f["txtFileContent"] = content;
			return PostMultipart(page, f, page.Url, new[] { "inputAttach" }, ToolbarFields(page, "f_toolbar", "btnOK"));
		}
		Assert.Contains("'文件内容'不能为空！", Save("").Alerts);
		// A saved file sends the frame back to the folder's File_main list, carrying the same
		// FolderNO.
		Assert.True(Save("年度合同").HasScript("File_main.aspx?FolderNO=" + no));
		// The file number is looked up by name within the folder, because File_below.aspx is
		// addressed by FileNO.
		int file = fx.Scalar<int>("SELECT 文件编号 FROM 协同办公_文件内容 WHERE 文件名称 = @n AND 分类编号 = @c", ("@n", name), ("@c", no));
		Assert.Contains(name, left.Get("File_main.aspx?FolderNO=" + no).Text);
		Assert.Contains("年度合同", left.Get("File_below.aspx?FileNO=" + file).Html);

		// 删除 (the tree's web service) takes the session user's folder with its file, whatever user the call names
		fx.Execute("INSERT INTO 协同办公_文件分类 (分类名称, 用户帐号) VALUES (@n, 'zhang')", ("@n", folder));
		// The web service is posted to directly, with form fields named after its parameters.
		// sUserID names the other account, so a delete that followed that parameter would hit the
		// wrong folder.
		var del = left.Browser.Post(new Uri(left.Url, "FileTreeWebService.asmx/DeleteTreeNode"),
			new Dictionary<string, string> { ["sContextNodeText"] = folder, ["sUserID"] = "zhang", ["applicationPath"] = "" });
		// Passes the response text as the message, so a failing call shows the service's error.
		Assert.True(del.Status == 200, del.Text);
		// The admin folder's files are gone, because the count is made by the admin folder's
		// number.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_文件内容 WHERE 分类编号 = @c", ("@c", no)));
		// Only the other account's same-named row should be left, so a name lookup that returns
		// that account shows the admin folder row itself was deleted.
		Assert.Equal("zhang", fx.Scalar<string>("SELECT 用户帐号 FROM 协同办公_文件分类 WHERE 分类名称 = @n", ("@n", folder)));
	}

	/// <summary>通讯录: 增加, 继续 and 保存 save two entries (a nameless one is refused; after 保存 the toolbar returns to 保存),
	/// the list shows them, 修改 saves the picked one, 删除 removes both picked.</summary>
	[Fact]
	public void AddressBookEntriesAreAddedEditedAndDeleted()
	{
		string n1 = Key("张"), n2 = Key("李");
		// Gives the toolbar page and the main page as Top and Main; the toolbar reference is
		// replaced below as the pages move on.
		var j = Open(fx.Login(), Group, "Office/assistant/address.aspx");
		var top = j.Top.Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(top.HasScript("address_add.aspx"));
		// Mirrors a toolbar click on address_top followed by the script that submits address_add.
		// It takes the button's fields, posts them, checks for the submit script, then posts the
		// add form with the name and mobile number.
		Page Save(string button, Page form, string name, string mobile)
		{
			// the page's script points the form back at address_top.aspx (without ?Event=)
			var tf = top.Form();
			// Copies the hidden fields a Toolbar2 click would set into the current toolbar form,
			// before the form is posted by hand.
			foreach (var (n, v) in ToolbarFields(top, "Toolbar2", button))
				tf[n] = v;
			var t = top.Browser.Post(new Uri(top.Url, "address_top.aspx"), tf.Fields);
			Assert.True(t.HasScript("address_add.submit()"), string.Join("\n", t.Scripts));
			// Only 保存 replaces the remembered toolbar page. After 继续 the next call posts again
			// from the same toolbar state, while after 保存 the later steps must start from the page
			// the save returned.
			if (button == "btnSave")
				top = t;
			var f = form.Form();
			f["txtName"] = name;
			f["txtMobile"] = mobile;
			return f.Submit();
		}
		var add = j.Main.Get("address_add.aspx");
		Assert.Contains("姓名不能为空！", Save("btnNext", add, "", "1390000").Alerts);
		// 继续 keeps the dialog open: the script reloads an empty address_add.aspx for the next
		// entry.
		Assert.True(Save("btnNext", add, n1, "13900001111").HasScript("location=\"address_add.aspx\""));
		var r = Save("btnSave", add, "", "1390000");
		Assert.Contains("姓名不能为空！", r.Alerts);
		// A refused 保存 asks the toolbar to reload with Event=MissSave, which the next line does by
		// hand so the toolbar is back to its pre-save state.
		Assert.True(r.HasScript("address_top.aspx?Event=MissSave"));
		top = top.Get("address_top.aspx?Event=MissSave");
		// A successful 保存 leaves address_add and reloads the list.
		Assert.True(Save("btnSave", add, n2, "13900002222").HasScript("address_main.aspx"));
		// After 保存 the toolbar page offers 增加 again.
		Assert.Contains("btnAdd", top.Html);

		var main = j.Main.Get("address_main.aspx");
		Assert.Contains(n2, main.Text);
		int id1 = fx.Scalar<int>("SELECT 人员编号 FROM 协同办公_通讯记录 WHERE 姓名 = @n", ("@n", n1));
		int id2 = fx.Scalar<int>("SELECT 人员编号 FROM 协同办公_通讯记录 WHERE 姓名 = @n", ("@n", n2));
		var f = main.Form();
		// Posting the clicked row index is how the grid reports a click. RowIndex finds n1's row
		// by the 姓名 column, so the row number does not depend on the list's order.
		f["DataGridPro1_iMouseClickedRowIndex"] = RowIndex(main, "姓名", n1).ToString();
		// The grid answers with a script passing the entry's 人员编号 to DataGridPro1_Selected; the
		// test then does by hand what that function does to the toolbar.
		Assert.True(f.Submit().HasScript("DataGridPro1_Selected(\"" + id1 + "\")"));
		var t = top.Form();
		// The toolbar form keeps the picked key in txtSelect. Submitting it returns a toolbar on
		// which 修改 knows which entry to open.
		t["txtSelect"] = id1.ToString();
		t = t.Submit().Form();
		var edit = t.Toolbar("Toolbar1", "btnEdit");
		// 修改 opens address_add with keyWord set to the picked 人员编号, so the form loads that entry.
		Assert.True(edit.HasScript("address_add.aspx?keyWord=" + id1));
		top = edit;
		var form = j.Main.Get("address_add.aspx?keyWord=" + id1);
		// The edit form is filled from the saved row, so the mobile number given under 继续 comes
		// back unchanged.
		Assert.Equal("13900001111", form.Form()["txtMobile"]);
		Save("btnSave", form, n1, "13911113333");
		Assert.Equal("13911113333", fx.Scalar<string>("SELECT 手机 FROM 协同办公_通讯记录 WHERE 人员编号 = @k", ("@k", id1)));

		t = top.Form();
		// Several picked entries are sent as a comma-separated list of 人员编号, which is how both are
		// deleted at once.
		t["txtSelect"] = id1 + "," + id2;
		j.Top = t.Submit();
		// The toolbar page name is passed to ConfirmDelete, which carries out the confirmed delete
		// on the Job.
		ConfirmDelete(j, "address_top");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_通讯记录 WHERE 人员编号 IN (@a, @b)", ("@a", id1), ("@b", id2)));
	}

	/// <summary>协同办公_事务登记.登记时间 holds the text the registers compare by LEFT(登记时间, 7) with a month
	/// (事务审批's 办公用品领用 register): a November register is printed for 2026-11, an October one is not.</summary>
	[Fact]
	public void SuppliesRegisterIsPrintedForItsMonth()
	{
		string nov = Key("领用"), oct = Key("领用"), item = Key("YP");
		// Builds a 登记序号 in the range 800001 to 900000 from the current maximum: a maximum of
		// 800123 gives 800124, and an empty table gives 800001. The two rows use this number and
		// the next one.
		int no = 800000 + fx.Scalar<int>("SELECT COALESCE(MAX(登记序号), 0) % 100000 + 1 FROM 协同办公_事务登记");
		// A stock item with a unique name, so the register's lines can point at an item that
		// exists.
		fx.Execute("INSERT INTO 协同办公_用品库存 (用品名称, 单位, 平均进价, 入库数量, 仓库数量, 序号) VALUES (@i, N'支', 2, 0, 0, 1)", ("@i", item));
		int id = fx.Scalar<int>("SELECT MAX(用品编号) FROM 协同办公_用品库存 WHERE 用品名称 = @i", ("@i", item));
		// The 登记时间 strings differ in their first seven characters (year and month), which is all
		// the print page compares with its date parameter; the second row falls in the month
		// before.
		fx.Execute("INSERT INTO 协同办公_事务登记 (登记序号, 登记时间, 事由, 部门, 经办人) VALUES (@n, N'2026-11-05 09:30:00', @a, N'行政部', N'admin'), (@n + 1, N'2026-10-28 10:00:00', @b, N'行政部', N'admin');" +
			"INSERT INTO 协同办公_用品登记 (用品编号, 登记序号, 领用数量) VALUES (@i, @n, 3), (@i, @n + 1, 4)",
			("@i", id.ToString()), ("@n", no), ("@a", nov), ("@b", oct));
		var b = fx.Login();
		var page = b.Get("Office/ExamineApprove/Print_GWFY.aspx");
		// The print request is posted with the page's own form fields and the action and month in
		// the query string, the way the page's print button sends them.
		var r = b.Post(new Uri(page.Url, "Print_GWFY.aspx?action=Print&date=2026-11"), page.Form().Fields);
		Assert.Contains(nov, r.Html);
		// The other month's row must be left out, which shows the month comparison filters and is
		// not just a listing of all rows.
		Assert.DoesNotContain(oct, r.Html);
	}

	/// <summary>事务申请 / 用车: 增加 opens the form; without an approval flow for 用车 it is refused; with one the
	/// application, its car request and its approval step are written and listed as pending.</summary>
	[Fact]
	public void CarApplicationIsFiled()
	{
		string reason = Key("用车");
		// Removes every flow of 审请类别 '5' along with its steps, steps first, so the first Apply
		// below finds no flow whatever earlier runs left.
		fx.Execute("DELETE FROM 协同办公_审批流程 WHERE 入口序号 IN (SELECT 入口序号 FROM 协同办公_审批流程入口 WHERE 审请类别 = '5');" +
			"DELETE FROM 协同办公_审批流程入口 WHERE 审请类别 = '5'");
		var entry = OpenEntry(fx.Login(), Group, "Office/assistant/application.aspx");
		var top = entry.Frame("frame_top").Get("application_top.aspx?action=bus");
		Assert.True(top.Form().Toolbar("Toolbar1", "btnAdd").HasScript("bus_frame_dialog.aspx?Event=btnAdd"));
		// Loads a fresh bus_frame form on each call, fills the car request and posts it as
		// multipart with three empty file fields to the Event=btnOk address.
		Page Apply()
		{
			var form = top.Get("bus_frame.aspx?Event=btnAdd");
			var f = form.Form();
			f["txtRide"] = "3";
			f["txtStartTime"] = "2026-12-20 08:00";
			f["txtEndTime"] = "2026-12-20 18:00";
			f["txtPath"] = "公司-机场";
			f["txtResult"] = reason;
			return PostMultipart(form, f, new Uri(form.Url, "bus_frame.aspx?Event=btnOk"), new[] { "File1", "File2", "File3" });
		}
		Assert.Contains("没有设置流程", Apply().Alerts);

		// The flow entry is named after the unique reason, so its 入口序号 can be looked up by name on
		// the next line.
		fx.Execute("INSERT INTO 协同办公_审批流程入口 (审请类别, 流程名称) VALUES ('5', @n)", ("@n", reason));
		int e = fx.Scalar<int>("SELECT 入口序号 FROM 协同办公_审批流程入口 WHERE 流程名称 = @n", ("@n", reason));
		// Inserts one approval step marked as the flow's entry point (流程入口标志 1), which is enough
		// for the application to find a flow and create its first approval record.
		fx.Execute("INSERT INTO 协同办公_审批流程 (入口序号, 事件流程编号, 事件不同意流程编号, 流程入口标志, 审批点名称, 审批职位, 审批权限, 部门审批标志, 同级流转标志) " +
			"VALUES (@e, N'0', N'0', 1, N'经理审批', N'基础信息_岗位编号.岗位编号=\"01\"', 1, 0, 1)", ("@e", e));
		var r = Apply();
		// Returned checks that the dialog closed itself; the page text is the message if it did
		// not.
		Assert.True(Returned(r), r.Text);
		// The application is looked up by its unique reason, category '5' and 审批否 '0', which is
		// the pending state the list shows.
		int sq = fx.Scalar<int>("SELECT 申请序号 FROM 协同办公_事务申请 WHERE 申请事由 = @r AND 类别 = '5' AND 审批否 = '0'", ("@r", reason));
		Assert.Equal("公司-机场", fx.Scalar<string>("SELECT 用车路径 FROM 协同办公_用车申请 WHERE 申请序号 = @s", ("@s", sq)));
		// Exactly one approval record links the application to the flow entry inserted above.
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_审批建立 WHERE 申请序号 = @s AND 入口序号 = @e", ("@s", sq), ("@e", e)));
		// The 用车 list is requested with D_Bird escaped, because it carries non-ASCII text in the
		// query string.
		Assert.Contains(sq.ToString(), top.Get("bus.aspx?D_Bird=" + Uri.EscapeDataString("用车")).Text);
	}

	/// <summary>事务申请 / 用车 筛选 申请单号 = one of the user's 或者 = another user's: the list keeps to the user's own.</summary>
	[Fact]
	public void CarApplicationFilterKeepsToTheUsersOwn()
	{
		string user = Key("u"), r = Key("用车");
		// Creates a second employee account and one 用车 application per account, both with the same
		// reason, so the two 申请序号 differ only in 填报人.
		fx.Execute("INSERT INTO 基础信息_员工编号 (员工编号, 员工姓名, 用户帐号, 部门编号) VALUES (@u, N'张三', @u, '01');" +
			"INSERT INTO 协同办公_事务申请 (申请人, 申请部门, 类别, 申请事由, 申请时间, 填报人, 审批否, 登记否) VALUES " +
			"('admin', N'总经理室', '5', @r, '2026-12-10', 'admin', '0', 'N'), (@u, N'总经理室', '5', @r, '2026-12-11', @u, '0', 'N')", ("@u", user), ("@r", r));
		string mine = fx.Scalar<int>("SELECT 申请序号 FROM 协同办公_事务申请 WHERE 申请事由 = @r AND 填报人 = 'admin'", ("@r", r)).ToString();
		string other = fx.Scalar<int>("SELECT 申请序号 FROM 协同办公_事务申请 WHERE 申请事由 = @r AND 填报人 = @u", ("@r", r), ("@u", user)).ToString();
		var entry = OpenEntry(fx.Login(), Group, "Office/assistant/application.aspx");
		var top = entry.Frame("frame_top").Get("application_top.aspx?action=bus");
		var main = entry.Frame("frame_main").Get("bus.aspx?D_Bird=" + Uri.EscapeDataString("用车"));
		// Filters for the admin application OR the other account's, so a list that honored only
		// the filter would show both.
		FilterBy(top, "申请单号", mine, other);
		Assert.True(top.Form().Submit().HasScript("bus.aspx?Event=Filter"));
		// The top frame's script asks the main frame to post itself with Event=Filter; the test
		// posts the main form to that address.
		main = main.Browser.Post(new Uri(main.Url, "bus.aspx?Event=Filter"), main.Form().Fields);
		Assert.True(RowIndex(main, "申请单号", mine) >= 0, main.Text);
		// The other account's number must be missing, which shows the list adds the session user's
		// restriction to the filter.
		Assert.True(RowIndex(main, "申请单号", other) < 0, main.Text);
	}

	/// <summary>The 筛选 dialog (filter.htm) of a toolbar: <paramref name="field"/> = a 或者 = b.</summary>
	static void FilterBy(Page top, string field, string a, string b)
	{
		// Opens the toolbar's 筛选 dialog at the fixed filter.htm path and builds two conditions on
		// the same field: the first with no logic choice, the second joined by 或者.
		var f = OpenDialog(top, "btnFilter", "../../CommonUtility/xuUtility/filter.htm").Form();
		f.Select("ddlField", field);
		f["txtFilterValue"] = a;
		// 添加 appends the condition and returns a new form, so the second condition is filled on
		// that page and not on the first.
		f = f.Toolbar("Toolbar1", "btnAdd").Form();
		f.Select("ddlLogic", "或者");
		f.Select("ddlField", field);
		f["txtFilterValue"] = b;
		// The second condition is added, then 确定 is pressed on the page that results.
		var ok = f.Toolbar("Toolbar1", "btnAdd").Form().Toolbar("Toolbar1", "btnOK");
		// A filter the dialog accepts closes it; any alerts become the failure message.
		Assert.True(Returned(ok), string.Join(" | ", ok.Alerts));
	}

	/// <summary>事务申请 / 办公用品采购 on an empty application table (the first application of a fresh database): 增加
	/// opens the form, two lines are added (增行), the first item picked in the item chooser by a double click before
	/// its date is typed, at a unit price of 25.5, and 保存 writes the application with its lines. The grid's cells (and
	/// 办公用品领用's) name only functions their page defines.</summary>
	[Fact]
	public void FirstStockApplicationIsFiled()
	{
		// Three unique names: the application reason, a stock item (paper) that is seeded, and a
		// second item (pen) typed as free text.
		string reason = Key("采购"), paper = Key("纸"), pen = Key("笔");
		fx.Execute("DELETE FROM 协同办公_事务申请;" +                  // no application yet: MAX(申请序号) is NULL
			"INSERT INTO 协同办公_用品库存 (用品名称, 规格, 单位, 入库数量, 仓库数量) VALUES (@p, @p, N'包', 50, 50);" +
			"DELETE FROM 协同办公_审批流程 WHERE 入口序号 IN (SELECT 入口序号 FROM 协同办公_审批流程入口 WHERE 审请类别 = '2');" +
			"DELETE FROM 协同办公_审批流程入口 WHERE 审请类别 = '2';" +
			"INSERT INTO 协同办公_审批流程入口 (审请类别, 流程名称) VALUES ('2', @n)", ("@n", reason), ("@p", paper));
		// Looks up the flow entry inserted in the batch above; its step is added on the next
		// statement.
		int e = fx.Scalar<int>("SELECT 入口序号 FROM 协同办公_审批流程入口 WHERE 流程名称 = @n", ("@n", reason));
		fx.Execute("INSERT INTO 协同办公_审批流程 (入口序号, 事件流程编号, 事件不同意流程编号, 流程入口标志, 审批点名称, 审批职位, 审批权限, 部门审批标志, 同级流转标志) " +
			"VALUES (@e, N'0', N'0', 1, N'经理审批', N'基础信息_岗位编号.岗位编号=\"01\"', 1, 0, 1)", ("@e", e));
		var b = fx.Login();
		var top = OpenEntry(b, Group, "Office/assistant/application.aspx").Frame("frame_top").Get("application_top.aspx?action=stock");
		Assert.True(top.Form().Toolbar("Toolbar1", "btnAdd").HasScript("application_stock.aspx?Event=btnAdd"));
		var dlg = top.Get("application_stock.aspx?Event=btnAdd");
		var head = dlg.Frame("frame_top");
		var lines = dlg.Frame("frame_main");
		// Posts the lines frame with an Event and stores the response back into lines, so each
		// later post, and each URL built from lines.Url, starts from the newest grid.
		Page Lines(string ev, Form f) => lines = b.Post(new Uri(lines.Url, "application_stock_main.aspx?Event=" + ev), f.Fields);
		// The head toolbar's 增行 only calls a script function; the test does that function's work
		// by posting btnAddAdd to the lines frame.
		Assert.True(head.Form().Toolbar("Toolbar1", "btnAddAdd").HasScript("btnAddAdd()"));
		var lf = Lines("btnAddAdd", lines.Form()).Form();
		// The 办公用品领用 lines page is loaded too, so its grid can be checked the same way in the loop
		// below.
		var neck = b.Get(new Uri(lines.Url, "application_neckthings_main.aspx?Event=btnAdd"));
		foreach (var p in new[] { lines, b.Post(new Uri(neck.Url, "application_neckthings_main.aspx?Event=btnAddAdd"), neck.Form().Fields) })
			foreach (Match m in Regex.Matches(p.Html, @"on\w+=""return (\w+)\("))
				Assert.Contains("function " + m.Groups[1].Value + "(", p.Html);
		// Opens the item chooser relative to the lines page and works in its main frame.
		var things = lines.Get("../ComManage/work_main_purchase_manage_add_main_things.aspx").Frame("frame_main");
		var tf = things.Form();
		// Sets both the clicked and the double-clicked row to the paper item's row, in column 0,
		// as a real double click would post.
		tf["DataGridPro1_iMouseClickedRowIndex"] = tf["DataGridPro1_iMouseDblClickedRowIndex"] = RowIndex(things, "办公用品名称", paper).ToString();
		tf["DataGridPro1_iMouseDblClickedColumnIndex"] = "0";
		Assert.True(Returned(tf.Submit()));
		// Names the grid cell that is to receive the chosen item, then posts the lines page with
		// no Event.
		lf["hideBox"] = "Row0Column1";                               // 要求日期 still empty
		// The assignment inside the expression updates lines as well as the form, so the next
		// Lines call posts from the page that now holds the item.
		lf = (lines = b.Post(new Uri(lines.Url, "application_stock_main.aspx"), lf.Fields)).Form();
		// The item chosen in the dialog now fills the first line's name cell.
		Assert.Equal(paper, lf["Row0Column1"]);
		lf["Row0Column2"] = "10";
		lf["Row0Column3"] = "25.5";
		// 金额 is typed in as 数量 × 单价, 10 × 25.5 = 255; the test enters it rather than leaving it to
		// page script.
		lf["Row0Column4"] = "255";
		lf["Row0Column5"] = "2026-12-20";
		// A second 增行 posts the first line's values, so they are kept while a new row is added.
		lf = Lines("btnAddAdd", lf).Form();
		lf["Row1Column1"] = pen;
		lf["Row1Column2"] = "20";
		lf["Row1Column3"] = "2";
		// 20 × 2 = 40, so the two 金额 add up to 255 + 40 = 295, the total checked below.
		lf["Row1Column4"] = "40";
		lf["Row1Column5"] = "2026-12-20";
		var hf = head.Form();
		hf["txtResult"] = reason;
		// The save button only calls the script btnSave; the next two posts do that script's work.
		Assert.True(hf.Toolbar("Toolbar1", "btnAddSave").HasScript("btnSave();"));
		// The head is posted with Event=AddSave first, and its response must name the lines page's
		// AddSave, which is posted next with the grid's fields.
		head = b.Post(new Uri(head.Url, "application_stock_top.aspx?Event=AddSave"), hf.Fields);
		Assert.True(head.Status == 200 && head.HasScript("application_stock_main.aspx?Event=AddSave"), head.Text);
		var saved = Lines("AddSave", lf);
		Assert.True(saved.Alerts.Count == 0, string.Join(" | ", saved.Alerts));
		Assert.True(saved.HasScript("application_stock_top.aspx?Event=Success"), string.Join("\n", saved.Scripts));
		Assert.Equal("2", fx.Scalar<string>("SELECT 类别 FROM 协同办公_事务申请 WHERE 申请事由 = @r", ("@r", reason)));
		// SUM(金额) over both lines must be 295, the 255 and 40 typed above; the CAST turns the sum
		// into an int for the comparison.
		Assert.Equal(295, fx.Scalar<int>("SELECT CAST(SUM(金额) AS int) FROM 协同办公_采购申请明细表 WHERE 品名规格 IN (@a, @b)", ("@a", paper), ("@b", pen)));
		// The unit price is stored with its fraction, read back as a double.
		Assert.Equal(25.5, fx.Scalar<double>("SELECT 单价 FROM 协同办公_采购申请明细表 WHERE 品名规格 = @a", ("@a", paper)));
	}

	/// <summary>办公用品领用: an application whose line names an item not in stock is refused before anything is
	/// written.</summary>
	[Fact]
	public void SuppliesApplicationWithAnUnknownItemWritesNothing()
	{
		string reason = Key("领用");
		// As in the other application tests, every flow of the category ('1' here) is removed and
		// a single one is inserted under the unique reason.
		fx.Execute("DELETE FROM 协同办公_审批流程 WHERE 入口序号 IN (SELECT 入口序号 FROM 协同办公_审批流程入口 WHERE 审请类别 = '1');" +
			"DELETE FROM 协同办公_审批流程入口 WHERE 审请类别 = '1';" +
			"INSERT INTO 协同办公_审批流程入口 (审请类别, 流程名称) VALUES ('1', @n)", ("@n", reason));
		int e = fx.Scalar<int>("SELECT 入口序号 FROM 协同办公_审批流程入口 WHERE 流程名称 = @n", ("@n", reason));
		fx.Execute("INSERT INTO 协同办公_审批流程 (入口序号, 事件流程编号, 事件不同意流程编号, 流程入口标志, 审批点名称, 审批职位, 审批权限, 部门审批标志, 同级流转标志) " +
			"VALUES (@e, N'0', N'0', 1, N'经理审批', N'基础信息_岗位编号.岗位编号=\"01\"', 1, 0, 1)", ("@e", e));
		var b = fx.Login();
		var top = OpenEntry(b, Group, "Office/assistant/application.aspx").Frame("frame_top").Get("application_top.aspx?action=neckthings");
		var dlg = top.Get("application_neckthings.aspx?Event=btnAdd");
		var head = dlg.Frame("frame_top");
		var main = dlg.Frame("frame_main");
		// A 增行 post first, so the grid has a Row0 to fill.
		var lf = b.Post(new Uri(main.Url, "application_neckthings_main.aspx?Event=btnAddAdd"), main.Form().Fields).Form();
		// A Key name was never put in stock, so the lookup of the item fails.
		lf["Row0Column1"] = Key("无此用品");
		lf["Row0Column4"] = "3";
		var hf = head.Form();
		hf["txtResult"] = reason;
		// The head is saved first, and the lines after it at the same folder's address, in the
		// same order as the stock test.
		head = b.Post(new Uri(head.Url, "application_neckthings_top.aspx?Event=AddSave"), hf.Fields);
		var saved = b.Post(new Uri(head.Url, "application_neckthings_main.aspx?Event=AddSave"), lf.Fields);
		Assert.Contains("用品名称不存在！", saved.Alerts);
		// No application row with the unique reason exists, so the refusal came before the
		// application itself was written.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_事务申请 WHERE 申请事由 = @r", ("@r", reason)));
	}

	/// <summary>考勤登记: 上班/下班登记 writes the day's next registration (up to the shifts set); 外出 without a
	/// reason is refused, with one it is written for the chosen leader; 请假 is written from its dialog.</summary>
	[Fact]
	public void TimecardRegistersDutyOutingAndLeave()
	{
		string reason = Key("外出"), leave = Key("请假");
		var j = Open(fx.Login(), Group, "Office/assistant/timecard.htm");
		// CONVERT style 120 gives a text of the form yyyy-mm-dd hh:mi:ss, and nvarchar(10) keeps
		// only the date part, so the count covers admin's registrations from the start of today.
		string today = "SELECT COUNT(*) FROM 协同办公_上下班登记 WHERE 用户帐号 = 'admin' AND 上下班登记时间 >= CONVERT(nvarchar(10), GETDATE(), 120)";
		int before = fx.Scalar<int>(today);
		// Pressing the duty button is the whole registration; the returned page is not used.
		j.Top.Form().Toolbar("ToolbarDuty", "btnDutyRegister");
		// Each press adds one registration, up to two a day: before = 0 gives 1, 1 gives 2, and 2
		// stays 2.
		Assert.Equal(Math.Min(before + 1, 2), fx.Scalar<int>(today));

		// Starts from no type '1' (外出) record for admin before the outing is posted.
		fx.Execute("DELETE FROM 协同办公_考勤登记 WHERE 用户帐号 = 'admin' AND 考勤登记类型 = '1'");
		var top = j.Top.Get("timecard_top.aspx?action=out");
		var main = j.Main.Get("timecard_main_out.aspx");
		// Presses 外出申请 on the top toolbar, then submits the main frame's outing form with the
		// given reason.
		Page Out(string text)
		{
			top.Form().Toolbar("ToolbarOut", "btnAppliedOut");
			var f = main.Form();
			f["txtReason"] = text;
			return f.Submit();
		}
		Assert.Contains("外出原因不能为空！", Out("").Alerts);
		Out(reason);
		// The outing is written unapproved (批示标记 '0'), with admin as the leader asked.
		Assert.Equal("admin", fx.Scalar<string>("SELECT 请示领导帐号 FROM 协同办公_考勤登记 WHERE 处理事宜 = @r AND 考勤登记类型 = '1' AND 批示标记 = '0'", ("@r", reason)));

		var add = j.Top.Get("timecard_leave_add.aspx").Form();
		add["txtReason"] = leave;
		// 确定 on the leave dialog writes the record; only the row count by the unique reason is
		// checked.
		add.Toolbar("Toolbar1", "btnOK");
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_考勤登记 WHERE 处理事宜 = @r AND 考勤登记类型 = '2'", ("@r", leave)));
	}

	/// <summary>考勤登记 / 出差 and 请假 查询 筛选 on 处理事宜 = one listed record 或者 = one the list leaves out: only the
	/// listed one shows.</summary>
	[Theory]
	[InlineData("timecard_GoOnErrands_Query", "出差地区", "3", "状态", "2")]
	[InlineData("timecard_leave_Query", "请假原因", "2", "批示标记", "3")]
	public void TimecardQueryFilterKeepsToItsList(string query, string field, string type, string flag, string listed)
	{
		string a = Key("地"), c = Key("地");
		// Inserts a record carrying the flag value that the query lists, and one with flag '1',
		// which it does not. The flag column name is spliced in from the theory data, since it
		// differs between the two queries.
		fx.Execute("INSERT INTO 协同办公_考勤登记 (处理事宜, 考勤登记类型, " + flag + ", 开始日期, 结束日期, 用户帐号) VALUES " +
			"(@a, @t, @l, '2026-12-01', '2026-12-03', 'admin'), (@c, @t, '1', '2026-12-05', '2026-12-06', 'admin')", ("@a", a), ("@c", c), ("@t", type), ("@l", listed));
		var dlg = Open(fx.Login(), Group, "Office/assistant/timecard.htm").Top.Get(query + "_dialog.htm");
		Page top = dlg.Frame("frame_top"), main = dlg.Frame("frame_main");
		// Filters for both records with 或者; if the list did not keep its own condition, both would
		// show.
		FilterBy(top, field, a, c);
		top.Form().Submit();
		// The main frame is posted again so it shows the filtered list.
		main = main.Form().Submit();
		Assert.True(RowIndex(main, field, a) >= 0, main.Text);
		Assert.True(RowIndex(main, field, c) < 0, main.Text);
	}

	/// <summary>公文办理 / 公文拟制: 新建 opens the form; a document without a title is refused; two are drafted
	/// (办理类别 2, 发文拟制) and listed; the picked one opens by 修改 with its values (外部 read back as the
	/// '0' the pages compare 内外公文标志 with) and is saved again.</summary>
	[Fact]
	public void DocumentsAreDraftedAndEdited()
	{
		string t1 = Key("拟制"), t2 = Key("拟制");
		// A category number from 700001 to 800000, computed like the other banded numbers, and
		// used as both category and 密级 key so the form's two dropdowns can take it.
		int cat = 700000 + fx.Scalar<int>("SELECT COALESCE(MAX(类别序号), 0) % 100000 + 1 FROM 协同办公_公文类别");
		fx.Execute("INSERT INTO 协同办公_公文类别 (类别序号, 类别名称) VALUES (@c, @n); INSERT INTO 协同办公_密级权限 (密级序号, 密级名称, 密级级别) VALUES (@c, N'秘密', N'1')",
			("@c", cat), ("@n", Key("类别")));
		var j = Open(fx.Login(), Group, "Office/document/beonthemove.aspx");
		Assert.True(j.Top.Form().Toolbar("ToolbarWorkOut", "btnWorkOutAdd").HasScript("beonthemove_workout_add_dialog.htm"));
		var dialog = j.Top.Get("beonthemove_workout_add_dialog.htm").Frame("main");
		// Fills the given dialog page's form with the test category, secrecy level, position 0,
		// the title and a number, then presses 确定. A dialog that returns gets its opener list
		// reposted, as the closing dialog would refresh it.
		Page Save(Page form, string title)
		{
			var f = form.Form();
			f["ddlSort"] = cat.ToString();
			f["ddlSecretLevel"] = cat.ToString();
			f["ddlPosition"] = "0";
			f["txtTitle"] = title;
			f["txtDocumentNumber"] = "办字2号";
			var r = f.Toolbar("Toolbar1", "btnAdd");
			if (Returned(r))
				j.Main = j.Main.Form().Submit();
			return r;
		}
		Assert.Contains("公文标题不能为空！", Save(dialog, "").Alerts);
		Assert.True(Returned(Save(dialog, t1)));
		// The second document uses a fresh dialog, since the first one closed on return.
		Assert.True(Returned(Save(j.Top.Get("beonthemove_workout_add_dialog.htm").Frame("main"), t2)));
		// The first draft is found as a 发文拟制 record (办理类别 '2') in state FK by admin; its number is
		// used for the edit.
		int no = fx.Scalar<int>("SELECT 公文序号 FROM 协同办公_公文时限 WHERE 公文标题 = @t AND 拟制人 = 'admin' AND 办理类别 = '2' AND 办理状态 = 'FK'", ("@t", t1));
		Assert.True(RowIndex(j.Main, "公文标题", t2) >= 0, j.Main.Text);

		// Posting with SelectionNumber is how the list's pick reaches the toolbar, which then
		// offers 修改 for that document.
		var top = j.Top.Browser.Post(new Uri(j.Top.Url, "beonthemove_top.aspx?SelectionNumber=" + no), j.Top.Form().Fields);
		Assert.True(top.Form().Toolbar("ToolbarWorkOut", "btnWorkOutEdit").HasScript("beonthemove_workout_add_dialog.htm"));
		var edit = top.Get("beonthemove_workout_add.aspx");
		Assert.Equal(t1, edit.Form()["txtTitle"]);
		// The position is read back as "0", the value posted, so the edit form selects the same
		// option.
		Assert.Equal("0", edit.Form()["ddlPosition"]);
		Assert.True(Returned(Save(edit, t1 + "改")));
		// The edit keeps the 公文序号 and stores the new title under it.
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_公文时限 WHERE 公文序号 = @n AND 公文标题 = @t", ("@n", no), ("@t", t1 + "改")));
	}

	/// <summary>公文办理 / 公文登记: 登记 opens the form; a document without a title is refused; one is saved (办理类别 1,
	/// 收文登记 SK), one is sent by 办理 into the first 办理工作 for the registering user; both are listed under 公文登记,
	/// the sent one (overdue) under 公文办理 and 公文催办; 删除 deletes the saved one.</summary>
	[Fact]
	public void RegisteredDocumentIsSavedAndSent()
	{
		string t1 = Key("登记"), t2 = Key("登记");
		// A category number from 800001 to 900000, so it stays apart from the band the drafting
		// test uses.
		int cat = 800000 + fx.Scalar<int>("SELECT COALESCE(MAX(类别序号), 0) % 100000 + 1 FROM 协同办公_公文类别");
		// Adds the 办理工作 '01' with no prerequisite only if it is missing, so the sent document has
		// a first step to enter.
		fx.Execute("INSERT INTO 协同办公_公文类别 (类别序号, 类别名称) VALUES (@c, @n); INSERT INTO 协同办公_密级权限 (密级序号, 密级名称, 密级级别) VALUES (@c, N'秘密', N'1');" +
			"INSERT INTO 协同办公_办理工作 (办理工作编号, 办理工作名称, 定制流程权限, 前提工作编号) SELECT N'01', N'拟办', 1, N'' WHERE NOT EXISTS (SELECT * FROM 协同办公_办理工作 WHERE 办理工作编号 = N'01')",
			("@c", cat), ("@n", Key("类别")));
		var j = Open(fx.Login(), Group, "Office/document/beonthemove.aspx");
		var top = j.Top.Get("beonthemove_top.aspx?action=enregister");
		var list = j.Main.Get("beonthemove_main_enregister.aspx");
		Assert.True(top.Form().Toolbar("ToolbarEnregister", "btnEnregisterAdd").HasScript("beonthemove_enregister_add_dialog.htm"));
		// Opens a fresh enregister dialog from the toolbar, fills it and presses the given button.
		// A returned dialog gets the list reposted as its opener would.
		Page Register(string title, string button)
		{
			var f = top.Get("beonthemove_enregister_add_dialog.htm").Frame("main").Form();
			f["ddlSort"] = f["ddlSecretLevel"] = cat.ToString();
			f["txtTitle"] = title;
			f["txtDocumentNumber"] = "收字3号";
			// A time limit already past, so the document counts as overdue and appears under 公文催办.
			f["txtTimeLimit"] = "2026/01/05";
			var r = f.Toolbar("Toolbar1", button);
			if (Returned(r))
				list = list.Form().Submit();                                 // the dialog's opener: the list, shown again
			return r;
		}
		Assert.Contains("公文标题不能为空！", Register("", "btnAdd").Alerts);
		Assert.True(Returned(Register(t1, "btnAdd")));
		Assert.True(Returned(Register(t2, "btnBeOnTheMove")));
		Assert.Equal("SK", fx.Scalar<string>("SELECT 办理状态 FROM 协同办公_公文时限 WHERE 公文标题 = @t AND 登记人 = N'admin' AND 办理类别 = N'1'", ("@t", t1)));
		// The sent document's 办理状态 must be the lowest 办理工作编号 with an empty or NULL prerequisite,
		// that is, the first step.
		int no = fx.Scalar<int>("SELECT 公文序号 FROM 协同办公_公文时限 WHERE 公文标题 = @t AND 办理状态 = " +
			"(SELECT MIN(办理工作编号) FROM 协同办公_办理工作 WHERE COALESCE(前提工作编号, N'') = N'')", ("@t", t2));
		// The step is assigned to the registering user, unfinished (办理标志 N), and carries the
		// dialog's time limit.
		Assert.Equal("admin", fx.Scalar<string>("SELECT 办理人 FROM 协同办公_公文办理 WHERE 公文序号 = @n AND 办理标志 = N'N' AND 处理时限 = N'2026/01/05'", ("@n", no)));
		Assert.Contains(t1, list.Text);
		Assert.Contains(t2, list.Text);
		Assert.Contains(t2, j.Main.Get("beonthemove_main_transaction.aspx").Text);
		Assert.Contains(t2, j.Main.Get("beonthemove_main_Hasten.aspx").Text);

		// 删除 the first registration: confirmed, it is gone with its time limit
		int n1 = fx.Scalar<int>("SELECT 公文序号 FROM 协同办公_公文时限 WHERE 公文标题 = @t", ("@t", t1));
		// Selects the first registration on the toolbar before its 删除 is pressed.
		top = top.Browser.Post(new Uri(top.Url, "beonthemove_top.aspx?SelectionNumber=" + n1), top.Form().Fields);
		var r = top.Form().Toolbar("ToolbarEnregister", "btnEnregisterDelete");
		// 删除 answers with a script asking for the EnregisterDelete event; posting it is the
		// confirmed delete.
		Assert.True(r.HasScript("beonthemove_top.aspx?Event=EnregisterDelete"));
		r.Browser.Post(new Uri(r.Url, "beonthemove_top.aspx?Event=EnregisterDelete"), r.Form().Fields);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_公文时限 WHERE 公文序号 = @n", ("@n", n1)));
		// The reposted list no longer contains the deleted title.
		Assert.DoesNotContain(t1, list.Form().Submit().Text);
	}

	/// <summary>A day and a user picked for a page that did not take them back (Session["Date"] and
	/// Session["thingNumber"] left over) do not break 请假/出差申请, 公文登记 or 公文催办: each opens and its own picker opens.</summary>
	[Fact]
	public void The_forms_open_with_a_day_and_a_user_left_by_another_picker()
	{
		var b = fx.Login();
		// The Calendar postback argument is the number of days from the control's fixed base day,
		// which the DateTime subtraction computes; picking a day leaves it in the session.
		var cal = b.Get("BaseInfo/CorporationInfo/calendardate_dialog.aspx").Frame("frame_dialog");
		Assert.True(Returned(cal.Form().PostBack("Calendar1", (new DateTime(2026, 3, 7) - new DateTime(2000, 1, 1)).Days.ToString())));
		var pick = b.Get("CommonUtility/ygUtility/employeenumber.aspx");
		var pf = pick.Form();
		// Finds the label that shows （admin）, follows its for attribute to the checkbox and checks
		// that box by its name.
		pf.Check(pick.Document.GetElementById(pick.Document.QuerySelectorAll("label").First(l => l.TextContent.Contains("（admin）")).GetAttribute("for")).GetAttribute("name"));
		Assert.True(Returned(pf.Click("btnOK")));
		// Each tuple names a form, the HiddenCommon value that asks it for a picker, and the
		// script that picker opens.
		foreach (var (page, box, dialog) in new[] {
			("Office/assistant/timecard_leave_add.aspx", "请假起始日期", "calendardate_dialog.aspx"),
			("Office/assistant/timecard_GoOnErrands_add.aspx", "出差欲归日期", "calendardate_dialog.aspx"),
			("Office/document/beonthemove_enregister_add.aspx", "办理时限", "calendardate_dialog.aspx"),
			("Office/document/beonthemove_hasten_transaction.aspx", "附送", "employeenumber.htm") })
		{
			var form = b.Get(page);
			Assert.Equal(200, form.Status);
			var f = form.Form();
			// HiddenCommon names the box the picker is for; the form posts back and answers with
			// the script that opens the picker.
			f["HiddenCommon"] = box;
			Assert.True(f.Submit().HasScript(dialog), page);
		}
	}

	/// <summary>公文办理 / 公文催办: an overdue document (written through SqlClient: no page of the first commit sends a
	/// draft into 办理) is listed; 附送 picks a user (ygUtility/employeenumber; none picked is refused); 催办 without a
	/// notice form is refused, by short message it notifies the handler and the copy (附送), and records the urging;
	/// then 查看催办历史记录 lists the urging and 查看公文信息 shows the document.</summary>
	[Fact]
	public void OverdueDocumentIsUrged()
	{
		string title = Key("公文");
		// A 公文序号 from 900001 to 1000000, also used as category and secrecy level key for the
		// seeded rows.
		int no = 900000 + fx.Scalar<int>("SELECT COALESCE(MAX(公文序号), 0) % 100000 + 1 FROM 协同办公_公文时限");
		fx.Execute("INSERT INTO 协同办公_公文类别 (类别序号, 类别名称) VALUES (@n, @t);" +
			"INSERT INTO 协同办公_密级权限 (密级序号, 密级名称, 密级级别) VALUES (@n, N'普通', N'1');" +
			"INSERT INTO 协同办公_公文时限 (公文序号, 公文标题, 公文字号, 公文类别, 紧急程度, 办理类别, 完成标志, 公文办理时限, 密级) VALUES (@n, @t, N'办字1号', @n, N'1', N'1', N'0', N'2026/01/05', @n);" +
			"INSERT INTO 协同办公_公文办理 (公文序号, 办理人, 办理序号, 办理标志, 处理时限) VALUES (@n, N'admin', 1, N'N', N'2026/01/05')", ("@n", no), ("@t", title));
		var j = Open(fx.Login(), Group, "Office/document/beonthemove.aspx");
		var main = j.Main.Get("beonthemove_main_Hasten.aspx");
		Assert.True(RowIndex(main, "公文标题", title) >= 0, main.Text);
		var top = j.Top.Get("beonthemove_top.aspx?action=Hasten");
		// Selects the document on the 催办 toolbar by posting its number.
		top = top.Browser.Post(new Uri(top.Url, "beonthemove_top.aspx?SelectionNumber=" + no), top.Form().Fields);
		Assert.True(top.Form().Toolbar("ToolbarHasten", "btnHastenTransaction").HasScript("beonthemove_hasten_transaction_dialog.htm"));

		var urge = top.Get("beonthemove_hasten_transaction.aspx");
		var f = urge.Form();
		// Asks the urging form for the copy picker; the response must open ygUtility's
		// employeenumber picker.
		f["HiddenCommon"] = "附送";
		var opened = f.Submit();
		Assert.True(opened.HasScript("ygUtility/employeenumber.htm"));
		var pick = urge.Get("../../CommonUtility/ygUtility/employeenumber.aspx");
		var box = pick.Document.QuerySelectorAll("label").First(l => l.TextContent.Contains("（admin）")).GetAttribute("for");
		var pf = pick.Form();
		// 确定 with no box checked is refused.
		Assert.Contains("请选择人员！", pf.Click("btnOK").Alerts);
		pf = pick.Form();
		pf.Check(pick.Document.GetElementById(box).GetAttribute("name"));
		Assert.True(Returned(pf.Click("btnOK")));
		f = opened.Form();
		// Clearing HiddenCommon and posting again reloads the urging form, which now shows the
		// picked account in txtFigure.
		f["HiddenCommon"] = "";
		urge = f.Submit();
		Assert.Equal("admin", urge.Form()["txtFigure"]);
		f = urge.Form();
		// 确定 with no notice form checked is refused.
		Assert.Contains("请您选择某种通知形式！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		f = urge.Form();
		// The second box is the short message option; a 催办 through it writes one urging record.
		f.Check("CheckBoxList1$1");
		f["txtDescription"] = "请尽快办理";
		var r = f.Toolbar("Toolbar1", "btnOK");
		Assert.True(r.Alerts.Count == 0, string.Join(" | ", r.Alerts));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_催办记录 WHERE 公文序号 = @n", ("@n", no)));
		// Two messages reach admin, because admin is both the handler and the picked copy.
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_短信息表 WHERE 接受者 = 'admin' AND 短信内容 LIKE @t", ("@t", "%" + title + "%")));

		// The document is selected again before the other toolbar buttons are used.
		top = top.Browser.Post(new Uri(top.Url, "beonthemove_top.aspx?SelectionNumber=" + no), top.Form().Fields);
		var history = top.Form().Toolbar("ToolbarHasten", "btnHastenRecordQuery");
		Assert.True(history.HasScript("beonthemove_Hasten_historyrecord.htm"), string.Join("\n", history.Scripts));
		Assert.Contains("请尽快办理", history.Get("beonthemove_Hasten_historyrecord.htm").Frame("frame_main").Text);
		var info = top.Form().Toolbar("ToolbarHasten", "btnHastenInformationQuery");
		Assert.True(info.HasScript("beonthemove_document_query_dialog.htm"), string.Join("\n", info.Scripts));
		Assert.Contains(title, info.Get("beonthemove_document_query_dialog.htm").Frame("main").Text);
	}

	/// <summary>公文催办 twice (each urging its own 催办序号), then 查看催办历史记录's 删除 of one: the other stays.</summary>
	[Fact]
	public void DeletingOneUrgingKeepsTheOther()
	{
		// The next free 公文序号, with no band, for a document of category 1.
		int no = fx.Scalar<int>("SELECT COALESCE(MAX(公文序号), 0) + 1 FROM 协同办公_公文时限");
		fx.Execute("INSERT INTO 协同办公_公文时限 (公文序号, 公文标题, 公文字号, 公文类别, 紧急程度, 办理类别, 完成标志, 公文办理时限) VALUES (@n, @t, N'办字2号', 1, N'1', N'1', N'0', N'2026/01/05');" +
			"INSERT INTO 协同办公_公文办理 (公文序号, 办理人, 办理序号, 办理标志, 处理时限) VALUES (@n, N'admin', 1, N'N', N'2026/01/05')", ("@n", no), ("@t", Key("公文")));
		var top = Open(fx.Login(), Group, "Office/document/beonthemove.aspx").Top.Get("beonthemove_top.aspx?action=Hasten");
		foreach (var text in new[] { "第一次催办", "第二次催办" })
		{
			// Each round selects the document again, because the toolbar state from the previous
			// round is stale.
			top = top.Browser.Post(new Uri(top.Url, "beonthemove_top.aspx?SelectionNumber=" + no), top.Form().Fields);
			Assert.True(top.Form().Toolbar("ToolbarHasten", "btnHastenTransaction").HasScript("beonthemove_hasten_transaction_dialog.htm"));
			var f = top.Get("beonthemove_hasten_transaction.aspx").Form();
			f.Check("CheckBoxList1$1");
			f["txtDescription"] = text;
			// The urging is accepted with no alert each time, so two urging records exist before
			// the delete.
			Assert.Empty(f.Toolbar("Toolbar1", "btnOK").Alerts);
		}
		top = top.Browser.Post(new Uri(top.Url, "beonthemove_top.aspx?SelectionNumber=" + no), top.Form().Fields);
		var history = top.Form().Toolbar("ToolbarHasten", "btnHastenRecordQuery").Get("beonthemove_Hasten_historyrecord.htm");
		// The history dialog's frames are wrapped in a Job so ConfirmDelete can act on them as on
		// an entry's frames.
		var j = new Job { Top = history.Frame("frame_top"), Main = history.Frame("frame_main") };
		var pick = j.Main.Form();
		pick["DataGridPro1_iMouseClickedRowIndex"] = RowIndex(j.Main, "催办邮件信息", "第一次催办").ToString();
		// A plain click with no Ctrl or Shift, so only the one row is picked.
		pick["DataGridPro1_bCtrl"] = "false";
		pick["DataGridPro1_bShift"] = "false";
		// The grid's script names the history toolbar with the picked urging's SelectionNumber;
		// the regex takes that URL up to the closing quote or backslash.
		var picked = Regex.Match(string.Join("\n", pick.Submit().Scripts), "beonthemove_Hasten_historyrecord_top.aspx\\?SelectionNumber=[^\"\\\\]+").Value;
		Assert.NotEqual("", picked);
		j.Top = j.Top.Browser.Post(new Uri(j.Top.Url, picked), j.Top.Form().Fields);
		ConfirmDelete(j, "beonthemove_Hasten_historyrecord_top");
		// The remaining urging is now the only row, at index 0, and the deleted text is gone from
		// the list.
		Assert.True(RowIndex(j.Main, "催办邮件信息", "第二次催办") == 0 && !j.Main.Text.Contains("第一次催办"), j.Main.Text);
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_催办记录 WHERE 公文序号 = @n", ("@n", no)));
		Assert.Equal("第二次催办", fx.Scalar<string>("SELECT 催办内容 FROM 协同办公_催办记录 WHERE 公文序号 = @n", ("@n", no)));
	}

	/// <summary>公文催办 by 内部邮件 twice: the handler's 收件箱 lists both mails.</summary>
	[Fact]
	public void UrgingByMailReachesTheHandlersInbox()
	{
		string user = Key("u");
		int no = fx.Scalar<int>("SELECT COALESCE(MAX(公文序号), 0) + 1 FROM 协同办公_公文时限");
		// Creates a login whose password is its own name, and an employee for it, so that account
		// can be the handler and can log in to read its mail.
		fx.Execute("INSERT INTO 基础信息_用户口令 (用户帐号, 用户口令, 岗位编号, 开关) VALUES (@u, @u, N'01', 1);" +
			"INSERT INTO 基础信息_员工编号 (员工编号, 用户帐号, 员工姓名, 部门编号) VALUES (@u, @u, @u, N'01');" +
			"INSERT INTO 协同办公_公文时限 (公文序号, 公文标题, 公文字号, 公文类别, 紧急程度, 办理类别, 完成标志, 公文办理时限) VALUES (@n, @t, N'办字3号', 1, N'1', N'1', N'0', N'2026/01/05');" +
			"INSERT INTO 协同办公_公文办理 (公文序号, 办理人, 办理序号, 办理标志, 处理时限) VALUES (@n, @u, 1, N'N', N'2026/01/05')", ("@u", user), ("@n", no), ("@t", Key("公文")));
		var top = Open(fx.Login(), Group, "Office/document/beonthemove.aspx").Top.Get("beonthemove_top.aspx?action=Hasten");
		for (int i = 0; i < 2; i++)
		{
			top = top.Browser.Post(new Uri(top.Url, "beonthemove_top.aspx?SelectionNumber=" + no), top.Form().Fields);
			Assert.True(top.Form().Toolbar("ToolbarHasten", "btnHastenTransaction").HasScript("beonthemove_hasten_transaction_dialog.htm"));
			var f = top.Get("beonthemove_hasten_transaction.aspx").Form();
			// The first box is the internal mail option; each accepted urging closes the dialog.
			f.Check("CheckBoxList1$0");
			Assert.True(Returned(f.Toolbar("Toolbar1", "btnOK")));
		}
		// Logs in as the handler and opens the mail entry of 信息交流 in its main frame.
		var inbox = OpenEntry(fx.Login(user, user), "信息交流", "Office/Communion/email.aspx").Frame("main");
		// The subject appears exactly twice, once for each urging.
		Assert.True(Regex.Matches(inbox.Text, "系统邮件--公文催办").Count == 2, inbox.Text);
	}

	/// <summary>公告通知浏览 and 今日工作: an announcement published by 公告通知管理 is found under its range
	/// (全体/部门公告), its content opens from the list; today's work lists it and today's plan, which opens 日程安排.</summary>
	[Fact]
	public void AnnouncementIsReadAndOnTodaysWork()
	{
		string title = Key("公告");
		var b = fx.Login();
		var pm = Open(b, "日常办公", "Office/ComManage/proclaimmanage.aspx");
		// Pressing 增加 returns the toolbar page that later offers 发布.
		pm.Top = pm.Top.Form().Toolbar("Toolbar1", "btnAdd");
		var add = pm.Main.Get("proclaimmanage_mainAdd.aspx").Form();
		// Publishes to range "01"; the range stored is read back below to choose the radio button.
		add["txtIssuanceRange"] = "01";
		add["txtTitle"] = title;
		add["txtContent"] = "周五下午大扫除";
		// 发布 is pressed on the toolbar before the add form is submitted, as the toolbar's script
		// would have the form post.
		pm.Top.Form().Toolbar("Toolbar2", "btnIssuance");
		Assert.Empty(add.Submit().Alerts);

		var j = Open(b, Group, "Office/document/proclaim.aspx");
		var q = j.Top.Form();
		// Queries 全体 when the stored 部门范围 is ALL_DEPT and 部门 otherwise, so the announcement is
		// looked for under the range it was published to.
		q["RadioButtonList1"] = fx.Scalar<string>("SELECT 部门范围 FROM 协同办公_公告通知 WHERE 主题 = @t", ("@t", title)) == "ALL_DEPT" ? "ALL_DEPT" : "DEPT";
		Assert.True(q.Toolbar("Toolbar1", "btnQuery").HasScript("proclaim_main.aspx"));
		var main = j.Main.Get("proclaim_main.aspx");
		int row = RowIndex(main, "标题", title);
		Assert.True(row >= 0, main.Text);
		var list = main.Form();
		// Asks for the content of the listed row by cell name; for example, row 3 gives
		// "Name3Row1".
		list["HiddenCommon"] = "Name" + row + "Row1";
		Assert.True(list.Submit().HasScript("proclaim_main_content_dialog.htm"));
		Assert.Contains("周五下午大扫除", main.Get("proclaim_main_content.aspx").Html);

		string plan = Key("日程");
		// A plan dated today with a unique content (also used as its 日程编号), so 今日工作 must list it.
		fx.Execute("INSERT INTO 协同办公_日程安排 (用户帐号, 内容, 开始日期, 结束日期, 日程编号) VALUES (N'admin', @p, GETDATE(), GETDATE(), @p)", ("@p", plan));
		var today = j.Entry.Get("../assistant/todaywork.aspx");
		Assert.Contains(title, today.Text);
		Assert.Contains(plan, today.Text);
		// The plan links to the 日程安排 page through OpenDialogEmail.
		Assert.Contains("OpenDialogEmail(\"../ComManage/DayPlan.aspx\"", today.Html);
	}

	/// <summary>公告内容 (opened from 公告通知浏览 and 今日工作 by the announcement's number) shows the announcement only
	/// after login; without it, it sends to PleaseLogin as the list does.</summary>
	[Fact]
	public void Announcement_content_is_shown_only_after_login()
	{
		// Random.Next excludes its upper bound, so the number has nine digits, from 100000000 to
		// 999999998.
		string title = Key("公告"), no = Random.Shared.Next(100000000, 999999999).ToString();
		fx.Execute("INSERT INTO 协同办公_公告通知 (公告编号, 主题, 内容, 用户帐号, 部门范围, 发送日期, 生效日期) VALUES (@n, @t, N'周五下午大扫除', N'admin', N'ALL_DEPT', GETDATE(), GETDATE())", ("@n", no), ("@t", title));
		string url = "Office/document/proclaim_main_content.aspx?content_ID=" + no;
		Assert.Contains(title, fx.Login().Get(url).Html);
		// A new browser carries no login.
		var anonymous = fx.NewBrowser().Get(url);
		Assert.DoesNotContain(title, anonymous.Html);
		// The anonymous request ends on PleaseLogin.aspx instead of the content.
		Assert.EndsWith("/PleaseLogin.aspx", anonymous.Url.AbsolutePath);
	}

	/// <summary>考勤查询 lists a day with an on-duty time before 10:00 (the 排班设置 08:00 read back as 8:00:00), and its
	/// 筛选 with 或者 keeps to the user's own days.</summary>
	[Fact]
	public void Duty_query_lists_the_days_and_its_or_filter_keeps_to_the_user()
	{
		// A day for admin and a later day for another account, both at a fixed time in the past of
		// no other test.
		fx.Execute("INSERT INTO 协同办公_上下班登记 (用户帐号, 上下班登记次序, 上下班登记时间) VALUES (N'admin', N'1', '2031-05-11 08:00:00'), (N'nobody', N'1', '2031-05-12 08:05:00')");
		var b = fx.Login();
		var j = Open(b, Group, "Office/assistant/timecard.htm");
		var top = j.Top.Get("timecard_top.aspx?action=DutyQuery");
		var main = j.Main.Get("timecard_main_DutyQuery.aspx");
		Assert.Equal(200, main.Status);
		// The list shows the day without leading zeros on month and day.
		Assert.Contains("2031/5/11", main.Text);
		Assert.True(top.Form().Toolbar("ToolbarDutyQuery", "btnDutyQueryFilter").HasScript("filter.htm"));
		// Jobs is named, because the class's own FilterBy hides the Jobs overload from simple-name
		// lookup. The first condition alone matches both seeded days, so the other account's day
		// leaving the list shows the filter keeps to the session user.
		Jobs.FilterBy(b, (null, "上下班登记时间", ">", "2031-05-10"), ("或者", "上下班登记时间", ">", "2031-05-11 12:00"));
		// The main page is reloaded after the filter, so the list shows the stored condition.
		main = j.Main.Get("timecard_main_DutyQuery.aspx");
		Assert.Contains("2031/5/11", main.Text);
		Assert.DoesNotContain("2031/5/12", main.Text);
	}
}
