/*
 * Builds the forum navigation tree from 协同办公_论坛编号 on every load. Rows with a null 父项编号 become root
 * nodes, and GetChildForum recursively adds the rows whose 父项编号 equals their parent's 编号. Leaf
 * nodes link to Main.aspx with their forum number, while nodes with children get an empty link.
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
	///		Content 的摘要说明。
	/// </summary>
	public class Content : System.Web.UI.Page
	{
		protected static int MAX_FORUM = 256;	// 最多论坛数

		protected DBZenberia m_database = new DBZenberia();
		protected System.Data.DataSet m_dataSet;

		protected Microsoft.Web.UI.WebControls.TreeView m_tvMenu;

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

		private void Page_Load(object sender, System.EventArgs e)
		{
			FillForumList();
		}

		// 枚举数据库中存在的版面编号 : 实现版面的动态加载
		private void FillForumList()
		{
			// Taken before the select, so the ForumNO table filled into the database object's
			// DataSet is reachable through it.
			m_dataSet = m_database.theDataSet;

			string strCmdText = "SELECT * FROM [协同办公_论坛编号]";
			
			// 获得按照父项编号排序的论坛信息数据集
			m_database.ExecuteSelectCommand(strCmdText,"ForumNO");
			DataTable dtForumNO = m_dataSet.Tables["ForumNO"];
			// Adding the relation also puts a unique constraint on 编号 and requires every non-null
			// 父项编号 to match an existing 编号; data that breaks either rule makes Add throw.
			DataRelation drRelation = new DataRelation( "ForumClass",dtForumNO.Columns["编号"],dtForumNO.Columns["父项编号"]);
			m_dataSet.Relations.Add(drRelation);

			// (int iParentNO,TreeNode tnParent)  (父编号，父节点)
			GetChildForum(-1,null);
		}

		// 通过递归方式获得所有子版面
		private int GetChildForum(int iParentNO,Microsoft.Web.UI.WebControls.TreeNode tnParent)
		{
			DataTable dtForumNO = m_dataSet.Tables["ForumNO"];
			DataRow[] drChild;
			// -1 stands for the root level. Rows whose parent chain never reaches a null 父项编号 are
			// never shown.
			if(iParentNO == -1)
			{
				drChild= dtForumNO.Select("父项编号 IS NULL");
			}
			else
			{
				drChild = dtForumNO.Select("父项编号 = " + iParentNO.ToString());
			}
			for(int i=0;i<drChild.Length;i++)
			{
				Microsoft.Web.UI.WebControls.TreeNode tempTreeNode=SetTreeNode((string)drChild[i]["名称"],(int)drChild[i]["编号"],tnParent);
				// The return value is the child count. For example, forum 3 with child 7 gets its
				// link cleared, while 7 keeps Main.aspx?nForumNO=7.
				if(GetChildForum((int)drChild[i]["编号"],tempTreeNode)>0)
				{
					tempTreeNode.NavigateUrl="";
				}
			}
			return drChild.Length;
		}

		// 设置节点信息
		// (string strNodeText,int nForumNO,TreeNode tnParent) (节点名称，版面编号，父节点)
		private Microsoft.Web.UI.WebControls.TreeNode SetTreeNode(string strNodeText,int nForumNO,Microsoft.Web.UI.WebControls.TreeNode tnParent)
		{
			Microsoft.Web.UI.WebControls.TreeNode tnResultNode = new Microsoft.Web.UI.WebControls.TreeNode();
			tnResultNode.Text = strNodeText;
			tnResultNode.NavigateUrl = "Main.aspx?nForumNO="+ nForumNO.ToString();	// 主页面是显示论坛文章的页面
			
			// 如果没有父节点，则直接添加到树中，否则，添加为父节点的子节点
			if(tnParent == null)
			{
				this.m_tvMenu.Nodes.Add(tnResultNode);
			}
			else
			{
				tnParent.Nodes.Add(tnResultNode);
			}

			return tnResultNode;
		}
	}
}
