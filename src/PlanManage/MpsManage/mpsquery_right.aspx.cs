/*
 * Shows master production plan rows in a grid in the right frame. Each load fills theDataSet from
 * one parameterised join, narrowed by the Hashtable the left frame stores in Session["Condition"].
 * It then acts on Session["Event"], set by the other frames. ShowAll rebinds, Search filters the
 * fetched rows in memory, Print emits a client print script, and Output hands the grid's table to
 * an output page through Session. Init seeds the column lists that the setup dialog edits on the
 * first request. Every Init builds the grid columns from Session["ShowFields"].
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.PlanManage.MpsManage
{
	/// <summary>
	/// mpsquery_right 的摘要说明.
	/// </summary>
	public class mpsquery_right : System.Web.UI.Page
	{
		/// <summary>
		/// These objects are created per request. PrepareSqlOperation must run before PlanTable,
		/// because it sets the connection string and attaches the commands to the adapter.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new SqlConnection(); 
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
		protected System.Data.DataSet theDataSet = new DataSet();
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//开始编写代码//
			PrepareSqlOperation();
			//构造数据集//
			if(PlanTable()== -1)
				return;
			//网页被首次访问时//
			if (!IsPostBack)
				
			{
				// On the first request all fetched rows are bound even when no event is pending.
				ShowAll();
			}
	
			// Each handled event is cleared from Session so it acts only once. A value not in the
			// switch is left in place.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{

					case "ShowAll":
						//基本信息浏览//
						ShowAll();	
						Session["Event"] = null;
						break;		
					case "Search":
						//查找个满足条件的数据//
						ShowSearchResult();
						Session["Event"] = null;
						break;	
					case "Filter":
						Session["Event"] = null;
						break;		
					case "Print":
						Session["Event"] = null;
						// Print reads theDataGrid's columns, which Init built from ShowFields, so
						// fields removed in the setup dialog are left out of the print layout.
						Print(DataGridPro1.theDataGrid);
						break;		
					case "Output":	
						Output();
						Session["Event"] = null;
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
			this.Init += new System.EventHandler(this.mpsquery_right_Init);
		}
		#endregion

		private void PrepareSqlOperation()
		{
			//数据库连接//
	
			theSqlConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

			//附初值//
			theSqlSelectCommand.Connection=theSqlConnection;
			theSqlInsertCommand.Connection=theSqlConnection;
			theSqlDeleteCommand.Connection=theSqlConnection;
			theSqlUpdateCommand.Connection=theSqlConnection;

			theSqlDataAdapter.SelectCommand=theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand=theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand=theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand=theSqlUpdateCommand;
		}
	
		/// <summary>
		/// Builds the SELECT text and fills the table. Returns 0 on success. When Fill throws it
		/// shows an alert and returns -1, and Page_Load then stops before binding anything. The
		/// base WHERE clause always holds, so every filter is appended with AND.
		/// </summary>
		private int PlanTable()
		{
		
			//查询语句//
			theSqlSelectCommand.CommandText = "SELECT 计划管理_主生产计划.物料编号, 物料档案_基本档案.商品代码, 物料档案_基本档案.物料名称, 计划管理_主生产计划.需求日期, 计划管理_主生产计划.生产预测, 计划管理_主生产计划.客户订单, "+
		" 计划管理_主生产计划.毛需求量, 计划管理_主生产计划.预计可用量, "+
		" 计划管理_主生产计划.净需求量, 计划管理_主生产计划.MPS计划, 计划管理_主生产计划.可承诺量, 计划管理_主生产计划.状态 "+
		" FROM 计划管理_主生产计划 INNER JOIN "+
		"   物料档案_基本档案 ON "+
		"   计划管理_主生产计划.物料编号 = 物料档案_基本档案.物料编号 "+
		" WHERE 计划管理_主生产计划.物料编号 IS NOT NULL ";

			// The range values are passed as string parameters rather than joined into the text. A
			// row must fall inside both the ID range and the date range, with both ends inclusive.
			if(Session["Condition"]!=null)
			{
				theSqlSelectCommand.CommandText = theSqlSelectCommand.CommandText + " AND 计划管理_主生产计划.物料编号 >= @StartID";
				// Session["Condition"] must hold all five keys, because a missing key makes
				// ToString throw outside the try block.
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@StartID", ((Hashtable)Session["Condition"])["StartID"].ToString()));
				theSqlSelectCommand.CommandText = theSqlSelectCommand.CommandText + " AND 计划管理_主生产计划.物料编号 <= @EndID";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@EndID", ((Hashtable)Session["Condition"])["EndID"].ToString()));
				theSqlSelectCommand.CommandText = theSqlSelectCommand.CommandText + " AND 计划管理_主生产计划.需求日期 >= @StartDate";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@StartDate", ((Hashtable)Session["Condition"])["StartDate"].ToString()));
				theSqlSelectCommand.CommandText = theSqlSelectCommand.CommandText + " AND 计划管理_主生产计划.需求日期 <= @EndDate";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@EndDate", ((Hashtable)Session["Condition"])["EndDate"].ToString()));
				// The 计划员 filter is added only for a non-blank UserID. A blank box returns rows
				// for every value of that column.
				if(((Hashtable)Session["Condition"])["UserID"].ToString().Trim()!="")
				{
					theSqlSelectCommand.CommandText = theSqlSelectCommand.CommandText + " AND 物料档案_基本档案.计划员 = @UserID";
					theSqlSelectCommand.Parameters.Add(new SqlParameter("@UserID", ((Hashtable)Session["Condition"])["UserID"].ToString().Trim()));
				}
			}
			// Rows come back ordered by ID and then date. A sort field from Session is applied
			// later in the DataView.
			theSqlSelectCommand.CommandText += " ORDER BY 计划管理_主生产计划.物料编号, 计划管理_主生产计划.需求日期 ";

			try
			{
				theSqlDataAdapter.Fill(theDataSet,"计划管理_主生产计划");

		
			}
			catch
			{
				JSUtil.Alert(this,"[计划管理_主生产计划]取数据不成功,请和系统管理员联系");
				return -1;
			}	
			return 0;
		}

		/// <summary>
		/// Binds all fetched rows without a row filter. Session["OrderField"], set by the setup
		/// dialog, becomes the view's sort expression; when it is null the query order is kept.
		/// </summary>
		private void ShowAll()
		{

			string strSort=null;
			if(Session["OrderField"]!=null)
			{
				strSort	=	Session["OrderField"].ToString().Trim();
			}

			//创建数据视图//
			DataView aDataView=new DataView (theDataSet.Tables["计划管理_主生产计划"],null,strSort,DataViewRowState.CurrentRows);

			//将数据源与控件绑定//
			DataGridPro1.DataSource=aDataView;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Filters the already-fetched rows in memory with a DataView row filter. The search text
		/// in Session["EventArg"] is escaped by FormatSpecialString and matched as a substring
		/// against every column converted to string, and a row matching any column is kept.
		/// Example: the text A1 gives clauses such as Convert(物料编号,'System.String') like '*A1*'
		/// joined by or. Without EventArg every row is shown.
		/// </summary>
		private void ShowSearchResult()
		{
			//查询语句//
			string strFilter;
			if (Session["EventArg"] != null)
			{
				strFilter="Convert(物料编号,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strFilter= strFilter + " or " + "Convert(商品代码,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strFilter= strFilter + " or " + "Convert(物料名称,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strFilter= strFilter + " or " + "Convert(需求日期,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strFilter= strFilter + " or " + "Convert(生产预测,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strFilter= strFilter + " or " + "Convert(客户订单,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strFilter= strFilter + " or " + "Convert(毛需求量,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strFilter= strFilter + " or " + "Convert(预计可用量,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strFilter= strFilter + " or " + "Convert(净需求量,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strFilter= strFilter + " or " + "Convert(MPS计划,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strFilter= strFilter + " or " + "Convert(可承诺量,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
				strFilter= strFilter + " or " + "Convert(状态,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString().Trim()) + "*'";
			}
			else
			{
				strFilter= null;
			}
			
			//定义排序字符串//
			string strSort=null;
			if(Session["OrderField"]!=null)
			{
				strSort= Session["OrderField"].ToString();
			}
			//创建数据视图//
			DataView aDataView=new DataView (theDataSet.Tables["计划管理_主生产计划"],strFilter,strSort,DataViewRowState.CurrentRows);
			//将数据源与控件绑定//
			DataGridPro1.DataSource=aDataView;
			DataGridPro1.DataBind();
			// The table is removed only after DataBind has read its rows through the view.
			theDataSet.Tables.Remove("计划管理_主生产计划");

		}

		/// <summary>
		/// Passes the grid's current source table to another page through Session["dtOutputSrc"],
		/// renamed to the query's table name. It then writes an inline script into the response
		/// that opens the common frame page as a modal dialog, with a URL-encoded title and
		/// Output.aspx as its source.
		/// </summary>
		private void Output()
		{
			System.Data.DataTable aDataTable=DataGridPro1.GenSourceTable();
			aDataTable.TableName="计划管理_主生产计划";
			Session["dtOutputSrc"]=aDataTable;
			string sJavaScript="<script language=javascript>";
			//如果在框架中//
			sJavaScript+="window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			sJavaScript+="</script>";			

			Response.Write(sJavaScript);
		}

		/// <summary>
		/// Builds one col element string per visible grid column, in column order, and joins them
		/// with "+" into a JavaScript expression assigned to SetColWidth. nCount counts the filled
		/// slots so Join skips the empty ones. Example: with three columns and the middle one
		/// hidden, the result is "&lt;col colKey='A' .../&gt;"+"&lt;col colKey='C' .../&gt;". Every
		/// column gets the same width of 100.
		/// </summary>
		private void Print(DataGrid theDataGrid)
		{
			string sJavaScript="<script language=javascript>";
			DataGridColumn aDataGridColumn;
			string[] strArrayStr=new string[theDataGrid.Columns.Count];
			int nCount=0;
			for(int i=0;i<theDataGrid.Columns.Count;i++)
			{
				aDataGridColumn=theDataGrid.Columns[i];
				if(aDataGridColumn.Visible)
				{
					strArrayStr[nCount++]="\"<col colKey='" + aDataGridColumn.HeaderText +  "' colWidth='100' colSelect='block'/>\"";
				}
			}

			string strResult=String.Join("+",strArrayStr,0,nCount);
			//JavaScript代码
			sJavaScript+="SetColWidth=" + strResult + ";\n";
			sJavaScript+="title1=\"计划管理_主生产计划\";\n";
			sJavaScript+="Print(\"计划管理_主生产计划\");";
			sJavaScript+="</script>";
			this.RegisterStartupScript("_print",sJavaScript);
		}

		/// <summary>
		/// On the first request this clears the Session keys shared by the grid and the setup
		/// dialog. It seeds AllFields and ShowFields with the same twelve names, which match the
		/// query's result columns. The first name becomes KeyField, which the setup dialog requires
		/// to stay shown. An empty NoOrderFields lets every column be sorted on.
		/// </summary>
		private void mpsquery_right_Init(object sender, System.EventArgs e)
		{
			//开始编码编码(不要删除这条注释,为模板代码生成器保留代码插入点)//
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");  //选中行
				Session.Remove("AllFields");          //所有字段
				Session.Remove("ShowFields");         //显示字段
				Session.Remove("KeyField");           //关键字段
				Session.Remove("OrderField");         //根据字段排序
				Session.Remove("NoOrderFields");      //不能根据其排序的字段		

				string [] strAllFields=new string[12]{"物料编号", "商品代码", "物料名称", "需求日期", "生产预测", "客户订单", "毛需求量", "预计可用量", "净需求量", "MPS计划", "可承诺量", "状态"};

				Session.Add("AllFields",strAllFields);

				Session.Add("ShowFields",strAllFields);


				Session.Add("KeyField",strAllFields[0]); 

				Session.Add("NoOrderFields","");
		
				DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			}

			//初始化dataGrid控件//
			BoundColumn aBoundColumn;
			// This runs on every request, so the grid's columns always follow the current
			// ShowFields order. Each name is both header and data field, so it must match a column
			// name in the query.
			string[] strShowFields=(string[])Session["ShowFields"];
			for(int i=0;i<=strShowFields.GetUpperBound(0);i++)
			{
				aBoundColumn=new BoundColumn();
				aBoundColumn.HeaderText=strShowFields[i];
				aBoundColumn.DataField=strShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(aBoundColumn);
			}
		}
		/// <summary>
		/// Escapes text for a DataView LIKE pattern. Special characters are wrapped in brackets so
		/// they match literally, and a single quote is doubled so it stays inside the quoted
		/// literal. The ']' step must run first, because every later bracket-wrapping step adds ']'
		/// characters that it would otherwise rewrite. Example: a*b'c becomes a[*]b''c.
		/// </summary>
		protected string FormatSpecialString(string SpecialString)
		{
			System.Text.StringBuilder strNew=new System.Text.StringBuilder();
			strNew.Append(SpecialString);

			///把']'替换掉///
			strNew.Replace("]","?");

			strNew.Replace("[","[[]");
			strNew.Replace("~","[~]");
			strNew.Replace("(","[(]");
			strNew.Replace(")","[)]");
			strNew.Replace("#","[#]");
			strNew.Replace("\\","[\\]");
			strNew.Replace("/","[/]");
			strNew.Replace("=","[=]");
			strNew.Replace(">","[>]");
			strNew.Replace("<","[<]");
			strNew.Replace("+","[+]");
			strNew.Replace("-","[-]");
			strNew.Replace("*","[*]");
			strNew.Replace("%","[%]");
			strNew.Replace("&","[&]");
			strNew.Replace("|","[|]");
			strNew.Replace("^","[^]");
			strNew.Replace("'","''");
			strNew.Replace("\"","[\"]");
			strNew.Replace("\\n","[\\n]");
			strNew.Replace("\\t","[\\t]");
			strNew.Replace("\\r","[\\r]");
			return strNew.ToString();
		}
	}
}
