/*
 * Shows departments as a checkbox tree shaped by their codes and returns the checked department to
 * the opener. A level rule read from system settings gives the code length of each level. Codes
 * are loaded in sorted order, so a parent is already in the tree when its children arrive. Each
 * child is hung under the node whose ID equals its code cut to the parent level's length. Checking
 * any box stores the checked node's text in Session["thingNumber"] and closes the dialog.
 */
namespace brametra.inventory.income
{
	using System;
	using System.Configuration;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Microsoft.Web.UI.WebControls;
	using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

	public class department_choose_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;	
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
		protected System.Data.DataSet theDataSet = new DataSet();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new SqlConnection();
		/// <summary>
		/// Row i holds the code length of level i in column 0 and, in column 1, the total code
		/// length at that level. Row 0 is a zero sentinel, so level 1 can be summed like the
		/// others.
		/// </summary>
		protected int[][] arrEncodeRule;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			//权限检查
			if(Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if (!IsPostBack)
			{
				// The order matters: the commands need the connection first, the rule must exist
				// before the tree is built, and the rows must be loaded before GenerateTree reads
				// them.
				PrepareSqlOperation();
				GetEncodeRule_FLBH();		//获得编码规则数组
				FillDataSet_FLBH();
				GenerateTree();				//生成树形菜单
			}
		}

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

		private void GetEncodeRule_FLBH()
		{
			string szT="";
			theSqlSelectCommand.CommandText = "Select 设置值 From 系统数据_参数规则 Where 自动编号= 'FD34C699-C2ED-42FB-978C-319DAA99B087'";
			theSqlDataAdapter.Fill(theDataSet,  "部门编号编码级次");
			// Each character of the setting is one digit giving the length of a level. For
			// example, "222" yields rows {0,0}, {2,2}, {2,4}, {2,6}. The setting row must exist.
			szT = theDataSet.Tables["部门编号编码级次"].Rows[0][0].ToString();
			arrEncodeRule = new int[szT.Length+1][];	
			for( int i=0; i < szT.Length+1; ++i ) 
			{	
				arrEncodeRule[i] = new int[2];
			}
			arrEncodeRule[0][0] = 0;	
			arrEncodeRule[0][1] = 0;	
			
			for( int i=1; i < szT.Length+1; ++i ) 
			{	
				arrEncodeRule[i][0] = szT[i-1]-'0';	
				arrEncodeRule[i][1] = arrEncodeRule[i-1][1]+ arrEncodeRule[i][0];
			}
			// Clearing empties the rows, so the shared DataSet starts fresh for the department
			// fill.
			theDataSet.Clear();
		}

		private void FillDataSet_FLBH()
		{
			theSqlSelectCommand.CommandText = "select 部门编号,部门名称 from 基础信息_部门编号 order by 部门编号";
			theSqlDataAdapter.Fill(theDataSet, "部门编号_部门编号_部门名称");
		}

		private void GenerateTree()
		{
			TreeNode tnodeTemp;
			foreach (DataRow r in theDataSet.Tables["部门编号_部门编号_部门名称"].Rows)
			{
				tnodeTemp=new TreeNode();
				tnodeTemp.ID = r["部门编号"].ToString();
				tnodeTemp.Text = r["部门编号"].ToString()+" "+r["部门名称"].ToString();
				tnodeTemp.NodeData = r["部门编号"].ToString();
				// The node carries its code three times: ID for lookup and depth, NodeData for the
				// parent prefix, and in the NavigateUrl query.
				tnodeTemp.NavigateUrl = "unit_main.aspx?MenuID="+ r["部门编号"].ToString();
            
				tnodeTemp.CheckBox=true;
				//----------------------手工添加树形-------------------
				InsertIntoTreeView(TreeView1.Nodes[0], tnodeTemp);
			}
			theDataSet.Clear();
		}

		private void InsertIntoTreeView(TreeNode theRoot, TreeNode newNode)
		{
			string szFatherID = ""; 
			int iDepth;
			TreeNode tnPosition = null ;

			// Codes as long as a first-level code go straight under the root node.
			if (newNode.NodeData.ToString().Length == arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add( newNode);
				return;
			}
			iDepth = GetDepthofMine(newNode) - 1;
			// With the "222" rule, code "0102" is at depth 2, so its parent prefix is the first 2
			// characters, "01".
			szFatherID = newNode.NodeData.Substring(0, arrEncodeRule[iDepth][1]);
			//theRoot.Nodes[0]是想刨把根节点去掉
			FindNodeByID(TreeView1.Nodes[0], szFatherID, ref tnPosition);
			tnPosition.Nodes.Add( newNode);
		}

		private void FindNodeByID(TreeNode theRoot, string szID, ref TreeNode theAnswer)
		{
			// Searches the whole subtree depth-first and keeps the last match; theAnswer stays as
			// passed in when nothing matches.
			foreach(TreeNode ChildNode in theRoot.Nodes)
			{
				FindNodeByID(ChildNode, szID, ref theAnswer);
				if (ChildNode.ID== szID)
				{
					theAnswer = ChildNode;
				}
			}
		}

		private int GetDepthofMine(TreeNode theNode)
		{
			// Scans levels from 1 upward and returns the first whose total code length equals the
			// ID length.
			for(int i = 1; i <= arrEncodeRule.Length; i++)
			{
				if (theNode.ID.Length == arrEncodeRule[i][1])
				{
					return i;
				}
			}
			return -1; //error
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
			this.TreeView1.Check += new Microsoft.Web.UI.WebControls.ClickEventHandler(this.TreeView1_Check);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void TreeCheck(TreeNode TreeNode1)
		{
			// The return leaves only the current level on a match, so a checked node met later in
			// the outer walk can still overwrite the stored value. Spaces become dots, so "01
			// Sales" is stored as "01.Sales".
			foreach(TreeNode theChildNode in TreeNode1.Nodes)
			{
				if (theChildNode.Checked)
				{
					Session["thingNumber"] = theChildNode.Text.Replace(" ",".");
					return;					
				}
				else TreeCheck(theChildNode);
			}
		}

		/// <summary>
		/// Any checkbox change finishes the dialog: the choice is stored, the opener gets
		/// "SubmitForm" as the return value and the window closes.
		/// </summary>
		private void TreeView1_Check(object sender, Microsoft.Web.UI.WebControls.TreeViewClickEventArgs e)
		{
			TreeCheck(TreeView1.Nodes[0]);
			JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\";");
			JSUtil.CloseWindow(this);
		}
	}
}
