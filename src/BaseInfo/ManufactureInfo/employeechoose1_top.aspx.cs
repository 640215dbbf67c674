/*
 * Runs the toolbar frame of the employee and department picker: it checks login, sizes the dialog
 * from the current menu's stored setting, and turns button clicks into session events plus
 * client-side submits of the sibling frame employeechoose1_main. The search and filter buttons
 * toggle. With their idle label they open a dialog and resubmit this frame. Once an event is
 * active, Page_Load relabels them 全部, and a second click posts ShowAll to clear it. The main frame
 * learns what to do only through Session["Event"].
 */
namespace brametra.BaseInfo.ManufactureInfo
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		员工部门选取界面按钮区
	/// </summary>
	public class employeechoose1_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if (Session["uid"]==null || Session["uid"].ToString() == "")
			{
				// Any request without a non-empty uid in session goes to the login page before
				// Session["uid"] is read below.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if (!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "68");

				#region 初始化DialogMaxmin
				if (Session["nMenuNO"] != null)
				{ 
					// The menu's size string is read as width,height,mode; for example,
					// "800,600,max" splits into three parts, so the dialog is maximized with width
					// 800 and height 600.
					string strDialogSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if (strDialogSize != null)
					{  
						string[] arrDialogSize = strDialogSize.Split(',');
						// GetUpperBound(0)==2 means exactly three parts; any other shape, or a
						// mode other than max in any letter case, leaves the control's defaults
						// untouched.
						if (arrDialogSize.GetUpperBound(0) == 2 && arrDialogSize[2].ToLower() == "max")
						{
							DialogDblMaxMin1.IsDialogMax = true;
							DialogDblMaxMin1.DialogLeft = -1;
							DialogDblMaxMin1.DialogTop = -1;
							// Each number is parsed on its own, so a bad width still lets a valid
							// height apply; a failed parse keeps the existing value.
							try
							{
								DialogDblMaxMin1.DialogWidth = System.Convert.ToInt32(arrDialogSize[0]);
							}
							catch
							{
							} 
							try
							{
								DialogDblMaxMin1.DialogHeight = System.Convert.ToInt32(arrDialogSize[1]);
							}
							catch
							{
							}
						}
					}
				}
				#endregion
			}
			// This runs on postbacks too: when a dialog has left Search or Filter in the session,
			// the matching button becomes 全部 with the all icon, and the main frame is submitted so
			// it can act on the event.
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
					{
						ToolbarButton btn=UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						((ToolbarLabel)btn).Text = "全部";
						((ToolbarLabel)btn).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].employeechoose1_main");
						break;
					}
					case "Filter":
					{
						ToolbarButton btn=UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
						((ToolbarLabel)btn).Text = "全部";
						((ToolbarLabel)btn).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].employeechoose1_main");
						break;
					}
				}
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ID = "employeechoose1_top";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Buttons are told apart by comparing sender.ToString() with "ToolbarButton - " plus the
		/// button ID, so renaming an ID means changing these strings.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")  //退出界面
			{
				JSUtil.CloseParent(this);
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnOK")  
			{
				Session.Add("Event","SaveChoose");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].employeechoose1_main");
				
			}						
			if (sender.ToString() == "ToolbarButton - btnSearch")  
			{
				ToolbarButton btn=UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				if (btn==null)
					return;
				// The label doubles as state: 搜索 means no search is active, so the dialog opens
				// and this frame resubmits; any other label means one is active, so the click
				// resets it to show every row.
				if (((ToolbarLabel)btn).Text=="搜索")
				{
					JSUtil.OpenDialog(this, "../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",240,180,"employeechoose1_top");
					JSUtil.SubmitForm(this,"employeechoose1_top");
				}
				else
				{
					((ToolbarLabel)btn).Text="搜索";
					((ToolbarLabel)btn).ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].employeechoose1_main");
				}
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnFilter")  
			{
				ToolbarButton btn=UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
				if (btn==null)
					return;
				if (((ToolbarLabel)btn).Text=="筛选")
				{
					JSUtil.OpenDialog(this, "employeechoose1_filter_dialog.aspx",380,310,"employeechoose1_top");
					JSUtil.SubmitForm(this,"employeechoose1_top");
				}
				else
				{
					((ToolbarLabel)btn).Text="筛选";
					((ToolbarLabel)btn).ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].employeechoose1_main");
					return;
				}
			}

		}
		
	}
}
