/*
 * Drives Lock.aspx through a logged-in browser and checks which positions get stored against a
 * data id in 基础信息_数据岗位. Each test makes its own Guid, so rows left by other tests never match.
 * Every click posts back and returns a new page, and that page's "Lock" form is read again before
 * the next step. The id reaches the page only through the sGuid field, which is set just before
 * the toolbar button posts.
 */
using Xunit;

namespace Brametra.Tests.Start;

[Collection("brametra")]
public class LockTests
{
	readonly BrametraFixture fx;
	public LockTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Returns 0 when nothing is stored for the id and position pair; a save is expected to leave
	/// exactly 1.
	/// </summary>
	int LockRows(Guid id, string position) =>
		fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_数据岗位 WHERE 自动编号 = @id AND 岗位编号 = @p", ("@id", id), ("@p", position));

	[Fact]
	public void Saves_the_locked_positions_of_the_data()
	{
		var id = Guid.NewGuid();
		var page = fx.Login().Get("Lock.aspx");
		var form = page.Form("Lock");
		Assert.Contains(form.Options("lstbxAllPos"), o => o.Text == "系统管理员");

		form.SelectMany("lstbxAllPos", "系统管理员");
		page = form.Click("btnAdd");
		// The form taken before the click still holds the old options, so the form of the returned
		// page is read again.
		form = page.Form("Lock");
		Assert.Contains(form.Options("lstbxLockPos"), o => o.Text == "系统管理员");
		Assert.DoesNotContain(form.Options("lstbxAllPos"), o => o.Text == "系统管理员");
		form["sGuid"] = id.ToString();
		page = form.Toolbar("tlbrOption", "btnSave");

		Assert.True(LockRows(id, "01") == 1, page.Status + " " + page.Text);
		Assert.Contains("window.returnValue=true;", page.Html);
	}

	[Fact]
	public void Saving_with_no_locked_position_unlocks_the_data()
	{
		var id = Guid.NewGuid();
		// The inserted row acts as an earlier lock, and saving with lstbxLockPos empty must remove
		// it.
		fx.Execute("INSERT INTO 基础信息_数据岗位 (自动编号, 岗位编号) VALUES (@id, '01')", ("@id", id));
		var form = fx.Login().Get("Lock.aspx").Form("Lock");
		form["sGuid"] = id.ToString();

		form.Toolbar("tlbrOption", "btnSave");

		Assert.Equal(0, LockRows(id, "01"));
	}

	[Fact]
	public void Add_all_and_remove_all_move_every_position()
	{
		var form = fx.Login().Get("Lock.aspx").Form("Lock");
		int all = form.Options("lstbxAllPos").Count;

		form = form.Click("btnAddAll").Form("Lock");
		Assert.Empty(form.Options("lstbxAllPos"));
		Assert.Equal(all, form.Options("lstbxLockPos").Count);

		form = form.Click("btnRemoveAll").Form("Lock");
		Assert.Equal(all, form.Options("lstbxAllPos").Count);
		Assert.Empty(form.Options("lstbxLockPos"));
	}

	[Fact]
	public void Cancel_saves_nothing()
	{
		var id = Guid.NewGuid();
		var form = fx.Login().Get("Lock.aspx").Form("Lock");
		form.SelectMany("lstbxAllPos", "系统管理员");
		form = form.Click("btnAdd").Form("Lock");
		form["sGuid"] = id.ToString();

		var page = form.Toolbar("tlbrOption", "btnCancel");

		Assert.Equal(0, LockRows(id, "01"));
		Assert.Contains("window.returnValue=false;", page.Html);
	}
}
