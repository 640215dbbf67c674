/*
 * Drives the 检验作业 pages. Tests seed receipts, items, inspection rows and stock straight into the
 * database, press a page's 确定 or toolbar buttons, then read back the documents, quantities and
 * statuses the server wrote. The helpers form a pipeline: Inspected and Receipt seed, MakeTests
 * turns receipts into inspections, Judge enters results, the inventory and subcontract pages turn
 * judged inspections into acceptance and return documents, and Confirm posts those to stock.
 * Pickers and multi-frame pages are played by hand: HiddenCommon names the double-clicked field,
 * and frame actions set by script are found by regex and posted as the browser would post them.
 * Tests that change shared control tables restore them in finally.
 */
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// 质量管理 / 检验作业: 生成检验单号 (receipt lines needing inspection become inspection lines, QT_CreateTestNumber),
/// 进货/委外检验任务生成 (judged inspections become acceptance and return documents, QT_QuaPurInventory),
/// 生产检验确认 (QT_confirm takes the scrap of open production inspection documents off the stock) and
/// 检验水平维护. Receipts are seeded here (the receipt entry pages belong to the inventory module).
/// </summary>
[Collection("brametra")]
public class InspectionTests
{
	readonly BrametraFixture fx;
	public InspectionTests(BrametraFixture fx) { this.fx = fx; }

	// 9 characters: the procedures take document numbers as char(9)
	static string Key(string p) => p + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();

	/// <summary>
	/// Opens an entry of the 检验作业 group, logging in anew when no browser is given, and returns its
	/// main frame, which holds the fields of these single-form jobs.
	/// </summary>
	Page Form(string entry, Browser b = null) => Jobs.OpenEntry(b ?? fx.Login(), "检验作业", entry).Frame("main");

	/// <summary>
	/// Fills the form and presses Toolbar1's btnOK; callers look in the returned page's alerts for
	/// 处理成功！ or a refusal text.
	/// </summary>
	static Page Ok(Page form, Action<Form> fill)
	{
		var f = form.Form();
		fill(f);
		return f.Toolbar("Toolbar1", "btnOK");
	}

	void Receipt(string code, string no, string item, params double[] lines)
	{
		fx.Execute("INSERT INTO 仓储库存_调整主表 (业务编号, 单据编号, 验收日期, 业务单位, 状态) VALUES (@c, @n, '2026-03-02', N'VQ1', N'OP')", ("@c", code), ("@n", no));
		for (int i = 0; i < lines.Length; i++)
			fx.Execute("INSERT INTO 仓储库存_调整子表 (业务编号, 单据编号, 行号, 物料编号, 数量, 调入仓库, 是否检验) VALUES (@c, @n, @l, @m, @q, N'W1', 'Y')",
				("@c", code), ("@n", no), ("@l", i + 1), ("@m", item), ("@q", lines[i]));
	}

	/// <summary>An item to inspect (是否检验 Y) with two inspection contents, 外观 and 尺寸.</summary>
	string Inspected(string item)
	{
		string content = Key("C");
		// The item points at a content number whose two rows are 外观 in category row 1 and 尺寸 in
		// row 2; a generated line gets one result row per content.
		fx.Execute("INSERT INTO 质量检验_物料检验 (物料编号, 是否检验, 检验内容编号) VALUES (@m, 'Y', @c)", ("@m", item), ("@c", content));
		fx.Execute("INSERT INTO 质量检验_内容主表 (检验内容编号, 分类行号, 行号, 说明) VALUES (@c, 1, 1, N'外观'), (@c, 2, 2, N'尺寸')", ("@c", content));
		return item;
	}

	/// <summary>生成检验单号 from the menu over the receipts <paramref name="start"/> to <paramref name="end"/>
	/// (外协收料 when <paramref name="subcontract"/>).</summary>
	void MakeTests(Browser b, string start, string end, bool subcontract = false) =>
		Assert.Contains("处理成功！", Ok(Form("QualityTestSystem/GoodsTestExercise/MakeTestOdd.aspx", b), f =>
		{
			// The second value of the radio list selects subcontract receipts.
			if (subcontract) f.Check("RadioButtonList1", true, "1");
			f["txtStartOddnumber"] = start; f["txtEndOddnumber"] = end; f["txtRownumber2"] = "9"; f["txtEndDate"] = "2099/12/31";
		}).Alerts);

	/// <summary>A receipt <paramref name="no"/> (business <paramref name="code"/>) of an item with two inspection
	/// contents (外观, 尺寸), made an inspection by 生成检验单号 from the menu.</summary>
	string Generated(Browser b, string code, string no, params double[] lines)
	{
		// A fresh item with its own two contents for every call, so result rows of different tests
		// never share a content.
		string item = Inspected(Key("QG"));
		Receipt(code, no, item, lines);
		// A receipt under business code 7301 is generated with the subcontract option.
		MakeTests(b, no, no, code == "7301");
		return item;
	}

	[Fact]
	public void Test_numbers_come_from_the_receipt_lines_needing_inspection_with_the_items_contents()
	{
		string no = Key("T"), item = Key("QI"), content = Key("C");
		fx.Execute("INSERT INTO 质量检验_物料检验 (物料编号, 是否检验, 检验内容编号) VALUES (@m, 'Y', @c)", ("@m", item), ("@c", content));
		fx.Execute("INSERT INTO 质量检验_内容主表 (检验内容编号, 分类行号, 行号, 说明) VALUES (@c, 1, 1, N'外观'), (@c, 2, 2, N'尺寸')", ("@c", content));
		Receipt("6101", no, item, 10, 20);

		var form = Form("QualityTestSystem/GoodsTestExercise/MakeTestOdd.aspx");
		// The same range is run three times: once to generate, once to show that processed lines
		// are not taken again, and once without its end line.
		void Range(Form f)
		{
			f["txtStartOddnumber"] = no; f["txtRownumber1"] = "1";
			f["txtEndOddnumber"] = no; f["txtRownumber2"] = "9";
			f["txtEndDate"] = "2026/12/31";
		}
		Assert.Contains("处理成功！", Ok(form, Range).Alerts);
		var rows = fx.Query("SELECT 行号, 厂商类别, 状态, 应检数量, 厂商编号 FROM 质量检验_检验主表 WHERE 检验单号 = @n ORDER BY 行号", ("@n", no));
		// Two receipt lines become two inspection lines of vendor kind V.
		Assert.Equal(2, rows.Rows.Count);
		Assert.Equal("V", rows.Rows[0]["厂商类别"]);
		// ready for 检验结果录入 and 进货检验任务生成 (状态 2), dated by the day (检验资料修改 finds its lines by the date's text)
		Assert.Equal("2", rows.Rows[0]["状态"]);
		Assert.Equal(TimeSpan.Zero, fx.Scalar<DateTime>("SELECT 检验日期 FROM 质量检验_检验主表 WHERE 检验单号 = @n AND 行号 = 1", ("@n", no)).TimeOfDay);
		Assert.Equal(20.0, rows.Rows[1]["应检数量"]);
		// Two lines times two contents make 4 result rows.
		Assert.Equal(4, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_检验子表 WHERE 检验单号 = @n AND 检验内容 IN (N'外观', N'尺寸')", ("@n", no)));

		// done lines are not taken again; a missing end line number is caught before the procedure
		Assert.Contains("无处理资料！", Ok(form, Range).Alerts);
		// Clearing txtRownumber2 must stop the run with some other alert.
		Assert.DoesNotContain("处理成功！", Ok(form, f => { Range(f); f["txtRownumber2"] = ""; }).Alerts);
	}

	/// <summary>A picker opened by a double-click on <paramref name="field"/>: the grid row whose
	/// <paramref name="header"/> is <paramref name="key"/> is clicked (the grid hands it to the top frame's
	/// action), 确定 keeps it, and the opener's resubmit takes it into its fields.</summary>
	static Page Pick(Page form, string field, string picker, string header, string key, Action<Form> fill = null)
	{
		var f = form.Form();
		fill?.Invoke(f);
		// HiddenCommon names the double-clicked field; submitting the opener makes it script the
		// picker open.
		f["HiddenCommon"] = field;
		var opener = f.Submit();
		Assert.True(opener.HasScript(picker), field + " did not open " + picker);
		var dialog = opener.Get(picker);
		// The picker is a frameset, with its grid in frame_main and its toolbar in frame_top.
		Page top = dialog.Frame("frame_top"), main = dialog.Frame("frame_main");
		int index = Jobs.RowIndex(main, header, key);
		Assert.True(index >= 0, "no " + key + " in\n" + main.Text);
		var g = main.Form();
		// A plain click on the row found under header, with no Ctrl or Shift.
		g["DataGridPro1_iMouseClickedRowIndex"] = index.ToString();
		g["DataGridPro1_bCtrl"] = "false";
		g["DataGridPro1_bShift"] = "false";
		main = g.Submit();
		// The clicked grid replies with script that sets the top frame's action to a URL with
		// SelectionNumber; the top frame's fields are posted there, as that script would post
		// them.
		var action = System.Text.RegularExpressions.Regex.Match(string.Join("\n", main.Scripts), "action=\"([^\"]*SelectionNumber=[^\"]*)\"");
		Assert.True(action.Success, string.Join("\n", main.Scripts));
		top = top.Browser.Post(new Uri(top.Url, action.Groups[1].Value), top.Form().Fields);
		// btnOK keeps the selection and must close the picker.
		Assert.True(Jobs.Returned(top.Form().Toolbar("Toolbar1", "btnOK")));
		// Resubmitting the opener takes the kept selection into its fields.
		return opener.Form().Submit();
	}

	[Fact]
	public void The_receipt_and_inspection_pickers_hand_back_the_picked_line()
	{
		string no = Key("K"), item = Key("QK");
		Receipt("6101", no, item, 1);
		var back = Pick(Form("QualityTestSystem/GoodsTestExercise/MakeTestOdd.aspx"), "起始收料单号", "stock_choose.aspx", "单据编号", no);
		Assert.Equal(no, back.Form()["txtStartOddnumber"]);
		Assert.Equal("1", back.Form()["txtRownumber1"]);

		// An inspection row in status 2 gives the inspection picker of inventory.aspx a row to
		// show.
		fx.Execute("INSERT INTO 质量检验_检验主表 (检验单号, 行号, 厂商类别, 物料编号, 检验日期, 状态) VALUES (@n, 1, 'V', @m, '2026-03-03', '2')", ("@n", no), ("@m", item));
		back = Pick(Form("Quality/Purchasetask/inventory.aspx"), "结束检验单号", "edit_choose.aspx", "检验单号", no);
		Assert.Equal(no, back.Form()["txtEndTestOddNumber"]);
	}

	[Fact]
	public void Judged_inspections_become_acceptance_and_return_documents()
	{
		string no = Key("I"), item = Key("QJ");
		Receipt("6101", no, item, 10, 5, 4);
		// the results of two contents a line as 检验结果录入 keeps them: line 2 fails 2 at most (合格 3), line 3 is not judged
		var results = new[] { (10.0, 0.0, 10.0, 0.0), (4.0, 1.0, 3.0, 2.0), (0.0, 0.0, 0.0, 0.0) };
		for (int line = 1; line <= 3; line++)
		{
			var (ok1, bad1, ok2, bad2) = results[line - 1];
			fx.Execute("INSERT INTO 质量检验_检验主表 (检验单号, 行号, 厂商类别, 厂商编号, 物料编号, 检验日期, 状态, 到货数量) " +
				"VALUES (@n, @l, 'V', N'VQ1', @m, '2026-03-03', '2', 10)", ("@n", no), ("@l", line), ("@m", item));
			fx.Execute("INSERT INTO 质量检验_检验子表 (检验单号, 主表行号, 厂商类别, 分类行号, 行号, 合格数量, 不合格数量) " +
				"VALUES (@n, @l, 'V', 1, 1, @o1, @b1), (@n, @l, 'V', 2, 2, @o2, @b2)",
				("@n", no), ("@l", line), ("@o1", ok1), ("@b1", bad1), ("@o2", ok2), ("@b2", bad2));
		}
		// The current counter of prefix 6301 before the run; the new acceptance must be numbered
		// from it, and the counter must go up by one.
		int acp = fx.Scalar<int>("SELECT 当前编号 FROM 系统数据_单据编号 WHERE 组别 = '6301' AND 前缀 = '6301'");

		var form = Form("Quality/Purchasetask/inventory.aspx");
		void Range(Form f)
		{
			f["txtStartTestOddNumber"] = no; f["txtEndTestOddNumber"] = no; f["txtRowNumber2"] = "9";
			f["txtEndDate"] = "2026/12/31";
			f["txtRecivePrefix"] = "6301"; f["txtQuitPrefix"] = "6102";
		}
		// An empty return prefix is refused before anything is processed.
		Assert.Contains("收退单前缀不允许为空，请填写！", Ok(form, f => { Range(f); f["txtQuitPrefix"] = ""; }).Alerts);
		Assert.Contains("处理成功！", Ok(form, Range).Alerts);

		// Acceptances are found by business code 6301 and the item and joined to their header for
		// 业务单位.
		var accepted = fx.Query("SELECT s.单据编号, s.行号, s.数量, m.业务单位 FROM 仓储库存_业务子表 s, 仓储库存_业务主表 m " +
			"WHERE m.业务编号 = s.业务编号 AND m.单据编号 = s.单据编号 AND s.业务编号 = '6301' AND s.物料编号 = @m ORDER BY s.行号", ("@m", item));
		Assert.Equal(2, accepted.Rows.Count);
		Assert.Equal("6301" + acp.ToString("D5"), accepted.Rows[0]["单据编号"]);     // the pages' next number, as 当前编号 says
		Assert.Equal(acp + 1, fx.Scalar<int>("SELECT 当前编号 FROM 系统数据_单据编号 WHERE 组别 = '6301' AND 前缀 = '6301'"));
		Assert.Equal(3.0, accepted.Rows[1]["数量"]);
		Assert.Equal("VQ1", accepted.Rows[0]["业务单位"]);
		Assert.Equal(2.0, fx.Scalar<double>("SELECT 数量 FROM 仓储库存_业务子表 WHERE 业务编号 = '6102' AND 物料编号 = @m", ("@m", item)));
		// Only the two judged lines move to status 3.
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_检验主表 WHERE 检验单号 = @n AND 状态 = '3'", ("@n", no)));
		// the line nothing judged stays open and is not taken
		Assert.Equal("2", fx.Scalar<string>("SELECT 状态 FROM 质量检验_检验主表 WHERE 检验单号 = @n AND 行号 = 3", ("@n", no)));
		// A rerun over the same range finds nothing left.
		Assert.Contains("无处理资料！", Ok(form, Range).Alerts);

		// the subcontract job takes only subcontract (S) inspections, into 7501 acceptances
		fx.Execute("UPDATE 质量检验_检验主表 SET 状态 = '2' WHERE 检验单号 = @n", ("@n", no));
		var sub = Form("Quality/Purchasetask/subcontract.aspx");
		void SubRange(Form f) { Range(f); f["txtRecivePrefix"] = "7501"; f["txtQuitPrefix"] = "7302"; }
		Assert.Contains("无处理资料！", Ok(sub, SubRange).Alerts);
		fx.Execute("UPDATE 质量检验_检验主表 SET 厂商类别 = 'S' WHERE 检验单号 = @n AND 行号 = 1", ("@n", no));
		Assert.Contains("处理成功！", Ok(sub, SubRange).Alerts);
		Assert.Equal(10.0, fx.Scalar<double>("SELECT 数量 FROM 仓储库存_业务子表 WHERE 业务编号 = '7501' AND 物料编号 = @m", ("@m", item)));
	}

	[Fact]
	public void Confirming_production_inspections_takes_the_scrap_off_the_stock_unless_it_falls_short()
	{
		string no = Key("P"), item = Key("QP");
		// Stock of 10 in W1 under an empty batch, against an open scrap slip of 12.
		fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 批次编号, 现有数量) VALUES (@m, N'W1', N'', 10)", ("@m", item));
		fx.Execute("INSERT INTO 仓储库存_业务主表 (业务编号, 单据编号, 单据日期, 状态, 有无订单) VALUES ('OBS', @n, '2026-04-01', 'OP', 'R')", ("@n", no));
		fx.Execute("INSERT INTO 仓储库存_业务子表 (业务编号, 单据编号, 行号, 物料编号, 调入仓库, 批次编号, 数量) VALUES ('OBS', @n, 1, @m, N'W1', N'', 12)", ("@n", no), ("@m", item));

		var form = Form("Quality/Productiontask/confirm.aspx");
		void Range(Form f) { f["txtStartOddNumber"] = no; f["txtEndOddNumber"] = no; f["txtEndDate"] = "2026/12/31"; }
		// An empty end date is refused.
		Assert.Contains("结束单据日期不允许为空，请填写！", Ok(form, f => { Range(f); f["txtEndDate"] = ""; }).Alerts);
		// 12 is more than the 10 in stock, so the run is refused and the stock stays 10.
		Assert.Contains("存在物料的现存量不足问题！", Ok(form, Range).Alerts);
		Assert.Equal(10.0, fx.Scalar<double>("SELECT 现有数量 FROM 仓储库存_物料数量 WHERE 物料编号 = @m", ("@m", item)));

		// With 4 the run succeeds: 10 - 4 leaves 6, the slip closes as CL, and a rerun finds
		// nothing open.
		fx.Execute("UPDATE 仓储库存_业务子表 SET 数量 = 4 WHERE 业务编号 = 'OBS' AND 单据编号 = @n", ("@n", no));
		Assert.Contains("处理成功！", Ok(form, Range).Alerts);
		Assert.Equal(6.0, fx.Scalar<double>("SELECT 现有数量 FROM 仓储库存_物料数量 WHERE 物料编号 = @m", ("@m", item)));
		Assert.Equal("CL", fx.Scalar<string>("SELECT 状态 FROM 仓储库存_业务主表 WHERE 业务编号 = 'OBS' AND 单据编号 = @n", ("@n", no)));
		Assert.Contains("无处理资料！", Ok(form, Range).Alerts);
	}

	[Fact]
	public void The_verdict_of_a_generated_and_processed_inspection_is_changed_from_the_menu()
	{
		string no = Key("E");
		var b = fx.Login();
		Generated(b, "6101", no, 5, 5);
		// Both contents set to 5 合格 of 5, then the inventory job processes the lines before their
		// verdict is edited.
		fx.Execute("UPDATE 质量检验_检验子表 SET 合格数量 = 5 WHERE 检验单号 = @n", ("@n", no));
		Assert.Contains("处理成功！", Ok(Form("Quality/Purchasetask/inventory.aspx", b), f =>
		{
			f["txtStartTestOddNumber"] = no; f["txtEndTestOddNumber"] = no; f["txtRowNumber2"] = "9";
			f["txtEndDate"] = "2099/12/31"; f["txtRecivePrefix"] = "6301"; f["txtQuitPrefix"] = "6102";
		}).Alerts);
		var j = Jobs.Open(b, "检验作业", "Quality/Purchasetask/edit.aspx");
		// A query or edit response may script a new action for the lines frame; the lines are
		// posted there when it does, and otherwise the lines frame is just resubmitted.
		Page Main(Page top)
		{
			var action = System.Text.RegularExpressions.Regex.Match(string.Join("\n", top.Scripts), "edit_main.action=\"([^\"]*)\"");
			var f = j.Main.Form();
			return action.Success ? top.Browser.Post(new Uri(j.Main.Url, action.Groups[1].Value), f.Fields) : f.Submit();
		}
		var q = j.Top.Form();
		q["txtStartOddnumber"] = no; q["txtEndOddnumber"] = no; q["txtRownumber2"] = "9"; q["txtEndDate"] = "2099/12/31";
		j.Top = q.Toolbar("Toolbar1", "btnQuery");
		j.Main = Main(j.Top);
		// The number appears twice in the text, once for each line.
		Assert.Equal(2, j.Main.Text.Split(no).Length - 1);

		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnEdit");
		j.Main = Main(j.Top);
		// 修改 must turn the lines into inputs, Name1Row8 among them.
		Assert.Contains("name=\"Name1Row8\"", j.Main.Html);
		// btnSave is pressed in the toolbar before the lines are submitted, the same order the
		// frames follow.
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnSave");
		var m = j.Main.Form();
		// The row-8 cells are set, the first line's to 合格 and the second line's to 不合格.
		m["Name0Row8"] = "合格"; m["Name1Row8"] = "不合格";
		j.Main = m.Submit();
		Assert.Equal("1", fx.Scalar<string>("SELECT 判定结果 FROM 质量检验_检验主表 WHERE 检验单号 = @n AND 行号 = 2", ("@n", no)));
		Assert.Equal("2", fx.Scalar<string>("SELECT 判定结果 FROM 质量检验_检验主表 WHERE 检验单号 = @n AND 行号 = 1", ("@n", no)));
		// A second save with nothing changed is refused with 无任何需要保存的资料！.
		Assert.Contains("无任何需要保存的资料！", j.Top.Form().Toolbar("Toolbar1", "btnSave").Alerts);
	}

	/// <summary>
	/// Returns group 1 of the first match of pattern in the page's scripts, joined by newlines, and
	/// fails with the scripts shown when nothing matches; it follows the frame locations and
	/// actions the pages set by script.
	/// </summary>
	static string Script(Page p, string pattern)
	{
		var m = System.Text.RegularExpressions.Regex.Match(string.Join("\n", p.Scripts), pattern);
		Assert.True(m.Success, pattern + " not in\n" + string.Join("\n", p.Scripts));
		return m.Groups[1].Value;
	}

	/// <summary>检验结果录入 from the menu: 查询 over line <paramref name="line"/> of inspection <paramref name="no"/>
	/// (外协厂 when <paramref name="subcontract"/>), a click on it, 修改, 合格 and 不合格 of each content in turn typed
	/// in, and 保存, which the header frame hands to the lines. Returns the header shown for 修改.</summary>
	Page Judge(Browser b, string no, int line, bool subcontract, params string[] cells)
	{
		var entry = Jobs.OpenEntry(b, "检验作业", "Quality/Purchasetask/update.aspx");
		Page top = entry.Frame("frame_top"), left = entry.Frame("frame_left");

		// 查询: the dialog's range becomes the list's condition
		Assert.True(top.Form().Toolbar("Toolbar1", "btnQuery").HasScript("update_QueryWindow.aspx"));
		var q = entry.Get("update_QueryWindow.aspx").Frame("main").Form();
		if (subcontract) q.Check("RadioButtonList1", true, "1");
		// Start and end line are both set to line, so the list holds one row, which must be at
		// index 0.
		q["txtStartOddnumber"] = no; q["txtEndOddnumber"] = no; q["txtRownumber1"] = line.ToString(); q["txtRownumber2"] = line.ToString();
		Assert.True(Jobs.Returned(q.Toolbar("Toolbar1", "btnOK")));
		// Resubmitting the left list frame runs the query the dialog left behind.
		left = left.Form().Submit();
		int index = Jobs.RowIndex(left, "检验单号", no);
		Assert.Equal(0, index);

		// a click on the line hands it to the toolbar; 修改 opens the lines for entry
		var l = left.Form();
		l["DataGridPro1_iMouseClickedRowIndex"] = "0"; l["DataGridPro1_bCtrl"] = "false"; l["DataGridPro1_bShift"] = "false";
		left = l.Submit();
		// The clicked list scripts an action for update_top; posting the toolbar's fields there
		// hands it the chosen line.
		top = top.Browser.Post(new Uri(top.Url, Script(left, "update_top.action=\"([^\"]*)\"")), top.Form().Fields);
		top = top.Form().Toolbar("Toolbar1", "btnEdit");
		// 修改 scripts new locations for the lower lines frame and the header frame, and both are
		// fetched from them.
		var down = top.Get(Script(top, "frame_main_down\"\\].location=\"([^\"]*)\""));
		var head = top.Get(Script(top, "frame_main_top\"\\].location=\"([^\"]*)\""));
		Assert.Contains("尺寸", down.Text);

		// 保存: the toolbar hands the save to the header page, which submits the lines
		top = top.Form().Toolbar("ToolbarEdit", "btnEditSave");
		Assert.True(head.Form().Submit().HasScript("update_main_downEdit"));
		var d = down.Form();
		for (int i = 0; i < cells.Length; i++)
			d["Name" + i / 2 + "Row" + (2 + i % 2)] = cells[i];
		Assert.Empty(d.Submit().Alerts);
		return head;
	}

	[Fact]
	public void Inspection_results_are_entered_line_by_line_for_a_generated_inspection()
	{
		string no = Key("U");
		var b = fx.Login();
		string item = Generated(b, "6101", no, 8);
		// One line of 8: the first content 5 合格 and 3 不合格, the second 8 合格.
		Assert.Contains(item, Judge(b, no, 1, false, "5", "3", "8", "0").Text);
		Assert.Equal(3.0, fx.Scalar<double>("SELECT 不合格数量 FROM 质量检验_检验子表 WHERE 检验单号 = @n AND 行号 = 1", ("@n", no)));
		Assert.Equal(8.0, fx.Scalar<double>("SELECT 合格数量 FROM 质量检验_检验子表 WHERE 检验单号 = @n AND 行号 = 2", ("@n", no)));
	}

	[Fact]
	public void A_judged_subcontract_receipt_becomes_a_subcontract_acceptance_and_return()
	{
		string no = Key("W");
		var b = fx.Login();
		string item = Generated(b, "7301", no, 6);
		// The first content is 6 of 6 合格, the second 4 合格 and 2 不合格, so processing yields 4 into
		// 7501 and 2 into 7302.
		Judge(b, no, 1, true, "6", "0", "4", "2");
		Assert.Contains("处理成功！", Ok(Form("Quality/Purchasetask/subcontract.aspx", b), f =>
		{
			f["txtStartTestOddNumber"] = no; f["txtEndTestOddNumber"] = no; f["txtRowNumber2"] = "9";
			f["txtEndDate"] = "2099/12/31"; f["txtRecivePrefix"] = "7501"; f["txtQuitPrefix"] = "7302";
		}).Alerts);
		Assert.Equal(4.0, fx.Scalar<double>("SELECT 数量 FROM 仓储库存_业务子表 WHERE 业务编号 = '7501' AND 物料编号 = @m", ("@m", item)));
		Assert.Equal(2.0, fx.Scalar<double>("SELECT 数量 FROM 仓储库存_业务子表 WHERE 业务编号 = '7302' AND 物料编号 = @m", ("@m", item)));
		Assert.Equal("3", fx.Scalar<string>("SELECT 状态 FROM 质量检验_检验主表 WHERE 检验单号 = @n AND 厂商类别 = 'S'", ("@n", no)));
	}

	/// <summary>A receipt made through 仓储库存's pages: 增加 on <paramref name="page"/>, each line filled by
	/// <paramref name="line"/> (增行 before the next), 保存 through the header frame with the supplier.</summary>
	static string ReceiptPage(Browser b, string page, string head, string down, string supplier, int lines, Func<Form, int, Form> line)
	{
		var entry = Jobs.OpenEntry(b, "采购收料入库", "inventory/Purchase/" + page + ".aspx");
		// btnAdd on the toolbar starts a new receipt; the header and lines pages are then fetched
		// by name from the entry.
		var top = entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		var h = entry.Get(head + ".aspx").Form();
		var f = entry.Get(down + ".aspx").Form();
		// The number the header offers is returned as the receipt's number.
		string number = h["txtNumber"];
		for (int i = 0; i < lines; i++)
		{
			if (i > 0)
			{
				// Each further line needs 增行 in the toolbar and a resubmit of the lines form to
				// gain its empty row.
				top = top.Form().Toolbar("ToolbarAdd", "btnAddAddRow");
				f = f.Submit().Form();
			}
			f = line(f, i);
		}
		// btnAddSave first. Then the header with the supplier submits and must script the lines
		// frame, and the lines' submit saves them without an alert.
		top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		h["txtManufacturer"] = supplier;
		Assert.True(h.Submit().HasScript("frame_main_down"));
		Assert.Empty(f.Submit().Alerts);
		return number;
	}

	/// <summary>A confirm page of 采购收料入库 (检验确认, 退货确认) over one document.</summary>
	static Page Confirm(Browser b, string entry, string no, string kind = null)
	{
		var f = Jobs.OpenEntry(b, "采购收料入库", "inventory/Purchase/" + entry).Frame("main").Form();
		if (kind != null) f.Check("RadioButtonList1", true, kind);
		// The start date is empty and the end date is today, so the one document number bounds the
		// run.
		f["txtStartNumber"] = no; f["txtEndNumber"] = no; f["txtStartDate"] = ""; f["txtEndDate"] = DateTime.Today.ToString("yyyy-MM-dd");
		return f.Toolbar("Toolbar1", "btnOK");
	}

	/// <summary>A supplier, a warehouse and an approved purchase order of theirs, a line of 20 个 for each item (inspected,
	/// stock items with their quantity, control and purchase records).</summary>
	void PurchaseOrder(string v, string w, string po, params string[] items)
	{
		fx.Execute("INSERT INTO 基础信息_供应商档案 (自动编号, 供应商编号, 供应商名称, 货币名称) VALUES (NEWID(), @v, N'检验供应商', 'RMB')", ("@v", v));
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (自动编号, 仓库编号, 仓库名称, 负责人, 所属部门) VALUES (NEWID(), @w, N'检验仓', '001', '01')", ("@w", w));
		fx.Execute("INSERT INTO 采购进货_订单主表 (采购订单号, 采购类型, 状态, 货币名称, 输入日期, 供应商, 采购人员) VALUES (@o, 'P', 'AP', 'RMB', '2031-05-10', @v, 'admin')", ("@o", po), ("@v", v));
		// Order line numbers run from 1 in the order the items are given; each line is for 20 个 at
		// ratio 1, in status AP.
		int row = 0;
		foreach (var i in items)
		{
			fx.Execute("INSERT INTO 物料档案_基本档案 (自动编号, 物料编号, 物料名称, 库存, 购制, 缺省仓库) VALUES (NEWID(), @i, N'检验件', 'S', 'P', @w)", ("@i", i), ("@w", w));
			fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 库存单位, 采购单位, 采购库存比, 现有数量) VALUES (@i, '个', '个', 1, 0)", ("@i", i));
			fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 批次管理, 辅助量控制, 使用状态) VALUES (@i, 0, 0, 1)", ("@i", i));
			fx.Execute("INSERT INTO 采购进货_订单子表 (采购订单号, 采购订单行号, 物料编号, 状态, 供应商, 数量, 采购单位, 收料仓库, 货币名称, 库存, 采购库存比, 采购类型) " +
				"VALUES (@o, @r, @i, 'AP', @v, 20, '个', @w, 'RMB', 'S', 1, 'P')", ("@o", po), ("@r", ++row), ("@i", i), ("@v", v), ("@w", w));
		}
	}

	[Fact]
	public void Receipts_made_in_the_receipt_pages_are_inspected_judged_and_confirmed_into_stock()
	{
		string v = Key("V"), w = Key("W"), po = Key("O"), i1 = Inspected(Key("R")), i2 = Inspected(Key("R"));
		PurchaseOrder(v, w, po, i1, i2);
		var b = fx.Login();
		// 直接收料 of 4 and 6, 采购收料 of the order's lines, 5 and 8
		string direct = ReceiptPage(b, "directcomein", "directcomein_main_top", "directcomein_main_down", v, 2, (f, i) =>
		{
			f["Name" + i + "Row1"] = i == 0 ? i1 : i2; f["Name" + i + "Row4"] = "个"; f["Name" + i + "Row5"] = w; f["Name" + i + "Row6"] = i == 0 ? "4" : "6";
			return f;
		});
		string order = ReceiptPage(b, "purchasecomein", "purchasecomein_main_topAdd", "purchasecomein_main_downAdd", v, 2, (f, i) =>
		{
			// The order and its line are typed and the line cell's change is posted before the
			// received quantity goes into Row9.
			f["Name" + i + "Row1"] = po; f["Name" + i + "Row2"] = (i + 1).ToString(); f["HiddenCommonLocation"] = "Name" + i + "Row2";
			f = f.Submit().Form();
			f["Name" + i + "Row9"] = i == 0 ? "5" : "8";
			return f;
		});

		// each receipt line an inspection line; the direct receipt's first line partly 不合格 (外观 1 of 4)
		MakeTests(b, direct, order);
		Judge(b, direct, 1, false, "3", "1", "4", "0");
		Judge(b, direct, 2, false, "6", "0", "6", "0");
		Judge(b, order, 1, false, "5", "0", "5", "0");
		Judge(b, order, 2, false, "8", "0", "8", "0");
		// One run over the range from the direct receipt to the order receipt processes all four
		// lines.
		Assert.Contains("处理成功！", Ok(Form("Quality/Purchasetask/inventory.aspx", b), f =>
		{
			f["txtStartTestOddNumber"] = direct; f["txtEndTestOddNumber"] = order; f["txtRowNumber2"] = "9";
			f["txtEndDate"] = "2099/12/31"; f["txtRecivePrefix"] = "6301"; f["txtQuitPrefix"] = "6102";
		}).Alerts);
		// Acceptances and returns carry the receipt number in 采购订单号, so the highest document
		// number for a business code and receipt finds them; with no row the result is null.
		string Doc(string code, string receipt) => fx.Scalar<string>("SELECT MAX(单据编号) FROM 仓储库存_业务子表 WHERE 业务编号 = @c AND 采购订单号 = @r", ("@c", code), ("@r", receipt));
		double Qty(string code, string receipt, int line) => fx.Scalar<double>("SELECT 数量 FROM 仓储库存_业务子表 WHERE 业务编号 = @c AND 采购订单号 = @r AND 采购订单行号 = @l", ("@c", code), ("@r", receipt), ("@l", line));
		Assert.Equal(3.0, Qty("6301", direct, 1));
		Assert.Equal(1.0, Qty("6102", direct, 1));
		Assert.Equal(8.0, Qty("6301", order, 2));
		Assert.Null(Doc("6102", order));

		// 检验确认 (直接收料 S, 采购收料 R) puts the accepted quantities into stock; 退货确认 closes the return
		Assert.Contains("操作成功！", Confirm(b, "testconfirm.aspx", Doc("6301", direct), "S").Alerts);
		Assert.Contains("操作成功！", Confirm(b, "testconfirm.aspx", Doc("6301", order), "R").Alerts);
		Assert.Contains("操作成功！", Confirm(b, "untreadconfirm.aspx", Doc("6102", direct)).Alerts);
		// Sums 现有数量 of the item in warehouse w over all batches.
		double Stock(string i) => fx.Scalar<double>("SELECT SUM(现有数量) FROM 仓储库存_物料数量 WHERE 物料编号 = @i AND 仓库编号 = @w", ("@i", i), ("@w", w));
		// i1 ends with 3 + 5 = 8 and i2 with 6 + 8 = 14, the accepted quantities of both receipts.
		Assert.Equal(8.0, Stock(i1));
		Assert.Equal(14.0, Stock(i2));
	}

	[Fact]
	public void Generated_documents_show_their_quantities_in_the_inspection_pages_and_save_unchanged()
	{
		string v = Key("V"), w = Key("W"), po = Key("O"), item = Inspected(Key("R"));
		PurchaseOrder(v, w, po, item);
		var b = fx.Login();
		string receipt = ReceiptPage(b, "purchasecomein", "purchasecomein_main_topAdd", "purchasecomein_main_downAdd", v, 1, (f, i) =>
		{
			f["Name0Row1"] = po; f["Name0Row2"] = "1"; f["HiddenCommonLocation"] = "Name0Row2";
			f = f.Submit().Form();
			f["Name0Row9"] = "5";
			return f;
		});
		MakeTests(b, receipt, receipt);
		// Both contents of the single line are set to 4 合格 and 1 不合格.
		fx.Execute("UPDATE 质量检验_检验子表 SET 合格数量 = 4, 不合格数量 = 1 WHERE 检验单号 = @n", ("@n", receipt));
		Assert.Contains("处理成功！", Ok(Form("Quality/Purchasetask/inventory.aspx", b), f =>
		{
			f["txtStartTestOddNumber"] = receipt; f["txtEndTestOddNumber"] = receipt; f["txtRowNumber2"] = "9";
			f["txtEndDate"] = "2099/12/31"; f["txtRecivePrefix"] = "6301"; f["txtQuitPrefix"] = "6102";
		}).Alerts);
		string Doc(string code) => fx.Scalar<string>("SELECT MAX(单据编号) FROM 仓储库存_业务子表 WHERE 业务编号 = @c AND 采购订单号 = @r", ("@c", code), ("@r", receipt));
		string accepted = Doc("6301"), returned = Doc("6102");

		// 收料退回 shows the return's 退料数量 1
		var back = Jobs.OpenEntry(b, "采购收料入库", "inventory/Purchase/comeinuntread.aspx");
		// The return's grid is read as rows of cells, and its first row gives the 退料数量 column.
		var rows = back.Get("comeinuntread_main_downShow.aspx?strNumber=" + returned).Table("DataGridPro1_theDataGrid");
		int col = Array.IndexOf(rows[0], "退料数量");
		Assert.Contains(rows, x => x.Contains(item) && x[col].StartsWith("1"));
		// 采购检验: 修改 shows the 验收数量 4, and 保存 takes the lines as they stand
		var entry = Jobs.OpenEntry(b, "采购收料入库", "inventory/Purchase/purchasetest.aspx");
		// The toolbar is loaded with SelectionNumber set to the acceptance, so 修改 must script that
		// acceptance's lines page.
		var top = entry.Get("purchasetext_top.aspx?SelectionNumber=" + accepted).Form().Toolbar("Toolbar1", "btnEdit");
		Assert.True(top.HasScript("purchasetext_main_downEdit.aspx?strNumber=" + accepted), string.Join("\n", top.Scripts));
		var head = entry.Get("purchasetext_main_topEdit.aspx?strNumber=" + accepted);
		var lines = entry.Get("purchasetext_main_downEdit.aspx?strNumber=" + accepted).Form();
		Assert.Equal("4", lines["Name0Row8"]);
		// The lines are saved without any change; 采购数量 must stay 4.
		top = top.Form().Toolbar("ToolbarEdit", "btnEditSave");
		var r = head.Form().Submit();
		Assert.True(r.HasScript("frame_main_down"), string.Join("\n", r.Scripts));
		Assert.Empty(lines.Submit().Alerts);
		Assert.Equal(4.0, fx.Scalar<double>("SELECT 采购数量 FROM 仓储库存_业务子表 WHERE 业务编号 = '6301' AND 单据编号 = @n", ("@n", accepted)));
	}

	[Fact]
	public void Inspection_levels_are_added_from_the_menu_and_a_taken_code_is_refused()
	{
		// Six characters: the prefix letter and five hex digits.
		string a = Key("L").Substring(0, 6), b = Key("M").Substring(0, 6);
		var j = Jobs.Open(fx.Login(), "检验作业", "Standard/levelnumber.aspx");
		var top = j.Top;
		var main = j.Main;
		Page Click(string button)
		{
			top = top.Form().Toolbar("Toolbar1", button);
			return top;
		}
		void Post(params (string Name, string Value)[] cells)
		{
			var f = main.Form();
			foreach (var (n, v) in cells) f[n] = v;
			main = f.Submit();
		}
		// An empty post after the first 增加, then row 0 gets a; after the second 增加 a second row
		// Name1 must exist.
		Click("btnAdd"); Post();
		Click("btnAdd"); Post(("Name0Row0", a), ("Name0Row1", "一般检验水平"));
		Assert.Contains("Name1Row0", main.Html);
		// 保存 with b in row 1 must store both codes.
		Click("btnSave"); Post(("Name1Row0", b), ("Name1Row1", "加严"));
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_检验水平 WHERE 检验水平编号 IN (@a, @b)", ("@a", a), ("@b", b)));
		Assert.Contains(a, main.Text);

		Click("btnAdd"); Post();
		// The new row's index is read from the name of its first cell.
		int row = int.Parse(System.Text.RegularExpressions.Regex.Match(main.Html, "name=\"Name(\\d+)Row0\"").Groups[1].Value);
		Click("btnSave"); Post(("Name" + row + "Row0", a), ("Name" + row + "Row1", "重复"));
		// The alert counts rows from 1, so row index n is reported as 第n+1行, and the existing a is
		// not stored twice.
		Assert.Contains(string.Format("第{0}行检验水平编号重复！", row + 1), main.Alerts);
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_检验水平 WHERE 检验水平编号 = @a", ("@a", a)));
	}

	[Fact]
	public void Inspection_levels_are_not_saved_in_part_when_a_later_code_is_too_long()
	{
		string a = Key("L").Substring(0, 6);
		var j = Jobs.Open(fx.Login(), "检验作业", "Standard/levelnumber.aspx");
		var top = j.Top;
		var main = j.Main;
		void Step(string button, params (string Name, string Value)[] cells)
		{
			top = top.Form().Toolbar("Toolbar1", button);
			var f = main.Form();
			foreach (var (n, v) in cells) f[n] = v;
			main = f.Submit();
		}
		Step("btnAdd"); Step("btnAdd", ("Name0Row0", a), ("Name0Row1", "一般"));
		// a+"X" is seven characters, so the save is refused and a must not be stored either.
		Step("btnSave", ("Name1Row0", a + "X"), ("Name1Row1", "过长"));
		Assert.Contains("检验水平编号字段不能大于6", main.Alerts);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_检验水平 WHERE 检验水平编号 = @a", ("@a", a)));
	}

	[Fact]
	public void A_production_inspection_is_not_saved_without_its_number_or_its_lines()
	{
		var entry = Jobs.OpenEntry(fx.Login(), "检验作业", "Quality/Productiontask/create.aspx");
		var top = entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		var head = top.Get(Script(top, "frame_main_top\"\\].location=\"([^\"]*)\""));
		var lines = top.Get(Script(top, "frame_main_down\"\\].location=\"([^\"]*)\""));
		// A new slip starts in OP.
		Assert.Equal("OP", head.Form()["txtStatus"]);

		// 增行 adds an empty line to the list
		top = top.Form().Toolbar("ToolbarAdd", "btnAddAddRow");
		Assert.True(top.HasScript("create_main_downAdd"));
		lines = lines.Form().Submit();
		Assert.Contains("name=\"Name0Row1\"", lines.Html);

		// 保存 goes through the header: no number stops it there, a number hands on to the empty lines
		top = top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		var h = head.Form();
		h["txtScrapOddNumber"] = ""; h["txtScrapDate"] = "2026/6/1";
		var r = h.Submit();
		Assert.Contains("报废单号不能为空，请填写！", r.Alerts);
		// The refusal scripts the toolbar page back.
		Assert.True(r.HasScript("create_top"));
		// The toolbar is resubmitted and 保存 pressed again before the header is retried with a
		// number.
		top = top.Form().Submit().Form().Toolbar("ToolbarAdd", "btnAddSave");
		h["txtScrapOddNumber"] = Key("S");
		Assert.True(h.Submit().HasScript("create_main_downAdd"));
		// A numbered header with no line typed is refused at the lines frame.
		Assert.Contains("明细列表不能为空，请输入！", lines.Form().Submit().Alerts);
	}

	[Fact]
	public void A_production_inspection_of_two_lines_is_saved_edited_and_deleted_from_the_menu()
	{
		string a = Key("QA"), b = Key("QB"), w = Key("W");
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称, 负责人) VALUES (@w, N'检验库', N'001')", ("@w", w));
		foreach (var item in new[] { a, b })
		{
			fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 库存, 购制, 缺省仓库) VALUES (@m, N'检验件', 'S', 'M', @w)", ("@m", item), ("@w", w));
			fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 库存单位) VALUES (@m, N'PCS')", ("@m", item));
			fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 使用状态) VALUES (@m, 1)", ("@m", item));
			// Each item has 10 in stock, in both the average-cost and the quantity tables.
			fx.Execute("INSERT INTO 仓储库存_平均成本 (仓库编号, 物料编号, 现有量) VALUES (@w, @m, 10)", ("@m", item), ("@w", w));
			fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 批次编号, 现有数量) VALUES (@m, @w, N'**********', 10)", ("@m", item), ("@w", w));
		}
		// slips stay open (OP) until 生产检验确认 when the business control posts no batch update
		fx.Execute("UPDATE 系统数据_业务控制 SET 批次更新 = 'N' WHERE 业务编号 = N'OBS'");
		try
		{
			var entry = Jobs.OpenEntry(fx.Login(), "检验作业", "Quality/Productiontask/create.aspx");
			Page top = entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd"), left = entry.Frame("frame_left");
			var head = top.Get(Script(top, "frame_main_top\"\\].location=\"([^\"]*)\""));
			var lines = top.Get(Script(top, "frame_main_down\"\\].location=\"([^\"]*)\""));
			// The header offers a number under the OBS prefix.
			string no = head.Form()["txtScrapOddNumber"];
			Assert.StartsWith("OBS", no);

			// each cell posts its change: the item brings its unit and warehouse, the quantity is checked against the stock
			Page Cell(Page page, string name, string value)
			{
				var f = page.Form();
				f[name] = value; f["HiddenCommonLocation"] = name; f["HiddenCommon"] = "";
				return f.Submit();
			}
			lines = Cell(lines, "Name0Row1", a);
			Assert.Contains("PCS", lines.Text);
			Assert.Equal(w, lines.Form()["Name0Row3"]);
			// 12 is more than the 10 in stock and is refused with the amount on hand; 3 is then
			// accepted.
			lines = Cell(lines, "Name0Row6", "12");
			Assert.Contains("第1行的现存量不足，只有：10", lines.Alerts);
			lines = Cell(lines, "Name0Row6", "3");
			top = top.Form().Toolbar("ToolbarAdd", "btnAddAddRow");
			lines = lines.Form().Submit();
			lines = Cell(lines, "Name1Row1", b);
			lines = Cell(lines, "Name1Row6", "2");

			top = top.Form().Toolbar("ToolbarAdd", "btnAddSave");
			Assert.True(head.Form().Submit().HasScript("create_main_downAdd"));
			lines = lines.Form().Submit();
			var rows = fx.Query("SELECT 行号, 物料编号, 调入仓库, 数量 FROM 仓储库存_业务子表 WHERE 业务编号 = 'OBS' AND 单据编号 = @n ORDER BY 行号", ("@n", no));
			Assert.Equal(2, rows.Rows.Count);
			Assert.Equal(b, rows.Rows[1]["物料编号"]);
			Assert.Equal(3.0, rows.Rows[0]["数量"]);
			Assert.Equal("OP", fx.Scalar<string>("SELECT 状态 FROM 仓储库存_业务主表 WHERE 业务编号 = 'OBS' AND 单据编号 = @n", ("@n", no)));

			// 筛选 finds the slip in the list; picking it enables 修改, which loads it for editing
			top = top.Form().Toolbar("Toolbar1", "btnFilter");
			var filter = top.Get("create_filter_dialog.aspx").Frame("main").Form();
			filter["txtFilterValue"] = no;
			filter = filter.Toolbar("Toolbar1", "btnAdd").Form();
			Assert.True(Jobs.Returned(filter.Toolbar("Toolbar1", "btnOK")));
			top = top.Form().Submit();
			left = left.Form().Submit();
			// Under the filter on its number the slip is listed once.
			Assert.Equal(1, left.Text.Split("OBS").Length - 1);
			int index = Jobs.RowIndex(left, "报废单号", no);
			Assert.True(index >= 0, left.Text);
			var l = left.Form();
			l["DataGridPro1_iMouseClickedRowIndex"] = index.ToString(); l["DataGridPro1_bCtrl"] = "false"; l["DataGridPro1_bShift"] = "false";
			left = l.Submit();
			// The clicked list scripts an action with SelectionNumber for create_top, and the
			// toolbar's fields are posted there.
			top = top.Browser.Post(new Uri(top.Url, Script(left, "create_top.action=\"([^\"]*SelectionNumber=[^\"]*)\"")), top.Form().Fields);
			top = top.Form().Toolbar("Toolbar1", "btnEdit");
			head = top.Get(Script(top, "frame_main_top\"\\].location=\"([^\"]*)\""));
			lines = top.Get(Script(top, "frame_main_down\"\\].location=\"([^\"]*)\""));
			Assert.Equal(no, head.Form()["txtScrapOddNumber"]);
			lines = Cell(lines, "Name1Row6", "5");
			top = top.Form().Toolbar("ToolbarEdit", "btnEditSave");
			Assert.True(head.Form().Submit().HasScript("create_main_downEdit"));
			lines.Form().Submit();
			Assert.Equal(5.0, fx.Scalar<double>("SELECT 数量 FROM 仓储库存_业务子表 WHERE 业务编号 = 'OBS' AND 单据编号 = @n AND 行号 = 2", ("@n", no)));

			// 删除 after the confirmation takes the slip and its lines away
			var j = new Job { Entry = entry, Top = top, Main = left };
			Jobs.ConfirmDelete(j, "create_top");
			Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务子表 WHERE 业务编号 = 'OBS' AND 单据编号 = @n", ("@n", no)));
			// RowIndex -1: the slip is gone from the list.
			Assert.Equal(-1, Jobs.RowIndex(j.Main, "报废单号", no));
		}
		finally
		{
			fx.Execute("UPDATE 系统数据_业务控制 SET 批次更新 = 'Y' WHERE 业务编号 = N'OBS'");
		}
	}

	[Fact]
	public void A_production_inspection_line_with_an_auxiliary_unit_is_edited_and_a_taken_number_is_refused()
	{
		string no = Key("S"), item = Key("QX"), w = Key("W");
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称, 负责人) VALUES (@w, N'检验库', N'001')", ("@w", w));
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 库存, 购制, 缺省仓库) VALUES (@m, N'箱装件', 'S', 'M', @w)", ("@m", item), ("@w", w));
		// The item has BOX as auxiliary unit, and its seeded line carries 辅助量 1.
		fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 库存单位, 辅助单位) VALUES (@m, N'PCS', N'BOX')", ("@m", item));
		fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 使用状态) VALUES (@m, 1)", ("@m", item));
		fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 批次编号, 现有数量) VALUES (@m, @w, N'**********', 10)", ("@m", item), ("@w", w));
		fx.Execute("INSERT INTO 仓储库存_业务主表 (业务编号, 单据编号, 单据日期, 状态, 有无订单) VALUES ('OBS', @n, '2026-04-01', 'OP', 'R')", ("@n", no));
		fx.Execute("INSERT INTO 仓储库存_业务子表 (业务编号, 单据编号, 行号, 物料编号, 库存单位, 调入仓库, 批次编号, 数量, 辅助量) VALUES ('OBS', @n, 1, @m, N'PCS', @w, N'**********', 2, 1)", ("@n", no), ("@m", item), ("@w", w));

		var entry = Jobs.OpenEntry(fx.Login(), "检验作业", "Quality/Productiontask/create.aspx");
		Page top = entry.Frame("frame_top"), left = entry.Frame("frame_left");
		top = top.Form().Toolbar("Toolbar1", "btnFilter");
		var filter = top.Get("create_filter_dialog.aspx").Frame("main").Form();
		filter["txtFilterValue"] = no;
		filter = filter.Toolbar("Toolbar1", "btnAdd").Form();
		Assert.True(Jobs.Returned(filter.Toolbar("Toolbar1", "btnOK")));
		top = top.Form().Submit();
		left = left.Form().Submit();
		var l = left.Form();
		l["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(left, "报废单号", no).ToString(); l["DataGridPro1_bCtrl"] = "false"; l["DataGridPro1_bShift"] = "false";
		left = l.Submit();
		top = top.Browser.Post(new Uri(top.Url, Script(left, "create_top.action=\"([^\"]*SelectionNumber=[^\"]*)\"")), top.Form().Fields);

		// 修改 of a line whose item has an auxiliary unit and quantity saves it
		top = top.Form().Toolbar("Toolbar1", "btnEdit");
		var head = top.Get(Script(top, "frame_main_top\"\\].location=\"([^\"]*)\""));
		var f = top.Get(Script(top, "frame_main_down\"\\].location=\"([^\"]*)\"")).Form();
		// The quantity changes from 2 to 3, posted as a change of that cell.
		f["Name0Row6"] = "3"; f["HiddenCommonLocation"] = "Name0Row6";
		var lines = f.Submit();
		top = top.Form().Toolbar("ToolbarEdit", "btnEditSave");
		Assert.True(head.Form().Submit().HasScript("create_main_downEdit"));
		Assert.Empty(lines.Form().Submit().Alerts);
		Assert.Equal(3.0, fx.Scalar<double>("SELECT 数量 FROM 仓储库存_业务子表 WHERE 业务编号 = 'OBS' AND 单据编号 = @n", ("@n", no)));

		// a new slip under the taken number typed by hand, without a prefix, goes no further than the header
		top = top.Form().Submit().Form().Toolbar("Toolbar1", "btnAdd");
		head = top.Get(Script(top, "frame_main_top\"\\].location=\"([^\"]*)\""));
		top = top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		var h = head.Form();
		// The prefix is cleared and the taken number typed, so the number is checked as given.
		h["txtPrefix"] = ""; h["txtScrapOddNumber"] = no; h["txtScrapDate"] = "2026/6/1";
		var r = h.Submit();
		Assert.Contains("您所输入的报废单号已被使用，请重新输入新单号！", r.Alerts);
		// The refusal stops at the header: the lines frame is not scripted.
		Assert.False(r.HasScript("create_main_downAdd"));
	}

	/// <summary>A disabled 报废单 prefix is not offered for a new slip, and 保存 on a number taken meanwhile under a
	/// prefix disabled meanwhile clears the number with the prefix.</summary>
	[Fact]
	public void A_disabled_prefix_is_not_offered_for_a_production_inspection()
	{
		Page Add(out Page head)
		{
			// Each call logs in anew, presses 增加, returns the toolbar and sets head to the header
			// frame.
			var top = Jobs.OpenEntry(fx.Login(), "检验作业", "Quality/Productiontask/create.aspx").Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
			head = top.Get(Script(top, "frame_main_top\"\\].location=\"([^\"]*)\""));
			return top;
		}
		var top = Add(out var head);
		string no = head.Form()["txtScrapOddNumber"];
		// The offered number is taken by another slip, and OBS's level-2 prefixes are disabled,
		// before 保存.
		fx.Execute("INSERT INTO 仓储库存_业务主表 (业务编号, 单据编号, 单据日期, 状态, 有无订单) VALUES ('OBS', @n, '2026-04-01', 'OP', 'R')", ("@n", no));
		fx.Execute("UPDATE 系统数据_单据编号 SET 禁用 = 'Y' WHERE 组别 = 'OBS' AND 级数 = '2'");
		try
		{
			top.Form().Toolbar("ToolbarAdd", "btnAddSave");
			var r = head.Form().Submit();
			Assert.Contains("此前缀不存在或者被禁用，请重新输入！", r.Alerts);
			// The refused number is cleared, and a new slip then offers no prefix.
			Assert.Equal("", r.Form()["txtScrapOddNumber"]);
			Add(out head);
			Assert.Equal("", head.Form()["txtPrefix"]);
		}
		finally
		{
			fx.Execute("UPDATE 系统数据_单据编号 SET 禁用 = 'N' WHERE 组别 = 'OBS' AND 级数 = '2'");
			fx.Execute("DELETE FROM 仓储库存_业务主表 WHERE 业务编号 = 'OBS' AND 单据编号 = @n", ("@n", no));
		}
	}

	/// <summary>保存 of a new slip whose line quantity was changed to no number stops (it saved the line's previous
	/// quantity).</summary>
	[Fact]
	public void A_production_inspection_line_whose_quantity_is_no_number_is_not_saved()
	{
		string item = Key("QN"), w = Key("W");
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称, 负责人) VALUES (@w, N'检验库', N'001')", ("@w", w));
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 库存, 购制, 缺省仓库) VALUES (@m, N'检验件', 'S', 'M', @w)", ("@m", item), ("@w", w));
		fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 库存单位) VALUES (@m, N'PCS')", ("@m", item));
		fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 使用状态) VALUES (@m, 1)", ("@m", item));
		fx.Execute("INSERT INTO 仓储库存_平均成本 (仓库编号, 物料编号, 现有量) VALUES (@w, @m, 10)", ("@m", item), ("@w", w));
		fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 批次编号, 现有数量) VALUES (@m, @w, N'**********', 10)", ("@m", item), ("@w", w));
		var top = Jobs.OpenEntry(fx.Login(), "检验作业", "Quality/Productiontask/create.aspx").Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		var head = top.Get(Script(top, "frame_main_top\"\\].location=\"([^\"]*)\""));
		var lines = top.Get(Script(top, "frame_main_down\"\\].location=\"([^\"]*)\""));
		string no = head.Form()["txtScrapOddNumber"];
		// Item first, then quantity 3, each posted as a cell change.
		foreach (var (name, value) in new[] { ("Name0Row1", item), ("Name0Row6", "3") })
		{
			var f = lines.Form();
			f[name] = value; f["HiddenCommonLocation"] = name; f["HiddenCommon"] = "";
			lines = f.Submit();
		}
		var l = lines.Form();
		// "3x" is typed without posting the cell, so the lines submit during 保存 must refuse it,
		// and no slip header is stored.
		l["Name0Row6"] = "3x"; l["HiddenCommonLocation"] = ""; l["HiddenCommon"] = "";
		top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		Assert.True(head.Form().Submit().HasScript("create_main_downAdd"));
		var r = l.Submit();
		Assert.Contains("第1行输入的数量类型出错，请重新输入！", r.Alerts);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务主表 WHERE 业务编号 = 'OBS' AND 单据编号 = @n", ("@n", no)));
	}

	/// <summary>检验资料修改 (edit.aspx): a query to an end inspection without an end line takes all of its
	/// lines, empty quantities included; a refused query leaves nothing to 修改.</summary>
	[Fact]
	public void The_inspection_edit_query_takes_the_whole_end_inspection_and_a_refused_query_runs_nothing()
	{
		string no = Key("E");
		// Two processed lines (status 3) of 5 and 4.
		fx.Execute("INSERT INTO 质量检验_检验主表 (检验单号, 行号, 厂商类别, 物料编号, 检验日期, 状态, 到货数量, 应检数量) VALUES (@n, 1, 'V', N'QE1', '2026-03-03', '3', 5, 5), (@n, 2, 'V', N'QE1', '2026-03-03', '3', 4, 4)", ("@n", no));
		var j = Jobs.Open(fx.Login(), "检验作业", "Quality/Purchasetask/edit.aspx");
		var q = j.Top.Form();
		// Only an end number and an empty end date: the query is refused, and 修改 then finds
		// nothing.
		q["txtEndOddnumber"] = no; q["txtEndDate"] = "";
		var top = q.Toolbar("Toolbar1", "btnQuery");
		Assert.Contains("结束检验日期栏必须填入！", top.Alerts);
		Assert.Contains("此时没有记录需要修改", top.Form().Toolbar("Toolbar1", "btnEdit").Alerts);

		q = top.Form();
		// Start and end number and a date, but no end line; the query must still take both lines.
		q["txtStartOddnumber"] = no; q["txtEndOddnumber"] = no; q["txtEndDate"] = "2099/12/31";
		top = q.Toolbar("Toolbar1", "btnQuery");
		var main = top.Browser.Post(new Uri(j.Main.Url, Script(top, "edit_main.action=\"([^\"]*)\"")), j.Main.Form().Fields);
		Assert.Equal(200, main.Status);
		Assert.Equal(2, main.Text.Split(no).Length - 1);
	}

	/// <summary>A day picked in the date picker that no page took back (Session["Date"] left over) does not
	/// stop 检验结果录入's query window: it opens, and a double-click still opens the inspection picker.</summary>
	[Fact]
	public void A_date_left_by_another_picker_does_not_stop_the_inspection_query_window()
	{
		var b = fx.Login();
		var cal = b.Get("BaseInfo/CorporationInfo/calendardate_dialog.aspx").Frame("frame_dialog");
		// A day is picked in a calendar of another module, which leaves a date behind.
		Assert.True(Jobs.Returned(cal.Form().PostBack("Calendar1", (new DateTime(2026, 3, 7) - new DateTime(2000, 1, 1)).Days.ToString())));
		var entry = Jobs.OpenEntry(b, "检验作业", "Quality/Purchasetask/update.aspx");
		Assert.True(entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnQuery").HasScript("update_QueryWindow.aspx"));
		var q = entry.Get("update_QueryWindow.aspx").Frame("main");
		Assert.Equal(200, q.Status);
		var f = q.Form();
		// HiddenCommon set to 起始检验单号 plays the double-click on that field.
		f["HiddenCommon"] = "起始检验单号";
		Assert.True(f.Submit().HasScript("edit_choose.aspx"));
	}

	/// <summary>A number picker of a 检验作业 form closed without a pick, with a day left in the session by another
	/// page's calendar: the form's next postback answers, and its own calendar opens.</summary>
	[Theory]
	[InlineData("Quality/Purchasetask/inventory.aspx", "main", "起始检验单号", "起始收料日期")]
	[InlineData("Quality/Purchasetask/subcontract.aspx", "main", "结束检验单号", "结束收料日期")]
	[InlineData("Quality/Purchasetask/edit.aspx", "frame_top", "起始检验单号", "起始检验日期")]
	[InlineData("Quality/Productiontask/confirm.aspx", "main", "起始单据单号", "起始单据日期")]
	public void A_number_picker_closed_unpicked_with_a_day_left_over_does_not_break_the_form(string entry, string frame, string number, string day)
	{
		var b = fx.Login();
		var cal = b.Get("BaseInfo/CorporationInfo/calendardate_dialog.aspx").Frame("frame_dialog");
		Assert.True(Jobs.Returned(cal.Form().PostBack("Calendar1", (new DateTime(2026, 3, 7) - new DateTime(2000, 1, 1)).Days.ToString())));
		var f = Jobs.OpenEntry(b, "检验作业", entry).Frame(frame).Form();
		// The number picker is opened and the form answered again without a pick.
		f["HiddenCommon"] = number;
		var opened = f.Submit();
		Assert.Equal(200, opened.Status);
		f = opened.Form();
		// Then the date field's double-click must still script the calendar open.
		f["HiddenCommon"] = day;
		var again = f.Submit();
		Assert.Equal(200, again.Status);
		Assert.True(again.HasScript("calendardate_dialog.aspx"), string.Join("\n", again.Scripts));
	}

	[Fact]
	public void A_batch_managed_line_of_a_production_inspection_takes_its_batch_from_the_batch_picker()
	{
		string item = Key("QC"), w = Key("W"), batch = Key("B");
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称, 负责人) VALUES (@w, N'检验库', N'001')", ("@w", w));
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 库存, 购制, 缺省仓库) VALUES (@m, N'批次件', 'S', 'M', @w)", ("@m", item), ("@w", w));
		fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 库存单位) VALUES (@m, N'PCS')", ("@m", item));
		// 批次管理 1 makes the item batch-managed, with 5 in stock under its batch.
		fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 使用状态, 批次管理) VALUES (@m, 1, 1)", ("@m", item));
		fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 批次编号, 现有数量) VALUES (@m, @w, @b, 5)", ("@m", item), ("@w", w), ("@b", batch));

		var top = Jobs.OpenEntry(fx.Login(), "检验作业", "Quality/Productiontask/create.aspx").Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		var f = top.Get(Script(top, "frame_main_down\"\\].location=\"([^\"]*)\"")).Form();
		f["Name0Row1"] = item; f["HiddenCommonLocation"] = "Name0Row1";
		var lines = f.Submit();
		// The batch cell is still empty after the item is entered.
		Assert.Equal("", lines.Form()["Name0Row4"]);
		// HiddenCommonLocation is cleared before HiddenCommon names the batch cell for the picker.
		var back = Pick(lines, "Name0Row4", "create_groupnumber_choose.aspx", "批次编号", batch, g => g["HiddenCommonLocation"] = "");
		Assert.Equal(batch, back.Form()["Name0Row4"]);
	}

	[Theory]
	[InlineData("Quality/Purchasetask/edit.aspx", "frame_main")]
	[InlineData("Quality/Purchasetask/update.aspx", "frame_left")]
	[InlineData("Quality/Purchasetask/create.aspx", null)]
	public void The_other_entries_open_from_the_menu(string entry, string frame)
	{
		var page = Jobs.OpenEntry(fx.Login(), "检验作业", entry);
		// create.aspx is only checked to open; the other entries must also load the named frame.
		if (frame != null)
			Assert.Equal(200, page.Frame(frame).Status);
	}
}
