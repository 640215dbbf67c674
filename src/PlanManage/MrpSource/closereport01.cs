/*
 * Lists the 预测单号 values in 计划管理_预测销售 whose 状态 is not '09', with a checkbox column, and closes the
 * checked ones. The Query button opens input03.aspx. The next postback reads a two-string range
 * from Session["PreId_input0301"], keeps it in ViewState and lists the numbers in that range. Save
 * sets each checked number's 状态 to '09' and deletes its matching 计划管理_供需展开 rows in one
 * transaction, then re-runs the stored range. All commands share one connection, which
 * PrepareSqlOperation wires on every Load.
 */
namespace brametra.PlanManage.MrpSource
{
    using brametra.CustomControl;
    using Microsoft.Web.UI.WebControls;
    using System;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class closereport01 : Page
    {
        /// <summary>
        /// The commands, adapter and DataSet are new for each request. PrepareSqlOperation must run
        /// before GetData or SaveContent so the commands have a connection.
        /// </summary>
        protected SqlCommand theSqlDeleteCommand = new SqlCommand();
        protected SqlCommand theSqlInsertCommand = new SqlCommand();
        protected SqlCommand theSqlSelectCommand = new SqlCommand();
        protected SqlCommand theSqlUpdateCommand = new SqlCommand();
        protected SqlConnection theSqlConnection = new SqlConnection();
        protected SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
        protected DataSet theDataSet = new DataSet();
        protected DataGridPro DataGridPro1;
        protected HtmlInputHidden Hidden1;
        protected Toolbar Toolbar1;

        /// <summary>
        /// Null bounds become empty strings, so the first load's BETWEEN '' AND '' matches only
        /// values equal to an empty string. Fill opens and closes the closed connection by itself.
        /// Returns -1 after an alert if the fill fails, else 0.
        /// </summary>
        private int GetData(string IDStart, string IDEnd)
        {
            // DISTINCT gives one row per number and status, so a number whose lines have different
            // non-'09' statuses appears once for each status.
            this.theSqlSelectCommand.CommandText = "SELECT DISTINCT 预测单号, 状态 FROM 计划管理_预测销售 WHERE (状态 <> '09') AND (预测单号 BETWEEN @IDStart AND @IDEnd)";
            this.theSqlSelectCommand.Parameters.Clear();
            this.theSqlSelectCommand.Parameters.Add(new SqlParameter("@IDStart", IDStart == null ? "" : IDStart));
            this.theSqlSelectCommand.Parameters.Add(new SqlParameter("@IDEnd", IDEnd == null ? "" : IDEnd));
            try
            {
                this.theSqlDataAdapter.Fill(this.theDataSet, "计划管理_预测销售");
            }
            catch (Exception exception)
            {
                JSUtil.Alert(this, "[计划管理_预测销售]取数据不成功,请和系统管理员联系\n" + exception.ToString());
                return -1;
            }
            this.DataGridPro1.DataSource = this.theDataSet.Tables["计划管理_预测销售"];
            this.DataGridPro1.DataBind();
            return 0;
        }

        private void InitializeComponent()
        {
            this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
            base.Load += new EventHandler(this.Page_Load);
            base.Init += new EventHandler(this.closereport01_Init);
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void Page_Load(object sender, EventArgs e)
        {
            // Runs first on every request because the command objects are recreated and have no
            // connection until it runs.
            this.PrepareSqlOperation();
            if (this.IsPostBack)
            {
                // Both conditions are needed: Hidden1 holds "QueryForeId" after the Query button,
                // so a session range is taken only on the postback that returns from that dialog.
                if ((Session["PreId_input0301"] != null) && this.Hidden1.Value.Equals("QueryForeId"))
                {
                    this.Hidden1.Value = null;
                    // The range is copied to ViewState so Save can re-run the same query later.
                    // The session copy is cleared so it is used only once.
                    this.ViewState.Add("PreId_input0301", Session["PreId_input0301"]);
                    Session["PreId_input0301"] = null;
                    string[] strArray = new string[2];
                    strArray[0] = "";
                    strArray[1] = "";
                    string[] strArray2 = strArray;
                    // If the stored value is not a string array with at least two elements, the
                    // exception is ignored and the empty defaults remain.
                    try
                    {
                        strArray2[0] = ((string[])this.ViewState["PreId_input0301"])[0].Trim();
                        strArray2[1] = ((string[])this.ViewState["PreId_input0301"])[1].Trim();
                    }
                    catch
                    {
                    }
                    this.GetData(strArray2[0], strArray2[1]);
                }
            }
            else
            {
                this.GetData(null, null);
            }
        }

        private void PrepareSqlOperation()
        {
            this.theSqlConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
            this.theSqlSelectCommand.Connection = this.theSqlConnection;
            this.theSqlInsertCommand.Connection = this.theSqlConnection;
            this.theSqlDeleteCommand.Connection = this.theSqlConnection;
            this.theSqlUpdateCommand.Connection = this.theSqlConnection;
            this.theSqlDataAdapter.SelectCommand = this.theSqlSelectCommand;
            this.theSqlDataAdapter.InsertCommand = this.theSqlInsertCommand;
            this.theSqlDataAdapter.DeleteCommand = this.theSqlDeleteCommand;
            this.theSqlDataAdapter.UpdateCommand = this.theSqlUpdateCommand;
        }

        /// <summary>
        /// Returns 0 after commit, and -1 after a rollback and an alert.
        /// </summary>
        private int SaveContent()
        {
            this.theSqlConnection.Open();
            // Both statements for every checked row run in one transaction, so a failure on any
            // row also undoes the changes made for earlier rows.
            SqlTransaction transaction = this.theSqlConnection.BeginTransaction();
            this.theSqlUpdateCommand.Connection = this.theSqlConnection;
            this.theSqlUpdateCommand.Transaction = transaction;
            try
            {
                try
                {
                    for (int i = 0; i < this.DataGridPro1.theDataGrid.Items.Count; i++)
                    {
                        // Cell 1 is the checkbox column inserted at index 1 in closereport01_Init,
                        // and Controls[0] is the single CheckBox added by TemplateCheckBox. Cell 0
                        // holds the 预测单号 text.
                        if (((CheckBox)((TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[1].Controls[0]).Checked)
                        {
                            string text = ((TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[0].Text.Trim();
                            // Parameters are reset for each row, and the same @ForeId then serves
                            // both the status update and the delete.
                            this.theSqlUpdateCommand.Parameters.Clear();
                            this.theSqlUpdateCommand.Parameters.Add(new SqlParameter("@ForeId", text));
                            this.theSqlUpdateCommand.CommandText = "UPDATE 计划管理_预测销售 SET 状态 = '09' WHERE (预测单号 = @ForeId)";
                            this.theSqlUpdateCommand.ExecuteNonQuery();
                            // Deletes only 计划管理_供需展开 rows with 优先级别 0 and 令单形态 '6' that match the
                            // forecast line on 物料编号, date, 预测单号 and 行号. COLLATE Chinese_PRC_CS_AS
                            // makes those text comparisons case- and accent-sensitive.
                            this.theSqlUpdateCommand.CommandText = "DELETE 计划管理_供需展开 FROM 计划管理_供需展开, 计划管理_预测销售 WHERE (计划管理_供需展开.优先级别 = 0) AND (计划管理_供需展开.令单形态 = '6') AND (计划管理_预测销售.预测单号 = @ForeId) AND  计划管理_供需展开.物料编号 = 计划管理_预测销售.物料编号 COLLATE Chinese_PRC_CS_AS  AND 计划管理_供需展开.供需日期 = 计划管理_预测销售.完工日期 AND  计划管理_供需展开.预测单号 COLLATE Chinese_PRC_CS_AS = 计划管理_预测销售.预测单号 AND 计划管理_供需展开.预测行号 = 计划管理_预测销售.行号";
                            this.theSqlUpdateCommand.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                catch (Exception exception)
                {
                    try
                    {
                        // Rollback failures are swallowed so that the alert reports the original
                        // exception.
                        transaction.Rollback();
                    }
                    catch
                    {
                    }
                    JSUtil.Alert(this, "保存不成功!\n" + exception.ToString());
                    return -1;
                }
            }
            finally
            {
                // The connection is closed on both the commit path and the failure path.
                this.theSqlConnection.Close();
            }
            return 0;
        }

        private void Toolbar1_ButtonClick(object sender, EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
            }
            else if (sender.ToString() == "ToolbarButton - btnQuery")
            {
                // Marks the next postback as the return from the query dialog. Page_Load checks
                // this marker together with the session range.
                this.Hidden1.Value = "QueryForeId";
                JSUtil.OpenDialog(this, "input03.aspx", 500, 330, "top.frames['frame01'].closereport01");
            }
            else if (sender.ToString() == "ToolbarButton - btnSave")
            {
                // The grid is re-queried only if a range came from an earlier query. After a save
                // on the unfiltered first load, the grid is left as it is.
                if ((this.SaveContent() != -1) && (this.ViewState["PreId_input0301"] != null))
                {
                    string[] strArray = new string[2];
                    strArray[0] = "";
                    strArray[1] = "";
                    string[] strArray2 = strArray;
                    try
                    {
                        strArray2[0] = ((string[])this.ViewState["PreId_input0301"])[0].Trim();
                        strArray2[1] = ((string[])this.ViewState["PreId_input0301"])[1].Trim();
                    }
                    catch
                    {
                    }
                    this.GetData(strArray2[0], strArray2[1]);
                }
            }
            else if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                if (File.Exists(base.Server.MapPath(base.Request.ApplicationPath) + @"\help\PlanManage\MrpSource\closereport.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, base.Request.ApplicationPath + "/help/PlanManage/MrpSource/closereport.htm", 250);
                }
                else if (DBUtil.IsHelpExists("PlanManage/MrpSource/closereport.aspx"))
                {
                    JSUtil.OpenIEWindowRight(this, base.Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MrpSource/closereport.aspx", 250);
                }
                else
                {
                    JSUtil.Alert(this, new ZenberiaDataBase().Info(0x578));
                }
            }
        }

        private void closereport01_Init(object sender, EventArgs e)
        {
            this.DataGridPro1.Top = 50;
            this.DataGridPro1.Height = 0;
            this.DataGridPro1.Align = DataGridPro.GridAlign.Bottom;
            BoundColumn column1 = new BoundColumn();
            column1.HeaderText = "预测单号";
            column1.DataField = "预测单号";
            this.DataGridPro1.theDataGrid.Columns.Add(column1);
            TemplateColumn column2 = new TemplateColumn();
            column2.HeaderText = "关闭否";
            column2.ItemTemplate = new TemplateCheckBox();
            this.DataGridPro1.theDataGrid.Columns.AddAt(1, column2);
        }

        /// <summary>
        /// Puts one CheckBox with ID "ckSet" into each cell it is instantiated in. ckSet refers
        /// only to the most recently created box.
        /// </summary>
        private class TemplateCheckBox : ITemplate
        {
            public CheckBox ckSet;

            public void InstantiateIn(Control container)
            {
                this.ckSet = new CheckBox();
                this.ckSet.ID = "ckSet";
                container.Controls.Add(this.ckSet);
            }
        }
    }
}
