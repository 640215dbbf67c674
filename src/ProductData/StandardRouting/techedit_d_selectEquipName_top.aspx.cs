/*
 * Drives the toolbar above the equipment list. The Search and Filter buttons open their dialogs
 * while they carry the captions 搜索 and 筛选. Once a dialog has set Session xEvent, Page_Load
 * recaptions the matching button to 全部 and submits the main frame's form, so
 * techedit_d_selectEquipName_main runs the query. Clicking a 全部 button restores its caption and
 * requests ShowAll the same way.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Microsoft.Web.UI.WebControls;
using brametra;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// Summary description for techedit_d_selectEquipName_top.
	/// </summary>
	public class techedit_d_selectEquipName_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		
		#region 事件处理

		private void Page_Load (object sender, EventArgs e)
		{
			if ((Session["uid"]==null)||(Session["uid"].ToString() == ""))//显然没有登录,
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// xEvent is only read here, and the main page clears it after its query. A missing
			// button ends the load early without submitting.
			if(Session["xEvent"]!=null)//清除文字定义
			{
				ToolbarButton theBtn;
				switch (Session["xEvent"].ToString())
				{
					case "Search":
						theBtn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						if (theBtn==null) return;
						theBtn.Text="全部";
						theBtn.ImageUrl="../../images/all.png";
						brametra.JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techedit_d_selectEquipName_main");
						break;
					case "Filter":
						theBtn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						if (theBtn==null) return;
						theBtn.Text="全部";
						theBtn.ImageUrl="../../images/all.png";
						brametra.JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techedit_d_selectEquipName_main");
						break;
					default:
						break;
				}//end switch
			}
		}

		#region Web 窗体设计器生成的代码

		override protected void OnInit (EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent ();
			base.OnInit (e);
		}

		private void InitializeComponent ()
		{   
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new EventHandler(this.Page_Load);
		}
		#endregion

		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Exit closes the window; the checks below still run, but none can match this sender.
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				brametra.JSUtil.CloseWindow(this);
			}//end if
			
			ToolbarButton theBtn;
			// The caption is the button's state: 搜索 opens the search dialog, and any other caption
			// means the results are narrowed, so the click shows everything again.
			if (sender.ToString()=="ToolbarButton - btnSearch")//不能更改id为btnSearch
			{
				theBtn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if (theBtn.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"user_search_dialog.aspx",300,200,"techedit_d_selectEquipName_top");
				}
				else//如果为"全部时"则
				{
					// Restores the search caption and icon, then asks the main page for all rows
					// by setting xEvent to ShowAll and submitting its form.
					theBtn.Text="搜索";
					theBtn.ImageUrl="../../images/search.png";
					//设置开启新窗口的事件
					Session.Add("xEvent","ShowAll");

					//刷新
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techedit_d_selectEquipName_main");
				}//end if
			}//end if 的search判断

			if (sender.ToString()=="ToolbarButton - btnFilter")
			{
				theBtn=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				// Works the same way for filtering: 筛选 opens the filter dialog, and any other
				// caption drops the filter by requesting ShowAll.
				if (theBtn.Text=="筛选")
				{
					JSUtil.OpenDialog(this,"techedit_d_selectEquipName_filter_dialog.aspx",500,400,"techedit_d_selectEquipName_top");
				}
				else//取消筛选
				{
					theBtn.Text="筛选";
					theBtn.ImageUrl="../../images/filter.png";
					//设置开启新窗口的事件
					Session.Add("xEvent","ShowAll");
					
					//刷新
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].techedit_d_selectEquipName_main");
				}//end if
			}//end if 的filter判断		

		}
	}
}
