/*
 * Drives each 财务信息 maintenance job through its web pages as a browser would, and checks the rows
 * that land in the database through the fixture's SQL helpers. Open finds a job's frameset and
 * returns a Job whose Top frame holds the toolbar and whose Main frame holds the grid. Add, Edit,
 * Delete, Refused and Filter open a dialog from Top, act in it, and then post Main again (and Top
 * too for filters) so the grid shows the result. Each test makes its own keys with Unique or
 * SubjectCode, so rows from earlier runs or other tests do not collide. Expected alerts are read
 * with Info from the message table.
 */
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
	/// <summary>
	/// Path of the entry pages relative to the site; the name each test passes to Open is appended
	/// to it.
	/// </summary>
	const string Dir = "BaseInfo/FinanceInfo/";
	/// <summary>
	/// Menu group that OpenEntry looks up before it opens an entry page.
	/// </summary>
	const string Group = "财务信息";
	readonly BrametraFixture fx;
	public FinanceInfoTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// A key unlikely to repeat across runs: the prefix plus the first six hex digits of a new
	/// GUID, so "PA" becomes something like "PA3f9c1a".
	/// </summary>
	static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 6);

	/// <summary>The entry page from the menu, then its own icon (x_dialog.aspx): the toolbar and grid frames.</summary>
	static Job Open(Browser b, string entry)
	{
		var icons = OpenEntry(b, Group, Dir + entry + ".aspx");
		// An entry page that already has frames needs no icon click, so its own frame_main and
		// frame_top are used.
		if (icons.Frames.Count > 0)     // subject.aspx is the frameset itself
			return new Job { Entry = icons, Main = icons.Frame("frame_main"), Top = icons.Frame("frame_top") };
		// Otherwise the page's script opens the job with
		// window.open('<entry>_dialog.aspx?MenuName=...'), and the URL is taken from that call.
		var url = System.Text.RegularExpressions.Regex.Match(icons.Html, "window.open\\('(" + entry + "_dialog\\.aspx\\?MenuName=[^']*)'");
		Assert.True(url.Success, entry + "_dialog.aspx is not opened by " + entry + ".aspx");
		// The URL sits inside HTML, so entities such as &amp; are decoded before it is requested.
		var j = new Job { Entry = icons.Get(System.Net.WebUtility.HtmlDecode(url.Groups[1].Value)) };
		Assert.Equal(200, j.Entry.Status);
		j.Main = j.Entry.Frame("frame_main");
		j.Top = j.Entry.Frame("frame_top");
		// Both frames must load, because every helper below reads the grid from Main and the
		// toolbar from Top.
		Assert.Equal(200, j.Main.Status);
		Assert.Equal(200, j.Top.Status);
		return j;
	}

	/// <summary>增加 in the toolbar, fill and save the dialog, then the grid is submitted.</summary>
	static void Add(Job j, string dialog, Action<Form> fill)
	{
		// The dialog is opened with the toolbar's 增加 button and saved with its own 保存 button.
		SaveDialog(OpenDialog(j.Top, "btnAdd", dialog), "btnSave", fill);
		// The grid page is posted again so that j.Main shows the new row; RowIndex on the old page
		// would miss it.
		j.Main = j.Main.Form().Submit();
	}

	/// <summary>A dialog's save that the code refuses: the alert it shows.</summary>
	static string Refused(Job j, string dialog, Action<Form> fill, string button = "btnAdd")
	{
		// The dialog is opened from Top the same way Add opens it, but here the save is expected
		// to fail.
		var f = OpenDialog(j.Top, button, dialog).Form();
		fill(f);
		var r = f.Toolbar("Toolbar1", "btnSave");
		// A refused save leaves the dialog open, so Returned is false and the reason comes back as
		// an alert; the first alert is returned so it can be compared with Info.
		Assert.False(Returned(r));
		Assert.NotEmpty(r.Alerts);
		return r.Alerts[0];
	}

	static void Edit(Job j, string header, string key, string dialog, Action<Form> fill)
	{
		// The row is selected first so that 修改 opens the dialog for that row.
		SelectRow(j, header, key);
		SaveDialog(OpenDialog(j.Top, "btnEdit", dialog), "btnSave", fill);
		j.Main = j.Main.Form().Submit();
	}

	static void Delete(Job j, string header, string key, string top)
	{
		// The row must be selected before the delete on the named toolbar page can act on it.
		SelectRow(j, header, key);
		ConfirmDelete(j, top);
	}

	/// <summary>
	/// Table and column are pasted into the SQL from test constants; only the key is passed as a
	/// parameter.
	/// </summary>
	int Count(string table, string column, string key) =>
		fx.Scalar<int>("SELECT COUNT(*) FROM " + table + " WHERE " + column + " = @k", ("@k", key));

	/// <summary>
	/// The value goes through Convert.ToString, so a stored number such as 10 comes back as "10"
	/// and a null column as an empty string. Tests can then compare text whatever the column type.
	/// </summary>
	string Value(string table, string column, string keyColumn, string key) =>
		Convert.ToString(fx.Scalar<object>("SELECT " + column + " FROM " + table + " WHERE " + keyColumn + " = @k", ("@k", key)));

	// ---------------------------------------------------------------- one test per job

	[Fact]
	public void Payment_terms_are_added_edited_and_deleted()
	{
		var b = fx.Login();
		var j = Open(b, "payment");
		string a = Unique("PA"), c = Unique("PC");
		// The first term fills the discount fields and the second leaves them out.
		Add(j, "payment_add_dialog.aspx", f => { f["txtID"] = a; f["txtName"] = "月结30天"; f["txtDay"] = "30"; f["txtYhDay1"] = "10"; f["txtRate1"] = "0.02"; });
		Add(j, "payment_add_dialog.aspx", f => { f["txtID"] = c; f["txtName"] = "货到付款"; f["txtDay"] = "0"; });
		Assert.True(RowIndex(j.Main, "付款条件编号", a) >= 0, j.Main.Text);
		Assert.Equal("10", Value("基础信息_付款条件", "优惠天数1", "付款条件编号", a));
		// The term saved without 优惠天数1 is stored with 0 in that column.
		Assert.Equal("0", Value("基础信息_付款条件", "优惠天数1", "付款条件编号", c));

		Edit(j, "付款条件编号", a, "payment_edit_dialog.aspx", f => f["txtDay"] = "45");
		Assert.Equal("45", Value("基础信息_付款条件", "信用天数", "付款条件编号", a));

		// Adding a term under id c, which already exists, is refused with the message stored under
		// 1527.
		Assert.Equal(Info(1527),
			Refused(j, "payment_add_dialog.aspx", f => { f["txtID"] = c; f["txtDay"] = "5"; }));
		// Only c is deleted; a is checked afterwards to show that the delete touched just the
		// selected row.
		Delete(j, "付款条件编号", c, "payment_top");
		Assert.Equal(0, Count("基础信息_付款条件", "付款条件编号", c));
		Assert.Equal(1, Count("基础信息_付款条件", "付款条件编号", a));
	}

	[Fact]
	public void Bank_accounts_are_added_edited_and_deleted()
	{
		var b = fx.Login();
		var j = Open(b, "bank");
		string a = Unique("BK"), c = Unique("BK");
		// radSwitch is a radio list and is checked by value: "1" here and "0" for the second
		// account.
		Add(j, "bank_add_dialog.aspx", f => { f["txtBankID"] = a; f["txtBankName"] = "工商银行城东支行"; f["txtBankNO"] = "6222001"; f.Check("radSwitch", true, "1"); });
		Add(j, "bank_add_dialog.aspx", f => { f["txtBankID"] = c; f["txtBankName"] = "建设银行高新支行"; f["txtBankNO"] = "6217002"; f.Check("radSwitch", true, "0"); });
		Assert.True(RowIndex(j.Main, "银行编号", c) >= 0, j.Main.Text);

		Edit(j, "银行编号", a, "bank_edit_dialog.aspx", f => f["txtBankNO"] = "6222009");
		Assert.Equal("6222009", Value("基础信息_开户银行", "银行帐号", "银行编号", a));

		// A new id with an empty bank name is refused with message 1511.
		Assert.Equal(Info(1511), Refused(j, "bank_add_dialog.aspx", f => { f["txtBankID"] = Unique("BK"); f["txtBankName"] = ""; }));
		Delete(j, "银行编号", c, "bank_top");
		Assert.Equal(0, Count("基础信息_开户银行", "银行编号", c));
	}

	[Fact]
	public void Currencies_are_added_and_a_bad_rate_precision_is_refused()
	{
		var b = fx.Login();
		var j = Open(b, "moneyclass");
		string a = Unique("美元"), c = Unique("日元");
		// drpMoneyMethod is selected by its option value: True here and False for the second
		// currency.
		Add(j, "moneyclass_add_dialog.aspx", f => { f["txtMoneyName"] = a; f["txtMoneySign"] = "$"; f["txtMoneyBit"] = "4"; f["txtMoneyError"] = "0.01"; f.Select("drpMoneyMethod", "True"); f.Check("radUserOrNot", true, "1"); });
		Add(j, "moneyclass_add_dialog.aspx", f => { f["txtMoneyName"] = c; f["txtMoneySign"] = "¥"; f["txtMoneyBit"] = "2"; f["txtMoneyError"] = "0.5"; f.Select("drpMoneyMethod", "False"); f.Check("radUserOrNot", true, "0"); });
		Assert.True(RowIndex(j.Main, "货币名称", c) >= 0, j.Main.Text);
		Assert.Equal("4", Value("基础信息_货币种类", "汇率位数", "货币名称", a));

		Edit(j, "货币名称", a, "moneyclass_edit_dialog.aspx", f => f["txtMoneyBit"] = "6");
		Assert.Equal("6", Value("基础信息_货币种类", "汇率位数", "货币名称", a));

		// An 汇率位数 of 12 is refused with message 1513, while the values 4, 2 and 6 used above are
		// accepted.
		Assert.Equal(Info(1513), Refused(j, "moneyclass_add_dialog.aspx", f => { f["txtMoneyName"] = Unique("X"); f["txtMoneySign"] = "X"; f["txtMoneyBit"] = "12"; f["txtMoneyError"] = "0.1"; }));
		Delete(j, "货币名称", c, "moneyclass_top");
		Assert.Equal(0, Count("基础信息_货币种类", "货币名称", c));
	}

	[Fact]
	public void Exchange_rates_are_added_with_the_date_picker_and_edited()
	{
		var b = fx.Login();
		var j = Open(b, "exchangerate");
		string a = Unique("美元"), c = Unique("欧元");
		// 日期: a double-click posts the dialog back, which opens the date picker; the picked day comes back in the field
		var frame = OpenDialog(j.Top, "btnAdd", "exchangerate_add_dialog.aspx");
		var f = frame.Form();
		// The double-click's postback is made by setting the hidden ondblclick field to "true" and
		// submitting; the script in the reply opens FinanceInfo_date_dialog.aspx.
		f["ondblclick"] = "true";
		var r = f.Submit();
		Assert.True(r.HasScript("FinanceInfo_date_dialog.aspx"), string.Join("\n", r.Scripts));
		var cal = r.Get("FinanceInfo_date_dialog.aspx").Frame("frame_dialog");
		// The Calendar's postback argument is the day count from 1 January 2000 (see DayOf);
		// picking a day closes the picker.
		var picked = cal.Form().PostBack("Calendar1", DayOf(new DateTime(2031, 3, 15)));
		Assert.True(Returned(picked));
		var back = r.Form();
		// The dialog is posted again with ondblclick reset to "null" so it does not reopen the
		// picker; the server then fills txtDate with the picked day, in the y/M/d form asserted
		// next.
		back["ondblclick"] = "null";
		r = back.Submit();
		Assert.Equal("2031/3/15", r.Form()["txtDate"]);
		// The date comes from the picker, so only the other fields are filled before saving.
		SaveDialog(r, "btnSave", g => { g["txtName"] = a; g["txtSquen"] = "3"; g["txtType"] = "1"; g["txtValue"] = "6.85"; });
		// The second rate types its date straight into txtDate instead of using the picker.
		Add(j, "exchangerate_add_dialog.aspx", g => { g["txtName"] = c; g["txtSquen"] = "3"; g["txtType"] = "1"; g["txtDate"] = "2031-3-1"; g["txtValue"] = "7.9"; });
		j.Main = j.Main.Form().Submit();
		Assert.True(RowIndex(j.Main, "货币名称", c) >= 0, j.Main.Text);
		// The stored 日期 is read as a DateTime, so the format shown in the text box does not affect
		// the check.
		Assert.Equal(new DateTime(2031, 3, 15), fx.Scalar<DateTime>("SELECT 日期 FROM 基础信息_货币汇率 WHERE 货币名称 = @k", ("@k", a)));

		Edit(j, "货币名称", a, "exchangerate_edit_dialog.aspx", g => g["txtValue"] = "6.9");
		Assert.Equal(6.9, fx.Scalar<double>("SELECT 汇率值 FROM 基础信息_货币汇率 WHERE 货币名称 = @k", ("@k", a)));

		Delete(j, "货币名称", c, "exchangerate_top");
		Assert.Equal(0, Count("基础信息_货币汇率", "货币名称", c));
	}

	[Fact]
	public void Summaries_are_added_with_a_related_subject()
	{
		string code = SubjectCode();
		// The subject's name carries its code, so the drop-down option chosen below belongs to
		// this test.
		fx.Execute("INSERT INTO 基础信息_会计科目 (科目编码, 科目名称, 科目类型, 级次) VALUES (@c, @n, N'资产', 1)", ("@c", code), ("@n", "现金" + code));
		var b = fx.Login();
		var j = Open(b, "summary");
		string a = Unique("ZY"), c = Unique("ZY");
		Add(j, "summary_add_dialog.aspx", f => { f["txtID"] = a; f["txtContent"] = "提取备用金"; f.Select("drpSubject", "现金" + code); });
		// The second summary is saved without a related subject.
		Add(j, "summary_add_dialog.aspx", f => { f["txtID"] = c; f["txtContent"] = "支付货款"; });
		Assert.Equal("现金" + code, Value("基础信息_常用摘要", "相关科目", "摘要编号", a));
		Assert.True(RowIndex(j.Main, "摘要编号", c) >= 0, j.Main.Text);

		Edit(j, "摘要编号", c, "summary_edit_dialog.aspx", f => f["txtContent"] = "支付材料款");
		Assert.Equal("支付材料款", Value("基础信息_常用摘要", "摘要正文", "摘要编号", c));

		Delete(j, "摘要编号", c, "summary_top");
		Assert.Equal(0, Count("基础信息_常用摘要", "摘要编号", c));
	}


	[Fact]
	public void Voucher_types_are_added_with_subjects_picked_in_the_tree()
	{
		string code = SubjectCode();
		fx.Execute("INSERT INTO 基础信息_会计科目 (科目编码, 科目名称, 科目类型, 级次) VALUES (@c, N'银行存款', N'资产', 1)", ("@c", code));
		var b = fx.Login();
		var j = Open(b, "credence");
		string a = Unique("收"), c = Unique("付");
		// 受限科目: a double-click opens the subject tree; the ticked subjects come back in the field
		var f = OpenDialog(j.Top, "btnAdd", "credence_add_dialog.aspx").Form();
		// Setting treeclick to "true" and submitting makes the dialog's reply open
		// credence_tree_dialog.aspx, as the double-click does.
		f["treeclick"] = "true";
		var r = f.Submit();
		Assert.True(r.HasScript("credence_tree_dialog.aspx"), string.Join("\n", r.Scripts));
		var tree = r.Get("credence_tree_dialog.aspx").Frame("frame_dialog");
		// Each tree node carries its code in a nodedata attribute; the position of this test's
		// node marks where the search for its checkbox starts.
		int at = tree.Html.IndexOf("nodedata=\"" + code + "\"");
		Assert.True(at > 0, tree.Text);
		// The first TreeView_chk checkbox after the node is taken as that node's box; its value is
		// what the tree form posts when the box is ticked.
		var box = System.Text.RegularExpressions.Regex.Match(tree.Html.Substring(at), "name=\"TreeView_chk\" value=\"([^\"]+)\"");
		var tf = tree.Form();
		tf.Check("TreeView_chk", true, box.Groups[1].Value);
		Assert.True(Returned(tf.Toolbar("Toolbar1", "btnSave")));
		var back = r.Form();
		// treeclick is reset to "null" so that the resubmit fills txtControlSubject with the
		// ticked code instead of opening the tree again.
		back["treeclick"] = "null";
		r = back.Submit();
		Assert.Equal(code, r.Form()["txtControlSubject"]);
		SaveDialog(r, "btnSave", g => { g["txtWord"] = a; g["txtID"] = "1"; g["txtName"] = "收款凭证"; g.Select("ddlLimit", "1"); });
		// SaveDialog alone does not refresh the grid, so Main is posted again here.
		j.Main = j.Main.Form().Submit();
		Add(j, "credence_add_dialog.aspx", g => { g["txtWord"] = c; g["txtID"] = "2"; g["txtName"] = "付款凭证"; g.Select("ddlLimit", "2"); });
		Assert.Equal(code, Value("基础信息_凭证类别子表", "受限科目", "凭证类别字", a));
		Assert.True(RowIndex(j.Main, "凭证类别字", c) >= 0, j.Main.Text);

		Edit(j, "凭证类别字", c, "credence_edit_dialog.aspx", g => g["txtName"] = "付款凭证（银行）");
		Assert.Equal("付款凭证（银行）", Value("基础信息_凭证类别主表", "凭证类别名称", "凭证类别字", c));

		// A second type with the existing 凭证类别字 a is refused with message 1523.
		Assert.Equal(Info(1523), Refused(j, "credence_add_dialog.aspx", g => { g["txtWord"] = a; g["txtID"] = "3"; g["txtName"] = "重复"; }));
		Delete(j, "凭证类别字", c, "credence_top");
		Assert.Equal(0, Count("基础信息_凭证类别主表", "凭证类别字", c));
	}

	[Fact]
	public void Settlement_methods_are_added_level_by_level_in_the_tree()
	{
		// A random two-digit first-level code from 10 to 98 (Next excludes 99) and its child with
		// "01" appended, for example 37 and 3701.
		string top = new Random().Next(10, 99).ToString(), child = top + "01";
		// LIKE top% clears the parent, the child and any other code with the same leading digits
		// left by an earlier run, so the add below does not meet an existing code.
		fx.Execute("DELETE FROM 基础信息_结算方式 WHERE 结算编号 LIKE @t", ("@t", top + "%"));
		var b = fx.Login();
		var j = Open(b, "balance");
		var dialog = OpenDialog(j.Top, "btnAdd", "balance_add_dialog.aspx");
		SaveDialog(dialog, "btnSave", f => { f["txtID"] = top; f["txtName"] = "支票"; f.Check("radManageID", true, "1"); });
		// the second level is added under its parent chosen in the tree (link balance_add_right.aspx?txtID=parent)
		var left = dialog.Get("balance_add_left.aspx");
		// The left frame lists each method as "code name"; the link for the parent opens the add
		// form on the right with txtID set to the parent code.
		var link = left.Links.First(l => l.Text.StartsWith(top + " "));
		var right = left.Get(System.Net.WebUtility.HtmlDecode(link.Href));
		Assert.Equal(top, right.Form()["txtID"]);
		var bad = right.Form();
		// A three-digit code does not fit the next level, and the save is refused with message
		// 1512.
		bad["txtID"] = top + "1";
		bad["txtName"] = "位数不对";
		bad.Check("radManageID", true, "0");
		Assert.Contains(Info(1512), bad.Toolbar("Toolbar1", "btnSave").Alerts);
		SaveDialog(right, "btnSave", f => { f["txtID"] = child; f["txtName"] = "现金支票"; f.Check("radManageID", true, "0"); });
		// These assertions pin what the page stores: 结算级次 1 for the child and a true 末级标志 on the
		// parent.
		Assert.Equal(1, fx.Scalar<int>("SELECT 结算级次 FROM 基础信息_结算方式 WHERE 结算编号 = @k", ("@k", child)));
		Assert.True(fx.Scalar<bool>("SELECT 末级标志 FROM 基础信息_结算方式 WHERE 结算编号 = @k", ("@k", top)));
		j.Main = j.Main.Form().Submit();
		Assert.True(RowIndex(j.Main, "结算编号", child) >= 0, j.Main.Text);

		Edit(j, "结算编号", top, "balance_edit_dialog.aspx", f => f["txtName"] = "转账支票");
		Assert.Equal("转账支票", Value("基础信息_结算方式", "结算名称", "结算编号", top));
		Delete(j, "结算编号", child, "balance_top");
		Assert.Equal(0, Count("基础信息_结算方式", "结算编号", child));
	}

	[Fact]
	public void Chart_of_accounts_shows_each_subject_type_on_its_tab_and_deletes()
	{
		string asset = SubjectCode(), debt = SubjectCode();
		fx.Execute("INSERT INTO 基础信息_会计科目 (科目编码, 科目名称, 科目类型, 级次) VALUES (@c, N'库存现金', N'资产', 1)", ("@c", asset));
		fx.Execute("INSERT INTO 基础信息_会计科目 (科目编码, 科目名称, 科目类型, 级次) VALUES (@c, N'短期借款', N'负债', 1)", ("@c", debt));
		var b = fx.Login();
		var j = Open(b, "subject");
		Assert.True(RowIndex(j.Main, "科目编码", asset) >= 0, j.Main.Text);
		// The grid opens on the 资产 tab, so the 负债 subject is not on the first page.
		Assert.True(RowIndex(j.Main, "科目编码", debt) < 0);
		var tab = j.Main.Form();
		// Choosing the second tab (index 1) is a TabStrip1 postback with that value.
		tab["TabStrip1"] = "1";
		j.Main = tab.PostBack("TabStrip1");
		Assert.True(RowIndex(j.Main, "科目编码", debt) >= 0, j.Main.Text);

		var g = j.Main.Form();                   // the 负债 tab's grid is DataGridPro2
		g["DataGridPro2_iMouseClickedRowIndex"] = RowIndex(j.Main, "科目编码", debt).ToString();
		// With Ctrl and Shift unset, the click selects only this one row.
		g["DataGridPro2_bCtrl"] = "false";
		g["DataGridPro2_bShift"] = "false";
		j.Main = g.Submit();
		// The toolbar page is posted after the grid so that it reflects the new selection before
		// the delete.
		j.Top = j.Top.Form().Submit();
		ConfirmDelete(j, "subject_top");
		Assert.Equal(0, Count("基础信息_会计科目", "科目编码", debt));
		Assert.Equal(1, Count("基础信息_会计科目", "科目编码", asset));
	}

	[Fact]
	public void Adding_a_subject_takes_its_start_date_from_the_picker()
	{
		string code = SubjectCode();
		fx.Execute("INSERT INTO 基础信息_会计科目 (科目编码, 科目名称, 科目类型, 级次) VALUES (@c, N'应收账款', N'资产', 1)", ("@c", code));
		var b = fx.Login();
		var j = Open(b, "subject");
		SelectRow(j, "科目编码", code);
		var r = OpenDialog(j.Top, "btnAdd", "subject_add_dialog.aspx");
		// f29 is the start-date box, and its markup must carry the double-click handler; setting
		// ChooseTime to StartTime and submitting then opens subject_startdate_dialog.aspx.
		Assert.Contains("TxtStatrTime_OnDblClick()", r.ById("f29"));
		var f = r.Form();
		f["ChooseTime"] = "StartTime";
		r = f.Submit();
		Assert.True(r.HasScript("subject_startdate_dialog.aspx"), string.Join("\n", r.Scripts));
		var cal = r.Get("subject_startdate_dialog.aspx").Frame("frame_dialog");
		// DayOf gives 11323 for 1 January 2031: 31 years of 365 days plus 8 leap days (2000 to
		// 2028).
		Assert.True(Returned(cal.Form().PostBack("Calendar1", DayOf(new DateTime(2031, 1, 1)))));
		var back = r.Form();
		// With ChooseTime back at "null", the resubmit writes the picked date into f29 instead of
		// reopening the picker.
		back["ChooseTime"] = "null";
		Assert.Equal("2031/1/1", back.Submit().Form()["f29"]);
	}


	/// <summary>会计科目维护: two subjects saved through subjectadd (the second with its 核算科目 from the
	/// picker), a code already there and a code that does not fit its 级次 refused, one edited.</summary>
	[Fact]
	public void Subjects_are_added_and_edited_through_the_subject_form()
	{
		string a = SubjectCode(), c = SubjectCode();
		var j = Open(fx.Login(), "subject");
		// The first subject is saved through the form with 科目类型 资产 in f0, code in f1, name in f2
		// and 级次 in f5.
		Add(j, "subject_add_dialog.aspx", f => { f.Select("f0", "资产"); f["f1"] = a; f["f2"] = "库存现金"; f["f5"] = "1"; });
		// 核算科目: a double-click posts the form back, which opens the picker; the picked code comes back in f33
		var r = OpenDialog(j.Top, "btnAdd", "subject_add_dialog.aspx");
		var f = r.Form();
		f["Subject"] = "true";
		r = f.Submit();
		Assert.True(r.HasScript("subject_subjecttype_dialog.aspx"), string.Join("\n", r.Scripts));
		var picker = r.Get("subject_subjecttype_dialog.aspx").Frame("frame_dialog");
		var pf = picker.Form();
		// Choosing a in lstSubject posts the list back, which closes the picker.
		pf["lstSubject"] = a;
		Assert.True(Returned(pf.PostBack("lstSubject")));
		// The resubmit brings the picked code into f33.
		r = r.Form().Submit();
		Assert.Equal(a, r.Form()["f33"]);
		// f10 is saved as well, and the assert below reads it back from 外币名称.
		SaveDialog(r, "btnSave", g => { g["f1"] = c; g["f2"] = "银行存款"; g["f5"] = "1"; g["f10"] = "美元"; });
		j.Main = j.Main.Form().Submit();
		Assert.True(RowIndex(j.Main, "科目编码", c) >= 0, j.Main.Text);
		Assert.Equal("美元", Value("基础信息_会计科目", "外币名称", "科目编码", c));

		// The existing code a is refused with message 1509.
		Assert.Equal(Info(1509), Refused(j, "subject_add_dialog.aspx", g => { g["f1"] = a; g["f2"] = "重复"; g["f5"] = "1"; }));
		// Code a plus "01", declared as 级次 1, is refused with message 1512: a six-digit code does
		// not fit level 1.
		Assert.Equal(Info(1512), Refused(j, "subject_add_dialog.aspx", g => { g["f1"] = a + "01"; g["f2"] = "二级"; g["f5"] = "1"; }));

		// The edit dialog must open showing the stored name before that name is changed.
		Edit(j, "科目编码", c, "subject_edit_dialog.aspx", g => { Assert.Equal("银行存款", g["f2"]); g["f2"] = "银行存款-工行"; });
		Assert.Equal("银行存款-工行", Value("基础信息_会计科目", "科目名称", "科目编码", c));
		Assert.Equal(1, Count("基础信息_会计科目", "科目编码", c));
	}

	/// <summary>会计科目维护 筛选: the clause built in subject_filter_dialog narrows the grid.</summary>
	[Fact]
	public void Subjects_are_filtered_by_the_filter_dialog()
	{
		string a = SubjectCode(), c = SubjectCode();
		foreach (var code in new[] { a, c })
			fx.Execute("INSERT INTO 基础信息_会计科目 (科目编码, 科目名称, 科目类型, 级次) VALUES (@c, N'应收票据', N'资产', 1)", ("@c", code));
		var j = Open(fx.Login(), "subject");
		// Each press of 添加 makes the filter dialog build its clause text from the chosen field and
		// value.
		var f = OpenDialog(j.Top, "btnFilter", "subject_filter_dialog.aspx").Form();
		f.Select("ddlField", "科目编码");
		f["txtFilterValue"] = a;
		f = f.Toolbar("Toolbar1", "btnAdd").Form();
		// The clause is text such as 科目编码='5124', which the grid applies after 确定.
		Assert.Contains("科目编码='" + a + "'", f["txtFilterClause"]);
		Assert.True(Returned(f.Toolbar("Toolbar1", "btnOK")));
		j.Top = j.Top.Form().Submit();
		j.Main = j.Main.Form().Submit();
		Assert.True(RowIndex(j.Main, "科目编码", a) >= 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, "科目编码", c) < 0, j.Main.Text);
	}

	/// <summary>The filter dialog of a job: each condition (并且/或者, field, operator, value) added with 添加,
	/// then 确定; the toolbar and the grid are submitted as the dialog's return makes the browser do.</summary>
	static void Filter(Job j, string dialog, params (string logic, string field, string op, string value)[] conditions)
	{
		var f = OpenDialog(j.Top, "btnFilter", dialog).Form();
		foreach (var c in conditions)
		{
			// The first condition has no 并且/或者, so logic is null and the drop-down is left as it
			// is.
			if (c.logic != null)
				f.Select("ddlLogic", c.logic);
			f.Select("ddlField", c.field);
			f.Select("ddlOperator", c.op);
			f["txtFilterValue"] = c.value;
			// Each 添加 posts back and returns a new page, so the next condition is entered on that
			// page's form.
			f = f.Toolbar("Toolbar1", "btnAdd").Form();
		}
		var ok = f.Toolbar("Toolbar1", "btnOK");
		Assert.True(Returned(ok), string.Join("\n", ok.Alerts) + string.Join("\n", ok.Scripts));
		j.Top = j.Top.Form().Submit();
		j.Main = j.Main.Form().Submit();
	}

	/// <summary>会计科目维护 筛选 with two conditions joined by 或者: the grid stays on the current tab's
	/// subject type, so a 负债 subject that meets the second condition is not shown on the 资产 tab.</summary>
	[Fact]
	public void A_subject_filter_joined_by_or_keeps_to_the_current_subject_type()
	{
		// Two 资产 subjects and one 负债 subject: only the first 资产 one matches the first condition,
		// and the 负债 one matches the second.
		string asset = SubjectCode(), other = SubjectCode(), debt = SubjectCode();
		fx.Execute("INSERT INTO 基础信息_会计科目 (科目编码, 科目名称, 科目类型, 级次) VALUES (@c, N'其他应收款', N'资产', 1)", ("@c", asset));
		fx.Execute("INSERT INTO 基础信息_会计科目 (科目编码, 科目名称, 科目类型, 级次) VALUES (@c, N'预付账款', N'资产', 1)", ("@c", other));
		fx.Execute("INSERT INTO 基础信息_会计科目 (科目编码, 科目名称, 科目类型, 级次) VALUES (@c, N'应付账款', N'负债', 1)", ("@c", debt));
		var j = Open(fx.Login(), "subject");
		Filter(j, "subject_filter_dialog.aspx", (null, "科目编码", "=", asset), ("或者", "科目编码", "=", debt));
		Assert.True(RowIndex(j.Main, "科目编码", asset) >= 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, "科目编码", other) < 0, j.Main.Text);
		// The 负债 subject matches the 或者 condition but still does not appear on the 资产 tab.
		Assert.True(RowIndex(j.Main, "科目编码", debt) < 0, j.Main.Text);
	}

	/// <summary>付款条件维护 筛选: a text condition with 包含 and a number; 确定 with no condition is refused.</summary>
	[Fact]
	public void Payment_terms_are_filtered_by_name_and_credit_days()
	{
		// Three terms: a matches both conditions, c matches only the name, and d matches only the
		// credit days.
		string token = Unique("月结"), a = Unique("PF"), c = Unique("PF"), d = Unique("PF");
		foreach (var (id, name, days) in new[] { (a, token + "甲", 30), (c, token + "乙", 60), (d, "货到付款", 30) })
			fx.Execute("INSERT INTO 基础信息_付款条件 (付款条件编号, 付款条件名称, 信用天数) VALUES (@i, @n, @d)", ("@i", id), ("@n", name), ("@d", days));
		var j = Open(fx.Login(), "payment");
		// 确定 is pressed before any condition has been added.
		var r = OpenDialog(j.Top, "btnFilter", "payment_filter_dialog.aspx").Form().Toolbar("Toolbar1", "btnOK");
		Assert.False(Returned(r));
		// There must be exactly one alert, and it must start with message 1515; further text after
		// it is allowed.
		Assert.StartsWith(Info(1515), Assert.Single(r.Alerts));
		Filter(j, "payment_filter_dialog.aspx", (null, "付款条件名称", "包含", token), ("并且", "信用天数", "=", "30"));
		Assert.True(RowIndex(j.Main, "付款条件编号", a) >= 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, "付款条件编号", c) < 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, "付款条件编号", d) < 0, j.Main.Text);
	}

	/// <summary>货币种类维护 筛选: 货币名称 包含 a text, and 是否使用 = True (the dialog writes it as 1).</summary>
	[Fact]
	public void Currencies_are_filtered_by_name_and_use()
	{
		// a and c share the token, but only a is in use; d is in use but lacks the token.
		string token = Unique("元"), a = token + "甲", c = token + "乙", d = Unique("镑");
		foreach (var (name, used) in new[] { (a, 1), (c, 0), (d, 1) })
			fx.Execute("INSERT INTO 基础信息_货币种类 (货币名称, 货币符号, 是否使用, 汇率位数) VALUES (@n, N'X', @u, 2)", ("@n", name), ("@u", used));
		var j = Open(fx.Login(), "moneyclass");
		Filter(j, "moneyclass_filter_dialog.aspx", (null, "货币名称", "包含", token), ("并且", "是否使用", "=", "True"));
		Assert.True(RowIndex(j.Main, "货币名称", a) >= 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, "货币名称", c) < 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, "货币名称", d) < 0, j.Main.Text);
	}

	/// <summary>常用摘要维护 筛选: 摘要正文 包含 a text, and 相关科目 = a subject name.</summary>
	[Fact]
	public void Summaries_are_filtered_by_text_and_related_subject()
	{
		// a matches both the text and the subject, c only the text, and d only the subject.
		string token = Unique("货款"), a = Unique("ZF"), c = Unique("ZF"), d = Unique("ZF");
		foreach (var (id, text, subject) in new[] { (a, "支付" + token, "库存现金"), (c, "收到" + token, "银行存款"), (d, "提取备用金", "库存现金") })
			fx.Execute("INSERT INTO 基础信息_常用摘要 (摘要编号, 摘要正文, 相关科目) VALUES (@i, @t, @s)", ("@i", id), ("@t", text), ("@s", subject));
		var j = Open(fx.Login(), "summary");
		Filter(j, "summary_filter_dialog.aspx", (null, "摘要正文", "包含", token), ("并且", "相关科目", "=", "库存现金"));
		Assert.True(RowIndex(j.Main, "摘要编号", a) >= 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, "摘要编号", c) < 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, "摘要编号", d) < 0, j.Main.Text);
	}

	/// <summary>凭证类别维护 筛选: 凭证类别名称 包含 a text, and 凭证类别排序号 = a number.</summary>
	[Fact]
	public void Voucher_types_are_filtered_by_name_and_order()
	{
		// a matches both the name and order 1, c only the name, and d only the order.
		string token = Unique("凭证"), a = Unique("收"), c = Unique("付"), d = Unique("转");
		foreach (var (word, name, order) in new[] { (a, "收款" + token, 1), (c, "付款" + token, 2), (d, "转账", 1) })
			fx.Execute("INSERT INTO 基础信息_凭证类别主表 (凭证类别字, 凭证类别名称, 凭证类别排序号, 限制方式) VALUES (@w, @n, @o, N'无限制')", ("@w", word), ("@n", name), ("@o", order));
		var j = Open(fx.Login(), "credence");
		Filter(j, "credence_filter_dialog.aspx", (null, "凭证类别名称", "包含", token), ("并且", "凭证类别排序号", "=", "1"));
		Assert.True(RowIndex(j.Main, "凭证类别字", a) >= 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, "凭证类别字", c) < 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, "凭证类别字", d) < 0, j.Main.Text);
	}

	/// <summary>货币汇率维护 增加 after a row was chosen in 货币种类维护 in the same login.</summary>
	[Fact]
	public void An_exchange_rate_is_added_after_a_currency_was_chosen()
	{
		// The currency is written directly to the database so the moneyclass grid has a row to
		// select.
		string name = Unique("英镑");
		fx.Execute("INSERT INTO 基础信息_货币种类 (货币名称, 货币符号, 汇率位数, 最大误差) VALUES (@n, N'£', 4, 0.01)", ("@n", name));
		var b = fx.Login();
		// The selection is made in the moneyclass job of the same Browser, so it shares that login
		// with the exchange rate job opened next.
		SelectRow(Open(b, "moneyclass"), "货币名称", name);
		var j = Open(b, "exchangerate");
		// The add dialog must open with an empty 货币名称 despite that selection.
		Add(j, "exchangerate_add_dialog.aspx", f => { Assert.Equal("", f["txtName"]); f["txtName"] = name; f["txtSquen"] = "3"; f["txtType"] = "1"; f["txtDate"] = "2031-3-1"; f["txtValue"] = "8.6"; });
		Assert.Equal(8.6, fx.Scalar<double>("SELECT 汇率值 FROM 基础信息_货币汇率 WHERE 货币名称 = @k", ("@k", name)));
	}

	/// <summary>货币种类维护 修改: the dialog shows the stored 折算方式, so a save that leaves it alone keeps it.</summary>
	[Fact]
	public void Editing_a_currency_keeps_its_conversion_method()
	{
		string name = Unique("港币");
		// 折算方式 is stored as 'False', so the edit has to keep that value rather than fall back to a
		// default.
		fx.Execute("INSERT INTO 基础信息_货币种类 (货币名称, 货币符号, 折算方式, 汇率位数, 最大误差) VALUES (@n, N'HK$', N'False', 4, 0.01)", ("@n", name));
		var j = Open(fx.Login(), "moneyclass");
		// Only 汇率位数 is changed; 折算方式 is saved as the dialog shows it.
		Edit(j, "货币名称", name, "moneyclass_edit_dialog.aspx", f => f["txtMoneyBit"] = "5");
		Assert.Equal("5", Value("基础信息_货币种类", "汇率位数", "货币名称", name));
		Assert.Equal("False", Value("基础信息_货币种类", "折算方式", "货币名称", name));
	}

	[Fact]
	public void Help_without_a_help_page_says_so_instead_of_failing()
	{
		var j = Open(fx.Login(), "payment");
		var r = j.Top.Form().Toolbar("Toolbar1", "btnHelp");
		Assert.Equal(200, r.Status);
		// The page answers normally and shows message 1400 as an alert.
		Assert.Contains(Info(1400), r.Alerts);
	}

	/// <summary>A first-level subject code (4 digits: rule 124 "4222"), a new one each call.</summary>
	static int lastCode = 5000 + Environment.TickCount % 4000;
	/// <summary>
	/// Each call returns the number after lastCode, and Interlocked.Increment stops overlapping
	/// calls from getting the same code. If lastCode starts at 6123, the first call returns "6124"
	/// and the next "6125". TickCount % 4000 runs from -3999 to 3999, so the start lies between
	/// 1001 and 8999.
	/// </summary>
	static string SubjectCode() => Interlocked.Increment(ref lastCode).ToString();

	/// <summary>
	/// The day count from 1 January 2000 that Calendar1's postback takes as its argument; 15 March
	/// 2031 gives 11396.
	/// </summary>
	static string DayOf(DateTime d) => ((d - new DateTime(2000, 1, 1)).Days).ToString();

	/// <summary>
	/// Alert texts are read from 基础信息_信息提示 by number, so the tests compare against the text the
	/// application itself shows.
	/// </summary>
	string Info(int n) => fx.Scalar<string>("SELECT 提示内容 FROM 基础信息_信息提示 WHERE 提示编号 = @n", ("@n", n));
}
