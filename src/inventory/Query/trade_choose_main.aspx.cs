/*
 * Shows business codes from 系统数据_业务控制 in a single-select grid so the user can pick one in a
 * chooser dialog. The Init handler fills `strs` and adds one grid column per entry. Page_Load then
 * checks the login, hooks up the grid events and loads the fixed list on the first request. After
 * that it carries out any command left in Session["Event"]: show all, search or filter, using
 * Session["EventArg"]. Selecting a row puts its first cell into Session["Selection"] and resubmits
 * the top frame; double-clicking puts it into Session["thingNumber"] and closes the window.
 */
namespace brametra.inventory.Query 
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	
	/// <summary>
	///		trade_choose_main 的摘要说明。
	/// </summary>
	public class trade_choose_main : System.Web.UI.Page 
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if( Session["uid"] == null || Session["uid"].ToString() == "")
			{
				// Response.End stops the request, so the return only keeps the method from reading
				// on.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			} 
			// A new page object handles each request, so both handlers must be attached on every
			// load, postbacks included, before the grid raises its events.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick +=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			if(!Page.IsPostBack)
			{
				ShowAll();
			}
			//事件状态值
			if( Session["Event"] != null)
			{
				// Session["Event"] is set outside this page. Each handled case clears it, so the
				// same command does not run again on the next load. An unknown value is left in
				// place.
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

		/// <summary>
		/// 显示满足条件的记录
		/// </summary>
		private void ShowSearchResult()
		{
			// Builds the column list from `strs`, giving "Select  业务编号,业务说明".
			string strSQL="Select  "+ strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				strSQL=strSQL+","+strs[i];
			}
			// Doubling single quotes keeps the term inside the SQL literal (O'K becomes O''K). The
			// % and _ characters still act as LIKE wildcards.
			string strArg=Session["EventArg"].ToString().Replace("'","''");
			// Matches the term as a substring of any listed column. With "ADJ" the clause is (
			// 业务编号 like '%ADJ%' or 业务说明 like '%ADJ%' ).
			strSQL = strSQL +"  from 系统数据_业务控制 where  ( "  + strs[0] + "  like  '%" + strArg+ "%'  " ;
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				strSQL=strSQL+" or  " + strs[i] + "  like  '%" + strArg+ "%'  " ; 
			}
			strSQL=strSQL + ")";
			DBZenberia dbhexie  = new DBZenberia();
			dbhexie.ExecuteSelectCommand(strSQL,"系统数据_业务控制");
			this.ShowDataGrid(dbhexie.theDataSet.Tables["系统数据_业务控制"]);
		}
		/// <summary>
		/// 显示满足条件的记录
		/// </summary>
		private void ShowFilterResult()
		{
			string strSQL="Select  "+ strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				strSQL=strSQL+","+strs[i];
			}
			// Session["EventArg"] is placed as it stands, as a whole condition inside the
			// parentheses, so the caller must supply a complete SQL expression.
			strSQL=strSQL+"  from  系统数据_业务控制 where  ("+Session["EventArg"].ToString()+")";
			DBZenberia dbhexie  = new DBZenberia();
			dbhexie.ExecuteSelectCommand(strSQL,"系统数据_业务控制");
			this.ShowDataGrid(dbhexie.theDataSet.Tables["系统数据_业务控制"]);
		}

		/// <summary>
		/// 显示系统中的全部纪录
		/// </summary>
		private void ShowAll()
		{
			string strSQL="Select  "+ strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				strSQL=strSQL+","+strs[i];
			}
			// Only this query limits the rows to the fixed set of nine 业务编号 values; search and
			// filter query the whole table.
			strSQL=strSQL+"  from  系统数据_业务控制 where 业务编号 = 'TFO'  or 业务编号 = 'ADJI'  or 业务编号 = 'SHP' or 业务编号 = 'OBS'  or 业务编号 = '6303'  or 业务编号 = '7503'  or 业务编号 = '8101' or 业务编号 = '9101' or 业务编号 = '7102' ";
			DBZenberia dbhexie  = new DBZenberia();
			dbhexie.ExecuteSelectCommand(strSQL,"系统数据_业务控制");
			this.ShowDataGrid(dbhexie.theDataSet.Tables["系统数据_业务控制"]);
		}

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		} 
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// A result of -1 means no row is selected. The top frame is resubmitted in that case
			// too, so it can disable its confirm button.
			int iIndex=DataGridPro1.GetFirstSelectedItemIndex();
			if(iIndex==-1)
			{
				this.Session["Selection"]=null;
				//更新top窗口的按钮：禁用
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].trade_choose_top");
				return;
			}
			// Cells[0] holds 业务编号, because strs[0] is the first column added in Init.
			Session.Add("Selection",DataGridPro1.theDataGrid.Items[iIndex].Cells[0].Text);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].trade_choose_top");
		}

		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			// Reads the first selected row rather than the double-clicked row index that the
			// handler receives.
			int iFirstSelectedItemIndex=this.DataGridPro1.GetFirstSelectedItemIndex();
			Session.Add("thingNumber",DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex].Cells[0].Text);
			
			// The code itself has already been handed over in Session["thingNumber"]; the
			// returnValue only tells the opening window to submit.
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// base.OnInit raises Init, so InitializeComponent must run first. Otherwise
			// trade_choose_main_Init is not attached in time and `strs` stays null.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.trade_choose_main_Init);

		}
		/// <summary>
		/// Column names used for both the grid and the SQL. Their order sets the cell indices the
		/// event handlers read.
		/// </summary>
		protected string[] strs;

		/// <summary>
		/// Runs on every request, before Page_Load, so `strs` is always set when a query method
		/// builds its SQL.
		/// </summary>
		private void trade_choose_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowMultiSelection=false;
			// Widths for the two columns, in the order of `strs`.
			DataGridPro1.szColumnsWidth="80,120";
			if(!this.Page.IsPostBack)
			{
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			strs=new string[2];
			strs[0]="业务编号";
			strs[1]="业务说明";
			for(int i =0;i<=strs.GetUpperBound(0);i++)
			{
				BoundColumn bcf=new BoundColumn();
				bcf.HeaderText=strs[i];
				bcf.DataField=strs[i];
				DataGridPro1.theDataGrid.Columns.Add(bcf);
			}


		}

	}
}
