/*
 * Builds a tree of material categories and reports the clicked category to the materpublic03
 * frame. On first load it reads the category coding rule and loads all categories in code order.
 * Each category goes under its parent, found by taking the code prefix that the rule gives for the
 * level above. All SQL goes through one shared adapter, command set, connection and DataSet, which
 * PrepareSqlOperation wires on every load.
 */
namespace brametra.PlanManage.MpsParameter 
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.Collections;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		materpublic02 的摘要说明。
	/// </summary>
	public class materpublic02 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView;

		#region 声明所使用到的对象
		protected SqlCommand theSqlSelectCommand		=new SqlCommand();
		protected SqlCommand theSqlInsertCommand		=new SqlCommand();
		protected SqlCommand theSqlDeleteCommand		=new SqlCommand();
		protected SqlCommand theSqlUpdateCommand		=new SqlCommand();
		protected SqlConnection theSqlConnection		=new SqlConnection();
		protected SqlDataAdapter theSqlDataAdapter		=new SqlDataAdapter();
		protected DataSet theDataSet					=new DataSet();
		/// <summary>
		/// Row i holds level i's own code length in [i][0] and the total code length up to level i
		/// in [i][1]; row 0 is all zero.
		/// </summary>
		protected int [][]arrEncodeRule;
		protected String [] treeData;
		protected ArrayList treeChk=new ArrayList();
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			PrepareSqlOperation();
			TreeView.AutoPostBack=true;
			// Attached on every load so the postback from a node click reaches the handler.
			TreeView.SelectedIndexChange += new Microsoft.Web.UI.WebControls.SelectEventHandler(this.TreeView_SelectedIndexChange);

			if(!this.IsPostBack)
			{
				// Resets the checked-category value that AddChk stores.
				Session.Remove("TreeDataType");
				try
				{
					GetEncodeRule_FLBH();
					FillDataSet_FLBH();
					GenerateTree();
				}
				catch(Exception e1)
				{
					// A missing coding rule or a failed query is shown as an alert and the tree is
					// not built.
					JSUtil.Alert(this,e1.Message);
				}
			}


		}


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

		#region Treeview响应
		private void TreeView_SelectedIndexChange(object sender, Microsoft.Web.UI.WebControls.TreeViewSelectEventArgs e)
		{
			// The node ID is the category code set in GenerateTree.
			string matID=((Microsoft.Web.UI.WebControls.TreeView)sender).GetNodeFromIndex(e.NewNode).ID;
			Session.Add("materpublic02_materid",matID);
			JSUtil.SubmitForm(this,"top.frames['frame03'].materpublic03");
		}
		#endregion


		#region 内部函数
		private void PrepareSqlOperation()
		{
			//准备Sql操作$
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
			//用来按级构造物料分类DataRelation$
			string strEncodeRule="";

			theSqlSelectCommand.CommandText="Select 设置值,缺省值 From 系统数据_参数规则 Where (参数编号=116)";//物料分类的编码方式$
			theSqlDataAdapter.Fill(theDataSet,"科目编码级次");

			// The setting value wins; the default column is used only when the setting is blank.
			// With no row at all, the index throws and Page_Load shows the message.
			if(theDataSet.Tables["科目编码级次"].Rows[0][0].ToString().Trim()!="")
			{
				strEncodeRule=theDataSet.Tables["科目编码级次"].Rows[0][0].ToString();
			}
			else
			{
				strEncodeRule=theDataSet.Tables["科目编码级次"].Rows[0][1].ToString();
			}
			
			if(strEncodeRule.Trim()=="")
			{
				throw new Exception("[系统数据_参数规则]表中无物料分类的编码设置,请和管理员联系.");
			}
			
			// One row per digit of the rule plus the level-0 row.
			arrEncodeRule=new int[strEncodeRule.Length+1][];
			//为每一级建一个二位数组,大小为2$

			for(int i=0;i<strEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i]=new int[2];
			}
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;

			for(int i=1;i<strEncodeRule.Length+1;i++)
			{
				// Each digit is a level's length; for rule 223 the rows become [0,0], [2,2],
				// [2,4], [3,7], so codes are 2, 4 or 7 characters long.
				arrEncodeRule[i][0]=(int)(strEncodeRule[i-1]-48);
				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}

			// Cleared so the next Fill starts from an empty DataSet.
			theDataSet.Clear();
		}
		private void FillDataSet_FLBH()
		{
			theSqlSelectCommand.CommandText="Select 分类编号, 分类名称 From 物料档案_物料分类 order by 分类编号";
			theSqlDataAdapter.Fill(theDataSet,"物料档案_物料分类");
		}

		private void GenerateTree()
		{
			DataRow dr;
			Microsoft.Web.UI.WebControls.TreeNode newNode;

			TreeView.Nodes[0].ID=null;

			// Rows come ordered by code, so a parent prefix sorts before its children and is
			// already in the tree when they are inserted.
			foreach(DataRow drTemp in theDataSet.Tables["物料档案_物料分类"].Rows)
			{
				newNode=new Microsoft.Web.UI.WebControls.TreeNode();

				newNode.ID=drTemp["分类编号"].ToString();
				newNode.Text=drTemp["分类编号"].ToString()+" "+drTemp["分类名称"].ToString();
				newNode.NodeData=drTemp["分类编号"].ToString();

				InsertIntoTreeView(TreeView.Nodes[0],newNode);
			}
			theDataSet.Clear();
		}
		
		/// <summary>
		/// Adds a node under the root when its code has the first-level length, else under the node
		/// whose code is the parent prefix. With rule 223, code 0103 has length 4 and is level 2,
		/// so its parent prefix is the first 2 characters, 01. A code whose length matches no
		/// level, or whose parent is not in the tree, is not added.
		/// </summary>
		private void InsertIntoTreeView(Microsoft.Web.UI.WebControls.TreeNode theRoot,Microsoft.Web.UI.WebControls.TreeNode newNode)
		{

			string itemCode="";

			if(newNode.NodeData.ToString().Length==arrEncodeRule[1][1])//如果是一级,第二级的长度=第一级长度+第二级长度
			{
				theRoot.Nodes.Add(newNode);
				return;
			}

			int theDepth_of_newNode	= GetDepthofMine(newNode)-1;//返回该结点的级次
			if(theDepth_of_newNode<0)
				return;
			itemCode	=	newNode.NodeData.Substring(0,arrEncodeRule[theDepth_of_newNode][1]);//它的父层分类的编码

			Microsoft.Web.UI.WebControls.TreeNode theAnswer=null;
			FindNodeByID(TreeView.Nodes[0],itemCode,ref theAnswer);//找其父结点

			if(theAnswer!=null)
				theAnswer.Nodes.Add(newNode);
		}
		/// <summary>
		/// Searches depth-first below theRoot, checking children only; when several nodes share the
		/// ID the last one visited is kept, and theAnswer stays unchanged when none matches.
		/// </summary>
		private void FindNodeByID(Microsoft.Web.UI.WebControls.TreeNode theRoot,string szID,ref Microsoft.Web.UI.WebControls.TreeNode theAnswer)
		{
			foreach(Microsoft.Web.UI.WebControls.TreeNode node in theRoot.Nodes)
			{
				FindNodeByID(node,szID,ref theAnswer);

				if(node.ID==szID)
				{
					theAnswer=node;
				}
			}
		}
		/// <summary>
		/// Returns the level whose total length equals the ID's length, or -1 when none does.
		/// </summary>
		private int GetDepthofMine(Microsoft.Web.UI.WebControls.TreeNode theNode)//取出本结点的级次
		{
			int theAnswer=-1;

			for(int i=1;i<arrEncodeRule.Length;i++)
			{
				if(theNode.ID.Length==arrEncodeRule[i][1])
				{
					theAnswer=i;
					break;
				}
			}
			return theAnswer;
		}

		/// <summary>
		/// Walks the whole tree depth-first and stores the text of each checked node under
		/// TreeDataType; a later checked node replaces an earlier one.
		/// </summary>
		protected void AddChk(Microsoft.Web.UI.WebControls.TreeNode theRoot)
		{
			foreach(Microsoft.Web.UI.WebControls.TreeNode node in theRoot.Nodes)
			{
				AddChk(node);

				if(node.Checked)
				{
					Session.Add("TreeDataType",node.Text.Trim());
				}
			}
		}
		#endregion
	}
}
