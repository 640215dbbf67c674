/*
 * Builds a material-category tree in a TreeView, with each node linking to
 * carryPlan_mater_right.aspx and passing the category code as materID. The hierarchy is not stored
 * as explicit links; it comes from the codes themselves, read against a level-length rule loaded
 * from the parameter table. GetEncodeRule_FLBH must run first, because insertion depends on
 * arrEncodeRule. The three loading steps fill and clear the shared theDataSet in turn. Each
 * category is attached under the node whose code is its own code cut to the previous level's
 * length.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.PlanManage.ProductionPlan
{
	/// <summary>
	/// carryPlan_mater_left 的摘要说明。
	/// </summary>
	public class carryPlan_mater_left : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();

		protected System.Collections.ArrayList treeChk = new System.Collections.ArrayList();
		protected Microsoft.Web.UI.WebControls.TreeView TreeView;
		
		/// <summary>
		/// Row i holds level i's own code length in column 0 and the cumulative code length up to
		/// level i in column 1; row 0 is all zeros.
		/// </summary>
		protected int[][] arrEncodeRule;  //基础档案的分类编码过程中,级次与编码位数的关系,例如[1][3],则表示第一级的编码为3
		protected string[] treeData;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The connection and adapter are wired again on every request, since page fields are
			// recreated each time.
			PrepareSqlOperation();
			if (!IsPostBack)
			{
				// Clears any category choice left from an earlier visit.
				Session.Remove("TreeDataType");

				try
				{
					//Initialization
					this.GetEncodeRule_FLBH();   //获得基础档案分类的编码规则
					this.FillDataSet_FLBH();
					this.GenerateTree();
				}
				catch (System.Exception ex)
				{
					// Any failure while loading, including a missing parameter row, is shown as an
					// alert and skips the root link below.
					JSUtil.Alert(this,ex.Message);
					return;
				}//end of try-catch
			}//end of if not isPostback

			// This runs on every request; after GenerateTree has set the root's ID to null, the
			// link ends in an empty materID.
			TreeView.Nodes[0].NavigateUrl= "carryPlan_mater_right.aspx?materID=" + TreeView.Nodes[0].ID;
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

		private void PrepareSqlOperation()
		{
			theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theSqlSelectCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlDeleteCommand.Connection = theSqlConnection;
			theSqlUpdateCommand.Connection = theSqlConnection;
			
			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;			
		}
	
		private void GetEncodeRule_FLBH()
		{
			string szEncodeRule = "";

			// Only the first returned row is read; if the query returns no rows, Rows[0] throws
			// and Page_Load reports the error.
			theSqlSelectCommand.CommandText = "Select 设置值,缺省值 From 系统数据_参数规则 Where (参数编号=116)";
			theSqlDataAdapter.Fill(theDataSet,"科目编码级次");
			// The set value is used unless it is blank, in which case the default is used; if both
			// are blank, the exception below stops the tree from loading.
			if (theDataSet.Tables["科目编码级次"].Rows[0][0].ToString().Trim() != "")
			{
				szEncodeRule = theDataSet.Tables["科目编码级次"].Rows[0][0].ToString();  //基础档案的分类编码规则
			}
			else
			{
				szEncodeRule = theDataSet.Tables["科目编码级次"].Rows[0][1].ToString();  //基础档案的分类编码规则
			}
			
			if (szEncodeRule.Trim() == "")
			{
				throw ( new System.Exception("[系统数据_参数规则]表中无物料分类的编码设置,请和管理员联系.") );
			}
			
			// One row per level plus row zero, so that row i-1 always exists when the running
			// total is built.
			arrEncodeRule = new int[szEncodeRule.Length+1][];   //空出第零行出来
			for (int i=0;i<szEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i] = new int[2];
			}

			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;
			for (int i=1;i<szEncodeRule.Length+1;i++)
			{
				// Each character is read as one digit: subtracting 48, the code of '0', gives that
				// level's length, and column 1 adds it to the running total. For rule "322" the
				// lengths are 3, 2, 2 and the totals are 3, 5, 7, so codes of 3, 5 and 7
				// characters belong to levels 1, 2 and 3.
				arrEncodeRule[i][0] = szEncodeRule[i-1] - 48;
				arrEncodeRule[i][1] = arrEncodeRule[i-1][1] + arrEncodeRule[i][0];
			}
			// Clear empties the rows of every table, so the data set is ready for
			// FillDataSet_FLBH.
			theDataSet.Clear();			
		}
	
		private void FillDataSet_FLBH()
		{
			// Sorting by code puts a parent's code, which is a prefix of its children's codes,
			// ahead of them, so the insertion below can expect the parent to be in the tree
			// already.
			theSqlSelectCommand.CommandText = "Select 分类编号, 分类名称 From 物料档案_物料分类 order by 分类编号";
			theSqlDataAdapter.Fill(theDataSet, "物料档案_物料分类");
		}

		private void GenerateTree()		
		{
			TreeView.Nodes[0].ID = null;
			//第二步: 生成一个节点对象
			foreach ( DataRow theRow in theDataSet.Tables["物料档案_物料分类"].Rows )
			{
				//2.1 创建一个节点对象
				Microsoft.Web.UI.WebControls.TreeNode newNode = new Microsoft.Web.UI.WebControls.TreeNode();

				//2.2 设置该节点的属性。
				newNode.ID = theRow["分类编号"].ToString();
				// Text shows the code and the name; ID and NodeData both keep the bare code, which
				// GetDepthofMine and InsertIntoTreeView read.
				newNode.Text = theRow["分类编号"].ToString()+ " " + theRow["分类名称"].ToString();
				newNode.NodeData = theRow["分类编号"].ToString(); //分类编号
				newNode.NavigateUrl= "carryPlan_mater_right.aspx?materID=" + theRow["分类编号"].ToString();

				//2.3 把该节点对象插入树
				InsertIntoTreeView(TreeView.Nodes[0], newNode);
			}
			theDataSet.Clear();
			
		}		
		
		private void InsertIntoTreeView( Microsoft.Web.UI.WebControls.TreeNode theRoot, Microsoft.Web.UI.WebControls.TreeNode newNode) 
		{
			string  theParentId = "";
			Microsoft.Web.UI.WebControls.TreeNode theAnswer=null ;

			//1 如果长度是第一级长度，则必然是根的子节点
			if ( newNode.NodeData.ToString().Length == arrEncodeRule[1][1] )
			{
				theRoot.Nodes.Add(newNode);  //作为根节点的子节点插进去
				return;
			}

			//计算深度
			int myDepth = GetDepthofMine(newNode)-1; //已经添加到树对象中的节点的ID长度必然小于新节点的ID长度
			if (myDepth < 0) return;
			theParentId = newNode.NodeData.Substring(0, arrEncodeRule[myDepth][1]);  //父节点的ID,为本结点左侧的arrEncodeRule[myDepth][1]位

			//由于父节点ID确定了，深度确定了
			//根据父节点ID来递归查找父节点TreeNode.
			FindNodeByID(TreeView.Nodes[0],theParentId, ref theAnswer);
			// If no node has the parent ID, the new node is not added anywhere.
			if(theAnswer != null)  //找到了父节点
			{ 
				theAnswer.Nodes.Add(newNode);  //作为父节点的子节点加进去.
			}
		}//end of InsertIntoTreeView

		private void FindNodeByID(Microsoft.Web.UI.WebControls.TreeNode theRoot, string szID,ref Microsoft.Web.UI.WebControls.TreeNode theAnswer) 
		{
			// Every node is searched, depth first, with no early exit; if several nodes share the
			// ID, the one checked last is left in theAnswer.
			foreach ( Microsoft.Web.UI.WebControls.TreeNode theNode in theRoot.Nodes )
			{
				FindNodeByID( theNode, szID ,ref theAnswer);

				if ( theNode.ID == szID )
				{
					theAnswer = theNode;
				}
			}
		}
	
		/// <summary>
		///	根据已知的TreeNode，计算一个节点在树中的深度，参数为本树中的一个节点，
		/// 返回计算过的深度。该深度和arrEncodeRule全局变量相关，
		///	树编码前面的几位是他的父辈节点，
		///	返回的深度是从1开始（对应树的第一级节点），找不到时返回-1。
		/// </summary>
		private int GetDepthofMine(Microsoft.Web.UI.WebControls.TreeNode theNode)
		{
			// Compares the ID length with each cumulative length; a match at row i means level i.
			for ( int i=1;i<arrEncodeRule.Length;i++ )
			{
				if ( theNode.ID.Length == arrEncodeRule[i][1] )
				{
					return i;  //表明ID长度等于 arrEncodeRule[i][1]的节点
				}		
			}//end of for
			return -1;
		}//end of GetDepthofMine
	
		protected void AddChk(Microsoft.Web.UI.WebControls.TreeNode theRoot)
		{
			// Walks the whole tree, children before their parent, and stores each checked node's
			// text under "TreeDataType"; if several nodes are checked, the last one visited
			// overwrites the others.
			foreach (Microsoft.Web.UI.WebControls.TreeNode theNode in theRoot.Nodes)
			{
				AddChk(theNode);

				if(theNode.Checked == true)
				{
					Session.Add("TreeDataType" , theNode.Text.Trim());
				}
			}
		}
	}
}
