/*
 * Builds one of three salesperson grading reports from three kinds of input: a salesperson range,
 * an optional product or product-class range, and a year/month range. The index of ddlPrint (0, 1
 * or 2) decides which extra range is shown and checked, which stored procedure tests for data, and
 * which .rpt file is loaded. A print starts from the toolbar OK button or from a request carrying
 * Event=OnEnterPress. DealWithPrint validates the input, the matching Have* method confirms that
 * at least one row exists, and SetParameters fills the report, which is stored in
 * Session["reportSource"] before a redirect to the shared print page. Double-click lookups come
 * back through Session and the clickedid query value, which are handled at the start of every
 * Page_Load.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace brametra.SalesOrder.Print
{
	/// <summary>
	/// printpersonnelgrade_main 的摘要说明。
	/// </summary>
	public class printpersonnelgrade_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtSalesID2;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.TextBox txtSalesID1;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label LabProductID1;
		protected System.Web.UI.WebControls.Label LabProductID2;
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
		/// <summary>
		/// Index 0 reports by salesperson only, index 1 adds a product ID range and index 2 adds a
		/// product class range. DealWithPrint, SetParameters, InspectData and
		/// ddlPrint_SelectedIndexChanged all switch on this index, so a new entry must be handled
		/// in each of them.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlPrint;
		protected System.Web.UI.WebControls.Label LabProductClass1;
		protected System.Web.UI.WebControls.Label LabProductClass2;
		protected System.Web.UI.WebControls.TextBox txtProductClass1;
		protected System.Web.UI.WebControls.TextBox txtProductClass2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Shared by the three Have* methods, each of which opens it before running its stored
		/// procedure and closes it afterwards. The connection string comes from the
		/// BrametraSqlConnectionString app setting.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Lookup results are first copied into the text boxes, and then a print runs if the query
		/// string asks for one.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			Text_OnDlbClick();
			// A request with Event=OnEnterPress prints straight away on load, with no toolbar
			// click.
			if (base.Request.QueryString["Event"]=="OnEnterPress")
			{
				// Resets the form's action to the bare page URL, so the next postback no longer
				// carries Event or clickedid and does not repeat the print or the lookup.
				JSUtil.ExecuteBlock(this,"printpersonnelgrade_main.action=\"printpersonnelgrade_main.aspx\"");
				DealWithPrint();
			}

		}
		/// <summary>
		/// Copies a lookup result into the text box whose control ID arrives as the clickedid query
		/// value. The Session keys PersonnalID, BomID and ClassID are checked in that order, and
		/// each is set to null once used so it is applied only once. If more than one key is set,
		/// the later one overwrites the box, so ClassID wins over BomID and BomID wins over
		/// PersonnalID.
		/// </summary>
		private void Text_OnDlbClick()
		{
			if (Request.QueryString["clickedid"] != null)
			{
				if (Session["PersonnalID"] != null)
				{
					((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["PersonnalID"].ToString().Trim();
					Session["PersonnalID"] = null;
				}

				if (Session["BomID"] != null)
				{
					((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["BomID"].ToString().Trim();
					Session["BomID"] = null;
				}

				if (Session["ClassID"] != null)
				{
					((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["ClassID"].ToString().Trim();
					Session["ClassID"] = null;
				}
				// Same action reset as in Page_Load, so the clickedid value is not acted on again
				// at the next postback.
				JSUtil.ExecuteBlock(this,"printpersonnelgrade_main.action=\"printpersonnelgrade_main.aspx\"");
			}
				
		}

		/// <summary>
		/// Entry point for printing, called from both Page_Load and the OK button. InspectData
		/// shows its own alert and moves focus on failure, so a false result simply ends the print
		/// here.
		/// </summary>
		private void DealWithPrint()
		{
			if (!InspectData())
			{
				return ;
			}
			
			switch (ddlPrint.SelectedIndex)
			{
				//按销售员统计销售人员考核系数表――打印程序
				case 0:
					DoPrint_Sales();
					break;
				//按销售员/产品统计销售人员考核系数表――打印程序
				case 1:
					DoPrint_SalesProductID();
					break;
				//按销售员/品类统计销售人员考核系数表――打印程序
				case 2:
					DoPrint_SalesProductClass();
					break;
				// An index outside 0–2 prints nothing and shows no message.
				default:
					break;
			}
		}

		/// <summary>
		/// Reports by salesperson only. When XS_Print_printpersonnelgrade returns no rows for the
		/// range, the user is alerted and no report is created.
		/// </summary>
		private void DoPrint_Sales()
		{
			if (!HaveSalesData())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！！");
				return ;
			}
			
			CrystalDecisions.CrystalReports.Engine.ReportDocument reportSource = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
			// The .rpt path is resolved from the application root, so the file must sit under
			// SalesOrder/Print of the deployed site.
			reportSource.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Print/printpersonnelgrade_CR1.rpt"));
			reportSource = this.SetParameters(reportSource);
			// The filled report reaches the common print page through Session["reportSource"]. It
			// must be stored before the redirect, because Response.Redirect(url) ends the current
			// response.
			Session["reportSource"] = reportSource;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}

		/// <summary>
		/// Same flow as DoPrint_Sales, but using the product-range check and
		/// printpersonnelgrade_CR2.rpt.
		/// </summary>
		private void DoPrint_SalesProductID()
		{
			if (!HaveSalesProductID())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return ;
			}
			
			CrystalDecisions.CrystalReports.Engine.ReportDocument reportSource = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
			reportSource.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Print/printpersonnelgrade_CR2.rpt"));
			reportSource = this.SetParameters(reportSource);
			Session["reportSource"] = reportSource;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}

		/// <summary>
		/// Same flow as DoPrint_Sales, but using the product-class check and
		/// printpersonnelgrade_CR3.rpt.
		/// </summary>
		private void DoPrint_SalesProductClass()
		{
			if (!HaveSalesProductClass())
			{
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return ;
			}
			
			CrystalDecisions.CrystalReports.Engine.ReportDocument reportSource = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
			reportSource.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Print/printpersonnelgrade_CR3.rpt"));
			reportSource = this.SetParameters(reportSource);
			Session["reportSource"] = reportSource;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}

		/// <summary>
		/// Returns true when XS_Print_printpersonnelgrade yields at least one row for the current
		/// inputs. The date parameters get the same defaults that SetParameters later gives the
		/// report, so the check and the printed report cover the same range.
		/// </summary>
		private bool HaveSalesData()
		{
			bool FillOK = false;
			SqlDataReader dr;

			SqlCommand myCommand = new SqlCommand("XS_Print_printpersonnelgrade",sqlConnection1);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add("@a_startid",SqlDbType.NVarChar,8);
			myCommand.Parameters["@a_startid"].Value = this.txtSalesID1.Text;
						
			myCommand.Parameters.Add("@a_endid",SqlDbType.NVarChar,8);
			myCommand.Parameters["@a_endid"].Value = this.txtSalesID2.Text;
						
			myCommand.Parameters.Add("@a_startmonth",SqlDbType.SmallInt);
			// A blank start month becomes 1 and, further down, a blank start year becomes 1900.
			// For example, blank start fields with an end of 2005 / 6 give the range 1900/1 to
			// 2005/6.
			if(this.txtMonth1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_startmonth"].Value = 1;
			}
			else
			{
				myCommand.Parameters["@a_startmonth"].Value = int.Parse(this.txtMonth1.Text);
			}

			myCommand.Parameters.Add("@a_endmonth",SqlDbType.SmallInt);
			// End month and end year have no default. InspectData has already required both and
			// passed them through IVUtil before this code is reached.
			myCommand.Parameters["@a_endmonth"].Value = int.Parse(this.txtMonth2.Text);

			myCommand.Parameters.Add("@a_startyear",SqlDbType.SmallInt);
			if (this.txtYear1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_startyear"].Value = 1900;
			}
			else
			{
				myCommand.Parameters["@a_startyear"].Value = int.Parse(this.txtYear1.Text);
			}
		
			myCommand.Parameters.Add("@a_endyear",SqlDbType.SmallInt);
			myCommand.Parameters["@a_endyear"].Value = int.Parse(this.txtYear2.Text);

			myCommand.Connection.Open();

			try
			{
				dr = myCommand.ExecuteReader();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this , ex.Message.ToString() + "\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return FillOK;
			}

			// Only whether a first row exists matters; the reader is closed without reading any
			// further.
			if (dr.Read())
			{
				FillOK = true;
			}
			
			dr.Close();
			myCommand.Connection.Close();
			return FillOK;
		}

		private bool HaveSalesProductID()
		{
			bool FillOK = false;
			SqlDataReader dr;

			SqlCommand myCommand = new SqlCommand("XS_Print_printpersonnelgrade_product",sqlConnection1);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add("@a_startid",SqlDbType.NVarChar,8);
			myCommand.Parameters["@a_startid"].Value = this.txtSalesID1.Text;
						
			myCommand.Parameters.Add("@a_endid",SqlDbType.NVarChar,8);
			myCommand.Parameters["@a_endid"].Value = this.txtSalesID2.Text;
						
			myCommand.Parameters.Add("@a_startid_product",SqlDbType.NVarChar,20);
			myCommand.Parameters["@a_startid_product"].Value = this.txtProductID1.Text;

			myCommand.Parameters.Add("@a_endid_product",SqlDbType.NVarChar,20);
			myCommand.Parameters["@a_endid_product"].Value = this.txtProductID2.Text;

			myCommand.Parameters.Add("@a_startmonth",SqlDbType.SmallInt);
			if(this.txtMonth1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_startmonth"].Value = 1;
			}
			else
			{
				myCommand.Parameters["@a_startmonth"].Value = int.Parse(this.txtMonth1.Text);
			}

			myCommand.Parameters.Add("@a_endmonth",SqlDbType.SmallInt);
			myCommand.Parameters["@a_endmonth"].Value = int.Parse(this.txtMonth2.Text);

			myCommand.Parameters.Add("@a_startyear",SqlDbType.SmallInt);
			if (this.txtYear1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_startyear"].Value = 1900;
			}
			else
			{
				myCommand.Parameters["@a_startyear"].Value = int.Parse(this.txtYear1.Text);
			}
		
			myCommand.Parameters.Add("@a_endyear",SqlDbType.SmallInt);
			myCommand.Parameters["@a_endyear"].Value = int.Parse(this.txtYear2.Text);

			myCommand.Connection.Open();

			try
			{
				dr = myCommand.ExecuteReader();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this , ex.Message.ToString() + "\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return FillOK;
			}

			if (dr.Read())
			{
				FillOK = true;
			}
			
			dr.Close();
			myCommand.Connection.Close();
			return FillOK;
		}
		private bool HaveSalesProductClass()
		{
			bool FillOK = false;
			SqlDataReader dr;

			SqlCommand myCommand = new SqlCommand("XS_Print_printpersonnelgrade_productclass",sqlConnection1);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add("@a_startid",SqlDbType.NVarChar,8);
			myCommand.Parameters["@a_startid"].Value = this.txtSalesID1.Text;
						
			myCommand.Parameters.Add("@a_endid",SqlDbType.NVarChar,8);
			myCommand.Parameters["@a_endid"].Value = this.txtSalesID2.Text;
						
			myCommand.Parameters.Add("@a_startid_productclass",SqlDbType.NVarChar,16);
			myCommand.Parameters["@a_startid_productclass"].Value = this.txtProductClass1.Text;

			myCommand.Parameters.Add("@a_endid_productclass",SqlDbType.NVarChar,16);
			myCommand.Parameters["@a_endid_productclass"].Value = this.txtProductClass2.Text;

			myCommand.Parameters.Add("@a_startmonth",SqlDbType.SmallInt);
			if(this.txtMonth1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_startmonth"].Value = 1;
			}
			else
			{
				myCommand.Parameters["@a_startmonth"].Value = int.Parse(this.txtMonth1.Text);
			}

			myCommand.Parameters.Add("@a_endmonth",SqlDbType.SmallInt);
			myCommand.Parameters["@a_endmonth"].Value = int.Parse(this.txtMonth2.Text);

			myCommand.Parameters.Add("@a_startyear",SqlDbType.SmallInt);
			if (this.txtYear1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_startyear"].Value = 1900;
			}
			else
			{
				myCommand.Parameters["@a_startyear"].Value = int.Parse(this.txtYear1.Text);
			}
		
			myCommand.Parameters.Add("@a_endyear",SqlDbType.SmallInt);
			myCommand.Parameters["@a_endyear"].Value = int.Parse(this.txtYear2.Text);

			myCommand.Connection.Open();

			try
			{
				dr = myCommand.ExecuteReader();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this , ex.Message.ToString() + "\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return FillOK;
			}

			if (dr.Read())
			{
				FillOK = true;
			}
			
			dr.Close();
			myCommand.Connection.Close();
			return FillOK;
		}

		private CrystalDecisions.CrystalReports.Engine.ReportDocument SetParameters(CrystalDecisions.CrystalReports.Engine.ReportDocument source)
		{
			//定制单据抬头
			CrystalDecisions.Shared.ParameterValues paraValues = new CrystalDecisions.Shared.ParameterValues();    
			CrystalDecisions.Shared.ParameterDiscreteValue paraDiscreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();

			// Looks up the post name of the user held in Session["uid"]. Single quotes in that
			// value are doubled before it is placed into the SQL text.
			string sourceSql = @"select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='" +  Session["uid"].ToString().Replace("'", "''")  + "')";
				
			DBZenberia myDBZenberia=new DBZenberia();
			Int32 iResult ;

			iResult=myDBZenberia.ExecuteSelectCommand(sourceSql,"基础信息_岗位编号");
			// The first column of the first row becomes the Printer heading; if no row matches,
			// the heading is an empty string.
			if ( iResult > 0)
			{
					paraDiscreteValue.Value=myDBZenberia.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString() ; 
			}
			else
			{
					paraDiscreteValue.Value="";   
			}
	
			paraValues.Add(paraDiscreteValue); 
			source.DataDefinition.ParameterFields["Printer"].ApplyCurrentValues(paraValues); 

			//打印范围
			paraValues.Clear();
			// Each parameter gets a fresh ParameterDiscreteValue, and the collection is cleared
			// between fields, so every ApplyCurrentValues call carries exactly one value.
			paraDiscreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();

			// PrintRange is the readable range printed on the report, built from the raw text
			// boxes, so blank start fields show as empty rather than as 1 or 1900. For index 0
			// with IDs A01 and A09 and dates 2004/1 to 2005/6, it reads "[销售员编号： A01--A09][年/月：
			// 2004/1--2005/6]".
			switch(this.ddlPrint.SelectedIndex)
			{
				case 0:
				{
					paraDiscreteValue.Value = "[销售员编号： " + 
						this.txtSalesID1.Text +
						"--"+
						this.txtSalesID2.Text +
						"][年/月： " + 
						this.txtYear1.Text + 
						"/" + 
						this.txtMonth1.Text +
						"--" +
						this.txtYear2.Text + 
						"/" + 
						this.txtMonth2.Text +
						"]"; 
				}
					break;
				case 1:
				{
					paraDiscreteValue.Value = "[产品编号： " + 
						this.txtProductID1.Text +
						"--"+
						this.txtProductID2.Text +
						"][销售员编号： " + 
						this.txtSalesID1.Text +
						"--"+
						this.txtSalesID2.Text +
						"][年/月： " + 
						this.txtYear1.Text + 
						"/" + 
						this.txtMonth1.Text +
						"--" +
						this.txtYear2.Text + 
						"/" + 
						this.txtMonth2.Text +
						"]";
				}
					break;
				case 2:
				{
					paraDiscreteValue.Value = "[产品类别： " +
						this.txtProductClass1.Text +
						"--"+
						this.txtProductClass2.Text +
						"][销售员编号： " + 
						this.txtSalesID1.Text +
						"--"+
						this.txtSalesID2.Text +
						"][年/月： " + 
						this.txtYear1.Text + 
						"/" + 
						this.txtMonth1.Text +
						"--" +
						this.txtYear2.Text + 
						"/" + 
						this.txtMonth2.Text +
						"]";
				}
					break;
			}
			
			paraValues.Add(paraDiscreteValue);   
			source.DataDefinition.ParameterFields["PrintRange"].ApplyCurrentValues(paraValues);
			paraValues.Clear();

			
			
			//销售员ID1
			paraDiscreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
			// The salesperson range is applied to all three reports.
			paraDiscreteValue.Value = this.txtSalesID1.Text;
			paraValues.Add(paraDiscreteValue);
			source.DataDefinition.ParameterFields["@a_startid"].ApplyCurrentValues(paraValues);
			paraValues.Clear();

			paraDiscreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
			paraDiscreteValue.Value = this.txtSalesID2.Text;
			paraValues.Add(paraDiscreteValue);
			source.DataDefinition.ParameterFields["@a_endid"].ApplyCurrentValues(paraValues);
			paraValues.Clear();

			// Only CR2 gets the product range, and only CR3 gets the class range.
			if(this.ddlPrint.SelectedIndex == 1)
			{
				paraDiscreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
				paraDiscreteValue.Value = this.txtProductID1.Text;
				paraValues.Add(paraDiscreteValue);
				source.DataDefinition.ParameterFields["@a_startid_product"].ApplyCurrentValues(paraValues);
				paraValues.Clear();

				paraDiscreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
				paraDiscreteValue.Value = this.txtProductID2.Text;
				paraValues.Add(paraDiscreteValue);
				source.DataDefinition.ParameterFields["@a_endid_product"].ApplyCurrentValues(paraValues);

			}
			else if (this.ddlPrint.SelectedIndex == 2)
			{
				paraDiscreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
				paraDiscreteValue.Value = this.txtProductClass1.Text;
				paraValues.Add(paraDiscreteValue);
				source.DataDefinition.ParameterFields["@a_startid_productclass"].ApplyCurrentValues(paraValues);
				paraValues.Clear();

				paraDiscreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
				paraDiscreteValue.Value = this.txtProductClass2.Text;
				paraValues.Add(paraDiscreteValue);
				source.DataDefinition.ParameterFields["@a_endid_productclass"].ApplyCurrentValues(paraValues);
			}

			// A new collection replaces the one still holding the last product or class value,
			// because those branches end without calling Clear.
			paraValues = new CrystalDecisions.Shared.ParameterValues();
			CrystalDecisions.Shared.ParameterDiscreteValue sv1 = new CrystalDecisions.Shared.ParameterDiscreteValue();
			CrystalDecisions.Shared.ParameterDiscreteValue sv2 = new CrystalDecisions.Shared.ParameterDiscreteValue();
			CrystalDecisions.Shared.ParameterDiscreteValue sv3 = new CrystalDecisions.Shared.ParameterDiscreteValue();
			CrystalDecisions.Shared.ParameterDiscreteValue sv4 = new CrystalDecisions.Shared.ParameterDiscreteValue();
			// Blank start fields get the same defaults as in the Have* methods (month 1, year
			// 1900), so the report receives the same range that the data check used.
			sv1.Value = this.txtMonth1.Text == "" ? 1 : int.Parse(this.txtMonth1.Text);
			sv2.Value = int.Parse(this.txtMonth2.Text);
			sv3.Value = this.txtYear1.Text == "" ? 1900 : int.Parse(this.txtYear1.Text);
			sv4.Value = int.Parse(this.txtYear2.Text);
			paraValues.Add(sv1);
			source.DataDefinition.ParameterFields["@a_startmonth"].ApplyCurrentValues(paraValues);
			paraValues.Clear();
			paraValues.Add(sv2);
			source.DataDefinition.ParameterFields["@a_endmonth"].ApplyCurrentValues(paraValues);
			paraValues.Clear();
			paraValues.Add(sv3);
			source.DataDefinition.ParameterFields["@a_startyear"].ApplyCurrentValues(paraValues);
			paraValues.Clear();
			paraValues.Add(sv4);
			source.DataDefinition.ParameterFields["@a_endyear"].ApplyCurrentValues(paraValues);
			return source;
		}




		/// <summary>
		/// Checks the required fields in a fixed order and stops at the first failure, alerting and
		/// moving focus or selection to the box at fault. End salesperson, end year and end month
		/// are always required, while end product ID or end class is required only for index 1 or
		/// 2. Start year and start month are optional, but when filled in they must pass
		/// IVUtil.InspectYear and IVUtil.InspectMonth.
		/// </summary>
		private bool InspectData()
		{
			if(this.txtSalesID2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this , "结束业务员编号不能为空！");
				JSUtil.Focus(this , "document.all.txtSalesID2");
				return false;
			}
			if (ddlPrint.SelectedIndex == 1)
			{
				if (this.txtProductID2.Text=="")
				{
					JSUtil.Alert(this , "结束产品编号不能为空！");
					JSUtil.Focus(this,"document.all.txtProductID2");
					return false;
				}
			}
			else if (ddlPrint.SelectedIndex == 2)
			{
				if (this.txtProductClass2.Text=="")
				{
					JSUtil.Alert(this , "结束产品类别不能为空！");
					JSUtil.Focus(this,"document.all.txtProductClass2");
					return false;
				}
			}
			if (this.txtYear2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this , "结束年份不能为空！");
				JSUtil.Focus(this , "document.all.txtYear2");
				return false;
			}
			if (!IVUtil.InspectYear(this.txtYear2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this , "年份输入错误！");
				JAUtil.Select(this,"document.all.txtYear2");
				return false;
			}
			if (this.txtMonth2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this , "结束月份不能为空！");
				JSUtil.Focus(this , "document.all.txtMonth2");
				return false;
			}
			if (!IVUtil.InspectMonth(this.txtMonth2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this , "月份输入错误！");
				JAUtil.Select(this,"document.all.txtMonth2");
				return false;
			}
			if (this.txtYear1.Text != "" && !IVUtil.InspectYear(this.txtYear1.Text.ToString().Trim()))
			{
				JSUtil.Alert(this , "年份输入错误！");
				JAUtil.Select(this,"document.all.txtYear1");
				return false;
			}
			if (this.txtMonth1.Text != "" && !IVUtil.InspectMonth(this.txtMonth1.Text.ToString().Trim()))
			{
				JSUtil.Alert(this , "月份输入错误！");
				JAUtil.Select(this,"document.all.txtMonth1");
				return false;
			}
			return true;
		}
		/// <summary>
		/// Hides and disables both the product ID and the product class labels and boxes; callers
		/// then reveal only the group that the chosen report needs.
		/// </summary>
		private void InEnabledProductIDClass()
		{
			LabProductClass1.Visible = false;
			LabProductClass2.Visible = false;
			LabProductID1.Visible = false;
			LabProductID2.Visible = false;
			txtProductClass1.Visible = false;
			txtProductClass2.Visible = false;
			txtProductID1.Visible = false;
			txtProductID2.Visible = false;
			LabProductClass1.Enabled = false;
			LabProductClass2.Enabled = false;
			LabProductID1.Enabled = false;
			LabProductID2.Enabled = false;
			txtProductClass1.Enabled = false;
			txtProductClass2.Enabled = false;
			txtProductID1.Enabled = false;
			txtProductID2.Enabled = false;
		}
		private void EnabledProductID()
		{
			LabProductID1.Visible = true;
			LabProductID2.Visible = true;
			txtProductID1.Visible = true;
			txtProductID2.Visible = true;
			LabProductID1.Enabled = true;
			LabProductID2.Enabled = true;
			txtProductID1.Enabled = true;
			txtProductID2.Enabled = true;
		}
		/// <summary>
		/// Shows the product ID fields without enabling them, so for index 0 they stay visible but
		/// cannot be edited.
		/// </summary>
		private void VisibleProductID()
		{
			LabProductID1.Visible = true;
			LabProductID2.Visible = true;
			txtProductID1.Visible = true;
			txtProductID2.Visible = true;
		}
		private void EnabledProductClass()
		{
			LabProductClass1.Visible = true;
			LabProductClass2.Visible = true;
			txtProductClass1.Visible = true;
			txtProductClass2.Visible = true;
			LabProductClass1.Enabled = true;
			LabProductClass2.Enabled = true;
			txtProductClass1.Enabled = true;
			txtProductClass2.Enabled = true;
		}
		#region Web 窗体设计器生成的代码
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
			this.Init += new System.EventHandler(this.printpersonnelgrade_main_Init);

		}
		#endregion
		/// <summary>
		/// Runs on postback when the report type changes. Every optional field is hidden first;
		/// then index 0 shows read-only product ID fields, index 1 enables the product ID range and
		/// index 2 enables the product class range.
		/// </summary>
		private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch (ddlPrint.SelectedIndex)
			{
				case 0:
					this.InEnabledProductIDClass();
					this.VisibleProductID();
					break;
				case 1:
					this.InEnabledProductIDClass();
					this.EnabledProductID();
					break;
				case 2:
					this.InEnabledProductIDClass();
					this.EnabledProductClass();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Buttons are told apart by comparing sender.ToString() with fixed text that includes the
		/// button ID, so a renamed button would no longer match.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return ;
			}
			if (sender.ToString()=="ToolbarButton - btnOK")
			{
				DealWithPrint();  
				return ;
			}
			if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				
				// Help falls back in three steps: first a static page under help/SalesOrder/Print,
				// then a database help entry shown through CommonPage/Help.aspx, and otherwise an
				// alert with the text that ZenberiaDataBase.Info returns for 1400.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\SalesOrder\Print\printpersonnelgrade.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/SalesOrder/Print/printpersonnelgrade.htm",250);
				}
				else
				{			
					if (DBUtil.IsHelpExists("SalesOrder/Print/printpersonnelgrade.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=SalesOrder/Print/printpersonnelgrade.aspx",250);
					}
					else
					{
						ZenberiaDataBase a_ZenberiaDataBase=new ZenberiaDataBase();
						JSUtil.Alert(this , a_ZenberiaDataBase.Info(1400));
					}
				}
				return ;
			}
		}

		/// <summary>
		/// Attaches client-side double-click handlers to the six range boxes, for the lookups whose
		/// results Text_OnDlbClick later copies back. Also sets the starting layout for index 0,
		/// with class fields hidden and product ID fields visible but disabled.
		/// </summary>
		private void printpersonnelgrade_main_Init(object sender, System.EventArgs e)
		{
			this.txtSalesID1.Attributes.Add("OnDblClick","DblClickSalesID()");
			this.txtSalesID2.Attributes.Add("OnDblClick","DblClickSalesID()");
			this.txtProductID1.Attributes.Add("OnDblClick","DblClickProductID()");
			this.txtProductID2.Attributes.Add("OnDblClick","DblClickProductID()");
			this.txtProductClass1.Attributes.Add("OnDblClick","DblClickProductClass()");
			this.txtProductClass2.Attributes.Add("OnDblClick","DblClickProductClass()");

			InEnabledProductIDClass();
			VisibleProductID();
		}



	}
}
