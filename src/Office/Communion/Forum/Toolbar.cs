/*
 * Banner-frame toolbar for the forum. On load it applies the enable/disable and mode flags that
 * Main.ChangeToolbarState submits as repeated action values. On a click it stores a command word
 * in Session["action"] and submits the main frame's form, so Main.aspx runs that command on its
 * next load. Search is the exception: it opens the Search dialog directly.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.Communion.Forum
{
	/// <summary>
	/// Toolbar 的摘要说明。
	/// </summary>
	public class Toolbar : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar m_toolbar;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Request["action"] != null)
			{
				// Repeated action=... keys come back from Request[] joined by commas, so they are
				// split here; words not listed below are ignored.
				string [] arrActions = Request["action"].Split(',');
				foreach(string strAction in arrActions)
				{
					switch(strAction)
					{
					case "EnableWriteNew":
						UIUtil.EnableToolbarButton(m_toolbar, "发表文章", true);
						break;
					case "DisableWriteNew":
						UIUtil.EnableToolbarButton(m_toolbar, "发表文章", false);
						break;
					case "EnableReply":
						UIUtil.EnableToolbarButton(m_toolbar, "回复文章", true);
						break;
					case "DisableReply":
						UIUtil.EnableToolbarButton(m_toolbar, "回复文章", false);
						break;
					// Uses the same text pair as the 主题模式 click case below, so the button shows
					// the same label whether the mode was set by a click or by Main.
					case "ThemeMode":
						UIUtil.ChangeToolbarButtonText(m_toolbar, "主题模式", "一般模式");
						break;
					case "NormalMode":
						UIUtil.ChangeToolbarButtonText(m_toolbar, "一般模式", "主题模式");
						break;
					case "EnableChangeMode":
						// The mode button is found by its ID because its text alternates between
						// the two mode names.
						UIUtil.EnableToolbarButtonByID(m_toolbar, "m_changeMode", true);
						break;
					case "DisableChangeMode":
						UIUtil.EnableToolbarButtonByID(m_toolbar, "m_changeMode", false);
						break;
					case "EnableSearch":
						UIUtil.EnableToolbarButton(m_toolbar, "版内查询", true);
						break;
					case "DisableSearch":
						UIUtil.EnableToolbarButton(m_toolbar, "版内查询", false);
						break;
					case "EnableRefresh":
						UIUtil.EnableToolbarButton(m_toolbar, "刷新", true);
						break;
					case "EnableEdit":
						UIUtil.EnableToolbarButton(m_toolbar, "修改文章", true);
						break;
					case "DisableEdit":
						UIUtil.EnableToolbarButton(m_toolbar, "修改文章", false);
						break;
					case "EnableDelete":
						UIUtil.EnableToolbarButton(m_toolbar, "删除文章", true);
						break;
					case "DisableDelete":
						UIUtil.EnableToolbarButton(m_toolbar, "删除文章", false);
						break;
					}
				}
			}
		}
		#region Web Form Designer generated code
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
			this.m_toolbar.ButtonClick += new System.EventHandler(this.m_toolbar_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void m_toolbar_ButtonClick(object sender, System.EventArgs e)
		{
			Microsoft.Web.UI.WebControls.ToolbarButton button = (Microsoft.Web.UI.WebControls.ToolbarButton)sender;
			// Most buttons only set Session["action"] and submit the main frame's form. 版内查询
			// instead opens Search.aspx with Main.aspx?action=Search as the return target and sets
			// no Session action.
			switch(button.Text)
			{
				case "发表文章":
					Session["action"] = "WriteNew";
					JSUtil.SubmitForm(this, "parent.frames['main'].document.forms[0]");
					break;
				case "刷新":
					Session["action"] = "Refresh";
					JSUtil.SubmitForm(this, "parent.frames['main'].document.forms[0]");
					break;
				case "主题模式":
					Session["action"] = "ThemeMode";
					// Relabeling here shows the switch at once, before Main's PreRender sends the
					// mode back.
					UIUtil.ChangeToolbarButtonText(m_toolbar, "主题模式", "一般模式");
					JSUtil.SubmitForm(this, "parent.frames['main'].document.forms[0]");
					break;
				case "一般模式":
					Session["action"] = "NormalMode";
					UIUtil.ChangeToolbarButtonText(m_toolbar, "一般模式", "主题模式");
					JSUtil.SubmitForm(this, "parent.frames['main'].document.forms[0]");
					break;
				case "回复文章":
					Session["action"] = "Reply";
					JSUtil.SubmitForm(this, "parent.frames['main'].document.forms[0]");
					break;
				case "版内查询":
					JSUtil.OpenDialogWithFrame(this, "版内查询", "/Office/Communion/Forum/Search.aspx", 330, 220, "parent.frames['main'].document.forms[0]", "Main.aspx?action=Search");
					break;
				case "修改文章":
					Session["action"] = "Edit";
					JSUtil.SubmitForm(this, "parent.frames['main'].document.forms[0]");
					break;
				case "删除文章":
					Session["action"] = "Delete";
					JSUtil.SubmitForm(this, "parent.frames['main'].document.forms[0]");
					break;
			}
		}
	}
}
