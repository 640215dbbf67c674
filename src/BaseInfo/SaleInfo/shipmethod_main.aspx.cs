/*
 * Lists the rows of the 基础信息_发运方式 table in a DataGridPro grid and acts on commands that other
 * frames leave in session state. On the first request, shipmethod_main_Init seeds the session
 * field lists, and on every request it adds one bound column per shown field, so the grid's
 * columns match the select list that the query methods build. Page_Load redirects when no uid is
 * in session. It then loads all rows on the first request, or on a postback dispatches
 * Session["Event"] to show-all, search, filter, print or output. Selecting rows writes their key
 * values to Session["DataGridSelection"] and resubmits the top frame's form.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.BaseInfo.SaleInfo
{
	/// <summary>
	/// 发运方式右上框架
	/// </summary>
	public class shipmethod_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Each query method opens this connection before executing and closes it after the reader
		/// is closed.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		/// <summary>
		/// The reader is consumed during DataBind, so it and the connection must still be open when
		/// this is called.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}

		private void ShowAll()
		{
			string[] ShowFields;
			int i;
			SqlCommand myCommand=new SqlCommand();
			// Without ShowFields the page shows an alert and the grid stays unbound.
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			
			ShowFields=(string[])Session["ShowFields"];
			myCommand.CommandText="select "+ShowFields[0];
			
			// GetUpperBound(0) is the last index, so this appends the second through last fields;
			// {"发运编号","发运名称"} gives "select 发运编号,发运名称".
			for (i=1;i<=ShowFields.GetUpperBound(0);i++)
			{
				myCommand.CommandText=myCommand.CommandText+","+ShowFields[i];
			}
			myCommand.CommandText=myCommand.CommandText+"  from 基础信息_发运方式 ";
			
			// The stored order text is appended as is; without it no order by clause is added.
			if (Session["OrderField"]!=null)
			{
				myCommand.CommandText=myCommand.CommandText+" order by "+Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			myCommand.Connection=sqlConnection1;
			SqlDataReader dreader=myCommand.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
			
		}

		private void ShowSearchResult()
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}

			SqlDataReader dreader;
			string[] ShowFields=(string[])Session["ShowFields"];
			myCommand.CommandText="select "+ShowFields[0];
			
			for (int i=1;i<=ShowFields.GetUpperBound(0);i++)
			{
				myCommand.CommandText=myCommand.CommandText+","+ShowFields[i];
			}
			myCommand.CommandText=myCommand.CommandText+" from 基础信息_发运方式 ";
			// Every shown field is tested against the same parameter and joined with or, so a row
			// matches when any column contains the text, e.g. "where 发运编号 like @EventArg or 发运名称
			// like @EventArg".
			myCommand.CommandText+="where "+ShowFields[0]+" like @EventArg ";
			
			for (int i=1;i<=ShowFields.GetUpperBound(0);i++)
			{
				myCommand.CommandText+="or "+ShowFields[i]+" like @EventArg ";
			}
			// The % wrapping makes this a contains match; Session["EventArg"] must be set before a
			// Search event is raised.
			myCommand.Parameters.Add("@EventArg",SqlDbType.NVarChar).Value="%"+Session["EventArg"].ToString()+"%";
			
			if (Session["OrderField"]!=null)
			{
				myCommand.CommandText=myCommand.CommandText+" order by "+Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			dreader=myCommand.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();		
			
		}

		private void ShowFilterResult()
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			
			SqlDataReader dreader;
			string[] ShowFields=(string[])Session["ShowFields"];
			myCommand.CommandText="select "+ShowFields[0];
			
			for (int i=1;i<=ShowFields.GetUpperBound(0);i++)
			{
				myCommand.CommandText=myCommand.CommandText+","+ShowFields[i];
			}
			myCommand.CommandText=myCommand.CommandText+" from 基础信息_发运方式 ";
			// The text returned for the filter string becomes the where clause of this command.
			myCommand.CommandText=myCommand.CommandText+"where "+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),myCommand);
			
			if (Session["OrderField"]!=null)
			{
				myCommand.CommandText=myCommand.CommandText+" order by "+Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			
			// Any execution failure is treated as a badly formed filter: the connection is closed,
			// an alert is shown and the grid is not rebound.
			try
			{
				dreader=myCommand.ExecuteReader();
			}
			catch
			{
				sqlConnection1.Close();
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}

			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();		
		}

		private void Output()
		{
			DataTable dt;
			// The grid's data is stored in Session["dtOutputSrc"] under the table name before a
			// modal dialog framing Output.aspx is opened.
			dt=DataGridPro1.GenSourceTable();
			dt.TableName="基础信息_发运方式";
			Session["dtOutputSrc"]=dt;
			string sWindowFeature="<script language=javascript>";
			sWindowFeature+="window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle="+
							Server.UrlEncode("数据输出")+"&sSrc=Output.aspx"+"\", \""+
							"dialogArguments\", \""+
							"dialogHeight:300px;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;"+
							"status:no\");";			
			sWindowFeature+="</script>";
			// The script is written straight into the response stream rather than registered with
			// the page.
			Response.Write(sWindowFeature);
			
		}

		private void Print(DataGrid theDataGrid)
		{
			string strScript="<script language=javascript>";
			int iValid=0;
			DataGridColumn dgc;
			// The array is sized for all columns but only visible ones are filled; iValid counts
			// them, so with three columns and the second hidden, two entries are joined with "+"
			// into a JavaScript string concatenation.
			string[] arr_sCol=new string[theDataGrid.Columns.Count];
			for (int i=0;i<theDataGrid.Columns.Count;i++)
			{
				dgc=theDataGrid.Columns[i];
				if (dgc.Visible)
				{
					arr_sCol[iValid++]="\"<col colKey='"+dgc.HeaderText+"' colWidth='100' colSelect='block'/>\"";
				}
			}
			string colCollection=String.Join("+",arr_sCol,0,iValid);

			strScript+="SetColWidth="+colCollection+";\n";
			string HeadText="基础信息_发运方式";
			
			strScript+="title1=\""+HeadText+"\";\n";
			strScript+="Print(\""+HeadText+"\");";
			
			strScript+="</script>";
			// Registered under the key "_print", so the script appears once in the page.
			RegisterStartupScript("_print",strScript);

		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// An index of -1 means no row is selected, so the stored selection is removed but the
			// top frame is still resubmitted.
			int iFirstSelectRowIndex=DataGridPro1.GetFirstSelectedItemIndex();
			//shipmethod_top.aspx.cs中的CurrentChange检查Session["DataGridSelection"]
			if (iFirstSelectRowIndex==-1)
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].shipmethod_top");
				return;
			}
			string SelectedKeyValue;
			// The key column is found by the KeyField header, and each selected row's cell text is
			// collected; rows keyed 01 and 03 give "01,03".
			int indexKey=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
			SelectedKeyValue=((TableRow)DataGridPro1.theDataGrid.Items[iFirstSelectRowIndex]).Cells[indexKey].Text;
			
			int iNextSelectRowIndex=DataGridPro1.GetNextSelectedItemIndex();
			while (iNextSelectRowIndex!=-1)
			{
				SelectedKeyValue=SelectedKeyValue+","
					+((TableRow)DataGridPro1.theDataGrid.Items[iNextSelectRowIndex]).Cells[indexKey].Text;
				iNextSelectRowIndex=DataGridPro1.GetNextSelectedItemIndex();
			}
			Session.Add("DataGridSelection",SelectedKeyValue);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].shipmethod_top");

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
			this.ID="shipmethod_main";
			this.Load+=new System.EventHandler(this.Page_Load);
			this.Init+=new System.EventHandler(this.shipmethod_main_Init);

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// The handler is attached on every request because event subscriptions do not carry
			// over between postbacks.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			// 在此处放置用户代码以初始化页面
			if (!IsPostBack)
			{	
				// The return keeps a first request from reaching the event dispatch below.
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,37);
				ShowAll();
				return;
			}
			
			

			// Each handled case sets Event to null so a later postback, such as a row click, does
			// not repeat it; unmatched values stay in session.
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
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
						Session["Event"]=null;
						this.Print(DataGridPro1.theDataGrid);
						break;
					
					case "Output":
						Output();
						Session["Event"]=null;
						break;
					
				}
			}

		}
		/// <summary>
		/// Runs before Page_Load, so the columns exist before any query binds data.
		/// </summary>
		private void shipmethod_main_Init(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!IsPostBack)
			{
				// Keys from an earlier page are cleared, then both fields are shown, the first
				// becomes the key and NoOrderFields is empty.
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				string[] Fields=new string[]{"发运编号","发运名称"};
				Session.Add("AllFields",Fields);
				Session.Add("ShowFields",Fields);	
				Session.Add("KeyField",Fields[0]);
				Session.Add("NoOrderFields","");
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
				
			Session["Copy"]=null;
			

			BoundColumn myColumn;
			
			string[] ShowFields=(string[])Session["ShowFields"];
			// The null check lets the loop add no columns when ShowFields is missing from session.
			for (int i=0;ShowFields!=null && i<=ShowFields.GetUpperBound(0);i++)
			{
				myColumn=new BoundColumn();
				myColumn.HeaderText=ShowFields[i];
				myColumn.DataField=ShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(myColumn);
			}

		}
	}
}
