/*
 * Runs an ASP.NET Web Forms page that prints area-based sales statistics as a Crystal Reports
 * document in one of four layouts chosen by the index of ddlPrint: area alone, or area combined
 * with a product ID range, a product class range or a sales ID range. Printing starts from the
 * toolbar OK button or from a request whose query string has Event=OnEnterPress. Either way the
 * form is validated, the stored procedure for that layout is run with the same ranges to see
 * whether any row comes back, and only then is the matching .rpt file loaded, its parameter fields
 * filled from the form, the document put in session and the browser redirected to the shared print
 * page. Double-click lookups come back through the clickedid query value and one of four session
 * keys, which are copied into the named text box and then cleared. The ddlPrint index also decides
 * which extra pair of range boxes is shown and enabled.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;
namespace brametra.SalesOrder.Statistics
{
	/// <summary>
	/// increasearea_main 的摘要说明。
	/// </summary>
	public class increasearea_main : System.Web.UI.Page
	{
		/// <summary>
		/// Controls bound from the page markup; each ...1/...2 text box pair holds the start and
		/// end of one range, and txtMonth1/txtMonth2 with txtYear1 give the period used by every
		/// query and report.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtAreaID2;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.TextBox txtAreaID1;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label LabProductID1;
		protected System.Web.UI.WebControls.Label LabProductID2;
		protected System.Web.UI.WebControls.TextBox txtProductID1;
		protected System.Web.UI.WebControls.TextBox txtProductID2;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtYear1;
		protected System.Web.UI.WebControls.TextBox txtMonth2;
		protected System.Web.UI.WebControls.TextBox txtMonth1;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.DropDownList ddlPrint;
		protected System.Web.UI.WebControls.Label LabProductClass1;
		protected System.Web.UI.WebControls.Label LabProductClass2;
		protected System.Web.UI.WebControls.TextBox txtProductClass1;
		protected System.Web.UI.WebControls.TextBox txtProductClass2;
		protected System.Web.UI.WebControls.Label LabSalesID1;
		protected System.Web.UI.WebControls.TextBox txtSalesID1;
		protected System.Web.UI.WebControls.Label LabSalesID2;
		protected System.Web.UI.WebControls.TextBox txtSalesID2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		

		/// <summary>
		/// Built once per page instance from the BrametraSqlConnectionString app setting; each
		/// Have... check opens it before executing and closes it on both the success and the
		/// exception path, so it is closed again between checks.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);   

		#region  InitializeComponent

		/// <summary>
		/// InitializeComponent has to run before base.OnInit, because base.OnInit raises Init and
		/// increasearea_main_Init is only subscribed inside InitializeComponent.
		/// </summary>
		protected override void OnInit(EventArgs e)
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
			this.Init += new System.EventHandler(this.increasearea_main_Init);
		}
		#endregion
		
		#region  Page_Load(页面载入)

		/// <summary>
		/// Runs on every request, so a lookup value waiting in session is copied in first, and only
		/// then does an Enter-key request print with the boxes already filled.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			//双击区域返回
			Text_OnDlbClick();

			//直接进行回车执行相关程序
			if (Request.QueryString["Event"]=="OnEnterPress")  //OnEnterPress表示回车
			{
				// The script text sets the form's action to the bare page address, so a later
				// submit posts without this request's query string and the Event value is not
				// acted on again.
				JSUtil.ExecuteBlock(this,"increasearea_main.action=\"increasearea_main.aspx\"");
				DealWithPrint();
			}
		}

		#endregion

		#region  FindControl(查找控件)

		/// <summary>
		/// Copies a value picked elsewhere into the text box whose ID arrives as clickedid. Each of
		/// the four session keys is checked in turn and cleared once used, so a value is written
		/// only once. If several keys are set, the last one checked wins; for example, with both
		/// AreaID and ClassID set, the box ends up with the ClassID value. Page.FindControl returns
		/// null for an unknown ID, so a clickedid that names no control throws at the cast.
		/// </summary>
		private void Text_OnDlbClick()
		{
			//对双击时所选数值进行赋值
			if(Request.QueryString["clickedid"]!=null)
			{
				// The value is trimmed before it is written, so leading or trailing spaces from
				// the lookup never reach the range boxes.
				if (Session["AreaID"]!=null)          //区域
				{
					((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["AreaID"].ToString().Trim();
					Session["AreaID"]=null;
				}

				if (Session["PersonnalID"]!=null)          //人员
				{
					((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["PersonnalID"].ToString().Trim();
					Session["PersonnalID"]=null;
				}
				
				if (Session["BomID"]!=null)             //产品
				{
					((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["BomID"].ToString().Trim();
					Session["BomID"]=null;
				}
				
				if (Session["ClassID"]!=null)          //类别
				{
					((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["ClassID"].ToString().Trim();
					Session["ClassID"]=null;
				}

				// Same action reset as in Page_Load, so the clickedid value does not come back on
				// the next post and overwrite the box again.
				JSUtil.ExecuteBlock(this,"increasearea_main.action=\"increasearea_main.aspx\"");
			}
		}

		#endregion

		#region DealWithPrint		
		//*******************************************************************
		//	这是对打印进行分别处理的函数
		//*******************************************************************
		private void DealWithPrint()
		{
			// Validation comes first because the checks and SetParameters call int.Parse on
			// txtMonth2 with no fallback, and InspectData is what makes sure that box is filled.
			if(!InspectData())
			{
				return;
			}

			// Index 0 to 3 each map to one report, CR1 to CR4. Any other index, such as -1 when
			// the list is empty, prints nothing and shows no message.
			switch(ddlPrint.SelectedIndex)
			{
				case 0:           //地区
					DoPrint_Area();
					break;
				case 1:			  //地区,产品分市场
					DoPrint_AreaProductID();			
					break;
				case 2:			  //地区,产品类别分市场
					DoPrint_AreaProductClass();
					break;
				case 3:	          //地区,销售员
					DoPrint_AreaSales();
					break;
			}	
		}

		/// <summary>
		/// Area-only layout: checks through XS_Statistics_increasearea, then prints
		/// increasearea_CR1.rpt; when no row is found it shows an alert and stays on the page.
		/// </summary>
		private void DoPrint_Area()
		{
			if(!HaveAreaData())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！！");
				return;
			}

			CrystalDecisions.CrystalReports.Engine.ReportDocument source = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
			// The path is built from the application root, so the report is found wherever the
			// application is mounted in the site.
			source.Load(Server.MapPath(this.Request.ApplicationPath+"/SalesOrder/Statistics/increasearea_CR1.rpt"));
			// SetParameters fills the document it is given and hands back that same object, so the
			// reassignment does not replace the loaded report.
			source=SetParameters(source);
			
			// The filled document has to be in session before the redirect, because
			// Response.Redirect ends this request and nothing after it runs.
			Session["reportSource"]=source;
			
			Response.Redirect( UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}

		/// <summary>
		/// Area with product range: uses XS_Statistics_increasearea_product for the check and
		/// increasearea_CR2.rpt for the report, following the same check, load, fill, store and
		/// redirect order as DoPrint_Area.
		/// </summary>
		private void DoPrint_AreaProductID()
		{
			if(!HaveAreaProductID())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}

			CrystalDecisions.CrystalReports.Engine.ReportDocument source = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
			source.Load(Server.MapPath(this.Request.ApplicationPath+"/SalesOrder/Statistics/increasearea_CR2.rpt"));
			source=SetParameters(source);
			
			Session["reportSource"]=source;
			
			Response.Redirect( UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}

		/// <summary>
		/// Area with product class range: uses XS_Statistics_increasearea_productclass for the
		/// check and increasearea_CR3.rpt for the report, in the same order as the other print
		/// methods.
		/// </summary>
		private void DoPrint_AreaProductClass()
		{
			if(!HaveAreaProductClass())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}

			CrystalDecisions.CrystalReports.Engine.ReportDocument source = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
			source.Load(Server.MapPath(this.Request.ApplicationPath+"/SalesOrder/Statistics/increasearea_CR3.rpt"));
			source=SetParameters(source);
			
			Session["reportSource"]=source;
			
			Response.Redirect( UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}

		/// <summary>
		/// Area with sales ID range: uses XS_Statistics_increasearea_sales for the check and
		/// increasearea_CR4.rpt for the report, in the same order as the other print methods.
		/// </summary>
		private void DoPrint_AreaSales()
		{
			if(!HaveAreaSales())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}

			CrystalDecisions.CrystalReports.Engine.ReportDocument source = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
			source.Load(Server.MapPath(this.Request.ApplicationPath+"/SalesOrder/Statistics/increasearea_CR4.rpt"));
			source=SetParameters(source);
			
			Session["reportSource"]=source;
			
			Response.Redirect( UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}

		/// <summary>
		/// Returns true when the stored procedure gives back at least one row for the entered
		/// ranges; only the first row is read. An error while executing shows the exception message
		/// in an alert and returns false, so the caller's "no data" alert follows it.
		/// </summary>
		private bool HaveAreaData()
		{
			bool exists=false;	
			SqlDataReader myReader;
			SqlCommand myCommand=new SqlCommand("XS_Statistics_increasearea",sqlConnection1);
			myCommand.CommandType=CommandType.StoredProcedure;

			// Area IDs are sent exactly as typed, with no trimming, and an empty start ID is sent
			// as an empty string rather than null.
			myCommand.Parameters.Add("@a_startid",SqlDbType.NVarChar,12);
			myCommand.Parameters["@a_startid"].Value=txtAreaID1.Text;
			myCommand.Parameters.Add("@a_endid",SqlDbType.NVarChar,12);
			myCommand.Parameters["@a_endid"].Value=txtAreaID2.Text;
			myCommand.Parameters.Add("@a_startmonth",SqlDbType.SmallInt);
			// An empty start month becomes 1. For example, an empty start month with an end month
			// of 6 queries months 1 to 6.
			if(txtMonth1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_startmonth"].Value=1;
			}
			else
			{
				myCommand.Parameters["@a_startmonth"].Value=int.Parse(txtMonth1.Text);
			}
			myCommand.Parameters.Add("@a_endmonth",SqlDbType.SmallInt);
			// No fallback here; InspectData has already made sure the end month is filled and
			// passes IVUtil.InspectMonth.
			myCommand.Parameters["@a_endmonth"].Value=int.Parse(txtMonth2.Text);
			myCommand.Parameters.Add("@a_year",SqlDbType.SmallInt);
			// An empty year becomes the current calendar year taken from the server clock.
			if(txtYear1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_year"].Value=DateTime.Now.Year;
			}
			else
			{
				myCommand.Parameters["@a_year"].Value=int.Parse(txtYear1.Text);
			}
			// The connection opens outside the try block, so only errors from ExecuteReader reach
			// the alert below.
			myCommand.Connection.Open();
			
			try
			{
				myReader=myCommand.ExecuteReader();
			}
			catch(Exception ecp)
			{
				// The message text is the exception's own message followed by a fixed hint line.
				JSUtil.Alert(this,ecp.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();	
				return exists;
			}
			// A single Read is enough, since only the presence of a row matters.
			if(myReader.Read())
			{
				exists=true;
			}										
			myReader.Close();
			myCommand.Connection.Close();
			return exists;
		}

		/// <summary>
		/// Same pattern as HaveAreaData, with the product ID range added as two more 12-character
		/// parameters.
		/// </summary>
		private bool HaveAreaProductID()
		{
			bool exists=false;	
			
			SqlDataReader myReader;
			SqlCommand myCommand=new SqlCommand("XS_Statistics_increasearea_product",sqlConnection1);
			myCommand.CommandType=CommandType.StoredProcedure;

			myCommand.Parameters.Add("@a_startid",SqlDbType.NVarChar,12);
			myCommand.Parameters["@a_startid"].Value=txtAreaID1.Text;
			myCommand.Parameters.Add("@a_endid",SqlDbType.NVarChar,12);
			myCommand.Parameters["@a_endid"].Value=txtAreaID2.Text;

			// Product IDs are sent as typed; the end ID is required by InspectData for this
			// layout, while the start ID may be empty.
			myCommand.Parameters.Add("@a_startid_product",SqlDbType.NVarChar,12);
			myCommand.Parameters["@a_startid_product"].Value=txtProductID1.Text;
			myCommand.Parameters.Add("@a_endid_product",SqlDbType.NVarChar,12);
			myCommand.Parameters["@a_endid_product"].Value=txtProductID2.Text;

			myCommand.Parameters.Add("@a_startmonth",SqlDbType.SmallInt);
			if(txtMonth1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_startmonth"].Value=1;
			}
			else
			{
				myCommand.Parameters["@a_startmonth"].Value=int.Parse(txtMonth1.Text);
			}
			myCommand.Parameters.Add("@a_endmonth",SqlDbType.SmallInt);
			myCommand.Parameters["@a_endmonth"].Value=int.Parse(txtMonth2.Text);
			myCommand.Parameters.Add("@a_year",SqlDbType.SmallInt);
			if(txtYear1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_year"].Value=DateTime.Now.Year;
			}
			else
			{
				myCommand.Parameters["@a_year"].Value=int.Parse(txtYear1.Text);
			}
			myCommand.Connection.Open();
			
			try
			{
				myReader=myCommand.ExecuteReader();
			}
			catch(Exception ecp)
			{
				JSUtil.Alert(this,ecp.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();	
				return exists;
			}
			if(myReader.Read())
			{
				exists=true;
			}										
			myReader.Close();
			myCommand.Connection.Close();
			return exists;
		}

		private bool HaveAreaProductClass()
		{
			bool exists=false;	
			
			SqlDataReader myReader;
			SqlCommand myCommand=new SqlCommand("XS_Statistics_increasearea_productclass",sqlConnection1);
			myCommand.CommandType=CommandType.StoredProcedure;

			myCommand.Parameters.Add("@a_startid",SqlDbType.NVarChar,12);
			myCommand.Parameters["@a_startid"].Value=txtAreaID1.Text;
			myCommand.Parameters.Add("@a_endid",SqlDbType.NVarChar,12);
			myCommand.Parameters["@a_endid"].Value=txtAreaID2.Text;
			// Class IDs are declared with a size of 16 characters, where the area and product IDs
			// use 12.
			myCommand.Parameters.Add("@a_startid_productclass",SqlDbType.NVarChar,16);
			myCommand.Parameters["@a_startid_productclass"].Value=txtProductClass1.Text;
			myCommand.Parameters.Add("@a_endid_productclass",SqlDbType.NVarChar,16);
			myCommand.Parameters["@a_endid_productclass"].Value=txtProductClass2.Text;

			myCommand.Parameters.Add("@a_startmonth",SqlDbType.SmallInt);
			if(txtMonth1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_startmonth"].Value=1;
			}
			else
			{
				myCommand.Parameters["@a_startmonth"].Value=int.Parse(txtMonth1.Text);
			}
			myCommand.Parameters.Add("@a_endmonth",SqlDbType.SmallInt);
			myCommand.Parameters["@a_endmonth"].Value=int.Parse(txtMonth2.Text);
			// When the year box is empty this check sends 1900, not the current year.
			myCommand.Parameters.Add("@a_startyear",SqlDbType.SmallInt);
			if(txtYear1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_startyear"].Value=1900;
			}
			else
			{
				myCommand.Parameters["@a_startyear"].Value=int.Parse(txtYear1.Text);
			}
			myCommand.Connection.Open();
			
			try
			{
				myReader=myCommand.ExecuteReader();
			}
			catch(Exception ecp)
			{
				JSUtil.Alert(this,ecp.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();	
				return exists;
			}
			if(myReader.Read())
			{
				exists=true;
			}										
			myReader.Close();
			myCommand.Connection.Close();
			return exists;
		}	

		/// <summary>
		/// Same pattern as HaveAreaProductClass, with the sales ID range in place of the class
		/// range, and also 1900 for an empty year.
		/// </summary>
		private bool HaveAreaSales()
		{
			bool exists=false;	
			SqlDataReader myReader;
			SqlCommand myCommand=new SqlCommand("XS_Statistics_increasearea_sales",sqlConnection1);
			myCommand.CommandType=CommandType.StoredProcedure;

			myCommand.Parameters.Add("@a_startid",SqlDbType.NVarChar,12);
			myCommand.Parameters["@a_startid"].Value=txtAreaID1.Text;
			myCommand.Parameters.Add("@a_endid",SqlDbType.NVarChar,12);
			myCommand.Parameters["@a_endid"].Value=txtAreaID2.Text;
			// Sales IDs also use a size of 16 characters.
			myCommand.Parameters.Add("@a_startid_sales",SqlDbType.NVarChar,16);
			myCommand.Parameters["@a_startid_sales"].Value=txtSalesID1.Text;
			myCommand.Parameters.Add("@a_endid_sales",SqlDbType.NVarChar,16);
			myCommand.Parameters["@a_endid_sales"].Value=txtSalesID2.Text;

			myCommand.Parameters.Add("@a_startmonth",SqlDbType.SmallInt);
			if(txtMonth1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_startmonth"].Value=1;
			}
			else
			{
				myCommand.Parameters["@a_startmonth"].Value=int.Parse(txtMonth1.Text);
			}
			myCommand.Parameters.Add("@a_endmonth",SqlDbType.SmallInt);
			myCommand.Parameters["@a_endmonth"].Value=int.Parse(txtMonth2.Text);
			myCommand.Parameters.Add("@a_startyear",SqlDbType.SmallInt);
			if(txtYear1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_startyear"].Value=1900;
			}
			else
			{
				myCommand.Parameters["@a_startyear"].Value=int.Parse(txtYear1.Text);
			}
			myCommand.Connection.Open();
			
			try
			{
				myReader=myCommand.ExecuteReader();
			}
			catch(Exception ecp)
			{
				JSUtil.Alert(this,ecp.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();	
				return exists;
			}
			if(myReader.Read())
			{
				exists=true;
			}										
			myReader.Close();
			myCommand.Connection.Close();
			return exists;
		}	

        //返打印表格及参数设置-----------------------------------------------------------------
   

		private CrystalDecisions.CrystalReports.Engine.ReportDocument SetParameters(CrystalDecisions.CrystalReports.Engine.ReportDocument source)
		{
			//设置常用打印参数			
			CrystalDecisions.Shared.ParameterValues myParameterValues=new CrystalDecisions.Shared.ParameterValues();
			// Fills the report's parameter fields from the form and returns the same document.
			// myParameterValues is renewed after each ApplyCurrentValues, so every field
			// receives only its own value.
			CrystalDecisions.Shared.ParameterDiscreteValue aParameterDiscreteValue=new CrystalDecisions.Shared.ParameterDiscreteValue();

			//打印者
			string	CSqlRY="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";				
			// Session["uid"] must be set here, since ToString on a missing entry throws. The
			// account name is put into the SQL text with single quotes doubled, and the first
			// column of the first returned row becomes the value of the 打印者 field.
			DBZenberia	CRY=new DBZenberia();
			if(CRY.ExecuteSelectCommand(CSqlRY,"基础信息_岗位编号")>0)
			{ 
				aParameterDiscreteValue.Value=(object)CRY.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			}
			else
			{
				// With no matching row the field gets an empty string, so the report can still be
				// filled.
				aParameterDiscreteValue.Value="";
			}
			myParameterValues.Add(aParameterDiscreteValue);
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(myParameterValues);
			myParameterValues=new CrystalDecisions.Shared.ParameterValues();

			//年度
			CrystalDecisions.Shared.ParameterDiscreteValue parameterDiscreteValuex=new CrystalDecisions.Shared.ParameterDiscreteValue();
			// For an empty year this takes the first four characters of today's short date string
			// and parses them as the year; the other year fallbacks in this file use
			// DateTime.Now.Year instead.
			parameterDiscreteValuex.Value=(object)((this.txtYear1.Text=="")?                            
				int.Parse(System.DateTime.Today.ToShortDateString().Substring(0,4)):
				int.Parse(txtYear1.Text.Trim())
				);
			myParameterValues.Add(parameterDiscreteValuex);						
			source.DataDefinition.ParameterFields["Year"].ApplyCurrentValues(myParameterValues);
			myParameterValues=new CrystalDecisions.Shared.ParameterValues();

			//打印范围
			aParameterDiscreteValue=new CrystalDecisions.Shared.ParameterDiscreteValue();
			// Builds the range caption text from the raw box values, with the same fallbacks as
			// the queries: an empty year shows the current year and an empty start month shows 1.
			// For example, area boxes A01 and A09, an empty year, an empty start month and an end
			// month of 6 give "[地区编号： A01 --  A09][年度：" followed by the current year and then
			// "][月份：1--/6]".
			switch(this.ddlPrint.SelectedIndex)
			{
				// Index 0 mentions only the area range and the period; cases 1 to 3 put their own
				// range in front of the area range.
				case 0:aParameterDiscreteValue.Value=(object)("[地区编号： "+this.txtAreaID1.Text+" --  "+this.txtAreaID2.Text+"]"
					                                     +"[年度："+((this.txtYear1.Text=="")?System.DateTime.Now.Year.ToString():this.txtYear1.Text)
														 +"][月份："+((this.txtMonth1.Text=="")?"1":this.txtMonth1.Text)+"--/"+this.txtMonth2.Text+"]");
					break;
				case 1:aParameterDiscreteValue.Value=(object)("[产品编号： "+this.txtProductID1.Text+" --  "+this.txtProductID2.Text+"]"
					                                     +"[地区编号： "+this.txtAreaID1.Text+" --  "+this.txtAreaID2.Text+"]"
														 +"[年度："+((this.txtYear1.Text=="")?System.DateTime.Now.Year.ToString():this.txtYear1.Text)
														 +"][月份："+((this.txtMonth1.Text=="")?"1":this.txtMonth1.Text)+"--/"+this.txtMonth2.Text+"]");
					break;
				case 2:aParameterDiscreteValue.Value=(object)("[产品类别： "+this.txtProductClass1.Text+" --  "+this.txtProductClass2.Text+"]"
					                                     +"[地区编号： "+this.txtAreaID1.Text+" --  "+this.txtAreaID2.Text+"]"
														 +"[年度："+((this.txtYear1.Text=="")?System.DateTime.Now.Year.ToString():this.txtYear1.Text)
														 +"][月份："+((this.txtMonth1.Text=="")?"1":this.txtMonth1.Text)+"--/"+this.txtMonth2.Text+"]");
					break;
				case 3:aParameterDiscreteValue.Value=(object)("[销售员编号： "+this.txtSalesID1.Text+" --  "+this.txtSalesID2.Text+"]  [地区编号： "+this.txtAreaID1.Text+" --  "+this.txtAreaID2.Text+"]"
					                                     +"[年度："+((this.txtYear1.Text=="")?System.DateTime.Now.Year.ToString():this.txtYear1.Text)
														 +"][月份："+((this.txtMonth1.Text=="")?"1":this.txtMonth1.Text)+"--/"+this.txtMonth2.Text+"]");
					break;
			}
			myParameterValues.Add(aParameterDiscreteValue);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(myParameterValues);
			myParameterValues=new CrystalDecisions.Shared.ParameterValues();

			//参数
			CrystalDecisions.Shared.ParameterDiscreteValue parameterDiscreteValue1=new CrystalDecisions.Shared.ParameterDiscreteValue();
			CrystalDecisions.Shared.ParameterDiscreteValue parameterDiscreteValue2=new CrystalDecisions.Shared.ParameterDiscreteValue();
			parameterDiscreteValue1.Value=this.txtAreaID1.Text;
			parameterDiscreteValue2.Value=this.txtAreaID2.Text;
            myParameterValues.Add(parameterDiscreteValue1);
			// Both area bounds are applied to every layout, each one through its own freshly
			// created ParameterValues.
			source.DataDefinition.ParameterFields["@a_startid"].ApplyCurrentValues(myParameterValues);
			myParameterValues=new CrystalDecisions.Shared.ParameterValues();
			myParameterValues.Add(parameterDiscreteValue2);            
			source.DataDefinition.ParameterFields["@a_endid"].ApplyCurrentValues(myParameterValues);
			myParameterValues=new CrystalDecisions.Shared.ParameterValues();

			// The extra range fields are set only for indexes 1 to 3, matching the parameters that
			// each layout's stored procedure takes; CR1 gets only the shared area, month and year
			// fields from this method.
			if(this.ddlPrint.SelectedIndex==1)
			{
				CrystalDecisions.Shared.ParameterDiscreteValue aParameterDiscreteValue1=new CrystalDecisions.Shared.ParameterDiscreteValue();
				CrystalDecisions.Shared.ParameterDiscreteValue aParameterDiscreteValue2=new CrystalDecisions.Shared.ParameterDiscreteValue();
				aParameterDiscreteValue1.Value=this.txtProductID1.Text;
				aParameterDiscreteValue2.Value=this.txtProductID2.Text;
				myParameterValues.Add(aParameterDiscreteValue1);
				source.DataDefinition.ParameterFields["@a_startid_product"].ApplyCurrentValues(myParameterValues);
				myParameterValues=new CrystalDecisions.Shared.ParameterValues();
				myParameterValues.Add(aParameterDiscreteValue2);            
				source.DataDefinition.ParameterFields["@a_endid_product"].ApplyCurrentValues(myParameterValues);
			}
			else
			{
				if(this.ddlPrint.SelectedIndex==2)
				{
					CrystalDecisions.Shared.ParameterDiscreteValue aParameterDiscreteValue1=new CrystalDecisions.Shared.ParameterDiscreteValue();
					CrystalDecisions.Shared.ParameterDiscreteValue aParameterDiscreteValue2=new CrystalDecisions.Shared.ParameterDiscreteValue();
					aParameterDiscreteValue1.Value=this.txtProductClass1.Text;
					aParameterDiscreteValue2.Value=this.txtProductClass2.Text;
					myParameterValues.Add(aParameterDiscreteValue1);
					source.DataDefinition.ParameterFields["@a_startid_productclass"].ApplyCurrentValues(myParameterValues);
					myParameterValues=new CrystalDecisions.Shared.ParameterValues();
					myParameterValues.Add(aParameterDiscreteValue2);            
					source.DataDefinition.ParameterFields["@a_endid_productclass"].ApplyCurrentValues(myParameterValues);
				}
				else
				{
					if(this.ddlPrint.SelectedIndex==3)
					{
						CrystalDecisions.Shared.ParameterDiscreteValue aParameterDiscreteValue1=new CrystalDecisions.Shared.ParameterDiscreteValue();
						CrystalDecisions.Shared.ParameterDiscreteValue aParameterDiscreteValue2=new CrystalDecisions.Shared.ParameterDiscreteValue();
						aParameterDiscreteValue1.Value=this.txtSalesID1.Text;
						aParameterDiscreteValue2.Value=this.txtSalesID2.Text;
						myParameterValues.Add(aParameterDiscreteValue1);
						source.DataDefinition.ParameterFields["@a_startid_sales"].ApplyCurrentValues(myParameterValues);
						myParameterValues=new CrystalDecisions.Shared.ParameterValues();
						myParameterValues.Add(aParameterDiscreteValue2);            
						source.DataDefinition.ParameterFields["@a_endid_sales"].ApplyCurrentValues(myParameterValues);
					}
				}
			}

			// A separate ParameterValues collection is used for the period fields and renewed
			// after each apply, as above.
			CrystalDecisions.Shared.ParameterValues thisParameterValues=new CrystalDecisions.Shared.ParameterValues();
			CrystalDecisions.Shared.ParameterDiscreteValue aParameterDiscreteValue01=new CrystalDecisions.Shared.ParameterDiscreteValue();
			CrystalDecisions.Shared.ParameterDiscreteValue aParameterDiscreteValue02=new CrystalDecisions.Shared.ParameterDiscreteValue();
			CrystalDecisions.Shared.ParameterDiscreteValue aParameterDiscreteValue03=new CrystalDecisions.Shared.ParameterDiscreteValue();
			// Same fallbacks as the queries: start month 1 and the current year. The year field is
			// named @a_year for every layout, including the two whose checks send @a_startyear.
			aParameterDiscreteValue01.Value=(object)((this.txtMonth1.Text=="")?1:int.Parse(this.txtMonth1.Text));
			aParameterDiscreteValue02.Value=(object)(int.Parse(this.txtMonth2.Text));
			aParameterDiscreteValue03.Value=(object)((this.txtYear1.Text=="")?System.DateTime.Now.Year:int.Parse(this.txtYear1.Text));
			
			thisParameterValues.Add(aParameterDiscreteValue01);
			source.DataDefinition.ParameterFields["@a_startmonth"].ApplyCurrentValues(thisParameterValues);
			thisParameterValues=new CrystalDecisions.Shared.ParameterValues();
			thisParameterValues.Add(aParameterDiscreteValue02);            
			source.DataDefinition.ParameterFields["@a_endmonth"].ApplyCurrentValues(thisParameterValues);
			thisParameterValues=new CrystalDecisions.Shared.ParameterValues();
			thisParameterValues.Add(aParameterDiscreteValue03);            
			source.DataDefinition.ParameterFields["@a_year"].ApplyCurrentValues(thisParameterValues);
			
			// The same document that was passed in is returned, now with all of its parameter
			// fields filled.
			return source;
		}
		
		//	打印表格及参数设置--------------------------------------------------------


		#endregion

		#region EnableText		
		//********************************************************************
		//	这是对数据的合法性进行验证的函数
		//********************************************************************
		private bool InspectData()
		{	
			// Only the end area is required, and it is trimmed before the test; an empty start
			// area is allowed and passed on as an empty string.
			if(txtAreaID2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"结束地区编号不能为空！");
				JSUtil.Focus(this,"document.all.txtAreaID2");
				return false;
			}
		
			// Each layout also requires the end bound of its own extra range. These tests do not
			// trim, so a box holding only spaces passes. Start bounds are never required.
			if(ddlPrint.SelectedIndex==1)  //地区-产品打印
			{
				// On each failure the alert names the missing field and focus moves to that box;
				// the method returns at the first failure, so only one message is shown.
				if(txtProductID2.Text=="")
				{
					JSUtil.Alert(this,"结束产品编号不能为空！");
					JSUtil.Focus(this,"document.all.txtProductID2");
					return false;
				}
			}
			else
			{
				if(ddlPrint.SelectedIndex==2)    //地区-类别
				{
					if(txtProductClass2.Text=="")
					{
						JSUtil.Alert(this,"结束产品类别不能为空！");
						JSUtil.Focus(this,"document.all.txtProductClass2");
						return false;
					}
				}
				else
				{
					if(ddlPrint.SelectedIndex==3)    //地区-销售员
					{
						if(txtSalesID2.Text=="")
						{
							JSUtil.Alert(this,"结束业务员编号不能为空！");
							JSUtil.Focus(this,"document.all.txtSalesID2");
							return false;
						}
					}
				}
			}
			// The end month must be filled in and must pass IVUtil.InspectMonth. A given start
			// month must pass it too, and a given year IVUtil.InspectYear.
			if(txtMonth2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"结束月份不能为空！");
				JSUtil.Focus(this,"document.all.txtMonth2");
				return false;
			}
			if(!IVUtil.InspectMonth(txtMonth2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"月份输入错误！");
				JAUtil.Select(this,"document.all.txtMonth2");
				return false;
			}
			if(txtMonth1.Text!="" && !IVUtil.InspectMonth(txtMonth1.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"月份输入错误！");
				JAUtil.Select(this,"document.all.txtMonth1");
				return false;
			}
			if(txtYear1.Text!="" && !IVUtil.InspectYear(txtYear1.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"年度输入错误！");
				JAUtil.Select(this,"document.all.txtYear1");
				return false;
			}						

			return true;
		}
			
		#endregion	
	
		#region InEnabledProductID
		/// <summary>
		/// Disables and hides all twelve product, class and sales labels and boxes, so each layout
		/// switch starts from the same blank state before its own group is turned back on.
		/// </summary>
		private void InEnabledProductIDClass()
		{
			this.LabProductClass1.Enabled=false;
			this.LabProductClass2.Enabled=false;
			this.LabProductID1.Enabled=false;
			this.LabProductID2.Enabled=false;
			this.LabSalesID1.Enabled=false;
			this.LabSalesID2.Enabled=false;
			this.txtSalesID1.Enabled=false;
			this.txtSalesID2.Enabled=false;
			this.txtProductClass1.Enabled=false;
			this.txtProductClass2.Enabled=false;
			this.txtProductID1.Enabled=false;
			this.txtProductID2.Enabled=false;

			this.LabProductClass1.Visible=false;
			this.LabProductClass2.Visible=false;
			this.LabProductID1.Visible=false;
			this.LabProductID2.Visible=false;
			this.LabSalesID1.Visible=false;
			this.LabSalesID2.Visible=false;
			this.txtSalesID1.Visible=false;
			this.txtSalesID2.Visible=false;
			this.txtProductClass1.Visible=false;
			this.txtProductClass2.Visible=false;
			this.txtProductID1.Visible=false;
			this.txtProductID2.Visible=false;

		}

		/// <summary>
		/// Enables and shows the product ID labels and boxes, used for index 1.
		/// </summary>
		private void EnabledProductID()
		{
			this.LabProductID1.Enabled=true;
			this.LabProductID2.Enabled=true;
			this.txtProductID1.Enabled=true;
			this.txtProductID2.Enabled=true;

			this.LabProductID1.Visible=true;
			this.LabProductID2.Visible=true;
			this.txtProductID1.Visible=true;
			this.txtProductID2.Visible=true;
		}

		/// <summary>
		/// Only makes the product controls visible and leaves them disabled, so the area-only
		/// layout shows them greyed out rather than hiding them.
		/// </summary>
		private void VisibleProductID()
		{
			this.LabProductID1.Visible=true;
			this.LabProductID2.Visible=true;
			this.txtProductID1.Visible=true;
			this.txtProductID2.Visible=true;
		}

		private void EnabledProductClass()
		{		
			this.LabProductClass1.Enabled=true;
			this.LabProductClass2.Enabled=true;
			this.txtProductClass1.Enabled=true;
			this.txtProductClass2.Enabled=true;

			this.LabProductClass1.Visible=true;
			this.LabProductClass2.Visible=true;
			this.txtProductClass1.Visible=true;
			this.txtProductClass2.Visible=true;
		}

		private void EnabledSalesID()
		{
			this.LabSalesID1.Enabled=true;
			this.LabSalesID2.Enabled=true;
			this.txtSalesID1.Enabled=true;
			this.txtSalesID2.Enabled=true;

			this.LabSalesID1.Visible=true;
			this.LabSalesID2.Visible=true;
			this.txtSalesID1.Visible=true;
			this.txtSalesID2.Visible=true;
		}
		#endregion

		#region SelectedIndexChanged事件处理		
		/// <summary>
		/// Each index first resets all three extra groups, then turns on just the one that its
		/// report uses; index 0 shows the product group disabled.
		/// </summary>
		private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// SelectedIndexChanged事件处理程序
			switch(this.ddlPrint.SelectedIndex)
			{
				// Matches the starting layout that increasearea_main_Init sets up.
				case 0:
					InEnabledProductIDClass();
					VisibleProductID();
					break;
				case 1:
					InEnabledProductIDClass();
					EnabledProductID();  //产品编号
					break;
				case 2:
					InEnabledProductIDClass();
					EnabledProductClass();  //产品类别
					break;
				case 3:
					InEnabledProductIDClass();
					EnabledSalesID();  //销售员
					break;
			}
		}
		#endregion

		#region Toolbar1_ButtonClick(在此处放置用户代码以初始化页面)
		//*****************************功能按钮单击时执行的代码***************************************
		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			// Buttons are told apart by the text of sender.ToString(), so a renamed button ID
			// stops matching. The three checks are separate ifs rather than a chain.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this); 
			}		
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				DealWithPrint();
			}
			//帮助
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked for in three steps: a static htm file under the application's
				// help folder, then the shared Help.aspx page if DBUtil.IsHelpExists reports an
				// entry, and otherwise an alert.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Statistics\\increasearea.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/SalesOrder/Statistics/increasearea.htm",250);
				}
				else
				{
					// The key passed here names increasearea.aspx, not this page's own file name.
					if(DBUtil.IsHelpExists("SalesOrder/Statistics/increasearea.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=SalesOrder/Statistics/increasearea.aspx",250);
					}
					else
					{
						// The alert text comes from ZenberiaDataBase.Info with the number 1400.
						ZenberiaDataBase hie=new ZenberiaDataBase();
						JSUtil.Alert(this,hie.Info(1400));					
					}
				}
			}	
		}
		#endregion

		/// <summary>
		/// Runs on every request, including postbacks, before view state is restored, so it sets
		/// the starting layout to match index 0 and attaches the client double-click handler names
		/// to each range box.
		/// </summary>
		private void increasearea_main_Init(object sender, System.EventArgs e)
		{
			//在双击时找到相应的编码
			this.txtAreaID1.Attributes.Add("OnDblClick","DblClickAreaID()");
			this.txtAreaID2.Attributes.Add("OnDblClick","DblClickAreaID()");
			this.txtProductID1.Attributes.Add("OnDblClick","DblClickProductID()");
			this.txtProductID2.Attributes.Add("OnDblClick","DblClickProductID()");
			this.txtProductClass1.Attributes.Add("OnDblClick","DblClickProductClass()");
			this.txtProductClass2.Attributes.Add("OnDblClick","DblClickProductClass()");
			this.txtSalesID1.Attributes.Add("OnDblClick","DblClickSalesID()");
			this.txtSalesID2.Attributes.Add("OnDblClick","DblClickSalesID()");

			// Reset first and then show the product boxes, the same two steps that
			// ddlPrint_SelectedIndexChanged takes for index 0.
			this.InEnabledProductIDClass();
			this.VisibleProductID();
		}		
	}
}
