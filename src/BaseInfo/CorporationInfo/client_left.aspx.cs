/*
 * Builds the category tree of the client-archive left menu on first load. It reads a coding rule
 * whose digits give each level's code length, then loads every category ordered by code. Each
 * category is inserted under the node whose code is its prefix one level up, and links to
 * client_main.aspx with its code as MenuID. All queries share one adapter and one DataSet, which
 * is cleared after each step, so PrepareSqlOperation must run first and the rule must be read
 * before the tree is built.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

namespace brametra.BaseInfo.CorporationInfo
{
	/// <summary>
	/// 客户档案档案左侧菜单；
	/// </summary>
	public class client_left : System.Web.UI.Page
	{
	
		protected SqlConnection theSqlConnection;
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		protected ZenberiaDataBase db=new ZenberiaDataBase();
		protected SqlCommand theSqlSelectCommand=new SqlCommand();
		protected SqlCommand theSqlInsertCommand=new SqlCommand();
		protected SqlCommand theSqlDeleteCommand=new SqlCommand();
		protected SqlCommand theSqlUpdateCommand=new SqlCommand();
		protected SqlDataAdapter theSqlDataAdapter=new SqlDataAdapter();
		protected DataSet theDataSet=new DataSet();
		/// <summary>
		/// [k][0] is the code length of level k, and [k][1] is the total code length up to and
		/// including level k; row 0 is all zeros.
		/// </summary>
		protected int [][]arrEncodeRule;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString()=="")
			{

				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if (!this.IsPostBack)
			{
				PrepareSqlOperation();
				GetEncodeRule_FLBH();
				// 提取编码方案“分类编号”
				FillDataSet_FLBH();
				// 从数据库中填充数据到数据集；
				GenerateTree();
			}
		}

	
		// 设置数据库连接对象及其他操作；
		private void PrepareSqlOperation() 
		{
			theSqlConnection.ConnectionString=ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theSqlSelectCommand.Connection=theSqlConnection;
			theSqlInsertCommand.Connection=theSqlConnection;
			theSqlDeleteCommand.Connection=theSqlConnection;
			theSqlUpdateCommand.Connection=theSqlConnection;
			theSqlDataAdapter.SelectCommand=theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand=theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand=theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand=theSqlUpdateCommand;
		}
		
		// 取得客户编号和分类编号的编码方案；
		private void GetEncodeRule_FLBH()
		{
			string stEncodeRule="";
			theSqlSelectCommand.CommandText="Select 设置值 From 系统数据_参数规则 Where 自动编号= '5A9EEEE8-BDF8-4408-A974-FF2DED503B9E'";

			// Rows[0] assumes the rule row exists; its 设置值 is a string of single digits.
			theSqlDataAdapter.Fill(theDataSet,"客户编号编码级次");
	
			// 得到编码方案的存储值；
			stEncodeRule=theDataSet.Tables["客户编号编码级次"].Rows[0][0].ToString();

			arrEncodeRule=new int[stEncodeRule.Length+1][];
			for(int i=0;i<stEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i]=new int[2];
			}
			
			//	array[0][0]-0,表示该级次的名称，其中含有的字符个数；
			//	array[0][1]-0,表示该级次的起始字符；
			//	array[1][0],array[2][0],...表示第1，2，...级次的名称中含有的字符个数；
			//	array[1][1],array[2][1],...表示第1，2，...级次的起始字符；

			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;

			for (int j=1;j<stEncodeRule.Length+1;j++)
			{
				// Subtracting 48 turns a digit character into its value. Rule "223" gives rows
				// [2,2], [2,4] and [3,7], so level codes are 2, 4 and 7 characters long.
				arrEncodeRule[j][0]=stEncodeRule[j-1]-48;
				arrEncodeRule[j][1]=arrEncodeRule[j-1][1]+arrEncodeRule[j][0];				
			}

			// Clearing keeps this table's rows out of the next Fill on the same DataSet.
			theDataSet.Clear();
		}

		// 从后端数据库中取得“分类编号，分类名称”数据表；
		private void FillDataSet_FLBH()
		{
			// Ordering by code puts a parent such as 01 before its children such as 0101, so a
			// parent node already exists when a child is inserted.
			theSqlSelectCommand.CommandText="select  分类编号,分类名称 from 基础信息_客户分类 order by 分类编号";
			theSqlDataAdapter.Fill(theDataSet,"分类编号_分类编号_客户分类");
		}

		// 创建并且生成菜单的目录树；
		private void GenerateTree()
		{
			TreeNode theTreeNode;

			// 利用已经存储值的数据集产生新的树结构，建立新的节点，利用树结点插入函数插入到菜单目录
			foreach (DataRow dr in theDataSet.Tables["分类编号_分类编号_客户分类"].Rows)
			{
				theTreeNode=new TreeNode();
				theTreeNode.ID=dr["分类编号"].ToString();
				theTreeNode.Text=dr["分类编号"].ToString()+" "+dr["分类名称"].ToString();
				theTreeNode.NodeData=dr["分类编号"].ToString();
				theTreeNode.NavigateUrl="client_main.aspx?MenuID="+dr["分类编号"].ToString();
				InsertIntoTreeView(TreeView1.Nodes[0],theTreeNode);
			}
			theDataSet.Clear();
		}

		// 在树状目录中插入节点函数；
		// 第一个参数为根节点，第二个结构待插入节点
		private void InsertIntoTreeView(TreeNode theRoot,TreeNode newNode)
		{
			string szObject="";
			int n;
			TreeNode theAnswer=null;

			// A code whose length equals the first level's length is a top-level category and goes
			// straight under the root.
			if(newNode.NodeData.ToString().Length==arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(newNode);
				return;
			}

			// With rule "223", code 0102 has depth 2, so n is 1, the prefix is the first 2
			// characters "01", and the node is added under node 01. If no node with that prefix is
			// found, it falls back to the root.
			n=GetDepthofMine(newNode)-1;
			szObject=newNode.NodeData.Substring(0,arrEncodeRule[n][1]);
			FindNodeByID(TreeView1.Nodes[0],szObject,ref theAnswer);
			if(theAnswer==null)
				theAnswer=theRoot;
			theAnswer.Nodes.Add(newNode);
		}

		// 通过递归遍历，搜索到包含ID为szID的结点的树
		private void FindNodeByID(TreeNode theRoot,string szID,ref TreeNode theAnswer)
		{			
			// Depth-first over the whole subtree; the search never stops early, so the last node
			// with a matching ID wins.
			foreach (TreeNode theNode in theRoot.Nodes )
			{
				FindNodeByID(theNode,szID,ref theAnswer);
				if (theNode.ID==szID)
					theAnswer=theNode;
			}
		}

		// 取得待插入节点的深度；
		private int GetDepthofMine(TreeNode theNode)
		{
			// Returns the level whose cumulative length equals the ID length, for example 2 for a
			// 4-character code under rule "223".
			for(int i=1;i<=arrEncodeRule.Length;i++)
			{
				if(theNode.ID.Length==arrEncodeRule[i][1])
					return i;
			}
			return -1;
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
			this.theSqlConnection = new System.Data.SqlClient.SqlConnection();
			this.Unload += new System.EventHandler(this.client_left_Unload);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void client_left_Unload(object sender, System.EventArgs e)
		{
			// Clearing MenuID on unload means a page that reads it, such as the filter dialog,
			// skips its category-dependent work until something sets it again.
			Session["MenuID"]=null;
		}
	}
}
