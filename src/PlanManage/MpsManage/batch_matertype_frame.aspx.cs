/*
 * Shows material categories as a checkbox tree and returns the checked category to the window that
 * opened this one. On the first request it reads the code-level rule into arrEncodeRule, loads the
 * categories ordered by code, and nests each one under the node whose code is its prefix. A check
 * event reloads the rule, because arrEncodeRule is not kept between requests. It then stores the
 * checked node's text in the session, split at the checked level's code length, and closes the
 * window. Every query shares one connection and theDataSet, which is cleared after each use.
 */
namespace brametra.PlanManage.MpsManage {
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.Collections;

	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

	public class batch_matertype_frame : System.Web.UI.Page {
	
		

		#region 自动生成的代码
		protected SqlCommand theSqlSelectCommand = new SqlCommand();
		protected SqlCommand theSqlInsertCommand = new SqlCommand();
		protected SqlCommand theSqlDeleteCommand = new SqlCommand();
		protected SqlCommand theSqlUpdateCommand = new SqlCommand();
		protected SqlConnection theSqlConnection = new SqlConnection();
		protected SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();

		protected DataSet theDataSet = new DataSet();

		/// <summary>
		/// Row 0 is {0,0}; row i holds {segment length of level i, total code length through level
		/// i}. For the rule "223" the rows are [0,0],[2,2],[2,4],[3,7].
		/// </summary>
		protected int[][] arrEncodeRule;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected string[] treeData;
		protected Microsoft.Web.UI.WebControls.TreeView TreeView;
		protected ArrayList treeChk =new ArrayList();

		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs on every request, postbacks included, because the page object and its commands
			// are created anew each time.
			PrepareSqlOperation();
			if (!IsPostBack)
			{
				// Clears any selection left from an earlier visit before a new one is made.
				Session.Remove("TreeDataType");
				try
				{					
					GetEncodeRule_FLBH();//取分类编号级次
					FillDataSet_FLBH();//取物料分类数据
					GenerateTree();//生成树						
				}
				catch(Exception ex)
				{
					// Any failure, such as a missing rule or a database error, becomes a browser
					// alert, and the tree may be left partly built.
					JSUtil.Alert(this, ex.Message);
				}
			}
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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.TreeView.Check += new Microsoft.Web.UI.WebControls.ClickEventHandler(this.TreeView_Check);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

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

		private void GetEncodeRule_FLBH()
		{
			string strBmgz="";
			int i;
			// Uses 设置值 when it is not blank and otherwise falls back to 缺省值. If no row comes back,
			// Rows[0] throws.
			theSqlSelectCommand.CommandText="Select 设置值,缺省值 From 系统数据_参数规则 Where (参数编号=116)";
			theSqlDataAdapter.Fill(theDataSet,"科目编码级次");
			if(theDataSet.Tables["科目编码级次"].Rows[0][0].ToString().Trim()!="")
			{
				strBmgz=theDataSet.Tables["科目编码级次"].Rows[0][0].ToString();
			}
			else
			{
				strBmgz=theDataSet.Tables["科目编码级次"].Rows[0][1].ToString();
			}
			if(strBmgz.Trim()=="")
			{
				throw(new Exception("[系统数据_参数规则]表中无物料分类的编码设置,请和管理员联系."));
			}		
			arrEncodeRule=new int[strBmgz.Length+1][];
			for(i=0;i<strBmgz.Length+1;i++)
			{
				arrEncodeRule[i]=new int[2];
			}
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			for(i=1;i<strBmgz.Length+1;i++)
			{
				// Subtracting 48 turns a digit character into its value. For example, '3' becomes
				// 3, and the running total is added to it.
				arrEncodeRule[i][0]=strBmgz[i-1]-48;
				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}		
			// Removes the rows but keeps the tables, so theDataSet can take the next Fill.
			theDataSet.Clear();
		}

	
		private void FillDataSet_FLBH()
		{
			theSqlSelectCommand.CommandText="Select 分类编号, 分类名称 From 物料档案_物料分类 order by 分类编号";
			theSqlDataAdapter.Fill(theDataSet,"物料档案_物料分类");			
		}

		private void GenerateTree()
		{		
			TreeView.Nodes[0].ID=null;
			TreeNode theNode;
			// Rows come ordered by code, so a parent is in the tree before its children. A child
			// whose parent is not found is silently dropped.
			foreach(DataRow theRow in theDataSet.Tables["物料档案_物料分类"].Rows)
			{
				theNode=new TreeNode();
				theNode.ID=theRow["分类编号"].ToString();
				theNode.Text=theRow["分类编号"].ToString()+" "+theRow["分类名称"].ToString();
				theNode.NodeData=theRow["分类编号"].ToString();
				theNode.CheckBox=true;
				InsertIntoTreeView(TreeView.Nodes[0],theNode);
			}		
			theDataSet.Clear();
		}


		private void InsertIntoTreeView(TreeNode theRoot,TreeNode newNode)
		{
			string szParentID="";
			int iDepth;
			TreeNode theParentNode=null;
			// A code as long as the first level goes straight under the root.
			if(newNode.NodeData.ToString().Length==arrEncodeRule[1][1])
			{	
				theRoot.Nodes.Add(newNode);
				return;
			}
			// With the rule "223", the code "0102" has length 4, which is level 2. So iDepth is 1,
			// the parent prefix length is 2, and the parent ID is "01". A length that matches no
			// level gives -2, and the node is dropped.
			iDepth=GetDepthofMine(newNode)-1;
			if(iDepth<0)
				return;
			szParentID=newNode.NodeData.Substring(0,arrEncodeRule[iDepth][1]);
			FindNodeByID(TreeView.Nodes[0],szParentID,ref theParentNode);
			if(theParentNode!=null)
				theParentNode.Nodes.Add(newNode);
		}

		/// <summary>
		/// Searches the whole subtree depth-first and does not stop at the first match. If IDs
		/// repeat, the last match in visiting order is returned.
		/// </summary>
		private void FindNodeByID(TreeNode theRoot,string szID,ref TreeNode theAnswer)
		{
			foreach(TreeNode theSubNode in theRoot.Nodes)
			{
				FindNodeByID(theSubNode,szID,ref theAnswer);
				if(theSubNode.ID==szID)
					theAnswer=theSubNode;
			}
		}

		private int GetDepthofMine(TreeNode theNode)
		{
			int i=0;
			for(i=1;i<arrEncodeRule.Length;i++)
			{
				if(theNode.ID.Length==arrEncodeRule[i][1])
					return i;
			}
			return -1;
		}
		
		/// <summary>
		/// Visits children before their parent. Session.Add replaces the existing key, so only the
		/// last checked node found in this order is kept.
		/// </summary>
		protected void AddChk(TreeNode theRoot)
		{
			foreach(TreeNode theNode in theRoot.Nodes)
			{
				AddChk(theNode);
				if(theNode.Checked==true)
				{
					Session.Add("TreeDataType",theNode.Text.Trim());
				}
			}		
		}

		private void TreeView_Check(object sender, Microsoft.Web.UI.WebControls.TreeViewClickEventArgs e)
		{
			string[] arrTypeCode=new string[2];
			// The number of dot-separated parts in e.Node, minus one, is used as the level index
			// into arrEncodeRule.
			string s=e.Node.ToString();
			string[] str=s.Split('.');
			GetEncodeRule_FLBH();
			AddChk(TreeView.Nodes[0]);

			if(Session["TreeDataType"]!=null)
			{
				// With the text "0102 Bolts" at level 2 (length 4), [0] becomes "0102" and [1]
				// becomes " Bolts". The array then replaces the string under the same key.
				arrTypeCode[0]=Session["TreeDataType"].ToString().Substring(0,arrEncodeRule[str.Length-1][1]);
				arrTypeCode[1]=Session["TreeDataType"].ToString().Remove(0,arrEncodeRule[str.Length-1][1]);
				Session.Add("TreeDataType",arrTypeCode);
			}
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
			JSUtil.CloseWindow(this);
		}
	}
}
