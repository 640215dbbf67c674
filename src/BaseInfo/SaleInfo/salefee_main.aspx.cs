/*
 * Shows rows of the 销售订单_销售费用 table in a DataGridPro grid, with the column list, key column and
 * sort order all held in Session. On the first request the Init handler resets those Session keys
 * and seeds all three field names as both available and shown; on every request it rebuilds one
 * bound column per shown field, because columns added in code are not restored from view state.
 * Page_Load checks the login, attaches the selection handler and lists everything on first load;
 * on postbacks it runs whatever action another page has left in Session["Event"] (for example
 * "Filter" from the filter dialog) and then clears it. Row selection is written back to Session
 * and the top frame's form is submitted.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.BaseInfo.SaleInfo
{
	/// <summary>
	/// main 的摘要说明。
	/// </summary>
	public class salefee_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}
		private void ShowAll()
		{
			if (Session["ShowFields"] == null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}
			string[] strShowFields = (string[])Session["ShowFields"];
			SqlCommand cmd;
			cmd = new SqlCommand();
			// Builds the select list from the shown fields in order, e.g. {A, B, C} gives "select
			// A,B,C"; the loop starts at index 1 because the first field needs no leading comma.
			cmd.CommandText = "select " + strShowFields[0];  
			for ( int i = 1;i <= strShowFields.GetUpperBound(0);i++)
			{				
				cmd.CommandText = cmd.CommandText + "," + strShowFields[i];
			}
			cmd.CommandText = cmd.CommandText + "  from  销售订单_销售费用  ";
			if ( Session["OrderField"] != null )
			{
				cmd.CommandText = cmd.CommandText + " order by " + Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			cmd.Connection=sqlConnection1;
			SqlDataReader dreader = cmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}
		/// <summary>
		/// 搜索
		/// </summary>
		private void ShowSearchResult()
		{
			SqlCommand cmd;
			cmd = new SqlCommand();
			cmd.Connection=sqlConnection1;
			if (Session["ShowFields"] == null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}
			string[] strShowFields = (string[])Session["ShowFields"];
			cmd.CommandText = "select " + strShowFields[0];  
			for ( int i = 1;i <= strShowFields.GetUpperBound(0);i++)
			{				
				cmd.CommandText = cmd.CommandText + "," + strShowFields[i];
			}
			cmd.CommandText = cmd.CommandText + " from 销售订单_销售费用 ";
			// One parameter is reused in every condition, so a row matches when any shown column
			// contains the search text, e.g. "where A like '%' + @EventArg + '%' or B like ...".
			// Session["EventArg"] must already be set by whatever raised the Search event.
			cmd.Parameters.Add("@EventArg", SqlDbType.NVarChar).Value = Session["EventArg"].ToString();
			cmd.CommandText = cmd.CommandText + "where " + strShowFields[0] + " like " +
				"'%' + @EventArg + '%' ";
			for( int i = 1;i <= strShowFields.GetUpperBound(0);i++)
			{
				cmd.CommandText = cmd.CommandText + "or " + strShowFields[i] + " like " +
					"'%' + @EventArg + '%' ";
			}
			if ( Session["OrderField"] != null )
			{
				cmd.CommandText = cmd.CommandText + " order by " + Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			SqlDataReader dreader = cmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}
		/// <summary>
		/// 筛选
		/// </summary>
		private void ShowFilterResult()
		{
			SqlCommand cmd;
			cmd = new SqlCommand();
			cmd.Connection=sqlConnection1;
			if (Session["ShowFields"] == null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}
			string[] strShowFields = (string[])Session["ShowFields"];
			cmd.CommandText = "select " + strShowFields[0];  
			for ( int i = 1;i <= strShowFields.GetUpperBound(0);i++)
			{				
				cmd.CommandText = cmd.CommandText + "," + strShowFields[i];
			}
			cmd.CommandText = cmd.CommandText + " from 销售订单_销售费用 ";
			// The clause stored by the filter dialog is passed along with the command, and the
			// text DBUtil.ParameterizeFilter returns is appended after "where".
			cmd.CommandText = cmd.CommandText + "where " + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),cmd);
			if ( Session["OrderField"] != null )
			{
				cmd.CommandText = cmd.CommandText + " order by " + Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			SqlDataReader dreader;
			// A clause that fails to execute only raises an alert; the connection is closed and
			// the grid keeps its previous data.
			try
			{
				dreader = cmd.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this, "筛选字符串格式错误！");
				sqlConnection1.Close();
				return;
			}
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}
		private void Output()
		{
			System.Data.DataTable dt = this.DataGridPro1.GenSourceTable();
			dt.TableName = " 销售订单_销售费用";

			// The grid's source table is stored under dtOutputSrc before the script that opens the
			// modal output dialog is written into the response.
			Session["dtOutputSrc"] = dt;

			string strScript = "<script language=javascript>";

			strScript +="window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle=" + 
				Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			
			
			strScript +="</script>";
			Response.Write(strScript);
		}
		private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
		{
			string strScript = "<script language=javascript>";
			
			System.Web.UI.WebControls.DataGridColumn col;
			string[] arrColWidth = new string[theDataGrid.Columns.Count];
			int j = 0;
			// Only visible columns get an entry, and j counts them, so the Join uses just the
			// first j slots; e.g. three columns with the middle one hidden give two quoted strings
			// joined by "+", which the script concatenates.
			for(int i = 0;i < theDataGrid.Columns.Count;i++)
			{
				col = theDataGrid.Columns[i];
				if(col.Visible == true)
					arrColWidth[j++] = "\"<col colKey='" + col.HeaderText + "' colWidth='100' colSelect='block'/>\"";
			}
			string strColWidth = string.Join("+", arrColWidth, 0, j);
			
			strScript += "SetColWidth=" + strColWidth + ";\n";
			strScript += "title1=\"销售订单_销售费用\";\n";
			strScript += "Print(\"销售订单_销售费用\");";
			strScript += "</script>";
			
			
			this.RegisterStartupScript("_print", strScript);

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
			this.Init += new System.EventHandler(this.salefee_main_Init);

		}
		#endregion

		private void salefee_main_Init(object sender, System.EventArgs e)
		{
			
			// Session keys are reset and reseeded only on the first request, so changes other
			// pages make to the shown fields or sort order persist across postbacks; the key field
			// is the first entry of the field list.
			if ( !IsPostBack )
			{
				//更改项
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				string[] strAllFields = { 
											"费用项目编号",
											"费用项目名称",  
											"备注"};
				Session.Add("AllFields", strAllFields);
				Session.Add("ShowFields", strAllFields);
				Session.Add("KeyField", strAllFields[0]);
				Session.Add("NoOrderFields", "");	//不能排序的字段
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}

			Session["Copy"] = null;

			//初始化数据显示列;更改时只需要修改界面设计代码
			
			string[] arrShowFields = (string[])Session["ShowFields"];
			System.Web.UI.WebControls.BoundColumn bcSrcData;
			// A null ShowFields simply leaves the grid with no added columns.
			for (int i = 0; arrShowFields != null && i <= arrShowFields.GetUpperBound(0); i++)
			{
				bcSrcData= new System.Web.UI.WebControls.BoundColumn();
				bcSrcData.HeaderText = arrShowFields[i];
				bcSrcData.DataField = arrShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(bcSrcData);
			}
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			int iRow = DataGridPro1.GetFirstSelectedItemIndex();

			// -1 means no row is selected, so the stored selection is removed before the top frame
			// is resubmitted.
			if (iRow == -1)
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].salefee_top");
				return;
			}

			string strSelection;
			// The key column is located among the grid columns and its cell text is collected from
			// each selected row, e.g. rows holding keys X and Y give "X,Y".
			int iField = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns, Session["KeyField"].ToString());
			strSelection = DataGridPro1.theDataGrid.Items[iRow].Cells[iField].Text;
			iRow = DataGridPro1.GetNextSelectedItemIndex();

			while (iRow != -1)
			{
				strSelection += "," + DataGridPro1.theDataGrid.Items[iRow].Cells[iField].Text;
				iRow = DataGridPro1.GetNextSelectedItemIndex();
			}
			Session.Add("DataGridSelection", strSelection);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].salefee_top");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
          	if (Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}


			// The handler is attached on every request, because event subscriptions are not kept
			// between requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler 
				+= new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			if ( ! IsPostBack )
			{
				
				UIUtil.ResetDataGridColumnWidth(this.DataGridPro1, 35);
				this.ShowAll();
			}
			else
			{
				if (Session["Event"] != null)
				{
					
					// Each event is cleared after it is handled so later postbacks do not repeat
					// it; any value not listed here is left in Session untouched.
					switch (Session["Event"].ToString())
					{
						case "ShowAll" :	this.ShowAll();
							Session["Event"] = null;
							break;
						case "Search" : this.ShowSearchResult();
							Session["Event"] = null;
							break;
						case "Filter" : this.ShowFilterResult();
							Session["Event"] = null;
							break;
						// Print clears the event first, then registers a startup script rather
						// than writing directly to the response.
						case "Print" :
							Session["Event"] = null;
							this.Print(DataGridPro1.theDataGrid);
							break;
						case "Output" :
							this.Output();
							Session["Event"] = null;
							break;
					}
					
				}
			}
		}

	
	}
}
