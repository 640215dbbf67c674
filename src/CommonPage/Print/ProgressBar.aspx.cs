/*
 * Shows a progress bar driven by one-shot Session values: the start and end flags are moved from
 * Session into ViewState and removed from Session, and on later postbacks LoadViewState restores
 * them into the fields before Page_Load runs.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.CommonPage.Print
{
	/// <summary>
	/// ProgressBar 的摘要说明。
	/// </summary>
	public class ProgressBar : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label lblEllipsis;
		protected System.Web.UI.WebControls.Label lblPercentage;
		protected System.Web.UI.WebControls.Label lblProgressBar;

		protected bool m_bStartPreview = false;
		protected bool m_bEndPreview = false;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if( Session["bStartPreview"] != null )
			{
				// Copying into ViewState keeps the flag alive for postbacks after the Session
				// entry is cleared below.
				ViewState["bStartPreview"]=Session["bStartPreview"];
				m_bStartPreview = (bool)ViewState["bStartPreview"];
				Session["bStartPreview"] = null;
			}
			if( Session["bEndPreview"] != null )
			{
				ViewState["bEndPreview"]=Session["bEndPreview"];
				m_bEndPreview = (bool)ViewState["bEndPreview"];
				Session["bEndPreview"] = null;
			}
			// The end flag is tested first, so when both flags are set the bar is hidden.
			if( m_bEndPreview == true )
			{
				Label1.Visible = false;
				lblEllipsis.Visible = false;
				lblPercentage.Visible = false;
				lblProgressBar.Visible =false;
				// Clearing the ViewState copies stops LoadViewState from restoring the flags on
				// the next postback.
				ViewState["bStartPreview"]=null;
				ViewState["bEndPreview"]=null;

				return;
			}
			//为progressbar的显示进度赋值
			if( m_bStartPreview == true )
			{
				Label1.Visible = true;
				lblEllipsis.Visible = true;
				lblPercentage.Visible = true;
				lblProgressBar.Visible = true;
					
				//根据百分比来设置进度条的长度（200ｘ／100）
				if( Session["nPercentage"] != null )
				{
					int nPercentage;
					nPercentage = (int)Session["nPercentage"];
					lblPercentage.Text = nPercentage.ToString() + "%";
					// Width is 200 pixels at 100 percent with integer division, e.g. 45 gives
					// 9000/100 = 90 and 33 gives 66.
					lblProgressBar.Width = Unit.Parse((200*nPercentage/100).ToString());
				}
			}			
		}

		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState (savedState);
			if( ViewState["bStartPreview"] != null )
			{
				m_bStartPreview = (bool)ViewState["bStartPreview"];
			}
			if( ViewState["bEndPreview"] != null )
			{
				m_bEndPreview = (bool)ViewState["bEndPreview"];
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

	}
}
