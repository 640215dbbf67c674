/*
 * Builds the material-category tree for the left frame. A rule string read from the parameter
 * table gives the code length of each level. GetEncodeRule_FLBH turns it into cumulative lengths,
 * and FillTreeView hangs each category under the node whose code equals its prefix of the parent
 * level's length. Each node links to a list page in frame_main, passing its code as publicID. The
 * rule must be parsed before the tree is filled, and both happen only on the first load.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	///		public1_frame 的摘要说明。
	/// </summary>
	public class public1_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
	
		/// <summary>
		/// Row i holds {code length of level i, total code length through level i}; row 0 is the
		/// artificial root with {0,0}.
		/// </summary>
		protected int[][] arrEncodeRule;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void GetEncodeRule_FLBH()	//构造编码规则数组
		{
			string szRule="";
			int i;

			//get EncodeRule String
			SqlCommand sqlCmdGetEncodeRule_FLBH = new SqlCommand();
			sqlCmdGetEncodeRule_FLBH.Connection=sqlConnection1;
			sqlCmdGetEncodeRule_FLBH.CommandText = "Select 设置值 From 系统数据_参数规则 Where 参数编号= 116 ";	//取出物料分类编号编码规则
			sqlConnection1.Open();
			SqlDataReader dreader = sqlCmdGetEncodeRule_FLBH.ExecuteReader();
			if(dreader.Read())
			{
				// With no parameter row, szRule stays empty and the array holds only the root
				// entry.
				szRule = dreader[0].ToString();
			}

			arrEncodeRule = new int[szRule.Length+1][];		//以后统一在这里根据编码规则进行定义
			for(i=0;i<szRule.Length+1;i++)
			{
				arrEncodeRule[i] = new int[2];
			}
			//first element stands for layer depth
			//second element stands for total characters
			
			//parse EncodeRule String
			arrEncodeRule[0][0] = 0;			//这一行和下一行，是人为定义的根节点
			arrEncodeRule[0][1] = 0;

			for(i=1;i<szRule.Length+1;i++)
			{
				// Each rule character is a digit giving one level's length; with a rule "223", the
				// rows become {0,0},{2,2},{2,4},{3,7}.
				arrEncodeRule[i][0] 
					= ((char)(szRule[i-1])) - '0';
				arrEncodeRule[i][1] 
					= arrEncodeRule[i-1][1] + arrEncodeRule[i][0];
			}
			dreader.Close();
			sqlConnection1.Close();
		}

		private void InsertIntoTreeView(TreeNode theRoot,TreeNode node)
		{
			string szFatherID="";
			int nWhichDepthAmI;
			TreeNode theFather=null;
			//to determine which depth am I
			if(node.ID.ToString().Length == arrEncodeRule[1][1])	//like ("/01")
			{
				theRoot.Nodes.Add(node);
				return ;
			}

			// Depth minus one is the parent's level: with rule "223", code "0102" has length 4 and
			// depth 2, so its parent is the 2-character prefix "01".
			nWhichDepthAmI = GetDepthofMine(node)-1;
			szFatherID = node.ID.Substring(0,arrEncodeRule[nWhichDepthAmI][1]);		//生成父节点的ID
			
			//find its father
			FindNodeByID(TreeView1.Nodes[0],szFatherID,ref theFather);	//在整个树中查找指定ID的父节点	
						
			theFather.Nodes.Add(node);				//构造完父节点对象后，在后面挂接当前的节点
		}

		/// <summary>
		/// Searches depth-first below theRoot, but not theRoot itself. If several nodes match, the
		/// last one visited wins; if none matches, theAnswer keeps the value passed in.
		/// </summary>
		private void FindNodeByID(TreeNode theRoot,string szID,ref TreeNode theAnswer)	//在整个树中查找指定ID的父节点
		{
			foreach (TreeNode theNode in theRoot.Nodes)
			{
				FindNodeByID(theNode,szID,ref theAnswer);
				if(theNode.ID == szID)
					theAnswer = theNode;
			}
		}

		/// <summary>
		/// Returns the first level whose cumulative length equals the ID's length.
		/// </summary>
		private int GetDepthofMine(TreeNode theNode)	//根据模块节点数量和ID长度之间的关系计算每一个节点的层次
		{
			int i;

			for(i=1;i<=arrEncodeRule.Length;i++)	//因为没有一个节点代表根节点，所以深度从“1”开始，自动专为数组以后是i-1
				if(theNode.ID.Length == arrEncodeRule[i][1])
				{
					return i;
				}
			return -1;
		}

		private void FillTreeView()	//为物料分类Treeview控件赋值
		{
			SqlCommand cmdFillTreeView = new SqlCommand();
			cmdFillTreeView.Connection=sqlConnection1;
			cmdFillTreeView.CommandText = "select 分类编号,分类名称 from  物料档案_物料分类 order by 分类编号";		//取出物料分类编号及其名称
			sqlConnection1.Open();
			SqlDataReader dreader = cmdFillTreeView.ExecuteReader();
			
			// Clearing first keeps a rebuild from duplicating nodes.
			TreeView1.Nodes.Clear();
			TreeNode theNode = new TreeNode();
			// The root has no ID, so it never matches a category code in FindNodeByID.
			theNode.ID = null;
			theNode.Text = "物料分类";
			TreeView1.Nodes.Add(theNode);
			while(dreader.Read())
			{
				theNode = new TreeNode();
				theNode.ID = dreader[0].ToString();
				theNode.Text = dreader[0].ToString()+" "+dreader[1].ToString();
				// 物料公共查询 (public.aspx) shows the tree with main.aspx, the dialog public1_dialog with public1_main.
				theNode.NavigateUrl = string.Format("{0}?publicID={1}",Request.QueryString["main"] == "main.aspx" ? "main.aspx" : "public1_main.aspx",Server.UrlEncode(dreader[0].ToString()));
				InsertIntoTreeView(TreeView1.Nodes[0],theNode);
			}
			TreeView1.Target = "frame_main";
			dreader.Close();
			sqlConnection1.Close();		
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
			{
				// Order matters: InsertIntoTreeView reads arrEncodeRule, and this is the only
				// place it is filled.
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
			this.ID = "public1_frame";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
