/*
 * Checks the shop floor queries, the prints and the operation slips of a released production order
 * through a scripted browser, with the seeding and the results done in SQL. SeedItem builds one
 * item made in two operations from two components. SeedReleased writes a reviewed order line of
 * that item and runs the release procedure, which writes the operations, their material and the
 * limited-issue rows that the pages read. Multi-frame pages are driven by doing what their scripts
 * would: click the toolbar, then submit or fetch the frame it names. Pickers are driven by posting
 * db=true, double-clicking a dialog row and posting db=false back.
 */
using System.Data;
using Microsoft.Data.SqlClient;
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// Production/Query (工序查询), Production/MaterielPrint (领料打印查询) and Production/Complete's 退料(生产):
/// the queries and prints of the operations and material requirements of released production orders.
/// Each test makes its own reviewed order and releases it through pr_sfc60200 (the job of
/// Production/Working), which writes the operations, their material and the limited-issue rows.
/// </summary>
[Collection("brametra")]
public class ShopFloorQueryTests
{
	/// <summary>
	/// Shared fixture: it supplies the logins, the SQL helpers and the connection string of the
	/// database the tests write to.
	/// </summary>
	readonly BrametraFixture fx;
	public ShopFloorQueryTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// The made item; its components are CQC-1 (1 per unit, operation 10) and CQC-2 (2 per unit,
	/// operation 20).
	/// </summary>
	const string Item = "CQP-100";

	/// <summary>An item made in two operations (CQ10 下料, CQ20 装配) from two components.</summary>
	void SeedItem()
	{
		// the stock the 平均成本计算 job of inventory keeps per warehouse (the requirement pages join it)
		fx.Execute("DELETE FROM 仓储库存_平均成本 WHERE 仓库编号 = 'CQ1'");
		// Stock of 30 and 8 is reset on every call, before the guard below, so the requirement
		// queries always work from these figures: issuing 2.5 of CQC-1 leaves 27.5, and issuing 5
		// of CQC-2 leaves 3.
		fx.Execute("INSERT INTO 仓储库存_平均成本 (仓库编号, 物料编号, 现有量) VALUES ('CQ1', 'CQC-1', 30)");
		fx.Execute("INSERT INTO 仓储库存_平均成本 (仓库编号, 物料编号, 现有量) VALUES ('CQ1', 'CQC-2', 8)");
		// An existing routing for the item means the rest was seeded earlier, so the items,
		// warehouse, operations and structure are inserted once per database.
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 工艺路线_工艺文件 WHERE 物料编号 = @i", ("@i", Item)) > 0)
			return;
		foreach (var (no, name) in new[] { (Item, "减速机"), ("CQC-1", "机壳"), ("CQC-2", "轴") })
		{
			// Each of the three items gets its base, control, quantity and cost records, all with
			// a planned cost of 5, which the limited-issue variance below uses.
			fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制, 缺省仓库) VALUES (@n, @m, '', 'S', 'M', 'CQ1')", ("@n", no), ("@m", name));
			fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 反冲件, 使用状态) VALUES (@n, 'N', 1)", ("@n", no));
			fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 物料单位) VALUES (@n, '件')", ("@n", no));
			fx.Execute("INSERT INTO 物料档案_成本档案 (物料编号, 平均成本, 计划成本) VALUES (@n, 5, 5)", ("@n", no));
		}
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称) VALUES ('CQ1', '装配仓')");
		fx.Execute("INSERT INTO 工艺路线_工序隶属 (工序编号, 工序名称, 工作中心) VALUES ('CQ10', '机壳下料', 'CQW1')");
		fx.Execute("INSERT INTO 工艺路线_工序隶属 (工序编号, 工序名称, 工作中心) VALUES ('CQ20', '总装', 'CQW2')");
		// The two routing rows get their keys here so that the structure lines below can name them
		// in 相关工序; that link is what ties CQC-1 to operation 10 and CQC-2 to operation 20.
		var cut = Guid.NewGuid();
		var fit = Guid.NewGuid();
		// Operation 10 takes 1 hour per unit and operation 20 takes 2, neither with setup time.
		fx.Execute("INSERT INTO 工艺路线_工艺文件 (自动编号, 物料编号, 工序号, 工序名称, 工作中心编号, 单件工时, 准备工时) VALUES (@g, @i, 10, '机壳下料', 'CQW1', 1, 0)", ("@g", cut), ("@i", Item));
		fx.Execute("INSERT INTO 工艺路线_工艺文件 (自动编号, 物料编号, 工序号, 工序名称, 工作中心编号, 单件工时, 准备工时) VALUES (@g, @i, 20, '总装', 'CQW2', 2, 0)", ("@g", fit), ("@i", Item));
		fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量, 使用数量, 相关工序) VALUES (@i, 'CQC-1', 1, 1, @g)", ("@i", Item), ("@g", cut));
		// Two of CQC-2 are needed per unit: an order of 3 needs 6, and an order of 2.5 needs 5.
		fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量, 使用数量, 相关工序) VALUES (@i, 'CQC-2', 2, 2, @g)", ("@i", Item), ("@g", fit));
	}

	/// <summary>A reviewed order line of the item, released to the shop floor.</summary>
	void SeedReleased(string no, decimal qty)
	{
		// Every table the release writes, the planning rows and the order itself are cleared for
		// this number first, so releasing again yields exactly one set of rows.
		SeedItem();
		foreach (var t in new[] { "生产控制_任务工序", "生产控制_任务用料", "生产控制_任务资源", "生产控制_任务关系", "生产控制_任务备注", "生产控制_限额领料" })
			fx.Execute("DELETE FROM " + t + " WHERE 生产订单号 = @n", ("@n", no));
		fx.Execute("DELETE FROM 计划管理_供需展开 WHERE 审核单号 = @n", ("@n", no));
		fx.Execute("DELETE FROM 生产控制_已审订单 WHERE 生产订单号 = @n", ("@n", no));
		// One order line, numbered 1, of the item in the given quantity, with CQ1 as the warehouse
		// for both issue and receipt and nothing finished yet.
		fx.Execute(@"INSERT INTO 生产控制_已审订单 (生产订单号, 行号, 类型, 状态, 物料编号, 生产数量, 库存单位, 生产部门, 预开工日, 预完工日,
				销售订单号, 销售订单行号, 领料仓库, 预入仓库, 完工数量)
			VALUES (@n, 1, 'M', '6', @i, @q, '件', '01', '2031-4-1', '2031-4-10', 'CQS', 1, 'CQ1', 'CQ1', 0)",
			("@n", no), ("@i", Item), ("@q", qty));
		// The release procedure runs over its own connection, which the using declarations close
		// when the method ends.
		using var c = new SqlConnection(fx.ConnectionString);
		c.Open();
		using var cmd = new SqlCommand("pr_sfc60200", c) { CommandType = CommandType.StoredProcedure };
		cmd.Parameters.AddWithValue("@v_code", "1");
		cmd.Parameters.AddWithValue("@v_startdocno", no);
		cmd.Parameters.AddWithValue("@v_startdocseq", 0);
		cmd.Parameters.AddWithValue("@v_enddocno", no);
		cmd.Parameters.AddWithValue("@v_enddocseq", 99);
		// The date bounds are wide enough to take in the order's planned start and finish.
		cmd.Parameters.AddWithValue("@v_startdate", new DateTime(1900, 1, 1));
		cmd.Parameters.AddWithValue("@v_enddate", new DateTime(2099, 12, 31));
		cmd.Parameters.AddWithValue("@v_modifydate", DateTime.Now);
		cmd.Parameters.AddWithValue("@v_modifyuser", "admin");
		cmd.ExecuteNonQuery();
	}

	/// <summary>The query frameset (frame_t toolbar, frame_m order line, frame_b grid) from its menu icon.</summary>
	static Page OpenQuery(Browser b, string entry)
	{
		var frames = Jobs.OpenEntry(b, "工序查询", "Production/Query/" + entry);
		Assert.Equal(new[] { "frame_t", "frame_m", "frame_b" }, frames.Frames.Select(x => x.Name));
		return frames;
	}

	/// <summary>查询: the toolbar hands "Query_m" to the middle frame, which sends the bottom frame its order line.</summary>
	static Page Query(Page frames, string page, Action<Form> fill)
	{
		var m = frames.Frame("frame_m").Form(page + "_m");
		fill(m);
		var t = frames.Frame("frame_t").Form(page + "_t").Toolbar("Toolbar1", "btnQuery");
		Assert.True(t.HasScript(page + "_m"), t.Html);
		return m.Submit();
	}

	static Page Bottom(Page frames, Page m, string page)
	{
		// The pattern takes the grid frame's address, with its strNum query, up to the closing
		// single quote; the address is fetched relative to the frameset page.
		var url = System.Text.RegularExpressions.Regex.Match(string.Join("\n", m.Scripts), page + "_b\\.aspx\\?strNum=[^']*");
		Assert.True(url.Success, m.Html);
		return frames.Get(url.Value);
	}

	// ---- one test per job -----------------------------------------------------------------------

	[Fact]
	public void Schedule_query_shows_each_operation_with_its_open_quantity()
	{
		// Twelve ordered and 5 done at operation 10 leaves 7 open there; nothing is done at
		// operation 20, so all 12 stay open.
		SeedReleased("CQA01", 12);
		fx.Execute("UPDATE 生产控制_任务工序 SET 完成数量 = 5 WHERE 生产订单号 = 'CQA01' AND 工序号 = 10");
		var b = fx.Login();
		var frames = OpenQuery(b, "roleschedule.aspx");

		// the line number left out: the page asks for it
		var r = Query(frames, "roleschedule", m => { m["TextBox1"] = "CQA01"; m["TextBox2"] = ""; });
		// Leaving the line number empty stops the query at the middle frame.
		Assert.Contains("请输入完整的信息！", r.Alerts);

		r = Query(frames, "roleschedule", m => { m["TextBox1"] = "CQA01"; m["TextBox2"] = "1"; });
		var rows = Bottom(frames, r, "roleschedule").Table("DataGridPro1_theDataGrid");
		// StartsWith allows the grid to show the quantity with decimals.
		Assert.Contains(rows, x => x.Contains("CQ10") && x.Contains("机壳下料") && x.Any(c => c.StartsWith("7")));
		Assert.Contains(rows, x => x.Contains("CQ20") && x.Contains("总装") && x.Any(c => c.StartsWith("12")));
		// opened again (the first window closed by its X): frame_m does not ask again
		Assert.Empty(OpenQuery(b, "roleschedule.aspx").Frame("frame_m").Alerts);
	}

	[Fact]
	public void Material_query_lists_what_an_operation_needs()
	{
		SeedReleased("CQB01", 3);
		// This is the operation name the release gave to CQC-2's requirement. MIN makes it a
		// single value and Trim removes any padding, so it can be typed as the operation filter.
		var op = fx.Scalar<string>("SELECT MIN(工序名称) FROM 生产控制_任务用料 WHERE 生产订单号 = 'CQB01' AND 子项编号 = 'CQC-2'").Trim();
		var b = fx.Login();
		var frames = OpenQuery(b, "rolemateriel.aspx");

		var r = Query(frames, "rolemateriel", m => { m["TextBox1"] = "CQB01"; m["TextBox2"] = "1"; m["TextBox6"] = op; });
		var text = Bottom(frames, r, "rolemateriel").Text;
		Assert.Contains("CQC-2", text);
		Assert.Contains("轴", text);
		// CQC-1 belongs to the other operation, so filtering by CQC-2's operation leaves it out.
		Assert.DoesNotContain("CQC-1", text);
	}

	/// <summary>A second visit in one session, the first window closed by its X (not 退出): frame_m does not ask again.</summary>
	[Fact]
	public void Material_query_opened_again_does_not_ask_for_the_order_line()
	{
		var b = fx.Login();
		// CQB02 is never seeded: only the hand-over to the grid frame and the second opening are
		// checked.
		var r = Query(OpenQuery(b, "rolemateriel.aspx"), "rolemateriel", m => { m["TextBox1"] = "CQB02"; m["TextBox2"] = "1"; });
		Assert.True(r.HasScript("rolemateriel_b.aspx?strNum=CQB02"), r.Html);
		Assert.Empty(OpenQuery(b, "rolemateriel.aspx").Frame("frame_m").Alerts);
	}
	[Fact]
	public void Requirement_print_hands_the_order_to_the_report()
	{
		SeedReleased("CQC01", 4);
		var b = fx.Login();
		var frames = Jobs.OpenEntry(b, "领料打印查询", "Production/MaterielPrint/printwant.aspx");
		var form = frames.Frame("frame_main").Form("printwant_frame");

		// no order given: the page asks for one
		var r = form.Toolbar("Toolbar1", "btnOk");
		// Without an order number the print stops with an alert and nothing is previewed.
		Assert.Contains("产品编号不能为空！", r.Alerts);

		// The form is taken from the refusal page, which carries the state of the last post.
		form = r.Form("printwant_frame");
		form["txtStartProductID"] = "CQC01";
		var preview = form.Toolbar("Toolbar1", "btnOk");
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		// The preview frame lists the report file under the repository's source tree and the
		// selection formula that names the order.
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/Production/MaterielPrint/printwant_CR1.rpt"), shown);
		Assert.Contains("{生产控制_已审订单.生产订单号} = 'CQC01'", shown);
	}

	[Fact]
	public void Requirement_query_lists_the_material_of_an_order()
	{
		SeedReleased("CQD01", 5);
		var b = fx.Login();
		var frames = Jobs.OpenEntry(b, "领料打印查询", "Production/MaterielPrint/querywant.aspx");
		var top = frames.Frame("frame_top").Form("querywant_top");
		var main = frames.Frame("frame_main").Form("querywant_mainA");

		// With no order number typed, the query is refused.
		var r = top.Toolbar("Toolbar1", "btnQuery");
		Assert.Contains("请输入生产订单号！", r.Alerts);

		top = r.Form("querywant_top");
		top["txtStartNumber"] = "CQD01";
		r = top.Toolbar("Toolbar1", "btnQuery");
		// The toolbar's answer names the grid form, which is then posted from the form read before
		// the query, as the page's script would.
		Assert.True(r.HasScript("querywant_mainA"), r.Html);
		var shown = main.Submit();
		Assert.Contains("CQC-1", shown.Text);
		Assert.Contains("CQC-2", shown.Text);
	}

	[Fact]
	public void Requirement_query_takes_fractional_quantities_and_a_range_without_its_start_line()
	{
		// An order of 2.5 units checks fractional quantities: CQC-1 needs 2.5 × 1 = 2.5, and 30 in
		// stock less 2.5 leaves 27.5.
		SeedReleased("CQD02", 2.5m);
		var b = fx.Login();
		var frames = Jobs.OpenEntry(b, "领料打印查询", "Production/MaterielPrint/querywant.aspx");
		var top = frames.Frame("frame_top").Form("querywant_top");
		var main = frames.Frame("frame_main").Form("querywant_mainA");

		// one order: 机壳 2.5 to issue against 30 in stock leaves 27.5
		top["txtStartNumber"] = "CQD02";
		top.Toolbar("Toolbar1", "btnQuery");
		var rows = main.Submit().Table("DataGridPro1_theDataGrid");
		Assert.Contains(rows, x => x.Contains("CQC-1") && x.Contains("2.5") && x.Contains("27.5"));

		// by range, the start order typed without its line: every line of the start order
		top["Toolbar1$0"] = "1";
		// Toolbar1$0 set to 1 picks the range choice; both frames are posted again so that their
		// range boxes are served.
		top = top.Submit().Form("querywant_top");
		main = main.Submit().Form("querywant_mainA");
		top["txtStartNumber"] = "CQD02";
		// The start line is left empty and the end line is 1, so every line of the start order
		// must still fall in range.
		top["TextBox2"] = "";
		top["txtEndNumber"] = "CQD02";
		top["TextBox4"] = "1";
		top.Toolbar("Toolbar1", "btnQuery");
		rows = main.Submit().Table("DataGridPro1_theDataGrid");
		// 轴: 5 to issue against 8 in stock leaves 3
		Assert.Contains(rows, x => x.Contains("CQD02") && x.Contains("CQC-2") && x.Contains("5") && x.Contains("3"));
	}

	[Fact]
	public void Requirement_query_by_range_takes_the_end_order_without_its_line()
	{
		SeedReleased("CQD03", 1);
		SeedReleased("CQD04", 1);
		var b = fx.Login();
		var frames = Jobs.OpenEntry(b, "领料打印查询", "Production/MaterielPrint/querywant.aspx");
		var top = frames.Frame("frame_top").Form("querywant_top");
		var main = frames.Frame("frame_main").Form("querywant_mainA");
		top["Toolbar1$0"] = "1";
		top = top.Submit().Form("querywant_top");
		main = main.Submit().Form("querywant_mainA");
		top["txtStartNumber"] = "CQD03";
		top["TextBox2"] = "1";
		top["txtEndNumber"] = "CQD04";
		top["TextBox4"] = "";
		top.Toolbar("Toolbar1", "btnQuery");
		var shown = main.Submit();
		Assert.Equal(200, shown.Status);
		var rows = shown.Table("DataGridPro1_theDataGrid");
		Assert.Contains(rows, x => x.Contains("CQD03"));
		Assert.Contains(rows, x => x.Contains("CQD04"));
	}
	[Fact]
	public void Stock_up_print_hands_the_order_and_date_range_to_the_report()
	{
		SeedReleased("CQE01", 2);
		var b = fx.Login();
		var form = Jobs.OpenEntry(b, "领料打印查询", "Production/MaterielPrint/printstock.aspx").Frame("frame_main").Form("printstock_frame");
		form["txtno2"] = "CQE01";

		// the end date left out: the page asks for it
		var r = form.Toolbar("Toolbar1", "btnPrint");
		// The end order is typed but the end date is not, so the print is refused.
		Assert.Contains("此栏位不可为空！", r.Alerts);

		// the start order from its picker (double-click on the box): order and line come back
		var opened = b.Post(new Uri(r.Url, "printstock_frame.aspx?db=true&txtdb=txtno1"), r.Form("printstock_frame").Fields);
		var list = opened.Get("choose_productionid_dialog.aspx").Frame("frame_main");
		// This finds the dialog row whose first cell is the order; its itemindex attribute is what
		// the grid's double-click fields expect.
		var row = list.Document.QuerySelectorAll("tr[itemindex]").First(tr => tr.QuerySelector("td")?.TextContent.Trim() == "CQE01");
		var lf = list.Form();
		lf["DataGridPro1_iMouseDblClickedRowIndex"] = row.GetAttribute("itemindex");
		lf["DataGridPro1_iMouseDblClickedColumnIndex"] = "0";
		// Posting a row index and column 0 as a double-click makes the dialog return SubmitForm,
		// after which the opener posts again with db=false and reads the choice.
		Assert.True(lf.Submit().HasScript("window.returnValue='SubmitForm'"));
		form = b.Post(new Uri(r.Url, "printstock_frame.aspx?db=false"), opened.Form("printstock_frame").Fields).Form("printstock_frame");
		Assert.Equal("CQE01", form["txtno1"]);
		Assert.Equal("1", form["txtseq1"]);
		// The end order is typed again on the form that came back.
		form["txtno2"] = "CQE01";
		form["txtDate2"] = "2031-4-30";
		var preview = form.Toolbar("Toolbar1", "btnPrint");
		var shown = preview.Frame("main").Text;
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/Production/MaterielPrint/printstock1.rpt"), shown);
		// The formula bounds the order number from both sides by the same order and caps the
		// planned start at the typed end date.
		Assert.Contains("{生产控制_已审订单.生产订单号} >= 'CQE01' AND {生产控制_已审订单.生产订单号} <= 'CQE01' AND {生产控制_已审订单.预开工日} <= #2031-04-30#", shown);
	}

	[Fact]
	public void Production_return_closes_the_open_operation_issues_in_range()
	{
		fx.Execute("DELETE FROM 仓储库存_业务主表 WHERE 单据编号 LIKE 'CQM%'");
		fx.Execute("DELETE FROM 仓储库存_业务子表 WHERE 单据编号 LIKE 'CQM%'");
		foreach (var no in new[] { "CQM0001", "CQM0002", "CQM0003" })
		{
			// Three open 8101 slips on one date, each with a line of 2 CQC-1 for operation CQ10
			// and warehouse CQW.
			fx.Execute("INSERT INTO 仓储库存_业务主表 (业务编号, 状态, 单据编号, 单据日期, 有无订单, 反冲类型) VALUES ('8101', 'OP', @n, '2031-4-2', 'R', 'N')", ("@n", no));
			fx.Execute("INSERT INTO 仓储库存_业务子表 (业务编号, 单据编号, 物料编号, 数量, 工序名称, 调入仓库) VALUES ('8101', @n, 'CQC-1', 2, 'CQ10', 'CQW')", ("@n", no));
		}
		// an issue takes its lines off the warehouse's stock (pr_invAffirmHave)
		fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 物料编号 = 'CQC-1' AND 仓库编号 = 'CQW'");
		// Stock starts at 10, so closing two slips must leave 10 − 2 − 2 = 6.
		fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 现有数量) VALUES ('CQC-1', 'CQW', 10)");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, "工序完工领料", "Production/Complete/materieluntread.aspx");

		// double-click on the start number: the issue picker lists the open issues, a double-click on one hands it back
		var f = entry.Form("materieluntread");
		// The double-click on the start box is posted with db=true, and the answer opens the
		// open-issue picker.
		var opened = b.Post(new Uri(entry.Url, "materieluntread.aspx?db=true&txtdb=bgProduceID"), f.Fields);
		Assert.True(opened.HasScript("rolemateriel_chooseOrderer_dialog.aspx"), opened.Html);
		var list = opened.Get("rolemateriel_chooseOrderer_dialog.aspx").Frame("frame_main");
		var row = list.Document.QuerySelectorAll("tr[itemindex]").FirstOrDefault(tr => tr.QuerySelector("td")?.TextContent.Trim() == "CQM0001");
		Assert.True(row != null, list.Text);
		var lf = list.Form();
		lf["DataGridPro1_iMouseDblClickedRowIndex"] = row.GetAttribute("itemindex");
		lf["DataGridPro1_iMouseDblClickedColumnIndex"] = "0";
		Assert.True(lf.Submit().HasScript("window.returnValue='SubmitForm'"));
		// the page's script has set the form's action back to db=false before the dialog's return submits it
		var form = b.Post(new Uri(entry.Url, "materieluntread.aspx?db=false"), opened.Form("materieluntread").Fields).Form("materieluntread");
		Assert.Equal("CQM0001", form["bgProduceID"]);
		// The range ends at CQM0002, which leaves CQM0003 out.
		form["endProduceID"] = "CQM0002";

		// no end date: the page asks for one
		var r = form.Toolbar("Toolbar1", "btnOk");
		Assert.Contains("请选择结束 单据日期", r.Alerts);
		// The refused run closes no slip.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务主表 WHERE 单据编号 LIKE 'CQM%' AND 状态 = 'CL'"));

		form = r.Form("materieluntread");
		form["TextBox3"] = "2031-4-1";
		form["TextBox4"] = "2031-4-30";
		// With both ends of the date range given, the job runs over the slips in range.
		r = form.Toolbar("Toolbar1", "btnOk");
		Assert.Contains("成功完成！", r.Alerts);
		// CQM0002 is in range and closed, while CQM0003, past the end, stays open; stock falls by
		// the two closed lines to 6.
		Assert.Equal("CL", fx.Scalar<string>("SELECT 状态 FROM 仓储库存_业务主表 WHERE 单据编号 = 'CQM0002'").Trim());
		Assert.Equal("OP", fx.Scalar<string>("SELECT 状态 FROM 仓储库存_业务主表 WHERE 单据编号 = 'CQM0003'").Trim());
		Assert.Equal(6m, fx.Scalar<decimal>("SELECT 现有数量 FROM 仓储库存_物料数量 WHERE 物料编号 = 'CQC-1' AND 仓库编号 = 'CQW'"));
	}
	[Fact]
	public void Limited_issue_print_hands_the_order_to_the_report()
	{
		SeedReleased("CQF01", 6);
		var b = fx.Login();
		var form = Jobs.OpenEntry(b, "领料打印查询", "Production/MaterielPrint/printorder.aspx").Frame("frame_main").Form("printorder_frame");

		// an order that has no limited-issue lines: nothing to print
		form["txtStartProductID"] = "CQF99";
		var r = form.Toolbar("Toolbar1", "btnOk");
		Assert.Contains("查询条件内无数据可供打印！", r.Alerts);

		form = r.Form("printorder_frame");
		// An order with a released limited-issue line prints, and its number appears in the
		// formula.
		form["txtStartProductID"] = "CQF01";
		var shown = form.Toolbar("Toolbar1", "btnOk").Frame("main").Text;
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/Production/MaterielPrint/printorder.rpt"), shown);
		Assert.Contains("{生产控制_已审订单.生产订单号} = 'CQF01'", shown);
	}
	[Fact]
	public void In_process_query_lists_the_open_tasks_of_an_operation()
	{
		// Nine ordered and 4 done at operation 10 leaves 5 open, which is what the grid row for
		// CQG01 must start with.
		SeedReleased("CQG01", 9);
		fx.Execute("UPDATE 生产控制_任务工序 SET 完成数量 = 4 WHERE 生产订单号 = 'CQG01' AND 工序号 = 10");
		var b = fx.Login();
		var frames = OpenQuery(b, "rolemaking.aspx");

		// no operation chosen: the page asks for one
		var r = Query(frames, "rolemaking", m => m["TextBox1"] = "");
		Assert.Contains("请输入完整的信息！", r.Alerts);

		// double-click on the operation box: the operation picker hands CQ10 back
		var m = frames.Frame("frame_m");
		// The operation picker is opened for TextBox1; the double-clicked row hands back the
		// operation number and puts its name into TextBox2.
		var opened = b.Post(new Uri(m.Url, "rolemaking_m.aspx?db=true&txtdb=TextBox1"), m.Form("rolemaking_m").Fields);
		Assert.True(opened.HasScript("rolemaking_select_workingProcedure_dialog.aspx"), opened.Html);
		var list = opened.Get("rolemaking_select_workingProcedure_dialog.aspx").Frame("frame_main");
		var row = list.Document.QuerySelectorAll("tr[itemindex]").FirstOrDefault(tr => tr.QuerySelector("td")?.TextContent.Trim() == "CQ10");
		Assert.True(row != null, list.Text);
		var lf = list.Form();
		lf["DataGridPro1_iMouseDblClickedRowIndex"] = row.GetAttribute("itemindex");
		lf["DataGridPro1_iMouseDblClickedColumnIndex"] = "0";
		Assert.True(lf.Submit().HasScript("window.returnValue='SubmitForm'"));
		var picked = b.Post(new Uri(m.Url, "rolemaking_m.aspx?db=false"), opened.Form("rolemaking_m").Fields).Form("rolemaking_m");
		Assert.Equal("CQ10", picked["TextBox1"]);
		Assert.Equal("机壳下料", picked["TextBox2"]);

		// The query click comes first. Then the picked form is submitted as the toolbar's script
		// would, and its answer points the grid frame at the data.
		frames.Frame("frame_t").Form("rolemaking_t").Toolbar("Toolbar1", "btnQuery");
		var rows = Bottom(frames, picked.Submit(), "rolemaking").Table("DataGridPro1_theDataGrid");
		Assert.Contains(rows, x => x.Contains("CQG01") && x.Any(c => c.StartsWith("5")));
	}
	[Fact]
	public void Limited_issue_query_shows_the_issue_of_an_order_line()
	{
		SeedReleased("CQH01", 3);
		// CQC-2 needs 3 × 2 = 6; with 1 issued and a planned cost of 5, the open variance is (6 −
		// 1) × 5 = 25.
		fx.Execute("UPDATE 生产控制_限额领料 SET 已领数量 = 1 WHERE 生产订单号 = 'CQH01' AND 子项编号 = 'CQC-2'");
		var b = fx.Login();
		var frames = Jobs.OpenEntry(b, "领料打印查询", "Production/MaterielPrint/queryorder.aspx");
		var main = frames.Frame("frame_main").Form("queryorder_mainA");
		var top = frames.Frame("frame_top").Form("queryorder_top");

		var r = top.Toolbar("Toolbar1", "btnQuery");
		Assert.Contains("请输入生产订单号！", r.Alerts);

		// by order line: the line's item comes back to the top frame
		top = r.Form("queryorder_top");
		top.Select("DDLKind", "按订单行");
		// Switching the kind to order line is a postback, which serves the order and line boxes.
		top = top.PostBack("DDLKind").Form("queryorder_top");
		top["txtproduceID"] = "CQH01";
		top["txtSeqID"] = "1";
		r = top.Toolbar("Toolbar1", "btnQuery");
		Assert.True(r.HasScript("queryorder_mainA"), r.Html);
		var shown = main.Submit();
		var rows = shown.Table("DataGridPro1_theDataGrid");
		// 轴: 6 to issue, 1 issued, planned cost 5: variance 25
		Assert.Contains(rows, x => x.Contains("CQC-2") && x.Any(c => c.StartsWith("25")));
		// The grid's answer also names the top form; submitting that form fills the header with
		// the line's item and name.
		Assert.True(shown.HasScript("queryorder_top"), shown.Html);
		var header = r.Form("queryorder_top").Submit().Form("queryorder_top");
		Assert.Equal(Item, header["txtMaterielID"]);
		Assert.Equal("减速机", header["txtMaterielName"]);
	}

	[Fact]
	public void Operation_issue_saves_an_open_8101_slip_the_issue_confirm_takes_off_stock()
	{
		// Order of 5. The slip number is cleared and CQC-1 at CQ1 is reset to 10, so confirming an
		// issue of 5 must leave 5.
		SeedReleased("CQR-101", 5);
		fx.Execute("DELETE FROM 仓储库存_业务子表 WHERE 单据编号 = 'CQL0001'");
		fx.Execute("DELETE FROM 仓储库存_业务主表 WHERE 单据编号 = 'CQL0001'");
		fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 物料编号 = 'CQC-1' AND 仓库编号 = 'CQ1'");
		fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 现有数量) VALUES ('CQC-1', 'CQ1', 10)");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, "工序完工领料", "Production/Complete/rolemateriel.aspx");
		var head = entry.Frame("frame_main_T");
		var lines = entry.Frame("frame_main_B");

		// 增加: the top hands bg_Add to the slip head, which opens its fields and clears the lines
		var top = entry.Frame("frame_top").Form("rolemateriel_top").Toolbar("Toolbar1", "btnAdd");
		// Add on the toolbar answers with a script that names the slip head; the head and the
		// lines are then submitted as that script would.
		Assert.True(top.HasScript("rolemateriel_main_T"), top.Html);
		head = head.Form("rolemateriel_main_T").Submit();
		lines = lines.Form("rolemateriel_main_B").Submit();

		// double-click on 生产订单号: the operation picker hands back order, line and operation
		var opened = b.Post(new Uri(head.Url, "rolemateriel_main_T.aspx?db=true&txtdb=TextBox3"), head.Form("rolemateriel_main_T").Fields);
		Assert.True(opened.HasScript("rolemateriel_chooseproduce_dialog.aspx"), opened.Html);
		var list = opened.Get("rolemateriel_chooseproduce_dialog.aspx").Frame("frame_main");
		// The picker row must show both this order and operation CQ10, since the picker lists a
		// row per operation.
		var row = list.Document.QuerySelectorAll("tr[itemindex]").First(tr => tr.TextContent.Contains("CQR-101") && tr.TextContent.Contains("CQ10"));
		var lf = list.Form();
		lf["DataGridPro1_iMouseDblClickedRowIndex"] = row.GetAttribute("itemindex");
		lf["DataGridPro1_iMouseDblClickedColumnIndex"] = "0";
		Assert.True(lf.Submit().HasScript("window.returnValue='SubmitForm'"));
		var form = b.Post(new Uri(head.Url, "rolemateriel_main_T.aspx?db=false"), opened.Form("rolemateriel_main_T").Fields).Form("rolemateriel_main_T");
		Assert.Equal("CQ10", form["TextBox5"]);
		form["TextBox1"] = "CQL0001";

		// 增行 after 增加: the head is checked and the lines frame loads the new slip with a first empty row
		top = top.Form("rolemateriel_top").Toolbar("Toolbar2", "btnAddrow");
		head = form.Submit();
		var url = System.Text.RegularExpressions.Regex.Match(string.Join("\n", head.Scripts), "rolemateriel_main_B\\.aspx\\?strNumber=[^']*");
		Assert.True(url.Success, head.Html);
		lines = head.Get(url.Value).Form("rolemateriel_main_B").Submit();
		Assert.Contains("Name0Row1", lines.Html);

		// an item that is not in the operation's material is refused
		var f = lines.Form("rolemateriel_main_B");
		// Hidden1 names the changed cell and the URL carries cg=true with the typed text; CQX-9 is
		// not among the operation's material, so it is refused.
		f["Hidden1"] = "Name0Row1";
		var r = b.Post(new Uri(lines.Url, "rolemateriel_main_B.aspx?cg=true&txt=CQX-9"), f.Fields);
		Assert.Contains("无效的物料编号输入！", r.Alerts);
		// The item and then the warehouse go through the same check one at a time, each posted
		// from the previous answer, and neither raises an alert.
		foreach (var (cell, value) in new[] { ("Name0Row1", "CQC-1"), ("Name0Row3", "CQ1") })
		{
			f = r.Form("rolemateriel_main_B");
			f["Hidden1"] = cell;
			r = b.Post(new Uri(lines.Url, "rolemateriel_main_B.aspx?cg=true&txt=" + value), f.Fields);
			Assert.Empty(r.Alerts);
		}
		// a second line (增行), then 保存: lines → head (Save) → lines (end_Save)
		f = r.Form("rolemateriel_main_B");
		// Cells are named Name{row}Row{column}: column 1 is the item, 3 the warehouse, 7 the
		// quantity and 8 the auxiliary quantity. The first line issues 3.
		f["Name0Row1"] = "CQC-1"; f["Name0Row3"] = "CQ1"; f["Name0Row7"] = "3"; f["Name0Row8"] = "0";
		// (the page's script has set the action back to cg=false before the top's submit)
		var plain = new Uri(lines.Url, "rolemateriel_main_B.aspx?cg=false&txt=null");
		top = top.Form("rolemateriel_top").Toolbar("Toolbar2", "btnAddrow");
		// After add row, the lines are posted to the plain address, which serves the second row.
		r = b.Post(plain, f.Fields);
		// the second line's item from the picker (double-click): it hands back the quantities as decimal text
		f = r.Form("rolemateriel_main_B");
		f["Hidden1"] = "Name1Row1";
		// The picker for row 1's item is opened with db=true and then answered with db=false from
		// the opener's form.
		var pick = b.Post(new Uri(lines.Url, "rolemateriel_main_B.aspx?db=true"), f.Fields);
		Assert.True(pick.HasScript("rolemateriel_selectMaterial_dialog.aspx"), pick.Html);
		var mats = pick.Get("rolemateriel_selectMaterial_dialog.aspx").Frame("frame_main");
		var mat = mats.Document.QuerySelectorAll("tr[itemindex]").First(tr => tr.TextContent.Contains("CQC-1"));
		var mf = mats.Form();
		mf["DataGridPro1_iMouseDblClickedRowIndex"] = mat.GetAttribute("itemindex");
		mf["DataGridPro1_iMouseDblClickedColumnIndex"] = "0";
		Assert.True(mf.Submit().HasScript("window.returnValue='SubmitForm'"));
		r = b.Post(new Uri(lines.Url, "rolemateriel_main_B.aspx?db=false&txt=null"), pick.Form("rolemateriel_main_B").Fields);
		f = r.Form("rolemateriel_main_B");
		Assert.Equal("CQC-1", f["Name1Row1"]);
		Assert.Equal("CQ1", f["Name1Row3"]);
		// The second line issues 2, so the slip totals 3 + 2 = 5.
		f["Name1Row7"] = "2"; f["Name1Row8"] = "0";
		// Save runs as a chain: the lines post first and name the head; the head saves without an
		// alert and names the lines; the final submit of the lines shows the saved line.
		top = top.Form("rolemateriel_top").Toolbar("Toolbar2", "btnSave2");
		r = b.Post(plain, f.Fields);
		Assert.True(r.HasScript("rolemateriel_main_T"), r.Html);
		head = head.Form("rolemateriel_main_T").Submit();
		Assert.Empty(head.Alerts);
		Assert.True(head.HasScript("rolemateriel_main_B"), head.Html);
		r = r.Form("rolemateriel_main_B").Submit();
		Assert.Contains("CQC-1", r.Text);

		// The slip is saved open with 有无订单 R and 反冲类型 N, the same values passed to the confirm
		// below.
		Assert.Equal("OP", fx.Scalar<string>("SELECT 状态 FROM 仓储库存_业务主表 WHERE 业务编号 = '8101' AND 单据编号 = 'CQL0001' AND 有无订单 = 'R' AND 反冲类型 = 'N'"));
		Assert.Equal(5m, fx.Scalar<decimal>("SELECT SUM(数量) FROM 仓储库存_业务子表 WHERE 业务编号 = '8101' AND 单据编号 = 'CQL0001' AND 工序名称 = 'CQ10' AND 采购订单号 = 'CQR-101' AND 调入仓库 = 'CQ1'"));
		// No line may take the grid's empty-cell text as its batch number.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务子表 WHERE 单据编号 = 'CQL0001' AND 批次编号 = '&nbsp;'"));

		// the slip is one 领料确认 (有订单) confirms: its lines come off the warehouse's stock
		using var c = new SqlConnection(fx.ConnectionString);
		c.Open();
		using var cmd = new SqlCommand("pr_invAffirmHave", c) { CommandType = CommandType.StoredProcedure };
		// Transaction 8101, format R and type N, over this one slip number and a wide date range.
		foreach (var (n, v) in new (string, object)[] { ("@v_txcode", "8101"), ("@v_txformat", "R"), ("@v_startdate", new DateTime(1900, 1, 1)),
			("@v_enddate", new DateTime(2099, 12, 31)), ("@v_startdocno", "CQL0001"), ("@v_enddocno", "CQL0001"), ("@v_type", "N") })
			cmd.Parameters.AddWithValue(n, v);
		cmd.ExecuteNonQuery();
		// Once confirmed, the slip is closed and 5 leaves the warehouse: 10 − 5 = 5.
		Assert.Equal("CL", fx.Scalar<string>("SELECT 状态 FROM 仓储库存_业务主表 WHERE 业务编号 = '8101' AND 单据编号 = 'CQL0001'").Trim());
		Assert.Equal(5m, fx.Scalar<decimal>("SELECT 现有数量 FROM 仓储库存_物料数量 WHERE 物料编号 = 'CQC-1' AND 仓库编号 = 'CQ1'"));
	}

	[Fact]
	public void Operation_return_saves_an_open_8102_slip_the_return_confirm_puts_back()
	{
		// Order of 5. The slip is cleared and CQC-2 at CQ1 is reset to 10, so confirming a return
		// of 3 must give 13.
		SeedReleased("CQR-102", 5);
		fx.Execute("DELETE FROM 仓储库存_业务子表 WHERE 单据编号 = 'CQT0001'");
		fx.Execute("DELETE FROM 仓储库存_业务主表 WHERE 单据编号 = 'CQT0001'");
		fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 物料编号 = 'CQC-2' AND 仓库编号 = 'CQ1'");
		fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 现有数量) VALUES ('CQC-2', 'CQ1', 10)");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, "工序完工领料", "Production/Complete/roleuntread.aspx");
		var head = entry.Frame("frame_main_T");
		var top = entry.Frame("frame_top").Form("roleuntread_top").Toolbar("Toolbar1", "btnAdd");
		head = head.Form("roleuntread_main_T").Submit();

		// the operation picker (double-click on 生产订单号) hands back order, line, operation and its number
		var opened = b.Post(new Uri(head.Url, "roleuntread_main_T.aspx?db=true&txtdb=TextBox3"), head.Form("roleuntread_main_T").Fields);
		var list = opened.Get("rolemateriel_chooseproduce_dialog.aspx").Frame("frame_main");
		var row = list.Document.QuerySelectorAll("tr[itemindex]").First(tr => tr.TextContent.Contains("CQR-102") && tr.TextContent.Contains("CQ20"));
		var lf = list.Form();
		lf["DataGridPro1_iMouseDblClickedRowIndex"] = row.GetAttribute("itemindex");
		lf["DataGridPro1_iMouseDblClickedColumnIndex"] = "0";
		Assert.True(lf.Submit().HasScript("window.returnValue='SubmitForm'"));
		var form = b.Post(new Uri(head.Url, "roleuntread_main_T.aspx?db=false"), opened.Form("roleuntread_main_T").Fields).Form("roleuntread_main_T");
		// The picker also hands back the operation number, 20.
		Assert.Equal("20", form["TextBox7"]);
		form["TextBox1"] = "CQT0001";

		top = top.Form("roleuntread_top").Toolbar("Toolbar2", "btnAddrow");
		head = form.Submit();
		var url = System.Text.RegularExpressions.Regex.Match(string.Join("\n", head.Scripts), "roleuntread_main_B\\.aspx\\?strNumber=[^']*");
		Assert.True(url.Success, head.Html);
		var lines = head.Get(url.Value);
		// This is the plain address for later posts; the first post to it serves row 0 of the new
		// slip.
		var plain = new Uri(lines.Url, "roleuntread_main_B.aspx?strNumber=null");
		var r = b.Post(plain, lines.Form("roleuntread_main_B").Fields);
		Assert.Contains("Name0Row1", r.Html);

		// a warehouse that does not exist is refused
		var f = r.Form("roleuntread_main_B");
		f["Hidden1"] = "Name0Row3";
		// CQX is no warehouse, so the change is refused.
		r = b.Post(new Uri(lines.Url, "roleuntread_main_B.aspx?cg=true&txt=CQX"), f.Fields);
		Assert.Contains("无效的仓库编号输入！", r.Alerts);
		// an item and a warehouse that are accepted are drawn again in their boxes
		foreach (var (box, value) in new[] { ("Name0Row1", "CQC-2"), ("Name0Row3", "CQ1") })
		{
			f = r.Form("roleuntread_main_B");
			f[box] = value;
			f["Hidden1"] = box;
			r = b.Post(new Uri(lines.Url, "roleuntread_main_B.aspx?cg=true&txt=" + value), f.Fields);
			Assert.Empty(r.Alerts);
			// Each accepted value must be drawn back into its own box.
			Assert.Equal(value, r.Form("roleuntread_main_B")[box]);
		}
		Assert.Equal("CQC-2", r.Form("roleuntread_main_B")["Name0Row1"]);
		// 增行 keeps what was typed in the first line
		plain = new Uri(lines.Url, "roleuntread_main_B.aspx?cg=false&txt=null");
		f = r.Form("roleuntread_main_B");
		f["Name0Row7"] = "1";
		top = top.Form("roleuntread_top").Toolbar("Toolbar2", "btnAddrow");
		r = b.Post(plain, f.Fields);
		f = r.Form("roleuntread_main_B");
		// Add row must keep the first line's quantity and warehouse.
		Assert.Equal("1", f["Name0Row7"]);
		Assert.Equal("CQ1", f["Name0Row3"]);
		// The second line returns 2, so the slip totals 1 + 2 = 3.
		f["Name1Row1"] = "CQC-2"; f["Name1Row3"] = "CQ1"; f["Name1Row7"] = "2";
		top = top.Form("roleuntread_top").Toolbar("Toolbar2", "btnSave2");
		r = b.Post(plain, f.Fields);
		Assert.True(r.HasScript("roleuntread_main_T"), r.Html);
		head = head.Form("roleuntread_main_T").Submit();
		Assert.Empty(head.Alerts);
		Assert.True(head.HasScript("roleuntread_main_B"), head.Html);

		Assert.Equal("OP", fx.Scalar<string>("SELECT 状态 FROM 仓储库存_业务主表 WHERE 业务编号 = '8102' AND 单据编号 = 'CQT0001' AND 有无订单 = 'R' AND 反冲类型 = 'N'"));
		Assert.Equal(3m, fx.Scalar<decimal>("SELECT SUM(数量) FROM 仓储库存_业务子表 WHERE 业务编号 = '8102' AND 单据编号 = 'CQT0001' AND 工序名称 = 'CQ20' AND 工序号 = 20 AND 采购订单号 = 'CQR-102'"));

		// 选择 picks the slip again from the list: the head hands its lines frame the slip, whose two lines come back
		var slips = b.Get("Production/Complete/roleuntread_left.aspx?TJ=CQT0001,CQT0001,");
		var sf = slips.Form();
		sf["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(slips, "领料代号", "CQT0001").ToString();
		sf["DataGridPro1_bCtrl"] = "false";
		sf["DataGridPro1_bShift"] = "false";
		var picked = sf.Submit();
		// This address is quoted with double quotes, so the pattern stops at the first one.
		var headUrl = System.Text.RegularExpressions.Regex.Match(string.Join("\n", picked.Scripts), "roleuntread_main_T\\.aspx\\?strNumber=[^\"]*");
		Assert.True(headUrl.Success, picked.Html);
		var again = picked.Get(headUrl.Value);
		url = System.Text.RegularExpressions.Regex.Match(string.Join("\n", again.Scripts), "roleuntread_main_B\\.aspx\\?strNumber=[^']*");
		Assert.True(url.Success, again.Html);
		Assert.Equal(2, again.Get(url.Value).Table("DataGridPro1_theDataGrid").Count(x => x.Contains("CQC-2")));

		// 退料确认 (有订单) puts the lines back on the warehouse's stock
		using var c = new SqlConnection(fx.ConnectionString);
		c.Open();
		using var cmd = new SqlCommand("pr_invAffirmHave", c) { CommandType = CommandType.StoredProcedure };
		// The same confirm with transaction 8102 puts the returned quantity back: 10 + 3 = 13.
		foreach (var (n, v) in new (string, object)[] { ("@v_txcode", "8102"), ("@v_txformat", "R"), ("@v_startdate", new DateTime(1900, 1, 1)),
			("@v_enddate", new DateTime(2099, 12, 31)), ("@v_startdocno", "CQT0001"), ("@v_enddocno", "CQT0001"), ("@v_type", "N") })
			cmd.Parameters.AddWithValue(n, v);
		cmd.ExecuteNonQuery();
		Assert.Equal(13m, fx.Scalar<decimal>("SELECT 现有数量 FROM 仓储库存_物料数量 WHERE 物料编号 = 'CQC-2' AND 仓库编号 = 'CQ1'"));
	}

	[Fact]
	public void Operation_completion_saves_the_quantities_of_an_order_lines_operations()
	{
		// Order of 5; only this slip's rows are cleared, so the quantities read back come from
		// this save.
		SeedReleased("CQR-103", 5);
		fx.Execute("DELETE FROM 生产控制_工序不良 WHERE 单据编号 = 'CQF0001'");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, "工序完工领料", "Production/Complete/rolecomplete.aspx");
		var head = entry.Frame("frame_main_T");
		var top = entry.Frame("frame_top").Form("rolecomplete_top").Toolbar("Toolbar1", "btnAdd");
		head = head.Form("rolecomplete_main_T").Submit();

		// the order picker (double-click on 生产订单号); the lines frame then lists the line's operations
		var opened = b.Post(new Uri(head.Url, "rolecomplete_main_T.aspx?db=true&txtdb=TextBox3"), head.Form("rolecomplete_main_T").Fields);
		var list = opened.Get("rolemateriel_chooseproduce_dialog.aspx").Frame("frame_main");
		var row = list.Document.QuerySelectorAll("tr[itemindex]").First(tr => tr.TextContent.Contains("CQR-103"));
		var lf = list.Form();
		lf["DataGridPro1_iMouseDblClickedRowIndex"] = row.GetAttribute("itemindex");
		lf["DataGridPro1_iMouseDblClickedColumnIndex"] = "0";
		Assert.True(lf.Submit().HasScript("window.returnValue='SubmitForm'"));
		head = b.Post(new Uri(head.Url, "rolecomplete_main_T.aspx?db=false"), opened.Form("rolecomplete_main_T").Fields);
		// After the pick, the head shows the order's item, and its script loads the lines frame
		// with the line's operations.
		Assert.Equal(Item, head.Form("rolecomplete_main_T")["TextBox5"]);
		var url = System.Text.RegularExpressions.Regex.Match(string.Join("\n", head.Scripts), "rolecomplete_main_B\\.aspx\\?db=true&strNumber=[^']*");
		Assert.True(url.Success, head.Html);
		var lines = head.Get(url.Value);
		Assert.Contains("CQ20", lines.Text);
		var plain = new Uri(lines.Url, "rolecomplete_main_B.aspx?db=false&strNumber=null");
		// the operations come in no set order: each quantity goes to its operation's row
		var f = lines.Form("rolecomplete_main_B");
		// RowIndex finds each operation's grid row, and column 4 takes the quantity: 2 at CQ10 and
		// 1 at CQ20.
		f["Name" + Jobs.RowIndex(lines, "工序代号", "CQ10") + "Row4"] = "2";
		f["Name" + Jobs.RowIndex(lines, "工序代号", "CQ20") + "Row4"] = "1";

		// 保存 without a document number: the head asks for one and nothing is written
		top = top.Form("rolecomplete_top").Toolbar("Toolbar2", "btnSave2");
		// The save goes to the lines first and then to the head, which refuses it because the
		// document number is not filled in.
		var r = b.Post(plain, f.Fields);
		Assert.True(r.HasScript("rolecomplete_main_T"), r.Html);
		var h = head.Form("rolecomplete_main_T").Submit();
		Assert.Contains("请输入单据编号！", h.Alerts);

		var hf = h.Form("rolecomplete_main_T");
		hf["TextBox1"] = "CQF0001";
		top = top.Form("rolecomplete_top").Toolbar("Toolbar2", "btnSave2");
		// With the number typed, the same chain runs again; the lines are posted from the last
		// answer, so the quantities typed are kept.
		r = b.Post(plain, r.Form("rolecomplete_main_B").Fields);
		h = hf.Submit();
		Assert.Empty(h.Alerts);
		Assert.True(h.HasScript("rolecomplete_main_B"), h.Html);
		r = r.Form("rolecomplete_main_B").Submit();
		// The final answer from the lines names the toolbar, which closes the chain.
		Assert.True(r.HasScript("rolecomplete_top"), r.Html);
		Assert.Equal(2m, fx.Scalar<decimal>("SELECT 数量 FROM 生产控制_工序不良 WHERE 单据编号 = 'CQF0001' AND 工序名称 = 'CQ10' AND 工序号 = 10 AND 生产订单号 = 'CQR-103'"));
		Assert.Equal(1m, fx.Scalar<decimal>("SELECT 数量 FROM 生产控制_工序不良 WHERE 单据编号 = 'CQF0001' AND 工序名称 = 'CQ20'"));
		// The head's script also reloads the left list, which must now show the new slip.
		var left = System.Text.RegularExpressions.Regex.Match(string.Join("\n", h.Scripts), "rolecomplete_left\\.aspx\\?TJ=[^']*");
		Assert.True(left.Success, h.Html);
		Assert.Contains("CQF0001", h.Get(left.Value).Text);
	}

	[Fact]
	public void Operation_exception_reports_done_quantities_onto_the_tasks()
	{
		// Order of 5; rows under this slip number are cleared first.
		SeedReleased("CQR-104", 5);
		fx.Execute("DELETE FROM 生产控制_工序完工 WHERE 单据编号 = 'CQE0001'");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, "工序完工领料", "Production/Complete/roleexception.aspx");
		var head = entry.Frame("frame_main_T");
		var top = entry.Frame("frame_top").Form("roleexception_top").Toolbar("Toolbar1", "btnAdd");
		head = head.Form("roleexception_main_T").Submit();

		var opened = b.Post(new Uri(head.Url, "roleexception_main_T.aspx?db=true&txtdb=TextBox3"), head.Form("roleexception_main_T").Fields);
		var list = opened.Get("rolemateriel_chooseproduce_dialog.aspx").Frame("frame_main");
		var row = list.Document.QuerySelectorAll("tr[itemindex]").First(tr => tr.TextContent.Contains("CQR-104"));
		var lf = list.Form();
		lf["DataGridPro1_iMouseDblClickedRowIndex"] = row.GetAttribute("itemindex");
		lf["DataGridPro1_iMouseDblClickedColumnIndex"] = "0";
		Assert.True(lf.Submit().HasScript("window.returnValue='SubmitForm'"));
		head = b.Post(new Uri(head.Url, "roleexception_main_T.aspx?db=false"), opened.Form("roleexception_main_T").Fields);
		var url = System.Text.RegularExpressions.Regex.Match(string.Join("\n", head.Scripts), "roleexception_main_B\\.aspx\\?db=true&strNumber=[^']*");
		Assert.True(url.Success, head.Html);
		var lines = head.Get(url.Value);
		Assert.Contains("CQ20", lines.Text);
		var plain = new Uri(lines.Url, "roleexception_main_B.aspx?db=false&strNumber=null");
		// CQ10: 5 done (完工否 ticked), CQ20: 2 of 5 with 3 hours
		var f = lines.Form("roleexception_main_B");
		// Rows are taken by position here: row 0 is CQ10 and row 1 is CQ20. Column 6 is the done
		// box, column 7 the quantity and column 8 the hours.
		f["Name0Row6"] = "on"; f["Name0Row7"] = "5"; f["Name0Row8"] = "0";
		f["Name1Row7"] = "2"; f["Name1Row8"] = "3";

		// a quantity that is not a number is refused and nothing is written
		f["Name1Row7"] = "x";
		top = top.Form("roleexception_top").Toolbar("Toolbar2", "btnSave2");
		var r = b.Post(plain, f.Fields);
		var hf = head.Form("roleexception_main_T");
		hf["TextBox1"] = "CQE0001";
		var h = hf.Submit();
		Assert.Contains("第2行的数量或工时不是数字！", h.Alerts);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 生产控制_工序完工 WHERE 单据编号 = 'CQE0001'"));

		// The save is retried from the form of the refused answer, with the done box and the row-2
		// quantity set again.
		f = r.Form("roleexception_main_B");
		f["Name0Row6"] = "on";
		f["Name1Row7"] = "2";
		top = top.Form("roleexception_top").Toolbar("Toolbar2", "btnSave2");
		r = b.Post(plain, f.Fields);
		h = h.Form("roleexception_main_T").Submit();
		Assert.Empty(h.Alerts);
		Assert.True(h.HasScript("roleexception_main_B"), h.Html);
		r = r.Form("roleexception_main_B").Submit();
		Assert.True(r.HasScript("roleexception_top"), r.Html);

		// The done operation is saved with 主工序否 Y and a quantity of 5, the other with N, 2 and 3
		// hours. The operation rows take over the done flag and the completed 2.
		Assert.Equal("Y", fx.Scalar<string>("SELECT 主工序否 FROM 生产控制_工序完工 WHERE 单据编号 = 'CQE0001' AND 工序名称 = 'CQ10' AND 工序号 = 10 AND 数量 = 5"));
		Assert.Equal("N", fx.Scalar<string>("SELECT 主工序否 FROM 生产控制_工序完工 WHERE 单据编号 = 'CQE0001' AND 工序名称 = 'CQ20' AND 数量 = 2 AND 工时 = 3"));
		Assert.Equal("Y", fx.Scalar<string>("SELECT 是否完工 FROM 生产控制_任务工序 WHERE 生产订单号 = 'CQR-104' AND 工序名称 = 'CQ10'"));
		Assert.Equal(2m, fx.Scalar<decimal>("SELECT 完成数量 FROM 生产控制_任务工序 WHERE 生产订单号 = 'CQR-104' AND 工序名称 = 'CQ20'"));
		var left = System.Text.RegularExpressions.Regex.Match(string.Join("\n", h.Scripts), "roleexception_left\\.aspx\\?TJ=[^']*");
		Assert.True(left.Success, h.Html);
		Assert.Contains("CQE0001", h.Get(left.Value).Text);
	}

	[Fact]
	public void Operation_completion_slip_can_be_changed_again_after_a_save()
	{
		SeedReleased("CQR-105", 5);
		fx.Execute("DELETE FROM 生产控制_工序不良 WHERE 单据编号 = 'CQF0002'");
		// A slip already saved, with one CQ20 line of 1.
		fx.Execute(@"INSERT INTO 生产控制_工序不良 (单据编号, 单据日期, 单据行号, 生产订单号, 生产订单行号, 物料编号, 工序名称, 工序号, 数量, 原因码, 创建人, 创建日期)
			VALUES ('CQF0002', '2031-4-2', 1, 'CQR-105', 1, @i, 'CQ20', 20, 1, '', 'admin', '2031-4-2')", ("@i", Item));
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, "工序完工领料", "Production/Complete/rolecomplete.aspx");
		// the slip picked in the left list: the head reads it and the lines frame loads its lines
		var head = entry.Frame("frame_main_T").Get("rolecomplete_main_T.aspx?strNumber=CQF0002,2031-4-2,");
		var headPlain = new Uri(head.Url, "rolecomplete_main_T.aspx?strNumber=null");
		var lines = head.Get("rolecomplete_main_B.aspx?strNumber=CQF0002");
		var plain = new Uri(lines.Url, "rolecomplete_main_B.aspx?db=false&strNumber=null");
		var top = entry.Frame("frame_top");
		// Two rounds, 3 then 4: the second save shows the slip can be changed again after the
		// first.
		foreach (var qty in new[] { "3", "4" })
		{
			// 修改 → the lines turn into inputs, then 保存 → head (Save) → lines (end_Save) → top
			top = top.Form("rolecomplete_top").Toolbar("Toolbar1", "btnEdit1");
			lines = b.Post(plain, lines.Form("rolecomplete_main_B").Fields);
			Assert.True(lines.Form("rolecomplete_main_B").Has("Name0Row4"), lines.Html);
			head = b.Post(headPlain, head.Form("rolecomplete_main_T").Fields);
			top = top.Form("rolecomplete_top").Submit();
			var f = lines.Form("rolecomplete_main_B");
			f["Name0Row4"] = qty;
			// Save: lines, then the head without alert, then the lines and the toolbar; afterwards
			// the stored quantity must equal this round's.
			top = top.Form("rolecomplete_top").Toolbar("Toolbar2", "btnSave2");
			lines = b.Post(plain, f.Fields);
			head = b.Post(headPlain, head.Form("rolecomplete_main_T").Fields);
			Assert.Empty(head.Alerts);
			lines = lines.Form("rolecomplete_main_B").Submit();
			top = top.Form("rolecomplete_top").Submit();
			Assert.Equal(decimal.Parse(qty), fx.Scalar<decimal>("SELECT 数量 FROM 生产控制_工序不良 WHERE 单据编号 = 'CQF0002' AND 工序名称 = 'CQ20'"));
		}
	}

	[Fact]
	public void Operation_issue_slip_takes_an_empty_auxiliary_quantity_and_can_be_changed_again_after_a_save()
	{
		SeedReleased("CQR-106", 5);
		fx.Execute("DELETE FROM 仓储库存_业务子表 WHERE 单据编号 = 'CQL0002'");
		fx.Execute("DELETE FROM 仓储库存_业务主表 WHERE 单据编号 = 'CQL0002'");
		// A saved, open 8101 slip with one CQC-1 line of 1 and an auxiliary quantity of 0.
		fx.Execute("INSERT INTO 仓储库存_业务主表 (业务编号, 状态, 单据编号, 单据日期, 有无订单, 反冲类型, 采购订单号) VALUES ('8101', 'OP', 'CQL0002', '2031-4-2', 'R', 'N', 'CQR-106')");
		fx.Execute(@"INSERT INTO 仓储库存_业务子表 (业务编号, 单据编号, 行号, 物料编号, 库存单位, 调入仓库, 数量, 辅助量, 采购订单号, 采购订单行号, 工序名称)
			VALUES ('8101', 'CQL0002', 1, 'CQC-1', '件', 'CQ1', 1, 0, 'CQR-106', 1, 'CQ10')");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, "工序完工领料", "Production/Complete/rolemateriel.aspx");
		// the slip picked in the left list: the head reads it and sends the lines frame its lines
		var head = entry.Frame("frame_main_T").Get("rolemateriel_main_T.aspx?strNumber=CQL0002,2031-4-2,OP,");
		var headPlain = new Uri(head.Url, "rolemateriel_main_T.aspx?strNumber=null");
		var url = System.Text.RegularExpressions.Regex.Match(string.Join("\n", head.Scripts), "rolemateriel_main_B\\.aspx\\?strNumber=[^']*");
		Assert.True(url.Success, head.Html);
		var lines = head.Get(url.Value);
		var plain = new Uri(lines.Url, "rolemateriel_main_B.aspx?strNumber=null");
		var top = entry.Frame("frame_top");
		foreach (var qty in new[] { "3", "4" })
		{
			// 修改 → the lines turn into inputs; the auxiliary quantity is cleared; 保存 → head (Save) → lines (end_Save) → top
			top = top.Form("rolemateriel_top").Toolbar("Toolbar1", "btnEdit1");
			lines = b.Post(plain, lines.Form("rolemateriel_main_B").Fields);
			Assert.True(lines.Form("rolemateriel_main_B").Has("Name0Row8"), lines.Html);
			top = top.Form("rolemateriel_top").Submit();
			head = b.Post(headPlain, head.Form("rolemateriel_main_T").Fields);
			var f = lines.Form("rolemateriel_main_B");
			// The auxiliary box is cleared and the change posted with an empty txt; the page must
			// still answer 200.
			f["Name0Row8"] = "";
			f["Hidden1"] = "Name0Row8";                   // the cleared box posts its change (cg=true)
			lines = b.Post(new Uri(lines.Url, "rolemateriel_main_B.aspx?cg=true&txt="), f.Fields);
			Assert.Equal(200, lines.Status);
			f = lines.Form("rolemateriel_main_B");
			// The quantity is set and the auxiliary box left empty for the save, which must then
			// store this round's quantity.
			f["Name0Row7"] = qty;
			f["Name0Row8"] = "";
			top = top.Form("rolemateriel_top").Toolbar("Toolbar2", "btnSave2");
			lines = b.Post(plain, f.Fields);
			Assert.Equal(200, lines.Status);
			head = b.Post(headPlain, head.Form("rolemateriel_main_T").Fields);
			Assert.Empty(head.Alerts);
			lines = lines.Form("rolemateriel_main_B").Submit();
			top = top.Form("rolemateriel_top").Submit();
			Assert.Equal(decimal.Parse(qty), fx.Scalar<decimal>("SELECT 数量 FROM 仓储库存_业务子表 WHERE 业务编号 = '8101' AND 单据编号 = 'CQL0002' AND 物料编号 = 'CQC-1'"));
		}
	}

	[Fact]
	public void Requisition_entry_numbers_and_saves_open_requisitions_the_issue_by_requisition_picks()
	{
		fx.Execute("DELETE FROM 仓储库存_申请主表 WHERE 申请单号 LIKE 'CQA%'");
		// A fresh number series with prefix CQA for group 8100, starting at 7, is assigned to
		// admin so it shows in the prefix picker.
		fx.Execute("DELETE FROM 系统数据_单据编号 WHERE 组别 = '8100' AND 前缀 = 'CQA'");
		fx.Execute("DELETE FROM 系统数据_单据用户 WHERE 组别 = '8100' AND 前缀 = 'CQA'");
		fx.Execute("INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES ('8100', 2, 'CQA', 7, 99999, '测试', 'N', 'N')");
		fx.Execute("INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES ('8100', 2, 'CQA', 'admin', '系统管理员')");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, "领料申请", "Production/Materiel/create.aspx");
		var main = entry.Frame("frame_main");
		var top = entry.Frame("frame_top");

		// Local helper: add, pick the CQA prefix in its dialog, type the department and save. It
		// reassigns top and main, so each call starts from the pages the previous one left.
		Page Add(string dept)
		{
			top = top.Form("create_top").Toolbar("Toolbar1", "btnAdd");
			main = main.Form("create_main").Submit();
			// the prefix picker's answer: the next number of that prefix
			var m = main.Form("create_main");
			var opened = b.Post(new Uri(main.Url, "create_main.aspx?db=true"), m.Fields);
			Assert.True(opened.HasScript("prefix_choose.aspx"), opened.Html);
			var list = opened.Get("prefix_choose.aspx").Frame("frame_main");
			var row = list.Document.QuerySelectorAll("tr[itemindex]").First(tr => tr.TextContent.Contains("CQA"));
			var lf = list.Form();
			lf["DataGridPro1_iMouseDblClickedRowIndex"] = row.GetAttribute("itemindex");
			lf["DataGridPro1_iMouseDblClickedColumnIndex"] = "0";
			lf.Submit();
			// The picker's answer, posted with db=false, puts the next number of the prefix into
			// the form.
			main = b.Post(new Uri(main.Url, "create_main.aspx?db=false"), opened.Form("create_main").Fields);
			var f = main.Form("create_main");
			f["txtDept"] = dept;
			top = top.Form("create_top").Toolbar("Toolbar1", "btnSave");
			return main = f.Submit();
		}

		// an unknown department is refused and nothing is written
		var r = Add("ZZ9");
		// An unknown department is refused; the number shown is the prefix followed by 7 padded to
		// six digits.
		Assert.Contains("部门编号不存在，请重新输入！", r.Alerts);
		Assert.Equal("CQA000007", r.Form("create_main")["txtNumber"]);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_申请主表 WHERE 申请单号 LIKE 'CQA%'"));
		var f = r.Form("create_main");
		// Saved again with department 01 and no new add, the requisition keeps CQA000007.
		f["txtDept"] = "01";
		top = top.Form("create_top").Toolbar("Toolbar1", "btnSave");
		main = f.Submit();
		Assert.Empty(main.Alerts);
		// The next add draws CQA000008, and an empty department is accepted.
		r = Add("");
		Assert.Empty(r.Alerts);
		Assert.Equal("01", fx.Scalar<string>("SELECT 部门编号 FROM 仓储库存_申请主表 WHERE 申请单号 = 'CQA000007' AND 状态 = 'OP'"));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_申请主表 WHERE 申请单号 = 'CQA000008' AND 状态 = 'OP'"));

		// 领料单(按申请)'s requisition picker lists the open requisitions
		Assert.Contains("CQA000008", b.Get("inventory/Production/application_choose_main.aspx").Text);

		// 删除 of the selected requisition, confirmed
		int index = Jobs.RowIndex(main, "申请单号", "CQA000008");
		Assert.True(index >= 0, main.Text);
		f = main.Form("create_main");
		f["DataGridPro1_iMouseClickedRowIndex"] = index.ToString();
		f["DataGridPro1_bCtrl"] = "false";
		f["DataGridPro1_bShift"] = "false";
		main = f.Submit();
		var t = top.Form("create_top").Toolbar("Toolbar1", "btnDelete");
		// Delete answers with a script that posts the toolbar with Event=Delete, as the confirm
		// would; that answer then names the main frame, which is submitted again.
		Assert.True(t.HasScript("create_top.aspx?Event=Delete"), t.Html);
		top = b.Post(new Uri(t.Url, "create_top.aspx?Event=Delete"), t.Form("create_top").Fields);
		Assert.True(top.HasScript("create_main"), top.Html);
		main = main.Form("create_main").Submit();
		// Only the selected requisition is gone; the other stays.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_申请主表 WHERE 申请单号 = 'CQA000008'"));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_申请主表 WHERE 申请单号 = 'CQA000007'"));
	}
}
