/*
 * Builds a filter text for a table handed over in Session["tblShowBom"] and returns it through the
 * session. Page_Load moves that table into ViewState, removes it from the session and fills
 * ddlField from its column captions. The toolbar then appends conditions, switches between typed
 * and picked values, or clears the text. On OK, it writes Event "Filter" and EventArg with the
 * collected text and closes the window. The text lives in ViewState["FilterClause"] and is put
 * back into the textbox on every load.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Configuration;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Price //销售订单的模块
{
    /// <summary>
    /// edit_filter_frame 的摘要说明。
    /// </summary>
    public class edit_filter_frame : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox TextBox2;
        protected System.Web.UI.WebControls.DropDownList ddlLogic;
        protected System.Web.UI.WebControls.DropDownList ddlField;
        protected System.Web.UI.WebControls.DropDownList ddlOperator;
        protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
        protected System.Web.UI.WebControls.TextBox txtFilterValue;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected System.Web.UI.WebControls.TextBox txtFilterClause;
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]); //数据链接

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Convert.ToString turns a missing entry into "", so the first request shows an empty
            // clause.
            txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
            if (Session["uid"] == null || Session["uid"].ToString() == "")//如果用户没有登陆
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
            // Only the first request after the caller stores the table finds it, because it is
            // removed below. Postbacks return here and rely on ViewState and the dropdown's own
            // saved items.
            if (Session["tblShowBom"] == null)
            {
                return;
            }
            DataTable dt = new DataTable();
            // Items[0] is taken as the OK button. It shows yes_.png until btnAdd enables it and
            // swaps in yes.png.
            ToolbarButton btnOK = (ToolbarButton)Toolbar1.Items[0];
            btnOK.ImageUrl = "../../images/yes_.png";
            dt = (DataTable)Session["tblShowBom"];
            this.ViewState.Add("tblShowBom", dt);
            Session.Remove("tblShowBom");
            for (int i = 0; i < dt.Columns.Count; ++i)
            {
                ddlField.Items.Add(dt.Columns[i].Caption);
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
            this.ID = "edit_filter_frame";
            this.Load += new System.EventHandler(this.Page_Load);
            this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);

        }
        #endregion

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            string strFilterValue = null;
            if (sender.ToString() == "ToolbarButton - btnCancel")
            {
                JSUtil.CloseWindow(this);
                return;
            }
            if (sender.ToString() == "ToolbarButton - btnAdd")
            {
                //从对应的控件上面得到筛选值
                if (txtFilterValue.Visible == true)
                {
                    // The trimmed typed value is used while the textbox is shown; otherwise the
                    // selected member of ddlFieldMembers is used. With neither, the value stays
                    // null and the empty check below rejects it.
                    strFilterValue = txtFilterValue.Text.Trim();
                }
                else if (ddlFieldMembers.SelectedIndex != -1)
                {
                    strFilterValue = ddlFieldMembers.SelectedItem.Value;
                }
                //字符窜不能为空，必须有实际的内容
                if (strFilterValue == null || strFilterValue == "")
                {
                    JSUtil.Alert(this, "筛选值为空！");
                    return;
                }

                //在单引号的前面添加个单引号(用于访问数据库，否则是一个语法错误)
                strFilterValue = strFilterValue.Replace("'", "''");
                //如果执行包含搜索，添加搜索字符
                if (ddlOperator.SelectedItem.Text == "包含")
                {
                    // Quotes are doubled first and wildcards added after: O'Neil becomes O''Neil,
                    // and with the 包含 operator it becomes %O''Neil%.
                    strFilterValue ='%'+ strFilterValue+"%";
                }

                // The first accepted condition enables OK; btnClear disables it again.
                if (Toolbar1.Items[0].Enabled == false)
                {
                    Toolbar1.Items[0].Enabled = true;
                    ToolbarButton btnOK = (ToolbarButton)Toolbar1.Items[0];
                    btnOK.ImageUrl = "../../images/yes.png";
                }
                // Logic value, field caption and operator value are joined with no added spaces,
                // followed by the quoted value and a newline, so any spacing must come from the
                // dropdown values themselves.
                txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Text + ddlOperator.SelectedItem.Value;
                txtFilterClause.Text += "'" + strFilterValue + "' \n";
                ViewState["FilterClause"] = txtFilterClause.Text;
                // After the first condition, the logic list moves from index 0 to index 1, so
                // later lines start with that connective; btnClear sets it back to 0.
                if (ddlLogic.SelectedIndex == 0)
                {
                    ddlLogic.SelectedIndex = 1;
                }
                return;
            }
            if (sender.ToString() == "ToolbarButton - btnChoose")
            {
                // Items[2] is taken as the choose button. Its text, 选择 or 编辑, records which value
                // control is currently shown.
                ToolbarButton btnChoose = (ToolbarButton)Toolbar1.Items[2];
                if (btnChoose.Text == "选择")
                {
                    btnChoose.Text = "编辑";
                    btnChoose.ImageUrl = "../../images/edit.png";
                    txtFilterValue.Visible = false;
                    ddlFieldMembers.Visible = true;
                    // Calls the field handler directly, so the member list is filled for the
                    // current field as soon as pick mode starts.
                    ddlField_SelectedIndexChanged(null, null);
                }
                else
                {
                    btnChoose.Text = "选择";
                    btnChoose.ImageUrl = "../../images/choose.png";
                    txtFilterValue.Visible = true;
                    ddlFieldMembers.Visible = false;
                }
                return;
            }
            if (sender.ToString() == "ToolbarButton - btnClear")
            {
                txtFilterClause.Text = "";
                ViewState["FilterClause"] = "";
                Toolbar1.Items[0].Enabled = false;
                ddlLogic.SelectedIndex = 0;
                return;
            }
            if (sender.ToString() == "ToolbarButton - btnOK")
            {
                // The whole clause text, newlines included, becomes EventArg. The return value is
                // set before the window closes.
                Session.Add("Event", "Filter");
                Session.Add("EventArg", txtFilterClause.Text);
                JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
                JSUtil.CloseWindow(this);
                return;
            }
        }
        /// <summary>
        /// Fills ddlFieldMembers with the distinct cell texts of the column whose caption equals
        /// the selected field, in row order. FindByText skips repeats, so a column holding
        /// "A","B","A" yields A, B. Nothing happens in typed mode or before a table was saved.
        /// </summary>
        private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //选择为下拉框时执行
            if (ddlFieldMembers.Visible == false)
            {
                return;
            }
            if (this.ViewState["tblShowBom"] == null)
            {
                return;
            }
            DataTable dt = (DataTable)this.ViewState["tblShowBom"];
            ListItem li = new ListItem();
            //寻找对应的列
            for (int j = 0; j < dt.Columns.Count; ++j)
            {
                //如果找到列名相同的项
                if (ddlField.SelectedItem.Text == dt.Columns[j].Caption)
                {
                    ddlFieldMembers.Items.Clear();
                    //添加下拉表格的项时判断是否已经存在当前项
                    for (int i = 0; i < dt.Rows.Count; ++i)
                    {
                        // li only carries the text for the duplicate check; the item added is a
                        // new one built from the same string.
                        li.Text = dt.Rows[i][j].ToString();
                        if (ddlFieldMembers.Items.FindByText(li.Text) == null)
                        {
                            ddlFieldMembers.Items.Add(dt.Rows[i][j].ToString());
                        }
                    }
                }
            }
        }
    }
}
