/*
 * Builds a material-category tree from a level-code rule and the category table, and each node
 * links to forecastplan_mater_right.aspx with its category code. On the first request the page
 * reads the rule into arrEncodeRule, loads the categories ordered by code, and inserts each one
 * under the node whose ID is its code cut to the parent level's length. Ordering by code puts a
 * parent before its children, because a code sorts after its own shorter prefix. Any failure
 * during the build is shown as an alert. AddChk stores the text of checked nodes in session under
 * TreeDataType.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

namespace brametra.PlanManage.MrpManage
{
	/// <summary>
	/// forecastplan_mater_left 的摘要说明。
	/// </summary>
	public class forecastplan_mater_left : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView;
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();
		protected System.Collections.ArrayList treeChk = new ArrayList();
		/// <summary>
		/// Row i holds the length of level i and the total length through level i. Row 0 is [0,0].
		/// </summary>
		protected int[][] arrEncodeRule;
		protected string[] treeData;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			PrepareSqlOperation();
			if(!this.IsPostBack)
			{
				// On the first load, clearing TreeDataType drops a checked-node type left by an
				// earlier visit.
				Session.Remove("TreeDataType");
				try
				{
					GetEncodeRule_FLBH();
					FillDataSet_FLBH();
					GenerateTree();
				}
				catch(System.Exception theEx)
				{
					JSUtil.Alert(this,theEx.Message);
					// The return skips the root-link line below when the tree could not be built.
					return;
				}
			}
			TreeView.Nodes[0].NavigateUrl = "forecastplan_mater_right.aspx?materID=" + TreeView.Nodes[0].ID.ToString();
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
			this.Load += new System.EventHandler(this.Page_Load);
			
		}
		#endregion

		/// <summary>
		/// 准备SQL语句数据库操作对象
		/// </summary>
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

		/// <summary>
		/// 获取编码规则(物料分类)
		/// </summary>
		private void GetEncodeRule_FLBH()
		{
			string strRule="";
			this.theSqlSelectCommand.CommandText="Select 设置值,缺省值 From 系统数据_参数规则 Where (参数编号=116)";
			this.theSqlDataAdapter.Fill(theDataSet,"科目编码级次");
			
			// Column 0 is the set value and column 1 the default. The set value is used unless it
			// is blank.
			if(this.theDataSet.Tables["科目编码级次"].Rows[0][0].ToString().Trim()!="")
			{
				strRule=this.theDataSet.Tables["科目编码级次"].Rows[0][0].ToString();
			}
			else
			{
				strRule=this.theDataSet.Tables["科目编码级次"].Rows[0][1].ToString();
			}

			// If both values are blank there are no level lengths; the exception reaches the alert
			// in Page_Load's catch.
			if(strRule.Trim()=="")
			{
				throw(new Exception("[系统数据_参数规则]表中无物料分类的编码设置,请和管理员联系."));
			}
			
			// There is one row per rule digit plus row 0, so level numbers index the array
			// directly.
			this.arrEncodeRule=new int[strRule.Length+1][];//实例一个二维数组的两个维度.
			int i=0;
			for(;i<strRule.Length+1;i++)
			{
				this.arrEncodeRule[i]=new int[2];				
			}
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			i=1;
			for(;i<strRule.Length+1;i++)
			{
				// Each digit character minus 48 ('0') gives a level length. For example, rule
				// "224" gives [0,0],[2,2],[2,4],[4,8].
				arrEncodeRule[i][0]=Convert.ToInt32(strRule[i-1])-48;//在这是数组赋了各级的编码长度.
				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];//在这是数组赋了各级的编码的总长度.
			}
			// Clearing empties the rule table before theDataSet is reused for the category fill.
			this.theDataSet.Clear();
		}

		/// <summary>
		/// 获取物料树
		/// </summary>
		private void FillDataSet_FLBH()
		{
			theSqlSelectCommand.CommandText="Select 分类编号, 分类名称 From 物料档案_物料分类 order by 分类编号";
			theSqlDataAdapter.Fill(theDataSet,"物料档案_物料分类");
		}

		/// <summary>
		/// 生成物料分类树
		/// </summary>
		private void GenerateTree()
		{	
			TreeView.Nodes[0].ID=null;//去掉树对象的起始节点的ID
			foreach(DataRow  c in theDataSet.Tables["物料档案_物料分类"].Rows)
			{
				TreeNode node=new TreeNode();
				node.ID=c["分类编号"].ToString();
				node.Text=c["分类编号"].ToString()+" "+c["分类名称"].ToString();
				// InsertIntoTreeView measures NodeData, while the parent search compares IDs; both
				// hold the category code.
				node.NodeData=c["分类编号"].ToString();
				node.NavigateUrl = "forecastplan_mater_right.aspx?materID=" + c["分类编号"].ToString();
				InsertIntoTreeView(TreeView.Nodes[0],node);//给树添加节点
			}
			theDataSet.Clear();
		}
		/// <summary>
		/// 树的节点添加子节点的方法
		/// </summary>
		/// <param name="theRoot">开始添加子节点的根</param>
		/// <param name="newNode">要添加子节点</param>
		private void InsertIntoTreeView(TreeNode theRoot,TreeNode newNode)
		{
			// A code as long as the first level's total goes straight under the root; with "224"
			// that is a 2-character code.
			if(newNode.NodeData.ToString().Length==arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(newNode);
				return ;
			}
			else
			{
				string matchID="";//找父节点的ID
				int depth;//新添加的子节点的级次
				TreeNode MyParentNote=null;//添加的子节点
				// The parent's level is one above the node's own, and the parent's ID is the
				// code's prefix of that level's total length. For example, with "224", the code
				// "0102" has the parent "01". A code whose length matches no level gets a depth of
				// -2 and is dropped.
				depth=GetDepthofMine(newNode)-1;//找新节点的父节点的级次
				if(depth<0)
					return;
				matchID=newNode.NodeData.Substring(0,arrEncodeRule[depth][1]);//父节点的ID
				FindNodeByID(TreeView.Nodes[0],matchID,ref MyParentNote);//找父节点
				// If no node has the parent code, for example because the parent row is missing,
				// this node is left out of the tree.
				if(MyParentNote!=null)
				{
					MyParentNote.Nodes.Add(newNode);
				}
			
			}	
		}
	
		/// <summary>
		/// 查找节点ID为szID的结点
		/// </summary>
		/// <param name="theRoot"> 开始查找的根</param>
		/// <param name="szID">要查找的节点ID</param>
		/// <param name="theAnswer">接受查找结果的节点</param>
		private void FindNodeByID(TreeNode theRoot,string szID,ref TreeNode theAnswer)
		{
			// Searches depth-first, checking each child after its own subtree. If several nodes
			// share the ID, the last one checked wins, and theAnswer is left unchanged when none
			// matches.
			foreach(TreeNode tn in theRoot.Nodes)
			{
				FindNodeByID(tn,szID,ref theAnswer);
				if(tn.ID==szID)
					theAnswer=tn;
			}
		}

		/// <summary>
		/// 获取节点的级次
		/// </summary>
		/// <param name="theNode">要得到级次的节点的</param>
		/// <returns>返回级次</returns>
		private int GetDepthofMine(TreeNode theNode)
		{
			// Returns the first level whose total length equals the ID length, or -1. With "224",
			// a 4-character ID gives 2 and a 3-character ID gives -1.
			for(int i=1;i<arrEncodeRule.Length;i++)
			{
				if(theNode.ID.Length==arrEncodeRule[i][1])
				{
					return i;
				}
			}
			return -1;
		}
		/// <summary>
		/// 获得选中树结点的类型
		/// </summary>
		/// <param name="theRoot">开始对比的树对象的根</param>
		protected void AddChk(TreeNode theRoot)
		{
			// Visits every descendant, children before their parent. Each checked node overwrites
			// TreeDataType, so the last checked node in that order is the one kept.
			foreach(TreeNode theNode in theRoot.Nodes)
			{
					AddChk(theNode);
					if(theNode.Checked == true)
					{
						Session.Add("TreeDataType",theNode.Text.Trim());
				}
			}
		}
	}
}
