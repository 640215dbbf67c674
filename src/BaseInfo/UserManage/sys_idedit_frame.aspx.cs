/*
 * Lets the signed-in user change their own password. Page_Load attaches the designer-built
 * commands to the connection and runs DoSavePass when hiddenKeyEnter is "true"; the Save button
 * runs the same method. DoSavePass checks that the two new entries match and pass the validator,
 * and compares the old entry with the stored password for Session["uid"]. It then updates the
 * password, writes a log row and registers a script that closes the window.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Common;


namespace brametra.BaseInfo.UserManage
{
    public class sys_idedit_frame : System.Web.UI.Page
    {
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

        protected SqlCommand sqlQueryPassword;

        protected SqlCommand sqlUpdatePassword;

        private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        protected System.Web.UI.WebControls.Label lbInfo;
        protected System.Web.UI.WebControls.Label lbOldPass;
        protected System.Web.UI.WebControls.Label lbNewPass;
        protected System.Web.UI.WebControls.TextBox txtOldPass;
        protected System.Web.UI.WebControls.TextBox txtNewPass;
        protected System.Web.UI.WebControls.TextBox txtPassAgain;
        protected System.Data.SqlClient.SqlCommand sqlLog;
        protected System.Web.UI.WebControls.RegularExpressionValidator vldNewPass;
        protected System.Web.UI.WebControls.Label lbPassAgain;

        protected ZenberiaDataBase dbZenbeRia = new ZenberiaDataBase();

        private void Page_Load(object sender, EventArgs e)
        {
            if ((Session["uid"] == null) || (Session["uid"].ToString() == ""))
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

            // InitializeComponent creates the commands afresh on every request, so the connection
            // must be attached on every request too, whether or not it is a postback.
            sqlQueryPassword.Connection = this.sqlConnection1;
            sqlUpdatePassword.Connection = this.sqlConnection1;
            sqlLog.Connection = this.sqlConnection1;

            if (Request["hiddenKeyEnter"] == "true")
            {
                DoSavePass();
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
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.sqlQueryPassword = new System.Data.SqlClient.SqlCommand();
            this.sqlUpdatePassword = new System.Data.SqlClient.SqlCommand();
            this.sqlLog = new System.Data.SqlClient.SqlCommand();
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.txtOldPass.TextChanged += new System.EventHandler(this.txtOldPass_TextChanged);
            // 
            // sqlQueryPassword
            // 
            this.sqlQueryPassword.CommandText = "SELECT 用户口令 FROM 基础信息_用户口令 WHERE (用户帐号 = @UserName)";
            this.sqlQueryPassword.Parameters.Add(new System.Data.SqlClient.SqlParameter("@UserName", System.Data.SqlDbType.NVarChar, 18, "用户帐号"));
            // 
            // sqlUpdatePassword
            // 
            this.sqlUpdatePassword.CommandText = "UPDATE 基础信息_用户口令 SET 用户口令 = @Password WHERE (用户帐号 = @UserName)";
            this.sqlUpdatePassword.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Password", System.Data.SqlDbType.NVarChar, 18, "用户口令"));
            this.sqlUpdatePassword.Parameters.Add(new System.Data.SqlClient.SqlParameter("@UserName", System.Data.SqlDbType.NVarChar, 18, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "用户帐号", System.Data.DataRowVersion.Original, null));
            // 
            // sqlLog
            // 
            this.sqlLog.CommandText = "INSERT INTO 基础信息_用户日志 (日志时间, 用户帐号, 网络地址, 菜单编号, 数据编号, 事件描述) VALUES (@LogTime, @User, @" +
                "NetAddress, @MenuID, @DataID, @Description)";
            this.sqlLog.Parameters.Add(new System.Data.SqlClient.SqlParameter("@LogTime", System.Data.SqlDbType.DateTime, 8, "日志时间"));
            this.sqlLog.Parameters.Add(new System.Data.SqlClient.SqlParameter("@User", System.Data.SqlDbType.NVarChar, 18, "用户帐号"));
            this.sqlLog.Parameters.Add(new System.Data.SqlClient.SqlParameter("@NetAddress", System.Data.SqlDbType.NVarChar, 15, "网络地址"));
            this.sqlLog.Parameters.Add(new System.Data.SqlClient.SqlParameter("@MenuID", System.Data.SqlDbType.Int, 4, "菜单编号"));
            this.sqlLog.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DataID", System.Data.SqlDbType.UniqueIdentifier, 16, "数据编号"));
            this.sqlLog.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Description", System.Data.SqlDbType.VarChar, 2147483647, "事件描述"));
            // 
            // Page
            // 
            this.ID = "sys_idedit_frame";
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void DoSavePass()
        {
            String s;
            SqlCommand command = new SqlCommand();
            command.Connection = this.sqlConnection1;

            // The checks run in order: matching entries, then the validator, then the database.
            // Each failure alerts and moves the focus to the box concerned.
            if (txtPassAgain.Text != txtNewPass.Text)
            {
                JSUtil.Alert(this, dbZenbeRia.Info(1003));
                JSUtil.Focus(this, "document.all.txtNewPass");
                return;
            }

            // Validate is called explicitly because DoSavePass can run from Page_Load, before
            // postback validation would have taken place.
            vldNewPass.Validate();
            if (!vldNewPass.IsValid)
            {
                JSUtil.Alert(this, dbZenbeRia.Info(1002));
                JSUtil.Focus(this, "document.all.txtNewPass");
                return;
            }

            this.sqlQueryPassword.Parameters["@UserName"].Value = Session["uid"];
            sqlConnection1.Open();
            SqlDataReader reader = this.sqlQueryPassword.ExecuteReader();
            // If the account has no row, nothing is updated and no message is shown; the
            // connection is still closed at the end.
            if (reader.Read())
            {
                if (reader[0].ToString() != txtOldPass.Text)
                {
                    JSUtil.Alert(this, dbZenbeRia.Info(1001));
                    JSUtil.Focus(this, "document.all.txtOldPass");
                    reader.Close();
                    sqlConnection1.Close();
                    return;
                }
                else
                {
                    // The reader is closed before the update because the connection can carry only
                    // one open reader at a time.
                    reader.Close();
                    this.sqlUpdatePassword.Parameters["@UserName"].Value = Session["uid"];
                    this.sqlUpdatePassword.Parameters["@Password"].Value = txtNewPass.Text;
                    // Success means exactly one updated row. Any other count skips the message,
                    // the log and the close script.
                    if (this.sqlUpdatePassword.ExecuteNonQuery() == 1)
                    {
                        JSUtil.Alert(this, dbZenbeRia.Info(1004));

                        // 记录修改口令日志
                        this.sqlLog.Parameters["@LogTime"].Value = System.DateTime.Now;
                        this.sqlLog.Parameters["@User"].Value = Session["uid"];
                        this.sqlLog.Parameters["@NetAddress"].Value = this.Page.Request.UserHostAddress;
                        this.sqlLog.Parameters["@MenuID"].Value = 3;  // 第3个菜单为修改登录口令
                        this.sqlLog.Parameters["@Description"].Value = "成功修改用户口令";

                        // The log's data ID is this row's 自动编号, passed through new Guid, so its
                        // text must parse as a GUID or the constructor throws.
                        command.CommandText = "select 自动编号 from 基础信息_用户口令 where 用户帐号=@UserName";
                        command.Parameters.AddWithValue("@UserName", Session["uid"].ToString());
                        reader = command.ExecuteReader();
                        if (reader.Read())
                        {
                            this.sqlLog.Parameters["@DataID"].Value = new Guid(reader[0].ToString());
                            reader.Close();
                            // The log insert runs only when the row is found, after the reader is
                            // closed. The second Close below has no effect on an already closed
                            // reader.
                            this.sqlLog.ExecuteNonQuery();
                        }
                        reader.Close();

                        s = "<script language=javascript>";
                        s += "window.close();\n";
                        s += "</script>";
                        // The close script is registered only on this success path, so the window
                        // stays open after every failure.
                        this.Page.RegisterClientScriptBlock("_myClose2", s);
                    }
                }
            } // end if 查询修改口令有记录

            sqlConnection1.Close();
        }

        // 工具栏事件
        private void Toolbar1_ButtonClick(object sender, EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnCancel")
            {
                JSUtil.CloseWindow(this);
                return;
            }
            else if (sender.ToString() == "ToolbarButton - btnSave")
            {
                DoSavePass();
                return;
            }
        }

        private void btnClose_Click(Object sender, EventArgs e)
        {
            String s;
            s = "<script language=javascript>\n";
            s += "window.close();\n";
            s += "</script>\n";
            this.Page.RegisterClientScriptBlock(this.ID + "_CloseDialog", s);
        }

        private void txtOldPass_TextChanged(object sender, System.EventArgs e)
        {
        }
    }
}
