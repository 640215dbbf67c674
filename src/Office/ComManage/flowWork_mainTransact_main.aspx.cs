/*
 * Builds the body of the step-handling dialog for one workflow record and writes the hand-over to
 * the database. On the first load it takes the record array that the list toolbar left in
 * Session["Receive"] and keeps it in ViewState["Info"]. It then fills the grid with the record's
 * step history and appends a row whose second cell is a control for choosing the next handler.
 * Later loads are driven by the dialog's toolbar frame: a chosen person arrives in
 * Session["PersonID"], and a Session["Event"] of "Save" or "SaveEnd" runs Save or SaveEnd before
 * the dialog closes. The grid's DataTable is carried between these requests in
 * ViewState["DTable"].
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using brametra.CustomControl;

namespace brametra.office.ComManage
{
    public class flowWork_mainTransact_main: System.Web.UI.Page
    {
        /// <summary>
        /// Shared by Save, SaveEnd and SelectTable; Save and SaveEnd open and close it themselves,
        /// while SelectTable leaves opening and closing to the data adapter.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        
        /// <summary>
        /// Step rows shown in the grid. The same instance is stored in ViewState["DTable"], so rows
        /// added after storing it are still there on the postback that saves, and Save reads the
        /// next step number from its last row.
        /// </summary>
        protected DataTable DTable;
        protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden2;
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        private void Page_Load(object sender, System.EventArgs e)
        {            
            string[] content;
            // Session["Receive"] is removed right after it is read, so this setup runs only on the
            // first load; ViewState["Info"] keeps the array for Save and SaveEnd. Fields as used:
            // [1] flow type, [4] current step number, [6] file record id, [7] flow id.
            if(Session["Receive"]!=null)
            {
                content=(string[])Session["Receive"];
                Session.Remove("Receive");
                ViewState["Info"]=content;								
                
                // Fixed flows have predefined steps, and counting them decides whether a next step
                // exists; the dialog's toolbar frame runs the same count to decide whether to show
                // 办结.
                if(content[1]=="固定流程")
                {
                    
                    //检索与该流程对应的所有的步骤!Datagrid中的每一行和每一列都会动态产生
                    string verystr=" select 步骤名称 from 协同办公_步骤名称 ,协同办公_流程名称 "+
                        " where 协同办公_步骤名称.流程编号=协同办公_流程名称.流程编号 "+
                        " and  协同办公_流程名称.流程编号=@flowId  ";
                    DataTable dtStepName=SelectTable(verystr,"步骤名称",new SqlParameter("@flowId",content[7]));
                    // Example: at step 2 of a 3-step flow, 2 < 3, so the history is shown and a
                    // new row offers the handlers of step 3. At step 3 the test fails and only the
                    // history is shown.
                    if(Convert.ToInt32(content[4])<dtStepName.Rows.Count)
                    {
                        TableInit1(content[6],content[7]);
                        DataGridInit((int.Parse(content[4])+1).ToString(),content[7],dtStepName);
                    }
                    else
                    {
                        TableInit1(content[6],content[7]);
                    }
                }
                else
                {
                    //改表格
                    TableInit(content[6]);
                    // Free flows have no predefined steps, so one row is appended to the history.
                    // Its 步骤编号 equals the new row count, for example 4 after three past steps, and
                    // Save uses that number as the next step.
                    DTable.Rows.Add(DTable.NewRow());
                    DTable.Rows[DTable.Rows.Count-1]["步骤编号"]=DTable.Rows.Count;
                    DTable.Rows[DTable.Rows.Count-1]["步骤名称"]="无";
                    DataGridShow(DTable);
                    //改变EditBox数据
                    int row=DTable.Rows.Count-1;
                    string strName="NameRow1";
                    // The next handler is chosen in a read-only box. Double-clicking it calls
                    // DBClick with the field name, and the chosen person comes back on a later
                    // request through Session["PersonID"]. The field name NameRow1 is what Save
                    // reads from Request.Form.
                    DataGridPro1.theDataGrid.Items[row].Cells[1].Text =string.Format(@"<INPUT name=""{0}"" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow""  type=""text""  ondblclick =""DBClick('{1}')"" title=""请双击选择！"" readonly>",strName,strName);
                }           							
            }
            //改变EditBox数据
            if(Session["PersonID"]!=null)
            {
                // On that later request the table is read back from ViewState, and the last row's
                // cell is rendered again with the chosen name as its value. Session["PersonID"] is
                // removed so the name is applied only once.
                DTable=(DataTable)ViewState["DTable"];
                string strName=(string)Session["PersonID"];
                string strID="NameRow1";
                Session.Remove("PersonID");
                int row=DTable.Rows.Count-1;
                //改变EditBox数据
                DataGridPro1.theDataGrid.Items[row].Cells[1].Text =string.Format(@"<INPUT name=""{0}"" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow""  type=""text""  ondblclick =""DBClick('{1}')"" title=""请双击选择！"" value=""{2}"" readonly >",strID,strID,strName);
            }
            //连动tool
            if(Session["Event"]!=null)
            {
                // The dialog's toolbar frame sets Session["Event"] and then submits this page's
                // form, so the posted NameRow1 value is available to Save.
                switch (Session["Event"].ToString())
                {
                    case "Save":
                        //返回
                        Session.Remove("Event");
                        // ViewState["State"] is "OK" only when DataGridInit found no handler for
                        // the next step. The event is then dropped without saving, and the flag is
                        // cleared so a later event is handled.
                        if (ViewState["State"]!=null && ViewState["State"].ToString()=="OK")
                        {
                            ViewState.Remove("State");
                            return;
                        }

                        Save();
                        // After saving, "ReInit" is left in the session, as the list toolbar does
                        // after its own changes, and "SubmitForm" is returned before the parent
                        // window is closed.
                        Session["Event"]="ReInit";
                        JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                        JSUtil.CloseParent(this);
                        break;
                    case "SaveEnd":
                        //返回
                        Session.Remove("Event");
                        if (ViewState["State"]!=null && ViewState["State"].ToString()=="OK")
                        {
                            ViewState.Remove("State");
                            return;
                        }
                        // Unlike the "Save" branch, no next step is created; the record is ended
                        // for this user.
                        SaveEnd();
                        Session["Event"]="ReInit";
                        JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                        JSUtil.CloseParent(this);
                        break;
                    default:
                        break;
                }
            }
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent must run before base.OnInit, because base.OnInit raises Init.
            // Only then does the handler that adds the grid columns run, ahead of any binding in
            // Page_Load.
            base.OnInit(e);
        }
		
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.flowWork_mainTransact_main_Init);
        }
        #endregion

        private void SaveEnd()
        {
            // Sets 流程状态 to '完成' on every step row of file record [6] held by the logged-in user,
            // whatever its step number. Errors are shown in an alert and the connection is closed.
            string[] content=(string[])ViewState["Info"];	
			
            SqlCommand sqlCommand1 = new SqlCommand();
            sqlCommand1.Connection=sqlConnection1;			
			
            sqlConnection1.Open();						
            DTable=(DataTable)ViewState["DTable"];					
            try
            {
                sqlCommand1.CommandText="update 协同办公_流程步骤 set   流程状态='完成'   where 文件记录编号=@fileId"
                    +"   and 用户帐号=@uid";
                sqlCommand1.Parameters.Add(new SqlParameter("@fileId",content[6]));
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
        /// Closes the current step and hands the record on with three statements on one command.
        /// The user's row for step [4] becomes '已办结/转交', a '未接收' row is inserted for the next step,
        /// and a type '5' message is queued for the new handler.
        /// </summary>
        private void Save()
        {            
            string[] content=(string[])ViewState["Info"];	
			
            SqlCommand sqlCommand1 = new SqlCommand();
            sqlCommand1.Connection=sqlConnection1;			
			
            sqlConnection1.Open();						
            DTable=(DataTable)ViewState["DTable"];					
            try
            {
                sqlCommand1.CommandText=" update 协同办公_流程步骤 set   流程状态='已办结/转交'   where 文件记录编号=@fileId"
                    +" and 步骤编号=@stepId  and 用户帐号=@uid";
                // Parameters build up on the reused command, so @fileId and @uid added here are
                // also bound for the insert and message statements below.
                sqlCommand1.Parameters.Add(new SqlParameter("@fileId",content[6]));
                sqlCommand1.Parameters.Add(new SqlParameter("@stepId",content[4]));
                sqlCommand1.Parameters.Add(new SqlParameter("@uid",Session["uid"].ToString()));
                sqlCommand1.ExecuteNonQuery();
                //已办理
                //转交数据
                string nextUser=Request.Form["NameRow1"];
                if(nextUser==null)
                {
                    nextUser="";
                }
                sqlCommand1.CommandText=" INSERT INTO 协同办公_流程步骤 (文件记录编号,步骤编号,用户帐号,步骤创建时间,流程状态)";
                sqlCommand1.CommandText+=" values( @fileId,@nextStepId,@nextUser,@createTime,'未接收')";
                // The next step number is the last grid row's 步骤编号, which DataGridInit or the
                // free-flow setup set to the row count; for example, it is 3 after two history
                // rows.
                sqlCommand1.Parameters.Add(new SqlParameter("@nextStepId",DTable.Rows[DTable.Rows.Count-1]["步骤编号"].ToString()));
                sqlCommand1.Parameters.Add(new SqlParameter("@nextUser",nextUser));
                sqlCommand1.Parameters.Add(new SqlParameter("@createTime",System.DateTime.Now.ToString()));
                sqlCommand1.ExecuteNonQuery();
                //短信
                sqlCommand1.CommandText="INSERT into 协同办公_短信息表 (发送者,接受者,短信类型,短信内容,发送时间,提醒否)  ";
                sqlCommand1.CommandText+=" values(@uid,@nextUser,'5'"+
                    ",'工作流提醒：您有新的工作需要办理！',@sendTime,'')" ;
                // shutSetp in the list toolbar deletes this message by sender, receiver, type '5'
                // and a send time equal to the pending step's 步骤创建时间.
                sqlCommand1.Parameters.Add(new SqlParameter("@sendTime",System.DateTime.Now.ToString()));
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
        /// str1 is the next step number, str2 the flow id and DT the flow's step names. The
        /// candidates for the step are read as one comma-separated 经办人姓名 string from the first
        /// matching row. With no match, an alert is shown and ViewState["State"] is set so the
        /// following Save is skipped.
        /// </summary>
        private void DataGridInit(string str1,string str2,DataTable DT)
        {
            //选可以转交步骤的人名列表
            string verystr1="  select 经办人姓名 from 协同办公_步骤名称 where 流程编号=@flowId"+
                "  and 步骤编号=@stepId  ";
            DataTable dtpersonName=SelectTable(verystr1,"步骤名称12",
                new SqlParameter("@flowId",str2),new SqlParameter("@stepId",str1));
            if (dtpersonName.Rows.Count<=0)
            {
                JSUtil.Alert(this,"本步骤无可选择的代办人 !");
                ViewState["State"]="OK";
                return;
            }
            //产生新的行，并且从步骤名称表中添加
            DTable=(DataTable)ViewState["DTable"];
            DTable.Rows.Add(DTable.NewRow());
            DTable.Rows[DTable.Rows.Count-1]["步骤编号"]=DTable.Rows.Count;
            // The step name is taken from DT at the new row's index. With two history rows the new
            // row has index 2, so it gets the third name in DT.
            DTable.Rows[DTable.Rows.Count-1]["步骤名称"]=DT.Rows[DTable.Rows.Count-1][0];
            int row=DTable.Rows.Count-1;            
            DataGridShow(DTable);
            //改变数据必须在DataGrid的DataBind之后
            string strCombox=dtpersonName.Rows[0][0].ToString()	;
            string strXmlTemp=strCombox;	
            string[] strPersonName=strXmlTemp.Split(Convert.ToChar(","));
            string strName="";
            // The loop stops before the last split piece: "A,B," gives options A and B, while
            // "A,B" gives only A.
            for (int i=0;i<strPersonName.Length-1;i++)
            {
                strName=strName+"<option > "+strPersonName[i]+"</option> ";
            }
            // The select is named NameRow1, the same field name as the free-flow box, so Save
            // reads the next handler the same way in both cases.
            DataGridPro1.theDataGrid.Items[row].Cells[1].Text =string.Format(@"<SELECT  name=""{0}""style=""Z-INDEX: 102; LEFT: 168px; WIDTH: 99px; "" >"+strName+"</SELECT>","NameRow1");
        }
        /// <summary>
        /// Loads a free-flow record's history. 步骤名称 is the constant '无', so the table has the same
        /// three columns the Init handler binds. The table is kept in ViewState["DTable"] for later
        /// requests.
        /// </summary>
        private void TableInit(string str)
        {
            string verystr=" select 步骤编号,用户帐号,步骤名称='无' from 协同办公_流程步骤 "+
                "where  文件记录编号=@fileId  order by 步骤编号 ";
            DTable=SelectTable(verystr,"流程步骤12",new SqlParameter("@fileId",str));
            DataGridShow(DTable);
            ViewState["DTable"]=DTable;
        }

        /// <summary>
        /// Runs a parameterized query into a new DataTable named tableName. Fill opens the shared
        /// connection when it is closed and closes it again afterwards.
        /// </summary>
        private DataTable SelectTable(string sql,string tableName,params SqlParameter[] parameters)
        {
            SqlDataAdapter adapter=new SqlDataAdapter(sql,sqlConnection1);
            foreach(SqlParameter parameter in parameters)
            {
                adapter.SelectCommand.Parameters.Add(parameter);
            }
            DataTable dt=new DataTable(tableName);
            adapter.Fill(dt);
            return dt;
        }
        
        /// <summary>
        /// Loads a fixed-flow record's history, joining its step rows to the flow's step
        /// definitions to get each name, ordered by step number. Because of the inner join, step
        /// rows with no definition in flow str1 are not listed.
        /// </summary>
        private void TableInit1(string str,string str1)
        {
            string verystr=" select 协同办公_流程步骤.步骤编号 , 协同办公_流程步骤.用户帐号 , ";			               
            verystr+=" 协同办公_步骤名称.步骤名称 from 协同办公_流程步骤 ,协同办公_步骤名称 ";
            verystr+=" where  协同办公_流程步骤.步骤编号=协同办公_步骤名称.步骤编号  and   "+
                " 文件记录编号=@fileId  and 流程编号=@flowId"+
                " order by 协同办公_流程步骤.步骤编号  ";
            DTable=SelectTable(verystr,"流程步骤12",
                new SqlParameter("@fileId",str),new SqlParameter("@flowId",str1));
            DataGridShow(DTable);
            ViewState["DTable"]=DTable;
        }
        private void DataGridShow(DataTable DT)
        {
            DataGridPro1.DataSource=DT;
            DataGridPro1.DataBind();
        }

        /// <summary>
        /// Runs on Init on every request, so the three bound columns exist before any DataBind.
        /// Their DataField names match the columns returned by TableInit and TableInit1.
        /// </summary>
        private void flowWork_mainTransact_main_Init(object sender, EventArgs e)
        {
            //动态添加列,标题
            string[] strTitle=new string[]{"步骤编号","用户帐号","步骤名称"};
            for (int i=0;i<strTitle.Length;i++)
            {
                BoundColumn column=new BoundColumn();
                column.HeaderText=strTitle[i];
                column.DataField=strTitle[i];
                DataGridPro1.theDataGrid.Columns.Add(column);
            }
        }

    }
}
