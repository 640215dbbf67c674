/*
 * Shows bill-of-materials query results in DataGridPro1. The action on each load depends on
 * session keys. When Session["strShowBomID"] holds a list of pairs, ShowAll looks each pair up
 * over three connections and builds tblShowBom. It keeps the table in ViewState for later
 * postbacks and in Session for the filter page. Session["Event"] then selects what to show: a
 * rebind, a text search that hides grid rows, a DataTable.Select filter, a print script, or the
 * export dialog. Init builds the grid columns from Session["ShowFields"] on every request.
 * Session["QueryItem"] decides whether the columns describe children or parents.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.ProductData.BillOfMaterials
{
	public class bomquery_main : System.Web.UI.Page
	{
		protected DataSet dataSet = new DataSet();
		protected SqlCommand sqlSelectCmd = new SqlCommand();
		protected SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection( System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] );
		/// <summary>
		/// Each of the three commands in ShowAll gets its own connection. InitData opens all three,
		/// and ShowAll closes them at its end.
		/// </summary>
		protected SqlConnection sqlConnection2 = new System.Data.SqlClient.SqlConnection( System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] );
		protected SqlConnection sqlConnection3 = new System.Data.SqlClient.SqlConnection( System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] );

		/// <summary>
		/// Starts empty on each request. InitData adds the columns, or ShowAll replaces the table
		/// with the copy kept in ViewState.
		/// </summary>
		protected DataTable	tblShowBom = new DataTable();
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Builds the depth label: one " . " per level, then the number. For 2 it gives " .  . 2",
		/// for 0 just "0". Appending to the null start string acts like appending to "".
		/// </summary>
		private string set_Depth(int iLowCode)
		{
			string strX = null;
			for( int i=0; i<iLowCode; i++) 
			{
				strX += " . ";
			}
			strX += iLowCode;
			return strX;
		}

		/// <summary>
		/// Session["QueryItem"] must be set here. ChildItem adds child columns and ParentItem adds
		/// parent columns; any other value leaves those two columns out.
		/// </summary>
		private void InitData()
		{
			tblShowBom.Columns.Add(new DataColumn("层次",typeof(string)));
			tblShowBom.Columns.Add(new DataColumn("物料编号",typeof(string)));
			tblShowBom.Columns.Add(new DataColumn("物料名称",typeof(string)));
			tblShowBom.Columns.Add(new DataColumn("单位名称",typeof(string)));
			if (Session["QueryItem"].ToString() == "ChildItem")
			{
				tblShowBom.Columns.Add(new DataColumn("子项编号",typeof(string)));
				tblShowBom.Columns.Add(new DataColumn("子项名称",typeof(string)));
			}
			else if (Session["QueryItem"].ToString() == "ParentItem")
			{
				tblShowBom.Columns.Add(new DataColumn("父项编号",typeof(string)));
				tblShowBom.Columns.Add(new DataColumn("父项名称",typeof(string)));
			}
			tblShowBom.Columns.Add(new DataColumn("构成数量",typeof(float)));
			tblShowBom.Columns.Add(new DataColumn("产品配制",typeof(string)));
			// Closing first means Open works whatever state a connection was left in; Close on a
			// closed connection does nothing.
			sqlConnection1.Close();
			sqlConnection2.Close();
			sqlConnection3.Close();
			sqlConnection1.Open();
			sqlConnection2.Open();
			sqlConnection3.Open();
		}

		private void ShowAll()
		{
			// Nothing is shown until Init has set a field list.
			if (Session["ShowFields"] == null)
				return;

			string[] strSelectedID = null;
			
			if (Session["strShowBomID"] != null)
			{
				string sttemp = Session["strShowBomID"].ToString();
				// The ids come in pairs: even positions hold an item id, odd positions the related
				// item id or "*". "A1,B2,A3,*" gives two rows.
				strSelectedID = sttemp.Split(',');
			}
			else
			{
				// With no new ids, the table from an earlier request is rebound, sorted if an
				// order is set, without going to the database.
				if (ViewState["tblShowBom"] != null)
				{
					tblShowBom = (DataTable)ViewState["tblShowBom"];

					if (Session["OrderField"] != null && Session["OrderField"].ToString()!="null")
					{
						DataView tempDataView = tblShowBom.DefaultView;
						// OrderField is used as a DataView sort expression; the text "null" counts
						// as no order.
						tempDataView.Sort = Session["OrderField"].ToString();
						DataGridPro1.DataSource = tempDataView;
					}
					else
						DataGridPro1.DataSource = tblShowBom;

					DataGridPro1.DataBind();
					return;
				}
			}

			InitData();
			
			SqlCommand		sqlCommand1 = new SqlCommand();
			SqlCommand		sqlCommand2 = new SqlCommand();
			SqlCommand		sqlCommand3 = new SqlCommand();
			
			// 900 seconds, for each command.
			sqlCommand1.CommandTimeout = 900;
			sqlCommand2.CommandTimeout = 900;
			sqlCommand3.CommandTimeout = 900;

			sqlCommand1.Connection = sqlConnection1;
			sqlCommand2.Connection = sqlConnection2;
			sqlCommand3.Connection = sqlConnection3;

			// Steps by two through the pairs, so the list must have an even number of entries.
			for (int i=0; i<=strSelectedID.GetUpperBound(0); i+=2)
			{
				DataRow newrow = tblShowBom.NewRow();

				sqlCommand1.CommandText = "select  物料名称,低位代码   FROM  物料档案_基本档案    where  物料编号=@ItemID";
				sqlCommand1.Parameters.Clear();
				sqlCommand1.Parameters.Add(new SqlParameter("@ItemID", strSelectedID[i]));
				SqlDataReader dr1 = sqlCommand1.ExecuteReader();
				if(dr1.Read())
				{
					newrow["物料编号"] = strSelectedID[i];	
					newrow["物料名称"] = dr1[0].ToString();
					// The low-level code is parsed as an integer and turned into the depth label.
					newrow["层次"] = set_Depth(int.Parse(dr1[1].ToString()));
				}
				dr1.Close();

				// The @ItemID parameter from the first query is kept, because Parameters is not
				// cleared before this second query.
				sqlCommand1.CommandText = "select   物料单位  from  物料档案_数量档案 where   物料编号=@ItemID";
				dr1 = sqlCommand1.ExecuteReader();
				if(dr1.Read())
				{
					newrow["单位名称"] = dr1[0].ToString();	
				}
				dr1.Close();

				// "*" means there is no related item, so the row keeps only item, name, unit and
				// depth.
				if (strSelectedID [i+1] !="*")
				{
					sqlCommand2.CommandText = "select  构成数量,产品配制  from  产品结构_结构文件  where  父项编号=@ParentID and  子项编号=@ChildID";
					sqlCommand2.Parameters.Clear();
					// For ChildItem the listed item is the parent and the related id the child;
					// otherwise the roles are swapped.
					if (Session["QueryItem"].ToString() == "ChildItem")
					{
						sqlCommand2.Parameters.Add(new SqlParameter("@ParentID", strSelectedID[i]));
						sqlCommand2.Parameters.Add(new SqlParameter("@ChildID", strSelectedID[i+1]));
					}
					else
					{
						sqlCommand2.Parameters.Add(new SqlParameter("@ParentID", strSelectedID[i+1]));
						sqlCommand2.Parameters.Add(new SqlParameter("@ChildID", strSelectedID[i]));
					}
					SqlDataReader dr2 = sqlCommand2.ExecuteReader();
					if (dr2.Read())
					{
						// The quantity goes through its string form to match the float column.
						newrow["构成数量"] = float.Parse(dr2[0].ToString());
						newrow["产品配制"] = dr2[1].ToString();
					}
					dr2.Close();

					if(Session["QueryItem"] != null)
					{
						if (Session["QueryItem"].ToString() == "ChildItem")
						{
							sqlCommand3.CommandText = "select  物料名称   from  物料档案_基本档案   where  物料编号=@ItemID";
							sqlCommand3.Parameters.Clear();
							sqlCommand3.Parameters.Add(new SqlParameter("@ItemID", strSelectedID[i+1]));
							SqlDataReader dr3 = sqlCommand3.ExecuteReader();
							if(dr3.Read())
							{
								newrow["子项名称"] = dr3[0].ToString();	
								newrow["子项编号"] = strSelectedID[i+1];
							}
							dr3.Close();
						}
						else if (Session["QueryItem"].ToString() == "ParentItem")
						{
							sqlCommand3.CommandText = "select  物料名称   from  物料档案_基本档案   where  物料编号=@ItemID";
							sqlCommand3.Parameters.Clear();
							sqlCommand3.Parameters.Add(new SqlParameter("@ItemID", strSelectedID[i+1]));
							SqlDataReader dr4 = sqlCommand3.ExecuteReader();
							if(dr4.Read())
							{
								newrow["父项名称"] = dr4[0].ToString();	
								newrow["父项编号"] = strSelectedID[i+1];
							}
							dr4.Close();
						}
					}
				}

				tblShowBom.Rows.Add(newrow);
			}

			if (Session["OrderField"] != null && Session["OrderField"].ToString()!="null")
			{
				DataView tempDataView = tblShowBom.DefaultView;
				tempDataView.Sort = Session["OrderField"].ToString();
				DataGridPro1.DataSource = tempDataView;
			}
			else
				DataGridPro1.DataSource = tblShowBom;

			DataGridPro1.DataBind();
			// ViewState keeps the table for Search, Filter and rebind postbacks; Session makes it
			// available to the filter page's field lists.
			ViewState.Add("tblShowBom", tblShowBom);
			Session.Add("tblShowBom", tblShowBom);
			sqlConnection1.Close();
			sqlConnection2.Close();
			sqlConnection3.Close();
		}

		/// <summary>
		/// Binds the full unsorted table and then hides each grid row in which no cell contains the
		/// search text from Session["EventArg"].
		/// </summary>
		private void ShowSearchResult()
		{
			if (ViewState["tblShowBom"] == null)
				return;

			DataTable tblTemp;
			tblTemp = (DataTable)ViewState["tblShowBom"];
			DataGridPro1.DataSource = tblTemp;
			DataGridPro1.DataBind();

			string strSearch = null;
			bool bflag = false;
			if (Session["EventArg"] != null)
				strSearch = Session["EventArg"].ToString();

			for (int k=0; k<DataGridPro1.theDataGrid.Items.Count; k++)
			{
				bflag = false;
				for (int p=0; p<DataGridPro1.theDataGrid.Columns.Count; p++)
				{
					// One matching cell is enough to keep the row; with search text "A1", a row
					// whose item id is "A12" stays visible.
					if (DataGridPro1.theDataGrid.Items[k].Cells[p].Text.IndexOf(strSearch) != -1)
						bflag = true;
				}
				if (!bflag)
					DataGridPro1.theDataGrid.Items[k].Visible = false;
			}
		}

		private void ShowFilterResult()
		{
			if (ViewState["tblShowBom"] == null || Session["EventArg"] == null)
				return;

			DataTable tblTemp;
			tblTemp = (DataTable)ViewState["tblShowBom"];

			// EventArg is the expression built by the filter page, for example a line ending in
			// "'%abc%' \n", and Select parses it.
			DataRow[] dr = tblTemp.Select(Session["EventArg"].ToString());
			
			DataTable tblShow = new DataTable();
			// The copy uses only string columns, so the quantity column is shown as text. The
			// column order matches the source, which the index copy below relies on.
			for (int j=0; j<tblTemp.Columns.Count; j++)
			{
				tblShow.Columns.Add(new DataColumn(tblTemp.Columns[j].ColumnName, typeof(string)));
			}

			for (int i=0; i<=dr.GetUpperBound(0); i++)
			{
				DataRow newrow = tblShow.NewRow();

				for (int k=0; k<tblShow.Columns.Count; k++)
				{
					newrow[k] = dr[i][k].ToString();
				}
				tblShow.Rows.Add(newrow);
			}

			DataGridPro1.DataSource = tblShow;
			DataGridPro1.DataBind();
		}

		private void Output()
		{
			//
			// export to Excel, etc
			//
			DataTable tblOutput = DataGridPro1.GenSourceTable();
			tblOutput.TableName = "产品结构_查询结果";
			Session["dtOutputSrc"] = tblOutput;

			string strscript = "<script language=javascript>";
			strscript += "window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle=" 
				+ Server.UrlEncode("数据输出") 
				+ "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:"
                 + 300 + "px" + ";dialogWidth:" +  500 + "px" + ";center:yes;unadorned:yes;resizable:yes;status:no\");";
			strscript += "</script>";
			// The script is written straight into the response, ahead of the rendered page.
			Response.Write(strscript);
		}

		/// <summary>
		/// Emits a client script that sets SetColWidth and title1 and then calls the page's Print
		/// function. It adds one col entry per visible grid column, each 100 wide.
		/// </summary>
		private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
		{
			string strscript = "<script language=javascript>";

			DataGridColumn dataCurrentColumn;
			string[] strColumnWidth = new string[theDataGrid.Columns.Count];
			int tmpCount = 0;
			for (int i=0; i<theDataGrid.Columns.Count; i++)
			{
				dataCurrentColumn = theDataGrid.Columns[i];
				if (dataCurrentColumn.Visible == false) continue;

				strColumnWidth[tmpCount++] = "\"<col colKey='" + dataCurrentColumn.HeaderText + "' colWidth='100' colSelect='block'/>\"";
			}
			// Only the first tmpCount slots are joined, so the slots left empty by hidden columns
			// are skipped. Two visible columns give "<col …/>"+"<col …/>", which the script treats
			// as string concatenation.
			String colsWidth = string.Join("+", strColumnWidth,0, tmpCount); 
	
			strscript += "SetColWidth=" + colsWidth + ";\n";
			strscript += "title1=\"产品结构_查询结果\";\n";
			strscript += "Print(\"产品结构_查询结果\");";
			
			strscript += "</script>";
			// With the key "_print", the script is registered once per page.
			RegisterStartupScript("_print", strscript);

		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if (!IsPostBack)
			{
				// The default widths for the eight default columns are set on the first request
				// only.
				DataGridPro1.szColumnsWidth = "150,150,150,150,150,150,150,150";
			}

			// New ids are loaded while Application is locked. The key is then removed, so later
			// loads rebind from ViewState. Show=yes is stored, and the form in the top frame is
			// submitted.
			if (Session["strShowBomID"] != null)
			{
				Application.Lock();
				ShowAll();
				Application.UnLock();
				Session.Remove("strShowBomID");

				Session.Add("Show", "yes");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].bomquery_top");
			}

			// Each event is handled once and then reset to null, so a later postback does not
			// repeat it; Print resets it before it runs.
			if (Session["Event"] != null)
			{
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
			this.ID = "bomquery_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.bomquery_main_Init);
		}
		#endregion

		/// <summary>
		/// On the first request this clears the field and table keys left by an earlier query. On
		/// every request it adds one bound column per shown field.
		/// </summary>
		private void bomquery_main_Init(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				//
				// 清除
				//
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				Session.Remove("tblShowBom");
				ViewState.Remove("tblShowBom");	// 信息表
				
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}

			// InitFields asks for the default field set: eight names in a fixed order, where
			// QueryItem fills slots 4 and 5. After it is used, the key is removed.
			if (Session["InitFields"] != null)
			{
				//default
				string[] strC = new string[8];
				strC[0] = "层次";
				strC[1] = "物料编号";
				strC[2] = "物料名称";
				strC[3] = "单位名称";
				if(Session["QueryItem"] != null)
				{
					if (Session["QueryItem"].ToString() == "ParentItem")
					{
						strC[4] = "父项编号";
						strC[5] = "父项名称";
					}
					else if (Session["QueryItem"].ToString() == "ChildItem")
					{
						strC[4] = "子项编号";
						strC[5] = "子项名称";
					}
				}
				strC[6] = "构成数量";
				strC[7] = "产品配制";

				//有初始化顺序
				Session.Add("AllFields", strC);
				Session.Add("ShowFields", strC);
				// The item-number field is stored as the key field, and the depth field as the one
				// excluded from ordering.
				Session.Add("KeyField", strC[1]);
				Session.Add("NoOrderFields", strC[0]);

				Session.Remove("InitFields");
			}

			//
			// bind to DataGrid
			//
			DataGridPro1.bAllowSelection = false;

			// Each column's header and data field are both the field name, so binding finds the
			// tblShowBom column with that name.
			if (Session["ShowFields"] != null)
			{
				string[] sshow = (string[])Session["ShowFields"];
				for (int i=0; i<=sshow.GetUpperBound(0); i++)
				{
					BoundColumn boundColumn = new BoundColumn();
					((System.Web.UI.WebControls.DataGridColumn)boundColumn).HeaderText = sshow[i];
					boundColumn.DataField = sshow[i];
					(this.DataGridPro1.theDataGrid).Columns.Add(boundColumn);
				}

			}
		}
	}
}
