/*
 * Builds a category tree of product series from the option-code table and points each node at
 * reducecost_series_right.aspx, passing its code as seriesID. On the first load it wires the
 * shared connection, commands and adapter, then reads the code-level rule from parameter 234. It
 * then loads every option code sorted by code and puts each one under the node whose code is its
 * prefix at the level above. The hierarchy comes only from code lengths, so the rule string and
 * the stored codes must agree. On postback the tree is not rebuilt; the TreeView keeps it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.ProductData.StandardCost
{
    public class reducecost_series_main : System.Web.UI.Page
    {
        protected Microsoft.Web.UI.WebControls.TreeView TreeView;
		
		/************************************************************************/
		/* 不再使用视图（view），改用数据集和数据表实施相关功能
		/* *********************************************************************/
		protected SqlCommand theSqlSelectCommand = new SqlCommand();
		protected SqlCommand theSqlInsertCommand = new SqlCommand();
		protected SqlCommand theSqlDeleteCommand = new SqlCommand();
		protected SqlCommand theSqlUpdateCommand = new SqlCommand();

		protected SqlConnection theSqlConnection = new SqlConnection();
		protected SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
		protected DataSet theDataSet = new DataSet();


		// Initializing
		protected int[][] arrEncodeRule;
		//[i][0]=本级编码长度，[i][1]=累计编码长度
		
        private void Page_Load(object sender, System.EventArgs e)
        {
            // PrepareSqlOperation must run first, because both reads go through the adapter and
            // commands it wires.
            if (!IsPostBack)
			{
				PrepareSqlOperation();			// 作些SQL数据操作的数据准备
				
				GetEncodeRule_FLBH();			// 获取分类编码规则，用于检索（分类）结点								
				FillDataSet_FLBH();				// 读取“选项编号_选项名称”登记表，产生树状结构
												// 生成的是“选项方式_选项编号_选项名称”表
				GenerateTree();					// 生成树状结构
			}

            //得第1级下的第1项
            TreeView.Nodes[0].NavigateUrl= "reducecost_series_right.aspx?seriesID=" + TreeView.Nodes[0].ID.ToString();
        }

        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
		
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }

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
		}  // End of private void PrepareSqlOperation()		

		//获取分类编码的规则
		private void GetEncodeRule_FLBH()
		{	
			string szEncodeRule = "";

		    theSqlSelectCommand.CommandText = "Select 设置值 From 系统数据_参数规则 "
											+ "Where (参数编号='234')" ;
			theSqlDataAdapter.Fill(theDataSet, "产品系列编码级次");
			szEncodeRule = theDataSet.Tables["产品系列编码级次"].Rows[0][0].ToString();



			// Each digit of the rule gives one level's code length, and row 0 stands for the root.
			// For a rule "24" the rows are [0,0], [2,2] and [4,6]: level-1 codes are 2 characters
			// long and level-2 codes are 6 characters in total. Rows[0] assumes the parameter row
			// exists.
			arrEncodeRule = new int[szEncodeRule.Length+1][];
			int i;
			for(i = 0; i < szEncodeRule.Length+1; ++i)
			{				
				arrEncodeRule[i] = new int[2];
			}
			
			// 0行代表root结点
			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;  
			
			for(i=1; i<szEncodeRule.Length+1; ++i)
			{
				arrEncodeRule[i][0] = szEncodeRule[i-1] - '0';
				arrEncodeRule[i][1] = arrEncodeRule[i-1][1] + arrEncodeRule[i][0];
			}
			// Clear empties the rows but keeps the table, so the dataset can be filled again by
			// the next query.
			theDataSet.Clear();		

		}  // End of private void GetEncodeRule_FLBH()		

		//读取“选项编号_选项名称”登记表
		private void FillDataSet_FLBH()
		{
			string szSQLString = "Select 选项编号, 选项名称 From 特征选项_选项编号 order by 选项编号";
			// 生成表“选项方式_选项编号_选项名称”
			theSqlSelectCommand.CommandText = szSQLString;
			theSqlDataAdapter.Fill(theDataSet, "选项方式_选项编号_选项名称");			
		}  // End of private void FillDataSet_FLBH()

		//生成树状图
		private void GenerateTree()
		{
			//将Nodes[0]的ID置空，进而确保选择不到Root
			TreeView.Nodes[0].ID = null;	
			
			Microsoft.Web.UI.WebControls.TreeNode myNode;
			// Each row becomes a node whose ID, NodeData and seriesID query value are all the
			// option code, and whose text is the code followed by the name.
			foreach(DataRow aRow in theDataSet.Tables["选项方式_选项编号_选项名称"].Rows)
			{
				myNode = new Microsoft.Web.UI.WebControls.TreeNode();
				myNode.ID = aRow["选项编号"].ToString();
				myNode.Text = aRow["选项编号"].ToString() + " " + aRow["选项名称"].ToString();
				myNode.NodeData = aRow["选项编号"].ToString();
				myNode.NavigateUrl = "reducecost_series_right.aspx?seriesID=" + aRow["选项编号"].ToString();

				InsertIntoTreeView(TreeView.Nodes[0], myNode);
			}
			theDataSet.Clear();
		}  // End of private void GenerateTree()

		private void InsertIntoTreeView(Microsoft.Web.UI.WebControls.TreeNode theRoot, Microsoft.Web.UI.WebControls.TreeNode newNode)
		{
			string szRootNodeID = "";
			int iDepthofMine;

			Microsoft.Web.UI.WebControls.TreeNode theAnswer = null;  //必须先初始化，才能作为ref参数传入FindNodeByID

			// Codes exactly as long as level 1 are top-level and go straight under the root.
			if(newNode.NodeData.ToString().Length == arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(newNode);
				return;
			}

			// The parent's code is this code cut to the cumulative length of the level above. With
			// rows [0,0], [2,2], [4,6], code 010203 is depth 2, so its parent is 01. Rows arrive
			// sorted by code, so a parent sorts before its children and is already in the tree.
			iDepthofMine = GetDepthofMine(newNode) - 1;
			szRootNodeID = newNode.NodeData.Substring(0, arrEncodeRule[iDepthofMine][1]);

			FindNodeByID(TreeView.Nodes[0], szRootNodeID, ref theAnswer);

			theAnswer.Nodes.Add(newNode);		
		}  // End of private void InsertIntoTreeView(TreeNode theRoot, TreeNode newNode)


		// 在theRoot下递归查找ID等于szID的节点，结果存入theAnswer
		private void FindNodeByID(Microsoft.Web.UI.WebControls.TreeNode theRoot, string szID, ref Microsoft.Web.UI.WebControls.TreeNode theAnswer)
		{
			// Searches the whole subtree depth-first and never stops early; children are checked
			// before their parent, and the last match visited wins.
			foreach(Microsoft.Web.UI.WebControls.TreeNode aNode in theRoot.Nodes)
			{
				FindNodeByID(aNode, szID, ref theAnswer);
				if(aNode.ID == szID)
				{
					theAnswer = aNode;
				}
			}
			return;
		}  // End of private void FindNodeByID()

		/// <summary>
		/// Returns the level whose cumulative length equals the node's ID length, or -1 if none
		/// does. It reads ID, so the caller must set ID first.
		/// </summary>
		private int GetDepthofMine(Microsoft.Web.UI.WebControls.TreeNode theNode)
		{
			for(int i=1; i<arrEncodeRule.Length; ++i)
			{
				if(theNode.ID.Length == arrEncodeRule[i][1])
				{
					return i;
				}
			}
			return -1;
		}
	}
}
