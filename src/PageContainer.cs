/*
 * Replaces the response with a one-frame frameset page whose title comes from szTitle and whose
 * frame source comes from szSrc. The source loses one pair of enclosing quotes, then is resolved
 * and kept only if it is http or https on the request's own host. Both values are HTML-encoded
 * before writing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace brametra
{
	public  class PageContainer : System.Web.UI.Page
	{
        override protected void OnInit(System.EventArgs e)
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

		private void Page_Load(object sender, System.EventArgs e)
        {
            string sContent="";
            // Clearing first drops any buffered output, so only this generated document is sent.
            Response.Clear();
            sContent+="<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Frameset//EN\">\n";
            sContent+="<HTML>\n";
            sContent+="<HEAD>\n";
            sContent+="<TITLE>"+HttpUtility.HtmlEncode(Request["szTitle"])+"</TITLE>\n";
            sContent+="<META HTTP-EQUIV=\"Content-Type\" CONTENT=\"text/html; charset=gb2312\">\n";
            sContent+="</HEAD>\n";
            sContent+="<frameset cols=\"*\" runat=\"server\">\n";
            sContent+="<frame name=\"main\" src=\""+HttpUtility.HtmlAttributeEncode(SafeSrc(UnquoteSrc(Request["szSrc"])))+"\">\n";
            sContent+="</frameset>\n";
            sContent+="</HTML>\n";
            Response.Write(sContent);
        }

        private string SafeSrc(string sSrc)
        {
            Uri uri;
            // Relative values resolve against the current request URL, so "Page2.aspx" becomes an
            // absolute address beside this page. A null, unparsable, non-HTTP or other-host value
            // yields an empty src.
            if (sSrc != null && Uri.TryCreate(Request.Url, sSrc.Trim(), out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                && string.Equals(uri.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase))
            {
                return uri.AbsoluteUri;
            }
            return "";
        }

        private static string UnquoteSrc(string sSrc)
        {
            // The value is stripped only when both ends carry the same quote kind, so 'a.aspx'
            // becomes a.aspx. A lone or mismatched quote stays, and null passes through.
            if (sSrc != null && sSrc.Length >= 2
                && ((sSrc[0] == '\'' && sSrc[sSrc.Length - 1] == '\'')
                    || (sSrc[0] == '"' && sSrc[sSrc.Length - 1] == '"')))
            {
                return sSrc.Substring(1, sSrc.Length - 2);
            }
            return sSrc;
        }
	}
}
