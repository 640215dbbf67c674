/*
 * Page for printing a Crystal Reports report over a range of either material numbers (the "物料编号"
 * option) or forecast numbers, chosen in RadioButtonList1. Double-clicking a range box starts a
 * two-postback exchange through Hidden1. The first postback opens a picker dialog and moves
 * Hidden1 to "start" or "end". The next postback copies the value the picker left in Session into
 * txtStart or txtEnd. The print button adds the range to the report's selection formula, puts the
 * report in Session["reportSource"] and redirects to the shared print page.
 */
using System;
using CrystalDecisions.Shared;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Timers;
using System.Web.Security;
using System.Security.Cryptography;
using System.IO;
using System.Web;

namespace brametra.PlanManage.BomPlan
{
	/// <summary>
	/// print 的摘要说明。
	/// </summary>
	public class print01 : System.Web.UI.Page
	{
        protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label lblStart;
        protected System.Web.UI.WebControls.Label lblEnd;
        protected System.Web.UI.WebControls.TextBox txtStart;
        protected System.Web.UI.WebControls.TextBox txtEnd;
        protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
            // Runs on every request, so both labels follow the current radio selection, including
            // right after a change posts back.
            lblStart.Text = lblEnd.Text = RadioButtonList1.SelectedItem.Text;
            txtStart.BackColor = txtEnd.BackColor = System.Drawing.Color.White;
            txtStart.Attributes.Add("ondblclick", "txtDblClick1();");
            txtEnd.Attributes.Add("ondblclick", "txtDblClick2();");

            // Hidden1 is shared with client script, and each case consumes its value. "startClick"
            // and "endClick" open a picker and leave "start" or "end" behind, so the following
            // postback knows which box to fill. Every other value, including an empty one, is
            // reset to null.
            switch (Hidden1.Value)
            {
                case "startClick":
                    Hidden1.Value = "start";
                    if (RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
                    {
                        JSUtil.OpenDialog(this, "../MrpSource/mater.aspx", 680, 480, "print01");
                    }
                    else
                    {
                        JSUtil.OpenDialog(this, "print02.aspx", 500, 330, "print01");
                    }
                    break;
                case "endClick":
                    Hidden1.Value = "end";

                    if (RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
                    {
                        JSUtil.OpenDialog(this, "../MrpSource/mater.aspx", 680, 480, "print01");
                    }
                    else
                    {
                        JSUtil.OpenDialog(this, "print02.aspx", 500, 330, "print01");
                    }
                    break;
                case "start":
                    Hidden1.Value = null;
                    // The material key is used only while the material option is selected.
                    // Otherwise, or when that key is null, the box takes the forecast key written
                    // by print0201, or null when that key is absent. Each key is cleared after use
                    // so a stale pick is not copied again.
                    if (Session["ChooseMaterNo"] != null && RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
                    {
                        this.txtStart.Text = Session["ChooseMaterNo"].ToString();
                        Session["ChooseMaterNo"] = null;
                    }
                    else
                    {
                        this.txtStart.Text = (Session["ForecastNo_BomPlan_print0201"] == null) ? null : Session["ForecastNo_BomPlan_print0201"].ToString();
                        Session["ForecastNo_BomPlan_print0201"] = null;
                    }
                    break;
                case "end":
                    Hidden1.Value = null;
                    if (Session["ChooseMaterNo"] != null && RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
                    {
                        this.txtEnd.Text = Session["ChooseMaterNo"].ToString();
                        Session["ChooseMaterNo"] = null;
                    }
                    else
                    {
                        this.txtEnd.Text = (Session["ForecastNo_BomPlan_print0201"] == null) ? null : Session["ForecastNo_BomPlan_print0201"].ToString();
                        Session["ForecastNo_BomPlan_print0201"] = null;
                    }
                    break;
                default:
                    Hidden1.Value = null;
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
            this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

        /// <summary>
        /// Buttons are told apart by the sender's ToString text, so each check compares against
        /// "ToolbarButton - " plus the button ID. Because the texts differ, at most one branch
        /// matches a given sender.
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.CloseWindow(this);
            }

            if (sender.ToString() == "ToolbarButton - btnHelp")
            {
                // Help is looked up in order: a static print.htm under the application's help
                // folder, then a help entry known to DBUtil for this page, then an alert with
                // message 1400 from ZenberiaDataBase.
                if (System.IO.File.Exists(Server.MapPath(this.Request.ApplicationPath) + "\\help\\PlanManage\\BomPlan\\print.htm"))
                {
                    JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/PlanManage/BomPlan/print.htm", 250);
                }
                else
                {
                    if (DBUtil.IsHelpExists("PlanManage/BomPlan/print.aspx"))
                    {
                        JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/BomPlan/print.aspx", 250);
                    }
                    else
                    {
                        ZenberiaDataBase HDB = new ZenberiaDataBase();
                        JSUtil.Alert(this, HDB.Info(1400));
                    }
                }
            }

            if (sender.ToString() == "ToolbarButton - btnPrint")
            {
                CrystalDecisions.CrystalReports.Engine.ReportDocument ReportDocument = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                ReportDocument.Load(Server.MapPath(this.Request.ApplicationPath + "/PlanManage/BomPlan/CrystalReport1.rpt"));
                if (RadioButtonList1.SelectedItem.Text.Equals("物料编号"))
                {
                    // The range is inclusive at both ends and compares text. Single quotes are
                    // doubled so a typed quote stays inside the literal, e.g. A'1 becomes 'A''1'.
                    // The clause is appended to whatever formula the .rpt file already holds.
                    ReportDocument.DataDefinition.RecordSelectionFormula = ReportDocument.DataDefinition.RecordSelectionFormula + "{计划管理_供需主表.物料编号}>='" + this.txtStart.Text.Trim().Replace("'", "''") + "' AND {计划管理_供需主表.物料编号}<='" + this.txtEnd.Text.Trim().Replace("'", "''") + "'";
                }
                else
                {
                    ReportDocument.DataDefinition.RecordSelectionFormula = ReportDocument.DataDefinition.RecordSelectionFormula + "{计划管理_供需主表.预测单号}>='" + this.txtStart.Text.Trim().Replace("'", "''") + "' AND {计划管理_供需主表.预测单号}<='" + this.txtEnd.Text.Trim().Replace("'", "''") + "'";
                }
                // Session["reportSource"] carries the loaded ReportDocument past the redirect.
                Session["reportSource"] = ReportDocument;
                Response.Redirect(brametra.UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
            }
        }

        #region 单选按钮
        private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Clears both boxes when the range kind changes, so a material number is not left in a
            // box now meant for a forecast number, or the reverse.
            this.txtEnd.Text = txtStart.Text = null;
        }
        #endregion
	}
}
