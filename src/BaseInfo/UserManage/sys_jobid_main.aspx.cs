/*
 * Lists rows of the 基础信息_岗位编号 table in a DataGridPro whose columns and queries come from Session
 * keys. On the first request, Init seeds "AllFields", "ShowFields" and "KeyField", and on every
 * request it adds one bound column per ShowFields entry. Page_Load shows all rows on the first
 * request; on a postback it dispatches on Session "Event", which pages such as the filter window
 * set, to show all, search, filter, print or export, and then clears the event. When rows are
 * selected, their key-column values are stored in Session "DataGridSelection" and the top frame is
 * submitted.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.BaseInfo.UserManage
{
	/// <summary>
	/// sys_jobid_main 的摘要说明。
	/// </summary>
	public class sys_jobid_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// The grid binds straight to the open reader, so callers must keep the reader and the
		/// connection open until this returns, and close them afterwards.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}

		private void ShowAll()
		{
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] ShowFields=(string[])Session["ShowFields"];
			SqlCommand tempCommand=new SqlCommand();
			// With ShowFields {"岗位编号","岗位名称"}, the loop gives "select 岗位编号,岗位名称 from 基础信息_岗位编号";
			// ShowFields needs at least one entry for index 0.
			tempCommand.CommandText="select "+ShowFields[0];
			for (int i=1;i<=ShowFields.GetUpperBound(0);i++)
			{
				tempCommand.CommandText+=","+ShowFields[i];
			}
			tempCommand.CommandText+=" from 基础信息_岗位编号";
			// Init removes "OrderField" on the first request, so no ordering is applied unless
			// something else sets it.
			if (Session["OrderField"]!=null)
			{
				tempCommand.CommandText=tempCommand.CommandText+" order by "+Session["OrderField"].ToString();
			}
			this.sqlConnection1.Open();
			tempCommand.Connection=this.sqlConnection1;
			SqlDataReader sqlReader=tempCommand.ExecuteReader();
			this.ShowDataGrid(sqlReader);
			sqlReader.Close();
			this.sqlConnection1.Close();
		}

		private void ShowSearchResult()
		{
			SqlCommand tempCommand=new SqlCommand();
			tempCommand.Connection=this.sqlConnection1;
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] ShowFields=(string[])Session["ShowFields"];
			tempCommand.CommandText="select "+ShowFields[0];
			for (int i=1;i<=ShowFields.GetUpperBound(0);i++)
			{
				tempCommand.CommandText+=","+ShowFields[i];
			}
			tempCommand.CommandText+=" from 基础信息_岗位编号 ";
			// Every shown column is tested against the same @SearchText with OR; for EventArg
			// "abc" the query reads "where 岗位编号 like @SearchText or 岗位名称 like @SearchText" with
			// @SearchText = "%abc%".
			tempCommand.CommandText=tempCommand.CommandText+"where "+ShowFields[0]+" like @SearchText ";
			for (int i=1;i<=ShowFields.GetUpperBound(0);i++)
			{
				tempCommand.CommandText=tempCommand.CommandText+"or "+ShowFields[i]+" like @SearchText ";
			}
			// "EventArg" must be set when the event is "Search", because a null here throws before
			// the query runs.
			tempCommand.Parameters.Add(new SqlParameter("@SearchText","%"+Session["EventArg"].ToString()+"%"));
			if (Session["OrderField"]!=null)
			{
				tempCommand.CommandText=tempCommand.CommandText+" order by "+Session["OrderField"].ToString();
			}
			this.sqlConnection1.Open();
			SqlDataReader sqlReader=tempCommand.ExecuteReader();
			this.ShowDataGrid(sqlReader);
			sqlReader.Close();
			this.sqlConnection1.Close();
		}

		private void ShowFilterResult()
		{
			SqlCommand tempCommand=new SqlCommand();
			tempCommand.Connection=this.sqlConnection1;
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] ShowFields=(string[])Session["ShowFields"];
			tempCommand.CommandText="select "+ShowFields[0];
			for (int i=1;i<=ShowFields.GetUpperBound(0);i++)
			{
				tempCommand.CommandText+=","+ShowFields[i];
			}
			tempCommand.CommandText+=" from 基础信息_岗位编号 ";
			// "EventArg" holds the clause from the filter window, built through the same DBUtil
			// call that window used for its test run.
			tempCommand.CommandText=tempCommand.CommandText+"where "+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),tempCommand);
			if (Session["OrderField"]!=null)
			{
				tempCommand.CommandText=tempCommand.CommandText+" order by "+Session["OrderField"].ToString();
			}
			this.sqlConnection1.Open();
			SqlDataReader sqlReader;
			// Only execution is guarded, so a bad clause alerts, closes the connection and leaves
			// the grid unbound.
			try
			{
				sqlReader=tempCommand.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				this.sqlConnection1.Close();
				return;
			}
			this.ShowDataGrid(sqlReader);
			sqlReader.Close();
			this.sqlConnection1.Close();
		}

		private void Output()
		{
			// The export takes the grid's source table and passes it through Session "dtOutputSrc"
			// to the Output page, which opens in a modal dialog.
			DataTable theDataTable=this.DataGridPro1.GenSourceTable();
			theDataTable.TableName="基础信息_岗位编号";
			Session["dtOutputSrc"]=theDataTable;

			string strScript="<script language=javascript>";
			strScript+="window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			strScript+="</script>";
			Response.Write(strScript);
		}

		private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
		{
			string strScript="<script language=javascript>";
			//将打印的列宽度传递到客户端
			string[] arr=new string[theDataGrid.Columns.Count];
			int cColVisible=0;    //可见列的数量
			for (int i=0;i<theDataGrid.Columns.Count;i++)
			{
				DataGridColumn dgCol=theDataGrid.Columns[i];
				if (dgCol.Visible==true)
				{
					arr[cColVisible++]="\"<col colKey='"+dgCol.HeaderText+"' colWidth='"+100+"' colSelect='block'/>\"";
				}
			}
			string strVBArray=string.Join("+",arr,0,cColVisible);
			strScript+="SetColWidth="+strVBArray+";\n";
			strScript+="title1=\"基础信息_岗位编号\";\n";
			strScript+="Print(\"基础信息_岗位编号\");";
			strScript+="</script>";
			// Registering a startup script makes the client run the Print call with the table
			// title when the page loads.
			this.RegisterStartupScript("_print",strScript);
		}

		#region DataGridPro的响应事件的处理函数
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// An empty selection removes the session key but still submits the top frame, so that
			// frame sees the cleared state.
			if (this.DataGridPro1.SelectedItemCount==0)
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].sys_jobid_top");
				return;
			}
			string[] arrayNow=new string[this.DataGridPro1.SelectedItemCount];
			int index;
			//注意，主键不一定在DataGrid中显示
			int iFieldIndex=UIUtil.GetIndex(this.DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
			// Selected rows are walked with GetFirstSelectedItemIndex and then
			// GetNextSelectedItemIndex, once per remaining slot, so the array length equals
			// SelectedItemCount.
			index=this.DataGridPro1.GetFirstSelectedItemIndex();
			//通过DataGridItem的Cells属性访问的是该列所显示的值，而绑定的数据中的值可能与之不同
			arrayNow[0]=this.DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[index].Cells[iFieldIndex]);
			for (int j=1;j<=arrayNow.GetUpperBound(0);j++)
			{
				int nextIndex=this.DataGridPro1.GetNextSelectedItemIndex();
				arrayNow[j]=this.DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[nextIndex].Cells[iFieldIndex]);
			}
			Session.Add("DataGridSelection",arrayNow);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].sys_jobid_top");
		}
		#endregion

		void Page_Load(object sender, System.EventArgs e)
		{		
			if ((Session["uid"]==null)||(Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			//注册DataGrid的响应事件处理函数
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			if (!this.IsPostBack)
			{
				this.ShowAll();
				//设置DataGridPro.theDataGrid的列宽
				UIUtil.ResetDataGridColumnWidth(this.DataGridPro1,5);
			}
			else
			{
				if (Session["Event"]!=null)
				{
					switch (Session["Event"].ToString())
					{
						case "ShowAll":
						{
							this.ShowAll();
							// Each handled event is cleared so that a later unrelated postback
							// does not repeat it; Print clears it before running, the others
							// after.
							Session["Event"]=null;
							break;
						}
						case "Search":
						{
							this.ShowSearchResult();
							Session["Event"]=null;
							break;
						}
						case "Filter":
						{
							this.ShowFilterResult();
							Session["Event"]=null;
							break;
						}
						case "Print":
						{
							Session["Event"]=null;
							this.Print(this.DataGridPro1.theDataGrid);
							break;
						}
						case "Output":
						{
							this.Output();
							Session["Event"]=null;
							break;
						}
						default:
						{
							break;
						}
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
			this.Init += new System.EventHandler(this.sys_jobid_main_Init);
		}
		#endregion

		/// <summary>
		/// Runs on Init, before Page_Load, so the grid columns exist before any query binds data to
		/// them.
		/// </summary>
		private void sys_jobid_main_Init(object sender, System.EventArgs e)
		{
			//处理表格的列
			if (!this.IsPostBack)
			{
				// A first visit clears these keys first, so session values left by an earlier
				// visit to this page do not carry over.
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");

				string[] AllFields={"岗位编号","岗位名称"};
				Session.Add("AllFields",AllFields);
				Session.Add("ShowFields",AllFields);
                // The first field is the key that the selection handler reads from each selected
                // row.
                Session.Add("KeyField",AllFields[0]);
				Session.Add("NoOrderFields","");

				this.DataGridPro1.Align=DataGridPro.GridAlign.Full;
			}
			string[] ShowFields=(string[])Session["ShowFields"];
			//生成列
			for (int i=0;i<=ShowFields.GetUpperBound(0);i++)
			{
				BoundColumn tempBoundColumn=new BoundColumn();
				tempBoundColumn.HeaderText=ShowFields[i];
				tempBoundColumn.DataField=ShowFields[i];
				this.DataGridPro1.theDataGrid.Columns.Add(tempBoundColumn);
			}
		}
	}
}
