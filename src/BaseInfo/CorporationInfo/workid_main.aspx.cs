/*
 * Shows employee records in a DataGridPro grid that another frame drives through session values.
 * On every request, Init builds the grid columns from Session["ShowFields"], seeding defaults on
 * the first request. Page_Load then checks the login. On the first request it lists every row; on
 * postbacks it dispatches on Session["Event"] to list, search, filter, print or export. Each query
 * method builds its select list from ShowFields over the same four-table left join, appends an
 * optional order by from Session["OrderField"], and binds a data reader to the grid. Selecting
 * rows writes their key values into Session["DataGridSelection"] and resubmits the top frame's
 * form.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.BaseInfo.CorporationInfo
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;

	/// <summary>
	/// 员工编号信息管理
	/// </summary>
	public class workid_main : System.Web.UI.Page
	{
		/// <summary>
		/// Page_Load sets the connection string on every request; each query method opens and
		/// closes the connection around a single reader.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			// The grid is bound straight to an open reader, so the reader and connection must stay
			// open until DataBind returns.
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}

		private void ShowAll()
		{
			string[] arrShowFields=(string[])Session["ShowFields"];
			System.Data.SqlClient.SqlCommand cmdCommon=new System.Data.SqlClient.SqlCommand();
			
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			// For ShowFields {"员工编号","a.员工姓名 as 员工姓名"} this and the loop give "select 员工编号,a.员工姓名
			// as 员工姓名"; GetUpperBound(0) is the last index, so the loop runs from 1 through it.
			cmdCommon.CommandText="select "+arrShowFields[0];
			for (int i=1;i<=arrShowFields.GetUpperBound(0);i++)
			{
				cmdCommon.CommandText=cmdCommon.CommandText+","+arrShowFields[i];
			}
			// Left outer joins keep employees with no matching department, account or post; those
			// columns come back null.
			cmdCommon.CommandText=cmdCommon.CommandText+"  from   基础信息_员工编号 a LEFT OUTER JOIN  基础信息_部门编号 b ON a.部门编号 = b.部门编号 LEFT OUTER JOIN  基础信息_用户口令 c ON a.用户帐号 = c.用户帐号 LEFT OUTER JOIN   基础信息_岗位编号 d ON c.岗位编号 = d.岗位编号";
			if (Session["OrderField"]!=null)
			{
				// The order field is appended as text, so it must be a valid order-by expression
				// for this select list.
				cmdCommon.CommandText=cmdCommon.CommandText+" order by "+Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			cmdCommon.Connection=this.sqlConnection1;
			System.Data.SqlClient.SqlDataReader dreader=cmdCommon.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();

		}

		/// <summary>
		/// Returns rows where the search text appears anywhere in any shown column.
		/// </summary>
		private void ShowSearchResult()
		{
			System.Data.SqlClient.SqlCommand cmdSearch=new System.Data.SqlClient.SqlCommand();
			System.Data.SqlClient.SqlDataReader dreader;
	
			//存放所有备选查询字段
			string[] arrAllFields={	
									  "员工编号",
									  "a.员工姓名",
									  "b.部门名称",
									  "a.电话 ",
									  "a.用户帐号",
									  "d.岗位名称"
								  };
			cmdSearch.Connection=this.sqlConnection1;
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] arrShowFields=(string[])Session["ShowFields"];
			cmdSearch.CommandText="select "+arrShowFields[0];
			for (int i=1;i<=arrShowFields.GetUpperBound(0);i++)
			{
				cmdSearch.CommandText=cmdSearch.CommandText+","+arrShowFields[i];
			}
			cmdSearch.CommandText=cmdSearch.CommandText+"  from   基础信息_员工编号 a LEFT OUTER JOIN      基础信息_部门编号 b ON a.部门编号 = b.部门编号 LEFT OUTER JOIN      基础信息_用户口令 c ON a.用户帐号 = c.用户帐号 LEFT OUTER JOIN      基础信息_岗位编号 d ON c.岗位编号 = d.岗位编号";
			// The search text travels as a parameter, and like '%'+@eventArg+'%' matches it as a
			// substring.
			cmdSearch.Parameters.Add(new System.Data.SqlClient.SqlParameter("@eventArg",Session["EventArg"].ToString()));
			// Split(' ')[0] drops the alias, since a where clause cannot use select aliases:
			// "a.员工姓名 as 员工姓名" becomes "a.员工姓名".
			cmdSearch.CommandText=cmdSearch.CommandText+
				"  where  ("+arrShowFields[0].Split(' ')[0]+" like '%'+@eventArg+'%' ";
			for (int i=1;i<=arrShowFields.GetUpperBound(0);i++)
			{
				cmdSearch.CommandText=cmdSearch.CommandText+
					"or "+arrShowFields[i].Split(' ')[0]+" like '%'+@eventArg+'%' ";
			}
			// The closing parenthesis groups all the or-conditions into one clause.
			cmdSearch.CommandText=cmdSearch.CommandText+
				") ";
			if (Session["OrderField"]!=null)
			{
				cmdSearch.CommandText=cmdSearch.CommandText+" order by "+Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			dreader=cmdSearch.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		private void ShowFilterResult()
		{
			System.Data.SqlClient.SqlCommand cmdFilter=new System.Data.SqlClient.SqlCommand();
			cmdFilter.Connection=this.sqlConnection1;
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] arrShowFields=(string[])Session["ShowFields"];
			cmdFilter.CommandText="select "+arrShowFields[0];
			for (int i=1;i<=arrShowFields.GetUpperBound(0);i++)
			{
				cmdFilter.CommandText=cmdFilter.CommandText+","+arrShowFields[i];
			}
			cmdFilter.CommandText=cmdFilter.CommandText+" from  基础信息_员工编号 a LEFT OUTER JOIN      基础信息_部门编号 b ON a.部门编号 = b.部门编号 LEFT OUTER JOIN      基础信息_用户口令 c ON a.用户帐号 = c.用户帐号 LEFT OUTER JOIN      基础信息_岗位编号 d ON c.岗位编号 = d.岗位编号 where (";
			// DBUtil.ParameterizeFilter receives the command so it can add parameters to it; the
			// text it returns goes inside the where parentheses.
			cmdFilter.CommandText=cmdFilter.CommandText+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),cmdFilter)+")";
			
			if (Session["OrderField"]!=null)
			{
				cmdFilter.CommandText=cmdFilter.CommandText+" order by "+Session["OrderField"].ToString();
			}
			this.sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader dreader;
			try
			{
				// Only an execution failure shows the filter-format alert.
				dreader=cmdFilter.ExecuteReader();
			}
			catch 
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
			return;
			
		}

		private void Output()
		{
			// The grid's current data is stored in the session under dtOutputSrc for Output.aspx,
			// which opens in a modal dialog through Frame.aspx with a URL-encoded title.
			System.Data.DataTable dt=DataGridPro1.GenSourceTable();
			dt.TableName="基础信息_员工编号";
			Session["dtOutputSrc"]=dt;
			string script="<script language=javascript>";
			script=script+"window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			script=script+"</script>";
			Response.Write(script);
		}

		private void Print(DataGrid theDataGrid)
		{
			#region 打印数据表格
			//组合打印脚本
			string script="<script language=javascript>";
			DataGridColumn theColumn;
			// The array is sized for all columns but only the first j slots are filled. With 6
			// columns and 2 hidden, j is 4, and Join uses just those four quoted tags, joined by
			// "+".
			string[] arrScript=new String[theDataGrid.Columns.Count];
			int j=0;
			for (int i=0;i<theDataGrid.Columns.Count;i++)
			{
				theColumn=theDataGrid.Columns[i];
				if (theColumn.Visible)
				{
					//为每一个可视字段设置对其常数为“块对齐”和列宽 100
					arrScript[j++]="\"<col colKey='"+theColumn.HeaderText+"' colWidth='100' colSelect='block'/>\"";
				}
			}

			string allColScript=String.Join("+",arrScript,0,j);
	
			script=script+"SetColWidth="+allColScript+";\n";
			script=script+"title1=\"基础信息_员工编号\";\n";
				
			// Calls a client-side Print function with the table name after SetColWidth and title1
			// are set; the script is registered as a startup script under the key _print.
			script=script+"Print(\"基础信息_员工编号\");";
			script=script+"</script>";
			
			//客户端执行打印脚本
			this.RegisterStartupScript("_print",script);
			#endregion

		}



		/// <summary>
		/// 在发生 工作区选择改变时，执选择的数据库记录的数据库关键字段写在Session("DataGridSelection")
		///  如果有多套记录被选中，则多套记录的关键字段子段值添加在Session("DataGridSelection") 
		///  之中，值之间用 "," 间隔。
		///  选择数据库记录的关键字段在数据库中应是唯一
		///  否则已选择的数据库记录的数据库关键字段无法在Session("DataGridSelection")表达
		/// </summary>
		private void DataGridPro1_OnSelectionChanged( ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// The first/next selected-index calls walk the selected rows and return -1 when none
			// remain. With no selection the key is removed, but the top frame is still resubmitted
			// so it sees the cleared state.
			int index=DataGridPro1.GetFirstSelectedItemIndex();
			if (index==-1) 
			{				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].workid_top");
				return;
			}
			//得到数据库关键字段在数据网格中的索引				
			int iFieldIndex=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());	
			//根据数据网格中的索引访问所有选择中的记录的数据库关键字段值
			string keyAll;
			// The key column is found by matching Session["KeyField"] against the grid columns.
			// Selecting rows with keys 1001 and 1002 gives "1001,1002".
			keyAll=DataGridPro1.theDataGrid.Items[index].Cells[iFieldIndex].Text;
			index=DataGridPro1.GetNextSelectedItemIndex();
				
			while (index!=-1)
			{
				keyAll+=","+DataGridPro1.theDataGrid.Items[index].Cells[iFieldIndex].Text;
				index=DataGridPro1.GetNextSelectedItemIndex();
			}
			
			Session.Add("DataGridSelection",keyAll);
			
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].workid_top");
		}
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// This is set on every request, before any query opens the connection.
			sqlConnection1.ConnectionString=System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];			
			//判断用户是否已经登录
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Response.End stops the rest of the page from running for users who are not
				// logged in.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			//设置委托用以处理DataGridPro的SelectionChanged事件
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			// The selection handler is attached on each request before events are processed,
			// because the page object is rebuilt per request.
			if (!this.IsPostBack)
			{
				// The first request resets the column widths and lists all rows, then returns
				// without reading any event.
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,14);
				//输入界面首先显示全部数据库数据
				ShowAll();
				return;
			}

			//以下代码处理对数据表格界面的按钮事件，由母框架主界面上的按钮事件派生
			if (Session["Event"]!=null)
			{
				// Each handled event is cleared so a later postback does not repeat it; an unknown
				// event stays in the session.
				switch (Session["Event"].ToString())
				{
					case "ShowAll":		//显示全部数据库数据
			
						ShowAll();
						Session["Event"]=null;
						break;

					case "Search":		//查询
			
						ShowSearchResult();
						Session["Event"]=null;
						break;

					case "Filter":		//筛选
						ShowFilterResult();
						Session["Event"]=null;
						break;
		
					case "Print":		//打印数据表格
						Session["Event"]=null;
						this.Print(DataGridPro1.theDataGrid);
						break;
		
					case "Output":		//数据输出
						this.Output();
						Session["Event"]=null;
						break;
	
					default:
						break;
				}
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit so that workid_main_Init is attached before
		/// the Init event fires.
		/// </summary>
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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.workid_main_Init);

		}
		#endregion

		/// <summary>
		/// Runs on every request, because grid columns added in code must be recreated each time
		/// before postback handling.
		/// </summary>
		private void workid_main_Init(object sender, System.EventArgs e)
		{
			System.Web.UI.WebControls.BoundColumn boundcolumn;
			string headername;
			#region 工作区初始化处理，将整数所有数据字段设置到Session("AllFields")中,
			//将默认显示字段设置到Session("ShowFields")中		
			string[] allcolumns=new String[6];
			string[] showcolumns=new String[6];
			//显示字段的缺省值
			string[] showDefaultFields={
										   "员工编号",
										   "a.员工姓名 as 员工姓名",
										   "b.部门名称 as 部门名称",
										   "a.电话 as 电话",
										   "a.用户帐号 as 用户帐号",
										   "d.岗位名称 as 岗位名称"
									   };
			// On the first request, old selection, field and order keys are cleared. KeyField
			// becomes the first default field "员工编号" and NoOrderFields becomes an empty string.
			if(!this.Page.IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");

				
					
				// Both variables now refer to the default array, so the earlier six-element arrays
				// are discarded.
				allcolumns=showDefaultFields;
				showcolumns=showDefaultFields;
						
					
				Session.Add("AllFields",allcolumns);
				Session.Add("ShowFields",showcolumns);
				Session.Add("KeyField",showDefaultFields[0]);
				Session.Add("NoOrderFields","");
				this.DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;				
				
			}
		#endregion
			#region 在数据表格中显示相应的数据列		
			showcolumns=(string[])Session["ShowFields"];
			int iLen=showcolumns.GetUpperBound(0);
			for (int iBC=0;iBC<=iLen;iBC++)
			{
				boundcolumn=new System.Web.UI.WebControls.BoundColumn();
				// The header is the text after "as ": in "a.员工姓名 as 员工姓名", IndexOf("as")+3 skips
				// "as " and gives "员工姓名". An entry without it, such as "员工编号", is used whole.
				if (showcolumns[iBC].IndexOf("as")!=-1)
				{
					headername=showcolumns[iBC].Substring(showcolumns[iBC].IndexOf("as")+3,showcolumns[iBC].Length-showcolumns[iBC].IndexOf("as")-3);
				}
				else
				{
					headername=showcolumns[iBC];
				}
				boundcolumn.HeaderText=headername;
							
				// DataField equals the header, which matches the reader's column name produced by
				// the alias.
				boundcolumn.DataField=headername;
				this.DataGridPro1.theDataGrid.Columns.Add(boundcolumn);
			}

			#endregion
		}
	}
}
