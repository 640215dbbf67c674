/*
 * Drives the sales shipment, return, invoice, sign-back and carry pages through a logged-in
 * browser session, then checks their effect by reading the database directly. Seed writes a
 * shipment or return head with two lines and creates the shared customer, order, items and lot on
 * first use. Head and Stock read back a head column or a stock quantity, and CarryOut fills the
 * carry range form and returns its alerts as one string. All tests share one database through the
 * collection fixture, so each deletes and reseeds its own documents and warehouse stock rows
 * before acting. Many steps post frames in a fixed order, because the pages hand work to each
 * other by script rather than by redirect.
 */
using System.Linq;
using System;
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// SalesOrder/Invoice and SalesOrder/Carry (销售管理 / 出货管理, 销售结转): invoice numbers and sign-backs entered on
/// shipments, the shipment queries and prints, and the carry-over of shipments to stock, receivables and the sales
/// statistics, each from the menu; 出货单录入 and 退货 entered through their pages and confirmed by 出货/退货结转库存.
/// The documents the other jobs read are written through SqlClient (keys SI*).
/// </summary>
[Collection("brametra")]
public class SalesInvoiceTests
{
	/// <summary>
	/// Shared by every test in the collection: its Execute and Scalar run SQL against the same
	/// database the pages use, and Login starts a browser session.
	/// </summary>
	readonly BrametraFixture fx;
	public SalesInvoiceTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Menu group names that Jobs.Open and Jobs.OpenEntry pass to find an entry page.
	/// </summary>
	const string Invoice = "出货管理";
	const string Carry = "销售结转";

	/// <summary>A document of SIC1 (交易格式 1 shipment, 2 return) with lines SII-1 x 3 and SII-2 x 2 from SIW.</summary>
	void Seed(string no, string format, string state, string date)
	{
		// The lot row is the only row checked. When it exists, the customer, order and items are
		// taken to exist too, so repeated Seed calls insert them only once.
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_批号备注主表 WHERE 批次编号 = 'SIL1'") == 0)
		{
			fx.Execute("INSERT INTO 基础信息_客户档案 (客户编号, 客户名称, 客户简称, 税率, 折扣率) VALUES ('SIC1', '出货客户一', '出货一', 17, 100)");
			fx.Execute("INSERT INTO 销售订单_订单主表 (销售订单号, 状态, 客户编号, 单据日期) VALUES ('SIO1', 'OP', 'SIC1', '2032-1-1')");
			fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存) VALUES ('SII-1', '出货物料一', '', 'S'), ('SII-2', '出货物料二', '', 'S')");
			fx.Execute("INSERT INTO 仓储库存_批号备注主表 (批次编号, 物料编号) VALUES ('SIL1', 'SII-1')");
		}
		// Head and lines are both deleted by number before inserting, so a re-run starts from the
		// same two-line document whatever an earlier run posted.
		fx.Execute("DELETE FROM 销售订单_出货主表 WHERE 出货单号 = @n", ("@n", no));
		fx.Execute("DELETE FROM 销售订单_出货子表 WHERE 出货单号 = @n", ("@n", no));
		// The three flags start at 'N'. Sign-back saving and the receivables and statistics
		// carries are expected to turn them to 'Y'.
		fx.Execute(@"INSERT INTO 销售订单_出货主表 (出货单号, 交易格式, 销售类型, 单据日期, 客户编号, 状态, 创建人, 业务员, 货币名称, 销售订单号, 回执记录, 应收账款, 销售分析)
			VALUES (@n, @f, 'O.一般销售', @d, 'SIC1', @s, 'admin', '001', '人民币', 'SIO1', 'N', 'N', 'N')", ("@n", no), ("@f", format), ("@d", date), ("@s", state));
		int line = 1;
		foreach (var (item, qty) in new[] { ("SII-1", 3), ("SII-2", 2) })
			fx.Execute(@"INSERT INTO 销售订单_出货子表 (出货单号, 交易格式, 行号, 物料编号, 批次编号, 仓库编号, 数量, 单价, 金额, 状态)
				VALUES (@n, @f, @l, @i, 'SIL1', 'SIW', @q, 10, @a, @s)", ("@n", no), ("@f", format), ("@l", line++), ("@i", item), ("@q", qty), ("@a", qty * 10), ("@s", state));
	}

	/// <summary>
	/// The column name is joined into the SQL text, so callers pass only fixed column names. The
	/// result is null when no head row exists, which the return test relies on. Trimming lets a
	/// padded value compare equal to the short code.
	/// </summary>
	string Head(string column, string no) =>
		fx.Scalar<string>("SELECT " + column + " FROM 销售订单_出货主表 WHERE 出货单号 = @n", ("@n", no))?.Trim();

	/// <summary>
	/// Reads only warehouse SIW, the warehouse every Seed line uses.
	/// </summary>
	double Stock(string item) =>
		fx.Scalar<double>("SELECT 现有数量 FROM 仓储库存_物料数量 WHERE 物料编号 = @i AND 仓库编号 = 'SIW'", ("@i", item));

	/// <summary>The carry page's 确定 with a range; the alert it gives.</summary>
	static string CarryOut(Page page, string kind, string from, string to, string date)
	{
		// Radio value 1 is chosen for "出货" and 2 for any other kind. Start and end date are both
		// set to the one day given, so the range spans a single day.
		var f = page.Form();
		f.Check("RadioButtonList1", true, kind == "出货" ? "1" : "2");
		f["txtStartNumber"] = from;
		f["txtEndNumber"] = to;
		f["txtStartDate"] = date;
		f["txtEndDate"] = date;
		// The button's response is asserted to be 200 before its alerts are joined. Callers then
		// use Contains, which matches any one of several alerts.
		var r = f.Toolbar("Toolbar1", "btnOk");
		Assert.Equal(200, r.Status);
		return string.Join(" ", r.Alerts);
	}

	// ---------------------------------------------------------------- the jobs

	[Fact]
	public void Shipments_and_returns_are_posted_to_stock()
	{
		// Two open shipments and one open return on the same day, each moving 3 of SII-1 and 2 of
		// SII-2.
		Seed("SIK01", "1", "OP", "2032-5-1");
		Seed("SIK02", "1", "OP", "2032-5-1");
		Seed("SIK03", "2", "OP", "2032-5-1");
		// Stock in SIW is reset to 10 of each item, so the expected quantities below follow from
		// these seeds alone.
		fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 仓库编号 = 'SIW'");
		fx.Execute("INSERT INTO 仓储库存_物料数量 (批次编号, 物料编号, 仓库编号, 现有数量) VALUES ('SIL1', 'SII-1', 'SIW', 10), ('SIL1', 'SII-2', 'SIW', 10)");
		var page = Jobs.OpenEntry(fx.Login(), Carry, "SalesOrder/Carry/inventory.aspx");

		// A missing end number is refused before anything is posted; the next call still starts
		// from full stock.
		Assert.Contains("结束单据编号不允许为空", CarryOut(page, "出货", "SIK01", "", "2032/5/1"));
		// Only the two shipments are in range. SII-1 drops by 3 twice, from 10 to 4, and SII-2
		// drops by 2 twice, from 10 to 6.
		Assert.Contains("操作成功", CarryOut(page, "出货", "SIK01", "SIK02", "2032/5/1"));
		Assert.Equal(4.0, Stock("SII-1"));
		Assert.Equal(6.0, Stock("SII-2"));
		// Posting closes the shipment. SIK03 stays open because it is a return and lies outside
		// the posted range.
		Assert.Equal("CL", Head("状态", "SIK02"));
		Assert.Equal("OP", Head("状态", "SIK03"));
		// posted documents are not posted twice; a return puts its quantities back
		Assert.Contains("没有数据处理", CarryOut(page, "出货", "SIK01", "SIK02", "2032/5/1"));
		// The return of 3 of SII-1 brings that stock from 4 back to 7.
		Assert.Contains("操作成功", CarryOut(page, "退货", "SIK03", "SIK03", "2032/5/1"));
		Assert.Equal(7.0, Stock("SII-1"));
	}

	[Theory]
	[InlineData("payable.aspx", "应收账款")]
	[InlineData("statistics.aspx", "销售分析")]
	public void Posted_shipments_are_carried_once(string entry, string flag)
	{
		// Two closed shipments and one open one; the range covers all three, but only the closed
		// ones are carried.
		Seed("SIP01", "1", "CL", "2032-6-1");
		Seed("SIP02", "1", "CL", "2032-6-1");
		Seed("SIP03", "1", "OP", "2032-6-1");
		var page = Jobs.OpenEntry(fx.Login(), Carry, "SalesOrder/Carry/" + entry);

		// The flag column checked is the one the theory row pairs with its carry page: 应收账款 for
		// payable.aspx, 销售分析 for statistics.aspx.
		Assert.Contains("操作成功", CarryOut(page, "出货", "SIP01", "SIP03", "2032/6/1"));
		Assert.Equal("Y", Head(flag, "SIP01"));
		Assert.Equal("Y", Head(flag, "SIP02"));
		Assert.Equal("N", Head(flag, "SIP03"));
		// The second identical run finds no document whose flag is still 'N', so it reports
		// nothing processed.
		Assert.Contains("没有数据处理", CarryOut(page, "出货", "SIP01", "SIP03", "2032/6/1"));
	}

	[Fact]
	public void Invoice_numbers_are_entered_on_shipments()
	{
		Seed("SIV01", "1", "OP", "2032-7-1");
		Seed("SIV02", "1", "OP", "2032-7-1");
		var b = fx.Login();
		var j = Jobs.Open(b, Invoice, "SalesOrder/Invoice/invoice.aspx");

		// The query dialog first gets a number range with no documents and must answer with the
		// no-data alert and stay open.
		var q = Jobs.OpenDialog(j.Top, "btnQuery", "shipment_query.aspx");
		var f = q.Form();
		f["txtShipmentIDFrom"] = "SIV99";
		f["txtShipmentIDTo"] = "SIV99";
		Assert.Contains("查询条件内无数据！", string.Join(" ", f.Click("Button1").Alerts));
		f["txtShipmentIDFrom"] = "SIV01";
		f["txtShipmentIDTo"] = "SIV02";
		// Returned means the dialog closed with a result. The main frame is then resubmitted so it
		// lists the queried shipments, and its text is the failure message.
		Assert.True(Jobs.Returned(f.Click("Button1")));
		var main = j.Main.Form().Submit();
		Assert.True(Jobs.RowIndex(main, "出货单号", "SIV02") >= 0, main.Text);

		// 修改 turns the invoice column into inputs, 保存 writes them
		Assert.True(j.Top.Form().Toolbar("Toolbar1", "btnEdit").HasScript("btn_Edit()"));
		// The 修改 button only carries the btn_Edit() script, so the test makes that script's
		// Event=Edit post itself with the main frame's current fields.
		main = b.Post(new Uri(main.Url, "invoice_main.aspx?Event=Edit"), main.Form().Fields);
		var g = main.Form();
		// The editable invoice cells are named Row{n}Column3, where n is the grid row of that
		// shipment number.
		g["Row" + Jobs.RowIndex(main, "出货单号", "SIV01") + "Column3"] = "FP-0001";
		g["Row" + Jobs.RowIndex(main, "出货单号", "SIV02") + "Column3"] = "FP-0002";
		Assert.True(j.Top.Form().Toolbar("Toolbar1", "btnSave").HasScript("btn_Save()"));
		// Saving posts the edited fields with Event=Save, and the head rows must then hold the
		// typed invoice numbers.
		main = b.Post(new Uri(main.Url, "invoice_main.aspx?Event=Save"), g.Fields);
		Assert.Equal(200, main.Status);
		Assert.Equal("FP-0001", Head("发票号码", "SIV01"));
		Assert.Equal("FP-0002", Head("发票号码", "SIV02"));
	}

	[Fact]
	public void Sign_backs_are_entered_on_shipments()
	{
		Seed("SIR01", "1", "OP", "2032-8-1");
		Seed("SIR02", "1", "OP", "2032-8-1");
		var b = fx.Login();
		var j = Jobs.Open(b, Invoice, "SalesOrder/Invoice/receipt.aspx");
		// Sign-backs are queried by a one-day date range that covers both seeded shipments.
		var q = Jobs.OpenDialog(j.Top, "btnQuery", "receipt_query.aspx").Form();
		q["txtCancelDateFrom"] = "2032/8/1";
		q["txtCancelDateTo"] = "2032/8/1";
		Assert.True(Jobs.Returned(q.Click("Button1")));
		var main = j.Main.Form().Submit();
		int row = Jobs.RowIndex(main, "出货单号", "SIR02");
		Assert.True(row >= 0, main.Text);

		// 保存 before 修改 is refused; in 修改 a ticked row is signed back
		main = b.Post(new Uri(main.Url, "receipt_main.aspx?Event=Save"), main.Form().Fields);
		Assert.Contains("请在修改的时候进行保存！", string.Join(" ", main.Alerts));
		main = b.Post(new Uri(main.Url, "receipt_main.aspx?Event=Edit"), main.Form().Fields);
		// The checkbox is taken by position, which assumes one checkbox per grid row in the same
		// order as the rows RowIndex counts.
		var box = main.Document.QuerySelectorAll("input[type=checkbox]").ElementAt(row).GetAttribute("name");
		var f = main.Form();
		f.Check(box);
		// Posting back on the box lets the server record the tick before the Save post sends the
		// fields again.
		main = f.PostBack(box);
		main = b.Post(new Uri(main.Url, "receipt_main.aspx?Event=Save"), main.Form().Fields);
		Assert.Equal(200, main.Status);
		// Only the ticked shipment is marked 'Y'; the unticked one keeps the 'N' Seed wrote.
		Assert.Equal("Y", Head("回执记录", "SIR02"));
		Assert.Equal("N", Head("回执记录", "SIR01"));
	}

	[Fact]
	public void Invoices_and_sign_backs_are_queried()
	{
		Seed("SIQ01", "1", "OP", "2032-9-1");
		Seed("SIQ02", "1", "OP", "2032-9-1");
		// An invoice number is written directly, so the query result can be recognised by its
		// text.
		fx.Execute("UPDATE 销售订单_出货主表 SET 发票号码 = 'FP-Q1' WHERE 出货单号 = 'SIQ01'");
		var b = fx.Login();

		var j = Jobs.Open(b, Invoice, "SalesOrder/Invoice/queryinvoice.aspx");
		var q = Jobs.OpenDialog(j.Top, "btnQuery", "queryinvoice_query.aspx").Form();
		q["txtShipmentID"] = "SIQ01";
		// The invoice query refuses to run without a client number, even when a shipment number is
		// given.
		Assert.Contains("客户编号不能为空！", string.Join(" ", q.Click("Button1").Alerts));
		q["txtClientID"] = "SIC1";
		Assert.True(Jobs.Returned(q.Click("Button1")));
		var main = j.Main.Form().Submit();
		Assert.Contains("FP-Q1", main.Text);
		Assert.True(Jobs.RowIndex(main, "出货单号", "SIQ02") >= 0, main.Text);

		// The sign-back query reuses the same session and finds the day's shipments by date range.
		j = Jobs.Open(b, Invoice, "SalesOrder/Invoice/queryreceipt.aspx");
		q = Jobs.OpenDialog(j.Top, "btnQuery", "queryreceipt_query.aspx").Form();
		q["txtCancelDateFrom"] = "2032/9/1";
		q["txtCancelDateTo"] = "2032/9/1";
		Assert.True(Jobs.Returned(q.Click("Button1")));
		main = j.Main.Form().Submit();
		Assert.True(Jobs.RowIndex(main, "出货单号", "SIQ02") >= 0, main.Text);
	}

	[Fact]
	public void Shipments_are_queried_by_client_and_by_day()
	{
		// An open shipment and a closed return on the same day: the client query must list the
		// shipment, and the carry query must list both.
		Seed("SIQ11", "1", "OP", "2032-9-2");
		Seed("SIQ12", "2", "CL", "2032-9-2");
		var b = fx.Login();

		// 出货查询: by client, the lower frame lists the client's shipments
		var entry = Jobs.OpenEntry(b, Invoice, "SalesOrder/Invoice/queryshipment.aspx");
		// The query-type list is posted back once before selecting option 3, whose postback brings
		// the txtClientID4 box the test fills next.
		var main = entry.Frame("frame_main").Form().PostBack("ddlQuery");
		var f = main.Form();
		f.Select("ddlQuery", "3");
		main = f.PostBack("ddlQuery");
		f = main.Form();
		f["txtClientID4"] = "SIC1";
		// The toolbar click only yields a script, so its response is ignored and the main form is
		// submitted directly.
		entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnOK");
		main = f.Submit();
		// The main frame answers with a script that loads the lower frame with Event=FourthQuery;
		// the test makes that post itself with the lower frame's fields.
		Assert.True(main.HasScript("queryshipment_below.aspx?Event=FourthQuery"), string.Join("\n", main.Alerts));
		var below = b.Post(new Uri(main.Url, "queryshipment_below.aspx?Event=FourthQuery"), entry.Frame("frame_below").Form().Fields);
		Assert.Contains("SIQ11", below.Text);

		// 出货结转查询: the day's shipments and returns with their carry-over flags
		var c = Jobs.OpenEntry(b, Carry, "SalesOrder/Carry/consignment.aspx");
		below = c.Frame("frame_below");
		var g = c.Frame("frame_main").Form();
		c.Frame("frame_top").Form().Toolbar("Toolbar1", "btnOk");
		// Submitting without a day gives the date alert, and the form is not sent again until
		// TextBox1 is filled.
		Assert.Contains("请输入日期！", string.Join(" ", g.Submit().Alerts));
		g["TextBox1"] = "2032-9-2";
		// Both boxes are ticked, and the list must then show the shipment SIQ11 and the return
		// SIQ12.
		g.Check("CheckBox1");
		g.Check("CheckBox2");
		c.Frame("frame_top").Form().Toolbar("Toolbar1", "btnOk");
		Assert.True(g.Submit().HasScript("consignment_below"));
		// The main frame only signals consignment_below, so the lower frame is resubmitted to load
		// the list.
		below = below.Form().Submit();
		Assert.Contains("SIQ11", below.Text);
		Assert.Contains("SIQ12", below.Text);
	}

	[Theory]
	[InlineData("printbill.aspx", "printbill_CR1.rpt", "txtClientID1=SIC1 txtClientID2=SIC1 txtDateFrom=2032/10/1 txtDateTo=2032/10/1", false)]
	[InlineData("printcancel.aspx", "printcancel_CR.rpt", "txtDate1=2032/10/1 txtDate2=2032/10/1 txtCancelID1=SIB02 txtCancelID2=SIB02", true)]
	[InlineData("printfuture.aspx", "printfuture_CR.rpt", "txtClientID1=SIC1 txtClientID2=SIC1 txtShipmentID1=SIB01 txtShipmentID2=SIB01", true)]
	[InlineData("printpursue.aspx", "printpursue_CR.rpt", "txtProductID=SII-1 txtBatchID=SIL1", true)]
	[InlineData("printshipment.aspx", "printshipment_CR.rpt", "txtDate1=2032/10/1 txtDate2=2032/10/1 txtShipmentID1=SIB01 txtShipmentID2=SIB01", true)]
	public void Print_hands_the_choice_to_the_report(string entry, string report, string fields, bool viaAction)
	{
		// A shipment and a return on the same day, so each report's range finds its document.
		Seed("SIB01", "1", "OP", "2032-10-1");
		Seed("SIB02", "2", "OP", "2032-10-1");
		var b = fx.Login();
		var entryPage = Jobs.OpenEntry(b, Invoice, "SalesOrder/Invoice/" + entry);
		var main = entryPage.Frame("frame_main");
		var f = main.Form();
		// Each space-separated item is split at '=' into field name and value, so no value may
		// contain a space or '='.
		foreach (var kv in fields.Split(' '))
			f[kv.Split('=')[0]] = kv.Split('=')[1];
		Page preview;
		// For four pages the print button only adds action=print to a form post, which the test
		// sends itself; for printbill the toolbar response is itself the preview.
		if (viaAction)
		{
			// the toolbar posts the form back with action=print
			var top = entry == "printshipment.aspx" ? entryPage.Frame("frame_top") : main;
			Assert.True(top.Form().Toolbar("Toolbar1", "btnPrint").HasScript("action=print"));
			// The print URL is the main frame's own page name plus ?action=print, posted with the
			// filled fields.
			preview = b.Post(new Uri(main.Url, main.Url.AbsolutePath.Split('/').Last() + "?action=print"), f.Fields);
		}
		else
			preview = f.Toolbar("Toolbar1", "btnPrint");
		// The preview must land on the shared print page; otherwise the URL and alerts are shown.
		Assert.True(preview.Url.AbsolutePath.EndsWith("/CommonPage/Print/Default.htm"), preview.Url + string.Join("\n", preview.Alerts));
		var shown = preview.Frame("main").Text;
		Assert.Contains(report, shown);
		// The second typed value must appear in the shown report text; for printbill that is SIC1
		// from txtClientID2.
		Assert.Contains(fields.Split(' ')[1].Split('=')[1], shown);
		// the typed values go into the selection formula as they are, with no padding space (a padded start left the start out)
		Assert.All(fields.Split(' '), kv => Assert.DoesNotContain(kv.Split('=')[1] + " '", shown));
	}

	[Fact]
	public void Enter_a_shipment_with_two_lines_and_post_it()
	{
		// Seed is called for its shared customer, order, items and lot. The closed SIE00 has its
		// lines in SIW, so it does not touch the SIE stock checked below.
		Seed("SIE00", "1", "CL", "2032-12-1");
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_仓库编号 WHERE 仓库编号 = 'SIE'") == 0)
			fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称) VALUES ('SIE', '出货仓')");
		// Tax rate 17 matches the 税率 Seed gives the customer, and the form is expected to show it
		// as txtCess.
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_税率编号 WHERE 税率 = 17") == 0)
			fx.Execute("INSERT INTO 基础信息_税率编号 (税率, 税率编号, 说明) VALUES (17, 'SI17', '增值税')");
		fx.Execute("DELETE FROM 物料档案_成本档案 WHERE 物料编号 IN ('SII-1', 'SII-2')");
		// Reference price 12 and floor 8 are reset for both items; the lines below are priced at
		// 10.
		fx.Execute("INSERT INTO 物料档案_成本档案 (物料编号, 参考售价, 最低售价) VALUES ('SII-1', 12, 8), ('SII-2', 12, 8)");
		fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 仓库编号 = 'SIE'");
		// SII-1 stock sits under lot SIL1 and SII-2 under an empty lot, matching the lines entered
		// with and without a lot.
		fx.Execute("INSERT INTO 仓储库存_物料数量 (批次编号, 物料编号, 仓库编号, 现有数量) VALUES ('SIL1', 'SII-1', 'SIE', 10), ('', 'SII-2', 'SIE', 10)");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Invoice, "SalesOrder/Invoice/shipment.aspx");
		// 新增 answers with a script that opens shipment_addbom; the test fetches the main and lines
		// pages itself.
		var top = entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(top.HasScript("shipment_addbom.aspx"), string.Join("\n", top.Scripts));
		var main = b.Get(new Uri(entry.Url, "shipment_main.aspx"));
		var addbom = b.Get(new Uri(entry.Url, "shipment_addbom.aspx"));
		// The new shipment number comes prefilled in the head form and is used for every check
		// below.
		string no = main.Form()["txtShipmentID"];
		Assert.False(string.IsNullOrEmpty(no), main.Text);

		// 增行 with an unknown customer is refused; then the customer's tax rate comes with it
		var f = main.Form();
		f["txtClientID"] = "SI-NONE";
		f["txtDate"] = "2032/12/1";
		// The toolbar click's response is ignored. The head form is submitted and must refuse the
		// unknown client.
		top.Form().Toolbar("Toolbar2", "btnAddRow");
		Assert.Contains("您输入的客户编号有误！", string.Join(" ", f.Submit().Alerts));
		f["txtClientID"] = "SIC1";
		f["txtDepot"] = "SIE";
		// Two lines, 3 of SII-1 from lot SIL1 and 2 of SII-2 with no lot, each at price 10, total
		// 30 + 20 = 50; 0.5 is stored as SII-2's 辅助量.
		foreach (var (item, batch, qty, aux) in new[] { ("SII-1", "SIL1", "3", "1"), ("SII-2", "", "2", "0.5") })
		{
			top.Form().Toolbar("Toolbar2", "btnAddRow");
			main = f.Submit();
			Assert.True(main.HasScript("shipment_addbom"), string.Join("\n", main.Alerts));
			f = main.Form();
			// The lines page is resubmitted first so it shows the row the head's 增行 added, and
			// then that row's boxes are filled.
			addbom = addbom.Form().Submit();
			var g = addbom.Form();
			g["text4"] = item;
			g["text8"] = "SIE";
			g["text9"] = batch;
			g["text12"] = aux;   // 辅助量
			g["text15"] = qty;
			g["text16"] = "10";
			addbom = g.Submit();
		}
		Assert.Equal("17", f["txtCess"]);
		// 保存 runs in three posts: the head, then the lines page, whose answer scripts the head to
		// reload, then the head once more. The head must end without alerts.
		top.Form().Toolbar("Toolbar2", "btnSaveAdd");
		main = f.Submit();
		addbom = addbom.Form().Submit();
		Assert.True(addbom.HasScript("shipment_main"), string.Join("\n", addbom.Alerts));
		main = main.Form().Submit();
		Assert.True(main.Alerts.Count == 0, string.Join(" ", main.Alerts));
		Assert.Equal("OP", Head("状态", no));
		Assert.Equal(50.0, fx.Scalar<double>("SELECT 金额合计 FROM 销售订单_出货主表 WHERE 出货单号 = @n", ("@n", no)));
		Assert.Equal(0.5, fx.Scalar<double>("SELECT 辅助量 FROM 销售订单_出货子表 WHERE 出货单号 = @n AND 物料编号 = 'SII-2'", ("@n", no)));

		// 出货/退货结转库存 confirms the saved shipment: its lines leave the warehouse
		var carry = Jobs.OpenEntry(b, Carry, "SalesOrder/Carry/inventory.aspx");
		// Posting takes 3 of SII-1 and 2 of SII-2 from SIE: 10 - 3 = 7 and 10 - 2 = 8.
		Assert.Contains("操作成功", CarryOut(carry, "出货", no, no, "2032/12/1"));
		Assert.Equal("CL", Head("状态", no));
		Assert.Equal(7.0, fx.Scalar<double>("SELECT 现有数量 FROM 仓储库存_物料数量 WHERE 物料编号 = 'SII-1' AND 仓库编号 = 'SIE'"));
		Assert.Equal(8.0, fx.Scalar<double>("SELECT 现有数量 FROM 仓储库存_物料数量 WHERE 物料编号 = 'SII-2' AND 仓库编号 = 'SIE'"));
	}

	[Fact]
	public void Enter_a_return_with_two_lines_and_post_it()
	{
		// Seed is called only for the shared customer, items and lot.
		Seed("SIT00", "1", "CL", "2032-12-2");
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_仓库编号 WHERE 仓库编号 = 'SIT'") == 0)
			fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称) VALUES ('SIT', '退货仓')");
		fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 仓库编号 = 'SIT'");
		fx.Execute("INSERT INTO 仓储库存_物料数量 (批次编号, 物料编号, 仓库编号, 现有数量) VALUES ('SIL1', 'SII-1', 'SIT', 10), ('', 'SII-2', 'SIT', 10)");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Invoice, "SalesOrder/Invoice/cancel.aspx");
		var top = entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(top.HasScript("cancel_main.aspx?Event=Add"), string.Join("\n", top.Scripts));
		// Posts a frame's current fields to a page URL relative to the entry page.
		Page Post(Page frame, string url) => b.Post(new Uri(entry.Url, url), frame.Form().Fields);
		var main = Post(entry.Frame("frame_main"), "cancel_main.aspx?Event=Add");
		string no = main.Form()["txtCancelID"];
		Assert.False(string.IsNullOrEmpty(no), main.Text);
		var f = main.Form();
		f["txtClientID"] = "SIC1";
		f["txtCancelDate"] = "2032/12/2";
		// Posting to the plain page drops Event=Add from the form's action, so later posts are not
		// taken as a new add.
		main = b.Post(new Uri(entry.Url, "cancel_main.aspx"), f.Fields);

		// 增行 twice (the script of the toolbar posts the lines frame with Event=AddRow)
		var below = b.Get(new Uri(entry.Url, "cancel_below.aspx"));
		// The second line deliberately names an unknown item so that the first save is refused.
		foreach (var (item, batch, qty) in new[] { ("SII-1", "SIL1", "3"), ("SI-NONE", "", "2") })
		{
			below = Post(below, "cancel_below.aspx?Event=AddRow");
			var g = below.Form();
			// Rows are numbered from 0, so after each 增行 the new row's index is the count of bom
			// fields minus one: bom0, then bom1.
			int r = g.Fields.Count(x => x.Key.StartsWith("bom")) - 1;
			g["bom" + r] = item;
			g["depot" + r] = "SIT";
			g["batch" + r] = batch;
			g["qty" + r] = qty;
			g["price" + r] = "10";
			below = b.Post(new Uri(entry.Url, "cancel_below.aspx"), g.Fields);
		}
		// Saving posts the head with Add_Save; its answer must script the lines frame, which is
		// then posted with Add_Save too. The result is kept in below.
		Page Save()
		{
			main = b.Post(new Uri(entry.Url, "cancel_main.aspx?Event=Add_Save"), main.Form().Fields);
			Assert.True(main.HasScript("cancel_below.aspx?Event=Add_Save"), string.Join("\n", main.Alerts));
			return below = Post(below, "cancel_below.aspx?Event=Add_Save");
		}
		// a line with an unknown item is refused and nothing is written
		Assert.Contains("第2行物料编号有误！", string.Join(" ", Save().Alerts));
		// The refused save left no head row, so Head returns null.
		Assert.Null(Head("状态", no));
		var h = below.Form();
		// Correcting row 1 to a known item lets the second save succeed and report AddSuccess to
		// the top frame.
		h["bom1"] = "SII-2";
		below = b.Post(new Uri(entry.Url, "cancel_below.aspx"), h.Fields);
		Assert.True(Save().HasScript("cancel_top.aspx?Event=AddSuccess"), string.Join(" ", below.Alerts));
		Assert.Equal("OP", Head("状态", no));
		Assert.Equal("SIC1", Head("客户编号", no));

		// 出货/退货结转库存 confirms the saved return: its lines come back into the warehouse
		var carry = Jobs.OpenEntry(b, Carry, "SalesOrder/Carry/inventory.aspx");
		// Posting the return adds its lines back into SIT: 10 + 3 = 13 for SII-1 and 10 + 2 = 12
		// for SII-2.
		Assert.Contains("操作成功", CarryOut(carry, "退货", no, no, "2032/12/2"));
		Assert.Equal("CL", Head("状态", no));
		Assert.Equal(13.0, fx.Scalar<double>("SELECT 现有数量 FROM 仓储库存_物料数量 WHERE 物料编号 = 'SII-1' AND 仓库编号 = 'SIT'"));
		Assert.Equal(12.0, fx.Scalar<double>("SELECT 现有数量 FROM 仓储库存_物料数量 WHERE 物料编号 = 'SII-2' AND 仓库编号 = 'SIT'"));
	}

	/// <summary>A return naming its shipment (which brings the order) counts, once posted, on the order line each
	/// item was shipped from: 关闭销售订单's 出货量 and 退货量.</summary>
	[Fact]
	public void A_posted_return_counts_on_the_order_lines_of_its_shipment()
	{
		Seed("SIU00", "1", "OP", "2032-12-3");
		// The shipment ships 5 of SII-1 and 3 of SII-2, and each line points to the order line
		// with its own line number.
		fx.Execute("UPDATE 销售订单_出货子表 SET 数量 = CASE 行号 WHEN 1 THEN 5 ELSE 3 END, 销售订单号 = 'SIO1', 销售订单行号 = 行号 WHERE 出货单号 = 'SIU00'");
		fx.Execute("DELETE FROM 销售订单_订单子表 WHERE 销售订单号 = 'SIO1'");
		// The order lines are reset, so the shipped and returned counts checked below come from
		// this test alone.
		fx.Execute("INSERT INTO 销售订单_订单子表 (销售订单号, 行号, 客户编号, 物料编号, 数量, 状态, 库存) VALUES ('SIO1', 1, 'SIC1', 'SII-1', 12, 'OP', 'S'), ('SIO1', 2, 'SIC1', 'SII-2', 8, 'OP', 'S')");
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_仓库编号 WHERE 仓库编号 = 'SIT'") == 0)
			fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称) VALUES ('SIT', '退货仓')");
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_货币种类 WHERE 货币名称 = '人民币'") == 0)
			fx.Execute("INSERT INTO 基础信息_货币种类 (货币名称, 货币符号, 是否本币, 是否使用) VALUES ('人民币', 'RMB', 'Y', 1)");
		var b = fx.Login();
		var carry = Jobs.OpenEntry(b, Carry, "SalesOrder/Carry/inventory.aspx");
		// The shipment is posted first, so its quantities count on the order lines before the
		// return is entered.
		Assert.Contains("操作成功", CarryOut(carry, "出货", "SIU00", "SIU00", "2032/12/3"));

		// 退货 of that shipment, its items in the other order: 2 of SII-1, 1 of SII-2
		var entry = Jobs.OpenEntry(b, Invoice, "SalesOrder/Invoice/cancel.aspx");
		entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		Page Post(Page frame, string url) => b.Post(new Uri(entry.Url, url), frame.Form().Fields);
		var main = Post(entry.Frame("frame_main"), "cancel_main.aspx?Event=Add");
		string no = main.Form()["txtCancelID"];
		var f = main.Form();
		// Naming the shipment fills the order number on the head, which the next assertion checks.
		f["txtShipmentID"] = "SIU00";
		f["txtCancelDate"] = "2032/12/3";
		main = b.Post(new Uri(entry.Url, "cancel_main.aspx"), f.Fields);
		Assert.Equal("SIO1", main.Form()["txtSaleOrderID"]);
		var below = b.Get(new Uri(entry.Url, "cancel_below.aspx"));
		// Row indices are explicit and the items are entered in the opposite order from the
		// shipment's lines, so matching can't rely on row order.
		foreach (var (r, item, qty) in new[] { (0, "SII-2", "1"), (1, "SII-1", "2") })
		{
			var g = Post(below, "cancel_below.aspx?Event=AddRow").Form();
			g["bom" + r] = item; g["depot" + r] = "SIT"; g["qty" + r] = qty;
			below = b.Post(new Uri(entry.Url, "cancel_below.aspx"), g.Fields);
		}
		main = Post(main, "cancel_main.aspx?Event=Add_Save");
		Assert.True(main.HasScript("cancel_below.aspx?Event=Add_Save"), string.Join("\n", main.Alerts));
		Assert.True(Post(below, "cancel_below.aspx?Event=Add_Save").HasScript("cancel_top.aspx?Event=AddSuccess"));
		Assert.Contains("操作成功", CarryOut(carry, "退货", no, no, "2032/12/3"));
		double Line(string column, int l) => fx.Scalar<double>("SELECT " + column + " FROM 销售订单_订单子表 WHERE 销售订单号 = 'SIO1' AND 行号 = @l", ("@l", l));
		Assert.Equal((5.0, 2.0, 3.0, 1.0), (Line("库存数量", 1), Line("退货数量", 1), Line("库存数量", 2), Line("退货数量", 2)));
	}

	/// <summary>A shipment line without lot (出货单录入 keeps '**********') and a return line without lot (NULL) move the
	/// same stock row, as the inventory postings keep a row without lot.</summary>
	[Fact]
	public void A_shipment_and_a_return_without_lot_move_one_stock_row()
	{
		Seed("SIN01", "1", "OP", "2032-7-1");
		Seed("SIN02", "2", "OP", "2032-7-1");
		// The shipment's lines carry the asterisk lot and the return's lines a NULL lot with
		// quantity 1, all in warehouse SIN.
		fx.Execute("UPDATE 销售订单_出货子表 SET 仓库编号 = 'SIN', 批次编号 = '**********' WHERE 出货单号 = 'SIN01'");
		fx.Execute("UPDATE 销售订单_出货子表 SET 仓库编号 = 'SIN', 批次编号 = NULL, 数量 = 1 WHERE 出货单号 = 'SIN02'");
		fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 仓库编号 = 'SIN'");
		// One stock row per item: SII-1 under the asterisk lot and SII-2 under the empty lot.
		fx.Execute("INSERT INTO 仓储库存_物料数量 (批次编号, 物料编号, 仓库编号, 现有数量) VALUES ('**********', 'SII-1', 'SIN', 20), ('', 'SII-2', 'SIN', 20)");
		var page = Jobs.OpenEntry(fx.Login(), Carry, "SalesOrder/Carry/inventory.aspx");
		Assert.Contains("操作成功", CarryOut(page, "出货", "SIN01", "SIN01", "2032/7/1"));
		Assert.Contains("操作成功", CarryOut(page, "退货", "SIN02", "SIN02", "2032/7/1"));
		// Still two rows, so neither posting added a row for its lot.
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_物料数量 WHERE 仓库编号 = 'SIN'"));
		// SII-1: 20 - 3 shipped + 1 returned = 18. SII-2: 20 - 2 + 1 = 19.
		Assert.Equal(18.0, fx.Scalar<double>("SELECT 现有数量 FROM 仓储库存_物料数量 WHERE 物料编号 = 'SII-1' AND 仓库编号 = 'SIN'"));
		Assert.Equal(19.0, fx.Scalar<double>("SELECT 现有数量 FROM 仓储库存_物料数量 WHERE 物料编号 = 'SII-2' AND 仓库编号 = 'SIN'"));
	}

	/// <summary>退货's double-clicks: the customer box opens the customer picker, a line's item box the item picker
	/// (物料公共选择); each hands its choice back into the box.</summary>
	[Fact]
	public void Return_pickers_hand_back_a_customer_and_an_item()
	{
		// The picker rows, such as client RPC1 and item RPI1, come from the other test class's
		// seeding.
		SalesResultTests.SeedPicks(fx);
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Invoice, "SalesOrder/Invoice/cancel.aspx");
		entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		var main = b.Post(new Uri(entry.Url, "cancel_main.aspx?Event=Add"), entry.Frame("frame_main").Form().Fields);
		main = b.Post(new Uri(entry.Url, "cancel_main.aspx"), main.Form().Fields);   // the add's script resets the form's action
		// 预设前缀: dblClickPrefix sets the one HiddenCommon box and posts; the page opens the prefix picker
		Assert.Single(main.Document.QuerySelectorAll("input[name=HiddenCommon]"));
		var p = main.Form();
		p["HiddenCommon"] = "前缀";
		Assert.True(p.Submit().HasScript("begin_prefix_choose_dialog.aspx"));
		// The client picker's choice must come back at the start of txtClientID.
		Assert.StartsWith("RPC1", SalesResultTests.Pick(main, "txtClientID", "RPC1").Form()["txtClientID"]);

		// A new line row 0 carries the dblClickBomID(0) handler, and the lines page includes the
		// shared item dialog script.
		var below = b.Post(new Uri(entry.Url, "cancel_below.aspx?Event=AddRow"), entry.Frame("frame_below").Form().Fields);
		Assert.Contains("dblClickBomID(0)", below.ById("lblLines"));
		Assert.True(below.HasScript("../Price/public_dialog.aspx"), string.Join("\n", below.Scripts));
		var items = below.Get("../Price/public_main.aspx?publicID=R8");
		// The item's checkbox is taken at the grid row index of RPI1, assuming one checkbox per
		// row.
		var tick = items.Document.QuerySelectorAll("input[type=checkbox]").Select(x => x.GetAttribute("name")).ToList()[Jobs.RowIndex(items, "物料编号", "RPI1")];
		var f = items.Form();
		f.Check(tick);
		var picked = f.PostBack(tick).Form().Submit();   // the ticked box's handler submits the grid again
		Assert.True(picked.HasScript("window.returnValue='SubmitForm'"), string.Join("\n", picked.Scripts));
		// PickBomID=0 asks the lines page to put the picked item into row 0's bom box.
		below = b.Post(new Uri(entry.Url, "cancel_below.aspx?PickBomID=0"), below.Form().Fields);
		Assert.Equal("RPI1", below.Form()["bom0"]);
	}

	[Fact]
	public void Returns_are_listed_and_queried_by_number()
	{
		// Two returns and one shipment: the left list of the return page shows returns only.
		Seed("SIX01", "2", "OP", "2032-11-1");
		Seed("SIX02", "2", "OP", "2032-11-1");
		Seed("SIX03", "1", "OP", "2032-11-1");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Invoice, "SalesOrder/Invoice/cancel.aspx");
		var left = entry.Frame("frame_left");
		Assert.True(Jobs.RowIndex(left, "退货单号", "SIX02") >= 0, left.Text);
		Assert.DoesNotContain("SIX03", left.Text);

		var q = Jobs.OpenDialog(entry.Frame("frame_top"), "btnQuery", "cancel_query.aspx").Form();
		q["txtCancelIDFrom"] = "SIX03";
		q["txtCancelIDTo"] = "SIX03";
		// A shipment number queried as a return number finds nothing.
		Assert.Contains("查询条件内无数据！", string.Join(" ", q.Click("Button1").Alerts));
		q["txtCancelIDFrom"] = "SIX02";
		q["txtCancelIDTo"] = "SIX02";
		Assert.True(Jobs.Returned(q.Click("Button1")));
		left = left.Form().Submit();
		Assert.True(Jobs.RowIndex(left, "退货单号", "SIX02") >= 0, left.Text);
		// After the query the left list holds only the queried return, and RowIndex gives -1 for a
		// missing number.
		Assert.Equal(-1, Jobs.RowIndex(left, "退货单号", "SIX01"));

		// 出货单号 (仅框架页) opens from the same menu group
		Assert.Equal(200, Jobs.OpenEntry(b, Invoice, "SalesOrder/Invoice/domNumber.aspx").Status);
	}

	/// <summary>打印追溯查询's item box: its double-click picks an item and hands it back.</summary>
	[Fact]
	public void Pursue_print_picks_its_item_by_double_click()
	{
		SalesResultTests.SeedPicks(fx);
		var form = Jobs.OpenEntry(fx.Login(), Invoice, "SalesOrder/Invoice/printpursue.aspx").Frame("frame_main");
		Assert.Equal("RPI1", SalesResultTests.Pick(form, "txtProductID", "RPI1", "R8").Form()["txtProductID"]);
	}

	/// <summary>退货单号选择's 搜索 finds a return by its own number (the first column).</summary>
	[Fact]
	public void The_return_number_picker_searches_by_return_number()
	{
		Seed("SIS01", "2", "OP", "2032-11-2");
		Seed("SIS02", "2", "OP", "2032-11-2");
		// The picker is opened by address; its 搜索 button leads to a shared search dialog.
		var picker = fx.Login().Get("SalesOrder/Invoice/cancelid_choose.aspx");
		var top = picker.Frame("frame_top");
		var opened = top.Form().Toolbar("Toolbar1", "btnSearch");
		var sf = opened.Get("../../BaseInfo/UserManage/sys_user_search_dialog.aspx").Frame("frame_dialog").Form();
		sf["txtSearch"] = "SIS02";
		Assert.True(Jobs.Returned(sf.Toolbar("Toolbar1", "btnOK")));
		// Submitting the picker's top frame answers with a script that reloads
		// cancelid_choose_main, which is then submitted to show the matches.
		Assert.True(opened.Form().Submit().HasScript("cancelid_choose_main"));
		var main = picker.Frame("frame_main").Form().Submit();
		Assert.True(Jobs.RowIndex(main, "退货单号", "SIS02") >= 0, main.Text);
		Assert.Equal(-1, Jobs.RowIndex(main, "退货单号", "SIS01"));
	}

	/// <summary>签回维护's 保存 before any query (an empty list) saves nothing and does not fail.</summary>
	[Fact]
	public void Sign_back_save_with_an_empty_list_does_nothing()
	{
		var b = fx.Login();
		var j = Jobs.Open(b, Invoice, "SalesOrder/Invoice/receipt.aspx");
		// Save is posted straight after opening, with no query, so the list is empty; the page
		// must still answer 200.
		var main = b.Post(new Uri(j.Main.Url, "receipt_main.aspx?Event=Save"), j.Main.Form().Fields);
		Assert.Equal(200, main.Status);
	}

	/// <summary>出货单录入's lines frame shows a shipment whose item has a cost record without a list price.</summary>
	[Fact]
	public void A_shipment_line_without_list_price_is_shown()
	{
		Seed("SIZ01", "1", "OP", "2032-12-5");
		fx.Execute("DELETE FROM 物料档案_成本档案 WHERE 物料编号 IN ('SII-1', 'SII-2')");
		// SII-1's cost record has no reference price while SII-2's has one.
		fx.Execute("INSERT INTO 物料档案_成本档案 (物料编号, 参考售价, 最低售价) VALUES ('SII-1', NULL, 8), ('SII-2', 12, 8)");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Invoice, "SalesOrder/Invoice/shipment.aspx");
		var left = entry.Frame("frame_left");
		var f = left.Form();
		// These hidden fields stand for a click on the shipment's grid row with neither Ctrl nor
		// Shift held.
		f["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(left, "出货单号", "SIZ01").ToString();
		f["DataGridPro1_bCtrl"] = "false";
		f["DataGridPro1_bShift"] = "false";
		Assert.True(f.Submit().HasScript("shipment_below.aspx"));
		var below = b.Get(new Uri(entry.Url, "shipment_below.aspx"));
		Assert.Equal(200, below.Status);
		Assert.Contains("SII-1", below.Text);
	}

	/// <summary>出货/退货结转库存's number picker lists the open shipments also after 结转应收 was closed without 退出.</summary>
	[Fact]
	public void The_stock_carry_picker_lists_open_shipments_after_the_receivables_page()
	{
		Seed("SIM01", "1", "OP", "2032-4-2");
		var b = fx.Login();
		// The receivables page is opened first and left without 退出; the stock carry page opened
		// after it must still offer open shipments.
		foreach (var entry in new[] { "payable.aspx", "inventory.aspx" })
		{
			var f = Jobs.OpenEntry(b, Carry, "SalesOrder/Carry/" + entry).Form();
			// HiddenCommon names the box that was double-clicked; submitting it makes the page
			// answer with the number picker.
			f["HiddenCommon"] = "起始单号";
			Assert.True(f.Submit().HasScript("inventory_choose.aspx"));
		}
		var list = b.Get("SalesOrder/Carry/inventory_choose_main.aspx");
		Assert.True(Jobs.RowIndex(list, "出货单号", "SIM01") >= 0, list.Text);
	}

	/// <summary>A day picked in the calendar whose page went away stays in Session["Date"]: the carry pages open, and
	/// after their number picker was closed without a choice a double-click on a date box still opens the calendar.</summary>
	[Fact]
	public void The_carry_pages_work_with_a_picked_day_left_over()
	{
		var b = fx.Login();
		foreach (var entry in new[] { "inventory.aspx", "payable.aspx", "statistics.aspx" })
		{
			var cal = b.Get("BaseInfo/CorporationInfo/calendardate_dialog.aspx").Frame("frame_dialog");
			// The postback argument is the picked day as a day count from the base day shown, the
			// form the ASP.NET Calendar posts, and it leaves that day in the session.
			Assert.True(Jobs.Returned(cal.Form().PostBack("Calendar1", (new DateTime(2032, 4, 3) - new DateTime(2000, 1, 1)).Days.ToString())));
			var page = Jobs.OpenEntry(b, Carry, "SalesOrder/Carry/" + entry);
			Assert.Equal(200, page.Status);
			// On each page the number picker is opened first and left without a choice, then the
			// date box must still open the calendar.
			foreach (var (box, dialog) in new[] { ("起始单号", "inventory_choose.aspx"), ("起始日期", "calendardate_dialog.aspx") })
			{
				var f = page.Form();
				f["HiddenCommon"] = box;
				page = f.Submit();
				Assert.True(page.HasScript(dialog), entry + " " + box + "\n" + page.Text);
			}
		}
	}
}
