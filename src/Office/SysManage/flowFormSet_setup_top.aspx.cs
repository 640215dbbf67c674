/*
 * Toolbar frame for the print-option editor. Each button except exit stores a command name in
 * Session["Event"] and submits the form flowFormSet_setup_main in frame_main, whose page switches
 * on that name in Page_Load. Exit clears any pending command and closes the window.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Office.SysManage
{
	/// <summary>
	/// flowFormSet_setup_top 的摘要说明。
	/// </summary>
	public class flowFormSet_setup_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		#region Web 窗体设计器生成的代码
		private void Page_Load(object sender, System.EventArgs e)
		{
		// 在此处放置初始化页的用户代码
		}

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用
		/// 代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
      this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
      this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

    private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
    {
      // Buttons are told apart by the text of sender.ToString(), "ToolbarButton - " followed by
      // the button id, so a renamed button matches no branch.
      if(sender.ToString()== "ToolbarButton - btnExit2" )//关闭窗口
      {
        ViewState.Remove("btn_Event");
        Session.Remove ("Event");
        JSUtil.CloseWindow(this);
      }
      else if(sender.ToString()== "ToolbarButton - btnAddrow" )//添加行
      {
        Session.Remove ("Event");
        // btnAddrow, btnCutrow and Save are the names the editor's Page_Load switches on.
        Session.Add ("Event","btnAddrow");
        JSUtil.SubmitForm(this, "parent.frames['frame_main'].flowFormSet_setup_main");
      }
      else if(sender.ToString()== "ToolbarButton - btnCutrow" )//删除行
      {
        Session.Remove ("Event");
        Session.Add ("Event","btnCutrow");
        JSUtil.SubmitForm(this, "parent.frames['frame_main'].flowFormSet_setup_main");
      }
      else if(sender.ToString()== "ToolbarButton - btnSave2" )//保存
      {
        Session.Remove ("Event");
        Session.Add ("Event","Save");
        JSUtil.SubmitForm(this, "parent.frames['frame_main'].flowFormSet_setup_main");
      }
    }
  }
}
