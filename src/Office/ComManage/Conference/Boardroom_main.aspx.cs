/*
 * Lists all meeting rooms in a grid inside a frameset and carries out the actions that the top
 * toolbar frame posts back as an action query value. Init builds the four bound columns and hooks
 * the selection and double-click handlers. Load then either runs the requested action or, on a
 * first plain request, loads every room. Selection changes post Enable/Disable commands to the top
 * frame. Edit, Query and double-click open dialogs keyed by the room number in column 0, and
 * deleting goes through a confirmation that posts back with action=Delete.
 */
namespace brametra.Office.ComManage.Conference
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;

	/// <summary>
	/// Summary description for Boardroom_main.
	/// </summary>
	public class Boardroom_main : System.Web.UI.Page
	{
	/// <summary>
	/// Every action reads the room number from cell 0 of a row of this grid.
	/// </summary>
	protected brametra.CustomControl.DataGridPro DataGridPro1;

		protected DBZenberia ff_database = new DBZenberia();
		#region FormBegin
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			//
			// 在此处放置用户代码以初始化页面
			//

			if (Request["action"] != null)
			{
				string strlocatString  = "";
				switch (Request["action"].ToString()) 
				{
					case "Delete":
						DeleteData();
						// After deleting, both frames are reloaded so the list and the toolbar
						// start again from a fresh state.
						JSUtil.ExecuteStartup(this, "window.parent.frames[\"frame_main\"].location='Boardroom_main.aspx';\n  window.parent.frames[\"frame_top\"].location='Boardroom_top.aspx'");
						break;
					case "ShowAll":
						ShowAll();
						break;
					case "Query":
						// Takes the number from the first selected row and passes it URL-encoded
						// to the query dialog as QueryPara.
						strlocatString =this.DataGridPro1.theDataGrid.Items[this.DataGridPro1.GetFirstSelectedItemIndex()].Cells[0].Text.Trim(); 
						
						MCUtil.OpenModalDialog2(this, "FrameMe.aspx?sTitle="+Server.UrlEncode("查询")+"&sSrc=Boardroom_query_mian.aspx&QueryPara=boardroomNO="+Server.UrlEncode(strlocatString),305, 205, "parent.frames['frame_main']");

						break;
					case "LogicalDelete":
						{
							// Only the wording differs; both confirmations post back with
							// action=Delete, which then deletes every selected row.
							if (this.DataGridPro1.SelectedItemCount == 1)
							{
								JSUtil.Confirm(this, "您确定要删除数据么！", "parent.frames[\"frame_main\"].document.forms[0]", "Boardroom_main.aspx?action=Delete");
							}
							else
							{
								JSUtil.Confirm(this, "您确定要批量删除数据么！", "parent.frames[\"frame_main\"].document.forms[0]", "Boardroom_main.aspx?action=Delete");
							}
							break;
						}
					case "Edit":
					{
						// Opens the edit dialog for the room number in the first selected row.
						strlocatString  = ((TableRow)this.DataGridPro1.theDataGrid.Items[this.DataGridPro1.GetFirstSelectedItemIndex()]).Cells[0].Text;
						MCUtil.OpenModalDialog(this, "FrameMe.aspx?sTitle="+Server.UrlEncode("修改")+"&sSrc=Boardroom_Edit.aspx&QueryPara=BoardroomNO="+Server.UrlEncode(strlocatString),510, 480, "parent.frames[\"frame_main\"].document.forms[0]");
						break;
					}
					case "new":
						break;
				}
				// Resets the form's action to the plain page so the next postback does not repeat
				// the action in the URL. The return skips the first-load ShowAll.
				JSUtil.ExecuteBlock(this, "document.forms[0].action='Boardroom_main.aspx'");
				return;
			}

			if (!this.Page.IsPostBack)
			{
				ShowAll();
			}
		}

		private static string SqlEscape(string s)
		{
			return s == null ? s : s.Replace("'", "''");
		}

		/// <summary>
		/// Each pass deletes the first selected row and then deselects it, so the next pass finds
		/// the next one. With rows 1, 3 and 4 selected, the passes delete 1, 3 and 4 in that order.
		/// The count is read once, before the loop.
		/// </summary>
		private void DeleteData()
		{
			string  strlocatString="";
			int iSelectedCount = this.DataGridPro1.SelectedItemCount;
			for (int i = 0 ; i<iSelectedCount ;i++)
			{
					strlocatString =((TableRow)this.DataGridPro1.theDataGrid.Items[this.DataGridPro1.GetFirstSelectedItemIndex()]).Cells[0].Text;
					DeleteDataSingle(strlocatString);
					this.DataGridPro1.SetSelectedRow(this.DataGridPro1.GetFirstSelectedItemIndex(),false);
			}
		}

		private void DeleteDataSingle(string sSelectData)
		{
			string strSQL;
			strSQL = "DELETE FROM 协同办公_会议室表 WHERE 会议室编号='{0}'";
			strSQL = string.Format(strSQL, SqlEscape(sSelectData));
			// Removes the row whose 会议室编号 equals the quote-doubled number.
			ff_database.ExecuteDeleteCommand(strSQL);
		}
		private void ShowSearchResult()
		{
			//包括会议室编号，名称，地点
			string  strSQL="";
			strSQL+="  SELECT  distinct  协同办公_会议室表.会议室编号 AS 编号,协同办公_会议室表.名称,";
			strSQL+="         协同办公_会议室表.地点,协同办公_会议室表.可容纳人数";
			strSQL+="  FROM   协同办公_会议室表";
			strSQL+="  WHERE    (";
			strSQL+=string.Format("协同办公_会议室表.会议室编号 like '%{0}%' OR ", SqlEscape(Session["EventArg"].ToString()));
			strSQL+=string.Format("协同办公_会议室表.名称 like '%{0}%' OR ", SqlEscape(Session["EventArg"].ToString()));
			strSQL+=string.Format("协同办公_会议室表.地点 like '%{0}%' OR ", SqlEscape(Session["EventArg"].ToString()));
			strSQL+=string.Format("协同办公_会议室表.可容纳人数 like '%{0}%' ) ", SqlEscape(Session["EventArg"].ToString()));
			strSQL+=" ORDER BY    会议室编号";
			ff_database.ExecuteSelectCommand(strSQL,"searchresult");

			ShowDataGrid(ff_database.theDataSet.Tables["searchresult"]);
		}

		private void ShowFilterResult()
		{
			//包括,会议室编号，名称，地点，
			string  strSQL="";
			strSQL+="  SELECT  distinct  协同办公_会议室表.会议室编号 AS 编号,协同办公_会议室表.名称,";
			strSQL+="         协同办公_会议室表.地点,协同办公_会议室表.可容纳人数";
			strSQL+="  FROM    协同办公_会议室表";
			strSQL+="  WHERE    (";
			strSQL+=Session["EventArg"].ToString(); 
			strSQL+=")";
			strSQL+=	" ORDER BY    会议室编号";
			ff_database.ExecuteSelectCommand(strSQL,"filterresult");

			ShowDataGrid(ff_database.theDataSet.Tables["filterresult"]);
			
		}
		private void DataGridPro_Init()
		{
			string  strSQL="";
			strSQL+="  SELECT TOP 0  协同办公_会议室表.会议室编号 AS 编号,协同办公_会议室表.名称,";
			strSQL+="         协同办公_会议室表.地点,协同办公_会议室表.可容纳人数";
			strSQL+="  FROM    协同办公_会议室表";
			strSQL+=" ORDER BY    会议室编号";
			ff_database.ExecuteSelectCommand(strSQL,"result");

			ShowDataGrid(ff_database.theDataSet.Tables["result"]);
		}

		/// <summary>
		/// Binds the table, then makes each grid item 22 pixels high and centred. Indexing Items by
		/// row number assumes one grid item per table row.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
			for(int i=0;i<DT.Rows.Count;i++)
			{
				DataGridPro1.theDataGrid.Items[i].Height =Unit.Parse("22");  
				DataGridPro1.theDataGrid.Items[i].Style.Add("TEXT-ALIGN", "center");
			}
		}
		
		private void ShowAll()
		{
			string strSQL="";
			// The alias 编号 must match the DataField of the first bound column created in
			// Boardroom_main_Init.
			strSQL+="  SELECT distinct  协同办公_会议室表.会议室编号 AS 编号,协同办公_会议室表.名称,";
			strSQL+="         协同办公_会议室表.地点,协同办公_会议室表.可容纳人数";
			strSQL+="  FROM    协同办公_会议室表";
			strSQL+=" ORDER BY    会议室编号";
			ff_database.ExecuteSelectCommand(strSQL,"result");
			ShowDataGrid(ff_database.theDataSet.Tables["result"]);
		}
		
		/// <summary>
		/// Maps the selection count to top-frame commands: 0 disables all three, 1 enables Edit,
		/// Delete and Query, and 2 or more leave only Delete, because Edit and Query act on a
		/// single row.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection ,int iMouseClickedRowIndex)
		{
			string commandsToFrameTop;
			if (this.DataGridPro1.SelectedItemCount == 0)
			{
				commandsToFrameTop = "DisableDelete,DisableEdit,DisableQuery";
			}
			else if (this.DataGridPro1.SelectedItemCount == 1)
			{
				commandsToFrameTop = "EnableEdit,EnableDelete,EnableQuery";
			}
			else
			{
				commandsToFrameTop = "EnableDelete,DisableEdit,DisableQuery";
			}
			JSUtil.SubmitForm(this, "parent.frames['frame_top'].document.forms[0]",string.Format("Boardroom_top.aspx?action={0}",commandsToFrameTop)); 
		}

		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if(((TableRow)e.Item).Cells[4].Text == "Y")
			{
				((TableRow)e.Item).Cells[4].Text = "已预定";
			}
			else if(((TableRow)e.Item).Cells[4].Text == "N")
			{
				((TableRow)e.Item).Cells[4].Text = "未预定";
			}
		}
		
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex ,int iMouseDblClickedColumnIndex)
		{
			// Reads the room number from column 0 of the double-clicked row and opens the details
			// dialog for that room.
			string strlocatString  = ((TableRow)DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[0].Text.ToString();
			MCUtil.OpenDialog(this, "FrameMe.aspx?sTitle="+Server.UrlEncode("详细情况")+"&sSrc=Boardroom_Details.aspx?BoardroomNO="+Server.UrlEncode(strlocatString),480, 310);
		}
		#region Win Form Designer generated code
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
			this.Init += new System.EventHandler(this.Boardroom_main_Init);
		}
		#endregion

		/// <summary>
		/// Runs during Init, before Load, so the columns exist before ShowAll binds data. The four
		/// widths in szColumnsWidth line up with the four names below.
		/// </summary>
		private void Boardroom_main_Init(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			DataGridPro1.szColumnsWidth = "100,290,290,100,";
			DataGridPro1.OnDblClick +=new DataGridPro.dlgtDblClickEventHandler (this.DataGridPro1_OnDblClick);
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler( this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			string[] strs = {"编号","名称","地点","可容纳人数"};
			// GetUpperBound(0)+1 is the array length, 4, so each name gets one bound column that
			// reads the result column of the same name.
			for(int i=0;i<strs.GetUpperBound(0)+1;i++)
			{
				BoundColumn f_column = new BoundColumn();
				f_column.HeaderText = strs[i];
				f_column.DataField = strs[i];
				f_column.HeaderStyle.CssClass = "CommonCenter";
				DataGridPro1.theDataGrid.Columns.Add(f_column);         
			}
		}
	}
}
