/*
 * A toolbar page that drives the calculation frames. Calculate, Reset and Exit each write a flag
 * string into session and then submit the queryhow02 form in frame02, which reads and clears that
 * flag on its next load. Help opens a help window or shows a message instead.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.PlanManage.MpsPrint
{
	/// <summary>
	/// queryhow01 的摘要说明。
	/// </summary>
	public class queryhow01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			// Buttons are told apart by the text of sender.ToString(), so a button whose text
			// matches no case is ignored.
			switch(sender.ToString())
			{
				case "ToolbarButton - btnCalculate":
		Session.Add("Calculate_mpsprintqueryhow","Calculate");
		JSUtil.SubmitForm(this,"parent.frames['frame02'].queryhow02");
					break;
				case "ToolbarButton - btnReset":
		Session.Add("Reset_mpsprintqueryhow","Reset");
		JSUtil.SubmitForm(this,"parent.frames['frame02'].queryhow02");
					break;
				case "ToolbarButton - btnHelp":
		// The help lookup falls back in order: first a static page under the help folder, then a
		// help record that the database knows, served through Help.aspx, and finally database
		// message 1400 shown as an alert.
		if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+ @"\help\PlanManage\MpsPrint\queryhow.htm"))
			JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/PlanManage/MpsPrint/queryhow.htm",250);
		else if(DBUtil.IsHelpExists("PlanManage/MpsPrint/queryhow.aspx"))
			JSUtil.OpenIEWindowRight( this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MpsPrint/queryhow.aspx",250 );
		else
			JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					break;
				case "ToolbarButton - btnExit":
		Session.Add("Exit_mpsprintqueryhow","Exit");
		JSUtil.SubmitForm(this,"parent.frames['frame02'].queryhow02");
					break;
			}
		}
	}
}
