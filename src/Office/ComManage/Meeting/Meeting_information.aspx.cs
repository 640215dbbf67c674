/*
 * Lists the affair categories in a single-select grid and keeps the top frame's query button in
 * step with the selection. Init builds five bound columns and hooks the selection event, and
 * Page_Load binds data on the first request. Each selection change posts EnableQuery or
 * DisableQuery to Meeting_top.aspx in the top frame. A request carrying action=Notify or
 * action=Answer instead opens a dialog for the selected row.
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
	/// Meeting_information 的摘要说明。
	/// </summary>
	public class Meeting_information : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		//--------------------------------------------
		protected DBZenberia ff_database = new DBZenberia();
		//--------------------------------------------
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Action requests return before ShowAll, so the grid is not rebound. They need a
			// selected row, because the index from GetFirstSelectedItemIndex is used directly on
			// Items.
			if (Request["action"] != null)
			{
				switch (Request["action"])
				{
					case "Notify":
						string MeetingNO = "";
						// Cells[0] holds the first bound column, 类别编号, and its text becomes the
						// MeetingNO query value.
						MeetingNO = DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()].Cells[0].Text; 
						MCUtil.OpenDialog(this,"Meeting_query_notify.aspx?MeetingNO=" +  MeetingNO ,570,480);
						break;
					case "Answer":
						MeetingNO = DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()].Cells[0].Text; 
						MCUtil.OpenDialog(this,"Meeting_query_answer.aspx?MeetingNO=" +  MeetingNO ,570,480);
						break;
				}
				// Points the form back at this page without the action query string, so the next
				// postback does not repeat the dialog.
				JSUtil.ExecuteBlock(this, "document.forms[0].action='Meeting_information.aspx'");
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
				// Items is indexed by row number, which matches DT.Rows because the grid is bound
				// to the whole table. Each row gets a height of 22 (Unit.Parse reads a bare number
				// as pixels) and centered text.
				DataGridPro1.theDataGrid.Items[i].Height = Unit.Parse("22");
				DataGridPro1.theDataGrid.Items[i].Style.Add("TEXT-ALIGN", "center");
			}
		}
		
		private void ShowAll()
		{
			string szSQL = "";
			
			// The aliases 名称 and 申请类型 must match the DataField names set in Init, or those columns
			// fail to bind.
			szSQL += "  SELECT distinct  协同办公_事务类别.类别编号,协同办公_事务类别.类别名称 AS  名称,协同办公_事务类别.说明,";
			szSQL += "        协同办公_事务类别.登记人,协同办公_事务类别.系统标志 AS 申请类型";
			szSQL += "  FROM    协同办公_事务类别";
			szSQL += " ORDER BY    类别编号";
            
			ff_database.ExecuteSelectCommand(szSQL,"result");
			ShowDataGrid(ff_database.theDataSet.Tables["result"]);
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string action;
			// With multi-selection off the count is 0 or 1, and the chosen token is sent as the
			// action value to Meeting_top.aspx in the top frame.
			if (DataGridPro1.SelectedItemCount == 0)
				action = "DisableQuery";
			else
				action = "EnableQuery";

			JSUtil.SubmitForm(this, "parent.frames['frame_top'].document.forms[0]", string.Format("Meeting_top.aspx?action={0}", action));  
		}

		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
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
			this.Init += new System.EventHandler(this.Meeting_information_Init);

		}
		#endregion

		private void Meeting_information_Init(object sender, System.EventArgs e)
		{
			//----------------------------------------------
			// 初始化工作
			//----------------------------------------------			
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			// Each header text doubles as its DataField, so these strings must equal the column
			// names produced by the SELECT in ShowAll.
			string[] arrStrv = {"类别编号","名称","说明","登记人","申请类型"};
			for (int i = 0; i <= arrStrv.GetUpperBound(0); i++)
			{
				BoundColumn column = new BoundColumn();
				column.HeaderText = arrStrv[i];
				column.DataField = arrStrv[i];
				column.HeaderStyle.CssClass = "CommonCenter";
				DataGridPro1.theDataGrid.Columns.Add(column);
			}		

		}

	}
}
