using Xunit;

namespace Brametra.Tests;

/// <summary>
/// Purchase/Order (采购管理 / 采购订单): approving purchase orders by number range and from the order grid,
/// locking and unlocking them and approving locked orders. 采购订单录入's form frames are not in the first
/// commit, so each test writes its own orders (状态 NA, LK) through SqlClient.
/// </summary>
[Collection("brametra")]
public class PurchaseOrderTests
{
	readonly BrametraFixture fx;
	public PurchaseOrderTests(BrametraFixture fx) { this.fx = fx; }

	const string Group = "采购订单";
	const string Dir = "Purchase/Order/";

	void SeedOrder(string no, string state, string salesOrder = "")
	{
		fx.Execute("DELETE FROM 采购进货_订单子表 WHERE 采购订单号 = @n", ("@n", no));
		fx.Execute("DELETE FROM 采购进货_订单主表 WHERE 采购订单号 = @n", ("@n", no));
		fx.Execute("INSERT INTO 采购进货_订单主表 (采购订单号, 采购类型, 状态, 货币名称, 输入日期, 供应商, 采购人员) VALUES (@n, 'P', @s, '人民币', '2031-05-10', 'GYS29', 'admin')",
			("@n", no), ("@s", state));
		fx.Execute("INSERT INTO 采购进货_订单子表 (采购订单号, 采购订单行号, 物料编号, 状态, 供应商, 数量, 销售订单号, 预交日期) VALUES (@n, 1, 'PO29-1', @s, 'GYS29', 5, @so, '2031-06-01')",
			("@n", no), ("@s", state), ("@so", salesOrder));
	}

	string State(string no) => fx.Scalar<string>("SELECT 状态 FROM 采购进货_订单主表 WHERE 采购订单号 = @n", ("@n", no)).Trim();
	string LineState(string no) => fx.Scalar<string>("SELECT 状态 FROM 采购进货_订单子表 WHERE 采购订单号 = @n", ("@n", no)).Trim();

	/// <summary>A range dialog (X.aspx holding X_frame.aspx) opened from the menu, filled and confirmed.</summary>
	Page RangeDialog(Browser b, string entry, Action<Form> fill)
	{
		var f = Jobs.OpenEntry(b, Group, Dir + entry).Frame("frame_main").Form();
		fill(f);
		return f.Toolbar("Toolbar1", "btnOK");
	}

	[Fact]
	public void Approve_by_order_number_range_from_the_approval_menu_page()
	{
		SeedOrder("P29A01", "NA");
		SeedOrder("P29A02", "NA");
		SeedOrder("P29A09", "NA");
		var b = fx.Login();
		var menu = Jobs.OpenEntry(b, Group, Dir + "auditingpurchase.aspx").Frame("frame_main");
		// 确定 enables the two choices; 按采购订单号审核 goes on to auditingpurchase2
		var byOrder = menu.Form().Toolbar("Toolbar1", "btnOK").Form().Click("Button2");
		Assert.Contains("auditingpurchase2_frame", byOrder.Frames.Single().Src);
		var f = byOrder.Frame("frame_main").Form();
		f["txtOrderNum1"] = "P29A01";
		f["txtOrderNum2"] = "P29A05";

		Assert.Contains("处理成功！", f.Toolbar("Toolbar1", "btnOK").Alerts);
		Assert.Equal("OP", State("P29A01"));
		Assert.Equal("OP", LineState("P29A02"));
		Assert.Equal("NA", State("P29A09"));

		// the same range again holds nothing to approve; an empty end number is refused
		var again = byOrder.Frame("frame_main").Form();
		again["txtOrderNum1"] = "P29A01";
		again["txtOrderNum2"] = "P29A05";
		Assert.Contains("无处理数据！", again.Toolbar("Toolbar1", "btnOK").Alerts);
		again["txtOrderNum2"] = "";
		Assert.True(again.Toolbar("Toolbar1", "btnOK").HasScript("此栏位必须填入！"));
		Assert.Equal("NA", State("P29A09"));
	}

	[Fact]
	public void Approve_by_sales_order_range()
	{
		SeedOrder("P29S01", "NA", "S29X1");
		SeedOrder("P29S02", "NA", "S29Y1");
		var b = fx.Login();

		var r = RangeDialog(b, "auditingpurchase1.aspx", f => { f["txtSalesOrderNum1"] = "S29X0"; f["txtSalesOrderNum2"] = "S29X9"; });

		Assert.Contains("处理成功！", r.Alerts);
		Assert.Equal("OP", State("P29S01"));
		Assert.Equal("NA", State("P29S02"));
	}

	[Fact]
	public void Lock_unlock_and_approve_locked_orders()
	{
		SeedOrder("P29L01", "NA");
		SeedOrder("P29L02", "NA");
		SeedOrder("P29L03", "NA");
		var b = fx.Login();

		// 加锁 (the default choice) over the first two
		var r = RangeDialog(b, "lockofforder.aspx", f => { f["txtOrderNum1"] = "P29L01"; f["txtOrderNum2"] = "P29L02"; f["txtDate1"] = "2031-05-01"; f["txtDate2"] = "2031-05-31"; });
		Assert.Contains("处理成功！", r.Alerts);
		Assert.Equal("LK", State("P29L01"));
		Assert.Equal("LK", LineState("P29L02"));
		Assert.Equal("NA", State("P29L03"));

		// 解锁 the second one again
		r = RangeDialog(b, "lockofforder.aspx", f => { f["txtOrderNum1"] = "P29L02"; f["txtOrderNum2"] = "P29L02"; f["txtDate2"] = "2031-05-31"; f.Check("mode", true, "RadioButton2"); });
		Assert.Contains("处理成功！", r.Alerts);
		Assert.Equal("NA", State("P29L02"));

		// 锁定订单审核: only the locked one becomes open; a date range before its input day holds nothing
		r = RangeDialog(b, "auditinglockorder.aspx", f => { f["txtOrderNum1"] = "P29L01"; f["txtOrderNum2"] = "P29L03"; f["txtDate2"] = "2031-04-30"; });
		Assert.Contains("无处理数据！", r.Alerts);
		r = RangeDialog(b, "auditinglockorder.aspx", f => { f["txtOrderNum1"] = "P29L01"; f["txtOrderNum2"] = "P29L03"; f["txtDate2"] = "2031-05-31"; });
		Assert.Contains("处理成功！", r.Alerts);
		Assert.Equal("OP", State("P29L01"));
		Assert.Equal("NA", State("P29L02"));
	}

	[Fact]
	public void Approve_ticked_orders_in_the_grid()
	{
		SeedOrder("P29G01", "NA");
		SeedOrder("P29G02", "NA");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, Dir + "auditingorder.aspx");
		var main = entry.Frame("main");
		var top = entry.Frame("frame_top");
		Assert.Contains("P29G01", main.Text);

		// 审核 opens the tick boxes, 保存 approves the ticked order only
		Assert.True(top.Form().Toolbar("Toolbar1", "btnEdit").HasScript("auditingorder_main.submit()"));
		main = main.Form().Submit();
		var f = main.Form();
		var row = Jobs.RowIndex(main, "采购订单号", "P29G01");
		var box = main.Document.QuerySelectorAll("input[type=checkbox]").Select(x => x.GetAttribute("name"))
			.Where(n => n != null && n.EndsWith("Chset")).ToList();
		Assert.True(box.Count >= 2, main.Html);
		f.Check(box[row]);
		top.Form().Toolbar("Toolbar1", "btnSave");
		f.Submit();

		Assert.Equal("OP", State("P29G01"));
		Assert.Equal("NA", State("P29G02"));
	}
}
