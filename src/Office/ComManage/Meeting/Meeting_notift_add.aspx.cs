/*
 * Publishes a notification for one meeting and sends it on to every listed recipient. On first
 * load the meeting number from the query string is kept in ViewState and the meeting's name and
 * subject are shown. The save button checks the three text boxes and writes the notification row.
 * It then writes one internal mail row and one short-message row for each comma-separated
 * recipient, and swaps the form for the LbeInfo messages. The continue button brings back an empty
 * form for another notification to the same meeting.
 */
namespace brametra.Office.ComManage.Meeting
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// Meeting_notift_add 的摘要说明。
	/// </summary>
	public class Meeting_notift_add : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label LbeInfo1;
		protected System.Web.UI.WebControls.Label LbeInfo2;
		protected System.Web.UI.WebControls.Label LbeInfo3;
		protected System.Web.UI.WebControls.Label Label6;

		protected DBZenberia f_database = new DBZenberia();
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!this.IsPostBack)
			{
				LbeInfo1.Visible=false;
				LbeInfo2.Visible=false;
				LbeInfo3.Visible=false;
				// AddData runs on a later postback and reads the meeting number from ViewState,
				// not from the request.
				this.ViewState["MeetingNO"] =Request["MeetingNO"];
				
				// Int32.Parse throws when MeetingNO is missing or not numeric, and Rows[0] assumes
				// the meeting exists.
				DataTable theData = MeetingData.GetFewMeetingOriginalInfo(Int32.Parse(Request["MeetingNO"]));
				LbeMeetingName.Text=theData.Rows[0]["会议名称"].ToString();
				LbeMeetingSubject.Text=theData.Rows[0]["会议主题"].ToString();
				// Continue stays disabled until a save has gone through.
				UIUtil.EnableToolbarButton(Toolbar1,"继续",false);
				
				this.txtRange.Attributes.Add("Ondblclick","txtRange_ondlbclick()");


			}
		}

		/// <summary>
		/// Member order matters: the toolbar handler casts 0 to 2 to this enum and uses each name
		/// as a control ID for FindControl, which returns null, and so fails the cast-and-set, if
		/// no control has that ID.
		/// </summary>
		enum TxtBox
		{
			txtRange,
			txtContent,
			txtTitle
		}

		/// <summary>
		/// The seven members are reached by casting 0 to 6, so adding or reordering members means
		/// changing the loop bounds in Toolbar1_ButtonClick too.
		/// </summary>
		enum Lbe
		{
			LbeMeetingName,
			LbeMeetingSubject,
			Label7,
			Label6,
			Label5,
			Label9,
			Label10
		}

		protected System.Web.UI.HtmlControls.HtmlGenericControl fieldset1;
		protected System.Web.UI.WebControls.Label LbeMeetingName;
		protected System.Web.UI.WebControls.Label LbeMeetingSubject;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/// <summary>
		/// Checks title, content and range in that order, alerts on the first empty one and returns
		/// -1, so only one message shows per save; it returns 0 when all three have text, and text
		/// made only of spaces passes.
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
			
			if(this.txtRange.Text =="")
			{
				JSUtil.Alert(this,"[通知范围]不能为空，请填写！");
				return -1;
			}
			return 0;
		}

		private void AddData()
		{
			// Single quotes in user text are doubled before formatting so each value stays inside
			// its quoted literal.
			string sSQL="INSERT INTO 协同办公_会议通知 (会议序号,通知标题,通知说明,通知范围,发布人,发布时间) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}')";
			// Only the title is trimmed; the publish time is DateTime.Now turned to text with the
			// server's current culture.
			object [] objArgs1 ={this.ViewState["MeetingNO"].ToString(),txtTitle.Text.Trim().Replace("'","''"),this.txtContent.Text.Replace("'","''"),this.txtRange.Text.Replace("'","''"),Session["uid"].ToString(),System.DateTime.Now.ToString()};
			sSQL=string.Format(sSQL,objArgs1);
			f_database.ExecuteInsertCommand(sSQL);	

			//获取新增数据的写态id
			int stateId=1;
			DBZenberia stateDatabase = new DBZenberia();
			// Mail numbers are set here rather than by the database: the highest existing 邮件编号
			// plus one, or 1 when the table is empty. With a highest value of 41 and recipients
			// "a,b", the mails get 42 and 43.
			stateDatabase.ExecuteSelectCommand("select top 1 * from 协同办公_内部邮件 order by 邮件编号 desc","innerEmail");
			DataTable dt = stateDatabase.theDataSet.Tables["innerEmail"];
			if (dt.Rows.Count>0)
			{
				stateId=int.Parse(dt.Rows[0]["邮件编号"].ToString());
				stateId++;
			}

			//通知多人进行会议
			//发送内部邮件和提醒其到时候进行会议
			string [] userId = this.txtRange.Text.Split(',');
			// Each comma-separated entry is used as it stands, so "a, b" gives a second recipient
			// with a leading space, and a trailing comma gives an empty recipient.
			for (int i=0;i<userId.Length;i++)
			{
				sSQL ="insert into 协同办公_内部邮件(邮件编号,发信人,收信人,邮件主题,邮件内容,创建时间) " ;
				sSQL +="values ({0},'{1}','{2}','{3}','{4}','{5}')";
				// stateId++ uses the current number and then moves it on, so each recipient's mail
				// number is distinct.
				object [] objArgs2 = {stateId++,Session["uid"].ToString(),userId[i].Replace("'","''"),txtTitle.Text.Trim().Replace("'","''"),txtContent.Text.Trim().Replace("'","''"),System.DateTime.Now};
				sSQL = string.Format(sSQL,objArgs2);
				f_database.ExecuteInsertCommand(sSQL);

				string  strSQL = "insert into 协同办公_短信息表(发送者,接受者,短信类型,短信内容,发送时间,提醒否,自动编号)  values ('{0}','{1}','{2}','{3}','{4}','{5}','{6}')";
				// The reminder text is the fixed prefix plus the trimmed title, quote-doubled as a
				// whole; each message gets a fresh GUID as its 自动编号.
				object [] objArgs = {Session["uid"].ToString(),userId[i].Replace("'","''"),"A",("您需要参加一个会议,会议主题："+this.txtTitle.Text.Trim()).Replace("'","''"),System.DateTime.Now,"Y",System.Guid.NewGuid()} ;
				strSQL=string.Format(strSQL,objArgs);
				f_database.ExecuteInsertCommand(strSQL);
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
			this.txtRange.TextChanged += new System.EventHandler(this.txtRange_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		protected System.Web.UI.WebControls.TextBox txtRange;
		protected System.Web.UI.WebControls.TextBox txtContent;
		protected System.Web.UI.WebControls.TextBox txtTitle;

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by comparing the sender's ToString text with these fixed
			// strings.
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				MCUtil.SetReturnValue(this,"Meeting_notify_remark_below.aspx?action=ShowAll");
				return ;
			}
			if (sender.ToString()=="ToolbarButton - btnSave")
			{
				if(InspectData()==-1)
					return ;
				AddData();

				// Hides all seven Lbe labels and all three TxtBox boxes, so the form goes away and
				// only the LbeInfo messages remain.
				for(int i=0;i<7;i++)
				{
					((Label)this.Page.FindControl(((Lbe)i).ToString())).Visible = false;
					if (i<3)
						((TextBox)this.Page.FindControl(((TxtBox)i).ToString())).Visible = false;
				}
				fieldset1.Visible =false;

				LbeInfo1.Visible=true;
				LbeInfo2.Visible=true;
				LbeInfo3.Visible=true;
				// Save is turned off and continue turned on, so the user must ask for a fresh form
				// before posting again.
				UIUtil.EnableToolbarButton(Toolbar1,"继续",true);
				UIUtil.EnableToolbarButton(Toolbar1,"保存",false);
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnNext")
			{
				// Reverses the save view and clears the three boxes; the meeting number in
				// ViewState is untouched, so the next notification goes to the same meeting.
				for(int i=0;i<7;i++)
				{
					((Label)this.Page.FindControl(((Lbe)i).ToString())).Visible = true;
					if (i<3)
					{
						((TextBox)this.Page.FindControl(((TxtBox)i).ToString())).Visible = true;
						((TextBox)this.Page.FindControl(((TxtBox)i).ToString())).Text="";
					}
				}
				fieldset1.Visible =true;
				LbeInfo1.Visible=false;
				LbeInfo2.Visible=false;
				LbeInfo3.Visible=false;
				UIUtil.EnableToolbarButton(Toolbar1,"继续",false);
				UIUtil.EnableToolbarButton(Toolbar1,"保存",true);
			}
		}

		private void txtRange_TextChanged(object sender, System.EventArgs e)
		{
		
		}
	}
}
