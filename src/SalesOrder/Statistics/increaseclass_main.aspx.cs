/*
 * Prints sales increase reports through Crystal Reports, either by product class or by department
 * and product class, as chosen with ddlPrint. A print starts from the OK toolbar button or from a
 * request whose Event query value is OnEnterPress. Both paths go through DealWithPrint, which
 * validates the boxes and runs a SQL query to check that matching rows exist. It then loads the
 * report file, builds a record selection formula with the same filters and applies three
 * parameters. Finally it stores the report in session under reportSource and redirects to the
 * common print page. On each load, Text_OnDlbClick copies a value left in session into the box
 * named by the clickedid query value.
 */
namespace brametra.SalesOrder.Statistics
{
	using System;
	using System.Data;
	using System.Data.Sql;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using CrystalDecisions.CrystalReports.Engine;
	using System.Data.SqlClient ;
	using System.IO ;
	using Microsoft.Web.UI.WebControls;

	public class increaseclass_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtDepartmentID2;
		protected System.Web.UI.WebControls.Label LabelDepartmentID2;
		protected System.Web.UI.WebControls.Label LabelDepartmentID1;
		protected System.Web.UI.WebControls.TextBox txtDepartmentID1;
		protected System.Web.UI.WebControls.Label Label8;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtProductClass1;
		protected System.Web.UI.WebControls.TextBox txtProductClass2;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtMonth2;
		protected System.Web.UI.WebControls.TextBox txtMonth1;
		protected System.Web.UI.WebControls.Label Label10;
		/// <summary>
		/// Index 0 selects the product-class report and index 1 the department report. The same
		/// index drives validation, the report file, the range text and whether the department
		/// boxes are enabled.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlPrint;
		/// <summary>
		/// When left empty, the year defaults to the current year in the existence query, the
		/// formula and the Year parameter.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtYear1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs first, so a value left for a box is copied in before an Enter-key print reads
			// the boxes.
			Text_OnDlbClick();
			if(Request.QueryString["Event"]=="OnEnterPress")
			{
				// Points the form back at the bare page, so the next post does not carry
				// Event=OnEnterPress and print again.
				JSUtil.ExecuteBlock(this,"increaseclass_main.action=\"increaseclass_main.aspx\"");
				DealWithPrint();
			}	
		}
		private void Text_OnDlbClick()
		{
			// clickedid names the box to fill, and FindControl's result is cast straight to
			// TextBox, so it must name one.
			if(Request.QueryString["clickedid"]!=null)
			{
				if(Session["strDepartmentID"]!=null)
				{
					((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["strDepartmentID"].ToString().Trim();
					// Cleared after copying, so the value is applied only once.
					Session["strDepartmentID"]=null;
				}
				// Checked after strDepartmentID, so if both keys are set, the ClassID value is the
				// one left in the box.
				if(Session["ClassID"]!=null)
				{
					((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["ClassID"].ToString().Trim();
					Session["ClassID"]=null;
				}
				// Same reset as in Page_Load, so later posts do not repeat the clickedid handling.
				JSUtil.ExecuteBlock(this,"increaseclass_main.action=\"increaseclass_main.aspx\"");
			}
		}

		private void DealWithPrint()
		{
			// InspectData has already shown the alert and moved focus when it returns false.
			if(!InspectData())
			{
				return;
			}
			// An index other than 0 or 1 prints nothing.
			switch (this.ddlPrint.SelectedIndex)
			{
				case 0:
					DoPrint_ProductClass();
					break;
				case 1:
					DoPrint_BranchClass();
					break;
			}
		}
		
		private void DoPrint_ProductClass()
		{
			// The SQL check uses the same filters as the formula below, so an empty range gets an
			// alert instead of an empty report.
			if (!HaveProductClassData_CurrentYear())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！！");
				return;
			}
			ReportDocument report=new ReportDocument();
			report.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Statistics/increaseclass_CR1.rpt"));
			
			string Formula="";
			// Quotes in the text bounds are doubled so they stay inside the single-quoted literal.
			// The bounds compare as strings, so codes A to C also include AB.
			Formula+=System.String.Format(" ( {0} >='{1}') AND ","{销售订单_商品代码.商品代码}",this.txtProductClass1.Text.Trim().Replace("'","''"));
			Formula+=System.String.Format(" ( {0} <='{1}') AND ","{销售订单_商品代码.商品代码}",this.txtProductClass2.Text.Trim().Replace("'","''"));
			// Year and months are parsed to int and written unquoted. An empty year becomes
			// DateTime.Now.Year and an empty start month becomes 1, so start empty and end 6 give
			// a month filter of >=1 AND <=6.
			Formula+=System.String.Format(" ( {0} = {1} ) AND ","{销售订单_商品代码.年}",this.txtYear1.Text==""?DateTime.Now.Year:int.Parse(this.txtYear1.Text.Trim()));
			Formula+=System.String.Format(" ( {0} >={1} AND {2} <={3}) AND ","{销售订单_商品代码.月}",
				this.txtMonth1.Text==""? 1 : int.Parse(this.txtMonth1.Text.Trim()),"{销售订单_商品代码.月}",
				int.Parse(this.txtMonth2.Text.Trim()));
			
			// Keeps a row if net quantity or net amount is nonzero, with nulls counted as 0. For
			// example, 10 sold and 10 returned at 500 and 500 drops the row, while amounts of 500
			// and 450 keep it.
			Formula+=" ( ((IIF (IsNull ({销售订单_商品代码.销售数量}),0 ,{销售订单_商品代码.销售数量}) )-(IIF (IsNull ({销售订单_商品代码.销退数量}),0 ,{销售订单_商品代码.销退数量}))<> 0 )  OR ";	
			Formula+="  ((IIF (IsNull ({销售订单_商品代码.销售金额}),0 ,{销售订单_商品代码.销售金额}) )-(IIF (IsNull ({销售订单_商品代码.销退金额}),0 ,{销售订单_商品代码.销退金额}))<> 0 ) )  ";
	
			// The formula is set before SetParameters and before the report is stored in session.
			report.DataDefinition.RecordSelectionFormula=Formula;
			report=SetParameters(report);
			// The configured report object itself goes into session under reportSource, and then
			// the browser is sent to the common print page.
			Session["reportSource"]=report;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}
		
		private void DoPrint_BranchClass()
		{
			// Follows the same steps as DoPrint_ProductClass, against the department product table
			// and a second report file.
			if(!HaveBranchClassData_CurrentYear())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}
			ReportDocument report=new ReportDocument();
			report.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Statistics/increaseclass_CR2.rpt"));
			
			string Formula="";
			// Department bounds come first. An empty txtDepartmentID1 works as a string lower
			// bound that admits every code up to txtDepartmentID2.
			Formula+=System.String.Format(" ( {0} >='{1}') AND ","{销售订单_部门商品.部门编号}",this.txtDepartmentID1.Text.Trim().Replace("'","''"));
			Formula+=System.String.Format(" ( {0} <='{1}') AND ","{销售订单_部门商品.部门编号}",this.txtDepartmentID2.Text.Trim().Replace("'","''"));
			Formula+=System.String.Format(" ( {0} >='{1}') AND ","{销售订单_部门商品.商品代码}",this.txtProductClass1.Text.Trim().Replace("'","''"));
			Formula+=System.String.Format(" ( {0} <='{1}') AND ","{销售订单_部门商品.商品代码}",this.txtProductClass2.Text.Trim().Replace("'","''"));
			Formula+=System.String.Format(" ( {0} = {1} ) AND ","{销售订单_部门商品.年}",this.txtYear1.Text==""?DateTime.Now.Year:int.Parse(this.txtYear1.Text.Trim()));
			Formula+=System.String.Format(" ( {0} >={1} AND {2} <={3}) AND ","{销售订单_部门商品.月}",
				this.txtMonth1.Text==""? 1 : int.Parse(this.txtMonth1.Text.Trim()),"{销售订单_部门商品.月}",
				int.Parse(this.txtMonth2.Text.Trim()));

			Formula+=" ( ((IIF (IsNull ({销售订单_部门商品.销售数量}),0 ,{销售订单_部门商品.销售数量}) )-(IIF (IsNull ({销售订单_部门商品.销退数量}),0 ,{销售订单_部门商品.销退数量}))<> 0 )  OR ";	
			Formula+="  ((IIF (IsNull ({销售订单_部门商品.销售金额}),0 ,{销售订单_部门商品.销售金额}) )-(IIF (IsNull ({销售订单_部门商品.销退金额}),0 ,{销售订单_部门商品.销退金额}))<> 0 ) )  ";
	
			report.DataDefinition.RecordSelectionFormula=Formula;
			report=SetParameters(report);
			Session["reportSource"]=report;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}

		/// <summary>
		/// Fills the printer, Year and range parameters. Each one gets a fresh ParameterValues, so
		/// no earlier value is carried into the next parameter.
		/// </summary>
		private CrystalDecisions.CrystalReports.Engine.ReportDocument SetParameters(CrystalDecisions.CrystalReports.Engine.ReportDocument source)
		{
			CrystalDecisions.Shared.ParameterValues values = new CrystalDecisions.Shared.ParameterValues();
			CrystalDecisions.Shared.ParameterDiscreteValue discreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
            
			//获得岗位
			string strSql="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
			DBZenberia dbhx=new DBZenberia();
			if(dbhx.ExecuteSelectCommand(strSql,"基础信息_岗位编号")>0)
			{
				discreteValue.Value=dbhx.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			}
			else
			{
				// When no row comes back, the parameter gets an empty string instead of being left
				// unset.
				discreteValue.Value="";
			}
			values.Add(discreteValue);
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(values);
			
			CrystalDecisions.Shared.ParameterDiscreteValue discreteValue2 = new CrystalDecisions.Shared.ParameterDiscreteValue();
			// When the year box is empty, the year is taken from the first four characters of
			// today's short date string.
			discreteValue2.Value=(this.txtYear1.Text=="")?int.Parse(System.DateTime.Today.ToShortDateString().Substring(0,4)):int.Parse(this.txtYear1.Text.Trim());
			// A new collection is needed here, because reusing values would apply the printer name
			// and the year together to Year.
			values=new CrystalDecisions.Shared.ParameterValues();
			values.Add(discreteValue2);
			source.DataDefinition.ParameterFields["Year"].ApplyCurrentValues(values);
            
			// A fresh value object for the range text. If the index is neither 0 nor 1, it is
			// given no value.
			discreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
			int ddlIndex=this.ddlPrint.SelectedIndex;
			switch (ddlIndex)
			{
				case 0 :
					// For example, classes A to C, an empty year, an empty start month and end
					// month 6 give [产品类别： A--C][年度：current year][月份：1--/6]. The box text is shown
					// untrimmed.
					discreteValue.Value="[产品类别： "+txtProductClass1.Text+"--"+txtProductClass2.Text+"][年度："+(this.txtYear1.Text==""?DateTime.Now.Year.ToString():this.txtYear1.Text)+"][月份："+ (this.txtMonth1.Text==""? "1": this.txtMonth1.Text)+"--/"+this.txtMonth2.Text+"]";
					break;
				case 1:
					discreteValue.Value="[部门编号： "+txtDepartmentID1.Text+"--"+txtDepartmentID2.Text+"][产品类别： "+txtProductClass1.Text+"--"+txtProductClass2.Text+"][年度："+(this.txtYear1.Text==""?DateTime.Now.Year.ToString():this.txtYear1.Text)+"][月份："+ (this.txtMonth1.Text==""? "1": this.txtMonth1.Text)+"--/"+this.txtMonth2.Text+"]";
					break;
			}
			values=new CrystalDecisions.Shared.ParameterValues();
			values.Add(discreteValue);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(values);

			return source;
		}

		/// <summary>
		/// Tells whether any department row matches the filters. The inner joins to the
		/// design-class and department tables mean that rows with no matching class or department
		/// don't count.
		/// </summary>
		private bool HaveBranchClassData_CurrentYear()
		{
			string sql="select distinct 销售订单_部门商品.部门编号";
			sql+="    FROM   销售订单_部门商品,物料档案_设计分类,基础信息_部门编号";
			sql+="    WHERE  (销售订单_部门商品.商品代码=物料档案_设计分类.设计分类) AND";
			sql+="    (销售订单_部门商品.部门编号=基础信息_部门编号.部门编号) AND";
			sql+=System.String.Format(" ( 销售订单_部门商品.部门编号 >='{0} ') AND ",this.txtDepartmentID1.Text.Trim().Replace("'","''"));
			sql+=System.String.Format(" ( 销售订单_部门商品.部门编号 <='{0} ') AND ",this.txtDepartmentID2.Text.Trim().Replace("'","''"));
			sql+=System.String.Format(" ( 销售订单_部门商品.商品代码 >='{0} ') AND ",this.txtProductClass1.Text.Trim().Replace("'","''"));
			sql+=System.String.Format(" ( 销售订单_部门商品.商品代码 <='{0} ') AND ",this.txtProductClass2.Text.Trim().Replace("'","''"));
			sql+=System.String.Format(" ( 销售订单_部门商品.年 ={0} ) AND ",this.txtYear1.Text==""?
				int.Parse(System.DateTime.Today.ToShortDateString().Substring(0,4)):int.Parse(this.txtYear1.Text.Trim()));
			sql+=System.String.Format(" ( 销售订单_部门商品.月 >={0} AND 销售订单_部门商品.月 <={1}) AND ",
				this.txtMonth1.Text==""? 1 : int.Parse(this.txtMonth1.Text.Trim()),int.Parse(this.txtMonth2.Text.Trim()));
			sql+="  ((ISNULL(销售订单_部门商品.销售数量,0)-ISNULL(销售订单_部门商品.销退数量,0) <> 0 ) OR ";	
			sql+="  (ISNULL(销售订单_部门商品.销售金额,0)-ISNULL(销售订单_部门商品.销退金额,0) <> 0 )) ";
			
			DBZenberia db=new DBZenberia();
			int ireturn=0;
			// Any exception is swallowed and leaves ireturn at 0, so a failed query reaches the
			// user as the no-data alert.
			try
			{	
				ireturn=db.ExecuteSelectCommand(sql,"销售订单_部门商品");
			}
			catch{}
			// The return value is treated as a row count, and fewer than one means no data.
			if(ireturn<1)
			{
				return false;
			}
			return true;		
		}

		/// <summary>
		/// Product-class counterpart of HaveBranchClassData_CurrentYear, joined only to the
		/// design-class table.
		/// </summary>
		private bool HaveProductClassData_CurrentYear()
		{
			string sql="select distinct 销售订单_商品代码.商品代码";
			sql+="    FROM   销售订单_商品代码,物料档案_设计分类";
			sql+="    WHERE  (销售订单_商品代码.商品代码=物料档案_设计分类.设计分类) AND";
			sql+=System.String.Format(" ( 销售订单_商品代码.商品代码 >='{0} ') AND ",this.txtProductClass1.Text.Trim().Replace("'","''"));
			sql+=System.String.Format(" ( 销售订单_商品代码.商品代码 <='{0} ') AND ",this.txtProductClass2.Text.Trim().Replace("'","''"));
			sql+=System.String.Format(" ( 销售订单_商品代码.年 ={0} ) AND ",this.txtYear1.Text==""?
				int.Parse(System.DateTime.Today.ToShortDateString().Substring(0,4)):int.Parse(this.txtYear1.Text.Trim()));
			sql+=System.String.Format(" ( 销售订单_商品代码.月 >={0} AND 销售订单_商品代码.月 <={1}) AND ",
				this.txtMonth1.Text==""? 1 : int.Parse(this.txtMonth1.Text.Trim()),int.Parse(this.txtMonth2.Text.Trim()));
			sql+="  ((ISNULL(销售订单_商品代码.销售数量,0)-ISNULL(销售订单_商品代码.销退数量,0) <> 0 ) OR ";	
			sql+="  (ISNULL(销售订单_商品代码.销售金额,0)-ISNULL(销售订单_商品代码.销退金额,0) <> 0 )) ";

			DBZenberia db=new DBZenberia();
			int ireturn=0;
			try
			{	
				ireturn=db.ExecuteSelectCommand(sql,"销售订单_商品代码");
			}
			catch{}
			if(ireturn<1)
			{
				return false;
			}
			return true;		
		}	

		/// <summary>
		/// Checks run in order and stop at the first failure, which shows an alert and focuses or
		/// selects the box. The order is end class, then end department for the department report
		/// only, then end month, then start month and year when given.
		/// </summary>
		private bool InspectData()
		{

			if(this.txtProductClass2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"结束产品类别不能为空！");
				JSUtil.Focus(this,"document.all.txtProductClass2");
				return false;
			}
			// Only the department report needs an end department, and the start department may
			// stay empty.
			if(ddlPrint.SelectedIndex==1 && this.txtDepartmentID2.Text=="")
			{
				JSUtil.Alert(this,"结束部门编号不能为空！");
				JSUtil.Focus(this,"document.all.txtDepartmentID2");
				return false;
			}

			if(this.txtMonth2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"结束月份不能为空！");
				JSUtil.Focus(this,"document.all.txtMonth2");
				return false;
			}
			else
			{
				// Both month boxes and the year pass through these checks before the print methods
				// call int.Parse on them.
				if(!IVUtil.InspectMonth(this.txtMonth2.Text.ToString().Trim()))
				{
					JSUtil.Alert(this,"月份输入错误！");
					JAUtil.Select(this,"document.all.txtMonth2");
					return false;
				}
			}
			if(txtMonth1.Text!="" && !IVUtil.InspectMonth(txtMonth1.Text.Trim()))
			{
				JSUtil.Alert(this,"月份输入错误！");
				JAUtil.Select(this,"document.all.txtMonth1");
				return false;
			}
			if(txtYear1.Text!="" && !IVUtil.InspectYear(txtYear1.Text.Trim()))
			{
				JSUtil.Alert(this,"年度输入错误！");
				JAUtil.Select(this,"document.all.txtYear1");
				return false;
			}
			return true;
		}		
		
		/// <summary>
		/// Disables both department boxes and their labels. Used at Init and when the product-class
		/// report is chosen.
		/// </summary>
		private void InEnabledDepartmentID()
		{
			txtDepartmentID1.Enabled=false;
			txtDepartmentID2.Enabled=false;
			LabelDepartmentID1.Enabled=false;
			LabelDepartmentID2.Enabled=false;
		}
		private void EnabledDepartmentID()
		{
			txtDepartmentID1.Enabled=true;
			txtDepartmentID2.Enabled=true;
			LabelDepartmentID1.Enabled=true;
			LabelDepartmentID2.Enabled=true;
		}

		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: この呼び出しは、ASP.NET Web フォーム デザイナで必要です。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlPrint.SelectedIndexChanged += new System.EventHandler(this.ddlPrint_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.increaseclass_main_Init);

		}

		/// <summary>
		/// The department boxes are enabled only for the department report.
		/// </summary>
		private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch (this.ddlPrint.SelectedIndex)
			{
				case 0 :
					InEnabledDepartmentID();
					break;
				case 1 :
					EnabledDepartmentID();
					break;
			}
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the string form of sender, which includes the button id.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				DealWithPrint();
			}
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked up in order: a static page under the application's help folder,
				// then help registered for this page, and otherwise the message from
				// theDataBase.Info(1400).
				if(File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Statistics\\increaseclass.htm")) 
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/help/SalesOrder/Statistics/increaseclass.htm",250);
                    // Returns so the registered help is not opened as well.
                    return;
				}
				if(DBUtil.IsHelpExists("SalesOrder/Statistics/increaseclass.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/CommonPage/Help.aspx?FileName="+"SalesOrder/Statistics/increaseclass.aspx",250);
				}
				else
				{
					ZenberiaDataBase theDataBase=new ZenberiaDataBase();
					JSUtil.Alert(this,theDataBase.Info(1400));
				}
			}
		}

		/// <summary>
		/// Runs at Init on every request. It attaches the client double-click handlers to the four
		/// code boxes and starts with the department boxes disabled, matching report index 0.
		/// </summary>
		private void increaseclass_main_Init(object sender, System.EventArgs e)
		{
			((TextBox)FindControl("txtDepartmentID1")).Attributes.Add("OnDblClick","DblClickDepartmentID()");
			((TextBox)FindControl("txtDepartmentID2")).Attributes.Add("OnDblClick","DblClickDepartmentID()");
			((TextBox)FindControl("txtProductClass1")).Attributes.Add("OnDblClick","DblClickProductClass()");
			((TextBox)FindControl("txtProductClass2")).Attributes.Add("OnDblClick","DblClickProductClass()");
			InEnabledDepartmentID();
		}
	}
}
