/*
 * Runs the toolbar of the item selection dialog. Each button sets a session value and submits the
 * form named Item in the sibling frame frame_main. The Item page there reads Event and Checked
 * from the session.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
	
namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// Item_top 的摘要说明。
	/// </summary>
	public class Item_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
					{
						// The search button is taken to be the first toolbar item. After a search
						// its label becomes "全部" and the main frame is submitted again.
						ToolbarButton tb = (ToolbarButton)Toolbar1.Items[0];
						((ToolbarLabel)tb).Text = "全部";
						((ToolbarLabel)tb).ImageUrl = "../../images/all.png";
						
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].Item");
						break;
					}
					default:
						break;
				}
			}		

		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btn_Exit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btn_Search")
			{
				ToolbarButton tb = (ToolbarButton)Toolbar1.Items[0];
				// As in define_top, the label is the state. "搜索" opens the search dialog. Any
				// other text restores the label and asks the Item page to show the default
				// selection again.
				if(((ToolbarLabel)tb).Text=="搜索")
				{
					JSUtil.OpenDialog(this, "search_dialog.aspx", 400, 300, "Item_top");
				}
				else
				{
					((ToolbarLabel)tb).Text = "搜索";
					((ToolbarLabel)tb).ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowSelected");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].Item");
				}
			}
			else if(sender.ToString()=="ToolbarButton - btn_Save")
			{
				// Checked makes the Item page gather the ticked codes into Session["CheckID"] and
				// close its window.
				Session.Add("Checked","OK");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].Item");
			}
		}

	}
}
