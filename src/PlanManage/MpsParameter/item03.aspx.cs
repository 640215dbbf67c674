/*
 * Edits the list of child items stored for one parent item in the table 计划管理_品种结构, keyed by the
 * parent number in txtId and a row number. Page_Load routes each request: a parent or child picked
 * in the materpublic.aspx dialog comes back through Session["publicMaterID"], a selection from
 * frame02 arrives as Session["idselected_item03"], and toolbar commands from frame01 arrive as
 * Session["EventArgs_item01"]. Each Session value is cleared as soon as it is read, so it acts
 * only once. Hidden1 and Hidden2 carry the dialog and add state between postbacks. Grid cells are
 * read by position, so the column order built in item03_Init must match every Cells[n] index used
 * below.
 */
namespace brametra.PlanManage.MpsParameter
{
	using System;
	using System.Configuration;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Collections;
	using System.Data.SqlClient;
	using brametra.CustomControl;
	using brametra.CommonUtility;
	using brametra.CommonUtility.BelvodexClass;

	/// <summary>
	/// item03 的摘要说明。
	/// 品种档
	/// </summary>
	public class item03 : System.Web.UI.Page
	{
		/// <summary>
		/// Grid of child rows, with cells 0 to 4 in the order set up in item03_Init: row number,
		/// child number, base amount, plan percentage and usage quantity.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtId;
		protected System.Web.UI.WebControls.TextBox txtBatch;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		/// <summary>
		/// Postback state flag: "clicked" opens the parent dialog, "reset" marks that the next
		/// dialog result is a parent, and "Add" is required before the Save command writes
		/// anything.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		/// <summary>
		/// Grid row index waiting for a child number from the dialog; an empty string means no
		/// child lookup is pending.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden2;
		protected System.Web.UI.WebControls.Label Label2;

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent attaches item03_Init before base.OnInit raises Init, so the grid
			// columns are built during this same Init on every request.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.txtId.TextChanged += new System.EventHandler(this.txtId_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.item03_Init);

		}
		#endregion

		/// <summary>
		/// 页面装载时进行页面设置
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Attached on every request because attributes added in code are rendered only for the
			// current response.
			txtId.Attributes.Add("ondblclick","txtDblClick()");

			//获取物料基本档案
			if ( Hidden1.Value.Equals("clicked") ) 
			{
				// Switching to "reset" tells the following postback that the dialog's result in
				// Session["publicMaterID"] is a parent number, not a child.
				Hidden1.Value = "reset";
				// Parent picker list: only items whose control record has 规划料品 'M', 使用状态 not '4'
				// and 购制 in C, W or M.
				string sSelect = "SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_控制档案.规划料品='M') and (物料档案_控制档案.使用状态 <> '4') AND 物料档案_基本档案.购制 IN ('C', 'W','M')";
				Session.Add("materpublicselect", sSelect);
				// The dialog reads its query from Session["materpublicselect"], so the query must
				// be stored before the dialog opens.
				JSUtil.OpenDialog(this,"materpublic.aspx",680,480,"item03");
				return;
			}

			//母件
			if ( Session["publicMaterID"] != null ) 
			{
				//母件
				if ( Hidden1.Value.Equals("reset") )
				{
					// A returned parent replaces the id, and IsMaterInfo then rejects it if it
					// already has rows in the structure table, or fills the batch and name fields.
					txtId.Text = Session["publicMaterID"].ToString();
					Session["publicMaterID"] = null;
					Hidden1.Value = null;
					IsMaterInfo();
					return;
				}
					//子件
				else if ( Hidden2.Value != "" ) 
				{
					// Hidden2 holds the grid row that was double-clicked, set in the postback
					// branch below.
					int iRow = int.Parse(Hidden2.Value);
					((TextBox)DataGridPro1.theDataGrid.Items[iRow].Cells[1].Controls[0]).Text = Session["publicMaterID"].ToString();
					Hidden2.Value = "";
					Session["publicMaterID"] = null;
					// Runs the child-number checks on the newly filled cell, which may clear the
					// cell again.
					CheckInput(iRow,1);
					return;
				}
			}

			//来自 frame02 的选择
			if ( Session["idselected_item03"] != null ) 
			{
				// A selection from frame02 opens an existing structure for viewing, so the id is
				// locked and the rows are loaded from the database.
				string sMatid = Session["idselected_item03"].ToString().Trim();
				Session["idselected_item03"] = null;

				txtId.ReadOnly = true;
				txtId.BackColor = Color.Silver;
				txtId.Text = sMatid; 
				MaterInfo();
				Quere(sMatid);
			}//初始化
			else if ( !IsPostBack ) 
			{
				// First load shows an empty grid with headers only.
				VirtualBind();
			}

				//输入客户的编号，并回车，刷新
			else
			{
				//获取双击的行和列
				if ( Request["iHiddenMouseDblClickedColumnIndex"] != null 
					&& Request["iHiddenMouseDblClickedColumnIndex"] != "" 
					&& Request["iHiddenMouseDblClickedRowIndex"] != null 
					&& Request["iHiddenMouseDblClickedRowIndex"] != "" )
				{
					// Client column indexes run one above the server cell index, so "2" is the
					// child-number column (cell 1).
					if ( Request["iHiddenMouseDblClickedColumnIndex"].Equals("2") ) 
					{
						Hidden2.Value = Request["iHiddenMouseDblClickedRowIndex"];
						// The child picker allows items whose 计划方法 is 'MPS' as well as those with
						// 规划料品 'M', matching the rule CheckInput enforces for column 1.
						string sSelect = "SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_控制档案.使用状态 <> '4') AND 物料档案_基本档案.购制 IN ('C', 'W','M') AND ((计划方法 = 'MPS') OR  (规划料品 = 'M'))";
						Session.Add("materpublicselect", sSelect);
						JSUtil.OpenDialog(this,"materpublic.aspx",680,480,"item03");
					}
				}
				else
				{
					//如果发生了文本变更
					if ( Request["iHiddenTextChangeColumnIndex"] != null 
						&& Request["iHiddenTextChangeColumnIndex"] != "" 
						&& Request["iHiddenTextChangeRowIndex"] != null 
						&& Request["iHiddenTextChangeRowIndex"] != "" )
					{
						// The client index is reduced by one to match the cell index CheckInput
						// switches on.
						CheckInput(int.Parse(Request["iHiddenTextChangeRowIndex"]) , int.Parse(Request["iHiddenTextChangeColumnIndex"]) - 1);
					}
					//来自 frame01 的事件
					if ( Session["EventArgs_item01"] != null )
					{
						// Each case clears the Session key first so a later postback does not run
						// the same command again.
						switch (Session["EventArgs_item01"].ToString())
						{
							case "Add":
								// Setting "Add" here is what later allows the "Save" case to
								// write.
								Hidden1.Value = "Add";
								Session["EventArgs_item01"] = null;

								txtId.Text = null; 
								VirtualBind();

								txtId.ReadOnly = false;
								txtId.BackColor = Color.White;
								break;
							case "AddRow":
								Hidden1.Value = "Add";
								Session["EventArgs_item01"] = null;

								// New rows may only be added when the parent is an item marked
								// 'M'; otherwise IsMaterAvailue shows the alert.
								if ( !IsMaterAvailue() )
									break;
								AddOneRow();
								break;
							case "CutRow":
								Session["EventArgs_item01"] = null;

								CutRow();
								break;
							case "Save":
								Session["EventArgs_item01"] = null;

								txtId.ReadOnly = true;
								txtId.BackColor = Color.Silver;
								// Save runs only when Hidden1 is "Add", so a structure opened from
								// frame02 cannot be saved until Add or AddRow has been used on it.
								if ( Hidden1.Value.Equals("Add") && Save() )
									JSUtil.Alert(this,"保存数据成功");
								break;
							case "Delete":
								Session["EventArgs_item01"] = null;

								Delete();
								break;
							case "Query":
								Session["EventArgs_item01"] = null;
								txtId.ReadOnly = true;
								txtId.BackColor = Color.Silver;
								break;
							default :
								Session["EventArgs_item01"] = null;
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// 初始化表
		/// </summary>
		private void VirtualBind()
		{
			// Binds a table with no rows so the grid shows only its headers; the columns here do
			// not drive the layout, which comes from item03_Init.
			string[] title = {"行号","子项编号","基本用量","计划比例","使用数量"};
			DataTable dt = new DataTable();
			for ( int i = 0 ; i < title.Length ; i++ )
			{
				dt.Columns.Add(title[i],typeof(System.String));
			}
			DataGridPro1.DataSource = dt;
			DataGridPro1.DataBind();
		}
		
		/// <summary>
		/// 删除最后一行
		/// 包括：删除DataGridPro的小表格和数据库中的数据
		/// </summary>
		private void CutRow()
		{
			// At least one row is always kept; with a single row nothing is removed.
			int iRowCount = DataGridPro1.theDataGrid.Items.Count;
			if ( iRowCount < 2 )
				return;
			string	sMatId  = txtId.Text.Trim();		//品种编号
			string	sBatch  = txtBatch.Text.Trim();		//结构生产批量

			//数据库联接
			SqlConnection conn = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand MyComm = new SqlCommand(null, conn);
			conn.Open();
			//事务开启
			SqlTransaction Transaction = conn.BeginTransaction(System.Data.IsolationLevel.Serializable);
			MyComm.Transaction = Transaction;

			try
			{
				// Only the last grid row is deleted, matched on the parent number and the row
				// number shown in cell 0. A row that exists only in the grid matches nothing in
				// the database and simply disappears when the grid is reloaded below.
				string	iRow    = DataGridPro1.theDataGrid.Items[iRowCount-1].Cells[0].Text;
				string	sChild  = ((System.Web.UI.WebControls.TextBox)DataGridPro1.theDataGrid.Items[iRowCount-1].Cells[1].Controls[0]).Text.Trim();
				string	sAmount = ((System.Web.UI.WebControls.TextBox)DataGridPro1.theDataGrid.Items[iRowCount-1].Cells[2].Controls[0]).Text.Trim();
				string	sPercnt = ((System.Web.UI.WebControls.TextBox)DataGridPro1.theDataGrid.Items[iRowCount-1].Cells[3].Controls[0]).Text.Trim();
				string	sGet    = Convert.ToString( decimal.Parse(sAmount) * decimal.Parse(sPercnt) / 100 );
		

				//数据库操作
				MyComm.CommandText = "DELETE FROM 计划管理_品种结构 WHERE 品种编号=@MatId AND 行号=@Row";
				// The transaction is Serializable and is committed before the reload, so the rows
				// read back below already exclude the deleted row.
				MyComm.Parameters.Add(new SqlParameter("@MatId", sMatId));
				MyComm.Parameters.Add(new SqlParameter("@Row", iRow));
				MyComm.ExecuteNonQuery();

				Transaction.Commit();
	
			}
			catch(Exception err)
			{
				try
				{
					Transaction.Rollback();
				}
				catch
				{
				}
				conn.Close();
				JSUtil.Alert(this,err.ToString());
				return;
			}

			// Reuses the command and its @MatId parameter, so the rows reloaded belong to the same
			// parent, in row-number order.
			MyComm.CommandText = "SELECT 品种编号, 行号, 子项编号, 结构批量, 基本用量, 计划比例, 使用数量 FROM 计划管理_品种结构 where 品种编号=@MatId order by 行号 ASC";
			DataGridPro1.DataSource = MyComm.ExecuteReader();
			DataGridPro1.DataBind();
			conn.Close();
		}

		/// <summary>
		/// 增加一行,与数据库联接，实质是更新数据集
		/// </summary>
		private void AddOneRow()
		{
			// Existing grid edits are saved first, because the grid is rebuilt from the database
			// below and unsaved values would be lost.
			if ( !Save() )
				return;
			
			int iRow = 0; 

			SqlConnection conn = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand MyComm = new SqlCommand(null,conn);
			SqlDataAdapter MyAdap = new SqlDataAdapter();
			MyAdap.SelectCommand = MyComm;
			DataTable MyDataSet = new DataTable();

			conn.Open();

			MyComm.CommandText = "SELECT 品种编号, 行号, 子项编号, 结构批量, 基本用量, 计划比例, 使用数量 FROM 计划管理_品种结构 where 品种编号=@MatId order by 行号 ASC";
			MyComm.Parameters.Add(new SqlParameter("@MatId", txtId.Text.Trim()));
			try 
			{
				MyAdap.Fill(MyDataSet);
			}
			catch(Exception err)
			{
				conn.Close();
				JSUtil.Alert(this,"[计划管理_品种结构]表取数据不成功" + err.ToString());
				return;
			}				
			conn.Close();
			
			// The new row number is the last saved row number plus one: saved rows 1, 2 and 3 give
			// 4, and no saved rows give 1.
			iRow = MyDataSet.Rows.Count;
			if ( iRow > 0 ) 
			{
				// Because the query sorts by row number, the last row holds the highest number.
				iRow = int.Parse( MyDataSet.Rows[iRow-1]["行号"].ToString() );
			}
			DataRow dr = MyDataSet.NewRow();
			dr["品种编号"] = txtId.Text.Trim();
			// The new row lives only in the bound table; it reaches the database on the next Save.
			dr["行号"]   = iRow + 1;
			dr["基本用量"] = "0.0000";
			dr["计划比例"] = "0.0000";
			dr["使用数量"] = "0.0000";

			MyDataSet.Rows.Add(dr);

			DataGridPro1.DataSource = MyDataSet;
			DataGridPro1.DataBind();
		}


		/// <summary>
		/// 检查母件是否为产品类型件
		/// </summary>
		private bool IsMaterAvailue()
		{
			// Returns true only when a control record exists for the parent and its 规划料品 is "M";
			// an unknown parent also returns false and shows the same alert.
			bool bReturn;

			SqlConnection conn=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlDataReader dr;
			SqlCommand myComm= new SqlCommand(null,conn);

			conn.Open();

			myComm.CommandText = "SELECT 物料编号, 规划料品 FROM 物料档案_控制档案 WHERE 物料编号=@MatId"; 
			myComm.Parameters.Add(new SqlParameter("@MatId", txtId.Text.Trim()));
			dr = myComm.ExecuteReader();
			if ( dr.Read() ) 
			{
				// The object returned by the reader is compared with the string "M" through
				// Equals, so a different value or a DBNull gives false.
				bReturn =  dr["规划料品"].Equals("M");
			}
			else
			{
				bReturn = false;
			}
			conn.Close();	

			if ( !bReturn )
				JSUtil.Alert(this,"母件必须为产品类型件");

			return bReturn;
		}

		/// <summary>
		/// 修改：查重并将TEXTBOX自动更新
		/// </summary>
		private bool IsMaterInfo()
		{
			int iCount;

			SqlConnection conn=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlDataReader dr;
			SqlCommand myComm= new SqlCommand(null,conn);

			conn.Open();

			// A parent that already has rows in the structure table is treated as a duplicate,
			// because this path starts a new structure.
			myComm.CommandText = "SELECT COUNT(*) FROM 计划管理_品种结构 WHERE 品种编号=@MatId"; 
			myComm.Parameters.Add(new SqlParameter("@MatId", txtId.Text.Trim()));
			dr = myComm.ExecuteReader();
			if ( dr.Read() ) 
			{
				iCount = (int)dr[0];
			}
			else
			{
				iCount = 0;
			}

			//数据重复
			if ( iCount != 0) 
			{
				// The id is cleared on failure so a rejected parent cannot stay in the form.
				conn.Close();
				txtId.Text = null;
				JSUtil.Alert(this,"资料重复");
				return false;
			}

			//取数据
			dr.Close();
			// The same command and @MatId parameter are reused after the first reader is closed; a
			// single connection allows only one open reader here.
			myComm.CommandText = "SELECT 物料档案_控制档案.物料编号, 物料档案_控制档案.规划料品,物料档案_基本档案.物料名称, 物料档案_基本档案.购制,物料档案_控制档案.结构批量 FROM 物料档案_控制档案 INNER JOIN 物料档案_基本档案 ON 物料档案_控制档案.物料编号 = 物料档案_基本档案.物料编号 WHERE 物料档案_控制档案.物料编号 = @MatId"; 
			dr = myComm.ExecuteReader();
			if ( dr.Read() ) 
			{
				txtBatch.Text = dr["结构批量"].ToString();
				txtDescription.Text  = dr["物料名称"].ToString();
				
			}
			else
			{
				conn.Close();
				txtId.Text = null;
				JSUtil.Alert(this,"无此资料");
				return false;
			}
			dr.Close();
			conn.Close();	

			return true;
		}

		/// <summary>
		/// 修改：获得焦点且编号变化时自动查找并显示依产品编号简易数据 
		/// </summary>
		private void MaterInfo()
		{
			// Fills the batch and name fields for the current id without a duplicate check. If the
			// item is not found, both fields keep their previous text and no alert is shown.
			SqlConnection conn=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlDataReader dr;
			SqlCommand myComm= new SqlCommand(null,conn);

			conn.Open();

			myComm.CommandText = "SELECT 物料档案_控制档案.物料编号, 物料档案_控制档案.规划料品,物料档案_基本档案.物料名称, 物料档案_基本档案.购制,物料档案_控制档案.结构批量 FROM 物料档案_控制档案 INNER JOIN 物料档案_基本档案 ON 物料档案_控制档案.物料编号 = 物料档案_基本档案.物料编号 WHERE 物料档案_控制档案.物料编号 = @MatId"; 
			myComm.Parameters.Add(new SqlParameter("@MatId", txtId.Text.Trim()));
			dr = myComm.ExecuteReader();
			if ( dr.Read() ) 
			{
				txtBatch.Text  = dr["结构批量"].ToString();
				txtDescription.Text   = dr["物料名称"].ToString();
			}

			dr.Close();
			conn.Close();	
		}

		/// <summary>
		/// 保存
		/// </summary>
		private bool Save()
		{
			// Writes every grid row as a delete followed by an insert under one Serializable
			// transaction, so any failing row rolls back all rows and returns false.
			string	sMatId  = txtId.Text.Trim();		//母件编号
			string	sChild;								//子件编号
			string  iRow;								//子件行号
			string	sBatch  = txtBatch.Text.Trim();		//结构生产批量
			string	sAmount;							//结构基本用量
			string	sPercnt;							//计划比例
			string	sGet;								//使用数量 = 结构用量 * 计划比例
			System.Collections.Hashtable dict = new System.Collections.Hashtable();

			// 检查 DataGridPro 中的数据 
			int iRowCount = DataGridPro1.theDataGrid.Items.Count;
			// Only the last row is checked up front with the child-number rule; the other rows are
			// checked for blank and repeated children inside the loop.
			if ( iRowCount > 0 && !CheckInput(iRowCount-1,1) )
				return false;

			//数据库联接
			SqlConnection conn = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand MyComm = new SqlCommand(null, conn);
			conn.Open();
			//事务开启
			SqlTransaction Transaction = conn.BeginTransaction(System.Data.IsolationLevel.Serializable);
			MyComm.Transaction = Transaction;

			//使用哈希表检查子件是否有重复
			dict.Add("",-1);
			// Seeding the table with the parent number makes a child equal to the parent fail as a
			// repeat. For example, with parent P1 and children C1, C2, C1, the third row throws
			// and nothing is saved.
			dict.Add(sMatId,0);

			try
			{
				for ( int i = 0 ; i < iRowCount ; i++ )
				{
					iRow    = DataGridPro1.theDataGrid.Items[i].Cells[0].Text;
					sChild  = ((System.Web.UI.WebControls.TextBox)DataGridPro1.theDataGrid.Items[i].Cells[1].Controls[0]).Text.Trim();
					// A blank child is rejected here, before the repeat check, so it gets its own
					// message.
					if ( sChild == "" )
						throw new Exception("子件不可为空");
					if ( dict.Contains(sChild) )
						throw new Exception("子件重复");
					else
						dict.Add(sChild,iRow);
					sAmount = ((System.Web.UI.WebControls.TextBox)DataGridPro1.theDataGrid.Items[i].Cells[2].Controls[0]).Text.Trim();
					sPercnt = ((System.Web.UI.WebControls.TextBox)DataGridPro1.theDataGrid.Items[i].Cells[3].Controls[0]).Text.Trim();
					// Usage quantity is the amount times the percentage over 100; amount 2.5 with
					// percentage 40 gives 1. A non-numeric value throws and rolls back the
					// transaction.
					sGet    = Convert.ToString( decimal.Parse(sAmount) * decimal.Parse(sPercnt) / 100 );
		

					//数据库操作
					MyComm.Parameters.Clear();
					// Parameters are cleared first because the insert below adds to the same
					// collection, and the next row's delete would otherwise carry the previous
					// row's values.
					MyComm.CommandText = "DELETE FROM 计划管理_品种结构 WHERE 品种编号=@MatId AND 行号=@Row";
					MyComm.Parameters.Add(new SqlParameter("@MatId", sMatId));
					MyComm.Parameters.Add(new SqlParameter("@Row", iRow));
					MyComm.ExecuteNonQuery();

					MyComm.CommandText = "INSERT INTO 计划管理_品种结构(品种编号, 行号, 子项编号, 结构批量, 基本用量, 计划比例, 使用数量) VALUES (@InsMatId,@Row,@Child,@Batch,@Amount,@Percnt,@Get)";
					// An empty parent or batch is stored as NULL rather than an empty string.
					MyComm.Parameters.Add(new SqlParameter("@InsMatId", sMatId == "" ? (object)DBNull.Value : sMatId));
					MyComm.Parameters.Add(new SqlParameter("@Child", sChild));
					MyComm.Parameters.Add(new SqlParameter("@Batch", sBatch == "" ? (object)DBNull.Value : sBatch));
					MyComm.Parameters.Add(new SqlParameter("@Amount", sAmount));
					MyComm.Parameters.Add(new SqlParameter("@Percnt", sPercnt));
					MyComm.Parameters.Add(new SqlParameter("@Get", sGet));
					MyComm.ExecuteNonQuery();
				}

				Transaction.Commit();
	
			}
			catch(Exception err)
			{
				try
				{
					// Rollback errors are ignored so the original error is the one reported.
					Transaction.Rollback();
				}
				catch
				{
				}
				conn.Close();
				JSUtil.Alert(this,"保存数据不成功\n" + err.ToString());
				return false;
			}


			conn.Close();

			return true;
		}

		/// <summary>
		/// 输入检查
		/// </summary>
		private bool CheckInput(int row , int col)
		{
			// Checks one grid row for the column that changed: 1 is the child number, 2 the
			// amount, 3 the percentage. Any other column returns true once the two child checks
			// below have passed.
			string	sChild  = ((System.Web.UI.WebControls.TextBox)DataGridPro1.theDataGrid.Items[row].Cells[1].Controls[0]).Text.Trim();
			string	sAmount = ((System.Web.UI.WebControls.TextBox)DataGridPro1.theDataGrid.Items[row].Cells[2].Controls[0]).Text;
			string	sPercnt = ((System.Web.UI.WebControls.TextBox)DataGridPro1.theDataGrid.Items[row].Cells[3].Controls[0]).Text;
		
			//子件检查
			if ( sChild == "" )
			{
				JSUtil.Alert(this,"子件不可空");
				return false;
			}

			//如果子件等于母件
			if ( txtId.Text.Trim().Equals(sChild) )
			{
				((System.Web.UI.WebControls.TextBox)DataGridPro1.theDataGrid.Items[row].Cells[1].Controls[0]).Text = null;
				JSUtil.Alert(this,"子件和母件不可相同");
				return false;
			}


			// Every column first requires a non-blank child that differs from the parent; a child
			// equal to the parent has its cell cleared.
			switch ( col )
			{
					//子件编号框中的校验
				case 1:
					string sSelect = "SELECT 物料编号, 规划料品, 计划方法 FROM 物料档案_控制档案 WHERE 物料编号 = @Child";
					SqlConnection conn = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
					SqlCommand MyComm = new SqlCommand(sSelect, conn);
					MyComm.Parameters.Add(new SqlParameter("@Child", sChild));
					conn.Open();
					SqlDataReader dr = MyComm.ExecuteReader();
					if ( dr.Read() )
					{//如果物料管理中 ---- 规划料品=M or 计划方法 = MPS
						// An 'M' item or an 'MPS' item is accepted and the method returns at once,
						// so the usage quantity is not recalculated for column 1.
						if (dr["规划料品"].Equals("M")) 
						{
							conn.Close();
							return true;
						}
						else if (dr["计划方法"].Equals("MPS"))
						{
							conn.Close();
							return true;
						}
						else
						{
							conn.Close();
							((System.Web.UI.WebControls.TextBox)DataGridPro1.theDataGrid.Items[row].Cells[col].Controls[0]).Text = null;
							((System.Web.UI.WebControls.TextBox)DataGridPro1.theDataGrid.Items[row].Cells[col].Controls[0]).ToolTip = sChild;
							JSUtil.Alert(this,"子件必须是产品类型件或MPS件");
							return false;
						}
					}
					else
					{
						conn.Close();
						((System.Web.UI.WebControls.TextBox)DataGridPro1.theDataGrid.Items[row].Cells[col].Controls[0]).Text = null;
						((System.Web.UI.WebControls.TextBox)DataGridPro1.theDataGrid.Items[row].Cells[col].Controls[0]).ToolTip = sChild;
						JSUtil.Alert(this,"无此资料");
						return false;
					}
				// A negative amount is reset to "0.0000" and returns false without an alert; text
				// that cannot be parsed is reset as well and shows an alert.
				case 2:
					try
					{
						if ( decimal.Parse(sAmount) < 0 )
						{
							((System.Web.UI.WebControls.TextBox)DataGridPro1.theDataGrid.Items[row].Cells[2].Controls[0]).Text = "0.0000";
							return false;
						}
					}
					catch
					{
						((System.Web.UI.WebControls.TextBox)DataGridPro1.theDataGrid.Items[row].Cells[2].Controls[0]).Text = "0.0000";
						JSUtil.Alert(this,"输入格式不正确");
						return false;
					}
					// Only columns 2 and 3 reach the recalculation after the switch, which sets
					// cell 4 to amount × percentage / 100 as in Save.
					break;
				case 3:
					try
					{
						if ( decimal.Parse(sPercnt) < 0 )
						{
							((System.Web.UI.WebControls.TextBox)DataGridPro1.theDataGrid.Items[row].Cells[3].Controls[0]).Text = "0.0000";
							return false;
						}
					}
					catch
					{
						((System.Web.UI.WebControls.TextBox)DataGridPro1.theDataGrid.Items[row].Cells[3].Controls[0]).Text = "0.0000";
						JSUtil.Alert(this,"输入格式不正确");
						return false;
					}
					break;
				default:
					return true;
			}
			//修改使用数量
			DataGridPro1.theDataGrid.Items[row].Cells[4].Text = Convert.ToString( decimal.Parse(sAmount) * decimal.Parse(sPercnt) / 100 );
			return true;
		}

		/// <summary>
		/// 查询
		/// </summary>
		/// <param name="Id"></param>
		private void Quere(string Id)
		{
			// Loads the rows for one parent into the grid; unlike the reads in CutRow and
			// AddOneRow, this query has no ORDER BY.
			SqlConnection conn = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand MyComm = new SqlCommand("SELECT 品种编号, 行号, 子项编号, 结构批量, 基本用量, 计划比例, 使用数量 FROM 计划管理_品种结构 WHERE 品种编号 = @MatId", conn);
			MyComm.Parameters.Add(new SqlParameter("@MatId", Id));
			conn.Open();
			try 
			{
				// CloseConnection closes the connection when the reader closes; on a failure the
				// alert is shown and the grid keeps its previous binding.
				DataGridPro1.DataSource = MyComm.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
				DataGridPro1.DataBind();
			}
			catch(Exception err)
			{
				JSUtil.Alert(this,"取数据不成功\n" + err.ToString());
			}
			
			conn.Close();
		}

		/// <summary>
		/// 字段属性
		/// </summary>
		private void item03_Init(object sender, System.EventArgs e)
		{			
			// Runs on every request during Init, so the same five columns exist when posted rows
			// are rebuilt and their cells are read.
			DataGridPro1.DisplayArrowMark = true;
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.Top = 80;
			DataGridPro1.Height = 0;
			DataGridPro1.Align = DataGridPro.GridAlign.Bottom  ;

			// Cell 0 shows the row number; Save and CutRow read it as text through Cells[0].Text.
			BoundColumn bc = new BoundColumn();
			bc.HeaderText = "行号";
			bc.DataField = "行号";
			bc.HeaderStyle.CssClass = "MustFillItem";
			DataGridPro1.theDataGrid.Columns.Add(bc);

			// Cells 1 to 3 are text-box templates whose Controls[0] is cast to TextBox throughout
			// the page.
			TemplateColumn tc = new TemplateColumn();
			
			tc.HeaderText = "子项编号";
			tc.HeaderStyle.CssClass = "MustFillItem";
			tc.ItemTemplate = new CTemplateTextboxColumn("子项编号",true,false);
			DataGridPro1.theDataGrid.Columns.AddAt(1,tc);

			tc = new TemplateColumn();			
			tc.HeaderText = "基本用量";
			tc.HeaderStyle.CssClass = "MustFillItem";
			tc.ItemTemplate = new CTemplateTextboxColumn("基本用量",true,false);
			DataGridPro1.theDataGrid.Columns.AddAt(2,tc);

			tc = new TemplateColumn();			
			tc.HeaderText = "计划比例(%)";
			tc.HeaderStyle.CssClass = "MustFillItem";
			tc.ItemTemplate = new CTemplateTextboxColumn("计划比例",true,false);
			DataGridPro1.theDataGrid.Columns.AddAt(3,tc);

			// Cell 4 is bound text, not a text box; CheckInput writes the recalculated usage
			// straight into it.
			bc = new BoundColumn();
			bc.HeaderText = "使用数量";
			bc.DataField = "使用数量";
			bc.HeaderStyle.CssClass = "MustFillItem";
			DataGridPro1.theDataGrid.Columns.Add(bc);
		}

		/// <summary>
		/// 删除整个品种结构
		/// </summary>
		private void Delete()
		{
			// Removes every row for the parent in one statement without a transaction, then clears
			// the form and asks frame02 to refresh.
			SqlConnection conn = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand MyComm = new SqlCommand("DELETE FROM 计划管理_品种结构 WHERE 品种编号 = @MatId", conn);
			MyComm.Parameters.Add(new SqlParameter("@MatId", txtId.Text.Trim()));
			conn.Open();
			try
			{
				MyComm.ExecuteNonQuery();
			}
			catch( Exception err )
			{
				conn.Close();
				JSUtil.Alert(this,"删除数据不成功\n" + err.ToString());
				return;
			}
			conn.Close();

			// Runs only after a successful delete; a failure returns early and keeps the fields as
			// they were.
			txtId.Text = txtBatch.Text = txtDescription.Text  = null;
			
			VirtualBind();

			//删除成功刷新 frame02
			Session.Add("SelectFrame02","CONFIRM");
			// Session key "SelectFrame02" is set before frame02's form is submitted so that the
			// frame can read it on that postback.
			JSUtil.SubmitForm(this,"top.frames['frame02'].item02");
		}

		/// <summary>
		/// 修改：查重并将TEXTBOX自动更新
		/// </summary>
		private bool IsTextChanged()
		{
			// Uses the same two queries and failure handling as IsMaterInfo, but runs when the id
			// text changes instead of after a dialog pick.
			int iCount;

			SqlConnection conn=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlDataReader dr;
			SqlCommand myComm= new SqlCommand(null,conn);

			conn.Open();

			myComm.CommandText = "SELECT COUNT(*) FROM 计划管理_品种结构 WHERE 品种编号=@MatId"; 
			myComm.Parameters.Add(new SqlParameter("@MatId", txtId.Text.Trim()));
			dr = myComm.ExecuteReader();
			if ( dr.Read() ) 
			{
				iCount = (int)dr[0];
			}
			else
			{
				iCount = 0;
			}

			//数据重复
			if ( iCount != 0) 
			{
				conn.Close();
				txtId.Text = null;
				JSUtil.Alert(this,"资料重复");
				return false;
			}
			
			dr.Close();
			myComm.CommandText = "SELECT 物料档案_控制档案.物料编号, 物料档案_控制档案.规划料品,物料档案_基本档案.物料名称, 物料档案_基本档案.购制,物料档案_控制档案.结构批量 FROM 物料档案_控制档案 INNER JOIN 物料档案_基本档案 ON 物料档案_控制档案.物料编号 = 物料档案_基本档案.物料编号 WHERE 物料档案_控制档案.物料编号 = @MatId"; 
			dr = myComm.ExecuteReader();
			if ( dr.Read() ) 
			{
				txtBatch.Text = dr["结构批量"].ToString();
				txtDescription.Text  = dr["物料名称"].ToString();	
			}
			else
			{
				conn.Close();
				txtId.Text = null;
				JSUtil.Alert(this,"无此资料");
				return false;
			}

			dr.Close();
			conn.Close();

			return true;
		}

		/// <summary>
		/// TextChanged is raised after Page_Load, so any Page_Load branch has already run. A
		/// rejected id, which IsTextChanged has already cleared, leaves an empty grid.
		/// </summary>
		private void txtId_TextChanged(object sender, System.EventArgs e)
		{
			if ( !IsTextChanged() )
				VirtualBind();
		}
	}
}
