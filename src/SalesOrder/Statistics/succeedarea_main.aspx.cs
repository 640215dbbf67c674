/*
 * Builds a sales-statistics-by-area report page whose report type comes from ddlPrint: area only,
 * area plus product, area plus product class, or area plus salesperson. A print request, from the
 * toolbar OK button or from a query string Event of OnEnterPress, passes through InspectData, then
 * through one Have* method that runs a stored procedure and checks it returns at least one row.
 * Only then is a Crystal Reports file loaded and filled by SetParameters. The configured report is
 * stored in Session["reportSource"] and the browser is redirected to the shared print page. The
 * Have* methods and SetParameters read the same text boxes and apply the same defaults for blank
 * start month and year, so the check query and the report use the same range.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using DataTransformService;
namespace brametra.SalesOrder.Statistics
{
	/// <summary>
	/// succeedarea_main 的摘要说明。
	/// </summary>
	public class succeedarea_main : System.Web.UI.Page
	{
		/// <summary>
		/// Created when the page object is built, from the BrametraSqlConnectionString app setting.
		/// Each Have* method opens it and closes it again, so it is closed between calls and
		/// carries no state from one request to the next.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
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
		protected System.Web.UI.WebControls.TextBox txtYear2;
		protected System.Web.UI.WebControls.TextBox txtMonth2;
		protected System.Web.UI.WebControls.TextBox txtMonth1;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		/// <summary>
		/// The selected index, 0 to 3, picks the report file, the existence-check procedure, the
		/// required end field in InspectData, the range text and the extra parameters in
		/// SetParameters, and which extra text boxes are shown.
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
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;


		/// <summary>
		/// Runs on every request: first it copies back any value picked from a lookup, then it
		/// prints only when the query string carries Event=OnEnterPress.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			Text_OnDlbClick();
			//*** 响应客户端 OnEnterPress！
			if(Request.QueryString["Event"]=="OnEnterPress")
			{
				// The script points the form's action at the page URL without a query string, so
				// later postbacks do not carry Event=OnEnterPress and do not print again.
				JSUtil.ExecuteBlock(this, "succeedarea_main.action=\"succeedarea_main.aspx\"");
				DealWithPrint();
			}
			
		}

		/// <summary>
		/// When the query string names a clicked control through clickedid, copies whichever of the
		/// four Session keys is set into that TextBox, trimmed. The FindControl result is cast
		/// straight to TextBox, so clickedid must name a TextBox on this page.
		/// </summary>
		private void Text_OnDlbClick()
		{
			if(Request.QueryString["clickedid"]!=null)
			{																		
				if(Session["AreaID"]!=null)
				{
					((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["AreaID"].ToString().Trim();
					// Each key is cleared after use, so a picked value is copied only once and
					// does not overwrite the box again on a later request.
					Session["AreaID"]=null;					
				}
				if(Session["PersonnalID"]!=null)
				{
					((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["PersonnalID"].ToString().Trim();				 
					Session["PersonnalID"]=null;
				}
				if(Session["BomID"]!=null)
				{
					((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["BomID"].ToString().Trim();				 
					Session["BomID"]=null;
				}
				// The four checks run in order, and each writes the same box, so if several keys
				// are set, the last one checked wins. With AreaID "A1" and ClassID "C2" both set,
				// the box ends up holding "C2".
				if(Session["ClassID"]!=null)
				{
					((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["ClassID"].ToString().Trim();				 
					Session["ClassID"]=null;
				}
				JSUtil.ExecuteBlock(this, "succeedarea_main.action=\"succeedarea_main.aspx\"");
			}
		}

		/// <summary>
		/// The only entry point for printing, reached from Page_Load and from the OK toolbar
		/// button. It stops at the first failed input check, then hands off to one DoPrint_* method
		/// according to ddlPrint.
		/// </summary>
		private void DealWithPrint()
		{
			//*** 检验查询条件！
			if(!InspectData())	return;

			// Only indexes 0 to 3 are handled; any other index passes validation but prints
			// nothing.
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
			}

		}

		/// <summary>
		/// The four DoPrint_* methods share the same pattern: check that the matching stored
		/// procedure returns rows, load the matching .rpt file, fill its parameters, store it in
		/// Session, then redirect. If no rows come back, the user gets a message and no report is
		/// loaded.
		/// </summary>
		private void DoPrint_Area()
		{
			if(!HaveAreaData()) 
			{
				JSUtil.Alert(this, "查询条件内无数据可供打印！");
					return;
			}

			ReportDocument cryRpt=new ReportDocument();
			// The report path is built from the application's virtual root, so the .rpt file must
			// sit under SalesOrder/Statistics inside the application.
			cryRpt.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/succeedarea_CR1.rpt"));
			cryRpt=SetParameters(cryRpt);
			// The report is passed on in Session, under the key reportSource, with its parameters
			// already applied.
			Session["reportSource"]=cryRpt;
			// Response.Redirect ends the current response, so nothing after this line runs on this
			// request.
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}

		/// <summary>
		/// Same flow as DoPrint_Area, but it uses the product check and the second report file. It
		/// runs when ddlPrint is at index 1.
		/// </summary>
		private void DoPrint_AreaProductID()
		{
			if(!HaveAreaProductID()) 
			{
				JSUtil.Alert(this, "查询条件内无数据可供打印！");
				return;
			}
			
			ReportDocument cryRpt=new ReportDocument();
			cryRpt.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/succeedarea_CR2.rpt"));
			cryRpt=SetParameters(cryRpt);
			Session["reportSource"]=cryRpt;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}


		/// <summary>
		/// Same flow, for index 2, using the product-class check and the third report file.
		/// </summary>
		private void DoPrint_AreaProductClass()
		{
			if(!HaveAreaProductClass()) 
			{
				JSUtil.Alert(this, "查询条件内无数据可供打印！");
				return;
			}
			
			ReportDocument cryRpt=new ReportDocument();
			cryRpt.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/succeedarea_CR3.rpt"));
			cryRpt=SetParameters(cryRpt);
			Session["reportSource"]=cryRpt;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}


		/// <summary>
		/// Same flow, for index 3, using the salesperson check and the fourth report file.
		/// </summary>
		private void DoPrint_AreaSales()
		{
			if(!HaveAreaSales()) 
			{
				JSUtil.Alert(this, "查询条件内无数据可供打印！");
				return;
			}
			
			ReportDocument cryRpt=new ReportDocument();
			cryRpt.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/succeedarea_CR4.rpt"));
			cryRpt=SetParameters(cryRpt);
			Session["reportSource"]=cryRpt;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}


		#region 查询数据库中的数据 是否存在

		/// <summary>
		/// Runs XS_Statistics_successarea with the area range and the month and year range, and
		/// returns true only if the reader yields at least one row. The other three Have* methods
		/// add one extra start/end pair each; apart from that they match this one line for line.
		/// </summary>
		private bool HaveAreaData()
		{
			bool blnHave=false;
			SqlDataReader dataReader;
			SqlCommand mySqlCommand=new SqlCommand("XS_Statistics_successarea",sqlConnection1);
			mySqlCommand.CommandType=CommandType.StoredProcedure;

			//@a_type，统计查询 的类型；1地区统计；2地区产品统计；3地区产品类别统计；4地区销售员统计
			mySqlCommand.Parameters.Add("@a_type",System.Data.SqlDbType.Char,1);
			// SelectedIndex is zero-based while the procedure's type codes start at 1, so the
			// index is shifted up by one.
			int intIndex=RadioButtonList1.SelectedIndex;
			intIndex++;
			mySqlCommand.Parameters["@a_type"].Value=intIndex.ToString();
			//@a_startid，地区编号
			mySqlCommand.Parameters.Add("@a_startid",System.Data.SqlDbType.NVarChar,12);
			mySqlCommand.Parameters["@a_startid"].Value=txtAreaID1.Text;
			//@a_endid，地区编号
			mySqlCommand.Parameters.Add("@a_endid",System.Data.SqlDbType.NVarChar,12);
			mySqlCommand.Parameters["@a_endid"].Value=txtAreaID2.Text;
			//@a_startmonth，月份(即打印报表的开始月份)
			mySqlCommand.Parameters.Add("@a_startmonth",System.Data.SqlDbType.SmallInt);
			// A blank start month becomes 1 and, below, a blank start year becomes 1900. So with
			// both left empty and an end of year Y, month 6, the range sent is 1900/1 to Y/6.
			if(this.txtMonth1.Text.ToString().Equals(""))
				mySqlCommand.Parameters["@a_startmonth"].Value=1;
			else
				mySqlCommand.Parameters["@a_startmonth"].Value=int.Parse(this.txtMonth1.Text);
			//@a_endmonth
			mySqlCommand.Parameters.Add("@a_endmonth",System.Data.SqlDbType.SmallInt);
			// The end month and end year are parsed without a blank check. They can be parsed here
			// because InspectData already rejected empty or invalid values for them.
			mySqlCommand.Parameters["@a_endmonth"].Value=int.Parse(this.txtMonth2.Text);
			//@a_startyear，年份(即打印报表的开始年份)
			mySqlCommand.Parameters.Add("@a_startyear",System.Data.SqlDbType.SmallInt);
			if(this.txtYear1.Text.ToString().Equals(""))
				mySqlCommand.Parameters["@a_startyear"].Value=1900;
			else
				mySqlCommand.Parameters["@a_startyear"].Value=int.Parse(this.txtYear1.Text);
			//@a_endyear
			mySqlCommand.Parameters.Add("@a_endyear",System.Data.SqlDbType.SmallInt);
			mySqlCommand.Parameters["@a_endyear"].Value=int.Parse(this.txtYear2.Text);


			// The connection is opened before the try, so an exception from Open is not caught
			// here and goes up to the page.
			mySqlCommand.Connection.Open();
			try
			{
				dataReader=mySqlCommand.ExecuteReader();
			}
			catch(Exception ex)
			{
				// When ExecuteReader fails, the message is shown, the connection is closed and
				// false is returned. The caller then also shows its own "no data" message, so the
				// user sees two alerts.
				JSUtil.Alert(this, ex.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return blnHave;
			}
			// Only the first row is read; the result counts nothing beyond whether at least one
			// row exists.
			if (dataReader.Read())
			{
				blnHave=true;
			}
			dataReader.Close();
			mySqlCommand.Connection.Close();

			return blnHave;

		}

		/// <summary>
		/// Differs from HaveAreaData only by the procedure name and the product ID range, sent as
		/// NVarChar(20).
		/// </summary>
		private bool HaveAreaProductID()
		{
			bool blnHave=false;
			SqlDataReader dataReader;
			SqlCommand mySqlCommand=new SqlCommand("XS_Statistics_successarea_product",sqlConnection1);
			mySqlCommand.CommandType=CommandType.StoredProcedure;

			//@a_type，统计查询 的类型；1地区统计；2地区产品统计；3地区产品类别统计；4地区销售员统计
			mySqlCommand.Parameters.Add("@a_type",System.Data.SqlDbType.Char,1);
			int intIndex=RadioButtonList1.SelectedIndex;
			intIndex++;
			mySqlCommand.Parameters["@a_type"].Value=intIndex.ToString();
			//@a_startid，地区编号
			mySqlCommand.Parameters.Add("@a_startid",System.Data.SqlDbType.NVarChar,12);
			mySqlCommand.Parameters["@a_startid"].Value=txtAreaID1.Text;
			//@a_endid，地区编号
			mySqlCommand.Parameters.Add("@a_endid",System.Data.SqlDbType.NVarChar,12);
			mySqlCommand.Parameters["@a_endid"].Value=txtAreaID2.Text;
			//@a_startid_product，产品编号
			mySqlCommand.Parameters.Add("@a_startid_product",System.Data.SqlDbType.NVarChar,20);
			mySqlCommand.Parameters["@a_startid_product"].Value=txtProductID1.Text;
			//@a_endid_product，产品编号
			mySqlCommand.Parameters.Add("@a_endid_product",System.Data.SqlDbType.NVarChar,20);
			mySqlCommand.Parameters["@a_endid_product"].Value=txtProductID2.Text;
			//@a_startmonth，月份(即打印报表的开始月份)
			mySqlCommand.Parameters.Add("@a_startmonth",System.Data.SqlDbType.SmallInt);
			if(this.txtMonth1.Text.ToString().Equals(""))
				mySqlCommand.Parameters["@a_startmonth"].Value=1;
			else
				mySqlCommand.Parameters["@a_startmonth"].Value=int.Parse(this.txtMonth1.Text);
			//@a_endmonth
			mySqlCommand.Parameters.Add("@a_endmonth",System.Data.SqlDbType.SmallInt);
			mySqlCommand.Parameters["@a_endmonth"].Value=int.Parse(this.txtMonth2.Text);
			//@a_startyear，年份(即打印报表的开始年份)
			mySqlCommand.Parameters.Add("@a_startyear",System.Data.SqlDbType.SmallInt);
			if(this.txtYear1.Text.ToString().Equals(""))
				mySqlCommand.Parameters["@a_startyear"].Value=1900;
			else
				mySqlCommand.Parameters["@a_startyear"].Value=int.Parse(this.txtYear1.Text);
			//@a_endyear
			mySqlCommand.Parameters.Add("@a_endyear",System.Data.SqlDbType.SmallInt);
			mySqlCommand.Parameters["@a_endyear"].Value=int.Parse(this.txtYear2.Text);


			mySqlCommand.Connection.Open();
			try
			{
				dataReader=mySqlCommand.ExecuteReader();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this, ex.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return blnHave;
			}
			if (dataReader.Read())
			{
				blnHave=true;
			}
			dataReader.Close();
			mySqlCommand.Connection.Close();

			return blnHave;
		}

		/// <summary>
		/// Differs from HaveAreaData only by the procedure name and the product class range, sent
		/// as NVarChar(16).
		/// </summary>
		private bool HaveAreaProductClass()
		{
			bool blnHave=false;
			SqlDataReader dataReader;
			SqlCommand mySqlCommand=new SqlCommand("XS_Statistics_successarea_productclass",sqlConnection1);
			mySqlCommand.CommandType=CommandType.StoredProcedure;

			//@a_type，统计查询 的类型；1地区统计；2地区产品统计；3地区产品类别统计；4地区销售员统计
			mySqlCommand.Parameters.Add("@a_type",System.Data.SqlDbType.Char,1);
			int intIndex=RadioButtonList1.SelectedIndex;
			intIndex++;
			mySqlCommand.Parameters["@a_type"].Value=intIndex.ToString();
			//@a_startid，地区编号
			mySqlCommand.Parameters.Add("@a_startid",System.Data.SqlDbType.NVarChar,12);
			mySqlCommand.Parameters["@a_startid"].Value=txtAreaID1.Text;
			//@a_endid，地区编号
			mySqlCommand.Parameters.Add("@a_endid",System.Data.SqlDbType.NVarChar,12);
			mySqlCommand.Parameters["@a_endid"].Value=txtAreaID2.Text;
			//@a_startid_productclass，产品类别
			mySqlCommand.Parameters.Add("@a_startid_productclass",System.Data.SqlDbType.NVarChar,16);
			mySqlCommand.Parameters["@a_startid_productclass"].Value=txtProductClass1.Text;
			//@a_endid_productclass，产品类别
			mySqlCommand.Parameters.Add("@a_endid_productclass",System.Data.SqlDbType.NVarChar,16);
			mySqlCommand.Parameters["@a_endid_productclass"].Value=txtProductClass2.Text;
			//@a_startmonth，月份(即打印报表的开始月份)
			mySqlCommand.Parameters.Add("@a_startmonth",System.Data.SqlDbType.SmallInt);
			if(this.txtMonth1.Text.ToString().Equals(""))
				mySqlCommand.Parameters["@a_startmonth"].Value=1;
			else
				mySqlCommand.Parameters["@a_startmonth"].Value=int.Parse(this.txtMonth1.Text);
			//@a_endmonth
			mySqlCommand.Parameters.Add("@a_endmonth",System.Data.SqlDbType.SmallInt);
			mySqlCommand.Parameters["@a_endmonth"].Value=int.Parse(this.txtMonth2.Text);
			//@a_startyear，年份(即打印报表的开始年份)
			mySqlCommand.Parameters.Add("@a_startyear",System.Data.SqlDbType.SmallInt);
			if(this.txtYear1.Text.ToString().Equals(""))
				mySqlCommand.Parameters["@a_startyear"].Value=1900;
			else
				mySqlCommand.Parameters["@a_startyear"].Value=int.Parse(this.txtYear1.Text);
			//@a_endyear
			mySqlCommand.Parameters.Add("@a_endyear",System.Data.SqlDbType.SmallInt);
			mySqlCommand.Parameters["@a_endyear"].Value=int.Parse(this.txtYear2.Text);


			mySqlCommand.Connection.Open();
			try
			{
				dataReader=mySqlCommand.ExecuteReader();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this, ex.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return blnHave;
			}
			if (dataReader.Read())
			{
				blnHave=true;
			}
			dataReader.Close();
			mySqlCommand.Connection.Close();

			return blnHave;
		}

		/// <summary>
		/// Differs from HaveAreaData only by the procedure name and the salesperson ID range, sent
		/// as NVarChar(16).
		/// </summary>
		private bool HaveAreaSales()
		{
			bool blnHave=false;
			SqlDataReader dataReader;
			SqlCommand mySqlCommand=new SqlCommand("XS_Statistics_successarea_sales",sqlConnection1);
			mySqlCommand.CommandType=CommandType.StoredProcedure;

			//@a_type，统计查询 的类型；1地区统计；2地区产品统计；3地区产品类别统计；4地区销售员统计
			mySqlCommand.Parameters.Add("@a_type",System.Data.SqlDbType.Char,1);
			int intIndex=RadioButtonList1.SelectedIndex;
			intIndex++;
			mySqlCommand.Parameters["@a_type"].Value=intIndex.ToString();
			//@a_startid，地区编号
			mySqlCommand.Parameters.Add("@a_startid",System.Data.SqlDbType.NVarChar,12);
			mySqlCommand.Parameters["@a_startid"].Value=txtAreaID1.Text;
			//@a_endid，地区编号
			mySqlCommand.Parameters.Add("@a_endid",System.Data.SqlDbType.NVarChar,12);
			mySqlCommand.Parameters["@a_endid"].Value=txtAreaID2.Text;
			//@a_startid_sales，销售员编号
			mySqlCommand.Parameters.Add("@a_startid_sales",System.Data.SqlDbType.NVarChar,16);
			mySqlCommand.Parameters["@a_startid_sales"].Value=txtSalesID1.Text;
			//@a_endid_sales，销售员编号
			mySqlCommand.Parameters.Add("@a_endid_sales",System.Data.SqlDbType.NVarChar,16);
			mySqlCommand.Parameters["@a_endid_sales"].Value=txtSalesID2.Text;
			//@a_startmonth，月份(即打印报表的开始月份)
			mySqlCommand.Parameters.Add("@a_startmonth",System.Data.SqlDbType.SmallInt);
			if(this.txtMonth1.Text.ToString().Equals(""))
				mySqlCommand.Parameters["@a_startmonth"].Value=1;
			else
				mySqlCommand.Parameters["@a_startmonth"].Value=int.Parse(this.txtMonth1.Text);
			//@a_endmonth
			mySqlCommand.Parameters.Add("@a_endmonth",System.Data.SqlDbType.SmallInt);
			mySqlCommand.Parameters["@a_endmonth"].Value=int.Parse(this.txtMonth2.Text);
			//@a_startyear，年份(即打印报表的开始年份)
			mySqlCommand.Parameters.Add("@a_startyear",System.Data.SqlDbType.SmallInt);
			if(this.txtYear1.Text.ToString().Equals(""))
				mySqlCommand.Parameters["@a_startyear"].Value=1900;
			else
				mySqlCommand.Parameters["@a_startyear"].Value=int.Parse(this.txtYear1.Text);
			//@a_endyear
			mySqlCommand.Parameters.Add("@a_endyear",System.Data.SqlDbType.SmallInt);
			mySqlCommand.Parameters["@a_endyear"].Value=int.Parse(this.txtYear2.Text);


			mySqlCommand.Connection.Open();
			try
			{
				dataReader=mySqlCommand.ExecuteReader();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this, ex.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return blnHave;
			}
			if (dataReader.Read())
			{
				blnHave=true;
			}
			dataReader.Close();
			mySqlCommand.Connection.Close();

			return blnHave;
		}

		#endregion
	
		#region 获取水晶报表 及 设置参数

		private ReportDocument SetParameters(ReportDocument source)
		{
			ParameterValues paramValues=new ParameterValues();
			ParameterDiscreteValue paramAreaID=new ParameterDiscreteValue();

			//打印者
			string sqlPrint="select 岗位名称 from " +
				" 基础信息_岗位编号 " +
				" where  岗位编号 in (select 岗位编号 " +
				" from  基础信息_用户口令 where  用户帐号='"+ Session["uid"].ToString().Replace("'","''")+"')";
			// The query looks up the position name for the account in Session["uid"], with single
			// quotes doubled so the account text stays inside the SQL string literal.
			// Session["uid"] must be set before printing, because ToString is called on it
			// directly.
			DBZenberia dbPrint=new DBZenberia();
			// Takes the first returned row's first column when the select reports rows; otherwise
			// the printer field is set to an empty string.
			if(dbPrint.ExecuteSelectCommand(sqlPrint,"基础信息_岗位编号")>0)
				paramAreaID.Value =dbPrint.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString() ;
			else
				paramAreaID.Value ="";

			paramValues.Add(paramAreaID);
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(paramValues);

			//@a_type
			ParameterDiscreteValue paramType=new ParameterDiscreteValue();
			int intIndex=RadioButtonList1.SelectedIndex;
			intIndex++;
			paramType.Value=intIndex.ToString();
			// One ParameterValues collection is reused; it is cleared before each Add, so every
			// parameter receives exactly one discrete value.
			paramValues.Clear();
			paramValues.Add(paramType);
			source.DataDefinition.ParameterFields["@a_type"].ApplyCurrentValues(paramValues);

			//打印范围
			paramAreaID =new ParameterDiscreteValue();
			// The range text shows the raw box contents, not the defaults. For index 0, area A1 to
			// A9, blank start year and month, and end Y/6, it reads "[地区编号： A1 --  A9][年/月： / --
			// Y/6]".
			switch(ddlPrint.SelectedIndex)
			{
				case 0:
					paramAreaID.Value ="[地区编号： "+txtAreaID1.Text+" --  "+txtAreaID2.Text+"]" +
						"[年/月： "+this.txtYear1.Text+"/"+this.txtMonth1.Text+" --  "+this.txtYear2.Text+"/"+this.txtMonth2.Text+"]";
					break;
				case 1:
					paramAreaID.Value ="[产品编号： "+txtProductID1.Text+" --  "+txtProductID2.Text+"]" +
						"[地区编号： "+txtAreaID1.Text+" --  "+txtAreaID2.Text+"]" +
						"[年/月： "+this.txtYear1.Text+"/"+this.txtMonth1.Text+" --  "+this.txtYear2.Text+"/"+this.txtMonth2.Text+"]";
					break;
				case 2:
					paramAreaID.Value ="[产品类别： "+txtProductClass1.Text+" --  "+txtProductClass2.Text+"]" +
						"[地区编号： "+txtAreaID1.Text+" --  "+txtAreaID2.Text+"]" +
						"[年/月： "+this.txtYear1.Text+"/"+this.txtMonth1.Text+" --  "+this.txtYear2.Text+"/"+this.txtMonth2.Text+"]";
					break;
				case 3:
					paramAreaID.Value ="[销售员编号： "+txtSalesID1.Text+" --  "+txtSalesID2.Text+"]" +
						"  [地区编号： "+txtAreaID1.Text+" --  "+txtAreaID2.Text+"]" +
						"[年/月： "+this.txtYear1.Text+"/"+this.txtMonth1.Text+" --  "+this.txtYear2.Text+"/"+this.txtMonth2.Text+"]";
					break;
			}

			paramValues.Clear();
			paramValues.Add(paramAreaID);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(paramValues);

			//地区编号
			ParameterDiscreteValue paramStartAreaID,paramEndAreaID;
			paramStartAreaID=new ParameterDiscreteValue();
			paramEndAreaID=new ParameterDiscreteValue();

			// The area range is sent as text, exactly as typed, for every report type.
			paramStartAreaID.Value =txtAreaID1.Text;
			paramEndAreaID.Value =txtAreaID2.Text;

			paramValues.Clear();
			paramValues.Add(paramStartAreaID);
			source.DataDefinition.ParameterFields["@a_startid"].ApplyCurrentValues(paramValues);
			paramValues.Clear();
			paramValues.Add(paramEndAreaID);
			source.DataDefinition.ParameterFields["@a_endid"].ApplyCurrentValues(paramValues);

			//不同类型 的条件编号
			if(this.ddlPrint.SelectedIndex==1)
			{
				// Only the pair matching the chosen report type is applied. Each report file is
				// therefore expected to declare only the extra parameters of its own type.
				ParameterDiscreteValue paramStartProductID,paramEndProductID;
				paramStartProductID=new ParameterDiscreteValue();
				paramEndProductID=new ParameterDiscreteValue();

				paramStartProductID.Value =txtProductID1.Text ;
				paramEndProductID.Value =txtProductID2.Text ;

				paramValues.Clear();
				paramValues.Add(paramStartProductID);
				source.DataDefinition.ParameterFields["@a_startid_product"].ApplyCurrentValues(paramValues);
				paramValues.Clear();
				paramValues.Add(paramEndProductID);
				source.DataDefinition.ParameterFields["@a_endid_product"].ApplyCurrentValues(paramValues);
			}
			else if(this.ddlPrint.SelectedIndex==2)
			{
				ParameterDiscreteValue paramStartProductClass,paramEndProductClass;
				paramStartProductClass=new ParameterDiscreteValue();
				paramEndProductClass=new ParameterDiscreteValue();

				paramStartProductClass.Value =txtProductClass1.Text ;
				paramEndProductClass.Value =txtProductClass2.Text ;

				paramValues.Clear();
				paramValues.Add(paramStartProductClass);
				source.DataDefinition.ParameterFields["@a_startid_productclass"].ApplyCurrentValues(paramValues);
				paramValues.Clear();
				paramValues.Add(paramEndProductClass);
				source.DataDefinition.ParameterFields["@a_endid_productclass"].ApplyCurrentValues(paramValues);
			}
			else if(this.ddlPrint.SelectedIndex==3)
			{
				ParameterDiscreteValue paramStartSalesID,paramEndSalesID;
				paramStartSalesID=new ParameterDiscreteValue();
				paramEndSalesID=new ParameterDiscreteValue();

				paramStartSalesID.Value =txtSalesID1.Text ;
				paramEndSalesID.Value =txtSalesID2.Text ;

				paramValues.Clear();
				paramValues.Add(paramStartSalesID);
				source.DataDefinition.ParameterFields["@a_startid_sales"].ApplyCurrentValues(paramValues);
				paramValues.Clear();
				paramValues.Add(paramEndSalesID);
				source.DataDefinition.ParameterFields["@a_endid_sales"].ApplyCurrentValues(paramValues);
			}

			//月/年
			ParameterValues paramValuesMonthYear=new ParameterValues();
			// Month and year use their own ParameterValues collection, but it is cleared and
			// refilled one value at a time, just like the shared one above.
			ParameterDiscreteValue paramStartMonth,paramEndMonth,paramStartYear,paramEndYear;
			paramStartMonth=new ParameterDiscreteValue();
			paramEndMonth=new ParameterDiscreteValue();
			paramStartYear=new ParameterDiscreteValue();
			paramEndYear=new ParameterDiscreteValue();

			// The same 1 and 1900 defaults as in the Have* methods keep the report's range equal
			// to the one just checked for rows.
			paramStartMonth.Value=(this.txtMonth1.Text=="")?1:int.Parse(this.txtMonth1.Text);
			paramEndMonth.Value=int.Parse(this.txtMonth2.Text);
			paramStartYear.Value=(this.txtYear1.Text=="")?1900:int.Parse(this.txtYear1.Text);
			paramEndYear.Value=int.Parse(this.txtYear2.Text);

			paramValuesMonthYear.Add(paramStartMonth);
			source.DataDefinition.ParameterFields["@a_startmonth"].ApplyCurrentValues(paramValuesMonthYear);
			paramValuesMonthYear.Clear();
			paramValuesMonthYear.Add(paramEndMonth);
			source.DataDefinition.ParameterFields["@a_endmonth"].ApplyCurrentValues(paramValuesMonthYear);
			paramValuesMonthYear.Clear();
			paramValuesMonthYear.Add(paramStartYear);
			source.DataDefinition.ParameterFields["@a_startyear"].ApplyCurrentValues(paramValuesMonthYear);
			paramValuesMonthYear.Clear();
			paramValuesMonthYear.Add(paramEndYear);
			source.DataDefinition.ParameterFields["@a_endyear"].ApplyCurrentValues(paramValuesMonthYear);

			return source;
		}

		#endregion

		#region 检验数据 是否有效

		/// <summary>
		/// Checks fields in a fixed order and stops at the first failure, passing a message to
		/// JSUtil.Alert and naming the field to focus or select. It returns true only when every
		/// check passes.
		/// </summary>
		private bool InspectData()
		{
				// The end area is required for all four report types; the start area may be left
				// blank.
				if(this.txtAreaID2.Text.ToString().Trim()=="")
				{
					JSUtil.Alert(this, "结束地区编号不能为空！");
					JSUtil.Focus(this, "document.all.txtAreaID2");
					return false;
				}

			if(this.ddlPrint.SelectedIndex==1)
			{
				if(this.txtProductID2.Text=="")
				{
					JSUtil.Alert(this, "结束产品编号不能为空！");
					JSUtil.Focus(this, "document.all.txtProductID2");
					return false;
				}
			}
			else if(this.ddlPrint.SelectedIndex==2)
			{
				if(this.txtProductClass2.Text=="")
				{
					JSUtil.Alert(this, "结束产品类别不能为空！");
					JSUtil.Focus(this, "document.all.txtProductClass2");
					return false;
				}
			}
			else if(this.ddlPrint.SelectedIndex==3)
			{
				if(this.txtSalesID2.Text=="")
				{
					JSUtil.Alert(this, "结束业务员编号不能为空！");
					JSUtil.Focus(this, "document.all.txtSalesID2");
					return false;
				}
			}
			// The end year and end month are required and must pass the IVUtil checks. The Have*
			// methods and SetParameters parse them with int.Parse because of these checks.
			if(this.txtYear2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this, "结束年份不能为空！");
				JSUtil.Focus(this, "document.all.txtYear2");
				return false;
			}
			else
			{
				//检查日期合法
				if(!IVUtil.InspectYear(this.txtYear2.Text.ToString().Trim()))
				{
					JSUtil.Alert(this, "年份输入错误！");
					JAUtil.Select(this, "document.all.txtYear2");
					return false;
				}
			}
			if(this.txtMonth2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this, "结束月份不能为空！");
				JSUtil.Focus(this, "document.all.txtMonth2");
				return false;
			}
			else
			{
				//检查日期合法
				if(!IVUtil.InspectMonth(this.txtMonth2.Text.ToString().Trim()))
				{
					JSUtil.Alert(this, "月份输入错误！");
					JAUtil.Select(this, "document.all.txtMonth2");
					return false;
				}
			}

			
			
			// The start year and start month are optional. They are checked only when not empty,
			// since blanks are later replaced by 1900 and 1.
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

		

		/// <summary>
		/// Resets the extra filters, turning off both Enabled and Visible on all six labels and six
		/// text boxes. Every layout change calls it first and then turns on only the set it needs.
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
		/// Sets only Visible, so after a reset the product ID fields are shown but stay disabled.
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


		#region Web 窗体设计器生成的代码
		/// <summary>
		/// The designer wiring must run before base.OnInit so that the Init handler attached there
		/// is called for this request.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.Init += new System.EventHandler(this.succeedarea_main_Init);

		}
		#endregion

		/// <summary>
		/// Rebuilds the filter layout for the new report type: it hides everything, then shows the
		/// matching fields.
		/// </summary>
		private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch(this.ddlPrint.SelectedIndex)
			{
				// The area-only report shows the product ID fields disabled, the same layout that
				// succeedarea_main_Init sets.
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
			}
		}


		/// <summary>
		/// Handles the toolbar buttons: exit closes the parent window, OK prints, and help opens a
		/// help page.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			string sHelpFile;
			string sOrgFile;

			// The button is identified by comparing sender.ToString() with fixed strings, so any
			// change to that string form breaks the matching.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnOK")
			{
				DealWithPrint();
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// 搜索 帮助文档 是否存在
				string oPhysicalDir=Server.MapPath(Request.ApplicationPath);

				// The help lookup tries a physical file under the application's help folder first,
				// then database-stored help for the page key, and only then gives up.
				sHelpFile="\\help\\SalesOrder\\Statistics\\succeedarea.htm";

				sOrgFile=oPhysicalDir+sHelpFile;
				//**如果在该路径下存在则显示 帮助
				if (System.IO.File.Exists(sOrgFile))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/help/SalesOrder/Statistics/succeedarea.htm", 250);
				}
					//**如果没有找到则显示 数据库中的帮助
				else if (DBUtil.IsHelpExists("SalesOrder/Statistics/succeedarea.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=SalesOrder/Statistics/succeedarea.aspx", 250);
				}
					//**没找到 就报错
				else
				{
					// The message text comes from ZenberiaDataBase().Info, which is given the
					// number 1400.
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1400));
				}
			}
		}


		/// <summary>
		/// Attaches client double-click handlers to each range box, one function per kind of
		/// lookup. Text_OnDlbClick later copies the chosen value back through Session.
		/// </summary>
		private void succeedarea_main_Init(object sender, System.EventArgs e)
		{
			this.txtAreaID1.Attributes.Add("OnDblClick","DblClickAreaID()");
			this.txtAreaID2.Attributes.Add("OnDblClick","DblClickAreaID()");
			this.txtProductID1.Attributes.Add("OnDblClick","DblClickProductID()");
			this.txtProductID2.Attributes.Add("OnDblClick","DblClickProductID()");
			this.txtProductClass1.Attributes.Add("OnDblClick","DblClickProductClass()");
			this.txtProductClass2.Attributes.Add("OnDblClick","DblClickProductClass()");
			this.txtSalesID1.Attributes.Add("OnDblClick","DblClickSalesID()");
			this.txtSalesID2.Attributes.Add("OnDblClick","DblClickSalesID()");

			// Sets the starting filter layout to the one ddlPrint_SelectedIndexChanged uses for
			// index 0.
			InEnabledProductIDClass();
			VisibleProductID();
		}

	}
}
