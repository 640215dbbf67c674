/*
 * Lists on-hand stock rows from 仓储库存_现有量表 in a single-select grid, optionally limited to a depot
 * number passed in through Session DepotState. The Init handler fills strs and adds one bound
 * column per name, and both query builders reuse strs, so Init must run before any query. Session
 * Event ShowAll or Search is carried out once and then cleared. Selecting a row posts its cell
 * text to the top frame through Session Selection, and double-clicking stores it as thingNumber
 * and closes the dialog.
 */
namespace brametra.inventory.income 
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.UI;
	using System.Data.SqlClient;
	using System.Configuration;
	using brametra.CustomControl;

	public class depot_state_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);//连接数据库用的
		/// <summary>
		/// Filled in the Init handler on every request; the same names serve as grid headers, data
		/// fields and query columns.
		/// </summary>
		protected string[] strs;//列名

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			// Handlers are attached on each request because event subscriptions are not kept
			// across postbacks.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			this.DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

			if(!Page.IsPostBack)
			{
				if(Session["DepotState"] != null)
				{
					 // Copied to ViewState on first load so later postbacks keep the same depot
					 // filter.
					 this.ViewState["DepotState"] = Session["DepotState"];
				}
				ShowAll();
			}
			
			if(Session["Event"]==null)
				return;
			switch(Session["Event"].ToString())
			{
				case "ShowAll":
					ShowAll();
					// Clearing the event makes each requested refresh run once rather than on
					// every later postback.
					Session["Event"]=null;
					break;
				case "Search":
					ShowSearchResult();
					Session["Event"]=null;
					break;
				default:
					break;	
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.depot_state_choose_main_Init);
		}
		#endregion

		
		private void ShowSearchResult()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = this.sqlConnection1;
			sqlCommand1.CommandText = "SELECT " + strs[0];
			for(int i=1;i<=this.strs.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText = sqlCommand1.CommandText + "," + strs[i];
			}
			// Every column is matched against the search text and the matches are OR'd inside one
			// parenthesis, so the depot condition added below applies to the whole group.
			sqlCommand1.CommandText = sqlCommand1.CommandText + "  from 仓储库存_现有量表 where (" + strs[0] + " like '%'+@arg+'%'";
			for(int i=1;i<=this.strs.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText = sqlCommand1.CommandText + "  or " + strs[i] + " like '%'+@arg+'%'";
			}
			// The search text is passed as a parameter rather than spliced into the SQL.
			sqlCommand1.Parameters.Add(new SqlParameter("@arg", Session["EventArg"].ToString()));
			if( this.ViewState["DepotState"] != null)
			{
				sqlCommand1.CommandText = sqlCommand1.CommandText + " ) and ( 仓库编号=@depot)";
				sqlCommand1.Parameters.Add(new SqlParameter("@depot", this.ViewState["DepotState"].ToString()));
			}
			else
			{
				sqlCommand1.CommandText = sqlCommand1.CommandText + " )";
			}
			sqlConnection1.Open();
			SqlDataReader dataReader = sqlCommand1.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}

		private void ShowAll()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = this.sqlConnection1;
			sqlCommand1.CommandText = "SELECT " + strs[0];
			for(int i=1;i<=this.strs.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText = sqlCommand1.CommandText + "," + strs[i];
			}
			sqlCommand1.CommandText = sqlCommand1.CommandText + "  from 仓储库存_现有量表  ";
			if( this.ViewState["DepotState"] != null)
			{
				sqlCommand1.CommandText = sqlCommand1.CommandText + " where  仓库编号=@depot";
				sqlCommand1.Parameters.Add(new SqlParameter("@depot", this.ViewState["DepotState"].ToString()));
			}
			sqlConnection1.Open();
			SqlDataReader dataReader = sqlCommand1.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// The reader must stay open through DataBind; callers close it and the connection only
		/// after this returns.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dataReader)
		{
			DataGridPro1.DataSource = dataReader;
			DataGridPro1.DataBind();
		}
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			int index = this.DataGridPro1.GetFirstSelectedItemIndex();
			string stemp;
			if(index == -1)
			{
				Session["Selection"] = null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].depot_state_choose_top");
				return ;
			}
			// The third and fourth grid cells are joined with a dot, and the "&nbsp;" written for
			// empty cells is removed. For example, A1 and an empty cell give "A1.".
			stemp = DataGridPro1.theDataGrid.Items[index].Cells[2].Text + "." + DataGridPro1.theDataGrid.Items[index].Cells[3].Text;
			stemp = stemp.Replace("&nbsp;","");
			Session.Add("Selection",stemp);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].depot_state_choose_top");
		}
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			int index = this.DataGridPro1.GetFirstSelectedItemIndex();
			string stemp;
			stemp = DataGridPro1.theDataGrid.Items[index].Cells[2].Text + "." + DataGridPro1.theDataGrid.Items[index].Cells[3].Text;
			stemp = stemp.Replace("&nbsp;","");
			Session.Add("thingNumber",stemp);
			JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}

		private void depot_state_choose_main_Init(object sender, System.EventArgs e)
		{
			// Single selection keeps GetFirstSelectedItemIndex pointing at the only chosen row.
			DataGridPro1.bAllowMultiSelection = false;
			if(!Page.IsPostBack)
			{
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}
			// Columns are rebuilt on every request, postbacks included, because they are added in
			// code and not declared in markup.
			strs = new string[]{"物料编号","仓库编号","货位编号","箱位编号","批次编号","现有数量"};//编写要从数据库提取的字段
			for(int i=0;i<=this.strs.GetUpperBound(0);i++)
			{
				BoundColumn boundColumn = new BoundColumn();
				boundColumn.HeaderText = strs[i];	//设置要显示的字段
				boundColumn.DataField = strs[i];	//绑定相应的数据库字段列
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}
		}
	}
}
