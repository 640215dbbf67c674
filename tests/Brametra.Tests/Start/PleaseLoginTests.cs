using Xunit;

namespace Brametra.Tests.Start;

[Collection("brametra")]
public class PleaseLoginTests
{
	readonly BrametraFixture fx;
	public PleaseLoginTests(BrametraFixture fx) { this.fx = fx; }

	[Fact]
	public void A_page_reached_without_login_goes_to_PleaseLogin()
	{
		var page = fx.NewBrowser().Get("purchaseuntread_left.aspx");

		Assert.EndsWith("/PleaseLogin.aspx", page.Url.AbsolutePath);
		Assert.Contains("重新登录", page.Text);
		Assert.Contains(page.Links, l => l.Href.EndsWith("/Login.aspx"));
	}

	[Fact]
	public void A_menu_page_the_position_may_not_use_sends_the_user_to_login()
	{
		// a menu row that the first account's position does not hold
		fx.Execute(@"INSERT INTO 基础信息_软件菜单 (菜单名称, 组别, 顺序, 层次, 开关, 文件名称, 图片名称, 图标名称, 窗口大小, 菜单说明)
			VALUES (N'测试禁用页', 1001, 99, 2, 1, N'UnderConstruction.aspx', N'', N'', N'', N'')");
		try
		{
			var page = fx.Login().Get("UnderConstruction.aspx");

			Assert.EndsWith("/Login.aspx", page.Url.AbsolutePath);
		}
		finally
		{
			fx.Execute("DELETE FROM 基础信息_软件菜单 WHERE 菜单名称 = N'测试禁用页'");
		}
	}
}
