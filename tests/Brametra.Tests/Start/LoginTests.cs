/*
 * Checks the login flow with fresh browsers, so no cookie from another test is present. A
 * successful login lands on Default.aspx with its three frames. A failed one stays on Login.aspx
 * and shows an alert. The Hidden1 field of state.aspx shows which account the session holds, and
 * it is empty when there is none. This lets a test tell a real session from a page that only looks
 * logged in.
 */
using Xunit;

namespace Brametra.Tests.Start;

[Collection("brametra")]
public class LoginTests
{
	readonly BrametraFixture fx;
	public LoginTests(BrametraFixture fx) { this.fx = fx; }

	[Fact]
	public void First_account_logs_in_and_gets_the_main_frameset()
	{
		var page = fx.NewBrowser().Login(fx.AdminAccount, fx.AdminPassword);

		Assert.EndsWith("/Default.aspx", page.Url.AbsolutePath);
		Assert.Equal(new[] { "contents", "main", "detail" }, page.Frames.Select(f => f.Name));
		// the session holds the account (state.aspx shows Session["uid"])
		var state = page.Get("state.aspx");
		Assert.Equal(fx.AdminAccount, state.Form()["Hidden1"]);
	}

	[Fact]
	public void Login_page_asks_for_account_and_password_in_a_modern_browser()
	{
		var page = fx.NewBrowser().Get("Login.aspx");

		Assert.Equal(200, page.Status);
		var form = page.Form("Login");
		Assert.True(form.Has("txtUserID"));
		Assert.True(form.Has("txtPassword"));
		Assert.True(page.HasScript("startLogin();"));
		Assert.Empty(page.Alerts);
	}

	[Fact]
	public void Login_page_offers_a_newer_IE_to_an_old_browser()
	{
		// An IE 5.5 user agent takes the branch that offers an IE 6.0 download instead of running
		// the login script.
		var page = new Browser(fx.BaseUrl, "Mozilla/4.0 (compatible; MSIE 5.5; Windows NT 5.0)").Get("Login.aspx");

		Assert.True(page.HasScript("IE 6.0"));
		Assert.False(page.HasScript("startLogin();"));
	}

	[Fact]
	public void Wrong_password_says_so_and_stays_on_the_login_page()
	{
		var b = fx.NewBrowser();
		var page = b.Login(fx.AdminAccount, "wrong-password");

		Assert.EndsWith("/Login.aspx", page.Url.AbsolutePath);
		Assert.Contains("帐号或口令不正确，请重新输入！", page.Alerts);
		// The account that was typed stays in the form, so only the password has to be entered
		// again.
		Assert.Equal(fx.AdminAccount, page.Form()["txtUserID"]);
		// not logged in: state.aspx has no user to show
		Assert.Equal("", b.Get("state.aspx").Form()["Hidden1"]);
	}

	[Fact]
	public void Unknown_account_is_refused()
	{
		var page = fx.NewBrowser().Login("nobody", "admin");

		Assert.EndsWith("/Login.aspx", page.Url.AbsolutePath);
		Assert.Contains("帐号或口令不正确，请重新输入！", page.Alerts);
	}

	[Fact]
	public void Empty_account_says_so_and_stays()
	{
		var page = fx.NewBrowser().Login("", "admin");

		Assert.EndsWith("/Login.aspx", page.Url.AbsolutePath);
		Assert.Contains("请输入帐号和口令！", page.Alerts);
	}

	[Fact]
	public void A_lost_session_sends_the_user_back_to_login()
	{
		var b = fx.Login();
		// the Forms cookie is still there, the session is gone (as after the session timed out)
		foreach (System.Net.Cookie c in b.Cookies.GetAllCookies())
			if (c.Name == "ASP.NET_SessionId")
				c.Expired = true;

		// The Forms cookie is still sent, so the redirect to Login.aspx can only come from the
		// missing session.
		var page = b.Get("state.aspx");

		Assert.EndsWith("/Login.aspx", page.Url.AbsolutePath);
	}
}
