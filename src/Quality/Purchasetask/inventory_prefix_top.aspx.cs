/*
 * Toolbar for the prefix chooser. Items[1] switches between 搜索 and 全部 and Items[2] between 筛选 and
 * 全部; the label itself records whether a search or filter is active. 确定 is enabled only while the
 * list frame has set Session["Selection"]. When a Search or Filter event is pending, this frame
 * relabels the matching button and resubmits the list frame, which runs the query and clears the
 * event.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using Microsoft.Web.UI.WebControls;

namespace brametra.Quality.Purchasetask
{
	public class inventory_prefix_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{	
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");		
				Response.End();
			}
			if(!this.Page.IsPostBack)
			{
				// A fresh toolbar starts with no selection, so 确定 stays disabled until a row is
				// picked.
				Session["Selection"]=null;
				if(Session["Group"]!=null)
				{
					this.ViewState["strWhere"] =" 组别='"+Session["Group"].ToString()+"' and  级数='2'  and  禁用='N'";
				}
			}
			if(Session["Selection"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
			}
			// This frame does not clear the event; inventory_prefix_main clears it after running
			// the query.
			if(Session["Event"]!=null)
			{
				ToolbarButton tooBut ;
				switch(Session["Event"].ToString())
				{
					case "Search":
						tooBut=(ToolbarButton)Toolbar1.Items[1];
						tooBut.Text="全部";
						tooBut.ImageUrl =("../../images/all.png");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].inventory_prefix_main");
						break;
					case "Filter":
						tooBut=(ToolbarButton)Toolbar1.Items[2];
						tooBut.Text="全部";
						tooBut.ImageUrl=("../../images/all.png");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].inventory_prefix_main");
						break;
					default:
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
			// Buttons are identified by sender.ToString(), which yields "ToolbarButton - "
			// followed by the button id.
			if(sender.ToString()=="ToolbarButton - btn_Exit")
			{
				JSUtil.CloseWindow(this);;
				return;
			}
			if(sender.ToString()=="ToolbarButton - btn_Confirm")
			{
				// The list selection is copied to thingNumber, the same key the list's
				// double-click sets.
				Session["thingNumber"]=Session["Selection"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);	
			}
			ToolbarButton tooBut ;
			tooBut=(ToolbarButton)Toolbar1.Items[1];
			if(sender.ToString()=="ToolbarButton - btn_Search")
			{
				// The label decides the action: 搜索 opens the search dialog, and any other label
				// means a search result is showing, so the button resets to list all rows.
				if(tooBut.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../Purchasetask/stock_choose_search_dialog.aspx",240,180,"parent.frames[\"frame_top\"].inventory_prefix_top");
				}
				else
				{
					tooBut.Text="搜索";
					tooBut.ImageUrl =("../../images/search.png");
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].inventory_prefix_main");
				}
				return;
			}
			tooBut=(ToolbarButton)Toolbar1.Items[2];
			if(sender.ToString()=="ToolbarButton - btn_Filter")
			{
				if(tooBut.Text=="筛选")
				{
					// The base group condition is passed to the filter dialog.
					Session["SelectIF"]=this.ViewState["strWhere"];
					JSUtil.OpenDialog(this,"inventory_prefix_filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].inventory_prefix_top");
				}
				else
				{
					tooBut=(ToolbarButton)Toolbar1.Items[2];
					tooBut.Text="筛选";
					tooBut.ImageUrl =("../../images/filter.png");
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].inventory_prefix_main");
				}
			}
		}

	}
}
