/*
 * Shows one internal mail to the signed-in user. Page_Load takes Email_ID from the request and
 * uses EmailData.IsUserEmail to confirm the session user is its sender or receiver. It then fills
 * the sender, receiver, subject and body controls from EmailData.GetEmailInfo and turns each
 * non-empty attachment name among three slots into a link to EmailAnnex.aspx.
 */
namespace brametra.Office.Communion.Email
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// Details 的摘要说明。
	/// </summary>
	public class Details : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Lbesender;
		protected System.Web.UI.WebControls.Label Lbereceiver;
		protected System.Web.UI.WebControls.TextBox txtContent;
		protected System.Web.UI.WebControls.Label Lbesubject;
		
		protected DataTable f_datatable;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divAnnex;

		private void Page_Load(object sender, System.EventArgs e)
		{
			

			divAnnex.Visible=false;
			
			
			// Without an Email_ID the body box shows the placeholder text and nothing is looked
			// up.
			if(Request["Email_ID"]==null)
			{
				txtContent.Text="                                            未选择邮件。";
				return;
			}

			
			// int.Parse throws on a non-numeric Email_ID, and Session["uid"] must be set or
			// ToString throws.
			int Email_ID = int.Parse(Request["Email_ID"].ToString());
			if(!EmailData.IsUserEmail(Email_ID,Session["uid"].ToString()))
			{
				txtContent.Text="                                            未选择邮件。";
				return;
			}
			
			// The ownership check above found a row with this 邮件编号, so Rows[0] is expected to
			// exist.
			f_datatable			=	EmailData.GetEmailInfo(Email_ID);
			Lbesender.Text		=	f_datatable.Rows[0]["发信人"].ToString();
			Lbereceiver.Text	=	f_datatable.Rows[0]["收信人"].ToString();
			Lbesubject.Text		=	Server.HtmlEncode(f_datatable.Rows[0]["邮件主题"].ToString());
			txtContent.Text		=	"  "+f_datatable.Rows[0]["邮件内容"].ToString();

			//附件
			if( (f_datatable.Rows[0]["附件名1"].ToString())!="" )
			{
				divAnnex.Visible=true;
				// Count carries the slot number, so slot 1 opens EmailAnnex.aspx with Count=1,
				// which EmailAnnex maps to the 附件名1, 附件内容1 and 附件类型1 columns.
				divAnnex.InnerHtml=
					"<a href='#'  onclick='javascript:window.open(\"EmailAnnex.aspx?EmailNO="+Email_ID
					+"&Count=1\");'>  &nbsp;&nbsp;"
					+ Server.HtmlEncode(f_datatable.Rows[0]["附件名1"].ToString())
					+ "</a>";
			}
			if( (f_datatable.Rows[0]["附件名2"].ToString())!="" )
			{
				divAnnex.InnerHtml+=
					"<br><a href='#'  onclick='javascript:window.open(\"EmailAnnex.aspx?EmailNO="+Email_ID+"&Count=2\");'>  &nbsp;&nbsp;"
					+ Server.HtmlEncode(f_datatable.Rows[0]["附件名2"].ToString())
					+ "</a>";
			}
			if( (f_datatable.Rows[0]["附件名3"].ToString())!="" )
			{
				divAnnex.InnerHtml+=
					"<br><a href='#'  onclick='javascript:window.open(\"EmailAnnex.aspx?EmailNO="+Email_ID
					+"&Count=3\");'>  &nbsp;&nbsp;"
					+ Server.HtmlEncode(f_datatable.Rows[0]["附件名3"].ToString())
					+ "</a>";
			}


			// Only the receiver's view changes the flag from 0 to 1; a sender opening their own
			// mail leaves it unread.
			if(EmailData.GetEmailState(Email_ID)==0 && f_datatable.Rows[0]["收信人"].ToString()==Session["uid"].ToString())
			{
				EmailData.UpdateEmailState(Email_ID);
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
			this.txtContent.TextChanged += new System.EventHandler(this.txtContent_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void txtContent_TextChanged(object sender, System.EventArgs e)
		{
		
		}
	}
}
