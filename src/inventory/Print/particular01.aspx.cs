/*
 * Builds a stock-adjustment print page that collects material, warehouse and date ranges and sends
 * a Crystal Reports document to a shared print page. Each text box's picker runs over two
 * requests: a value in Hidden1 naming the box makes Action open a dialog and store a follow-up
 * token, and the next request with that token copies the dialog's Session value into the box. On
 * Print, Check validates the inputs, then either PrintPart or PrintProc loads a report. Each fills
 * the report's parameters, extends its selection formula with the ranges, and hands the report
 * over through Session before redirecting.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using System.IO;

using brametra;
using brametra.CommonUtility;


namespace brametra.Inventory.Print
{
	/// <summary>
	/// particular01 的摘要说明。
	/// </summary>
	public class particular01 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.RadioButtonList rdlChoose;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtStartPart;
		protected System.Web.UI.WebControls.TextBox txtEndPart;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtStartProc;
		protected System.Web.UI.WebControls.TextBox txtEndProc;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		/// <summary>
		/// Carries the picker state between requests: a text box id before a dialog opens, a
		/// follow-up token such as StartPart while waiting for its result, and null once the result
		/// is copied.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;


		/// <summary>
		/// The first-request block puts the warehouse row in the same state
		/// rdlChoose_SelectedIndexChanged gives the "物料" choice, so the page opens in material
		/// mode. Action runs on every request, postbacks included.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面			
			if (!IsPostBack)
			{
				this.Label6.Visible = false;
				this.Label7.Visible = false;
				this.txtStartProc.Visible = false;
				this.txtEndProc.Visible = false;	
				this.txtStartProc.Enabled = false;
				this.txtEndProc.Enabled = false;	
				this.txtStartProc.Text =null;
				this.txtEndProc.Text =null;
			}
			this.Action ();
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit so the Load, toolbar and list handlers
		/// are attached before those events fire; otherwise Page_Load and the button handlers would
		/// never run.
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
			this.txtStartPart.TextChanged += new System.EventHandler(this.txtStartPart_TextChanged);
			this.rdlChoose.SelectedIndexChanged += new System.EventHandler(this.rdlChoose_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		#endregion

		/// <summary>
		/// Runs on every request, first adding double-click handlers and drop-shadow styles to the
		/// inputs. It then acts on Hidden1: a box id starts a dialog, and a token finishes one.
		/// When Hidden1 matches neither, nothing else happens.
		/// </summary>
		private void Action ()
		{
			this.txtStartPart.Attributes.Add ( "ondblclick" , "txtDblClick(this)");
			this.txtEndPart.Attributes.Add ("ondblclick", "txtDblClick(this)");
			this.txtStartProc.Attributes.Add ("ondblclick", "txtDblClick(this)");
			this.txtEndProc.Attributes.Add ("ondblclick", "txtDblClick(this)");
			this.txtStartDate.Attributes.Add ("ondblclick", "txtDblClick(this)");
			this.txtEndDate.Attributes.Add ("ondblclick", "txtDblClick(this)");

			this.txtStartPart.Style.Add ("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')" );
			this.txtEndPart.Style.Add ("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')" );
			this.txtStartProc.Style.Add ("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')" );
			this.txtEndProc.Style.Add ("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')" );

			// Example: Hidden1 is "txtStartProc", so Hidden1 becomes "StartProc" and the location
			// dialog opens. On the next request with "StartProc", Hidden1 is cleared and
			// Session["prloc02prlocid"] fills txtStartProc.
			string s = this.Hidden1.Value;
			switch (s)
			{
					#region
				case "txtStartProc":
				{
					this.Hidden1.Value  = "StartProc";
					JSUtil.OpenDialog (this ,"../../PlanManage/MrpPreparative/prloc.aspx", 400, 300 ,"particular01");
					break;
				}
				case "StartProc":
				{
					// Clearing Hidden1 first keeps a later postback from applying the same result
					// again. Nulling the Session key keeps one choice from filling a second box.
					this.Hidden1.Value = null ; 
					if (Session ["prloc02prlocid"] != null)
					{
						// If the dialog set nothing in Session, the box keeps its current text.
						this.txtStartProc.Text = Session ["prloc02prlocid"].ToString () ;
						Session ["prloc02prlocid"] = null ; 
					}
					break;;
				}
				case "txtEndProc":
				{
					this.Hidden1.Value  = "EndProc";
					JSUtil.OpenDialog (this ,"../../PlanManage/MrpPreparative/prloc.aspx", 400, 300 ,"particular01");
					break;
				}
				case "EndProc":
				{
					this.Hidden1.Value = null ; 
					if (Session ["prloc02prlocid"] != null)
					{
						this.txtEndProc.Text = Session ["prloc02prlocid"].ToString () ;
						Session ["prloc02prlocid"] = null ; 
					}
					break;;
				}
					
				case "txtStartPart":
				{
					this.Hidden1.Value = "StartPart" ;
					// Leaves the material query in Session under materpublicselect before the
					// dialog opens. It joins the two material tables on 物料编号 and keeps only rows
					// with 购制 P, C, M or W, 计划方法 MPS, 库存 R and 使用状态 other than '4'; it also turns
					// the 购制 code into a label column.
					Session.Add ("materpublicselect" , "SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ") ;
					JSUtil.OpenDialog (this ,"../../PlanManage/MpsParameter/materpublic.aspx", 500, 330 ,"particular01");
					break;
				}	
				case "StartPart":
				{
					this.Hidden1.Value = null; 
					if (Session ["publicMaterID"] != null)
					{
						this.txtStartPart.Text = Session ["publicMaterID"].ToString () ;
						Session ["publicMaterID"] = null ; 
					}
					break;
				}
				case "txtEndPart":
				{
					this.Hidden1.Value  = "EndPart";			
					// Same query as for the start box, so both ends of the range are picked from
					// the same set of materials.
					Session.Add ("materpublicselect" , "SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ") ;
					JSUtil.OpenDialog (this ,"../../PlanManage/MpsParameter/materpublic.aspx", 500, 330 ,"particular01");
					break;
				}
				case "EndPart":
				{
					this.Hidden1.Value = null; 
					if (Session ["publicMaterID"] != null)
					{
						this.txtEndPart.Text = Session ["publicMaterID"].ToString () ;
						Session ["publicMaterID"] = null ; 
					}
					break;
				}	

				case "txtStartDate":
				{
					this.Hidden1.Value  = "StartDate";
					// Both date boxes share the date dialog and Session["ChooseDate"]. The Hidden1
					// token alone decides which box receives the value.
					JSUtil.OpenDialog (this ,"../../PlanManage/MrpSource/date.aspx", 230, 215 ,"particular01");
					break;
				}
				case "StartDate":
				{
					this.Hidden1.Value = null ; 
					if (Session ["ChooseDate"] != null)
					{
						this.txtStartDate.Text = Session ["ChooseDate"].ToString () ;
						Session ["ChooseDate"] = null ; 
					}
					break;;
				}
				case "txtEndDate":
				{
					this.Hidden1.Value  = "EndDate";
					JSUtil.OpenDialog (this ,"../../PlanManage/MrpSource/date.aspx", 230, 215 ,"particular01");
					break;
				}
				case "EndDate":
				{
					this.Hidden1.Value = null ; 
					if (Session ["ChooseDate"] != null)
					{
						this.txtEndDate.Text = Session ["ChooseDate"].ToString () ;
						Session ["ChooseDate"] = null ; 
					}
					break;;
				}
					#endregion
			}
		}

		/// <summary>
		/// Returns false as soon as one check fails, so later checks are skipped. A false from
		/// IsEmptyAlert stops the print. The ends of the ranges are checked, and txtStartPart and
		/// txtStartProc are not. An item in rdlChoose must be selected, since SelectedItem is read
		/// directly.
		/// </summary>
		private bool Check ()
		{
			bool isEmpty;
			
			isEmpty = BelvodexTypical.IsEmptyAlert (this ,"txtEndPart");
			if (isEmpty == false )
			{
				return false ;
			}
			isEmpty = BelvodexTypical.IsEmptyAlert (this ,"txtEndDate");
			if (isEmpty == false )
			{
				return false ;
			}
			// The end-warehouse box is needed only when the selected item's text is "仓库"; in
			// material mode it is hidden and cleared.
			if (this.rdlChoose.SelectedItem.Text == "仓库")
			{
				isEmpty = BelvodexTypical.IsEmptyAlert (this ,"txtEndProc");
				if (isEmpty == false )
				{
					return false ;
				}
			}

			// A blank start date is allowed because the print methods replace it with a default. A
			// non-blank one must still parse as a date. The end date is always checked.
			if (this.txtStartDate.Text.Trim() != "")
			{
				isEmpty = BelvodexTypical.IsDate (this.txtStartDate.Text );
				if (isEmpty == false )
				{
					return false ;
				}
			}
			isEmpty = BelvodexTypical.IsDate (this.txtEndDate.Text);
			if (isEmpty == false )
			{
				return false ;
			}
			return true;
		}

		private void rdlChoose_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.rdlChoose.SelectedItem.Text == "物料")
			{
				this.Label6.Visible = false;
				this.Label7.Visible = false;
				this.txtStartProc.Visible = false;
				this.txtEndProc.Visible = false;	
				this.txtStartProc.Enabled = false;
				this.txtEndProc.Enabled = false;	
				this.txtStartProc.Text =null;
				this.txtEndProc.Text =null;
			}
			else
			{
				this.Label6.Visible = true;
				this.Label7.Visible = true;
				this.txtStartProc.Visible = true;
				this.txtEndProc.Visible = true;	
				this.txtStartProc.Enabled = true;
				this.txtEndProc.Enabled = true;	
			}
		}

		/// <summary>
		/// Reads the "企业名称" entry through GetInfo and casts it to string. The result becomes the
		/// report's companyinfo parameter.
		/// </summary>
		private string CompanyInfo ()
		{
			brametra.CommonUtility.BelvodexClass.CompanyInfo brametraTypical = new brametra.CommonUtility.BelvodexClass.CompanyInfo (); 
			return (string )brametraTypical . GetInfo ("企业名称");
		}

		/// <summary>
		/// Doubles every single quote so the value stays inside one single-quoted literal of the
		/// selection formula. For example, A'B becomes A''B. Null becomes an empty string, which
		/// turns into '' in the formula.
		/// </summary>
		private static string QuoteFormula (string value)
		{
			if (value == null)
			{
				return "" ;
			}
			return value.Replace ("'", "''") ;
		}

		/// <summary>
		/// Prints material mode with CrystalReport7.rpt. The procstart and procend parameters still
		/// receive the warehouse boxes, which are empty in this mode.
		/// </summary>
		private void PrintPart ()
		{
			string strPrStart ;
			string strPrEnd ;
			string strStartDate ;
			string strEndDate ;
			
			strPrStart = this.txtStartPart.Text;
			strPrEnd = this.txtEndPart.Text;
			strStartDate = this.txtStartDate.Text.Trim ();
			strEndDate = this.txtEndDate.Text.Trim ();
			// A blank start date becomes 1900-1-1, so the lower date bound admits every earlier
			// acceptance date. The datestart parameter below still gets the box text as typed,
			// possibly blank.
			if (strStartDate == "")
			{
				strStartDate = "1900-1-1" ;
			}

			CrystalDecisions.CrystalReports.Engine.ReportDocument objRep = new CrystalDecisions.CrystalReports.Engine.ReportDocument ();

			// The path is built from the application root, so the .rpt must sit under
			// Inventory/Print of the deployed application.
			objRep.Load(Server.MapPath(Request.ApplicationPath+"/Inventory/Print/CrystalReport7.rpt")) ;

			CrystalDecisions.Shared.ParameterValues parameterValues = new CrystalDecisions.Shared.ParameterValues ();
			CrystalDecisions.Shared.ParameterDiscreteValue paraDis = new CrystalDecisions.Shared.ParameterDiscreteValue () ;

			paraDis.Value = CompanyInfo();
			parameterValues.Add (paraDis );
			// Each value is set on paraDis and added to the emptied parameterValues before
			// ApplyCurrentValues for the named field, so every field gets only its own value. The
			// names must match the parameter fields defined in the .rpt file.
			objRep.DataDefinition.ParameterFields["companyinfo"].ApplyCurrentValues (parameterValues) ;

			// The title parameter is the text of the selected radio item, not its index.
			paraDis.Value = this.rdlChoose.SelectedItem.Text ;
			parameterValues.Clear ();
			parameterValues.Add (paraDis );
			objRep.DataDefinition.ParameterFields["title"].ApplyCurrentValues (parameterValues) ;

			paraDis.Value = (Session ["uid"]==null ? "" : Session["uid"].ToString ()) ;
			parameterValues.Clear ();
			parameterValues.Add (paraDis ) ;
			objRep.DataDefinition.ParameterFields["printer"].ApplyCurrentValues (parameterValues) ;

			paraDis.Value = txtStartPart.Text;
			parameterValues.Clear ();
			parameterValues.Add (paraDis );
			objRep.DataDefinition.ParameterFields["partstart"].ApplyCurrentValues (parameterValues) ;

			paraDis.Value = this.txtEndPart.Text;
			parameterValues.Clear ();
			parameterValues.Add (paraDis );
			objRep.DataDefinition.ParameterFields["partend"].ApplyCurrentValues (parameterValues) ;

			paraDis.Value = this.txtStartProc.Text;
			parameterValues.Clear ();
			parameterValues.Add (paraDis );
			objRep.DataDefinition.ParameterFields["procstart"].ApplyCurrentValues (parameterValues) ;

			paraDis.Value = this.txtEndProc.Text;
			parameterValues.Clear ();
			parameterValues.Add (paraDis );
			objRep.DataDefinition.ParameterFields["procend"].ApplyCurrentValues (parameterValues) ;
			
			paraDis.Value = this.txtStartDate.Text;
			parameterValues.Clear ();
			parameterValues.Add (paraDis );
			objRep.DataDefinition.ParameterFields["datestart"].ApplyCurrentValues (parameterValues) ;

			paraDis.Value = this.txtEndDate.Text;
			parameterValues.Clear ();
			parameterValues.Add (paraDis );
			objRep.DataDefinition.ParameterFields["dateend"].ApplyCurrentValues (parameterValues) ;

			// Appends to the formula stored in the .rpt with AND, so the report's own conditions
			// still apply. Material numbers compare as strings and both bounds are inclusive:
			// start A100 and end A200 admit A150 but also A1999.
			objRep.DataDefinition.RecordSelectionFormula = objRep.DataDefinition.RecordSelectionFormula + 
				" AND {仓储库存_调整子表.物料编号} >= '" +
				QuoteFormula (strPrStart) + "' AND {仓储库存_调整子表.物料编号} <= '" +
				QuoteFormula (strPrEnd) + "' " ;

			// CDate turns each quoted date string into a date in the formula. A start of 1900-1-1
			// and an end of 2020-12-31 keep rows whose 验收日期 falls inclusively between them.
			objRep.DataDefinition.RecordSelectionFormula = objRep.DataDefinition.RecordSelectionFormula + 
				" AND {仓储库存_调整主表.验收日期} >=CDate('" +
				QuoteFormula (strStartDate) + "') AND {仓储库存_调整主表.验收日期} <= CDate('" +
				QuoteFormula (strEndDate) + "') " ;


			// The loaded report object itself goes into Session for the common print page.
			// Response.Redirect then ends the current response, so nothing after it runs.
			Session["reportSource"]=objRep;
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}

		/// <summary>
		/// Same as PrintPart but with CrystalReport8.rpt and one more range on 调入仓库. The parameter
		/// and formula steps must stay in step with PrintPart for the shared fields.
		/// </summary>
		private void PrintProc ()
		{
			string strPrStart ;
			string strPrEnd ;
			string strStartDate ;
			string strEndDate ;
			string strProcStart ;
			string strProcEnd ;

			strPrStart = this.txtStartPart.Text;
			strPrEnd = this.txtEndPart.Text;
			strStartDate = this.txtStartDate.Text.Trim ();
			strEndDate = this.txtEndDate.Text.Trim ();
			if (strStartDate == "")
			{
				strStartDate = "1900-1-1" ;
			}
			strProcStart = this.txtStartProc.Text;
			strProcEnd  = this.txtEndProc.Text;

			CrystalDecisions.CrystalReports.Engine.ReportDocument objRep = new CrystalDecisions.CrystalReports.Engine.ReportDocument ();

			objRep.Load(Server.MapPath(Request.ApplicationPath+"/Inventory/Print/CrystalReport8.rpt")) ;

			CrystalDecisions.Shared.ParameterValues parameterValues = new CrystalDecisions.Shared.ParameterValues ();
			CrystalDecisions.Shared.ParameterDiscreteValue paraDis = new CrystalDecisions.Shared.ParameterDiscreteValue () ;

			paraDis.Value = CompanyInfo();
			parameterValues.Add (paraDis );
			objRep.DataDefinition.ParameterFields["companyinfo"].ApplyCurrentValues (parameterValues) ;

			paraDis.Value = this.rdlChoose.SelectedItem.Text ;
			parameterValues.Clear ();
			parameterValues.Add (paraDis );
			objRep.DataDefinition.ParameterFields["title"].ApplyCurrentValues (parameterValues) ;

			paraDis.Value = (Session ["uid"]==null ? "" : Session["uid"].ToString ()) ;
			parameterValues.Clear ();
			parameterValues.Add (paraDis ) ;
			objRep.DataDefinition.ParameterFields["printer"].ApplyCurrentValues (parameterValues) ;

			paraDis.Value = txtStartPart.Text;
			parameterValues.Clear ();
			parameterValues.Add (paraDis );
			objRep.DataDefinition.ParameterFields["partstart"].ApplyCurrentValues (parameterValues) ;

			paraDis.Value = this.txtEndPart.Text;
			parameterValues.Clear ();
			parameterValues.Add (paraDis );
			objRep.DataDefinition.ParameterFields["partend"].ApplyCurrentValues (parameterValues) ;

			paraDis.Value = this.txtStartProc.Text;
			parameterValues.Clear ();
			parameterValues.Add (paraDis );
			objRep.DataDefinition.ParameterFields["procstart"].ApplyCurrentValues (parameterValues) ;

			paraDis.Value = this.txtEndProc.Text;
			parameterValues.Clear ();
			parameterValues.Add (paraDis );
			objRep.DataDefinition.ParameterFields["procend"].ApplyCurrentValues (parameterValues) ;
			
			paraDis.Value = this.txtStartDate.Text;
			parameterValues.Clear ();
			parameterValues.Add (paraDis );
			objRep.DataDefinition.ParameterFields["datestart"].ApplyCurrentValues (parameterValues) ;

			paraDis.Value = this.txtEndDate.Text;
			parameterValues.Clear ();
			parameterValues.Add (paraDis );
			objRep.DataDefinition.ParameterFields["dateend"].ApplyCurrentValues (parameterValues) ;

			objRep.DataDefinition.RecordSelectionFormula = objRep.DataDefinition.RecordSelectionFormula + 
				" AND {仓储库存_调整子表.物料编号} >= '" +
				QuoteFormula (strPrStart) + "' AND {仓储库存_调整子表.物料编号} <= '" +
				QuoteFormula (strPrEnd) + "' " ;

			objRep.DataDefinition.RecordSelectionFormula = objRep.DataDefinition.RecordSelectionFormula + 
				" AND {仓储库存_调整主表.验收日期} >= CDate('" +
				QuoteFormula (strStartDate) + "') AND {仓储库存_调整主表.验收日期} <= CDate('" +
				QuoteFormula (strEndDate) + "') " ;

			// The warehouse range is also inclusive and compared as strings. An empty start gives
			// >= '', which admits every warehouse up to the end value.
			objRep.DataDefinition.RecordSelectionFormula = objRep.DataDefinition.RecordSelectionFormula + 
				" AND {仓储库存_调整子表.调入仓库} >= '" +
				QuoteFormula (strProcStart) + "' AND {仓储库存_调整子表.调入仓库} <= '" +
				QuoteFormula (strProcEnd) + "' " ;

			Session["reportSource"]=objRep;
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}

		/// <summary>
		/// Chooses the button by the text of sender.ToString(), so these case labels must match
		/// that text exactly. An unmatched button does nothing.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			switch (sender.ToString() )
			{
				case "ToolbarButton - btnExit" :
				{
					JSUtil.CloseWindow(this);
					break;
				}
				case "ToolbarButton - btnPrint" :
				{
					// Check shows its own message, so a failed check just returns without
					// printing.
					if (this.Check () == false )
					{
						return ;
					}
					// Index 0 is the material choice; any other index prints the warehouse report.
					if (this.rdlChoose.SelectedIndex == 0)
					{
						this.PrintPart();
					}
					else
					{
						this.PrintProc ();
					}

					break;
				}
				case "ToolbarButton - btnHelp" :
				{
					// Help is looked up in order: a static page under help, then an entry that
					// DBUtil.IsHelpExists reports for this page. If neither exists, message 1400
					// from ZenberiaDataBase is shown.
					if (File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Inventory\\Print\\particular.htm"))
					{
						brametra.JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/help/Inventory/Print/particular.htm" ,250);		
						return;
					}
					
					if (brametra.DBUtil.IsHelpExists("Inventory/Print/particular.aspx"))
					{
						brametra.JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Inventory/Print/particular.aspx" ,250);		
						return;
					}
					
					brametra.ZenberiaDataBase zenberiaSE = new brametra.ZenberiaDataBase();
					JSUtil.Alert(this,zenberiaSE.Info(1400));
					break;
				}
			}
		}

		private void txtStartPart_TextChanged(object sender, System.EventArgs e)
		{
		
		}
	}
}
