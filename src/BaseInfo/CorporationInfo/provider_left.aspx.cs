/*
 * Builds the supplier category tree from 基础信息_供应商分类 on the first request, using a coding rule from
 * 系统数据_参数规则 to work out each code's level and parent. Page_Load must call the steps in order: wire
 * the shared commands, turn the rule into cumulative code lengths, load the categories, then place
 * each one under the node whose code is its parent prefix. Every node links to provider_main.aspx
 * with its code as MenuID.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using TreeNode=Microsoft.Web.UI.WebControls.TreeNode;
	
namespace brametra.BaseInfo.CorporationInfo
{
	/// <summary>
	/// Summary description for provider_left.
	/// </summary>
	public class provider_left : System.Web.UI.Page
	{
		protected ZenberiaDataBase db=new ZenberiaDataBase();
		protected System.Data.SqlClient.SqlConnection theSqlConnection;
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand=new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand=new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand=new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand=new SqlCommand();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter=new SqlDataAdapter();
		protected System.Data.DataSet theDataSet=new DataSet();
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		/// <summary>
		/// arrEncodeRule[level][0] is that level's code width and [level][1] is the total code
		/// length up to it. Row 0 is all zeros.
		/// </summary>
		protected int[][] arrEncodeRule;

		private void Page_Load(object sender, System.EventArgs e)
		{
			
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Put user code to initialize the page here
			if(!IsPostBack)
			{
				PrepareSqlOperation();
				GetEncodeRule_FLBH();
				FillDataSet_FLBH();
				GenerateTree();
			}
		}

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
			string sEncodeRule="";
			theSqlSelectCommand.CommandText="Select 设置值 From 系统数据_参数规则 Where 自动编号='29CBBA72-15C9-436B-B1F0-61A89A6AD865'";
			theSqlDataAdapter.Fill(theDataSet,"供应商分类编码级次");
			
			// Each character of the rule is one level's width, and subtracting 48, the code of
			// '0', gives its value. For "223" the rows become {0,0},{2,2},{2,4},{3,7}, so codes
			// have 2, 4 or 7 characters.
			sEncodeRule=theDataSet.Tables["供应商分类编码级次"].Rows[0][0].ToString();
			arrEncodeRule=new int[sEncodeRule.Length+1][];
			
			for(int iIndex=0;iIndex<sEncodeRule.Length+1;iIndex++)
			{
				arrEncodeRule[iIndex]=new int[2];
			}

			//设置二维数组中的默认值为0
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			
			for(int iIndex=1;iIndex<sEncodeRule.Length+1;iIndex++)
			{
				arrEncodeRule[iIndex][0]=((int)sEncodeRule[iIndex-1])-48;
				arrEncodeRule[iIndex][1]=arrEncodeRule[iIndex-1][1]+arrEncodeRule[iIndex][0];
			}
			// Clearing empties the rows of the shared theDataSet so the next fill starts from
			// nothing.
			theDataSet.Clear();
		}
		private void FillDataSet_FLBH()
		{
			// Ordering by code puts a parent before its children, since a prefix sorts ahead of
			// the codes that extend it. The parent node therefore exists before a child is
			// inserted.
			theSqlSelectCommand.CommandText="SELECT 分类编号, 分类名称   FROM 基础信息_供应商分类 ORDER BY 分类编号";
			theSqlDataAdapter.Fill(theDataSet,"供应商分类_分类编号_分类名称");
		}

		private void GenerateTree()
		{
			TreeNode newTreeNode;
			foreach(DataRow theRow in theDataSet.Tables["供应商分类_分类编号_分类名称"].Rows)
			{
				newTreeNode=new TreeNode();
				newTreeNode.ID=theRow["分类编号"].ToString();
				newTreeNode.Text=theRow["分类编号"].ToString()+" "+theRow["分类名称"].ToString();
				newTreeNode.NodeData=theRow["分类编号"].ToString();
				newTreeNode.NavigateUrl="provider_main.aspx?MenuID="+theRow["分类编号"].ToString();
				InsertIntoTreeView(TreeView1.Nodes[0],newTreeNode);
			}
			theDataSet.Clear();
		}
		
		private void InsertIntoTreeView(TreeNode theRoot,TreeNode newNode)
		{
			string szParentMenuID="";
			int iParentLevel;
			TreeNode theAnswer=null;


			// A code as long as the first level goes straight under the tree's root node.
			if(newNode.NodeData.ToString().Length==arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(newNode);
				return;
			}
			
			// The parent's code is the child's prefix at the previous level's total length. With
			// rule "223", code 0102 has level 2 and parent 01.
			iParentLevel=GetDepthofMine(newNode)-1;
			szParentMenuID=newNode.NodeData.Substring(0,arrEncodeRule[iParentLevel][1]);
			FindNodeByID(TreeView1.Nodes[0],szParentMenuID,ref theAnswer);
			theAnswer.Nodes.Add(newNode);
		}

		private void FindNodeByID(TreeNode theRoot,string szID,ref TreeNode theAnswer)
		{
			// Searches the whole subtree depth-first without stopping, so the last node with that
			// ID wins. theAnswer is left unchanged when none matches.
			foreach(TreeNode theNode in theRoot.Nodes)
			{
				FindNodeByID(theNode,szID,ref theAnswer);
				if(theNode.ID==szID)
				{
					theAnswer=theNode;
				}
			}
		}

		private int GetDepthofMine(TreeNode theNode)
		{
			// Returns the level whose total length equals the node ID's length, or -1 when no
			// level matches.
			for(int iLevel=1;iLevel<=arrEncodeRule.Length;iLevel++)
			{
				if(theNode.ID.Length==arrEncodeRule[iLevel][1])
				{
					return iLevel;
				}
			}
			return -1;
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
			this.theSqlConnection = new System.Data.SqlClient.SqlConnection();
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
