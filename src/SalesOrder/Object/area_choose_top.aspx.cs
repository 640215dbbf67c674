/*
 * Drives the toolbar of an area-choosing frame. Page_Load enables the confirm button only while
 * Session["Selection"] holds a value. A "Search" value in Session["Event"] switches the search
 * button to its show-all caption and resubmits the main frame's area_choose_main form. A click on
 * that button either opens a search dialog or, in show-all mode, sets Session["Event"] to
 * "ShowAll" and resubmits the same form. Confirming copies the selection into Session["AreaID"],
 * which area_main reads on its next load.
 */
namespace brametra.SalesOrder.Object
{
	using System;
	using System.Web;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DataTransformService;
	using CrystalDecisions.CrystalReports.Engine;
	using CrystalDecisions.Shared;
	using CrystalDecisions.Web;
    
	/// <summary>
	/// Summary description for area_choose_top.
	/// </summary>
	public class area_choose_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		#region [ Page_Load ]

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            //********************************************************
            //				Check If Valid User
            //********************************************************
            if(Session["uid"]==null||Session["uid"].ToString()=="") 
            { 
                Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx"); 
                Response.End(); 
            }
            if (!(this.Page.IsPostBack)) 
            {
                // A fresh, non-postback load drops any selection left in session by an earlier
                // visit, so the confirm button starts disabled.
                Session["Selection"] = null;
            }
            if (Session["Selection"] == null)
            {
                UIUtil.EnableToolbarButton(this.Toolbar1,"确定",false);
            }
            else
            {
                UIUtil.EnableToolbarButton(this.Toolbar1,"确定",true);
            }

            if(Session["Event"]!=null)
            {
                // Only "Search" acts here. The button keeps its show-all text and image until a
                // click reaches the else branch in Toolbar1_ButtonClick, which restores them.
                switch(Session["Event"].ToString())
                {
                    case "Search":
                    Microsoft.Web.UI.WebControls.ToolbarButton myButton;
                    myButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
                    myButton.Text = "全部";
                    myButton.ImageUrl = "../../images/all.png";
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].area_choose_main");
                    break;
                    default:
                        break;
                }
            }
        }

		#endregion

		#region [ Web Form Designer generated code ]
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
		#region [ Toolbar1_ButtonClick ]

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            // The sender's ToString text is matched as "ToolbarButton - " followed by the button
            // ID, so renaming a button ID means changing these strings too.
            if(sender.ToString()=="ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
            }
            if(sender.ToString()=="ToolbarButton - btnConfirm")
            {
                // Hands the chosen value to area_main, whose Page_Load copies it into txtAreaID
                // and then removes the key. Setting returnValue tells whoever opened this window
                // that a submit is wanted.
                Session["AreaID"] = Session["Selection"];
                JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow(this);
            }
            if(sender.ToString()=="ToolbarButton - btnSearch")
            {
                Microsoft.Web.UI.WebControls.ToolbarButton myButton;
                myButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
                // The button's own caption holds the mode. While it shows the search caption, a
                // click opens the search dialog. Otherwise the click restores the search caption
                // and image and asks the main frame to list everything again.
                if (myButton.Text =="搜索")
                {
                    JSUtil.OpenDialog(this,"../../BaseInfo/UserManage/sys_user_search_dialog.aspx",320,140,"parent.frames[\"frame_top\"].area_choose_top");
                }
                else
                {
                    myButton.Text = "搜索";
                    myButton.ImageUrl = "../../images/search.png";
                    Session.Add("Event","ShowAll");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].area_choose_main");
                }
            }
            
        }

		#endregion

	}
}
