/*
 * Toolbar frame for the material time-fence pages: each button either opens a dialog, tells the
 * itemtime03 frame what to do, or shows help. Edit and Save leave their action in Session
 * EventArgs_itemtime01 and then submit frame03, whose load reads and clears it, so the key must be
 * set before the submit.
 */
namespace brametra.PlanManage.MpsParameter 
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		itemtime01 的摘要说明。
	/// </summary>
	public class itemtime01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}


		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{				
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnQuery")
			{//查询
				// The query dialog's result is directed to the itemtime02 list frame.
				JSUtil.OpenDialog(this,"itemtime04.aspx",680,480,"top.frames['frame02'].itemtime02");
			}	
			else if(sender.ToString()=="ToolbarButton - btnEdit")
			{//修改
				Session.Add("EventArgs_itemtime01","Edit");
				JSUtil.SubmitForm(this,"top.frames['frame03'].itemtime03");
			}	
			else if(sender.ToString()=="ToolbarButton - btnSave")
			{//保存
				Session.Add("EventArgs_itemtime01","Save");
				JSUtil.SubmitForm(this,"top.frames['frame03'].itemtime03");
			}	
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{//帮助
				// Help is looked for first as a local file, then as a database entry; when neither
				// exists a stored message is shown.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\PlanManage\\MpsParameter\\itemtime.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/PlanManage/MpsParameter/itemtime.htm",250);
				}
					//以下是数据库地址,供在线文档共享
				else if (DBUtil.IsHelpExists("PlanManage/MpsParameter/itemtime.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MpsParameter/itemtime.aspx" ,250 );
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}
		}
	}
}
