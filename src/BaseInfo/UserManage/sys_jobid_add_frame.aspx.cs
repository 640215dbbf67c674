/*
 * Dialog frame that adds job positions, each an ID with a name. On first load with exactly one row
 * selected, it copies that row's name into the form. The toolbar validates both boxes and calls
 * AddPosition, which rejects an existing ID, inserts the row and logs it with the new row's 自动编号.
 * Save closes the dialog with window.returnValue "SubmitForm", while Next clears the boxes for
 * another entry; both set Session["Event"] to ShowAll.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;

namespace brametra.BaseInfo.UserManage
{
    public class sys_jobid_add_frame : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox txtPositionID;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.TextBox txtPositionName;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.Label Label3;

        private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        // 新增岗位编码
        private int AddPosition()
        {
            // Returns 0 after a successful insert, and -1 after an alert has already been shown,
            // so callers only need to stop on -1.
            SqlCommand command = new SqlCommand();
            command.Connection = this.sqlConnection1;
            command.CommandText = "select 岗位编号 from 基础信息_岗位编号 where 岗位编号=@PositionID";
            command.Parameters.AddWithValue("@PositionID", txtPositionID.Text);

            sqlConnection1.Open();
            SqlDataReader reader = command.ExecuteReader();
            // An existing row with the typed ID stops the add with the Info(1411) alert before any
            // insert.
            if (reader.Read())
            {
                ZenberiaDataBase db = new ZenberiaDataBase();
                JSUtil.Alert(this, db.Info(1411));
                reader.Close();
                sqlConnection1.Close();
                return -1;
            }
            reader.Close();

            // The command is reused, so the @PositionID bound for the lookup stays bound; only
            // @PositionName is added for the insert and the final select.
            command.CommandText = "insert into 基础信息_岗位编号(岗位编号,岗位名称) values (@PositionID,@PositionName)";
            command.Parameters.AddWithValue("@PositionName", txtPositionName.Text);
            try
            {
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                JSUtil.Alert(this, "更新数据库出错，请重新再试！" + ex.Message);
                sqlConnection1.Close();
                return -1;
            }

            // The new row's 自动编号 becomes the log's data ID. If this select finds nothing, no log
            // is written but 0 is still returned.
            command.CommandText = "select 自动编号 from 基础信息_岗位编号 where 岗位编号=@PositionID";
            reader = command.ExecuteReader();
            if (reader.Read())
            {
                DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress,
                    5, reader[0].ToString(), "增加岗位成功！");
            }
            reader.Close();
            sqlConnection1.Close();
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

            if (!IsPostBack)
            {
                // Only a single selection (upper bound 0) fills the form, and only the name: the
                // ID box stays empty, so saving creates a new position with a copied name.
                if ((Session["DataGridSelection"] != null) && (Session["DataGridSelection"].ToString() != ""))
                {
                    if (((String[])Session["DataGridSelection"]).GetUpperBound(0) == 0)
                    {
                        SqlCommand command = new SqlCommand();
                        command.Connection = this.sqlConnection1;
                        command.CommandText = "select 岗位名称 from 基础信息_岗位编号 where 岗位编号=@PositionID";
                        command.Parameters.AddWithValue("@PositionID", ((String[])Session["DataGridSelection"])[0]);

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
                // Exit sets the same returnValue as Save but leaves Session["Event"] unchanged.
                JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow(this);
                return;
            }
            else
            {
                // These empty-box checks cover every button except Exit, so Save and Next both
                // require an ID and a name.
                if (this.txtPositionID.Text == "")
                {
                    ZenberiaDataBase db = new ZenberiaDataBase();
                    JSUtil.Alert(this, db.Info(1412));
                    return;
                }
                if (this.txtPositionName.Text == "")
                {
                    ZenberiaDataBase db = new ZenberiaDataBase();
                    JSUtil.Alert(this, db.Info(1413));
                    return;
                }

                if (sender.ToString() == "ToolbarButton - btnSave")
                {
                    if (AddPosition() == -1)
                    {
                        return;
                    }
                    Session.Add("Event", "ShowAll");
                    JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
                    JSUtil.CloseWindow(this);
                    return;
                }
                else if (sender.ToString() == "ToolbarButton - btnNext")
                {
                    if (AddPosition() == -1)
                    {
                        return;
                    }
                    // After a good add, Next keeps the dialog open with cleared boxes and sets no
                    // return value.
                    this.txtPositionID.Text = "";
                    this.txtPositionName.Text = "";
                    Session.Add("Event", "ShowAll");
                }
            }  // end if
        }
    }
}
