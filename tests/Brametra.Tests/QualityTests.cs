using Xunit;

namespace Brametra.Tests;

/// <summary>
/// 质量管理: the 质量报表 jobs (Quality/Report: each entry page holds its form in frame_main; 打印 hands a Crystal
/// report with the selection formula the page computed to the shared preview, CommonPage/Print/Default.htm) and
/// the 质量标准 jobs (Quality/Standard: toolbar frame, tree/list frames, add/edit frames). Inspections are seeded
/// here with their own numbers (the inspection entry pages belong to another module).
/// </summary>
[Collection("brametra")]
public class QualityTests
{
	readonly BrametraFixture fx;
	public QualityTests(BrametraFixture fx) { this.fx = fx; }

	static string Key(string p) => p + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();

	Page Form(string entry) => Jobs.OpenEntry(fx.Login(), "质量报表", "Quality/Report/" + entry).Frame("frame_main");

	static Page Print(Page form, Action<Form> fill)
	{
		var f = form.Form();
		fill(f);
		return f.Toolbar("Toolbar1", "btnPrint");
	}

	static void Ranges(Form f)
	{
		f["txtEndIqcno"] = "Z99999999";
		f["txtEndSeq"] = "9";
		f["txtEndDate"] = "2026/12/31";
		f["txtEndPart"] = "ZZ";
		f["txtEndVendor"] = "ZZ";
	}

	// ---------------------------------------------------------------- the report jobs

	[Theory]
	[InlineData("printbill.aspx", "CrystalReport2.rpt", "{质量检验_检验主表.到货日期}>=CDate('1900-1-1')")]
	[InlineData("printcollect.aspx", "CrystalReport6.rpt", "{质量检验_检验主表.检验单号}<='Z99999999'")]
	[InlineData("printmanufacturer.aspx", "CrystalReport7.rpt", "{质量检验_检验主表.状态}='CL'")]
	[InlineData("printwaster.aspx", "CrystalReport8.rpt", "{质量检验_检验子表.原因码} <= 'R9'")]
	public void A_report_prints_from_the_menu_with_the_formula_of_the_ranges(string entry, string report, string part)
	{
		var preview = Print(Form(entry), f =>
		{
			Ranges(f);
			f["txtEndReason"] = "R9";
		});
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		Assert.Contains("/brametra/Quality/Report/" + report, shown);
		Assert.Contains(part, shown);
		Assert.Contains("{质量检验_检验主表.厂商类别} in ('V')", shown, StringComparison.OrdinalIgnoreCase);
	}

	[Fact]
	public void Ranking_fills_the_ranking_table_for_the_chosen_way_and_prints_its_report()
	{
		// 厂商编号 is bound as char(8), 检验单号 as char(9)
		string no = Key("Q"), v1 = Key("V").Substring(0, 8), v2 = Key("W").Substring(0, 8);
		void Seed(string vendor, int line, string verdict, double arrived, double ok) =>
			fx.Execute("INSERT INTO 质量检验_检验主表 (检验单号, 行号, 厂商类别, 厂商编号, 物料编号, 检验日期, 状态, 判定结果, 到货数量, 合格数量, 不合格数量, 退货数量) " +
				"VALUES (@n, @l, 'V', @v, N'QM-1', '2026-06-01', N'CL', @r, @a, @o, @a - @o, 0)",
				("@n", no), ("@l", line), ("@v", vendor), ("@r", verdict), ("@a", arrived), ("@o", ok));
		Seed(v1, 1, "OK", 100, 100);
		Seed(v1, 2, "NG", 50, 40);
		Seed(v2, 3, "SA", 10, 9);

		var form = Form("printranking.aspx");
		var preview = Print(form, f =>
		{
			f["txtStartIqcno"] = no; f["txtEndIqcno"] = no; f["txtEndSeq"] = "9";
			f["txtStartDate"] = "2026/5/1"; f["txtEndDate"] = "2026/6/30";
			f["txtStartPart"] = "QM-1"; f["txtEndPart"] = "QM-1";
			f["txtStartVendor"] = v1; f["txtEndVendor"] = v2;
			f.Select("drpChoose", "按数量合格率");
		});
		Assert.Contains("/brametra/Quality/Report/CrystalReport10.rpt", preview.Frame("main").Text);
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_厂商排名 WHERE 排名方式 = '02' AND 厂商编号 IN (@a, @b)", ("@a", v1), ("@b", v2)));
		Assert.Equal(140.0 / 150, fx.Scalar<double>("SELECT 排名值 FROM 质量检验_厂商排名 WHERE 排名方式 = '02' AND 厂商编号 = @a", ("@a", v1)), 6);
		Assert.Equal(1, fx.Scalar<int>("SELECT 合格批数 FROM 质量检验_厂商排名 WHERE 排名方式 = '02' AND 厂商编号 = @a", ("@a", v1)));
	}

	[Fact]
	public void Status_prints_only_when_receipts_of_the_ticked_kinds_lie_in_the_dates()
	{
		// a day of its own, far back, so that no other receipt lies in it
		var day = new DateTime(1901, 1, 1).AddDays(Random.Shared.Next(0, 29000));
		string d = day.ToString("yyyy/M/d", System.Globalization.CultureInfo.InvariantCulture);
		var form = Form("printstatus.aspx");
		void Tick(Form f)
		{
			f["txtStartDate"] = d; f["txtEndDate"] = d;
			f.Check("CheckBoxList1$0");
		}
		var stays = Print(form, Tick);
		Assert.EndsWith("/printstatus01.aspx", stays.Url.AbsolutePath);

		// a subcontract receipt (7301) that day does not count while only 采购收料 is ticked
		fx.Execute("INSERT INTO 仓储库存_业务主表 (业务编号, 单据编号, 单据日期, 状态) VALUES (N'7301', @n, @d, N'1')", ("@n", Key("R")), ("@d", day));
		Assert.EndsWith("/printstatus01.aspx", Print(form, Tick).Url.AbsolutePath);
		fx.Execute("INSERT INTO 仓储库存_业务主表 (业务编号, 单据编号, 单据日期, 状态) VALUES (N'6101', @n, @d, N'1')", ("@n", Key("R")), ("@d", day));
		var preview = Print(form, Tick);
		Assert.Contains("/brametra/Quality/Report/CrystalReport1.rpt", preview.Frame("main").Text);
	}

	[Fact]
	public void Print_without_an_end_value_or_with_a_bad_date_stays_on_the_form()
	{
		var form = Form("printcollect.aspx");
		var r = Print(form, f => { Ranges(f); f["txtEndVendor"] = ""; });
		Assert.Contains("此栏位必须输入!", r.Alerts);
		r = Print(form, f => { Ranges(f); f["txtEndDate"] = "2026-13-40"; });
		Assert.EndsWith("/printcollect01.aspx", r.Url.AbsolutePath);
		r = Print(Form("printbill.aspx"), f => { f["txtEndDate"] = "2026/1/1"; f["txtEndPart"] = ""; });
		Assert.Contains("此栏位必须输入!", r.Alerts);
	}

	[Fact]
	public void Bill_asks_for_a_vendor_for_the_supplier_kinds_and_puts_it_in_the_formula()
	{
		var form = Form("printbill.aspx");
		var f = form.Form();
		f.Select("drpChoose", "厂商进货检验（收料日期）");
		var shown = f.PostBack("drpChoose");
		Assert.Contains("txtVendor", shown.Html);
		var r = Print(shown, g => { g["txtEndDate"] = "2026/1/1"; g["txtEndPart"] = "ZZ"; });
		Assert.Contains("此栏位必须输入!", r.Alerts);
		var preview = Print(shown, g => { g["txtEndDate"] = "2026/1/1"; g["txtEndPart"] = "ZZ"; g["txtVendor"] = "V'01"; });
		Assert.Contains("{质量检验_检验主表.厂商编号}='V''01'", preview.Frame("main").Text);
	}

	// ---------------------------------------------------------------- the standard jobs

	const string Std = "Quality/Standard/";

	/// <summary>检验内容维护 with its four frames: 增加 loads the add pages into frame_main_top/down; 增行 and 保存
	/// submit them (the top page's events go through Session["Event"]).</summary>
	sealed class Content
	{
		public Page Top, Left, MainTop, MainDown;
	}

	Content OpenContent(Browser b)
	{
		var e = Jobs.OpenEntry(b, "质量标准", Std + "testcontent.aspx");
		return new Content { Top = e.Frame("frame_top"), Left = e.Frame("frame_left"), MainTop = e.Frame("frame_main_top"), MainDown = e.Frame("frame_main_down") };
	}

	static Page AddContent(Content c, string number, params string[] items)
	{
		var r = c.Top.Form().Toolbar("Toolbar1", "btnAdd");
		Assert.True(r.HasScript("testcontent_main_topAdd.aspx") && r.HasScript("testcontent_main_downAdd.aspx"), string.Join("\n", r.Scripts));
		c.Top = r;
		c.MainTop = r.Get("testcontent_main_topAdd.aspx");
		c.MainDown = r.Get("testcontent_main_downAdd.aspx");
		for (int i = 0; i < items.Length; i++)
		{
			if (i > 0)
			{
				c.Top = c.Top.Form().Toolbar("ToolbarAdd", "btnAddAddRow");
				Assert.True(c.Top.HasScript("testcontent_main_downAdd"), string.Join("\n", c.Top.Scripts));
				c.MainDown = c.MainDown.Form().Submit();
			}
			var d = c.MainDown.Form();
			d["Name" + i + "Row1"] = items[i];
			c.MainDown = d.Submit();
		}
		c.Top = c.Top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		var t = c.MainTop.Form();
		t["txtContentNumber"] = number;
		t["txtDescription"] = "来料检验内容";
		var top = t.Submit();
		if (!top.HasScript("testcontent_main_downAdd"))
			return top;                                  // refused: the top frame is submitted with AddSaveMiss
		return c.MainDown.Form().Submit();
	}

	[Fact]
	public void Content_codes_are_added_with_their_items_listed_and_deleted_from_the_menu()
	{
		string a = Key("C"), z = Key("C");
		var c = OpenContent(fx.Login());
		var saved = AddContent(c, a, "尺寸", "外观");
		Assert.Empty(saved.Alerts);
		Assert.True(saved.HasScript("testcontent_main_downShow.aspx?strNumber=" + a), string.Join("\n", saved.Scripts));
		Assert.Equal("来料检验内容", fx.Scalar<string>("SELECT 说明 FROM 质量检验_检验内容 WHERE 检验内容编号 = @k", ("@k", a)));
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_内容主表 WHERE 检验内容编号 = @k", ("@k", a)));
		Assert.Equal("外观", fx.Scalar<string>("SELECT 说明 FROM 质量检验_内容主表 WHERE 检验内容编号 = @k AND 行号 = 2", ("@k", a)));
		Assert.Empty(AddContent(OpenContent(fx.Login()), z, "硬度").Alerts);

		// the shown items of the first one
		var show = saved.Get("testcontent_main_downShow.aspx?strNumber=" + a);
		Assert.Contains("尺寸", show.Text);

		// delete the first: pick it on the left, 删除, confirm
		var b = fx.Login();
		var again = OpenContent(b);
		var q = again.Top.Form().Toolbar("Toolbar1", "btnQuery");     // 查询 fills the list on the left
		Assert.True(q.HasScript("testcontent_left"), string.Join("\n", q.Scripts));
		again.Left = again.Left.Form().Submit();
		Assert.Contains(z, again.Left.Text);
		var lf = again.Left.Form();
		int row = Jobs.RowIndex(again.Left, "检验内容编号", a);
		Assert.True(row >= 0, again.Left.Text);
		lf["DataGridPro1_iMouseClickedRowIndex"] = row.ToString();
		lf["DataGridPro1_bCtrl"] = "false";
		lf["DataGridPro1_bShift"] = "false";
		var picked = lf.Submit();
		Assert.True(picked.HasScript("testcontent_top.aspx?SelectionNumber=" + a), string.Join("\n", picked.Scripts));
		var top = b.Post(new Uri(again.Top.Url, "testcontent_top.aspx?SelectionNumber=" + a), again.Top.Form().Fields);
		var job = new Job { Top = top, Main = again.Left };
		Jobs.ConfirmDelete(job, "testcontent_top");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_检验内容 WHERE 检验内容编号 = @k", ("@k", a)));
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_内容主表 WHERE 检验内容编号 = @k", ("@k", a)));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_检验内容 WHERE 检验内容编号 = @k", ("@k", z)));
	}

	[Fact]
	public void A_content_code_twice_or_without_items_is_refused()
	{
		string a = Key("D");
		Assert.Empty(AddContent(OpenContent(fx.Login()), a, "尺寸").Alerts);
		var twice = AddContent(OpenContent(fx.Login()), a, "外观");
		Assert.Contains("此检验内容编号已存在！", twice.Alerts);
		var empty = AddContent(OpenContent(fx.Login()), Key("D"), "");
		Assert.Contains("明细列表不能为空，请输入！", empty.Alerts);
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 质量检验_内容主表 WHERE 检验内容编号 = @k", ("@k", a)));
	}


	[Theory]
	[InlineData("testcontent.aspx")]
	[InlineData("teststandard.aspx")]
	[InlineData("materielcontent.aspx")]
	[InlineData("manufacturer.aspx")]
	public void A_standard_entry_opens_from_the_menu_with_every_frame(string entry)
	{
		var page = Jobs.OpenEntry(fx.Login(), "质量标准", "Quality/Standard/" + entry);
		Assert.NotEmpty(page.Frames);
		foreach (var (name, _) in page.Frames)
			Assert.Equal(200, page.Frame(name).Status);
	}
}
