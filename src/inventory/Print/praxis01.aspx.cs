/*
 * Builds a filtered stock report: the user sets ranges for part, warehouse and lot, and
 * RadioButtonList1 chooses which of three report fields the part range filters. Picking a value
 * takes two postbacks through Hidden1 and Session: the first opens a picker dialog and advances
 * Hidden1 to a return state, and the next copies the picker's Session value into the text box and
 * clears it. Pressing Print runs Check first. Print then joins the ranges into one Crystal record
 * selection formula, puts the loaded report in Session and redirects to the shared print page.
 */
namespace brametra.Inventory.Print
{
	using System;
	using System.Web;
	using System.Drawing;
	using System.Data.SqlClient;
	using System.Web.Services;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls; 

	using DataTransformService;

	using CrystalDecisions.CrystalReports.Engine;
	using CrystalDecisions.Web;
	using CrystalDecisions.Shared;

	public class praxis01 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		/// <summary>
		/// Index 0, 1 or 2 decides which picker Action opens, which Session key returns the pick
		/// and which report field Print filters the part range on.
		/// </summary>
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		/// <summary>
		/// Start and end of the part range, emptied whenever RadioButtonList1 changes because a
		/// value picked under one mode belongs to a different field.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtStartPart;
		protected System.Web.UI.WebControls.TextBox txtEndPart;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.CheckBox CheckBox1;
		/// <summary>
		/// When checked, Print adds a condition that drops rows whose 现有数量 field is 0.
		/// </summary>
		protected System.Web.UI.WebControls.CheckBox chkZero;
		protected System.Web.UI.WebControls.TextBox txtEndProc;
		protected System.Web.UI.WebControls.TextBox txtStartProc;
		protected System.Web.UI.WebControls.TextBox txtEndLotno;
		protected System.Web.UI.WebControls.TextBox txtStartLotno;
		/// <summary>
		/// Holds the pick state between postbacks: a text box id means open its picker, a state
		/// such as StartProc means read the returned value, and null means nothing is pending.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.WebControls.Label Label1;
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Runs on every request, postbacks included, so the Hidden1 handshake is handled
            // before control event handlers such as Toolbar1_ButtonClick.
            Action();
        }
        #region ============Web 窗体设计器生成的代码============
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            // Handlers are wired before base.OnInit so that Page_Load is attached before the Load
            // event is raised.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            Toolbar1.ButtonClick += new System.EventHandler(Toolbar1_ButtonClick);
            RadioButtonList1.SelectedIndexChanged += new System.EventHandler
                (RadioButtonList1_SelectedIndexChanged);
            Load += new System.EventHandler(Page_Load);
        }
        #endregion
        private void Action()
        {		
            // Only the part and warehouse boxes get the double-click hook and only the part boxes
            // get the shadow style; the lot boxes get neither.
            txtStartPart.Attributes.Add("ondblclick", "txtDblClick(this)");
            txtEndPart.Attributes.Add("ondblclick", "txtDblClick(this)");
            txtStartProc.Attributes.Add("ondblclick","txtDblClick(this)");
            txtEndProc.Attributes.Add("ondblclick","txtDblClick(this)");
            txtStartPart.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
            txtEndPart.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");

            // Example: Hidden1 = "txtStartProc" opens prloc.aspx and sets Hidden1 to "StartProc".
            // On the next postback that state copies Session["prloc02prlocid"] into txtStartProc,
            // then clears both Hidden1 and the key.
            switch (Hidden1.Value)
            {
                case "txtStartProc":
                    Hidden1.Value = "StartProc";
                    JSUtil.OpenDialog(this, "../../PlanManage/MrpPreparative/prloc.aspx",400,300,"praxis01");
                    break;
                case "StartProc":
                    Hidden1.Value = null;
                    if (Session["prloc02prlocid"] != null)
                    {
                        txtStartProc.Text = Session["prloc02prlocid"].ToString();				
                        // Clearing the key keeps an old pick from filling a later box, since
                        // StartProc and EndProc read the same key.
                        Session["prloc02prlocid"] = null;
                    }
                    break;
                case "txtEndProc":
                    Hidden1.Value = "EndProc";
                    JSUtil.OpenDialog(this, "../../PlanManage/MrpPreparative/prloc.aspx",400,300,"praxis01");
                    break;
                case "EndProc":
                    Hidden1.Value = null;
                    if (Session["prloc02prlocid"] != null)
                    {
                        txtEndProc.Text = Session["prloc02prlocid"].ToString();				
                        Session["prloc02prlocid"] = null;
                    }
                    break;
                case "txtStartPart":
                    Hidden1.Value = "StartPart";
                    // The picker depends on the current mode. An index outside 0 to 2 opens
                    // nothing, yet Hidden1 has already moved to StartPart.
                    switch (RadioButtonList1.SelectedIndex)
                    {
                        case 0:
                            // The query text is stored under materpublicselect before
                            // materpublic.aspx opens; the end-part branch stores the same text.
                            Session.Add("materpublicselect", "SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");
                            JSUtil.OpenDialog(this, "../../PlanManage/MpsParameter/materpublic.aspx",500,330,"praxis01");                     
                            break;
                        case 1:
                            JSUtil.OpenDialog(this,"itemtype.aspx",400,300,"praxis01");
                            break;
                        case 2:
                            JSUtil.OpenDialog(this,"miniclass.aspx",400,300,"praxis01");
                            break;					
                    }
                    break;
                case "StartPart":
                    Hidden1.Value = null;
                    // The mode must still be the one that opened the picker, because each mode
                    // returns through its own key: 0 uses publicMaterID, 1 uses
                    // sljInventoryItemtype, 2 uses sljInventoryMinclass.
                    switch (RadioButtonList1.SelectedIndex)
                    {
                        case 0:
                            if (Session["publicMaterID"] != null)
                            {
                                txtStartPart.Text = Session["publicMaterID"].ToString();				
                                Session["publicMaterID"] = null;
                            }
                            break;
                        case 1:
                            if (Session["sljInventoryItemtype"] != null)
                            {
                                txtStartPart.Text = Session["sljInventoryItemtype"].ToString();				
                                Session["sljInventoryItemtype"] = null;
                            }
                            break;
                        case 2:
                            if (Session["sljInventoryMinclass"] != null)
                            {
                                txtStartPart.Text = Session["sljInventoryMinclass"].ToString();				
                                Session["sljInventoryMinclass"] = null;
                            }
                            break;
                    }
                    break;
                case "txtEndPart":
                    Hidden1.Value = "EndPart";
                    switch (RadioButtonList1.SelectedIndex)
                    {
                        case 0:
                            Session.Add("materpublicselect","SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");
                            JSUtil.OpenDialog(this, "../../PlanManage/MpsParameter/materpublic.aspx",500,330,"praxis01");                                                
                            break;
                        case 1:
                            JSUtil.OpenDialog(this,"itemtype.aspx",400,300,"praxis01");
                            break;
                        case 2:
                            JSUtil.OpenDialog(this,"miniclass.aspx",400,300,"praxis01");
                            break;				
                    }	
                    break;
                case "EndPart":
                    Hidden1.Value = null;
                    switch (RadioButtonList1.SelectedIndex)
                    {
                        case 0:
                            if (Session["publicMaterID"] != null)
                            {
                                txtEndPart.Text = Session["publicMaterID"].ToString();				
                                Session["publicMaterID"] = null;
                            }
                            break;
                        case 1:
                            if (Session["sljInventoryItemtype"] != null)
                            {
                                txtEndPart.Text = Session["sljInventoryItemtype"].ToString();				
                                Session["sljInventoryItemtype"] = null;
                            }
                            break;
                        case 2:
                            if (Session["sljInventoryMinclass"] != null)
                            {
                                txtEndPart.Text = Session["sljInventoryMinclass"].ToString();				
                                Session["sljInventoryMinclass"] = null;
                            }
                            break;
                    }	
                    break;
            }
        }

        private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
			
            // Label7 and Label6 take the chosen item's text after "起始 " and "结束 "; the part boxes
            // are emptied because their old values belong to the previous field.
            Label7.Text = "起始 "+RadioButtonList1.SelectedItem.Text;
            Label6.Text = "结束 "+RadioButtonList1.SelectedItem.Text;
            txtStartPart.Text=null;
            txtEndPart.Text=null;
        }
        private static string QuoteFormula(string value)
        {
            // Doubles each single quote so the text fits inside a single-quoted formula literal,
            // e.g. A'B becomes A''B; null is returned unchanged.
            return value == null ? value : value.Replace("'", "''");
        }
        private void Print()
        {
            string Mode = Convert.ToString(RadioButtonList1.SelectedIndex+1);
            string StartPart=QuoteFormula(txtStartPart.Text);
            string EndPart=QuoteFormula(txtEndPart.Text);
            string StartProc=QuoteFormula(txtStartProc.Text);
            string EndProc=QuoteFormula(txtEndProc.Text);
            string StartLotno=QuoteFormula(txtStartLotno.Text);
            string EndLotno=QuoteFormula(txtEndLotno.Text);
            bool HasZero=chkZero.Checked;
            ReportDocument ReportDocument1 = new ReportDocument();
            // The report file is resolved from the application path, so the lookup follows
            // whichever virtual directory the application runs under.
            ReportDocument1.Load(Server.MapPath(Request.ApplicationPath + "/Inventory/Print/CrystalReport1.rpt"));
            // Comparisons are on text, so ranges are lexical: start "A100" and end "A200" take
            // "A150" but also "A1999".
            switch(RadioButtonList1.SelectedIndex)
            {
                case 0:
                    ReportDocument1.DataDefinition.RecordSelectionFormula =
                        "{仓储库存_平均成本.物料编号} >= '" + StartPart + "' AND " +
                        "{仓储库存_平均成本.物料编号} <= '" + EndPart + "' ";
                    break;
                case 1:
                    ReportDocument1.DataDefinition.RecordSelectionFormula =
                        "{物料档案_基本档案.物料分类} >= '" + StartPart + "' AND " +
                        "{物料档案_基本档案.物料分类} <= '" + EndPart + "' ";
                    break;
                case 2:
                    ReportDocument1.DataDefinition.RecordSelectionFormula =
                        "{物料档案_基本档案.商品代码} >= '" + StartPart + "' AND " +
                        "{物料档案_基本档案.商品代码} <= '" + EndPart + "' ";
                    break;
            }
            // The warehouse and lot ranges are ANDed onto the part range, so a row must fall
            // inside all three to print.
            ReportDocument1.DataDefinition.RecordSelectionFormula =ReportDocument1.DataDefinition.RecordSelectionFormula +
                " AND ( {仓储库存_平均成本.仓库编号} >= '"+StartProc+"' ) AND " +
                " ( {仓储库存_平均成本.仓库编号} <= '"+EndProc+"' ) ";
			
            ReportDocument1.DataDefinition.RecordSelectionFormula = ReportDocument1.DataDefinition.RecordSelectionFormula +
                " AND ( {仓储库存_物料数量.批次编号} >= '"+StartLotno+"' ) AND " + 
                "( {仓储库存_物料数量.批次编号} <= '"+EndLotno+"' )  ";
				
            if(HasZero)
            {
                // The leading tab is only whitespace inside the formula text.
                ReportDocument1.DataDefinition.RecordSelectionFormula += "\tAND  {仓储库存_物料数量.现有数量}<> 0 ";
            }

            // The report object goes to the print page through Session under reportSource;
            // Response.Redirect then ends this response.
            Session["reportSource"]=ReportDocument1;
            Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
        }
        private bool Check()
        {
            bool result;
            // Only the three end fields are checked, in this order, and the first one for which
            // IsEmptyAlert returns false stops the check; the start fields are not checked here.
            result=BelvodexTypical.IsEmptyAlert(this,"txtEndPart");
            if(result==false){return false;}
            result=BelvodexTypical.IsEmptyAlert(this,"txtEndProc");
            if(result==false){return false;}
            result=BelvodexTypical.IsEmptyAlert(this,"txtEndLotno");
            if(result==false){return false;}
            return true;;
        }

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            // Dispatch is on the button's ToString text, so each case string must match exactly;
            // any other button does nothing.
            switch (sender.ToString())
            {
                case "ToolbarButton - btnPrint":
                    // Print runs only after Check returns true.
                    if (!Check())return;
                    this.Print() ;
                    break;
                case "ToolbarButton - btnHelp":
                    // Help falls back in order: a static file under help on disk, then a
                    // database-held page shown through Help.aspx, then an alert carrying message
                    // 1400 from ZenberiaDataBase.
                    if (System.IO.File.Exists(this.Server.MapPath(Request.ApplicationPath.ToString()) + "\\help\\Inventory\\Print\\praxis.htm")) 
                    {
                        JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/Inventory/Print/praxis.htm", 250);
                    }else{
                        if (DBUtil.IsHelpExists("Inventory/Print/praxis.aspx")==true)
                        {
                            JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Inventory/Print/praxis.aspx",250);
                        }
                        else
                        {
                            ZenberiaDataBase hdb=new ZenberiaDataBase();
                            JSUtil.Alert(this , hdb.Info(1400));
                        }
                    }				
                    break;
                case "ToolbarButton - btnExit":
                    JSUtil.CloseWindow(this);
                    break;
            }
        }



	}
}
