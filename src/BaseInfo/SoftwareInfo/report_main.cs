/*
 * An ASP.NET page that lists rows of one fixed table in a DataGridPro grid, with the query shaped
 * by session values. On the first request, report_main_Init resets the session keys and seeds the
 * field list, and Page_Load then shows every row. On a postback, Page_Load reads Session["Event"]
 * and runs one of show-all, search, filter, print or output, then clears that value. Each query
 * method builds its select list from ShowFields, appends an order by from OrderField when set, and
 * hands an open reader to ShowDataGrid. Row selection writes the chosen key values to
 * DataGridSelection and submits the form in the top frame.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Web;
using System.Web.Caching;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace brametra.BaseInfo.SoftwareInfo
{
	/// <summary>
	/// report_main 的摘要说明。
	/// </summary>
	public class report_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro  DataGridPro1;
		/// <summary>
		/// One connection per page instance, opened and closed around each query, with its string
		/// read from the BrametraSqlConnectionString app setting.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] );


		/// <summary>
		/// Clears the columns and adds one bound column per reader field, using the field name as
		/// both header and data field, so the grid matches whatever select list ran. It binds the
		/// reader directly, so callers close the reader only after this returns.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.theDataGrid.Columns.Clear();

			for(int ifcount=0;ifcount<dreader.FieldCount;ifcount++){				
				BoundColumn thecol=new BoundColumn();
				thecol.HeaderText =dreader.GetName(ifcount);
				thecol.DataField=dreader.GetName(ifcount);
				thecol.Visible=true;
				DataGridPro1.theDataGrid.Columns.Add(thecol );
			}
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}

		private void ShowAll()
		{
			
			// Casting a null session value to string[] gives null rather than throwing, so the
			// null check below still catches a missing list.
			string[] FieldsToShow =(string[])Session["ShowFields"];
			SqlCommand thecommand = new SqlCommand();
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			// With fields {A,B,C}, GetUpperBound(0) is 2, so the loop appends ",B" and ",C",
			// giving "select A,B,C". An empty array fails here at index 0.
			thecommand.CommandText="select "+FieldsToShow [0];


			for(int i=1;i<=FieldsToShow.GetUpperBound(0);i++)
			{
				thecommand.CommandText=thecommand.CommandText+","+FieldsToShow [i];
			}
			
			thecommand.CommandText=thecommand.CommandText+" from 系统数据_报表文件";
			// The order by is appended after the from clause, and only when OrderField is set.
			if(Session["OrderField"]!=null)
			{
				thecommand.CommandText=thecommand.CommandText+" order by "+Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			thecommand.Connection=sqlConnection1;
			SqlDataReader thereader=thecommand.ExecuteReader();
			ShowDataGrid(thereader);
			
			thereader.Close();
			sqlConnection1.Close();
		}

		private void ShowSearchResult()
		{
			//功能：弹出搜索界面，查询符合要求的记录。


			SqlCommand thecommand = new SqlCommand();
			thecommand.Connection=sqlConnection1;

			if(Session["ShowFields"]==null){
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}

			string[] FieldsToShow =(string[])Session["ShowFields"];
			thecommand.CommandText="select "+FieldsToShow [0];


			for(int i=1;i<=FieldsToShow.GetUpperBound(0);i++)
			{
				thecommand.CommandText=thecommand.CommandText+","+FieldsToShow [i];
			}
			
			thecommand.CommandText=thecommand.CommandText+" from 系统数据_报表文件 ";
			// The search text is wrapped in % so that like matches a substring, turning "abc" into
			// "%abc%". The one parameter is reused in every clause, and Session["EventArg"] must
			// be non-null or ToString throws.
			thecommand.Parameters.Add(new SqlParameter("@EventArg","%" + Session["EventArg"].ToString () +"%"));
			// The shown fields are joined with or, so a row matches when any field contains the
			// text.
			thecommand.CommandText+= "where " + FieldsToShow [0] + " like @EventArg ";
			for(int i=1;i<=FieldsToShow.GetUpperBound(0);i++)
			{
				thecommand.CommandText+="or " + FieldsToShow [i] + " like @EventArg ";
			}

			if(Session["OrderField"]!=null)
			{
				thecommand.CommandText=thecommand.CommandText+" order by "+Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			SqlDataReader thereader=thecommand.ExecuteReader();
			ShowDataGrid(thereader);
			
			thereader.Close();
			sqlConnection1.Close();
		}

		private void ShowFilterResult()
		{
			//功能：弹出筛选界面，查询符合要求的记录。


			SqlCommand thecommand = new SqlCommand();
			thecommand.Connection=sqlConnection1;

			if(Session["ShowFields"]==null){
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}

			string[] FieldsToShow =(string[])Session["ShowFields"];
			thecommand.CommandText="select "+FieldsToShow [0];


			for(int i=1;i<=FieldsToShow.GetUpperBound(0);i++)
			{
				thecommand.CommandText=thecommand.CommandText+","+FieldsToShow [i];
			}
			
			thecommand.CommandText=thecommand.CommandText+" from 系统数据_报表文件 ";
			// ParameterizeFilter receives the command so it can add parameters to it. Its returned
			// text becomes the where clause.
			thecommand.CommandText=thecommand.CommandText+"where " +DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),thecommand);

			if(Session["OrderField"]!=null)
			{
				thecommand.CommandText=thecommand.CommandText+" order by "+Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			SqlDataReader thereader ;

			// Only ExecuteReader is guarded, because a malformed filter fails there. On failure
			// the connection is closed and an alert is shown instead of binding the grid.
			try
			{
				thereader=thecommand.ExecuteReader();
			}
			catch
			{
				sqlConnection1.Close();
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}
			ShowDataGrid(thereader);
			
			thereader.Close();
			sqlConnection1.Close();
		}

		private void Output()
		{
			//功能：将当前表格数据存储到Session对象，然后显示对话框，选择输出格式和存储位置

			System.Data.DataTable thetable=DataGridPro1.GenSourceTable();
			thetable .TableName ="系统数据_报表文件";
			// The grid's current data is kept in session under dtOutputSrc, and a modal dialog is
			// then opened by script written straight into the response.
			Session["dtOutputSrc"]=thetable ;

			string script="<script language=javascript>";
			script+="window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle="+
				Server.UrlEncode("数据输出")+
				"&sSrc=Output.aspx\", \"dialogArguments\", "+
				"\"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;"+
				"unadorned:yes;resizable:yes;status:no\");";
			script+="</script>";

			Response.Write(script);


		}

		private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
		{
			
			//功能：网页打印可见字段

			string script="<script language=javascript>";

			System.Web.UI.WebControls.DataGridColumn gridcol;
			string[] strarr=new string[theDataGrid.Columns.Count];
			// Counts the visible columns and points at the next free slot, so strarr fills without
			// gaps and Join uses only that many entries. With three columns and the middle one
			// hidden, two entries are joined with "+".
			int intHasValueCOl=0;
			for(int i=0;i<theDataGrid.Columns.Count ;i++)
			{
				gridcol=(theDataGrid.Columns[i] as System.Web.UI.WebControls.DataGridColumn);
				string strColKey=gridcol .HeaderText .ToString() ;
				if ( gridcol.Visible )
				{
					strarr[intHasValueCOl++]="\"<col colKey='" + strColKey + "' colWidth='100' colSelect='block'/>\"";
				}
			}

			string strcols;
			strcols=string.Join("+",strarr,0,intHasValueCOl);

			script=script + "SetColWidth=" + strcols +";\n";
			
			script=script+"title1=\"系统数据_报表文件\";\n";
			script=script+"Print(\"系统数据_报表文件\");";

			script=script+"</script>";
			// Registered as a startup script under the key "_print", so it runs once the page has
			// loaded.
			RegisterStartupScript("_print",script);
		}

		private void DataGridEX1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string mySelection ;
			// A value of -1 means no row is selected. In that case the stored selection is dropped
			// before the top frame's form is submitted.
			int nFirstSelectedIndex=DataGridPro1.GetFirstSelectedItemIndex();
			switch(nFirstSelectedIndex)
			{
				case -1:// 没有被选择的行
					Session.Remove("DataGridSelection");
					
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].report_top");
					break;

				default:
					// Finds the key column's index from KeyField, then takes that cell from the
					// first selected row and from each further row until GetNextSelectedItemIndex
					// returns -1. For keys "a" and "b" the result is "a,b".
					int colKeyWord = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
					mySelection=((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[nFirstSelectedIndex]).Cells[colKeyWord].Text;
					int i;
					for(i=DataGridPro1.GetNextSelectedItemIndex();i!=-1;i=DataGridPro1.GetNextSelectedItemIndex())
					{
						mySelection +="," + ((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[colKeyWord].Text;
					}

					// Session.Add replaces any earlier value stored under the same key.
					Session.Add("DataGridSelection",mySelection);
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].report_top");
					break;
			}
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A request without a user id is redirected to the login page, and Response.End stops
			// further processing.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// The selection handler is attached on every request, because delegate wiring does not
			// survive a postback.
			DataGridPro1.functionSelectedIndexChangedEventHandler  += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler (DataGridEX1_OnSelectionChanged);
			if(!IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,24);
				ShowAll();
			}
			else
			{
				// Each case clears Event, so a later postback does not repeat the action.
				if(Session["Event"]!=null)
				{
					switch( Session["Event"].ToString() )
					{
						case "ShowAll":
							this.ShowAll();
							Session["Event"]=null;
							break;
						case "Search":
							this.ShowSearchResult();
							Session["Event"]=null;
							break;
						case "Filter":
							this.ShowFilterResult();
							Session["Event"]=null;
							break;
						case "Print":
							Session["Event"]=null;
							Print(DataGridPro1.theDataGrid);
							break;
						case "Output":
							Output();
							Session["Event"]=null;
							break;
					}
				}
			}
		}



		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// base.OnInit raises Init, so report_main_Init runs here after InitializeComponent has
			// wired it.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    

			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.report_main_Init);
		}
		#endregion

		/// <summary>
		/// Runs before Page_Load. On the first request it removes the old keys and seeds three
		/// fields as both the full and the shown list, with the first field as the key. On every
		/// request it adds a bound column per shown field, so the grid has columns on postbacks
		/// too; ShowDataGrid rebuilds them whenever a query runs.
		/// </summary>
		private void report_main_Init(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!Page.IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				string[] allField=new string[3];
				allField[0]="报表文件";
				allField[1]="报表名称";
				allField[2]="调用文件";

				Session.Add("AllFields",allField);
				Session.Add("ShowFields",allField);

				Session.Add("KeyField",allField[0]);
				Session.Add("NoOrderFields","");


				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;


			}

			string[] FieldsToShow =(string[])Session["ShowFields"];
			for(int i=0;i<=FieldsToShow.GetUpperBound(0);i++)
			{
				BoundColumn thecol =new BoundColumn();
				thecol.HeaderText =FieldsToShow [i];
				thecol.DataField=FieldsToShow [i];
				DataGridPro1.theDataGrid.Columns.Add(thecol );
			}
		

		}
	}
}
