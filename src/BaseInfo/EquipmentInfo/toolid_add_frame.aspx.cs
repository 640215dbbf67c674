/*
 * Modal form that adds a tool number row under the classification code kept in Session["ToolID"].
 * Page_Load shows that code with its name in the read-only TextBox4. On save, the button handler
 * trims and checks the code and name, puts the bare code back into TextBox4 and calls AddToolinfo.
 * AddToolinfo rejects an existing tool code and inserts the row with or without a classification.
 * On success or exit the window returns "SubmitForm" to its opener and closes.
 */
namespace brametra.BaseInfo.EquipmentInfo
{
    using System;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Data.SqlClient;
    using Microsoft.Web.UI.WebControls;

    /// <summary>
    /// toolid_add_frame 的摘要说明。
    /// </summary>
    public class toolid_add_frame : System.Web.UI.Page
    {
        /// <summary>
        /// TextBox1 to TextBox5 supply the inserted columns 工具编号, 工具名称, 工具规格, 工具分类 and 备注 in that
        /// order.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox TextBox5;
        protected System.Web.UI.WebControls.TextBox TextBox4;
        protected System.Web.UI.WebControls.TextBox TextBox3;
        protected System.Web.UI.WebControls.TextBox TextBox2;
        protected System.Web.UI.WebControls.TextBox TextBox1;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label Label2;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected System.Web.UI.WebControls.Label Label1;

        private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        private int AddToolinfo()
        {
            SqlCommand command = new SqlCommand();
            command.Connection = sqlConnection1;

            command.CommandText = "select 自动编号 from 工艺路线_工具编号 where 工具编号=@GJBH";
            command.Parameters.Add(new SqlParameter("@GJBH", TextBox1.Text.ToString()));
            sqlConnection1.Open();
            SqlDataReader reader = command.ExecuteReader();

            if (reader.Read())
            {
                JSUtil.Alert(this, "您填写的工具编号已经存在，请重新输入！");
                reader.Close();
                sqlConnection1.Close();
                return -1;
            }
            reader.Close();
            // A non-empty Session["ToolID"] stores the classification from TextBox4; an empty one
            // inserts the row without it.
            if (Session["ToolID"] != null)
            {
                if (Session["ToolID"].ToString() != "")
                {
                    command.CommandText = "insert into 工艺路线_工具编号(工具编号,工具名称,工具规格,工具分类,备注) values (@GJBH,@GJMC,@GJGG,@GJFL,@BZ)";
                    command.Parameters.Add(new SqlParameter("@GJMC", TextBox2.Text));
                    command.Parameters.Add(new SqlParameter("@GJGG", TextBox3.Text));
                    command.Parameters.Add(new SqlParameter("@GJFL", TextBox4.Text));
                    command.Parameters.Add(new SqlParameter("@BZ", TextBox5.Text));
                }
                else
                {
                    command.CommandText = "insert into 工艺路线_工具编号(工具编号,工具名称,工具规格,备注) values (@GJBH,@GJMC,@GJGG,@BZ)";
                    command.Parameters.Add(new SqlParameter("@GJMC", TextBox2.Text));
                    command.Parameters.Add(new SqlParameter("@GJGG", TextBox3.Text));
                    command.Parameters.Add(new SqlParameter("@BZ", TextBox5.Text));
                }
            }
            try
            {
                command.ExecuteNonQuery();

                DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 369, null, "工具编号增加成功！");
            }
            catch (Exception e)
            {
                JSUtil.Alert(this, "更新数据库出错，请重新再试！" + e.Message);
                sqlConnection1.Close();
                return -1;
            }
            reader.Close();
            sqlConnection1.Close();
            return 0;
        }

        /// <summary>
        /// Returns the name of the category whose code is Session["ToolID"]. If no row matches, the
        /// code itself is returned, so TextBox4 shows the code twice. Opens and closes
        /// sqlConnection1 itself.
        /// </summary>
        private string GetFLMC()
        {
            string sFLMC = Session["ToolID"].ToString();
            SqlCommand FLcommand = new SqlCommand();
            FLcommand.Connection = sqlConnection1;

            FLcommand.CommandText = "select  分类名称  from 工艺路线_工具分类 where 分类编号=@FLBH";
            FLcommand.Parameters.Add(new SqlParameter("@FLBH", sFLMC));
            sqlConnection1.Open();
            SqlDataReader FLreader = FLcommand.ExecuteReader();
            // With several matching rows, the last one read wins.
            while (FLreader.Read())
            {
                sFLMC = FLreader[0].ToString();
            }
            FLreader.Close();
            sqlConnection1.Close();
            return sFLMC;
        }


        private void Page_Load(object sender, System.EventArgs e)
        {
            // TextBox4 is display-only and refilled on every load, including postbacks, so it
            // holds "code，name" again when the button handler runs.
            TextBox4.Enabled = false;
            if (Session["ToolID"] != null && Session["ToolID"].ToString() != "")
            {
                TextBox4.Text = Session["ToolID"].ToString() + "，" + GetFLMC();
            }
            else
            {
                // Shown when no classification code is in the session.
                TextBox4.Text = "空";
            }
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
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
        /// 设计器支持所需的方法 - 不要使用代码编辑器 
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// Exit returns the same value as a successful save, so the opener gets "SubmitForm"
        /// whether or not anything was saved.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow(this);
                return;
            }


            //解决 TextBox1.Text="*002 "; 含有空格 的问题
            String strToolNO = TextBox1.Text.ToString().Trim();
            TextBox1.Text = strToolNO;

            if (TextBox1.Text == "")
            {
                JSUtil.Alert(this, "输入的工具编号不能为空！");
                return;
            }

            // Only ASCII letters and digits are accepted; any other character stops the save
            // before the database is touched.
            for (int i = 0; i < strToolNO.Length; i++)
            {
                if (!((strToolNO[i] <= 'z' && strToolNO[i] >= 'a') || (strToolNO[i] <= '9' && strToolNO[i] >= '0') || (strToolNO[i] <= 'Z' && strToolNO[i] >= 'A')))
                {
                    JSUtil.Alert(this, "输入的分类编号类型(不在0-9,a-z,A-Z范围)有误，请重新输入！");
                    return;
                }
            }

            if (TextBox2.Text == "")
            {
                JSUtil.Alert(this, "输入的工具名称不能为空！");
                return;
            }

            if (sender.ToString() == "ToolbarButton - btnSave")
            {
                // Page_Load filled TextBox4 with "code，name" for display, but the insert needs the
                // bare code, so it is restored from the session first.
                TextBox4.Text = Session["ToolID"].ToString();

                if (AddToolinfo() == -1)
                {
                    return;
                }

                // ShowTool is left in the session for the opener to act on after it submits.
                Session.Add("Event", "ShowTool");

                JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow(this);
            }
        }
    }
}
