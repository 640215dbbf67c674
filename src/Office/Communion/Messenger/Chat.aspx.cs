/*
 * Opens a chat room for the signed-in user and records when they leave it. On the first request
 * the hidden chatName field gets a fresh GUID as the room name, unless a pending Z-type short
 * message invites the user into an existing room; in that case the invitation is used and then
 * deleted. On any postback the page writes a "用户退出！" line for the room held in chatName into
 * 协同办公_即时信息, the table that ChatWebService.GetMessage reads. Session["uid"] must be set, or
 * ToString throws.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.Communion.Messenger
{
	/// <summary>
	///		Chat 的摘要说明。
	/// </summary>
	public class Chat : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlInputHidden chatName;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				// The GUID is the default room name; it is replaced below only when an invitation
				// row is found.
				chatName.Value = Guid.NewGuid().ToString();
				// 被邀请（邀请是记着聊天室的 Z 类短信息）：进入邀请的聊天室，邀请随即删去
				SqlCommand cmd = new SqlCommand("select top 1 聊天室 from 协同办公_短信息表 where 短信类型='Z' and 接受者=@uid order by 发送时间 desc;" +
					" delete from 协同办公_短信息表 where 短信类型='Z' and 接受者=@uid", new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]));
				// Both statements in the batch share @uid. ExecuteScalar returns the 聊天室 of the
				// newest invitation. The delete in the same batch still removes every Z message
				// for the user, so older invitations are dropped as well.
				cmd.Parameters.Add("@uid", Session["uid"].ToString());
				cmd.Connection.Open();
				object room = cmd.ExecuteScalar();
				cmd.Connection.Close();
				// With no invitation the select returns no row, room is null, and the GUID stays.
				if (room != null)
					chatName.Value = room.ToString();
			}
			else
			{
				
				// The insert names no 发送方 column, and GetMessage accepts rows whose 发送方 is null.
				// Single quotes are doubled so the user id and the room name stay inside their
				// literals.
				string sqlCommandString = string.Format(
					@"  insert into 协同办公_即时信息( 内容, 时间, 聊天室) values ('{0}','{1}','{2}')",
					(Session["uid"].ToString() + "用户退出！").Replace("'", "''"),
					System.DateTime.Now.ToString(),
					chatName.Value.Replace("'", "''"));
				DBZenberia database = new DBZenberia();
				database.ExecuteModifyCommand(sqlCommandString);
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
