/*
 * Lets the user print one of two grade statistics reports, by product or by department and
 * product, for an ID range and a year/month range. Page_Load first copies a value picked in a
 * lookup window, held in the session, into the text box named by the query string. It then lets an
 * Enter-key request take the same print path as the toolbar's OK button. DealWithPrint validates
 * the input and checks through a stored procedure that rows exist. It then loads the matching .rpt
 * file, fills its parameters and hands the ReportDocument to the common print page through
 * Session["reportSource"]. The department boxes start disabled, and only the second dropdown
 * choice enables them.
 */
namespace brametra.SalesOrder.Print
{
	using System;
 	using System.Data;
 	using System.Data.SqlClient;
 	using System.Web;
	using System.Web.UI;//QueryStringByName.aspx中使用Page
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;	//Sqlconnection文件连接源
	using System.IO;
	using CrystalDecisions.Shared;			//报表
	using CrystalDecisions.Web;
	using CrystalDecisions.CrystalReports.Engine;
	
	public class printproductgrade_main : System.Web.UI.Page
	{
		/// <summary>
		/// Shared by HaveBranchData and HaveProductData, each of which opens it for its one query
		/// and closes it again.
		/// </summary>
		protected SqlConnection  sqlConnection1=new SqlConnection (System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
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
	
		/// <summary>
		/// Runs on every request, so a pending lookup value is placed into its box before any
		/// Enter-key print runs.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//选编号后返回本界面
			Text_OnDlbClick();

			//解决选择编号后，回车。
			if(Request.QueryString["Event"] == "OnEnterPress")
			{
				//让窗口重新加载，才会把选择的编号显示在文本框中
				JSUtil.ExecuteBlock(this, "printproductgrade_main.action=\"printproductgrade_main.aspx\"");

				// An Enter press reaches the server as a query-string event and goes through the
				// same validation and print as the OK button.
				DealWithPrint();				
				
			}
		}
		
		/// <summary>
		/// 把双击选取的编号显示在触发的文本框中
		/// </summary>
		private void Text_OnDlbClick()
		{
			// clickedid names the box the lookup was opened from; the FindControl result is cast
			// to TextBox, so the id must name a TextBox on this page.
			if(Request.QueryString["clickedid"] != null)
			{
				// Each picked value is used once and then cleared, so a later reload does not
				// write it into the box again.
				if(Session["strDepartmentID"] != null)
				{
					((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["strDepartmentID"].ToString().Trim();
					Session["strDepartmentID"] = null;
				}

				// If both session values are set, the BomID value ends up in the box because it is
				// written second.
				if(Session["BomID"] != null)
				{
					((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["BomID"].ToString().Trim();
					Session["BomID"] = null;
				}
				
				
				//让窗口重新加载，才会把选择的编号显示在文本框中
				JSUtil.ExecuteBlock(this, "printproductgrade_main.action=\"printproductgrade_main.aspx\"");
			}
		}

		/// <summary>
		/// 处理打印
		/// </summary>
		private void DealWithPrint()
		{
			// InspectData shows its own alert and moves focus, so a failed check just stops here.
			if(!InspectData())
				return;

			// Index 0 prints the product report and index 1 the department report; any other index
			// prints nothing.
			switch(ddlPrint.SelectedIndex)
			{
				case 0://产品等级统计
					DoPrint_Product();
					break;
				case 1://部门产品等级统计
					DoPrint_Branch();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// 打印产品等级统计
		/// </summary>
		private void DoPrint_Product()
		{
			// Runs the stored procedure with the same ranges the report uses, so an empty range
			// gives an alert instead of an empty report.
			if(!HaveProductData())
			{
				JSUtil.Alert(this, "查询条件内无数据可供打印！");
				return;
			}

			ReportDocument reportSource = new ReportDocument();

			// The report file is resolved under the application root; CR1 is the product report.
			reportSource.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Print/printproductgrade_CR1.rpt"));

			reportSource = SetParameters(reportSource);

			//将报表传往显示界面显示
			Session["reportSource"] = reportSource;
			// The report goes to the common print page through the session rather than the URL.
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}

		/// <summary>
		/// 打印部门产品等级统计
		/// </summary>
		private void DoPrint_Branch()
		{
			// Same as DoPrint_Product, but the check also filters by the department range.
			if(!HaveBranchData())
			{
				JSUtil.Alert(this, "查询条件内无数据可供打印！");
				return;
			}
			
			ReportDocument reportSource = new ReportDocument();

			// CR2 is the report that also takes the department range parameters set in
			// SetParameters.
			reportSource.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Print/printproductgrade_CR2.rpt"));

			reportSource = SetParameters(reportSource);

			//将报表传往显示界面显示
			Session["reportSource"] = reportSource;
			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}

		/// <summary>
		/// 设置打印的参数
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		private ReportDocument SetParameters(ReportDocument source)
		{
			//设置出票单位
			ParameterValues discreteValues = new ParameterValues();
			ParameterDiscreteValue discreteValue = new ParameterDiscreteValue();
			// Looks up the post name of the logged-in user for the "Printer" field; single quotes
			// are doubled because the account is joined into the SQL text.
			string strSQL = "select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='" + Session["uid"].ToString().Replace("'", "''") + "')";
			DBZenberia dbhx1 = new DBZenberia();
			// If no row matches, the field gets an empty string so the report still receives a
			// value.
			if(dbhx1.ExecuteSelectCommand(strSQL,"基础信息_岗位编号")>0)
			{
				discreteValue.Value = dbhx1.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();			
			}
			else
			{
				discreteValue.Value = "";
			}
			discreteValues.Add(discreteValue);
			// Each parameter name used here must match one defined in the loaded .rpt file.
			source.DataDefinition.ParameterFields["Printer"].ApplyCurrentValues(discreteValues);

			//设置打印范围
			ParameterDiscreteValue discreteValue1 = new ParameterDiscreteValue();
			// PrintRange is only caption text built from the raw box contents, so with the start
			// product blank and the end "P100" it begins "[产品编号：  --  P100]". Any other index
			// leaves its value unset.
			switch(ddlPrint.SelectedIndex)
			{
				case 0://产品等级统计
					discreteValue1.Value = "[产品编号： " + txtProductID1.Text + " --  " + txtProductID2.Text + "]"
						+ "  [年/月： " + txtYear1.Text + "/" + txtMonth1.Text  + " --  " + txtYear2.Text + "/" + txtMonth2.Text
						+ "]";
					break;
				case 1://部门产品等级统计
					discreteValue1.Value = "[部门编号： " + txtDepartmentID1.Text + " --  " + txtDepartmentID2.Text + "]"
						+ "  [产品编号： " + txtProductID1.Text + " --  " + txtProductID2.Text + "]"
						+ "  [年/月： " + txtYear1.Text + "/" + txtMonth1.Text  + " --  " + txtYear2.Text + "/" + txtMonth2.Text
						+ "]";
				break;
				default:
					break;
			}
			// discreteValues is created afresh for each parameter, so each parameter is given
			// only its own value.
			discreteValues = new ParameterValues();
			discreteValues.Add(discreteValue1);
			source.DataDefinition.ParameterFields["PrintRange"].ApplyCurrentValues(discreteValues);

			//设置开始产品编号
			ParameterDiscreteValue discreteValue2 = new ParameterDiscreteValue();
			// Product IDs are passed exactly as typed, matching what the data check sent to the
			// stored procedure.
			discreteValue2.Value = txtProductID1.Text;
			discreteValues = new ParameterValues();
			discreteValues.Add(discreteValue2);
			source.DataDefinition.ParameterFields["@a_startid"].ApplyCurrentValues(discreteValues);

			//设置结束产品编号
			ParameterDiscreteValue discreteValue3 = new ParameterDiscreteValue();
			discreteValue3.Value = txtProductID2.Text;
			discreteValues = new ParameterValues();
			discreteValues.Add(discreteValue3);
			source.DataDefinition.ParameterFields["@a_endid"].ApplyCurrentValues(discreteValues);

			// Only the department report (CR2) is given the department range, so these fields are
			// set only for index 1.
			if(ddlPrint.SelectedIndex == 1)
			{
				//设置开始部门编号
				ParameterDiscreteValue discreteValue4 = new ParameterDiscreteValue();
				discreteValue4.Value = txtDepartmentID1.Text;
				discreteValues = new ParameterValues();
				discreteValues.Add(discreteValue4);
				source.DataDefinition.ParameterFields["@a_startid_dep"].ApplyCurrentValues(discreteValues);

				//设置结束部门编号
				ParameterDiscreteValue discreteValue5 = new ParameterDiscreteValue();
				discreteValue5.Value = txtDepartmentID2.Text;
				discreteValues = new ParameterValues();
				discreteValues.Add(discreteValue5);
				source.DataDefinition.ParameterFields["@a_endid_dep"].ApplyCurrentValues(discreteValues);
			}
	
			//设置年月范围
			ParameterValues discreteValues1 = new ParameterValues();
			ParameterDiscreteValue discreteValue10 = new ParameterDiscreteValue();
			ParameterDiscreteValue discreteValue11 = new ParameterDiscreteValue();
			ParameterDiscreteValue discreteValue12 = new ParameterDiscreteValue();
			ParameterDiscreteValue discreteValue13 = new ParameterDiscreteValue();
			// A blank start month becomes 1 and a blank start year 1900, the same defaults
			// HaveProductData and HaveBranchData send, so the report covers the same rows the
			// check found. InspectData has already checked any non-blank start values.
			discreteValue10.Value = txtMonth1.Text==""?1:int.Parse(txtMonth1.Text);
			// End month and year have no fallback; InspectData has already required them to be
			// non-blank before this runs.
			discreteValue11.Value = int.Parse(txtMonth2.Text);
			discreteValue12.Value = txtYear1.Text==""?1900:int.Parse(txtYear1.Text);
			discreteValue13.Value = int.Parse(txtYear2.Text);

			// discreteValues1 is created afresh for each parameter, so each gets only its own value.
			discreteValues1.Add(discreteValue10);
			source.DataDefinition.ParameterFields["@a_startmonth"].ApplyCurrentValues(discreteValues1);

			discreteValues1 = new ParameterValues();
			discreteValues1.Add(discreteValue11);
			source.DataDefinition.ParameterFields["@a_endmonth"].ApplyCurrentValues(discreteValues1);

			discreteValues1 = new ParameterValues();
			discreteValues1.Add(discreteValue12);
			source.DataDefinition.ParameterFields["@a_startyear"].ApplyCurrentValues(discreteValues1);

			discreteValues1 = new ParameterValues();
			discreteValues1.Add(discreteValue13);
			source.DataDefinition.ParameterFields["@a_endyear"].ApplyCurrentValues(discreteValues1);

			// Returns the instance it was given, with all parameters applied.
			return source;
		}
		
		/// <summary>
		/// 部门产品等级统计中有数据否
		/// </summary>
		/// <returns></returns>
		private bool HaveBranchData()
		{
			// Reports whether the department procedure returns at least one row for the current
			// input; on a failed query it shows an alert and returns false.
			bool bHave = false;//是否有数据
			SqlDataReader myReader;
			//创建并实例化存储过程实例，同时初始存储过程名和连接对象
			SqlCommand myCmd=new SqlCommand("XS_Print_printproductgrade_dep",sqlConnection1);
			//对存储过程类型进行赋值
			myCmd.CommandType = CommandType.StoredProcedure ;
		
			//对存储过程中的参数一一赋值,并定义大小
			//入参数
			myCmd.Parameters.Add("@a_startid", SqlDbType.VarChar,20);
			myCmd.Parameters["@a_startid"].Value = txtProductID1.Text;

			myCmd.Parameters.Add("@a_endid", SqlDbType.VarChar,20);
			myCmd.Parameters["@a_endid"].Value = txtProductID2.Text;

			// Department IDs are sent with a size of 12, while product IDs use 20.
			myCmd.Parameters.Add("@a_startid_dep", SqlDbType.VarChar,12);
			myCmd.Parameters["@a_startid_dep"].Value = txtDepartmentID1.Text;

			myCmd.Parameters.Add("@a_endid_dep", SqlDbType.VarChar,12);
			myCmd.Parameters["@a_endid_dep"].Value = txtDepartmentID2.Text;

			//入参数，开始月份
			myCmd.Parameters.Add("@a_startmonth", SqlDbType.Int);
			
			// A start month that is exactly empty is sent as 1, and an empty start year below is
			// sent as 1900.
			if(txtMonth1.Text.ToString().Equals(""))
			{
				myCmd.Parameters["@a_startmonth"].Value = 1;
			}
			else
			{
				myCmd.Parameters["@a_startmonth"].Value = int.Parse(txtMonth1.Text);
			}
			
			//入参数
			myCmd.Parameters.Add("@a_endmonth", SqlDbType.Int);
			// Parsed without a guard, so InspectData must have run first.
			myCmd.Parameters["@a_endmonth"].Value = int.Parse(txtMonth2.Text);		

			//入参数，开始年份
			myCmd.Parameters.Add("@a_startyear", SqlDbType.Int);

			if(txtYear1.Text.ToString().Equals(""))
			{
				myCmd.Parameters["@a_startyear"].Value = 1900;
			}
			else
			{
				myCmd.Parameters["@a_startyear"].Value = int.Parse(txtYear1.Text);
			}
			
			myCmd.Parameters.Add("@a_endyear", SqlDbType.Int);
			myCmd.Parameters["@a_endyear"].Value = int.Parse(txtYear2.Text);		

			//打开数据库的连接
			myCmd.Connection.Open();

			// Only ExecuteReader is guarded. On failure the connection is closed and false is
			// returned, so the caller then shows its own no-data alert as well.
			try
			{
				myReader=myCmd.ExecuteReader();
			}
			catch(Exception E2)
			{
				JSUtil.Alert(this,E2.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return bHave;//没有数据
			}

			// One row is enough to answer; no further rows are read.
			if (myReader.Read()) 
			{
				bHave = true;//有数据
			}

			// The reader is closed before the connection it uses.
			myReader.Close();		//关闭SqlDataReader

			myCmd.Connection.Close();	//关闭连接

			return bHave;
		}
		
		/// <summary>
		/// 有产品中有数据否
		/// </summary>
		/// <returns></returns>
		private bool HaveProductData()
		{
			// Works like HaveBranchData with the product procedure, but without the department
			// parameters.
			bool bHave = false;//是否有数据
			SqlDataReader myReader;
			//创建并实例化存储过程实例，同时初始存储过程名和连接对象
			SqlCommand myCmd=new SqlCommand("XS_Print_printproductgrade",sqlConnection1);
			//对存储过程类型进行赋值
			myCmd.CommandType = CommandType.StoredProcedure ;
		
			//对存储过程中的参数一一赋值,并定义大小
			//入参数
			myCmd.Parameters.Add("@a_startid", SqlDbType.VarChar,20);
			myCmd.Parameters["@a_startid"].Value = txtProductID1.Text;

			myCmd.Parameters.Add("@a_endid", SqlDbType.VarChar,20);
			myCmd.Parameters["@a_endid"].Value = txtProductID2.Text;

			//入参数，开始月份
			myCmd.Parameters.Add("@a_startmonth", SqlDbType.Int);

			if(txtMonth1.Text.ToString().Equals(""))
			{
				myCmd.Parameters["@a_startmonth"].Value = 1;
			}
			else
			{
				myCmd.Parameters["@a_startmonth"].Value = int.Parse(txtMonth1.Text);
			}
			
			//入参数
			myCmd.Parameters.Add("@a_endmonth", SqlDbType.Int);
			myCmd.Parameters["@a_endmonth"].Value = int.Parse(txtMonth2.Text);		

			//入参数，开始年份
			myCmd.Parameters.Add("@a_startyear", SqlDbType.Int);

			if(txtYear1.Text.ToString().Equals(""))
			{
				myCmd.Parameters["@a_startyear"].Value = 1900;
			}
			else
			{
				myCmd.Parameters["@a_startyear"].Value = int.Parse(txtYear1.Text);
			}

			myCmd.Parameters.Add("@a_endyear", SqlDbType.Int);
			myCmd.Parameters["@a_endyear"].Value = int.Parse(txtYear2.Text);		

			//打开数据库的连接
			myCmd.Connection.Open();

			try
			{
				myReader=myCmd.ExecuteReader();
			}
			catch(Exception E2)
			{
				JSUtil.Alert(this,E2.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return bHave;//没有数据
			}

			if (myReader.Read()) 
			{
				bHave = true;//有数据
			}

			myReader.Close();		//关闭SqlDataReader

			myCmd.Connection.Close();	//关闭连接

			return bHave;
		}

		/// <summary>
		/// 检查输入数据
		/// </summary>
		/// <returns></returns>
		private bool InspectData()
		{
			//结束产品编号不能为空
			if(txtProductID2.Text.ToString().Trim()=="")
			{
				// Checks run in order and stop at the first failure, so the user sees one message
				// at a time, and focus moves to that box.
				JSUtil.Alert(this,"结束产品编号不能为空！");
				JSUtil.Focus(this,"document.all.txtProductID2");
				return false;
			}

			//结束部门编号不能为空
			if(ddlPrint.SelectedIndex == 1)
			{
				//不能为空
				if(txtDepartmentID2.Text =="")
				{
					// The department end ID is required only for the department report, and this
					// check does not trim the value.
					JSUtil.Alert(this,"结束部门编号不能为空！");
					JSUtil.Focus(this,"document.all.txtDepartmentID2");
					return false;
				}
			}
			
			//结束年份不能为空
			if(txtYear2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"结束年份不能为空！");
				JSUtil.Focus(this,"document.all.txtYear2");
				return false;
			}

			//校核年输入格式
			if(!IVUtil.InspectYear(txtYear2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"年份输入错误！");
				JAUtil.Select(this,"document.all.txtYear2");
				return false;
			}

			//结束月份不能为空
			if(txtMonth2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"结束月份不能为空！");
				JSUtil.Focus(this,"document.all.txtMonth2");
				return false;
			}
			//校核月输入格式
			if(!IVUtil.InspectMonth(txtMonth2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"月份输入错误！");
				JAUtil.Select(this,"document.all.txtMonth2");
				return false;
			}
			//校核开始年月输入格式
			if(txtYear1.Text != "" && (txtYear1.Text.Trim()=="" || !IVUtil.InspectYear(txtYear1.Text.Trim())))
			{
				JSUtil.Alert(this,"年份输入错误！");
				JAUtil.Select(this,"document.all.txtYear1");
				return false;
			}
			// Start month follows the same rule: either exactly empty or a value that passes
			// InspectMonth.
			if(txtMonth1.Text != "" && (txtMonth1.Text.Trim()=="" || !IVUtil.InspectMonth(txtMonth1.Text.Trim())))
			{
				JSUtil.Alert(this,"月份输入错误！");
				JAUtil.Select(this,"document.all.txtMonth1");
				return false;
			}
			return true;//输入数据正确
		}

		/// <summary>
		/// 部门编号范围Txt不可用
		/// </summary>
		private void InEnabledDepartmentID()
		{
				// Used when the product report is chosen, since that report has no department
				// range.
				txtDepartmentID1.Enabled = false;
				txtDepartmentID2.Enabled = false;
				LabelDepartmentID1.Enabled = false;
				LabelDepartmentID2.Enabled = false;
		}

		/// <summary>
		/// 部门编号范围Txt可用
		/// </summary>
		private void EnabledDepartmentID()
		{
				txtDepartmentID1.Enabled = true;
				txtDepartmentID2.Enabled = true;
				LabelDepartmentID1.Enabled = true;
				LabelDepartmentID2.Enabled = true;
		}

		
		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs first, so the Init handler it attaches runs during
			// base.OnInit.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlPrint.SelectedIndexChanged += new System.EventHandler(this.ddlPrint_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.printproductgrade_main_Init);

		}
		#endregion


		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/// <summary>
		/// Keeps the department boxes in step with the chosen report: index 0 disables them and
		/// index 1 enables them.
		/// </summary>
		private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//范围判断
			switch(ddlPrint.SelectedIndex)
			{
				case 0://产品等级统计
					InEnabledDepartmentID();
					break;
				case 1://部门产品等级统计
					EnabledDepartmentID();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Buttons are told apart by the text their ToString returns, so each compared string must
		/// match that text exactly.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}

			//确定
			if(sender.ToString() == "ToolbarButton - btnOK")
			{
				DealWithPrint();
			}
			
			
			//帮助
			if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				//先看老帮助文件在不在，如在，按老的方式走
				if (File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Print\\printproductgrade.htm"))
				{	
					// A static help file under the application root is tried first. Failing that,
					// the help table is checked, and if neither exists message 1400 from
					// ZenberiaDataBase is shown.
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/SalesOrder/Print/printproductgrade.htm",250);			
				}
				else 
				{
					//再看help数据表中有没有,如有，则用新的方式打开
					if (DBUtil.IsHelpExists("SalesOrder/Print/printproductgrade.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=SalesOrder/Print/printproductgrade.aspx",250);
					}
					else 
					{
						ZenberiaDataBase dba = new ZenberiaDataBase();
						JSUtil.Alert(this,dba.Info(1400));
					}
				}
			}

		}

		/// <summary>
		/// 页面初始化过程
		/// </summary>
		private void printproductgrade_main_Init(object sender, System.EventArgs e)
		{
			//增加部门编号双击事件
			//部门编号txt
			txtDepartmentID1.Attributes.Add("OnDblClick","DblClickDepartmentID()");
			// Both boxes of a pair call the same client-side function when double-clicked.
			txtDepartmentID2.Attributes.Add("OnDblClick","DblClickDepartmentID()");

			//增加产品编号双击事件
			//产品编号txt
			txtProductID1.Attributes.Add("OnDblClick","DblClickProductID()");
			txtProductID2.Attributes.Add("OnDblClick","DblClickProductID()");

			// The department boxes start disabled; only choosing index 1 in ddlPrint enables them.
			InEnabledDepartmentID();
		}
	}
}
