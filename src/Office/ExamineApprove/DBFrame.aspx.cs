/*
 * Writes a two-row frameset as a string: frame_top is 29 pixels high and frame_main takes the
 * rest. These are the frame names Approve_main and Approve_top use to reach each other through
 * parent.frames. sSrc gives the two page paths separated by a comma, and sQueryPara gives one
 * name=value pair appended to both. Output is produced only on the first request.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ExamineApprove 
{
	public class DBFrame : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// sQueryPara is split on '=' and only parts 0 and 1 are used, e.g. id=5 yields
				// ?id=5 on both frames. A missing parameter throws NullReferenceException, and a
				// value without '=' throws IndexOutOfRangeException.
				string[] strLeftQuery = Request["sQueryPara"].Split(new char[]{'='});
				string[] strPageSrc = Request["sSrc"].Split(new char[]{','});
			
				//清空输出缓冲区的内容
				Response.Clear();

				//按顺序一段连一段的拼接上要输出的字符串
				string strHTML;
				strHTML = "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Frameset//EN\">";
				strHTML += "<HTML>";
				strHTML += "<HEAD>";
				strHTML += "<TITLE>"+Server.HtmlEncode(Request["sTitle"])+"</TITLE>";
				strHTML += "<META HTTP-EQUIV=\"Content-Type\" CONTENT=\"text/html; charset=gb2312\">";
				strHTML += "<meta name=\"GENERATOR\" content=\"Microsoft Visual Studio.NET 7.0\">";
				strHTML += "<meta content=\"http://schemas.microsoft.com/intellisense/ie5\" name=\"vs_targetSchema\">";
				strHTML += "</HEAD>";
				strHTML += "<frameset rows=\"29,*\" runat=\"server\" border=\"1\" frameSpacing=\"0\" frameBorder=\"1\">";
				
				string k = strHTML;
				// The value is URL-encoded, then the whole source is HTML-encoded for the quoted
				// attribute.
				strHTML = k + "<frame name='frame_top' scrolling='no' frameBorder=\"1\" src=\"" + Server.HtmlEncode(UIUtil.LocalFrameSrc(strPageSrc[0]) + "?"+strLeftQuery[0]+"="+ Server.UrlEncode(strLeftQuery[1])) 
					+ "\">";
				k = strHTML;
				strHTML = k + "<frame name=\"frame_main\"   src=\"" + Server.HtmlEncode(UIUtil.LocalFrameSrc(strPageSrc[1]) +"?"+strLeftQuery[0]+"="+ Server.UrlEncode(strLeftQuery[1])) +"\">";
				strHTML += "<noframes>";
				strHTML += "<p id=\"p1\">";
				strHTML += "此 HTML 框架集显示多个 Web 页。若要查看此框架集，请使用支持 HTML 4.0 及更高版本的 Web 浏览器。" ;
				strHTML += "</p>";
				strHTML += "</noframes>";
				strHTML += "</frameset>";
				strHTML += "</HTML>";

				//将字符串strHTML输出到浏览器缓冲区
				Response.Write(strHTML);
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
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
