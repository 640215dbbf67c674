/*
 * Grid frame of the MRP forecast screen showing twelve monthly rows for one material and forecast
 * number, with last year's usage next to this year's planned amount. LastAmount fills a dataset
 * table from the MrpLastAmount stored procedure, InitDataList builds the rows, and strAmount picks
 * each month's amount out of that table. The material and forecast number arrive from frame_02
 * through Session and are kept in ViewState. When client script puts a value in txtHidden, that
 * value is sent with them to frame_04.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using System.Web.Security;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.ReportSource;

namespace brametra.PlanManage.MrpManage
{
	public class forecastplan_03 : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();
		protected System.Web.UI.HtmlControls.HtmlInputHidden txtHidden;
		protected System.Web.UI.WebControls.DataList DataList1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			string[] MrpInputData=null;

			PrepareSqlOperation();
			if (Session["forecastplan_02_Event"]!=null && Session["forecastplan_02_Event"].Equals("Disp_frame_03") && Session["forecastplan_02_InputData"]!=null)
			{
				Session.Remove("forecastplan_02_Event");
				// Moved from Session into ViewState so the input survives later postbacks of this
				// frame after the session entry is removed.
				this.ViewState.Add("forecastplan_02_InputData",Session["forecastplan_02_InputData"]);
				Session.Remove("forecastplan_02_InputData");
				MrpInputData = new string[2];
				try 
				{
					MrpInputData[0]=((string[])this.ViewState["forecastplan_02_InputData"])[0].Trim();
					MrpInputData[1]=((string[])this.ViewState["forecastplan_02_InputData"])[1].Trim();
				}
				catch
				{
					return;
				}
				InitDataList(MrpInputData[0],MrpInputData[1]);
			}
			if (!Page.IsPostBack)
			{
				// On first load DBNull.Value.ToString() gives empty strings, so the grid is built
				// for an empty material and forecast number.
				InitDataList(DBNull.Value.ToString(),DBNull.Value.ToString());
			}
			// A value in txtHidden only acts once a material has been displayed; it is cleared so
			// the next postback does not forward it again.
			if (txtHidden.Value!="" && this.ViewState["forecastplan_02_InputData"]!=null)
			{
				MrpInputData=new string[3];
				MrpInputData[0]=((string[])this.ViewState["forecastplan_02_InputData"])[0].Trim();
				MrpInputData[1]=((string[])this.ViewState["forecastplan_02_InputData"])[1].Trim();
				MrpInputData[2]=txtHidden.Value;
				txtHidden.Value=null;
				Session.Add("InputData",MrpInputData);
				Session.Add("forecastplan_02_Event","Disp_frame_04");
				JSUtil.SubmitForm(this,"top.frames['frame_04'].forecastplan_04");
			}
		}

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
			this.Load += new System.EventHandler(this.Page_Load);
		}

		//----------------------------设置选取数据的方式------------------------------------

		private void PrepareSqlOperation()  
		{
			theSqlConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]; 
			theSqlSelectCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlDeleteCommand.Connection = theSqlConnection;
			theSqlUpdateCommand.Connection = theSqlConnection;
			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;
		}

		//-------------------------------------取去年的用量--------------------------------------

		private int LastAmount(string ID,string ForecastNo)
		{
			theSqlSelectCommand.CommandText="[MrpLastAmount]";
			theSqlSelectCommand.CommandType=CommandType.StoredProcedure;
			SqlParameter sqlParameter1=theSqlSelectCommand.Parameters.Add("@MaterId", SqlDbType.NVarChar, 20);
			SqlParameter sqlParameter2=theSqlSelectCommand.Parameters.Add("@Forecast", SqlDbType.NVarChar, 6);
			sqlParameter1.Value=ID;
			sqlParameter2.Value=ForecastNo;
			try
			{				
				// Fill opens and closes the connection itself; the catch closes it as well and
				// returns -1 so InitDataList skips building the grid.
				theSqlDataAdapter.Fill(theDataSet,"MRP去年用量");
			}
			catch(Exception e2)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"从[计划管理_MRP预测]取数据不成功，重新再来。"+e2.ToString());
				return -1;
			}
			return 0;
		}

		//-------------------------------创建表来绑定DataList控件------------------------------

		private void InitDataList(string ID,string ForecastNo)
		{
			if (LastAmount(ID,ForecastNo)==-1)
			{
				return;
			}
			DataTable dt=new DataTable();
			dt.Columns.Add("Month",System.Type.GetType("System.String"));
			dt.Columns.Add("Last",System.Type.GetType("System.String"));
			dt.Columns.Add("Now",System.Type.GetType("System.String"));
			DataRowCollection dr=dt.Rows;
			int i;
			DataRow mydr;
			// The first row holds the column captions as data, so the list shows headings above
			// the twelve months.
			dr.Add(new object[3]{"月份","去年用量","计划量"});
			for (i=1;i<=12;i++)
			{
				mydr=dt.NewRow();
				mydr["Month"]=i.ToString()+"月份";
				// Both columns read the same table, Last by the previous year and Now by the
				// current year; for month 3 in a current year Y, Last looks up Y-1.03 and Now
				// looks up Y.03.
				mydr["Last"]=strAmount((DateTime.Today).AddYears(-1).Year.ToString(),i.ToString());
				mydr["Now"]=strAmount((DateTime.Today).Year.ToString(),i.ToString());
				dt.Rows.Add(mydr);
			}
			DataList1.RepeatDirection = RepeatDirection.Vertical;
			DataList1.DataSource=dt;
			DataList1.DataBind();
		}

		//------------------------------检索出年月的需求数量,没有则返回0-------------------

		private string strAmount (string Year,string Month)
		{
			string Expression;
			DataRow[] dataRow;
			string Amount="";

			// Months are padded to two digits, so month 3 matches 'Y.03' and month 12 stays
			// 'Y.12'; the year and month come from InitDataList, not from user input.
			Expression="需求日期 = '"+Year+"."+Month.PadLeft(2,'0')+"'";
			dataRow = theDataSet.Tables["MRP去年用量"].Select(Expression);
			// Only the first matching row is used; a month with no row shows 0.
			if (dataRow!=null && dataRow.Length>=1)
			{
				Amount=dataRow[0]["需求数量"].ToString();
			}
			else
			{
				Amount="0";
			}
			return Amount;
		}
	}
}
