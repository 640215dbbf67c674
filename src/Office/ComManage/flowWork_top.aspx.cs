/*
 * Runs the toolbar frame above the workflow list. The selected record arrives as a comma-separated
 * strNumber query string. Page_Load keeps the split array in ViewState["strNumber"] and enables
 * buttons by flow type (index 1) and step status (index 5). Each Toolbar1 action copies the array
 * into a session key read by the page it opens, then clears the selection and calls ButtonRecover,
 * so every action needs a new selection. Ending a record goes through a confirm that reloads this
 * page with stopStep, and Toolbar2 drives the add-record frame.
 */
using System;

namespace brametra.Office.ComManage
{
	using CustomControl;
	using Microsoft.Web.UI.WebControls;
    using System.Configuration;
    using System.Data.SqlClient;
    using System.Data;

    public class flowWork_top : System.Web.UI.Page
    {
        /// <summary>
        /// Used by stopStep and shutSetp, each of which opens and closes it.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected Toolbar Toolbar2;
        protected Toolbar Toolbar1;
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Buttons start disabled on the first load; later postbacks keep the state the
            // previous request left.
            if(!IsPostBack)
            {
                ButtonRecover();				
            }	
		
            if (Request.QueryString["strNumber"]!=null)
            {							
                string strNumber=Request.QueryString["strNumber"];
                string[] strArrNumber=strNumber.Split(Convert.ToChar(","));
                ViewState["strNumber"]=strArrNumber;

                //按钮的状态控制
                if(strArrNumber[1]=="自由流程")
                {
                    UIUtil.EnableToolbarButtonByID(Toolbar1,"btnShut",true);
                }
                else
                {
                    UIUtil.EnableToolbarButtonByID(Toolbar1,"btnShut",false);
                }
                // Enabled buttons follow the step status. '未接收' allows print, goto, decompose and
                // delete; '已接收' also allows nextstep; '已办结/转交' allows print, btnQuit1 and delete;
                // '完成' allows only delete. btnShut, enabled above only for free flows, is turned
                // off again for the last two statuses.
                switch (strArrNumber[5])
                {
                    case "未接收":
                        UIUtil.EnableToolbarButtonByID(Toolbar1,"print",true);
                        UIUtil.EnableToolbarButtonByID(Toolbar1,"goto",true);
                        UIUtil.EnableToolbarButtonByID(Toolbar1,"decompose",true);
                        UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
                        break;
                    case "已接收":
                        UIUtil.EnableToolbarButtonByID(Toolbar1,"print",true);
                        UIUtil.EnableToolbarButtonByID(Toolbar1,"goto",true);
                        UIUtil.EnableToolbarButtonByID(Toolbar1,"decompose",true);
                        UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
                        UIUtil.EnableToolbarButtonByID(Toolbar1,"nextstep",true);
                        break;
                    case "已办结/转交":
                        UIUtil.EnableToolbarButtonByID(Toolbar1,"print",true);
                        UIUtil.EnableToolbarButtonByID(Toolbar1,"btnQuit1",true);
                        UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
                        UIUtil.EnableToolbarButtonByID(Toolbar1,"btnShut",false);
                        break;
                    case "完成":
                        UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",true);
                        UIUtil.EnableToolbarButtonByID(Toolbar1,"btnShut",false);
                        break;
                    default:
                        break;
                }		
            }	
            

            if (Session["Event"]!=null)
            {
                switch (Session["Event"].ToString())
                {						
                    // Recover resets the buttons and reloads the list frame. The event is removed
                    // so it is handled only once.
                    case "Recover" :				
                        Session.Remove("Event");
                        ButtonRecover();
                        JSUtil.ExecuteBlock(this,@"parent.frames[""frame_main""].location=""flowWork_main.aspx""");			
                        break;
                    default:
                        break;
                }
            }
            		
            // Reached through the confirm raised by btnShut. Resetting the form action to
            // flowWork_top.aspx without a query string stops later postbacks from running stopStep
            // again.
            if(Request.QueryString["stopStep"]!=null)
            {		
                string strNumber=Request.QueryString["stopStep"];
                string[] fileRecord=strNumber.Split(Convert.ToChar(","));		
                JSUtil.ExecuteBlock(this,"window.document.flowWork_top.action=\"" + "flowWork_top.aspx?" + "\";");
                stopStep(fileRecord);	
                Session["Event"]="ReInit";
                ViewState.Remove("strNumber");
                ButtonRecover();
            }	
            
        }
        
        /// <summary>
        /// Sets every step row of file record str[6] held by the logged-in user to '完成'. Errors are
        /// shown in an alert.
        /// </summary>
        private void stopStep(string[] str)
        {	   
	
            SqlCommand sqlCommand1 = new SqlCommand();
            sqlCommand1.Connection=sqlConnection1;
    
			
            sqlConnection1.Open();	
            try
            {
                sqlCommand1.CommandText=" update 协同办公_流程步骤 set   流程状态='完成'   where 文件记录编号=@fileId"
                    +"   and 用户帐号=@uid ";
                sqlCommand1.Parameters.Add(new SqlParameter("@fileId",str[6]));
                sqlCommand1.Parameters.Add(new SqlParameter("@uid",Session["uid"].ToString()));
                sqlCommand1.ExecuteNonQuery();
                
            }
            catch(Exception ex)
            {
                JSUtil.Alert(this,ex.Message.ToString());
                sqlConnection1.Close();
                return;
            }
            sqlConnection1.Close();
        }
        
        /// <summary>
        /// Undoes the last hand-over of file record str[6] in one transaction. The user's step
        /// str[4] goes from '已办结/转交' back to '已接收', the message sent to the pending handler is
        /// deleted, and the '未接收' rows are deleted. Any failure rolls back all three changes.
        /// </summary>
        private void shutSetp(string[] str)
        {	
	
            SqlCommand sqlCommand1 = new SqlCommand();
            sqlCommand1.Connection=sqlConnection1;
			
            sqlConnection1.Open();
            SqlTransaction trans=sqlConnection1.BeginTransaction();
            sqlCommand1.Transaction=trans;
            try
            {
                sqlCommand1.CommandText=" update 协同办公_流程步骤 set   流程状态='已接收'   where 文件记录编号=@fileId"
                    +"   and 用户帐号=@uid and 步骤编号=@stepId"+" and  流程状态='已办结/转交' ";
                sqlCommand1.Parameters.Add(new SqlParameter("@fileId",str[6]));
                sqlCommand1.Parameters.Add(new SqlParameter("@uid",Session["uid"].ToString()));
                sqlCommand1.Parameters.Add(new SqlParameter("@stepId",str[4]));
                sqlCommand1.ExecuteNonQuery();
                //获得下一行接收人的名字
                string verystr=" select 用户帐号, 步骤创建时间 from 协同办公_流程步骤 where  文件记录编号=@fileId"+
                    "  and   流程状态='未接收' ";
                SqlDataAdapter adapter=new SqlDataAdapter(verystr,sqlConnection1);
                // A command on a connection with an open local transaction must be given that
                // transaction, or SqlClient refuses to run it.
                adapter.SelectCommand.Transaction=trans;
                adapter.SelectCommand.Parameters.Add(new SqlParameter("@fileId",str[6]));
                DataTable dtTemp=new DataTable("协同办公_流程步骤");
                adapter.Fill(dtTemp);
                //删除短信息
                sqlCommand1.CommandText=" delete from  协同办公_短信息表 where 发送者=@uid"+
                    " and  接受者=@receiver and ";
                sqlCommand1.CommandText+=" 发送时间=@sendTime and 短信类型='5' ";
                // The message is matched by sender, receiver, type '5' and a send time equal to
                // the pending row's 步骤创建时间, which is the pair of values Save writes when handing
                // over. Only the first pending row is used; with none, Rows[0] throws and the
                // update is rolled back.
                sqlCommand1.Parameters.Add(new SqlParameter("@receiver",dtTemp.Rows[0][0].ToString()));
                sqlCommand1.Parameters.Add(new SqlParameter("@sendTime",dtTemp.Rows[0][1].ToString()));
                sqlCommand1.ExecuteNonQuery();
                //删除“未接收”的工作流程
                sqlCommand1.CommandText=" delete from  协同办公_流程步骤";
                sqlCommand1.CommandText+=" where  文件记录编号=@fileId  and   流程状态='未接收' ";
                sqlCommand1.ExecuteNonQuery();
                trans.Commit();
            }
            catch(Exception ex)
            {
                trans.Rollback();
                JSUtil.Alert(this,ex.Message.ToString());
                sqlConnection1.Close();
                return;
            }

            sqlConnection1.Close();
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
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        //按钮回复默认状态函数	
        private void ButtonRecover()
        {
            // Shows the list toolbar, hides the add toolbar and disables every button that needs a
            // selected record.
            Toolbar1.Visible=true;
            Toolbar2.Visible=false;				
            UIUtil.EnableToolbarButtonByID(Toolbar1,"print",false);
            UIUtil.EnableToolbarButtonByID(Toolbar1,"goto",false);
            UIUtil.EnableToolbarButtonByID(Toolbar1,"decompose",false);
            UIUtil.EnableToolbarButtonByID(Toolbar1,"nextstep",false);
            UIUtil.EnableToolbarButtonByID(Toolbar1,"btnQuit1",false);
            UIUtil.EnableToolbarButtonByID(Toolbar1,"btnShut",false);
            UIUtil.EnableToolbarButtonByID(Toolbar1,"btnDelete",false);			
        }

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString()=="ToolbarButton - btnExit")
            {													
                JSUtil.CloseParent(this);
            }
            //帮助
            if (sender.ToString()=="ToolbarButton - btnHelp")
            {
                // Help first looks for a static page under the application's help folder, then for
                // a help entry known to the database, and otherwise shows message 1400.
                if(System.IO.File.Exists(
                    Server.MapPath(Request.ApplicationPath)+@"\help\Office\ComManage\flowWork.htm"))
                {
                    JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+@"/help/Office\ComManage/flowWork.htm",250);
                }
                else
                    if(DBUtil.IsHelpExists(@"Office\ComManage/flowWork.aspx"))
                {
                    JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+@"/CommonPage/Help.aspx?FileName=Office\ComManage/flowWork.aspx",250);
                }
                else
                {
                    JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
                }				
                return;
            }
			
            // Add switches to Toolbar2 and loads the add page in the main frame; the current
            // selection is dropped.
            if (sender.ToString()=="ToolbarButton - btnAdd")
            {
                Toolbar1.Visible=false;
                Toolbar2.Visible=true;
                JSUtil.ExecuteBlock(this,@"parent.frames[""frame_main""].location=""flowWork_mainAdd.aspx""");
                ViewState.Remove("strNumber");
            }
            if (sender.ToString()=="ToolbarButton - print")
            {											
                // The print page reads the selected record from Session["Print"].
                Session["Print"]=(string[])ViewState["strNumber"];				

                string js = "window.open(\"" + "flowWork_mainPrint.aspx" + "\");";							
                JSUtil.ExecuteStartup(this, js);
                ButtonRecover();
            }
            if (sender.ToString()=="ToolbarButton - goto" && ViewState["strNumber"]!=null)
            {
                // The receive dialog reads the record from Session["Receive"]; its result is
                // returned to the list frame's form.
                Session["Receive"]=(string[])ViewState["strNumber"];
                JSUtil.OpenDialog(this,"flowWork_mainReceive.aspx",600,300,"parent.frames['frame_main'].flowWork_main");	
                ViewState.Remove("strNumber");
                ButtonRecover();
            }
            if (sender.ToString()=="ToolbarButton - decompose" && ViewState["strNumber"]!=null)
            {
                Session["Consign"]=(string[])ViewState["strNumber"];
                JSUtil.OpenDialog(this,"flowWork_mainConsign.aspx",300,300,"parent.frames['frame_main'].flowWork_main");
                ViewState.Remove("strNumber");
                ButtonRecover();
            }	
            //办理
            if (sender.ToString()=="ToolbarButton - nextstep" && ViewState["strNumber"]!=null)
            {
                // Both keys get the same array because the transact dialog's body frame reads
                // Session["Receive"] and its toolbar frame reads Session["ReceiveTop"], and each
                // frame removes its own key when it reads it.
                Session["Receive"]=(string[])ViewState["strNumber"];
                Session["ReceiveTop"]=(string[])ViewState["strNumber"];
                JSUtil.OpenDialog(this,"flowWork_mainTransact.aspx",300,300,"parent.frames['frame_main'].flowWork_main");
                ViewState.Remove("strNumber");
                ButtonRecover();
            }
            //回退
            if (sender.ToString()=="ToolbarButton - btnQuit1" && ViewState["strNumber"]!=null)
            {
                // After the hand-over is undone, ReInit is set and the list frame's form is
                // submitted to refresh the list.
                shutSetp((string[])ViewState["strNumber"]);
                Session["Event"] = "ReInit";
                JSUtil.SubmitForm(this,"parent.frames['frame_main'].flowWork_main");
                ViewState.Remove("strNumber");
                ButtonRecover();
            }	
            if (sender.ToString()=="ToolbarButton - btnShut" && ViewState["strNumber"]!=null)
            {				
                string[] fileRecord=(string[])ViewState["strNumber"];
                string strRtn="";
                ViewState.Remove("strNumber");
                // The loop leaves out the last field and ends every field with a comma:
                // ["a","b","c"] becomes "a,b,", which splits back into "a","b","". Index 6, which
                // stopStep uses, survives when the record has at least eight fields.
                for (int i=0;i<fileRecord.Length-1;i++)
                {
                    strRtn=strRtn+fileRecord[i]+",";
                }												
                // On confirmation, flowWork_top.aspx?stopStep=... is loaded into this toolbar
                // frame, where Page_Load ends the record and resets the buttons.
                JSUtil.Confirm(this,"确认要终止该项工作流程么？","parent.frames['frame_top'].flowWork_top",@"flowWork_top.aspx?stopStep=" + Server.UrlEncode(strRtn) + "");
                
            }
            if (sender.ToString()=="ToolbarButton - btnDelete" && ViewState["strNumber"]!=null)
            {				
                string[] fileRecord=(string[])ViewState["strNumber"];
                string strRtn="";
                ViewState.Remove("strNumber");
                for (int i=0;i<fileRecord.Length-1;i++)
                {
                    strRtn=strRtn+fileRecord[i]+",";
                }												
                // Delete is confirmed the same way, but it reloads the list page with the rebuilt
                // record in strNumber.
                JSUtil.Confirm(this,"确认要删除该项工作流程么？","parent.frames['frame_main'].flowWork_main",@"flowWork_main.aspx?strNumber=" + Server.UrlEncode(strRtn) + "");				
                ButtonRecover();
            }	
	 
            if(sender.ToString()=="ToolbarButton - btnFilter")
            {			
                ToolbarButton theButton=UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
                // The button label holds the toggle state: 筛选 opens the filter dialog, and 全部
                // shows all rows again through the ShowAll event.
                if(theButton.Text=="筛选")
                {	
                    theButton.Text="全部";
                    theButton.ImageUrl="../../images/all.png";
                                        
                    //下拉菜单数据
                    Session["strContext"]=new string[4]{
                                                           "流程名称,流程类型,流程状态",
                                                           "协同办公_流程名称.流程名称,协同办公_流程名称.流程类型 ,协同办公_流程步骤.流程状态",
                                                           "协同办公_流程名称,协同办公_流程汇总,协同办公_流程步骤",
                                                           "协同办公_流程步骤.文件记录编号=协同办公_流程汇总.文件记录编号 " +
                                                           "  and 协同办公_流程名称.流程编号=协同办公_流程汇总.流程编号  "
                                                       };
                    // The filter dialog reads Session["strContext"]: the column captions, the
                    // matching qualified columns, the tables, and the join condition linking them.
                    JSUtil.OpenDialog(this,"../../CommonUtility/xuUtility/filter.htm",385,320,@"parent.frames[""frame_main""].flowWork_main");
                }
                else
                {
                    theButton.Text="筛选";
                    theButton.ImageUrl="../../images/filter.png";
                    Session.Add("Event","ShowAll");
                    JSUtil.SubmitForm(this,@"parent.frames[""frame_main""].flowWork_main");
                }
            }

        }

        private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
        {
            // Quit restores the list toolbar and the list page. btnSave1 leaves "addSave" in
            // Session["Event"] and submits the add frame's form, whose page does the save.
            if(sender.ToString()=="ToolbarButton - btnQuit")
            {
                Toolbar1.Visible=true;
                Toolbar2.Visible=false;
                JSUtil.ExecuteBlock(this,@"parent.frames[""frame_main""].location=""flowWork_main.aspx""");
            }
            if(sender.ToString()=="ToolbarButton - btnSave1")
            {
                Session.Remove("Event");
                Session["Event"]="addSave";					
                JSUtil.SubmitForm(this,"parent.frames['frame_main'].flowWork_mainAdd");
            }	
        }

    }
}
