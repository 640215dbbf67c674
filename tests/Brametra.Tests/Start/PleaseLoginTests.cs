/*
 * Requests a page with a browser that never logged in and checks that it lands on
 * PleaseLogin.aspx, which links back to Login.aspx.
 */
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
}
