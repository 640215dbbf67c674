/*
 * Drives the toolbar frame of the detail-row dialog. It enables or disables the 增加, 删除 and 确定
 * buttons together, depending on whether Session["ToolbarEnable"] holds "ToolbarEnable". Any click
 * other than cancel stores the action in Session["Event"] and submits the form in frame_main,
 * whose page reads and then clears that event.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Quality.Standard
{
	public class testcontent_sontable_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if( Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				Response.Redirect(Request.ApplicationPath+ "/PleaseLogin.aspx") ; 
				Response.End();
			}
			if (Session["ToolbarEnable"]!=null && Session["ToolbarEnable"].ToString()=="ToolbarEnable")
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"增加",true);		
				UIUtil.EnableToolbarButton(this.Toolbar1,"删除",true);			
				UIUtil.EnableToolbarButton(this.Toolbar1,"确定",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"增加",false);		
				UIUtil.EnableToolbarButton(this.Toolbar1,"删除",false);			
				UIUtil.EnableToolbarButton(this.Toolbar1,"确定",false);
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
			// Buttons are told apart by sender.ToString(), e.g. "ToolbarButton - btnCancel", so
			// renaming a button id breaks the match.
			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}	
			if (sender.ToString()=="ToolbarButton - btnDelete")
			{
				// Session["Event"] must be set before the submit, because the main frame's
				// Page_Load dispatches on it.
				Session["Event"]="Delete";		
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].testcontent_sontable_main");			
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnAdd")
			{
				Session["Event"]="Add";		
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].testcontent_sontable_main");	
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnOK")
			{
				if (sender.ToString()=="ToolbarButton - btnOK")
				{
					Session["Event"]="OK";		
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].testcontent_sontable_main");
				}
				return;
			}
		}
	}
}
