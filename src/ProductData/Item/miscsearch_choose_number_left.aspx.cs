/*
 * Builds a tree of item categories (物料分类) for a chooser frame. On first load it wires the shared
 * commands to one connection and reads the category coding rule into arrEncodeRule. It then loads
 * all categories sorted by code and places each one under the node whose code is its prefix. Each
 * node links to miscsearch_choose_number_main.aspx with its code as MenuID.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Microsoft.Web.UI.WebControls;
using TreeView = Microsoft.Web.UI.WebControls.TreeView;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

namespace brametra.ProductData.Item
{
	/// <summary>
	/// miscsearch_choose_number_left 的摘要说明。
	/// </summary>
	public class miscsearch_choose_number_left : System.Web.UI.Page
	{
		protected ZenberiaDataBase db = new ZenberiaDataBase();

		protected System.Data.SqlClient.SqlConnection theSqlConnection;
		protected SqlCommand theSqlSelectCommand=new SqlCommand();
		protected SqlCommand theSqlInsertCommand=new SqlCommand();
		protected SqlCommand theSqlDeleteCommand=new SqlCommand();
		protected SqlCommand theSqlUpdateCommand=new SqlCommand();
		protected SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
		protected DataSet theDataSet = new DataSet();

		protected TreeView TreeView1;

		/// <summary>
		/// Row i holds the length of level i's segment and the total code length up to level i; row
		/// 0 is [0,0].
		/// </summary>
		protected int[][] arrEncodeRule;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			//判断登录情况
			if(Session["uid"]==null || Session["uid"].ToString()=="")
				
			{
				Response.Redirect (Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if (!IsPostBack)
			{
				// The coding rule must be read before nodes are inserted, because placement
				// depends on it.
				PrepareSqlOperation();
				GetEncodeRule_FLBH();
				FillDataSet_FLBH();				
				GenerateTree();
			}

		}

		#region SqlCommand 初始化
		private void PrepareSqlOperation()
		{
			// All four commands share this connection; SqlDataAdapter.Fill opens and closes it
			// itself when it is closed.
			theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theSqlSelectCommand.Connection=theSqlConnection;
			theSqlInsertCommand.Connection=theSqlConnection;
			theSqlDeleteCommand.Connection=theSqlConnection;
			theSqlUpdateCommand.Connection=theSqlConnection;
			theSqlDataAdapter.SelectCommand=theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand=theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand=theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand=theSqlUpdateCommand;
		}

		#endregion

		#region GetEncodeRule_FLBH 取得主分类编码规则
		private void GetEncodeRule_FLBH()
		{
			string tmpEncodeRule="";

			// The setting is a string of digits, one per level; for example "223" gives rows
			// [0,0], [2,2], [2,4], [3,7], so level-3 codes are 7 characters long.
			theSqlSelectCommand.CommandText = "Select 设置值 From 系统数据_参数规则 Where    系统数据_参数规则.参数编号=116";
			theSqlDataAdapter.Fill(theDataSet, "物料档案_物料分类_编码级次");
			tmpEncodeRule = theDataSet.Tables["物料档案_物料分类_编码级次"].Rows[0][0].ToString();
			arrEncodeRule = new int[tmpEncodeRule.Length+1][];

			for (int i=0;i<tmpEncodeRule.Length+1;i++)
				arrEncodeRule[i] = new int[2];
			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;

			for (int i=1;i<tmpEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i][0] = tmpEncodeRule[i-1]-'0';
				arrEncodeRule[i][1] = arrEncodeRule[i-1][1] + arrEncodeRule[i][0];
			}
			// Clear empties the rows so the same DataSet can be reused for the category load.
			theDataSet.Clear();
		}
		#endregion 

		#region FillDataSet_FLBH 获取物料档案_物料分类表各节点
		private void FillDataSet_FLBH()
		{
			theSqlSelectCommand.CommandText = "select  分类编号,分类名称 from 物料档案_物料分类 order by 分类编号";
			// Sorting by code puts a parent code such as "01" before its children such as "0101",
			// so every parent is already in the tree when a child is inserted.
			theSqlDataAdapter.Fill(theDataSet, "分类编号_分类名称_物料分类");
		}
		#endregion

		#region GenerateTree 在树上根据物料分类加入节点
		private void GenerateTree()
		{
			TreeNode newNode;
			foreach(DataRow samplerow in theDataSet.Tables["分类编号_分类名称_物料分类"].Rows)
			{
				newNode=new TreeNode();
				newNode.ID = samplerow["分类编号"].ToString();
				newNode.Text = samplerow["分类编号"].ToString() + " "+ samplerow["分类名称"].ToString();
				newNode.NodeData = samplerow["分类编号"].ToString();
				newNode.NavigateUrl="miscsearch_choose_number_main.aspx?MenuID=" + samplerow["分类编号"].ToString();
				// New nodes are placed relative to the first root node, which the page markup must
				// provide.
				InsertIntoTreeView(TreeView1.Nodes[0],newNode);
			}
			theDataSet.Clear();
		}
		#endregion

		#region InsertIntoTreeView 调用FindNodeByID寻本节点父结点，将此节点加入新TreeView
		private void InsertIntoTreeView(TreeNode theRoot,TreeNode newNode)
		{
			string fatherIDString="";
			TreeNode fatherNode=null;
			int depth;
			// A code whose length equals the level-1 total is a top-level category and goes
			// directly under the root.
			if (newNode.NodeData.ToString().Length == arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(newNode);
				return;
			}

			// With rule "223", code "0102005" has length 7, so it is level 3. depth is then 2, and
			// the parent ID is its first 4 characters, "0102".
			depth = GetDepthofMine(newNode) - 1;

			fatherIDString = newNode.NodeData.Substring(0,arrEncodeRule[depth][1]);
			FindNodeByID(TreeView1.Nodes[0],fatherIDString,ref fatherNode);

			fatherNode.Nodes.Add(newNode);
		}
		#endregion
		
		#region FindNodeByID 根据ID号在TreeView中找相应节点
		/// <summary>
		/// Searches depth-first through all descendants and keeps the last node whose ID matches;
		/// theAnswer is left unchanged if none match.
		/// </summary>
		private void FindNodeByID(TreeNode theRoot,string szID,ref TreeNode theAnswer)
		{
			foreach (TreeNode findNode in theRoot.Nodes)
			{
				FindNodeByID(findNode,szID,ref theAnswer);
				if ((findNode.ID)==szID)
				{
					theAnswer = findNode;
				}
			}
		}
		#endregion

		#region GetDepthofMine 取得节点深度
		/// <summary>
		/// Returns the level whose total code length equals the node ID's length, or -1 when no
		/// level matches.
		/// </summary>
		private int GetDepthofMine(TreeNode theNode)
		{
			for (int i=1;i<=arrEncodeRule.Length;i++)
			{
				if (theNode.ID.Length == arrEncodeRule[i][1])
				{
					return i;
				}
			}	
			return -1;
		}//GetDepthofMine(TreeNode theNode)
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
			this.theSqlConnection = new System.Data.SqlClient.SqlConnection();
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
