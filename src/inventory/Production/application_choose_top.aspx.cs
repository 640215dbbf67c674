/*
 * Runs the toolbar of a chooser window whose main frame holds the form application_choose_main.
 * The confirm button stays disabled until Session["Selection"] holds a value. The search and
 * filter buttons each switch between opening their dialog and restoring the full list. State
 * passes through the session: when Session["Event"] is "Search" or "Filter", Page_Load relabels
 * the matching button and resubmits the main frame, and the restoring click writes "ShowAll" for
 * that frame. Confirm copies the selection to Session["thingNumber"] and closes the window with a
 * returnValue of "SubmitForm".
 */
namespace brametra.inventory.Production
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.SessionState;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;    

	public class application_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;	

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if (!Page.IsPostBack)
			{
				// A fresh load drops any selection left from an earlier use of the window, so
				// confirm starts disabled.
				Session["Selection"]=null;
			}

			if (Session["Selection"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
			}

			// Session["Event"] is read but never cleared here, so every load of this frame while
			// it is set relabels the button and resubmits the main frame.
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search" :
						// Items[1] is the search button; its label "全部" marks the state that
						// Toolbar1_ButtonClick tests.
						Microsoft.Web.UI.WebControls.ToolbarButton btnSearch=(Microsoft.Web.UI.WebControls.ToolbarButton)this.Toolbar1.Items[1];
						btnSearch.Text="全部";
						btnSearch.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].application_choose_main");
						break;
					case "Filter" :
						Microsoft.Web.UI.WebControls.ToolbarButton btnFilter=(Microsoft.Web.UI.WebControls.ToolbarButton)this.Toolbar1.Items[2];
						btnFilter.Text="全部";
						btnFilter.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].application_choose_main");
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
			// Buttons are told apart by comparing sender.ToString() with "ToolbarButton - "
			// followed by the button ID.
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			// Confirm has no return, so control falls through the later checks, none of which
			// match this button.
			if (sender.ToString()=="ToolbarButton - btnConfirm")
			{				
				Session["thingNumber"]=Session["Selection"];
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}

			Microsoft.Web.UI.WebControls.ToolbarButton tmpBtn=(Microsoft.Web.UI.WebControls.ToolbarButton)this.Toolbar1.Items[1];

			if (sender.ToString()=="ToolbarButton - btnSearch")
			{
				// With the label "搜索" the click opens the search dialog and passes this frame's
				// form as the one to resubmit. After a search, Page_Load has changed the label to
				// "全部", and the click instead restores it and asks the main frame to show all
				// rows.
				if (tmpBtn.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../Purchase/search_dialog.aspx",280,120,"parent.frames[\"frame_top\"].application_choose_top");
				}
				else
				{
					tmpBtn.Text="搜索";
					tmpBtn.ImageUrl="../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].application_choose_main");
				}				
				return;
			}

			tmpBtn=(Microsoft.Web.UI.WebControls.ToolbarButton)this.Toolbar1.Items[2];

			if (sender.ToString()=="ToolbarButton - btnFilter")
			{
				if (tmpBtn.Text=="筛选")
				{
					// ViewState["strID"] is handed to the filter dialog through
					// Session["SelectIF"].
					Session["SelectIF"]=this.ViewState["strID"];
					JSUtil.OpenDialog(this,"application_choose_filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].application_choose_top");
				}
				else
				{
					tmpBtn.Text="筛选";
					tmpBtn.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].application_choose_main");
				}				
			}
		}
	}
}
