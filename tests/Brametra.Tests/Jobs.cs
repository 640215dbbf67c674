using System.Net.Http;
using Xunit;

namespace Brametra.Tests;

/// <summary>An entry page (frameset) with its toolbar frame and content frame loaded.</summary>
public class Job
{
	public Page Entry, Top, Main;
}

/// <summary>
/// The browser's part of a job, shared by the module tests: open an entry page from the menu, click a
/// toolbar button that opens a dialog (JSUtil.OpenDialog), save the dialog's frame (returnValue
/// "SubmitForm"), pick a grid row, confirm a delete.
/// </summary>
public static class Jobs
{
	/// <summary>The page of a menu group (Left.aspx: e.g. 基础信息 / 用户管理 opens MainFrame.aspx in "main").</summary>
	public static Page Menu(Browser b, string group)
	{
		var left = b.Get("Default.aspx").Frame("contents");
		var link = left.Links.First(l => l.Text == group);
		var main = left.Get(System.Net.WebUtility.HtmlDecode(link.Href));
		Assert.Equal(200, main.Status);
		return main;
	}

	/// <summary>An entry page opened from its menu icon: the icon's navigateUrl (MenuImageButton opens it in a window).</summary>
	public static Page OpenEntry(Browser b, string group, string entry)
	{
		var menu = Menu(b, group);
		var url = System.Text.RegularExpressions.Regex.Match(menu.Html, "navigateUrl=\"(" + entry.Replace(".", "\\.") + "\\?MenuName=[^\"]*)\"");
		Assert.True(url.Success, entry + " is not on the menu:\n" + menu.Text);
		var page = menu.Get(System.Net.WebUtility.HtmlDecode(url.Groups[1].Value));
		Assert.Equal(200, page.Status);
		return page;
	}

	/// <summary>An entry page from the menu with its toolbar frame and content frame loaded.</summary>
	public static Job Open(Browser b, string group, string entry)
	{
		var j = new Job { Entry = OpenEntry(b, group, entry) };
		j.Main = j.Entry.Frame("frame_main");
		j.Top = j.Entry.Frame("frame_top");
		Assert.Equal(200, j.Main.Status);
		Assert.Equal(200, j.Top.Status);
		return j;
	}

	/// <summary>A toolbar click that opens a dialog: the dialog page named in the script, and its frame.</summary>
	public static Page OpenDialog(Page opener, string buttonId, string dialog, string toolbarId = "Toolbar1")
	{
		var r = opener.Form().Toolbar(toolbarId, buttonId);
		Assert.True(r.HasScript(dialog), buttonId + " did not open " + dialog + ":\n" + string.Join("\n", r.Scripts));
		var d = r.Get(dialog);
		Assert.Equal(200, d.Status);
		var f = d.Frame("frame_dialog");
		Assert.Equal(200, f.Status);
		return f;
	}

	/// <summary>The dialog's save: it must close with returnValue "SubmitForm" and no alert.</summary>
	public static Page SaveDialog(Page frame, string buttonId = "btnSave", Action<Form> fill = null)
	{
		var f = frame.Form();
		fill?.Invoke(f);
		var r = f.Toolbar("Toolbar1", buttonId);
		Assert.True(r.Alerts.Count == 0, "alert: " + string.Join(" | ", r.Alerts));
		Assert.True(Returned(r), "dialog did not return SubmitForm:\n" + string.Join("\n", r.Scripts));
		return r;
	}

	/// <summary>The dialog closed with returnValue "SubmitForm" (JSUtil.ExecuteBlock + CloseWindow).</summary>
	public static bool Returned(Page r) => r.HasScript("window.returnValue=\"SubmitForm\"");

	/// <summary>筛选 through the shared dialog (CommonUtility/xuUtility/filter.htm) after the toolbar's 筛选 has set its
	/// fields: each (logic, field, operator, value) added, then 确定.</summary>
	public static void FilterBy(Browser b, params (string Logic, string Field, string Op, string Value)[] conds) =>
		FilterIn(b.Get("CommonUtility/xuUtility/filter.htm").Frame("frame_dialog"), conds);

	/// <summary>筛选 in a filter dialog's page: each (logic, field, operator, value) added, then 确定.</summary>
	public static void FilterIn(Page dialog, params (string Logic, string Field, string Op, string Value)[] conds)
	{
		var f = dialog.Form();
		foreach (var c in conds)
		{
			if (c.Logic != null) f.Select("ddlLogic", c.Logic);
			f.Select("ddlField", c.Field);
			f.Select("ddlOperator", c.Op);
			f["txtFilterValue"] = c.Value;
			f = f.Toolbar("Toolbar1", "btnAdd").Form();
		}
		Assert.True(Returned(f.Toolbar("Toolbar1", "btnOK")));
	}

	/// <summary>A click on a grid row (DataGridPro posts the clicked row's index), then the top frame
	/// that the grid submits.</summary>
	public static void SelectRow(Job j, string header, string key)
	{
		int index = RowIndex(j.Main, header, key);
		Assert.True(index >= 0, "no row " + key + " under " + header + " in\n" + j.Main.Text);
		var f = j.Main.Form();
		f["DataGridPro1_iMouseClickedRowIndex"] = index.ToString();
		f["DataGridPro1_bCtrl"] = "false";
		f["DataGridPro1_bShift"] = "false";
		j.Main = f.Submit();
		Assert.Equal(200, j.Main.Status);
		j.Top = j.Top.Form().Submit();
	}

	/// <summary>Index among the grid's data rows of the row whose column <paramref name="header"/> is <paramref name="key"/>.</summary>
	public static int RowIndex(Page grid, string header, string key)
	{
		foreach (var table in grid.Document.QuerySelectorAll("table").OfType<AngleSharp.Html.Dom.IHtmlTableElement>())
		{
			var rows = table.Rows.Select(r => r.Cells.Select(c => c.TextContent.Trim()).ToArray()).ToList();
			int h = rows.FindIndex(r => r.Contains(header));
			if (h < 0)
				continue;
			int col = Array.IndexOf(rows[h], header);
			for (int i = h + 1; i < rows.Count; i++)
				if (col < rows[i].Length && rows[i][col] == key)
					return i - h - 1;
		}
		return -1;
	}

	/// <summary>The top frame's delete: JSUtil.Confirm answered yes posts the top form to ?Event=Delete;
	/// the top page then deletes and submits the grid.</summary>
	public static void ConfirmDelete(Job j, string topPage, string toolbarId = "Toolbar1")
	{
		var r = j.Top.Form().Toolbar(toolbarId, "btnDelete");
		Assert.True(r.HasScript(topPage + ".aspx?Event=Delete"), string.Join("\n", r.Scripts));
		j.Top = r.Browser.Post(new Uri(r.Url, topPage + ".aspx?Event=Delete"), r.Form().Fields);
		Assert.Equal(200, j.Top.Status);
		j.Main = j.Main.Form().Submit();
	}

	/// <summary>A form with file boxes (input type=file) posted as the browser posts it: multipart/form-data,
	/// each named file box sent empty; <paramref name="extra"/> adds or replaces fields (e.g. a toolbar's
	/// __EVENTTARGET/__EVENTARGUMENT from <see cref="ToolbarFields"/>).</summary>
	public static Page PostMultipart(Page page, Form f, Uri url, string[] fileBoxes, params (string Name, string Value)[] extra)
	{
		using var content = new MultipartFormDataContent();
		var skip = new HashSet<string>(fileBoxes.Concat(extra.Select(e => e.Name)));
		foreach (var kv in f.Fields.Where(kv => !skip.Contains(kv.Key)))
			content.Add(new StringContent(kv.Value ?? ""), kv.Key);
		foreach (var e in extra)
			content.Add(new StringContent(e.Value ?? ""), e.Name);
		foreach (var box in fileBoxes)
		{
			var file = new ByteArrayContent(Array.Empty<byte>());
			file.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
			content.Add(file, box, "\"\"");
		}
		using var http = new HttpClient(new HttpClientHandler { CookieContainer = page.Browser.Cookies });
		var resp = http.PostAsync(url, content).Result;
		return new Page(page.Browser, url, (int)resp.StatusCode, resp.Content.ReadAsStringAsync().Result, null);
	}

	/// <summary>The postback fields of a toolbar button click (the toolbar's unique id and the button's argument).</summary>
	public static (string Name, string Value)[] ToolbarFields(Page page, string toolbarId, string buttonId)
	{
		var m = System.Text.RegularExpressions.Regex.Match(page.Html, @"_iewc\.tb\(\s*'(?<id>[^']*" + toolbarId + @")'\s*,\s*'" + buttonId + @"'\s*,\s*\d+\s*,\s*'(?<arg>[^']*)'");
		Assert.True(m.Success, "no toolbar button " + toolbarId + "/" + buttonId + " on " + page.Url);
		var uid = page.Document.GetElementById(m.Groups["id"].Value)?.GetAttribute("uid") ?? m.Groups["id"].Value;
		return new[] { ("__EVENTTARGET", uid), ("__EVENTARGUMENT", m.Groups["arg"].Value) };
	}
}
