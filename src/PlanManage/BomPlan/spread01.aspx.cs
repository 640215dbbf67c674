/*
 * Page that collects the options for a spread run and drives it in another frame. It takes a date
 * range when "部分" is chosen in radChoose, and a txtPro value when chkP is checked. Double-clicking
 * a box starts a two-postback exchange through HiddenValue, which first opens a date or
 * WareHouseNo.aspx picker and then copies the Session value the picker left. Toolbar buttons put
 * the inputs or a command into Session and submit the form to spread06 in frame06. When
 * Session["spread06Result"] appears, the page reports completion and enables btnUnite.
 */
using System;
using CrystalDecisions.Shared;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using brametra.CustomControl;
using System.Timers;
using System.Web.Security;
using System.Security.Cryptography;
using System.IO;
using System.Web;

namespace brametra.PlanManage.BomPlan
{
	/// <summary>
	/// BomPlanSpread01 的摘要说明。
	/// </summary>
	public class spread01 : System.Web.UI.Page
	{
		#region 定义窗体控件
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.CheckBox chkP;
        protected System.Web.UI.WebControls.TextBox txtDateStart;
        protected System.Web.UI.WebControls.TextBox txtDateEnd;
        protected System.Web.UI.WebControls.TextBox txtPro;
        protected System.Web.UI.WebControls.RadioButtonList radChoose;
        protected System.Web.UI.HtmlControls.HtmlInputHidden HiddenValue;
        protected System.Web.UI.WebControls.TextBox TextBox1;
	    protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		#endregion
		
		private void Page_Load(object sender, System.EventArgs e)
		{
            txtDateStart.Attributes.Add("ondblclick", "txtClick1();");
            txtDateEnd.Attributes.Add("ondblclick", "txtClick2();");
            txtPro.Attributes.Add("ondblclick", "txtClick3();");
            // SetStyle runs before the HiddenValue switch on each request, so boxes are enabled,
            // disabled or cleared by the current radChoose and chkP state before a picked value is
            // copied in.
            SetStyle();


            // The result flag is consumed once: it is cleared here, the TextBox1 shown by
            // btnCalculate is hidden again, and btnUnite is enabled.
            if (Session["spread06Result"] != null)
            {
                Session["spread06Result"] = null;
                this.TextBox1.Visible = false;
                JSUtil.Alert(this, "展开完毕！");
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnUnite", true);
            }
            // On the first postback, a spread01StartDate, spread01EndDate or spread01WareId value
            // is swapped for StartClick, EndClick or WareClick and the picker opens. On the next
            // postback, the picker's Session key is copied and cleared. Unlike print.aspx, the
            // default case leaves HiddenValue as it is.
            switch (HiddenValue.Value)
            {
                case "spread01StartDate":
                    HiddenValue.Value = "StartClick";
                    JSUtil.OpenDialog(this, "../MrpSource/date.aspx", 230, 215,"spread01");
                    break;
                case "spread01EndDate":
                    HiddenValue.Value = "EndClick";
                    JSUtil.OpenDialog(this, "../MrpSource/date.aspx", 230, 215, "spread01");
                    break;
                case "StartClick":
                    HiddenValue.Value = null;
                    // When ChooseDate is null, the box keeps its text.
                    if (Session["ChooseDate"] != null)
                    {
                        this.txtDateStart.Text = Session["ChooseDate"].ToString();
                        Session["ChooseDate"] = null;
                    }
                    break;
                case "EndClick":
                    HiddenValue.Value = null;
                    if (Session["ChooseDate"] != null)
                    {
                        this.txtDateEnd.Text = Session["ChooseDate"].ToString();
                        Session["ChooseDate"] = null;
                    }
                    break;
                case "spread01WareId":
                    HiddenValue.Value = "WareClick";
                    JSUtil.OpenDialog(this, "WareHouseNo.aspx", 500, 330, "spread01");
                    break;
                case "WareClick":
                    HiddenValue.Value = null;
                    if (Session["ChooseWareHouseId"] != null)
                    {
                        this.txtPro.Text = Session["ChooseWareHouseId"].ToString();
                        Session["ChooseWareHouseId"] = null;
                    }
                    break;
                default:
                    break;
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

        #region 设置风格
        private void SetStyle()
        {
            // AutoPostBack makes each change of radChoose or chkP post back, so this method can
            // restyle the boxes on the server.
            this.radChoose.AutoPostBack = true;
            this.chkP.AutoPostBack = true;

            if (radChoose.SelectedItem.Text == "部分")
            {
                txtDateStart.Enabled = true;
                txtDateEnd.Enabled = true;
                // Ten characters fit a date such as yyyy-MM-dd.
                this.txtDateEnd.MaxLength = 10;
                this.txtDateStart.MaxLength = 10;
                txtDateStart.BackColor = System.Drawing.Color.White;
                txtDateEnd.BackColor = System.Drawing.Color.White;
            }
            else
            {
                txtDateStart.Enabled = false;
                txtDateEnd.Enabled = false;
                // Outside "部分" the dates are cleared as well as disabled, so btnDisp sends empty
                // strings for them.
                txtDateStart.Text = null;
                txtDateEnd.Text = null;
                txtDateStart.BackColor = System.Drawing.Color.Silver;
                txtDateEnd.BackColor = System.Drawing.Color.Silver;
            }
            if (chkP.Checked == true)
            {
                this.txtPro.Enabled = true;
                txtPro.BackColor = System.Drawing.Color.White;
            }
            else
            {
                this.txtPro.Enabled = false;
                txtPro.Text = null;
                txtPro.BackColor = System.Drawing.Color.Silver;
            }
        }
        #endregion

        #region 工具条按钮
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
            }

            if (sender.ToString() == "ToolbarButton - btnDisp")
            {
                // The slots are start date, end date and the txtPro value, and any slot not in use
                // stays an empty string.
                string[] input = { "", "", "" };
                // btnCalculate is enabled before the dates are checked, so it stays enabled even
                // when the check below fails.
                UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnCalculate", true);
                if (this.radChoose.SelectedItem.Text.Equals("部分"))
                {                   
                    try
                    {
                        // DateTime.Parse only validates both boxes, and empty text fails too. The
                        // parsed values are discarded and the trimmed text is sent. On failure,
                        // the alert is shown and the method returns before anything reaches
                        // Session or spread06.
                        DateTime dt1 = DateTime.Parse(this.txtDateStart.Text);
                        DateTime dt2 = DateTime.Parse(this.txtDateEnd.Text);
                        input[0] = this.txtDateStart.Text.Trim();
                        input[1] = this.txtDateEnd.Text.Trim();
                    }
                    catch
                    {
                        JSUtil.Alert(this, "输入日期值不符合！");
                        return;
                    }
                }
                if (this.chkP.Checked)
                {
                    input[2] = this.txtPro.Text.Trim();
                }
                Session.Add("spread01Input", input);
                // The inputs travel in Session["spread01Input"], and the form is then submitted to
                // the spread06 target in frame06.
                JSUtil.SubmitForm(this, "top.frames['frame06'].spread06");
            }

            if (sender.ToString() == "ToolbarButton - btnCalculate")
            {
                this.TextBox1.Visible = true;
                // spread01Cal holds "Calculate" here, or "Unite" from btnUnite. TextBox1 stays
                // visible until the spread06Result flag hides it again.
                Session.Add("spread01Cal", "Calculate");
                JSUtil.SubmitForm(this, "top.frames['frame06'].spread06");
            }

            if (sender.ToString() == "ToolbarButton - btnUnite")
            {
                Session.Add("spread01Cal", "Unite");
                JSUtil.SubmitForm(this, "top.frames['frame06'].spread06");
            }

            if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                // Help is looked up in the same order as in print.aspx, using spread.htm and the
                // spread.aspx entry.
                if (System.IO.File.Exists(Server.MapPath(this.Request.ApplicationPath) + "\\help\\PlanManage\\BomPlan\\spread.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/PlanManage/BomPlan/spread.htm", 250);
                }
                else
                {
                    if (DBUtil.IsHelpExists("PlanManage/BomPlan/spread.aspx"))
                    {
                        JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/BomPlan/spread.aspx", 250);
                    }
                    else
                    {
                        ZenberiaDataBase HDB = new ZenberiaDataBase();
                        JSUtil.Alert(this, HDB.Info(1400));
                    }
                }
            }
        }
        #endregion
	}
}
