/*
 * Builds a SQL WHERE clause one condition at a time in a dialog and hands it to the page that
 * opened it. Each Add appends connector, field, operator and quoted value to a text box. The
 * accumulated text survives postbacks through ViewState["FilterClause"], which Page_Load copies
 * back into the box on every request. The value comes either from a free-text box or from a list
 * of distinct values held by the current user's depots, toggled by the third toolbar button. OK
 * test-runs the clause and, if the server accepts it, stores it in Session["EventArg"] with
 * Session["Event"] set to "Filter", then closes with a return value.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.inventory.income
{
    public class depot_choose_filter_frame1 : System.Web.UI.Page
    {
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        /// <summary>
        /// This connection is opened only around the test query in the OK handler and is closed on
        /// both of that handler's paths.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = 
            new System.Data.SqlClient.SqlConnection(
            System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
        protected System.Web.UI.WebControls.TextBox txtFilterClause;
        protected System.Web.UI.WebControls.TextBox txtFilterValue;
        protected System.Web.UI.WebControls.DropDownList ddlOperator;
        protected System.Web.UI.WebControls.DropDownList ddlField;
        protected System.Web.UI.WebControls.DropDownList ddlLogic;
	
        private void Page_Load(object sender, System.EventArgs e)
        {
            // This runs on every request before anything else, so the clause box always shows the
            // stored state rather than posted text. Convert.ToString turns a missing entry into an
            // empty string.
            txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

            if (!Page.IsPostBack)
            {
                // The connector list stays disabled until a condition has been added, and Clear
                // disables it again.
                ddlLogic.Enabled = false;
                string[] strs = new String[6];
                strs[0] = "仓库编号";
                strs[1] = "仓库名称";
                strs[2] = "所属部门";
                strs[3] = "仓库地址";
                strs[4] = "负责人";
                strs[5] = "库位管理";

                // Item text and value are the same column name, and that value is pasted into SQL
                // both by Add and by the member lookup.
                for(int j = 0; j <= strs.GetUpperBound(0); j++)
                {
                    ListItem li1 = new ListItem(strs[j], strs[j]);
                    ddlField.Items.Add(li1);
                }
            }			
        }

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
            this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            if(sender.ToString() == "ToolbarButton - btnCancel")
            {
                JSUtil.CloseWindow(this);
                return;
            }

            if(sender.ToString() == "ToolbarButton - btnAdd")
            {
                ddlLogic.Enabled = true;
                string szValue;
                // Which input holds the value depends on the mode picked with the choose button; a
                // member list with no selection yields an empty value.
                if(txtFilterValue.Visible)
                {
                    szValue = txtFilterValue.Text.Trim();
                }
                else
                {
                    szValue = ddlFieldMembers.SelectedItem == null ? "" : ddlFieldMembers.SelectedItem.Value;
                }
                if(szValue == "")
                {
                    JSUtil.Alert(this,"筛选值不能为空！");
                    return;
                }

                // Quotes are doubled because the value ends up inside a single-quoted SQL literal.
                // For example, O'Neil becomes O''Neil, and with the contains operator the
                // condition ends in '%O''Neil%'.
                szValue = szValue.Replace("'","''");
                if(ddlOperator.SelectedItem.Text == "包含")
                {
                    szValue = "%" + szValue + "%";
                }

                // OK is re-enabled as soon as there is a condition to validate.
                if(!Toolbar1.Items[0].Enabled)
                {
                    UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
                }
                // Each condition is written as connector value, field value, operator value and
                // the quoted value, ending with a newline; dropdown values, not their texts, go
                // into the SQL.
                txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Value + ddlOperator.SelectedItem.Value;
                txtFilterClause.Text += "'" + szValue + "' \n";
                ViewState["FilterClause"] = txtFilterClause.Text;
                // After the first condition the connector moves from index 0 to index 1, so later
                // conditions are joined with that entry unless the user picks another.
                if(ddlLogic.SelectedIndex == 0)
                {
                    ddlLogic.SelectedIndex = 1;
                }

                if(ddlField.SelectedItem.Text == "开关")
                {
                    if(szValue !="0" && szValue != "1")
                    {
                        JSUtil.Alert(this,"筛选值必须为0或1！");
                        return;
                    }
                    if(ddlOperator.SelectedItem.Text == "包含")
                    {
                        JSUtil.Alert(this,"筛选条件不能为“包含”！");
                        return;
                    }
                    if(!Toolbar1.Items[0].Enabled)
                    {
                        UIUtil.EnableToolbarButton(Toolbar1,"确定",true);
                    }
                    txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Text;
                    txtFilterClause.Text += szValue + " \n";
                    ViewState["FilterClause"] = txtFilterClause.Text;
                    if(ddlLogic.SelectedIndex == 0)
                    {
                        ddlLogic.SelectedIndex = 1;
                    }
                }

                return;
            }

            if(sender.ToString() == "ToolbarButton - btnChoose")
            {
                // The third item's label records the mode. Switching to choose mode hides the text
                // box, shows the member list and fills it at once, because the field's change
                // handler loads members only while the list is visible.
                ToolbarButton button3 = (ToolbarButton)Toolbar1.Items[2];
                if(((ToolbarLabel)button3).Text == "选择")
                {
                    ((ToolbarLabel)button3).Text = "编辑";
                    ((ToolbarLabel)button3).ImageUrl = "../../images/edit.png";
                    txtFilterValue.Visible = false;
                    ddlFieldMembers.Visible = true;
                    ddlField_SelectedIndexChanged(null,null);

                }
                else
                {
                    ((ToolbarLabel)button3).Text = "选择";
                    ((ToolbarLabel)button3).ImageUrl = "../../images/choose.png";
                    txtFilterValue.Visible = true;
                    ddlFieldMembers.Visible = false;
                }
                return;
            }

            if(sender.ToString() == "ToolbarButton - btnClear")
            {
                // Clear undoes what Add set up: the connector goes back to index 0 and is
                // disabled, OK is disabled, and the clause is emptied both in the box and in
                // ViewState, so Page_Load won't bring it back.
                ddlLogic.SelectedIndex = 0;
                UIUtil.EnableToolbarButton(Toolbar1,"确定",false);
                ddlLogic.Enabled = false;
                txtFilterClause.Text = "";
                ViewState["FilterClause"] = "";
                return;
            }

            if(sender.ToString() == "ToolbarButton - btnOK")
            {
                SqlCommand sqlFilter = new SqlCommand();
                sqlFilter.Connection = sqlConnection1;
                // TOP 0 returns no rows but still makes the server parse the clause and resolve
                // its column names. A malformed condition therefore fails here rather than in the
                // page that later runs it.
                sqlFilter.CommandText = "select  top 0 * from 仓储库存_仓库编号 where " + txtFilterClause.Text;
                sqlConnection1.Open();
                SqlDataReader dataReader;
                try
                {
                    // Any failure, whatever its cause, is reported as a format error, and the
                    // dialog stays open for correction.
                    dataReader = sqlFilter.ExecuteReader();
                }
                catch
                {
                    JSUtil.Alert(this,"筛选字符串格式错误！");
                    sqlConnection1.Close();
                    return;
                }
                dataReader.Close();
                sqlConnection1.Close();
			
                // depot_choose_main reads these two entries: it wraps EventArg in parentheses,
                // ANDs it with the owner restriction and then clears Event.
                Session.Add("Event","Filter");
                Session.Add("EventArg",txtFilterClause.Text);
                // The return value is set before closing, so the opening window receives
                // "SubmitForm".
                JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
                JSUtil.CloseWindow(this);
            }
        }

        private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The lookup runs only in choose mode; in text mode a field change does nothing.
            if(!ddlFieldMembers.Visible)
            {
                return;
            }
            // Lists the distinct values of the selected column among depots whose owner is the
            // employee linked to the session's user account, sorted by that column. The account
            // name has its quotes doubled because it sits in a SQL literal.
            string szSql = "Select distinct " + ddlField.SelectedItem.Value
                + "  FROM 仓储库存_仓库编号  where 负责人 in (select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='" + Session["uid"].ToString().Replace("'","''") + "') order by " + ddlField.SelectedItem.Value;
            DBZenberia theDBZenberia = new DBZenberia();
            theDBZenberia.ExecuteSelectCommand(szSql,"仓储库存_仓库编号");
            DataTable dt = theDBZenberia.theDataSet.Tables["仓储库存_仓库编号"];

            // An empty result leaves the list empty, and a later Add then reports the value as
            // missing.
            ddlFieldMembers.Items.Clear();
            for(int i=0; i<dt.Rows.Count; i++)
            {
                String szValue = dt.Rows[i][0].ToString();
                // For bit columns the item shows True or False but carries 1 or 0 as its value.
                // The type of the first row's cell decides this for every row.
                if(dt.Rows[0][0].GetType() == Type.GetType("System.Boolean"))
                {
                    if(szValue.ToLower()=="true")
                    {
                        szValue = "1";
                    }
                    else
                    {
                        szValue = "0";
                    }
                }
                ListItem li1 = new ListItem(dt.Rows[i][0].ToString(),szValue);
                ddlFieldMembers.Items.Add(li1);
            }
        }
    }
}
