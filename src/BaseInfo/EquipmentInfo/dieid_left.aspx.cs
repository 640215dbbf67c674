/*
 * Builds the category tree for 工艺路线_模具分类 in the left frame. GetEncodeRule_FLBH first turns the
 * coding rule stored as parameter 230 into a table of level lengths. FillTreeView then reads the
 * categories in code order and places each one under the node whose code is its prefix at the
 * level above. Every node links to dieid_main.aspx in frame_main with its code and name.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.Web.UI.WebControls;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	/// dieid_left 的摘要说明。
	/// </summary>
	public class dieid_left : System.Web.UI.Page
	{
		private SqlConnection sqlConnection1 = new SqlConnection( System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] );
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;

		/// <summary>
		/// Row i holds the digit count of level i and the total code length up to level i, with row
		/// 0 fixed at [0,0]. For example, rule '223' gives [0,0],[2,2],[2,4],[3,7].
		/// </summary>
		protected int[][] arrEncodeRule; 

		private void GetEncodeRule_FLBH()
		{
			string szEncodeRuleTemp = "";
			int i;

			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;		

			//查询系统数据_参数规则
			cmd.CommandText = "Select 设置值 From 系统数据_参数规则 Where (参数编号=230) ";

			sqlConnection1.Open();
			SqlDataReader sqlRead = cmd.ExecuteReader();
			if ( sqlRead.Read() )
			{
				szEncodeRuleTemp = sqlRead[0].ToString();
			}

			//arrEncodeRule存储"固定位数"和"截止位数"
			arrEncodeRule = new int[szEncodeRuleTemp.Length+1][];
			for ( i=0; i<szEncodeRuleTemp.Length+1; i++ )
			{
				arrEncodeRule[i] = new int[2];
			}

			//设置"固定位数"和"截止位数"的值
			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;
			for ( i=1; i<szEncodeRuleTemp.Length+1; i++ )
			{
				// Subtracting 48, the character code of '0', turns each rule character into its
				// digit value. The running sum in column 1 then gives the code length at each
				// level.
				arrEncodeRule[i][0] = szEncodeRuleTemp[i-1] - 48;
				arrEncodeRule[i][1] = arrEncodeRule[i-1][1] + arrEncodeRule[i][0];
			}

			sqlRead.Close();		
			sqlConnection1.Close();
		}


		private void InsertIntoTreeView( TreeNode theRoot, TreeNode node )
		{
			string szAns = "";
			int iDepth;

			// A code as long as level 1 goes straight under the root. Otherwise its parent is the
			// prefix whose length is the total for the level above; with rule '223', code '0102'
			// finds parent '01'.
			if ( node.ID.ToString().Length == arrEncodeRule[1][1] ) //如果是第一级节点,直接加入到根节点
				theRoot.Nodes.Add(node); 
			else   //如果不是第一级节点
			{
				iDepth = GetDepthofMine( node ) - 1;  //得到父节点的深度
				szAns = node.ID.Substring( 0, arrEncodeRule[iDepth][1] );//得到父节点的ID
				TreeNode mynode = null;
				// This relies on the parent already being in the tree. The ordering by 分类编号 in
				// FillTreeView provides that, since a prefix sorts before the codes that extend
				// it.
				FindNodeByID( TreeView1.Nodes[0], szAns, ref mynode );//通过节点ID得到父节点
				mynode.Nodes.Add(node);  //将此节点添加到它的父节点之下
			}
		}


		/// <summary>
		/// Searches the whole subtree depth-first without stopping at a match. If several nodes
		/// share an ID, the last one visited is returned.
		/// </summary>
		private void FindNodeByID( TreeNode theRoot, string szID, ref TreeNode theAnswer )
		{
			foreach ( TreeNode tn in theRoot.Nodes )
			{
				FindNodeByID( tn, szID, ref theAnswer );
				if ( tn.ID == szID )
					theAnswer = tn;
			}
		}


		/// <summary>
		/// Returns the level whose total length equals the code length, or -1 if none does. With
		/// rule '223', a code of length 4 gives 2.
		/// </summary>
		private int GetDepthofMine( TreeNode theNode )
		{
			for ( int i=1; i<arrEncodeRule.Length; i++ )
			{
				if ( theNode.ID.Length == arrEncodeRule[i][1] )
					return i;
			}

			return -1;
		}


		//填充树 
		private void FillTreeView()
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1; 
			cmd.CommandText = "select 分类编号,分类名称 from 工艺路线_模具分类 order by 分类编号 ";

			sqlConnection1.Open();
			SqlDataReader dreader = cmd.ExecuteReader();

			TreeView1.Nodes.Clear();

			// The root node has no ID and links to dieid_main with empty DieID and DieName.
			TreeNode tn = new TreeNode();
			tn.ID = null;
			tn.NavigateUrl = "dieid_main.aspx?DieID=" + "&" + "DieName=" ;
			tn.Text = "工艺路线_模具分类";

			TreeView1.Nodes.Add(tn);

			while ( dreader.Read() )
			{
				tn = new TreeNode();
				tn.ID = dreader[0].ToString();
				tn.Text = dreader[0].ToString() + " " + dreader[1].ToString(); 
				tn.NavigateUrl = "dieid_main.aspx?DieID=" + Server.UrlEncode( dreader[0].ToString() ) + "&" + "DieName=" + Server.UrlEncode( dreader[1].ToString() );

				this.InsertIntoTreeView(TreeView1.Nodes[0], tn);
			}

			TreeView1.Target = "frame_main";

			dreader.Close();		
			sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if( Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				this.Response.Redirect(this.Request.ApplicationPath + "/PleaseLogin.aspx");
				this.Response.End();
				return;
			}

			if( !IsPostBack )  //如果该页面是第一次加载
			{
				this.GetEncodeRule_FLBH();
				this.FillTreeView();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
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
