/*
 * Toolbar page for the MPS calculation view, which tells clicks apart by comparing the sender's
 * string form with a fixed button text. Exit closes the window. Help opens the first help source
 * it finds. Recalculate puts "ShowAll" into Session["Event"] and then submits the form
 * mpscount_display in the frame_disp frame.
 */
namespace brametra.PlanManage.MpsManage
{
	#region 应用程序的命名空间引用
    using System;
	using System.Data.SqlClient;
	using System.IO;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	#endregion 


	/// <summary>
	/// mpscount_top 的摘要说明。
	/// </summary>
	public class mpscount_top : System.Web.UI.Page
	{								

		#region 控件声明
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		
		#endregion


		#region 页面组件初始化过程
		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region 按钮事件
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The three checks are separate ifs, not else-ifs, so a sender that matches none of
			// the texts does nothing.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				//退出明细汇总计算
				JSUtil.CloseWindow(this);
			}

			// Help is looked up in order: a help page on disk under the application's help folder,
			// then the built-in help known to DBUtil, and otherwise an alert with message 1400.
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				//存在客户自己编写的帮助文件,处理办法如下：
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+@"\help\PlanManage\MpsManage\mpscount.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/PlanManage/MpsManage/mpscount.htm",250);
				}
				//use the built-in help file
				else if(DBUtil.IsHelpExists("PlanManage/MpsManage/mpscount.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MpsManage/mpscount.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));//暂时没有该模块的专门帮助文件！
				}
			
			}

			if(sender.ToString() == "ToolbarButton - btnReCulculate")
			{
				// Session["Event"] is set before the submit, so the value is already in Session
				// when the submitted form posts back.
				Session.Add("Event","ShowAll");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_disp\"].mpscount_display");
			}
		}
		#endregion
	}
}
