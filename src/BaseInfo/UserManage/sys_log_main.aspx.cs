/*
 * Shows the user log table in a data grid inside a frameset. Init seeds the session field lists on
 * the first visit and rebuilds the grid columns from Session["ShowFields"] on every request. Load
 * shows all rows first; on postbacks it runs the action named in Session["Event"], which other
 * frames or dialogs set, and then clears it. The query methods select the ShowFields columns and
 * sort by Session["OrderField"]. Selecting rows stores their key values in
 * Session["DataGridSelection"] and resubmits the top frame.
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

namespace brametra.BaseInfo.UserManage
{
	/// <summary>
	/// 基础信息.用户管理.用户日志
	/// </summary>
	public class sys_log_main : System.Web.UI.Page
	{
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Also appends each row's cell 0 text to the NavigateUrl of the link in cell 6. With the
		/// seven default fields, Init places the link column at index 6 and cell 0 holds 顺序编号.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{		
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				((HyperLink)DataGridPro1.theDataGrid.Items[i].Cells[6].Controls[0]).NavigateUrl += DataGridPro1.theDataGrid.Items[i].Cells[0].Text.ToString();
			}
		}
		
		/// <summary>
		/// The DataSet overload binds without the per-row link adjustment.
		/// </summary>
		private void ShowDataGrid(DataSet ds)
		{
			DataGridPro1.DataSource = ds;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Builds "select f0,f1,... from 基础信息_用户日志", so {a,b} gives "select a,b". The sort is 日志时间
		/// desc when OrderField is unset or 日志时间; otherwise the OrderField text is used as it
		/// stands.
		/// </summary>
		private void ShowAll()
		{
			if (Session["ShowFields"] == null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}

			string[] arr_strShowFields;
			arr_strShowFields = (string[])Session["ShowFields"];

			// 生成sql语句
			SqlCommand myCommand = new SqlCommand();
			myCommand.CommandText = "select " + arr_strShowFields[0];

			// GetUpperBound(0) is the last index, so this covers fields 1 through n-1 after f0.
			for (int i=1; i<=arr_strShowFields.GetUpperBound(0); i++)
			{
				myCommand.CommandText += ("," + arr_strShowFields[i]);
			}
			myCommand.CommandText += " from 基础信息_用户日志";

			string strOrderFieldExpression;
			if (Session["OrderField"] == null || Session["OrderField"].ToString() == "日志时间")
			{
				strOrderFieldExpression = "日志时间 " + "desc";
			}
			else
			{
				strOrderFieldExpression = Session["OrderField"].ToString();
			}
			myCommand.CommandText += (" order by " + strOrderFieldExpression);

			// 构造数据源
			sqlConnection1.Open();              
			myCommand.Connection = sqlConnection1; 
			SqlDataReader myReader = myCommand.ExecuteReader(); 
			
			// DataGrid数据源与数据绑定
			ShowDataGrid(myReader);
			myReader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Same column list, but fills a DataSet with a 1800-second timeout and adds ORDER BY only
		/// when OrderField is set, with no default descending sort.
		/// </summary>
		private void ShowAll2() 
		{
			if (Session["ShowFields"] == null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}

			string[] arr_strShowFields;
			arr_strShowFields = (string[])Session["ShowFields"];
			
			// 生成sql语句
			SqlCommand SelectCommand = new SqlCommand(); 
			SelectCommand.Connection = sqlConnection1;
			SelectCommand.CommandText = "select " + arr_strShowFields[0];
			for (int i=1; i<=arr_strShowFields.GetUpperBound(0); i++)
			{
				SelectCommand.CommandText += ("," + arr_strShowFields[i]);
			}
			SelectCommand.CommandText += " from 基础信息_用户日志";
			if (Session["OrderField"] != null)
			{
				SelectCommand.CommandText += (" order by " + Session["OrderField"].ToString());
			}
			
			// 构造数据源
			DataSet ds = new DataSet();							// 声明一个DataSet对象
			SelectCommand.CommandTimeout = 1800;					// 将SqlCommand对象的查询命令超时时间从30秒改为1800秒（30分钟）
			SqlDataAdapter SqlDataAdapter1 = new SqlDataAdapter();	// 声明一个SqlDataAdapter对象
			SqlDataAdapter1.SelectCommand = SelectCommand;			// 将SqlCommand对象分配给SqlDataAdapter对象的SelectCommand属性
			SqlDataAdapter1.Fill(ds);								// 输入命令，填充数据集

			// DataGrid数据源与数据绑定
			ShowDataGrid(ds);
		}
		

		/// <summary>
		/// Matches every shown column with LIKE against one parameter, joined with OR. EventArg
		/// "ab" becomes "%ab%". Session["EventArg"] must be set, or ToString throws.
		/// </summary>
		private void ShowSearchResult()
		{
			SqlCommand myCommand = new SqlCommand();                       
			myCommand.Connection = sqlConnection1; 

			if (Session["ShowFields"] == null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}
			
			string[] arr_strShowFields;
			arr_strShowFields = (string[])Session["ShowFields"];

			// 生成sql字符串
			myCommand.CommandText = "select " + arr_strShowFields[0];
			for (int i=1; i<=arr_strShowFields.GetUpperBound(0); i++)
			{
				myCommand.CommandText += ("," + arr_strShowFields[i]);
			}
			myCommand.CommandText += " from 基础信息_用户日志 ";
			myCommand.CommandText += "where " + arr_strShowFields[0] + " like @EventArg ";
			for (int i=1; i<=arr_strShowFields.GetUpperBound(0); i++)
			{
				myCommand.CommandText += "or " + arr_strShowFields[i] + " like @EventArg ";
			}
			myCommand.Parameters.Add(new SqlParameter("@EventArg", "%" + Session["EventArg"].ToString() + "%"));

			string strOrderFieldExpression; 
			if (Session["OrderField"] == null || Session["OrderField"].ToString() == "日志时间")
			{
				strOrderFieldExpression = "日志时间 " + "desc";
			}
			else
			{
				strOrderFieldExpression = Session["OrderField"].ToString();
			}
			myCommand.CommandText += (" order by " + strOrderFieldExpression);
			
			// 输入命令，返回一个DataReader对象
			sqlConnection1.Open();
			SqlDataReader myReader = myCommand.ExecuteReader();
			
			// DataGrid数据源与数据绑定
			ShowDataGrid(myReader);
			
			// 关闭DataReader
			myReader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// The clause from the filter dialog arrives in Session["EventArg"].
		/// DBUtil.ParameterizeFilter receives both the clause and this command, and returns the
		/// WHERE text.
		/// </summary>
		private void ShowFilterResult()
		{
			SqlCommand myCommand = new SqlCommand();                       
			myCommand.Connection = sqlConnection1; 
         
			if (Session["ShowFields"] == null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}
			
			string[] arr_strShowFields;
			arr_strShowFields = (string[])Session["ShowFields"];

			// 生成sql字符串
			myCommand.CommandText = "select " + arr_strShowFields[0];
			for (int i=1; i<=arr_strShowFields.GetUpperBound(0); i++)
			{
				myCommand.CommandText += ("," + arr_strShowFields[i]);
			}
			myCommand.CommandText += " from 基础信息_用户日志 ";
			myCommand.CommandText += "where " + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), myCommand);

			string strOrderFieldExpression; 
			if (Session["OrderField"] == null || Session["OrderField"].ToString() == "日志时间")
			{
				strOrderFieldExpression = "日志时间 " + "desc";
			}
			else
			{
				strOrderFieldExpression = Session["OrderField"].ToString();
			}
			myCommand.CommandText += (" order by " + strOrderFieldExpression);
			
			// 输入命令，返回一个DataReader对象
			sqlConnection1.Open();
			SqlDataReader myReader;
			// A failing clause only raises an alert, and the grid is not rebound on this request.
			try
			{
				myReader = myCommand.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this, "筛选字符串格式错误！");
				sqlConnection1.Close();
				return;
			}
			
			// DataGrid数据源与数据绑定
			ShowDataGrid(myReader);
			
			// 关闭DataReader
			myReader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Stores the grid's source table in Session["dtOutputSrc"] for the output dialog, then
		/// writes a script that opens Frame.aspx with Output.aspx modally.
		/// </summary>
		private void Output()
		{
			System.Data.DataTable dtOutputSrc = DataGridPro1.GenSourceTable();
			dtOutputSrc.TableName = "基础信息_用户日志";
			Session["dtOutputSrc"] = dtOutputSrc;

			string sScript = "<script language=javascript>";
			sScript += "window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			sScript += "</script>";
			Response.Write(sScript);
		}

		/// <summary>
		/// Joins one col tag per visible column with "+" into the SetColWidth expression, then
		/// calls the client-side Print. Visible columns A and B give "&lt;col
		/// colKey='A'.../&gt;"+"&lt;col colKey='B'.../&gt;".
		/// </summary>
		private void Print(DataGrid theDataGrid)
		{
			string sScript = "<script language=javascript>";
			
			string[] arr_strOutput = new string[theDataGrid.Columns.Count];
			int i=0;
			for (int j=0; j<theDataGrid.Columns.Count; j++)
			{
				DataGridColumn dgCol = theDataGrid.Columns[j];
				if (dgCol.Visible)
				{
					arr_strOutput[i++] = "\"<col colKey='" + dgCol.HeaderText + "' colWidth='100' colSelect='block'/>\"";
				}
			}
			
			// The array is sized for all columns, but only the first i entries were filled, so
			// Join stops at i.
			string colKeys = String.Join("+", arr_strOutput, 0, i);
			sScript += "SetColWidth=" + colKeys + ";\n";
			
			sScript += "title1=\"基础信息_用户日志\";\n";
			sScript += "Print(\"基础信息_用户日志\");";

			sScript += "</script>";
			RegisterStartupScript("_print", sScript);
		}

		/// <summary>
		/// With no selection it drops the stored list. Otherwise it reads the key-field cell of
		/// each selected row, using GetFirst and then GetNext in order. Either way it submits the
		/// sys_log_top form in the top frame so that frame sees the change.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			if (DataGridPro1.SelectedItemCount == 0)
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].sys_log_top");
				return;
			}

			string[] arr_Selection = new string[DataGridPro1.SelectedItemCount];
			int iItemIndex;
			// Finds the key column by its header name, which Init sets to 顺序编号.
			int iKeyFieldIndex = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns, Session["KeyField"].ToString());
			iItemIndex = DataGridPro1.GetFirstSelectedItemIndex();
			arr_Selection[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iItemIndex].Cells[iKeyFieldIndex]);
			for (int i=1; i<=arr_Selection.GetUpperBound(0); i++)
			{
				iItemIndex = DataGridPro1.GetNextSelectedItemIndex();
				arr_Selection[i] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iItemIndex].Cells[iKeyFieldIndex]);
			}
			Session.Add("DataGridSelection", arr_Selection);

			JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].sys_log_top");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 如用户未登录，回到登录页
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// DataGrid事件绑定
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			// 执行主要计算
			if (!IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1, 10);
				ShowAll(); // 显示所有日志
			}
			else
			{
				// Each handled case sets Event to null so a later postback does not repeat it. An
				// unknown value stays in the session.
				if (Session["Event"] != null)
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

						case "Print":
							Session["Event"] = null;
							Print(DataGridPro1.theDataGrid);
							break;

						case "Output":
							Output();
							Session["Event"] = null;
							break;
					}
				}

			}
		}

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
			this.Init += new System.EventHandler(this.sys_log_main_Init);
		}
		#region Web 窗体设计器生成的代码

		/// <summary>
		/// Runs before Load on every request. The dynamic columns must be added again each time, so
		/// only the session seeding is limited to the first visit.
		/// </summary>
		private void sys_log_main_Init(object sender, System.EventArgs e)
		{
			if (!IsPostBack)  // 第一次访问该页时执行
			{
				// Clears state left by earlier visits to this page.
				Session.Remove("DataGridSelection");
				Session.Remove("ShowAllUsers");
				Session.Remove("SearchString");
				Session.Remove("FilterClause");
			
				Session.Remove("AllFields");				// 所有可显示字段，数组类型
				Session.Remove("ShowFields");				// 实际显示字段，数组类型
				Session.Remove("KeyField");					// 关键字字段
				Session.Remove("OrderField");				// 排序字段
				Session.Remove("NoOrderFields");			// 禁止按之排序的字段

				string[] strAllFields = {"顺序编号",
					                     "日志时间",
					                     "用户帐号",
										 "网络地址",
					                     "菜单编号",
										 "事件描述",
					                     "文件名称"};
				Session.Add("AllFields", strAllFields);
				// AllFields and ShowFields start out as the same array instance.
				Session.Add("ShowFields", strAllFields);

				Session.Add("KeyField", strAllFields[0]);

				Session.Add("NoOrderFields", "{*事件描述*}");
		
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}


			// dataGrid动态构造列
			string[] arr_strShowFields;
			arr_strShowFields = (string[])Session["ShowFields"];
			int i=0;
			// All fields except the last become bound columns. The last slot always gets the 文件名称
			// hyperlink column at index i, which is 6 for the seven defaults.
			for (; i<=arr_strShowFields.GetUpperBound(0)-1; i++)
			{
				BoundColumn col = new BoundColumn();
				col.HeaderText = arr_strShowFields[i];
				col.DataField = arr_strShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(col);
			}

			HyperLinkColumn linkCol = new HyperLinkColumn();
			linkCol.HeaderText = "文件名称";
			linkCol.DataTextField = "文件名称";
			linkCol.DataNavigateUrlField = "文件名称";
			// The format string has no {0}, so every link gets this base URL, and
			// ShowDataGrid(SqlDataReader) appends the row's value afterwards.
			linkCol.DataNavigateUrlFormatString = "/brametra/BaseInfo/UserManage/sys_log_top.aspx?FileName=";
			linkCol.HeaderStyle.Wrap = false;
			linkCol.ItemStyle.Wrap = false;
			// Links open in the top frame of the frameset.
			linkCol.Target = "frame_top";
			DataGridPro1.theDataGrid.Columns.AddAt(i,linkCol);
		}

		#endregion

}
}
