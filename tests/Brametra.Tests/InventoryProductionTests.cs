/*
 * Integration tests for production issues, returns, completions and site-warehouse backflush. Each
 * test seeds its rows directly through the shared BrametraFixture's SQL helpers and then drives
 * the pages through frames, forms and toolbar buttons. Each test asserts on the alerts, the
 * scripts returned and the rows left in the database. Entry flows follow a fixed order: a toolbar
 * button in the top frame, then the header form submitted, and only then the lines form. Tests
 * that change shared numbering or prefix settings put them back in finally blocks.
 */
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// inventory/Production and inventory/recoil (仓储库存 / 生产领料退料, 倒冲): the confirmations of production issues,
/// returns and completions, the backflush calculations of a site warehouse and their report. Each test seeds its
/// own items, warehouses and documents with keys no other test uses.
/// </summary>
[Collection("brametra")]
public class InventoryProductionTests
{
	/// <summary>
	/// Shared across the "brametra" collection; provides Execute, Scalar, Query and Login against
	/// the same database and site.
	/// </summary>
	readonly BrametraFixture fx;
	public InventoryProductionTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Menu group names handed to Jobs.OpenEntry together with an entry page path.
	/// </summary>
	const string Issues = "生产领料退料";
	const string Recoil = "倒冲";
	/// <summary>
	/// Batch value written for stock and lines of items without batch control; Seed, CompleteDoc,
	/// OrderLimits and the batch rows all use it.
	/// </summary>
	const string NoBatch = "**********";
	/// <summary>
	/// yyyy-MM-dd of the day the tests run; Doc dates documents with it and Range uses it as the
	/// end date, so every seeded document falls inside the range.
	/// </summary>
	static readonly string Today = DateTime.Today.ToString("yyyy-MM-dd");

	/// <summary>A warehouse the administrator (员工 001) keeps (仓库类别 '1' a stock, '3' a site warehouse) and its items
	/// with the given stock there (without batch control: batch "**********", as the pages store it).</summary>
	void Seed(string depot, string kind, params (string Item, double Stock)[] items)
	{
		// Each row is deleted before it is inserted, so a test can run again on a database left by
		// an earlier run.
		fx.Execute("DELETE FROM 仓储库存_仓库编号 WHERE 仓库编号 = @d", ("@d", depot));
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (自动编号, 仓库编号, 仓库名称, 负责人, 所属部门, 仓库类别) VALUES (NEWID(), @d, '生产仓', '001', '01', @k)", ("@d", depot), ("@k", kind));
		fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 仓库编号 = @d", ("@d", depot));
		// With no items only the warehouse is written; 物料档案_数量档案 is replaced per item, so an
		// item's total equals its stock in this one warehouse.
		foreach (var (item, stock) in items)
		{
			fx.Execute("DELETE FROM 物料档案_数量档案 WHERE 物料编号 = @i", ("@i", item));
			fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 库存单位, 现有数量) VALUES (@i, '个', @q)", ("@i", item), ("@q", stock));
			fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 批次编号, 现有数量) VALUES (@i, @d, @b, @q)", ("@i", item), ("@d", depot), ("@b", NoBatch), ("@q", stock));
		}
	}

	/// <summary>An open document of business <paramref name="code"/> (8101 issue, 8102 return, 7101/7102 completion)
	/// dated today, one line per item out of or into the warehouse. Written through SqlClient: the issue pages that
	/// make them lack their header pages in the first commit.</summary>
	void Doc(string code, string no, string format, string dept, string depot, string kind, params (string Item, double Qty)[] lines)
	{
		// Lines are removed before the header of the same business code and number, then the
		// header is written open (OP).
		fx.Execute("DELETE FROM 仓储库存_业务子表 WHERE 业务编号 = @c AND 单据编号 = @n", ("@c", code), ("@n", no));
		fx.Execute("DELETE FROM 仓储库存_业务主表 WHERE 业务编号 = @c AND 单据编号 = @n", ("@c", code), ("@n", no));
		fx.Execute("INSERT INTO 仓储库存_业务主表 (业务编号, 单据编号, 单据日期, 业务单位, 状态, 有无订单, 反冲类型) VALUES (@c, @n, @t, @u, 'OP', @f, @k)",
			("@c", code), ("@n", no), ("@t", Today), ("@u", dept), ("@f", format), ("@k", kind));
		// Line numbers start at 1; 采购订单号 is "RCX-MO" only for numbers beginning with RCX, which
		// ties the SeedSite documents to that order, and is empty otherwise.
		for (int i = 0; i < lines.Length; i++)
			fx.Execute("INSERT INTO 仓储库存_业务子表 (业务编号, 单据编号, 行号, 物料编号, 调入仓库, 批次编号, 数量, 采购订单号, 采购订单行号) VALUES (@c, @n, @r, @i, @d, '', @q, @o, 1)",
				("@o", no.StartsWith("RCX") ? "RCX-MO" : ""), ("@c", code), ("@n", no), ("@r", i + 1), ("@i", lines[i].Item), ("@d", depot), ("@q", lines[i].Qty));
	}

	/// <summary>
	/// Stock per warehouse, as opposed to the item total read directly in the first test.
	/// </summary>
	double Stock(string item, string depot) =>
		fx.Scalar<double>("SELECT 现有数量 FROM 仓储库存_物料数量 WHERE 物料编号 = @i AND 仓库编号 = @d", ("@i", item), ("@d", depot));

	string Status(string code, string no) =>
		fx.Scalar<string>("SELECT 状态 FROM 仓储库存_业务主表 WHERE 业务编号 = @c AND 单据编号 = @n", ("@c", code), ("@n", no));

	/// <summary>The form in frame "main" of an entry page opened from the menu.</summary>
	Form Main(string group, string entry) => Jobs.OpenEntry(fx.Login(), group, entry).Frame("main").Form();

	/// <summary>
	/// Number range start..end, no start date and today as end date; the caller fills any
	/// department fields.
	/// </summary>
	Form Range(Form f, string start, string end)
	{
		f["txtStartNumber"] = start;
		f["txtEndNumber"] = end;
		f["txtStartDate"] = "";
		f["txtEndDate"] = Today;
		return f;
	}

	/// <summary>
	/// Three issues in range: two of department AN and one of AZ, which lies outside the AN..AN
	/// department range and must stay OP.
	/// </summary>
	[Fact]
	public void AffirmNothing_IssuesTheDepartmentsDocuments_AndRefusesAnEmptyEndDepartment()
	{
		Seed("AN1", "1", ("ANX-1", 10), ("ANX-2", 10));
		Doc("8101", "ANX000001", "S", "AN", "AN1", null, ("ANX-1", 3), ("ANX-2", 4));
		Doc("8101", "ANX000002", "S", "AN", "AN1", null, ("ANX-1", 2));
		Doc("8101", "ANX000003", "S", "AZ", "AN1", null, ("ANX-1", 1));
		var f = Range(Main(Issues, "inventory/Production/affirmnothing.aspx"), "ANX000001", "ANX000003");
		f["txtDepartmentStart"] = "AN";
		f["txtDepartmentEnd"] = "";
		// An empty end department is refused before anything is posted.
		Assert.Contains("结束部门代号不允许为空，请填写！", f.Toolbar("Toolbar1", "btnOK").Alerts);

		f["txtDepartmentEnd"] = "AN";
		Assert.Contains("操作成功！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		Assert.Equal(("CL", "CL", "OP"), (Status("8101", "ANX000001"), Status("8101", "ANX000002"), Status("8101", "ANX000003")));
		// ANX-1 had 10, less 3 and 2 from the two AN documents, leaves 5; ANX-2's item total of 10
		// less 4 leaves 6.
		Assert.Equal(5.0, Stock("ANX-1", "AN1"));
		Assert.Equal(6.0, fx.Scalar<double>("SELECT 现有数量 FROM 物料档案_数量档案 WHERE 物料编号 = 'ANX-2'"));
		// A second run finds no open document of the range left.
		Assert.Contains("没有数据处理！", f.Toolbar("Toolbar1", "btnOK").Alerts);
	}

	[Fact]
	public void AffirmHave_IssuesOrderDocuments_AndStopsWhereStockIsShort()
	{
		// Stock 4 against issues of 3 and 2, together 5, so the run must be refused.
		Seed("AH1", "1", ("AHX-1", 4));
		Doc("8101", "AHX000001", "R", "", "AH1", null, ("AHX-1", 3));
		Doc("8101", "AHX000002", "R", "", "AH1", null, ("AHX-1", 2));
		var f = Range(Main(Issues, "inventory/Production/affirmhave.aspx"), "AHX000001", "AHX000002");
		Assert.Contains("存在物料的现存量不足问题！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		// The refusal leaves even the first document open, although its 3 alone would fit in the
		// stock.
		Assert.Equal("OP", Status("8101", "AHX000001"));

		fx.Execute("UPDATE 仓储库存_物料数量 SET 现有数量 = 9 WHERE 仓库编号 = 'AH1'");
		Assert.Contains("操作成功！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		// Stock raised to 9; after both issues 9 - 3 - 2 = 4 is left.
		Assert.Equal(4.0, Stock("AHX-1", "AH1"));
		Assert.Equal("CL", Status("8101", "AHX000002"));
	}

	[Fact]
	public void AffirmUntread_ReturnsOrderOrDepartmentDocumentsToStock()
	{
		Seed("AU1", "1", ("AUX-1", 1));
		Doc("8102", "AUX000001", "R", "", "AU1", null, ("AUX-1", 2));
		Doc("8102", "AUX000002", "S", "AU", "AU1", null, ("AUX-1", 5));
		// Department mode only processes the S document: AUX000002 closes and the R document stays
		// open.
		var f = Range(Main(Issues, "inventory/Production/affirmuntread.aspx"), "AUX000001", "AUX000002");
		f["txtDepartmentStart"] = "AU";
		f["txtDepartmentEnd"] = "AU";
		Assert.Contains("操作成功！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		Assert.Equal(("OP", "CL"), (Status("8102", "AUX000001"), Status("8102", "AUX000002")));

		// Button1 switches the form to order documents, and the range has to be filled again on
		// the new form.
		f = Range(f.Click("Button1").Form(), "AUX000001", "AUX000002");
		Assert.Contains("操作成功！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		Assert.Equal("CL", Status("8102", "AUX000001"));
		// 1 + 5 + 2 = 8 after both returns.
		Assert.Equal(8.0, Stock("AUX-1", "AU1"));
	}

	[Fact]
	public void CompleteAffirm_StoresCompletions_AndTakesReturnsBack()
	{
		Seed("CA1", "1", ("CAX-P", 0));
		Doc("7101", "CAX000001", "R", "", "CA1", "B", ("CAX-P", 6));
		Doc("7102", "CAX000002", "R", "", "CA1", "B", ("CAX-P", 2));
		// An empty end number is refused first.
		var f = Range(Main(Recoil, "inventory/recoil/completeaffirm.aspx"), "CAX000001", "");
		Assert.Contains("结束单据编号不允许为空，请填写！", f.Toolbar("Toolbar1", "btnOK").Alerts);

		f = Range(f, "CAX000001", "CAX000002");
		f.Check("RadioButtonList1", true, "7102");
		// Returns are tried first, while the product stock is still 0, so taking back 2 is short.
		Assert.Contains("存在物料的现存量不足问题！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		f.Check("RadioButtonList1", true, "7101");
		Assert.Contains("操作成功！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		f.Check("RadioButtonList1", true, "7102");
		Assert.Contains("操作成功！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		// 0 + 6 stored − 2 taken back = 4; 修改人 records the login account.
		Assert.Equal(4.0, Stock("CAX-P", "CA1"));
		Assert.Equal("admin", fx.Scalar<string>("SELECT 修改人 FROM 仓储库存_业务主表 WHERE 业务编号 = '7102' AND 单据编号 = 'CAX000002'"));
	}

	/// <summary>An approved production order (10 of the product into the warehouse, department CI) whose product
	/// has neither lots nor auxiliary quantities. Written through SqlClient: orders belong to Production/Order.</summary>
	void Order(string order, string item, string depot)
	{
		// One approved line of 10 into the given warehouse for department CI; its received counts
		// and control record are reset so each test starts from nothing received.
		fx.Execute("DELETE FROM 生产控制_已审订单 WHERE 生产订单号 = @o", ("@o", order));
		fx.Execute("INSERT INTO 生产控制_已审订单 (生产订单号, 行号, 物料编号, 生产数量, 库存单位, 预入仓库, 生产部门, 状态) VALUES (@o, 1, @i, 10, '个', @d, 'CI', 'AP')",
			("@o", order), ("@i", item), ("@d", depot));
		fx.Execute("DELETE FROM 仓储库存_表变数量 WHERE 数据表名 = '生产控制_已审订单' AND 单据编号 = @o", ("@o", order));
		fx.Execute("DELETE FROM 物料档案_控制档案 WHERE 物料编号 = @i", ("@i", item));
		fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 批次管理, 辅助量控制, 使用状态) VALUES (@i, 0, 0, 1)", ("@i", item));
	}

	/// <summary>增加 on 完工入库 or 完工退回: one line per order quantity (order number, line 1 looked up, then the
	/// quantity in column 10), 保存 through the header, which hands on to the lines. Returns the page that answered
	/// last and the number.</summary>
	(Page, string) Complete(string entry, string dept, int qty, params (string Order, string Qty)[] lines)
	{
		// Drives the add flow: btnAdd must script the header page, the number comes from the
		// header, and rows are filled in the lines frame before 保存.
		var home = Jobs.OpenEntry(fx.Login(), Recoil, "inventory/recoil/" + entry + ".aspx");
		var top = home.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(top.HasScript(entry + "_main_topAdd.aspx"), string.Join("\n", top.Scripts));
		var head = home.Get(entry + "_main_topAdd.aspx");
		string number = head.Form()["txtNumber"];
		var down = home.Get(entry + "_main_downAdd.aspx").Form();
		for (int i = 0; i < lines.Length; i++)
		{
			// From the second row on, AddRow is pressed and the lines form submitted to get the
			// new empty row.
			if (i > 0)
			{
				top = top.Form().Toolbar("ToolbarAdd", "btnAddAddRow");
				down = down.Submit().Form();
			}
			down["Name" + i + "Row1"] = lines[i].Order;
			down["Name" + i + "Row2"] = "1";
			down["HiddenCommonLocation"] = "Name" + i + "Row2";
			var r = down.Submit();
			Assert.Empty(r.Alerts);
			down = r.Form();
			// Quantity column is 10 on completeincome and 9 on completeuntread, passed in as qty.
			down["Name" + i + "Row" + qty] = lines[i].Qty;
		}
		top = top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		var h = head.Form();
		h["txtManufacturer"] = dept;
		var saved = h.Submit();
		// When the header refuses the save, its response is what the test sees; otherwise the
		// header must script the lines frame, whose submit is returned.
		if (saved.Alerts.Count > 0)
			return (saved, number);
		Assert.True(saved.HasScript("frame_main_down"), string.Join("\n", saved.Scripts));
		return (down.Submit(), number);
	}

	[Fact]
	public void CompleteIncome_ReceivesTwoOrders_AndRefusesMoreThanIsDue()
	{
		Seed("CI1", "1", ("CIX-P", 0));
		Order("CIX-MO1", "CIX-P", "CI1");
		Order("CIX-MO2", "CIX-P", "CI1");
		// 11 is more than the 10 still due on the order line.
		var (over, _) = Complete("completeincome", "CI", 10, ("CIX-MO1", "11"));
		Assert.Contains("第 1 行入库数量不能大于未交数量！", over.Alerts);

		// 4 from one order and all 10 from the other, in one document.
		var (r, number) = Complete("completeincome", "CI", 10, ("CIX-MO1", "4"), ("CIX-MO2", "10"));
		Assert.Empty(r.Alerts);
		Assert.Equal("B", fx.Scalar<string>("SELECT 反冲类型 FROM 仓储库存_业务主表 WHERE 业务编号 = '7101' AND 单据编号 = @n", ("@n", number)));
		var rows = fx.Query("SELECT 采购订单号, 数量, 调入仓库 FROM 仓储库存_业务子表 WHERE 业务编号 = '7101' AND 单据编号 = @n ORDER BY 行号", ("@n", number));
		Assert.Equal(2, rows.Rows.Count);
		Assert.Equal(("CIX-MO2", 10.0, "CI1"), ((string)rows.Rows[1][0], Convert.ToDouble(rows.Rows[1][1]), (string)rows.Rows[1][2]));
		// Only the received 4 are counted on CIX-MO1.
		Assert.Equal(4.0, fx.Scalar<double>("SELECT 到货数量 FROM 仓储库存_表变数量 WHERE 数据表名 = '生产控制_已审订单' AND 单据编号 = 'CIX-MO1'"));
		var home = Jobs.OpenEntry(fx.Login(), Recoil, "inventory/recoil/completeincome.aspx");
		Assert.Contains(number, home.Frame("frame_left").Text);
		Assert.Contains("CIX-MO2", home.Get("completeincome_main_downShow.aspx?strNumber=" + number).Html);
	}

	[Fact]
	public void CompleteUntread_ReturnsFromTwoOrders_AndRefusesMoreThanWasMade()
	{
		Seed("CU1", "1", ("CUX-P", 0));
		Order("CUX-MO1", "CUX-P", "CU1");
		Order("CUX-MO2", "CUX-P", "CU1");
		// 11 is more than the 10 made on the order line.
		var (over, _) = Complete("completeuntread", "CI", 9, ("CUX-MO1", "11"));
		Assert.Contains("第 1 行退制数量不能大于制造数量！", over.Alerts);

		var (r, number) = Complete("completeuntread", "CI", 9, ("CUX-MO1", "3"), ("CUX-MO2", "2"));
		Assert.Empty(r.Alerts);
		var rows = fx.Query("SELECT 采购订单号, 数量 FROM 仓储库存_业务子表 WHERE 业务编号 = '7102' AND 单据编号 = @n ORDER BY 行号", ("@n", number));
		Assert.Equal(2, rows.Rows.Count);
		// The second row keeps the second order and its quantity of 2.
		Assert.Equal(("CUX-MO2", 2.0), ((string)rows.Rows[1][0], Convert.ToDouble(rows.Rows[1][1])));
		var home = Jobs.OpenEntry(fx.Login(), Recoil, "inventory/recoil/completeuntread.aspx");
		Assert.Contains(number, home.Frame("frame_left").Text);
	}

	[Fact]
	public void ProducePicker_HandsThePickedOrderToACompletionLine()
	{
		Seed("PP1", "1", ("PPX-P", 0));
		Order("PPX-MO", "PPX-P", "PP1");
		var home = Jobs.OpenEntry(fx.Login(), Recoil, "inventory/recoil/completeincome.aspx");
		home.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		var down = home.Get("completeincome_main_downAdd.aspx").Form();
		// Setting HiddenCommon to the order cell asks the lines page to open the order picker
		// instead of looking up a typed number.
		down["HiddenCommon"] = "Name0Row1";
		var r = down.Submit();
		Assert.True(r.HasScript("produce_choose.aspx"), string.Join("\n", r.Scripts));

		var picker = r.Get("../Production/produce_choose.aspx");
		var j = new Job { Entry = picker, Top = picker.Frame("frame_top"), Main = picker.Frame("frame_main") };
		Jobs.SelectRow(j, "生产订单号", "PPX-MO");
		// The picker's confirm must return to the opener before the lines form is posted again.
		Assert.True(Jobs.Returned(j.Top.Form().Toolbar("Toolbar1", "btnConfirm")));
		var line = r.Form().Submit().Form();
		Assert.Equal(("PPX-MO", "1"), (line["Name0Row1"], line["Name0Row2"]));
		Assert.Contains("PPX-P", line.Page.Html);
	}

	/// <summary>The 生产订单 picker's 筛选 on 生产部门 (and 生产数量) goes by the order's own columns: either of two
	/// departments lists those orders and no other (the dialog named them 制造部门, 制造数量: 筛选字符串格式错误！).</summary>
	[Fact]
	public void ProducePicker_filter_on_either_of_two_departments_lists_their_orders()
	{
		// Three approved orders, each in its own department; the filter asks for PF1 or PF3 by the
		// order's 生产部门 column.
		foreach (var (order, dept) in new[] { ("PFX-MO1", "PF1"), ("PFX-MO2", "PF2"), ("PFX-MO3", "PF3") })
		{
			fx.Execute("DELETE FROM 生产控制_已审订单 WHERE 生产订单号 = @o", ("@o", order));
			fx.Execute("INSERT INTO 生产控制_已审订单 (生产订单号, 行号, 物料编号, 生产数量, 库存单位, 生产部门, 状态) VALUES (@o, 1, 'PFX-P', 10, '个', @d, 'AP')", ("@o", order), ("@d", dept));
		}
		var picker = fx.Login().Get("inventory/Production/produce_choose.aspx");
		Jobs.FilterIn(Jobs.OpenDialog(picker.Frame("frame_top"), "btnFilter", "produce_choose_filter_dialog.aspx"), (null, "生产部门", "=", "PF1"), ("或者", "生产部门", "=", "PF3"));
		var text = picker.Frame("frame_main").Form().Submit().Text;
		Assert.Contains("PFX-MO1", text);
		Assert.Contains("PFX-MO3", text);
		Assert.DoesNotContain("PFX-MO2", text);
	}

	/// <summary>完工入库/完工退回 增加: a quantity typed over an earlier one as no number, saved in the same postback, stops
	/// the save instead of saving the earlier quantity.</summary>
	[Theory]
	[InlineData("completeincome", "7101", 10, "入库")]
	[InlineData("completeuntread", "7102", 9, "退制")]
	public void CompleteAdd_AQuantityRetypedAsNoNumberStopsTheSave(string entry, string code, int qty, string what)
	{
		Seed("CT1", "1", ("CTX-P", 0));
		Order("CTX-MO", "CTX-P", "CT1");
		var home = Jobs.OpenEntry(fx.Login(), Recoil, "inventory/recoil/" + entry + ".aspx");
		var top = home.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		var head = home.Get(entry + "_main_topAdd.aspx").Form();
		var down = home.Get(entry + "_main_downAdd.aspx").Form();
		(down["Name0Row1"], down["Name0Row2"], down["HiddenCommonLocation"]) = ("CTX-MO", "1", "Name0Row2");
		down = down.Submit().Form();
		// 4 is entered and kept through an AddRow postback, then retyped as "4x" just before 保存.
		down["Name0Row" + qty] = "4";
		top = top.Form().Toolbar("ToolbarAdd", "btnAddAddRow");
		down = down.Submit().Form();
		down["Name0Row" + qty] = "4x";
		top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		head["txtManufacturer"] = "CI";
		// The header still hands on to the lines frame; the lines save must then refuse the text
		// and write no header either.
		Assert.True(head.Submit().HasScript("frame_main_down"));
		Assert.Contains("第1行" + what + "数量类型出错，请重新输入！", down.Submit().Alerts);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务主表 WHERE 业务编号 = @c AND 单据编号 = @n", ("@c", code), ("@n", head["txtNumber"])));
	}

	/// <summary>An open or confirmed 完工入库 (7101) or 完工退回 (7102) of 4 against order line CTX-MO/1, and the order
	/// line's 到货数量 or 退货数量 as its save left them.</summary>
	void CompleteDoc(string code, string doc, string state)
	{
		// The order line counts as this document left it: 7101 has 4 received; 7102 has 10
		// received and 4 returned.
		Seed("CT1", "1", ("CTX-P", 0));
		Order("CTX-MO", "CTX-P", "CT1");
		fx.Execute("INSERT INTO 仓储库存_表变数量 (数据表名, 单据编号, 单据行号, 到货数量, 退货数量) VALUES ('生产控制_已审订单', 'CTX-MO', 1, @a, @r)",
			("@a", code == "7101" ? 4 : 10), ("@r", code == "7102" ? 4 : 0));
		// Header only; the single line of 4 is inserted below with the order, batch and unit the
		// pages store.
		Doc(code, doc, "R", "CI", "CT1", "B");
		fx.Execute("UPDATE 仓储库存_业务主表 SET 状态 = @s WHERE 业务编号 = @c AND 单据编号 = @d", ("@s", state), ("@c", code), ("@d", doc));
		fx.Execute("INSERT INTO 仓储库存_业务子表 (业务编号, 单据编号, 行号, 采购订单号, 采购订单行号, 物料编号, 库存单位, 调入仓库, 批次编号, 数量) VALUES (@c, @d, 1, 'CTX-MO', 1, 'CTX-P', '个', 'CT1', @b, 4)",
			("@c", code), ("@d", doc), ("@b", NoBatch));
	}

	/// <summary>完工入库/完工退回 修改 → 保存 deletes the document's lines and writes them again: the order line's 到货数量
	/// (退货数量) counts the document once, unchanged (8 of 10 received) or changed; a quantity that is no number stops
	/// the save.</summary>
	[Theory]
	[InlineData("completeincome", "7101", "Row10", "到货数量")]
	[InlineData("completeuntread", "7102", "Row9", "退货数量")]
	public void CompleteEdit_CountsTheDocumentOnceOnTheOrderLine(string entry, string code, string cell, string count)
	{
		string doc = "CTE" + code;
		CompleteDoc(code, doc, "OP");
		var home = Jobs.OpenEntry(fx.Login(), Recoil, "inventory/recoil/" + entry + ".aspx");
		// 8 twice, then 6, then "6x": the second 8 must still read 8, not 8 + 8, because the old
		// lines are deleted before the new ones are counted.
		foreach (var qty in new[] { "8", "8", "6", "6x" })
		{
			var top = home.Get(entry + "_top.aspx?SelectionNumber=" + doc).Form().Toolbar("Toolbar1", "btnEdit");
			var head = home.Get(entry + "_main_topEdit.aspx?strNumber=" + doc);
			var lines = home.Get(entry + "_main_downEdit.aspx?strNumber=" + doc).Form();
			lines["Name0" + cell] = qty;
			top.Form().Toolbar("ToolbarEdit", "btnEditSave");
			Assert.True(head.Form().Submit().HasScript("frame_main_down"));
			var r = lines.Submit();
			// Only "6x" gives an alert and no return to the show page; its count stays at the 6 of
			// the previous save.
			Assert.Equal(qty == "6x", r.Alerts.Count > 0);
			Assert.Equal(qty != "6x", r.HasScript("_main_topShow.aspx"));
			Assert.Equal(qty == "8" ? 8.0 : 6.0, fx.Scalar<double>("SELECT " + count + " FROM 仓储库存_表变数量 WHERE 数据表名 = '生产控制_已审订单' AND 单据编号 = 'CTX-MO'"));
		}
	}

	/// <summary>完工入库/完工退回 增加 and 修改: an order line whose department has a quote reaches the header's
	/// department box as it is (it ended the script's string).</summary>
	[Theory]
	[InlineData("completeincome", "7101", "Add")]
	[InlineData("completeincome", "7101", "Edit")]
	[InlineData("completeuntread", "7102", "Add")]
	[InlineData("completeuntread", "7102", "Edit")]
	public void Complete_HandsADepartmentWithAQuoteToTheHeader(string entry, string code, string page)
	{
		string doc = "CTQ" + code;
		CompleteDoc(code, doc, "OP");
		// The doubled quote makes the stored department O'Hara.
		fx.Execute("UPDATE 生产控制_已审订单 SET 生产部门 = 'O''Hara' WHERE 生产订单号 = 'CTX-MO'");
		var home = Jobs.OpenEntry(fx.Login(), Recoil, "inventory/recoil/" + entry + ".aspx");
		var down = home.Get(entry + "_main_down" + page + ".aspx" + (page == "Edit" ? "?strNumber=" + doc : "")).Form();
		(down["Name0Row1"], down["Name0Row2"], down["HiddenCommonLocation"]) = ("CTX-MO", "1", "Name0Row2");
		var r = down.Submit();
		// The script must carry the quote escaped as \' inside the single-quoted value.
		Assert.True(r.HasScript("txtManufacturer.value='O\\'Hara'"), string.Join("\n", r.Scripts));
	}

	/// <summary>删除 confirmed on a document that 完工确认 posted meanwhile leaves it whole, lines and all.</summary>
	[Theory]
	[InlineData("completeincome", "7101")]
	[InlineData("completeuntread", "7102")]
	public void CompleteDelete_LeavesADocumentConfirmedMeanwhileWhole(string entry, string code)
	{
		string doc = "CTD" + code;
		CompleteDoc(code, doc, "CL");
		var home = Jobs.OpenEntry(fx.Login(), Recoil, "inventory/recoil/" + entry + ".aspx");
		var top = home.Get(entry + "_top.aspx?SelectionNumber=" + doc);
		// Posts the delete event directly on a document that is already CL; one line must still
		// exist.
		Assert.Equal(200, top.Browser.Post(new Uri(top.Url, entry + "_top.aspx?Event=Delete"), top.Form().Fields).Status);
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务子表 WHERE 业务编号 = @c AND 单据编号 = @d", ("@c", code), ("@d", doc)));
	}

	[Fact]
	public void CreateHaveUntread_ListsReturns_DeletesAnOpenOne_AndRefusesToEditAClosedOne()
	{
		Seed("HU1", "1", ("HUX-1", 0));
		Doc("8102", "HUX000001", "R", "", "HU1", null, ("HUX-1", 2));
		Doc("8102", "HUX000002", "R", "", "HU1", null, ("HUX-1", 3));
		fx.Execute("UPDATE 仓储库存_业务主表 SET 状态 = 'CL' WHERE 业务编号 = '8102' AND 单据编号 = 'HUX000002'");
		var home = Jobs.OpenEntry(fx.Login(), Issues, "inventory/Production/createhaveuntread.aspx");
		Assert.Contains("HUX000001", home.Frame("frame_left").Text);

		// HUX000002 is closed, so 修改 is refused with the message for a document already stocked or
		// missing.
		var top = home.Get("createhaveuntread_top.aspx?SelectionNumber=HUX000002");
		Assert.Contains("此单号已入库或不存在，此操作被终止！", top.Form().Toolbar("Toolbar1", "btnEdit").Alerts);
		top = home.Get("createhaveuntread_top.aspx?SelectionNumber=HUX000001");
		var r = top.Form().Toolbar("Toolbar1", "btnDelete");
		Assert.True(r.HasScript("createhaveuntread_top.aspx?Event=Delete"), string.Join("\n", r.Scripts));
		// Deleting the open document removes its lines; the closed one's header stays.
		Assert.Equal(200, r.Browser.Post(new Uri(r.Url, "createhaveuntread_top.aspx?Event=Delete"), r.Form().Fields).Status);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务子表 WHERE 业务编号 = '8102' AND 单据编号 = 'HUX000001'"));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务主表 WHERE 业务编号 = '8102' AND 单据编号 = 'HUX000002'"));
	}

	/// <summary>增加 on 领料单(无订单) or 退料单(无订单) (entry <paramref name="doc"/>): an unknown item is refused, then
	/// two items of the warehouse <paramref name="depot"/> (2 and 3), 保存 through the header with department UN.</summary>
	string NoOrder(string doc, string depot, string prefix)
	{
		// Both items get 10 in the warehouse, a basic record naming it as default warehouse, and a
		// control record without batch or auxiliary quantity.
		Seed(depot, "1", (prefix + "-1", 10), (prefix + "-2", 10));
		foreach (var i in new[] { prefix + "-1", prefix + "-2" })
		{
			fx.Execute("DELETE FROM 物料档案_基本档案 WHERE 物料编号 = @i", ("@i", i));
			fx.Execute("INSERT INTO 物料档案_基本档案 (自动编号, 物料编号, 物料名称, 库存, 购制, 缺省仓库) VALUES (NEWID(), @i, '领退料件', 'S', 'P', @d)", ("@i", i), ("@d", depot));
			fx.Execute("DELETE FROM 物料档案_控制档案 WHERE 物料编号 = @i", ("@i", i));
			fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 批次管理, 辅助量控制, 使用状态) VALUES (@i, 0, 0, 1)", ("@i", i));
		}
		var home = Jobs.OpenEntry(fx.Login(), Issues, "inventory/Production/" + doc + ".aspx");
		var top = home.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(top.HasScript(doc + "_main_topAdd.aspx"), string.Join("\n", top.Scripts));
		var head = home.Get(doc + "_main_topAdd.aspx");
		string number = head.Form()["txtNumber"];
		var down = home.Get(doc + "_main_downAdd.aspx").Form();
		// prefix-9 has no basic record, so the page refuses it.
		down["Name0Row1"] = prefix + "-9";
		down["HiddenCommonLocation"] = "Name0Row1";
		var r = down.Submit();
		Assert.Contains("第1行的物料编号不存在或不是库存品，请重新输入！", r.Alerts);
		down = r.Form();
		for (int i = 0; i < 2; i++)
		{
			if (i > 0)
			{
				top = top.Form().Toolbar("ToolbarAdd", "btnAddAddRow");
				down = down.Submit().Form();
			}
			down["Name" + i + "Row1"] = prefix + "-" + (i + 1);
			down["HiddenCommonLocation"] = "Name" + i + "Row1";
			r = down.Submit();
			Assert.Empty(r.Alerts);
			down = r.Form();
			// Column 5 is filled from the item's default warehouse; quantities 2 and 3 go into
			// column 7.
			Assert.Equal(depot, down["Name" + i + "Row5"]);
			down["Name" + i + "Row7"] = (i + 2).ToString();
		}
		top = top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		var h = head.Form();
		h["txtManufacturer"] = "UN";
		var saved = h.Submit();
		Assert.Empty(saved.Alerts);
		Assert.True(saved.HasScript("frame_main_down"), string.Join("\n", saved.Scripts));
		r = down.Submit();
		Assert.Empty(r.Alerts);
		// After the lines save, the page must go to the show page of the new number, which then
		// lists it and its second item.
		Assert.True(r.HasScript(doc + "_main_topShow.aspx?strNumber=" + number), string.Join("\n", r.Scripts));
		Assert.Contains(prefix + "-2", home.Get(doc + "_main_downShow.aspx?strNumber=" + number).Html);
		Assert.Contains(number, home.Get(doc + "_main_topShow.aspx?strNumber=" + number).Html);
		Assert.Contains(number, Jobs.OpenEntry(fx.Login(), Issues, "inventory/Production/" + doc + ".aspx").Frame("frame_left").Text);
		return number;
	}

	double Line(string code, string number, string item) =>
		fx.Scalar<double>("SELECT 数量 FROM 仓储库存_业务子表 WHERE 业务编号 = @c AND 单据编号 = @n AND 物料编号 = @i", ("@c", code), ("@n", number), ("@i", item));

	[Fact]
	public void CreateNothing_IssuesTwoItems_AndRefusesAnUnknownItem()
	{
		string number = NoOrder("createnothing", "CN1", "CNX");
		Assert.Equal("S", fx.Scalar<string>("SELECT 有无订单 FROM 仓储库存_业务主表 WHERE 业务编号 = '8101' AND 单据编号 = @n", ("@n", number)));
		Assert.Equal(3.0, Line("8101", number, "CNX-2"));
		// the saved issue stays open until 领料确认(无订单) takes it off the stock
		var f = Range(Main(Issues, "inventory/Production/affirmnothing.aspx"), number, number);
		f["txtDepartmentStart"] = "UN";
		f["txtDepartmentEnd"] = "UN";
		Assert.Contains("操作成功！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		Assert.Equal((8.0, 7.0), (Stock("CNX-1", "CN1"), Stock("CNX-2", "CN1")));

		// a quantity taken earlier and changed to text at 保存 stops the save
		var home = Jobs.OpenEntry(fx.Login(), Issues, "inventory/Production/createnothing.aspx");
		var top = home.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		var head = home.Get("createnothing_main_topAdd.aspx");
		string second = head.Form()["txtNumber"];
		var down = home.Get("createnothing_main_downAdd.aspx").Form();
		foreach (var (col, value) in new[] { ("1", "CNX-1"), ("7", "2") })
		{
			down["Name0Row" + col] = value;
			down["HiddenCommonLocation"] = "Name0Row" + col;
			down = down.Submit().Form();
		}
		// Quantity taken earlier as 2 is changed to the text "二" just before 保存.
		down["Name0Row7"] = "二";
		top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		f = head.Form();
		f["txtManufacturer"] = "UN";
		Assert.Empty(f.Submit().Alerts);
		Assert.Contains("第1行领料数量类型出错，请重新输入！", down.Submit().Alerts);
		// The lines refusal leaves no header row for the second number.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务主表 WHERE 业务编号 = '8101' AND 单据编号 = @n", ("@n", second)));
	}

	[Fact]
	public void UntreadNothing_ReturnsTwoItems_AndRefusesAnUnknownItem()
	{
		string number = NoOrder("untreadnothing", "UN1", "UNX");
		Assert.Equal("UN", fx.Scalar<string>("SELECT 业务单位 FROM 仓储库存_业务主表 WHERE 业务编号 = '8102' AND 单据编号 = @n", ("@n", number)));
		Assert.Equal(3.0, Line("8102", number, "UNX-2"));
	}

	/// <summary>An approved order <paramref name="order"/> line 1 of department MD with issue limits of 5 for the items
	/// <paramref name="prefix"/>-1 and -2 from <paramref name="depot"/> (stock 10 each, without batch control: batch
	/// "**********", as the order pages store it).</summary>
	void OrderLimits(string order, string depot, string prefix, string limitBatch = NoBatch)
	{
		Seed(depot, "1", (prefix + "-1", 10), (prefix + "-2", 10));
		fx.Execute("UPDATE 仓储库存_物料数量 SET 批次编号 = @b WHERE 仓库编号 = @d", ("@b", NoBatch), ("@d", depot));
		foreach (var i in new[] { prefix + "-1", prefix + "-2" })
		{
			fx.Execute("DELETE FROM 物料档案_基本档案 WHERE 物料编号 = @i", ("@i", i));
			fx.Execute("INSERT INTO 物料档案_基本档案 (自动编号, 物料编号, 物料名称, 库存, 购制, 缺省仓库) VALUES (NEWID(), @i, '订单件', 'S', 'P', @d)", ("@i", i), ("@d", depot));
			fx.Execute("DELETE FROM 物料档案_控制档案 WHERE 物料编号 = @i", ("@i", i));
			fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 批次管理, 辅助量控制, 使用状态) VALUES (@i, 0, 0, 1)", ("@i", i));
		}
		fx.Execute("DELETE FROM 生产控制_已审订单 WHERE 生产订单号 = @o", ("@o", order));
		fx.Execute("INSERT INTO 生产控制_已审订单 (生产订单号, 行号, 物料编号, 生产数量, 生产部门, 状态, 类型, 销售订单号, 销售订单行号) VALUES (@o, 1, @p, 10, 'MD', 'AP', '0', '', 0)",
			("@o", order), ("@p", prefix + "-P"));
		fx.Execute("DELETE FROM 生产控制_限额领料 WHERE 生产订单号 = @o", ("@o", order));
		fx.Execute("DELETE FROM 生产控制_批次编号 WHERE 生产订单号 = @o", ("@o", order));
		// Lines of earlier runs that name this order are removed so they count toward no issued
		// quantity.
		fx.Execute("DELETE FROM 仓储库存_业务子表 WHERE 采购订单号 = @o", ("@o", order));
		foreach (var i in new[] { prefix + "-1", prefix + "-2" })
			fx.Execute("INSERT INTO 生产控制_限额领料 (生产订单号, 生产订单行号, 子项编号, 批次编号, 应领数量, 领料仓库, 销售订单号, 销售订单行号) VALUES (@o, 1, @i, @b, 5, @d, '', 0)",
				("@o", order), ("@i", i), ("@d", depot), ("@b", limitBatch));
	}

	/// <summary>增加 on 领料单(有订单) or 退料单(有订单) (entry <paramref name="doc"/>): an unknown order is refused, then the
	/// order's two items (2 and 3) from the warehouse, 保存 through the header. Returns the number.</summary>
	string WithOrder(string doc, string order, string depot, string prefix)
	{
		var home = Jobs.OpenEntry(fx.Login(), Issues, "inventory/Production/" + doc + ".aspx");
		var top = home.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		// With an order the add button goes straight to the lines page.
		Assert.True(top.HasScript(doc + "_main_downAdd.aspx"), string.Join("\n", top.Scripts));
		var head = home.Get(doc + "_main_topAdd.aspx");
		string number = head.Form()["txtNumber"];
		var down = home.Get(doc + "_main_downAdd.aspx").Form();
		// A number with an X appended names no order.
		down["Name0Row1"] = order + "X";
		down["Name0Row2"] = "1";
		down["HiddenCommonLocation"] = "Name0Row1";
		var r = down.Submit();
		Assert.Contains("第 1 行此生产单号不存在，请重新输入！", r.Alerts);
		down = r.Form();
		for (int i = 0; i < 2; i++)
		{
			if (i > 0)
			{
				top = top.Form().Toolbar("ToolbarAdd", "btnAddAddRow");
				down = down.Submit().Form();
			}
			// Order, item and warehouse cells are each submitted on their own with
			// HiddenCommonLocation pointing at them; order and line are typed again each time so
			// every lookup has them.
			foreach (var (col, value) in new[] { ("1", order), ("3", prefix + "-" + (i + 1)), ("5", depot) })
			{
				down["Name" + i + "Row1"] = order;
				down["Name" + i + "Row2"] = "1";
				down["Name" + i + "Row" + col] = value;
				down["HiddenCommonLocation"] = "Name" + i + "Row" + col;
				r = down.Submit();
				Assert.Empty(r.Alerts);
				down = r.Form();
			}
			// Quantities 2 and 3 in column 9.
			down["Name" + i + "Row9"] = (i + 2).ToString();
		}
		top = top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		var h = head.Form();
		h["txtManufacturer"] = "MD";
		var saved = h.Submit();
		Assert.Empty(saved.Alerts);
		r = down.Submit();
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript(doc + "_main_topShow.aspx?strNumber=" + number), string.Join("\n", r.Scripts));
		Assert.Contains(prefix + "-2", home.Get(doc + "_main_downShow.aspx?strNumber=" + number).Html);
		Assert.Contains(number, home.Get(doc + "_main_topShow.aspx?strNumber=" + number).Html);
		Assert.Contains(number, Jobs.OpenEntry(fx.Login(), Issues, "inventory/Production/" + doc + ".aspx").Frame("frame_left").Text);
		return number;
	}

	/// <summary>
	/// Sums over all batch rows of the order and item; COALESCE gives 0 when there are none.
	/// </summary>
	double Issued(string order, string item) =>
		fx.Scalar<double>("SELECT COALESCE(SUM(已领数量), 0) FROM 生产控制_批次编号 WHERE 生产订单号 = @o AND 物料编号 = @i", ("@o", order), ("@i", item));

	[Fact]
	public void CreateHave_IssuesTwoLimitsOfAnOrder_ThenTheyAreConfirmed()
	{
		OrderLimits("CHX-MO", "CH1", "CHX");
		string number = WithOrder("createhave", "CHX-MO", "CH1", "CHX");
		// Saving alone, before any confirmation, records 2 and 3 as issued.
		Assert.Equal((2.0, 3.0), (Issued("CHX-MO", "CHX-1"), Issued("CHX-MO", "CHX-2")));

		// 修改: the second line to 4 through the written header page and the first commit's lines page.
		var home = Jobs.OpenEntry(fx.Login(), Issues, "inventory/Production/createhave.aspx");
		var top = home.Get("createhave_top.aspx?SelectionNumber=" + number).Form().Toolbar("Toolbar1", "btnEdit");
		Assert.True(top.HasScript("createhave_main_topEdit.aspx?strNumber=" + number), string.Join("\n", top.Scripts));
		var head = home.Get("createhave_main_topEdit.aspx?strNumber=" + number).Form();
		var down = home.Get("createhave_main_downEdit.aspx?strNumber=" + number).Form();
		down["Name1Row9"] = "4";
		top.Form().Toolbar("ToolbarEdit", "btnEditSave");
		Assert.Empty(head.Submit().Alerts);
		Assert.Empty(down.Submit().Alerts);
		// Editing the second line to 4 replaces its 3 instead of adding to it.
		Assert.Equal((2.0, 4.0), (Issued("CHX-MO", "CHX-1"), Issued("CHX-MO", "CHX-2")));
		var f = Range(Main(Issues, "inventory/Production/affirmhave.aspx"), number, number);
		Assert.Contains("操作成功！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		Assert.Equal("CL", Status("8101", number));
		// Confirming takes 4 of CHX-2 from its 10.
		Assert.Equal(6.0, Stock("CHX-2", "CH1"));

		// a 删除 of the slip that arrives once it is confirmed leaves its lines and the issued quantities alone
		var stale = home.Get("createhave_top.aspx?SelectionNumber=" + number);
		Assert.Equal(200, stale.Browser.Post(new Uri(stale.Url, "createhave_top.aspx?Event=Delete"), stale.Form().Fields).Status);
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务子表 WHERE 业务编号 = '8101' AND 单据编号 = @n", ("@n", number)));
		Assert.Equal((2.0, 4.0), (Issued("CHX-MO", "CHX-1"), Issued("CHX-MO", "CHX-2")));
	}

	[Fact]
	public void EditHeads_OpenWithAPickedDayLeftOver_AndTakeTheDayTheirCalendarPicks()
	{
		var b = fx.Login();
		foreach (var doc in new[] { "createhave", "createhaveuntread", "createnothing", "untreadnothing" })
		{
			// a day picked in a calendar whose page did not take it stays in the session
			var cal = b.Get("BaseInfo/CorporationInfo/calendardate_dialog.aspx").Frame("frame_dialog");
			// The Calendar postback argument is the day count from 2000-01-01, here for
			// 2032-04-03; this day is left in the session.
			Assert.True(Jobs.Returned(cal.Form().PostBack("Calendar1", (new DateTime(2032, 4, 3) - new DateTime(2000, 1, 1)).Days.ToString())));
			var page = b.Get("inventory/Production/" + doc + "_main_topEdit.aspx");
			Assert.Equal(200, page.Status);
			var f = page.Form();
			// HiddenCommon "初期日期" asks the header to open the calendar dialog.
			f["HiddenCommon"] = "初期日期";
			page = f.Submit();
			Assert.True(page.HasScript("calendardate_dialog.aspx"), doc + "\n" + page.Text);
			cal = page.Get("../../BaseInfo/CorporationInfo/calendardate_dialog.aspx").Frame("frame_dialog");
			Assert.True(Jobs.Returned(cal.Form().PostBack("Calendar1", (new DateTime(2032, 5, 6) - new DateTime(2000, 1, 1)).Days.ToString())));
			// The day picked through the page's own calendar reaches txtDate.
			Assert.Contains("2032", page.Form().Submit().Form()["txtDate"]);
		}
	}

	/// <summary>保存 on 退料单(有订单) 增加 when the shown number was taken meanwhile and the prefix's range ends on the
	/// next number: the prefix and the number are emptied and the save stops.</summary>
	[Fact]
	public void CreateHaveUntread_AddSave_OnATakenNumberWhenThePrefixRunsOut_Stops()
	{
		// WHERE clause of the numbering row, reused for both UPDATEs through the Substring from
		// "WHERE".
		const string Counter = "FROM 系统数据_单据编号 WHERE 组别 = '8102' AND 级数 = '2' AND 前缀 = '8102'";
		object current = fx.Scalar<object>("SELECT 当前编号 " + Counter), end = fx.Scalar<object>("SELECT 结束编号 " + Counter);
		var home = Jobs.OpenEntry(fx.Login(), Issues, "inventory/Production/createhaveuntread.aspx");
		var top = home.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		var head = home.Get("createhaveuntread_main_topAdd.aspx");
		string number = head.Form()["txtNumber"];
		try
		{
			// A header with the shown number marks it as taken.
			Doc("8102", number, "R", "", "HU1", null);
			// End number one past the current one, so the next number is the last one the prefix
			// allows.
			fx.Execute("UPDATE 系统数据_单据编号 SET 结束编号 = 当前编号 + 1 " + Counter.Substring(Counter.IndexOf("WHERE")));
			top.Form().Toolbar("ToolbarAdd", "btnAddSave");
			var r = head.Form().Submit();
			Assert.Contains("此前缀不存在或者被禁用，请重新输入！", r.Alerts);
			// The save must stop at the header and not hand on to the lines page.
			Assert.False(r.HasScript("createhaveuntread_main_downAdd"), string.Join("\n", r.Scripts));
		}
		finally
		{
			// Puts back the read values, writing NULL where the end number read back as null, and
			// removes the header written for the taken number.
			fx.Execute("UPDATE 系统数据_单据编号 SET 当前编号 = @c, 结束编号 = @e " + Counter.Substring(Counter.IndexOf("WHERE")), ("@c", current), ("@e", end ?? DBNull.Value));
			fx.Execute("DELETE FROM 仓储库存_业务主表 WHERE 业务编号 = '8102' AND 单据编号 = @n", ("@n", number));
		}
	}

	/// <summary>增加 offers no prefix of the document's group that is disabled (the first one was offered all the same).</summary>
	[Theory]
	[InlineData("createhave", "8101")]
	[InlineData("createnothing", "8101")]
	[InlineData("createformal", "8101")]
	[InlineData("recoilhave", "8101")]
	[InlineData("createhaveuntread", "8102")]
	[InlineData("untreadnothing", "8102")]
	public void AddHeads_OfferNoDisabledPrefix(string doc, string group)
	{
		// Disables every level-2 prefix of the group; the header must then offer an empty prefix,
		// and finally every such prefix is set back to 'N'.
		fx.Execute("UPDATE 系统数据_单据编号 SET 禁用 = 'Y' WHERE 组别 = @g AND 级数 = '2'", ("@g", group));
		try { Assert.Equal("", fx.Login().Get("inventory/Production/" + doc + "_main_topAdd.aspx").Form()["txtPrefix"]); }
		finally { fx.Execute("UPDATE 系统数据_单据编号 SET 禁用 = 'N' WHERE 组别 = @g AND 级数 = '2'", ("@g", group)); }
	}

	/// <summary>An order line whose department has a quote reaches the header's department box as it is (it ended
	/// the script's string), in 领料单(有订单) and 退料单(有订单).</summary>
	[Theory]
	[InlineData("createhave")]
	[InlineData("createhaveuntread")]
	public void WithOrder_HandsADepartmentWithAQuoteToTheHeader(string doc)
	{
		OrderLimits("QDX-MO", "QD1", "QDX");
		// The doubled quote makes the stored department O'Hara.
		fx.Execute("UPDATE 生产控制_已审订单 SET 生产部门 = 'O''Hara' WHERE 生产订单号 = 'QDX-MO'");
		var home = Jobs.OpenEntry(fx.Login(), Issues, "inventory/Production/" + doc + ".aspx");
		home.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		var down = home.Get(doc + "_main_downAdd.aspx").Form();
		down["Name0Row1"] = "QDX-MO";
		down["Name0Row2"] = "1";
		down["HiddenCommonLocation"] = "Name0Row1";
		var r = down.Submit();
		// The script must carry the quote escaped as \' inside the single-quoted value.
		Assert.True(r.HasScript("txtManufacturer.value='O\\'Hara'"), string.Join("\n", r.Scripts));
	}

	[Fact]
	public void CreateHaveUntread_ReturnsTwoItemsOfAnOrder_ThenTheyAreConfirmed()
	{
		OrderLimits("HRX-MO", "HR1", "HRX");
		foreach (var i in new[] { "HRX-1", "HRX-2" })
			fx.Execute("INSERT INTO 生产控制_批次编号 (生产订单号, 生产订单行号, 物料编号, 批次编号, 预入仓库, 批次编号1, 预入仓库1, 销售订单号, 销售订单行号, 已领数量) VALUES ('HRX-MO', 1, @i, @b, 'HR1', @b, 'HR1', '', 0, 5)", ("@i", i), ("@b", NoBatch));
		string number = WithOrder("createhaveuntread", "HRX-MO", "HR1", "HRX");
		Assert.Equal("R", fx.Scalar<string>("SELECT 有无订单 FROM 仓储库存_业务主表 WHERE 业务编号 = '8102' AND 单据编号 = @n", ("@n", number)));
		// The return of 3 for HRX-2 lowers its 5 issued to 2.
		Assert.Equal(2.0, Issued("HRX-MO", "HRX-2"));
		var f = Range(Main(Issues, "inventory/Production/affirmuntread.aspx").Click("Button1").Form(), number, number);
		Assert.Contains("操作成功！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		Assert.Equal("CL", Status("8102", number));
		// 10 + 3 back in stock.
		Assert.Equal(13.0, Stock("HRX-2", "HR1"));
	}

	/// <summary>
	/// 已领数量 of one item's limit.
	/// </summary>
	double Limit(string order, string item) =>
		fx.Scalar<double>("SELECT 已领数量 FROM 生产控制_限额领料 WHERE 生产订单号 = @o AND 子项编号 = @i", ("@o", order), ("@i", item));

	/// <summary>Limits as 生产订单下达 writes them (lot ''): 领料单(有订单) and 退料单(有订单) take them for their
	/// lines of lot **********, and their confirmations raise and lower the limits' 已领数量.</summary>
	[Fact]
	public void CreateHave_AndItsReturn_OnLimitsWithoutLot_RaiseAndLowerTheIssuedQuantity()
	{
		OrderLimits("LLX-MO", "LL1", "LLX", "");
		string issue = WithOrder("createhave", "LLX-MO", "LL1", "LLX");
		// The confirmation raises the limits of lot "" by the 2 and 3 of the NoBatch lines.
		Assert.Contains("操作成功！", Range(Main(Issues, "inventory/Production/affirmhave.aspx"), issue, issue).Toolbar("Toolbar1", "btnOK").Alerts);
		Assert.Equal((2.0, 3.0), (Limit("LLX-MO", "LLX-1"), Limit("LLX-MO", "LLX-2")));
		string back = WithOrder("createhaveuntread", "LLX-MO", "LL1", "LLX");
		var f = Range(Main(Issues, "inventory/Production/affirmuntread.aspx").Click("Button1").Form(), back, back);
		Assert.Contains("操作成功！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		// Returning 3 brings LLX-2 back to 0, and the stock from 7 back to 10.
		Assert.Equal(0.0, Limit("LLX-MO", "LLX-2"));
		Assert.Equal(10.0, Stock("LLX-2", "LL1"));
	}

	/// <summary>An operation slip (工序领料 8101 / 工序退料 8102) of one line against operation OPX10 of order OPX-MO,
	/// as rolemateriel_main_T and roleuntread_main_T save it (有订单 R, the operation in 工序名称).</summary>
	void OperationSlip(string code, string no, double qty)
	{
		// Header only; the one line names the operation in 工序名称.
		Doc(code, no, "R", "", "OP1", "N");
		fx.Execute("INSERT INTO 仓储库存_业务子表 (业务编号, 单据编号, 行号, 物料编号, 库存单位, 调入仓库, 批次编号, 数量, 采购订单号, 采购订单行号, 工序名称) " +
			"VALUES (@c, @n, 1, 'OPX-1', '个', 'OP1', '', @q, 'OPX-MO', 1, 'OPX10')", ("@c", code), ("@n", no), ("@q", qty));
	}

	[Fact]
	public void OperationIssue_ShowsAsIssuedInTheMaterialQuery_AndOperationReturnsTakeItBack()
	{
		Seed("OP1", "1", ("OPX-1", 10));
		fx.Execute("DELETE FROM 物料档案_基本档案 WHERE 物料编号 = 'OPX-1'");
		fx.Execute("INSERT INTO 物料档案_基本档案 (自动编号, 物料编号, 物料名称, 库存) VALUES (NEWID(), 'OPX-1', '工序料', 'S')");
		fx.Execute("DELETE FROM 生产控制_任务用料 WHERE 生产订单号 = 'OPX-MO'");
		// One material of 8 for operation OPX10, none issued yet (数量2 0).
		fx.Execute("INSERT INTO 生产控制_任务用料 (生产订单号, 生产订单行号, 工序名称, 工序号, 子项编号, 父项编号, 数量1, 数量2, 仓库编号) VALUES ('OPX-MO', 1, 'OPX10', 10, 'OPX-1', 'OPX-P', 8, 0, 'OP1')");
		// 数量2 holds what the operation has issued.
		double Issued() => fx.Scalar<double>("SELECT 数量2 FROM 生产控制_任务用料 WHERE 生产订单号 = 'OPX-MO'");

		OperationSlip("8101", "OPX000001", 5);
		Assert.Contains("操作成功！", Range(Main(Issues, "inventory/Production/affirmhave.aspx"), "OPX000001", "OPX000001").Toolbar("Toolbar1", "btnOK").Alerts);
		// 工序用料查询 of the order line and operation: 已领 5
		var frames = Jobs.OpenEntry(fx.Login(), "工序查询", "Production/Query/rolemateriel.aspx");
		var m = frames.Frame("frame_m").Form("rolemateriel_m");
		m["TextBox1"] = "OPX-MO"; m["TextBox2"] = "1"; m["TextBox6"] = "OPX10";
		frames.Frame("frame_t").Form("rolemateriel_t").Toolbar("Toolbar1", "btnQuery");
		// The query posts a script that opens the result frame; the regex takes that URL with its
		// strNum argument.
		var url = System.Text.RegularExpressions.Regex.Match(string.Join("\n", m.Submit().Scripts), "rolemateriel_b\\.aspx\\?strNum=[^']*");
		var rows = frames.Get(url.Value).Table("DataGridPro1_theDataGrid");
		// Column found by its header, so the check does not depend on column order.
		int col = Array.IndexOf(rows[0], "已领量");
		Assert.Contains(rows, x => x.Contains("OPX-1") && x[col].StartsWith("5"));

		// 工序退料 of 2, then of 3, confirmed in 退料确认 (有订单)
		foreach (var (no, qty, left) in new[] { ("OPX000002", 2.0, 3.0), ("OPX000003", 3.0, 0.0) })
		{
			OperationSlip("8102", no, qty);
			Assert.Contains("操作成功！", Range(Main(Issues, "inventory/Production/affirmuntread.aspx").Click("Button1").Form(), no, no).Toolbar("Toolbar1", "btnOK").Alerts);
			Assert.Equal(left, Issued());
		}
		// 10 − 5 + 2 + 3 = 10.
		Assert.Equal(10.0, Stock("OPX-1", "OP1"));
	}

	[Fact]
	public void CreateFormal_IssuesTwoItemsForARequest_AndRefusesAnUnknownRequest()
	{
		Seed("CF1", "1", ("CFX-1", 10), ("CFX-2", 10));
		foreach (var i in new[] { "CFX-1", "CFX-2" })
		{
			fx.Execute("DELETE FROM 物料档案_基本档案 WHERE 物料编号 = @i", ("@i", i));
			fx.Execute("INSERT INTO 物料档案_基本档案 (自动编号, 物料编号, 物料名称, 库存, 购制, 缺省仓库) VALUES (NEWID(), @i, '申请件', 'S', 'P', 'CF1')", ("@i", i));
			fx.Execute("DELETE FROM 物料档案_控制档案 WHERE 物料编号 = @i", ("@i", i));
			fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 批次管理, 辅助量控制, 使用状态) VALUES (@i, 0, 0, 1)", ("@i", i));
		}
		fx.Execute("DELETE FROM 仓储库存_申请主表 WHERE 申请单号 = 'CFX-A1'");
		// Open request CFX-A1 of department 01; CFX-A9 is never written.
		fx.Execute("INSERT INTO 仓储库存_申请主表 (申请单号, 状态, 部门编号, 申请日期) VALUES ('CFX-A1', 'OP', '01', @t)", ("@t", Today));
		var home = Jobs.OpenEntry(fx.Login(), Issues, "inventory/Production/createformal.aspx");
		var top = home.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(top.HasScript("createformal_main_downAdd.aspx"), string.Join("\n", top.Scripts));
		var head = home.Get("createformal_main_topAdd.aspx").Form();
		string number = head["txtNumber"];
		head["txtapplication"] = "CFX-A9";
		var r = head.Submit();
		Assert.Contains("此申请单号不存在或已改库存，请重新输入！", r.Alerts);
		head = r.Form();
		head["txtapplication"] = "CFX-A1";
		r = head.Submit();
		// A valid request makes the header open the lines page for that request.
		Assert.True(r.HasScript("createformal_main_downAdd.aspx?strNumber=CFX-A1"), string.Join("\n", r.Scripts));
		head = r.Form();
		var down = home.Get("createformal_main_downAdd.aspx?strNumber=CFX-A1").Form();
		for (int i = 0; i < 2; i++)
		{
			down["Name" + i + "Row1"] = "CFX-" + (i + 1);
			down["HiddenCommonLocation"] = "Name" + i + "Row1";
			r = down.Submit();
			Assert.Empty(r.Alerts);
			down = r.Form();
			Assert.Equal("CF1", down["Name" + i + "Row5"]);
			down["Name" + i + "Row7"] = (i + 2).ToString();
		}
		// This page's save button is btnSave, not btnAddSave.
		top.Form().Toolbar("ToolbarAdd", "btnSave");
		Assert.Empty(head.Submit().Alerts);
		r = down.Submit();
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript("createformal_main_topShow.aspx?strNumber=" + number), string.Join("\n", r.Scripts));
		Assert.Contains("CFX-2", home.Get("createformal_main_downShow.aspx?strNumber=" + number).Html);
		Assert.Contains("CFX-A1", home.Get("createformal_main_topShow.aspx?strNumber=" + number).Html);
		Assert.Contains(number, Jobs.OpenEntry(fx.Login(), Issues, "inventory/Production/createformal.aspx").Frame("frame_left").Text);
		// The department comes from the request, and the request number is kept in 采购订单号.
		Assert.Equal(("01", "CFX-A1"), (fx.Scalar<string>("SELECT 业务单位 FROM 仓储库存_业务主表 WHERE 业务编号 = '8101' AND 单据编号 = @n", ("@n", number)),
			fx.Scalar<string>("SELECT 采购订单号 FROM 仓储库存_业务主表 WHERE 业务编号 = '8101' AND 单据编号 = @n", ("@n", number))));
		Assert.Equal(3.0, Line("8101", number, "CFX-2"));
	}

	[Fact]
	public void RecoilHave_IssuesTheChosenLimitsOfAnOrderLine_ThenTheyAreConfirmed()
	{
		OrderLimits("RHX-MO", "RH1", "RHX");
		var home = Jobs.OpenEntry(fx.Login(), Issues, "inventory/Production/recoilhave.aspx");
		var top = home.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(top.HasScript("recoilhave_main_downAdd.aspx"), string.Join("\n", top.Scripts));
		var head = home.Get("recoilhave_main_topAdd.aspx").Form();
		string number = head["txtNumber"];
		head["txtProduce"] = "RHX-MOX";
		head["txtProduceRow"] = "1";
		// HiddenCommon "生产订单号改变" asks the header to look up the typed order and line.
		head["HiddenCommon"] = "生产订单号改变";
		var r = head.Submit();
		Assert.Contains("无此生产订单号，请重新输入！", r.Alerts);
		head = r.Form();
		// the same line typed again is looked up again at 保存
		head["txtProduceRow"] = "1";
		head["HiddenCommon"] = "";
		home.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd").Form().Toolbar("ToolbarAdd", "btnAddSave");
		r = head.Submit();
		Assert.Contains("无此生产订单号，请重新输入！", r.Alerts);
		home.Frame("frame_top");
		head = r.Form();
		head["txtProduce"] = "RHX-MO";
		head["txtProduceRow"] = "1";
		head["HiddenCommon"] = "生产订单号改变";
		r = head.Submit();
		// A valid order makes the header open the lines page for that order line and fill
		// department MD.
		Assert.True(r.HasScript("recoilhave_main_downAdd.aspx?strNumber=RHX-MO&strRow=1"), string.Join("\n", r.Scripts));
		head = r.Form();
		Assert.Equal("MD", head["txtManufacturer"]);
		var down = home.Get("recoilhave_main_downAdd.aspx?strNumber=RHX-MO&strRow=1").Form();
		// Each limit offers its 5 to be issued.
		Assert.Equal(("5", "5"), (down["Name0Row9"], down["Name1Row9"]));
		// "on" checks both rows in column 7; column 9 takes the quantities 2 and 3.
		down["Name0Row7"] = "on";
		down["Name0Row9"] = "2";
		down["Name1Row7"] = "on";
		down["Name1Row9"] = "3";
		home.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd").Form().Toolbar("ToolbarAdd", "btnAddSave");
		var saved = head.Submit();
		Assert.Empty(saved.Alerts);
		r = down.Submit();
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript("recoilhave_main_topShow.aspx?strNumber=" + number), string.Join("\n", r.Scripts));
		Assert.Contains("RHX-MO", home.Get("recoilhave_main_topShow.aspx?strNumber=" + number).Html);
		Assert.Contains("RHX-2", home.Get("recoilhave_main_downShow.aspx?strNumber=" + number).Html);
		Assert.Equal((2.0, 3.0), (Issued("RHX-MO", "RHX-1"), Issued("RHX-MO", "RHX-2")));

		var f = Range(Main(Issues, "inventory/Production/affirmhave.aspx"), number, number);
		Assert.Contains("操作成功！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		Assert.Equal("CL", Status("8101", number));
		// 10 − 3 for RCX-2.
		Assert.Equal(7.0, Stock("RHX-2", "RH1"));
	}

	/// <summary>A site warehouse RC3 with components RCX-1 (backflushed) and RCX-2 drawn by order RCX-MO (10 of the
	/// product; 20 and 10 allowed), a completion of 4 (backflushed), an issue of 12 RCX-1 from the site warehouse and
	/// a count of 5 at the month's end.</summary>
	void SeedSite(int year, int month)
	{
		// Warehouse kind 3 with 30 of each component; the limits allow 20 of RCX-1 (backflushed,
		// Y) and 10 of RCX-2 (N) for 10 of the product.
		Seed("RC3", "3", ("RCX-1", 30), ("RCX-2", 30));
		fx.Execute("DELETE FROM 生产控制_已审订单 WHERE 生产订单号 = 'RCX-MO'");
		fx.Execute("INSERT INTO 生产控制_已审订单 (生产订单号, 行号, 物料编号, 生产数量, 状态) VALUES ('RCX-MO', 1, 'RCX-P', 10, 'AP')");
		fx.Execute("DELETE FROM 生产控制_限额领料 WHERE 生产订单号 = 'RCX-MO'");
		fx.Execute("INSERT INTO 生产控制_限额领料 (生产订单号, 生产订单行号, 子项编号, 应领数量, 领料仓库, 反冲件) VALUES ('RCX-MO', 1, 'RCX-1', 20, 'RC3', 'Y'), ('RCX-MO', 1, 'RCX-2', 10, 'RC3', 'N')");
		// The month's counts and adjustment documents of RC3, and the INV period of the month, are
		// removed so the run starts from none.
		fx.Execute("DELETE FROM 仓储库存_开工数量 WHERE 仓库编号 = 'RC3'");
		fx.Execute("DELETE FROM 仓储库存_业务子表 WHERE 业务编号 = 'ADJI' AND 单据编号 LIKE 'CYRC3%'");
		fx.Execute("DELETE FROM 仓储库存_业务主表 WHERE 业务编号 = 'ADJI' AND 单据编号 LIKE 'CYRC3%'");
		fx.Execute("DELETE FROM 仓储库存_业务子表 WHERE 采购订单号 = 'RCX-MO'");
		fx.Execute("DELETE FROM 系统数据_系统期间 WHERE 系统编号 = 'INV' AND 年度 = @y AND 月份 = @m", ("@y", year), ("@m", month));
		// The RCX number links this completion of 4 to RCX-MO; the open issue takes 12 of RCX-1
		// from RC3.
		Doc("7101", "RCX000001", "R", "", "RC1", "B", ("RCX-P", 4));
		Doc("8101", "RCX000002", "S", "", "RC3", null, ("RCX-1", 12));
	}

	Form Period(string entry, string frame = "main")
	{
		// Opens the recoil entry's main form and sets warehouse RC3.
		var f = Main(Recoil, "inventory/recoil/" + entry);
		f["txtDepot"] = "RC3";
		return f;
	}

	/// <summary>
	/// Reads one column of the current month's row for RC3.
	/// </summary>
	double Wip(string item, string column) =>
		fx.Scalar<double>("SELECT " + column + " FROM 仓储库存_开工数量 WHERE 仓库编号 = 'RC3' AND 物料编号 = @i AND 年 = @y AND 月 = @m",
			("@i", item), ("@y", DateTime.Today.Year), ("@m", DateTime.Today.Month));

	[Fact]
	public void BackflushMonth_TheoryRecoilCountAndFactLeadToAnAdjustment()
	{
		SeedSite(DateTime.Today.Year, DateTime.Today.Month);
		// RC1 is an ordinary warehouse with no items, used to check that the theory step refuses
		// it.
		Seed("RC1", "1");
		var f = Period("counttheory.aspx");
		f["txtDepot"] = "RC1";
		Assert.Contains("此仓库非委外仓或现场仓", f.Toolbar("Toolbar1", "btnOK").Alerts);
		f["txtDepot"] = "RC3";
		Assert.Contains("处理成功！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		// Per product 20/10 = 2 and 10/10 = 1; for the 4 completed that makes 8 and 4.
		Assert.Equal((8.0, 4.0), (Wip("RCX-1", "理论耗用"), Wip("RCX-2", "理论耗用")));

		Assert.Contains("处理成功！", Period("countrecoil.aspx").Toolbar("Toolbar1", "btnOK").Alerts);
		// Only the backflushed RCX-1 gets its 8; RCX-2 gets 0.
		Assert.Equal((8.0, 0.0), (Wip("RCX-1", "倒冲数量"), Wip("RCX-2", "倒冲数量")));

		// 倒冲检查: the month's rows of the warehouse, 修改 and 保存 a count of 5 for RCX-1.
		var j = Jobs.Open(fx.Login(), Recoil, "inventory/recoil/checkrecoil.aspx");
		var top = j.Top.Form();
		top["txtDepot"] = "";
		var edit = top.Toolbar("Toolbar1", "btnEdit");
		Assert.True(edit.HasScript("frame_main"), string.Join("\n", edit.Scripts));
		// The edit button answers with a script that fills strWhere; the value is taken from it
		// and HTML-decoded before it is posted to the main frame.
		var where = System.Text.RegularExpressions.Regex.Match(string.Join("\n", edit.Scripts), "strWhere.value=\"([^\"]*)\"").Groups[1].Value;
		var main = j.Main.Form();
		main["strWhere"] = System.Net.WebUtility.HtmlDecode(where);
		var grid = main.Submit();
		int row = Jobs.RowIndex(grid, "物料编号", "RCX-1");
		edit.Form().Toolbar("ToolbarEdit", "btnOK");
		var g = grid.Form();
		// The count cell of the RCX-1 row is named "Name" plus the row index.
		g["Name" + row] = "5";
		Assert.Empty(g.Submit().Alerts);
		Assert.Equal(5.0, Wip("RCX-1", "结束数量"));

		Assert.Contains("处理成功！", Period("countfact.aspx").Toolbar("Toolbar1", "btnOK").Alerts);
		// 7 is the 12 issued less the 5 counted.
		Assert.Equal(7.0, Wip("RCX-1", "实际耗用"));

		var a = Period("adjustdifference.aspx");
		Assert.Contains("处理成功！", a.Toolbar("Toolbar1", "btnOK").Alerts);
		// 30 plus the 1 by which the 8 backflushed exceeds the 7 consumed; a second run must leave
		// it at 31.
		Assert.Equal(31.0, Stock("RCX-1", "RC3"));
		Assert.Contains("处理成功！", a.Toolbar("Toolbar1", "btnOK").Alerts);
		Assert.Equal(31.0, Stock("RCX-1", "RC3"));
	}

	[Fact]
	public void PrintRecoil_HandsTheWarehouseRangeAndMonthToTheReport()
	{
		var f = Main(Recoil, "inventory/recoil/printrecoil.aspx");
		f["txtStartDepot"] = "RA";
		f["txtEndDepot"] = "";
		f["txtYear"] = "2031";
		f["txtMonth"] = "4";
		// An empty end warehouse is refused.
		Assert.Contains("结束仓库编号不能空！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		f["txtEndDepot"] = "RZ";
		var preview = f.Toolbar("Toolbar1", "btnOK");
		// Preview goes to the common print page, which carries the report name, the year condition
		// and the warehouse range text.
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = System.Net.WebUtility.HtmlDecode(preview.Frame("main").Html);
		Assert.Contains("printRecoilReport.rpt", shown);
		Assert.Contains("{仓储库存_开工数量.年} = 2031", shown);
		Assert.Contains("[仓库编号： RA --  RZ]", shown);
	}

	/// <summary>A number left in the session by another window's picker while the lines frame of 增加 is open: the
	/// lines' next postback keeps what was typed (the page read it as its own picker's return and failed, 500).</summary>
	[Theory]
	[InlineData("createformal")]
	[InlineData("createhave")]
	[InlineData("untreadnothing")]
	public void Lines_PostBackWithAPickLeftByAnotherWindow(string doc)
	{
		var home = Jobs.OpenEntry(fx.Login(), Issues, "inventory/Production/" + doc + ".aspx");
		Assert.True(home.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd").HasScript(doc + "_main_downAdd.aspx"), doc);
		var down = home.Get(doc + "_main_downAdd.aspx").Form();
		// Another window's employee picker leaves its pick in the session while the lines frame
		// stays open.
		var pick = home.Browser.Get("CommonUtility/ygUtility/employeenumber.aspx");
		var pf = pick.Form();
		// Finds the label naming admin and checks the input its for attribute points to, by that
		// input's name.
		pf.Check(pick.Document.GetElementById(pick.Document.QuerySelectorAll("label").First(l => l.TextContent.Contains("（admin）")).GetAttribute("for")).GetAttribute("name"));
		Assert.True(Jobs.Returned(pf.Click("btnOK")));
		down["Name0Row1"] = "LEFTPICK";
		var r = down.Submit();
		// The lines postback must succeed and keep the typed text.
		Assert.Equal(200, r.Status);
		Assert.Contains("LEFTPICK", r.Html);
	}
}
