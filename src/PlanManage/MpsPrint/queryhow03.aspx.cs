/*
 * The result grid of the promise calculation. Init adds one bound column per display header, and
 * the first request binds an empty table to show them. On postback the page takes the hashtable
 * that queryhow02 left in session, clears it and passes its values to pr_queryhow01. It then turns
 * the accatp column into a running total, renames the procedure's columns to the headers and binds
 * the grid.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;

namespace brametra.PlanManage.MpsPrint
{
	/// <summary>
	/// queryhow03 的摘要说明。
	/// </summary>
	public class queryhow03 : System.Web.UI.Page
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
				// The entry is read once and cleared, so a later postback without a new hand-off
				// does not run the procedure again.
				if(this.Session["calhash_mpsprintqueryhow02"] != null)
				{
					Hashtable hash = (Hashtable)this.Session["calhash_mpsprintqueryhow02"];
					this.Session["calhash_mpsprintqueryhow02"] = null;
					SelectData((string)hash["proctime"],(string)hash["part"],(string)hash["planyn"],(string)hash["date"],(string)hash["qty"],(string)hash["flag"]);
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
			this.Init += new System.EventHandler(this.queryhow03_Init);
		}
		#endregion
		private void VirtualBind()
		{
			string[] bindname = {"起始时期","结束日期","需求量","在单量","锁定在单量","可承诺量","累计可承诺量"};
			DataTable table = new DataTable();

			int i;
			for(i=0;i<bindname.Length;i++)
			{
				table.Columns.Add(bindname[i]);
			}
			DataGridPro1.DataSource = table;
			DataGridPro1.DataBind();
		}
		private void SelectData(string proctime,string part,string planyn,string date,string qty,string flag)
		{
			DataTable table = new DataTable();
			SqlDataAdapter myAdapter = new SqlDataAdapter();			
			SqlConnection myConnection = 
				new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand myCommand = 
				new SqlCommand(null,myConnection);
			myConnection.Open();
			// The date and qty values are parsed inside the try block with no catch. An invalid
			// value therefore throws out of SelectData once finally has closed the connection.
			try
			{
			myAdapter.SelectCommand = myCommand;
			myCommand.CommandText = "[pr_queryhow01]";
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Clear();
			myCommand.Parameters.Add("@v_proctime",SqlDbType.NVarChar,29);
			myCommand.Parameters.Add("@v_part",SqlDbType.NVarChar,20);
			myCommand.Parameters.Add("@v_planyn",SqlDbType.NVarChar,1);
			myCommand.Parameters.Add("@v_date",SqlDbType.DateTime);
			myCommand.Parameters.Add("@v_qty",SqlDbType.Decimal);
			myCommand.Parameters.Add("@v_flag",SqlDbType.NVarChar,1);
			myCommand.Parameters["@v_proctime"].Value = proctime;
			myCommand.Parameters["@v_part"].Value = part;
			myCommand.Parameters["@v_planyn"].Value = planyn;
			myCommand.Parameters["@v_date"].Value = System.DateTime.Parse(date);
			myCommand.Parameters["@v_qty"].Value = System.Decimal.Parse(qty);
			myCommand.Parameters["@v_flag"].Value = flag;
			myAdapter.Fill(table);
			}
			finally
			{
				myConnection.Close();
			}
			// The loop starts at row 1 and adds the previous row's already-accumulated value,
			// which gives a running total. For example, accatp values 5, 3 and -2 become 5, 8 and
			// 6. It must run before the rename, which changes the column name this loop uses.
			for(int i=1;i<table.Rows.Count;i++)
			{
				table.Rows[i]["accatp"] = Convert.ToDecimal(table.Rows[i-1]["accatp"]) + Convert.ToDecimal(table.Rows[i]["accatp"]);
			}
			// These display names are the DataField values set in Init, so a name that differs
			// here breaks binding for that grid column.
			table.Columns["startdate"].ColumnName = "起始时期";
			table.Columns["enddate"].ColumnName = "结束日期";			
			table.Columns["ordqty"].ColumnName = "需求量";
			table.Columns["onoqty"].ColumnName = "在单量";
			table.Columns["firmqty"].ColumnName = "锁定在单量";
			table.Columns["atp"].ColumnName = "可承诺量";
			table.Columns["accatp"].ColumnName = "累计可承诺量";
			DataGridPro1.DataSource = table;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// The columns are added in Init so they exist on every request before binding. Each
		/// DataField equals its header, which is why SelectData renames the procedure's columns to
		/// these names.
		/// </summary>
		private void queryhow03_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.bAllowMultiSelection = false;
			this.DataGridPro1.bAllowSelection = false;
			this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;		
			string[] bindname = {"起始时期","结束日期","需求量","在单量","锁定在单量","可承诺量","累计可承诺量"};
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
