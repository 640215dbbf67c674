/*
 * A pick list of the lines of one sales order; the order ID is read once from
 * Session["strTermSaleOrderID"] and removed. Double-clicking a row stores its line number in
 * Session["strSaleRowID"] and closes the dialog. ShowAll binds the lines and keeps them in
 * ViewState, ShowSearchResult filters a copy, and Page_Load dispatches on Session["Event"] set by
 * the toolbar frame, clearing it after handling.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Text;
using brametra.CustomControl;



namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// salerow_choose_main 的摘要说明。
	/// </summary>
	public class salerow_choose_main : System.Web.UI.Page
	{
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void ShowAll()
		{
			SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
			SqlCommand sqlCommand = new SqlCommand();
			DataSet sqlDataSet = new DataSet();
			DataTable sqlDataTable;
			sqlCommand.Connection = this.sqlConnection1;
			sqlDataAdapter1.SelectCommand = sqlCommand;

			String strSaleOrderID = null;
			// Without the key the method returns before touching the grid or ViewState; because
			// the key is removed after the first read, a later "ShowAll" event also returns here.
			if (Session["strTermSaleOrderID"] == null)
			{
				return;
			}
			else
			{
				strSaleOrderID = Session["strTermSaleOrderID"].ToString();
				Session.Remove("strTermSaleOrderID");
			}

			// The aliases 销售订单数量 and 销售订单金额 match bound columns; 物料编号 is qualified because both
			// joined tables have it.
			string[] Columns = new string[7] { "销售订单号","行号"
											 , "销售订单_订单子表.物料编号", "物料名称" ,"物料规格", "数量 as 销售订单数量","金额 as 销售订单金额"};
			sqlCommand.CommandText = "select " + Columns[0];
			for (int i = 1; i <= Columns.GetUpperBound(0); i++)
				sqlCommand.CommandText = sqlCommand.CommandText + "," + Columns[i];
			sqlCommand.CommandText = sqlCommand.CommandText +
				" FROM   销售订单_订单子表  INNER JOIN   物料档案_基本档案  ON   物料档案_基本档案.物料编号= 销售订单_订单子表.物料编号  where  销售订单号=@SaleOrderID";
			// The order ID is passed as a parameter rather than concatenated into the SQL.
			sqlCommand.Parameters.Add("@SaleOrderID", SqlDbType.NVarChar).Value = strSaleOrderID;
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlDataAdapter1.Fill(sqlDataSet);
			sqlDataTable = sqlDataSet.Tables[0];
			sqlConnection1.Close();
			this.DataGridPro1.DataSource = sqlDataTable;
			this.DataGridPro1.DataBind();

			this.ViewState.Add("tblShowBom", sqlDataTable);
		}

		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			int iIndex = iMouseDblClickedRowIndex;
			// Cell 1 is the line number, the second column added by the Init handler.
			string code = this.DataGridPro1.theDataGrid.Items[iIndex].Cells[1].Text.Trim().ToString();
			//行号
			Session.Add("strSaleRowID", code);
			//关闭(窗口)之前响应的java脚本代码, 返回
			StringBuilder jsStr = new StringBuilder("");
			// returnValue is set before the parent closes so the opener reads "SubmitForm".
			jsStr.Append("window.returnValue='SubmitForm';\n");
			jsStr.Append("window.parent.close()");
			JSUtil.ExecuteStartup(this, jsStr.ToString());
		}

		private void ShowSearchResult()
		{
			if (this.ViewState["tblShowBom"] == null)
				return;
			// A copy is filtered so the saved table stays whole for later searches.
			DataTable tblMask = ((DataTable)this.ViewState["tblShowBom"]).Copy();//整个表格
			string sAgr = null;//查找的字符串
			bool bFind = false;//布尔
			if (Session["EventArg"] != null)
				sAgr = Session["EventArg"].ToString();
			for (int j = 0; j < tblMask.Rows.Count; j++)//读表行
			{
				bFind = false;
				for (int i = 0; i < tblMask.Columns.Count; i++)//在每一列中找到相同的
				{
					// A row survives if any column contains the search text; an empty string keeps
					// every row.
					if ((tblMask.Rows[j][i].ToString()).IndexOf(sAgr) != -1)
					{
						bFind = true;
						break;
					}
				}
				if (bFind == false)
				{
					tblMask.Rows.RemoveAt(j);//删除找不到的行
					// Steps back after removal so the row that moved into index j is checked.
					j--;
				}
			}
			DataGridPro1.DataSource = tblMask;
			this.DataGridPro1.DataBind();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{

				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// Attached on every request because the delegate is not kept between postbacks.
			this.DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

			if (!IsPostBack)
			{
				// Five widths are given for the seven columns built in the Init handler.
				this.DataGridPro1.szColumnsWidth = "80,80,150,150,80";
				ShowAll();
			}

			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						this.ShowAll();
						Session["Event"] = null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"] = null;
						break;
					default:
						break;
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
			this.ID = "areaid_choose_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.prefix_choose_main_Init);
		}
		#endregion

		/// <summary>
		/// Seven bound columns whose field names match the column names ShowAll's SQL returns.
		/// </summary>
		private void prefix_choose_main_Init(object sender, System.EventArgs e)
		{
			BoundColumn myBoundColumn;
			string[] Colums = new string[7] {"销售订单号","行号","物料编号"
											 ,"物料名称","物料规格","销售订单数量","销售订单金额"};
			this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			this.DataGridPro1.bAllowMultiSelection = false;
			for (int i = 0; i <= Colums.GetUpperBound(0); i++)
			{
				myBoundColumn = new BoundColumn();
				myBoundColumn.HeaderText = Colums[i];
				myBoundColumn.DataField = Colums[i];
				this.DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}
		}


	}
}
