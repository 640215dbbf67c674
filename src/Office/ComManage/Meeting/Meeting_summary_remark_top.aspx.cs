/*
 * Hosts the minutes toolbar in the top frame, enabling or disabling its buttons from a
 * comma-separated action list and forwarding clicks to the lower frame or to dialogs. The lower
 * page drives it by posting this frame's form with tokens such as
 * DisableAdd,EnableDelete,EnableEdit. MeetingNO is kept in ViewState from the first load and used
 * by the Add dialog.
 */
using brametra;
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ComManage.Meeting
{
	public class Meeting_summary_remark_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar;
	
		private void Page_Load(object sender, System.EventArgs e)
		{			
			if(!IsPostBack)
			{
				this.ViewState["MeetingNO"] = Request["MeetingNO"];   //会议编码序列
			}
			
			if (Request["action"] != null)
			{
				string strToolbars = Request["action"];
				// Tokens are handled in order, so when a button is named twice the last token
				// wins; unknown tokens are ignored.
				string[] strToolbarField = strToolbars.Split(new char[]{','});
				for (int i = 0 ; i < strToolbarField.Length ; i ++)
				{
					switch (strToolbarField[i])
					{
						case "EnableAdd":
							MCUtil.EnableToolbarButtonByBlurText(this.f_toolbar,"增加",true);
							break;
						case "DisableAdd":
							MCUtil.EnableToolbarButtonByBlurText(this.f_toolbar,"增加",false);
							break;
						case "EnableDelete":
							MCUtil.EnableToolbarButtonByBlurText(this.f_toolbar,"删除",true);
							break;
						case "DisableDelete":
							MCUtil.EnableToolbarButtonByBlurText(this.f_toolbar,"删除",false);
							break;
						case "EnableEdit":
							MCUtil.EnableToolbarButtonByBlurText(this.f_toolbar,"修改",true);
							break;
						case "DisableEdit":
							MCUtil.EnableToolbarButtonByBlurText(this.f_toolbar,"修改",false);
							break;
					}
				}
				// Points the form at the bare page so later toolbar postbacks do not repeat the
				// action list.
				JSUtil.ExecuteBlock(this, "document.forms[0].action='Meeting_summary_remark_top.aspx'");
			}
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
			this.f_toolbar.ButtonClick += new System.EventHandler(this.f_toolbar_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		private void f_toolbar_ButtonClick(object sender, System.EventArgs e)
		{
			Microsoft.Web.UI.WebControls.ToolbarButton tb = (Microsoft.Web.UI.WebControls.ToolbarButton) sender;
			// Buttons match on full text, while the enabling above passes only a keyword; Edit
			// posts the lower frame with action=Edit, and the dialog is opened there.
			switch (tb.Text.ToString()) 
			{
				case "增加会议纪要" :
					MCUtil.OpenModalDialog2(this,
						"Frame.aspx?sTitle=" + Server.UrlEncode("增加会议纪要")+
						"&sSrc=Meeting_summary_add.aspx?MeetingNO=" + this.ViewState["MeetingNO"].ToString( ),
						505,
						310,
						"parent.frames['frame_below']" );
					break;
				case "修改会议纪要" :
					JSUtil.SubmitForm(this,
						"parent.frames['frame_below'].document.forms[0]",
						"Meeting_summary_remark_below.aspx?action=Edit");
					break;
				case "删除会议纪要" :
					JSUtil.ExecuteStartup(this, "confirmDelete()");
					break;
				case "退出" :
					JSUtil.CloseParent(this);
					break;
			}
		}
	}
}
