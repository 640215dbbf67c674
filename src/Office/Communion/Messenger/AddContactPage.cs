/*
 * Two-step page for adding a contact to the signed-in user's list. The first click of next checks
 * that the typed account exists in 基础信息_用户口令 and is not already linked in 协同办公_用户关系. It then
 * inserts the relation with the contact's current state, tells ChatWebService, and shows the
 * confirmation view DIV1; the next click returns to the entry view. m_userID is kept in view state
 * next to the base state.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.Communion.Messenger
{
	/// <summary>
	/// AddContactPage 的摘要说明。
	/// </summary>
	public class AddContactPage : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlInputText contact;
		protected System.Web.UI.HtmlControls.HtmlInputButton next;
		protected System.Web.UI.HtmlControls.HtmlGenericControl DIV1;
		protected System.Web.UI.HtmlControls.HtmlGenericControl DIV2;
		protected System.Web.UI.HtmlControls.HtmlInputButton ok;
		
		protected string m_userID;
		
		protected DBZenberia m_database = new DBZenberia();
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] != null)
			{
				m_userID = (string)Session["uid"];
			}
			// Hiding DIV1 on the first request makes the page start on the entry step.
			if(!IsPostBack)
			{
				DIV1.Visible = false;
			}
		}
		
		/// <summary>
		/// Both the database row and the ChatWebService call use the relation 其他联系人. The state
		/// stored is whatever GetUserState gives for the contact at this moment.
		/// </summary>
		private void AddContact(string userID, string contactID)
		{
			string userState = m_database.GetUserState(contactID);
			string strCommand = String.Format("INSERT INTO 协同办公_用户关系 (用户, 联系人, 关系, 状态) VALUES (N'{0}', N'{1}', N'其他联系人', N'{2}')", 
				EscapeSqlText(userID), EscapeSqlText(contactID), EscapeSqlText(userState));
			m_database.ExecuteInsertCommand(strCommand);					
			
			ChatWebService chatWebService = new ChatWebService();
			chatWebService.AddContact(userID, contactID, "其他联系人");
		}

		/// <summary>
		/// Doubles single quotes so values fit inside the N'...' literals; null stays null.
		/// </summary>
		private static string EscapeSqlText(string text)
		{
			if(text == null)
				return null;
			return text.Replace("'", "''");
		}

		#region Web Form Designer generated code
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
			this.next.ServerClick += new System.EventHandler(this.next_ServerClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void next_ServerClick(object sender, System.EventArgs e)
		{
			// DIV1's visibility, restored from view state, tells which step this click belongs to.
			if(DIV1.Visible == false)
			{
				// The return value is treated as a row count: 0 means no such account exists.
				if(m_database.ExecuteSelectCommand(String.Format("SELECT * FROM [基础信息_用户口令] WHERE (用户帐号 = N'{0}')", EscapeSqlText(this.contact.Value)), "contact") == 0)
				{
					JSUtil.Alert(this, "对不起！您要添加的联系人并不存在！");
					return;
				}
				
				// 对不起！您要添加的联系人已经在您的联系人列表中

				if(m_database.ExecuteSelectCommand(String.Format("SELECT * FROM 协同办公_用户关系 WHERE (联系人 = N'{0}') AND (用户 = N'{1}')",
					EscapeSqlText(this.contact.Value),
					EscapeSqlText(m_userID)), 
					"relation") > 0)
				{
					JSUtil.Alert(this, "您要添加的联系人已经在您的联系人列表中！");
					return;
				}
				
				AddContact(m_userID, this.contact.Value);
				
				DIV1.Visible = true;
				DIV2.Visible = false;
				contact.Visible = false;
				ok.Disabled = false;
			}
			else
			{
				DIV1.Visible = false;
				DIV2.Visible = true;
				contact.Visible = true;
				ok.Disabled = true;
			}
		}
		
		protected override void LoadViewState(object savedState)
		{
			// savedState is the two-element array from SaveViewState: [0] is the base state and
			// [1] is m_userID, and either may be null.
			object [] states = (object [])savedState;
			if(states[0] != null)
			{
				base.LoadViewState(states[0]);
			}
			if(states[1] != null)
			{
				m_userID = (string)states[1];
			}
		}
		
		protected override object SaveViewState()
		{
			object [] states = new object[2];
			// The base state and m_userID are saved side by side, in the order LoadViewState
			// expects.
			states[0] = base.SaveViewState();
			states[1] = m_userID;
			return states;
		}
	}
}
