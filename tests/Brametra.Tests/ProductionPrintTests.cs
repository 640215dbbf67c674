/*
 * Drives the production print and query pages through a logged-in test browser and checks what
 * reaches the shared preview. A typical test inserts rows with fx.Execute, opens a menu entry, and
 * types or picks values. It then clicks a toolbar button and asserts the report file name and the
 * selection formula shown in the preview's main frame. A pick always takes three round trips: a
 * post that makes the page script a dialog, a double-click on a row of the dialog's list, and a
 * post back that copies the pick into the box. Query follows the frame URLs that the toolbar
 * frame's scripts set after its dialog returns.
 */
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// Production/OrderPrint (生产控制 / 生产订单打印) and Production/Print (生产报表, besides 打印工序日程 in
/// RoleDatePrintTests): each print job hands its Crystal report and the selection formula computed from
/// the user's choices to the shared preview (CommonPage/Print/Default.htm); the two queries list orders
/// on the left and the chosen order's lines on the right. Each test seeds its own rows under fresh keys.
/// </summary>
[Collection("brametra")]
public class ProductionPrintTests
{
	/// <summary>
	/// Menu group names passed to Jobs.OpenEntry; Query always opens its entry under Orders.
	/// </summary>
	const string Orders = "生产订单打印", Reports = "生产报表";
	/// <summary>
	/// Shared through the "brametra" collection; supplies Login, Execute and Scalar against the
	/// test database.
	/// </summary>
	readonly BrametraFixture fx;
	public ProductionPrintTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>A fresh 9-character key; "0" sorts it before the other modules' orders.</summary>
	static string Key() => "0" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();

	/// <summary>
	/// Inserts one reviewed order line with fixed quantities (10 planned, 4 done), 2031 dates,
	/// department 01 and sales order S1; only the order, line, status and item vary.
	/// </summary>
	void Reviewed(string order, int line, string status, string item = "PPT-1")
	{
		fx.Execute("INSERT INTO 生产控制_已审订单 (生产订单号, 行号, 类型, 状态, 物料编号, 库存单位, 生产数量, 完工数量, 预开工日, 预完工日, 生产部门, 销售订单号, 销售订单行号) " +
			"VALUES (@o, @l, 'M', @s, @m, N'件', 10, 4, '2031-5-1', '2031-5-20', N'01', N'S1', 1)",
			("@o", order), ("@l", line), ("@s", status), ("@m", item));
		// The item row is created only when missing, so repeated calls with the default PPT-1
		// share one item named 打印件, which the completion query test looks for in the lines text.
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_基本档案 WHERE 物料编号 = @m", ("@m", item)) == 0)
			fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格) VALUES (@m, N'打印件', N'')", ("@m", item));
	}

	/// <summary>The form of an entry page of a menu group (the entry's frame_main).</summary>
	static Page Entry(Browser b, string group, string entry)
	{
		// Jobs.OpenEntry returns the framed entry page; the fields and toolbar live in its
		// frame_main.
		var form = Jobs.OpenEntry(b, group, entry).Frame("frame_main");
		Assert.Equal(200, form.Status);
		return form;
	}

	/// <summary>
	/// The returned page is either the preview or the same form carrying Alerts when validation
	/// refuses the print.
	/// </summary>
	static Page Print(Page form, Action<Form> fill)
	{
		var f = form.Form();
		fill(f);
		return f.Toolbar("Toolbar1", "btnPrint");
	}

	/// <summary>The report and formula the preview shows.</summary>
	static string Shown(Page preview)
	{
		// The main frame's text carries both the .rpt name and the formula, so tests assert on
		// substrings of it.
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		return preview.Frame("main").Text;
	}

	/// <summary>A double-click on a row of a list: the grid posts the row as clicked and double-clicked.</summary>
	static Page DblClick(Page list, int row)
	{
		// Jobs.RowIndex gives a negative index when the key is absent; the message dumps the list
		// so a missing seed row is visible.
		Assert.True(row >= 0, "row not in\n" + list.Text);
		var f = list.Form();
		// The grid reads these hidden fields: the same row is both clicked and double-clicked,
		// with Ctrl and Shift off so that only that row is selected, and column 0 is given as the
		// clicked column.
		f["DataGridPro1_iMouseClickedRowIndex"] = row.ToString();
		f["DataGridPro1_bCtrl"] = "false";
		f["DataGridPro1_bShift"] = "false";
		f["DataGridPro1_iMouseDblClickedRowIndex"] = row.ToString();
		f["DataGridPro1_iMouseDblClickedColumnIndex"] = "0";
		return f.Submit();
	}

	/// <summary>
	/// Resolves the relative URL against the form's page and posts its current field values, so
	/// boxes already filled travel with the request.
	/// </summary>
	static Page PostTo(Form f, string url) => f.Page.Browser.Post(new Uri(f.Page.Url, url), f.Fields);

	/// <summary>Double-click on a box of an OrderPrint form (db=true), double-click the row of
	/// <paramref name="key"/> in the dialog's list frame, and the form's post back (db=false).</summary>
	static Page Pick(Page form, string page, string box, string dialog, string header, string key)
	{
		// db=true with txtdb naming the box is what makes the page answer with a script that opens
		// the dialog.
		var opened = PostTo(form.Form(), page + "?db=true&txtdb=" + box);
		Assert.True(opened.HasScript(dialog), string.Join("\n", opened.Scripts));
		var list = opened.Get(dialog).Frame("frame_main");
		// The double-click's response must report a return; the value is then picked up only by
		// the db=false post below.
		Assert.True(Jobs.Returned(DblClick(list, Jobs.RowIndex(list, header, key))));
		// Posting the form from the db=true response, not the original, keeps the fields the
		// server sent back with it.
		return PostTo(opened.Form(), page + "?db=false");
	}

	/// <summary>The query dialog's 确定 with a start and end value; the toolbar frame then posts itself
	/// and sends the left and main frames to the lists of that kind: both pages are returned after a
	/// click on the left list's first row (the main frame's form is submitted, as the left page asks).</summary>
	static (Page List, Page Lines) Query(Browser b, string entry, string dialog, string from, string to)
	{
		// The query dialog is opened from the top frame's toolbar, not from frame_main.
		var q = Jobs.OpenEntry(b, Orders, entry).Frame("frame_top").Form().Toolbar("Toolbar1", "btnQuery");
		Assert.True(q.HasScript(dialog), string.Join("\n", q.Scripts));
		var d = q.Get(dialog).Frame("frame_dialog");
		// A first 确定 with both boxes empty must be refused before the range is filled in and the
		// button clicked again.
		Assert.Contains("此栏位不可为空！", d.Form().Toolbar("Toolbar1", "btnYes").Alerts);
		var yes = d.Form();
		yes["TextBox1"] = from;
		yes["TextBox2"] = to;
		Assert.True(Jobs.Returned(yes.Toolbar("Toolbar1", "btnYes")));

		// After the dialog returns, the toolbar frame's resubmit answers with scripts that set
		// each frame's location; Url pulls the quoted target, e.g.
		// frames["frame_left"].location="a.aspx" gives a.aspx.
		var scripts = string.Join("\n", q.Form().Submit().Scripts);
		string Url(string frame) => System.Text.RegularExpressions.Regex.Match(scripts, "frames\\[\"" + frame + "\"\\]\\.location=\"([^\"]+)\"").Groups[1].Value;
		var list = q.Get(Url("frame_left"));
		var main = q.Get(Url("frame_main"));
		Assert.Equal(200, list.Status);
		Assert.Equal(200, main.Status);
		// Only when the start key is the first row is that row clicked; the response is discarded,
		// and the main frame's own form is submitted to load the lines of the clicked order.
		if (Jobs.RowIndex(list, "生产订单号", from) == 0)
		{
			var lf = list.Form();
			lf["DataGridPro1_iMouseClickedRowIndex"] = "0";
			lf["DataGridPro1_bCtrl"] = "false";
			lf["DataGridPro1_bShift"] = "false";
			lf.Submit();
		}
		return (list, main.Form().Submit());
	}

	// ---------------------------------------------------------------- 生产订单打印

	[Fact]
	public void Print_orders_picks_the_range_from_the_open_order_list()
	{
		string a = Key(), z = Key();
		// Keys are random, so they are ordered by ordinal comparison to make a the start and z the
		// end of a valid range.
		if (string.CompareOrdinal(a, z) > 0)
			(a, z) = (z, a);
		Reviewed(a, 2, "5");
		Reviewed(z, 1, "6");
		var form = Entry(fx.Login(), Orders, "Production/OrderPrint/printorder.aspx");

		// An empty end number alone is enough for the page to refuse the print.
		var refused = Print(form, f => f["txtno2"] = "");
		Assert.Contains("此栏位不可为空！", refused.Alerts);

		form = Pick(form, "printorder_frame.aspx", "txtno1", "Select_ProOrder_Dialog.aspx", "生产订单号", a);
		form = Pick(form, "printorder_frame.aspx", "txtno2", "Select_ProOrder_Dialog.aspx", "生产订单号", z);
		Assert.Equal(a, form.Form()["txtno1"]);
		Assert.Equal("2", form.Form()["txtseq1"]);
		Assert.Equal(z, form.Form()["txtno2"]);
		// With no start date the formula carries only the end-date bound, as the assertion below
		// requires.
		var shown = Shown(Print(form, f => { f["txtDate1"] = ""; f["txtDate2"] = "2031-12-31"; }));
		Assert.Contains("printorder1.rpt", shown);
		Assert.Contains("{生产控制_已审订单.生产订单号} >= '" + a + "' AND {生产控制_已审订单.生产订单号} <= '" + z + "' AND {生产控制_已审订单.预开工日} <= #2031-12-31#", shown);
	}

	[Fact]
	public void Print_reviewed_orders_hands_every_range_to_the_report()
	{
		// Nothing is seeded: the values are typed straight into the boxes and only the formula
		// text is checked.
		var form = Entry(fx.Login(), Orders, "Production/OrderPrint/printyesorder.aspx");
		var shown = Shown(Print(form, f =>
		{
			f["txtno1"] = "A1"; f["txtno2"] = "A9";
			f["txtDate2"] = "2031-6-30"; f["txtDate3"] = "2031-1-1"; f["txtDate4"] = "2031-7-31";
			f["txtdept2"] = "09"; f["txtStuff2"] = "Z";
		}));
		Assert.Contains("printyesorder1.rpt", shown);
		// Contains is used, so the formula may go on past the department clause.
		Assert.Contains("{生产控制_已审订单.生产订单号} >= 'A1' AND {生产控制_已审订单.生产订单号} <= 'A9' AND {生产控制_已审订单.预开工日} <= #2031-6-30#" +
			" AND {生产控制_已审订单.预完工日} >= #2031-1-1# AND {生产控制_已审订单.预完工日} <= #2031-7-31# AND {生产控制_已审订单.生产部门} <= '09'", shown);
	}

	[Fact]
	public void Print_unreviewed_orders_by_order_number_after_switching_the_kind()
	{
		string a = Key();
		fx.Execute("INSERT INTO 生产控制_未审订单 (生产订单号, 行号, 类型, 物料编号, 生产数量) VALUES (@o, 1, 'M', N'PPT-1', 3)", ("@o", a));
		var form = Entry(fx.Login(), Orders, "Production/OrderPrint/printnoorder.aspx");
		var f = form.Form();
		// Value "3" is the third item, posted as RadioButtonList1$2 (indexes start at 0); the
		// report name printnoorder3.rpt follows the chosen kind.
		f["RadioButtonList1"] = "3";
		form = f.PostBack("RadioButtonList1$2");
		Assert.Null(form.Document.GetElementById("txtSale2"));
		form = Pick(form, "printnoorder_frame.aspx", "txtNo2", "Select_ProductionID_Dialog.aspx", "生产订单号", a);
		Assert.Equal(a, form.Form()["txtNo2"]);
		// Keys start with "0", so a start of "0" puts the picked order inside the range.
		var shown = Shown(Print(form, x => x["txtNo1"] = "0"));
		Assert.Contains("printnoorder3.rpt", shown);
		Assert.Contains("{生产控制_未审订单.生产订单号} >= '0' AND {生产控制_未审订单.生产订单号} <= '" + a + "'", shown);
	}

	[Fact]
	public void Print_locked_orders_by_a_sales_order_picked_from_the_open_sales_lines()
	{
		string sale = Key();
		// Status OP puts this line in the list the sales-order picker shows.
		fx.Execute("INSERT INTO 销售订单_订单子表 (销售订单号, 行号, 物料编号, 销售单位, 数量, 客户编号, 状态) VALUES (@s, 1, N'PPT-1', N'件', 5, N'C1', N'OP')", ("@s", sale));
		var form = Entry(fx.Login(), Orders, "Production/OrderPrint/printlock.aspx");
		var f = form.Form();
		f["RadioButtonList1"] = "2";
		// Choosing the second item (RadioButtonList1$1) switches the form to sales orders, which
		// the label in TextBox4 then shows.
		form = f.PostBack("RadioButtonList1$1");
		Assert.Equal("起始 销售订单号码：", form.Form()["TextBox4"]);
		form = Pick(form, "printlock_frame.aspx", "TextBox2", "selectsaleno_dialog.aspx", "销售订单号", sale);
		Assert.Equal(sale, form.Form()["TextBox2"]);
		var shown = Shown(Print(form, x => { x["TextBox1"] = "S1"; x["txtDate2"] = "2031-8-1"; }));
		Assert.Contains("printlock1.rpt", shown);
		// The end date typed as 2031-8-1 appears in the formula with leading zeros and a time
		// part.
		Assert.Contains("{生产控制_锁定母件.销售订单号} >= 'S1' AND {生产控制_锁定母件.销售订单号} <= '" + sale + "' AND {生产控制_锁定母件.预完工日} <= #2031-08-01 00:00:00#", shown);
	}

	[Fact]
	public void Print_completion_by_an_order_picked_or_by_item_of_closed_orders()
	{
		string a = Key();
		Reviewed(a, 1, "5");
		var form = Entry(fx.Login(), Orders, "Production/OrderPrint/printcomplete.aspx");
		// TextBox3 holds the name of the kind of number the boxes filter on; by default it names
		// the order number.
		Assert.Equal("生产订单号", form.Form()["TextBox3"]);
		form = Pick(form, "printcomplete_frame.aspx", "TextBox2", "Select_OpenOrderID_Dialog.aspx", "生产订单号", a);
		Assert.Equal(a, form.Form()["TextBox2"]);
		var shown = Shown(Print(form, f => f["TextBox1"] = ""));
		Assert.Contains("printcomplete1.rpt", shown);
		// The default kind prints orders whose status is neither 9 nor 0; an empty start drops the
		// lower bound.
		Assert.Contains("{生产控制_已审订单.生产订单号} <= '" + a + "' AND {生产控制_已审订单.状态}<>9 AND {生产控制_已审订单.状态}<>0", shown);

		shown = Shown(Print(form, f =>
		{
			f.Select("DropDownList1", "物料编号");
			// The test browser runs no scripts, so the value onchange would write is set by hand.
			f["TextBox3"] = "物料编号";     // as the list's onchange (OnKind) sets it
			f["RadioButtonList1"] = "2";
			f["TextBox2"] = "M-9";
		}));
		Assert.Contains("printcomplete3.rpt", shown);
		// Switching to item number and the second radio item gives report 3 and keeps only status
		// 9.
		Assert.Contains("{生产控制_已审订单.物料编号} <= 'M-9' AND {生产控制_已审订单.状态} = 9", shown);
	}

	[Fact]
	public void Completion_query_lists_the_orders_in_range_and_the_lines_of_the_one_clicked()
	{
		string a = Key();
		Reviewed(a, 1, "5");
		Reviewed(a, 2, "5");
		var (list, lines) = Query(fx.Login(), "Production/OrderPrint/querycomplete.aspx", "querycomplete_selectframe_dialog.aspx", a, a);
		Assert.Contains("querycomplete_left_open.aspx", list.Url.AbsolutePath);
		Assert.Equal(0, Jobs.RowIndex(list, "生产订单号", a));
		Assert.Equal(1, Jobs.RowIndex(lines, "行号", "2"));
		Assert.Contains("打印件", lines.Text);
	}

	[Fact]
	public void Locked_order_query_lists_the_locked_orders_and_their_lines()
	{
		string a = Key();
		// The item number reuses the order key, and the name 锁定件 ties the lines text to this
		// test's rows.
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格) VALUES (@m, N'锁定件', N'')", ("@m", a));
		foreach (var line in new[] { 1, 2 })
			fx.Execute("INSERT INTO 生产控制_锁定母件 (生产订单号, 行号, 类型, 物料编号, 销售订单号, 销售订单行号, 生产数量, 库存单位, 预开工日, 预完工日) " +
				"VALUES (@o, @l, 'M', @o, N'S1', 1, 5, N'件', '2031-5-1', '2031-5-9')", ("@o", a), ("@l", line));
		var (list, lines) = Query(fx.Login(), "Production/OrderPrint/querylock.aspx", "querylock_dialog.aspx", a, a);
		Assert.Contains("querylock_left_orderid.aspx", list.Url.AbsolutePath);
		Assert.Equal(0, Jobs.RowIndex(list, "生产订单号", a));
		Assert.Equal(1, Jobs.RowIndex(lines, "行号", "2"));
		Assert.Contains("锁定件", lines.Text);
	}

	[Fact]
	public void Reviewed_orders_take_a_start_date_picked_while_only_the_completion_dates_are_filled()
	{
		var form = Entry(fx.Login(), Orders, "Production/OrderPrint/printyesorder.aspx");
		var f = form.Form();
		f["txtDate3"] = "2031-1-1"; f["txtDate4"] = "2031-7-31";
		// Double-clicking the start-date box opens a calendar dialog from the Order pages.
		var opened = PostTo(f, "printyesorder_frame.aspx?db=true&txtdb=txtDate1");
		Assert.True(opened.HasScript("../Order/SelectStockData_dialog.aspx"), string.Join("\n", opened.Scripts));
		var cal = opened.Get("../Order/SelectStockData_dialog.aspx").Frame("main");
		// An ASP.NET Calendar's postback argument is the day count since 2000-01-01; 2031-02-01
		// gives 11354.
		cal.Form().PostBack("Calendar1", (new DateTime(2031, 2, 1) - new DateTime(2000, 1, 1)).Days.ToString());
		var back = PostTo(opened.Form(), "printyesorder_frame.aspx?db=false");
		Assert.Equal(200, back.Status);
		// Only the year is checked, since the format the calendar writes is not asserted; txtDate4
		// must come back unchanged.
		Assert.Contains("2031", back.Form()["txtDate1"]);
		Assert.Equal("2031-7-31", back.Form()["txtDate4"]);
	}

	// ---------------------------------------------------------------- 领料打印查询

	[Fact]
	public void Limited_issue_range_print_totals_the_fractional_costs_of_every_order_line()
	{
		// a and z share the prefix k and end in A and B, so a < z without sorting.
		string k = Key(), a = k + "A", z = k + "B", part = "P" + k;
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格) VALUES (@m, N'垫片', N'')", ("@m", part));
		fx.Execute("INSERT INTO 物料档案_成本档案 (物料编号, 平均成本, 计划成本) VALUES (@m, 2.5, 2.5)", ("@m", part));
		foreach (var o in new[] { a, z })
		{
			Reviewed(o, 1, "6");
			// Both orders get one line of the same part: 6 required and 4 already issued.
			fx.Execute("INSERT INTO 生产控制_限额领料 (子项编号, 生产订单号, 生产订单行号, 应领数量, 已领数量) VALUES (@m, @o, 1, 6, 4)", ("@m", part), ("@o", o));
		}
		// On this entry the form sits one frame deeper, in printorder_frame.
		var form = Entry(fx.Login(), "领料打印查询", "Production/MaterielPrint/printorder.aspx").Form("printorder_frame");
		form.Select("ddlPrint", "顺序，分项打印");
		// Changing the print mode posts back, so the form is read again from the response before
		// the ranges are filled.
		form = form.PostBack("ddlPrint").Form("printorder_frame");
		form["txtStartProductID"] = a; form["txtStartSeqID"] = "1";
		form["txtEndProductID"] = z; form["txtEndSeqID"] = "1";
		var shown = Shown(form.Toolbar("Toolbar1", "btnOk"));
		Assert.Contains("printorderB.rpt", shown);
		// 2 lines x 6 at 2.5 = 30, 2 x 4 at 2.5 = 20
		Assert.Matches("标准成本总计30(\\.0+)?参数", shown);
		Assert.Matches("实际成本总计20(\\.0+)?参数", shown);
		// The difference is standard minus actual, 30 - 20 = 10; the patterns allow trailing
		// decimal zeros.
		Assert.Matches("差异成本总计10(\\.0+)?($|参数)", shown);
	}

	[Fact]
	public void Requirement_print_opens_after_a_pick_left_by_a_closed_picker()
	{
		string a = Key();
		Reviewed(a, 1, "6");
		var b = fx.Login();
		Page Want() => Entry(b, "领料打印查询", "Production/MaterielPrint/printwant.aspx");
		// Submitting with HiddenCommon naming the start box is what makes the page script the
		// order picker.
		Page Open(Page form)
		{
			var f = form.Form("printwant_frame");
			f["HiddenCommon"] = "起始单号";
			var opened = f.Submit();
			Assert.True(opened.HasScript("querywant_choose.aspx"), string.Join("\n", opened.Scripts));
			var list = opened.Get("querywant_choose.aspx").Frame("frame_main");
			Assert.True(Jobs.Returned(DblClick(list, Jobs.RowIndex(list, "生产订单号", a))));
			return opened;
		}
		// picked, but the page never posts back (its window was closed): the pick stays in the session
		Open(Want());
		// Reopening the entry must still show an empty start box even though an earlier pick is
		// held.
		var form = Want();
		Assert.Equal("", form.Form("printwant_frame")["txtStartProductID"]);
		// Only the post back after a second pick copies the order into the start box.
		var back = Open(form).Form("printwant_frame").Submit();
		Assert.Equal(a, back.Form("printwant_frame")["txtStartProductID"]);
	}

	// ---------------------------------------------------------------- 生产报表

	[Fact]
	public void Efficiency_prints_a_date_and_work_centre_range_and_needs_an_end_centre()
	{
		string wc = Key();
		fx.Execute("INSERT INTO 基础信息_工作中心 (工作中心编号, 工作中心名称) VALUES (@w, N'装配线')", ("@w", wc));
		var form = Entry(fx.Login(), Reports, "Production/Print/Efficiency.aspx");
		// Any non-empty alert counts as the refusal when the end centre is empty.
		Assert.Contains(Print(form, f => { f["txtEndCenter"] = ""; f["txtEndDate"] = "2031-1-1"; }).Alerts, a => a.Length > 0);
		form = PickPrint(form, "txtEndCenter", "wkcenter.aspx", "工作中心编号", wc);
		Assert.Equal(wc, form.Form()["txtEndCenter"]);
		var shown = Shown(Print(form, f => { f["txtStartCenter"] = "0"; f["txtEndDate"] = "2031-1-31"; }));
		Assert.Contains("CrystalReport6.rpt", shown);
		// With no start date given, the formula starts from 1900-1-1.
		Assert.Contains("{生产控制_工序完工.单据日期}>= CDate('1900-1-1') AND {生产控制_工序完工.单据日期}<=CDate('2031-1-31') " +
			"AND {工艺路线_工序隶属.工作中心}>='0' AND {工艺路线_工序隶属.工作中心}<='" + wc + "'", shown);
	}

	[Fact]
	public void Subcontract_slips_are_picked_by_document_number()
	{
		string a = Key(), z = Key();
		// Two slips are listed; a must appear, while only z is double-clicked.
		fx.Execute("INSERT INTO 生产控制_工序外协 (单据编号, 单据行号, 外协厂编号) VALUES (@a, 1, N'V1'), (@z, 2, N'V2')", ("@a", a), ("@z", z));
		var list = Jobs.OpenEntry(fx.Login(), Reports, "Production/Print/docno.aspx").Frame("frame_dialog");
		Assert.True(Jobs.RowIndex(list, "单据编号", a) >= 0);
		Assert.True(Jobs.Returned(DblClick(list, Jobs.RowIndex(list, "单据编号", z))));
	}

	/// <summary>Double-click on a Print form's box (Hidden1 = the box), pick the row of key in the
	/// dialog, and the form's post back that copies the pick into the box.</summary>
	static Page PickPrint(Page form, string box, string dialog, string header, string key)
	{
		var f = form.Form();
		// Hidden1 names the box; submitting the form stands for the double-click, and the final
		// submit copies the pick into that box.
		f["Hidden1"] = box;
		var opened = f.Submit();
		Assert.True(opened.HasScript(dialog), string.Join("\n", opened.Scripts));
		var list = opened.Get(dialog).Frame("frame_dialog");
		Assert.True(Jobs.Returned(DblClick(list, Jobs.RowIndex(list, header, key))));
		return opened.Form().Submit();
	}

	[Fact]
	public void Completion_slips_print_the_range_picked_from_the_slips()
	{
		string a = Key();
		fx.Execute("INSERT INTO 生产控制_工序完工 (单据编号, 单据行号, 单据日期, 生产订单号, 工序名称) VALUES (@a, 1, '2031-2-2', N'P1', N'装配')", ("@a", a));
		var form = Entry(fx.Login(), Reports, "Production/Print/rolebill.aspx");
		// Month 13 is not a valid date, so the print is refused with 格式错误!.
		Assert.Contains("格式错误!", Print(form, f => { f["txtStartDate"] = "2031-13-1"; f["txtEndDate"] = "2031-3-1"; }).Alerts);
		form = PickPrint(form, "txtEndId", "publicframe.aspx", "单据编号", a);
		Assert.Equal(a, form.Form()["txtEndId"]);
		var shown = Shown(Print(form, f => { f["txtStartDate"] = "2031-2-1"; f["txtEndDate"] = "2031-3-1"; }));
		Assert.Contains("CrystalReport1.rpt", shown);
		Assert.Contains("{生产控制_工序完工.单据日期}>= CDate('2031-2-1') AND {生产控制_工序完工.单据日期}<=CDate('2031-3-1') " +
			"AND {生产控制_工序完工.生产订单号}>='' AND {生产控制_工序完工.生产订单号}<='" + a + "'", shown);
	}

	[Fact]
	public void Operation_exceptions_print_the_operation_range_picked()
	{
		string op = Key();
		fx.Execute("INSERT INTO 工艺路线_工序隶属 (工序编号, 工序名称, 工作中心) VALUES (@o, N'检验', N'WC1')", ("@o", op));
		var form = Entry(fx.Login(), Reports, "Production/Print/roleexception.aspx");
		// The picker lists operations by their number; the pick goes into the start box.
		form = PickPrint(form, "txtStartId", "prcode.aspx", "工序编号", op);
		Assert.Equal(op, form.Form()["txtStartId"]);
		var shown = Shown(Print(form, f => { f["txtEndId"] = "Z"; f["txtEndDate"] = "2031-4-30"; }));
		Assert.Contains("CrystalReport3.rpt", shown);
		Assert.Contains("{生产控制_工序不良.工序名称}>='" + op + "' AND {生产控制_工序不良.工序名称}<='Z'", shown);
	}

	[Fact]
	public void Operation_material_opens_from_the_menu()
	{
		var page = Jobs.OpenEntry(fx.Login(), Reports, "Production/Print/rolemateriel.aspx");
		// Only the page's title text is checked; no print is run.
		Assert.Contains("打印工序用料", page.Text);
	}
}
