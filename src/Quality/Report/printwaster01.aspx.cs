/*
 * Collects range filters for a quality inspection report and prints it through Crystal Reports.
 * Each lookup box takes two postbacks. On the first, Hidden1 carries the box's name, a dialog
 * opens, and Hidden1 is rewritten to a result key. On the second, the dialog's answer is copied
 * out of Session into the box, and both the answer and the key are cleared. On Print, Check
 * validates the range ends. Print then escapes each value into a record-selection formula, stores
 * the report in Session["reportSource"] and redirects to the shared print page.
 */
namespace brametra.Quality.Report
{
	using System;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra;

	public class printwaster01 : System.Web.UI.Page
	{
		/// <summary>
		/// Its selected index picks the report's group field in Print through (index+1)%3, so index
		/// 0 groups by formula field 1, index 1 by field 2 and index 2 by field 0.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList drpChoose;
		protected System.Web.UI.WebControls.TextBox txtEndReason;
		protected System.Web.UI.WebControls.Label Label15;
		protected System.Web.UI.WebControls.TextBox txtStartReason;
		protected System.Web.UI.WebControls.Label Label3;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtEndSeq;
		protected System.Web.UI.WebControls.TextBox txtStartSeq;
		protected System.Web.UI.WebControls.Label Label14;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.TextBox txtEndIqcno;
		protected System.Web.UI.WebControls.TextBox txtStartIqcno;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.Label Label11;
		/// <summary>
		/// Print reads only the first three items, mapped in order to the results OK, NG and SA;
		/// Page_Load needs at least three items to exist.
		/// </summary>
		protected System.Web.UI.WebControls.CheckBoxList cklStatus;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.TextBox txtStartVendor;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtEndVendor;
		protected System.Web.UI.WebControls.TextBox txtStartPart;
		protected System.Web.UI.WebControls.TextBox txtEndPart;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label4;
		/// <summary>
		/// Index 0 sends V to the inspection-number dialog and any other index sends S; Print picks
		/// the vendor category from the selected item's text instead.
		/// </summary>
		protected System.Web.UI.WebControls.RadioButtonList rdlType;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		/// <summary>
		/// Holds the pending lookup step between postbacks; Action uses it as a key into the shared
		/// case table and rewrites it to the next step or to null.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Action runs on every request, so dialog results are collected during Load, before the
		/// toolbar click handler that ASP.NET raises after Load.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			Action();

            // The three statuses are preset only on first load so that the user's later choices
            // survive postbacks.
            if (!IsPostBack)
            {
                cklStatus.Items[0].Selected = true;
                cklStatus.Items[1].Selected = true;
                cklStatus.Items[2].Selected = true;           

            }
		}

		/// <summary>
		/// 引发 Init 事件。
		/// </summary>
        /// <param name="e">包含事件数据的 System.EventArgs。</param>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
		#endregion

		/// <summary>
		/// Returns false at the first failed rule. Each End field must pass IsEmptyAlert, in the
		/// order Iqcno, Seq, Date, Part, Vendor, Reason. Then the end date must pass IsDate, and
		/// the start date goes through IsDate only when it is non-blank. Start fields other than
		/// the date are not checked, so they may be empty.
		/// </summary>
		private bool Check()
		{
			bool bOK;

			bOK=BelvodexTypical.IsEmptyAlert(this,"txtEndIqcno");
			if (bOK==false) return false;
			bOK=BelvodexTypical.IsEmptyAlert(this,"txtEndSeq");
			if (bOK==false) return false;
			bOK=BelvodexTypical.IsEmptyAlert(this,"txtEndDate");
			if (bOK==false) return false;
			bOK=BelvodexTypical.IsEmptyAlert(this,"txtEndPart");
			if (bOK==false) return false;
			bOK=BelvodexTypical.IsEmptyAlert(this,"txtEndVendor");
			if (bOK==false) return false;
			bOK=BelvodexTypical.IsEmptyAlert(this,"txtEndReason");
			if (bOK==false) return false;
			bOK=BelvodexTypical.IsDate(txtEndDate.Text);
			if (bOK==false) return false;
			else
			{
				if (txtStartDate.Text.Trim()!="")
				{
					bOK=BelvodexTypical.IsDate(txtStartDate.Text);
					if (bOK==false) return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Builds the shared key-to-case table once, decorates the lookup boxes, then advances
		/// whatever dialog step Hidden1 names.
		/// </summary>
		private void Action()
		{
			if(  global::SwitchCaseTables.PrintWaster01==null)
			{
				// Twenty entries: each box name maps to an even case that opens a dialog, and its
				// result key maps to the next odd case that reads the answer back.
				System.Collections.Hashtable t=new System.Collections.Hashtable(40,0.5f);

				t.Add("txtStartReason",0);
				t.Add("StartReason",1);
		
				t.Add("txtEndReason",2);
				t.Add("EndReason",3);
	
				t.Add("txtStartIqcno",4);
				t.Add("StartIqcno",5);

				t.Add("txtEndIqcno",6);
				t.Add("EndIqcno",7);

				t.Add("txtStartDate",8);
				t.Add("StartDate",9);

				t.Add("txtEndDate",10);
				t.Add("EndDate",11);

				t.Add("txtStartPart",12);
				t.Add("StartPart",13);

				t.Add("txtEndPart",14);
				t.Add("EndPart",15);

				t.Add("txtStartVendor",16);
				t.Add("StartVendor",17);

				t.Add("txtEndVendor",18);
				t.Add("EndVendor",19);
				 // The table is kept in a global member, so it is built on the first request that
				 // finds it null and reused afterward.
				 global::SwitchCaseTables.PrintWaster01 = t;
			}//endif

			// Double-clicking these lookup boxes calls the client function txtDblClick. The two
			// sequence boxes get no handler; they are filled together with the inspection numbers.
			txtStartIqcno.Attributes.Add("ondblclick","txtDblClick(this)");
			txtEndIqcno.Attributes.Add("ondblclick","txtDblClick(this)");
			txtStartDate.Attributes.Add("ondblclick","txtDblClick(this)");
			txtEndDate.Attributes.Add("ondblclick","txtDblClick(this)");
			txtStartPart.Attributes.Add("ondblclick","txtDblClick(this)");
			txtEndPart.Attributes.Add("ondblclick","txtDblClick(this)");
			txtStartVendor.Attributes.Add("ondblclick","txtDblClick(this)");
			txtEndVendor.Attributes.Add("ondblclick","txtDblClick(this)");
			
			txtStartReason.Attributes.Add("ondblclick","txtDblClick(this)");
			txtEndReason.Attributes.Add("ondblclick","txtDblClick(this)");

			// Adds a gray 5-pixel drop shadow through the IE filter style to the lookup boxes
			// other than the two dates.
			txtEndReason.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
			txtStartReason.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
			
			txtStartIqcno.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
			txtEndIqcno.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
		
			txtStartPart.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
			txtEndPart.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
			
			txtStartVendor.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
			txtEndVendor.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");

            // Attaches the NumericBox.htc behavior, resolved under the application path, to both
            // sequence boxes.
            txtStartSeq.Style.Add("behavior", "url("+Request.ApplicationPath+ "/CommonUtility/BelvodexClass/NumericBox.htc)"); 
            txtEndSeq.Style.Add("behavior", "url("+Request.ApplicationPath+ "/CommonUtility/BelvodexClass/NumericBox.htc)"); 


			//according to derivation, Turn to action
			string action=Hidden1.Value;
			// A null key would make the Hashtable indexer throw, and an unknown value such as an
			// empty string returns null, so both cases leave the method without action.
			if (action==null || global::SwitchCaseTables.PrintWaster01[action]==null) return;
			switch( (int)( global::SwitchCaseTables.PrintWaster01[action]))
			{
				// Even cases open a dialog and set Hidden1 to the result key, so the next postback
				// lands in the following odd case.
				case 0://"txtStartReason":
					Hidden1.Value= "StartReason";
					JSUtil.OpenDialog(this,"sysreason.aspx",400,300,"printwaster01");
					break;

				// Odd cases clear Hidden1 first. If the dialog left a value in Session, they copy
				// it into the box and remove it so that a later lookup sharing the key does not
				// read it again.
				case 1://"StartReason":
					Hidden1.Value= null;
					if (Session["sljQualityReason"]==null)
					{}
					else
					{
						txtStartReason.Text=Session["sljQualityReason"].ToString();
						Session["sljQualityReason"]= null;
					}
					break;

				case 2://"txtEndReason":
					Hidden1.Value= "EndReason";
					JSUtil.OpenDialog(this,"sysreason.aspx",400,300,"printwaster01");
					break;

				case 3://"EndReason":
					Hidden1.Value= null;
					if (Session["sljQualityReason"]==null)
					{}
					else
					{
						txtEndReason.Text=Session["sljQualityReason"].ToString();
						Session["sljQualityReason"]= null;
					}
					break;

                // Session.Add replaces any earlier sljDefaultType, and the same letter also goes
                // in the dialog's query string.
                case 4://"txtStartIqcno":
					Hidden1.Value= "StartIqcno";
					if (rdlType.SelectedIndex==0)
					{
						Session.Add("sljDefaultType","V");
						JSUtil.OpenDialog(this,"vensub.aspx?ven=V",400,300,"printwaster01");
					}
					else
					{
						Session.Add("sljDefaultType","S");
						JSUtil.OpenDialog(this,"vensub.aspx?ven=S",400,300,"printwaster01");
					}
					break;

				// The value under sljQualityVensub is cast to string[], for example {A, 3}.
				// Element 0 fills the inspection number and element 1 the sequence, so
				// txtStartIqcno gets A and txtStartSeq gets 3.
				case 5://"StartIqcno":
					Hidden1.Value= null;
					if (Session["sljQualityVensub"]==null)
					{}
					else
					{
						txtStartIqcno.Text=((string[])Session["sljQualityVensub"])[0];
						txtStartSeq.Text=((string[])Session["sljQualityVensub"])[1];
						Session["sljQualityVensub"]= null;
					}
					break;

				case 6://"txtEndIqcno":
					Hidden1.Value= "EndIqcno";
					if (rdlType.SelectedIndex==0)
					{
						Session.Add("sljDefaultType","V");
						JSUtil.OpenDialog(this,"vensub.aspx?ven=V",400,300,"printwaster01");
					}
					else
					{
						Session.Add("sljDefaultType","S");
						JSUtil.OpenDialog(this,"vensub.aspx?ven=S",400,300,"printwaster01");
					}
					break;

				case 7://"EndIqcno":
					Hidden1.Value= null;
					if (Session["sljQualityVensub"]==null)
					{}
					else
					{
						txtEndIqcno.Text=((string[])Session["sljQualityVensub"])[0];
						txtEndSeq.Text=((string[])Session["sljQualityVensub"])[1];
						Session["sljQualityVensub"]= null;
					}
					break;

				// Start and end dates share one date dialog and the ChooseDate session key; only
				// the Hidden1 step decides which box receives the value.
				case 8://"txtStartDate":
					Hidden1.Value= "StartDate";
					JSUtil.OpenDialog(this,"../../PlanManage/MrpSource/date.aspx",230,215,"printwaster01");
					break;

				case 9://"StartDate":
					Hidden1.Value= null;
					if (Session["ChooseDate"]==null)
					{}
					else
					{
						txtStartDate.Text=Session["ChooseDate"].ToString();
						Session["ChooseDate"]= null;
					}
					break;

				case 10://"txtEndDate":
					Hidden1.Value= "EndDate";
					JSUtil.OpenDialog(this,"../../PlanManage/MrpSource/date.aspx",230,215,"printwaster01");
					break;

				case 11://"EndDate":
					Hidden1.Value= null;
					if (Session["ChooseDate"]==null)
					{}
					else
					{
						txtEndDate.Text=Session["ChooseDate"].ToString();
						Session["ChooseDate"]= null;
					}
					break;

				// Leaves the query text under materpublicselect before opening materpublic.aspx;
				// the chosen value comes back under publicMaterID.
				case 12://"txtStartPart":
					Hidden1.Value= "StartPart";
                    Session.Add("materpublicselect", "SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");
                    JSUtil.OpenDialog(this, "../../PlanManage/MpsParameter/materpublic.aspx", 500, 330, "printwaster01");

					break;

				case 13://"StartPart":
					Hidden1.Value= null;
					if (Session["publicMaterID"]==null)
					{}
					else
					{
						txtStartPart.Text=Session["publicMaterID"].ToString();
						Session["publicMaterID"]= null;
					}
					break;

				case 14://"txtEndPart":
					Hidden1.Value= "EndPart";
                    Session.Add("materpublicselect", "SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");
                    JSUtil.OpenDialog(this, "../../PlanManage/MpsParameter/materpublic.aspx", 500, 330, "printwaster01");
					break;

				case 15://"EndPart":
					Hidden1.Value= null;
					if (Session["publicMaterID"]==null)
					{}
					else
					{
						txtEndPart.Text=Session["publicMaterID"].ToString();
						Session["publicMaterID"]= null;
					}
					break;

				// The answer is read from sljQualitySupply, the same key supply01 writes when a
				// supplier row is selected.
				case 16://"txtStartVendor":
					Hidden1.Value= "StartVendor";
					JSUtil.OpenDialog(this,"supply.aspx",400,300,"printwaster01");
					break;

				case 17://"StartVendor":
					Hidden1.Value= null;
					if (Session["sljQualitySupply"]==null)
					{}
					else
					{
						txtStartVendor.Text=Session["sljQualitySupply"].ToString();
						Session["sljQualitySupply"]= null;
					}
					break;

				case 18://"txtEndVendor":
					Hidden1.Value= "EndVendor";
					JSUtil.OpenDialog(this,"supply.aspx",400,300,"printwaster01");
					break;

				case 19://"EndVendor":
					Hidden1.Value= null;
					if (Session["sljQualitySupply"]==null)
					{}
					else
					{
						txtEndVendor.Text=Session["sljQualitySupply"].ToString();
						Session["sljQualitySupply"]= null;
					}
					break;

			}//endswitch
		}

		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted formula literal, for
		/// example A'B becomes A''B; null becomes an empty string.
		/// </summary>
		private static string FormulaText(string value)
		{
			return value==null ? "" : value.Replace("'","''");
		}

		/// <summary>
		/// Keeps only text int.TryParse accepts, so "12" stays 12 while blank or non-numeric text
		/// becomes 0, keeping the numeric comparison valid.
		/// </summary>
		private static string FormulaNumber(string value)
		{
			int n;
			return int.TryParse(value, out n) ? n.ToString() : "0";
		}

		/// <summary>
		/// Builds the record-selection formula piece by piece from the form, sets the grouping
		/// field, hands the report over through Session and redirects; the toolbar calls it only
		/// after Check succeeds.
		/// </summary>
		private void Print()
		{
            CrystalDecisions.CrystalReports.Engine.ReportDocument crp = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
            crp.Load(Server.MapPath(Request.ApplicationPath + "/Quality/Report/CrystalReport8.rpt"));
			
			string sCondition="";

			string StartIqcno=FormulaText(txtStartIqcno.Text);
			string s5=FormulaNumber(txtStartSeq.Text);
			string EndIqcno=FormulaText(txtEndIqcno.Text);
			string s7=FormulaNumber(txtEndSeq.Text);
			string StartDate=FormulaText(txtStartDate.Text.Trim());
			// A blank start date falls back to a fixed early date so that the CDate lower bound
			// still parses. The end date cannot be blank here because Check requires it.
			if (StartDate.Length==0)
			{StartDate="1900-1-1";}
			string EndDate=FormulaText(txtEndDate.Text);
			string StartPart=FormulaText(txtStartPart.Text);
			string EndPart=FormulaText(txtEndPart.Text);
			string StartVendor=FormulaText(txtStartVendor.Text);
			string EndVendor=FormulaText(txtEndVendor.Text);
			string StartReason=FormulaText(txtStartReason.Text);
			string EndReason=FormulaText(txtEndReason.Text);

            // Inspection number and line number are bounded separately rather than as one combined
            // key, so a sequence range of 2 to 5 applies to every inspection number in range.
            crp.DataDefinition.RecordSelectionFormula= " {质量检验_检验主表.状态} <> 'NA' AND {质量检验_检验主表.检验单号} >= '"+StartIqcno+
                "' AND {质量检验_检验主表.行号}>= "+s5+
                " AND {质量检验_检验主表.检验单号} <= '"+EndIqcno+ 
                "' AND {质量检验_检验主表.行号} <= "+ s7 ;
            crp.DataDefinition.RecordSelectionFormula = crp.DataDefinition.RecordSelectionFormula + "  AND {质量检验_检验主表.检验日期} >=CDate('"+StartDate+
                "') AND {质量检验_检验主表.检验日期} <= CDate('"+EndDate+"') ";
            crp.DataDefinition.RecordSelectionFormula = crp.DataDefinition.RecordSelectionFormula + "  AND {质量检验_检验主表.物料编号} >= '" + StartPart + "' AND {质量检验_检验主表.物料编号} <= '" + EndPart + "' ";
            crp.DataDefinition.RecordSelectionFormula = crp.DataDefinition.RecordSelectionFormula + "  AND {质量检验_检验主表.厂商编号} >= '" + StartVendor + "' AND {质量检验_检验主表.厂商编号} <= '" + EndVendor + "' ";
            crp.DataDefinition.RecordSelectionFormula = crp.DataDefinition.RecordSelectionFormula + "  AND {质量检验_检验子表.原因码} >= '" + StartReason + "' AND {质量检验_检验子表.原因码} <= '" + EndReason + "' ";
			// Compares the selected item's display text, so renaming that item in the markup
			// changes which category branch runs.
			if (rdlType.SelectedItem.Text=="采购")
			{
                crp.DataDefinition.RecordSelectionFormula += " AND {质量检验_检验主表.厂商类别} IN ('V') ";
			}
			else
			{
                crp.DataDefinition.RecordSelectionFormula += " AND {质量检验_检验主表.厂商类别} IN ('S') ";
			}
			// Each checked status appends an OR term with a leading " OR ", which is stripped
			// below.
			if (cklStatus.Items[0].Selected)
			{
				sCondition+=" OR {质量检验_检验主表.判定结果}= 'OK'";
			}
			if (cklStatus.Items[1].Selected)
			{
				sCondition+=" OR {质量检验_检验主表.判定结果}= 'NG'";
			}
			if (cklStatus.Items[2].Selected)
			{
				sCondition+=" OR {质量检验_检验主表.判定结果}= 'SA'";
			}
			// TrimStart removes any leading run of spaces, O and R and stops at the brace of the
			// first term. With OK and SA checked, " OR {..}='OK' OR {..}='SA'" becomes "{..}='OK'
			// OR {..}='SA'". With nothing checked the result is empty and no status clause is
			// added.
			sCondition= sCondition.TrimStart(new char[]{' ','O','R'});
			if (sCondition!="")
			{
				crp.DataDefinition.RecordSelectionFormula+=" AND ("+sCondition+")";
			}
             
			crp.DataDefinition.GroupSelectionFormula.ToString();
			// The modulo indexes FormulaFields 0 to 2, so the report needs at least three formula
			// fields; the chosen field becomes the condition of group 0.
			crp.DataDefinition.Groups[0].ConditionField  = (CrystalDecisions.CrystalReports.Engine.FieldDefinition)crp.DataDefinition.FormulaFields[(drpChoose.SelectedIndex+1)%3];

			// The report object itself is stored in session for the print page to render, and
			// Response.Redirect ends this response.
			Session["reportSource"]=crp;
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}

		/// <summary>
		/// The button is recognized by sender.ToString(), so each case string must match that text
		/// exactly.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			// Process the selected Button and perform an appropriate action.
			switch (sender.ToString())
			{
				case "ToolbarButton - btnPrint":
					if (!Check()) return;
					this.Print();
					break;

				case "ToolbarButton - btnHelp":
					// Help first looks for a static file under the help folder, then asks DBUtil
					// for a stored entry, and otherwise alerts message 1400 from
					// ZenberiaDataBase.Info.
					if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Quality\\Report\\printwaster.htm"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help"+ "/Quality/Report/printwaster.htm", 250);
					}
					else
					{
						if(DBUtil.IsHelpExists("Production/Print/printwaster.aspx"))
						{
							JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Quality/Report/printwaster.aspx" , 250);
						}
						else
						{
							JSUtil.Alert(this,(new ZenberiaDataBase()).Info(1400));
						}//endif
					}//endif
					break;

				case "ToolbarButton - btnExit":
					JSUtil.CloseWindow(this);
					break;
			}
		}
	}
}
