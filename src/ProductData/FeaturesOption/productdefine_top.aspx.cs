/*
 * Runs the toolbar frame of the feature option definition screen and drives the main and print
 * frames through session keys. Page_Load sends users without a uid to the login page and sizes the
 * dialog on first load. It also reacts to "Delete" and "ResetAdd" events left in session, and
 * enables the edit buttons after a tree node click. Toolbar1 holds the browse actions and Toolbar2
 * holds save and cancel for edit mode; only one is visible at a time. Each button stores an
 * "Event" value and then submits the target frame, whose page reads that value when it loads.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Mail; 
using System.IO;

namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// productdefine_top 的摘要说明。
	/// </summary>
	public class productdefine_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
		protected ZenberiaDataBase db = new ZenberiaDataBase();


		private void Page_Load(object sender, System.EventArgs e)
		{			
			if(Session["uid"]==null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				// Redirect already ends the response by default. Ending it here keeps the code
				// below from ever running with a missing uid.
				Response.End();
			}

			if(!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(),@"62");
				if(Session["nMenuNO"] != null)
				{
					String sDialogSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(sDialogSize != null)
					{
						// The size string is "width,height,max". The dialog is maximized only when
						// there are exactly three parts and the third is "max" in any case, so
						// "800,600,max" sets width 800 and height 600. A non-numeric part is
						// skipped and leaves that dimension at its default.
						String[] args = sDialogSize.Split(new Char[]{','});
						if(args.GetUpperBound(0) == 2 && args[2].ToLower() == "max")
						{
							DialogDblMaxMin1.IsDialogMax = true;
							DialogDblMaxMin1.DialogLeft = -1;
							DialogDblMaxMin1.DialogTop = -1;
							
							try
							{
								DialogDblMaxMin1.DialogWidth = Int32.Parse(args[0]);
							}
							catch
							{
								//'不作错误处理
							}
								
							try
							{
								DialogDblMaxMin1.DialogHeight = Int32.Parse(args[1]);
							}
							catch
							{
								//'不作错误处理
							}
						}
					}
				}		
                // On first load add, edit and delete stay disabled until a tree node is clicked.
                Toolbar1.Visible = true;
                Toolbar2.Visible = false;
                UIUtil.EnableToolbarButton(Toolbar1, "增加", false);
                UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
                UIUtil.EnableToolbarButton(Toolbar1, "删除", false);
			}

			if(Session["Event"] != null)
			{
				// No Trim here, so the values must match exactly. "Delete" is stored by the delete
				// button before its confirmation; when this page loads with it still set, the main
				// frame is submitted so its page sees the event.
				switch(Session["Event"].ToString())
				{
					case "Delete":
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].productdefine_main");
						break;
					// Switches to the save/cancel toolbar and turns the event into "AddNode"
					// before the main frame is submitted, which starts another add.
					case "ResetAdd":
						Session.Remove("Event");
						Toolbar1.Visible = false;
						Toolbar2.Visible = true;
						Session.Add("Event", "AddNode");
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].productdefine_main");
						break;
				}
			}

			// A tree click enables the edit buttons for one load only, because the flag is removed
			// here. "Exchange" suppresses this and is always cleared below, so it also lasts one
			// load.
			if(Session["ClickTreeNode"] != null && Session["Exchange"] == null)
			{
				Toolbar1.Visible = true;
				Toolbar2.Visible = false;
                UIUtil.EnableToolbarButton(Toolbar1, "增加", true);
                UIUtil.EnableToolbarButton(Toolbar1, "修改", true);
                UIUtil.EnableToolbarButton(Toolbar1, "删除", true);
                Session.Remove("ClickTreeNode");
			}
            Session.Remove("Exchange");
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
			this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
			this.Toolbar2.ButtonClick += new EventHandler(this.Toolbar2_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are identified by the sender's text, "ToolbarButton - " plus the button ID,
			// so renaming an ID silently breaks its branch.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
                Session.Remove("IsEdit");
                JSUtil.CloseWindow(this);
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnAdd")
			{	
                // Add and edit both switch to Toolbar2 and tell the main frame the mode through
                // "AddNode" or "EditNode".
                Toolbar1.Visible = false;
                Toolbar2.Visible = true;
                Session.Add("Event", "AddNode");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].productdefine_main");
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				Toolbar1.Visible = false;
				Toolbar2.Visible = true;
				Session.Add("Event", "EditNode");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].productdefine_main");
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnDelete")
			{
				Session.Add("Event", "Delete");
				JSUtil.Confirm(this, db.Info(1173), "parent.frames[\"frame_top\"].productdefine_top", "productdefine_top.aspx?Event=Delete");
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnPrint")
			{
				// Print and output both submit the print frame, whose Page_Load acts on "Print" or
				// "Output".
				Session.Add("Event", "Print");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_print\"].productdefine_Print");
				return;
			}
			
			if(sender.ToString() == "ToolbarButton - btnOutput")
			{
				Session.Add("Event", "Output");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_print\"].productdefine_Print");
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up in three steps: a static page under the application's help
				// folder, then help registered in the database and shown through the common help
				// page, and otherwise an alert with a stored message.
				if(File.Exists(Server.MapPath(@"\brametra") + @"\help\ProductData\FeaturesOption\productdefine.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + @"/help/ProductData/FeaturesOption/productdefine.htm", 250);
				}
				else
				{
					if(DBUtil.IsHelpExists("ProductData/FeaturesOption/productdefine.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + @"/CommonPage/help.aspx?FileName=ProductData/FeaturesOption/productdefine.aspx", 250);
					}
					else
					{
						JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
					}
				}
				return;
			}
		}

		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			// Cancel restores the browse toolbar with its edit buttons disabled and sets
			// "ReturnMain" before submitting the main frame.
			if(sender.ToString() == "ToolbarButton - btn_Exit")
			{
				Toolbar1.Visible = true;
				Toolbar2.Visible = false;
                UIUtil.EnableToolbarButton(Toolbar1, "增加", false);
                UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
                UIUtil.EnableToolbarButton(Toolbar1, "删除", false);
                Session.Add("ReturnMain", "OK");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].productdefine_main");
				return;
			}
			// Save does the same as cancel but also sets Event to "Addtion"; that value is
			// compared as text, so its spelling matters.
			if(sender.ToString() == "ToolbarButton - btn_Save")
			{
				Toolbar1.Visible = true;
				Toolbar2.Visible = false;
                UIUtil.EnableToolbarButton(Toolbar1, "增加", false);
                UIUtil.EnableToolbarButton(Toolbar1, "修改", false);
                UIUtil.EnableToolbarButton(Toolbar1, "删除", false);
                Session.Add("Event", "Addtion");
				Session.Add("ReturnMain", "OK");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].productdefine_main");
			}
		}
	}
}
