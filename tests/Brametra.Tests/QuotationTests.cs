using Xunit;

namespace Brametra.Tests;

/// <summary>
/// SalesOrder/Price (销售报价): quotations entered through the header and line frames, then approved,
/// confirmed, followed up, queried, printed and converted to a sales order. Customers, items and tax
/// rates are written through SqlClient (their pages belong to other modules); each test uses its own
/// customer, and the quotation numbers come from the 'QUO' numbering row.
/// </summary>
[Collection("brametra")]
public class QuotationTests
{
	readonly BrametraFixture fx;
	public QuotationTests(BrametraFixture fx) { this.fx = fx; }

	void Seed(string customer)
	{
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_货币种类 WHERE 货币名称 = '人民币'") == 0)
			fx.Execute("INSERT INTO 基础信息_货币种类 (货币名称, 货币符号, 是否本币, 是否使用) VALUES ('人民币', 'RMB', 'Y', 1)");
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_税率编号 WHERE 税率 = 17") == 0)
			fx.Execute("INSERT INTO 基础信息_税率编号 (税率编号, 税率) VALUES ('Q17', 17)");
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_客户档案 WHERE 客户编号 = @c", ("@c", customer)) == 0)
			fx.Execute("INSERT INTO 基础信息_客户档案 (客户编号, 客户简称, 客户名称, 货币名称, 税率, 折扣率) VALUES (@c, '华北', '华北机械公司', '人民币', 17, 100)", ("@c", customer));
		foreach (var i in new[] { "QI1", "QI2" })
			if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_基本档案 WHERE 物料编号 = @i", ("@i", i)) == 0)
			{
				fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制) VALUES (@i, '电机', 'M-1', 'S', 'M')", ("@i", i));
				fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 销售单位) VALUES (@i, '台')", ("@i", i));
				fx.Execute("INSERT INTO 物料档案_成本档案 (物料编号, 参考售价, 最低售价) VALUES (@i, 120, 90)", ("@i", i));
			}
	}


	/// <summary>报价单录入 as the frames' script runs it: 增加, the header, 增行 per line (the toolbar asks the
	/// header frame, which checks the header and asks the line frame; leaving the item cell posts the
	/// line frame), 保存 (header -> lines -> header saves). Returns the quotation number and the last
	/// line frame (its alerts).</summary>
	(string No, Page Lines) Create(Browser b, string customer, params (string Item, string Qty, string Price)[] lines)
	{
		var entry = Jobs.OpenEntry(b, "销售报价", "SalesOrder/Price/create.aspx");
		var top = entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(top.HasScript("create_addbom.aspx"));
		var main = entry.Get("create_main.aspx");
		var below = entry.Get("create_addbom.aspx");
		var mf = main.Form();
		mf["txtClientID"] = customer;
		var no = mf["txtQuoteID"];
		// 增行: the toolbar asks the header frame, which checks the header and asks the line frame
		Page AddRow(Form lineForm, string button)
		{
			top.Form().Toolbar("Toolbar2", button);
			main = mf.Submit();
			mf = main.Form();
			return main.HasScript("create_addbom") ? lineForm.Submit() : main;
		}
		below = AddRow(below.Form(), "btnAddRow");
		for (int i = 0; i < lines.Length; i++)
		{
			if (below.Alerts.Count > 0 || below.Form().Id != "create_addbom")
				return (null, below);
			var bf = below.Form();
			bf["text1"] = lines[i].Item;
			below = bf.Submit();   // Blur(): leaving the item cell posts the line frame
			if (below.Alerts.Count > 0)
				return (null, below);
			bf = below.Form();
			bf["text7"] = lines[i].Qty;
			bf["text8"] = lines[i].Price;
			below = AddRow(bf, i < lines.Length - 1 ? "btnAddRow" : "btnSaveAdd");
		}
		if (!below.HasScript("create_main"))
			return (null, below);
		main = main.Form().Submit();
		return (no, main);
	}

	[Fact]
	public void Create_saves_a_quotation_with_two_lines()
	{
		Seed("QK2");
		var (no, _) = Create(fx.Login(), "QK2", ("QI1", "2", "100"), ("QI2", "3", "95"));
		Assert.NotNull(no);
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 销售订单_报价主表 WHERE 报价单号 = @n AND 客户编号 = 'QK2' AND 状态 = 1", ("@n", no)));
		Assert.Equal(285.0, fx.Scalar<double>("SELECT 报价金额 FROM 销售订单_报价子表 WHERE 报价单号 = @n AND 物料编号 = 'QI2'", ("@n", no)));
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 销售订单_报价子表 WHERE 报价单号 = @n", ("@n", no)));
	}

	[Fact]
	public void Create_refuses_an_unknown_customer_or_item_and_a_price_below_the_lowest()
	{
		Seed("QKC");
		var b = fx.Login();
		Assert.Contains("您输入的客户编号有误！", Create(b, "QK-NONE", ("QI1", "1", "100")).Lines.Alerts);
		Assert.Contains("您输入的物料编号有误！", Create(b, "QKC", ("QI-NONE", "1", "100")).Lines.Alerts);
		Assert.Contains("报价单价不能小于最低售价！", Create(b, "QKC", ("QI1", "1", "80")).Lines.Alerts);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 销售订单_报价主表 WHERE 客户编号 = 'QKC'"));
	}

	/// <summary>An item whose cost record has no lowest price is quoted at any price.</summary>
	[Fact]
	public void Create_quotes_an_item_without_a_lowest_price()
	{
		Seed("QKG");
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_基本档案 WHERE 物料编号 = 'QI4'") == 0)
		{
			fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制) VALUES ('QI4', '电机', 'M-4', 'S', 'M')");
			fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 销售单位) VALUES ('QI4', '台')");
			fx.Execute("INSERT INTO 物料档案_成本档案 (物料编号, 参考售价) VALUES ('QI4', 60)");
			fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制) VALUES ('QI5', '电缆', 'C-5', 'S', 'M')");
			fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 销售单位) VALUES ('QI5', '米')");
		}
		// QI5 has no cost row at all
		var (no, lines) = Create(fx.Login(), "QKG", ("QI4", "2", "50"), ("QI5", "1", "30"));
		Assert.True(no != null, lines.Text);
		Assert.Equal(100.0, fx.Scalar<double>("SELECT 报价金额 FROM 销售订单_报价子表 WHERE 报价单号 = @n AND 物料编号 = 'QI4'", ("@n", no)));
		Assert.Equal(30.0, fx.Scalar<double>("SELECT 报价金额 FROM 销售订单_报价子表 WHERE 报价单号 = @n AND 物料编号 = 'QI5'", ("@n", no)));
	}

	/// <summary>报价单录入's 修改: a remark cleared in the header is cleared in the quotation.</summary>
	[Fact]
	public void Create_edit_clears_the_remark()
	{
		Seed("QKH");
		var b = fx.Login();
		var (no, _) = Create(b, "QKH", ("QI1", "1", "100"));
		fx.Execute("UPDATE 销售订单_报价主表 SET 备注 = '旧备注' WHERE 报价单号 = @n", ("@n", no));
		var entry = Jobs.OpenEntry(b, "销售报价", "SalesOrder/Price/create.aspx");
		var left = entry.Frame("frame_left");
		var lf = left.Form();
		lf["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(left, "报价单号", no).ToString();
		lf.Submit();
		var top = entry.Get("create_top.aspx").Form().Submit();
		var main = entry.Get("create_main.aspx");
		Assert.Equal("旧备注", main.Form()["txtRemark"]);
		top = top.Form().Toolbar("Toolbar1", "btnEdit");
		main = main.Form().Submit();
		var mf = main.Form();
		mf["txtRemark"] = "";
		top.Form().Toolbar("Toolbar3", "btnSaveEdit");
		main = mf.Submit();
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 销售订单_报价主表 WHERE 报价单号 = @n AND 备注 IS NULL AND 客户编号 = 'QKH'", ("@n", no)));
	}

	/// <summary>A quotation's row picked in a list frame, then the top frame's button that JSUtil.Confirm
	/// asks about, answered yes (the top posts to <paramref name="confirmUrl"/>, then submits the list).</summary>
	static Job PickAndConfirm(Job j, string no, string button, string confirmUrl, string header = "报价单号")
	{
		Jobs.SelectRow(j, header, no);
		var r = j.Top.Form().Toolbar("Toolbar1", button);
		Assert.True(r.HasScript(confirmUrl), string.Join("\n", r.Scripts));
		j.Top = r.Browser.Post(new Uri(r.Url, confirmUrl), r.Form().Fields);
		j.Main = j.Main.Form().Submit();
		return j;
	}

	[Fact]
	public void Auditing_approves_the_picked_quotation()
	{
		Seed("QK3");
		var b = fx.Login();
		var (no, _) = Create(b, "QK3", ("QI1", "1", "100"));
		var (other, _) = Create(b, "QK3", ("QI2", "1", "100"));
		var j = Jobs.Open(b, "销售报价", "SalesOrder/Price/auditing.aspx");
		PickAndConfirm(j, no, "btnAuditing", "auditing_top.aspx?Auditing=Yes");
		Assert.Equal("2", fx.Scalar<string>("SELECT 状态 FROM 销售订单_报价主表 WHERE 报价单号 = @n", ("@n", no)));
		Assert.Equal("1", fx.Scalar<string>("SELECT 状态 FROM 销售订单_报价主表 WHERE 报价单号 = @n", ("@n", other)));
		Assert.Equal(-1, Jobs.RowIndex(j.Main, "报价单号", no));
	}

	string Status(string no) => fx.Scalar<string>("SELECT 状态 FROM 销售订单_报价主表 WHERE 报价单号 = @n", ("@n", no));

	[Fact]
	public void Confirm_marks_an_approved_quotation_confirmed()
	{
		Seed("QK4");
		var b = fx.Login();
		var (no, _) = Create(b, "QK4", ("QI1", "1", "100"));
		PickAndConfirm(Jobs.Open(b, "销售报价", "SalesOrder/Price/auditing.aspx"), no, "btnAuditing", "auditing_top.aspx?Auditing=Yes");
		var j = Jobs.Open(b, "销售报价", "SalesOrder/Price/confirm.aspx");
		PickAndConfirm(j, no, "btnConfirm", "confirm_top.aspx?Confirm=Yes");
		Assert.Equal("3", Status(no));
	}

	[Fact]
	public void Conversion_makes_a_sales_order_from_a_confirmed_quotation_that_order_auditing_approves()
	{
		Seed("QK5");
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_仓库编号 WHERE 仓库编号 = 'QW1'") == 0)
			fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称) VALUES ('QW1', '成品仓')");
		var b = fx.Login();
		var (no, _) = Create(b, "QK5", ("QI1", "2", "100"), ("QI2", "1", "95"));
		fx.Execute("UPDATE 销售订单_报价主表 SET 状态 = '3' WHERE 报价单号 = @n", ("@n", no));   // approved and confirmed (jobs tested above)
		var j = Jobs.Open(b, "销售报价", "SalesOrder/Price/conversion.aspx");
		var f = j.Main.Form();
		var order = j.Main.Document.GetElementById("txtSaleOrderID").GetAttribute("value");   // numbered from the 'ORD' prefix
		f["txtQuoteID"] = "QUO-NONE";
		Assert.Contains("您输入的报价单号有误！", f.Submit().Alerts);   // Blur() on leaving the field
		f = j.Main.Form();
		f["txtQuoteID"] = no;
		f["txtDepot"] = "QW1";
		j.Main = f.Submit();
		j.Top.Form().Toolbar("Toolbar1", "btnConversion");
		j.Main = j.Main.Form().Submit();
		Assert.Contains("报价单结转成功！", j.Main.Alerts);
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 销售订单_订单子表 WHERE 销售订单号 = @n", ("@n", order)));
		Assert.Equal("4", Status(no));
		// the new order waits in 销售订单审核 as an entered one does, and is approved there
		PickAndConfirm(Jobs.Open(b, "销售订单", "SalesOrder/Order/auditing.aspx"), order, "btnAuditing", "auditing_top.aspx?Auditing=Yes", "销售订单号");
		Assert.Equal("OP", fx.Scalar<string>("SELECT 状态 FROM 销售订单_订单主表 WHERE 销售订单号 = @n", ("@n", order)).Trim());
	}

	/// <summary>报价转销售订单 as its boxes post on leaving them: the quotation typed (保留报价单号 ticked if
	/// <paramref name="keep"/>), the warehouse, then 转换. Returns the order number the page proposed and the page.</summary>
	static (string Order, Page Main) Convert(Job j, string quote, bool keep = false)
	{
		var f = j.Main.Form();
		if (keep)
			f.Check("CheckBox1");
		f["txtQuoteID"] = quote;
		f["txtDepot"] = "QW1";
		j.Main = f.Submit();
		var order = j.Main.Document.GetElementById("txtSaleOrderID").GetAttribute("value");   // numbered from the prefix, disabled
		j.Top.Form().Toolbar("Toolbar1", "btnConversion");
		return (order, j.Main = j.Main.Form().Submit());
	}

	/// <summary>A quotation of <paramref name="customer"/> entered through its page, then approved and confirmed
	/// (jobs tested above) with the 有效日期 given (none: cleared, as the page allows).</summary>
	string Confirmed(Browser b, string customer, DateTime? validTo)
	{
		Seed(customer);
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_仓库编号 WHERE 仓库编号 = 'QW1'") == 0)
			fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称) VALUES ('QW1', '成品仓')");
		var (no, _) = Create(b, customer, ("QI1", "2", "100"), ("QI2", "1", "95"));
		fx.Execute("UPDATE 销售订单_报价主表 SET 状态 = '3', 有效日期 = @d WHERE 报价单号 = @n", ("@n", no), ("@d", (object)validTo ?? DBNull.Value));
		return no;
	}

	/// <summary>An order converted from a quotation gets the quotation's 有效日期 as 预出日期 (the day of conversion
	/// when the quotation has none), so 销售订单审核's detail, 关闭销售订单 and 还原销售订单 show it.</summary>
	[Fact]
	public void A_converted_order_is_shown_approved_closed_and_reverted()
	{
		var b = fx.Login();
		var dated = Confirmed(b, "QKD", new DateTime(2031, 5, 20));
		var bare = Confirmed(b, "QKE", null);
		var j = Jobs.Open(b, "销售报价", "SalesOrder/Price/conversion.aspx");
		var order = Convert(j, dated).Order;
		var (plain, r) = Convert(j, bare);
		Assert.Contains("报价单结转成功！", r.Alerts);
		string Day(string o) => fx.Scalar<DateTime>("SELECT 预出日期 FROM 销售订单_订单主表 WHERE 销售订单号 = @n", ("@n", o)).ToString("yyyy/M/d");
		Assert.Equal("2031/5/20", Day(order));
		Assert.Equal(DateTime.Today.ToString("yyyy/M/d"), Day(plain));

		// 销售订单审核: the double-clicked order's detail, then 审核
		var a = Jobs.Open(b, "销售订单", "SalesOrder/Order/auditing.aspx");
		foreach (var o in new[] { order, plain })
		{
			var f = a.Main.Form();
			var i = Jobs.RowIndex(a.Main, "销售订单号", o).ToString();
			foreach (var (field, value) in new[] { ("iMouseClickedRowIndex", i), ("iMouseDblClickedRowIndex", i), ("iMouseDblClickedColumnIndex", "0"), ("bCtrl", "false"), ("bShift", "false") })
				f["DataGridPro1_" + field] = value;
			Assert.True(f.Submit().HasScript("auditing_saleordershow.aspx"));
			Assert.Equal(Day(o), a.Main.Get("auditing_saleordershow_main.aspx").Form()["txtPrepDate"]);
		}
		PickAndConfirm(a, order, "btnAuditing", "auditing_top.aspx?Auditing=Yes", "销售订单号");

		// 关闭销售订单 shows the order and closes it; 还原销售订单 shows the closed order
		Job Show(string entry)
		{
			var k = Jobs.Open(b, "销售订单", "SalesOrder/Order/" + entry + ".aspx");
			k.Main = k.Entry.Frame("frame_left");
			Jobs.SelectRow(k, "销售订单号", order);
			var main = k.Entry.Get(entry + "_main.aspx");
			Assert.Equal("2031/5/20", main.Form()["txtPrepDate"]);
			return k;
		}
		var c = Show("close");
		var q = c.Top.Form().Toolbar("Toolbar1", "btnClose");
		Assert.True(q.HasScript("close_top.aspx?Event=Close"), string.Join("\n", q.Scripts));
		b.Post(new Uri(q.Url, "close_top.aspx?Event=Close"), q.Form().Fields);
		var left = c.Main.Form().Submit();   // the list frame closes the picked order
		if (left.HasScript("close_main.aspx"))
			left.Get("close_main.aspx");   // and reloads the main frame with the next open order (its Session key is used there, not by 还原)
		Assert.Equal("CL", fx.Scalar<string>("SELECT 状态 FROM 销售订单_订单主表 WHERE 销售订单号 = @n", ("@n", order)).Trim());
		Show("revert");
	}

	/// <summary>With 保留报价单号 ticked, a quotation typed after a conversion that fails the status check (not
	/// confirmed) is refused: nothing is converted in its place.</summary>
	[Fact]
	public void Conversion_with_the_number_kept_refuses_an_unconfirmed_quotation()
	{
		var b = fx.Login();
		var no = Confirmed(b, "QKF", null);
		var (unconfirmed, _) = Create(b, "QKF", ("QI1", "1", "100"));
		var j = Jobs.Open(b, "销售报价", "SalesOrder/Price/conversion.aspx");
		Assert.Contains("报价单结转成功！", Convert(j, no, true).Main.Alerts);
		Assert.Contains("您输入的报价单号有误！", Convert(j, unconfirmed, true).Main.Alerts);
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 销售订单_订单主表 WHERE 报价单号 = @n", ("@n", no)));
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 销售订单_订单主表 WHERE 报价单号 = @n", ("@n", unconfirmed)));
		Assert.Equal("1", Status(unconfirmed));
	}

	[Fact]
	public void FollowUp_records_a_call_and_the_next_date()
	{
		Seed("QK6");
		var b = fx.Login();
		var (no, _) = Create(b, "QK6", ("QI1", "1", "100"));
		fx.Execute("UPDATE 销售订单_报价主表 SET 状态 = '2' WHERE 报价单号 = @n", ("@n", no));   // approved (job tested above)
		var j = Jobs.Open(b, "销售报价", "SalesOrder/Price/edit.aspx");
		Jobs.SelectRow(j, "报价单号", no);
		j.Top.Form().Toolbar("Toolbar1", "btnUrgeData");
		j.Main = j.Main.Form().Submit();
		var r = j.Top.Form().Submit();
		Assert.True(r.HasScript("edit_urgedata.aspx"), string.Join("\n", r.Scripts));
		var dialog = r.Get("edit_urgedata.aspx");
		var top = dialog.Frame("frame_top");
		var main = dialog.Frame("frame_main");
		var below = dialog.Frame("frame_below");
		var mf = main.Form();
		mf["txtCurrentUrgeDate"] = DateTime.Today.ToString("yyyy/M/d");
		mf["txtNextUrgeDate"] = DateTime.Today.AddDays(14).ToString("yyyy/M/d");
		top.Form().Toolbar("Toolbar1", "btnAdd");
		main = mf.Submit();
		below = below.Form().Submit();
		var bf = below.Form();
		bf["text1"] = "电话跟催，客户下周答复";
		top = top.Form().Submit();
		top.Form().Toolbar("Toolbar1", "btnSave");
		mf = main.Form();
		mf.Check("CheckBox1");   // 继续跟催: keep following up on the next date
		main = mf.Submit();
		below = bf.Submit();
		Assert.Equal("电话跟催，客户下周答复", fx.Scalar<string>("SELECT 跟催说明 FROM 销售订单_报价跟催 WHERE 报价单号 = @n", ("@n", no)));
		Assert.Equal(DateTime.Today.AddDays(14), fx.Scalar<DateTime>("SELECT 跟催日期 FROM 销售订单_报价主表 WHERE 报价单号 = @n", ("@n", no)));
	}

	[Fact]
	public void Query_lists_the_quotations_in_the_range_and_shows_one()
	{
		Seed("QK7");
		var b = fx.Login();
		var (a, _) = Create(b, "QK7", ("QI1", "1", "100"));
		var (z, _) = Create(b, "QK7", ("QI2", "4", "110"));
		var j = Jobs.Open(b, "销售报价", "SalesOrder/Price/query.aspx");
		var f = j.Top.Form();
		f["txtBeginID"] = "QUO-NONE";
		Assert.Contains("您输入的开始报价单号不存在！", f.Toolbar("Toolbar1", "btnQuery").Alerts);
		f = j.Top.Form();
		f["txtBeginID"] = z;
		f["txtEndID"] = a;
		Assert.Contains("开始报价单号不能大于结束报价单号！", f.Toolbar("Toolbar1", "btnQuery").Alerts);
		f = j.Top.Form();
		f["txtBeginID"] = a;
		f["txtEndID"] = z;
		j.Top = f.Toolbar("Toolbar1", "btnQuery");
		j.Main = j.Main.Form().Submit();
		Assert.True(Jobs.RowIndex(j.Main, "报价单号", a) >= 0, j.Main.Text);
		Assert.True(Jobs.RowIndex(j.Main, "报价单号", z) >= 0, j.Main.Text);
	}

	[Fact]
	public void Print_hands_the_report_and_the_range_to_the_viewer()
	{
		var j = Jobs.Open(fx.Login(), "销售报价", "SalesOrder/Price/print.aspx");
		var f = j.Main.Form();
		f["txtBeginQuoteID"] = "QUO-NONE";
		j.Top.Form().Toolbar("Toolbar1", "btnPrint");
		Assert.Contains("您输入的开始报价单号有误！", f.Submit().Alerts);
		Seed("QK8");
		var (no, _) = Create(fx.Login(), "QK8", ("QI1", "1", "100"));
		f = j.Main.Form();
		f["txtBeginQuoteID"] = no;
		f["txtEndQuoteID"] = "ALL";
		j.Top.Form().Toolbar("Toolbar1", "btnPrint");
		var preview = f.Submit();
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/SalesOrder/Price/print_CR.rpt"), shown);
		Assert.Contains("{ 销售订单_报价主表.报价单号} >= '" + no + "'", shown);
	}

	[Fact]
	public void SeeAbout_shows_the_follow_ups_of_a_quotation()
	{
		Seed("QK9");
		var b = fx.Login();
		var (no, _) = Create(b, "QK9", ("QI1", "1", "100"));
		fx.Execute("INSERT INTO 销售订单_报价跟催 (报价单号, 行号, 跟催日期, 跟催说明) VALUES (@n, 1, '2026-12-14', '客户要求降价')", ("@n", no));
		var j = Jobs.Open(b, "销售报价", "SalesOrder/Price/seeabout.aspx");
		var f = j.Top.Form();
		f["txtQuoteID"] = "";
		Assert.Contains("请输入报价单号！", f.Toolbar("Toolbar1", "btnQuery").Alerts);
		f = j.Top.Form();
		f["txtQuoteID"] = no;
		j.Top = f.Toolbar("Toolbar1", "btnQuery");
		j.Main = j.Main.Form().Submit();
		Assert.Contains("客户要求降价", j.Main.Text);
	}

	[Fact]
	public void Rework_saves_the_changed_header_of_an_approved_quotation()
	{
		Seed("QKA");
		var b = fx.Login();
		var (no, _) = Create(b, "QKA", ("QI1", "1", "100"));
		fx.Execute("UPDATE 销售订单_报价主表 SET 状态 = '2' WHERE 报价单号 = @n", ("@n", no));   // approved (job tested above)
		var entry = Jobs.OpenEntry(b, "销售报价", "SalesOrder/Price/rework.aspx");
		var left = entry.Frame("frame_left");
		var lf = left.Form();
		lf["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(left, "报价单号", no).ToString();
		left = lf.Submit();
		var main = entry.Get("rework_main.aspx");
		var top = entry.Get("rework_top.aspx").Form().Submit();
		Assert.Equal(no, main.Form()["txtQuoteID"]);
		var mf = main.Form();
		mf["txtRemark"] = "交货期改为两周";
		top.Form().Toolbar("Toolbar1", "btnSave");
		main = mf.Submit();
		Assert.Equal("交货期改为两周", fx.Scalar<string>("SELECT 备注 FROM 销售订单_报价主表 WHERE 报价单号 = @n", ("@n", no)));
	}

	[Fact]
	public void Public_lists_a_categorys_items_and_hands_back_the_ticked_one()
	{
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_物料分类 WHERE 分类编号 = 'Q3'") == 0)
			fx.Execute("INSERT INTO 物料档案_物料分类 (分类编号, 分类名称, 末级标志, 编号级次) VALUES ('Q3', '报价电机', 1, 1)");
		foreach (var (i, n) in new[] { ("QP1", "小电机"), ("QP2", "大电机") })
			if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_基本档案 WHERE 物料编号 = @i", ("@i", i)) == 0)
				fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制, 物料分类) VALUES (@i, @n, '', 'S', 'M', 'Q3')", ("@i", i), ("@n", n));
		var entry = Jobs.OpenEntry(fx.Login(), "销售报价", "SalesOrder/Price/public_dialog.aspx");
		var tree = entry.Frame("frame_left");
		Assert.Contains("public_main.aspx?publicID=Q3", tree.Html);
		var main = entry.Get("public_main.aspx?publicID=Q3");
		Assert.True(Jobs.RowIndex(main, "物料编号", "QP2") >= 0, main.Text);
		var f = main.Form();
		var box = main.Document.QuerySelectorAll("input[type=checkbox]").Select(x => x.GetAttribute("name")).ToList();
		f.Check(box[Jobs.RowIndex(main, "物料编号", "QP2")]);
		var r = f.PostBack(box[Jobs.RowIndex(main, "物料编号", "QP2")]);
		r = r.Form().Submit();   // the ticked box's handler submits the grid again
		Assert.True(r.HasScript("window.returnValue='SubmitForm'"), string.Join("\n", r.Scripts));
	}

	[Fact]
	public void Audition_tian_approves_the_picked_quotation()
	{
		Seed("QKB");
		var b = fx.Login();
		var (no, _) = Create(b, "QKB", ("QI1", "1", "100"));
		var j = Jobs.Open(b, "销售报价", "SalesOrder/Price/tian_audition.aspx");
		Jobs.SelectRow(j, "报价单号", no);
		var r = j.Top.Form().Toolbar("Toolbar1", "btnAuditing");
		Assert.True(r.HasScript("tian_audition_top.aspx?Audition=yes"), string.Join("\n", r.Scripts));
		j.Top = r.Browser.Post(new Uri(r.Url, "tian_audition_top.aspx?Audition=yes"), r.Form().Fields);
		j.Main = j.Main.Form().Submit();
		Assert.Equal("2", Status(no));
		Assert.True(j.Main.HasScript("tian_audition_top"), string.Join("\n", j.Main.Scripts));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 销售订单_报价合并 WHERE 报价单号 = @n", ("@n", no)));
	}

	[Fact]
	public void Public_filter_on_either_of_two_items_keeps_to_the_category()
	{
		foreach (var (c, n) in new[] { ("Q4", "报价电机"), ("Q5", "报价水泵") })
			if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_物料分类 WHERE 分类编号 = @c", ("@c", c)) == 0)
				fx.Execute("INSERT INTO 物料档案_物料分类 (分类编号, 分类名称, 末级标志, 编号级次) VALUES (@c, @n, 1, 1)", ("@c", c), ("@n", n));
		foreach (var (i, c) in new[] { ("QF1", "Q4"), ("QF2", "Q4"), ("QF9", "Q5") })
			if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_基本档案 WHERE 物料编号 = @i", ("@i", i)) == 0)
				fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制, 物料分类) VALUES (@i, @i, '', 'S', 'M', @c)", ("@i", i), ("@c", c));
		var entry = Jobs.OpenEntry(fx.Login(), "销售报价", "SalesOrder/Price/public_dialog.aspx");
		var main = entry.Get("public_main.aspx?publicID=Q4");
		Assert.True(Jobs.RowIndex(main, "物料编号", "QF2") >= 0, main.Text);
		Jobs.FilterIn(Jobs.OpenDialog(entry.Frame("frame_top"), "btnFilter", "public_filter_dialog.aspx"), (null, "物料编号", "=", "QF1"), ("或者", "物料编号", "=", "QF9"));
		main = main.Form().Submit();
		Assert.True(Jobs.RowIndex(main, "物料编号", "QF1") >= 0, main.Text);
		Assert.True(Jobs.RowIndex(main, "物料编号", "QF2") < 0 && Jobs.RowIndex(main, "物料编号", "QF9") < 0, main.Text);
	}
}
