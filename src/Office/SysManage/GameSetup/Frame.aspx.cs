/*
 * Writes a bare one-frame frameset for a dialog, taking the window title from sTitle and the
 * framed page from sSrc; ToolBox uses it this way to host AddPage.aspx. The markup is built only
 * on the first request. The title is HTML-encoded, and the source passes through FrameSource
 * before it goes into the src attribute.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.SysManage.GameSetup
{
	/// <summary>
	/// Frame 的摘要说明。
	/// </summary>
	public class Frame : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				Response.Clear();
				string Frame="<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Frameset//EN\">";
				Frame+="<HTML>";
				Frame+="<HEAD>";
				Frame+="<TITLE>"+HttpUtility.HtmlEncode(Request["sTitle"])+"</TITLE>";
				Frame+="<META HTTP-EQUIV=\"Content-Type\" CONTENT=\"text/html; charset=gb2312\">";
				Frame+="<meta name=\"GENERATOR\" content=\"Microsoft Visual Studio.NET 7.0\">";
				Frame+="<meta content=\"http://schemas.microsoft.com/intellisense/ie5\" name=\"vs_targetSchema\">";
				Frame+="</HEAD>";
				Frame+="<frameset cols=\"*\" runat=\"server\">";
				Frame+="<frame name=\"main\" src=\""+FrameSource(Request["sSrc"])+"\">";
				Frame+="<noframes>";
				Frame+="<p id=\"p1\">";
				Frame+="此 HTML 框架集显示多个 Web 页。若要查看此框架集，请使用支持 HTML 4.0 及更高版本的 Web 浏览器。";
				Frame+="</p>";
				Frame+="</noframes>";
				Frame+="</frameset>";
				Frame+="</HTML>";
				Response.Write(Frame);
			}
		}

		private static string FrameSource(string src)
		{
			if(src==null)
			{
				return "";
			}
			int colon=src.IndexOf(':');
			if(colon>=0)
			{
				int delim=src.IndexOfAny(new char[]{'/','?','#'});
				if(delim<0 || colon<delim)
				{
					string scheme=src.Substring(0,colon).Trim().ToLower();
					if(scheme!="http" && scheme!="https")
					{
						return "";
					}
				}
			}
			return HttpUtility.HtmlAttributeEncode(src);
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
