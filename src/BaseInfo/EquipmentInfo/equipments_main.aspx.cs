/*
 * Main list frame for the equipment table, showing rows in a DataGridPro whose columns are rebuilt
 * at every Init from the field names in Session["ShowFields"]. Other frames drive it through
 * Session. On a postback, "Event" picks the action: list by category, delete, search, export,
 * print or filter. "EventArg" carries that action's argument, and "EquipID" carries the tree
 * selection. On the first GET, Init seeds the field lists and Page_Load shows rows by category.
 * Row selection is written back as comma-joined key values and the top frame is resubmitted. Each
 * query opens the shared connection, binds a reader to the grid and closes.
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

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	/// equipments_main 的摘要说明。
	/// </summary>
	public class equipments_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		//sql连接对象
		private SqlConnection	sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		//显示整个datagrid
		private void ShowDataGrid(SqlDataReader dreader)
		{
			// The grid binds straight from a live reader, so callers keep the connection open
			// until this returns and close it afterwards.
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();		
		}

		//显示分部 ，在树状视图点击的结果
		private void ShowPart()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;			
			sqlCommand1.CommandText = "select * from 工艺路线_生产设备 ";
			// "firstload" matches only rows whose category is the empty string, an empty EquipID
			// matches every row including NULL categories, and any other value is a prefix match:
			// "A1" finds "A1" and "A12".
			if (Session["EquipID"].ToString()=="firstload")
			{
				sqlCommand1.CommandText += "  where 设备分类 LIKE '' ";
			}
			else if (Session["EquipID"].ToString().Length == 0)
			{
				sqlCommand1.CommandText += "  where 设备分类 LIKE  '%' or 设备分类 IS NULL ";
			}
			else
			{
				sqlCommand1.CommandText += " where 设备分类 LIKE @EquipID";
				sqlCommand1.Parameters.Add("@EquipID", SqlDbType.NVarChar).Value = Session["EquipID"].ToString() + "%";
			}
			
			sqlConnection1.Open();

			SqlDataReader dreader1;
			try
			{
				dreader1=sqlCommand1.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				sqlConnection1.Close();
				return;
			}
			
			ShowDataGrid(dreader1);

			dreader1.Close();
			sqlConnection1.Close();
		}

		//显示搜索分部
		private void ShowSearchResult()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			// Without a field list nothing is queried and the grid stays unbound.
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] arrShowFields = (string[])Session["ShowFields"];
			// Fields are comma-joined in order, so {a,b,c} gives "select a,b,c".
			sqlCommand1.CommandText = "select " + arrShowFields[0];
			for(int i = 1;i <= arrShowFields.GetUpperBound(0);i ++)
			{
				sqlCommand1.CommandText += "," + arrShowFields[i] ;
			}
	
			sqlCommand1.CommandText += " from 工艺路线_生产设备 ";

			sqlCommand1.CommandText += "where " + arrShowFields[0] +" like @SearchText ";
			// Positions 3 and 4 are converted to char(20) before LIKE; with the default list these
			// are the two rate columns, but the test goes by position, not by name.
			for (int i = 1; i <= arrShowFields.GetUpperBound(0); i++)
				if ((i==3)||(i==4))
					sqlCommand1.CommandText += "or CONVERT(char(20), " + arrShowFields[i] +") like  @SearchText  ";
				else
					sqlCommand1.CommandText += "or " + arrShowFields[i] +" like @SearchText ";
			// One parameter serves every LIKE test, with the search text wrapped as "%ab%".
			sqlCommand1.Parameters.Add("@SearchText", SqlDbType.NVarChar).Value = "%" + Session["EventArg"].ToString() + "%";
			
			if (Session["OrderField"]!=null)
				sqlCommand1.CommandText += " order by " + Session["OrderField"].ToString();

			sqlConnection1.Open();

			SqlDataReader dreader1=sqlCommand1.ExecuteReader();
			ShowDataGrid(dreader1);

			dreader1.Close();
			sqlConnection1.Close();

		}

		//显示筛选分部
		private void ShowFilterResult()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] arrShowFields = (string[])Session["ShowFields"];
			sqlCommand1.CommandText = "select " + arrShowFields[0];
			for(int i = 1;i <= arrShowFields.GetUpperBound(0);i ++)
			{
				sqlCommand1.CommandText += "," + arrShowFields[i] ;
			}
	
			sqlCommand1.CommandText += " from 工艺路线_生产设备 ";
			// EventArg here is the clause text the filter dialog stored.
			sqlCommand1.CommandText +=  "where " + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),sqlCommand1);
				

			if (Session["OrderField"]!=null)
				sqlCommand1.CommandText += " order by " + Session["OrderField"].ToString();

			sqlConnection1.Open();
			
			SqlDataReader dreader1;
			try
			{
				dreader1=sqlCommand1.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				sqlConnection1.Close();
				return;
			}
			
			ShowDataGrid(dreader1);

			dreader1.Close();
			sqlConnection1.Close();
		}

		//DataGrid显示的内容添加链接
		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Index -1 marks header and footer rows, which get no link.
			if (e.Item.ItemIndex == -1)	return;

			// Cells[5] is the sixth column (remarks in the default list); an empty cell renders as
			// "&nbsp;". Text longer than 8 characters shows its first 8 plus "...", while the link
			// carries the full URL-encoded text.
			if (e.Item.Cells[5].Text!="&nbsp;")
			{
				String szText= "";
				if (e.Item.Cells[5].Text.ToString().Length > 8)
					szText = e.Item.Cells[5].Text.ToString().Substring(0,8) + "..." ;
				else
					szText = e.Item.Cells[5].Text;

				e.Item.Cells[5].Text=String.Format("<a href='mzlink.aspx?content={0}' target='_blank'>{1}</a>"
					,Server.UrlEncode(e.Item.Cells[5].Text.ToString())
									  
					,szText
					);
			}

		}

		//删除生产设备编号数据库的内容
		private void DeleteEquipinfo(string[] KeyWords)
		{
			// One command and one parameter are reused for every key, with only the text and value
			// changing.
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			myCommand.Parameters.Add("@EquipID", SqlDbType.NVarChar);
			sqlConnection1.Open() ;

			for (int iWord=0;iWord<=KeyWords.GetUpperBound(0);iWord++)
			{
				myCommand.CommandText = "select * from 工艺路线_工艺文件 where 生产设备编号=@EquipID";
				myCommand.Parameters["@EquipID"].Value = (KeyWords[iWord] == null) ? "" : KeyWords[iWord];
				SqlDataReader dr = myCommand.ExecuteReader() ;
				// A single matching row in the process-file table is enough: the user is alerted
				// and the key is set to null, so the delete below runs with an empty-string key.
				while (dr.Read()) 
				{
					JSUtil.Alert(this,
						String.Format("{0}生产设备编号在其他地方已被使用，现不能删除。\n如果要删除的话，请先删除工艺文件中有关信息！"
						,KeyWords[iWord])
						);
					KeyWords[iWord] = null;
					break;
				}
				dr.Close() ;
				
				myCommand.CommandText = "delete from 工艺路线_生产设备 where 生产设备编号=@EquipID";
				myCommand.Parameters["@EquipID"].Value = (KeyWords[iWord] == null) ? "" : KeyWords[iWord];
				try
				{
					myCommand.ExecuteNonQuery() ;
					// A log entry is written for each delete that does not throw, even one that
					// removed no row.
					DBUtil.WriteLog(Session["uid"].ToString() ,Request.UserHostAddress ,381 ,null ,"生产设备编号删除成功！");
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,
						"删除生产设备编号" + KeyWords[iWord] + "出错！" + ex.Message);
				}
			}
			this.sqlConnection1.Close() ;
		}

		//把DataGrid数据传输到USES中
		private void Output()
		{
			// Output.aspx, opened in the modal dialog below, picks the grid's data up from Session
			// under "dtOutputSrc".
			DataTable dt=DataGridPro1.GenSourceTable();
			dt.TableName="工艺路线_生产设备";

			Session["dtOutputSrc"]=dt;

			String str = "<script language=javascript>";
			str +="window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";	
			str +="</script>";
			Response.Write(str);
					
		}

		//调用PC的客户端软件达到打印、输出PDF功能
		private void Print(DataGrid theDataGrid)
		{

			String str = "<script language=javascript>" ;

			DataGridColumn dc;
			// The array is sized for all columns, but only the first iCol entries are filled and
			// joined: 6 columns with 2 hidden give 4 strings joined by "+".
			string[] arr = new string[theDataGrid.Columns.Count];
			int iCol = 0 ;

			for (int iColCount = 0 ; iColCount < theDataGrid.Columns.Count ; iColCount++)
			{
				dc = theDataGrid.Columns[iColCount];
				if (dc.Visible)
				{
					arr[iCol++]  ="\"<col colKey='"+ dc.HeaderText + "' colWidth='100' colSelect='block'/>\"" ;					
				}
			}
			string sCtrls = String.Join("+",arr,0,iCol);
		
			str += "SetColWidth="+sCtrls+";\n";
			str +="title1=\"工艺路线_生产设备\";\n";
			str +="Print(\"工艺路线_生产设备\");";
			str +="</script>";

			// The registered startup script sets SetColWidth and title1, then calls the
			// client-side Print function with the table name.
			RegisterStartupScript("_print",str);
		}
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, System.Int32 iMouseClickedRowIndex)
		{
			//多选
			int currentIndex = DataGridPro1.GetFirstSelectedItemIndex();

			// With nothing selected, the stored selection is dropped and the top frame is still
			// resubmitted so it sees the cleared state.
			if (currentIndex == -1)
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].equipments_top" ) ;
				return ; //没有选择任何一条
			}

			// The key column is found by the KeyField name, and the selected keys are joined with
			// commas, for example "E01,E07".
			int keyIndex = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString()) ;

			string value;

			value = DataGridPro1.theDataGrid.Items[currentIndex].Cells[keyIndex].Text; 
			currentIndex = DataGridPro1.GetNextSelectedItemIndex();
			while (currentIndex != -1)
			{
				value = value + ","+DataGridPro1.theDataGrid.Items[currentIndex].Cells[keyIndex].Text; 

				currentIndex = DataGridPro1.GetNextSelectedItemIndex();
			}

			Session.Add("DataGridSelection",value);

			// Cleared here, unlike the tree path in Page_Load, which sets it to "true".
			Session["ClickTree"] = null;

			JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].equipments_top" ) ;

		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx"); 
				Response.End();
				return;
			}

			//frame初始化
			if(!Page.IsPostBack)
			{
				//初始化显示区域
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,381);

				//从树状视图来的数据
				if (Session["EquipID"]!=null)
				{
					if (Request.QueryString["EquipID"]!=null) Session.Add("EquipID",Request.QueryString["EquipID"].ToString());
					if (Request.QueryString["EquipName"]!=null) Session.Add("EquipName",Request.QueryString["EquipName"].ToString());
					Session.Add("ClickTree","true");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].equipments_top") ;
				}
				else Session.Add("EquipID","firstload");
				ShowPart();//显示分部
				// The first GET ends here, so no Session event is handled on it.
				return;
			}
			else
			{
				// The selection handler is attached only on postbacks, the only requests on which
				// a selection can change.
				DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			}

			//按钮处理
			if(Session["Event"] != null)
			{
				// Most cases clear Event after running; Delete instead sets it to "ShowEquip" and
				// resubmits this frame, so the next request reloads the list.
				switch (Session["Event"].ToString())
				{
					case "ShowEquip": //显示生产设备编号信息列表
						ShowPart();//显示分部
						Session.Remove("Event");
						break;

					case "Delete":	//刪除
						DeleteEquipinfo((string[])Session["EventArg"]);
						Session["Event"]="ShowEquip";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].equipments_main" ) ;

						break;

					case "Search": //搜索
						ShowSearchResult() ;//显示搜索结果
						Session["Event"] = null;
						break;
					case "Output":	//输出
						Output();
						Session["Event"] = null;
						break;

					case "Print"://打印报表
						Session["Event"] = null;
						Print(DataGridPro1.theDataGrid);
						break;

					case "Filter": //筛选
						ShowFilterResult();//显示筛选结果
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
			this.Init += new System.EventHandler(this.equipments_main_Init);

		}
		#endregion

		//初始化时为DataGrid添加事件、初始化变量
		private void equipments_main_Init(object sender, System.EventArgs e)
		{
			// Hooked on every request because the grid's columns and events are rebuilt each time.
			this.DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);

			if (!Page.IsPostBack)
			{
				Session.Remove("DataGridSelection");

				//初始化为数据库的所有字段
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				// Order matters elsewhere: index 0 becomes the key field, indexes 3 and 4 get the
				// char conversion in search, and column 5 gets the link.
				string[] arrAllFields = {"生产设备编号","生产设备名称","生产设备规格","制造费用费率","人工费用费率","备注"};
				Session.Add("AllFields",arrAllFields);
				Session.Add("ShowFields",arrAllFields);
				Session.Add("KeyField",arrAllFields[0]) ;

				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full ;
			}
			// Columns come from whatever ShowFields holds at Init, so on a postback Session must
			// still contain it.
			string[] arrShowFields = (string[])Session["ShowFields"];

			for(int i=0;i<=arrShowFields.GetUpperBound(0);i++)
			{
				BoundColumn bc = new BoundColumn();
				
				bc.HeaderText=arrShowFields[i];
				bc.DataField= arrShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}

	}
}
