/*
 * Toolbar frame that works with queryorder_choose_main through Session values and by resubmitting
 * that frame's form. Page_Load enables 确定 only when Session["Selection"] holds a value. When
 * Session["Event"] is "Search", it switches the search button to its "全部" state and resubmits the
 * main frame, which then runs the search. Button clicks close the window, copy the selection into
 * Session["thingNumber"] and close, or toggle between opening the search dialog and going back to
 * the full list.
 */
namespace brametra.Production.MaterielPrint {
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class queryorder_choose_top : System.Web.UI.Page
	{
	
		#region protected variables
	
			protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		#endregion

		#region Page_Load
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				// Clears any selection left in the session by an earlier use of the picker.
				Session["Selection"]=null;
			}
			if(Session["Selection"]==null)
			{
				UIUtil.EnableToolbarButton(Toolbar1, "确定", false);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1, "确定", true);
			}
			// Session["Event"] is not cleared here; the main frame clears it after it runs the
			// search.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())	
				{
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton toolbarButton1 = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						toolbarButton1.Text="全部"; 
						toolbarButton1.ImageUrl="../../images/all.png";
			
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].queryorder_choose_main");
						break;
					default:
						break;
				}
			}
			
		}
		
		#endregion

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

		#region Toolbar1_ButtonClick

		private void Toolbar1_ButtonClick(object sender, EventArgs e) 
		{

			// Buttons are told apart by sender.ToString(), which has the form "ToolbarButton - "
			// plus the button id.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnOk")
			{
				// Here thingNumber receives the single string held in Selection, whereas a double
				// click in the main frame stores a string array.
				Session["thingNumber"]=Session["Selection"];
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				
			}
			if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton toolbarButton1 = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				// The button text records the state: "搜索" means the full list is shown, so the
				// search dialog opens; any other text means results are shown, so the button is
				// reset and the main frame is told to run ShowAll.
				if (toolbarButton1.Text=="搜索")
				{
					JSUtil.OpenDialog(this, "../../BaseInfo/UserManage/sys_user_search_dialog.aspx",320, 140,  "parent.frames[\"frame_top\"].queryorder_choose_top");
				}
				else
				{
					toolbarButton1.Text="搜索"; 
					toolbarButton1.ImageUrl="../../images/search.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].queryorder_choose_main");
				}
			}
		}
		#endregion
	}
}
