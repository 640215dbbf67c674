/*
 * Grid page for the 基础信息_常用摘要 table, driven by session keys shared with other frames. On the first
 * request summary_main_Init seeds AllFields, ShowFields and KeyField, and every request rebuilds
 * one bound column per ShowFields entry. Page_Load then shows all rows, or on postback runs the
 * action named in Session["Event"] with its argument in Session["EventArg"]. ShowAll,
 * ShowSearchResult and ShowFilterResult each select the ShowFields columns, add order by
 * OrderField when it is set, and bind through ShowDataGrid. Selecting rows publishes their key
 * values to the session and resubmits the top frame.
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
using System.Configuration;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// 常用摘要 的摘要说明。
	/// </summary>
	public class summary_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			//添加响应
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			// The first request binds all rows; postbacks instead act on Session["Event"], which
			// another frame sets before this page is submitted.
			if(!IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,0x1c);
				ShowAll();
				
			}
			else
			{
				// Each case clears Event so its action runs once; a value matching no case stays
				// in the session.
				if(Session["Event"] != null)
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
					} // switch
				}
			}  //else
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit because the base call raises Init, so
		/// summary_main_Init must already be attached to seed the session and build the columns.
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
			this.Load += new System.EventHandler(this.Page_Load);
		    this.Init += new System.EventHandler(this.summary_main_Init);
		}
		#endregion
		/// <summary>
		/// The reader is still open during DataBind, which is why callers close it only after this
		/// returns.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Without Session["ShowFields"] message 1514 is shown and the grid stays unbound; with the
		/// default fields the query is select 摘要编号,摘要正文,相关科目 from 基础信息_常用摘要.
		/// </summary>
		private void ShowAll()
		{
			//根据记录的状态setting
			//判断是否可以ShowAll?
			if(Session["ShowFields"] == null)
			{
				brametra.ZenberiaDataBase zenberiaData = new brametra.ZenberiaDataBase();
				JSUtil.Alert(this,zenberiaData.Info(1514));
				return;
			}
			string[] fields = (string[])Session["ShowFields"];
			SqlCommand sqlcmd = new SqlCommand();
			sqlcmd.CommandText = "select " + fields[0];
			for(int i = 1; i <= fields.GetUpperBound(0); i++)
			{
				sqlcmd.CommandText += "," + fields[i];
			}
			sqlcmd.CommandText += " from 基础信息_常用摘要";
			if(Session["OrderField"] != null)
			{
				sqlcmd.CommandText += " order by " + Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			sqlcmd.Connection = sqlConnection1;
			SqlDataReader dreader = sqlcmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		private void ShowSearchResult()
		{
			SqlCommand sqlcmd = new SqlCommand();
			sqlcmd.Connection = sqlConnection1;
			//根据记录的状态setting
			//判断是否可以ShowAll?
			if(Session["ShowFields"] == null)
			{
				brametra.ZenberiaDataBase zenberiaData = new brametra.ZenberiaDataBase();
				JSUtil.Alert(this,zenberiaData.Info(1514));
				return;
			}
			string[] fields = (string[])Session["ShowFields"];
			sqlcmd.CommandText = "select " + fields[0];
			for(int i = 1; i <= fields.GetUpperBound(0); i++)
			{
				sqlcmd.CommandText += "," + fields[i];
			}
			sqlcmd.CommandText += " from 基础信息_常用摘要 ";
			// One parameter, the search text wrapped in %, is matched with like against every
			// shown field joined by or; e.g. 税 gives where 摘要编号 like @searchArg or 摘要正文 like
			// @searchArg or 相关科目 like @searchArg with @searchArg = %税%.
			sqlcmd.Parameters.Add(new SqlParameter("@searchArg", "%" + Session["EventArg"].ToString() + "%"));
			sqlcmd.CommandText += "where " + fields[0] + " like @searchArg " ;
			for(int i = 1; i <= fields.GetUpperBound(0); i++)
			{
				sqlcmd.CommandText += "or " + fields[i] + " like @searchArg " ;
			}
			if(Session["OrderField"] != null)
			{
				sqlcmd.CommandText += " order by " + Session["OrderField"].ToString();
			}

			sqlConnection1.Open();
			SqlDataReader dreader = sqlcmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		private void ShowFilterResult()
		{
			SqlCommand sqlcmd = new SqlCommand();
			sqlcmd.Connection = sqlConnection1;
			//根据记录的状态setting
			//判断是否可以ShowAll?

			if(Session["ShowFields"] == null)
			{
				brametra.ZenberiaDataBase zenberiaData = new brametra.ZenberiaDataBase();
				JSUtil.Alert(this,zenberiaData.Info(1514));
				return;
			}
			string[] fields = (string[])Session["ShowFields"];
			sqlcmd.CommandText = "select " + fields[0];
			for(int i = 1; i <= fields.GetUpperBound(0); i++)
			{
				sqlcmd.CommandText += "," + fields[i];
			}
			sqlcmd.CommandText += " from 基础信息_常用摘要 ";
			
			// The clause built in summary_filter_frame becomes the where text; ParameterizeFilter
			// also receives the command that will run it.
			sqlcmd.CommandText += "where " + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), sqlcmd);

			if(Session["OrderField"] != null)
			{
				sqlcmd.CommandText += " order by " + Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			SqlDataReader dreader;
			try
			{
				// An execution failure shows message 1515, closes the connection and leaves the
				// grid as it was.
				dreader = sqlcmd.ExecuteReader();
			}
			catch
			{
				brametra.ZenberiaDataBase zenberiaData = new brametra.ZenberiaDataBase();
				JSUtil.Alert(this,zenberiaData.Info(1515));
				sqlConnection1.Close();
				return;
			}

			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		private void Output()
		{
			// The grid's data is stored as a table named 基础信息_常用摘要 in Session["dtOutputSrc"]
			// before a written script opens Frame.aspx modally with Output.aspx as its source, 500
			// by 300 pixels.
			DataTable dt = DataGridPro1.GenSourceTable();
			dt.TableName = "基础信息_常用摘要";
			//把dt存入Session
			Session["dtOutputSrc"] = dt;
			//调用window.showModalDialog()
			string str = "<script language=javascript>";
			//dialogArguments是传递给模态窗口的参数
			str += "window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\",";
			str += "\"dialogArguments\", \"dialogHeight:" + 300 + "px;";
			str += "dialogWidth:" + 500 + "px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			str += "</script>";
			Response.Write(str);
		}

		private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
		{
			string pvReportScript = "<script language=javascript>";
			DataGridColumn dumyCol;
			
			int colCount = theDataGrid.Columns.Count;
			string[] cols = new string[colCount];
			int colCounter = 0;

			for(int i=0;i<colCount;i++)
			{
				dumyCol=theDataGrid.Columns[i];
				if(dumyCol.Visible==true)
				{
					cols[colCounter++] = "\"<col colKey='" + dumyCol.HeaderText + "' colWidth='100' colSelect='block'/>\"";
				}
			} // for	

			// cols has one slot per column but only visible columns fill it, counted by
			// colCounter; e.g. three columns with the middle one hidden give two col literals
			// joined by +.
			string str1 = string.Join("+",cols,0,colCounter);
			pvReportScript=pvReportScript + "SetColWidth=" + str1 + ";\n";
			pvReportScript = pvReportScript + "title1=\"" + "基础信息_常用摘要" + "\";\n";
			pvReportScript=pvReportScript+"Print(\"" + "基础信息_常用摘要" + "\");";
			pvReportScript=pvReportScript+"</script>";
			
			RegisterStartupScript("_print",pvReportScript);

		}

		/// <summary>
		/// With nothing selected the stored selection is removed; otherwise the KeyField cell text
		/// of each selected row goes into DataGridSelection, and the last selected row's key into
		/// Copy. Either way the top frame's summary_top form is submitted.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			if(DataGridPro1.SelectedItemCount == 0)
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].summary_top");
				return;
			}

			string[] arrData = new string[DataGridPro1.SelectedItemCount];
			string theVoucherID; 

			// The key column is found by name among the grid's columns, which Init builds from
			// ShowFields.
			int iTheVoucherIDIndex = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
			int idex;
			idex = DataGridPro1.GetFirstSelectedItemIndex();
			arrData[0] = ((TableRow)DataGridPro1.theDataGrid.Items[idex]).Cells[iTheVoucherIDIndex].Text;
			// GetNextSelectedItemIndex is called SelectedItemCount-1 times after the first; with
			// three rows selected arrData gets all three keys in that order.
			for(int i=1;i<=arrData.GetUpperBound(0);i++)
			{
				int row_index = DataGridPro1.GetNextSelectedItemIndex();
				arrData[i] = ((TableRow)DataGridPro1.theDataGrid.Items[row_index]).Cells[iTheVoucherIDIndex].Text;
			}       
			int row_index_End = DataGridPro1.GetLastSelectedItemIndex();
			theVoucherID = ((TableRow)DataGridPro1.theDataGrid.Items[row_index_End]).Cells[iTheVoucherIDIndex].Text;
			Session.Add("Copy",theVoucherID);
			Session.Add("DataGridSelection", arrData);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].summary_top");
		}

		private void summary_main_Init(object sender, System.EventArgs e)
		{
			// Only the first request clears and reseeds the session keys, so settings changed by
			// other frames survive postbacks; by default all three fields are shown and 摘要编号 is
			// the key.
			if(!IsPostBack)
			{
				//Reset去掉用到的session
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
			
				string[] fields1 = {"摘要编号","摘要正文","相关科目"};
				Session.Add("AllFields",fields1);
				Session.Add("ShowFields",fields1);
				Session.Add("KeyField",fields1[0]);
				Session.Add("NoOrderFields","");

				//调用以下，DataGrid在Main页面显示全屏
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			// Columns are added in code, so they are rebuilt from the current ShowFields on every
			// request, postbacks included.
			string[] shows = (string[])Session["ShowFields"];
			if(shows != null)
			for(int i = 0; i <= shows.GetUpperBound(0); i++)
			{
				BoundColumn BndColumn = new BoundColumn();
				BndColumn.HeaderText = shows[i];
				BndColumn.DataField = shows[i];
				DataGridPro1.theDataGrid.Columns.Add(BndColumn);
			}
		}
	}
}
