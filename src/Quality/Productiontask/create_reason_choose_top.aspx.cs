/*
 * Runs the toolbar of the reason code picker. It keeps the code picked in the main frame across
 * postbacks in ViewState "thingNumber", and the confirm button copies that value to Session
 * "thingNumber" before closing the window. The search button toggles between opening the search
 * dialog and going back to the full list. Both of its actions work by setting Session "Event" and
 * submitting the main frame's form, and the main frame clears the event once it has handled it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using brametra;
namespace brametra.Quality.Productiontask
{
	/// <summary>
	/// Summary description for create_reason_choose_top.
	/// </summary>
	public class create_reason_choose_top : System.Web.UI.Page
	{
	

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if ((Session["uid"]==null)||(Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}


			// An empty or missing SelectionNumber leaves the stored number unchanged, so ordinary
			// postbacks keep the earlier pick.
			if((Request.QueryString["SelectionNumber"]!=null)
				&&(Request.QueryString["SelectionNumber"].ToString()!=""))
			{
				ViewState["thingNumber"]=Request.QueryString["SelectionNumber"];
				if (Request.QueryString["SelectionNumber"].ToString()=="{*null*}")
				{
					ViewState["thingNumber"]=null;
				}
				
				// Points the form action back at the bare page URL, so later postbacks do not
				// apply the same SelectionNumber again.
				JSUtil.ExecuteBlock(this,
				"parent.frames[\"frame_top\"].create_reason_choose_top.action=\"create_reason_choose_top.aspx\"");
				
	
			}
			// The "确定" confirm button is usable only while a code is stored.
			if (ViewState["thingNumber"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
			}

			if (Session["Event"]!=null)
			{
				// "Search" is not cleared here. The main frame reads and clears it once the submit
				// below reaches it.
				switch (Session["Event"].ToString())
				{
					case "Search":
						ToolbarButton btn;
						// Items[1] is taken to be the search button, here and in
						// Toolbar1_ButtonClick. Its caption "全部" marks that a search result is on
						// show.
						btn=(ToolbarButton)(Toolbar1.Items[1]);
						btn.Text="全部";
						btn.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(
							this,"parent.frames[\"frame_main\"].create_reason_choose_main");

						break;
					default:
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
			// Buttons are told apart by the string the sender returns, in the form "ToolbarButton
			// - id".
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this); 
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				Session["thingNumber"]=ViewState["thingNumber"];

				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			ToolbarButton btn;
			btn=(ToolbarButton)(Toolbar1.Items[1]);
			if (sender.ToString()=="ToolbarButton - btnSearch")
			{
				// The caption holds the toggle state. "搜索" opens the search dialog. Any other
				// caption restores "搜索" and asks the main frame for the full list.
				if (btn.Text=="搜索")
				{
					string url="../Purchasetask/stock_choose_search_dialog.aspx";
					JSUtil.OpenDialog(this,url,240,180,"create_reason_choose_top");
				}
				else
				{
					btn.Text="搜索";	
					btn.ImageUrl="../../images/search.png";

					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(
						this,"parent.frames[\"frame_main\"].create_reason_choose_main");

				}

			}
		}


	}
}
