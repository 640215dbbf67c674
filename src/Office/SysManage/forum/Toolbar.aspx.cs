/*
 * Top toolbar of the forum permission screen. Setup marks Session["Event"] as Setup and submits
 * the form in the frame named main, where main.aspx sees the flag on postback and saves the
 * changed rights. Exit closes the window. Help opens a static page, otherwise a database help
 * entry, otherwise the text TheDB.Info returns for 1400.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using Microsoft.Win32;
using Microsoft.Web.UI.WebControls;

namespace brametra.office.SysManage.forum
{
	/// <summary>
	/// Toolbar 的摘要说明。
	/// </summary>
	public class Toolbar : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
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

		#region 处理工然栏事件
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are matched on the sender's ToString text, which carries the button id.
			if(sender.ToString() == "ToolbarButton - btnSetup")
			{
				// The flag must be set before the submit, because main.aspx saves only while it is
				// present and clears it at once.
				Session["Event"]="Setup";
				JSUtil.SubmitForm((System.Web.UI.Page)this,"parent.frames[\"main\"].main");
			}
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				if(File.Exists(this.Server.MapPath(Request.ApplicationPath) + "\\help\\office\\SysManage\\SetForum.htm"))
				{
					JSUtil.OpenIEWindowRight((System.Web.UI.Page)this,Request.ApplicationPath + "/help/office/SysManage/SetForum.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("office/SysManage/SetForum.aspx"))
					{
						JSUtil.OpenIEWindowRight((System.Web.UI.Page)this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=office/SysManage/SetForum.aspx",250);
					}
					else
					{
						ZenberiaDataBase TheDB=new ZenberiaDataBase();
						JSUtil.Alert(this,TheDB.Info(1400));
					}
				}
			}
		}

		#endregion
	
	}
}
