/*
 * Shows the minutes stored on one meeting row in the lower frame, handles their delete and edit
 * actions, and keeps the toolbar in the top frame in step. On first load it reads MeetingNO from
 * the query and keeps it in ViewState. It then fills the subject, time, content and up to three
 * attachment links, or hides every field when 纪要主题 is null. Delete and Edit read MeetingNO from
 * ViewState, so they only work on a postback of this page's form.
 */
using brametra;
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ComManage.Meeting
{
	public class Meeting_summary_remark_below : System.Web.UI.Page
	{
		/// <summary>
		/// Member names equal the label IDs, so casting 0 to 10 to Lbe and calling ToString gives
		/// the IDs that the empty branch hides through FindControl; the loop bound of 11 must match
		/// the member count.
		/// </summary>
		protected enum Lbe
		{	
			Label1,
			Label2,
			Label3,
			Label4,	
			Label5,
			Label6,
			lbeAttach3,
			lbeSummerTime,
			lbeAttach1,
			lbeAttach2,
			lbeSummerSubject
		}
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label lbeSummerTime;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label lbeAttach1;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label lbeAttach2;
		protected System.Web.UI.WebControls.Label lbeAttach3;
		protected System.Web.UI.WebControls.TextBox txtContent;
		protected System.Web.UI.HtmlControls.HtmlGenericControl DivInfo;
		protected System.Web.UI.WebControls.Label lbeSummerSubject;

		protected DBZenberia f_database = new DBZenberia();
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			
			if (!IsPostBack)
			{
				this.ViewState["MeetingNO"] = Request["MeetingNO"];
				//绑定数据
				DataTable dtb = MeetingData.GetAllMeetingOriginalInfo( int.Parse(Request["MeetingNO"]) );
				// Only row 0 is read, so a MeetingNO with no row throws here; a null subject means
				// the meeting has no minutes.
				if (dtb.Rows[0]["纪要主题"] != System.DBNull.Value)
				{	
					// Minutes exist, so the top frame is reloaded with Add disabled and Delete and
					// Edit enabled.
					string strToolbars = "DisableAdd,EnableDelete,EnableEdit";
					MCUtil.SubmitForm(this,
						"parent.frames['frame_top'].document.forms[0]",
						string.Format("Meeting_summary_remark_top.aspx?action={0}",strToolbars));
					this.lbeSummerSubject.Text = Server.HtmlEncode(dtb.Rows[0]["纪要主题"].ToString());
					this.lbeSummerTime.Text    = Server.HtmlEncode(dtb.Rows[0]["纪要时间"].ToString());
					this.txtContent.Text       = dtb.Rows[0]["纪要内容"].ToString();
					string[] temp;
					if (dtb.Rows[0]["纪要附件1"] != System.DBNull.Value)
					{
						// Each attachment is stored as folder,fileName: temp[0] is the folder
						// under AttachFolder and temp[1] the file, and a value without a comma
						// throws at temp[1].
						temp = dtb.Rows[0]["纪要附件1"].ToString().Split(new char[]{','});
						string fileName1 = temp[1];
						// Names over 20 characters show their first 15 plus "...", so a
						// 26-character name shows 15 characters and an ellipsis while a
						// 20-character name stays whole; the href still uses the full temp[1].
						if (fileName1.Length > 20)
						{
							fileName1 = fileName1.Substring(0,15);
							fileName1 += "...";
						}
						this.Label4.Text    = "附件1:";
						this.lbeAttach1.Text = "<a target='_blank' title='请点击右键下载' href=\"/brametra/Office/AttachFolder/" + Server.HtmlEncode(temp[0]) + "/" + Server.HtmlEncode(temp[1]) + "\">" + Server.HtmlEncode(fileName1) + "</a>";					
					}

					if (dtb.Rows[0]["纪要附件2"] != System.DBNull.Value)
					{
						temp = dtb.Rows[0]["纪要附件2"].ToString().Split(new char[]{','});
						string fileName2 = temp[1];
						if (fileName2.Length > 20)
						{
							fileName2 = fileName2.Substring(0,15);
							fileName2 += "...";
						}
						this.Label5.Text = "附件2:";
						this.lbeAttach2.Text = "<a target='_blank' title='请点击右键下载' href=\"/brametra/Office/AttachFolder/" + Server.HtmlEncode(temp[0]) + "/" + Server.HtmlEncode(temp[1]) + "\">" + Server.HtmlEncode(fileName2) + "</a>";					
					}

					if (dtb.Rows[0]["纪要附件3"] != System.DBNull.Value)
					{
						temp = dtb.Rows[0]["纪要附件3"].ToString().Split(new char[]{','});
						string fileName3 = temp[1];
						if (fileName3.Length > 20)
						{
							fileName3 = fileName3.Substring(0,15);
							fileName3 += "...";
						}
						this.Label6.Text = "附件3:";
						this.lbeAttach3.Text = "<a target='_blank' title='请点击右键下载' href=\"/brametra/Office/AttachFolder/" + Server.HtmlEncode(temp[0]) + "/" + Server.HtmlEncode(temp[1]) + "\">" + Server.HtmlEncode(fileName3) + "</a>";					
					}	
				}
				else
				{
					for ( int i = 0 ; i < 11 ; i ++)
					{
						((Label)this.Page.FindControl(((Lbe)i).ToString())).Visible = false;
					}
					this.txtContent.Visible = false;
					this.DivInfo.InnerHtml = "<center>该会议没有会议纪要。</center>";
				}
			}

			// Runs on every request, postbacks included, because actions arrive as posts of this
			// form with action in the query string.
			if( Request["action"] != null ){
				switch( Request["action"] ){
					case "Delete":
						DataTable dtb = MeetingData.GetAllMeetingOriginalInfo( int.Parse(this.ViewState["MeetingNO"].ToString()) );
						//删除附件
						if (dtb.Rows[0]["纪要附件1"] != System.DBNull.Value)
						{
							string temp = dtb.Rows[0]["纪要附件1"].ToString();
							string[] tempAttach = temp.Split(new char[]{','});
							Attach.PhysicDeleteDirectory(tempAttach[0]);
						}
						if (dtb.Rows[0]["纪要附件2"] != System.DBNull.Value)
						{
							string temp = dtb.Rows[0]["纪要附件2"].ToString();
							string[] tempAttach = temp.Split(new char[]{','});
							Attach.PhysicDeleteDirectory(tempAttach[0]);
						}
						if (dtb.Rows[0]["纪要附件3"] != System.DBNull.Value)
						{
							string temp = dtb.Rows[0]["纪要附件3"].ToString();
							string[] tempAttach = temp.Split(new char[]{','});
							Attach.PhysicDeleteDirectory(tempAttach[0]);
						}
						//删除数据
						LogisticDelete();

						// The top toolbar flips to Add only, and this frame is reloaded by URL so
						// the first-load path shows the empty state.
						string str = "EnableAdd,DisableDelete,DisableEdit";
						MCUtil.SubmitForm(this,
							"parent.frames['frame_top'].document.forms[0]",
							string.Format("Meeting_summary_remark_top.aspx?action={0}",str));
						MCUtil.Location(this,
							"parent.frames['frame_below']",
							"Meeting_summary_remark_below.aspx?MeetingNO=" + this.ViewState["MeetingNO"].ToString() );
						break;
					case "Edit":
						// sSrc is not URL-encoded and only arrives whole because the inner URL has
						// a single parameter and no ampersand.
						MCUtil.OpenModalDialog2( this,
							"Frame.aspx?sTitle=" + Server.UrlEncode("修改会议纪要") + "&sSrc=Meeting_summary_edit.aspx?MeetingNO=" + this.ViewState["MeetingNO"].ToString( ),
							505,
							310,
							"parent.frames['frame_below']" );
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Nulls all six minutes columns instead of deleting the row, so the meeting itself stays;
		/// int.Parse ensures only an integer reaches the SQL text.
		/// </summary>
		private void LogisticDelete()
		{
			string g_strsql = string.Format("UPDATE  协同办公_会议信息 SET 纪要主题=null,纪要内容=null,纪要时间=null,纪要附件1=null,纪要附件2=null,纪要附件3=null"
			+" WHERE 会议序号={0}",int.Parse(this.ViewState["MeetingNO"].ToString() ));
			f_database.ExecuteModifyCommand(g_strsql);  
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
	}
}
