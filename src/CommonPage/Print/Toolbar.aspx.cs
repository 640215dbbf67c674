/*
 * Acts as a remote control for the frame named main in the parent window: every toolbar button and
 * zoom choice makes JSUtil.SubmitForm submit that frame's first form to ContentView.aspx with an
 * action in the query string, so the work runs in the other frame's request. The exit button
 * closes the window through JSUtil.CloseWindow.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Microsoft.Web.UI.WebControls;

using brametra.CommonUtility;

namespace brametra.CommonPage.Print
{
	/// <summary>
	/// Toolbar 的摘要说明。
	/// </summary>
	public class Toolbar : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar theToolbar;
		protected Microsoft.Web.UI.WebControls.ToolbarDropDownList m_ddlZoomFactor;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Attached on every load, postbacks included, which is early enough because change
			// events are raised after Load.
			m_ddlZoomFactor.SelectedIndexChanged += new System.EventHandler(this.m_ddlZoomFactor_SelectedIndexChanged);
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
			this.theToolbar.ButtonClick += new System.EventHandler(this.theToolbar_ButtonClick);
			this.theToolbar.CheckChange += new System.EventHandler(this.theToolbar_CheckChange);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void theToolbar_ButtonClick(object sender, System.EventArgs e)
		{
			// Cast the event source as a ToolbarItem object.
			ToolbarButton theSelectedToolbarItem = (ToolbarButton) sender;
			// Specify the operation based on the ToolbarItem ID based on nav or drop list.
			switch( theSelectedToolbarItem.Text )
			{
				case "打印":
					// Selects the fourth zoom entry before printing; setting SelectedIndex in code
					// does not raise SelectedIndexChanged.
					m_ddlZoomFactor.SelectedIndex = 3;
					JSUtil.SubmitForm(this,"parent.frames['main'].document.forms[0]", "ContentView.aspx?action=print");
					break;

				case "下一页":
					JSUtil.SubmitForm(this,"parent.frames['main'].document.forms[0]", "ContentView.aspx?action=nextPage");
					break;

				case "上一页":
					JSUtil.SubmitForm(this,"parent.frames['main'].document.forms[0]", "ContentView.aspx?action=previousPage");
					break;

				case "预览":
					JSUtil.SubmitForm(this,"parent.frames['main'].document.forms[0]", "ContentView.aspx?action=showAll");
					break;

				case "首页":
					JSUtil.SubmitForm(this,"parent.frames['main'].document.forms[0]", "ContentView.aspx?action=firstPage");
					break;

				case "末页":
					JSUtil.SubmitForm(this,"parent.frames['main'].document.forms[0]", "ContentView.aspx?action=lastPage");
					break;

				case "输出":
					JSUtil.SubmitForm(this,"parent.frames['main'].document.forms[0]", "ContentView.aspx?action=output");
					break;
				case "退出":
					JSUtil.CloseWindow( this );
					break;
			}
    
		}

		private void theToolbar_CheckChange(object sender, System.EventArgs e)
		{
		}

		private void m_ddlZoomFactor_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The selected item's Value is what goes out as zoomFactor.
			JSUtil.SubmitForm(this,"parent.frames['main'].document.forms[0]", "ContentView.aspx?action=zoom&zoomFactor="+m_ddlZoomFactor.SelectedItem.Value); 
		}

	}
}
