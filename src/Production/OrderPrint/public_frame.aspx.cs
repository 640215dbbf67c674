/*
 * Builds the category tree shown in the left frame. On first load it reads a digit string of
 * segment lengths from the rules table into arrEncodeRule, then reads every category code in
 * sorted order and hangs each node under the node whose code is its prefix. Nesting depth is
 * inferred only from code length, so GetEncodeRule_FLBH must run before FillTreeView. Each node
 * links to public_main.aspx with its code and opens in the frame_main frame.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

namespace brametra.Production.OrderPrint
{
	/// <summary>
	/// Summary description for public_frame.
	/// </summary>
	public class public_frame : System.Web.UI.Page
	{
		#region 构造函数

		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#endregion

		#region 控件

		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;

		#endregion

		#region 编码规则

		/// <summary>
		/// Row i holds the length of segment i in [0] and the total code length through segment i
		/// in [1]; row 0 is an all-zero starting row. Example: the rule string "223" gives rows
		/// {0,0},{2,2},{2,4},{3,7}.
		/// </summary>
		protected int[][]arrEncodeRule;
		/// <summary>
		/// 得到编码规则
		/// </summary>
		private void GetEncodeRule_FLBH()
		{
			string szRule="";

			SqlCommand sqlCommand = new SqlCommand();
			sqlCommand.Connection = sqlConnection1;
			sqlCommand.CommandText = "Select 设置值 From 系统数据_参数规则 Where 参数编号= 116 ";

			sqlConnection1.Open();
			SqlDataReader sqlDataReader = sqlCommand.ExecuteReader();
			if(sqlDataReader.Read())
			{
				szRule = sqlDataReader[0].ToString();
			}

			// If no row is found, szRule stays empty and the array holds only the starting row.
			arrEncodeRule = new int[szRule.Length+1][];
			for(int i=0;i<szRule.Length+1;i++)
			{
				arrEncodeRule[i] = new int[2];
			}

			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;
			
			for(int i=1;i<szRule.Length+1;i++)
			{
				// Each character is read as one digit by subtracting '0', so one segment length
				// must lie between 0 and 9.
				arrEncodeRule[i][0] = szRule[i-1]-'0';
				arrEncodeRule[i][1] = arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}

			sqlDataReader.Close();
			sqlConnection1.Close();
		}

		#endregion

		#region TreeView

		/// <summary>
		/// 插入到TreeView中
		/// </summary>
		/// <param name="theRoot"></param>
		/// <param name="node"></param>
		private void InsertIntoTreeView(TreeNode theRoot,TreeNode node)
		{
			string szID = "";
			int iDepthofMine = -1;	//深度

			TreeNode theAnswer = null;
			
			//根结点下的结点
			if(node.ID.Length == arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(node);
				return;
			}

			// For deeper codes, the parent's level is one less than the node's own level. With
			// total lengths 2,4,7, a 7-character code is level 3, so its parent is looked up by
			// its first 4 characters.
			iDepthofMine = GetDepthofMine(node);
			iDepthofMine = iDepthofMine-1;

			//得到ID号
			szID = node.ID.Substring(0,arrEncodeRule[iDepthofMine][1]);
			// The search starts at the root every time. Rows arrive sorted by code and a prefix
			// sorts before its extensions, so a parent is already in the tree when its children
			// come.
			FindNodeByID(TreeView1.Nodes[0],szID,ref theAnswer);
			theAnswer.Nodes.Add(node);
		}

		/// <summary>
		/// 根据ID查找结点
		/// </summary>
		/// <param name="theRoot"></param>
		/// <param name="szID"></param>
		/// <param name="theAnswer"></param>
		private void FindNodeByID(TreeNode theRoot,string szID,ref TreeNode theAnswer)
		{
			// Walks the whole subtree depth first. Children are searched before the node itself is
			// tested, so when several nodes match, the last one assigned wins; theAnswer is left
			// untouched when nothing matches.
			foreach(TreeNode node in theRoot.Nodes)
			{
				FindNodeByID(node,szID,ref theAnswer);
				if(node.ID==szID)
				{
					theAnswer = node;
				}
			}
		}

		
		/// <summary>
		/// 得到当前结点的深度
		/// </summary>
		/// <param name="theNode"></param>
		/// <returns></returns>
		private int GetDepthofMine(TreeNode theNode)
		{
            
			// Returns the 1-based level whose total length equals the code length, or -1 when none
			// does; row 0 is skipped.
			for(int i=1;i<arrEncodeRule.Length;i++)
			{
				if(theNode.ID.Length == arrEncodeRule[i][1])
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// 填充TreeView
		/// </summary>
		private void FillTreeView()
		{
			SqlCommand sqlCommand = new SqlCommand();
			sqlCommand.Connection = sqlConnection1;
			sqlCommand.CommandText = "select 分类编号,分类名称 from  物料档案_物料分类 order by 分类编号";
		
			sqlConnection1.Open();
			SqlDataReader sqlDataReader = sqlCommand.ExecuteReader();

			
			// The root node has no ID and only groups the categories; every row read is inserted
			// somewhere beneath it.
			TreeView1.Nodes.Clear();

			TreeNode firstNode = new TreeNode();
			firstNode.ID = null;
			firstNode.Text = "物料分类";
			TreeView1.Nodes.Add(firstNode);

			TreeNode theNode;
			while(sqlDataReader.Read())
			{
				theNode = new TreeNode();
				theNode.ID = sqlDataReader[0].ToString();
				theNode.Text = sqlDataReader[0].ToString()+" "+sqlDataReader[1].ToString();
				// The code is URL-encoded into the publicID value that public_main reads on its
				// first load.
				theNode.NavigateUrl = string.Format("public_main.aspx?publicID={0}",Server.UrlEncode(sqlDataReader[0].ToString()));

				InsertIntoTreeView(TreeView1.Nodes[0],theNode);
			}
            
			TreeView1.Target = "frame_main";
			sqlDataReader.Close();
			sqlConnection1.Close();
		}

		#endregion

		#region 事件处理方法

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid in session sends the request to the login page and ends it.
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{
				// The rule must be loaded first, because FillTreeView places nodes by the total
				// lengths it stores.
				GetEncodeRule_FLBH();
				FillTreeView();
			} 
		}

		#endregion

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
