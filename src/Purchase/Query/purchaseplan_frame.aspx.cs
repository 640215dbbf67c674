/*
 * Lets the user print one of eight purchase-plan Crystal reports, chosen by whether the range is
 * given as sales-order numbers or material numbers and by the category text in txtQuerySelect. The
 * radio list toggles which pair of range boxes and labels is visible, and the drop-down copies its
 * choice into txtQuerySelect. Selection windows return picked values through the session, and
 * myEvent writes them back on the next load. On OK the page checks the upper bound and builds a
 * selection formula from the inclusive range plus a type filter. It then stores the loaded report
 * in the session and redirects to the common print page.
 */
namespace brametra.Purchase.Query

{
    using System;
    using System.ComponentModel;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using DataTransformService;
	using CrystalDecisions.CrystalReports.Engine;
	using System.IO;

    public class purchaseplan_frame : System.Web.UI.Page
    {
		protected System.Web.UI.WebControls.TextBox txtMaterialNum2;
		protected System.Web.UI.WebControls.TextBox txtMaterialNum1;
		protected System.Web.UI.WebControls.TextBox txtSalesOrderNum2;
		protected System.Web.UI.WebControls.TextBox txtSalesOrderNum1;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.TextBox txtQuerySelect;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.Label Label1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/// <summary>
		/// Doubles each single quote so user text stays inside the single-quoted literals of the
		/// selection formula; for example SO'1 becomes SO''1.
		/// </summary>
		private static string EscapeFormulaText(string value)
		{
			return value.Replace("'", "''");
		}

		/// <summary>
		/// Runs from the Init handler on every request, so the client-side handlers are attached on
		/// postbacks as well as on first loads. Focus on txtQuerySelect calls queryselct, and a
		/// double click on a range box calls its selection script.
		/// </summary>
		private void myStatement()
		{
			txtQuerySelect.Attributes.Add("onfocus", "queryselct()");
			txtMaterialNum1.Attributes.Add("OnDblClick", "SelectMaterial()");
			txtMaterialNum2.Attributes.Add("OnDblClick", "SelectMaterial()");
			txtSalesOrderNum1.Attributes.Add("OnDblClick", "SelectSalesOrderNum()");
			txtSalesOrderNum2.Attributes.Add("OnDblClick", "SelectSalesOrderNum()");
		}

		/// <summary>
		/// Two selection windows can hand back a value: a sales-order number under one session key
		/// and a material number under a pair of keys. Each is written into the TextBox named by
		/// the clickedid query string, which must exist on this page, and is then cleared so it is
		/// applied once. If both are set, the material value is written last.
		/// </summary>
		private void myEvent()
		{
			if (Session["mySelectedSellOrder"] != null)
			{   
				((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["mySelectedSellOrder"].ToString().Trim();
				Session["mySelectedSellOrder"]=null;
			}
			if ( Session["mySelectedMaterielInMain2"]!=null && Session["mySelectedMaterielNameInMain2"]!=null)
			{
				((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["mySelectedMaterielInMain2"].ToString().Trim();
				Session["mySelectedMaterielInMain2"]=null;
				Session["mySelectedMaterielNameInMain2"]=null;
			}
		}

        private void Page_Load(object sender, System.EventArgs e)
        {
			// Runs before the first-load defaults and on every postback, so a value returned from
			// a selection window lands in its box on any request.
			myEvent();
			if(!IsPostBack)
			{
				// First load starts with the 全部 category and the same layout the radio handler
				// sets for index 0: sales-order range shown, material range hidden.
				txtQuerySelect.Text ="全部";
				Label6.Visible=false ;
				Label7.Visible=false ;
				txtMaterialNum1.Visible=false ;
				txtMaterialNum2.Visible=false ;
				Label4.Visible=true ;
				Label5.Visible=true ;
				txtSalesOrderNum1.Visible=true ;
				txtSalesOrderNum2.Visible=true ;             
			}
        }

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent must run first, because base.OnInit raises Init and
			// purchaseplan_frame_Init is only subscribed inside InitializeComponent.
			base.OnInit(e);
		}

		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.DropDownList1.SelectedIndexChanged += new System.EventHandler(this.DropDownList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.purchaseplan_frame_Init);

		}
		#endregion

		private void purchaseplan_frame_Init(object sender, System.EventArgs e)
		{
			myStatement();
		}

		/// <summary>
		/// Index 0 shows the sales-order boxes and index 1 shows the material boxes. Any other
		/// index leaves visibility as it was.
		/// </summary>
		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(RadioButtonList1.SelectedIndex.Equals(0))
			{
				Label6.Visible=false ;
				Label7.Visible=false ;
				txtMaterialNum1.Visible=false ;
				txtMaterialNum2.Visible=false ;
				Label4.Visible=true ;
				Label5.Visible=true ;
				txtSalesOrderNum1.Visible=true ;
				txtSalesOrderNum2.Visible=true ;
			}
			else
				if(RadioButtonList1.SelectedIndex.Equals(1))
			{
				Label4.Visible=false ;
				Label5.Visible=false ;
				txtSalesOrderNum1.Visible=false ;
				txtSalesOrderNum2.Visible=false ;
				Label6.Visible=true ;
				Label7.Visible=true ;
				txtMaterialNum1.Visible=true ;
				txtMaterialNum2.Visible=true ;
			}
		}

		/// <summary>
		/// Copies the visible text of the chosen item, so the case labels in Toolbar1_ButtonClick
		/// must match the drop-down item texts exactly.
		/// </summary>
		private void DropDownList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			txtQuerySelect.Text=DropDownList1.SelectedItem.Text.ToString();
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
				// The required field follows the radio choice. Index 0 needs the upper sales-order
				// number; any other index, including -1 when nothing is selected, needs the upper
				// material number.
				if(RadioButtonList1.SelectedIndex.Equals(0))
				{
					if (txtSalesOrderNum2.Text.ToString().Trim()=="")
					{
						string strTemp0;
						strTemp0 = "<script language=javascript>";
						strTemp0 += "alert('此栏位必须填入！');document.all.txtSalesOrderNum2.focus();";
						strTemp0 += "</script>";
						// RegisterStartupScript ignores a key that is already registered, so the
						// current time makes each key distinct.
						this.RegisterStartupScript("txtSalesOrderNum2" + System.DateTime.Now.ToString(), strTemp0);
						return;
					}
				}
				else
				{
					if (txtMaterialNum2.Text.ToString().Trim()=="")
					{
						string strTemp0;
						strTemp0 = "<script language=javascript>";
						strTemp0 += "alert('此栏位必须填入！');document.all.txtMaterialNum2.focus();";
						strTemp0 += "</script>";
						this.RegisterStartupScript("txtMaterialNum2" + System.DateTime.Now.ToString(), strTemp0);
						return;
					}
				}
	
				// Each category has its own report file. Sales-order ranges use printpurchaseplan1
				// to 4 and filter on 预测单号; material ranges use printpurchaseplan11 to 14 and
				// filter on 物料编号.
				if(RadioButtonList1.SelectedIndex.Equals(0))
				{
					// The category text is trimmed and matched exactly. Text that matches no case
					// falls to default, and then no report is built and no redirect happens.
					switch (txtQuerySelect.Text.ToString().Trim())
					{
						case "全部" :
						{
							ReportDocument myReportDocument = new ReportDocument(); 
							myReportDocument.Load(Server.MapPath(Request.ApplicationPath+ "/Purchase/Print/printpurchaseplan1.rpt"));
							// The range is inclusive and compared as text. With bounds SO10 and
							// SO20, both SO15 and SO100 pass, because comparison goes character by
							// character.
							string myRptSelction = "{计划管理_供需主表.预测单号}>='" + 
								EscapeFormulaText(this.txtSalesOrderNum1.Text.ToString().Trim()) + "' AND {计划管理_供需主表.预测单号}<='" + 
								EscapeFormulaText(this.txtSalesOrderNum2.Text.ToString().Trim()) + "'";
							myReportDocument.DataDefinition.RecordSelectionFormula = myRptSelction;
							// The print page finds the report only through this session key.
							// Response.Redirect with a single argument ends the current request
							// after sending the redirect.
							Session["reportSource"] = myReportDocument;
							Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
							break;
						}

						case "自制件" :
						{
							ReportDocument myReportDocument = new ReportDocument(); 
							myReportDocument.Load(Server.MapPath(Request.ApplicationPath+ "/Purchase/Print/printpurchaseplan2.rpt"));
							// Keeps rows whose 类型 is '0' or '2'. The brackets keep the OR from
							// binding to the range conditions that follow.
							string myRptSelction = "({计划管理_供需主表.类型}='0' OR {计划管理_供需主表.类型}='2') AND {计划管理_供需主表.预测单号}>='" + 
								EscapeFormulaText(this.txtSalesOrderNum1.Text.ToString().Trim()) + "' AND {计划管理_供需主表.预测单号}<='" + 
								EscapeFormulaText(this.txtSalesOrderNum2.Text.ToString().Trim()) + "'";
							myReportDocument.DataDefinition.RecordSelectionFormula = myRptSelction;
							Session["reportSource"] = myReportDocument;
							Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
							break;
						}

						case "委外件" :
						{
							ReportDocument myReportDocument = new ReportDocument(); 
							myReportDocument.Load(Server.MapPath(Request.ApplicationPath+ "/Purchase/Print/printpurchaseplan3.rpt"));
							// 委外件 and 采购件 each filter on a single 类型 value, '6' and '4'
							// respectively, combined with the same range.
							string myRptSelction = "{计划管理_供需主表.类型}='6' AND {计划管理_供需主表.预测单号}>='" + 
								EscapeFormulaText(this.txtSalesOrderNum1.Text.ToString().Trim()) + "' AND {计划管理_供需主表.预测单号}<='" + 
								EscapeFormulaText(this.txtSalesOrderNum2.Text.ToString().Trim()) + "'";
							myReportDocument.DataDefinition.RecordSelectionFormula = myRptSelction;
							Session["reportSource"] = myReportDocument;
							Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
							break;
						}

						case "采购件" :
						{
							ReportDocument myReportDocument = new ReportDocument(); 
							myReportDocument.Load(Server.MapPath(Request.ApplicationPath+ "/Purchase/Print/printpurchaseplan4.rpt"));
							string myRptSelction = "{计划管理_供需主表.类型}='4' AND {计划管理_供需主表.预测单号}>='" + 
								EscapeFormulaText(this.txtSalesOrderNum1.Text.ToString().Trim()) + "' AND {计划管理_供需主表.预测单号}<='" + 
								EscapeFormulaText(this.txtSalesOrderNum2.Text.ToString().Trim()) + "'";
							myReportDocument.DataDefinition.RecordSelectionFormula = myRptSelction;
							Session["reportSource"] = myReportDocument;
							Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
							break;
						}

						default :
							break;
					}
				}
				else
					if(RadioButtonList1.SelectedIndex.Equals(1))
				{
					switch (txtQuerySelect.Text.ToString().Trim())
					{
						case "全部" :
						{
							ReportDocument myReportDocument = new ReportDocument(); 
							myReportDocument.Load(Server.MapPath(Request.ApplicationPath+ "/Purchase/Print/printpurchaseplan11.rpt"));
							// The same inclusive text comparison applies to material numbers, so
							// M100 to M200 also takes M1500.
							string myRptSelction = "{计划管理_供需主表.物料编号}>='" + 
								EscapeFormulaText(this.txtMaterialNum1.Text.ToString().Trim()) + "' AND {计划管理_供需主表.物料编号}<='" + 
								EscapeFormulaText(this.txtMaterialNum2.Text.ToString().Trim()) + "'";
							myReportDocument.DataDefinition.RecordSelectionFormula = myRptSelction;
							Session["reportSource"] = myReportDocument;
							Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
							break;
						}

						case "自制件" :
						{
							ReportDocument myReportDocument = new ReportDocument(); 
							myReportDocument.Load(Server.MapPath(Request.ApplicationPath+ "/Purchase/Print/printpurchaseplan12.rpt"));
							string myRptSelction = "({计划管理_供需主表.类型}='0' OR {计划管理_供需主表.类型}='2') AND {计划管理_供需主表.物料编号}>='" + 
								EscapeFormulaText(this.txtMaterialNum1.Text.ToString().Trim()) + "' AND {计划管理_供需主表.物料编号}<='" + 
								EscapeFormulaText(this.txtMaterialNum2.Text.ToString().Trim()) + "'";
							myReportDocument.DataDefinition.RecordSelectionFormula = myRptSelction;
							Session["reportSource"] = myReportDocument;
							Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
							break;
						}

						case "委外件" :
						{
							ReportDocument myReportDocument = new ReportDocument(); 
							myReportDocument.Load(Server.MapPath(Request.ApplicationPath+ "/Purchase/Print/printpurchaseplan13.rpt"));
							string myRptSelction = "{计划管理_供需主表.类型}='6' AND {计划管理_供需主表.物料编号}>='" + 
								EscapeFormulaText(this.txtMaterialNum1.Text.ToString().Trim()) + "' AND {计划管理_供需主表.物料编号}<='" + 
								EscapeFormulaText(this.txtMaterialNum2.Text.ToString().Trim()) + "'";
							myReportDocument.DataDefinition.RecordSelectionFormula = myRptSelction;
							Session["reportSource"] = myReportDocument;
							Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
							break;
						}

						case "采购件" :
						{
							ReportDocument myReportDocument = new ReportDocument(); 
							myReportDocument.Load(Server.MapPath(Request.ApplicationPath+ "/Purchase/Print/printpurchaseplan14.rpt"));
							string myRptSelction = "{计划管理_供需主表.类型}='4' AND {计划管理_供需主表.物料编号}>='" + 
								EscapeFormulaText(this.txtMaterialNum1.Text.ToString().Trim()) + "' AND {计划管理_供需主表.物料编号}<='" + 
								EscapeFormulaText(this.txtMaterialNum2.Text.ToString().Trim()) + "'";
							myReportDocument.DataDefinition.RecordSelectionFormula = myRptSelction;
							Session["reportSource"] = myReportDocument;
							Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
							break;
						}

						default :
							break;
					}
				}
			}
			else
				if (sender.ToString()=="ToolbarButton - btnHelp")
				{
					// Help is looked up first as a static file under the help folder, then through
					// DBUtil.IsHelpExists, and otherwise message 1400 is shown as an alert.
					if (File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Purchase\\Order\\purchaseplan_frame.htm"))
					{ 
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/Purchase/Order/purchaseplan_frame.htm", 250); 
					} 
					else if (DBUtil.IsHelpExists("Purchase/Order/purchaseplan_frame.aspx")) 
					{ 
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Purchase/Order/purchaseplan_frame.aspx",250);
					} 
					else 
					{ 
						JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
					} 
				}		
		}

	}
}
