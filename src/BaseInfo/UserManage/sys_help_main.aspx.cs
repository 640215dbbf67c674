/*
 * Lists help records in DataGridPro1 and reacts to the dialogs through session keys. The Init
 * handler resets the page's session keys on first load and, on every request, adds one bound
 * column per entry of Session "ShowFields". Page_Load shows all rows on first load; on a postback
 * it runs the query or action named by Session "Event" (ShowAll, Search, Filter, Print, Output)
 * and clears that key. Selection changes store the selected key values in Session
 * "DataGridSelection", which the add and edit frames read.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using DataTransformService;

namespace brametra.BaseInfo.UserManage
{
	/// <summary>
	/// 描述帮助的主窗口逻辑代码
	/// </summary>
	public class sys_help_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		SqlConnection sqlConnection1 = 
			new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Binds the open reader, so callers must bind before they close the reader and the
		/// connection.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}

		private void ShowAll()
		{
			if(Session["ShowFields"] == null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string [] sShowFields = (string [])Session["ShowFields"];
			SqlCommand sqlcmd = new SqlCommand();
			// For the three default fields this builds select 文件名称,帮助标题,帮助内容 from 系统数据_帮助文件;
			// ShowFields needs at least one element because index 0 is read unconditionally.
			sqlcmd.CommandText = "select " + sShowFields[0];
			for(int i = 1; i <= sShowFields.GetUpperBound(0);i ++)
				sqlcmd.CommandText +=  "," + sShowFields[i];
            sqlcmd.CommandText += " from 系统数据_帮助文件";
			// OrderField is appended as is when present; this page only ever removes it.
			if(Session["OrderField"] != null)
				sqlcmd.CommandText += " order by " + Session["OrderField"].ToString();
		
			sqlConnection1.Open();
			sqlcmd.Connection = sqlConnection1;
			SqlDataReader sqldreader = sqlcmd.ExecuteReader();			
			ShowDataGrid(sqldreader);
			sqldreader.Close();
			sqlConnection1.Close();
		}

		private void ShowSearchResult()
		{
			SqlCommand sqlcmd = new SqlCommand();
			sqlcmd.Connection = sqlConnection1;

			if(Session["ShowFields"] == null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			SqlDataReader sqldreader;
			string [] sShowFields = (string [])Session["ShowFields"];
			sqlcmd.CommandText = "select " + sShowFields[0];
			for(int i = 1; i <= sShowFields.GetUpperBound(0);i ++)
				sqlcmd.CommandText +=  "," + sShowFields[i];
            sqlcmd.CommandText += " from 系统数据_帮助文件 ";
			// Every shown field is tested against the same parameter with or, e.g. EventArg abc
			// gives @SearchArg = %abc% and where 文件名称 like @SearchArg or 帮助标题 like @SearchArg;
			// Session "EventArg" must be set or ToString throws.
			sqlcmd.CommandText += "where " + sShowFields[0] + " like @SearchArg ";
			for(int i = 1; i <= sShowFields.GetUpperBound(0);i ++)
				sqlcmd.CommandText += "or " + sShowFields[i] + " like @SearchArg ";
			sqlcmd.Parameters.Add(new SqlParameter("@SearchArg","%" + Session["EventArg"].ToString() + "%"));
			if(Session["OrderField"] != null)
				sqlcmd.CommandText += " order by " + Session["OrderField"].ToString();
    			
			sqlConnection1.Open();
			sqldreader = sqlcmd.ExecuteReader();			
			ShowDataGrid(sqldreader);
			sqldreader.Close();
			sqlConnection1.Close();
		}

		private void ShowFilterResult()
		{
			SqlCommand sqlcmd = new SqlCommand();
			sqlcmd.Connection = sqlConnection1;
			if(Session["ShowFields"] == null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			SqlDataReader sqldreader;
			string [] sShowFields = (string [])Session["ShowFields"];
			sqlcmd.CommandText = "select " + sShowFields[0];
			for(int i = 1; i <= sShowFields.GetUpperBound(0);i ++)
				sqlcmd.CommandText +=  "," + sShowFields[i];
            sqlcmd.CommandText += " from 系统数据_帮助文件 ";
			// The clause built by the filter frame is appended after where as text; if it fails to
			// execute, the grid is not rebound for this request.
			sqlcmd.CommandText += "where " + Session["EventArg"].ToString();
			if(Session["OrderField"] != null)
				sqlcmd.CommandText += " order by " + Session["OrderField"].ToString();
				
			sqlConnection1.Open();
			try
			{
				sqldreader = sqlcmd.ExecuteReader();			
			}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				sqlConnection1.Close();
				return;
			}
            ShowDataGrid(sqldreader);
			sqldreader.Close();
			sqlConnection1.Close();
		}

		private void Output()
		{
			// The grid's data reaches the output page through Session "dtOutputSrc"; the script
			// written straight into the response opens that page in a modal dialog.
			DataTable dt = DataGridPro1.GenSourceTable();
			dt.TableName = "系统数据_帮助文件";
			Session["dtOutputSrc"] = dt;
			String sStartUpScript = "<script language=javascript>";
			sStartUpScript += "window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode("数据输出") + 
				"&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			sStartUpScript += "</script>";
			Response.Write(sStartUpScript);
		}
		private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
		{
			String sStartUpScript = "<script language=javascript>";
			DataGridColumn dgc;
			// One slot per column is allocated but only visible columns fill it, and
			// iVisibleColIndex tells Join how many slots are used; e.g. two visible of three
			// columns give two col strings joined by one +.
			string [] arr_col_js = new string[theDataGrid.Columns.Count];
			int iVisibleColIndex = 0;
			for(int i = 0; i < theDataGrid.Columns.Count; i ++)
			{
				dgc = theDataGrid.Columns[i];
				if(!dgc.Visible)
					continue;
				arr_col_js[iVisibleColIndex ++] = "\"<col colKey='" + dgc.HeaderText + "' colWidth='100' colSelect='block'/>\"";
			}
			string s1 = string.Join("+",arr_col_js,0,iVisibleColIndex);
		
			sStartUpScript += "SetColWidth=" + s1 + ";\n";
			
			sStartUpScript += "title1=\"系统数据_帮助文件\";\n";
			
			sStartUpScript += "Print(\"系统数据_帮助文件\");";
			sStartUpScript += "</script>";
			// Registered as a startup script, so the client-side Print call runs after the page
			// loads.
			Page.RegisterStartupScript("_print",sStartUpScript);
			return;
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool [] arr_bSelection, int iMouseClickedRowIndex)
		{
			// With nothing selected the stored selection is dropped, so the add frame opens blank
			// and the edit frame reports no selection.
			if(DataGridPro1.SelectedItemCount == 0)
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].sys_help_top");
				return;
			}
			string [] arr_sSelection = new string[DataGridPro1.SelectedItemCount];
			// Key values are read from the column located for Session "KeyField", which the Init
			// handler sets to 文件名称.
			int iKeyColIndex = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
			// The first and next index calls walk the selected rows in order, so the first call
			// must come before the loop.
			int iItemIndex = DataGridPro1.GetFirstSelectedItemIndex();
			arr_sSelection[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iItemIndex].Cells[iKeyColIndex]);
			for(int i = 1; i <= arr_sSelection.GetUpperBound(0); i ++)
			{
				iItemIndex = DataGridPro1.GetNextSelectedItemIndex();
				arr_sSelection[i] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iItemIndex].Cells[iKeyColIndex]);
			}
			Session.Add("DataGridSelection",arr_sSelection);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].sys_help_top");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// Attached on every request, since event handlers on the control do not survive
			// between requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			
			if(!IsPostBack)
			{
				ShowAll();
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,8);
				return;
			}
            // A missing Event becomes an empty string and falls to default, which runs no query.
            switch(Session["Event"] == null ? "":Session["Event"].ToString())
			{
				case("ShowAll"):
					ShowAll();
					Session["Event"] = null;
					break;
				case ("Search"):
					ShowSearchResult();
					Session["Event"] = null;
					break;
				case ("Filter"):
					ShowFilterResult();
					Session["Event"] = null;
					break;
				case ("Print"):
					Session["Event"] = null;
					Print(DataGridPro1.theDataGrid);
					break;
				case ("Output"):
					Output();
					Session["Event"] = null;
					break;
				default:
					break;
			}
		}
		
		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			this.Init += new System.EventHandler(this.sys_help_main_Init);
		}
		#endregion

		/// <summary>
		/// InitializeComponent subscribes this before base.OnInit raises Init, so it runs before
		/// Page_Load on every request.
		/// </summary>
		private void sys_help_main_Init(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("ShowAllUsers");
				Session.Remove("SearchString");
				Session.Remove("FilterClause");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
                Session.Remove("NoOrderFields");
                // AllFields and ShowFields refer to the same array, so changing an element through
                // either key changes both.
                string [] arr_AllFields = new string[3];
                arr_AllFields[0] = "文件名称";
                arr_AllFields[1] = "帮助标题";
                arr_AllFields[2] = "帮助内容";
				Session.Add("AllFields",arr_AllFields);
				Session.Add("ShowFields",arr_AllFields);
				Session.Add("KeyField",arr_AllFields[0]);
                Session.Add("NoOrderFields","{*帮助内容*}");
			
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
            
				DataGridPro1.SetColumnTruncate("文件名称",0);
			}
			// Runs on postbacks too, so the grid has its columns before Load binds data or reads
			// cells.
			string [] sColumns = (string [])Session["ShowFields"];
			for(int i=0 ;i <= sColumns.GetUpperBound(0);i++)
			{
				BoundColumn bc = new System.Web.UI.WebControls.BoundColumn();
				bc.HeaderText = sColumns[i];
				bc.DataField = sColumns[i];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}

	}
}
