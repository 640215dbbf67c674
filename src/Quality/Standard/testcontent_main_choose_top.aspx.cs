/*
 * Runs the toolbar of the top frame in a chooser for 检验内容 entries. It remembers the row last
 * selected in the main frame and enables OK only while there is a selection; OK copies the
 * selection to Session "thingNumber" and closes the window. The selection arrives in the
 * SelectionNumber query value posted by the main frame and is kept in ViewState "Selection".
 * Search and Filter open dialogs, and when a dialog leaves Session "Event" set, this page relabels
 * that button 全部 and resubmits the main frame to run the query.
 */
using System;
using System.Data; //接入数据库使用
using System.Web; 
using System.Web.UI; 
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;//本页新加的引用

using System.Data.SqlClient;

namespace  brametra.Quality.Standard 
{
	public class testcontent_main_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			

			// Requests without a non-empty uid in Session are sent to the login page.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
		
            
			if(Request.QueryString["SelectionNumber"]!=null && Request.QueryString["SelectionNumber"].ToString()!="")
			{
				// Stored as a string array, e.g. "A01;xyz" gives {"A01","xyz"}; the marker
				// {*null*} clears the selection instead.
				ViewState["Selection"]= Request.QueryString["SelectionNumber"].ToString().Split(';');
				if(Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
				{
					ViewState["Selection"]=null;
				}
				// Resets the form action to the bare URL, so later postbacks do not resend the old
				// SelectionNumber and overwrite the stored selection.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].testcontent_main_choose_top.action=\"testcontent_main_choose_top.aspx\"");
			}

			// OK is enabled only while a selection is stored.
			if(ViewState["Selection"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
			}


			// Event is not cleared here; the main frame clears it after running the query.
			// Relabelling item 1 or 2 to 全部 makes the next click of that button take the show-all
			// branch below.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						((ToolbarButton)Toolbar1.Items[1]).Text="全部";
						((ToolbarButton)Toolbar1.Items[1]).ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].testcontent_main_choose_main");
						break;
					case "Filter":
						((ToolbarButton)Toolbar1.Items[2]).Text="全部";
						((ToolbarButton)Toolbar1.Items[2]).ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].testcontent_main_choose_main");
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				
				JSUtil.CloseWindow(this);
			}

			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				// Copies the string array, or null when nothing is selected.
				Session["thingNumber"]=ViewState["Selection"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton currentControl=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(currentControl==null)
					return;
 				// A label of 搜索 opens the search dialog; any other label resets the button and
 				// asks the main frame for all rows through Event "ShowAll".
 				if(currentControl.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../Purchasetask/stock_choose_search_dialog.aspx",240,180,"testcontent_main_choose_top");
				}
				else
				{
					currentControl.Text="搜索";
					currentControl.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].testcontent_main_choose_main");
					return;
				}
			}

			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				ToolbarButton currentControl=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(currentControl==null)
					return;
 
				// A label of 筛选 opens the filter dialog; any other label resets the button and
				// sends ShowAll to the main frame.
				if(currentControl.Text=="筛选")
				{
					JSUtil.OpenDialog(this,"testcontent_main_choose_filter_dialog.aspx",380,310,"testcontent_main_choose_top");

				}
				else
				{
					currentControl.Text="筛选";
					currentControl.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].testcontent_main_choose_main");
				}
				
				
			}
		}

		
	}
}
