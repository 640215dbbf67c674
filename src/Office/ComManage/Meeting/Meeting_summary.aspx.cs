/*
 * Lists every meeting in a DataGridPro grid and responds to grid events. Selecting a row tells the
 * top frame to enable or disable its remark action, and double-clicking a row opens a details
 * dialog. An "Add" request opens the summary entry dialog for the selected meeting. The columns
 * are built in the Init handler, which runs before Load, so they already exist when data is bound.
 * During binding, each row's attachment column is filled with a count taken per meeting.
 */
namespace brametra.Office.ComManage.Meeting
{
	using System;
	using System.Data;
	using brametra.CustomControl;

	/// <summary>
	/// 协同办公_会议总结维护页面
	/// </summary>
	public class Meeting_summary :System.Web.UI.Page
	{
		protected DataGridPro DataGridPro1;//DataGridPro控件
		protected DBZenberia ff_database=new DBZenberia();//数据库操作
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			#region 响应两个button（编辑、删除）。与父窗口中功能按钮有关
			// Requests that carry an action only run the command and return, so the grid is not
			// refreshed for them.
			if (Request["action"]!=null)
			{
				string Command=Request["action"];
				string MeetingNO;
				switch(Command)
				{
					case "Add":		//发送Command=Add，执行打开录入总结信息页面，父窗口用P_Submit()代替这里Submit()
						// Reads the hidden column 0, the meeting number, of the first selected
						// row; the index from GetFirstSelectedItemIndex is used directly on Items,
						// so a row must be selected.
						MeetingNO=((System.Web.UI.WebControls.TableCell)(((System.Web.UI.WebControls.DataGridItem)DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()]).Cells[0])).Text;
						MCUtil.OpenDialog(this,"Meeting_summary_remark.aspx?MeetingNO="+MeetingNO,570,480);
						break;
				}
				// Resets the form action to the bare page URL so that the next postback does not
				// repeat the action query.
				JSUtil.ExecuteBlock(this,"document.forms[0].action='Meeting_summary.aspx'");
				return;
			}
			#endregion

			if(!this.Page.IsPostBack)
			{
				ShowAll();
			}			
		}

		/// <summary>
		/// 数据绑定
		/// </summary>
		/// <param name="DT">要绑定的数据集</param>
		private void ShowDataGrid(DataTable DT)	
		{
			this.DataGridPro1.DataSource=DT;
			this.DataGridPro1.DataBind();
			// Assumes one grid item per table row, because Items is indexed by row position.
			for(int Index=0;Index<DT.Rows.Count;Index++)
			{
				this.DataGridPro1.theDataGrid.Items[Index].Height=System.Web.UI.WebControls.Unit.Parse("22");
				this.DataGridPro1.theDataGrid.Items[Index].Style.Add("TEXT-ALIGN","center");
			}
		}		

		/// <summary>
		/// 显示所有总结记录
		/// </summary>
		private void ShowAll()
		{	
			string strSQL="";			
			strSQL+="  SELECT distinct  协同办公_会议信息.会议序号 ,";
			// 纪要附件 is selected as an empty placeholder, and DataGridPro1_ItemDataBound replaces
			// its cell text with the attachment count.
			strSQL+="         协同办公_会议信息.会议名称,协同办公_会议信息.主持人,协同办公_会议信息.开始时间,纪要附件=''";
			strSQL+="  FROM    协同办公_会议信息";	
			strSQL+=" ORDER BY    会议序号";
		
			ff_database.ExecuteSelectCommand(strSQL,"result");
			ShowDataGrid(ff_database.theDataSet.Tables["result"]);
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string txtAction;
			// With no row selected the top frame gets DisableRemark, otherwise EnableRemark, by
			// submitting its form to Meeting_top.aspx.
			if(DataGridPro1.SelectedItemCount==0)
				txtAction="DisableRemark";
			else
				txtAction="EnableRemark";
			string strTarget="parent.frames['frame_top']";
			string strSrc=string.Format("Meeting_top.aspx?action={0}",txtAction);
			JSUtil.SubmitForm(this,strTarget+".document.forms[0]",strSrc);
		}

		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			if((e.Item.ItemType!=System.Web.UI.WebControls.ListItemType.Header) && (e.Item.ItemType!=System.Web.UI.WebControls.ListItemType.Footer) )
			{
				// Cell 4 is the 纪要附件 column and cell 0 holds the hidden meeting number; this
				// issues one count query for each data row.
				e.Item.Cells[4].Text=MeetingData.GetMeetingAttachFileCount(int.Parse(e.Item.Cells[0].Text)).ToString();
			}
		}

		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			// Takes the hidden meeting number from the double-clicked row and passes it,
			// URL-encoded, inside the sSrc parameter of Frame.aspx.
			string strMeetingNO=((System.Web.UI.WebControls.TableCell)(((System.Web.UI.WebControls.DataGridItem)DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[0])).Text;
			MCUtil.OpenDialog(this,"Frame.aspx?sTitle="+Server.UrlEncode("会议详细信息")+"&sSrc="+"Meeting_Details.aspx?MeetingNO="+Server.UrlEncode(strMeetingNO),510,240);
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
			this.Init += new System.EventHandler(this.Meeting_summary_Init);
		}
		#endregion

		#region 自定义方法
		private void Meeting_summary_Init(object sender, System.EventArgs e)
		{
			//设置列宽
			DataGridPro1.szColumnsWidth="200,150,150,100";
			//是否允许多选
			DataGridPro1.bAllowMultiSelection=false;
			//双击事件
			DataGridPro1.OnDblClick+=new DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);
			//附件数量调用
			DataGridPro1.theDataGrid.ItemDataBound+=new System.Web.UI.WebControls.DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			//选择事件
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler (this.DataGridPro1_OnSelectionChanged);
			//填满屏幕
			DataGridPro1.Align=DataGridPro.GridAlign.Full;
			//动态添加列
			string[] szContacts={"会议序号","会议名称","主持人","开始时间","纪要附件"};
			// Each header text is also the DataField, so these names must match the column names
			// selected in ShowAll.
			for (int iColIndex=0; iColIndex<=szContacts.GetUpperBound(0); iColIndex++)
			{
				System.Web.UI.WebControls.BoundColumn bcolumn=new System.Web.UI.WebControls.BoundColumn();
				bcolumn.HeaderText=szContacts[iColIndex];              
				bcolumn.DataField=szContacts[iColIndex];
				bcolumn.HeaderStyle.CssClass="CommonCenter";
				this.DataGridPro1.theDataGrid.Columns.Add(bcolumn);
			}
			//序列字段不可见
			DataGridPro1.theDataGrid.Columns[0].Visible=false;
		}
		#endregion
	}
}
