/*
 * End-to-end tests that drive the book, meeting room and meeting pages through a simulated
 * browser. Each Job holds an entry page plus a top (toolbar) frame and a main (grid) frame, and
 * the tests replay what the pages' scripts would do: click a toolbar, read the script the response
 * names, then fetch or post that address. Results are checked both in page text and alerts and
 * directly in the database through the shared fixture, which can also seed rows. Names come from
 * Key so that lookups by name find only the rows this run created.
 */
using Xunit;
using static Brametra.Tests.Jobs;

namespace Brametra.Tests;

/// <summary>
/// Office/InnerResource (协同办公 / 内部资源: 图书类别维护, 图书明细管理) and the meeting pages of
/// Office/ComManage/Conference and Meeting (日常办公 / 会议室管理, 会议管理), driven from the menu through their frames, toolbar
/// clicks and dialogs as the browser's script would.
/// </summary>
[Collection("brametra")]
public class MeetingLibraryTests
{
	/// <summary>
	/// Shared by every test in the "brametra" collection; it supplies logged-in browsers and runs
	/// SQL directly against the application's database.
	/// </summary>
	readonly BrametraFixture fx;
	public MeetingLibraryTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Appends the first 8 hex digits of a new GUID to the prefix, e.g. "类" becomes "类3f2a9c1b", so
	/// each run gets names that earlier rows cannot clash with.
	/// </summary>
	static string Key(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

	/// <summary>增加 in the category dialog: save, then 继续 for the next name; a name that exists is refused.</summary>
	static void AddClasses(Job j, params string[] names)
	{
		// Every toolbar action returns a new page, so f is reassigned after each step and later
		// steps read the form from the latest response.
		var f = OpenDialog(j.Top, "btnAdd", "booksliterature_class_add.aspx");
		foreach (var n in names)
		{
			var form = f.Form();
			form["txtClassName"] = n;
			f = form.Toolbar("Toolbar1", "btnSave");
			// A failed assertion reports every alert text, joined with " | ", instead of a bare
			// false.
			Assert.True(f.Alerts.Count == 0, string.Join(" | ", f.Alerts));
			// 继续 clears the dialog for the next name; the following iteration must read its form
			// from this response, not from the saved one.
			f = f.Form().Toolbar("Toolbar1", "btnNext");
		}
		// The main frame is resubmitted only after the dialog has closed, so the grid re-reads the
		// categories and shows the new names.
		Assert.True(Returned(f.Form().Toolbar("Toolbar1", "btnExit")));
		j.Main = j.Main.Form().Submit();
	}

	/// <summary>A click on a grid row: the grid hands the top frame its buttons through ?action=.</summary>
	static void Pick(Job j, string key, string top = "booksliterature_top.aspx?action=EnableEdit,EnableDelete")
	{
		// Boardroom grids are keyed by the 编号 column and the book grid by 书名; the top address
		// tells which grid is in use.
		SelectRow(j, top.StartsWith("Boardroom") ? "编号" : "书名", key);
		// Selecting a row must make the grid emit a script that loads the top frame with the
		// enabled buttons; posting that same address enables them, as the browser would.
		Assert.True(j.Main.HasScript(top), string.Join("\n", j.Main.Scripts));
		j.Top = Post(j.Top, top);
	}

	/// <summary>图书类别维护: two categories added, one renamed through 修改; a duplicate name is refused; a
	/// category that holds a book is not deleted, an empty one is.</summary>
	[Fact]
	public void Book_categories_are_added_renamed_and_deleted()
	{
		string c1 = Key("类"), c2 = Key("类"), c3 = Key("类");
		var j = Open(fx.Login(), "内部资源", "Office/InnerResource/booksliterature_class.aspx");
		AddClasses(j, c1, c2);
		Assert.Contains(c1, j.Main.Text);
		Assert.Contains(c2, j.Main.Text);
		// Both categories are saved in order in one dialog, so the second gets the next category
		// number, e.g. 17 then 18.
		Assert.Equal(fx.Scalar<int>("SELECT 类别编号 FROM 协同办公_图书类别 WHERE 类别名称 = @n", ("@n", c1)) + 1,
			fx.Scalar<int>("SELECT 类别编号 FROM 协同办公_图书类别 WHERE 类别名称 = @n", ("@n", c2)));

		// A fresh add dialog is needed because the first one has already been closed; c1 is saved
		// by now, so saving it again must be refused.
		var dup = OpenDialog(j.Top, "btnAdd", "booksliterature_class_add.aspx").Form();
		dup["txtClassName"] = c1;
		Assert.Contains("[图书类别]已经存在，请重新输入！", dup.Toolbar("Toolbar1", "btnSave").Alerts);

		SelectRow(j, "图书类别", c2);
		// Renames c2 to c3. The refresh below checks that the grid shows only the new name.
		SaveDialog(OpenDialog(j.Top, "btnEdit", "booksliterature_class_edit.aspx"), fill: f => f["txtClassName"] = c3);
		j.Main = j.Main.Form().Submit();
		Assert.Contains(c3, j.Main.Text);
		Assert.DoesNotContain(c2, j.Main.Text);

		// Seeds a book in c1 directly. Its number is 900000 plus the category number (category 17
		// gives 900017), so each category gets its own book number.
		fx.Execute("INSERT INTO 协同办公_图书明细 (图书编号, 类别编号, 书名) SELECT 900000 + 类别编号, 类别编号, N'占用' FROM 协同办公_图书类别 WHERE 类别名称 = @n", ("@n", c1));
		SelectRow(j, "图书类别", c1);
		// c1 now holds a book, so the delete is refused with an alert. c3 holds none, so the same
		// steps delete it.
		ConfirmDelete(j, "booksliterature_class_top");
		Assert.Contains(j.Top.Alerts, a => a.Contains("下面已经定义了图书"));
		SelectRow(j, "图书类别", c3);
		ConfirmDelete(j, "booksliterature_class_top");
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_图书类别 WHERE 类别名称 = @n", ("@n", c1)));
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_图书类别 WHERE 类别名称 = @n", ("@n", c3)));
	}

	/// <summary>图书明细管理: two books added in one dialog (the first later with a borrower), listed with their
	/// category and borrow state; a wrong price and an unknown category are refused; 修改 marks a book lent
	/// and keeps its number; 删除 removes it.</summary>
	[Fact]
	public void Books_are_added_edited_lent_and_deleted()
	{
		string cls = Key("类"), b1 = Key("书"), b2 = Key("书"), who = Key("人");
		var b = fx.Login();
		// The category is created first through its own page, with the same browser, so that the
		// book dialog can accept its name.
		AddClasses(Open(b, "内部资源", "Office/InnerResource/booksliterature_class.aspx"), cls);

		var j = Open(b, "内部资源", "Office/InnerResource/booksliterature.aspx");
		var f = OpenDialog(j.Top, "btnAdd", "booksliterature_add.aspx");
		var form = f.Form();
		form["txtBookName"] = b1;
		// An unknown category is refused before the malformed price below is checked; the same
		// form object is reused, so only the changed fields differ between attempts.
		form["txtClassName"] = Key("无");
		Assert.Contains("您输入的[图书类别]有误！", form.Toolbar("Toolbar1", "btnSave").Alerts);
		form["txtClassName"] = cls;
		form["txtPrice"] = "12..5";
		Assert.Contains("[定价]输入有误！", form.Toolbar("Toolbar1", "btnSave").Alerts);
		// Both books are saved in one dialog, with 继续 between them, as the categories were.
		foreach (var (name, price) in new[] { (b1, "25.5"), (b2, "30") })
		{
			form = f.Form();
			form["txtBookName"] = name;
			form["txtClassName"] = cls;
			form["txtAuthor"] = "作者甲";
			form["txtPublishDate"] = "2020-05-01";
			form["txtPrice"] = price;
			form["txtNum"] = "2";
			f = form.Toolbar("Toolbar1", "btnSave");
			Assert.True(f.Alerts.Count == 0, string.Join(" | ", f.Alerts));
			f = f.Form().Toolbar("Toolbar1", "btnNext");
		}
		Assert.True(Returned(f.Form().Toolbar("Toolbar1", "btnExit")));
		j.Main = j.Main.Form().Submit();
		Assert.Contains(b1, j.Main.Text);
		Assert.Contains(b2, j.Main.Text);
		Assert.Contains(cls, j.Main.Text);
		// Books that have just been added list as 未借出 because no borrower is set yet.
		Assert.Contains("未借出", j.Main.Text);

		// The number is read before the edit so the check after saving can prove that 修改 kept it.
		int id = fx.Scalar<int>("SELECT 图书编号 FROM 协同办公_图书明细 WHERE 书名 = @n", ("@n", b1));
		Pick(j, b1);
		// The edit button's own response is not used; the main frame is resubmitted instead, and
		// its script names the edit page.
		j.Top.Form().Toolbar("Toolbar1", "btnEdit");
		j.Main = j.Main.Form().Submit();
		Assert.True(j.Main.HasScript("booksliterature_edit.aspx"), string.Join("\n", j.Main.Scripts));
		var e = j.Main.Get("booksliterature_edit.aspx").Frame("frame_dialog");
		Assert.Equal(b1, e.Form()["txtBookName"]);
		SaveDialog(e, fill: g => { g.Select("ddlBorrowState", "已借出"); g["txtBorrowMan"] = who; });
		// A borrow state of "1" shows 已借出 was stored. The query matches number, name and borrower
		// together, so one row proves that all three are as expected.
		Assert.Equal("1", fx.Scalar<string>("SELECT 借阅状态 FROM 协同办公_图书明细 WHERE 图书编号 = @i AND 书名 = @n AND 借阅人 = @w", ("@i", id), ("@n", b1), ("@w", who)));

		// The grid is refreshed before b2 is picked so the selection happens on a current list.
		j.Main = j.Main.Form().Submit();
		Pick(j, b2);
		j.Top.Form().Toolbar("Toolbar1", "btnDelete");
		j.Main = j.Main.Form().Submit();
		Assert.True(j.Main.HasScript("booksliterature_main.aspx?action=Delete"), string.Join("\n", j.Main.Scripts));
		// Posts the main form to the delete address named in the script, as the page's script
		// would. The check that follows shows that only b2 is gone.
		j.Main = j.Main.Browser.Post(new Uri(j.Main.Url, "booksliterature_main.aspx?action=Delete"), j.Main.Form().Fields);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_图书明细 WHERE 书名 = @n", ("@n", b2)));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_图书明细 WHERE 书名 = @n", ("@n", b1)));
	}

	/// <summary>会议室管理: two rooms added in one dialog (a capacity that is no number refused), one renamed;
	/// 查询 without an end time is refused, a period with a booking lists it as 审批中; 删除 removes a room.</summary>
	[Fact]
	public void Meeting_rooms_are_added_edited_queried_and_deleted()
	{
		string r1 = Key("R"), r2 = Key("R"), who = Key("人");
		// The room page is opened with OpenEntry and its two frames are taken by hand.
		var j = new Job { Entry = OpenEntry(fx.Login(), "日常办公", "Office/ComManage/boardroom.aspx") };
		j.Top = j.Entry.Frame("frame_top");
		j.Main = j.Entry.Frame("frame_main");
		var opened = j.Top.Form().Toolbar("f_toolbar", "btnAdd");
		Assert.True(opened.HasScript("FrameMe.aspx?sTitle="), string.Join("\n", opened.Scripts));
		// The add page sits inside a FrameMe wrapper whose inner frame is named "main".
		var f = opened.Get("FrameMe.aspx?sTitle=x&sSrc=Boardroom_Add.aspx").Frame("main");
		// The first pass uses "abc" as the capacity and is refused. The same room number r1 is
		// then saved with 20, and r2 after 继续.
		foreach (var (no, n) in new[] { (r1, "abc"), (r1, "20"), (r2, "12") })
		{
			var form = f.Form();
			form["txtBoardroomNO"] = no;
			form["txtBoardroomName"] = "会议室" + no;
			form["txtBoardroomAddress"] = "三楼";
			form["txtPersonNum"] = n;
			f = form.Toolbar("Toolbar1", "btnSave");
			if (n == "abc")
			{
				Assert.Contains("[可容纳人数]只能输入数值，请重新填写！", f.Alerts);
				// A refused save is followed by no 继续, so the next pass retries in the same
				// dialog.
				continue;
			}
			Assert.True(f.Alerts.Count == 0, string.Join(" | ", f.Alerts));
			f = f.Form().Toolbar("Toolbar1", "btnNext");
		}
		Assert.True(f.Form().Toolbar("Toolbar1", "btnExit").HasScript("Boardroom_main.aspx?action=ShowAll"));
		// Exit only names the list address in its script, so the test fetches that address itself.
		j.Main = j.Main.Get("Boardroom_main.aspx?action=ShowAll");
		Assert.Contains("会议室" + r1, j.Main.Text);
		Assert.Contains("会议室" + r2, j.Main.Text);

		Pick(j, r2, "Boardroom_top.aspx?action=EnableEdit,EnableDelete,EnableQuery");
		j.Main = Post(j.Main, "Boardroom_main.aspx?action=Edit");
		Assert.True(j.Main.HasScript("Boardroom_Edit.aspx&QueryPara=BoardroomNO=" + r2), string.Join("\n", j.Main.Scripts));
		// The edit form is in the FrameMe wrapper's "frame_main", and the room number is passed
		// through QueryPara.
		var e = j.Main.Get("FrameMe.aspx?sTitle=x&sSrc=Boardroom_Edit.aspx&QueryPara=BoardroomNO=" + r2).Frame("frame_main").Form();
		e["txtBoardroomName"] = "大会议室" + r2;
		Assert.True(e.Toolbar("Toolbar1", "btnSave").Alerts.Count == 0);
		Assert.Equal("大会议室" + r2, fx.Scalar<string>("SELECT 名称 FROM 协同办公_会议室表 WHERE 会议室编号 = @r", ("@r", r2)));

		// A request with 审批否 'N' is still awaiting approval, which is why its booking should list
		// as 审批中.
		fx.Execute("INSERT INTO 协同办公_事务申请 (申请人, 申请部门, 申请时间, 审批否) VALUES (@w, N'办公室', '2026-03-01', 'N')", ("@w", who));
		// The booking is tied to the request through the unique applicant name, and it falls
		// inside the queried March range.
		fx.Execute("INSERT INTO 协同办公_会议室预定 (申请序号, 起始时间, 结束时间, 会议室编号) SELECT 申请序号, '2026-03-10 09:00', '2026-03-10 11:00', @r FROM 协同办公_事务申请 WHERE 申请人 = @w", ("@r", r2), ("@w", who));
		j.Main = Post(j.Main, "Boardroom_main.aspx?action=Query");
		var q = j.Main.Get("FrameMe.aspx?sTitle=x&sSrc=Boardroom_query_mian.aspx&QueryPara=boardroomNO=" + r2).Frame("frame_main").Form();
		q["txtStartTime"] = "2026-03-01";
		// With only a start time, 确定 is refused; once an end time is given, its script names the
		// result list.
		Assert.Contains("结束时间不能为空，请填写！", q.Toolbar("f_toolbar", "btnOK").Alerts);
		q["txtEndTime"] = "2026-03-31";
		Assert.True(q.Toolbar("f_toolbar", "btnOK").HasScript("Boardroom_query.aspx"));
		var list = j.Main.Get("Boardroom_query.aspx");
		Assert.Contains(who, list.Text);
		Assert.Contains("审批中", list.Text);

		// The list is reloaded so r1 can be selected after the query pages.
		j.Main = j.Main.Get("Boardroom_main.aspx");
		Pick(j, r1, "Boardroom_top.aspx?action=EnableEdit,EnableDelete,EnableQuery");
		// LogicalDelete only answers with a script that names Delete; the row goes only when that
		// address is posted.
		j.Main = Post(j.Main, "Boardroom_main.aspx?action=LogicalDelete");
		Assert.True(j.Main.HasScript("Boardroom_main.aspx?action=Delete"), string.Join("\n", j.Main.Scripts));
		Post(j.Main, "Boardroom_main.aspx?action=Delete");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_会议室表 WHERE 会议室编号 = @r", ("@r", r1)));
		// r2 must survive the deletion of r1 while its booking still exists.
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_会议室表 WHERE 会议室编号 = @r", ("@r", r2)));
	}

	/// <summary>会议室管理: two rooms chosen together (the second with Ctrl) both go with one 删除.</summary>
	[Fact]
	public void Meeting_rooms_chosen_together_are_all_deleted()
	{
		string r1 = Key("R"), r2 = Key("R");
		// The rooms are seeded directly, each named after its own number.
		fx.Execute("INSERT INTO 协同办公_会议室表 (会议室编号, 名称) VALUES (@a, @a), (@b, @b)", ("@a", r1), ("@b", r2));
		var j = new Job { Entry = OpenEntry(fx.Login(), "日常办公", "Office/ComManage/boardroom.aspx") };
		j.Top = j.Entry.Frame("frame_top");
		j.Main = j.Entry.Frame("frame_main");
		Pick(j, r1, "Boardroom_top.aspx?action=EnableEdit,EnableDelete,EnableQuery");
		var f = j.Main.Form();
		// These hidden grid fields reproduce a Ctrl-click on r2's row. Submitting them adds r2 to
		// the selection that already holds r1.
		f["DataGridPro1_iMouseClickedRowIndex"] = RowIndex(j.Main, "编号", r2).ToString();
		f["DataGridPro1_bCtrl"] = "true";
		f["DataGridPro1_bShift"] = "false";
		// LogicalDelete is posted from the page that holds both selections, so a single Delete
		// removes both rows.
		j.Main = Post(f.Submit(), "Boardroom_main.aspx?action=LogicalDelete");
		Assert.True(j.Main.HasScript("Boardroom_main.aspx?action=Delete"), string.Join("\n", j.Main.Scripts));
		Post(j.Main, "Boardroom_main.aspx?action=Delete");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_会议室表 WHERE 会议室编号 IN (@a, @b)", ("@a", r1), ("@b", r2)));
	}

	/// <summary>会议管理 / 会议登记: three meetings registered in one dialog (one without a name refused; after 继续 a
	/// second in an internal room, then one held outside), the last one's subject changed through 修改, the first
	/// deleted after the confirm.</summary>
	[Fact]
	public void Meetings_are_registered_edited_and_deleted()
	{
		string m1 = Key("会"), m2 = Key("会"), m3 = Key("会"), room = Key("室");
		// The room is seeded so it appears as an option in ddlAddress.
		fx.Execute("INSERT INTO 协同办公_会议室表 (名称, 会议室编号) VALUES (@r, @r)", ("@r", room));
		var entry = OpenEntry(fx.Login(), "日常办公", "Office/ComManage/meeting.aspx");
		Assert.Contains("Meeting/Meeting_top.aspx", entry.Html);
		// The top and main pages are fetched by address; the check above proves that the entry
		// page names the top page.
		var j = new Job { Entry = entry, Top = entry.Get("Meeting/Meeting_top.aspx?page=register"), Main = entry.Get("Meeting/Meeting_register.aspx") };
		var opened = j.Top.Form().Toolbar("tbRegister", "btnAdd");
		Assert.True(opened.HasScript("Meeting_register_add.aspx"), string.Join("\n", opened.Scripts));
		var f = j.Main.Get("Meeting_register_add.aspx");
		// An empty name is refused first. After that m1 and m3 are saved in the internal room,
		// then m2 at an outside address.
		foreach (var (name, place) in new[] { ("", "内部"), (m1, "内部"), (m3, "内部"), (m2, "外部") })
		{
			var form = f.Form();
			if (place == "内部")
				form.Select("ddlAddress", room);
			else
			{
				form.Select("ddlSelect", place);
				// Choosing 外部 needs a postback before the txtAddress field exists on the form.
				form = form.Submit().Form();
				form["txtAddress"] = "客户公司";
			}
			form["txtMeetingName"] = name;
			form["txtStartTime"] = "2026-12-20 09:00";
			form["txtEndTime"] = "2026-12-20 10:00";
			form["txtMaster"] = "admin";
			form["txtAttendance"] = "admin";
			f = form.Toolbar("Toolbar1", "btnSave");
			if (name == "")
			{
				Assert.Contains("[会议名称]不能为空，请填写！", f.Alerts);
				continue;
			}
			Assert.True(f.Alerts.Count == 0, string.Join(" | ", f.Alerts));
			f = f.Form().Toolbar("Toolbar1", "btnNext");
		}
		Assert.True(f.Form().Toolbar("Toolbar1", "btnExit").HasScript("Meeting_register.aspx?action=ShowAll"));
		j.Main = j.Main.Get("Meeting_register.aspx?action=ShowAll");
		Assert.Contains(m1, j.Main.Text);
		Assert.Contains("客户公司", j.Main.Text);
		// An internal meeting stores the room name as its place.
		Assert.Equal(room, fx.Scalar<string>("SELECT 会议地点 FROM 协同办公_会议信息 WHERE 会议名称 = @n", ("@n", m3)));

		SelectRow(j, "会议名称", m2);
		Assert.True(j.Main.HasScript("Meeting_top.aspx?action=EnableEdit,EnableDelete"), string.Join("\n", j.Main.Scripts));
		j.Top = Post(j.Top, "Meeting_top.aspx?action=EnableEdit,EnableDelete");
		Assert.True(j.Top.Form().Toolbar("tbRegister", "btnEdit").HasScript("Meeting_register.aspx?action=Edit"));
		j.Main = Post(j.Main, "Meeting_register.aspx?action=Edit");
		// The edit address carries the meeting number, so it is read from the database to match
		// the script.
		var no = fx.Scalar<int>("SELECT 会议序号 FROM 协同办公_会议信息 WHERE 会议名称 = @n", ("@n", m2));
		Assert.True(j.Main.HasScript("Meeting_register_edit.aspx?MeetingNO=" + no), string.Join("\n", j.Main.Scripts));
		var e = j.Main.Get("Meeting_register_edit.aspx?MeetingNO=" + no).Form();
		e["txtMeetingSubject"] = "合同洽谈";
		Assert.True(e.Toolbar("Toolbar1", "btnSave").HasScript("Meeting_register.aspx?action=ShowAll"));
		Assert.Equal("合同洽谈", fx.Scalar<string>("SELECT 会议主题 FROM 协同办公_会议信息 WHERE 会议序号 = @n", ("@n", no)));

		// The list is reloaded after the edit so m1 can be selected.
		j.Main = j.Main.Get("Meeting_register.aspx");
		SelectRow(j, "会议名称", m1);
		j.Main = Post(j.Main, "Meeting_register.aspx?action=LogicalDelete");
		Assert.True(j.Main.HasScript("Meeting_register.aspx?action=Delete"), string.Join("\n", j.Main.Scripts));
		Post(j.Main, "Meeting_register.aspx?action=Delete");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_会议信息 WHERE 会议名称 = @n", ("@n", m1)));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_会议信息 WHERE 会议名称 = @n", ("@n", m2)));
	}

	/// <summary>会议管理 / 会议纪要 and 发布通知: the summary dialog's 增加会议纪要 opens the summary form, whose 保存 (its script posts
	/// the form with its attachments as ?action=buttonclick) writes the summary and returns to the summary frame; the notices
	/// dialog's 增加会议通知 opens the notice form, which refuses an empty title and saves a notice.</summary>
	[Fact]
	public void Meeting_summary_and_notice_are_added_from_their_toolbars()
	{
		string m = Key("会"), title = Key("纪要"), notice = Key("通知");
		// The meeting is seeded directly so that both dialogs have a meeting number to work from.
		fx.Execute("INSERT INTO 协同办公_会议信息 (会议名称, 会议主题, 开始时间, 结束时间, 主持人, 登记人, 出席人员, 会议地点) VALUES (@m, N'年度计划', '2026-12-20 09:00', '2026-12-20 10:00', N'admin', N'admin', N'admin', N'三楼')", ("@m", m));
		int no = fx.Scalar<int>("SELECT 会议序号 FROM 协同办公_会议信息 WHERE 会议名称 = @m", ("@m", m));
		var entry = OpenEntry(fx.Login(), "日常办公", "Office/ComManage/meeting.aspx");
		var j = new Job { Entry = entry, Top = entry.Get("Meeting/Meeting_top.aspx?page=summary"), Main = entry.Get("Meeting/Meeting_summary.aspx") };
		SelectRow(j, "会议名称", m);
		// The top frame is given EnableRemark so the summary button works.
		j.Top = Post(j.Top, "Meeting_top.aspx?action=EnableRemark");
		Assert.True(j.Top.Form().Toolbar("tbSummary", "btnSummary").HasScript("Meeting_summary.aspx?action=Add"));
		Assert.True(Post(j.Main, "Meeting_summary.aspx?action=Add").HasScript("Meeting_summary_remark.aspx?MeetingNO=" + no));
		var top = j.Main.Get("Meeting_summary_remark.aspx?MeetingNO=" + no).Frame("frame_top");
		Assert.True(top.Form().Toolbar("f_toolbar", "btnAdd").HasScript("Meeting_summary_add.aspx?MeetingNO=" + no));
		var add = top.Get("Meeting_summary_add.aspx?MeetingNO=" + no);
		// The add page saves through a script that posts a multipart form to ?action=buttonclick.
		// The test checks that address and then posts the same form, with the three attachment
		// inputs, itself.
		Assert.True(add.HasScript("Meeting_summary_add.aspx?action=buttonclick"), string.Join("\n", add.Scripts));
		var f = add.Form();
		f["txtTitle"] = title;
		f["txtContent"] = "一、确定明年目标。";
		var saved = PostMultipart(add, f, new Uri(add.Url, "Meeting_summary_add.aspx?action=buttonclick&windowsize=505,310"), new[] { "inputAttach1", "inputAttach2", "inputAttach3" });
		// A successful save answers with a script that loads the lower summary frame for the same
		// meeting.
		Assert.True(saved.HasScript("Meeting_summary_remark_below.aspx?MeetingNO=" + no), saved.Text);
		// The summary title is stored on the meeting's own row.
		Assert.Equal(title, fx.Scalar<string>("SELECT 纪要主题 FROM 协同办公_会议信息 WHERE 会议序号 = @n", ("@n", no)));

		var ntop = j.Main.Get("Meeting_notify_remark.aspx?MeetingNO=" + no).Frame("frame_top");   // 发布通知's dialog
		// The notice page is used under its address as it stands, Meeting_notift_add.aspx.
		Assert.True(ntop.Form().Toolbar("f_toolbar", "btnAdd").HasScript("Meeting_notift_add.aspx?MeetingNO=" + no));
		var nf = ntop.Get("Meeting_notift_add.aspx?MeetingNO=" + no).Form();
		nf["txtContent"] = "周一上午九点";
		nf["txtRange"] = "admin";
		// Content and range are filled but the title is not, so the save is refused; the title is
		// added and the same form is saved again.
		Assert.Contains("[通知标题]不能为空，请填写！", nf.Toolbar("Toolbar1", "btnSave").Alerts);
		nf["txtTitle"] = notice;
		Assert.Contains("通知已经发布。", nf.Toolbar("Toolbar1", "btnSave").Text);
		// The stored notice must carry the number of the meeting it was published from.
		Assert.Equal(no, fx.Scalar<int>("SELECT 会议序号 FROM 协同办公_会议通知 WHERE 通知标题 = @t", ("@t", notice)));
	}

	/// <summary>The page's form posted to the address its script names.</summary>
	static Page Post(Page p, string action) => p.Browser.Post(new Uri(p.Url, action), p.Form().Fields);
}
