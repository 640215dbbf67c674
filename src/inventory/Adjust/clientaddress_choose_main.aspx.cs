/*
 * Lists rows of 基础信息_客户地址 in a grid so the user can pick one address. The Init handler fills strs
 * with two column names and builds the grid's bound columns from them, and every query method
 * selects exactly those columns, so Init must run before any query. Page_Load takes a base
 * condition once from Session["strWhere"] into ViewState. It then runs the one-shot command in
 * Session["Event"] (ShowAll, Search or Filter) to rebuild the grid. A single click stores the
 * first cell in Session["Selection"] and resubmits the top frame's form; a double click stores it
 * as Session["thingNumber"] and closes the window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;


namespace brametra.inventory.Adjust
{
	/// <summary>
	/// clientaddress_choose_main 的摘要说明。
	/// </summary>
	public class clientaddress_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Column names shared by the Init handler, which builds the grid columns, and by all three
		/// query builders; index 0 is the key column whose cell becomes the selection.
		/// </summary>
		protected string [] strs;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				// Without a logged-in uid the request goes to the login page, and handling stops
				// before any grid wiring or query.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// Handlers are attached on every request, not only the first, because delegate wiring
			// belongs to the page instance and is lost between requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

			if (!Page.IsPostBack)
			{
				// The base condition is copied into ViewState only on the first request, so later
				// changes to Session["strWhere"] do not reach this page instance; an empty string
				// means no base condition.
				if (Session["strWhere"]!=null) 
					ViewState["strWhere"]=Session["strWhere"];
				else 
					ViewState["strWhere"]="";

				ShowAll(ViewState["strWhere"].ToString());
			}

			
			// Session["Event"] works as a one-shot command: each known branch clears it after
			// running so a later postback does not repeat the query, and unknown values are left
			// in place. On a first request it can run right after ShowAll.
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll(ViewState["strWhere"].ToString());
						Session["Event"] = null;
						break;
					case "Search":
						ShowSearchResult(ViewState["strWhere"].ToString());
						Session["Event"] = null;
						break;
					case "Filter":
						ShowFilterResult(ViewState["strWhere"].ToString());
						Session["Event"] = null;
						break;
				}
			}
		}
			


		#region 展现数据
		void ShowSearchResult(string strID)
		{
			string strCommand;
			int iCounter;

			strCommand = "Select  "+strs[0];
			// GetUpperBound(0) is the last index, so with the two names in strs the loop runs once
			// and yields 地址编号,地址.
			for (iCounter=1; iCounter<=strs.GetUpperBound(0); iCounter++)
				strCommand = strCommand+","+strs[iCounter];

			// Every column is matched with like '%term%' against Session["EventArg"], and the
			// tests are or-ed inside one parenthesis so the base condition added below applies to
			// all of them. Single quotes are doubled to stay inside the literal; for example, term
			// ab gives (地址编号 like '%ab%' or 地址 like '%ab%').
			strCommand =strCommand+"  from 基础信息_客户地址 where  ( "+strs[0]+"  like  '%"+Session["EventArg"].ToString().Replace("'","''")+"%'  ";
			for (iCounter=1; iCounter<=strs.GetUpperBound(0); iCounter++)
				strCommand = strCommand+" or  "+strs[iCounter]+"  like  '%"+Session["EventArg"].ToString().Replace("'","''")+"%'  ";
			strCommand =strCommand+")";

			if (strID != "")
				strCommand = strCommand+"  and  "+strID;

			DBZenberia oDBZenberia = new DBZenberia();
			oDBZenberia.ExecuteSelectCommand(strCommand,"基础信息_客户地址");
			
			ShowDataGrid(oDBZenberia.theDataSet.Tables["基础信息_客户地址"]);
		}

		void ShowFilterResult(string strID)
		{
			string strCommand;
			int iCounter;

			strCommand = "Select  "+strs[0];
			for (iCounter=1; iCounter<=strs.GetUpperBound(0); iCounter++)
				strCommand = strCommand+","+strs[iCounter];

			// Here Session["EventArg"] is used as a ready-made SQL condition, wrapped in
			// parentheses so that and-ing strID cannot regroup its or terms.
			strCommand =strCommand+"  from  基础信息_客户地址 where  ("+Session["EventArg"].ToString()+")";

			if (strID != "")
				strCommand = strCommand+"  and  "+strID;

			DBZenberia oDBZenberia = new DBZenberia();
			oDBZenberia.ExecuteSelectCommand(strCommand,"基础信息_客户地址");
			
			ShowDataGrid(oDBZenberia.theDataSet.Tables["基础信息_客户地址"]);
		}

		void ShowAll(string strID)
		{
			string strCommand;
			int iCounter;

			strCommand = "Select  "+strs[0];
			for (iCounter=1; iCounter<=strs.GetUpperBound(0); iCounter++)
				strCommand = strCommand+","+strs[iCounter];
					
			strCommand =strCommand+"  from  基础信息_客户地址   ";

			// With no base condition the query has no where clause at all; otherwise strID becomes
			// the whole clause.
			if (strID != "")
				strCommand =strCommand+"   where  "+strID;
			
			DBZenberia oDBZenberia = new DBZenberia();
			oDBZenberia.ExecuteSelectCommand(strCommand,"基础信息_客户地址");

			ShowDataGrid(oDBZenberia.theDataSet.Tables["基础信息_客户地址"]);
		}

		void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			this.DataGridPro1.DataBind();		
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// The selection is read back from the grid, not from the event arguments. A value of
			// -1 means no row is selected, and clearing Session["Selection"] makes the top frame
			// disable its confirm button when it reloads.
			int intIndex = DataGridPro1.GetFirstSelectedItemIndex();
			if (intIndex == -1)
			{
				//没有数据行被选中
				Session["Selection"] = null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].clientaddress_choose_top");
				return;
			}

			// Cell 0 is the first name in strs, 地址编号, so the address number is the value passed
			// on.
			string strNumber = DataGridPro1.theDataGrid.Items[intIndex].Cells[0].Text;
			Session.Add("Selection", strNumber);

			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].clientaddress_choose_top");
		}
		#endregion

		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			// Uses the first selected row rather than the clicked row index passed in. The number
			// goes to Session["thingNumber"], the same key the top frame's confirm writes, and the
			// dialog's return value is set to SubmitForm before the window closes.
			int intIndex = DataGridPro1.GetFirstSelectedItemIndex();

			Session.Add("thingNumber", DataGridPro1.theDataGrid.Items[intIndex].Cells[0].Text);
			JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");		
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
			this.Init += new System.EventHandler(this.clientaddress_choose_main_Init);
		}
		#endregion

		/// <summary>
		/// clientaddress_choose_main_Init
		/// </summary>
		private void clientaddress_choose_main_Init(object sender, EventArgs e)
		{
			// Runs in Init, before Page_Load, and on every request, so strs and the bound columns
			// exist before any query binds; the widths 80,120 match the two columns.
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro1.szColumnsWidth = "80,120";
			if (!Page.IsPostBack)
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;

			strs = new string[2];
			strs[0] = "地址编号";
			strs[1] = "地址";
			for (int i=0; i<=strs.GetUpperBound(0); i++)
			{
				BoundColumn column = new BoundColumn();
				column.HeaderText = strs[i];
				column.DataField = strs[i];
				this.DataGridPro1.theDataGrid.Columns.Add(column);
			}
		}
	}
}
