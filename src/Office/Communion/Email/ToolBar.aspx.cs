/*
 * Drives the toolbar frame of the email pages. A request carrying an action list of
 * comma-separated tokens enables or disables buttons, found by their text; without one, six
 * buttons start disabled. Button clicks either run client script directly (hide folders, print,
 * open dialogs or help, close) or store an event name in Session["Event"] and submit the main
 * frame's form, so the page there handles it on its next load.
 */
using System;


using System.ComponentModel;




using System.Web;

using System.Web.Security;

using System.Web.SessionState;

using System.Web.UI;

using System.Web.UI.HtmlControls;

using System.Web.UI.WebControls;

using System.IO;



namespace brametra.Office.Communion.Email
{
	/// <summary>
	/// ToolBar 的摘要说明。
	/// </summary>
	public class ToolBar : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Request["action"]!=null)
			{
				string strAction=Request["action"];
				// Unknown tokens are ignored, and 全部答复 has no token, so it changes only in the
				// else branch.
				foreach(string _strToolbarButton in strAction.Split(','))
				{
					switch(_strToolbarButton)
					{
						case "EnableReply"://启动答复按钮
							UIUtil.EnableToolbarButton(f_toolbar,"答复",true);
							break;
						case "DisableReply"://禁止答复按钮
							UIUtil.EnableToolbarButton(f_toolbar,"答复",false);
							break;
						case "EnableTransmit"://启动转发按钮
							UIUtil.EnableToolbarButton(f_toolbar,"转发",true);
							break;
						case "DisableTransmit"://禁止转发按钮
							UIUtil.EnableToolbarButton(f_toolbar,"转发",false);
							break;
						case "EnablePrint"://启动打印按钮
							UIUtil.EnableToolbarButton(f_toolbar,"打印",true);
							break;
						case "DisablePrint"://禁止打印按钮
							UIUtil.EnableToolbarButton(f_toolbar,"打印",false);
							break;
						case "EnableDelete"://启动删除按钮
							UIUtil.EnableToolbarButton(f_toolbar,"删除",true);
							break;
						case "DisableDelete"://禁止删除按钮
							UIUtil.EnableToolbarButton(f_toolbar,"删除",false);
							break;
						case "EnableSend"://启动发送按钮
							UIUtil.EnableToolbarButton(f_toolbar,"发送",true);
							break;
						case "DisableSend"://禁止发送按钮
							UIUtil.EnableToolbarButton(f_toolbar,"发送",false);
							break;
					}
				}//foreach(string strToolbarButton in strAction.Split(','))
			}//if (Request["action"]!=null)
			else
			{
				// The first load without an action leaves everything except folder, create, help
				// and exit disabled until the list page sends tokens.
				UIUtil.EnableToolbarButton(f_toolbar,"答复",false);//禁用答复按钮
				UIUtil.EnableToolbarButton(f_toolbar,"全部答复",false);//禁用全部答复按钮
				UIUtil.EnableToolbarButton(f_toolbar,"转发",false);//禁用转发按钮
				UIUtil.EnableToolbarButton(f_toolbar,"打印",false);//禁用打印按钮
				UIUtil.EnableToolbarButton(f_toolbar,"删除",false);//禁用删除按钮
				UIUtil.EnableToolbarButton(f_toolbar,"发送",false);//禁用发送按钮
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
		/// Designer 支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.f_toolbar.ButtonClick +=new EventHandler(f_toolbar_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		
		}
		#endregion
		
		//隐藏左部窗口
		private void RegisteredClientScript_FileHide()
		{
			string strScript;			
			strScript  ="<script language=javascript>\n";
			// Toggles the left column between 150 and 1 pixels; any other current value becomes
			// '150,*'.
			strScript +="	if(parent.leftposition.cols=='150,*')\n";
			strScript +="		parent.leftposition.cols='1,*';\n";
			strScript +="	else \n";
			strScript +="		parent.leftposition.cols='150,*';\n";
			strScript +="</script>";			

			// RegisterClientScriptBlock ignores a key that is already registered, so the loop adds
			// the first unused counter suffix to the timestamp to make the new block register.
			string strKey=System.DateTime.Now.ToString();
			int i=0;
			for(;i<10000;i++)
			{
				if (!Page.IsClientScriptBlockRegistered(strKey+i.ToString()))
					break;
			}
			Page.RegisterClientScriptBlock(strKey+i.ToString(),strScript);
		}

		//打印windowsr
		private void RegisteredClientScript_Print()
		{
			string strScript;			
			strScript  ="<script language=javascript>\n";
			strScript +="parent.frames['details'].window.print();\n";
			strScript +="</script>";			

			string strKey=System.DateTime.Now.ToString();
			int i=0;
			for(;i<10000;i++)
			{
				if (!Page.IsClientScriptBlockRegistered(strKey+i.ToString()))
					break;
			}
			Page.RegisterClientScriptBlock(strKey+i.ToString(),strScript);
		}

		private void f_toolbar_ButtonClick(object sender, System.EventArgs e)
		{
			Microsoft.Web.UI.WebControls.ToolbarButton toolbarButtonSender;
			toolbarButtonSender=(Microsoft.Web.UI.WebControls.ToolbarButton)sender;

			// Buttons are matched by label text, so renaming a button means changing these cases
			// and the Page_Load calls together.
			switch(toolbarButtonSender.Text)
			{
				case "文件夹":
					RegisteredClientScript_FileHide();
					break;
				case "创建邮件":
					// The dialog loads WriteEmail.aspx inside the shared Frame.aspx, and the title
					// is URL-encoded for the query string.
					JSUtil.OpenDialog(this,"../../../CommonPage/Frame.aspx?sSrc=../Office/Communion/Email/WriteEmail.aspx&sTitle="+Server.UrlEncode("新邮件"),400,400,"parent.frames['list'].document.forms[0]");
					break;
				case "删除":
					// Rubbish.aspx reads and clears this value in Session_EventHandler after the
					// submit below; it acts only on Delete.
					Session["Event"]="Delete";
					JSUtil.SubmitForm(this,"parent.frames['main'].document.forms[0]");
					break;
				case "答复":
					Session["Event"]="Reply";
					JSUtil.SubmitForm(this,"parent.frames['main'].document.forms[0]");
					break;
				case "转发":
					Session["Event"]="Transmit";
					JSUtil.SubmitForm(this,"parent.frames['main'].document.forms[0]");
					break;
				case "发送":
					Session["Event"]="Send";
					JSUtil.SubmitForm(this,"parent.frames['main'].document.forms[0]");
					break;
				case "打印":
					RegisteredClientScript_Print();
					break;
				case "帮助":
					// A static help file under the application root is tried first, then a help
					// record known to DBUtil, and otherwise an alert is shown.
					if(File.Exists( Server.MapPath(Request.ApplicationPath)+"\\help\\office\\Communion\\email.htm"))
					{
						JSUtil.OpenIEWindowRight(this,"../../help/office/Communion/email.htm",250);
					}
					else if(DBUtil.IsHelpExists("inventory/office/Communion/email.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=office/Communion/email.aspx",250);
					}
					else
						JSUtil.Alert(this,"帮助不存在！");
					break;
				case "退出":
					JSUtil.CloseParent(this);
					break;
			}
		}
	}
}
