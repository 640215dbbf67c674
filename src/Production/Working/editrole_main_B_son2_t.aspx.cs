/*
 * Hosts the son2 toolbar and turns each button click into a command for the grid frame. It stores
 * the command name in Session["Event"] and submits the form of the page in frame_main_B_son2_b.
 * That page reads and clears the command on the resulting post.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;



namespace brametra.Production.Working
{
	/// <summary>
	/// editrole_main_B_son2_t 的摘要说明。
	/// </summary>
	public class editrole_main_B_son2_t : System.Web.UI.Page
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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's string form, "ToolbarButton - " plus the
			// button id. A click from any other button does nothing.
			if(sender.ToString()=="ToolbarButton - btnAddrow")
			{
				// Each branch removes any pending command first, so only the latest click reaches
				// the grid frame.
				Session.Remove("Event");
				Session.Add("Event","btnAddrow");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_B_son2_b'].editrole_main_B_son2_b");
			}
			else if(sender.ToString()=="ToolbarButton - btnCutrow")
			{
				Session.Remove("Event");
				Session.Add("Event","btnCutrow");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_B_son2_b'].editrole_main_B_son2_b");
			}
			else if(sender.ToString()=="ToolbarButton - btnYes")
			{
				Session.Remove("Event");
				Session.Add("Event","btnYes");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_B_son2_b'].editrole_main_B_son2_b");
			}
			else if(sender.ToString()=="ToolbarButton - btnExit")
			{
				Session.Remove("Event");
				Session.Add("Event","btnExit");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_B_son2_b'].editrole_main_B_son2_b");
			}
		}
	}
}
