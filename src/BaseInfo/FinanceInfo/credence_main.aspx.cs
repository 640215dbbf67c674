/*
 * Shows the master rows of 基础信息_凭证类别主表 in a grid whose columns, SQL select list and search
 * conditions all come from field names kept in Session. On the first request the Init handler
 * resets and seeds those Session keys. On every request it adds one bound column per shown field
 * and attaches all four commands to the configured connection. Page_Load then loads every row, or
 * on postback runs the action named in Session["Event"] (show all, search, filter, print or
 * output). Each loader fills the master table, then, when 受限科目 is shown, merges matching
 * child-table values into it. Selecting rows stores their key values in Session and resubmits the
 * top frame.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// credence_main 的摘要说明。
	/// </summary>
	public class credence_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Built from the BrametraSqlConnectionString app setting; PrepareSqlOperation gives it to
		/// every command, and Fill opens and closes it as needed.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// The page object is new on each request, so this CommandText starts empty; the loaders
		/// append to it and depend on that empty start.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand=new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand= new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand= new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand=new SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection=new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter=new SqlDataAdapter();
		/// <summary>
		/// Holds the 凭证类别主表 table and, when 受限科目 is shown, the 凭证类别子表 table.
		/// </summary>
		protected System.Data.DataSet theDataSet=new DataSet();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if ( Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				// Without a non-empty uid in Session the request is sent to the login page and
				// ended, so nothing below runs.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// Handlers are attached on every request, postbacks included, because event
			// subscriptions are not kept between requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			DataGridPro1.theDataGrid.ItemDataBound +=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);

			if( !IsPostBack )
			{
				UIUtil.ResetDataGridColumnWidth(this.DataGridPro1,27);
				this.ShowAll();
			}
			else
			{
				// On postback the action comes from Session, not the posted form; each handled
				// case clears it so the action runs once, while an unknown value stays in place.
				if( Session["Event"] != null )
				{
					switch( Session["Event"].ToString() )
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
							Print(this.DataGridPro1.theDataGrid);
							break;
						case "Output":
							Output();
							Session["Event"] = null;
							break;
						default:
							break;
					}//end of switch
				}//end of if
			}
		}
		
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.credence_main_Init);
		}
		#endregion

		/// <summary>
		/// Runs at the end of the Init handler, so the adapter and its commands are ready before
		/// Page_Load loads data.
		/// </summary>
		void PrepareSqlOperation()
		{
			theSqlSelectCommand.Connection = sqlConnection1;
			theSqlInsertCommand.Connection = sqlConnection1;
			theSqlDeleteCommand.Connection = sqlConnection1;
			theSqlUpdateCommand.Connection = sqlConnection1;

			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;
		}
		/// <summary>
		/// Linear, case-sensitive scan; an empty array gives false.
		/// </summary>
		bool IsIn(string str, string[] arr)
		{
			for( int i=0; i<=arr.GetUpperBound(0); i++ )
			{
				if( arr[i] == str )
				{
					return true;
				}
			}
			return false;
		}

		void ShowDataGrid(DataTable table)
		{
			DataGridPro1.DataSource = table;
			DataGridPro1.DataBind();
		}
		/// <summary>
		/// Loads every master row with only the shown columns and binds the grid. For example,
		/// ShowFields {凭证类别字, 凭证类别名称, 受限科目} yields "select 凭证类别字,凭证类别名称 from 基础信息_凭证类别主表".
		/// </summary>
		void ShowAll()
		{
			DataColumn myDataColumn=new DataColumn();
			myDataColumn.DataType = System.Type.GetType("System.String");
			myDataColumn.ColumnName = "受限科目";
			myDataColumn.Caption = "受限科目";

			// With no field list the user gets message 1514 and the grid is left unbound.
			if( Session["ShowFields"]== null)
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1514));
				return;
			}
			theDataSet.Clear();
			string[] arr=(string[])Session["ShowFields"];

			// 受限科目 is skipped because it is not a master-table column; it is built below from the
			// child table.
			for( int i=0;i<=arr.GetUpperBound(0);i++ )
			{
				if( arr[i] != "受限科目" )
				{
					theSqlSelectCommand.CommandText+= arr[i]+",";
				}
			}
			// Drops the trailing comma, so at least one shown field other than 受限科目 is needed or
			// Remove gets an index of -1.
			theSqlSelectCommand.CommandText= theSqlSelectCommand.CommandText.Remove(theSqlSelectCommand.CommandText.Length-1,1);
			theSqlSelectCommand.CommandText="select "+theSqlSelectCommand.CommandText; 
			theSqlSelectCommand.CommandText+=" from 基础信息_凭证类别主表";

			if( Session["OrderField"] != null )
			{
				// The order field is appended as stored in Session.
				theSqlSelectCommand.CommandText+=" order by "+Session["OrderField"].ToString();
			}

			theSqlDataAdapter.Fill(theDataSet,"凭证类别主表");

			if( IsIn("受限科目",arr)==true)
			{
				theSqlSelectCommand.CommandText=" SELECT * FROM 基础信息_凭证类别子表 order by 凭证类别字";

				theSqlDataAdapter.Fill(theDataSet,"凭证类别子表");
				// The column is added after the master fill, so every row starts with DBNull here.
				theDataSet.Tables["凭证类别主表"].Columns.Add(myDataColumn);

				// Nested loops compare master and child keys as strings for every pair of rows.
				for( int iRowNumberOfMasterTable=0; iRowNumberOfMasterTable<theDataSet.Tables["凭证类别主表"].Rows.Count; iRowNumberOfMasterTable++ )
				{
					for(int iRowNumberOfChildTable=0; iRowNumberOfChildTable<theDataSet.Tables["凭证类别子表"].Rows.Count; iRowNumberOfChildTable++ )
					{
						if( theDataSet.Tables["凭证类别主表"].Rows[iRowNumberOfMasterTable]["凭证类别字"].ToString()==theDataSet.Tables["凭证类别子表"].Rows[iRowNumberOfChildTable]["凭证类别字"].ToString() )
						{
							// DBNull converts to an empty string, so two matching child rows A and
							// B build "A ,B ,".
							theDataSet.Tables["凭证类别主表"].Rows[iRowNumberOfMasterTable]["受限科目"] += theDataSet.Tables["凭证类别子表"].Rows[iRowNumberOfChildTable]["受限科目"]+" ,";
						}
					}

					// Rows with no match stay DBNull (length 0) and are skipped. Otherwise the
					// last character is removed, so "A ,B ," becomes "A ,B ".
					if( theDataSet.Tables["凭证类别主表"].Rows[iRowNumberOfMasterTable]["受限科目"].ToString().Length>=2 )
					{
						theDataSet.Tables["凭证类别主表"].Rows[iRowNumberOfMasterTable]["受限科目"] = theDataSet.Tables["凭证类别主表"].Rows[iRowNumberOfMasterTable]["受限科目"].ToString().Remove(theDataSet.Tables["凭证类别主表"].Rows[iRowNumberOfMasterTable]["受限科目"].ToString().Length-1,1);
					}
				}

			}
			ShowDataGrid(theDataSet.Tables["凭证类别主表"]);
		}
		/// <summary>
		/// Same select as ShowAll, but keeps rows where any shown master column contains the search
		/// text in Session["EventArg"].
		/// </summary>
		void ShowSearchResult()
		{
			DataColumn myDataColumn=new DataColumn();
			myDataColumn.DataType = System.Type.GetType("System.String");
			myDataColumn.ColumnName = "受限科目";
			myDataColumn.Caption = "受限科目";

			if( Session["ShowFields"]== null)
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1514));
				return;
			}

			theDataSet.Clear();
			string[] arr=(string[])Session["ShowFields"];

			for( int i=0;i<=arr.GetUpperBound(0);i++ )
			{
				if( arr[i] != "受限科目" )
				{
					theSqlSelectCommand.CommandText+= arr[i]+",";
				}
			}
			theSqlSelectCommand.CommandText= theSqlSelectCommand.CommandText.Remove(theSqlSelectCommand.CommandText.Length-1,1);
			theSqlSelectCommand.CommandText="select "+theSqlSelectCommand.CommandText; 
			theSqlSelectCommand.CommandText+=" from 基础信息_凭证类别主表";
			theSqlSelectCommand.CommandText+=" where ";
			for( int i=0; i<=arr.GetUpperBound(0);i++ )
			{
				if( arr[i] != "受限科目")
				{
					// Each condition ends with "  or ". For fields X and Y this gives "X like
					// '%'+@EventArg+'%'  or Y like '%'+@EventArg+'%'  or ".
					theSqlSelectCommand.CommandText+=arr[i]+" like '%'+@EventArg+'%'"+"  or ";
				}
			}
			// Removing the last four characters strips " or " and leaves a single trailing space.
			theSqlSelectCommand.CommandText= theSqlSelectCommand.CommandText.Remove(theSqlSelectCommand.CommandText.Length-4,4);

			if( Session["OrderField"] != null )
			{
				theSqlSelectCommand.CommandText+=" order by "+Session["OrderField"].ToString();
			}

			// Clearing first leaves exactly one @EventArg. Session["EventArg"] must be set, or
			// ToString throws.
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.Parameters.Add("@EventArg",SqlDbType.NVarChar).Value = Session["EventArg"].ToString();

			theSqlDataAdapter.Fill(theDataSet,"凭证类别主表");

			// The 受限科目 merge repeats the one in ShowAll.
			if( IsIn("受限科目",arr)==true)
			{
				theSqlSelectCommand.CommandText=" SELECT * FROM 基础信息_凭证类别子表 order by 凭证类别字";
				theSqlDataAdapter.Fill(theDataSet,"凭证类别子表");
				theDataSet.Tables["凭证类别主表"].Columns.Add(myDataColumn);

				for( int iRowNumberOfMasterTable=0; iRowNumberOfMasterTable<theDataSet.Tables["凭证类别主表"].Rows.Count; iRowNumberOfMasterTable++ )
				{
					for(int iRowNumberOfChildTable=0; iRowNumberOfChildTable<theDataSet.Tables["凭证类别子表"].Rows.Count; iRowNumberOfChildTable++ )
					{
						if( theDataSet.Tables["凭证类别主表"].Rows[iRowNumberOfMasterTable]["凭证类别字"].ToString()==theDataSet.Tables["凭证类别子表"].Rows[iRowNumberOfChildTable]["凭证类别字"].ToString() )
						{
							theDataSet.Tables["凭证类别主表"].Rows[iRowNumberOfMasterTable]["受限科目"] += theDataSet.Tables["凭证类别子表"].Rows[iRowNumberOfChildTable]["受限科目"]+" ,";
						}
					}
					if(theDataSet.Tables["凭证类别主表"].Rows[iRowNumberOfMasterTable]["受限科目"].ToString().Length>=2)
					{
						theDataSet.Tables["凭证类别主表"].Rows[iRowNumberOfMasterTable]["受限科目"] = theDataSet.Tables["凭证类别主表"].Rows[iRowNumberOfMasterTable]["受限科目"].ToString().Remove(theDataSet.Tables["凭证类别主表"].Rows[iRowNumberOfMasterTable]["受限科目"].ToString().Length-1,1);
					}
				}

			}
			ShowDataGrid(theDataSet.Tables["凭证类别主表"]);
		}
		/// <summary>
		/// Same select as ShowAll, with a WHERE clause returned by DBUtil.ParameterizeFilter for
		/// the filter text in Session["EventArg"]; that call also receives the select command.
		/// </summary>
		void ShowFilterResult()
		{
			DataColumn myDataColumn=new DataColumn();
			myDataColumn.DataType = System.Type.GetType("System.String");
			myDataColumn.ColumnName = "受限科目";
			myDataColumn.Caption = "受限科目";

			if( Session["ShowFields"]== null)
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1514));
				return;
			}
			theDataSet.Clear();
			string[] arr=(string[])Session["ShowFields"];

			for( int i=0;i<=arr.GetUpperBound(0);i++ )
			{
				if( arr[i] != "受限科目" )
				{
					theSqlSelectCommand.CommandText+= arr[i]+",";
				}
			}
			theSqlSelectCommand.CommandText= theSqlSelectCommand.CommandText.Remove(theSqlSelectCommand.CommandText.Length-1,1);
			theSqlSelectCommand.CommandText="select "+theSqlSelectCommand.CommandText; 
			theSqlSelectCommand.CommandText+=" from 基础信息_凭证类别主表" ;
			theSqlSelectCommand.CommandText+=" where "+ DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),theSqlSelectCommand);

			if( Session["OrderField"] != null )
			{
				theSqlSelectCommand.CommandText+=" order by "+Session["OrderField"].ToString();
			}

			theSqlDataAdapter.Fill(theDataSet,"凭证类别主表");

			// The 受限科目 merge repeats the one in ShowAll.
			if( IsIn("受限科目",arr)==true)
			{
				theSqlSelectCommand.CommandText=" SELECT * FROM 基础信息_凭证类别子表 order by 凭证类别字";
				theSqlDataAdapter.Fill(theDataSet,"凭证类别子表");
				theDataSet.Tables["凭证类别主表"].Columns.Add(myDataColumn);

				for( int iRowNumberOfMasterTable=0; iRowNumberOfMasterTable<theDataSet.Tables["凭证类别主表"].Rows.Count; iRowNumberOfMasterTable++ )
				{
					for(int iRowNumberOfChildTable=0; iRowNumberOfChildTable<theDataSet.Tables["凭证类别子表"].Rows.Count; iRowNumberOfChildTable++ )
					{
						if( theDataSet.Tables["凭证类别主表"].Rows[iRowNumberOfMasterTable]["凭证类别字"].ToString()==theDataSet.Tables["凭证类别子表"].Rows[iRowNumberOfChildTable]["凭证类别字"].ToString() )
						{
							theDataSet.Tables["凭证类别主表"].Rows[iRowNumberOfMasterTable]["受限科目"] += theDataSet.Tables["凭证类别子表"].Rows[iRowNumberOfChildTable]["受限科目"]+" ,";
						}
					}

					if( theDataSet.Tables["凭证类别主表"].Rows[iRowNumberOfMasterTable]["受限科目"].ToString().Length>=2)
					{
						theDataSet.Tables["凭证类别主表"].Rows[iRowNumberOfMasterTable]["受限科目"] = theDataSet.Tables["凭证类别主表"].Rows[iRowNumberOfMasterTable]["受限科目"].ToString().Remove(theDataSet.Tables["凭证类别主表"].Rows[iRowNumberOfMasterTable]["受限科目"].ToString().Length-1,1);
					}
				}

			}
			ShowDataGrid(theDataSet.Tables["凭证类别主表"]);
		}
		/// <summary>
		/// Hands the grid's current contents to Output.aspx through Session["dtOutputSrc"], then
		/// opens it in a modal dialog inside the common frame page.
		/// </summary>
		private void Output()
		{
			DataTable dt =this.DataGridPro1.GenSourceTable();
			dt.TableName = "基础信息_凭证类别主表";
			Session["dtOutputSrc"]=dt;

			string strScript="<script language=javascript>";
			strScript +=("window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");");
			strScript +="</script>";
			// Response.Write puts the script ahead of the page markup, so the dialog opens as soon
			// as the browser reads it.
			Response.Write(strScript);
		}
		/// <summary>
		/// Emits a startup script that gives the client-side Print function one col entry per
		/// visible grid column and the table name as title.
		/// </summary>
		private void Print(DataGrid theDataGrid)
		{
			string strScript="<script language=javascript>";
			DataGridColumn dc;
			// Sized for all columns, but Join below uses only the first count entries, so slots
			// for hidden columns are never joined. With three columns and two visible, the result
			// is "<col…/>"+"<col…/>".
			string[] cols=new string[theDataGrid.Columns.Count];
			int count=0;
			for(int i=0;i<theDataGrid.Columns.Count;i++)
			{
				dc=theDataGrid.Columns[i];
				if( dc.Visible==true )
				{
					cols[count++]="\"<col colKey='"+dc.HeaderText+"' colWidth='100' colSelect='block'/>\"";
				}
			}
			string colStrs=string.Join("+",cols,0,count);
			strScript+="SetColWidth="+colStrs+";\n";
			strScript+="title1=\""+"基础信息_凭证类别主表"+"\";\n";
			strScript+="Print(\""+"基础信息_凭证类别主表"+"\");";
			strScript+="</script>";
			// The "_print" key lets this script be registered only once per page.
			RegisterStartupScript("_print",strScript);

		}
		#region 数据网格选择改变
		/// <summary>
		/// Collects the key-column text of each selected row into Session["DataGridSelection"],
		/// then resubmits the credence_top form in the top frame.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			//从数据网格的当前选择项取ID存入一个数组中
			if( DataGridPro1.SelectedItemCount==0 )
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].credence_top");
				return;
			}
			string[] arr=new string[DataGridPro1.SelectedItemCount];
			int iRow;
			// The key column is found by matching Session["KeyField"] against the grid columns;
			// KeyField must be set.
			int iKeyFieldIndex=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
			// The first index comes from GetFirstSelectedItemIndex; each following
			// GetNextSelectedItemIndex call continues from it, so the call order matters.
			iRow = DataGridPro1.GetFirstSelectedItemIndex();
			arr[0] = ((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[iKeyFieldIndex].Text;
			for( int i=1; i<=arr.GetUpperBound(0);i++ )
			{
				iRow=DataGridPro1.GetNextSelectedItemIndex();
				arr[i] = ((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[iKeyFieldIndex].Text;
			}

			//向页面传递一个Session记录这次选择了哪些记录
			Session.Add("DataGridSelection",arr);

			//刷新头页面
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].credence_top");
		}
		#endregion

        #region 数据网格绑定时给状态字段赋值


        /// <summary>
        /// Replaces stored codes with display text as each row binds. This assumes a cell's
        /// position equals that field's position in ShowFields, which holds when the grid's columns
        /// are exactly those the Init handler added.
        /// </summary>
        private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            for (int i = 0; i < e.Item.Cells.Count; i++)
            {
                TableCell cell = e.Item.Cells[i];

                // 限制方式 codes 0 to 4 map to five labels; any other value is left as it is.
                if (i == InArrayIndex("限制方式", (string[])Session["ShowFields"]))
                {
                    if (cell.Text.ToLower() == "0")
                    {
                        cell.Text = "无限制";
                    }

                    if (cell.Text.ToLower() == "1")
                    {
                        cell.Text = "借方必有";
                    }

                    if (cell.Text.ToLower() == "2")
                    {
                        cell.Text = "贷方必有";
                    }

                    if (cell.Text.ToLower() == "3")
                    {
                        cell.Text = "凭证必无";
                    }

                    if (cell.Text.ToLower() == "4")
                    {
                        cell.Text = "凭证必有";
                    }
                }

                // InArrayIndex gives -1 when the field is not shown, and no cell index equals -1.
                // The default list has no 其它系统是否使用, so this mapping does not run unless that field
                // is shown.
                if (i == InArrayIndex("其它系统是否使用", (string[])Session["ShowFields"]))
                {
                    if (cell.Text.ToLower() == "0")
                    {
                        cell.Text = "未使用";
                    }
                    else
                    {
                        cell.Text = "已使用";
                    }
                }
            }
        }



        /// <summary>
        /// Returns the first matching position, or -1 for a null array or no match.
        /// </summary>
        protected int InArrayIndex(string s, string[] a)
        {
            if (a == null) return -1;

            for (int t = 0; t < a.Length; t++)
            {
                if (a[t] == s) return t;
            }
            return -1;

        }
        #endregion 

		/// <summary>
		/// On the first request, clears the selection and the field settings, then seeds defaults.
		/// The first field serves as key and every field is shown.
		/// </summary>
		private void credence_main_Init(object sender, System.EventArgs e)
		{
			if( !IsPostBack )
			{
				//从DataGrid选择记录ID的数组
				Session.Remove("DataGridSelection");

				//请用户修改如下几行，将后面string类型的数据，修改成在数据数据集中对应的列名名称
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				//不参加排序的字段
				Session.Remove("NoOrderFields");


				//请用户修改如下5行，将其中第2，3参数修改成实际的数据表的字段
				string[] arrFields = new string[]{"凭证类别字", "凭证类别排序号", "凭证类别名称", "限制方式", "受限科目"};
				Session.Add("AllFields",arrFields);
				Session.Add("ShowFields",arrFields);
				Session.Add("KeyField",arrFields[0]);
				Session.Add("NoOrderFields","");

				//为了使数据网格的宽度最优化，需要作如下处理
				this.DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}

			//根据在“选项”菜单中的信息动态向数据网格添加列
			BoundColumn dc;
			// Columns are re-added on every request during Init, so they exist before the grid
			// restores its state on postback.
			string[] arr=(string[])Session["ShowFields"];
			// The null check covers a session that lost ShowFields; the grid then gets no columns.
			for( int i=0;arr!=null && i<=arr.GetUpperBound(0);i++ )
			{
				dc = new BoundColumn();
				dc.HeaderText = arr[i];
				dc.DataField = arr[i];
				DataGridPro1.theDataGrid.Columns.Add(dc);
			}

			// Runs after the columns are built, before Page_Load uses the adapter.
			PrepareSqlOperation();
		}

		
	}
}
