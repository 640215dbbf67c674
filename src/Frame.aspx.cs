/*
 * Answers the first request with a hand-written frameset instead of normal page output: the window
 * title comes from the sTitle request value, HTML-encoded, and the single frame named main loads
 * the sSrc value after GetFrameSource checks it.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra
{
	public class Frame : System.Web.UI.Page
	{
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

		private void Page_Load(object sender, System.EventArgs e)
		{
			if( !Page.IsPostBack )
			{
				Response.Clear();
				string sReturn;

				sReturn = "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Frameset//EN\">";
				sReturn += "<HTML>";
				sReturn += "<HEAD>";
				sReturn += "<TITLE>" + Server.HtmlEncode( Request["sTitle"] ) + "</TITLE>";
				sReturn += "<META HTTP-EQUIV=\"Content-Type\" CONTENT=\"text/html; charset=gb2312\">";
				sReturn += "<meta name=\"GENERATOR\" content=\"Microsoft Visual Studio.NET 7.0\">";
				sReturn += "<meta content=\"http://schemas.microsoft.com/intellisense/ie5\" name=\"vs_targetSchema\">";
				sReturn += "</HEAD>";
				sReturn += "<frameset cols=\"*\" runat=\"server\">";
				sReturn += "<frame name=\"main\" src=\"" + GetFrameSource( Request["sSrc"] ) + "\">";
				sReturn += "<noframes>";
				sReturn += "<p id=\"p1\">";
				sReturn += "此 HTML 框架集显示多个 Web 页。若要查看此框架集，请使用支持 HTML 4.0 及更高版本的 Web 浏览器。";
				sReturn += "</p>";
				sReturn += "</noframes>";
				sReturn += "</frameset>";
				sReturn += "</HTML>";
				Response.Write(sReturn);
			}

		}

		/// <summary>
		/// Treats the text before the first colon as a scheme only when no '/', '?' or '#' precedes
		/// it, and any scheme other than http or https gives an empty source. For example
		/// "javascript:x" yields "", "Report.aspx?t=1:2" is kept as relative, ":x" has an empty
		/// scheme and yields ""; what survives is HTML-encoded for the attribute.
		/// </summary>
		private string GetFrameSource( string sSrc )
		{
			if( sSrc == null )
				return "";
			int nColon = sSrc.IndexOf(':');
			if( nColon >= 0 && sSrc.IndexOfAny( new char[]{'/','?','#'}, 0, nColon ) < 0 )
			{
				string sScheme = sSrc.Substring( 0, nColon ).Trim().ToLower();
				if( sScheme != "http" && sScheme != "https" )
					return "";
			}
			return Server.HtmlEncode( sSrc );
		}

	}
}
