/*
 * Registers a new meeting. The first load hides the success labels, fills the room list, prefills
 * the registrant from Session["uid"] and the current time, and disables the "继续" button. Save
 * checks the required fields, inserts one row, then hides the form controls (found by enum names)
 * and shows the success labels. Next restores and clears the form for another entry. The meeting
 * place comes either from the room list (内部) or from free text, as chosen in ddlSelect.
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
	/// Meeting_register_add 的摘要说明。
	/// </summary>
	public class Meeting_register_add : System.Web.UI.Page
	{
        #region 控件声明
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label LbeInfo1;
		protected System.Web.UI.WebControls.Label LbeInfo2;
		protected System.Web.UI.WebControls.Label LbeInfo3;
		protected System.Web.UI.WebControls.TextBox txtSay;
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset1;
		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset3;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.TextBox txtMeetingName;
		protected System.Web.UI.WebControls.TextBox txtMeetingSubject;
		protected System.Web.UI.WebControls.TextBox txtStartTime;
		protected System.Web.UI.WebControls.TextBox txtEndTime;
		protected System.Web.UI.WebControls.TextBox txtMaster;
		protected System.Web.UI.WebControls.TextBox txtShuji;
		protected System.Web.UI.WebControls.TextBox txtDengji;
		protected System.Web.UI.WebControls.TextBox txtDengjiTime;
		protected System.Web.UI.WebControls.TextBox txtAttendance;
		protected System.Web.UI.WebControls.TextBox txtAddress;
		protected System.Web.UI.WebControls.DropDownList ddlSelect;
		protected System.Web.UI.WebControls.DropDownList ddlAddress;
		#endregion
		
        #region 私有成员
		//对象列表		
		private enum TxtBox{txtMeetingName,txtMeetingSubject,txtStartTime,txtEndTime,txtMaster,txtShuji,txtDengji,txtDengjiTime,txtAttendance,txtAddress,txtSay};
		/// <summary>
		/// Member names must equal control IDs, because the save and next loops look controls up by
		/// these names; TxtBox has 11 members and Lbe has 10, which sets those loops' bounds.
		/// </summary>
		private enum Lbe{Label1,Label2, Label3, Label4, Label5, Label6, Label7, Label8, Label9, Label10};
   
        protected DBZenberia f_database = new DBZenberia ();
        #endregion
        
        #region 页面事件
        private void Page_Load(object sender, System.EventArgs e)
        {
            if(!IsPostBack)
            {
				LbeInfo1.Visible=false;
				LbeInfo2.Visible=false;
				LbeInfo3.Visible=false;
				SetSelectedAddress();
				// Session["uid"] must be set, or this throws.
				txtDengji.Text=Session["uid"].ToString();
				txtDengjiTime.Text= System.DateTime.Now.ToString(); 
				UIUtil.EnableToolbarButton(Toolbar1,"继续",false);
            }

        }

		/// <summary>
		/// Returns -1 after alerting about the first empty required field, otherwise 0. Subject,
		/// clerk and description are optional. The address is checked only in free-text mode, and
		/// the time fields are not checked for format.
		/// </summary>
		private int InspectData()
		{
			if(txtMeetingName.Text=="")
			{
				JSUtil.Alert(this,"[会议名称]不能为空，请填写！");
				return -1;
			}
			if(txtStartTime.Text=="")
			{
				JSUtil.Alert(this,"[开始时间]不能为空，请填写！");
				return -1;
			}
			if(txtEndTime.Text=="")
			{
				JSUtil.Alert(this,"[结束时间]不能为空，请填写！");
				return -1;
			}
			if(txtMaster.Text=="")
			{
				JSUtil.Alert(this,"[主持人]不能为空，请填写！");
				return -1;
			}
			if(txtAttendance.Text=="")
			{
				JSUtil.Alert(this,"[出席人员]不能为空，请填写！");
				return -1;
			}
			if(txtAddress.Visible&&txtAddress.Text=="")
			{
				JSUtil.Alert(this,"[会议地点]不能为空，请填写！");
				return -1;
			}
			return 0;

		}

		/// <summary>
		/// Null passes through unchanged; otherwise quotes are doubled, for example Bob's becomes
		/// Bob''s.
		/// </summary>
		private static string SqlText(string s)
		{
			return s==null?s:s.Replace("'","''");
		}

		private int AddData()
		{
			string sqlstring="INSERT INTO 协同办公_会议信息 (会议名称,会议主题,开始时间,结束时间,主持人,书记员,登记人,登记时间,出席人员,会议地点,会议说明) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}')";
			// Every value is inserted as a quoted string and only the name is trimmed; the address
			// comes from the text box when it is visible, otherwise from the selected room's text.
			sqlstring=string.Format(sqlstring,SqlText(txtMeetingName.Text.Trim()),SqlText(txtMeetingSubject.Text),SqlText(txtStartTime.Text),SqlText(txtEndTime.Text),SqlText(txtMaster.Text),SqlText(txtShuji.Text),SqlText(txtDengji.Text),SqlText(txtDengjiTime.Text),SqlText(txtAttendance.Text),SqlText(txtAddress.Visible?txtAddress.Text:ddlAddress.SelectedItem.Text),SqlText(txtSay.Text));
			f_database.ExecuteInsertCommand(sqlstring);
			return 0;
		}
        #endregion
        
        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Toolbar and dropdown handlers are attached in InitializeComponent before base.OnInit, so
        /// they are in place before postback events are raised.
        /// </summary>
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
        
        #region 自定义成员
        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            if(sender.ToString()=="ToolbarButton - btnExit")
            {
				// Hands the list URL with ShowAll back as the dialog's return value.
				MCUtil.SetReturnValue(this,"Meeting_register.aspx?action=ShowAll");
                return;
            }
            if(sender.ToString()=="ToolbarButton - btnSave")
            {
				if(this.InspectData()==-1)
					return;
				if(this.AddData()==-1)
					return;
				// i runs 0 to 10 over all text boxes, and labels only for i below 10 because Lbe
				// has 10 members; at i = 10 only txtSay is hidden.
				for(int i=0;i<11;i++)
				{

					((TextBox)this.Page.FindControl(((TxtBox)(i)).ToString())).Visible=false;
					if(i<10)
						((Label)this.Page.FindControl(((Lbe)(i)).ToString())).Visible=false;
				}		
				fieldset1.Visible=false;
				fieldset3.Visible=false;
				LbeInfo1.Visible=true;
				LbeInfo2.Visible=true;
				LbeInfo3.Visible=true;
				UIUtil.EnableToolbarButton(Toolbar1,"继续",true);
				UIUtil.EnableToolbarButton(Toolbar1,"保存",false);

				
                return;
            }
			if(sender.ToString()=="ToolbarButton - btnNext")
			{
				for(int i=0;i<11;i++)
				{
					((TextBox)this.Page.FindControl(((TxtBox)(i)).ToString())).Visible=true;
					((TextBox)this.Page.FindControl(((TxtBox)(i)).ToString())).Text="";
					if(i<10)
						((Label)this.Page.FindControl(((Lbe)(i)).ToString())).Visible=true;
				}
				
				// The clearing loop blanked these fields, so the registrant and time are filled in
				// again.
				txtDengji.Text=Session["uid"].ToString();
				txtDengjiTime.Text= System.DateTime.Now.ToString(); 
				fieldset1.Visible=true;
				fieldset3.Visible=true;
				LbeInfo1.Visible=false;
				LbeInfo2.Visible=false;
				LbeInfo3.Visible=false;
				UIUtil.EnableToolbarButton(Toolbar1,"继续",false);
				UIUtil.EnableToolbarButton(Toolbar1,"保存",true);
				//会议地点：内部的会议室选择，外部的才填写
				ddlSelect_SelectedIndexChanged(null,null);
			
			}

        }
		private void SetSelectedAddress()
		{
			txtAddress.Visible=false;
			ddlAddress.Visible=true;
			// The list is cleared first, so repeated calls rebuild it without duplicates; each
			// item's text and value are both the first column of the room table.
			ddlAddress.Items.Clear();
			ListItem newItem;
			DataTable MeetingAddress=MeetingData.GetAllBoardroom();
			for(int i=0;i<MeetingAddress.Rows.Count;i++)
			{

				newItem=new ListItem(MeetingAddress.Rows[i][0].ToString(),MeetingAddress.Rows[i][0].ToString()); 
				ddlAddress.Items.Add(newItem);
			}
			
		}
		private void ddlSelect_SelectedIndexChanged(object sender, System.EventArgs e)
		{
				// Only the exact text 内部 selects dropdown mode; any other option shows the
				// free-text box.
				if(ddlSelect.SelectedItem.Text=="内部")
				{
					SetSelectedAddress();
                     
				}
				else
				{
					txtAddress.Visible=true;
					ddlAddress.Visible=false;
				}
		}
		#endregion
   }
}
