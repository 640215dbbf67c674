/*
 * Toolbar page that drives the work-center grid page in the frame_main frame by setting session
 * flags and resubmitting that page's form. Search opens a search dialog. When a Search event comes
 * back, the first button turns into 全部 and the main page shows the filtered rows. Pressing 全部 sets
 * Event to ShowSelected and brings back the 搜索 caption. Save sets Checked, so the main page
 * returns the ticked keys and closes.
 */
namespace brametra.BaseInfo.ProductInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	
	/// <summary>
	/// Summary description for Remark_Work_Center_top.
	/// </summary>
	public class Remark_Work_Center_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null||Session["uid"].ToString()=="") 
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// Event is not cleared here; the main page clears it after acting on it, and this page
			// only reacts to Search.
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
						ToolbarButton button1=(ToolbarButton)Toolbar1.Items[0];
						button1.Text="全部";
						button1.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].Remark_Work_Center");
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, which includes the button ID.
			if (sender.ToString()=="ToolbarButton - btn_Exit")
			{
				JSUtil.CloseWindow(this);
			}
		
			if (sender.ToString()=="ToolbarButton - btn_Search")
			{
				ToolbarButton button1=(ToolbarButton)Toolbar1.Items[0];
				// The first button's caption stores the toggle state: 搜索 opens the dialog, and any
				// other caption returns to showing all rows.
				if (button1.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../UserManage/sys_user_search_dialog.aspx",400,300,"Remark_Work_Center_top");
				}
				else
				{
					button1.Text="搜索";
					button1.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowSelected");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].Remark_Work_Center");
				}
			}

			if (sender.ToString()=="ToolbarButton - btn_Save")
			{
				Session.Add("Checked","OK");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].Remark_Work_Center");
			}

		}
	}
}
