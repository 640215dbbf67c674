/*
 * Toolbar frame for the quote audit screen. It steers the main frame through session flags and
 * form submits. Page_Load checks the flags in a fixed order: a filter table, then EnableAuditing,
 * then EnableToolbar_false, then the Auditing query string. The first three each remove their flag
 * and return early. The audit button is disabled on first load and on search, filter and help
 * clicks, and is enabled only when EnableAuditing is present.
 */
namespace brametra.SalesOrder.Price
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;
	using System.IO;
	
	/// <summary>
	///	auditing_top 的摘要说明。
	/// </summary>
	public class auditing_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		
		

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// The toolbar is adjusted for the current user only on first load; the audit button
			// starts disabled.
			if(!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"286");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAuditing",	false);//审核按钮默认情况下是 不可用的
			}
			ToolbarButton tbtnSearchFilter;
			// A filter table in the session is moved to tblShowBom, then the filter dialog opens
			// and this form resubmits. The return skips the audit and Event handling for this
			// request.
			if(Session["tblShowFilter"]!=null)
			{
				DataTable dt=(DataTable)Session["tblShowFilter"];
				Session.Add("tblShowBom",dt);
				Session.Remove("tblShowFilter");

				JSUtil.OpenDialog(this,"auditing_filter_dialog.aspx",380,285,"auditing_top");
				JSUtil.SubmitForm(this,"auditing_top");
				return;
			}//筛选


			else if(Session["EnableAuditing"]!=null)
			{
				// Each flag is removed as it is handled, so it acts on one request only.
				Session.Remove("EnableAuditing");

				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAuditing",true);
				return;
			}//审核成功,将审核按钮设成可用


			else if(Session["EnableToolbar_false"]!=null)
			{
				Session.Remove("EnableToolbar_false");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAuditing",false);
				return;
			}
			
			
			else if(Request.QueryString["Auditing"]!=null)
			{
				ViewState.Add("Auditing","yes");
				JSUtil.ExecuteStartup(this,"auditing_top.action=\"auditing_top.aspx\"");
			}//清Request.QueryString["Auditing"]

			// This is true in the same request as the query-string branch, because that branch has
			// just added the key. Removing the key stops it from firing on the next postback.
			if(ViewState["Auditing"]!=null)
			{
				ViewState.Remove("Auditing");
				Session.Add("Auditing","yes");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].auditing_main");
			}//单击工具栏上的"审核"时将Session["Auditing"]设置为"yes"已作为一个可用的判断依据


			else
			{
				// Search and Filter switch their button to the show-all state. The click handler
				// later treats that button as "show all" because its text no longer equals the
				// search or filter label.
				if(Session["Event"]!=null)
				{
					switch(Session["Event"].ToString())
					{
						case "Search":
							tbtnSearchFilter=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
							tbtnSearchFilter.Text="全部";
							tbtnSearchFilter.ImageUrl="../../images/all.png";
							
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].auditing_main");
							break;
						case "Filter":
							tbtnSearchFilter=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
							tbtnSearchFilter.Text="全部";
							tbtnSearchFilter.ImageUrl="../../images/all.png";

							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].auditing_main");
							break;
						default:
							break;
					}

				}

			}			

		}

		#region OnInit
		protected override void OnInit( EventArgs e )
		{
			InitializeComponent();
			base.OnInit( e );
		}
		
		/// <summary>
		///	设计器支持所需的方法 - 不要使用代码编辑器修改
		///	此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Button text acts as mode state. When btnSearch reads "搜索", a click opens the search
		/// dialog; otherwise it resets the label and icon and sets Event to ShowAll for the main
		/// frame.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{ 
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAuditing", false);

				ToolbarButton tbtnSearchFilter=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(tbtnSearchFilter==null)
				{
					return;
				}

				if(tbtnSearchFilter.Text=="搜索")
				{
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"auditing_top");
					JSUtil.SubmitForm(this,"auditing_top");
				}
				else
				{
					tbtnSearchFilter.Text="搜索";
					tbtnSearchFilter.ImageUrl="../../images/search.png";
										
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].auditing_main");
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAuditing", false);

				ToolbarButton tbtnSearchFilter=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(tbtnSearchFilter==null)
				{
					return;
				}

				if(tbtnSearchFilter.Text=="筛选")
				{
					// Filter mode is requested by setting strFilter and submitting the main
					// frame's form.
					Session.Add("strFilter","yes");

					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].auditing_main");
				}
				else
				{
					tbtnSearchFilter.Text="筛选";
					tbtnSearchFilter.ImageUrl="../../images/filter.png";

					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].auditing_main");
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnAuditing")
			{
				// The confirm reloads this frame with Auditing=Yes, which Page_Load turns into
				// Session["Auditing"] in that same request.
				JSUtil.Confirm(this,"确定要审核此报价单吗?","parent.frames[\"frame_top\"].auditing_top","auditing_top.aspx?Auditing=Yes");
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// The help click also disables the audit button, just like search and filter.
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAuditing", false);
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Price\\auditing.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Price/auditing.htm",250);
				}
				else if(DBUtil.IsHelpExists("SalesOrder/Price/auditing.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Price/auditing.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}	
		}
	}
}
