/*
 * List frame of time bucket numbers. It shows an empty grid on first load. It lists every number
 * when frame03 leaves "Disp" in session, or only a range when a query dialog leaves a start and
 * end array. Clicking a row puts its number in Session["QueryString"] and submits frame03 so that
 * frame can show the record.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
namespace brametra.PlanManage.MpsParameter
{
	public class setdate02 : System.Web.UI.Page
	{
	
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 单、双击选取行 响应函数
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
          
			if(!IsPostBack)
			{
				VirtualBind();
			}
			// Session flags are removed before use, so each flag triggers at most one refresh.
			// Both checks can run in one request; the range query runs last and its result is what
			// stays bound.
			if((Session["EventArgs_setdate03"] != null) && (Session["EventArgs_setdate03"].Equals("Disp")))
			{
				Session.Remove("EventArgs_setdate03");	
				Display();
			}
			if (Session["timebucketarray_setdate0401"] != null)
			{
				// The array is expected to hold the start at index 0 and the end at index 1.
				string[] tbarray = (string[])Session["timebucketarray_setdate0401"];
				Session.Remove("timebucketarray_setdate0401");
				DispQuery(tbarray[0],tbarray[1]);
			}
		}

		#region Web Form Designer generated code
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.setdate02_Init);
		}
		#endregion
		// 显示初始虚结果集
		private void VirtualBind()
		{
			// 定义数据集
			string[] columns = {"时格编号", };
			
			DataTable dt = new DataTable();
			for(int i=0;i<=columns.GetUpperBound(0);i++) 
			{
				dt.Columns.Add(columns[i], typeof(string));
			}
			
			// 结果集绑定
			DataGridPro1.DataSource = dt;			
			DataGridPro1.DataBind();
		}
		/*************结果集选择函数*************/
        #region 单、双击选取行响应函数
		// 响应单、双击事件处理函数
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			if (DataGridPro1.SelectedItemCount == 0)
				return;

			// The clicked index is reduced modulo the page size to get the row on the current
			// page; with 10 rows per page, index 23 becomes row 3.
			int tmp_i = iMouseClickedRowIndex % DataGridPro1.PageSize;
			string tmp_key = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[tmp_i].Cells[0]);
			Session.Add("QueryString",tmp_key);
			JSUtil.SubmitForm(this,"top.frames['frame03'].setdate03");	
			return;
		}
        #endregion

		private void DispQuery(string start,string end)
		{
			
			SqlConnection sqlConn = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConn;
			sqlConn.Open();
			try 
			{  
				// BETWEEN includes both ends, and the numbers are compared as text.
				cmd.CommandText = @"SELECT 时格编号 FROM 计划管理_时格主表 where 时格编号 between @Start and @End";
				cmd.Parameters.Add("@Start", SqlDbType.NVarChar).Value = start;
				cmd.Parameters.Add("@End", SqlDbType.NVarChar).Value = end;
				// The reader is bound directly, so the connection stays open until DataBind
				// completes, and is closed after the try block even when the query fails.
				DataGridPro1.DataSource = cmd.ExecuteReader();
				DataGridPro1.DataBind();
			}
			catch (Exception e)
			{ 
				JSUtil.Alert(this,"取数据不成功!\n" + e.ToString());
			}

			sqlConn.Close();
		}
		private void Display()
		{
			
			SqlConnection sqlConn = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConn;
			sqlConn.Open();
			try 
			{  
				cmd.CommandText = "SELECT 时格编号 FROM 计划管理_时格主表";
				DataGridPro1.DataSource = cmd.ExecuteReader();
				DataGridPro1.DataBind();
			}
			catch (Exception e)
			{ 
				JSUtil.Alert(this,"取数据不成功!\n" + e.ToString());
			}

			sqlConn.Close();
		}

		/// <summary>
		/// The single bound column is added in Init, before Load, so the empty table and both query
		/// readers bind to the same field.
		/// </summary>
		private void setdate02_Init(object sender, System.EventArgs e)
		{
			// 参数设置
			DataGridPro1.DisplayArrowMark = true;

			// 定义数据集
			BoundColumn bc;
			
			// 表格头
			bc = new BoundColumn();
			bc.HeaderText = "时格编号";
			bc.DataField = "时格编号";
			DataGridPro1.theDataGrid.Columns.Add(bc);

		}
	}
}
