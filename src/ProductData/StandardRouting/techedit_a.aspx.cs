/*
 * Runs the toolbar frame of a multi-frame editing screen. Page_Load sends users without a session
 * user id to the login page, then sets which of two toolbars shows, whether Edit is enabled and
 * the dialog size. Button clicks write an action name or flag into Session and submit a form in a
 * sibling frame through JSUtil. Some buttons open a dialog or help window instead. Session keys
 * such as "Event", "hasadd", "SaveExit" and "SaveContinue" carry state between this page and the
 * other frames.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;


using System.Data.OleDb;

using Microsoft.Web.UI.WebControls;




namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// Summary description for techedit.
	/// </summary>
	public class techedit_a : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty user id redirects to the login page, and Response.End stops the
			// rest of the request from running.
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
		
			
			// On first load the selection and any pending event are cleared, so Edit starts
			// disabled and no earlier action is handled again.
			if(!IsPostBack)
			{
				Session["DataGridSelection"] = null;
				Session["Event"] = null;
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;
				Session.Add("theAddEditNumber","5");

			}

			// When "hasadd" is set, "true" shows Toolbar2 (the save and exit buttons) and any
			// other value shows Toolbar1. The flag is cleared so that only this load uses it. The
			// early return skips Edit button state, dialog sizing and event handling.
			if(Session["hasadd"] != null)
			{
				if(Session["hasadd"].ToString() == "true")
				{
					Toolbar1.Visible=false;
					Toolbar2.Visible=true;
				}
				else
				{
					Toolbar1.Visible=true;
					Toolbar2.Visible=false;
				}
				Session["hasadd"] = null;
				return;
			}

			

			//处理编辑按扭
			if(Session["DataGridSelection"] == null)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
			}
			else
			{
				string[] arrData = (string[])Session["DataGridSelection"];
				// Edit is enabled only for exactly one selected row: one element gives upper bound
				// 0, while two give 1 and disable it. An empty array gives -1 and leaves the
				// button as it was.
				if(arrData.GetUpperBound(0) == 0)
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
				}
				else if(arrData.GetUpperBound(0) > 0)
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				}
			}
		
			//获取菜单的初始尺寸
			if(Session["nMenuNO"] != null)
			{
				string	strSize		= DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
				
				if(strSize != null)
				{
					// The size string is read as "width,height,max". For example, "800,600,max"
					// splits into three parts (upper bound 2) and yields a maximized dialog 800
					// wide and 600 high. Any other shape is ignored.
					string[] arrSize	= strSize.Split(',');
					
					if(arrSize.GetUpperBound(0) == 2 && arrSize[2].ToLower() == "max")
					{
						DialogDblMaxMin1.IsDialogMax  = true;
						DialogDblMaxMin1.DialogLeft   = -1;
						DialogDblMaxMin1.DialogTop    = -1;
							
						try
						{
							// A non-numeric width or height is swallowed by the empty catch, so
							// the control keeps its previous value.
							DialogDblMaxMin1.DialogWidth	= Convert.ToInt32(arrSize[0]);
						}
						catch
						{}

						try
						{
							DialogDblMaxMin1.DialogHeight	= Convert.ToInt32(arrSize[1]);
						}
						catch
						{}
					}
				}
			}

			// After the search or filter dialog has set Event, the button caption and image switch
			// to the "all" form. The next click then restores the full list instead of reopening
			// the dialog. The form in frame_c is then submitted.
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
						ToolbarButton btnSearch = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						((ToolbarLabel)btnSearch).Text="全部";
						((ToolbarLabel)btnSearch).ImageUrl="../../images/all.png";

						JSUtil.SubmitForm(this,"parent.frames[\"frame_c\"].techedit_c");
						break;
					case "Filter":
						ToolbarButton btnFilter = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						((ToolbarLabel)btnFilter).Text="全部";
						((ToolbarLabel)btnFilter).ImageUrl="../../images/all.png";

						JSUtil.SubmitForm(this,"parent.frames[\"frame_c\"].techedit_c");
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
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are identified by the sender's ToString text, "ToolbarButton - " followed by
			// the button ID.
			if(sender.ToString() == "ToolbarButton - btnExit" )
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton btnSearch = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(btnSearch == null)
					return;

				// The caption doubles as state. The search caption opens the dialog; any other
				// caption resets the button and posts ShowAll to frame_d.
				if(((ToolbarLabel)btnSearch).Text == "搜索")
				{
					JSUtil.OpenDialog(this,"techedit_search_dialog.aspx", 240, 100,"techedit_a");
				}
				else
				{
					((ToolbarLabel)btnSearch).Text="搜索";
					((ToolbarLabel)btnSearch).ImageUrl="../../images/search.png";

					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_d\"].techedit_d");
				}
			}
			else if (sender.ToString() == "ToolbarButton - btnFilter")
			{
				ToolbarButton btnFilter = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(btnFilter == null)
					return;

				if(((ToolbarLabel)btnFilter).Text == "筛选")
				{
					JSUtil.OpenDialog(this,"techedit_filter_dialog.aspx", 380, 310,"techedit_a");
				}
				else
				{
					((ToolbarLabel)btnFilter).Text="筛选";
					((ToolbarLabel)btnFilter).ImageUrl="../../images/filter.png";

					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_d\"].techedit_d");
				}
			}
			else if (sender.ToString() == "ToolbarButton - btnOutput")
			{
				Session.Add("Event", "Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_c\"].techedit_c");
			}

			else if( sender.ToString() == "ToolbarButton - btnEdit")
			{
				Session.Add("Event", "Edit");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_c\"].techedit_c");
			}
			else if( sender.ToString() == "ToolbarButton - btnPrint")
			{
				Session.Add("Event", "Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_c\"].techedit_c");
			}
			else if( sender.ToString() == "ToolbarButton - btnAdd")
			{
				Session.Add("Event", "Add");
				// Add clears both save flags, so the new entry starts without an earlier save
				// request.
				Session["SaveContinue"] =null;
				Session["SaveExit"] =null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_c\"].techedit_c");
			}


			else if( sender.ToString() == "ToolbarButton - btnCopy")
			{
				Session.Add("Event", "Copy");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_c\"].techedit_c");
			}
			else if( sender.ToString() == "ToolbarButton - btnDelete")
			{
				Session.Add("Event", "Delete");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_c\"].techedit_c");
			}
			else if( sender.ToString() == "ToolbarButton - btnDeletePart")
			{
				Session.Add("Event", "DeletePart");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_c\"].techedit_c");
			}
			else if(sender.ToString() == "ToolbarButton - btnRecordQuery")
			{
				Session.Add("Event","RecordQuery");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_c\"].techedit_c");
			}
			else if (sender.ToString() == "ToolbarButton - btnSetup")
			{
				// The setup dialog is pointed at frame_d's form rather than at this page.
				JSUtil.OpenDialog(this,"techedit_setup_dialog.aspx", 380, 318,"parent.frames[\"frame_d\"].techedit_d");
			}
			else if( sender.ToString() == "ToolbarButton - btnHelp")
			{
                // Help looks first for a static file under the application's help folder, then for
                // help registered in the database. If neither is found, it shows a message fetched
                // from the database object.
                if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\ProductData\\StandardRouting\\techedit.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/ProductData/StandardRouting/techedit.htm", 250);
                }
                else
                {
                    if (DBUtil.IsHelpExists("ProductData/StandardRouting/techedit.aspx"))
                    {
                        JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=ProductData/StandardRouting/techedit.aspx", 250);
                    }
                    else
                    {
                        ZenberiaDataBase objBase = new ZenberiaDataBase();
                        JSUtil.Alert(this, objBase.Info(1400));
                    }
                }
			}
				
		}

		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			// Exit returns to Toolbar1, clears the event and save flags, sets ClearEEE, and
			// submits the forms in frames d through g.
			if (sender.ToString() == "ToolbarButton - btn2Exit")
			{
				Toolbar1.Visible=true;
				Toolbar2.Visible=false;

				Session["Event"] = null;
				Session["SaveContinue"] = null;
				Session["SaveExit"] =null;
				Session.Add("ClearEEE","true");

				JSUtil.SubmitForm(this,"parent.frames[\"frame_d\"].techedit_d");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_e\"].techedit_e");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_f\"].techedit_f");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_g\"].techedit_g");
			}
			else if (sender.ToString() == "ToolbarButton - btnSaveExit")
			{
				// Both save buttons set their own session flag and submit frame_d's form. The two
				// differ only in the key they set.
				Session.Add("SaveExit","true");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_d\"].techedit_d");
			}
			else if (sender.ToString() == "ToolbarButton - btnSaveContinue")
			{
				Session.Add("SaveContinue","true");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_d\"].techedit_d");
			}
		}

	}
}
