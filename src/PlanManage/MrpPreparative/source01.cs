/*
 * Edits one row of scheduling parameters. The first load reads it through pr_source0101, fills the
 * text boxes and keeps the loaded key, source, day counts and dates in ViewState. Changing the
 * freeze or cutoff date, by typing or through the date dialog, asks pr_source0102 for a day count
 * from today and writes it into the matching day field. Save re-validates both dates and updates
 * the row only if it still holds the loaded values, then takes the new values as its baseline.
 * Every query opens and closes the single shared connection field.
 */
namespace brametra.PlanManage.MrpPreparative
{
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

    public class source01 : Page
    {
        /// <summary>
        /// One connection per page instance. Each method opens it before its command and closes it
        /// afterwards, so two of these calls cannot have it open at once.
        /// </summary>
        protected SqlConnection theSqlConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected Label Label1;
        protected Label Label10;
        protected Label Label2;
        protected Label Label3;
        protected Label Label4;
        protected Label Label5;
        protected Label Label6;
        protected Label Label7;
        protected Label Label8;
        protected Label Label9;
        protected HtmlInputHidden Hidden1;
        protected RadioButtonList RadioButtonList1;
        protected Toolbar Toolbar1;
        protected TextBox txtCutdays;
        protected TextBox txtEdate;
        protected TextBox txtHorizon;
        protected TextBox txtId;
        protected TextBox txtLead;
        protected TextBox txtLEdate;
        protected TextBox txtLSdate;
        protected TextBox txtName;
        protected TextBox txtSdate;

        /// <summary>
        /// Returns -1 after an alert when the procedure cannot run, and 0 otherwise. It also
        /// returns 0 when no row comes back, leaving the fields unchanged. Only the first row is
        /// read.
        /// </summary>
        private int GetData()
        {
            SqlCommand command = new SqlCommand("[pr_source0101]", this.theSqlConnection);
            // CommandTimeout is in seconds, so the procedure may run for up to ten minutes.
            command.CommandTimeout = 600;
            command.CommandType = CommandType.StoredProcedure;
            this.theSqlConnection.Open();
            SqlDataReader reader = null;
            try
            {
                // CloseConnection ties the connection to the reader, so closing the reader also
                // closes the connection.
                reader = command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception exception)
            {
                JSUtil.Alert(this, "取数据不成功\n" + exception.ToString());
                return -1;
            }
            if (reader.Read())
            {
                // ViewState keeps the key and the original values as raw strings so Save can
                // compare against them on a later postback. The text boxes get short-date forms
                // that depend on the server culture.
                this.ViewState.Add("tkey", reader["关键字"].ToString());
                this.txtCutdays.Text = reader["截止天数"].ToString();
                this.ViewState.Add("cutdays", reader["截止天数"].ToString());
                this.txtEdate.Text = DateTime.Parse(reader["截止日期"].ToString()).ToShortDateString();
                this.ViewState.Add("edate", reader["截止日期"].ToString());
                this.txtHorizon.Text = reader["冻结天数"].ToString();
                this.ViewState.Add("horizon", reader["冻结天数"].ToString());
                this.txtId.Text = reader["业务说明"].ToString();
                this.txtLead.Text = reader["最长提前期"].ToString();
                this.txtLEdate.Text = DateTime.Parse(reader["截止日期"].ToString()).ToShortDateString();
                this.txtSdate.Text = DateTime.Parse(reader["冻结日期"].ToString()).ToShortDateString();
                this.txtLSdate.Text = DateTime.Parse(reader["冻结日期"].ToString()).ToShortDateString();
                this.ViewState.Add("sdate", reader["冻结日期"].ToString());
                this.txtName.Text = reader["物料名称"].ToString();
                if (reader["需求来源"].ToString().Trim() != "")
                {
                    // The stored source is 1-based: a value of "2" selects the second radio item.
                    // An empty value leaves every item unselected.
                    this.RadioButtonList1.Items[int.Parse(reader["需求来源"].ToString()) - 1].Selected = true;
                }
                this.ViewState.Add("code", reader["需求来源"].ToString());
            }
            reader.Close();
            this.theSqlConnection.Close();
            return 0;
        }

        /// <summary>
        /// Nothing is written unless GetHorizon and GetCutDays both accept the dates. Each of them
        /// also recomputes its day field from the database, so the saved day counts are the fresh
        /// ones.
        /// </summary>
        private void Save()
        {
            if (this.GetHorizon() && this.GetCutDays())
            {
                // @p0 to @p4 carry the new values. @p5 to @p10 carry the key and the values held
                // in ViewState. If the row has changed since it was loaded, the WHERE clause
                // matches nothing and the affected count shown is 0. The null branch lets an empty
                // loaded source match a NULL column.
                string format = " update 计划管理_排程参数 set 需求来源=@p0, 冻结天数=@p1, 截止天数=@p2, 冻结日期=@p3, 截止日期=@p4  where 关键字=@p5 and  (需求来源=@p6 or (需求来源 is null and @p6='')) and 冻结天数=@p7 and 截止天数=@p8 and 冻结日期=@p9 and 截止日期=@p10";
                this.theSqlConnection.Open();
                SqlCommand command = new SqlCommand(null, this.theSqlConnection);
                command.CommandTimeout = 600;
                // With no radio item selected, SelectedIndex is -1, so 0 is written.
                int selectedIndex = this.RadioButtonList1.SelectedIndex + 1;
                int num2 = 0;
                object[] values = new object[] { selectedIndex, this.txtHorizon.Text, this.txtCutdays.Text, this.txtSdate.Text, this.txtEdate.Text, this.ViewState["tkey"].ToString(), this.ViewState["code"], this.ViewState["horizon"].ToString(), this.ViewState["cutdays"].ToString(), this.ViewState["sdate"].ToString(), this.ViewState["edate"].ToString() };
                command.CommandText = format;
                for (int i = 0; i < values.Length; i++)
                {
                    // Element i of the array becomes parameter @pi. Every value, including the
                    // numeric source, is sent as a string and left for SQL Server to convert to
                    // the column type.
                    command.Parameters.Add(new SqlParameter("@p" + i.ToString(), Convert.ToString(values[i])));
                }
                try
                {
                    num2 = command.ExecuteNonQuery();
                }
                catch (Exception exception)
                {
                    this.theSqlConnection.Close();
                    JSUtil.Alert(this, "保存不成功\n" + exception.ToString());
                    return;
                }
                // After a successful update the new values become the baseline, so a second Save
                // on the same page still matches the row it has just written.
                this.ViewState["code"] = this.RadioButtonList1.SelectedIndex + 1;
                this.ViewState["horizon"] = this.txtHorizon.Text;
                this.ViewState["cutdays"] = this.txtCutdays.Text;
                this.ViewState["sdate"] = this.txtSdate.Text;
                this.ViewState["edate"] = this.txtEdate.Text;
                // An affected count of 0 means no row still held the loaded values.
                JSUtil.Alert(this, "受影响的行数\t" + num2.ToString());
                this.theSqlConnection.Close();
            }
        }

        private bool Check()
        {
            try
            {
                if (DateTime.Parse(this.txtSdate.Text).CompareTo(DateTime.Today) < 0)
                {
                    JSUtil.Alert(this, "输入日期不可小于今天");
                    return false;
                }
                DateTime.Parse(this.txtEdate.Text);
            }
            catch
            {
                JSUtil.Alert(this, "输入日期格式无效");
                return false;
            }
            return true;
        }

        private void Toolbar1_ButtonClick(object sender, EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
            }
            else if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                // Help is looked up in order: a static page under help in the application folder,
                // then a help entry known to the database, otherwise a message fetched by numeric
                // code.
                if (File.Exists(base.Server.MapPath(base.Request.ApplicationPath) + @"\help\PlanManage\MrpPreparative\source.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, base.Request.ApplicationPath + "/help/PlanManage/MrpPreparative/source.htm", 250);
                }
                else if (DBUtil.IsHelpExists("PlanManage/MrpPreparative/source.aspx"))
                {
                    JSUtil.OpenIEWindowRight(this, base.Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MrpPreparative/source.aspx", 250);
                }
                else
                {
                    JSUtil.Alert(this, new ZenberiaDataBase().Info(0x578));
                }
            }
            else if (sender.ToString() == "ToolbarButton - btnSave")
            {
                this.Save();
            }
        }

        private void InitializeComponent()
        {
            this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
            this.txtEdate.TextChanged += new EventHandler(this.txtEdate_TextChanged);
            this.txtSdate.TextChanged += new EventHandler(this.txtSdate_TextChanged);
            base.Load += new EventHandler(this.Page_Load);
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void Page_Load(object sender, EventArgs e)
        {
            this.txtSdate.Attributes.Add("ondblclick", "txtDblclick1();");
            this.txtEdate.Attributes.Add("ondblclick", "txtDblclick2();");
            // The row is loaded only on the first request so postbacks keep the user's edits and
            // the ViewState baseline.
            if (!base.IsPostBack)
            {
                this.GetData();
            }
            // Hidden1 drives a two-step date pick. A postback carrying "Sdate" or "Edate" opens
            // date.aspx and sets Hidden1 to "clickS" or "clickE". The next postback with that
            // value copies Session["ChooseDate"] into the date box and recomputes its day count.
            // Any other value clears Hidden1.
            switch (this.Hidden1.Value)
            {
                case "clickE":
                    this.Hidden1.Value = null;
                    if (base.Session["ChooseDate"] != null)
                    {
                        this.txtEdate.Text = base.Session["ChooseDate"].ToString();
                        // The chosen date is cleared once it is used, so a later postback does not
                        // apply it again.
                        base.Session["ChooseDate"] = null;
                        if (!this.GetCutDays())
                        {
                            // A date that fails validation is blanked rather than kept.
                            this.txtEdate.Text = null;
                        }
                    }
                    break;

                case "clickS":
                    this.Hidden1.Value = null;
                    if (base.Session["ChooseDate"] != null)
                    {
                        this.txtSdate.Text = base.Session["ChooseDate"].ToString();
                        base.Session["ChooseDate"] = null;
                        if (!this.GetHorizon())
                        {
                            this.txtSdate.Text = null;
                        }
                    }
                    break;

                case "Edate":
                    this.Hidden1.Value = "clickE";
                    JSUtil.OpenDialog(this, "../MrpSource/date.aspx", 230, 0xd7, "source01");
                    break;

                case "Sdate":
                    this.Hidden1.Value = "clickS";
                    JSUtil.OpenDialog(this, "../MrpSource/date.aspx", 230, 0xd7, "source01");
                    break;

                default:
                    this.Hidden1.Value = null;
                    break;
            }
        }

        private bool GetCutDays()
        {
            try
            {
                DateTime.Parse(this.txtSdate.Text);
                DateTime.Parse(this.txtEdate.Text);
                if (DateTime.Parse(this.txtEdate.Text).CompareTo(DateTime.Parse(this.txtSdate.Text)) < 0)
                {
                    JSUtil.Alert(this, "截止日期不可冻结日期");
                    return false;
                }
            }
            catch
            {
                JSUtil.Alert(this, "输入日期格式无效");
                return false;
            }
            this.theSqlConnection.Open();
            SqlCommand command = new SqlCommand("[pr_source0102]", this.theSqlConnection);
            command.CommandTimeout = 600;
            command.CommandType = CommandType.StoredProcedure;
            SqlParameter parameter = command.Parameters.Add("@StartDate", SqlDbType.DateTime);
            SqlParameter parameter2 = command.Parameters.Add("@EndDate", SqlDbType.DateTime);
            // @Acount is an InputOutput Int parameter starting as null. Its value after
            // ExecuteNonQuery is the procedure's result.
            command.Parameters.Add(new SqlParameter("@Acount", SqlDbType.Int, 10, ParameterDirection.InputOutput, false, 0, 0, null, DataRowVersion.Default, null));
            parameter.Value = DateTime.Today;
            parameter2.Value = DateTime.Parse(this.txtEdate.Text);
            command.ExecuteNonQuery();
            this.txtCutdays.Text = command.Parameters["@Acount"].Value.ToString();
            this.theSqlConnection.Close();
            return true;
        }

        /// <summary>
        /// Computes the same kind of count as GetCutDays, but from today to the freeze date, into
        /// txtHorizon. It accepts only a freeze date that parses and is today or later.
        /// </summary>
        private bool GetHorizon()
        {
            try
            {
                if (DateTime.Parse(this.txtSdate.Text).CompareTo(DateTime.Today) < 0)
                {
                    JSUtil.Alert(this, "输入日期不可小于今天");
                    return false;
                }
            }
            catch
            {
                JSUtil.Alert(this, "输入日期格式无效");
                return false;
            }
            this.theSqlConnection.Open();
            SqlCommand command = new SqlCommand("[pr_source0102]", this.theSqlConnection);
            command.CommandTimeout = 600;
            command.CommandType = CommandType.StoredProcedure;
            SqlParameter parameter = command.Parameters.Add("@StartDate", SqlDbType.DateTime);
            SqlParameter parameter2 = command.Parameters.Add("@EndDate", SqlDbType.DateTime);
            command.Parameters.Add(new SqlParameter("@Acount", SqlDbType.Int, 10, ParameterDirection.InputOutput, false, 0, 0, null, DataRowVersion.Default, null));
            parameter.Value = DateTime.Today;
            parameter2.Value = DateTime.Parse(this.txtSdate.Text);
            command.ExecuteNonQuery();
            this.txtHorizon.Text = command.Parameters["@Acount"].Value.ToString();
            this.theSqlConnection.Close();
            return true;
        }

        /// <summary>
        /// On a postback, TextChanged fires after Load, so a typed date is recomputed after any
        /// Hidden1 handling has run.
        /// </summary>
        private void txtEdate_TextChanged(object sender, EventArgs e)
        {
            this.GetCutDays();
        }

        /// <summary>
        /// When a typed freeze date fails here, the alert is shown but the text box keeps the
        /// entry, unlike the dialog path.
        /// </summary>
        private void txtSdate_TextChanged(object sender, EventArgs e)
        {
            this.GetHorizon();
        }
    }
}
