/*
 * Shows the rows of 采购进货_采购类型 joined to 仓储库存_收发类型 in DataGridPro1 and acts on commands that arrive
 * through session state. On the first request the Init handler seeds the field lists in session
 * and builds one bound column per shown field, then Page_Load displays every row. On postbacks
 * Session["Event"] picks show-all, search, filter, print or output, and is cleared once handled so
 * the next postback does not repeat it. Selecting rows writes the chosen key values, comma-joined,
 * to Session["DataGridSelection"] and resubmits the top frame so its toolbar can follow the
 * selection.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using brametra.CustomControl;
namespace brametra.BaseInfo.ManufactureInfo
{
	public class ordertype_main : Page
	{
		protected DataGridPro DataGridPro1;
		/// <summary>
		/// Shared by the three query methods, each of which opens it just before executing and
		/// closes it after the reader is bound.
		/// </summary>
		protected SqlConnection sqlConnection1= new SqlConnection(ConfigurationSettings.AppSettings ["BrametraSqlConnectionString"]);

		/// <summary>
		/// Binds straight from the open reader, so callers must keep the reader and connection open
		/// until this returns and close them afterwards.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)//将搜索出的数据放到DataGrid里显示
		{
			DataGridPro1.DataSource =dreader;
			this.DataGridPro1.DataBind();
		}

		private void ShowAll()//过程：显示采购类型表的所有信息到DataGrid中
		{
		
			// The aliases match the DataField names set in ordertype_main_Init, which is how each
			// bound column finds its value; the third expression joins the 收发类型 code, a comma and
			// the joined table's 类型名称 into one text.
			String[] strSrcField={"采购进货_采购类型 .采购类型  as  采购类型 ","采购进货_采购类型 .类型名称 as  类型名称"," 采购进货_采购类型 .收发类型+','+ 仓储库存_收发类型.类型名称   as  收发类型","默认值"};
			SqlCommand sqlComm= new SqlCommand();

			
			// Without a field list the method alerts and returns before touching the database.
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			Int32 i;
			sqlComm.CommandText="select "+strSrcField[0] ;
			// Starting at 1 puts commas only between items: with four entries GetUpperBound(0) is
			// 3, giving "select a,b,c,d".
			for(i=1;i<=strSrcField.GetUpperBound(0);i++)
			{
				sqlComm.CommandText=sqlComm.CommandText+","+strSrcField[i];
			}

			// The comma join plus this where clause acts as an inner join, so a row whose 收发类型 has
			// no matching 类型编号 is not listed.
			sqlComm.CommandText=sqlComm.CommandText+"  from  采购进货_采购类型  ,仓储库存_收发类型  where  采购进货_采购类型.收发类型=仓储库存_收发类型.类型编号";

			// Init removes OrderField on the first request, so the first list has no order by;
			// sorting applies once a field name is stored here.
			if(Session["OrderField"]!= null)
			{
				sqlComm.CommandText=sqlComm.CommandText+" order by "+Session["OrderField"] .ToString();
			}

			sqlConnection1.Open ();
			sqlComm.Connection =sqlConnection1;
			SqlDataReader dreader=sqlComm.ExecuteReader ();//执行

			ShowDataGrid (dreader );
			dreader.Close();
			sqlConnection1.Close ();		
		}

		private void ShowSearchResult()//过程：显示采购类型表的某一满足条件的部分信息到DataGrid中
		{
			//查询条件：采购类型=... or 类型名称=... ...
			SqlCommand sqlComm= new SqlCommand();
			sqlComm.Connection=sqlConnection1;
			
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			Int32 i;		
			String[] strSrcField={"采购进货_采购类型 .采购类型  as  采购类型 ","采购进货_采购类型 .类型名称 as  类型名称"," 采购进货_采购类型 .收发类型+','+ 仓储库存_收发类型.类型名称   as  收发类型","默认值"};
			sqlComm.CommandText=" select "+strSrcField[0] ;
			for(i=1;i<=strSrcField.GetUpperBound(0);i++)
			{
				sqlComm.CommandText=sqlComm.CommandText+","+strSrcField[i];
			}
			sqlComm.CommandText=sqlComm.CommandText+" from 采购进货_采购类型  ,仓储库存_收发类型  where  采购进货_采购类型.收发类型=仓储库存_收发类型.类型编号    ";
			String[] strWhereField={" 采购进货_采购类型.采购类型 "," 采购进货_采购类型.类型名称 "," 采购进货_采购类型.收发类型 + ','+ 仓储库存_收发类型.类型名称  ","  默认值 "};
			// The parentheses keep all LIKE terms as one condition joined to the join clause by
			// and; without them an or term would let unjoined row pairs through.
			sqlComm.CommandText=sqlComm.CommandText+ " and( "+strWhereField[0]+" like @SearchText ";
			// The bound comes from strSrcField while strWhereField is indexed, so the two arrays
			// must keep the same length.
			for(i=1;i<=strSrcField.GetUpperBound(0);i++)
			{
				sqlComm.CommandText=sqlComm.CommandText+"or "+strWhereField[i]+" like @SearchText ";
			}
			sqlComm.CommandText=sqlComm.CommandText+")";
			// One parameter serves every LIKE term; the text is wrapped in % so it matches
			// anywhere, e.g. "A" becomes "%A%" and matches both "A01" and "BA".
			sqlComm.Parameters.Add(new SqlParameter("@SearchText","%"+Session["EventArg"].ToString()+"%"));
			if(Session["OrderField"]!= null)
			{
				sqlComm.CommandText=sqlComm.CommandText+" order by "+Session["OrderField"] .ToString();
			}

			sqlConnection1.Open ();
			SqlDataReader dreader= sqlComm.ExecuteReader();
			ShowDataGrid (dreader );
			dreader.Close();
			sqlConnection1.Close ();
		}

		private void ShowFilterResult()//过程：显示采购类型表的某一满足条件的部分信息到DataGrid中
		{
			//查询条件：采购类型=... 采购类型=... ...
			SqlCommand sqlComm= new SqlCommand();
			sqlComm.Connection=sqlConnection1;
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			String[] strSrcField={"采购进货_采购类型 .采购类型  as  采购类型 ","采购进货_采购类型 .类型名称 as  类型名称"," 采购进货_采购类型 .收发类型+','+ 仓储库存_收发类型.类型名称   as  收发类型","默认值"};
			sqlComm.CommandText="select "+strSrcField[0] ;
			Int32 i;
			for(i=1;i<=strSrcField.GetUpperBound(0);i++)
			{
				sqlComm.CommandText=sqlComm.CommandText+","+strSrcField[i];
			}
			sqlComm.CommandText=sqlComm.CommandText+" from 采购进货_采购类型  ,仓储库存_收发类型  where  采购进货_采购类型.收发类型=仓储库存_收发类型.类型编号   ";
			// Session["EventArg"] is appended after and as SQL text, so it must be a complete
			// condition on the selected tables.
			sqlComm.CommandText=sqlComm.CommandText+"and  "+Session["EventArg"].ToString();
			if(Session["OrderField"]!= null)
			{
				sqlComm.CommandText=sqlComm.CommandText+" order by "+Session["OrderField"] .ToString();
			}
            
			sqlConnection1.Open ();
			SqlDataReader dreader;
			// A condition the server rejects fails here; the catch closes the connection, alerts
			// and returns, leaving the grid as last bound.
			try
			{
				dreader=sqlComm.ExecuteReader ();
			}
			catch
			{
				sqlConnection1.Close ();
				JSUtil.Alert (this,"筛选字符串格式错误！");
				return;
			}
			ShowDataGrid (dreader );
			dreader.Close();
			sqlConnection1.Close ();
		}

		private void Output()//过程：确定选择的数据输出的格式
		{
			// The table is built from the grid's current contents, named after the source table
			// and left in Session["dtOutputSrc"] for the page opened in the dialog.
			DataTable dt= DataGridPro1.GenSourceTable ();
			dt.TableName ="采购进货_采购类型";
			Session["dtOutputSrc"]=dt;
			String strScript="<script language=javascript>";
			strScript=strScript+"window.showModalDialog(\""+(@"../../CommonPage/Frame.aspx?sTitle="+
				Server.UrlEncode("数据输出")+
				@"&sSrc=Output.aspx")
				+"\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			strScript+="</script>";

			Response.Write (strScript);
		}

		private void Print(DataGrid theDataGrid)//过程：将选中的数据打印出来
		{
			//用于特殊打印设置的页面
			String strScript="<script language=javascript>";
			DataGridColumn dataGridColumn;
			// Sized for every column, but only the first iExportedColumnCount slots are filled and
			// joined; e.g. four columns with one hidden give three quoted col strings joined by
			// "+".
			String [] strCol= new String[theDataGrid.Columns .Count ];
			Int32 iExportedColumnCount=0;
			//设置列头屏幕显示宽度
			for (Int32 i=0; i<theDataGrid.Columns .Count ; i++)
			{
				dataGridColumn=theDataGrid.Columns [i];
				if(dataGridColumn.Visible)
				{
					//先设置为统一数据单元格宽度
					strCol[iExportedColumnCount++]= "\"<col colKey='"+dataGridColumn.HeaderText +"' colWidth='"+100+"' colSelect='block'/>\"";
				}
			}
			String strColTemp=String.Join("+",strCol,0,iExportedColumnCount);
			strScript=strScript+ "SetColWidth="+strColTemp+";\n";
			strScript+="title1=\"采购进货_采购类型\";\n";
			strScript+="Print(\"采购进货_采购类型\");";
			strScript+="</script>";
			// Registered as a startup script, so the client-side Print call runs with SetColWidth
			// and title1 already assigned.
			RegisterStartupScript("_print",strScript);
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool [] arr_bSelection,int iMouseClickedRowIndex)
		{
			// Returns -1 when no row is selected; later GetNextSelectedItemIndex calls walk the
			// remaining selected rows and end with -1.
			Int32 iIndex=DataGridPro1.GetFirstSelectedItemIndex ();//获得已选中的行的索引
			// Removing the key makes the top frame's Page_Load switch its toolbar back to the add
			// state.
			if(iIndex==-1)
			{
				Session.Remove("DataGridSelection");//没有选中的行
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"]."+ "ordertype_top");
				return;
			}
			// Finds the grid column whose header matches KeyField, so each key is read from that
			// column's cell text.
			Int32 iFirstSelectedIndex=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString ());
            
			String strKeyValue=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iIndex])).Cells[iFirstSelectedIndex].Text;//获得此行关键字的值
			iIndex=DataGridPro1.GetNextSelectedItemIndex ();//往下继续查找选中的行的索引，看是否有选中的多行
			// Keys are collected in row order and comma-joined, e.g. rows with keys "01" and "03"
			// give "01,03", which the top frame splits on commas to count the selection.
			while(iIndex!=-1)//获得下一个选择行关键字的值
			{
				strKeyValue =strKeyValue+","+((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iIndex])).Cells[iFirstSelectedIndex].Text;
				iIndex=DataGridPro1.GetNextSelectedItemIndex ();
			}
			Session.Add("DataGridSelection",strKeyValue);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"]."+ "ordertype_top");
		}

		/// <summary>
		/// Any cell whose text is "true" or "false" in any letter case is replaced by a disabled
		/// checkbox, checked for true.
		/// </summary>
		private void DataGridPro1_ItemDataBound(object sender,DataGridItemEventArgs e)
		{
			TableCell tcell;
			foreach (TableCell tcell_loopVariable in ((System.Web.UI.WebControls.TableRow)e.Item).Cells) {
				tcell = tcell_loopVariable;
				if(tcell.Text .ToLower ()=="true")
				{
					tcell.Text ="<input type=checkbox checked style=\" WIDTH: 50px; \" disabled>";
				}
				if(tcell.Text .ToLower ()=="false")
				{
					tcell.Text ="<input type=checkbox style=\" WIDTH: 50px; \" disabled>";
				}
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			
			// Without a logged-in uid the request goes to the login page and ends before any
			// session field is read.
			if(Session["uid"]==null|| Session["uid"].ToString()=="")
			{	
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End ();
			}
			// Handlers are not kept between requests, so both are attached on every load, before
			// the grid raises its events.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.theDataGrid .ItemDataBound +=new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);

			if(!IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,40);
				ShowAll();
			}
			else
			{
				// Every postback of this frame clears the copy flag that the toolbar's add button
				// sets.
				Session["Copy"]=null;
				if(Session["Event"]!=null)
				{             
					switch(Session["Event"].ToString ())
					{
						case "ShowAll":
							ShowAll();
							Session["Event"]=null;
							break;
						case "Search":
							ShowSearchResult();
							Session["Event"]=null;
							break;
						case "Filter":
							ShowFilterResult();
							Session["Event"]=null;
							break;
						case "Print":
							// Print works on the grid as already bound, so no query runs for this
							// event.
							Session["Event"]=null;
							Print(DataGridPro1.theDataGrid);
							break;
						case "Output":
							Output();
							Session["Event"]=null;
							break;
						// Unknown events stay in session unchanged.
						default:
							break;
					}                   
				}
			}
		}

        #region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit so ordertype_main_Init is attached before
		/// the Init event is raised; in the other order it would miss this request.
		/// </summary>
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
			this.ID = "ordertype_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init+=new EventHandler(ordertype_main_Init);
			}

		#endregion

		/// <summary>
		/// On the first request resets the selection and field keys and seeds them from one field
		/// list, with the first field as key and an empty NoOrderFields.
		/// </summary>
		private void ordertype_main_Init(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				String[] fields={"采购类型","类型名称","收发类型","默认值"};
				Session.Add("AllFields",fields);
				Session.Add("ShowFields",fields);
				Session.Add("KeyField",fields[0]);
				Session.Add("NoOrderFields","");
				DataGridPro1.Align=DataGridPro.GridAlign.Full ;
			}

			// Columns are rebuilt from ShowFields on postbacks too, so the grid's columns follow
			// the field list held in session for this request.
			String[] strShows=(String[])Session["ShowFields"];
			BoundColumn boundColumn;
			for(Int32 i=0;i<=strShows.GetUpperBound (0);i++)
			{
				boundColumn=new BoundColumn();
				boundColumn.HeaderText =strShows[i];
				boundColumn.DataField =strShows[i];
				DataGridPro1.theDataGrid .Columns.Add(boundColumn);
			}
		}
	}
}
