/*
 * Runs the pr_statistics stored procedure over a range of documents and dates chosen on this page,
 * using the same login check, dialog cycle and toolbar handling as the payable page in this
 * folder. Page_Load redirects users without Session["uid"]. It then either copies a dialog result
 * from Session into the box recorded in ViewState["KindCommon"] or, when HiddenCommon names a box,
 * opens the calendar or document chooser. OK validates the inputs, fills eight parameters and
 * reports @ReturnValue, Exit closes the window, and Help opens help. Unlike the payable page it
 * sends neither @v_ortype nor @v_mtkmod, and it sets Session["statistics"] on every load.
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
	/// statistics 的摘要说明。
	/// </summary>
	public class statistics : System.Web.UI.Page
	{
        #region	定义变量
        #region	定义控件
        protected Toolbar Toolbar1;
        protected Label Label1;
        protected Label Label2;
        protected Label Label3;
        protected Label Label4;
        protected Label Label5;
        protected TextBox txtStartNumber;
        protected TextBox txtEndNumber;
        protected TextBox txtStartDate;
        protected TextBox txtEndDate;
        protected RadioButtonList RadioButtonList1;
      
        #endregion
        #region 系统变量
     
        
        /// <summary>
        /// Created per page instance from the BrametraSqlConnectionString app setting and opened
        /// only in the OK branch, which closes it before each later return.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
     
       
        #endregion
        #endregion
        #region	初始化页面
        private void Page_Load(object sender, System.EventArgs e)
        {
            #region 判断是否登录
            // A missing or empty Session["uid"] sends the user to the login page, and Response.End
            // ends the request there.
            if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
            #endregion

            #region 初始页面
            // Added only on the first request; WebControl attributes persist in view state, so
            // later postbacks still carry them.
            if(! Page.IsPostBack)
			{
                // The label passed to the client function is the same text the switch below
                // expects in the posted HiddenCommon field.
                txtStartNumber.Attributes.Add("OnDblClick", "return DataGridPro_OnDblClick('起始单号')");
                txtStartNumber.Attributes.Add("title", "双击选择");
                txtEndNumber.Attributes.Add("OnDblClick", "return DataGridPro_OnDblClick('结束单号')");
                txtEndNumber.Attributes.Add("title", "双击选择");
                txtStartDate.Attributes.Add("OnDblClick", "return DataGridPro_OnDblClick('起始日期')");
                txtStartDate.Attributes.Add("title", "双击选择");
                txtEndDate.Attributes.Add("OnDblClick", "return DataGridPro_OnDblClick('结束日期')");
                txtEndDate.Attributes.Add("title", "双击选择");
			}
            #endregion
            #region 处理空返回值
            // This mark is set on every request, before any dialog result is handled, and the Exit
            // button removes it.
            Session.Add("statistics", "statistics");
            // The label decides the Session key: a label ending in 日期 reads Session["Date"], any
            // other label reads Session["thingNumber"]. With "起始日期" recorded and Session["Date"]
            // still null, the else branch runs instead.
            if ((ViewState["KindCommon"] != null) && (Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null))
            {
                // KindCommon is only set when a dialog is opened here, so a Session value set
                // elsewhere is not applied to this page.
                switch (ViewState["KindCommon"].ToString())
                {
                    case "起始单号":
                        // The label and the Session value are both cleared, so a later postback
                        // does not copy the same result again.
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
                // A non-empty HiddenCommon holds the label of the double-clicked box; unknown text
                // opens nothing.
                if ((Request["HiddenCommon"] != null) && Request["HiddenCommon"] != "")
                {
                    switch (Request["HiddenCommon"].ToString())
                    {
                        case "起始日期":
                            // The dialog is opened for the "statistics" page name, and the label
                            // is kept so the next postback routes Session["Date"] to txtStartDate.
                            JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250, "statistics");
                            ViewState["KindCommon"] = "起始日期";
                            break;
                        case "结束日期":
                            JSUtil.OpenDialog(this, "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250, "statistics");
                            ViewState["KindCommon"] = "结束日期";
                            break;
                        case "起始单号":
                            // No selection counts as the second kind here, so the chooser gets
                            // "txtBack".
                            if (RadioButtonList1.Items[0].Selected)
                            {
                                Session["ButtonList"] = "txtSale";
                            }
                            else
                            {
                                Session["ButtonList"] = "txtBack";
                            }
                            // Clears the payable mark before opening the shared chooser;
                            // Session["statistics"] already holds a value from the start of
                            // Page_Load.
                            Session["payable"] = null;
                            JSUtil.OpenDialog(this, "inventory_choose.aspx", 380, 520, "statistics");
                            ViewState["KindCommon"] = "起始单号";
                            
                            break;
                        // Same as the start number case, with the result routed to txtEndNumber.
                        case "结束单号":
                            if (RadioButtonList1.Items[0].Selected)
                            {
                                Session["ButtonList"] = "txtSale";
                            }
                            else
                            {
                                Session["ButtonList"] = "txtBack";
                            }
                            Session["payable"] = null;
                            JSUtil.OpenDialog(this, "inventory_choose.aspx", 380, 520, "statistics");
                            ViewState["KindCommon"] = "结束单号";
                            break;
                    }
                    

                }
            }

            // The posted value is written back by PreRender, and this script blanks it in the
            // browser, so a toolbar postback does not reopen the last dialog.
            JSUtil.ExecuteBlock(this, "statistics.HiddenCommon.value=\"\"");
            #endregion
        }
        #endregion
        #region Web 窗体设计器生成的代码
		/// <summary>
		/// Attaches the toolbar, Load and PreRender handlers before base.OnInit raises Init.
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
            this.PreRender += new System.EventHandler(this.statistics_PreRender);

		}
		#endregion
        /// <summary>
        /// Branches on the text sender.ToString() returns for each toolbar button, so the button
        /// IDs must stay btnOk, btnExit and btnHelp.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            #region	btnOK保存
            if (sender.ToString() == "ToolbarButton - btnOk")
            {
                // The empty body lets validation continue when either of the first two items is
                // selected.
                if ((RadioButtonList1.Items[0].Selected == true) | (RadioButtonList1.Items[1].Selected == true))
                {
                }
                else
                {
                    JSUtil.Alert(this, "单据种类不允许为空，请填写:出货或退货");
                    return;
                }
                #region 结束单据编号为空
                // The end number and end date must be filled; the start fields are optional.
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
                    // The parse result is discarded; the check only rejects text the current
                    // culture cannot read as a date.
                    System.DateTime.Parse(txtEndDate.Text);
                }
                catch
                {
                    JSUtil.Alert(this, "结束单据日期类型出错，请重新输入！");
                    return;
                }
                #endregion
                #region 验证起始单据日期与起始单据类型是否一致
                // The start date is checked only when something other than spaces was entered.
                if (txtStartDate.Text.Trim() != "")
                {
                    try
                    {
                        System.DateTime.Parse(txtStartDate.Text);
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
                sqlCommandPr.CommandText = "pr_statistics";
                sqlCommandPr.CommandType = CommandType.StoredProcedure;
                // There are eight parameters with the output @ReturnValue; both document numbers
                // are NVarChar(9), matching the truncation below.
                sqlCommandPr.Parameters.Add("@v_txformat", SqlDbType.NVarChar, 1);
                sqlCommandPr.Parameters.Add("@v_startdate", SqlDbType.DateTime);
                sqlCommandPr.Parameters.Add("@v_enddate", SqlDbType.DateTime);
                sqlCommandPr.Parameters.Add("@v_startdocno", SqlDbType.NVarChar, 9);
                sqlCommandPr.Parameters.Add("@v_enddocno", SqlDbType.NVarChar, 9);
                sqlCommandPr.Parameters.Add("@v_createuser", SqlDbType.NVarChar, 10);
                sqlCommandPr.Parameters.Add("@v_createdate", SqlDbType.DateTime, 8);
                sqlCommandPr.Parameters.Add("@ReturnValue", SqlDbType.Int);
                sqlCommandPr.Parameters["@ReturnValue"].Direction = ParameterDirection.Output;
                // Validation above guarantees one of the first two items, so "2" here means the
                // second item.
                if (RadioButtonList1.Items[0].Selected == true)
                {
                    sqlCommandPr.Parameters["@v_txformat"].Value = "1";
                }
                else
                {
                    sqlCommandPr.Parameters["@v_txformat"].Value = "2";
                }
                // An empty start date becomes "1990-1-1 0:0:0.000"; the end date is sent as
                // entered.
                sqlCommandPr.Parameters["@v_startdate"].Value = txtStartDate.Text == "" ? "1990-1-1 0:0:0.000" : txtStartDate.Text;
                sqlCommandPr.Parameters["@v_enddate"].Value = txtEndDate.Text;
                // Only the first 9 characters are kept, so a 12-character number loses its last 3.
                sqlCommandPr.Parameters["@v_startdocno"].Value = txtStartNumber.Text.Length > 9
                                                                   ? txtStartNumber.Text.Substring(0, 9)
                                                                   : txtStartNumber.Text;
                sqlCommandPr.Parameters["@v_enddocno"].Value = txtEndNumber.Text.Length > 9
                                                                   ? txtEndNumber.Text.Substring(0, 9)
                                                                   : txtEndNumber.Text;
                // The user is the fixed text "admin", and the date is the server's current time
                // converted to text.
                sqlCommandPr.Parameters["@v_createuser"].Value = "admin";
                sqlCommandPr.Parameters["@v_createdate"].Value = DateTime.Now.ToString();
                // Opened only after every check has passed.
                sqlConnection1.Open();
                try
                {
                    // On a SQL error its message is shown, the connection closed and the handler
                    // left before @ReturnValue is read.
                    sqlCommandPr.ExecuteNonQuery();
                }
                catch (Exception error)
                {
                    JSUtil.Alert(this, "操作失败！ " + error.Message.ToString());
                    sqlConnection1.Close();
                    return;
                }

                
                // Only 99998 gets the no-data alert; 0 and every other code reach the success
                // alert.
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
                // Removes the mark that Page_Load sets on every request.
                Session["statistics"] = null;
            }
            #endregion
            #region 系统帮助
            if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                // Tries the static help file first, then the help stored for this page through
                // DBUtil, and alerts only when both are absent.
                if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\SaleOrder\Carry\statistics.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, "../../help/SaleOrder/Carry/statistics.htm", 250);
                }
                else if (DBUtil.IsHelpExists(@"SaleOrder/Carry/statistics.aspx"))
                {
                    JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + @"/CommonPage/Help.aspx?FileName=SaleOrder/Carry/statistics.aspx", 250);
                }
                else
                {
                    JSUtil.Alert(this, "帮助不存在！");
                }
            }
            #endregion
        }

        /// <summary>
        /// Writes the posted HiddenCommon back into the form on each render, giving the clearing
        /// script in Page_Load its field.
        /// </summary>
        private void statistics_PreRender(object sender, EventArgs e)
        {
            RegisterHiddenField("HiddenCommon", Request["HiddenCommon"]);
        }        }
	}
