/*
 * Edits an existing meeting notification. On first load it reads the notification named by
 * NotifyNO and keeps that number in ViewState for the save postback. It fills title, content and
 * range, and shows the meeting's name and subject. Save checks the three boxes, rewrites the row
 * and hands back the list URL; exit closes the parent window.
 */
namespace brametra.Office.ComManage.Meeting
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// Meeting_notift_edit 的摘要说明。
	/// </summary>
	public class Meeting_notift_edit : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtRange;
		protected System.Web.UI.WebControls.TextBox txtContent;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label LbeMeetingName;

		protected DBZenberia f_database = new DBZenberia();
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!this.IsPostBack)
			{
				this.ViewState["NotifyNO"] =Request["NotifyNO"];
				// Int32.Parse throws on a missing or non-numeric NotifyNO.
				DataTable theData = MeetingData.GetNotifyOriginalInfo(Int32.Parse(Request["NotifyNO"]));
				this.txtRange.Attributes.Add("Ondblclick","txtRange_ondlbclick()");
				// A null table leaves the boxes empty, but a non-null one must hold a row because
				// Rows[0] is read without a count check.
				if (theData!=null)
				{
					this.txtContent.Text=theData.Rows[0]["通知说明"].ToString();
					this.txtTitle.Text=theData.Rows[0]["通知标题"].ToString();
					this.txtRange.Text=theData.Rows[0]["通知范围"].ToString();

					// The (int) cast needs 会议序号 to come back as a 32-bit integer; the meeting
					// fields are then read by position, 0 as name and 1 as subject, so the column
					// order of GetFewMeetingOriginalInfo matters.
					DataTable theData2 = MeetingData.GetFewMeetingOriginalInfo((int)theData.Rows[0]["会议序号"]);
					this.LbeMeetingName.Text=theData2.Rows[0][0].ToString();
					LbeMeetingSubject.Text=theData2.Rows[0][1].ToString();
				}
			}
		}

		/// <summary>
		/// Same checks as the add page: the first empty box, in title, content, range order, alerts
		/// and returns -1; otherwise 0.
		/// </summary>
		private int InspectData()
		{
			//检验输入的数据是否合法
		    if(txtTitle.Text=="")
			{
				JSUtil.Alert(this,"[通知标题]不能为空，请填写！");
				return -1;
			}
			if(txtContent.Text =="")
			{
				JSUtil.Alert(this,"[通知说明]不能为空，请填写！");
				return -1;
			}
			if(txtRange.Text =="")
			{
				JSUtil.Alert(this,"[通知范围]不能为空，请填写！");
				return -1;
			}
			return 0;
		}

		private void UpdateData()
		{
			string sSQL="UPDATE  协同办公_会议通知 SET 通知标题='{0}',通知说明='{1}',通知范围='{2}' WHERE 通知序号='{3}'";
			// Only the title is trimmed; quotes are doubled in every value, including the
			// notification number, which is matched as a quoted literal.
			object [] objArgs1 ={txtTitle.Text.Trim().Replace("'","''"),this.txtContent.Text.Replace("'","''"),this.txtRange.Text.Replace("'","''"),this.ViewState["NotifyNO"].ToString().Replace("'","''")} ;
			sSQL=string.Format(sSQL,objArgs1);
			f_database.ExecuteModifyCommand(sSQL);																								  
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtTitle;
		protected System.Web.UI.WebControls.Label LbeMeetingSubject;
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return ;
			}
			if (sender.ToString()=="ToolbarButton - btnSave")
			{
				if(InspectData()==-1)
					return ;
				// The return value is set only after the update call returns; a failed check
				// returns early and leaves the dialog as it is.
				UpdateData();	
				MCUtil.SetReturnValue(this,"Meeting_notify_remark_below.aspx?action=ShowAll");
			}
		}
	}
}
