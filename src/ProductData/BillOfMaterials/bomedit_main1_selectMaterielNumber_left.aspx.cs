/*
 * Builds the material category tree for the selector's left frame. On the first request Page_Load
 * reads the code length rule into arrEncodeRule. FillTreeView then reads every category ordered by
 * code and places each one under the node whose code is its prefix one level up. Both steps share
 * sqlConnection1 and open and close it in turn. They must run in this order because placement
 * depends on arrEncodeRule. Every node links to the main page with its code as xID, and the link
 * opens in frame_main.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Microsoft.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// Summary description for bomedit_main1_selectMaterielNumber_left.
	/// </summary>
	public class bomedit_main1_selectMaterielNumber_left : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		/// <summary>
		/// Row i holds the width of code segment i in column 0 and the total code length through
		/// level i in column 1; row 0 is a zero sentinel so row 1 can add to it.
		/// </summary>
		protected int[][] arrEncodeRule;
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
    
		//获取物料分类表的编码规则=================================================================
		private void GetEncodeRule_FLBH()
		{
			string szEncodeRule="";

			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = this.sqlConnection1;
			sqlCommand1.CommandText = "Select 设置值 From 系统数据_参数规则 Where  (参数编号=116) ";

			this.sqlConnection1.Open();
			SqlDataReader myReader = sqlCommand1.ExecuteReader();

			// If the rule row is missing, szEncodeRule stays empty and arrEncodeRule gets only the
			// sentinel row, so any later lookup of row 1 fails.
			if (myReader.Read())
			{
				szEncodeRule = myReader[0].ToString();
			}
      
			// Initialize Zero Row
			this.arrEncodeRule = new int[szEncodeRule.Length+1][];
			for(int i=0;i<szEncodeRule.Length+1;i++)
			{
				this.arrEncodeRule[i] = new int[2];	
			}
			this.arrEncodeRule[0][0]=0;
			this.arrEncodeRule[0][1]=0;
			for (int i=1;i<szEncodeRule.Length+1 ;i++)
			{
				// Subtracting 48 turns each digit character into its value, so each segment width
				// must be a single digit. For rule "223" the rows become [0,0], [2,2], [2,4],
				// [3,7]: top-level codes have 2 characters, second-level 4, third-level 7.
				this.arrEncodeRule[i][0] = szEncodeRule[i-1]-48;
				this.arrEncodeRule[i][1] = this.arrEncodeRule[i-1][1] + this.arrEncodeRule[i][0];
			}
			myReader.Close();
			this.sqlConnection1.Close();
		}	
		// Insert Node into TreeView

		private void InsertIntoTreeView(Microsoft.Web.UI.WebControls.TreeNode theRoot,Microsoft.Web.UI.WebControls.TreeNode node)
		{
			string szParantNodeID = "";
			int current_depth;
			// theAnswer可以返回父结点
			Microsoft.Web.UI.WebControls.TreeNode theAnswer = null;

			// 如果是本身结点可以增加到根结点下面
			if (node.ID.ToString().Length == this.arrEncodeRule[1][1])
			{
				// A code as long as the first level is a top category and hangs directly under the
				// root.
				theRoot.Nodes.Add(node);
				return;
			}
      
			// The level comes from the code length, and the decrement gives the parent level. A
			// length that matches no level gives -1 and then -2, which fails the array index
			// below.
			current_depth = GetDepthofMine(node);
			current_depth--;
			// 比如节点ID为022，层级为2，那么可以找到节点02
			szParantNodeID = node.ID.Substring(0,this.arrEncodeRule[current_depth][1]);
			this.FindNodeByID(this.TreeView1.Nodes[0],szParantNodeID,ref theAnswer);
			// This relies on the parent already being in the tree, which the ordered query
			// provides because a prefix sorts before its longer codes. If no node has that code,
			// theAnswer stays null and Add throws.
			theAnswer.Nodes.Add(node);
		}
    
		//根据ID获取TreeView的结点
		private void FindNodeByID(Microsoft.Web.UI.WebControls.TreeNode theRoot,string szID,ref Microsoft.Web.UI.WebControls.TreeNode theAnswer)
		{
			// Searches the whole subtree depth first, children before the node itself, and keeps
			// the last match rather than stopping at the first. theAnswer is left as passed in
			// when nothing matches.
			foreach(Microsoft.Web.UI.WebControls.TreeNode node in theRoot.Nodes)
			{
				FindNodeByID(node,szID,ref theAnswer);
				if (node.ID==szID)
				{
					theAnswer = node;
				}
			}
			
		}

		// 获取结点的树层级，第一层为1.....
		private int GetDepthofMine(Microsoft.Web.UI.WebControls.TreeNode theNode)
		{
			// Returns the first level whose total length equals the code length, or -1 when none
			// does. Levels start at 1 because row 0 is the sentinel.
			for (int i=1;i<this.arrEncodeRule.Length;i++)
			{
				if (theNode.ID.Length == this.arrEncodeRule[i][1])
				{
					return i;
				}
			}
			return -1;
		}


		// 填充TreeView
		private void FillTreeView()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = this.sqlConnection1;
			sqlCommand1.CommandText = "select 分类编号,分类名称 from 物料档案_物料分类 order by 分类编号 ";

			this.sqlConnection1.Open();
			SqlDataReader myReader = sqlCommand1.ExecuteReader();

			// 清空树并且增加根
			this.TreeView1.Nodes.Clear();
			Microsoft.Web.UI.WebControls.TreeNode xNode = new Microsoft.Web.UI.WebControls.TreeNode();
			// The root has no code and links with an empty xID, which the main page treats as
			// listing every material.
			xNode.ID = null;
			xNode.NavigateUrl = "bomedit_main1_selectMaterielNumber_main.aspx?xID=&xName=";
			xNode.Text = "物料分类树";
			xNode.Expanded = true;
			this.TreeView1.Nodes.Add(xNode);

			while (myReader.Read()) 
			{
				xNode = new Microsoft.Web.UI.WebControls.TreeNode();
				xNode.ID = myReader[0].ToString();
				// Node text shows the code, then the name. Both are URL-encoded into the link so
				// the main page reads them back intact from the query string.
				xNode.Text = myReader[0].ToString()+" "+myReader[1].ToString();
				xNode.NavigateUrl = "bomedit_main1_selectMaterielNumber_main.aspx" + string.Format("?xID={0}&xName={1}",Server.UrlEncode(myReader[0].ToString()),Server.UrlEncode(myReader[1].ToString()));
				InsertIntoTreeView(this.TreeView1.Nodes[0],xNode);
			}

			// Clicking a node loads its link in the frame named frame_main rather than in this
			// one.
			this.TreeView1.Target="frame_main";
			myReader.Close();
			this.sqlConnection1.Close();
		}

		// 页面装载时调用
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if (!Page.IsPostBack)
			{
				// The tree is built only on the first request; postbacks do not query again.
				GetEncodeRule_FLBH();
				FillTreeView();
			}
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
