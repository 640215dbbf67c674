/*
 * Holds the toolbar of the user picker. Quit closes the window, and the search button toggles
 * between opening the search dialog and returning to the full list. The work is handed to
 * select_users_main through Session["Event"] and a submit of that frame's form.
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.SoftwareInfo
{
	/// <summary>
	/// select_users_top 的摘要说明。
	/// </summary>
	public class select_users_top : System.Web.UI.Page
	{
		protected Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// When Event is Search, the button takes its show-all label and the main frame is
			// resubmitted; select_users_main runs the search and clears the flag.
			if(Session["Event"]!=null)
			{
				switch( Session["Event"].ToString() )
				{
					case "Search":
						ToolbarButton tb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						if(tb==null)return;
						( tb as ToolbarLabel ).Text="全部";
						( tb as ToolbarLabel ).ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].select_users_main");
						break;

					default:
						break;
				}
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
		}

		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnQuit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton tb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(tb==null)return;
				// With the search label, the dialog opens aimed at this frame; otherwise the label
				// is restored and ShowAll is requested from the main frame.
				if( (tb as ToolbarLabel ).Text=="搜索" )
				{
					JSUtil.OpenDialog(this,"../UserManage/sys_user_search_dialog.aspx",220,140,"select_users_top");
				}
				else
				{
					( tb as ToolbarLabel ).Text="搜索";
					( tb as ToolbarLabel ).ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].select_users_main");
				}

			}
		}
	}
}
