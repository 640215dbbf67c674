/*
 * Builds and launches one of two Crystal sales-forecast reports from a range form: by product
 * (printproduct_CR1.rpt) or by department and product (printproduct_CR2.rpt), chosen by ddlPrint.
 * A print request comes from the OK toolbar button or from a query string with Event=OnEnterPress,
 * and goes through DealWithPrint. DealWithPrint validates the inputs with InspectData, runs a SQL
 * existence check with the same filters, then builds a matching record selection formula.
 * SetParameters fills the 打印者 and 打印范围 report parameters, and the ready report is stored in
 * Session["reportSource"] before the browser is redirected to the common print page. Values picked
 * elsewhere come back through Session and the clickedid query and are copied into the named text
 * box on load.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls ;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace brametra.SalesOrder.Print
{
	/// <summary>
	/// printproduct_frame 的摘要说明。
	/// </summary>
	public class printproduct_frame : System.Web.UI.Page
	{
		/// <summary>
		/// Toolbar whose buttons are told apart in Toolbar1_ButtonClick by the text of
		/// sender.ToString().
		/// </summary>
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		/// <summary>
		/// Department code range, end then start; only read for the department report (ddlPrint
		/// index 1) and disabled otherwise.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtDepartmentID2;
		protected System.Web.UI.WebControls.TextBox txtDepartmentID1;
		/// <summary>
		/// Product code range; the end code is required, while an empty start gives no lower bound
		/// because every code compares &gt;= ''.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtProductID1;
		protected System.Web.UI.WebControls.TextBox txtProductID2;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		/// <summary>
		/// Start and end year/month; an empty start year becomes 1900 and an empty start month
		/// becomes 1, while the end year and month are required.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtYear1;
		protected System.Web.UI.WebControls.TextBox txtYear2;
		protected System.Web.UI.WebControls.TextBox txtMonth2;
		protected System.Web.UI.WebControls.TextBox txtMonth1;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label LabelDepartmentID2;
		protected System.Web.UI.WebControls.Label LabelDepartmentID1;
		protected System.Web.UI.WebControls.Label Label8;
		/// <summary>
		/// Index 0 selects the product report and index 1 the department report; DealWithPrint,
		/// SetParameters and ddlPrint_SelectedIndexChanged all branch on this index.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlPrint;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs on every request so that a value returned from a picker is in its box before
			// any print request below reads the boxes.
			Text_OnDlbClick();
			// A request whose query string carries Event=OnEnterPress prints without a toolbar
			// postback.
			if (Request.QueryString["Event"] == "OnEnterPress")
			{
				// The script points the form's action at the bare page URL, so the next postback
				// does not repeat the Event query.
				JSUtil.ExecuteBlock(this,"printproduct_frame.action=\"printproduct_frame.aspx\"");
				DealWithPrint();
				return;
			}
		}
		#region Text_OnDlbClick
		private void Text_OnDlbClick()
		{
			// clickedid is the ID of the box to fill; the FindControl result is cast to TextBox,
			// so it must name a TextBox on this page.
			if(Request.QueryString["clickedid"]!=null)
			{
				// Each Session value is cleared after it is copied, so it is used once; if both
				// strDepartmentID and BomID are set, BomID is written second and wins.
				if(Session["strDepartmentID"]!=null)
				{
					((System.Web.UI.WebControls.TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["strDepartmentID"].ToString().Trim();
					Session["strDepartmentID"]=null;
				}
				if(Session["BomID"]!=null)
				{
					((System.Web.UI.WebControls.TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["BomID"].ToString().Trim();
					Session["BomID"]=null;
				}
				// Same reset as in Page_Load, so clickedid is not resent and the box is not
				// overwritten on the next postback.
				JSUtil.ExecuteBlock(this,"printproduct_frame.action=\"printproduct_frame.aspx\"");			
			}
		}

		#endregion
         #region DealWithPrint
		private void DealWithPrint()
		{
			// Nothing is printed unless every check in InspectData passes; InspectData has already
			// alerted the user.
			if(!InspectData())
				return;
			switch (ddlPrint.SelectedIndex)
			{
				case 0:
					DoPrint_Product();
					break;
				case 1:
					DoPrint_Branch();
					break;
				// Other indexes print nothing.
				default:
					
					break;
			}
		}
		#endregion
		#region 各种打印
		/// <summary>
		/// 打印按部门产品统计表
		/// </summary>
		private void DoPrint_Branch()
		{
			// Runs the SQL check first, so an empty result gives an alert instead of a blank
			// report.
			if(!HaveBranchData())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}
			CrystalDecisions.CrystalReports.Engine.ReportDocument rpt=new ReportDocument();
			string Path=Request.ApplicationPath;

			// The .rpt path is resolved under the application root, so the file must sit in
			// SalesOrder/Print inside the site.
			rpt.Load(Server.MapPath(Path+"/SalesOrder/Print/printproduct_CR2.rpt"));

			string InspectFormula="";
			// Each clause mirrors HaveBranchData; keep the two in step or the check and the report
			// will select different rows. Single quotes in codes are doubled so they stay inside
			// the quoted literal.
			InspectFormula += string.Format(" ( {0} >='{1}') AND ","{销售订单_部门产品.部门编号}",txtDepartmentID1.Text.Trim().Replace("'","''"));
			InspectFormula += string.Format(" ( {0} <='{1}' ) AND ","{销售订单_部门产品.部门编号}",txtDepartmentID2.Text.Trim().Replace("'","''"));
			InspectFormula += string.Format(" ( {0} >='{1}') AND ","{销售订单_部门产品.物料编号}",txtProductID1.Text.Trim().Replace("'","''"));
			InspectFormula += string.Format(" ( {0} <='{1}') AND ","{销售订单_部门产品.物料编号}",txtProductID2.Text.Trim().Replace("'","''"));
			// Year and month are compared as a pair. For example, start 2003/5 and end 2004/2 give
			// (年 > 2003 OR (年 = 2003 AND 月 >= 5)) AND (年 < 2004 OR (年 = 2004 AND 月 <= 2)), which
			// selects 2003/05 through 2004/02 inclusive. Empty start fields give 1900/1.
			InspectFormula += string.Format(" (( {0} > {1} ) OR ","{销售订单_部门产品.年}",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()));
			InspectFormula += string.Format(" ( {0} ={1} AND {2} >={3})) AND ","{销售订单_部门产品.年}",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()),"{销售订单_部门产品.月}",txtMonth1.Text==""?1:int.Parse(txtMonth1.Text.Trim()));

			InspectFormula += string.Format(" (( {0} < {1} ) OR ","{销售订单_部门产品.年}" ,int.Parse(txtYear2.Text.Trim()));
			InspectFormula += string.Format(" ( {0} ={1} AND {2} <={3})) AND ","{销售订单_部门产品.年}" ,int.Parse(txtYear2.Text.Trim()),"{销售订单_部门产品.月}",int.Parse(txtMonth2.Text.Trim()));
			// Rows whose forecast quantity and forecast amount are both zero are left out.
			InspectFormula += string.Format(" ( {0} <> 0 OR ","{销售订单_部门产品.预计销售数量}");
			InspectFormula += string.Format("  {0} <> 0   ) ","{销售订单_部门产品.预计销售金额}");
			rpt.DataDefinition.RecordSelectionFormula = InspectFormula;
	
			// The report, with its parameters set, is stored in Session under reportSource;
			// Response.Redirect then sends the browser to the common print page and ends this
			// response.
			Session["reportSource"]=SetParameters(rpt);//绑定Session
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}
		/// <summary>
		/// 打印按产品统计表
		/// </summary>
		private void DoPrint_Product()
		{
			// Same flow as DoPrint_Branch but over 销售订单_产品分析, with no department bounds.
			if(!HaveProductData())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}
			CrystalDecisions.CrystalReports.Engine.ReportDocument rpt=new ReportDocument();
			string Path=Request.ApplicationPath;
			
			rpt.Load(Server.MapPath(Path+"/SalesOrder/Print/printproduct_CR1.rpt"));
			
			string InspectFormula="";
			// These clauses mirror HaveProductData and must change together with it.
			InspectFormula += string.Format(" ( {0} >='{1}') AND ","{销售订单_产品分析.物料编号}",txtProductID1.Text.Trim().Replace("'","''"));
			InspectFormula += string.Format(" ( {0} <='{1}') AND ","{销售订单_产品分析.物料编号}",txtProductID2.Text.Trim().Replace("'","''"));
			InspectFormula += string.Format(" (( {0} > {1} ) OR ","{销售订单_产品分析.年}",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()));
			InspectFormula += string.Format(" ( {0} ={1} AND {2} >={3})) AND ","{销售订单_产品分析.年}",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()),"{销售订单_产品分析.月}",txtMonth1.Text==""?1:int.Parse(txtMonth1.Text.Trim()));

			InspectFormula += string.Format(" (( {0} < {1} ) OR ","{销售订单_产品分析.年}" ,int.Parse(txtYear2.Text.Trim()));
			InspectFormula += string.Format(" ( {0} ={1} AND {2} <={3})) AND ","{销售订单_产品分析.年}" ,int.Parse(txtYear2.Text.Trim()),"{销售订单_产品分析.月}",int.Parse(txtMonth2.Text.Trim()));
			InspectFormula += string.Format(" ( {0} <> 0 OR ","{销售订单_产品分析.预计销售数量}");
			InspectFormula += string.Format("  {0} <> 0   ) ","{销售订单_产品分析.预计销售金额}");
			rpt.DataDefinition.RecordSelectionFormula = InspectFormula;

			Session["reportSource"]=SetParameters(rpt);//绑定Session
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}
		#endregion
		#region SetParameters
		private CrystalDecisions.CrystalReports.Engine.ReportDocument SetParameters(CrystalDecisions.CrystalReports.Engine.ReportDocument source)
		{
			// Crystal parameters take a ParameterValues collection, so each single value is
			// wrapped in one before ApplyCurrentValues.
			ParameterValues cparam_DiscreteRange1=new ParameterValues();			
			#region 打印者
			CrystalDecisions.Shared.ParameterDiscreteValue cparam_Discrete_Value1=new ParameterDiscreteValue();
			DBZenberia dbOperator=new DBZenberia();
			// Looks up the 岗位名称 for the account in Session["uid"]; the first row is used, and an
			// empty string when the account has none.
			string sql="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
			if(dbOperator.ExecuteSelectCommand(sql,"基础信息_岗位编号")>0)
				cparam_Discrete_Value1.Value=dbOperator.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString ();
			else
				cparam_Discrete_Value1.Value="";
			cparam_DiscreteRange1.Add(cparam_Discrete_Value1);//必须有这样的处理
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(cparam_DiscreteRange1);
			#endregion
			#region 打印范围
			CrystalDecisions.Shared.ParameterDiscreteValue cparam_Discrete_Value2=new ParameterDiscreteValue();
			// The range text echoes the raw box contents. For example, the product report gives
			// "[产品编号： A1--Z9][年/月： 2003/5--2004/2]", and the department report adds the department
			// range in front.
			switch (ddlPrint.SelectedIndex)
			{
				case 0:
					cparam_Discrete_Value2.Value="["+"产品编号： "+txtProductID1.Text+"--"+txtProductID2.Text+"]"+
												"[年/月： "+txtYear1.Text+"/"+txtMonth1.Text+"--"+txtYear2.Text+"/"+txtMonth2.Text+"]";
					break;
				case 1:	
					cparam_Discrete_Value2.Value="["+"部门编号： "+txtDepartmentID1.Text+"--"+txtDepartmentID2.Text+"]"+
											"[产品编号： "+txtProductID1.Text+"--"+txtProductID2.Text+"]"+
											"[年/月： "+txtYear1.Text+"/"+txtMonth1.Text+"--"+txtYear2.Text+"/"+txtMonth2.Text+"]";
					break;
			}
			
			// A fresh collection is made so the 打印者 value is not also passed to 打印范围.
			cparam_DiscreteRange1=new ParameterValues();
			cparam_DiscreteRange1.Add(cparam_Discrete_Value2);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(cparam_DiscreteRange1);
			#endregion
			
			return source;

		}
		#endregion

		#region HaveBranchData
		/// <summary>
		/// 统计
		/// </summary>
		/// <returns></returns>
		private bool HaveBranchData()
		{
			// Counts matching rows joined to the material master and department tables, so only
			// codes present in both count; the filters match the Crystal formula in
			// DoPrint_Branch.
			string SQLString="select distinct 销售订单_部门产品.部门编号,销售订单_部门产品.物料编号,销售订单_部门产品.年";
			SQLString += "    FROM   销售订单_部门产品,物料档案_基本档案,基础信息_部门编号";
			SQLString += "    WHERE  (销售订单_部门产品.物料编号=物料档案_基本档案.物料编号) AND";
			SQLString += "    (销售订单_部门产品.部门编号=基础信息_部门编号.部门编号) AND";
			SQLString += string.Format(" ( 销售订单_部门产品.部门编号 >='{0} ') AND ",txtDepartmentID1.Text.Trim().Replace("'","''"));
			SQLString += string.Format(" ( 销售订单_部门产品.部门编号 <='{0} ') AND ",txtDepartmentID2.Text.Trim().Replace("'","''"));
			SQLString += string.Format(" ( 销售订单_部门产品.物料编号 >='{0} ') AND ",txtProductID1.Text.Trim().Replace("'","''"));
			SQLString += string.Format(" ( 销售订单_部门产品.物料编号 <='{0} ') AND ",txtProductID2.Text.Trim().Replace("'","''"));
			SQLString += string.Format(" (( 销售订单_部门产品.年 >{0} ) OR ",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()));
			SQLString += string.Format(" ( 销售订单_部门产品.年 ={0} AND 销售订单_部门产品.月 >={1})) AND ",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()),txtMonth1.Text==""?1:int.Parse(txtMonth1.Text.Trim()));

			SQLString += string.Format(" (( 销售订单_部门产品.年 <{0} ) OR ",int.Parse(txtYear2.Text.Trim()));
			SQLString += string.Format(" ( 销售订单_部门产品.年 ={0} AND 销售订单_部门产品.月 <={1})) AND ",int.Parse(txtYear2.Text.Trim()),int.Parse(txtMonth2.Text.Trim()));
			SQLString += " ( 销售订单_部门产品.预计销售数量 <> 0 OR ";
			SQLString += "  销售订单_部门产品.预计销售金额 <> 0 )  ";
					
			// Any exception from the query is swallowed and leaves Rows at 0, so a failing query
			// reads as no data.
			DBZenberia dbProduct =new DBZenberia();
			int Rows=0;
			try
			{
				Rows = dbProduct.ExecuteSelectCommand(SQLString,"销售订单_部门产品1");
			}
			catch{}
			if(Rows < 1) 
			{
				return false;
			} 
			else 
			{
				return true;
			}
		}
		#endregion
		#region HaveProductData
		/// <summary>
		/// 统计
		/// </summary>
		/// <returns></returns>
		private bool HaveProductData()
		{
			// Same check for the product report, joined only to the material master.
			string SQLString="select distinct 销售订单_产品分析.物料编号,销售订单_产品分析.年";
			SQLString += "    FROM   销售订单_产品分析,物料档案_基本档案";
			SQLString += "    WHERE  (销售订单_产品分析.物料编号=物料档案_基本档案.物料编号) AND";
			SQLString += string.Format(" ( 销售订单_产品分析.物料编号 >='{0} ') AND ",txtProductID1.Text.Trim().Replace("'","''"));
			SQLString += string.Format(" ( 销售订单_产品分析.物料编号 <='{0} ') AND ",txtProductID2.Text.Trim().Replace("'","''"));
			SQLString += string.Format(" (( 销售订单_产品分析.年 >{0} ) OR ",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()));
			SQLString += string.Format(" ( 销售订单_产品分析.年 ={0} AND 销售订单_产品分析.月 >={1})) AND ",txtYear1.Text==""?1900:int.Parse(txtYear1.Text.Trim()),txtMonth1.Text==""?1:int.Parse(txtMonth1.Text.Trim()));

			SQLString += string.Format(" (( 销售订单_产品分析.年 <{0} ) OR ",int.Parse(txtYear2.Text.Trim()));
			SQLString += string.Format(" ( 销售订单_产品分析.年 ={0} AND 销售订单_产品分析.月 <={1})) AND ",int.Parse(txtYear2.Text.Trim()),int.Parse(txtMonth2.Text.Trim()));
			SQLString += " ( 销售订单_产品分析.预计销售数量 <> 0 OR ";
			SQLString += "  销售订单_产品分析.预计销售金额 <> 0 )  ";
					
			DBZenberia dbDepartmentProduct =new DBZenberia();
			int Rows=0;
			try
			{
				Rows = dbDepartmentProduct.ExecuteSelectCommand(SQLString,"销售订单_产品分析1");
			}
			catch{}
			if(Rows < 1) 
			{
				return false;
			} 
			else 
			{
				return true;
			}
		}
		#endregion
		#region InspectData
		/// <summary>
		///InspectData:检查输入数据的合法性； 
		///True:检查通过；False:检查没有通过；
		/// </summary>
		/// <returns></returns>
		private bool InspectData()
		{
			// Checks run in this order and stop at the first failure, alerting and moving the
			// cursor to the offending box: end product code, end department code (department
			// report only), end year, end month, then the optional start year and month.
			if(txtProductID2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"结束产品编号不能为空！");
				JSUtil.Focus(this,"document.all.txtProductID2");
				return false;
			}
			if(ddlPrint.SelectedIndex ==1 && txtDepartmentID2.Text =="")
			{
				JSUtil.Alert(this,"结束部门编号不能为空！");
				JSUtil.Focus(this,"document.all.txtDepartmentID2");
				return false;
			}
			if(txtYear2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"结束年份不能为空！");
				JSUtil.Focus(this,"document.all.txtYear2");
				return false;
			}
			else if(!IVUtil.InspectYear(txtYear2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"年份输入错误！");
				JAUtil.Select(this,"document.all.txtYear2");
				return false;
			}
			
			if(txtMonth2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"结束月份不能为空！");
				JSUtil.Focus(this,"document.all.txtMonth2");
				return false;
			}
			else if(!IVUtil.InspectMonth(txtMonth2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"月份输入错误！");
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

		/// <summary>
		/// Greys out the department boxes and their labels for the product report.
		/// </summary>
		private void InEnabledDepartmentID()
		{
			txtDepartmentID1.Enabled= false;
			txtDepartmentID2.Enabled= false;
			LabelDepartmentID1.Enabled = false;
			LabelDepartmentID2.Enabled = false;
		}
		/// <summary>
		/// Re-enables the department boxes and labels for the department report.
		/// </summary>
		private void EnabledDepartmentID()
		{
			txtDepartmentID1.Enabled= true;
			txtDepartmentID2.Enabled= true;
			LabelDepartmentID1.Enabled = true;
			LabelDepartmentID2.Enabled = true;
		}
		
		#region Web 窗体设计器生成的代码

		/// <summary>
		/// InitializeComponent must run before base.OnInit, which raises Init, so that
		/// printproduct_frame_Init is already attached.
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
			this.Init += new System.EventHandler(this.printproduct_frame_Init);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The button's text form is compared literally, so renaming a toolbar button ID means
			// changing the string here too.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{				
				JSUtil.CloseParent(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				DealWithPrint();
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked up first as a static file under help/, then through the database,
				// and otherwise an info message is shown.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Print\\printproduct.htm"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/SalesOrder/Print/printproduct.htm",250);
				else
				{
					if(DBUtil.IsHelpExists("SalesOrder/Print/printproduct.aspx"))
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=SalesOrder/Print/printproduct.aspx",250);
					else
						JSUtil.Alert(this,(new ZenberiaDataBase()).Info(1400));
				}

				return;
			}
		}

		private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Keeps the department inputs enabled only while the department report is selected.
			switch (ddlPrint.SelectedIndex)
			{
				case 0:
					InEnabledDepartmentID();
					break;
				case 1:
					EnabledDepartmentID();
					break;
				default:
					
					break;
			}
		}

		private void printproduct_frame_Init(object sender, System.EventArgs e)
		{
			// Double-clicking a code box calls the client functions DblClickDepartmentID or
			// DblClickProductID; Text_OnDlbClick is the server side that copies a chosen value
			// into the box named by clickedid.
			txtDepartmentID1.Attributes.Add("OnDblClick","DblClickDepartmentID()");
			txtDepartmentID2.Attributes.Add("OnDblClick","DblClickDepartmentID()");
			txtProductID1.Attributes.Add("OnDblClick","DblClickProductID()");
			txtProductID2.Attributes.Add("OnDblClick","DblClickProductID()");
			// The form starts on the product report, so the department inputs begin disabled.
			InEnabledDepartmentID();
		}
	}
}
