/*
 * Lists forecast sales lines for a forecast-number range with a checkbox per line, then sets
 * status '09' on checked lines and deletes their matching rows in 计划管理_供需展开 in one transaction.
 * PrepareSqlOperation runs on every Load so that the connection, four commands and adapter are
 * wired together. The first visit binds an empty table so the grid shows its headers. Query sets
 * Hidden1 and opens input03.aspx as a dialog; the next postback with Hidden1 set and a range in
 * Session loads that range. Save writes, then reloads the remembered range, so lines it changed
 * drop out of view.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace brametra.PlanManage.MrpSource
{
    /// <summary>
    /// closerow 的摘要说明。
    /// </summary>
    public class closerow01 : System.Web.UI.Page
    {
        protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
        protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
        protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
        protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
        protected System.Data.DataSet theDataSet = new System.Data.DataSet();
        protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

        #region  Web 窗体设计器生成的代码

        private void Page_Load(object sender, System.EventArgs e)
        {
           PrepareSqlOperation();
            if(!this.IsPostBack)
            {
                VirtualBind();
            }else{
                // Runs only when Query set Hidden1 in an earlier request and a range waits in
                // Session; the range moves to ViewState so Save can reload it, and Hidden1 is
                // cleared so later postbacks skip this branch.
                if (Session["PreId_input0301"] != null && Hidden1.Value.Equals("QueryForeId")) 
                {
                    this.Hidden1.Value = null;
                    this.ViewState.Add("PreId_input0301",Session["PreId_input0301"]);
                    Session["PreId_input0301"]= null; 
                    // If the stored value is not a two-element string array, the catch leaves ""
                    // for the bounds not read, and GetData is still called.
                    string[] strArr = {"",""}; 
                    try
                    {
                        strArr[0] =((string[])ViewState["PreId_input0301"])[0].Trim();
                        strArr[1] =((string[])ViewState["PreId_input0301"])[1].Trim();
                    }catch{} 
                    GetData(strArr[0],strArr[1]);
                }
            }
        }

        protected override void OnInit(EventArgs e)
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
            this.Init += new System.EventHandler(this.closerow01_Init);
        }
        #endregion

        /// <summary>
        /// Must run before any database call in a request, since this wiring lives only on the
        /// current page instance.
        /// </summary>
        private void PrepareSqlOperation()
        {
            theSqlConnection.ConnectionString=System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

            theSqlSelectCommand.Connection=theSqlConnection; 
            theSqlInsertCommand.Connection=theSqlConnection; 
            theSqlDeleteCommand.Connection=theSqlConnection; 
            theSqlUpdateCommand.Connection=theSqlConnection; 

            theSqlDataAdapter.SelectCommand=theSqlSelectCommand;
            theSqlDataAdapter.InsertCommand=theSqlInsertCommand;
            theSqlDataAdapter.DeleteCommand=theSqlDeleteCommand;
            theSqlDataAdapter.UpdateCommand=theSqlUpdateCommand;
        }	
        /// <summary>
        /// Binds an empty table with the same eight columns, so the grid renders its headers before
        /// any query.
        /// </summary>
        private void VirtualBind()
        {
            DataTable  DT=new DataTable();
            DT.Columns.Add("预测单号");
            DT.Columns.Add("行号");
            DT.Columns.Add("物料编号");
            DT.Columns.Add("物料名称");
            DT.Columns.Add("产品配制");
            DT.Columns.Add("物料单位");
            DT.Columns.Add("完工日期");
            DT.Columns.Add("供应日期");
            this.DataGridPro1.DataSource=DT;
            this.DataGridPro1.DataBind();

        }

        /// <summary>
        /// Returns 0 after binding, or -1 after alerting on a failed fill; both bounds are trimmed,
        /// so they must not be null.
        /// </summary>
        private int GetData(string IDStart,string IDEnd)
        {
            theSqlSelectCommand.CommandText="[pr_closerow0101]";
            theSqlSelectCommand.CommandType=System.Data.CommandType.StoredProcedure;
            // Both parameters are NVarChar of size 9 mapped to the 预测单号 source column; for this
            // select only their values matter.
            System.Data.SqlClient.SqlParameter paramIDStart=theSqlSelectCommand.Parameters.Add(new SqlParameter("@PreNoStart", System.Data.SqlDbType.NVarChar, 9, System.Data.ParameterDirection.Input, true, ((System.Byte)(10)), ((System.Byte)(0)), "计划管理_预测销售.预测单号", System.Data.DataRowVersion.Current, "@PreNoStart"));
            System.Data.SqlClient.SqlParameter paramIDEnd=theSqlSelectCommand.Parameters.Add(new SqlParameter("@PreNoEnd", System.Data.SqlDbType.NVarChar, 9, System.Data.ParameterDirection.Input, true, ((System.Byte)(10)), ((System.Byte)(0)), "计划管理_预测销售.预测单号", System.Data.DataRowVersion.Current, "@PreNoEnd"));
            paramIDStart.Value=IDStart.Trim();
            paramIDEnd.Value=IDEnd.Trim();


            try
            {
                this.theSqlDataAdapter.Fill(this.theDataSet, "计划管理_预测销售");
            }
            catch(System.Exception Err)
            {
                JSUtil.Alert(this,"[计划管理_预测销售]取数据不成功,请和系统管理员联系\n"+Err.ToString());
                return -1;
            }

            // Lines with status '09', the value SaveContent writes, are hidden, so saved lines
            // vanish on reload.
            DataView DV=new DataView(this.theDataSet.Tables["计划管理_预测销售"],"状态<>'09'",null, DataViewRowState.OriginalRows);
            this.DataGridPro1.DataSource=DV;
            this.DataGridPro1.DataBind();
            return 0;
        }
        /// <summary>
        /// Returns 0 on commit, or -1 after rollback and an alert; because every checked row runs
        /// two statements in one transaction, a failure on any row undoes the updates and deletes
        /// of earlier rows.
        /// </summary>
        private int SaveContent()
        {
            //写数据库
            theSqlConnection.Open();
            SqlTransaction SqlTrans=theSqlConnection.BeginTransaction();
            theSqlUpdateCommand.Connection = theSqlConnection;
            theSqlUpdateCommand.Transaction = SqlTrans;
            try
            {
                string strProduceNo,strOrderItem;
                for(int i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
                {
                    // Cell 8 is the checkbox column added after the eight bound columns in
                    // closerow01_Init; its template adds exactly one control, the CheckBox.
                    if(((CheckBox)this.DataGridPro1.theDataGrid.Items[i].Cells[8].Controls[0]).Checked)
                    {
                        // Cells 0 and 1 hold 预测单号 and 行号 as rendered text and become the statement
                        // parameters.
                        strProduceNo=this.DataGridPro1.theDataGrid.Items[i].Cells[0].Text.Trim();
                        strOrderItem=this.DataGridPro1.theDataGrid.Items[i].Cells[1].Text.Trim();

                        // One command object is reused for every statement, so its parameters are
                        // cleared for each row.
                        theSqlUpdateCommand.Parameters.Clear();
                        theSqlUpdateCommand.Parameters.Add("@PreNo", SqlDbType.NVarChar).Value = strProduceNo;
                        theSqlUpdateCommand.Parameters.Add("@ItemNo", SqlDbType.NVarChar).Value = strOrderItem;
                        theSqlUpdateCommand.CommandText =  "UPDATE 计划管理_预测销售 SET 状态 = '09' WHERE (预测单号 = @PreNo AND 行号=@ItemNo)";
                        theSqlUpdateCommand.ExecuteNonQuery();
                        // Joins back to the same 预测销售 line by number and row, then deletes rows
                        // with 优先级别 0 and 令单形态 '6' whose material and forecast number match
                        // case-sensitively through Chinese_PRC_CS_AS and whose 供需日期 equals 完工日期.
                        theSqlUpdateCommand.CommandText =  "DELETE 计划管理_供需展开 FROM 计划管理_供需展开, 计划管理_预测销售 WHERE (计划管理_供需展开.优先级别 = 0) AND (计划管理_供需展开.令单形态 = '6') AND (计划管理_预测销售.预测单号 = @PreNo) AND (计划管理_预测销售.行号=@ItemNo) AND  计划管理_供需展开.物料编号 = 计划管理_预测销售.物料编号 COLLATE Chinese_PRC_CS_AS  AND 计划管理_供需展开.供需日期 = 计划管理_预测销售.完工日期 AND  计划管理_供需展开.预测单号 COLLATE Chinese_PRC_CS_AS = 计划管理_预测销售.预测单号 AND 计划管理_供需展开.预测行号 = 计划管理_预测销售.行号";
                        theSqlUpdateCommand.ExecuteNonQuery();
                    }
                }
                //提交事务
                SqlTrans.Commit();
            }
            catch(System.Exception Err)
            {
                // The rollback is wrapped so an error there doesn't replace the original error
                // shown in the alert.
                try
                {
                    SqlTrans.Rollback();
                }
                catch{}
                JSUtil.Alert(this,"保存不成功!\n"+Err.ToString());
                return -1;
            }
            finally
            {
                // The connection closes on every path, whether the commit succeeds or fails.
                theSqlConnection.Close();
            }

            return 0;

        }



        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            if(sender.ToString()=="ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
            }
            else if(sender.ToString()=="ToolbarButton - btnQuery")
            {
                Hidden1.Value="QueryForeId";
                // Hidden1 marks the next postback as a query result; on it, Page_Load reads the
                // range from Session["PreId_input0301"].
                JSUtil.OpenDialog(this,"input03.aspx", 500, 330, "top.frames['frame01'].closerow01");
            }
            else if(sender.ToString()=="ToolbarButton - btnSave")
            {
                // The grid reloads only after a save that didn't return -1, and only if a range
                // was queried earlier.
                if(SaveContent() != -1 && this.ViewState["PreId_input0301"] != null) 
                {   
                    string[] strArr = {"",""}; 
                    try
                    {
                        strArr[0] =((string[])ViewState["PreId_input0301"])[0].Trim();
                        strArr[1] =((string[])ViewState["PreId_input0301"])[1].Trim();
                    }
                    catch
                    {} 
                    GetData(strArr[0],strArr[1]);
                }
            }
            else if(sender.ToString()=="ToolbarButton - btnHelp") 
            {
                // Help is tried in order: a static file under help, then a database entry checked
                // with DBUtil, otherwise the message from HDB.Info(1400).
                string strHelpFilePath = Server.MapPath(Request.ApplicationPath) + "\\help\\PlanManage\\MrpSource\\closerow.htm";
                if (System.IO.File.Exists(strHelpFilePath))
                {                   			
                    JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/PlanManage/MrpSource/closerow.htm", 250);
                } 
                else if (DBUtil.IsHelpExists("PlanManage/MrpSource/closerow.aspx"))
                {
                    JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MrpSource/closerow.aspx", 250);
                }
                else
                {
                    ZenberiaDataBase HDB = new ZenberiaDataBase();
                    JSUtil.Alert(this,HDB.Info(1400));
                }
            }
        }
		
        //数据模板
        private class TemplateCheckBox : ITemplate
        {
            public CheckBox ckSet;
            /// <summary>
            /// Gives each row an unbound CheckBox with the fixed ID "ckSet"; the ID stays unique
            /// because each DataGridItem is its own naming container.
            /// </summary>
            public void InstantiateIn(System.Web.UI.Control container)
            {
                ckSet=new System.Web.UI.WebControls.CheckBox();
                ckSet.ID="ckSet";
                container.Controls.Add(ckSet);
            }
        }

        private void closerow01_Init(object sender, System.EventArgs e)
        {
            DataGridPro1.Top=50;
            DataGridPro1.Height=0; 
            DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Bottom;
            BoundColumn newColumn;
            // This order fixes the cell indexes SaveContent reads: 0 for 预测单号, 1 for 行号, and 8 for
            // the checkbox column added after the loop.
            string[] arrHeader=new string[]{"预测单号","行号","物料编号","物料名称","产品配制","物料单位","完工日期","供应日期"};
            for(int i=0;i<=arrHeader.GetUpperBound(0);i++)
            {
                newColumn=new BoundColumn();
                // Only the header of 物料单位 is shortened to 单位; the DataField keeps the full name.
                newColumn.HeaderText=arrHeader[i].Replace("物料单位","单位");
                newColumn.DataField=arrHeader[i];
                DataGridPro1.theDataGrid.Columns.Add(newColumn);
            }
            //
            //添加是否关闭项
            //
            TemplateColumn newCol=new TemplateColumn();
            // The checkbox column must stay last so that it remains cell 8.
            newCol.HeaderText="关闭否";
            newCol.ItemTemplate=new TemplateCheckBox();
            DataGridPro1.theDataGrid.Columns.Add(newCol);
        }
    }
}
