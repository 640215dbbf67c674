/*
 * Streams one stored attachment to the browser. On the first request it reads EmailNO and Count
 * from the query string and stops with an empty reply if either is not an integer or the session
 * user is neither sender nor receiver. Otherwise it selects that slot's name, content and type and
 * writes the bytes as the response.
 */
namespace brametra.office.Communion.Email
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// EmailAnnex 的摘要说明。
	/// </summary>
	public class EmailAnnex : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				string strEmailNO	=	Request.QueryString["EmailNO"];
				string strCount		=	Request.QueryString["Count"];
				int iEmailNO, iCount;
				if(!int.TryParse(strEmailNO, out iEmailNO) || !int.TryParse(strCount, out iCount))
					return;
				if(!brametra.Office.Communion.Email.EmailData.IsUserEmail(iEmailNO,Session["uid"].ToString()))
					return;
				// Count is appended to each column name, so Count=2 selects 附件名2, 附件内容2 and 附件类型2;
				// Details links only Count 1 to 3.
				string strSelectCmd	=	"select  附件名"+iCount
									+ ",附件内容"+iCount
									+ ",附件类型"+iCount
									+ " from  协同办公_内部邮件 where 邮件编号 = "
									+ iEmailNO;
				DBZenberia DB			= new DBZenberia();
				DB.ExecuteSelectCommand(strSelectCmd,"协同办公_内部邮件");
				// Clearing first keeps buffered page output out of the file bytes, and
				// Response.End below stops page markup from being appended after them.
				Response.Clear();
				
				// 以字符流的形式下载文件
				DataTable myDt = DB.theDataSet.Tables["协同办公_内部邮件"];
				string strTitle=myDt.Rows[0][0].ToString();
				this.Response.AppendHeader( "title" ,strTitle);
	    		
				//可能为“application/ms-excel” 或 "application/ms-word"等 
				Response.ContentType = myDt.Rows[0][2].ToString();

				// The content column must hold a byte array for this cast to succeed.
				Response.BinaryWrite((Byte[])DB.theDataSet.Tables["协同办公_内部邮件"].Rows[0][1]);
				Response.End();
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
