/*
 * Serves a filter page for printing the report in printdelivery_CR.rpt. The user gives three
 * ranges, each typed or picked from a popup dialog: 客户编号, 单据日期 and 销售订单号. Page_Load runs the
 * pickers: a posted hidden flag opens a dialog and records in view state which box asked, and a
 * later request copies the session value into that box. On print, InspectData validates all six
 * boxes. The client range goes into strSelectTerm for the main report, and the dates and order
 * numbers go into strSubTerm for the subreport. The report then passes on through session.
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
    /// printdelivery_main1 的摘要说明。
    /// </summary>
    public class printdelivery_main1 : System.Web.UI.Page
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
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.TextBox txtBeginClientID;
        protected System.Web.UI.WebControls.TextBox txtEndClientID;
        #endregion

        #region 变量声明...
        //连接数据库..
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        /// <summary>
        /// Formula fragment for the 客户编号 range, applied to the main report. It is null until
        /// InspectData assigns its first condition, and a new page object per request means it
        /// starts null on each print.
        /// </summary>
        protected string strSelectTerm = null;
        /// <summary>
        /// Formula fragment for both the 单据日期 range and the 销售订单号 range, applied to the subreport.
        /// </summary>
        protected string strSubTerm = null;
        #endregion

        #region WebControls 的事件...
        //检测输入的销售订单号码是否有效..
        private bool InspectSaleOrderID(string strSaleOrderID) 
        {
            // Returns true only when 销售订单_订单主表 has a row whose 销售订单号 equals the argument and whose
            // value is not blank after trimming. A missing row gives false.
            bool IsTrue=false;

            SqlCommand myCommand=new SqlCommand();
            myCommand.Connection = sqlConnection1;
            // Both lookups share the one connection field. Closing before opening keeps Open from
            // throwing on a connection still open from an earlier call.
            sqlConnection1.Close();
            sqlConnection1.Open();
            
            myCommand.CommandText = "select  销售订单号  from   销售订单_订单主表   where  销售订单号=@SaleOrderID   ";       
            myCommand.Parameters.Add(new SqlParameter("@SaleOrderID", strSaleOrderID));
            SqlDataReader myReader=myCommand.ExecuteReader();
            if (myReader.Read() && myReader[0].ToString().Trim() !="")
            { IsTrue=true; }
            myReader.Close();
            sqlConnection1.Close();
            return IsTrue;			
        }

        //检测输入的客户编号是否有效..
        private bool InspectClientID(string strClientID) 
        {
            // The same existence check as InspectSaleOrderID, here against 客户编号 in 基础信息_客户档案.
            bool IsTrue=false;

            SqlCommand myCommand=new SqlCommand();
            myCommand.Connection = sqlConnection1;
            sqlConnection1.Close();
            sqlConnection1.Open();
            
            myCommand.CommandText = "select  客户编号   from   基础信息_客户档案   where   客户编号=@ClientID ";           
            myCommand.Parameters.Add(new SqlParameter("@ClientID", strClientID));
            SqlDataReader myReader=myCommand.ExecuteReader();
            if (myReader.Read() && myReader[0].ToString().Trim() !="")
            { IsTrue=true; }
            myReader.Close();
            sqlConnection1.Close();
            return IsTrue;			
        }

        //判断输入的是否是日期型数据..
        private bool InsDate(string strDate)
        { 
            // Text that Convert.ToDateTime cannot parse under the server's culture, including an
            // empty string, counts as not a date.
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
            // Checks run in a fixed order: client numbers, then dates, then order numbers. The
            // first failure shows an alert and returns -1. Every begin box is optional, while the
            // end client, end date and end order number are required and must exist or parse.
            if(txtBeginClientID.Text.Trim() != "")
            {
                if(!InspectClientID(txtBeginClientID.Text.Trim()))
                {
                    JSUtil.Alert(this,"您输入的起始客户编号有误！");
                    return (-1);
                }
                // This assigns rather than appends, so the client condition always opens the
                // main-report formula.
                strSelectTerm = " { 基础信息_客户档案.客户编号}>= '" + txtBeginClientID.Text.ToString().Trim()+"'";
            }
            if(txtEndClientID.Text.Trim() == "")
            {
                JSUtil.Alert(this,"结束客户编号不能为空！");
                return (-1);
            }
            // The end 客户编号 must exist even when no begin number was given.
            if(!InspectClientID(txtEndClientID.Text.Trim()))
            {
                JSUtil.Alert(this,"您输入的结束客户编号有误！");
                return (-1);
            }
            if(txtBeginClientID.Text.Trim() != "")
            {
                string compi;
                compi = txtBeginClientID.Text.ToString().Trim();
                // A culture-sensitive text comparison. With begin "B" and end "A" it returns -1
                // and the alert is shown.
                if(txtEndClientID.Text.ToString().Trim().CompareTo(compi) == -1)
                {
                    JSUtil.Alert(this,"结束客户编号不能小于起始客户编号！");
                    return (-1);
                }
                if(strSelectTerm != null)
                { strSelectTerm += " and "; }
                // With begin A1 and end B2 the fragment is " { 基础信息_客户档案.客户编号}>= 'A1' and  {
                // 基础信息_客户档案.客户编号 } <= 'B2'". Without a begin number only the <= condition is
                // built.
                strSelectTerm = strSelectTerm + " { 基础信息_客户档案.客户编号 } <= '"+ txtEndClientID.Text.ToString().Trim() +"'";
            }
            else
            {
                if(strSelectTerm != null)
                { strSelectTerm += " and "; }
                strSelectTerm = strSelectTerm + " { 基础信息_客户档案.客户编号 } <= '"+ txtEndClientID.Text.ToString().Trim() +"'";
            }
            if(txtBeginDate.Text.Trim() != "")
            {
                if(!InsDate(txtBeginDate.Text.ToString().Trim()))
                {
                    JSUtil.Alert(this,"您输入的起始销售订单日期有误！");
                    return (-1);
                }
                // Date literals are wrapped in # for Crystal formula syntax. Begin text D1 gives "
                // {销售订单_订单主表.单据日期} >= #D1#".
                strSubTerm = " {销售订单_订单主表.单据日期} >= #"+ txtBeginDate.Text.ToString().Trim() +"#";
            }

            // The end date is required, so the subreport always gets an upper date bound.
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
                // Both texts parse here because InsDate accepted them above. A begin date after
                // the end date is rejected.
                if(b > e)
                {
                    JSUtil.Alert(this," 结束销售订单日期不能小于起始销售订单日期！");
                    return (-1);
                }
                if(strSubTerm != null){ strSubTerm += " and "; }
                strSubTerm = strSubTerm + " { 销售订单_订单主表.单据日期 } <= #"+ txtEndDate.Text.ToString().Trim() +"#";
            }
            else
            {
                if(strSubTerm != null){ strSubTerm += " and "; }
                strSubTerm = strSubTerm + " {销售订单_订单主表.单据日期} <= #"+ txtEndDate.Text.ToString().Trim() +"#";
            }
            // Order numbers are added to strSubTerm, not strSelectTerm, so they filter the
            // subreport together with the dates.
            if(txtBeginID.Text.Trim() != "")
            {
                if(!InspectSaleOrderID(txtBeginID.Text.ToString().Trim()))
                {
                    JSUtil.Alert(this," 您输入的起始销售订单号码有误！");
                    return (-1);
                }
                // strSubTerm already holds the end-date condition at this point, so the null check
                // always passes and " and " is prefixed.
                if(strSubTerm != null){ strSubTerm += " and "; }
                strSubTerm = strSubTerm + " { 销售订单_订单主表.销售订单号 } >= '"+ txtBeginID.Text.ToString().Trim() +"'";
            }
            if(txtEndID.Text.Trim() == "")
            {
                JSUtil.Alert(this,"结束销售订单号码不能为空！");
                return (-1);
            }

            // The end 销售订单号 must exist in 销售订单_订单主表 even without a begin number.
            if(!InspectSaleOrderID(txtEndID.Text.ToString().Trim()))
            {
                JSUtil.Alert(this,"您输入的结束销售订单号码有误！");
                return (-1);
            }
			
            if(txtBeginID.Text.Trim() != "")
            {
                string compi;
                compi = txtBeginID.Text.ToString().Trim();
                // A culture-sensitive text comparison. If the end number sorts before the begin
                // number, the result is -1 and the range is rejected.
                if(txtEndID.Text.ToString().Trim().CompareTo(compi) == -1)
                {
                    JSUtil.Alert(this," 结束销售订单号码不能小于开始销售订单号码！");
                    return (-1);
                }
                if(strSubTerm != null)
                { strSubTerm += " and "; }
                // With dates D1 to D2 and orders S1 to S9, strSubTerm reads " {...单据日期} >= #D1#
                // and  {...单据日期 } <= #D2# and  {...销售订单号 } >= 'S1' and  {...销售订单号 } <= 'S9'".
                strSubTerm = strSubTerm + " { 销售订单_订单主表.销售订单号 } <= '"+ txtEndID.Text.ToString().Trim() +"'";
            }
            else
            {
                if(strSubTerm != null)
                { strSubTerm += " and "; }
                strSubTerm = strSubTerm + " { 销售订单_订单主表.销售订单号 } <= '"+ txtEndID.Text.ToString().Trim() +"'";
            }

            // Reaching 0 means both fragments hold at least their upper-bound conditions.
            return 0;
        }
        #endregion

        #region Web 窗体
        private void Page_Load(object sender, System.EventArgs e)
        {
            /////////登录判断/////////
            if (Session["uid"] == null || Session["uid"].ToString()=="")
            {
                // A request with no uid in session, or an empty one, goes to the login page, and
                // Response.End stops the rest of the processing.
                Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
                Response.End();
            }

            if(!IsPostBack)
            {
                // The ondblclick attributes are set only on the first load; view state carries
                // them across postbacks. Each calls a client-side function of the given name.
                txtBeginDate.Attributes.Add("Ondblclick","dblBeginDate()");
                txtEndDate.Attributes.Add("Ondblclick","dblEndDate()");
                txtBeginID.Attributes.Add("Ondblclick","dblBeginID()");
                txtEndID.Attributes.Add("Ondblclick","dblEndID()");
                txtBeginClientID.Attributes.Add("Ondblclick","dblBeginClientID()");
                txtEndClientID.Attributes.Add("Ondblclick","dblEndClientID()");
            }
            // A posted Dbl_ flag of "true" asks for a picker. The queued script sets the flag back
            // to false so the dialog is not reopened on the next postback. The view-state key
            // remembers which box asked.
            if(Request["Dbl_BeginDate"] == "true")
            {
                JSUtil.ExecuteStartup(this,"document.all.Dbl_BeginDate.value=false");
                this.ViewState.Add("strBeginDate","yes");
                JSUtil.OpenDialog(this,"../Price/datetime_choose.aspx",320,225,"printdelivery_main");
            }
            if(Request["Dbl_EndDate"] == "true")
            {
                JSUtil.ExecuteStartup(this,"document.all.Dbl_EndDate.value=false");
                this.ViewState.Add("strEndDate","yes");
                JSUtil.OpenDialog(this,"../Price/datetime_choose.aspx",320,225,"printdelivery_main");
            }
            if(Request["Dbl_BeginID"] == "true")
            {
                JSUtil.ExecuteStartup(this,"document.all.Dbl_BeginID.value=false");
                this.ViewState.Add("strBeginID","yes");
                // The order-number pickers open saleorder_choose1.aspx, while the date and client
                // pickers use pages under ../Price.
                JSUtil.OpenDialog(this,"saleorder_choose1.aspx",480,350,"printdelivery_main");
            }
            if(Request["Dbl_EndID"] == "true")
            {
                JSUtil.ExecuteStartup(this,"document.all.Dbl_EndID.value=false");
                this.ViewState.Add("strEndID","yes");
                JSUtil.OpenDialog(this,"saleorder_choose1.aspx",480,350,"printdelivery_main");
            }
            if(Request["Dbl_BeginClientID"] == "true")
            {
                JSUtil.ExecuteStartup(this,"document.all.Dbl_BeginClientID.value=false");
                this.ViewState.Add("strBeginClientID","yes");
                JSUtil.OpenDialog(this,"../Price/clientid_choose.aspx",480,350,"printdelivery_main");
            }
            if(Request["Dbl_EndClientID"] == "true")
            {
                JSUtil.ExecuteStartup(this,"document.all.Dbl_EndClientID.value=false");
                this.ViewState.Add("strEndClientID","yes");
                JSUtil.OpenDialog(this,"../Price/clientid_choose.aspx",480,350,"printdelivery_main");
            }

            // Session values are handled in a fixed priority: strClientID, then ChooseDateTime,
            // then strSaleOrderID. Only one is consumed per request, and the others wait for a
            // later one. Each value is removed once used, even if no flag matched.
            if(Session["strClientID"] != null)
            {
                string[] strClientID;
                if(this.ViewState["strBeginClientID"] != null)
                {
                    this.ViewState.Remove("strBeginClientID");
                    // Keeps only the text before the first '.', so "A12.xyz" becomes "A12". A
                    // value without a period is used whole.
                    strClientID = Session["strClientID"].ToString().Trim().Split(new char[]{'.'});
                    txtBeginClientID.Text = strClientID[0];
                }
                else if(this.ViewState["strEndClientID"] != null)
                {
                    this.ViewState.Remove("strEndClientID");
                    strClientID = Session["strClientID"].ToString().Trim().Split(new char[]{'.'});
                    txtEndClientID.Text = strClientID[0];
                }
                Session.Remove("strClientID");
            }
            else
            {
                if(Session["ChooseDateTime"] != null)
                {
                    if(this.ViewState["strBeginDate"] != null)
                    {
                        this.ViewState.Remove("strBeginDate");
                        // Only one date box is filled per pick, and the begin box wins if both
                        // flags are set.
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
                    if(Session["strSaleOrderID"] != null)
                    {
                        if(this.ViewState["strBeginID"] != null)
                        {
                            this.ViewState.Remove("strBeginID");
                            // The order number is copied as stored, with no trimming or splitting,
                            // unlike the client number.
                            txtBeginID.Text = Session["strSaleOrderID"].ToString();
                        }
                        else if(this.ViewState["strEndID"] != null)
                        {
                            this.ViewState.Remove("strEndID");
                            txtEndID.Text = Session["strSaleOrderID"].ToString();
                        }
                        Session.Remove("strSaleOrderID");
                    }
                }
            }
        }

        override protected void OnInit(EventArgs e)
        {
            // Wires every handler during Init, before base.OnInit, so Load, PreRender and
            // ButtonClick reach this page's methods. Without it none of them run.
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
            this.txtBeginClientID.PreRender += new System.EventHandler(this.txtBeginClientID_PreRender);
            this.txtEndClientID.PreRender += new System.EventHandler(this.txtEndClientID_PreRender);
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
            else if (sender.ToString() =="ToolbarButton - btnPrint")
            {	
                // A result of -1 means InspectData has already shown an alert, so nothing is
                // printed.
                if(InspectData() != -1)
                {
                    ReportDocument crystalReport=new ReportDocument();
                    crystalReport.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Order/printdelivery_CR.rpt"));
                    // strSelectTerm always holds at least the end-client condition once
                    // InspectData returns 0, so the join can be appended with a leading " and ".
                    strSelectTerm += " and {销售订单_订单主表.客户编号} = { 基础信息_客户档案.客户编号 } ";
                    // Assigned outright, so any selection formula saved in printdelivery_CR.rpt is
                    // replaced. The subreport below keeps its saved formula instead.
                    crystalReport.RecordSelectionFormula = strSelectTerm;

                    ReportDocument subReport = crystalReport.OpenSubreport("subprint.rpt"); 
                    // Joins the order line table to the material table, so the subreport rows
                    // carry material data for the chosen dates and orders.
                    strSubTerm += " and { 销售订单_订单子表.物料编号} = { 物料档案_基本档案.物料编号 }";
                    // A selection formula saved in subprint.rpt is kept, and the new conditions
                    // are ANDed onto it.
                    if(subReport.RecordSelectionFormula.ToString() != "")
                    {
                        subReport.RecordSelectionFormula += " and ";
                        subReport.RecordSelectionFormula += strSubTerm;
                    }
                    else
                    {
                        subReport.RecordSelectionFormula = strSubTerm;
                    }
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
                if (File.Exists(Server.MapPath("\\brametra") + "\\help\\SalesOrder\\Order\\printdelivery.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, "../../help/SalesOrder/Order/printdelivery.htm",250);
                }
                else
                {
                    if(DBUtil.IsHelpExists("SalesOrder/Order/printdelivery.aspx"))
                        JSUtil.OpenIEWindowRight(this, "../../CommonPage/help.aspx?FileName=SalesOrder/Order/printdelivery.aspx",250);
                    else
                        JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
                }	  
            }	
        }
        #endregion

        #region RegisterHiddenField
        private void txtBeginDate_PreRender(object sender, System.EventArgs e)
        {
            // Each PreRender handler writes its posted Dbl_ flag back as a hidden field. The field
            // then appears on every rendered page, so the client side can set it and post it
            // again.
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

        private void txtBeginClientID_PreRender(object sender, System.EventArgs e)
        {
            // The same hidden-field echo for the begin client box, whose flag Page_Load checks
            // under the name Dbl_BeginClientID.
            RegisterHiddenField("Dbl_BeginClientID", Request["Dbl_BeginClientID"]);
        }

        private void txtEndClientID_PreRender(object sender, System.EventArgs e)
        {
            RegisterHiddenField("Dbl_EndClientID", Request["Dbl_EndClientID"]);
        }
        #endregion
    }
}
