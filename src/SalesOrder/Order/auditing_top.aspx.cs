/*
 * Toolbar frame of the auditing screen; it drives the auditing_main form in frame_main. The two
 * frames communicate through session flags: each load checks them in a fixed order, acts on the
 * first one found, usually removes it, and often submits the main form so it can react. The
 * auditing button starts disabled and is enabled only when the EnableAuditing flag is found. A
 * confirmed audit comes back as an Auditing query value, which is passed to the main frame as a
 * session flag.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;
using System.IO;
using System.Resources;
namespace brametra.SalesOrder.Order
{
	public class auditing_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			//功能模块参数控制 2004.04.16  
			if(!IsPostBack)
			{
				// Only on the first request: the toolbar is adjusted for the user and the code
				// "273", and auditing stays off until the EnableAuditing flag turns it on.
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"273");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAuditing",false);
			}
            // Filter data found in the session is moved to tblShowBom for the filter dialog. The
            // form then posts back and the method returns, so the later checks wait for the next
            // load.
            if(Session["tblShowFilter"]!=null)
			{
				DataTable theTable = (DataTable)Session["tblShowFilter"];
				Session.Add("tblShowBom",theTable);
				Session.Remove("tblShowFilter");
				JSUtil.OpenDialog(this,"auditing_filter_dialog.aspx",380,285,"auditing_top");
				JSUtil.SubmitForm(this,"auditing_top");
				return;
			}
			else
            if(Session["EnableAuditing"]!=null)
			{
				Session.Remove("EnableAuditing");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAuditing",true);
				return;
			}
			else if(Session["EnableToolbar_false"]!=null)
			{
				Session.Remove("EnableToolbar_false");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAuditing",false);
				return;
			}
			else if(Request.QueryString["Auditing"]!=null)
			{
				ViewState.Add("Auditing","yes");
				// The startup script resets the form action to plain auditing_top.aspx, so later
				// postbacks no longer carry the Auditing query value. The view state entry is
				// checked just below, in the same request.
				JSUtil.ExecuteStartup(this,"auditing_top.action=\"auditing_top.aspx\"");
			}
			if(ViewState["Auditing"]!=null)
			{
				// Hands the audit request to the main frame as Session["Auditing"] and submits its
				// form.
				ViewState.Remove("Auditing");
				Session.Add("Auditing","yes");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].auditing_main");
			}
			else
			if (Session["Event"] != null)
			{
				// After a search or filter, the matching button switches to "全部" with the all.png
				// image. The click handler reads this text to know the list is narrowed.
				switch (Session["Event"].ToString())
				{
					case "Search":
						ToolbarButton theButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						theButton.Text = "全部";
						theButton.ImageUrl = "../../images/all.png";
						
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].auditing_main");
						break;
					case "Filter":
						ToolbarButton theButton1 = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						theButton1.Text = "全部";
						theButton1.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].auditing_main");
						break;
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

		/// <summary>
		/// Search and Filter act as toggles by their button text. In the initial state a click
		/// starts a search or filter; otherwise it restores the text and image and sets
		/// Session["Event"] to "ShowAll" for the main frame. Search, Filter and Help each first
		/// disable the auditing button.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
		if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnSearch")
            {
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAuditing",false);
				
				ToolbarButton theButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(theButton==null)return;
				if(theButton.Text=="搜索")
				{
				 JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"auditing_top");
				 JSUtil.SubmitForm(this,"auditing_top");
				}
				else
				{
					theButton.Text = "搜索";
					theButton.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].auditing_main");
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAuditing",false);
				
				ToolbarButton theButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(theButton==null)return;
				if(theButton.Text=="筛选")
				{
					// Unlike search, no dialog is opened here; the request goes to the main frame
					// as Session["strFilter"].
					Session.Add("strFilter","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].auditing_main");
				}
				else
				{
					theButton.Text = "筛选";
					theButton.ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].auditing_main");
				}
			}
			if(sender.ToString()=="ToolbarButton - btnAuditing")
			{
				// Asks for confirmation, passing this frame's form and the URL
				// auditing_top.aspx?Auditing=Yes. Page_Load reacts to the presence of the Auditing
				// query key, not its value.
				JSUtil.Confirm(this,"确定要审核此销售订单吗?","parent.frames[\"frame_top\"].auditing_top","auditing_top.aspx?Auditing=Yes");
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
            {		
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAuditing",false);
				// Same help lookup as the order display toolbar: the static file first, then
				// DBUtil, then an alert.
				string strFilePath=Server.MapPath("\\brametra")+"\\help\\SalesOrder\\Order\\auditing.htm";
				//帮助文件路径
				if (File.Exists(strFilePath)) 
				{ 
		        JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Order/auditing.htm",250);
				} 
				else 
				{
					if(!DBUtil.IsHelpExists("SalesOrder/Order/auditing.aspx"))
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));//未找到帮助文件！
					}
					else
					{
				  JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Order/auditing.aspx",250);
					}
				}
			}
               
		}
	}

}
