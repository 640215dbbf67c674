/*
 * Builds a WHERE fragment for 仓储库存_业务主表 one condition at a time, checks it against the database
 * and passes it on through Session. Each Add appends the logic joiner, field, operator and quoted
 * value to txtFilterClause, and the text is kept in ViewState["FilterClause"] and restored on
 * every load. The choose button swaps the free-text value box for a list of existing values, which
 * ddlField_SelectedIndexChanged fills from the table. OK runs the clause inside a query that
 * returns no rows, then stores Event "Filter" and EventArg for the opener and closes.
 */
namespace brametra.inventory.recoil
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;
	using Microsoft.Web.UI.WebControls;
    /// <summary>
    /// 筛选界面
    /// </summary>
    public class completeuntread_filter_frame : System.Web.UI.Page
    {
        #region  变量
        /// <summary>
        /// 工具栏按钮
        /// </summary>
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        /// <summary>
        /// 下拉列表
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
        /// <summary>
        /// 筛选条件文本框
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtFilterClause;
        /// <summary>
        /// 筛选值文本框
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txtFilterValue;
        /// <summary>
        /// 关系指定下拉列表
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList ddlOperator;
        /// <summary>
        /// 指定下拉列表
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList ddlField;
        /// <summary>
        /// 逻辑指定下拉列表
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList ddlLogic;
        #endregion

        /// <summary>
        /// 初始化Web 窗体设计器生成的代码
        /// </summary>
        /// <param name="e"></param>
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
            this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }

        /// <summary>
        /// 加载时事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // The clause is restored before anything else on each load; Convert.ToString turns a
            // missing ViewState entry into an empty string, so the first load starts blank.
            txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

            // ddlLogic starts disabled because the first condition has no joiner in front of it.
            if (!Page.IsPostBack)
            {
                ddlLogic.Enabled = false;
                String[] strFields = {"单据编号",
										"单据日期",
										"状态",
									 };
                ListItem li = new ListItem(strFields[0], strFields[0]);
                ddlField.Items.Add(li);
                li = new ListItem(strFields[1], strFields[1]);
                ddlField.Items.Add(li);
                // The third item shows 状态 but its value is qualified with the table name, and the
                // value is the part that goes into the clause.
                li = new ListItem(strFields[2], "仓储库存_业务主表." + strFields[2]);
                ddlField.Items.Add(li);
            }
        }

        /// <summary>
        /// 按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnCancel")
            {
                JSUtil.CloseWindow(this);
            }
            if (sender.ToString() == "ToolbarButton - btnAdd")
            {
                // Once one condition is being added, every later one needs a joiner, so the logic
                // list is enabled.
                ddlLogic.Enabled= true;
                string strValue ;
                // The value comes from whichever input btnChoose left visible: the trimmed text
                // box or the selected list value.
                if (txtFilterValue.Visible)
                {
                    strValue = txtFilterValue.Text.Trim();
                }
                else
                {
                    strValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
                }

                if (strValue == "")
                {
                    JSUtil.Alert(this, "筛选值不能为空！");
                    return;
                }
                // Quotes are doubled before the value is wrapped, so A'B ends up as 'A''B' in the
                // clause.
                strValue = strValue.Replace("'", "''");
                // For "包含" the value gets % on both sides, so abc becomes '%abc%'; the operator's
                // Value is appended as it stands and must fit in front of a quoted value.
                if (ddlOperator.SelectedItem.Text == "包含")
                {
                    strValue = "%" + strValue + "%";
                }

                // The first toolbar item is checked, and the button labelled 确定 is enabled once at
                // least one condition exists.
                if (!Toolbar1.Items[0].Enabled)
                {
                    UIUtil.EnableToolbarButton(Toolbar1, "确定", true);
                }
                // Each condition adds the joiner value, field value, operator value and quoted
                // value, ending in a space and a newline, and the result is saved to ViewState so
                // it survives the reload at the top of Page_Load.
                txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Value+ddlOperator.SelectedItem.Value;
                txtFilterClause.Text += "'" + strValue + "' \n";
                ViewState["FilterClause"] = txtFilterClause.Text;
                // After the first condition the joiner moves from index 0 to index 1, so index 0
                // is used only for the first condition, or again after Clear.
                if (ddlLogic.SelectedIndex == 0)
                {
                    ddlLogic.SelectedIndex = 1;
                }
                if ( ddlField.SelectedItem.Text == "开关" )
                {
                    if (strValue != "0" && strValue != "1" )
                    {
                        JSUtil.Alert(this, "筛选值必须为0或1！");
                        return;
                    }
                    if (ddlOperator.SelectedItem.Text == "包含" )
                    {
                        JSUtil.Alert(this, "筛选条件不能为“包含”！");
                        return;
                    }
                    if (!Toolbar1.Items[0].Enabled)
                    {
                        UIUtil.EnableToolbarButton(Toolbar1, "确定", true);
                    }
                    txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text+ddlOperator.SelectedItem.Text;
                    txtFilterClause.Text += strValue + " \n";
                    ViewState["FilterClause"] = txtFilterClause.Text;
                    if (ddlLogic.SelectedIndex == 0)
                    {
                        ddlLogic.SelectedIndex = 1;
                    }
                }
            }
            if (sender.ToString() == "ToolbarButton - btnChoose")
            {
                // Items[2] is treated as the choose button, and its text records which input mode
                // is active.
                ToolbarButton tb = (ToolbarButton)Toolbar1.Items[2];
                if (tb.Text == "选择")
                {
                    tb.Text = "编辑";
                    tb.ImageUrl = "../../images/edit.png";
                    txtFilterValue.Visible = false;
                    ddlFieldMembers.Visible = true;
                    // Switching to the list fills it at once; passing null is fine because the
                    // handler ignores its arguments.
                    ddlField_SelectedIndexChanged(null, null);
                }
                else
                {
                    tb.Text = "选择";
                    tb.ImageUrl = "../../images/choose.png";
                    txtFilterValue.Visible = true;
                    ddlFieldMembers.Visible = false;
                }
            }
            // Clear resets the joiner to index 0 and disables 确定; it empties the clause in both
            // the box and ViewState, or the reload at the top of Page_Load would bring it back.
            if (sender.ToString() == "ToolbarButton - btnClear")
            {   
                ddlLogic.SelectedIndex = 0;
                UIUtil.EnableToolbarButton(Toolbar1, "确定", false);
                txtFilterClause.Text = "";
                ViewState["FilterClause"] = "";
            }
            if (sender.ToString() == "ToolbarButton - btnOK")
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = sqlConnection1;
                // Selecting top 0 rows returns nothing but still makes the server parse the
                // clause, so a malformed condition raises an exception here.
                cmd.CommandText = "select  top 0 * from 仓储库存_业务主表 where " + txtFilterClause.Text;
                sqlConnection1.Open();
                SqlDataReader sqldr;
                try
                {
                    sqldr = cmd.ExecuteReader();
                }
                catch
                {
                    // On a parse error the connection is closed and the dialog stays open so the
                    // clause can be fixed.
                    JSUtil.Alert(this, "筛选字符串格式错误！");
                    sqlConnection1.Close();
                    return ;
                }
                sqldr.Close();
                
                sqlConnection1.Close();

                // Session.Add replaces any existing value for the key, so Event and EventArg
                // always hold this filter afterwards.
                Session.Add("Event", "Filter");
                Session.Add("EventArg", txtFilterClause.Text);
                // window.returnValue passes "SubmitForm" back to whatever opened the dialog before
                // it closes.
                JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
                JSUtil.CloseWindow(this);
            }
        }
        /// <summary>
        /// 指定下拉列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The values are loaded only while the list is visible, so changing the field in text
            // mode does no database work.
            if (!ddlFieldMembers.Visible)
            {
                return;
            }
            // The field name is taken from the item's Text and given the table prefix here; rows
            // are limited to 业务编号 '7102', 有无订单 'R', 反冲类型 'B' and state OP or CL, distinct and
            // sorted.
            string strClause = "Select distinct 仓储库存_业务主表." + ddlField.SelectedItem.Text + "  FROM  仓储库存_业务主表  where  业务编号='7102' and  有无订单='R' and     反冲类型='B'  and   (仓储库存_业务主表.状态='OP' or 仓储库存_业务主表.状态='CL')     order by 仓储库存_业务主表." + ddlField.SelectedItem.Text;
            DBZenberia dbe = new DBZenberia();
            dbe.ExecuteSelectCommand(strClause, "仓储库存_业务主表");
            DataTable dt = dbe.theDataSet.Tables["仓储库存_业务主表"];
            // The list is cleared before it is refilled, so values from the previously chosen
            // field do not pile up.
            ddlFieldMembers.Items.Clear();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ListItem li;
                // Index 2 is 状态, whose items show OP as 未改库存 and CL as 已改库存 while keeping the raw
                // code as the value, so the clause receives 'OP' or 'CL'.
                if (ddlField.SelectedIndex != 2)
                {
                    li = new ListItem(dt.Rows[i][0].ToString(), dt.Rows[i][0].ToString());
                }
                else
                {
                    li = new ListItem(dt.Rows[i][0].ToString().Replace("OP", "未改库存").Replace("CL", "已改库存"), dt.Rows[i][0].ToString());
                }
                ddlFieldMembers.Items.Add(li);
            }
        }
        #region 变量
        /// <summary>
        /// 与数据库连接 
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        #endregion
    }
}
