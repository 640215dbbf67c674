/*
 * Lists the warehouses whose responsible list contains the logged-in user, in a single-select
 * grid, and reports the chosen row to the toolbar frame. Init builds four bound columns from strs
 * before Load runs. Load fills the grid on the first request, or when Session["Event"] holds
 * "ShowAll" or "Search", and clears that flag once it is used. Selecting a row posts its first
 * cell to create_depot_choose_top as SelectionNumber. Double-clicking stores the first cell in
 * Session["thingNumber"], sets the window's return value and closes the dialog.
 */
namespace brametra.Quality.Productiontask
{
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using brametra.CustomControl;
	using System.Data.SqlClient;

	public class create_depot_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.String[] strs; //列表显示的数据库中字段名
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource= dreader;
			DataGridPro1.DataBind();		
		}
		/// <summary>
		/// With no row selected, sends the literal {*null*}, which the top page turns back into "no
		/// selection". Otherwise, the first cell's text is URL-encoded into the query string.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged( ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			String thingNumber;
			int iSelectedIndex = DataGridPro1.GetFirstSelectedItemIndex();
			if (iSelectedIndex==-1)
			{				
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].create_depot_choose_top.action=\"create_depot_choose_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].create_depot_choose_top.submit()");	
				return;			
			}			
			thingNumber=DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[0].Text;
				
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].create_depot_choose_top.action=\"create_depot_choose_top.aspx?SelectionNumber="+ Server.UrlEncode(thingNumber) +"\";\n parent.frames[\"frame_top\"].create_depot_choose_top.submit()");			
		}
		/// <summary>
		/// Reads the row from GetFirstSelectedItemIndex, not from the double-clicked row index, and
		/// hands its first cell to the opener through Session["thingNumber"].
		/// </summary>
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{			
			String thingNumber;              
			int iSelectedIndex = DataGridPro1.GetFirstSelectedItemIndex();
			thingNumber=DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[0].Text;
			Session.Add("thingNumber",thingNumber);	
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);			
		}
		private void ShowAll()
		{
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
			cmd.Connection = sqlConnection1
				;			
			// CommandText starts empty, so this yields "select " followed by the four strs names
			// joined by commas.
			cmd.CommandText = cmd.CommandText+ "select " + strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				cmd.CommandText = cmd.CommandText +"," +strs[i];
			}
			// Keeps rows whose comma-separated responsible list holds the user's employee number.
			// With a list E01,E02 and number E02, ",E01,E02," matches "%,E02,%", while a number E0
			// would not match because of the surrounding commas.
			cmd.CommandText = cmd.CommandText +" FROM 仓储库存_仓库编号  where (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号=@uid)+',%')";
			cmd.Parameters.Add(new SqlParameter("@uid",Session["uid"].ToString()));
			
			sqlConnection1.Open();
			SqlDataReader dread=cmd.ExecuteReader();
			ShowDataGrid(dread);
			dread.Close();
			sqlConnection1.Close();	
		}
		private void ShowSearchResult()
		{
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
			cmd.Connection = sqlConnection1;

			cmd.CommandText = "select " + strs[0];
			int i;
			for(i=1;i<=strs.GetUpperBound(0);i++)
			{
				cmd.CommandText = cmd.CommandText +"," +strs[i];
			}
			cmd.CommandText = cmd.CommandText +" FROM   仓储库存_仓库编号  " ;
			// Every column is tested with LIKE against Session["EventArg"], and the tests are
			// joined with OR, so a match in any one column keeps the row. For example, an argument
			// of "01" matches a number or a name containing 01.
			cmd.CommandText = cmd.CommandText +"  where (" + strs[0] + " like '%'+@eventArg+'%'";			
			for(i=1;i<=strs.GetUpperBound(0);i++)
			{
				cmd.CommandText = cmd.CommandText +"  or " + strs[i] + " like '%'+@eventArg+'%'";			
			}
			// The responsible column is matched as a comma list, the same way as in ShowAll.
			cmd.CommandText =cmd.CommandText+ ") and (','+负责人+',' like  '%,'+(select top 1 员工编号 from 基础信息_员工编号 where  用户帐号=@uid)+',%')";
			cmd.Parameters.Add(new SqlParameter("@eventArg",Session["EventArg"].ToString()));
			cmd.Parameters.Add(new SqlParameter("@uid",Session["uid"].ToString()));
			try
			{
				sqlConnection1.Open();
				SqlDataReader dread=cmd.ExecuteReader();
				ShowDataGrid(dread);
				dread.Close();			
			}
			catch
			{

			}
				sqlConnection1.Close();	
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			if ( Session["uid"]==null||Session["uid"].ToString()=="" ) 
			{
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Attached on every load, not only the first, because event wiring is not kept between
			// requests.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			this.DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);
			if(!Page.IsPostBack)
			{
				// The first request always shows the full list; a pending Session["Event"] below
				// may query again.
				ShowAll();
			}
			// The top frame's toolbar sets "ShowAll". The flag is cleared after use, so a later
			// postback does not repeat the query.
			if((Session["Event"]!=null))
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						break;
				}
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
			this.Init += new System.EventHandler(this.create_depot_choose_main_Init);

		}
		#endregion

		/// <summary>
		/// Runs before Load on every request, so strs is filled before ShowAll or ShowSearchResult
		/// builds its SQL. Single selection means the first selected index is the only one.
		/// </summary>
		private void create_depot_choose_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowMultiSelection=false;
			if(!Page.IsPostBack)
			{
				this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}

			// This order sets both the grid columns and the select list. The selection handlers
			// send Cells[0], which is the strs[0] column.
			strs =new string[4] {"仓库编号","仓库名称","所属部门","库位管理"}; 
			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{				
				BoundColumn thecolumn = new BoundColumn();
				thecolumn.HeaderText=strs[i];
				thecolumn.DataField=strs[i];
				DataGridPro1.theDataGrid.Columns.Add(thecolumn);
			}
		}
	}
}
