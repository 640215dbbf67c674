/*
 * Toolbar frame for the log report. Help opens a static help page when that file exists on disk.
 * Otherwise it opens the shared help viewer, or alerts when no help is found. Exit closes the
 * window. Filter either opens the shared filter dialog, passing column metadata in
 * Session["strContext"], or resets the button and resubmits this frame with a "ShowAll" event.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Office.ComManage
{
	/// <summary>
	/// logReport_top 的摘要说明。
	/// </summary>
	public class logReport_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// The static help file is looked up under the application's physical root before
				// any other source is tried.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Office\\ComManage\\logReport_top.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/Office/ComManage/logReport_top.htm",250);
					return;
				}
				// When DBUtil.IsHelpExists reports help, the generic help page opens in a
				// right-side window with a width argument of 250. Otherwise the user gets an
				// alert.
				if(DBUtil.IsHelpExists("Office/CorporationInfo/info.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Office/ComManage/logReport_top.aspx",250);
					return;
				}
				else
				{
					JSUtil.Alert(this,"帮助不存在！");
					return;
				}
			}

			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}

			ToolbarButton tlbButton;
			if(sender.ToString()=="ToolbarButton - btnFilter")
			{ 
				tlbButton= UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				// A caption of "筛选" means no filter is active, so the click opens the dialog. Any
				// other caption means a filter is shown, and the click clears it.
				if(tlbButton.Text=="筛选")
				{
					// The four strings are the display column names, the matching qualified
					// fields, the tables to join and the join condition, all comma-separated and
					// in the same order.
					string[] s={"用户帐号,岗位名称,输入时间,日志类型",
								"基础信息_用户口令.用户帐号,基础信息_岗位编号.岗位名称,"
								+"协同办公_个人日志.输入时间,"
								+"协同办公_个人日志.日志类型",
								"基础信息_用户口令,基础信息_岗位编号,"
								+"协同办公_个人日志",
								"基础信息_用户口令.岗位编号=基础信息_岗位编号.岗位编号"
						};
					

					Session["strContext"]=s;
					JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/filter.htm",385,320,"parent.frames[\"frame_main\"].logReport_left");

				}
                else
				{
					
					// Restores the button's caption and icon, then raises "ShowAll" before the top
					// frame is resubmitted.
					tlbButton.Text="筛选";
					tlbButton.ImageUrl="../../images/filter.png";
					Session.Add("Event","ShowAll");

					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].logReport_top");
					
					
				}

			}
		

		}

		
	}
}
