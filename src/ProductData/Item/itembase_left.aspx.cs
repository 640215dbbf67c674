/*
 * Builds the category tree in the left frame. On first load it reads the code-level rule string
 * and loads all categories sorted by code. Each category is attached under the node whose code is
 * its prefix one level shorter, so a parent must already be in the tree before its children. Each
 * node links to itembase_middle.aspx with its code as MenuID. selectMenu walks the same rule to
 * turn a code into TreeView1's dotted index path.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;
using TreeNodeCollection = Microsoft.Web.UI.WebControls.TreeNodeCollection;

namespace brametra.ProductData.Item
{
	/// <summary>
	///		itembase_left 的摘要说明。
	/// </summary>
	public class itembase_left : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1 ;
		protected ZenberiaDataBase db=new ZenberiaDataBase();

		//此项目访问数据库,声明局部变量并初始化
		protected System.Data.SqlClient.SqlConnection theSqlConnection;
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand=new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand=new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand=new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand=new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter=new System.Data.SqlClient.SqlDataAdapter();
		protected System.Data.DataSet theDataSet=new System.Data.DataSet();
//-----------------------------------------------项目访问---------------------
		// 切分规则编码表
		protected int[][] arrEncodeRule=null;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// Order matters: the commands need their connection first, and the rule must be loaded
			// before GenerateTree, which reads arrEncodeRule.
			if(!IsPostBack)//新打开此页
			{
				//1.-------为项目访问的相关变量赋值
				PrepareSqlOperation();
				
				
				//2.-----------------------
				//初始化树形菜单时，进按照设置筛选、分组,有了编码规则，就不用分组了
				GetEncodeRule_FLBH();
					//（1）编码部分
				FillDataSet_FLBH();
				//3.----------------------
				//做树形菜单
				GenerateTree();






			}
		}

	
		/// <summary>
		/// All four commands share one connection, which InitializeComponent creates before
		/// Page_Load runs.
		/// </summary>
		private void PrepareSqlOperation()
		{
			//制作连接对象
			//植入连接字符串
				theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			
			//制作4个执行语句对象
			theSqlSelectCommand.Connection=theSqlConnection;
			theSqlInsertCommand.Connection=theSqlConnection;
			theSqlDeleteCommand.Connection=theSqlConnection;
			theSqlUpdateCommand.Connection=theSqlConnection;

			
			//制作sqldataAdapter对象
			theSqlDataAdapter.SelectCommand=theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand=theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand=theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand=theSqlUpdateCommand;
		}

		
		private void GetEncodeRule_FLBH()
		{
			string strValue="";//选定的零件编码

			//取得编码规则		(逻辑上提前要调用前规则)
			theSqlSelectCommand.CommandText="Select 设置值 From 系统数据_参数规则 Where    系统数据_参数规则.参数编号=116";
			// The adapter opens and closes the connection itself; the first cell of the first row
			// is taken as the rule string.
			theSqlDataAdapter.Fill(theDataSet,"物料档案_物料分类_编码级次");

			strValue=theDataSet.Tables["物料档案_物料分类_编码级次"].Rows[0][0].ToString();

			//------------分割编码表-------------------------------
			//零件编码数组二维数组[ [0],[1],..] - [i][0]每级位数[i][1]累计位数
			arrEncodeRule=new int[strValue.Length+1][];

			// Row 0 is a placeholder of zeros so that row i describes level i: [i][0] is that
			// level's own length and [i][1] is the total code length up to it.
			for( int i=0;i<strValue.Length+1;i++)
			{
				arrEncodeRule[i]=new int[2];
			}
		
			//[0]虚设
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;

	
			for( int i=1;i<strValue.Length+1;i++)
			{
				// Each character is one digit, so a level is at most nine characters long. For a
				// rule of 223 the rows are (2,2), (2,4) and (3,7).
				arrEncodeRule[i][0]=strValue[i-1]-'0';

				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];			}

			//清空-------后本页的任务是做树，做完后原始数据被抛弃
			theDataSet.Clear();
		}

		private void FillDataSet_FLBH()
		{
			//取得分类编号、名称
			theSqlSelectCommand.CommandText="select  分类编号,分类名称 from 物料档案_物料分类 order by 分类编号";
			
			// Sorting by code puts a prefix before the codes that extend it, so every parent row
			// comes before its children.
			theSqlDataAdapter.Fill(theDataSet,"分类编号_分类名称_物料分类");
	
		}

		private void GenerateTree()
		{
			foreach(DataRow PropDataRow in theDataSet.Tables["分类编号_分类名称_物料分类"].Rows)
			{
				//---------
				TreeNode tempNode = new TreeNode();
				// The code serves as ID, NodeData and the MenuID in the link; the text shows code
				// and name.
				tempNode.ID=PropDataRow["分类编号"].ToString();
				tempNode.Text = PropDataRow["分类编号"].ToString()+" "+PropDataRow["分类名称"].ToString();
				
				tempNode.NodeData= PropDataRow["分类编号"].ToString();
				tempNode.NavigateUrl=("itembase_middle.aspx?MenuID="+PropDataRow["分类编号"].ToString());
				//2.插入
				InsertIntoTreeView(this.TreeView1.Nodes[0],tempNode);

			}

			// The rows are dropped once the nodes exist.
			theDataSet.Clear();
		}

		private void InsertIntoTreeView(TreeNode theRoot,TreeNode newNode)
		{
			string strFatherID="";//父节点菜单ID
			int iDepth=0;//本节点的深度
			TreeNode FatherNode=null;

			//正式插入
			//1.看菜单ID，是第一级菜单
			if(newNode.NodeData.ToString().Length== arrEncodeRule[1][1] )
			{//第一级菜单
				// A code as long as the first level's total hangs directly under the root.
				theRoot.Nodes.Add(newNode);			
				return;
			}
			else//不是第一级菜单
			{
				// The node's level minus one is the parent level. With rule 223, code 0102003 is
				// level 3, so its parent is its first 4 characters, 0102.
				iDepth=GetDepthofMine(newNode)-1;//因为从1开始使用arrEncodeRule

				strFatherID=newNode.NodeData.Substring(0,arrEncodeRule[iDepth][1]);

				//找出父节点
				FindNodeByID(TreeView1.Nodes[0],strFatherID,ref FatherNode);
				FatherNode.Nodes.Add(newNode);
		
			}
		}

		/// <summary>
		/// Searches the whole subtree depth first and does not stop at a match, so the last
		/// matching node visited wins; theAnswer is left unchanged when none matches.
		/// </summary>
		private void FindNodeByID(TreeNode theRoot,string szID,ref TreeNode theAnswer)
		{
			foreach(TreeNode node in theRoot.Nodes)
			{
				FindNodeByID(node,szID,ref theAnswer);
				if(node.ID==szID)
				{
					theAnswer=node;
				}
			}
		}

		/// <summary>
		/// Returns the level whose total length equals the ID length, or -1 when no level fits.
		/// </summary>
		private int GetDepthofMine(TreeNode theNode)
		{
			for(int i=1;i<arrEncodeRule.Length;i++)
			{
				if(theNode.ID.Length==arrEncodeRule[i][1])
				{
					return i;
				}
			}	

			return -1;
		}

		/* function:
		 *      根据参数MenuID选中此结点及其所有父结点
		**/
		private void selectMenu(string ID)
		{
			//参数正确性检查
			if (ID == "")
				return;

			// The path starts at 0, the root, and each level adds the child's position, giving for
			// example 0.2.1.
			string sRetTreeNode="0";

			TreeView1.Nodes[0].Expanded=true;

			// The rule is reloaded because arrEncodeRule is not kept across requests.
			PrepareSqlOperation();
			this.GetEncodeRule_FLBH();
			TreeNode objCurrentPage=null; 
			int iGenerations;
			string curID;//当前ID
			string curMyID;

			iGenerations=this.selfLen(ID);


			//第一个 Node，代表第一级菜单，例如 操作部门
			sRetTreeNode=sRetTreeNode+"."+this.GetMenuNode((TreeView1.Nodes[0].Nodes),ID.Substring(this.arrEncodeRule[0][1],this.arrEncodeRule[1][1]-this.arrEncodeRule[0][1]));

			//逐层查找
			for( int i=2;i<=iGenerations;i++)
			{
				// For level i the parent is the prefix of level i-1's total length, and the node
				// to find is the prefix of level i's total length.
				curID=ID.Substring(0,this.arrEncodeRule[i-1][1]);//上级ID

				//找到当前节点--------》curID
				this.FindNodeByID(TreeView1.Nodes[0],curID,ref objCurrentPage);
				objCurrentPage.Expanded=true;//多余的
				curMyID=ID.Substring(0,this.arrEncodeRule[i][1]);//查询ID
				
				//从当前节点的子节点中查找------》curMyID并展开
				sRetTreeNode=sRetTreeNode+"."+this.GetMenuNode(objCurrentPage.Nodes,curMyID);

			}

			TreeView1.SelectedNodeIndex=sRetTreeNode;

			
		}

		//得到菜单节点所在的位置
		private int GetMenuNode(TreeNodeCollection Nodes,string strMenuID)
		{
			// Returns the node's position among its siblings by matching NodeData, or -1 when it
			// is absent.
			for(int i=0 ; i<Nodes.Count ;i++)
			{
				if(Nodes[i].NodeData==strMenuID)
					return i;
			}
			return -1;
		}

		
		// 计算菜单代数的函数
		protected int selfLen(string MenuID)
		{
			// Same length test as GetDepthofMine, but applied to a plain string.
			for(int i=1;i<arrEncodeRule.Length;i++)
			{
				if(MenuID.Length==arrEncodeRule[i][1] )
					return i;
			}	
			
			return -1;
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
			this.theSqlConnection=new System.Data.SqlClient.SqlConnection();
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
