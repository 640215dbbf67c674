/*
 * Shows the 物料档案_物料分类 classes as a tree, and each node's link opens public_main.aspx in
 * frame_main. GetEncodeRule_FLBH turns a digit string from 系统数据_参数规则 into cumulative code lengths
 * for each level. FillTreeView reads the classes in code order and hangs each one under the node
 * whose code is its prefix at the previous level's length. Both run on the first request only, and
 * the rule must load first because insertion and depth lookup read arrEncodeRule.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Microsoft.Web.UI.WebControls;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

namespace brametra.Production.Order
{
	/// <summary>
	/// public_frame 的摘要说明。
	/// </summary>
	public class public_frame : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		/// <summary>
		/// Row i holds the code length of level i in [0] and the total length up to that level in
		/// [1]; row 0 is 0,0.
		/// </summary>
		protected int[][] arrEncodeRule;
	
#region "Init"
		private void GetEncodeRule_FLBH()
		{
			string sResult="";
			SqlCommand sqlComm1=new SqlCommand();
			sqlComm1.Connection =this.sqlConnection1;
	
		sqlComm1.CommandText="Select 设置值 From 系统数据_参数规则 Where 参数编号= 116 ";
			sqlConnection1.Open();
			SqlDataReader sqldr=sqlComm1.ExecuteReader();
			if(sqldr.Read()) 
			{
				sResult=sqldr[0].ToString();
			}
			// For a setting "224" the rows are [0,0],[2,2],[2,4],[4,8], and each digit is the
			// character minus 48. If no row is found, sResult stays empty and only row 0 exists.
			arrEncodeRule =new int[sResult.Length+1][];
			for(int i=0;i<sResult.Length+1;i++)
			{
				arrEncodeRule[i] =new int[2];
			}
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			for (int i=1;i<sResult.Length+1;i++)
			{
				arrEncodeRule[i][0] =sResult[i-1]-48;
				arrEncodeRule[i][1] =arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}
		

			sqldr.Close();
			sqlConnection1.Close();
		}
		#endregion "Init"

		#region "直接插入方法，插入一个节点。参数：theRoot表示TreeView对象的根节点。node表示要插入的子节点"
		private void InsertIntoTreeView(TreeNode theRoot,TreeNode node)
		{
			string FatherID="";
			// A code as long as level 1 goes straight under the root.
			if(node.ID.ToString().Length==arrEncodeRule[1][1]) 
			{
				theRoot.Nodes.Add(node);
				return;
			}
			
			// With rule "224", the code "0102" is at depth 2, so its parent is the first
			// arrEncodeRule[1][1] = 2 characters, "01". Ordering by code inserts the parent before
			// the child.
			int depth = GetDepthofMine(node)-1;
			FatherID=node.ID.Substring(0,arrEncodeRule[depth][1]);
			TreeNode theBrother=null;
			FindNodeByID(TreeView1.Nodes[0],FatherID,ref theBrother);
			theBrother.Nodes.Add(node);
		}
		#endregion

		#region "用递归的方法找子节点。参数：theRoot 为顶层节点，szID为要找的子节点 theAnswer表示找到后返回的节点"
		/// <summary>
		/// Searches the whole subtree depth-first. When several nodes match, the last one visited
		/// wins; with no match, theAnswer keeps the value passed in.
		/// </summary>
		private void FindNodeByID(TreeNode theRoot,string szID,ref TreeNode theAnswer)
		{
			foreach (TreeNode node2test in theRoot.Nodes) 
			{
				FindNodeByID(node2test,szID,ref theAnswer);
				if (node2test.ID==szID) 
				{
					theAnswer=node2test;
				}
			}
		}
		#endregion

		#region "判断节点的层数"
		/// <summary>
		/// Returns the first level whose cumulative length equals the code length, or -1 when no
		/// level does.
		/// </summary>
		private int GetDepthofMine(TreeNode theNode)
		{
			for (int i=1;i<arrEncodeRule.Length;i++) 
			{
			if(theNode.ID.Length==arrEncodeRule[i][1]) 
				{
					return i;
				}
			}
			return -1;
		}
		#endregion
		
		#region "VIEW TreeView"
		private void FillTreeView()
		{
			SqlCommand sqlComm1=new SqlCommand();
			sqlComm1.Connection =this.sqlConnection1;
			sqlComm1.CommandText =string.Format("select 分类编号,分类名称 from  物料档案_物料分类 order by 分类编号");
	
			sqlConnection1.Open();
	
			SqlDataReader sqlDataReader1=sqlComm1.ExecuteReader();

			TreeView1.Nodes.Clear ();
		


			// The root has no ID and carries only a caption; every class is inserted beneath it.
			TreeNode child=new TreeNode();
			child.ID=null;
				child.Text="物料分类";
			TreeView1.Nodes.Add(child);
			while(sqlDataReader1.Read()) 
			{
				child=new TreeNode();
				child.ID=sqlDataReader1[0].ToString();
				child.Text=sqlDataReader1[0].ToString()+" "+sqlDataReader1[1].ToString();
				// The class code is URL-encoded in the query string.
				child.NavigateUrl=string.Format("public_main.aspx?publicID={0}",Server.UrlEncode(sqlDataReader1[0].ToString()));

				InsertIntoTreeView(TreeView1.Nodes[0],child);
			}
			TreeView1.Target="frame_main";

			sqlDataReader1.Close();
			sqlConnection1.Close();
		}
		#endregion

		#region " 页面载入中初始化界面需要的数据 "
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
			}
		

			// On a postback neither method runs, so arrEncodeRule stays null for that request.
			if(!IsPostBack)
			{
				GetEncodeRule_FLBH();
				FillTreeView();
			}
		
		}
		#endregion " 页面载入中初始化界面需要的数据 "

		#region " Web 窗体设计器生成的代码 "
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
	}
}
