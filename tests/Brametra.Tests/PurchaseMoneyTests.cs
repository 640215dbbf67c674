using Xunit;

namespace Brametra.Tests;

/// <summary>
/// 采购管理: 应付款 (Purchase/Money: the payables set on receipt documents, and the payables report), 采购报表
/// (Purchase/Print: reports handed to the shared preview CommonPage/Print/Default.htm with the selection formula the
/// page computed) and 询价管理 (Purchase/Quaere: enquiries entered, queried and printed). The receipt documents of
/// 仓储库存_调整主表/子表 and the trade history 采购进货_交易资料 are seeded here: no served job writes them.
/// </summary>
[Collection("brametra")]
public class PurchaseMoneyTests
{
	readonly BrametraFixture fx;
	public PurchaseMoneyTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>A text box's value as shown (a disabled box is not among the posted fields).</summary>
	static string Value(Page page, string id) => page.Document.GetElementById(id)?.GetAttribute("value");

	static string Key(string p) => p + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();

	// ---------------------------------------------------------------- 询价管理

	/// <summary>询价单录入: 增加 from the toolbar, the form filled, 保存 (the top frame's script submits the form).</summary>
	Page AddEnquiry(Job j, string supplier, string item, string currency, string price)
	{
		var top = j.Top.Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(top.HasScript("create_main.submit()"), string.Join("\n", top.Scripts));
		var main = j.Main.Form().Submit();
		var f = main.Form();
		f["x1"] = supplier; f["x4"] = currency; f["x5"] = item; f["x3"] = "17";
		f["x7"] = "S-" + item; f["x10"] = price; f["x11"] = (double.Parse(price) * 1.17).ToString();
		f["x12"] = "2031-12-31"; f["x13"] = "2031-06-01";
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnSave");
		j.Main = f.Submit();
		return j.Main;
	}

	[Fact]
	public void Enquiries_are_entered_listed_queried_and_printed_by_material_and_by_supplier()
	{
		string v1 = Key("V"), v2 = Key("W"), item = Key("QI");
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格) VALUES (@i, N'询价件', N'M8')", ("@i", item));
		fx.Execute("INSERT INTO 基础信息_供应商档案 (供应商编号, 供应商简称, 货币名称) VALUES (@v, N'甲厂', N'人民币')", ("@v", v1));
		fx.Execute("INSERT INTO 基础信息_供应商档案 (供应商编号, 供应商简称, 货币名称) VALUES (@v, N'乙厂', N'人民币')", ("@v", v2));
		var b = fx.Login();
		var j = Jobs.Open(b, "询价管理", "Purchase/Quaere/creat.aspx");
		j.Main = j.Entry.Frame("frame_main");
		AddEnquiry(j, v1, item, "人民币", "10");
		AddEnquiry(j, v2, item, "人民币", "12");
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 采购进货_询价主表 WHERE 物料编号 = @i", ("@i", item)));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 采购进货_询价子表 WHERE 物料编号 = @i AND 供应商 = @v AND 序号 = 1", ("@i", item), ("@v", v1)));
		// the same supplier, item and currency again is refused
		Assert.Contains("资料重复，请重试！", AddEnquiry(j, v1, item, "人民币", "11").Alerts);
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 采购进货_询价主表 WHERE 物料编号 = @i", ("@i", item)));

		// 筛选 narrows the list to one supplier; its end numbers are required
		var filter = Jobs.OpenDialog(j.Top, "btnFilter", "create_quert.aspx").Form();
		filter["txtStartGoods"] = item; filter["txtEndGoods"] = item;
		Assert.Contains("结束供应商编号不能为空！", filter.Toolbar("Toolbar1", "btnOK").Alerts);
		// a double-click on a supplier box opens the supplier picker; a double-clicked row fills the box
		filter["HiddenCommon"] = "起始供应商编号";
		var opened = filter.Submit();
		Assert.True(opened.HasScript("../Petition/SelectProvider_dialog.aspx"), string.Join("\n", opened.Scripts));
		var picker = opened.Get("../Petition/SelectProvider_dialog.aspx").Frame("frame_dialog");
		var pf = picker.Form();
		pf["DataGridPro1_iMouseDblClickedRowIndex"] = Jobs.RowIndex(picker, "供应商编号", v1).ToString();
		pf["DataGridPro1_iMouseDblClickedColumnIndex"] = "0";
		Assert.True(Jobs.Returned(pf.Submit()));
		filter = opened.Form().Submit().Form();
		Assert.Equal(v1, filter["txtStartProvider"]);
		filter["txtEndProvider"] = v1;
		Assert.True(Jobs.Returned(filter.Toolbar("Toolbar1", "btnOK")));
		var list = j.Entry.Frame("frame_left").Form().Submit();
		Assert.True(Jobs.RowIndex(list, "供应商", v1) == 0 && Jobs.RowIndex(list, "供应商", v2) < 0, list.Text);

		// 询价查询 by material: a change of the material box posts the middle frame, which refreshes the grid below
		var q = Jobs.OpenEntry(b, "询价管理", "Purchase/Quaere/query.aspx");
		var middle = q.Frame("middle");
		var mf = middle.Form();
		mf["txtMaterial"] = item;
		middle = b.Post(new Uri(middle.Url, "query_middle.aspx?myonchange1=true"), mf.Fields);
		Assert.Equal("询价件", middle.Form()["txtMaterialName"]);
		Assert.True(middle.HasScript("query_main.action=\"query_main.aspx\""), string.Join("\n", middle.Scripts));
		var grid = q.Frame("main").Form().Submit();
		Assert.True(Jobs.RowIndex(grid, "供应商", v1) >= 0 && Jobs.RowIndex(grid, "供应商", v2) >= 0, grid.Text);
		// an unknown material empties the grid
		mf = middle.Form();
		mf["txtMaterial"] = "NONE-" + item;
		middle = b.Post(new Uri(middle.Url, "query_middle.aspx?myonchange1=true"), mf.Fields);
		Assert.True(middle.HasScript("query_main.aspx?nodate1=true"));

		// 询价历史查询: the supplier's enquiries within the material range
		var h = Jobs.OpenEntry(b, "询价管理", "Purchase/Quaere/queryhistory.aspx");
		var hm = h.Frame("middle");
		var hf = hm.Form();
		hf["txtProvider"] = v2; hf["txtMaterialForm"] = item; hf["txtMaterialTo"] = item;
		hm = b.Post(new Uri(hm.Url, "queryhistory_middle.aspx?myonchange=txtProvider"), hf.Fields);
		Assert.Equal("乙厂", hm.Form()["txtProviderShort"]);
		var hg = h.Frame("main").Form().Submit();
		Assert.True(Jobs.RowIndex(hg, "物料编号", item) >= 0, hg.Text);

		// 询价单打印: by material and by supplier, each naming what it found in the formula
		var byItem = Jobs.OpenEntry(b, "询价管理", "Purchase/Quaere/printpart.aspx").Frame("frame_main").Form();
		byItem["txtMaterialFrom"] = item; byItem["txtMaterialTo"] = item;
		var preview = byItem.Toolbar("Toolbar1", "btnQuery");
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		Assert.Contains(Path.Combine(fx.RepoRoot, "src/Purchase/Quaere/myprintpart.rpt"), shown);
		Assert.Contains("{采购进货_询价子表.物料编号}>='" + item + "'", shown);
		var bySupplier = Jobs.OpenEntry(b, "询价管理", "Purchase/Quaere/printprovider.aspx").Frame("frame_main").Form();
		bySupplier["txtProviderFrom"] = v1; bySupplier["txtProviderTo"] = v1;
		preview = bySupplier.Toolbar("Toolbar1", "btnQuery");
		shown = preview.Frame("main").Text;
		Assert.Contains("{采购进货_询价子表.供应商}='" + v1 + "'", shown);
		Assert.DoesNotContain(v2, shown);
		bySupplier = Jobs.OpenEntry(b, "询价管理", "Purchase/Quaere/printprovider.aspx").Frame("frame_main").Form();
		bySupplier["txtProviderFrom"] = "~"; bySupplier["txtProviderTo"] = "~~";
		Assert.Contains("无任何数据！", bySupplier.Toolbar("Toolbar1", "btnQuery").Alerts);

		// 删除 the picked enquiry (the list's pick shows it in the form; the confirmed delete posts the list)
		var lf = list.Form();
		lf["DataGridPro1_iMouseClickedRowIndex"] = "0";
		lf["DataGridPro1_bCtrl"] = "false";
		lf["DataGridPro1_bShift"] = "false";
		list = lf.Submit();
		Assert.Equal(v1 + " " + item + " 人民币", list.Form()["SelectData"]);
		Assert.True(j.Top.Form().Toolbar("Toolbar1", "btnDelete").HasScript("create_left.submit()"));
		list = list.Form().Submit();
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 采购进货_询价主表 WHERE 物料编号 = @i AND 供应商 = @v", ("@i", item), ("@v", v1)));
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 采购进货_询价子表 WHERE 物料编号 = @i AND 供应商 = @v", ("@i", item), ("@v", v1)));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 采购进货_询价主表 WHERE 物料编号 = @i", ("@i", item)));
	}

	// ---------------------------------------------------------------- the reports

	/// <summary>An entry page from the menu: its form (in frame_main where the entry is a frameset).</summary>
	Form ReportForm(Browser b, string group, string entry)
	{
		var page = Jobs.OpenEntry(b, group, entry);
		return (page.Frames.Count > 0 ? page.Frame("frame_main") : page).Form();
	}

	[Theory]
	[InlineData("采购报表", "Purchase/Print/consignment.aspx", "txtMaterialNum2", "printconsignment.rpt", "{采购进货_订单子表.物料编号}<='ZZ'")]
	[InlineData("采购报表", "Purchase/Print/latecomer.aspx", "txtMaterialNum2", "printlatecomer", "{采购进货_订单子表.物料编号}<='ZZ'")]
	[InlineData("采购报表", "Purchase/Print/printinvoice.aspx", "txtProvider2", "printprintinvoice.rpt", "Trim({仓储库存_调整子表.发票号码})<>''")]
	[InlineData("采购报表", "Purchase/Print/printpurchase.aspx", "txtOrderNum2", "printprintpurchase.rpt", "{采购进货_订单主表.采购订单号}<='ZZ'")]
	[InlineData("采购报表", "Purchase/Print/purchaseorder.aspx", "txtOrderNum2", "printpurchaseorder.rpt", "{采购进货_订单子表.采购订单号}<='ZZ'")]
	[InlineData("采购报表", "Purchase/Print/test.aspx", "txtMaterialNum2", "printtest.rpt", "{仓储库存_采购记录.物料编号}<='ZZ'")]
	[InlineData("应付款", "Purchase/Money/printreceivables.aspx", "txtProvider2", "printprintreceivables.rpt", "{仓储库存_调整主表.业务单位}<='ZZ'")]
	[InlineData("应付款", "Purchase/Money/receivables.aspx", "txtProvider2", "printprintreceivables.rpt", "{仓储库存_调整主表.业务编号}='6302' OR {仓储库存_调整主表.业务编号}='6303')")]
	public void A_report_prints_from_the_menu_with_the_formula_of_its_range(string group, string entry, string end, string report, string part)
	{
		var b = fx.Login();
		var f = ReportForm(b, group, entry);
		var button = f.Has("btnOK") || f.Page.Html.Contains("btnOK") ? "btnOK" : "btnQuery";
		// the required end of the range left empty is refused (the payables report requires none)
		var refused = f.Toolbar("Toolbar1", button);
		if (!entry.StartsWith("Purchase/Money/"))
			Assert.True(refused.HasScript("此栏位必须填入！"), refused.Url + "\n" + refused.Text);

		f = ReportForm(b, group, entry);
		foreach (var box in new[] { "txtMaterialNum2", "txtProvider2", "txtOrderNum2" })
			if (f.Has(box)) f[box] = "ZZ";
		if (f.Has("txtDate2")) f["txtDate2"] = "2031-12-31";
		var preview = f.Toolbar("Toolbar1", button);
		Assert.True(preview.Url.AbsolutePath.EndsWith("/CommonPage/Print/Default.htm"), preview.Url + string.Join("\n", preview.Alerts));
		var shown = preview.Frame("main").Text;
		Assert.Contains(report, shown);
		Assert.Contains(part, shown);
	}

	[Fact]
	public void Changes_print_the_order_lines_of_the_range_and_trade_history_prints_what_was_traded()
	{
		string no = Key("P30V").Substring(0, 9), item = Key("TH");
		fx.Execute("INSERT INTO 采购进货_订单主表 (采购订单号, 采购类型, 状态, 货币名称, 输入日期, 供应商) VALUES (@n, 'P', 'OP', N'人民币', '2031-05-10', 'GYS30')", ("@n", no));
		foreach (var (line, state) in new[] { (1, "OP"), (2, "CL"), (3, "OP") })
			fx.Execute("INSERT INTO 采购进货_订单子表 (采购订单号, 采购订单行号, 物料编号, 状态, 供应商, 数量) VALUES (@n, @l, 'PV30', @s, 'GYS30', 5)", ("@n", no), ("@l", line), ("@s", state));
		var b = fx.Login();
		Page Vary(string end, string row2)
		{
			var f = ReportForm(b, "采购报表", "Purchase/Print/varyorder.aspx");
			f["txtOrderNum1"] = no; f["row1"] = "1"; f["txtOrderNum2"] = end; f["row2"] = row2;
			f["txtEditDate1"] = "2031-05-01"; f["txtEditDate2"] = "2031-05-31";
			return f.Toolbar("Toolbar1", "btnOK");
		}
		// 未结案 lines 1 to 2 of the order: line 1 only
		var shown = Vary(no, "2").Frame("main").Text;
		Assert.Contains("printvaryorder.rpt", shown);
		Assert.Contains("{采购进货_订单子表.采购订单号}='" + no + "' AND {采购进货_订单子表.采购订单行号}=1", shown);
		Assert.DoesNotContain("{采购进货_订单子表.采购订单行号}=2", shown);
		Assert.DoesNotContain("{采购进货_订单子表.采购订单行号}=3", shown);
		// a range before the order holds nothing
		Assert.Contains("无任何数据！", Vary("P30", "9").Alerts);

		// 打印交易资料: an item with no trade history is refused, a traded one prints
		var h = ReportForm(b, "询价管理", "Purchase/Quaere/printhistory.aspx");
		h["txtMaterialFrom"] = item; h["txtMaterialTo"] = item;
		Assert.Contains("无任何数据！", h.Toolbar("Toolbar1", "btnQuery").Alerts);
		fx.Execute("INSERT INTO 采购进货_交易资料 (物料编号) VALUES (@i)", ("@i", item));
		h = ReportForm(b, "询价管理", "Purchase/Quaere/printhistory.aspx");
		h["txtMaterialFrom"] = item; h["txtMaterialTo"] = item;
		shown = h.Toolbar("Toolbar1", "btnQuery").Frame("main").Text;
		Assert.Contains("myprinthistory.rpt", shown);
		Assert.Contains("{采购进货_交易资料.物料编号}>='" + item + "'", shown);
	}

	// ---------------------------------------------------------------- 应付款

	/// <summary>A receipt document of business <paramref name="code"/> with two lines, not yet gone to payables.</summary>
	void SeedReceipt(string code, string doc, string supplier)
	{
		fx.Execute("INSERT INTO 仓储库存_调整主表 (业务编号, 单据编号, 验收日期, 业务单位, 状态) VALUES (@c, @d, '2031-06-01', @v, 'CL')", ("@c", code), ("@d", doc), ("@v", supplier));
		foreach (var (line, qty) in new[] { (1, 10.0), (2, 4.0) })
			fx.Execute("INSERT INTO 仓储库存_调整子表 (业务编号, 单据编号, 行号, 物料编号, 数量, 单价, 金额, 采购订单号, 采购订单行号) VALUES (@c, @d, @l, 'PM30', @q, 0, 0, 'P30', @l)",
				("@c", code), ("@d", doc), ("@l", line), ("@q", qty));
	}

	[Theory]
	[InlineData("comeinconfirm", "6301")]
	[InlineData("comeinuntread", "6303")]
	[InlineData("directcomein", "6302")]
	public void Payables_are_set_on_a_receipt_picked_from_the_list(string family, string code)
	{
		string doc = Key("R30"), other = Key("R30"), supplier = Key("GV"), currency = Key("币");
		SeedReceipt(code, doc, supplier);
		SeedReceipt(code, other, supplier);
		fx.Execute("INSERT INTO 基础信息_货币种类 (货币名称, 是否本币) VALUES (@m, 'N')", ("@m", currency));
		fx.Execute("INSERT INTO 基础信息_日期汇率 (外币名称, 汇率日期, 卖出汇率) VALUES (@m, '2099-12-31', 7.5)", ("@m", currency));
		fx.Execute("INSERT INTO 基础信息_付款条件 (付款条件编号, 付款条件名称) VALUES ('PT30', N'月结30天')");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, "应付款", "Purchase/Money/" + family + ".aspx");
		Page top = entry.Frame("frame_top"), left = entry.Frame("frame_left"), main1 = entry.Frame("frame_main1"), main2 = entry.Frame("frame_main2");
		Page Post(Page frame, string query) => b.Post(new Uri(frame.Url, family + frame.Url.AbsolutePath.Substring(frame.Url.AbsolutePath.LastIndexOf('_')) + query), frame.Form().Fields);

		// 查询 (the dialog stands in Purchase/Order) narrows the list to a number range; a range holding nothing is refused
		var query = top.Form().Toolbar("Toolbar1", "btnQuery");
		Assert.True(query.HasScript("\"../Order/" + family + "_query.aspx\""), string.Join("\n", query.Scripts));
		var qf = query.Get("../Order/" + family + "_query.aspx").Frame("frame_main").Form();
		qf["txtCheck_AcceptNum1"] = "~"; qf["txtCheck_AcceptNum2"] = "~~";
		Assert.Contains("查询条件内无数据！", qf.Click("Button1").Alerts);
		// a double-click on the start box opens the number picker of the job's documents; a double-clicked one fills the box
		qf["HiddenCommon"] = "起始单号";
		var opened = qf.Submit();
		Assert.True(opened.HasScript("SelectAdjustNo_dialog.aspx"), string.Join("\n", opened.Scripts));
		var picker = opened.Get("SelectAdjustNo_dialog.aspx").Frame("frame_dialog");
		var pf = picker.Form();
		pf["DataGridPro1_iMouseDblClickedRowIndex"] = Jobs.RowIndex(picker, "验收单号", doc).ToString();
		pf["DataGridPro1_iMouseDblClickedColumnIndex"] = "0";
		Assert.True(Jobs.Returned(pf.Submit()));
		qf = opened.Form().Submit().Form();
		Assert.Equal(doc, qf["txtCheck_AcceptNum1"]);
		qf["HiddenCommon"] = ""; qf["txtCheck_AcceptNum2"] = doc;
		Assert.True(Jobs.Returned(qf.Click("Button1")));
		left = left.Form().Submit();
		Assert.True(Jobs.RowIndex(left, "验收单号", doc) == 0 && Jobs.RowIndex(left, "验收单号", other) < 0, left.Text);

		// pick the document in the list: the list hands its number to both main frames
		int row = Jobs.RowIndex(left, "验收单号", doc);
		Assert.True(row >= 0, left.Text);
		var lf = left.Form();
		lf["DataGridPro1_iMouseClickedRowIndex"] = row.ToString();
		lf["DataGridPro1_bCtrl"] = "false";
		lf["DataGridPro1_bShift"] = "false";
		left = lf.Submit();
		Assert.True(left.HasScript("_main1.aspx?leftkey=" + doc), string.Join("\n", left.Scripts));
		main1 = Post(main1, "?leftkey=" + doc);
		main2 = Post(main2, "?leftkey=" + doc);
		Assert.Equal(supplier, Value(main1, "txtProvider"));
		Assert.True(Jobs.RowIndex(main2, "行号", "2") >= 0, main2.Text);

		// 修改 opens the header, the header opens the lines
		top = top.Form().Toolbar("Toolbar1", "btnEdit");
		Assert.True(top.HasScript(family + "_main1.submit()"), string.Join("\n", top.Scripts));
		main1 = main1.Form().Submit();
		main2 = main2.Form().Submit();
		Assert.Contains("name=\"yyy1_8\"", main2.Html);

		// an unknown currency is refused; a known one brings its rate
		var f = main1.Form();
		f["txtCurrency"] = "XX" + currency;
		main1 = Post(main1, "?haveCurrency=true");
		Assert.Contains("无此币别的资料, 请先检查！", main1.Alerts);
		// where the currency has a rate for today besides the default one, today's is taken
		fx.Execute("INSERT INTO 基础信息_货币种类 (货币名称, 是否本币) VALUES (@m, 'N')", ("@m", "T" + currency));
		fx.Execute("INSERT INTO 基础信息_日期汇率 (外币名称, 汇率日期, 卖出汇率) VALUES (@m, '2099-12-31', 7.5)", ("@m", "T" + currency));
		fx.Execute("INSERT INTO 基础信息_日期汇率 (外币名称, 汇率日期, 卖出汇率) VALUES (@m, @d, 6.5)", ("@m", "T" + currency), ("@d", DateTime.Today.ToString("yyyy-MM-dd")));
		f = main1.Form();
		f["txtCurrency"] = "T" + currency;
		main1 = b.Post(new Uri(main1.Url, family + "_main1.aspx?haveCurrency=true"), f.Fields);
		Assert.Equal("6.5", Value(main1, "txtRate"));
		f = main1.Form();
		f["txtCurrency"] = currency;
		main1 = b.Post(new Uri(main1.Url, family + "_main1.aspx?haveCurrency=true"), f.Fields);
		Assert.Equal("7.5", Value(main1, "txtRate"));

		// 保存: the header values go to every line, the prices to each line
		f = main1.Form();
		f["txtPayment"] = "PT30";
		f.Select("DropDownList1", "三联式");
		top = top.Form().Toolbar("Toolbar1", "btnSave");
		main1 = f.Submit();
		var g = main2.Form();
		g["yyy0_8"] = "2"; g["yyy0_9"] = "2.34"; g["yyy0_10"] = "20"; g["yyy0_12"] = "3.4"; g["yyy0_13"] = "23.4";
		g["yyy0_15"] = "FP0001"; g["yyy0_16"] = "2031-06-05"; g["yyy0_17"] = "17";
		main2 = g.Submit();
		Assert.Empty(main2.Alerts);
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_调整子表 WHERE 业务编号 = @c AND 单据编号 = @d AND 付款条件 = 'PT30' AND 货币名称 = @m AND 汇率 = 7.5 AND 发票联式 = '3'",
			("@c", code), ("@d", doc), ("@m", currency)));
		Assert.Equal(23.4, fx.Scalar<double>("SELECT 价税合计 FROM 仓储库存_调整子表 WHERE 业务编号 = @c AND 单据编号 = @d AND 行号 = 1", ("@c", code), ("@d", doc)));
		Assert.Equal("FP0001", fx.Scalar<string>("SELECT 发票号码 FROM 仓储库存_调整子表 WHERE 业务编号 = @c AND 单据编号 = @d AND 行号 = 1", ("@c", code), ("@d", doc)));
		// the other document is untouched
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_调整子表 WHERE 单据编号 = @d AND 付款条件 IS NOT NULL", ("@d", other)));
	}
}
