/*
 * Writes a bare frameset page by hand instead of rendering controls, so a dialog can host another
 * page named by sSrc under the title from sTitle. When QueryPara is present, its name=value pair
 * is appended to the frame URL, with the value URL-encoded. FrameSource filters sSrc before the
 * result is HTML-encoded into the src attribute, and nothing is written on postbacks.
 */
using Microsoft.Web.UI.WebControls;
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ComManage.Conference 
{
	/// <summary>
	/// FrameMe 的摘要说明。
	/// </summary>
	public class FrameMe : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				string[] QueryValue = new string[2];

				//如果有查询条件，分割条件
				if (Request["QueryPara"] != null)
				{
					// QueryPara is split on '=', so MeetingNO=12 gives the name MeetingNO and the
					// value 12. Only the first two pieces are used below.
					QueryValue = Request["QueryPara"].Split(new char[]{'='});
				}
		
				Response.Clear();
				string szOut = "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Frameset//EN\">";
				
				szOut += "<HTML>";
				szOut += "<HEAD>";
				szOut += "<TITLE>" + Server.HtmlEncode(Request["sTitle"]) + "</TITLE>";
				szOut += "<META HTTP-EQUIV=\"Content-Type\" CONTENT=\"text/html; charset=gb2312\">";
				szOut += "<meta name=\"GENERATOR\" content=\"Microsoft Visual Studio.NET 7.0\">";
				szOut += "<meta content=\"http://schemas.microsoft.com/intellisense/ie5\" name=\"vs_targetSchema\">";
				szOut += "</HEAD>";
			

				szOut += "<frameset cols=\"*\" runat=\"server\">";
				if (Request["QueryPara"] != null)
				{
					// Example: sSrc=Boardroom_Add.aspx with QueryPara=id=5 yields src
					// Boardroom_Add.aspx?id=5. This frame is named frame_main, while the other
					// branch names it main, so script that finds the inner page by frame name
					// depends on which branch ran.
					szOut += "<frame name=\"frame_main\"  scrolling=\"no\" src=\"" + Server.HtmlEncode(FrameSource(Request["sSrc"]) + "?" + QueryValue[0] + "=" + Server.UrlEncode(QueryValue[1])) + "\">";
				}
				else
				{
					szOut += "<frame name=\"main\" src=\"" + Server.HtmlEncode(FrameSource(Request["sSrc"])) + "\">";
				}
				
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
		/// Returns an empty string for null, and for any value whose text before the first ':' is a
		/// scheme other than http or https (trimmed, case-insensitive). A colon after the first
		/// '/', '?' or '#' belongs to the path or query and is not read as a scheme. For example,
		/// javascript:x gives an empty string, while Page.aspx?t=1:2 passes through unchanged.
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
