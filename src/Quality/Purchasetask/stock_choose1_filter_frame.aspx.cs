/*
 * Builds a filter clause for 仓储库存_调整子表 one condition at a time, checks it by running it as a
 * query, and hands it to the main frame. ViewState["FilterClause"] keeps the growing clause across
 * postbacks, and ViewState["strWhere"], copied once from the session, limits the distinct-value
 * lookup. The btnChoose toggle switches value entry between a free text box and a dropdown filled
 * by ddlField_SelectedIndexChanged. On btnOK the clause goes to Session["Event"] and
 * Session["EventArg"] for stock_choose1_main's Page_Load to apply, and the window closes.
 */
using System;

using System.Configuration;

using System.Data.SqlClient;

namespace brametra.Quality.Purchasetask
{
    /// <summary>
    /// stock_choose1_filter_frame 的摘要说明。
    /// </summary>
    public class stock_choose1_filter_frame : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.DropDownList ddlOperator;
        protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
        protected System.Web.UI.WebControls.DropDownList ddlLogic;
        protected System.Web.UI.WebControls.TextBox txtFilterValue;
        protected System.Web.UI.WebControls.TextBox txtFilterClause;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected System.Web.UI.WebControls.DropDownList ddlField;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Restored on every request so each Add appends to the text from earlier postbacks;
            // Convert.ToString turns a missing entry on first load into an empty string.
            txtFilterClause.Text = Convert.ToString(ViewState["FilterClause"]);
            // A request without a non-empty Session["uid"] is sent to the login page, and
            // Response.End stops the rest of the request.
            if(Session["uid"]==null || Session["uid"].ToString()=="")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

            if(!Page.IsPostBack)
            {
                // Captured once on first load, so later field changes reuse the same restriction;
                // it is stored as "" when absent because ddlField_SelectedIndexChanged calls
                // ToString on it.
                if(Session["strWhere"]!=null)
                    ViewState["strWhere"] = Session["strWhere"];
                else
                    ViewState["strWhere"] = "";

                // The connector stays disabled until btnAdd enables it after the first condition.
                ddlLogic.Enabled=false;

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

        SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

 
        /// <summary>
        /// Dispatches on sender.ToString(), which is compared against "ToolbarButton - " plus the
        /// button id; each matched branch returns.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            string eArg="";

            if (sender.ToString()=="ToolbarButton - btnCancel")
            {
                JSUtil.CloseWindow(this);
                return;
            }

            if(sender.ToString()=="ToolbarButton - btnAdd")
            {
                ddlLogic.Enabled=true;
				
                // The value comes from whichever input btnChoose left visible; an empty dropdown
                // leaves eArg as "" and the next check rejects it.
                if(txtFilterValue.Visible)
                    eArg = txtFilterValue.Text.Trim();
                else if(ddlFieldMembers.SelectedItem!=null)
                    eArg = ddlFieldMembers.SelectedItem.Value;


                if(eArg=="")
                {
                    JSUtil.Alert(this,"筛选值不能为空！");
                    return;
                }
                int intArg;
                // For the field whose text is 行号 the value must parse as an int: "12" passes,
                // "12a" alerts and stops.
                if(ddlField.SelectedItem.Text=="行号" && !int.TryParse(eArg, out intArg))
                {
                    JSUtil.Alert(this,"筛选值必须为数值！");
                    return;
                }

                // Quotes are doubled so they stay inside the quoted literal: O'Neil becomes
                // O''Neil.
                eArg = eArg.Replace("'","''");
                if(ddlOperator.SelectedItem.Text=="包含")
                {
                    // For operator text 包含 the value is wrapped in wildcards: abc becomes %abc%.
                    eArg = "%" + eArg +"%";
                }

                if(!Toolbar1.Items[0].Enabled)
                    Toolbar1.Items[0].Enabled = true;

                // Each condition is the logic value, field value and operator value, followed by
                // the literal.
                txtFilterClause.Text += ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Value + ddlOperator.SelectedItem.Value;

                // These three fields get a quoted literal, e.g. 'A1' plus a newline; 行号 gets the
                // bare number padded with spaces.
                if(ddlField.SelectedItem.Text=="单据编号" || ddlField.SelectedItem.Text=="委外单号" ||ddlField.SelectedItem.Text=="物料编号")
                    txtFilterClause.Text += "'" + eArg + "' \n" ;
                else if(ddlField.SelectedItem.Text=="行号")
                    txtFilterClause.Text += "  "+ eArg + "   \n" ;
                // Saved so that Page_Load restores it on the next postback.
                ViewState["FilterClause"] = txtFilterClause.Text;

                // After the first condition the connector moves off index 0, so later conditions
                // get a connector by default.
                if(ddlLogic.SelectedIndex==0)
                    ddlLogic.SelectedIndex=1;


                return;
            }

            if (sender.ToString()=="ToolbarButton - btnChoose")
            {
                Microsoft.Web.UI.WebControls.ToolbarButton tb= UIUtil.GetToolbarButtonByID(Toolbar1,"btnChoose");
                if(tb.Text=="选择")
                {
                    tb.Text="编辑";
                    tb.ImageUrl="../../images/edit.png";
                    txtFilterValue.Visible=false;
                    ddlFieldMembers.Visible=true;

                    // Called directly to fill the dropdown for the current field; this must follow
                    // setting it visible, since that method returns early while the dropdown is
                    // hidden.
                    ddlField_SelectedIndexChanged(null,null);
                }
                else
                {
                    tb.Text="选择";
                    tb.ImageUrl="../../images/choose.png";
                    txtFilterValue.Visible=true;
                    ddlFieldMembers.Visible=false;

                }
                return;
			


            }

            // Returns the clause, its ViewState copy, the first toolbar item and the connector to
            // their first-load state.
            if (sender.ToString()=="ToolbarButton - btnClear")
            {
                txtFilterClause.Text="";
                ViewState["FilterClause"] = "";
                Toolbar1.Items[0].Enabled = false ;
                ddlLogic.SelectedIndex=0;
                return;
            }

            if (sender.ToString()=="ToolbarButton - btnOK")
            {
                if(txtFilterClause.Text.Trim()=="")
                {
                    JSUtil.Alert(this,"筛选字符串不能为空！");
                    return;
                }
                SqlCommand dcmd = new SqlCommand();
                dcmd.Connection = sqlConnection1;
                // The clause is checked by running it as the WHERE of a query; any SQL error lands
                // in the catch, which alerts with the message and closes the connection.
                dcmd.CommandText = "select * from 仓储库存_调整子表 where " + txtFilterClause.Text;
                sqlConnection1.Open();
                SqlDataReader dreader;
                try
                {
                    dreader = dcmd.ExecuteReader();
                }
                catch(Exception e1)
                {
                    JSUtil.Alert(this,"筛选字符串格式错误！" + e1.Message);
                    sqlConnection1.Close();
                    return;
                }
                // No rows are read; only the success of ExecuteReader matters.
                dreader.Close();
                sqlConnection1.Close();


                // stock_choose1_main reads Event "Filter" and appends EventArg to its own query in
                // ShowFilterResult.
                Session.Add("Event","Filter");
                Session.Add("EventArg",txtFilterClause.Text);
				
                JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow(this);
                return;
            }

        }

        /// <summary>
        /// Lists the distinct values of the column named by ddlField's selected Text (not its
        /// Value), ordered and narrowed by strWhere.
        /// </summary>
        private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if(!ddlFieldMembers.Visible)
                return;


            SqlCommand tcmd = new SqlCommand();
            tcmd.Connection = sqlConnection1;
            tcmd.CommandText = "SELECT distinct 仓储库存_调整子表." + ddlField.SelectedItem.Text + "" ;
            tcmd.CommandText += " from 仓储库存_调整子表 " ;

            if(ViewState["strWhere"].ToString()!="")
                tcmd.CommandText += " where " + ViewState["strWhere"].ToString() ;

            tcmd.CommandText += " order by 仓储库存_调整子表." + ddlField.SelectedItem.Text ;

            sqlConnection1.Open();
            SqlDataReader dreader= tcmd.ExecuteReader();
            // Cleared before refilling so values of the previous field do not remain.
            ddlFieldMembers.Items.Clear();
			
            while(dreader.Read())
            {
                // The first column's text serves as both item text and value.
                ddlFieldMembers.Items.Add(dreader[0].ToString());
            }
            dreader.Close();
            sqlConnection1.Close();
        }
    }
}
