/*
 * Lists the rows of a significant-events table in a DataGridPro grid and runs commands that arrive
 * in Session["Event"] (with Session["EventArg"] as argument) or in an action query parameter.
 * Page_Load loads all rows on first load, then runs and clears any session command, then handles
 * the query action. Deletion takes two requests: the "Delete" command shows a confirm box that
 * posts back with action=Delete, and DeleteData removes every selected row before both frames are
 * reloaded. Changes in the grid selection are sent to the top frame as toolbar button states, and
 * a double-click opens the event's details.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.SignificantInfo
{
	public class Event_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Shared by every query; each result goes into its DataSet under a table name ("result",
		/// "searchresult", "filterresult") that is read back right after the select.
		/// </summary>
		protected DBZenberia f_database = new DBZenberia();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				ShowAll();
			}
			// The command is cleared after it is handled, so it runs once and a later postback
			// does not repeat it.
			if(Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();//显示全部数据
						break;
					case "Search" ://搜索
						ShowSearchResult();
						break;
					case "Filter" ://筛选
						ShowFilterResult();
						break;
					case "Delete":
						// Both branches post the form to action=Delete, which
						// Request_ActionHandler handles on the next request; the selection count
						// only chooses the single or batch wording.
						if(DataGridPro1.SelectedItemCount > 1)
							JSUtil.Confirm(this, "您确定要批量删除数据么？",
								"document.forms[0]","Event_main.aspx?action=Delete");
						else
							JSUtil.Confirm(this, "您确定要删除这条数据么？",
								"document.forms[0]","Event_main.aspx?action=Delete");
						break;
				}
				Session["Event"] = null;
			}
			if(Request["action"] != null)
				Request_ActionHandler();
			JSUtil.ExecuteBlock(this,"Event_main.action='Event_main.aspx'");
		}


		// Request请求处理过程
		private void Request_ActionHandler()
		{
			switch (Request["action"])
			{
				case "Edit"://修改事件信息
					// Edit acts on the first selected row only; cell 0 holds the event number even
					// though its column is hidden, and it is passed to the edit page through
					// QueryPara.
					string iEventNO = ((TableRow)DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()]).Cells[0].Text;
					MCUtil.OpenModalDialog(this,"../assistant/File/Edit.aspx?sTitle="+Server.UrlEncode("修改事件")+"&sSrc=../../SignificantInfo/Event_edit.aspx&QueryPara=EventNO=" + iEventNO.ToString(),510,440, "parent.frames[\"frame_main\"].Event_main") ;
					break;
				case "Delete":
					DeleteData();
					// Both frames are reloaded so the grid and the toolbar state match the table
					// after the delete.
					JSUtil.ExecuteStartup(this,"parent.frames['frame_main'].location='Event_main.aspx'; \n parent.frames['frame_top'].location='Event_top.aspx'; \n ");
					break;
				case "ShowAll":
					ShowAll();
					break;
			}
		}
		private void DeleteData()
		{
			// The count is read before the loop because each pass unselects the row it deleted, so
			// the first selected index then moves on; with rows 2 and 5 selected, pass one deletes
			// row 2 and pass two deletes row 5.
			int iSelectedCount = DataGridPro1.SelectedItemCount;
			for(int i = 0;i < iSelectedCount;i++)
			{
				string iEventNO = ((TableRow)DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()]).Cells[0].Text;
				DeleteDataSingle(iEventNO);
				DataGridPro1.SetSelectedRow(DataGridPro1.GetFirstSelectedItemIndex(),false);
			}
		}

		private void DeleteDataSingle(string iEventNO)
		{
			// The event number is placed into the statement as is, without quotes, so it is
			// compared as a number.
			String strSQL = String.Format("DELETE  FROM 协同办公_重大事件 WHERE 事件编号={0}", iEventNO);
			f_database.ExecuteDeleteCommand(strSQL);
		}
		private void ShowSearchResult()
		{
			// Doubling single quotes keeps the search text inside the quoted LIKE patterns; all
			// four placeholders use argument {0}.
			string szSearch = Session["EventArg"].ToString().Replace("'", "''");
			string strSQL=string.Format("SELECT 事件编号,主题,发生时间,记录人,密级程度 FROM 协同办公_重大事件  where ( 主题 like '%{0}%' OR 发生时间 like '%{0}%' OR 记录人 like '%{0}%' OR 密级程度 like '%{0}%' ) ORDER BY 事件编号", szSearch,
				szSearch,
				szSearch,
				szSearch);
			f_database.ExecuteSelectCommand(strSQL, "searchresult");
			DataTable DTable = f_database.theDataSet.Tables["searchresult"];
			ShowDataGrid(DTable);
		}

		private void ShowFilterResult()
		{
			// DBUtil.ParameterizeFilter turns the session filter expression into the WHERE body
			// and is given f_database's select command.
			string strSQL = string.Format("SELECT  事件编号,主题,发生时间,记录人,密级程度 FROM 协同办公_重大事件  where ( {0} )  ORDER BY 事件编号", DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), f_database.theSqlSelectCommand));
			f_database.ExecuteSelectCommand(strSQL, "filterresult");
			DataTable DTable = f_database.theDataSet.Tables["filterresult"];
			ShowDataGrid(DTable);
		}
		private void InitTableHeader()
		{
			// TOP 0 returns the columns with no rows, so the grid shows only its header.
			string strSQL = "SELECT TOP 0 事件编号,主题,发生时间,记录人,密级程度 FROM 协同办公_重大事件";
			f_database.ExecuteSelectCommand(strSQL, "result");
			DataTable DTable = f_database.theDataSet.Tables["result"];
			ShowDataGrid(DTable);
		}
		private void ShowAll()
		{
			string strSQL = "SELECT 事件编号,主题,发生时间,记录人,密级程度 FROM 协同办公_重大事件 ORDER BY 事件编号";
			f_database.ExecuteSelectCommand(strSQL, "result");
			DataTable DTable= f_database.theDataSet.Tables["result"];
			ShowDataGrid(DTable);
		}
		// DataGrip数据显示
		private void ShowDataGrid(DataTable DT)
		{                                              
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
			// Styles one grid item per table row, giving each a height of 25 and the centered
			// class.
			for(int i = 0;i < DT.Rows.Count;i++)
			{
				DataGridPro1.theDataGrid.Items[i].Height = Unit.Parse("25");
				DataGridPro1.theDataGrid.Items[i].CssClass = "CommonCenter";
			}
		}
        
		//选择改变
		private void OnSelectedIndexChanged(ref DataGrid theDataGrid,bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string szToolBarButtonStatus;
			// No selection disables edit and delete, one row enables both, and several rows enable
			// only delete.
			if( DataGridPro1.SelectedItemCount == 0 )
				szToolBarButtonStatus = "DisableDelete,DisableEdit";
			else if( DataGridPro1.SelectedItemCount == 1 )
				szToolBarButtonStatus = "EnableEdit,EnableDelete";
			else
				szToolBarButtonStatus = "EnableDelete,DisableEdit";
			JSUtil.SubmitForm(this,"parent.frames['frame_top'].document.forms[0]",
				String.Format("Event_top.aspx?action={0}",szToolBarButtonStatus));
		}

		//查看事件内容
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			// Reads the event number from the hidden first column; int.Parse throws if that cell
			// does not hold an integer.
			int EventNO = int.Parse(((TableRow)DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[0].Text);
			MCUtil.OpenDialog(this,"../../CommonPage/Frame.aspx?sTitle="+
				Server.UrlEncode("事件内容")+
				"&sSrc=../Office/SignificantInfo/DetailsContent.aspx?EventNO="+EventNO,600,500,EventNO);
		}

		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Cell 4 is the rank column; codes 1, 2 and 3 get marked labels and any other text is
			// left unchanged, including the header text.
			string Rank = ((TableRow)e.Item).Cells[4].Text;
			switch(Rank)
			{
				case "1": 
					((TableRow)e.Item).Cells[4].Text = "※秘密※";
					break;
				case "2": 
					((TableRow)e.Item).Cells[4].Text = "☆机密☆";
					break;
				case "3":
					((TableRow)e.Item).Cells[4].Text = "★绝密★";
					break;
			}
		}

		protected override void OnInit(EventArgs e)
		{
			// Handlers must be attached before base.OnInit raises Init, or Event_main_Init would
			// not run.
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.Event_main_Init);

		}

		private void Event_main_Init(object sender, System.EventArgs e)
		{
			//
			// DataGrid设置
			//
			DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			// Handlers and columns are set up again on every request, before Load and before any
			// postback event is raised.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(OnSelectedIndexChanged);
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);
			DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			DataGridPro1.szColumnsWidth="200,150,100,60";
			string[] arr_szHeader = new string[]{"事件编号","主题","发生时间","记录人","密级程度"};

			for(int i = 0;i <=arr_szHeader.GetUpperBound(0);i++)
			{
				BoundColumn boundColumn = new BoundColumn();
				boundColumn.HeaderText = arr_szHeader[i];
				// The header text is also the DataField, so it must match the column names in
				// every SELECT above.
				boundColumn.DataField = arr_szHeader[i];
				boundColumn.HeaderStyle.CssClass = "CommonCenter";
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}
			// The event number column is hidden but still bound, because Edit, Delete and
			// double-click read it from cell 0.
			DataGridPro1.theDataGrid.Columns[0].Visible = false;
		}
	}
}
