/*
 * Fills two tables of one DataSet through stored procedures and gives each material row its index,
 * with the time before and after shown in Label1. The LlcByRow overloads walk down the item tree
 * depth first, setting each row's 低位码 to the deepest level reached and using 标志 to detect a cycle.
 * CreatLLC links the tables, runs that walk, drops rows left at -1 and binds the grid. The
 * connection, adapter, DataSet and bCircle are shared by all methods, so PrepareSqlOperation must
 * run before any Fill.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.PlanManage.BomPlan
{
	/// <summary>
	/// spread03 的摘要说明。
	/// </summary>
	public class spread03 : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		/// <summary>
		/// Set once a row already on the current path is met again; nothing resets it.
		/// </summary>
		private bool bCircle = false;

		private void Page_Load(object sender, System.EventArgs e)
		{
			Label1.Text = DateTime.Now.ToLongTimeString();

			// SetRowSeq must follow both fills, because it adds a column to each filled table.
			PrepareSqlOperation();
			Parent2Child();
			Control2Parent();
			SetRowSeq();
			Label1.Text += "   " + DateTime.Now.ToLongTimeString();
		}

		#region Web 窗体设计器生成的代码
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void PrepareSqlOperation()
		{
			// initialization
			this.theSqlConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theSqlSelectCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlDeleteCommand.Connection = theSqlConnection;
			theSqlUpdateCommand.Connection = theSqlConnection;
			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;
			// Makes string comparisons in Select filters and relations case-sensitive.
			theDataSet.CaseSensitive = true;
		}

		private int Parent2Child()
		{
			theSqlSelectCommand.CommandText = "[pr_spread0301]";
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			try
			{
				// Returns 0 on success; on failure it alerts the error and returns -1.
				theSqlDataAdapter.Fill(theDataSet, "产品结构_结构文件");
			}
			catch(Exception e)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"从[产品结构_结构文件]取数据不成功，重新再来。\n" + e.ToString());
				return -1;
			}
			theSqlConnection.Close();
			return 0;
		}

		private int Control2Parent()
		{
			theSqlSelectCommand.CommandText = "[pr_spread0302]";
			theSqlSelectCommand.CommandType = CommandType.StoredProcedure;
			try
			{
				theSqlDataAdapter.Fill(theDataSet, "物料档案_控制档案");
			}
			catch(Exception e)
			{
				theSqlConnection.Close();
				JSUtil.Alert(this,"从[物料档案_控制档案]取数据不成功，重新再来。\n" + e.ToString());
				return -1;
			}
			theSqlConnection.Close();
			return 0;
		}

		//给子项和父项表中加行序字段，行序为物料编号对应的子父项编号的在行集合中对应的顺序。
		private void SetRowSeq()
		{
			theDataSet.Tables["物料档案_控制档案"].Columns.Add("行序", typeof(int));
			theDataSet.Tables["产品结构_结构文件"].Columns.Add("行序", typeof(int));
			DataRow[] Row;
			String strTemp;
			for(int i =0; i < theDataSet.Tables["物料档案_控制档案"].Rows.Count; i++)
			{
				// Stores the row index, so a material row can later be looked up directly as
				// Rows[行序].
				theDataSet.Tables["物料档案_控制档案"].Rows[i]["行序"] = i;
				strTemp = theDataSet.Tables["物料档案_控制档案"].Rows[i]["物料编号"].ToString().Trim();
				Row = theDataSet.Tables["产品结构_结构文件"].Select("子项编号='" + strTemp.Replace("'", "''") + "'");
			}
		}

		/// <summary>
		/// 该函数可以修改某行的低位码
		/// </summary>
		/// <param name="LLC">当前记录的低位码</param>
		/// <param name="Row">当前记录</param>
		/// <param name="R2P">父子项的数据关系名</param>
		private void LlcByRow(int LLC, DataRow Row, DataRelation R2P)
		{
			int ChildRow;
			// A "Y" flag means the row is already on the current descent, so reaching it again is
			// a cycle.
			if (Row["标志"].Equals("Y"))
			{
				bCircle = true;
				return;
			}
			// Only raises the level, which keeps the maximum depth and prunes repeat visits. For
			// example, with A→B→C and A→C, C gets 2 through B, and the later visit from A with
			// level 1 stops at once.
			if(int.Parse(Row["低位码"].ToString()) < LLC)
				Row["低位码"] = LLC;
			else
				return;
			// The row is marked while its subtree is walked and cleared afterwards, unless a cycle
			// was found.
			Row["标志"] = "Y";
			LLC++;
			foreach(DataRow row in Row.GetChildRows(R2P))
			{
				// The child structure row is mapped back to its material row through the index
				// stored by SetRowSeq.
				ChildRow = int.Parse(row["行序"].ToString());
				LlcByRow(LLC, theDataSet.Tables["物料档案_控制档案"].Rows[ChildRow], R2P);
			}
			if (bCircle)
				return;
			Row["标志"] = "N";
			LLC--;

		}

		/// <summary>
		/// 父子项相独立的情况下使用的重载
		/// </summary>
		private void LlcByRow(int LLC, DataRow Row, DataRelation R2P, DataRelation R2C)
		{
			if (Row["标志"].Equals("Y"))
			{
				bCircle = true;
				return;
			}
			if(int.Parse(Row["低位码"].ToString()) < LLC)
				Row["低位码"] = LLC;
			else
				return;
			Row["标志"] = "Y";
			LLC++;
			foreach(DataRow row in Row.GetChildRows(R2P))
			{
				// This overload maps the child through R2C instead of 行序.
				LlcByRow(LLC, row.GetParentRow(R2C), R2P, R2C);
			}
			if (bCircle)
				return;
			Row["标志"] = "N";
			LLC--;

		}

		private void CreatLLC()
		{
			// Passing false creates no constraints, so a 父项编号 may lack a matching material row.
			DataRelation R2P = theDataSet.Relations.Add("R2P" , theDataSet.Tables["物料档案_控制档案"].Columns["物料编号"], theDataSet.Tables["产品结构_结构文件"].Columns["父项编号"], false);
			// This relation is created with constraints, so every 子项编号 must match an existing
			// 物料编号.
			DataRelation R2C = theDataSet.Relations.Add("R2C" , theDataSet.Tables["物料档案_控制档案"].Columns["物料编号"], theDataSet.Tables["产品结构_结构文件"].Columns["子项编号"]);
			DataRow[] ParentRows2 = theDataSet.Tables["物料档案_控制档案"].Select("物料编号 = '20019-40531'");
			foreach(DataRow row in ParentRows2)
			{
				LlcByRow(0, row, R2P, R2C);
			}
			// After Fill, Delete only marks rows, so the loop can keep going; AcceptChanges then
			// removes them.
			foreach(DataRow row in theDataSet.Tables["物料档案_控制档案"].Rows)
			{
				if (row["低位码"].Equals(-1))
					row.Delete();
			}
			theDataSet.Tables["物料档案_控制档案"].AcceptChanges();
			DataGrid1.DataSource = theDataSet.Tables["物料档案_控制档案"];
			DataGrid1.DataBind();
			// Reports a cycle only after the grid is bound.
			if (bCircle)
				JSUtil.Alert(this,"Error");
		}
	}
}
