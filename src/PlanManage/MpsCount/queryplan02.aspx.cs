/*
 * Result frame for the plan query. It shows either distinct sales order numbers (DataGridPro1) or
 * material numbers with names (DataGridPro2) from 计划管理_供需主表, with one grid visible at a time. The
 * query choice arrives in Session under choosevalue-queryplan0401. Page_Load consumes it on
 * postback, binds the matching grid and keeps the part type in ViewState. Selecting a row writes
 * Choose-MpsCountqueryplan02 (kind, type, key) to Session and submits the queryplan03 frame.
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

namespace brametra.PlanManage.MpsCount
{
	public class queryplan02 : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected brametra.CustomControl.DataGridPro DataGridPro2;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Handlers are attached on every request, since event delegates are not carried across
			// postbacks.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			this.DataGridPro2.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro2_OnSelectionChanged);

			if (!IsPostBack)
				VirtualBind1();
			else
			{
				// The choice is consumed once and cleared, so later postbacks, such as row clicks,
				// do not rebind the grid.
				if ( Session["choosevalue-queryplan0401"] != null )
				{
					// Expected layout is [0] kind, [1] part type, [2] start, [3] end; arrStr[3] is
					// read, so the array needs four elements.
					string[] arrStr = (string[]) Session["choosevalue-queryplan0401"] ;
					Session["choosevalue-queryplan0401"] = null;
                
					switch(arrStr[0])
					{
						case "销售订单":
							// Before any row is picked, the queryplan03 frame is submitted with
							// the kind alone and a null type and key.
							Session.Add("Choose-MpsCountqueryplan02",new string[3]{"销售订单",null,null});
							JSUtil.SubmitForm(this,"parent.frames['frame03'].queryplan03");
							// The type is kept in ViewState because the row-selection handler
							// reads matertype1 back on a later postback.
							ViewState.Add("matertype1",arrStr[1]);
							BindDataGridPro1(arrStr[1],arrStr[2],arrStr[3]);
							this.DataGridPro1.Visible = true;
							this.DataGridPro2.Visible = false;
							break;
						case "料品":
							Session.Add("Choose-MpsCountqueryplan02",new string[3]{"料品",null,null});
							JSUtil.SubmitForm(this,"parent.frames['frame03'].queryplan03");
							ViewState.Add("matertype2",arrStr[1]);
							BindDataGridPro2(arrStr[1],arrStr[2],arrStr[3]);
							this.DataGridPro2.Visible = true;
							this.DataGridPro1.Visible = false;
							break;
					}
				}
			}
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
			this.Init += new System.EventHandler(this.queryplan02_Init);
		}
		#endregion

		/// <summary>
		/// Binds an empty one-column table, so the first request shows the order grid with no rows.
		/// </summary>
		private void VirtualBind1()
		{						
			System.Data.DataTable dt = new System.Data.DataTable();	
			
			dt.Columns.Add("销售订单号码");	
			
			DataGridPro1.DataSource = dt;
			DataGridPro1.DataBind();
			DataGridPro1.Visible = true;
			DataGridPro2.Visible = false;
		}

		/// <summary>
		/// Bounds are NVarChar(9) parameters and BETWEEN includes both ends. 自制件 filters 类型 to 0 or
		/// 2, 委外件 to 6 and 采购件 to 4; any other type adds no filter and lists every type.
		/// </summary>
		private void BindDataGridPro1(string type, string startno, string endno)
		{
			SqlConnection dbConn	= new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			dbConn.Open();

			SqlCommand cmd1 = new SqlCommand(null,dbConn);
			cmd1.Parameters.Add("@startno",System.Data.SqlDbType.NVarChar,9);
			cmd1.Parameters.Add("@endno",System.Data.SqlDbType.NVarChar,9);
			cmd1.Parameters["@startno"].Value = startno;
			cmd1.Parameters["@endno"].Value = endno;

			cmd1.CommandText="SELECT DISTINCT 预测单号 AS 销售订单号码 FROM 计划管理_供需主表 where (预测单号 between @startno and @endno)";
			switch(type)
			{
				case "自制件":
					cmd1.CommandText += " and (类型 in ('0','2'))";
					break;
				case "委外件":
					cmd1.CommandText += " and (类型 ='6')";
					break;
				case "采购件":
					cmd1.CommandText += " and (类型 ='4')";
					break;
			}
			try
			{
				// With CloseConnection, closing the reader also closes the connection; DataBind
				// reads the rows straight from the open reader.
				DataGridPro1.DataSource = cmd1.ExecuteReader(System.Data.CommandBehavior.CloseConnection);				
				DataGridPro1.DataBind();
			}
			catch(Exception e)
			{
				dbConn.Close() ;		
				JSUtil.Alert(this,"取数据不成功!\n"+e.ToString());
				return ;
			}

			dbConn.Close() ;					
		}

		/// <summary>
		/// Same pattern as BindDataGridPro1, but with 20-character material bounds, a join for
		/// 物料名称, and the 类型 filter qualified with the table name.
		/// </summary>
		private void BindDataGridPro2(string type, string startpart, string endpart)
		{
			SqlConnection dbConn	= new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			dbConn.Open();

			SqlCommand cmd1 = new SqlCommand(null,dbConn);
			cmd1.Parameters.Add("@startpart",System.Data.SqlDbType.NVarChar,20);
			cmd1.Parameters.Add("@endpart",System.Data.SqlDbType.NVarChar,20);
			cmd1.Parameters["@startpart"].Value = startpart;
			cmd1.Parameters["@endpart"].Value = endpart;

			cmd1.CommandText="SELECT DISTINCT 计划管理_供需主表.物料编号, 物料档案_基本档案.物料名称 FROM 计划管理_供需主表 INNER JOIN " +
				" 物料档案_基本档案 ON 计划管理_供需主表.物料编号 = 物料档案_基本档案.物料编号 WHERE (计划管理_供需主表.物料编号 " +
				"BETWEEN @startpart AND @endpart ) ";
			switch(type)
			{
				case "自制件":
					cmd1.CommandText += " and (计划管理_供需主表.类型 in ('0','2'))";
					break;
				case "委外件":
					cmd1.CommandText += " and (计划管理_供需主表.类型 ='6')";
					break;
				case "采购件":
					cmd1.CommandText += " and (计划管理_供需主表.类型 ='4')";
					break;
			}
			try
			{
				DataGridPro2.DataSource = cmd1.ExecuteReader(System.Data.CommandBehavior.CloseConnection);				
				DataGridPro2.DataBind();
			}
			catch(Exception e)
			{
				dbConn.Close() ;		
				JSUtil.Alert(this,"取数据不成功!\n"+e.ToString());
				return ;
			}

			dbConn.Close() ;					
		}
		
		/// <summary>
		/// Returns when nothing is selected. The clicked index is taken modulo PageSize to index
		/// the current page's Items; for example, 23 with PageSize 10 gives Items[3], whose cell 0
		/// holds the order number.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string[] arrsaveType = new string[3];
			if(this.DataGridPro1.SelectedItemCount == 0)
				return;

			arrsaveType[0] = "销售订单";
			// matertype1 is present only after a query has bound this grid.
			arrsaveType[1] = this.ViewState["matertype1"].ToString();
			arrsaveType[2] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex % DataGridPro1.theDataGrid.PageSize].Cells[0]);

			// Session.Add replaces any earlier value under this key, so only the latest selection
			// is passed on.
			Session.Add("Choose-MpsCountqueryplan02",arrsaveType);
			JSUtil.SubmitForm(this,"parent.frames['frame03'].queryplan03");		
		}

		/// <summary>
		/// Same as the order handler, but for materials: the type comes from matertype2 and cell 0
		/// holds the material number.
		/// </summary>
		private void DataGridPro2_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string[] arrsaveType = new string[3];
			if(this.DataGridPro2.SelectedItemCount == 0)
				return;

			arrsaveType[0] = "料品";
			arrsaveType[1] = this.ViewState["matertype2"].ToString();
			arrsaveType[2] = DataGridPro1.GetCellValue(DataGridPro2.theDataGrid.Items[iMouseClickedRowIndex % DataGridPro2.theDataGrid.PageSize].Cells[0]);

			Session.Add("Choose-MpsCountqueryplan02",arrsaveType);
			JSUtil.SubmitForm(this,"parent.frames['frame03'].queryplan03");		
		}

		/// <summary>
		/// Runs in Init on every request, so the bound columns exist before the grids rebuild on
		/// postback. Each DataField matches an alias or column in the SELECTs: 销售订单号码, 物料编号 and
		/// 物料名称.
		/// </summary>
		private void queryplan02_Init(Object sender, System.EventArgs e)
		{		
			DataGridPro1.DisplayArrowMark = true;
			DataGridPro2.DisplayArrowMark = true;				
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro2.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;

			System.Web.UI.WebControls.BoundColumn columns = new System.Web.UI.WebControls.BoundColumn();
			columns.HeaderText = "销售订单号码";
			columns.DataField =  "销售订单号码";
			DataGridPro1.theDataGrid.Columns.Add(columns);

			columns = new System.Web.UI.WebControls.BoundColumn();
			columns.HeaderText = "物料编号";
			columns.DataField ="物料编号";
			DataGridPro2.theDataGrid.Columns.Add(columns);

			columns = new System.Web.UI.WebControls.BoundColumn();
			columns.HeaderText = "物料名称";
			columns.DataField = "物料名称";
			DataGridPro2.theDataGrid.Columns.Add(columns);		
		}
	}
}
