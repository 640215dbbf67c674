/*
 * Answers the first request with a two-frame frameset written directly to the response. frame_top
 * and frame_main load the two pages named in the comma-separated sSrc parameter, and both get the
 * same name=value pair from sQueryPara. For example, sSrc "a.aspx,b.aspx" with sQueryPara "ID=5"
 * gives frame_top a.aspx?ID=5 and frame_main b.aspx?ID=5, after UIUtil.LocalFrameSrc has processed
 * each page name.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;
namespace brametra.CommonUtility.comInterface
{
	public class DoubleFormFrame : System.Web.UI.Page
	{

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new EventHandler(this.Page_Load);	
		}
		#endregion

		#region Event Handlers
		private void Page_Load(object sender, EventArgs e)
		{

			if(!IsPostBack)
			{
				// Only the first two parts are used, so "K=a=b" passes K=a.
				string[] arr_szQueryPara = Request["sQueryPara"].Split(new char[]{'='});
				string[] arr_szSources = Request["sSrc"].Split(new char[]{','});

				// Discards anything already buffered, so the response holds only this frameset.
				Response.Clear();

				//输出前台的HTML代码
				string HTMLStr="<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Frameset//EN\">";
				HTMLStr+="<HTML>";
				HTMLStr+="<HEAD>";
				HTMLStr+="<TITLE>" + Server.HtmlEncode(Request["sTitle"]) + "</TITLE>";
				HTMLStr+="<META HTTP-EQUIV=\"Content-Type\" CONTENT=\"text/html; charset=gb2312\">";
				HTMLStr+="<meta name=\"GENERATOR\" content=\"Microsoft Visual Studio.NET 7.0\">";
				HTMLStr+="<meta content=\"http://schemas.microsoft.com/intellisense/ie5\" name=\"vs_targetSchema\">";
				HTMLStr+="</HEAD>";

				HTMLStr+="<frameset rows=\"29,*\" runat=\"server\">"; 
				// The value is URL-encoded and the whole src is attribute-encoded before it goes
				// into the tag.
				HTMLStr+="<frame name='frame_top' scrolling='no' src=\"" + HttpUtility.HtmlAttributeEncode(UIUtil.LocalFrameSrc(arr_szSources[0]) + "?" + arr_szQueryPara[0] + "=" + Server.UrlEncode(arr_szQueryPara[1]))+"\">";
                HTMLStr+="<frame name=\"frame_main\" scrolling=\"no\"  src=\"" + HttpUtility.HtmlAttributeEncode(UIUtil.LocalFrameSrc(arr_szSources[1]) + "?" + arr_szQueryPara[0] + "=" + Server.UrlEncode(arr_szQueryPara[1]))+"\">";
				
				HTMLStr+="<noframes>";
                HTMLStr+="<p id=\"p1\">";
                HTMLStr+="此 HTML 框架集显示多个 Web 页。若要查看此框架集，请使用支持 HTML 4.0 及更高版本的 Web 浏览器。";
				HTMLStr+="</p>";
				HTMLStr+="</noframes>";
				HTMLStr+="</frameset>";
				HTMLStr+="</HTML>";
				
				Response.Write(HTMLStr);
			}
		}
		#endregion
	}
}
