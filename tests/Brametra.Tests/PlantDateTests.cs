using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// BaseInfo/ManufactureInfo 工厂日历维护 (plantdate.aspx): frame_top (toolbar) over frame_main
/// (BaseInfo/SaleInfo/plantdate_main.aspx: a TabStrip 工作日/公休日 over two grids). 增加 opens a dialog that
/// extends the calendar to an end date, numbering working days and storing the weekly rest days with 0;
/// 修改 turns weekdays into rest days from today on; ticking a working day opens a dialog that makes that
/// day a rest day. Each save renumbers the later working days. The browser's part (dialogs, the opener's
/// resubmit after a dialog closed) is done as the pages' script does it under IE.
/// </summary>
[Collection("brametra")]
public class PlantDateTests
{
	const string Dir = "BaseInfo/ManufactureInfo/";
	readonly BrametraFixture fx;
	public PlantDateTests(BrametraFixture fx) { this.fx = fx; }

	static string D(DateTime d) => d.ToString("yyyy/M/d", CultureInfo.InvariantCulture);

	/// <summary>The calendar is one table for the whole company: every test starts from an empty one.</summary>
	void ClearCalendar() => fx.Execute("DELETE FROM 基础信息_工厂日历");

	class Job
	{
		public Page Top, Main;
	}

	Job Open(Browser b)
	{
		var entry = b.Get(Dir + "plantdate.aspx");
		Assert.Equal(200, entry.Status);
		var j = new Job { Top = entry.Frame("frame_top"), Main = entry.Frame("frame_main") };
		Assert.Equal(200, j.Top.Status);
		Assert.Equal(200, j.Main.Status);
		return j;
	}

	/// <summary>A toolbar click in frame_top that opens a dialog; returns the dialog's frame.</summary>
	static Page OpenDialog(Page top, string buttonId, string dialog)
	{
		var r = top.Form().Toolbar("Toolbar1", buttonId);
		Assert.True(r.HasScript("JSU.dialog(\"" + dialog + "\""), string.Join("\n", r.Scripts));
		var frame = r.Get(dialog).Frame("frame_dialog");
		Assert.Equal(200, frame.Status);
		return frame;
	}

	/// <summary>增加: the add dialog saved with this end date and rest days; then the list is resubmitted.</summary>
	Page Add(Job j, string end, bool saturday, bool sunday)
	{
		var frame = OpenDialog(j.Top, "btnAdd", "plantdate_add_dialog.aspx");
		var f = frame.Form();
		f["txtDateEnd"] = end;
		f.Check("CheckBox6", saturday);
		f.Check("CheckBox7", sunday);
		var r = f.Toolbar("Toolbar1", "btnSave");
		j.Main = j.Main.Form().Submit();
		return r;
	}

	/// <summary>Rows (cell texts) of a grid on the list page.</summary>
	static List<string[]> Rows(Page main, string grid) =>
		main.Document.QuerySelectorAll("#" + grid + "_Layer tr[itemindex]")
			.Select(tr => tr.QuerySelectorAll("td").Select(td => td.TextContent.Trim()).ToArray()).ToList();

	/// <summary>The rows of the table in date order: date, number, rest flag.</summary>
	List<(DateTime Date, int Number, bool Off)> Calendar() =>
		fx.Query("SELECT 公历日期, 工厂日历, 是否休息 FROM 基础信息_工厂日历 ORDER BY 公历日期").Rows.Cast<System.Data.DataRow>()
			.Select(r => ((DateTime)r[0], Convert.ToInt32(r[1]), (bool)r[2])).ToList();

	/// <summary>Working days are numbered 1, 2, 3 ... in date order; rest days carry 0.</summary>
	static void AssertNumbering(List<(DateTime Date, int Number, bool Off)> days, int first = 1)
	{
		int n = first;
		foreach (var d in days)
			Assert.Equal(d.Off ? 0 : n++, d.Number);
	}

	static bool Weekend(DateTime d) => d.DayOfWeek == DayOfWeek.Saturday || d.DayOfWeek == DayOfWeek.Sunday;

	static string Weekday(DateTime d) => "星期" + "日一二三四五六"[(int)d.DayOfWeek];

	// ---------------------------------------------------------------- the job

	[Fact]
	public void Calendar_from_the_menu_adds_days_shows_them_by_tab_and_makes_a_day_a_rest_day()
	{
		ClearCalendar();
		var b = fx.Login();

		// 基础信息 > 生产信息 in the menu tree, then the 工厂日历维护 icon
		var left = b.Get("Default.aspx").Frame("contents");
		var group = left.Document.QuerySelector("div.iewc-tn[text='生产信息']");
		Assert.NotNull(group);
		var icons = left.Get(group.GetAttribute("navigateurl"));
		var icon = icons.Document.QuerySelector("div[menuNo='388']");
		Assert.NotNull(icon);
		Assert.StartsWith("BaseInfo/ManufactureInfo/plantdate.aspx", icon.GetAttribute("navigateUrl"));
		var entry = icons.Get(icon.GetAttribute("navigateUrl"));
		var j = new Job { Top = entry.Frame("frame_top"), Main = entry.Frame("frame_main") };
		Assert.NotNull(j.Top.ById("Toolbar1"));
		Assert.Contains("工作日", j.Main.TextById("TabStrip1"));
		Assert.Contains("公休日", j.Main.TextById("TabStrip1"));

		// 增加: from today to today + 13, Saturdays and Sundays off
		var today = DateTime.Today;
		var saved = Add(j, D(today.AddDays(13)), true, true);
		Assert.Empty(saved.Alerts);
		Assert.True(saved.HasScript("JSU.close(window)"), string.Join("\n", saved.Scripts));

		var days = Calendar();
		Assert.Equal(14, days.Count);
		Assert.Equal(today, days[0].Date);
		Assert.All(days, d => Assert.Equal(Weekend(d.Date), d.Off));
		AssertNumbering(days);

		// tab 工作日 lists the working days: number, date (yyyy-MM-d), weekday
		var work = Rows(j.Main, "DataGridPro1");
		Assert.Equal(10, work.Count);
		var first = days.First(d => !d.Off);
		Assert.Equal(new[] { "1", first.Date.ToString("yyyy-MM-") + first.Date.Day, Weekday(first.Date) }, work[0].Take(3));

		// tab 公休日 (a postback that raises TabStrip1_SelectedIndexChange) lists the rest days
		var f = j.Main.Form();
		f["TabStrip1"] = "1";
		j.Main = f.PostBack("TabStrip1");
		var rest = Rows(j.Main, "DataGridPro2");
		Assert.Equal(4, rest.Count);
		Assert.All(rest, r => Assert.Equal("0", r[0]));
		Assert.All(rest, r => Assert.Contains(r[2], new[] { "星期六", "星期日" }));

		// back on 工作日, tick the second working day: the dialog makes it a rest day
		f = j.Main.Form();
		f["TabStrip1"] = "0";
		j.Main = f.PostBack("TabStrip1");
		var box = j.Main.Document.QuerySelectorAll("#DataGridPro1_Layer input[type=checkbox]")[1].GetAttribute("name");
		f = j.Main.Form();
		f.Check(box);
		var ticked = f.PostBack(box);
		Assert.True(ticked.HasScript("JSU.dialog(\"../ManufactureInfo/plantdate_click_dialog.aspx\""), string.Join("\n", ticked.Scripts));
		var click = ticked.Get("../ManufactureInfo/plantdate_click_dialog.aspx").Frame("frame_dialog");
		var done = click.Form().Click("Button1");
		Assert.True(done.HasScript("window.returnValue='SubmitForm'"), string.Join("\n", done.Scripts));
		j.Main = ticked.Form().Submit();                  // the dialog returned SubmitForm: the list posts back

		var second = days.Where(d => !d.Off).ElementAt(1).Date;
		var after = Calendar();
		Assert.True(after.Single(d => d.Date == second).Off);
		AssertNumbering(after);
		Assert.Equal(9, Rows(j.Main, "DataGridPro1").Count);
		Assert.DoesNotContain(Rows(j.Main, "DataGridPro1"), r => r[1] == second.ToString("yyyy-MM-") + second.Day);
	}

	// ---------------------------------------------------------------- rules and error paths

	[Fact]
	public void Adding_needs_an_end_date_in_a_date_format_after_the_start_date()
	{
		ClearCalendar();
		var j = Open(fx.Login());
		var today = DateTime.Today;

		Assert.Contains(" 日历结束日期不能为空 ！", Add(j, "", false, false).Alerts);
		Assert.Contains(Add(j, "明天", false, false).Alerts, a => a.StartsWith("您输入的日历结束日期格式有误！"));
		Assert.Contains(" 日历结束日期不能小于或等于日历开始日期 ！", Add(j, D(today), false, false).Alerts);
		Assert.Contains(" 日历结束日期不能小于或等于日历开始日期 ！", Add(j, D(today.AddDays(-3)), false, false).Alerts);
		Assert.Empty(Calendar());
	}

	[Fact]
	public void Adding_again_continues_after_the_last_stored_date_and_its_numbers()
	{
		ClearCalendar();
		var j = Open(fx.Login());
		var today = DateTime.Today;
		Add(j, D(today.AddDays(4)), false, false);          // 5 working days, 1..5

		var frame = OpenDialog(j.Top, "btnAdd", "plantdate_add_dialog.aspx");
		Assert.Equal(D(today.AddDays(4)), frame.Form()["txtDateBegin"]);     // starts at the last stored date
		Add(j, D(today.AddDays(11)), false, true);          // only Sundays off this time

		var days = Calendar();
		Assert.Equal(12, days.Count);
		Assert.Equal(12, days.Select(d => d.Date).Distinct().Count());
		Assert.All(days.Take(5), d => Assert.False(d.Off));
		Assert.All(days.Skip(5), d => Assert.Equal(d.Date.DayOfWeek == DayOfWeek.Sunday, d.Off));
		AssertNumbering(days);
	}

	[Fact]
	public void Edit_makes_the_chosen_weekdays_rest_days_from_today_and_renumbers()
	{
		ClearCalendar();
		var j = Open(fx.Login());
		var today = DateTime.Today;
		Add(j, D(today.AddDays(20)), false, false);

		var frame = OpenDialog(j.Top, "btnEdit", "plantdate_edit_dialog.aspx");
		var f = frame.Form();
		f.Check("CheckBox3");                                 // 星期三
		f.Check("CheckBox5");                                 // 星期五
		var r = f.Toolbar("Toolbar1", "btnSave");
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript("JSU.close(window)"));

		var days = Calendar();
		Assert.Equal(21, days.Count);
		Assert.All(days, d => Assert.Equal(d.Date.DayOfWeek == DayOfWeek.Wednesday || d.Date.DayOfWeek == DayOfWeek.Friday, d.Off));
		AssertNumbering(days);

		// the list shows them under 公休日 once it is resubmitted
		j.Main = j.Main.Form().Submit();
		var mf = j.Main.Form();
		mf["TabStrip1"] = "1";
		var rest = Rows(mf.PostBack("TabStrip1"), "DataGridPro2");
		Assert.Equal(days.Count(d => d.Off), rest.Count);
		Assert.All(rest, row => Assert.Contains(row[2], new[] { "星期三", "星期五" }));
	}

	[Fact]
	public void The_date_picker_refuses_a_past_day_and_hands_a_later_one_to_the_add_page()
	{
		var b = fx.Login();
		var cal = b.Get(Dir + "plantdate_calendar_frame1.aspx");
		Assert.Equal(200, cal.Status);

		Page Pick(Page page, DateTime day)
		{
			// the calendar's day links post back __doPostBack('Calendar1', days since 2000-01-01)
			var f = page.Form();
			var picked = f.PostBack("Calendar1", (day - new DateTime(2000, 1, 1)).Days.ToString());
			return picked.Form().Click("Button1");
		}

		var past = Pick(cal, DateTime.Today.AddDays(-1));
		Assert.Contains("所选日期不能小于当前日期!", past.Alerts);

		var later = DateTime.Today.AddDays(30);
		var ok = Pick(cal, later);
		Assert.Empty(ok.Alerts);
		Assert.True(ok.HasScript("window.location=\"plantdate_add_frame.aspx\""), string.Join("\n", ok.Scripts));
		var add = ok.Get("plantdate_add_frame.aspx");
		Assert.Equal(later, DateTime.ParseExact(add.Form()["txtDateEnd"], "yyyy/M/d", CultureInfo.InvariantCulture));
		Assert.Contains("tb2_dblclick()", add.ById("txtDateEnd"));
	}

	[Fact]
	public void Cancelling_the_rest_day_dialog_changes_nothing_but_refreshes_the_list()
	{
		ClearCalendar();
		var j = Open(fx.Login());
		Add(j, D(DateTime.Today.AddDays(6)), false, false);
		var before = Calendar();

		var box = j.Main.Document.QuerySelectorAll("#DataGridPro1_Layer input[type=checkbox]")[2].GetAttribute("name");
		var f = j.Main.Form();
		f.Check(box);
		var ticked = f.PostBack(box);
		var click = ticked.Get("../ManufactureInfo/plantdate_click_dialog.aspx").Frame("frame_dialog");
		var r = click.Form().Click("Button2");
		Assert.True(r.HasScript("window.returnValue='SubmitForm'"));
		Assert.Equal(before, Calendar());
		Assert.Equal(7, Rows(ticked.Form().Submit(), "DataGridPro1").Count);
	}

	/// <summary>A postback of the list once session and login have lapsed goes to the login notice, not an error.</summary>
	[Fact]
	public void A_postback_after_the_session_lapsed_goes_to_the_login_notice()
	{
		var j = Open(fx.Login());
		var r = fx.NewBrowser().Post(j.Main.Url, j.Main.Form().Fields);
		Assert.Equal(200, r.Status);
		Assert.Contains("PleaseLogin.aspx", r.Url.AbsolutePath);
	}

	[Fact]
	public void Print_hands_the_table_of_the_shown_tab_to_the_page_script()
	{
		ClearCalendar();
		var j = Open(fx.Login());
		Add(j, D(DateTime.Today.AddDays(6)), true, true);

		var r = j.Top.Form().Toolbar("Toolbar1", "btnPrint");
		Assert.True(r.HasScript("JSU.submit(\"parent.frames[\\\"frame_main\\\"].plantdate_main\""), string.Join("\n", r.Scripts));
		var printed = j.Main.Form().Submit();
		Assert.Contains(printed.Scripts, s => s.Contains("title1=\"基础信息_工厂日历\"") && s.Contains("Print(\"基础信息_工厂日历\");"));
		Assert.Contains("function Print(", printed.Html);

		// on the 公休日 tab the page calls Print1
		var f = printed.Form();
		f["TabStrip1"] = "1";
		var tab = f.PostBack("TabStrip1");
		j.Top.Form().Toolbar("Toolbar1", "btnPrint");
		var printed1 = tab.Form().Submit();
		Assert.Contains(printed1.Scripts, s => s.Contains("Print1(\"基础信息_工厂日历\");"));
		Assert.Contains("function Print1(", printed1.Html);
	}
}
