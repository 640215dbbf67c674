/*
 * Toolbar for a page split into frames frame_m and frame_b. Query sets session Event to "Query_m"
 * and submits the form in frame_m. Exit sets Event to "cancle" and submits the form in frame_b.
 * Help opens a help page beside the window.
 */
using System;

using System.Data.SqlClient ;
using System.Web ;
using System.Web.SessionState ;
using System.Web.UI.WebControls;
using Microsoft.Web.UI;
using System.Web.UI.HtmlControls;


namespace brametra.Production.Query
{
	/// <summary>
	/// rolemaking_t 的摘要说明。
	/// </summary>
	public class rolemaking_t : System.Web.UI.Page
	{
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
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
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            Toolbar1.ButtonClick+=new EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {                     
            // Each branch returns after acting, so one click triggers at most one action.
            if (sender.ToString() == "ToolbarButton - btnQuery")
            {           
                Session.Add("Event", "Query_m");

                //客户端触发右窗体执行
                JSUtil.SubmitForm(this,"parent.frames['frame_m'].rolemaking_m") ;
                return ;
            }


            if (sender.ToString() == "ToolbarButton - btnExit")
                
            {          
                //设置变量
                Session.Add("Event", "cancle") ;
                // The event string is spelled "cancle"; the receiving page's switch must use the
                // same literal, as rolemateriel_b does.
                JSUtil.SubmitForm(this,"parent.frames['frame_b'].rolemaking_b") ;   
                return ;
            }

            if (sender.ToString() == "ToolbarButton - btnHelp")
            {            
                // Help is looked up in order: first a static htm file under the application's help
                // folder, then a help entry DBUtil reports for the page. Failing both, an alert is
                // shown whose text comes from ZenberiaDataBase().Info(1400).
                if (System.IO.File.Exists(this.Server.MapPath(this.Request.ApplicationPath)+"\\help\\Production\\Query\\rolemaking.htm"))        
                   JSUtil.OpenIEWindowRight(this, this.Request.ApplicationPath+"/help/Production\\Query/rolemaking.htm", 250);
                else if (DBUtil.IsHelpExists("Production\\Query/rolemaking.aspx"))
                   JSUtil.OpenIEWindowRight(this, this.Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Production\\Query/rolemaking.aspx", 250);
                else JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
            }




        }


	}
}
