/*
 * Replaces the normal page output with a bare HTML frameset. Its single frame loads a local page
 * built from the request's sSrc value plus one query parameter taken from QueryPara, and the title
 * comes from sTitle, HTML-encoded.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.assistant.File
{
	/// <summary>
	/// Edit 的摘要说明。
	/// </summary>
	public class Edit : System.Web.UI.Page
	{

		#region Web 窗体设计器生成的代码

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			string sQueryPara = Request["QueryPara"];
			string[] sTemp;
			// QueryPara is read as name=value: the first piece becomes the parameter name and the
			// second becomes its URL-encoded value, so FileNO=12 gives ?FileNO=12. Any text after
			// a second '=' is dropped.
			sTemp = sQueryPara.Split('=');
			Response.Clear();
			string str = "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Frameset//EN\">";
			str +="<HTML>";
			str +="<HEAD>";
			str +="<TITLE>"+Server.HtmlEncode(Request["sTitle"])+"</TITLE>";
			str +="<META HTTP-EQUIV=\"Content-Type\" CONTENT=\"text/html; charset=gb2312\">";
			str +="<meta name=\"GENERATOR\" content=\"Microsoft Visual Studio.NET 7.0\">";
			str +="<meta content=\"http://schemas.microsoft.com/intellisense/ie5\" name=\"vs_targetSchema\">";
			str +="</HEAD>";
			str +="<frameset cols=\"*\" runat=\"server\">";
			str+="<frame name=\"frame_main\"  scrolling=\"no\" src=\""+Server.HtmlEncode(UIUtil.LocalFrameSrc(Request["sSrc"])+"?"+sTemp[0]+"="+Server.UrlEncode(sTemp[1]))+"\">";
			str +="<noframes>";
			str +="<p id=\"p1\">";
			str +="此 HTML 框架集显示多个 Web 页。若要查看此框架集，请使用支持 HTML 4.0 及更高版本的 Web 浏览器。";
			str +="</p>";
			str +="</noframes>";
			str +="</frameset>";
			str +="</HTML>";
			Response.Write(str);
		}

		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
