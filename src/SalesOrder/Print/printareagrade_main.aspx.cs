/*
 * An ASP.NET page that collects area, year and month ranges, plus product, product-class or
 * salesperson ranges, then prints one of four Crystal reports picked by ddlPrint. A print starts
 * from the toolbar's OK button or from a request carrying Event=OnEnterPress. DealWithPrint then
 * validates the inputs and dispatches on ddlPrint.SelectedIndex. For each index, a HaveXxx method
 * first runs a stored procedure to check that at least one row exists. The matching DoPrint_Xxx
 * then loads the .rpt file, fills its parameters through SetParameters, stores it in the session
 * and redirects to the common print page. The index values 0 to 3 tie together the procedure, the
 * report file, the range-text layout and the visible input fields, so all four switches must stay
 * in step.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Xml.Xsl;

using DataTransformService;

using CrystalDecisions;
using CrystalDecisions.CrystalReports;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;

namespace brametra.SalesOrder.Print
{
	public class printareagrade_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtAreaID2;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.TextBox txtAreaID1;
		protected System.Web.UI.WebControls.Label Label8;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label LabProductID1;
		protected System.Web.UI.WebControls.Label LabProductID2;
		protected System.Web.UI.WebControls.TextBox txtProductID1;
		protected System.Web.UI.WebControls.TextBox txtProductID2;

		/// <summary>
		/// Shared by all four HaveXxx checks; each check opens it before ExecuteReader and closes
		/// it on both the success and the exception path, so it is closed between checks.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtYear1;
		protected System.Web.UI.WebControls.TextBox txtYear2;
		protected System.Web.UI.WebControls.TextBox txtMonth2;
		protected System.Web.UI.WebControls.TextBox txtMonth1;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		/// <summary>
		/// SelectedIndex 0 to 3 means area only, area plus product ID, area plus product class, and
		/// area plus salesperson. The same numbering is used in DealWithPrint, SetParameters,
		/// InspectData and ddlPrint_SelectedIndexChanged.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlPrint;
		protected System.Web.UI.WebControls.Label LabProductClass1;
		protected System.Web.UI.WebControls.Label LabProductClass2;
		protected System.Web.UI.WebControls.TextBox txtProductClass1;
		protected System.Web.UI.WebControls.TextBox txtProductClass2;
		protected System.Web.UI.WebControls.Label LabSalesID1;
		protected System.Web.UI.WebControls.TextBox txtSalesID1;
		protected System.Web.UI.WebControls.Label LabSalesID2;
		protected System.Web.UI.WebControls.TextBox txtSalesID2;
	
		/// <summary>
		/// Text_OnDlbClick runs on every load, before the print check, so a value brought back in
		/// the session is already in its TextBox when DealWithPrint reads the fields.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			Text_OnDlbClick();
			// A request carrying Event=OnEnterPress prints straight away, with the same validation
			// and dispatch as the toolbar's OK button.
			if(Request.QueryString["Event"]=="OnEnterPress")
			{
				// Resets the client form's action to the bare page URL, so the next postback does
				// not carry this query string and trigger another print.
				JSUtil.ExecuteBlock(this,"printareagrade_main.action=\"printareagrade_main.aspx\"");
				DealWithPrint();
			}
		}

		/// <summary>
		/// Runs only when the query string names a control in clickedid. It copies whichever of the
		/// session values AreaID, PersonnalID, BomID or ClassID is set into that TextBox and trims
		/// it. The value is then cleared so it is used once. If several are set, later ones
		/// overwrite earlier ones, and ClassID wins.
		/// </summary>
		private void Text_OnDlbClick()
		{
			if(Request.QueryString["clickedid"]!=null)
			{
				if(Session["AreaID"]!=null)
				{
					((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["AreaID"].ToString().Trim();
					Session["AreaID"]=null;
				}
				if(Session["PersonnalID"]!=null)
				{
					((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["PersonnalID"].ToString().Trim();
					Session["PersonnalID"]=null;
				}
				if(Session["BomID"]!=null)
				{
					((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["BomID"].ToString().Trim();
					Session["BomID"]=null;
				}
				if(Session["ClassID"]!=null)
				{
					((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["ClassID"].ToString().Trim();
					Session["ClassID"]=null;
				}
				// Like the reset in Page_Load, this drops clickedid from the form's next post so
				// the copy is not repeated.
				JSUtil.ExecuteBlock(this,"printareagrade_main.action=\"printareagrade_main.aspx\"");
			}
		}

		/// <summary>
		/// InspectData must pass before any database call. The HaveXxx checks and SetParameters
		/// call int.Parse on the end year and end month, and InspectData is the step that rejects
		/// them when empty. An index outside 0 to 3 does nothing.
		/// </summary>
		private void DealWithPrint()
		{
			if(!InspectData())
				return;

			switch(ddlPrint.SelectedIndex)
			{
				case 0:
					DoPrint_Area();
					break;
				case 1:
					DoPrint_AreaProductID();
					break;
				case 2:
					DoPrint_AreaProductClass();
					break;
				case 3:
					DoPrint_AreaSales();
					break;
				default:
					break;
			}
		}
	
		/// <summary>
		/// Area-only report. The row check runs first, so an empty range shows an alert and leaves
		/// the page as it is, with no report loaded and no redirect.
		/// </summary>
		private void DoPrint_Area()
		{
			if(!HaveAreaData())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}

			ReportDocument reportDocument=new ReportDocument();
			// The report path is built from the application root, so it resolves to the same file
			// whatever virtual directory the site runs under.
			reportDocument.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Print/printareagrade_CR1.rpt"));
			reportDocument=SetParameters(reportDocument);
			// The loaded ReportDocument is kept in the session under reportSource. It is stored
			// before the redirect, which ends this response.
			Session["reportSource"]=reportDocument;

			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}
	
		/// <summary>
		/// Same flow as DoPrint_Area, with the product-ID row check and the second report file.
		/// </summary>
		private void DoPrint_AreaProductID()
		{
			if(!HaveAreaProductID())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}

			ReportDocument reportDocument=new ReportDocument();
			reportDocument.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Print/printareagrade_CR2.rpt"));
			reportDocument=SetParameters(reportDocument);
			Session["reportSource"]=reportDocument;

			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}
	
		/// <summary>
		/// Same flow as DoPrint_Area, with the product-class row check and the third report file.
		/// </summary>
		private void DoPrint_AreaProductClass()
		{
			if(!HaveAreaProductClass())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}

			ReportDocument reportDocument=new ReportDocument();
			reportDocument.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Print/printareagrade_CR3.rpt"));
			reportDocument=SetParameters(reportDocument);
			Session["reportSource"]=reportDocument;

			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}
	
		/// <summary>
		/// Same flow as DoPrint_Area, with the salesperson row check and the fourth report file.
		/// </summary>
		private void DoPrint_AreaSales()
		{
			if(!HaveAreaSales())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}

			ReportDocument reportDocument=new ReportDocument();
			reportDocument.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Print/printareagrade_CR4.rpt"));
			reportDocument=SetParameters(reportDocument);
			Session["reportSource"]=reportDocument;

			Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
		}

		/// <summary>
		/// Returns true only when the area stored procedure yields at least one row for the entered
		/// area and year/month range. Only the first Read is used, and rows are not counted. The
		/// other three checks follow the same pattern and add their own pair of range parameters.
		/// </summary>
		private bool HaveAreaData()
		{
			bool returnvalue = false;
			SqlDataReader sqlda;
			System.Data.SqlClient.SqlCommand theSqlCommand = new System.Data.SqlClient.SqlCommand("XS_Print_printareagrade",sqlConnection1);
			theSqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
			// Area IDs are passed as Char(12). The same size is used in every check, so the area
			// range is compared the same way in all four modes.
			theSqlCommand.Parameters.Add("@a_startid",System.Data.SqlDbType.Char,12);
			theSqlCommand.Parameters["@a_startid"].Value = txtAreaID1.Text;
			theSqlCommand.Parameters.Add("@a_endid",System.Data.SqlDbType.Char,12);
			theSqlCommand.Parameters["@a_endid"].Value = txtAreaID2.Text;
			theSqlCommand.Parameters.Add("@a_startmonth",System.Data.SqlDbType.Int);
			// An empty start month becomes 1 and an empty start year becomes 1900. With both start
			// boxes empty and an end of year Y, month M, the procedure receives 1900/1 to Y/M.
			// SetParameters applies the same defaults, so the row check and the printed report see
			// the same range.
			if(txtMonth1.Text.ToString().Equals(""))
			{
				theSqlCommand.Parameters["@a_startmonth"].Value = 1;
			}
			else
			{
				theSqlCommand.Parameters["@a_startmonth"].Value = int.Parse(txtMonth1.Text);
			}
			theSqlCommand.Parameters.Add("@a_endmonth",System.Data.SqlDbType.Int);
			// The end month and end year are always parsed with no empty check here; InspectData
			// has already required both to be filled.
			theSqlCommand.Parameters["@a_endmonth"].Value = int.Parse(txtMonth2.Text);
			theSqlCommand.Parameters.Add("@a_startyear",System.Data.SqlDbType.Int);
			if(txtYear1.Text.ToString().Equals(""))
			{
				theSqlCommand.Parameters["@a_startyear"].Value = 1900;
			}
			else
			{
				theSqlCommand.Parameters["@a_startyear"].Value = int.Parse(txtYear1.Text);
			}
			theSqlCommand.Parameters.Add("@a_endyear",System.Data.SqlDbType.Int);
			theSqlCommand.Parameters["@a_endyear"].Value = int.Parse(txtYear2.Text);

			// The connection opens outside the try, so only a failure of ExecuteReader itself is
			// reported through the alert below.
			theSqlCommand.Connection.Open();
			try
			{
				sqlda = theSqlCommand.ExecuteReader();
			}
			catch(System.Exception ex)
			{
				// On failure, the exception message is shown with a hint to check that the stored
				// procedure exists. The method returns false, so the caller shows its own no-data
				// alert too.
				JSUtil.Alert(this,ex.Message.ToString() + "\n" + "请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return returnvalue;
			}
			// One successful Read is enough to decide; the reader is closed before the connection.
			if (sqlda.Read())
			{
				returnvalue = true;
			}
			sqlda.Close();
			theSqlCommand.Connection.Close();
			return returnvalue;
		}

		/// <summary>
		/// Product-ID variant of HaveAreaData, adding the product range on top of the area and date
		/// parameters.
		/// </summary>
		private bool HaveAreaProductID()
		{
			bool returnvalue = false;
			SqlDataReader sqlda;
			System.Data.SqlClient.SqlCommand theSqlCommand = new System.Data.SqlClient.SqlCommand("XS_Print_printareagrade_product",sqlConnection1);
			theSqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
			theSqlCommand.Parameters.Add("@a_startid",System.Data.SqlDbType.Char,12);
			theSqlCommand.Parameters["@a_startid"].Value = txtAreaID1.Text;
			theSqlCommand.Parameters.Add("@a_endid",System.Data.SqlDbType.Char,12);
			theSqlCommand.Parameters["@a_endid"].Value = txtAreaID2.Text;
			// Product IDs are Char(20), the widest of the range parameters.
			theSqlCommand.Parameters.Add("@a_startid_product",System.Data.SqlDbType.Char,20);
			theSqlCommand.Parameters["@a_startid_product"].Value = txtProductID1.Text;
			theSqlCommand.Parameters.Add("@a_endid_product",System.Data.SqlDbType.Char,20);
			theSqlCommand.Parameters["@a_endid_product"].Value = txtProductID2.Text;
			theSqlCommand.Parameters.Add("@a_startmonth",System.Data.SqlDbType.Int);
			if(txtMonth1.Text.ToString().Equals(""))
			{
				theSqlCommand.Parameters["@a_startmonth"].Value = 1;
			}
			else
			{
				theSqlCommand.Parameters["@a_startmonth"].Value = int.Parse(txtMonth1.Text);
			}
			theSqlCommand.Parameters.Add("@a_endmonth",System.Data.SqlDbType.Int);
			theSqlCommand.Parameters["@a_endmonth"].Value = int.Parse(txtMonth2.Text);
			theSqlCommand.Parameters.Add("@a_startyear",System.Data.SqlDbType.Int);
			if(txtYear1.Text.ToString().Equals(""))
			{
				theSqlCommand.Parameters["@a_startyear"].Value = 1900;
			}
			else
			{
				theSqlCommand.Parameters["@a_startyear"].Value = int.Parse(txtYear1.Text);
			}
			theSqlCommand.Parameters.Add("@a_endyear",System.Data.SqlDbType.Int);
			theSqlCommand.Parameters["@a_endyear"].Value = int.Parse(txtYear2.Text);

			theSqlCommand.Connection.Open();
			try
			{
				sqlda = theSqlCommand.ExecuteReader();
			}
			catch(System.Exception ex)
			{
				JSUtil.Alert(this,ex.Message.ToString() + "\n" + "请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return returnvalue;
			}
			if (sqlda.Read())
			{
				returnvalue = true;
			}
			sqlda.Close();
			theSqlCommand.Connection.Close();
			return returnvalue;
		}
	
		/// <summary>
		/// Product-class variant of HaveAreaData.
		/// </summary>
		private bool HaveAreaProductClass()
		{
			bool returnvalue = false;
			SqlDataReader sqlda;
			System.Data.SqlClient.SqlCommand theSqlCommand = new System.Data.SqlClient.SqlCommand("XS_Print_printareagrade_productclass",sqlConnection1);
			theSqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
			theSqlCommand.Parameters.Add("@a_startid",System.Data.SqlDbType.Char,12);
			theSqlCommand.Parameters["@a_startid"].Value = txtAreaID1.Text;
			theSqlCommand.Parameters.Add("@a_endid",System.Data.SqlDbType.Char,12);
			theSqlCommand.Parameters["@a_endid"].Value = txtAreaID2.Text;
			// Product classes are Char(16).
			theSqlCommand.Parameters.Add("@a_startid_productclass",System.Data.SqlDbType.Char,16);
			theSqlCommand.Parameters["@a_startid_productclass"].Value = txtProductClass1.Text;
			theSqlCommand.Parameters.Add("@a_endid_productclass",System.Data.SqlDbType.Char,16);
			theSqlCommand.Parameters["@a_endid_productclass"].Value = txtProductClass2.Text;
			theSqlCommand.Parameters.Add("@a_startmonth",System.Data.SqlDbType.Int);
			if(txtMonth1.Text.ToString().Equals(""))
			{
				theSqlCommand.Parameters["@a_startmonth"].Value = 1;
			}
			else
			{
				theSqlCommand.Parameters["@a_startmonth"].Value = int.Parse(txtMonth1.Text);
			}
			theSqlCommand.Parameters.Add("@a_endmonth",System.Data.SqlDbType.Int);
			theSqlCommand.Parameters["@a_endmonth"].Value = int.Parse(txtMonth2.Text);
			theSqlCommand.Parameters.Add("@a_startyear",System.Data.SqlDbType.Int);
			if(txtYear1.Text.ToString().Equals(""))
			{
				theSqlCommand.Parameters["@a_startyear"].Value = 1900;
			}
			else
			{
				theSqlCommand.Parameters["@a_startyear"].Value = int.Parse(txtYear1.Text);
			}
			theSqlCommand.Parameters.Add("@a_endyear",System.Data.SqlDbType.Int);
			theSqlCommand.Parameters["@a_endyear"].Value = int.Parse(txtYear2.Text);

			theSqlCommand.Connection.Open();
			try
			{
				sqlda = theSqlCommand.ExecuteReader();
			}
			catch(System.Exception ex)
			{
				JSUtil.Alert(this,ex.Message.ToString() + "\n" + "请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return returnvalue;
			}
			if (sqlda.Read())
			{
				returnvalue = true;
			}
			sqlda.Close();
			theSqlCommand.Connection.Close();
			return returnvalue;
		}
	
		/// <summary>
		/// Salesperson variant of HaveAreaData.
		/// </summary>
		private bool HaveAreaSales()
		{
			bool returnvalue = false;
			SqlDataReader sqlda;
			System.Data.SqlClient.SqlCommand theSqlCommand = new System.Data.SqlClient.SqlCommand("XS_Print_printareagrade_sales",sqlConnection1);
			theSqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
			theSqlCommand.Parameters.Add("@a_startid",System.Data.SqlDbType.Char,12);
			theSqlCommand.Parameters["@a_startid"].Value = txtAreaID1.Text;
			theSqlCommand.Parameters.Add("@a_endid",System.Data.SqlDbType.Char,12);
			theSqlCommand.Parameters["@a_endid"].Value = txtAreaID2.Text;
			// Salesperson IDs are Char(16), the same size as product classes.
			theSqlCommand.Parameters.Add("@a_startid_sales",System.Data.SqlDbType.Char,16);
			theSqlCommand.Parameters["@a_startid_sales"].Value = txtSalesID1.Text;
			theSqlCommand.Parameters.Add("@a_endid_sales",System.Data.SqlDbType.Char,16);
			theSqlCommand.Parameters["@a_endid_sales"].Value = txtSalesID2.Text;
			theSqlCommand.Parameters.Add("@a_startmonth",System.Data.SqlDbType.Int);
			if(txtMonth1.Text.ToString().Equals(""))
			{
				theSqlCommand.Parameters["@a_startmonth"].Value = 1;
			}
			else
			{
				theSqlCommand.Parameters["@a_startmonth"].Value = int.Parse(txtMonth1.Text);
			}
			theSqlCommand.Parameters.Add("@a_endmonth",System.Data.SqlDbType.Int);
			theSqlCommand.Parameters["@a_endmonth"].Value = int.Parse(txtMonth2.Text);
			theSqlCommand.Parameters.Add("@a_startyear",System.Data.SqlDbType.Int);
			if(txtYear1.Text.ToString().Equals(""))
			{
				theSqlCommand.Parameters["@a_startyear"].Value = 1900;
			}
			else
			{
				theSqlCommand.Parameters["@a_startyear"].Value = int.Parse(txtYear1.Text);
			}
			theSqlCommand.Parameters.Add("@a_endyear",System.Data.SqlDbType.Int);
			theSqlCommand.Parameters["@a_endyear"].Value = int.Parse(txtYear2.Text);

			theSqlCommand.Connection.Open();
			try
			{
				sqlda = theSqlCommand.ExecuteReader();
			}
			catch(System.Exception ex)
			{
				JSUtil.Alert(this,ex.Message.ToString() + "\n" + "请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return returnvalue;
			}
			if (sqlda.Read())
			{
				returnvalue = true;
			}
			sqlda.Close();
			theSqlCommand.Connection.Close();
			return returnvalue;
		}

		/// <summary>
		/// Fills the report's parameter fields and returns the same ReportDocument it was given.
		/// Every mode sets Printer, PrintRange, the area range and the four year/month fields. Only
		/// the selected mode also sets its own start and end pair, so each report file needs only
		/// the fields its mode uses. Parameter names must match those defined in the .rpt files
		/// exactly.
		/// </summary>
		private ReportDocument SetParameters(ReportDocument source)
		{
			ParameterValues pvs=new ParameterValues();

//			操作员代码
			ParameterDiscreteValue dpvPonter=new ParameterDiscreteValue();
			// Looks up the name from the position table whose ID is linked to the account in
			// Session["uid"]. Single quotes in the account are doubled before it is placed in the
			// SQL text.
			string strzwmc = "select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";

			DBZenberia thedb = new DBZenberia();
			// A positive result means at least one row came back, and the first column of the
			// first row becomes the Printer value. Otherwise the value is an empty string.
			if(thedb.ExecuteSelectCommand(strzwmc,"基础信息_岗位编号")>0)
			{

				dpvPonter.Value = thedb.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();

			}
			else
			{
				dpvPonter.Value = "";
			}
			pvs.Add(dpvPonter);
			// ApplyCurrentValues takes a collection, so the one ParameterValues object is reused.
			// It is cleared before each later field to avoid handing on earlier values.
			source.DataDefinition.ParameterFields["Printer"].ApplyCurrentValues(pvs);
			
//			打印范围
			ParameterDiscreteValue dpvPrintRange=new ParameterDiscreteValue();

			// Builds the human-readable range shown on the report from the raw box texts. Unlike
			// the numeric parameters, empty start year or month boxes appear here as blanks, not
			// as 1900 or 1. The default case leaves the value unset.
			switch (ddlPrint.SelectedIndex)
			{
				case 0:
					dpvPrintRange.Value="[地区编号： " + txtAreaID1.Text + " --  " + txtAreaID2.Text 
						+ "]" + "[年/月： " 
						+ txtYear1.Text + "/" + txtMonth1.Text 
						+ " --  " 
						+ txtYear2.Text + "/" + txtMonth2.Text + "]";
					break;
				case 1:
					dpvPrintRange.Value="[产品编号： " + txtProductID1.Text + " --  " + txtProductID2.Text 
						+ "]" + "[地区编号： "+ txtAreaID1.Text + " --  " + txtAreaID2.Text 
						+ "]" + "[年/月： " 
						+ txtYear1.Text + "/" + txtMonth1.Text 
						+ " --  " 
						+ txtYear2.Text + "/" + txtMonth2.Text + "]";
					break;
				case 2:
					dpvPrintRange.Value="[产品类别： " + txtProductClass1.Text + " --  " + txtProductClass2.Text 
						+ "]" + "[地区编号： " + txtAreaID1.Text + " --  " + txtAreaID2.Text 
						+ "]" + "[年/月： " 
						+ txtYear1.Text + "/" + txtMonth1.Text 
						+ " --  " 
						+ txtYear2.Text + "/" + txtMonth2.Text + "]";
					break;
				case 3:
					dpvPrintRange.Value="[销售员编号： " + txtSalesID1.Text + " --  " + txtSalesID2.Text  
						+ "]" 
						+ "  [地区编号： "+ txtAreaID1.Text + " --  " + txtAreaID2.Text 
						+ "]" + "[年/月： " 
						+ txtYear1.Text + "/" + txtMonth1.Text 
						+ " --  " 
						+ txtYear2.Text + "/" + txtMonth2.Text + "]";
					break;
				default:
					break;
			}

			// Cleared first, otherwise PrintRange would also receive the Printer value added
			// above.
			pvs.Clear();
			pvs.Add(dpvPrintRange);
			source.DataDefinition.ParameterFields["PrintRange"].ApplyCurrentValues(pvs);

			ParameterDiscreteValue dpvAreaID1=new ParameterDiscreteValue();
			ParameterDiscreteValue dpvAreaID2=new ParameterDiscreteValue();
			dpvAreaID1.Value=txtAreaID1.Text;
			dpvAreaID2.Value=txtAreaID2.Text;
			pvs.Clear();
			pvs.Add(dpvAreaID1);
			// The area range is set for every mode, because all four procedures take @a_startid
			// and @a_endid.
			source.DataDefinition.ParameterFields["@a_startid"].ApplyCurrentValues(pvs);
			pvs.Clear();
			pvs.Add(dpvAreaID2);
			source.DataDefinition.ParameterFields["@a_endid"].ApplyCurrentValues(pvs);

			// Only the selected mode's extra range is applied. The other pairs may not exist in
			// that mode's report file.
			if(ddlPrint.SelectedIndex==1)
			{
				ParameterDiscreteValue dpvProductID1=new ParameterDiscreteValue();
				ParameterDiscreteValue dpvProductID2=new ParameterDiscreteValue();
				dpvProductID1.Value=txtProductID1.Text;
				dpvProductID2.Value=txtProductID2.Text;
				pvs.Clear();
				pvs.Add(dpvProductID1);
				source.DataDefinition.ParameterFields["@a_startid_product"].ApplyCurrentValues(pvs);
				pvs.Clear();
				pvs.Add(dpvProductID2);
				source.DataDefinition.ParameterFields["@a_endid_product"].ApplyCurrentValues(pvs);
			}
			else if(ddlPrint.SelectedIndex==2)
			{
				ParameterDiscreteValue dpvProductClass1=new ParameterDiscreteValue();
				ParameterDiscreteValue dpvProductClass2=new ParameterDiscreteValue();
				dpvProductClass1.Value=txtProductClass1.Text;
				dpvProductClass2.Value=txtProductClass2.Text;
				pvs.Clear();
				pvs.Add(dpvProductClass1);
				source.DataDefinition.ParameterFields["@a_startid_productclass"].ApplyCurrentValues(pvs);
				pvs.Clear();
				pvs.Add(dpvProductClass2);
				source.DataDefinition.ParameterFields["@a_endid_productclass"].ApplyCurrentValues(pvs);
			}
			else if(ddlPrint.SelectedIndex==3)
			{
				ParameterDiscreteValue dpvSalesID1=new ParameterDiscreteValue();
				ParameterDiscreteValue dpvSalesID2=new ParameterDiscreteValue();
				dpvSalesID1.Value=txtSalesID1.Text;
				dpvSalesID2.Value=txtSalesID2.Text;
				pvs.Clear();
				pvs.Add(dpvSalesID1);
				source.DataDefinition.ParameterFields["@a_startid_sales"].ApplyCurrentValues(pvs);
				pvs.Clear();
				pvs.Add(dpvSalesID2);
				source.DataDefinition.ParameterFields["@a_endid_sales"].ApplyCurrentValues(pvs);
			}

			// A second collection for the date fields. Each value is cleared and re-added in turn,
			// so every field receives exactly one value.
			ParameterValues pvs1=new ParameterValues();
			ParameterDiscreteValue dpvStartMonth=new ParameterDiscreteValue();
			ParameterDiscreteValue dpvEndMonth=new ParameterDiscreteValue();
			ParameterDiscreteValue dpvStartYear=new ParameterDiscreteValue();
			ParameterDiscreteValue dpvEndYear=new ParameterDiscreteValue();
			// Same defaults as the HaveXxx checks: an empty start month gives 1 and an empty start
			// year gives 1900. The end values are parsed as entered.
			dpvStartMonth.Value=(txtMonth1.Text==""?1:int.Parse(txtMonth1.Text));
			dpvEndMonth.Value=int.Parse(txtMonth2.Text);
			dpvStartYear.Value=(txtYear1.Text==""?1900:int.Parse(txtYear1.Text));
			dpvEndYear.Value=int.Parse(txtYear2.Text);
			pvs1.Add(dpvStartMonth);
			source.DataDefinition.ParameterFields["@a_startmonth"].ApplyCurrentValues(pvs1);
			pvs1.Clear();
			pvs1.Add(dpvEndMonth);
			source.DataDefinition.ParameterFields["@a_endmonth"].ApplyCurrentValues(pvs1);
			pvs1.Clear();
			pvs1.Add(dpvStartYear);
			source.DataDefinition.ParameterFields["@a_startyear"].ApplyCurrentValues(pvs1);
			pvs1.Clear();
			pvs1.Add(dpvEndYear);
			source.DataDefinition.ParameterFields["@a_endyear"].ApplyCurrentValues(pvs1);
				
			// The caller assigns this back to its own variable; it is the same object that was
			// passed in.
			return source;
		}

		/// <summary>
		/// Stops at the first failed rule, alerts, and moves the cursor to the offending box.
		/// Required: end area, the selected mode's end ID, end year and end month. The start fields
		/// may be empty, because the HaveXxx checks and SetParameters supply defaults. A start year
		/// or month is checked only when it is filled.
		/// </summary>
		private bool InspectData()
		{
			// 序号:1
			if (txtAreaID2.Text.ToString().Trim() == "")
			{
				JSUtil.Alert(this,"结束地区编号不能为空！");
				JSUtil.Focus(this,"document.all.txtAreaID2");
				return false;
			}
			// 序号:2
			if(ddlPrint.SelectedIndex==1)
			{
				if(txtProductID2.Text=="")
				{
					JSUtil.Alert(this,"结束产品编号不能为空！");
					JSUtil.Focus(this,"document.all.txtProductID2");
					return false;
				}
			}
			else if(ddlPrint.SelectedIndex==2)
			{
				if(txtProductClass2.Text=="")
				{
					JSUtil.Alert(this,"结束产品类别不能为空！");
					JSUtil.Focus(this,"document.all.txtProductClass2");
					return false;
				}
			}
			else if(ddlPrint.SelectedIndex==3)
			{
				if(txtSalesID2.Text=="")
				{
					JSUtil.Alert(this,"结束业务员编号不能为空！");
					JSUtil.Focus(this,"document.all.txtSalesID2");
					return false;
				}
			}

			// 序号:3
			if (txtYear2.Text.ToString().Trim() == "")
			{
				JSUtil.Alert(this,"结束年份不能为空！");
				JSUtil.Focus(this,"document.all.txtYear2");
				return false;
			}

			// A filled but badly formed end year is selected, not just focused, so typing replaces
			// it.
			if (!IVUtil.InspectYear(txtYear2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"年份输入错误！");
				JAUtil.Select(this,"document.all.txtYear2");
				return false;
			}

			// 序号:4
			if (txtMonth2.Text.ToString().Trim() == "")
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

			// The start year is optional. It is checked only when the box is not empty; an empty
			// box later becomes 1900.
			if (txtYear1.Text != "" && !IVUtil.InspectYear(txtYear1.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"年份输入错误！");
				JAUtil.Select(this,"document.all.txtYear1");
				return false;
			}

			// The start month is optional. It is checked only when the box is not empty; an empty
			// box later becomes 1.
			if (txtMonth1.Text != "" && !IVUtil.InspectMonth(txtMonth1.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"月份输入错误！");
				JAUtil.Select(this,"document.all.txtMonth1");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Disables and hides every mode-specific label and TextBox. The mode handlers call this
		/// first and then show only their own set, so no fields from an earlier mode remain.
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
		/// Shows and enables the product-ID pair for mode 1.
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
		/// Shows the product-ID pair without enabling it. After InEnabledProductIDClass, mode 0
		/// displays these boxes greyed out.
		/// </summary>
		private void VisibleProductID()
		{
			this.LabProductID1.Visible=true;
			this.LabProductID2.Visible=true;
			this.txtProductID1.Visible=true;
			this.txtProductID2.Visible=true;
		}

		/// <summary>
		/// Shows and enables the product-class pair for mode 2.
		/// </summary>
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

		/// <summary>
		/// Shows and enables the salesperson pair for mode 3.
		/// </summary>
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

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent wires the handlers, including printareagrade_main_Init, before
		/// base.OnInit raises the Init event. Reversing these two calls would leave that handler
		/// unattached for Init.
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
			this.Init += new System.EventHandler(this.printareagrade_main_Init);

		}
		#endregion

		/// <summary>
		/// The clicked button is found from the sender's ToString text, so these strings must match
		/// the toolbar button IDs exactly.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				// OK goes through the same DealWithPrint path as the OnEnterPress request in
				// Page_Load.
				DealWithPrint();
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help prefers a static page under help; next it tries a database-registered help
				// entry shown through CommonPage/Help.aspx. Failing both, it alerts with message
				// 1400.
				if(File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\SalesOrder\\Print\\printareagrade.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/SalesOrder/Print/printareagrade.htm",250);
				}
				else if(DBUtil.IsHelpExists("SalesOrder/Print/printareagrade.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=SalesOrder/Print/printareagrade.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}
		}

		/// <summary>
		/// Each change hides all mode-specific fields, then shows the set for the new mode. Index 0
		/// reuses the same greyed-out product-ID view that printareagrade_main_Init sets up.
		/// </summary>
		private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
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
				case 3:
					InEnabledProductIDClass();
					EnabledSalesID();
					break;
				default :
					break;
			}
		}

		/// <summary>
		/// Adds client double-click handlers to every range box; each pair calls the script
		/// function for its kind of value. Ends by applying the mode 0 field layout, so a fresh
		/// page matches the first ddlPrint entry.
		/// </summary>
		private void printareagrade_main_Init(object sender, System.EventArgs e)
		{
			txtAreaID1.Attributes.Add("OnDblClick","DblClickAreaID()");
			txtAreaID2.Attributes.Add("OnDblClick","DblClickAreaID()");
			txtProductID1.Attributes.Add("OnDblClick","DblClickProductID()");
			txtProductID2.Attributes.Add("OnDblClick","DblClickProductID()");
			txtProductClass1.Attributes.Add("OnDblClick","DblClickProductClass()");
			txtProductClass2.Attributes.Add("OnDblClick","DblClickProductClass()");
			txtSalesID1.Attributes.Add("OnDblClick","DblClickSalesID()");
			txtSalesID2.Attributes.Add("OnDblClick","DblClickSalesID()");

			// Init runs on postbacks too, so this hide-and-show happens each request before
			// ddlPrint_SelectedIndexChanged applies the chosen mode's layout.
			InEnabledProductIDClass();
			VisibleProductID();
		}
	}
}
