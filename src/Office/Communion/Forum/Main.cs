/*
 * Lists the articles of one board in a DataGridPro and carries out commands sent back by the
 * toolbar frame, the dialogs and the query string. A request with an action query value
 * (NewArticle, EditArticle, Search, Delete) applies data that a dialog left in Session, then
 * redisplays the list. Otherwise a Session["action"] word written by Toolbar.aspx chooses what to
 * open or show, and is cleared after one use. Board, article, display mode, new-or-reply flag and
 * search condition survive postbacks through ViewState. Before each render, ChangeToolbarState
 * works out which buttons this user may use and submits them to Toolbar.aspx in the banner frame.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using brametra.CommonUtility;

namespace brametra.Office.Communion.Forum
{
	/// <summary>
	/// Main 的摘要说明。
	/// </summary>
	public class Main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro m_dataGrid;
		protected System.Data.DataSet m_dataSet;

		#region "状态变量"
		//版面编号
		protected int m_nForumNO = -1;
		//文章编号
		protected int m_nArticleNO = -1;
		//平铺或者树状方式显示文章列表
		protected bool m_bThemeMode = false;
		//发表新文章或者回复文章
		protected bool m_bWriteNew = true;
		/// <summary>
		/// Extra WHERE clause built by BuildSearchCondition; empty means no filtering. It is kept
		/// in ViewState, so every later redisplay keeps the same filter.
		/// </summary>
		protected string m_strCondition = "";
		#endregion
		
		protected DBZenberia m_database = new DBZenberia();
		private void Page_Load(object sender, System.EventArgs e)
		{
			// int.Parse throws on a non-numeric value. If the key is absent, the field keeps -1 or
			// the value LoadViewState restored, because view state is loaded before Load on a
			// postback.
			if(Request["nForumNO"] != null)
				m_nForumNO = int.Parse(Request["nForumNO"]);

			if(Request["nArticleNO"] != null)
				m_nArticleNO = int.Parse(Request["nArticleNO"]);

			// A user without View rights gets no list and no action runs, though PreRender still
			// updates the toolbar.
			if(!ForumAuthentication.Authenticate((string)Session["uid"], m_nForumNO, 
				null,
				ForumAuthority.View))
			{
				return;
			}

			// -1 means no board was given, so nothing is listed or changed.
			if(m_nForumNO != -1)
			{
				// These actions arrive when a dialog or confirm box posts back to a
				// Main.aspx?action=... target.
				if(Request["action"] != null)
				{
					//保存在Session中的值
					if(Request["action"] == "NewArticle")
					{
						AddNewArticle();
					}
					else if(Request["action"] == "EditArticle")
					{
						EditArticle();
					}
					else if(Request["action"] == "Search")
					{
						BuildSearchCondition();
					}
					else if(Request["action"] == "Delete")
					{
						DeleteArticle();
					}

					//显示列表
					if(m_bThemeMode)
						DisplayAsThemeMode();
					else
						DisplayAsNormalMode();

					// Points the form back at plain Main.aspx, so the next postback does not carry
					// the same action and repeat it.
					JSUtil.ExecuteStartup(this, "document.forms[0].action='Main.aspx';");
				}
				
				//从SessionStore中读取数据
				if(Session["action"] != null)
				{
					if(((string)Session["action"]) == "WriteNew")
					{
						// WriteArticle.aspx reads bWriteNew on its first load. m_bWriteNew goes
						// into ViewState, so AddNewArticle on the return post knows it must insert
						// a new topic.
						Session["bWriteNew"] = true;
						m_bWriteNew = true;
						
						JSUtil.OpenDialog(this, UIUtil.GetCommonPagePath(Request) + "/Frame.aspx?sTitle="+Server.UrlEncode("发表文章") + "&sSrc=" + 
							Request.ApplicationPath + "/Office/Communion/Forum/WriteArticle.aspx", 
							300, 350, "document.forms[0]", "Main.aspx?action=NewArticle");
					}
					else if(((string)Session["action"]) == "Reply")
					{
						Session["bWriteNew"] = false;
						// GetArticleName(true) also sets m_nArticleNO to the article being replied
						// to; AddNewArticle later stores that number as 相关主题.
						Session["articleName"] = GetArticleName(true);
						m_bWriteNew = false;
						JSUtil.OpenDialog(this, UIUtil.GetCommonPagePath(Request) + "/Frame.aspx?sTitle="+Server.UrlEncode("发表文章") + "&sSrc=" + 
							Request.ApplicationPath + "/Office/Communion/Forum/WriteArticle.aspx", 
							300, 350, "document.forms[0]", "Main.aspx?action=NewArticle");
					}
					else if(((string)Session["action"]) == "ThemeMode")
					{
						m_bThemeMode = true;
						DisplayAsThemeMode();
					}
					else if(((string)Session["action"]) == "NormalMode")
					{
						m_bThemeMode = false;
						DisplayAsNormalMode();
					}
					else if(((string)Session["action"]) == "Edit")
					{
						Session["bWriteNew"] = false;
						Session["bEdit"] = true;
						Session["articleName"] = GetArticleName(false);
						// m_bWriteNew is left unchanged here; the dialog's return target is
						// action=EditArticle, which only updates 内容.
						JSUtil.OpenDialogWithFrame(this, "修改文章", "/Office/Communion/Forum/WriteArticle.aspx", 300, 350, "document.forms[0]", "Main.aspx?action=EditArticle");
					}
					else if(((string)Session["action"]) == "Delete")
					{
						// On confirmation the form posts to Main.aspx?action=Delete, and
						// DeleteArticle runs.
						JSUtil.Confirm(this, "您确定删除这篇文章么？", "document.forms[0]", "Main.aspx?action=Delete");
					}
					else if(((string)Session["action"]) == "Refresh")
					{
						if(m_bThemeMode)
							DisplayAsThemeMode();
						else
							DisplayAsNormalMode();
					}
			
					// Clearing the word makes each toolbar command run once, and the return skips
					// the first-request display below.
					Session["action"] = null;
					
					return;
				}
				
				if(!IsPostBack)
				{
					if(m_bThemeMode)
						DisplayAsThemeMode();
					else
						DisplayAsNormalMode();
				}
			}
		}
		
		/// <summary>
		/// Without nArticleNO in the query, the article is the first selected grid row, read from
		/// 编号 in the grid's source view. As a side effect, the chosen number is left in
		/// m_nArticleNO for the later reply insert.
		/// </summary>
		private string GetArticleName(bool bReply)
		{
			if(Request["nArticleNO"] == null)
			{
				int rowNumber = m_dataGrid.GetFirstSelectedItemIndex();
				m_nArticleNO = (int)m_dataGrid.GenSourceView()[rowNumber]["编号"];
			}
			else
			{
				m_nArticleNO = int.Parse(Request["nArticleNO"]);
			}

			string filter = "SELECT 相关主题,标题 FROM [协同办公_版面文章] WHERE (版面编号 = " + m_nForumNO.ToString() + " AND 编号=" + m_nArticleNO.ToString() + ")";
			
			DataTable dataTable = m_database.theDataSet.Tables["RelatedArticle"];
			if(dataTable != null)
			{
				dataTable.Clear();
			}
			m_database.ExecuteSelectCommand(filter, "RelatedArticle");
			m_dataSet = m_database.theDataSet;

			string articleName = (string)m_dataSet.Tables["RelatedArticle"].Rows[0]["标题"];
			if(bReply == true)
			{
				if(m_dataSet.Tables["RelatedArticle"].Rows[0]["相关主题"].GetType().Name == "DBNull")
				{
					articleName = "Re:" + articleName;
				}
			}
			
			return articleName;
		}
		
		/// <summary>
		/// Same lookup as GetArticleName, but returns 作者帐号. ChangeToolbarState calls it only when a
		/// row is selected.
		/// </summary>
		private string GetArticleAuthor()
		{
			if(Request["nArticleNO"] == null)
			{
				int rowNumber = m_dataGrid.GetFirstSelectedItemIndex();
				m_nArticleNO = (int)m_dataGrid.GenSourceView()[rowNumber]["编号"];
			}
			else
			{
				m_nArticleNO = int.Parse(Request["nArticleNO"]);
			}

			string filter = "SELECT 作者帐号 FROM [协同办公_版面文章] WHERE (版面编号 = " + m_nForumNO.ToString() + " AND 编号=" + m_nArticleNO.ToString() + ")";
			
			DataTable dataTable = m_database.theDataSet.Tables["RelatedArticle"];
			if(dataTable != null)
			{
				dataTable.Clear();
			}
			m_database.ExecuteSelectCommand(filter, "RelatedArticle");
			m_dataSet = m_database.theDataSet;
			string author = (string)m_dataSet.Tables["RelatedArticle"].Rows[0]["作者帐号"];
			
			return author;
		}
		
		private void DisplayAsNormalMode()
		{
			Display(false);
		}
		
		private void DisplayAsThemeMode()
		{
			Display(true);
		}
		
		/// <summary>
		/// Builds one SELECT for the board, newest first. For example, board 3 in theme mode with
		/// condition X gives WHERE (版面编号 = 3 AND 相关主题 IS NULL AND (X)) ORDER BY 发表时间 DESC. Replies
		/// carry a 相关主题, so theme mode shows only topics.
		/// </summary>
		private void Display(bool themeMode)
		{
			string filter = "SELECT 编号,标题,作者帐号 AS 作者,发表时间 FROM [协同办公_版面文章] WHERE (版面编号 = " + m_nForumNO.ToString();
			
			if(themeMode)
			{
				filter += " AND 相关主题 IS NULL";
			}
			
			if(m_strCondition.Length > 0)
			{
				filter += " AND (" + m_strCondition + ")";
			}

			filter += ") ORDER BY 发表时间 DESC";

			m_database.ExecuteSelectCommand(filter, "ForumArticle");
			m_dataSet = m_database.theDataSet;

			m_dataGrid.DataSource = m_dataSet.Tables["ForumArticle"].DefaultView;
			m_dataGrid.DataBind();
		}
		
		/// <summary>
		/// Cell 0 holds 编号 because Display selects it first and the grid generates its columns
		/// automatically.
		/// </summary>
		private void DisplayArticleContent(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			// 将发表方式保存到session中，供ArticleContent.aspx读取
			Session["bThemeMode"] = m_bThemeMode;
			
			string strCommand = "document.location='ArticleContent.aspx?nForumNO=" + m_nForumNO.ToString() + 
					"&nArticleNO=" + ((TableRow)theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[0].Text + "';";
			
			JSUtil.ExecuteStartup(this, strCommand);
		}

		private void OnDataGridClicked(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
		}
		
		/// <summary>
		/// Title and content were placed in Session by WriteArticle's save button. They are cleared
		/// at once, so a later post finds nothing to insert.
		/// </summary>
		private void AddNewArticle()
		{
			string title = (string)Session["title"];
			string content = (string)Session["content"];
			
			Session["title"] = null;
			Session["content"] = null;

			// A new topic needs Write rights. A reply needs Reply rights checked against the
			// parent's author, and a missing parent (null author) stops the insert.
			if(m_bWriteNew && !ForumAuthentication.Authenticate((string)Session["uid"], m_nForumNO, null, ForumAuthority.Write))
				return;
			if(!m_bWriteNew)
			{
				string author = GetAuthorOf(m_nArticleNO.ToString());
				if(author == null || !ForumAuthentication.Authenticate((string)Session["uid"], m_nForumNO, author, ForumAuthority.Reply))
					return;
			}

			string strCommand;
			if(m_bWriteNew)
			{
				// Single quotes are doubled by EscapeSqlText. DateTime.Now.ToString() uses the
				// server's current culture format.
				strCommand = "INSERT INTO 协同办公_版面文章 (标题, 内容, 作者帐号, 发表时间, 版面编号) VALUES ('" + 
                    EscapeSqlText(title) + "','" + EscapeSqlText(content) + "','" + EscapeSqlText((string)Session["uid"]) + "','" + System.DateTime.Now.ToString() + 
									"'," + m_nForumNO.ToString() + ")";
			}
			else
			{
				// The parent number goes into 相关主题, which keeps the reply out of theme mode and
				// out of the "Re:" prefixing.
				strCommand = "INSERT INTO 协同办公_版面文章 (标题, 内容, 作者帐号, 发表时间, 版面编号, 相关主题) VALUES ('" + 
							  EscapeSqlText(title) + "','" + EscapeSqlText(content) + "','" + EscapeSqlText((string)Session["uid"]) + "','" + System.DateTime.Now.ToString() + 
							  "'," + m_nForumNO.ToString() + "," + m_nArticleNO.ToString() + ")";

			}
			
			m_database.ExecuteInsertCommand(strCommand);
		}
		
		/// <summary>
		/// Only 内容 changes; the title stays. Edit rights are checked against the article's author,
		/// and the UPDATE also matches 版面编号.
		/// </summary>
		private void EditArticle()
		{
			string content = (string)GlobalUtil.StoreSessionVariable(this, "content");
			
			string author = GetAuthorOf(m_nArticleNO.ToString());
			if(author == null || !ForumAuthentication.Authenticate((string)Session["uid"], m_nForumNO, author, ForumAuthority.Edit))
				return;
			
			string strCommand = string.Format("UPDATE [协同办公_版面文章] SET 内容 = N'{0}' WHERE (编号 = {1}) AND (版面编号 = {2})", 
			    EscapeSqlText(content), 
			    m_nArticleNO, 
			    m_nForumNO);

			m_database.ExecuteModifyCommand(strCommand);
		}
		
		private void DeleteArticle()
		{
			string articleNO;
			// When the index is -1, the number saved in m_nArticleNO is used; otherwise cell 0
			// (编号) of the selected row.
			int itemIndex = m_dataGrid.GetFirstSelectedItemIndex();
			if(itemIndex == -1)
			{
				articleNO = m_nArticleNO.ToString();
			}
			else
			{
				articleNO = ((TableRow)(m_dataGrid.theDataGrid.Items[itemIndex])).Cells[0].Text;
			}
			
			// GetAuthorOf filters by this board, so an article number from another board yields
			// null and nothing is deleted.
			string author = GetAuthorOf(articleNO);
			if(author == null || !ForumAuthentication.Authenticate((string)Session["uid"], m_nForumNO, author, ForumAuthority.Delete))
				return;
			
			//删除文章
			string strCommand = String.Format("DELETE FROM [协同办公_版面文章] WHERE (编号 = {0})",
				articleNO);
			m_database.ExecuteDeleteCommand(strCommand);
		}
		
		/// <summary>
		/// Unlike GetArticleAuthor, this returns null when no row matches, and "as string" turns a
		/// DBNull author into null. Callers treat both as a refusal.
		/// </summary>
		private string GetAuthorOf(string articleNO)
		{
			string filter = "SELECT 作者帐号 FROM [协同办公_版面文章] WHERE (版面编号 = " + m_nForumNO.ToString() + " AND 编号=" + articleNO + ")";
			DataTable dataTable = m_database.theDataSet.Tables["RelatedArticle"];
			if(dataTable != null)
			{
				dataTable.Clear();
			}
			m_database.ExecuteSelectCommand(filter, "RelatedArticle");
			DataRowCollection rows = m_database.theDataSet.Tables["RelatedArticle"].Rows;
			if(rows.Count == 0)
				return null;
			return rows[0]["作者帐号"] as string;
		}
		
		/// <summary>
		/// Doubles each single quote so the text fits inside a '...' literal: it's becomes it''s.
		/// Null stays null.
		/// </summary>
		private static string EscapeSqlText(string text)
		{
			if(text == null)
				return null;
			return text.Replace("'", "''");
		}
		
		#region "维持状态"
		/// <summary>
		/// Each field is restored only if its key is present; a missing key leaves the field
		/// default.
		/// </summary>
		protected override void LoadViewState(object savedState)
		{
			if(savedState != null)
			{
				base.LoadViewState(savedState);
			}
			
			if(ViewState["nForumNO"] != null)
				m_nForumNO = (int)ViewState["nForumNO"];
			if(ViewState["nArticleNO"] != null)
				m_nArticleNO = (int)ViewState["nArticleNO"];
			if(ViewState["bThemeMode"] != null)
				m_bThemeMode = (bool)ViewState["bThemeMode"];
			if(ViewState["bWriteNew"] != null)
				m_bWriteNew = (bool)ViewState["bWriteNew"];
			if(ViewState["strCondition"] != null)
				m_strCondition = (string)ViewState["strCondition"];
		}
		
		/// <summary>
		/// The fields are written before base.SaveViewState is called, so they are part of the
		/// state it returns.
		/// </summary>
		protected override object SaveViewState()
		{
			ViewState["nForumNO"] = m_nForumNO;
			ViewState["nArticleNO"] = m_nArticleNO;
			ViewState["bThemeMode"] = m_bThemeMode;
			ViewState["bWriteNew"] = m_bWriteNew;
			ViewState["strCondition"] = m_strCondition;

			return base.SaveViewState();
		}
		#endregion
		
		/// <summary>
		/// Reads the Search dialog's values and ORs the terms, so a row matching any author, title,
		/// content or date term is listed.
		/// </summary>
		private void BuildSearchCondition()
		{
			JSUtil.ExecuteStartup(this, "document.forms[0].action='Main.aspx';");
			
			string author, title, content;
			
			// 查询结果
			int iPeriod = -1;
			author = (string)GlobalUtil.StoreSessionVariable(this, "author");
			title = (string)GlobalUtil.StoreSessionVariable(this, "title");
			content = (string)GlobalUtil.StoreSessionVariable(this, "content");

			bool bPeriod = true;
			try
			{
				// A missing or non-numeric period makes int.Parse throw, and the date term is
				// dropped.
				iPeriod = int.Parse((string)GlobalUtil.StoreSessionVariable(this, "period"));
			}
			catch
			{
				bPeriod = false;					
			}
			
			DateTime dateTimeEnd = DateTime.Now;
			DateTime dateTimeBegin = DateTime.Now.AddDays(-iPeriod);

			string strCondition = "";
			DBUtil.AppendBlurCondition( ref strCondition, "作者帐号", author, "OR" );
			DBUtil.AppendBlurCondition( ref strCondition, "标题", title, "OR" );
			DBUtil.AppendBlurCondition( ref strCondition, "内容", content, "OR" );

			if(bPeriod)
			{
				if(strCondition.Length > 0)
					strCondition += " OR ";
				// With period 7, the term spans now minus 7 days to now, both written as short
				// dates by {0:d}.
				strCondition += String.Format("(发表时间>='{0:d}' AND 发表时间<='{1:d}')", dateTimeBegin, dateTimeEnd);
			}
			
			m_strCondition = strCondition;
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.Main_Init);
			this.PreRender += new System.EventHandler(this.Main_PreRender);
        }
		#endregion

		/// <summary>
		/// Runs on Init, before Load, so the grid is set up and its handlers are attached before
		/// postback events fire. The four widths match the four selected columns.
		/// </summary>
		private void Main_Init(object sender, System.EventArgs e)
		{
			m_dataGrid.bAllowMultiSelection = false;
			m_dataGrid.bAutoGenerateColumns = true;
			m_dataGrid.szColumnsWidth = "40,300,40,160";
			m_dataGrid.bAllowMultiSelection = false;

			m_dataGrid.OnDblClick +=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DisplayArticleContent);
			m_dataGrid.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.OnDataGridClicked);

			m_dataGrid.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
		}

		private void Main_PreRender(object sender, System.EventArgs e)
		{
			ChangeToolbarState();
		}
		
		/// <summary>
		/// Builds repeated action=... pairs, such as
		/// action=NormalMode&amp;action=EnableChangeMode..., and posts them to Toolbar.aspx. Reply,
		/// Edit and Delete are off when no row is selected; otherwise each is checked against the
		/// selected article's author.
		/// </summary>
		private void ChangeToolbarState()
		{
			string strAction = "";

			if(!ForumAuthentication.Authenticate((string)Session["uid"], m_nForumNO,
				null,
				ForumAuthority.View))
			{
				strAction += "action=DisableChangeMode&action=DisableSearch";
			}
			else
			{
				if(m_bThemeMode)
					strAction += "action=ThemeMode";
				else
					strAction += "action=NormalMode";
				strAction += "&action=EnableChangeMode&action=EnableSearch&action=EnableRefresh";
			}
			
			if(ForumAuthentication.Authenticate((string)Session["uid"], m_nForumNO, 
				null,
				ForumAuthority.Write))
			{
				strAction += "&action=EnableWriteNew";
			}
			else
			{
				strAction += "&action=DisableWriteNew";
			}
			
			if(m_dataGrid.SelectedItemCount == 0)
			{
				strAction += "&action=DisableReply&action=DisableEdit&action=DisableDelete";
				JSUtil.SubmitForm(this, "parent.frames['banner'].document.forms[0]", 
					String.Format("Toolbar.aspx?{0}", strAction));
				return;
			}
						
			string author = GetArticleAuthor();
			
			if(ForumAuthentication.Authenticate((string)Session["uid"], m_nForumNO, 
				author,
				ForumAuthority.Reply))
			{
				strAction += "&action=EnableReply";
			}
			else
			{
				strAction += "&action=DisableReply";
            }

			if(ForumAuthentication.Authenticate((string)Session["uid"], m_nForumNO, 
				author,
				ForumAuthority.Edit))
			{
				strAction += "&action=EnableEdit";
			}
			else
			{
				strAction += "&action=DisableEdit";
			}
			
			if(ForumAuthentication.Authenticate((string)Session["uid"], m_nForumNO, 
				author,
				ForumAuthority.Delete))
			{
				strAction += "&action=EnableDelete";
			}
			else
			{
				strAction += "&action=DisableDelete";
			}

			
			strAction = "?" + strAction;
			//工具条在嵌入的IFrame中
			JSUtil.SubmitForm(this, "parent.frames['banner'].document.forms[0]", 
			    string.Format("Toolbar.aspx{0}", strAction));
		}
	}
}
