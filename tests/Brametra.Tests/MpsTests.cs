using Xunit;

namespace Brametra.Tests;

/// <summary>
/// PlanManage/MpsManage (主生产计划) and PlanManage/MpsCount (MPS需求展开): every entry opens from its menu
/// group with the frames its code addresses; and 打印计划 hands its report and range to the preview.
/// </summary>
[Collection("brametra")]
public class MpsTests
{
	readonly BrametraFixture fx;
	public MpsTests(BrametraFixture fx) { this.fx = fx; }

	[Theory]
	[InlineData("主生产计划", "PlanManage/MpsManage/parameter.aspx", "frame_top,frame_left,frame_right")]
	[InlineData("主生产计划", "PlanManage/MpsManage/batch.aspx", "frame_top,frame_left,frame_right")]
	[InlineData("主生产计划", "PlanManage/MpsManage/mpscount.aspx", "frame_top,frame_disp,frame_hidden")]
	[InlineData("主生产计划", "PlanManage/MpsManage/mpsmenu.aspx", "mps_top,mps_left,mps_middle,mps_right")]
	[InlineData("主生产计划", "PlanManage/MpsManage/mpsedit.aspx", "edit_top,edit_left,edit_right")]
	[InlineData("主生产计划", "PlanManage/MpsManage/MpsAgree.aspx", "frame_top,frame_main")]
	[InlineData("主生产计划", "PlanManage/MpsManage/mpsplan.aspx", "plan_top,plan_left,plan_right")]
	[InlineData("主生产计划", "PlanManage/MpsManage/mpsquery.aspx", "frame_top,frame_left,frame_right")]
	[InlineData("主生产计划", "PlanManage/MpsManage/mpssyntheticplan.aspx", "")]
	[InlineData("MPS需求展开", "PlanManage/MpsCount/countdemand.aspx", "")]
	[InlineData("MPS需求展开", "PlanManage/MpsCount/querydemand.aspx", "frame01,frame02,frame03")]
	[InlineData("MPS需求展开", "PlanManage/MpsCount/queryplan.aspx", "frame01,frame02,frame03")]
	[InlineData("MPS需求展开", "PlanManage/MpsCount/printdemand.aspx", "frame_main")]
	[InlineData("MPS需求展开", "PlanManage/MpsCount/printplan.aspx", "frame_main")]
	public void Entry_opens_from_the_menu_with_its_frames(string group, string entry, string frames)
	{
		var page = Jobs.OpenEntry(fx.Login(), group, entry);
		Assert.DoesNotContain("Server Error", page.Html);
		foreach (var name in frames.Split(',', StringSplitOptions.RemoveEmptyEntries))
		{
			var f = page.Frame(name);
			Assert.True(f.Status == 200 && !f.Html.Contains("Server Error"), name + ": " + f.Html);
		}
	}

	[Fact]
	public void Print_plan_hands_the_item_range_and_plan_type_to_the_preview()
	{
		var form = Jobs.OpenEntry(fx.Login(), "MPS需求展开", "PlanManage/MpsCount/printplan.aspx").Frame("frame_main");
		var f = form.Form();
		f["RadioButtonList1"] = "料品";
		form = f.Submit();
		Assert.Equal("起始  物料编号:", form.TextById("Label1"));
		f = form.Form();
		f["txtStart"] = "A-1";
		f["txtEnd"] = "Z-9";
		f.Select("DropDownList1", "委外件");
		var preview = f.Toolbar("Toolbar1", "btnConfirm");
		Assert.EndsWith("/CommonPage/Print/Default.htm", preview.Url.AbsolutePath);
		var shown = preview.Frame("main").Text;
		Assert.Contains("/brametra/PlanManage/MpsCount/CrystalReport2.rpt", shown);
		Assert.Contains("({计划管理_供需主表.物料编号}>='A-1' and {计划管理_供需主表.物料编号}<='Z-9') and ( {计划管理_供需主表.类型}='6')", shown);
	}
}
