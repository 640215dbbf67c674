/*
 * Lists the sales orders whose header status is 'NA', lets the user pick one, and sets the picked
 * order's header and detail rows to 'OP'. ShowAll queries the database, fills the grid and keeps
 * the display table in view state under "tblShowBom"; ShowSearchResult and ShowFilterResult
 * rebuild the grid from that stored copy without querying again. Page_Load consumes session flags
 * set by other frames in a fixed order: "strFilter", then "Auditing", then "Event". Selecting a
 * row remembers its order number and signals the top frame, and double-clicking opens the order in
 * a dialog. Each database method calls Close before Open on the shared connection, so a connection
 * left open does not make Open throw.
 */
namespace brametra.SalesOrder.Order
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using brametra.CustomControl;
			
	public class auditing_main : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// ShowAll replaces this with the query result after rewriting its texts, and the same
		/// table goes to view state, so searches and filters see display labels, not raw codes.
		/// </summary>
		protected System.Data.DataTable dtAuditing =new DataTable();
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		

		/// <summary>
		/// Returns the trimmed name for an employee number, or null when no row matches; only the
		/// first row is read.
		/// </summary>
		private string GetNameByID(string strID)
		{
			string strName=null;

			SqlDataReader theReader;
			SqlCommand theCommand = new SqlCommand();
			theCommand.Connection = sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			theCommand.CommandText = "select  员工姓名   from  基础信息_员工编号  where  员工编号=@EmployeeID";
			theCommand.Parameters.AddWithValue("@EmployeeID", strID);
			theReader = theCommand.ExecuteReader();
			if(theReader.Read() == true)
			{
				strName = theReader[0].ToString().Trim();
			}
			theReader.Close();
			sqlConnection1.Close();

			return strName;
		}

		private void ShowAll()
		{
			SqlDataAdapter theDataAdapter = new SqlDataAdapter();
			SqlCommand theCommand = new SqlCommand();
			DataSet theDataSet = new DataSet();
			theDataAdapter.SelectCommand = theCommand;
			theCommand.Connection = sqlConnection1;

			string[] arrField;
			arrField = new string[5];
			arrField[0]="销售订单号";
			// DATENAME yields text, so 单据日期 is a string joined with '-', and DATENAME(mm, …) gives
			// the month's name rather than its number; the alias keeps the name the grid binds to.
			arrField[1]="DATENAME(yyyy, 单据日期) + '-' + DATENAME(mm, 单据日期) + '-' + DATENAME(day, 单据日期)  AS  单据日期";
			arrField[2]="基础信息_客户档案.客户编号+'.'+基础信息_客户档案.客户简称  as  客户信息";
			arrField[3]="销售员";
			arrField[4]="销售订单_订单主表.状态";
	
			theCommand.CommandText = "select  " + arrField[0];
			for(int i=1;i<=arrField.GetUpperBound(0);i++)
			{
				theCommand.CommandText += "," + arrField[i];
			}
			sqlConnection1.Close();
			sqlConnection1.Open();
			// Only headers with status 'NA' are loaded, so an order that AuditingSaleOrder sets to
			// 'OP' drops out on the next ShowAll.
			theCommand.CommandText+="  FROM  销售订单_订单主表  INNER JOIN  基础信息_客户档案  ON  基础信息_客户档案.客户编号= 销售订单_订单主表.客户编号  where 销售订单_订单主表.状态='NA'";
			theDataAdapter.Fill(theDataSet);
			dtAuditing =theDataSet.Tables[0];
			sqlConnection1.Close();

			if(dtAuditing!=null && dtAuditing.Rows.Count!=0)
			{
				for(int i=0;i<dtAuditing.Rows.Count;i++)
				{
					// A non-empty salesperson number becomes "number.name" when the lookup finds a
					// name; one lookup query runs per row.
					if(dtAuditing.Rows[i]["销售员"].ToString().Trim()!="")
					{
						string strName = GetNameByID(dtAuditing.Rows[i]["销售员"].ToString().Trim()); 
						if(strName!=null)
						{
							dtAuditing.Rows[i]["销售员"] = dtAuditing.Rows[i]["销售员"].ToString().Trim()+ "."+ strName;
						}
					}
					dtAuditing.Rows[i]["状态"]="NA.未审核";
				}
			}
			
			
			DataGridPro1.DataSource = dtAuditing;
			DataGridPro1.DataBind();
		
			// StateBag.Add replaces any earlier table stored under this key.
			this.ViewState.Add("tblShowBom",dtAuditing);
		}

		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			int iIndex = iMouseDblClickedRowIndex;
			string strSaleOrderID = null;

			// -1 means no row was hit; cell 0 holds the order number because 销售订单号 is the first
			// column added in auditing_main_Init.
			if(iIndex != -1)
			{
				strSaleOrderID = DataGridPro1.theDataGrid.Items[iIndex].Cells[0].Text.ToString().Trim();

				Session.Add("strSaleOrderIDMain",strSaleOrderID);
				Session.Add("strSaleOrderIDBelow",strSaleOrderID);

				JSUtil.OpenDialog(this, "auditing_saleordershow.aspx", 650, 520);
			}
		}

		private void ShowSearchResult()
		{
			if(this.ViewState["tblShowBom"] == null)
				return;

			DataTable tblResult = new DataTable();
			tblResult = ((DataTable)this.ViewState["tblShowBom"]).Copy();

			string strFilter = null;

			bool bFind=false;

			if(Session["EventArg"] != null)
			{
				strFilter = Session["EventArg"].ToString();
				Session.Remove("EventArg");
			}
			else	//为空时是显示全部
				return ;

			for(int i=0;i<tblResult.Rows.Count;i++)
			{
				bFind=false;
				for(int j=0;j<tblResult.Columns.Count;j++)
				{
					// A row is kept when any cell's text contains the search text; IndexOf is
					// case-sensitive, and an empty search text matches every row.
					if(tblResult.Rows[i][j].ToString().IndexOf(strFilter) != -1)
					{
						bFind = true;
						break;
					}
				}

				if(!bFind)
				{
					// After RemoveAt the next row shifts into position i, so i is decremented to
					// test that row instead of skipping it.
					tblResult.Rows.RemoveAt(i);
					i--;
				}
			}

			DataGridPro1.DataSource = tblResult;
			DataGridPro1.DataBind();
	
		}

		private void ShowFilterResult()
		{
			// Needs both the stored table and the clause; the clause is read here but not removed
			// from the session.
			if(this.ViewState["tblShowBom"] == null || Session["EventArg"] == null )
				return ;

			DataTable tblResult = (DataTable)this.ViewState["tblShowBom"];

			DataRow[] drResult;

			// The clause is parsed as a DataTable.Select expression, so its field names have to be
			// column names of the stored table, and values are compared with the rewritten texts
			// such as "NA.未审核".
			drResult = tblResult.Select(Session["EventArg"].ToString());

			//拷贝数据
			DataTable tblResultData = new DataTable();

			for(int i=0;i<tblResult.Columns.Count;i++)
			{
				// Every new column is text, as the values are copied as strings.
				tblResultData.Columns.Add(new DataColumn(tblResult.Columns[i].ColumnName, typeof(string)));
			}

			// With no matches GetUpperBound(0) is -1, so the grid is bound to an empty table that
			// still has every column.
			for(int i=0;i<=drResult.GetUpperBound(0);i++)
			{
				DataRow newDataRow = tblResultData.NewRow();
				for(int j=0;j<tblResultData.Columns.Count;j++)
				{
					newDataRow[j] = drResult[i][j].ToString();
				}
				tblResultData.Rows.Add(newDataRow);
			}

			DataGridPro1.DataSource = tblResultData;
			DataGridPro1.DataBind();
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			int iIndex = iMouseClickedRowIndex;
			string strSaleOrderID = null;

			// Even when no row was hit, EnableAuditing is set and the top frame's form is
			// submitted, and the earlier selection stays in view state.
			if(iIndex != -1)
			{
				strSaleOrderID = DataGridPro1.theDataGrid.Items[iIndex].Cells[0].Text.ToString().Trim();
				this.ViewState.Add("strSelectSaleOrderID",strSaleOrderID);
			}

			Session.Add("EnableAuditing","yes");
			JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].auditing_top");
				
		}

		/// <summary>
		/// Sets every detail line of the order to 'OP', records the current user and today's short
		/// date string, and adds one to the change count; returns 0, or -1 after an alert with the
		/// error text.
		/// </summary>
		private int UpdateStatus(string strSaleOrderID)
		{
			int iRetVal = 0;

			SqlCommand cmdUpdate = new SqlCommand();
			cmdUpdate.Connection=sqlConnection1;

			string strUpdateFields = " 状态= 'OP'";//op 审批
			strUpdateFields += ", 修改人= @ModifiedBy";
			string strSysDate = System.DateTime.Today.ToShortDateString();
			strUpdateFields +=  ", 修改日期= @ModifiedDate";
			strUpdateFields +=  ", 修改次数=修改次数+1";
						
			sqlConnection1.Close();
			sqlConnection1.Open();

			cmdUpdate.CommandText = string.Format("update   销售订单_订单子表   set {0}   where   销售订单号=@SaleOrderID", strUpdateFields);
			cmdUpdate.Parameters.AddWithValue("@ModifiedBy", Session["uid"].ToString());
			cmdUpdate.Parameters.AddWithValue("@ModifiedDate", strSysDate);
			cmdUpdate.Parameters.AddWithValue("@SaleOrderID", strSaleOrderID);

			try
			{
				cmdUpdate.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection1.Close();
				iRetVal = -1;
				return iRetVal;
			}
			sqlConnection1.Close();
			
			iRetVal = 0;
			return iRetVal;
		}

		/// <summary>
		/// Sets the header row the same way, logs its 自动编号 through DBUtil.WriteLog, then calls
		/// UpdateStatus for the detail lines; a -1 from that last step comes after the header
		/// change has already been written.
		/// </summary>
		private int AuditingSaleOrder(string strSaleOrderID)
		{
			int iRetVal = 0;

			SqlCommand cmdUpdate = new SqlCommand();
			cmdUpdate.Connection=sqlConnection1;

			string strUpdateFields = " 状态= 'OP'";//op 审批
			strUpdateFields += ", 修改人= @ModifiedBy";
			string strSysDate = System.DateTime.Today.ToShortDateString();
			strUpdateFields +=  ", 修改日期= @ModifiedDate";
			strUpdateFields +=  ", 修改次数=修改次数+1";
						
			sqlConnection1.Close();
			sqlConnection1.Open();

			cmdUpdate.CommandText = string.Format("update   销售订单_订单主表   set  {0}   where   销售订单号=@SaleOrderID", strUpdateFields);
			cmdUpdate.Parameters.AddWithValue("@ModifiedBy", Session["uid"].ToString());
			cmdUpdate.Parameters.AddWithValue("@ModifiedDate", strSysDate);
			cmdUpdate.Parameters.AddWithValue("@SaleOrderID", strSaleOrderID);

			try
			{
				cmdUpdate.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection1.Close();
				iRetVal = -1;
				return iRetVal;
			}

			// The command is reused with its three parameters still attached, and this select uses
			// only @SaleOrderID; the log entry is written only when the header row is found.
			cmdUpdate.CommandText = " select  自动编号  from  销售订单_订单主表   where  销售订单号=@SaleOrderID";
			SqlDataReader theReader;
			theReader = cmdUpdate.ExecuteReader();
			if(theReader.Read() == true)
			{
				DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 273, theReader[0].ToString(), "销售订单审核成功！");
			}
			theReader.Close();

			sqlConnection1.Close();

			//更新状态
			if(UpdateStatus(strSaleOrderID)==-1)
			{
				return -1;
			}

			iRetVal = 0;
			return iRetVal;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// Handlers are attached on every request because event subscriptions are not kept
			// between postbacks.
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			
			if(!IsPostBack)
			{
				DataGridPro1.szColumnsWidth = "120,120,150,150,80";
				ShowAll();
			}

			// At most one of these flags is handled per request, since the first two branches
			// return before "Event" is examined.
			if(Session["strFilter"] != null)
			{
				Session.Remove("strFilter");

				if(this.ViewState["tblShowBom"] == null)
				{
					return;
				}
				DataTable tblShowFilter = (DataTable)this.ViewState["tblShowBom"];

				Session.Add("tblShowFilter", tblShowFilter);
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].auditing_top");

				return;
			}
			else if(Session["Auditing"] != null)
			{
				Session.Remove("Auditing");

				if(this.ViewState["strSelectSaleOrderID"] != null)
				{
					// On success the selection is cleared, the top frame is told to disable its
					// toolbar, and ShowAll reloads so the order, now 'OP', leaves the list; on
					// failure the selection stays for another try.
					if(AuditingSaleOrder(this.ViewState["strSelectSaleOrderID"].ToString()) != -1)
					{
						this.ViewState.Remove("strSelectSaleOrderID");
						Session.Add("EnableToolbar_false", "yes");
						JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].auditing_top");

						ShowAll();					
					}
				}

				return;
			}

			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"] = null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"] = null;
						break;
					case "Filter":
						ShowFilterResult();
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.auditing_main_Init);
		}
		#endregion

		/// <summary>
		/// Runs in Init on every request, before view state is restored; each DataField must equal
		/// a column name or alias that ShowAll selects, and this order puts the order number in
		/// cell 0.
		/// </summary>
		private void auditing_main_Init(object sender, System.EventArgs e)
		{
			string[] arr_strField;

			arr_strField = new string[5];
			arr_strField[0] = "销售订单号";
			arr_strField[1] = "单据日期";
			arr_strField[2] = "客户信息";
			arr_strField[3] = "销售员";
			arr_strField[4] = "状态";

			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection = false;
			
			for(int i=0;i<=arr_strField.GetUpperBound(0);i++)
			{
				//自动添加BoundColumn
				System.Web.UI.WebControls.BoundColumn newColumn = new BoundColumn();
				newColumn.HeaderText = arr_strField[i];
				newColumn.DataField = arr_strField[i];

				DataGridPro1.theDataGrid.Columns.Add(newColumn);
			}
		}
	}
}
