/*
 * Builds the filter form for a quality report and turns it into a Crystal Reports record-selection
 * formula. Every request first runs Action. Action sets up the range text boxes and then reads the
 * hidden field. Depending on its value, Action either opens a picker dialog and leaves a follow-up
 * key in that field, or, on the postback that carries the key, copies the picked value from
 * Session into the box. The Print button runs Check, then Print. Print loads the report file,
 * appends range, type and status clauses, stores the report in Session and redirects to a shared
 * print page.
 */
namespace brametra.Quality.Report {

	public class printcollect01 : System.Web.UI.Page {

		protected System.Web.UI.WebControls.Label Label1;

		protected System.Web.UI.WebControls.Label Label2;

		protected System.Web.UI.WebControls.RadioButtonList rdlType;

		protected System.Web.UI.WebControls.Label Label4;

		protected System.Web.UI.WebControls.Label Label5;

		protected System.Web.UI.WebControls.TextBox txtStartDate;

		protected System.Web.UI.WebControls.TextBox txtEndDate;

		protected System.Web.UI.WebControls.Label Label6;

		protected System.Web.UI.WebControls.Label Label7;

		protected System.Web.UI.WebControls.TextBox txtEndPart;

		protected System.Web.UI.WebControls.TextBox txtStartPart;

		protected System.Web.UI.WebControls.TextBox txtEndVendor;

		protected System.Web.UI.WebControls.Label Label8;

		protected System.Web.UI.WebControls.TextBox txtStartVendor;

		protected System.Web.UI.WebControls.Label Label9;

		protected System.Web.UI.WebControls.Label Label10;

		protected System.Web.UI.WebControls.CheckBoxList cklStatus;

		protected System.Web.UI.WebControls.Label Label11;

		protected System.Web.UI.WebControls.Label Label12;

		protected System.Web.UI.WebControls.TextBox txtStartIqcno;

		protected System.Web.UI.WebControls.TextBox txtEndIqcno;

		protected System.Web.UI.WebControls.Label Label13;

		protected System.Web.UI.WebControls.Label Label14;

		protected System.Web.UI.WebControls.TextBox txtStartSeq;

		protected System.Web.UI.WebControls.TextBox txtEndSeq;

		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		protected System.Web.UI.WebControls.DropDownList drpChoose;

		/// <summary>
		/// Action runs on every request, postbacks included, so the picker round-trips can finish.
		/// The three status boxes are ticked only on the first load, so a user's later choices
		/// survive postbacks. The list must hold at least three items.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e) {
			Action();
			if (!IsPostBack) {
				//checked
				cklStatus.Items[0].Selected			= true;
				cklStatus.Items[1].Selected			= true;
				cklStatus.Items[2].Selected			= true;
            }
        }

		#region Web Form
		/// <summary>
		/// Handlers are wired before base.OnInit, so the Load handler is attached by the time the
		/// page raises Load.
		/// </summary>
		protected override void OnInit(System.EventArgs e) {
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent() {  
			Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);

			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Hidden1 drives a two-step exchange for each range box. An even key, a text box ID such
		/// as "txtStartIqcno", opens a picker and rewrites Hidden1 to the odd key one higher: 0
		/// writes "StartIqcno", which maps to 1. A later postback carrying that odd key copies the
		/// value the picker left in Session into the box, then clears both Hidden1 and the Session
		/// entry.
		/// </summary>
		private void Action() {
			// The key-to-step table is built once and kept in SwitchCaseTables.PrintCollect01, shared by every request that
			// reaches this code after the first.
			if (SwitchCaseTables.PrintCollect01 == null) {
				// Sixteen keys, 0 to 15, each matching one case of the switch below.
				System.Collections.Hashtable ht = new System.Collections.Hashtable(32,0.5f);
				ht.Add("txtStartIqcno",0);
				ht.Add("StartIqcno",1);
				ht.Add("txtEndIqcno",2);
				ht.Add("EndIqcno",3);

				ht.Add("txtStartDate",4);
				ht.Add("StartDate",5);
				ht.Add("txtEndDate",6);
				ht.Add("EndDate",7);

				ht.Add("txtStartPart",8);
				ht.Add("StartPart",9);
				ht.Add("txtEndPart",10);
				ht.Add("EndPart",11);

				ht.Add("txtStartVendor",12);
				ht.Add("StartVendor",13);
				ht.Add("txtEndVendor",14);
				ht.Add("EndVendor",15);
				SwitchCaseTables.PrintCollect01 = ht;
			}

			// The even keys in the table equal these boxes' IDs, which the double-click hook
			// passes to txtDblClick.
			txtStartIqcno.Attributes.Add("ondblclick","txtDblClick(this)");
			txtEndIqcno.Attributes.Add("ondblclick","txtDblClick(this)");

			txtStartDate.Attributes.Add("ondblclick","txtDblClick(this)");
			txtEndDate.Attributes.Add("ondblclick","txtDblClick(this)");

			txtStartPart.Attributes.Add("ondblclick","txtDblClick(this)");
			txtEndPart.Attributes.Add("ondblclick","txtDblClick(this)");

			txtStartVendor.Attributes.Add("ondblclick","txtDblClick(this)");
			txtEndVendor.Attributes.Add("ondblclick","txtDblClick(this)");

			//imageTransform
			txtStartIqcno.Style.Add("FILTER", "progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
			txtEndIqcno.Style.Add("FILTER", "progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");

			txtStartPart.Style.Add("FILTER", "progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
			txtEndPart.Style.Add("FILTER", "progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");

			txtStartVendor.Style.Add("FILTER", "progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
			txtEndVendor.Style.Add("FILTER", "progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
			
			txtStartSeq.Style.Add("behavior", "url(" + this.Request.ApplicationPath + "/CommonUtility/BelvodexClass/NumericBox.htc)");
			txtEndSeq.Style.Add("behavior", "url(" + this.Request.ApplicationPath + "/CommonUtility/BelvodexClass/NumericBox.htc)");

			string hiddenValue = Hidden1.Value;
			// The null test must come first because a Hashtable throws on a null key. A key the
			// table lacks yields null, so unknown values also stop here, before the unboxing cast.
			if (hiddenValue == null || SwitchCaseTables.PrintCollect01[hiddenValue] == null)
				return;

			switch((int)SwitchCaseTables.PrintCollect01[hiddenValue]) {
				case 0:
					Hidden1.Value = "StartIqcno";
					// SelectedIndex 0 sends type V. Any other index, including -1 when nothing is
					// selected, sends S, both in the picker URL and in Session["sljDefaultType"].
					if(rdlType.SelectedIndex==0) {
						Session.Add("sljDefaultType","V");
						JSUtil.OpenDialog(this,"vensub.aspx?ven=V",400,300,"printcollect01");
					}
					else {
						Session.Add("sljDefaultType","S");
						JSUtil.OpenDialog(this,"vensub.aspx?ven=S",400,300,"printcollect01");
					}
					break;
				case 1:
					Hidden1.Value = null;
					// The result is read as a string array: element 0 fills txtStartIqcno and
					// element 1 fills txtStartSeq. Clearing it keeps a stale pick from being
					// reused on a later round-trip.
					if(Session["sljQualityVensub"]!=null) {
						txtStartIqcno.Text = ((string[])Session["sljQualityVensub"])[0];
						txtStartSeq.Text = ((string[])Session["sljQualityVensub"])[1];
						Session["sljQualityVensub"] = null;
					}
					break;
				case 2:	
					Hidden1.Value = "EndIqcno";
					if(rdlType.SelectedIndex==0) {
						Session.Add("sljDefaultType","V");
						JSUtil.OpenDialog(this,"vensub.aspx?ven=V",400,300,"printcollect01");
					}
					else {
						Session.Add("sljDefaultType","S");
						JSUtil.OpenDialog(this,"vensub.aspx?ven=S",400,300,"printcollect01");
					}
					break;
				case 3:
					Hidden1.Value = null;
					if(Session["sljQualityVensub"]!=null) {
						txtEndIqcno.Text = ((string[])Session["sljQualityVensub"])[0];
						txtEndSeq.Text = ((string[])Session["sljQualityVensub"])[1];
						Session["sljQualityVensub"]=null;
					}
					break;
				case 4:
					// StartDate
					Hidden1.Value = "StartDate";
					JSUtil.OpenDialog(this,"../../PlanManage/MrpSource/date.aspx",230,215,"printcollect01");
					break;
				case 5:
					// StartDate
					Hidden1.Value = null;
					if(Session["ChooseDate"]!=null) {
						txtStartDate.Text = Session["ChooseDate"].ToString();
						Session["ChooseDate"]=null;
					}
					break;
				case 6:
					// EndDate
					Hidden1.Value = "EndDate";
					JSUtil.OpenDialog(this,"../../PlanManage/MrpSource/date.aspx",230,215,"printcollect01");
					break;
				case 7:
					// EndDate
					Hidden1.Value = null;
					if(Session["ChooseDate"]!=null) {
						txtEndDate.Text = Session["ChooseDate"].ToString();
						Session["ChooseDate"]=null;
					}
					break;
				case 8:
					// StartPart
					Hidden1.Value = "StartPart";
					// The material picker gets its query through Session["materpublicselect"] and
					// returns the chosen ID in Session["publicMaterID"], which case 9 reads.
					Session.Add("materpublicselect","SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 "
								   +"FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 "
								   +"WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");
					JSUtil.OpenDialog(this,"../../PlanManage/MpsParameter/materpublic.aspx",500,330,"printcollect01");
					break;
				case 9:
					// StartPart
					Hidden1.Value = null;
					if(Session["publicMaterID"]!=null) {
						txtStartPart.Text = Session["publicMaterID"].ToString();
						Session["publicMaterID"]=null;
					}
					break;
				case 10:
					// EndPart
					Hidden1.Value = "EndPart";
					Session.Add("materpublicselect","SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 "
                                    +"FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 "
									+"WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");
					JSUtil.OpenDialog(this,"../../PlanManage/MpsParameter/materpublic.aspx",500,330,"printcollect01");
					break;
				case 11:
					// EndPart
					Hidden1.Value = null;
					if(Session["publicMaterID"]!=null) {
						txtEndPart.Text = Session["publicMaterID"].ToString();
						Session["publicMaterID"]=null;
					}
					break;

				case 12:
					// StartVendor
					Hidden1.Value = "StartVendor";
					JSUtil.OpenDialog(this,"supply.aspx",400,300,"printcollect01");
					break;

				case 13:
					// StartVendor
					Hidden1.Value = null;
					if(Session["sljQualitySupply"]!=null) {
						txtStartVendor.Text = Session["sljQualitySupply"].ToString();
						Session["sljQualitySupply"]=null;
					}
					break;

				case 14:
					// EndVendor
					Hidden1.Value = "EndVendor";
					JSUtil.OpenDialog(this,"supply.aspx",400,300,"printcollect01");
					break;
				case 15:
					// EndVendor
					Hidden1.Value = null;
					if(Session["sljQualitySupply"]!=null) {
						txtEndVendor.Text = Session["sljQualitySupply"].ToString();
						Session["sljQualitySupply"]=null;
					}
					break;
				
			}
		}

		/// <summary>
		/// Returns false at the first failing test. The end IQC number, end sequence, end date, end
		/// part and end vendor must each pass IsEmptyAlert, and the end date must pass IsDate. The
		/// start date is tested only when it holds non-blank text, because Print substitutes a
		/// default for a blank one.
		/// </summary>
		private bool Check() {
			bool blnReturn;
			blnReturn = BelvodexTypical.IsEmptyAlert(this,txtEndIqcno.ID);
			if(!blnReturn)
				return false;

			blnReturn = BelvodexTypical.IsEmptyAlert(this,txtEndSeq.ID);
			if(!blnReturn)
				return false;

			blnReturn = BelvodexTypical.IsEmptyAlert(this,txtEndDate.ID);
			if(!blnReturn)
				return false;

			blnReturn = BelvodexTypical.IsEmptyAlert(this,txtEndPart.ID);
			if(!blnReturn)
				return false;

			blnReturn = BelvodexTypical.IsEmptyAlert(this,txtEndVendor.ID);
			if(!blnReturn)
				return false;

			blnReturn = BelvodexTypical.IsDate(txtEndDate.Text);
			if(!blnReturn)
				return false;
			if(txtStartDate.Text.Trim()!="") {
				if(!BelvodexTypical.IsDate(txtStartDate.Text))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Doubles single quotes so the text can sit inside a single-quoted formula literal: O'Neil
		/// becomes O''Neil, and null becomes an empty string.
		/// </summary>
		private static string FormulaText(string value) {
			return value == null ? "" : value.Replace("'", "''");
		}

		/// <summary>
		/// Parses with invariant culture and Number style, which allows sign, decimal point and
		/// thousands separators, then writes the number back invariantly. For example, "1,234.5"
		/// becomes 1234.5, and text that does not parse, null included, becomes 0.
		/// </summary>
		private static string FormulaNumber(string value) {
			decimal number;
			if (decimal.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out number))
				return number.ToString(System.Globalization.CultureInfo.InvariantCulture);
			return "0";
		}

		/// <summary>
		/// A blank start date or start sequence falls back to 1900-1-1 or 0, which leaves that
		/// lower bound open. The end values are used as typed, since Check required them to be
		/// non-empty.
		/// </summary>
		private void Print() {
			string items="";

			string startdate = txtStartDate.Text.Trim();
			startdate = startdate.Length == 0?"1900-1-1":startdate;

			string enddate = txtEndDate.Text;
			string startpart = txtStartPart.Text;
			string endpart = txtEndPart.Text;
			string startiqcno = txtStartIqcno.Text;
			string startseq = txtStartSeq.Text.Trim();
			startseq = startseq.Length == 0?"0":startseq;

			string endiqcno = txtEndIqcno.Text;
			string endseq = txtEndSeq.Text;

			CrystalDecisions.CrystalReports.Engine.ReportDocument rdoc = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
			rdoc.Load(Server.MapPath(this.Request.ApplicationPath + "/Quality/Report/CrystalReport6.rpt"));
			
			CrystalDecisions.CrystalReports.Engine.DataDefinition dfn = rdoc.DataDefinition;
			dfn.RecordSelectionFormula = "{质量检验_检验主表.检验日期}>=CDate('" + FormulaText(startdate) + "') AND {质量检验_检验主表.检验日期}<=CDate('" + FormulaText(enddate) + "') "
				+ "AND {质量检验_检验主表.物料编号}>='" + FormulaText(startpart) + "' AND {质量检验_检验主表.物料编号}<='" + FormulaText(endpart) + "'";

			if(rdlType.SelectedItem.Text=="采购") {
				rdoc.DataDefinition.RecordSelectionFormula = rdoc.DataDefinition.RecordSelectionFormula + " AND {质量检验_检验主表.厂商类别} IN ('V')";
			}
			else {
				rdoc.DataDefinition.RecordSelectionFormula = rdoc.DataDefinition.RecordSelectionFormula + " AND {质量检验_检验主表.厂商类别} IN ('S')";
			}

			CrystalDecisions.CrystalReports.Engine.DataDefinition dfn1 = rdoc.DataDefinition;
			dfn1.RecordSelectionFormula = dfn1.RecordSelectionFormula 
				+ " AND {质量检验_检验主表.检验单号}>='" + FormulaText(startiqcno) + "' AND {质量检验_检验主表.行号}>= "+FormulaNumber(startseq)
				+ " AND {质量检验_检验主表.检验单号}<='" + FormulaText(endiqcno) + "' AND {质量检验_检验主表.行号}<="+FormulaNumber(endseq)+" ";
			// Records whose status equals 'NA' are always excluded.
			rdoc.DataDefinition.RecordSelectionFormula = rdoc.DataDefinition.RecordSelectionFormula + " AND {质量检验_检验主表.状态}<>'NA' ";

			// Each ticked status adds an OR term. The terms are later wrapped in one parenthesised
			// group, so they cannot override the ANDs before them.
			if(cklStatus.Items[0].Selected) {
				//OK
				items += " OR {质量检验_检验主表.判定结果}= 'OK'";
			}
			if(cklStatus.Items[1].Selected) {
				//NG
				items += " OR {质量检验_检验主表.判定结果}= 'NG'";
			}
			if(cklStatus.Items[2].Selected) {
				//SA
				items += " OR {质量检验_检验主表.判定结果}= 'SA'";
			}

			//items
			items = items.TrimStart(new char[] {' ','O','R'});
			// TrimStart strips any leading run of spaces, O and R characters, and here it stops at
			// the '{'. For example, " OR {x}= 'OK' OR {x}= 'NG'" becomes "{x}= 'OK' OR {x}= 'NG'".
			// With no box ticked the string is empty, no status clause is added, and every result
			// passes.
			if(items!="") {
				CrystalDecisions.CrystalReports.Engine.DataDefinition dfn2 = rdoc.DataDefinition;
				dfn2.RecordSelectionFormula = dfn2.RecordSelectionFormula +  " AND (" + items + ")" ;
			}



			// The report reaches the common print page through Session["reportSource"], and
			// Response.Redirect ends the current response.
			Session["reportSource"] = rdoc;
			this.Response.Redirect(UIUtil.GetCommonPagePath (this.Request)+"/Print/Default.htm");
			
		}

		/// <summary>
		/// Buttons are told apart by the sender's ToString text; text that matches no case does
		/// nothing.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e) {
			switch (sender.ToString()) {
				case "ToolbarButton - btnPrint":
					if(!Check())
						return;
					Print();
					break;

				case "ToolbarButton - btnHelp":
					// Help is sought first as a static file, then through DBUtil.IsHelpExists. If
					// neither is found, an info message fetched by number is shown.
					if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Quality\\Report\\printcollect.htm")) {
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Quality/Report/printcollect.htm",250);
					}
					else if(DBUtil.IsHelpExists("Quality/Report/printcollect.aspx")) {
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Quality/Report/printcollect.aspx",250);
					}
					else {
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
					break;

				case "ToolbarButton - btnExit":
					JSUtil.CloseWindow(this);
					break;
			}	
		}
	}
}
