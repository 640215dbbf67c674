/*
 * Shows the production order lines raised for one sales order, with an added column for the
 * quantity not yet finished. The lines come from the approved-orders table joined to the material
 * master. The Init handler builds nine bound columns on every request. Page_Load checks the login
 * and keeps the open/closed choice from the OorC request value in view state. When another request
 * has left criteria in Session["DataGridSelection"], Page_Load passes them to ShowData, which runs
 * the query and hands the open reader to ShowDataGrid.
 */
namespace brametra.Production.OrderPrint
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	using System.Data.SqlClient;
	using CrystalDecisions.CrystalReports.Engine;
	using CrystalDecisions.Shared;

	public class querycomplete_main_sale : System.Web.UI.Page
	{
		#region web链接
		/// <summary>
		/// One connection per page instance, opened and closed within a single ShowData call.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1= new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#endregion

		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Must run while the reader is open, since DataBind consumes its rows forward-only.
		/// </summary>
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dread)
		{           
			//将当前所有数据显示在DataGrid控件中				
			DataGridPro1.DataSource =dread;

			BoundColumn col = new BoundColumn();
			col.HeaderText = "未完工数量";
			col.Visible = true;			
			// Index 9 places this unbound column after the nine bound columns already added by the
			// Init handler.
			DataGridPro1.theDataGrid.Columns.AddAt(9,col);
			
			DataGridPro1.DataBind();

			// Cells follow CellsName order: 5 is 关闭日期, 6 is 预完工日, and 7 and 8 are 生产数量 and 完工数量.
			for(int i=0;i < DataGridPro1.theDataGrid.Items.Count;i++)
			{
				// A close date equal to this placeholder text is blanked; other values become
				// short dates.
				if(DataGridPro1.theDataGrid.Items[i].Cells[5].Text.Trim()=="1900-1-1 0:00:00")
				{
					DataGridPro1.theDataGrid.Items[i].Cells[5].Text="";
				}
				else
				{
					DataGridPro1.theDataGrid.Items[i].Cells[5].Text=DateTime.Parse(DataGridPro1.theDataGrid.Items[i].Cells[5].Text.Trim()).ToShortDateString();
				}
				DataGridPro1.theDataGrid.Items[i].Cells[6].Text=DateTime.Parse(DataGridPro1.theDataGrid.Items[i].Cells[6].Text.Trim()).ToShortDateString();
				// Example: 生产数量 200 and 完工数量 200 give "0".
				DataGridPro1.theDataGrid.Items[i].Cells[9].Text=Convert.ToString(float.Parse(DataGridPro1.theDataGrid.Items[i].Cells[7].Text.Trim())-float.Parse(DataGridPro1.theDataGrid.Items[i].Cells[8].Text.Trim()));
			}
		}

		/// <summary>
		/// 根据传入的查询条件查询数据库的数据，并且将数据显示在DataGrid中
		/// </summary>
		/// <param name="ArrDate"></param>
		private void ShowData(string[] ArrDate)
		{
			SqlCommand com = new SqlCommand();
			// Status '9' selects closed lines (已关闭), and any other status selects open ones (未关闭).
			// Both queries keep types 'C' and 'M', filter on 销售订单号 and sort by sales order line.
			if(this.ViewState["OC"] != null)
			{
				if(this.ViewState["OC"].ToString() =="未关闭")
				{
					com.CommandText = "select ys.销售订单行号,ys.生产订单号,ys.行号,ys.物料编号,jb.物料名称,ys.关闭日期,ys.预完工日,ys.生产数量,ys.完工数量" +
						" from 生产控制_已审订单 ys,物料档案_基本档案 jb where (ys.状态<>'9') and (ys.类型='C' or ys.类型='M') and ys.销售订单号=@key and ys.物料编号=jb.物料编号 " +
						" order by 销售订单号 ASC,销售订单行号 ASC";
				}
				if(this.ViewState["OC"].ToString() == "已关闭")
				{
					com.CommandText = "select ys.销售订单行号,ys.生产订单号,ys.行号,ys.物料编号,jb.物料名称,ys.关闭日期,ys.预完工日,ys.生产数量,ys.完工数量" +
						" from 生产控制_已审订单 ys,物料档案_基本档案 jb where (ys.状态='9') and (ys.类型='C' or ys.类型='M') and ys.销售订单号=@key and ys.物料编号=jb.物料编号 " +
						" order by 销售订单号 ASC,销售订单行号 ASC";
				}
			}										
			// Only the first criterion is used; null is sent as an empty string.
			com.Parameters.Add(new SqlParameter("@key", ArrDate[0] == null ? (object)"" : ArrDate[0]));

			com.Connection = this.sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dread=com.ExecuteReader();

			ShowDataGrid(dread);
			dread.Close();
			sqlConnection1.Close();
		}	

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid redirects to the login page and ends the response before any
			// query.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx"); //检验是否登录
				Response.End();
			}	

			DataGridPro1.bAllowSelection = false; 

			// Stored in view state so the choice outlives postbacks that omit the request value.
			if(Request["OorC"]!=null)			
				this.ViewState.Add("OC",Request["OorC"]);
			
			//判断是否从另外一个页面过来，是否有查询条件
			if(Session["DataGridSelection"] != null)
			{
				this.ViewState.Add("KeyWord",Session["DataGridSelection"]);
				string[] str=(string[])this.ViewState["KeyWord"];		
				// Cleared after copying so the criteria are used once.
				Session.Remove("DataGridSelection");
				this.ShowData(str);			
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ID = "querycomplete_main_sale";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.querycomplete_main_sale_Init);
		}
		#endregion

		private void querycomplete_main_sale_Init(object sender, System.EventArgs e)
		{
			string[] CellsName = new string[9];
			CellsName[0] = "销售订单行号";
			CellsName[1] = "生产订单号";
			CellsName[2] = "行号";
			CellsName[3] = "物料编号";
			CellsName[4] = "物料名称";
			CellsName[5] = "关闭日期";
			CellsName[6] = "预完工日";
			CellsName[7] = "生产数量";
			CellsName[8] = "完工数量";
								
			// Runs before Page_Load. On a first request it clears DataGridSelection, so criteria
			// reach Page_Load only on a postback after another request stored them.
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");

				// Nine widths, in CellsName order.
				DataGridPro1.szColumnsWidth = "75,70,40,85,200,70,70,70,70";
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}

			//构造DataGrid的Columns
			for(int i=0 ; i<9 ; i++)
			{
				// Rebuilt on every request; each DataField must match a column name returned by
				// the query.
				BoundColumn boundColumn = new BoundColumn();
				boundColumn.HeaderText = CellsName[i];
				boundColumn.DataField = CellsName[i];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}
		}
	}
}
