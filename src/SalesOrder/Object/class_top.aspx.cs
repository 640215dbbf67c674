/*
 * Runs the toolbar frame of the product-class screen. Page_Load enables 修改 and 删除 only when
 * strLeft=Yes, which class_left sends when a row is selected, and 放弃 only when
 * EnablebtnGiveUp=Yes. Most clicks just queue a client function named after the button, such as
 * btnAdd() or btnSave(), as startup script, so the work happens in page script. Exit closes the
 * parent window, and help first tries a local file, then a database entry, and otherwise alerts
 * the text that hb.Info returns for 1400.
 */
namespace brametra.SalesOrder.Object
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.IO;

	/// <summary>
	///		Summary description for class_top.
	/// </summary>
	public class class_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;


		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// Request[...] searches the query string, form, cookies and server variables together,
			// so the flag may come from any of them.
			if (Request["strLeft"] != null && Request["strLeft"].ToString() == "Yes")//当左侧传过来一个记录时 激活所有按钮
			{
				
				UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
			}	
			else
			{
				
				UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
				UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
			}
			
		//　从below中传过来的　“放弃按钮”是否有效
			if (Request["EnablebtnGiveUp"] != null && Request["EnablebtnGiveUp"].ToString() == "Yes")
			{
				UIUtil.EnableToolbarButton(Toolbar1,"放弃",true);
			}
			else
			{
				UIUtil.EnableToolbarButton(Toolbar1,"放弃",false);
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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}

			if (sender.ToString() == "ToolbarButton - btnDelete")
			{
				JSUtil.ExecuteStartup(this,"btnDelete()");
			}

			if (sender.ToString() =="ToolbarButton - btnAdd")
			{
				JSUtil.ExecuteStartup(this,"btnAdd()");
			}

			if (sender.ToString() == "ToolbarButton - btnSave")
			{
				JSUtil.ExecuteStartup(this,"btnSave()");
			}

			if (sender.ToString() == "ToolbarButton - btnEdit")
			{
				JSUtil.ExecuteStartup(this,"btnEdit()");
			}

			if (sender.ToString() == "ToolbarButton - btnGiveUp")
			{
				JSUtil.ExecuteStartup(this,"btnGiveUp()");
			}
			
			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				//判断本地帮助文件是否存在
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Object\\class.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Object/class.htm",250);
					return;
				}
				//从数据库中判断帮助是否存在
				if (DBUtil.IsHelpExists("SalesOrder/Object/class.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Object/class.aspx",250);
					return;
				}
					//用messagebox 显示帮助不存在   HEP0005
				ZenberiaDataBase  hb = new ZenberiaDataBase ();
				JSUtil.Alert(this,hb.Info(1400));
			}


			
	
		}




	}
}
