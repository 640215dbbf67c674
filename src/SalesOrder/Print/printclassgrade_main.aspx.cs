/*
 * A report-selection page that checks a product-class range, an optional department range and a
 * year/month range. It confirms through a stored procedure that at least one row matches, then
 * loads one of two report files, fills their parameters and redirects to a shared print page.
 * Printing starts from the OK toolbar button or from a request whose query string carries
 * Event=OnEnterPress; both reach DealWithPrint, which runs InspectData and then the branch chosen
 * by ddlPrint's index. Each branch runs its row check before SetParameters, and both build their
 * values from the same text boxes with the same defaults for blank start fields. Values picked in
 * other windows arrive through Session plus a clickedid query value, which Text_OnDlbClick copies
 * into the named text box on each load.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using CrystalDecisions.CrystalReports;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.IO;
using Microsoft.Web.UI.WebControls;

namespace brametra.SalesOrder.Print
{
	/// <summary>
	/// printclassgrade_main 的摘要说明。
	/// </summary>
	public class printclassgrade_main : System.Web.UI.Page
	{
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
		protected System.Web.UI.WebControls.TextBox txtYear1;
		protected System.Web.UI.WebControls.TextBox txtYear2;
		protected System.Web.UI.WebControls.TextBox txtMonth2;
		protected System.Web.UI.WebControls.TextBox txtMonth1;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.DropDownList ddlPrint;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/// <summary>
		/// Each page instance gets its own connection from the BrametraSqlConnectionString app
		/// setting. HaveBranchClassData and HaveProductClassData both use it, and each opens and
		/// closes it within one call.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Text_OnDlbClick runs first on every load, so a value returned from a picker window is in
		/// its text box before any print that the same request triggers.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			Text_OnDlbClick();
			// A request carrying Event=OnEnterPress prints straight away, taking the same path as
			// the OK toolbar button.
			if(Request.QueryString["Event"] == "OnEnterPress")
			{
				JSUtil.ExecuteBlock(this,"printclassgrade_main.action=\"printclassgrade_main.aspx\"");
				DealWithPrint();
			}
		}
		/// <summary>
		/// Copies a value that a picker window left in Session into the text box whose control ID
		/// is given by the clickedid query value. FindControl must find a TextBox with that ID, or
		/// the cast fails.
		/// </summary>
		private void Text_OnDlbClick()
		{
			// If both strDepartmentID and ClassID are set, both are written to the same box and
			// the ClassID value is the one that stays.
			if(Request.QueryString["clickedid"] != null)
			{
				// Department = strDepartmentID
				if(Session["strDepartmentID"] != null)
				{
					((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["strDepartmentID"].ToString().Trim();
					// Clearing the key stops the same value from being copied again on a later
					// load.
					Session["strDepartmentID"] = null;
				}			
				// ProductClass = ClassID
				if(Session["ClassID"] != null)
				{
					((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["ClassID"].ToString().Trim();
					Session["ClassID"] = null;
				}
				// Points the client form back at this page, so the next submit returns here.
				JSUtil.ExecuteBlock(this,"printclassgrade_main.action=\"printclassgrade_main.aspx\"");
			}
		}
		/// <summary>
		/// Runs only when validation passes. Index 0 prints the product-class report and index 1
		/// the department report; any other index prints nothing.
		/// </summary>
		private void DealWithPrint()
		{
			if (!InspectData()) return;

			switch(this.ddlPrint.SelectedIndex)//产品类别明细表			
			{
				case 0:
				{
					DoPrint_ProductClass();
					break;
				}
				case 1://部门产品类别业绩表
				{
					DoPrint_BranchClass();
					break;
				}
			}
		}
		/// <summary>
		/// Checks for data before loading the report, so an empty result only raises an alert and
		/// no report is stored or redirected to.
		/// </summary>
		private void DoPrint_ProductClass()
		{
			// 是否存在内容
			if (!HaveProductClassData())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}

			// 设定报表数据源
			ReportDocument reportsource = new ReportDocument();
			// The report file is found under the application path, so the page works the same
			// wherever the application is mounted.
			reportsource.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Print/printclassgrade_CR1.rpt"));
			reportsource = SetParameters(reportsource);

			// The session entry is set before the redirect, because Response.Redirect ends the
			// current response and no code after it runs.
			Session["reportSource"] = reportsource;
			//启动报表
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + @"/Print/Default.htm");
		}

		/// <summary>
		/// Follows the same sequence as DoPrint_ProductClass, but uses the department-aware check
		/// and the second report file.
		/// </summary>
		private void DoPrint_BranchClass()
		{
			// 是否存在内容
			if (!HaveBranchClassData())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}

			// 设定报表数据源
			ReportDocument reportsource = new ReportDocument();
			reportsource.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Print/printclassgrade_CR2.rpt"));
			reportsource = SetParameters(reportsource);

			Session["reportSource"] = reportsource;
			//启动报表
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + @"/Print/Default.htm");
		}
		/// <summary>
		/// Fills the report's parameter fields: Printer, PrintRange, the product-class bounds, the
		/// department bounds (index 1 only) and the four month and year bounds. It returns the same
		/// ReportDocument it was given.
		/// </summary>
		private ReportDocument SetParameters(ReportDocument source)
		{

			#region  打印者
			
			ParameterValues parameterValues = new ParameterValues(); 
			ParameterDiscreteValue parameterDiscreteValue = new ParameterDiscreteValue(); 
			string strSQL;
			// Finds the post name of the logged-in user from Session["uid"], which must be set or
			// ToString throws. Single quotes in the account are doubled, because the value is
			// placed inside a quoted SQL literal.
			strSQL = "select 岗位名称 from  基础信息_岗位编号 "
				+ " where  岗位编号 in (select 岗位编号 "
				+ " from  基础信息_用户口令 where  用户帐号='" + Session["uid"].ToString().Replace("'", "''")+"')";
			DBZenberia theDB = new DBZenberia(); 
			// If no row comes back, Printer is set to an empty string rather than left unset.
			if(theDB.ExecuteSelectCommand(strSQL, "基础信息_岗位编号")>0)
				parameterDiscreteValue.Value = theDB.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			else
				parameterDiscreteValue.Value = "";
			parameterValues.Add(parameterDiscreteValue);
			// This collection still holds the printer value until it is replaced at the PrintRange
			// step.
			source.DataDefinition.ParameterFields["Printer"].ApplyCurrentValues(parameterValues); 
			#endregion 

			parameterDiscreteValue = new ParameterDiscreteValue(); 
			#region 部门编号,产品类别,时间//1
			// The caption echoes the raw text box contents, so blank start fields show up as empty
			// text in the caption and not as the 1 or 1900 defaults. For example, class A to B,
			// start fields blank, end 6 and 9 give "[产品类别： A--B][年/月： /--9/6]".
			if(this.ddlPrint.SelectedIndex==0)
			{
				parameterDiscreteValue.Value ="["
					+ "产品类别： " + this.txtProductClass1.Text + "--" + this.txtProductClass2.Text + "]["
					+ "年/月： " + this.txtYear1.Text + "/" + this.txtMonth1.Text + "--" + this.txtYear2.Text + "/" + this.txtMonth2.Text + "]"; 
			}
			else if(this.ddlPrint.SelectedIndex==1)
			{
				// Same layout as the index 0 caption, with the department range added in front.
				parameterDiscreteValue.Value ="["
					+ "部门编号： " + this.txtDepartmentID1.Text + "--" + this.txtDepartmentID2.Text + "]["
					+ "产品类别： " + this.txtProductClass1.Text + "--" + this.txtProductClass2.Text + "]["
					+ "年/月： " + this.txtYear1.Text + "/" + this.txtMonth1.Text + "-- "
					+ this.txtYear2.Text + "/" + this.txtMonth2.Text + "]"; 
			}

			#endregion
			// A fresh collection starts here, so ApplyCurrentValues is given only the range caption.
			parameterValues = new ParameterValues(); 
			parameterValues.Add(parameterDiscreteValue); 
			source.DataDefinition.ParameterFields["PrintRange"].ApplyCurrentValues(parameterValues); 

			ParameterDiscreteValue parameterDiscreteValue_Start = new ParameterDiscreteValue(); 
			ParameterDiscreteValue parameterDiscreteValue_End = new ParameterDiscreteValue(); 

			#region 产品类别//2、3
			// The product-class bounds go to the report unchanged. The same text is passed to the
			// stored procedure in both row checks.
			parameterDiscreteValue_Start.Value = this.txtProductClass1.Text;
			parameterDiscreteValue_End.Value = this.txtProductClass2.Text;
			// The collection is cleared before each Add, so each parameter receives only its own
			// value.
			parameterValues.Clear();
			parameterValues.Add(parameterDiscreteValue_Start); 
			source.DataDefinition.ParameterFields["@a_startid"].ApplyCurrentValues(parameterValues); 
			parameterValues.Clear();
			parameterValues.Add(parameterDiscreteValue_End); 
			source.DataDefinition.ParameterFields["@a_endid"].ApplyCurrentValues(parameterValues); 
			#endregion

			// The department parameters are set only for index 1, because only the second report
			// file is filled with them here.
			if(this.ddlPrint.SelectedIndex==1)
			{
				#region 部门编号//4、5
				parameterDiscreteValue_Start = new ParameterDiscreteValue(); 
				parameterDiscreteValue_End = new ParameterDiscreteValue(); 
				parameterDiscreteValue_Start.Value = this.txtDepartmentID1.Text;
				parameterDiscreteValue_End.Value = this.txtDepartmentID2.Text;
				parameterValues.Clear();
				parameterValues.Add(parameterDiscreteValue_Start); 
				source.DataDefinition.ParameterFields["@a_startid_dep"].ApplyCurrentValues(parameterValues); 
				parameterValues.Clear();
				parameterValues.Add(parameterDiscreteValue_End); 
				source.DataDefinition.ParameterFields["@a_endid_dep"].ApplyCurrentValues(parameterValues); 
			}
				#endregion

			#region 月份,年份//6、7、8、9
			// A fresh collection starts here, so the date parameters do not carry the category or
			// department values; it is cleared again before each date value.
			parameterValues = new ParameterValues(); 
			ParameterDiscreteValue parameterDiscreteValue_month_Start = new ParameterDiscreteValue(); 
			ParameterDiscreteValue parameterDiscreteValue_month_End = new ParameterDiscreteValue(); 
			ParameterDiscreteValue parameterDiscreteValue_year_Start = new ParameterDiscreteValue(); 
			ParameterDiscreteValue parameterDiscreteValue_year_End = new ParameterDiscreteValue(); 
			// A blank start month becomes 1 and a blank start year becomes 1900, the same defaults
			// the row checks use. So blank start fields with an end month of 6 give @a_startmonth
			// 1, @a_startyear 1900 and @a_endmonth 6.
			parameterDiscreteValue_month_Start.Value = this.txtMonth1.Text == ""? 1:int.Parse(this.txtMonth1.Text);	
			// The end month and end year have no default. InspectData has already rejected blank
			// values for them, and int.Parse reads the text as given.
			parameterDiscreteValue_month_End.Value = int.Parse(this.txtMonth2.Text);
			parameterDiscreteValue_year_Start.Value = this.txtYear1.Text == ""? 1900:int.Parse(this.txtYear1.Text);	
			parameterDiscreteValue_year_End.Value = int.Parse(this.txtYear2.Text);		
			parameterValues.Add(parameterDiscreteValue_month_Start); 
			source.DataDefinition.ParameterFields["@a_startmonth"].ApplyCurrentValues(parameterValues); 
			parameterValues.Clear();
			parameterValues.Add(parameterDiscreteValue_month_End); 
			source.DataDefinition.ParameterFields["@a_endmonth"].ApplyCurrentValues(parameterValues); 
			parameterValues.Clear();
			parameterValues.Add(parameterDiscreteValue_year_Start); 
			source.DataDefinition.ParameterFields["@a_startyear"].ApplyCurrentValues(parameterValues); 
			parameterValues.Clear();
			parameterValues.Add(parameterDiscreteValue_year_End); 
			source.DataDefinition.ParameterFields["@a_endyear"].ApplyCurrentValues(parameterValues);
			#endregion

			return source;
		}
		/// <summary>
		/// Runs XS_Print_printclassgrade_dep with the class, department and date bounds. It returns
		/// true when the first Read finds a row; only the presence of a row is used.
		/// </summary>
		private bool HaveBranchClassData()
		{
			bool flag = false;

			SqlDataReader dr;
			// The command is bound to the page's shared connection, which is opened just before it
			// runs.
			SqlCommand cm = new SqlCommand("XS_Print_printclassgrade_dep",sqlConnection1);
			cm.CommandType = CommandType.StoredProcedure;

			// Class bounds are sent as VarChar(16) and department bounds as VarChar(12). Text
			// longer than the declared size is cut to that size when sent.
			cm.Parameters.Add("@a_startid",SqlDbType.VarChar,16);
			cm.Parameters["@a_startid"].Value = txtProductClass1.Text;
			cm.Parameters.Add("@a_endid",SqlDbType.VarChar,16);
			cm.Parameters["@a_endid"].Value = txtProductClass2.Text;
			cm.Parameters.Add("@a_startid_dep",SqlDbType.VarChar,12);
			cm.Parameters["@a_startid_dep"].Value = txtDepartmentID1.Text;
			cm.Parameters.Add("@a_endid_dep",SqlDbType.VarChar,12);
			cm.Parameters["@a_endid_dep"].Value = txtDepartmentID2.Text;
			cm.Parameters.Add("@a_startmonth",SqlDbType.Int);
			// These defaults match SetParameters, so the row check and the printed report cover
			// the same date range.
			if (txtMonth1.Text.ToString().Equals(""))
				cm.Parameters["@a_startmonth"].Value = 1; 
			else
				cm.Parameters["@a_startmonth"].Value = Int32.Parse(txtMonth1.Text.ToString());
			cm.Parameters.Add("@a_endmonth",SqlDbType.Int);
			cm.Parameters["@a_endmonth"].Value = Int32.Parse(txtMonth2.Text.ToString());
			cm.Parameters.Add("@a_startyear",SqlDbType.Int);
			if (txtYear1.Text.ToString().Equals(""))
				cm.Parameters["@a_startyear"].Value = 1900; 
			else
				cm.Parameters["@a_startyear"].Value = Int32.Parse(txtYear1.Text.ToString());
			cm.Parameters.Add("@a_endyear",SqlDbType.Int);
			cm.Parameters["@a_endyear"].Value = Int32.Parse(txtYear2.Text.ToString());

			// The connection is opened outside the try block, so a failure to open is not caught
			// here.
			cm.Connection.Open();
			try
			{
				dr = cm.ExecuteReader();
			}
			catch(Exception ee)
			{
				// A failed command shows the error text with a request to check that the stored
				// procedure exists. The connection is closed and the method returns false, so the
				// caller also shows its "no data" alert.
				JSUtil.Alert(this,ee.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return flag;
			}
			// A single row is enough. Further rows are never read.
			if (dr.Read())
			{
				flag = true;
			}
			dr.Close();
			cm.Connection.Close();

			return  flag;
		}
		/// <summary>
		/// Same check as HaveBranchClassData without the department bounds, running
		/// XS_Print_printclassgrade.
		/// </summary>
		private bool HaveProductClassData()
		{
			bool flag = false;

			SqlDataReader dr;
			SqlCommand cm = new SqlCommand("XS_Print_printclassgrade",sqlConnection1);
			cm.CommandType = CommandType.StoredProcedure;

			cm.Parameters.Add("@a_startid",SqlDbType.VarChar,16);
			cm.Parameters["@a_startid"].Value = txtProductClass1.Text;
			cm.Parameters.Add("@a_endid",SqlDbType.VarChar,16);
			cm.Parameters["@a_endid"].Value = txtProductClass2.Text;
			cm.Parameters.Add("@a_startmonth",SqlDbType.Int);
			if (txtMonth1.Text.ToString().Equals(""))
				cm.Parameters["@a_startmonth"].Value = 1; 
			else
				cm.Parameters["@a_startmonth"].Value = Int32.Parse(txtMonth1.Text.ToString());
			cm.Parameters.Add("@a_endmonth",SqlDbType.Int);
			cm.Parameters["@a_endmonth"].Value = Int32.Parse(txtMonth2.Text.ToString());
			cm.Parameters.Add("@a_startyear",SqlDbType.Int);
			if (txtYear1.Text.ToString().Equals(""))
				cm.Parameters["@a_startyear"].Value = 1900; 
			else
				cm.Parameters["@a_startyear"].Value = Int32.Parse(txtYear1.Text.ToString());
			cm.Parameters.Add("@a_endyear",SqlDbType.Int);
			cm.Parameters["@a_endyear"].Value = Int32.Parse(txtYear2.Text.ToString());

			cm.Connection.Open();
			try
			{
				dr = cm.ExecuteReader();
			}
			catch(Exception ee)
			{
				JSUtil.Alert(this,ee.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return flag;
			}
			if (dr.Read())
			{
				flag = true;
			}
			dr.Close();
			cm.Connection.Close();

			return  flag;
		}
		/// <summary>
		/// Checks the fields in a fixed order and stops at the first failure, alerting the user and
		/// moving focus to that field. Start fields may be blank and are checked only when filled;
		/// end fields are required.
		/// </summary>
		private bool InspectData()
		{
			#region 产品类别
			// Only the end product class is required; a blank start class is passed on as empty
			// text.
			if (txtProductClass2.Text.ToString().Trim() =="")
			{
				JSUtil.Alert(this,"结束产品类别不能为空！");
				JSUtil.Focus(this,"document.all.txtProductClass2");
				return false;
			}
			#endregion 

			#region 部门编号
			// The end department is required only for the department report, index 1.
			if ((this.ddlPrint.SelectedIndex == 1)
				&&(txtDepartmentID2.Text == ""))
			{
				JSUtil.Alert(this,"结束部门编号不能为空！");
				JSUtil.Focus(this,"document.all.txtDepartmentID2");
				return false;
			}
			#endregion 
			#region 时间
			// A bad value is selected in its box (JAUtil.Select), while a missing required value
			// only gets focus (JSUtil.Focus).
			if (txtYear1.Text != "" && !IVUtil.InspectYear(txtYear1.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"年份输入错误！");
				JAUtil.Select(this,"document.all.txtYear1");
				return false;
			}
			if (txtMonth1.Text != "" && !IVUtil.InspectMonth(txtMonth1.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"月份输入错误！");
				JAUtil.Select(this,"document.all.txtMonth1");
				return false;
			}
			// The end year and end month are parsed later without a default, so each must be
			// present and pass its IVUtil check here first.
			if (txtYear2.Text.ToString().Trim() =="")
			{
				JSUtil.Alert(this,"结束年份不能为空！");
				JSUtil.Focus(this,"document.all.txtYear2");
				return false;
			}
			if (!IVUtil.InspectYear(txtYear2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"年份输入错误！");
				JAUtil.Select(this,"document.all.txtYear2");
				return false;
			}
			if (txtMonth2.Text.ToString().Trim() =="")
			{
				JSUtil.Alert(this,"结束月份不能为空！");
				JSUtil.Focus(this,"document.all.txtMonth2");
				return false;
			}
			if (!IVUtil.InspectMonth(txtMonth2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"月份输入错误！");
				JAUtil.Select(this,"document.all.txtMonth2");
				return false;
			}
			#endregion 
			return true;
		}
		/// <summary>
		/// Disables both department boxes and their labels; this is used when the product-class
		/// report is chosen.
		/// </summary>
		private void InEnabledDepartmentID()
		{
			txtDepartmentID1.Enabled = false;
			txtDepartmentID2.Enabled = false;
			LabelDepartmentID1.Enabled = false;
			LabelDepartmentID2.Enabled = false;
		}
		/// <summary>
		/// Re-enables the department inputs for the department report.
		/// </summary>
		private void EnabledDepartmentID()
		{
			txtDepartmentID1.Enabled = true;
			txtDepartmentID2.Enabled = true;
			LabelDepartmentID1.Enabled = true;
			LabelDepartmentID2.Enabled = true;
		}
		#region Web 窗体设计器生成的代码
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
			this.Init += new System.EventHandler(this.printclassgrade_main_Init);

		}
		#endregion

		/// <summary>
		/// Keeps the department fields in step with the chosen report: disabled for index 0 and
		/// enabled for index 1.
		/// </summary>
		private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch(this.ddlPrint.SelectedIndex)//产品类别明细表
			{
				case 0:
				{
					InEnabledDepartmentID();
					break;
				}
				case 1://部门产品类别业绩表
				{
					EnabledDepartmentID();
					break;
				}
			}
		}

		/// <summary>
		/// Tells toolbar buttons apart by the sender's ToString text, so these strings must match
		/// the button IDs.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if (sender.ToString() == "ToolbarButton - btnOK")
			{
				DealWithPrint();
			}
			else if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked for as a static page under the application's help folder first.
				if ( File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Print\\printclassgrade.htm") )
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/SalesOrder/Print/printclassgrade.htm",250);
				}
				else
				{
					// If there is no static page, a help entry known to DBUtil is shown through
					// the common Help page.
					if ( DBUtil.IsHelpExists("SalesOrder/Print/printclassgrade.aspx") )
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=SalesOrder/Print/printclassgrade.aspx",250);
					}
					else
					{
						//暂无该帮助文件!
						ZenberiaDataBase zenberiaReadXML = new ZenberiaDataBase();        
						// With neither source available, the user is shown the text that
						// ZenberiaDataBase.Info returns for this code.
						JSUtil.Alert(this,zenberiaReadXML.Info(1400));
					}
				}

			}
		}
		/// <summary>
		/// Sets client-side double-click handlers on the department and class boxes; those script
		/// functions start the picker flow that Text_OnDlbClick completes.
		/// </summary>
		private void printclassgrade_main_Init(object sender, System.EventArgs e)
		{
			this.txtDepartmentID1.Attributes.Add("OnDblClick","DblClickDepartmentID()");
			this.txtDepartmentID2.Attributes.Add("OnDblClick","DblClickDepartmentID()");
			this.txtProductClass1.Attributes.Add("OnDblClick","DblClickProductClass()");
			this.txtProductClass2.Attributes.Add("OnDblClick","DblClickProductClass()");

			// The department inputs start disabled, the same state that
			// ddlPrint_SelectedIndexChanged sets for index 0.
			InEnabledDepartmentID();
		}

	}
}
