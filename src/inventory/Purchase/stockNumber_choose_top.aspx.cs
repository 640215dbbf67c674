/*
 * Toolbar frame of the stock-number chooser: it keeps the current selection and drives the main
 * frame. The main frame re-posts this page with the chosen key in the SelectionNumber query
 * string. The key is stored in ViewState["Selection"], or cleared by the {*null*} marker, and the
 * OK button is enabled only while a key is stored. The search and filter buttons either open a
 * dialog or, when results are already narrowed, reset Session["Event"] to ShowAll and resubmit the
 * main frame.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;
using CrystalDecisions.CrystalReports.Engine;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Purchase
{
	/// <summary>
	/// stockNumber_choose_top 的摘要说明。
	/// </summary>
	public class stockNumber_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");

				Response.End();
			}

			if (Request.QueryString["SelectionNumber"]!=null && Request.QueryString["SelectionNumber"].ToString()!="")
			{
				// Stores the key first, then replaces it with null for the {*null*} marker. The
				// form action is then reset, so later postbacks carry no query string and the
				// stored selection survives them.
				this.ViewState["Selection"]=Request.QueryString["SelectionNumber"];
				if (Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
					this.ViewState["Selection"]=null;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].stockNumber_choose_top.action=\"stockNumber_choose_top.aspx\"");
			}
			if (this.ViewState["Selection"]==null)
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"确定",true);
			}


			// Session["Event"] is not cleared here; the main frame clears it after it has run the
			// query.
			if(Session["Event"] != null )
			{
				switch (Session["Event"].ToString())
				{
					
					case "Search":
						//更改搜搜按钮的显示文本和图标
						ToolbarButton ItemSearch=(ToolbarButton)this.Toolbar1.Items[1];
						ItemSearch.Text="全部";
						ItemSearch.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].stockNumber_choose_main");
						break;
					case "Filter":
						ToolbarButton ItemFilter=(ToolbarButton) this.Toolbar1.Items[2];
						ItemFilter.Text="全部";
						ItemFilter.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].stockNumber_choose_main");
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

		/// <summary>
		/// Buttons are told apart by the sender's string form, which carries the button id.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnQuery")
			{
				// Hands back the stored key the same way a double click in the main frame does.
				Session["thingNumber"]=this.ViewState["Selection"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			ToolbarButton Searchbtn=(ToolbarButton) this.Toolbar1.Items[1];
			if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				// The text 搜索 means no search is active, so the click opens the dialog; any other
				// text means results are narrowed, so the click resets to the full list.
				if(Searchbtn.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"search_dialog.aspx",320,140,"parent.frames[\"frame_top\"].stockNumber_choose_top");
				}
				else
				{
					Searchbtn.Text="搜索";
					Searchbtn.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].stockNumber_choose_main");
				}
				
			}
			ToolbarButton Filterbtn=(ToolbarButton)this.Toolbar1.Items[2];
			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				if(Filterbtn.Text=="筛选")
				{
					JSUtil.OpenDialog(this,"stockNumber_choose_Filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].stockNumber_choose_top");
				}
				else
				{
					Filterbtn.Text="筛选";
					Filterbtn.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].stockNumber_choose_main");
				}
			}
		}
	}
}
