/*
 * Runs the toolbar frame above the order-picking grid and drives that grid through
 * Session["Event"] and form submits into the frame_main frame. The search button's text also
 * serves as its mode: the 搜索 label opens the search dialog, and the 全部 label resets the grid to
 * all rows.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Production.Complete
{
	public class roleexception_chooseOrderer_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		#region Page_Load
		private void Page_Load(object sender, EventArgs e)
		{			
			// Session["Event"] is not cleared here; roleexception_chooseOrderer_frame clears it
			// after handling it.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						Microsoft.Web.UI.WebControls.ToolbarButton tb_btn;
						tb_btn = UIUtil.GetToolbarButtonByID( this.Toolbar1 , "btnSearch" );
						if(tb_btn == null)
							return;
						tb_btn.Text = "全部";
						tb_btn.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this , "parent.frames['frame_main'].roleexception_chooseOrderer_frame");
						break;
				}
			}

		}
		#endregion

		protected override void OnInit(EventArgs e)
		{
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

		#region ToolBar
		private void Toolbar1_ButtonClick(object sender ,EventArgs e)
		{
			// Buttons are told apart by the sender's string form, which carries the button ID
			// after "ToolbarButton - ".
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				Session.Remove("Event");
				JSUtil.CloseParent(this);
			}
			if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton tb_btn;
				tb_btn = UIUtil.GetToolbarButtonByID( this.Toolbar1 , "btnSearch" );
				if(tb_btn == null)
					return;
				if(tb_btn.Text == "搜索")
				{
					//单据搜索界面
					JSUtil.OpenDialog(this , "rolemateriel_searchdate_dialog.aspx" , 220 , 140 , "roleexception_chooseOrderer_top");
				}
				else
				{
					tb_btn.Text = "搜索";
					tb_btn.ImageUrl = "../../images/search.png";
					// Switching back to 搜索 and posting ShowAll makes the grid frame reload every
					// row on its next load.
					Session.Add("Event" , "ShowAll");
					JSUtil.SubmitForm(this , "parent.frames['frame_main'].roleexception_chooseOrderer_frame");
				}


			}
		}
		#endregion
 	}
}
