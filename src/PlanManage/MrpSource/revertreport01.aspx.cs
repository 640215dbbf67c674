/*
 * Lets a user pick forecasts whose 状态 is '09' and revert them. Query opens input03.aspx. The next
 * postback reads the returned start and end numbers from Session["PreId_input0301"], keeps them in
 * ViewState and lists the matching distinct 预测单号 with a checkbox each. Save runs an UPDATE to 状态
 * 'N' and the stored procedure pr_revertreport0101 for every checked number, all in one
 * transaction. It then reruns the last query, so reverted forecasts drop out of the list.
 */
namespace brametra.PlanManage.MrpSource
{
	#region 系统引用名称空间声明,自动增加,建议不要修改这里 Using NameSpaces

	using System;
	using System.Data;
	using System.Configuration;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using System.IO;
	using System.Data.SqlClient;
	using brametra.CustomControl;

	#endregion

	/// <summary>
	/// revertreport01 的摘要说明。
	/// 计划管理：MRP计算——>还原预测销售
	/// </summary>
	public class revertreport01 : System.Web.UI.Page
	{

		#region 用户代码 User Codes

		//显示数据表的原始定义
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new SqlCommand();

		/// <summary>
		/// The four commands and the adapter share this one connection. PrepareSqlOperation wires
		/// them on every load, because the page object is rebuilt for each request.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
		protected System.Data.DataSet theDataSet = new DataSet();

		//增加一个checkbox列到gridpro
		private class TemplateCheckBox : ITemplate
		{			
			/// <summary>
			/// Holds only the checkbox made by the latest InstantiateIn call; saving reads each
			/// row's checkbox from the grid cells instead.
			/// </summary>
			public System.Web.UI.WebControls.CheckBox ckSet;
			public void InstantiateIn(System.Web.UI.Control container)
			{
				ckSet = new System.Web.UI.WebControls.CheckBox();
				ckSet.ID = "ckSet";
				container.Controls.Add(ckSet);
			}
		}

		#endregion

		#region 系统生成代码 Web Form Designer Definitions 请不要手动修改此区域内的代码 do not modify codes below

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			PrepareSqlOperation();

			if(!Page.IsPostBack)
			{
				GetData(null,null);
			}
			else
			{
				// Both checks are needed: the Session key carries the dialog's result, and Hidden1
				// shows that this postback follows a Query click. Hidden1 is cleared so a later
				// postback does not read the result again.
				if(Session["PreId_input0301"]!=null && Hidden1.Value.Equals("QueryForeId"))
				{
					Hidden1.Value = null;
					this.ViewState.Add("PreId_input0301",Session["PreId_input0301"]);
					Session["PreId_input0301"] = null;
					// Bounds default to empty strings and keep them if the stored value is not a
					// string array of at least two items.
					string[] strId = {"",""};
					try
					{
						//预测单号
						strId[0] = ((string[])this.ViewState["PreId_input0301"])[0].Trim();
						strId[1] = ((string[])this.ViewState["PreId_input0301"])[1].Trim();
					}
					catch{}
					this.GetData(strId[0],strId[1]);
				}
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.revertreport01_Init);

		}

		#endregion

		private void PrepareSqlOperation()
		{
			// 准备SQL操作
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

		private int GetData(string IDStart,string IDEnd)
		{
			theSqlSelectCommand.CommandText = "SELECT DISTINCT 预测单号 FROM 计划管理_预测销售 WHERE (状态 IN ('09')) " +
				"AND (预测单号 BETWEEN @IDStart AND @IDEnd)";
			theSqlSelectCommand.Parameters.Clear();
			// Null bounds become empty strings, so the first request queries BETWEEN '' AND '' and
			// can only list a 预测单号 equal to ''.
			theSqlSelectCommand.Parameters.Add(new SqlParameter("@IDStart", IDStart == null ? "" : IDStart));
			theSqlSelectCommand.Parameters.Add(new SqlParameter("@IDEnd", IDEnd == null ? "" : IDEnd));
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"计划管理_预测销售");
			}
			catch(Exception Err)
			{
				JSUtil.Alert(this,"[计划管理_预测销售]取数据不成功,请和系统管理员联系\n" + 
					Err.ToString());
				return -1;
			}
			DataGridPro1.DataSource = theDataSet.Tables["计划管理_预测销售"];
			DataGridPro1.DataBind();
			return 0;
		}

		// 保存内容
		private int SaveContent()
		{
			theSqlConnection.Open();
			// 开始事务处理
			SqlTransaction theTransaction = theSqlConnection.BeginTransaction();
			theSqlUpdateCommand.Connection = theSqlConnection;
			// SqlCommand will not execute on a connection with a pending local transaction unless
			// that transaction is assigned to the command.
			theSqlUpdateCommand.Transaction = theTransaction;

			try
			{
				string PreBillNo;
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					// Column 1 is the checkbox column added by revertreport01_Init, and the
					// checkbox is the first control in each cell; this cast depends on both.
					if(((CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[1].Controls[0]).Checked)
					{
						PreBillNo = ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Text.Trim();
						//更改 预测单[计划管理_预测销售]
						theSqlUpdateCommand.CommandText = "UPDATE 计划管理_预测销售 SET 状态 = 'N' WHERE (预测单号 = @PreNo)";
						// CommandType is reset to Text on each pass because the previous pass left
						// it as StoredProcedure; Parameters are cleared before each statement for
						// the same reason.
						theSqlUpdateCommand.CommandType = CommandType.Text;
						theSqlUpdateCommand.Parameters.Clear();
						theSqlUpdateCommand.Parameters.Add(new SqlParameter("@PreNo", PreBillNo));
						theSqlUpdateCommand.ExecuteNonQuery();
						theSqlUpdateCommand.CommandText = "[pr_revertreport0101]";
						theSqlUpdateCommand.Parameters.Clear();
						// Typed VarChar of length 9, the same length query0401 allows for a 预测单号.
						SqlParameter PreID = theSqlUpdateCommand.Parameters.Add("@PreNo", SqlDbType.VarChar,9);
						PreID.Value = PreBillNo.Trim();
						theSqlUpdateCommand.CommandType = CommandType.StoredProcedure;
						theSqlUpdateCommand.ExecuteNonQuery();
					}
				}
				// With no row checked, the loop does nothing, the empty transaction commits and 0
				// is returned.
				theTransaction.Commit();
			}
			catch (Exception Err)
			{
				try
				{
					// The rollback is guarded because it can itself throw once the connection or
					// transaction is broken.
					theTransaction.Rollback();
				}
				catch{}
				JSUtil.Alert(this,"保存不成功!\n" + Err.ToString());
				return -1;
			}
			finally
			{
				theSqlConnection.Close();
			}
			return 0;
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出按钮
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
				//查询按钮
			else if (sender.ToString() == "ToolbarButton - btnQuery")
			{
				Hidden1.Value = "QueryForeId";
				// Puts the status condition in Session under RowFilterQuery before opening
				// input03.aspx; Hidden1 marks that the coming postback carries the dialog's
				// result.
				Session.Add("RowFilterQuery","状态 IN ('09')");	//只选择导入MRP后的预测销售单，已经生成物料需求计划建立完毕的单据
				JSUtil.OpenDialog(this,"input03.aspx",500,330,"top.frames['frame01'].revertreport01");
				return;
			}
				//保存按钮
			else if (sender.ToString() == "ToolbarButton - btnSave")
			{
				if (this.SaveContent() != -1)
				{
					// The list is refreshed only after a query has been made on this page. The
					// saved bounds rerun it, and reverted forecasts, now 'N', no longer match 状态
					// '09'.
					if(this.ViewState["PreId_input0301"]!=null)
					{
						string[] strId = {"",""};
						try
						{
							//预测单号
							strId[0] = ((string[])this.ViewState["PreId_input0301"])[0].Trim();
							strId[1] = ((string[])this.ViewState["PreId_input0301"])[1].Trim();
						}
						catch{}
						this.GetData(strId[0],strId[1]);
					}
				}
				return;
			}
				//帮助按钮
			else if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\PlanManage\MrpSource\revertreport.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/PlanManage/MrpSource/revertreport.htm",250);
				}
				else if(DBUtil.IsHelpExists("PlanManage/MrpSource/revertreport.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MrpSource/revertreport.aspx",250);
				}
				else
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400)); 
				}
				return;
			}			
		}

		private void revertreport01_Init(object sender, System.EventArgs e)
		{
			//datagrid的定义
			DataGridPro1.Top = 50;
			DataGridPro1.Height = 0;
			DataGridPro1.Align = DataGridPro.GridAlign.Bottom;
			//定义一个列,独立生成列
			BoundColumn YourColumn1 = new BoundColumn();
			YourColumn1.HeaderText = "预测单号";
			YourColumn1.DataField = "预测单号";
			this.DataGridPro1.theDataGrid.Columns.Add(YourColumn1);

			TemplateColumn YourColumn2 = new TemplateColumn();
			YourColumn2.HeaderText = "还原否";
			YourColumn2.ItemTemplate = (ITemplate)(new TemplateCheckBox());
			// AddAt(1) places the checkbox column right after 预测单号, the position SaveContent reads
			// it from.
			this.DataGridPro1.theDataGrid.Columns.AddAt(1,YourColumn2);
		}
	}
}
