/*
 * Drives the toolbar of the upper frame. Its buttons open the add dialog or submit the lower
 * frame's form with an action. The lower page answers by submitting this page's form with a
 * comma-separated action list that turns the delete and edit buttons on or off.
 */
namespace brametra.Office.ComManage.Meeting
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// Meeting_notify_remark_top 的摘要说明。
	/// </summary>
	public class Meeting_notify_remark_top : System.Web.UI.Page
	{		
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!this.IsPostBack)
			{
				// Kept for the add dialog's URL, which is built during a later toolbar postback.
				this.ViewState["MeetingNO"] =Request["MeetingNO"];
			}
			if (Request["action"]!=null)
			{
				// Each token is handled in turn and unknown ones are ignored; for example
				// "DisableDelete,DisableEdit" switches off both buttons, and if the same button
				// appears twice the last token wins.
				string[] strActionArray =Request["action"].Split(',');
				for (int i=0;i<strActionArray.Length;i++)
				{
					switch (strActionArray[i])
					{
						case "EnableDelete":
							MCUtil.EnableToolbarButtonByBlurText(f_toolbar,"删除",true);
							break;
						case "DisableDelete":
							MCUtil.EnableToolbarButtonByBlurText(f_toolbar,"删除",false);
							break;
						case "EnableEdit":
							MCUtil.EnableToolbarButtonByBlurText(f_toolbar,"修改",true);
							break;
						case "DisableEdit":
							MCUtil.EnableToolbarButtonByBlurText(f_toolbar,"修改",false);
							break;
					}
				}
				// Points the form back at the bare page so a later toolbar postback does not apply
				// the action list again.
				JSUtil.ExecuteBlock(this,"document.forms[0].action='Meeting_notify_remark_top.aspx'");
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
			this.f_toolbar.ButtonClick += new System.EventHandler(this.f_toolbar_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void f_toolbar_ButtonClick(object sender, System.EventArgs e)
		{
			Microsoft.Web.UI.WebControls.ToolbarButton theBtn = (Microsoft.Web.UI.WebControls.ToolbarButton)sender;
			
			// Buttons are matched by their displayed Text, so changing a caption in the markup
			// means its case no longer matches.
			switch (theBtn.Text)  
			{
				case "增加会议通知":
					MCUtil.OpenModalDialog(this,"../../../CommonUtility/comInterface/comFrame.aspx?sTitle="+Server.UrlEncode("发布会议通知")+"&sSrc=../../Office/ComManage/Meeting/Meeting_notift_add.aspx?MeetingNO="+this.ViewState["MeetingNO"].ToString(),510,380,"parent.frames['frame_below'].document.forms[0]");
					break;
				case "修改会议通知":
					JSUtil.SubmitForm(this,"parent.frames['frame_below'].document.forms[0]","Meeting_notify_remark_below.aspx?action=Edit");
					break;
				case "删除会议通知":			
					JSUtil.SubmitForm(this,"parent.frames['frame_below'].document.forms[0]","Meeting_notify_remark_below.aspx?action=LogicalDelete");
					break;
				case "退出":
					JSUtil.CloseParent(this);
                    break;			
			}
		}
	}
}
