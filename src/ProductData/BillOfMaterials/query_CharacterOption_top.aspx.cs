/*
 * Runs the toolbar frame above query_CharacterOption_main and turns button clicks into
 * Session["Event"] values and submissions of the main frame's form. The Search and Filter buttons
 * are toggles whose label text is their state: the normal label opens a dialog, and after the
 * dialog reloads this page with an Event query value, the button is relabeled 全部 and the main
 * frame is told to run that query. Clicking a 全部 button restores its label and sends ShowAll.
 * Session["TreeClick"], set by the main frame, enables the buttons once a category is open.
 */
using System;
using System.Data.SqlClient;
using System.Web.Mail;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// query_CharacterOption_top 的摘要说明。
	/// </summary>
	public class query_CharacterOption_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if (!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"356");

				if (Session["nMenuNO"]!=null)
				{
					string strmaxsize;
					// Only a three-part value whose third part is "max" in any case is applied:
					// "800,600,max" sets width 800 and height 600 with left and top at -1, and a
					// part that is not a number leaves that size unchanged.
					strmaxsize=DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if (strmaxsize!=null)
					{
						string[] sizearr1;
						sizearr1=strmaxsize.Split(',');
						if (sizearr1.GetUpperBound(0)==2  &&  (sizearr1[2]).ToLower()=="max")
						{
							DialogDblMaxMin1.IsDialogMax=true;
							DialogDblMaxMin1.DialogLeft=-1;
							DialogDblMaxMin1.DialogTop=-1;
							try
							{
								DialogDblMaxMin1.DialogWidth=int.Parse(sizearr1[0]);
							}
							catch
							{
							}
							try
							{
								DialogDblMaxMin1.DialogHeight=int.Parse(sizearr1[1]);
							}
							catch
							{}
						}
					}
				}
			}

			// The main frame sets TreeClick when a category is opened; removing it makes the
			// enabling happen once per opening.
			if (Session["TreeClick"]!=null)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSearch",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnFilter",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSetup",true);

				Session.Remove("TreeClick");
			}

			if (Session["DataGridSelection"]==null)
			{
			}
			else
			{
				string[] strArr=(string[])Session["DataGridSelection"];
				if (strArr.GetUpperBound(0)==0)
				{}
				else if (strArr.GetUpperBound(0)>0)
				{}
			}
			// This comes after the TreeClick block, so on a first load the buttons end up
			// disabled; they are enabled only when TreeClick is seen on a postback.
			if (!IsPostBack)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSearch",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnFilter",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSetup",false);
			}
			if (Request.QueryString["Event"]!=null)
			{
				// A dialog reloads this page with Event in the query string; the action is pointed
				// back at the plain page so later submits don't carry Event again.
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"query_CharacterOption_top.action=\"query_CharacterOption_top.aspx\"");
			}
			
			// Event is not cleared here; the main frame clears it after running the query, so
			// until then each load of this page resubmits the main frame.
			if (Session["Event"]!=null)
			{
				//代码为：Search,Filter
				switch(Session["Event"].ToString())
				{
					case "Search":
						// Relabeling to 全部 sends the next click on this button to the ShowAll
						// branch of Toolbar1_ButtonClick.
						Microsoft.Web.UI.WebControls.ToolbarButton toolbarButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						((ToolbarLabel)toolbarButton).Text="全部";
						((ToolbarLabel)toolbarButton).ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].query_CharacterOption_main");
						break;
					case "Filter":
						Microsoft.Web.UI.WebControls.ToolbarButton toolbarButton1=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						((ToolbarLabel)toolbarButton1).Text="全部";
						((ToolbarLabel)toolbarButton1).ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].query_CharacterOption_main");
						break;
				}
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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

		private void Toolbar1_ButtonClick( object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text "ToolbarButton - <id>" that ToString gives for
			// the sender, so an ID in the markup must match these strings exactly.
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if (sender.ToString()=="ToolbarButton - btnSearch")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton toolbarButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if (toolbarButton==null)
					return;
				// The label 搜索 means no search is active, so the dialog is opened; any other label
				// means a search is shown, and the click returns to the full list.
				if (((ToolbarLabel)toolbarButton).Text=="搜索")
				{
					// The dialog is given this frame's form name, and this form is submitted next.
					JSUtil.OpenDialog(this,"define_search_dialog.aspx",240,180,"query_CharacterOption_top");
					JSUtil.SubmitForm(this,"query_CharacterOption_top");
				}
				else
				{
					((ToolbarLabel)toolbarButton).Text="搜索";
					((ToolbarLabel)toolbarButton).ImageUrl="../../images/search.png";
					// ShowAll is handled by the main frame's postback switch, which then clears
					// Event.
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].query_CharacterOption_main");
				}
			}
			else if (sender.ToString()=="ToolbarButton - btnFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton toolbarButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if (toolbarButton==null)
					return;
				if (((ToolbarLabel)toolbarButton).Text=="筛选")
				{
					JSUtil.OpenDialog(this,"define_filter_dialog.aspx",380,310,"query_CharacterOption_top");
					JSUtil.SubmitForm(this,"query_CharacterOption_top");
				}
				else
				{
					((ToolbarLabel)toolbarButton).Text="筛选";
					((ToolbarLabel)toolbarButton).ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].query_CharacterOption_main");
				}
			}
			else if (sender.ToString()=="ToolbarButton - btnSetup")
			{
				// Unlike Search and Filter, the setup dialog targets the main frame's form
				// directly.
				JSUtil.OpenDialog(this,"define_setup_dialog.aspx",380,290,"parent.frames[\"frame_main\"].query_CharacterOption_main");
			}
			else if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked up first as a static page under the application's help folder,
				// then as a help record in the database; if neither exists, a stored message is
				// shown.
				if ( System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\ProductData\\BillOfMaterials\\query_CharacterOption.htm"))
					JSUtil.OpenIEWindowRight(this,"../../help/ProductData/BillOfMaterials/query_CharacterOption.htm",250);
				else if ( DBUtil.IsHelpExists("ProductData/BillOfMaterials/query_CharacterOption.aspx"))
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/Help.aspx?FileName=ProductData/BillOfMaterials/query_CharacterOption.aspx",250);
				else
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
			}
		}
	}
}
