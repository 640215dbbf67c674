/*
 * Provides a login-protected print page that takes a materiel number range, a year and a month
 * range, then prints a Crystal report of the matching 仓储库存_期初物料 rows. Page_Load runs a two-step
 * picker round trip: the client fills HiddenCommon, the server opens the choose dialog and records
 * the requesting box in ViewState["KindCommon"], and a later load copies Session["manufacturer"]
 * into that box. On OK the input is checked and a select with the same ranges is run. Only when
 * rows come back does ExecutePrint build the report's record selection formula and SetParameters
 * fill its captions. The report then goes into Session["reportSource"], and the browser is
 * redirected to the common print page.
 */
using System;
using System.IO;
using System.Web; 
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace brametra.inventory.Print
{
	public class purchase_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtStartMaterielNumber;
		protected System.Web.UI.WebControls.TextBox txtEndMaterielNumber;
		/// <summary>
		/// A blank year means the current year in both the check query and the report.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtYear;
		/// <summary>
		/// A blank start month means 1 and a blank end month means 12 when printing.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtMonth1;
		protected System.Web.UI.WebControls.TextBox txtMonth2;
		protected System.Web.UI.WebControls.CheckBox txtPageCalculate;
	
	 
		/// <summary>
		/// Runs on every request, including postbacks, before the toolbar and TextChanged handlers.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null ||Session["uid"].ToString()=="")
			{
				// An empty or missing uid sends the user to the login page, and nothing below
				// runs.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End(); 
				return; 
			}
			if (!IsPostBack)
			{
				// These labels are the same strings the HiddenCommon and KindCommon switches below
				// test, so they must stay in step.
				txtStartMaterielNumber.Attributes.Add("OnDblClick","return TextBox_OnDblClick('起始物料编号')");
				txtEndMaterielNumber.Attributes.Add("OnDblClick","return TextBox_OnDblClick('结束物料编号')");
			}

			if (ViewState["KindCommon"]!=null && Session["manufacturer"]!=null)
			{
				// The picker dialog returns its choice through Session["manufacturer"], and
				// ViewState["KindCommon"] records which box asked for it. Both are cleared after
				// use so the value is applied only once. A value left by another page's picker,
				// with no KindCommon here, is not taken for a return.
				switch (this.ViewState["KindCommon"].ToString())
				{
					case  "起始物料编号":
						txtStartMaterielNumber.Text=Session["manufacturer"].ToString();
						ViewState["KindCommon"]=null; 
						Session["manufacturer"]=null;
						break;
					case  "结束物料编号":
						txtEndMaterielNumber.Text=Session["manufacturer"].ToString();
						ViewState["KindCommon"]=null; 
						Session["manufacturer"]=null;
						break;

				}
			}
			else
				if (Request["HiddenCommon"]!=null && Request["HiddenCommon"]!= "")
				{ 
					// The first half of the picker trip sets the filter the dialog reads from
					// Session["strWhere"] and opens it at 620 by 460.
					switch (Request["HiddenCommon"])
					{
						case  "起始物料编号":
						{
							Session["strWhere"]="( 物料档案_基本档案.购制 in ( 'P','M','W','C' ) ) and ( 物料档案_基本档案.库存 = 'S' ) and ( 物料档案_控制档案.使用状态 <> '4')";
							JSUtil.OpenDialog(this,"../../Quality/Standard/manufacturer_QueryWindow_basic_choose.aspx",620,460,"purchase_frame");
							// This is recorded after opening the dialog so that a later load, once
							// Session["manufacturer"] holds the pick, takes the branch above for
							// this box.
							ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
						}
						case  "结束物料编号": 
						{
							Session["strWhere"]="( 物料档案_基本档案.购制 in ( 'P','M','W','C' ) ) and ( 物料档案_基本档案.库存 = 'S' ) and ( 物料档案_控制档案.使用状态 <> '4')";
							JSUtil.OpenDialog(this,"../../Quality/Standard/manufacturer_QueryWindow_basic_choose.aspx",620,460,"purchase_frame");
							ViewState["KindCommon"]=Request["HiddenCommon"];
							break;
						}
					}
				}
			// HiddenCommon is cleared in the client on every load, so one double-click opens the
			// dialog only once and not again on later postbacks.
			JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].purchase_frame.HiddenCommon.value=\"\""); 
		}
		/// <summary>
		/// Builds the Crystal selection formula, with field names in braces and apostrophes in the
		/// text doubled. The formula has the same ranges and the same 购制 exclusions as the check
		/// query in Toolbar1_ButtonClick. For example, a start of A01, an end of A09 and blank
		/// months give 物料编号 from 'A01' to 'A09' and 月 from 1 to 12 in the current year.
		/// </summary>
		private void ExecutePrint()
		{
			// 读取报表对象
			CrystalDecisions.CrystalReports.Engine.ReportDocument  cryRpt=new CrystalDecisions.CrystalReports.Engine.ReportDocument();
			cryRpt.Load(Server.MapPath(Request.ApplicationPath + "/inventory/Print/purchase_Print.rpt"));
			// 设置报表参数
				string sql ="";
				sql+=string.Format(" ( {0} ={1}  ) AND ","{物料档案_基本档案.物料编号}","{仓储库存_期初物料.物料编号}");
				sql+=string.Format(" ( {0} >='{1}') AND ","{仓储库存_期初物料.物料编号}",txtStartMaterielNumber.Text.Trim().Replace("'","''"));
				sql+=string.Format(" ( {0} <='{1}') AND ","{仓储库存_期初物料.物料编号}",txtEndMaterielNumber.Text.Trim().Replace("'","''"));
				sql+=string.Format(" ( {0} ={1}  ) AND ","{仓储库存_期初物料.年}",txtYear.Text.Trim()==""?int.Parse(DateTime.Now.Year.ToString()):int.Parse(txtYear.Text.Trim()));
				sql+=string.Format(" ( {0} >={1} ) AND ","{仓储库存_期初物料.月}",txtMonth1.Text.Trim()==""?short.Parse("1"):short.Parse(txtMonth1.Text.Trim()));
				sql+=string.Format(" ( {0} <={1} ) AND ","{仓储库存_期初物料.月}",txtMonth2.Text.Trim()==""?short.Parse("12"):short.Parse(txtMonth2.Text.Trim()));
				sql+=string.Format(" ( {0} <> 'C' ) AND ","{ 物料档案_基本档案.购制}");
				sql+=string.Format(" ( {0} <> 'M' ) AND ","{ 物料档案_基本档案.购制}");
				sql+=string.Format(" ( {0} <> 'W' ) ","{ 物料档案_基本档案.购制}");
				cryRpt.DataDefinition.RecordSelectionFormula=sql;
			cryRpt=SetParameters(cryRpt);
			// The loaded report reaches the next request only through this session entry; then the
			// redirect ends the response.
			Session["reportSource"]=cryRpt;
			Response.Redirect(UIUtil.GetCommonPagePath(Request) +"/Print/Default.htm");
		}

		/// <summary>
		/// Fills three report parameters, each with its own value collection. 打印者 is the first 岗位名称
		/// linked to the logged-in uid, or empty when the lookup returns no rows. 打印范围 is the
		/// materiel range. 年月 is the period text, where a blank year and months 3 and 5 give
		/// "&lt;current year&gt;/3  至  &lt;current year&gt;/5".
		/// </summary>
		private CrystalDecisions.CrystalReports.Engine.ReportDocument SetParameters(CrystalDecisions.CrystalReports.Engine.ReportDocument source) 
		{
			CrystalDecisions.Shared.ParameterValues paramValus = new ParameterValues();
			CrystalDecisions.Shared.ParameterDiscreteValue paramValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
			string sql="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
			DBZenberia myDB=new DBZenberia();
			if(myDB.ExecuteSelectCommand(sql,"基础信息_岗位编号")>0)
			{paramValue.Value=myDB.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();}
			else
			{paramValue.Value="";}
			paramValus.Add(paramValue);
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(paramValus); 

			// The collection is recreated before 打印范围 and before 年月, so each gets only its own value.
			paramValus = new CrystalDecisions.Shared.ParameterValues();
			paramValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
			// Uses the untrimmed box text, unlike the filters, which trim.
			paramValue.Value="["+"物料编号： "+txtStartMaterielNumber.Text+"     --      "+txtEndMaterielNumber.Text+"]";
			paramValus.Add(paramValue);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(paramValus); 

			paramValus = new CrystalDecisions.Shared.ParameterValues();
			paramValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
			paramValue.Value=(txtYear.Text.Trim()==""?DateTime.Now.Year.ToString():txtYear.Text.Trim())+"/"+(txtMonth1.Text.Trim()==""?"1":txtMonth1.Text.Trim())+"  至  "+(txtYear.Text.Trim()==""?DateTime.Now.Year.ToString():txtYear.Text.Trim())+"/"+(txtMonth2.Text.Trim()==""?"12":txtMonth2.Text.Trim());
			paramValus.Add(paramValue);
			source.DataDefinition.ParameterFields["年月"].ApplyCurrentValues(paramValus); 

			return source; 
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load, PreRender and control handlers
		/// are attached before those events are raised.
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
		

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.txtYear.TextChanged += new System.EventHandler(this.txtYear_TextChanged);
			this.txtMonth1.TextChanged += new System.EventHandler(this.txtMonth1_TextChanged);
			this.txtMonth2.TextChanged += new System.EventHandler(this.txtMonth2_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.purchase_frame_PreRender);
		}
		#endregion
		
		/// <summary>
		/// Chooses the action by comparing sender.ToString() with fixed text, so a renamed toolbar
		/// button no longer matches any branch.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnOK")
			{	
				// Only the end number is required. A blank start becomes >= '' in the query, which
				// lets the range begin at the lowest number.
				if (txtEndMaterielNumber.Text.Trim() == "")
				{
					JSUtil.Alert(this,"结束物料编号不允许为空，请填写！");										
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndMaterielNumber.focus()\",200)");
					return;
				}

				// This uses culture-aware string ordering on untrimmed text, while the database
				// compares by its own collation.
				if ( txtStartMaterielNumber.Text.Trim()!="" && txtStartMaterielNumber.Text.CompareTo(txtEndMaterielNumber.Text)>0)
				{
					JSUtil.Alert(this,"输入物料编号范围出错！");										
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtEndMaterielNumber.focus();document.all.txtEndMaterielNumber.select()\",200)");
					return;
				}
				// The month text is parsed here. The TextChanged handlers clear month text that is
				// not a number or is outside 1 to 12.
				if (txtMonth1.Text.Trim()!="" && txtMonth2.Text.Trim()!="" && short.Parse(txtMonth1.Text.Trim())>short.Parse(txtMonth2.Text.Trim()))
				{
					JSUtil.Alert(this,"输入月份范围出错！");										
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtMonth2.focus(); document.all.txtMonth2.select() \",200)");
					return;

				}

				// Runs the same selection as the report beforehand, so an empty result shows a
				// message instead of an empty report. Null columns count as 0. For example, 入库数量
				// with 数量1=10, 数量9=2, 数量2=3 and a null 数量10 gives 10+2-3-0 = 9.
				string sql ="select 仓储库存_期初物料.物料编号, 仓储库存_期初物料.年, 仓储库存_期初物料.月,";
				sql+="期初数量 = coalesce(仓储库存_期初物料.期初数量, 0), 期初金额 = coalesce(仓储库存_期初物料.期初金额, 0), ";
				sql+=" 调整数量 = coalesce(仓储库存_期初物料.数量8, 0),  调整金额 = coalesce(仓储库存_期初物料.金额8, 0), ";
				sql+="物料档案_基本档案.物料名称,";
				sql+="入库数量 = coalesce(仓储库存_期初物料.数量1, 0)+coalesce(仓储库存_期初物料.数量9, 0)-coalesce(仓储库存_期初物料.数量2, 0)-coalesce(仓储库存_期初物料.数量10, 0), ";
				sql+="入库金额 = coalesce(仓储库存_期初物料.金额1, 0)+coalesce(仓储库存_期初物料.金额9, 0)-coalesce(仓储库存_期初物料.金额2, 0)-coalesce(仓储库存_期初物料.金额10, 0),";
				sql+=" 输出数量 = coalesce(仓储库存_期初物料.数量3, 0)+coalesce(仓储库存_期初物料.数量5, 0)+coalesce(仓储库存_期初物料.数量7, 0)-coalesce(仓储库存_期初物料.数量4, 0)-coalesce(仓储库存_期初物料.数量6, 0),";
				sql+="输出金额 = coalesce(仓储库存_期初物料.金额3, 0)+coalesce(仓储库存_期初物料.金额5, 0)+coalesce(仓储库存_期初物料.金额7, 0)-coalesce(仓储库存_期初物料.金额4, 0)-coalesce(仓储库存_期初物料.金额6, 0),";
				sql+=" 物料档案_数量档案.库存单位 ";
				sql+=" from 仓储库存_期初物料,物料档案_基本档案,物料档案_数量档案 ";
				sql+=" where ( 物料档案_基本档案.物料编号 = 仓储库存_期初物料.物料编号 ) and ";
				sql+=" ( 物料档案_数量档案.物料编号 = 仓储库存_期初物料.物料编号 ) and ( ";
				sql+=string.Format("( 仓储库存_期初物料.物料编号 >= '{0}' ) AND ",txtStartMaterielNumber.Text.Trim().Replace("'","''"));
				sql+=string.Format("( 仓储库存_期初物料.物料编号 <= '{0}' ) AND ",txtEndMaterielNumber.Text.Trim().Replace("'","''"));
				sql+=string.Format("( 仓储库存_期初物料.年 = '{0}' ) AND ",txtYear.Text.Trim()==""?int.Parse(DateTime.Now.Year.ToString()):int.Parse(txtYear.Text.Trim()));
				sql+=string.Format("( 仓储库存_期初物料.月 >= '{0}' ) AND ",txtMonth1.Text.Trim()==""?short.Parse("1"):short.Parse(txtMonth1.Text.Trim()));
				sql+=string.Format("( 仓储库存_期初物料.月 <= '{0}' ) AND ",txtMonth2.Text.Trim()==""?short.Parse("12"):short.Parse(txtMonth2.Text.Trim()));
				sql+=" ( 物料档案_基本档案.购制 <> 'C' ) AND ( 物料档案_基本档案.购制 <> 'M' ) AND ( 物料档案_基本档案.购制 <> 'W' ) ) ";
				sql+=" ORDER BY 仓储库存_期初物料.物料编号 ASC,仓储库存_期初物料.年 ASC,仓储库存_期初物料.月 ASC ";

				DBZenberia myDB=new DBZenberia();
				int recordCount=0;
				// Any exception is swallowed and recordCount stays 0, so a query failure is
				// reported as "no data".
				try{recordCount=myDB.ExecuteSelectCommand(sql,"仓储库存_期初物料");}
				catch{}
				if (recordCount<1)
				{
					JSUtil.Alert(this,"查询条件内无数据可供打印！");
					return;
				}
				
				ExecutePrint();
			}
			else
				if  (sender.ToString() == "ToolbarButton - btnHelp")
				{
					// Help is looked for first as a static page under the application, then
					// through the database-backed help page, and otherwise an alert is shown.
					if (File.Exists((Server.MapPath(Request.ApplicationPath)+"\\help\\inventory\\Print\\purchase.htm")))
					{	JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/inventory/Print/purchase.htm",250);}
					else
						if (DBUtil.IsHelpExists("inventory/Print/purchase.aspx"))
					{	JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +"/CommonPage/Help.aspx?FileName=inventory/Print/purchase.aspx",250);}
					else{JSUtil.Alert(this,"帮助不存在！");}
				}
		}

		/// <summary>
		/// A blank year is left alone. A non-integer or a year outside 1900 to 9999 is replaced by
		/// the current year and the box gets focus again.
		/// </summary>
		private void txtYear_TextChanged(object sender, System.EventArgs e)
		{
			int iyear=0;
			
			if (txtYear.Text.Trim()!="")
			{
				try{iyear=int.Parse(txtYear.Text.Trim());}
				catch
				{
					txtYear.Text=System.DateTime.Now.Year.ToString();
					JSUtil.Alert(this,"输入年份类型出错，已被更改！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtYear.focus();  \",200)");
					return;
				}
				if ((iyear <1900) | (iyear >9999)) 
				{
					txtYear.Text=System.DateTime.Now.Year.ToString();
					JSUtil.Alert(this,"输入年份范围出错，已被更改！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtYear.focus();\",200)");
				}
			}
		}

		/// <summary>
		/// Clears a start month that is not a number or is outside 1 to 12, so printing falls back
		/// to 1.
		/// </summary>
		private void txtMonth1_TextChanged(object sender, System.EventArgs e)
		{
			short iMonth=0; 
			
			if (txtMonth1.Text.Trim()!="")
			{
				try{iMonth=short.Parse(txtMonth1.Text);}
				catch
				{
					txtMonth1.Text="";
					JSUtil.Alert(this,"输入月份类型出错，已被清空！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtMonth1.focus();\",200)");
					return;
				}
				if ((iMonth <1 ) | (iMonth >12)) 
				{
					txtMonth1.Text="";
					JSUtil.Alert(this,"输入月份范围出错，已被清空！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtMonth1.focus();\",200)");
				}
			}
		}

		/// <summary>
		/// Clears an invalid end month the same way, so printing falls back to 12. It then warns
		/// when the start month is later than this one: for example, 5 then 3 gives the alert. The
		/// value is not changed, so the OK check still refuses it.
		/// </summary>
		private void txtMonth2_TextChanged(object sender, System.EventArgs e)
		{
			short iMonth=0; 
			
			if (txtMonth2.Text.Trim()!="")
			{
				try{iMonth=short.Parse(txtMonth2.Text);}
				catch
				{
					txtMonth2.Text="";
					JSUtil.Alert(this,"输入月份类型出错，已被清空！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtMonth2.focus();\",200)");
					return;
				}
				if ((iMonth <1 ) | (iMonth >12)) 
				{
					txtMonth2.Text="";
					JSUtil.Alert(this,"输入月份范围出错，已被清空！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtMonth2.focus();\",200)");
					return;
				}
				if (txtMonth1.Text.Trim()!="" && short.Parse(txtMonth1.Text.Trim())>iMonth)
				{
					JSUtil.Alert(this,"输入月份范围出错！");										
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtMonth2.focus(); document.all.txtMonth2.select() \",200)");
				}
			}
		}

		private void purchase_frame_PreRender(object sender, System.EventArgs e)
		{
			// Re-emits the posted HiddenCommon value as a hidden field on every render, so the
			// field the client script writes to always exists.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}

	}

}
