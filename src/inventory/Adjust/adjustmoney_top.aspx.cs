/*
 * Toolbar frame of the adjustment screen that drives the other frames through Session["Event"] and
 * client scripts. Toolbar1 is the browse toolbar and ToolbarAdd the one shown while a new document
 * is entered; only one is visible at a time. The list frame posts here with SelectionNumber, which
 * is kept in ViewState so Cancel can reload the chosen document. Save hands off to the top add
 * frame, which posts "AddSaveMiss" back on failure to restore the add toolbar.
 */
namespace brametra.inventory.Adjust
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///	adjustmoney_top 的摘要说明。
	/// </summary>
	public class adjustmoney_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarAdd;
	
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			//权限检查
			if ( Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			//查询字符串（SelectNumber）表示用户最后选择,对应主表界面GoBack
			if(Request.QueryString["SelectionNumber"]!=null && Request.QueryString["SelectionNumber"].ToString()!="")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;

				// The literal {*null*} marks that nothing is selected, so the remembered number is
				// dropped.
				ViewState["SelectionNumber"] = Request.QueryString["SelectionNumber"];

				if(Request.QueryString["SelectionNumber"].ToString()== "{*null*}")
				{
					ViewState["SelectionNumber"] = null;
				}

				// Resets the form action to the bare page so later posts do not resend the query
				// string.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].adjustmoney_top.action=\"adjustmoney_top.aspx\"");
			}

			//查询按钮
			if(Request.QueryString["Event"] != null)
			{
				// An Event in the query string is copied to Session so the frames submitted next
				// can read it.
				Session["Event"] = Request.QueryString["Event"];

				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].adjustmoney_top.action=\"adjustmoney_top.aspx\"");
			}
			  
			if(Session["Event"] != null)
			{
				//全部按钮
				Microsoft.Web.UI.WebControls.ToolbarButton btnSearch,btnFilter;
				switch(Session["Event"].ToString())
				{
					// After a search or filter, that button is relabelled 全部 so its next click
					// shows all records, and the left frame is posted to run the query.
					case "Search":
						btnSearch=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						btnSearch.Text ="全部";
						btnSearch.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].adjustmoney_left"); 						
						break;
					case "Filter":
						btnFilter=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						btnFilter.Text ="全部";
						btnFilter.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].adjustmoney_left"); 						
						break;
					// A failed save brings the add toolbar back; the event is cleared here so it
					// is handled only once.
					case "AddSaveMiss":
						Toolbar1.Visible=false;
						ToolbarAdd.Visible=true;
						Session["Event"]=null;
						break;
					default:
						break;
				}			
			}

		}	

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{			
			// Buttons are told apart by the sender's ToString text, "ToolbarButton - " followed by
			// the button ID.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);					
			}

			if(sender.ToString()=="ToolbarButton - btnSearch")
			{		
				Microsoft.Web.UI.WebControls.ToolbarButton btnSearch=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				// The label carries the state: 搜索 opens the search dialog, while 全部 turns back to
				// 搜索 and asks the left frame for all records through the ShowAll event.
				if(btnSearch.Text == "搜索")
				{
					JSUtil.OpenDialog(this,@"../Purchase/search_dialog.aspx",280,120,"parent.frames[\"frame_top\"].adjustmoney_top");
					return;
				}
				else
				{
					btnSearch.Text ="搜索";
					btnSearch.ImageUrl = "../../images/all.png";
					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].adjustmoney_left"); 
				}
			}

			if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton btnFilter=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				// Same toggle as the search button, with 筛选 opening the filter dialog.
				if(btnFilter.Text == "筛选")
				{
					JSUtil.OpenDialog(this,"adjustmoney_filter_dialog.aspx",385,320,"parent.frames[\"frame_top\"].adjustmoney_top");
					return;
				}
				else
				{
					btnFilter.Text ="筛选";
					btnFilter.ImageUrl = "../../images/all.png";
					Session["Event"] = "ShowAll";
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].adjustmoney_left"); 
				}
			}

			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
				ToolbarAdd.Visible=true;
				Toolbar1.Visible=false;				

				//打开添加界面
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location='adjustmoney_main_topAdd.aspx'");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location='adjustmoney_main_downAdd.aspx'");
                
			}

			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// A static help page under the application's help folder is preferred, then a help
				// entry checked through DBUtil, otherwise an alert.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\Adjust\\adjustmoney.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/Adjust/adjustmoney.htm",250);
				}
				else if(DBUtil.IsHelpExists("inventory/Adjust/adjustmoney.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=inventory/Adjust/adjustmoney.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
				}			
			}
		}

		private void ToolbarAdd_ButtonClick(object sender, System.EventArgs e)
		{			
			if(sender.ToString()=="ToolbarButton - btnAddCancel")
			{
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;

				// Cancel reloads both show frames with the document selected before Add, or with
				// no number when none was selected.
				if(ViewState["SelectionNumber"]!=null)
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"adjustmoney_main_topShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"adjustmoney_main_downShow.aspx?strNumber="+Server.UrlEncode(ViewState["SelectionNumber"].ToString())+"\"");
				}
				else
				{
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_top\"].location=\"adjustmoney_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location=\"adjustmoney_main_downShow.aspx\"");
				}
			}
			
			if(sender.ToString()=="ToolbarButton - btnAddAddRow")
			{
				Session["Event"] = "AddRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].adjustmoney_main_downAdd"); 	
			}
			
			if(sender.ToString()=="ToolbarButton - btnAddDelRow")
			{
				Session["Event"] = "DelRow";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].adjustmoney_main_downAdd"); 					
			}

			if(sender.ToString()=="ToolbarButton - btnAddSave")
			{
				// The browse toolbar is restored at once; if the save then fails, the add frame
				// posts "AddSaveMiss" here and Page_Load shows the add toolbar again.
				Toolbar1.Visible=true;
				ToolbarAdd.Visible=false;

				Session["Event"] = "AddSave";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main_top\"].adjustmoney_main_topAdd"); 
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			//编译器需要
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
			this.ToolbarAdd.ButtonClick += new System.EventHandler(this.ToolbarAdd_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);			
		}
		#endregion
	}
}
