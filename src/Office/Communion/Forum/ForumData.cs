/*
 * Looks up single fields of one article in 协同办公_版面文章, keyed by board number and article number.
 * Each method runs a SELECT into the "RelatedArticle" table of m_database.theDataSet and reads the
 * first row back.
 */
using System;
using System.Data;

namespace brametra.Office.Communion.Forum
{
	/// <summary>
	/// 数据访问者类
	/// </summary>	
	public class ForumData
	{
		#region 构造函数	
		public ForumData()
		{
			// The reads through m_dataSet below rely on theDataSet returning the same DataSet that
			// ExecuteSelectCommand fills.
			m_dataSet = m_database.theDataSet;
		}
		#endregion

		/// <summary>
		/// 获得文章作者
		/// </summary>
		/// <param name="forumNO">版面编号</param>
		/// <param name="articleNO">文章编号</param>
		public string GetArticleAuthor(int forumNO, int articleNO)
		{
			string author;			
			string filter = String.Format("SELECT 作者帐号 FROM [协同办公_版面文章] WHERE (版面编号 = {0} AND 编号={1})", 
				forumNO, articleNO);

			DataTable dataTable = m_database.theDataSet.Tables["RelatedArticle"];
			if(dataTable != null)
			{
				// Emptying the earlier "RelatedArticle" rows first makes Rows[0] below belong to
				// this query rather than to a previous lookup.
				dataTable.Clear();
			}
			m_database.ExecuteSelectCommand(filter, "RelatedArticle");
			// If no article matches, there are no rows and Rows[0] throws; callers must pass an
			// existing board and article pair.
			author = (string)m_dataSet.Tables["RelatedArticle"].Rows[0]["作者帐号"];

			return author;
		}

		/// <summary>
		/// 获得文章名称
		/// </summary>
		/// <param name="bReply">是否回复</param>
		/// <param name="forumNO">版面编号</param>
		/// <param name="articleNO">文章编号</param>
		public string GetArticleName(bool bReply, int forumNO, int articleNO)
		{
			string articleName;			
			string filter = String.Format("SELECT 相关主题,标题 FROM [协同办公_版面文章] WHERE (版面编号 = {0} AND 编号={1})", 
				forumNO, articleNO);

			DataTable dataTable = m_database.theDataSet.Tables["RelatedArticle"];
			if(dataTable != null)
			{
				dataTable.Clear();
			}
			m_database.ExecuteSelectCommand(filter, "RelatedArticle");
			articleName = (string)m_dataSet.Tables["RelatedArticle"].Rows[0]["标题"];
			if(bReply == true)
			{
				// DBNull is detected by type name. Only an article with no 相关主题 gets the prefix,
				// so title "Plan" becomes "Re:Plan", while an article that has a 相关主题 keeps its
				// title.
				if(m_dataSet.Tables["RelatedArticle"].Rows[0]["相关主题"].GetType().Name == "DBNull")
				{
					articleName = "Re:" + articleName;
				}
			}
			
			return articleName;
		}
	
		protected System.Data.DataSet m_dataSet;
		protected DBZenberia m_database= new DBZenberia();
	}
}
