/*
 * Reads a Produce range, year and month bounds and an optional Yewu range from a form, validates
 * them and hands a parameterised Crystal report to a print page. A print starts either from the
 * toolbar OK button or from a load whose query string carries Event=OnEnterPress. Both go through
 * DealWithPrint, which runs InspectData and then DoPrint_Product. DoPrint_Product uses
 * DropDownList1's index to pick a stored procedure and an .rpt file, runs the matching HaveData
 * check on the shared connection, fills the report in SetParameters, stores it in
 * Session["reportSource"] and redirects. Page_Load also copies values that picker pages left in
 * session keys into the text box named by the clickedid query value.
 */
namespace brametra.SalesOrder.Statistics
{
	#region Import Namespace
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Web;
    using CrystalDecisions.Shared;
	using DataTransformService;
	#endregion

	public class placepersonnel_main : System.Web.UI.Page
	{
		#region Varibles Declared
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.DropDownList DropDownList2;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtYear2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtMonth2;
		protected System.Web.UI.WebControls.TextBox txtMonth1;
		protected System.Web.UI.WebControls.TextBox txtYear1;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label LabelYewu2;
		protected System.Web.UI.WebControls.TextBox txtYewu2;
		protected System.Web.UI.WebControls.TextBox txtYewu1;
		protected System.Web.UI.WebControls.Label LabelYewu1;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtProduce2;
		protected System.Web.UI.WebControls.TextBox txtProduce1;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label2;
		/// <summary>
		/// Index 0, 1 or 2 picks the report variant and its existence check, and decides whether
		/// the Yewu range is enabled and which picker session key Add_TextBox reads.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// One connection per page instance, built from the BrametraSqlConnectionString app setting
		/// and shared by the three HaveData methods. Each of them opens it and closes it again on
		/// both its normal and its error path.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#endregion

		#region Page_Load
		/// <summary>
		/// Runs on every request, postback or not. The two picker-copy steps run before the
		/// Enter-key print, so a value just returned from a picker is already in its box when the
		/// fields are read.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Both steps write to the box named by clickedid. Add_TextBox runs second, so when
			// PersonnalID and BomID or ClassID are all present, the BomID or ClassID value is the
			// one that remains.
			Text_OnDlbClick();
			Add_TextBox();

			// An Enter-key print arrives as a query-string flag rather than a toolbar click, and
			// it goes through the same DealWithPrint validation.
			if(Request.QueryString["Event"] == "OnEnterPress")
			{
				// The script text points the form named placepersonnel_main back at the page
				// without a query string. This keeps the next postback from carrying
				// Event=OnEnterPress again.
				JSUtil.ExecuteBlock(this, "placepersonnel_main.action=\"placepersonnel_main.aspx\"");
				DealWithPrint();
			}
		}
		#endregion

		#region 根据用户岗位，放置用户名
		/// <summary> 
		/// 描述：根据用户岗位，放置用户名
		/// </summary>
		private CrystalDecisions.CrystalReports.Engine.ReportDocument SetParameters(CrystalDecisions.CrystalReports.Engine.ReportDocument source)
		{
			#region 打印者
			// Fills every report parameter from the form, the session and the database, and
			// returns the same document it was given. The ParameterValues collections are reused,
			// so each is cleared before the next value is added; without Clear a parameter would
			// also receive the earlier values.
			CrystalDecisions.Shared.ParameterValues pValues = new ParameterValues ();
			CrystalDecisions.Shared.ParameterDiscreteValue pDiscreteValue = new ParameterDiscreteValue ();
			// Finds 岗位名称 through the 岗位编号 stored for the account in Session["uid"]. Single quotes
			// in the id are doubled so the id stays inside the SQL literal.
			string mySqlString = "select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='"+Session["uid"].ToString().Replace("'", "''")+"')";
			DBZenberia helpDataBase = new DBZenberia();
			// A count above zero puts the first column of the first row into 打印者. When no row
			// comes back, an empty string is used.
			if (helpDataBase.ExecuteSelectCommand(mySqlString,"基础信息_岗位编号")>0)
			{
				pDiscreteValue.Value =helpDataBase.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			}
			else
			{
				pDiscreteValue.Value ="" ;
			}
			pValues.Add (pDiscreteValue);
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues (pValues);
			#endregion

			#region 打印范围
			CrystalDecisions.Shared.ParameterDiscreteValue pDiscreteValue1 = new ParameterDiscreteValue ();
			// This value is caption text only, so begin year and month appear exactly as typed.
			// With txtYear1 and txtMonth1 blank, the caption shows "/" between two empty spots,
			// while @beginYear and @beginMonth below receive 1900 and 1.
			pDiscreteValue1.Value = "[业务员编号： " +
				txtProduce1.Text +
				"--" +
				txtProduce2.Text +
				"][年/月： " +
				txtYear1.Text +
				"/" +
				txtMonth1.Text +
				"--" +
				txtYear2.Text +
				"/" +
				txtMonth2.Text +
				"]" ;
			pValues.Clear();
			pValues.Add (pDiscreteValue1);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues (pValues);
			#endregion

			#region 查询范围参数
			CrystalDecisions.Shared.ParameterValues myParameterValues = new CrystalDecisions.Shared.ParameterValues ();
			CrystalDecisions.Shared.ParameterDiscreteValue dvProduce1 = new ParameterDiscreteValue ();
			dvProduce1.Value =txtProduce1.Text;
			myParameterValues.Add (dvProduce1);
			// @Produce1 and @Produce2 receive the raw text, the same values the HaveData checks
			// send as Char(20).
			source.DataDefinition.ParameterFields["@Produce1"].ApplyCurrentValues (myParameterValues);

			CrystalDecisions.Shared.ParameterDiscreteValue dvProduce2 = new ParameterDiscreteValue ();
			dvProduce2.Value =txtProduce2.Text;
			myParameterValues.Clear();
			myParameterValues.Add (dvProduce2);
			source.DataDefinition.ParameterFields["@Produce2"].ApplyCurrentValues (myParameterValues);
	
			// Index 1 and index 2 both send txtYewu1 and txtYewu2 as @Saler1 and @Saler2. Index 0
			// sets neither, in line with XS_Yewu, whose check takes no Saler parameters.
			switch (DropDownList1.SelectedIndex)
			{
				case 1:
					#region 产品编号
					CrystalDecisions.Shared.ParameterDiscreteValue dvYewu1 = new ParameterDiscreteValue ();
					dvYewu1.Value =txtYewu1.Text;
					myParameterValues.Clear();
					myParameterValues.Add (dvYewu1);
					source.DataDefinition.ParameterFields["@Saler1"].ApplyCurrentValues (myParameterValues);
					CrystalDecisions.Shared.ParameterDiscreteValue dvYewu2 = new ParameterDiscreteValue ();
					dvYewu2.Value =txtYewu2.Text;
					myParameterValues.Clear();
					myParameterValues.Add (dvYewu2);
					source.DataDefinition.ParameterFields["@Saler2"].ApplyCurrentValues (myParameterValues);
					#endregion
					break;
				case 2:
					#region 产品类别
					CrystalDecisions.Shared.ParameterDiscreteValue dvYewu11 = new ParameterDiscreteValue ();
					dvYewu11.Value =txtYewu1.Text;
					myParameterValues.Clear();
					myParameterValues.Add (dvYewu11);
					source.DataDefinition.ParameterFields["@Saler1"].ApplyCurrentValues (myParameterValues);
					CrystalDecisions.Shared.ParameterDiscreteValue dvYewu21 = new ParameterDiscreteValue ();
					dvYewu21.Value =txtYewu2.Text;
					myParameterValues.Clear();
					myParameterValues.Add (dvYewu21);
					source.DataDefinition.ParameterFields["@Saler2"].ApplyCurrentValues (myParameterValues);
					#endregion
					break;
				default:
					break;
			}

			// Each index from 0 to 3 builds the 依法排序 caption the same way: 依, the selected item
			// text, "+" and the radio text. For example, item "A" with radio "B" gives "依A+B". An
			// index outside 0 to 3 leaves the caption unset.
			switch (DropDownList2.SelectedIndex)
			{
				case 0:
					#region 0 升序
					CrystalDecisions.Shared.ParameterDiscreteValue dvDropDownList2 = new ParameterDiscreteValue ();
					dvDropDownList2.Value ="依" + DropDownList2.SelectedItem.Text + "+" + RadioButtonList1.SelectedItem.Text;
					myParameterValues.Clear();
					myParameterValues.Add (dvDropDownList2);
					source.DataDefinition.ParameterFields["依法排序"].ApplyCurrentValues (myParameterValues);
					#endregion
					break;
				case 1:
					#region 1 降序
					CrystalDecisions.Shared.ParameterDiscreteValue dvDropDownList21 = new ParameterDiscreteValue ();
					dvDropDownList21.Value ="依" + DropDownList2.SelectedItem.Text + "+" + RadioButtonList1.SelectedItem.Text;
					myParameterValues.Clear();
					myParameterValues.Add (dvDropDownList21);
					source.DataDefinition.ParameterFields["依法排序"].ApplyCurrentValues (myParameterValues);
					#endregion
					break;
				case 2:
					#region 2 合计
					CrystalDecisions.Shared.ParameterDiscreteValue dvDropDownList22 = new ParameterDiscreteValue ();
					dvDropDownList22.Value ="依" + DropDownList2.SelectedItem.Text + "+" + RadioButtonList1.SelectedItem.Text;
					myParameterValues.Clear();
					myParameterValues.Add (dvDropDownList22);
					source.DataDefinition.ParameterFields["依法排序"].ApplyCurrentValues (myParameterValues);
					#endregion
					break;
				case 3:
					#region 3 平均值
					CrystalDecisions.Shared.ParameterDiscreteValue dvDropDownList23 = new ParameterDiscreteValue ();
					dvDropDownList23.Value ="依" + DropDownList2.SelectedItem.Text + "+" + RadioButtonList1.SelectedItem.Text;
					myParameterValues.Clear();
					myParameterValues.Add (dvDropDownList23);
					source.DataDefinition.ParameterFields["依法排序"].ApplyCurrentValues (myParameterValues);
					#endregion
					break;
			}

			CrystalDecisions.Shared.ParameterValues dateTimeParameterValues = new CrystalDecisions.Shared.ParameterValues ();
			CrystalDecisions.Shared.ParameterDiscreteValue dvbeginYear = new ParameterDiscreteValue ();
			// A blank begin year becomes 1900 here and a blank begin month becomes 1 below. These
			// are the same defaults the HaveData checks use, so the check and the report cover the
			// same range. Non-blank text has already passed IVUtil in InspectData.
			dvbeginYear.Value =txtYear1.Text==""?1900:int.Parse(txtYear1.Text);
			dateTimeParameterValues.Add (dvbeginYear);
			source.DataDefinition.ParameterFields["@beginYear"].ApplyCurrentValues (dateTimeParameterValues);

			CrystalDecisions.Shared.ParameterDiscreteValue dvdvendDate = new ParameterDiscreteValue ();
			// End year and end month go in as the entered text. InspectData has already required
			// both to be non-blank and passed them through IVUtil.
			dvdvendDate.Value =txtYear2.Text;
			dateTimeParameterValues.Clear();
			dateTimeParameterValues.Add (dvdvendDate);
			source.DataDefinition.ParameterFields["@endYear"].ApplyCurrentValues (dateTimeParameterValues);

			CrystalDecisions.Shared.ParameterDiscreteValue dvbeginMonth = new ParameterDiscreteValue ();
			dvbeginMonth.Value =txtMonth1.Text==""?1:int.Parse(txtMonth1.Text);
			dateTimeParameterValues.Clear();
			dateTimeParameterValues.Add (dvbeginMonth);
			source.DataDefinition.ParameterFields["@beginMonth"].ApplyCurrentValues (dateTimeParameterValues);

			CrystalDecisions.Shared.ParameterDiscreteValue dvendMonth = new ParameterDiscreteValue ();
			dvendMonth.Value =txtMonth2.Text;
			dateTimeParameterValues.Clear();
			dateTimeParameterValues.Add (dvendMonth);
			source.DataDefinition.ParameterFields["@endMonth"].ApplyCurrentValues (dateTimeParameterValues);

			CrystalDecisions.Shared.ParameterValues myNewParameterValues = new CrystalDecisions.Shared.ParameterValues ();
			CrystalDecisions.Shared.ParameterDiscreteValue dvType = new ParameterDiscreteValue ();
			// @Type is the radio list's zero-based index, while @Order is the sort list's index
			// plus one; for example, sort index 2 sends 3. The HaveData checks send the same two
			// numbers.
			dvType.Value =RadioButtonList1.SelectedIndex;
			myNewParameterValues.Add (dvType);
			source.DataDefinition.ParameterFields["@Type"].ApplyCurrentValues (myNewParameterValues);

			CrystalDecisions.Shared.ParameterDiscreteValue dvDropDownList2Order = new ParameterDiscreteValue ();
			dvDropDownList2Order.Value = Convert.ToInt32(DropDownList2.SelectedIndex)+1;
			myNewParameterValues.Clear();
			myNewParameterValues.Add (dvDropDownList2Order);
			source.DataDefinition.ParameterFields["@Order"].ApplyCurrentValues (myNewParameterValues);
			#endregion

			return source;
		}
		#endregion
		
		#region HaveData_placepersonnel_CR1
		/// <summary>
		/// 检查是否有数据
		/// </summary>
		/// <returns></returns>
		private bool HaveData_placepersonnel_CR11()
		{
			// Runs XS_Yewu with the filters the CR1-1 report receives and returns true when the
			// first Read yields a row. Only whether a row exists matters; nothing in it is read.
			bool IsHaveData = false;
			SqlDataReader myDataReader;
			SqlCommand myCommand = new SqlCommand("XS_Yewu",this.sqlConnection1);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add ("@Type",SqlDbType.Int);
			myCommand.Parameters["@Type"].Value = RadioButtonList1.SelectedIndex;
			myCommand.Parameters.Add ("@Order",SqlDbType.Int);
			myCommand.Parameters["@Order"].Value =DropDownList2.SelectedIndex+1;
			myCommand.Parameters.Add("@Produce1",SqlDbType.Char,20);
			myCommand.Parameters["@Produce1"].Value = txtProduce1.Text;
			myCommand.Parameters.Add("@Produce2",SqlDbType.Char,20);
			myCommand.Parameters["@Produce2"].Value = txtProduce2.Text;

			// The month and year parameters are SmallInt here but Int in the other two checks.
			// Blank begin values default to 1 and 1900.
			myCommand.Parameters.Add("@beginMonth",SqlDbType.SmallInt);
			if (txtMonth1.Text.ToString().Equals(""))
				myCommand.Parameters["@beginMonth"].Value = 1;
			else
				myCommand.Parameters["@beginMonth"].Value = int.Parse(txtMonth1.Text);

            myCommand.Parameters.Add("@endmonth", SqlDbType.SmallInt);
			// int.Parse is reached only after InspectData has required the end month and end year
			// to be non-blank and valid per IVUtil.
			myCommand.Parameters["@endmonth"].Value = int.Parse(txtMonth2.Text);

			myCommand.Parameters.Add("@beginYear",SqlDbType.SmallInt);
			if (txtYear1.Text.ToString().Equals(""))
				myCommand.Parameters["@beginYear"].Value = 1900;
			else
				myCommand.Parameters["@beginYear"].Value = int.Parse(txtYear1.Text);
			
			myCommand.Parameters.Add("@endYear",SqlDbType.SmallInt);
			myCommand.Parameters["@endYear"].Value = int.Parse(txtYear2.Text);

			// The connection is opened outside the try, so only a failure in ExecuteReader reaches
			// the catch.
			myCommand.Connection.Open();

			try
			{	myDataReader = myCommand.ExecuteReader();}
			catch(Exception er)
			{
				#region 提示信息，关闭连接退出
				// On failure the exception message goes to JSUtil.Alert together with a prompt to
				// check the stored procedure. The connection is then closed and false is returned,
				// which DoPrint_Product treats as no data, so a second alert follows.
				JSUtil.Alert(this, er.Message.ToString()+"\n" +"请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return IsHaveData;
				#endregion
			}
	
			// A single Read is enough, because any returned row means there is something to print.
			if (myDataReader.Read ())
			{
				IsHaveData = true;
			}
	
			myDataReader.Close ();
			myCommand.Connection.Close();
			return IsHaveData;

		}
		#endregion

		#region HaveData_placepersonnel_CR1
		/// <summary>
		/// 检查是否有数据
		/// </summary>
		/// <returns></returns>
		private bool HaveData_placepersonnel_CR12()
		{
			// Works like HaveData_placepersonnel_CR11, but runs XS_Yewu_produce and also sends
			// txtYewu1 and txtYewu2 as @Saler1 and @Saler2, matching DropDownList1 index 1.
			bool IsHaveData = false;
			SqlDataReader myDataReader;
			SqlCommand myCommand = new SqlCommand("XS_Yewu_produce",this.sqlConnection1);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add ("@Type",SqlDbType.Int);
			myCommand.Parameters["@Type"].Value = RadioButtonList1.SelectedIndex;
			myCommand.Parameters.Add ("@Order",SqlDbType.Int);
			myCommand.Parameters["@Order"].Value =DropDownList2.SelectedIndex+1;
			myCommand.Parameters.Add("@Produce1",SqlDbType.Char,20);
			myCommand.Parameters["@Produce1"].Value = txtProduce1.Text;
			myCommand.Parameters.Add("@Produce2",SqlDbType.Char,20);
			myCommand.Parameters["@Produce2"].Value = txtProduce2.Text;

			#region 产品编号
			myCommand.Parameters.Add("@Saler1",SqlDbType.Char,20);
			myCommand.Parameters["@Saler1"].Value = txtYewu1.Text;
			myCommand.Parameters.Add("@Saler2",SqlDbType.Char,20);
			myCommand.Parameters["@Saler2"].Value = txtYewu2.Text;
			#endregion

			// Int is used here instead of SmallInt, but the defaults for blank begin values stay 1
			// and 1900.
			myCommand.Parameters.Add("@beginMonth",SqlDbType.Int);
			if (txtMonth1.Text.ToString().Equals(""))
				myCommand.Parameters["@beginMonth"].Value = 1;
			else
				myCommand.Parameters["@beginMonth"].Value = int.Parse(txtMonth1.Text);

			myCommand.Parameters.Add("@endmonth",SqlDbType.Int);
			myCommand.Parameters["@endmonth"].Value = int.Parse(txtMonth2.Text);

			myCommand.Parameters.Add("@beginYear",SqlDbType.Int);
			if (txtYear1.Text.ToString().Equals(""))
				myCommand.Parameters["@beginYear"].Value = 1900;
			else
				myCommand.Parameters["@beginYear"].Value = int.Parse(txtYear1.Text);
			
			myCommand.Parameters.Add("@endYear",SqlDbType.Int);
			myCommand.Parameters["@endYear"].Value = int.Parse(txtYear2.Text);

			myCommand.Connection.Open();

			try
			{	myDataReader = myCommand.ExecuteReader();}
			catch(Exception er)
			{
				#region 提示信息，关闭连接退出
				JSUtil.Alert(this, er.Message.ToString()+"\n" +"请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return IsHaveData;
				#endregion
			}
	
			if (myDataReader.Read ())
			{
				IsHaveData = true;
			}
	
			myDataReader.Close ();
			myCommand.Connection.Close();
			return IsHaveData;

		}
		#endregion

		#region HaveData_placepersonnel_CR1
		/// <summary>
		/// 检查是否有数据
		/// </summary>
		/// <returns></returns>
		private bool HaveData_placepersonnel_CR13()
		{
			// Same as HaveData_placepersonnel_CR12 except that the procedure is
			// XS_Yewu_produceType, which serves DropDownList1 index 2.
			bool IsHaveData = false;
			SqlDataReader myDataReader;
			SqlCommand myCommand = new SqlCommand("XS_Yewu_produceType",this.sqlConnection1);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add ("@Type",SqlDbType.Int);
			myCommand.Parameters["@Type"].Value = RadioButtonList1.SelectedIndex;
			myCommand.Parameters.Add ("@Order",SqlDbType.Int);
			myCommand.Parameters["@Order"].Value =DropDownList2.SelectedIndex+1;
			myCommand.Parameters.Add("@Produce1",SqlDbType.Char,20);
			myCommand.Parameters["@Produce1"].Value = txtProduce1.Text;
			myCommand.Parameters.Add("@Produce2",SqlDbType.Char,20);
			myCommand.Parameters["@Produce2"].Value = txtProduce2.Text;

			#region 产品类别
			myCommand.Parameters.Add("@Saler1",SqlDbType.Char,20);
			myCommand.Parameters["@Saler1"].Value = txtYewu1.Text;
			myCommand.Parameters.Add("@Saler2",SqlDbType.Char,20);
			myCommand.Parameters["@Saler2"].Value = txtYewu2.Text;
			#endregion

			myCommand.Parameters.Add("@beginMonth",SqlDbType.Int);
			if (txtMonth1.Text.ToString().Equals(""))
				myCommand.Parameters["@beginMonth"].Value = 1;
			else
				myCommand.Parameters["@beginMonth"].Value = int.Parse(txtMonth1.Text);

			myCommand.Parameters.Add("@endmonth",SqlDbType.Int);
			myCommand.Parameters["@endmonth"].Value = int.Parse(txtMonth2.Text);

			myCommand.Parameters.Add("@beginYear",SqlDbType.Int);
			if (txtYear1.Text.ToString().Equals(""))
				myCommand.Parameters["@beginYear"].Value = 1900;
			else
				myCommand.Parameters["@beginYear"].Value = int.Parse(txtYear1.Text);
			
			myCommand.Parameters.Add("@endYear",SqlDbType.Int);
			myCommand.Parameters["@endYear"].Value = int.Parse(txtYear2.Text);

			myCommand.Connection.Open();

			try
			{	myDataReader = myCommand.ExecuteReader();}
			catch(Exception er)
			{
				#region 提示信息，关闭连接退出
				JSUtil.Alert(this, er.Message.ToString()+"\n" +"请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return IsHaveData;
				#endregion
			}
	
			if (myDataReader.Read ())
			{
				IsHaveData = true;
			}
	
			myDataReader.Close ();
			myCommand.Connection.Close();
			return IsHaveData;

		}
		#endregion

		#region DoPrint_Product
		private void DoPrint_Product()
		{
			#region CR1
			// Each DropDownList1 index pairs one existence check with one .rpt file under
			// SalesOrder/Statistics: 0 uses XS_Yewu and CR1-1, 1 uses XS_Yewu_produce and CR1-2,
			// and 2 uses XS_Yewu_produceType and CR1-3. The check runs first, so an empty result
			// returns before any report file is loaded.
			CrystalDecisions.CrystalReports.Engine.ReportDocument myReportDocument = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
			switch (DropDownList1.SelectedIndex)
			{
				case 0:
					#region 按业务员编号
					if (!HaveData_placepersonnel_CR11())
					{
						JSUtil.Alert(this, "查询条件内无数据可供打印！");
						return;
					}

					// Load has to come before SetParameters, because SetParameters looks up
					// parameter fields by name in the loaded report's definition.
					myReportDocument.Load(Server.MapPath(Request.ApplicationPath +"/SalesOrder/Statistics/placepersonnel_CR1-1.rpt"));
					myReportDocument = SetParameters(myReportDocument) ;
					#endregion
					break;
				case 1:
					#region 按产品编号
					if (!HaveData_placepersonnel_CR12())
					{
						JSUtil.Alert(this, "查询条件内无数据可供打印！");
						return;
					}

					myReportDocument.Load(Server.MapPath(Request.ApplicationPath +"/SalesOrder/Statistics/placepersonnel_CR1-2.rpt"));
					myReportDocument = SetParameters(myReportDocument) ;
					#endregion
					break;
				case 2:
					#region 按产品类别
					if (!HaveData_placepersonnel_CR13())
					{
						JSUtil.Alert(this, "查询条件内无数据可供打印！");
						return;
					}

					myReportDocument.Load(Server.MapPath(Request.ApplicationPath +"/SalesOrder/Statistics/placepersonnel_CR1-3.rpt"));
					myReportDocument = SetParameters(myReportDocument) ;
					#endregion
					break;
			}
			#endregion

			#region 打印参数送入
			// The filled report is handed over through Session["reportSource"], and the browser is
			// redirected to Print/Default.htm under the path returned by UIUtil.GetCommonPagePath.
			Session["reportSource"] = myReportDocument;
			Response.Redirect(UIUtil.GetCommonPagePath(Request) +"/Print/Default.htm");
			#endregion
		}
		#endregion

		#region Inspectdata
		/// <summary>
		/// 检查有效性
		/// </summary>
		/// <returns></returns>
		private bool InspectData()
		{
			// The checks run in a fixed order and stop at the first failure, which alerts, moves
			// focus or selection to that box and returns false. End Produce, end year and end
			// month are required. Begin year and begin month are optional and are checked only
			// when not blank. txtProduce1 and the Yewu boxes are not checked.
			if(txtProduce2.Text.ToString().Trim() == "")				//生产编号
			{
				JSUtil.Alert(this, "结束业务员编号不能为空！");
				JSUtil.Focus(this, "document.all.txtProduce2");
				return false;
			}

			if(txtYear2.Text.ToString().Trim() == "")					//年
			{
				JSUtil.Alert(this, "结束年份不能为空！");
				JSUtil.Focus(this, "document.all.txtYear2");
				return false;
			}
			else
			{
				if (!IVUtil.InspectYear(txtYear2.Text.ToString().Trim() ))
				{
					JSUtil.Alert(this, "年份输入错误！");
					JAUtil.Select(this, "document.all.txtYear2");
					return false;
				}
			}

			if(txtMonth2.Text.ToString().Trim() == "")					//月
			{
				JSUtil.Alert(this, "结束月份不能为空！");
				JSUtil.Focus(this, "document.all.txtMonth2");
				return false;
			}
			else
			{
				if (!IVUtil.InspectMonth(txtMonth2.Text.ToString().Trim() ))
				{
					JSUtil.Alert(this, "月份输入错误！");
					JAUtil.Select(this, "document.all.txtMonth2");
					return false;
				}
			}

			// This blank test does not trim, so a begin year made only of spaces goes to
			// IVUtil.InspectYear instead of being treated as blank.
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

		#region DealWithPrint
		private void DealWithPrint()
		{
			// This is the shared entry for the toolbar OK button and the Enter-key request.
			// Nothing is queried or loaded unless validation passes.
			if (!InspectData())
				return;

			DoPrint_Product();
		}
		#endregion

		#region 	Add_TextBox()
		//如果点击产品复选框时
		private void Add_TextBox()
		{
			// Acts only when clickedid is in the query string; its value is the ID of the text box
			// to fill.
			if(Request.QueryString["clickedid"] != null)
			{
				// Index 1 takes the value from Session["BomID"] and index 2 from
				// Session["ClassID"]. The key is cleared after copying so a later request does not
				// copy it again. Index 0 does nothing here.
				switch (DropDownList1.SelectedIndex)
				{
					case 1:		//输入产品编号，从产品复选框取值并赋于文本框
						if (Session["BomID"] != null)
						{
							((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["BomID"].ToString().Trim();
							Session["BomID"] = null;
						}
						JSUtil.ExecuteBlock(this, "placepersonnel_main.action=\"placepersonnel_main.aspx\"");
						break;
					case 2		: //输入产品类别，从产品类别复选框取值并赋于文本框
					if (Session["ClassID"] != null)
					{
						((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["ClassID"].ToString().Trim();
						Session["ClassID"] = null;
					}
					JSUtil.ExecuteBlock(this, "placepersonnel_main.action=\"placepersonnel_main.aspx\"");
					break;
				}
			}
		}
		#endregion

		#region 	Text_OnDlbClick() 
		//双击生产编号文本框时
		private void Text_OnDlbClick()
		{
			// Copies Session["PersonnalID"] into the box named by clickedid whatever DropDownList1
			// shows, then clears the key so the value is used once.
			if(Request.QueryString["clickedid"] != null)
			{
				if (Session["PersonnalID"] != null)
				{
					((TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["PersonnalID"].ToString().Trim();
					Session["PersonnalID"] = null;
				}
				JSUtil.ExecuteBlock(this, "placepersonnel_main.action=\"placepersonnel_main.aspx\"");
			}
		}
		#endregion

		#region 页面属性改变
		/// <summary>
		/// Disables both Yewu labels and both Yewu text boxes; EnabledDepartmentID below does the
		/// reverse. Both the Init handler and DropDownList1 index 0 call this method.
		/// </summary>
		private void InEnabledDepartmentID()
		{
			LabelYewu1.Enabled = false;
			LabelYewu2.Enabled = false;
			txtYewu1.Enabled = false;
			txtYewu2.Enabled = false; 
		}
		private void EnabledDepartmentID()
		{
			LabelYewu1.Enabled = true;
			LabelYewu2.Enabled = true;
			txtYewu1.Enabled = true;
			txtYewu2.Enabled = true; 
		}
		#endregion

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit so that placepersonnel_main_Init is already
		/// subscribed when base.OnInit raises Init.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.DropDownList1.SelectedIndexChanged += new System.EventHandler(this.DropDownList1_SelectedIndexChanged);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.placepersonnel_main_Init);
		}
		#endregion

		#region Toolbar1 工具条单击事件
		/// <summary>
		/// Buttons are told apart by sender.ToString(), which has to match "ToolbarButton - "
		/// followed by the button ID exactly. Each test is separate, so one click runs at most the
		/// branch whose text matches.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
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
				//首先判断在服务器端，WebHelp下有没有相应的htm文件，如果没有再判断在数据库里有记录没有
				//如果仍然没有，提示说尚未对本页面进行帮助描述
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+ "\\help\\SalesOrder\\Statistics\\placepersonnel_main.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/SalesOrder/Statistics/placepersonnel_main.htm",250);
				}
				else
				{
					if (DBUtil.IsHelpExists("SalesOrder/Statistics/placepersonnel_main.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=SalesOrder/Statistics/placepersonnel_main.aspx",250);
					}
					else
					{
						ZenberiaDataBase help = new ZenberiaDataBase();
						JSUtil.Alert(this,help.Info(1400));
					}
				}

			}

		}
		#endregion
		#region DropDownList1	选择时触发
		private void DropDownList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch (DropDownList1.SelectedIndex)
			{
				case 0:
					InEnabledDepartmentID();
					break;
				case 1: 
					EnabledDepartmentID();
					LabelYewu1.Text = "起始 产品编号";
					LabelYewu2.Text = "结束 产品编号";
					break;
				case 2:
					LabelYewu1.Enabled = true;
					LabelYewu2.Enabled = true;
					txtYewu1.Enabled = true;
					txtYewu2.Enabled = true;
					
					LabelYewu1.Text = "起始 产品类别";
					LabelYewu2.Text = "结束 产品类别";
					break;
			}
		}
		#endregion

		/// <summary>
		/// Disables the Yewu range during Init, which runs before view state, postback data and the
		/// SelectedIndexChanged handler are applied.
		/// </summary>
		private void placepersonnel_main_Init(object sender, System.EventArgs e)
		{
			InEnabledDepartmentID();
		}

	}
}
