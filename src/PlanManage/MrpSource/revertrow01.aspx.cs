/*
 * Lists forecast-sale rows in status '09' for a range of forecast numbers and lets the user tick
 * rows to set them back to status 'N'. On first load the grid gets an empty table with the column
 * names. The query button sets Hidden1 to "QueryForeId", puts a row filter in Session and opens
 * input03.aspx as a dialog. On a later postback, Page_Load moves the [start, end] pair found under
 * the Session key into ViewState and calls GetData. Save runs SaveContent in one transaction over
 * every ticked row, then reloads the same range from ViewState.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Web.SessionState;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.PlanManage.MrpSource
{
	/// <summary>
	///			revertrow01 的摘要说明。
	///			================================================================
	///			说明：还原单或单笔
	/// </summary>
	public class revertrow01 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/// <summary>
		/// PrepareSqlOperation points all four commands and the adapter at theSqlConnection on each
		/// request; SaveContent reuses theSqlUpdateCommand for two statements per row.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		
		protected System.Data.DataSet theDataSet = new DataSet();

		/// <summary>
		/// Item template for the "还原否" column that puts one CheckBox with ID "ckSet" in each cell;
		/// SaveContent reads it back as Controls[0] of cell 8, so it must stay the first control
		/// added.
		/// </summary>
		private class TemplateCheckBox : ITemplate
		{
			public CheckBox ckSet;
			public void InstantiateIn(Control container)
			{
				ckSet		= new CheckBox();                
				ckSet.ID	= "ckSet";
                
				container.Controls.Add(ckSet);	
			}
		}
		/// <summary>
		/// Set to "QueryForeId" by the query button; Page_Load only takes the dialog's range while
		/// it holds that value, and then clears it.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;

		protected brametra.CustomControl.DataGridPro DataGridPro1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			PrepareSqlOperation();
			if(!IsPostBack)
			{
				VirtualBind();
			}
			else
			{
				// The range is only taken when the Session entry exists and the hidden flag shows
				// that this page opened the dialog.
				if(Session["PreId_input0301"] != null && Hidden1.Value.Equals("QueryForeId"))
				{
					Hidden1.Value		= null;
					// Copying the range into ViewState keeps it across later postbacks so Save can
					// reload it, and clearing the Session entry means it is taken only once.
					ViewState.Add("PreId_input0301",Session["PreId_input0301"]);
					Session["PreId_input0301"]	= null;
					// If the stored value is not a string array with two entries, the cast or
					// index throws and is swallowed, so the blank defaults are passed on; for
					// {"F001","F010"} this calls GetData("F001","F010").
					string[] PreId		= {"",""};
					try{
						PreId[0]	= ((string[])ViewState["PreId_input0301"])[0].Trim();
						PreId[1]	= ((string[])ViewState["PreId_input0301"])[1].Trim();
					}
					catch{}
					GetData(PreId[0],PreId[1]);
				}
			}
		}

		#region Web Form 设计器生成的代码
		override protected void OnInit(System.EventArgs e)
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.revertrow01_Init);
		}

		#endregion

		/// <summary>
		/// Runs first on every request, reading the connection string from the
		/// "BrametraSqlConnectionString" appSetting; the connection is not opened here, because the
		/// adapter's Fill opens and closes it itself.
		/// </summary>
		private void PrepareSqlOperation()
		{
			theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theSqlSelectCommand.Connection = this.theSqlConnection;
			theSqlInsertCommand.Connection = this.theSqlConnection;
			theSqlDeleteCommand.Connection = this.theSqlConnection;
			theSqlUpdateCommand.Connection = this.theSqlConnection;
			theSqlDataAdapter.SelectCommand = this.theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = this.theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand	= this.theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand	= this.theSqlUpdateCommand;
		}

		/// <summary>
		/// Binds a table with no rows but the same column names as the bound columns, so the grid
		/// shows only headers before any query.
		/// </summary>
		private void VirtualBind()
		{
			DataTable theDataTable			= new DataTable();

			theDataTable.Columns.Add("预测单号");
			theDataTable.Columns.Add("行号");
			theDataTable.Columns.Add("物料编号");
			theDataTable.Columns.Add("物料名称");
			theDataTable.Columns.Add("产品配制");
			theDataTable.Columns.Add("物料单位");
			theDataTable.Columns.Add("完工日期");
			theDataTable.Columns.Add("供应日期");
			
			DataGridPro1.DataSource			= theDataTable;
			DataGridPro1.DataBind();
		}
		
		/// <summary>
		/// Calls stored procedure pr_closerow0101 with two char(9) bounds and fills table
		/// "计划管理_预测销售" in theDataSet. It then binds a view of it. On failure it shows the error
		/// text and returns -1; otherwise it returns 0.
		/// </summary>
		private int GetData(string IDStart,string IDEnd)
		{
			this.theSqlSelectCommand.CommandText		= "[pr_closerow0101]";
			this.theSqlSelectCommand.CommandType		= System.Data.CommandType.StoredProcedure;
			System.Data.SqlClient.SqlParameter PreNoStart	= this.theSqlSelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PreNoStart", System.Data.SqlDbType.Char, 9, System.Data.ParameterDirection.Input, true, ((System.Byte)(10)), ((System.Byte)(0)), "计划管理_预测销售.预测单号", System.Data.DataRowVersion.Current, "@PreNoStart"));
			System.Data.SqlClient.SqlParameter PreNoEnd		= this.theSqlSelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PreNoEnd", System.Data.SqlDbType.Char, 9, System.Data.ParameterDirection.Input, true, ((System.Byte)(10)), ((System.Byte)(0)), "计划管理_预测销售.预测单号", System.Data.DataRowVersion.Current, "@PreNoEnd"));
			PreNoStart.Value				= IDStart.Trim();
			PreNoEnd.Value					= IDEnd.Trim();

			try
			{
				this.theSqlDataAdapter.Fill(this.theDataSet,"计划管理_预测销售");
			}
			catch(Exception Err)
			{
				JSUtil.Alert(this,"[计划管理_预测销售]取数据不成功,请和系统管理员联系\n" + Err.ToString());
				return -1;
			}
			
			// The view keeps only rows whose 状态 is '09', whatever else the procedure returned;
			// freshly filled rows count as CurrentRows, so all of them are considered.
			DataView theDataView			= new System.Data.DataView(this.theDataSet.Tables["计划管理_预测销售"],"状态 IN ('09')",null,System.Data.DataViewRowState.Added | System.Data.DataViewRowState.CurrentRows);
			DataGridPro1.DataSource			= theDataView;
			DataGridPro1.DataBind();
			return 0;
		}

		/// <summary>
		/// Opens the connection and one transaction. For each checked grid row it sets that row's
		/// 状态 from '09' to 'N' and then calls pr_revertrow01 with the same forecast number and row
		/// number. All rows commit together; any exception rolls everything back, alerts and
		/// returns -1. The connection is closed in every case.
		/// </summary>
		private int SaveContent()
		{
			this.theSqlConnection.Open();
			System.Data.SqlClient.SqlTransaction myTran	= this.theSqlConnection.BeginTransaction();
			this.theSqlUpdateCommand.Connection			= this.theSqlConnection;
			this.theSqlUpdateCommand.Transaction		= myTran;

			try
			{
				// Cell order follows revertrow01_Init: cells 0 to 7 are the bound columns and cell
				// 8 is the checkbox column.
				for(int iRow = 0; iRow < this.DataGridPro1.theDataGrid.Items.Count;iRow++)
				{
					if(((CheckBox)((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[8].Controls[0]).Checked)
					{
						string PreNo					= ((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[0].Text.Trim();
						string PreSeq					= ((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[1].Text.Trim();

						// The 状态='09' guard leaves a row alone if it changed since it was shown;
						// the affected count isn't read, so pr_revertrow01 still runs for that
						// row.
						this.theSqlUpdateCommand.CommandText			= "UPDATE 计划管理_预测销售 SET 状态 = 'N' WHERE (预测单号 = @PreNo) AND 行号=@PreSeq AND 状态='09'";
						this.theSqlUpdateCommand.CommandType			= System.Data.CommandType.Text;
						// Cleared because the same command object carries different parameters for
						// the UPDATE and for the procedure call on each row.
						this.theSqlUpdateCommand.Parameters.Clear();
						this.theSqlUpdateCommand.Parameters.Add("@PreNo", System.Data.SqlDbType.Char, 9).Value	= PreNo;
						// A non-numeric row-number cell makes int.Parse throw, which rolls back
						// the whole save.
						this.theSqlUpdateCommand.Parameters.Add("@PreSeq", System.Data.SqlDbType.Int).Value		= int.Parse(PreSeq);
						this.theSqlUpdateCommand.ExecuteNonQuery();

						this.theSqlUpdateCommand.CommandText			= "[pr_revertrow01]";
						this.theSqlUpdateCommand.Parameters.Clear();
						System.Data.SqlClient.SqlParameter myPreNo		= this.theSqlUpdateCommand.Parameters.Add("@PreNo", System.Data.SqlDbType.Char, 9);
						System.Data.SqlClient.SqlParameter myPreSeq		= this.theSqlUpdateCommand.Parameters.Add("@PreSeq", System.Data.SqlDbType.Int);
						myPreNo.Value									= PreNo.Trim();
						myPreSeq.Value									= int.Parse(PreSeq);
						
						this.theSqlUpdateCommand.CommandType			= System.Data.CommandType.StoredProcedure;
						this.theSqlUpdateCommand.ExecuteNonQuery();
					}
				}
		
				myTran.Commit();
			}
			catch(Exception Err)
			{
				// Rollback is wrapped so that a failure there doesn't replace the alert about the
				// original error.
				try
				{
					myTran.Rollback();
				}	
				catch{}

					
				JSUtil.Alert(this,"保存不成功!\n" + Err.ToString());
				return -1;
			}
			finally
			{
				this.theSqlConnection.Close();
			}
			return 0;
		}
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, "ToolbarButton - " followed by
			// the button ID.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			if (sender.ToString() == "ToolbarButton - btnQuery")
			{
				Hidden1.Value	= "QueryForeId";
				// The row filter for the dialog is handed over through Session; Hidden1 marks that
				// the next postback should read the chosen range.
				Session.Add("RowFilterQuery","状态 IN ('09')");
				JSUtil.OpenDialog((Page)this,"input03.aspx",500, 330, "top.frames['frame01'].revertrow01");
			}
			if (sender.ToString() == "ToolbarButton - btnSave")
			{
				// After a successful save the same range is queried again, so reverted rows, now
				// 'N', drop out of the '09' view.
				if(SaveContent() != -1)
				{
					if(ViewState["PreId_input0301"] != null)
					{
						string[] PreId		= {"",""};
						try{
							PreId[0]	= ((string[])ViewState["PreId_input0301"])[0].Trim();
							PreId[1]	= ((string[])ViewState["PreId_input0301"])[1].Trim();
						}
						catch{}
						GetData(PreId[0],PreId[1]);
					}
				}
			}
			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked for first as a static page under the application's help folder,
				// then as a help entry registered in the database; if neither exists, a stored
				// message is shown.
				if(File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\PlanManage\\MrpSource\\revertrow.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/PlanManage/MrpSource/revertrow.htm",250);
				}
				else if(DBUtil.IsHelpExists("PlanManage/MrpSource/revertrow.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MrpSource/revertrow.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));			
				}
			}
		}

		/// <summary>
		/// Runs on every request, postbacks included, because added columns are not kept in view
		/// state; without this the checkboxes would not exist when SaveContent reads them.
		/// </summary>
		private void revertrow01_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Top										= 50;
			DataGridPro1.Height										= 0;
			DataGridPro1.Align										= DataGridPro.GridAlign.Bottom;
			
			//===============产生数据绑定列
			BoundColumn theColumn;
			string [] myGridColumn		= { "预测单号",
											  "行号",
											  "物料编号",
											  "物料名称",
											  "产品配制",
											  "物料单位",
											  "完工日期",
											  "供应日期"};
			
			for(int i=0;i<=myGridColumn.GetUpperBound(0);i++)
			{
				theColumn							= new BoundColumn();
				// Only the header is shortened, from 物料单位 to 单位; DataField keeps the full column
				// name.
				theColumn.HeaderText				= myGridColumn[i].Replace("物料单位","单位");
				theColumn.DataField					= myGridColumn[i];
				DataGridPro1.theDataGrid.Columns.Add(theColumn);
			}		
			//===============产生模板列
			TemplateColumn theTemplateColumn		= new TemplateColumn();
			// Added after the eight bound columns, so this column is index 8.
			theTemplateColumn.HeaderText			= "还原否";
			theTemplateColumn.ItemTemplate			= new TemplateCheckBox();
			DataGridPro1.theDataGrid.Columns.Add(theTemplateColumn);
		}
	}
}
