/*
 * Drives the inventory adjustment pages through a scripted browser, then checks both the alerts
 * the pages raise and the rows they leave in the database. Seed writes warehouses, items and
 * per-warehouse stock straight into the tables. Add, Line and Save then walk a document through
 * the entry's frames in the order the pages need: toolbar click, line postbacks, header submit,
 * lines submit. Confirm, Affirm and PrintRange fill the range forms that close or print documents,
 * and Stock reads the resulting quantities. Each test owns its key prefix, so a rerun deletes and
 * reseeds only its own rows.
 */
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// inventory/Adjust (仓储库存 / 库存调整): quantity adjustments, transfers and their confirmations. Each test
/// seeds its own items and warehouses with keys no other test uses.
/// </summary>
[Collection("brametra")]
public class InventoryAdjustTests
{
	/// <summary>
	/// Shared across the "brametra" collection; xUnit runs the tests of one collection one after
	/// another, so tests touching the same tables never overlap.
	/// </summary>
	readonly BrametraFixture fx;
	public InventoryAdjustTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Menu group name passed to Jobs.OpenEntry with each entry path; Dir is the prefix of every
	/// page in the group.
	/// </summary>
	const string Group = "库存调整";
	const string Dir = "inventory/Adjust/";

	/// <summary>Stock items (库存 'S', unit 个, no batches: batch key **********) with their stock in each warehouse, and the warehouses.</summary>
	void Seed(string[] depots, string[] items, double stock)
	{
		// Each warehouse is deleted and reinserted, and its stock rows are cleared, so a rerun
		// starts from exactly the seeded quantities.
		foreach (var d in depots)
		{
			fx.Execute("DELETE FROM 仓储库存_仓库编号 WHERE 仓库编号 = @d", ("@d", d));
			fx.Execute("INSERT INTO 仓储库存_仓库编号 (自动编号, 仓库编号, 仓库名称, 负责人, 所属部门) VALUES (NEWID(), @d, '调整仓', '001', '01')", ("@d", d));
			fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 仓库编号 = @d", ("@d", d));
		}
		foreach (var i in items)
		{
			fx.Execute("DELETE FROM 物料档案_基本档案 WHERE 物料编号 = @i", ("@i", i));
			fx.Execute("DELETE FROM 物料档案_数量档案 WHERE 物料编号 = @i", ("@i", i));
			fx.Execute("INSERT INTO 物料档案_基本档案 (自动编号, 物料编号, 物料名称, 库存, 购制, 缺省仓库) VALUES (NEWID(), @i, '调整件', 'S', 'P', @d)", ("@i", i), ("@d", depots[0]));
			// The item-wide quantity is the sum over warehouses: 10 per warehouse in two
			// warehouses gives 20. With one warehouse it equals the per-warehouse stock, which
			// AdjustAffirm relies on when it expects 8 after a −2 line.
			fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 库存单位, 采购单位, 采购库存比, 现有数量) VALUES (@i, '个', '个', 1, @q)", ("@i", i), ("@q", stock * depots.Length));
			fx.Execute("DELETE FROM 物料档案_控制档案 WHERE 物料编号 = @i", ("@i", i));
			// Batch control and auxiliary-quantity control are off and the item is in use, so
			// lines can be entered under the single batch key written below.
			fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 批次管理, 辅助量控制, 使用状态) VALUES (@i, 0, 0, 1)", ("@i", i));
			// There is one stock row per item and warehouse, so Stock's scalar query finds exactly
			// one row.
			foreach (var d in depots)
				fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 批次编号, 现有数量) VALUES (@i, @d, '**********', @q)", ("@i", i), ("@d", d), ("@q", stock));
		}
	}

	double Stock(string item, string depot) =>
		fx.Scalar<double>("SELECT 现有数量 FROM 仓储库存_物料数量 WHERE 物料编号 = @i AND 仓库编号 = @d", ("@i", item), ("@d", depot));

	/// <summary>A document being added: the entry, its toolbar frame after 增加, the header and the lines frame.</summary>
	class Doc
	{
		/// <summary>
		/// Top is replaced after every toolbar click because each click returns the toolbar frame
		/// anew, and the next click must be made on that page's form.
		/// </summary>
		public Page Entry, Top, Head;
		/// <summary>
		/// Lines holds the form as the server last returned it, so fields written into it reach the
		/// next postback.
		/// </summary>
		public Form Lines;
	}

	/// <summary>增加 on an entry from the menu: the toolbar shows ToolbarAdd and the main frames load the add pages.</summary>
	Doc Add(string entry, string head, string lines)
	{
		// Every call logs in afresh, so each document starts from its own session.
		var d = new Doc { Entry = Jobs.OpenEntry(fx.Login(), Group, Dir + entry) };
		var top = d.Entry.Frame("frame_top");
		Assert.Equal(200, top.Status);
		Assert.Equal(200, d.Entry.Frame("frame_left").Status);
		// 增加 switches the toolbar to ToolbarAdd. Its response must script the header add page, and
		// the joined scripts become the failure message.
		d.Top = top.Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(d.Top.HasScript(head + ".aspx"), string.Join("\n", d.Top.Scripts));
		d.Head = d.Entry.Get(head + ".aspx");
		// Only the lines page is kept as a form, because its fields are written across several
		// postbacks; the header is reread when it is submitted.
		d.Lines = d.Entry.Get(lines + ".aspx").Form();
		return d;
	}

	/// <summary>Fills line <paramref name="row"/> (增行 first for a later line); the item cell's change posts the
	/// lines back so the server fills in the rest, as the cell's onchange does.</summary>
	void Line(Doc d, int row, params (int Col, string Value)[] cells)
	{
		// Row is zero-based. Row 0 is already on the add page, and every later row first needs 增行.
		if (row > 0)
		{
			// The 增行 click comes first, then the lines frame is posted, and the returned form is
			// expected to carry the new row's fields.
			d.Top = d.Top.Form().Toolbar("ToolbarAdd", "btnAddAddRow");
			d.Lines = d.Lines.Submit().Form();
		}
		// The first cell always goes into column 1, whatever Col it names. It is the item code,
		// whose change the server answers.
		d.Lines["Name" + row + "Row1"] = cells[0].Value;
		// HiddenCommonLocation names the changed cell, so for the second line's item it is
		// Name1Row1; that is how the server knows which row to fill.
		d.Lines["HiddenCommonLocation"] = "Name" + row + "Row1";
		var r = d.Lines.Submit();
		// An unknown item or any other refusal shows up as an alert here, and the helper stops on
		// it.
		Assert.Empty(r.Alerts);
		d.Lines = r.Form();
		// The remaining cells are only written, not posted. They travel with the next submit,
		// usually Save's.
		foreach (var c in cells.Skip(1))
			d.Lines["Name" + row + "Row" + c.Col] = c.Value;
	}

	/// <summary>保存: the header frame checks its fields and hands on to the lines frame, which writes the document.</summary>
	Page Save(Doc d)
	{
		// The save click goes to the toolbar first; the header submit that follows checks the
		// header fields.
		d.Top = d.Top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		var r = d.Head.Form().Submit();
		Assert.Empty(r.Alerts);
		// A header that passes answers with a script naming frame_main_down, the lines frame. The
		// browser would submit that frame next, so the test submits it itself.
		Assert.True(r.HasScript("frame_main_down"), string.Join("\n", r.Scripts));
		return d.Lines.Submit();
	}

	/// <summary>The confirm page (frame "main" of the entry): 确定 over a number range up to a date.</summary>
	Page Confirm(string entry, string start, string end, string endDate)
	{
		var f = Jobs.OpenEntry(fx.Login(), Group, Dir + entry).Frame("main").Form();
		f["txtStartNumber"] = start;
		f["txtEndNumber"] = end;
		// The start date is cleared so that only the end date bounds the range. An empty end date
		// is refused, as AdjustAffirm checks.
		f["txtStartDate"] = "";
		f["txtEndDate"] = endDate;
		return f.Toolbar("Toolbar1", "btnOK");
	}

	/// <summary>A quantity adjustment (数量调整单) of the given items in one warehouse, made through its pages.</summary>
	string Adjust(string depot, params (string Item, string Qty)[] items)
	{
		var d = Add("adjustamount.aspx", "adjustamount_main_topAdd", "adjustamount_main_downAdd");
		// The number is read from the header before any line is added, so it can be matched
		// against the show page the save leads to.
		string number = d.Head.Form()["txtNumber"];
		for (int i = 0; i < items.Length; i++)
			Line(d, i, (1, items[i].Item), (2, depot), (5, items[i].Qty));
		var r = Save(d);
		Assert.Empty(r.Alerts);
		// A stored document answers with a script that opens its show page under the same number.
		Assert.True(r.HasScript("adjustamount_main_topShow.aspx?strNumber=" + number), string.Join("\n", r.Scripts));
		return number;
	}

	/// <summary>数量调整单 增加 offers no disabled prefix (autoNumber's first prefix came from all of the user's prefixes).</summary>
	[Fact]
	public void AdjustAmount_Add_OffersNoDisabledPrefix()
	{
		// Disables level 2 of the ADJI numbering, which the add page must then not offer as a
		// prefix.
		fx.Execute("UPDATE 系统数据_单据编号 SET 禁用 = 'Y' WHERE 组别 = 'ADJI' AND 级数 = '2'");
		// The finally block resets 禁用 to 'N' even when the assertion fails, so later tests see the
		// numbering enabled.
		try { Assert.Equal("", fx.Login().Get(Dir + "adjustamount_main_topAdd.aspx").Form()["txtPrefix"]); }
		finally { fx.Execute("UPDATE 系统数据_单据编号 SET 禁用 = 'N' WHERE 组别 = 'ADJI' AND 级数 = '2'"); }
	}

	[Fact]
	public void AdjustAmount_StoresTwoLines_AndRefusesAQuantityThatIsNoNumber()
	{
		Seed(new[] { "AJ1" }, new[] { "AJX-1", "AJX-2" }, 10);
		var d = Add("adjustamount.aspx", "adjustamount_main_topAdd", "adjustamount_main_downAdd");
		// "x" in the quantity column passes Line, which posts only the item cell. It is refused
		// when the lines are saved, after the header has passed.
		Line(d, 0, (1, "AJX-1"), (2, "AJ1"), (5, "x"));
		d.Top = d.Top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		Assert.Empty(d.Head.Form().Submit().Alerts);
		Assert.Contains("第1行调整数量类型出错，请重新输入！", d.Lines.Submit().Alerts);

		// a quantity that is no number, typed over one already taken, is refused and not saved as the earlier one
		d = Add("adjustamount.aspx", "adjustamount_main_topAdd", "adjustamount_main_downAdd");
		Line(d, 0, (1, "AJX-1"), (2, "AJ1"), (5, "5"));
		// Posting the lines with quantity 5 lets the server take that value before "x" overwrites
		// it.
		d.Lines = d.Lines.Submit().Form();
		d.Lines["Name0Row5"] = "x";
		d.Top = d.Top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		Assert.Empty(d.Head.Form().Submit().Alerts);
		Assert.Contains("第1行调整数量类型出错，请重新输入！", d.Lines.Submit().Alerts);
		// The count uses the number read from the header, which no save has used yet.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务子表 WHERE 业务编号 = 'ADJI' AND 单据编号 = @n", ("@n", d.Head.Form()["txtNumber"])));

		// Two lines, +5 and −2. Ordered by 行号, the second comes back as row 1, with the warehouse
		// in 调入仓库.
		string number = Adjust("AJ1", ("AJX-1", "5"), ("AJX-2", "-2"));
		Assert.Equal("OP", fx.Scalar<string>("SELECT 状态 FROM 仓储库存_业务主表 WHERE 业务编号 = 'ADJI' AND 单据编号 = @n", ("@n", number)));
		var rows = fx.Query("SELECT 物料编号, 数量, 调入仓库 FROM 仓储库存_业务子表 WHERE 业务编号 = 'ADJI' AND 单据编号 = @n ORDER BY 行号", ("@n", number));
		Assert.Equal(2, rows.Rows.Count);
		Assert.Equal(("AJX-2", -2.0, "AJ1"), ((string)rows.Rows[1][0], Convert.ToDouble(rows.Rows[1][1]), (string)rows.Rows[1][2]));
		Assert.Contains("AJX-2", d.Entry.Get("adjustamount_main_downShow.aspx?strNumber=" + number).Text);

		// 删除 of the open document (the list hands its number to the toolbar); a second 删除 finds it gone.
		var top = d.Entry.Frame("frame_top");
		// Posting the number as SelectionNumber to the toolbar page does what a click in the list
		// does: it tells the toolbar which document is open.
		top = top.Browser.Post(new Uri(top.Url, "adjustamount_top.aspx?SelectionNumber=" + number), top.Form().Fields);
		// Job bundles the entry, the toolbar page carrying that selection and the list frame, for
		// Jobs.ConfirmDelete.
		var job = new Job { Entry = d.Entry, Top = top, Main = d.Entry.Frame("frame_left") };
		Jobs.ConfirmDelete(job, "adjustamount_top");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务子表 WHERE 业务编号 = 'ADJI' AND 单据编号 = @n", ("@n", number)));
		// A second 删除 from the same toolbar page finds the number gone and alerts.
		Assert.Contains("此单号已入库或不存在，此操作被终止！", top.Form().Toolbar("Toolbar1", "btnDelete").Alerts);
	}

	[Fact]
	public void EveryEntryOfTheGroup_OpensFromTheMenu()
	{
		// This test has no assertions of its own; it fails only through what Jobs.OpenEntry checks
		// or throws for an entry.
		foreach (var entry in new[] { "adjustamount", "adjustmoney", "adjustprice", "adjustaffirm", "removecreate", "removeaffirm",
			"createborrow", "createreturn", "affirm", "printborrow", "printnoreturn", "printreturn" })
			Jobs.OpenEntry(fx.Login(), Group, Dir + entry + ".aspx");
	}

	[Fact]
	public void AdjustAffirm_ChangesTheStockOfOpenAdjustments_AndFindsNothingTheSecondTime()
	{
		Seed(new[] { "AA1" }, new[] { "AAX-1", "AAX-2" }, 10);
		// Stock starts at 10. The first adjustment adds 5 to AAX-1 and −2 to AAX-2, and the second
		// adds 1 more to AAX-1.
		string first = Adjust("AA1", ("AAX-1", "5"), ("AAX-2", "-2"));
		string second = Adjust("AA1", ("AAX-1", "1"));
		string today = DateTime.Today.ToString("yyyy-MM-dd");

		Assert.Contains("结束单据时期不允许为空，请填写！", Confirm("adjustaffirm.aspx", first, second, "").Alerts);
		// Both numbers bound the range, so both open documents are confirmed at once: AAX-1
		// becomes 10+5+1 = 16 and AAX-2 becomes 10−2 = 8.
		Assert.Contains("操作成功！", Confirm("adjustaffirm.aspx", first, second, today).Alerts);
		Assert.Equal(16.0, Stock("AAX-1", "AA1"));
		Assert.Equal(8.0, Stock("AAX-2", "AA1"));
		// The item-wide quantity moves too: 10 seeded in one warehouse, minus 2, gives 8.
		Assert.Equal(8.0, fx.Scalar<double>("SELECT 现有数量 FROM 物料档案_数量档案 WHERE 物料编号 = 'AAX-2'"));
		// Confirmed documents are no longer open, so the same range finds nothing.
		Assert.Contains("没有数据处理！", Confirm("adjustaffirm.aspx", first, second, today).Alerts);
	}

	/// <summary>调整确认's 起始单号 picker (../Purchase/formNumber_choose.aspx): the open adjustments are listed, 筛选
	/// (formNumber_choose_Filter_dialog) narrows them to one number, and the picked number is handed back.</summary>
	[Fact]
	public void FormNumberPicker_FiltersTheOpenAdjustments_AndHandsOneBack()
	{
		// two open adjustments (seeded: their entry is another job)
		string key = "FN" + Guid.NewGuid().ToString("N").Substring(0, 6), first = key + "1", second = key + "2";
		// Documents are written straight into the master table with status OP, each under a random
		// six-character key, so reruns never meet old rows.
		foreach (var n in new[] { first, second })
			fx.Execute("INSERT INTO 仓储库存_业务主表 (业务编号, 单据编号, 单据日期, 业务单位, 状态, 有无订单) VALUES ('ADJI', @n, @t, 'FN1', 'OP', 'R')",
				("@n", n), ("@t", DateTime.Today.ToString("yyyy-MM-dd")));
		var f = Jobs.OpenEntry(fx.Login(), Group, Dir + "adjustaffirm.aspx").Frame("main").Form();
		// HiddenCommon names the box whose picker should open; the submit answers with a script
		// that opens formNumber_choose.
		f["HiddenCommon"] = "起始单号";
		var opened = f.Submit();
		Assert.True(opened.HasScript("../Purchase/formNumber_choose.aspx"), string.Join("\n", opened.Scripts));
		var picker = opened.Get("../Purchase/formNumber_choose.aspx");
		Page top = picker.Frame("frame_top"), main = picker.Frame("frame_main");
		// RowIndex gives the row of a number in the list, or a negative value when the number is
		// absent.
		Assert.True(Jobs.RowIndex(main, "单据编号", first) >= 0 && Jobs.RowIndex(main, "单据编号", second) >= 0, main.Text);

		// 确定 in the filter dialog with no value is refused before any condition is added.
		var empty = Jobs.OpenDialog(top, "btnFilter", "formNumber_choose_Filter_dialog.aspx").Form().Toolbar("Toolbar1", "btnAdd");
		Assert.Contains("筛选值不能为空！", empty.Alerts);
		var ff = empty.Form();
		ff.Select("ddlField", "单据编号");
		ff["txtFilterValue"] = second;
		// btnAdd adds the condition 单据编号 = second, and btnOK then closes the dialog.
		ff = ff.Toolbar("Toolbar1", "btnAdd").Form();
		Assert.True(Jobs.Returned(ff.Toolbar("Toolbar1", "btnOK")));
		// When the dialog returns, the picker's toolbar frame is submitted, and its answer scripts
		// the list frame to reload with the filter applied.
		top = top.Form().Submit();
		Assert.True(top.HasScript("formNumber_choose_main"), string.Join("\n", top.Scripts));
		main = main.Form().Submit();
		// After filtering, first is gone and second is the only row, at index 0.
		Assert.True(Jobs.RowIndex(main, "单据编号", first) < 0 && Jobs.RowIndex(main, "单据编号", second) == 0, main.Text);

		var m = main.Form();
		// These hidden fields are what a mouse click on row 0 of DataGridPro1 posts, without Ctrl
		// or Shift held.
		m["DataGridPro1_iMouseClickedRowIndex"] = "0";
		m["DataGridPro1_bCtrl"] = "false";
		m["DataGridPro1_bShift"] = "false";
		// The grid answers a click by handing the number to the toolbar page as SelectionNumber;
		// the next line makes that post.
		Assert.True(m.Submit().HasScript("formNumber_choose_top.aspx?SelectionNumber=" + second));
		top = top.Browser.Post(new Uri(top.Url, "formNumber_choose_top.aspx?SelectionNumber=" + second), top.Form().Fields);
		Assert.True(Jobs.Returned(top.Form().Toolbar("Toolbar1", "btnOK")));
		// Resubmitting the page that opened the picker brings the picked number into the 起始单号 box.
		Assert.Equal(second, opened.Form().Submit().Form()["txtStartNumber"]);
	}

	/// <summary>A transfer (调拨单) of the given items from one warehouse to another, made through its pages.</summary>
	Page Transfer(string from, string to, out string number, params (string Item, string Qty)[] items)
	{
		var d = Add("removecreate.aspx", "removecreate_main_topAdd", "removecreate_main_downAdd");
		number = d.Head.Form()["txtNumber"];
		// HiddenDepot carries the source warehouse into the lines frame before any line is filled.
		d.Lines["HiddenDepot"] = from;
		for (int i = 0; i < items.Length; i++)
			Line(d, i, (1, items[i].Item), (4, items[i].Qty));
		d.Top = d.Top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		var h = d.Head.Form();
		h["txtOutDepot"] = from;
		h["txtInDepot"] = to;
		var r = h.Submit();
		// A refused header is handed back so the caller can read its alerts; in that case the
		// lines are never saved.
		if (r.Alerts.Count > 0)
			return r;
		Assert.True(r.HasScript("frame_main_down"), string.Join("\n", r.Scripts));
		return d.Lines.Submit();
	}

	[Fact]
	public void RemoveCreate_Edit_AndRemoveAffirm_MoveTwoItemsBetweenWarehouses_AndRefuseAWrongValue()
	{
		Seed(new[] { "RC1", "RC2" }, new[] { "RCX-1", "RCX-2" }, 10);
		// An empty target warehouse is refused at the header, so nothing is stored.
		Assert.Contains("调入仓库不允许为空！", Transfer("RC1", "", out _, ("RCX-1", "3")).Alerts);
		var r = Transfer("RC1", "RC2", out string number, ("RCX-1", "3"), ("RCX-2", "4"));
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript("removecreate_main_topShow.aspx?strNumber=" + number), string.Join("\n", r.Scripts));
		// A transfer is stored under business code TFO, with both warehouses on each line.
		var rows = fx.Query("SELECT 物料编号, 数量, 调出仓库, 调入仓库 FROM 仓储库存_业务子表 WHERE 业务编号 = 'TFO' AND 单据编号 = @n ORDER BY 行号", ("@n", number));
		Assert.Equal(2, rows.Rows.Count);
		Assert.Equal(("RCX-2", 4.0, "RC1", "RC2"), ((string)rows.Rows[1][0], Convert.ToDouble(rows.Rows[1][1]), (string)rows.Rows[1][2], (string)rows.Rows[1][3]));
		Assert.Contains("RCX-2", r.Get("removecreate_main_downShow.aspx?strNumber=" + number).Text);

		// 修改 of the open transfer: the list hands the number to the toolbar, 修改 opens header and lines for editing.
		var entry = Jobs.OpenEntry(fx.Login(), Group, Dir + "removecreate.aspx");
		var top = entry.Frame("frame_top");
		// As with 删除, the SelectionNumber post tells the toolbar which document is open before 修改.
		top = top.Browser.Post(new Uri(top.Url, "removecreate_top.aspx?SelectionNumber=" + number), top.Form().Fields);
		top = top.Form().Toolbar("Toolbar1", "btnEdit");
		Assert.True(top.HasScript("removecreate_main_downEdit.aspx?strNumber=" + number), string.Join("\n", top.Scripts));
		var head = entry.Get("removecreate_main_topEdit.aspx?strNumber=" + number).Form();
		var lines = entry.Get("removecreate_main_downEdit.aspx?strNumber=" + number).Form();
		// Name1Row4 is the quantity of the second line. The alert calls it 第2行 because form rows
		// are zero-based.
		lines["Name1Row4"] = "x";
		var bad = lines.Submit();
		Assert.Contains("第2行调拨数量类型出错，请重新输入！", bad.Alerts);
		lines = bad.Form();
		lines["Name1Row4"] = "5";
		// The ToolbarEdit save click must come before the header and the lines are submitted, just
		// as in Save.
		top.Form().Toolbar("ToolbarEdit", "btnEditSave");
		Assert.Empty(head.Submit().Alerts);
		r = lines.Submit();
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript("removecreate_main_topShow.aspx?strNumber=" + number), string.Join("\n", r.Scripts));
		// The edit rewrites the line under both TFO and TFI, so one out row and one in row carry
		// quantity 5.
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务子表 WHERE 业务编号 IN ('TFO', 'TFI') AND 单据编号 = @n AND 物料编号 = 'RCX-2' AND 数量 = 5", ("@n", number)));

		string today = DateTime.Today.ToString("yyyy-MM-dd");
		Assert.Contains("操作成功！", Confirm("removeaffirm.aspx", number, number, today).Alerts);
		// RCX-1 moves 3, leaving 10−3 = 7 out and 10+3 = 13 in. RCX-2 moves the edited 5, giving 5
		// and 15.
		Assert.Equal((7.0, 13.0), (Stock("RCX-1", "RC1"), Stock("RCX-1", "RC2")));
		Assert.Equal((5.0, 15.0), (Stock("RCX-2", "RC1"), Stock("RCX-2", "RC2")));
		// Confirming closes both halves of the transfer.
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务主表 WHERE 业务编号 IN ('TFO', 'TFI') AND 单据编号 = @n AND 状态 = 'CL'", ("@n", number)));
	}

	/// <summary>A loan (借出单) to a customer of the given items from one warehouse into another, made through its pages.</summary>
	string Borrow(string customer, string from, string to, params (string Item, string Qty)[] items)
	{
		var d = Add("createborrow.aspx", "createborrow_main_topAdd", "createborrow_main_downAdd");
		string number = d.Head.Form()["txtNumber"];
		d.Lines["HiddenDepot"] = from;
		// HiddenKind C marks the borrower as a customer, and HiddenKindArg holds its number.
		d.Lines["HiddenKind"] = "C";
		d.Lines["HiddenKindArg"] = customer;
		for (int i = 0; i < items.Length; i++)
			Line(d, i, (1, items[i].Item), (6, items[i].Qty));
		d.Top = d.Top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		var h = d.Head.Form();
		h["txtGroup"] = customer;
		h["txtOutDepot"] = from;
		h["txtInDepot"] = to;
		var r = h.Submit();
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript("frame_main_down"), string.Join("\n", r.Scripts));
		r = d.Lines.Submit();
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript("createborrow_main_topShow.aspx?strNumber=" + number), string.Join("\n", r.Scripts));
		return number;
	}

	[Fact]
	public void CreateBorrow_AndAffirm_LendTwoItemsToACustomer_AndWarnOfMoreThanInStock()
	{
		Seed(new[] { "BW1", "BW2" }, new[] { "BWX-1", "BWX-2" }, 10);
		fx.Execute("DELETE FROM 基础信息_客户档案 WHERE 客户编号 = 'BWX-C'");
		fx.Execute("INSERT INTO 基础信息_客户档案 (客户编号, 客户简称, 客户名称) VALUES ('BWX-C', '借用', '借用客户')");
		var d = Add("createborrow.aspx", "createborrow_main_topAdd", "createborrow_main_downAdd");
		d.Lines["HiddenDepot"] = "BW1";
		Line(d, 0, (1, "BWX-1"), (6, "12"));
		// Line posted only the item cell. Naming Name0Row6 makes the next postback check the
		// quantity, and 12 against the 10 in BW1 raises the stock warning.
		d.Lines["HiddenCommonLocation"] = "Name0Row6";
		Assert.Contains("第1行的“BWX-1”物料库存量只有：10", d.Lines.Submit().Alerts);

		string number = Borrow("BWX-C", "BW1", "BW2", ("BWX-1", "3"), ("BWX-2", "4"));
		var head = fx.Query("SELECT 业务单位, 有无订单, 反冲类型, 状态 FROM 仓储库存_业务主表 WHERE 业务编号 = 'TFO' AND 单据编号 = @n", ("@n", number));
		// The loan is stored as a TFO document with the customer as 业务单位, 有无订单 'C' and 反冲类型 'A',
		// and it is still open.
		Assert.Equal(("BWX-C", "C", "A", "OP"), ((string)head.Rows[0][0], (string)head.Rows[0][1], (string)head.Rows[0][2], (string)head.Rows[0][3]));

		// 修改 shows each stored warehouse in its own box, and the stored return date
		fx.Execute("UPDATE 仓储库存_业务子表 SET 回执日期 = '2032-05-06' WHERE 单据编号 = @n", ("@n", number));
		var edit = Jobs.OpenEntry(fx.Login(), Group, Dir + "createborrow.aspx").Get("createborrow_main_topEdit.aspx?strNumber=" + number).Form();
		// Each warehouse box starts with its code followed by a dot, so the first four characters
		// tell the two codes apart.
		Assert.Equal(("BW1.", "BW2."), (edit["txtOutDepot"].Substring(0, 4), edit["txtInDepot"].Substring(0, 4)));
		Assert.Contains("2032", edit["txtReturnDate"]);

		// No kind is checked here, so the form's preselected kind is what confirms this loan.
		var f = Jobs.OpenEntry(fx.Login(), Group, Dir + "affirm.aspx").Frame("main").Form();
		f["txtStartNumber"] = number;
		f["txtEndNumber"] = number;
		f["txtEndDate"] = DateTime.Today.ToString("yyyy-MM-dd");
		Assert.Contains("操作成功！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		// Confirmation moves 3 and 4 out of BW1 into BW2, giving 7 and 13, then 6 and 14.
		Assert.Equal((7.0, 13.0), (Stock("BWX-1", "BW1"), Stock("BWX-1", "BW2")));
		Assert.Equal((6.0, 14.0), (Stock("BWX-2", "BW1"), Stock("BWX-2", "BW2")));

		// 打印借出单 reads the confirmed loan: an empty end customer refused, then the viewer gets the range.
		var p = PrintRange("printborrow.aspx", "BWX-C", "BWX");
		p["txtEndGroup"] = "";
		Assert.Contains("结束客户编号不允许为空，请填写！", p.Toolbar("Toolbar1", "btnOK").Alerts);
		p["txtEndGroup"] = "BWX-C";
		var preview = p.Toolbar("Toolbar1", "btnOK");
		// A valid range leads the browser to the shared print viewer, whose main frame shows the
		// selection formula and the range caption.
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		Assert.Contains("{仓储库存_调整主表.业务单位} >= 'BWX-C'", shown);
		Assert.Contains("[客户编号： BWX-C -- BWX-C]", shown);
	}

	/// <summary>A print range page (frame "main" of the entry) for customers, items and dates up to today.</summary>
	Form PrintRange(string entry, string customer, string item)
	{
		var f = Jobs.OpenEntry(fx.Login(), Group, Dir + entry).Frame("main").Form();
		f["txtStartGroup"] = customer;
		f["txtEndGroup"] = customer;
		// The range runs from item-0 to item-9, around the seeded item codes.
		f["txtStartNumber"] = item + "-0";
		f["txtEndNumber"] = item + "-9";
		f["txtStartDate"] = "";
		f["txtEndDate"] = DateTime.Today.ToString("yyyy-MM-dd");
		return f;
	}

	/// <summary>单据确认 of the loans (反冲类型 A) or returns (C) of customers in a number range.</summary>
	Page Affirm(string kind, string number)
	{
		var f = Jobs.OpenEntry(fx.Login(), Group, Dir + "affirm.aspx").Frame("main").Form();
		// RadioButtonList2 picks the kind of document to confirm: A for loans, C for returns.
		f.Check("RadioButtonList2", true, kind);
		f["txtStartNumber"] = number;
		f["txtEndNumber"] = number;
		f["txtEndDate"] = DateTime.Today.ToString("yyyy-MM-dd");
		return f.Toolbar("Toolbar1", "btnOK");
	}

	[Fact]
	public void CreateReturn_BringsTwoLentItemsBack_AndRefusesAnEmptyWarehouse()
	{
		Seed(new[] { "RW1", "RW2" }, new[] { "RWX-1", "RWX-2" }, 10);
		fx.Execute("DELETE FROM 基础信息_客户档案 WHERE 客户编号 = 'RWX-C'");
		fx.Execute("INSERT INTO 基础信息_客户档案 (客户编号, 客户简称, 客户名称) VALUES ('RWX-C', '归还', '归还客户')");
		// Lends 3 RWX-1 and 4 RWX-2 from RW1 to RW2 and confirms the loan, so RW1 holds 7 and 6
		// and RW2 holds 13 and 14.
		Assert.Contains("操作成功！", Affirm("A", Borrow("RWX-C", "RW1", "RW2", ("RWX-1", "3"), ("RWX-2", "4"))).Alerts);

		var d = Add("createreturn.aspx", "createreturn_main_topAdd", "createreturn_main_downAdd");
		string number = d.Head.Form()["txtNumber"];
		// The return takes stock out of RW2, the warehouse that holds the lent items.
		d.Lines["HiddenDepot"] = "RW2";
		d.Lines["HiddenKind"] = "C";
		d.Lines["HiddenKindArg"] = "RWX-C";
		Line(d, 0, (1, "RWX-1"), (6, "2"));
		Line(d, 1, (1, "RWX-2"), (6, "4"));
		// Column 9 of the second line holds a reason code. A code that is not on file is refused
		// at the postback that names that cell.
		d.Lines["Name1Row9"] = "RWX-NO";
		d.Lines["HiddenCommonLocation"] = "Name1Row9";
		var bad = d.Lines.Submit();
		Assert.Contains("第 2 行的原因码错误！", bad.Alerts);
		d.Lines = bad.Form();
		d.Top = d.Top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		var h = d.Head.Form();
		h["txtGroup"] = "RWX-C";
		h["txtInDepot"] = "RW1";
		Assert.Contains("归还仓库不能空！", h.Submit().Alerts);
		// After the refusal, the toolbar frame is reloaded and save is clicked again before the
		// header is resubmitted.
		d.Top = d.Top.Form().Submit().Form().Toolbar("ToolbarAdd", "btnAddSave");
		h["txtOutDepot"] = "RW2";
		var r = h.Submit();
		Assert.Empty(r.Alerts);
		r = d.Lines.Submit();
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript("createreturn_main_topShow.aspx?strNumber=" + number), string.Join("\n", r.Scripts));

		Assert.Contains("操作成功！", Affirm("C", number).Alerts);
		// Returning 2 RWX-1 and 4 RWX-2 from RW2 to RW1 gives RWX-1 7+2 = 9 and 13−2 = 11, and
		// RWX-2 6+4 = 10 and 14−4 = 10.
		Assert.Equal((9.0, 11.0), (Stock("RWX-1", "RW1"), Stock("RWX-1", "RW2")));
		Assert.Equal((10.0, 10.0), (Stock("RWX-2", "RW1"), Stock("RWX-2", "RW2")));

		// 打印未归还: only RWX-1 (3 lent, 2 back) is still out.
		var preview = PrintRange("printnoreturn.aspx", "RWX-C", "RWX").Toolbar("Toolbar1", "btnOK");
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		Assert.Contains("{仓储库存_调整子表.物料编号} = 'RWX-1'", shown);
		Assert.DoesNotContain("{仓储库存_调整子表.物料编号} = 'RWX-2'", shown);
	}

	[Fact]
	public void AdjustMoney_AndAdjustPrice_StoreAndChangeTwoValueLines_AndRefuseAnAmountThatIsNoNumber()
	{
		Seed(new[] { "AM1" }, new[] { "AMX-1", "AMX-2" }, 10);
		var d = Add("adjustmoney.aspx", "adjustmoney_main_topAdd", "adjustmoney_main_downAdd");
		string number = d.Head.Form()["txtNumber"];
		// For an amount adjustment, column 3 is the warehouse and column 4 the amount; "y" is
		// refused once that cell is named as changed.
		Line(d, 0, (1, "AMX-1"), (3, "AM1"), (4, "y"));
		d.Lines["HiddenCommonLocation"] = "Name0Row4";
		var bad = d.Lines.Submit();
		Assert.Contains("第1行调整金额类型出错，请重新输入！", bad.Alerts);
		d.Lines = bad.Form();
		d.Lines["Name0Row4"] = "12.5";
		Line(d, 1, (1, "AMX-2"), (3, "AM1"), (4, "-3"));
		var r = Save(d);
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript("adjustmoney_main_topShow.aspx?strNumber=" + number), string.Join("\n", r.Scripts));
		// Amount adjustments keep the ADJI code but are stored in 调整子表, with a 金额 column.
		var rows = fx.Query("SELECT 物料编号, 金额, 调入仓库 FROM 仓储库存_调整子表 WHERE 业务编号 = 'ADJI' AND 单据编号 = @n ORDER BY 行号", ("@n", number));
		Assert.Equal(2, rows.Rows.Count);
		Assert.Equal(("AMX-1", 12.5, "AM1"), ((string)rows.Rows[0][0], Convert.ToDouble(rows.Rows[0][1]), (string)rows.Rows[0][2]));
		Assert.Equal(-3.0, Convert.ToDouble(rows.Rows[1][1]));
		Assert.Contains("AMX-2", d.Entry.Get("adjustmoney_main_downShow.aspx?strNumber=" + number).Text);

		// 单价调整 of that document: the list hands the number to the toolbar, 修改 opens its lines for editing.
		var entry = Jobs.OpenEntry(fx.Login(), Group, Dir + "adjustprice.aspx");
		var top = entry.Frame("frame_top");
		Assert.Equal(200, entry.Frame("frame_left").Status);
		// The SelectionNumber post tells the 单价调整 toolbar which document to edit.
		top = top.Browser.Post(new Uri(top.Url, "adjustprice_top.aspx?SelectionNumber=" + number), top.Form().Fields);
		top = top.Form().Toolbar("Toolbar1", "btnEdit");
		Assert.True(top.HasScript("adjustprice_main_downEdit.aspx?strNumber=" + number), string.Join("\n", top.Scripts));
		var lines = entry.Get("adjustprice_main_downEdit.aspx?strNumber=" + number).Form();
		// Column 7 of the second line is its amount; the alert counts lines from 1.
		lines["Name1Row7"] = "z";
		bad = lines.Submit();
		Assert.Contains("第2行金额类型出错，请重新输入！", bad.Alerts);
		lines = bad.Form();
		lines["Name1Row7"] = "-4";
		top.Form().Toolbar("ToolbarEdit", "btnEditSave");
		Assert.Empty(lines.Submit().Alerts);
		// Form row 1 is stored as 行号 2, so −4 replaces the −3 of the second line.
		Assert.Equal(-4.0, fx.Scalar<double>("SELECT 金额 FROM 仓储库存_调整子表 WHERE 业务编号 = 'ADJI' AND 单据编号 = @n AND 行号 = 2", ("@n", number)));
	}

	[Fact]
	public void ClientAddressPicker_HandsThePickedAddressToALoanLine()
	{
		// Both addresses belong to one customer and are deleted first, so the insert never
		// duplicates them.
		fx.Execute("DELETE FROM 基础信息_客户地址 WHERE 客户编号 = 'CAX-C'");
		fx.Execute("INSERT INTO 基础信息_客户地址 (地址编号, 客户编号, 地址) VALUES ('CAX1', 'CAX-C', '一号库'), ('CAX2', 'CAX-C', '二号库')");
		var d = Add("createborrow.aspx", "createborrow_main_topAdd", "createborrow_main_downAdd");
		d.Lines["HiddenKind"] = "C";
		d.Lines["HiddenKindArg"] = "CAX-C";
		// HiddenCommon names Name0Row4, the address cell of the first line, and the lines postback
		// opens that cell's picker.
		d.Lines["HiddenCommon"] = "Name0Row4";
		var r = d.Lines.Submit();
		Assert.True(r.HasScript("clientaddress_choose_dialog.aspx"), string.Join("\n", r.Scripts));

		var picker = r.Get("clientaddress_choose_dialog.aspx").Frame("frame_dialog");
		var j = new Job { Entry = picker, Top = picker.Frame("frame_top"), Main = picker.Frame("frame_main") };
		Jobs.SelectRow(j, "地址编号", "CAX2");
		Assert.True(Jobs.Returned(j.Top.Form().Toolbar("Toolbar1", "btnConfirm")));
		// Resubmitting the lines form after the dialog returns writes the picked address code into
		// the cell.
		Assert.Equal("CAX2", r.Form().Submit().Form()["Name0Row4"]);
	}

	[Fact]
	public void SupplierAddressPicker_FiltersItsList_AndRefusesAnEmptyFilterValue()
	{
		fx.Execute("DELETE FROM 基础信息_供应商地址 WHERE 供应商编号 = 'PAX-V'");
		fx.Execute("INSERT INTO 基础信息_供应商地址 (地址编号, 供应商编号, 地址) VALUES ('PAX1', 'PAX-V', '一号厂'), ('PAX2', 'PAX-V', '二号厂')");
		var d = Add("createborrow.aspx", "createborrow_main_topAdd", "createborrow_main_downAdd");
		// Kind V with a supplier number makes the same address cell open the supplier address
		// picker instead.
		d.Lines["HiddenKind"] = "V";
		d.Lines["HiddenKindArg"] = "PAX-V";
		d.Lines["HiddenCommon"] = "Name0Row4";
		var picker = d.Lines.Submit().Get("provideaddress_choose_dialog.aspx").Frame("frame_dialog");
		var top = picker.Frame("frame_top").Form().Toolbar("Toolbar1", "btnFilter");
		Assert.True(top.HasScript("provideaddress_choose_filter.aspx"), string.Join("\n", top.Scripts));

		var f = top.Get("provideaddress_choose_filter.aspx").Frame("frame_dialog").Form();
		Assert.Contains("筛选值不能为空！", f.Toolbar("Toolbar1", "btnAdd").Alerts);
		f["txtFilterValue"] = "PAX2";
		// With a value, btnAdd adds the condition and btnOK closes the dialog.
		Assert.True(Jobs.Returned(f.Toolbar("Toolbar1", "btnAdd").Form().Toolbar("Toolbar1", "btnOK")));
		// the picker's toolbar frame, submitted on the dialog's return, hands the filter to the list
		Assert.True(top.Form().Submit().HasScript("frame_main"));
		// Reloading the list applies the filter, so PAX2 is listed and PAX1 is not.
		var list = picker.Frame("frame_main").Form().Submit().Text;
		Assert.Contains("PAX2", list);
		Assert.DoesNotContain("PAX1", list);
	}

	[Fact]
	public void The_add_pages_open_with_a_picked_day_left_over()
	{
		var b = fx.Login();
		foreach (var (entry, head, box) in new[] { ("adjustamount.aspx", "adjustamount_main_topAdd", "单据日期"), ("createborrow.aspx", "createborrow_main_topAdd", "预归还日") })
		{
			// a day picked in a calendar whose page did not take it stays in the session
			var cal = b.Get("BaseInfo/CorporationInfo/calendardate_dialog.aspx").Frame("frame_dialog");
			// The Calendar control's postback argument is a day count from its base day, computed
			// here by subtracting the two DateTime values.
			Assert.True(Jobs.Returned(cal.Form().PostBack("Calendar1", (new DateTime(2032, 4, 3) - new DateTime(2000, 1, 1)).Days.ToString())));
			// No page took this day, so it stays in the session while the add page opens.
			var entryPage = Jobs.OpenEntry(b, Group, Dir + entry);
			entryPage.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
			var page = entryPage.Get(head + ".aspx");
			Assert.Equal(200, page.Status);
			// Each box opens its own picker: 前缀 opens the prefix dialog, and the date box opens
			// the calendar.
			foreach (var (kind, dialog) in new[] { ("前缀", "begin_prefix_choose_dialog.aspx"), (box, "calendardate_dialog.aspx") })
			{
				var f = page.Form();
				f["HiddenCommon"] = kind;
				page = f.Submit();
				Assert.True(page.HasScript(dialog), head + " " + kind + "\n" + page.Text);
			}
			// the day picked now reaches the box that opened the calendar
			cal = page.Get("../../BaseInfo/CorporationInfo/calendardate_dialog.aspx").Frame("frame_dialog");
			Assert.True(Jobs.Returned(cal.Form().PostBack("Calendar1", (new DateTime(2032, 5, 6) - new DateTime(2000, 1, 1)).Days.ToString())));
			Assert.Contains("2032", page.Form().Submit().Html);
		}
	}

	/// <summary>A number left in the session by another window's picker while the lines frame of 增加 is open: the
	/// lines' next postback keeps what was typed (the page read it as its own picker's return and failed, 500).</summary>
	[Theory]
	[InlineData("adjustamount")]
	[InlineData("adjustmoney")]
	[InlineData("removecreate")]
	[InlineData("createborrow")]
	[InlineData("createreturn")]
	public void Lines_PostBackWithAPickLeftByAnotherWindow(string doc)
	{
		var home = Jobs.OpenEntry(fx.Login(), Group, Dir + doc + ".aspx");
		Assert.True(home.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd").HasScript(doc + "_main_downAdd.aspx"), doc);
		var down = home.Get(doc + "_main_downAdd.aspx").Form();
		// The employee number picker is opened in the same browser session, as another window
		// would open it.
		var pick = home.Browser.Get("CommonUtility/ygUtility/employeenumber.aspx");
		var pf = pick.Form();
		// Checks the input tied to the first label carrying the marker text, found through the
		// label's for attribute and then the input's name.
		pf.Check(pick.Document.GetElementById(pick.Document.QuerySelectorAll("label").First(l => l.TextContent.Contains("（admin）")).GetAttribute("for")).GetAttribute("name"));
		// Its 确定 returns and leaves the picked number in the session.
		Assert.True(Jobs.Returned(pf.Click("btnOK")));
		down["Name0Row1"] = "LEFTPICK";
		var r = down.Submit();
		Assert.Equal(200, r.Status);
		// The typed item code must survive the postback.
		Assert.Contains("LEFTPICK", r.Html);
	}
}
