using Xunit;
using static Brametra.Tests.Jobs;

namespace Brametra.Tests;

/// <summary>
/// BaseInfo/FinanceInfo (财务信息): each maintenance job opened from the menu (基础信息 / 财务信息 shows the
/// entry page, whose icon opens the job's frameset x_dialog.aspx), driven through its dialogs as the
/// browser's script would drive them.
/// </summary>
[Collection("brametra")]
public class FinanceInfoTests
{
	const string Dir = "BaseInfo/FinanceInfo/";
	const string Group = "财务信息";
	readonly BrametraFixture fx;
	public FinanceInfoTests(BrametraFixture fx) { this.fx = fx; }

	static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 6);

	/// <summary>The entry page from the menu, then its own icon (x_dialog.aspx): the toolbar and grid frames.</summary>
	static Job Open(Browser b, string entry)
	{
		var icons = OpenEntry(b, Group, Dir + entry + ".aspx");
		var url = System.Text.RegularExpressions.Regex.Match(icons.Html, "window.open\\('(" + entry + "_dialog\\.aspx\\?MenuName=[^']*)'");
		Assert.True(url.Success, entry + "_dialog.aspx is not opened by " + entry + ".aspx");
		var j = new Job { Entry = icons.Get(System.Net.WebUtility.HtmlDecode(url.Groups[1].Value)) };
		Assert.Equal(200, j.Entry.Status);
		j.Main = j.Entry.Frame("frame_main");
		j.Top = j.Entry.Frame("frame_top");
		Assert.Equal(200, j.Main.Status);
		Assert.Equal(200, j.Top.Status);
		return j;
	}

	/// <summary>增加 in the toolbar, fill and save the dialog, then the grid is submitted.</summary>
	static void Add(Job j, string dialog, Action<Form> fill)
	{
		SaveDialog(OpenDialog(j.Top, "btnAdd", dialog), "btnSave", fill);
		j.Main = j.Main.Form().Submit();
	}

	/// <summary>A dialog's save that the code refuses: the alert it shows.</summary>
	static string Refused(Job j, string dialog, Action<Form> fill, string button = "btnAdd")
	{
		var f = OpenDialog(j.Top, button, dialog).Form();
		fill(f);
		var r = f.Toolbar("Toolbar1", "btnSave");
		Assert.False(Returned(r));
		Assert.NotEmpty(r.Alerts);
		return r.Alerts[0];
	}

	static void Edit(Job j, string header, string key, string dialog, Action<Form> fill)
	{
		SelectRow(j, header, key);
		SaveDialog(OpenDialog(j.Top, "btnEdit", dialog), "btnSave", fill);
		j.Main = j.Main.Form().Submit();
	}

	static void Delete(Job j, string header, string key, string top)
	{
		SelectRow(j, header, key);
		ConfirmDelete(j, top);
	}

	int Count(string table, string column, string key) =>
		fx.Scalar<int>("SELECT COUNT(*) FROM " + table + " WHERE " + column + " = @k", ("@k", key));

	string Value(string table, string column, string keyColumn, string key) =>
		Convert.ToString(fx.Scalar<object>("SELECT " + column + " FROM " + table + " WHERE " + keyColumn + " = @k", ("@k", key)));

	// ---------------------------------------------------------------- one test per job

	[Fact]
	public void Payment_terms_are_added_edited_and_deleted()
	{
		var b = fx.Login();
		var j = Open(b, "payment");
		string a = Unique("PA"), c = Unique("PC");
		Add(j, "payment_add_dialog.aspx", f => { f["txtID"] = a; f["txtName"] = "月结30天"; f["txtDay"] = "30"; f["txtYhDay1"] = "10"; f["txtRate1"] = "0.02"; });
		Add(j, "payment_add_dialog.aspx", f => { f["txtID"] = c; f["txtName"] = "货到付款"; f["txtDay"] = "0"; });
		Assert.True(RowIndex(j.Main, "付款条件编号", a) >= 0, j.Main.Text);
		Assert.Equal("10", Value("基础信息_付款条件", "优惠天数1", "付款条件编号", a));
		Assert.Equal("0", Value("基础信息_付款条件", "优惠天数1", "付款条件编号", c));

		Edit(j, "付款条件编号", a, "payment_edit_dialog.aspx", f => f["txtDay"] = "45");
		Assert.Equal("45", Value("基础信息_付款条件", "信用天数", "付款条件编号", a));

		Assert.Equal(fx.Scalar<string>("SELECT 提示内容 FROM 基础信息_信息提示 WHERE 提示编号 = 1527"),
			Refused(j, "payment_add_dialog.aspx", f => { f["txtID"] = c; f["txtDay"] = "5"; }));
		Delete(j, "付款条件编号", c, "payment_top");
		Assert.Equal(0, Count("基础信息_付款条件", "付款条件编号", c));
		Assert.Equal(1, Count("基础信息_付款条件", "付款条件编号", a));
	}
}
