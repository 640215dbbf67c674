/*
 * Toolbar frame for the order audit page. Save, Edit and Quit each write Session["Event"] and then
 * submit the auditinglock_main form in frame_main, whose Page_Load acts on that flag. Exit clears
 * the flag and closes the parent window. Help opens a static help file or a database-held help
 * page, and otherwise shows message 1400.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Production.Order
{
	/// <summary>
	/// auditinglock_top 页面类
	/// 生产控制管理－生产订单－订单审核
	/// </summary>
	public class auditinglock_top : System.Web.UI.Page
	{
		protected Toolbar Toolbar1;

		/// <summary>
		/// 页面载入事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(System.EventArgs e)
		{
			
			// InitializeComponent hooks ButtonClick before base.OnInit, so clicks are routed to
			// Toolbar1_ButtonClick on postback.
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick+=new System.EventHandler(this.Toolbar1_ButtonClick);			
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// 工具栏单击按钮事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Toolbar1_ButtonClick(object sender,EventArgs e)
		{   
			// Buttons are told apart by the sender's ToString text, so the button IDs must match
			// these strings exactly.
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				Session.Remove("Event");	
				JSUtil.CloseParent(this);	//关闭该页面
			}
			else if (sender.ToString()=="ToolbarButton - btnHelp") //帮助
			{
				// A static page under help/Production/Order is tried first, then a help entry
				// found by DBUtil.IsHelpExists. Failing both, the alert shows the text db.Info
				// returns for 1400.
				string szFilePath = Server.MapPath(Request.ApplicationPath)+"\\help\\Production\\Order\\auditinglock.htm";
				if (System.IO.File.Exists(szFilePath))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Production/Order/auditinglock.htm",250);
				}
				else
				{
					if (DBUtil.IsHelpExists("Production/Order/auditinglock.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Production/Order/auditinglock.aspx",250);
					}
					else
					{
						ZenberiaDataBase db=new ZenberiaDataBase();
						JSUtil.Alert(this,db.Info(1400));
					}
				}
			}
			else if (sender.ToString()=="ToolbarButton - btnSave") //保存
			{	
				// The flag is written before the main frame is submitted, so that frame's postback
				// finds it in the shared session.
				Session.Remove("Event");
				Session.Add("Event","Save");	//此页面触发Save事件
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].auditinglock_main");//调用此datagid页面
			}
			else if (sender.ToString()=="ToolbarButton - btnEdit")	//修改
			{
				Session.Remove("Event");
				Session.Add("Event","Edit");						//此页面触发Edit事件
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].auditinglock_main");//调用此datagid页面
			}
			else if(sender.ToString()=="ToolbarButton - btnQuit")	//取消				
			{
				Session.Remove("Event");
				Session.Add("Event","Quit");	//此页面出发Quit事件
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].auditinglock_main");//调用次datagid页面
			}
		}	
	}
}
