/*
 * Runs the top toolbar frame for process classifications. It sends visitors with no session uid to
 * the login page, sizes the dialog from the current menu's settings, and drives the main frame
 * through Session["Event"] and form submits. Toolbar1 is the browsing bar and Toolbar2 the editing
 * bar. Add and Edit swap the bars, set Event to AddClass or EditClass and submit frame_main's
 * form. Delete goes through a client confirm that reloads this page with Event=Delete, which
 * Page_Load copies into the session and turns into a submit of frame_main.
 */
namespace brametra.BaseInfo.PorductInfo
{
	using System;	
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using System.IO;

	/// <summary>
	///		phaseclassify_top 的摘要说明。
	/// </summary>
	public class phaseclassify_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;		
		 
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			//检查是否已经登录,如果没有登录,则返回主页
			if(this.Session["uid"]==null || this.Session["uid"].ToString()=="")
			{
				// Redirect followed by End keeps the rest of Page_Load from running for a request
				// with no uid.
				Response.Redirect(this.Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
			{
				// Button availability on Toolbar1 is decided by UIUtil for this uid with the
				// argument "365" as given.
				UIUtil.AdjustToolbar(this.Toolbar1,this.Session["uid"].ToString(),"365");    //调整按钮的有效性
				this.Toolbar1.Visible=true;   //初始化抬头条为未编辑状态
				this.Toolbar2.Visible=false;  //编辑状态的抬头条不可见

				//适应对话框大小
				if(this.Session["nMenuNO"]!=null)
				{
					// The setting is split on commas and used only when it has exactly three parts
					// (upper bound 2) and the third is "max" in any case; e.g. "800,600,MAX" gives
					// a maximised dialog 800 by 600 with left and top set to -1.
					string sMenuDialogSize = DBUtil.GetMenuDialogSize(this.Session["nMenuNO"].ToString());
					if(sMenuDialogSize!=null)
					{
						string[] sSizes = sMenuDialogSize.Split(new char[]{','});
						if(sSizes.GetUpperBound(0)==2)
						{
							if(sSizes[2].ToLower()=="max")
							{
								this.DialogDblMaxMin1.IsDialogMax =true;
								this.DialogDblMaxMin1.DialogLeft = -1;
								this.DialogDblMaxMin1.DialogTop = -1;
								// Each parse has its own empty catch, so a non-numeric width
								// leaves DialogWidth unchanged and still lets the height be
								// applied.
								try
								{
									this.DialogDblMaxMin1.DialogWidth = int.Parse(sSizes[0]);
								}
								catch{}

								try
								{
									this.DialogDblMaxMin1.DialogHeight = int.Parse(sSizes[1]);
								}
								catch{}
							}
						}
					}
				}

			}

			//初始化增加、修改、删除按钮有效性
			if(Session["ClickNode"]==null)
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"增加",false);
				UIUtil.EnableToolbarButton(this.Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(this.Toolbar1,"删除",false);
			}
			else if(Session["ClickNode"].ToString()=="true")
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"增加",true);
				UIUtil.EnableToolbarButton(this.Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(this.Toolbar1,"删除",true);
				this.Session.Remove("ClickTree");    //清除session
			}
		   
			// A query-string Event is stored in the session so the switch below handles it in this
			// same request; the script resets the form action to the bare page URL so later
			// postbacks do not resend Event=Delete.
			if(Request.QueryString["Event"]!=null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this,"phaseclassify_top.action=\"phaseclassify_top.aspx\"");
			}
			if(Session["Event"]!=null)
			{  
				// ResetAdd and ResetEdit are rewritten to AddClass and EditClass before the
				// submit, so frame_main receives the same events as a btnAdd or btnEdit click;
				// other values cause no action here.
				switch(Session["Event"].ToString())
				{
							case "Delete":					
					 
								JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].phaseclassify_main"); 						
								break;
						
							case "ResetAdd":					
							
								this.Toolbar1.Visible = false;         //将抬头条转换
								this.Toolbar2.Visible = true;        
					 
								Session.Add("Event","AddClass");
					 
								JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].phaseclassify_main"); 						
								break;
							case "ResetEdit":					
							
								this.Toolbar1.Visible = false;         //将抬头条转换
								this.Toolbar2.Visible = true;        
					 
								Session.Add("Event","EditClass");
					 
								JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].phaseclassify_main"); 						
								break;
				}
			}
			// Runs after the ClickNode block, so on a first load the three buttons always end up
			// disabled.
			if(!IsPostBack)
			{
				UIUtil.EnableToolbarButton(this.Toolbar1,"增加",false);
				UIUtil.EnableToolbarButton(this.Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(this.Toolbar1,"删除",false);
			}
		}

		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Supplies the delete confirmation text through db.Info(1173).
		/// </summary>
		protected ZenberiaDataBase db = new ZenberiaDataBase();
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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.ID = "phaseclassify_top";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		
		/// <summary>
		/// Buttons are matched by sender.ToString(), which has the form "ToolbarButton - " plus the
		/// button ID.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出按钮单击事件处理
			if(sender.ToString() == "ToolbarButton - btnExit")
			{				
				JSUtil.CloseWindow(this);
				return;
			}
			
			//进入修改抬头条添加按钮单击事件处理
			if(sender.ToString() == "ToolbarButton - btnAdd")
			{
						
				this.Toolbar1.Visible = false;         //将抬头条转换
				this.Toolbar2.Visible = true;        
					 
				Session.Add("Event","AddClass");
				 
			 	JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].phaseclassify_main"); 
						
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnEdit")
			{					
						
				this.Toolbar1.Visible = false;         //将抬头条转换
				this.Toolbar2.Visible = true;        
					 
				Session.Add("Event","EditClass");
					 
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].phaseclassify_main"); 						
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnDelete")
			{
				// The confirm targets frame_top's form with the URL
				// phaseclassify_top.aspx?Event=Delete, which the query-string branch of Page_Load
				// then handles.
				JSUtil.Confirm(this,db.Info(1173),"parent.frames[\"frame_top\"].phaseclassify_top","phaseclassify_top.aspx?Event=Delete");
				return;
			}
			
			/// 点击　帮助 按钮。。。
			if(sender.ToString() =="ToolbarButton - btnHelp")
			{
				// Help is looked up in order: a static page under the mapped \brametra folder,
				// then a help entry known to DBUtil shown through Commonpage/help.aspx, and
				// otherwise an alert.
				if(File.Exists(this.Server.MapPath("\\brametra") + "\\help\\BaseInfo\\ProductInfo\\phaseclassify.htm"))
				{
					JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath + "/help/BaseInfo/ProductInfo/phaseclassify.htm",250);
				}
				else if(DBUtil.IsHelpExists(@"BaseInfo/ProductInfo/phaseclassify.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath + "/Commonpage/help.aspx?FileName=BaseInfo/ProductInfo/phaseclassify.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}
		}

		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			//退出按钮单击事件处理
			if(sender.ToString() == "ToolbarButton - btnEditExit")
			{									
				// Leaving edit mode restores the browsing bar and resubmits frame_main without
				// changing Session["Event"].
				this.Toolbar1.Visible = true; //将抬头条转换		
				this.Toolbar2.Visible = false;

				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].phaseclassify_main"); 						
				return;
			}
			
			//进入修改抬头条保存按钮单击事件处理
			if(sender.ToString() == "ToolbarButton - btnEditSave")
			{											
				this.Toolbar1.Visible = true; //将抬头条转换		
				this.Toolbar2.Visible = false;
						
				// The event name is sent exactly as spelled, so frame_main has to check for
				// "AddtionNode".
				Session.Add("Event","AddtionNode");    //向主页面表示追加节点
					 
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].phaseclassify_main");   //增加节点					
						
				return;
			}
		}

	}
}
