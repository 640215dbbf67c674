/*
 * Lists rows from 物料档案_基本档案 joined to 物料档案_控制档案 in a single-select grid, so the user can pick one
 * 物料编号. Page_Load rejects anonymous sessions, re-attaches the grid handlers and shows every row on
 * the first request, filtered by Session["strWhere"], which it keeps in ViewState. It then runs a
 * one-shot command taken from Session["Event"]: "ShowAll", or "Search" with the term in
 * Session["EventArg"]. A single click sends the first cell's value to the top frame's form as
 * SelectionNumber. A double click stores that value in Session["manufacturer"] and closes the
 * window.
 */
namespace brametra.Quality.Standard
{
	using System;
	using System.Web;	
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class manufacturer_QueryWindow_basic_choose_main : System.Web.UI.Page
	{
		/// <summary>
		/// ShowAll and ShowSearchResult share this connection. Each opens it, reads, and closes it
		/// again, so the calls must not overlap.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Filled in Init with the four grid column names. After the columns are built, strs[3] is
		/// overwritten; ShowSearchResult reads only strs[0] to strs[2].
		/// </summary>
		protected string[] strs;

		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			// The reader is forward-only, so the grid consumes it during DataBind. Callers close
			// the reader only after this returns.
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// Returns -1 when no row is selected, for example after the user clears the selection.
			int index = DataGridPro1.GetFirstSelectedItemIndex();
			string str;
			if(index == -1)
			{
				// {*null*} is passed as SelectionNumber so the top frame can tell that the
				// selection was cleared rather than changed.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].manufacturer_QueryWindow_basic_choose_top.action=\"manufacturer_QueryWindow_basic_choose_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].manufacturer_QueryWindow_basic_choose_top.submit()");
				return;
			}

		
			// Cells[0] is the first bound column, 物料编号.
			str = ((TableRow)DataGridPro1.theDataGrid.Items[index]).Cells[0].Text;
			
			// UrlEncode keeps characters such as & intact in the query string; "A&B" travels as
			// "A%26B".
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].manufacturer_QueryWindow_basic_choose_top.action=\"manufacturer_QueryWindow_basic_choose_top.aspx?SelectionNumber=" + Server.UrlEncode(str) + "\";\n parent.frames[\"frame_top\"].manufacturer_QueryWindow_basic_choose_top.submit()");

		}


		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			int index = DataGridPro1.GetFirstSelectedItemIndex();
			string str;

			// The chosen 物料编号 goes into the session, and window.returnValue reports "SubmitForm"
			// to the script that opened this window as a dialog.
			str = ((TableRow)DataGridPro1.theDataGrid.Items[index]).Cells[0].Text;
			Session.Add("manufacturer",str);

			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");		
			JSUtil.CloseWindow(this);

		}


		private void ShowAll(string strWhere)
		{
			System.Data.SqlClient.SqlCommand  mysqlcmd = new System.Data.SqlClient.SqlCommand();
			mysqlcmd.Connection = sqlConnection1;


			// 购制 is aliased to 供应型态 so that it matches the DataField of the fourth bound column.
			mysqlcmd.CommandText = "SELECT 物料档案_基本档案.物料编号,物料档案_基本档案.物料名称,物料档案_基本档案.物料规格, 物料档案_基本档案.购制 as 供应型态,物料档案_控制档案.使用状态";
			mysqlcmd.CommandText = mysqlcmd.CommandText + "  from 物料档案_基本档案 ,物料档案_控制档案";
			mysqlcmd.CommandText = mysqlcmd.CommandText + " where  (物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号)";

			// strWhere is appended as is, as one extra AND condition. An empty string adds no
			// filter.
			if(strWhere != "")
			{
				mysqlcmd.CommandText = mysqlcmd.CommandText  + "  and  " + strWhere;
			}

			// ORDER BY must come last, after the optional filter.
			mysqlcmd.CommandText = mysqlcmd.CommandText  + "   ORDER BY 物料档案_基本档案.物料编号 ASC";

			//链接数据库
			sqlConnection1.Open();

			//执行查询命令,返回到dataReader
			System.Data.SqlClient.SqlDataReader dreader = mysqlcmd.ExecuteReader();
		
			ShowDataGrid(dreader);

			dreader.Close();
			sqlConnection1.Close();		

		}

		private void ShowSearchResult(string strWhere)
		{
			System.Data.SqlClient.SqlCommand  mysqlcmd = new System.Data.SqlClient.SqlCommand();
			mysqlcmd.Connection = sqlConnection1;


			mysqlcmd.CommandText = "SELECT 物料档案_基本档案.物料编号,物料档案_基本档案.物料名称,物料档案_基本档案.物料规格, 物料档案_基本档案.购制 as 供应型态,物料档案_控制档案.使用状态";
			mysqlcmd.CommandText = mysqlcmd.CommandText + "  from  物料档案_基本档案,物料档案_控制档案  where  (物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号)";

			if(strWhere != "")
			{
				mysqlcmd.CommandText = mysqlcmd.CommandText  + "  and  " + strWhere;
			}

			
			// Single quotes in the term are doubled so it stays inside the SQL literal: O'Ring
			// becomes O''Ring. The %...% wildcards make this a substring match on 物料编号, 物料名称 and
			// 物料规格.
			mysqlcmd.CommandText = mysqlcmd.CommandText	 + " and ( 物料档案_基本档案." + strs[0] +" like '%" + Session["EventArg"].ToString().Replace("'","''") + "%'";
			mysqlcmd.CommandText = mysqlcmd.CommandText	 + "  or " + strs[1] +" like '%" + Session["EventArg"].ToString().Replace("'","''") + "%'";
			mysqlcmd.CommandText = mysqlcmd.CommandText	 + "  or " + strs[2] +" like '%" + Session["EventArg"].ToString().Replace("'","''") + "%'";
			// 购制 gets no wildcards, so it matches only when the whole term becomes a code; typing
			// 自制 becomes M and finds rows with 购制 = 'M'. The closing parenthesis ends the OR group
			// opened above.
			mysqlcmd.CommandText = mysqlcmd.CommandText	 + "  or 购制 like '" + Session["EventArg"].ToString().Replace("采购","P").Replace("自制","M").Replace("外协","W").Replace("成品","C").Replace("'","''") + "')";

			mysqlcmd.CommandText = mysqlcmd.CommandText	 + "  ORDER BY 物料档案_基本档案.物料编号 ASC";

			//链接数据库
			sqlConnection1.Open();

			//执行查询命令,返回到dataReader
			System.Data.SqlClient.SqlDataReader dreader = mysqlcmd.ExecuteReader();
		
			ShowDataGrid(dreader);

			dreader.Close();
			sqlConnection1.Close();

		}

		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			//对DataGrid字段的内容进行转换成汉字
			TableCell theCell = ((TableRow)e.Item).Cells[3];

			if(theCell.Text.Trim().ToUpper() == "P")
			{
				theCell.Text = "采购";
			}

			if(theCell.Text.Trim().ToUpper() == "M")	theCell.Text = "自制";
			if(theCell.Text.Trim().ToUpper() == "W")	theCell.Text = "外协";
			if(theCell.Text.Trim().ToUpper() == "C")	theCell.Text = "成品";
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			//权限检测
			if( Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Response.End stops the request after the redirect, and the return keeps the rest
				// of the method from running in any case.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			//在这个网页中绑定一个函数，用这个函数来对数据进行处理
			DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);

			// Delegate subscriptions do not survive a postback, so all grid handlers are attached
			// again on every request, before any binding in this method.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			 
			if (!IsPostBack)
			{
				if(Session["strWhere"] != null)
				{
					// The filter is copied into ViewState only on the first request, so later
					// postbacks keep the filter this page opened with even if Session["strWhere"]
					// changes.
					this.ViewState["strWhere"] = Session["strWhere"];
				}
				else
				{
					this.ViewState["strWhere"] = "";
				}


				ShowAll(this.ViewState["strWhere"].ToString());
			}

			// The event is cleared after it is handled, so it runs only once. Unrecognised values
			// stay in the session untouched.
			if( Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll(this.ViewState["strWhere"].ToString());
						Session["Event"] = null;
						break;

					case "Search":
						ShowSearchResult(this.ViewState["strWhere"].ToString());
						Session["Event"] = null;
						break;

					default:
						break;
				}
			}		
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.manufacturer_QueryWindow_basic_choose_main_Init);
		}
		#endregion

			private void manufacturer_QueryWindow_basic_choose_main_Init(object sender, System.EventArgs e)
			{
				// With single selection, GetFirstSelectedItemIndex identifies the one chosen row.
				DataGridPro1.bAllowMultiSelection = false;
				// Widths are listed in the same order as the four columns added below.
				DataGridPro1.szColumnsWidth = "80,160,240,60";
				if(!Page.IsPostBack)
				{
					DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
				}
				strs = new string[4];

				strs[0]= "物料编号";
				strs[1]= "物料名称";
				strs[2]= "物料规格";
				strs[3]= "供应型态";



				System.Web.UI.WebControls.BoundColumn boundColumn;
				// The columns are added on every request, postbacks included, because columns
				// created in code are not rebuilt by the grid.
				for(int i=0;i<=strs.GetUpperBound(0);i++)
				{
					boundColumn = new BoundColumn();

					boundColumn.HeaderText = strs[i];
					boundColumn.DataField = strs[i];
					DataGridPro1.theDataGrid.Columns.Add(boundColumn);
				}

				// This changes only after the loop, so the fourth column keeps DataField 供应型态, the
				// alias the queries produce.
				strs[3]= "购制 as 供应型态";


			}

	}
}
