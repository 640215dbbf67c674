/*
 * Builds the material category tree for the left frame. The length rule in 系统数据_参数规则 (parameter
 * 116) becomes a table of cumulative code lengths, then each row of 物料档案_物料分类 is read in code
 * order and hung under the node whose code is its prefix one level up. Nodes link to
 * public_main.aspx with the category code and open in frame_main. The rule must be loaded before
 * the tree is filled, which Page_Load does in that order, and only on the first request.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using System.Data.Sql;
using Microsoft.Web.UI.WebControls;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// public_frame 的摘要说明。
	/// </summary>
	/// 
	public class public_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		/// <summary>
		/// Row i holds [level i digit length, cumulative code length through level i]; row 0 is 0,0
		/// so the lookups for level 1 can read row 0.
		/// </summary>
		protected int[][] arrEncodeRule;
	
	#region Web 窗体设计器生成的代码
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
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
		#region 获得编码规则

		private void GetEncodeRule_FLBH()
		{
			string strEncodeRule="";
			//查询数据库
			SqlCommand objQuery = new SqlCommand();
			objQuery.Connection = sqlConnection1;
			objQuery.CommandText = "Select 设置值 From 系统数据_参数规则 Where 参数编号= 116 "; //获取服务类别编码规则
			sqlConnection1.Open();
			SqlDataReader objReader = objQuery.ExecuteReader();
			if(objReader.Read())
			{
				strEncodeRule = objReader[0].ToString();
			}
			// One row per rule character plus row 0; an empty or missing rule leaves only row 0.
			arrEncodeRule = new int[strEncodeRule.Length + 1][];
			for ( int i=0; i < strEncodeRule.Length + 1; i ++ )
			{
				arrEncodeRule[i] = new int[2];
			}
			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;
			//构建arrEncodeRule
			for ( int i=1; i < strEncodeRule.Length + 1; i ++ )
			{
				// Each character is one digit: rule "223" gives rows (0,0),(2,2),(2,4),(3,7), so a
				// level-3 code has 7 characters.
				arrEncodeRule[i][0] = strEncodeRule[i-1] - '0';
				arrEncodeRule[i][1] = arrEncodeRule[i-1][1] + arrEncodeRule[i][0];
			}
			objReader.Close();
			sqlConnection1.Close();
		}
#endregion
	#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null|| Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			
			if (!IsPostBack)
			{
				GetEncodeRule_FLBH();
				FillTreeView();
			}

		}




		#region Tree View
		private void InsertIntoTreeView(TreeNode theRoot, TreeNode node)
		{
			//算法思路：
			//如果编号长度等于arrEncodeRule[1][1]直接插入根节点

			//否则按位截取寻找父亲节点插入
			string szID = "";
			int nLevel;
			TreeNode theNode = null;

			// Codes exactly as long as the first level are top-level categories and go straight
			// under the root node.
			if(node.ID.ToString().Length == arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(node);
				return ;
			}
			// The parent is one level up, and its code is this code cut to that level's cumulative
			// length: with rule "223", "0102003" is level 3 and its parent is "0102". This relies
			// on rows arriving ordered by code so the parent is already in the tree.
			nLevel = GetDepthofMine(node) - 1;
			szID = node.ID.Substring(0,arrEncodeRule[nLevel][1]);

			this.FindNodeByID(TreeView1.Nodes[0],szID,ref theNode);
			theNode.Nodes.Add(node);
		}
		
		/// <summary>
		/// Depth-first search of the whole subtree that does not stop early. The last match visited
		/// wins, and theAnswer is left unchanged when nothing matches.
		/// </summary>
		private void FindNodeByID(TreeNode theRoot, string szID,ref TreeNode theAnswer)
		{
			//遍历节点
			foreach (TreeNode s in theRoot.Nodes)
			{
				FindNodeByID(s,szID,ref theAnswer);
				if (s.ID==szID)
				{
					theAnswer = s;
				}
			}
		}
		/// <summary>
		/// The level is the first index whose cumulative length equals the code's length, or -1
		/// when no level matches.
		/// </summary>
		private int GetDepthofMine(TreeNode theNode)
		{
			for( int i=1; i <= this.arrEncodeRule.Length; i ++ )
			{
				if (theNode.ID.Length == arrEncodeRule[i][1])
				{
					//返回级数
					return i;
				}
			}
			return -1;
		}
		private void FillTreeView()
		{

			//先把数据读出来，放到TreeNode对象中
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			cmd.CommandText="select 分类编号,分类名称 from  物料档案_物料分类 order by 分类编号";
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			TreeView1.Nodes.Clear();
			//顶层节点需要单独添加
			TreeNode theRootNode=new TreeNode();
			// The root is a caption only, with no category code; searches start from its children.
			theRootNode.ID =null;
			theRootNode.Text="物料分类";
			TreeView1.Nodes.Add(theRootNode);
			while(dr.Read())
			{
				//创建一个node节点
				TreeNode node=new TreeNode();
				node.ID =dr[0].ToString();
				node.Text =dr[0].ToString()+" "+dr[1].ToString();
				// The category code is URL-encoded into publicID, which public_main reads on its
				// first load.
				node.NavigateUrl =System.String.Format("public_main.aspx?publicID={0}",Server.UrlEncode(dr[0].ToString()));
				//填充数据
				InsertIntoTreeView(TreeView1.Nodes[0],node);
			}
			//指定target显示框架
			TreeView1.Target="frame_main";
			dr.Close();
			sqlConnection1.Close();
		}
		#endregion
	}
}
