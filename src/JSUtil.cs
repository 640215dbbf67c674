/*
 * Builds JavaScript snippets on the server and registers them with an ASP.NET page. Register and
 * RegisterClientScriptBlock first make sure the shared JSU helper sits at the form start, so every
 * snippet can call JSU; snippets are emitted in registration order, and ExecuteStartup defers them
 * with JSU.onload. ClientHelperFilter prepends the same helper when the response begins with a
 * script tag. Form names are quoted here but evaluated on the client by JSU.form.
 */
using System;
using System.Text;
using System.Web.UI;

namespace brametra
{
	/// <summary>
	/// 产生 JavaScript 代码的工具类（静态，第一个参数为输出脚本的页面）。
	/// 脚本在页面的表单结尾处执行（RegisterStartupScript），ExecuteStartup 等在 window 的 onload 之后执行。
	/// 模式对话框：浏览器有 window.showModalDialog 时（IE）用它；没有时（Chromium 等）用 window.open 打开
	/// 对话框，对话框设置 window.returnValue 并关闭时把返回值交回打开它的页面（见 ClientHelper 的 JSU.ret / JSU.close）。
	/// 对话框返回 "SubmitForm"（或 true）时提交指定的表单，返回其他非空字符串时把它作为表单的 action 后提交。
	/// </summary>
	public class JSUtil
	{
		private JSUtil()
		{
		}

		#region 客户端公共脚本
		/// <summary>
		/// 每个页面注册一次的客户端函数（JSU）：
		///   JSU.onload(f)                   在 window 的 onload 之后执行 f
		///   JSU.submit(表单, action)         提交表单（表单为脚本表达式；表单还没有载入时每秒重试，最多 30 次）
		///   JSU.dialog(url,宽,高,表单,action) 打开模式对话框，返回值非空时提交表单（表单为函数时以返回值调用它）
		///   JSU.open(url,宽,高,左,上)         打开新窗口
		///   JSU.close(window)               关闭窗口所在的对话框（顶层窗口），并把 returnValue 交给打开它的页面
		/// 像 IE 的模式对话框那样，本页面打开的对话框关闭（JSU.ret，或发现窗口已关闭）之前，JSU.submit / JSU.close 排队等待（JSU.wait / JSU.next）。
		/// 在 window.open 打开的对话框中，顶层窗口的 close 被接管（每个载入的页面重新接管，框架回发后仍有效），
		/// 关闭时把 returnValue 交给打开它的页面（JSU.shut / JSU.ret）；对话框中框架页面的 window.close() 关闭对话框（同 IE）。
		/// 没有 showModalDialog 的浏览器得到一个打开对话框、返回 null 的 window.showModalDialog（dialogArguments 交给对话框）；
		/// 对话框返回非空值时，调用它的脚本块（在函数中调用时为该函数，以原来的参数）再执行一次，这次 showModalDialog
		/// 同步返回该值（JSU.again）。
		/// 没有 name 的表单以 id 为 name，使 document.表单名 可用；表单有 IE 的 form.document（所在的文档）；
		/// 本窗口及上层框架窗口的文档有 IE 的 document.frames（= window.frames）。
		/// </summary>
		private const string ClientHelper =
			"<script language=javascript>\n" +
			"if(!window.JSU){window.JSU={\n" +
			" pending:[],later:[],\n" +
			" wait:function(f){if(JSU.pending.length){JSU.later.push(f);return true;}return false;},\n" +
			" next:function(){while(JSU.later.length&&!JSU.pending.length)JSU.later.shift()();},\n" +
			" onload:function(f){if(document.readyState==\"complete\"){f();return;}if(window.addEventListener)window.addEventListener(\"load\",f,false);else window.attachEvent(\"onload\",f);},\n" +
			" form:function(e){try{return eval(e);}catch(x){return null;}},\n" +
			" submit:function(e,a,n){if(JSU.wait(function(){JSU.submit(e,a,n);}))return;var f=JSU.form(e);if(f!=null&&f.submit){if(a!=null)f.action=a;f.submit();}else if((n||0)<30)window.setTimeout(function(){JSU.submit(e,a,(n||0)+1);},1000);},\n" +
			" open:function(u,w,h,l,t){return window.open(u,\"_blank\",\"width=\"+w+\",height=\"+h+\",left=\"+Math.max(0,Math.round(l))+\",top=\"+Math.max(0,Math.round(t))+\",directories=no,location=no,menubar=no,status=no,toolbar=no,scrollbars=yes,resizable=yes\");},\n" +
			" modal:function(){return window.showModalDialog&&!window.showModalDialog.jsu;},\n" +
			" dialog:function(u,w,h,e,a){\n" +
			"  var done=typeof e==\"function\"?e:function(r){if(e==null||r==null||r===\"\"||r===false)return;JSU.submit(e,a!=null?a:((r==\"SubmitForm\"||r===true)?null:String(r)));};\n" +
			"  if(JSU.modal()){done(window.showModalDialog(u,window,\"dialogWidth:\"+w+\"px;dialogHeight:\"+h+\"px;help:no;unadorned:yes;resizable:yes;status:no\"));return;}\n" +
			"  var d=JSU.open(u,w,h,(screen.availWidth-w)/2,(screen.availHeight-h)/2);\n" +
			"  if(d){JSU.pending.push({w:d,f:done});var iv=window.setInterval(function(){if(d.closed){window.clearInterval(iv);JSU.ret(d,null);}},500);try{d.focus();}catch(x){}}\n" +
			" },\n" +
			" ret:function(d,r){for(var i=0;i<JSU.pending.length;i++)if(JSU.pending[i].w===d){var f=JSU.pending[i].f;JSU.pending.splice(i,1);window.setTimeout(function(){try{f(r);}finally{JSU.next();}},0);return;}},\n" +
			" close:function(w){if(JSU.wait(function(){JSU.close(w);}))return;var t=w.top;try{if(w.returnValue!==undefined)t.returnValue=w.returnValue;}catch(x){}if(t.JSUclose)JSU.shut(t);else t.close();},\n" +
			" shut:function(t){var r=t.returnValue;for(var i=0;r===undefined&&i<t.frames.length;i++){try{r=t.frames[i].returnValue;}catch(x){}}try{if(t.opener&&t.opener.JSU)t.opener.JSU.ret(t,r===undefined?null:r);}catch(x){}t.JSUclose.call(t);}\n" +
			"};\n" +
			"try{for(var w=window;;w=w.parent){if(!w.document.frames)w.document.frames=w.frames;if(w===w.parent)break;}}catch(x){}\n" +
			"if(window.HTMLFormElement&&!(\"document\" in HTMLFormElement.prototype))Object.defineProperty(HTMLFormElement.prototype,\"document\",{get:function(){return this.ownerDocument;}});\n" +
			"try{var t=window.top;if(t.opener){if(!t.JSUclose)t.JSUclose=t.close;t.close=function(){JSU.shut(t);};if(window!==t)window.close=function(){JSU.close(window);};}}catch(x){}\n" +
			"if(!window.showModalDialog){window.showModalDialog=function(u,a,f){var s=document.currentScript,c=null,ca=null,p=JSU.again,w=/dialogWidth:\\s*(\\d+)/i.exec(f||\"\"),h=/dialogHeight:\\s*(\\d+)/i.exec(f||\"\");if(p&&p.u===u){JSU.again=null;return p.r;}\n" +
			" if(!s)try{c=arguments.callee.caller;ca=c?Array.prototype.slice.call(c.arguments):null;}catch(x){c=null;}\n" +
			" JSU.dialog(u,w?+w[1]:400,h?+h[1]:300,function(r){if((s||c)&&r!=null&&r!==\"\"){JSU.again={u:u,r:r};try{if(s)(0,eval)(s.text);else c.apply(window,ca);}finally{JSU.again=null;}}},null);\n" +
			" var q=JSU.pending[JSU.pending.length-1];if(q&&a!=null)try{q.w.dialogArguments=a;}catch(x){}return null;};window.showModalDialog.jsu=true;}\n" +
			"if(!window.showModelessDialog)window.showModelessDialog=function(u,a,f){var w=/dialogWidth:\\s*(\\d+)/i.exec(f||\"\"),h=/dialogHeight:\\s*(\\d+)/i.exec(f||\"\");w=w?+w[1]:400;h=h?+h[1]:300;var d=JSU.open(u,w,h,(screen.availWidth-w)/2,(screen.availHeight-h)/2);if(d&&a!=null)try{d.dialogArguments=a;}catch(x){}return d;};\n" +
			"}\n" +
			"for(var i=0;i<document.forms.length;i++){var f=document.forms[i];if(!f.name&&f.id)f.name=f.id;}\n" +
			"</script>\n";

		/// <summary>
		/// Produces a double-quoted JavaScript literal from MCUtil.JsString. Messages, URLs, form
		/// names and actions pass through here, whereas Control in Focus and the sizes go in as raw
		/// script.
		/// </summary>
		private static string Quote(string s)
		{
			return "\"" + MCUtil.JsString(s) + "\"";
		}

		/// <summary>
		/// 注册客户端公共脚本（在表单开头输出，每个页面一次）。Global 在每个页面的 PreRender 时调用，
		/// 使不用 JSUtil 的页面也有 document.表单名 和 window.showModalDialog
		/// </summary>
		public static void RegisterClientHelper(object sender, EventArgs e)
		{
			// As a PreRender handler the sender is the page, and Register passes the page itself;
			// any other sender throws InvalidCastException.
			Page page = (Page)sender;
			// The helper is emitted once per page. Its own if(!window.JSU) guard keeps a second
			// copy, such as the filter's, from resetting JSU.pending.
			if (!page.IsClientScriptBlockRegistered("JSUtil"))
			{
				page.RegisterClientScriptBlock("JSUtil", ClientHelper);
			}
		}

		/// <summary>
		/// 页面在输出之前用 Response.Write 写出的脚本（如 window.showModalDialog）比表单开头的公共脚本先执行。
		/// Global 给每个页面的输出装上这个过滤器：输出以 &lt;script 开头时，先输出公共脚本。
		/// </summary>
		public class ClientHelperFilter : System.IO.Stream
		{
			private System.IO.Stream sink;
			/// <summary>
			/// Used both to read the first bytes and to encode the helper, so the injected text
			/// matches the response.
			/// </summary>
			private Encoding encoding;
			/// <summary>
			/// Set by the first non-empty write, so only the start of the response is inspected.
			/// </summary>
			private bool started;

			public ClientHelperFilter(System.IO.Stream sink, Encoding encoding)
			{
				this.sink = sink;
				this.encoding = encoding;
			}

			public override void Write(byte[] buffer, int offset, int count)
			{
				if (!started && count > 0)
				{
					started = true;
					// At most 64 bytes are decoded. TrimStart and ToLower let a leading line break
					// followed by <SCRIPT still match.
					string head = encoding.GetString(buffer, offset, Math.Min(count, 64)).TrimStart();
					if (head.ToLower().StartsWith("<script"))
					{
						// The helper goes out ahead of this first chunk, so scripts written before
						// the page already see window.JSU and the showModalDialog replacement.
						byte[] helper = encoding.GetBytes(ClientHelper);
						sink.Write(helper, 0, helper.Length);
					}
				}
				// The original bytes are always forwarded unchanged.
				sink.Write(buffer, offset, count);
			}

			public override void Flush() { sink.Flush(); }
			public override void Close() { sink.Close(); }
			/// <summary>
			/// Write-only: reading, seeking, length and position throw NotSupportedException.
			/// </summary>
			public override bool CanRead { get { return false; } }
			public override bool CanSeek { get { return false; } }
			public override bool CanWrite { get { return true; } }
			public override long Length { get { throw new NotSupportedException(); } }
			public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
			public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
			public override long Seek(long offset, System.IO.SeekOrigin origin) { throw new NotSupportedException(); }
			public override void SetLength(long value) { throw new NotSupportedException(); }
		}

		/// <summary>
		/// 以不重复的键注册脚本，按注册的先后在表单结尾处输出
		/// </summary>
		private static void Register(Page page, string script)
		{
			RegisterClientHelper(page, EventArgs.Empty);
			// The time text is the same for calls made close together, so the counter tells them
			// apart: three calls in one request get suffixes 0, 1 and 2.
			string sKey = "JSUtil" + System.DateTime.Now.ToString();
			int x = 0;
			// If all 10000 suffixes were taken, x ends at 10000 and that key is used.
			for (; x < 10000; x++)
			{
				if (!page.IsStartupScriptRegistered(sKey + x))
					break;
			}
			page.RegisterStartupScript(sKey + x, script);
		}

		private static void Execute(Page page, string script)
		{
			Register(page, "<script language=javascript>\n" + script + "\n</script>\n");
		}
		#endregion

		#region 执行脚本
		/// <summary>
		/// 原样注册启动脚本（可含 HTML）
		/// </summary>
		public static void RegisterStartupScript(Page page, string script)
		{
			Register(page, script);
		}

		/// <summary>
		/// 原样注册脚本块（在表单开头输出）
		/// </summary>
		public static void RegisterClientScriptBlock(Page page, string script)
		{
			// Same keying as Register, but under a JSUtilBlock prefix in the form-start
			// collection. The helper is registered first so it comes before this block.
			RegisterClientHelper(page, EventArgs.Empty);
			string sKey = "JSUtilBlock" + System.DateTime.Now.ToString();
			int x = 0;
			for (; x < 10000; x++)
			{
				if (!page.IsClientScriptBlockRegistered(sKey + x))
					break;
			}
			page.RegisterClientScriptBlock(sKey + x, script);
		}

		/// <summary>
		/// 执行一段脚本（页面载入到表单结尾时）
		/// </summary>
		public static void ExecuteBlock(Page page, string script)
		{
			// Runs as the form-end script is parsed, before window load.
			Execute(page, script);
		}

		/// <summary>
		/// 在 window 的 onload 之后执行一段脚本
		/// </summary>
		public static void ExecuteStartup(Page page, string script)
		{
			// JSU.onload calls the function at once if document.readyState is complete, otherwise
			// on load. Var declarations in script become local to the wrapper.
			Execute(page, "JSU.onload(function(){\n" + script + "\n});");
		}

		/// <summary>
		/// 在 window 的 onload 之后执行一段脚本
		/// </summary>
		public static void ExecuteClientScriptOnWindowLoad(Page page, string script)
		{
			ExecuteStartup(page, script);
		}
		#endregion

		#region 提示
		/// <summary>
		/// 弹出提示信息
		/// </summary>
		public static void Alert(Page page, string message)
		{
			Execute(page, "alert(" + Quote(message) + ");");
		}

		/// <summary>
		/// 确认后把表单 FormName（脚本表达式）的 action 设为 action 并提交
		/// </summary>
		public static void Confirm(Page page, string message, string FormName, string action)
		{
			// On OK, JSU.submit evaluates FormName on the client, sets the action and submits. It
			// retries once a second, up to 30 times, while the form is missing.
			Execute(page, "if(confirm(" + Quote(message) + "))JSU.submit(" + Quote(FormName) + "," + Quote(action) + ");");
		}

		/// <summary>
		/// 确认对话框：返回 "SubmitForm" 并关闭对话框
		/// </summary>
		public static void ConfirmDialog(Page page)
		{
			// For a page inside a dialog. JSU.close copies returnValue to the top window and, in a
			// window.open dialog, passes it to the opener's JSU.ret, so the opener's form is
			// submitted with its action unchanged.
			Execute(page, "window.returnValue=\"SubmitForm\";JSU.close(window);");
		}

		/// <summary>
		/// 使控件获得焦点（Control 为脚本表达式，如 document.all.txtName）
		/// </summary>
		public static void Focus(Page page, string Control)
		{
			// Errors, such as an expression naming no element, are swallowed.
			Execute(page, "try{" + Control + ".focus();}catch(e){}");
		}
		#endregion

		#region 表单
		/// <summary>
		/// 提交本页面的表单（在 onload 之后，排在此前 ExecuteStartup 登记的脚本之后）
		/// </summary>
		public static void SubmitForm(Page page)
		{
			// With addEventListener, load listeners run in the order added, so earlier
			// ExecuteStartup snippets, such as one setting the action, run before this submit.
			Execute(page, "JSU.onload(function(){JSU.submit(\"document.forms[0]\",null);});");
		}

		/// <summary>
		/// 提交表单 FormName（脚本表达式，如 parent.frames['frame_main'].xxx_main）（在 onload 之后，先登记的 ExecuteStartup 脚本先设好 action）
		/// </summary>
		public static void SubmitForm(Page page, string FormName)
		{
			Execute(page, "JSU.onload(function(){JSU.submit(" + Quote(FormName) + ",null);});");
		}

		/// <summary>
		/// 把表单 FormName 的 action 设为 action 后提交
		/// </summary>
		public static void SubmitForm(Page page, string FormName, string action)
		{
			// Runs at the form end without waiting for load. A form in another frame that has not
			// loaded yet is retried once a second, up to 30 times.
			Execute(page, "JSU.submit(" + Quote(FormName) + "," + Quote(action) + ");");
		}
		#endregion

		#region 窗口
		/// <summary>
		/// 关闭窗口（在框架中时关闭其所在的顶层窗口，即对话框）
		/// </summary>
		public static void CloseWindow(Page page)
		{
			// Waits while a dialog opened by this page is pending, then closes the top window, so
			// a frame page closes the whole dialog.
			Execute(page, "JSU.close(window);");
		}

		/// <summary>
		/// 关闭父窗口（框架页面所在的对话框）
		/// </summary>
		public static void CloseParent(Page page)
		{
			Execute(page, "JSU.close(window.parent);");
		}

		/// <summary>
		/// 打开模式对话框，不处理返回值
		/// </summary>
		public static void OpenDialog(Page page, string URL, int Width, int Height)
		{
			// With no form, the result callback returns at once, so the dialog's value is ignored.
			Execute(page, "JSU.dialog(" + Quote(URL) + "," + Width + "," + Height + ",null,null);");
		}

		/// <summary>
		/// 打开模式对话框；返回 "SubmitForm" 时提交表单 FormName，返回其他值时以它为 action 提交
		/// </summary>
		public static void OpenDialog(Page page, string URL, int Width, int Height, string FormName)
		{
			// "SubmitForm" or true submits with the action unchanged. Another non-empty string,
			// such as List.aspx?id=3, becomes the action. Null, an empty string or false submits
			// nothing.
			Execute(page, "JSU.dialog(" + Quote(URL) + "," + Width + "," + Height + "," + Quote(FormName) + ",null);");
		}

		/// <summary>
		/// 打开模式对话框；有返回值时把表单 FormName 的 action 设为 action 后提交
		/// </summary>
		public static void OpenDialog(Page page, string URL, int Width, int Height, string FormName, string action)
		{
			// Any non-empty result other than false submits to action; the returned value itself
			// is not used.
			Execute(page, "JSU.dialog(" + Quote(URL) + "," + Width + "," + Height + "," + Quote(FormName) + "," + Quote(action) + ");");
		}

		/// <summary>
		/// 以 CommonPage/Frame.aspx 为外框（标题 Title）打开模式对话框，URL 为应用程序内的路径（以 / 开头）
		/// </summary>
		public static void OpenDialogWithFrame(Page page, string Title, string URL, int Width, int Height, string FormName, string action)
		{
			// Both parts are URL-encoded so ? and & in URL stay inside sSrc: ApplicationPath /app
			// and URL /x.aspx?id=1 give sSrc=%2fapp%2fx.aspx%3fid%3d1.
			string sURL = UIUtil.GetCommonPagePath(page.Request) + "/Frame.aspx?sTitle=" + page.Server.UrlEncode(Title)
				+ "&sSrc=" + page.Server.UrlEncode(page.Request.ApplicationPath + URL);
			OpenDialog(page, sURL, Width, Height, FormName, action);
		}

		/// <summary>
		/// 在屏幕右侧打开窗口（宽 Width，高为屏幕可用高度）
		/// </summary>
		public static void OpenIEWindowRight(Page page, string URL, int Width)
		{
			// Width 300 on a 1280-pixel screen puts the left edge at 1280-300-12 = 968. JSU.open
			// rounds left and top and clamps them at 0.
			Execute(page, "JSU.open(" + Quote(URL) + "," + Width + ",screen.availHeight-40,screen.availWidth-" + Width + "-12,0);");
		}

		/// <summary>
		/// 在屏幕右侧打开窗口（宽 Width，高 Height）
		/// </summary>
		public static void OpenIEWindowRight(Page page, string URL, int Width, int Height)
		{
			Execute(page, "JSU.open(" + Quote(URL) + "," + Width + "," + Height + ",screen.availWidth-" + Width + "-12,0);");
		}

		/// <summary>
		/// 在屏幕中央打开窗口
		/// </summary>
		public static void OpenIEWindowCenter(Page page, string URL, int Width, int Height)
		{
			// Width 400 on a 1280-pixel screen gives left (1280-400)/2 = 440. A window wider than
			// the screen goes negative and is clamped to 0.
			Execute(page, "JSU.open(" + Quote(URL) + "," + Width + "," + Height + ",(screen.availWidth-" + Width + ")/2,(screen.availHeight-" + Height + ")/2);");
		}

		/// <summary>
		/// 在指定位置打开窗口
		/// </summary>
		public static void OpenIEWindow(Page page, string URL, int Width, int Height, int Left, int Top)
		{
			Execute(page, "JSU.open(" + Quote(URL) + "," + Width + "," + Height + "," + Left + "," + Top + ");");
		}
		#endregion
	}
}
