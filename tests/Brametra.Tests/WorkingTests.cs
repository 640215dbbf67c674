/*
 * Tests the shop-floor task pages end to end. Each test writes a reviewed manufacturing order
 * straight into the database through the shared fixture. Most also release it by calling the
 * release procedure directly. Then a scripted browser logs in, fills the frames' forms, presses
 * toolbar buttons and posts forms to the URLs the pages' scripts would target, and the test checks
 * alerts and rows in the task tables. A toolbar press on a top frame is always posted before the
 * bottom frame's form is posted, mirroring the page script that runs after the press. SeedItem
 * runs its inserts only once per database, while SeedOrder wipes and rewrites everything under one
 * order number, so every test uses its own order numbers.
 */
using System.Data;
using Microsoft.Data.SqlClient;
using Xunit;

namespace Brametra.Tests;

/// <summary>
/// Production/Working (车间任务): releasing reviewed production orders to the shop floor, updating the
/// tasks after an order changed, and maintaining the tasks' operations, dates and relations.
/// Each test makes its own reviewed orders (with an item that has a routing and a bill of materials).
/// </summary>
[Collection("brametra")]
public class WorkingTests
{
	/// <summary>
	/// The fixture is shared by every class in the collection, so rows written here stay visible to
	/// later tests on the same database.
	/// </summary>
	readonly BrametraFixture fx;
	public WorkingTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Relative page path; page URLs below are built by appending page names to it.
	/// </summary>
	const string Dir = "Production/Working/";
	/// <summary>
	/// The parent item every seeded order makes; SeedItem gives it a two-operation routing and two
	/// components.
	/// </summary>
	const string Item = "WKP-100";
	/// <summary>
	/// Planned start of the seeded orders; SeedOrder sets their planned finish ten days later,
	/// which the date tests compare against.
	/// </summary>
	static readonly DateTime Start = new DateTime(2031, 3, 10);

	// ---- sample business data -------------------------------------------------------------------

	/// <summary>An item made in two operations (下料 at WC1, 装配 at WC2) from two components.</summary>
	void SeedItem()
	{
		// Only the routing table is checked: once the item's routing exists, the items, warehouse,
		// operations and bill are taken as already seeded, and inserting them again would
		// duplicate rows.
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 工艺路线_工艺文件 WHERE 物料编号 = @i", ("@i", Item)) > 0)
			return;
		// The parent and both components each need a base, a control and a quantity record.
		foreach (var (no, name) in new[] { (Item, "齿轮箱"), ("WKC-1", "箱体"), ("WKC-2", "齿轮") })
		{
			// The default warehouse WK1 is the same warehouse that is inserted below and used as
			// the order's issue and receipt warehouse.
			fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制, 缺省仓库) VALUES (@n, @m, '', 'S', 'M', 'WK1')", ("@n", no), ("@m", name));
			fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 反冲件, 使用状态) VALUES (@n, 'N', 1)", ("@n", no));
			fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 物料单位) VALUES (@n, '件')", ("@n", no));
		}
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称) VALUES ('WK1', '车间仓')");
		// Release stores these operation codes, not the names, in the tasks' 工序名称 column, as the
		// assertions in the release tests show.
		fx.Execute("INSERT INTO 工艺路线_工序隶属 (工序编号, 工序名称, 工作中心) VALUES ('WK10', '下料', 'WC1')");
		fx.Execute("INSERT INTO 工艺路线_工序隶属 (工序编号, 工序名称, 工作中心) VALUES ('WK20', '装配', 'WC2')");
		// Only WC1 gets a resource row; the release test expects it as the resource of operation
		// 10.
		fx.Execute("INSERT INTO 工艺路线_资源编号 (资源编号, 资源名称) VALUES ('WC1', '下料组')");
		// a component names the routing operation it goes into by the operation's 自动编号
		var cut = Guid.NewGuid();
		var fit = Guid.NewGuid();
		// Operation 10 takes 1.5 hours per piece plus 0.5 setup, and operation 20 takes 2 plus 1.
		fx.Execute("INSERT INTO 工艺路线_工艺文件 (自动编号, 物料编号, 工序号, 工序名称, 工作中心编号, 单件工时, 准备工时) VALUES (@g, @i, 10, '下料', 'WC1', 1.5, 0.5)", ("@g", cut), ("@i", Item));
		fx.Execute("INSERT INTO 工艺路线_工艺文件 (自动编号, 物料编号, 工序号, 工序名称, 工作中心编号, 单件工时, 准备工时) VALUES (@g, @i, 20, '装配', 'WC2', 2, 1)", ("@g", fit), ("@i", Item));
		// WKC-1 goes in at 1 per parent under operation 10 and WKC-2 at 3 per parent under
		// operation 20, so an order of 10 needs 10 and 30 of them.
		fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量, 使用数量, 相关工序) VALUES (@i, 'WKC-1', 1, 1, @g)", ("@i", Item), ("@g", cut));
		fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量, 使用数量, 相关工序) VALUES (@i, 'WKC-2', 3, 3, @g)", ("@i", Item), ("@g", fit));
	}

	/// <summary>A reviewed manufacturing order line of the item (类型 M, 状态 6 as the order pages set it).</summary>
	void SeedOrder(string no, int line, decimal qty, DateTime start)
	{
		// The order's item and routing must exist before release can expand it.
		SeedItem();
		// a test run against an instance that already ran these tests starts the order afresh
		foreach (var t in new[] { "生产控制_任务工序", "生产控制_任务用料", "生产控制_任务资源", "生产控制_任务关系", "生产控制_任务备注", "生产控制_限额领料" })
			fx.Execute("DELETE FROM " + t + " WHERE 生产订单号 = @n", ("@n", no));
		// Supply and demand rows are keyed by 审核单号, not 生产订单号.
		fx.Execute("DELETE FROM 计划管理_供需展开 WHERE 审核单号 = @n", ("@n", no));
		// The reviewed order goes last, after every row that refers to it.
		fx.Execute("DELETE FROM 生产控制_已审订单 WHERE 生产订单号 = @n", ("@n", no));
		// Nothing is finished yet (完工数量 0), and WK1 is used for both issue and receipt.
		fx.Execute(@"INSERT INTO 生产控制_已审订单 (生产订单号, 行号, 类型, 状态, 物料编号, 生产数量, 库存单位, 生产部门, 预开工日, 预完工日,
				销售订单号, 销售订单行号, 领料仓库, 预入仓库, 完工数量)
			VALUES (@n, @l, 'M', '6', @i, @q, '件', '01', @s, @e, 'WKS', 1, 'WK1', 'WK1', 0)",
			("@n", no), ("@l", line), ("@i", Item), ("@q", qty), ("@s", start), ("@e", start.AddDays(10)));
	}

	/// <summary>Releases through the procedure the release page runs (setup for the other jobs).</summary>
	void Release(string from, string to)
	{
		// Opens its own connection, so a test reaches the released state without going through the
		// release page.
		using var c = new SqlConnection(fx.ConnectionString);
		c.Open();
		using var cmd = new SqlCommand("pr_sfc60200", c) { CommandType = CommandType.StoredProcedure };
		cmd.Parameters.AddWithValue("@v_code", "1");
		cmd.Parameters.AddWithValue("@v_startdocno", from);
		cmd.Parameters.AddWithValue("@v_startdocseq", 0);
		cmd.Parameters.AddWithValue("@v_enddocno", to);
		cmd.Parameters.AddWithValue("@v_enddocseq", 99);
		// The start-day window is wide enough that every seeded order falls inside it.
		cmd.Parameters.AddWithValue("@v_startdate", new DateTime(1900, 1, 1));
		cmd.Parameters.AddWithValue("@v_enddate", new DateTime(2099, 12, 31));
		cmd.Parameters.AddWithValue("@v_modifydate", DateTime.Now);
		cmd.Parameters.AddWithValue("@v_modifyuser", "admin");
		cmd.ExecuteNonQuery();
	}

	/// <summary>
	/// Counts operation tasks; a released order line of the seeded item has exactly 2, one per
	/// routing operation.
	/// </summary>
	int Tasks(string no) => fx.Scalar<int>("SELECT COUNT(*) FROM 生产控制_任务工序 WHERE 生产订单号 = @n", ("@n", no));

	// ---- page helpers ---------------------------------------------------------------------------

	/// <summary>Posts the form's current fields to another URL of its page (as the pages' scripts do
	/// when they set form.action before submit()).</summary>
	static Page PostTo(Form f, string url) => f.Page.Browser.Post(new Uri(f.Page.Url, url), f.Fields);


	/// <summary>
	/// Fills the start and end order and line and the start-day window on the release page, then
	/// presses OK. The page returned after the press carries the outcome in its Alerts. An empty
	/// start day is accepted.
	/// </summary>
	Page ReleasePage(Browser b, string from, string fromLine, string to, string toLine, string startDay, string endDay)
	{
		var page = b.Get(Dir + "create.aspx");
		// The page must load before its form can be filled.
		Assert.Equal(200, page.Status);
		var f = page.Form("create");
		f["TextBox1"] = from;
		f["TextBox5"] = fromLine;
		f["TextBox2"] = to;
		f["TextBox6"] = toLine;
		f["TextBox3"] = startDay;
		f["TextBox4"] = endDay;
		return f.Toolbar("Toolbar1", "btnOk");
	}

	// ---- one test per job -----------------------------------------------------------------------

	[Fact]
	public void Release_puts_a_range_of_reviewed_orders_on_the_shop_floor()
	{
		// Two orders with different quantities and start days, both inside the month window given
		// to the page.
		SeedOrder("WKA01", 1, 10, Start);
		SeedOrder("WKA02", 1, 4, Start.AddDays(2));
		var b = fx.Login();

		var r = ReleasePage(b, "WKA01", "1", "WKA02", "1", "2031-3-1", "2031-3-31");

		Assert.Contains("成功完成！", r.Alerts);
		// Each released order line gets one task per routing operation.
		Assert.Equal(2, Tasks("WKA01"));
		Assert.Equal(2, Tasks("WKA02"));
		var ops = fx.Query("SELECT 工序号, 工序名称, 生产数量, 完成数量, 是否完工 FROM 生产控制_任务工序 WHERE 生产订单号 = 'WKA01' ORDER BY 工序号");
		// 工序名称 holds the operation code, not its name.
		Assert.Equal("WK10", ops.Rows[0]["工序名称"].ToString().Trim());
		Assert.Equal("WK20", ops.Rows[1]["工序名称"].ToString().Trim());
		// The task quantity copies the order quantity of 10.
		Assert.Equal(10m, Convert.ToDecimal(ops.Rows[0]["生产数量"]));
		// New tasks start unfinished.
		Assert.Equal("N", ops.Rows[1]["是否完工"].ToString().Trim());
	}

	[Fact]
	public void Update_brings_the_tasks_in_line_with_a_changed_order()
	{
		SeedOrder("WKB01", 1, 10, Start);
		// The order is released at 10, then raised to 20 in the table behind the pages' back.
		Release("WKB01", "WKB01");
		fx.Execute("UPDATE 生产控制_已审订单 SET 生产数量 = 20 WHERE 生产订单号 = 'WKB01'");
		var b = fx.Login();
		var frames = b.Get(Dir + "update.aspx");
		var main = frames.Frame("frame_main").Form("update_main");
		main["txtProduction1"] = "WKB01";
		main["TextBox3"] = "1";
		main["txtProduction2"] = "WKB01";
		main["TextBox4"] = "1";

		// OK on the top frame must answer with a script that submits update_main; the test then
		// submits that form itself.
		var top = frames.Frame("frame_top").Form("update_top").Toolbar("Toolbar1", "btnOk");
		Assert.True(top.HasScript("update_main"), top.Html);
		var r = main.Submit();

		Assert.Contains("成功完成！", r.Alerts);
		Assert.Equal(20m, fx.Scalar<decimal>("SELECT MAX(生产数量) FROM 生产控制_任务工序 WHERE 生产订单号 = 'WKB01'"));
		// WKC-2 is used at 3 per piece, so 20 × 3 = 60 after the update instead of 30 before.
		Assert.Equal(60m, fx.Scalar<decimal>("SELECT SUM(数量1) FROM 生产控制_任务用料 WHERE 生产订单号 = 'WKB01' AND 子项编号 = 'WKC-2'"));
	}

	[Fact]
	public void Shop_task_maintenance_changes_an_operation()
	{
		SeedOrder("WKC01", 1, 10, Start);
		Release("WKC01", "WKC01");
		var b = fx.Login();
		var frames = b.Get(Dir + "editrole.aspx");
		Assert.Equal(new[] { "frame_top", "frame_left", "frame_main_T", "frame_main_B" }, frames.Frames.Select(x => x.Name));

		// the range dialog lists the released order lines in the left frame
		var left = b.Get(Dir + "editrole_left.aspx?TJ=WKC01,1,WKC01,1,");
		Assert.Contains("WKC01", left.Text);

		// a line chosen on the left shows its operations
		var top = b.Get(Dir + "editrole_top.aspx?strNumber=WKC01,1,").Form("editrole_top");
		var mainT = b.Get(Dir + "editrole_main_T.aspx?strNumber=WKC01,1,");
		// The top of the main frame shows the order line's item.
		Assert.Equal(Item, mainT.Form()["TextBox3"]);
		var mainB = b.Get(Dir + "editrole_main_B.aspx?strNumber=WKC01,1,");
		Assert.Contains("下料", mainB.Text);
		Assert.Contains("装配", mainB.Text);

		// 修改: the bottom frame turns the numbers into inputs; 保存 writes them
		var edit = top.Toolbar("Toolbar1", "btnEdit1");
		Assert.True(edit.HasScript("editrole_main_B"), edit.Html);
		// Posting the bottom form with strNumber=null redraws it in edit mode, where each cell
		// becomes an input named NameXRowY, X being the grid row and Y the column.
		var editing = PostTo(mainB.Form("editrole_main_B"), "editrole_main_B.aspx?strNumber=null").Form("editrole_main_B");
		// Row 0 is operation 10; column 9 is its 准备批数, as the final assertion shows.
		Assert.True(editing.Has("Name0Row9"), editing.Page.Html);
		editing["Name0Row9"] = "3";
		// Save is pressed on the top frame before the edited bottom form is posted.
		edit.Form("editrole_top").Toolbar("Toolbar2", "btnSave2");
		PostTo(editing, "editrole_main_B.aspx?strNumber=null");

		Assert.Equal(3m, fx.Scalar<decimal>("SELECT 准备批数 FROM 生产控制_任务工序 WHERE 生产订单号 = 'WKC01' AND 工序号 = 10"));
	}

	[Fact]
	public void Shop_task_list_without_a_start_order_keeps_every_line_of_the_earlier_orders()
	{
		SeedOrder("WKS01", 2, 10, Start);
		SeedOrder("WKS02", 1, 10, Start);
		Release("WKS01", "WKS02");
		var b = fx.Login();
		var frames = b.Get(Dir + "editrole.aspx");
		var top = frames.Frame("frame_top");

		// 选择 with only the end order and its line: the left frame lists the lines up to it
		var choose = top.Form("editrole_top").Toolbar("Toolbar1", "btnChoose1");
		Assert.True(choose.HasScript("editrole_choose_dialog.aspx"), choose.Html);
		var range = choose.Get("editrole_choose_dialog.aspx").Frame("frame_main").Form("editrole_choose_frame");
		range["endProduceID"] = "WKS02";
		range["TextBox4"] = "1";
		Assert.True(Jobs.Returned(range.Toolbar("Toolbar1", "btnYes")));
		// Submitting the top form again turns the chosen range into a script that loads the left
		// frame.
		var listed = choose.Form("editrole_top").Submit();
		// The left frame's URL is cut out of the returned scripts up to the closing quote.
		var url = System.Text.RegularExpressions.Regex.Match(string.Join("\n", listed.Scripts), "editrole_left\\.aspx\\?TJ=[^']*");
		Assert.True(url.Success, listed.Html);
		var rows = listed.Get(url.Value).Table("DataGridPro1_theDataGrid");
		Assert.Contains(rows, x => x.Contains("WKS01") && x.Contains("2"));
		Assert.Contains(rows, x => x.Contains("WKS02") && x.Contains("1"));
	}

	[Fact]
	public void Shop_task_maintenance_adds_an_operation()
	{
		SeedOrder("WKP01", 1, 10, Start);
		Release("WKP01", "WKP01");
		var b = fx.Login();
		var top = b.Get(Dir + "editrole_top.aspx?strNumber=WKP01,1,").Form("editrole_top");
		var mainB = b.Get(Dir + "editrole_main_B.aspx?strNumber=WKP01,1,");

		var edit = top.Toolbar("Toolbar1", "btnEdit1");
		var editing = PostTo(mainB.Form("editrole_main_B"), "editrole_main_B.aspx?strNumber=null").Form("editrole_main_B");
		// The add-row press is followed by a post that draws a third, empty row.
		edit.Form("editrole_top").Toolbar("Toolbar2", "btnAddrow");
		var added = PostTo(editing, "editrole_main_B.aspx?strNumber=null").Form("editrole_main_B");
		// The new row is row 2 because the two released operations take rows 0 and 1.
		Assert.True(added.Has("Name2Row2"), added.Page.Html);

		// 工序号 typed, then 工序代号 entered: its blur fetches the operation's name and draws the row again
		added["Name2Row1"] = "30";
		added["Name2Row2"] = "WK20";
		// HiddenCommonLocation names the cell that lost focus, and bl=true with txt carries its
		// value, as the blur script does.
		added["HiddenCommonLocation"] = "Name2Row2";
		var named = PostTo(added, "editrole_main_B.aspx?bl=true&txt=WK20").Form("editrole_main_B");
		// The typed operation number must survive the redraw.
		Assert.Equal("30", named["Name2Row1"]);
		Assert.Contains("装配", named.Page.Text);

		edit.Form("editrole_top").Toolbar("Toolbar2", "btnSave2");
		PostTo(named, "editrole_main_B.aspx?bl=false&txt=null");
		// The saved row stores the code WK20 as 工序名称, and the order now has 3 tasks.
		Assert.Equal("WK20", fx.Scalar<string>("SELECT 工序名称 FROM 生产控制_任务工序 WHERE 生产订单号 = 'WKP01' AND 工序号 = 30").Trim());
		Assert.Equal(3, Tasks("WKP01"));
	}

	[Fact]
	public void Operation_dates_page_marks_an_operation_finished()
	{
		SeedOrder("WKD01", 1, 10, Start);
		Release("WKD01", "WKD01");
		var b = fx.Login();
		var frames = b.Get(Dir + "editdate.aspx");
		Assert.Equal(new[] { "frame_top", "frame_middle", "frame_bottom" }, frames.Frames.Select(x => x.Name));
		var middle = frames.Frame("frame_middle").Form("editdate_m");
		// 查询 with an end order that is not there: the page says so, and a new window does not say it again
		middle["TextBox2"] = "WKD-NONE";
		frames.Frame("frame_top").Form("editdate_t").Toolbar("Toolbar1", "btnQuery");
		Assert.Contains("您输入的结束 生产订单号无效！", middle.Submit().Alerts);
		// A freshly opened page must not repeat the alert, so the message is not left behind
		// between requests.
		Assert.Empty(b.Get(Dir + "editdate.aspx").Frame("frame_middle").Alerts);
		// A valid range of one order line.
		middle["TextBox1"] = "WKD01";
		middle["TextBox3"] = "1";
		middle["TextBox2"] = "WKD01";
		middle["TextBox4"] = "1";

		// The query postback must script the bottom frame's load with the range in strNum.
		var q = PostTo(middle, "editdate_m.aspx?bl=true");
		Assert.True(q.HasScript("editdate_b.aspx?strNum="), q.Html);
		// %2c is the URL-encoded comma between the four range parts.
		var bottom = b.Get(Dir + "editdate_b.aspx?strNum=WKD01%2c1%2cWKD01%2c1");
		Assert.Contains("WK10", bottom.Text);
		Assert.Contains("WK20", bottom.Text);

		var top = frames.Frame("frame_top").Form("editdate_t");
		top.Toolbar("Toolbar1", "btnEdit");
		var editing = PostTo(bottom.Form("editdate_b"), "editdate_b.aspx?strNum=null").Form("editdate_b");
		// Column 10 is 预开工日负荷 and column 12 is the 是否完工 checkbox, which "on" ticks.
		Assert.True(editing.Has("Name0Row10"), editing.Page.Html);
		editing["Name0Row10"] = "8";
		editing["Name0Row12"] = "on";
		top.Toolbar("Toolbar1", "btnSave");
		PostTo(editing, "editdate_b.aspx?strNum=null");

		var row = fx.Query("SELECT 是否完工, 预开工日负荷 FROM 生产控制_任务工序 WHERE 生产订单号 = 'WKD01' AND 工序号 = 10").Rows[0];
		Assert.Equal("Y", row["是否完工"].ToString().Trim());
		Assert.Equal(8m, Convert.ToDecimal(row["预开工日负荷"]));
		// Only operation 10 was marked; operation 20 stays unfinished.
		Assert.Equal("N", fx.Scalar<string>("SELECT 是否完工 FROM 生产控制_任务工序 WHERE 生产订单号 = 'WKD01' AND 工序号 = 20").Trim());
	}

	[Fact]
	public void Relation_page_changes_how_an_operation_follows_its_predecessor()
	{
		SeedOrder("WKE01", 1, 10, Start);
		Release("WKE01", "WKE01");
		var b = fx.Login();
		var frames = b.Get(Dir + "editworking.aspx");
		Assert.Equal(new[] { "editworking_t", "editworking_m", "editworking_b" }, frames.Frames.Select(x => x.Name));
		var middle = frames.Frame("editworking_m").Form("editworking_m");
		middle["TextBox1"] = "WKE01";
		middle["TextBox2"] = "1";

		var q = PostTo(middle, "editworking_m.aspx?bl=true");
		Assert.True(q.HasScript("editworking_b.aspx?strNum="), q.Html);
		var bottom = b.Get(Dir + "editworking_b.aspx?strNum=WKE01,1");
		// Release links operation 20 to operation 10 with the FS relation.
		Assert.Contains("FS", bottom.Text);

		var top = frames.Frame("editworking_t").Form("editworking_t");
		top.Toolbar("Toolbar1", "btnEdit");
		var editing = PostTo(bottom.Form("editworking_b"), "editworking_b.aspx?strNum=null").Form("editworking_b");
		// Column 4 holds the relation and column 5 the delay.
		Assert.True(editing.Has("Name0Row4"), editing.Page.Html);
		editing["Name0Row4"] = "SS";
		editing["Name0Row5"] = "2";
		// the delay cell's onchange posts the new delay first (Chang -> ?cg=true)
		editing["Hidden1"] = "Name0Row5";
		editing = PostTo(editing, "editworking_b.aspx?cg=true&txtdb=2").Form("editworking_b");
		Assert.Equal("2", editing["Name0Row5"]);
		// The relation is set again on the redrawn form before saving.
		editing["Name0Row4"] = "SS";
		top.Toolbar("Toolbar1", "btnSave");
		PostTo(editing, "editworking_b.aspx?cg=false");

		var rel = fx.Query("SELECT 工序关联, 延迟时间, 前工序号 FROM 生产控制_任务关系 WHERE 生产订单号 = 'WKE01' AND 工序号 = 20").Rows[0];
		Assert.Equal("SS", rel["工序关联"].ToString().Trim());
		Assert.Equal(2m, Convert.ToDecimal(rel["延迟时间"]));
		// The predecessor stays operation 10 after the edit.
		Assert.Equal(10, Convert.ToInt32(rel["前工序号"]));
	}

	[Fact]
	public void Relation_page_deletes_only_the_unsaved_row_in_add_mode_and_offers_every_relation()
	{
		SeedOrder("WKT01", 1, 10, Start);
		Release("WKT01", "WKT01");
		var b = fx.Login();
		var top = b.Get(Dir + "editworking.aspx").Frame("editworking_t").Form("editworking_t");
		var bottom = b.Get(Dir + "editworking_b.aspx?strNum=WKT01,1");
		// the stored row clicked (selected) first
		var f = bottom.Form("editworking_b");
		// These grid fields tell the page that row 0 was clicked without Ctrl or Shift.
		f["DataGridPro1_iMouseClickedRowIndex"] = "0";
		f["DataGridPro1_bCtrl"] = "false";
		f["DataGridPro1_bShift"] = "false";
		f = PostTo(f, "editworking_b.aspx?strNum=null").Form("editworking_b");

		// 增加 twice: two unsaved rows, each offering the four relations
		top.Toolbar("Toolbar1", "btnAdd");
		f = PostTo(f, "editworking_b.aspx?strNum=null").Form("editworking_b");
		// A new row's relation list offers all four relations.
		Assert.Equal(new[] { "FS", "SS", "FF", "SF" }, f.Options("Name1Row4").Select(o => o.Text));
		top.Toolbar("Toolbar1", "btnAdd");
		f = PostTo(f, "editworking_b.aspx?strNum=null").Form("editworking_b");
		Assert.True(f.Has("Name2Row0"), f.Page.Html);

		// 删除 with the second new row's cell focused: only that row goes
		f["Hidden1"] = "Name2Row0";
		top.Toolbar("Toolbar1", "btnDelete");
		f = PostTo(f, "editworking_b.aspx?strNum=null").Form("editworking_b");
		Assert.True(f.Has("Name1Row0"), f.Page.Html);
		Assert.False(f.Has("Name2Row0"));
		// Only the unsaved row was removed; the stored relation is still the only one in the
		// table.
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 生产控制_任务关系 WHERE 生产订单号 = 'WKT01'"));
	}

	[Fact]
	public void Relation_page_keeps_the_delay_typed_into_a_new_row()
	{
		SeedOrder("WKU01", 1, 10, Start);
		Release("WKU01", "WKU01");
		var b = fx.Login();
		var top = b.Get(Dir + "editworking.aspx").Frame("editworking_t").Form("editworking_t");
		var f = b.Get(Dir + "editworking_b.aspx?strNum=WKU01,1").Form("editworking_b");
		top.Toolbar("Toolbar1", "btnAdd");
		f = PostTo(f, "editworking_b.aspx?strNum=null").Form("editworking_b");
		// each box posts its value as it loses focus (IsOnBlur -> ?bl=true), the delay box too
		foreach (var (cell, value) in new[] { ("Name1Row0", "10"), ("Name1Row2", "20"), ("Name1Row5", "2") })
		{
			f[cell] = value;
			f["Name1Row4"] = "SS";
			f["Hidden1"] = cell;
			var r = PostTo(f, "editworking_b.aspx?bl=true&txtbl=" + value);
			// None of the blur posts may raise an alert.
			Assert.Empty(r.Alerts);
			f = r.Form("editworking_b");
		}
		top.Toolbar("Toolbar1", "btnSave");
		PostTo(f, "editworking_b.aspx?bl=false&txtbl=null");

		// The new row was saved under operation 10, the number typed into column 0.
		var rel = fx.Query("SELECT 工序关联, 延迟时间 FROM 生产控制_任务关系 WHERE 生产订单号 = 'WKU01' AND 工序号 = 10").Rows[0];
		Assert.Equal("SS", rel["工序关联"].ToString().Trim());
		Assert.Equal(2m, Convert.ToDecimal(rel["延迟时间"]));
	}

	// ---- rules, branches and error paths --------------------------------------------------------

	[Fact]
	public void Release_refuses_a_start_day_after_the_end_day()
	{
		SeedOrder("WKF01", 1, 10, Start);

		// The start day is after the end day, so nothing is released.
		var r = ReleasePage(fx.Login(), "WKF01", "1", "WKF01", "1", "2031-4-1", "2031-3-1");

		Assert.Contains("您输入的时间有错，请确认！", r.Alerts);
		Assert.Equal(0, Tasks("WKF01"));
	}

	[Fact]
	public void Release_refuses_an_order_number_that_does_not_exist()
	{
		SeedOrder("WKG01", 1, 10, Start);

		// WKG99 does not exist; the start day is left empty.
		var r = ReleasePage(fx.Login(), "WKG01", "1", "WKG99", "1", "", "2031-12-31");

		Assert.Contains("输入的生产定单号无效！", r.Alerts);
		// The invalid end order is cleared from its box.
		Assert.Equal("", r.Form("create")["TextBox2"]);
		Assert.Equal(0, Tasks("WKG01"));
	}

	[Fact]
	public void Releasing_twice_adds_no_second_set_of_tasks()
	{
		SeedOrder("WKH01", 1, 10, Start);
		var b = fx.Login();
		Assert.Contains("成功完成！", ReleasePage(b, "WKH01", "1", "WKH01", "1", "", "2031-12-31").Alerts);

		// The same range a second time finds nothing left to release.
		var again = ReleasePage(b, "WKH01", "1", "WKH01", "1", "", "2031-12-31");

		Assert.Contains("无相关数据处理！", again.Alerts);
		Assert.Equal(2, Tasks("WKH01"));
		// The limit-issue row is not written twice.
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 生产控制_限额领料 WHERE 生产订单号 = 'WKH01' AND 子项编号 = 'WKC-1'"));
	}

	[Fact]
	public void Release_outside_the_start_days_leaves_the_order_alone()
	{
		SeedOrder("WKI01", 1, 10, Start);

		// The order's start day lies before this window, so it is not picked.
		var r = ReleasePage(fx.Login(), "WKI01", "1", "WKI01", "1", "2031-4-1", "2031-4-30");

		Assert.Contains("无相关数据处理！", r.Alerts);
		Assert.Equal(0, Tasks("WKI01"));
	}

	[Fact]
	public void Release_takes_material_from_the_bill_under_its_operation()
	{
		SeedOrder("WKJ01", 1, 10, Start);

		Release("WKJ01", "WKJ01");

		var mats = fx.Query("SELECT 子项编号, 工序号, 工序名称, 数量1, 数量2, 仓库编号 FROM 生产控制_任务用料 WHERE 生产订单号 = 'WKJ01' ORDER BY 子项编号");
		Assert.Equal(2, mats.Rows.Count);
		Assert.Equal(10, Convert.ToInt32(mats.Rows[0]["工序号"]));
		// WKC-1 at 1 per piece × 10 = 10, under operation 10.
		Assert.Equal(10m, Convert.ToDecimal(mats.Rows[0]["数量1"]));
		// WKC-2 is used at operation 20 and is recorded under that operation's code.
		Assert.Equal("WK20", mats.Rows[1]["工序名称"].ToString().Trim());
		Assert.Equal(30m, Convert.ToDecimal(mats.Rows[1]["数量1"]));
		Assert.Equal("WK1", mats.Rows[1]["仓库编号"].ToString().Trim());
		// The limit-issue quantity matches the 30 needed.
		Assert.Equal(30m, fx.Scalar<decimal>("SELECT 应领数量 FROM 生产控制_限额领料 WHERE 生产订单号 = 'WKJ01' AND 子项编号 = 'WKC-2'"));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 计划管理_供需展开 WHERE 审核单号 = 'WKJ01' AND 物料编号 = 'WKC-2' AND 令单形态 = '5'"));
		// the second operation follows the first
		Assert.Equal(10, fx.Scalar<int>("SELECT 前工序号 FROM 生产控制_任务关系 WHERE 生产订单号 = 'WKJ01' AND 工序号 = 20"));
		// The task resource comes from the operation's work center.
		Assert.Equal("WC1", fx.Scalar<string>("SELECT 资源编号 FROM 生产控制_任务资源 WHERE 生产订单号 = 'WKJ01' AND 工序号 = 10").Trim());
	}

	[Fact]
	public void Release_again_rebuilds_the_tasks_of_an_order_not_yet_started()
	{
		SeedOrder("WKK01", 1, 10, Start);
		Release("WKK01", "WKK01");
		// A marker value that a rebuild must wipe out.
		fx.Execute("UPDATE 生产控制_任务工序 SET 准备批数 = 7 WHERE 生产订单号 = 'WKK01'");
		var page = fx.Login().Get(Dir + "create.aspx");
		var f = page.Form("create");
		// The release page's second option is chosen, and Hidden1 tells the page the start-order
		// box was double-clicked.
		f["RadioButtonList1"] = "2";
		// the start order picked after the choice (a double-click posts the page back, the pick posts it again)
		f["Hidden1"] = "clicked1";
		var opened = f.Submit();
		Assert.True(opened.HasScript("create_select_producenum_dialog.aspx"), opened.Html);
		var list = opened.Get("create_select_producenum_dialog.aspx").Frame("main");
		var lf = list.Form();
		// The picker grid is double-clicked on the row that holds WKK01.
		lf["DataGridPro1_iMouseDblClickedRowIndex"] = Jobs.RowIndex(list, "生产订单号", "WKK01").ToString();
		lf["DataGridPro1_iMouseDblClickedColumnIndex"] = "0";
		Assert.True(Jobs.Returned(lf.Submit()));
		// Resubmitting the release form fills in the picked order and line.
		f = opened.Form("create").Submit().Form("create");
		Assert.Equal("WKK01", f["TextBox1"]);
		Assert.Equal("1", f["TextBox5"]);
		f["TextBox2"] = "WKK01"; f["TextBox6"] = "1";
		// The start day is left empty; the end day lies after every seeded start.
		f["TextBox4"] = "2031-12-31";

		var r = f.Toolbar("Toolbar1", "btnOk");

		Assert.Contains("成功完成！", r.Alerts);
		Assert.Equal(2, Tasks("WKK01"));
		// No task keeps the marker, so the tasks were rebuilt rather than kept; the limit-issue
		// row still appears once.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 生产控制_任务工序 WHERE 生产订单号 = 'WKK01' AND 准备批数 = 7"));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 生产控制_限额领料 WHERE 生产订单号 = 'WKK01' AND 子项编号 = 'WKC-1'"));
	}

	[Fact]
	public void Update_of_an_order_never_released_changes_nothing()
	{
		SeedOrder("WKL01", 1, 10, Start);
		var b = fx.Login();
		var frames = b.Get(Dir + "update.aspx");
		var main = frames.Frame("frame_main").Form("update_main");
		main["txtProduction1"] = "WKL01"; main["TextBox3"] = "1";
		main["txtProduction2"] = "WKL01"; main["TextBox4"] = "1";
		frames.Frame("frame_top").Form("update_top").Toolbar("Toolbar1", "btnOk");

		var r = main.Submit();

		// Without released tasks the update has nothing to process.
		Assert.Contains("无相关数据处理！", r.Alerts);
		Assert.Equal(0, Tasks("WKL01"));
	}

	[Fact]
	public void Order_picker_lists_reviewed_orders_and_returns_the_one_chosen()
	{
		SeedOrder("WKM01", 1, 10, Start);
		var dialog = fx.Login().Get(Dir + "create_select_producenum_dialog.aspx");
		// The picker is a frameset whose main frame lists the orders.
		Assert.Equal(new[] { "frame_top", "main" }, dialog.Frames.Select(x => x.Name));

		var list = dialog.Frame("main");

		Assert.Contains("WKM01", list.Text);
	}

	[Fact]
	public void Release_asks_for_the_end_line()
	{
		SeedOrder("WKN01", 1, 10, Start);

		// The end line is left empty.
		var r = ReleasePage(fx.Login(), "WKN01", "1", "WKN01", "", "", "2031-12-31");

		// The page still loads and only alerts.
		Assert.Equal(200, r.Status);
		Assert.Contains("结束生产订单单号或行号不能为空！", r.Alerts);
		Assert.Equal(0, Tasks("WKN01"));
	}

	[Fact]
	public void Operation_dates_refuse_a_typed_finish_day_before_the_start_day()
	{
		SeedOrder("WKQ01", 1, 10, Start);
		Release("WKQ01", "WKQ01");
		var b = fx.Login();
		var top = b.Get(Dir + "editdate_t.aspx").Form("editdate_t");
		var bottom = b.Get(Dir + "editdate_b.aspx?strNum=WKQ01%2c1%2cWKQ01%2c1");
		top.Toolbar("Toolbar1", "btnEdit");
		var editing = PostTo(bottom.Form("editdate_b"), "editdate_b.aspx?strNum=null").Form("editdate_b");

		// A finish day before the operation's start is typed into column 9.
		editing["Name0Row9"] = "2031-3-1";
		top.Toolbar("Toolbar1", "btnSave");
		var refused = PostTo(editing, "editdate_b.aspx?db=false");
		Assert.Contains("输入的日期有错！", refused.Alerts);
		// The stored finish day is still the one release wrote, ten days after Start.
		Assert.Equal(Start.AddDays(10), fx.Scalar<DateTime>("SELECT 预计完工日 FROM 生产控制_任务工序 WHERE 生产订单号 = 'WKQ01' AND 工序号 = 10"));

		// the range stays in edit mode with the typed day; a finish day after the start is saved
		var again = refused.Form("editdate_b");
		// The refused form stays in edit mode and keeps the typed day.
		Assert.Equal(new DateTime(2031, 3, 1), DateTime.Parse(again["Name0Row9"]));
		// A finish day after the start is accepted.
		again["Name0Row9"] = "2031-3-15";
		top.Toolbar("Toolbar1", "btnSave");
		PostTo(again, "editdate_b.aspx?db=false");
		Assert.Equal(new DateTime(2031, 3, 15), fx.Scalar<DateTime>("SELECT 预计完工日 FROM 生产控制_任务工序 WHERE 生产订单号 = 'WKQ01' AND 工序号 = 10"));
	}

	[Fact]
	public void Operation_dates_refuse_a_finish_day_before_the_start_day_and_cancel_restores()
	{
		SeedOrder("WKO01", 1, 10, Start);
		Release("WKO01", "WKO01");
		var b = fx.Login();
		var top = b.Get(Dir + "editdate_t.aspx").Form("editdate_t");
		var bottom = b.Get(Dir + "editdate_b.aspx?strNum=WKO01%2c1%2cWKO01%2c1");
		top.Toolbar("Toolbar1", "btnEdit");
		var editing = PostTo(bottom.Form("editdate_b"), "editdate_b.aspx?strNum=null").Form("editdate_b");

		// double-click on the finish day of the first operation opens the date dialog
		editing["Hidden1"] = "Name0Row9";
		var opened = PostTo(editing, "editdate_b.aspx?db=true");
		Assert.True(opened.HasScript("create_selectdata_dialog.aspx"), opened.Html);
		var dialog = opened.Get("create_selectdata_dialog.aspx");
		var calendar = dialog.Frame("frame_main").Form("selectdata");
		calendar.Click("Button1");                       // no day chosen: today, long before the start in 2031
		// Posting with db=false brings the picked day into column 9; only its year is checked.
		var picked = PostTo(opened.Form("editdate_b"), "editdate_b.aspx?db=false").Form("editdate_b");
		Assert.StartsWith(DateTime.Today.Year.ToString(), picked["Name0Row9"]);

		top.Toolbar("Toolbar1", "btnSave");
		var refused = PostTo(picked, "editdate_b.aspx?db=false");
		Assert.Contains("输入的日期有错！", refused.Alerts);
		Assert.Equal(Start.AddDays(10), fx.Scalar<DateTime>("SELECT 预计完工日 FROM 生产控制_任务工序 WHERE 生产订单号 = 'WKO01' AND 工序号 = 10"));

		// 放弃 shows the stored range again, and 修改 works on it
		top.Toolbar("Toolbar1", "btnQuit");
		// After the quit press, posting the bottom form redraws the stored range read-only.
		var again = PostTo(refused.Form("editdate_b"), "editdate_b.aspx?db=false");
		Assert.Contains("WK10", again.Text);
		top.Toolbar("Toolbar1", "btnEdit");
		// Edit mode works again on the restored range.
		var edit2 = PostTo(again.Form("editdate_b"), "editdate_b.aspx?db=false");
		Assert.Equal(200, edit2.Status);
		Assert.True(edit2.Form("editdate_b").Has("Name0Row10"), edit2.Html);
	}

}
