/*
 * End-to-end tests that drive the purchase-receiving pages of the inventory module through a
 * scripted browser and then read back, through the fixture's SQL, the rows those pages wrote. Seed
 * and Order write the supplier, warehouse, items and approved purchase orders straight into the
 * database. Add, Line and Save then walk a document's frames in the order the pages expect:
 * toolbar button first, then the header post, and only when the header hands on, the lines post
 * that writes the document. Receive, StockIn, ReceiveOrder, Inspect, ReturnReceipt and ReturnOrder
 * build on that walk and return the new number, which later steps and asserts look up. Tests that
 * change the 系统数据_业务控制.批次更新 flag set it back in a finally block so the tests after them see the
 * value they assume.
 */
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// inventory/Purchase (仓储库存 / 采购收料入库): receipts, inspections, stock-ins and returns of purchased goods
/// and their confirmations. Each test seeds its own supplier, items and warehouse with keys no other test uses.
/// </summary>
[Collection("brametra")]
public class InventoryPurchaseTests
{
	/// <summary>
	/// Fixture of the "brametra" collection; every SQL write and read and every browser login below
	/// goes through it.
	/// </summary>
	readonly BrametraFixture fx;
	public InventoryPurchaseTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Group and Dir together name a menu entry for Jobs.OpenEntry, e.g. Dir + "directcomein.aspx"
	/// opens 直接收料 under 采购收料入库.
	/// </summary>
	const string Group = "采购收料入库";
	const string Dir = "inventory/Purchase/";

	/// <summary>A supplier, stock items (库存 'S', unit 个, default warehouse) and a warehouse the administrator (员工 001) keeps.</summary>
	void Seed(string supplier, string depot, params string[] items)
	{
		// Each seeded row is deleted before it is inserted, so Seed can run again on a database an
		// earlier run left behind without adding duplicate keys.
		fx.Execute("DELETE FROM 基础信息_供应商档案 WHERE 供应商编号 = @s", ("@s", supplier));
		fx.Execute("INSERT INTO 基础信息_供应商档案 (自动编号, 供应商编号, 供应商名称, 货币名称) VALUES (NEWID(), @s, '收料供应商', 'RMB')", ("@s", supplier));
		fx.Execute("DELETE FROM 仓储库存_仓库编号 WHERE 仓库编号 = @d", ("@d", depot));
		// The warehouse is kept by 员工 001 in department 01, the same values for every warehouse
		// these tests seed.
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (自动编号, 仓库编号, 仓库名称, 负责人, 所属部门) VALUES (NEWID(), @d, '收料仓', '001', '01')", ("@d", depot));
		foreach (var i in items)
		{
			// Both the basic record and the quantity record of the item are cleared first, since
			// both are inserted again below.
			fx.Execute("DELETE FROM 物料档案_基本档案 WHERE 物料编号 = @i", ("@i", i));
			fx.Execute("DELETE FROM 物料档案_数量档案 WHERE 物料编号 = @i", ("@i", i));
			fx.Execute("INSERT INTO 物料档案_基本档案 (自动编号, 物料编号, 物料名称, 库存, 购制, 缺省仓库) VALUES (NEWID(), @i, '收料件', 'S', 'P', @d)", ("@i", i), ("@d", depot));
			// Purchase unit and stock unit are both 个 with a ratio of 1, so a quantity typed on a
			// purchase document goes into stock unchanged; 现有数量 starts at 0.
			fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 库存单位, 采购单位, 采购库存比, 现有数量) VALUES (@i, '个', '个', 1, 0)", ("@i", i));
			fx.Execute("DELETE FROM 物料档案_控制档案 WHERE 物料编号 = @i", ("@i", i));
			// 批次管理 0 leaves the item without batch control;
			// PurchaseTest_Lines_KeepABatchNumberWithAQuote turns it on for its own item
			// afterwards.
			fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 批次管理, 辅助量控制, 使用状态) VALUES (@i, 0, 0, 1)", ("@i", i));
		}
	}

	/// <summary>The entry from the menu and its toolbar frame.</summary>
	Page OpenTop(string entry, out Page frameset)
	{
		// OpenEntry returns the entry's frameset; the toolbar lives in its frame_top and every
		// later page is fetched relative to the frameset.
		frameset = Jobs.OpenEntry(fx.Login(), Group, Dir + entry);
		var top = frameset.Frame("frame_top");
		// A failing entry shows up here with its status rather than later as a missing form field.
		Assert.Equal(200, top.Status);
		return top;
	}

	/// <summary>A document being added: the entry, its toolbar frame after 增加, the header and the lines frame.</summary>
	class Doc
	{
		/// <summary>
		/// Top is replaced by each toolbar answer, because the next toolbar postback has to go from
		/// the page the server answered last; Head likewise holds the header's latest answer.
		/// </summary>
		public Page Entry, Top, Head;
		public Form Lines;
	}

	/// <summary>增加 on an entry: the toolbar shows ToolbarAdd and the main frames load the add pages.</summary>
	Doc Add(string entry, string head, string lines)
	{
		var d = new Doc();
		// 增加 is btnAdd on Toolbar1; its answer is the toolbar in add mode (ToolbarAdd), which Line
		// and Save click on afterwards.
		d.Top = OpenTop(entry, out d.Entry).Form().Toolbar("Toolbar1", "btnAdd");
		// The answer's scripts point the header frame at the add page; the assert message lists
		// them so a wrong target is visible.
		Assert.True(d.Top.HasScript(head + ".aspx"), string.Join("\n", d.Top.Scripts));
		// Header and lines are fetched from the frameset just as the answer's scripts would load
		// them into the main frames.
		d.Head = d.Entry.Get(head + ".aspx");
		d.Lines = d.Entry.Get(lines + ".aspx").Form();
		return d;
	}

	/// <summary>Fills line <paramref name="row"/> (增行 first for a second line); with <paramref name="lookup"/> the
	/// cell's change posts the lines back so the server fills in the rest, as the cell's onchange does.</summary>
	void Line(Doc d, int row, string lookup, params (int Col, string Value)[] cells)
	{
		// Row 0 is present when the lines page loads; every further row needs 增行 (btnAddAddRow)
		// and then a post of the lines so the server renders the new row's inputs.
		if (row > 0)
		{
			d.Top = d.Top.Form().Toolbar("ToolbarAdd", "btnAddAddRow");
			d.Lines = d.Lines.Submit().Form();
		}
		foreach (var c in cells)
			d.Lines["Name" + row + "Row" + c.Col] = c.Value;
		if (lookup != null)
		{
			// HiddenCommonLocation tells the server which cell changed, e.g. lookup "2" on row 0
			// gives "Name0Row2", the 行号 cell; the answer comes back with the row's other cells
			// filled in.
			d.Lines["HiddenCommonLocation"] = "Name" + row + "Row" + lookup;
			var r = d.Lines.Submit();
			// A lookup here must pass; tests that expect a refused lookup set HiddenCommonLocation
			// and post the lines themselves.
			Assert.Empty(r.Alerts);
			d.Lines = r.Form();
		}
	}

	/// <summary>保存: the header frame checks its fields; when they pass it hands on to the lines frame, which
	/// writes the document. Returns the page that answered last.</summary>
	Page Save(Doc d, Action<Form> head)
	{
		// 保存 on the toolbar goes first and the header post follows; the pages expect that order,
		// so swapping them would post the header outside the save.
		d.Top = d.Top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		var h = d.Head.Form();
		// The caller fills the header fields, at least the supplier in txtManufacturer, on the
		// header form before it is posted.
		head(h);
		var r = h.Submit();
		d.Head = r;
		// An alert from the header means the lines were never handed on; the toolbar frame is
		// posted once more and the header's answer is returned so the caller can read its alerts.
		if (r.Alerts.Count > 0)
		{
			d.Top = d.Top.Form().Submit();
			return r;
		}
		// A header that passes answers with a script referring to frame_main_down; only then is
		// the lines form posted, and its answer, which holds the save's alerts and scripts, is
		// returned.
		Assert.True(r.HasScript("frame_main_down"), string.Join("\n", r.Scripts));
		return d.Lines.Submit();
	}

	/// <summary>A direct receipt (直接收料) of the given items and quantities, made through its pages.</summary>
	string Receive(string supplier, string depot, params (string Item, string Qty)[] items)
	{
		var d = Add("directcomein.aspx", "directcomein_main_top", "directcomein_main_down");
		// The number is read from the header when the add page opens, before anything is saved;
		// the final assert checks that the saved document shows under that same number.
		string number = d.Head.Form()["txtNumber"];
		for (int i = 0; i < items.Length; i++)
			Line(d, i, null, (1, items[i].Item), (4, "个"), (5, depot), (6, items[i].Qty));
		var r = Save(d, h => h["txtManufacturer"] = supplier);
		Assert.Empty(r.Alerts);
		// A successful save answers with a script that shows the saved header under its number.
		Assert.True(r.HasScript("directcomein_main_topShow.aspx?strNumber=" + number), string.Join("\n", r.Scripts));
		return number;
	}

	[Fact]
	public void DirectComeIn_ReceivesTwoItems_AndRefusesAnEmptySupplier()
	{
		Seed("DCX-S", "DC1", "DCX-1", "DCX-2");
		var d = Add("directcomein.aspx", "directcomein_main_top", "directcomein_main_down");
		Line(d, 0, null, (1, "DCX-1"), (4, "个"), (5, "DC1"), (6, "3"));
		// An empty supplier is refused by the header check; the document d is then left as it is
		// and Receive starts a fresh one.
		Assert.Contains("供应厂商不能为空，请输入！", Save(d, h => h["txtManufacturer"] = "").Alerts);

		// Two lines, 3 of DCX-1 and 5 of DCX-2, both into DC1.
		string number = Receive("DCX-S", "DC1", ("DCX-1", "3"), ("DCX-2", "5"));
		// The header's 业务单位 holds the supplier code typed into txtManufacturer.
		Assert.Equal("DCX-S", fx.Scalar<string>("SELECT 业务单位 FROM 仓储库存_业务主表 WHERE 业务编号 = '6101' AND 单据编号 = @n", ("@n", number)));
		var rows = fx.Query("SELECT 物料编号, 数量, 调入仓库 FROM 仓储库存_业务子表 WHERE 业务编号 = '6101' AND 单据编号 = @n ORDER BY 行号", ("@n", number));
		Assert.Equal(2, rows.Rows.Count);
		// Ordered by 行号, the second row is the second line typed: DCX-2, 5, into DC1.
		Assert.Equal(("DCX-2", 5.0, "DC1"), ((string)rows.Rows[1][0], Convert.ToDouble(rows.Rows[1][1]), (string)rows.Rows[1][2]));
		Assert.Equal(5.0, fx.Scalar<double>("SELECT 到货数量 FROM 仓储库存_采购记录 WHERE 单据编号 = @n AND 单据行号 = 2", ("@n", number)));
		var show = OpenTop("directcomein.aspx", out var entry);
		// The lines' show page for the number lists the second item, so the entry reads the
		// receipt back as saved.
		Assert.Contains("DCX-2", entry.Get("directcomein_main_downShow.aspx?strNumber=" + number).Text);
	}

	[Fact]
	public void DirectTest_AcceptsBothReceiptLines_AndRefusesMoreThanArrived()
	{
		Seed("DTX-S", "DT1", "DTX-1", "DTX-2");
		// Receipt lines: 4 of DTX-1 and 6 of DTX-2, which become the 在检量 the inspection checks
		// against.
		string receipt = Receive("DTX-S", "DT1", ("DTX-1", "4"), ("DTX-2", "6"));
		var d = Add("directtest.aspx", "directtext_main_topAdd", "directtext_main_downAdd");
		string number = d.Head.Form()["txtNumber"];
		Line(d, 0, "2", (1, receipt), (2, "1"));
		Assert.Contains("DTX-1", d.Lines.Page.Html);
		d.Lines["Name0Row8"] = "5";
		var over = d.Lines.Submit();
		Assert.Contains("第 1 行验收数量不能大于在检量，请重新输入！", over.Alerts);
		// The refused answer's form is carried on and set to 4, which equals the arrived quantity
		// and passes.
		d.Lines = over.Form();
		d.Lines["Name0Row8"] = "4";
		Line(d, 1, "2", (1, receipt), (2, "2"));
		d.Lines["Name1Row8"] = "6";
		var r = Save(d, h => h["txtManufacturer"] = "DTX-S");
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript("directtext_main_topShow.aspx?strNumber=" + number), string.Join("\n", r.Scripts));
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务子表 WHERE 业务编号 = '6301' AND 单据编号 = @n", ("@n", number)));
		Assert.Equal(6.0, fx.Scalar<double>("SELECT 验收数量 FROM 仓储库存_采购记录 WHERE 单据编号 = @n AND 单据行号 = 2", ("@n", receipt)));
	}

	/// <summary>A direct stock-in (直接入库) of the given items and quantities, made through its pages.</summary>
	string StockIn(string supplier, string depot, params (string Item, string Qty)[] items)
	{
		var d = Add("directincome.aspx", "directincome_main_topAdd", "directincome_main_downAdd");
		string number = d.Head.Form()["txtNumber"];
		for (int i = 0; i < items.Length; i++)
		{
			// The item lookup on column 1 fills the line's unit; warehouse (column 5) and quantity
			// (column 7) are set on the form the lookup returned.
			Line(d, i, "1", (1, items[i].Item));
			d.Lines["Name" + i + "Row5"] = depot;
			d.Lines["Name" + i + "Row7"] = items[i].Qty;
		}
		var r = Save(d, h => h["txtManufacturer"] = supplier);
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript("directincome_main_topShow.aspx?strNumber=" + number), string.Join("\n", r.Scripts));
		return number;
	}

	[Fact]
	public void DirectIncome_StoresTwoItems_AndRefusesALineWithoutQuantity()
	{
		Seed("DIX-S", "DI1", "DIX-1", "DIX-2");
		var d = Add("directincome.aspx", "directincome_main_topAdd", "directincome_main_downAdd");
		Line(d, 0, "1", (1, "DIX-1"));
		// The unit comes from the item's 库存单位 in 物料档案_数量档案, seeded as 个.
		Assert.Equal("个", d.Lines["Name0Row4"]);
		// The header passes here; the alert comes from the lines post, the answer Save returns
		// after hand-on.
		Assert.Contains("第1行的验收数量不能为空，请输入！", Save(d, h => h["txtManufacturer"] = "DIX-S").Alerts);

		string number = StockIn("DIX-S", "DI1", ("DIX-1", "2"), ("DIX-2", "7"));
		// 有无订单 'S' marks a stock-in made without an order; the order-based documents below are
		// checked for 'R'.
		Assert.Equal("S", fx.Scalar<string>("SELECT 有无订单 FROM 仓储库存_业务主表 WHERE 业务编号 = '6302' AND 单据编号 = @n", ("@n", number)));
		var rows = fx.Query("SELECT 物料编号, 数量, 调入仓库 FROM 仓储库存_业务子表 WHERE 业务编号 = '6302' AND 单据编号 = @n ORDER BY 行号", ("@n", number));
		Assert.Equal(2, rows.Rows.Count);
		// Second row by 行号: DIX-2, 7, into DI1.
		Assert.Equal(("DIX-2", 7.0, "DI1"), ((string)rows.Rows[1][0], Convert.ToDouble(rows.Rows[1][1]), (string)rows.Rows[1][2]));
	}

	/// <summary>A stock-in set to 立即更新 (批次更新 'Y') is posted on saving, as 入库确认 would post it.</summary>
	[Fact]
	public void DirectIncome_UnderImmediateUpdate_IsPostedOnSaving()
	{
		Seed("DYX-S", "DY1", "DYX-1", "DYX-2");
		// Clearing the warehouse's stock rows makes 现有数量 below reflect only this save.
		fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 仓库编号 = 'DY1'");
		fx.Execute("UPDATE 系统数据_业务控制 SET 批次更新 = 'Y' WHERE 业务编号 = '6302'");
		string number;
		// The finally block sets the flag back to 'N' even when StockIn fails, so other stock-ins
		// stay unposted on saving.
		try { number = StockIn("DYX-S", "DY1", ("DYX-1", "2"), ("DYX-2", "5")); }
		finally { fx.Execute("UPDATE 系统数据_业务控制 SET 批次更新 = 'N' WHERE 业务编号 = '6302'"); }
		Assert.Equal("CL", fx.Scalar<string>("SELECT 状态 FROM 仓储库存_业务主表 WHERE 业务编号 = '6302' AND 单据编号 = @n", ("@n", number)));
		// DYX-2 was stocked with 5 into the emptied DY1, so 5 is all it holds.
		Assert.Equal(5.0, fx.Scalar<double>("SELECT 现有数量 FROM 仓储库存_物料数量 WHERE 物料编号 = 'DYX-2' AND 仓库编号 = 'DY1'"));
		// Posting copied both lines into 仓储库存_调整子表.
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_调整子表 WHERE 业务编号 = '6302' AND 单据编号 = @n", ("@n", number)));
	}

	/// <summary>The confirm page (frame "main" of the entry): 确定 over a number and date range.</summary>
	Page Confirm(string entry, string start, string end, string endDate, string kind = null, string startDate = "")
	{
		// The confirm form sits in the entry's frame "main", not in frame_top like the documents'
		// toolbars.
		var f = Jobs.OpenEntry(fx.Login(), Group, Dir + entry).Frame("main").Form();
		if (kind != null)
			f.Check("RadioButtonList1", true, kind);
		f["txtStartNumber"] = start;
		f["txtEndNumber"] = end;
		// startDate is empty unless a caller gives one; only the date-range theory does.
		f["txtStartDate"] = startDate;
		f["txtEndDate"] = endDate;
		// The btnOK answer's alerts carry the confirm's result, e.g. 操作成功！ or 没有数据处理！.
		return f.Toolbar("Toolbar1", "btnOK");
	}

	[Fact]
	public void IncomeConfirm_PutsOpenStockInsIntoStock_AndFindsNothingTheSecondTime()
	{
		Seed("ICX-S", "IC1", "ICX-1", "ICX-2");
		// Stock of IC1 is cleared so the sums below count only these stock-ins.
		fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 仓库编号 = 'IC1'");
		string first = StockIn("ICX-S", "IC1", ("ICX-1", "2"), ("ICX-2", "3"));
		// first holds 2 of ICX-1 and 3 of ICX-2, second holds 4 of ICX-1.
		string second = StockIn("ICX-S", "IC1", ("ICX-1", "4"));
		string today = DateTime.Today.ToString("yyyy-MM-dd");

		// An empty end number is refused before anything is confirmed.
		Assert.Contains("结束单据编号不允许为空，请填写！", Confirm("incomeconfirm.aspx", first, "", today, "S").Alerts);
		Assert.Contains("操作成功！", Confirm("incomeconfirm.aspx", first, second, today, "S").Alerts);
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务主表 WHERE 业务编号 = '6302' AND 单据编号 IN (@a, @b) AND 状态 = 'CL'", ("@a", first), ("@b", second)));
		// ICX-1 was stocked twice into IC1: 2 + 4 = 6.
		Assert.Equal(6.0, fx.Scalar<double>("SELECT 现有数量 FROM 仓储库存_物料数量 WHERE 物料编号 = 'ICX-1' AND 仓库编号 = 'IC1'"));
		// The item's total 现有数量 in 物料档案_数量档案 starts at 0 from Seed and rises by the confirmed 3.
		Assert.Equal(3.0, fx.Scalar<double>("SELECT 现有数量 FROM 物料档案_数量档案 WHERE 物料编号 = 'ICX-2'"));
		// The same range again finds nothing, as both stock-ins were closed by the first confirm.
		Assert.Contains("没有数据处理！", Confirm("incomeconfirm.aspx", first, second, today, "S").Alerts);
	}

	/// <summary>An approved purchase order of the supplier, one line per item (10, 20, ... 个 into the warehouse).
	/// Written through SqlClient: the purchase-order entry belongs to the Purchase module's jobs.</summary>
	void Order(string no, string supplier, string depot, params string[] items)
	{
		// Order lines, header and the quantity rows held under the order number in 仓储库存_表变数量 are
		// all cleared, so quantities left by an earlier run do not count against the new order.
		fx.Execute("DELETE FROM 采购进货_订单子表 WHERE 采购订单号 = @n", ("@n", no));
		fx.Execute("DELETE FROM 采购进货_订单主表 WHERE 采购订单号 = @n", ("@n", no));
		fx.Execute("DELETE FROM 仓储库存_表变数量 WHERE 单据编号 = @n", ("@n", no));
		// Status 'AP' on header and lines is the state the tests treat as an approved order.
		fx.Execute("INSERT INTO 采购进货_订单主表 (采购订单号, 采购类型, 状态, 货币名称, 输入日期, 供应商, 采购人员) VALUES (@n, 'P', 'AP', 'RMB', '2031-05-10', @s, 'admin')",
			("@n", no), ("@s", supplier));
		for (int i = 0; i < items.Length; i++)
			fx.Execute("INSERT INTO 采购进货_订单子表 (采购订单号, 采购订单行号, 物料编号, 状态, 供应商, 数量, 采购单位, 收料仓库, 货币名称, 库存, 采购库存比, 采购类型) " +
				"VALUES (@n, @r, @i, 'AP', @s, @q, '个', @d, 'RMB', 'S', 1, 'P')",
				("@n", no), ("@r", i + 1), ("@i", items[i]), ("@s", supplier), ("@q", 10 * (i + 1)), ("@d", depot));
	}

	/// <summary>A receipt against the purchase order (采购收料): its lines and quantities, made through its pages.</summary>
	string ReceiveOrder(string order, string supplier, params (int Row, string Qty)[] lines)
	{
		var d = Add("purchasecomein.aspx", "purchasecomein_main_topAdd", "purchasecomein_main_downAdd");
		string number = d.Head.Form()["txtNumber"];
		for (int i = 0; i < lines.Length; i++)
		{
			// Order number in column 1, order line in column 2, then the 行号 lookup fills the line
			// from the order; column 9 takes the received quantity.
			Line(d, i, "2", (1, order), (2, lines[i].Row.ToString()));
			d.Lines["Name" + i + "Row9"] = lines[i].Qty;
		}
		var r = Save(d, h => h["txtManufacturer"] = supplier);
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript("purchasecomein_main_topShow.aspx?strNumber=" + number), string.Join("\n", r.Scripts));
		return number;
	}

	[Fact]
	public void PurchaseComeIn_ReceivesTwoOrderLines_AndRefusesMoreThanOrdered()
	{
		Seed("PCX-S", "PC1", "PCX-1", "PCX-2");
		Order("PCX-PO1", "PCX-S", "PC1", "PCX-1", "PCX-2");
		var d = Add("purchasecomein.aspx", "purchasecomein_main_topAdd", "purchasecomein_main_downAdd");
		Line(d, 0, "2", (1, "PCX-PO1"), (2, "1"));
		Assert.Contains("PCX-1", d.Lines.Page.Html);
		d.Lines["Name0Row9"] = "11";
		// 11 exceeds the 10 still to receive, so the lines post is refused.
		Assert.Contains("第1行收料数量大于待收料量，请重新输入！", d.Lines.Submit().Alerts);

		string number = ReceiveOrder("PCX-PO1", "PCX-S", (1, "4"), (2, "15"));
		Assert.Equal("R", fx.Scalar<string>("SELECT 有无订单 FROM 仓储库存_业务主表 WHERE 业务编号 = '6101' AND 单据编号 = @n", ("@n", number)));
		Assert.Equal(15.0, fx.Scalar<double>("SELECT 数量 FROM 仓储库存_业务子表 WHERE 业务编号 = '6101' AND 单据编号 = @n AND 物料编号 = 'PCX-2'", ("@n", number)));
		// The order line's 到货数量 in 仓储库存_表变数量 rises by the 4 received.
		Assert.Equal(4.0, fx.Scalar<double>("SELECT 到货数量 FROM 仓储库存_表变数量 WHERE 数据表名 = '采购进货_订单子表' AND 单据编号 = 'PCX-PO1' AND 单据行号 = 1"));
		Assert.Equal(15.0, fx.Scalar<double>("SELECT 到货数量 FROM 仓储库存_采购记录 WHERE 单据编号 = @n AND 单据行号 = 2", ("@n", number)));
	}

	/// <summary>An inspection (采购检验 or 直接收料检验) accepting the given receipt lines, made through its pages.</summary>
	string Inspect(string entry, string prefix, string supplier, string receipt, params (int Row, string Qty)[] lines)
	{
		// entry is the menu page and prefix the page-name stem of its frames; column 8 takes the
		// accepted quantity.
		var d = Add(entry, prefix + "_main_topAdd", prefix + "_main_downAdd");
		string number = d.Head.Form()["txtNumber"];
		for (int i = 0; i < lines.Length; i++)
		{
			Line(d, i, "2", (1, receipt), (2, lines[i].Row.ToString()));
			d.Lines["Name" + i + "Row8"] = lines[i].Qty;
		}
		var r = Save(d, h => h["txtManufacturer"] = supplier);
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript(prefix + "_main_topShow.aspx?strNumber=" + number), string.Join("\n", r.Scripts));
		return number;
	}

	[Fact]
	public void PurchaseTest_AcceptsTwoReceivedOrderLines_AndRefusesADirectReceipt()
	{
		Seed("PTX-S", "PT1", "PTX-1", "PTX-2");
		Order("PTX-PO1", "PTX-S", "PT1", "PTX-1", "PTX-2");
		string receipt = ReceiveOrder("PTX-PO1", "PTX-S", (1, "5"), (2, "8"));
		string direct = Receive("PTX-S", "PT1", ("PTX-1", "1"));

		var d = Add("purchasetest.aspx", "purchasetext_main_topAdd", "purchasetext_main_downAdd");
		// Posted by hand rather than through Line, because Line asserts that the lookup raises no
		// alert.
		d.Lines["Name0Row1"] = direct;
		d.Lines["Name0Row2"] = "1";
		d.Lines["HiddenCommonLocation"] = "Name0Row2";
		// 采购检验 does not take the number of a direct receipt and answers that it does not exist.
		Assert.Contains("第1行输入的收料单号不存在，请重新输入！", d.Lines.Submit().Alerts);

		string number = Inspect("purchasetest.aspx", "purchasetext", "PTX-S", receipt, (1, "5"), (2, "6"));
		Assert.Equal("R", fx.Scalar<string>("SELECT 有无订单 FROM 仓储库存_业务主表 WHERE 业务编号 = '6301' AND 单据编号 = @n", ("@n", number)));
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务子表 WHERE 业务编号 = '6301' AND 单据编号 = @n", ("@n", number)));
		Assert.Equal(6.0, fx.Scalar<double>("SELECT 验收数量 FROM 仓储库存_采购记录 WHERE 单据编号 = @n AND 单据行号 = 2", ("@n", receipt)));
	}

	/// <summary>采购检验 and 直接收料检验: 修改 → 保存 takes the document's old lines out of the receipt's 验收数量 before
	/// adding the grid's (unchanged 4 stays 4, 5 makes 5), and 删除 takes them out (it counted them twice and kept them).</summary>
	[Theory]
	[InlineData("purchasetest.aspx", "purchasetext", "IPX")]
	[InlineData("directtest.aspx", "directtext", "IDX")]
	public void Inspection_EditAndDelete_KeepTheReceiptsAcceptedQuantity(string page, string prefix, string key)
	{
		Seed(key + "-S", key + "1", key + "-1");
		string receipt;
		if (prefix == "purchasetext")
		{
			Order(key + "-PO1", key + "-S", key + "1", key + "-1");
			fx.Execute("UPDATE 采购进货_订单子表 SET 数量 = 20 WHERE 采购订单号 = @n", ("@n", key + "-PO1"));
			receipt = ReceiveOrder(key + "-PO1", key + "-S", (1, "15"));
		}
		else
			receipt = Receive(key + "-S", key + "1", (key + "-1", "15"));
		// The inspection accepts 4 of the 15.
		string number = Inspect(page, prefix, key + "-S", receipt, (1, "4"));
		// Reads the receipt line's accepted quantity, 0 where none was written.
		double Accepted() => fx.Scalar<double>("SELECT ISNULL(验收数量, 0) FROM 仓储库存_采购记录 WHERE 单据编号 = @n AND 单据行号 = 1", ("@n", receipt));

		OpenTop(page, out var entry);
		// First the unchanged 4 is saved and must stay 4, then 5 must give 5: each save leaves the
		// grid's value, not a sum of old and new.
		foreach (var qty in new[] { "4", "5" })
		{
			// Picking the document hands its number to the toolbar frame through SelectionNumber;
			// 修改 is btnEdit.
			var top = entry.Get(prefix + "_top.aspx?SelectionNumber=" + number).Form().Toolbar("Toolbar1", "btnEdit");
			var head = entry.Get(prefix + "_main_topEdit.aspx?strNumber=" + number);
			var lines = entry.Get(prefix + "_main_downEdit.aspx?strNumber=" + number).Form();
			lines["Name0Row8"] = qty;
			// As in Save, 保存 on the toolbar precedes the header post, and the lines are posted
			// only after the header answers with frame_main_down.
			top.Form().Toolbar("ToolbarEdit", "btnEditSave");
			Assert.True(head.Form().Submit().HasScript("frame_main_down"));
			Assert.Empty(lines.Submit().Alerts);
			Assert.Equal(double.Parse(qty), Accepted());
		}
		var r = entry.Get(prefix + "_top.aspx?SelectionNumber=" + number).Form().Toolbar("Toolbar1", "btnDelete");
		// 删除 answers with a script that posts the toolbar page with Event=Delete; the test makes
		// that post itself with the form's fields.
		Assert.True(r.HasScript(prefix + "_top.aspx?Event=Delete"), string.Join("\n", r.Scripts));
		Assert.Equal(200, r.Browser.Post(new Uri(r.Url, prefix + "_top.aspx?Event=Delete"), r.Form().Fields).Status);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务子表 WHERE 业务编号 = '6301' AND 单据编号 = @n", ("@n", number)));
		// After the delete the receipt line's accepted quantity is back to 0.
		Assert.Equal(0.0, Accepted());
	}

	[Fact]
	public void TestConfirm_ClosesOpenInspectionsOfTheChosenKind()
	{
		Seed("TCX-S", "TC1", "TCX-1", "TCX-2");
		// Stock of TC1 is cleared so the sum below counts only the confirmed inspections.
		fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 仓库编号 = 'TC1'");
		string receipt = Receive("TCX-S", "TC1", ("TCX-1", "3"), ("TCX-2", "3"));
		string first = Inspect("directtest.aspx", "directtext", "TCX-S", receipt, (1, "3"));
		string second = Inspect("directtest.aspx", "directtext", "TCX-S", receipt, (2, "2"));
		string today = DateTime.Today.ToString("yyyy-MM-dd");

		// kind "R" finds nothing, as both inspections are of a direct receipt; "S" then closes
		// both.
		Assert.Contains("没有数据处理！", Confirm("testconfirm.aspx", first, second, today, "R").Alerts);
		Assert.Contains("操作成功！", Confirm("testconfirm.aspx", first, second, today, "S").Alerts);
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务主表 WHERE 业务编号 = '6301' AND 单据编号 IN (@a, @b) AND 状态 = 'CL'", ("@a", first), ("@b", second)));
		// the accepted quantities went into stock (验收入库)
		Assert.Equal(5.0, fx.Scalar<double>("SELECT SUM(现有数量) FROM 仓储库存_物料数量 WHERE 仓库编号 = 'TC1'"));
		// the confirmed inspections (验收单) stand in 验收单应付确认's list
		var payables = Jobs.OpenEntry(fx.Login(), "应付款", "Purchase/Money/comeinconfirm.aspx").Frame("frame_left");
		// RowIndex returns a negative number when no row holds the value, so both numbers must be
		// listed.
		Assert.True(Jobs.RowIndex(payables, "验收单号", first) >= 0 && Jobs.RowIndex(payables, "验收单号", second) >= 0, payables.Text);
	}

	/// <summary>A return of received goods before stock-in (收料退回) of the given receipt lines, made through its pages.</summary>
	string ReturnReceipt(string supplier, string receipt, params (int Row, string Qty)[] lines)
	{
		// Column 8 takes the quantity returned.
		var d = Add("comeinuntread.aspx", "comeinuntread_main_topAdd", "comeinuntread_main_downAdd");
		string number = d.Head.Form()["txtNumber"];
		for (int i = 0; i < lines.Length; i++)
		{
			Line(d, i, "2", (1, receipt), (2, lines[i].Row.ToString()));
			d.Lines["Name" + i + "Row8"] = lines[i].Qty;
		}
		var r = Save(d, h => h["txtManufacturer"] = supplier);
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript("comeinuntread_main_topShow.aspx?strNumber=" + number), string.Join("\n", r.Scripts));
		return number;
	}

	[Fact]
	public void ComeInUntread_ReturnsTwoReceiptLines_AndRefusesMoreThanUnderInspection()
	{
		Seed("CUX-S", "CU1", "CUX-1", "CUX-2");
		Order("CUX-PO1", "CUX-S", "CU1", "CUX-1", "CUX-2");
		string receipt = ReceiveOrder("CUX-PO1", "CUX-S", (1, "6"), (2, "9"));
		var d = Add("comeinuntread.aspx", "comeinuntread_main_topAdd", "comeinuntread_main_downAdd");
		Line(d, 0, "2", (1, receipt), (2, "1"));
		d.Lines["Name0Row8"] = "7";
		Assert.Contains("第1行退料数量不能大于在检量，请重新输入！", d.Lines.Submit().Alerts);

		// Kept open (批次更新 N) so that 修改 takes it.
		fx.Execute("UPDATE 系统数据_业务控制 SET 批次更新 = 'N' WHERE 业务编号 = '6102'");
		string number;
		// The note is saved while the flag is 'N'; the edit below runs after the flag is set back
		// and still finds the note open.
		try { number = ReturnReceipt("CUX-S", receipt, (1, "2"), (2, "9")); }
		finally { fx.Execute("UPDATE 系统数据_业务控制 SET 批次更新 = 'Y' WHERE 业务编号 = '6102'"); }
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务子表 WHERE 业务编号 = '6102' AND 单据编号 = @n", ("@n", number)));
		Assert.Equal(9.0, fx.Scalar<double>("SELECT 退货数量 FROM 仓储库存_采购记录 WHERE 单据编号 = @n AND 单据行号 = 2", ("@n", receipt)));
		var list = OpenTop("comeinuntread.aspx", out var entry);
		Assert.Contains(number, entry.Frame("frame_left").Text);

		// 修改: line 2's 在检量 counts this note's own 9 again; 10 is refused, 4 is saved in place of 9.
		var top = entry.Get("comeinuntread_top.aspx?SelectionNumber=" + number).Form().Toolbar("Toolbar1", "btnEdit");
		Assert.True(top.HasScript("comeinuntread_main_downEdit.aspx?strNumber=" + number), string.Join("\n", top.Scripts));
		var head = entry.Get("comeinuntread_main_topEdit.aspx?strNumber=" + number);
		var lines = entry.Get("comeinuntread_main_downEdit.aspx?strNumber=" + number).Form();
		lines["Name1Row8"] = "10";
		var r = lines.Submit();
		Assert.Contains("第2行退料数量不能大于在检量，请重新输入！", r.Alerts);
		lines = r.Form();
		// 4 passes, and the save below writes it in place of 9.
		lines["Name1Row8"] = "4";
		top = top.Form().Toolbar("ToolbarEdit", "btnEditSave");
		r = head.Form().Submit();
		Assert.True(r.HasScript("frame_main_down"), string.Join("\n", r.Scripts));
		r = lines.Submit();
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript("comeinuntread_main_downShow.aspx?strNumber=" + number), string.Join("\n", r.Scripts));
		Assert.Equal(4.0, fx.Scalar<double>("SELECT 退货数量 FROM 仓储库存_采购记录 WHERE 单据编号 = @n AND 单据行号 = 2", ("@n", receipt)));
		Assert.Equal(2.0, fx.Scalar<double>("SELECT 退货数量 FROM 仓储库存_采购记录 WHERE 单据编号 = @n AND 单据行号 = 1", ("@n", receipt)));
	}

	/// <summary>收料退回's 删除 takes the note's lines back out of the receipt line's 退货数量 (it kept them, so the
	/// receipt's 在检量 stayed 15 of 20 and a new return of 20 was refused).</summary>
	[Fact]
	public void ComeInUntread_Delete_GivesTheReturnedQuantityBackToTheReceipt()
	{
		Seed("CDX-S", "CD1", "CDX-1");
		// One receipt line of 20, all under inspection.
		string receipt = Receive("CDX-S", "CD1", ("CDX-1", "20"));
		fx.Execute("UPDATE 系统数据_业务控制 SET 批次更新 = 'N' WHERE 业务编号 = '6102'");
		try
		{
			string number = ReturnReceipt("CDX-S", receipt, (1, "5"));
			OpenTop("comeinuntread.aspx", out var entry);
			// On this page 删除 is btnDel; its answer's script posts the toolbar page with
			// Event=Delete, which the test does itself.
			var r = entry.Get("comeinuntread_top.aspx?SelectionNumber=" + number).Form().Toolbar("Toolbar1", "btnDel");
			Assert.True(r.HasScript("comeinuntread_top.aspx?Event=Delete"), string.Join("\n", r.Scripts));
			Assert.Equal(200, r.Browser.Post(new Uri(r.Url, "comeinuntread_top.aspx?Event=Delete"), r.Form().Fields).Status);
			Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务子表 WHERE 业务编号 = '6102' AND 单据编号 = @n", ("@n", number)));
			// ReturnReceipt asserts no alerts, so a return of the full 20 passing shows the
			// deleted 5 were given back.
			ReturnReceipt("CDX-S", receipt, (1, "20"));
		}
		finally { fx.Execute("UPDATE 系统数据_业务控制 SET 批次更新 = 'Y' WHERE 业务编号 = '6102'"); }
	}

	/// <summary>As shipped (批次更新 'Y', 立即更新) 采购收料 and 收料退回 are posted on saving: closed, their lines in
	/// 仓储库存_调整子表 with 是否检验, where the inspection pages look for the receipt lines to inspect.</summary>
	[Fact]
	public void ReceiptAndItsReturn_SavedAsShipped_ArePostedForTheInspection()
	{
		Seed("RQX-S", "RQ1", "RQX-1", "RQX-2");
		fx.Execute("DELETE FROM 质量检验_物料检验 WHERE 物料编号 IN ('RQX-1', 'RQX-2')");
		// Only RQX-2 gets an inspection record, marked 'Y'.
		fx.Execute("INSERT INTO 质量检验_物料检验 (物料编号, 是否检验) VALUES ('RQX-2', 'Y')");
		Order("RQX-PO1", "RQX-S", "RQ1", "RQX-1", "RQX-2");
		const string inspecting = "SELECT ISNULL(SUM(在检量), 0) FROM 仓储库存_平均成本 WHERE 仓库编号 = 'RQ1' AND 物料编号 = 'RQX-2'";
		// 在检量 is read before the receipt and compared as a difference, since rows for RQ1 may
		// already exist.
		double before = fx.Scalar<double>(inspecting);
		// Receipt lines: 6 of RQX-1 and 4 of RQX-2.
		string receipt = ReceiveOrder("RQX-PO1", "RQX-S", (1, "6"), (2, "4"));
		// Only the inspected item counts: before + 4.
		Assert.Equal(before + 4, fx.Scalar<double>(inspecting));	// 库存状况查询's 在检量
		// The posted lines in 仓储库存_调整子表 are joined to their header in 仓储库存_调整主表 for supplier and
		// status.
		var rows = fx.Query("SELECT s.物料编号, s.是否检验, s.采购订单号, m.业务单位, m.状态 FROM 仓储库存_调整子表 s, 仓储库存_调整主表 m " +
			"WHERE m.业务编号 = s.业务编号 AND m.单据编号 = s.单据编号 AND s.业务编号 = '6101' AND s.单据编号 = @n ORDER BY s.行号", ("@n", receipt));
		Assert.Equal(2, rows.Rows.Count);
		Assert.Equal(("RQX-2", "Y", "RQX-PO1", "RQX-S"), ((string)rows.Rows[1][0], (string)rows.Rows[1][1], (string)rows.Rows[1][2], (string)rows.Rows[1][3]));
		Assert.Equal("CL", fx.Scalar<string>("SELECT 状态 FROM 仓储库存_业务主表 WHERE 业务编号 = '6101' AND 单据编号 = @n", ("@n", receipt)));

		string back = ReturnReceipt("RQX-S", receipt, (2, "1"));
		Assert.Equal("CL", fx.Scalar<string>("SELECT 状态 FROM 仓储库存_业务主表 WHERE 业务编号 = '6102' AND 单据编号 = @n", ("@n", back)));
		Assert.Equal(1.0, fx.Scalar<double>("SELECT 数量 FROM 仓储库存_调整子表 WHERE 业务编号 = '6102' AND 单据编号 = @n", ("@n", back)));
		// 4 received less 1 returned gives before + 3.
		Assert.Equal(before + 3, fx.Scalar<double>(inspecting));
		// Receipt and return leave no stock row for RQ1.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_物料数量 WHERE 仓库编号 = 'RQ1'"));
	}

	[Fact]
	public void UntreadConfirm_ClosesOpenReceiptReturns()
	{
		// The flag is set before anything is seeded, inside the same try, so the finally block
		// restores it whatever fails.
		fx.Execute("UPDATE 系统数据_业务控制 SET 批次更新 = 'N' WHERE 业务编号 = '6102'");
		try
		{
			Seed("UCX-S", "UC1", "UCX-1");
			Order("UCX-PO1", "UCX-S", "UC1", "UCX-1");
			string receipt = ReceiveOrder("UCX-PO1", "UCX-S", (1, "5"));
			string first = ReturnReceipt("UCX-S", receipt, (1, "1"));
			string second = ReturnReceipt("UCX-S", receipt, (1, "2"));
			string today = DateTime.Today.ToString("yyyy-MM-dd");

			// untreadconfirm has no kind to choose, so no radio option is set.
			Assert.Contains("操作成功！", Confirm("untreadconfirm.aspx", first, second, today).Alerts);
			Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务主表 WHERE 业务编号 = '6102' AND 单据编号 IN (@a, @b) AND 状态 = 'CL'", ("@a", first), ("@b", second)));
			// Both returns are closed, so the same range finds nothing the second time.
			Assert.Contains("没有数据处理！", Confirm("untreadconfirm.aspx", first, second, today).Alerts);
		}
		finally { fx.Execute("UPDATE 系统数据_业务控制 SET 批次更新 = 'Y' WHERE 业务编号 = '6102'"); }
	}

	/// <summary>A purchase stock-in (采购入库) of the order's first line into its warehouse, made through its pages and
	/// confirmed in 入库确认: the stock and the order line's confirmed quantity (验收数量1) that 采购退货 returns.</summary>
	void StockedOrder(string order, string supplier, string depot, double qty)
	{
		// Clearing the warehouse's stock rows makes the later 现有数量 checks start from zero.
		fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 仓库编号 = @d", ("@d", depot));
		var d = Add("purchaseincome.aspx", "purchaseincome_main_topAdd", "purchaseincome_main_downAdd");
		string number = d.Head.Form()["txtNumber"];
		Line(d, 0, "2", (1, order), (2, "1"));
		// A double such as 8 formats as "8", the form the quantity cell takes.
		d.Lines["Name0Row9"] = qty.ToString();
		Assert.Empty(Save(d, h => h["txtManufacturer"] = supplier).Alerts);
		// The stock-in is confirmed with kind "R", the option used for order-based documents.
		Assert.Contains("操作成功！", Confirm("incomeconfirm.aspx", number, number, DateTime.Today.ToString("yyyy-MM-dd"), "R").Alerts);
	}

	/// <summary>A return against the purchase order (采购退货) of its first line, made through its pages.</summary>
	string ReturnOrder(string order, string supplier, string qty)
	{
		var d = Add("purchaseuntread.aspx", "purchaseuntread_main_topAdd", "purchaseuntread_main_downAdd");
		string number = d.Head.Form()["txtNumber"];
		Line(d, 0, "2", (1, order), (2, "1"));
		// Column 8 takes the quantity returned.
		d.Lines["Name0Row8"] = qty;
		var r = Save(d, h => h["txtManufacturer"] = supplier);
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript("purchaseuntread_main_topShow.aspx?strNumber=" + number), string.Join("\n", r.Scripts));
		return number;
	}

	[Fact]
	public void PurchaseUntread_ReturnsAnAcceptedOrderLine_AndRefusesMoreThanAccepted()
	{
		Seed("PUX-S", "PU1", "PUX-1");
		Order("PUX-PO1", "PUX-S", "PU1", "PUX-1");
		StockedOrder("PUX-PO1", "PUX-S", "PU1", 8);
		var d = Add("purchaseuntread.aspx", "purchaseuntread_main_topAdd", "purchaseuntread_main_downAdd");
		Line(d, 0, "2", (1, "PUX-PO1"), (2, "1"));
		// 9 is more than the 8 accepted.
		d.Lines["Name0Row8"] = "9";
		Assert.Contains("第 1 行验退数量大于验收数量，请重新输入！", d.Lines.Submit().Alerts);

		string number = ReturnOrder("PUX-PO1", "PUX-S", "3");
		Assert.Equal(3.0, fx.Scalar<double>("SELECT 数量 FROM 仓储库存_业务子表 WHERE 业务编号 = '6303' AND 单据编号 = @n", ("@n", number)));
		// An order-based return is marked 'R'.
		Assert.Equal("R", fx.Scalar<string>("SELECT 有无订单 FROM 仓储库存_业务主表 WHERE 业务编号 = '6303' AND 单据编号 = @n", ("@n", number)));
	}

	[Fact]
	public void PurchaseUntread_ReturnsGoodsAcceptedThroughInspection()
	{
		Seed("PVX-S", "PV1", "PVX-1");
		Order("PVX-PO1", "PVX-S", "PV1", "PVX-1");
		fx.Execute("UPDATE 采购进货_订单子表 SET 数量 = 20 WHERE 采购订单号 = 'PVX-PO1'");
		// Stock of PV1 is cleared, so all of it below comes from the confirmed inspection.
		fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 仓库编号 = 'PV1'");
		string today = DateTime.Today.ToString("yyyy-MM-dd");
		string receipt = ReceiveOrder("PVX-PO1", "PVX-S", (1, "15"));
		string test = Inspect("purchasetest.aspx", "purchasetext", "PVX-S", receipt, (1, "15"));
		// Confirming the inspection puts its accepted 15 into stock.
		Assert.Contains("操作成功！", Confirm("testconfirm.aspx", test, test, today, "R").Alerts);
		// the order line counts the accepted 15 as come in (采购入库's 待收 5)
		Assert.Equal(15.0, fx.Scalar<double>("SELECT 到货数量1 FROM 仓储库存_表变数量 WHERE 数据表名 = '采购进货_订单子表' AND 单据编号 = 'PVX-PO1' AND 单据行号 = 1"));

		string number = ReturnOrder("PVX-PO1", "PVX-S", "4");
		Assert.Contains("操作成功！", Confirm("testuntread.aspx", number, number, today, "R").Alerts);
		// 15 stocked through the inspection less 4 returned gives 11.
		Assert.Equal(11.0, fx.Scalar<double>("SELECT 现有数量 FROM 仓储库存_物料数量 WHERE 仓库编号 = 'PV1'"));
	}

	[Fact]
	public void TestUntread_TakesConfirmedReturnsOutOfStock_AndStopsWhereStockIsShort()
	{
		Seed("TUX-S", "TU1", "TUX-1");
		Order("TUX-PO1", "TUX-S", "TU1", "TUX-1");
		StockedOrder("TUX-PO1", "TUX-S", "TU1", 8);
		// Two returns of 2 and 3, 5 in all, from the 8 stocked.
		string first = ReturnOrder("TUX-PO1", "TUX-S", "2");
		string second = ReturnOrder("TUX-PO1", "TUX-S", "3");
		string today = DateTime.Today.ToString("yyyy-MM-dd");

		// Stock is set to 4, less than the 5 both returns need.
		fx.Execute("UPDATE 仓储库存_物料数量 SET 现有数量 = 4 WHERE 仓库编号 = 'TU1'");
		Assert.Contains("存在物料的现存量不足问题！", Confirm("testuntread.aspx", first, second, today, "R").Alerts);
		fx.Execute("UPDATE 仓储库存_物料数量 SET 现有数量 = 8 WHERE 仓库编号 = 'TU1'");
		// With 8 in stock both go through.
		Assert.Contains("操作成功！", Confirm("testuntread.aspx", first, second, today, "R").Alerts);
		// 8 - 5 = 3: had the refused run closed the first return, this run would take only 3 and
		// leave 5, so the first run took nothing.
		Assert.Equal(3.0, fx.Scalar<double>("SELECT 现有数量 FROM 仓储库存_物料数量 WHERE 仓库编号 = 'TU1'"));
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务主表 WHERE 业务编号 = '6303' AND 单据编号 IN (@a, @b) AND 状态 = 'CL'", ("@a", first), ("@b", second)));
		// The order line's 在检数量1 holds the returned 2 + 3 = 5.
		Assert.Equal(5.0, fx.Scalar<double>("SELECT 在检数量1 FROM 仓储库存_表变数量 WHERE 数据表名 = '采购进货_订单子表' AND 单据编号 = 'TUX-PO1' AND 单据行号 = 1"));
	}

	[Fact]
	public void PurchaseIncome_StoresTwoOrderLines_AndRefusesMoreThanDue()
	{
		Seed("PIX-S", "PI1", "PIX-1", "PIX-2");
		Order("PIX-PO1", "PIX-S", "PI1", "PIX-1", "PIX-2");
		var d = Add("purchaseincome.aspx", "purchaseincome_main_topAdd", "purchaseincome_main_downAdd");
		string number = d.Head.Form()["txtNumber"];
		// the 行号 cell posts its change, as the 订单号 cell does
		Assert.Contains("onchange=\"return DataGridPro_onchange('Name0Row2')\"", d.Lines.Page.Html);
		Line(d, 0, "2", (1, "PIX-PO1"), (2, "1"));
		d.Lines["Name0Row9"] = "11";
		var over = d.Lines.Submit();
		Assert.Contains("第 1 行验收数量不能大于待收数量，请重新输入！", over.Alerts);
		d.Lines = over.Form();
		d.Lines["Name0Row9"] = "10";
		Line(d, 1, "2", (1, "PIX-PO1"), (2, "2"));
		d.Lines["Name1Row9"] = "12";
		var r = Save(d, h => h["txtManufacturer"] = "PIX-S");
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript("purchaseincome_main_topShow.aspx?strNumber=" + number), string.Join("\n", r.Scripts));
		Assert.Equal("R", fx.Scalar<string>("SELECT 有无订单 FROM 仓储库存_业务主表 WHERE 业务编号 = '6302' AND 单据编号 = @n", ("@n", number)));
		Assert.Equal(12.0, fx.Scalar<double>("SELECT 数量 FROM 仓储库存_业务子表 WHERE 业务编号 = '6302' AND 单据编号 = @n AND 物料编号 = 'PIX-2'", ("@n", number)));
		var entry = Jobs.OpenEntry(fx.Login(), Group, Dir + "purchaseincome.aspx");
		// The header's show page shows the supplier and the lines' show page the second item.
		Assert.Contains("PIX-S", entry.Get("purchaseincome_main_topShow.aspx?strNumber=" + number).Html);
		Assert.Contains("PIX-2", entry.Get("purchaseincome_main_downShow.aspx?strNumber=" + number).Html);
	}

	/// <summary>采购入库, 采购收料 and 采购退货: 修改 → 保存 takes the document's old lines off the order lines' 到货数量
	/// (在检数量 for a return) before adding the grid's; it added them again (5 and 6, line 1 made 7, left 12 and 12).
	/// Saving the document unchanged is accepted and changes nothing.</summary>
	[Theory]
	[InlineData("purchaseincome.aspx", "purchaseincome", "PQX", "到货数量")]
	[InlineData("purchasecomein.aspx", "purchasecomein", "PRX", "到货数量")]
	[InlineData("purchaseuntread.aspx", "purchaseuntread", "PSX", "在检数量")]
	public void OrderDocument_Edit_CountsItsLinesOnceOnTheOrder(string page, string prefix, string key, string column)
	{
		Seed(key + "-S", key + "1", key + "-1", key + "-2");
		Order(key + "-PO1", key + "-S", key + "1", key + "-1", key + "-2");
		if (prefix == "purchaseuntread")
			fx.Execute("INSERT INTO 仓储库存_表变数量 (数据表名, 单据编号, 单据行号, 验收数量1) VALUES ('采购进货_订单子表', @n, 1, 10), ('采购进货_订单子表', @n, 2, 20)", ("@n", key + "-PO1"));
		// Returns take their quantity in column 8, the other two pages in column 9.
		string qty = prefix == "purchaseuntread" ? "Row8" : "Row9";
		// 采购收料 is posted on saving under the seeded 批次更新 'Y' and so closed to 修改; under 'N' it stays open
		string posted = prefix == "purchasecomein" ? "6101" : "";
		// For the other two pages the code is empty, so the 6101 flag is left as it is.
		fx.Execute("UPDATE 系统数据_业务控制 SET 批次更新 = 'N' WHERE 业务编号 = @c", ("@c", posted));
		try
		{
			var d = Add(page, prefix + "_main_topAdd", prefix + "_main_downAdd");
			string number = d.Head.Form()["txtNumber"];
			Line(d, 0, "2", (1, key + "-PO1"), (2, "1"));
			d.Lines["Name0" + qty] = "5";
			Line(d, 1, "2", (1, key + "-PO1"), (2, "2"));
			d.Lines["Name1" + qty] = "6";
			Assert.Empty(Save(d, h => h["txtManufacturer"] = key + "-S").Alerts);
			// Reads the order line's column named by the theory, 0 where none was written.
			double OnOrder(int line) => fx.Scalar<double>("SELECT ISNULL(" + column + ", 0) FROM 仓储库存_表变数量 WHERE 数据表名 = '采购进货_订单子表' AND 单据编号 = @n AND 单据行号 = @l", ("@n", key + "-PO1"), ("@l", line));

			OpenTop(page, out var entry);
			foreach (var first in new[] { "5", "7" })
			{
				var top = entry.Get(prefix + "_top.aspx?SelectionNumber=" + number).Form().Toolbar("Toolbar1", "btnEdit");
				var head = entry.Get(prefix + "_main_topEdit.aspx?strNumber=" + number);
				var lines = entry.Get(prefix + "_main_downEdit.aspx?strNumber=" + number).Form();
				lines["Name0" + qty] = first;
				top.Form().Toolbar("ToolbarEdit", "btnEditSave");
				Assert.True(head.Form().Submit().HasScript("frame_main_down"));
				Assert.Empty(lines.Submit().Alerts);
				Assert.Equal(double.Parse(first), OnOrder(1));
				Assert.Equal(6.0, OnOrder(2));
			}
		}
		finally { fx.Execute("UPDATE 系统数据_业务控制 SET 批次更新 = 'Y' WHERE 业务编号 = @c", ("@c", posted)); }
	}

	[Fact]
	public void DirectUntread_ReturnsTwoItems_AndRefusesAnUnknownItem()
	{
		Seed("DUX-S", "DU1", "DUX-1", "DUX-2");
		var d = Add("directuntread.aspx", "directuntread_main_topAdd", "directuntread_main_downAdd");
		string number = d.Head.Form()["txtNumber"];
		// DUX-9 was never seeded, so the item lookup on column 1 refuses it.
		d.Lines["Name0Row1"] = "DUX-9";
		d.Lines["HiddenCommonLocation"] = "Name0Row1";
		var r = d.Lines.Submit();
		Assert.Contains("第1行的物料编号不存在或不是库存品，请重新输入！", r.Alerts);
		// The refused answer's form is carried on, so the real lines go into it.
		d.Lines = r.Form();

		// Lines typed in full: 2 of DUX-1 and 1 of DUX-2.
		Line(d, 0, null, (1, "DUX-1"), (4, "个"), (5, "DU1"), (6, "2"));
		Line(d, 1, null, (1, "DUX-2"), (4, "个"), (5, "DU1"), (6, "1"));
		r = Save(d, h => h["txtManufacturer"] = "DUX-S");
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript("directuntread_main_topShow.aspx?strNumber=" + number), string.Join("\n", r.Scripts));
		// A return made without an order is marked 'S'.
		Assert.Equal("S", fx.Scalar<string>("SELECT 有无订单 FROM 仓储库存_业务主表 WHERE 业务编号 = '6303' AND 单据编号 = @n", ("@n", number)));
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务子表 WHERE 业务编号 = '6303' AND 单据编号 = @n", ("@n", number)));
		var entry = Jobs.OpenEntry(fx.Login(), Group, Dir + "directuntread.aspx");
		// The new number stands in the entry's list frame.
		Assert.Contains(number, entry.Frame("frame_left").Text);
		Assert.Contains("DUX-2", entry.Get("directuntread_main_downShow.aspx?strNumber=" + number).Html);
	}

	/// <summary>直接退货 of a confirmed direct stock-in, confirmed in 检验退回确认: its lines carry no lot and come off the
	/// stock the stock-in made (lot **********). Both documents then stand in the payables pages (直接收料应付, 验退单应付),
	/// and 直接收料应付 saves its payment terms on the stock-in's lines.</summary>
	[Fact]
	public void DirectUntread_IsConfirmedOutOfTheStockIn_AndBothReachThePayablesPages()
	{
		Seed("DRX-S", "DR1", "DRX-1", "DRX-2");
		fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 仓库编号 = 'DR1'");
		fx.Execute("DELETE FROM 基础信息_付款条件 WHERE 付款条件编号 = 'PT65'");
		// The payment term the payables page is later given for the stock-in.
		fx.Execute("INSERT INTO 基础信息_付款条件 (付款条件编号, 付款条件名称) VALUES ('PT65', N'月结65天')");
		string today = DateTime.Today.ToString("yyyy-MM-dd");
		// 5 of DRX-1 and 4 of DRX-2 are stocked and confirmed into DR1.
		string stockIn = StockIn("DRX-S", "DR1", ("DRX-1", "5"), ("DRX-2", "4"));
		Assert.Contains("操作成功！", Confirm("incomeconfirm.aspx", stockIn, stockIn, today, "S").Alerts);

		var d = Add("directuntread.aspx", "directuntread_main_topAdd", "directuntread_main_downAdd");
		string back = d.Head.Form()["txtNumber"];
		// The return takes 2 of DRX-1 and all 4 of DRX-2.
		Line(d, 0, null, (1, "DRX-1"), (4, "个"), (5, "DR1"), (6, "2"));
		Line(d, 1, null, (1, "DRX-2"), (4, "个"), (5, "DR1"), (6, "4"));
		Assert.Empty(Save(d, h => h["txtManufacturer"] = "DRX-S").Alerts);
		Assert.Contains("操作成功！", Confirm("testuntread.aspx", back, back, today, "S").Alerts);
		// 5 - 2 = 3.
		Assert.Equal(3.0, fx.Scalar<double>("SELECT SUM(现有数量) FROM 仓储库存_物料数量 WHERE 物料编号 = 'DRX-1' AND 仓库编号 = 'DR1'"));
		// 4 - 4 = 0.
		Assert.Equal(0.0, fx.Scalar<double>("SELECT SUM(现有数量) FROM 仓储库存_物料数量 WHERE 物料编号 = 'DRX-2' AND 仓库编号 = 'DR1'"));

		// One browser serves all the payables pages, so their frames share one session.
		var b = fx.Login();
		var returns = Jobs.OpenEntry(b, "应付款", "Purchase/Money/comeinuntread.aspx").Frame("frame_left");
		Assert.True(Jobs.RowIndex(returns, "验收单号", back) >= 0, returns.Text);
		var entry = Jobs.OpenEntry(b, "应付款", "Purchase/Money/directcomein.aspx");
		Page top = entry.Frame("frame_top"), left = entry.Frame("frame_left"), main1 = entry.Frame("frame_main1"), main2 = entry.Frame("frame_main2");
		var lf = left.Form();
		// A grid click is made by posting the clicked row index with Ctrl and Shift not held.
		lf["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(left, "验收单号", stockIn).ToString();
		lf["DataGridPro1_bCtrl"] = "false";
		lf["DataGridPro1_bShift"] = "false";
		// The click answers with a script loading the header frame with leftkey set to the
		// stock-in.
		Assert.True(lf.Submit().HasScript("directcomein_main1.aspx?leftkey=" + stockIn));
		// The test loads header and lines frames itself, as that script would.
		main1 = b.Post(new Uri(main1.Url, "directcomein_main1.aspx?leftkey=" + stockIn), main1.Form().Fields);
		main2 = b.Post(new Uri(main2.Url, "directcomein_main2.aspx?leftkey=" + stockIn), main2.Form().Fields);
		Assert.True(Jobs.RowIndex(main2, "物料编号", "DRX-2") >= 0, main2.Text);
		// 修改 and 保存 post the header to directcomein_main1.aspx, the header hands on to the lines
		var plain = new Uri(main1.Url, "directcomein_main1.aspx");
		// 修改 on the toolbar, then the header is posted to the page without leftkey and the lines
		// frame is posted again.
		top = top.Form().Toolbar("Toolbar1", "btnEdit");
		main1 = b.Post(plain, main1.Form().Fields);
		main2 = main2.Form().Submit();
		var f = main1.Form();
		f["txtPayment"] = "PT65";
		top.Form().Toolbar("Toolbar1", "btnSave");
		// After 保存, the header with txtPayment set is posted to the same plain page.
		b.Post(plain, f.Fields);
		Assert.Empty(main2.Form().Submit().Alerts);
		// Both stock-in lines now carry PT65.
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_调整子表 WHERE 业务编号 = '6302' AND 单据编号 = @n AND 付款条件 = 'PT65'", ("@n", stockIn)));
	}

	/// <summary>The receipt picker of the inspections and 收料退回 (double-click on 收料单号: formAccept_choose.aspx): the
	/// receipt lines still under inspection are listed, 筛选 narrows them to one receipt, and the picked line is handed
	/// to the inspection's line as 收料单号 and 行号.</summary>
	[Fact]
	public void ReceiptPicker_FiltersTheLinesUnderInspection_AndHandsOneToAnInspection()
	{
		Seed("FAX-S", "FA1", "FAX-1", "FAX-2");
		// two direct receipts (seeded: 直接收料 is another job), the first of two lines
		string first = "FA" + Guid.NewGuid().ToString("N").Substring(0, 7), second = first.Substring(0, 8) + "Z";
		foreach (var (n, line, item, qty) in new[] { (first, 1, "FAX-1", 3), (first, 2, "FAX-2", 4), (second, 1, "FAX-1", 5) })
		{
			// The header row is written once per number, with its first line; 'CL' and 'S' make it
			// a closed direct receipt.
			if (line == 1)
				fx.Execute("INSERT INTO 仓储库存_业务主表 (业务编号, 单据编号, 单据日期, 业务单位, 状态, 有无订单) VALUES ('6101', @n, @t, 'FAX-S', 'CL', 'S')",
					("@n", n), ("@t", DateTime.Today.ToString("yyyy-MM-dd")));
			fx.Execute("INSERT INTO 仓储库存_业务子表 (业务编号, 单据编号, 行号, 物料编号, 库存单位, 调入仓库, 数量, 采购数量) VALUES ('6101', @n, @l, @i, '个', 'FA1', @q, @q)",
				("@n", n), ("@l", line), ("@i", item), ("@q", qty));
			// The 表变数量 rows give each receipt line its arrived quantity, which places it among the
			// lines under inspection.
			fx.Execute("INSERT INTO 仓储库存_表变数量 (数据表名, 单据编号, 单据行号, 数量, 到货数量) VALUES ('仓储库存_采购记录', @n, @l, @q, @q)", ("@n", n), ("@l", line), ("@q", qty));
		}
		var d = Add("directtest.aspx", "directtext_main_topAdd", "directtext_main_downAdd");
		// HiddenCommon names the cell whose picker is wanted; Name0Row1 is the 收料单号 cell.
		d.Lines["HiddenCommon"] = "Name0Row1";
		var opened = d.Lines.Submit();
		Assert.True(opened.HasScript("formAccept_choose.aspx"), string.Join("\n", opened.Scripts));
		var picker = opened.Get("formAccept_choose.aspx");
		Page top = picker.Frame("frame_top"), main = picker.Frame("frame_main");
		Assert.True(Jobs.RowIndex(main, "收料单号", first) >= 0 && Jobs.RowIndex(main, "收料单号", second) >= 0, main.Text);

		// The filter dialog narrows the list to 单据编号 equal to first; btnAdd adds the condition and
		// btnOK closes the dialog.
		var ff = Jobs.OpenDialog(top, "btnFilter", "formAccept_choose_filter_dialog.aspx").Form();
		ff.Select("ddlField", "单据编号");
		ff["txtFilterValue"] = first;
		ff = ff.Toolbar("Toolbar1", "btnAdd").Form();
		Assert.True(Jobs.Returned(ff.Toolbar("Toolbar1", "btnOK")));
		// Posting the picker's toolbar again answers with a script that reloads its main frame,
		// which is then posted to get the filtered list.
		top = top.Form().Submit();
		Assert.True(top.HasScript("formAccept_choose_main"), string.Join("\n", top.Scripts));
		main = main.Form().Submit();
		Assert.True(Jobs.RowIndex(main, "收料单号", second) < 0 && Jobs.RowIndex(main, "行号", "2") >= 0, main.Text);

		var m = main.Form();
		m["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(main, "行号", "2").ToString();
		m["DataGridPro1_bCtrl"] = "false";
		m["DataGridPro1_bShift"] = "false";
		// The pick hands over number and line as "number.line".
		Assert.True(m.Submit().HasScript("formAccept_choose_top.aspx?SelectionNumber=" + first + ".2"));
		top = top.Browser.Post(new Uri(top.Url, "formAccept_choose_top.aspx?SelectionNumber=" + first + ".2"), top.Form().Fields);
		Assert.True(Jobs.Returned(top.Form().Toolbar("Toolbar1", "btnOK")));
		// The inspection's lines, posted again after the picker returned, take the picked receipt
		// line.
		var lines = opened.Form().Submit();
		Assert.Equal((first, "2"), (lines.Form()["Name0Row1"], lines.Form()["Name0Row2"]));
		Assert.Contains("FAX-2", lines.Html);
	}

	[Fact]
	public void DirectComeIn_EditsAndDeletesAnOpenReceipt_ButNotAClosedOne()
	{
		Seed("DEX-S", "DE1", "DEX-1", "DEX-2");
		// Saved under the default 'Y', this receipt is posted and closed at once.
		string closed = Receive("DEX-S", "DE1", ("DEX-1", "1"));
		// Under 'N' the second receipt stays open; the flag is back to 'Y' before the edit.
		fx.Execute("UPDATE 系统数据_业务控制 SET 批次更新 = 'N' WHERE 业务编号 = '6101'");
		string open;
		try { open = Receive("DEX-S", "DE1", ("DEX-1", "2"), ("DEX-2", "3")); }
		finally { fx.Execute("UPDATE 系统数据_业务控制 SET 批次更新 = 'Y' WHERE 业务编号 = '6101'"); }

		OpenTop("directcomein.aspx", out var entry);
		// The list's pick hands the number to the toolbar frame (?SelectionNumber=).
		var top = entry.Get("directcomein_top.aspx?SelectionNumber=" + closed);
		// 修改 on the closed receipt is refused before any edit page opens.
		Assert.Contains("此单号已入库或不存在，此操作被终止！", top.Form().Toolbar("Toolbar1", "btnEdit").Alerts);

		top = entry.Get("directcomein_top.aspx?SelectionNumber=" + open).Form().Toolbar("Toolbar1", "btnEdit");
		Assert.True(top.HasScript("directcomein_main_downEdit.aspx?strNumber=" + open), string.Join("\n", top.Scripts));
		var head = entry.Get("directcomein_main_topEdit.aspx?strNumber=" + open);
		var lines = entry.Get("directcomein_main_downEdit.aspx?strNumber=" + open).Form();
		Assert.Equal("DEX-2", lines["Name1Row1"]);
		lines["Name1Row6"] = "9";
		top = top.Form().Toolbar("ToolbarEdit", "btnEditSave");
		var r = head.Form().Submit();
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript("frame_main_down"), string.Join("\n", r.Scripts));
		Assert.Empty(lines.Submit().Alerts);
		Assert.Equal(9.0, fx.Scalar<double>("SELECT 数量 FROM 仓储库存_业务子表 WHERE 业务编号 = '6101' AND 单据编号 = @n AND 物料编号 = 'DEX-2'", ("@n", open)));
		Assert.Equal(9.0, fx.Scalar<double>("SELECT 到货数量 FROM 仓储库存_采购记录 WHERE 单据编号 = @n AND 单据行号 = 2", ("@n", open)));

		top = entry.Get("directcomein_top.aspx?SelectionNumber=" + open);
		r = top.Form().Toolbar("Toolbar1", "btnDel");
		Assert.True(r.HasScript("directcomein_top.aspx?Event=Delete"), string.Join("\n", r.Scripts));
		Assert.Equal(200, r.Browser.Post(new Uri(r.Url, "directcomein_top.aspx?Event=Delete"), r.Form().Fields).Status);
		// The open receipt's header is gone after the delete.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务主表 WHERE 业务编号 = '6101' AND 单据编号 = @n", ("@n", open)));
		// The closed receipt's header is still there.
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务主表 WHERE 业务编号 = '6101' AND 单据编号 = @n", ("@n", closed)));
		// A delete posted for the closed receipt keeps its lines along with its header.
		top = entry.Get("directcomein_top.aspx?SelectionNumber=" + closed);
		// The delete is posted straight to the toolbar page, skipping the button.
		Assert.Equal(200, top.Browser.Post(new Uri(top.Url, "directcomein_top.aspx?Event=Delete"), top.Form().Fields).Status);
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务子表 WHERE 业务编号 = '6101' AND 单据编号 = @n", ("@n", closed)));
	}

	[Fact]
	public void CausePicker_HandsThePickedReasonCodeToAReceiptLine()
	{
		fx.Execute("DELETE FROM 基础信息_原因码表 WHERE 原因码 = 'CRX1'");
		fx.Execute("INSERT INTO 基础信息_原因码表 (原因码, 说明) VALUES ('CRX1', '来料短少')");
		var d = Add("directcomein.aspx", "directcomein_main_top", "directcomein_main_down");
		// Column 7 is the cause cell; naming it in HiddenCommon opens the cause picker.
		d.Lines["HiddenCommon"] = "Name0Row7";
		var r = d.Lines.Submit();
		Assert.True(r.HasScript("cause_choose.aspx"), string.Join("\n", r.Scripts));

		var picker = r.Get("cause_choose.aspx");
		// Job wraps the picker's frames so Jobs.SelectRow can click a grid row on them.
		var j = new Job { Entry = picker, Top = picker.Frame("frame_top"), Main = picker.Frame("frame_main") };
		Jobs.SelectRow(j, "原因码", "CRX1");
		Assert.True(Jobs.Returned(j.Top.Form().Toolbar("Toolbar1", "btn_Confirm")));
		// The lines, posted again after the picker returned, hold the picked code.
		Assert.Equal("CRX1", r.Form().Submit().Form()["Name0Row7"]);
	}

	/// <summary>The confirm pages take a date range from a one-digit to a two-digit month (compared as text,
	/// 2020-10-1 came before 2020-2-1 and the range was refused).</summary>
	[Theory]
	[InlineData("incomeconfirm.aspx", "S")]
	[InlineData("untreadconfirm.aspx", null)]
	[InlineData("testuntread.aspx", "R")]
	public void Confirm_TakesADateRangeFromAOneDigitToATwoDigitMonth(string entry, string kind)
	{
		// Numbers DRX1 and DRX2 are meant to match no document, so the confirm ends with 没有数据处理！.
		// Start month 2 and end month 10 are written without a leading zero; compared as text the
		// end would sort first, as after the year its '1' comes before '2'.
		var alerts = Confirm(entry, "DRX1", "DRX2", "2020-10-1", kind, "2020-2-1").Alerts;
		Assert.DoesNotContain("范围出错，结束单据日期不能小于起始单据日期！", alerts);
		Assert.Contains("没有数据处理！", alerts);
	}

	/// <summary>A receipt line whose item has no inspection record is not marked for inspection after a line
	/// whose item is (it took the previous line's flag), in 直接收料 and 采购收料.</summary>
	[Fact]
	public void Receipts_LineWithoutAnInspectionRecord_DoesNotTakeThePreviousLinesFlag()
	{
		Seed("IFX-S", "IF1", "IFX-1", "IFX-2");
		// Only IFX-1 has an inspection record, marked 'Y'; IFX-2 has none.
		fx.Execute("DELETE FROM 质量检验_物料检验 WHERE 物料编号 IN ('IFX-1', 'IFX-2')");
		fx.Execute("INSERT INTO 质量检验_物料检验 (物料编号, 是否检验) VALUES ('IFX-1', 'Y')");
		Order("IFX-PO1", "IFX-S", "IF1", "IFX-1", "IFX-2");
		foreach (var n in new[] { Receive("IFX-S", "IF1", ("IFX-1", "1"), ("IFX-2", "1")), ReceiveOrder("IFX-PO1", "IFX-S", (1, "1"), (2, "1")) })
			Assert.Equal("", fx.Scalar<string>("SELECT ISNULL(是否检验, '') FROM 仓储库存_业务子表 WHERE 业务编号 = '6101' AND 单据编号 = @n AND 行号 = 2", ("@n", n)));
	}

	/// <summary>A supplier name with a quote reaches the header's supplier box as it is (it ended the script's string).</summary>
	[Fact]
	public void PurchaseComeIn_HandsASupplierNameWithAQuoteToTheHeader()
	{
		Seed("QTX-S", "QT1", "QTX-1");
		// The doubled quote puts a single quote into the supplier name stored.
		fx.Execute("UPDATE 基础信息_供应商档案 SET 供应商名称 = 'O''Hara 贸易' WHERE 供应商编号 = 'QTX-S'");
		Order("QTX-PO1", "QTX-S", "QT1", "QTX-1");
		var d = Add("purchasecomein.aspx", "purchasecomein_main_topAdd", "purchasecomein_main_downAdd");
		d.Lines["Name0Row1"] = "QTX-PO1";
		d.Lines["Name0Row2"] = "1";
		d.Lines["HiddenCommonLocation"] = "Name0Row2";
		var r = d.Lines.Submit();
		// The script sets the header's supplier box to code, a dot and the name, with the quote
		// escaped by a backslash.
		Assert.True(r.HasScript("txtManufacturer.value='QTX-S.O\\'Hara 贸易'"), string.Join("\n", r.Scripts));
	}

	/// <summary>直接收料's 保存 when the drawn number was taken meanwhile and its prefix has been disabled: the number
	/// goes with the prefix and nothing is saved (the taken number was saved again); a new receipt no longer
	/// starts from the disabled prefix.</summary>
	[Fact]
	public void DirectComeIn_TakenNumberOfADisabledPrefix_IsNotSavedAgain()
	{
		Seed("PFX-S", "PF1", "PFX-1");
		// d is opened first and its header draws a number.
		var d = Add("directcomein.aspx", "directcomein_main_top", "directcomein_main_down");
		string prefix = d.Head.Form()["txtPrefix"];
		// Receive opens a second add page that draws the same number and saves it, so d's number
		// is now taken.
		Assert.Equal(d.Head.Form()["txtNumber"], Receive("PFX-S", "PF1", ("PFX-1", "1")));
		// Disables the prefix d's number was drawn from, for group 6101 at level 2.
		fx.Execute("UPDATE 系统数据_单据编号 SET 禁用 = 'Y' WHERE 组别 = '6101' AND 级数 = '2' AND 前缀 = @p", ("@p", prefix));
		try
		{
			Line(d, 0, null, (1, "PFX-1"), (4, "个"), (5, "PF1"), (6, "2"));
			d.Top = d.Top.Form().Toolbar("ToolbarAdd", "btnAddSave");
			var h = d.Head.Form();
			h["txtManufacturer"] = "PFX-S";
			var r = h.Submit();
			Assert.Contains("此前缀不存在或者被禁用，请重新输入！", r.Alerts);
			// The header stops the save: the lines are not handed on and nothing is written under
			// the taken number.
			Assert.False(r.HasScript("frame_main_down"), string.Join("\n", r.Scripts));
			// A new add page no longer fills in the disabled prefix.
			Assert.Equal("", Add("directcomein.aspx", "directcomein_main_top", "directcomein_main_down").Head.Form()["txtPrefix"]);
		}
		finally { fx.Execute("UPDATE 系统数据_单据编号 SET 禁用 = 'N' WHERE 组别 = '6101' AND 级数 = '2' AND 前缀 = @p", ("@p", prefix)); }
	}

	/// <summary>直接收料检验's 修改 with an accepted quantity that is no number stops the save (it saved the line's old quantity).</summary>
	[Fact]
	public void DirectTest_Edit_StopsOnAQuantityThatIsNoNumber()
	{
		Seed("NNX-S", "NN1", "NNX-1");
		// A direct receipt of 5, of which the inspection accepts 2.
		string number = Inspect("directtest.aspx", "directtext", "NNX-S", Receive("NNX-S", "NN1", ("NNX-1", "5")), (1, "2"));
		OpenTop("directtest.aspx", out var entry);
		var top = entry.Get("directtext_top.aspx?SelectionNumber=" + number).Form().Toolbar("Toolbar1", "btnEdit");
		var head = entry.Get("directtext_main_topEdit.aspx?strNumber=" + number);
		var lines = entry.Get("directtext_main_downEdit.aspx?strNumber=" + number).Form();
		// A quantity that is no number.
		lines["Name0Row8"] = "x";
		top.Form().Toolbar("ToolbarEdit", "btnEditSave");
		Assert.True(head.Form().Submit().HasScript("frame_main_down"));
		var r = lines.Submit();
		Assert.Contains("第1行验收数量类型出错，请重新输入！", r.Alerts);
		// No script shows the saved lines, so the save stopped.
		Assert.False(r.HasScript("directtext_main_downShow.aspx"), string.Join("\n", r.Scripts));
	}

	/// <summary>A number left in the session by another window's picker while the lines frame of 增加 is open: the
	/// lines' next postback keeps what was typed (the page read it as its own picker's return and failed, 500).</summary>
	[Theory]
	[InlineData("purchasecomein")]
	[InlineData("directincome")]
	[InlineData("comeinuntread")]
	[InlineData("directuntread")]
	public void Lines_PostBackWithAPickLeftByAnotherWindow(string doc)
	{
		var home = Jobs.OpenEntry(fx.Login(), Group, Dir + doc + ".aspx");
		// The add answer's scripts load the lines' add page for the document under test.
		Assert.True(home.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd").HasScript(doc + "_main_downAdd.aspx"), doc);
		var down = home.Get(doc + "_main_downAdd.aspx").Form();
		// Another window of the same browser session opens an employee picker.
		var pick = home.Browser.Get("CommonUtility/ygUtility/employeenumber.aspx");
		var pf = pick.Form();
		// Checks the input whose label contains "（admin）" and whose id the label's for attribute
		// names.
		pf.Check(pick.Document.GetElementById(pick.Document.QuerySelectorAll("label").First(l => l.TextContent.Contains("（admin）")).GetAttribute("for")).GetAttribute("name"));
		// OK closes the picker, which leaves its pick in the session.
		Assert.True(Jobs.Returned(pf.Click("btnOK")));
		down["Name0Row1"] = "LEFTPICK";
		var r = down.Submit();
		Assert.Equal(200, r.Status);
		// The post succeeds and keeps what was typed in the item cell.
		Assert.Contains("LEFTPICK", r.Html);
	}

	/// <summary>采购检验's lines keep a batch number with a double quote across a postback (the value was written
	/// into the cell's value attribute as it was, and came back cut at the quote).</summary>
	[Fact]
	public void PurchaseTest_Lines_KeepABatchNumberWithAQuote()
	{
		Seed("BQX-S", "BQ1", "BQX-1");
		// Batch control is turned on for the item so the batch column is used.
		fx.Execute("UPDATE 物料档案_控制档案 SET 批次管理 = 1 WHERE 物料编号 = 'BQX-1'");
		Order("BQX-PO1", "BQX-S", "BQ1", "BQX-1");
		string receipt = ReceiveOrder("BQX-PO1", "BQX-S", (1, "5"));
		var d = Add("purchasetest.aspx", "purchasetext_main_topAdd", "purchasetext_main_downAdd");
		Line(d, 0, "2", (1, receipt), (2, "1"));
		// Column 7 takes the batch number, here with a double quote.
		d.Lines["Name0Row7"] = "B\"7";
		d.Lines = d.Lines.Submit().Form();
		Assert.Equal("B\"7", d.Lines["Name0Row7"]);
	}

	/// <summary>采购检验's 保存 that fails on a line leaves nothing behind: no header, the number counter and the
	/// receipt's 验收数量 as they were (the counter and header stayed committed). The line fails here because the
	/// supplier's payment term has a quote, which the line's insert does not double.</summary>
	[Fact]
	public void PurchaseTest_SaveFailingOnALine_LeavesNoHalfDocument()
	{
		Seed("TRX-S", "TR1", "TRX-1");
		Order("TRX-PO1", "TRX-S", "TR1", "TRX-1");
		string receipt = ReceiveOrder("TRX-PO1", "TRX-S", (1, "5"));
		// The doubled quotes store a payment term holding two single quotes.
		fx.Execute("UPDATE 基础信息_供应商档案 SET 付款条件 = '月结''30''天' WHERE 供应商编号 = 'TRX-S'");
		// Sums 当前编号 over every prefix of group 6301 at level 2, so drawing a number from any of
		// them would show as a change.
		int Counter() => fx.Scalar<int>("SELECT SUM(当前编号) FROM 系统数据_单据编号 WHERE 组别 = '6301' AND 级数 = '2'");
		int before = Counter();
		var d = Add("purchasetest.aspx", "purchasetext_main_topAdd", "purchasetext_main_downAdd");
		string number = d.Head.Form()["txtNumber"];
		Line(d, 0, "2", (1, receipt), (2, "1"));
		// Accepts 3 of the 5 received.
		d.Lines["Name0Row8"] = "3";
		var r = Save(d, h => h["txtManufacturer"] = "TRX-S");
		// The save ends with an alert from the insert into 仓储库存_业务子表.
		Assert.Contains(r.Alerts, a => a.StartsWith("插入仓储库存_业务子表记录出错"));
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务主表 WHERE 业务编号 = '6301' AND 单据编号 = @n", ("@n", number)));
		Assert.Equal(before, Counter());
		// The receipt line's 验收数量 in 仓储库存_表变数量 is still 0.
		Assert.Equal(0.0, fx.Scalar<double>("SELECT ISNULL(验收数量, 0) FROM 仓储库存_表变数量 WHERE 数据表名 = '仓储库存_采购记录' AND 单据编号 = @n AND 单据行号 = 1", ("@n", receipt)));
	}
}
