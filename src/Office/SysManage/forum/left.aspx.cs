/*
 * Builds the forum category tree from every row of 协同办公_论坛编号 on the first request. FillForumList
 * loads the table into the DBZenberia data set. GetChildForum then walks the table recursively,
 * starting from the rows with a null 父项编号. SetTreeNode adds each row as a node that links to
 * main.aspx with its 编号. Client-side hover and context-menu handlers are attached to the tree.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace brametra.office.SysManage.forum
{
	/// <summary>
	/// left 论坛分类树页面逻辑类
	/// </summary>
	public class left : System.Web.UI.Page
	{
		#region 页面元素定义
		/// <summary>
		/// 论坛分类树
		/// </summary>
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		/// <summary>
		/// 确定按钮
		/// </summary>		
		protected System.Web.UI.WebControls.Button Button1;

		#endregion

		/// <summary>
		/// 数据源
		/// </summary>
        protected System.Data.DataSet m_dataSet;
		/// <summary>
		/// Its theDataSet is the same object as m_dataSet, so the table loaded through it is read
		/// back under the name ForumNO.
		/// </summary>
		protected DBZenberia m_database=new DBZenberia();
		
		#region 页面事件
		/// <summary>
		/// Page_Load，页面加载函数
		/// </summary>
		/// <param name="sender">事件源对象</param>
		/// <param name="e">事件参数</param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//首次加载分类树
			if (!this.Page.IsPostBack)
			{
				//填充分类树
				FillForumList();
				//加载OnHover和OnContextMenu客户端事件处理程序
				TreeView1.Attributes.Add("onhover", "tree_onhover()");
				// These handlers are attached only on the first request, together with the tree
				// fill.
				TreeView1.Attributes.Add("oncontextmenu", "tree_oncontextmenu()");
			}
		}
		#endregion

		#region 分类树处理
		/// <summary>
		/// FillForumList，填充论坛分类树
		/// </summary>
		private void FillForumList()
		{
			//创建数据源
			m_dataSet = m_database.theDataSet;
					
			//查询论坛编号
			string strQueryPriForum = "SELECT * FROM [协同办公_论坛编号]";
			m_database.ExecuteSelectCommand(strQueryPriForum,"ForumNO");
                     
			DataTable dtPriCatalog = m_dataSet.Tables["ForumNO"];

			//关联分类编号和父分类编号数据列
			DataRelation drCatalog = new DataRelation("ForumClass",
													dtPriCatalog.Columns["编号"],
													dtPriCatalog.Columns["父项编号"]);
			//向数据集中加入数据集关系
			m_dataSet.Relations.Add(drCatalog);
			//构造子分类树
			GetChildForum(-1, null);
                     
		}
                 
		/// <summary>
		/// GetChildForum，递归创建论坛分类树
		/// </summary>
		/// <param name="iParentNO">父结点编号</param>
		///	<param name="tnParent">父结点</param>
		private int GetChildForum(int iParentNO, Microsoft.Web.UI.WebControls.TreeNode tnParent)
		{
			DataTable dtForum = m_dataSet.Tables["ForumNO"];

			//查询父分类子分类
			DataRow[] drForum;
			if (iParentNO == -1)
				drForum = dtForum.Select("父项编号 IS NULL");
			else
				drForum = dtForum.Select("父项编号 = " + iParentNO.ToString());
			for (int i = 0; i < drForum.Length; i++)
			{
                Microsoft.Web.UI.WebControls.TreeNode tNode;
                // The casts require 名称 to be a non-null string and 编号 to be an int column.
                tNode = SetTreeNode((string)drForum[i]["名称"],//节点文本
                (int)drForum[i]["编号"], //节点编号
					tnParent);//父节点
				//查找当前节点下的子节点，若有子节点，则设置当前节点的链接和数据
				if (GetChildForum((int)drForum[i]["编号"], tNode) > 0)
				{
					tNode.NavigateUrl = "main.aspx?nForumNO=" + drForum[i]["编号"].ToString();
					tNode.NodeData = drForum[i]["编号"].ToString();
				}
			}
			return drForum.Length;
		}

        /// <summary>
		/// SetTreeNode，构造树节点
		/// </summary>
		/// <param name="strNodeText">节点文本</param>
		/// <param name="nForumNO">节点中存储的分类编号</param>
		/// <param name="tnParent">父节点</param>
		/// <returns>返回已构造的树节点</returns>
		private Microsoft.Web.UI.WebControls.TreeNode SetTreeNode(string strNodeText, 
			int nForumNO, 
			Microsoft.Web.UI.WebControls.TreeNode tnParent)
		{
            Microsoft.Web.UI.WebControls.TreeNode tn = new Microsoft.Web.UI.WebControls.TreeNode();
			tn.Text = strNodeText;
			tn.NavigateUrl = "main.aspx?nForumNO=" + nForumNO.ToString();
			tn.NodeData = nForumNO.ToString();
			// Top-level rows go under the tree's first existing node, so the markup must define
			// one top node before filling. For number 5 the link is main.aspx?nForumNO=5.
			if (tnParent == null)
				TreeView1.Nodes[0].Nodes.Add(tn);
			else
				tnParent.Nodes.Add(tn);
			return tn;
		}
		#endregion 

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
