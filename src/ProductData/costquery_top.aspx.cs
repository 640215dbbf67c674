/*
 * Toolbar frame for a cost query that drives the main frame through session and form submits. Each
 * action writes an event name such as ShowAll, FindAll, Output or Print into session, then submits
 * the costquery_main form in frame_main, or opens a search, filter or setup dialog. When a Search
 * or Filter event is pending on load, the matching button switches to its reset label and the main
 * frame is resubmitted. A treeclick value of start or end opens a material-ID dialog, and a
 * costqueryMaterID session array fills the two range boxes.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using Microsoft.Web.UI.WebControls;	   //在Imports语句中添加这个名字空间可以方便地访问到各种企业控件。

namespace brametra.ProductData
{
	/// <summary>
	/// costquery_top 的摘要说明。
	/// </summary>
	public class costquery_top : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Set from the current menu's dialog size when it asks for a maximised dialog.
		/// </summary>
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;


		private void Page_Load(object sender, System.EventArgs e)
		{
			//对于所有 Toolbar 的页面，这段代码必须出现。
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				// Requests without a user id go to the login page under the application root and
				// the response ends.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			if (!IsPostBack) 
			{ 
				txtStart.Attributes.Add("OnDblclick", "txtIDStart_OnDblClick();");
				txtEnd.Attributes.Add("OnDblclick", "txtIDEnd_OnDblClick();");
				UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "80");

				if (Session["nMenuNO"] != null)
				{
					// The size is a comma string; only exactly three parts with a third part of
					// max, in any case, maximise the dialog, e.g. "800,600,max" gives width 800
					// and height 600 with left and top -1. A part that fails to parse leaves that
					// size unchanged.
					string strDialogSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if (strDialogSize != null)
					{
						string[] strArDialogSize = strDialogSize.Split(',');

						if (strArDialogSize.GetUpperBound(0) == 2 && strArDialogSize[2].ToLower() == "max")
						{
							this.DialogDblMaxMin1.IsDialogMax = true;
							this.DialogDblMaxMin1.DialogLeft = -1;
							this.DialogDblMaxMin1.DialogTop = -1;
							try
							{
								this.DialogDblMaxMin1.DialogWidth = int.Parse(strArDialogSize[0]);
							}
							catch{}
							try
							{
								this.DialogDblMaxMin1.DialogHeight = int.Parse(strArDialogSize[1]);
							}
							catch{}
						}
					}
				}
			}
			// An Event in the query string is copied to session so the switch below acts on it in
			// this same request; the emitted script points the costquery_top form's action at this
			// page.
			if (Request.QueryString["Event"] != null)
			{
				Session.Add("Event", Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this, "costquery_top.action=\"costquery_top.aspx\"");
			}

			// Only Search and Filter are handled here; switching the button to its reset label
			// makes its next click show everything again.
			if (Session["Event"] != null)
			{
				ToolbarButton tbbFilter;
				switch (Session["Event"].ToString())
				{
					case "Search":
						tbbFilter = ReturnItem("btnSearch", Toolbar1);
						tbbFilter.Text = "全部";
						tbbFilter.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].costquery_main");
						break;
					case "Filter":
						tbbFilter = ReturnItem("btnFilter", Toolbar1);
						tbbFilter.Text = "全部";
						tbbFilter.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].costquery_main");
						break;
				}
			}
			// Both range ends open the same 350x300 dialog targeting this form; the startup script
			// sets the hidden treeclick value to "null", and returning here skips the ID read
			// below.
			if (Request["treeclick"]=="start") 
			{
				JSUtil.ExecuteStartup(this, "document.all.treeclick.value = \"null\"");
				JSUtil.OpenDialog(this, "costquery_MaterID_dialog.aspx",350,300, "costquery_top");
				return;
			}
			if (Request["treeclick"]=="end") 
			{
				JSUtil.ExecuteStartup(this, "document.all.treeclick.value = \"null\"");
				JSUtil.OpenDialog(this, "costquery_MaterID_dialog.aspx",350,300, "costquery_top");
				return;
			}
			// The one- or two-element ID array is cleared after reading so it fills the boxes
			// once; a single element leaves the end box empty, e.g. {"A01"} gives start A01 and a
			// blank end.
			if (Session["costqueryMaterID"]!=null) 
			{
				string[] selectMaterID = new string[2];
				selectMaterID[0] = ((string[])Session["costqueryMaterID"])[0].ToString();
				if (((string[])Session["costqueryMaterID"]).Length==1) 
					selectMaterID[1] = "";
				else 
					selectMaterID[1] = ((string[])Session["costqueryMaterID"])[1].ToString();
				Session["costqueryMaterID"]=null;
				txtStart.Text = selectMaterID[0];
				txtEnd.Text = selectMaterID[1];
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
			this.PreRender += new System.EventHandler(this.costquery_top_PreRender);

		}
		#endregion
		
		/// <summary>
		/// Matches items by ID in the bar passed in but returns the item from Toolbar1, falling
		/// back to item 0 when no ID matches; every caller passes Toolbar1.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.ToolbarButton ReturnItem(string st, Toolbar bar)
		{
			for (int i = 0; i < bar.Items.Count; i++)
			{
				if (bar.Items[i].ID == st)
				{
					return (ToolbarButton)this.Toolbar1.Items[i];
				}
			}
			return (ToolbarButton)this.Toolbar1.Items[0];
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			ToolbarButton tbbFilter;
			// Search and Filter toggle on the button text: the default label opens the dialog, any
			// other restores the label and icon and sends ShowAll.
			if (sender.ToString() == "ToolbarButton - btnSearch")
			{
				tbbFilter = ReturnItem("btnSearch", Toolbar1);
				if (tbbFilter.Text == "搜索")
				{
					JSUtil.OpenDialog(this, "costquery_search_dialog.aspx", 260, 180, "costquery_top");
				}
				else
				{
					tbbFilter.Text = "搜索";
					tbbFilter.ImageUrl = "../../images/search.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].costquery_main");
				}
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnFilter")
			{
				tbbFilter = ReturnItem("btnFilter", Toolbar1);
				if (tbbFilter.Text == "筛选")
				{
					JSUtil.OpenDialog(this, "costquery_filter_dialog.aspx", 380, 310, "costquery_top");
				}
				else
				{
					tbbFilter.Text = "筛选";
					tbbFilter.ImageUrl = "../../images/filter.png";
					Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].costquery_main");
				}
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnFind")			//查询
			{
				tbbFilter = ReturnItem("btnFind", Toolbar1);
				// Find stores the range box texts as RecordStart and RecordEnd with a FindAll
				// event; the next click clears both boxes and sends ShowAll.
				if (tbbFilter.Text == "查询")
                {
                    Session.Add("RecordStart", txtStart.Text);
                    Session.Add("RecordEnd", txtEnd.Text);                    
                    Session.Add("Event", "FindAll");
					tbbFilter = ReturnItem("btnFind", Toolbar1);
					tbbFilter.Text = "全部";
					tbbFilter.ImageUrl = "../../images/all.png";
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].costquery_main");
				}
				else
				{
					tbbFilter.Text = "查询";
					tbbFilter.ImageUrl = "../../images/query.png";
                    this.txtEnd.Text = "";
                    this.txtStart.Text = "";
                    Session.Add("Event", "ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].costquery_main");
				}
				return;
			}

			// Setup targets the main frame's form; with no return here, the remaining checks
			// simply don't match.
			if (sender.ToString() == "ToolbarButton - btnSetup")
			{
				JSUtil.OpenDialog(this, "costquery_setup_dialog.aspx", 380, 310, "parent.frames[\"frame_main\"].costquery_main");
			}

			if (sender.ToString() == "ToolbarButton - btnOutput")
			{
				Session.Add("Event", "Output");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].costquery_main");
				return;
			}
			
			if (sender.ToString() == "ToolbarButton - btnPrint")
			{
                Session.Add("Event", "Print");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].costquery_main");
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help tries a static page on disk first, then a database help entry, and alerts
				// when neither exists.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\ProductData\\StandardCost\\costquery.htm"))
				{
					JSUtil.OpenIEWindowRight(this, "../../help/ProductData/StandardCost/costquery.htm", 400);
				}
				else if (DBUtil.IsHelpExists("ProductData/StandardCost/costquery.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + @"/CommonPage/help.aspx/help.aspx?FileName=ProductData/StandardCost/costquery.aspx", 250);
				}
				else
				{
					JSUtil.Alert(this, "帮助不存在！");
				}
				return;
			}
		}

		/// <summary>
		/// Writes the request's treeclick value into a hidden field on every render, so the startup
		/// script that sets document.all.treeclick has an element to act on.
		/// </summary>
		private void costquery_top_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("treeclick", Request["treeclick"]);
		}
	}
}
