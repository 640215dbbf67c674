/*
 * Drives the toolbar frame of the sales-order price editor. It coordinates with the edit_main form
 * in frame_main purely through Session keys. Each load first checks for a logged-in user. It then
 * consumes one-shot flags left by other pages to open dialogs, toggle the btnUrgeData button or
 * switch a button into its "all" state. Button clicks in turn write flags such as Event, strFilter
 * and strUrgeData and submit the main frame's form. The order of the flag checks matters, because
 * several of them return early and leave later flags for a subsequent load.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// edit_top 的摘要说明。
	/// </summary>
	public class edit_top : Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{	
			// Without a user id in Session the request is sent to the login page, and Response.End
			// stops any further processing.
			if(Session["uid"]==null  || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
            {
                //权限控制
                UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "407");
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnUrgeData", false);
            }

			// The filter table is moved to the "tblShowBom" key and its flag is cleared before the
			// filter dialog opens, and this frame's own form is then resubmitted. Returning here
			// leaves any other pending flags for the next load.
			if (Session["tblShowFilter"]!=null) 
			{
				DataTable dt=(DataTable)Session["tblShowFilter"];
				Session.Add("tblShowBom",dt);
				Session.Remove("tblShowFilter");
				JSUtil.OpenDialog(this,"edit_filter_dialog.aspx",380,285,"edit_top");
				JSUtil.SubmitForm(this,"edit_top");
				return;
			}

			// This is a one-shot flag: it is removed and btnUrgeData is disabled, then the 560x430
			// urge-data dialog opens and the main frame is resubmitted.
			if (Session["strOpenDialog"]!=null)
			{
				Session.Remove("strOpenDialog");
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnUrgeData", false);
				JSUtil.OpenDialog(this,"edit_urgedata.aspx",560,430);
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].edit_main");
				return;
			}

            // This branch does not return, so a pending Event is still handled on the same load.
            if (Session["EnableUrgeData"] != null)
            {
                Session.Remove("EnableUrgeData");
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnUrgeData", true);

            }

            // Unlike the enable flag, this one returns, so any Event in Session is not processed
            // on this load.
            if (Session["EnableToolbar_DeleteUrgeDate"] != null)
            {
                Session.Remove("EnableToolbar_DeleteUrgeDate");
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnUrgeData", false);
                return;
            }

			// Event is read here but not removed. After a search or filter, the matching button
			// takes the "all" caption and icon, so its next click resets the view instead of
			// opening a dialog.
			if (Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton b1=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						b1.Text="全部";
						b1.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].edit_main");
						break;
					case "Filter":
						Microsoft.Web.UI.WebControls.ToolbarButton b2=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						b2.Text="全部";
						b2.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].edit_main");
						break;
				}
			}
			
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
            this.ID = "edit_top";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	
		/// <summary>
		/// Buttons are identified by the sender's ToString text in the form "ToolbarButton -
		/// &lt;id&gt;", and each branch returns once it has handled its button.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnSearch")
			{
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnUrgeData", false);
                Microsoft.Web.UI.WebControls.ToolbarButton b1 = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				if (b1==null)
				{
					return;
				}

				// With the search caption showing, the search dialog opens. Any other caption,
				// which is the "all" state set in Page_Load, restores the search caption and posts
				// Event=ShowAll to the main frame.
				if (b1.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"edit_top");
					JSUtil.SubmitForm(this,"edit_top");
				}
				else
				{
					b1.Text="搜索";
					b1.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].edit_main");
				}
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnFilter")
			{	
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnUrgeData", false);
                Microsoft.Web.UI.WebControls.ToolbarButton b1=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if (b1==null)
				{
					return;
				}

				// With the filter caption showing, the main frame is asked to filter through
				// strFilter. Otherwise the caption is restored and ShowAll is posted, as with
				// search.
				if (b1.Text=="筛选")
				{
					Session.Add("strFilter","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].edit_main");				
				}
				else
				{
					b1.Text="筛选";
					b1.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].edit_main");
				}
				return;
			}

            if (sender.ToString() == "ToolbarButton - btnUrgeData")
			{
                Session.Add("strUrgeData", "yes");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].edit_main");				
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnHelp")
			{
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnUrgeData", false);
                // Help is looked up in order: a static file under the application's help folder,
                // then a database entry shown through CommonPage/help.aspx, and if neither exists
                // an alert shows message 1400.
                if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Price\\edit.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Price/edit.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("SalesOrder/Price/edit.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Price/edit.aspx",250);
					}
					else
					{						
						ZenberiaDataBase hx=new ZenberiaDataBase();
						JSUtil.Alert(this,hx.Info(1400));	
					}					
				}
				return;
			}			
		}
	}
}
