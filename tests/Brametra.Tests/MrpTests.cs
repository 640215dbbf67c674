/*
 * Drives the MRP preparation, forecast-source and BOM-plan pages through the shared fixture's
 * browser and checks what they wrote to the database. Each fact seeds its rows through fx.Execute,
 * logs in, opens its page with Jobs.OpenEntry and then acts as the frames' scripts do: a field is
 * set in one frame's form, a toolbar button is clicked in another frame, and only then is the
 * first form submitted, because the click returns just the script that would submit it. Item and
 * Forecast recreate items, bills and forecast lines; Range, TickAndSave, State and Demand serve
 * the close and reopen pages. Results are read back with fx.Scalar and fx.Query.
 */
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// PlanManage/MrpPreparative (MRP准备): the checks and settings run before MRP; MrpSource (MRP来源): forecast
/// sales entered, closed, reopened, queried and printed, sales orders as demand; BomPlan (BOM计划): the
/// demand exploded through the bills into the supply/demand plan and printed. Each job from its menu
/// entry. Keys start with "MR" so no other module's rows are touched.
/// </summary>
[Collection("brametra")]
public class MrpTests
{
	/// <summary>
	/// Shared by every class of the collection; it runs the SQL, logs in and hands out browsers, so
	/// rows one fact leaves behind are seen by the next.
	/// </summary>
	readonly BrametraFixture fx;
	public MrpTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Menu group under which Jobs.OpenEntry finds the preparative pages; the forecast and BOM
	/// facts pass their own group names.
	/// </summary>
	const string Group = "MRP准备";

	/// <summary>
	/// Fetches the named child frame and fails at once on any status but 200, so a broken frame is
	/// reported at its own load rather than as a missing field later.
	/// </summary>
	static Page Frame(Page entry, string name)
	{
		var f = entry.Frame(name);
		Assert.Equal(200, f.Status);
		return f;
	}

	/// <summary>Clicks the toolbar button of frame01, then posts the frame the toolbar submits, as its
	/// script would; a background calculation is polled as startRefresh() does until it reports.</summary>
	static Page Run(Page entry, string button, string form)
	{
		// The toolbar click only answers with script; asserting that it names the given form
		// confirms which frame to submit next, and the message lists every script when it does
		// not.
		var top = Frame(entry, "frame01").Form().Toolbar("Toolbar1", button);
		Assert.True(top.HasScript(form), string.Join("\n", top.Scripts));
		var r = Frame(entry, "frame02").Form().Submit();
		// Polls at most 30 times at 500 ms, about 15 seconds, and stops on the first alert or once
		// the page no longer schedules startRefresh(). After 30 rounds the last page is returned
		// as it is, so the caller's alert assertion is what fails.
		for (int i = 0; i < 30 && r.Alerts.Count == 0 && r.HasScript("startRefresh()"); i++)
		{
			Thread.Sleep(500);
			r = r.Form().Submit();
		}
		return r;
	}

	/// <summary>
	/// Deletes before inserting so a rerun never meets the item's earlier rows; every item made
	/// here is 购制 'M' with 使用状态 1 and the given MRP提前期.
	/// </summary>
	void Item(string no, string name, int lead)
	{
		fx.Execute("DELETE FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", no));
		fx.Execute("DELETE FROM 物料档案_控制档案 WHERE 物料编号 = @n", ("@n", no));
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 购制) VALUES (@n, @m, '', 'M')", ("@n", no), ("@m", name));
		fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, MRP提前期, 使用状态) VALUES (@n, @l, 1)", ("@n", no), ("@l", lead));
	}

	[Fact]
	public void Warehouse_setting_lists_the_warehouses_from_the_number_given()
	{
		// Clears every MRW warehouse so only the two inserted below carry that prefix, whatever
		// earlier runs left.
		fx.Execute("DELETE FROM 仓储库存_仓库编号 WHERE 仓库编号 LIKE 'MRW%'");
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称, 需求计算) VALUES ('MRW1', 'MRP原料仓', '1')");
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称, 需求计算) VALUES ('MRW2', '废品仓', '0')");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, "PlanManage/MrpPreparative/Depot.aspx");
		// The list form is taken before the toolbar click and submitted after it, the order in
		// which frame01's script submits frame02.
		var list = Frame(entry, "frame02").Form();
		list["TextBox1"] = "MRW1";
		Frame(entry, "frame01").Form().Toolbar("Toolbar1", "btnQuery");
		var rows = list.Submit().Text;

		// Each grid row reads as number, name and the 需求计算 flag, '1' shown as Y and '0' as N; MRW2
		// is listed although the query starts at MRW1, since the list runs from the number given
		// onward.
		Assert.Contains("MRW1MRP原料仓Y", rows);
		Assert.Contains("MRW2废品仓N", rows);
	}

	[Fact]
	public void Lead_time_calculation_keeps_the_longest_cumulative_lead_time()
	{
		// Parent lead 300 and component lead 700 give a cumulative path of 1000.
		Item("MRL-P", "长周期成品", 300);
		Item("MRL-C", "长周期部件", 700);
		fx.Execute("DELETE FROM 产品结构_结构文件 WHERE 父项编号 = 'MRL-P'");
		// One bill line joins the two items, so the longest path runs through MRL-C.
		fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量, 使用数量) VALUES ('MRL-P', 'MRL-C', 1, 1)");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, "PlanManage/MrpPreparative/Leadtime.aspx");

		// Leadtime02's 计算 submits frame01, which starts the calculation and polls until it reports
		var bottom = Frame(entry, "frame02").Form().Toolbar("Toolbar1", "btnCalculate");
		Assert.True(bottom.HasScript("leadtime01"), string.Join("\n", bottom.Scripts));
		var r = Frame(entry, "frame01").Form().Submit();
		// Here the loop waits on the alert alone, up to 30 rounds of 500 ms, without looking for
		// startRefresh().
		for (int i = 0; i < 30 && r.Alerts.Count == 0; i++) { Thread.Sleep(500); r = r.Form().Submit(); }

		Assert.Contains("数据处理成功", r.Alerts);
		// 300 for MRL-P plus 700 for MRL-C gives 1000; the calculation stores it, with the top
		// item of that path, in the parameter row keyed '1'.
		Assert.Equal(1000, fx.Scalar<int>("SELECT 最长提前期 FROM 计划管理_计划参数 WHERE 关键字 = '1'"));
		Assert.Equal("MRL-P", fx.Scalar<string>("SELECT 物料编号 FROM 计划管理_计划参数 WHERE 关键字 = '1'").Trim());
	}

	[Fact]
	public void Abnormal_stock_check_lists_negative_stock_and_filters_the_MRP_warehouses()
	{
		Item("MRA-1", "负库存件", 1);
		fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 物料编号 = 'MRA-1'");
		fx.Execute("DELETE FROM 仓储库存_仓库编号 WHERE 仓库编号 IN ('MRA', 'MRB')");
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称, 需求计算) VALUES ('MRA', '计划仓', '1')");
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称, 需求计算) VALUES ('MRB', '寄存仓', '0')");
		// The same item is negative in both warehouses: −5 where 需求计算 is '1' and −2 where it is
		// '0'.
		fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 现有数量) VALUES ('MRA-1', 'MRA', -5)");
		fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 现有数量) VALUES ('MRA-1', 'MRB', -2)");
		try
		{
			var b = fx.Login();
			var entry = Jobs.OpenEntry(b, Group, "PlanManage/MrpPreparative/abnormity.aspx");
			var list = Frame(entry, "frame02").Form();
			list["TextBox1"] = "MRA-1";
			Frame(entry, "frame01").Form().Toolbar("Toolbar1", "btnQuery");
			var all = list.Submit();
			// Unfiltered, the list shows the item with MRA and also names MRB.
			Assert.Contains("MRA-1负库存件MRA", all.Text);
			Assert.Contains("MRB", all.Text);

			var f = all.Form();
			// Ticking chkPrlo and posting it back keeps only warehouses counted by MRP, so the MRB
			// line goes.
			f.Check("chkPrlo");
			var mrp = f.PostBack("chkPrlo");
			Assert.Contains("MRA-1负库存件MRA", mrp.Text);
			Assert.DoesNotContain("MRB", mrp.Text);

			// nothing negative from a number after every item: the code says so
			list = Frame(entry, "frame02").Form();
			list["TextBox1"] = "ZZZZZZZZ";
			Frame(entry, "frame01").Form().Toolbar("Toolbar1", "btnQuery");
			Assert.Contains("指定范围内无异常库存", list.Submit().Alerts);
		}
		finally
		{
			// negative stock stops month-end closing (inventory): it must not outlive the test
			fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 物料编号 = 'MRA-1'");
		}
	}

	[Fact]
	public void Items_without_a_bill_are_listed_from_the_number_given()
	{
		Item("MRN-1", "无结构自制件", 1);
		// With no bill lines under MRN-1, the item counts as a made item without a bill.
		fx.Execute("DELETE FROM 产品结构_结构文件 WHERE 父项编号 = 'MRN-1'");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, "PlanManage/MrpPreparative/Nobill.aspx");
		var list = Frame(entry, "frame02").Form();
		list["TextBox1"] = "MRN-1";
		var top = Frame(entry, "frame01").Form().Toolbar("Toolbar1", "btnQuery");
		// The toolbar's script must submit the nobill02 list, the frame whose form carries
		// TextBox1.
		Assert.True(top.HasScript("nobill02"), string.Join("\n", top.Scripts));
		var listed = list.Submit();
		Assert.Empty(listed.Alerts);                         // the grid binds the list's 说明内容
		Assert.Contains("MRN-1无结构自制件", listed.Text);
		Assert.Contains("无物料清单", listed.Text);
	}

	[Fact]
	public void Plan_task_check_clears_the_tasks_MRP_cannot_use()
	{
		Item("MRT-1", "计划件", 1);
		fx.Execute("DELETE FROM 计划管理_MRP准备 WHERE 准备编号 LIKE 'MRT%'");
		// Three task lines: a usable one, one whose item exists in no item table, and one with
		// quantity 0.
		fx.Execute("INSERT INTO 计划管理_MRP准备 (准备编号, 行号, 物料编号, 需求数量, 需求日期) VALUES ('MRT1', 1, 'MRT-1', 10, '2031-05-01')");
		fx.Execute("INSERT INTO 计划管理_MRP准备 (准备编号, 行号, 物料编号, 需求数量, 需求日期) VALUES ('MRT1', 2, 'MRT-GONE', 10, '2031-05-01')");
		fx.Execute("INSERT INTO 计划管理_MRP准备 (准备编号, 行号, 物料编号, 需求数量, 需求日期) VALUES ('MRT1', 3, 'MRT-1', 0, '2031-05-01')");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, "PlanManage/MrpPreparative/Plantask.aspx");

		var r = Run(entry, "btnCalculate", "plantask02");

		Assert.Contains("数据处理成功", r.Alerts);
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 计划管理_MRP准备 WHERE 准备编号 = 'MRT1'"));
	}

	[Fact]
	public void Scheduling_parameters_save_the_freeze_and_cutoff_dates_and_refuse_a_past_one()
	{
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, "PlanManage/MrpPreparative/source.aspx");
		var page = Frame(entry, "frame01");

		var past = page.Form();
		// A freeze date three days back is refused when txtSdate posts back, before anything is
		// saved.
		past["txtSdate"] = DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd");
		Assert.Contains("输入日期不可小于今天", past.PostBack("txtSdate").Alerts);

		var f = page.Form();
		f["txtSdate"] = DateTime.Today.AddDays(7).ToString("yyyy-MM-dd");
		f["txtEdate"] = DateTime.Today.AddDays(60).ToString("yyyy-MM-dd");
		// Radio value "2" is stored as 需求来源 2 in the row keyed '2'.
		f.Check("RadioButtonList1", true, "2");
		var r = f.Toolbar("Toolbar1", "btnSave");

		// The alert carries the affected-row count, tab-separated; 1 means the single parameter
		// row was updated.
		Assert.Contains("受影响的行数\t1", r.Alerts);
		var row = fx.Query("SELECT 需求来源, 冻结日期, 截止日期 FROM 计划管理_排程参数 WHERE 关键字 = '2'").Rows[0];
		Assert.Equal(2, Convert.ToInt32(row["需求来源"]));
		Assert.Equal(DateTime.Today.AddDays(7), Convert.ToDateTime(row["冻结日期"]));
		Assert.Equal(DateTime.Today.AddDays(60), Convert.ToDateTime(row["截止日期"]));
	}

	// ---- MRP来源 and BOM计划 --------------------------------------------------------------------

	/// <summary>Forecast document <paramref name="no"/> with lines (item, quantity, due day), as 预测销售录入
	/// saves them (状态 N), and the item MRQ-1 made from two MRQ-2.</summary>
	void Forecast(string no, params (string Item, int Qty, DateTime Due)[] lines)
	{
		// MRQ-1 and MRQ-2 are inserted only when absent and never deleted, so every forecast fact
		// shares them: made items, default warehouse MRW1, planned by MRP with lead 3, sold and
		// stocked in 台.
		foreach (var (item, name) in new[] { ("MRQ-1", "预测成品"), ("MRQ-2", "预测部件") })
			if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", item)) == 0)
			{
				fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 购制, 缺省仓库) VALUES (@n, @m, '', 'M', 'MRW1')", ("@n", item), ("@m", name));
				fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 计划方法, MRP提前期, 使用状态) VALUES (@n, 'MRP', 3, 1)", ("@n", item));
				fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 销售单位, 库存单位) VALUES (@n, '台', '台')", ("@n", item));
			}
		// The bill MRQ-1 → MRQ-2 with quantity 2 is likewise written once; a parent that already
		// has bill lines keeps them.
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 产品结构_结构文件 WHERE 父项编号 = 'MRQ-1'") == 0)
			fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量, 使用数量) VALUES ('MRQ-1', 'MRQ-2', 2, 2)");
		// Clearing the forecast and its 供需展开 rows makes a call without lines leave the number
		// unused.
		fx.Execute("DELETE FROM 计划管理_预测销售 WHERE 预测单号 = @n", ("@n", no));
		fx.Execute("DELETE FROM 计划管理_供需展开 WHERE 预测单号 = @n", ("@n", no));
		// Lines are numbered from 1 in argument order, each with the due day as both 完工日期 and
		// 供应日期.
		int line = 1;
		foreach (var (item, qty, due) in lines)
			fx.Execute("INSERT INTO 计划管理_预测销售 (状态, 预测单号, 行号, 完工日期, 物料编号, 供应日期, 数量) VALUES ('N', @n, @l, @d, @i, @d, @q)",
				("@n", no), ("@l", line++), ("@d", due), ("@i", item), ("@q", qty));
	}

	/// <summary>查询 of a close/reopen page: the range dialog (input03 -> input0301) hands the range back and
	/// the page lists what it holds.</summary>
	static Page Range(Page page, string from, string to)
	{
		var r = page.Form().Toolbar("Toolbar1", "btnQuery");
		// The query button must open input03.aspx; the dialog is fetched straight from that URL.
		Assert.True(r.HasScript("input03.aspx"), string.Join("\n", r.Scripts));
		var d = r.Get("input03.aspx").Frame("frame_dialog").Form();
		d["txtIDStart"] = from;
		d["txtIDEnd"] = to;
		// Jobs.Returned confirms the dialog handed its range back to the opener.
		Assert.True(Jobs.Returned(d.Toolbar("Toolbar1", "btnOK")));
		// Resubmitting the page lists the range the dialog handed back.
		return r.Form().Submit();
	}

	/// <summary>Ticks the grid's check box in the row of <paramref name="key"/> (first column) and saves.</summary>
	static Page TickAndSave(Page list, params string[] keys)
	{
		var f = list.Form();
		foreach (var key in keys)
		{
			// RowIndex gives the zero-based data row of the first row whose 预测单号 column holds the
			// key, so a document with several lines ticks only its first row.
			int i = Jobs.RowIndex(list, "预测单号", key);
			Assert.True(i >= 0, key + " not listed:\n" + list.Text);
			// The check box name carries the row as two digits after ctl: row 0 gives ctl01 and
			// row 9 gives ctl10.
			f.Check("DataGridPro1$theDataGrid$ctl" + (i + 1).ToString("00") + "$ckSet");
		}
		return f.Toolbar("Toolbar1", "btnSave");
	}

	/// <summary>
	/// The state is trimmed before it is compared with "N" or "09".
	/// </summary>
	string State(string no, int line) => fx.Scalar<string>("SELECT 状态 FROM 计划管理_预测销售 WHERE 预测单号 = @n AND 行号 = @l", ("@n", no), ("@l", line)).Trim();
	/// <summary>
	/// Counts only 令单形态 '6' rows of 供需展开, the demand rows written for forecast lines.
	/// </summary>
	int Demand(string no) => fx.Scalar<int>("SELECT COUNT(*) FROM 计划管理_供需展开 WHERE 预测单号 = @n AND 令单形态 = '6'", ("@n", no));

	[Fact]
	public void Forecast_entry_saves_two_lines_and_refuses_a_number_in_use()
	{
		// The first call makes sure MRQ-1 and MRQ-2 exist; the second puts one line on MRE000001
		// so that number is in use.
		Forecast("MRE000001");
		// MRE000002 is cleared so the second 增加 can take it.
		fx.Execute("DELETE FROM 计划管理_预测销售 WHERE 预测单号 = 'MRE000002'");
		fx.Execute("DELETE FROM 计划管理_供需展开 WHERE 预测单号 = 'MRE000002'");
		Forecast("MRE000001", ("MRQ-1", 1, new DateTime(2031, 1, 1)));
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, "MRP来源", "PlanManage/MrpSource/input.aspx");
		var top = Frame(entry, "frame00");
		var grid = Frame(entry, "frame02");

		// 增加 with a number in use
		var f = grid.Form();
		f["txtPreNo"] = "MRE000001";
		top.Form().Toolbar("Toolbar1", "btnAdd");
		// Adding an existing number gives the 资料重复 alert when the grid form is submitted after the
		// click.
		Assert.Contains("资料重复！", f.Submit().Alerts);

		f = grid.Form();
		f["txtPreNo"] = "MRE000002";
		top = top.Form().Toolbar("Toolbar1", "btnAdd");
		grid = f.Submit();
		Assert.Empty(grid.Alerts);
		// 增行 saves the line filled before it and adds an empty one; 保存 (保存增加) saves the last
		top = top.Form().Submit();                           // ValueIsNotRepeat enables 增行
		var lines = grid.Form();
		foreach (var (item, qty, due) in new[] { ("MRQ-1", "5", "2031-6-1"), ("MRQ-2", "8", "2031-7-1") })
		{
			top = top.Form().Toolbar("Toolbar1", "btnAddRow");
			grid = lines.Submit();
			Assert.Empty(grid.Alerts);
			// Collects the grid's text box names in page order; the new line's cells are taken
			// from the end: ^7 the item, ^3 the quantity, ^2 and ^1 the two dates.
			var cells = System.Text.RegularExpressions.Regex.Matches(grid.Html, "name=\"(DataGridPro1\\$theDataGrid\\$ctl\\d+\\$ctl\\d+)\"").Select(m => m.Groups[1].Value).ToList();
			lines = grid.Form();
			lines[cells[^7]] = item;
			lines[cells[^3]] = qty;
			lines[cells[^2]] = due;
			lines[cells[^1]] = due;
		}
		// Clicking 保存 first and then submitting the grid saves the line still in the grid.
		top.Form().Toolbar("Toolbar1", "btnSave");
		Assert.Empty(lines.Submit().Alerts);

		var rows = fx.Query("SELECT 行号, 物料编号, 数量, 状态 FROM 计划管理_预测销售 WHERE 预测单号 = 'MRE000002' ORDER BY 行号");
		Assert.Equal(2, rows.Rows.Count);
		Assert.Equal("MRQ-2", rows.Rows[1]["物料编号"].ToString().Trim());
		Assert.Equal(8m, Convert.ToDecimal(rows.Rows[1]["数量"]));
		Assert.Equal("N", rows.Rows[0]["状态"].ToString().Trim());
		// Two demand rows, one for each saved line, show the save writes 供需展开 as well as 预测销售.
		Assert.Equal(2, Demand("MRE000002"));
	}

	/// <summary>The column the grid's cell script (txtTemplateOnChange, txtTemplateMouseDblClick) posts for a
	/// text box in cell <paramref name="cell"/> of its row, computed as the script computes it.</summary>
	static string PostedColumn(Page grid, int cell)
	{
		// The cell script adds a constant to cellIndex, or nothing; the regex takes that constant
		// from the scripts.
		var m = System.Text.RegularExpressions.Regex.Match(string.Join("\n", grid.Scripts), @"ColumnIndex= event\.srcElement\.parentElement\.cellIndex(\+(\d+))? ;");
		Assert.True(m.Success, "no cell script");
		// For instance cell 1 with "cellIndex+1" posts column "2", and with no offset it posts
		// "1".
		return (cell + (m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0)).ToString();
	}

	[Fact]
	public void Forecast_entry_puts_a_typed_and_a_picked_item_in_their_cells_and_refuses_an_unknown_one()
	{
		Forecast("MRE000003");
		// Putting MRQ-2 in class MRE lets the chooser opened with materID=MRE list it.
		fx.Execute("UPDATE 物料档案_基本档案 SET 物料分类 = 'MRE' WHERE 物料编号 = 'MRQ-2'");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, "MRP来源", "PlanManage/MrpSource/input.aspx");
		var top = Frame(entry, "frame00");
		var grid = Frame(entry, "frame02");
		var f = grid.Form();
		f["txtPreNo"] = "MRE000003";
		top = top.Form().Toolbar("Toolbar1", "btnAdd");
		grid = f.Submit();
		top = top.Form().Submit();
		List<string> Cells() => System.Text.RegularExpressions.Regex.Matches(grid.Html, "name=\"(DataGridPro1\\$theDataGrid\\$ctl\\d+\\$ctl\\d+)\"").Select(m => m.Groups[1].Value).ToList();
		// the item cell of the last line (8 cells: 行号 物料编号 物料名称 产品配制 销售单位 数量 完工日期 供应日期)
		// typed in: its change script posts the cell
		Page Type(string item)
		{
			var lines = grid.Form();
			lines[Cells()[^7]] = item;
			// The row index is the cell count over 8, less one; 16 cells give row 1, the second
			// line.
			lines["iHiddenTextChangeRowIndex"] = (Cells().Count / 8 - 1).ToString();
			lines["iHiddenTextChangeColumnIndex"] = PostedColumn(grid, 1);
			return grid = lines.Submit();
		}
		Form Fill(string qty, string due)
		{
			var lines = grid.Form();
			lines[Cells()[^3]] = qty;
			lines[Cells()[^2]] = due;
			lines[Cells()[^1]] = due;
			return lines;
		}

		// line 1: the item typed in; 增行 saves it
		top = top.Form().Toolbar("Toolbar1", "btnAddRow");
		grid = grid.Form().Submit();
		Assert.Empty(Type("MRQ-1").Alerts);
		// The name cell, ^6, is filled by the server from the typed item.
		Assert.Equal("预测成品", grid.Form()[Cells()[^6]]);
		top = top.Form().Toolbar("Toolbar1", "btnAddRow");
		grid = Fill("5", "2031-6-1").Submit();
		Assert.Empty(grid.Alerts);
		// line 2: an unknown item is refused; the item is picked with a double-click on its cell
		Assert.Contains("物料编号不存在，重新输入！", Type("MRQ-NONE").Alerts);
		var dbl = grid.Form();
		// Row 1, the second line, is double-clicked on its item cell.
		dbl["iHiddenMouseDblClickedRowIndex"] = "1";
		dbl["iHiddenMouseDblClickedColumnIndex"] = PostedColumn(grid, 1);
		// The double click answers with script opening mater.aspx; the chooser's list page is
		// fetched directly below.
		Assert.True((grid = dbl.Submit()).HasScript("mater.aspx"));
		var pick = b.Get("PlanManage/MrpSource/mater02.aspx?materID=MRE");
		var pf = pick.Form();
		// Ticks the check box of the first table row whose text contains MRQ-2.
		pf.Check(pick.Document.QuerySelectorAll("tr").First(tr => tr.TextContent.Contains("MRQ-2")).QuerySelector("input[type=checkbox]").GetAttribute("name"));
		Assert.True(Jobs.Returned(pf.Submit()));
		// Resubmitting the grid brings the chosen item into the line's cells.
		grid = grid.Form().Submit();
		Assert.Equal("MRQ-2", grid.Form()[Cells()[^7]]);
		Assert.Equal("预测部件", grid.Form()[Cells()[^6]]);
		top = top.Form().Toolbar("Toolbar1", "btnSave");
		Assert.Empty(Fill("8", "2031-7-1").Submit().Alerts);

		var rows = fx.Query("SELECT 物料编号, 数量 FROM 计划管理_预测销售 WHERE 预测单号 = 'MRE000003' ORDER BY 行号").Rows.Cast<System.Data.DataRow>();
		Assert.Equal(new[] { "MRQ-1 5", "MRQ-2 8" }, rows.Select(r => r[0].ToString().Trim() + " " + Convert.ToInt32(r[1])));
	}

	[Fact]
	public void Forecast_entry_opens_the_configuration_choice_for_the_item_of_a_double_clicked_configuration_cell()
	{
		fx.Execute("DELETE FROM 物料档案_设计档案 WHERE 物料编号 = 'MRQ-C'");
		fx.Execute("DELETE FROM 物料档案_数量档案 WHERE 物料编号 = 'MRQ-C'");
		// MRQ-C is made through Item and then given a quantity record and a design record with
		// product series MRSER; the finally block removes the design record.
		Item("MRQ-C", "配置成品", 3);
		fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 销售单位, 库存单位) VALUES ('MRQ-C', '台', '台')");
		fx.Execute("INSERT INTO 物料档案_设计档案 (物料编号, 产品系列) VALUES ('MRQ-C', 'MRSER')");
		Forecast("MRE000005", ("MRQ-C", 2, new DateTime(2031, 6, 1)));
		try
		{
			var b = fx.Login();
			var entry = Jobs.OpenEntry(b, "MRP来源", "PlanManage/MrpSource/input.aspx");
			var grid = Frame(entry, "frame02");
			var f = grid.Form();
			f["txtPreNo"] = "MRE000005";
			// 修改 loads the existing document into the grid rather than starting a new one.
			Frame(entry, "frame00").Form().Toolbar("Toolbar1", "btnEdit");
			grid = f.Submit();
			var dbl = grid.Form();
			dbl["iHiddenMouseDblClickedRowIndex"] = "0";
			// Cell 3 of row 0 is the 产品配制 cell; its double click must open chooseitem.dialog.aspx.
			dbl["iHiddenMouseDblClickedColumnIndex"] = PostedColumn(grid, 3);
			Assert.True(dbl.Submit().HasScript("chooseitem.dialog.aspx"));
		}
		finally
		{
			fx.Execute("DELETE FROM 计划管理_预测销售 WHERE 预测单号 = 'MRE000005'");
			fx.Execute("DELETE FROM 计划管理_供需展开 WHERE 预测单号 = 'MRE000005'");
			fx.Execute("DELETE FROM 物料档案_设计档案 WHERE 物料编号 = 'MRQ-C'");
		}
	}

	[Fact]
	public void Closing_and_reopening_forecast_lines_takes_their_demand_out_and_back()
	{
		Forecast("MRC000001", ("MRQ-1", 5, new DateTime(2031, 6, 1)), ("MRQ-2", 8, new DateTime(2031, 7, 1)));
		fx.Execute("INSERT INTO 计划管理_供需展开 (物料编号, 供需日期, 优先级别, 令单形态, 审核单号, 审核行号, 预测单号, 预测行号, MPS件, 净需求量) VALUES ('MRQ-1', '2031-06-01', 0, '6', '*********', 0, 'MRC000001', 1, 'N', 5)");
		var b = fx.Login();

		var close = Range(Frame(Jobs.OpenEntry(b, "MRP来源", "PlanManage/MrpSource/closerow.aspx"), "frame01"), "MRC000001", "MRC000001");
		var r = TickAndSave(close, "MRC000001");
		Assert.Equal("09", State("MRC000001", 1));
		Assert.Equal("N", State("MRC000001", 2));
		Assert.Equal(0, Demand("MRC000001"));

		var reopen = Range(Frame(Jobs.OpenEntry(b, "MRP来源", "PlanManage/MrpSource/revertrow.aspx"), "frame01"), "MRC000001", "MRC000001");
		// The reopen page lists only the closed line, so one check box is shown.
		Assert.Equal(1, reopen.Document.QuerySelectorAll("input[type=checkbox]").Length);
		TickAndSave(reopen, "MRC000001");
		Assert.Equal("N", State("MRC000001", 1));
		// Reopening sets the state back to N and writes one demand row again.
		Assert.Equal(1, Demand("MRC000001"));
	}

	[Fact]
	public void Closing_a_forecast_line_after_an_MRP_run_takes_its_demand_out_of_the_run_and_the_next()
	{
		Forecast("MRC000002", ("MRQ-1", 5, DateTime.Today.AddDays(30)), ("MRQ-1", 3, DateTime.Today.AddDays(31)));
		// Switches the demand source so the MRP run reads forecast lines.
		fx.Execute("UPDATE 计划管理_排程参数 SET 需求来源 = 3 WHERE 关键字 = '2'");   // 预测销售 and sales orders
		var b = fx.Login();
		void RunMrp()
		{
			// The calculation is started from the 物料需求计划 group's page and must alert that the
			// spread is done.
			var done = Jobs.OpenEntry(b, "物料需求计划", "PlanManage/MrpManage/count.aspx").Frame("frame_main").Form().Toolbar("Toolbar1", "btnCalculate");
			Assert.Contains("展开完毕!\n", done.Alerts);
		}
		RunMrp();
		// The run writes one demand row for each of the two open lines.
		Assert.Equal(2, Demand("MRC000002"));

		TickAndSave(Range(Frame(Jobs.OpenEntry(b, "MRP来源", "PlanManage/MrpSource/closerow.aspx"), "frame01"), "MRC000002", "MRC000002"), "MRC000002");
		Assert.Equal("09", State("MRC000002", 1));
		Assert.Equal(1, Demand("MRC000002"));
		RunMrp();
		// A second run still gives 1, since the closed line is no longer read.
		Assert.Equal(1, Demand("MRC000002"));
	}

	[Fact]
	public void Closing_and_reopening_forecast_documents_acts_on_every_line()
	{
		Forecast("MRD000001", ("MRQ-1", 5, new DateTime(2031, 6, 1)), ("MRQ-2", 8, new DateTime(2031, 7, 1)));
		Forecast("MRD000002", ("MRQ-1", 3, new DateTime(2031, 8, 1)));
		var b = fx.Login();

		// The range covers both documents, but only MRD000001 is ticked.
		var close = Range(Frame(Jobs.OpenEntry(b, "MRP来源", "PlanManage/MrpSource/closereport.aspx"), "frame01"), "MRD000001", "MRD000002");
		TickAndSave(close, "MRD000001");
		Assert.Equal("09", State("MRD000001", 1));
		Assert.Equal("09", State("MRD000001", 2));
		// Every line of the ticked document is closed; the unticked document keeps state N.
		Assert.Equal("N", State("MRD000002", 1));

		var reopen = Range(Frame(Jobs.OpenEntry(b, "MRP来源", "PlanManage/MrpSource/revertreport.aspx"), "frame01"), "MRD000001", "MRD000002");
		TickAndSave(reopen, "MRD000001");
		Assert.Equal("N", State("MRD000001", 2));
		// Forecast wrote no demand rows, so both rows here were written by reopening the
		// document's two lines.
		Assert.Equal(2, Demand("MRD000001"));
	}

	[Fact]
	public void Forecast_query_lists_the_documents_and_a_picked_one_s_lines()
	{
		Forecast("MRG000001", ("MRQ-1", 5, new DateTime(2031, 6, 1)), ("MRQ-2", 8, new DateTime(2031, 7, 1)));
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, "MRP来源", "PlanManage/MrpSource/query.aspx");
		var list = Frame(entry, "frame02");
		var lines = Frame(entry, "frame03");
		var r = Frame(entry, "frame01").Form().Toolbar("Toolbar1", "btnQuery");
		Assert.True(r.HasScript("query04.aspx"), string.Join("\n", r.Scripts));
		// The query dialog is given only a start number.
		var d = r.Get("query04.aspx").Frame("frame_dialog").Form();
		d["txtStart"] = "MRG000001";
		Assert.True(Jobs.Returned(d.Toolbar("Toolbar1", "btnOk")));

		// The document list is frame02 and its lines show in frame03, which serves as the Job's
		// Top for SelectRow.
		var job = new Job { Entry = entry, Top = lines, Main = list.Form().Submit() };
		Assert.Contains("MRG000001", job.Main.Text);
		Jobs.SelectRow(job, "预测单号", "MRG000001");
		// The line reads item, name and quantity with four decimals, 8 shown as 8.0000.
		Assert.Contains("MRQ-2预测部件8.0000", job.Top.Text);
	}

	[Fact]
	public void Forecast_print_hands_the_number_range_to_the_report()
	{
		var b = fx.Login();
		var f = Frame(Jobs.OpenEntry(b, "MRP来源", "PlanManage/MrpSource/print.aspx"), "frame_dialog").Form();
		f["txtStart"] = "MRP000001";
		f["txtEnd"] = "MRP000009";
		var preview = f.Toolbar("Toolbar1", "btnPrint");
		// Printing leads to the common print preview page, whose main frame shows the report file
		// and its parameters.
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		Assert.Contains("/src/PlanManage/MrpSource/CrystalReport1.rpt", shown);  // the mapped file, not the URL
		Assert.Contains("预测单号范围", shown);
		// The range reaches the report as "start .. end".
		Assert.Contains("MRP000001 .. MRP000009", shown);
	}

	[Fact]
	public void Sales_order_search_lists_open_orders_of_items_not_planned_by_MPS()
	{
		Forecast("MRH000001");
		fx.Execute("DELETE FROM 销售订单_订单子表 WHERE 销售订单号 LIKE 'MRS%'");
		fx.Execute("DELETE FROM 物料档案_控制档案 WHERE 物料编号 = 'MRQ-M'");
		// MRQ-M has only a control record with 计划方法 MPS.
		fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 计划方法, 使用状态) VALUES ('MRQ-M', 'MPS', 1)");
		// Three order lines: an open MRQ-1 line, an open MRQ-M line and a closed (CL) order.
		foreach (var (no, line, item, state) in new[] { ("MRS0001", 1, "MRQ-1", "OP"), ("MRS0001", 2, "MRQ-M", "OP"), ("MRS0002", 1, "MRQ-1", "CL") })
			fx.Execute("INSERT INTO 销售订单_订单子表 (销售订单号, 行号, 物料编号, 数量, 状态, 预完工日) VALUES (@n, @l, @i, 12, @s, '2031-06-15')",
				("@n", no), ("@l", line), ("@i", item), ("@s", state));
		try
		{
			var b = fx.Login();
			var entry = Jobs.OpenEntry(b, "MRP来源", "PlanManage/MrpSource/search.aspx");
			var list = Frame(entry, "frame02");
			var lines = Frame(entry, "frame03");
			var r = Frame(entry, "frame01").Form().Toolbar("Toolbar1", "btnQuery");
			var d = r.Get("search04.aspx").Frame("frame_dialog").Form();
			d["txtStart"] = "MRS0001";
			d["txtEnd"] = "MRS0009";
			Assert.True(Jobs.Returned(d.Toolbar("Toolbar1", "btnOk")));

			var job = new Job { Entry = entry, Top = lines, Main = list.Form().Submit() };
			Assert.Contains("MRS0001", job.Main.Text);
			// The closed order is left out of the list.
			Assert.DoesNotContain("MRS0002", job.Main.Text);
			Jobs.SelectRow(job, "销售订单号", "MRS0001");
			Assert.Contains("MRQ-1", job.Top.Text);
			// The open MPS item's line is left out of the order's lines.
			Assert.DoesNotContain("MRQ-M", job.Top.Text);
		}
		finally
		{
			// an MPS item without its item record stops MPS calculation (MpsManage): it must not outlive the test
			fx.Execute("DELETE FROM 物料档案_控制档案 WHERE 物料编号 = 'MRQ-M'");
			fx.Execute("DELETE FROM 销售订单_订单子表 WHERE 销售订单号 LIKE 'MRS%'");
		}
	}

	[Fact]
	public void BOM_spread_nets_the_demand_against_stock_and_plans_the_components()
	{
		Forecast("MRB000001", ("MRQ-1", 5, new DateTime(2031, 6, 2)));
		fx.Execute("DELETE FROM 计划管理_供需主表 WHERE 预测单号 = 'MRB000001'");
		fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 物料编号 = 'MRQ-1'");
		// One MRQ-1 in stock in MRW1, the items' default warehouse.
		fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 现有数量) VALUES ('MRQ-1', 'MRW1', 1)");
		// Every day of the range is entered as a working day when absent, so lead time counts back
		// over plain days.
		for (var day = new DateTime(2031, 5, 20); day <= new DateTime(2031, 6, 2); day = day.AddDays(1))
			if (fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_工厂日历 WHERE 公历日期 = @d", ("@d", day)) == 0)
				fx.Execute("INSERT INTO 基础信息_工厂日历 (公历日期, 是否休息) VALUES (@d, 0)", ("@d", day));
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, "BOM计划", "PlanManage/BomPlan/spread.aspx");
		var criteria = Frame(entry, "frame01");
		var f = criteria.Form();
		f.Check("radChoose", true, "部分");
		// Choosing 部分 posts back and enables the date range.
		criteria = f.PostBack("radChoose");
		f = criteria.Form();
		f["txtDateStart"] = "2031-6-2";
		f["txtDateEnd"] = "2031-6-2";
		// 显示 lists the forecast lines due in the range in frame06.
		criteria = f.Toolbar("Toolbar1", "btnDisp");
		var list = Frame(entry, "frame06").Form().Submit();
		Assert.Contains("MRB000001", list.Text);

		var calc = list.Form();
		// RowIndex looks up the forecast number under the 销售订单号 column header.
		calc.Check("DataGridPro1$theDataGrid$ctl" + (Jobs.RowIndex(list, "销售订单号", "MRB000001") + 1).ToString("00") + "$ckSet");
		criteria.Form().Toolbar("Toolbar1", "btnCalculate");
		var done = calc.Submit();
		// Submitting the ticked list must answer with script addressed to spread01.
		Assert.True(done.HasScript("spread01"), done.Text);
		// Resubmitting the criteria frame brings the completion alert.
		Assert.Contains("展开完毕！", criteria.Form().Submit().Alerts);

		var plan = fx.Query("SELECT 物料编号, 建议计划量, 预开工日 FROM 计划管理_供需主表 WHERE 预测单号 = 'MRB000001' ORDER BY 物料编号");
		Assert.Equal(2, plan.Rows.Count);
		// The demand of 5 less 1 in stock leaves 4 for MRQ-1.
		Assert.Equal(4m, Convert.ToDecimal(plan.Rows[0]["建议计划量"]));              // 5 less 1 in stock
		// Three days before the due day: MRQ-1's lead of 3 counted back over days all marked
		// working.
		Assert.Equal(new DateTime(2031, 5, 30), Convert.ToDateTime(plan.Rows[0]["预开工日"]));
		Assert.Equal("MRQ-2", plan.Rows[1]["物料编号"].ToString().Trim());
		// MRQ-2 takes 4 planned units times the bill's 2, that is 8.
		Assert.Equal(8m, Convert.ToDecimal(plan.Rows[1]["建议计划量"]));              // two for each
	}

	[Fact]
	public void BOM_spread_nets_every_demand_line_of_a_bought_part_and_orders_nothing_for_one_the_stock_covers()
	{
		Forecast("MRB000002", ("MRL-1", 3, new DateTime(2032, 3, 2)), ("MRL-1", 4, new DateTime(2032, 3, 3)), ("MRL-1", 5, new DateTime(2032, 3, 4)));
		fx.Execute("DELETE FROM 物料档案_基本档案 WHERE 物料编号 = 'MRL-1'");
		fx.Execute("DELETE FROM 物料档案_控制档案 WHERE 物料编号 = 'MRL-1'");
		// MRL-1 is bought (购制 'P'), with lead 0 and a minimum order of 10, and has 3 in stock.
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 购制, 缺省仓库) VALUES ('MRL-1', '外购件', '', 'P', 'MRW1')");
		fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 计划方法, MRP提前期, 最小订货量, 使用状态) VALUES ('MRL-1', 'MRP', 0, 10, 1)");
		fx.Execute("DELETE FROM 计划管理_供需主表 WHERE 预测单号 = 'MRB000002'");
		fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 物料编号 = 'MRL-1'");
		fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 现有数量) VALUES ('MRL-1', 'MRW1', 3)");
		for (var day = new DateTime(2032, 3, 2); day <= new DateTime(2032, 3, 4); day = day.AddDays(1))
			if (fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_工厂日历 WHERE 公历日期 = @d", ("@d", day)) == 0)
				fx.Execute("INSERT INTO 基础信息_工厂日历 (公历日期, 是否休息) VALUES (@d, 0)", ("@d", day));
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, "BOM计划", "PlanManage/BomPlan/spread.aspx");
		var criteria = Frame(entry, "frame01");
		var f = criteria.Form();
		f.Check("radChoose", true, "部分");
		criteria = f.PostBack("radChoose");
		f = criteria.Form();
		f["txtDateStart"] = "2032-3-2";
		f["txtDateEnd"] = "2032-3-4";
		criteria = f.Toolbar("Toolbar1", "btnDisp");
		var list = Frame(entry, "frame06").Form().Submit();
		var calc = list.Form();
		// Reads the grid's text rows after the header row holding 销售订单号, so i matches the data-row
		// numbering of the check boxes.
		var rows = list.Document.QuerySelectorAll("tr").Select(r => r.Children.Select(c => c.TextContent.Trim()).ToArray())
			.SkipWhile(r => !r.Contains("销售订单号")).Skip(1).ToList();
		for (int i = 0; i < rows.Count; i++)
			if (rows[i].Contains("MRB000002"))
				calc.Check("DataGridPro1$theDataGrid$ctl" + (i + 1).ToString("00") + "$ckSet");
		criteria.Form().Toolbar("Toolbar1", "btnCalculate");
		calc.Submit();
		Assert.Contains("展开完毕！", criteria.Form().Submit().Alerts);

		// the 3 in stock cover line 1; line 2 takes the minimum order of 10, whose 6 left over cover line 3
		var plan = fx.Query("SELECT 预测行号, 建议计划量 FROM 计划管理_供需主表 WHERE 预测单号 = 'MRB000002'");
		Assert.Single(plan.Rows);
		Assert.Equal(2, Convert.ToInt32(plan.Rows[0]["预测行号"]));
		Assert.Equal(10m, Convert.ToDecimal(plan.Rows[0]["建议计划量"]));
	}

	[Fact]
	public void Plan_print_selects_the_item_range_and_the_other_plan_pages_open()
	{
		var b = fx.Login();
		var f = Jobs.OpenEntry(b, "BOM计划", "PlanManage/BomPlan/print.aspx").Form();
		f["txtStart"] = "MRQ-1";
		f["txtEnd"] = "MRQ-2";
		var shown = f.Toolbar("Toolbar1", "btnPrint").Frame("main").Text;
		// The item range reaches the report as a selection formula over 计划管理_供需主表.物料编号.
		Assert.Contains("{计划管理_供需主表.物料编号}>='MRQ-1' AND {计划管理_供需主表.物料编号}<='MRQ-2'", shown);

		// Recalculation only has to open; Frame asserts its frame01 loads.
		Frame(Jobs.OpenEntry(b, "BOM计划", "PlanManage/BomPlan/recalculation.aspx"), "frame01");
		var carry = Jobs.OpenEntry(b, "生产计划", "PlanManage/ProductionPlan/carryPlan.aspx");
		// carryPlan opens with its three frames, in this order.
		Assert.Equal(new[] { "frame_top", "frame_left", "frame_main" }, carry.Frames.Select(x => x.Name));
		foreach (var name in new[] { "frame_top", "frame_left", "frame_main" })
			Frame(carry, name);
	}
}
