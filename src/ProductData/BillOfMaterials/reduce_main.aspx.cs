/*
 * Builds and shows a bill-of-materials breakdown grid from item IDs left in session, and
 * re-renders it for search, filter, print and export requests that arrive as session flags.
 * Page_Load checks login, runs ShowAll when new IDs are present, then dispatches on
 * Session["Event"]. ShowAll reads each item and parent-child link through three connections and
 * stores the resulting table in both ViewState and Session. Search, filter and re-show work from
 * the ViewState copy. reduce_main_Init seeds the field lists in session and rebuilds the grid's
 * bound columns on every request.
 */
namespace brametra.ProductData.BillOfMaterials
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;

	/// <summary>
	///		产品结构分解显示页面的 ASP.NET 代码隐藏文件
	/// </summary>
	public class reduce_main : System.Web.UI.Page
	{
		protected System.Data.DataSet dataSet = new DataSet();
		protected System.Data.SqlClient.SqlCommand sqlSelectCmd = new System.Data.SqlClient.SqlCommand();    
		/// <summary>
		/// All three connections use the same connection string; each of the three commands in
		/// ShowAll gets its own connection.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Data.SqlClient.SqlConnection sqlConnection2 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Data.SqlClient.SqlConnection sqlConnection3 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Built by InitData and filled by ShowAll; its column names must match the session field
		/// names used as DataField in reduce_main_Init.
		/// </summary>
		protected System.Data.DataTable tblShowBom = new System.Data.DataTable();
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Prefixes the low-level code with one " . " per level, so 2 gives " .  . 2" and 0 gives
		/// "0"; appending to the null start gives an empty prefix.
		/// </summary>
		private string set_Depth(int iLowCode)
		{
			string szDepth = null;
			for (int i = 0; i < iLowCode; i++)
			{
				szDepth = szDepth + " . ";
			}
			szDepth = szDepth + iLowCode;
			return szDepth;
		}
		/// <summary>
		/// Defines the eight display columns and opens the connections; ShowAll calls it once,
		/// before any query.
		/// </summary>
		private void InitData()
		{
			//创建数据表
			tblShowBom.Columns.Add(new DataColumn("层次", typeof(string)));
			tblShowBom.Columns.Add(new DataColumn("物料编号", typeof(string)));
			tblShowBom.Columns.Add(new DataColumn("物料名称", typeof(string)));
			tblShowBom.Columns.Add(new DataColumn("单位名称", typeof(string)));
			tblShowBom.Columns.Add(new DataColumn("子项编号", typeof(string)));
			tblShowBom.Columns.Add(new DataColumn("子项名称", typeof(string)));
			tblShowBom.Columns.Add(new DataColumn("构成数量", typeof(float)));
			tblShowBom.Columns.Add(new DataColumn("产品配制", typeof(string)));
			// Closing first lets Open succeed even if a connection was left open by an earlier
			// call.
			sqlConnection1.Close();
			sqlConnection2.Close();
			sqlConnection3.Close();
			sqlConnection1.Open();
			sqlConnection2.Open();
			sqlConnection3.Open();
		}            
		/// <summary>
		/// Rebuilds the table when new IDs are in session; otherwise rebinds the ViewState copy,
		/// sorted if a sort field is set.
		/// </summary>
		private void ShowAll()
		{
			if (Session["ShowFields"] == null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}

			string[] szBomID = null;
			string[] strID = null;
			//查询物料档案基本档案
			if (Session["strShowBomID"] != null)//分解结果输出到当前页面
			{
				// Groups are separated by '#'; each group is a comma list read in pairs of parent
				// ID and child ID.
				strID = Session["strShowBomID"].ToString().Split('#');
			}
			else
			{
				// With no new IDs, the saved table is rebound so going back in the browser still
				// shows data.
				if (ViewState["tblShowBom"] != null)
				{
					//防止显示过程中客户机端后退
					//重绑定
					tblShowBom = (DataTable)ViewState["tblShowBom"];
					// The literal string "null" in the sort field is treated like no sort.
					if (Session["OrderField"] != null && Session["OrderField"].ToString() != "null")
					{
						DataView dv = tblShowBom.DefaultView;
						dv.Sort = Session["OrderField"].ToString();
						DataGridPro1.DataSource = dv;
					}
					else
					{
						DataGridPro1.DataSource = tblShowBom;
					}
					DataGridPro1.DataBind();
					return;
				}
				return;
			}
			InitData();	
			SqlCommand m_SqlCmd_01 = new SqlCommand();
			SqlCommand m_SqlCmd_02 = new SqlCommand();
			SqlCommand m_SqlCmd_03 = new SqlCommand();
			m_SqlCmd_01.Connection = sqlConnection1;
			m_SqlCmd_02.Connection = sqlConnection2;
			m_SqlCmd_03.Connection = sqlConnection3;
			m_SqlCmd_01.CommandTimeout = 900;
			m_SqlCmd_02.CommandTimeout = 900;
			m_SqlCmd_03.CommandTimeout = 900;
			SqlDataReader sqlReader1;
			SqlDataReader sqlReader2;
			SqlDataReader sqlReader3;
			// Empty groups, such as the one left by a trailing '#', add no rows.
			for (int i = 0; i <= strID.GetUpperBound(0); i++)
			{
				szBomID = null;
				if (strID[i] != "")
				{
					szBomID = strID[i].Split(',');
					// Steps two at a time: "A,B,B,*" gives a row for A with child B at j=0, then a
					// row for B with no child at j=2.
					for (int j = 0; j <= szBomID.GetUpperBound(0); j++, j++)
					{
						DataRow dr = tblShowBom.NewRow();
						m_SqlCmd_01.CommandText = "select  物料名称,低位代码   FROM  物料档案_基本档案    where  物料编号=@ItemID";
						m_SqlCmd_01.Parameters.Clear();
						m_SqlCmd_01.Parameters.AddWithValue("@ItemID", szBomID[j]);
						sqlReader1 = m_SqlCmd_01.ExecuteReader();
						// If the item is not found, the row is still added with its ID, name and
						// depth left empty.
						if (sqlReader1.Read())
						{
							dr["物料编号"] = szBomID[j];
							dr["物料名称"] = sqlReader1[0].ToString();
							//生产层次型                
							dr["层次"] = set_Depth(int.Parse(sqlReader1[1].ToString()));
						}
						sqlReader1.Close();
						m_SqlCmd_01.CommandText = "select   物料单位  from  物料档案_数量档案 where   物料编号=@ItemID";
						m_SqlCmd_01.Parameters.Clear();
						m_SqlCmd_01.Parameters.AddWithValue("@ItemID", szBomID[j]);
						sqlReader1 = m_SqlCmd_01.ExecuteReader();
						if (sqlReader1.Read())
						{
							dr["单位名称"] = sqlReader1[0].ToString();
						}
						sqlReader1.Close();
						//查询产品结构基本档案
						if (szBomID[j + 1] != "*")
						{
							// Runs only when the child ID is not "*"; fills quantity and
							// configuration from the link record, then the child's name and ID.
							m_SqlCmd_02.CommandText = "select  构成数量,产品配制  from  产品结构_结构文件  where  父项编号=@ParentID and  子项编号=@ChildID";
							m_SqlCmd_02.Parameters.Clear();
							m_SqlCmd_02.Parameters.AddWithValue("@ParentID", szBomID[j]);
							m_SqlCmd_02.Parameters.AddWithValue("@ChildID", szBomID[j + 1]);
							sqlReader2 = m_SqlCmd_02.ExecuteReader();
							if (sqlReader2.Read())
							{
								dr["构成数量"] = float.Parse(sqlReader2[0].ToString());
								dr["产品配制"] = sqlReader2[1].ToString();
							}
							sqlReader2.Close();                        
							m_SqlCmd_03.CommandText = "select  物料名称   from  物料档案_基本档案   where  物料编号=@ItemID";
							m_SqlCmd_03.Parameters.Clear();
							m_SqlCmd_03.Parameters.AddWithValue("@ItemID", szBomID[j + 1]);
							sqlReader3 = m_SqlCmd_03.ExecuteReader();
							if (sqlReader3.Read())
							{
								dr["子项名称"] = sqlReader3[0].ToString();
								dr["子项编号"] = szBomID[j + 1];
							}
							sqlReader3.Close();
						}
						
						// One row per pair, added in input order.
						tblShowBom.Rows.Add(dr);
					}
				}
			}			
			// Both copies are saved so later requests can rebind, search or filter without
			// querying again.
			DataGridPro1.DataSource = tblShowBom;
			DataGridPro1.DataBind();            
			//视图状态
			this.ViewState.Add("tblShowBom", tblShowBom);			
			Session.Add("tblShowBom",tblShowBom);
			sqlConnection1.Close();
			sqlConnection2.Close();
			sqlConnection3.Close();        
		}
		/// <summary>
		/// Binds the saved table, then hides each grid row where no cell text contains the search
		/// text from Session["EventArg"].
		/// </summary>
		private void ShowSearchResult()
		{
			if (ViewState["tblShowBom"] == null)
			{
				return;
			}
			DataTable dt = (DataTable)ViewState["tblShowBom"];
			///显示控件的方使
			DataGridPro1.DataSource = dt;
			DataGridPro1.DataBind();
			///迭代行来显示出查询结果数据
			string strResult = null;
			bool bVisible;
			if (Session["EventArg"] != null)
			{
				strResult = Session["EventArg"].ToString();
			}
			for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
			{
				bVisible = false;
				for (int j = 0; j < DataGridPro1.theDataGrid.Columns.Count; j++)
				{
					// Matching is a plain substring test on the rendered cell text, so it is
					// case-sensitive and any column can match.
					if (DataGridPro1.theDataGrid.Items[i].Cells[j].Text.IndexOf(strResult) != -1)
					{
						bVisible = true;
					}
				}
				if (!bVisible)
				{
					DataGridPro1.theDataGrid.Items[i].Visible = false;
				}
			}			
		}
		/// <summary>
		/// Uses Session["EventArg"] as a DataTable.Select expression and shows the matching rows in
		/// a new table.
		/// </summary>
		private void ShowFilterResult()
		{
			if (ViewState["tblShowBom"] == null || Session["EventArg"] == null)
			{
				return;
			}
			DataTable tblSrc = (DataTable)ViewState["tblShowBom"];
			//调用表的select方法获取返回的域
			DataRow[] dr = tblSrc.Select(Session["EventArg"].ToString());
			//创建数据表，构造DataRow数组
			DataTable tbl = new DataTable();
			// The copy makes every column a string, so the float quantity is shown as text.
			for (int i = 0; i < tblSrc.Columns.Count; i++)
			{
				tbl.Columns.Add(new DataColumn(tblSrc.Columns[i].ColumnName,typeof(string)));
			}
			//从返回的域中获取符合条件的数据
			for (int j = 0; j <= dr.GetUpperBound(0); j++)
			{
				DataRow drNew = tbl.NewRow();
				for (int k = 0; k < tbl.Columns.Count; k++)
				{
					drNew[k] = dr[j][k].ToString();
				}
				tbl.Rows.Add(drNew);
			}
			DataGridPro1.DataSource = tbl;
			DataGridPro1.DataBind();
		}
		/// <summary>
		/// Puts the grid's current data in Session["dtOutputSrc"] and writes a script that opens
		/// the export page in a modal dialog.
		/// </summary>
		private void Output()
		{ 
			//生成DataTable
			DataTable dt = DataGridPro1.GenSourceTable();
			dt.TableName = "产品结构_分解结果";
			Session["dtOutputSrc"] = dt;
			//弹出数据输出窗口
			string szWinJs = "<script language=javascript>";
			szWinJs = szWinJs + "window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\"";
			szWinJs = szWinJs + ", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;";
			szWinJs = szWinJs + "resizable:yes;status:no\");";
			szWinJs = szWinJs + "</script>";
			Response.Write(szWinJs);
		}
		/// <summary>
		/// Builds a client script listing only visible columns, each with width 100, then calls the
		/// client Print function with a fixed title.
		/// </summary>
		private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
		{
			//执行客户端脚本
			string szTableJs = "<script language=javascript>";
			DataGridColumn bc;
			//设置要输出的列
			string[] szJsCellTd = new String[theDataGrid.Columns.Count];
			int a = 0;
			for (int i = 0; i < theDataGrid.Columns.Count; i++)
			{
				bc = theDataGrid.Columns[i];
				if (bc.Visible == true)
				{
					szJsCellTd[a++] = "\"<col colKey='" + bc.HeaderText + "' colWidth='100' colSelect='block'/>\"";
				}
			}
			// Only the first a slots are joined, because hidden columns leave the remaining slots
			// unset.
			String strJsCellTd = String.Join("+", szJsCellTd, 0, a);
			szTableJs = szTableJs + "SetColWidth=" + strJsCellTd + ";\n";
			szTableJs = szTableJs + "title1=\"" + "产品结构_分解结果" + "\";\n";
			szTableJs = szTableJs + "Print(\"" + "产品结构_分解结果" + "\");";			
			szTableJs = szTableJs + "</script>";
			RegisterStartupScript("_print", szTableJs);
		}

		/// <summary>
		/// Redirects to login when there is no user id; Response.End stops the rest of the page
		/// from running.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}	
			if (!IsPostBack)
			{
				// Eight widths, one for each field defined in reduce_main_Init.
				DataGridPro1.szColumnsWidth = "150,150,150,150,150,150,150,150";
			}
			if (Session["strShowBomID"] != null)
			{
				// ShowAll runs under the application lock, so only one request builds a table at a
				// time.
				Application.Lock();
				ShowAll();            
				Application.UnLock();
				//防止刷新页面时显示
				Session.Remove("strShowBomID");
				// The IDs are removed so a refresh does not rebuild; the top frame's form is then
				// submitted so it can react to the new result.
				Session.Add("Show", "yes");
				//防止第一次打开页面时底层代码执行
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].reduce_top");
			}
			//处理产生的事件
			if (Session["Event"] != null)
			{
				// Each handled event is cleared so it runs once; unknown values are left in
				// session.
				switch (Session["Event"].ToString())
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
					case "Print":                       
						Session["Event"] = null;
						Print(DataGridPro1.theDataGrid);
						break;
					case "Output":
						Output();
						Session["Event"] = null;
                        break;                    
                    default:
						break;
				}
			}
	

		}
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(reduce_main_Init);
		}
        
        /// <summary>
        /// Runs before Load, so the grid's columns exist before data binding in Page_Load.
        /// </summary>
        private void reduce_main_Init(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
			{
                Session.Remove("AllFields");
                Session.Remove("ShowFields");
                Session.Remove("KeyField");
                Session.Remove("OrderField");
                Session.Remove("NoOrderFields");
				///清除视图状态
				Session.Remove("tblShowBom");
				this.ViewState.Remove("tblShowBom");
				// Order here sets the grid's column order; AllFields and ShowFields start as the
				// same array.
				string[] szFields = new String[8];
				szFields[0] = "层次";
				szFields[1] = "物料编号";
				szFields[2] = "物料名称";
				szFields[3] = "单位名称";
				szFields[4] = "子项编号";
				szFields[5] = "子项名称";
				szFields[6] = "构成数量";
				szFields[7] = "产品配制";
				// The item number is the key field, and the depth column is excluded from sorting.
				Session.Add("AllFields", szFields);
				Session.Add("ShowFields", szFields);
                Session.Add("KeyField", szFields[1]);                
                Session.Add("NoOrderFields", szFields[0]);
                DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
            }
            
			///禁止在粗显示中行选择
			DataGridPro1.bAllowSelection = false;
			// Columns are rebuilt from ShowFields on every request, so a changed field list takes
			// effect on the next load.
			if (Session["ShowFields"] != null)
			{
				string[] szFields = (string[])Session["ShowFields"];
				for (int i = 0; i <= szFields.GetUpperBound(0); i++)
				{
					BoundColumn bc = new BoundColumn();
					bc.HeaderText = szFields[i];
					bc.DataField = szFields[i];
					DataGridPro1.theDataGrid.Columns.Add(bc);
				}
			}
        }
	}
}
