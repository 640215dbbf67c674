/*
 * Drives the toolbar above the order list frame. The search button's label is its state: "搜索"
 * opens a search dialog, while "全部" resets to the full list by putting "ShowAll" in Session
 * "Event" and submitting the list frame. When a request arrives with Session "Event" set to
 * "Search", the label switches to "全部" and the list frame is submitted. The event is left in
 * Session for that frame, which clears it.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;  
using brametra ;
namespace brametra.Production.Complete
{
	public class rolecomplete_chooseOrderer_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		//# 完工入库 - 选择生产订单 
		private void Page_Load(object sender, System.EventArgs e)
		{

			if(Session["Event"]!=null)
			{
		
				string sEvent = Session["Event"].ToString();
				switch (sEvent)
				{
						#region //当搜索方式改变时，方式显示因同步
					case "Search":
					{

						ToolbarButton  btn_Search=UIUtil.GetToolbarButtonByID (Toolbar1,"btnSearch");
						if (btn_Search == null)
						{
							// Without the button there is nothing to sync, so the list frame is
							// not submitted either.
							return ;
						}
								
			
						((ToolbarLabel)btn_Search).Text ="全部";
						((ToolbarLabel)btn_Search).ImageUrl ="../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames['frame_main'].rolecomplete_chooseOrderer_frame");
					}
						break;
					#endregion
					
				}
			}
		}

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



		//对Toolbar中的事件进行相应处理
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text of sender.ToString(), so this depends on that
			// exact format.
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				// Dropping the event keeps a pending action from replaying before the parent
				// closes.
				Session.Remove("Event");
				JSUtil.CloseParent(this);
			}
			if(sender.ToString() =="ToolbarButton - btnSearch")
			{
					#region 对btnSearch图片，显示文件说明及图片进行同时显示
				ToolbarButton  btn_Search=UIUtil.GetToolbarButtonByID (Toolbar1,"btnSearch");
				if (btn_Search == null)
				{
					return ;
				}
								
				// "搜索" means the list is unfiltered, so the search dialog opens; any other label
				// resets the list.
				if (((ToolbarLabel)btn_Search).Text =="搜索")
				{
					JSUtil.OpenDialog(this,"rolemateriel_searchdate_dialog.aspx",220,140,"rolecomplete_chooseOrderer_top");
				}
				else
				{
					((ToolbarLabel)btn_Search).Text ="搜索";
					((ToolbarLabel)btn_Search).ImageUrl ="../../images/search.png";
					Session.Add("Event","ShowAll");
				
					JSUtil.SubmitForm(this, "parent.frames['frame_main'].rolecomplete_chooseOrderer_frame");
				}
								
				#endregion
			}

		}

		
	}
}
