/*
 * Builds a SQL WHERE clause for the 仓储库存_盘点数量 table one condition at a time, then checks it
 * against the database before handing it back. Each Add appends a connector, a column, an operator
 * and a quoted value to txtFilterClause. The text is copied into ViewState so Page_Load can
 * restore it on the next postback. The value comes from free text or, after Choose, from a list of
 * the column's distinct values. OK runs the clause in a zero-row query, and if it compiles, the
 * clause goes into Session as a Filter event and the dialog closes.
 */
namespace brametra.inventory.Check
{
	using System;
	using System.Configuration;
	using System.ComponentModel;
	using System.Data ;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;


	/// <summary>
	///盘点单：盘点数量
	/// </summary>
	public class checknumber_choose_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
		/// <summary>
		/// Created per request from the BrametraSqlConnectionString app setting; only the OK check
		/// opens it, and it is closed on both the success and error paths.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);


		private void Page_Load(object sender, System.EventArgs e)
		{
			// Restored first so the clause survives postbacks; Convert.ToString turns a missing
			// entry into an empty string.
			txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
			#region 连接数据数据库并判断权限
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect (Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			#endregion

			if (! this.Page.IsPostBack)
			{
                // The connector list stays disabled until the first Add enables it.
                ddlLogic.Enabled = false;

                // The column list is filled only on the first request because ViewState keeps its
                // items across postbacks; filling it again would duplicate them.
                string [] fields = {"盘点单号","仓库编号","物料编号","批次编号","帐面数量","盘点数量"} ;
				for(int i=0;i<=fields.GetUpperBound(0);i++)
				{
					System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem(fields[i],fields[i]);
					ddlField.Items.Add(li);
				}
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
            #region 取消按钮
            if (sender.ToString() == "ToolbarButton - btnCancel")
            {
                JSUtil.CloseWindow(this);
                return;
            }
            #endregion

            #region 添加按钮
            if (sender.ToString() == "ToolbarButton - btnAdd")
            {
                ddlLogic.Enabled = true;
                string strCheckValue;

                //先检查筛选条件
                if (txtFilterValue.Visible)
                {
                    strCheckValue = txtFilterValue.Text.Trim();
                }
                else
                {
                    strCheckValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
                }
                if (strCheckValue == "")
                {
                    JSUtil.Alert(this, "筛选值不能为空！");
                    return;
                }
                // Single quotes are doubled so the value stays inside its SQL literal. For 包含 the
                // value is then wrapped as a LIKE pattern, so abc becomes %abc% and O'K becomes
                // %O''K%.
                strCheckValue = strCheckValue.Replace("'", "''");
                //for like
                if (ddlOperator.SelectedItem.Text == "包含")
                {
                    strCheckValue = "%" + strCheckValue + "%";
                }

                // Enables the 确定 button, which is checked through Items[0], once at least one
                // condition exists.
                if (!Toolbar1.Items[0].Enabled)
                {
                    UIUtil.EnableToolbarButton(Toolbar1, "确定", true);
                }
                if (ddlField.SelectedItem.Text != "预交日期")
                {
                    // Uses the list Values, so picking 仓库编号 with the value W1 appends the
                    // connector value, 仓库编号 and the operator value, followed below by 'W1' and a
                    // newline.
                    txtFilterClause.Text =
                        txtFilterClause.Text
                        + ddlLogic.SelectedItem.Value
                        + ddlField.SelectedItem.Value
                        + ddlOperator.SelectedItem.Value;
                }
                else
                {
                    txtFilterClause.Text =
                        txtFilterClause.Text
                        + ddlLogic.SelectedItem.Value
                        + "convert(char(19),"
                        + ddlField.SelectedItem.Value
                        + ",20)" + ddlOperator.SelectedItem.Value;
                }


                if (ddlField.SelectedItem.Value == "数量")
                {
                    txtFilterClause.Text = txtFilterClause.Text + "  " + strCheckValue + "   \n";
                }
                else
                {
                    txtFilterClause.Text = txtFilterClause.Text + "'" + strCheckValue + "' \n";
                }
                // Each condition ends with a newline, which gives one condition per line, and
                // ViewState carries the accumulated text to the next postback.
                ViewState["FilterClause"] = txtFilterClause.Text;

                // After the first condition the connector moves from index 0 to index 1, so only
                // the first condition uses the index-0 entry; Clear moves it back.
                if (ddlLogic.SelectedIndex == 0)
                {
                    ddlLogic.SelectedIndex = 1;
                }
                if (ddlField.SelectedItem.Text == "开关")
                {
                    if (strCheckValue != "0" && strCheckValue != "1")
                    {
                        JSUtil.Alert(this, "筛选值必须为0或1！");
                        return;
                    }
                    if (ddlOperator.SelectedItem.Text == "包含")
                    {
                        JSUtil.Alert(this, "筛选条件不能为“包含”！");
                        return;
                    }
                    if (!Toolbar1.Items[0].Enabled)
                    {
                        UIUtil.EnableToolbarButton(Toolbar1, "确定", true);
                    }
                    txtFilterClause.Text = txtFilterClause.Text + ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Text;
                    txtFilterClause.Text = txtFilterClause.Text + strCheckValue + " \n";
                    ViewState["FilterClause"] = txtFilterClause.Text;
                    if (ddlLogic.SelectedIndex == 0)
                    {
                        ddlLogic.SelectedIndex = 1;
                    }
                }

                return;
            }
            #endregion

            #region 选择按钮
            if (sender.ToString() == "ToolbarButton - btnChoose")
            {
                // Items[2] is the Choose button, and its text holds the mode: 选择 means free-text
                // entry and 编辑 means picking from the value list.
                ToolbarButton indexChoice = (ToolbarButton)Toolbar1.Items[2];
                if (indexChoice.Text == "选择")
                {
                    indexChoice.Text = "编辑";
                    indexChoice.ImageUrl = "../../images/edit.png";
                    txtFilterValue.Visible = false;
                    ddlFieldMembers.Visible = true;
                    // Called directly because the list handler does nothing while the list is
                    // hidden, so this fills it for the current column right away.
                    ddlField_SelectedIndexChanged(null, null);
                }
                else
                {
                    indexChoice.Text = "选择";
                    indexChoice.ImageUrl = "../../images/choose.png";
                    txtFilterValue.Visible = true;
                    ddlFieldMembers.Visible = false;
                }
                return;
            }
            #endregion

            #region 清除按钮
            if (sender.ToString() == "ToolbarButton - btnClear")
            {
                // Returns to the starting state: connector at index 0 and disabled, 确定 disabled,
                // and the clause emptied in both the text box and ViewState.
                ddlLogic.SelectedIndex = 0;
                UIUtil.EnableToolbarButton(Toolbar1, "确定", false);
                ddlLogic.Enabled = false;
                this.txtFilterClause.Text = "";
                ViewState["FilterClause"] = "";
                return;
            }
            #endregion

            #region 筛选条件验证
            if (sender.ToString() == "ToolbarButton - btnOK")
            {
                SqlCommand sqlCommand1 = new SqlCommand();
                sqlCommand1.Connection = sqlConnection1;
                // TOP 0 returns no rows, but SQL Server still parses and compiles the WHERE
                // clause, so bad syntax or an unknown column fails here.
                sqlCommand1.CommandText = "select  top 0 * from 仓储库存_盘点数量  where " + txtFilterClause.Text;
                sqlConnection1.Open();

                SqlDataReader stu;
                try
                {
                    stu = sqlCommand1.ExecuteReader();
                }
                catch
                {
                    JSUtil.Alert(this, "筛选字符串格式错误！");
                    sqlConnection1.Close();
                    return;
                }
                stu.Close();
                sqlConnection1.Close();

                // Session.Add replaces existing keys, so any earlier event and argument are
                // overwritten by Filter and the new clause; the dialog then returns "SubmitForm"
                // as its return value.
                Session.Add("Event", "Filter");
                Session.Add("EventArg", txtFilterClause.Text);

                JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
                JSUtil.CloseWindow(this);
            }
            #endregion
        }

        /// <summary>
        /// Refills the value list with the selected column's distinct values, sorted, using each
        /// value as both text and value. It returns early while the list is hidden, so free-text
        /// mode runs no query.
        /// </summary>
        private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!ddlFieldMembers.Visible)
                return;
            string strCmdText = "Select distinct "
                + ddlField.SelectedItem.Value + "  FROM  仓储库存_盘点数量 order by "
                + ddlField.SelectedItem.Value;
            DBZenberia dbFilter = new DBZenberia();
            dbFilter.ExecuteSelectCommand(strCmdText, "仓储库存_盘点数量");
            DataTable dt = dbFilter.theDataSet.Tables["仓储库存_盘点数量"];
            ddlFieldMembers.Items.Clear();
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem(dt.Rows[j][0].ToString(), dt.Rows[j][0].ToString());
                ddlFieldMembers.Items.Add(li);
            }
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the toolbar, list and Load handlers are
        /// attached before their events are raised.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
