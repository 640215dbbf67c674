namespace brametra.BaseInfo.CorporationInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;


	/// <summary>
	/// 系统数据_业务控制_top 的摘要说明。
	/// </summary>
	public class inventory_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar ToolbarEdit;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;



		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
		}

		#region Web Form Designer generated code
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
			this.ToolbarEdit.ButtonClick += new System.EventHandler(this.ToolbarEdit_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// frame_query project buttons
			if (sender.ToString()=="ToolbarButton - btnExit") 
			{
				JSUtil.CloseWindow(this);
				return;
			}
			else if (sender.ToString()=="ToolbarButton - btnEdit")
			{
				// Edit only works when the main frame has stored a selection; otherwise the click
				// does nothing.
				if (Session["Selection"]!=null)
				{
					Toolbar1.Visible=false; // Hide outer toolbar
					ToolbarEdit.Visible=true; // Show editing toolbar 
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location=\"inventory_edit.aspx\"");
				}
				return;
			}
			else if (sender.ToString()=="ToolbarButton - btnOutput")
			{
				// Session.Add replaces any existing "Event". The main page reads and clears it on
				// the postback that SubmitForm starts.
				Session.Add("Event","Output");		// Use Session to pass value used by other pages.
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].inventory_main");
				return;
			}
			else if (sender.ToString()=="ToolbarButton - btnPrint")
			{
				Session.Add("Event","Print");		// Use Session to pass value used by other pages.
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].inventory_main");
				return;

			}
			else if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				// The static help file is tried first, then help kept in the database, then an
				// alert.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\BaseInfo\\CorporationInfo\\inventory.htm"))					
				{
					JSUtil.OpenIEWindowRight(Page, "../../help/BaseInfo/CorporationInfo/inventory.htm", 250);
				}
				else if (DBUtil.IsHelpExists("BaseInfo/CorporationInfo/inventory.aspx"))
				{
					JSUtil.OpenIEWindowRight(Page, Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=BaseInfo/CorporationInfo/inventory.aspx", 250);
				}
				else
				{
					JSUtil.Alert(this, "帮助不存在！");
				}
				return;
			}

		}

		private void ToolbarEdit_ButtonClick(object sender, System.EventArgs e)
		{
			// frame_edit project buttons
			if (sender.ToString()=="ToolbarButton - btnEditCancel")
			{
				// Cancel restores the toolbars and reloads the list page without saving.
				Toolbar1.Visible=true; // Show outer toolbar
				ToolbarEdit.Visible=false; // Hide editing toolbar 
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location=\"inventory_main.aspx\"");
				return;
			}
			else if (sender.ToString()=="ToolbarButton - btnEditSave")
			{
				Toolbar1.Visible=true; // Show outer toolbar
				ToolbarEdit.Visible=false; // Hide editing toolbar 
				// The edit page is expected to read "EditSave" when this submit reaches it.
				Session["Event"]="EditSave"; // Use session to pass a value to frame #2 (frame_edit).
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].inventory_edit");
			}

		}

	}
}
