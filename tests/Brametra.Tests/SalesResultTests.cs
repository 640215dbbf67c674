/*
 * Drives the sales report (销售报表) print forms and the sales performance (销售业绩) review pages through
 * a scripted browser, seeding rows with SQL beforehand and checking alerts, frame status, preview
 * pages and row counts afterwards. Each test logs in, opens an entry from its menu group, steps
 * into the nested frame_main when one is present, fills form fields, and then either presses a
 * toolbar button or posts an Event query as the page script would. Seeded keys carry a random
 * uppercase Guid fragment, so repeated runs and separate theory cases never share keys. The Known
 * dictionary holds master-table inserts for the statistics and grade tests. Pick and SeedPicks are
 * internal static, so other classes in the assembly can reuse them.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// SalesOrder/Print (销售管理 / 销售报表) and SalesOrder/Result (销售管理 / 销售业绩): each entry opens from its
/// menu group; a print page's 确定 without the year and month range stays on the page with the page's alert.
/// </summary>
[Collection("brametra")]
public class SalesResultTests
{
	readonly BrametraFixture fx;
	public SalesResultTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Runs once per print entry with every range box left empty, so pressing 确定 must be refused on
	/// the same page.
	/// </summary>
	[Theory]
	[InlineData("printarea.aspx")]
	[InlineData("printareagrade.aspx")]
	[InlineData("printclass.aspx")]
	[InlineData("printclassgrade.aspx")]
	[InlineData("printclient.aspx")]
	[InlineData("printclientgrade.aspx")]
	[InlineData("printpersonnel.aspx")]
	[InlineData("printpersonnelgrade.aspx")]
	[InlineData("printproduct.aspx")]
	[InlineData("printproductgrade.aspx")]
	public void A_print_job_opens_from_the_menu_and_asks_for_its_range(string entry)
	{
		// The test navigates through the 销售报表 menu group rather than going to the URL directly, so
		// the entry must be reachable from that group.
		var page = Jobs.OpenEntry(fx.Login(), "销售报表", "SalesOrder/Print/" + entry);
		var form = page.Frame("frame_main");
		// Some print entries nest a second frame_main inside the first, and only the inner one
		// holds the form; without this step, Form() would read the outer frameset.
		if (form.Frames.Any(f => f.Name == "frame_main"))
			form = form.Frame("frame_main");
		Assert.Equal(200, form.Status);
		// Presses btnOK of Toolbar1 while the year and month range is still blank.
		var r = form.Form().Toolbar("Toolbar1", "btnOK");
		Assert.Equal(200, r.Status);
		// A refusal answers with status 200 and at least one alert, instead of sending the browser
		// to the preview.
		Assert.NotEmpty(r.Alerts);
	}

	/// <summary>
	/// Covers every result entry; the only check is that each frame of the entry's frameset loads.
	/// </summary>
	[Theory]
	[InlineData("areaclassgrade.aspx")]
	[InlineData("areapersonnelgrade.aspx")]
	[InlineData("areaproductgrade.aspx")]
	[InlineData("branch.aspx")]
	[InlineData("branchclassgrade.aspx")]
	[InlineData("branchgrade.aspx")]
	[InlineData("clientclassgrade.aspx")]
	[InlineData("clientgrade.aspx")]
	[InlineData("clientproductgrade.aspx")]
	[InlineData("personnelclassgrade.aspx")]
	[InlineData("personnelgrade.aspx")]
	[InlineData("personnelproductgrade.aspx")]
	[InlineData("productGrade.aspx")]
	public void A_result_entry_opens_from_the_menu_with_its_frames(string entry)
	{
		var page = Jobs.OpenEntry(fx.Login(), "销售业绩", "SalesOrder/Result/" + entry);
		// An entry whose page has no frames makes this loop assert nothing, so that entry passes
		// on the status of OpenEntry alone.
		foreach (var f in page.Frames)
			Assert.Equal(200, page.Frame(f.Name).Status);
	}
	[Fact]
	public void Area_statistics_and_performance_print_two_regions_through_the_preview()
	{
		// The prefix is R plus six uppercase hex characters, for example R3FA91C. The codes k+"1"
		// and k+"2" then sort as the lower and upper ends of one range.
		string k = "R" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();
		// The two regions get different months, 3 and 5. Both months fall inside the 1 to 12 range
		// typed below, so the report range has to span them.
		foreach (var (area, month) in new[] { (k + "1", 3), (k + "2", 5) })
		{
			fx.Execute("INSERT INTO 基础信息_地区分类 (分类编号, 地区名称) VALUES (@a, N'测试地区')", ("@a", area));
			fx.Execute("INSERT INTO 销售订单_地区分析 (地区编号, 年, 月, 预计销售数量, 预计销售金额) VALUES (@a, 2025, @m, 10, 100)",
				("@a", area), ("@m", month));
		}
		// This entry is not checked for an inner frame_main; the form is read from the first frame
		// directly.
		var form = Jobs.OpenEntry(fx.Login(), "销售报表", "SalesOrder/Print/printarea.aspx").Frame("frame_main");
		var f = form.Form();
		f["txtAreaID1"] = k + "1";
		f["txtAreaID2"] = k + "2";
		f["txtYear1"] = "2025";
		f["txtMonth1"] = "1";
		f["txtYear2"] = "2025";
		f["txtMonth2"] = "12";
		var preview = f.Toolbar("Toolbar1", "btnOK");
		// A successful press lands on the common print page instead of returning alerts.
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		// The preview's main frame names the report file as a full path under the repository's src
		// folder.
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/SalesOrder/Print/printarea_CR1.rpt"), shown);
		// The expected selection formula includes the closing parenthesis, so the bounds must be
		// emitted exactly in this form, with k+"1" as the lower bound and k+"2" as the upper.
		Assert.Contains("{销售订单_地区分析.地区编号} >='" + k + "1')", shown);
		Assert.Contains("{销售订单_地区分析.地区编号} <='" + k + "2')", shown);

		// 打印地区业绩 asks XS_Print_printareagrade for the rows of the same range first
		form = Jobs.OpenEntry(fx.Login(), "销售报表", "SalesOrder/Print/printareagrade.aspx").Frame("frame_main");
		f = form.Form();
		f["txtAreaID1"] = k + "1";
		f["txtAreaID2"] = k + "2";
		f["txtYear1"] = "2025";
		f["txtMonth1"] = "1";
		f["txtYear2"] = "2025";
		f["txtMonth2"] = "12";
		preview = f.Toolbar("Toolbar1", "btnOK");
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		// The grade print uses its own first report file; only that path is checked, not the
		// formula.
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/SalesOrder/Print/printareagrade_CR1.rpt"), preview.Frame("main").Text);
	}
	[Fact]
	public void Department_results_list_search_and_pick_a_department()
	{
		// The four-character suffix only makes the department names unique. The codes 93 and 94
		// are fixed, so they must not already exist in the table.
		string k = Guid.NewGuid().ToString("N").Substring(0, 4).ToUpperInvariant();
		// first-level codes (the department code rule is 222, and the department tree finds each code's parent)
		foreach (var (code, name) in new[] { ("93", "甲部" + k), ("94", "乙部" + k) })
			fx.Execute("INSERT INTO 基础信息_部门编号 (部门编号, 部门名称, 编码级次, 末级标志) VALUES (@c, @n, 1, 1)", ("@c", code), ("@n", name));
		// The page lists every department, so both seeded names appear before any search.
		var j = Jobs.Open(fx.Login(), "销售业绩", "SalesOrder/Result/branch.aspx");
		Assert.Contains("甲部" + k, j.Main.Text);
		Assert.Contains("乙部" + k, j.Main.Text);

		// The search dialog comes from btnSearch on the top frame; pressing btnOk with an empty
		// search box must give the empty-content alert.
		var dialog = Jobs.OpenDialog(j.Top, "btnSearch", "wang_search_dialog.aspx");
		Assert.Contains("搜索内容不能为空!", dialog.Form().Toolbar("Toolbar1", "btnOk").Alerts);
		// The dialog is then saved with the name of the second department only.
		Jobs.SaveDialog(dialog, "btnOk", f => f["txtSearch"] = "乙部" + k);
		// Top and main are resubmitted after the dialog so that they show the filtered list; the
		// next assertion relies on this refresh.
		j.Top = j.Top.Form().Submit();
		j.Main = j.Main.Form().Submit();
		Assert.DoesNotContain("甲部" + k, j.Main.Text);
		// Selecting the 部门名称 row of the remaining department enables the pick, and btnOk must
		// return a value to the caller.
		Jobs.SelectRow(j, "部门名称", "乙部" + k);
		Assert.True(Jobs.Returned(j.Top.Form().Toolbar("Toolbar1", "btnOk")));
	}
	[Theory]
	[InlineData("printpersonnelgrade.aspx", "销售订单_人员分析", "销售员", "txtSalesID", "printpersonnelgrade_CR1.rpt")]
	[InlineData("printproductgrade.aspx", "销售订单_产品分析", "物料编号", "txtProductID", "printproductgrade_CR1.rpt")]
	public void Performance_of_two_keys_prints_through_the_preview(string entry, string table, string key, string box, string report)
	{
		// P plus six characters keys the two rows. Their keys are placed in the table and key
		// column named by the case.
		string k = "P" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();
		foreach (var id in new[] { k + "1", k + "2" })
			fx.Execute("INSERT INTO " + table + " (" + key + ", 年, 月, 预计销售金额, 销售金额, 销退金额) VALUES (@k, 2025, 4, 100, 80, 0)", ("@k", id));
		var page = Jobs.OpenEntry(fx.Login(), "销售报表", "SalesOrder/Print/" + entry).Frame("frame_main");
		if (page.Frames.Any(x => x.Name == "frame_main"))
			page = page.Frame("frame_main");
		var f = page.Form();
		f[box + "1"] = k + "1";
		f[box + "2"] = k + "2";
		f["txtYear1"] = "2025";
		f["txtMonth1"] = "1";
		f["txtYear2"] = "2025";
		f["txtMonth2"] = "12";
		var preview = f.Toolbar("Toolbar1", "btnOK");
		// The failure message joins the alerts, so a refusal by the page shows its reason in the
		// test output.
		Assert.True(preview.Url.AbsolutePath.EndsWith("/CommonPage/Print/Default.htm"), string.Join(" | ", preview.Alerts));
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/SalesOrder/Print/" + report), preview.Frame("main").Text);
	}

	// The other report choices: the choice posts back and opens its second range; 确定 without the end of that
	// range is refused with the page's alert, then two key pairs of the choice's table reach the preview.
	[Theory]
	[InlineData("printareagrade.aspx", 1, "销售订单_地区产品", "地区编号", "txtAreaID", "物料编号", "txtProductID", "结束产品编号不能为空！", "printareagrade_CR2.rpt")]
	[InlineData("printareagrade.aspx", 2, "销售订单_地区商品", "地区编号", "txtAreaID", "商品代码", "txtProductClass", "结束产品类别不能为空！", "printareagrade_CR3.rpt")]
	[InlineData("printareagrade.aspx", 3, "销售订单_地区人员", "地区编号", "txtAreaID", "销售员", "txtSalesID", "结束业务员编号不能为空！", "printareagrade_CR4.rpt")]
	[InlineData("printclassgrade.aspx", 0, "销售订单_商品代码", "商品代码", "txtProductClass", null, null, "结束产品类别不能为空！", "printclassgrade_CR1.rpt")]
	[InlineData("printclassgrade.aspx", 1, "销售订单_部门商品", "商品代码", "txtProductClass", "部门编号", "txtDepartmentID", "结束部门编号不能为空！", "printclassgrade_CR2.rpt")]
	[InlineData("printclientgrade.aspx", 0, "销售订单_客户货币", "客户编号", "txtClientID", null, null, "结束客户编号不能为空！", "printclientgrade_CR1.rpt")]
	[InlineData("printclientgrade.aspx", 1, "销售订单_客户产品", "客户编号", "txtClientID", "物料编号", "txtProductID", "结束产品编号不能为空！", "printclientgrade_CR2.rpt")]
	[InlineData("printclientgrade.aspx", 2, "销售订单_客户商品", "客户编号", "txtClientID", "商品代码", "txtProductClass", "结束产品类别不能为空！", "printclientgrade_CR3.rpt")]
	[InlineData("printpersonnelgrade.aspx", 1, "销售订单_人员产品", "销售员", "txtSalesID", "物料编号", "txtProductID", "结束产品编号不能为空！", "printpersonnelgrade_CR2.rpt")]
	[InlineData("printpersonnelgrade.aspx", 2, "销售订单_人员商品", "销售员", "txtSalesID", "商品代码", "txtProductClass", "结束产品类别不能为空！", "printpersonnelgrade_CR3.rpt")]
	[InlineData("printproductgrade.aspx", 1, "销售订单_部门产品", "物料编号", "txtProductID", "部门编号", "txtDepartmentID", "结束部门编号不能为空！", "printproductgrade_CR2.rpt")]
	public void A_report_choice_prints_two_key_pairs_through_the_preview(string entry, int choice, string table, string key, string box, string key2, string box2, string refusal, string report)
	{
		// The suffix is five characters after C. The same k+"1" and k+"2" serve as keys in both
		// ranges.
		string k = "C" + Guid.NewGuid().ToString("N").Substring(0, 5).ToUpperInvariant();
		foreach (var n in new[] { "1", "2" })
			fx.Execute("INSERT INTO " + table + " (" + key + (key2 == null ? "" : ", " + key2) + (table.StartsWith("销售订单_客户") ? ", 货币名称" : "")
				+ ", 年, 月, 预计销售金额, 销售金额, 销退金额) VALUES (@k" + (key2 == null ? "" : ", @k") + (table.StartsWith("销售订单_客户") ? ", N'人民币'" : "")
				+ ", 2025, 4, 100, 80, 0)", ("@k", k + n));
		var page = Jobs.OpenEntry(fx.Login(), "销售报表", "SalesOrder/Print/" + entry).Frame("frame_main");
		if (page.Frames.Any(x => x.Name == "frame_main"))
			page = page.Frame("frame_main");
		var f = page.Form();
		// Choice 0 is used as the default, so no postback is sent for it. Any other choice is set
		// in ddlPrint and posted back, and the boxes of the second range then exist only on the
		// returned form, which is why f is replaced.
		if (choice > 0)
		{
			f["ddlPrint"] = choice.ToString();
			f = f.PostBack("ddlPrint").Form();
		}
		f[box + "1"] = k + "1";
		f[box + "2"] = k + "2";
		f["txtYear1"] = "2025";
		f["txtMonth1"] = "1";
		f["txtYear2"] = "2025";
		f["txtMonth2"] = "12";
		// The box that gets blanked is the end of the second range, or the end of the only range
		// when the choice has no second key. For example, printareagrade choice 1 blanks
		// txtProductID2 and expects 结束产品编号不能为空！.
		var mistake = key2 == null ? box + "2" : box2 + "2";
		f[mistake] = "";
		Assert.Contains(refusal, string.Join(" | ", f.Toolbar("Toolbar1", "btnOK").Alerts));
		f[mistake] = k + "2";
		// The start of the second range is filled only after the refusal, so at the refused press
		// both of its boxes were empty, and the expected alert names the end.
		if (key2 != null)
			f[box2 + "1"] = k + "1";
		var preview = f.Toolbar("Toolbar1", "btnOK");
		Assert.True(preview.Url.AbsolutePath.EndsWith("/CommonPage/Print/Default.htm"), string.Join(" | ", preview.Alerts));
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/SalesOrder/Print/" + report), preview.Frame("main").Text);
	}

	// A grade review lists the year and key pairs of its table, shows the picked one in the main frame, refuses
	// 保存 of an empty new entry (" 输入有误！") and deletes the picked pair.
	[Theory]
	[InlineData("areapersonnelgrade", "销售订单_地区人员", "地区编号,销售员", "业务员编号")]
	[InlineData("areaproductgrade", "销售订单_地区产品", "地区编号,物料编号", "产品编号")]
	[InlineData("branchclassgrade", "销售订单_部门商品", "部门编号,商品代码", "产品类别:")]
	[InlineData("clientclassgrade", "销售订单_客户商品", "客户编号,商品代码,货币名称", "产品类别")]
	[InlineData("clientgrade", "销售订单_客户货币", "客户编号,货币名称", "币别")]
	[InlineData("clientproductgrade", "销售订单_客户产品", "客户编号,物料编号,货币名称", "产品编号")]
	[InlineData("productGrade", "销售订单_产品分析", "物料编号", "产品编号")]
	[InlineData("personnelgrade", "销售订单_人员分析", "销售员", "业务员编号")]
	public void A_grade_review_lists_shows_and_deletes_a_pair(string job, string table, string keys, string header)
	{
		// G plus five characters; a second key column receives "Y" before the same value.
		string k = "G" + Guid.NewGuid().ToString("N").Substring(0, 5).ToUpperInvariant();
		var cols = keys.Split(',');
		foreach (var n in new[] { "1", "2" })
		{
			// One @o is added for each column after the first. So keys 客户编号,商品代码,货币名称 give VALUES
			// (year, @k, @o, @o): the first key holds k+n, and every other key holds "Y"+k+n.
			fx.Execute("INSERT INTO " + table + " (年, " + keys + ") VALUES (2025, @k" + string.Concat(cols.Skip(1).Select(c => ", @o")) + ")", ("@k", k + n), ("@o", "Y" + k + n));
			// Client pages also need a 基础信息_客户档案 row, personnelgrade needs an employee from
			// Known["S"], and productGrade needs an 物料档案_基本档案 row.
			if (job.StartsWith("client"))
				fx.Execute("INSERT INTO 基础信息_客户档案 (客户编号, 客户名称, 客户简称) VALUES (@k, N'业绩客户', N'业绩')", ("@k", k + n));
			if (job == "personnelgrade")
				fx.Execute(Known["S"], ("@k", k + n));
			if (job == "productGrade")
				fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 购制) VALUES (@k, N'业绩产品', 'M')", ("@k", k + n));
		}
		var j = Jobs.Open(fx.Login(), "销售业绩", "SalesOrder/Result/" + job + ".aspx");
		var left = j.Entry.Frame("frame_left");
		Assert.Contains(k + "1", left.Text);
		// Single-key tables are searched for k+"2" under the header. Multi-key tables are searched
		// for "Y"+k+"2", because the header then names the second column; for example, 产品编号 on
		// areaproductgrade.
		int index = Jobs.RowIndex(left, header, cols.Length == 1 ? k + "2" : "Y" + k + "2");
		Assert.True(index >= 0, left.Text);
		var pick = left.Form();
		// These three fields match what a plain grid click posts: the row index, with neither Ctrl
		// nor Shift held.
		pick["DataGridPro1_iMouseClickedRowIndex"] = index.ToString();
		pick["DataGridPro1_bCtrl"] = "false";
		pick["DataGridPro1_bShift"] = "false";
		left = pick.Submit();
		// After the pick, the left page's script sets the main form's action. The regex reads that
		// URL, and main's fields are posted to it, just as the script would do.
		var action = System.Text.RegularExpressions.Regex.Match(left.Html, job + "_main\\.action=\"([^\"]+)\"");
		Assert.True(action.Success, left.Html);
		j.Main = j.Main.Browser.Post(new Uri(j.Main.Url, action.Groups[1].Value), j.Main.Form().Fields);
		// The main frame must hold the picked key in a value attribute; matching a prefix also
		// accepts any trailing characters.
		Assert.Contains("value=\"" + k + "2", j.Main.Html);

		j.Top = j.Top.Form().Submit();
		// The top frame's btnDelete must call btnDelete(). The delete is then posted straight to
		// the left page with its current fields, which carry the picked row.
		Assert.True(j.Top.Form().Toolbar("Toolbar1", "btnDelete").HasScript("btnDelete()"));
		left = left.Browser.Post(new Uri(left.Url, job + "_left.aspx?Event=Delete"), left.Form().Fields);
		// Only the picked pair goes; the k+"1" row stays listed.
		Assert.Contains(k + "1", left.Text);
		Assert.DoesNotContain(k + "2", left.Text);

		Assert.True(j.Top.Form().Toolbar("Toolbar1", "btnAdd").HasScript("btnAdd()"));
		// Event=Add returns a blank form, and its fields are posted unchanged to AddSave, so the
		// save sees every box empty.
		var main = j.Main.Browser.Post(new Uri(j.Main.Url, job + "_main.aspx?Event=Add"), j.Main.Form().Fields);
		Assert.Contains(" 输入有误！", j.Main.Browser.Post(new Uri(j.Main.Url, job + "_main.aspx?Event=AddSave"), main.Form().Fields).Alerts);
	}

	// A grade frame's Delete posted once the session has gone (another browser) goes to PleaseLogin and deletes nothing.
	[Theory]
	[InlineData("productGrade", "销售订单_产品分析", "物料编号", "产品编号")]
	[InlineData("branchclassgrade", "销售订单_部门商品", "部门编号,商品代码", "产品类别:")]
	public void A_grade_delete_without_a_session_goes_to_login_and_keeps_the_pair(string job, string table, string keys, string header)
	{
		// L plus five characters; a single row is seeded, so the count below starts at one.
		string k = "L" + Guid.NewGuid().ToString("N").Substring(0, 5).ToUpperInvariant();
		fx.Execute("INSERT INTO " + table + " (年, " + keys + ") VALUES (2025, @k" + (keys.Contains(',') ? ", @o" : "") + ")", ("@k", k), ("@o", "Y" + k));
		if (job == "productGrade")
			fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 购制) VALUES (@k, N'业绩产品', 'M')", ("@k", k));
		var left = Jobs.Open(fx.Login(), "销售业绩", "SalesOrder/Result/" + job + ".aspx").Entry.Frame("frame_left");
		var pick = left.Form();
		// RowIndex searches under header for "Y"+k when there are two keys, and for k otherwise,
		// the same rule as in the listing test.
		pick["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(left, header, keys.Contains(',') ? "Y" + k : k).ToString();
		pick["DataGridPro1_bCtrl"] = "false";
		pick["DataGridPro1_bShift"] = "false";
		left = pick.Submit();
		// The same Delete fields are posted from a new browser, away from the session that made
		// the pick.
		var r = fx.NewBrowser().Post(new Uri(left.Url, job + "_left.aspx?Event=Delete"), left.Form().Fields);
		Assert.Contains("PleaseLogin", r.Url.AbsolutePath);
		// The count filters on the year and the first key column only; finding exactly one row
		// means the pair survived.
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM " + table + " WHERE 年 = 2025 AND " + keys.Split(',')[0] + " = @k", ("@k", k)));
	}

	// A start year typed with its unit ("2025年") is refused with the page's alert, as a wrong end year is, instead of
	// breaking the print where the start is parsed.
	[Theory]
	[InlineData("printarea.aspx", "txtAreaID2")]
	[InlineData("printareagrade.aspx", "txtAreaID2")]
	[InlineData("printclass.aspx", "txtProductClass2")]
	[InlineData("printclassgrade.aspx", "txtProductClass2")]
	[InlineData("printclient.aspx", "txtClientID2")]
	[InlineData("printclientgrade.aspx", "txtClientID2")]
	[InlineData("printpersonnel.aspx", "txtSalesID2")]
	[InlineData("printpersonnelgrade.aspx", "txtSalesID2")]
	[InlineData("printproduct.aspx", "txtProductID2")]
	[InlineData("printproductgrade.aspx", "txtProductID2")]
	public void A_print_refuses_a_start_year_that_is_not_a_number(string entry, string endBox)
	{
		var page = Jobs.OpenEntry(fx.Login(), "销售报表", "SalesOrder/Print/" + entry).Frame("frame_main");
		if (page.Frames.Any(x => x.Name == "frame_main"))
			page = page.Frame("frame_main");
		var f = page.Form();
		// Only the end key of the first range is filled, so the alert checked below cannot be the
		// refusal for an empty end.
		f[endBox] = "Z";
		// The start year carries the 年 unit character, while the end year and both months are
		// plain numbers.
		f["txtYear1"] = "2025年";
		f["txtMonth1"] = "1";
		f["txtYear2"] = "2025";
		f["txtMonth2"] = "12";
		var r = f.Toolbar("Toolbar1", "btnOK");
		Assert.Equal(200, r.Status);
		// Contains checks the alert list, so the test still passes if other alerts arrive
		// alongside 年份输入错误！.
		Assert.Contains("年份输入错误！", r.Alerts);
	}

	// The statistics prints count the target rows of keys known to their master tables before they open the report.
	static readonly Dictionary<string, string> Known = new()
	{
		["A"] = "INSERT INTO 基础信息_地区分类 (分类编号, 地区名称) VALUES (@k, N'统计地区')",
		["C"] = "INSERT INTO 物料档案_设计分类 (设计分类) VALUES (@k)",
		["K"] = "INSERT INTO 基础信息_客户档案 (客户编号, 客户名称) VALUES (@k, N'统计客户')",
		["S"] = "INSERT INTO 基础信息_员工编号 (员工编号, 其它编号, 员工姓名) VALUES (@k, @k, N'统计员')",
		["P"] = "INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 购制) VALUES (@k, N'统计产品', 'M')",
	};

	/// <summary>
	/// Each letter of masters selects a Known insert; for example, "KP" adds a customer row and a
	/// product row for every key.
	/// </summary>
	[Theory]
	[InlineData("printarea.aspx", 1, "AP", "销售订单_地区产品", "地区编号,物料编号", "txtAreaID,txtProductID", "printarea_CR2.rpt")]
	[InlineData("printarea.aspx", 2, "AC", "销售订单_地区商品", "地区编号,商品代码", "txtAreaID,txtProductClass", "printarea_CR3.rpt")]
	[InlineData("printarea.aspx", 3, "AS", "销售订单_地区人员", "地区编号,销售员", "txtAreaID,txtSalesID", "printarea_CR4.rpt")]
	[InlineData("printclass.aspx", 0, "C", "销售订单_商品代码", "商品代码", "txtProductClass", "printclass_CR1.rpt")]
	[InlineData("printclient.aspx", 0, "K", "销售订单_客户货币", "客户编号", "txtClientID", "printclient_CR1.rpt")]
	[InlineData("printclient.aspx", 1, "KP", "销售订单_客户产品", "客户编号,物料编号", "txtClientID,txtProductID", "printclient_CR2.rpt")]
	[InlineData("printclient.aspx", 2, "KC", "销售订单_客户商品", "客户编号,商品代码", "txtClientID,txtProductClass", "printclient_CR3.rpt")]
	[InlineData("printpersonnel.aspx", 0, "S", "销售订单_人员分析", "销售员", "txtSalesID", "printpersonnel_CR1.rpt")]
	[InlineData("printpersonnel.aspx", 1, "SP", "销售订单_人员产品", "销售员,物料编号", "txtSalesID,txtProductID", "printpersonnel_CR2.rpt")]
	[InlineData("printpersonnel.aspx", 2, "SC", "销售订单_人员商品", "销售员,商品代码", "txtSalesID,txtProductClass", "printpersonnel_CR3.rpt")]
	[InlineData("printproduct.aspx", 0, "P", "销售订单_产品分析", "物料编号", "txtProductID", "printproduct_CR1.rpt")]
	public void A_statistics_print_of_two_known_keys_reaches_the_preview(string entry, int choice, string masters, string table, string keys, string boxes, string report)
	{
		// S plus six characters; each key is first inserted into its master tables and then into
		// the target table.
		string k = "S" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();
		foreach (var id in new[] { k + "1", k + "2" })
		{
			foreach (var m in masters)
				fx.Execute(Known[m.ToString()], ("@k", id));
			// A second @k is added only when masters has two letters, which matches a two-column
			// key list. So "AP" gives VALUES (@k, @k, …) and "C" gives VALUES (@k, …).
			fx.Execute("INSERT INTO " + table + " (" + keys + ", 年, 月, 预计销售数量, 预计销售金额) VALUES (@k" + (masters.Length > 1 ? ", @k" : "") + ", 2025, 4, 10, 100)", ("@k", id));
		}
		var page = Jobs.OpenEntry(fx.Login(), "销售报表", "SalesOrder/Print/" + entry).Frame("frame_main");
		if (page.Frames.Any(x => x.Name == "frame_main"))
			page = page.Frame("frame_main");
		var f = page.Form();
		// As in the report-choice test, a nonzero choice posts ddlPrint back before any range box
		// exists to be filled.
		if (choice > 0)
		{
			f["ddlPrint"] = choice.ToString();
			f = f.PostBack("ddlPrint").Form();
		}
		// Every listed box pair gets the same k+"1" to k+"2" range; "txtAreaID,txtProductID" fills
		// four boxes.
		foreach (var box in boxes.Split(','))
		{
			f[box + "1"] = k + "1";
			f[box + "2"] = k + "2";
		}
		f["txtYear1"] = "2025";
		f["txtMonth1"] = "1";
		f["txtYear2"] = "2025";
		f["txtMonth2"] = "12";
		var preview = f.Toolbar("Toolbar1", "btnOK");
		Assert.True(preview.Url.AbsolutePath.EndsWith("/CommonPage/Print/Default.htm"), string.Join(" | ", preview.Alerts));
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/SalesOrder/Print/" + report), preview.Frame("main").Text);
	}

	// 保存 of a new area/product pair: a pair the year already holds is refused; a new one is handed to the month
	// targets frame (areaproductgrade_below), which writes the months filled; 修改 of the pair rewrites a month.
	[Fact]
	public void A_new_grade_pair_is_saved_with_its_months_and_edited_and_a_held_pair_is_refused()
	{
		// One key k serves as both the area code and the product code.
		string k = "N" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();
		fx.Execute(Known["A"], ("@k", k));
		fx.Execute(Known["P"], ("@k", k));
		// This row holds the pair for the first year, which makes the first AddSave a duplicate.
		fx.Execute("INSERT INTO 销售订单_地区产品 (年, 地区编号, 物料编号) VALUES (2025, @k, @k)", ("@k", k));
		var j = Jobs.Open(fx.Login(), "销售业绩", "SalesOrder/Result/areaproductgrade.aspx");
		// Event=Add is posted to main, and the new form is read from its response, not from
		// j.Main.
		var f = j.Main.Browser.Post(new Uri(j.Main.Url, "areaproductgrade_main.aspx?Event=Add"), j.Main.Form().Fields).Form();
		f["txtAreaID"] = k;
		f["txtProductID"] = k;
		f["txtYear"] = "2025";
		var save = new Uri(j.Main.Url, "areaproductgrade_main.aspx?Event=AddSave");
		// Saving the same year and pair is refused with 资料重复，请重新输入！.
		Assert.Contains("资料重复，请重新输入！", j.Main.Browser.Post(save, f.Fields).Alerts);
		// Moving to the following year makes the pair new, so the save gives no alert.
		f["txtYear"] = "2026";
		var r = j.Main.Browser.Post(save, f.Fields);
		Assert.Empty(r.Alerts);
		// The accepted save hands over by script to the below frame's AddSave rather than writing
		// the months itself.
		Assert.True(r.HasScript("areaproductgrade_below.aspx?Event=AddSave"), string.Join("\n", r.Scripts));
		var below = j.Entry.Frame("frame_below");
		below = below.Browser.Post(new Uri(below.Url, "areaproductgrade_below.aspx?Event=Add"), below.Form().Fields);
		var b = below.Form();
		// The query below expects Row1Column2 to land as month 2's 预计销售金额, so this test ties row 1
		// to month 2.
		b["Row1Column1"] = "7";
		b["Row1Column2"] = "700";
		below = below.Browser.Post(new Uri(below.Url, "areaproductgrade_below.aspx?Event=AddSave"), b.Fields);
		// After writing, the below frame's script loads areaproductgrade_top.aspx.
		Assert.True(below.HasScript("areaproductgrade_top.aspx"), below.Html);
		string month = "SELECT 预计销售金额 FROM 销售订单_地区产品 WHERE 年 = 2026 AND 月 = 2 AND 地区编号 = @k";
		Assert.Equal(700.0, fx.Scalar<double>(month, ("@k", k)));

		// strLeft carries the year, the area and the product, separated by semicolons, which loads
		// the saved pair back into the below frame.
		below = below.Browser.Post(new Uri(below.Url, "areaproductgrade_below.aspx?strLeft=2026;" + k + ";" + k), below.Form().Fields);
		below = below.Browser.Post(new Uri(below.Url, "areaproductgrade_below.aspx?Event=Edit"), below.Form().Fields);
		b = below.Form();
		// Event=Edit switches the frame into edit mode, shown by txtEditState being "Yes".
		Assert.Equal("Yes", b["txtEditState"]);
		b["Row1Column2"] = "900";
		below.Browser.Post(new Uri(below.Url, "areaproductgrade_below.aspx?Event=EditSave"), b.Fields);
		// EditSave overwrites the same month row in place: 700 becomes 900.
		Assert.Equal(900.0, fx.Scalar<double>(month, ("@k", k)));
	}

	/// <summary>A double-click on <paramref name="box"/> as the form's script runs it: the function its ondblclick names
	/// opens the picker the markup gives it; the row <paramref name="key"/> double-clicked there (in the item picker the
	/// item of <paramref name="category"/> ticked) goes into Session with "SubmitForm", on which the form posts back
	/// (the print forms with ?clickedid=box) and takes the value.</summary>
	internal static Page Pick(Page form, string box, string key, string category = null)
	{
		// Takes the function name before the first "(" in ondblclick, so "openClient()" gives
		// "openClient". A missing element or attribute yields an empty name.
		var call = Regex.Match(form.Document.GetElementById(box)?.GetAttribute("ondblclick") ?? "", @"(\w+)\(").Groups[1].Value;
		// The picker URL is the first quoted .aspx inside that function's body, read up to the
		// first closing brace.
		var opens = Regex.Match(string.Join("\n", form.Scripts), "function " + call + @"\(\)\s*\{[^}]*""([^""]+\.aspx)""");
		Assert.True(opens.Success, box + " double-click (" + call + ") opens nothing on " + form.Url);
		var picker = form.Get(opens.Groups[1].Value);
		Page chosen;
		// With a category, the item list comes from public_main.aspx?publicID=category. Checkbox
		// names are taken in page order and indexed by the key's row under 物料编号.
		if (category != null)
		{
			var items = picker.Get("public_main.aspx?publicID=" + category);
			var ticks = items.Document.QuerySelectorAll("input[type=checkbox]").Select(x => x.GetAttribute("name")).ToList();
			var tick = ticks[Jobs.RowIndex(items, "物料编号", key)];
			var f = items.Form();
			f.Check(tick);
			chosen = f.PostBack(tick).Form().Submit();   // the tick's handler submits the grid again
		}
		else
		{
			var grid = picker.Frame("frame_main");
			// Without a category, the row is found by its first cell's trimmed text equal to key,
			// among the rows that carry an itemindex.
			var row = grid.Document.QuerySelectorAll("tr[itemindex]").FirstOrDefault(r => r.Children.FirstOrDefault()?.TextContent.Trim() == key);
			Assert.True(row != null, "no " + key + " in " + grid.Url + "\n" + grid.Text);
			var f = grid.Form();
			// Posts the row's itemindex as both the clicked and the double-clicked row, with
			// column 0 and no modifier keys.
			foreach (var (field, value) in new[] { ("_iMouseClickedRowIndex", row.GetAttribute("itemindex")), ("_iMouseDblClickedRowIndex", row.GetAttribute("itemindex")),
				("_iMouseDblClickedColumnIndex", "0"), ("_bCtrl", "false"), ("_bShift", "false") })
				f["DataGridPro1" + field] = value;
			chosen = f.Submit();
		}
		// The chosen page must set window.returnValue to SubmitForm; the form acts on that value
		// by posting back.
		Assert.True(Regex.IsMatch(string.Join("\n", chosen.Scripts), @"window\.returnValue\s*=\s*[""']SubmitForm"), string.Join("\n", chosen.Scripts));
		// Forms whose scripts use "?clickedid=" post to their own file with the box name; for
		// example, printarea.aspx?clickedid=txtAreaID1.
		if (form.HasScript("?clickedid="))
			return form.Browser.Post(new Uri(form.Url, Path.GetFileName(form.Url.AbsolutePath) + "?clickedid=" + box), form.Form().Fields);
		return form.Form().Submit();
	}

	/// <summary>The 业绩 reviews' and the print forms' double-clicks (customer, item, area) pick and
	/// hand back their values.</summary>
	[Theory]
	[InlineData("销售业绩", "SalesOrder/Result/clientgrade.aspx", "txtClientID", "RPC1", null)]
	[InlineData("销售业绩", "SalesOrder/Result/productGrade.aspx", "txtProductID", "RPI1", "R8")]
	[InlineData("销售报表", "SalesOrder/Print/printarea.aspx", "txtAreaID1", "RPA1", null)]
	public void A_double_click_picks_and_hands_back_its_value(string group, string entry, string box, string key, string category)
	{
		SeedPicks(fx);
		var form = Jobs.OpenEntry(fx.Login(), group, entry).Frame("frame_main");
		// StartsWith allows the box to hold the key followed by further text.
		Assert.StartsWith(key, Pick(form, box, key, category).Form()[box]);
	}

	/// <summary>What the pickers list: customer RPC1, item RPI1 of category R8 (2 characters: the tree's first level), area RPA1.</summary>
	internal static void SeedPicks(BrametraFixture fx)
	{
		// The customer row is inserted last, so its presence shows that an earlier call completed
		// every insert, and the fixed keys are not inserted twice.
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_客户档案 WHERE 客户编号 = 'RPC1'") > 0)
			return;
		fx.Execute("INSERT INTO 基础信息_地区分类 (分类编号, 地区名称) VALUES ('RPA1', '华南')");
		fx.Execute("INSERT INTO 物料档案_物料分类 (分类编号, 分类名称, 末级标志, 编号级次) VALUES ('R8', '业绩物料', 1, 1)");
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制, 物料分类) VALUES ('RPI1', '齿轮', '', 'S', 'M', 'R8')");
		fx.Execute("INSERT INTO 基础信息_客户档案 (客户编号, 客户简称, 客户名称, 货币名称) VALUES ('RPC1', '南方', '南方公司', '人民币')");
	}
}
