/*
 * Saves a meeting summary. The first load shows the meeting's name and subject. A request with
 * action=buttonclick stores the title, content, current time and up to three uploaded attachments
 * in one UPDATE on the meeting row. The UPDATE used depends on how many file inputs hold a file.
 * An oversized upload cancels the save with an alert and a script call that receives the window
 * size sent in the request. After a save, the return value points to the remark page for this
 * meeting.
 */
namespace brametra.Office.ComManage.Meeting
{
	using System;
	using System.Data;
	using brametra.CustomControl;

	/// <summary>
	/// 会议总结记录添加页面
	/// </summary>
	public class Meeting_summary_add :System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtContent;//会议总结内容
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtTitle;//会议总结标题
		protected System.Web.UI.WebControls.Label Label4;
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.HtmlControls.HtmlInputFile inputAttach1;//附件1
		protected System.Web.UI.HtmlControls.HtmlInputFile inputAttach2;//附件2
		protected System.Web.UI.HtmlControls.HtmlInputFile inputAttach3;//附件3
		protected System.Web.UI.HtmlControls.HtmlGenericControl theFieldset;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label7;		
		protected DBZenberia f_database=new DBZenberia();
		protected System.Web.UI.WebControls.Label LbeMeetingSubject;
		protected System.Web.UI.WebControls.Label LbeMeetingName;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// Toolbar clicks are handed to the client function toolbar_onbuttonclick.
				this.f_toolbar.Attributes.Add("onbuttonclick","toolbar_onbuttonclick()");
				ViewState["MeetingNO"]=Request["MeetingNO"];
				// int.Parse needs a numeric MeetingNO, and dt.Rows[0] must exist, so an unknown
				// meeting number throws here.
				DataTable dt=MeetingData.GetSummaryOriginalInfo(int.Parse(Request["MeetingNO"]));
				this.LbeMeetingName.Text=dt.Rows[0]["会议名称"].ToString();
				this.LbeMeetingSubject.Text=dt.Rows[0]["会议主题"].ToString();
			}
			// This check runs on every request, including the first, so a request that already
			// carries action=buttonclick saves at once.
			if(Request["action"]=="buttonclick")
			{
				SaveData();
			}
			// Resetting the form action to the bare URL keeps later postbacks from carrying
			// action=buttonclick again.
			JSUtil.ExecuteBlock(this,"document.forms[0].action='Meeting_summary_add.aspx'");
		}
		
		/// <summary>
		/// 得到附件的数目
		/// </summary>
		private int GetAttachCount()
		{
			int attachCount=0;
			// An input left empty posts an empty file name, so counting non-empty names gives a
			// value from 0 to 3.
			if(inputAttach1.PostedFile.FileName!="")
			{
				attachCount+=1;
			}
			if(inputAttach2.PostedFile.FileName!="")
			{
				attachCount+=1;
			}
			if(inputAttach3.PostedFile.FileName!="")
			{
				attachCount+=1;
			}
			return attachCount;
		}

		/// <summary>
		/// 转换为脚本字符串内容
		/// </summary>
		private static string EncodeJsString(string s)
		{
			// A null value becomes an empty string, so the script receives ''.
			if(s==null)
				return "";
			System.Text.StringBuilder sb=new System.Text.StringBuilder(s.Length);
			foreach(char c in s)
			{
				if((c>='0'&&c<='9')||(c>='a'&&c<='z')||(c>='A'&&c<='Z')||c==','||c=='.'||c=='-'||c=='_'||c==' ')
					sb.Append(c);
				else
					sb.Append("\\u").Append(((int)c).ToString("x4"));
			}
			return sb.ToString();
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

		}
		#endregion

		#region 保存
		/// <summary>
		/// 保存信息
		/// </summary>
		private void SaveData()
		{
			#region 定义变量
			string savePath1="";
			string savePath2="";
			string savePath3="";
			#endregion

			#region//指定SQL模式
			string strSQL="";
			
			// The count selects the UPDATE: 0 leaves the attachment columns unchanged, 1 fills
			// only 纪要附件1, 2 fills columns 1 and 2, and 3 fills all three.
			switch(GetAttachCount())
			{
				case 0:
					string strSQLPattern0="Update  协同办公_会议信息 SET 纪要主题='{0}',纪要内容='{1}',纪要时间='{2}' WHERE 会议序号={3}";
					strSQL=string.Format(strSQLPattern0,txtTitle.Text.Replace("'","''"),txtContent.Text.Replace("'","''"),DateTime.Now,int.Parse(ViewState["MeetingNO"].ToString()));
					break;
				case 1:
					// With one file, the first non-empty input is used wherever it sits, and its
					// path always goes to 纪要附件1; for example, a file in inputAttach3 alone is
					// stored in 纪要附件1.
					System.Web.UI.HtmlControls.HtmlInputFile inputAttachOne=inputAttach1.PostedFile.FileName!=""?inputAttach1:(inputAttach2.PostedFile.FileName!=""?inputAttach2:inputAttach3);
					// Sizes are checked before any file is saved, so a rejected upload stores no
					// file and changes no row.
					if(Attach.IsExceedMaxLength(inputAttachOne))
					{
						JSUtil.Alert(this,Attach.GetAlertDescription(inputAttachOne));
						// The window size from the request passes through EncodeJsString before it
						// is placed inside the quoted script argument.
						JSUtil.ExecuteStartup(this,string.Format("RetrievesWindowSize('{0}')",EncodeJsString(Request["windowsize"])));
						return;
					}
					// The string that HandleAttachSave returns is the value written to the
					// attachment column.
					savePath1=Attach.HandleAttachSave(inputAttachOne);
					string strSQLPattern1="Update  协同办公_会议信息 SET 纪要主题='{0}',纪要内容='{1}',纪要时间='{2}',纪要附件1='{3}' WHERE 会议序号={4}";
					strSQL=string.Format(strSQLPattern1,txtTitle.Text.Replace("'","''"),txtContent.Text.Replace("'","''"),DateTime.Now,savePath1,int.Parse(ViewState["MeetingNO"].ToString()));
					break;
				case 2:
					if(Attach.IsExceedMaxLength(inputAttach1,inputAttach2))
					{
						JSUtil.Alert(this,Attach.GetAlertDescription(inputAttach1,inputAttach2));
						JSUtil.ExecuteStartup(this,string.Format("RetrievesWindowSize('{0}')",EncodeJsString(Request["windowsize"])));
						return;
					}
					savePath1=Attach.HandleAttachSave(inputAttach1);
					savePath2=Attach.HandleAttachSave(inputAttach2);
					string strSQLPattern2="Update  协同办公_会议信息 SET 纪要主题='{0}',纪要内容='{1}',纪要时间='{2}',纪要附件1='{3}',纪要附件2='{4}' WHERE 会议序号={5}";
					strSQL=string.Format(strSQLPattern2,txtTitle.Text.Replace("'","''"),txtContent.Text.Replace("'","''"),DateTime.Now,savePath1,savePath2,int.Parse(ViewState["MeetingNO"].ToString()));
					break;
				case 3:
					if(Attach.IsExceedMaxLength(inputAttach1,inputAttach2,inputAttach3))
					{
						JSUtil.Alert(this,Attach.GetAlertDescription(inputAttach1,inputAttach2,inputAttach3));
						JSUtil.ExecuteStartup(this,string.Format("RetrievesWindowSize('{0}')",EncodeJsString(Request["windowsize"])));
						return;
					}
					savePath1=Attach.HandleAttachSave(inputAttach1);
					savePath2=Attach.HandleAttachSave(inputAttach2);
					savePath3=Attach.HandleAttachSave(inputAttach3);
					string strSQLPattern3="Update  协同办公_会议信息 SET 纪要主题='{0}',纪要内容='{1}',纪要时间='{2}',纪要附件1='{3}',纪要附件2='{4}',纪要附件3='{5}' WHERE 会议序号={6}";
					strSQL=string.Format(strSQLPattern3,txtTitle.Text.Replace("'","''"),txtContent.Text.Replace("'","''"),DateTime.Now,savePath1,savePath2,savePath3,int.Parse(ViewState["MeetingNO"].ToString()));
					break;
				default:
					string strSQLPattern4="Update  协同办公_会议信息 SET 纪要主题='{0}',纪要内容='{1}',纪要时间='{2}' WHERE 会议序号={3}";
					strSQL=string.Format(strSQLPattern4,txtTitle.Text.Replace("'","''"),txtContent.Text.Replace("'","''"),DateTime.Now,int.Parse(ViewState["MeetingNO"].ToString()));
					break;
			}
			#endregion

			#region//执行SQL
			f_database.ExecuteModifyCommand(strSQL);	
			#endregion

			// Only reached after the UPDATE has run; the early returns above skip it, so no return
			// value is set after a rejected upload.
			MCUtil.SetReturnValue(this,"Meeting_summary_remark_below.aspx?MeetingNO="+ViewState["MeetingNO"].ToString());
		}
		#endregion

	}
}
