/*
 * Lists the rows of 基础信息_信息提示 in a DataGridPro. On the first request, Init clears the page's
 * session keys and seeds the field lists. On every request, Init rebuilds the grid columns from
 * Session["ShowFields"]. Load shows all rows at first. On later postbacks, Load acts on
 * Session["Event"]: ShowAll, Search, Filter, Print or Output. Each event is set elsewhere, such as
 * "Filter" from the filter dialog, and is cleared once handled. When the grid selection changes,
 * the key column values are stored in Session["DataGridSelection"] and the top frame is
 * resubmitted.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using brametra.CustomControl;
using System.Data.SqlClient;

namespace brametra.BaseInfo.UserManage
{
	/// <summary>
	///		sys_msg_main 的摘要说明。
	/// </summary>
	public class sys_msg_main : System.Web.UI.Page
	{
		/// <summary>
		/// One connection shared by the Show methods; each opens and closes it around one reader.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void ShowDataGrid(SqlDataReader dreader)
		{
			// Binds straight to the open reader, so callers close the reader and connection only
			// after DataBind.
			DataGridPro1.DataSource = dreader;
			this.DataGridPro1.DataBind();
		}

		private void ShowAll()
		{
			//显示字段
			if(Session["ShowFields"] == null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] strShowFieldsNameArray = (string[])Session["ShowFields"];
			SqlCommand Command = new SqlCommand();
			// The column list comes from ShowFields, comma-joined, e.g. three fields give "select
			// 提示编号,提示内容,备注 from 基础信息_信息提示".
			Command.CommandText = "select " + strShowFieldsNameArray[0];
			for(int i=1; i <= strShowFieldsNameArray.GetUpperBound(0); i++)
			{
				Command.CommandText = Command.CommandText + "," + strShowFieldsNameArray[i];
			}
			Command.CommandText+=" from 基础信息_信息提示";

			//排序条件
			if(Session["OrderField"] != null)
			{
				// The order clause is taken as it stands from Session["OrderField"].
				Command.CommandText = Command.CommandText + " order by " + Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			Command.Connection = sqlConnection1;
			SqlDataReader dreader = Command.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		private void ShowSearchResult()
		{
			//构造SQL语句
			SqlCommand Command = new SqlCommand();		
			Command.Connection = sqlConnection1;

			if(Session["ShowFields"] == null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] strShowFieldsNameArray = (string[])Session["ShowFields"];
			Command.CommandText = "select " + strShowFieldsNameArray[0];
			for(int i=1; i <= strShowFieldsNameArray.GetUpperBound(0); i++)
			{
				Command.CommandText = Command.CommandText + "," + strShowFieldsNameArray[i];
			}
			// The trailing space matters because "where" is appended next.
			Command.CommandText+=" from 基础信息_信息提示 ";

			//增添筛选条件
			Command.Parameters.Add("@EventArg", SqlDbType.NVarChar).Value = Session["EventArg"].ToString();
			Command.CommandText = Command.CommandText 
				+ "where " + strShowFieldsNameArray[0]
				+ " like '%' + @EventArg + '%' ";
			for(int i = 1; i <= strShowFieldsNameArray.GetUpperBound(0); i=i+1)
			{
				Command.CommandText = Command.CommandText
					+ "or " + strShowFieldsNameArray[i]
					+ " like '%' + @EventArg + '%' ";
			}

			//排序条件
			if(Session["OrderField"] != null)
			{
				Command.CommandText = Command.CommandText + " order by " + Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			SqlDataReader dreader = Command.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		private void ShowFilterResult()
		{
			//构造SQL语句
			SqlCommand Command = new SqlCommand();		
			Command.Connection = sqlConnection1;

			if(Session["ShowFields"] == null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] strShowFieldsNameArray = (string[])Session["ShowFields"];
			Command.CommandText = "select " + strShowFieldsNameArray[0];
			for(int i=1; i <= strShowFieldsNameArray.GetUpperBound(0); i++)
			{
				Command.CommandText = Command.CommandText + "," + strShowFieldsNameArray[i];
			}
			Command.CommandText+=" from 基础信息_信息提示 ";

			//增添筛选条件
			Command.CommandText = Command.CommandText + "where " + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),Command); 

			//排序条件
			if(Session["OrderField"] != null)
			{
				Command.CommandText = Command.CommandText + " order by " + Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			SqlDataReader dreader;
			try
			{
				// Any execution error is reported as a clause format error, and the grid keeps its
				// previous contents.
				dreader = Command.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				sqlConnection1.Close();
				return;
			}
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		private void Output()
		{
			//构造输出数据源表
			System.Data.DataTable dtOutputSrc = DataGridPro1.GenSourceTable();
			// The table from GenSourceTable is put in Session["dtOutputSrc"], where the
			// Output.aspx dialog opened below can read it.
			dtOutputSrc.TableName = "基础信息_信息提示";
			Session["dtOutputSrc"] = dtOutputSrc;

			string strScript = "<script language=javascript>";
			strScript += "window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle="
				+ Server.UrlEncode("数据输出")
				+ "&sSrc=Output.aspx\", \"dialogArguments\", "
				+ "\"dialogHeight:300px;dialogWidth:500px;center:yes;unadorned:yes;"
				+ "resizable:yes;status:no\");";
			strScript += "</script>";
			Response.Write(strScript);
		}

		private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
		{
			string strScript = "<script language=javascript>";
			System.Web.UI.WebControls.DataGridColumn dgColumn;
			// The array is sized for all columns but filled only for visible ones; the Join uses
			// iArrayIndex as its count. For example, with 3 columns and 2 visible, two "<col
			// .../>" string literals are joined with "+" into one script expression.
			string[] strColVisibleArray = new string[theDataGrid.Columns.Count];
			int iArrayIndex = 0;
			int i;
			for(i=0;i<theDataGrid.Columns.Count;i++)
			{
				dgColumn = theDataGrid.Columns[i];
				if(dgColumn.Visible)
				{
					strColVisibleArray[iArrayIndex ++] = "\"<col colKey='"+dgColumn.HeaderText+"' colWidth='100' colSelect='block'/>\"";
				}
			}
			string strSetColVisible = string.Join("+",strColVisibleArray,0,iArrayIndex);

			strScript += "SetColWidth=" + strSetColVisible + ";\n";
			strScript += "title1=\"基础信息_信息提示\";\n";
			strScript += "Print(\"基础信息_信息提示\");";
			strScript += "</script>";
			// Registered under the key "_print", so it runs once when the page loads in the
			// browser.
			this.RegisterStartupScript("_print",strScript);
		}


		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,
			bool[] arr_bSelection,
			int iMouseClickedRowIndex)
		{
			// With nothing selected, the stored selection is dropped, but the top frame is still
			// resubmitted so it can update.
			if( this.DataGridPro1.SelectedItemCount == 0)
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].sys_msg_top");
				return;
			}
			string[] strTempArray = new string[DataGridPro1.SelectedItemCount];

			int index;
			// The key column's index is found by matching Session["KeyField"] among the grid's
			// columns.
			int iKeyColumnIndex 
				= UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());

			//获得第一个选中的行
			index = DataGridPro1.GetFirstSelectedItemIndex();
			strTempArray[0] 
				= DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[index].Cells[iKeyColumnIndex]);

			for(int i = 1; i <= strTempArray.GetUpperBound(0); i++)
			{
				index = DataGridPro1.GetNextSelectedItemIndex();
				strTempArray[i] 
					= DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[index].Cells[iKeyColumnIndex]);
			}

			Session.Add("DataGridSelection",strTempArray);
			//用来传值给父框架，以便能相应工具条上的按钮的使能状态
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].sys_msg_top");

		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if ( (Session["uid"] == null) || (Session["uid"].ToString() == ""))
			{
				this.Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				this.Response.End();
			}
			// The selection handler is attached on every request, postbacks included.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler
				+= new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			if(!IsPostBack)
			{
				ShowAll();
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,9);
			}
			else
			{
				// Each branch clears Session["Event"], so a later postback does not repeat the
				// same action; Print clears it before printing.
				if( Session["Event"] != null )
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
							Print(this.DataGridPro1.theDataGrid);
							break;
						case "Output":
							Output();
							Session["Event"] = null;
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
			this.Init += new System.EventHandler(this.sys_msg_main_Init);
		}
		#endregion

		/// <summary>
		/// Init runs before Load, so on the first request the session settings exist before ShowAll
		/// reads them.
		/// </summary>
		private void sys_msg_main_Init(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");
				//显示所有用户
				Session.Remove("ShowAllUsers");
				//模糊查找字符串
				Session.Remove("SearchString");
				//筛选条件
				Session.Remove("FilterClause");
				//结果集表包含的所有字段
				Session.Remove("AllFields");
				//显示字段
				Session.Remove("ShowFields");
				//结果集表关键字段
				Session.Remove("KeyField");
				//排序条件
				Session.Remove("OrderField");

				//禁止排序的字段
				Session.Remove("NoOrderFields");

				string[] strTempArray;

				//可显示的字段
				strTempArray = new string[3];
				strTempArray[0] = "提示编号";
				strTempArray[1] = "提示内容";
				strTempArray[2] = "备注";
				// AllFields and ShowFields hold the same array instance.
				Session.Add("AllFields",strTempArray);

				//需显示字段
				Session.Add("ShowFields",strTempArray);

				//关键字段
				Session.Add("KeyField",strTempArray[0]);

				//禁止排序字段
				Session.Add("NoOrderFields","{*提示内容*}{*备注*}");


				//保证列表充满屏幕
				this.DataGridPro1.Align=DataGridPro.GridAlign.Full;
			}

			// Bound columns are added from ShowFields on every request, first and postback alike,
			// before Load binds any data.
			System.Web.UI.WebControls.BoundColumn dgColumn;
			string[] strShowFieldsNameArray = (string[])Session["ShowFields"];
			// With ShowFields gone from the session, no columns are added.
			if(strShowFieldsNameArray == null)
			{
				return;
			}
			for(int i=0; i <= strShowFieldsNameArray.GetUpperBound(0); i=i+1)
			{
				dgColumn = new System.Web.UI.WebControls.BoundColumn();
				dgColumn.HeaderText = strShowFieldsNameArray[i];
				dgColumn.DataField = strShowFieldsNameArray[i];
				DataGridPro1.theDataGrid.Columns.Add(dgColumn);
			}
		}
	}
}
