/*
 * Lists the notifications of one meeting in the lower frame and carries out commands sent from the
 * upper frame. A request with an action runs one step of a chain: LogicalDelete asks for
 * confirmation and resubmits as Delete, and Delete removes rows and resubmits as ShowAll. ShowAll
 * rebinds the grid and tells the top frame to disable delete and edit, while Edit opens the edit
 * dialog for the selected row. Without an action, the first load keeps MeetingNO in ViewState and
 * binds the grid. Grid selection and double-click events drive the top frame's buttons and the
 * details dialog.
 */
namespace brametra.Office.ComManage.Meeting
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;

	/// <summary>
	/// Meeting_notify_remark_below 的摘要说明。
	/// </summary>
	public class Meeting_notify_remark_below : System.Web.UI.Page
	{
		protected DBZenberia ff_database=new DBZenberia();
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{			
			if(Request["action"]!=null)
			{
				switch(Request["action"])
				{
					case "Delete":
						DeleteData();
						JSUtil.SubmitForm(this , "parent.frames['frame_below'].document.forms[0]", "Meeting_notify_remark_below.aspx?action=ShowAll");
						break ;
					case "ShowAll":
						ShowAll();
						string strAction="DisableDelete,DisableEdit";
						JSUtil.SubmitForm(this,"parent.frames['frame_top'].document.forms[0]", string.Format("Meeting_notify_remark_top.aspx?action={0}",strAction));
						break;
					case "LogicalDelete":
						if (DataGridPro1.SelectedItemCount == 1)
							JSUtil.Confirm(this , "您确定要删除数据么！", "parent.frames[\"frame_below\"].document.forms[0]","Meeting_notify_remark_below.aspx?action=Delete");
						else
							JSUtil.Confirm(this , "您确定要批量删除数据么！", "parent.frames[\"frame_below\"].document.forms[0]","Meeting_notify_remark_below.aspx?action=Delete");						
						break;
					case "Edit":
						// Cells[0] is the hidden 通知序号 column built in the Init handler; the first
						// selected row is taken, which fits the single-selection grid.
						string szValue = DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()].Cells[0].Text;
						MCUtil.OpenModalDialog(this,"../../../CommonUtility/comInterface/comFrame.aspx?sTitle="+Server.UrlEncode("修改会议通知")+"&sSrc=../../Office/ComManage/Meeting/Meeting_notift_edit.aspx?NotifyNO="+szValue,510,375,"parent.frames['frame_below'].document.forms[0]");
						break;
				}

				// Resets the form target to the bare page URL so the next postback arrives without
				// the action just handled and does not run it again.
				JSUtil.ExecuteBlock(this,"document.forms[0].action='Meeting_notify_remark_below.aspx'");
			
			}
			else
			{
				if(!this.Page.IsPostBack)
				{
					// ShowAll reads the meeting number from ViewState on every later action, so it
					// must be stored on this first load.
					this.ViewState["MeetingNO"]=Request["MeetingNO"]; 
					ShowAll();
				}
			}
		} 

		private void DeleteData()
		{
			string szValue;
			//删除选择的所有数据
			for(int i=0;i<DataGridPro1.SelectedItemCount;i++)
			{
				// Each pass takes the first selected row, deletes it and deselects it, so the next
				// pass finds the following selected row.
				szValue=DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()].Cells[0].Text;
				DeleteDataSingle(szValue);
				DataGridPro1.SetSelectedRow(DataGridPro1.GetFirstSelectedItemIndex(),false);
			}
		}

		private void DeleteDataSingle(string sSelectData)
		{
			string sSQL="DELETE FROM 协同办公_会议通知 WHERE 通知序号='{0}'";
			// A null value passes through, and string.Format renders it as empty, giving WHERE
			// 通知序号=''.
			object[] objArgs1={sSelectData==null ? sSelectData : sSelectData.Replace("'","''")};
			sSQL=string.Format(sSQL,objArgs1);
			ff_database.ExecuteDeleteCommand(sSQL);
		}

		
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
			for(int i=0;i<DT.Rows.Count;i++)
			{
				// Assumes one grid item per table row; each gets a height of 22 and centred text.
				DataGridPro1.theDataGrid.Items[i].Height = Unit.Parse("22");
				DataGridPro1.theDataGrid.Items[i].Style.Add("TEXT-ALIGN","center");
			}	
		}

		private void ShowAll()
		{
			string sSQL;
			sSQL=""; 
			sSQL+="  SELECT distinct  协同办公_会议通知.通知序号 ,协同办公_会议通知.通知标题,";
			sSQL+="         协同办公_会议通知.发布人,协同办公_会议通知.发布时间";
			sSQL+="  FROM    协同办公_会议通知  ";
			// int.Parse makes the stored meeting number enter the SQL as an integer, and it throws
			// if the value is not numeric.
			sSQL+=string.Format("WHERE 会议序号={0}",int.Parse(this.ViewState["MeetingNO"].ToString()));
			sSQL+="  ORDER BY    通知序号";
			ff_database.ExecuteSelectCommand(sSQL,"result");
			ShowDataGrid(ff_database.theDataSet.Tables["result"]);
		}

		/// <summary>
		/// 选择表格中的行的改变的时候所需要作的事情
		/// </summary>
		/// <param name="theDataGrid"></param>
		/// <param name="arr_bSelection"></param>
		/// <param name="iMouseClickedRowIndex"></param>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			
			string strAction;

			// No selection disables both delete and edit in the top frame; any selection enables
			// both.
			if(DataGridPro1.SelectedItemCount==0)
				strAction="DisableDelete,DisableEdit";
			else
				strAction="EnableDelete,EnableEdit";

			JSUtil.SubmitForm(this,"parent.frames['frame_top'].document.forms[0]",string.Format("Meeting_notify_remark_top.aspx?action={0}",strAction));
		}

		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{

			// The row's hidden first cell gives the notification number, which is URL-encoded
			// before going into the details address.
			string szValue = DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text;
			MCUtil.OpenDialog(this,"Frame.aspx?sTitle="+Server.UrlEncode("通知详细信息")+"&sSrc=Meeting_notify_Details.aspx?NotifyNO="+Server.UrlEncode(szValue),510,170);
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// The Init handler attached in InitializeComponent is raised by base.OnInit, so this
			// order builds the grid columns before Load runs.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.Meeting_notify_remark_below_Init);

		}
		#endregion

		private void Meeting_notify_remark_below_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.szColumnsWidth = "300,100,150";
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro1.OnDblClick+=new DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro1.Align=DataGridPro.GridAlign.Full;
			string[] arrayCol={"通知序号","通知标题","发布人","发布时间"};  			
			for (int i=0; i<=arrayCol.GetUpperBound(0); i++) 
			{
				BoundColumn theCol = new BoundColumn();
				theCol.HeaderText=arrayCol[i];
				theCol.DataField=arrayCol[i];
				theCol.HeaderStyle.CssClass="CommonCenter";				
				DataGridPro1.theDataGrid.Columns.Add(theCol);
			}
			// The 通知序号 column is hidden yet still read through Cells[0].Text as the key for edit,
			// delete and details, so it must stay first.
			DataGridPro1.theDataGrid.Columns[0].Visible=false;
		}
	}
}
