/*
 * Builds a sales statistics report from ranges of product codes, optional department codes and a
 * start and end year/month, in one of two layouts chosen by ddlPrint. A print request comes from
 * the toolbar OK button or from an Event=OnEnterPress query value. It then runs validation, a SQL
 * existence check and then Crystal report setup. Index 0 uses rateclass_CR1.rpt and filters on
 * product code and period only; index 1 uses rateclass_CR2.rpt and also filters on department
 * code. Each filter is written twice, as a SQL WHERE clause in a Have...Data check and as a
 * Crystal record selection formula in the matching DoPrint method, so a filter change touches
 * both. Lookup results arrive through session keys on requests carrying clickedid. The finished
 * ReportDocument is stored in Session["reportSource"] before redirecting to Print/Default.htm.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.ReportSource;
using System.Data.SqlClient ;
using System.IO ;

namespace brametra.SalesOrder.Statistics
{
	/// <summary>
	/// rateclass 的摘要说明。
	/// </summary>
	public class rateclass_main : System.Web.UI.Page
	{
		#region 声明所有的控件变量
		/// <summary>
		/// Department range boxes; they are disabled at Init, enabled only for ddlPrint index 1,
		/// and read only by DoPrint_BranchClass, HaveBranchClassData, InspectData and
		/// SetParameters.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtDepartmentID2;
		protected System.Web.UI.WebControls.Label LabelDepartmentID2;
		protected System.Web.UI.WebControls.Label LabelDepartmentID1;
		protected System.Web.UI.WebControls.TextBox txtDepartmentID1;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtProductClass1;
		protected System.Web.UI.WebControls.TextBox txtProductClass2;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		/// <summary>
		/// Start year and month may be left empty, and every filter then uses year 1900 and month
		/// 1; end year and month must pass InspectData before any int.Parse of them runs.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtYear1;
		protected System.Web.UI.WebControls.TextBox txtYear2;
		protected System.Web.UI.WebControls.TextBox txtMonth2;
		protected System.Web.UI.WebControls.TextBox txtMonth1;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		/// <summary>
		/// SelectedIndex 0 or 1 picks the layout and is read by DealWithPrint, SetParameters,
		/// InspectData and the change handler.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlPrint;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		#endregion

	  #region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so rateclass_main_Init is already
			// subscribed when base.OnInit raises Init for this request.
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
			this.Init += new System.EventHandler(this.rateclass_main_Init);

		}
		#endregion
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs on every load, postback or not, so a value picked on a lookup page is in its
			// box before an OnEnterPress print in this same request reads it.
			Text_OnDlbClick();
			// The emitted script points the form's action back at rateclass_main.aspx before
			// printing, so later posts go to the page URL without this request's query string.
			if (this.Request.QueryString["Event"]== "OnEnterPress")
			{
				JSUtil.ExecuteBlock(this,"rateclass_main.action=\"rateclass_main.aspx\"");
				DealWithPrint();
			}
		}

		#region 与其他页面的数据连接交换
		/// <summary>
		/// 双击后，获取在其他页面选择的数据，
		/// 放到相应的文本框内。
		/// </summary>
		private void Text_OnDlbClick()
		{
			// clickedid holds the ID of the box to fill; each session value is copied in trimmed
			// and then set to null, so it is applied once. If both keys are set, the ClassID value
			// is written last and wins.
			if (Request.QueryString["clickedid"]!=null)
			{
//          增加部门编码的双击选择
				if (Session["strDepartmentID"]!=null)
				{
					TextBox 双击对象 = (TextBox) this.Page.FindControl(Request.QueryString["clickedid"].ToString()) ;
					双击对象.Text = Session["strDepartmentID"].ToString().Trim();
					Session["strDepartmentID"] = null;
				}

				if (Session["ClassID"]!=null)
				{
					TextBox 双击对象 = (TextBox) this.Page.FindControl(Request.QueryString["clickedid"].ToString()) ;
					双击对象.Text = Session["ClassID"].ToString().Trim();
					Session["ClassID"] = null;

				}
				// Resets the form action so later posts do not carry clickedid and refill the box.
				JSUtil.ExecuteBlock(this,"rateclass_main.action=\"rateclass_main.aspx\"");
			}
		}
	  #endregion

		#region 主控制程序
		/// <summary>
		/// 总的控制程序
		/// </summary>
		private void DealWithPrint()
		{
			// Validation comes first because both print paths parse the end year and month with no
			// fallback; an index other than 0 or 1 prints nothing.
			if (!InspectData())
				return;
			switch (ddlPrint.SelectedIndex)
			{
				case 0 ://按产品打印
					DoPrint_ProductClass() ;
					break;
				case 1 ://按业务员打印
					DoPrint_BranchClass() ;
					break;
			}
		}
		#endregion
		#region 各种打印程序
		/// <summary>
		/// 按商品日统计表打印
		/// </summary>
		private void DoPrint_ProductClass()
		{
			// The SQL check runs before the report file is loaded, so an empty range ends with an
			// alert and no redirect.
			if (!HaveProductClassData())
			{
				JSUtil.Alert(this, "查询条件内无数据可供打印！！") ;
				return ;
			}
			
			ReportDocument rpt;	
			rpt = new ReportDocument();
			rpt.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/rateclass_CR1.rpt"));
			string strCondition = "";
			
			// Bounds sit inside single-quoted formula literals, hence FormulaText; an empty start
			// code gives '', which sets no lower limit because every string sorts at or after it.
			strCondition += string.Format(" ( {0} >='{1}') AND ", "{销售订单_商品代码.商品代码}",FormulaText(txtProductClass1.Text.Trim()));
			strCondition += string.Format(" ( {0} <='{1}') AND ", "{销售订单_商品代码.商品代码}",FormulaText(txtProductClass2.Text.Trim()));
			// These four pieces bound the period by year and month together. Example: start 2020/3
			// and end 2021/2 keep 2020/5 (same year, month 5 >= 3) and 2021/1 (year above 2020,
			// year below... equal 2021 with month 1 <= 2), but drop 2020/1 and 2021/3.
			strCondition += string.Format(" (( {0} > {1} ) OR ", "{销售订单_商品代码.年}",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim())) ;
			strCondition += string.Format(" ( {0} ={1} AND {2} >={3})) AND ","{销售订单_商品代码.年}",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()),"{销售订单_商品代码.月}",txtMonth1.Text==""?1:int.Parse(txtMonth1.Text.Trim()));
			strCondition += string.Format(" (( {0} < {1} ) OR ", "{销售订单_商品代码.年}",int.Parse(txtYear2.Text.Trim())) ;
			strCondition += string.Format(" ( {0} ={1} AND {2} <={3})) AND ","{销售订单_商品代码.年}",int.Parse(txtYear2.Text.Trim()),"{销售订单_商品代码.月}",int.Parse(txtMonth2.Text.Trim()));
			// A row passes when cost is nonzero or sales minus returns is nonzero, with nulls
			// counted as 0; sales 100, returns 100 and cost 0 is dropped, while cost 5 alone keeps
			// the row.
			strCondition += " (  ( IIF (IsNull ({销售订单_商品代码.销售成本}),0 ,{销售订单_商品代码.销售成本} )  ) <> 0 OR " ;
			strCondition += "  ((IIF (IsNull ({销售订单_商品代码.销售金额}),0 ,{销售订单_商品代码.销售金额}) )-(IIF (IsNull ({销售订单_商品代码.销退金额}),0 ,{销售订单_商品代码.销退金额}))<> 0 ) )  " ;
			rpt.DataDefinition.RecordSelectionFormula =strCondition ;
			// Parameters are applied after the selection formula, and the ReportDocument object
			// itself is put in session for the page reached by the redirect.
			rpt = SetParameters(rpt) ;
			Session["reportSource"] = rpt;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}
		/// <summary>
		/// 按业务员日统计表打印
		/// </summary>
		private void DoPrint_BranchClass()
		{
			// Same flow as the product report, with CR2 and the department table, and a department
			// range added to both the check and the formula.
			if (!HaveBranchClassData())
			{
				JSUtil.Alert(this, "查询条件内无数据可供打印！") ;
				return ;
			}
			
			ReportDocument rpt;	
			rpt = new ReportDocument();
			rpt.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/rateclass_CR2.rpt"));
			string strCondition = "";
			
			// As with product codes, an empty start department gives '' and so no lower limit.
			strCondition += string.Format(" ( {0} >='{1}') AND ", "{销售订单_部门商品.部门编号}",FormulaText(txtDepartmentID1.Text.Trim()));
			strCondition += string.Format(" ( {0} <='{1}') AND ", "{销售订单_部门商品.部门编号}",FormulaText(txtDepartmentID2.Text.Trim()));
			strCondition += string.Format(" ( {0} >='{1}') AND ", "{销售订单_部门商品.商品代码}",FormulaText(txtProductClass1.Text.Trim()));
			strCondition += string.Format(" ( {0} <='{1}') AND ", "{销售订单_部门商品.商品代码}",FormulaText(txtProductClass2.Text.Trim()));
			strCondition += string.Format(" (( {0} > {1} ) OR ", "{销售订单_部门商品.年}",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim())) ;
			strCondition += string.Format(" ( {0} ={1} AND {2} >={3})) AND ","{销售订单_部门商品.年}",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()),"{销售订单_部门商品.月}",txtMonth1.Text==""?1:int.Parse(txtMonth1.Text.Trim()));
			strCondition += string.Format(" (( {0} < {1} ) OR ", "{销售订单_部门商品.年}",int.Parse(txtYear2.Text.Trim())) ;
			strCondition += string.Format(" ( {0} ={1} AND {2} <={3})) AND ","{销售订单_部门商品.年}",int.Parse(txtYear2.Text.Trim()),"{销售订单_部门商品.月}",int.Parse(txtMonth2.Text.Trim()));
			strCondition += " (  ( IIF (IsNull ({销售订单_部门商品.销售成本}),0 ,{销售订单_部门商品.销售成本} )  ) <> 0 OR " ;
			strCondition += "  ((IIF (IsNull ({销售订单_部门商品.销售金额}),0 ,{销售订单_部门商品.销售金额}) )-(IIF (IsNull ({销售订单_部门商品.销退金额}),0 ,{销售订单_部门商品.销退金额}))<> 0 ) )  " ;
			rpt.DataDefinition.RecordSelectionFormula =strCondition ;
			rpt = SetParameters(rpt) ;
			Session["reportSource"] = rpt;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}
		#endregion

		/// <summary>
		/// 准备打印 
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		private ReportDocument SetParameters(ReportDocument source) 
		{
			ParameterValues paraValues = new ParameterValues();
			ParameterDiscreteValue discreteValue = new ParameterDiscreteValue();
			// Session["uid"] is spliced into a quoted SQL literal, hence SqlText; the inner select
			// maps the account to a key and the outer select reads the matching rows.
			string SqlCommand = "select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='" + SqlText(Session["uid"].ToString()) + "')" ;
			DBZenberia opDB = new DBZenberia() ;
			// Only the first column of the first row is used; with no row the 打印者 parameter gets
			// an empty string.
			if (opDB.ExecuteSelectCommand(SqlCommand,"基础信息_岗位编号")>0)
			{
				discreteValue.Value =opDB.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			}
			else
			{
				discreteValue.Value ="";
			}
			paraValues.Add(discreteValue);
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(paraValues);
			
			discreteValue = new ParameterDiscreteValue() ;
			// The range text echoes the raw box contents, untrimmed and without the 1900/1
			// defaults, so an empty start year shows as blank.
			switch (ddlPrint.SelectedIndex)
			{
				case 0 :
					discreteValue.Value = "[产品类别： " +txtProductClass1.Text +"--" +txtProductClass2.Text+"][年/月： " +txtYear1.Text+"/"+txtMonth1.Text +"--" +txtYear2.Text+"/"+txtMonth2.Text+"]";
					break;
				case 1 :
					discreteValue.Value = "[部门编号： " +txtDepartmentID1.Text +"--" +txtDepartmentID2.Text+"][产品类别： " +txtProductClass1.Text +"--" +txtProductClass2.Text+"][年/月： " +txtYear1.Text+"/"+txtMonth1.Text +"-- " +txtYear2.Text+"/"+txtMonth2.Text +"]";
					break;
				
			}
			// paraValues is cleared of the printer value, so this parameter receives only the
			// range text.
			paraValues.Clear();
			paraValues.Add(discreteValue);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(paraValues);
			return source; 
		}

		/// <summary>
		/// SQL 字符串中的单引号转义
		/// </summary>
		private static string SqlText(string value)
		{
			// Doubles each single quote so the value stays inside one SQL string literal, e.g. a'b
			// becomes a''b; null comes back as null.
			if (value == null)
				return value;
			return value.Replace("'", "''");
		}

		/// <summary>
		/// Crystal 公式字符串中的单引号转义
		/// </summary>
		private static string FormulaText(string value)
		{
			// Same doubling as SqlText, for values placed in single-quoted Crystal formula
			// literals.
			if (value == null)
				return value;
			return value.Replace("'", "''");
		}

		#region 判断是否打印内的有数据
		private bool HaveBranchClassData()
		{
			// A row counts only if its product code and department code both have a match in the
			// other two tables; SQL coalesce stands in for the formula's IIF/IsNull in the nonzero
			// test.
			string strSql ="select distinct 销售订单_部门商品.部门编号";
			strSql += "    FROM   销售订单_部门商品,物料档案_设计分类,基础信息_部门编号";
			strSql += "    WHERE  (销售订单_部门商品.商品代码=物料档案_设计分类.设计分类) AND";
			strSql += "    (销售订单_部门商品.部门编号=基础信息_部门编号.部门编号) AND";
			
			strSql += string.Format(" ( 销售订单_部门商品.部门编号 >='{0} ') AND ",SqlText(txtDepartmentID1.Text.Trim()));
			strSql += string.Format(" ( 销售订单_部门商品.部门编号 <='{0} ') AND ",SqlText(txtDepartmentID2.Text.Trim()));
			strSql += string.Format(" ( 销售订单_部门商品.商品代码 >='{0} ') AND ",SqlText(txtProductClass1.Text.Trim()));
			strSql += string.Format(" ( 销售订单_部门商品.商品代码 <='{0} ') AND ",SqlText(txtProductClass2.Text.Trim()));
			strSql += string.Format(" (( 销售订单_部门商品.年 >={0} ) OR ",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim())) ;
			strSql += string.Format(" ( 销售订单_部门商品.年 ={0} AND 销售订单_部门商品.月 >={1})) AND ",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()),txtMonth1.Text==""?1:int.Parse(txtMonth1.Text.Trim()));
			strSql += string.Format(" (( 销售订单_部门商品.年 <={0} ) OR ",int.Parse(txtYear2.Text.Trim())) ;
			strSql +=  string.Format(" ( 销售订单_部门商品.年 ={0} AND 销售订单_部门商品.月 <={1})) AND ",int.Parse(txtYear2.Text.Trim()),int.Parse(txtMonth2.Text.Trim()));
			strSql += " ( coalesce(销售订单_部门商品.销售成本,0) <> 0 OR " ;
			strSql += "  coalesce(销售订单_部门商品.销售金额,0)-coalesce(销售订单_部门商品.销退金额,0)<> 0 )  " ;
			DBZenberia opDB = new DBZenberia() ;
			int intCount = 0;
			try
			{
				// Any exception is swallowed and leaves intCount at 0, so a failed query is
				// reported to the user the same way as an empty range.
				intCount = opDB.ExecuteSelectCommand(strSql,"销售订单_部门商品1");
			}
			catch
			{
			}
			
			// Only the returned count is used; the distinct department rows are not read.
			if (intCount < 1)
				return false;
			return true ;
		}
		private bool HaveProductClassData()
		{
			// Product-layout check: joins only to the second table in FROM and counts distinct
			// product codes.
			string strSql ="select distinct 销售订单_商品代码.商品代码";
			strSql += "    FROM   销售订单_商品代码,物料档案_设计分类";
			strSql += "    WHERE  (销售订单_商品代码.商品代码=物料档案_设计分类.设计分类) AND";
			strSql += string.Format(" ( 销售订单_商品代码.商品代码 >='{0} ') AND ",SqlText(txtProductClass1.Text.Trim()));
			strSql += string.Format(" ( 销售订单_商品代码.商品代码 <='{0} ') AND ",SqlText(txtProductClass2.Text.Trim()));
			strSql += string.Format(" (( 销售订单_商品代码.年 >={0} ) OR ",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim())) ;
			strSql += string.Format(" ( 销售订单_商品代码.年 ={0} AND 销售订单_商品代码.月 >={1})) AND ",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()),txtMonth1.Text==""?1:int.Parse(txtMonth1.Text.Trim()));
			strSql += string.Format(" (( 销售订单_商品代码.年 <={0} ) OR ",int.Parse(txtYear2.Text.Trim())) ;
			strSql +=  string.Format(" ( 销售订单_商品代码.年 ={0} AND 销售订单_商品代码.月 <={1})) AND ",int.Parse(txtYear2.Text.Trim()),int.Parse(txtMonth2.Text.Trim()));
			strSql += " ( coalesce(销售订单_商品代码.销售成本,0) <> 0 OR " ;
			strSql += "  coalesce(销售订单_商品代码.销售金额,0)-coalesce(销售订单_商品代码.销退金额,0)<> 0 )  " ;
			DBZenberia opDB = new DBZenberia() ;
			int intCount = 0;
			try
			{
				// As in HaveBranchClassData, a thrown query leaves the count at 0 and returns
				// false.
				intCount = opDB.ExecuteSelectCommand(strSql,"销售订单_商品代码1");
			}
			catch
			{
			}
			
			if (intCount < 1)
				return false;
			return true ;
		}

		
		#endregion

		#region 查询数据是否合法
		/// <summary>
		/// 查询数据是否合法
		/// </summary>
		/// <returns></returns>
		private bool InspectData()
		{
			// Checks run in a fixed order and stop at the first failure, which alerts and then
			// calls Focus for an empty box or Select for a bad value. Only end values are
			// required; start year and month are checked only when filled in.
			if (txtProductClass2.Text.ToString().Trim() == "")
			{
				JSUtil.Alert(this,"结束产品类别不能为空！" );
				JSUtil.Focus(this,"document.all.txtProductClass2");
				return false;
			}
			// The end department is required only for index 1, the only layout that filters by
			// department.
			if (ddlPrint.SelectedIndex==1 && txtDepartmentID2.Text =="")
			{
				JSUtil.Alert(this,"结束部门编号不能为空！" );
				JSUtil.Focus(this,"document.all.txtDepartmentID2");
				return false;
			}
			if (txtYear2.Text.ToString().Trim() == "")
			{
				JSUtil.Alert(this,"结束年份不能为空！" );
				JSUtil.Focus(this,"document.all.txtYear2");
				return false;
			}
			if (!IVUtil.InspectYear(txtYear2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"年份输入错误！" );
				JAUtil.Select(this,"document.all.txtYear2");
				return false;
			}
			if (txtMonth2.Text.ToString().Trim() == "")
			{
				JSUtil.Alert(this,"结束月份不能为空！" );
				JSUtil.Focus(this,"document.all.txtMonth2");
				return false;
			}
			if (!IVUtil.InspectMonth(txtMonth2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"月份输入错误！" );
				JAUtil.Select(this,"document.all.txtMonth2");
				return false;
			}
			if(txtYear1.Text!="" && !IVUtil.InspectYear(txtYear1.Text.Trim()))
			{
				JSUtil.Alert(this,"年份输入错误！");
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
		#endregion

		#region 是否打印部门编号事件处理
		private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Department boxes and labels are usable only for index 1; rateclass_main_Init
			// disables them at the start of every request.
			switch (ddlPrint.SelectedIndex)
			{
				case 0:
					InEnabledDepartmentID() ;
					break;
				case 1:
					EnabledDepartmentID() ;
					break;
			}

		}
		/// <summary>
		/// 不允许部门编号输入
		/// </summary>
		private void InEnabledDepartmentID()
		{
			txtDepartmentID1.Enabled = false;
			txtDepartmentID2.Enabled = false;
			LabelDepartmentID1.Enabled = false;
			LabelDepartmentID2.Enabled = false;
		}
		/// <summary>
		/// 允许部门编号输入
		/// </summary>
		private void EnabledDepartmentID()
		{
			txtDepartmentID1.Enabled = true;
			txtDepartmentID2.Enabled = true;
			LabelDepartmentID1.Enabled = true;
			LabelDepartmentID2.Enabled = true;
		}
		#endregion

		#region toolbar函数集
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by comparing sender.ToString() with fixed strings that end in
			// the button IDs.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this) ;
			}
				//打印
			else if (sender.ToString() == "ToolbarButton - btnOK")
			{
				DealWithPrint() ;
			}
				//帮助
			else if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up in order: a static htm file under the application's help
				// folder, then an entry DBUtil reports for this page's path, else an alert with
				// the text opHxInfo.Info returns for 1400.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Statistics\\rateclass.htm"))
				{
				JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +"/help/SalesOrder/Statistics/rateclass.htm",250);
				}
				else
				{
					if (DBUtil.IsHelpExists(@"SalesOrder/Statistics/rateclass.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +"/CommonPage/Help.aspx?FileName="+@"SalesOrder/Statistics/rateclass.aspx",250);
					}
					else
					{
						ZenberiaDataBase opHxInfo = new ZenberiaDataBase() ;
						JSUtil.Alert(this,opHxInfo.Info(1400)) ;
					}
				}
			}	
		}
		#endregion


		/// <summary>
		/// 在打印初始化中增加按产品代码及按营业班组双击画面的呼叫 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void rateclass_main_Init(object sender, System.EventArgs e)
		{
			// Adds client OnDblClick handlers that call the page's DblClickDepartmentID or
			// DblClickProductClass script functions.
			txtDepartmentID1.Attributes.Add("OnDblClick","DblClickDepartmentID()");
			txtDepartmentID2.Attributes.Add("OnDblClick","DblClickDepartmentID()");
			txtProductClass1.Attributes.Add("OnDblClick","DblClickProductClass()");
			txtProductClass2.Attributes.Add("OnDblClick","DblClickProductClass()");
			// Department inputs start disabled, matching index 0.
			InEnabledDepartmentID();	
		}
	}
}
