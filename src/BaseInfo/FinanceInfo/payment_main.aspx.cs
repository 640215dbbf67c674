/*
 * Lists the 基础信息_付款条件 table in a DataGridPro grid and refreshes it in response to events that
 * other frames and dialogs post through Session. On the first request payment_main_Init stores the
 * field lists in Session. On every request it adds one bound column per shown field. Page_Load
 * then loads all rows, or on a postback runs the handler named by Session["Event"]. Row selection
 * writes the key values to Session["DataGridSelection"] and resubmits the top frame.
 */
using System;
using System.Data;
using System.Data.SqlClient; 
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;


namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// payment_main 的摘要说明。
	/// </summary>
	public class payment_main : System.Web.UI.Page
	{
		//显示一般的Datagrid（未格式化结果）
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}

		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			

			if( Session["uid"]==null || Session["uid"].ToString() =="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// The selection handler is attached on every request, since the subscription lives
			// only as long as this page instance.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			if(!IsPostBack)
			{
                UIUtil.ResetDataGridColumnWidth(this.DataGridPro1, 33);
				ShowAll(); 
			}
			else
			{
				if(Session["Event"]==null)
				{}
				else
				{
					// Each handled event is cleared after use, so a later postback does not repeat
					// it; an unrecognised value is left in Session.
					switch (Session["Event"].ToString())
					{
						case "ShowAll":
							ShowAll();
							Session["Event"]=null;
							break;

						case  "Search":
							ShowSearchResult();
							Session["Event"]=null;
							break;

						// Set by the OK button of payment_filter_frame, with the clause in
						// Session["EventArg"].
						case  "Filter":
							ShowFilterResult();
							Session["Event"]=null;
							break;

						case  "Print":
							Session["Event"]=Session["Event"]=null;
							this.Print(this.DataGridPro1.theDataGrid);
							break;

						case  "Output":
							this.Output();
							Session["Event"]=null;
							break;
	
						default:
							break;
					}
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
			this.Init += new System.EventHandler(this.payment_main_Init);

		}
		#endregion

		protected System.Data.SqlClient.SqlConnection sqlConnection1=
			new System.Data.SqlClient.SqlConnection(
			System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		//显示所有
		private void ShowAll()
		{
			// A null field list shows the Info(1514) message and leaves the grid unbound.
			string[] ShowFields=(string[])Session["ShowFields"];
			if(ShowFields==null)
			{
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1514));
				return;
			}
			SqlCommand myCommand = new SqlCommand();

			// For example, fields {A, B, C} give select A,B,C from 基础信息_付款条件, followed by order by
			// and the stored OrderField when one exists.
			myCommand.CommandText="select " + ShowFields[0];
			for(int i=1;i<=ShowFields.GetUpperBound(0);i++)
			{
				myCommand.CommandText+=","+ShowFields[i];
			}
			myCommand.CommandText+=" from 基础信息_付款条件";

			if(Session["OrderField"]!=null)
			{
				myCommand.CommandText+=" order by " + Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			myCommand.Connection = sqlConnection1;
			SqlDataReader dr=myCommand.ExecuteReader();


			ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close();
		}

		//显示搜索结果
		private void ShowSearchResult()
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;

			string[] ShowFields=(string[])Session["ShowFields"];
			if(ShowFields==null)
			{
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1514));
				return;
			}
			myCommand.CommandText="select " + ShowFields[0];
			for(int i=1;i<=ShowFields.GetUpperBound(0);i++)
			{
				myCommand.CommandText+=","+ShowFields[i];
			}
			myCommand.CommandText+=" from 基础信息_付款条件 ";

			// Every shown field is matched against the same parameter and the tests are joined
			// with OR. For fields A and B and search text 30 this gives where A like @EventArg or
			// B like @EventArg, with @EventArg set to %30%.
			myCommand.CommandText+="where " + ShowFields[0]
				+" like @EventArg ";
			for(int i=1;i<=ShowFields.GetUpperBound(0);i++)
			{
				myCommand.CommandText+="or " + ShowFields[i]
					+" like @EventArg ";
			}
			myCommand.Parameters.Add(new SqlParameter("@EventArg", "%" + Session["EventArg"].ToString() + "%"));
			if(Session["OrderField"]!=null)
			{
				myCommand.CommandText+=" order by " + Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			SqlDataReader dr=myCommand.ExecuteReader();


			ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close();

		}

		//显示过滤结果
		private void ShowFilterResult()
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;

			string[] ShowFields=(string[])Session["ShowFields"];
			if(ShowFields==null)
			{
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1514));
				return;
			}
			myCommand.CommandText="select " + ShowFields[0];
			for(int i=1;i<=ShowFields.GetUpperBound(0);i++)
			{
				myCommand.CommandText+=","+ShowFields[i];
			}
			myCommand.CommandText+=" from 基础信息_付款条件 ";

			// DBUtil.ParameterizeFilter receives the stored clause text and the command, and the
			// text it returns is appended after where.
			myCommand.CommandText+="where " + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),myCommand);

			if(Session["OrderField"]!=null)
			{
				myCommand.CommandText+=" order by " + Session["OrderField"].ToString();
			}
			sqlConnection1.Open();

			SqlDataReader dr;
			try
			{
				// A clause that fails to run shows the Info(1515) message and returns without
				// binding the grid.
				dr=myCommand.ExecuteReader();

			}
			catch
			{
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1515));
				sqlConnection1.Close();
				return;
			}
			ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close();
		
		}
		//数据输出
		private void Output()
		{
			// The grid's source table is handed to Output.aspx through Session["dtOutputSrc"]. The
			// script written into the response opens that page in a modal dialog inside
			// CommonPage/Frame.aspx.
			System.Data.DataTable dtOutputSrc=DataGridPro1.GenSourceTable();
			dtOutputSrc.TableName = "基础信息_付款条件";
			Session["dtOutputSrc"]=dtOutputSrc;
			
			string scriptString = "<script language=javascript>";
			scriptString += "window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			scriptString += "</script>";
			Response.Write(scriptString);		
		}
		
		//打印
		private void Print(DataGrid theDataGrid)
		{
			string scriptString1 = "<script language=javascript>";
		
			System.Web.UI.WebControls.DataGridColumn myDataGridColumn;
			//数组保存可见的表头，数组大小初始化为数据列表的列数
			string[] asVisibleColumn=new string[theDataGrid.Columns.Count];
			int nVisibleCell=0;
			for(int i=0;i<theDataGrid.Columns.Count;i++)
			{
				myDataGridColumn=theDataGrid.Columns[i];
				if(myDataGridColumn.Visible==true)
				{
					// Each visible column becomes a quoted col element with a fixed width of 100.
					// The array is sized for all columns, and only its first nVisibleCell entries
					// are filled.
					asVisibleColumn[nVisibleCell++]="\"<col colKey='"+myDataGridColumn.HeaderText+"' colWidth='100' colSelect='block'/>\"";
				}
			}
			// The entries are joined with + into one script expression, so headers X and Y give
			// "<col colKey='X' …/>"+"<col colKey='Y' …/>".
			string ss=String.Join("+",asVisibleColumn,0,nVisibleCell);
			
			scriptString1 += "SetColWidth="+ss+";\n";
			scriptString1 += "title1=\"基础信息_付款条件\";\n";
			scriptString1 += "Print(\"基础信息_付款条件\");";

			scriptString1 += "</script>";

			// Registered under the key _print, the script assigns SetColWidth and title1 and then
			// calls the client-side Print function.
			RegisterStartupScript("_print", scriptString1);

		}

		private void DataGridPro1_OnSelectionChanged
			(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// With nothing selected, the stored selection is removed and the payment_top form in
			// the top frame is still resubmitted so it sees the change.
			if(DataGridPro1.SelectedItemCount==0)
			{

				Session.Remove("DataGridSelection");				
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].payment_top");

				return;
			}

			// Holds the key-column cell text of each selected row.
			string[] DataGridSelection=new String[DataGridPro1.SelectedItemCount];

			//取datagrid中主关键字的那一列的编号
			int iKeyField=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());

		
			int iSelectedItemIndex;
			// The first selected row comes from GetFirstSelectedItemIndex and each later one from
			// GetNextSelectedItemIndex, making SelectedItemCount - 1 further calls in all.
			iSelectedItemIndex=DataGridPro1.GetFirstSelectedItemIndex();
			DataGridSelection[0]
				= ((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[iSelectedItemIndex]).Cells[iKeyField].Text;

		
			for(int i=1;i<=DataGridSelection.GetUpperBound(0);i++)
			{
				int iNextSelectedItemIndex;
				iNextSelectedItemIndex=DataGridPro1.GetNextSelectedItemIndex();
				DataGridSelection[i]
					= ((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[iNextSelectedItemIndex]).Cells[iKeyField].Text;
			}

			// Session.Add overwrites any earlier selection, and the top frame is then resubmitted
			// to pick it up.
			Session.Add("DataGridSelection",DataGridSelection);
			JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].payment_top");

		}

		//初始化字段并生成数据列
		private void payment_main_Init(object sender, System.EventArgs e)
		{
			// Only the first request resets the Session keys. It stores the eleven fields as both
			// all and shown fields, with the first as key field and no excluded sort fields.
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");


					string[] sAllFields={"付款条件编号","付款条件名称","信用天数","优惠天数1","优惠率1","优惠天数2","优惠率2","优惠天数3","优惠率3","优惠天数4","优惠率4"};

					//返回用于显示的所有字段
					Session.Add("AllFields",sAllFields);

					//返回用于显示的字段
					Session.Add("ShowFields",sAllFields);

					//返回用于记录的主关键字段
					Session.Add("KeyField",sAllFields[0]);

					//不能用于排序的字段
					Session.Add("NoOrderFields","");
		

				//改变数据列表的宽度
				this.DataGridPro1.Align=DataGridPro.GridAlign.Full;
			}

			// Runs on every request, so before binding the grid has one bound column per shown
			// field, whose header and data field are both the field name.
			string[] ShowFields=(string[])Session["ShowFields"];
			if(ShowFields==null)
			{
				return;
			}
			for(int i=0;i<=ShowFields.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn column
						=new System.Web.UI.WebControls.BoundColumn ();

				column.HeaderText=ShowFields[i];
				column.DataField=ShowFields[i];

				DataGridPro1.theDataGrid.Columns.Add(column);
			}

		}
	}
}
