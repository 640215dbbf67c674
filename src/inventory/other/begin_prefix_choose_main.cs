/*
 * Lists rows of the 系统数据_单据编号 table in a grid, limited by the session's group, so the user can
 * pick one. The Init handler fills strs and builds matching grid columns before Load runs; Load
 * and the Show methods then use strs to build the select list. The where clause is kept in
 * ViewState across postbacks. Session["Event"] and Session["EventArg"], set outside this page,
 * choose between a full list, a text search and a filter. Clicking a row stores its first cell in
 * Session["Selection"]; double-clicking stores it in Session["thingNumber"] and closes the window.
 */
namespace brametra.inventory.other
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class begin_prefix_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Column names used both for grid columns and for select lists; the first one is the
		/// column whose cell value is handed back.
		/// </summary>
		protected String[] strs;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				// The return stops the rest of the handler from running for a user who is not
				// logged in.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// Delegate subscriptions are not kept between requests, so they are attached on every
			// load, postbacks included.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);

			if(!Page.IsPostBack)
			{				
				if(Session["Group"]!=null)
				{
					// Quotes are doubled so the group name stays one SQL literal; for example, a
					// group A'B becomes 'A''B'.
					this.ViewState["strWhere"] = " 组别='"+Session["Group"].ToString().Replace("'","''")+"' and  级数='2'  and  禁用='N'";
				}
				else
				{
					this.ViewState["strWhere"] = "";
				}

				ShowAll(this.ViewState["strWhere"].ToString());
			}

			// Each handled event is cleared so a later postback does not run it again; an
			// unrecognised value is left in the session.
			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll(this.ViewState["strWhere"].ToString());
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult(ViewState["strWhere"].ToString());
						Session["Event"]=null;
						break;
					case "Filter":
						ShowFilterResult(ViewState["strWhere"].ToString());
						Session["Event"]=null;
						break;
				}
			}
		}


		/// <summary>
		/// Matches the session text anywhere in any listed column, so with four columns it adds
		/// "and (前缀 like '%x%' or ... or 说明 like '%x%')".
		/// </summary>
		private void ShowSearchResult(string strID)
		{
			string sqlcommand = "Select  "+strs[0];
			int i;
			// GetUpperBound(0) is 3 for the four-element array, so indices 1 to 3 follow strs[0]
			// with commas.
			for(i=1;i<=strs.GetUpperBound(0);i++)
			{
				sqlcommand += ","+strs[i];
			}
			
			sqlcommand += "  from  系统数据_单据编号 where "+strID+"  and ( "+strs[0]+"  like  '%"+Session["EventArg"].ToString().Replace("'","''")+"%'  ";
			
			for(i=1;i<=strs.GetUpperBound(0);i++)
			{				
				sqlcommand += " or  "+strs[i]+"  like  '%"+Session["EventArg"].ToString().Replace("'","''")+"%'  ";
			}
			sqlcommand +=")";
		
			DBZenberia dbhexie=new DBZenberia();
			
			dbhexie.ExecuteSelectCommand(sqlcommand,"系统数据_单据编号");
			ShowDataGrid(dbhexie.theDataSet.Tables["系统数据_单据编号"]);
		}

		private void ShowFilterResult(string strID)
		{
			string sqlcommand = "Select  "+strs[0];
			int i;
			for(i=1;i<=strs.GetUpperBound(0);i++)
			{
				sqlcommand += ","+strs[i];
			}
			
			DBZenberia dbhexie = new DBZenberia();
			// The filter text is passed together with this object's select command, so the object
			// must exist before the SQL string is completed.
			sqlcommand += "  from  系统数据_单据编号 where "+strID+" and  ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),dbhexie.theSqlSelectCommand)+")";

			dbhexie.ExecuteSelectCommand(sqlcommand,"系统数据_单据编号");
			ShowDataGrid(dbhexie.theDataSet.Tables["系统数据_单据编号"]);
		}


		private void ShowAll(string strID)
		{
			string sqlcommand = "Select  "+strs[0];
			int i;
			for(i=1;i<=strs.GetUpperBound(0);i++)
			{
				sqlcommand += ","+strs[i];
			}

			sqlcommand += "  from  系统数据_单据编号 where "+strID;

			DBZenberia dbhexie=new DBZenberia();
			dbhexie.ExecuteSelectCommand(sqlcommand,"系统数据_单据编号");
			ShowDataGrid(dbhexie.theDataSet.Tables["系统数据_单据编号"]);
		}


		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}

		#region
		//单选按钮时
		#endregion
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// A result of -1 means no row is selected; the stored selection is cleared so the top
			// frame sees none.
			int i=DataGridPro1.GetFirstSelectedItemIndex();
			if(i==-1)
			{
				Session["Selection"]=null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].begin_prefix_choose_top");  
				return;
			}
			// Cell 0 holds 前缀 because it is the first column added in the Init handler.
			Session.Add("Selection",DataGridPro1.theDataGrid.Items[i].Cells[0].Text);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].begin_prefix_choose_top");  
		}


		#region
		// 双击选择
		#endregion
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			// The first selected row is used, not the clicked row index; with single selection
			// these are the same row.
			int i=DataGridPro1.GetFirstSelectedItemIndex();
			Session.Add("thingNumber",DataGridPro1.theDataGrid.Items[i].Cells[0].Text);

			// Sets the dialog's return value so the window that opened it can tell a choice was
			// made.
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
            JSUtil.CloseWindow(this);     
 
		}


		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// 对于 ASP.NET Web 窗体设计器是必需的
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so that the Init handler is attached
			// before the Init event fires.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法这一 - 不要使用
		/// 代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ID="begin_prefix_choose_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.begin_prefix_choose_mainaspx_Init);
		}
		#endregion

		
		private void begin_prefix_choose_mainaspx_Init(object sender, System.EventArgs e)
		{
			// With single selection, GetFirstSelectedItemIndex returns the only selected row.
			DataGridPro1.bAllowMultiSelection=false;
			if(!Page.IsPostBack)
			{
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}

			// Runs on every request because strs is not persisted, and Load needs it.
			strs = new string[4];
			strs[0]="前缀";
            strs[1]="当前编号";
			strs[2]="结束编号";
			strs[3]="说明";
            

			int i;
			BoundColumn Column;
			// The columns are rebuilt on every request because columns added in code are not
			// restored from view state.
			for(i=0;i<=strs.GetUpperBound(0);i++)
			{
				Column=new BoundColumn();
				Column.HeaderText=strs[i];
				Column.DataField=strs[i];
				DataGridPro1.theDataGrid.Columns.Add(Column);
			}
		}
	}
}
