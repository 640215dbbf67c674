/*
 * Drives the quality module's web pages end to end and checks both what the pages answer and what
 * they write to the database. Each test seeds its own rows under a unique key from Key and logs in
 * afresh through the fixture. It opens an entry through Jobs and then steps through the frames the
 * way the browser's scripts would: a toolbar click in the top frame, then a submit or Get of the
 * frame page that the returned script names. The shared helpers carry this sequence for each page
 * family: Print for the report forms, OpenStd/Add/Delete/EditStandard for the standard grids, and
 * Script for pages whose frame URLs are only known from script text.
 */
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// 质量管理: the 质量报表 jobs (Quality/Report: each entry page holds its form in frame_main; 打印 hands a Crystal
/// report with the selection formula the page computed to the shared preview, CommonPage/Print/Default.htm),
/// the 质量标准 jobs (Quality/Standard: toolbar frame, tree/list frames, add/edit frames) and the stock totals a
/// production scrap (Quality/Productiontask) lowers. Inspections are seeded here with their own numbers (the
/// inspection entry pages belong to another module).
/// </summary>
[Collection("brametra")]
public class QualityTests
{
	/// <summary>
	/// The shared fixture supplies logins, the repository root and direct SQL access through
	/// Execute and Scalar.
	/// </summary>
	readonly BrametraFixture fx;
	public QualityTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Appends eight upper-case hex digits of a new Guid to the prefix, so Key("Q") gives nine
	/// characters. Callers cut it with Substring(0, 8) where the column is char(8).
	/// </summary>
	static string Key(string p) => p + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();

	/// <summary>
	/// Each call logs in anew, so a form never shares a browser session with an earlier form in the
	/// same test.
	/// </summary>
	Page Form(string entry) => Jobs.OpenEntry(fx.Login(), "质量报表", "Quality/Report/" + entry).Frame("frame_main");

	/// <summary>
	/// Fills the current form and clicks 打印. It returns whatever page that click leads to: the
	/// preview on success, otherwise the form itself carrying alerts.
	/// </summary>
	static Page Print(Page form, Action<Form> fill)
	{
		var f = form.Form();
		fill(f);
		return f.Toolbar("Toolbar1", "btnPrint");
	}

	/// <summary>
	/// Fills only the end of each range and leaves the starts as the page gives them. An empty end
	/// field is what triggers the 此栏位必须输入! alert.
	/// </summary>
	static void Ranges(Form f)
	{
		f["txtEndIqcno"] = "Z99999999";
		f["txtEndSeq"] = "9";
		f["txtEndDate"] = "2026/12/31";
		f["txtEndPart"] = "ZZ";
		f["txtEndVendor"] = "ZZ";
	}

	// ---------------------------------------------------------------- the report jobs

	[Theory]
	[InlineData("printbill.aspx", "CrystalReport2.rpt", "{质量检验_检验主表.到货日期}>=CDate('1900-1-1')")]
	[InlineData("printcollect.aspx", "CrystalReport6.rpt", "{质量检验_检验主表.检验单号}<='Z99999999'")]
	[InlineData("printmanufacturer.aspx", "CrystalReport7.rpt", "{质量检验_检验主表.状态}='CL'")]
	[InlineData("printwaster.aspx", "CrystalReport8.rpt", "{质量检验_检验子表.原因码} <= 'R9'")]
	public void A_report_prints_from_the_menu_with_the_formula_of_the_ranges(string entry, string report, string part)
	{
		// txtEndReason is filled for every entry, although only the waster report's expected
		// formula refers to it.
		var preview = Print(Form(entry), f =>
		{
			Ranges(f);
			f["txtEndReason"] = "R9";
		});
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		// The preview frame shows the report's full path under the repo root, so checking the path
		// also checks which .rpt file each entry chose.
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/Quality/Report/" + report), shown);
		Assert.Contains(part, shown);
		// Each of these entries always restricts the formula to supplier kind 'V'. The match
		// ignores case because of how the page writes the clause.
		Assert.Contains("{质量检验_检验主表.厂商类别} in ('V')", shown, StringComparison.OrdinalIgnoreCase);
	}

	[Fact]
	public void Ranking_fills_the_ranking_table_for_the_chosen_way_and_prints_its_report()
	{
		// 厂商编号 is bound as char(8), 检验单号 as char(9)
		string no = Key("Q"), v1 = Key("V").Substring(0, 8), v2 = Key("W").Substring(0, 8);
		// Seeds one inspection line under the shared number. The failed quantity is arrived minus
		// ok, and nothing is returned.
		void Seed(string vendor, int line, string verdict, double arrived, double ok) =>
			fx.Execute("INSERT INTO 质量检验_检验主表 (检验单号, 行号, 厂商类别, 厂商编号, 物料编号, 检验日期, 状态, 判定结果, 到货数量, 合格数量, 不合格数量, 退货数量) " +
				"VALUES (@n, @l, 'V', @v, N'QM-1', '2026-06-01', N'CL', @r, @a, @o, @a - @o, 0)",
				("@n", no), ("@l", line), ("@v", vendor), ("@r", verdict), ("@a", arrived), ("@o", ok));
		// For v1 with the quantity pass rate: ok totals 100 + 40 = 140 against 100 + 50 = 150
		// arrived, so the rank value is 140/150. Only the OK line counts as a passed lot, which
		// makes 合格批数 1.
		Seed(v1, 1, "OK", 100, 100);
		Seed(v1, 2, "NG", 50, 40);
		Seed(v2, 3, "SA", 10, 9);

		var form = Form("printranking.aspx");
		var preview = Print(form, f =>
		{
			// Every range is narrowed to this test's number, part and two vendors, so that the
			// ranking table rows checked below come from these seeded lines only.
			f["txtStartIqcno"] = no; f["txtEndIqcno"] = no; f["txtEndSeq"] = "9";
			f["txtStartDate"] = "2026/5/1"; f["txtEndDate"] = "2026/6/30";
			f["txtStartPart"] = "QM-1"; f["txtEndPart"] = "QM-1";
			f["txtStartVendor"] = v1; f["txtEndVendor"] = v2;
			// Choosing 按数量合格率 is what makes the page write its rows under 排名方式 '02', as the
			// queries below expect.
			f.Select("drpChoose", "按数量合格率");
		});
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/Quality/Report/CrystalReport10.rpt"), preview.Frame("main").Text);
		// Each vendor in range gets one row for this way of ranking, which gives two rows for v1
		// and v2.
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_厂商排名 WHERE 排名方式 = '02' AND 厂商编号 IN (@a, @b)", ("@a", v1), ("@b", v2)));
		// The last argument compares to six decimal places, because the rank value is a
		// floating-point ratio.
		Assert.Equal(140.0 / 150, fx.Scalar<double>("SELECT 排名值 FROM 质量检验_厂商排名 WHERE 排名方式 = '02' AND 厂商编号 = @a", ("@a", v1)), 6);
		Assert.Equal(1, fx.Scalar<int>("SELECT 合格批数 FROM 质量检验_厂商排名 WHERE 排名方式 = '02' AND 厂商编号 = @a", ("@a", v1)));
	}

	[Fact]
	public void Status_prints_only_when_receipts_of_the_ticked_kinds_lie_in_the_dates()
	{
		// a day of its own, far back, so that no other receipt lies in it
		var day = new DateTime(1901, 1, 1).AddDays(Random.Shared.Next(0, 29000));
		// The invariant culture and the yyyy/M/d pattern give the slash form that the date boxes
		// accept, whatever the machine's culture is.
		string d = day.ToString("yyyy/M/d", System.Globalization.CultureInfo.InvariantCulture);
		var form = Form("printstatus.aspx");
		// Ticks only the first box of the kind list, the 采购收料 entry, and sets both ends to the
		// same single day.
		void Tick(Form f)
		{
			f["txtStartDate"] = d; f["txtEndDate"] = d;
			f.Check("CheckBoxList1$0");
		}
		// With no receipt on that day the page refuses to print and stays on its own frame page,
		// printstatus01.aspx.
		var stays = Print(form, Tick);
		Assert.EndsWith("/printstatus01.aspx", stays.Url.AbsolutePath);

		// a subcontract receipt (7301) that day does not count while only 采购收料 is ticked
		fx.Execute("INSERT INTO 仓储库存_业务主表 (业务编号, 单据编号, 单据日期, 状态) VALUES (N'7301', @n, @d, N'1')", ("@n", Key("R")), ("@d", day));
		// The 7301 receipt lies in the dates, but its kind is not ticked, so the page still stays
		// on the form.
		Assert.EndsWith("/printstatus01.aspx", Print(form, Tick).Url.AbsolutePath);
		fx.Execute("INSERT INTO 仓储库存_业务主表 (业务编号, 单据编号, 单据日期, 状态) VALUES (N'6101', @n, @d, N'1')", ("@n", Key("R")), ("@d", day));
		// A 6101 receipt on the same day belongs to the ticked kind, and only now does the report
		// open.
		var preview = Print(form, Tick);
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/Quality/Report/CrystalReport1.rpt"), preview.Frame("main").Text);
	}

	[Fact]
	public void Print_without_an_end_value_or_with_a_bad_date_stays_on_the_form()
	{
		var form = Form("printcollect.aspx");
		// An empty end vendor raises the required-field alert.
		var r = Print(form, f => { Ranges(f); f["txtEndVendor"] = ""; });
		Assert.Contains("此栏位必须输入!", r.Alerts);
		// A month of 13 and a day of 40 do not raise the same alert here. The form simply stays on
		// printcollect01.aspx without reaching the preview.
		r = Print(form, f => { Ranges(f); f["txtEndDate"] = "2026-13-40"; });
		Assert.EndsWith("/printcollect01.aspx", r.Url.AbsolutePath);
		// printbill requires an end part as well, even when all its other fields are left as the
		// page gave them.
		r = Print(Form("printbill.aspx"), f => { f["txtEndDate"] = "2026/1/1"; f["txtEndPart"] = ""; });
		Assert.Contains("此栏位必须输入!", r.Alerts);
	}

	[Fact]
	public void Bill_asks_for_a_vendor_for_the_supplier_kinds_and_puts_it_in_the_formula()
	{
		var form = Form("printbill.aspx");
		var f = form.Form();
		// The 厂商进货检验 choice only shows its vendor box after a postback of the drop-down, so the
		// test posts back before printing.
		f.Select("drpChoose", "厂商进货检验（收料日期）");
		var shown = f.PostBack("drpChoose");
		Assert.Contains("txtVendor", shown.Html);
		var r = Print(shown, g => { g["txtEndDate"] = "2026/1/1"; g["txtEndPart"] = "ZZ"; });
		Assert.Contains("此栏位必须输入!", r.Alerts);
		// The vendor contains a quote. The page doubles it inside the formula string, which gives
		// 'V''01', and the report stays parseable.
		var preview = Print(shown, g => { g["txtEndDate"] = "2026/1/1"; g["txtEndPart"] = "ZZ"; g["txtVendor"] = "V'01"; });
		Assert.Contains("{质量检验_检验主表.厂商编号}='V''01'", preview.Frame("main").Text);
	}

	// ---------------------------------------------------------------- the standard jobs

	const string Std_ = "Quality/Standard/";

	/// <summary>检验内容维护 and 抽样标准维护 with their four frames: 增加 loads the add pages into frame_main_top/down;
	/// 增行 and 保存 submit them (the top page's events go through Session["Event"]).</summary>
	sealed class Std
	{
		/// <summary>
		/// Page-name stem such as testcontent. Every frame URL is built from it as stem +
		/// suffix.aspx.
		/// </summary>
		public string Name;
		/// <summary>
		/// The current page of each frame. Add replaces Top, MainTop and MainDown as the toolbar
		/// clicks and submits move on, so later steps post the newest state.
		/// </summary>
		public Page Top, Left, MainTop, MainDown;
		public List<string> Typed = new();                // alerts while the rows were typed
	}

	/// <summary>
	/// Opens the entry from the 质量标准 menu and captures the four named frames as they load first.
	/// </summary>
	Std OpenStd(Browser b, string name)
	{
		var e = Jobs.OpenEntry(b, "质量标准", Std_ + name + ".aspx");
		return new Std { Name = name, Top = e.Frame("frame_top"), Left = e.Frame("frame_left"), MainTop = e.Frame("frame_main_top"), MainDown = e.Frame("frame_main_down") };
	}

	/// <summary>增加, the grid rows typed (增行 before each further row), the header fields, 保存: the answer of
	/// the header page when it refuses, else of the grid page.</summary>
	static Page Add(Std c, Action<Form> header, params string[][] rows)
	{
		string n = c.Name;
		// 增加 answers with scripts that load both add pages. The assert prints those scripts if
		// either one is missing.
		var r = c.Top.Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(r.HasScript(n + "_main_topAdd.aspx") && r.HasScript(n + "_main_downAdd.aspx"), string.Join("\n", r.Scripts));
		c.Top = r;
		c.MainTop = r.Get(n + "_main_topAdd.aspx");
		c.MainDown = r.Get(n + "_main_downAdd.aspx");
		// Cells are named Name{row}Row{column}, with rows from 0 and columns from 1. Each row
		// after the first needs 增行 in the top frame, plus a resubmit of the grid page so that it
		// takes the added row.
		for (int i = 0; i < rows.Length; i++)
		{
			if (i > 0)
			{
				c.Top = c.Top.Form().Toolbar("ToolbarAdd", "btnAddAddRow");
				Assert.True(c.Top.HasScript(n + "_main_downAdd"), string.Join("\n", c.Top.Scripts));
				c.MainDown = c.MainDown.Form().Submit();
			}
			var d = c.MainDown.Form();
			for (int k = 0; k < rows[i].Length; k++)
				d["Name" + i + "Row" + (k + 1)] = rows[i][k];
			// Each row is posted as soon as it is typed, and the alerts of that post are kept in
			// Typed. A value the grid clears shows up there and not in the final answer.
			c.MainDown = d.Submit();
			c.Typed.AddRange(c.MainDown.Alerts);
		}
		// 保存 in the top frame only sets the pending event. The header page submit then runs the
		// check, and it must hand over to the grid page before the grid submit writes the rows.
		c.Top = c.Top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		var t = c.MainTop.Form();
		header(t);
		var top = t.Submit();
		if (!top.HasScript(n + "_main_downAdd"))
			return top;                                  // refused: the top frame is submitted with AddSaveMiss
		return c.MainDown.Form().Submit();
	}

	/// <summary>查询, a click on the row of <paramref name="key"/> in the left list, 删除 confirmed.</summary>
	void Delete(string name, string header, string key, string header2 = null, string key2 = null)
	{
		var b = fx.Login();
		var c = OpenStd(b, name);
		// The 查询 answer must reload the left list. The left frame is resubmitted to see the rows.
		var q = c.Top.Form().Toolbar("Toolbar1", "btnQuery");     // 查询 fills the list on the left
		Assert.True(q.HasScript(name + "_left"), string.Join("\n", q.Scripts));
		c.Left = c.Left.Form().Submit();
		int row = Jobs.RowIndex(c.Left, header, key);
		if (header2 != null)                             // the row where both columns match
		{
			// Used when one column is not unique: the grid is read as text cells per tr. The
			// header row is the first one that holds both header names, and row counts from the
			// first row after it.
			var rows = c.Left.Document.QuerySelectorAll("tr").Select(tr => tr.QuerySelectorAll("td").Select(td => td.TextContent.Trim()).ToList()).ToList();
			int h = rows.FindIndex(r => r.Contains(header) && r.Contains(header2));
			int i1 = rows[h].IndexOf(header), i2 = rows[h].IndexOf(header2);
			row = rows.Skip(h + 1).ToList().FindIndex(r => r.Count > Math.Max(i1, i2) && r[i1] == key && r[i2] == key2);
		}
		Assert.True(row >= 0, c.Left.Text);
		var lf = c.Left.Form();
		// These three hidden fields stand for a plain single click on the grid row at that index,
		// with neither Ctrl nor Shift held.
		lf["DataGridPro1_iMouseClickedRowIndex"] = row.ToString();
		lf["DataGridPro1_bCtrl"] = "false";
		lf["DataGridPro1_bShift"] = "false";
		var picked = lf.Submit();
		// The click answers with a script that reloads the top frame with SelectionNumber. The
		// regex stops at a quote or a brace, so only the number itself is captured.
		var sel = picked.Scripts.Select(x => System.Text.RegularExpressions.Regex.Match(x, name + "_top\\.aspx\\?SelectionNumber=([^\"{]+)\"")).FirstOrDefault(m => m.Success);
		Assert.True(sel != null, string.Join("\n", picked.Scripts));
		// Posts the top frame to that URL, as the script would do, so that 删除 acts on the selected
		// row.
		var top = b.Post(new Uri(c.Top.Url, name + "_top.aspx?SelectionNumber=" + sel.Groups[1].Value), c.Top.Form().Fields);
		Jobs.ConfirmDelete(new Job { Top = top, Main = c.Left }, name + "_top");
	}

	/// <summary>
	/// Fixed description and chosen code, which is all the content header needs.
	/// </summary>
	static Action<Form> ContentHeader(string number) => t => { t["txtContentNumber"] = number; t["txtDescription"] = "来料检验内容"; };

	[Fact]
	public void Content_codes_are_added_with_their_items_listed_and_deleted_from_the_menu()
	{
		string a = Key("C"), z = Key("C");
		// Two item rows, so the saved code should own two 内容主表 lines, numbered 1 and 2.
		var saved = Add(OpenStd(fx.Login(), "testcontent"), ContentHeader(a), new[] { "尺寸" }, new[] { "外观" });
		Assert.Empty(saved.Alerts);
		// A successful save answers with a script that opens the show page for the new code.
		Assert.True(saved.HasScript("testcontent_main_downShow.aspx?strNumber=" + a), string.Join("\n", saved.Scripts));
		Assert.Equal("来料检验内容", fx.Scalar<string>("SELECT 说明 FROM 质量检验_检验内容 WHERE 检验内容编号 = @k", ("@k", a)));
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_内容主表 WHERE 检验内容编号 = @k", ("@k", a)));
		Assert.Equal("外观", fx.Scalar<string>("SELECT 说明 FROM 质量检验_内容主表 WHERE 检验内容编号 = @k AND 行号 = 2", ("@k", a)));
		Assert.Contains("尺寸", saved.Get("testcontent_main_downShow.aspx?strNumber=" + a).Text);
		// A second code z is added so that the delete can be shown to leave other codes in place.
		Assert.Empty(Add(OpenStd(fx.Login(), "testcontent"), ContentHeader(z), new[] { "硬度" }).Alerts);

		Delete("testcontent", "检验内容编号", a);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_检验内容 WHERE 检验内容编号 = @k", ("@k", a)));
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_内容主表 WHERE 检验内容编号 = @k", ("@k", a)));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_检验内容 WHERE 检验内容编号 = @k", ("@k", z)));
	}

	[Fact]
	public void A_content_code_twice_or_without_items_is_refused()
	{
		string a = Key("D");
		Assert.Empty(Add(OpenStd(fx.Login(), "testcontent"), ContentHeader(a), new[] { "尺寸" }).Alerts);
		// Reusing code a on a new add is refused at the header. The row count check below shows
		// that the refused add wrote no items.
		Assert.Contains("此检验内容编号已存在！", Add(OpenStd(fx.Login(), "testcontent"), ContentHeader(a), new[] { "外观" }).Alerts);
		// A single empty row counts as no items at all.
		Assert.Contains("明细列表不能为空，请输入！", Add(OpenStd(fx.Login(), "testcontent"), ContentHeader(Key("D")), new[] { "" }).Alerts);
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_内容主表 WHERE 检验内容编号 = @k", ("@k", a)));
	}

	[Fact]
	public void A_new_content_code_copies_the_items_of_one_picked_in_the_content_picker()
	{
		string a = Key("E");
		Assert.Empty(Add(OpenStd(fx.Login(), "testcontent"), ContentHeader(a), new[] { "尺寸" }, new[] { "外观" }).Alerts);
		var b = fx.Login();
		var c = OpenStd(b, "testcontent");
		var top = c.Top.Form().Toolbar("Toolbar1", "btnAdd");
		var add = top.Get("testcontent_main_topAdd.aspx");
		var f = add.Form();
		// Setting HiddenCommon to the field's name is how the page receives a double-click on that
		// box. It answers with a script that opens the content picker.
		f["HiddenCommon"] = "被拷贝检验内容编号";           // double-click on 复制检验内容
		var opened = f.Submit();
		Assert.True(opened.HasScript("testcontent_main_choose.aspx"), string.Join("\n", opened.Scripts));
		var picker = opened.Get("testcontent_main_choose.aspx");
		var list = picker.Frame("frame_main");
		int row = Jobs.RowIndex(list, "检验内容编号", a);
		Assert.True(row >= 0, list.Text);
		var lf = list.Form();
		lf["DataGridPro1_iMouseClickedRowIndex"] = row.ToString();
		lf["DataGridPro1_bCtrl"] = "false";
		lf["DataGridPro1_bShift"] = "false";
		var chosen = lf.Submit();
		// Takes the first SelectionNumber in the click's scripts. The value runs up to the next
		// quote.
		var sel = chosen.Scripts.Select(x => System.Text.RegularExpressions.Regex.Match(x, "SelectionNumber=([^\"]+)\"")).First(x => x.Success);
		var ptop = picker.Frame("frame_top");
		ptop = b.Post(new Uri(ptop.Url, "testcontent_main_choose_top.aspx?SelectionNumber=" + sel.Groups[1].Value), ptop.Form().Fields);
		Assert.True(Jobs.Returned(ptop.Form().Toolbar("Toolbar1", "btnOK")));     // 确定 hands back number and text
		// Resubmitting the add header page picks up the number the picker handed back, and it then
		// asks the grid page to load that code's items.
		var back = opened.Form().Submit();
		Assert.Equal(a, back.Form()["txtCopiedContentNumber"]);
		Assert.True(back.HasScript("testcontent_main_downAdd.aspx?SelectionContentNumber=" + a), string.Join("\n", back.Scripts));
		var down = back.Get("testcontent_main_downAdd.aspx?SelectionContentNumber=" + a);
		// Row index 1 is the second copied item, 外观, which shows that the items come over in their
		// order.
		Assert.Equal("外观", down.Form()["Name1Row1"]);
	}

	/// <summary>修改 of a content code opens the top frame on the code (as a click in the list does), 删行 of its
	/// first row, 增行, the new row typed, 保存: the new row saves without the sub-items of the row that moved up.</summary>
	[Fact]
	public void A_row_added_after_a_delete_in_the_edit_saves_no_sub_items_of_another_row()
	{
		string k = Key("F");
		// Seeds code k with two main rows, each carrying one sub-item: 长度 under main row 1 and 颜色
		// under main row 2.
		fx.Execute("INSERT INTO 质量检验_检验内容 (检验内容编号, 说明) VALUES (@k, N'来料检验内容')", ("@k", k));
		fx.Execute("INSERT INTO 质量检验_内容主表 (检验内容编号, 分类行号, 行号, 说明) VALUES (@k, 1, 1, N'尺寸'), (@k, 2, 2, N'外观')", ("@k", k));
		fx.Execute("INSERT INTO 质量检验_内容子表 (检验内容编号, 主表行号, 分类行号, 行号, 说明) VALUES (@k, 1, 1, 1, N'长度'), (@k, 2, 1, 1, N'颜色')", ("@k", k));
		var b = fx.Login();
		var c = OpenStd(b, "testcontent");
		// Posting the top frame with the code is the same as a click on its row in the list.
		var top = b.Post(new Uri(c.Top.Url, "testcontent_top.aspx?SelectionNumber=" + k), c.Top.Form().Fields);
		top = top.Form().Toolbar("Toolbar1", "btnEdit");
		var head = top.Get("testcontent_main_topEdit.aspx?strNumber=" + k);
		var down = top.Get("testcontent_main_downEdit.aspx?strNumber=" + k);
		// The toolbar answers of the edit clicks are dropped, because each click only records its
		// event for the next submit of the grid page.
		top.Form().Toolbar("ToolbarEdit", "btnEditDelRow");
		var d = down.Form();
		// The location Name0Row0 marks the first row as the one to delete.
		d["HiddenCommonLocation"] = "Name0Row0";
		down = d.Submit();
		top.Form().Toolbar("ToolbarEdit", "btnEditAddRow");
		down = down.Form().Submit();
		top.Form().Toolbar("ToolbarEdit", "btnEditSave");
		// The header submit must pass the save on to the grid page before the grid is submitted.
		Assert.True(head.Form().Submit().HasScript("testcontent_main_downEdit"));
		d = down.Form();
		// After the delete, the old second row has moved up to index 0, so the new row sits at
		// index 1.
		d["Name1Row1"] = "硬度";
		Assert.Empty(d.Submit().Alerts);
		Assert.Equal("硬度", fx.Scalar<string>("SELECT 说明 FROM 质量检验_内容主表 WHERE 检验内容编号 = @k AND 行号 = 2", ("@k", k)));
		// Only one sub-item should remain, 颜色 now under main row 1. The new row 硬度 must not pick
		// up a sub-item of the row that moved.
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_内容子表 WHERE 检验内容编号 = @k", ("@k", k)));
		Assert.Equal("颜色", fx.Scalar<string>("SELECT 说明 FROM 质量检验_内容子表 WHERE 检验内容编号 = @k AND 主表行号 = 1", ("@k", k)));
	}

	/// <summary>A level of its own (质量检验_检验水平 has no page served: src/Standard belongs to no issue yet).</summary>
	string Level()
	{
		// The level number is unique per test, so the AQL duplicate checks only see this test's
		// standards.
		string l = Key("L");
		fx.Execute("INSERT INTO 质量检验_检验水平 (检验水平编号, 说明) VALUES (@l, N'一般检验水平II')", ("@l", l));
		return l;
	}

	static Action<Form> StandardHeader(string level, string aql) => t => { t["txtTestLevelNumber"] = level; t["txtACQualityLevel"] = aql; };

	[Fact]
	public void Sampling_standards_are_added_with_their_lot_ranges_and_deleted_from_the_menu()
	{
		string l = Level();
		var saved = Add(OpenStd(fx.Login(), "teststandard"), StandardHeader(l, "0.65"),
			new[] { "2", "8", "2", "0", "1" }, new[] { "9", "15", "3", "0", "1" });
		Assert.Empty(saved.Alerts);
		Assert.Empty(Add(OpenStd(fx.Login(), "teststandard"), StandardHeader(l, "1.5"), new[] { "2", "8", "2", "0", "1" }).Alerts);
		int r1 = fx.Scalar<int>("SELECT 行号 FROM 质量检验_抽样主表 WHERE 检验水平编号 = @l AND 合格质量水平 = '0.65'", ("@l", l));
		int r2 = fx.Scalar<int>("SELECT 行号 FROM 质量检验_抽样主表 WHERE 检验水平编号 = @l AND 合格质量水平 = '1.5'", ("@l", l));
		// Header rows of one level are numbered in sequence, so the second standard gets the next
		// row number.
		Assert.Equal(r1 + 1, r2);
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_抽样子表 WHERE 检验水平编号 = @l AND 主表行号 = @r", ("@l", l), ("@r", r1)));
		Assert.Equal(15.0, fx.Scalar<double>("SELECT 截止数量 FROM 质量检验_抽样子表 WHERE 检验水平编号 = @l AND 主表行号 = @r AND 行号 = 2", ("@l", l), ("@r", r1)));

		// AQL 0.65 alone need not be unique in the list, so the row is matched on both AQL and
		// level.
		Delete("teststandard", "AQL", "0.65", "检验水平编号", l);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_抽样主表 WHERE 检验水平编号 = @l AND 合格质量水平 = '0.65'", ("@l", l)));
		// The lot rows of the deleted header go with it, while those of the 1.5 standard stay.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_抽样子表 WHERE 主表行号 = @r", ("@r", r1)));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_抽样子表 WHERE 主表行号 = @r", ("@r", r2)));
	}

	[Fact]
	public void A_standard_of_an_unknown_level_or_with_crossed_ranges_is_refused()
	{
		string l = Level();
		Assert.Contains("无此检验水平编号！", Add(OpenStd(fx.Login(), "teststandard"), StandardHeader(Key("X"), "0.65"), new[] { "2", "8", "2", "0", "1" }).Alerts);
		// A start above its end is refused.
		Assert.Contains("输入数据范围出错！", Add(OpenStd(fx.Login(), "teststandard"), StandardHeader(l, "0.65"), new[] { "9", "8", "2", "0", "1" }).Alerts);
		// A second range starting at 5 overlaps the first range of 2 to 8, so it is refused as
		// well.
		Assert.Contains("输入数据范围出错！", Add(OpenStd(fx.Login(), "teststandard"), StandardHeader(l, "0.65"), new[] { "2", "8", "2", "0", "1" }, new[] { "5", "15", "3", "0", "1" }).Alerts);
		var typed = OpenStd(fx.Login(), "teststandard");
		// A non-numeric end lot is cleared while the row is typed. That leaves no complete row,
		// and the save is then refused.
		var bad = Add(typed, StandardHeader(l, "0.65"), new[] { "2", "八", "2", "0", "1" });
		Assert.Contains("输入数据格式错误，已被清空！", typed.Typed);
		Assert.Contains("至少应输入一行完整的明细后才可保存！", bad.Alerts);
		// None of the refused adds wrote a header for this level.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_抽样主表 WHERE 检验水平编号 = @l", ("@l", l)));
	}

	/// <summary>修改 of the standard of <paramref name="level"/> and header row <paramref name="row"/> to the AQL
	/// typed, 保存: the answer of the header page when it refuses, else of the grid page.</summary>
	Page EditStandard(string level, int row, string aql)
	{
		var b = fx.Login();
		var c = OpenStd(b, "teststandard");
		// The selection number joins the level and header row with the ① separator and is
		// URL-escaped for the query string.
		string sel = Uri.EscapeDataString(level + "①" + row);
		var top = b.Post(new Uri(c.Top.Url, "teststandard_top.aspx?SelectionNumber=" + sel), c.Top.Form().Fields);
		top = top.Form().Toolbar("Toolbar1", "btnEdit");
		var head = top.Get("teststandard_main_topEdit.aspx?strNumber=" + sel);
		var down = top.Get("teststandard_main_downEdit.aspx?strNumber=" + sel);
		top.Form().Toolbar("ToolbarEdit", "btnEditSave");
		var t = head.Form();
		t["txtACQualityLevel"] = aql;
		var answer = t.Submit();
		// A refused header is returned as it is. Otherwise the grid page is submitted to finish
		// the save.
		return answer.HasScript("teststandard_main_downEdit") ? down.Form().Submit() : answer;
	}

	[Fact]
	public void A_level_and_AQL_that_a_standard_has_are_refused_for_a_new_standard_and_for_another_one()
	{
		string l = Level();
		Assert.Empty(Add(OpenStd(fx.Login(), "teststandard"), StandardHeader(l, "0.65"), new[] { "2", "8", "2", "0", "1" }).Alerts);
		Assert.Empty(Add(OpenStd(fx.Login(), "teststandard"), StandardHeader(l, "1.5"), new[] { "2", "8", "2", "0", "1" }).Alerts);
		// Level and AQL are checked together, so new lot ranges do not save a repeated pair.
		Assert.Contains("资料重复，请重新输入！", Add(OpenStd(fx.Login(), "teststandard"), StandardHeader(l, "0.65"), new[] { "9", "15", "3", "0", "1" }).Alerts);
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_抽样主表 WHERE 检验水平编号 = @l AND 合格质量水平 = '0.65'", ("@l", l)));

		int r = fx.Scalar<int>("SELECT 行号 FROM 质量检验_抽样主表 WHERE 检验水平编号 = @l AND 合格质量水平 = '1.5'", ("@l", l));
		// Changing the 1.5 standard to 0.65 collides with the other standard and is refused.
		Assert.Contains("资料重复，请重新输入！", EditStandard(l, r, "0.65").Alerts);
		// Saving a standard with its own unchanged pair is not treated as a duplicate.
		Assert.Empty(EditStandard(l, r, "1.5").Alerts);      // its own level and AQL
		Assert.Equal("1.5", fx.Scalar<string>("SELECT 合格质量水平 FROM 质量检验_抽样主表 WHERE 行号 = @r", ("@r", r)));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_抽样子表 WHERE 主表行号 = @r", ("@r", r)));
	}

	/// <summary>A day picked in the date picker for another page that was not posted leaves Session["Date"]:
	/// 生成检验单号 still opens, and a double-click on its date box still opens the picker.</summary>
	[Fact]
	public void The_inspection_number_form_opens_with_a_day_left_by_the_date_picker()
	{
		var b = fx.Login();
		var cal = b.Get("BaseInfo/CorporationInfo/calendardate_dialog.aspx").Frame("frame_dialog");
		// The Calendar postback argument is a day count from the base day that the code subtracts.
		// The dialog returns with that day kept in session.
		Assert.True(Jobs.Returned(cal.Form().PostBack("Calendar1", (new DateTime(2026, 3, 7) - new DateTime(2000, 1, 1)).Days.ToString())));
		var main = Jobs.OpenEntry(b, "检验作业", "QualityTestSystem/GoodsTestExercise/MakeTestOdd.aspx").Frame("main");
		Assert.Equal(200, main.Status);
		var f = main.Form();
		// Simulates a double-click on the start receipt date box. The answer must again open the
		// date dialog.
		f["HiddenCommon"] = "起始收料日期";
		Assert.True(f.Submit().HasScript("calendardate_dialog.aspx"));
	}

	/// <summary>A material of its own, in a class of its own, that the quality pickers list (购制 P, 库存 R, MPS).</summary>
	string Material(string cls = null)
	{
		string m = Key("QM");
		// The 'R' stock, 'P' make-or-buy and MPS plan values are the ones the comment says the
		// quality pickers list. The class is empty unless one is given.
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制, 物料分类) VALUES (@m, N'钢板', N'2mm', 'R', 'P', @c)", ("@m", m), ("@c", cls ?? ""));
		fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 计划方法, 使用状态) VALUES (@m, 'MPS', 1)", ("@m", m));
		fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 物料单位, 安全库存, 现有数量) VALUES (@m, N'张', 0, 0)", ("@m", m));
		return m;
	}

	string Supplier()
	{
		// Cut to eight characters for the supplier number column. State '1' is what the supplier
		// picker lists.
		string v = Key("V").Substring(0, 8);
		fx.Execute("INSERT INTO 基础信息_供应商档案 (供应商编号, 供应商名称, 供应商简称, 状态) VALUES (@v, N'华东钢铁', N'华东', '1')", ("@v", v));
		return v;
	}

	[Fact]
	public void Material_inspection_items_are_set_from_the_query_and_a_wrong_level_is_refused()
	{
		string l = Level(), m = Material(), c = Key("C");
		fx.Execute("INSERT INTO 质量检验_检验内容 (检验内容编号, 说明) VALUES (@c, N'外观')", ("@c", c));
		var b = fx.Login();
		var e = Jobs.OpenEntry(b, "质量标准", Std_ + "materielcontent.aspx");
		Page top = e.Frame("frame_top"), left = e.Frame("frame_left");

		// 查询: the range dialog hands the condition to the list on the left
		var opened = top.Form().Toolbar("Toolbar1", "btnQuery");
		Assert.True(opened.HasScript("materielcontent_QueryWindow.aspx"), string.Join("\n", opened.Scripts));
		var q = opened.Get("materielcontent_QueryWindow.aspx").Frame("main");
		var qf = q.Form();
		qf["txtStartManufacturer"] = m;
		qf["txtEndManufacturer"] = m;
		Assert.True(Jobs.Returned(qf.Toolbar("Toolbar1", "btnOK")));
		left = left.Form().Submit();
		int row = Jobs.RowIndex(left, "物料编号", m);
		// The query range holds a single material, so its row must be the first.
		Assert.Equal(0, row);
		var lf = left.Form();
		lf["DataGridPro1_iMouseClickedRowIndex"] = "0";
		lf["DataGridPro1_bCtrl"] = "false";
		lf["DataGridPro1_bShift"] = "false";
		var picked = lf.Submit();
		Assert.True(picked.HasScript("materielcontent_top.aspx?SelectionNumber=" + m), string.Join("\n", picked.Scripts));
		top = b.Post(new Uri(top.Url, "materielcontent_top.aspx?SelectionNumber=" + m), top.Form().Fields);

		// 修改, the level, content and AQL typed, 保存
		var edit = top.Form().Toolbar("Toolbar1", "btnEdit");
		Assert.True(edit.HasScript("materielcontent_mainEdit.aspx?strNumber=" + m), string.Join("\n", edit.Scripts));
		var main = edit.Get("materielcontent_mainEdit.aspx?strNumber=" + m);
		Assert.Equal(m, main.Form()["txtmaterielNumber"]);
		// Clicks 保存 in the edit toolbar, then submits the main form with the level, content, AQL
		// and the 检验 box ticked.
		Page Save(string level)
		{
			edit.Form().Toolbar("ToolbarEdit", "btnEditSave");
			var f = main.Form();
			f["txtStandardNumber"] = level;
			f["txtContentNumber"] = c;
			f["txtACQualityLevel"] = "0.65";
			f.Check("IsTest");
			return f.Submit();
		}
		Assert.Contains("无此检验水平编号，请重新输入！", Save(Key("X")).Alerts);
		// The refused save wrote no 物料检验 row.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_物料检验 WHERE 物料编号 = @m", ("@m", m)));
		Assert.Empty(Save(l).Alerts);
		// The ticked IsTest box is stored as 'Y'.
		Assert.Equal("Y", fx.Scalar<string>("SELECT 是否检验 FROM 质量检验_物料检验 WHERE 物料编号 = @m AND 检验水平编号 = @l AND 检验内容编号 = @c AND 合格质量水平 = '0.65'", ("@m", m), ("@l", l), ("@c", c)));
	}

	[Fact]
	public void Supplier_rules_are_added_through_the_supplier_picker_and_unknown_suppliers_are_refused()
	{
		string v = Supplier(), m = Material();
		var b = fx.Login();
		var e = Jobs.OpenEntry(b, "质量标准", Std_ + "manufacturer.aspx");
		var top = e.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(top.HasScript("manufacturer_mainAdd.aspx"), string.Join("\n", top.Scripts));
		var main = top.Get("manufacturer_mainAdd.aspx");

		// an unknown supplier typed in the cell is refused when the cell is left
		var f = main.Form();
		// Column 1 sets the kind to 供应商 and column 2 holds the supplier number.
		f["Name0Row1"] = "供应商";
		f["Name0Row2"] = "NOSUCH";
		// Posting with HiddenCommonLocation on the cell is how the page learns that the cell was
		// left, and that triggers the existence check for the supplier.
		f["HiddenCommonLocation"] = "Name0Row2";
		Assert.Contains("第1行输入的供应商编号不存在，请重新输入！", f.Submit().Alerts);

		// a double-click on the cell opens the supplier picker; the row picked comes back into the cell
		f = main.Form();
		f["Name0Row1"] = "供应商";
		// HiddenCommon naming the cell stands for a double-click on it, which opens the supplier
		// picker.
		f["HiddenCommon"] = "Name0Row2";
		var opened = f.Submit();
		Assert.True(opened.HasScript("manufacturer_QueryWindow_ven_choose.aspx"), string.Join("\n", opened.Scripts));
		var picker = opened.Get("manufacturer_QueryWindow_ven_choose.aspx");
		var list = picker.Frame("frame_main");
		int row = Jobs.RowIndex(list, "供应商编号", v);
		Assert.True(row >= 0, list.Text);
		var lf = list.Form();
		lf["DataGridPro1_iMouseClickedRowIndex"] = row.ToString();
		lf["DataGridPro1_bCtrl"] = "false";
		lf["DataGridPro1_bShift"] = "false";
		var chosen = lf.Submit();
		var ptop = picker.Frame("frame_top");
		var sel = chosen.Scripts.Select(x => System.Text.RegularExpressions.Regex.Match(x, "SelectionNumber=([^\"]+)\"")).First(x => x.Success);
		ptop = b.Post(new Uri(ptop.Url, "manufacturer_QueryWindow_ven_choose_top.aspx?SelectionNumber=" + sel.Groups[1].Value), ptop.Form().Fields);
		Assert.True(Jobs.Returned(ptop.Form().Toolbar("Toolbar1", "btnOK")));
		// Resubmitting the add grid takes the supplier the picker stored and puts it into the
		// cell.
		main = opened.Form().Submit();
		Assert.Equal(v, main.Form()["Name0Row2"]);

		// the material, 应检, 保存
		f = main.Form();
		// Column 3 is the material and column 5 the 应检 choice, which is saved as 检验状态 'Y'.
		f["Name0Row3"] = m;
		f["Name0Row5"] = "应检";
		main = f.Submit();
		top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		var saved = main.Form().Submit();
		Assert.Empty(saved.Alerts);
		Assert.True(saved.HasScript("manufacturer_mainShow.aspx"), string.Join("\n", saved.Scripts));
		Assert.Equal("Y", fx.Scalar<string>("SELECT 检验状态 FROM 质量检验_厂商检验 WHERE 厂商类别 = 'V' AND 厂商编号 = @v AND 物料编号 = @m", ("@v", v), ("@m", m)));
	}

	/// <summary>A supplier picked for a page that did not take it back (Session["manufacturer"] left over) does not
	/// break 厂商检验: the add grid keeps its typed row on a postback and its picker opens, and so does the query
	/// window's.</summary>
	[Fact]
	public void A_supplier_left_by_another_picker_does_not_break_the_supplier_rules()
	{
		string v = Supplier();
		var b = fx.Login();
		void Leave()
		{
			// Picks and confirms a supplier in a picker opened straight from the standard folder.
			// This leaves the choice in session without any page taking it back.
			var picker = b.Get(Std_ + "manufacturer_QueryWindow_ven_choose.aspx");
			var lf = picker.Frame("frame_main").Form();
			lf["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(picker.Frame("frame_main"), "供应商编号", v).ToString();
			lf["DataGridPro1_bCtrl"] = lf["DataGridPro1_bShift"] = "false";
			var sel = lf.Submit().Scripts.Select(x => System.Text.RegularExpressions.Regex.Match(x, "SelectionNumber=([^\"]+)\"")).First(x => x.Success);
			var ptop = b.Post(new Uri(picker.Frame("frame_top").Url, "manufacturer_QueryWindow_ven_choose_top.aspx?SelectionNumber=" + sel.Groups[1].Value), picker.Frame("frame_top").Form().Fields);
			Assert.True(Jobs.Returned(ptop.Form().Toolbar("Toolbar1", "btnOK")));
		}
		var e = Jobs.OpenEntry(b, "质量标准", Std_ + "manufacturer.aspx");
		var main = e.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd").Get("manufacturer_mainAdd.aspx");
		Leave();
		var f = main.Form();
		f["Name0Row1"] = "供应商";
		f["Name0Row2"] = v;
		// After the leftover pick the typed row must survive a postback unchanged, and the page
		// must still answer with status 200.
		main = f.Submit();
		Assert.Equal(200, main.Status);
		Assert.Equal(v, main.Form()["Name0Row2"]);
		f = main.Form();
		f["HiddenCommon"] = "Name0Row2";
		Assert.True(f.Submit().HasScript("manufacturer_QueryWindow_ven_choose.aspx"));

		Leave();
		// The same leftover must not stop the query window's 起始厂商 box from opening the picker.
		f = e.Get("manufacturer_QueryWindow.aspx").Frame("main").Form();
		f["HiddenCommon"] = "起始厂商";
		Assert.True(f.Submit().HasScript("manufacturer_QueryWindow_ven_choose.aspx"));
	}

	/// <summary>
	/// Returns group 1 of the first match across all scripts of the page. If nothing matches, it
	/// fails and shows the pattern and the scripts.
	/// </summary>
	static string Script(Page p, string pattern)
	{
		var m = System.Text.RegularExpressions.Regex.Match(string.Join("\n", p.Scripts), pattern);
		Assert.True(m.Success, pattern + " not in\n" + string.Join("\n", p.Scripts));
		return m.Groups[1].Value;
	}

	/// <summary>A scrap in 生产检验单录入, posted on saving (批次更新 'Y'), and one confirmed by 生产检验确认 lower the
	/// stock that 库存状况查询 shows by item (物料档案_数量档案) and by warehouse (仓储库存_平均成本) as well as the lot row.</summary>
	[Fact]
	public void A_production_scrap_lowers_the_stock_status_by_item_and_by_warehouse()
	{
		// The item starts with 10 in stock in each of three places: the lot row, the item total
		// and the warehouse total.
		string item = Key("QS"), w = Key("W"), no = Key("P");
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称, 负责人) VALUES (@w, N'检验库', N'001')", ("@w", w));
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 库存, 购制, 缺省仓库) VALUES (@m, N'报废件', 'S', 'M', @w)", ("@m", item), ("@w", w));
		fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 库存单位, 现有数量) VALUES (@m, N'PCS', 10)", ("@m", item));
		fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 使用状态) VALUES (@m, 1)", ("@m", item));
		fx.Execute("INSERT INTO 仓储库存_平均成本 (仓库编号, 物料编号, 现有量) VALUES (@w, @m, 10)", ("@m", item), ("@w", w));
		fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 批次编号, 现有数量) VALUES (@m, @w, N'**********', 10)", ("@m", item), ("@w", w));
		// Reads lot row, item total and warehouse total, in that order, to compare against the
		// expected arrays.
		double[] Stock() => new[] {
			fx.Scalar<double>("SELECT 现有数量 FROM 仓储库存_物料数量 WHERE 物料编号 = @m", ("@m", item)),
			fx.Scalar<double>("SELECT 现有数量 FROM 物料档案_数量档案 WHERE 物料编号 = @m", ("@m", item)),
			fx.Scalar<double>("SELECT 现有量 FROM 仓储库存_平均成本 WHERE 物料编号 = @m", ("@m", item)) };

		var b = fx.Login();
		var top = Jobs.OpenEntry(b, "检验作业", "Quality/Productiontask/create.aspx").Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		// The add pages are read from the script that sets frame_main_top and frame_main_down,
		// rather than from fixed names.
		var head = top.Get(Script(top, "frame_main_top\"\\].location=\"([^\"]*)\""));
		var lines = top.Get(Script(top, "frame_main_down\"\\].location=\"([^\"]*)\""));
		// Types the item in column 1 and then the quantity 2 in column 6. Each one is posted as a
		// left cell, so the grid can look up the item before taking the quantity.
		foreach (var (cell, value) in new[] { ("Name0Row1", item), ("Name0Row6", "2") })
		{
			var f = lines.Form();
			f[cell] = value; f["HiddenCommonLocation"] = cell; f["HiddenCommon"] = "";
			lines = f.Submit();
		}
		top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		Assert.True(head.Form().Submit().HasScript("create_main_downAdd"));
		Assert.Empty(lines.Form().Submit().Alerts);
		// Saving the scrap of 2 posts it at once: 10 - 2 = 8 in each of the three places.
		Assert.Equal(new[] { 8.0, 8.0, 8.0 }, Stock());

		// A second scrap of 2 is seeded directly in the OP state and dated inside the confirm
		// range.
		fx.Execute("INSERT INTO 仓储库存_业务主表 (业务编号, 单据编号, 单据日期, 状态) VALUES ('OBS', @n, '2026-04-01', 'OP')", ("@n", no));
		fx.Execute("INSERT INTO 仓储库存_业务子表 (业务编号, 单据编号, 行号, 物料编号, 调入仓库, 批次编号, 数量) VALUES ('OBS', @n, 1, @m, @w, N'**********', 2)", ("@n", no), ("@m", item), ("@w", w));
		var c = Jobs.OpenEntry(b, "检验作业", "Quality/Productiontask/confirm.aspx").Frame("main").Form();
		c["txtStartOddNumber"] = no; c["txtEndOddNumber"] = no; c["txtEndDate"] = "2026/12/31";
		// The confirm run over this one number lowers each total again, 8 - 2 = 6.
		Assert.Contains("处理成功！", c.Toolbar("Toolbar1", "btnOK").Alerts);
		Assert.Equal(new[] { 6.0, 6.0, 6.0 }, Stock());
	}

	/// <summary>筛选 on either of two numbers keeps to the list: 生产检验单录入's scraps (a backflushed one is not listed)
	/// and the supplier picker's suppliers (one without a state is not listed).</summary>
	[Fact]
	public void Filters_on_either_of_two_numbers_keep_to_the_scrap_list_and_the_supplier_picker()
	{
		string p = Key("P"), back = Key("P"), v = Supplier(), none = Key("V").Substring(0, 8);
		// Both scraps share one material and differ in 反冲类型 alone: N for p and B for the
		// backflushed one.
		foreach (var (no, kind) in new[] { (p, "N"), (back, "B") })
		{
			fx.Execute("INSERT INTO 仓储库存_业务主表 (业务编号, 单据编号, 单据日期, 状态, 有无订单, 反冲类型) VALUES ('OBS', @n, '2026-04-01', 'OP', 'R', @k)", ("@n", no), ("@k", kind));
			fx.Execute("INSERT INTO 仓储库存_业务子表 (业务编号, 单据编号, 行号, 物料编号, 数量) VALUES ('OBS', @n, 1, N'QX', 1)", ("@n", no));
		}
		// This supplier is inserted without a 状态 value, unlike those from Supplier().
		fx.Execute("INSERT INTO 基础信息_供应商档案 (供应商编号, 供应商名称, 供应商简称) VALUES (@v, N'华北钢铁', N'华北')", ("@v", none));
		var b = fx.Login();
		// Opens the toolbar filter dialog, enters field = a or (或者) field = c, then resubmits the
		// list and reads its grid rows as cell arrays.
		IReadOnlyList<string[]> Filter(Page top, string dialog, Page list, string field, string a, string c)
		{
			var r = top.Form().Toolbar("Toolbar1", "btnFilter");
			Assert.True(r.HasScript(dialog), string.Join("\n", r.Scripts));
			Jobs.FilterIn(r.Get(dialog).Frame("main"), (null, field, "=", a), ("或者", field, "=", c));
			return list.Form().Submit().Table("DataGridPro1_theDataGrid");
		}

		var e = Jobs.OpenEntry(b, "检验作业", "Quality/Productiontask/create.aspx");
		var rows = Filter(e.Frame("frame_top"), "create_filter_dialog.aspx", e.Frame("frame_left"), "报废单号", p, back);
		// Both numbers match the filter, but the list still leaves out the backflushed scrap.
		Assert.Contains(rows, r => r.Contains(p));
		Assert.DoesNotContain(rows, r => r.Contains(back));

		var f = Jobs.OpenEntry(b, "质量标准", Std_ + "manufacturer.aspx").Get("manufacturer_QueryWindow.aspx").Frame("main").Form();
		f["HiddenCommon"] = "起始厂商";
		var picker = f.Submit().Get("manufacturer_QueryWindow_ven_choose.aspx");
		rows = Filter(picker.Frame("frame_top"), "manufacturer_QueryWindow_ven_choose_Filter_dialog.aspx", picker.Frame("frame_main"), "供应商编号", v, none);
		// The supplier without a state stays out of the picker even when the filter names it.
		Assert.Contains(rows, r => r.Contains(v));
		Assert.DoesNotContain(rows, r => r.Contains(none));
	}

	[Fact]
	public void The_report_pickers_hand_back_a_material_a_supplier_and_an_inspection()
	{
		// a class of the second level (rule 222) under QA
		string cls = "QA" + Key("").Substring(0, 2), m = Material(cls), v = Supplier(), no = Key("Q");
		fx.Execute("INSERT INTO 物料档案_物料分类 (分类编号, 分类名称) SELECT 'QA', N'质检物料' WHERE NOT EXISTS (SELECT * FROM 物料档案_物料分类 WHERE 分类编号 = 'QA')");
		fx.Execute("INSERT INTO 物料档案_物料分类 (分类编号, 分类名称) VALUES (@c, N'钢材')", ("@c", cls));
		fx.Execute("INSERT INTO 质量检验_检验主表 (检验单号, 行号, 厂商类别, 厂商编号, 物料编号, 检验日期, 状态, 判定结果) VALUES (@n, 3, 'V', @v, @m, '2026-06-01', N'CL', N'OK')", ("@n", no), ("@v", v), ("@m", m));
		var form = Form("printcollect.aspx");
		// Names the box in Hidden1 and submits. The answer's JSU.dialog script names the picker,
		// and form is moved to that answer so later posts carry its state.
		Page Open(string box, string dialog)
		{
			var f = form.Form();
			f["Hidden1"] = box;
			var opened = f.Submit();
			Assert.True(opened.HasScript("JSU.dialog(\"" + dialog), string.Join("\n", opened.Scripts));
			form = opened;
			return opened.Get(dialog);
		}
		// A plain single click on the row that holds key under header, as in the other pickers.
		static Page Click(Page list, string header, string key)
		{
			int row = Jobs.RowIndex(list, header, key);
			Assert.True(row >= 0, key + " not in\n" + list.Text);
			var lf = list.Form();
			lf["DataGridPro1_iMouseClickedRowIndex"] = row.ToString();
			lf["DataGridPro1_bCtrl"] = "false";
			lf["DataGridPro1_bShift"] = "false";
			return lf.Submit();
		}

		// 物料: the class tree, then a double-click on the material
		var mp = Open("txtEndPart", "../../PlanManage/MpsParameter/materpublic.aspx");
		// frame03 is captured before the tree click because the click only writes the class for
		// the grid. The grid frame itself is then submitted.
		var grid = mp.Frame("frame03");                  // loaded with the dialog, before the tree is clicked
		var tree = mp.Frame("frame02");
		// The tree node is found by its nodeid, the class code, and the TreeView field carries the
		// node's index attribute.
		var node = tree.Document.QuerySelector("div.iewc-tn[nodeid='" + cls + "']");
		Assert.True(node != null, tree.Text);
		var tf = tree.Form();
		tf["TreeView"] = node.GetAttribute("index");
		var sel = tf.Submit();                           // the class goes to the grid frame, which is submitted
		Assert.True(sel.HasScript("materpublic03"), string.Join("\n", sel.Scripts));
		grid = grid.Form().Submit();
		Assert.Contains(m, grid.Text);
		Click(grid, "物料编号", m);
		Assert.True(Jobs.Returned(mp.Frame("frame01").Form().Toolbar("Toolbar1", "btnOk")));
		// Resubmitting the report form takes the picked material into the end part box.
		form = form.Form().Submit();
		Assert.Equal(m, form.Form()["txtEndPart"]);

		// 厂商
		var sp = Open("txtEndVendor", "supply.aspx").Frame("frame_dialog");
		Click(sp, "供应商编号", v);
		Assert.True(Jobs.Returned(sp.Form().Toolbar("Toolbar1", "btnConfirm")));
		form = form.Form().Submit();
		Assert.Equal(v, form.Form()["txtEndVendor"]);

		// 检验单: number and line
		var vs = Open("txtEndIqcno", "vensub.aspx?ven=V").Frame("frame_dialog");
		Click(vs, "检验单号", no);
		Assert.True(Jobs.Returned(vs.Form().Toolbar("Toolbar1", "btnConfirm")));
		form = form.Form().Submit();
		Assert.Equal(no, form.Form()["txtEndIqcno"]);
		// The line picked comes back in txtEndSeq as well, 3 from the seeded row.
		Assert.Equal("3", form.Form()["txtEndSeq"]);
	}
}
