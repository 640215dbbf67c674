/*
 * Sets which toolbar buttons are enabled and turns button clicks into client-side calls. Each load
 * checks the login, then enables Edit and Delete only when the Toolbar session flag set by
 * productGrade_left is present or Event is Delete. GiveUp is disabled on the first request and
 * enabled when Event is GiveUp. Most clicks start the client function of the same name and switch
 * GiveUp on or off. Help opens a local file if it exists, else a help page stored in the database,
 * else a message from ZenberiaDataBase.
 */
using System;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Result
{
	/// <summary>
	/// 销售订单统计-产品
	/// </summary>
	public class productGrade_top : System.Web.UI.Page
	{
		#region "成员变量,属性,私有函数定义"
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		#endregion

        #region "Windows 窗体设计"
        
		/// <summary>
		/// 处理页面加载事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{	
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return ;
			}     
			if (!IsPostBack)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",false);
			}            

			// Either a fresh selection in the left grid or a Delete event enables the row-level
			// buttons.
			if((Session["Toolbar"] != null)||(Request.QueryString["Event"] != null && Request.QueryString["Event"].ToString()=="Delete"))
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
				// The flag is cleared at once, so the buttons stay enabled only until the next
				// load without a new selection.
				Session["Toolbar"] = null;            
                // Resets the form action so later posts drop the Event query value.
                JSUtil.ExecuteBlock(this, "productGrade_top.action=\"productGrade_top.aspx\"");
			}
			else
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnEdit",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);
			}

			if(Request.QueryString["Event"] != null && Request.QueryString["Event"].ToString()=="GiveUp")
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnGiveUp",true);
                JSUtil.ExecuteBlock(this, "productGrade_top.action=\"productGrade_top.aspx\""); 
			}
		}


		#endregion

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
            // Buttons are identified by the sender's string form, "ToolbarButton - " plus the
            // button id, so renaming an id changes these matches.
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseParent(this);
            }
            if (sender.ToString() == "ToolbarButton - btnAdd")
            {
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnGiveUp", true);
                JSUtil.ExecuteStartup(this, "btnAdd()");
            }
            if (sender.ToString() == "ToolbarButton - btnEdit")
            {
                JSUtil.ExecuteStartup(this, "btnEdit()");
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnGiveUp", true);
            }
            if (sender.ToString() == "ToolbarButton - btnGiveUp")
            {
                JSUtil.ExecuteStartup(this, "btnGiveUp()");
                // GiveUp disables itself once used, so it is enabled only while an add, edit,
                // delete, help or save step is pending.
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnGiveUp", false);
            }
            if (sender.ToString() == "ToolbarButton - btnDelete")
            {
                JSUtil.ExecuteStartup(this, " btnDelete()");
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnGiveUp", true);
            }
            if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnGiveUp", true);
                //过"检验权限"后，打开相应的帮助文件 
                if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\" + "help\\SalesOrder\\Result\\productGrade.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, "../../help/SalesOrder/Result/productGrade.htm", 250);
                }
                else
                {
                    // Falls back to a help entry registered in the database for this page path.
                    if (DBUtil.IsHelpExists("SalesOrder/Result/productGrade.aspx"))
                    {
                        JSUtil.OpenIEWindowRight(this, "../../CommonPage/help.aspx?FileName=SalesOrder/Result/productGrade.aspx", 250);
                    }
                    else
                    {
                        ZenberiaDataBase theSentence = new ZenberiaDataBase();
                        // Shows the text that Info returns for message 1400.
                        JSUtil.Alert(this, theSentence.Info(1400));
                    }
                }

            }
            if (sender.ToString() == "ToolbarButton - btnSave")
            {
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnGiveUp", true);
                JSUtil.ExecuteStartup(this, "btnSave()");
            }
        }

	}
}
