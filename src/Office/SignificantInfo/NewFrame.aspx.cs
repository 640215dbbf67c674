/*
 * Writes a frameset page that holds the page named by sSrc in one frame called main, with sTitle
 * as the window title. Event_top opens it as a modal dialog around AddNewEvent.aspx, and it writes
 * output only on the first request.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.SignificantInfo
{
	/// <summary>
	/// 重大事件-新建事件框架
	/// </summary>
	public class NewFrame : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// Clears anything already buffered, so the response starts with the frameset
				// document.
				Response.Clear();
				string str = "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Frameset//EN\">";
				str += "<HTML>";
				str += "<HEAD>";
				// HtmlEncode keeps angle brackets and quotes in the query value as text inside the
				// title and the src attribute.
				str += "<TITLE>"+Server.HtmlEncode(Request["sTitle"])+"</TITLE>";
				str += @"<META HTTP-EQUIV=""Content-Type"" CONTENT=""text/html; charset=gb2312"">";
				str += @"<meta name=""GENERATOR"" content=""Microsoft Visual Studio.NET 7.0"">";
				str += @"<meta content=""http://schemas.microsoft.com/intellisense/ie5"" name=""vs_targetSchema"">";
				str += "</HEAD>";
				str += "<frameset cols=\"*\" runat=\"server\">";
				str += "<frame name=\"main\" src=\""+Server.HtmlEncode(UIUtil.LocalFrameSrc(Request["sSrc"]))+"\">";
				str += "<noframes>";
				str += "<p id=\"p1\">";
				str += "此 HTML 框架集显示多个 Web 页。若要查看此框架集，请使用支持 HTML 4.0 及更高版本的 Web 浏览器。";
				str += "</p>";
				str += "</noframes>";
				str += "</frameset>";
				str += "</HTML>";
				Response.Write(str);
			}
		}
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
}
