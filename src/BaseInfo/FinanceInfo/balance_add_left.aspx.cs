/*
 * On first load, builds the settlement-method tree for the left pane. It reads a string of
 * per-level digit counts and turns it into cumulative code lengths in arrEncodeRule. It then loads
 * every settlement code in code order and hangs each node under the node whose ID equals the
 * code's prefix at the level above. The commands share one connection, so PrepareSqlOperation must
 * run before either fill. The rule must be read before the tree is built, because
 * InsertIntoTreeView relies on arrEncodeRule.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Configuration;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;
using TreeView = Microsoft.Web.UI.WebControls.TreeView;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// balance_add_left 的摘要说明。
	/// </summary>
	public class balance_add_left : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView;
		/// <summary>
		/// Row i holds {digit count of level i, total code length through level i}, and row 0 is
		/// {0, 0}; for the rule "224" the rows are {0,0}, {2,2}, {2,4}, {4,8}.
		/// </summary>
		protected int[][] arrEncodeRule;

		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		/// <summary>
		/// The connection string is set in PrepareSqlOperation; SqlDataAdapter.Fill opens a closed
		/// connection and closes it again, so nothing here opens it.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!IsPostBack)
			{
				//创建Sql操作的Command对象
				PrepareSqlOperation();
				//获取编码规则
				this.GetEncodeRule_FLBH();	
				//填充数据集
				FillDataSet_FLBH();
				//产生树图
				GenerateTree();
			}
			// This sits outside the IsPostBack block, so the root's link is reassigned on every
			// request, postbacks included.
			this.TreeView.Nodes[0].NavigateUrl = "balance_add_right.aspx?txtID="+this.TreeView.Nodes[0].ID.ToString();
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
		}
		#endregion

		//创建Sql操作的Command对象
		private void PrepareSqlOperation()
		{
			//连接数据库
			theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			//各命令对应的Connection
			this.theSqlSelectCommand.Connection = theSqlConnection;
			this.theSqlInsertCommand.Connection = theSqlConnection;
			this.theSqlDeleteCommand.Connection = theSqlConnection;
			this.theSqlUpdateCommand.Connection = theSqlConnection;
			//各命令对应的Command
			this.theSqlDataAdapter.SelectCommand = this.theSqlSelectCommand;
			this.theSqlDataAdapter.InsertCommand = this.theSqlInsertCommand;
			this.theSqlDataAdapter.DeleteCommand = this.theSqlDeleteCommand;
			this.theSqlDataAdapter.UpdateCommand = this.theSqlUpdateCommand;

		}

		//获取编码规则		
		private void GetEncodeRule_FLBH()
		{
			string theEncodeRule = "";

			//产生一个SqlDataAdapter填充一个datatable 
			theSqlSelectCommand.CommandText = "Select 设置值 From 系统数据_参数规则 Where (参数编号='121')";

			// The setting must exist: Rows[0] below needs at least one returned row.
			theSqlDataAdapter.Fill(theDataSet, "结算方式编码级次");

			theEncodeRule = theDataSet.Tables["结算方式编码级次"].Rows[0][0].ToString();

			//分配空间
			arrEncodeRule = new int[theEncodeRule.Length+1][];
			for (int i = 0; i< theEncodeRule.Length + 1; i++)
			{
				arrEncodeRule[i] = new int[2];
			}

			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;
			for (int i = 1; i < theEncodeRule.Length + 1; i++)
			{
				// Subtracting '0' turns each character into one digit, so a single level can be at
				// most 9 characters long.
				arrEncodeRule[i][0] = theEncodeRule[i - 1] - '0';
				// Running sum: with "224", row 3 gets 4 + 4 = 8, the full length of a third-level
				// code.
				arrEncodeRule[i][1] = arrEncodeRule[i - 1][1] + arrEncodeRule[i][0];
			}
			//清空数据集
			theDataSet.Clear();
		}

		//填充数据集
		private void FillDataSet_FLBH()
		{
			// Sorting by code puts a prefix before every code that extends it (for example "01"
			// before "0101"), so each parent is already in the tree when its children arrive.
			theSqlSelectCommand.CommandText = "Select 结算编号, 结算名称 From 基础信息_结算方式 order by 结算编号";

			theSqlDataAdapter.Fill(theDataSet, "结算方式_结算编号_结算名称");

		}

		//产生树图
		private void GenerateTree()
		{
			// The root carries no code, so no settlement code can match it.
			this.TreeView.Nodes[0].ID = null;

			TreeNode theTreeNode;
			foreach (DataRow theRow in theDataSet.Tables["结算方式_结算编号_结算名称"].Rows)
			{
				theTreeNode = new TreeNode();

				theTreeNode.ID = theRow["结算编号"].ToString();
				theTreeNode.Text = theRow["结算编号"].ToString() + " " +theRow["结算名称"].ToString();
				theTreeNode.NodeData = theRow["结算编号"].ToString();
				theTreeNode.NavigateUrl = "balance_add_right.aspx?txtID="+theRow["结算编号"].ToString();

				InsertIntoTreeView(this.TreeView.Nodes[0], theTreeNode);
			}

			// Clear drops the rows but keeps the tables, so a later fill reuses the same table
			// names.
			theDataSet.Clear();
		}

		//插入树结点
		private void InsertIntoTreeView(TreeNode theRoot, TreeNode newNode)
		{
			string CodeToFind="";

			// A code exactly as long as the first level's total is top level and goes straight
			// under the root.
			if (newNode.NodeData.ToString().Length == (arrEncodeRule[1][1]))	
			{
				theRoot.Nodes.Add(newNode);
				return;
			}

			int DepthofMine=-1;

			//得到该结点所在级次的下标
			DepthofMine = GetDepthofMine(newNode) - 1;

			// The prefix has the parent level's total length; in the example that is 2, giving
			// "01".
			CodeToFind = newNode.NodeData.Substring(0, arrEncodeRule[DepthofMine][1]);

			TreeNode theAnswerNode = null;
			// The search walks the whole tree from the root, because the parent can sit at any
			// depth.
			FindNodeByID(this.TreeView.Nodes[0], CodeToFind, ref theAnswerNode);

			// The parent with this prefix must already be in the tree, which the code-ordered
			// query ensures.
			theAnswerNode.Nodes.Add(newNode);
		}

		//通过结点的ID值来寻找结点
		private void FindNodeByID (TreeNode theRoot, string szID, ref TreeNode theAnswer)
		{
			// Depth-first: each child's subtree is searched before the child itself is compared,
			// and the search does not stop at a match, so the last match found wins.
			foreach (TreeNode theNode in theRoot.Nodes)
			{
				FindNodeByID(theNode, szID, ref theAnswer);
				if (theNode.ID == szID)
					theAnswer = theNode;
			}
		}

		//得到所在的级次
		private int GetDepthofMine (TreeNode theNode)
		{
			// Returns the first level whose total length equals the node's ID length, or -1 when
			// none does.
			for (int i = 1; i <= arrEncodeRule.Length; i ++)
			{
				if ((theNode.ID).Length ==  arrEncodeRule[i][1])
				{
					return i;
				}
			}
			return -1;
		}
	}
}
