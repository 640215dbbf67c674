/*
 * Builds a Crystal Report of net sales from a query form, choosing by ddlPrint index between a
 * product-range report (0) and a department-and-product report (1). The toolbar OK button and a
 * load with Event=OnEnterPress both go through DealWithPrint. DealWithPrint runs InspectData, then
 * a SQL check that matching rows exist, then loads the .rpt, sets a selection formula repeating
 * the same filters and fills parameters in SetParameters. The report reaches a shared print page
 * through Session["reportSource"] and a redirect. Codes picked in lookup popups come back through
 * the strDepartmentID and BomID session keys.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml.XPath;
using System.Xml.Xsl;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Drawing.Printing;

namespace brametra.SalesOrder.Statistics
{
	/// <summary>
	/// increaseproduct_main 的摘要说明。
	/// </summary>
	public class increaseproduct_main : System.Web.UI.Page
	{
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
		protected System.Web.UI.WebControls.TextBox txtMonth2;
		protected System.Web.UI.WebControls.Label Label10;
		/// <summary>
		/// SelectedIndex drives DealWithPrint, SetParameters, InspectData and the enable handler;
		/// an index other than 0 or 1 prints nothing.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlPrint;
		protected System.Web.UI.WebControls.TextBox txtMonth1;
		protected System.Web.UI.WebControls.TextBox txtYear1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1; 
  

		/// <summary>
		/// Text_OnDlbClick runs first so that a code returned by a lookup popup is already in its
		/// box when an Enter-triggered print reads the form.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			Text_OnDlbClick();
			if(Request.QueryString["Event"]=="OnEnterPress")
			{
				// Emits script setting the form's action to the bare page URL, without the Event
				// or clickedid query values, before printing.
				JSUtil.ExecuteBlock(this,"increaseproduct_main.action=\"increaseproduct_main.aspx\"");
				DealWithPrint();
			}
		}
		
		#region 部门编号_DblClick
		/// <summary>
		/// clickedid names the box to fill from session key strDepartmentID or BomID, and each key
		/// is nulled after use so it fills a box only once. If both keys are set, BomID overwrites
		/// the department value. clickedid must name an existing TextBox whenever either key is
		/// set, since FindControl gives null otherwise.
		/// </summary>
		private void Text_OnDlbClick()
		{
			if(Request.QueryString["clickedid"]!=null)
			{
				if(Session["strDepartmentID"]!=null)
				{
					TextBox txtClickedID=(TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString());
					txtClickedID.Text=Session["strDepartmentID"].ToString().Trim();
					Session["strDepartmentID"]=null;
				}
				if(Session["BomID"]!=null)
				{
					TextBox txtClickedID=(TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString());
					txtClickedID.Text=Session["BomID"].ToString().Trim();
					Session["BomID"]=null;
				}
				JSUtil.ExecuteBlock(this,"increaseproduct_main.action=\"increaseproduct_main.aspx\"");
			}
		}
		#endregion

		#region 按产品编号打印
		/// <summary>
		/// Alerts and stops when HaveProductData_CurrentYear finds no rows; otherwise it loads
		/// increaseproduct_CR1.rpt with a formula mirroring that SQL filter. Example: products A001
		/// to A099, year blank, start month blank, end month 3 gives 物料编号 from A001 to A099, 年
		/// equal to the current year, 月 from 1 to 3, and non-zero net quantity or amount.
		/// </summary>
		private void DoPrint_Product()
		{
			//检查是否有符合条件的数据
			if(!HaveProductData_CurrentYear())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}
			ReportDocument reportDocument=new ReportDocument();
			reportDocument.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Statistics/increaseproduct_CR1.rpt"));
			string selectionFormula="";	
			// Single quotes are doubled because the codes sit inside quoted string literals; each
			// clause ends in AND so the next can be appended.
			selectionFormula+=string.Format(" ( {0} >='{1}') AND "
				,"{销售订单_产品分析.物料编号}",this.txtProductID1.Text.Trim().Replace("'","''"));
			selectionFormula+=string.Format(" ( {0} <='{1}') AND "
				,"{销售订单_产品分析.物料编号}",this.txtProductID2.Text.Trim().Replace("'","''"));

			// Blank year means the current year and blank start month means 1; the end month has
			// no default because InspectData requires it, and non-blank values have passed
			// InspectData before int.Parse runs.
			selectionFormula+=string.Format(" ( {0} = {1} ) AND "
				,"{销售订单_产品分析.年}",(this.txtYear1.Text=="")?DateTime.Now.Year:int.Parse(this.txtYear1.Text.Trim()));
			selectionFormula+=string.Format(" ( {0} >={1} AND {2} <={3}) AND "
				,"{销售订单_产品分析.月}",(this.txtMonth1.Text=="")?1:int.Parse(this.txtMonth1.Text.Trim())
				,"{销售订单_产品分析.月}",(int.Parse(this.txtMonth2.Text.Trim())));
			// Keeps a row only when sales minus returns is non-zero in quantity or in amount; null
			// fields count as 0, so a row with only a sale or only a return still qualifies.
			selectionFormula+=" ( "+"((IIF (IsNull ({销售订单_产品分析.销售数量}),0 ,{销售订单_产品分析.销售数量}) )-(IIF (IsNull ({销售订单_产品分析.销退数量}),0 ,{销售订单_产品分析.销退数量}))<> 0 )  OR ";
			selectionFormula+="  "+"((IIF (IsNull ({销售订单_产品分析.销售金额}),0 ,{销售订单_产品分析.销售金额}) )-(IIF (IsNull ({销售订单_产品分析.销退金额}),0 ,{销售订单_产品分析.销退金额}))<> 0 ) "+")  ";
			reportDocument.DataDefinition.RecordSelectionFormula=selectionFormula;
			
			reportDocument=SetParameters(reportDocument);
			// The shared print page reads the report from this session key, so it must be stored
			// before the redirect, which ends this request.
			Session["reportSource"]=reportDocument;  
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}
		#endregion	

		#region 按部门编号打印
		/// <summary>
		/// Same flow as DoPrint_Product for index 1, using increaseproduct_CR2.rpt and the
		/// 销售订单_部门产品 fields, with a department code range ahead of the product range.
		/// </summary>
		private void DoPrint_Branch()
		{
			//检查是否有符合条件的数据
			if(!HaveBranchData_CurrentYear())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}
			ReportDocument reportDocument=new ReportDocument();
			reportDocument.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Statistics/increaseproduct_CR2.rpt"));
			string selectionFormula="";	
			selectionFormula+=string.Format(" ( {0} >='{1}') AND "
				,"{销售订单_部门产品.部门编号}",this.txtDepartmentID1.Text.Trim().Replace("'","''"));
			selectionFormula+=string.Format(" ( {0} <='{1}') AND "
				,"{销售订单_部门产品.部门编号}",this.txtDepartmentID2.Text.Trim().Replace("'","''"));
			selectionFormula+=string.Format(" ( {0} >='{1}') AND "
				,"{销售订单_部门产品.物料编号}",this.txtProductID1.Text.Trim().Replace("'","''"));
			selectionFormula+=string.Format(" ( {0} <='{1}') AND "
				,"{销售订单_部门产品.物料编号}",this.txtProductID2.Text.Trim().Replace("'","''"));
			
			selectionFormula+=string.Format(" ( {0} = {1} ) AND "
				,"{销售订单_部门产品.年}",(this.txtYear1.Text=="")?DateTime.Now.Year:int.Parse(this.txtYear1.Text.Trim()));
			selectionFormula+=string.Format(" ( {0} >={1} AND {2} <={3}) AND "
				,"{销售订单_部门产品.月}",(this.txtMonth1.Text=="")?1:int.Parse(this.txtMonth1.Text.Trim())
				,"{销售订单_部门产品.月}",(int.Parse(this.txtMonth2.Text.Trim())));
			selectionFormula+=" ( "+"((IIF (IsNull ({销售订单_部门产品.销售数量}),0 ,{销售订单_部门产品.销售数量}) )-(IIF (IsNull ({销售订单_部门产品.销退数量}),0 ,{销售订单_部门产品.销退数量}))<> 0 )  OR ";
			selectionFormula+="  "+"((IIF (IsNull ({销售订单_部门产品.销售金额}),0 ,{销售订单_部门产品.销售金额}) )-(IIF (IsNull ({销售订单_部门产品.销退金额}),0 ,{销售订单_部门产品.销退金额}))<> 0 ) "+")  ";
			reportDocument.DataDefinition.RecordSelectionFormula=selectionFormula;
			
			reportDocument=SetParameters(reportDocument);
			Session["reportSource"]=reportDocument;  
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}
		#endregion	

		#region 检查是否有满足查询条件的数据-产品
		/// <summary>
		/// True when at least one distinct product matches the filters DoPrint_Product puts in its
		/// formula, counting only products found in 物料档案_基本档案. A query exception is swallowed and
		/// yields false, so a database error shows the same no-data alert.
		/// </summary>
		private bool HaveProductData_CurrentYear()
		{
			
			string strQuery="select "+" distinct 销售订单_产品分析.物料编号";
			strQuery+="    FROM   销售订单_产品分析,物料档案_基本档案";
			strQuery+="    WHERE  (销售订单_产品分析.物料编号=物料档案_基本档案.物料编号) AND";
			strQuery+=string.Format(" ( 销售订单_产品分析.物料编号 >='{0} ') AND "
				,this.txtProductID1.Text.Trim().Replace("'","''"));
			strQuery+=string.Format(" ( 销售订单_产品分析.物料编号 <='{0} ') AND "
				,this.txtProductID2.Text.Trim().Replace("'","''"));
			
			// Blank year is read from the first four characters of today's short date string.
			strQuery+=string.Format(" ( 销售订单_产品分析.年 ={0} ) AND "
				,this.txtYear1.Text==""?int.Parse(DateTime.Today.ToShortDateString().Substring(0,4)):int.Parse(this.txtYear1.Text.Trim()));
			strQuery+=string.Format(" ( 销售订单_产品分析.月 >={0} AND 销售订单_产品分析.月 <={1}) AND "
				,this.txtMonth1.Text==""?1:int.Parse(this.txtMonth1.Text.Trim()),int.Parse(this.txtMonth2.Text.Trim()));
			strQuery+="  ((COALESCE(销售订单_产品分析.销售数量,0)-COALESCE(销售订单_产品分析.销退数量,0) <> 0 ) OR ";
			strQuery+="  (COALESCE(销售订单_产品分析.销售金额,0)-COALESCE(销售订单_产品分析.销退金额,0) <> 0 )) ";
			DBZenberia aDB=new DBZenberia();
			int iRecordsAffected=0;
			try
			{
				iRecordsAffected=aDB.ExecuteSelectCommand(strQuery,"销售订单_产品分析");
			}
			catch
			{}
			
			if(iRecordsAffected<1)
			{
				return false;
			}
            
			return true;
		}

		#endregion	

		#region 检查是否有满足查询条件的数据-部门
		/// <summary>
		/// Department variant of the existence check, also joined to 基础信息_部门编号 so only departments
		/// listed there count; return value and error handling match HaveProductData_CurrentYear.
		/// </summary>
		private bool HaveBranchData_CurrentYear()
		{
			
			string strQuery="select distinct "+"销售订单_部门产品.部门编号";
			strQuery+="    FROM   销售订单_部门产品,物料档案_基本档案,基础信息_部门编号";
			strQuery+="    WHERE  (销售订单_部门产品.物料编号=物料档案_基本档案.物料编号) AND";
			strQuery+="    (销售订单_部门产品.部门编号=基础信息_部门编号.部门编号) AND";
			strQuery+=string.Format(" ( 销售订单_部门产品.部门编号 >='{0} ') AND "
				,this.txtDepartmentID1.Text.Trim().Replace("'","''"));
			strQuery+=string.Format(" ( 销售订单_部门产品.部门编号 <='{0} ') AND "
				,this.txtDepartmentID2.Text.Trim().Replace("'","''"));
			strQuery+=string.Format(" ( 销售订单_部门产品.物料编号 >='{0} ') AND "
				,this.txtProductID1.Text.Trim().Replace("'","''"));
			strQuery+=string.Format(" ( 销售订单_部门产品.物料编号 <='{0} ') AND "
				,this.txtProductID2.Text.Trim().Replace("'","''"));
			
			strQuery+=string.Format(" ( 销售订单_部门产品.年 ={0} ) AND "
				,this.txtYear1.Text==""?int.Parse(DateTime.Today.ToShortDateString().Substring(0,4)):int.Parse(this.txtYear1.Text.Trim()));
			strQuery+=string.Format(" ( 销售订单_部门产品.月 >={0} AND 销售订单_部门产品.月 <={1}) AND "
				,this.txtMonth1.Text==""?1:int.Parse(this.txtMonth1.Text.Trim()),int.Parse(this.txtMonth2.Text.Trim()));
			strQuery+="  ((COALESCE(销售订单_部门产品.销售数量,0)-COALESCE(销售订单_部门产品.销退数量,0) <> 0 ) OR ";
			strQuery+="  (COALESCE(销售订单_部门产品.销售金额,0)-COALESCE(销售订单_部门产品.销退金额,0) <> 0 )) ";
			DBZenberia aDB=new DBZenberia();
			int iRecordsAffected=0;
			try
			{
				iRecordsAffected=aDB.ExecuteSelectCommand(strQuery,"销售订单_部门产品");
			}
			catch
			{}
			
			if(iRecordsAffected<1)
			{
				return false;
			}
            
			return true;
		}

		#endregion	

		#region 设置水晶报表的参数
		/// <summary>
		/// Fills 打印者 with the logged-in user's post name, Year with the entered or current year,
		/// and 打印范围 with a filter summary. One ParameterValues collection is reused and cleared
		/// before each field; the same instance is returned.
		/// </summary>
		private ReportDocument SetParameters(ReportDocument source)
		{
			ParameterValues aParameterValues=new ParameterValues();

			//传递打印者信息
			ParameterDiscreteValue thePrintName=new ParameterDiscreteValue();
			// uid must be present in the session, since ToString is called on it.
			string strQuery="select 岗位名称 from  基础信息_岗位编号  "
				+" where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 "
				+" where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
			DBZenberia aDB=new DBZenberia();
			if(aDB.ExecuteSelectCommand(strQuery,"基础信息_岗位编号")>0)
			{
				// Takes the first row's first column; with no match the printer name is left
				// empty.
				thePrintName.Value=aDB.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			}
			else
			{
				thePrintName.Value="";
			}
			aParameterValues.Add(thePrintName);
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(aParameterValues);

			//传递Year
			ParameterDiscreteValue theYear=new ParameterDiscreteValue();
			theYear.Value=(this.txtYear1.Text=="")?int.Parse(DateTime.Today.ToShortDateString().Substring(0,4)):int.Parse(this.txtYear1.Text.Trim());
			aParameterValues.Clear();
			aParameterValues.Add(theYear);
			source.DataDefinition.ParameterFields["Year"].ApplyCurrentValues(aParameterValues);

			//传递报表参数
			ParameterDiscreteValue thePrintParam=new ParameterDiscreteValue();
			// Index 0 with products A001 to A099, year blank, months blank and 3 gives [产品编号：
			// A001--A099][年度：current year][月份：1--/3]; index 1 adds the department range in front,
			// any other index leaves the value unset.
			switch(this.ddlPrint.SelectedIndex)
			{
				case(0):
					thePrintParam.Value="[产品编号： "+this.txtProductID1.Text+"--"+this.txtProductID2.Text+"][年度："
						+((this.txtYear1.Text=="")?DateTime.Now.Year.ToString():this.txtYear1.Text)
						+"][月份：" +((this.txtMonth1.Text=="")?"1":this.txtMonth1.Text)+"--/"+this.txtMonth2.Text+"]";
					
					break;
				case(1):
					thePrintParam.Value="[部门编号： "+this.txtDepartmentID1.Text+"--"+this.txtDepartmentID2.Text
						+"][产品编号： "+this.txtProductID1.Text+"--"
						+this.txtProductID2.Text+"][年度："
						+((this.txtYear1.Text=="")?DateTime.Now.Year.ToString():this.txtYear1.Text)
						+"][月份：" +((this.txtMonth1.Text=="")?"1":this.txtMonth1.Text)+"--/"+this.txtMonth2.Text+"]";
					break;
				default:
					break;
			}
			aParameterValues.Clear();
			aParameterValues.Add(thePrintParam);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(aParameterValues);

			return source;
		}
		#endregion	
		/// <summary>
		/// Shared entry for the OK button and the Enter key: validates first, then dispatches on
		/// the ddlPrint index.
		/// </summary>
		private void DealWithPrint()
		{
			// 输入条件是否合法
			if(!InspectData())
			{
				return;
			}
			switch(this.ddlPrint.SelectedIndex)
			{
				case(0):
					DoPrint_Product();
					break;
				case(1):
					DoPrint_Branch();
					break;
				default:
					break;
			}
		}
		#region InspectData
		/// <summary>
		/// Stops at the first failure, alerting and focusing or selecting that box: end product
		/// required, end department required only for index 1, end month required and checked, then
		/// year and start month checked only when non-blank. Empty start codes make the &gt;= bound
		/// compare against an empty string, admitting every code.
		/// </summary>
		private bool InspectData()
		{
			//这里检查起始期间结束期间的合法性
			if(this.txtProductID2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"结束产品编号不能为空！");
				JSUtil.Focus(this,"document.all.txtProductID2");
				return false;
			}
			if((this.ddlPrint.SelectedIndex==1)&&this.txtDepartmentID2.Text=="")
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
				
			//这里检查月分输入的合法性
			if(!IVUtil.InspectMonth(this.txtMonth2.Text.ToString().Trim()))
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
		#endregion
		#region InEnabledDepartmentID
		private void InEnabledDepartmentID()
		{
			this.txtDepartmentID1.Enabled=false;
			this.txtDepartmentID2.Enabled=false;
			this.LabelDepartmentID1.Enabled=false;
			this.LabelDepartmentID2.Enabled=false;
		}
		#endregion
		#region EnabledDepartmentID
		private void EnabledDepartmentID()
		{
			this.txtDepartmentID1.Enabled=true;
			this.txtDepartmentID2.Enabled=true;
			this.LabelDepartmentID1.Enabled=true;
			this.LabelDepartmentID2.Enabled=true;
		}
		#endregion





		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so the Init handler it attaches is
			// subscribed before base.OnInit raises Init.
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
			this.Init += new System.EventHandler(this.increaseproduct_main_Init);

		}
		#endregion

		private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch(this.ddlPrint.SelectedIndex)
			{
				case(0):
					InEnabledDepartmentID();
					break;
				case(1):
					EnabledDepartmentID();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Buttons are matched on sender.ToString(), read as 'ToolbarButton - ' plus the button id,
		/// so a renamed button stops matching.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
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
				// Falls back from a static help page, to a help record shown through
				// CommonPage/Help.aspx, to an alert with message 1400.
				if (System.IO.File.Exists(Server.MapPath(this.Request.ApplicationPath)+"\\help\\SalesOrder\\Statistics\\increaseproduct.htm"))
				{
					JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath + "/help/SalesOrder/Statistics/increaseproduct.htm",250);
				}
				else
				{
					//处理帮助文档 
					if (DBUtil.IsHelpExists("SalesOrder/Statistics/increaseproduct.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,this.Request.ApplicationPath + @"/CommonPage/Help.aspx?FileName=SalesOrder/Statistics/increaseproduct.aspx",250);
					}
					else
					{
						ZenberiaDataBase aZenberiaDataBase=new ZenberiaDataBase();
						JSUtil.Alert(this,aZenberiaDataBase.Info(1400));
					}
				}
			}	
		}

		/// <summary>
		/// Wires double-click on the code boxes to client-side lookup functions whose picks return
		/// through Text_OnDlbClick, and starts with the department inputs disabled as for index 0.
		/// </summary>
		private void increaseproduct_main_Init(object sender, System.EventArgs e)
		{
			this.txtDepartmentID1.Attributes.Add("OnDblClick","DblClickDepartmentID()");
			this.txtDepartmentID2.Attributes.Add("OnDblClick","DblClickDepartmentID()");
			this.txtProductID1.Attributes.Add("OnDblClick","DblClickProductID()");
			this.txtProductID2.Attributes.Add("OnDblClick","DblClickProductID()");
			this.InEnabledDepartmentID();
		}
	} 
}
