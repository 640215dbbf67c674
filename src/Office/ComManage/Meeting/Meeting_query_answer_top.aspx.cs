/*
 * Runs the toolbar frame above the reply grid. Clicking Search or Filter opens a dialog; when a
 * later load finds Session["Event"] set, the matching button switches to its "全部" state and the
 * lower frame's form is submitted with action=Search or action=Filter. Clicking a button in that
 * state restores its caption and submits action=ShowAll. Session["Event"] is cleared after use, so
 * each event fires once. Filter settings reach the filter page through Session["strContext"].
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ComManage.Meeting
{
	/// <summary>
	/// Meeting_query_answer_top 的摘要说明。
	/// </summary>
	public class Meeting_query_answer_top : System.Web.UI.Page
	{
        #region 控件声明
        protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar;
        /// <summary>
        /// Scratch reference reused by every branch for whichever toolbar button is being changed.
        /// </summary>
        protected Microsoft.Web.UI.WebControls.ToolbarButton theButton;
        #endregion
        
        #region 私有成员
 
        #endregion
        
        #region 页面事件
  
        private void Page_Load(object sender, System.EventArgs e)
        {
			if(!IsPostBack)
			{
				ViewState["MeetingNO"] = Request["MeetingNO"];   
				// The filter condition built in the click handler reads this attendee list back.
				ViewState["Attendence"] = MeetingData.CharHandle(int.Parse(Request["MeetingNO"]));
					
			}
			// The value is set outside this page and cleared at the end of the block, so a refresh
			// does not resubmit the lower frame.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						theButton=UIUtil.GetToolbarButtonByID(f_toolbar,"btnSearch");
						if(theButton==null)
						{
							break;
						}
						// The "全部" caption marks the grid as showing a subset; the next click on
						// this button takes the restore branch in the click handler.
						theButton.Text="全部";
						theButton.ImageUrl="../../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].document.forms[0]","Meeting_query_answer_below.aspx?action=Search");
						break;
					
					case "Filter" :
						theButton=UIUtil.GetToolbarButtonByID(f_toolbar,"btnFilter");
						if(theButton!=null)
						{
							theButton.Text="全部";
							theButton.ImageUrl="../../../images/all.png";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].document.forms[0]","Meeting_query_answer_below.aspx?action=Filter");
						}
						break;
				}
				Session["Event"]=null;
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
            this.f_toolbar.ButtonClick += new System.EventHandler(this.f_toolbar_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion
        
        #region 自定义成员
        /// <summary>
        /// Buttons are told apart by the sender's ToString text, "ToolbarButton - " plus the ID, so
        /// the IDs here must match the toolbar markup.
        /// </summary>
        private void f_toolbar_ButtonClick(object sender, System.EventArgs e)
        {
            if(sender.ToString()=="ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
                return;
            }
            if(sender.ToString()=="ToolbarButton - btnSearch")
            {
                theButton=UIUtil.GetToolbarButtonByID(f_toolbar,"btnSearch");
                if(theButton.Text=="搜索")
                {
                    // The dialog writes back into this page's form.
                    JSUtil.OpenDialog(this,"../../../BaseInfo/UserManage/sys_user_search_dialog.aspx",250,140,"document.forms[0]");
                }
                else
                {
                    theButton.Text="搜索";
                    theButton.ImageUrl="../../../images/search.png";
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].document.forms[0]","Meeting_query_answer_below.aspx?action=ShowAll");
                }
                
                return;
            }
            if(sender.ToString()=="ToolbarButton - btnFilter")
            {
                theButton=UIUtil.GetToolbarButtonByID(f_toolbar,"btnFilter");
                if(theButton==null)
                {
                    return;
                }
                if(theButton.Text=="筛选")
                {
                    // The five entries are: display names, qualified columns, table, base
                    // condition and flag labels. The base condition limits rows to this meeting's
                    // attendees and number; for meeting 7 its last clause reads 会议序号=7. The
                    // meeting number comes from Request, not ViewState.
                    string[] args={"应出席人,是否出席,回复时间","协同办公_会议通知回复.用户帐号,协同办公_会议通知回复.出席标记,协同办公_会议通知回复.回复时间","协同办公_会议通知回复",string.Format("协同办公_会议通知回复.用户帐号 in ({0}) and 会议序号={1}",ViewState["Attendence"].ToString(),int.Parse(Request["MeetingNO"])),"是否出席,0,未回复,1,出席,2,不出席"};
                    Session["strContext"]=args;
                    JSUtil.OpenDialog(this,"../../../CommonUtility/xuUtility/filter.htm",380,310,"document.forms[0]"); 
                }
                else
                {
                    theButton.Text="筛选";
                    theButton.ImageUrl="../../../images/filter.png";
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].document.forms[0]","Meeting_query_answer_below.aspx?action=ShowAll");
                }
                
                return;
            }
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help lookup order: a static page under the application path, then a
				// database-registered help page, then message 1400 from the database.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Office\\ComManage\\Meeting.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Office/ComManage/Meeting.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("Office/ComManage/Meeting.aspx"))
					{  
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Office/ComManage/Meeting.aspx",250);
					}
					else
					{
						ZenberiaDataBase zenberiaDataBase=new ZenberiaDataBase();
						JSUtil.Alert(this,zenberiaDataBase.Info(1400));
					}
				}
			}
        }
     
        #endregion
	}
}
