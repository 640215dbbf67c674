/*
 * Runs the top frame of a personnel picker whose state lives in Session. Page_Load sends users
 * without a uid to the login page and enables the 确定 button only while Session["Selection"] holds
 * a value. When Session["Event"] is "Search", it flips the search button to its "全部" state and
 * resubmits the main frame's form. Toolbar clicks close the window, pass Selection on as
 * Session["PersonnalID"] with the return value "SubmitForm", or toggle between opening the search
 * dialog and restoring the full list through Session["Event"]="ShowAll".
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DataTransformService;

namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// personnel_choose_top 的摘要说明。
	/// </summary>
    public class personnel_choose_top : System.Web.UI.Page
    {
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        // 在此处放置用户代码以初始化页面
        private void Page_Load(object sender, System.EventArgs e)
        {
            if( Session["uid"]==null||Session["uid"].ToString()=="")//判断用户是否登陆入口页
            {
                Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
                Response.End();
            }

            // Only a first, non-postback request clears Selection, so the confirm button always
            // starts disabled and later postbacks keep whatever value is stored.
            if(!this.Page.IsPostBack)
            {
                //第一次进入时清楚原来默认值 
                Session["Selection"]=null;
            }

            if(Session["Selection"]==null)
            {
                UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
            }
            else
            {
                UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
            }


            // Event is read here but not cleared, and only "Search" acts on it, so the "ShowAll"
            // value set by the search toggle has no effect in this switch.
            if(Session["Event"]!=null)
            {
                switch(Session["Event"].ToString())
                {
                    case "Search":
                        //按钮状态转换
                        //搜索 ->全部
                        Microsoft.Web.UI.WebControls.ToolbarButton btnSearch_Event=null;
                        // The cast to ToolbarLabel throws InvalidCastException unless btnSearch is
                        // that type at run time; the click handler relies on the same cast.
                        btnSearch_Event=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
                        ((Microsoft.Web.UI.WebControls.ToolbarLabel)btnSearch_Event).Text="全部";
                        ((Microsoft.Web.UI.WebControls.ToolbarLabel)btnSearch_Event).ImageUrl="../../images/all.png";
                
                        JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].personnel_choose_main");
                        break;
                }
            }

        }

		#region OnInit 和已生成的代码
		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 此调用是 ASP.NET Web 窗体设计器所必需的。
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

        //玩工具条
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            //退出
            if(sender.ToString()=="ToolbarButton - btnExit")
            {

                JSUtil.CloseWindow(this);
                return;
            }

            //确定
            if(sender.ToString()=="ToolbarButton - btnConfirm")
            {

                // personnel_main's Page_Load reads PersonnalID, puts it in its salesman ID box and
                // removes the key, so the value is used once.
                Session["PersonnalID"]=Session["Selection"];
                JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow(this);

            }

            //搜索、全部  
            if(sender.ToString()=="ToolbarButton - btnSearch")
            {
                //判断按钮状态
                Microsoft.Web.UI.WebControls.ToolbarButton btnSearch=null;
                btnSearch=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
                // The label text is the toggle state: "搜索" opens the 250×140 search dialog, and
                // any other text means a search result is showing, so the click switches back to
                // the full list.
                if(((Microsoft.Web.UI.WebControls.ToolbarLabel)btnSearch).Text=="搜索")
                {
                    JSUtil.OpenDialog(this,"../../BaseInfo/UserManage/sys_user_search_dialog.aspx",250,140,"parent.frames[\"frame_top\"].personnel_choose_top");
                }
                else
                {
                    ((Microsoft.Web.UI.WebControls.ToolbarLabel)btnSearch).Text="搜索";
                    ((Microsoft.Web.UI.WebControls.ToolbarLabel)btnSearch).ImageUrl="../../images/search.png";

                    Session.Add("Event","ShowAll");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].personnel_choose_main");
                }
                return;
            }
        }

		
	}
}
