/*
 * Toolbar frame of a three-frame page for closing forecast lines. Query opens closeorder04.aspx as
 * a dialog aimed at closeorder02 in frame02. Save flags the close in Session and makes
 * closeorder03 in frame03 submit. Help opens a help page, and Exit closes the window.
 */
namespace brametra.PlanManage.MpsSource
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using System.IO;	

	/// <summary>
	/// closeorder01 的摘要说明。
	/// </summary>
	/// 
	//**********************************************
	public class closeorder01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		//===========================================
		//   ↓↓↓辅助说明      
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		//   ↑↑↑辅助说明  //===========================================

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		//===========================================
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{	
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		
		//===========================================
		/*
		===========================================
		《辅助说明 begin》
		【函数说明】
		函数名：Toolbar1_ButtonClick
		函数说明：工具条按钮相应事件处理
		输入变量：sender为事件发生器对象，e为事件传递参数
		输出变量：无
		=============================================	
		*/		
		//===========================================
		//   ↓↓↓辅助说明      
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if( sender.ToString()=="ToolbarButton - btnExit" )
			{
				JSUtil.CloseWindow( this ) ;
			}
			else if( sender.ToString()=="ToolbarButton - btnQuery" )
			{
				JSUtil.OpenDialog(this,"closeorder04.aspx",380,280,"parent.frames['frame02'].closeorder02" );
			}
			else if( sender.ToString()=="ToolbarButton - btnSave" )
			{
				// The flag is written during this request, before the emitted script makes
				// closeorder03 post back. That postback finds "Closed", clears it and runs
				// UpdateData, unless a pair under "content_closeorder02" is waiting first.
				Session.Add("EventArgs_closeorder01","Closed");
				JSUtil.SubmitForm(this,"parent.frames['frame03'].closeorder03");
			}
			else if( sender.ToString()=="ToolbarButton - btnHelp" )
			{
				// Help falls back from a static page under the help folder, to a database help
				// entry, and otherwise to an alert with message 1400.
				if ( File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\PlanManage\\MpsSource\\closeorder.htm")) 
				{
					JSUtil.OpenIEWindowRight(this , Request.ApplicationPath + "/help/PlanManage/MpsSource/closeorder.htm", 250);
				}
				else if (DBUtil.IsHelpExists("PlanManage/MpsSource/closeorder.aspx"))
				{
					JSUtil.OpenIEWindowRight(this , Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MpsSource/closeorder.aspx", 250);
				}
				else
				{
					ZenberiaDataBase ZenberiaDataBaseUtil = new ZenberiaDataBase();	
					JSUtil.Alert(this, ZenberiaDataBaseUtil.Info(1400));
				}
			}
		}
		//   ↑↑↑辅助说明  ===========================================	
	}
}
