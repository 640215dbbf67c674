/*
 * Lists the rows of 工艺路线_模具编号 in the DataGridPro grid and carries out commands that the toolbar
 * frame leaves in session state. On each post-back Page_Load reads Session["Event"] and dispatches
 * to one of six actions: a category listing, a keyword search, a raw where-clause filter, a
 * delete, an export or a print. Session["DieID"], ["ShowFields"], ["EventArg"] and ["OrderField"]
 * shape the query. dieid_main_Init must run before any binding: on first load it seeds the field
 * lists in session, and on every request it rebuilds one bound column per ShowFields entry. Row
 * selections become a comma-joined key list in Session["DataGridSelection"], and the top frame is
 * resubmitted so its buttons follow.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;


namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	/// dieid_main 的摘要说明。
	/// </summary>
	public class dieid_main : System.Web.UI.Page
	{
		/// <summary>
		/// Every query method shares this one connection: it opens it before executing and closes
		/// it after the reader is finished, so these methods must not be nested.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection( System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] );
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		#region "Show(显示)"
		//展示DataGrid
		private void ShowDataGrid( SqlDataReader dreader )
		{
			// The reader is bound directly, so it must still be open here; callers close it only
			// after DataBind returns.
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Filters by the category prefix in Session["DieID"]; reading that key throws if it is
		/// missing, which is why Page_Load always sets it before the first call.
		/// </summary>
		private void ShowPart()
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			cmd.CommandText = "select * from 工艺路线_模具编号 ";

			//DieID有如下三种状态:'firstload','',st:
                    //DieID为'firstload'表示进入模具界面,'' 表示回车或执行数据库刷新命令,st是数据库中'模具分类'字段值
			if(Session["DieID"].ToString()=="firstload") 
			{
				// LIKE with an empty pattern matches only an empty 模具分类 value.
				cmd.CommandText += "  where 模具分类 LIKE  '' " ; 
			}
			else if(Session["DieID"].ToString().Length==0)
			{
				// IS NULL is needed because LIKE '%' never matches NULL; together the two terms
				// return every row.
				cmd.CommandText += "  where 模具分类 LIKE  '%' or 模具分类 IS NULL " ;
			}
			else
			{
				cmd.CommandText += "  where 模具分类 LIKE @DieID " ;
				// Prefix match: a DieID of "A1" becomes the pattern "A1%", which matches "A1" and
				// "A10" but not "BA1".
				cmd.Parameters.Add( "@DieID", SqlDbType.NVarChar ).Value = Session["DieID"].ToString() + "%";
			}

			sqlConnection1.Open();
			SqlDataReader dreader;
			try
			{
				dreader = cmd.ExecuteReader();
			}
			catch
			{
				// When the query fails, the user sees an alert and the grid stays unbound for this
				// request.
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}

			ShowDataGrid(dreader); 
			dreader.Close();
			sqlConnection1.Close();
		}

		private void ShowSearchResult()
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;	
	
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}

			string[] arrShowFields = (string[])Session["ShowFields"];
			cmd.CommandText = "select " + arrShowFields[0] ;
			
			// GetUpperBound(0) is the last index, and element 0 was written without a comma, so
			// the loop starts at 1. An empty array would already fail at arrShowFields[0].
			for(int i=1;i <= arrShowFields.GetUpperBound(0);i++)
				cmd.CommandText = cmd.CommandText + "," + arrShowFields[i];

			cmd.CommandText += " from 工艺路线_模具编号 ";

			cmd.CommandText = cmd.CommandText + "where "+ arrShowFields[0] + " like @EventArg " ;

			for(int i=1;i<=arrShowFields.GetUpperBound(0);i++)
				cmd.CommandText=cmd.CommandText + "or " + arrShowFields[i] + " like @EventArg " ;

			// A single parameter serves every OR term, and the surrounding % signs turn it into a
			// substring match.
			cmd.Parameters.Add( "@EventArg", SqlDbType.NVarChar ).Value = "%" + Session["EventArg"].ToString() + "%";

			if(Session["OrderField"]!=null)
			{
				// OrderField is appended as raw text, so it must hold a valid column list.
				cmd.CommandText = cmd.CommandText + " order by " + Session["OrderField"].ToString() ;
			}

			sqlConnection1.Open();
			SqlDataReader dreader = cmd.ExecuteReader();

			ShowDataGrid(dreader); 
			dreader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Uses the same column list as the search, but appends Session["EventArg"] verbatim as the
		/// where clause. A malformed condition therefore surfaces only at ExecuteReader, where the
		/// error is caught and reported.
		/// </summary>
		private void ShowFilterResult()
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;	

			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}

			string[] arrShowFields = (string[])Session["ShowFields"];
			cmd.CommandText = "select " + arrShowFields[0] ;

			for(int i=1;i <= arrShowFields.GetUpperBound(0);i++)
				cmd.CommandText = cmd.CommandText + "," + arrShowFields[i];

			cmd.CommandText += " from 工艺路线_模具编号 ";
			cmd.CommandText = cmd.CommandText + "where " + Session["EventArg"].ToString() ;
			

			if(Session["OrderField"]!=null)
			{
				cmd.CommandText = cmd.CommandText + " order by " + Session["OrderField"].ToString() ;
			}

			sqlConnection1.Open();
			SqlDataReader dreader;
			try
			{
				dreader = cmd.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}

			ShowDataGrid(dreader); 
			dreader.Close();
			sqlConnection1.Close();
		}

		#endregion 

		#region 删除选中的模具文件

		private void DeleteDieinfo( string[] KeyWords )
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			sqlConnection1.Open();

			for(int i=0; i<=KeyWords.GetUpperBound(0); i++)
			{
				cmd.Parameters.Clear();
				cmd.Parameters.Add( "@DieNo", SqlDbType.NVarChar ).Value = KeyWords[i];

				//如果"工艺路线_模具编号"中的"模具编号"在"工艺路线_工序模具"中已被引用,则它不能被删除
				cmd.CommandText = "select * from 工艺路线_工序模具 where 模具编号=@DieNo" ;
				SqlDataReader sqlRead = cmd.ExecuteReader();
				// Only whether a referencing row exists matters: the alert is raised, the key is
				// nulled as a skip marker, and the loop is left.
				while ( sqlRead.Read() )
				{
					JSUtil.Alert( this, string.Format( "{0}模具编号在其他地方已被使用，现不能删除。\n如果要删除的话，请先删除工艺文件中有关信息！",  KeyWords[i] ) );
					KeyWords[i] = null;
					break;

				}
				// The reader must be closed before the same connection can run the delete.
				sqlRead.Close();

				if ( KeyWords[i] == null )
					continue;

				cmd.CommandText = "delete from 工艺路线_模具编号 where 模具编号=@DieNo";
				try
				{
					cmd.ExecuteNonQuery();
					// A log entry is written for each key deleted, tagged with the current uid and
					// client address.
					DBUtil.WriteLog( Session["uid"].ToString(), Request.UserHostAddress, 373, null, "模具编号删除成功！"  );  
				}
				catch( Exception e )
				{
					// A failure on one key is reported, and the loop moves on to the next key.
					JSUtil.Alert( this, "删除模具编号" + KeyWords[i] + "出错！" + e.Message  );
				}					

			}

			sqlConnection1.Close();
		}

		#endregion 

		/// <summary>
		/// Handles data rows only (ItemIndex is -1 for header and footer). The handler skips cells
		/// holding "&amp;nbsp;", which is how an empty bound cell renders. Cell 3 (备注 with the
		/// default fields) becomes a link to mzlink.aspx that carries the full URL-encoded text but
		/// shows at most 8 characters. For example, "ABCDEFGHIJ" is shown as "ABCDEFGH...".
		/// </summary>
		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{   
			//限制列的宽度
			if( e.Item.ItemIndex!=-1 && e.Item.Cells[3].Text != "&nbsp;")
			{
				string szTempString = "";
				if ( e.Item.Cells[3].Text.ToString().Length > 8 )
				{
					szTempString = e.Item.Cells[3].Text.ToString().Substring( 0, 8 ) + "...";
				}
				else
				{
					szTempString = e.Item.Cells[3].Text;
				}

				e.Item.Cells[3].Text = string.Format( "<a href='mzlink.aspx?content={0}' target='_blank' width=100 height=100 left=100 top=100 directories=no location=no menubar=no status=no toolbar=no resizable=yes>{1}</a>",
					Server.UrlEncode( e.Item.Cells[3].Text.ToString()),
					szTempString );
			}
		}

		/// <summary>
		/// Builds a DataTable from the grid and stores it under Session["dtOutputSrc"] before
		/// writing the script that opens Output.aspx inside Frame.aspx as a modal dialog.
		/// </summary>
		private void Output()
		{
			DataTable dtOutput = DataGridPro1.GenSourceTable();

			dtOutput.TableName = "工艺路线_模具编号";

			Session.Add( "dtOutputSrc", dtOutput  );	
	
			string szscript = "<script language=javascript>";
			szscript += "window.showModalDialog(\"" + "/brametra" + @"/CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode( "数据输出" ) + @"&sSrc=Output.aspx" + "\"";
			szscript += ", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			szscript += "</script>";
			Response.Write( szscript );
		}

		/// <summary>
		/// Emits a startup script that assigns SetColWidth and calls the client-side Print. For
		/// visible headers 模具编号 and 备注, SetColWidth becomes the two quoted &lt;col colKey='…'/&gt;
		/// strings joined by "+".
		/// </summary>
		private void Print( DataGrid theDataGrid )	
		{
			string szscript = "<script language=javascript>";			
			DataGridColumn theColumn;
			string[] arr_szColKeys = new string[ theDataGrid.Columns.Count ];
			int j=0;
			for ( int i=0; i<theDataGrid.Columns.Count; i++ )
			{
				theColumn = theDataGrid.Columns[i];
				if ( theColumn.Visible )
				{
					arr_szColKeys[j++] = "\"<col colKey='" + theColumn.HeaderText + "' colWidth='100' colSelect='block'/>\"";
				}	 
			}
         
			// j counts visible columns, so only the filled slots are joined; hidden columns leave
			// trailing nulls that are never read.
			string szColKeys = string.Join( "+", arr_szColKeys, 0, j );

			szscript += "SetColWidth=" + szColKeys + ";\n";
			szscript += "title1=\"工艺路线_模具编号\";\n";       
			szscript += "Print(\"工艺路线_模具编号\");";
              
			szscript += "</script>";
			RegisterStartupScript("_print", szscript);
		}

		//设置DataGrid控件的选中行
		private void DataGridPro1_OnSelectionChanged( ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex )
		{
			// Walks the selected rows with GetFirst/GetNextSelectedItemIndex until -1 and reads
			// the KeyField cell of each. Rows with keys D01 and D07 give "D01,D07". With no
			// selection the key is removed, which makes the top frame disable Edit and Delete.
			int nFirst = DataGridPro1.GetFirstSelectedItemIndex();
			if( nFirst == -1 )
				Session.Remove( "DataGridSelection" );
            else
			{
				string szSelection;

				int iColumn = UIUtil.GetIndex( DataGridPro1.theDataGrid.Columns, Session["KeyField"].ToString() );
				szSelection = DataGridPro1.theDataGrid.Items[nFirst].Cells[iColumn].Text;
				nFirst = DataGridPro1.GetNextSelectedItemIndex();
				
				while( nFirst != -1 )
				{
					szSelection = szSelection + "," + DataGridPro1.theDataGrid.Items[nFirst].Cells[iColumn].Text;
					nFirst = DataGridPro1.GetNextSelectedItemIndex();
				}
				Session.Add( "DataGridSelection", szSelection );
			}
			// Resubmits the top frame so its Page_Load picks up the new selection.
			JSUtil.SubmitForm( this, "parent.frames[\"frame_top\"].dieid_top" );		
			return ;
		}	
		
		#region 主Page_Load函数
		private void Page_Load(object sender, System.EventArgs e)
		{
			if( Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				this.Response.Redirect(this.Request.ApplicationPath + "/PleaseLogin.aspx");
				this.Response.End();
				return;
			}

			if( !IsPostBack ) //如果该页面是第一次加载
			{
				UIUtil.ResetDataGridColumnWidth( DataGridPro1, 373 );

				// An existing DieID means the user arrived from a category choice: query-string
				// values override it, and ClickTree tells the top frame to enable Add. Otherwise
				// "firstload" marks a fresh entry.
				if( Session["DieID"] != null )
				{
					if ( Request.QueryString["DieID"] != null )
						Session.Add( "DieID", Request.QueryString["DieID"].ToString() );

					if ( Request.QueryString["DieName"] != null )
						Session.Add( "DieName", Request.QueryString["DieName"].ToString() );

					Session.Add( "ClickTree", "true");
					JSUtil.SubmitForm( this, "parent.frames[\"frame_top\"].dieid_top");
				}
				else
				{
					Session.Add( "DieID","firstload");
				}				

				ShowPart();
			}
			else // 在频繁的客户端回传过程中
			{ 		
				//设置DataGrid的某些行被点中时发生的事件
				DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler( DataGridPro1_OnSelectionChanged );

				//Session["Event"]非空时才有如下执行操作
				if( (Session["Event"]  == null ) == false )
				{
					// Each command is handled once and then cleared or replaced, so a later
					// post-back does not repeat it.
					switch( Session["Event"].ToString() )
					{
						case "ShowDie":   //展示工艺文件信息
							ShowPart();
							Session.Remove( "Event" );							
							break;

						case "Delete":
							DeleteDieinfo((string[])Session["EventArg"]);
							// Instead of clearing, Delete sets the command to ShowDie and
							// resubmits this frame, so the next post-back relists the rows without
							// the deleted keys.
							Session["Event"] = "ShowDie";
							JSUtil.SubmitForm( this, "parent.frames[\"frame_main\"].dieid_main" );
							break;
                        
						case "Search":  
							ShowSearchResult();
							// Search clears only the command; EventArg stays in session.
							Session["Event"] = null; 
							break;
        
						case "Output":   
							Output();
							Session["Event"] = null;
							break;
						
                                    case "Print":
							Session["Event"] = null;
							Print(DataGridPro1.theDataGrid);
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
		}
		#endregion

		override protected void OnInit(EventArgs e)
		{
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
			this.Init += new System.EventHandler(this.dieid_main_Init);
		}

		/// <summary>
		/// Columns are added on every request, not just the first, because DataGrid columns added
		/// in code are not kept across post-backs. The handler is hooked here so it is in place
		/// before any DataBind.
		/// </summary>
		private void dieid_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.theDataGrid.ItemDataBound += 
				new System.Web.UI.WebControls.DataGridItemEventHandler( DataGridPro1_ItemDataBound );

			if( !IsPostBack )
			{
				Session.Remove( "DataGridSelection" );
				Session.Remove( "AllFields" );
				Session.Remove( "ShowFields" );
				Session.Remove( "KeyField" );
				// These names serve as SQL column names and as grid headers. KeyField, the first
				// name, is the column that selection and delete key on.
				string[] arrTemp = new string[]{ "模具编号", "模具名称", "模具规格", "备注" };
				Session.Add( "AllFields", arrTemp ) ;				
				Session.Add( "ShowFields", arrTemp ); 
				Session.Add( "KeyField", arrTemp[0] );
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}

			// 根据需展示的字段的文件动态构造DataGrid的TemplateColumn
			String[] arrShowFields = (string[])Session["ShowFields"];
			// Throws if ShowFields is absent, so the first-load block above must have run in this
			// session.
			for( int i=0; i<=arrShowFields.GetUpperBound(0); i++ )
			{
				BoundColumn templatecolumn = new BoundColumn();

				templatecolumn.HeaderText = arrShowFields[i];
				templatecolumn.DataField = arrShowFields[i];
                                    
				this.DataGridPro1.theDataGrid.Columns.Add( templatecolumn );
			}

		}


	}
}
