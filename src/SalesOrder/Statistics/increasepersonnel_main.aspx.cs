/*
 * Lets a user choose a salesperson range, a year, a month range and one of three report layouts in
 * ddlPrint, then passes a filtered Crystal report on to a common print page. A print request comes
 * either from the toolbar OK button or from a load with Event=OnEnterPress. Both paths go through
 * DealWithPrint, which runs InspectData and then the DoPrint method for the selected index. Each
 * DoPrint method first runs a matching SQL check in a Have method, builds a record selection
 * formula with the same filters, fills the report parameters in SetParameters, stores the report
 * in Session["reportSource"] and redirects. Picker results come back through the session keys
 * PersonnalID, BomID and ClassID, which Text_OnDlbClick copies into the textbox named by the
 * clickedid query value and then clears.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.Web;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using System.IO;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Statistics
{
	/// <summary>
	/// increasepersonnel_main 的摘要说明。
	/// </summary>
	public class increasepersonnel_main : System.Web.UI.Page
	{		
		/// <summary>
		/// txtSalesID1 is the lower and txtSalesID2 the upper salesperson bound. Both are compared
		/// as strings in SQL and in the report formula, so an empty lower bound matches every
		/// number.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtSalesID2;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.TextBox txtSalesID1;
		protected System.Web.UI.WebControls.Label Label8;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label LabProductID1;
		protected System.Web.UI.WebControls.Label LabProductID2;
		protected System.Web.UI.WebControls.TextBox txtProductID1;
		protected System.Web.UI.WebControls.TextBox txtProductID2;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		/// <summary>
		/// txtYear1 selects a single year. txtMonth1 and txtMonth2 bound an inclusive month range
		/// within that year.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtYear1;
		protected System.Web.UI.WebControls.TextBox txtYear2;
		protected System.Web.UI.WebControls.TextBox txtMonth2;
		protected System.Web.UI.WebControls.TextBox txtMonth1;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		/// <summary>
		/// The selected index picks the report: 0 filters by salesperson only, 1 adds the product
		/// number range, and 2 adds the product class range. DealWithPrint, SetParameters,
		/// InspectData and ddlPrint_SelectedIndexChanged all switch on this index.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlPrint;
		protected System.Web.UI.WebControls.Label LabProductClass1;
		protected System.Web.UI.WebControls.Label LabProductClass2;
		protected System.Web.UI.WebControls.TextBox txtProductClass1;
		protected System.Web.UI.WebControls.TextBox txtProductClass2;



		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit so that the Init handler it attaches is
		/// already in place when base.OnInit raises Init. Reversing the two calls would skip
		/// increasepersonnel_main_Init.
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
			this.ddlPrint.SelectedIndexChanged += new System.EventHandler(this.ddlPrint_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.increasepersonnel_main_Init);

		}
		#endregion

		/// <summary>
		/// Runs on every request, postbacks included, and before control events such as
		/// Toolbar1_ButtonClick. A picker result is therefore copied into its textbox before any
		/// print request reads the fields.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{		
			// 在此处放置用户代码以初始化页面
			//双击文本框
			Text_OnDlbClick();
			//回车键出发事件
			if ( Request.QueryString["Event"] == "OnEnterPress")
			{
				// Points the increasepersonnel_main element's action at the page URL without a
				// query string, so a later post does not carry the Event value again.
				// DealWithPrint then runs as if OK had been pressed.
				JSUtil.ExecuteBlock(this, "increasepersonnel_main.action=\"increasepersonnel_main.aspx\"");
				DealWithPrint();
			}
		}
		
		//双击文本框	

		private void Text_OnDlbClick()
		{
			// clickedid must be the ID of a TextBox on this page, because the result of
			// FindControl is cast straight to TextBox.
			if (Request.QueryString["clickedid"] != null)
			{
				// Each session key is used once: its value is trimmed, copied into the textbox and
				// then set to null, so a later load does not paste it again. If more than one key
				// is set, the checks run in order and ClassID's value is the one left in the box.
				if (Session["PersonnalID"] != null )
				{				
					((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["PersonnalID"].ToString().Trim();				
					Session["PersonnalID"] = null;
				}
				if (Session["BomID"] != null )
				{
					((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["BomID"].ToString().Trim();				
					Session["BomID"] = null;
				}
				if (Session["ClassID"] != null )
				{
					((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["ClassID"].ToString().Trim();				
					Session["ClassID"] = null;
				}
				JSUtil.ExecuteBlock(this, "increasepersonnel_main.action=\"increasepersonnel_main.aspx\"");
			}		
		}

		#region 处理打印

		/// <summary>
		/// 打印分析表。
		/// </summary>
		private void DealWithPrint()
		{
			//检查录入的数据
			if (InspectData() == false)
				return;

			// Only indexes 0, 1 and 2 print. Any other index falls through the switch, and nothing
			// happens after the checks pass.
			switch(ddlPrint.SelectedIndex) 
			{
				case 0:
					DoPrint_Sales();
					break;
				case 1:
					DoPrint_SalesProductID();
					break;
				case 2:
					DoPrint_SalesProductClass();
					break;
			}
		}
		// <summary>
		/// 按照业务员编号打印。
		/// </summary>
		private void DoPrint_Sales()
		{
			// The SQL check runs before any report is loaded. When it finds no row, or fails, only
			// the alert is sent and no redirect happens.
			if(HaveSalesData() == false)
			{
				JSUtil.Alert(this, "查询条件内无数据可供打印！！");
				return;
			}
			ReportDocument report = new ReportDocument();
			// The report file path is built from the application root, so it resolves under
			// whatever virtual directory the site runs in.
			report.Load(Server.MapPath(Request.ApplicationPath + @"/SalesOrder/Statistics/increasepersonnel_CR1.rpt"));

			string selectionFormula;

			// The clauses are joined in order, each ending in " AND ", and the last one closes
			// without it so that the formula stays well formed. Single quotes in typed text are
			// doubled so the text stays inside the quoted string literals.
			selectionFormula = "";
			// The bounds compare as strings and are inclusive at both ends. For example, with
			// bounds "S1" and "S5", "S10" is kept because it sorts between them.
			selectionFormula += string.Format(" ( {0} >='{1}') AND ", "{销售订单_人员分析.销售员}",txtSalesID1.Text.Trim().Replace("'", "''"));
			selectionFormula += string.Format(" ( {0} <='{1}') AND ", "{销售订单_人员分析.销售员}",txtSalesID2.Text.Trim().Replace("'", "''"));
			// An empty year means the current year. Any other text goes through int.Parse, after
			// InspectData has checked it with IVUtil.InspectYear.
			selectionFormula += string.Format(" ( {0} = {1} ) AND ", "{销售订单_人员分析.年}",(txtYear1.Text == "") ? (DateTime.Now.Year).ToString():int.Parse(txtYear1.Text.Trim()).ToString());
			// An empty start month means 1. InspectData has already checked txtMonth2 and a
			// given txtMonth1 with IVUtil.InspectMonth.
			selectionFormula += string.Format(" ( {0} >={1} AND {2} <={3}) AND ", "{销售订单_人员分析.月}",(txtMonth1.Text == "")?1:int.Parse(txtMonth1.Text.Trim()),"{销售订单_人员分析.月}",int.Parse(txtMonth2.Text.Trim()));
			// Keeps a row only when the net quantity or the net amount is not zero, with nulls
			// read as 0. For example, 10 sold and 10 returned, with 500 against 500, drops the
			// row, while the same quantities with 500 against 450 keep it.
			selectionFormula += " ( ((IIF (IsNull ({销售订单_人员分析.销售数量}),0 ,{销售订单_人员分析.销售数量}) )-(IIF (IsNull ({销售订单_人员分析.销退数量}),0 ,{销售订单_人员分析.销退数量}))<> 0 )  OR ";			
			selectionFormula += "  ((IIF (IsNull ({销售订单_人员分析.销售金额}),0 ,{销售订单_人员分析.销售金额}) )-(IIF (IsNull ({销售订单_人员分析.销退金额}),0 ,{销售订单_人员分析.销退金额}))<> 0 ) )  ";
			// Replaces any selection formula saved in the .rpt file, so only these filters apply.
			report.DataDefinition.RecordSelectionFormula = selectionFormula;

			// SetParameters fills the same ReportDocument that is then stored in the session.
			report = SetParameters(report);

			// The report is passed on through Session["reportSource"] rather than the URL.
			// Response.Redirect ends the current response, so no code after it runs on this
			// request.
			Session["reportSource"] = report;
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}

		// <summary>
		/// 按照产品编号打印。
		/// </summary>
		private void DoPrint_SalesProductID()
		{
			// Same steps as DoPrint_Sales, with a second range on 物料编号 taken from txtProductID1
			// and txtProductID2. InspectData requires only txtProductID2 for this index.
			if(HaveSalesProductID() == false)
			{
				JSUtil.Alert(this, "查询条件内无数据可供打印！");
				return;
			}
			ReportDocument report = new ReportDocument();
			report.Load(Server.MapPath(Request.ApplicationPath + @"/SalesOrder/Statistics/increasepersonnel_CR2.rpt"));

			string selectionFormula;

			selectionFormula = "";
			selectionFormula += string.Format(" ( {0} >='{1}') AND ", "{销售订单_人员产品.销售员}",txtSalesID1.Text.Trim().Replace("'", "''"));
			selectionFormula += string.Format(" ( {0} <='{1}') AND ", "{销售订单_人员产品.销售员}",txtSalesID2.Text.Trim().Replace("'", "''"));
			selectionFormula += string.Format(" ( {0} >='{1}') AND ", "{销售订单_人员产品.物料编号}",txtProductID1.Text.Trim().Replace("'", "''"));
			selectionFormula += string.Format(" ( {0} <='{1}') AND ", "{销售订单_人员产品.物料编号}",txtProductID2.Text.Trim().Replace("'", "''"));
			selectionFormula += string.Format(" ( {0} = {1} ) AND ", "{销售订单_人员产品.年}",(txtYear1.Text == "") ? (DateTime.Now.Year).ToString():int.Parse(txtYear1.Text.Trim()).ToString());
			selectionFormula += string.Format(" ( {0} >={1} AND {2} <={3}) AND ", "{销售订单_人员产品.月}",(txtMonth1.Text == "")?1:int.Parse(txtMonth1.Text.Trim()),"{销售订单_人员产品.月}",int.Parse(txtMonth2.Text.Trim()));
			selectionFormula += " ( ((IIF (IsNull ({销售订单_人员产品.销售数量}),0 ,{销售订单_人员产品.销售数量}) )-(IIF (IsNull ({销售订单_人员产品.销退数量}),0 ,{销售订单_人员产品.销退数量}))<> 0 )  OR ";			
			selectionFormula += "  ((IIF (IsNull ({销售订单_人员产品.销售金额}),0 ,{销售订单_人员产品.销售金额}) )-(IIF (IsNull ({销售订单_人员产品.销退金额}),0 ,{销售订单_人员产品.销退金额}))<> 0 ) )  ";
			report.DataDefinition.RecordSelectionFormula = selectionFormula;

			report = SetParameters(report);

			Session["reportSource"] = report;
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}

		// <summary>
		/// 按照产品分类打印。
		/// </summary>
		private void DoPrint_SalesProductClass()
		{
			// Same steps as DoPrint_Sales, with a second range on 商品代码 taken from txtProductClass1
			// and txtProductClass2, using its own .rpt file and its own view names.
			if(HaveSalesProductClass() == false)
			{
				JSUtil.Alert(this, "查询条件内无数据可供打印！");
				return;
			}
			ReportDocument report = new ReportDocument();
			report.Load(Server.MapPath(Request.ApplicationPath + @"/SalesOrder/Statistics/increasepersonnel_CR3.rpt"));

			string selectionFormula;

			selectionFormula = "";
			selectionFormula += string.Format(" ( {0} >='{1}') AND ", "{销售订单_人员商品.销售员}",txtSalesID1.Text.Trim().Replace("'", "''"));
			selectionFormula += string.Format(" ( {0} <='{1}') AND ", "{销售订单_人员商品.销售员}",txtSalesID2.Text.Trim().Replace("'", "''"));
			selectionFormula += string.Format(" ( {0} >='{1}') AND ", "{销售订单_人员商品.商品代码}",txtProductClass1.Text.Trim().Replace("'", "''"));
			selectionFormula += string.Format(" ( {0} <='{1}') AND ", "{销售订单_人员商品.商品代码}",txtProductClass2.Text.Trim().Replace("'", "''"));
			selectionFormula += string.Format(" ( {0} = {1} ) AND ", "{销售订单_人员商品.年}",(txtYear1.Text == "") ? (DateTime.Now.Year).ToString():int.Parse(txtYear1.Text.Trim()).ToString());
			selectionFormula += string.Format(" ( {0} >={1} AND {2} <={3}) AND ", "{销售订单_人员商品.月}",(txtMonth1.Text == "")?1:int.Parse(txtMonth1.Text.Trim()),"{销售订单_人员商品.月}",int.Parse(txtMonth2.Text.Trim()));
			selectionFormula += " ( ((IIF (IsNull ({销售订单_人员商品.销售数量}),0 ,{销售订单_人员商品.销售数量}) )-(IIF (IsNull ({销售订单_人员商品.销退数量}),0 ,{销售订单_人员商品.销退数量}))<> 0 )  OR ";			
			selectionFormula += "  ((IIF (IsNull ({销售订单_人员商品.销售金额}),0 ,{销售订单_人员商品.销售金额}) )-(IIF (IsNull ({销售订单_人员商品.销退金额}),0 ,{销售订单_人员商品.销退金额}))<> 0 ) )  ";
			report.DataDefinition.RecordSelectionFormula = selectionFormula;

			report = SetParameters(report);

			Session["reportSource"] = report;
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}

		/// <summary>
		/// 按业务员编号，有无数据
		/// </summary>
		/// <returns></returns>
		private bool HaveSalesData()
		{
			string strSQL;
			// The method only asks whether at least one row matches. The join on 基础信息_员工编号.其它编号
			// means a salesperson with no row in that table is not counted.
			strSQL = "select distinct 销售订单_人员分析.销售员";
			strSQL += "    FROM   销售订单_人员分析,基础信息_员工编号";			
			strSQL += "    WHERE  (销售订单_人员分析.销售员=基础信息_员工编号.其它编号) AND";
			strSQL += string.Format(" ( 销售订单_人员分析.销售员 >='{0} ') AND ", txtSalesID1.Text.Trim().Replace("'", "''"));
			strSQL += string.Format(" ( 销售订单_人员分析.销售员 <='{0} ') AND ", txtSalesID2.Text.Trim().Replace("'", "''"));
			// DateTime.Today.Year and the formula's DateTime.Now.Year give the same current year,
			// so the check and the report filter on the same year.
			strSQL += string.Format(" ( 销售订单_人员分析.年 ={0} ) AND ", (txtYear1.Text == "") ? DateTime.Today.Year:int.Parse(txtYear1.Text.Trim()));
			strSQL += string.Format(" ( 销售订单_人员分析.月 >={0} AND 销售订单_人员分析.月 <={1}) AND ", (txtMonth1.Text == "")?1:int.Parse(txtMonth1.Text.Trim()),int.Parse(txtMonth2.Text.Trim()));
			// Like the Crystal formula, this SQL treats a null quantity or amount as 0.
			strSQL += "  ((ISNULL(销售订单_人员分析.销售数量,0)-ISNULL(销售订单_人员分析.销退数量,0) <> 0 ) OR ";			
			strSQL += "  (ISNULL(销售订单_人员分析.销售金额,0)-ISNULL(销售订单_人员分析.销退金额,0) <> 0 )) ";			

			// Any exception from the query is swallowed and rc stays 0, so a failed query reaches
			// the user the same way as an empty result.
			DBZenberia dZenberia = new DBZenberia();
			int rc = 0;
			try
			{
				rc = dZenberia.ExecuteSelectCommand(strSQL, "销售订单_人员分析");
			}
			catch{}
			if (rc < 1)
				return false;
				
			return true;
		}

		/// <summary>
		/// 按产品编号，有无数据
		/// </summary>
		/// <returns></returns>
		private bool HaveSalesProductID()
		{
			string strSQL;
			// Also joins 物料档案_基本档案 on 物料编号, so only product numbers found there count toward the
			// check, alongside the salesperson join.
			strSQL = "select distinct 销售订单_人员产品.销售员,销售订单_人员产品.物料编号,销售订单_人员产品.年";
			strSQL += "    FROM   销售订单_人员产品,物料档案_基本档案,基础信息_员工编号";			
			strSQL += "    WHERE  (销售订单_人员产品.物料编号=物料档案_基本档案.物料编号) AND";
			strSQL += "    (销售订单_人员产品.销售员=基础信息_员工编号.其它编号) AND";
			strSQL += string.Format(" ( 销售订单_人员产品.销售员 >='{0} ') AND ", txtSalesID1.Text.Trim().Replace("'", "''"));
			strSQL += string.Format(" ( 销售订单_人员产品.销售员 <='{0} ') AND ", txtSalesID2.Text.Trim().Replace("'", "''"));
			strSQL += string.Format(" ( 销售订单_人员产品.物料编号 >='{0} ') AND ", txtProductID1.Text.Trim().Replace("'", "''"));
			strSQL += string.Format(" ( 销售订单_人员产品.物料编号 <='{0} ') AND ", txtProductID2.Text.Trim().Replace("'", "''"));
			strSQL += string.Format(" ( 销售订单_人员产品.年 ={0} ) AND ", (txtYear1.Text == "") ? DateTime.Today.Year:int.Parse(txtYear1.Text.Trim()));
			strSQL += string.Format(" ( 销售订单_人员产品.月 >={0} AND 销售订单_人员产品.月 <={1}) AND ", (txtMonth1.Text == "")?1:int.Parse(txtMonth1.Text.Trim()),int.Parse(txtMonth2.Text.Trim()));
			strSQL += "  ((ISNULL(销售订单_人员产品.销售数量,0)-ISNULL(销售订单_人员产品.销退数量,0) <> 0 ) OR ";			
			strSQL += "  (ISNULL(销售订单_人员产品.销售金额,0)-ISNULL(销售订单_人员产品.销退金额,0) <> 0 )) ";			

			DBZenberia dZenberia = new DBZenberia();
			int rc = 0;
			try
			{
				rc = dZenberia.ExecuteSelectCommand(strSQL, "销售订单_人员产品");
			}
			catch{}
			if (rc < 1)
				return false;
				
			return true;
		}

		/// <summary>
		/// 按产品类别，有无数据
		/// </summary>
		/// <returns></returns>
		private bool HaveSalesProductClass()
		{
			string strSQL;
			// 商品代码 is matched to 物料档案_设计分类.设计分类, so only class codes found there count, together
			// with the salesperson join.
			strSQL = "select distinct 销售订单_人员商品.销售员,销售订单_人员商品.商品代码,销售订单_人员商品.年";
			strSQL += "    FROM   销售订单_人员商品,基础信息_员工编号,物料档案_设计分类";			
			strSQL += "    WHERE  (销售订单_人员商品.商品代码=物料档案_设计分类.设计分类) AND";
			strSQL += "    (销售订单_人员商品.销售员=基础信息_员工编号.其它编号) AND";
			strSQL += string.Format(" ( 销售订单_人员商品.销售员 >='{0} ') AND ", txtSalesID1.Text.Trim().Replace("'", "''"));
			strSQL += string.Format(" ( 销售订单_人员商品.销售员 <='{0} ') AND ", txtSalesID2.Text.Trim().Replace("'", "''"));
			strSQL += string.Format(" ( 销售订单_人员商品.商品代码 >='{0} ') AND ", txtProductClass1.Text.Trim().Replace("'", "''"));
			strSQL += string.Format(" ( 销售订单_人员商品.商品代码 <='{0} ') AND ", txtProductClass2.Text.Trim().Replace("'", "''"));
			strSQL += string.Format(" ( 销售订单_人员商品.年 ={0} ) AND ", (txtYear1.Text == "") ? DateTime.Today.Year:int.Parse(txtYear1.Text.Trim()));
			strSQL += string.Format(" ( 销售订单_人员商品.月 >={0} AND 销售订单_人员商品.月 <={1}) AND ", (txtMonth1.Text == "")?1:int.Parse(txtMonth1.Text.Trim()),int.Parse(txtMonth2.Text.Trim()));
			strSQL += "  ((ISNULL(销售订单_人员商品.销售数量,0)-ISNULL(销售订单_人员商品.销退数量,0) <> 0 ) OR ";			
			strSQL += "  (ISNULL(销售订单_人员商品.销售金额,0)-ISNULL(销售订单_人员商品.销退金额,0) <> 0 )) ";			

			DBZenberia dZenberia = new DBZenberia();
			int rc = 0;
			try
			{
				rc = dZenberia.ExecuteSelectCommand(strSQL, "销售订单_人员商品");
			}
			catch{}
			if (rc < 1)
				return false;
				
			return true;
		}

		/// <summary>
		/// 设置参数。
		/// </summary>
		private ReportDocument SetParameters(ReportDocument source)
		{
			// cpv and cdv are filled and applied once per report parameter: 打印者, Year and 打印范围,
			// each looked up by name, so the .rpt file must define all three.
			ParameterValues cpv;
			ParameterDiscreteValue cdv;
			
			cpv = new ParameterValues();
			cdv = new ParameterDiscreteValue();

			string strSQL;

			// Reads 岗位名称 for the account in Session["uid"], which must be set because its ToString
			// is called directly. Only the first row is used, and when no row is found 打印者 gets an
			// empty string.
			strSQL = "select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='" + Session["uid"].ToString().Replace("'", "''") + "')";
			DBZenberia dZenberia;

			dZenberia = new DBZenberia();
			if (dZenberia.ExecuteSelectCommand(strSQL, "基础信息_岗位编号") > 0 )
				cdv.Value = dZenberia.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			else
				cdv.Value = "";

			// The same ParameterValues object is reused; it is cleared before each later Add, so
			// each ApplyCurrentValues call gets only its own value.
			cpv.Add(cdv);
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(cpv);

			//年份
			cdv = new ParameterDiscreteValue();
			// The year goes in as an int, not as text: empty text gives the current year, and any
			// other text is trimmed and then parsed.
			cdv.Value = (txtYear1.Text == "") ? DateTime.Today.Year:int.Parse(txtYear1.Text.Trim());
			cpv.Clear();
			cpv.Add(cdv);
			source.DataDefinition.ParameterFields["Year"].ApplyCurrentValues(cpv);

			//打印范围
			cdv = new ParameterDiscreteValue();

			// Builds the range text from the raw, untrimmed box values. For index 0 with "S1",
			// "S5", an empty year, an empty start month and "6", it reads [业务员编号：
			// S1--S5][年度：current year][月份：1--/6].
			switch(ddlPrint.SelectedIndex) 
			{
				case 0:
					cdv.Value = "[业务员编号： " + txtSalesID1.Text + "--" + txtSalesID2.Text + "][年度："  + ((txtYear1.Text == "") ? (DateTime.Now.Year).ToString():txtYear1.Text) + "][月份：" + ((txtMonth1.Text == "") ? "1":txtMonth1.Text) + "--/" + txtMonth2.Text + "]";
					break;
				case 1:
					cdv.Value = "[产品编号： " + txtProductID1.Text + "--" + txtProductID2.Text + "][销售员编号： " + txtSalesID1.Text + "--" + txtSalesID2.Text +"][年度："  + ((txtYear1.Text == "") ? (DateTime.Now.Year).ToString():txtYear1.Text) + "][月份：" + ((txtMonth1.Text == "") ? "1":txtMonth1.Text) + "--/" + txtMonth2.Text + "]";
					break;
				case 2:
					cdv.Value = "[产品类别： " + txtProductClass1.Text + "--" + txtProductClass2.Text + "][销售员编号： " + txtSalesID1.Text + "--" + txtSalesID2.Text +"][年度："  + ((txtYear1.Text == "") ? (DateTime.Now.Year).ToString():txtYear1.Text) + "][月份：" + ((txtMonth1.Text == "") ? "1":txtMonth1.Text) + "--/" + txtMonth2.Text + "]";
					break;
			}

			cpv.Clear();
			cpv.Add(cdv);

			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(cpv);

			// Returns the same object it was given, now with all three parameters set.
			return source;			
		}
		#endregion

		#region 业务逻辑
		/// <summary>
		/// 检查界面上的数据的合法性。
		/// </summary>
		/// <returns></returns>
		private bool InspectData()
		{		
			// Only the end bounds are required. An empty start bound leaves the range open below.
			if (txtSalesID2.Text.ToString().Trim() == "")
			{
				JSUtil.Alert(this,"结束业务员编号不能为空！");			
				JSUtil.Focus(this, "document.all.txtSalesID2");									
				return false;			
			}
			// Product bounds are checked only for the index that uses them, so any text left in
			// the unused product fields does not block printing.
			if (ddlPrint.SelectedIndex == 1)
			{
				if (txtProductID2.Text == "")
				{
					JSUtil.Alert(this,"结束产品编号不能为空！");			
					JSUtil.Focus(this, "document.all.txtProductID2");									
					return false;			
				}
			}
			else if(ddlPrint.SelectedIndex == 2)
			{
				if (txtProductClass2.Text == "")
				{
					JSUtil.Alert(this,"结束产品类别不能为空！");			
					JSUtil.Focus(this, "document.all.txtProductClass2");									
					return false;			
				}
			}
			// The checks stop at the first failure, so each request sends back only one message
			// and one focus or select target.
			if (txtMonth2.Text.ToString().Trim() == "")
			{
				JSUtil.Alert(this,"结束月份不能为空！");			
				JSUtil.Focus(this, "document.all.txtMonth2");									
				return false;			
			}
			
			//页面控件录入数据的合法性
			if (! IVUtil.InspectMonth(txtMonth2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"月份输入错误！");
				JAUtil.Select(this, "document.all.txtMonth2");
				return false;			
			}

			if(txtYear1.Text!="" && !IVUtil.InspectYear(txtYear1.Text.Trim()))
			{
				JSUtil.Alert(this,"年度输入错误！");
				JAUtil.Select(this,"document.all.txtYear1");
				return false;
			}
			if(txtMonth1.Text!="" && !IVUtil.InspectMonth(txtMonth1.Text.Trim()))
			{
				JSUtil.Alert(this,"月份输入错误！");
				JAUtil.Select(this,"document.all.txtMonth1");
				return false;
			}
			return true;		
		}
		/// <summary>
		/// 不使用产品分类及产品编号
		/// </summary>
		private void InEnabledProductIDClass()
		{
			// Hides and disables all four product labels and boxes. Every layout change starts
			// from this state before turning on its own group.
			LabProductClass1.Visible = false;
			LabProductClass2.Visible = false;
			LabProductID1.Visible = false;
			LabProductID2.Visible = false;

			txtProductClass1.Visible = false;
			txtProductClass2.Visible = false;
			txtProductID1.Visible = false;
			txtProductID2.Visible = false;
			
			LabProductClass1.Enabled = false;
			LabProductClass2.Enabled = false;
			LabProductID1.Enabled = false;
			LabProductID2.Enabled = false;

			txtProductClass1.Enabled = false;
			txtProductClass2.Enabled = false;
			txtProductID1.Enabled = false;
			txtProductID2.Enabled = false;
		}
		/// <summary>
		/// 使用产品编号
		/// </summary>
		private void EnabledProductID()
		{
			// Shows and enables only the product number group. The product class controls keep
			// whatever state they already had.
			LabProductID1.Visible = true;
			LabProductID2.Visible = true;

			txtProductID1.Visible = true;
			txtProductID2.Visible = true;
			
			LabProductID1.Enabled = true;
			LabProductID2.Enabled = true;

			txtProductID1.Enabled = true;
			txtProductID2.Enabled = true;
		}
		/// <summary>
		/// 显示作为查询的产品代码控件
		/// </summary>
		private void VisibleProductID()
		{
			// Shows the product number controls without enabling them, so after
			// InEnabledProductIDClass they are visible but cannot be edited.
			LabProductID1.Visible = true;
			LabProductID2.Visible = true;

			txtProductID1.Visible = true;
			txtProductID2.Visible = true;

		}
		/// <summary>
		/// 使用产品分类
		/// </summary>
		private void EnabledProductClass()
		{
			LabProductClass1.Visible = true;
			LabProductClass2.Visible = true;

			txtProductClass1.Visible = true;
			txtProductClass2.Visible = true;
			
			LabProductClass1.Enabled = true;
			LabProductClass2.Enabled = true;

			txtProductClass1.Enabled = true;
			txtProductClass2.Enabled = true;
		}
		#endregion

		private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 0 leaves the product number boxes visible but disabled, 1 makes them editable,
			// and 2 swaps them for the product class boxes.
			switch(ddlPrint.SelectedIndex) 
			{
				case 0:
					InEnabledProductIDClass();
					VisibleProductID();
					break;
				case 1:
					InEnabledProductIDClass();
					EnabledProductID();
					break;
				case 2:
					InEnabledProductIDClass();
					EnabledProductClass();
					break;
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are matched by the full text of sender.ToString(), which includes the button
			// ID, for example "ToolbarButton - btnOK".
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			if (sender.ToString() == "ToolbarButton - btnOK")
			{
				DealWithPrint();
			}
			//帮助
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{					
				// Looks for a static help page first, then checks for a help entry through
				// DBUtil.IsHelpExists. Only when both are missing does it pass hd.Info(1400) to
				// JSUtil.Alert.
				if (File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Statistics\\increasepersonnel.htm"))
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/help/SalesOrder/Statistics/increasepersonnel.htm", 250);			
				else
				{
					if (DBUtil.IsHelpExists("SalesOrder/Statistics/increasepersonnel.aspx")) 
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=SalesOrder/Statistics/increasepersonnel.aspx", 250);					
					}
					else
					{
						ZenberiaDataBase hd = new ZenberiaDataBase();
						JSUtil.Alert(this,hd.Info(1400));
					}
				}			
			}
		}

		/// <summary>
		/// Attaches client-side double-click handlers to the six range boxes. The sales ID, product
		/// ID and product class pairs each call their own script function.
		/// </summary>
		private void increasepersonnel_main_Init(object sender, System.EventArgs e)
		{
			this.txtSalesID1.Attributes.Add("OnDblClick","DblClickSalesID()");
			this.txtSalesID2.Attributes.Add("OnDblClick","DblClickSalesID()");

			this.txtProductID1.Attributes.Add("OnDblClick","DblClickProductID()");
			this.txtProductID2.Attributes.Add("OnDblClick","DblClickProductID()");

			this.txtProductClass1.Attributes.Add("OnDblClick","DblClickProductClass()");
			this.txtProductClass2.Attributes.Add("OnDblClick","DblClickProductClass()");
			
			// Leaves the starting layout the same as the one index 0 gets in
			// ddlPrint_SelectedIndexChanged.
			this.InEnabledProductIDClass();
			this.VisibleProductID();
		}
	}
}
