/*
 * Shows the codes from 仓储库存_收发类型 as a checkbox tree and returns a checked one through Session. On
 * first load the shared adapter's commands get the configured connection and the level rule is
 * read into arrEncodeRule. The rows, sorted by code, are then inserted under parents found by code
 * prefix. Checking a node stores a node's text in Session thingNumber, sets window.returnValue and
 * closes the window.
 */
namespace brametra.inventory.income
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;
	using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

	public class in_out_kind_choose_frame : System.Web.UI.Page
	{
		protected  SqlConnection theSqlConnection = new SqlConnection(); 
		protected ZenberiaDataBase db=new ZenberiaDataBase();

		protected SqlCommand theSqlSelectCommand =new SqlCommand(); 
		protected SqlCommand theSqlInsertCommand =new SqlCommand();
		protected SqlCommand theSqlDeleteCommand =new SqlCommand();
		protected SqlCommand theSqlUpdateCommand =new SqlCommand();

		protected SqlDataAdapter theSqlDataAdapter=new System.Data.SqlClient.SqlDataAdapter(); 
		protected DataSet theDataSet=new DataSet();

		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		/// <summary>
		/// Row i holds level i's code length and the total code length up to that level. Row 0 is
		/// the root, with zeros.
		/// </summary>
		protected int[][] arrEncodeRule;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			// **** 检验是否已经登录 ***** 
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request .ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
				return ;
			}
            /*****************以下是为树型控件添加结点**********************/ 
			if(!IsPostBack)
			{
				// Order matters: the commands need a connection before the fills, and
				// arrEncodeRule must exist before GenerateTree inserts nodes.
				PrepareSqlOperation();      //给连接数据库对象赋初值
				GetEncodeRule_FLBH();             //得到编码规则
				FillDataSet_FLBH();               //用数据表的数据填充数据集

				// Built only on first load, so postbacks such as the check event rely on the
				// control's own state.
				GenerateTree();                          //生成树的主体
			}			
		}
		/***************************************************************/ 
		private void PrepareSqlOperation()
		{
			theSqlConnection.ConnectionString=System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			
			theSqlSelectCommand.Connection=theSqlConnection;
			theSqlInsertCommand.Connection=theSqlConnection;
			theSqlDeleteCommand.Connection=theSqlConnection;
			theSqlUpdateCommand.Connection=theSqlConnection;
            
			theSqlDataAdapter.SelectCommand =theSqlSelectCommand ;
			theSqlDataAdapter.InsertCommand =theSqlInsertCommand ;
			theSqlDataAdapter.DeleteCommand =theSqlDeleteCommand ;
			theSqlDataAdapter.UpdateCommand =theSqlUpdateCommand;
		}
		/***********************************************/ 
		private void GetEncodeRule_FLBH()
		{
			string  strRule="";
			theSqlSelectCommand.CommandText="Select 设置值 From 系统数据_参数规则 Where 系统数据_参数规则.参数编号=122";
			theSqlDataAdapter .Fill(theDataSet,"类型编号编码级次"); 
			// Expects at least one row, whose value is a string of digits, one per level.
			strRule=theDataSet.Tables["类型编号编码级次"].Rows[0][0].ToString();
				
			arrEncodeRule=new int[strRule.Length+1][];                   //这是二维数组以保存每级编码的级长及结点ID的基位数
			for(int i=0;i<strRule.Length+1;i++)
			{
				arrEncodeRule[i]=new int[2];
			}
			arrEncodeRule[0][0]=0;                                            //这是根的长度赋初值
			arrEncodeRule[0][1]=0;                                            //这是根的基位数赋初值
			for(int i=1;i<strRule.Length+1;i++)                            //从树的第一级开始赋值
			{
				 
				 // Converts each digit character to its number and accumulates the totals. Rule
				 // 223 gives lengths 2, 2, 3 and totals 2, 4, 7.
				 arrEncodeRule[i][0]=strRule[i-1]-'0';
				 arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];   //基位数为上级结点的基位数加本结点的级长 
			}
			//释放类型编号级次表的内存，为下面的类型编号赋值作铺垫。
			theDataSet.Clear();	
		}
		/********把类型名称表和类型编号表合为一个表的代码*********/
		private void FillDataSet_FLBH()
		{
			theSqlSelectCommand.CommandText="SELECT 类型编号, 类型名称  FROM 仓储库存_收发类型 ORDER BY 类型编号";
			theSqlDataAdapter.Fill(theDataSet,"类型编号_类型名称_收发类型");
		}
		/*******************把数据添加到树组件*****************/
		private void GenerateTree()
		{
			TreeNode NewNode;
			// Rows arrive sorted by code, so each code's prefix, its parent, is inserted before
			// the code itself.
			foreach(DataRow TreeRow in theDataSet.Tables["类型编号_类型名称_收发类型"].Rows)                       //用foreach 为每个类型加结点
			{
				NewNode=new TreeNode();
				NewNode.ID=TreeRow["类型编号"].ToString();
				NewNode.Text=TreeRow["类型编号"].ToString() +" "+ TreeRow["类型名称"].ToString();  //结点的文本为类型编号加类型名称
				NewNode.NodeData=TreeRow ["类型编号"].ToString() ;                                        //结点的NodeData为类型编号
				NewNode.CheckBox =true;
				InsertIntoTreeView(TreeView1.Nodes[0], NewNode);
			}
			theDataSet.Clear();
		}
		/*******把结点插入到树组件的合适位置*******/
		private void InsertIntoTreeView(TreeNode theRoot, TreeNode  newNode)
		{			
			int nDepth;
			string szParentID="";
	
			TreeNode theParent=null;
		
			// A code as long as the first level's total is top level and goes under the existing
			// first node of TreeView1.
			if(newNode.NodeData.ToString().Length==arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(newNode);
				return ;
			}
			else
			{
				// With rule 223, code 0102 has length 4 and depth 2, so nDepth is 1 and the parent
				// ID is its first 2 characters, 01.
				nDepth=GetDepthofMine(newNode)-1;				
				szParentID=newNode.NodeData.Substring(0,arrEncodeRule[nDepth][1]);			
				FindNodeByID(TreeView1.Nodes[0],szParentID,ref theParent);

				theParent.Nodes.Add(newNode);
			}		
		}
        
		/*****利用递归搜索树结点的方法，找到当前结点的父结点******/
		private void FindNodeByID(TreeNode theRoot, string szID,ref TreeNode  theAnswer)
		{			
			// Searches every node depth-first, children before the node itself, and leaves
			// theAnswer unchanged when no ID matches.
			foreach(TreeNode TestNode in theRoot.Nodes)                  //搜索该结点中的每一个元素
			{
				FindNodeByID(TestNode,szID,ref theAnswer);               //先搜索该结点的子结点，找到以后 theAnswer就是该结点的ID
				if(TestNode.ID == szID)                                    //判断结点是否是要查找的结点，如果是  theAnswer的值=该节点
				{
					theAnswer=TestNode;                  
				}
			
			}
		}
		/******用动态数组表示，结点的级次编码规则，根据某结点的ID判定出该节点的深度*********/
		private int GetDepthofMine(TreeNode theNode)
		{
			// Matches the ID's length against each level total, so with rule 223 a 7-character ID
			// is depth 3. No match returns -1.
			for(int i=1;i<arrEncodeRule.Length;i++)
			{
				if(theNode.ID.Length==arrEncodeRule[i][1])
				{
					return i;
				}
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
			this.TreeView1.Check += new Microsoft.Web.UI.WebControls.ClickEventHandler(this.TreeView1_Check);
			this.ID = "in_out_kind_choose_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/**********************选中某节点**********************/
		private void TreeCheck(TreeNode TreeNode1)
		{			
			foreach(TreeNode   TestNode in TreeNode1.Nodes)                  //搜索该结点中的每一个元素
			{
				if(TestNode.Checked)
				{
					// Spaces in the text become dots, so a node shown as 0102 name gives
					// 0102.name. The return ends only this level of recursion.
					Session["thingNumber"]=TestNode.Text.Replace(" ",".");
					return;
				}
				else
					TreeCheck(TestNode);
			}
		}

		private void TreeView1_Check(object sender, Microsoft.Web.UI.WebControls.TreeViewClickEventArgs e)
		{
			// The stored value comes from scanning the whole tree, not from the event arguments.
			TreeCheck(TreeView1.Nodes [0]);
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\";");
			JSUtil.CloseWindow(this);
		}
	}
}
