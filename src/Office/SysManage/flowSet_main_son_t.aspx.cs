/*
 * Toolbar frame for the step editor: each button click stores the button's name in
 * Session["Event"] and then submits the flowSet_main_son_b form in the sibling frame frame_b,
 * whose Page_Load reads and clears that event.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
namespace brametra.Office.SysManage
{
	/// <summary>
	/// flowSet_main_son_t 的摘要说明。
	/// </summary>
	public class flowSet_main_son_t : System.Web.UI.Page
	{
		protected Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{   
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by comparing the sender's string form with fixed texts, and
			// any old event is removed before the new one is stored.
			if(sender.ToString() == "ToolbarButton - btnAddrow")
			{
				Session.Remove("Event");
				Session.Add("Event","btnAddrow");
				// Session is written during this request, before the script runs, so the other
				// frame finds the event when its form posts back.
				JSUtil.SubmitForm(this,"parent.frames['frame_b'].flowSet_main_son_b");

				return ;
			}
			if(sender.ToString() == "ToolbarButton - btnCutrow")
			{
				Session.Remove("Event");
				Session.Add("Event","btnCutrow");
				JSUtil.SubmitForm(this,"parent.frames['frame_b'].flowSet_main_son_b");
				return ;
			}
			if(sender.ToString() == "ToolbarButton - btnYes")
			{
				Session.Remove("Event");
				Session.Add("Event","btnYes");
				JSUtil.SubmitForm(this,"parent.frames['frame_b'].flowSet_main_son_b");				
				return ;
			}
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				Session.Remove("Event");
				Session.Add("Event","btnExit");
				JSUtil.SubmitForm(this,"parent.frames['frame_b'].flowSet_main_son_b");				
			}
		}
	}
}
