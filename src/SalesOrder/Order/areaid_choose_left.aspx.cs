/*
 * Builds a tree of area categories whose codes are nested by prefix. GetEncodeRule_FLBH reads
 * parameter 118 as a string of digits, each digit being the code length of one level, and turns it
 * into per-level and cumulative lengths. FillTreeView reads the codes in order, makes an unnamed
 * root, and inserts each code under the node whose ID is its parent-level prefix. The rule must be
 * loaded before the tree is filled, and both run only on the first request. Each node links to
 * public_main.aspx in frame "frame_main".
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;


namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// areaid_choose_left 的摘要说明。
	/// </summary>
	public class areaid_choose_left : System.Web.UI.Page
	{
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;

		//编码规则
		protected int[][] arrEncodeRule;
		
		//从参数规则表取得编码规则
		private void GetEncodeRule_FLBH()
		{
			//待编码值
			string strEncodeRule = "" ;

			int i ;

			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = this.sqlConnection1;
			myCommand.CommandText = "Select 设置值 From 系统数据_参数规则 Where 参数编号= 118 ";
			sqlConnection1.Open();
			SqlDataReader myReader = myCommand.ExecuteReader() ;
			if(myReader.Read())
			{
				strEncodeRule = myReader[0].ToString() ;
			}

			//规则数组
			arrEncodeRule = new int[strEncodeRule.Length + 1][];
			for (i = 0 ; i < (strEncodeRule.Length + 1) ; i++)
			{
				arrEncodeRule[i] = new int[2];
			}

			//第0级没有。
			arrEncodeRule[0][0] = 0 ;
			arrEncodeRule[0][1] = 0 ;
			//第一级开始有。
			for  ( i = 1 ; i < (strEncodeRule.Length + 1) ; i++)
			{
				// Subtracting '0' turns the digit character into its number value.
				arrEncodeRule[i][0] = strEncodeRule[i - 1] - '0';
				arrEncodeRule[i][1] = arrEncodeRule[i - 1][1] + arrEncodeRule[i][0];
			}

			myReader.Close();
			sqlConnection1.Close();
		}

		//往TreeView控件中插入节点
		private void InsertIntoTreeView(TreeNode theRoot,TreeNode node)
		{
			string strTempGrandFZBH="";
			int iTempDepth;
			TreeNode tempTreeNode = null;

			// A code exactly as long as level 1 goes straight under the root.
			if(node.ID.ToString().Length == arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(node) ;
			}
			else
			{
				// For the rule "222", the code "010203" is at depth 3. Its parent prefix is the
				// first 4 characters, "0102", which is searched for from the root.
				iTempDepth = GetDepthofMine(node) - 1 ;
				strTempGrandFZBH = node.ID.Substring(0,arrEncodeRule[iTempDepth][1]);
				//为查找到的节点 temptn 赋值
				FindNodeByID(TreeView1.Nodes[0],strTempGrandFZBH,ref tempTreeNode) ;
				tempTreeNode.Nodes.Add(node) ;
			}

		}

		//按节点的ID来查找节点，返回一个对象为节点。
		private void FindNodeByID(TreeNode theRoot,string szID,ref TreeNode theAnswer)
		{
			// Searches the whole subtree depth-first and keeps the last matching node. theAnswer
			// stays as passed in when nothing matches.
			foreach(TreeNode theNode in theRoot.Nodes)
			{
				FindNodeByID(theNode,szID,ref theAnswer);
				if(theNode.ID == szID)
				{
					theAnswer = theNode;
				}
			}
		}


		//取得记录级数
		private int GetDepthofMine(TreeNode theNode)
		{
			// The depth is the level whose total code length equals the ID length. When no level
			// matches, the method returns -1.
			for(int i = 1 ; i <= arrEncodeRule.Length ; i++)
			{
				if(theNode.ID.ToString().Length == arrEncodeRule[i][1])
				{
					return i;
				}
			}

			return -1 ;
		}

		private void FillTreeView()
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = this.sqlConnection1;
			// Ordering by code puts each parent before its children, because a parent code is a
			// prefix of its children's codes.
			myCommand.CommandText = "select 分类编号,地区名称 from  基础信息_地区分类 order by 分类编号";
			sqlConnection1.Open();
			SqlDataReader myReader = myCommand.ExecuteReader();
			TreeView1.Nodes.Clear();
			TreeNode tn = new TreeNode();
			tn.ID = null;
			tn.Text = "地区分类";
			TreeView1.Nodes.Add(tn);

			//加入新节点
			while(myReader.Read())
			{
				tn = new TreeNode();
				tn.ID = myReader[0].ToString();
				tn.Text = myReader[0].ToString() +" " +myReader[1].ToString();
				//加入NavigateUrl地址
				tn.NavigateUrl = string.Format("public_main.aspx?publicID={0}",Server.UrlEncode(myReader[0].ToString()));
					
				InsertIntoTreeView(TreeView1.Nodes[0],tn);
			}
			TreeView1.Target = "frame_main";

			myReader.Close();
			sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if( Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(this.Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{
				this.GetEncodeRule_FLBH();
                this.FillTreeView();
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
			this.ID = "areaid_frame";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
