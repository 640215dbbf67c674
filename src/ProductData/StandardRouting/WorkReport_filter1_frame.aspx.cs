/*
 * Builds a filter over the material master table in a pop-up window, one condition line at a time,
 * and hands the finished text back to the page that opened it. Page_Load restores the accumulated
 * clause from ViewState on every request, so the toolbar handler always appends to, or clears, the
 * text it stored last. Each condition's value comes either from a free text box or from a list
 * that ddlField_SelectedIndexChanged fills with the distinct values of the chosen column. On OK
 * the clause is test-run against the database and, if it executes, is passed on through Session
 * before the window closes.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

using brametra;
using Microsoft.Web.UI.WebControls;


namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// WorkReport_filter1_frame 的摘要说明。
	/// </summary>
    public class workreport_filter1_frame : System.Web.UI.Page
	{
        protected DropDownList ddlOperator;
        protected DropDownList ddlField;
        protected DropDownList ddlLogic;
        protected TextBox txtFilterValue;
        protected DropDownList ddlFieldMembers;
        /// <summary>
        /// Shared by both handlers; each opens it just before its query and closes it after
        /// reading.
        /// </summary>
        private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected TextBox txtFilterClause;
        protected Toolbar Toolbar1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Load runs after posted data is applied, so this overrides the posted text box: the
            // clause always equals what btnAdd or btnClear last stored, and any direct edit of the
            // box is discarded.
            this.txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
            // Requests without a non-empty uid in Session go to the login page, and Response.End
            // stops the rest of the request.
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            //取消操作
            if (sender.ToString() == "ToolbarButton - btnCancel")
            {
                JSUtil.CloseWindow(this);
                return;
            }

            //添加筛选条件
            if (sender.ToString() == "ToolbarButton - btnAdd")
            {
                string String_FilterItemValue;
                // The value source follows whichever input btnChoose last made visible.
                if (txtFilterValue.Visible)
                {
                    String_FilterItemValue = txtFilterValue.Text.Trim();
                }
                else
                {
                    // An empty list, or a row read from a null column (DBNull prints as an empty
                    // string), gives "" and is rejected just below.
                    String_FilterItemValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
                }

                if (String_FilterItemValue == "")
                {
                    ZenberiaDataBase ComInfo = new ZenberiaDataBase();

                    JSUtil.Alert(this, ComInfo.Info(1416));
                    return;
                }

                // Only these five captions produce a condition; for any other selected field the
                // clause stays unchanged and no message is shown.
                if ((ddlField.SelectedItem.Text == "物料编号")
                    || (ddlField.SelectedItem.Text == "物料名称")
                    || (ddlField.SelectedItem.Text == "物料规格")
                    || (ddlField.SelectedItem.Text == "物料序号")
                    || (ddlField.SelectedItem.Text == "物料分类"))
                {


                    //处理筛选值汇总的特殊字符，如“'”
                    String_FilterItemValue = String_FilterItemValue.Replace("'", "''");
                    // For example, O'Neil with 包含 has already become O''Neil and now becomes
                    // %O''Neil%, so the appended literal stays a single SQL string.
                    if (ddlOperator.SelectedItem.Text == "包含")
                    {
                        String_FilterItemValue = "%" + String_FilterItemValue + "%";
                    }

                    // The first toolbar item stays disabled while the clause is empty, and
                    // btnClear disables it again.
                    if (!this.Toolbar1.Items[0].Enabled)
                    {
                        this.Toolbar1.Items[0].Enabled = true;
                    }

                    // Each line is the logic item's value, the field caption as displayed, the
                    // operator item's value and the quoted value, ending in a space and a newline.
                    this.txtFilterClause.Text = this.txtFilterClause.Text + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value + "'" + String_FilterItemValue + "' \n";
                    ViewState["FilterClause"] = this.txtFilterClause.Text;


                    // The first logic item applies only to the first line; once a line exists the
                    // second item is preselected, and btnClear returns to the first.
                    if (ddlLogic.SelectedIndex == 0) ddlLogic.SelectedIndex = 1;
                }
                return;
            }

            //创建或改动输入模式
            if (sender.ToString() == "ToolbarButton - btnChoose")
            {
                // The caption of the third toolbar item doubles as the mode flag: 选择 means the
                // free-text box is showing.
                ToolbarButton tb = (ToolbarButton)Toolbar1.Items[2];
                if (tb.Text == "选择")
                {
                    tb.Text = "编辑";
                    tb.ImageUrl = @"../../images/edit.png";
                    txtFilterValue.Visible = false;
                    ddlFieldMembers.Visible = true;
                    // Called directly with null arguments to fill the list for the current field;
                    // that handler returns early while the list is hidden, so it must run after
                    // the Visible change.
                    ddlField_SelectedIndexChanged(null, null);
                }
                else
                {
                    tb.Text = "选择";
                    tb.ImageUrl = @"../../images/choose.png";
                    txtFilterValue.Visible = true;
                    ddlFieldMembers.Visible = false;
                }
                return;
            }


            //清除筛选条件
            if (sender.ToString() == "ToolbarButton - btnClear")
            {
                txtFilterClause.Text = "";
                ViewState["FilterClause"] = "";

                this.Toolbar1.Items[0].Enabled = false;
                ddlLogic.SelectedIndex = 0;
                return;
            }


            //执行筛选
            if (sender.ToString() == "ToolbarButton - btnOK")
            {
                //检查筛选语句的逻辑语法是否正确
                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = sqlConnection1;
                // The statement runs only to prove the clause is accepted for this table; the rows
                // are never read.
                myCommand.CommandText = "select * from 物料档案_基本档案 where ";
                sqlConnection1.Open();

                SqlDataReader myReader;
                try
                {
                    // Rewriting and executing share one try, so either failure leads to the same
                    // alert with the exception text and closes the connection.
                    myCommand.CommandText += DBUtil.ParameterizeFilter(txtFilterClause.Text, myCommand);
                    myReader = myCommand.ExecuteReader();
                }
                catch (Exception e1)
                {
                    JSUtil.Alert(this, "筛选字符串格式错误！" + e1.Message);
                    sqlConnection1.Close();
                    return;
                }
                myReader.Close();
                sqlConnection1.Close();

                //设置传输值
                this.Session.Add("Event", "Filter");
                // The raw clause text is what the caller receives, not the rewritten command text.
                this.Session.Add("EventArg", this.txtFilterClause.Text);

                // returnValue is set before the window closes so that the opener receives
                // "SubmitForm".
                JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
                JSUtil.CloseWindow(this);

                return;
            }
        }

        private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //如果不是从列表中选择，则退出
            if (!ddlFieldMembers.Visible)
            {
                return;
            }

            // Brackets quote the caption as an identifier, doubling any ], so a caption a]b
            // becomes [a]]b]; the caption is used rather than the item value.
            string fieldName = "[" + ddlField.SelectedItem.Text.Replace("]", "]]") + "]";
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = sqlConnection1;
            //从数据库中获取记录
            myCommand.CommandText = "select distinct " + fieldName + " from 物料档案_基本档案 order by " + fieldName;
            sqlConnection1.Open();
            SqlDataReader myReader = myCommand.ExecuteReader();

            // Cleared first so that changing field replaces the entries instead of adding to them.
            ddlFieldMembers.Items.Clear();
            while (myReader.Read())
            {
                ddlFieldMembers.Items.Add(myReader[0].ToString());
            }

            myReader.Close();
            sqlConnection1.Close();
        }
	}
}
