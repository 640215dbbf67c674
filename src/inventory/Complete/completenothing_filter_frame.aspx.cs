/*
 * Builds a where clause over 仓储库存_业务主表 one condition at a time in a dialog. The text is kept in
 * ViewState["FilterClause"] and shown in txtFilterClause. Values are typed in a textbox or picked
 * from a list of distinct existing values for the chosen field. On OK, the clause is tried with a
 * query that returns no rows; if it runs, it is handed over as Session["Event"] = "Filter" with
 * the clause in EventArg, and the dialog closes with returnValue "SubmitForm".
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Complete
{
	/// <summary>
	/// Summary description for completehave_filter_frame.
	/// </summary>
	public class completenothing_filter_frame : System.Web.UI.Page
	{

        protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
        protected System.Web.UI.WebControls.TextBox txtFilterClause;
        protected System.Web.UI.WebControls.TextBox txtFilterValue;
        protected System.Web.UI.WebControls.DropDownList ddlOperator;
        protected System.Web.UI.WebControls.DropDownList ddlField;
        protected System.Web.UI.WebControls.DropDownList ddlLogic;

		private void Page_Load(object sender, System.EventArgs e)
		{
            // Restores the clause on every load because txtFilterClause is rewritten from
            // ViewState; Convert.ToString turns a missing entry into an empty string.
            txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
            // Response.End stops the request after the redirect, so an anonymous user never
            // reaches the code below.
            if(Session["uid"]==null || Session["uid"].ToString()=="")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

            if (!Page.IsPostBack)
            {

                // The connector list stays disabled until the first condition is added, because
                // the first condition has no connector. Entry 0 is used before the first condition
                // and entry 1 after it.
                ddlLogic.Enabled = false;
                string[] ff = new string[] { "单据编号", "单据日期", "状态" };

                System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem(ff[0], ff[0]);
                ddlField.Items.Add(li);

                li = new System.Web.UI.WebControls.ListItem(ff[1], ff[1]);
                ddlField.Items.Add(li);

                // 状态 is listed by its plain name but carries the table-qualified column as its
                // value, which is the text added to the clause.
                li = new System.Web.UI.WebControls.ListItem(ff[2], "仓储库存_业务主表." + ff[2]);
                ddlField.Items.Add(li);

            }
		}
        #region toolbar事件
        private void Toolbar1_ButtonClick(object sender, EventArgs e)
        {
            // Buttons are told apart by the text sender.ToString() produces, "ToolbarButton - "
            // followed by the button id.
            if (sender.ToString() == "ToolbarButton - btnCancel")
            {
                JSUtil.CloseWindow(this);
            }
            if (sender.ToString() == "ToolbarButton - btnAdd")
            {
                ddlLogic.Enabled = true;
                string strFilterValue;
                // Reads the value from the textbox or from the selected list item, depending on
                // which one is visible. An empty value alerts and adds nothing.
                if (txtFilterValue.Visible) strFilterValue = txtFilterValue.Text.Trim();
                else strFilterValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
                if (strFilterValue == "")
                {
                    JSUtil.Alert(this,"筛选值不能为空！");
                    return;
                }
                // Single quotes are doubled, and 包含 wraps the value in % wildcards; for example,
                // ab'c becomes '%ab''c%' in the clause.
                strFilterValue = strFilterValue.Replace("'", "''");
                if (ddlOperator.SelectedItem.Text == "包含") strFilterValue = "%" + strFilterValue + "%";
                if (!Toolbar1.Items[0].Enabled) UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
                // Each condition is appended as connector value + field value + operator value +
                // quoted value, followed by a newline. The clause is saved back to ViewState, and
                // the connector moves to entry 1 for the next condition.
                txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Value + ddlOperator.SelectedItem.Value;
                txtFilterClause.Text += "'" + strFilterValue + "' \n";
                ViewState["FilterClause"] = txtFilterClause.Text;
                if (ddlLogic.SelectedIndex == 0) ddlLogic.SelectedIndex = 1;
                if (ddlField.SelectedItem.Text == "开关")
                {
                    if (strFilterValue != "0" && strFilterValue != "1")
                    {
                        JSUtil.Alert(this,"筛选值必须为0或1！");
                        return;
                    }
                    if (ddlOperator.SelectedItem.Text == "包含")
                    {
                        JSUtil.Alert(this,"筛选条件不能为“包含”！");
                        return;
                    }
                    if (!Toolbar1.Items[0].Enabled) UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
                    txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Text;
                    txtFilterClause.Text += strFilterValue + " \n";
                    ViewState["FilterClause"] = txtFilterClause.Text;
                    if (ddlLogic.SelectedIndex == 0) ddlLogic.SelectedIndex = 1;
                }
            }

            if (sender.ToString() == "ToolbarButton - btnChoose")
            {
                // Switches between typing and picking. Switching to the list refills it for the
                // current field.
                ToolbarButton btn0 = (ToolbarButton)Toolbar1.Items[2];
                if (btn0.Text == "选择")
                {
                    btn0.Text = "编辑";
                    btn0.ImageUrl = "../../images/edit.png";
                    txtFilterValue.Visible = false;
                    ddlFieldMembers.Visible = true;
                    ddlField_SelectedIndexChanged(null, null);
                }
                else
                {
                    btn0.Text = "选择";
                    btn0.ImageUrl = "../../images/choose.png";
                    txtFilterValue.Visible = true;
                    ddlFieldMembers.Visible = false;
                }
            }
            // Clearing resets the connector to entry 0, disables OK, and empties both the textbox
            // and ViewState.
            if (sender.ToString() == "ToolbarButton - btnClear")
            {
                ddlLogic.SelectedIndex = 0;
                UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
                txtFilterClause.Text = "";
                ViewState["FilterClause"] = "";
            }
            if (sender.ToString() == "ToolbarButton - btnOK")
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = sqlConnection1;
                // "top 0" makes the query check only whether the clause runs, without reading
                // rows. Any exception is reported as a format error, and the clause is not handed
                // over.
                cmd.CommandText = "select  top 0 * from 仓储库存_业务主表 where " + txtFilterClause.Text;
                sqlConnection1.Open();
                SqlDataReader dr;
                try
                {
                    dr = cmd.ExecuteReader();
                }
                catch
                {
                    JSUtil.Alert(this,"筛选字符串格式错误！");
                    sqlConnection1.Close();
                    return;
                }
                dr.Close();
                sqlConnection1.Close();
                // Session.Add replaces an existing value under the same key.
                Session.Add("Event", "Filter");
                Session.Add("EventArg", txtFilterClause.Text);
                JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
                JSUtil.CloseWindow(this);
            }
        }
        #endregion




        #region dropdownlist事件

        private void ddlField_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list is refilled only while it is visible, so changing the field in typing mode
            // runs no query.
            if (!ddlFieldMembers.Visible) return;
            // Lists the distinct values of the chosen column among documents with 业务编号 7101, 反冲类型
            // other than B, 有无订单 S and status OP or CL, sorted by that column. The column name
            // comes from the selected item's text.
            string sql = "Select distinct 仓储库存_业务主表." + ddlField.SelectedItem.Text + "  FROM  仓储库存_业务主表  where  业务编号='7101' and   反冲类型<>'B' and  有无订单='S' and     (仓储库存_业务主表.状态='OP' or 仓储库存_业务主表.状态='CL')     order by 仓储库存_业务主表." + ddlField.SelectedItem.Text;
            DBZenberia mydb = new DBZenberia();
            mydb.ExecuteSelectCommand(sql, "仓储库存_业务主表");
            DataTable dt = mydb.theDataSet.Tables["仓储库存_业务主表"];
            ddlFieldMembers.Items.Clear();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                System.Web.UI.WebControls.ListItem li;
                // For the status field (index 2), OP and CL are shown as 未改库存 and 已改库存, while the
                // item values keep the codes used in the clause.
                if (ddlField.SelectedIndex != 2)
                    li = new System.Web.UI.WebControls.ListItem(dt.Rows[i][0].ToString(), dt.Rows[i][0].ToString());
                else
                    li = new System.Web.UI.WebControls.ListItem(dt.Rows[i][0].ToString().Replace("OP", "未改库存").Replace("CL", "已改库存"), dt.Rows[i][0].ToString());
                ddlFieldMembers.Items.Add(li);
            }
        }
        #endregion



        #region Web Form Designer generated code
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
