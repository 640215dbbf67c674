/*
 * Builds a checkbox tree of material categories and passes the code of a checked node back through
 * the session. On first load it points every command at one connection and reads the level-length
 * rule for category codes. It then loads all categories ordered by code and hangs each one under
 * the node whose code is its prefix at the level above. arrEncodeRule must be filled before the
 * tree is built, because placement depends only on code lengths. Checking any box walks the tree,
 * stores a checked code in Session "thingNumber" and closes the window.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using DataTransformService ; 
using System.Xml.Xsl ;
using System.Xml.XPath ;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;
using TreeView = Microsoft.Web.UI.WebControls.TreeView;


namespace brametra.PlanManage.MpsManage
{
	/// <summary>
	/// parameter_matertype_frame 的摘要说明。
	/// </summary>
	public class parameter_matertype_frame : System.Web.UI.Page
	{
		protected SqlCommand theSqlSelectCommand = new SqlCommand();
		protected SqlCommand theSqlInsertCommand = new SqlCommand();
		protected SqlCommand theSqlDeleteCommand = new SqlCommand();
		protected SqlCommand theSqlUpdateCommand = new SqlCommand();
		protected SqlConnection theSqlConnection = new SqlConnection();
		protected SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
		protected DataSet theDataSet = new DataSet();
		protected Microsoft.Web.UI.WebControls.TreeView TreeView;
		protected ArrayList treeChk = new ArrayList();
		/// <summary>
		/// Row j holds the segment length of level j in [j][0] and the total code length up to that
		/// level in [j][1]; row 0 is all zeros so that level 1 can be summed from it.
		/// </summary>
		protected int[][] arrEncodeRule;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected string[] treeData;

		private void Page_Load(object sender, System.EventArgs e)
		{

			if( ! IsPostBack )
			{
				Session.Remove("TreeData");
				try
				{
					// The calls must run in this order: the commands need the connection, and
					// GenerateTree needs both the rule and the filled category table. Any
					// exception, including a missing rule, is shown as an alert.
					PrepareSqlOperation();
					GetEncodeRule_FLBH();

					FillDataSet_FLBH(); 				
					// 生成树结构
					GenerateTree(); 
				}
				catch(Exception Ecp)
				{
					JSUtil.Alert(this, Ecp.Message);
				}
			}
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
			this.TreeView.Check += new Microsoft.Web.UI.WebControls.ClickEventHandler(this.TreeView_Check);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
        void PrepareSqlOperation()
        {
 
						
			// The four commands and the adapter share this one connection; Fill opens it and
			// closes it again when it finds it closed.
			theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

			theSqlSelectCommand.Connection = theSqlConnection ;
			theSqlInsertCommand.Connection = theSqlConnection ;
			theSqlDeleteCommand.Connection = theSqlConnection ;
			theSqlUpdateCommand.Connection = theSqlConnection ;
 
			theSqlDataAdapter.SelectCommand = theSqlSelectCommand ;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand ;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand ;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;
		}


		void GetEncodeRule_FLBH()
		{
			string szWLFLFormat="";

			//Set up SQLCommand object for 1st Query
			theSqlSelectCommand.CommandText = "Select 设置值,缺省值 From 系统数据_参数规则 Where (参数编号=116)" ; 

			// Column 设置值 of row 0 is used when it is not blank, otherwise column 缺省值; a result
			// with no row at all makes Rows[0] throw, which Page_Load turns into an alert.
			theSqlDataAdapter.Fill(theDataSet,"科目编码级次");
			if( theDataSet.Tables["科目编码级次"].Rows[0][0].ToString().Trim()!= "")
			{
				szWLFLFormat=theDataSet.Tables["科目编码级次"].Rows[0][0].ToString();
			}
			else
			{
				szWLFLFormat=theDataSet.Tables["科目编码级次"].Rows[0][1].ToString();
			}

			if(szWLFLFormat.Trim()=="")
			{
				throw new Exception("[系统数据_参数规则]表中无物料分类的编码设置,请和管理员联系.");
			}

			arrEncodeRule=new int[szWLFLFormat.Length+1][];
			for(int j=0;j<szWLFLFormat.Length+1;j++)
			{
				arrEncodeRule[j]=new int[2];
			}
			arrEncodeRule[0][0]=0;            //0 用来标记初始
			arrEncodeRule[0][1]=0;            //0 用来标记初始

			// Each character is read as one digit. For "2233" the rows become
			// {0,0},{2,2},{2,4},{3,7},{3,10}, so a 7-character code is at level 3 and its parent
			// is its first 4 characters.
			for(int j=1;j<szWLFLFormat.Length+1;j++)
			{
				arrEncodeRule[j][0]=(int)(szWLFLFormat[j-1]-'0');
				arrEncodeRule[j][1]=arrEncodeRule[j-1][1]+arrEncodeRule[j][0];
			}

			// Clear empties the rows of every table in the shared DataSet so the next Fill starts
			// empty.
			theDataSet.Clear();
		}
		void FillDataSet_FLBH()
		{
			//Set up SQLCommand object for 2nd Query
			theSqlSelectCommand.CommandText = "Select 分类编号, 分类名称 From 物料档案_物料分类 order by 分类编号" ; 
			
			// Ordering by code puts each code before the longer codes it prefixes, so a parent is
			// already in the tree when its children are inserted.
			theSqlDataAdapter.Fill(theDataSet,"物料档案_物料分类");
			
		}

		private void GenerateTree()
		{
			// The root node comes from the page markup; FindNodeByID never compares the root it
			// starts from, only its descendants.
			TreeView.Nodes[0].ID = null; 

			// 大类信息放入树结点生成树,变类树的根结点为"X"。
			TreeNode theTree;
			foreach(DataRow theRow in theDataSet.Tables["物料档案_物料分类"].Rows)
			{
				theTree = new TreeNode(); 
				theTree.ID = theRow["分类编号"].ToString();
				// Text shows the code and the name, while NodeData keeps the bare code that
				// InsertIntoTreeView cuts prefixes from.
				theTree.Text=theRow["分类编号"].ToString()+" "+theRow["分类名称"].ToString();
				theTree.NodeData =theRow["分类编号"].ToString(); 
				theTree.CheckBox = true;

				// 按照大类编码插入树节点
				InsertIntoTreeView(TreeView.Nodes[0],theTree);
			}
			theDataSet.Clear(); 
		}

		private void InsertIntoTreeView(TreeNode theRoot,TreeNode newNode)
		{
			//从当前节点的编码出发,逐渐缩减后缀(一个数位),直到找到对应的父节点.
			// theRoot用来接受node的地址信息
			string szParentNodeID="";
			int    iDepth=0;
			TreeNode theRootTemp=null;

			// A code whose length equals the level-1 total goes straight under the root.
			if (  newNode.NodeData.ToString().Length==arrEncodeRule[1][1])
			{
				// 如果是第1级,直接放置在树的第1级
				theRoot.Nodes.Add(newNode);
				return;
			}
			
			// iDepth is the parent's level; a length that matches no level gives -1 from
			// GetDepthofMine, so iDepth becomes -2 and the node is not added.
			iDepth=GetDepthofMine(newNode)-1;
			if(iDepth<0)
				return;

			// 求出父节点的ID
			szParentNodeID   = newNode.NodeData.Substring(0,arrEncodeRule[iDepth][1]);
			// The parent is searched for in the whole tree; if it is not found the node stays out
			// of the tree.
			FindNodeByID(TreeView.Nodes[0],szParentNodeID,ref theRootTemp);
			// 将当前节点插入到父节点下
			if(theRootTemp!=null)
			{
				theRootTemp.Nodes.Add(newNode);
			}


		}

		/// <summary>
		/// Children are searched before their parent is compared, and every match overwrites
		/// theAnswer, so with duplicate IDs the last one visited wins; theAnswer keeps its passed
		/// value when nothing matches.
		/// </summary>
		private void FindNodeByID(TreeNode theRoot,string szID,ref TreeNode theAnswer)
		{
			//采用偏序遍历的顺序,国内先找,再判断根
			if(theRoot.Nodes != null)
			{
				foreach(TreeNode node in theRoot.Nodes)
				{
					FindNodeByID(node,szID, ref theAnswer);
					if(node.ID==szID)
					{
						theAnswer = node;
					}
				}
			}
		}

		/// <summary>
		/// Returns the first level, counting from 1, whose total length equals the ID's length, or
		/// -1 when none does.
		/// </summary>
		private int GetDepthofMine(TreeNode theNode)
		{
			// 计算当前节点应该在的深度
			int i=1;

			for(i=1;i<arrEncodeRule.Length;i++)
			{
				if(theNode.ID.Length==arrEncodeRule[i][1])
				{
					return i;
				}
			}
			return -1;
		}


		/// <summary>
		/// Post-order walk in which each checked node overwrites Session "thingNumber", so the last
		/// checked node visited remains and a checked parent beats its checked children; with
		/// nothing checked the key keeps any earlier value.
		/// </summary>
		protected void AddChk(TreeNode theRoot)
		{
			// 采用偏序
			if(theRoot.Nodes!=null)
			{
				foreach(TreeNode node in theRoot.Nodes)
				{
					AddChk(node);
					
					// 如果被打上了标记,才加入
				if(node.Checked==true)
				{
					Session.Add("thingNumber", node.ID.ToString());
				}
				}
			}

		}

		private void TreeView_Check(object sender, Microsoft.Web.UI.WebControls.TreeViewClickEventArgs e)
		{
			AddChk(TreeView.Nodes[0]);
			// The string is handed back to the opening window through window.returnValue before
			// the dialog closes.
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
			JSUtil.CloseWindow(this);
		}
	}
}
