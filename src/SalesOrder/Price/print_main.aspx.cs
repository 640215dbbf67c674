/*
 * Collects a begin and an end quote number and prints the quotes in 销售订单_报价主表 through a Crystal
 * report. Both boxes start at "ALL". A double-click posts back with Dbl_BeginID or Dbl_EndID set
 * to "true". ViewState then records which box asked, quoteid_choose.aspx opens, and its choice
 * returns in Session["strQuoteID_Query"]. When Session["strPrint"] is set, the bounds are checked,
 * a selection formula is built, and the report is passed through Session["reportSource"] to the
 * common print page.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using CrystalDecisions.CrystalReports.Engine;

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// print_main 的摘要说明。 
	/// </summary>
	public class print_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtBeginQuoteID;
		protected System.Web.UI.WebControls.TextBox txtEndQuoteID;
		protected System.Web.UI.WebControls.Label Label2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        /// <summary>
        /// Shared by the InspectQuoteID calls, and each call closes it before opening it.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        //判断报价单号是否存在
        private bool InspectQuoteID(string strQuoteID)
        {
            bool bResult = false;
            SqlCommand inspectCMD = new SqlCommand();
            inspectCMD.Connection = this.sqlConnection1;
          
            sqlConnection1.Close();
            sqlConnection1.Open();
            inspectCMD.CommandText = "select   报价单号   from   销售订单_报价主表   where   报价单号=@QuoteID";
            inspectCMD.Parameters.AddWithValue("@QuoteID", strQuoteID);
            SqlDataReader sdr = inspectCMD.ExecuteReader();
            // Read returns false when there is no match, so the result stays false.
            if (sdr.Read() && sdr[0].ToString().Trim()!="")
            {
                bResult = true;
            }
            sdr.Close();
            sqlConnection1.Close();
            return bResult;
        }
		private void Page_Load(object sender, System.EventArgs e)
		{
            if ((Session["uid"] == null) || (Session["uid"].ToString() == ""))
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
			//在此处放置用户代码以初始化页面
			if ( !IsPostBack )
			{
                // Attributes are set only on first load, because the control's view state carries
                // them on postbacks.
                this.txtBeginQuoteID.Attributes.Add("onfocus", "textbox_onfocus(this)");
                this.txtBeginQuoteID.Attributes.Add("onkeydown", "return  txt_Onclick(this)");
                this.txtEndQuoteID.Attributes.Add("onfocus", "textbox_onfocus(this)");
                this.txtEndQuoteID.Attributes.Add("onkeydown", "return  txt_Onclick(this)");


                this.txtBeginQuoteID.Attributes.Add("Ondblclick", "dblClick()");
                this.txtEndQuoteID.Attributes.Add("Ondblclick", "dblClick1()");

                // "ALL" and an empty box both mean no bound on that side.
                this.txtBeginQuoteID.Text = "ALL";
                this.txtEndQuoteID.Text = "ALL";

            }



            // The script resets the hidden field to "false", so the next postback does not open
            // the dialog again.
            if (Request["Dbl_BeginID"] == "true")
            {
                JSUtil.ExecuteStartup(this, "document.all.Dbl_BeginID.value=\"false\";");
                this.ViewState.Add("strBeginID", "yes");
                JSUtil.OpenDialog(this, "quoteid_choose.aspx", 480, 350, "print_main");
            }

            if (Request["Dbl_EndID"] == "true")
            {
                JSUtil.ExecuteStartup(this, "document.all.Dbl_EndID.value=\"false\";");
                this.ViewState.Add("strEndID", "yes");
                JSUtil.OpenDialog(this, "quoteid_choose.aspx", 480, 350, "print_main");
            }



            // The begin box wins if both flags are set. The Session entry is removed so it is used
            // once, and the return skips printing on this request.
            if (Session["strQuoteID_Query"] != null)
            {
                if (this.ViewState["strBeginID"] != null)
                {
                    this.ViewState.Remove("strBeginID");
                    this.txtBeginQuoteID.Text = Session["strQuoteID_Query"].ToString().Trim();
                }
                else if (this.ViewState["strEndID"] != null)
                {
                    this.ViewState.Remove("strEndID");
                    this.txtEndQuoteID.Text = Session["strQuoteID_Query"].ToString().Trim();
                }
                Session.Remove("strQuoteID_Query");
                return;
            }

			if ( Session["strPrint"] != null)
			{
				// Removed before the checks, so a failed check does not print on the next
				// postback.
				Session.Remove("strPrint");
			    if ((this.txtBeginQuoteID.Text.Trim() != "") && (this.txtBeginQuoteID.Text.Trim().ToString() != "ALL") && (!InspectQuoteID(this.txtBeginQuoteID.Text.ToString().Trim())))
                {
                    JSUtil.Alert(this, "您输入的开始报价单号有误！");
                    return;
                }
                if ((this.txtEndQuoteID.Text.Trim() != "") && (this.txtEndQuoteID.Text.Trim().ToString() != "ALL") && (!InspectQuoteID(this.txtEndQuoteID.Text.ToString().Trim())))
                {
                    JSUtil.Alert(this, "您输入的结束报价单号有误！");
                    return;
                }

                // This is a culture-aware string comparison, not a numeric one. A begin of "9" and
                // an end of "10" raise the alert, because "9" sorts after "10".
                if ((this.txtBeginQuoteID.Text.Trim() != "") && (this.txtBeginQuoteID.Text.Trim().ToString() != "ALL") &&  (this.txtEndQuoteID.Text.Trim() != "") && (this.txtEndQuoteID.Text.Trim().ToString() != "ALL") && (this.txtBeginQuoteID.Text.ToString().Trim().CompareTo(this.txtEndQuoteID.Text.ToString().Trim()) == 1))
                {
                    JSUtil.Alert(this, "开始报价单号不能大于结束报价单号！");
                    return;
                }

                ReportDocument crReportDocument = new ReportDocument();
               
                crReportDocument.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Price/print_CR.rpt"));

                // Four cases are possible: both bounds give a range, one bound gives >= or <=, and
                // no bound gives an empty formula that selects all records. For example, a begin
                // of "Q001" with an end of "ALL" yields "{ 销售订单_报价主表.报价单号} >= 'Q001'".
                if ((this.txtBeginQuoteID.Text.Trim() != "") && (this.txtBeginQuoteID.Text.Trim().ToString() != "ALL") && (this.txtEndQuoteID.Text.Trim() != "") && (this.txtEndQuoteID.Text.Trim().ToString() != "ALL"))
                {
                    crReportDocument.DataDefinition.RecordSelectionFormula = "{ 销售订单_报价主表.报价单号} >= '" + this.txtBeginQuoteID.Text.ToString().Trim() + "' and  { 销售订单_报价主表.报价单号} <= '" + this.txtEndQuoteID.Text.ToString().Trim()+"'"; 
                }
                else if ((this.txtBeginQuoteID.Text.Trim() != "") && (this.txtBeginQuoteID.Text.Trim().ToString() != "ALL"))
                {
                    crReportDocument.DataDefinition.RecordSelectionFormula = "{ 销售订单_报价主表.报价单号} >= '" + this.txtBeginQuoteID.Text.ToString().Trim()+ "'";
                }
                else if ((this.txtEndQuoteID.Text.Trim() != "") && (this.txtEndQuoteID.Text.Trim().ToString() != "ALL"))
                {
                    crReportDocument.DataDefinition.RecordSelectionFormula = "{ 销售订单_报价主表.报价单号} <= '" + this.txtEndQuoteID.Text.ToString().Trim() + "'";
                }
                else
                {
                    crReportDocument.DataDefinition.RecordSelectionFormula = "";
                }

                // The report object stays in Session for the print page to read after the
                // redirect.
                Session["reportSource"] = crReportDocument;
                Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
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
			this.txtBeginQuoteID.PreRender += new System.EventHandler(this.txtBeginQuoteID_PreRender);
            this.txtEndQuoteID.PreRender += new System.EventHandler(this.txtEndQuoteID_PreRender);
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
		#endregion

        /// <summary>
        /// Sends back whatever value was posted for the field, so the flag lasts across round
        /// trips. On first load there is no posted value.
        /// </summary>
        private void txtBeginQuoteID_PreRender(object sender, System.EventArgs e)
        {
            this.RegisterHiddenField("Dbl_BeginID", Request["Dbl_BeginID"]);
        }

        private void txtEndQuoteID_PreRender(object sender, System.EventArgs e)
        {
            this.RegisterHiddenField("Dbl_EndID", Request["Dbl_EndID"]);
        }

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            string strSender = sender.ToString();
            if (strSender == "ToolbarButton - btnExit")
            {
                JSUtil.CloseParent(this);
            }
            else if (strSender == "ToolbarButton - btnPrint")
            {
                // Set before the submit, so that print_main's Page_Load takes the print branch.
                Session.Add("strPrint", "yes");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].print_main");
            }
            else if (strSender == "ToolbarButton - btnHelp")
            {

                // Help is looked up in order: the static help file first, then help stored in the
                // database, and otherwise the text hs.Info returns for 1400.
                if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Price\\print.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, "../../help/SalesOrder/Price/print.htm", 250);
                }
                else if (DBUtil.IsHelpExists("SalesOrder/Price/print.aspx"))
                {
                    JSUtil.OpenIEWindowRight(this, "../../CommonPage/help.aspx?FileName=SalesOrder/Price/print.aspx", 250);
                }

                else
                {
                    ZenberiaDataBase hs = new ZenberiaDataBase();
                    JSUtil.Alert(this, hs.Info(1400));

                }
            }
        }

    }
}
