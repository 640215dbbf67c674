/*
 * Collects a material-number range and a checkbox choice, then loads the printtest.rpt Crystal
 * report with a selection formula built from them and hands it to a common print page through the
 * session. Each load attaches double-click handlers to both range boxes and writes back any
 * material a selection window left in the session. The toolbar then closes the window, builds the
 * report, or opens help.
 */
namespace brametra.Purchase.Print

{
    using System;
    using System.ComponentModel;
    using System.Data.OleDb;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using DataTransformService;
    using System.IO;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Shared;

    public class test_frame : System.Web.UI.Page
    {
		protected System.Web.UI.WebControls.TextBox txtMaterialNum2;
		protected System.Web.UI.WebControls.TextBox txtMaterialNum1;
		protected System.Web.UI.WebControls.Label lblProvider2;
		protected System.Web.UI.WebControls.Label lblProvider1;
		protected System.Web.UI.WebControls.Label Label1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.CheckBox CheckBox1;

		/// <summary>
		/// Doubles each single quote so user text stays inside the single-quoted string literals of
		/// the selection formula; for example A'1 becomes A''1.
		/// </summary>
		private static string EscapeFormulaText(string value)
		{
			return value.Replace("'", "''");
		}

		private void myStatement()
		{
			txtMaterialNum1.Attributes.Add("OnDblClick", "SelectMaterial()");
			txtMaterialNum2.Attributes.Add("OnDblClick", "SelectMaterial()");
		}

		private void myEvent()
		{
			// A value chosen in the selection window arrives through these two session keys. It is
			// written into the box whose ID comes from the clickedid query string, so that
			// parameter must name a TextBox on this page. Both keys are then cleared so the value
			// is applied only once.
			if ( Session["mySelectedMaterielInMain2"]!=null && Session["mySelectedMaterielNameInMain2"]!=null)
			{
				((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["mySelectedMaterielInMain2"].ToString().Trim();
				Session["mySelectedMaterielInMain2"]=null;
				Session["mySelectedMaterielNameInMain2"]=null;
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			myStatement();
			myEvent();
			// The checkbox is set only on first load, so the user's later choice survives
			// postbacks.
			if(!IsPostBack)
			{
				CheckBox1.Checked =true ;
			}
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{			
			// Buttons are told apart by the text their ToString returns, so these literals must
			// match that form exactly.
			if (sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseParent(this);
			}
			else
				if (sender.ToString()=="ToolbarButton - btnOK")
			{
 
				// Only the upper bound is required. An empty lower bound compares as the smallest
				// string, so the range then starts from the first material number.
				if (txtMaterialNum2.Text.ToString().Trim()=="")
				{
					string strTemp0;
					strTemp0 = "<script language=javascript>";
					strTemp0 += "alert('此栏位必须填入！');document.all.txtMaterialNum2.focus();";
					strTemp0 += "</script>";
					// RegisterStartupScript ignores a key that is already registered, so the
					// current time is appended to keep each key distinct.
					this.RegisterStartupScript("txtMaterialNum2" + System.DateTime.Now.ToString(), strTemp0);
					return;
				}

				bool bConsumed = CheckBox1.Checked;
				// When checked, every record in the range is printed. When unchecked, the else
				// branch adds the quantity condition.
				if (bConsumed.Equals(true))
				{
					ReportDocument myReportDocument = new ReportDocument(); 
					myReportDocument.Load(Server.MapPath(Request.ApplicationPath+ "/Purchase/Print/printtest.rpt")); 
					string myRptSelction ;
					// Bounds are inclusive and compared as text, so a range from A100 to A200 also
					// takes A1500, because A15 sorts after A10 and before A2.
					myRptSelction = " {仓储库存_采购记录.物料编号}>='" + 
						EscapeFormulaText(this.txtMaterialNum1.Text.ToString().Trim()) + 
						"' AND {仓储库存_采购记录.物料编号}<='" + 
						EscapeFormulaText(this.txtMaterialNum2.Text.ToString().Trim()) + "'" ;
					myReportDocument.DataDefinition.RecordSelectionFormula = myRptSelction; 
					// The loaded report reaches the common print page only through this session
					// key.
					Session["reportSource"] = myReportDocument;
					Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm"); 
				}
				else
				{
					ReportDocument myReportDocument = new ReportDocument(); 
					myReportDocument.Load(Server.MapPath(Request.ApplicationPath+ "/Purchase/Print/printtest.rpt")); 
					string myRptSelction ;
					// Keeps only records where the first quantity field minus the other three is
					// not zero. With 10 - 2 - 3 - 5 the result is 0 and the record is left out;
					// with 10 - 2 - 3 - 4 the result is 1 and it is kept.
					myRptSelction = "({仓储库存_采购记录.到货数量} - {仓储库存_采购记录.退货数量} - {仓储库存_采购记录.数量1} - {仓储库存_采购记录.验收数量}<>0) AND {仓储库存_采购记录.物料编号}>='" + 
						EscapeFormulaText(this.txtMaterialNum1.Text.ToString().Trim()) + 
						"' AND {仓储库存_采购记录.物料编号}<='" + 
						EscapeFormulaText(this.txtMaterialNum2.Text.ToString().Trim()) + "'" ;
					myReportDocument.DataDefinition.RecordSelectionFormula = myRptSelction; 
					Session["reportSource"] = myReportDocument;
					Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm"); 
				}

			}
			else
				if (sender.ToString()=="ToolbarButton - btnHelp")
				{
					// Help is looked up first as a static file under the application's help
					// folder, then through DBUtil.IsHelpExists, and otherwise message 1400 is
					// shown as an alert.
					if (File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Purchase\\Order\\test.htm"))
					{ 
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/Purchase/Order/test.htm", 250); 
					} 
					else if (DBUtil.IsHelpExists("Purchase/Order/test.aspx")) 
					{ 
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Purchase/Order/test.aspx",250);
					} 
					else 
					{ 
						JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
					} 
				}		
		}

	}
}
