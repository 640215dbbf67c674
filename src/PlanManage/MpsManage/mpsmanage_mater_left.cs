/*
 * Builds a category tree and links each category to the right-hand material page. On the first
 * request it reads a level-length rule from 系统数据_参数规则, loads every category code ordered by code,
 * and hangs each one under the node whose code is its prefix at the previous level. The rule array
 * must be filled before the tree is built, since insertion measures every code against it. Each
 * node's link passes its code as materID, which the right-hand page uses as a category prefix
 * filter.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

namespace brametra.PlanManage.MpsManage
{
	public class mpsmanage_mater_left : System.Web.UI.Page
	{
	#region "web控件"
		protected Microsoft.Web.UI.WebControls.TreeView TreeView;
		#endregion

		/// <summary>
		/// All four commands share one connection, set up in PrepareSqlOperation; the adapter opens
		/// and closes that connection around each Fill when it is closed, so nothing here opens it
		/// by hand.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		protected DataSet theDataSet = new DataSet();

		/// <summary>
		/// Row i holds the length of level i at [0] and the total code length up to level i at [1];
		/// row 0 is all zeros.
		/// </summary>
		protected int[][] arrEncodeRule;
		protected string[] treeData;
		protected ArrayList treeChk = new ArrayList();

		private void Page_Load(object sender, System.EventArgs e)
		{
			PrepareSqlOperation();

			// The tree is built only on the first request; postbacks do not rebuild it.
			if (!IsPostBack) 
			{
				Session.Remove("TreeDataType");
				try
				{
					GetEncodeRule_FLBH();

					FillDataSet_FLBH(); 

					GenerateTree();
				}
				catch(Exception ee)
				{
					// Any failure in the three steps, such as a missing rule row or a database
					// error, is shown as a browser alert and the rest of Page_Load is skipped.
					JSUtil.Alert(this, ee.Message);
					return;
				}
			}

			((TreeNode)TreeView.Nodes[0]).NavigateUrl = "mpsmanage_mater_right.aspx?materID=" + ((BaseChildNode)TreeView.Nodes[0]).ID.ToString();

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
			theSqlConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theSqlSelectCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlDeleteCommand.Connection = theSqlConnection;
			theSqlUpdateCommand.Connection = theSqlConnection;

			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;
		}
		//得到分类编码规则
		private void GetEncodeRule_FLBH()
		{
			// Uses 设置值, falls back to 缺省值 when that is blank, and throws if both are blank; a
			// query with no row makes Rows[0] throw instead. Each character is read as a digit
			// giving one level's length, so the rule "223" yields rows (0,0), (2,2), (2,4), (3,7).
			string sZ = "";

			theSqlSelectCommand.CommandText = "Select 设置值,缺省值 From 系统数据_参数规则 Where (参数编号=116)";
			theSqlDataAdapter.Fill(theDataSet,"科目编码级次");

			if (theDataSet.Tables["科目编码级次"].Rows[0][0].ToString().Trim() != "")
			{
				sZ = theDataSet.Tables["科目编码级次"].Rows[0][0].ToString();
			}
			else
			{
				sZ = theDataSet.Tables["科目编码级次"].Rows[0][1].ToString();
			}
			if (sZ.Trim() == "")
			{
				throw new Exception("[系统数据_参数规则]表中无物料分类的编码设置,请和管理员联系.");
			}
			
			arrEncodeRule = new int[sZ.Length + 1][];
			for (int i = 0; i < sZ.Length + 1; i++)
			{
				arrEncodeRule[i] = new int[2];
			}

			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;
			for (int i = 1; i < sZ.Length + 1; i++)
			{
				arrEncodeRule[i][0] = sZ[i-1] - '0';
				arrEncodeRule[i][1] = arrEncodeRule[i-1][1] + arrEncodeRule[i][0];
			}

			// Clear removes the rows of every table in the dataset, so later fills start empty.
			theDataSet.Clear();            
		}


		//Procedure FillDataSet_FLBH
		private void FillDataSet_FLBH()
		{
			theSqlSelectCommand.CommandText = "Select 分类编号, 分类名称 From 物料档案_物料分类 order by 分类编号";
			theSqlDataAdapter.Fill(theDataSet,"物料档案_物料分类");
			
		}

		//Procedure GenerateTree
		private void GenerateTree()
		{
			((BaseChildNode)TreeView.Nodes[0]).ID = null; 
			TreeNode newNode;
			// Rows arrive ordered by code, so a parent comes before its children; a child whose
			// parent is missing finds no parent node and is silently dropped.
			foreach (DataRow dr in theDataSet.Tables["物料档案_物料分类"].Rows)
			{
				// ID and NodeData hold the bare code, which InsertIntoTreeView measures and
				// FindNodeByID matches; only Text adds the name.
				newNode = new TreeNode();
				((BaseChildNode)newNode).ID = dr["分类编号"].ToString();
				newNode.Text = dr["分类编号"].ToString() + " " + dr["分类名称"].ToString();
				newNode.NodeData = dr["分类编号"].ToString();
				newNode.NavigateUrl = "mpsmanage_mater_right.aspx?materID=" + dr["分类编号"].ToString();

				InsertIntoTreeView(TreeView.Nodes[0], newNode);
			}

			theDataSet.Clear();
		}


		//Procedure InsertIntoTreeView
		private void InsertIntoTreeView(TreeNode theRoot, TreeNode newNode)
		{
			// A code as long as the first level's total goes straight under the root. Otherwise
			// its level comes from its length, and its parent code is its prefix at the previous
			// level's total: with rule "223", code "0102" is level 2, so its parent is "01".
			string sParentID;
			int nParentDepth;
			TreeNode theParentNode = null;

			if (newNode.NodeData.ToString().Length == arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(newNode);
				return;
			}

			// GetDepthofMine returns -1 for a code whose length matches no level; such a node is
			// dropped.
			nParentDepth = GetDepthofMine(newNode) - 1;
			if (nParentDepth < 0)
			{
				return;
			}
			sParentID = newNode.NodeData.Substring(0, arrEncodeRule[nParentDepth][1]);
			FindNodeByID(TreeView.Nodes[0], sParentID, ref theParentNode);
			if (theParentNode != null)
			{
				theParentNode.Nodes.Add(newNode);
			}
		}

		/// <summary>
		/// Walks the whole subtree depth-first, checking a node's children before the node itself;
		/// every match overwrites theAnswer, so with duplicate codes the last one visited wins, and
		/// no match leaves it unchanged.
		/// </summary>
		private void FindNodeByID(TreeNode theRoot, string szID, ref TreeNode theAnswer)
		{
			foreach(TreeNode nd in theRoot.Nodes)
			{
				FindNodeByID(nd, szID, ref theAnswer);

				if (((BaseChildNode)nd).ID == szID)
				{
					theAnswer = nd;
				}
			}
		}

		private int GetDepthofMine(TreeNode theNode)
		{
			for(int i = 1;i < arrEncodeRule.Length;i++)
			{
				if (((BaseChildNode)theNode).ID.Length == arrEncodeRule[i][1])
				{
					return i;
				}
			}

			return -1;			
		}
		//保存被选的类项
		protected void AddChk(TreeNode theRoot)
		{
			// Visits children before their parent and stores each checked node's text under
			// TreeDataType; every store replaces the previous one, so only the last checked node
			// visited remains.
			foreach (TreeNode nd in theRoot.Nodes)
			{
				AddChk(nd);
				if (nd.Checked == true)
				{
					Session.Add("TreeDataType",nd.Text.Trim());
				}

			}			
		}
	}
}
