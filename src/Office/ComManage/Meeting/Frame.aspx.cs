/*
 * Emits a hand-built frameset whose single frame, named main, loads the page given by sSrc, with
 * sTitle as the title. Other pages open it as a dialog shell; for example, Meeting_notift passes
 * Meeting_Details.aspx with a MeetingNO. The markup is written only when the request is not a
 * postback.
 */
using Microsoft.Web.UI.WebControls;
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ComManage.Meeting 
{
	/// <summary>
	/// Frame 的摘要说明。
	/// </summary>
	public class Frame : System.Web.UI.Page
	{
		//-------------------------------------------
		// 从URL中只能传输字符串，而且URL中不能含中文.如果要传输其它数据类型，请使用Session或ViewState
		//-------------------------------------------
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				Response.Clear();
				string szOut = "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Frameset//EN\">";
				
				szOut += "<HTML>";
				szOut += "<HEAD>";
				szOut += "<TITLE>" + Server.HtmlEncode(Request["sTitle"]) + "</TITLE>";
				szOut += "<META HTTP-EQUIV=\"Content-Type\" CONTENT=\"text/html; charset=gb2312\">";
				szOut += "<meta name=\"GENERATOR\" content=\"Microsoft Visual Studio.NET 7.0\">";
				szOut += "<meta content=\"http://schemas.microsoft.com/intellisense/ie5\" name=\"vs_targetSchema\">";
				szOut += "</HEAD>";
				
				szOut += "<frameset cols=\"*\"  runat=\"server\">";
				// sSrc arrives already URL-decoded, so a nested query such as
				// Meeting_Details.aspx?MeetingNO=3 arrives as one value. It is filtered by
				// FrameSource and HTML-encoded before going into the attribute.
				szOut += "<frame name=\"main\" scrolling=\"no\" src=\"" + Server.HtmlEncode(FrameSource(Request["sSrc"])) + "\">";
				szOut += "<noframes>";
				szOut += "<p id=\"p1\">";
				szOut += "此 HTML 框架集显示多个 Web 页。若要查看此框架集，请使用支持 HTML 4.0 及更高版本的 Web 浏览器。";
				szOut += "</p>";
				szOut += "</noframes>";
				szOut += "</frameset>";
				szOut += "</HTML>";
				Response.Write(szOut);
			}
		}

		/// <summary>
		/// Same rule as the FrameSource in FrameMe. Null gives an empty string, and so does a
		/// leading scheme other than http or https. Relative paths with no colon before the first
		/// '/', '?' or '#' pass through unchanged.
		/// </summary>
		private static string FrameSource(string src)
		{
			if (src == null)
				return "";
			int colon = src.IndexOf(':');
			int stop = src.IndexOfAny(new char[]{'/','?','#'});
			if (colon >= 0 && (stop < 0 || colon < stop))
			{
				string scheme = src.Substring(0, colon).Trim().ToLower();
				if (scheme != "http" && scheme != "https")
					return "";
			}
			return src;
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		
	}
}
