/*
 * Lists meetings in a single-select grid with two computed columns that count notifications and
 * replies, and coordinates with the top frame and dialogs. Init defines six bound columns, hides
 * the meeting number, and wires the selection, double-click and row-binding handlers, and
 * Page_Load binds on the first request. Selecting a row posts EnableRemark or DisableRemark to
 * Meeting_top.aspx. action=Add opens the remark dialog for the selected meeting, and a
 * double-click opens its details through Frame.aspx.
 */
using brametra.CustomControl;
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ComManage.Meeting 
{
	/// <summary>
	/// Meeting_notift 的摘要说明。
	/// </summary>
	public class Meeting_notift : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		//--------------------------------------------
		protected DBZenberia ff_database = new DBZenberia();
		//--------------------------------------------
		private void Page_Load(object sender, System.EventArgs e)
		{
			// An action request skips ShowAll and needs a selected row, since the index from
			// GetFirstSelectedItemIndex is used directly on Items.
			if (Request["action"] != null)
			{
				switch (Request["action"])
				{
					case "Add":
						string MeetingNO = "";
						MeetingNO = DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()].Cells[0].Text;
						MCUtil.OpenDialog(this, "Meeting_notify_remark.aspx?MeetingNO=" +  MeetingNO ,570,480);
						break;					
				}
				JSUtil.ExecuteBlock(this, "document.forms[0].action='Meeting_notift.aspx'");
				return;
			}
			if (!Page.IsPostBack)
			{
				ShowAll();
			}
		}
	
		private void ShowDataGrid(System.Data.DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
			for (int i = 0; i < DT.Rows.Count; i++)
			{
				DataGridPro1.theDataGrid.Items[i].Height = Unit.Parse("22");
				DataGridPro1.theDataGrid.Items[i].Style.Add("TEXT-ALIGN", "center");
			}
		}
		
		private void ShowAll()
		{
			string szSQL = "";

			szSQL += "  SELECT distinct  协同办公_会议信息.会议序号 ,协同办公_会议信息.会议名称,";
			// 通知情况 and 回复情况 are selected as empty placeholders so the grid has columns 4 and 5 for
			// ItemDataBound to fill.
			szSQL += "        协同办公_会议信息.主持人,协同办公_会议信息.开始时间,通知情况='',回复情况=''";
			szSQL += "  FROM    协同办公_会议信息";	
			szSQL += " ORDER BY    会议序号";
            
			ff_database.ExecuteSelectCommand(szSQL,"result");
			ShowDataGrid(ff_database.theDataSet.Tables["result"]);
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string action;
			if (DataGridPro1.SelectedItemCount == 0)
				action = "DisableRemark";
			else
				action = "EnableRemark";

				///注意硬编码了：如果在“ 会议通知-》会议通知”下增加一个菜单的话，则执行SubmitForm的时候就会有错误
			JSUtil.SubmitForm(this, "parent.frames['frame_top'].document.forms[0]", string.Format("Meeting_top.aspx?action={0}", action));  
		}

		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Header and footer rows are skipped because their first cell holds header text rather
			// than a meeting number. Every other row causes two MeetingData lookups during
			// binding.
			if (e.Item.ItemType != System.Web.UI.WebControls.ListItemType.Header && e.Item.ItemType != System.Web.UI.WebControls.ListItemType.Footer)
			{
				// Cell 0 is the hidden 会议序号 column, and its text is parsed back to an int. The
				// counts get the suffix 次, so 3 notifications show as 3次.
				e.Item.Cells[4].Text= MeetingData.GetMeetingNotifyCount(int.Parse(e.Item.Cells[0].Text)).ToString() + "次";
				e.Item.Cells[5].Text= MeetingData.GetMeetingReNotifyCount(int.Parse(e.Item.Cells[0].Text)).ToString() + "次";								
			}	
		}	

		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			// Only the meeting number is URL-encoded, so Frame.aspx receives
			// Meeting_Details.aspx?MeetingNO=<number> as the single sSrc value. For example, row
			// number 7 loads Meeting_Details.aspx?MeetingNO=7 in a 510 by 240 dialog.
			string szValue = DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text;  
			MCUtil.OpenDialog(this, "Frame.aspx?sTitle=" + Server.UrlEncode("会议详细信息") + "&sSrc=Meeting_Details.aspx?MeetingNO=" + Server.UrlEncode(szValue),510,240);				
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
			this.Init += new System.EventHandler(this.Meeting_notift_Init);

		}
		#endregion

		private void Meeting_notift_Init(object sender, System.EventArgs e)
		{
			//----------------------------------------------
			// 初始化工作
			//----------------------------------------------
			DataGridPro1.szColumnsWidth="200,100,100,100,100";
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			string[] arrStrv = {"会议序号","会议名称","主持人","开始时间","通知情况","回复情况"};
			for (int i = 0; i <= arrStrv.GetUpperBound(0); i++)
			{
				BoundColumn column = new BoundColumn();
				column.HeaderText = arrStrv[i];
				column.DataField = arrStrv[i];
				column.HeaderStyle.CssClass = "CommonCenter";
				DataGridPro1.theDataGrid.Columns.Add(column);
			}			
			// Hiding column 0 keeps the meeting number out of view while its cell text stays bound
			// for ItemDataBound and is read by the action and double-click handlers.
			DataGridPro1.theDataGrid.Columns[0].Visible=false;
		}
	}
}
