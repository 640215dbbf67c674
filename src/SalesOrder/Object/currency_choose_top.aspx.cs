/*
 * Drives the toolbar frame of the currency chooser and talks to the main frame through session
 * values and form submits. Confirm stays disabled until the main frame has stored a Selection;
 * confirming copies it to Session["Currency"] and closes the window. The search button toggles
 * between two states. In its "搜索" state it opens a search dialog, and once Session["Event"] reads
 * "Search" it shows "全部" and resubmits the main frame. Clicking it in that state sets "ShowAll" so
 * every currency is listed again.
 */
namespace brametra.SalesOrder.Object
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	public class currency_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if((Session["uid"] == null) || (Session["uid"].ToString() == ""))
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if(!Page.IsPostBack)
			{
				// A fresh load clears any selection left from an earlier use, so confirm starts
				// disabled.
				Session["Selection"] = null;
			}

			if(Session["Selection"] == null )
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
			}	
			if(Session["Event"] != null)
			{
				if(Session["Event"].ToString() == "Search")
				{
					ToolbarButton tlbButton;
					tlbButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
					tlbButton.Text = "全部";
					tlbButton.ImageUrl = "../../images/all.png";
					// Event is left set here; the main frame clears it after running the search.
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].currency_choose_main");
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
			// Buttons are told apart by their string form, which carries the button ID.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnConfirm")
			{
				Session["Currency"] = Session["Selection"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton tlbButton;
				tlbButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(tlbButton.Text == "搜索")
				{
					JSUtil.OpenDialog(this,"../../BaseInfo/UserManage/sys_user_search_dialog.aspx",230,140,"parent.frames[\"frame_top\"].currency_choose_top");
				}
				else
				{

					tlbButton.Text = "搜索";
					tlbButton.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].currency_choose_main");

				}
			}
		}
	}
}
