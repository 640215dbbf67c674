/*
 * A pick list of open sales orders in a DataGridPro; double-clicking a row stores its order number
 * in Session["strSaleOrderID"] and closes the dialog. ShowAll queries OP-status orders joined to
 * the customer archive, relabels status and salesperson, binds the grid and keeps the table in
 * ViewState, which ShowSearchResult filters a copy of. Page_Load dispatches on Session["Event"],
 * which the toolbar frame sets, and clears it once handled. The Init handler builds the grid
 * columns, whose DataField names must match the column names ShowAll's SQL returns.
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
	/// saleorder_choose_main 的摘要说明。
	/// </summary>
	public class saleorder_choose_main : System.Web.UI.Page
	{
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Returns the trimmed employee name for an ID using a parameterized query, or null when no
		/// row matches; it closes the shared connection first so that Open does not fail on one
		/// left open.
		/// </summary>
		private string GetNameByID(string strID)
		{
			string strName = null;
			SqlDataReader myReader;
			SqlCommand sqlCommand = new SqlCommand();
			sqlCommand.Connection = this.sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlCommand.CommandText = "select   员工姓名   from   基础信息_员工编号   where   员工编号=@strID";
			sqlCommand.Parameters.Add("@strID", SqlDbType.NVarChar).Value = strID;
			myReader = sqlCommand.ExecuteReader();
			if (myReader.Read())
			{
				strName = myReader[0].ToString().Trim();
			}
			myReader.Close();
			sqlConnection1.Close();

			return strName;

		}

		private void ShowAll()
		{
			SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
			SqlCommand sqlCommand = new SqlCommand();
			DataSet sqlDataSet = new DataSet();
			DataTable sqlDataTable;
			sqlCommand.Connection = this.sqlConnection1;
			sqlDataAdapter1.SelectCommand = sqlCommand;

			// Joined with commas after "select"; the date is rebuilt with DATENAME, whose mm part
			// gives the month name rather than its number.
			string[] Columns = new string[5] { "销售订单号"
											 , "DATENAME(yyyy, 单据日期) + '-' + DATENAME(mm, 单据日期) + '-' + DATENAME(day,单据日期)  AS  单据日期"
												, "基础信息_客户档案.客户编号+','+基础信息_客户档案.客户简称  as  客户信息", "销售员" ,"销售订单_订单主表.状态"};
			sqlCommand.CommandText = "select " + Columns[0];
			for (int i = 1; i <= Columns.GetUpperBound(0); i++)
				sqlCommand.CommandText = sqlCommand.CommandText + "," + Columns[i];
			sqlCommand.CommandText = sqlCommand.CommandText +
				string.Format(" FROM  销售订单_订单主表  INNER JOIN   基础信息_客户档案  ON  基础信息_客户档案.客户编号= 销售订单_订单主表.客户编号    where   销售订单_订单主表.状态='OP' ");
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlDataAdapter1.Fill(sqlDataSet);
			sqlDataTable = sqlDataSet.Tables[0];
			sqlConnection1.Close();

			// Relabels each row in place, e.g. status "OP" becomes "OP.已审核", and a salesperson ID
			// becomes "ID.name" at the cost of one extra query per non-empty salesperson.
			for (int i = 0; i < sqlDataTable.Rows.Count; i++)
			{
				if (sqlDataTable.Rows[i]["状态"].ToString() == "OP")
				{
					sqlDataTable.Rows[i]["状态"] = "OP.已审核";
				}
				else if (sqlDataTable.Rows[i]["状态"].ToString() == "CL")
				{
					sqlDataTable.Rows[i]["状态"] = "CL.已关闭";
				}
				else if (sqlDataTable.Rows[i]["状态"].ToString() == "SH")
				{
					sqlDataTable.Rows[i]["状态"] = "SH.出货未完";
				}
				//销售员
				if (sqlDataTable.Rows[i]["销售员"].ToString().Trim() != "")
				{
					// If no employee matches, GetNameByID returns null and the cell becomes the ID
					// followed by a bare dot.
					sqlDataTable.Rows[i]["销售员"] = sqlDataTable.Rows[i]["销售员"].ToString().Trim() + "." + GetNameByID(sqlDataTable.Rows[i]["销售员"].ToString().Trim());
				}
			}
			this.DataGridPro1.DataSource = sqlDataTable;
			this.DataGridPro1.DataBind();

			// The stored table holds the relabeled values, so a later search also matches status
			// labels and names.
			this.ViewState.Add("tblShowBom", sqlDataTable);
		}

		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			int iIndex = iMouseDblClickedRowIndex;
			// Cell 0 is the order number because the Init handler adds 销售订单号 as the first column.
			string code = this.DataGridPro1.theDataGrid.Items[iIndex].Cells[0].Text.Trim().ToString();
			//销售订单号
			Session.Add("strSaleOrderID", code);
			//关闭(窗口)之前响应的java脚本代码, 返回
			StringBuilder jsStr = new StringBuilder("");
			// returnValue is set before the parent closes so the opener reads "SubmitForm".
			jsStr.Append("window.returnValue='SubmitForm';\n");
			jsStr.Append("window.parent.close()");
			JSUtil.ExecuteStartup(this, jsStr.ToString());
		}

		/// <summary>
		/// Filters a copy of the table saved in ViewState to rows where any column contains the search text
		/// from Session["EventArg"].
		/// </summary>
		private void ShowSearchResult()
		{
			if (this.ViewState["tblShowBom"] == null)
				return;
			// Filtering a copy leaves the saved table whole, so each new search starts from the
			// full list.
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
					// A row is kept if any column's text contains the search string; an empty
					// string matches every row, since IndexOf returns 0.
					if ((tblMask.Rows[j][i].ToString()).IndexOf(sAgr) != -1)
					{
						bFind = true;
						break;
					}
				}
				if (bFind == false)
				{
					tblMask.Rows.RemoveAt(j);//删除找不到的行
					// Removing row j shifts the next row into index j, so j is stepped back to
					// check it.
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
				// Ends the request so the grid is not built for a user who is not logged in.
				Response.End();
			}

			// The handler is attached on every request because event delegates are not kept
			// between postbacks.
			this.DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

			if (!IsPostBack)
			{
				// Widths follow the column order of the Init handler, one per column.
				this.DataGridPro1.szColumnsWidth = "80,80,150,150,80";
				ShowAll();
			}

			// This runs on the first load too, so a pending ShowAll event queries a second time.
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
		/// Adds five bound columns with matching header and field names before Load, which binding
		/// in ShowAll and the double-click cell index rely on.
		/// </summary>
		private void prefix_choose_main_Init(object sender, System.EventArgs e)
		{
			BoundColumn myBoundColumn;
			string[] Colums = new string[5] {"销售订单号","单据日期","客户信息"
											 ,"销售员","状态"};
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
