/*
 * Runs the top toolbar frame of a rework screen whose data frames are frame_main and frame_below.
 * VisibleToolbar swaps three toolbars: Toolbar1 for browsing, Toolbar2 while a row is edited and
 * Toolbar3 while a row is added. Each click stores its intent in a session key and submits a
 * sibling frame. On later loads this page reads one-shot session flags to enable or disable
 * Toolbar1 buttons, removing each flag once it is used.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO;


namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// rework_top 的摘要说明。
	/// </summary>
	public class rework_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar3;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
	/// <summary>
	/// Every caller passes exactly one true, so exactly one toolbar is visible at a time.
	/// </summary>
	private void VisibleToolbar(bool bTb1, bool bTb2, bool bTb3)
	{
		Toolbar1.Visible=bTb1;
		Toolbar2.Visible=bTb2;
		Toolbar3.Visible=bTb3;
	}
	private void Page_Load(object sender, System.EventArgs e)
	{
		// A request with no uid in session, or an empty one, goes to the login page before any
		// toolbar is touched.
		if(Session["uid"]==null || Session["uid"].ToString()=="")
		{
			Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
			Response.End();
		}

		if(!IsPostBack)
		{
			UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(),"274");	//按权限分配Toolbar的可见性
			// The first load starts in the browse state: only Toolbar1 is shown, with Edit, Add
			// and Save disabled until one of the flags below enables them.
			VisibleToolbar(true,false,false);
			UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
			UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", false);
			UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", false);
		}

			// The flags are checked in a fixed order and at most one is handled per load. Each is
			// removed when read, so it acts only once, and a lower flag stays in session for a
			// later load. Page_Load runs before the click handlers, so a flag set by a click is
			// seen on the next request.
			if(Session["strEnableButton"]!=null)
		{
			Session.Remove("strEnableButton");
			UIUtil.EnableToolbarButtonByID(Toolbar1, "btnAdd", true);
			UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", true);
			return;
		}
		else if(Session["strSelectRow"]!=null)
		{
			Session.Remove("strSelectRow");
			UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
			return;

		}
			else if(Session["EnablebtnSave"]!=null)
			{
				Session.Remove("EnablebtnSave");
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", false);
				return;

			}

			else if(Session["SaveEditRowSuccess"]!=null)
		{
			VisibleToolbar(true,false,false);
			Session.Remove("SaveEditRowSuccess");
			UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
			return;
		}
		else if(Session["SaveAddRowSuccess"]!=null)
		{
			VisibleToolbar(true,false,false);
			Session.Remove("SaveAddRowSuccess");
			UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
			return;
		}

			else if(Session["EnableToolbar"]!=null)
			{
				// Only the exact strings "true" and "false" change btnEdit; any other value is
				// just removed.
				if(Session["EnableToolbar"].ToString()=="true")
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", true);
				else 
					if(Session["EnableToolbar"].ToString()=="false")
					UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
									
				Session.Remove("EnableToolbar");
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
		this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
		this.Toolbar3.ButtonClick += new System.EventHandler(this.Toolbar3_ButtonClick);
		this.Load += new System.EventHandler(this.Page_Load);

	}
		#endregion

	private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
	{
		// Buttons are matched on the sender's string form, so a button ID renamed in the markup
		// must also be renamed in every comparison here.
		if(sender.ToString()=="ToolbarButton - btnExit")
		{
			JSUtil.CloseParent(this);
		}

		

		if(sender.ToString()=="ToolbarButton - btnAdd")
		{
			VisibleToolbar(false,false,true);
			Session.Add("AddRowByEdit","yes");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].rework_main");

		}

	    if(sender.ToString()== "ToolbarButton - btnEdit") 
		{
			VisibleToolbar(false,true,false);
			Session.Add("EditRow","yes");
			JSUtil.SubmitForm(this,@" parent.frames[""frame_below""].rework_below ") ;
		}

		if(sender.ToString()=="ToolbarButton - btnSave")
		{
			Session.Add("strSave","yes");
			JSUtil.SubmitForm(this," parent.frames[\"frame_main\"].rework_main ") ;
			
			
		}
		if(sender.ToString()=="ToolbarButton - btnHelp")
		{
				// Help is looked for in order: a static page under the application folder, then an
				// entry confirmed by DBUtil.IsHelpExists, otherwise a stored message is shown.
				if(System.IO.File.Exists(Server.MapPath("\\brametra")+"\\help\\SalesOrder\\Order\\rework.htm"))
				JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Order/rework.htm",250);
				else
				if(DBUtil.IsHelpExists("SalesOrder/Order/rework.aspx"))
				JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Order/rework.aspx",250);
				else
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));//还没有帮助文件
		}
	}

	private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
	{
		if(sender.ToString()=="ToolbarButton - btnExitEditRow")
		{
			// Leaving edit mode restores the browse state with btnEdit disabled; a later
			// strSelectRow or EnableToolbar flag is what enables it again.
			VisibleToolbar(true,false,false);
	
			UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
			Session.Add("Event","ShowAllByExit");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].rework_below");
			return;
		}

		// Saving keeps Toolbar2 visible; the SaveEditRowSuccess flag read in Page_Load later
		// switches back to Toolbar1.
		if(sender.ToString()=="ToolbarButton - btnSaveEditRow")
		{
			
			Session.Add("Event","strSaveEditRow");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].rework_below");
		}

	}

	private void Toolbar3_ButtonClick(object sender, System.EventArgs e)
	{
		if(sender.ToString()=="ToolbarButton - btnExitAddRow")
			{
				VisibleToolbar(true,false,false);
	
				UIUtil.EnableToolbarButtonByID(Toolbar1, "btnEdit", false);
				Session.Add("Event","ShowAllByExitAddRow");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].rework_below");
				return;
			}

		// As with the edit toolbar, Toolbar1 comes back only when Page_Load later finds
		// SaveAddRowSuccess.
		if(sender.ToString()=="ToolbarButton - btnSaveAddRow")
			{
				Session.Add("Event","strSaveAddRow");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].rework_below");
				

			}
	}

	}
}
