/*
 * Counts the current user's messages from EmailData.GetAllEmailInfo and writes the totals into
 * summary labels. One pass over the rows sorts each by 删除标记, then by whether the user is 收信人 or
 * 发信人, then by 发送标记 and 阅读标记.
 */
namespace brametra.Office.Communion.Email
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.UI;

	/// <summary>
	/// Main 的摘要说明。
	/// </summary>
	public class Main : System.Web.UI.Page
	{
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
			this.Init += new EventHandler(this.Main_Init);
		}
		#endregion

		#region controlprototype

		protected System.Web.UI.WebControls.Label inboxNew;
		protected System.Web.UI.WebControls.Label outboxNew;
		protected System.Web.UI.WebControls.Label outboxTotal;
		protected System.Web.UI.WebControls.Label a_outboxTotal;
		protected System.Web.UI.WebControls.Label a_outboxNew;
		protected System.Web.UI.WebControls.Label deleteNew;
		protected System.Web.UI.WebControls.Label deleteTotal;
		protected System.Web.UI.WebControls.Label draftNew;
		protected System.Web.UI.WebControls.Label draftTotal;
		protected System.Web.UI.WebControls.Label inboxTotal;

		#endregion
		#region page control

		/// <summary>
		/// Session["uid"] must be set; it is compared as a string with the 收信人 and 发信人 of every
		/// row.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//显示邮件信息
			DataTable theTable			= EmailData.GetAllEmailInfo(Session["uid"].ToString());
			int  iInboxNew=0,iInboxTotal=0,iOutboxNew=0,iOutboxTotal=0,iDeleteTotal=0,iAOutboxTotal = 0, iAOutboxNew =0,iOutbox=0;
			for (int i = 0; i < theTable.Rows.Count; i++)
			{
				// Deleted rows are counted whatever their owner. A row whose recipient and sender
				// are both the user counts only in the inbox, because the sender test is an else
				// branch.
				if (theTable.Rows[i]["删除标记"].ToString() =="0")
				{
					//收件箱
					if  (theTable.Rows[i]["收信人"].ToString() == Session["uid"].ToString())
					{
						if (theTable.Rows[i]["阅读标记"].ToString() =="0")
						{
							iInboxNew++;//收件新文件
						}
						iInboxTotal++; //收件总数
					}
					//发件箱
					else if (theTable.Rows[i]["发信人"].ToString() == Session["uid"].ToString())
					{
						// A sender-side row with 发送标记 "0" is unsent and counted in iOutbox. Sent
						// rows go to the a_outbox counters, and count as new while 阅读标记 is still
						// "0".
						if (theTable.Rows[i]["发送标记"].ToString() =="0")
						{
							iOutbox++;
						}
						else 
						{
							if (theTable.Rows[i]["阅读标记"].ToString() =="0")
							{
								iAOutboxNew++;   //发件箱新文件
							}
							iAOutboxTotal++;    //发件箱总数
						}
					}
				}
				else 
				{  //删除文件
					iDeleteTotal++;
				}
			}
			inboxNew.Text					= iInboxNew.ToString();
			inboxTotal.Text					= iInboxTotal.ToString();
			a_outboxNew.Text				= iAOutboxNew.ToString();
			a_outboxTotal.Text				= iAOutboxTotal.ToString();
			// iOutbox feeds both outboxTotal and draftTotal. outboxNew, deleteNew and draftNew are
			// always "0".
			outboxTotal.Text 				= iOutbox.ToString();
			outboxNew.Text					= "0";			
			deleteTotal.Text				= iDeleteTotal.ToString();
			deleteNew.Text					= "0";
			draftNew.Text					= "0";
			draftTotal.Text					= iOutbox.ToString();
		}
		#endregion

		#region Child Control

		private void Main_Init(object sender,EventArgs e)
		{
		}

		#endregion
	}
}
