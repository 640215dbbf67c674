/*
 * Shows the chart of accounts from 基础信息_会计科目 as a tree in a dialog, so the user can tick leaf
 * accounts and return them in Session["TreeData"]. The tree is built only on the first request.
 * GetEncodeRule_FLBH reads the per-level code lengths, FillDataSet_FLBH loads the accounts in code
 * order, and GenerateTree hangs each account under the node whose ID is its parent code prefix.
 * Leaf ticks from Session["CheckData"] are restored, with their ancestors expanded. On save, the
 * ticked leaf codes are collected into Session["TreeData"] and the client return value tells the
 * caller to submit its form.
 */
using System;
using System.Data;
using System.Collections;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;
using TreeView = Microsoft.Web.UI.WebControls.TreeView;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// Summary description for credence_tree_frame.
	/// </summary>
	public class credence_tree_frame : System.Web.UI.Page
	{

		protected TreeView TreeView;
		/// <summary>
		/// Row i holds the code length of level i in [i][0] and the total code length up to and
		/// including level i in [i][1]. Row 0 is all zeros.
		/// </summary>
		protected int[][] arrEncodeRule;
		protected Toolbar Toolbar1;

		protected SqlCommand    theSqlSelectCommand  = new SqlCommand();
		protected SqlCommand    theSqlInsertCommand  = new SqlCommand();
		protected SqlCommand    theSqlDeleteCommand  = new SqlCommand();
		protected SqlCommand    theSqlUpdateCommand  = new SqlCommand();
		protected SqlConnection theSqlConnection     = new SqlConnection();
		protected SqlDataAdapter    theSqlDataAdapter = new SqlDataAdapter();

		protected System.Data.DataSet theDataSet = new DataSet();

		/// <summary>
		/// Collects the codes of the ticked leaves during a save. It is emptied after they are
		/// copied out.
		/// </summary>
		protected System.Collections.ArrayList treeChk = new System.Collections.ArrayList();
		protected string[] treeData;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if(!IsPostBack)
			{
				// A stale result from an earlier use of the dialog is dropped before the tree is
				// rebuilt.
				Session.Remove("TreeData");

				// The order of these calls is required. The commands need a connection before
				// Fill, and the level lengths must exist before GenerateTree places nodes.
				PrepareSqlOperation();
                GetEncodeRule_FLBH();
				FillDataSet_FLBH();
				GenerateTree();
				// Only leaves get checkboxes, so only leaf accounts can be ticked.
				AddChk( TreeView.Nodes[0] );
				if(Session["CheckData"]!=null)
				{
					SaveChk(TreeView.Nodes[0]);
					Session.Remove("CheckData");
				}
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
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
		/// The rule string has one digit per level. For the string "422", the rows become {0,0},
		/// {4,4}, {2,6} and {2,8}, so level-3 codes are 8 characters long and their parents are 6
		/// characters long.
		/// </summary>
		private void GetEncodeRule_FLBH()
		{
			string strEncodeRule = "";

			theSqlSelectCommand.CommandText = "Select 设置值 From 系统数据_参数规则 Where (参数编号='124')";

			theSqlDataAdapter.Fill(theDataSet, "科目编码级次");
			strEncodeRule = theDataSet.Tables["科目编码级次"].Rows[0][0].ToString();

			arrEncodeRule = new int[strEncodeRule.Length+1][];
			for(int i=0; i<strEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i] = new int[2];
			}

			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;

			for(int i=1; i< strEncodeRule.Length+1; i++)
			{
				// Subtracting 48 turns a digit character into its value. For example, '4' gives 4.
				arrEncodeRule[i][0] = strEncodeRule[i-1] - 48; //ASCII code for '0'
				arrEncodeRule[i][1] = arrEncodeRule[i-1][1] + arrEncodeRule[i][0];
			}

			// The rows are cleared so the shared DataSet does not keep this lookup when the
			// accounts are loaded next.
			theDataSet.Clear();
		}


			private void FillDataSet_FLBH()
			{
				// Ordering by code puts every parent before its children, because a parent code is
				// a prefix of the child code. InsertIntoTreeView depends on this order.
				theSqlSelectCommand.CommandText = "Select 科目编码, 科目名称 From 基础信息_会计科目 order by 科目编码";
			
				this.theSqlDataAdapter.Fill(this.theDataSet, "会计科目_科目编码_科目名称"); 
			}


			private void GenerateTree()
			{
				// Clearing the root's ID keeps the root from matching any account code in
				// FindNodeByID.
				TreeView.Nodes[0].ID = null;
			
				foreach (DataRow dr in theDataSet.Tables["会计科目_科目编码_科目名称"].Rows)
				{
					TreeNode newNode = new TreeNode();
					newNode.ID = dr["科目编码"].ToString();
					newNode.Text = dr["科目编码"].ToString() + " " + dr["科目名称"].ToString();
					newNode.NodeData = dr["科目编码"].ToString();
                
					InsertIntoTreeView(TreeView.Nodes[0], newNode);
				}
				theDataSet.Clear();
			}

			private void InsertIntoTreeView(TreeNode theRoot, TreeNode newNode)
			{
				string szTemp="";
				int nDepth;
				TreeNode tempNode = null;

				// A code whose length equals the level-1 length becomes a direct child of the
				// root.
				if(newNode.NodeData.ToString().Length == arrEncodeRule[1][1]) // 第一级
				{
					theRoot.Nodes.Add(newNode);
					return;
				}
				else
				{
					// For a deeper code, the parent is the node whose ID is the code's prefix of
					// the previous level's total length. For example, with the rule "422",
					// "10010203" is level 3 and its parent is "100102".
					nDepth = GetDepthofMine(newNode) - 1;
					szTemp = newNode.NodeData.Substring(0, arrEncodeRule[nDepth][1]);
					FindNodeByID(TreeView.Nodes[0], szTemp, ref tempNode);
					// If no parent node exists, the account is not added to the tree.
					if(tempNode!=null)
					{
						tempNode.Nodes.Add(newNode);
					}
					return;
				}
			}

			/// <summary>
			/// Walks the whole subtree with no early exit. Children are visited before their
			/// parent, and a later match overwrites an earlier one, so with duplicate IDs the last
			/// one visited is returned.
			/// </summary>
			private void FindNodeByID(TreeNode theRoot, string szID, ref TreeNode theAnswer)
			{
				foreach(TreeNode tTN in theRoot.Nodes) //利用foreach在数据"堆"中查找
				{
					FindNodeByID(tTN, szID, ref theAnswer);
					if(tTN.ID == szID)
					{
						theAnswer = tTN;
					}
				}
			}
	
			/// <summary>
			/// Returns the level whose total length equals the node ID's length, or -1 when no
			/// level matches.
			/// </summary>
			private int GetDepthofMine(TreeNode theNode)
			{
				for(int i=1; i<arrEncodeRule.Length; i++)
				{
					if(theNode.ID.Length == arrEncodeRule[i][1])
					{
						return i;
					}
				}
				return -1;
			}

		/// <summary>
		/// Collects the NodeData of ticked leaves into treeChk. Ticks on inner nodes are ignored.
		/// </summary>
		protected void AddSession(TreeNode theRoot)
		{
			foreach(TreeNode tTN in theRoot.Nodes)
			{
				AddSession(tTN);
				if(tTN.Nodes.Count==0)//如果是末端节点
				{
					if(tTN.Checked)
					{
						treeChk.Add(tTN.NodeData);
					}
				}
			}
		}

		protected void AddChk(TreeNode theRoot)
		{
			foreach(TreeNode tTN in theRoot.Nodes)
			{
				AddChk(tTN);
				if(tTN.Nodes.Count==0)
				{
					tTN.CheckBox=true;
				}
			}
		}

		protected void SaveChk(TreeNode theRoot)
		{
			foreach(TreeNode tTN in theRoot.Nodes)
			{
				SaveChk(tTN);
				if(tTN.Nodes.Count==0)
				{
					// A leaf is ticked when its code appears in the stored array, and then its
					// ancestors are expanded so the tick is visible.
					foreach(string tTS in (string[])Session["CheckData"])
					{
						if(tTN.NodeData == tTS)
						{
							tTN.Checked=true;
							FindParent(tTN);
						}
					}
				}
			}
		}

		/// <summary>
		/// Expands each ancestor of the node, stopping at the node whose index is "0", so the top
		/// node itself is not expanded here.
		/// </summary>
		protected void FindParent(TreeNode theNode)
		{
			TreeNode tTN = new TreeNode();
			tTN=(TreeNode)theNode.Parent;
			if(tTN.GetNodeIndex()=="0")
				return;
			tTN.Expanded=true;
			FindParent(tTN);
		}


		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if( sender.ToString() == "ToolbarButton - btnExit" ) //退出
			{
				JSUtil.CloseWindow(this);
				return;
			}

			if( sender.ToString() == "ToolbarButton - btnSave" ) //保存
			{
				// The tree is built only on the first request, so a save reads the nodes and ticks
				// the control holds on this postback.
				AddSession(TreeView.Nodes[0]);
				treeData = new string [treeChk.Count];
				treeChk.CopyTo(treeData);
				// With no ticks, TreeData is set to null, so the caller sees no selection rather
				// than an empty array. Both branches then tell the opener to submit its form and
				// close the dialog.
				if(treeData.Length==0)
				{
					Session.Add("TreeData", null);
					treeChk.Clear();
					JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
					JSUtil.CloseWindow(this);
				}
				else
				{
					Session.Add("TreeData", treeData);
					treeChk.Clear();
					JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
					JSUtil.CloseWindow(this);
				}
			}

		}
	}
}
