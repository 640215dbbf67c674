/*
 * Builds a checkbox tree of material numbers for a picker window and hands the checked ones back
 * through session state. On the first request it removes any earlier "costqueryMaterID" value,
 * loads the flag columns of every row in 物料档案_基本档案 into theDataSet, and adds one node per true
 * flag under the category node of the same ID, which must already exist in TreeView. On save it
 * walks the tree, collects checked leaves into treeChk and copies them into treeData. It then
 * stores that array, or null when nothing is checked, under "costqueryMaterID", sets
 * window.returnValue to "SubmitForm" and closes the window; exit only closes it.
 */
using System;
using System.Collections ;
using System.Data ;
using System.Web ;
using System.Web.SessionState ;
using System.Web.UI ;
using System.Web.UI.WebControls ;
using System.Web.UI.HtmlControls ;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.Web.UI.WebControls;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

namespace brametra.ProductData.StandardCost
{
	/// <summary>
	/// Web 窗体 costquery_MaterID_frame 的摘要说明。
	/// </summary>
	public class costquery_MaterID_frame : System.Web.UI.Page
	{
		/// <summary>
		/// The four commands and the adapter are tied to theSqlConnection by PrepareSqlOperation;
		/// only the select command is given text and used here.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
		protected System.Data.DataSet    theDataSet = new DataSet();

		protected Microsoft.Web.UI.WebControls.TreeView TreeView;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Filled with the NodeData of checked leaves by FindChecked and emptied after treeData is
		/// copied, in both save branches.
		/// </summary>
		protected System.Collections.ArrayList treeChk = new System.Collections.ArrayList();
		private string[] treeData;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a non-empty "uid" in the session the request is sent to the login page
			// before any data is loaded.
			if ( Session["uid"]==null || Session["uid"].ToString()=="" )
			{
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx" );
				Response.End();
			}

			//新的页面
			if(!IsPostBack)
			{
				// Removing the old selection first means that closing with the exit button leaves
				// no selection from an earlier visit in the session.
				Session.Remove("costqueryMaterID");

				// Order matters: Fill needs the adapter's SelectCommand set here, and FillTree
				// reads the "物料档案" table that FillDataSet creates. The tree is built only on the
				// first request, and the save handler reads it on a postback without rebuilding
				// it.
				this.PrepareSqlOperation();	//编程人员添加的部分，准备好几个用于查询、修改、新增和删除的SQLCommand对象
				this.FillDataSet();			//编程人员添加的部分，用相关SQLCommand对象填充在程序内部临时创建的数据集
				this.FillTree();			//填充树，表示可选择的物料编号        
			}
		}
		#region 杂项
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		
		#region 帮助方法
		//编程人员必须自己添加的部分		
		private void PrepareSqlOperation() 
		{
			theSqlSelectCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlDeleteCommand.Connection = theSqlConnection;
			theSqlUpdateCommand.Connection = theSqlConnection;
			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;
		}

		//编程人员必须自己添加的部分，用相关SQLCommand对象填充在程序内部临时创建的数据集
		private void FillDataSet() 
		{
			// The six flag columns after 物料编号 are the ones FillTree tests, each named like a
			// category node in the tree.
			this.theSqlSelectCommand.CommandText = "Select 物料编号,销售,采购,自制,外协,虚拟,耗用 From 物料档案_基本档案";

			// Fill opens the closed connection itself and closes it again, so no explicit Open is
			// needed.
			this.theSqlDataAdapter.Fill(theDataSet,"物料档案");

		}

		protected void FillTree()
		{
			//填充树，只有相关的物料编号
			TreeNode pCur;
			TreeNode pMeter ;
			// Each flag whose text is "true" in any letter case adds its own node, so a material
			// with both 销售 and 采购 set appears twice, once under each category; a null flag gives
			// "" and adds nothing.
			foreach (System.Data.DataRow theDataRow in theDataSet.Tables["物料档案"].Rows)
			{
				// pCur is only assigned when FindNodeByID finds a match, so the category nodes
				// must exist below TreeView.Nodes[0] or the following Add is called on null.
				pCur=null;
				if (theDataRow["销售"].ToString().ToLower()=="true")
				{
					pMeter = new TreeNode();
					pMeter.ID=theDataRow["物料编号"].ToString();
					pMeter.Text=theDataRow["物料编号"].ToString();
					pMeter.NodeData=theDataRow["物料编号"].ToString();
					pMeter.CheckBox=true;
					FindNodeByID(TreeView.Nodes[0],"销售",ref pCur);
					pCur.Nodes.Add(pMeter);
				}
				if (theDataRow["采购"].ToString().ToLower()=="true")
				{
					pMeter = new TreeNode();
					pMeter.ID=theDataRow["物料编号"].ToString();
					pMeter.Text=theDataRow["物料编号"].ToString();
					pMeter.NodeData=theDataRow["物料编号"].ToString();
					pMeter.CheckBox=true;
					FindNodeByID(TreeView.Nodes[0],"采购",ref pCur);
					pCur.Nodes.Add(pMeter);
				}
				if (theDataRow["自制"].ToString().ToLower()=="true")
				{
					pMeter = new TreeNode();
					pMeter.ID=theDataRow["物料编号"].ToString();
					pMeter.Text=theDataRow["物料编号"].ToString();
					pMeter.NodeData=theDataRow["物料编号"].ToString();
					pMeter.CheckBox=true;
					FindNodeByID(TreeView.Nodes[0],"自制",ref pCur);
					pCur.Nodes.Add(pMeter);
				}
				if (theDataRow["外协"].ToString().ToLower()=="true")
				{
					pMeter = new TreeNode();
					pMeter.ID=theDataRow["物料编号"].ToString();
					pMeter.Text=theDataRow["物料编号"].ToString();
					pMeter.NodeData=theDataRow["物料编号"].ToString();
					pMeter.CheckBox=true;
					FindNodeByID(TreeView.Nodes[0],"外协",ref pCur);
					pCur.Nodes.Add(pMeter);
				}
				if (theDataRow["虚拟"].ToString().ToLower()=="true")
				{
					pMeter = new TreeNode();
					pMeter.ID=theDataRow["物料编号"].ToString();
					pMeter.Text=theDataRow["物料编号"].ToString();
					pMeter.NodeData=theDataRow["物料编号"].ToString();
					pMeter.CheckBox=true;
					FindNodeByID(TreeView.Nodes[0],"虚拟",ref pCur);
					pCur.Nodes.Add(pMeter);
				}
				if (theDataRow["耗用"].ToString().ToLower()=="true")
				{
					pMeter = new TreeNode();
					pMeter.ID=theDataRow["物料编号"].ToString();
					pMeter.Text=theDataRow["物料编号"].ToString();
					pMeter.NodeData=theDataRow["物料编号"].ToString();
					pMeter.CheckBox=true;
					FindNodeByID(TreeView.Nodes[0],"耗用",ref pCur);
					pCur.Nodes.Add(pMeter);
				}
			}
			// The rows are no longer needed once every node carries its material number as its own
			// strings.
			theDataSet.Clear();
		}

		//编程人员添加的部分
		//用于定位指定ID的结点对象
		private void FindNodeByID(TreeNode theRoot,string szID,ref TreeNode theAnswer)
		{
			// Depth-first search with no early exit: children are searched before the node itself,
			// and every match overwrites theAnswer, so the last match visited is the one returned.
			foreach (TreeNode tn in theRoot.Nodes)
			{
				//遍历全部有孩子的节点
				FindNodeByID(tn,szID,ref theAnswer);
				if (tn.ID.ToString()==szID)
				{
					theAnswer = tn;
				}
			}
		}

		//编程人员添加的部分
		//查寻所有选中的结点
		protected void FindChecked(TreeNode theRoot)
		{
			// Only checked nodes without children are collected, so checking a category node adds
			// nothing by itself; a material checked under two categories is added twice.
			foreach (TreeNode tn in theRoot.Nodes)
			{
				//遍历全部有孩子的节点
				FindChecked(tn);

				if (tn.Nodes.Count==0 && tn.Checked)
				{
					treeChk.Add(tn.NodeData);
				}
			}
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The button is told apart by the sender's ToString text, e.g. "ToolbarButton -
			// btnSave".
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString() == "ToolbarButton - btnSave")
			{
				FindChecked(TreeView.Nodes[0]);
				treeData = new string[treeChk.Count];
				treeChk.CopyTo(treeData);

				// The two branches differ only in storing null instead of the array;
				// window.returnValue "SubmitForm" is the value the opener gets back from the
				// closed window.
				if (treeData.Length == 0)
				{
					Session.Add("costqueryMaterID", null);//没有选择，将Session设置为空
					treeChk.Clear();
					JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
					JSUtil.CloseWindow(this);
				}
				else
				{
					Session.Add("costqueryMaterID", treeData);
					treeChk.Clear();
					JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
					JSUtil.CloseWindow(this);
				}
			}
			
		}

	}
}
