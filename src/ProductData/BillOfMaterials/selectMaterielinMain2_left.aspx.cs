/*
 * Builds a tree of material categories from 物料档案_物料分类; each node links frame_main to
 * selectMaterielinMain2_main.aspx for that category. On the first request, GetEncodeRule_FLBH
 * reads the coding rule from 系统数据_参数规则 into arrEncodeRule, then FillTreeView builds the tree. That
 * order matters, because InsertIntoTreeView and GetDepthofMine find each node's level and parent
 * from the length of its category code.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.Web.UI.WebControls;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// selectMaterielinMain2_left 的摘要说明。
	/// </summary>
	public class selectMaterielinMain2_left : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		//数据库连接
		System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		//编码规则长度
		protected int[][] arrEncodeRule;
		//加载编码规则
		private void GetEncodeRule_FLBH()
		{
			String strEncodeRule="";
			SqlCommand xCommand;
			xCommand=new SqlCommand();
			xCommand.Connection=sqlConnection1;
			xCommand.CommandText="Select 设置值 From 系统数据_参数规则 Where  (参数编号=116) ";
			sqlConnection1.Open();
			SqlDataReader xReader=xCommand.ExecuteReader();
			if (xReader.Read()) strEncodeRule=xReader[0].ToString();
			// Each rule character is one level's code length as a digit. Row i holds that length
			// and the running total through level i, and row 0 is [0,0]. Example: rule "232" gives
			// [0,0],[2,2],[3,5],[2,7]. With no row read, only row 0 exists.
			arrEncodeRule=new int[strEncodeRule.Length+1][];
			for (int i=0;i<strEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i]=new int[2];
			}
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			for (int i=1;i<strEncodeRule.Length +1 ;i++)
			{
				// Subtracting 48, the character code of '0', turns a digit character into its
				// numeric value.
				arrEncodeRule[i][0]=strEncodeRule[i-1]-48;
				// Column 1 accumulates the lengths, so it gives the full code length of a category
				// at level i.
				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}
			xReader.Close();
			sqlConnection1.Close();
		}

		private void InsertIntoTreeView(TreeNode theRoot,TreeNode node)
		{
			// A code as long as the first level's total is a top-level category and goes directly
			// under the root.
			if (node.ID.ToString().Length==arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(node);
			}
			else
			{

				// A level-d node's parent code is its first arrEncodeRule[d-1][1] characters; with
				// rule "232", code 01A02 has length 5, level 2, so its parent is 01.
				int Depth=GetDepthofMine(node)-1;
				String szSqlClause=node.ID.Substring(0,arrEncodeRule[Depth][1]);
				TreeNode theAnswer=null;
				// Rows arrive ordered by 分类编号, so a parent's code sorts before its children's and
				// the parent is already in the tree when a child is inserted.
				FindNodeByID(TreeView1.Nodes[0],szSqlClause,ref theAnswer);
				theAnswer.Nodes.Add(node);
			}
		}

		private void FindNodeByID(TreeNode theRoot,String szID,ref TreeNode theAnswer)
		{

			// Searches the whole subtree depth-first; when several nodes share the ID the last one
			// visited wins, and theAnswer is unchanged when none match.
			foreach (TreeNode tnode in theRoot.Nodes)
			{
				FindNodeByID(tnode,szID,ref theAnswer);
				if (tnode.ID==szID)
				{				
					theAnswer=tnode;
				}
			}
		}
		//根据节点主键判断节点深度
		private int GetDepthofMine(TreeNode theNode)
		{
			// Returns the 1-based level whose running total equals the ID's length, or -1 when no
			// level matches.
			for (int i=1;i<arrEncodeRule.Length;i++)
			{
				if (theNode.ID.Length==arrEncodeRule[i][1]) 
				{
					return i;
				}
			}
			return -1;
		}
		//加载物料树
		private void FillTreeView()
		{
			SqlCommand xCommand;
			xCommand=new SqlCommand();
			xCommand.Connection=sqlConnection1;
			xCommand.CommandText="select 分类编号,分类名称 from 物料档案_物料分类 order by 分类编号 ";
			sqlConnection1.Open();
			SqlDataReader xReader=xCommand.ExecuteReader();
			//首先清空所有节点
			TreeView1.Nodes.Clear();
			TreeNode xTreeNode=new TreeNode();
			// The root has no ID, and its link passes an empty xID, which the main page treats as
			// showing every material.
			xTreeNode.ID=null;

			xTreeNode.NavigateUrl="selectMaterielinMain2_main.aspx?xID=&xName=";
			xTreeNode.Text="物料分类树";
			xTreeNode.Expanded=true;
			TreeView1.Nodes.Add(xTreeNode);
			//加载物料分类表的内容
			while (xReader.Read())
			{
				xTreeNode=new TreeNode();
				xTreeNode.ID=xReader[0].ToString();
				xTreeNode.Text=xReader[0].ToString()+" "+xReader[1].ToString();
				// Code and name are URL-encoded so characters such as spaces or & cannot break the
				// query string.
				xTreeNode.NavigateUrl=String.Format("selectMaterielinMain2_main.aspx?xID={0}&xName={1}",
					Server.UrlEncode(xReader[0].ToString()),
					Server.UrlEncode(xReader[1].ToString()));
				InsertIntoTreeView(TreeView1.Nodes[0],xTreeNode);
			}
			// Every node link opens in the frame named frame_main.
			TreeView1.Target="frame_main";
			xReader.Close();
			sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// arrEncodeRule is filled only here, so it stays null during postbacks.
			if (!IsPostBack)
			{
				GetEncodeRule_FLBH();
				FillTreeView();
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		
		
		
	}
}
