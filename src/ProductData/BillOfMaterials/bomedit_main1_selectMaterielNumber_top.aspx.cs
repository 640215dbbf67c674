/*
 * Runs the toolbar frame of the material selector and drives the main frame through session state
 * and form submits. Toolbar1_ButtonClick tells buttons apart by the sender's text. Exit closes the
 * window. Search or Filter either opens its dialog or, when its caption reads 全部, restores the
 * normal caption, sets Session["xEvent"] to ShowAll and submits the main frame's form. Page_Load
 * reacts to a pending Search or Filter by switching that button to 全部 and submitting the main
 * frame, whose page runs the query and clears the event.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Microsoft.Web.UI.WebControls;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// Summary description for bomedit_main1_selectMaterielNumber_top.
	/// </summary>
	public class bomedit_main1_selectMaterielNumber_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;


		// 页面装载时调用
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// This page only reads xEvent; the main frame's page clears it once handled. If the
			// button is not found, the load ends without submitting.
			if (Session["xEvent"]!=null)
			{
				switch (Session["xEvent"].ToString())
				{
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton search_ToolbarButton = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
						if (search_ToolbarButton == null)
						{
							return;
						}
						// The caption 全部 marks that a narrowed list is showing; the next click on
						// this button uses it to go back to the full list.
						search_ToolbarButton.Text = "全部";
						search_ToolbarButton.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].bomedit_main1_selectMaterielNumber_main");
						break;
					case "Filter":
						Microsoft.Web.UI.WebControls.ToolbarButton filter_ToolbarButton = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnFilter");
						if (filter_ToolbarButton == null)
						{
							return;
						}
						filter_ToolbarButton.Text = "全部";
						filter_ToolbarButton.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].bomedit_main1_selectMaterielNumber_main");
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
			// The sender's ToString text has the form "ToolbarButton - " followed by the button
			// ID.
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton search_ToolbarButton = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
	
				// The caption holds the button's state: 搜索 means no search is active, so the
				// dialog opens; any other caption clears the search.
				if (search_ToolbarButton.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"main1user_search_dialog.aspx",220,96,"bomedit_main1_selectMaterielNumber_top");

				}
				else
				{
					search_ToolbarButton.Text = "搜索";
					search_ToolbarButton.ImageUrl = "../../images/search.png";
					// ShowAll makes the main frame list every material with the current fields and
					// order.
					Session.Add("xEvent","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].bomedit_main1_selectMaterielNumber_main");	
				}
			}
			if (sender.ToString() == "ToolbarButton - btnFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton filter_ToolbarButton = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnFilter");
				// The caption 筛选 means no filter is active, so the filter dialog opens; otherwise
				// the filter is cleared the same way as a search.
				if (filter_ToolbarButton.Text == "筛选")
				{
					JSUtil.OpenDialog(this,"main1user_filter_dialog.aspx",360,295,"bomedit_main1_selectMaterielNumber_top");
				}
				else
				{
					filter_ToolbarButton.Text = "筛选";
					filter_ToolbarButton.ImageUrl = "../../images/filter.png";
					Session.Add("xEvent","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].bomedit_main1_selectMaterielNumber_main");						
				}
			}
		}
	}
}
