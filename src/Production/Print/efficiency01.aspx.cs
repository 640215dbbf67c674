/*
 * Builds a Crystal Reports print request for process-completion records, filtered by a date range
 * and a work-center range that the user fills in through pop-up picker dialogs. Every request runs
 * Action, which looks up the value of Hidden1 in the key table held in Const.Controllist. A "txt"
 * key opens a picker and rewrites Hidden1 to the matching result key. A result key copies the
 * picker's Session value into a text box and clears that entry. The print button validates with
 * Check, sets a record selection formula on the loaded report and passes the report to a common
 * print page through Session["reportSource"].
 */
using System;
using System.Collections;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

using Microsoft.Web.UI.WebControls;

namespace brametra.Production.Print
{
	public class efficiency01 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		/// <summary>
		/// These are the date and work-center bounds. Check requires the end values, while the
		/// start values may stay empty.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtStartCenter;
		protected System.Web.UI.WebControls.TextBox txtEndCenter;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		/// <summary>
		/// Holds the key that Action looks up in Const.Controllist. Action rewrites it between the
		/// postback that opens a dialog and the postback that reads the dialog's result.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Action runs on every request, postbacks included, because the picker round trip is
			// driven by the value posted back in Hidden1.
			Action();
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so the Load and toolbar handlers are
			// attached before the page raises its events.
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

		}
		#endregion

        #region 用户通用事件方法

        //检查输入格式
        private bool Check()
        {
            // An end work center is required. When IsEmptyAlert returns false, checking stops at
            // once and the dates are not looked at.
            bool blReturn = BelvodexTypical.IsEmptyAlert(this, "txtEndCenter");
            if (!blReturn)
            {
                return false;
            }

            blReturn = BelvodexTypical.IsEmptyAlert(this, "txtEndDate");
            if (!blReturn)
            {
                return false;
            }

            // The start date is optional. It is tested with IsDate only when it is not blank, so
            // an empty start date passes here and is replaced by 1900-1-1 when printing.
            if (txtStartDate.Text.Trim() != "" &&
                !BelvodexTypical.IsDate(txtStartDate.Text))
            {
                blReturn = false;
            }
            // The end date must always pass IsDate. Both date tests run without an early return,
            // so either one failing makes the result false.
            if (!BelvodexTypical.IsDate(txtEndDate.Text))
            {
                blReturn = false;
            }

            return blReturn;
        }
        #endregion

        #region 用户自定义事件方法
        //界面操作
        private void Action()
        {
            //---------------初始化----------------begin
            if (Const.Controllist == null)
            {
                // The table is built only while Const.Controllist is null and is reused on later
                // requests. Each picker has a pair of keys: the "txt" key (even index) opens the
                // dialog, and the bare key (odd index) reads its result. A capacity of 32 with
                // load factor 0.5 holds the 16 entries.
                Hashtable hash = new Hashtable(32, 0.5f);
                hash.Add("txtEndCenter",0);
                hash.Add("EndCenter",1); 
                hash.Add("txtStartCenter",2);
                hash.Add("StartCenter",3); 
                hash.Add("txtEndCode",4);
                hash.Add("EndCode",5); 
                hash.Add("txtStartCode",6);
                hash.Add("StartCode",7); 
                hash.Add("txtStartDate",8);
                hash.Add("StartDate",9); 
                hash.Add("txtEndDate",10);
                hash.Add("EndDate",11); 
                hash.Add("txtStartId",12);
                hash.Add("StartId",13); 
                hash.Add("txtEndId",14);
                hash.Add("EndId",15); 
                Const.Controllist = hash;
            }
            //---------------初始化----------------end
            txtStartCenter.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
            txtEndCenter.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");

            txtEndCenter.Attributes.Add("ondblclick","txtDblClick(this)");
            txtStartCenter.Attributes.Add("ondblclick","txtDblClick(this)");
            txtEndDate.Attributes.Add("ondblclick","txtDblClick(this)");
            txtStartDate.Attributes.Add("ondblclick","txtDblClick(this)");
            // Convert.ToString returns null for a null string, and this test keeps a null from
            // reaching the Hashtable indexer, which rejects null keys. A value that is not in the
            // table gives a null lookup and skips the switch, so ordinary postbacks leave the text
            // boxes alone.
            if (Convert.ToString(Hidden1.Value) !=null)
            {
                object controlIndex = Const.Controllist[Convert.ToString(Hidden1.Value)];
                if (controlIndex != null)
                {
                switch ((int)controlIndex)
                {
                    // For example, a postback with Hidden1 = "txtEndCenter" finds 0, sets Hidden1
                    // to "EndCenter" and opens wkcenter.aspx at 400 by 300. The next postback that
                    // carries "EndCenter" finds 1 and lands in the case below.
                    case 0:
                        {
                            Hidden1.Value = "EndCenter";
                            JSUtil.OpenDialog(this, "wkcenter.aspx", 400, 300, "efficiency01");
                            break;
                        }
                    case 1:
                        {
                            // Hidden1 is cleared so the result is applied only once. The session
                            // entry is set to null after it is copied, so a later picker result
                            // cannot be mixed up with this one.
                            Hidden1.Value = null;
                            if (Session["sljProductionWkcenter"] != null)
                            {
                                txtEndCenter.Text = Session["sljProductionWkcenter"].ToString();
                                Session["sljProductionWkcenter"]=null;
                            }
                            break;
                        }
                    case 2:
                        {
                            // This mirrors case 0, but the result comes back under "StartCenter"
                            // and case 3 writes it into txtStartCenter.
                            Hidden1.Value = "StartCenter";
                            JSUtil.OpenDialog(this, "wkcenter.aspx", 400, 300, "efficiency01");
                            break;
                        }
                    case 3:
                        {
                            Hidden1.Value = null;
                            if (Session["sljProductionWkcenter"] != null)
                            {
                                txtStartCenter.Text = Session["sljProductionWkcenter"].ToString();
                                Session["sljProductionWkcenter"]=null;
                            }
                            break;
                        }
                    case 4:
                        {
                            Hidden1.Value = "EndCode";
                            JSUtil.OpenDialog(this, "prcode.aspx", 400, 300, "efficiency01");
                            break;
                        }
                    case 5:
                        {
                            Hidden1.Value = null;
                            if (Session["sljProductionPrcode"] != null)
                            {
                                Session["sljProductionPrcode"]=null;
                            }
                            break;
                        }
                    case 6:
                        {
                            Hidden1.Value = "StartCode";
                            JSUtil.OpenDialog(this, "prcode.aspx", 400, 300, "efficiency01");
                            break;
                        }
                    case 7:
                        {
                            Hidden1.Value = null;
                            if (Session["sljProductionPrcode"] != null)
                            {
                                Session["sljProductionPrcode"]=null;
                            }
                            break;
                        }
                    case 8:
                        {
                            Hidden1.Value = "StartDate";
                            // The date pickers use a date page under PlanManage, sized 230 by 215.
                            // They return through Session["ChooseDate"], which cases 9 and 11 read
                            // and then clear.
                            JSUtil.OpenDialog(this, "../../PlanManage/MrpSource/date.aspx", 230, 215, "efficiency01");
                            break;
                        }
                    case 9:
                        {
                            Hidden1.Value = null;
                            if (Session["ChooseDate"] != null)
                            {
                                txtStartDate.Text = Session["ChooseDate"].ToString();
                                Session["ChooseDate"]=null;
                            }
                            break;
                        }
                    case 10:
                        {
                            Hidden1.Value = "EndDate";
                            JSUtil.OpenDialog(this, "../../PlanManage/MrpSource/date.aspx", 230, 215, "efficiency01");
                            break;
                        }
                    case 11:
                        {
                            Hidden1.Value = null;
                            if (Session["ChooseDate"] != null)
                            {
                                // The end date copied here is the value Check later tests with
                                // IsDate before printing.
                                txtEndDate.Text = Session["ChooseDate"].ToString();
                                Session["ChooseDate"]=null;
                            }
                            break;
                        }
                    case 12:
                        {
                            Hidden1.Value = "StartId";
                            JSUtil.OpenDialog(this, "orderno.aspx", 400, 300, "efficiency01");
                            break;
                        }
                    case 13:
                        {
                            Hidden1.Value = null;
                            if (Session["sljProductionOrder"] != null)
                            {
                                Session["sljProductionOrder"]=null;
                            }
                            break;
                        }
                    case 14:
                        {
                            Hidden1.Value = "EndId";
                            JSUtil.OpenDialog(this, "orderno.aspx", 400, 300, "efficiency01");
                            break;
                        }
                    case 15:
                        {
                            Hidden1.Value = null;
                            if (Session["sljProductionOrder"] != null)
                            {
                                Session["sljProductionOrder"]=null;
                            }
                            break;
                        }
                }
                }
            }
        }
        #endregion

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text of sender.ToString(), so each case label must
			// match the button's string form exactly, for example "ToolbarButton - btnPrint".
			switch (sender.ToString())
			{
				case "ToolbarButton - btnPrint":
                {
                    // Nothing is built or printed unless Check returns true.
                    if (!Check()) return;
                    
                    //打印条件
                    //日期
                    string strDate1 = txtStartDate.Text.Trim();
                    // An empty start date becomes 1900-1-1, which opens the lower date bound. The
                    // end date is used as entered because Check has already required it.
                    strDate1 = (strDate1.Length == 0 ? "1900-1-1" : strDate1);
                    string strDate2 =  txtEndDate.Text;

                    //工作中心
                    string strWkCenter1 = txtStartCenter.Text;
                    // An empty start work center becomes '' in the formula, which is never greater
                    // than a value, so it leaves the lower work-center bound open.
                    string strWkCenter2 = txtEndCenter.Text;
                    
                    //------------Crystal Report处理-------------Begin
                    ReportDocument doc = new ReportDocument();
                    // The report file is resolved under the application root, so it must sit at
                    // Production/Print/CrystalReport6.rpt.
                    doc.Load(Server.MapPath(Request.ApplicationPath + "/Production/Print/CrystalReport6.rpt"));

                    // Each value sits inside a single-quoted literal of the selection formula, and
                    // Replace doubles any single quote in it. For example, centers A to C give
                    // work center >= 'A' AND work center <= 'C', and an empty start date gives a
                    // date >= CDate('1900-1-1').
                    doc.DataDefinition.RecordSelectionFormula = 
                        " {生产控制_工序完工.单据日期}>= CDate('" + strDate1.Replace("'", "''") + 
                        "') AND {生产控制_工序完工.单据日期}<=CDate('" + strDate2.Replace("'", "''") + 
                        "') AND {工艺路线_工序隶属.工作中心}>='" + strWkCenter1.Replace("'", "''") + 
                        "' AND {工艺路线_工序隶属.工作中心}<='" + strWkCenter2.Replace("'", "''") + 
                        "' ";

                    // The report, with its formula applied, is stored in this session entry before
                    // the redirect, so the print page can pick it up.
                    Session["reportSource"] = doc;
                    // Response.Redirect with only a URL ends the response, so the break below is
                    // not reached after a redirect.
                    Response.Redirect("" + UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
                    //------------Crystal Report处理-------------End

                    break;
                }
				case "ToolbarButton - btnHelp":
                {
                    // Help is looked up in order: first a static page on disk, then a help entry
                    // that DBUtil.IsHelpExists reports, and otherwise message 1400 from
                    // ZenberiaDataBase.Info is shown as an alert.
                    if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Production\\Print\\efficiency.htm"))
                    {
                        JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Production/Print/efficiency.htm",250);
                    }
                    else if (DBUtil.IsHelpExists("Production/Print/efficiency.aspx"))
                    {
                        JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Production/Print/efficiency.aspx",250);
                    }
                    else
                    {
                        ZenberiaDataBase oa=new ZenberiaDataBase();
                        JSUtil.Alert(this,oa.Info(1400));
                    }
                    break;
                }
				case "ToolbarButton - btnExit":
                {
                    // Closes the window without touching the session entries that the pickers use.
                    JSUtil.CloseWindow(this);//关闭本窗口
                    break;
                }
			}
		}
    }
}
