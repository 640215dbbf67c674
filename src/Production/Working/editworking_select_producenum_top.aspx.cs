/*
 * Runs the picker window's toolbar and keeps its search button in step with the list in
 * frame__main. btnSearch toggles: when labelled 搜索 it opens a search dialog, otherwise it resets
 * itself and posts ShowAll to the list. A session Event of Search relabels the button 全部 and
 * submits the list form, which runs the search and clears Event.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using System.Security.Principal;
 
using Microsoft.Web.UI.WebControls;

namespace brametra.Production.Working
{
	public class editworking_select_producenum_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;			
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Event"]!=null)
			{	
				switch(Session["Event"].ToString())
				{
					case "Search":
					{
						ToolbarButton tb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");	
						// If the button is missing, the list form is not submitted.
						if(tb==null)
							return;
						tb.Text="全部";
						tb.ImageUrl="../../images/all.png";			
						JSUtil.SubmitForm(this,"parent.frames[\"frame__main\"].editworking_select_producenum_main");
					break;
					}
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
			// Buttons are told apart by the text their ToString returns, so renaming a button ID
			// changes these strings.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				Session.Remove("Event");
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton tb=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");	
				if(tb==null)
					return;
				if(tb.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"create_searchdate_dialog.aspx",220,140,"editworking_select_producenum_top");
				}
				else
				{
					tb.Text="搜索";
					tb.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame__main\"].editworking_select_producenum_main");
				}
			}
		}
	}
}
