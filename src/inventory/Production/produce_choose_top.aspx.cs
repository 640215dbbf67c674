/*
 * Runs the toolbar frame of a selection window. On load it checks for a session login, clears the
 * stored selection on the first request, and enables the 确定 button only while a selection is held
 * in session. A session Event of "Search" or "Filter" relabels the matching button to 全部 and
 * resubmits the main frame's form. Clicks close the window, copy the selection to thingNumber on
 * confirm, open the search or filter dialog, or reset a button and post "ShowAll" to the main
 * frame.
 */
namespace brametra.inventory.Production
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    
	public class produce_choose_top 
	   : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//验证是否已经登陆入口网站
			if (Session["uid"] == null 
                || Session["uid"].ToString() == "")
            {
                Response.Redirect(this.Request.ApplicationPath 
                    + "/PleaseLogin.aspx");
                this.Response.End();
                return;
            }
            if(!IsPostBack)
            {
                // A fresh request starts with no selection, so 确定 stays disabled until a later
                // postback finds one in session.
                Session["Selection"] = null;
            }
            //设置按钮状态
            if(Session["Selection"] == null)
            {
                UIUtil.EnableToolbarButton(Toolbar1 , "确定" , false);
            }
            else
            {
                UIUtil.EnableToolbarButton(Toolbar1 , "确定" , true);
            }
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search": 
						// Items[1] is the search button, the same index Toolbar1_ButtonClick
						// reads, and its 全部 label makes the next click clear the search instead of
						// opening the dialog.
						Microsoft.Web.UI.WebControls.ToolbarButton btnSearch
							= (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[1];
						btnSearch.Text = "全部";
						btnSearch.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this , 
							"parent.frames[\"frame_main\"].produce_choose_main");
                        
						break;
					case "Filter": 
						Microsoft.Web.UI.WebControls.ToolbarButton btnFilter
							= (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
						btnFilter.Text = "全部";
						btnFilter.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this , 
							"parent.frames[\"frame_main\"].produce_choose_main");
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
			this.Toolbar1.ButtonClick += 
				new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text the sender's ToString returns, which carries the
			// button ID.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
            if (sender.ToString() == "ToolbarButton - btnConfirm")
            {
                // The window's returnValue is set to SubmitForm; with no return here, the later
                // checks run but none matches the confirm button.
                Session["thingNumber"] = Session["Selection"];
                JSUtil.ExecuteBlock(this , "window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow(this);
            }
            Microsoft.Web.UI.WebControls.ToolbarButton btnMenu 
				= (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[1];
			if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				// The 搜索 label means no search is active, so the dialog opens; any other label
				// means the search is cleared.
				if (btnMenu.Text == "搜索")
				{
					JSUtil.OpenDialog(this , 
						"../Purchase/search_dialog.aspx" ,
						280 , 120 , 
						"parent.frames[\"frame_top\"].produce_choose_top");
				}
				else
				{
                    btnMenu.Text = "搜索";
                    btnMenu.ImageUrl = "../../images/search.png";
					// Session.Add replaces an existing Event, so ShowAll overrides the earlier
					// Search or Filter.
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this , 
						"parent.frames[\"frame_main\"].produce_choose_main");
				}
				return;
			}
			btnMenu = (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[2];
			if (sender.ToString() == "ToolbarButton - btnFilter")
			{
				if (btnMenu.Text == "筛选") 
				{
                    // Hands the ViewState value under strID to the filter dialog through the
                    // SelectIF session key.
                    Session["SelectIF"] = this.ViewState["strID"];
					JSUtil.OpenDialog(this , 
						"produce_choose_filter_dialog.aspx" ,
						385 , 320 , 
						"parent.frames[\"frame_top\"].produce_choose_top");
				}
				else
				{
					btnMenu.Text = "筛选";
                    btnMenu.ImageUrl = "../../images/filter.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this , 
						"parent.frames[\"frame_main\"].produce_choose_main");
				}
				return;
			}
			
		}
	}
}
