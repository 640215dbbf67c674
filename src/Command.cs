/*
 * Builds small HTML script blocks as strings for a page to emit: alert and confirm prompts, a
 * resubmit of another frame's first form, and a modal dialog that opens Frame.aspx, plus readable
 * text for SqlException details. The methods share no state, so they can be called in any order.
 */
using System.Web;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web.UI;

namespace brametra{
	public class Command
	{
		public Command()
		{
		}
		//产生脚本消息
		public string GetMsgScript(string  sMsg)
		{
			string sScript="<script language=javascript>";
			sScript+="window.alert(\"";
			sScript+=sMsg;
			sScript+="\")";
			sScript+="</script>";
			return(sScript);
		}
		//处理SQL错误
		public string GetSqlErrMsg(SqlException e)
		{
            string strEnter = "\r\n";
            // CRLF in the server message becomes a literal backslash-n, so the text can sit inside
            // a one-line JavaScript string and still break lines when alerted.
            string sSqlMsg = e.Message.Replace(strEnter, "\\n");
            string sReturnMsg = string.Format("数据库操作错误！\\n错误号:{0} \\n错误信息:{1}\\n", e.Number, sSqlMsg);
            sReturnMsg += string.Format("错误来源:{0}\\n服务器名:{1}\\n", e.Source, e.Server);
            return (sReturnMsg);
		}
            
		//产生确认脚本
		public string GetConfirmScript(string  sMsg)
		{
			string sScript="<script language=javascript>";
			sScript+="var bOK;";
			sScript+="bOK=window.confirm(\"";
			sScript+=sMsg;
			sScript+="\");";
			sScript+="</script>";
			return(sScript);
		}
		//刷新目标框架脚本
		public string GetRefreshCommandForTargetFrame(string sFrameName)
		{
			string sScript="<script language=javascript>";
			sScript+="parent.frames['"+sFrameName + "'].document.forms[0].submit();";
			sScript+="</script>";
			return(sScript);
		}

		//用给定的配置信息产生显示对话框的脚本
		public string GetShowModalDialogCommand(string sDialogTitle,string sDocumentUrl,
			int nDialogHeight,int nDialogWidth ,Page thePage)
		{
			string sScript="<script language=javascript>";
			sScript+="var sRet;";
			// Only the title is URL-encoded; sDocumentUrl is placed in the query wrapped in single
			// quotes.
			sScript+="sRet=window.showModalDialog(\"../../Frame.aspx?sTitle=";
			sScript+=thePage.Server.UrlEncode(sDialogTitle);
			sScript+="&sSrc='"+sDocumentUrl+"'\", null, \"dialogHeight:";
			// Sizes are in pixels, so 300 and 400 give "dialogHeight:300px;dialogWidth:400px".
			sScript+=nDialogHeight.ToString();
			sScript+="px;dialogWidth:";
			sScript+=nDialogWidth.ToString();
			sScript+="px;center:yes;unadorned:yes;resizable:yes;status:no\"); ";
			sScript+="</script>";
			return(sScript);
		}
	}
}
