/*
 * Builds a sales-statistics report for a range of area codes, a year/month range, and optionally a
 * range of product IDs or product classes, and hands it to a shared print page. A print starts
 * from the OK toolbar button or from a request carrying Event=OnEnterPress. DealWithPrint
 * validates the inputs with InspectData, then picks one of three report paths from ddlPrint. Each
 * path runs a stored procedure to check that at least one row exists, loads a .rpt file chosen by
 * ddlPlace and rbtnType, and fills its parameters through SetParameters. It then stores the
 * ReportDocument in Session["reportSource"] and redirects. Text_OnDlbClick copies values left in
 * Session by a lookup window into the textbox named in the query string.
 */
namespace brametra.SalesOrder.Statistics
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using CrystalDecisions.CrystalReports.Engine;
	using System.Data.SqlClient;
	using System.Configuration;
	/// <summary>
	///		placearea_main 的摘要说明。
	/// </summary>
	public class placearea_main : System.Web.UI.Page
	{
		/// <summary>
		/// One connection per page instance, built from the BrametraSqlConnectionString app
		/// setting; the three Have* checks each open it and close it again.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtMonth2;
		protected System.Web.UI.WebControls.TextBox txtMonth1;
		protected System.Web.UI.WebControls.TextBox txtYear2;
		protected System.Web.UI.WebControls.TextBox txtYear1;
		protected System.Web.UI.WebControls.TextBox txtAreaID2;
		protected System.Web.UI.WebControls.TextBox txtAreaID1;

	
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlPlace;
		protected System.Web.UI.WebControls.DropDownList ddlPrint;
		protected System.Web.UI.WebControls.Label LabProductID1;
		protected System.Web.UI.WebControls.Label LabProductID2;
		protected System.Web.UI.WebControls.RadioButtonList rbtnType;
		protected System.Web.UI.WebControls.TextBox txtProductID1;
		protected System.Web.UI.WebControls.TextBox txtProductID2;
		protected System.Web.UI.WebControls.Label LabProductClass1;
		protected System.Web.UI.WebControls.Label LabProductClass2;
		protected System.Web.UI.WebControls.TextBox txtProductClass1;
		protected System.Web.UI.WebControls.TextBox txtProductClass2;

	

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs on every load, before any print, so a value picked in a lookup window is
			// already in its textbox when the Enter-key print below reads the inputs.
			Text_OnDlbClick();

			// The Enter key reaches the server as a request with Event=OnEnterPress in the query
			// string instead of a toolbar postback, and it runs the same print path as the OK
			// button.
			if (Request.QueryString["Event"] == "OnEnterPress")
			{			
				// Points the form's action back at the bare page URL, so the next postback does
				// not carry the Event query value and print again.
				JSUtil.ExecuteBlock(this, "placearea_main.action=\"placearea_main.aspx\"");
				DealWithPrint();	

			}
		}


		#region  双击返回数据
		private void Text_OnDlbClick()
		{
			// clickedid holds the ID of the textbox that was double-clicked; FindControl returns
			// that control, which is cast to TextBox.
			if (Request.QueryString["clickedid"] != null)
			{
				// Each Session key is cleared once it has been used, so a value fills the box only
				// once. If several keys are set, they are applied in the order AreaID, BomID,
				// ClassID, and the last one wins.
				if (Session["AreaID"] != null)
				{
					((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["AreaID"].ToString().Trim() ;
					Session["AreaID"] = null;
				}

				if( Session["BomID"] != null)
				{
					((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["BomID"].ToString().Trim() ;
					Session["BomID"] = null;
				}

				if( Session["ClassID"] != null)
				{
					((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["ClassID"].ToString().Trim() ;
					Session["ClassID"] = null;
				}

				// Resets the form action so that clickedid is not sent again on the next postback.
				JSUtil.ExecuteBlock(this, "placearea_main.action=\"placearea_main.aspx\"");
			}
		}
		#endregion

		#region 打印
		private void DealWithPrint()
		{
			// Nothing is queried or loaded unless every required field is filled and in a valid
			// format.
			if (!InspectData()) return ;
			// The index of ddlPrint chooses the report family: 0 is area only, 1 is area plus
			// product ID and 2 is area plus product class. Any other index prints nothing.
			switch (ddlPrint.SelectedIndex)
			{
				case 0:		//地区打印	
					DoPrint_Area();
					break;
				case 1:		//地区＋产品打印	
					DoPrint_AreaProductID();
					break;
				case 2:		//地区＋产品类别打印	
					DoPrint_AreaProductClass();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// 地区打印
		/// </summary>
		private void DoPrint_Area()
		{
			// Alerts and stops when the stored procedure returns no row, so an empty report is
			// never built.
			if (!HaveAreaData())		
			{
				JSUtil.Alert(this, "查询条件内无数据可供打印！");			
				return ;
			}
		
			ReportDocument reportDocument1 = new ReportDocument() ;
			
			// ddlPlace indexes 0 and 1 share one layout whatever rbtnType is. Index 2 uses CR2,
			// and index 3 or higher uses CR3; each takes the _A variant when rbtnType is not at
			// index 0. For example, ddlPlace 2 with rbtnType 1 loads placearea_CR2_A.rpt.
			if(ddlPlace.SelectedIndex ==0 || ddlPlace.SelectedIndex  ==1)
			{
				reportDocument1.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placearea_CR1.rpt"));			
			}
			else if(ddlPlace.SelectedIndex  ==2)
			{
				if(rbtnType.SelectedIndex ==0)
				{
					reportDocument1.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placearea_CR2.rpt"));	
				}
				else
				{
					reportDocument1.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placearea_CR2_A.rpt"));	
				}
			}
			else
			{
				if(rbtnType.SelectedIndex ==0)
				{
					reportDocument1.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placearea_CR3.rpt"));	
				}
				else
				{
					reportDocument1.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placearea_CR3_A.rpt"));	
				}
			}
			
			// Must follow Load, because the parameter fields come from the loaded report
			// definition.
			reportDocument1 = SetParameters(reportDocument1);

			// The print page reads the report from this Session key.
			Session["reportSource"]=reportDocument1;

			// Response.Redirect ends the current response, so nothing after this line runs on the
			// success path.
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}

		/// <summary>
		/// 地区＋产品打印
		/// </summary>
		private void DoPrint_AreaProductID()
		{
			if (!HaveAreaProductID())		
			{
				JSUtil.Alert(this, "查询条件内无数据可供打印！");			
				return ;
			}
			
			ReportDocument reportDocument1 = new ReportDocument() ;
			
			// Same ddlPlace and rbtnType selection rule as DoPrint_Area, using the CR4 to CR6
			// files.
			if(ddlPlace.SelectedIndex  ==0 || ddlPlace.SelectedIndex  ==1)
			{
				reportDocument1.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placearea_CR4.rpt"));			
			}
			else if(ddlPlace.SelectedIndex  ==2)
			{
				if(rbtnType.SelectedIndex ==0)
				{
					reportDocument1.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placearea_CR5.rpt"));	
				}
				else
				{
					reportDocument1.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placearea_CR5_A.rpt"));	
				}
			}
			else
			{
				if(rbtnType.SelectedIndex ==0)
				{
					reportDocument1.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placearea_CR6.rpt"));	
				}
				else
				{
					reportDocument1.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placearea_CR6_A.rpt"));	
				}
			}
			
			reportDocument1 = SetParameters(reportDocument1);

			Session["reportSource"]=reportDocument1;

			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}

		/// <summary>
		/// 地区＋产品类别打印
		/// </summary>
		private void DoPrint_AreaProductClass()
		{
			if (!HaveAreaProductClass())		
			{
				JSUtil.Alert(this, "查询条件内无数据可供打印！");			
				return ;
			}
			
			ReportDocument reportDocument1 = new ReportDocument() ;
			
			// Same selection rule again, using the CR7 to CR9 files.
			if(ddlPlace.SelectedIndex  ==0 || ddlPlace.SelectedIndex  ==1)
			{
				reportDocument1.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placearea_CR7.rpt"));			
			}
			else if(ddlPlace.SelectedIndex  ==2)
			{
				if(rbtnType.SelectedIndex ==0)
				{
					reportDocument1.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placearea_CR8.rpt"));	
				}
				else
				{
					reportDocument1.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placearea_CR8_A.rpt"));	
				}
			}
			else
			{
				if(rbtnType.SelectedIndex ==0)
				{
					reportDocument1.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placearea_CR9.rpt"));	
				}
				else
				{
					reportDocument1.Load(Server.MapPath(Request.ApplicationPath + "/SalesOrder/Statistics/placearea_CR9_A.rpt"));	
				}
			}
			reportDocument1 = SetParameters(reportDocument1);

			Session["reportSource"]=reportDocument1;

			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}

		/// <summary>
		/// 检查地区打印数据
		/// </summary>
		/// <returns></returns>
		private bool HaveAreaData()
		{

			bool result = false ;

			SqlDataReader myReader ;

			// The stored procedure is only used to learn whether any row matches; the report
			// queries its data again itself.
			SqlCommand myCommand = new SqlCommand("XS_Statistics_qtymon_placearea",sqlConnection1);
			myCommand.CommandType = CommandType.StoredProcedure ;

			//设置参数
			//排名方式
			myCommand.Parameters.Add("@place_manner", SqlDbType.Int,1);
			// Both codes are the control index plus one, so index 0 is sent as "1". The string is
			// given to an Int parameter and converted by ADO.NET. SetParameters computes the same
			// numbers for the report.
			int placeManner = ddlPlace.SelectedIndex ;
			placeManner ++ ;
			myCommand.Parameters["@place_manner"].Value = placeManner.ToString();

			//类型选择
			myCommand.Parameters.Add("@choose_type", SqlDbType.Int,1);
			int chooseType = rbtnType.SelectedIndex ;
			chooseType ++ ;
			myCommand.Parameters["@choose_type"].Value = chooseType.ToString();

			myCommand.Parameters.Add("@a_startid",SqlDbType.NChar,12);
			myCommand.Parameters["@a_startid"].Value = txtAreaID1.Text;

			myCommand.Parameters.Add("@a_endid",SqlDbType.NChar,12);
			myCommand.Parameters["@a_endid"].Value = txtAreaID2.Text;
			
			myCommand.Parameters.Add("@a_startmonth",SqlDbType.Int);
			// A blank start month is sent as 1 and a blank start year as 1900, which gives an open
			// start to the range. A blank start area code is sent as an empty string.
			if (txtMonth1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_startmonth"].Value=1;
			}
			else
			{
				myCommand.Parameters["@a_startmonth"].Value=int.Parse(txtMonth1.Text);
			}
			myCommand.Parameters.Add("@a_endmonth",SqlDbType.Int);
			// The end month and end year have no default; InspectData has already required them
			// and checked their format.
			myCommand.Parameters["@a_endmonth"].Value=int.Parse(txtMonth2.Text);
			myCommand.Parameters.Add("@a_startyear",SqlDbType.Int);
			if (txtYear1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_startyear"].Value=1900;
			}
			else
			{
				myCommand.Parameters["@a_startyear"].Value=int.Parse(txtYear1.Text);
			}
			myCommand.Parameters.Add("@a_endyear",SqlDbType.Int);
			myCommand.Parameters["@a_endyear"].Value=int.Parse(txtYear2.Text);
			// The connection opens before the try block. Only a failure of ExecuteReader is
			// caught, and that catch alerts with the error text and closes the connection.
			myCommand.Connection.Open();

			try
			{
				//查询
				myReader = myCommand.ExecuteReader();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,ex.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return result ;
			}			

			// Only the first row matters: one row is enough to return true.
			if (myReader.Read()) 
			{ 
				result=true;
			}
			else
			{
				result=false;
			}

			// The reader must be closed before the connection is closed, and the connection must
			// be closed so the next check can open it again.
			myReader.Close();
			myCommand.Connection.Close();

			return result ;
		}

		/// <summary>
		/// 检查地区产品打印数据
		/// </summary>
		/// <returns></returns>
		private bool HaveAreaProductID()
		{

			bool result = false ;

			SqlDataReader myReader ;

			// Same check as HaveAreaData, with two more parameters for the product ID range.
			SqlCommand myCommand = new SqlCommand("XS_Statistics_qtymon_placearea_product",sqlConnection1);
			myCommand.CommandType = CommandType.StoredProcedure ;

			//设置参数
			//排名方式
			myCommand.Parameters.Add("@place_manner", SqlDbType.Int,1);
			int placeManner = ddlPlace.SelectedIndex ;
			placeManner ++ ;
			myCommand.Parameters["@place_manner"].Value = placeManner.ToString();

			//类型选择
			myCommand.Parameters.Add("@choose_type", SqlDbType.Int,1);
			int chooseType = rbtnType.SelectedIndex ;
			chooseType ++ ;
			myCommand.Parameters["@choose_type"].Value = chooseType.ToString();

			myCommand.Parameters.Add("@a_startid",SqlDbType.NChar,12);
			myCommand.Parameters["@a_startid"].Value = txtAreaID1.Text;

			myCommand.Parameters.Add("@a_endid",SqlDbType.NChar,12);
			myCommand.Parameters["@a_endid"].Value = txtAreaID2.Text;

			// Product IDs are sent as NChar(12), the same size as the area codes.
			myCommand.Parameters.Add("@a_startid_product",SqlDbType.NChar,12);
			myCommand.Parameters["@a_startid_product"].Value = txtProductID1.Text;

			myCommand.Parameters.Add("@a_endid_product",SqlDbType.NChar,12);
			myCommand.Parameters["@a_endid_product"].Value = txtProductID2.Text;
			
			myCommand.Parameters.Add("@a_startmonth",SqlDbType.Int);
			if (txtMonth1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_startmonth"].Value=1;
			}
			else
			{
				myCommand.Parameters["@a_startmonth"].Value=int.Parse(txtMonth1.Text);
			}
			myCommand.Parameters.Add("@a_endmonth",SqlDbType.Int);
			myCommand.Parameters["@a_endmonth"].Value=int.Parse(txtMonth2.Text);
			myCommand.Parameters.Add("@a_startyear",SqlDbType.Int);
			if (txtYear1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_startyear"].Value=1900;
			}
			else
			{
				myCommand.Parameters["@a_startyear"].Value=int.Parse(txtYear1.Text);
			}
			myCommand.Parameters.Add("@a_endyear",SqlDbType.Int);
			myCommand.Parameters["@a_endyear"].Value=int.Parse(txtYear2.Text);
			myCommand.Connection.Open();

			try
			{
				//查询
				myReader = myCommand.ExecuteReader();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,ex.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return result ;
			}			

			if (myReader.Read()) 
			{ 
				result=true;
			}
			else
			{
				result=false;
			}

			myReader.Close();
			myCommand.Connection.Close();

			
			return result ;
		}

		/// <summary>
		/// 检查地区产品类别打印数据
		/// </summary>
		/// <returns></returns>
		private bool HaveAreaProductClass()
		{

			bool result = false ;

			SqlDataReader myReader ;

			// Same check again, with the product-class range added.
			SqlCommand myCommand = new SqlCommand("XS_Statistics_qtymon_placearea_productclass",sqlConnection1);
			myCommand.CommandType = CommandType.StoredProcedure ;

			//设置参数
			//排名方式
			myCommand.Parameters.Add("@place_manner", SqlDbType.Int,1);
			int placeManner = ddlPlace.SelectedIndex ;
			placeManner ++ ;
			myCommand.Parameters["@place_manner"].Value = placeManner.ToString();

			//类型选择
			myCommand.Parameters.Add("@choose_type", SqlDbType.Int,1);
			int chooseType = rbtnType.SelectedIndex ;
			chooseType ++ ;
			myCommand.Parameters["@choose_type"].Value = chooseType.ToString();

			myCommand.Parameters.Add("@a_startid",SqlDbType.NChar,12);
			myCommand.Parameters["@a_startid"].Value = txtAreaID1.Text;

			myCommand.Parameters.Add("@a_endid",SqlDbType.NChar,12);
			myCommand.Parameters["@a_endid"].Value = txtAreaID2.Text;

			// Product classes are sent as NChar(16), wider than the area and product codes.
			myCommand.Parameters.Add("@a_startid_productclass",SqlDbType.NChar,16);
			myCommand.Parameters["@a_startid_productclass"].Value = txtProductClass1.Text;

			myCommand.Parameters.Add("@a_endid_productclass",SqlDbType.NChar,16);
			myCommand.Parameters["@a_endid_productclass"].Value = txtProductClass2.Text;
			
			myCommand.Parameters.Add("@a_startmonth",SqlDbType.Int);
			if (txtMonth1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_startmonth"].Value=1;
			}
			else
			{
				myCommand.Parameters["@a_startmonth"].Value=int.Parse(txtMonth1.Text);
			}
			myCommand.Parameters.Add("@a_endmonth",SqlDbType.Int);
			myCommand.Parameters["@a_endmonth"].Value=int.Parse(txtMonth2.Text);
			myCommand.Parameters.Add("@a_startyear",SqlDbType.Int);
			if (txtYear1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@a_startyear"].Value=1900;
			}
			else
			{
				myCommand.Parameters["@a_startyear"].Value=int.Parse(txtYear1.Text);
			}
			myCommand.Parameters.Add("@a_endyear",SqlDbType.Int);
			myCommand.Parameters["@a_endyear"].Value=int.Parse(txtYear2.Text);
			myCommand.Connection.Open();

			try
			{
				//查询
				myReader = myCommand.ExecuteReader();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,ex.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return result ;
			}			

			if (myReader.Read()) 
			{ 
				result=true;
			}
			else
			{
				result=false;
			}

			myReader.Close();
			myCommand.Connection.Close();

			return result ;
		}

		/// <summary>
		/// 根据用户选择参数，动态连接报表公式
		/// </summary>
		/// <param name="source">需要设置参数的报表名</param>
		/// <returns></returns>
		private ReportDocument SetParameters(ReportDocument source)
		{
			//打印人员
			CrystalDecisions.Shared.ParameterValues myParameterValues = new CrystalDecisions.Shared.ParameterValues();
			CrystalDecisions.Shared.ParameterDiscreteValue myParameterDiscreteValue4;
			// Looks up the position name for the logged-in account in Session["uid"], doubling
			// single quotes before the value goes into the SQL text. When no row is found, the 打印者
			// parameter becomes an empty string.
			string mySql ="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
			DBZenberia mydb = new DBZenberia();
			if(mydb.ExecuteSelectCommand(mySql,"基础信息_岗位编号")>0)
			{
				myParameterDiscreteValue4 = new CrystalDecisions.Shared.ParameterDiscreteValue();
				myParameterDiscreteValue4.Value = mydb.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			}
			else
			{
				myParameterDiscreteValue4 = new CrystalDecisions.Shared.ParameterDiscreteValue();
				myParameterDiscreteValue4.Value = "";
			}
			myParameterValues.Add(myParameterDiscreteValue4);
			// One ParameterValues collection is reused for most fields, and Clear is called before
			// each Add. Without it, each field would receive every value added so far.
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(myParameterValues);
			
			//排名方式
			CrystalDecisions.Shared.ParameterDiscreteValue myParameterDiscreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();													  
			// A display string that joins the two visible choices with "+", for example "<ddlPlace
			// text>+<rbtnType text>".
			myParameterDiscreteValue.Value = ddlPlace.SelectedItem.Text +"+"+ rbtnType.SelectedItem.Text ;
			
			myParameterValues.Clear();
			myParameterValues.Add(myParameterDiscreteValue);
			source.DataDefinition.ParameterFields["排名方式+种类选择"].ApplyCurrentValues(myParameterValues);

			//@place_manner
			CrystalDecisions.Shared.ParameterDiscreteValue myParameter_place = new CrystalDecisions.Shared.ParameterDiscreteValue();
			// Uses the same index-plus-one values that the Have* check sent to the stored
			// procedure, so the report and the check ask for the same ranking and type.
			int placeManner = ddlPlace.SelectedIndex ;
			placeManner ++ ;
			myParameter_place.Value = placeManner.ToString();
			
			myParameterValues.Clear();
			myParameterValues.Add(myParameter_place);
			source.DataDefinition.ParameterFields["@place_manner"].ApplyCurrentValues(myParameterValues);

			//@choose_type
			CrystalDecisions.Shared.ParameterDiscreteValue myParameter_type = new CrystalDecisions.Shared.ParameterDiscreteValue();
			int chooseType = rbtnType.SelectedIndex ;
			chooseType ++ ;
			myParameter_type.Value = chooseType.ToString();
			
			myParameterValues.Clear();
			myParameterValues.Add(myParameter_type);
			source.DataDefinition.ParameterFields["@choose_type"].ApplyCurrentValues(myParameterValues);

			//打印范围   时间:起始-终止
			myParameterDiscreteValue = new CrystalDecisions.Shared.ParameterDiscreteValue();
			// Builds a readable summary of the ranges for the report header. It shows the raw
			// text, so a blank start year or month appears as nothing around the "/", even though
			// the queries use 1900 and 1.
			switch(ddlPrint.SelectedIndex)
			{
				case 0:
					myParameterDiscreteValue.Value="[地区编号： "+txtAreaID1.Text.ToString()+" --  "+txtAreaID2.Text.ToString()+"]"
						+"[年/月： "+txtYear1.Text.ToString()+"/"+txtMonth1.Text.ToString()+" --  "
						+txtYear2.Text.ToString()+"/"+txtMonth2.Text.ToString()+"]";
					break;
				case 1:
					myParameterDiscreteValue.Value="[产品编号： "+txtProductID1.Text.ToString()+" --  "+txtProductID2.Text.ToString()+"]"
						+"[地区编号： "+txtAreaID1.Text.ToString()+" --  "+txtAreaID2.Text.ToString()+"]"
						+"[年/月： "+txtYear1.Text.ToString()+"/"+txtMonth1.Text.ToString()+" --  "
						+txtYear2.Text.ToString()+"/"+txtMonth2.Text.ToString()+"]";
					break;
				case 2:
					myParameterDiscreteValue.Value="[产品类别： "+txtProductClass1.Text.ToString()+" --  "+txtProductClass2.Text.ToString()+"]"
						+"[地区编号： "+txtAreaID1.Text.ToString()+" --  "+txtAreaID2.Text.ToString()+"]"
						+"[年/月： "+txtYear1.Text.ToString()+"/"+txtMonth1.Text.ToString()+" --  "
						+txtYear2.Text.ToString()+"/"+txtMonth2.Text.ToString()+"]";
					break;
				// If ddlPrint has any other index, the value stays unset before it is applied to
				// 打印范围. DealWithPrint never reaches here in that case.
				default:
					break;
			}
			
			myParameterValues.Clear();
			myParameterValues.Add(myParameterDiscreteValue);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(myParameterValues);

			//地区
			CrystalDecisions.Shared.ParameterDiscreteValue a_startid = new CrystalDecisions.Shared.ParameterDiscreteValue();
			CrystalDecisions.Shared.ParameterDiscreteValue a_endid = new CrystalDecisions.Shared.ParameterDiscreteValue();
			
			// The area range is applied for every print type.
			a_startid.Value = txtAreaID1.Text ;
			a_endid.Value = txtAreaID2.Text ;
			
			myParameterValues.Clear();
			myParameterValues.Add(a_startid);
			source.DataDefinition.ParameterFields["@a_startid"].ApplyCurrentValues(myParameterValues);
			myParameterValues.Clear();
			myParameterValues.Add(a_endid);
			source.DataDefinition.ParameterFields["@a_endid"].ApplyCurrentValues(myParameterValues);

			// The product ID or product-class parameters are set only for the print type that uses
			// them.
			if(ddlPrint.SelectedIndex == 1)
			{
				CrystalDecisions.Shared.ParameterDiscreteValue a_startid_product = new CrystalDecisions.Shared.ParameterDiscreteValue();
				CrystalDecisions.Shared.ParameterDiscreteValue a_endid_product = new CrystalDecisions.Shared.ParameterDiscreteValue();
			
				a_startid_product.Value = txtProductID1.Text ;
				a_endid_product.Value = txtProductID2.Text ;
			
				myParameterValues.Clear();
				myParameterValues.Add(a_startid_product);
				source.DataDefinition.ParameterFields["@a_startid_product"].ApplyCurrentValues(myParameterValues);
				myParameterValues.Clear();
				myParameterValues.Add(a_endid_product);
				source.DataDefinition.ParameterFields["@a_endid_product"].ApplyCurrentValues(myParameterValues);
			}
			else if(ddlPrint.SelectedIndex == 2)
			{
				CrystalDecisions.Shared.ParameterDiscreteValue a_startid_productclass = new CrystalDecisions.Shared.ParameterDiscreteValue();
				CrystalDecisions.Shared.ParameterDiscreteValue a_endid_productclass = new CrystalDecisions.Shared.ParameterDiscreteValue();
			
				a_startid_productclass.Value = txtProductClass1.Text ;
				a_endid_productclass.Value = txtProductClass2.Text ;
			
				myParameterValues.Clear();
				myParameterValues.Add(a_startid_productclass);
				source.DataDefinition.ParameterFields["@a_startid_productclass"].ApplyCurrentValues(myParameterValues);
				myParameterValues.Clear();
				myParameterValues.Add(a_endid_productclass);
				source.DataDefinition.ParameterFields["@a_endid_productclass"].ApplyCurrentValues(myParameterValues);
			}

			//月份
			CrystalDecisions.Shared.ParameterValues myParameterValues3 = new CrystalDecisions.Shared.ParameterValues();
			CrystalDecisions.Shared.ParameterDiscreteValue StartMonth=new CrystalDecisions.Shared.ParameterDiscreteValue();
			CrystalDecisions.Shared.ParameterDiscreteValue EndMonth = new CrystalDecisions.Shared.ParameterDiscreteValue();
			CrystalDecisions.Shared.ParameterDiscreteValue StartYear=new CrystalDecisions.Shared.ParameterDiscreteValue();
			CrystalDecisions.Shared.ParameterDiscreteValue EndYear = new CrystalDecisions.Shared.ParameterDiscreteValue();

			// Uses the same blank-start defaults as the Have* checks, 1 for the month and 1900 for
			// the year, so the report covers the range that was checked.
			StartMonth.Value=(txtMonth1.Text=="")? 1 : int.Parse(txtMonth1.Text);
			EndMonth.Value=int.Parse(txtMonth2.Text);
			StartYear.Value=(txtYear1.Text=="")? 1900 : int.Parse(txtYear1.Text);
			EndYear.Value=int.Parse(txtYear2.Text);

			myParameterValues3.Add(StartMonth);
			source.DataDefinition.ParameterFields["@a_startmonth"].ApplyCurrentValues(myParameterValues3);
			myParameterValues3.Clear();
			myParameterValues3.Add(EndMonth);
			source.DataDefinition.ParameterFields["@a_endmonth"].ApplyCurrentValues(myParameterValues3);
			myParameterValues3.Clear();
			myParameterValues3.Add(StartYear);
			source.DataDefinition.ParameterFields["@a_startyear"].ApplyCurrentValues(myParameterValues3);
			myParameterValues3.Clear();
			myParameterValues3.Add(EndYear);
			source.DataDefinition.ParameterFields["@a_endyear"].ApplyCurrentValues(myParameterValues3);

			return source ;
		}

		//检查数据
		private bool InspectData()
		{
			// Only the end area code, the end month and the end year are required. A blank start
			// value is passed through as typed.
			if (txtAreaID2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"结束地区编号不能为空！");
				JSUtil.Focus(this,"document.all.txtAreaID2");
				return false ;
			}
			// The end product ID or end product class is required only when the chosen print type
			// uses it.
			if(ddlPrint.SelectedIndex ==1)
			{
				if(txtProductID2.Text=="")
				{
					JSUtil.Alert(this,"结束产品编号不能为空！");
					JSUtil.Focus(this,"document.all.txtProductID2");
					return false ;
				}
			}
			else if(ddlPrint.SelectedIndex == 2)
			{
				if(txtProductClass2.Text=="")
				{
					JSUtil.Alert(this,"结束产品类别不能为空！");
					JSUtil.Focus(this,"document.all.txtProductClass2");
					return false ;
				}
			}
			// Checks run in a fixed order: end area, then end product or class, end month, end
			// year, start year, start month. The first failure alerts, moves the cursor to its
			// field and returns false.
			if (txtMonth2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"结束月份不能为空！");
				JSUtil.Focus(this,"document.all.txtMonth2");
				return false ;
			}
			else if (!IVUtil.InspectMonth(txtMonth2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"月份输入错误！");
				JAUtil.Select(this,"document.all.txtMonth2");
				return false ;
			}
			if(txtYear2.Text.Trim()=="")
			{
				JSUtil.Alert(this,"结束年份不能为空！");
				JSUtil.Focus(this,"document.all.txtYear2");
				return false;
			}
			if(!IVUtil.InspectYear(txtYear2.Text.Trim()))
			{
				JSUtil.Alert(this,"年份输入错误！");
				JAUtil.Select(this,"document.all.txtYear2");
				return false;
			}
			// Start year and start month are optional. They are format-checked only when not
			// empty, and blanks later become 1900 and 1.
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

		#region 改变打印类型时
		private void ddlPrint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Every case first hides and disables all product and class controls, then turns on
			// the set for the chosen type.
			switch(ddlPrint.SelectedIndex)
			{
				case 0:	//地区
					InEnabledProductIDClass();
					// Area-only mode shows the product ID fields but leaves them disabled, which
					// is also the state the page starts in.
					VisibleProductID();
					break;
				case 1:	//地区＋产品
					InEnabledProductIDClass();
					EnabledProductID();
					break;
				case 2:	//地区＋产品类别
					InEnabledProductIDClass();
					EnabledProductClass();
					break;
				default:
					break;
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// base.OnInit raises the Init event, so InitializeComponent must run first or
			// placearea_main_Init would not be attached in time.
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
			this.Init += new System.EventHandler(this.placearea_main_Init);

		}
		#endregion

		#region 工具栏处理方法
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the text of sender.ToString(), which includes each
			// button's ID, for example "ToolbarButton - btnOK".
			if (sender.ToString()=="ToolbarButton - btnExit")
			{		
				JSUtil.CloseParent(this);			
				return;
			}

			// OK uses the same DealWithPrint path as the Enter-key request.
			if (sender.ToString()=="ToolbarButton - btnOK")
			{			
				DealWithPrint();								
				return;
			}

			if (sender.ToString()=="ToolbarButton - btnHelp")
			{    
				//在线帮助,第一个IF，查询指定的目录的文件。如果没有再去HelpInfo查询内容。
				//本地目录检查
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+ @"\help\SalesOrder\Statistics\increasearea.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + @"/help/SalesOrder/Statistics/increasearea.htm",250);
				}
				else if (DBUtil.IsHelpExists("SalesOrder/Statistics/increasearea.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=" + "SalesOrder/Statistics/increasearea.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}

			}
		}

		/// <summary>
		/// Adds client-side double-click handlers that open the lookup windows. The values they
		/// leave in Session are then picked up by Text_OnDlbClick.
		/// </summary>
		private void placearea_main_Init(object sender, System.EventArgs e)
		{
			//在客户端添加双击事件
			txtAreaID1.Attributes.Add("OnDblClick","DblClickAreaID()");
			txtAreaID2.Attributes.Add("OnDblClick","DblClickAreaID()");

			txtProductID1.Attributes.Add("OnDblClick","DblClickProductID()");
			txtProductID2.Attributes.Add("OnDblClick","DblClickProductID()");

			txtProductClass1.Attributes.Add("OnDblClick","DblClickProductClass()");
			txtProductClass2.Attributes.Add("OnDblClick","DblClickProductClass()");

			// Sets the initial product and class controls to match ddlPrint index 0.
			InEnabledProductIDClass();
			VisibleProductID();
		}

		#endregion

		#region 界面控件处理
		/// <summary>
		/// Turns both product-ID and product-class labels and textboxes off and hides them, giving
		/// a known base state before one set is turned on.
		/// </summary>
		private void InEnabledProductIDClass()
		{
			LabProductClass1.Enabled = false ;
			LabProductClass2.Enabled = false ;
			LabProductID1.Enabled = false ;
			LabProductID2.Enabled = false ;
		
			txtProductClass1.Enabled = false ;
			txtProductClass2.Enabled = false ;
			txtProductID1.Enabled = false ;
			txtProductID2.Enabled = false ;

			LabProductClass1.Visible = false ;
			LabProductClass2.Visible = false ;
			LabProductID1.Visible = false ;
			LabProductID2.Visible = false ;
		
			txtProductClass1.Visible = false ;
			txtProductClass2.Visible = false ;
			txtProductID1.Visible = false ;
			txtProductID2.Visible = false ;
		}

		/// <summary>
		/// Shows and enables the product-ID labels and textboxes, for ddlPrint index 1.
		/// </summary>
		private void EnabledProductID()
		{
			LabProductID1.Enabled = true ;
			LabProductID2.Enabled = true ;
			
			txtProductID1.Enabled = true ;
			txtProductID2.Enabled = true ;			

			LabProductID1.Visible = true ;
			LabProductID2.Visible = true ;
			
			txtProductID1.Visible = true ;
			txtProductID2.Visible = true ;
		}

		/// <summary>
		/// Only makes the product-ID controls visible and leaves Enabled as it is, so after
		/// InEnabledProductIDClass they are shown but cannot be edited.
		/// </summary>
		private void VisibleProductID()
		{
			LabProductID1.Visible = true ;
			LabProductID2.Visible = true ;
			
			txtProductID1.Visible = true ;
			txtProductID2.Visible = true ;
		}

		/// <summary>
		/// Shows and enables the product-class labels and textboxes, for ddlPrint index 2.
		/// </summary>
		private void EnabledProductClass()
		{
			LabProductClass1.Enabled = true ;
			LabProductClass2.Enabled = true ;
			
			txtProductClass1.Enabled = true ;
			txtProductClass2.Enabled = true ;			

			LabProductClass1.Visible = true ;
			LabProductClass2.Visible = true ;
			
			txtProductClass1.Visible = true ;
			txtProductClass2.Visible = true ;

		}
		#endregion
	}
}
