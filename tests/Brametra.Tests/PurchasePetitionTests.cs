/*
 * Drives the requisition pages in a scripted browser and checks the saved rows with fx.Scalar.
 * Entry runs in three frames. The top toolbar is posted first, then frame_main1 (header) and
 * frame_main2 (lines) are submitted. A save runs main2's line check, main1's header save and
 * main2's line save, in that order. Leaving a code box is imitated by Blur, and leaving a material
 * box by posting create_main2.aspx?OnBlur=yyy01. SeedItem adds a material only when it is missing.
 */
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// Purchase/Petition (采购管理 / 请购管理): entering a purchase requisition (header in frame_main1, lines in
/// frame_main2, driven by create_top's toolbar through Session["Event"]) and confirming its lines (请购单确认).
/// </summary>
[Collection("brametra")]
public class PurchasePetitionTests
{
	/// <summary>
	/// The shared fixture; the "brametra" collection keeps these tests from running alongside the
	/// order tests.
	/// </summary>
	readonly BrametraFixture fx;
	public PurchasePetitionTests(BrametraFixture fx) { this.fx = fx; }

	const string Group = "请购管理";
	const string Dir = "Purchase/Petition/";

	/// <summary>
	/// Inserts the material into its three tables only when no basic row exists yet, so reruns and
	/// tests sharing PT29-3 do not insert it twice.
	/// </summary>
	void SeedItem(string no)
	{
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", no)) > 0)
			return;
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制) VALUES (@n, '请购件', '', 'S', 'P')", ("@n", no));
		fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 反冲件, 使用状态) VALUES (@n, 'N', 1)", ("@n", no));
		fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 物料单位) VALUES (@n, '件')", ("@n", no));
	}

	/// <summary>
	/// Imitates leaving a box: sets its value, then posts the form's fields to the same page with
	/// check=true as the query, for example haveDepartmentCode=true, and returns the server's
	/// answer.
	/// </summary>
	static Page Blur(Page page, string box, string value, string check)
	{
		var f = page.Form();
		f[box] = value;
		return page.Browser.Post(new Uri(page.Url, page.Url.AbsolutePath + "?" + check + "=true"), f.Fields);
	}

	[Fact]
	public void Enter_list_and_delete_a_requisition_with_two_lines()
	{
		SeedItem("PT29-1");
		SeedItem("PT29-2");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "creat.aspx");
		var top = entry.Frame("frame_top");
		var main1 = entry.Frame("frame_main1");
		var main2 = entry.Frame("frame_main2");

		top.Form().Toolbar("Toolbar1", "btnAdd");
		main1 = main1.Form().Submit();
		main2 = main2.Form().Submit();
		// The number is read from the value attribute, the way the page sent it.
		var no = main1.Document.GetElementById("txtStockNum").GetAttribute("value");
		Assert.StartsWith("6000", no);
		// typing a code and leaving the box: the page checks it (haveXxx=true) and writes "code.name"
		main1 = Blur(main1, "txtStockPerson", "001", "haveStockPerson");
		main1 = Blur(main1, "txtDepartmentCode", "01", "haveDepartmentCode");
		var f1 = main1.Form();
		// A known code is answered with code.name written back into the same box.
		Assert.Equal("01.总经理室", f1["txtDepartmentCode"]);

		// 增加明细 twice: two line rows to fill
		top.Form().Toolbar("Toolbar1", "btnAddChild");
		main2 = main2.Form().Submit();
		top.Form().Toolbar("Toolbar1", "btnAddChild");
		main2 = main2.Form().Submit();
		var f2 = main2.Form();
		f2["yyy01"] = "PT29-1";
		// Only the first row's part box is blurred, so the page fills in that material's details;
		// the answering form is used from then on.
		f2 = f2.Page.Browser.Post(new Uri(main2.Url, "create_main2.aspx?OnBlur=yyy01"), f2.Fields).Form();
		// yyy01/yyy04 are the first row's part and quantity and yyy11/yyy14 the second row's, as
		// the row checks below bear out.
		f2["yyy04"] = "5";
		f2["yyy11"] = "PT29-2";
		f2["yyy14"] = "3";

		// 保存: the lines are checked (main2), the header saved (main1), then the lines (main2)
		Assert.True(top.Form().Toolbar("Toolbar1", "btnSave").HasScript("create_main2.submit()"));
		var checkedLines = f2.Submit();
		// The line check must hand over to main1; on failure the page HTML is the message.
		Assert.True(checkedLines.HasScript("create_main1"), checkedLines.Html);
		// f1 still holds the header as it was filled after the blurs.
		var saved = f1.Submit();
		Assert.True(saved.HasScript("create_main2"), string.Join("\n", saved.Alerts));
		// Posting the checked-lines page again writes the lines.
		checkedLines.Form().Submit();

		// The header keeps the bare codes 001 and 01, not the code.name forms shown in the boxes.
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 采购进货_请购主表 WHERE 请购单号 = @n AND 请购人 = '001' AND 部门编号 = '01'", ("@n", no)));
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 采购进货_请购子表 WHERE 请购单号 = @n", ("@n", no)));
		Assert.Equal(5m, fx.Scalar<decimal>("SELECT 请购数量 FROM 采购进货_请购子表 WHERE 请购单号 = @n AND 物料编号 = 'PT29-1'", ("@n", no)));

		// the list frame (ShowtheAll after the save) shows it; picking it shows it in the header frame;
		// 删除 (confirmed) removes header and lines
		var j = new Job { Entry = entry, Top = top, Main = entry.Frame("frame_left").Form().Submit() };
		Assert.Contains(no, j.Main.Text);
		Jobs.SelectRow(j, "请购单号", no);
		Assert.Contains(no, main1.Form().Submit().Html);
		Jobs.ConfirmDelete(j, "create_top");
		// After the confirmed delete the list no longer shows the number, and no line rows remain.
		Assert.DoesNotContain(no, j.Main.Text);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 采购进货_请购子表 WHERE 请购单号 = @n", ("@n", no)));
		}

	[Fact]
	public void A_requester_typed_without_its_name_keeps_the_department()
	{
		SeedItem("PT29-3");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "creat.aspx");
		var top = entry.Frame("frame_top");
		var main1 = entry.Frame("frame_main1");
		var main2 = entry.Frame("frame_main2");
		top.Form().Toolbar("Toolbar1", "btnAdd");
		main1 = main1.Form().Submit();
		main2 = main2.Form().Submit();
		var no = main1.Document.GetElementById("txtStockNum").GetAttribute("value");
		var f1 = Blur(main1, "txtDepartmentCode", "01", "haveDepartmentCode").Form();
		f1["txtStockPerson"] = "001";	// typed, the box not yet left: no "code.name"
		top.Form().Toolbar("Toolbar1", "btnAddChild");
		main2 = main2.Form().Submit();
		var f2 = main2.Form();
		f2["yyy01"] = "PT29-3";
		f2 = f2.Page.Browser.Post(new Uri(main2.Url, "create_main2.aspx?OnBlur=yyy01"), f2.Fields).Form();
		f2["yyy04"] = "2";
		top.Form().Toolbar("Toolbar1", "btnSave");
		var checkedLines = f2.Submit();
		Assert.True(f1.Submit().HasScript("create_main2"));
		checkedLines.Form().Submit();
		// The department is saved even though the requester was never expanded to code.name.
		Assert.Equal("01", fx.Scalar<string>("SELECT 部门编号 FROM 采购进货_请购主表 WHERE 请购单号 = @n", ("@n", no)).Trim());
	}

	[Fact]
	public void Unknown_department_and_material_are_refused()
	{
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "creat.aspx");
		entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		var main1 = entry.Frame("frame_main1").Form().Submit();
		var main2 = entry.Frame("frame_main2").Form().Submit();

		var r = Blur(main1, "txtDepartmentCode", "ZZ29", "haveDepartmentCode");
		// An unknown department code is refused with an alert on blur.
		Assert.Contains("无此部门的资料, 请先检查！", r.Alerts);

		entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAddChild");
		var f2 = main2.Form().Submit().Form();
		f2["yyy01"] = "NO-SUCH-29";
		r = b.Post(new Uri(main2.Url, "create_main2.aspx?OnBlur=yyy01"), f2.Fields);
		// An unknown material number is refused when its box is left.
		Assert.Contains("您所输入的物料编号不存在或输入有误！", r.Alerts);
	}
	[Fact]
	public void Confirm_requisition_lines_with_a_supplier()
	{
		SeedItem("PT29-3");
		fx.Execute("DELETE FROM 基础信息_供应商档案 WHERE 供应商编号 = 'G29C'");
		fx.Execute("INSERT INTO 基础信息_供应商档案 (供应商编号, 供应商名称) VALUES ('G29C', N'确认供应商')");
		fx.Execute("DELETE FROM 采购进货_请购子表 WHERE 请购单号 LIKE 'QG29C%'");
		// Three NA lines: rows 1 and 2 of QG29C1 lie inside the queried range, and QG29C9 lies
		// outside it.
		foreach (var (no, row) in new[] { ("QG29C1", 1), ("QG29C1", 2), ("QG29C9", 1) })
			fx.Execute("INSERT INTO 采购进货_请购子表 (请购单号, 行号, 物料编号, 请购数量, 状态) VALUES (@n, @r, 'PT29-3', 5, 'NA')", ("@n", no), ("@r", row));
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "confirm.aspx");
		var top = entry.Frame("frame_top");

		// 查询 limits the list to QG29C1..QG29C5
		var dlg = top.Form().Toolbar("Toolbar1", "btnQuery");
		var q = dlg.Get("confirm_query_dialog.aspx").Form();
		q["txtStartNum"] = "QG29C1"; q["txtEndNum"] = "QG29C5";
		Assert.True(Jobs.Returned(q.Click("btnOK")));
		var left = entry.Frame("frame_left").Form().Submit();
		Assert.DoesNotContain("QG29C9", left.Text);

		// the second line of QG29C1: an unknown supplier is refused, G29C confirms it
		var lf = left.Form();
		lf["DataGridPro1_iMouseClickedRowIndex"] = (Jobs.RowIndex(left, "请购单号", "QG29C1") + 1).ToString();
		lf["DataGridPro1_bCtrl"] = "false"; lf["DataGridPro1_bShift"] = "false";
		lf.Submit();
		var main = entry.Frame("frame_main").Form().Submit();
		top.Form().Toolbar("Toolbar1", "btnEdit");
		main = main.Form().Submit();
		var f = main.Form();
		f["txtManufacturerNum"] = "NOPE29";
		top.Form().Toolbar("Toolbar1", "btnSave");
		var r = f.Submit();
		Assert.Contains("您输入的供应商不存在！", r.Alerts);
		f = r.Form(); f["txtManufacturerNum"] = "G29C";
		top.Form().Toolbar("Toolbar1", "btnSave");
		Assert.True(f.Submit().HasScript("confirm_left.aspx"));

		Assert.Equal("OP", fx.Scalar<string>("SELECT 状态 FROM 采购进货_请购子表 WHERE 请购单号 = 'QG29C1' AND 行号 = 2 AND 第一供应商 = 'G29C'"));
		Assert.Equal("NA", fx.Scalar<string>("SELECT 状态 FROM 采购进货_请购子表 WHERE 请购单号 = 'QG29C1' AND 行号 = 1"));
	}

	[Fact]
	public void Splitting_is_no_entry_of_the_requisition_menu()
	{
		// 拆单维护 (order_disconnect_main) is a sub-page that needs its parent's Session["TotalCount"]
		var menu = Jobs.Menu(fx.Login(), Group);
		Assert.Contains("Purchase/Petition/creat.aspx", menu.Html);
		Assert.DoesNotContain("order_disconnect_main", menu.Html);
	}
}
