/*
 * Code-behind for a toolbar page that drives the MPS bill frames. Clicks are told apart by
 * comparing sender.ToString() with each button's text form, so renaming a button breaks its
 * branch. Exit closes the window, recalculate submits the form in the "bill_up" frame, and save
 * stores a "SaveVar" session entry before submitting the "bill_down" frame. SetActive emits a
 * startup script that calls setActive on the first element of a named form.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.PlanManage.MpsManage
{
	/// <summary>
	/// 页面功能说明: 确定MPS计划程序
	/// 日期：2004-06-30
	/// </summary>
	public class mpsbill_top : System.Web.UI.Page
	{
		#region 控件声明
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		#endregion

		#region 页面加载

        private void Page_Load(object sender, System.EventArgs e)
        {
        }
        #endregion

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent attaches the ButtonClick and Load handlers before base.OnInit runs,
        /// so they are in place when the page raises those events.
        /// </summary>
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

        #region 事件处理

        //建立函数，当工具条按钮点击时做相应的事件处理程序
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            //退出
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
                return;
            }

            //"重新计算"这个按钮
            //这个按钮的功能是，应该重新显示这个页面,重新得到页面过去
            if (sender.ToString() == "ToolbarButton - btnReCulculate")
            {
                JSUtil.SubmitForm(this, "top.frames[\"bill_up\"].mpsbill_up");
                return;
            }

            //保存数据到数据库
            //这个按钮的功能就应只是保存各种参数
            if (sender.ToString() == "ToolbarButton - btnSaveVar")
            {
                // The session entry is added in this request, ahead of the script that submits the
                // lower frame.
                Session.Add("SaveVar", "SaveVar");
                JSUtil.SubmitForm(this, "top.frames[\"bill_down\"].mpsbill_down");

            }
        }
        #endregion  

        #region 私有事件
        //平时MPS生成的时候调用:高度背景变黄及得到鼠标的焦点
        private static void SetActive(Page page, string FormName)
        {
            string JavaScript = "<script LANGUAGE=\"JScript\">\n";
            JavaScript = JavaScript + "\t" + FormName + ".elements[0].setActive();\n";
            JavaScript = JavaScript + "</script>";
            // The script key is the current time text plus the first counter from 0 to 9999 that
            // is not yet registered; if every one is taken, the loop ends at 10000 and that key is
            // used.
            string OnlyID = DateTime.Now.ToString();
            int i = 0;
            for (; i < 10000; i++)
            {
                if (!page.IsStartupScriptRegistered(OnlyID + i.ToString()))
                {
                    break;
                }
            }

            page.RegisterStartupScript(OnlyID + i.ToString(), JavaScript);
        }
        #endregion
    }
}
