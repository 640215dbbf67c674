using Xunit;

namespace Brametra.Tests;

/// <summary>
/// SalesOrder/Print (销售管理 / 销售报表) and SalesOrder/Result (销售管理 / 销售业绩): each entry opens from its
/// menu group; a print page's 确定 without the year and month range stays on the page with the page's alert.
/// </summary>
[Collection("brametra")]
public class SalesResultTests
{
	readonly BrametraFixture fx;
	public SalesResultTests(BrametraFixture fx) { this.fx = fx; }

	[Theory]
	[InlineData("printarea.aspx")]
	[InlineData("printareagrade.aspx")]
	[InlineData("printclass.aspx")]
	[InlineData("printclassgrade.aspx")]
	[InlineData("printclient.aspx")]
	[InlineData("printclientgrade.aspx")]
	[InlineData("printpersonnel.aspx")]
	[InlineData("printpersonnelgrade.aspx")]
	[InlineData("printproduct.aspx")]
	[InlineData("printproductgrade.aspx")]
	public void A_print_job_opens_from_the_menu_and_asks_for_its_range(string entry)
	{
		var page = Jobs.OpenEntry(fx.Login(), "销售报表", "SalesOrder/Print/" + entry);
		var form = page.Frame("frame_main");
		if (form.Frames.Any(f => f.Name == "frame_main"))
			form = form.Frame("frame_main");
		Assert.Equal(200, form.Status);
		var r = form.Form().Toolbar("Toolbar1", "btnOK");
		Assert.Equal(200, r.Status);
		Assert.NotEmpty(r.Alerts);
	}

	[Theory]
	[InlineData("areaclassgrade.aspx")]
	[InlineData("areapersonnelgrade.aspx")]
	[InlineData("areaproductgrade.aspx")]
	[InlineData("branch.aspx")]
	[InlineData("branchclassgrade.aspx")]
	[InlineData("branchgrade.aspx")]
	[InlineData("clientclassgrade.aspx")]
	[InlineData("clientgrade.aspx")]
	[InlineData("clientproductgrade.aspx")]
	[InlineData("personnelclassgrade.aspx")]
	[InlineData("personnelgrade.aspx")]
	[InlineData("personnelproductgrade.aspx")]
	[InlineData("productGrade.aspx")]
	public void A_result_entry_opens_from_the_menu_with_its_frames(string entry)
	{
		var page = Jobs.OpenEntry(fx.Login(), "销售业绩", "SalesOrder/Result/" + entry);
		foreach (var f in page.Frames)
			Assert.Equal(200, page.Frame(f.Name).Status);
	}
}
