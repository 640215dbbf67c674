/*
 * Handles the toolbar of a query page, which holds no data of its own. Query opens
 * querydemand04.aspx as a 500 by 330 dialog and names the querydemand02 form in frame02 as its
 * target. Help opens a help page and Exit closes the window.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.PlanManage.MpsCount
{
	/// <summary>
	/// querydemand01 的摘要说明。
	/// </summary>
	public class querydemand01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The case is chosen by the sender's string form. An unmatched button does nothing.
			switch(sender.ToString())
			{
				case "ToolbarButton - btnQuery":
				{
					JSUtil.OpenDialog(this,"querydemand04.aspx" ,500,330, "parent.frames['frame02'].querydemand02");
					break;
				}
				case "ToolbarButton - btnHelp":
				{
					// Checks the physical file first. The URL opened below must point at the same
					// place under the application path.
					string filePath=Server.MapPath(Request.ApplicationPath)+@"\help\PlanManage\MpsCount\querydemand.htm";

					if(System.IO.File.Exists(filePath))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/PlanManage/MpsCount/querydemand.htm",250); //打开帮助窗口
					}
					else 
					{
						// With no static file, falls back to help stored for this page's path. It
						// alerts a looked-up message when neither exists.
						if(DBUtil.IsHelpExists("PlanManage/MpsCount/querydemand.aspx"))
						{
							JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MpsCount/querydemand.aspx",250); //打开帮助窗口
						}
						else
						{
							ZenberiaDataBase LangErr=new  ZenberiaDataBase();
							JSUtil.Alert(this, LangErr.Info(1400));  //没找到帮助信息
						}
					}

					break;
				}
				case "ToolbarButton - btnExit":
				{
                    JSUtil.CloseWindow(this); //关闭窗口
					break;
				}
			}

			return;//直接跳出单击事件
		}
	}
}
