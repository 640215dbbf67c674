using Xunit;

namespace Brametra.Tests;

/// <summary>
/// Scripts the pages write before the page (Response.Write: 输出's window.showModalDialog) and the report
/// parameters the print pages hand the preview.
/// </summary>
[Collection("brametra")]
public class DialogScriptTests
{
	readonly BrametraFixture fx;
	public DialogScriptTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>输出 in 员工编号信息管理 and MPS查询: the grid page writes window.showModalDialog before the page, so the
	/// dialog fallback (Chromium has no showModalDialog) must come first; the output dialog then exports.</summary>
	[Fact]
	public void Output_written_before_the_page_finds_the_dialog_function_first_and_exports()
	{
		var b = fx.Login();
		var j = Jobs.Open(b, "企业信息", "BaseInfo/CorporationInfo/workid.aspx");
		j.Top.Form().Toolbar("toolbar2", "btnOutput");
		var main = j.Main.Form().Submit();
		var mps = Jobs.OpenEntry(b, "主生产计划", "PlanManage/MpsManage/mpsquery.aspx");
		var right = mps.Frame("frame_right");
		mps.Frame("frame_top").Form().Toolbar("Toolbar1", "btnOutput");
		right = right.Form().Submit();
		foreach (var page in new[] { main, right })
		{
			int call = page.Html.IndexOf("window.showModalDialog(\"", StringComparison.Ordinal);
			int fallback = page.Html.IndexOf("window.showModalDialog=function", StringComparison.Ordinal);
			Assert.True(call >= 0 && fallback >= 0 && fallback < call, page.Url + "\n" + page.Html.Substring(0, Math.Min(600, page.Html.Length)));
		}
		var output = main.Get("/brametra/CommonPage/Output.aspx").Form();
		output.Select("ddlFileExt", "csv");
		Assert.Contains(".csv", output.Click("btnGenerateFile").Html);
	}

	/// <summary>明细账 and 客户销量统计 reuse their value objects for several parameters: each parameter shows the
	/// value typed for it.</summary>
	[Fact]
	public void Report_parameters_keep_the_value_each_was_given()
	{
		var f = Jobs.OpenEntry(fx.Login(), "库存报表", "inventory/Print/particular.aspx").Frame("frame_main").Form();
		f["txtStartPart"] = "PA"; f["txtEndPart"] = "PZ"; f["txtStartDate"] = "2035/3/1"; f["txtEndDate"] = "2035/3/31";
		var shown = f.Toolbar("Toolbar1", "btnPrint").Frame("main").Document;
		string Param(AngleSharp.Dom.IDocument d, string name) =>
			d.QuerySelectorAll("tr").First(tr => tr.QuerySelector("th")?.TextContent == "参数 " + name).QuerySelector("td").TextContent;
		Assert.Equal("PA", Param(shown, "partstart"));
		Assert.Equal("PZ", Param(shown, "partend"));
		Assert.Equal("2035/3/31", Param(shown, "dateend"));

		string a = "L" + Guid.NewGuid().ToString("N").Substring(0, 7).ToUpperInvariant(), z = a + "Z";
		fx.Execute("INSERT INTO 销售订单_产品分析 (年, 物料编号, 月, 销售金额, 预计销售金额, 销退金额, 销售成本) VALUES (2032, @i, 3, 100, 120, 0, 80)", ("@i", a));
		var s = Jobs.OpenEntry(fx.Login(), "销售统计", "SalesOrder/Statistics/lotclient.aspx").Frame("frame_main").Form();
		s["txtProduce1"] = a; s["txtProduce2"] = z; s["txtYear1"] = "2031"; s["txtYear2"] = "2032";
		shown = s.Toolbar("Toolbar1", "btnOK").Frame("main").Document;
		Assert.Equal("2031", Param(shown, "@v_beginYear"));
		Assert.Equal("2032", Param(shown, "@v_endYear"));
		Assert.Equal(a, Param(shown, "@v_beginProduce"));
		Assert.Equal(z, Param(shown, "@v_endProduce"));
	}
}
