/*
 * Toolbar frame of the work-report screen that turns button clicks into commands for the frame
 * below. A command is stored in Session["Event"], and then the middle frame's form is submitted.
 * Search and Filter switch between their own label and 全部, the show-all state. Setup, Output and
 * Print need the middle frame to have set Session["FilterCondition"] first.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.StandardRouting
{
	public class workreport_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null||Session["uid"].ToString()=="")
			{
				// Requests with no uid in session go to the login page, and the rest of the
				// handler is skipped.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if (!IsPostBack)
			{
				// A fresh load forgets the range mode, so Setup, Output and Print alert until a
				// radio button in the middle frame is chosen again.
				Session["FilterCondition"] = null;
			}
			if (Session["nMenuNO"] != null)
			{
				string wetmpstr = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
				if (wetmpstr != null)
				{
					string[] wetmp = wetmpstr.Split(',');
					// Upper bound 2 means exactly three comma-separated parts. For example,
					// "800,600,MAX" gives a maximised dialog at -1,-1 sized 800 by 600. Any other
					// count, or a third part other than max, leaves the dialog settings untouched.
					if (wetmp.GetUpperBound(0) == 2)
					{
						if (wetmp[2].ToLower() == "max")
						{
							DialogDblMaxMin1.IsDialogMax = true;
							DialogDblMaxMin1.DialogLeft = -1;
							DialogDblMaxMin1.DialogTop = -1;
							try
							{
								// An unparsable number is swallowed, leaving that dimension at its
								// previous value.
								DialogDblMaxMin1.DialogWidth = int.Parse(wetmp[0]);
							}
							catch{}
							try
							{
								DialogDblMaxMin1.DialogHeight = int.Parse(wetmp[1]);
							}
							catch{}
						}
					}
				}
			}
			if (Session["Event"] != null)
			{
				// With Event set to Search or Filter, the matching button switches to show-all and
				// the middle frame is resubmitted.
				if (Session["Event"].ToString() == "Search")
				{
					ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
					if (tb == null)
					{
						return;
					}

					tb.Text = "全部";
					tb.ImageUrl = "../../images/all.png";
					JSUtil.SubmitForm(this, "parent.frames[\"frame_middle\"].workreport_middle");
				}
				else if (Session["Event"].ToString() == "Filter")
				{
					ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
					if (tb == null)
					{
						return;
					}
					tb.Text = "全部";
					tb.ImageUrl = "../../images/all.png";
					JSUtil.SubmitForm(this, "parent.frames[\"frame_middle\"].workreport_middle");
				}
			}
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's string form, "ToolbarButton - " followed by
			// the button ID, so renaming an ID means changing these comparisons.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				if (tb == null)
				{
					return;
				}
				// The button text holds the state: 搜索 opens the search dialog, while any other
				// text resets the button and sends ShowAll.
				if (tb.Text == "搜索")
				{
					JSUtil.OpenDialog(this, "techquery_search_dialog.aspx", 240, 100, "workreport_top");
				}
				else
				{
					tb.Text = "搜索";
					tb.ImageUrl = "../../images/search.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_middle\"].workreport_middle");
				}
			}
			else if (sender.ToString() == "ToolbarButton - btnFilter")
			{
				ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
				if (tb == null)
				{
					return;
				}
				if (tb.Text == "筛选")
				{
					// With no FilterCondition set, the click does nothing; otherwise the mode
					// chooses between the two filter dialogs.
					if(Session["FilterCondition"] != null)
					{
						if(Session["FilterCondition"].ToString() == "WorkCenter")
						{
							JSUtil.OpenDialog(this, "workreport_filter_dialog.aspx", 380, 310, "workreport_top");
						}
						else if(Session["FilterCondition"].ToString() == "MaterielNumber")
						{
							JSUtil.OpenDialog(this, "workreport_filter1_dialog.aspx", 380, 310, "workreport_top");
						}
					}
				}
				else
				{
					tb.Text = "筛选";
					tb.ImageUrl = "../../images/filter.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_middle\"].workreport_middle");
				}
			}
			else if (sender.ToString() == "ToolbarButton - btnSetup")
			{
				if(Session["FilterCondition"] != null)
				{
					JSUtil.OpenDialog(this,"workreport_setup_dialog.aspx",380,290,"parent.frames[\"frame_middle\"].workreport_middle");
				}
				else
				{
					JSUtil.Alert(this,"请您先选择查询范围！");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnOutput")
			{
				// Event is stored before the FilterCondition check, so it stays set even when only
				// the alert is shown.
				Session.Add("Event","Output");
				if(Session["FilterCondition"] != null)
				{
					JSUtil.SubmitForm(this,"parent.frames[\"frame_middle\"].workreport_middle");
				}
				else
				{
					JSUtil.Alert(this,"请您先选择查询范围！");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnPrint")
			{
				Session.Add("Event","Print");
				if(Session["FilterCondition"] != null)
				{
					JSUtil.SubmitForm(this,"parent.frames[\"frame_middle\"].workreport_middle");
				}
				else
				{
					JSUtil.Alert(this,"请您先选择查询范围！");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help looks first for a static page under the application folder, then for help
				// stored in the database, and alerts with a stored message if neither exists.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+@"\help\ProductData\StandardRouting\workreport.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + @"/help/ProductData/StandardRouting/workreport.htm", 250);
				}
				else
				{
					//如果数据库中帮助文件存在,直接打开.
					if(DBUtil.IsHelpExists("ProductData/StandardRouting/workreport.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=ProductData/StandardRouting/workreport.aspx", 250);
					}
					else
					{
						JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
					}
				}
			}
			else if (sender.ToString() == "ToolbarButton - btnQuery")
			{
				Session.Add("Event","Query");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_middle\"].workreport_middle");
			}
		}
	}
}
