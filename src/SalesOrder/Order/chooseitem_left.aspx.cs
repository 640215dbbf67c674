/*
 * Builds a tree of product feature options. On the first request Page_Load reads the level-length
 * rule into arrEncodeRule. FillTreeView then loads every option whose code starts with the prefix
 * in Session["strProduct"] and places each one under its parent, found by cutting the code to the
 * previous level's length. Codes of length 12 link to chooseitem_main in frame_main. The rule must
 * be loaded before the tree is filled, since insertion and depth lookup both rely on it.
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

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// chooseitem_left 的摘要说明。
	/// </summary>
	public class chooseitem_left: System.Web.UI.Page
	{
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Data.SqlClient.SqlConnection sqlConnection2 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		/// <summary>
		/// For each level i from 1: [i][0] is that level's code length and [i][1] is the total code
		/// length up to and including it. Entry 0 is all zeros.
		/// </summary>
		protected int[][] arrEncodeRule;

		/// <summary>
		/// 定义编号数组
		/// </summary>
		private void GetEncodeRule_FLBH()
		{
			string theEncodeRule="";
			int i;
			SqlCommand mySqlCommand = new SqlCommand();
			mySqlCommand.Connection = this.sqlConnection1;
			// The rule is stored as a string of digits, one per level, under parameter code '234'.
			mySqlCommand.CommandText = "Select 设置值 From 系统数据_参数规则 Where 参数编号= '234' ";
			this.sqlConnection1.Open();
			SqlDataReader myReader=mySqlCommand.ExecuteReader();
			if(myReader.Read())
			{
				theEncodeRule=myReader[0].ToString();
			}
				
			// One extra slot holds the zero entry, so a rule of n digits yields levels 1 to n.
			arrEncodeRule = new int[(theEncodeRule.Length+1)][];
			for ( i=0;i<(theEncodeRule.Length+1);i++)
			{
				arrEncodeRule[i]=new int[2];
			}
			
			//初始化逃逸维对应的逃逸长度数组
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			for ( i=1;i<(theEncodeRule.Length+1);i++)
			{
				// Subtracting 48, the character code of '0', turns each digit character into its
				// value. A rule "3324" gives lengths 3,3,2,4 and totals 3,6,8,12. Only
				// single-digit level lengths can be expressed.
				arrEncodeRule[i][0]=((int)theEncodeRule[i-1])-48;
				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}
			myReader.Close();
			this.sqlConnection1.Close();
		}

		/// <summary>
		/// 递推，插入节点
		/// </summary>
		private void InsertIntoTreeView(TreeNode theRoot,TreeNode node)
		{
			string theFatherID="";
			int i;
			TreeNode theNodeAnswer=null;
			
			// A code as long as the first level's total is top-level and hangs from the root. A
			// longer code goes under the node whose ID is its prefix one level shorter: with rule
			// "3324", "001002" is level 2 and goes under "001". The parent must already be in the
			// tree, which the ordering in FillTreeView provides.
			if(node.ID.ToString().Length==arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(node);
			}
			else
			{
				i=this.GetDepthofMine(node)-1;
				theFatherID=node.ID.Substring(0,arrEncodeRule[i][1]);
				FindNodeByID(TreeView1.Nodes[0],theFatherID,ref theNodeAnswer);
				theNodeAnswer.Nodes.Add(node);
			}
		}

		/// <summary>
		/// 找到父节点
		/// </summary>
		private void FindNodeByID(TreeNode theRoot,string szID,ref TreeNode theAnswer)
		{
			int i;
			for(i=0;i<theRoot.Nodes.Count;i++)
			{
				// Searches the whole subtree depth first, visiting a child's descendants before
				// the child itself. If several nodes share the ID, the last one visited wins; a
				// missing ID leaves theAnswer unchanged.
				FindNodeByID( theRoot.Nodes[i], szID,ref theAnswer);
				if (theRoot.Nodes[i].ID==szID)
				{
					theAnswer=theRoot.Nodes[i];
				}
			}
		}

		
		/// <summary>
		/// 根据输入的一个串，判断是否为编码规则中的编号，并且返回级次
		/// </summary>
		private int GetDepthofMine(TreeNode theNode)
		{
			int i;
			for(i=1;i<arrEncodeRule.Length;i++)
			{
				// The depth is the level whose total length equals the code length. A length that
				// matches no level gives -1.
				if(theNode.ID.Length == arrEncodeRule[i][1])return i;
			}
			return -1;
		}

		/// <summary>
		/// 用数据库的数据填充TreeView
		/// </summary>
		private void FillTreeView(string strItemID)
		{
			string sqlCommand;
			// Sorting by code puts each prefix ahead of the longer codes that extend it, so
			// parents are read before their children.
			sqlCommand="select 选项编号,选项名称 from  特征选项_选项编号  where  选项编号 like @ItemID order by 选项编号";
			
			SqlCommand mySqlCommand1 = new SqlCommand();
			mySqlCommand1.Connection = this.sqlConnection1;
			mySqlCommand1.CommandText = sqlCommand;
			// The parameter holds the prefix plus %, so LIKE matches every code that starts with
			// it; an empty prefix matches all codes.
			mySqlCommand1.Parameters.Add(new SqlParameter("@ItemID",strItemID+"%"));
			this.sqlConnection1.Open();
			SqlDataReader myReader=mySqlCommand1.ExecuteReader();
			
			TreeView1.Nodes.Clear();
			TreeNode RootNode = new TreeNode();
			// The root carries no ID, and top-level nodes are added directly under it.
			RootNode.ID=null;
			RootNode.Text="产品特征选项";
			TreeView1.Nodes.Add(RootNode);
			
			while(myReader.Read())
			{
				TreeNode newNode = new TreeNode();
				newNode.ID=myReader[0].ToString();
				newNode.Text=myReader[0].ToString()+" "+myReader[1].ToString();
				// Only codes of length 12 get a link; it carries the URL-encoded code and name to
				// chooseitem_main.aspx.
				if(myReader[0].ToString().Length==12)
				{
					newNode.NavigateUrl = "chooseitem_main.aspx?ItemID=" + Server.UrlEncode(myReader[0].ToString())+"&&ItemName="+Server.UrlEncode(myReader[1].ToString());
				}
				InsertIntoTreeView(TreeView1.Nodes[0],newNode);
			}
			// Node links open in the frame named frame_main.
			TreeView1.Target ="frame_main";

			myReader.Close();
			this.sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if (!IsPostBack)
			{
				// The rule is loaded before the tree is filled. The product prefix is removed from
				// the session after use, so it is used once.
				GetEncodeRule_FLBH();
				if (Session["strProduct"] != null)
				{
					string str=Session["strProduct"].ToString();
					if(str!=null)
					{					
						 FillTreeView(str);
					}
					Session.Remove("strProduct"); 
				}
			}
		}

		#region Web Form 设计器生成的代码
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
