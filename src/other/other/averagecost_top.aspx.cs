/*
 * Top-frame toolbar that steers the main frame. The drop-down loads one of two averagecost_main
 * pages, and the buttons close the window, post the main frame's form with Session["Event"] set to
 * Execute, or open help. Buttons are told apart by the text that sender.ToString() returns.
 */
namespace brametra.other.other
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using System.IO; 

	/// <summary>
	///		averagecost_top 的摘要说明。
	/// </summary>
	public	 class averagecost_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.ToolbarDropDownList DDLKind;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			
			// Attached on every request, which is before change events are raised, so the handler
			// runs on the postback that changed the selection.
			this.DDLKind.SelectedIndexChanged+=new EventHandler(this.DDLKind_SelectedIndexChanged);
			
		}
		private void DDLKind_SelectedIndexChanged(object sender, System.EventArgs e)//改变 列表选择框内容
		{
			// Index 0 loads averagecost_mainA.aspx; any other index loads averagecost_mainB.aspx.
			if(DDLKind.SelectedIndex==0)
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location = \"averagecost_mainA.aspx\"");
			else 
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location = \"averagecost_mainB.aspx\"");
		}
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString()=="ToolbarButton - btnExecute")
			{
				Session["Event"]="Execute";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].document.forms[0]");
			}

			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// A static help file under the application path is preferred; otherwise
				// DBUtil.IsHelpExists decides between the Help.aspx page and an alert.
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\other\\avergercost.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/inventory/other/avergercost.htm",250);	
				}
				else
				{
					if(DBUtil.IsHelpExists("inventory/other/avergercost.aspx"))
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=inventory/other/avergercost.aspx",250);								
					else
						JSUtil.Alert(this,"帮助不存在！");	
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
