/*
 * Lets a logged-in user build a filter for the schedule query in a popup window. Toolbar clicks
 * add condition lines to ViewState["FilterClause"], and the same text is shown in txtFilterClause.
 * The filter value comes from the free-text box, or from a dropdown filled with the distinct
 * values of the chosen column. OK first runs the clause against the schedule/employee join to
 * check that it executes, then stores it in Session, sets window.returnValue and closes the
 * window. The OK button at toolbar index 0 stays disabled with a greyed image until a condition is
 * added, and again after Clear.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Office.ComManage
{
    public class dailyQuery_filter_frame : System.Web.UI.Page
    {
        /// <summary>
        /// The member lookup and the OK check both use this connection; each opens it and closes it
        /// before returning.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected global::System.Web.UI.WebControls.DropDownList ddlLogic;
        protected global::System.Web.UI.WebControls.DropDownList ddlField;
        protected global::System.Web.UI.WebControls.DropDownList ddlOperator;
        protected global::System.Web.UI.WebControls.DropDownList ddlFieldMembers;
        protected global::System.Web.UI.WebControls.TextBox txtFilterValue;
        protected global::System.Web.UI.WebControls.TextBox txtFilterClause;
        protected Toolbar Toolbar1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置初始化页面的用户代码
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                // End right after Redirect keeps the rest of the page from running when there is
                // no session user id.
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

            if (!this.Page.IsPostBack)
            {
                // On first load only, the OK button is disabled because there is no clause yet to
                // confirm.
                ToolbarButton tbbtn = (ToolbarButton)Toolbar1.Items[0];
                tbbtn.ImageUrl = "../../images/yes_.png";
                tbbtn.Enabled = false;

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
            this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            //取消
            if (sender.ToString() == "ToolbarButton - btnCancel")
            {
                JSUtil.CloseWindow(this);
            }
            //添加
            else if (sender.ToString() == "ToolbarButton - btnAdd")
            {
                string val;
                // The visible control decides where the value comes from, so the Choose toggle
                // picks between typed and listed values.
                if (txtFilterValue.Visible == true)
                {
                    val = txtFilterValue.Text.Trim();
                }
                else
                {
                    // A null selection, as with an empty member list, becomes "" and is rejected
                    // below.
                    val = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
                }

                if (val == "")
                {
                    JSUtil.Alert(this, "筛选值为空！");
                    return;
                }

                // Doubling single quotes keeps the value inside the quoted literal built below;
                // for example, O'Neil becomes O''Neil.
                val = val.Replace("'", "''");

                // For the "包含" operator the value is wrapped in % wildcards, so abc becomes %abc%.
                if (ddlOperator.SelectedItem.Text == "包含")
                {
                    val = "%" + val + "%";
                }

                if (Toolbar1.Items[0].Enabled == false)
                {
                    Toolbar1.Items[0].Enabled = true;
                    ToolbarButton onBtn = (ToolbarButton)Toolbar1.Items[0];
                    onBtn.ImageUrl = "../../images/yes.png";
                }

                // The clause lives in ViewState so it builds up across postbacks. Each line joins
                // the logic value, the field's display text used as the column name, the operator
                // value, the quoted value and a trailing newline.
                ViewState["FilterClause"] = Convert.ToString(ViewState["FilterClause"]) +
                    this.ddlLogic.SelectedItem.Value + this.ddlField.SelectedItem.Text + this.ddlOperator.SelectedItem.Value + "'" + val + "' \n";
                this.txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);

                // After the first condition, the logic list moves off entry 0 so later lines get a
                // connector; Clear sets it back to 0.
                if (ddlLogic.SelectedIndex == 0)
                {
                    ddlLogic.SelectedIndex = 1;
                }

            }
            //选择某字段所有不同成员
            else if (sender.ToString() == "ToolbarButton - btnChoose")
            {
                ToolbarButton tbbtn = (ToolbarButton)Toolbar1.Items[2];
                // The button's caption serves as the mode flag: "选择" means text entry is showing,
                // and "编辑" means the member dropdown is showing.
                if (tbbtn.Text == "选择")
                {
                    tbbtn.Text = "编辑";
                    tbbtn.ImageUrl = "../../images/edit.png";
                    txtFilterValue.Visible = false;
                    ddlFieldMembers.Visible = true;
                    // This is called directly with null arguments to fill the list for the current
                    // field now that the dropdown is visible.
                    ddlField_SelectedIndexChanged(null, null);
                }
                else
                {
                    tbbtn.Text = "选择";
                    tbbtn.ImageUrl = "../../images/choose.png";
                    txtFilterValue.Visible = true;
                    ddlFieldMembers.Visible = false;
                }
            }
            //清空
            else if (sender.ToString() == "ToolbarButton - btnClear")
            {
                // Clear restores the first-load state: empty clause, disabled greyed OK button and
                // first logic entry.
                this.txtFilterClause.Text = "";
                ViewState["FilterClause"] = "";
                Toolbar1.Items[0].Enabled = false;
                ToolbarButton tbbtn = (ToolbarButton)Toolbar1.Items[0];
                tbbtn.ImageUrl = "../../images/yes_.png";
                ddlLogic.SelectedIndex = 0;
            }
            //确定
            else if (sender.ToString() == "ToolbarButton - btnOK")
            {
                //日程安排的SQL字符串
                SqlCommand mySqlCommand = new SqlCommand();
                mySqlCommand.Connection = sqlConnection1;
                // The base query ends in "and ", so the filter text is appended right after it.
                mySqlCommand.CommandText = "select * from 协同办公_日程安排,基础信息_员工编号   where 基础信息_员工编号.用户帐号=协同办公_日程安排.用户帐号 and ";
                sqlConnection1.Open();
                SqlDataReader sqlReader;
                try
                {
                    // Any exception from ParameterizeFilter or ExecuteReader is reported as a
                    // clause-format error. The connection is closed and the window stays open for
                    // editing.
                    mySqlCommand.CommandText += DBUtil.ParameterizeFilter(Convert.ToString(ViewState["FilterClause"]), mySqlCommand);
                    sqlReader = mySqlCommand.ExecuteReader();
                }
                catch (Exception ex)
                {
                    JSUtil.Alert(this, "筛选字符串格式错误！" + ex.Message);
                    sqlConnection1.Close();
                    return;
                }
                // The reader only proves that the query runs; no rows are read.
                sqlReader.Close();
                sqlConnection1.Close();

                // The clause goes to the opener through Session, and returnValue "SubmitForm"
                // tells the opener to act on it.
                Session.Add("Event", "Filter");
                Session.Add("EventArg", Convert.ToString(ViewState["FilterClause"]));
                JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
                JSUtil.CloseWindow(this);
            }
        }

        private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // In text-entry mode nothing is loaded, so changing the field runs no query.
            if (ddlFieldMembers.Visible == false)
            {
                return;
            }
            SqlCommand mySqlCommand = new SqlCommand();
            mySqlCommand.Connection = sqlConnection1;
            // The selected field's text is the column name, and its distinct values are sorted.
            mySqlCommand.CommandText = "select distinct " + this.ddlField.SelectedItem.Text + " from 协同办公_日程安排 order by " + ddlField.SelectedItem.Text;
            sqlConnection1.Open();
            SqlDataReader sqlReader = mySqlCommand.ExecuteReader();
            ddlFieldMembers.Items.Clear();
            while (sqlReader.Read())
            {
                // The first column of each row becomes both the item text and the item value.
                ddlFieldMembers.Items.Add(sqlReader[0].ToString());
            }
            sqlReader.Close();
            sqlConnection1.Close();
        }
    }
}
