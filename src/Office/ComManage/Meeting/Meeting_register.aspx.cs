/*
 * Lists all meetings in the grid of frame_main and works with Meeting_top.aspx in frame_top.
 * Request actions drive it: LogicalDelete shows a confirmation that posts back with Delete; Delete
 * removes the selected meetings and reloads both frames; Edit opens a modal edit dialog for the
 * first selected row; ShowAll requeries. Selection changes post to the top frame to enable or
 * disable its edit and delete buttons, and a double-click opens a details dialog. The hidden first
 * column holds the meeting number used as the key.
 */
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
	/// Meeting_register 的摘要说明。
	/// </summary>
	public class Meeting_register : System.Web.UI.Page
	{
        #region 控件声明
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        #endregion
        
        #region 私有成员
   
        /// <summary>
        /// ShowAll stores its rows in the table named "result".
        /// </summary>
        protected DBZenberia ff_database = new DBZenberia ();
   
        #endregion
        
        #region 页面事件
        private void Page_Load(object sender, System.EventArgs e)
        {
			// With an action present, the list is not requeried on first load; without one, only
			// the first load runs ShowAll.
			if(Request["action"]!=null)
			{
				switch(Request["action"])  
				{
					case "Delete":
						DeleteData();
					
						//回到页面最初状态
			
						JSUtil.ExecuteStartup(this,"window.parent.frames[\"frame_main\"].location='Meeting_register.aspx';\n  window.parent.frames[\"frame_top\"].location='Meeting_top.aspx'");
						break;
					case "ShowAll":
						ShowAll();
					
						break;
					case "LogicalDelete":
						// Only the confirmation wording differs; both branches post the same
						// Delete action.
						if(DataGridPro1.SelectedItemCount==1)
						{
							JSUtil.Confirm(this,"您确定要删除数据么！","parent.frames[\"frame_main\"].document.forms[0]","Meeting_register.aspx?action=Delete");

						}
						else
							JSUtil.Confirm(this,"您确定要批量删除数据么！","parent.frames[\"frame_main\"].document.forms[0]","Meeting_register.aspx?action=Delete");
					
					
						break;
					case "Edit":
						// Cell 0 is the hidden meeting-number column.
						string MeetingNO=DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()].Cells[0].Text;
					
						// The edit page path is nested in comFrame's sSrc parameter, so it is
						// written relative to comFrame's own folder.
						MCUtil.OpenModalDialog(this,"../../../CommonUtility/comInterface/comFrame.aspx?sTitle="+Server.UrlEncode("修改会议")+"&sSrc=../../Office/ComManage/Meeting/Meeting_register_edit.aspx?MeetingNO="+MeetingNO,510,480,"parent.frames['frame_main'].document.forms[0]"); 
					
					
						break;
				}
				JSUtil.ExecuteBlock(this,"document.forms[0].action='Meeting_register.aspx'");
			}
			else
			{
				if(!this.IsPostBack)
					ShowAll();
			}
        }
    
        #endregion
        
        #region 自定义成员
        /// <summary>
        /// Each pass takes the first selected row, deletes its meeting and then clears that row's
        /// selection, so the next pass finds the next selected row; with rows 2 and 5 selected, the
        /// first pass handles row 2.
        /// </summary>
        private void DeleteData()
        {
            string sSelectData=null;
            //得到DataGrid中，所选择行的主键数据，并分条删除
            for(int i=0;i<DataGridPro1.SelectedItemCount;i++)
            {
				sSelectData=DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()].Cells[0].Text;
               
                DeleteDataSingle(sSelectData);

				//**去掉对应数据行的选择状态**
				DataGridPro1.SetSelectedRow(DataGridPro1.GetFirstSelectedItemIndex(),false);
            }
           
        }

        private void DeleteDataSingle(string sSelectData)
        {
			// The key is written as a quoted literal with embedded quotes doubled.
			string sqlstring=string.Format("DELETE FROM 协同办公_会议信息 WHERE 会议序号='{0}'",sSelectData.Replace("'","''"));
            ff_database.ExecuteDeleteCommand(sqlstring);
        }

        private void ShowDataGrid(System.Data.DataTable DT)
        {
            DataGridPro1.DataSource=DT;
            DataGridPro1.DataBind();	
			//**格式化
			for(int k=0;k<DT.Rows.Count;k++)
			{
				DataGridPro1.theDataGrid.Items[k].Height=Unit.Parse("22");
				DataGridPro1.theDataGrid.Items[k].Style.Add("TEXT-ALIGN","center");
			}
        }
        
        /// <summary>
        /// The column names here must match the bound DataField names set up in the Init handler.
        /// </summary>
        private void ShowAll()
        {
			string sqlstring="";
			sqlstring += "  SELECT distinct  协同办公_会议信息.会议序号 ,协同办公_会议信息.会议名称,";
			sqlstring += "         协同办公_会议信息.会议主题,协同办公_会议信息.主持人,协同办公_会议信息.开始时间,协同办公_会议信息.会议地点";
			sqlstring += "  FROM    协同办公_会议信息";
			sqlstring += " ORDER BY    会议序号";
		
            ff_database.ExecuteSelectCommand(sqlstring,"result");
            ShowDataGrid(ff_database.theDataSet.Tables["result"]);

        }
		/// <summary>
		/// Exactly one selected row enables both edit and delete; any other count disables both.
		/// The event string is posted as the action to the top frame.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int  iMouseClickedRowIndex)
		{
	
			string sEvent="";
			if(DataGridPro1.SelectedItemCount==1)
				sEvent="EnableEdit,EnableDelete";
			else
				sEvent="DisableEdit,DisableDelete";
			JSUtil.SubmitForm(this,"parent.frames['frame_top'].document.forms[0]",string.Format("Meeting_top.aspx?action={0}",sEvent));

		}

		/// <summary>
		/// Uses the clicked row rather than the selection; the meeting number is URL-encoded before
		/// it is nested in sSrc.
		/// </summary>
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid,int  iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{

			string MeetingNO=DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text;

			MCUtil.OpenDialog(this,"Frame.aspx?sTitle="+Server.UrlEncode("会议详细信息")+"&sSrc=Meeting_Details.aspx?MeetingNO="+Server.UrlEncode(MeetingNO),510,240); 
		}
        #endregion
        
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
			this.Init += new System.EventHandler(this.Meeting_register_Init);

		}
		#endregion

		/// <summary>
		/// Columns and event handlers are set up on every request, so both exist before Page_Load
		/// binds data or raises grid events.
		/// </summary>
		private void Meeting_register_Init(object sender, System.EventArgs e)
		{
			//格式化表格
			DataGridPro1.szColumnsWidth="200,200,80,100,200";
			DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			string[] sColumns={"会议序号","会议名称","会议主题","主持人","开始时间","会议地点"};
			for(int i=0;i<=sColumns.GetUpperBound(0);i++)
			{
				  BoundColumn boundColumn=new BoundColumn();
				  boundColumn.HeaderText=sColumns[i];
				  boundColumn.DataField=sColumns[i];
				  boundColumn.HeaderStyle.CssClass="CommonCenter";
				  DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			 }
			//第一列隐藏
			DataGridPro1.theDataGrid.Columns[0].Visible=false;
		}
	}
}
