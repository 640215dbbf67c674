/*
 * Exercises the production order web pages end to end: each fact seeds its rows straight into the
 * database through the fixture, logs in, drives the page's frames and then checks table contents,
 * alerts and page text. A typical step presses a button in the top frame's Toolbar1 and then
 * submits the main frame's form, so the top frame is always posted before the main form that does
 * the work. Seeding helpers delete a number's rows before inserting them, so a rerun starts from
 * the same rows. PickLeft and Pick imitate a click on a left-frame grid row, and RowInput finds a
 * grid row's inputs by its first cell.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// Production/Order (生产订单): closing and reopening reviewed orders, locking orders, the number prefixes,
/// reviewing and editing orders. Items and orders are written through SqlClient (the item pages belong to
/// ProductData), each test with its own order numbers.
/// </summary>
[Collection("brametra")]
public class OrderTests
{
	/// <summary>
	/// The shared fixture: every direct SQL read or write and every Login in these tests go through
	/// it.
	/// </summary>
	readonly BrametraFixture fx;
	public OrderTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Passed as the group argument of every Jobs.Open and Jobs.OpenEntry call in this class.
	/// </summary>
	const string Group = "生产订单";
	/// <summary>
	/// The item number that SeedItem creates and that SeedReviewed, SeedPlan and SeedUnapproved put
	/// on their order and plan lines.
	/// </summary>
	const string Item = "ORD-100";

	void SeedItem()
	{
		// Only the basic record is checked, so the control and quantity records are written only
		// on the same first call that writes it.
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_基本档案 WHERE 物料编号 = @i", ("@i", Item)) > 0)
			return;
		// The default warehouse OR1 is the same code that SeedUnapproved adds to the warehouse
		// table and that the plan and order lines use.
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制, 缺省仓库) VALUES (@n, '变速箱', '', 'S', 'M', 'OR1')", ("@n", Item));
		// 使用状态 1 here, while the item picker test treats 使用状态 4 as a disabled item.
		fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 反冲件, 使用状态) VALUES (@n, 'N', 1)", ("@n", Item));
		fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 物料单位, 库存单位) VALUES (@n, '件', '件')", ("@n", Item));
	}

	/// <summary>A reviewed order line, open (关闭日期 1900-1-1, as the close page expects).</summary>
	void SeedReviewed(string no, int line, string state = "6")
	{
		SeedItem();
		// Deletes every line of the number, not just the given line, so a rerun starts again from
		// one open line even after an earlier run closed it.
		fx.Execute("DELETE FROM 生产控制_已审订单 WHERE 生产订单号 = @n", ("@n", no));
		// Production quantity is 10 with nothing completed yet; the rework test later reads this
		// 10 back as "10.0000" in the page's quantity box.
		fx.Execute(@"INSERT INTO 生产控制_已审订单 (生产订单号, 行号, 类型, 状态, 物料编号, 生产数量, 库存单位, 生产部门, 预开工日, 预完工日, 完工数量, 关闭日期)
			VALUES (@n, @l, 'M', @s, @i, 10, '件', '01', '2031-4-1', '2031-4-10', 0, '1900-1-1')", ("@n", no), ("@l", line), ("@s", state), ("@i", Item));
	}

	/// <summary>
	/// Trim makes the comparisons with "9", "5" and "6" independent of any padding the column
	/// returns.
	/// </summary>
	string State(string no) => fx.Scalar<string>("SELECT 状态 FROM 生产控制_已审订单 WHERE 生产订单号 = @n", ("@n", no)).Trim();

	/// <summary>The template check box of the grid row whose first cell is <paramref name="key"/>.</summary>
	static string RowCheckBox(Page grid, string key) => RowInput(grid, key, "checkbox");

	/// <summary>
	/// Scans every tr of the page; rows with no td cells, such as header rows, are skipped. The
	/// first row whose trimmed first cell equals key gives the name of its first input of the given
	/// type, for example the close-date text box of row "ORA01" when type is "text". The result is
	/// null when no row matches or the row has no such input.
	/// </summary>
	static string RowInput(Page grid, string key, string type)
	{
		foreach (var tr in grid.Document.QuerySelectorAll("tr"))
		{
			var cells = tr.QuerySelectorAll("td").ToList();
			if (cells.Count > 0 && cells[0].TextContent.Trim() == key)
				return tr.QuerySelector("input[type=" + type + "]")?.GetAttribute("name");
		}
		return null;
	}

	[Fact]
	public void Close_and_reopen_reviewed_orders()
	{
		// Two open reviewed lines in state 6, so both are listed on the close page.
		SeedReviewed("ORA01", 1);
		SeedReviewed("ORA02", 1);
		var b = fx.Login();
		var j = Jobs.Open(b, Group, "Production/Order/onoff.aspx");
		Assert.Contains("ORA01", j.Main.Text);

		// 修改 must be pressed in the top frame first; its reply carrying a script that names
		// onoff_main shows the top toolbar is driving the main frame.
		var top = j.Top.Form().Toolbar("Toolbar1", "btnEdit");
		Assert.True(top.HasScript("onoff_main"), top.Html);
		// Resubmitting the main form turns the grid into its editable form, with a check box and a
		// close-date box on each row.
		var main = j.Main.Form().Submit();
		var f = main.Form();
		f.Check(RowCheckBox(main, "ORA01"));
		f.Check(RowCheckBox(main, "ORA02"));
		// Each ticked line gets its own close date; ORA01's is checked against the database below.
		f[RowInput(main, "ORA01", "text")] = "2031-4-20";
		f[RowInput(main, "ORA02", "text")] = "2031-4-21";
		// 保存 goes to the top frame before the main form is submitted, the same order the other
		// tests use for saving.
		top.Form().Toolbar("Toolbar1", "btnSave");
		var saved = f.Submit();

		// Closing moves both ticked lines from state 6 to state 9.
		Assert.Equal("9", State("ORA01"));
		Assert.Equal("9", State("ORA02"));
		Assert.Equal(new DateTime(2031, 4, 20), fx.Scalar<DateTime>("SELECT 关闭日期 FROM 生产控制_已审订单 WHERE 生产订单号 = 'ORA01'"));
		// A closed line no longer appears on the close list.
		Assert.DoesNotContain("ORA01", saved.Text);

		// 还原生产订单 lists the closed lines; reopening one puts it back to 5
		var radio = saved.Browser.Get(j.Top.Url).Form();
		radio["RadioButtonList1"] = "还原生产订单";
		top = radio.PostBack("RadioButtonList1_1");
		// The main form from the saved page is resubmitted so the main frame shows the closed
		// lines.
		main = saved.Form().Submit();
		Assert.Contains("ORA01", main.Text);
		top = top.Form().Toolbar("Toolbar1", "btnEdit");
		main = main.Form().Submit();
		f = main.Form();
		// Only ORA02 is ticked this time.
		f.Check(RowCheckBox(main, "ORA02"));
		top.Form().Toolbar("Toolbar1", "btnSave");
		f.Submit();
		// Reopening gives 5, not the 6 the line had before it was closed, and ORA01, which was not
		// ticked, stays at 9.
		Assert.Equal("5", State("ORA02"));
		Assert.Equal("9", State("ORA01"));
	}

	[Fact]
	public void Prefix_list_shows_and_searches_the_users_prefixes()
	{
		// Both prefix tables are cleared for PUX so the two inserts below never make a duplicate.
		fx.Execute("DELETE FROM 系统数据_单据编号 WHERE 前缀 = 'PUX'");
		fx.Execute("DELETE FROM 系统数据_单据用户 WHERE 前缀 = 'PUX'");
		// Group PUR, level 2, with current number 7 and end number 500.
		fx.Execute("INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES ('PUR', 2, 'PUX', 7, 500, '外协订单前缀', 'N', 'N')");
		// Joins the prefix PUX to the account admin.
		fx.Execute("INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES ('PUR', 2, 'PUX', 'admin', '系统管理员')");
		var b = fx.Login();
		var j = Jobs.Open(b, Group, "Production/Order/purchase_pre.aspx");
		// The 采购订单默认前缀 row is not inserted by this test, so it has to be in the database already.
		Assert.Contains("采购订单默认前缀", j.Main.Text);
		Assert.Contains("外协订单前缀", j.Main.Text);

		// 查找 in the top frame answers with a script that opens search_dialog.aspx.
		var r = j.Top.Form().Toolbar("Toolbar1", "btnSearch");
		Assert.True(r.HasScript("search_dialog.aspx"), r.Html);
		// The dialog is fetched directly and its main frame filled in; Jobs.Returned checks that
		// 确定 closes it with a result.
		var search = b.Get("Production/Order/search_dialog.aspx").Frame("main").Form();
		search["txtSearch"] = "外协";
		Assert.True(Jobs.Returned(search.Toolbar("Toolbar1", "btnOK")));
		// Submitting the top page and then the main form applies the search, so only the 外协 row is
		// left.
		r.Form().Submit();
		var found = j.Main.Form().Submit();
		Assert.Contains("外协订单前缀", found.Text);
		Assert.DoesNotContain("采购订单默认前缀", found.Text);

		// a second search looks in the whole list again, not in the rows the first one kept
		r = j.Top.Form().Toolbar("Toolbar1", "btnSearch");
		search = b.Get("Production/Order/search_dialog.aspx").Frame("main").Form();
		search["txtSearch"] = "默认";
		Assert.True(Jobs.Returned(search.Toolbar("Toolbar1", "btnOK")));
		r.Form().Submit();
		// The main form is posted from the already filtered page, yet the default row comes back,
		// so the filter runs over the whole list each time.
		found = found.Form().Submit();
		Assert.Contains("采购订单默认前缀", found.Text);
		Assert.DoesNotContain("外协订单前缀", found.Text);
	}

	[Fact]
	public void Lock_range_needs_an_end_order_and_ordered_dates()
	{
		var b = fx.Login();
		var j = Jobs.Open(b, Group, "Production/Order/lockorder.aspx");
		var f = j.Main.Form();
		// The start date lies after the end date, so the pair is out of order.
		f["txtDate1"] = "2031-5-10";
		f["txtDate2"] = "2031-5-1";
		// Posts the fields straight to the main page with bl=true and txtbl naming txtDate2; the
		// page must alert and empty the end date box.
		var r = b.Post(new Uri(j.Main.Url, "lockorder_main.aspx?bl=true&txtbl=txtDate2"), f.Fields);
		Assert.Contains("结束 开工日期应大于起始 开工日期！", r.Alerts);
		Assert.Equal("", r.Form()["txtDate2"]);

		// The dates are put in order now, but no end order number is given, so 确定 is still
		// refused.
		f = r.Form();
		f["txtDate2"] = "2031-5-20";
		j.Top.Form().Toolbar("Toolbar1", "btnYes");
		// the page's script has set the form's action back to ?bl=false
		r = b.Post(new Uri(j.Main.Url, "lockorder_main.aspx?bl=false"), f.Fields);
		Assert.Contains("请您正确输入处理条件！", r.Alerts);
	}

	[Fact]
	public void Lock_and_unlock_a_range_of_orders()
	{
		SeedItem();
		// ORL01 and ORL02 start in May, while ORL03 starts on 6-1 and is outside the date range;
		// ORL02 is in state 6 with an audit number, the others in state 1.
		foreach (var (no, state, audit, start) in new[] { ("ORL01", "1", "", "2031-5-2"), ("ORL02", "6", "ORS09", "2031-5-3"), ("ORL03", "1", "", "2031-6-1") })
		{
			fx.Execute("DELETE FROM 生产控制_未审订单 WHERE 生产订单号 = @n", ("@n", no));
			fx.Execute(@"INSERT INTO 生产控制_未审订单 (生产订单号, 行号, 类型, 状态, 物料编号, 生产数量, 开工日期, 完工日期, 审核单号, 共同状态)
				VALUES (@n, 1, 'M', @s, @i, 5, @d, '2031-6-30', @a, 'N')", ("@n", no), ("@s", state), ("@i", Item), ("@d", start), ("@a", audit));
		}
		var b = fx.Login();
		var j = Jobs.Open(b, Group, "Production/Order/lockorder.aspx");
		var f = j.Main.Form();
		// The number range covers all three orders, and the May date range leaves only ORL01 and
		// ORL02.
		f["txtProduction1"] = "ORL01";
		f["txtProduction2"] = "ORL03";
		f["txtDate1"] = "2031-5-1";
		f["txtDate2"] = "2031-5-31";
		// Joins the trimmed states in order-number order, for example "0,0,1" after the first
		// lock.
		string States() => string.Join(",", fx.Query("SELECT 状态 FROM 生产控制_未审订单 WHERE 生产订单号 LIKE 'ORL0%' ORDER BY 生产订单号").Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString().Trim()));

		j.Top.Form().Toolbar("Toolbar1", "btnYes");
		var r = b.Post(new Uri(j.Main.Url, "lockorder_main.aspx?bl=false"), f.Fields);
		// Two lines are locked: ORL01 and ORL02 go to state 0, and ORL03, outside the dates, keeps
		// 1.
		Assert.Contains("已封锁 2 行生产订单！", r.Alerts);
		Assert.Equal("0,0,1", States());
		// a locked line leaves the list of 生产订单录入 (状态 1 or 2)
		Assert.DoesNotContain("ORL01", b.Get("Production/Order/create_left.aspx").Text);

		// the same range again: all locked, so 确定 unlocks them to the state their page wrote
		j.Top.Form().Toolbar("Toolbar1", "btnYes");
		// The form of the page returned by the first lock still holds the same range, so the same
		// two lines are found, now locked.
		r = b.Post(new Uri(j.Main.Url, "lockorder_main.aspx?bl=false"), r.Form().Fields);
		Assert.Contains("已解除封锁 2 行生产订单！", r.Alerts);
		// Unlocking gives each line back the state it had before, 1 and 6, and ORL03 was never
		// touched.
		Assert.Equal("1,6,1", States());
	}

	[Fact]
	public void Close_without_a_date_takes_today()
	{
		SeedReviewed("ORF01", 1);
		var b = fx.Login();
		var j = Jobs.Open(b, Group, "Production/Order/onoff.aspx");
		var top = j.Top.Form().Toolbar("Toolbar1", "btnEdit");
		var main = j.Main.Form().Submit();
		// ticking the line posts back (AutoPostBack) and puts today into its empty close date
		var f = main.Form();
		// The close-date box is left empty on purpose; only the check box is changed.
		var box = RowCheckBox(main, "ORF01");
		f.Check(box);
		main = f.PostBack(box);
		// After the post-back the line's date box holds today's date.
		Assert.Equal(DateTime.Today, DateTime.Parse(main.Form()[RowInput(main, "ORF01", "text")]));
		top.Form().Toolbar("Toolbar1", "btnSave");
		main.Form().Submit();
		Assert.Equal("9", State("ORF01"));
		// The saved close date is today as well, matching what the box showed.
		Assert.Equal(DateTime.Today, fx.Scalar<DateTime>("SELECT 关闭日期 FROM 生产控制_已审订单 WHERE 生产订单号 = 'ORF01'"));
	}

	/// <summary>The top frame's 修改, the rows ticked, then 保存 (auditing, auditinglock: same toolbar).</summary>
	static Page TickAndSave(Job j, string mainForm, params string[] keys)
	{
		// 修改 in the top frame must answer with a script naming mainForm, for example
		// auditing_main.
		var top = j.Top.Form().Toolbar("Toolbar1", "btnEdit");
		Assert.True(top.HasScript(mainForm), top.Html);
		// Submitting the main form gives the grid with check boxes; each key's row is ticked, then
		// 保存 is pressed in the top frame and the main form submitted, and that saved page is
		// returned.
		var main = j.Main.Form().Submit();
		var f = main.Form();
		foreach (var k in keys)
			f.Check(RowCheckBox(main, k));
		top.Form().Toolbar("Toolbar1", "btnSave");
		return f.Submit();
	}

	[Fact]
	public void Approve_production_orders()
	{
		SeedItem();
		// lines as 生产订单录入 (状态 1) and 生产订单修改 (状态 6, from a plan line) write them
		foreach (var (no, state) in new[] { ("ORB01", "1"), ("ORB02", "6"), ("ORB03", "1") })
		{
			// Deleting from both tables keeps an approved copy from an earlier run from doubling
			// the rows.
			fx.Execute("DELETE FROM 生产控制_未审订单 WHERE 生产订单号 = @n", ("@n", no));
			fx.Execute("DELETE FROM 生产控制_已审订单 WHERE 生产订单号 = @n", ("@n", no));
			// Quantity 5 with start 4-1 and finish 4-9; these show up as 生产数量, 预开工日 and 预完工日 after
			// approval.
			fx.Execute(@"INSERT INTO 生产控制_未审订单 (生产订单号, 行号, 类型, 状态, 物料编号, 生产数量, 库存单位, 开工日期, 完工日期, 领料仓库, 共同状态)
				VALUES (@n, 1, 'M', @s, @i, 5, '件', '2031-4-1', '2031-4-9', 'OR1', 'N')", ("@n", no), ("@s", state), ("@i", Item));
		}
		var b = fx.Login();
		var j = Jobs.Open(b, Group, "Production/Order/auditing.aspx");
		Assert.Contains("ORB03", j.Main.Text);
		// a double click on a row opens the order's detail
		var g = j.Main.Form();
		// The clicked and double-clicked row indexes both point at ORB03's row, found under the
		// 生产订单号 header, and column 0 is the double-clicked column.
		g["DataGridPro1_iMouseClickedRowIndex"] = g["DataGridPro1_iMouseDblClickedRowIndex"] = Jobs.RowIndex(j.Main, "生产订单号", "ORB03").ToString();
		g["DataGridPro1_iMouseDblClickedColumnIndex"] = "0";
		j.Main = g.Submit();
		Assert.True(j.Main.HasScript("detailed_production_order_dialog.aspx"), j.Main.Html);
		// The detail dialog, fetched relative to the main frame, shows the order number.
		Assert.Contains("ORB03", j.Main.Get("detailed_production_order_dialog.aspx").Text);
		// Only ORB01 and ORB02 are approved; ORB03 stays unapproved.
		var saved = TickAndSave(j, "auditing_main", "ORB01", "ORB02");

		// the approved lines move to the reviewed orders, as release and the prints read them
		Assert.Empty(saved.Alerts);
		Assert.DoesNotContain("ORB01", saved.Text);
		// Approval removes both lines from the unapproved table.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 生产控制_未审订单 WHERE 生产订单号 IN ('ORB01', 'ORB02')"));
		var rows = fx.Query("SELECT 生产订单号, 类型, 状态, 生产数量, 预开工日, 预完工日, 关闭日期 FROM 生产控制_已审订单 WHERE 生产订单号 IN ('ORB01', 'ORB02') ORDER BY 生产订单号");
		Assert.Equal(2, rows.Rows.Count);
		// ORDER BY puts ORB01 in Rows[0] and ORB02 in Rows[1]; type M and ORB02's state 6 carry
		// over.
		Assert.Equal("M", rows.Rows[0]["类型"].ToString().Trim());
		Assert.Equal("6", rows.Rows[1]["状态"].ToString().Trim());
		Assert.Equal(5m, Convert.ToDecimal(rows.Rows[0]["生产数量"]));
		// 开工日期 becomes 预开工日 and 完工日期 becomes 预完工日, and the close date is 1900-1-1, the open marker
		// that SeedReviewed also uses.
		Assert.Equal(new DateTime(2031, 4, 1), rows.Rows[0]["预开工日"]);
		Assert.Equal(new DateTime(2031, 4, 9), rows.Rows[1]["预完工日"]);
		Assert.Equal(new DateTime(1900, 1, 1), rows.Rows[0]["关闭日期"]);
		// The line left unapproved keeps 共同状态 N.
		Assert.Equal("N", fx.Scalar<string>("SELECT 共同状态 FROM 生产控制_未审订单 WHERE 生产订单号 = 'ORB03'").Trim());
	}

	[Fact]
	public void Approve_locked_orders_moves_them_to_the_reviewed_orders()
	{
		SeedItem();
		foreach (var no in new[] { "ORC01", "ORC02" })
		{
			// Each locked order has a mother line with quantity 8 and one component row for ORD-C.
			fx.Execute("DELETE FROM 生产控制_锁定母件 WHERE 生产订单号 = @n", ("@n", no));
			fx.Execute("DELETE FROM 生产控制_已审订单 WHERE 生产订单号 = @n", ("@n", no));
			fx.Execute(@"INSERT INTO 生产控制_锁定母件 (生产订单号, 行号, 类型, 物料编号, 生产数量, 库存单位, 预开工日, 预完工日, 状态, 共同状态)
				VALUES (@n, 1, 'M', @i, 8, '件', '2031-4-1', '2031-4-9', '6', 'N')", ("@n", no), ("@i", Item));
			fx.Execute("INSERT INTO 生产控制_锁定子件 (生产订单号, 生产订单行号, 物料编号) VALUES (@n, 1, 'ORD-C')", ("@n", no));
		}
		var b = fx.Login();
		var j = Jobs.Open(b, Group, "Production/Order/auditinglock.aspx");
		var r = TickAndSave(j, "auditinglock_main", "ORC01");
		Assert.Empty(r.Alerts);
		// The approved ORC01 shows up among the reviewed orders with its quantity of 8.
		Assert.Equal(8m, fx.Scalar<decimal>("SELECT 生产数量 FROM 生产控制_已审订单 WHERE 生产订单号 = 'ORC01'"));
		// Its mother and component rows both leave the lock tables, while ORC02, not ticked, stays
		// locked.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 生产控制_锁定母件 WHERE 生产订单号 = 'ORC01'"));
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 生产控制_锁定子件 WHERE 生产订单号 = 'ORC01'"));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 生产控制_锁定母件 WHERE 生产订单号 = 'ORC02'"));
		Assert.DoesNotContain("ORC01", r.Text);
	}

	/// <summary>A plan line (计划管理_供需主表, 类型 0) of a sales order, as MPS leaves it for the order pages.</summary>
	void SeedPlan(string sale, int line, decimal qty)
	{
		SeedItem();
		// Only this sales order line is deleted, so other lines of the same sales order stay in
		// place.
		fx.Execute("DELETE FROM 计划管理_供需主表 WHERE 预测单号 = @s AND 预测行号 = @l", ("@s", sale), ("@l", line));
		// The audit number and line repeat the sales number and line, and the type is '0'; June
		// dates.
		fx.Execute(@"INSERT INTO 计划管理_供需主表 (预测单号, 预测行号, 物料编号, 类型, 修改计划量, 审核单号, 审核行号, 仓库编号, 低位代码, 预开工日, 预完工日)
			VALUES (@s, @l, @i, '0', @q, @s, @l, 'OR1', 0, '2031-6-1', '2031-6-9')", ("@s", sale), ("@l", line), ("@i", Item), ("@q", qty));
	}

	[Fact]
	public void Plan_lines_become_unapproved_orders()
	{
		// Two plan lines of ORS01, with quantities 10 and 6.
		SeedPlan("ORS01", 1, 10);
		SeedPlan("ORS01", 2, 6);
		var b = fx.Login();
		var j = Jobs.Open(b, Group, "Production/Order/editorder.aspx");
		// without an end sales order the query is refused
		j.Top.Form().Toolbar("Toolbar1", "btnQuery");
		Assert.Contains("请输入查询条件！", j.Main.Form().Submit().Alerts);
		var f = j.Main.Form();
		// The sales order range is ORS01 to ORS01, and the end date 2031-12-31 lies after both
		// plan lines' June dates.
		f["txtPrev"] = "MOM";
		f["txtSale1"] = "ORS01";
		f["txtSale2"] = "ORS01";
		f["txtDate2"] = "2031-12-31";
		var top = j.Top.Form().Toolbar("Toolbar1", "btnQuery");
		var main = f.Submit();
		Assert.Contains("ORS01", main.Text);
		top = top.Form().Toolbar("Toolbar1", "btnEdit");
		main = main.Form().Submit();
		f = main.Form();
		// The order number the page shows in the first grid row is read here and used for every
		// later query.
		var no = main.Document.QuerySelectorAll("tr[itemindex='0'] td").First().TextContent.Trim();
		// Every check box on the page is ticked, so both plan lines are ordered.
		foreach (var box in main.Document.QuerySelectorAll("input[type=checkbox]"))
			f.Check(box.GetAttribute("name"));
		f["count1"] = "4";
		top.Form().Toolbar("Toolbar1", "btnSave");
		var saved = f.Submit();
		Assert.Empty(saved.Alerts);
		var rows = fx.Query("SELECT 行号, 生产数量, 类型, 状态 FROM 生产控制_未审订单 WHERE 生产订单号 = @n ORDER BY 行号", ("@n", no));
		Assert.Equal(2, rows.Rows.Count);
		Assert.Equal(4m, Convert.ToDecimal(rows.Rows[1]["生产数量"]));
		Assert.Equal("M", rows.Rows[0]["类型"].ToString().Trim());
		// not yet approved (共同状态 N): 重工计划 lists the order
		Assert.Equal("N", fx.Scalar<string>("SELECT 共同状态 FROM 生产控制_未审订单 WHERE 生产订单号 = @n AND 行号 = 1", ("@n", no)).Trim());
		Assert.Contains(no, b.Get("Production/Order/reworkplan_left.aspx").Text);
		// the plan keeps what was not ordered
		Assert.Equal(2.0, fx.Scalar<double>("SELECT 修改计划量 FROM 计划管理_供需主表 WHERE 预测单号 = 'ORS01' AND 预测行号 = 2"));
	}

	/// <summary>An unapproved order line with its department, reason and warehouse.</summary>
	void SeedUnapproved(string no, int line, string type, string state)
	{
		SeedItem();
		// The warehouse and the reason ORR1 are inserted together, and only when the warehouse OR1
		// is missing.
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_仓库编号 WHERE 仓库编号 = 'OR1'") == 0)
		{
			fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称) VALUES ('OR1', '成品仓')");
			fx.Execute("INSERT INTO 基础信息_原因码表 (原因码, 说明) VALUES ('ORR1', '返修')");
		}
		// a department in the shape the department tree reads (as ManufactureInfoTests makes it)
		fx.Execute("INSERT INTO 基础信息_部门编号 (部门编号, 部门名称, 末级标志, 编码级次) SELECT N'98', N'生产部', 1, 1 WHERE NOT EXISTS (SELECT * FROM 基础信息_部门编号 WHERE 部门编号 = N'98')");
		fx.Execute("DELETE FROM 生产控制_未审订单 WHERE 生产订单号 = @n", ("@n", no));
		// Quantity 5, department 98, reason ORR1 and warehouses OR1, all of them rows that the
		// statements above make sure exist.
		fx.Execute(@"INSERT INTO 生产控制_未审订单 (生产订单号, 行号, 类型, 状态, 共同状态, 物料编号, 生产数量, 开工日期, 完工日期, 生产部门, 原因码, 预入仓库, 领料仓库)
			VALUES (@n, @l, @t, @s, 'N', @i, 5, '2031-4-1', '2031-4-9', '98', 'ORR1', 'OR1', 'OR1')", ("@n", no), ("@l", line), ("@t", type), ("@s", state), ("@i", Item));
	}

	/// <summary>A click on the left frame's grid row, then the main frame the grid submits.</summary>
	static Page PickLeft(Job j, string key)
	{
		var left = j.Entry.Frame("frame_left");
		// Finds the row under the 生产订单号 header; if none is found the failure message shows the
		// left frame's text.
		int index = Jobs.RowIndex(left, "生产订单号", key);
		Assert.True(index >= 0, left.Text);
		var f = left.Form();
		// Imitates a plain single click, with neither Ctrl nor Shift held.
		f["DataGridPro1_iMouseClickedRowIndex"] = index.ToString();
		f["DataGridPro1_bCtrl"] = "false";
		f["DataGridPro1_bShift"] = "false";
		Assert.Equal(200, f.Submit().Status);
		// The main frame is resubmitted and stored back into j.Main, so later steps through the
		// job see the picked order.
		return j.Main = j.Main.Form().Submit();
	}

	[Fact]
	public void Rework_plan_orders_are_edited()
	{
		SeedUnapproved("ORD01", 1, "M", "6");
		SeedUnapproved("ORD02", 1, "M", "6");
		var b = fx.Login();
		var j = Jobs.Open(b, Group, "Production/Order/reworkplan.aspx");
		var main = PickLeft(j, "ORD01");
		Assert.Equal("ORD01", main.Form()["txtno"]);
		// The reason box shows code and description joined by a dot, as the reason table has them.
		Assert.Equal("ORR1.返修", main.Form()["txtreason"]);

		j.Top.Form().Toolbar("Toolbar1", "btnEdit");
		// After 修改 in the top frame, the main form is submitted to get the editable form.
		var f = main.Form().Submit().Form();
		f["txtqty"] = "12";
		j.Top.Form().Toolbar("Toolbar1", "btnSave");
		var saved = f.Submit();
		Assert.Empty(saved.Alerts);
		// The quantity goes from 5 to 12.
		Assert.Equal(12m, fx.Scalar<decimal>("SELECT 生产数量 FROM 生产控制_未审订单 WHERE 生产订单号 = 'ORD01'"));
	}

	[Fact]
	public void Deleting_a_rework_plan_order_gives_its_quantity_back_to_the_plan()
	{
		SeedUnapproved("ORD03", 1, "M", "6");
		// Links the order to sales line ORS03/1 and audit line ORA03/1, at a unit price of 2.
		fx.Execute("UPDATE 生产控制_未审订单 SET 销售订单号 = 'ORS03', 销售订单行号 = 1, 审核单号 = 'ORA03', 审核行号 = 1, 单价 = 2 WHERE 生产订单号 = 'ORD03'");
		fx.Execute("DELETE FROM 计划管理_供需主表 WHERE 预测单号 = 'ORS03'");
		// A plan line for the same sales and audit line, holding 20.
		fx.Execute("INSERT INTO 计划管理_供需主表 (预测单号, 预测行号, 审核单号, 审核行号, 物料编号, 修改计划量) VALUES ('ORS03', 1, 'ORA03', 1, @i, 20)", ("@i", Item));
		var b = fx.Login();
		var j = Jobs.Open(b, Group, "Production/Order/reworkplan.aspx");
		PickLeft(j, "ORD03");
		var r = j.Top.Form().Toolbar("Toolbar1", "btnDelete");
		// 删除 answers with a script posting to Event=Delete, and the test sends that post itself
		// with the top page's fields.
		Assert.True(r.HasScript("reworkplan_top.aspx?Event=Delete"), r.Html);
		b.Post(new Uri(r.Url, "reworkplan_top.aspx?Event=Delete"), r.Form().Fields);
		Assert.Equal(200, j.Main.Form().Submit().Status);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 生产控制_未审订单 WHERE 生产订单号 = 'ORD03'"));
		// The plan gets the order's 5 back: 20 + 5 = 25.
		Assert.Equal(25.0, fx.Scalar<double>("SELECT 修改计划量 FROM 计划管理_供需主表 WHERE 预测单号 = 'ORS03'"));
	}

	[Fact]
	public void Create_production_orders()
	{
		SeedItem();
		var b = fx.Login();
		var j = Jobs.Open(b, Group, "Production/Order/create.aspx");

		string AddOrder(string qty, string start, string end)
		{
			// 新增 in the top frame must name create_main; then the main form is submitted to get an
			// empty order form.
			var top = j.Top.Form().Toolbar("Toolbar1", "btnAdd");
			Assert.True(top.HasScript("create_main"), top.Html);
			var f = j.Main.Form().Submit().Form();
			f["txtpart"] = Item;
			f["txtqty"] = qty;
			f["txtreldate"] = start;
			f["txtduedate"] = end;
			// txtvendor carries department code 98.
			f["txtvendor"] = "98";
			// The top and main pages after 保存 replace the job's frames; the number returned is
			// whatever txtno the submitted form carried.
			j.Top = top.Form().Toolbar("Toolbar1", "btnSave");
			j.Main = f.Submit();
			return f["txtno"];
		}

		// a finish day before the start day is refused and nothing is written
		var bad = AddOrder("3", "2031-7-9", "2031-7-1");
		Assert.Contains("生产数量应大于零，开工日期不能晚于完工日期！", j.Main.Alerts);
		// The refused order's number has no row.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 生产控制_未审订单 WHERE 生产订单号 = @n", ("@n", bad)));
		// 返回 in the top frame, then the main form is resubmitted to leave the refused form.
		j.Top.Form().Toolbar("Toolbar1", "btnBack");
		j.Main = j.Main.Form().Submit();

		var first = AddOrder("3", "2031-7-1", "2031-7-9");
		var second = AddOrder("5", "2031-7-2", "2031-7-12");
		Assert.NotEqual(first, second);
		var rows = fx.Query("SELECT 生产数量, 状态, 共同状态, 类型, 库存单位 FROM 生产控制_未审订单 WHERE 生产订单号 = @n", ("@n", second));
		Assert.Equal(5m, Convert.ToDecimal(rows.Rows[0]["生产数量"]));
		// A newly created line is state 1 and type M.
		Assert.Equal("1", rows.Rows[0]["状态"].ToString().Trim());
		Assert.Equal("M", rows.Rows[0]["类型"].ToString().Trim());
		var left = b.Get("Production/Order/create_left.aspx");
		Assert.Contains(first, left.Text);
		Assert.Contains(second, left.Text);
		Assert.Equal("N", rows.Rows[0]["共同状态"].ToString().Trim());

		// 删除: the line picked on the left, confirmed in the top frame
		j.Entry = b.Get(j.Entry.Url);
		PickLeft(j, first);
		// The top frame is resubmitted after the pick and before 删除.
		j.Top = j.Top.Form().Submit();
		var r = j.Top.Form().Toolbar("Toolbar1", "btnDelete");
		Assert.True(r.HasScript("create_top.aspx?Event=Delete"), r.Html);
		b.Post(new Uri(r.Url, "create_top.aspx?Event=Delete"), r.Form().Fields);
		j.Main.Form().Submit();
		// Only the picked order is deleted; the second one remains.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 生产控制_未审订单 WHERE 生产订单号 = @n", ("@n", first)));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 生产控制_未审订单 WHERE 生产订单号 = @n", ("@n", second)));
	}

	[Fact]
	public void Rework_an_approved_order()
	{
		SeedReviewed("ORE01", 1);
		SeedReviewed("ORE02", 1);
		var b = fx.Login();
		var j = Jobs.Open(b, Group, "Production/Order/rework.aspx");
		var main = PickLeft(j, "ORE01");
		// Thousands separators are stripped; the seeded quantity 10 shows as "10.0000".
		Assert.Equal("10.0000", main.Form()["txtqty"].Replace(",", ""));
		j.Top = j.Top.Form().Submit();
		// The top frame is resubmitted first, then 修改 is pressed, and the main form submitted for
		// editing.
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnEdit");
		var f = j.Main.Form().Submit().Form();
		f["txtqty"] = "14";
		// The reason is typed in code.description form, and only the code part ORR1 is saved.
		f["txtreason"] = "ORR1.返修";
		j.Top.Form().Toolbar("Toolbar1", "btnSave");
		Assert.Empty(f.Submit().Alerts);
		var row = fx.Query("SELECT 生产数量, 原因码 FROM 生产控制_已审订单 WHERE 生产订单号 = 'ORE01'").Rows[0];
		Assert.Equal(14m, Convert.ToDecimal(row["生产数量"]));
		Assert.Equal("ORR1", row["原因码"].ToString().Trim());
		// The other order keeps its quantity of 10.
		Assert.Equal(10m, fx.Scalar<decimal>("SELECT 生产数量 FROM 生产控制_已审订单 WHERE 生产订单号 = 'ORE02'"));
	}

	/// <summary>A made item ORD-L1 with one component ORD-L2 (2 a piece), and a plan line of ORD-L1.</summary>
	void SeedLockPlan(string sale, int line, decimal qty)
	{
		// ORD-L1 is made with kind M and ORD-L2 has kind P; each item is inserted only if it is
		// missing.
		foreach (var (no, kind) in new[] { ("ORD-L1", "M"), ("ORD-L2", "P") })
			if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_基本档案 WHERE 物料编号 = @i", ("@i", no)) == 0)
			{
				fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制, 缺省仓库) VALUES (@n, '锁定件', '', 'S', @k, 'OR1')", ("@n", no), ("@k", kind));
				fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 反冲件, 使用状态) VALUES (@n, 'N', 1)", ("@n", no));
				fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 物料单位, 库存单位) VALUES (@n, '件', '件')", ("@n", no));
			}
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 产品结构_结构文件 WHERE 父项编号 = 'ORD-L1'") == 0)
			fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量, 使用数量, 父项系数) VALUES ('ORD-L1', 'ORD-L2', 2, 2, 1)");
		fx.Execute("DELETE FROM 计划管理_供需主表 WHERE 预测单号 = @s AND 预测行号 = @l", ("@s", sale), ("@l", line));
		// The plan line for ORD-L1 has planner P1 and June dates.
		fx.Execute(@"INSERT INTO 计划管理_供需主表 (预测单号, 预测行号, 物料编号, 类型, 修改计划量, 审核单号, 审核行号, 仓库编号, 低位代码, 预开工日, 预完工日, 计划员)
			VALUES (@s, @l, 'ORD-L1', '0', @q, @s, @l, 'OR1', 0, '2031-6-1', '2031-6-9', 'P1')", ("@s", sale), ("@l", line), ("@q", qty));
	}

	/// <summary>A click on the grid row of a left frame, then the main frame it submits.</summary>
	static Page Pick(Page left, Page main, string header, string key)
	{
		// Works like PickLeft, but takes the pages and header directly and stores nothing into a
		// job.
		int index = Jobs.RowIndex(left, header, key);
		Assert.True(index >= 0, left.Text);
		var f = left.Form();
		f["DataGridPro1_iMouseClickedRowIndex"] = index.ToString();
		f["DataGridPro1_bCtrl"] = "false";
		f["DataGridPro1_bShift"] = "false";
		Assert.Equal(200, f.Submit().Status);
		return main.Form().Submit();
	}

	[Fact]
	public void Lock_a_plan_line_as_a_locked_order()
	{
		// Two plan lines of ORL01: 10 and 6.
		SeedLockPlan("ORL01", 1, 10);
		SeedLockPlan("ORL01", 2, 6);
		// Any earlier run's locked order ORLK01, its components and its expansion rows are
		// removed.
		fx.Execute("DELETE FROM 生产控制_锁定母件 WHERE 生产订单号 = 'ORLK01'");
		fx.Execute("DELETE FROM 生产控制_锁定子件 WHERE 生产订单号 = 'ORLK01'");
		fx.Execute("DELETE FROM 计划管理_供需展开 WHERE 预测单号 = 'ORLK01'");
		var b = fx.Login();
		var top = Jobs.OpenEntry(b, Group, "Production/Order/lockplan.aspx").Frame("frame_top");
		var r = top.Form().Toolbar("Toolbar1", "btnChoose");
		Assert.True(r.HasScript("lockplan_choose_dialog.aspx"));
		var d = r.Get("lockplan_choose_dialog.aspx").Frame("main").Form();
		d["txtSale1"] = "ORL01";
		// Giving only the start sales order brings the alert about the missing end number and
		// line.
		Assert.Contains("结束销售订单单号和行号不能为空！", d.Toolbar("Toolbar1", "btnYes").Alerts);
		d["txtseq1"] = "1";
		d["txtSale2"] = "ORL01";
		d["txtseq2"] = "2";
		Assert.True(Jobs.Returned(d.Toolbar("Toolbar1", "btnYes")));
		// After the dialog returns, the top frame is resubmitted and must name lockplan_main.
		top = r.Form().Submit();
		Assert.True(top.HasScript("lockplan_main.aspx"), top.Html);
		var left = top.Get("lockplan_left.aspx");
		var main = Pick(left, top.Get("lockplan_main.aspx"), "销售订单号码", "ORL01");
		Assert.Equal("10", main.Form()["txtplanqty"]);

		top.Form().Toolbar("Toolbar1", "btnEdit");
		var f = main.Form().Submit().Form();
		f["txtno"] = "ORLK01";
		f["txtqty"] = "12";
		top.Form().Toolbar("Toolbar1", "btnSave");
		var saved = f.Submit();
		// 12 is more than the 10 planned, so the save is refused.
		Assert.Contains("锁定数量超过计划量！", saved.Alerts);
		f = saved.Form();
		f["txtqty"] = "4";
		top.Form().Toolbar("Toolbar1", "btnSave");
		saved = f.Submit();
		Assert.Empty(saved.Alerts);
		// The saved page names lockplan_left, and the row is written.
		Assert.True(saved.HasScript("lockplan_left"));
		Assert.Equal(4m, fx.Scalar<decimal>("SELECT 生产数量 FROM 生产控制_锁定母件 WHERE 生产订单号 = 'ORLK01' AND 销售订单号 = 'ORL01' AND 销售订单行号 = 1"));
		// Component quantity: 4 × 2 per piece from the structure row = 8.
		Assert.Equal(8m, fx.Scalar<decimal>("SELECT 应领数量 FROM 生产控制_锁定子件 WHERE 生产订单号 = 'ORLK01' AND 物料编号 = 'ORD-L2'"));
		// Two expansion rows are written under ORLK01.
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 计划管理_供需展开 WHERE 预测单号 = 'ORLK01'"));
		Assert.Equal(6.0, fx.Scalar<double>("SELECT 修改计划量 FROM 计划管理_供需主表 WHERE 预测单号 = 'ORL01' AND 预测行号 = 1"));
		Assert.Equal(6.0, fx.Scalar<double>("SELECT 修改计划量 FROM 计划管理_供需主表 WHERE 预测单号 = 'ORL01' AND 预测行号 = 2"));
	}

	/// <summary>筛选 in the item pickers (锁定订单维护's 物料 picker and 锁定计划's): a filter on either of two items keeps to
	/// the category's usable stocked items, so a disabled item (使用状态 4) stays out.</summary>
	[Fact]
	public void Item_pickers_filter_on_either_of_two_items_keeps_to_their_list()
	{
		// Category O8 is made anew as a leaf of level 1.
		fx.Execute("DELETE FROM 物料档案_物料分类 WHERE 分类编号 = 'O8'");
		fx.Execute("INSERT INTO 物料档案_物料分类 (分类编号, 分类名称, 末级标志, 编号级次) VALUES ('O8', '整机', 1, 1)");
		// Both items are in O8: ORF-1 is usable (1) and ORF-4 is disabled (4).
		foreach (var (no, use) in new[] { ("ORF-1", 1), ("ORF-4", 4) })
			if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", no)) == 0)
			{
				fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制, 物料分类) VALUES (@n, '齿轮', '', 'S', 'M', 'O8')", ("@n", no));
				fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 反冲件, 使用状态) VALUES (@n, 'N', @u)", ("@n", no), ("@u", use));
				fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 物料单位, 库存单位) VALUES (@n, '件', '件')", ("@n", no));
			}
		var b = fx.Login();
		// The entry page is opened first, in the same browser the dialogs are fetched with.
		Jobs.OpenEntry(b, Group, "Production/Order/editlockorder.aspx");
		// The same filter steps run for both pickers.
		foreach (var (dialog, name) in new[] { ("selectstuff_dialog.aspx", "selectstuff"), ("public_dialog.aspx", "public") })
		{
			var d = b.Get("Production/Order/" + dialog);
			var top = d.Frame("frame_top");
			var main = d.Get(name + "_main.aspx?publicID=O8");      // the category's node in the tree, which enables 筛选
			Assert.Contains("ORF-1", main.Text);
			// The top form is resubmitted, then 筛选 must answer with a script opening
			// public_filter_dialog.aspx.
			var r = top.Form().Submit().Form().Toolbar("Toolbar1", "btnFilter");
			Assert.True(r.HasScript("public_filter_dialog.aspx"), string.Join("\n", r.Scripts));
			// The filter matches ORF-1 OR ORF-4.
			Jobs.FilterIn(r.Get("public_filter_dialog.aspx").Frame("main"), (null, "物料编号", "=", "ORF-1"), ("或者", "物料编号", "=", "ORF-4"));
			var shown = main.Form().Submit();
			Assert.Empty(shown.Alerts);
			var rows = shown.Table("DataGridPro1_theDataGrid");
			Assert.Contains(rows, x => x.Contains("ORF-1"));
			// ORF-4 matches the filter but stays out, because the list keeps to usable items.
			Assert.DoesNotContain(rows, x => x.Contains("ORF-4"));
		}
	}

	[Fact]
	public void Edit_a_locked_order_chosen_by_number_range()
	{
		SeedLockPlan("ORL02", 1, 10);
		// Also seeds warehouse OR1, reason ORR1 and department 98, which the locked rows below
		// refer to.
		SeedUnapproved("ORM09", 1, "M", "6");
		foreach (var no in new[] { "ORM01", "ORM02", "ORM03" })
		{
			fx.Execute("DELETE FROM 生产控制_锁定母件 WHERE 生产订单号 = @n", ("@n", no));
			// Three locked orders of ORD-L1, each with quantity 3.
			fx.Execute(@"INSERT INTO 生产控制_锁定母件 (生产订单号, 行号, 类型, 物料编号, 生产数量, 库存单位, 预开工日, 预完工日, 状态, 共同状态, 销售订单号, 销售订单行号, 审核单号, 审核行号, 生产部门, 原因码, 预入仓库, 领料仓库)
				VALUES (@n, 1, 'M', 'ORD-L1', 3, '件', '2031-6-1', '2031-6-9', '6', 'N', 'ORL02', 1, 'ORL02', 1, '98', 'ORR1', 'OR1', 'OR1')", ("@n", no));
		}
		// Only ORM02 gets a price of 10 and a tax rate of 17.
		fx.Execute("UPDATE 生产控制_锁定母件 SET 单价 = 10, 税率 = 17 WHERE 生产订单号 = 'ORM02'");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, "Production/Order/editlockorder.aspx");
		var top = entry.Frame("frame_top");
		var main = entry.Frame("frame_main");
		var r = top.Form().Toolbar("Toolbar1", "btnChoose1");
		Assert.True(r.HasScript("editlockorder_choose_dialog.aspx"));
		var d = r.Get("editlockorder_choose_dialog.aspx").Form();
		d["txtNo1"] = "ORM01";
		// Only the start number is given, so the end-number alert comes up.
		Assert.Contains("结束生产订单号不能为空！", d.Toolbar("Toolbar1", "btnYes").Alerts);
		d["txtNo2"] = "ORM02";
		Assert.True(Jobs.Returned(d.Toolbar("Toolbar1", "btnYes")));
		top = r.Form().Submit();
		// The top frame's script carries the chosen range as TJ, with the two numbers joined by
		// commas and ending in a comma.
		Assert.True(top.HasScript("editlockorder_leftmother.aspx?TJ=ORM01,ORM02,"), top.Html);
		var left = top.Get("editlockorder_leftmother.aspx?TJ=ORM01,ORM02,");
		Assert.Contains("ORM01", left.Text);
		// ORM03 lies outside ORM01 to ORM02.
		Assert.DoesNotContain("ORM03", left.Text);
		main = Pick(left, main, "生产订单号", "ORM02");
		Assert.Equal("ORM02", main.Form()["txtno"]);

		top.Form().Toolbar("Toolbar1", "btnEdit1");
		var f = main.Form().Submit().Form();
		f["txtqty"] = "5";
		top.Form().Toolbar("Toolbar1", "btnSave1");
		Assert.Empty(f.Submit().Alerts);
		Assert.Equal(5m, fx.Scalar<decimal>("SELECT 生产数量 FROM 生产控制_锁定母件 WHERE 生产订单号 = 'ORM02'"));
		// the quantity box was never left, yet the saved totals carry the order's 17% tax
		Assert.Equal(8.5m, fx.Scalar<decimal>("SELECT 税额 FROM 生产控制_锁定母件 WHERE 生产订单号 = 'ORM02'"));
		// 5 × 10 = 50, tax 17% of 50 = 8.5, so the total is 58.5; ORM01 keeps its 3.
		Assert.Equal(58.5m, fx.Scalar<decimal>("SELECT 价税合计 FROM 生产控制_锁定母件 WHERE 生产订单号 = 'ORM02'"));
		Assert.Equal(3m, fx.Scalar<decimal>("SELECT 生产数量 FROM 生产控制_锁定母件 WHERE 生产订单号 = 'ORM01'"));
	}

	[Fact]
	public void Edit_plan_lines_chosen_by_sales_order()
	{
		SeedLockPlan("ORP01", 1, 10);
		SeedLockPlan("ORP01", 2, 6);
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, "Production/Order/editplan.aspx");
		var top = entry.Frame("frame_top");
		var r = top.Form().Toolbar("Toolbar1", "btnChoose");
		Assert.True(r.HasScript("../Plan/chooseplanfashion_dialog.aspx"));
		var d = r.Get("../Plan/chooseplanfashion_dialog.aspx").Frame("main").Form();
		// Item "1" of the radio list is chosen and posted back, and the page that comes back has
		// the sales order range fields.
		d.Check("RadioButtonList1", true, "1");
		d = d.PostBack("RadioButtonList1$1").Form();
		d["txtSaleno2"] = "ORP01";
		// Only the end sales order is given here, so the dialog raises the alert.
		Assert.Contains("结束销售订单单号和行号不能为空！", d.Toolbar("Toolbar1", "btnOK").Alerts);
		d["txtSaleno1"] = "ORP01";
		d["txtSaleid1"] = "1";
		d["txtSaleid2"] = "2";
		Assert.True(Jobs.Returned(d.Toolbar("Toolbar1", "btnOK")));
		top = r.Form().Submit();
		// The top frame must name editplan_saleorder.aspx, and the left frame is resubmitted to
		// list the chosen lines.
		Assert.True(top.HasScript("editplan_saleorder.aspx"), top.Html);
		var main = top.Get("editplan_saleorder.aspx");
		var left = entry.Frame("frame_left").Form().Submit();
		main = Pick(left, main, "销售订单号码", "ORP01");
		Assert.Equal("10", main.Form()["txtqty"]);

		top = top.Form().Submit().Form().Toolbar("Toolbar1", "btnEdit");
		var f = main.Form().Submit().Form();
		// A non-numeric quantity is refused with the alert below.
		f["txtqty"] = "x";
		top = top.Form().Toolbar("Toolbar1", "btnSave");
		var saved = f.Submit();
		Assert.Contains("修改计划量输入有误！", saved.Alerts);
		// the toolbar after the refused 保存 still offers 保存
		f = saved.Form();
		f["txtqty"] = "7";
		f["txtduedate"] = "2031-6-20";
		top.Form().Toolbar("Toolbar1", "btnSave");
		Assert.Empty(f.Submit().Alerts);
		Assert.Equal(7.0, fx.Scalar<double>("SELECT 修改计划量 FROM 计划管理_供需主表 WHERE 预测单号 = 'ORP01' AND 预测行号 = 1"));
		Assert.Equal(new DateTime(2031, 6, 20), fx.Scalar<DateTime>("SELECT 预完工日 FROM 计划管理_供需主表 WHERE 预测单号 = 'ORP01' AND 预测行号 = 1"));
		Assert.Equal(6.0, fx.Scalar<double>("SELECT 修改计划量 FROM 计划管理_供需主表 WHERE 预测单号 = 'ORP01' AND 预测行号 = 2"));
	}
}
