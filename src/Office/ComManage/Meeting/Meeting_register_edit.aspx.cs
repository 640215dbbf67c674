/*
 * Loads one meeting record into the edit form on the first request. On a save click it checks the
 * required fields and writes every field back in one UPDATE, keyed by the meeting number kept in
 * ViewState. The TxtBox enum links text box IDs to column positions of the loaded row, so its
 * order must match the columns that MeetingData.GetMeetingOriginalInfo returns. The location is
 * either typed as free text or picked from a room list, and ddlSelect switches between the two.
 * InspectData and UpdateData both read whichever of txtAddress and ddlAddress is visible.
 */
namespace brametra.Office.ComManage.Meeting
{
	using System;
	using System.Data;
	using System.Web.UI.WebControls;

	/// <summary>
	/// 协同办公_会议登记修改页面
	/// </summary>
	public class Meeting_register_edit :System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;//toolbar
		protected System.Web.UI.WebControls.TextBox txtAttendance;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.TextBox txtDengjiTime;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtMeetingName;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtMeetingSubject;
		protected System.Web.UI.WebControls.TextBox txtSay;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtStartTime;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtEndTime;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtMaster;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtShuji;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtDengji;
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset1;
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset3;
		protected System.Web.UI.WebControls.DropDownList ddlSelect;
		protected System.Web.UI.WebControls.TextBox txtAddress;
		protected System.Web.UI.WebControls.DropDownList ddlAddress;
		protected DBZenberia f_database = new DBZenberia();//数据库操作

		#region Enum部分
		/// <summary>
		/// Member names must equal the IDs of text boxes on the page, and each member's numeric
		/// value is a column index into the loaded row: txtMeetingName (0) gets column 0 and txtSay
		/// (10) gets column 10. Reordering members, or adding one with no matching column, shifts
		/// every field.
		/// </summary>
		private enum TxtBox
		{
			txtMeetingName,
			txtMeetingSubject,
			txtStartTime,
			txtEndTime,
			txtMaster,
			txtShuji,
			txtDengji,
			txtDengjiTime,
			txtAttendance,
			txtAddress,
			txtSay
		}
		#endregion

		#region 页面初始化部分
		/// <summary>
		/// 页面加载
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// The number is stored here so that later postbacks take it from ViewState rather
				// than from the request.
				ViewState["MeetingNO"]=Request["MeetingNO"];
				// int.Parse throws when MeetingNO is missing or not numeric, so the request must
				// carry a numeric meeting number.
				DataTable dt=MeetingData.GetMeetingOriginalInfo(int.Parse(Request["MeetingNO"]));
				if(dt!=null)
				{
					// Runs once for each of the eleven enum values; dt.Rows[0] must exist and hold
					// at least eleven columns, otherwise the indexer throws.
					for(int Index=0;Index<Enum.GetValues(typeof(TxtBox)).Length;Index++)
					{
						((System.Web.UI.WebControls.TextBox)Page.FindControl(((TxtBox)Index).ToString())).Text=dt.Rows[0][Index].ToString();
					}
				}
			}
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ddlSelect.SelectedIndexChanged += new System.EventHandler(this.ddlSelect_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		#endregion

		#region 自定义函数
		/// <summary>
		/// 数据检验
		/// </summary>
		/// <returns>校验是否通过</returns>
		private int InspectData()
		{
			if(this.txtMeetingName.Text=="")	
			{
				JSUtil.Alert(this,"[会议名称]不能为空，请填写！");
				return -1;
			}
			if(this.txtStartTime.Text=="")
			{
				JSUtil.Alert(this,"[开始时间]不能为空，请填写！");
				return -1;
			}
			if(this.txtEndTime.Text=="")
			{
				JSUtil.Alert(this,"[结束时间]不能为空，请填写！");
				return -1;
			}
			if(this.txtMaster.Text=="")
			{
				JSUtil.Alert(this,"[主持人]不能为空，请填写！");
				return -1;
			}
			if(this.txtAttendance.Text=="")
			{
				JSUtil.Alert(this,"[出席人员]不能为空，请填写！");
				return -1;
			}
			// The location is only required while the free-text box is shown; in list mode the
			// selected room is used as it is.
			if(this.txtAddress.Visible && this.txtAddress.Text=="")
			{
				JSUtil.Alert(this,"[会议地点]不能为空，请填写！");
				return -1;
			}
			return 0;
		}
		
		/// <summary>
		/// 修改会议记录
		/// </summary>
		/// <returns>插入情况</returns>
		private int UpdateData()
		{
			//指定SQL模式
			string strSqlPattern="UPDATE  协同办公_会议信息 SET 会议名称='{0}',会议主题='{1}',开始时间='{2}',结束时间='{3}',主持人='{4}',书记员='{5}',出席人员='{6}',会议说明='{7}',会议地点='{8}' WHERE 会议序号={9}";
			//传入实际SQL参数			
			string strSql=string.Format(strSqlPattern,this.txtMeetingName.Text.Trim().Replace("'","''"),
				this.txtMeetingSubject.Text.Replace("'","''"),this.txtStartTime.Text.Replace("'","''"),this.txtEndTime.Text.Replace("'","''"),this.txtMaster.Text.Replace("'","''"),this.txtShuji.Text.Replace("'","''"),
				this.txtAttendance.Text.Replace("'","''"),this.txtSay.Text.Replace("'","''"),(this.txtAddress.Visible?this.txtAddress.Text:this.ddlAddress.SelectedItem.Text).Replace("'","''"),ViewState["MeetingNO"]);
			//执行SQL				
			f_database.ExecuteModifyCommand(strSql);
			// Returns 0 once ExecuteModifyCommand has returned, and the caller then sets the
			// dialog's return value.
			return 0;
		}

		/// <summary>
		/// 将地点控件换成地点下拉框
		/// </summary>
		private void SetSelectedAddress()
		{
			// Hiding the free-text box also makes InspectData skip the location check and makes
			// UpdateData read ddlAddress.SelectedItem instead.
			txtAddress.Visible=false;
			ddlAddress.Visible=true;
			// The list is cleared first so that choosing 内部 again does not append the rooms a
			// second time.
			ddlAddress.Items.Clear();
			//创建ListItem对象
			ListItem li;

			DataTable dt=MeetingData.GetAllBoardroom();

			for(int Index=0;Index<dt.Rows.Count;Index++)
			{
				// Column 0 of each room row is both the display text and the value, and that text
				// is what gets stored as the location.
				li=new ListItem(dt.Rows[Index][0].ToString(),dt.Rows[Index][0].ToString());
				ddlAddress.Items.Add(li);
			}
		}
		#endregion

		#region 事件处理
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are identified by the sender's ToString text, so renaming btnExit or btnSave
			// breaks these comparisons.
			if(sender.ToString()=="ToolbarButton - btnExit")//【返回】
			{
				JSUtil.CloseParent(this);
			}

			if(sender.ToString()=="ToolbarButton - btnSave")//【保存】
			{
				// Validation stops at the first empty required field, and nothing is written.
				if(InspectData()==-1)
					return;
				//如果更新失败
				if(UpdateData()==-1)
				{
					return;
				}
				else
				{
					//关闭窗口并回到父窗口
					MCUtil.SetReturnValue(this,"Meeting_register.aspx?action=ShowAll");
				}
			}
		}

		/// <summary>
		/// 会议室类型选择变化后的动作
		/// </summary>
		private void ddlSelect_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Only the item text 内部 selects the room list; any other choice returns to the
			// free-text box.
			if(this.ddlSelect.SelectedItem.Text=="内部")
			{
				SetSelectedAddress();
			}
			else
			{
				this.txtAddress.Visible=true;
				this.ddlAddress.Visible=false;
			}
		}
		#endregion

	}
}
