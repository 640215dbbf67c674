using Xunit;
using static Brametra.Tests.Jobs;

namespace Brametra.Tests;

/// <summary>
/// Office/ExamineApprove, Office/ExamineQuery (协同办公 / 事务审批): the jobs driven from the menu through their
/// frames, toolbar scripts and dialogs as the browser's script would. The applications are made by
/// Office/assistant (事务申请, A_repair_application_reaches_each_steps_approver); the other tests write theirs
/// through SqlClient.
/// </summary>
[Collection("brametra")]
public class ExamineApproveTests
{
	readonly BrametraFixture fx;
	public ExamineApproveTests(BrametraFixture fx) { this.fx = fx; }

	static string Key(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

	/// <summary>An affair category with a one-step flow and an application in it waiting for admin (with
	/// adminStep, the step's 审批职位 names admin: it hands on to admin).</summary>
	(int Cat, string CatName, int Sq, int Sp) Application(string reason, bool adminStep = false)
	{
		string cat = Key("类");
		int no = 1000 + fx.Scalar<int>("SELECT COALESCE(MAX(类别编号), 0) FROM 协同办公_事务类别");
		fx.Execute("INSERT INTO 协同办公_事务类别 (类别编号, 类别名称, 系统标志) VALUES (@n, @c, 0);" +
			"INSERT INTO 协同办公_审批流程入口 (审请类别, 流程名称) VALUES (@n, @c)", ("@n", no), ("@c", cat));
		int entry = fx.Scalar<int>("SELECT 入口序号 FROM 协同办公_审批流程入口 WHERE 流程名称 = @c", ("@c", cat));
		fx.Execute("INSERT INTO 协同办公_审批流程 (入口序号, 事件流程编号, 事件不同意流程编号, 流程入口标志, 审批点名称, 审批职位, 审批权限, 部门审批标志, 同级流转标志) " +
			"VALUES (@e, N'0', N'0', 1, N'经理审批', @p, 1, 0, 1)", ("@e", entry), ("@p", "基础信息_岗位编号.岗位名称=\"" + Key("岗") + "\""));
		int step = fx.Scalar<int>("SELECT 流程序号 FROM 协同办公_审批流程 WHERE 入口序号 = @e", ("@e", entry));
		if (adminStep)
			fx.Execute("UPDATE 协同办公_审批流程 SET 审批职位 = N'基础信息_用户口令.用户帐号=\"admin\"' WHERE 流程序号 = @s", ("@s", step));
		fx.Execute("INSERT INTO 协同办公_事务申请 (申请人, 申请部门, 类别, 申请事由, 申请时间, 填报人, 审批否, 入口序号) VALUES (N'admin', N'总经理室', @n, @r, N'2026-12-01 09:00', N'admin', N'0', @e)",
			("@n", no), ("@r", reason), ("@e", entry));
		int sq = fx.Scalar<int>("SELECT 申请序号 FROM 协同办公_事务申请 WHERE 申请事由 = @r", ("@r", reason));
		fx.Execute("INSERT INTO 协同办公_审批建立 (申请序号, 流程编号, 入口序号, 审批人, 同级流转标志, 事件流程编号, 审批标志) VALUES (@s, @l, @e, N'admin', 1, N'0', N'0')",
			("@s", sq), ("@l", step.ToString()), ("@e", entry));
		return (no, cat, sq, fx.Scalar<int>("SELECT 审批序号 FROM 协同办公_审批建立 WHERE 申请序号 = @s", ("@s", sq)));
	}

	/// <summary>事务类别维护: two categories added through 增加 (an empty and a repeated name refused), numbered
	/// after the reserved 1-20; one renamed through 修改, a system one's 说明 changed through its own form; one deleted.</summary>
	[Fact]
	public void Affair_categories_are_added_edited_and_deleted()
	{
		string c1 = Key("类"), c2 = Key("类");
		var b = fx.Login();
		var j = Open(b, "事务审批", "Office/ExamineApprove/AffairClass.aspx");
		Assert.True(j.Top.HasScript("AffairClass_add.aspx"));
		var f = j.Top.Get("Frame.aspx?sTitle=x&sSrc=AffairClass_add.aspx").Frame("main").Form();
		Assert.Contains("[类别名称]不能为空，请填写！", f.Toolbar("Toolbar1", "btnSave").Alerts);
		foreach (var c in new[] { c1, c2 })
		{
			f["txtClassName"] = c;
			f["txtClassDescription"] = "说明";
			var saved = f.Toolbar("Toolbar1", "btnSave");
			Assert.True(saved.Alerts.Count == 0, string.Join(" | ", saved.Alerts));
			f = saved.Form().Toolbar("Toolbar1", "btnNext").Form();
		}
		f["txtClassName"] = c1;
		Assert.Contains("[事务类别]已经存在，请重新输入！", f.Toolbar("Toolbar1", "btnSave").Alerts);
		Assert.True(f.Toolbar("Toolbar1", "btnExit").HasScript("AffairClass_main.aspx?action=ShowAll"));
		int n1 = fx.Scalar<int>("SELECT 类别编号 FROM 协同办公_事务类别 WHERE 类别名称 = @c", ("@c", c1));
		Assert.True(n1 > 20);
		Assert.Equal(n1 + 1, fx.Scalar<int>("SELECT 类别编号 FROM 协同办公_事务类别 WHERE 类别名称 = @c", ("@c", c2)));

		j.Main = b.Post(new Uri(j.Main.Url, "AffairClass_main.aspx?action=ShowAll"), j.Main.Form().Fields);
		SelectRow(j, "名称", c1);
		Assert.True(j.Top.Url.ToString().Contains("EnableEdit,EnableDelete") || j.Main.HasScript("EnableEdit,EnableDelete"));
		var edit = b.Post(new Uri(j.Main.Url, "AffairClass_main.aspx?action=Edit"), j.Main.Form().Fields);
		var m = System.Text.RegularExpressions.Regex.Match(edit.Html, @"showModalDialog\(""([^""]*AffairClass_user_edit\.aspx[^""]*)""");
		Assert.True(m.Success, string.Join("\n", edit.Scripts));
		var ef = edit.Get(Page.JsUnescape(m.Groups[1].Value)).Frame("frame_main").Form();
		Assert.Equal(c1, ef["txtClassName"]);
		ef["txtClassName"] = c1 + "改";
		Assert.True(ef.Toolbar("Toolbar1", "btnSave").HasScript("AffairClass_main.aspx?action=ShowAll"));
		Assert.Equal(c1 + "改", fx.Scalar<string>("SELECT 类别名称 FROM 协同办公_事务类别 WHERE 类别编号 = @n", ("@n", n1)));

		j.Main = b.Post(new Uri(j.Main.Url, "AffairClass_main.aspx?action=ShowAll"), edit.Form().Fields);
		Assert.Contains("系统", j.Main.Text);                          // a system category: only 说明 and 登记人 change
		string note = Key("说明");
		SelectRow(j, "名称", "车辆维修");
		edit = b.Post(new Uri(j.Main.Url, "AffairClass_main.aspx?action=Edit"), j.Main.Form().Fields);
		m = System.Text.RegularExpressions.Regex.Match(edit.Html, @"showModalDialog\(""([^""]*AffairClass_system_edit\.aspx[^""]*)""");
		Assert.True(m.Success, string.Join("\n", edit.Scripts));
		ef = edit.Get(Page.JsUnescape(m.Groups[1].Value)).Frame("frame_main").Form();
		ef["txtClassDescription"] = note;
		Assert.True(ef.Toolbar("Toolbar1", "btnSave").HasScript("AffairClass_main.aspx?action=ShowAll"));
		Assert.Equal(note, fx.Scalar<string>("SELECT 说明 FROM 协同办公_事务类别 WHERE 类别名称 = N'车辆维修'"));

		j.Main = b.Post(new Uri(j.Main.Url, "AffairClass_main.aspx?action=ShowAll"), edit.Form().Fields);
		SelectRow(j, "名称", c2);
		b.Post(new Uri(j.Main.Url, "AffairClass_main.aspx?action=Delete"), j.Main.Form().Fields);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_事务类别 WHERE 类别名称 = @c", ("@c", c2)));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_事务类别 WHERE 类别名称 = @c", ("@c", c1 + "改")));
	}

	/// <summary>事务审批: the application waiting for admin is listed, 审批 opens it; 确定 without a choice is
	/// refused; 同意 with an opinion closes it: the application is agreed and the step records admin's opinion.</summary>
	[Fact]
	public void An_application_is_approved()
	{
		string r1 = Key("事由"), r2 = Key("事由");
		var a = Application(r1);
		Application(r2);
		var b = fx.Login();
		var j = Open(b, "事务审批", "Office/ExamineApprove/Approve.aspx");
		Assert.Contains(r1, j.Main.Text);
		Assert.Contains(r2, j.Main.Text);
		Assert.Contains("未审批", j.Main.Text);
		SelectRow(j, "申请事由", r1);
		var opened = b.Post(new Uri(j.Main.Url, "Approve_main.aspx?action=Approve"), j.Main.Form().Fields);
		Assert.True(opened.HasScript("Approve_handle_frame.aspx?spxh=" + a.Sp + "&sqxh=" + a.Sq), string.Join("\n", opened.Scripts));
		var frame = opened.Get("Approve_handle_frame.aspx?spxh=" + a.Sp + "&sqxh=" + a.Sq);
		var h = frame.Frame("frame_main");
		Assert.Equal(a.CatName, h.Form()["txtClass"]);
		Assert.Equal(200, frame.Frame("frame_below").Status);
		var f = h.Form();
		Assert.Contains("请选择一种处理方式！", f.Toolbar("f_toolbar", "btnOK").Alerts);
		f["rBtnYes"] = "同意";
		f["txtAproveSay"] = "同意办理";
		var done = f.Toolbar("f_toolbar", "btnOK");
		Assert.True(done.HasScript("window.returnValue='ShowAll'"), done.Text);
		Assert.Equal("Y", fx.Scalar<string>("SELECT 审批否 FROM 协同办公_事务申请 WHERE 申请序号 = @s", ("@s", a.Sq)));
		Assert.Equal("同意办理", fx.Scalar<string>("SELECT 审批意见 FROM 协同办公_审批建立 WHERE 审批序号 = @s AND 审批标志 = N'Y' AND 审批人 = N'admin'", ("@s", a.Sp)));
		var all = b.Post(new Uri(j.Main.Url, "Approve_main.aspx?action=ShowAll"), j.Main.Form().Fields);
		var row = all.Document.QuerySelectorAll("tr").Select(r => r.TextContent).First(t => t.Contains(r1) && !t.Contains(r2));
		Assert.Contains("同意", row);
		Assert.DoesNotContain("未审批", row);
	}

	/// <summary>事务审批 in two steps: 审批流程设置's step editor (double-click on the flow) adds a second step after
	/// the first (a step without an entry condition refused); the first step's 提交 hands the application on
	/// (still open), the next step is listed to its approver, whose 同意 closes it.</summary>
	[Fact]
	public void A_two_step_application_is_handed_on_and_approved()
	{
		string reason = Key("事由"), next = Key("总经理");
		var a = Application(reason, true);
		var b = fx.Login();
		var fs = Open(b, "办公系统设置", "Office/SysManage/ExamineFlowSet.aspx");
		var g = fs.Main.Form();
		g["DataGridPro1_iMouseClickedRowIndex"] = g["DataGridPro1_iMouseDblClickedRowIndex"] = RowIndex(fs.Main, "流程名称", a.CatName).ToString();
		g["DataGridPro1_iMouseDblClickedColumnIndex"] = "0";
		int entry = fx.Scalar<int>("SELECT 入口序号 FROM 协同办公_审批流程入口 WHERE 流程名称 = @c", ("@c", a.CatName));
		var dbl = g.Submit();
		Assert.True(dbl.HasScript("Main_Setting.aspx?RowNum=\" + " + entry), string.Join("\n", dbl.Scripts));
		var steps = dbl.Get("Main_Setting.aspx?RowNum=" + entry).Frame("main");
		Assert.Contains("经理审批", steps.Text);
		Assert.True(steps.Form().Toolbar("Toolbar1", "btnAdd").HasScript("Main_Setting_main_add.aspx?strNumber=" + entry));
		var s = steps.Get("Main_Setting_main_add.aspx?strNumber=" + entry).Form();
		s["TextBox1"] = next;
		s["Examine2"] = "经理审批";
		s["RadioButtonList4"] = "0";
		s["Position"] = "基础信息_用户口令.用户帐号=\"admin\"";
		s["RadioButtonList1"] = "0";
		s["RadioButtonList2"] = "1";
		s["RadioButtonList3"] = "1";
		Assert.Contains("直接进入本审批点条件不能为空 !", s.Toolbar("Toolbar1", "btnSave1").Alerts);
		s["Qualification"] = "1=1";
		Assert.True(s.Toolbar("Toolbar1", "btnSave1").HasScript("Main_Setting_main.aspx?RowNum=" + entry));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_审批流程 a JOIN 协同办公_审批流程 n ON n.事件流程编号 = a.流程序号 AND n.入口序号 = a.入口序号 " +
			"WHERE a.入口序号 = @e AND n.审批点名称 = @n AND n.事件不同意流程编号 = 0 AND n.流程入口标志 = 0", ("@e", entry), ("@n", next)));
		Assert.Contains(next, steps.Get("Main_Setting_main.aspx?RowNum=" + entry).Text);

		var j = Open(b, "事务审批", "Office/ExamineApprove/Approve.aspx");
		SelectRow(j, "申请事由", reason);
		var opened = b.Post(new Uri(j.Main.Url, "Approve_main.aspx?action=Approve"), j.Main.Form().Fields);
		var f = opened.Get("Approve_handle_frame.aspx?spxh=" + a.Sp + "&sqxh=" + a.Sq).Frame("frame_main").Form();
		Assert.Contains(next, f.Page.Html);                             // the next step is named beside 提交
		f["rBtnYes"] = "提交";
		Assert.True(f.Toolbar("f_toolbar", "btnOK").HasScript("window.returnValue='ShowAll'"));
		Assert.Equal("2", fx.Scalar<string>("SELECT 审批否 FROM 协同办公_事务申请 WHERE 申请序号 = @s", ("@s", a.Sq)));
		int sp2 = fx.Scalar<int>("SELECT 审批序号 FROM 协同办公_审批建立 WHERE 申请序号 = @s AND 审批标志 = N'0'", ("@s", a.Sq));

		j = Open(b, "事务审批", "Office/ExamineApprove/Approve.aspx");
		Assert.Contains(reason, j.Main.Text);
		SelectRow(j, "申请事由", reason);
		opened = b.Post(new Uri(j.Main.Url, "Approve_main.aspx?action=Approve"), j.Main.Form().Fields);
		Assert.True(opened.HasScript("Approve_handle_frame.aspx?spxh=" + sp2 + "&sqxh=" + a.Sq), string.Join("\n", opened.Scripts));
		f = opened.Get("Approve_handle_frame.aspx?spxh=" + sp2 + "&sqxh=" + a.Sq).Frame("frame_main").Form();
		f["rBtnYes"] = "同意";
		Assert.True(f.Toolbar("f_toolbar", "btnOK").HasScript("window.returnValue='ShowAll'"));
		Assert.Equal("Y", fx.Scalar<string>("SELECT 审批否 FROM 协同办公_事务申请 WHERE 申请序号 = @s", ("@s", a.Sq)));
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_审批建立 WHERE 申请序号 = @s AND 审批标志 = N'0'", ("@s", a.Sq)));
	}

	/// <summary>事务申请 (车辆维修) to 事务审批 with a second user: with two flows for the category the 选择流程
	/// picker takes the two-step one; the application waits for the first step's approver (no delegate: himself),
	/// whose 提交 hands it to the second step's; that one's 同意 closes it with nothing left pending.</summary>
	[Fact]
	public void A_repair_application_reaches_each_steps_approver()
	{
		string user = Key("u"), reason = Key("事由"), car = Key("苏A"), flow = Key("流程");
		fx.Execute("INSERT INTO 基础信息_用户口令 (用户帐号, 用户口令, 岗位编号, 开关) VALUES (@u, @u, N'01', 1);" +
			"INSERT INTO 基础信息_员工编号 (员工编号, 用户帐号, 员工姓名, 部门编号) VALUES (@u, @u, @u, N'01');" +
			"INSERT INTO 协同办公_车辆登记表 (号牌号码, 车辆序号) VALUES (@c, 1);" +
			"INSERT INTO 协同办公_审批流程入口 (审请类别, 流程名称) VALUES (N'4', @f), (N'4', @f + N'二')", ("@u", user), ("@c", car), ("@f", flow));
		int e1 = fx.Scalar<int>("SELECT 入口序号 FROM 协同办公_审批流程入口 WHERE 流程名称 = @f", ("@f", flow));
		int e2 = fx.Scalar<int>("SELECT 入口序号 FROM 协同办公_审批流程入口 WHERE 流程名称 = @f", ("@f", flow + "二"));
		string step = "INSERT INTO 协同办公_审批流程 (入口序号, 事件流程编号, 事件不同意流程编号, 流程入口标志, 审批点名称, 审批职位, 入口条件, 审批权限, 部门审批标志, 同级流转标志) " +
			"VALUES (@e, @p, N'0', @entry, @n, N'基础信息_用户口令.用户帐号=\"' + @u + N'\"', N'1=1', 1, 0, 1)";
		fx.Execute(step, ("@e", e1), ("@p", "0"), ("@entry", 1), ("@n", "部门审批"), ("@u", user));
		int s1 = fx.Scalar<int>("SELECT 流程序号 FROM 协同办公_审批流程 WHERE 入口序号 = @e", ("@e", e1));
		fx.Execute(step, ("@e", e1), ("@p", s1.ToString()), ("@entry", 0), ("@n", "经理审批"), ("@u", "admin"));
		fx.Execute(step, ("@e", e2), ("@p", "0"), ("@entry", 1), ("@n", "直批"), ("@u", "admin"));

		var admin = fx.Login();
		int sq = FileRepair(admin, car, reason, s1 + "," + e1);
		Assert.Equal(user, fx.Scalar<string>("SELECT 审批代理人 FROM 协同办公_审批建立 WHERE 申请序号 = @s AND 审批人 = @u AND 审批标志 = N'0'", ("@s", sq), ("@u", user)));
		Handle(fx.Login(user, user), sq, reason, "提交");
		Assert.Equal("admin", fx.Scalar<string>("SELECT 审批人 FROM 协同办公_审批建立 WHERE 申请序号 = @s AND 审批标志 = N'0' AND 流程编号 = @n",
			("@s", sq), ("@n", fx.Scalar<int>("SELECT 流程序号 FROM 协同办公_审批流程 WHERE 事件流程编号 = @p", ("@p", s1.ToString())).ToString())));
		Handle(admin, sq, reason, "同意");
		Assert.Equal("Y", fx.Scalar<string>("SELECT 审批否 FROM 协同办公_事务申请 WHERE 申请序号 = @s", ("@s", sq)));
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_审批建立 WHERE 申请序号 = @s AND 审批标志 = N'0'", ("@s", sq)));
	}

	/// <summary>事务审批 at a countersigned step (同级流转标志 0) of two approvers: the first one's 同意 leaves the
	/// other's entry waiting and the application open; the second one's 同意 closes it, both opinions kept.</summary>
	[Fact]
	public void A_countersigned_step_waits_for_each_approver()
	{
		string user = Key("u"), reason = Key("事由");
		fx.Execute("INSERT INTO 基础信息_用户口令 (用户帐号, 用户口令, 岗位编号, 开关) VALUES (@u, @u, N'01', 1);" +
			"INSERT INTO 基础信息_员工编号 (员工编号, 用户帐号, 员工姓名, 部门编号) VALUES (@u, @u, @u, N'01')", ("@u", user));
		var a = Application(reason, true);
		fx.Execute("UPDATE 协同办公_审批流程 SET 同级流转标志 = 0 WHERE 流程序号 = (SELECT CAST(流程编号 AS int) FROM 协同办公_审批建立 WHERE 审批序号 = @s);" +
			"INSERT INTO 协同办公_审批建立 (申请序号, 流程编号, 入口序号, 审批人, 同级流转标志, 事件流程编号, 审批标志) " +
			"SELECT 申请序号, 流程编号, 入口序号, @u, 0, 事件流程编号, N'0' FROM 协同办公_审批建立 WHERE 审批序号 = @s", ("@s", a.Sp), ("@u", user));

		Handle(fx.Login(), a.Sq, reason, "同意");
		Assert.Equal("0", fx.Scalar<string>("SELECT 审批否 FROM 协同办公_事务申请 WHERE 申请序号 = @s", ("@s", a.Sq)));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_审批建立 WHERE 申请序号 = @s AND 审批人 = @u AND 审批标志 = N'0'", ("@s", a.Sq), ("@u", user)));

		Handle(fx.Login(user, user), a.Sq, reason, "同意");
		Assert.Equal("Y", fx.Scalar<string>("SELECT 审批否 FROM 协同办公_事务申请 WHERE 申请序号 = @s", ("@s", a.Sq)));
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_审批建立 WHERE 申请序号 = @s AND 审批标志 = N'Y'", ("@s", a.Sq)));
	}

	/// <summary>事务申请 / 车辆维修 filed by admin for the car, the flow (流程序号,入口序号) picked in 选择流程; its 申请序号.</summary>
	int FileRepair(Browser admin, string car, string reason, string flow)
	{
		var top = OpenEntry(admin, "个人办公", "Office/assistant/application.aspx").Frame("frame_top").Get("application_top.aspx?action=maintain");
		Assert.True(top.Form().Toolbar("Toolbar1", "btnAdd").HasScript("application_maintain_dialog.aspx?Event=btnAdd"));
		var form = top.Get("application_maintain.aspx?Event=btnAdd");
		var f = form.Form();
		f.Select("DropDownList1", car);
		f["txtResult"] = reason;
		f["txtRepair"] = "换刹车片";
		f["txtRepairMoney"] = "300";
		f["txtReportDate"] = "2026-12-01";
		string[] files = { "File1", "File2", "File3" };
		var r = PostMultipart(form, f, new Uri(form.Url, "application_maintain.aspx?Event=btnOk"), files);
		Assert.True(r.HasScript("application_maintain_frame_dialog.aspx"), r.Text);
		var picker = r.Get("application_maintain_frame.aspx");
		var choice = picker.Document.QuerySelectorAll("input[name=B_wang]").Select(i => i.GetAttribute("value")).Single(v => v == flow);
		var pf = picker.Form();
		pf["TextBox1"] = choice;
		Assert.True(Returned(admin.Post(new Uri(picker.Url, "application_maintain_frame.aspx?Event=btnOk"), pf.Fields)));
		r = PostMultipart(r, r.Form(), new Uri(r.Url, "application_maintain.aspx?Event=btnOk"), files);
		Assert.True(Returned(r), r.Text);
		return fx.Scalar<int>("SELECT 申请序号 FROM 协同办公_事务申请 WHERE 申请事由 = @r", ("@r", reason));
	}

	/// <summary>事务审批 as this user: the application picked in the list, 审批 opens it, the choice is confirmed.</summary>
	static void Handle(Browser b, int sq, string reason, string choice)
	{
		var entry = b.Get("Office/ExamineApprove/Approve.aspx");           // the entry 事务审批 opens (the menu: the tests above)
		var j = new Job { Entry = entry, Top = entry.Frame("frame_top"), Main = entry.Frame("frame_main") };
		SelectRow(j, "申请事由", reason);
		var opened = b.Post(new Uri(j.Main.Url, "Approve_main.aspx?action=Approve"), j.Main.Form().Fields);
		var m = System.Text.RegularExpressions.Regex.Match(opened.Html, @"Approve_handle_frame\.aspx\?spxh=\d+&sqxh=" + sq);
		Assert.True(m.Success, string.Join("\n", opened.Scripts));
		var h = opened.Get(m.Value).Frame("frame_main").Form();
		h["rBtnYes"] = choice;
		Assert.True(h.Toolbar("f_toolbar", "btnOK").HasScript("window.returnValue='ShowAll'"));
	}

	/// <summary>审批代理人 on 车辆维修: a user whose employee number is not his account names a delegate on the 代理人
	/// page; an application whose first step's approver is that user waits for the delegate, who finds it in 事务审批
	/// and approves it.</summary>
	[Fact]
	public void A_delegate_receives_an_application_on_its_first_step()
	{
		string user = Key("u"), agent = Key("d"), reason = Key("事由"), car = Key("苏A"), flow = Key("流程");
		fx.Execute("DELETE FROM 协同办公_审批代理人 WHERE 申请类别 = N'4';" +      // the page offers a category only while it has no delegate
			"INSERT INTO 基础信息_用户口令 (用户帐号, 用户口令, 岗位编号, 开关) VALUES (@u, @u, N'01', 1), (@d, @d, N'01', 1);" +
			"INSERT INTO 基础信息_员工编号 (员工编号, 用户帐号, 员工姓名, 部门编号) VALUES (N'E' + @u, @u, @u, N'01'), (N'E' + @d, @d, @d, N'01');" +
			"INSERT INTO 协同办公_车辆登记表 (号牌号码, 车辆序号) VALUES (@c, 1);" +
			"INSERT INTO 协同办公_审批流程入口 (审请类别, 流程名称) VALUES (N'4', @f), (N'4', @f + N'二')", ("@u", user), ("@d", agent), ("@c", car), ("@f", flow));
		int e1 = fx.Scalar<int>("SELECT 入口序号 FROM 协同办公_审批流程入口 WHERE 流程名称 = @f", ("@f", flow));
		int e2 = fx.Scalar<int>("SELECT 入口序号 FROM 协同办公_审批流程入口 WHERE 流程名称 = @f", ("@f", flow + "二"));
		string step = "INSERT INTO 协同办公_审批流程 (入口序号, 事件流程编号, 事件不同意流程编号, 流程入口标志, 审批点名称, 审批职位, 入口条件, 审批权限, 部门审批标志, 同级流转标志) " +
			"VALUES (@e, N'0', N'0', 1, N'主管审批', N'基础信息_用户口令.用户帐号=\"' + @u + N'\"', N'1=1', 1, 0, 1)";
		fx.Execute(step, ("@e", e1), ("@u", user));
		fx.Execute(step, ("@e", e2), ("@u", "admin"));
		int s1 = fx.Scalar<int>("SELECT 流程序号 FROM 协同办公_审批流程 WHERE 入口序号 = @e", ("@e", e1));

		var f = fx.Login(user, user).Get("Office/ExamineApprove/Frame.aspx?sTitle=x&sSrc=Approve_agent_add.aspx").Frame("main").Form();
		f.Select("DropDownList1", "车辆维修");
		f["txtAgenter"] = agent;
		Assert.True(f.Toolbar("f_toolbar", "btnOK").HasScript("Approve_agent_main.aspx?action=ShowAll"));
		int sq = FileRepair(fx.Login(), car, reason, s1 + "," + e1);
		Assert.Equal(agent, fx.Scalar<string>("SELECT 审批代理人 FROM 协同办公_审批建立 WHERE 申请序号 = @s AND 审批人 = @u AND 审批标志 = N'0'", ("@s", sq), ("@u", user)));
		Handle(fx.Login(agent, agent), sq, reason, "同意");
		Assert.Equal("Y", fx.Scalar<string>("SELECT 审批否 FROM 协同办公_事务申请 WHERE 申请序号 = @s", ("@s", sq)));
	}

	/// <summary>审批代理人: a delegate for a category is added (an empty delegate refused), listed in both
	/// lists (admin delegates to admin), and deleted.</summary>
	[Fact]
	public void Approval_delegates_are_added_and_deleted()
	{
		var a = Application(Key("事由"));
		var b = fx.Login();
		var j = Open(b, "事务审批", "Office/ExamineApprove/Approve.aspx");
		Assert.True(j.Top.HasScript("Approve_agent.aspx"));
		var agent = j.Top.Get("Approve_agent.aspx");
		var aj = new Job { Entry = agent, Top = agent.Frame("frame_top"), Main = agent.Frame("frame_main") };
		var f = aj.Top.Get("Frame.aspx?sTitle=x&sSrc=Approve_agent_add.aspx").Frame("main").Form();
		f.Select("DropDownList1", a.CatName);
		Assert.Contains("代理人不能为空，请填写！", f.Toolbar("f_toolbar", "btnOK").Alerts);
		f["txtAgenter"] = "admin";
		Assert.True(f.Toolbar("f_toolbar", "btnOK").HasScript("Approve_agent_main.aspx?action=ShowAll"));
		Assert.Equal("admin", fx.Scalar<string>("SELECT 代理人编号 FROM 协同办公_审批代理人 WHERE 申请类别 = @n", ("@n", a.Cat.ToString())));
		aj.Main = b.Post(new Uri(aj.Main.Url, "Approve_agent_main.aspx?action=ShowAll"), aj.Main.Form().Fields);
		Assert.Contains(a.CatName, aj.Main.Text);
		Assert.Contains(a.CatName, agent.Frame("frame_below").Text);

		SelectRow(aj, "申请类别", a.CatName);
		b.Post(new Uri(aj.Main.Url, "Approve_agent_main.aspx?action=Delete"), aj.Main.Form().Fields);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_审批代理人 WHERE 申请类别 = @n", ("@n", a.Cat.ToString())));
	}

	/// <summary>打印事务登记 / 车辆维修登记: 确定 opens the register with its toolbar; an empty car number is
	/// refused, a car without repairs in the period is refused; the car's register lists its repairs.</summary>
	[Fact]
	public void Car_repair_register_is_printed_for_a_period()
	{
		string car = Key("苏A"), job1 = Key("修"), job2 = Key("修");
		fx.Execute("INSERT INTO 协同办公_车辆维修登记 (车号, 维修日期, 修理项目, 修理费用) VALUES (@c, N'2026-11-05', @a, 120), (@c, N'2026-11-20', @b, 80)",
			("@c", car), ("@a", job1), ("@b", job2));
		var b = fx.Login();
		var p = OpenEntry(b, "事务审批", "Office/ExamineApprove/Print.aspx").Frame("frame_main").Form();
		p["f_rBtn"] = "ZLWX";
		var r = p.Toolbar("f_toolbar", "btnOK");
		var m = System.Text.RegularExpressions.Regex.Match(r.Html, @"window\.open\(""(DBFrame\.aspx[^""]*)""");
		Assert.True(m.Success, string.Join("\n", r.Scripts));
		var frame = r.Get(Page.JsUnescape(m.Groups[1].Value));
		var top = frame.Frame("frame_top");
		var main = frame.Frame("frame_main");
		Assert.Contains("车辆维修登记台帐", main.Text);
		Assert.True(top.HasScript("_query.aspx"));
		var q = top.Get("Frame.aspx?sSrc=Print_ZLWX_query.aspx").Frame("main").Form();
		q["txtStartDate"] = "2026-11-01";
		q["txtEndDate"] = "2026-11-30";
		Assert.Contains("车牌号码不能为空，请填写！", q.Toolbar("f_toolbar", "btnOK").Alerts);
		q["txtCarNO"] = Key("苏B");
		Assert.Contains("查询条件内无任何数据可供打印！", q.Toolbar("f_toolbar", "btnOK").Alerts);
		q["txtCarNO"] = car;
		var ok = q.Toolbar("f_toolbar", "btnOK");
		Assert.True(ok.HasScript("Print_ZLWX.aspx?action=Print&startDate=2026-11-01&endDate=2026-11-30&carNO="), string.Join(" | ", ok.Alerts));
		main = b.Post(new Uri(main.Url, "Print_ZLWX.aspx?action=Print&startDate=2026-11-01&endDate=2026-11-30&carNO=" + Uri.EscapeDataString(car)), main.Form().Fields);
		Assert.Contains(job1, main.Text);
		Assert.Contains(job2, main.Text);
	}

	/// <summary>审批查询 and 事务申请查询打印: the applications are listed with their approval state; the
	/// chosen one prints as an approval sheet through ExamineApprove's print frames.</summary>
	[Theory]
	[InlineData("Office/ExamineQuery/Query.aspx")]
	[InlineData("Office/ExamineApprove/Query.aspx")]
	public void Applications_are_queried_and_printed(string entry)
	{
		string reason = Key("事由");
		var a = Application(reason);
		var b = fx.Login();
		var j = Open(b, "事务审批", entry);
		Assert.Contains(a.CatName, j.Main.Text);
		Assert.Contains("未审批", j.Main.Text);
		SelectRow(j, "申请序号", a.Sq.ToString());
		var print = b.Post(new Uri(j.Main.Url, "Query_main.aspx?action=Print"), j.Main.Form().Fields);
		var m = System.Text.RegularExpressions.Regex.Match(print.Html, @"window\.open\(""([^""]*DBFrame\.aspx[^""]*)""");
		Assert.True(m.Success, string.Join("\n", print.Scripts));
		var frame = print.Get(Page.JsUnescape(m.Groups[1].Value));
		Assert.Equal(200, frame.Frame("frame_top").Status);
		var sheet = frame.Frame("frame_main");
		Assert.Equal(200, sheet.Status);
		Assert.True(sheet.Text.Contains(reason), sheet.Html);
	}

	static int Count(string text, string key) => text.Split(key).Length - 1;

	/// <summary>审批查询 筛选 with 或者 keeps each application to its own 类别: the application is listed once.</summary>
	[Fact]
	public void Query_or_filter_lists_each_application_once()
	{
		string k1 = Key("填"), k2 = Key("填");
		fx.Execute("INSERT INTO 协同办公_事务申请 (申请人, 类别, 申请时间, 填报人, 审批否) VALUES (N'admin', N'1', GETDATE(), @a, N'0'), (N'admin', N'2', GETDATE(), @b, N'0')", ("@a", k1), ("@b", k2));
		var b = fx.Login();
		var j = Open(b, "事务审批", "Office/ExamineQuery/Query.aspx");
		Assert.True(j.Top.Form().Toolbar("f_toolbar", "btnFilter").HasScript("filter.htm"));
		FilterBy(b, (null, "填报人", "=", k1), ("或者", "填报人", "=", k2));
		var main = j.Main.Get("Query_main.aspx?action=Filter");
		Assert.Equal(1, Count(main.Text, k1));
		Assert.Equal(1, Count(main.Text, k2));
	}
}
