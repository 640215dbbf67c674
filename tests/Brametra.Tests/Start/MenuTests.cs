/*
 * Compares the menu frames of Default.aspx with what the database grants position '01', the first
 * account's position. GroupsWithMenus reads the expected top-level groups straight from 基础信息_软件菜单
 * and 基础信息_岗位菜单. The tests then look for the group names and their MainFrame.aspx links in the
 * contents, main and detail frames. The expectation is computed from the tables, so the tests hold
 * for any menu data as long as at least one group is visible.
 */
using Xunit;

namespace Brametra.Tests.Start;

[Collection("brametra")]
public class MenuTests
{
	readonly BrametraFixture fx;
	public MenuTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>Top-level groups the first account may use that hold at least one menu (Left.aspx drops empty ones).</summary>
	List<(int Id, string Name)> GroupsWithMenus()
	{
		// 组别 = 0 picks top-level rows and 开关 = 1 switched-on ones; a group counts only when one of
		// its own switched-on children is also granted to '01'.
		var t = fx.Query(@"SELECT m.菜单编号, m.菜单名称 FROM 基础信息_软件菜单 m
			INNER JOIN 基础信息_岗位菜单 p ON p.菜单编号 = m.菜单编号 AND p.岗位编号 = '01'
			WHERE m.组别 = 0 AND m.开关 = 1
			AND EXISTS (SELECT * FROM 基础信息_软件菜单 c INNER JOIN 基础信息_岗位菜单 q ON q.菜单编号 = c.菜单编号 AND q.岗位编号 = '01'
				WHERE c.组别 = m.菜单编号 AND c.开关 = 1)
			ORDER BY m.顺序");
		return t.Rows.Cast<System.Data.DataRow>().Select(r => (Convert.ToInt32(r[0]), r[1].ToString().Trim())).ToList();
	}

	[Fact]
	public void Menu_tree_shows_the_module_groups()
	{
		var groups = GroupsWithMenus();
		Assert.NotEmpty(groups);

		var left = fx.Login().Get("Default.aspx").Frame("contents");

		Assert.Equal(200, left.Status);
		foreach (var g in groups)
			Assert.Contains(g.Name, left.Text);
		foreach (var g in groups)
			Assert.Contains("MainFrame.aspx?nParentMenuID=" + g.Id, left.Html);
	}

	[Fact]
	public void A_group_opens_its_menus_in_the_main_frame()
	{
		var group = GroupsWithMenus().First();
		var children = fx.Query(@"SELECT c.菜单名称 FROM 基础信息_软件菜单 c INNER JOIN 基础信息_岗位菜单 q ON q.菜单编号 = c.菜单编号 AND q.岗位编号 = '01'
			WHERE c.组别 = @g AND c.开关 = 1", ("@g", group.Id)).Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString().Trim()).ToList();
		var b = fx.Login();
		var left = b.Get("Default.aspx").Frame("contents");
		var link = left.Links.First(l => l.Href.Contains("MainFrame.aspx?nParentMenuID=" + group.Id));

		// The href is HTML-decoded first, so an encoded &amp; in the query becomes a real
		// parameter separator.
		var main = left.Get(System.Net.WebUtility.HtmlDecode(link.Href));

		Assert.Equal(200, main.Status);
		foreach (var name in children)
			Assert.Contains(name, main.Text);
		// a click on an icon shows its description in the detail frame
		Assert.True(main.HasScript("DisplayDetail.aspx?nParentMenuID=" + group.Id));
	}

	[Fact]
	public void Main_frame_starts_with_the_groups_and_names_the_window()
	{
		var groups = GroupsWithMenus();
		var main = fx.Login().Get("Default.aspx").Frame("main");

		Assert.Equal(200, main.Status);
		foreach (var g in groups)
			Assert.Contains(g.Name, main.Text);
		Assert.True(main.HasScript("window.parent.document.title="));
	}

	[Fact]
	public void Menu_tree_and_icons_are_not_reused_for_the_next_user()
	{
		var b = fx.Login();
		// The HttpClient shares the browser's cookie container, so its requests run in the
		// logged-in session and the raw response headers can be read.
		using var http = new HttpClient(new HttpClientHandler { CookieContainer = b.Cookies });
		foreach (var page in new[] { "Left.aspx", "MainFrame.aspx" })
		{
			// both vary by user (VaryByCustom): "Vary: *", which a browser never reuses for another request
			var r = http.GetAsync(b.Resolve(page)).Result;
			// The values are joined, so a single "*" passes and any extra Vary value fails.
			Assert.Equal("*", string.Join(",", r.Headers.GetValues("Vary")));
		}
	}

	[Fact]
	public void Detail_frame_describes_the_chosen_menu()
	{
		var group = GroupsWithMenus().First();
		var detail = fx.Login().Get("DisplayDetail.aspx?nParentMenuID=0&nSelectedMenuID=" + group.Id);

		Assert.Equal(200, detail.Status);
		Assert.Contains(group.Name, detail.TextById("lblMenuName"));
	}
}
