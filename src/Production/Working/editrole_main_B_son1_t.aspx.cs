/*
 * Toolbar frame for the son1 grid editor. Each handled button stores its own name in
 * Session["Event"], then submits the editrole_main_B_son1_b form in frame frame_main_B_son1_b,
 * whose Page_Load reads that value, acts on it once and removes it.
 */
namespace brametra.Production.Working
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls ;
	using System.Data.SqlClient ;
	using Microsoft.Web.UI.WebControls ;

	/// <summary>
	///	editrole_main_B_son1_t 的摘要说明。
	/// </summary>
	public class editrole_main_B_son1_t : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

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

			//添加状态
			if(sender.ToString()=="ToolbarButton - btnAddrow")
			{
				Session.Remove ("Event");
				// The old value is removed before the new one is added, so exactly one pending
				// event is stored when the grid form is submitted.
				Session.Add ("Event","btnAddrow");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_B_son1_b'].editrole_main_B_son1_b");
			}
		
			//删除状态
			if(sender.ToString()=="ToolbarButton - btnCutrow")
			{
				Session.Remove ("Event");
				Session.Add ("Event","btnCutrow");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_B_son1_b'].editrole_main_B_son1_b");
			}

			//暂存状态
			if(sender.ToString()=="ToolbarButton - btnYes")
			{
				Session.Remove ("Event");
				Session.Add ("Event","btnYes");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_B_son1_b'].editrole_main_B_son1_b");
			}

			//退出状态
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				Session.Remove ("Event");
				Session.Add ("Event","btnExit");
				JSUtil.SubmitForm(this,"parent.frames['frame_main_B_son1_b'].editrole_main_B_son1_b");
			}
		}
	}
}
