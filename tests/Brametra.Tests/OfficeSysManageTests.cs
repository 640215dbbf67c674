using System.Net.Http;
using System.Text;
using Xunit;
using static Brametra.Tests.Jobs;

namespace Brametra.Tests;

/// <summary>
/// Office/SysManage, Office/publicInfo, Office/SignificantInfo (协同办公 / 办公系统设置、公共信息、重要信息):
/// the jobs driven from the menu through their frames, toolbar clicks and dialogs as the browser's script would.
/// </summary>
[Collection("brametra")]
public class OfficeSysManageTests
{
	readonly BrametraFixture fx;
	public OfficeSysManageTests(BrametraFixture fx) { this.fx = fx; }

	static string Key(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

	/// <summary>邮编区号查询 / 电话区号查询: the list frame opens before the toolbar frame has run; 中国 lists the provinces, the shared search dialog narrows the grid
	/// to one code, 国际 in the toolbar's list shows the continents.</summary>
	[Theory]
	[InlineData("AreaCode", "邮编区号查询", "邮政编码")]
	[InlineData("PhoneCode", "电话区号查询", "区号")]
	public void Code_lookup_lists_searches_and_switches_to_international(string page, string menu, string codeColumn)
	{
		string k1 = Key("市"), k2 = Key("市"), k3 = Key("城"), c1 = Key("");
		fx.Execute("INSERT INTO 协同办公_邮编区号 (省份, 地区名称, 邮政编码, 区号) VALUES (N'江苏', @a, @c, @c), (N'江苏', @b, N'x1', N'x1'), (N'亚洲', @d, N'x2', N'x2')",
			("@a", k1), ("@b", k2), ("@d", k3), ("@c", c1));
		Assert.Equal(200, fx.Login().Get("Office/publicInfo/" + page + "_main.aspx").Status);  // the list frame may load before the toolbar
		var j = new Job { Entry = OpenEntry(fx.Login(), "公共信息", "Office/publicInfo/" + page + ".aspx") };
		j.Top = j.Entry.Frame("frame_top");                           // the top frame sets 中国 for the grid
		j.Main = j.Entry.Frame("frame_main");
		Assert.Contains(k1, j.Main.Text);
		Assert.Contains(k2, j.Main.Text);
		Assert.DoesNotContain(k3, j.Main.Text);

		var opened = j.Top.Form().Toolbar("Toolbar1", "btnSearch");
		Assert.True(opened.HasScript("CommonUtility/xuUtility/search.htm"), string.Join("\n", opened.Scripts));
		var sf = opened.Get("../../CommonUtility/xuUtility/search.htm").Frame("frame_dialog").Form();
		sf["txtSearch"] = c1;
		Assert.True(Returned(sf.Toolbar("Toolbar1", "btnOK")));
		j.Top = opened.Form().Submit();
		Assert.True(j.Top.HasScript(page + "_main.aspx?Event=Search"), string.Join("\n", j.Top.Scripts));
		j.Main = j.Main.Browser.Post(new Uri(j.Main.Url, page + "_main.aspx?Event=Search"), j.Main.Form().Fields);
		Assert.Contains(k1, j.Main.Text);
		Assert.DoesNotContain(k2, j.Main.Text);
		Assert.Contains(codeColumn, j.Main.Text);

		var f = j.Top.Form();
		f["Toolbar1$3"] = "国际";
		Assert.True(f.Submit().HasScript(page + "_main.aspx"));
		j.Main = j.Main.Get(page + "_main.aspx");
		Assert.Contains(k3, j.Main.Text);
		Assert.DoesNotContain(k1, j.Main.Text);
	}

	/// <summary>公交线路更新 posts an XML file of routes (追加, then 替换原有线路); 公交线路查询 lists the city's
	/// routes and finds a route by two of its stations; a query without a station is refused.</summary>
	[Fact]
	public void Bus_routes_are_imported_and_queried()
	{
		string city = Key("市"), l1 = Key("L"), l2 = Key("L");
		var b = fx.Login();
		var upd = OpenEntry(b, "公共信息", "Office/publicInfo/buslineUpdate.aspx");
		var r = Upload(upd, Routes(city, (l1, "甲站,乙站,丙站"), (l2, "丁站,戊站")), 0);
		Assert.True(r.Alerts.Count == 0, string.Join(" | ", r.Alerts));
		Assert.True(2 == fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_公交线路 WHERE 城市 = @c", ("@c", city)), r.Html);

		var j = Open(b, "公共信息", "Office/publicInfo/buslinequery.aspx");
		var top = j.Top.Form();
		top["Toolbar1$4"] = city;
		top["txtStartStation"] = "甲站";
		top["txtEndStation"] = "丙站";
		var q = top.Toolbar("Toolbar1", "btnQuery");
		Assert.True(q.Alerts.Count == 0, string.Join(" | ", q.Alerts));
		j.Main = j.Main.Form().Submit();
		Assert.Contains(l1, j.Main.Text);
		Assert.DoesNotContain(l2, j.Main.Text);
		Assert.Contains(l2, j.Main.Get("buslinequery_main.aspx?SelectedCityName=" + Uri.EscapeDataString(city)).Text);

		top = q.Form();
		top["txtStartStation"] = "";
		Assert.Contains("起始站不能为空，请输入！", top.Toolbar("Toolbar1", "btnQuery").Alerts);

		r = Upload(OpenEntry(b, "公共信息", "Office/publicInfo/buslineUpdate.aspx"), Routes(city, (l2, "丁站,己站")), 1);
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_公交线路 WHERE 城市 = @c", ("@c", city)));
		Assert.Contains("没有选择文件！", Upload(upd, null, 0).Alerts);
	}

	static string Routes(string city, params (string Line, string Stations)[] lines)
	{
		var sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?><公交线路>");
		foreach (var l in lines)
			sb.Append("<线路><公交线路编号>").Append(l.Line).Append("</公交线路编号><线路途经站点>").Append(l.Stations)
				.Append("</线路途经站点><首班车时间>6:00</首班车时间><末班车时间>22:00</末班车时间><车型>空调车</车型><城市>")
				.Append(city).Append("</城市></线路>");
		return sb.Append("</公交线路>").ToString();
	}

	/// <summary>The page's 确定 with the file chosen: the toolbar's postback as multipart/form-data, as the
	/// browser posts a form with an input type=file.</summary>
	static Page Upload(Page page, string xml, int mode)
	{
		var f = page.Form();
		f["RadioButtonList1"] = mode == 0 ? "append" : "replace";
		var m = System.Text.RegularExpressions.Regex.Match(page.Html, @"_iewc\.tb\(\s*'(?<id>[^']*)'\s*,\s*'btnOK'\s*,\s*\d+\s*,\s*'(?<arg>[^']*)'");
		Assert.True(m.Success);
		using var content = new MultipartFormDataContent();
		foreach (var kv in f.Fields.Where(kv => kv.Key != "__EVENTTARGET" && kv.Key != "__EVENTARGUMENT" && kv.Key != "File1"))
			content.Add(new StringContent(kv.Value ?? ""), kv.Key);
		content.Add(new StringContent(page.Document.GetElementById(m.Groups["id"].Value)?.GetAttribute("uid") ?? m.Groups["id"].Value), "__EVENTTARGET");
		content.Add(new StringContent(m.Groups["arg"].Value), "__EVENTARGUMENT");
		var file = new ByteArrayContent(xml == null ? Array.Empty<byte>() : Encoding.UTF8.GetBytes(xml));
		file.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(xml == null ? "application/octet-stream" : "text/xml");
		content.Add(file, "File1", xml == null ? "\"\"" : "routes.xml");
		using var http = new HttpClient(new HttpClientHandler { CookieContainer = page.Browser.Cookies });
		var resp = http.PostAsync(page.Url, content).Result;
		return new Page(page.Browser, page.Url, (int)resp.StatusCode, resp.Content.ReadAsStringAsync().Result, null);
	}

	/// <summary>排班设置: the grid lists the shifts with their times and kinds; the chosen one is deleted and
	/// the later numbers close up.</summary>
	[Fact]
	public void Duty_settings_are_listed_and_one_deleted()
	{
		fx.Execute("DELETE FROM 协同办公_排班设置");
		string n1 = Key("班"), n2 = Key("班");
		fx.Execute("INSERT INTO 协同办公_排班设置 (排班设置编号, 排班名称, 上下班规定时间1, 上下班登记类型1, 上下班规定时间2, 上下班登记类型2) VALUES (N'1', @a, N'08:00', N'1', N'17:00', N'2'), (N'2', @b, N'09:00', N'1', N'18:00', N'2')",
			("@a", n1), ("@b", n2));
		var j = Open(fx.Login(), "办公系统设置", "Office/SysManage/dutysetting.aspx");
		Assert.Contains(n1, j.Main.Text);
		Assert.Contains("08:00 上班", j.Main.Text);
		Assert.Contains("18:00 下班", j.Main.Text);
		var f = j.Main.Form();                                        // a click on the row: the grid posts the row index
		f["DataGridPro1_iMouseClickedRowIndex"] = RowIndex(j.Main, "排班类型说明", n1).ToString();
		f["DataGridPro1_bCtrl"] = "false";
		f["DataGridPro1_bShift"] = "false";
		j.Main = f.Submit();
		Assert.True(j.Main.HasScript("dutysetting_top.aspx?SelectionNumber=1"), string.Join("\n", j.Main.Scripts));
		j.Top = j.Top.Browser.Post(new Uri(j.Top.Url, "dutysetting_top.aspx?SelectionNumber=1"), j.Top.Form().Fields);
		ConfirmDelete(j, "dutysetting_top");
		Assert.DoesNotContain(n1, j.Main.Text);
		Assert.Equal("1", fx.Scalar<string>("SELECT 排班设置编号 FROM 协同办公_排班设置 WHERE 排班名称 = @b", ("@b", n2)));
	}

	/// <summary>规章制度: two rules written through 新建 (an empty subject refused), 筛选 by two conditions, one changed
	/// through 修改, and deleted.</summary>
	[Fact]
	public void Bylaws_are_added_edited_and_deleted()
	{
		string s1 = Key("规章"), s2 = Key("规章");
		var b = fx.Login();
		var entry = OpenEntry(b, "重要信息", "Office/SignificantInfo/Bylaw.aspx");
		var j = new Job { Entry = entry, Top = entry.Frame("frame_top"), Main = entry.Frame("frame_main") };
		var opened = j.Top.Form().Toolbar("f_toolbar", "btnNew");
		Assert.True(opened.HasScript("NewFrame.aspx?sTitle="), string.Join("\n", opened.Scripts));
		var add = opened.Get("NewFrame.aspx?sTitle=x&sSrc=Bylaw_add.aspx").Frame("main");
		var f = add.Form();
		f["txtTime"] = "2026-3-1";
		f["txtDepartmentID"] = "01";                                   // the code becomes the name
		f["txtContent"] = "第一条";
		Assert.Contains("主题不能为空，请填写！", f.Toolbar("Toolbar1", "btnSave").Alerts);
		foreach (var subject in new[] { s1, s2 })
		{
			f["txtSubject"] = subject;
			var saved = f.Toolbar("Toolbar1", "btnSave");
			Assert.True(saved.Alerts.Count == 0, string.Join(" | ", saved.Alerts));
			f = saved.Form().Toolbar("Toolbar1", "btnNext").Form();   // 继续: the empty form again
			f["txtTime"] = "2026-3-1";
			f["txtDepartmentID"] = "01";                                   // the code becomes the name
			f["txtContent"] = "第一条";
		}
		Assert.Equal("总经理室", fx.Scalar<string>("SELECT 执行部门 FROM 协同办公_规章制度 WHERE 主题 = @s", ("@s", s1)));
		Assert.Equal("admin", fx.Scalar<string>("SELECT 编制人 FROM 协同办公_规章制度 WHERE 主题 = @s", ("@s", s2)));

		Assert.True(f.Toolbar("Toolbar1", "btnExit").HasScript("window.returnValue='Bylaw_main.aspx?action=ShowAll'"));
		j.Main = b.Post(new Uri(j.Main.Url, "Bylaw_main.aspx?action=ShowAll"), j.Main.Form().Fields);
		var filter = j.Top.Form().Toolbar("f_toolbar", "btnFilter");   // 筛选: 主题 = s1 并且 执行部门 = 总经理室
		var ff = filter.Get("../../CommonUtility/xuUtility/filter.htm").Frame("frame_dialog").Form();
		ff.Select("ddlField", "主题");
		ff["txtFilterValue"] = s1;
		ff = ff.Toolbar("Toolbar1", "btnAdd").Form();
		ff.Select("ddlField", "执行部门");
		ff["txtFilterValue"] = "总经理室";
		Assert.True(Returned(ff.Toolbar("Toolbar1", "btnAdd").Form().Toolbar("Toolbar1", "btnOK")));
		Assert.True(filter.Form().Submit().HasScript("Bylaw_main"));
		var filtered = b.Post(new Uri(j.Main.Url, "Bylaw_main.aspx"), j.Main.Form().Fields);
		Assert.Contains(s1, filtered.Text);
		Assert.DoesNotContain(s2, filtered.Text);
		var g = j.Main.Form();                                          // a click on the row of s1
		g["DataGridPro1_iMouseClickedRowIndex"] = RowIndex(j.Main, "主题", s1).ToString();
		g["DataGridPro1_bCtrl"] = "false";
		g["DataGridPro1_bShift"] = "false";
		j.Main = g.Submit();
		Assert.True(j.Main.HasScript("Bylaw_top.aspx?action=EnableEdit,EnableDelete"), string.Join("\n", j.Main.Scripts));
		j.Top = b.Post(new Uri(j.Top.Url, "Bylaw_top.aspx?action=EnableEdit,EnableDelete"), j.Top.Form().Fields);
		Assert.True(j.Top.Form().Toolbar("f_toolbar", "btnEdit").HasScript("Bylaw_main.aspx?action=Edit"));
		var edit = b.Post(new Uri(j.Main.Url, "Bylaw_main.aspx?action=Edit"), j.Main.Form().Fields);
		var m = System.Text.RegularExpressions.Regex.Match(edit.Html, @"showModalDialog\(""(\.\./assistant/File/Edit\.aspx\?[^""]*)""");
		Assert.True(m.Success, string.Join("\n", edit.Scripts));
		var ef = edit.Get(Page.JsUnescape(m.Groups[1].Value)).Frame("frame_main").Form();
		Assert.Equal(s1, ef["txtSubject"]);
		ef["txtSubject"] = s1 + "改";
		Assert.True(ef.Toolbar("Toolbar1", "btnSave").HasScript("window.returnValue='Bylaw_main.aspx?action=ShowAll'"));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_规章制度 WHERE 主题 = @s", ("@s", s1 + "改")));

		j.Main = b.Post(new Uri(j.Main.Url, "Bylaw_main.aspx?action=ShowAll"), edit.Form().Fields);
		Assert.True(j.Top.Form().Toolbar("f_toolbar", "btnDelete").HasScript("frame_main"));
		j.Main = j.Main.Form().Submit();
		Assert.True(j.Main.HasScript("Bylaw_main.aspx?action=Delete"), string.Join("\n", j.Main.Scripts));
		j.Main = b.Post(new Uri(j.Main.Url, "Bylaw_main.aspx?action=Delete"), j.Main.Form().Fields);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_规章制度 WHERE 主题 = @s", ("@s", s1 + "改")));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_规章制度 WHERE 主题 = @s", ("@s", s2)));
	}

	/// <summary>重大事件: two events written through 新建 (a bad date refused) with their secrecy grades, one
	/// changed through 修改 (its remark kept), the list showing the grade, and deleted.</summary>
	[Fact]
	public void Events_are_added_edited_and_deleted()
	{
		string s1 = Key("事件"), s2 = Key("事件");
		var b = fx.Login();
		var entry = OpenEntry(b, "重要信息", "Office/SignificantInfo/Event.aspx");
		var j = new Job { Entry = entry, Top = entry.Frame("frame_top"), Main = entry.Frame("frame_main") };
		Assert.True(j.Top.Form().Toolbar("f_toolbar", "btnNew").HasScript("NewFrame.aspx?sTitle="));
		var f = j.Top.Get("NewFrame.aspx?sTitle=x&sSrc=AddNewEvent.aspx").Frame("main").Form();
		f["txtSubject"] = s1;
		f["txtTime"] = "2026-13-45";
		f["txtContent"] = "经过";
		Assert.Contains("时间格式不正确，请重新填写！", f.Toolbar("Toolbar1", "btnSave").Alerts);
		foreach (var (subject, grade) in new[] { (s1, "2"), (s2, "3") })
		{
			f["txtSubject"] = subject;
			f["txtTime"] = "2026-3-1";
			f["txtContent"] = "经过";
			f["txtRemark"] = "备注" + subject;
			f.Select("ddlGrade", grade);
			var saved = f.Toolbar("Toolbar1", "btnSave");
			Assert.True(saved.Alerts.Count == 0, string.Join(" | ", saved.Alerts));
			f = saved.Form().Toolbar("Toolbar1", "btnNext").Form();
		}
		Assert.Equal("2", fx.Scalar<string>("SELECT 密级程度 FROM 协同办公_重大事件 WHERE 主题 = @s", ("@s", s1)));

		j.Main = b.Post(new Uri(j.Main.Url, "Event_main.aspx?action=ShowAll"), j.Main.Form().Fields);
		Assert.Contains("★绝密★", j.Main.Text);
		var g = j.Main.Form();
		g["DataGridPro1_iMouseClickedRowIndex"] = RowIndex(j.Main, "主题", s1).ToString();
		g["DataGridPro1_bCtrl"] = "false";
		g["DataGridPro1_bShift"] = "false";
		j.Main = g.Submit();
		Assert.True(j.Main.HasScript("Event_top.aspx?action=EnableEdit,EnableDelete"), string.Join("\n", j.Main.Scripts));
		j.Top = b.Post(new Uri(j.Top.Url, "Event_top.aspx?action=EnableEdit,EnableDelete"), j.Top.Form().Fields);
		Assert.True(j.Top.Form().Toolbar("f_toolbar", "btnEdit").HasScript("Event_main.aspx?action=Edit"));
		var edit = b.Post(new Uri(j.Main.Url, "Event_main.aspx?action=Edit"), j.Main.Form().Fields);
		var m = System.Text.RegularExpressions.Regex.Match(edit.Html, @"showModalDialog\(""(\.\./assistant/File/Edit\.aspx\?[^""]*)""");
		Assert.True(m.Success, string.Join("\n", edit.Scripts));
		var ef = edit.Get(Page.JsUnescape(m.Groups[1].Value)).Frame("frame_main").Form();
		Assert.Equal(s1, ef["txtSubject"]);
		ef["txtSubject"] = s1 + "改";
		Assert.True(ef.Toolbar("Toolbar1", "btnSave").HasScript("window.returnValue='Event_main.aspx?action=ShowAll'"));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_重大事件 WHERE 主题 = @s", ("@s", s1 + "改")));
		Assert.Equal("备注" + s1, fx.Scalar<string>("SELECT 备注 FROM 协同办公_重大事件 WHERE 主题 = @s", ("@s", s1 + "改")));

		Assert.True(j.Top.Form().Toolbar("f_toolbar", "btnDelete").HasScript("frame_main"));
		j.Main = j.Main.Form().Submit();
		Assert.True(j.Main.HasScript("Event_main.aspx?action=Delete"), string.Join("\n", j.Main.Scripts));
		j.Main = b.Post(new Uri(j.Main.Url, "Event_main.aspx?action=Delete"), j.Main.Form().Fields);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_重大事件 WHERE 主题 = @s", ("@s", s1 + "改")));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_重大事件 WHERE 主题 = @s", ("@s", s2)));
	}

	/// <summary>娱乐休闲设置: two games added through 增加 (an empty file name refused, a name already there
	/// refused), one changed through 修改/保存 in the main frame, one deleted from the tree.</summary>
	[Fact]
	public void Leisure_menu_entries_are_added_edited_and_deleted()
	{
		string n1 = Key("游戏"), n2 = Key("游戏"), f1 = Key("g") + ".htm", f2 = Key("g") + ".htm";
		var b = fx.Login();
		var entry = OpenEntry(b, "办公系统设置", "Office/SysManage/GameSetup.aspx");
		var top = entry.Frame("frame_top");
		Assert.Equal(200, entry.Frame("frame_left").Status);
		foreach (var (name, file) in new[] { (n1, f1), (n2, f2) })
		{
			var opened = top.Form().Toolbar("f_toolbar1", "btnAdd");
			Assert.True(opened.HasScript("Frame.aspx?sSrc=AddPage.aspx"), string.Join("\n", opened.Scripts));
			var f = opened.Get("Frame.aspx?sSrc=AddPage.aspx&sTitle=x").Frame("main").Form();
			f["txtMenuName"] = name;
			f["txtImageUrl"] = "tree__.png";
			Assert.Contains("[文件名称]不能为空！", f.Toolbar("Toolbar1", "btnSave").Alerts);
			f["txtFileName"] = file;
			var saved = f.Toolbar("Toolbar1", "btnSave");
			Assert.True(saved.HasScript("window.returnValue='TreeMenu.aspx?action=AddMenu&FileName=" + file + "'"), string.Join("\n", saved.Scripts));
			Assert.Contains("[菜单名称]或[文件名称]已经存在！", f.Toolbar("Toolbar1", "btnSave").Alerts);
		}
		var tree = top.Get("TreeMenu.aspx");
		Assert.Contains(n1, tree.Html);
		Assert.Contains("Main.aspx?sFileName=" + f2, tree.Html);

		var main = tree.Get("Main.aspx?sFileName=" + f1);              // the node clicked: its page, and OnClick_tvMenu
		top = top.Get("ToolBox.aspx?action=EnableDelete,EnableEdit");
		Assert.Contains("value=\"" + n1 + "\"", main.Html);                    // shown, not yet editable
		Assert.True(top.Form().Toolbar("f_toolbar1", "btnEdit").HasScript("Main.aspx?action=Edit"));
		main = b.Post(new Uri(main.Url, "Main.aspx?action=Edit"), main.Form().Fields);
		var mf = main.Form();
		mf["txtBriefContent"] = "简介" + n1;
		b.Post(new Uri(main.Url, "Main.aspx?action=Save"), mf.Fields);
		Assert.Equal("简介" + n1, fx.Scalar<string>("SELECT 内容简介 FROM 协同办公_娱乐休闲 WHERE 文件名称 = @f", ("@f", f1)));

		var tf = tree.Form();                                           // the node of n2 clicked, then 删除 answered yes
		tf["f_tvMenu"] = System.Text.RegularExpressions.Regex.Match(tree.Html, "index=\"([0-9.]+)\"[^>]*text=\"" + n2 + "\"").Groups[1].Value;
		Assert.True(top.Form().Toolbar("f_toolbar1", "btnDelete").HasScript("TreeMenu.aspx?action=Delete"));
		b.Post(new Uri(tree.Url, "TreeMenu.aspx?action=Delete"), tf.Fields);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_娱乐休闲 WHERE 文件名称 = @f", ("@f", f2)));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_娱乐休闲 WHERE 文件名称 = @f", ("@f", f1)));
	}

	/// <summary>论坛设置: two boards under a new one added as the tree's context menu does it (forumNo.asmx),
	/// shown in the tree; rights given to two users on the parent board (each row's button field named by its row)
	/// are written for both boards under it.</summary>
	[Fact]
	public void Forum_boards_are_added_and_rights_set()
	{
		string top = Key("版"), c1 = Key("版"), c2 = Key("版"), user = Key("u");
		fx.Execute("INSERT INTO 基础信息_用户口令 (用户帐号, 用户口令, 岗位编号, 开关) VALUES (@u, @u, N'01', 1)", ("@u", user));
		var b = fx.Login();
		var entry = OpenEntry(b, "办公系统设置", "Office/SysManage/setforum.aspx");
		var left = entry.Frame("left");
		string Add(string name, string parent) =>
			System.Text.RegularExpressions.Regex.Match(b.Post(new Uri(left.Url, "forumNo.asmx/AddNode"),
				new Dictionary<string, string> { ["strNewName"] = Uri.EscapeDataString(name), ["strParentNo"] = parent }).Html, ">([0-9]+)<").Groups[1].Value;
		string p = Add(top, "null");
		string n1 = Add(c1, p), n2 = Add(c2, p);
		Assert.Equal(p, fx.Scalar<int>("SELECT 父项编号 FROM 协同办公_论坛编号 WHERE 名称 = @n", ("@n", c2)).ToString());
		left = left.Get("left.aspx");
		Assert.Contains("main.aspx?nForumNO=" + n1, left.Html);
		Assert.Contains(top, left.Html);

		var main = left.Get("main.aspx?nForumNO=" + p);
		int row = RowIndex(main, "用户帐号", "admin");
		Assert.True(row >= 0, main.Text);
		var setup = entry.Frame("toolbar").Form().Toolbar("Toolbar1", "btnSetup");  // 设置: the toolbar submits the grid
		Assert.True(setup.HasScript(".main\",null)"), string.Join("\n", setup.Scripts));
		var f = main.Form();
		int row2 = RowIndex(main, "用户帐号", user);
		foreach (var (r, right) in new[] { (row, "3"), (row2, "2") })
		{
			var cell = main.Document.QuerySelectorAll("tr").Where(t => t.QuerySelector("input[type=button]") != null).ElementAt(r + 1);   // after the header's
			Assert.Equal("hidOnclick" + r, cell.QuerySelector("input[type=hidden]").GetAttribute("name"));
			f["hidOnclick" + r] = right;                                  // input_click: the button of the row
		}
		Assert.Equal(200, f.Submit().Status);
		foreach (var n in new[] { n1, n2 })
		{
			Assert.Equal(3, fx.Scalar<int>("SELECT 权限 FROM 协同办公_用户权限 WHERE 用户帐号 = N'admin' AND 版面编号 = @n", ("@n", n)));
			Assert.Equal(2, fx.Scalar<int>("SELECT 权限 FROM 协同办公_用户权限 WHERE 用户帐号 = @u AND 版面编号 = @n", ("@u", user), ("@n", n)));
		}
	}

	/// <summary>规章制度 (静态页) opens from the menu.</summary>
	[Fact]
	public void Static_bylaw_page_opens_from_the_menu()
	{
		var p = OpenEntry(fx.Login(), "重要信息", "Office/SignificantInfo/Bylaw1.aspx");
		Assert.Contains("规章制度", p.Text);
	}

	/// <summary>列车时刻查询: 查询 opens the query dialog, 起始站 is chosen in the station chooser, whose 筛选 opens the filter
	/// dialog and narrows its list to the station (放弃 keeps its caption); by two stations it lists the train that runs from the
	/// first to the second, not one that runs the other way; an empty 终点站 is refused.</summary>
	[Fact]
	public void Trains_are_found_by_two_stations()
	{
		string t1 = Key("T"), t2 = Key("T"), sa = Key("站"), sb = Key("站");
		fx.Execute("INSERT INTO 协同办公_车站名称 (车站名称, 车站编号) VALUES (@sa, @sa), (@sb, @sb);" +
			"INSERT INTO 协同办公_车次编号 (车次, 车次编号, 开车时间, 到达时间, 公里数, 天数, 类别编号) VALUES (@t1, @t1, N'8.30', N'12', 300, 0, N''), (@t2, @t2, N'9', N'13', 300, 0, N'');" +
			"INSERT INTO 协同办公_车站次序 (车次编号, 车站编号, 车站序号, 天数, 公里数, 发车时间, 到站时间) VALUES (@t1, @sa, 1, 0, 0, N'8.30', N'0'), (@t1, @sb, 2, 0, 300, N'0', N'12')," +
			" (@t2, @sb, 1, 0, 0, N'9', N'0'), (@t2, @sa, 2, 0, 300, N'0', N'13')", ("@t1", t1), ("@t2", t2), ("@sa", sa), ("@sb", sb));
		var j = Open(fx.Login(), "公共信息", "Office/publicInfo/TrainTransport.aspx");
		var q = j.Top.Form().Toolbar("Toolbar1", "btnQuery");
		Assert.True(q.HasScript("btnQuery()") && j.Top.HasScript("TrainTransport_Query_dialog.aspx"), string.Join("\n", q.Scripts));
		var d = j.Top.Get("TrainTransport_Query_dialog.aspx").Frame("frame_dialog").Form();
		var pick = j.Top.Get("TrainTransport_Query_frame_choose.aspx");  // a double click on 起始站: the station chooser
		var pj = new Job { Top = pick.Frame("frame_top"), Main = pick.Frame("frame_main") };
		var filter = pj.Top.Form().Toolbar("Toolbar1", "btnFilter");
		Assert.True(filter.HasScript("CommonUtility/xuUtility/filter.htm"), string.Join("\n", filter.Scripts));
		Assert.Contains(">&nbsp;放弃</td>", filter.Html);
		var ff = filter.Get("../../CommonUtility/xuUtility/filter.htm").Frame("frame_dialog").Form();
		ff.Select("ddlField", "车站名称");
		ff["txtFilterValue"] = sa;
		ff = ff.Toolbar("Toolbar1", "btnAdd").Form();
		Assert.True(Returned(ff.Toolbar("Toolbar1", "btnOK")));
		pj.Top = filter.Form().Submit();
		Assert.True(pj.Top.HasScript("TrainTransport_Query_frame_choose_main.aspx?Event=Filter"), string.Join("\n", pj.Top.Scripts));
		pj.Main = pj.Main.Browser.Post(new Uri(pj.Main.Url, "TrainTransport_Query_frame_choose_main.aspx?Event=Filter"), pj.Main.Form().Fields);
		Assert.Contains(sa, pj.Main.Text);
		Assert.DoesNotContain(sb, pj.Main.Text);
		SelectRow(pj, "车站名称", sa);
		pj.Top.Form().Toolbar("Toolbar1", "btnOk");
		d["ClickID"] = "TxtStartStation";
		d = d.Submit().Form();
		Assert.Equal(sa, d["TxtStartStation"]);
		Assert.Contains("终点站不允许为空，请填写！", d.Toolbar("Toolbar1", "btnOk").Alerts);
		d["TxtEndStation"] = sb;
		Assert.True(Returned(d.Toolbar("Toolbar1", "btnOk")));
		var m = j.Main.Get("TrainTransport_main.aspx?Event=Query");
		Assert.Contains(t1, m.Text);
		Assert.DoesNotContain(t2, m.Text);
	}

	/// <summary>流程表单设置: 修改 turns the grid into inputs, 增加行 adds a card numbered after the last, 保存
	/// writes the renamed and the new card.</summary>
	[Fact]
	public void Flow_cards_are_edited_added_and_saved()
	{
		string n1 = Key("卡"), n2 = Key("卡"), n3 = Key("卡");
		int id = 1000 + fx.Scalar<int>("SELECT COALESCE(MAX(流程卡号), 0) FROM 协同办公_工作流卡");
		fx.Execute("INSERT INTO 协同办公_工作流卡 (流程卡号, 流程卡名, 表单打印模块名称) VALUES (@i, @n, N'模块')", ("@i", id), ("@n", n1));
		var j = Open(fx.Login(), "办公系统设置", "Office/SysManage/flowFormSet.aspx");
		Assert.Contains(n1, j.Main.Text);
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnEdit1");
		j.Main = j.Main.Form().Submit();
		int row = RowIndex(j.Main, "流程卡号", id.ToString());
		var f = j.Main.Form();
		f["Name" + row + "Row1"] = n2;
		j.Top = j.Top.Form().Toolbar("Toolbar2", "btnAddrow");
		j.Main = f.Submit();
		f = j.Main.Form();
		int last = f.Fields.Count(x => x.Key.StartsWith("Name") && x.Key.EndsWith("Row1")) - 1;
		f["Name" + last + "Row1"] = n3;
		f["Name" + last + "Row2"] = "打印模块";
		j.Top = j.Top.Form().Toolbar("Toolbar2", "btnSave2");
		j.Main = f.Submit();
		Assert.True(j.Main.Alerts.Count == 0, string.Join(" | ", j.Main.Alerts));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_工作流卡 WHERE 流程卡名 = @n", ("@n", n2)));
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_工作流卡 WHERE 流程卡名 = @n", ("@n", n1)));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_工作流卡 WHERE 流程卡名 = @n AND 表单打印模块名称 = N'打印模块'", ("@n", n3)));
	}

	/// <summary>From an empty card list: 工作流程设置 has no card to offer and refuses 保存; 流程表单设置's 修改 + 增加行
	/// gives the first card (number 1) its input row and 保存 writes it; its 设置 dialog adds two form fields and saves them.</summary>
	[Fact]
	public void First_flow_card_and_its_form_are_set_up()
	{
		string card = Key("卡"), flow = Key("流程");
		fx.Execute("DELETE FROM 协同办公_工作流卡; DELETE FROM 协同办公_流程名称 WHERE 流程卡号 = N'1'; DELETE FROM 协同办公_打印选项 WHERE 流程卡号 = N'1'");   // the card numbered 1 is free to set up
		var b = fx.Login();
		var entry = b.Get("Office/SysManage/flowSet.aspx");                // 工作流程设置 (its menu path: Workflows_are_added_with_two_steps)
		var w = new Job { Entry = entry, Top = entry.Frame("frame_top"), Main = entry.Frame("frame_main") };
		w.Top = w.Top.Form().Toolbar("Toolbar1", "btnEdit1");
		w.Main = w.Main.Form().Submit();
		w.Top = w.Top.Form().Toolbar("Toolbar2", "btnAddrow");
		var wf = w.Main.Form().Submit().Form();
		int n = wf.Fields.Count(x => x.Key.StartsWith("Name") && x.Key.EndsWith("Row0")) - 1;
		wf["Name" + n + "Row0"] = flow;
		w.Top.Form().Toolbar("Toolbar2", "btnSave2");
		Assert.Contains("流程卡名不能为空！", wf.Submit().Alerts);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_流程名称 WHERE 流程名称 = @f", ("@f", flow)));

		var j = Open(b, "办公系统设置", "Office/SysManage/flowFormSet.aspx");
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnEdit1");
		j.Main = j.Main.Form().Submit();
		j.Top = j.Top.Form().Toolbar("Toolbar2", "btnAddrow");
		var f = j.Main.Form().Submit().Form();
		f["Name0Row1"] = card;
		f["Name0Row2"] = "请假单";
		j.Top.Form().Toolbar("Toolbar2", "btnSave2");
		Assert.True(f.Submit().Alerts.Count == 0);
		Assert.Equal(1, fx.Scalar<int>("SELECT 流程卡号 FROM 协同办公_工作流卡 WHERE 流程卡名 = @c", ("@c", card)));

		var list = j.Main.Get("flowFormSet_main.aspx").Form();
		list["DataGridPro1_iMouseClickedRowIndex"] = "0";
		list["DataGridPro1_bCtrl"] = list["DataGridPro1_bShift"] = "false";
		var m = System.Text.RegularExpressions.Regex.Match(list.Submit().Html, @"flowFormSet_top\.aspx\?strNumber=[^""]*");
		Assert.True(m.Success);
		var opened = j.Main.Get(m.Value).Form().Toolbar("Toolbar1", "btnSetup");
		Assert.True(opened.HasScript("flowFormSet_setup_dialog.aspx"), string.Join("\n", opened.Scripts));
		var dialog = opened.Get("flowFormSet_setup_dialog.aspx");
		var top = dialog.Frame("frame_top");
		var main = dialog.Frame("frame_main");
		var sf = main.Form();
		foreach (var (field, type) in new[] { ("事由", "单行输入框"), ("意见", "多行输入框") })
		{
			Assert.True(top.Form().Toolbar("Toolbar1", "btnAddrow").HasScript("flowFormSet_setup_main"));
			sf = sf.Submit().Form();                                        // the grid with one more row, the typed ones kept
			int k = sf.Fields.Count(x => x.Key.StartsWith("Name") && x.Key.EndsWith("Row1")) - 1;
			sf["Name" + k + "Row1"] = field;
			sf["Name" + k + "Row2"] = type;
		}
		top.Form().Toolbar("Toolbar1", "btnSave2");
		Assert.Equal(200, sf.Submit().Status);
		Assert.Equal("事由,单行输入框;意见,多行输入框", string.Join(";", fx.Query("SELECT 打印项名称, 打印类别 FROM 协同办公_打印选项 WHERE 流程卡号 = N'1' ORDER BY 打印项编号")
			.Rows.Cast<System.Data.DataRow>().Select(r => r[0] + "," + r[1])));
	}

	/// <summary>审批流程设置: 增加 opens the form in the main frame; 保存 without a 流程名称 is refused, then saves
	/// the flow under the chosen 事务类别 and the grid lists it.</summary>
	[Fact]
	public void Approval_flows_are_added_per_affair_type()
	{
		string cat = Key("类"), name = Key("流程"), no = new Random().Next(100000, 999999).ToString();
		fx.Execute("INSERT INTO 协同办公_事务类别 (类别名称, 类别编号) VALUES (@n, @i)", ("@n", cat), ("@i", no));
		var j = Open(fx.Login(), "办公系统设置", "Office/SysManage/ExamineFlowSet.aspx");
		var top = j.Top.Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(top.HasScript("ExamineFlowSet_main_add.aspx"), string.Join("\n", top.Scripts));
		var add = j.Main.Get("ExamineFlowSet_main_add.aspx");
		var f = add.Form();
		f["DropDownList1"] = cat;
		top.Form().Toolbar("Toolbar2", "btnSave1");
		Assert.Contains("流程名称不能为空！", f.Submit().Alerts);
		f["flowName"] = name;
		f["TEXTAREA1"] = "备注";
		top.Form().Toolbar("Toolbar2", "btnSave1");
		var r = f.Submit();
		Assert.True(r.HasScript("ExamineFlowSet_main.aspx"), string.Join("\n", r.Scripts));
		Assert.Equal(no, fx.Scalar<string>("SELECT 审请类别 FROM 协同办公_审批流程入口 WHERE 流程名称 = @n", ("@n", name)));
		Assert.Contains(name, j.Main.Get("ExamineFlowSet_main.aspx").Text);
	}

	/// <summary>公文参数设置 / 公文类别: 增加 opens the dialog; an account that does not exist is refused, then the
	/// category is saved with admin's rights, numbered after the highest number, and the grid lists it.</summary>
	[Fact]
	public void Document_sorts_are_added()
	{
		string name = Key("公文");
		int gap = fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_公文类别") + 2;        // as after a delete
		fx.Execute("INSERT INTO 协同办公_公文类别 (类别序号, 类别名称) VALUES (@i, @n)", ("@i", gap), ("@n", Key("公文")));
		var j = Open(fx.Login(), "办公系统设置", "Office/SysManage/documentparametersetting.aspx");
		var d = Dialog(j.Top, "ToolbarDocumentSort", "btnDocumentSortAdd", "documentparametersetting_documentsort_add_dialog.htm").Form();
		d["txtSortName"] = name;
		d["txtSortDescription"] = "说明";
		d["txtPigeonholePurview"] = Key("nobody");
		var r = d.Toolbar("Toolbar1", "btnOK");
		Assert.Contains("用户帐号 " + d["txtPigeonholePurview"] + " 不存在，请确认！", r.Alerts);
		d["txtPigeonholePurview"] = d["txtDestroyPurview"] = d["txtMakePurview"] = "admin";
		r = d.Toolbar("Toolbar1", "btnOK");
		Assert.True(Returned(r), string.Join(" | ", r.Alerts));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_公文类别 WHERE 类别名称 = @n AND 拟制权限 = N'admin'", ("@n", name)));
		Assert.Equal(gap + 1, fx.Scalar<int>("SELECT 类别序号 FROM 协同办公_公文类别 WHERE 类别名称 = @n", ("@n", name)));
		Assert.Contains(name, j.Main.Form().Submit().Text);
	}

	/// <summary>排班设置: 增加 (an empty 排班类型说明 refused) writes two shifts numbered after the last; 修改 of
	/// the chosen one opens it filled and saves the change.</summary>
	[Fact]
	public void Duty_settings_are_added_and_edited()
	{
		string n1 = Key("班"), n2 = Key("班"), n3 = Key("班");
		var j = Open(fx.Login(), "办公系统设置", "Office/SysManage/dutysetting.aspx");
		var f = OpenDialog(j.Top, "btnAdd", "dutysetting_top_add_dialog.htm").Form();
		f["ddlType1"] = "1";
		f["txtTime1"] = "08:00";
		Assert.Contains("排班类型说明不能为空，请输入！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		f["txtName"] = n1;
		f["ddlType2"] = "2";
		f["txtTime2"] = "17:30";
		Assert.True(Returned(f.Toolbar("Toolbar1", "btnOK")));
		SaveDialog(OpenDialog(j.Top, "btnAdd", "dutysetting_top_add_dialog.htm"), "btnOK",
			d => { d["txtName"] = n2; d["ddlType1"] = "1"; d["txtTime1"] = "09:00"; });
		j.Main = j.Main.Form().Submit();
		Assert.Contains("17:30 下班", j.Main.Text);
		string no = fx.Scalar<string>("SELECT 排班设置编号 FROM 协同办公_排班设置 WHERE 排班名称 = @n", ("@n", n2));
		Assert.Equal(int.Parse(no) - 1, int.Parse(fx.Scalar<string>("SELECT 排班设置编号 FROM 协同办公_排班设置 WHERE 排班名称 = @n", ("@n", n1))));
		j.Top = j.Top.Browser.Post(new Uri(j.Top.Url, "dutysetting_top.aspx?SelectionNumber=" + no), j.Top.Form().Fields);
		var e = OpenDialog(j.Top, "btnEdit", "dutysetting_top_add_dialog.htm");
		Assert.Equal(n2, e.Form()["txtName"]);
		SaveDialog(e, "btnOK", d => { d["txtName"] = n3; d["ddlType2"] = "2"; d["txtTime2"] = "18:00"; });
		j.Main = j.Main.Form().Submit();
		Assert.Contains(n3, j.Main.Text);
		Assert.DoesNotContain(n2, j.Main.Text);
		Assert.Equal("18:00", fx.Scalar<string>("SELECT 上下班规定时间2 FROM 协同办公_排班设置 WHERE 排班设置编号 = @i", ("@i", no)));
	}

	/// <summary>工作流程设置: 修改 + 增加行 adds a flow on a flow card (保存 without a 流程名称 is refused); 流程步骤
	/// of the chosen flow opens the step dialog, where two steps are added and kept with 确定.</summary>
	[Fact]
	public void Workflows_are_added_with_two_steps()
	{
		string card = Key("卡"), flow = Key("流程"), s1 = Key("步"), s2 = Key("步");
		int id = 2000 + fx.Scalar<int>("SELECT COALESCE(MAX(流程卡号), 0) FROM 协同办公_工作流卡");
		fx.Execute("INSERT INTO 协同办公_工作流卡 (流程卡号, 流程卡名, 表单打印模块名称) VALUES (@i, @n, N'模块')", ("@i", id), ("@n", card));
		var j = Open(fx.Login(), "办公系统设置", "Office/SysManage/flowSet.aspx");
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnEdit1");
		j.Main = j.Main.Form().Submit();
		j.Top = j.Top.Form().Toolbar("Toolbar2", "btnAddrow");
		j.Main = j.Main.Form().Submit();
		var f = j.Main.Form();
		int n = f.Fields.Count(x => x.Key.StartsWith("Name") && x.Key.EndsWith("Row0")) - 1;
		f["Name" + n + "Row2"] = card;
		j.Top = j.Top.Form().Toolbar("Toolbar2", "btnSave2");
		Assert.Contains("流程卡名不能为空！", f.Submit().Alerts);
		f["Name" + n + "Row0"] = flow;
		j.Top = j.Top.Form().Toolbar("Toolbar2", "btnSave2");
		var r = f.Submit();
		Assert.True(r.Alerts.Count == 0, string.Join(" | ", r.Alerts));
		j.Main = r.Form().Submit();                                   // Recover: the grid again, the toolbar back
		Assert.True(j.Main.HasScript("flowSet_top"), string.Join("\n", j.Main.Scripts));
		j.Top = j.Top.Form().Submit();
		Assert.Contains("btnEdit1", j.Top.Html);
		Assert.Equal(id.ToString(), fx.Scalar<string>("SELECT 流程卡号 FROM 协同办公_流程名称 WHERE 流程名称 = @n", ("@n", flow)));

		SelectRow(j, "流程名称", flow);
		j.Top.Form().Toolbar("Toolbar1", "btnSetup");
		var m = j.Main.Form().Submit();
		Assert.True(m.HasScript("flowSet_main_son.aspx"), string.Join("\n", m.Scripts));
		var son = m.Get("flowSet_main_son.aspx");
		var t = son.Frame("frame_t");
		var b = son.Frame("frame_b");
		var bf = b.Form();
		foreach (var step in new[] { s1, s2 })
		{
			t.Form().Toolbar("Toolbar1", "btnAddrow");
			bf = bf.Submit().Form();
			int k = bf.Fields.Count(x => x.Key.StartsWith("Name") && x.Key.EndsWith("Row1")) - 1;
			bf["Name" + k + "Row1"] = step;
			bf["Name" + k + "Row2"] = "admin";
		}
		t.Form().Toolbar("Toolbar1", "btnYes");
		r = bf.Submit();
		Assert.True(r.Alerts.Count == 0, string.Join(" | ", r.Alerts));
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_步骤名称 s JOIN 协同办公_流程名称 f ON f.流程编号 = s.流程编号 WHERE f.流程名称 = @f AND s.步骤名称 IN (@a, @b)",
			("@f", flow), ("@a", s1), ("@b", s2)));
	}

	/// <summary>A dialog of 公文参数设置 whose page names its frame "main" (公文类别, 办理工作定义, 密级权限).</summary>
	static Page Dialog(Page top, string toolbar, string button, string htm)
	{
		var r = top.Form().Toolbar(toolbar, button);
		Assert.True(r.HasScript(htm), string.Join("\n", r.Scripts));
		return r.Get(htm).Frame("main");
	}

	/// <summary>A user picked for a page that did not take it back (Session["thingNumber"] left over) does not break
	/// 公文参数设置's 公文类别, 办理工作定义 and 密级权限 dialogs: each opens and its own picker opens.</summary>
	[Fact]
	public void The_dialogs_open_with_a_user_left_by_another_picker()
	{
		var b = fx.Login();
		var pick = b.Get("CommonUtility/ygUtility/employeenumber.aspx");
		var pf = pick.Form();
		pf.Check(pick.Document.GetElementById(pick.Document.QuerySelectorAll("label").First(l => l.TextContent.Contains("（admin）")).GetAttribute("for")).GetAttribute("name"));
		Assert.True(Returned(pf.Click("btnOK")));
		foreach (var (page, box, dialog) in new[] {
			("documentparametersetting_documentsort_add.aspx", "归档权限", "employeenumber.htm"),
			("documentparametersetting_transactiondefine_add.aspx", "前提工作", "PreconditionWork.htm"),
			("documentparametersetting_secretlevelpurview_add.aspx", "阅读内容权限", "employeenumber.htm") })
		{
			var form = b.Get("Office/SysManage/" + page);
			Assert.Equal(200, form.Status);
			var f = form.Form();
			f["HiddenCommon"] = box;
			Assert.True(f.Submit().HasScript(dialog), page);
		}
	}

	/// <summary>筛选 from a picker's toolbar (xuUtility/filter.htm): field = the value 选择 lists, 或者 field = the second
	/// value; 确定 submits the toolbar frame, whose script submits the list.</summary>
	static Page Filter(Job j, string toolbar, string button, string field, string chosen, string typed)
	{
		var opened = j.Top.Form().Toolbar(toolbar, button);
		Assert.True(opened.HasScript("CommonUtility/xuUtility/filter.htm"), string.Join("\n", opened.Scripts));
		var ff = opened.Get("../../CommonUtility/xuUtility/filter.htm").Frame("frame_dialog").Form();
		ff.Select("ddlField", field);
		ff = ff.Toolbar("Toolbar1", "btnChoose").Form();
		ff.Select("ddlFieldMembers", chosen);
		ff = ff.Toolbar("Toolbar1", "btnAdd").Form();
		ff.Select("ddlLogic", "或者");
		ff = ff.Toolbar("Toolbar1", "btnChoose").Form();                // back to the text box
		ff["txtFilterValue"] = typed;
		var ok = ff.Toolbar("Toolbar1", "btnAdd").Form().Toolbar("Toolbar1", "btnOK");
		Assert.True(Returned(ok), string.Join(" | ", ok.Alerts));
		j.Top = opened.Form().Submit();
		return j.Main.Form().Submit();
	}

	/// <summary>图书类别 picker (图书明细管理's 增加 and 修改 open it on a double click on 图书类别): 筛选 lists the two
	/// categories asked for.</summary>
	[Fact]
	public void Book_category_picker_filters_two_categories()
	{
		string c1 = Key("类"), c2 = Key("类"), c3 = Key("类");
		fx.Execute("INSERT INTO 协同办公_图书类别 (类别编号, 类别名称) VALUES (90001, @a), (90002, @b), (90003, @c)", ("@a", c1), ("@b", c2), ("@c", c3));
		var pick = fx.Login().Get("Office/InnerResource/BookCatalog_choose.aspx");
		var j = new Job { Top = pick.Frame("frame_top"), Main = pick.Frame("frame_main") };
		Assert.Contains(c3, j.Main.Text);
		j.Main = Filter(j, "f_toolbar1", "btnFilter", "类别", c1, c2);
		Assert.Contains(c1, j.Main.Text);
		Assert.Contains(c2, j.Main.Text);
		Assert.DoesNotContain(c3, j.Main.Text);
	}

	/// <summary>公文参数设置's other panes, each from the left tree: 办理工作定义 (an odd number refused; the second
	/// work picks the first as 前提工作 in its dialog, whose 筛选 lists it), 公文模板 under a 公文类别, 流程模板, 密级权限, 日志管理.</summary>
	[Fact]
	public void Document_parameter_panes_add_their_rows()
	{
		string w1 = Key("工作"), w2 = Key("工作"), w3 = Key("工作"), model = Key("模板"), flow = Key("流程"), secret = Key("密");
		fx.Execute("DELETE FROM 协同办公_办理工作 WHERE 办理工作编号 IN (N'95', N'97', N'98'); INSERT INTO 协同办公_办理工作 (办理工作编号, 办理工作名称) VALUES (N'95', @w)", ("@w", w3));
		var j = Open(fx.Login(), "办公系统设置", "Office/SysManage/documentparametersetting.aspx");
		var left = j.Entry.Frame("frame_left");
		Page Pane(string action, string page)
		{
			Assert.Contains("show('" + action + "','" + page + "')", System.Net.WebUtility.HtmlDecode(left.Html));
			j.Main = j.Entry.Get(page);
			Assert.Equal(200, j.Main.Status);
			return j.Top = j.Entry.Get("documentparametersetting_top.aspx?action=" + action);
		}

		Pane("transactiondefine", "documentparametersetting_main_transactiondefine.aspx");
		var f = Dialog(j.Top, "ToolbarTransactionDefine", "btnTransactionDefineAdd", "documentparametersetting_transactiondefine_add_dialog.htm").Form();
		f["txtNumber"] = "9x";
		f["txtJobName"] = w1;
		Assert.Contains("请输入两位数字编号", f.Toolbar("Toolbar1", "btnOK").Alerts);
		f["txtNumber"] = "97";
		Assert.True(Returned(f.Toolbar("Toolbar1", "btnOK")));
		Assert.Contains(w1, j.Main.Form().Submit().Text);               // the dialog's return refreshes the grid
		var d = Dialog(j.Top, "ToolbarTransactionDefine", "btnTransactionDefineAdd", "documentparametersetting_transactiondefine_add_dialog.htm");
		f = d.Form();
		f["txtNumber"] = "98";
		f["txtJobName"] = w2;
		f["HiddenCommon"] = "前提工作";                                 // double click on 前提工作
		var r = f.Submit();
		Assert.True(r.HasScript("documentparametersetting_transactiondefine_PreconditionWork.htm"), string.Join("\n", r.Scripts));
		var pick = r.Get("documentparametersetting_transactiondefine_PreconditionWork.htm");
		var pj = new Job { Top = pick.Frame("frame_top"), Main = pick.Frame("frame_main") };
		Assert.Contains(w3, pj.Main.Text);
		pj.Main = Filter(pj, "Toolbar1", "btn_Filter", "编号", "97", "96");    // 筛选 编号 选择 97 或者 = 96
		Assert.Contains(w1, pj.Main.Text);
		Assert.DoesNotContain(w3, pj.Main.Text);
		SelectRow(pj, "编号", "97");
		Assert.True(Returned(pj.Top.Form().Toolbar("Toolbar1", "btn_Confirm")));
		f = r.Form();
		f["HiddenCommon"] = "";
		f = f.Submit().Form();
		Assert.Equal(w1 + ",", f["txtPreconditionWork"]);
		Assert.True(Returned(f.Toolbar("Toolbar1", "btnOK")));
		Assert.Equal("97,", fx.Scalar<string>("SELECT 前提工作编号 FROM 协同办公_办理工作 WHERE 办理工作编号 = N'98'"));
		Assert.Contains(w2, j.Main.Form().Submit().Text);

		Pane("DocumentModel", "documentparametersetting_main_documentmodel.aspx");
		f = OpenDialog(j.Top, "btnDocumentModelAdd", "documentparametersetting_documentmodel_add_dialog.htm", "ToolbarDocumentModel").Form();
		Assert.Contains("模板名称不能为空，请输入！", f.Toolbar("Toolbar1", "btnSave").Alerts);
		f["txtName"] = model;
		f["txtDocumentModel"] = "正文";
		Assert.True(Returned(f.Toolbar("Toolbar1", "btnSave")));
		Assert.Contains(model, j.Main.Form().Submit().Text);

		Pane("FlowModel", "documentparametersetting_main_FlowModel.aspx");
		f = OpenDialog(j.Top, "btnFlowModelAdd", "documentparametersetting_FlowModel_add_dialog.htm", "ToolbarFlowModel").Form();
		f["txtFlowName"] = flow;
		Assert.True(Returned(f.Toolbar("Toolbar1", "btnOK")));
		Assert.Contains(flow, j.Main.Form().Submit().Text);

		Pane("SecretLevel", "documentparametersetting_main_secretlevelpurview.aspx");
		f = Dialog(j.Top, "ToolbarSecret", "btnSecretAdd", "documentparametersetting_secretlevelpurview_add_dialog.htm").Form();
		f["DropDownList1"] = "2";
		f["txtSecertName"] = secret;
		f["txtContentPurview"] = f["txtTitlePurview"] = "admin";
		r = f.Toolbar("Toolbar1", "btnOK");
		Assert.True(Returned(r), string.Join(" | ", r.Alerts));
		Assert.Contains(secret, j.Main.Form().Submit().Text);
		Assert.Equal("2", fx.Scalar<string>("SELECT 密级级别 FROM 协同办公_密级权限 WHERE 密级名称 = @n", ("@n", secret)));

		Pane("logmanagement", "documentparametersetting_main_logmanagement.aspx");
		Assert.Contains("btnLogManagementDelete", j.Top.Html);
	}

	/// <summary>邮编区号查询 / 电话区号查询 筛选 with 或者 keeps to the toolbar's 中国: a continent's row stays out.</summary>
	[Theory]
	[InlineData("AreaCode")]
	[InlineData("PhoneCode")]
	public void Code_lookup_or_filter_keeps_to_the_chosen_country(string page)
	{
		string k1 = Key("市"), k2 = Key("城");
		fx.Execute("INSERT INTO 协同办公_邮编区号 (省份, 地区名称, 邮政编码, 区号) VALUES (N'江苏', @a, N'z1', N'z1'), (N'亚洲', @b, N'z2', N'z2')", ("@a", k1), ("@b", k2));
		var b = fx.Login();
		var j = new Job { Entry = OpenEntry(b, "公共信息", "Office/publicInfo/" + page + ".aspx") };
		Assert.True(j.Entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnFilter").HasScript("filter.htm"));
		FilterBy(b, (null, "地区名称", "=", k1), ("或者", "地区名称", "=", k2));
		var main = b.Get("Office/publicInfo/" + page + "_main.aspx?Event=Filter");
		Assert.Contains(k1, main.Text);
		Assert.DoesNotContain(k2, main.Text);
	}

	/// <summary>公交线路查询 筛选 with 或者 keeps to the chosen city.</summary>
	[Fact]
	public void Bus_route_or_filter_keeps_to_the_city()
	{
		string c1 = Key("市"), c2 = Key("市"), l1 = Key("L"), l2 = Key("L");
		fx.Execute("INSERT INTO 协同办公_公交线路 (城市, 公交线路编号, 线路途经站点) VALUES (@c1, @l1, N'甲站'), (@c2, @l2, N'乙站')", ("@c1", c1), ("@c2", c2), ("@l1", l1), ("@l2", l2));
		var b = fx.Login();
		var j = Open(b, "公共信息", "Office/publicInfo/buslinequery.aspx");
		Assert.True(j.Top.Form().Toolbar("Toolbar1", "btnFilter").HasScript("filter.htm"));
		FilterBy(b, (null, "线路", "=", l1), ("或者", "线路", "=", l2));
		var main = j.Main.Get("buslinequery_main.aspx?cityselected=" + Uri.EscapeDataString(c1));
		Assert.Contains(l1, main.Text);
		Assert.DoesNotContain(l2, main.Text);
	}
}
