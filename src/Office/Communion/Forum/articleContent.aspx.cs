/*
 * Renders one forum article into m_label as encoded text and, in theme mode, also every article
 * whose 相关主题 is that article. Article and forum numbers come from the request and are kept in
 * ViewState across postbacks. The theme flag is handed over once through the session. Before
 * rendering, Page_Load asks ForumAuthentication about the current user and the article's author,
 * and submits the resulting enable and disable actions to the toolbar page in the banner frame.
 */
namespace brametra.Office.Communion.Forum
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		ArticleContent 的摘要说明。
	/// </summary>
	public class ArticleContent : System.Web.UI.Page
	{
		protected bool m_bThemeMode = false;	// 是否主题模式
		/// <summary>
		/// -1 means the value was not given; nothing is queried unless both numbers are set.
		/// </summary>
		protected int m_nArticleNO = -1;		// 文章编号
		protected int m_nForumNO = -1;			// 版面编号
		
		protected DBZenberia m_database = new DBZenberia();
		protected ForumData m_forum = new ForumData();
		protected System.Data.DataSet m_dataSet;

		protected System.Web.UI.WebControls.Label m_label;
		protected brametra.CustomControl.DataGridPro m_dataGrid;

		#region Web 窗体设计器生成的代码

		//调用 ASP.NET Web 窗体设计器所必需的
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

		// 主页面加载事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 判断是否主题模式，如果是主题模式，则留言、编辑、删除按钮无效
			if(Session["bThemeMode"] != null)
			{
				m_bThemeMode = (bool)Session["bThemeMode"];
				Session["bThemeMode"] = null;
			}

			if(Request["nArticleNO"] != null)
			{
				// int.Parse throws on a non-numeric value. On a postback, the value restored by
				// LoadViewState is replaced only when the request carries one.
				m_nArticleNO = int.Parse(Request["nArticleNO"]);
			}
			if(Request["nForumNO"] != null)
			{
				m_nForumNO = int.Parse(Request["nForumNO"]);
			}

			// 验证是否有使能按钮的权限			
			string strAuthorID = m_forum.GetArticleAuthor(m_nForumNO,m_nArticleNO);	// 文章作者帐号
			// Writing new articles, changing mode and searching are always disabled here; the
			// other actions are appended as repeated action parameters.
			string strToolbarAction = "action=DisableWriteNew"		// 不许发表文章
				+ "&action=DisableChangeMode"						// 不许改变模式
				+ "&action=DisableSearch";							// 不许搜素
			// 留言
			if(ForumAuthentication.Authenticate((string)Session["uid"],m_nForumNO,strAuthorID,ForumAuthority.Reply))
			{
				strToolbarAction += "&action=EnableReply";	// 可以留言
			}
			else
			{
				strToolbarAction += "&action=DisableReply";// 无法留言
			}
			// Theme mode turns off editing and deleting whatever the user's level is.
			if(m_bThemeMode)
			{
				strToolbarAction += "&action=DisableEdit&action=DisableDelete";	// 没有编辑、删除权限
			}
			else
			{
				// 编辑
				if(ForumAuthentication.Authenticate((string)Session["uid"],m_nForumNO,strAuthorID,ForumAuthority.Edit))
				{
					strToolbarAction += "&action=EnableEdit";		
				}
				else
				{
					strToolbarAction += "&action=DisableEdit";	
				}
				// 删除
				if(ForumAuthentication.Authenticate((string)Session["uid"],m_nForumNO,strAuthorID,ForumAuthority.Delete))
				{
					strToolbarAction += "&action=EnableDelete";		
				}
				else
				{
					strToolbarAction += "&action=DisableDelete";	
				}
			}

			// 提交到工具条页面该文章相应的权限信息，以便工具条调整按钮状态
			JSUtil.SubmitForm(this,"parent.frames['banner'].document.forms[0]",string.Format("Toolbar.aspx?{0}",strToolbarAction));

			string strAction = (string)brametra.CommonUtility.GlobalUtil.StoreSessionVariable(this,"action");
			// Refresh resubmits the form. Reply, Edit and Delete are passed on through
			// Session["action"] while the page moves to Main.aspx with the same article and forum
			// numbers.
			if(strAction == "Refresh")
			{
				JSUtil.SubmitForm(this);
			}
			else if(strAction == "Reply" || strAction =="Edit" || strAction =="Delete")
			{
				Session["action"] = strAction;
				JSUtil.ExecuteBlock(this,string.Format("document.location='Main.aspx?nArticleNO={0}&nForumNO={1}'",m_nArticleNO,m_nForumNO));
			}

			m_label.Text = "<CENTER>" + "文章阅读";
			if(m_nArticleNO != -1 &&m_nForumNO != -1)
			{
				// 根据文章编号，获得文章
				string strCmdText = "SELECT 内容,标题,作者帐号 AS 作者,发表时间 FROM [协同办公_版面文章] WHERE (编号 = " + m_nArticleNO.ToString() +" AND 版面编号=" +  m_nForumNO.ToString() +")";
				m_database.ExecuteSelectCommand(strCmdText,"ForumArticle");
				// m_dataSet is the database object's own DataSet, so the later RelatedArticle
				// select lands in the same set that is read below.
				m_dataSet = m_database.theDataSet;

				DataTable dtArticle = m_dataSet.Tables["ForumArticle"];

				// 显示文章
				if(dtArticle.Rows.Count > 0)
				{
					// The casts need non-null values; a DBNull in any of the four columns throws
					// InvalidCastException.
					DisplayArticle((string)dtArticle.Rows[0]["标题"],(string)dtArticle.Rows[0]["作者"],
						(DateTime)dtArticle.Rows[0]["发表时间"],(string)dtArticle.Rows[0]["内容"]);
				}
				else
				{
					m_label.Text += "<HR COLOR=BLUE>文章不存在";
				}

				// 如果为主题模式，获得相关文章
				if(m_bThemeMode)
				{
					strCmdText = "SELECT 内容,标题,作者帐号 AS 作者,发表时间 FROM [协同办公_版面文章] WHERE (版面编号=" +  m_nForumNO.ToString() +" AND 相关主题=" + m_nArticleNO.ToString() +")";
					m_database.ExecuteSelectCommand(strCmdText,"RelatedArticle");
					dtArticle = m_dataSet.Tables["RelatedArticle"];

					// 显示相关文章
					for(int i=0;i<dtArticle.Rows.Count;i++)
					{
						DisplayArticle((string)dtArticle.Rows[i]["标题"],(string)dtArticle.Rows[i]["作者"],
							(DateTime)dtArticle.Rows[i]["发表时间"],(string)dtArticle.Rows[i]["内容"]);
					}
				}
			}
			m_label.Text += "</CENTER>";
		}

		// 显示文章
		private void DisplayArticle(string title,string author,DateTime time,string content)
		{
			// Each article is appended as a rule and a table holding a PRE block, which keeps the
			// content's line breaks. Title, author and content are HTML-encoded, so any markup in
			// them shows as text.
			m_label.Text += "<HR COLOR=BLUE>";
			m_label.Text += "<TABLE WIDTH=90%><TR><TD>";
			m_label.Text += "<PRE>";	// 文本显示格式
			m_label.Text += "标题:" + Server.HtmlEncode(title) + "\r\n";
			m_label.Text += "作者:" + Server.HtmlEncode(author) + "\r\n";
			m_label.Text += "发表时间:" + time.ToString() + "\r\n\r\n";
			m_label.Text += Server.HtmlEncode(content) + "\r\n";
			m_label.Text += "</PRE>";
			m_label.Text += "</TD></TR></TABLE>";
		}

		
		// 加载会话控件变量
		protected override void LoadViewState(object savedState)
		{
			// Runs on postbacks before Page_Load, so the restored numbers serve as defaults that
			// request values still override.
			if(savedState!=null)
			{
				base.LoadViewState(savedState);
			}
			
			if(this.ViewState["nArticleNO"] != null)
			{
				m_nArticleNO = (int)this.ViewState["nArticleNO"];
			}
			if(this.ViewState["nForumNO"] != null)
			{
				m_nForumNO = (int)this.ViewState["nForumNO"];
			}
			if(this.ViewState["bThemeMode"] != null)
			{
				m_bThemeMode = (bool)this.ViewState["bThemeMode"];
			}
		}

		// 保存会话控件变量
		protected override object SaveViewState()
		{
			// Written just before the base call, so the three fields are part of the saved state.
			this.ViewState["nArticleNO"] = m_nArticleNO;
			this.ViewState["nForumNO"] = m_nForumNO;
			this.ViewState["bThemeMode"] = m_bThemeMode;

			return base.SaveViewState();	// 保存控件属性到ViewState
		}
	}
}
