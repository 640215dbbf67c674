/*
 * Builds a tree of material categories. On first load it reads a level-length rule string from
 * 系统数据_参数规则 and loads every 分类编号 and 分类名称 row ordered by code. It then nests each code under the
 * node whose code is its prefix one level shorter. Ordering by code puts a prefix before every
 * longer code that starts with it, so a parent node exists before its children are placed. Every
 * query uses one connection and adapter prepared by PrepareSqlOperation, and theDataSet is cleared
 * after each step.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;
using TreeView = Microsoft.Web.UI.WebControls.TreeView;

namespace brametra.PlanManage.MrpSource
{
	/// <summary>
	/// mater01 的摘要说明。
	/// </summary>
	public class mater01 : System.Web.UI.Page
	{
		/// <summary>
		/// These commands all use theSqlConnection and are attached to theSqlDataAdapter by
		/// PrepareSqlOperation; Fill opens and closes the connection itself.
		/// </summary>
		protected SqlCommand theSqlSelectCommand = new SqlCommand();
		protected SqlCommand theSqlInsertCommand = new SqlCommand();
		protected SqlCommand theSqlDeleteCommand = new SqlCommand();
		protected SqlCommand theSqlUpdateCommand = new SqlCommand();
		protected SqlConnection theSqlConnection = new SqlConnection();
		protected SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
		protected DataSet theDataSet = new DataSet();

		/// <summary>
		/// Holds one row per level plus a zero row: [k][0] is the code length added at level k, and
		/// [k][1] is the total code length through level k. For the rule "233" the rows are {0,0},
		/// {2,2}, {3,5} and {3,8}.
		/// </summary>
		protected int[][] arrEncodeRule;
		protected ArrayList treeChk = new ArrayList();
		protected Microsoft.Web.UI.WebControls.TreeView TreeView;
		protected string[] treeData;

		private void Page_Load(object sender, System.EventArgs e)
		{
			PrepareSqlOperation();
			if (!this.IsPostBack)
			{
				// Drops the TreeDataType value that AddChk stores, so a fresh visit starts with
				// none.
				Session.Remove("TreeDataType");

				// The steps must run in this order: GenerateTree needs arrEncodeRule to place
				// nodes and needs the rows that FillDataSet_FLBH loaded.
				try
				{
					//取物料分类的编码级次.
					GetEncodeRule_FLBH();

					//准备TreeView需要的数据
					FillDataSet_FLBH();

					//产生树
					this.GenerateTree();
				}
				catch (Exception err)
				{
					// On failure, for example a blank rule, the message is shown and the root link
					// assignment below is skipped.
					JSUtil.Alert(this,err.Message);
					return;
				}
				
			}
		// Runs on every request, postbacks included, giving the root node a mater02.aspx link
		// built from its ID.
		this.TreeView.Nodes[0].NavigateUrl = "mater02.aspx?materID=" + this.TreeView.Nodes[0].ID.ToString();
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

		/// <summary>
		/// 取物料分类的编码级次.
		/// </summary>
		private void GetEncodeRule_FLBH()
		{   
			
			string tempFormat="";
			//取出级次规则
			
			theSqlSelectCommand.CommandText = "Select 设置值,缺省值 From 系统数据_参数规则 Where (参数编号=116)";
			theSqlDataAdapter.Fill(theDataSet,"科目编码级次");
			// Uses 设置值 when it is not blank, otherwise 缺省值; Rows[0] requires the query to return
			// at least one row.
			if (theDataSet.Tables["科目编码级次"].Rows[0][0].ToString().Trim()!="")
			{
				tempFormat = theDataSet.Tables["科目编码级次"].Rows[0][0].ToString();
			}
			else
			{
				tempFormat = theDataSet.Tables["科目编码级次"].Rows[0][1].ToString();
			}
			if (tempFormat.Trim() == "")
			{
				throw new Exception("[系统数据_参数规则]表中无物料分类的编码设置,请和管理员联系.");
			}
			// The extra row lets index 0 hold the zero base that level 1's running total builds
			// on.
			arrEncodeRule = new int[tempFormat.Length+1][];
			for(int i=0;i<tempFormat.Length+1;i++)
			{
				arrEncodeRule[i] = new int[2];
			}


			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;

			for(int k=1;k<tempFormat.Length+1;k++)
			{
				// Each character is a digit giving one level's length: '3' has code 51, and 51 -
				// 48 = 3.
				arrEncodeRule[k][0] = (int)tempFormat[k-1]-48;
				arrEncodeRule[k][1] = arrEncodeRule[k-1][1] + arrEncodeRule[k][0];
			}
			// Clears the rows so the category table filled next does not sit beside the rule data.
			theDataSet.Clear();
		}

		private void FillDataSet_FLBH()
		{
			theSqlSelectCommand.CommandText = "Select 分类编号, 分类名称 From 物料档案_物料分类 order by 分类编号";
			theSqlDataAdapter.Fill(theDataSet, "物料档案_物料分类");
		}

		private void GenerateTree()
		{
			this.TreeView.Nodes[0].ID = null;
			foreach (DataRow theRow in theDataSet.Tables["物料档案_物料分类"].Rows)
			{
				TreeNode newNode = new TreeNode();
				newNode.ID = theRow["分类编号"].ToString();
				// Shows the code, a space and the name.
				newNode.Text = theRow["分类编号"].ToString() + " " + theRow["分类名称"].ToString();
				newNode.NodeData = theRow["分类编号"].ToString();
				newNode.NavigateUrl = "mater02.aspx?materID=" + theRow["分类编号"].ToString();

				this.InsertIntoTreeView(this.TreeView.Nodes[0],newNode);
			}
			theDataSet.Clear();
		}
		
		private void InsertIntoTreeView(TreeNode theRoot,TreeNode newNode)
		{
			string theParent = "";
			int theDepth;
			TreeNode tempTn = null;
			// A code whose length equals the level 1 total (2 for rule "233") goes straight under
			// the root.
			if (newNode.NodeData.ToString().Length == arrEncodeRule[1][1])			// 如果是第一级编码
			{
				theRoot.Nodes.Add(newNode);										// 节点串起来
				return ;
			}

			// The parent code is this code's prefix of the length one level up: with rule "233",
			// "12345" has parent "12". A length matching no level gives -1 - 1 = -2, and the
			// node is dropped.
			theDepth = GetDepthofMine(newNode)-1;
			if(theDepth<0) return;
			theParent = newNode.NodeData.Substring(0,arrEncodeRule[theDepth][1]);

			FindNodeByID(this.TreeView.Nodes[0],theParent,ref tempTn);			// 得到ID为theParent的节点
			// If no node carries the parent code, the new node is not added to the tree at all.
			if (tempTn != null)
			{
				tempTn.Nodes.Add(newNode);
			}
		}

		/// <summary>
		/// Searches all descendants depth-first. When several nodes share szID, the last one
		/// visited wins; if none match, theAnswer stays as passed in.
		/// </summary>
		private void FindNodeByID(TreeNode theRoot,string szID,ref TreeNode theAnswer)
		{
			foreach (TreeNode tn in theRoot.Nodes)
			{
				this.FindNodeByID(tn,szID,ref theAnswer);
				if (tn.ID == szID)
				{
					theAnswer = tn;
				}
			}		
		}
		
		private int GetDepthofMine(TreeNode theNode)
		{
			// Starts at 1 to skip the zero row, and returns the first level whose total length
			// equals the ID's length.
			for(int i=1;i<arrEncodeRule.Length;i++)
			{
				if (theNode.ID.Length == arrEncodeRule[i][1])
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Walks the tree depth-first and stores each checked node's text under TreeDataType;
		/// Session.Add overwrites the key, so the last checked node visited is the one kept.
		/// </summary>
		protected void AddChk(TreeNode theRoot)
		{
			foreach (TreeNode tn in theRoot.Nodes)
			{
				this.AddChk(tn);
				if (tn.Checked) Session.Add("TreeDataType",tn.Text.Trim());
			}
		}
	}
}
