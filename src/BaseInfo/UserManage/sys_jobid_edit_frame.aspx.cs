/*
 * Dialog frame that renames an existing job position. First load takes the ID from element 0 of
 * Session["DataGridSelection"] and reads the current name for it. Save validates both boxes, runs
 * UpdatePosition and closes with window.returnValue "SubmitForm". Exit only sets ShowAll and
 * closes.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;

namespace brametra.BaseInfo.UserManage
{
    public class sys_jobid_edit_frame : System.Web.UI.Page
    {
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected System.Web.UI.WebControls.TextBox txtPositionName;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.TextBox txtPositionID;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.Label Label3;

        private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        // 更新岗位信息
        private int UpdatePosition()
        {
            // The row to change is chosen by the ID box as posted, not by the session selection
            // read on first load.
            System.Data.SqlClient.SqlCommand command = new SqlCommand();
            this.sqlConnection1.Open();

            command.Connection = this.sqlConnection1;
            command.CommandText = "update 基础信息_岗位编号 set 岗位名称=@PositionName where 岗位编号=@PositionID";
            command.Parameters.AddWithValue("@PositionName", txtPositionName.Text);
            command.Parameters.AddWithValue("@PositionID", txtPositionID.Text);
            try
            {
                // Returns -1 after an alert when the update throws, otherwise 0. When no row has
                // that ID, the select below reads nothing, so no log row is written and 0 is still
                // returned.
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                JSUtil.Alert(this, "更新数据库出错，请重新再试！" + ex.Message);
                sqlConnection1.Close();
                return -1;
            }

            command.CommandText = "select 自动编号 from 基础信息_岗位编号 where 岗位编号=@PositionID";
            SqlDataReader reader = command.ExecuteReader();
            if (reader.Read())
            {
                // Logs with the row's 自动编号 as the data ID and the same third argument, 5, that the
                // add frame passes.
                DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress,
                    5, reader[0].ToString(), "更改岗位信息成功！");
            }
            reader.Close();
            this.sqlConnection1.Close();
            return 0;
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            if ((Session["uid"] == null) || (Session["uid"].ToString() == ""))
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

            SqlCommand command = new SqlCommand();

            if (!IsPostBack)
            {
                // Needs a non-null selection with at least one element; only element 0 is used, so
                // with several rows selected the first one is edited.
                this.txtPositionID.Text = ((String[])Session["DataGridSelection"])[0];
                command.Connection = this.sqlConnection1;
                command.CommandText = "select 岗位名称 from 基础信息_岗位编号 where 岗位编号=@PositionID";
                command.Parameters.AddWithValue("@PositionID", txtPositionID.Text);

                sqlConnection1.Open();
                SqlDataReader reader = command.ExecuteReader();
                if (reader.Read())
                {
                    this.txtPositionName.Text = reader[0].ToString();
                }
                reader.Close();
                sqlConnection1.Close();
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
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        // 工具栏事件
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                // Exit sets ShowAll but no returnValue, unlike the Save path.
                Session.Add("Event", "ShowAll");
                JSUtil.CloseWindow(this);
                return;
            }
            else if (sender.ToString() == "ToolbarButton - btnSave")
            {
                if (this.txtPositionID.Text == "")
                {
                    ZenberiaDataBase db = new ZenberiaDataBase();
                    JSUtil.Alert(this, db.Info(1414));
                    return;
                }
                if (this.txtPositionName.Text == "")
                {
                    ZenberiaDataBase db = new ZenberiaDataBase();
                    JSUtil.Alert(this, db.Info(1415));
                    return;
                }

                // UpdatePosition has already shown its alert on -1, so the dialog simply stays
                // open.
                if (UpdatePosition() == -1)
                {
                    return;
                }
                Session.Add("Event", "ShowAll");
                JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow(this);
            }  // end if

        }
    }
}
