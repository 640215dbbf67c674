/*
 * Runs the pr_payable stored procedure over a range of shipment or return documents chosen on this
 * page. Page_Load first sends users without a Session uid to the login page. It then runs a
 * two-step dialog cycle: a posted HiddenCommon label opens a calendar or document chooser and
 * records that label in ViewState["KindCommon"], and a later postback copies Session["Date"] or
 * Session["thingNumber"] into the matching text box. The toolbar OK button validates the range,
 * fills the procedure's parameters and reports @ReturnValue in an alert. Exit closes the window
 * and Help opens help. PreRender writes HiddenCommon back into the form on every request.
 */
#region

using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;

#endregion

namespace brametra.SalesOrder.Carry
{
    /// <summary>
    /// Apart from ViewState["KindCommon"], the page keeps no state between requests; dialog results
    /// and the chooser's mode travel through Session.
    /// </summary>
    public class payable : Page
    {
        #region 定义控件和变量

        protected RadioButtonList RadioButtonList1;
        protected Label Label1;
        protected Label Label2;
        protected Label Label3;
        protected Label Label4;
        protected Label Label5;
        protected TextBox txtStartNumber;
        protected TextBox txtEndNumber;
        protected TextBox txtStartDate;
        protected TextBox txtEndDate;
        protected Toolbar Toolbar1;
        /// <summary>
        /// Built from the BrametraSqlConnectionString app setting for each page instance. It is
        /// opened only inside the OK handler, which closes it before each return that follows the
        /// Open.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        #endregion

        #region 初始化页面

        private void Page_Load(object sender, EventArgs e)
        {
            #region 判断是否登录

            // Without a non-empty Session["uid"] the request goes to the login page, and
            // Response.End stops processing, so nothing below runs for such users.
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }

            #endregion

            #region 初始化页面

            // Set up only on the first request; attributes added to a WebControl are kept in its
            // view state, so postbacks keep the double-click behaviour.
            if (!Page.IsPostBack)
            {
                // Each box passes its own label to the client function, and the same four labels
                // come back in the posted HiddenCommon field, where the switch below matches them.
                txtStartNumber.Attributes.Add("OnDblClick", "return DataGridPro_OnDblClick('起始单号')");
                txtStartNumber.Attributes.Add("title", "双击选择");
                txtEndNumber.Attributes.Add("OnDblClick", "return DataGridPro_OnDblClick('结束单号')");
                txtEndNumber.Attributes.Add("title", "双击选择");
                txtStartDate.Attributes.Add("OnDblClick", "return DataGridPro_OnDblClick('起始日期')");
                txtStartDate.Attributes.Add("title", "双击选择");
                txtEndDate.Attributes.Add("OnDblClick", "return DataGridPro_OnDblClick('结束日期')");
                txtEndDate.Attributes.Add("title", "双击选择");
                // Session["payable"] is set here and again before the document chooser opens, and
                // cleared by the Exit button; the statistics page clears it before opening the
                // same chooser.
                Session.Add("payable", "payable");
            }

            #endregion

            #region 处理双击事件返回值

            // A dialog result is applied only when a label was recorded on an earlier postback and
            // the Session key for that label holds a value. Labels ending in 日期 read
            // Session["Date"] and all others read Session["thingNumber"], so "结束日期" reads Date and
            // "起始单号" reads thingNumber. If that value is still null, control falls to the else
            // branch instead.
            if ((ViewState["KindCommon"] != null) && (Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null))
            {
                // ViewState["KindCommon"] is only set when a dialog is opened, so a thingNumber or
                // Date left in Session by another page is not used until a dialog is opened here.
                switch (ViewState["KindCommon"].ToString())
                {
                    case "起始单号":
                        // Both the label and the Session value are cleared after copying, so the
                        // same result is not applied again on the next postback.
                        txtStartNumber.Text = Session["thingNumber"].ToString();
                        ViewState["KindCommon"] = null;
                        Session["thingNumber"] = null;
                        break;
                    case "结束单号":
                        txtEndNumber.Text = Session["thingNumber"].ToString();
                        ViewState["KindCommon"] = null;
                        Session["thingNumber"] = null;
                        break;
                    case "起始日期":
                        txtStartDate.Text = Session["Date"].ToString();
                        ViewState["KindCommon"] = null;
                        Session["Date"] = null;
                        break;
                    case "结束日期":
                        txtEndDate.Text = Session["Date"].ToString();
                        ViewState["KindCommon"] = null;
                        Session["Date"] = null;
                        break;
                }
            }
            else
            {
                // A non-empty HiddenCommon names the box that was double-clicked; text that
                // matches no case opens nothing.
                if ((Request["HiddenCommon"] != null) && Request["HiddenCommon"] != "")
                {
                    switch (Request["HiddenCommon"].ToString())
                    {
                        case "起始日期":
                            // Opens the calendar for this page and remembers which box it serves,
                            // so the postback after it closes routes Session["Date"] to
                            // txtStartDate.
                            JSUtil.OpenDialog(this,
                                               "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",
                                               300,
                                               250,
                                               "payable");
                            ViewState["KindCommon"] = "起始日期";
                            break;
                        case "结束日期":
                            JSUtil.OpenDialog(this,
                                               "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",
                                               300,
                                               250,
                                               "payable");
                            ViewState["KindCommon"] = "结束日期";
                            break;
                        case "起始单号":
                            // The chooser's mode follows the radio list: item 0 selected gives
                            // "txtSale", and anything else, including no selection, gives
                            // "txtBack".
                            if (RadioButtonList1.Items[0].Selected)
                            {
                                Session["ButtonList"] = "txtSale";
                            }
                            else
                            {
                                Session["ButtonList"] = "txtBack";
                            }
                            // Stores the text "null" under statistics, not a null reference, and
                            // sets the payable mark before the document chooser opens.
                            Session.Add("statistics", "null");
                            Session.Add("payable", "payable");
                            JSUtil.OpenDialog(this, "inventory_choose.aspx", 380, 520, "payable");
                            ViewState["KindCommon"] = "起始单号";

                            break;
                        // Same steps as the start number case, but the result is routed to
                        // txtEndNumber.
                        case "结束单号":
                            if (RadioButtonList1.Items[0].Selected)
                            {
                                Session["ButtonList"] = "txtSale";
                            }
                            else
                            {
                                Session["ButtonList"] = "txtBack";
                            }
                            Session.Add("statistics", "null");
                            Session.Add("payable", "payable");
                            JSUtil.OpenDialog(this, "inventory_choose.aspx", 380, 520, "payable");
                            ViewState["KindCommon"] = "结束单号";
                            break;
                    }


                }
            }

            // PreRender writes the posted HiddenCommon value back into the form, and this script
            // blanks it in the browser, so a later toolbar postback does not reopen the same
            // dialog.
            JSUtil.ExecuteBlock(this, "payable.HiddenCommon.value=\"\"");

            #endregion
        }

        #endregion

        #region Web 窗体设计器生成的代码

        /// <summary>
        /// InitializeComponent attaches the toolbar, Load and PreRender handlers before
        /// base.OnInit, so they are in place before Load is raised.
        /// </summary>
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
            this.Load += new System.EventHandler(this.Page_Load);
            this.PreRender += new System.EventHandler(this.payable_PreRender);

        }

        #endregion

        /// <summary>
        /// Handles the OK, Exit and Help buttons, which are told apart only by the text
        /// sender.ToString() returns; renaming a button ID stops its branch from running.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, EventArgs e)
        {
            #region	btnOK保存

            if (sender.ToString() == "ToolbarButton - btnOk")
            {
                // One of the first two radio items must be selected; the empty if body simply lets
                // validation continue.
                if ((RadioButtonList1.Items[0].Selected == true) | (RadioButtonList1.Items[1].Selected == true))
                {
                }
                else
                {
                    JSUtil.Alert(this,"单据种类不允许为空，请填写:出货或退货");
                    return;
                }

                #region 结束单据编号为空

                // The end number and end date are required, while the start number and start date
                // may be left empty.
                if (txtEndNumber.Text.Trim() == "")
                {
                    JSUtil.Alert(this, "结束单据编号不允许为空，请填写！");
                    return;
                }

                #endregion

                #region 结束单据日期为空

                if (txtEndDate.Text.Trim() == "")
                {
                    JSUtil.Alert(this, "结束单据日期不允许为空，请填写！");
                    return;
                }

                #endregion

                #region 验证单据日期与结束单据类型是否一致

                try
                {
                    // This only checks that the text parses under the server's current culture;
                    // the text itself, not the parsed value, is what goes into the parameter
                    // below.
                    DateTime.Parse(txtEndDate.Text);
                }
                catch
                {
                    JSUtil.Alert(this, "结束单据日期类型出错，请重新输入！");
                    return;
                }

                #endregion

                #region 验证起始单据日期与起始单据类型是否一致

                // An empty start date skips this check and is replaced by a fixed earliest date
                // when the parameters are filled.
                if (txtStartDate.Text.Trim() != "")
                {
                    try
                    {
                        DateTime.Parse(txtStartDate.Text);
                    }
                    catch
                    {
                        JSUtil.Alert(this, "起始单据日期类型出错，请重新输入！");
                        return;
                    }
                }

                #endregion

                SqlCommand sqlCommandPr = new SqlCommand();
                sqlCommandPr.Connection = sqlConnection1;
                sqlCommandPr.CommandText = "pr_payable";
                sqlCommandPr.CommandType = CommandType.StoredProcedure;
                // The NVarChar(9) sizes match the truncation below, which cuts both document
                // numbers to 9 characters.
                sqlCommandPr.Parameters.Add("@v_txformat", SqlDbType.NVarChar, 1);
                sqlCommandPr.Parameters.Add("@v_startdate", SqlDbType.DateTime);
                sqlCommandPr.Parameters.Add("@v_enddate", SqlDbType.DateTime);
                sqlCommandPr.Parameters.Add("@v_startdocno", SqlDbType.NVarChar, 9);
                sqlCommandPr.Parameters.Add("@v_enddocno", SqlDbType.NVarChar, 9);
                sqlCommandPr.Parameters.Add("@v_createuser", SqlDbType.NVarChar, 10);
                sqlCommandPr.Parameters.Add("@v_createdate", SqlDbType.DateTime, 8);
                sqlCommandPr.Parameters.Add("@ReturnValue", SqlDbType.Int);
                sqlCommandPr.Parameters.Add("@v_ortype", SqlDbType.NVarChar, 1);
                sqlCommandPr.Parameters.Add("@v_mtkmod", SqlDbType.NVarChar, 1);
                // @v_ortype and @v_mtkmod are fixed for this page; the statistics page sends
                // neither.
                sqlCommandPr.Parameters["@v_ortype"].Value = "1";
                sqlCommandPr.Parameters["@v_mtkmod"].Value = "O";
                sqlCommandPr.Parameters["@ReturnValue"].Direction = ParameterDirection.Output;
                // Item 0 sends "1" and any other state sends "2"; validation above ensures one of
                // the first two items is selected.
                if (RadioButtonList1.Items[0].Selected == true)
                {
                    sqlCommandPr.Parameters["@v_txformat"].Value = "1";
                }
                else
                {
                    sqlCommandPr.Parameters["@v_txformat"].Value = "2";
                }
                // An empty start date becomes "1990-1-1 0:0:0.000", and the end date, already
                // checked above, is passed as entered.
                sqlCommandPr.Parameters["@v_startdate"].Value = txtStartDate.Text == "" ? "1990-1-1 0:0:0.000" : txtStartDate.Text;
                sqlCommandPr.Parameters["@v_enddate"].Value = txtEndDate.Text;
                // Numbers longer than 9 characters keep only their first 9, so "ABC1234567"
                // becomes "ABC123456".
                sqlCommandPr.Parameters["@v_startdocno"].Value = txtStartNumber.Text.Length > 9
                                                                   ? txtStartNumber.Text.Substring(0, 9)
                                                                   : txtStartNumber.Text;
                sqlCommandPr.Parameters["@v_enddocno"].Value = txtEndNumber.Text.Length > 9
                                                                   ? txtEndNumber.Text.Substring(0, 9)
                                                                   : txtEndNumber.Text;
                // The creating user is the fixed text "admin", and the creation date is the
                // server's current time as text.
                sqlCommandPr.Parameters["@v_createuser"].Value = "admin";
                sqlCommandPr.Parameters["@v_createdate"].Value = DateTime.Now.ToString();
                // The connection opens only after all validation has passed, so rejected input
                // never reaches the database.
                sqlConnection1.Open();
                try
                {
                    // A SQL error is shown with its message, and the handler closes the connection
                    // and returns, so @ReturnValue is read only after a successful run.
                    sqlCommandPr.ExecuteNonQuery();
                }
                catch (Exception error)
                {
                    JSUtil.Alert(this, "操作失败！ " + error.Message.ToString());
                    sqlConnection1.Close();
                    return;
                }
              
                
                // Zero and every code other than 99998 fall through to the success alert; 99998
                // alone shows the no-data message and returns.
                if (((int)(sqlCommandPr.Parameters["@ReturnValue"].Value)) != 0)
                {
                    switch ((int)(sqlCommandPr.Parameters["@ReturnValue"].Value))
                    {

                        case 99998:
                            JSUtil.Alert(this, "没有数据处理！");
                            sqlConnection1.Close();
                            return;
                    }
                }
                JSUtil.Alert(this, "操作成功！");

                sqlConnection1.Close();
            }

            #endregion

            #region 退出系统

            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
                // Clearing Session["payable"] undoes the mark set in Page_Load.
                Session["payable"] = null;
            }

            #endregion

            #region 系统帮助

            if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                // A static help page under the application's help folder is tried first, then help
                // stored for this page through DBUtil, and an alert is raised only when neither
                // exists. The file check uses a physical path with backslashes, while the window
                // opens a relative URL.
                if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\SaleOrder\Carry\payable.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, "../../help/SaleOrder/Carry/payable.htm", 250);
                }
                else if (DBUtil.IsHelpExists(@"SaleOrder/Carry/payable.aspx"))
                {
                    JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + @"/CommonPage/Help.aspx?FileName=SaleOrder/Carry/payable.aspx", 250);
                }
                else
                {
                    JSUtil.Alert(this, "帮助不存在！");
                }
            }

            #endregion
        }

        /// <summary>
        /// Registers HiddenCommon on every request with whatever was posted, so the field that the
        /// clearing script in Page_Load refers to exists on each render.
        /// </summary>
        private void payable_PreRender(object sender, EventArgs e)
        {
            RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
        }
        }
    }
