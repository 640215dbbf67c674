/*
 * Shows rows of 物料档案_设计分类 in a DataGridPro and acts on commands passed through Session. On the
 * first request the Init handler resets the shared session keys and seeds the field lists, and on
 * every request it adds one bound column per entry of Session["ShowFields"]. Load checks the
 * login, then either shows all rows or, on postback, dispatches on Session["Event"] to show all,
 * search, filter, print or export, clearing the event afterwards. Each query builds its select
 * list from ShowFields and appends Session["OrderField"] when set. Changing the grid selection
 * stores the chosen key values in Session["DataGridSelection"] and submits the top frame's form.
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

namespace brametra.BaseInfo.Productinfo
{
	/// <summary>
	/// designclassify_main 的摘要说明。
	/// </summary>
	public class designclassify_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Binds straight to the open reader, so callers must close the reader and connection only
		/// after this returns.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}

		private void ShowAll()
		{
			// Without ShowFields an alert is shown and no query runs.
			if (Session["ShowFields"] == null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}

			string[] strShow = (string[])Session["ShowFields"];
			SqlCommand MyCommand = new SqlCommand();
			// With ShowFields {"设计分类","备注"} this builds "select 设计分类,备注 from 物料档案_设计分类".
			MyCommand.CommandText = "select " + strShow[0];
			for (int i = 1 ; i <= (strShow.GetUpperBound(0)) ; i ++)
				MyCommand.CommandText += "," + strShow[i];
			MyCommand.CommandText += " from 物料档案_设计分类";
			if (Session["OrderField"] != null)
				MyCommand.CommandText += " order by " + Session["OrderField"].ToString();
			this.sqlConnection1.Open();
			MyCommand.Connection = this.sqlConnection1;
			SqlDataReader dreader = MyCommand.ExecuteReader();
			this.ShowDataGrid(dreader);
			dreader.Close();
			this.sqlConnection1.Close();
		}
		private void ShowSearchResult()
		{
			SqlCommand MyCommand = new SqlCommand();
			MyCommand.Connection = this.sqlConnection1;
			if (Session["ShowFields"] == null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}
			string[] strShow = (string[])Session["ShowFields"];
			MyCommand.CommandText = "select " + strShow[0];
			for (int i = 1 ; i <= (strShow.GetUpperBound(0)) ; i ++)
				MyCommand.CommandText += "," + strShow[i];
			MyCommand.CommandText += " from 物料档案_设计分类 ";
			// Every shown column is tested against the same parameter with OR; for the two default
			// fields this is "where 设计分类 like @EventArg or 备注 like @EventArg".
			MyCommand.CommandText += "where " + strShow[0] 
				+ " like @EventArg ";
			for (int i = 1 ; i <= (strShow.GetUpperBound(0)) ; i ++)
				MyCommand.CommandText += "or " + strShow[i] 
					+ " like @EventArg ";
			// The search text is wrapped in %, so ab matches any value containing ab;
			// Session["EventArg"] must be set before a Search event.
			MyCommand.Parameters.Add(new SqlParameter("@EventArg", "%" + Session["EventArg"].ToString() + "%"));
			if (Session["OrderField"] != null)
				MyCommand.CommandText += " order by " + Session["OrderField"].ToString();
			this.sqlConnection1.Open();
			SqlDataReader dreader = MyCommand.ExecuteReader();
			this.ShowDataGrid(dreader);
			dreader.Close();
			this.sqlConnection1.Close();
		}
		private void ShowFilterResult()
		{
			SqlCommand MyCommand = new SqlCommand();
			MyCommand.Connection = this.sqlConnection1;
			if (Session["ShowFields"] == null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}
			string[] strShow = (string[])Session["ShowFields"];
			MyCommand.CommandText = "select " + strShow[0];
			for (int i = 1 ; i <= (strShow.GetUpperBound(0)) ; i ++)
				MyCommand.CommandText += "," + strShow[i];
			MyCommand.CommandText += " from 物料档案_设计分类 ";
			// The clause from the filter frame is parameterized again here, adding its values as
			// parameters of this command.
			MyCommand.CommandText += "where " + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),MyCommand);
			if (Session["OrderField"] != null)
				MyCommand.CommandText += " order by " + Session["OrderField"].ToString();
			this.sqlConnection1.Open();
			SqlDataReader dreader;
			// Only execution is guarded; on failure the alert is shown, the connection closed and
			// the grid is not rebound.
			try
			{
				dreader = MyCommand.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this, "筛选字符串格式错误！");
				this.sqlConnection1.Close();
				return;
			}
			this.ShowDataGrid(dreader);
			dreader.Close();
			this.sqlConnection1.Close();
		}
		private void Output()
		{
			// The grid's current contents are copied into a DataTable and left in
			// Session["dtOutputSrc"] for Output.aspx, opened below in a modal dialog.
			System.Data.DataTable theDataTable = this.DataGridPro1.GenSourceTable();
			theDataTable.TableName = "物料档案_设计分类";
			Session["dtOutputSrc"] = theDataTable;
			string s = "<script language=javascript>";
			s += "window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			s+="</script>";
			Response.Write(s);
		}
		private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
		{
			string s = "<script language=javascript>";
			System.Web.UI.WebControls.DataGridColumn dataGridColumn;
			// Sized for all columns but filled only for visible ones, with j counting them; three
			// columns with the middle one hidden give j = 2, and Join uses only those 2 entries.
			string[] strColumns = new string[theDataGrid.Columns.Count];
			int j = 0;
			for (int i = 0 ; i < theDataGrid.Columns.Count ; i ++)
			{
				dataGridColumn = theDataGrid.Columns[i];
				if (dataGridColumn.Visible == true)
					strColumns[j++] = "\"<col colKey='" + dataGridColumn.HeaderText + "' colWidth='100' colSelect='block'/>\"";
			}
			// Entries are joined with "+" so the script receives a string concatenation of the
			// column descriptors.
			string strAssign=String.Join("+", strColumns, 0 , j);
			s += "SetColWidth=" + strAssign + ";\n";

    		s += "title1=\"物料档案_设计分类\";\n";
			s += "Print(\"物料档案_设计分类\");" ;
			s += "</script>";
			RegisterStartupScript("_print",s);
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// -1 means no row is selected: the old selection is removed and the top frame is still
			// resubmitted so it sees the change.
			int iSelectedRow = this.DataGridPro1.GetFirstSelectedItemIndex();
			if (iSelectedRow == -1)
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].designclassify_top");
				return;
			}

			// Values are taken from the KeyField column; selected rows with keys A and B give
			// "A,B".
			int j = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns, Session["KeyField"].ToString());
			string s = DataGridPro1.theDataGrid.Items[iSelectedRow].Cells[j].Text;
			iSelectedRow = DataGridPro1.GetNextSelectedItemIndex();
			while (iSelectedRow != -1)
			{
				s += "," + DataGridPro1.theDataGrid.Items[iSelectedRow].Cells[j].Text;
				iSelectedRow = DataGridPro1.GetNextSelectedItemIndex();
			}
			Session.Add("DataGridSelection", s);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].designclassify_top");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if ( Session["uid"]==null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// Attached on every load, because each request creates a new page object.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			// The first request always shows all rows and ignores any pending Session["Event"].
			if ( ! IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(this.DataGridPro1, 49);
				this.ShowAll();
				return;
			}
			/* 操作 */
			if (Session["Event"] != null)
			{
				// An unknown event value is left in Session, so it is seen again on the next
				// postback.
				switch(Session["Event"].ToString())
				{
					case "ShowAll":	
						this.ShowAll();
						Session["Event"] = null;
						break;
					case "Search":
						this.ShowSearchResult();
						Session["Event"] = null;
						break;
					case "Filter":
						this.ShowFilterResult();
						Session["Event"] = null;
						break;
					case "Print":
						Session["Event"] = null;
						this.Print(this.DataGridPro1.theDataGrid);
						break;
					case "Output":
						this.Output();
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
			this.ID = "designclassify_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.designclassify_main_Init);
		}
		#endregion

		/// <summary>
		/// Runs before Load, so the columns exist before the grid is bound in ShowAll,
		/// ShowSearchResult or ShowFilterResult.
		/// </summary>
		private void designclassify_main_Init(object sender, System.EventArgs e)
		{
			// The first request discards keys left by an earlier visit and seeds defaults: the
			// first field is the key, and NoOrderFields starts as an empty string.
			if (! IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				string[] strFields = {"设计分类",
										"备注"
				};
				Session.Add("AllFields", strFields);
				Session.Add("ShowFields", strFields);
				Session.Add("KeyField", strFields[0]);
				Session.Add("NoOrderFields", "");
				this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;

			}
			// Columns are rebuilt from ShowFields on every request, postbacks included, so the
			// grid matches whatever the select list currently contains.
			string[] strShow = (string[])Session["ShowFields"];
			System.Web.UI.WebControls.BoundColumn boundColumn;
			for (int i = 0 ; i <= (strShow.GetUpperBound(0))  ; i ++)
			{
				boundColumn = new BoundColumn();
				boundColumn.HeaderText = strShow[i];
				boundColumn.DataField = strShow[i];
				this.DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}

		}
	}
}
