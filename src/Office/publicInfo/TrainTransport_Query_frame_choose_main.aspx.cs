/*
 * Lists stations from the 协同办公_车站名称 table in a single-selection grid and passes the chosen station
 * back through session state. Init fills strs and adds one grid column per entry, and every query
 * method reads strs, so Init must run before Load. On the first request, and for an Event of
 * Filter, Search or ShowAll in the query string, a query method builds a SELECT over strs, opens
 * the shared connection, binds the reader and then closes both. A single click stores the first
 * cell in Session["Selection"] and submits the top frame's form; a double click stores it in
 * Session["thingNumber"] and closes the window.
 */
namespace brametra.Office.publicInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;


	/// <summary>
	/// 本页面，显示可供选择的车站列表
	/// </summary>
	public class TrainTransport_Query_frame_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected string[] strShowFields;
		/// <summary>
		/// Column names in select order; index 0 is 车站名称, which is the cell both click handlers
		/// read.
		/// </summary>
		protected string[] strs;
		/// <summary>
		/// Shared by all three query methods, each of which opens it before reading and closes it
		/// after binding.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Wired on every request, postbacks included, so the grid can raise both events.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick+=new CustomControl.DataGridPro.dlgtDblClickEventHandler (this.DataGridPro1_OnDblClick);
			if(!Page.IsPostBack)

			{
				ShowAll();
				// Clears any station left in Session["thingNumber"] by an earlier double-click in
				// this session.
				Session["thingNumber"]=null;
			}
			// The event name comes from the query string, but its argument comes from
			// Session["EventArg"]. Unknown names rebind nothing. A first request with
			// Event=ShowAll binds the grid twice.
			if(Request.QueryString["Event"]!=null)
			{
				switch (Request.QueryString["Event"].ToString())
				{
					case "Filter":
						ShowFilterResult();
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						break;
					case "ShowAll":
						ShowAll();
						Session["Event"]=null;
						break;

				}
				// Points the form's action at the bare page URL, without the query string that
				// carries Event.
				JSUtil.ExecuteBlock(this,"document.TrainTransport_Query_frame_choose_main.action = 'TrainTransport_Query_frame_choose_main.aspx'");
			}
		}
		private void ShowFilterResult()//根据过滤条件显示查询结果
		{
			//构造一条查询语句
			System.Data.SqlClient.SqlCommand sqlCommand1=new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection=this.sqlConnection1;
			sqlCommand1.CommandText="select "+strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText+=","+strs[i];
			}
			// DBUtil.ParameterizeFilter receives the session filter text along with the command,
			// and its result becomes the WHERE clause. A missing EventArg throws here.
			sqlCommand1.CommandText+=" from 协同办公_车站名称  where "+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),sqlCommand1);



			//执行查询语句，并将结果返回给DataReader对象
			sqlConnection1.Open( );
			SqlDataReader dataReader1=sqlCommand1.ExecuteReader( );

			//显示结果
			ShowDataGrid(dataReader1);
			dataReader1.Close( );
			sqlConnection1.Close( );
		}

		private void ShowSearchResult()//根据查找条件显示查询结果
		{
			//构造一条查询语句
			System.Data.SqlClient.SqlCommand sqlCommand1=new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection=this.sqlConnection1;
			sqlCommand1.CommandText="SELECT "+strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText+=","+strs[i];
			}
			// Each column is matched with LIKE '%text%', the matches are joined with OR, and
			// single quotes are doubled. For example, EventArg 北 gives where 车站名称 like '%北%' or
			// 车站编号 like '%北%'.
			sqlCommand1.CommandText+="  from 协同办公_车站名称 where "+strs[0]+" like '%"+Session["EventArg"].ToString().Replace("'","''")+"%'";
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText+="  or "+strs[i]+" like '%"+Session["EventArg"].ToString().Replace("'","''")+"%'";
			}

			//执行查询语句，并将结果返回给DataReader对象
			sqlConnection1.Open( );
			SqlDataReader dataReader1=sqlCommand1.ExecuteReader( );

			//显示结果
			ShowDataGrid(dataReader1);
			dataReader1.Close( );
			sqlConnection1.Close( );
		}

		//显示在DataGrid中
		private void ShowDataGrid(SqlDataReader dataReader)
		{
			// The reader is bound directly, so the connection must stay open until DataBind
			// returns; callers close it afterwards.
			DataGridPro1.DataSource=dataReader;
			DataGridPro1.DataBind();
		}


		private void ShowAll()
		{
			//构造一条查询语句
			System.Data.SqlClient.SqlCommand sqlCommand1=new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection=this.sqlConnection1;
			sqlCommand1.CommandText="SELECT "+strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText+=","+strs[i];
			}
			// Only this query sorts its rows.
			sqlCommand1.CommandText+="  from 协同办公_车站名称 order by 车站名称";

			//执行查询语句，并将结果返回给DataReader对象
			sqlConnection1.Open( );
			SqlDataReader dataReader1=sqlCommand1.ExecuteReader( );

			//显示结果
			ShowDataGrid(dataReader1);
			dataReader1.Close( );
			sqlConnection1.Close( );
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{

			DataGridItem dgi;
			string szValue;

			//得到选中的DataGridItem
			int iIndex = DataGridPro1.GetFirstSelectedItemIndex();
			// -1 means no row is selected; the stored selection is cleared and the top form is
			// still submitted.
			if(iIndex == -1)
			{
				Session["Selection"] = null;
				//这样提交的一定是最新的ViewState，不会发生ViewState丢失的问题
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].TrainTransport_Query_frame_choose_top");
				return;
			}

			dgi = DataGridPro1.theDataGrid.Items[iIndex];

			//---------------------------------
			//选择的就是车站名称
			szValue = dgi.Cells[0].Text;

			//---------------------------------
			//把被选中的存入Session中
			Session.Add("Selection", szValue);

			//这样提交的一定是最新的ViewState，不会发生ViewState丢失的问题
			JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].TrainTransport_Query_frame_choose_top");

		}

		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{

       		DataGridItem dgi;
			string szValue;

			//得到选中的DataGridItem
			int iIndex = DataGridPro1.GetFirstSelectedItemIndex();
			// Uses the first selected row, not iMouseDblClickedRowIndex.
			dgi = DataGridPro1.theDataGrid.Items[iIndex];

			//---------------------------------
			//选择的就是车站名称
			szValue = dgi.Cells[0].Text;

			//---------------------------------
			//把被选中的存入Session中
			Session.Add("thingNumber", szValue);

			// Hands "SubmitForm" back as the window's return value before the window closes.
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.TrainTransport_Query_frame_choose_main_Init);

		}
		#endregion

		private void TrainTransport_Query_frame_choose_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowMultiSelection=false;
			// Widths for the two columns.
			DataGridPro1.szColumnsWidth = " 100,100";
			if(!IsPostBack)
			{
				// Alignment is set only on the first request.
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			// Rebuilt on every request. This order fixes both the SELECT column order and the grid
			// column order.
			strs=new string[2];
			strs[0]="车站名称";
			strs[1]="车站编号";
			for (int i=0;i<=strs.GetUpperBound(0);i++)
			{
				BoundColumn col1=new BoundColumn();
				col1.HeaderText=strs[i];
				col1.DataField=strs[i];
				DataGridPro1.theDataGrid.Columns.Add(col1);
			}

		}
	}
}
