/*
 * Serves a filter page for printing the report in printcredit_CR.rpt: the user enters a 单据日期 range
 * and a 客户编号 range, either typed or chosen from popup dialogs. Page_Load runs the pickers. A
 * posted hidden flag opens a dialog and records in view state which box asked, and a later request
 * copies the chosen value from session into that box. On print, InspectData checks the inputs
 * against the database and builds strSelectTerm and strSubTerm. Toolbar1_ButtonClick then applies
 * them to the main report and its subreport and passes the report on through session.
 */
#region using...
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.Services;
using Microsoft.Web.UI.WebControls;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Mail;
using System.IO;
using System.Drawing.Imaging; 
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Web;
//////////////////////////////////////////////////////////////////
#endregion

namespace brametra.SalesOrder.Order
{
    /// <summary>
    /// printcredit_main1 的摘要说明。
    /// </summary>
    public class printcredit_main1 : System.Web.UI.Page
    {
        #region WebControls 声明...
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label Label4;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected System.Web.UI.WebControls.TextBox txtBeginDate;
        protected System.Web.UI.WebControls.TextBox txtEndDate;
        protected System.Web.UI.WebControls.TextBox txtBeginID;
        protected System.Web.UI.WebControls.TextBox txtEndID;
        #endregion

        #region 变量声明...
        //连接数据库..
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        /// <summary>
        /// Formula fragment for the 客户编号 range, applied to the main report. It stays null until
        /// InspectData adds its first condition, which is why each later condition checks for null
        /// before prefixing " and ". A new page object is built for each request, so it starts null
        /// on every print.
        /// </summary>
        protected string strSelectTerm = null;
        /// <summary>
        /// Formula fragment for the 单据日期 range, applied to the subreport and built the same way as
        /// strSelectTerm.
        /// </summary>
        protected string strSubTerm = null;
        #endregion

        #region WebControls 的事件...
        //检测输入的客户编号是否有效..
        private bool InspectClientID(string strClientID) 
        {
            // Returns true only when 基础信息_客户档案 has a row whose 客户编号 equals the argument and whose
            // value is not blank after trimming. A missing row gives false.
            bool IsTrue=false;

            SqlCommand myCommand=new SqlCommand();
            myCommand.Connection = sqlConnection1;
            // Every check on this page shares the one connection field. Closing it first means
            // Open does not throw on a connection left open, since SqlConnection.Open fails on one
            // that is already open.
            sqlConnection1.Close();
            sqlConnection1.Open();
            
            myCommand.CommandText = "select   客户编号   from   基础信息_客户档案   where  客户编号 =@ClientID  ";  
            myCommand.Parameters.Add(new SqlParameter("@ClientID", strClientID));
            SqlDataReader myReader=myCommand.ExecuteReader();
            // Only the first row is read, because one match is enough.
            if (myReader.Read() && myReader[0].ToString().Trim() !="")
            { IsTrue=true; }
            myReader.Close();
            sqlConnection1.Close();
            return IsTrue;			
        }

        //判断输入的是否是日期型数据..
        private bool InsDate(string strDate)
        { 
            // Any text that Convert.ToDateTime cannot parse under the server's current culture
            // counts as not a date, including an empty string. The parsed value is thrown away.
            try
            {
                Convert.ToDateTime(strDate); 
            }
            catch
            {
                return false; 
            }
            return true;			
        }

        //检查输入数据...
        private int InspectData()
        {
            // Checks the boxes in a fixed order and stops at the first failure, showing an alert
            // and returning -1. The begin date and begin client are optional; the end date and end
            // client are required.
            if(txtBeginDate.Text.Trim() != "")
            {
                if(!InsDate(txtBeginDate.Text.ToString().Trim()))
                {
                    JSUtil.Alert(this,"您输入的起始销售订单日期有误！");
                    return (-1);
                }
                // Crystal formula syntax wraps date literals in #. A begin date typed as D1 gives
                // " {销售订单_订单主表.单据日期} >= #D1#".
                strSubTerm = " {销售订单_订单主表.单据日期} >= #"+ txtBeginDate.Text.ToString().Trim() +"#";
            }

            // The end date is required even when the begin date is empty, so the date filter
            // always has an upper bound.
            if(txtEndDate.Text.Trim() == "")
            {
                JSUtil.Alert(this," 结束销售订单日期不能为空！");
                return (-1);
            }
            if(!InsDate(txtEndDate.Text.ToString().Trim()))
            {
                JSUtil.Alert(this," 您输入的结束销售订单日期有误！");
                return (-1);
            }
            if(txtBeginDate.Text.Trim() != "")
            {
                DateTime b,e;
                b = Convert.ToDateTime(txtBeginDate.Text.ToString().Trim());
                e = Convert.ToDateTime(txtEndDate.Text.ToString().Trim()); 
                // Both texts parse here because InsDate accepted them above. A begin later than
                // the end is rejected.
                if(b > e)
                {
                    JSUtil.Alert(this," 结束销售订单日期不能小于起始销售订单日期！");
                    return (-1);
                }
                // With begin D1 and end D2 the fragment becomes " {...单据日期} >= #D1# and  {...单据日期
                // } <= #D2#". Without a begin date only the <= condition is built, in the else
                // branch.
                if(strSubTerm != null){ strSubTerm += " and "; }
                strSubTerm = strSubTerm + " { 销售订单_订单主表.单据日期 } <= #"+ txtEndDate.Text.ToString().Trim() +"#";
            }
            else
            {
                if(strSubTerm != null){ strSubTerm += " and "; }
                strSubTerm = strSubTerm + " {销售订单_订单主表.单据日期} <= #"+ txtEndDate.Text.ToString().Trim() +"#";
            }
            if(txtBeginID.Text.Trim() != "")
            {
                // The begin 客户编号 must exist in 基础信息_客户档案, not just fall inside a range.
                if(!InspectClientID(txtBeginID.Text.ToString().Trim()))
                {
                    JSUtil.Alert(this," 您输入的起始客户编号有误！");
                    return (-1);
                }
                if(strSelectTerm != null)
                { strSelectTerm += " and "; }
                // Client numbers go in as quoted string literals, so the report compares them as
                // text.
                strSelectTerm = strSelectTerm + " { 基础信息_客户档案.客户编号 } >= '"+ txtBeginID.Text.ToString().Trim() +"'";
            }
            if(txtEndID.Text.Trim() == "")
            {
                JSUtil.Alert(this,"结束客户编号不能为空！");
                return (-1);
            }

            // The end 客户编号 must exist as well, and this check runs even when no begin number was
            // given.
            if(!InspectClientID(txtEndID.Text.ToString().Trim()))
            {
                JSUtil.Alert(this,"您输入的结束客户编号有误！");
                return (-1);
            }
			
            if(txtBeginID.Text.Trim() != "")
            {
                string compi;
                compi = txtBeginID.Text.ToString().Trim();
                // String.CompareTo is culture-sensitive. With begin "B" and end "A",
                // "A".CompareTo("B") gives -1 and the alert is shown.
                if(txtEndID.Text.ToString().Trim().CompareTo(compi) == -1)
                {
                    JSUtil.Alert(this," 结束客户编号不能小于开始客户编号！");
                    return (-1);
                }
                if(strSelectTerm != null)
                { strSelectTerm += " and "; }
                // With begin A1 and end B2, strSelectTerm ends as " { 基础信息_客户档案.客户编号 } >= 'A1' and
                // { 基础信息_客户档案.客户编号 } <= 'B2'".
                strSelectTerm = strSelectTerm + " { 基础信息_客户档案.客户编号 } <= '"+ txtEndID.Text.ToString().Trim() +"'";
            }
            else
            {
                if(strSelectTerm != null)
                { strSelectTerm += " and "; }
                strSelectTerm = strSelectTerm + " { 基础信息_客户档案.客户编号 } <= '"+ txtEndID.Text.ToString().Trim() +"'";
            }
			
            // Reaching 0 means both fragments hold complete conditions, each with at least its
            // upper bound.
            return 0;
        }
        #endregion

        #region Web 窗体
        private void Page_Load(object sender, System.EventArgs e)
        {
            /////////登录判断/////////
            if (Session["uid"] == null || Session["uid"].ToString()=="")
            {
                // A request with no uid in session, or an empty one, goes to the login page.
                // Response.End stops the rest of Page_Load and the event handlers.
                Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
                Response.End();
            }

            if(!IsPostBack)
            {
                // The ondblclick attributes are added only on the first load; they live in view
                // state, so they survive postbacks. Each calls a client-side function of the given
                // name.
                txtBeginDate.Attributes.Add("Ondblclick","dblBeginDate()");
                txtEndDate.Attributes.Add("Ondblclick","dblEndDate()");
                txtBeginID.Attributes.Add("Ondblclick","dblBeginID()");
                txtEndID.Attributes.Add("Ondblclick","dblEndID()");
            }
            // A posted Dbl_BeginDate of "true" asks for the date picker. The queued startup script
            // sets the field back to false so the dialog is not reopened on the next postback. The
            // view-state flag remembers that the begin box asked.
            if(Request["Dbl_BeginDate"] == "true")
            {
                JSUtil.ExecuteStartup(this,"document.all.Dbl_BeginDate.value=false");
                this.ViewState.Add("strBeginDate","yes");
                JSUtil.OpenDialog(this,"../Price/datetime_choose.aspx",320,225,"printcredit_main");
            }
            // The same exchange for the end date. Its own flag makes sure the returned value lands
            // in the end box.
            if(Request["Dbl_EndDate"] == "true")
            {
                JSUtil.ExecuteStartup(this,"document.all.Dbl_EndDate.value=false");
                this.ViewState.Add("strEndDate","yes");
                JSUtil.OpenDialog(this,"../Price/datetime_choose.aspx",320,225,"printcredit_main");
            }
            if(Request["Dbl_BeginID"] == "true")
            {
                JSUtil.ExecuteStartup(this,"document.all.Dbl_BeginID.value=false");
                this.ViewState.Add("strBeginID","yes");
                // The client-number pickers open clientid_choose.aspx in a larger dialog.
                // strBeginID and strEndID say which box the pick is for.
                JSUtil.OpenDialog(this,"../Price/clientid_choose.aspx",480,350,"printcredit_main");
            }
            if(Request["Dbl_EndID"] == "true")
            {
                JSUtil.ExecuteStartup(this,"document.all.Dbl_EndID.value=false");
                this.ViewState.Add("strEndID","yes");
                JSUtil.OpenDialog(this,"../Price/clientid_choose.aspx",480,350,"printcredit_main");
            }

            // A value waiting in Session["ChooseDateTime"] goes into whichever date box set its
            // flag, checking the begin box first. It is then removed so it is used only once; if
            // neither flag is set it is simply dropped.
            if(Session["ChooseDateTime"] != null)
            {
                if(this.ViewState["strBeginDate"] != null)
                {
                    this.ViewState.Remove("strBeginDate");
                    txtBeginDate.Text = Session["ChooseDateTime"].ToString().Trim();
                }
                else if(this.ViewState["strEndDate"] != null)
                {
                    this.ViewState.Remove("strEndDate");
                    txtEndDate.Text = Session["ChooseDateTime"].ToString().Trim();
                }
                Session.Remove("ChooseDateTime");
            }
            else
            {
                // The session date is checked first. If both a date and a client value are
                // waiting, only the date is handled on this request and the client value stays for
                // the next one.
                if(Session["strClientID"] != null)
                {
                    string[] strClientID;
                    if(this.ViewState["strBeginID"] != null)
                    {
                        this.ViewState.Remove("strBeginID");
                        // Only the text before the first '.' is kept, so a session value "A12.xyz"
                        // puts "A12" in the box. A value without a period is used whole.
                        strClientID = Session["strClientID"].ToString().Trim().Split(new char[]{'.'});
                        txtBeginID.Text = strClientID[0];
                    }
                    else if(this.ViewState["strEndID"] != null)
                    {
                        this.ViewState.Remove("strEndID");
                        strClientID = Session["strClientID"].ToString().Trim().Split(new char[]{'.'});
                        txtEndID.Text = strClientID[0];
                    }
                    Session.Remove("strClientID");
                }
            }
        }

        override protected void OnInit(EventArgs e)
        {
            // Handlers are attached during Init, before base.OnInit, so Page_Load, the PreRender
            // handlers and the toolbar click are wired before those events fire. Without this call
            // none of them would run.
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent()
        {    
            this.txtBeginDate.PreRender += new System.EventHandler(this.txtBeginDate_PreRender);
            this.txtEndDate.PreRender += new System.EventHandler(this.txtEndDate_PreRender);
            this.txtBeginID.PreRender += new System.EventHandler(this.txtBeginID_PreRender);
            this.txtEndID.PreRender += new System.EventHandler(this.txtEndID_PreRender);
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region 事件响应处理
        //为ToolBar绑定事件...
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            // The buttons are told apart by the sender's string form, which carries the button id
            // after "ToolbarButton - ".
            if (sender.ToString() =="ToolbarButton - btnExit")
            {
                JSUtil.CloseParent(this);
            }
            if (sender.ToString() =="ToolbarButton - btnPrint")
            {	
                // A result of -1 means InspectData has already shown an alert, so nothing is
                // printed.
                if(InspectData() != -1)
                {
                    ReportDocument crystalReport=new ReportDocument();
                    crystalReport.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Order/printcredit_CR.rpt"));
                    // Joins the client table to the order table so that the client range limits
                    // the orders. Once InspectData returns 0, strSelectTerm always holds the
                    // end-number condition, so the leading " and " has something to follow.
                    strSelectTerm = strSelectTerm + " and  { 基础信息_客户档案.客户编号 } = { 销售订单_订单主表.客户编号 }";
                    // A selection formula saved in the report file is kept, and the new conditions
                    // are ANDed onto it.
                    if(crystalReport.RecordSelectionFormula.ToString().Trim() != "")
                    {
                        crystalReport.RecordSelectionFormula += " and ";
                        crystalReport.RecordSelectionFormula += strSelectTerm;
                    }
                    else
                    {
                        crystalReport.RecordSelectionFormula = strSelectTerm;
                    }
                    ReportDocument subReport=new ReportDocument();
                    // The date range goes to the subreport SubCredit.rpt, and the client range
                    // goes to the main report. OpenSubreport returns the subreport's own document,
                    // which replaces the one created just above.
                    subReport = crystalReport.OpenSubreport("SubCredit.rpt");
                    subReport.RecordSelectionFormula += " and  ";
                    subReport.RecordSelectionFormula += strSubTerm;
                    // The configured report reaches the print page only through
                    // Session["reportSource"], and the redirect ends this request.
                    Session["reportSource"] = crystalReport;
                    Response.Redirect(UIUtil.GetCommonPagePath(this.Request) + "/Print/Default.htm");
                }
            }
            if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                // Help is looked up first as a static file under the mapped \brametra folder, then
                // through DBUtil.IsHelpExists. If neither is found, an alert shows the message
                // that Info returns for code 1400.
                if (File.Exists(Server.MapPath("\\brametra") + "\\help\\SalesOrder\\Order\\printcredit.htm"))
                {
                    JSUtil.OpenIEWindowRight(this,"../../help/SalesOrder/Order/printcredit.htm",250);
                }
                else
                {
                    if(DBUtil.IsHelpExists("SalesOrder/Order/printcredit.aspx"))
                        JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=SalesOrder/Order/printcredit.aspx ",250);
                    else
                        JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
                }		  
            }	
        }
        #endregion

        #region RegisterHiddenField
        private void txtBeginDate_PreRender(object sender, System.EventArgs e)
        {
            // Each PreRender handler writes the posted value of its Dbl_ flag back as a hidden
            // field. The field is therefore present on every rendered page, so the client side can
            // set it and post it again.
            RegisterHiddenField("Dbl_BeginDate", Request["Dbl_BeginDate"]);
        }

        private void txtEndDate_PreRender(object sender, System.EventArgs e)
        {
            RegisterHiddenField("Dbl_EndDate", Request["Dbl_EndDate"]);
        }

        private void txtBeginID_PreRender(object sender, System.EventArgs e)
        {
            RegisterHiddenField("Dbl_BeginID", Request["Dbl_BeginID"]);
        }

        private void txtEndID_PreRender(object sender, System.EventArgs e)
        {
            RegisterHiddenField("Dbl_EndID", Request["Dbl_EndID"]);
        }
        #endregion
    }
}
