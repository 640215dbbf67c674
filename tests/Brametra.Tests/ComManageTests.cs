using Xunit;
using static Brametra.Tests.Jobs;

namespace Brametra.Tests;

/// <summary>
/// Office/ComManage and Office/ComManage/carInfoManage (协同办公 / 日常办公): the jobs driven from the menu
/// through their frames, toolbar clicks and dialogs as the browser's script would.
/// </summary>
[Collection("brametra")]
public class ComManageTests
{
	const string Group = "日常办公";
	readonly BrametraFixture fx;
	public ComManageTests(BrametraFixture fx) { this.fx = fx; }

	static string Key(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

	/// <summary>A department (rule 222, first level) the announcement and office-supply jobs name.</summary>
	string Department(string code)
	{
		fx.Execute("IF NOT EXISTS (SELECT * FROM 基础信息_部门编号 WHERE 部门编号 = @c) INSERT INTO 基础信息_部门编号 (部门编号, 部门名称, 编码级次, 末级标志) VALUES (@c, @n, 1, 1)",
			("@c", code), ("@n", "部门" + code));
		return code;
	}

	/// <summary>公告通知管理: 增加 opens the form, 发布 saves it for two departments and lists it; an unknown
	/// department is refused and keeps the form; the announcement is deleted after the confirmation.</summary>
	[Fact]
	public void Announcement_is_published_listed_and_deleted()
	{
		string d1 = Department("86"), d2 = Department("87"), title = Key("公告");
		var j = Open(fx.Login(), Group, "Office/ComManage/proclaimmanage.aspx");
		var add = j.Top.Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(add.HasScript("proclaimmanage_mainAdd.aspx"), string.Join("\n", add.Scripts));
		j.Top = add;
		j.Main = j.Main.Get("proclaimmanage_mainAdd.aspx");

		Page Issue(string range)
		{
			var f = j.Main.Form();
			f["txtIssuanceRange"] = range;
			f["txtTitle"] = title;
			f["txtContent"] = "明天上午九点全体大会";
			Assert.True(j.Top.Form().Toolbar("Toolbar2", "btnIssuance").HasScript("proclaimmanage_mainAdd"));
			return f.Submit();
		}
		var bad = Issue(d1 + ",Z9");
		Assert.Contains("部门编号 Z9 不存在，请重新输入！", bad.Alerts);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_公告通知 WHERE 主题 = @t", ("@t", title)));

		var ok = Issue(d1 + "," + d2);
		Assert.True(ok.Alerts.Count == 0, string.Join(" | ", ok.Alerts));
		Assert.Equal(d1 + "," + d2, fx.Scalar<string>("SELECT 部门范围 FROM 协同办公_公告通知 WHERE 主题 = @t", ("@t", title)));
		j.Main = j.Main.Get("proclaimmanage_main.aspx");
		Assert.Contains(title, j.Main.Text);

		string no = fx.Scalar<string>("SELECT CAST(公告编号 AS nvarchar(20)) FROM 协同办公_公告通知 WHERE 主题 = @t", ("@t", title)).Trim();
		j.Top = j.Top.Get("proclaimmanage_top.aspx");
		SelectRow(j, "序号", no);
		ConfirmDelete(j, "proclaimmanage_top");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_公告通知 WHERE 主题 = @t", ("@t", title)));
		Assert.DoesNotContain(title, j.Main.Text);
	}

	/// <summary>办公用品管理: from the left tree's 用品类别, 增加 opens the category dialog; two categories are
	/// saved (继续, then 确定) and listed, an empty name is refused; 用品管理's dialog then files an item
	/// under the second category.</summary>
	[Fact]
	public void Office_supply_categories_and_items_are_added()
	{
		string c1 = Key("类"), c2 = Key("类"), item = Key("笔");
		var b = fx.Login();
		var entry = OpenEntry(b, Group, "Office/ComManage/work.aspx");
		var tree = entry.Frame("frame_left");
		Assert.Contains("用品类别", tree.Text);
		var j = new Job { Entry = entry, Top = entry.Get("work_top.aspx?action=class"), Main = entry.Get("work_main_class.aspx") };

		var opened = j.Top.Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(opened.HasScript("work_main_class_add_dialog.aspx"), string.Join("\n", opened.Scripts));
		var dlg = opened.Get("work_main_class_add_dialog.aspx").Frame("main");
		var f = dlg.Form();
		Assert.True(f.Toolbar("Toolbar1", "btnOk").HasScript("work_main_class_add.aspx?Event=btnOk"));
		var empty = b.Post(new Uri(dlg.Url, "work_main_class_add.aspx?Event=btnOk"), f.Fields);
		Assert.Contains("请输入类别名称！", empty.Alerts);
		f["TextBox1"] = c1;
		dlg = b.Post(new Uri(dlg.Url, "work_main_class_add.aspx?Event=btnContinue"), f.Fields);
		f = dlg.Form();
		f["TextBox1"] = c2;
		Assert.True(Returned(b.Post(new Uri(dlg.Url, "work_main_class_add.aspx?Event=btnOk"), f.Fields)));
		j.Main = b.Post(new Uri(j.Main.Url, "work_main_class.aspx?Event=ShowAll"), j.Main.Form().Fields);
		Assert.Contains(c1, j.Main.Text);
		Assert.Contains(c2, j.Main.Text);

		j.Top = entry.Get("work_top.aspx?action=manage");
		opened = j.Top.Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(opened.HasScript("work_main_manage_add_dialog.aspx"), string.Join("\n", opened.Scripts));
		dlg = opened.Get("work_main_manage_add_dialog.aspx").Frame("frame_main");
		f = dlg.Form();
		f["txtName"] = item;
		f.Select("DropDownList1", c2);
		f["txtSpec"] = "0.5mm";
		f["txtUnit"] = "支";
		f["txtAllStore"] = "100";
		f["txtCurrentStore"] = "100";
		f["txtStore"] = "10";
		Assert.True(f.Toolbar("Toolbar1", "btnOk").HasScript("work_main_manage_add.aspx?Event=btnOk"));
		Assert.True(Returned(b.Post(new Uri(dlg.Url, "work_main_manage_add.aspx?Event=btnOk"), f.Fields)));
		Assert.Equal(c2, fx.Scalar<string>("SELECT c.类别名称 FROM 协同办公_用品库存 s, 协同办公_用品类别 c WHERE s.类别编号 = c.类别编号 AND s.用品名称 = @n", ("@n", item)));
		Assert.Contains(item, entry.Get("work_main_manage.aspx").Text);
		Assert.Contains("报警设置", entry.Get("work_main_store.aspx").Text);    // 入库记录 reads the item's 库存报警 10 as a number
	}

	/// <summary>办公用品管理 / 入库记录: two items whose approved, not yet registered 办公用品领用 requests exceed their stock alarm
	/// are both listed.</summary>
	[Fact]
	public void Supplies_over_their_alarm_are_listed()
	{
		string k = Key("报");
		fx.Execute("INSERT INTO 协同办公_用品库存 (用品名称, 类别编号, 库存报警, 入库数量, 仓库数量) VALUES (@k + 'A', N'1', 1, 9, 9), (@k + 'B', N'1', 1, 9, 9);" +
			"INSERT INTO 协同办公_事务申请 (申请人, 类别, 申请事由, 审批否, 登记否) VALUES (N'admin', N'1', @k, N'Y', N'N');" +
			"INSERT INTO 协同办公_用品申请 (申请序号, 用品编号, 申请数量) SELECT a.申请序号, CAST(s.用品编号 AS nvarchar(20)), 5 FROM 协同办公_事务申请 a, 协同办公_用品库存 s " +
			"WHERE a.申请事由 = @k AND s.用品名称 LIKE @k + '%'", ("@k", k));
		var list = OpenEntry(fx.Login(), Group, "Office/ComManage/work.aspx").Get("work_main_store.aspx");
		Assert.True(list.Status == 200, list.Text);
		Assert.Contains(k + "A", list.Text);
		Assert.Contains(k + "B", list.Text);
	}

	/// <summary>办公用品管理 / 部门领用: a double click on the department's row of this month opens the registration of its
	/// supply application with five values, the fifth the item (用品编号). No page writes 协同办公_用品预算 or 协同办公_用品事务,
	/// so the budget, the application and its registration are written here.</summary>
	[Fact]
	public void Department_supply_registration_opens_with_its_item()
	{
		string d = Department("84"), user = Key("u"), reason = Key("领用");
		fx.Execute("INSERT INTO 协同办公_用品预算 (部门编号, 年月, 预算金额, 实际领用金额) VALUES (@d, @m, 500, 120);" +
			"INSERT INTO 协同办公_事务申请 (申请人, 申请部门, 类别, 申请事由) VALUES (@u, @d, '1', @r)", ("@d", d), ("@m", DateTime.Today.ToString("yyyy-MM")), ("@u", user), ("@r", reason));
		int no = fx.Scalar<int>("SELECT 申请序号 FROM 协同办公_事务申请 WHERE 申请事由 = @r", ("@r", reason));
		fx.Execute("INSERT INTO 协同办公_用品申请 (申请序号, 用品编号, 申请数量, 明细编号) VALUES (@n, N'9', 5, N'1');" +
			"INSERT INTO 协同办公_用品事务 (申请序号, 登记序号, 登记时间, 部门编号) VALUES (@n, 77, N'2026-11-05 09:30:00', @d)", ("@n", no), ("@d", d));
		var main = OpenEntry(fx.Login(), Group, "Office/ComManage/work.aspx").Get("work_main_branch.aspx");
		var f = main.Form();
		f["DataGridPro1_iMouseClickedRowIndex"] = f["DataGridPro1_iMouseDblClickedRowIndex"] = RowIndex(main, "部门名称", "部门" + d).ToString();
		f["DataGridPro1_iMouseDblClickedColumnIndex"] = "0";
		Assert.True(f.Submit().HasScript("work_main_branch_particular.aspx"));
		var dlg = main.Get("work_main_branch_particular.aspx");
		Assert.True(dlg.Status == 200, dlg.Text);
		Assert.Equal(new[] { "77", "5", user, "9" }, new[] { "TextBox1", "TextBox2", "TextBox3", "TextBox5" }.Select(n => dlg.Form()[n]));
		Assert.StartsWith("2026/11/5", dlg.Form()["TextBox4"]);
		Assert.Contains("用品编号", dlg.Text);
	}

	/// <summary>用品预算: after 搜索 a double click on a department's row opens its registration (the postback to
	/// ?Event=Search searched again once the search text had been cleared, a 500).</summary>
	[Fact]
	public void Supply_budget_row_opens_after_a_search()
	{
		Assert.Equal("82", Particular(SearchedMonth("work_main_budget.aspx", "2031-11", "82"), "82").Form()["TextBox1"]);
	}

	/// <summary>部门领用, budgets of two departments in a one-digit month: the second's row opens its own registration
	/// (the dialog's month OR bound looser than its AND 部门名称, so it took the first department's).</summary>
	[Fact]
	public void Department_supply_of_a_one_digit_month_opens_the_departments_own_registration()
	{
		Assert.Equal("81", Particular(SearchedMonth("work_main_branch.aspx", "2031-3", "80", "81"), "81").Form()["TextBox1"]);
	}

	/// <summary>Each department gets a budget of the month and a registration numbered as its code (written here,
	/// as above); the list page is searched for the month through the search dialog.</summary>
	Page SearchedMonth(string page, string month, params string[] departments)
	{
		foreach (string d in departments)
		{
			string reason = Key("领用");
			fx.Execute("INSERT INTO 协同办公_用品预算 (部门编号, 年月, 预算金额, 实际领用金额) VALUES (@d, @m, 500, 120);" +
				"INSERT INTO 协同办公_事务申请 (申请人, 申请部门, 类别, 申请事由) VALUES (N'u', @d, '1', @r)", ("@d", Department(d)), ("@m", month), ("@r", reason));
			fx.Execute("INSERT INTO 协同办公_用品申请 (申请序号, 用品编号, 申请数量, 明细编号) SELECT 申请序号, N'9', 5, N'1' FROM 协同办公_事务申请 WHERE 申请事由 = @r;" +
				"INSERT INTO 协同办公_用品事务 (申请序号, 登记序号, 登记时间, 部门编号) SELECT 申请序号, @d, GETDATE(), @d FROM 协同办公_事务申请 WHERE 申请事由 = @r", ("@r", reason), ("@d", d));
		}
		var main = OpenEntry(fx.Login(), Group, "Office/ComManage/work.aspx").Get(page);
		var sf = main.Get("../../CommonUtility/xuUtility/search.htm").Frame("frame_dialog").Form();
		sf["txtSearch"] = month;
		Assert.True(Returned(sf.Toolbar("Toolbar1", "btnOK")));
		return main.Browser.Post(new Uri(main.Url, page + "?Event=Search"), main.Form().Fields);
	}

	/// <summary>The dialog a double click on the department's row opens.</summary>
	Page Particular(Page list, string department)
	{
		var f = list.Form();
		f["DataGridPro1_iMouseClickedRowIndex"] = f["DataGridPro1_iMouseDblClickedRowIndex"] = RowIndex(list, "部门名称", "部门" + department).ToString();
		f["DataGridPro1_iMouseDblClickedColumnIndex"] = "0";
		Assert.True(f.Submit().HasScript("work_main_branch_particular.aspx"));
		return list.Get("work_main_branch_particular.aspx");
	}

	/// <summary>日程安排: a day picked in the month calendar, 新建 saves two plans for it (继续, then 确定), an
	/// end before the start is refused; 查询 lists the day's plans and deletes the one chosen.</summary>
	[Fact]
	public void Day_plans_are_added_listed_and_deleted()
	{
		string p1 = Key("拜访客户"), p2 = Key("部门例会");
		var b = fx.Login();
		var entry = OpenEntry(b, Group, "Office/ComManage/DayPlan.aspx");
		var top = entry.Frame("frame_top");
		var cal = entry.Frame("frame_main");
		var day = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 15);
		cal = cal.Form().PostBack("Calendar1", (day - new DateTime(2000, 1, 1)).Days.ToString());
		Assert.Equal(200, cal.Status);

		Assert.True(top.Form().Toolbar("Toolbar1", "btnNew").HasScript("btnNew()"));
		var dlg = cal.Get("DayPlan_New.aspx");
		var dtop = dlg.Frame("frame_top");
		var dmain = dlg.Frame("frame_main");
		Page Save(string button, string text, string from, string to)
		{
			var f = dmain.Form();
			f.Select("DropDownList1", from);
			f.Select("DropDownList3", to);
			f.Select("DropDownList2", "00");
			f.Select("DropDownList4", "30");
			f["WorkSyntax"] = text;
			Assert.True(dtop.Form().Toolbar("Toolbar1", button).HasScript("DayPlan_New_main.aspx?strTop=" + button));
			return dmain = b.Post(new Uri(dmain.Url, "DayPlan_New_main.aspx?strTop=" + button), f.Fields);
		}
		Assert.Contains("开始时间不能大于结束时间", Save("btnNext", p1, "11", "10").Alerts);
		Assert.True(Save("btnNext", p1, "09", "10").Alerts.Count == 0, dmain.Html);
		Assert.True(Returned(Save("btnOk", p2, "14", "15")));
		Assert.Equal(day.AddHours(9), fx.Scalar<DateTime>("SELECT 开始日期 FROM 协同办公_日程安排 WHERE 内容 = @c", ("@c", p1)));
		Assert.Equal(day.AddHours(15).AddMinutes(30), fx.Scalar<DateTime>("SELECT 结束日期 FROM 协同办公_日程安排 WHERE 内容 = @c", ("@c", p2)));

		Assert.True(top.Form().Toolbar("Toolbar1", "btnQuery").HasScript("btnQuery()"));
		var q = new Job { Entry = cal.Get("DayPlan_Query.aspx") };
		q.Top = q.Entry.Frame("frame_top");
		q.Main = q.Entry.Frame("frame_main");
		Assert.Contains(p1, q.Main.Text);
		Assert.Contains(p2, q.Main.Text);
		SelectRow(q, "内容", p1);
		Assert.True(q.Top.Form().Toolbar("Toolbar1", "btnDelete").HasScript("btnDelete()"));
		q.Main = b.Post(new Uri(q.Main.Url, "DayPlan_Query_main.aspx?event=Delete"), q.Main.Form().Fields);
		Assert.DoesNotContain(p1, q.Main.Text);
		Assert.Contains(p2, q.Main.Text);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_日程安排 WHERE 内容 = @c", ("@c", p1)));
	}

	/// <summary>A plan made through 日程安排 (the calendar's 15th, 新建, 确定).</summary>
	static void NewPlan(Browser b, string text)
	{
		var entry = OpenEntry(b, Group, "Office/ComManage/DayPlan.aspx");
		entry.Frame("frame_top");
		var day = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 15);
		var cal = entry.Frame("frame_main").Form().PostBack("Calendar1", (day - new DateTime(2000, 1, 1)).Days.ToString());
		var main = cal.Get("DayPlan_New.aspx").Frame("frame_main");
		var f = main.Form();
		f["WorkSyntax"] = text;
		Assert.True(Returned(b.Post(new Uri(main.Url, "DayPlan_New_main.aspx?strTop=btnOk"), f.Fields)));
	}

	/// <summary>日程安排 by a second user: the plan is saved under that user's account (not admin's).</summary>
	[Fact]
	public void A_users_plan_is_his_own()
	{
		string user = Key("u"), plan = Key("日程");
		fx.Execute("INSERT INTO 基础信息_用户口令 (用户帐号, 用户口令, 岗位编号, 开关) VALUES (@u, @u, N'01', 1);" +
			"INSERT INTO 基础信息_员工编号 (员工编号, 用户帐号, 员工姓名, 部门编号) VALUES (@u, @u, @u, N'01')", ("@u", user));
		NewPlan(fx.Login(user, user), plan);
		Assert.Equal(user, fx.Scalar<string>("SELECT 用户帐号 FROM 协同办公_日程安排 WHERE 内容 = @c", ("@c", plan)));
	}

	/// <summary>考勤管理 / 上下班登记: the tree's links leave the left frame in place (void(0)); the list (which counts each
	/// day against the shifts, reading the registration's time as column 3) shows a user's day. Its date cell is the day
	/// where the page's account list and the grid line up; other tests link several employees to one account, so only the
	/// day is checked.</summary>
	[Fact]
	public void Attendance_is_listed_with_its_date_and_counts()
	{
		string user = Key("u");
		fx.Execute("INSERT INTO 基础信息_员工编号 (员工编号, 用户帐号, 员工姓名, 部门编号) VALUES (@u, @u, @u, N'01');" +
			"INSERT INTO 协同办公_上下班登记 (用户帐号, 上下班登记次序, 上下班登记时间) VALUES (@u, N'1', N'2099-01-01 08:30')", ("@u", user));
		var entry = OpenEntry(fx.Login(), Group, "Office/ComManage/attend.aspx");
		Assert.All(entry.Frame("frame_left").Document.QuerySelectorAll("a[href^='javascript:']").Select(a => a.GetAttribute("href")),
			href => Assert.EndsWith("void(0);", href));
		var main = entry.Frame("frame_main");                          // 上下班登记, the tree's first entry
		Assert.Equal(200, main.Status);
		var row = main.Document.QuerySelectorAll("tr").Select(r => r.QuerySelectorAll("td").Select(c => c.TextContent.Trim()).ToArray())
			.Single(c => c.Contains(user));
		Assert.StartsWith("2099/1/1", row[^1]);
	}

	/// <summary>考勤管理 / 上下班登记: a double click on the row of a day whose month and day have two digits opens the day's
	/// registrations with its whole date, and as many times as the shift sets (two), each with its caption.</summary>
	[Fact]
	public void Attendance_day_opens_with_its_date_and_the_shifts_registrations()
	{
		string user = Key("u");
		fx.Execute("INSERT INTO 基础信息_员工编号 (员工编号, 用户帐号, 员工姓名, 部门编号) VALUES (@u, @u, @u, N'01');" +
			"INSERT INTO 协同办公_上下班登记 (用户帐号, 上下班登记次序, 上下班登记时间) VALUES (@u, N'1', N'2099-12-15 08:30'), (@u, N'2', N'2099-12-15 17:40')", ("@u", user));
		var main = OpenEntry(fx.Login(), Group, "Office/ComManage/attend.aspx").Frame("frame_main");
		var f = main.Form();
		f["DataGridPro1_iMouseClickedRowIndex"] = f["DataGridPro1_iMouseDblClickedRowIndex"] = RowIndex(main, "姓名", user).ToString();
		f["DataGridPro1_iMouseDblClickedColumnIndex"] = "1";
		Assert.True(f.Submit().HasScript("attend_main_wang.aspx"));
		var day = main.Get("attend_main_wang.aspx");
		Assert.True(day.Status == 200, day.Text);
		Assert.Equal(new[] { "2099/12/15", "8:30:00", "17:40:00" }, new[] { "txtTime", "txtTime1", "txtTime2" }.Select(n => day.Form()[n]));
		Assert.False(day.Form().Has("txtTime3"));
		Assert.DoesNotContain("()", day.Text);
	}

	/// <summary>列车时刻查询: a double click on a train found between two stations opens its detail: the times and fares over
	/// the train's stops.</summary>
	[Fact]
	public void Train_detail_shows_times_fares_and_stops()
	{
		string t = Key("T"), sa = Key("站"), sb = Key("站"), kind = Key("K");
		fx.Execute("INSERT INTO 协同办公_车站名称 (车站名称, 车站编号) VALUES (@sa, @sa), (@sb, @sb);" +
			"INSERT INTO 协同办公_列车类别 (类别编号, 类别名称) VALUES (@k, N'特快');" +
			"INSERT INTO 协同办公_车次编号 (车次, 车次编号, 开车时间, 到达时间, 公里数, 天数, 类别编号, 始发站, 终点站) VALUES (@t, @t, N'8.30', N'12', 300, 0, @k, @sa, @sb);" +
			"INSERT INTO 协同办公_车站次序 (车次编号, 车站编号, 车站序号, 天数, 公里数, 发车时间, 到站时间) VALUES (@t, @sa, 1, 0, 0, N'8.30', N'0'), (@t, @sb, 2, 0, 300, N'0', N'12');" +
			"INSERT INTO 协同办公_类别价格 (公里数, 特快, 特快卧铺) VALUES (300, N'40,62', N'70,73,76,108,114,')", ("@t", t), ("@sa", sa), ("@sb", sb), ("@k", kind));
		var j = Open(fx.Login(), "公共信息", "Office/publicInfo/TrainTransport.aspx");
		var q = j.Top.Get("TrainTransport_Query_dialog.aspx").Frame("frame_dialog").Form();
		q["TxtStartStation"] = sa;
		q["TxtEndStation"] = sb;
		Assert.True(Returned(q.Toolbar("Toolbar1", "btnOk")));
		var main = j.Main.Get("TrainTransport_main.aspx?Event=Query");
		var f = main.Form();
		f["DataGridPro1_iMouseClickedRowIndex"] = f["DataGridPro1_iMouseDblClickedRowIndex"] = "0";
		f["DataGridPro1_iMouseDblClickedColumnIndex"] = "1";
		Assert.True(f.Submit().HasScript("TrainTransport_Particular_Query.aspx"));
		var d = main.Get("TrainTransport_Particular_Query.aspx");
		var top = d.Frame("frame_top").Form();
		Assert.Equal(new[] { "8:30", "当天12:00", "3小时30分钟", "40", "114" }, new[] { "TextBox1", "TextBox2", "TextBox3", "TextBox4", "TextBox10" }.Select(n => top[n]));
		Assert.Contains(sb, d.Frame("frame_main").Text);
	}

	/// <summary>日程安排查询 lists the staff's plans with their names; 搜索 (the shared search dialog) narrows
	/// the list to one plan.</summary>
	[Fact]
	public void Staff_plans_are_listed_and_searched()
	{
		string p1 = Key("出差"), p2 = Key("培训");
		var b = fx.Login();
		NewPlan(b, p1);
		NewPlan(b, p2);
		var j = Open(b, Group, "Office/ComManage/dailyQuery.aspx");
		Assert.Contains(p1, j.Main.Text);
		Assert.Contains(p2, j.Main.Text);
		Assert.Contains(fx.Scalar<string>("SELECT 员工姓名 FROM 基础信息_员工编号 WHERE 用户帐号 = N'admin'").Trim(), j.Main.Text);

		var opened = j.Top.Form().Toolbar("Toolbar1", "btnSearch");
		Assert.True(opened.HasScript("CommonUtility/xuUtility/search.htm"), string.Join("\n", opened.Scripts));
		var sf = opened.Get("../../CommonUtility/xuUtility/search.htm").Frame("frame_dialog").Form();
		sf["txtSearch"] = p1;
		Assert.True(Returned(sf.Toolbar("Toolbar1", "btnOK")));
		j.Top = opened.Form().Submit();
		Assert.True(j.Top.HasScript("dailyQuery_main.aspx?Event=Search"), string.Join("\n", j.Top.Scripts));
		j.Main = b.Post(new Uri(j.Main.Url, "dailyQuery_main.aspx?Event=Search"), j.Main.Form().Fields);
		Assert.Contains(p1, j.Main.Text);
		Assert.DoesNotContain(p2, j.Main.Text);
	}

	/// <summary>个人日志查询 lists every user's work log with the user's position (no page of the first commit
	/// writes 协同办公_个人日志, so the two logs are written here).</summary>
	[Fact]
	public void Work_logs_are_listed_with_positions()
	{
		string l1 = Key("日志"), l2 = Key("日志");
		fx.Execute("INSERT INTO 协同办公_个人日志 (用户帐号, 输入时间, 日志类型, 日志内容) VALUES (N'admin', GETDATE(), @a, N'整理报表'), (N'admin', GETDATE(), @b, N'拜访客户')",
			("@a", l1), ("@b", l2));
		var j = Open(fx.Login(), Group, "Office/ComManage/logReport.aspx");
		Assert.Contains(l1, j.Main.Text);
		Assert.Contains(l2, j.Main.Text);
		Assert.Contains(fx.Scalar<string>("SELECT g.岗位名称 FROM 基础信息_用户口令 u, 基础信息_岗位编号 g WHERE u.岗位编号 = g.岗位编号 AND u.用户帐号 = N'admin'").Trim(), j.Main.Text);
	}

	/// <summary>考勤管理 / 请假登记: two leave requests of an employee (as 考勤登记 of Office/assistant files them,
	/// which is not served yet) are listed; one is approved (批准: 现行), the other refused (不批准), which
	/// leaves the list.</summary>
	[Fact]
	public void Leave_request_is_approved()
	{
		string user = Key("u"), name = Key("员工"), r1 = Key("事假"), r2 = Key("病假");
		Department("85");
		fx.Execute("INSERT INTO 基础信息_员工编号 (员工编号, 用户帐号, 员工姓名, 部门编号) VALUES (@u, @u, @n, N'85')", ("@u", user), ("@n", name));
		fx.Execute("INSERT INTO 协同办公_考勤登记 (用户帐号, 请示领导帐号, 处理事宜, 开始日期, 结束日期, 状态, 批示标记, 考勤登记类型) VALUES (@u, N'admin', @a, @d, @d, '1', '0', '2'), (@u, N'admin', @b, @d, @d, '1', '0', '2')",
			("@u", user), ("@a", r1), ("@b", r2), ("@d", DateTime.Today.AddDays(3)));
		var b = fx.Login();
		var entry = OpenEntry(b, Group, "Office/ComManage/attend.aspx");
		Assert.Contains("请假登记", entry.Frame("frame_left").Text);
		var j = new Job { Entry = entry, Top = entry.Get("attend_top.aspx?action=leave"), Main = entry.Get("attend_main_leave.aspx") };
		Assert.Contains(r1, j.Main.Text);
		Assert.Contains(r2, j.Main.Text);

		Page Decide(string reason, string button)
		{
			var f = j.Main.Form();
			f["DataGridPro1_iMouseClickedRowIndex"] = RowIndex(j.Main, "销假原因", reason).ToString();
			f["DataGridPro1_bCtrl"] = "false";
			f["DataGridPro1_bShift"] = "false";
			j.Main = f.Submit();
			Assert.True(j.Main.HasScript("attend_top.aspx?Event=leave"), string.Join("\n", j.Main.Scripts));
			j.Top = b.Post(new Uri(j.Top.Url, "attend_top.aspx?Event=leave"), j.Top.Form().Fields);
			var click = j.Top.Form().Fields.Where(kv => kv.Key != "__EVENTTARGET" && kv.Key != "__EVENTARGUMENT").ToList();
			click.Add(new("__EVENTTARGET", "Toolbar1"));
			click.Add(new("__EVENTARGUMENT", button));
			var r = b.Post(new Uri(j.Top.Url, "attend_top.aspx"), click);     // the page's script set the form's action back to attend_top.aspx
			Assert.True(r.HasScript("attend_main_leave.aspx?Event=" + button.Substring(3)), string.Join("\n", r.Scripts));
			return j.Main = b.Post(new Uri(j.Main.Url, "attend_main_leave.aspx?Event=" + button.Substring(3)), j.Main.Form().Fields);
		}
		string Mark(string reason) => fx.Scalar<string>("SELECT 批示标记 FROM 协同办公_考勤登记 WHERE 处理事宜 = @r", ("@r", reason)).Trim();
		Decide(r1, "btnSanction");
		Assert.Equal("1", Mark(r1));
		Assert.Equal("0", Mark(r2));
		Assert.Contains("现行", j.Main.Text);
		Decide(r2, "btnNoSanction");
		Assert.Equal("2", Mark(r2));
		Assert.DoesNotContain(r2, j.Main.Text);
		Assert.Contains(r1, j.Main.Text);
	}

	/// <summary>A row of the 考勤管理 list <paramref name="kind"/> chosen (the top frame gets its buttons through ?Event=kind), then
	/// the top's <paramref name="button"/>, whose script posts the list to ?Event=<paramref name="ev"/>.</summary>
	static Page AttendStep(Browser b, string kind, string column, string key, string button, string ev)
	{
		var entry = OpenEntry(b, Group, "Office/ComManage/attend.aspx");
		var top = entry.Get("attend_top.aspx?action=" + kind);
		var main = entry.Get("attend_main_" + kind + ".aspx");
		var f = main.Form();
		f["DataGridPro1_iMouseClickedRowIndex"] = RowIndex(main, column, key).ToString();
		f["DataGridPro1_bCtrl"] = "false";
		f["DataGridPro1_bShift"] = "false";
		main = f.Submit();
		Assert.True(main.HasScript("attend_top.aspx?Event=" + kind), string.Join("\n", main.Scripts));
		top = b.Post(new Uri(top.Url, "attend_top.aspx?Event=" + kind), top.Form().Fields);
		var r = b.Post(new Uri(top.Url, "attend_top.aspx"), ToolbarFields(top, "Toolbar1", button).Select(kv => new KeyValuePair<string, string>(kv.Name, kv.Value))
			.Concat(top.Form().Fields.Where(kv => kv.Key != "__EVENTTARGET" && kv.Key != "__EVENTARGUMENT")));
		string next = "attend_main_" + kind + ".aspx?Event=" + ev;
		Assert.True(r.HasScript(next), string.Join("\n", r.Scripts));
		return b.Post(new Uri(main.Url, next), main.Form().Fields);
	}

	/// <summary>考勤管理 / 请假登记 and 外出登记: 批准 tells the applicant (the message goes to his account, not to the list's first
	/// name); an out record back from its trip (filed as 考勤登记 of Office/assistant files it) is deleted, the other stays.</summary>
	[Fact]
	public void Leave_decision_reaches_the_applicant_and_an_out_record_is_deleted()
	{
		string user = Key("u"), name = Key("员工"), leave = Key("事假"), o1 = Key("拜访"), o2 = Key("送货");
		Department("85");
		fx.Execute("INSERT INTO 基础信息_员工编号 (员工编号, 用户帐号, 员工姓名, 部门编号) VALUES (@u, @u, @n, N'85')", ("@u", user), ("@n", name));
		fx.Execute("INSERT INTO 协同办公_考勤登记 (用户帐号, 请示领导帐号, 处理事宜, 开始日期, 结束日期, 状态, 批示标记, 考勤登记类型) VALUES (@u, N'admin', @a, @d, @d, '1', '0', '2')",
			("@u", user), ("@a", leave), ("@d", DateTime.Today.AddDays(3)));
		fx.Execute("INSERT INTO 协同办公_考勤登记 (用户帐号, 请示领导帐号, 处理事宜, 开始日期, 批示标记, 外出欲出发时间, 外出欲归来时间, 考勤登记类型, 状态) VALUES " +
			"(@u, N'admin', @a, GETDATE(), '0', '2026-12-18 09:00', '2026-12-18 11:30', '1', '2'), (@u, N'admin', @b, GETDATE(), '0', '2026-12-19 09:00', '2026-12-19 11:30', '1', '2')",
			("@u", user), ("@a", o1), ("@b", o2));
		var b = fx.Login();
		Assert.Equal(200, AttendStep(b, "leave", "销假原因", leave, "btnSanction", "Sanction").Status);
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_短信息表 WHERE 接受者 = @u AND 短信内容 = N'请假已批准'", ("@u", user)));

		var list = AttendStep(b, "out", "外出原因", o1, "btnDelete", "delete");
		Assert.True(list.Status == 200, list.Text);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_考勤登记 WHERE 处理事宜 = @r", ("@r", o1)));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_考勤登记 WHERE 处理事宜 = @r", ("@r", o2)));
		Assert.Contains(o2, list.Text);
	}

	/// <summary>工作流程办理: the delete the top frame confirms (flowWork_main.aspx?strNumber=, the record's number seventh)
	/// removes a card only for a user who has a step in it; another user's request leaves it.</summary>
	[Fact]
	public void Work_card_is_deleted_only_by_a_user_of_its_steps()
	{
		string card = Key("差旅报销"), user = Key("u");
		fx.Execute("INSERT INTO 基础信息_用户口令 (用户帐号, 用户口令, 岗位编号, 开关) VALUES (@u, @u, N'01', 1)", ("@u", user));
		fx.Execute("INSERT INTO 协同办公_流程汇总 (文件记录名称, 流程编号) VALUES (@c, 1)", ("@c", card));
		int file = fx.Scalar<int>("SELECT 文件记录编号 FROM 协同办公_流程汇总 WHERE 文件记录名称 = @c", ("@c", card));
		fx.Execute("INSERT INTO 协同办公_流程步骤 (文件记录编号, 步骤编号, 用户帐号, 步骤创建时间, 流程状态) VALUES (@f, 1, N'admin', GETDATE(), N'未接收')", ("@f", file.ToString()));
		string delete = "flowWork_main.aspx?strNumber=" + Uri.EscapeDataString(card + ",自由流程,否,,1,未接收," + file + ",1,");
		Assert.Equal(200, Open(fx.Login(user, user), Group, "Office/ComManage/flowWork.aspx").Main.Get(delete).Status);
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_流程汇总 WHERE 文件记录名称 = @c", ("@c", card)));
		Assert.Equal(200, Open(fx.Login(), Group, "Office/ComManage/flowWork.aspx").Main.Get(delete).Status);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_流程汇总 WHERE 文件记录名称 = @c", ("@c", card)));
	}

	/// <summary>车辆状态管: two states added in carState.htm (a duplicate 状态型号 refused); 车辆状态管理 lists them.</summary>
	[Fact]
	public void Vehicle_states_are_added_and_listed()
	{
		string s1 = Key("S"), s2 = Key("S");
		var b = fx.Login();
		var j = OpenCars(b, "车辆状态管", "main_carState.aspx");
		SaveDialog(OpenDialog(j.Top, "btnAdd", "carState.htm"), fill: x => { x["StateNo"] = s1; x["StateName"] = "出车"; x["StateType"] = "使用"; });
		var f = OpenDialog(j.Top, "btnAdd", "carState.htm").Form();
		f["StateNo"] = s1;
		f["StateName"] = "维修";
		Assert.Contains("状态型号已经存在，请重新输入！", f.Toolbar("Toolbar1", "btnSave").Alerts);
		SaveDialog(OpenDialog(j.Top, "btnAdd", "carState.htm"), fill: x => { x["StateNo"] = s2; x["StateName"] = "维修"; x["StateType"] = "停用"; });
		var page = OpenEntry(b, Group, "Office/ComManage/carInfoManage/carState.aspx");
		Assert.True(RowIndex(page, "状态型号", s1) >= 0, page.Text);
		Assert.True(RowIndex(page, "状态型号", s2) >= 0, page.Text);
	}

	/// <summary>工作流程办理 / 发起: a card is started on a workflow (its first step waits to be received); a
	/// card without a name is refused.</summary>
	[Fact]
	public void Work_card_is_started()
	{
		string flow = Key("报销流程"), card = Key("差旅报销");
		fx.Execute("INSERT INTO 协同办公_流程名称 (流程名称) VALUES (@f)", ("@f", flow));
		var b = fx.Login();
		var j = Open(b, Group, "Office/ComManage/flowWork.aspx");
		var add = j.Top.Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(add.HasScript("flowWork_mainAdd.aspx"), string.Join("\n", add.Scripts));
		j.Top = add;
		j.Main = j.Main.Get("flowWork_mainAdd.aspx");
		Page Save(string name)
		{
			var f = j.Main.Form();
			f["TextBox1"] = name;
			f.Select("DropDownList1", flow);
			Assert.True(j.Top.Form().Toolbar("Toolbar2", "btnSave1").HasScript("flowWork_mainAdd"));
			return f.Submit();
		}
		Assert.Contains("请输入完整的信息！", Save("").Alerts);
		var ok = Save(card);
		Assert.True(ok.Alerts.Count == 0, string.Join(" | ", ok.Alerts));
		Assert.Equal("未接收", fx.Scalar<string>("SELECT s.流程状态 FROM 协同办公_流程汇总 h, 协同办公_流程步骤 s WHERE h.文件记录编号 = s.文件记录编号 AND s.步骤编号 = 1 AND h.文件记录名称 = @c", ("@c", card)).Trim());
	}

	/// <summary>工作流程办理 on a fixed flow of two steps whose card has 事由 (written at step 1, admin) and 意见 (step 2,
	/// a second user): the first 接收 puts the card inside the form and keeps what is typed; 办理's button is 转交, which
	/// offers the handlers of step 2 and hands the work to the one chosen; step 2 is received by that user with the
	/// card's values and its 办结 finishes the work.</summary>
	[Fact]
	public void Work_is_received_handed_on_and_finished()
	{
		string work = Key("请假"), flow = Key("流程"), reason = Key("事由"), user = Key("u");
		fx.Execute("INSERT INTO 基础信息_用户口令 (用户帐号, 用户口令, 岗位编号, 开关) VALUES (@u, @u, N'01', 1)", ("@u", user));
		int card = 3000 + fx.Scalar<int>("SELECT COALESCE(MAX(流程卡号), 0) FROM 协同办公_工作流卡");
		fx.Execute("DELETE FROM 协同办公_打印选项 WHERE 流程卡号 = @c;" +   // a card number freed by 流程表单设置's test may keep its old fields
			"INSERT INTO 协同办公_工作流卡 (流程卡号, 流程卡名, 表单打印模块名称) VALUES (@c, @f, N'请假单');" +
			"INSERT INTO 协同办公_打印选项 (流程卡号, 打印项编号, 打印项名称, 打印类别, 宽度, 高度, 此字段之后换行) VALUES (@c, N'1', N'事由', N'单行输入框', 30, 1, N'是'), (@c, N'2', N'意见', N'多行输入框', 40, 2, N'是');" +
			"INSERT INTO 协同办公_流程名称 (流程名称, 流程卡号, 流程类型, 有附件否) VALUES (@f, @c, N'固定流程', 0)", ("@c", card), ("@f", flow));
		string no = fx.Scalar<int>("SELECT 流程编号 FROM 协同办公_流程名称 WHERE 流程名称 = @f", ("@f", flow)).ToString();
		fx.Execute("INSERT INTO 协同办公_步骤名称 (流程编号, 步骤编号, 步骤名称, 经办人姓名, 可写字段名) VALUES (@n, N'1', N'部门审核', N'admin,', N'事由,'), (@n, N'2', N'经理批准', @u + N',', N'意见,')", ("@n", no), ("@u", user));
		var b = fx.Login();
		var j = Open(b, Group, "Office/ComManage/flowWork.aspx");
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnAdd");
		var add = j.Main.Get("flowWork_mainAdd.aspx").Form();
		add["TextBox1"] = work;
		add.Select("DropDownList1", flow);
		j.Top = j.Top.Form().Toolbar("Toolbar2", "btnSave1");
		Assert.True(add.Submit().HasScript("flowWork_top"));
		j.Top = j.Top.Form().Submit();                                  // the saved list submits the top frame (Recover)
		string file = fx.Scalar<int>("SELECT 文件记录编号 FROM 协同办公_流程汇总 WHERE 文件记录名称 = @w", ("@w", work)).ToString();
		Page Top(string step)                                           // the list's row of the step: the top frame gets its strNumber
		{
			var list = j.Main.Get("flowWork_main.aspx");
			var rows = list.Document.QuerySelectorAll("tr").Select(r => r.QuerySelectorAll("td").Select(c => c.TextContent.Trim()).ToArray()).Where(c => c.Length == 6).ToList();
			var f = list.Form();
			f["DataGridPro1_iMouseClickedRowIndex"] = (rows.FindIndex(c => c[3] == work && c[4] == step) - 1).ToString();   // after the header
			f["DataGridPro1_bCtrl"] = f["DataGridPro1_bShift"] = "false";
			var m = System.Text.RegularExpressions.Regex.Match(f.Submit().Html, @"flowWork_top\.aspx\?strNumber=[^""]*");
			Assert.True(m.Success, list.Text);
			return list.Get(m.Value);
		}
		Page Receive(string step, string field, string text)
		{
			Assert.True(Top(step).Form().Toolbar("Toolbar1", "goto").HasScript("flowWork_mainReceive.aspx"));
			var r = j.Main.Get("flowWork_mainReceive_main.aspx");
			Assert.NotNull(r.Document.QuerySelector("form [name=" + field + "]:not([readonly])"));
			var f = r.Form();
			f[field] = text;
			Assert.True(Returned(f.Toolbar("Toolbar1", "btnYes")));
			return r;
		}
		void Transact(string step, string button, params string[] handlers)
		{
			Assert.True(Top(step).Form().Toolbar("Toolbar1", "nextstep").HasScript("flowWork_mainTransact.aspx"));
			var tt = j.Main.Get("flowWork_mainTransact_top.aspx");
			var tm = j.Main.Get("flowWork_mainTransact_main.aspx");
			Assert.Contains(">&nbsp;" + button + "</td>", tt.Html);
			if (handlers.Length > 0)                                    // 转交 offers the handlers of the next step
				Assert.Equal(handlers, tm.Form().Options("NameRow1").Select(o => o.Text).ToArray());
			Assert.True(tt.Form().Toolbar("Toolbar1", "btnNextstep").HasScript("flowWork_mainTransact_main"));
			Assert.True(Returned(tm.Form().Submit()));
		}
		Receive("1", "Name0", reason);
		Assert.Equal(reason, fx.Scalar<string>("SELECT 打印内容 FROM 协同办公_打印汇总 WHERE 文件记录编号 = @f AND 打印项编号 = N'1'", ("@f", file)));
		Transact("1", "转交", user);
		Assert.Equal("未接收", fx.Scalar<string>("SELECT 流程状态 FROM 协同办公_流程步骤 WHERE 文件记录编号 = @f AND 步骤编号 = 2 AND 用户帐号 = @u", ("@f", file), ("@u", user)).Trim());
		j = Open(fx.Login(user, user), Group, "Office/ComManage/flowWork.aspx");
		var second = Receive("2", "Name1", "同意");
		Assert.Equal(reason, second.Form()["Name0"]);
		Assert.Equal("同意", fx.Scalar<string>("SELECT 打印内容 FROM 协同办公_打印汇总 WHERE 文件记录编号 = @f AND 打印项编号 = N'2'", ("@f", file)));
		Transact("2", "办结");
		Assert.Equal("完成", fx.Scalar<string>("SELECT 流程状态 FROM 协同办公_流程步骤 WHERE 文件记录编号 = @f AND 步骤编号 = 2", ("@f", file)).Trim());
	}

	/// <summary>车辆信息管理's frame page as the menu opens it under one of top1's captions (MenuName → nCarNO),
	/// with the toolbar frame "top1" and the list top1 sends to the "main" frame.</summary>
	Job OpenCars(Browser b, string caption, string list)
	{
		var menu = Menu(b, Group);
		var url = System.Text.RegularExpressions.Regex.Matches(menu.Html, "navigateUrl=\"(Office/ComManage/carInfoManage/carInfoManage\\.aspx\\?MenuName=[^\"]*)\"")
			.Select(m => System.Net.WebUtility.HtmlDecode(m.Groups[1].Value)).First(u => Uri.UnescapeDataString(u.Substring(u.IndexOf('=') + 1)) == caption);
		var j = new Job { Entry = menu.Get(url) };
		j.Top = j.Entry.Frame("top1");
		Assert.True(j.Top.HasScript(list), string.Join("\n", j.Top.Scripts));
		j.Main = j.Top.Get(list);
		Assert.Equal(200, j.Main.Status);
		return j;
	}

	/// <summary>车辆信息管理: two types added in carType.htm (an empty name refused), then two vehicles registered
	/// through 增加/保存 (a plate already registered refused), one edited through 修改; 车辆油耗管 files fuel for one (by plate) and
	/// 事务申请's 车辆维修 form offers them.</summary>
	[Fact]
	public void Vehicles_are_registered_with_their_types()
	{
		var b = fx.Login();
		string t1 = Key("T"), t2 = Key("T"), p1 = Key("沪A"), p2 = Key("沪B");
		var types = OpenCars(b, "车辆类型管理", "main_carType.aspx");
		var dlg = OpenDialog(types.Top, "btnAdd", "carType.htm");
		var f = dlg.Form();
		f["TypeNo"] = t1;
		Assert.Contains("类型型号和类型名称不可为空！", f.Toolbar("Toolbar1", "btnSave").Alerts);
		SaveDialog(dlg, fill: x => { x["TypeNo"] = t1; x["TypeName"] = "轿车" + t1; });
		SaveDialog(OpenDialog(types.Top, "btnAdd", "carType.htm"), fill: x => { x["TypeNo"] = t2; x["TypeName"] = "客车" + t2; });
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_车辆类型表 WHERE 类型型号 IN (@a, @b)", ("@a", t1), ("@b", t2)));

		var j = OpenCars(b, "车辆信息管理", "main.aspx");
		Page Register(string plate, string type)
		{
			var add = j.Top.Form().Toolbar("Toolbar1", "btnAdd");
			Assert.True(add.HasScript("main_add.aspx?Event='Add1'"), string.Join("\n", add.Scripts));
			j.Top = add;
			var form = j.Main.Get("main_add.aspx?Event='Add1'").Form();
			form["CarNum"] = plate;
			form["CarName"] = "公务车" + plate;
			form.Select("CarType", type);
			form["Passenger"] = "5";
			form["SendDate"] = "2026-03-01";
			j.Top = j.Top.Form().Toolbar("Toolbar3", "btnSave1");
			Assert.True(j.Top.HasScript("main_add"), string.Join("\n", j.Top.Scripts));
			return form.Submit();
		}
		Assert.True(Register(p1, "轿车" + t1).Alerts.Count == 0);
		Assert.Contains("号牌号码已经存在，请重新输入！", Register(p1, "客车" + t2).Alerts);
		Assert.True(Register(p2, "客车" + t2).Alerts.Count == 0);
		j.Main = j.Main.Get("main.aspx");
		Assert.True(RowIndex(j.Main, "号牌号码", p1) >= 0 && RowIndex(j.Main, "号牌号码", p2) >= 0, j.Main.Text);

		int seq = fx.Scalar<int>("SELECT 车辆序号 FROM 协同办公_车辆登记表 WHERE 号牌号码 = @p", ("@p", p2));
		SelectRow(j, "号牌号码", p2);
		j.Top = b.Post(new Uri(j.Top.Url, "top.aspx?strNumber=" + seq), j.Top.Form().Fields);
		var edit = j.Top.Form().Toolbar("Toolbar1", "btnEdit");
		Assert.True(edit.HasScript("main_add.aspx?Event=Edit&strNumber=" + seq), string.Join("\n", edit.Scripts));
		var ef = j.Main.Get("main_add.aspx?Event=Edit&strNumber=" + seq).Form();
		Assert.Equal(p2, ef["CarNum"]);
		ef["Passenger"] = "7";
		edit.Form().Toolbar("Toolbar3", "btnSave1");
		Assert.True(ef.Submit().Alerts.Count == 0);
		Assert.Equal(7, fx.Scalar<int>("SELECT 核定载客 FROM 协同办公_车辆登记表 WHERE 车辆序号 = @s", ("@s", seq)));

		var oil = OpenCars(b, "车辆油耗管", "main_oil.aspx");
		var add2 = oil.Top.Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(add2.HasScript("main_oil_add.aspx?Event=Add2"), string.Join("\n", add2.Scripts));
		var of = oil.Main.Get("main_oil_add.aspx?Event=Add2").Form();
		of.Select("CarNum", p2);
		of["Data"] = "2026-12-10";
		of["OilInput"] = "40";
		of["OilPerson"] = p2;
		Assert.True(add2.Form().Toolbar("Toolbar3", "btnSave1").HasScript("main_oil_add"));
		b.Post(new Uri(oil.Main.Url, "main_oil_add.aspx?"), of.Fields);
		Assert.Equal(seq, fx.Scalar<int>("SELECT 车辆序号 FROM 协同办公_车辆油耗登记表 WHERE 加油人 = @p AND 编号 > 0", ("@p", p2)));
		var repair = j.Main.Get("../../assistant/application_maintain.aspx").Form().Options("DropDownList1").Select(o => o.Text).ToList();
		Assert.Contains(p1, repair);
		Assert.Contains(p2, repair);
	}

	/// <summary>办公用品管理 / 用品采购: 增加 opens the purchase dialog; 保存 with no line is refused; two lines are
	/// added (增行), the first item picked in the item chooser by a double click, the second typed, both at a unit
	/// price of 2.5; 保存 writes the order with both lines and the dialog returns to the list. 修改 of the order picked
	/// in the list changes the first line; the second is kept.</summary>
	[Fact]
	public void Office_supplies_are_purchased()
	{
		string item1 = Key("纸"), item2 = Key("墨");
		fx.Execute("INSERT INTO 协同办公_用品库存 (用品名称, 单位, 入库数量, 仓库数量, 序号) VALUES (@a, N'包', 0, 0, 1), (@b, N'盒', 0, 0, 2)",
			("@a", item1), ("@b", item2));
		int before = fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_用品采购主表");
		var b = fx.Login();
		var entry = OpenEntry(b, Group, "Office/ComManage/work.aspx");
		Assert.Contains("work_top.aspx?action=pmanage", entry.Frame("frame_left").Html);
		var top = entry.Get("work_top.aspx?action=pmanage");
		var opened = top.Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(opened.HasScript("work_main_purchase_manage_add.aspx?Event=btnAdd"), string.Join("\n", opened.Scripts));
		var dlg = opened.Get("work_main_purchase_manage_add.aspx?Event=btnAdd");
		var head = dlg.Frame("frame_top");
		var lines = dlg.Frame("frame_main");

		Page Save(Form form = null)
		{
			Assert.True(head.Form().Toolbar("Toolbar1", "btnAddSave").HasScript("btnSave();"));
			head = b.Post(new Uri(head.Url, "work_main_purchase_manage_add_top.aspx?Event=AddSave"), head.Form().Fields);
			Assert.True(head.HasScript("work_main_purchase_manage_add_main.aspx?Event=AddSave"), string.Join("\n", head.Scripts));
			return Lines("AddSave", form);
		}
		Page Lines(string sEvent, Form form = null) => lines = b.Post(new Uri(lines.Url, "work_main_purchase_manage_add_main.aspx?Event=" + sEvent), (form ?? lines.Form()).Fields);
		// the page's script sets its form's action back to the bare page after each step
		Page Post(Form form) => lines = b.Post(new Uri(lines.Url, "work_main_purchase_manage_add_main.aspx"), form.Fields);
		Assert.Contains("请增加明细子表！", Save().Alerts);
		Lines("btnAddAdd");

		// 双击第一行的用品名称：用品选择框中双击用品，选择框返回后本页回发，用品名称填入该格
		var chooser = lines.Get("work_main_purchase_manage_add_main_things.aspx");
		var things = chooser.Frame("frame_main");
		var tf = things.Form("work_main_manage");                       // the form its script addresses by the class name
		tf["DataGridPro1_iMouseClickedRowIndex"] = tf["DataGridPro1_iMouseDblClickedRowIndex"] = RowIndex(things, "办公用品名称", item1).ToString();
		tf["DataGridPro1_iMouseDblClickedColumnIndex"] = "0";
		Assert.True(Returned(tf.Submit()));
		var f = lines.Form();
		f["hideBox"] = "Row0Column1";
		Post(f);
		f = lines.Form();
		Assert.Equal(item1, f["Row0Column1"]);
		f["Row0Column2"] = "3";
		f["Row0Column3"] = "2.5";
		f["Row0Column4"] = "2026-12-01";
		Lines("btnAddAdd", f);
		f = lines.Form();
		Assert.Equal("3", f["Row0Column2"]);
		f["Row1Column1"] = item2;
		f["Row1Column2"] = "2";
		f["Row1Column3"] = "2.5";
		f["Row1Column4"] = "2026-12-02";
		var saved = Save(f);
		Assert.True(saved.Alerts.Count == 0, string.Join(" | ", saved.Alerts));
		Assert.True(saved.HasScript("work_main_purchase_manage_add_top.aspx?Event=Success"), string.Join("\n", saved.Scripts));
		Assert.Equal(before + 1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_用品采购主表"));
		const string LinesOf = "SELECT {0} FROM 协同办公_用品采购子表 p, 协同办公_用品库存 s WHERE p.用品编号 = s.用品编号 AND s.用品名称 = @n";
		Assert.Equal(7.5, fx.Scalar<double>(string.Format(LinesOf, "SUM(p.数量 * p.单价)"), ("@n", item1)));
		Assert.Equal(2.5, fx.Scalar<double>(string.Format(LinesOf, "p.单价"), ("@n", item2)));

		string order = fx.Scalar<string>(string.Format(LinesOf, "p.采购入库单号"), ("@n", item1));
		var list = entry.Get("work_main_purchase_manage.aspx").Form();   // a click on the order's row: the list submits the toolbar
		list["DataGridPro1_iMouseClickedRowIndex"] = RowIndex(list.Page, "采购单", order).ToString();
		list["DataGridPro1_bCtrl"] = list["DataGridPro1_bShift"] = "false";
		var picked = list.Submit();
		Assert.True(picked.HasScript("work_top.aspx?Event=pmanage"), string.Join("\n", picked.Scripts));
		top = b.Post(new Uri(top.Url, "work_top.aspx?Event=pmanage"), top.Form().Fields);
		Assert.True(top.Form().Toolbar("Toolbar1", "btnEdit").HasScript("work_main_purchase_manage.aspx?Event=btnEdit"));
		opened = b.Post(new Uri(picked.Url, "work_main_purchase_manage.aspx?Event=btnEdit"), picked.Form().Fields);
		Assert.True(opened.HasScript("work_main_purchase_manage_add.aspx?Event=btnEdit"), string.Join("\n", opened.Scripts));
		dlg = opened.Get("work_main_purchase_manage_add.aspx?Event=btnEdit");
		head = dlg.Frame("frame_top");
		lines = dlg.Frame("frame_main");
		f = lines.Form();
		Assert.Equal(item1, f["Row0Column1"]);
		f["Row0Column2"] = "6";
		f["Row0Column3"] = "3.5";
		Assert.True(head.Form().Toolbar("Toolbar3", "btnEditSave").HasScript("btnSave();"));
		head = b.Post(new Uri(head.Url, "work_main_purchase_manage_add_top.aspx?Event=EditSave"), head.Form().Fields);
		Assert.True(head.HasScript("work_main_purchase_manage_add_main.aspx?Event=EditSave"), string.Join("\n", head.Scripts));
		saved = Lines("EditSave", f);
		Assert.True(saved.Status == 200 && saved.Alerts.Count == 0, saved.Text);
		Assert.Equal(21.0, fx.Scalar<double>(string.Format(LinesOf, "SUM(p.数量 * p.单价)"), ("@n", item1)));
		Assert.Equal(5.0, fx.Scalar<double>(string.Format(LinesOf, "SUM(p.数量 * p.单价)"), ("@n", item2)));
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_用品采购子表 WHERE 采购入库单号 = @o", ("@o", order)));
	}
	/// <summary>办公用品管理: 筛选 of 用品采购, 采购查询 and 用品管理 (work_top hands the dialog each page's own fields and
	/// table; the dialog answered a 500 for the first two and refused every clause of the third): each list narrows to
	/// its two matching rows; an empty value is refused.</summary>
	[Fact]
	public void Office_supply_purchases_requests_and_items_are_filtered()
	{
		string k = Key("筛"), c = Key("C");
		fx.Execute("INSERT INTO 协同办公_用品采购主表 (采购入库单号, 备注说明, 经办人) VALUES (@k + '1', @k, N'admin'), (@k + '2', @k, N'admin'), (@k + '3', N'其他', N'admin');" +
			"INSERT INTO 协同办公_事务申请 (申请人, 申请部门, 类别, 申请事由) VALUES (@k, N'01', N'2', @k + '1'), (@k, N'01', N'2', @k + '2'), (N'admin', N'01', N'2', @k + '3');" +
			"INSERT INTO 协同办公_用品类别 (类别名称, 类别编号) VALUES (@c, @c);" +
			"INSERT INTO 协同办公_用品库存 (用品名称, 类别编号, 入库数量, 仓库数量) VALUES (@k + '1', @c, 5, 5), (@k + '2', @c, 5, 5), (@k + '3', N'X', 5, 5)", ("@k", k), ("@c", c));
		var entry = OpenEntry(fx.Login(), Group, "Office/ComManage/work.aspx");
		Page Filtered(string action, string page, string field, string value)
		{
			var top = entry.Get("work_top.aspx?action=" + action);
			var main = entry.Get(page);
			var t = top.Form();
			foreach (var (n, v) in ToolbarFields(top, "Toolbar1", "btnFilter"))
				t[n] = v;
			var opened = top.Browser.Post(new Uri(top.Url, "work_top.aspx"), t.Fields);     // its script set the form's action to the bare page
			Assert.True(opened.HasScript("CommonUtility/xuUtility/filter.htm"), string.Join("\n", opened.Scripts));
			var dlg = opened.Get("../../CommonUtility/xuUtility/filter.htm").Frame("frame_dialog");
			Assert.True(dlg.Status == 200, dlg.Text);
			var f = dlg.Form();
			f.Select("ddlField", field);
			Assert.Contains("筛选值不能为空！", f.Toolbar("Toolbar1", "btnAdd").Alerts);
			f["txtFilterValue"] = value;
			f = f.Toolbar("Toolbar1", "btnAdd").Form();
			var ok = f.Toolbar("Toolbar1", "btnOK");
			Assert.True(Returned(ok), string.Join(" | ", ok.Alerts));
			Assert.True(opened.Form().Submit().HasScript(page + "?Event=Filter"));
			var list = main.Browser.Post(new Uri(main.Url, page + "?Event=Filter"), main.Form().Fields);
			Assert.True(list.Status == 200 && list.Alerts.Count == 0, list.Text);
			return list;
		}
		foreach (var list in new[] { Filtered("pmanage", "work_main_purchase_manage.aspx", "备注说明", k),
			Filtered("query", "work_main_purchase_query.aspx", "申请人", k), Filtered("manage", "work_main_manage.aspx", "所属类别", c) })
		{
			Assert.Contains(k + "1", list.Text);
			Assert.Contains(k + "2", list.Text);
			Assert.DoesNotContain(k + "3", list.Text);
		}
	}

	/// <summary>办公用品管理 / 用品库存: items bought at a unit price of 2.5 are listed with their amounts (the list read the
	/// price as a whole number, a 500); 搜索 by the category's number and 筛选 by its name each list the category's two items
	/// (搜索 named 类别编号, which both joined tables hold; 筛选 put no "and" before the clause).</summary>
	[Fact]
	public void Office_supply_stock_is_listed_searched_and_filtered()
	{
		string k = Key("库"), c = Key("C"), c2 = Key("C"), name = Key("类");
		fx.Execute("INSERT INTO 协同办公_用品类别 (类别名称, 类别编号) VALUES (@n, @c), (@c2, @c2);" +
			"INSERT INTO 协同办公_用品库存 (用品名称, 类别编号, 入库数量, 仓库数量) VALUES (@k + '1', @c, 9, 9), (@k + '2', @c, 9, 9), (@k + '3', @c2, 9, 9);" +
			"INSERT INTO 协同办公_用品采购子表 (用品编号, 采购入库单号, 单价, 数量) SELECT CAST(用品编号 AS nvarchar(20)), @k, 2.5, 3 FROM 协同办公_用品库存 WHERE 用品名称 LIKE @k + '%';" +
			"INSERT INTO 协同办公_用品登记 (用品编号, 登记序号, 领用数量, 申请数量) SELECT CAST(用品编号 AS nvarchar(20)), 1, 1, 2 FROM 协同办公_用品库存 WHERE 用品名称 LIKE @k + '%'",
			("@k", k), ("@c", c), ("@c2", c2), ("@n", name));
		var entry = OpenEntry(fx.Login(), Group, "Office/ComManage/work.aspx");
		var main = entry.Get("work_main_things.aspx");
		Assert.True(main.Status == 200, main.Text);
		var row = main.Document.QuerySelectorAll("tr").Select(r => r.Children.Select(d => d.TextContent.Trim()).ToArray()).First(r => r[0] == k + "1");
		Assert.Equal(new[] { name, "3", "7.5", "2", "1", "2.5" }, row.Skip(1).Take(6));

		void Lists(Page list)
		{
			Assert.True(list.Status == 200 && list.Alerts.Count == 0, list.Text + string.Join(" | ", list.Alerts));
			Assert.Contains(k + "1", list.Text);
			Assert.Contains(k + "2", list.Text);
			Assert.DoesNotContain(k + "3", list.Text);
		}
		var sf = main.Get("../../CommonUtility/xuUtility/search.htm").Frame("frame_dialog").Form();
		sf["txtSearch"] = c;
		Assert.True(Returned(sf.Toolbar("Toolbar1", "btnOK")));
		Lists(main.Browser.Post(new Uri(main.Url, "work_main_things.aspx?Event=Search"), main.Form().Fields));

		var top = entry.Get("work_top.aspx?action=things");
		var t = top.Form();
		foreach (var (n, v) in ToolbarFields(top, "Toolbar1", "btnFilter"))
			t[n] = v;
		var opened = top.Browser.Post(new Uri(top.Url, "work_top.aspx"), t.Fields);
		var f = opened.Get("../../CommonUtility/xuUtility/filter.htm").Frame("frame_dialog").Form();
		f.Select("ddlField", "类别名称");
		f["txtFilterValue"] = name;
		f = f.Toolbar("Toolbar1", "btnAdd").Form();
		Assert.True(Returned(f.Toolbar("Toolbar1", "btnOK")));
		Lists(main.Browser.Post(new Uri(main.Url, "work_main_things.aspx?Event=Filter"), main.Form().Fields));

		// the toolbar's category list, after the top frame has submitted itself, posts on change: that category's items only
		top = entry.Get("work_top.aspx?action=things");
		var choose = top.Browser.Post(new Uri(top.Url, "work_top.aspx"), top.Form().Fields);
		var list = choose.Document.QuerySelector("select[onchange]");
		Assert.True(list != null, choose.Html);
		t = choose.Form();
		t[list.GetAttribute("name")] = c2;
		t["__EVENTTARGET"] = choose.Document.GetElementById("Toolbar1").GetAttribute("uid");
		Assert.True(t.Submit().HasScript("work_main_things.aspx"));
		var only = entry.Get("work_main_things.aspx").Text;
		Assert.Contains(k + "3", only);
		Assert.DoesNotContain(k + "1", only);
	}

	/// <summary>筛选 dialog (filter.htm) opened by a toolbar click: the conditions added (并且/或者), 确定 returns.</summary>
	static void Filter(Page opened, params (string Logic, string Field, string Value)[] conditions)
	{
		Assert.True(opened.HasScript("CommonUtility/xuUtility/filter.htm"), string.Join("\n", opened.Scripts));
		var f = opened.Get("../../../CommonUtility/xuUtility/filter.htm").Frame("frame_dialog").Form();
		foreach (var (logic, field, value) in conditions)
		{
			if (logic != null)
				f.Select("ddlLogic", logic);
			f.Select("ddlField", field);
			f["txtFilterValue"] = value;
			f = f.Toolbar("Toolbar1", "btnAdd").Form();
		}
		var ok = f.Toolbar("Toolbar1", "btnOK");
		Assert.True(Returned(ok), string.Join(" | ", ok.Alerts));
	}

	/// <summary>会议管理 / 回复情况: 筛选 应出席人 或者 是否出席 lists this meeting's replies only (the clause ran
	/// without the meeting's own condition, so another meeting's matching reply was listed too).</summary>
	[Fact]
	public void Meeting_replies_filter_keeps_to_the_meeting()
	{
		string k = Key("M"), a = Key("u"), b = Key("u"), c = Key("u");
		fx.Execute("INSERT INTO 协同办公_会议信息 (会议名称, 出席人员) VALUES (@k + '1', @a + ',' + @b), (@k + '2', @c);" +
			"INSERT INTO 协同办公_会议通知回复 (会议序号, 用户帐号, 出席标记, 回复说明) SELECT 会议序号, @a, 1, @a FROM 协同办公_会议信息 WHERE 会议名称 = @k + '1' UNION ALL " +
			"SELECT 会议序号, @b, 0, @b FROM 协同办公_会议信息 WHERE 会议名称 = @k + '1' UNION ALL SELECT 会议序号, @c, 1, @c FROM 协同办公_会议信息 WHERE 会议名称 = @k + '2'",
			("@k", k), ("@a", a), ("@b", b), ("@c", c));
		int no = fx.Scalar<int>("SELECT 会议序号 FROM 协同办公_会议信息 WHERE 会议名称 = @k", ("@k", k + "1"));
		var answer = Open(fx.Login(), Group, "Office/ComManage/meeting.aspx").Main.Get("Meeting_query_answer.aspx?MeetingNO=" + no);
		var below = answer.Frame("frame_below");
		var opened = answer.Frame("frame_top").Form().Toolbar("f_toolbar", "btnFilter");
		Filter(opened, (null, "应出席人", b), ("或者", "是否出席", "1"));
		Assert.True(opened.Form().Submit().HasScript("Meeting_query_answer_below.aspx?action=Filter"));
		var list = below.Browser.Post(new Uri(below.Url, "Meeting_query_answer_below.aspx?action=Filter"), below.Form().Fields);
		Assert.True(list.Status == 200 && list.Alerts.Count == 0, list.Text);
		Assert.Contains(a, list.Text);
		Assert.Contains(b, list.Text);
		Assert.DoesNotContain(c, list.Text);
	}

	/// <summary>车辆状态管 筛选 with 并且 and with 或者; 用车登记查询 筛选 by 主车人 lists that registration (the dialog
	/// named another detail table than the list's, a 500).</summary>
	[Fact]
	public void Vehicle_states_and_use_registrations_are_filtered()
	{
		string k = Key("S"), d = Key("司机");
		int car = fx.Scalar<int>("SELECT ISNULL(MAX(车辆序号), 0) + 1 FROM 协同办公_车辆登记表");
		fx.Execute("INSERT INTO 协同办公_车辆状态管理 (状态型号, 状态名称, 状态类型) VALUES (@k + '1', N'出车', @k), (@k + '2', N'维修', @k), (@k + '3', N'出车', N'停用');" +
			"INSERT INTO 协同办公_车辆登记表 (车辆序号, 号牌号码) VALUES (@car, @k);" +
			"INSERT INTO 协同办公_事务申请 (申请人, 申请部门, 类别, 申请事由) VALUES (N'admin', N'01', N'5', @k);" +
			"INSERT INTO 协同办公_用车申请 (申请序号, 起始时间) SELECT 申请序号, '2026-12-01' FROM 协同办公_事务申请 WHERE 申请事由 = @k;" +
			"INSERT INTO 协同办公_用车申请明细表 (申请序号, 主车人, 车辆序号) SELECT 申请序号, @d, @car FROM 协同办公_事务申请 WHERE 申请事由 = @k",
			("@k", k), ("@d", d), ("@car", car));
		var b = fx.Login();
		Page List(Job j, string toolbar, string button, params (string, string, string)[] conditions)
		{
			Filter(j.Top.Form().Toolbar(toolbar, button), conditions);
			var r = j.Main.Form().Submit();
			Assert.True(r.Status == 200 && r.Alerts.Count == 0, r.Text);
			return r;
		}
		var states = OpenCars(b, "车辆状态管", "main_carState.aspx");
		var list = List(states, "Toolbar1", "btnFilter", (null, "状态类型", k), ("并且", "状态名称", "出车"));
		Assert.True(RowIndex(list, "状态型号", k + "1") >= 0 && RowIndex(list, "状态型号", k + "2") < 0 && RowIndex(list, "状态型号", k + "3") < 0, list.Text);
		states = OpenCars(b, "车辆状态管", "main_carState.aspx");
		list = List(states, "Toolbar1", "btnFilter", (null, "状态型号", k + "2"), ("或者", "状态型号", k + "3"));
		Assert.True(RowIndex(list, "状态型号", k + "1") < 0 && RowIndex(list, "状态型号", k + "2") >= 0 && RowIndex(list, "状态型号", k + "3") >= 0, list.Text);

		list = List(OpenCars(b, "用车登记查询", "main_Register.aspx"), "Toolbar2", "btnFilter1", (null, "主车人", d));
		Assert.True(RowIndex(list, "主车人", d) >= 0, list.Text);
	}

	/// <summary>筛选 from a top frame (<paramref name="top"/>?action=<paramref name="action"/> names the list) on
	/// <paramref name="field"/> = <paramref name="a"/> 或者 = <paramref name="b"/>; 确定, then the list the top's script posts
	/// to ?Event=Filter.</summary>
	static Page FilterEither(Page entry, string top, string action, string page, string field, string a, string b)
	{
		var t = entry.Get(top + "?action=" + action);
		var main = entry.Get(page);
		var tf = t.Form();
		foreach (var (n, v) in ToolbarFields(t, "Toolbar1", "btnFilter"))
			tf[n] = v;
		var opened = t.Browser.Post(new Uri(t.Url, top), tf.Fields);
		var f = opened.Get("../../CommonUtility/xuUtility/filter.htm").Frame("frame_dialog").Form();
		foreach (var (logic, value) in new[] { ("", a), ("或者", b) })
		{
			f.Select("ddlField", field);
			if (logic != "")
				f.Select("ddlLogic", logic);
			f["txtFilterValue"] = value;
			f = f.Toolbar("Toolbar1", "btnAdd").Form();
		}
		Assert.True(Returned(f.Toolbar("Toolbar1", "btnOK")));
		Assert.True(opened.Form().Submit().HasScript(page + "?Event=Filter"));
		var list = main.Browser.Post(new Uri(main.Url, page + "?Event=Filter"), main.Form().Fields);
		Assert.True(list.Status == 200 && list.Alerts.Count == 0, list.Text + string.Join(" | ", list.Alerts));
		return list;
	}

	/// <summary>考勤管理: 筛选 of 出差登记, 请假登记, 外出登记 and 上下班登记 on two names joined by 或者 lists the two
	/// employees' rows of that list only (the clause followed the list's own conditions without parentheses: the second
	/// name was listed against every registration of any kind, and the leave list answered a 500).</summary>
	[Fact]
	public void Attendance_filter_on_either_of_two_names_keeps_to_its_list()
	{
		string u1 = Key("u"), u2 = Key("u"), n1 = Key("甲"), n2 = Key("乙");
		fx.Execute("INSERT INTO 基础信息_员工编号 (员工编号, 用户帐号, 员工姓名, 部门编号) VALUES (@a, @a, @n1, N'01'), (@b, @b, @n2, N'01');" +
			"INSERT INTO 协同办公_考勤登记 (用户帐号, 请示领导帐号, 处理事宜, 开始日期, 结束日期, 状态, 批示标记, 考勤登记类型, 外出欲出发时间, 外出欲归来时间) VALUES " +
			"(@a, N'admin', @a + N'出差', '2099-01-02', '2099-01-05', '1', '0', '3', NULL, NULL), (@b, N'admin', @b + N'出差', '2099-01-03', '2099-01-06', '1', '0', '3', NULL, NULL)," +
			"(@a, N'admin', @a + N'请假', '2099-02-02', '2099-02-03', '1', '0', '2', NULL, NULL), (@b, N'admin', @b + N'请假', '2099-02-04', '2099-02-05', '1', '0', '2', NULL, NULL)," +
			"(@a, N'admin', @a + N'外出', '2099-03-01', NULL, '2', '0', '1', '2099-03-01 09:00', '2099-03-01 11:00'), (@b, N'admin', @b + N'外出', '2099-03-02', NULL, '2', '0', '1', '2099-03-02 09:00', '2099-03-02 11:00');" +
			"INSERT INTO 协同办公_上下班登记 (用户帐号, 上下班登记次序, 上下班登记时间) VALUES (@a, N'1', N'2099-01-01 08:30'), (@b, N'1', N'2099-01-01 08:40')",
			("@a", u1), ("@b", u2), ("@n1", n1), ("@n2", n2));
		var entry = OpenEntry(fx.Login(), Group, "Office/ComManage/attend.aspx");
		foreach (var (kind, own) in new[] { ("errand", "出差"), ("leave", "请假"), ("out", "外出") })
		{
			var list = FilterEither(entry, "attend_top.aspx", kind, "attend_main_" + kind + ".aspx", "姓名", n1, n2);
			foreach (var reason in new[] { "出差", "请假", "外出" })
				foreach (var u in new[] { u1, u2 })
					Assert.True(list.Text.Contains(u + reason) == (reason == own), kind + ": " + u + reason);
		}
		var attend = FilterEither(entry, "attend_top.aspx", "attend", "attend_main_attend.aspx", "姓名", n1, n2);
		Assert.Equal(1, attend.Document.QuerySelectorAll("td").Count(c => c.TextContent.Trim() == n1));
		Assert.Equal(1, attend.Document.QuerySelectorAll("td").Count(c => c.TextContent.Trim() == n2));
	}

	/// <summary>办公用品管理 / 采购查询 and 用品库存, 日程安排查询: 筛选 on two values joined by 或者 lists those rows of the list
	/// only: not the second applicant's request of another kind (领用), not the second employee against every plan; the stock
	/// list answered a 500. (The category's number is digits: 用品类别's 增加 numbers the next one from the greatest.)</summary>
	[Fact]
	public void Supply_and_plan_filters_on_either_of_two_values_keep_to_their_list()
	{
		string a = Key("申"), b = Key("申"), k = Key("品"), c = "0" + Random.Shared.Next(100, 999), u1 = Key("u"), u2 = Key("u"), n1 = Key("甲"), n2 = Key("乙");
		fx.Execute("INSERT INTO 协同办公_事务申请 (申请人, 申请部门, 类别, 申请事由) VALUES (@a, N'01', N'2', @a + N'采购'), (@b, N'01', N'2', @b + N'采购'), (@b, N'01', N'1', @b + N'领用');" +
			"INSERT INTO 协同办公_用品类别 (类别名称, 类别编号) VALUES (@c, @c);" +
			"INSERT INTO 协同办公_用品库存 (用品名称, 类别编号, 入库数量, 仓库数量) VALUES (@k + '1', @c, 9, 9), (@k + '2', @c, 9, 9);" +
			"INSERT INTO 协同办公_用品采购子表 (用品编号, 采购入库单号, 单价, 数量) SELECT CAST(用品编号 AS nvarchar(20)), @k, 2.5, 3 FROM 协同办公_用品库存 WHERE 用品名称 LIKE @k + '%';" +
			"INSERT INTO 协同办公_用品登记 (用品编号, 登记序号, 领用数量, 申请数量) SELECT CAST(用品编号 AS nvarchar(20)), 1, 1, 2 FROM 协同办公_用品库存 WHERE 用品名称 LIKE @k + '%';" +
			"INSERT INTO 基础信息_员工编号 (员工编号, 用户帐号, 员工姓名, 部门编号) VALUES (@u1, @u1, @n1, N'01'), (@u2, @u2, @n2, N'01');" +
			"INSERT INTO 协同办公_日程安排 (用户帐号, 内容, 开始日期, 结束日期, 事务类型) VALUES (@u1, @u1, '2099-01-01', '2099-01-02', N'1'), (@u2, @u2, '2099-01-03', '2099-01-04', N'1'), (N'admin', @k, '2099-01-05', '2099-01-06', N'0')",
			("@a", a), ("@b", b), ("@k", k), ("@c", c), ("@u1", u1), ("@u2", u2), ("@n1", n1), ("@n2", n2));
		var work = OpenEntry(fx.Login(), Group, "Office/ComManage/work.aspx");
		var list = FilterEither(work, "work_top.aspx", "query", "work_main_purchase_query.aspx", "申请人", a, b);
		Assert.Contains(a + "采购", list.Text);
		Assert.Contains(b + "采购", list.Text);
		Assert.DoesNotContain(b + "领用", list.Text);
		list = FilterEither(work, "work_top.aspx", "things", "work_main_things.aspx", "用品名称", k + "1", k + "2");
		Assert.Contains(k + "1", list.Text);
		Assert.Contains(k + "2", list.Text);
		list = FilterEither(OpenEntry(fx.Login(), Group, "Office/ComManage/dailyQuery.aspx"), "dailyQuery_top.aspx", "", "dailyQuery_main.aspx", "员工姓名", n1, n2);
		Assert.Contains(u1, list.Text);
		Assert.Contains(u2, list.Text);
		Assert.DoesNotContain(k, list.Text);
	}
}
