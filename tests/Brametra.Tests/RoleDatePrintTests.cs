using System.Globalization;
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// Production/Print 打印工序日程 (roledate.aspx, frame roledate01.aspx): the user picks the first and last
/// production order lines (double-click opens momno.aspx, a pick list of reviewed orders) and a date
/// (double-click opens PlanManage/MrpSource/date.aspx); 打印 hands CrystalReport4.rpt with a record
/// selection formula to the shared preview (CommonPage/Print/Default.htm: toolbar, ContentView, progress),
/// which shows through the Crystal Reports stand-in the report and the values the page computed.
/// Sample orders are seeded here with their own numbers.
/// </summary>
[Collection("brametra")]
public class RoleDatePrintTests
{
	const string Dir = "Production/Print/";
	readonly BrametraFixture fx;
	public RoleDatePrintTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>A fresh 9-character order number (生产订单号 is bound as char(9) by the code).</summary>
	static string Order() => "T" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();

	void Seed(string order, int line, string type, string status, string item = "M-01")
	{
		fx.Execute("INSERT INTO 生产控制_已审订单 (生产订单号, 行号, 类型, 状态, 物料编号, 库存单位, 生产数量, 预完工日, 生产部门) " +
			"VALUES (@o, @l, @t, @s, @m, N'件', 10, @d, N'01')",
			("@o", order), ("@l", line), ("@t", type), ("@s", status), ("@m", item), ("@d", DateTime.Today.AddDays(10)));
	}

	/// <summary>Double-click on an order box: roledate01 posts back with Hidden1 = the box's id and opens the
	/// pick dialog; the row is clicked and 确定 pressed; the dialog returns SubmitForm and the form posts back.</summary>
	static Page PickOrder(Page form, string box, string order)
	{
		var f = form.Form();
		f["Hidden1"] = box;
		var opened = f.Submit();
		Assert.True(opened.HasScript("JSU.dialog(\"momno.aspx\""), string.Join("\n", opened.Scripts));
		var list = opened.Get("momno.aspx").Frame("frame_dialog");
		var row = list.Document.QuerySelectorAll("tr[itemindex]")
			.FirstOrDefault(tr => tr.QuerySelector("td")?.TextContent.Trim() == order);
		Assert.True(row != null, order + " not in the pick list:\n" + list.Text);
		var lf = list.Form();
		lf["DataGridPro1_iMouseClickedRowIndex"] = row.GetAttribute("itemindex");
		lf["DataGridPro1_bCtrl"] = "false";
		lf["DataGridPro1_bShift"] = "false";
		var confirmed = lf.Submit().Form().Toolbar("Toolbar1", "btnConfirm");
		Assert.True(confirmed.HasScript("window.returnValue=\"SubmitForm\""), string.Join("\n", confirmed.Scripts));
		return opened.Form().Submit();
	}

	/// <summary>The page behind the frame of the entry page.</summary>
	Page Form(Browser b)
	{
		var page = b.Get(Dir + "roledate.aspx").Frame("frame_main");
		Assert.Equal(200, page.Status);
		return page;
	}

	static Page Print(Page form, Action<Form> fill)
	{
		var f = form.Form();
		fill(f);
		return f.Toolbar("Toolbar1", "btnPrint");
	}

	// ---------------------------------------------------------------- the job

	[Fact]
	public void Schedule_from_the_menu_picks_an_order_range_and_prints_it_through_the_preview()
	{
		string a = Order(), z = Order();
		if (string.CompareOrdinal(a, z) > 0)
			(a, z) = (z, a);
		Seed(a, 1, "0", "1");
		Seed(z, 3, "2", "5");
		var b = fx.Login();

		// 生产控制 > 生产报表 in the menu tree, then the 打印工序日程 icon
		var left = b.Get("Default.aspx").Frame("contents");
		var group = left.Document.QuerySelector("div.iewc-tn[text='生产报表']");
		Assert.NotNull(group);
		var icons = left.Get(group.GetAttribute("navigateurl"));
		var icon = icons.Document.QuerySelectorAll("div[menuNo]").FirstOrDefault(d => d.GetAttribute("navigateUrl").StartsWith("Production/Print/roledate.aspx"));
		Assert.NotNull(icon);
		var form = icons.Get(icon.GetAttribute("navigateUrl")).Frame("frame_main");
		Assert.Equal(DateTime.Today.ToString("yyyy/M/d", CultureInfo.InvariantCulture), form.Form()["txtEndDate"]);

		form = PickOrder(form, "txtStartId", a);
		Assert.Equal(a, form.Form()["txtStartId"]);
		Assert.Equal("1", form.Form()["txtStartSeq"]);
		form = PickOrder(form, "txtEndId", z);
		Assert.Equal(z, form.Form()["txtEndId"]);
		Assert.Equal("3", form.Form()["txtEndSeq"]);

		var preview = Print(form, f => f["txtEndDate"] = "2026/5/1");
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		Assert.Equal(new[] { "toolbar", "main", "progress" }, preview.Frames.Select(x => x.Name));
		var report = preview.Frame("main");
		var shown = report.Text;
		Assert.Contains("CrystalReport4.rpt", shown);
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/Production/Print/CrystalReport4.rpt"), shown);
		Assert.Contains(" {生产控制_任务工序.是否完工}<> 'Y' AND {生产控制_任务工序.预计开工日}> CDate('2026/5/1') " +
			"AND {生产控制_任务工序.生产订单号}>='" + a + "' AND {生产控制_任务工序.生产订单行号}>=1 " +
			"AND {生产控制_任务工序.生产订单号}<='" + z + "' AND {生产控制_任务工序.生产订单行号}<=3", shown);

		// 预览 in the preview's toolbar posts the report page back; it shows the same report again
		var toolbar = preview.Frame("toolbar");
		var r = toolbar.Form().Toolbar("theToolbar", "btnPreview");
		Assert.True(r.HasScript("ContentView.aspx?action=showAll"), string.Join("\n", r.Scripts));
		var again = b.Post(new Uri(report.Url, "ContentView.aspx?action=showAll"), report.Form().Fields);
		Assert.Contains("'" + z + "'", again.Text);
	}

	// ---------------------------------------------------------------- rules and error paths

	[Fact]
	public void The_pick_list_holds_only_open_reviewed_orders_of_types_0_and_2()
	{
		string open0 = Order(), open2 = Order(), type1 = Order(), closed = Order(), done = Order();
		Seed(open0, 1, "0", "1");
		Seed(open2, 2, "2", "6");
		Seed(type1, 1, "1", "1");
		Seed(closed, 1, "0", "9");
		Seed(done, 1, "2", "0");

		var opened = Form(fx.Login());
		var f = opened.Form();
		f["Hidden1"] = "txtStartId";
		var list = f.Submit().Get("momno.aspx").Frame("frame_dialog");
		var orders = list.Document.QuerySelectorAll("tr[itemindex]").Select(tr => tr.QuerySelector("td").TextContent.Trim()).ToList();
		Assert.Contains(open0, orders);
		Assert.Contains(open2, orders);
		Assert.DoesNotContain(type1, orders);
		Assert.DoesNotContain(closed, orders);
		Assert.DoesNotContain(done, orders);
	}

	[Fact]
	public void Print_stays_on_the_page_without_an_end_order_or_with_a_bad_date_or_line()
	{
		var form = Form(fx.Login());
		void Stays(Action<Form> fill)
		{
			var r = Print(form, fill);
			Assert.EndsWith("/roledate01.aspx", r.Url.AbsolutePath);
			Assert.Empty(r.Alerts);
		}
		Stays(f => { f["txtEndId"] = ""; f["txtEndSeq"] = "1"; });
		Stays(f => { f["txtEndId"] = "A00000009"; f["txtEndSeq"] = ""; });
		Stays(f => { f["txtEndId"] = "A00000009"; f["txtEndSeq"] = "1"; f["txtEndDate"] = "2026-13-40"; });
		Stays(f => { f["txtEndId"] = "A00000009"; f["txtEndSeq"] = "一"; });
		Stays(f => { f["txtEndId"] = "A00000009"; f["txtEndSeq"] = "2"; f["txtStartSeq"] = "x"; });
	}

	[Fact]
	public void An_empty_start_line_counts_as_0_and_quotes_in_order_numbers_are_doubled()
	{
		var b = fx.Login();
		var preview = Print(Form(b), f =>
		{
			f["txtStartId"] = "O'1";
			f["txtStartSeq"] = "";
			f["txtEndId"] = "Z'9";
			f["txtEndSeq"] = "7";
			f["txtEndDate"] = "2026/1/31";
		});
		var shown = preview.Frame("main").Text;
		Assert.Contains("{生产控制_任务工序.生产订单号}>='O''1' AND {生产控制_任务工序.生产订单行号}>=0 ", shown);
		Assert.Contains("{生产控制_任务工序.生产订单号}<='Z''9' AND {生产控制_任务工序.生产订单行号}<=7", shown);
		Assert.Contains("CDate('2026/1/31')", shown);
	}

	[Fact]
	public void The_date_picker_hands_the_chosen_day_to_the_form()
	{
		var form = Form(fx.Login());
		var f = form.Form();
		f["Hidden1"] = "txtEndDate";
		var opened = f.Submit();
		Assert.True(opened.HasScript("JSU.dialog(\"../../PlanManage/MrpSource/date.aspx\""), string.Join("\n", opened.Scripts));
		var cal = opened.Get("../../PlanManage/MrpSource/date.aspx").Frame("frame_dialog");

		var day = new DateTime(2026, 3, 7);
		var picked = cal.Form().PostBack("Calendar1", (day - new DateTime(2000, 1, 1)).Days.ToString());
		Assert.True(picked.HasScript("window.returnValue=\"SubmitForm\""), string.Join("\n", picked.Scripts));
		var back = opened.Form().Submit();
		Assert.Equal("2026/3/7", back.Form()["txtEndDate"]);
	}

	[Fact]
	public void Help_without_a_help_text_says_so()
	{
		var r = Form(fx.Login()).Form().Toolbar("Toolbar1", "btnHelp");
		var text = fx.Scalar<string>("SELECT 提示内容 FROM 基础信息_信息提示 WHERE 提示编号 = 1400");
		Assert.Contains(text, r.Alerts);
	}
}
