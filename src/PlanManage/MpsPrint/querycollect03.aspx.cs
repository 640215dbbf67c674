/*
 * Shows one part's quantities per time period, as returned by the pr_querycollect_data stored
 * procedure, plus a running balance computed here. Init builds the grid's bound columns before any
 * data binding. The first request binds an empty table only so the headers appear. Each later
 * postback reads a part and a time-bucket code from session once, clears them, runs the query,
 * renames the columns and rebinds the grid.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace brametra.PlanManage.MpsPrint
{
	/// <summary>
	/// querycollect03 的摘要说明。
	/// </summary>
	public class querycollect03 : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.IsPostBack)
			{
				VirtualBind();
			}
			else
			{				
				// The session entry is used once and then cleared, so a later postback without a
				// new hand-off does not requery. Index 0 holds the part and index 1 the
				// time-bucket code.
				if(this.Session["EventArgs__mpsprintquerycollect02"] != null)
				{
					string[] PassArgArr = (string[])this.Session["EventArgs__mpsprintquerycollect02"];
					this.Session["EventArgs__mpsprintquerycollect02"] = null;
					ShowStoreData(PassArgArr[0],PassArgArr[1]);
				}
			}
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.querycollect03_Init);
		}
		#endregion

		private void VirtualBind()
		{
			string[] bindname = {"起始时期","结束日期","销售订单数据","预约量","在单量","预约现存量"};
			DataTable table = new DataTable();

			int i;
			for(i=0;i<bindname.Length;i++)
			{
				table.Columns.Add(bindname[i]);
			}
			DataGridPro1.DataSource = table;
			DataGridPro1.DataBind();
		}
		private void ShowStoreData(string part,string timebucket)
		{
			SqlDataAdapter myAdapter = new SqlDataAdapter();
			DataTable table = new DataTable();
			SqlConnection myConnection = 
				new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			myConnection.Open();
			SqlCommand myCommand = 
				new SqlCommand("[pr_querycollect_data]",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add("@v_timecode",SqlDbType.NVarChar,4);
			myCommand.Parameters["@v_timecode"].Value = timebucket;
			myCommand.Parameters.Add("@v_part",SqlDbType.NVarChar,20);
			myCommand.Parameters["@v_part"].Value = part;
			myAdapter.SelectCommand = myCommand;
			try
			{
				// On failure the error text is shown in an alert and the grid keeps its previous
				// contents. The finally block still closes the connection before the early return.
				myAdapter.Fill(table);
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"取数据不成功!\n" + ex.ToString());
				return;
			}
			finally
			{
				myConnection.Close();
			}
			// The columns must be renamed before binding, because the bound columns added in Init
			// look up fields by these display names.
			SelectDataByTable(table);
			DataGridPro1.DataSource = table;
			DataGridPro1.DataBind();
		}
		private void SelectDataByTable(DataTable table)
		{
			double temp = 0;
			table.Columns["startdate"].ColumnName = "起始时期";
			table.Columns["enddate"].ColumnName = "结束日期";			
			table.Columns["ordqty"].ColumnName = "销售订单数量";
			table.Columns["planallo"].ColumnName = "预约量";
			table.Columns["planono"].ColumnName = "在单量";
			table.Columns.Add("预约现存量",System.Type.GetType("System.Double"));
			foreach(DataRow row in table.Rows)
			{
				// Each row's balance is its on-order quantity minus its sales-order quantity, plus
				// the previous row's balance, starting from zero. For example, (10, 4) gives 6,
				// and then (5, 8) gives 6 + 5 - 8 = 3. A DBNull in either source column makes
				// Convert throw.
				row["预约现存量"] = Convert.ToDouble(row["在单量"]) - Convert.ToDouble(row["销售订单数量"]) + temp ;
				temp = Convert.ToDouble(row["预约现存量"]);
			}
		}

		private void querycollect03_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.bAllowMultiSelection = false;
			this.DataGridPro1.bAllowSelection = false;
			this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;		
			string[] bindname = {"起始时期","结束日期","销售订单数量","预约量","在单量","预约现存量"};
			int i;
			BoundColumn dgTemplateColumn;
			for(i=0;i<bindname.Length;i++)
			{
				dgTemplateColumn=new BoundColumn();
				dgTemplateColumn.HeaderText=bindname[i];
				dgTemplateColumn.DataField=bindname[i];
				this.DataGridPro1.theDataGrid.Columns.Add(dgTemplateColumn); 
			}
		}
	}
}
