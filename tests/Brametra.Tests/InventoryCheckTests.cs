/*
 * Drives the stocktake (盘点) and finished-goods receipt (完工入库) pages through the fixture's browser
 * and checks the results both in the pages' alerts and in the database. Seed and ProductionOrder
 * write starting rows straight through SqlClient. Stocktake tests go Seed, then FreezeDepot or
 * frostclass, then EnterCounts, then checkupdate. Receipt tests build documents with Add, Line and
 * Save, which NoOrder wraps, and then post them with Confirm. Every helper logs in again, so each
 * page call runs in a fresh session unless a test reuses one browser on purpose.
 */
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// inventory/Check (仓储库存 / 盘点) and inventory/Complete (完工入库): freezing stock into stocktake rows, entering
/// the counts, posting them to stock, the six stocktake prints; finished-goods receipts and returns and their
/// confirmations. Each test seeds its own items and warehouse with keys no other test uses.
/// </summary>
[Collection("brametra")]
public class InventoryCheckTests
{
	/// <summary>
	/// Shared by every class in the "brametra" collection; it supplies Login, the SQL helpers and
	/// RepoRoot.
	/// </summary>
	readonly BrametraFixture fx;
	public InventoryCheckTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Check is the menu group handed to Main and Jobs.Open, and Dir is the page path under the
	/// site root.
	/// </summary>
	const string Check = "盘点";
	const string Dir = "inventory/Check/";

	/// <summary>Stock items (库存 'S', class <paramref name="cls"/>), a warehouse and on-hand rows of the given quantities
	/// in it. The on-hand rows are written through SqlClient: they stand for stock put in by earlier receipts.</summary>
	void Seed(string depot, string cls, params (string Item, double Qty)[] items)
	{
		// Deleting before inserting makes Seed repeatable, so a rerun starts from an empty
		// warehouse with no leftover on-hand or stocktake rows.
		fx.Execute("DELETE FROM 仓储库存_仓库编号 WHERE 仓库编号 = @d", ("@d", depot));
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (自动编号, 仓库编号, 仓库名称, 负责人, 所属部门) VALUES (NEWID(), @d, '盘点仓', '001', '01')", ("@d", depot));
		fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 仓库编号 = @d", ("@d", depot));
		fx.Execute("DELETE FROM 仓储库存_盘点数量 WHERE 仓库编号 = @d", ("@d", depot));
		// Each quantity is written twice, as the item total (数量档案) and as the per-warehouse
		// on-hand row with an empty batch. Tests read whichever table the page under test updates.
		foreach (var (item, qty) in items)
		{
			fx.Execute("DELETE FROM 物料档案_基本档案 WHERE 物料编号 = @i", ("@i", item));
			fx.Execute("DELETE FROM 物料档案_数量档案 WHERE 物料编号 = @i", ("@i", item));
			// The default warehouse is the seeded depot, and 物料分类 is what frostclass matches in
			// class mode.
			fx.Execute("INSERT INTO 物料档案_基本档案 (自动编号, 物料编号, 物料名称, 库存, 购制, 缺省仓库, 物料分类) VALUES (NEWID(), @i, '盘点件', 'S', 'M', @d, @c)",
				("@i", item), ("@d", depot), ("@c", cls));
			fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 库存单位, 采购单位, 采购库存比, 现有数量) VALUES (@i, '个', '个', 1, @q)", ("@i", item), ("@q", qty));
			fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 批次编号, 现有数量) VALUES (@i, @d, '', @q)", ("@i", item), ("@d", depot), ("@q", qty));
		}
	}

	/// <summary>The single-frame page of an entry (frame "main"), opened from the menu.</summary>
	Form Main(string group, string entry) => Jobs.OpenEntry(fx.Login(), group, entry).Frame("main").Form();

	/// <summary>仓库冻结 of one warehouse; returns the page that answered.</summary>
	Page FreezeDepot(string depot, bool replace = false)
	{
		var f = Main(Check, Dir + "froststock.aspx");
		// The prefix box opens as "CHK", which is why stocktake numbers are checked against ^CHK
		// plus six digits.
		Assert.Equal("CHK", f["txtPrefix"]);
		f["txtStartDepot"] = depot;
		f["txtEndDepot"] = depot;
		// With replace ticked, a second freeze of the same depot succeeds instead of reporting
		// nothing to do, and it still leaves one row per stock row.
		f.Check("CheckBox1", replace);
		return f.Toolbar("Toolbar1", "btnOK");
	}

	[Fact]
	public void FreezeDepot_makes_a_stocktake_row_per_stock_row_once()
	{
		Seed("CKW1", "", ("CKW-1", 5), ("CKW-2", 3));
		var f = Main(Check, Dir + "froststock.aspx");
		f["txtStartDepot"] = "CKW1";
		// Only the start depot is filled, so the page refuses the freeze and nothing is written.
		Assert.Contains("结束仓库编号不能为空！", f.Toolbar("Toolbar1", "btnOK").Alerts);

		Assert.Contains("操作成功！", FreezeDepot("CKW1").Alerts);
		// The rows are ordered by item, so row 0 is CKW-1, whose book quantity must equal its
		// seeded on-hand quantity of 5.
		var rows = fx.Query("SELECT 盘点单号, 物料编号, 帐面数量, 盘点数量 FROM 仓储库存_盘点数量 WHERE 仓库编号 = 'CKW1' ORDER BY 物料编号");
		Assert.Equal(2, rows.Rows.Count);
		Assert.Equal(("CKW-1", 5.0), ((string)rows.Rows[0][1], Convert.ToDouble(rows.Rows[0][2])));
		Assert.Matches("^CHK[0-9]{6}$", (string)rows.Rows[0][0]);
		// Each stock row gets its own stocktake number, and the count (盘点数量) stays NULL until it
		// is entered.
		Assert.NotEqual(rows.Rows[0][0], rows.Rows[1][0]);
		Assert.True(Convert.IsDBNull(rows.Rows[1][3]));
		// Without replace, a second freeze finds only rows frozen already. With replace it ends
		// with 2 rows, not 4.
		Assert.Contains("没有数据处理！", FreezeDepot("CKW1").Alerts);
		Assert.Contains("操作成功！", FreezeDepot("CKW1", true).Alerts);
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_盘点数量 WHERE 仓库编号 = 'CKW1'"));
	}

	[Fact]
	public void FreezeClass_freezes_the_items_of_a_range_or_class()
	{
		Seed("CKC1", "87", ("CKC-1", 2), ("CKC-2", 4), ("CKC-3", 6));
		var f = Main(Check, Dir + "frostclass.aspx");
		f["txtStartNumber"] = "CKC-2";
		// The end is "less" by string order ("CKC-1" < "CKC-2"), so the range is refused.
		f["txtEndNumber"] = "CKC-1";
		Assert.Contains("范围出错，结束物料编号不能小于起始物料编号！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		f["txtStartNumber"] = "CKC-1";
		f["txtEndNumber"] = "CKC-2";
		Assert.Contains("操作成功！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		// The range CKC-1..CKC-2 freezes exactly those two items; CKC-3 stays out.
		Assert.Equal(new[] { "CKC-1", "CKC-2" }, fx.Query("SELECT 物料编号 FROM 仓储库存_盘点数量 WHERE 仓库编号 = 'CKC1' ORDER BY 物料编号")
			.Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]).ToArray());

		// by class: class 87 takes its subclass 8701; the items frozen already are left as they are
		fx.Execute("UPDATE 物料档案_基本档案 SET 物料分类 = '8701' WHERE 物料编号 = 'CKC-3'");
		var byClass = Main(Check, Dir + "frostclass.aspx");
		// Ticking 物料分类 and posting back RadioButtonList1$1 switches the page to class mode. The
		// form is then read again from that response.
		byClass.Check("RadioButtonList1", true, "物料分类");
		byClass = byClass.PostBack("RadioButtonList1$1").Form();
		byClass["txtStartNumber"] = "87";
		byClass["txtEndNumber"] = "87";
		Assert.Contains("操作成功！", byClass.Toolbar("Toolbar1", "btnOK").Alerts);
		// Class 87 also takes CKC-3, now in 8701, which makes three rows. CKC-1 still has one row,
		// so frozen items are not duplicated.
		Assert.Equal(3, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_盘点数量 WHERE 仓库编号 = 'CKC1'"));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_盘点数量 WHERE 物料编号 = 'CKC-1'"));
	}

	/// <summary>盘点数量录入: 查询 from the first stocktake number, 修改, the counts typed into the grid, 保存.</summary>
	void EnterCounts(string depot, params (string Item, string Count)[] counts)
	{
		// The smallest stocktake number of the depot is the one the query and edit start from.
		var first = fx.Scalar<string>("SELECT MIN(盘点单号) FROM 仓储库存_盘点数量 WHERE 仓库编号 = @d", ("@d", depot));
		var j = Jobs.Open(fx.Login(), Check, Dir + "create.aspx");
		var top = j.Top.Form();
		top["txtNumber"] = first;
		var edit = top.Toolbar("Toolbar1", "btnEdit");
		// 修改 answers only with a script that navigates to the edit grid, so the test checks that
		// script and then fetches the page itself.
		Assert.True(edit.HasScript("create_main.aspx?strNumber=" + first + "&Event=Edit"), string.Join("\n", edit.Scripts));
		var grid = j.Entry.Get("create_main.aspx?strNumber=" + first + "&Event=Edit");
		var f = grid.Form();
		foreach (var (item, count) in counts)
		{
			// Cells are named Name{row}Row{col}, and column 4 holds the count, as the 盘点数量 check
			// in the caller confirms.
			int row = Jobs.RowIndex(grid, "物料编号", item);
			Assert.True(row >= 0, item + " not in\n" + grid.Text);
			f["Name" + row + "Row4"] = count;
		}
		// As in the browser, the edit toolbar's 保存 is clicked first and its script points at
		// create_main. Only then is the grid posted, which writes the counts.
		var save = edit.Form().Toolbar("ToolbarEdit", "btnEditSave");
		Assert.True(save.HasScript("create_main"), string.Join("\n", save.Scripts));
		var saved = f.Submit();
		Assert.True(saved.Alerts.Count == 0, string.Join(" | ", saved.Alerts));
	}

	[Fact]
	public void Counts_are_entered_and_posted_to_stock()
	{
		Seed("CKU1", "", ("CKU-1", 5), ("CKU-2", 3));
		Assert.Contains("操作成功！", FreezeDepot("CKU1").Alerts);
		// CKU-1 goes from 5 to 7 and CKU-2 from 3 to 1.
		EnterCounts("CKU1", ("CKU-1", "7"), ("CKU-2", "1"));
		Assert.Equal(7.0, fx.Scalar<double>("SELECT 盘点数量 FROM 仓储库存_盘点数量 WHERE 物料编号 = 'CKU-1'"));

		var f = Main(Check, Dir + "checkupdate.aspx");
		f.Check("CheckBox1", true);
		f["txtDepot"] = "";
		Assert.Contains("仓库编号不允许为空！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		f["txtDepot"] = "CKU1";
		Assert.Contains("操作成功！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		// Posting copies each count into the per-warehouse on-hand row and into the item total,
		// then deletes the depot's stocktake rows. A second post therefore finds nothing.
		Assert.Equal(7.0, fx.Scalar<double>("SELECT 现有数量 FROM 仓储库存_物料数量 WHERE 物料编号 = 'CKU-1' AND 仓库编号 = 'CKU1'"));
		Assert.Equal(1.0, fx.Scalar<double>("SELECT 现有数量 FROM 物料档案_数量档案 WHERE 物料编号 = 'CKU-2'"));
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_盘点数量 WHERE 仓库编号 = 'CKU1'"));
		Assert.Contains("没有数据处理！", f.Toolbar("Toolbar1", "btnOK").Alerts);
	}

	/// <summary>按类冻结: the prefix dialog closed without a pick while a day picked in another page's calendar is left in the session.</summary>
	[Fact]
	public void FreezeClass_prefix_dialog_closed_with_a_day_left_over()
	{
		var b = fx.Login();
		// The calendar dialog runs in browser b, so the picked day stays in that session.
		var cal = b.Get("BaseInfo/CorporationInfo/calendardate_dialog.aspx").Frame("frame_dialog");
		// An ASP.NET Calendar posts a day as its number of days since 2000-01-01.
		Assert.True(Jobs.Returned(cal.Form().PostBack("Calendar1", (new DateTime(2032, 4, 3) - new DateTime(2000, 1, 1)).Days.ToString())));
		var f = Jobs.OpenEntry(b, Check, Dir + "frostclass.aspx").Frame("main").Form();
		// Setting HiddenCommon to "前缀" stands for the double-click that opens the prefix dialog.
		f["HiddenCommon"] = "前缀";
		var opened = f.Submit();
		Assert.True(opened.HasScript("begin_prefix_choose_dialog.aspx"), string.Join("\n", opened.Scripts));
		// Posting again without a pick plays the dialog closed empty-handed. The page must still
		// answer 200 and keep the prefix CHK.
		var back = opened.Form().Submit();
		Assert.True(back.Status == 200, back.Text);
		Assert.Equal("CHK", back.Form()["txtPrefix"]);
	}

	/// <summary>盘点数量录入: a count date emptied in the grid stays empty on the next postback (double-click on another date).</summary>
	[Fact]
	public void Count_grid_takes_an_emptied_count_date()
	{
		Seed("CKD1", "", ("CKD-1", 5), ("CKD-2", 3));
		Assert.Contains("操作成功！", FreezeDepot("CKD1").Alerts);
		var first = fx.Scalar<string>("SELECT MIN(盘点单号) FROM 仓储库存_盘点数量 WHERE 仓库编号 = 'CKD1'");
		var grid = Jobs.Open(fx.Login(), Check, Dir + "create.aspx").Entry.Get("create_main.aspx?strNumber=" + first + "&Event=Edit");
		int row = Jobs.RowIndex(grid, "物料编号", "CKD-1");
		var f = grid.Form();
		// Column 5 is the count date. Setting HiddenCommon to the other row's date cell opens the
		// calendar for it: with two rows, 1 - row turns 0 into 1 and 1 into 0.
		f["Name" + row + "Row5"] = "";
		f["HiddenCommon"] = "Name" + (1 - row) + "Row5";
		var r = f.Submit();
		Assert.True(r.HasScript("calendardate_dialog.aspx"), r.Status + "\n" + r.Text);
		// The emptied date must come back empty rather than refilled.
		Assert.Equal("", r.Form()["Name" + row + "Row5"]);
	}

	/// <summary>盘点更新's warehouse picker (double-click on 仓库编号): its toolbar frame binds its onload without the IE-only
	/// script form (a syntax error elsewhere), and the ticked warehouse comes back into the box.</summary>
	[Fact]
	public void CheckUpdate_warehouse_picker_hands_back_a_warehouse()
	{
		// Seeding no items only creates the warehouse the picker has to list.
		Seed("CKP1", "");
		var f = Main(Check, Dir + "checkupdate.aspx");
		// HiddenCommon set to "仓库编号" plays the double-click on the warehouse box.
		f["HiddenCommon"] = "仓库编号";
		var opened = f.Submit();
		Assert.True(opened.HasScript("../Purchase/depot_choose_dialog.aspx"), string.Join("\n", opened.Scripts));
		var dialog = opened.Get("../Purchase/depot_choose_dialog.aspx");
		// The toolbar frame must not use the event="onload" script attribute.
		Assert.DoesNotContain("event=\"onload\"", dialog.Frame("frame_top").Html);
		var main = dialog.Frame("frame_main");
		int row = Jobs.RowIndex(main, "仓库编号", "CKP1");
		Assert.True(row >= 0, main.Text);
		var m = main.Form();
		// This relies on one checkbox per grid row in row order, so the row index also picks the
		// checkbox.
		var box = main.Document.QuerySelectorAll("input[type=checkbox]")[row].GetAttribute("name");
		m.Check(box);
		Assert.True(Jobs.Returned(m.PostBack(box)));
		// Posting the checkupdate form again brings the ticked warehouse into txtDepot.
		Assert.Equal("CKP1", opened.Form().Submit().Form()["txtDepot"]);
	}

	/// <summary>打印盘点单/盘点表/盘点差异/盘点数量: an empty end is refused; a stocktake-number range hands the
	/// report, its selection formula and the range text to the preview.</summary>
	[Theory]
	[InlineData("printbill.aspx", "printbillReport.rpt", "结束物料编号不能为空！")]
	[InlineData("printcheck.aspx", "printcheckReport.rpt", "盘点数量不能为空！")]
	[InlineData("printdifference.aspx", "printdifferenceReport.rpt", "盘点数量不能为空！")]
	[InlineData("printdrop.aspx", "printdropReport.rpt", "盘点数量不能为空！")]
	public void Stocktake_prints_reach_the_preview(string entry, string report, string empty)
	{
		var f = Main(Check, Dir + entry);
		f["txtStartNumber"] = "CHK000001";
		// With only the start filled, each page answers with its own message, and that message is
		// given per case.
		Assert.Contains(empty, f.Toolbar("Toolbar1", "btnOK").Alerts);
		f["txtEndNumber"] = "CHK000009";
		var preview = f.Toolbar("Toolbar1", "btnOK");
		// With both ends filled, btnOK lands on the shared print preview. The main frame's text
		// names the report file under src.
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		Assert.True(shown.Contains(Path.Combine(fx.RepoRoot, "src/inventory/Check/" + report)), shown);
		// The selection formula bounds the range inclusively on both ends, and the range text
		// repeats both numbers.
		Assert.Contains("{仓储库存_盘点数量.盘点单号}>='CHK000001'", shown);
		Assert.Contains("{仓储库存_盘点数量.盘点单号}<='CHK000009'", shown);
		Assert.Contains("[盘点单号： CHK000001 -- CHK000009]", shown);
	}

	[Fact]
	public void Collect_print_takes_year_month_and_range()
	{
		var f = Main(Check, Dir + "printcollect.aspx");
		f["txtYear"] = "2036";
		f["txtMonth"] = "13";
		f["txtEndNumber"] = "CHK000009";
		// Month 13 is refused; month 4 is then put into the year and month formula.
		Assert.Contains("月份输入不对！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		f["txtMonth"] = "4";
		var preview = f.Toolbar("Toolbar1", "btnOK");
		var shown = preview.Frame("main").Text;
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/inventory/Check/printcollectReport1.rpt"), shown);
		Assert.Contains("year({仓储库存_盘点数量.盘点日期}) = 2036", shown);
		Assert.Contains("month({仓储库存_盘点数量.盘点日期}) = 4", shown);
	}

	[Fact]
	public void Block_print_gives_the_detail_report_or_blank_cards()
	{
		var f = Main(Check, Dir + "printblock.aspx");
		f["txtStartDepot"] = "A";
		f["txtEndDepot"] = "Z";
		// A depot range alone is refused until a stocktake number is given.
		Assert.Contains("盘点编号不能为空！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		f["txtEndNumber"] = "CHK000009";
		var shown = f.Toolbar("Toolbar1", "btnOK").Frame("main").Text;
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/inventory/Check/printblockReport.rpt"), shown);
		Assert.Contains("{仓储库存_盘点数量.仓库编号}>='A' and {仓储库存_盘点数量.仓库编号}<='Z'", shown);

		var kind = Main(Check, Dir + "printblock.aspx");
		// Picking "点盘表" and posting back switches to blank cards with a count box.
		kind.Check("RadioButtonList1", true, "点盘表");
		var cards = kind.PostBack("RadioButtonList1$1").Form();
		// A count of 0 is refused with the "less than zero" message.
		cards["txtCount"] = "0";
		Assert.Contains("打印卡数不能小于零！", cards.Toolbar("Toolbar1", "btnOK").Alerts);
		cards["txtCount"] = "3";
		var r = cards.Toolbar("Toolbar1", "btnOK");
		Assert.EndsWith("printblockReportA.aspx", r.Url.AbsolutePath);
		// The card page gets the count as the btn_onclick argument in its script.
		Assert.True(r.HasScript("btn_onclick(3)"), string.Join("\n", r.Scripts));
		Assert.Equal(200, r.Get("printblockReportA.aspx").Status); // 刷新: the count was taken
	}

	/// <summary>
	/// These are the menu group and path of the finished-goods pages.
	/// </summary>
	const string Complete = "完工入库";
	const string CDir = "inventory/Complete/";

	/// <summary>A document being added: the entry, its toolbar frame after 增加, the header and the lines frame.</summary>
	class Doc
	{
		/// <summary>
		/// Top and Lines are replaced after each toolbar click or postback, so they always hold the
		/// latest response.
		/// </summary>
		public Page Entry, Top, Head;
		public Form Lines;
	}

	Doc Add(string entry)
	{
		var d = new Doc();
		// Dropping ".aspx" gives the stem of the sibling pages, e.g.
		// completenothing_main_topAdd.aspx.
		string name = entry.Replace(".aspx", "");
		d.Entry = Jobs.OpenEntry(fx.Login(), Complete, CDir + entry);
		d.Top = d.Entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(d.Top.HasScript(name + "_main_topAdd.aspx"), string.Join("\n", d.Top.Scripts));
		// The header and lines frames are fetched directly after 增加's script names them.
		d.Head = d.Entry.Get(name + "_main_topAdd.aspx");
		d.Lines = d.Entry.Get(name + "_main_downAdd.aspx").Form();
		return d;
	}

	/// <summary>Fills line <paramref name="row"/> (增行 first for a further line); the cell <paramref name="lookup"/>
	/// posts the lines back as its onchange does, so the server fills in the rest.</summary>
	void Line(Doc d, int row, string lookup, params (int Col, string Value)[] cells)
	{
		// Row 0 exists on a fresh document. A further row needs 增行, then a lines postback to show
		// it.
		if (row > 0)
		{
			d.Top = d.Top.Form().Toolbar("ToolbarAdd", "btnAddAddRow");
			d.Lines = d.Lines.Submit().Form();
		}
		foreach (var c in cells)
			d.Lines["Name" + row + "Row" + c.Col] = c.Value;
		// HiddenCommonLocation names the lookup cell, and the server handles the post as that
		// cell's onchange, filling the rest of the row.
		d.Lines["HiddenCommonLocation"] = "Name" + row + "Row" + lookup;
		var r = d.Lines.Submit();
		Assert.True(r.Alerts.Count == 0, string.Join(" | ", r.Alerts));
		// Later writes must go into the refilled grid, not into the form that was sent.
		d.Lines = r.Form();
	}

	/// <summary>保存: the header frame checks its fields and hands on to the lines frame, which writes the document.</summary>
	Page Save(Doc d, string dept)
	{
		d.Top = d.Top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		var h = d.Head.Form();
		h["txtManufacturer"] = dept;
		var r = h.Submit();
		// Header checks such as an empty 制造部门 stop here, and the lines are never posted.
		if (r.Alerts.Count > 0)
			return r;
		// The header hands on to the lines only through a script naming frame_main_down, so the
		// lines are submitted after it.
		Assert.True(r.HasScript("frame_main_down"), string.Join("\n", r.Scripts));
		return d.Lines.Submit();
	}

	/// <summary>A document without order (完工入库/完工退回 无订单) of the given items and quantities.</summary>
	string NoOrder(string entry, string depot, params (string Item, string Qty)[] items)
	{
		var d = Add(entry);
		// The header comes with its document number filled in before 保存, and the test keeps it.
		string number = d.Head.Form()["txtNumber"];
		for (int i = 0; i < items.Length; i++)
		{
			// The item lookup runs first. The depot (col 5) and quantity (col 7) are then written
			// into the returned form and travel with the next postback.
			Line(d, i, "1", (1, items[i].Item));
			d.Lines["Name" + i + "Row5"] = depot;
			d.Lines["Name" + i + "Row7"] = items[i].Qty;
		}
		var r = Save(d, "01");
		Assert.True(r.Alerts.Count == 0, string.Join(" | ", r.Alerts));
		// Success shows the saved document under the same number.
		Assert.True(r.HasScript("_main_topShow.aspx?strNumber=" + number), string.Join("\n", r.Scripts));
		return number;
	}

	/// <summary>A confirm page (frame "main"): 确定 over a number range up to today.</summary>
	Page Confirm(string entry, string kind, string start, string end)
	{
		var f = Main(Complete, CDir + entry);
		// kind picks the RadioButtonList1 value: "S" for documents without order and "R" for
		// order-based ones, as the tests use them.
		f.Check("RadioButtonList1", true, kind);
		f["txtStartNumber"] = start;
		f["txtEndNumber"] = end;
		// Ending the date range today takes in documents made during the test.
		f["txtEndDate"] = DateTime.Today.ToString("yyyy-MM-dd");
		return f.Toolbar("Toolbar1", "btnOK");
	}

	[Fact]
	public void Finished_goods_without_order_are_received_confirmed_returned()
	{
		// Both items start with nothing on hand, so later sums show only what this test posts.
		Seed("CPN1", "", ("CPN-1", 0), ("CPN-2", 0));
		var d = Add("completenothing.aspx");
		Line(d, 0, "1", (1, "CPN-1"));
		Assert.Contains("制造部门不能为空，请输入！", Save(d, "").Alerts);

		string first = NoOrder("completenothing.aspx", "CPN1", ("CPN-1", "4"), ("CPN-2", "6"));
		string second = NoOrder("completenothing.aspx", "CPN1", ("CPN-1", "1"));
		// extra exists only to be edited and deleted. first has two lines, and second has one line
		// of CPN-1.
		string extra = NoOrder("completenothing.aspx", "CPN1", ("CPN-2", "9"));
		// 修改 and 删除: the list's pick hands the number to the toolbar frame (?SelectionNumber=)
		var entry = Jobs.OpenEntry(fx.Login(), Complete, CDir + "completenothing.aspx");
		// The pick reaches the toolbar frame as ?SelectionNumber=.
		var top = entry.Get("completenothing_top.aspx?SelectionNumber=" + extra).Form().Toolbar("Toolbar1", "btnEdit");
		Assert.True(top.HasScript("completenothing_main_downEdit.aspx?strNumber=" + extra), string.Join("\n", top.Scripts));
		var head = entry.Get("completenothing_main_topEdit.aspx?strNumber=" + extra);
		var lines = entry.Get("completenothing_main_downEdit.aspx?strNumber=" + extra).Form();
		lines["Name0Row7"] = "8";
		top.Form().Toolbar("ToolbarEdit", "btnEditSave");
		Assert.True(head.Form().Submit().HasScript("frame_main_down"));
		Assert.Empty(lines.Submit().Alerts);
		// Receipt lines carry 业务编号 7101 and returns carry 7102.
		Assert.Equal(8.0, fx.Scalar<double>("SELECT 数量 FROM 仓储库存_业务子表 WHERE 业务编号 = '7101' AND 单据编号 = @n", ("@n", extra)));
		var del = entry.Get("completenothing_top.aspx?SelectionNumber=" + extra).Form().Toolbar("Toolbar1", "btnDelete");
		Assert.True(del.HasScript("completenothing_top.aspx?Event=Delete"), string.Join("\n", del.Scripts));
		// The delete script's target is posted with the form's fields, as the page would do.
		Assert.Equal(200, del.Browser.Post(new Uri(del.Url, "completenothing_top.aspx?Event=Delete"), del.Form().Fields).Status);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务主表 WHERE 业务编号 = '7101' AND 单据编号 = @n", ("@n", extra)));
		// first keeps both lines in 行号 order, with CPN-2's quantity 6 going into CPN1 (调入仓库).
		var rows = fx.Query("SELECT 物料编号, 数量, 调入仓库 FROM 仓储库存_业务子表 WHERE 业务编号 = '7101' AND 单据编号 = @n ORDER BY 行号", ("@n", first));
		Assert.Equal(2, rows.Rows.Count);
		Assert.Equal(("CPN-2", 6.0, "CPN1"), ((string)rows.Rows[1][0], Convert.ToDouble(rows.Rows[1][1]), (string)rows.Rows[1][2]));

		Assert.Contains("结束单据编号不允许为空，请填写！", Confirm("completeaffirm.aspx", "S", first, "").Alerts);
		// Confirming first..second posts CPN-1 as 4 + 1 = 5 and CPN-2 as 6. Repeating it finds
		// nothing left to post.
		Assert.Contains("操作成功！", Confirm("completeaffirm.aspx", "S", first, second).Alerts);
		Assert.Equal(5.0, fx.Scalar<double>("SELECT SUM(现有数量) FROM 仓储库存_物料数量 WHERE 物料编号 = 'CPN-1' AND 仓库编号 = 'CPN1'"));
		Assert.Equal(6.0, fx.Scalar<double>("SELECT 现有数量 FROM 物料档案_数量档案 WHERE 物料编号 = 'CPN-2'"));
		Assert.Contains("没有数据处理！", Confirm("completeaffirm.aspx", "S", first, second).Alerts);

		// A return of 2 CPN-2 takes the warehouse from 6 to 4.
		string back = NoOrder("untreadnothing.aspx", "CPN1", ("CPN-2", "2"));
		Assert.Equal(2.0, fx.Scalar<double>("SELECT 数量 FROM 仓储库存_业务子表 WHERE 业务编号 = '7102' AND 单据编号 = @n", ("@n", back)));
		Assert.Contains("操作成功！", Confirm("untreadaffirm.aspx", "S", back, back).Alerts);
		Assert.Equal(4.0, fx.Scalar<double>("SELECT SUM(现有数量) FROM 仓储库存_物料数量 WHERE 物料编号 = 'CPN-2' AND 仓库编号 = 'CPN1'"));
	}

	/// <summary>An approved production order line (生产控制_已审订单) making <paramref name="item"/> into the warehouse.
	/// Written through SqlClient: the orders belong to the Production module's jobs.</summary>
	void ProductionOrder(string no, int line, string item, double qty, string depot)
	{
		fx.Execute("DELETE FROM 生产控制_已审订单 WHERE 生产订单号 = @n", ("@n", no));
		// Receipts against an order write 到货数量 and returns write 退货数量 into 表变数量 per order line, so
		// old rows of the same order are cleared too.
		fx.Execute("DELETE FROM 仓储库存_表变数量 WHERE 单据编号 = @n", ("@n", no));
		fx.Execute("INSERT INTO 生产控制_已审订单 (生产订单号, 行号, 生产数量, 物料编号, 状态, 生产部门, 库存单位, 预入仓库) VALUES (@n, @l, @q, @i, 'OP', '01', '个', @d)",
			("@n", no), ("@l", line), ("@q", qty), ("@i", item), ("@d", depot));
	}

	[Fact]
	public void Finished_goods_against_a_production_order_are_received_confirmed_and_returned()
	{
		Seed("CPH1", "", ("CPH-1", 0), ("CPH-2", 0));
		ProductionOrder("CPH-MO1", 1, "CPH-1", 10, "CPH1");
		ProductionOrder("CPH-MO2", 1, "CPH-2", 20, "CPH1");
		var d = Add("completehave.aspx");
		string number = d.Head.Form()["txtNumber"];
		// The order number goes in col 1 and its line in col 2, and the col 2 lookup fills in the
		// item.
		Line(d, 0, "2", (1, "CPH-MO1"), (2, "1"));
		Assert.Contains("CPH-1", d.Lines.Page.Html);
		// Column 10 is the received quantity. 11 exceeds the open 10 of MO1 and is refused.
		d.Lines["Name0Row10"] = "11";
		Assert.Contains("第 1 行入库数量不能大于未交数量！", d.Lines.Submit().Alerts);
		d.Lines["Name0Row10"] = "4";
		Line(d, 1, "2", (1, "CPH-MO2"), (2, "1"));
		d.Lines["Name1Row10"] = "20";
		var r = Save(d, "01");
		Assert.True(r.Alerts.Count == 0, string.Join(" | ", r.Alerts));
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务子表 WHERE 业务编号 = '7101' AND 单据编号 = @n", ("@n", number)));
		// Saving alone records 4 received on MO1's line, before any confirmation.
		Assert.Equal(4.0, fx.Scalar<double>("SELECT 到货数量 FROM 仓储库存_表变数量 WHERE 数据表名 = '生产控制_已审订单' AND 单据编号 = 'CPH-MO1' AND 单据行号 = 1"));

		// Order-based documents are posted only by kind "R"; kind "S" finds nothing.
		Assert.Contains("没有数据处理！", Confirm("completeaffirm.aspx", "S", number, number).Alerts);
		Assert.Contains("操作成功！", Confirm("completeaffirm.aspx", "R", number, number).Alerts);
		Assert.Equal(20.0, fx.Scalar<double>("SELECT SUM(现有数量) FROM 仓储库存_物料数量 WHERE 物料编号 = 'CPH-2' AND 仓库编号 = 'CPH1'"));

		var u = Add("untreadhave.aspx");
		string back = u.Head.Form()["txtNumber"];
		Line(u, 0, "2", (1, "CPH-MO2"), (2, "1"));
		// Column 9 is the returned quantity. 21 exceeds the 20 received on MO2.
		u.Lines["Name0Row9"] = "21";
		Assert.Contains("第 1 行退制数量不能大于入库数量！", u.Lines.Submit().Alerts);
		u.Lines["Name0Row9"] = "5";
		Line(u, 1, "2", (1, "CPH-MO1"), (2, "1"));
		u.Lines["Name1Row9"] = "1";
		r = Save(u, "01");
		Assert.True(r.Alerts.Count == 0, string.Join(" | ", r.Alerts));
		Assert.Equal(5.0, fx.Scalar<double>("SELECT 退货数量 FROM 仓储库存_表变数量 WHERE 数据表名 = '生产控制_已审订单' AND 单据编号 = 'CPH-MO2' AND 单据行号 = 1"));
		Assert.Contains("操作成功！", Confirm("untreadaffirm.aspx", "R", back, back).Alerts);
		// CPH-2 stands at 20 − 5 = 15, and CPH-1's item total at 4 received − 1 returned = 3.
		Assert.Equal(15.0, fx.Scalar<double>("SELECT SUM(现有数量) FROM 仓储库存_物料数量 WHERE 物料编号 = 'CPH-2' AND 仓库编号 = 'CPH1'"));
		Assert.Equal(3.0, fx.Scalar<double>("SELECT 现有数量 FROM 物料档案_数量档案 WHERE 物料编号 = 'CPH-1'"));
	}

	/// <summary>A number left in the session by another window's picker while the lines frame of 增加 is open: the
	/// lines' next postback keeps what was typed (the page read it as its own picker's return and failed, 500).</summary>
	[Theory]
	[InlineData("completehave")]
	[InlineData("untreadnothing")]
	public void Lines_PostBackWithAPickLeftByAnotherWindow(string doc)
	{
		var home = Jobs.OpenEntry(fx.Login(), Complete, CDir + doc + ".aspx");
		Assert.True(home.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd").HasScript(doc + "_main_downAdd.aspx"), doc);
		var down = home.Get(doc + "_main_downAdd.aspx").Form();
		// The picker runs in the same browser, so its pick stays in the session the lines frame
		// reads.
		var pick = home.Browser.Get("CommonUtility/ygUtility/employeenumber.aspx");
		var pf = pick.Form();
		// The picker's label ending "（admin）" leads through its for attribute to the checkbox id
		// and then to the name to tick.
		pf.Check(pick.Document.GetElementById(pick.Document.QuerySelectorAll("label").First(l => l.TextContent.Contains("（admin）")).GetAttribute("for")).GetAttribute("name"));
		Assert.True(Jobs.Returned(pf.Click("btnOK")));
		down["Name0Row1"] = "LEFTPICK";
		var r = down.Submit();
		Assert.Equal(200, r.Status);
		// The typed value must survive the postback rather than be replaced by the leftover pick.
		Assert.Contains("LEFTPICK", r.Html);
	}
}
