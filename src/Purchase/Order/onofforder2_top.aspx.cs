/*
 * Drives the toolbar frame of a frameset: each toolbar click becomes client script that acts on
 * sibling frames, and no data work happens here. Edit, Save and GiveUp record the chosen action in
 * Session["Event"] and then submit the main frame's form to onofforder2_main.aspx, so that page
 * must read the session value on the same round trip. Query opens a dialog aimed at the main
 * frame's form, Exit reloads the top window, and Help opens a help page or shows a message.
 */
using System;
using System.Data.SqlClient; 
using System.Web; 
using System.Web.SessionState; 
using System.Web.UI; 
using System.Web.UI.WebControls; 
using System.Web.UI.HtmlControls; 
using System.IO;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.Purchase.Order 
{
	/// <summary>
	/// onofforder2_top 的摘要说明。
	/// </summary>
	public class onofforder2_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests without a user id in session are sent to the login page and get no toolbar.
			if(Session["uid"] == null || Session["uid"].ToString() == "") 	
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// These attributes call the client functions myMouse1 and myMouse2, which must exist
			// in the page's script.
			Toolbar1.Attributes.Add("OnMouseMove","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseEnter","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseDown","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseOut","myMouse2()");

			if (!this.IsPostBack)
			{
				// Only on the first load, clear any action left from an earlier visit so the main
				// frame does not act on it.
				Session["Event"] = null;
			}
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// 按钮按下
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the string form of the sender, e.g. "ToolbarButton -
			// btnExit", so renaming a button ID means changing these literals too.
			if(sender.ToString() == "ToolbarButton - btnExit") 
			{
				JSUtil.ExecuteBlock(this,"parent.top.top.location = 'onofforder.aspx'");
				return;
			}
		
			if(sender.ToString() == "ToolbarButton - btnQuery") 
			{
				JSUtil.OpenDialog(this,"onofforder2_query.aspx",340,240,"parent.frames[\"main\"].onofforder2_main");
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnEdit") 
			{
				Session.Add("Event","Edit");
				string strDialogscript;
				strDialogscript = "<script language=javascript>";
				// The main frame's grid always renders its header row, so a row count of 1 means
				// no data; in that case the hidden frame's form is submitted instead of the main
				// one.
				strDialogscript = strDialogscript + "if(parent.frames[\"main\"].onofforder2_main.document.all.DataGridPro1_theDataGrid.rows.length==1)\n ";
				strDialogscript = strDialogscript +"{alert('无数据！');\n  parent.frames[\"hidden\"].onofforder2_hidden.submit();}";
				strDialogscript = strDialogscript + "else \n";
				strDialogscript = strDialogscript +" { parent.frames[\"main\"].onofforder2_main.action=\"onofforder2_main.aspx\";\n ";
				strDialogscript = strDialogscript + "   parent.frames[\"main\"].onofforder2_main.submit();}\n";
				strDialogscript = strDialogscript + "</script>";


				// The time suffix gives the startup script a key not used before, since a repeated
				// key would make a second registration be ignored.
				RegisterStartupScript("auditing1"+System.DateTime.Now.ToString(),strDialogscript); 
				return;        
			}

			if(sender.ToString() == "ToolbarButton - btnSave") 
			{
				Session.Add("Event","Save");
				string strDialogscript;
				strDialogscript = "<script language=javascript>";
				strDialogscript = strDialogscript + "if(parent.frames[\"main\"].onofforder2_main.document.all.DataGridPro1_theDataGrid.rows.length==1)\n ";
				strDialogscript = strDialogscript+"{alert('无任何数据！'); parent.frames[\"hidden\"].onofforder2_hidden.submit();}";
				strDialogscript = strDialogscript + "else \n";
				// Save also needs the main frame's EidtState field to differ from '0', which the
				// script treats as nothing edited yet.
				strDialogscript = strDialogscript+"if(parent.frames[\"main\"].onofforder2_main.document.all.EidtState.value=='0')\n ";
				strDialogscript = strDialogscript +"{alert('请先修改！');  parent.frames[\"hidden\"].onofforder2_hidden.submit();}";
				strDialogscript = strDialogscript + "else \n";
				strDialogscript = strDialogscript +" { parent.frames[\"main\"].onofforder2_main.action=\"onofforder2_main.aspx\";\n ";
				strDialogscript = strDialogscript + "   parent.frames[\"main\"].onofforder2_main.submit();}\n";
				strDialogscript = strDialogscript + "</script>";


				RegisterStartupScript("save1"+System.DateTime.Now.ToString(),strDialogscript);
				return;        
			}


			if(sender.ToString() == "ToolbarButton - btnGiveUp") 
			{
				Session.Add("Event","GiveUp");
				// GiveUp skips the checks. The action is set before the submit, so the post goes
				// to onofforder2_main.aspx.
				JSUtil.ExecuteStartup(this, "parent.frames[\"main\"].onofforder2_main.action=\"onofforder2_main.aspx\";");
				JSUtil.SubmitForm(this, "parent.frames[\"main\"].onofforder2_main");
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnHelp") 
			{
				// Help is looked up first as a static file under help/Purchase/Order on disk, then
				// as a stored entry via DBUtil, and if neither exists the message from
				// hexiedatabase.Info(1400) is shown.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Purchase\\Order\\onofforder2.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Purchase/Order/onofforder2.htm",250);
				}
				else if(DBUtil.IsHelpExists("Purchase/Order/onofforder2.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Purchase/Order/onofforder2.aspx",250);
				}
				else
				{
					ZenberiaDataBase hexiedatabase = new ZenberiaDataBase();
					JSUtil.Alert(this,hexiedatabase.Info(1400));
				}
				return;
			}
		}
	}
}
