/*
 * Builds a Crystal Reports sales analysis, either by product or by department and product, from
 * the ranges typed into the form. A toolbar OK click, or a request carrying Event=OnEnterPress,
 * calls DealWithPrint. DealWithPrint validates the inputs with InspectData and runs a SQL query to
 * confirm that matching rows exist. It then loads the matching .rpt file, sets its record
 * selection formula and parameters, stores the report in Session["reportSource"] and redirects to
 * the shared print page. The drop-down index picks the branch everywhere: 0 is product analysis, 1
 * is department analysis. Values chosen elsewhere come back through session and the clickedid
 * query string.
 */
using System;
using System.Data;//for datatable
using System.Data.OleDb;//查询数据库的oledb类
using System.IO;//for streamreader
using System.Web.Security;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Microsoft.Web.UI.WebControls;
using brametra;

namespace brametra.SalesOrder.Statistics
{
	//分析首页
	public class rateproduct_main : System.Web.UI.Page
	{
		#region 窗体代码
		protected System.Web.UI.WebControls.TextBox txtDepartmentID2;
		protected System.Web.UI.WebControls.Label LabelDepartmentID2;
		protected System.Web.UI.WebControls.Label LabelDepartmentID1;
		protected System.Web.UI.WebControls.TextBox txtDepartmentID1;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtProductID1;
		protected System.Web.UI.WebControls.TextBox txtProductID2;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtYear1;
		protected System.Web.UI.WebControls.TextBox txtYear2;
		protected System.Web.UI.WebControls.TextBox txtMonth2;
		protected System.Web.UI.WebControls.TextBox txtMonth1;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.DropDownList ddlPrint;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		#endregion

		#region " 初始化及事件响应 "
		/// <summary>
		/// The returned lookup value is copied into its box before any printing, so a print
		/// triggered in the same request reads the updated value.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//双击取出选中的编号
			Text_OnDlbClick();
			// Pressing Enter arrives as this query-string flag and prints exactly as the OK button
			// does. The script passed first points the form action back at the bare page address,
			// so the next post does not carry the flag again.
			if (Request.QueryString["Event"]=="OnEnterPress")
			{
				JSUtil.ExecuteBlock(this,"rateproduct_main.action=\"rateproduct_main.aspx\"");
				DealWithPrint();
			}

		}

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlPrint.SelectedIndexChanged += new System.EventHandler(this.ddlPrint_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.rateproduct_main_Init);

		}

		#endregion
		/// <summary>
		/// This only toggles the department boxes; indices other than 0 and 1 change nothing.
		/// </summary>
		private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch (ddlPrint.SelectedIndex)
			{
					//整体产品分析
				case 0:
					//隐藏部门选择框
					InEnabledDepartmentID();
					break;
				case 1:
					//显示部门选择框
					EnabledDepartmentID();
					break;
			}
		}	
		//取出选中的编号

		private void Text_OnDlbClick()
		{
			// The chosen code arrives in session, and clickedid names the control that receives
			// it. That control must be a TextBox or the cast throws.
			if (Request.QueryString["clickedid"]!=null)
			{
				if (Session["strDepartmentID"]!=null)
				{
					((System.Web.UI.WebControls.TextBox) Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["strDepartmentID"].ToString().Trim();
					// The key is cleared after use so that a later reload with clickedid does not
					// write the same value again.
					Session["strDepartmentID"]=null;
				}
				// This is checked independently of the department key: if both keys are set, BomID
				// is written last and wins.
				if (Session["BomID"]!=null)
				{
					((System.Web.UI.WebControls.TextBox) Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["BomID"].ToString().Trim();
					Session["BomID"]=null;
				}
				JSUtil.ExecuteBlock(this,"rateproduct_main.action=\"rateproduct_main.aspx\"");
			}
		}
        //打开打印界面处理函数
		private void DealWithPrint()
		{
			//检查数据正确性
			if (!InspectData()) return;
			// Validation must pass first, because both branches call int.Parse on the end year and
			// month with no checks of their own.
			switch (ddlPrint.SelectedIndex)
			{
					//按产品分析打印
				case 0:
					DoPrint_Product();
					break;
					//按部门分析打印
				case 1:
					DoPrint_Branch();
					break;
			}
		}
		
	
	
		//按产品分析打印
		private void DoPrint_Product()
		{
			//查询符合条件的数据
			if (!HaveProductData ())
			{
				// Stops before any report is built when the existence query finds no rows or
				// throws.
				JSUtil.Alert(this,"查询条件内无数据可供打印！！");
				return ;
			}

			ReportDocument   crReportDocument = new ReportDocument ();
			// The report path is resolved under the application root, so the .rpt must sit in this
			// folder of the deployed site.
			crReportDocument.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/rateproduct_CR1.rpt"));
			string RecordSelectionFormula= "";			
			// Single quotes are doubled so that a typed code stays inside its string literal. The
			// comparisons are string ranges, so code 'A10' falls between 'A1' and 'A2'.
			RecordSelectionFormula += @" ( {销售订单_产品分析.物料编号} >='" + txtProductID1.Text.Trim().Replace("'","''")+ @"') AND ";
			RecordSelectionFormula += @" ( {销售订单_产品分析.物料编号} <='" + txtProductID2.Text.Trim().Replace("'","''")+ @"') AND ";
			// An empty start year becomes 1900 and an empty start month becomes 1. With start
			// 2003/5 this yields year > 2003 OR (year = 2003 AND month >= 5), so 2003/4 is
			// excluded and 2004/1 is kept.
			RecordSelectionFormula += @" (( {销售订单_产品分析.年} > " + (txtYear1.Text=="" ? 1900:int.Parse(txtYear1.Text.Trim()))+ @" ) OR ";
			RecordSelectionFormula += @" ( {销售订单_产品分析.年} =" + (txtYear1.Text=="" ? 1900:int.Parse(txtYear1.Text.Trim()))+ @" AND {销售订单_产品分析.月} >="+(txtMonth1.Text=="" ? 1:int.Parse(txtMonth1.Text.Trim()))+@")) AND ";
			// The end of the range is required, so it is parsed directly. An end of 2004/2 keeps
			// any year before 2004, or 2004 up to month 2.
			RecordSelectionFormula += @" (( {销售订单_产品分析.年} < " + int.Parse(txtYear2.Text.Trim())+ @" ) OR ";
			RecordSelectionFormula += @" ( {销售订单_产品分析.年} =" + int.Parse(txtYear2.Text.Trim())+ @" AND {销售订单_产品分析.月} <="+int.Parse(txtMonth2.Text.Trim())+@")) AND ";
			// Keeps only rows with activity: nonzero cost, or nonzero net sales (sales minus
			// returns, with nulls read as 0). A row with sales 100, returns 100 and no cost is
			// dropped. HaveProductData applies the same conditions in SQL so that its answer
			// matches what the report shows.
			RecordSelectionFormula = RecordSelectionFormula  + @" (  ( IIF (IsNull ({销售订单_产品分析.销售成本}),0 ,{销售订单_产品分析.销售成本} )  ) <> 0 OR ";
			RecordSelectionFormula = RecordSelectionFormula  + @"  ((IIF (IsNull ({销售订单_产品分析.销售金额}),0 ,{销售订单_产品分析.销售金额}) )-(IIF (IsNull ({销售订单_产品分析.销退金额}),0 ,{销售订单_产品分析.销退金额}))<> 0 ) )  ";

			crReportDocument.DataDefinition.RecordSelectionFormula=RecordSelectionFormula ;//传递选择公式
			// Adds the 打印者 and 打印范围 parameter values and returns the same document instance.
			crReportDocument = SetParameters(crReportDocument);

			// The report object reaches the print page through session; Response.Redirect ends
			// this request here.
			Session["reportSource"]=crReportDocument;
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}

		//按部门分析打印
		private void DoPrint_Branch()
		{
			//查询符合条件的数据
			if (!HaveBranchData ())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return ;
			}
			
			ReportDocument   crReportDocument = new ReportDocument ();
			crReportDocument.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/rateproduct_CR2.rpt"));
			string RecordSelectionFormula= "";	
		
			// Department bounds come ahead of the same product, date and activity conditions used
			// by the product report, all against the 销售订单_部门产品 table.
			RecordSelectionFormula += @" ( {销售订单_部门产品.部门编号} >='" + txtDepartmentID1.Text.Trim().Replace("'","''")+ @"') AND ";
			RecordSelectionFormula += @" ( {销售订单_部门产品.部门编号} <='" + txtDepartmentID2.Text.Trim().Replace("'","''")+ @"') AND ";
			RecordSelectionFormula += @" ( {销售订单_部门产品.物料编号} >='" + txtProductID1.Text.Trim().Replace("'","''")+ @"') AND ";
			RecordSelectionFormula += @" ( {销售订单_部门产品.物料编号} <='" + txtProductID2.Text.Trim().Replace("'","''")+ @"') AND ";
			RecordSelectionFormula += @" (( {销售订单_部门产品.年} > " + (txtYear1.Text=="" ? 1900:int.Parse(txtYear1.Text.Trim()))+ @" ) OR ";
			RecordSelectionFormula += @" ( {销售订单_部门产品.年} =" + (txtYear1.Text=="" ? 1900:int.Parse(txtYear1.Text.Trim()))+ @" AND {销售订单_部门产品.月} >="+(txtMonth1.Text=="" ? 1:int.Parse(txtMonth1.Text.Trim()))+@")) AND ";
			RecordSelectionFormula += @" (( {销售订单_部门产品.年} < " + int.Parse(txtYear2.Text.Trim())+ @" ) OR ";
			RecordSelectionFormula += @" ( {销售订单_部门产品.年} =" + int.Parse(txtYear2.Text.Trim())+ @" AND {销售订单_部门产品.月} <="+int.Parse(txtMonth2.Text.Trim())+@")) AND ";
			RecordSelectionFormula = RecordSelectionFormula  + @" (  ( IIF (IsNull ({销售订单_部门产品.销售成本}),0 ,{销售订单_部门产品.销售成本} )  ) <> 0 OR ";
			RecordSelectionFormula = RecordSelectionFormula  + @"  ((IIF (IsNull ({销售订单_部门产品.销售金额}),0 ,{销售订单_部门产品.销售金额}) )-(IIF (IsNull ({销售订单_部门产品.销退金额}),0 ,{销售订单_部门产品.销退金额}))<> 0 ) )  ";
			
			crReportDocument.DataDefinition.RecordSelectionFormula=RecordSelectionFormula ;//传递选择公式
			crReportDocument = SetParameters(crReportDocument);
			Session["reportSource"]=crReportDocument;
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}

		//设置打印参数
		private ReportDocument SetParameters(ReportDocument source)
		{
			ParameterValues m_CrParameterValues= new ParameterValues();
			ParameterDiscreteValue crParameterValue = new ParameterDiscreteValue();      
			// Looks up the position name of the logged-in user; Session["uid"] must be set or
			// ToString throws. With no match, the 打印者 parameter is an empty string.
			string sqlstr="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
			DBZenberia dbconnect=new DBZenberia();
			if (dbconnect.ExecuteSelectCommand(sqlstr,"基础信息_岗位编号")>0) crParameterValue.Value=dbconnect.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			else crParameterValue.Value="";
			m_CrParameterValues.Add(crParameterValue);
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(m_CrParameterValues);
			ParameterDiscreteValue Parameter = new ParameterDiscreteValue();      
			// The 打印范围 summary shows the raw box text, unlike the formula, which substitutes
			// defaults. An empty start year shows as blank here but filters as 1900.
			int SelectParameter = ddlPrint.SelectedIndex;//0产品分析/1部门分析
			switch(SelectParameter)
			{
				case 0:
					Parameter.Value = "["+"产品编号： "+txtProductID1.Text+"--" + txtProductID2.Text+ "][年/月： "+txtYear1.Text+"/"+txtMonth1.Text+"--" + txtYear2.Text+"/"+txtMonth2.Text+"]";
					break;
				case 1:
					Parameter.Value = "["+"部门编号： "+txtDepartmentID1.Text+"--" + txtDepartmentID2.Text+"][产品编号： "+txtProductID1.Text+"--" + txtProductID2.Text+ "][年/月： "+txtYear1.Text+"/"+txtMonth1.Text+"--" + txtYear2.Text+"/"+txtMonth2.Text+"]";
					break;			
			}
			// Cleared so that the range parameter receives only its own value, not the printer
			// name added above.
			m_CrParameterValues.Clear();
			m_CrParameterValues.Add(Parameter);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(m_CrParameterValues);
		
			return source;
		}

		//查询符合条件的部门分析数据
		private bool HaveBranchData()
		{
			// Returns true when at least one department has a matching row. The SQL repeats the
			// report formula's conditions but inner-joins the material and department tables, so
			// only rows whose codes exist in both count.
			string _strSql;
			_strSql ="select distinct 销售订单_部门产品.部门编号";
			_strSql +="    FROM   销售订单_部门产品,物料档案_基本档案,基础信息_部门编号";
			_strSql +="    WHERE  (销售订单_部门产品.物料编号=物料档案_基本档案.物料编号) AND";
			_strSql +="    (销售订单_部门产品.部门编号=基础信息_部门编号.部门编号) AND";
			_strSql +=string.Format(" ( 销售订单_部门产品.部门编号 >='{0} ') AND ",txtDepartmentID1.Text.Trim().Replace("'","''"));
			_strSql +=string.Format(" ( 销售订单_部门产品.部门编号 <='{0} ') AND ",txtDepartmentID2.Text.Trim().Replace("'","''"));
			_strSql +=string.Format(" ( 销售订单_部门产品.物料编号 >='{0} ') AND ",txtProductID1.Text.Trim().Replace("'","''"));
			_strSql +=string.Format(" ( 销售订单_部门产品.物料编号 <='{0} ') AND ",txtProductID2.Text.Trim().Replace("'","''"));
			_strSql +=string.Format(" (( 销售订单_部门产品.年 >{0} ) OR ",(txtYear1.Text=="" ? 1900:int.Parse(txtYear1.Text.Trim())));
			_strSql +=string.Format(" ( 销售订单_部门产品.年 ={0} AND 销售订单_部门产品.月 >={1})) AND ",(txtYear1.Text=="" ? 1900:int.Parse(txtYear1.Text.Trim())),(txtMonth1.Text=="" ? 1:int.Parse(txtMonth1.Text.Trim())));
			_strSql +=string.Format(" (( 销售订单_部门产品.年 <{0} ) OR ",int.Parse(txtYear2.Text.Trim()));
			_strSql +=string.Format(" ( 销售订单_部门产品.年 ={0} AND 销售订单_部门产品.月 <={1})) AND ",int.Parse(txtYear2.Text.Trim()),int.Parse(txtMonth2.Text.Trim()));
			_strSql +=" ( coalesce(销售订单_部门产品.销售成本,0) <> 0 OR ";
			_strSql +="  coalesce(销售订单_部门产品.销售金额,0)-coalesce(销售订单_部门产品.销退金额,0)<> 0 )  ";		
			DBZenberia dbconnect = new DBZenberia();
			int iRecords = 0;
			try
			{
				// Any exception is swallowed and leaves iRecords at 0, so a failed query is
				// reported to the user as no data.
				iRecords = dbconnect.ExecuteSelectCommand(_strSql,"销售订单_部门产品"); //查询库中符合条件的记录
			}
			catch
			{		
				
			}
			if (iRecords < 1)
			{
				return false;
			}
			return true;
		}
		//查询符合条件的产品分析数据
		private bool HaveProductData()
		{
			// Product counterpart of HaveBranchData: it uses the same range and activity
			// conditions and joins only the material table.
			string _strSql;
			_strSql ="select distinct 销售订单_产品分析.物料编号";
			_strSql +="    FROM   销售订单_产品分析,物料档案_基本档案";
			_strSql +="    WHERE  (销售订单_产品分析.物料编号=物料档案_基本档案.物料编号) AND";
			_strSql +=string.Format(" ( 销售订单_产品分析.物料编号 >='{0} ') AND ",txtProductID1.Text.Trim().Replace("'","''"));
			_strSql +=string.Format(" ( 销售订单_产品分析.物料编号 <='{0} ') AND ",txtProductID2.Text.Trim().Replace("'","''"));
			_strSql +=string.Format(" (( 销售订单_产品分析.年 >{0} ) OR ",(txtYear1.Text=="" ? 1900:int.Parse(txtYear1.Text.Trim())));
			_strSql +=string.Format(" ( 销售订单_产品分析.年 ={0} AND 销售订单_产品分析.月 >={1})) AND ",(txtYear1.Text=="" ? 1900:int.Parse(txtYear1.Text.Trim())),(txtMonth1.Text=="" ? 1:int.Parse(txtMonth1.Text.Trim())));
			_strSql +=string.Format(" (( 销售订单_产品分析.年 <{0} ) OR ",int.Parse(txtYear2.Text.Trim()));
			_strSql +=string.Format(" ( 销售订单_产品分析.年 ={0} AND 销售订单_产品分析.月 <={1})) AND ",int.Parse(txtYear2.Text.Trim()),int.Parse(txtMonth2.Text.Trim()));
			_strSql +=" ( coalesce(销售订单_产品分析.销售成本,0) <> 0 OR ";
			_strSql +="  coalesce(销售订单_产品分析.销售金额,0)-coalesce(销售订单_产品分析.销退金额,0)<> 0 )  ";		
			DBZenberia dbconnect = new DBZenberia();
			int iRecords = 0;
			try
			{
				iRecords = dbconnect.ExecuteSelectCommand(_strSql,"销售订单_产品分析"); //查询库中符合条件的记录
			}
			catch
			{		
				
			}
			if (iRecords < 1)
			{
				return false;
			}
			return true;
		}
	
		//检查数据输入是否正确
		private bool InspectData()
		{
			///*********************检查“结束物料编号”

			if (txtProductID2.Text.ToString().Trim()== "")
			{
				JSUtil.Alert(this,"结束产品编号不能为空！");
				JSUtil.Focus(this,"document.all.txtProductID2");
				return false;
			}
			///********************检查“结束部门编号”
			if (ddlPrint.SelectedIndex==1)
			{
				if (txtDepartmentID2.Text=="")
				{
					JSUtil.Alert(this,"结束部门编号不能为空！");
					JSUtil.Focus(this,"document.all.txtDepartmentID2");
					return false;
				}
			}
			/********************检查年
			 * ***************/
			if (txtYear2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"结束年份不能为空！");
				JSUtil.Focus(this,"document.all.txtYear2");
				return false;
			}
			else
			{
				if (!(IVUtil.InspectYear(txtYear2.Text.ToString().Trim())))
				{
					JSUtil.Alert(this,"年份输入错误！");
					JAUtil.Select(this,"document.all.txtYear2");
					return false;
				}
			}
			/********************检查月
	 * ***************/
			if (txtMonth2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"结束月份不能为空！");
				JSUtil.Focus(this,"document.all.txtMonth2");
				return false;
			}
			else
			{
				if (!(IVUtil.InspectMonth(txtMonth2.Text.ToString().Trim())))
				{
					JSUtil.Alert(this,"月份输入错误！");
					JAUtil.Select(this,"document.all.txtMonth2");
					return false;
				}
			}
			// Start year and month are optional, but when filled they must pass the same checks,
			// because the formula and SQL builders call int.Parse on them.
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
		//在用户选择为“产品命脉”时不可用“部门选择框
		private void InEnabledDepartmentID()
		{
			txtDepartmentID1.Enabled=false;
			txtDepartmentID2.Enabled=false;
			LabelDepartmentID1.Enabled=false;
			LabelDepartmentID2.Enabled=false;
		}
		//在用户选择为“部门分析”时启用部门选择框
		private void EnabledDepartmentID()
		{
			txtDepartmentID1.Enabled=true;
			txtDepartmentID2.Enabled=true;
			LabelDepartmentID1.Enabled=true;
			LabelDepartmentID2.Enabled=true;
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, so these strings must match it
			// exactly.
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if (sender.ToString()=="ToolbarButton - btnOK")
			{
				DealWithPrint();
			}
			else if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is tried in order: a static page under the help folder, then a help entry
				// checked through DBUtil, and finally a message fetched from the database.
				if (File.Exists(Server.MapPath(Request.ApplicationPath)+@"\help\SalesOrder\Statistics\rateproduct.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+@"/help/SalesOrder/Statistics/rateproduct.htm",250 );
				}
				else
					if (DBUtil.IsHelpExists("SalesOrder/Statistics/rateproduct.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+@"/CommonPage/Help.aspx?FileName=SalesOrder/Statistics/rateproduct.aspx",250 );
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}
		}

		/// <summary>
		/// Attaches client double-click handlers by function name; those script functions must
		/// exist in the page markup.
		/// </summary>
		private void rateproduct_main_Init(object sender, System.EventArgs e)
		{
			//添加双击事件
			txtDepartmentID1.Attributes.Add("OnDblClick","DblClickDepartmentID()");
			txtDepartmentID2.Attributes.Add("OnDblClick","DblClickDepartmentID()");
			txtProductID1.Attributes.Add("OnDblClick","DblClickProductID()");
			txtProductID2.Attributes.Add("OnDblClick","DblClickProductID()");
		
			// The page starts with the department boxes disabled, matching product mode at index
			// 0.
			InEnabledDepartmentID();
		}
	}
}
