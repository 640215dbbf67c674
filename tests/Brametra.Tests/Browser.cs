using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using AngleSharp.Dom;
using AngleSharp.Html.Dom;
using AngleSharp.Html.Parser;

namespace Brametra.Tests;

/// <summary>
/// Drives the program over HTTP as a browser would: keeps cookies, follows redirects, reads forms and
/// posts them back with their view state.
/// </summary>
public class Browser
{
	/// <summary>The program tells IE 6 and later from older browsers by the User-Agent (Login.aspx); this is Chromium's.</summary>
	public const string UserAgent = "Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0.0.0 Safari/537.36";

	readonly HttpClient http;
	public Uri BaseUrl { get; }
	public CookieContainer Cookies { get; } = new CookieContainer();
	public bool FollowRedirects { get; set; } = true;

	public Browser(Uri baseUrl) : this(baseUrl, UserAgent)
	{
	}

	/// <summary>A browser that sends another User-Agent (e.g. an old IE).</summary>
	public Browser(Uri baseUrl, string userAgent)
	{
		BaseUrl = baseUrl;
		http = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false, UseCookies = true })
		{
			Timeout = TimeSpan.FromMinutes(5),
		};
		http.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", userAgent);
		http.DefaultRequestHeaders.AcceptLanguage.ParseAdd("zh-CN");
	}

	public Uri Resolve(string url) => new Uri(BaseUrl, url);

	public Page Get(string url) => Send(HttpMethod.Get, Resolve(url), null);
	public Page Get(Uri url) => Send(HttpMethod.Get, url, null);

	public Page Post(string url, IEnumerable<KeyValuePair<string, string>> fields) => Post(Resolve(url), fields);

	public Page Post(Uri url, IEnumerable<KeyValuePair<string, string>> fields)
	{
		var body = string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? "")));
		return Send(HttpMethod.Post, url, body);
	}

	Page Send(HttpMethod method, Uri url, string body)
	{
		for (int hop = 0; ; hop++)
		{
			using var req = new HttpRequestMessage(method, url);
			if (body != null)
			{
				req.Content = new StringContent(body, Encoding.ASCII);
				// a browser sends no charset; with one, Mono decodes the percent-escaped UTF-8 as that charset
				req.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
			}
			using var resp = http.Send(req);
			int status = (int)resp.StatusCode;
			if (FollowRedirects && status is 301 or 302 or 303 or 307 && resp.Headers.Location != null && hop < 20)
			{
				url = new Uri(url, resp.Headers.Location);
				if (status != 307)
				{
					method = HttpMethod.Get;
					body = null;
				}
				continue;
			}
			var bytes = resp.Content.ReadAsByteArrayAsync().Result;
			var charset = resp.Content.Headers.ContentType?.CharSet;
			Encoding enc;
			try { enc = string.IsNullOrEmpty(charset) ? Encoding.UTF8 : Encoding.GetEncoding(charset); }
			catch (ArgumentException) { enc = Encoding.UTF8; }
			return new Page(this, url, status, enc.GetString(bytes), resp.Headers.Location);
		}
	}

	/// <summary>Opens Login.aspx, fills in account and password and presses the login button.</summary>
	public Page Login(string account, string password)
	{
		var page = Get("Login.aspx");
		var form = page.Form();
		form["txtUserID"] = account;
		form["txtPassword"] = password;
		return form.Click("btnLogin");
	}
}

/// <summary>A page the program answered with.</summary>
public class Page
{
	static readonly HtmlParser Parser = new HtmlParser();

	public Browser Browser { get; }
	public Uri Url { get; }
	public int Status { get; }
	public string Html { get; }
	/// <summary>The Location header when redirects were not followed.</summary>
	public Uri Location { get; }
	public IDocument Document { get; }

	public Page(Browser browser, Uri url, int status, string html, Uri location)
	{
		Browser = browser;
		Url = url;
		Status = status;
		Html = html;
		Location = location;
		Document = Parser.ParseDocument(html);
	}

	/// <summary>Visible text: tags stripped, entities decoded, white space collapsed.</summary>
	public string Text
	{
		get
		{
			var body = Document.Body ?? (IElement)Document.DocumentElement;
			var clone = (IElement)body.Clone(true);
			foreach (var s in clone.QuerySelectorAll("script,style").ToList())
				s.Remove();
			return Regex.Replace(clone.TextContent ?? "", @"\s+", " ").Trim();
		}
	}

	public IReadOnlyList<Form> Forms => Document.Forms.Select(f => new Form(this, f)).ToList();

	/// <summary>The first form of the page.</summary>
	public Form Form()
	{
		var f = Document.Forms.FirstOrDefault();
		if (f == null)
			throw new InvalidOperationException("no form on " + Url + " (HTTP " + Status + ")\n" + Shorten(Text));
		return new Form(this, f);
	}

	/// <summary>The form with this id or name.</summary>
	public Form Form(string idOrName)
	{
		var f = Document.Forms.FirstOrDefault(x => x.Id == idOrName || x.Name == idOrName);
		if (f == null)
			throw new InvalidOperationException("no form " + idOrName + " on " + Url);
		return new Form(this, f);
	}

	/// <summary>The frames and iframes: name (or id) and src.</summary>
	public IReadOnlyList<(string Name, string Src)> Frames =>
		Document.QuerySelectorAll("frame,iframe")
			.Select(e => (e.GetAttribute("name") ?? e.Id ?? "", e.GetAttribute("src") ?? ""))
			.ToList();

	/// <summary>Loads the frame with this name (its src resolved against this page).</summary>
	public Page Frame(string name)
	{
		var frame = Frames.FirstOrDefault(f => f.Name == name);
		if (frame.Name == null)
			throw new InvalidOperationException("no frame " + name + " on " + Url + "; frames: " + string.Join(", ", Frames.Select(f => f.Name)));
		return Get(WebUtility.HtmlDecode(frame.Src));
	}

	/// <summary>GET a URL relative to this page.</summary>
	public Page Get(string url) => Browser.Get(new Uri(Url, url));

	public IReadOnlyList<string> Scripts =>
		Document.QuerySelectorAll("script").Where(s => !s.HasAttribute("src")).Select(s => s.TextContent).ToList();

	public bool HasScript(string fragment) => Scripts.Any(s => s.Contains(fragment));

	static readonly Regex AlertCall = new Regex(@"\balert\s*\(\s*(?<q>['""])(?<s>(?:\\.|(?!\k<q>).)*)\k<q>", RegexOptions.Singleline);

	/// <summary>The strings the page's inline scripts pass to alert().</summary>
	public IReadOnlyList<string> Alerts =>
		Scripts.SelectMany(s => AlertCall.Matches(s).Select(m => JsUnescape(m.Groups["s"].Value))).ToList();

	public IReadOnlyList<(string Href, string Text)> Links =>
		Document.QuerySelectorAll("a[href]").Select(a => (a.GetAttribute("href"), a.TextContent.Trim())).ToList();

	/// <summary>GET the first link whose text contains linkText.</summary>
	public Page Follow(string linkText)
	{
		var link = Links.FirstOrDefault(l => l.Text.Contains(linkText));
		if (link.Href == null)
			throw new InvalidOperationException("no link " + linkText + " on " + Url);
		return Get(WebUtility.HtmlDecode(link.Href));
	}

	public string ById(string id) => Document.GetElementById(id)?.OuterHtml;

	public string TextById(string id) => Document.GetElementById(id)?.TextContent.Trim();

	/// <summary>Rows of cell texts of the table with this id.</summary>
	public IReadOnlyList<string[]> Table(string id)
	{
		var table = Document.GetElementById(id) as IHtmlTableElement;
		if (table == null)
			return null;
		return table.Rows.Select(r => r.Cells.Select(c => Regex.Replace(c.TextContent, @"\s+", " ").Trim()).ToArray()).ToList();
	}

	static string Shorten(string s) => s.Length > 2000 ? s.Substring(0, 2000) + "..." : s;

	public override string ToString() => Url + " (HTTP " + Status + ")";

	internal static string JsUnescape(string s)
	{
		var sb = new StringBuilder();
		for (int i = 0; i < s.Length; i++)
		{
			char c = s[i];
			if (c != '\\' || i + 1 >= s.Length)
			{
				sb.Append(c);
				continue;
			}
			char n = s[++i];
			switch (n)
			{
				case 'n': sb.Append('\n'); break;
				case 'r': sb.Append('\r'); break;
				case 't': sb.Append('\t'); break;
				case 'u' when i + 4 < s.Length:
					sb.Append((char)Convert.ToInt32(s.Substring(i + 1, 4), 16));
					i += 4;
					break;
				case 'x' when i + 2 < s.Length:
					sb.Append((char)Convert.ToInt32(s.Substring(i + 1, 2), 16));
					i += 2;
					break;
				default: sb.Append(n); break;
			}
		}
		return sb.ToString();
	}
}

/// <summary>A form of a page with the values a user would post back.</summary>
public class Form
{
	readonly Page page;
	readonly IHtmlFormElement element;
	/// <summary>Field values in document order; a multi-select or repeated name holds several entries.</summary>
	readonly List<KeyValuePair<string, string>> fields = new();
	readonly HashSet<string> buttons = new();
	readonly Dictionary<string, string> buttonValues = new();
	readonly HashSet<string> imageButtons = new();
	readonly Dictionary<string, List<(string Value, string Text, bool Selected)>> options = new();
	readonly Dictionary<string, List<(string Value, bool Checked)>> checkables = new();

	public string Id => element.Id;
	public string Name => element.Name;
	public string Method => string.IsNullOrEmpty(element.Method) ? "get" : element.Method;
	public string Action => element.GetAttribute("action") ?? "";
	public Uri ActionUrl => string.IsNullOrEmpty(Action) ? page.Url : new Uri(page.Url, WebUtility.HtmlDecode(Action));
	public Page Page => page;

	internal Form(Page page, IHtmlFormElement element)
	{
		this.page = page;
		this.element = element;
		foreach (var e in element.Elements)
		{
			var name = e.GetAttribute("name");
			if (string.IsNullOrEmpty(name) || e.HasAttribute("disabled"))
				continue;
			switch (e)
			{
				case IHtmlInputElement input:
					var type = (input.GetAttribute("type") ?? "text").ToLowerInvariant();
					if (type is "submit" or "button" or "reset")
					{
						buttons.Add(name);
						buttonValues[name] = input.GetAttribute("value") ?? "";
					}
					else if (type == "image")
						imageButtons.Add(name);
					else if (type is "checkbox" or "radio")
					{
						if (!checkables.TryGetValue(name, out var list))
							checkables[name] = list = new();
						list.Add((input.GetAttribute("value") ?? "on", input.HasAttribute("checked")));
						if (input.HasAttribute("checked"))
							fields.Add(new(name, input.GetAttribute("value") ?? "on"));
					}
					else if (type != "file")
						fields.Add(new(name, input.GetAttribute("value") ?? ""));
					break;
				case IHtmlSelectElement select:
					var opts = select.Options.Select(o => (o.GetAttribute("value") ?? o.Text, o.Text.Trim(), o.HasAttribute("selected"))).ToList();
					options[name] = opts;
					var chosen = opts.Where(o => o.Item3).Select(o => o.Item1).ToList();
					if (chosen.Count == 0 && !select.HasAttribute("multiple") && !(select.HasAttribute("size") && int.TryParse(select.GetAttribute("size"), out var size) && size > 1) && opts.Count > 0)
						chosen.Add(opts[0].Item1);
					if (!select.HasAttribute("multiple") && chosen.Count > 1)
						chosen = chosen.Take(1).ToList();
					foreach (var v in chosen)
						fields.Add(new(name, v));
					break;
				case IHtmlTextAreaElement area:
					fields.Add(new(name, area.TextContent));
					break;
				case IHtmlButtonElement button:
					buttons.Add(name);
					buttonValues[name] = button.GetAttribute("value") ?? "";
					break;
			}
		}
	}

	public bool Has(string name) => fields.Any(f => f.Key == name) || buttons.Contains(name) || imageButtons.Contains(name) || options.ContainsKey(name) || checkables.ContainsKey(name);

	/// <summary>The value of a field; setting a field that is not on the page adds it (as script would).</summary>
	public string this[string name]
	{
		get => fields.FirstOrDefault(f => f.Key == name).Value;
		set
		{
			int i = fields.FindIndex(f => f.Key == name);
			fields.RemoveAll(f => f.Key == name);
			if (i < 0 || i > fields.Count)
				fields.Add(new(name, value));
			else
				fields.Insert(i, new(name, value));
		}
	}

	/// <summary>The options of a select (DropDownList, ListBox).</summary>
	public IReadOnlyList<(string Value, string Text, bool Selected)> Options(string selectName)
	{
		if (!options.TryGetValue(selectName, out var opts))
			throw new InvalidOperationException("no select " + selectName + " in form " + Id + " of " + page.Url);
		var chosen = fields.Where(f => f.Key == selectName).Select(f => f.Value).ToHashSet();
		return opts.Select(o => (o.Value, o.Text, chosen.Contains(o.Value))).ToList();
	}

	string OptionValue(string selectName, string textOrValue)
	{
		var opts = Options(selectName);
		var hit = opts.FirstOrDefault(o => o.Text == textOrValue);
		if (hit.Value == null)
			hit = opts.FirstOrDefault(o => o.Value == textOrValue);
		if (hit.Value == null)
			hit = opts.FirstOrDefault(o => o.Text.Trim() == textOrValue.Trim() || o.Value.Trim() == textOrValue.Trim());
		if (hit.Value == null)
			throw new InvalidOperationException("select " + selectName + " has no option " + textOrValue + "; options: " + string.Join(", ", opts.Select(o => o.Text)));
		return hit.Value;
	}

	/// <summary>Chooses one option of a select by its text (or value).</summary>
	public void Select(string selectName, string textOrValue) => this[selectName] = OptionValue(selectName, textOrValue);

	/// <summary>Chooses these options of a multi-select ListBox (and no other).</summary>
	public void SelectMany(string listBoxName, params string[] textsOrValues)
	{
		var values = textsOrValues.Select(t => OptionValue(listBoxName, t)).ToList();
		int i = fields.FindIndex(f => f.Key == listBoxName);
		fields.RemoveAll(f => f.Key == listBoxName);
		if (i < 0 || i > fields.Count)
			i = fields.Count;
		fields.InsertRange(i, values.Select(v => new KeyValuePair<string, string>(listBoxName, v)));
	}

	/// <summary>Ticks or clears a checkbox; for radio buttons give the value to choose.</summary>
	public void Check(string name, bool on = true, string value = null)
	{
		if (!checkables.TryGetValue(name, out var list))
			throw new InvalidOperationException("no checkbox or radio " + name + " in form " + Id);
		value ??= list[0].Value;
		fields.RemoveAll(f => f.Key == name && (f.Value == value || list.Count > 1));
		if (on)
			fields.Add(new(name, value));
	}

	static KeyValuePair<string, string> KV(string key, string value) => new(key, value);

	IEnumerable<KeyValuePair<string, string>> With(params KeyValuePair<string, string>[] extra)
	{
		var keys = extra.Select(e => e.Key).ToHashSet();
		return fields.Where(f => !keys.Contains(f.Key)).Concat(extra);
	}

	Page Send(IEnumerable<KeyValuePair<string, string>> values)
	{
		if (Method.Equals("get", StringComparison.OrdinalIgnoreCase))
		{
			var q = string.Join("&", values.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? "")));
			var b = new UriBuilder(ActionUrl) { Query = q };
			return page.Browser.Get(b.Uri);
		}
		return page.Browser.Post(ActionUrl, values);
	}

	/// <summary>Submits the form as script's form.submit() would (no button).</summary>
	public Page Submit() => Send(fields);

	/// <summary>Presses a submit or image button.</summary>
	public Page Click(string buttonName)
	{
		if (imageButtons.Contains(buttonName))
			return Send(With(KV(buttonName + ".x", "1"), KV(buttonName + ".y", "1")));
		if (!buttons.Contains(buttonName))
			throw new InvalidOperationException("no button " + buttonName + " in form " + Id + " of " + page.Url + "; buttons: " + string.Join(", ", buttons.Concat(imageButtons)));
		return Send(With(KV(buttonName, buttonValues[buttonName])));
	}

	/// <summary>A postback as __doPostBack(eventTarget, eventArgument) does it.</summary>
	public Page PostBack(string eventTarget, string eventArgument = "") =>
		Send(With(KV("__EVENTTARGET", eventTarget), KV("__EVENTARGUMENT", eventArgument)));

	static readonly Regex ToolbarClick = new Regex(@"_iewc\.tb\(\s*'(?<id>[^']*)'\s*,\s*'(?<item>[^']*)'\s*,\s*\d+\s*,\s*'(?<arg>(?:\\.|[^'])*)'\s*\)");

	/// <summary>
	/// Clicks a ToolbarButton of an IE WebControls Toolbar as its rendered onclick does: the toolbar posts
	/// back (__EVENTTARGET = the toolbar's unique id, __EVENTARGUMENT = the button's argument).
	/// </summary>
	public Page Toolbar(string toolbarId, string buttonId)
	{
		foreach (Match m in ToolbarClick.Matches(page.Html))
		{
			var id = m.Groups["id"].Value;
			if ((id == toolbarId || id.EndsWith("_" + toolbarId)) && m.Groups["item"].Value == buttonId)
			{
				var uid = page.Document.GetElementById(id)?.GetAttribute("uid") ?? id;
				return PostBack(uid, Page.JsUnescape(m.Groups["arg"].Value));
			}
		}
		throw new InvalidOperationException("no toolbar button " + toolbarId + "/" + buttonId + " on " + page.Url);
	}

	/// <summary>The values that would be posted now.</summary>
	public IReadOnlyList<KeyValuePair<string, string>> Fields => fields;
}
