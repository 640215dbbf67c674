/*
 * Runs the toolbar frame of the rework screen, where one of three toolbars (browse, edit-row,
 * add-row) is shown at a time. Clicks reach the sibling frames by writing a Session key and then
 * submitting that frame's form through JSUtil.SubmitForm. The other frames answer the same way,
 * leaving one-shot Session flags that Page_Load reads, removes and turns into enabled or disabled
 * buttons on the browse bar. Each key must be set before the SubmitForm call that makes the other
 * frame load.
 */
namespace brametra.SalesOrder.Price
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		rework_top 的摘要说明。
	/// </summary>
	public class rework_top : System.Web.UI.Page
	{
		/// <summary>
		/// Toolbar1 is the browse bar, Toolbar2 the edit-row bar and Toolbar3 the add-row bar,
		/// going by the mode comments at each VisibleToolbar call.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar3;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		#region 工具条显示控制
		/// <summary>
		/// Every call in this class passes exactly one true, so exactly one bar is shown after it.
		/// </summary>
		private void VisibleToolbar(bool bTb1,bool bTb2,bool bTb3)
		{
			Toolbar1.Visible=bTb1;
			Toolbar2.Visible=bTb2;
			Toolbar3.Visible=bTb3;
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 如果没有登录，重定向浏览器到PleaseLogin.aspx页面
			if ((Session["uid"]==null) || (Session["uid"].ToString()==""))
			{
				// Ending the response keeps the toolbar code below from running for a session with
				// no uid.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{
				// On the first load only, Edit, Add and Save start disabled; flags from the other
				// frames switch them on later.
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"480");
				VisibleToolbar(true,false,false); // 默认显示浏览工具条
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAdd",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
			}

			#region 控制(编辑、添加、保存)工具条按钮状态
			// 目的是控制工具条按钮EDIT和ADD、SAVE的状态
			if(Session["strEnableButton"]!=null)
			{
				// The else-if chain consumes at most one flag per load, and any other flag waits
				// in Session for a later load. Each flag is removed as it is handled, so it acts
				// once.
				Session.Remove("strEnableButton");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnAdd",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",true);
			}
			else if(Session["strSelectRow"]!=null)
			{
				Session.Remove("strSelectRow");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
			}
			else if(Session["EnablebtnSave"]!=null)
			{
				Session.Remove("EnablebtnSave");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
			}
			else if(Session["SaveEditRowSuccess"]!=null)
			{
				VisibleToolbar(true,false,false); // 显示浏览工具条
				Session.Remove("SaveEditRowSuccess");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
			}
			else if(Session["SaveAddRowSuccess"]!=null)
			{
				VisibleToolbar(true,false,false); // 显示浏览工具条
				Session.Remove("SaveAddRowSuccess");
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
			}
			else if(Session["EnableToolbar"]!=null)
			{
				// Only the exact strings "true" and "false" change Edit; any other value is just
				// removed.
				if(Session["EnableToolbar"].ToString()=="true")
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
				}
				else if(Session["EnableToolbar"].ToString()=="false")
				{
					UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				}
				Session.Remove("EnableToolbar");
			}
			#endregion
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
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Toolbar3.ButtonClick += new System.EventHandler(this.Toolbar3_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by sender.ToString(), which has the form "ToolbarButton - "
			// plus the button ID, so renaming an ID in the markup means changing these strings
			// too.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnAdd")
			{				
				VisibleToolbar(false,false,true); // 显示添加工具条
				Session.Add("AddRowByEdit","yes");
				
				JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].rework_below");
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				VisibleToolbar(false,true,false); // 显示编辑工具条
				Session.Add("Event","EditRow");
				
				JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].rework_below");
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnSave")
			{
				Session.Add("strSave","yes");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].rework_main");
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked up in this order: a static page under help, then help known to
				// DBUtil, else the message from Info(1400).
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+@"\help\SalesOrder\Price\rework.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Price/rework.htm",250);
				}
				else if(DBUtil.IsHelpExists("SalesOrder/Price/rework.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Price/rework.aspx",250);
				}
				else
					JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1400));
				return;
			}
		}

		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			// Save here leaves the edit bar shown, and Page_Load returns to the browse bar once
			// SaveEditRowSuccess arrives. Exit switches back at once and asks the lower frame to
			// show all rows.
			if(sender.ToString()=="ToolbarButton - btnExitEditRow")
			{				
				VisibleToolbar(true,false,false); // 显示浏览工具条
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				Session.Add("Event","ShowAllByExit");				
				JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].rework_below");
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnSaveEditRow")
			{
				Session.Add("Event","strSaveEditRow");				
				JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].rework_below");
			}
		}

		/// <summary>
		/// Works like Toolbar2_ButtonClick for add mode, using the ShowAllByExitAddRow and
		/// strSaveAddRow events; the return to the browse bar after a save comes through
		/// SaveAddRowSuccess.
		/// </summary>
		private void Toolbar3_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExitAddRow")
			{				
				VisibleToolbar(true,false,false); // 显示浏览工具条
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				Session.Add("Event","ShowAllByExitAddRow");				
				JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].rework_below");
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnSaveAddRow")
			{
				Session.Add("Event","strSaveAddRow");				
				JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].rework_below");
			}
		}
	}
}
