/*
 * Toolbar frame of the date editor. Each toolbar click is turned into a named Session "Event", and
 * then the form of another frame is submitted so that frame reads the event on its next load.
 * Query goes to the middle frame's editdate_m form as "Query_m", while save, cancel, edit and exit
 * go to the bottom frame's editdate_b form. On load the page also keeps the comma-separated order
 * range passed in strNum.
 */
namespace brametra.Production.Working
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;


	/// <summary>
	///		editdate_t 的摘要说明。
	/// </summary>
	public class editdate_t : System.Web.UI.Page
	{
		
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Request.QueryString["strNum"] != null && Request.QueryString["strNum"] != "null" )
			{
				string strNum = Request.QueryString["strNum"];
				// strNum arrives already URL-decoded, so "A1,3,B2,5" splits into four parts, which
				// are kept in ViewState for later postbacks.
				string[] fd = strNum.Split(',');
				ViewState.Add("Number_of_produce",fd);
				JSUtil.ExecuteBlock (this,"parent.frames['frame_bottom'].action='editdate_b.aspx?strNum=null';");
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the string the toolbar button's ToString returns, so each
			// literal must match the button ID exactly.
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				//先到应用程序虚拟目录的help目录去找
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+ "\\help\\Production\\Working\\editdate.htm"))
				{
					JSUtil.OpenIEWindowRight(
						this, 
						Request.ApplicationPath+"/help/Production\\Working/editdate.htm",
						250
						);
				}
				else if(DBUtil.IsHelpExists("Production\\Working/editdate.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Production\\Working/editdate.aspx",250);
				}
				else
				{
					JSUtil.Alert( this, new ZenberiaDataBase().Info(1400) );
				}
			}
			
			if(sender.ToString()=="ToolbarButton - btnQuery")
			{
		     	// The event must be in Session before the submit, because the target page reads it
		     	// in its own Page_Load.
		     	Session.Add("Event","Query_m");
			    JSUtil.SubmitForm(this,"parent.frames['frame_middle'].editdate_m");
			}
			
			if(sender.ToString() =="ToolbarButton - btnSave")
			{
      		  	Session.Add("Event","Save");
				JSUtil.SubmitForm(this,"parent.frames['frame_bottom'].editdate_b");
			}
			
			if(sender.ToString() == "ToolbarButton - btnQuit")
			{
		      	Session.Add("Event","cancle");
				JSUtil.SubmitForm(this,"parent.frames['frame_bottom'].editdate_b");
			}
			
			if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				Session.Add("Event","bg_edit");
				JSUtil.SubmitForm(this,"parent.frames['frame_bottom'].editdate_b");
			}

			if(sender.ToString() == "ToolbarButton - btnExit")
			{
		      	Session.Add("Event", "btnExit");
				JSUtil.SubmitForm(this,"parent.frames['frame_bottom'].editdate_b");
			}
		}
	}
}
