/*
 * Edits one existing work center record in a popup window. On the first request, Page_Load fills
 * the department list with "number , name" items, takes the work center number from
 * Session["DataGridSelection"], loads that row into the text boxes and checkbox, and selects the
 * matching department. When Save is pressed, Toolbar1_ButtonClick checks that every required box
 * is filled, and UpdatePosition then writes all fields back by work center number and logs the
 * change. Both Exit and a successful save set Session["Event"] to "ShowAll" before closing the
 * window.
 */
namespace brametra.BaseInfo.ManufactureInfo
{
    using System;
    using System.ComponentModel;
    using System.Configuration;
    using System.Data;
    using System.Data.OleDb;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Microsoft.Web.UI.WebControls;

    public class workcenter_edit_frame : Page
    {
        protected Toolbar Toolbar1;
        protected Label Label1;
        protected Label Label10;
        protected Label Label11;
        protected Label Label12;
        protected Label Label13;
        protected Label Label14;
        protected Label Label15;
        protected Label Label16;
        protected Label Label17;
        protected Label Label18;
        protected Label Label19;
        protected Label Label2;
        protected Label Label3;
        protected Label Label4;
        protected Label Label5;
        protected Label Label6;
        protected Label Label7;
        protected Label Label8;
        protected Label Label9;
        protected CheckBox cbxWhetherKey;
        protected DropDownList ddlAffiliatedDepartment;
        protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
        /// <summary>
        /// One connection shared by Page_Load and UpdatePosition; each opens it before its queries
        /// and closes it on its return paths.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected TextBox txtMakeFeeRatio;
        protected TextBox txtManpowerFeeRatio;
        protected TextBox txtMaxMachinehour;
        protected TextBox txtMaxManhour;
        protected TextBox txtRatingMachinehour;
        protected TextBox txtRatingManhour;
        protected TextBox txtRemark;
        protected TextBox txtWorkCenterID;
        protected TextBox txtWorkCenterName;

        /// <summary>
        /// Saves the form to the work center row and returns 0. If the UPDATE throws, it alerts the
        /// user and returns -1. The dropdown's department text is first turned back into a
        /// department number, and after a successful update the row's auto-number is written to the
        /// log.
        /// </summary>
        private int UpdatePosition()
        {
            int num;
            SqlCommand selectCommand = new SqlCommand();
            selectCommand.Connection = this.sqlConnection1;
            this.sqlConnection1.Open();
            // The checkbox is stored as 1 or 0 in the key flag column.
            if (this.cbxWhetherKey.Checked)
            {
                num = 1;
            }
            else
            {
                num = 0;
            }
            // Items have the form "number , name", as built in Page_Load, and the name is
            // everything after the first comma. For "D01 , Assembly" the loop stops at the comma
            // at index 4, so length becomes 5 and Substring(5, 9) gives " Assembly", which is
            // trimmed to "Assembly".
            string text = this.ddlAffiliatedDepartment.SelectedItem.Text.ToString();
            int length = 0;
            while (length < text.Length)
            {
                char ch = text[length];
                if (ch.ToString() == ",")
                {
                    break;
                }
                length++;
            }
            length++;
            int num3 = text.Length - length;
            string str2 = text.Substring(length, num3);
            selectCommand.CommandText = " select  部门编号 from  基础信息_部门编号  where  部门名称=@name";
            selectCommand.Parameters.Add(new SqlParameter("@name", str2.Trim()));
            // If no department has that name, the whole dropdown text is stored as the department.
            string department = text;
            SqlDataReader reader = selectCommand.ExecuteReader();
            if (reader.Read())
            {
                department = reader[0].ToString();
            }
            reader.Close();
            // Index N of this array is bound to @pN below, so its order must match the SET list;
            // index 10 is the work center number used in the WHERE clause.
            string[] strArray = new string[11];
            strArray[0] = this.txtWorkCenterName.Text.Trim();
            strArray[1] = department;
            strArray[2] = this.txtManpowerFeeRatio.Text.Trim();
            strArray[3] = this.txtMakeFeeRatio.Text.Trim();
            strArray[4] = num.ToString();
            strArray[5] = this.txtMaxManhour.Text.Trim();
            strArray[6] = this.txtRatingManhour.Text.Trim();
            strArray[7] = this.txtMaxMachinehour.Text.Trim();
            strArray[8] = this.txtRatingMachinehour.Text.Trim();
            strArray[9] = this.txtRemark.Text.Trim();
            strArray[10] = this.txtWorkCenterID.Text.Trim();
            selectCommand.CommandText = "  update   基础信息_工作中心   set 工作中心名称=@p0,所属部门=@p1 ,人工费用费率=@p2,制造费用费率=@p3 , 是否关键=@p4,日最大工时=@p5,日额定工时=@p6,日最大机时=@p7,日额定机时=@p8,备注=@p9  where  工作中心编号=@p10";
            // The @name parameter from the department lookup must be removed before the eleven
            // update parameters are added.
            selectCommand.Parameters.Clear();
            for (int index = 0; index < strArray.Length; index++)
            {
                selectCommand.Parameters.Add(new SqlParameter("@p" + index.ToString(), strArray[index]));
            }
            try
            {
                selectCommand.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
                // The connection is closed here because the method returns early; the caller
                // treats -1 as a reason to keep the window open.
                JSUtil.Alert(this, "更新数据库出错，请重新再试！" + exception.Message);
                this.sqlConnection1.Close();
                return -1;
            }
            // The auto-number is read back by work center number so the log entry can refer to the
            // row; if no row is found, nothing is logged.
            selectCommand.CommandText = "select 自动编号  from   基础信息_工作中心  where 工作中心编号=@id";
            selectCommand.Parameters.Clear();
            selectCommand.Parameters.Add(new SqlParameter("@id", this.txtWorkCenterID.Text.Trim()));
            reader = selectCommand.ExecuteReader();
            if (reader.Read())
            {
                DBUtil.WriteLog(base.Session["uid"].ToString(), base.Request.UserHostAddress,
                                43, reader[0].ToString(), "工作中心更改成功！");
            }
            reader.Close();
            this.sqlConnection1.Close();
            return 0;
        }

        /// <summary>
        /// Sends users without a session "uid" to the login page. Only the first request loads the
        /// department list and the work center; on postbacks the posted control values are kept, so
        /// a save uses what the user typed.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            if ((base.Session["uid"] == null) || (base.Session["uid"].ToString() == ""))
            {
                base.Response.Redirect(base.Request.ApplicationPath + "/PleaseLogin.aspx");
                base.Response.End();
            }
            if (!base.IsPostBack)
            {
                SqlCommand command = new SqlCommand();
                command.Connection = this.sqlConnection1;
                command.CommandText = " select   部门名称,部门编号 from  基础信息_部门编号 order by  部门编号 ";
                this.sqlConnection1.Open();
                SqlDataReader reader = command.ExecuteReader();
                this.ddlAffiliatedDepartment.Items.Clear();
                while (reader.Read())
                {
                    // Text is "number , name"; UpdatePosition depends on this comma format to
                    // recover the name.
                    this.ddlAffiliatedDepartment.Items.Add(reader[1].ToString() + " , " + reader[0].ToString());
                }
                reader.Close();
                bool boolean = false;
                string str = null;
                // Session["DataGridSelection"] must be set before this page is first requested.
                this.txtWorkCenterID.Text = base.Session["DataGridSelection"].ToString();
                command.CommandText = "select   工作中心名称 , 人工费用费率 , 制造费用费率 , 是否关键, 日最大工时, 日额定工时, 日最大机时, 日额定机时, 备注, 所属部门  from  基础信息_工作中心    where  工作中心编号=@id";
                command.Parameters.Add(new SqlParameter("@id", this.txtWorkCenterID.Text));
                reader = command.ExecuteReader();
                if (reader.Read())
                {
                    this.txtWorkCenterName.Text = reader[0].ToString();
                    this.txtManpowerFeeRatio.Text = reader[1].ToString();
                    this.txtMakeFeeRatio.Text = reader[2].ToString();
                    boolean = reader.GetBoolean(3);
                    this.txtMaxManhour.Text = reader[4].ToString();
                    this.txtRatingManhour.Text = reader[5].ToString();
                    this.txtMaxMachinehour.Text = reader[6].ToString();
                    this.txtRatingMachinehour.Text = reader[7].ToString();
                    this.txtRemark.Text = reader[8].ToString();
                    str = reader[9].ToString();
                }
                reader.Close();
                // Rebuilds the "number , name" text from the stored department number to find and
                // select that item. FindByText returns null when nothing matches, IndexOf then
                // gives -1, and the list stays on its default first item.
                command.CommandText = "select  部门编号, 部门名称  from  基础信息_部门编号   where  部门编号=@department ";
                command.Parameters.Clear();
                // If the work center row was not found, str is still null, an empty number is
                // searched, and no department gets selected.
                command.Parameters.Add(new SqlParameter("@department", (str == null) ? "" : str));
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    int index = this.ddlAffiliatedDepartment.Items.IndexOf(this.ddlAffiliatedDepartment.Items.FindByText(reader[0].ToString() + " , " + reader[1].ToString()));
                    if (index >= 0)
                    {
                        this.ddlAffiliatedDepartment.SelectedIndex = index;
                    }
                }
                reader.Close();
                if (!boolean)
                {
                    this.cbxWhetherKey.Checked = false;
                }
                else
                {
                    this.cbxWhetherKey.Checked = true;
                }
            }
            // This also runs on postbacks, when the connection was never opened; closing a closed
            // SqlConnection does nothing.
            this.sqlConnection1.Close();
        }

        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
            ID = "workcenter_edit_frame";
            Load += new EventHandler(this.Page_Load);
        }

        /// <summary>
        /// Buttons are told apart by their ToString text. Exit closes without saving. Any other
        /// button goes through the required-field checks in order and stops with an alert at the
        /// first empty box; the remark is not required. After that only btnSave saves, and the
        /// window closes only when UpdatePosition did not return -1.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                base.Session.Add("Event", "ShowAll");
                JSUtil.CloseWindow(this);
            }
            else if (this.txtWorkCenterID.Text.Trim() == "")
            {
                JSUtil.Alert(this, "工作中心编号不能为空！");
            }
            else if (this.txtWorkCenterName.Text.Trim() == "")
            {
                JSUtil.Alert(this, "工作中心名称不能为空！");
            }
            else if (this.txtManpowerFeeRatio.Text.Trim() == "")
            {
                JSUtil.Alert(this, "人工费用费率不能为空！");
            }
            else if (this.txtMakeFeeRatio.Text.Trim() == "")
            {
                JSUtil.Alert(this, "制造费用费率不能为空！");
            }
            else if (this.txtMaxManhour.Text.Trim() == "")
            {
                JSUtil.Alert(this, "日最大工时不能为空！");
            }
            else if (this.txtRatingManhour.Text.Trim() == "")
            {
                JSUtil.Alert(this, "日额定工时不能为空！");
            }
            else if (this.txtMaxMachinehour.Text.Trim() == "")
            {
                JSUtil.Alert(this, "日最大机时不能为空！");
            }
            else if (this.txtRatingMachinehour.Text.Trim() == "")
            {
                JSUtil.Alert(this, "日额定机时不能为空！");
            }
            else if ((sender.ToString() == "ToolbarButton - btnSave") && (this.UpdatePosition() != -1))
            {
                base.Session.Add("Event", "ShowAll");
                JSUtil.CloseWindow(this);
            }
        }
    }
}
