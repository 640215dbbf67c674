/*
 * Compose page for internal short messages. TEXTAREA1 holds the message body, and TEXTAREA2 holds
 * recipient accounts as a comma-terminated list such as "a,b,". Recipients arrive in three ways:
 * from a reply link in the query string, from Session["Person"] set by the picker dialog (merged
 * without duplicates), or by being cleared through the btnAbandon event. The toolbar frame's
 * addSave event inserts one row per recipient. After a successful save, the main frame returns to
 * the inbox.
 */
namespace brametra.Office.Communion
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	/// <summary>
	/// innerShortMessage_main_Add 的摘要说明。
	/// </summary>
	public class innerShortMessage_main_Add : System.Web.UI.Page
	{
		/// <summary>
		/// Opened only inside addSave and closed on every path out of it.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new  System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.HtmlControls.HtmlTextArea TEXTAREA1;
		protected System.Web.UI.HtmlControls.HtmlTextArea TEXTAREA2;
		/// <summary>
		/// Becomes true only when every recipient's insert succeeds. Page_Load checks it to decide
		/// whether to leave the compose page.
		/// </summary>
		private bool saveOk = false;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				TEXTAREA1.Value="";
				TEXTAREA2.Value="";
			}
			
			// Reply mode: strNumber has the form "sender,Request", and only the sender before the
			// first comma is kept. Without strNumber, double-clicking the box runs the page script
			// DBClick.
			if(Request.QueryString["strNumber"]!=null)
			{		
				string strNumber=Request.QueryString["strNumber"];
				string [] a=strNumber.Split(new Char[]{','});
				
				
				TEXTAREA2.Value=a[0]+",";
				
			}
			else
				TEXTAREA2.Attributes.Add("ondblclick", "DBClick()");
			

			if (Session["Event"]!=null)
			{
				
				switch(Session["Event"].ToString())
				{
				
					case "btnAbandon":
						Session.Remove("Event");
						
						TEXTAREA2.Value="";
						break;
					
					case "addSave":
						Session.Remove("Event");
						addSave();
						//回收件箱目录
						if(saveOk)
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].location=\"innerShortMessage_main.aspx\"");
						break;
					default :
						break;
				}
			}

			// Merges picked accounts into the box and skips accounts already present. Example: the
			// box holds "a,b," and Person holds "b,c,". Then b = [a, b, ""] and a = [b, c, ""].
			// For "b", k is reset to 0 on the match, so it is not added. For "c", k reaches 2 =
			// b.Length-1, and c differs from b[2] (the empty piece), so "c," is appended, giving
			// "a,b,c,".
			if(Session["Person"]!=null)
			{
				string strOld=(Session["Person"].ToString());			
				//指定字符串
				string [] a=strOld.Split(new Char[]{','});
				string strTo=(Session["Person"].ToString());
				Session.Remove("Person");
				//去过文本框中是否添加同一个人
				if(TEXTAREA2.Value=="")
					TEXTAREA2.Value+=strTo;
				else
				{
					string strOld2=TEXTAREA2.Value;
					//指定字符串
					string [] b=strOld2.Split(new Char[]{','});
					int j;
					int row,k;
					// Both loops stop before the last piece because a trailing comma always leaves
					// an empty final string after Split.
					for (j=0;j<a.Length-1;j++)
					{
						k=0;
						for ( row=0;row<b.Length-1;row++)
						{
							k++;
							if (a[j]==b[row])
							{	
						
								k=0;

								break;
							}

						}
						if(k==b.Length-1)
						{
							if(a[j]!=b[k])
								TEXTAREA2.Value+=a[j]+",";
						}

						
					}

				}
			}
		}
	
		private void addSave()
		{
			if(TEXTAREA2.Value=="")
			{
				JSUtil.Alert(this,"请双击选择收信人！");
				return;
			}
			string strTo=TEXTAREA2.Value;

			string [] a=strTo.Split(new Char[]{','});

			sqlConnection1.Open();
			
			
			// One insert per recipient, with type '0' and an empty reminder flag. The Length-1
			// bound skips the empty piece after the trailing comma.
			for (int i=0;i<a.Length-1;i++)
			{
			
				SqlCommand myCommand1 = new SqlCommand();
				myCommand1.Connection=sqlConnection1;
				myCommand1.CommandText="INSERT into 协同办公_短信息表 (发送者,接受者,短信类型,短信内容,发送时间,提醒否)  ";
				myCommand1.CommandText+=" values(@sender,@receiver,'0',@content,@time,'')";
				myCommand1.Parameters.Add(new SqlParameter("@sender",Convert.ToString(Session["uid"])));
				myCommand1.Parameters.Add(new SqlParameter("@receiver",a[i]));
				myCommand1.Parameters.Add(new SqlParameter("@content",Convert.ToString(TEXTAREA1.Value)));
				// The send time is stored as the server's local DateTime.Now text.
				myCommand1.Parameters.Add(new SqlParameter("@time",System.DateTime.Now.ToString()));


				try
				{   
					myCommand1.ExecuteNonQuery();
				
				}
				catch(System.Exception ex)
				{
				    // On the first failure, the connection is closed and the error shown. Rows
				    // already inserted for earlier recipients stay in the table, and saveOk
				    // remains false.
				    this.sqlConnection1.Close();
					JSUtil.Alert(this,ex.Message.ToString());
					return;
				}
			
			}
			this.sqlConnection1.Close();
			saveOk = true;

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
