/*
 * Drives the toolbar frame of the record picker. The main frame submits this page with a
 * SelectionNumber query value, which is kept in ViewState as thingNumber, or cleared when the
 * {*null*} marker arrives; the confirm button is enabled only while a number is held. OK copies
 * thingNumber to Session OddNumber and closes the window with SubmitForm, Cancel just closes it,
 * and the search button either opens the search dialog or, in its 全部 state, has the main frame
 * reload all rows.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;
using brametra;

namespace brametra.inventory.Print
{
	/// <summary>
	/// billofdocument_business_choose_top 的摘要说明。
	/// </summary>
	public class billofdocument_business_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;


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

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
				{
					Response.Redirect ( Request.ApplicationPath+"/PleaseLogin.aspx");
					Response.End();
				}
			if (Request.QueryString["SelectionNumber"] != null && Request.QueryString["SelectionNumber"].ToString() != "")
			{
				ViewState["thingNumber"] = Request.QueryString["SelectionNumber"];
				if (Request.QueryString["SelectionNumber"].ToString() == "{*null*}")
					ViewState["thingNumber"] = null;
				// The form action is reset to the bare page URL so later toolbar postbacks do not
				// resend SelectionNumber and overwrite the value kept in ViewState.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].billofdocument_business_choose_top.action=\"billofdocument_business_choose_top.aspx\"");
			
			}
			
			if (ViewState["thingNumber"] == null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
			}

			// On a Search event the button at Items[1] switches to its 全部 state and the main frame
			// is submitted so it runs the search; the main frame then clears Event.
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton temp1 = (ToolbarButton)this.Toolbar1.Items[1];
						temp1.Text = "全部";
						temp1.ImageUrl =  "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].billofdocument_business_choose_main");
						break;
				}
			}
			
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{						

			if ( sender.ToString() == "ToolbarButton - btnCancel" ) 
				{
				JSUtil.CloseWindow(this);
				return;
				}
			if ( sender.ToString() == "ToolbarButton - btnOK" ) 
				{
				Session["OddNumber"] = ViewState["thingNumber"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				}
	
			// The button's Text serves as its state: 搜索 opens the search dialog, while any other
			// text restores the search look, sets Event to ShowAll and submits the main frame.
			Microsoft.Web.UI.WebControls.ToolbarButton temp = (ToolbarButton)this.Toolbar1.Items[1];
			if ( sender.ToString() == "ToolbarButton - btnSearch" ) 
			{
				if (temp.Text == "搜索")
				{	
					//检索页面：根据左边窗口表格中显示的项目
					JSUtil.OpenDialog(this , "../../Quality/Purchasetask/stock_choose_search_dialog.aspx", 240 , 180 , "billofdocument_business_choose_top" );
				}
				else
				{
					temp.Text = "搜索";
					temp.ImageUrl =  "../../images/search.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].billofdocument_business_choose_main");
				}
			}
		}

	}
}
