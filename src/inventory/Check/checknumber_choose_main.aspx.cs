/*
 * Lists count records from 仓储库存_盘点数量 in a single-select grid and lets the user pick one 盘点单号. The
 * Init handler fills strs with the six column names before Page_Load runs. Every query builds its
 * SELECT list from strs, so the grid columns and the SQL always match. Page_Load checks the login
 * and wires the grid events, then runs the query named in Session["Event"] (ShowAll, Search or
 * Filter) once and clears the flag. Selecting a row reposts the top toolbar frame with the chosen
 * number, while double-clicking stores it in Session["thingNumber"] and closes the window.
 */
namespace brametra.inventory.Check
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;
	using System.Data.SqlClient;

	/// <summary>
	/// checknumber_choose_main 的摘要说明。
	/// </summary>
	public class checknumber_choose_main : System.Web.UI.Page
	{
		//建立数据库链接
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected string[] strs;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a logged-in uid the page redirects to the login page and stops before any
			// grid work.
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			///注册DataGridPro的自定义事件
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			// Both grid handlers are attached on every request, postbacks included, because a new
			// page instance serves each request and the grid's events fire after Load.
			DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);

			if(!IsPostBack)
			{
				if(Session["strWhere"]!=null)
				{
					//从session中得到上次的strWhere
					ViewState["strWhere"] = Session["strWhere"];
				}
				else
				{
					ViewState["strWhere"] = "";
				}
				ShowAll();
			}

			// Session["Event"] is cleared after one use so a later postback does not rerun the
			// same query. On a first load with a pending event, the grid is bound twice and the
			// event's result is what shows.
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

				}
			}
		}



		private void ShowSearchResult()//显示搜索得到的数据
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			myCommand.CommandText = "SELECT  " + strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				myCommand.CommandText = myCommand.CommandText + "," + strs[i];
			}

			myCommand.CommandText = myCommand.CommandText + "  from 仓储库存_盘点数量  where   "; 
			myCommand.CommandText = myCommand.CommandText+ strs[0] +"  like '%' + @EventArg + '%'";
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				myCommand.CommandText = myCommand.CommandText + " or  "+ strs[i] +"  like '%' + @EventArg + '%'";
			}
			myCommand.Parameters.AddWithValue("@EventArg", Session["EventArg"].ToString());


			sqlConnection1.Open();
			SqlDataReader dataReader = myCommand.ExecuteReader();
			this.ShowDataGrid(dataReader);
			dataReader.Close();

			sqlConnection1.Close();
		}

		/// <summary>
		/// Session["EventArg"] is appended as the entire WHERE clause text, so it must already be a
		/// complete SQL condition over the columns in strs.
		/// </summary>
		private void ShowFilterResult()
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			myCommand.CommandText = "SELECT " + strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				myCommand.CommandText = myCommand.CommandText + "," + strs[i];
			}
			myCommand.CommandText = myCommand.CommandText + "  from " + "仓储库存_盘点数量 ";
			myCommand.CommandText = myCommand.CommandText + "  where   " + Session["EventArg"].ToString();

			sqlConnection1.Open();
			SqlDataReader dataReader = myCommand.ExecuteReader();
			this.ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}

		private void ShowAll()//显示所有的数据
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			myCommand.CommandText = "SELECT  " + strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				myCommand.CommandText = myCommand.CommandText + "," + strs[i];
			}
			myCommand.CommandText = myCommand.CommandText + "  from " + "仓储库存_盘点数量";

			sqlConnection1.Open();
			SqlDataReader dataReader = myCommand.ExecuteReader();
			this.ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}

		//显示数据
		private void ShowDataGrid(SqlDataReader dataReader)
		{
			DataGridPro1.DataSource = dataReader;
			DataGridPro1.DataBind();
		}
		/// <summary>
		/// With multi-selection off, GetFirstSelectedItemIndex gives the one selected row, or -1
		/// when the click cleared it. In that case the {*null*} marker is sent, which the top page
		/// turns into no selection.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string NewSelection;
			int iIndex;
			iIndex = DataGridPro1.GetFirstSelectedItemIndex();
			if(iIndex == -1)
			{
				JSUtil.ExecuteBlock(this,
					"parent.frames[\"frame_top\"].checknumber_choose_top.action=\"checknumber_choose_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].checknumber_choose_top.submit()"
					);
				return;
			}

			//命名行列
			NewSelection = DataGridPro1.theDataGrid.Items[iIndex].Cells[0].Text;

			// Cell 0 holds 盘点单号 because that is strs[0]. The value is URL-encoded before it goes
			// into the SelectionNumber query string of the top frame's form.
			JSUtil.ExecuteBlock(this,
				"parent.frames[\"frame_top\"].checknumber_choose_top.action=\"checknumber_choose_top.aspx?SelectionNumber=" + Server.UrlEncode(NewSelection) +"\";\n parent.frames[\"frame_top\"].checknumber_choose_top.submit()"
				);
		}
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			string NewSelection ;
			int iIndex = DataGridPro1.GetFirstSelectedItemIndex();
			//命名行列
			NewSelection = DataGridPro1.theDataGrid.Items[iIndex].Cells[0].Text;
			// Session["thingNumber"] carries the picked number out of this window. The returnValue
			// SubmitForm is the same one the top page's OK button sets, so both ways of picking
			// end alike.
			Session.Add("thingNumber",NewSelection);

			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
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
			this.Init +=new EventHandler(checknumber_choose_main_Init); 
		}

		#endregion

		private void checknumber_choose_main_Init(object sender, System.EventArgs e)
		{
			// Single selection keeps GetFirstSelectedItemIndex meaningful in both grid handlers.
			DataGridPro1.bAllowMultiSelection = false;
			if(!this.IsPostBack)
			{
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			// strs is rebuilt on every request since page fields do not survive a postback. Each
			// name serves as both column header and data field, so a name here must match a column
			// of 仓储库存_盘点数量.
			strs = new string[6];
			strs[0] = "盘点单号";
			strs[1] = "仓库编号";
			strs[2] = "物料编号";
			strs[3] = "批次编号";
			strs[4] = "帐面数量";
			strs[5] = "盘点数量";
			
			BoundColumn dgTColumn;
			for(int j=0;j<=strs.GetUpperBound(0);j++)
			{
				dgTColumn = new BoundColumn();
				dgTColumn.HeaderText = strs[j]; ;
				dgTColumn.DataField = strs[j];
				DataGridPro1.theDataGrid.Columns.Add(dgTColumn);
			}
		}
	}
}
