/*
 * Builds the left-frame tree of feature options for one product code, placing each option under
 * its parent by a segmented code rule. On the first request, GetEncodeRule_FLBH must run before
 * FillTreeView, because insertion reads the cumulative segment widths stored in arrEncodeRule.
 * That array is a plain field and is built only on non-postback requests. Each row read becomes a
 * node, FindNodeByID finds its parent by code prefix, and options with 12-character codes link
 * into the main frame.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// feature selection: tree-view of feature: this is the left frame of feature setting.
	/// </summary>
	public class chooseitem_left : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		
		/// <summary>
		/// feature encode rule
		/// </summary>
		protected int[][] arrEncodeRule;

		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		protected SqlConnection sqlConnection2 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		
		#region 得到编码规则
		/// <summary>
		/// Reads one rule string whose characters are digits, each the width of one code segment,
		/// and turns it into rows of width and cumulative width, with row 0 as the root at 0 and 0.
		/// For a rule "2233" the rows are [0,0], [2,2], [2,4], [3,7], [3,10]. When no rule row is
		/// read the string stays empty and only the root row exists.
		/// </summary>
		private void GetEncodeRule_FLBH()
		{
			string FLBH_Rule="";
			int i;
			SqlCommand sqlCommand_FLBH=new SqlCommand();
			sqlCommand_FLBH.Connection=this.sqlConnection1;
			sqlCommand_FLBH.CommandText="Select 设置值 From 系统数据_参数规则 Where 参数编号= '234' ";
			sqlConnection1.Open();
			SqlDataReader dbRead_FLBH=sqlCommand_FLBH.ExecuteReader();
			if(dbRead_FLBH.Read())
			{
				FLBH_Rule=dbRead_FLBH[0].ToString();
			}
			//组数 = 分类编号段数 + 1(可选的)
			arrEncodeRule=new int[FLBH_Rule.Length+1][];

			for(i=0;i<FLBH_Rule.Length+1;i++)
			{
				arrEncodeRule[i]=new int[2];
			}
			//第0行代表根节点
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			//			
			//分类编号段的位数和其累计位数
			for (i=1;i<FLBH_Rule.Length+1;i++)
			{
				//位数
				arrEncodeRule[i][0]=FLBH_Rule[i-1]-'0';
				//累计位数
				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}	
			//最后一行代表被选物料的物料编号的总位数


			dbRead_FLBH.Close();
			sqlConnection1.Close();
		}
		#endregion

		#region 根据被选零件的编码特征在树的适当位置插入被选零件节点
		/// <summary>
		/// 根据被选零件的编码特征在树的适当位置插入被选零件节点
		/// </summary>
		/// <param name="theRoot">树的根</param>
		/// <param name="node">被选零件节点</param>
		/// <remarks>编码规则编码结构不可变</remarks>
		private void InsertIntoTreeView(Microsoft.Web.UI.WebControls.TreeNode theRoot, Microsoft.Web.UI.WebControls.TreeNode node)
		{
			string szNodeID="";
			int nDepth;
			Microsoft.Web.UI.WebControls.TreeNode theTargetNode=null;

			// A code as long as the first segment is a top-level option and hangs directly under
			// the root.
			if(node.ID.ToString().Length==arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(node);
				return;
			}
			// GetDepthofMine gives the segment count of the code, and one less gives the parent's
			// level, whose cumulative width is the prefix length. With the rule above, a
			// 7-character code has depth 3, so its parent is the node whose ID is its first 4
			// characters.
			nDepth=GetDepthofMine(node)-1;
			szNodeID=node.ID.Substring(0,arrEncodeRule[nDepth][1]);
			theTargetNode=null;

			FindNodeByID(TreeView1.Nodes[0] as Microsoft.Web.UI.WebControls.TreeNode,szNodeID,ref theTargetNode);
			theTargetNode.Nodes.Add(node);
		}
		#endregion

		#region 通过树的先序遍历算法查找ID为szID的节点
		private void FindNodeByID(Microsoft.Web.UI.WebControls.TreeNode theRoot, string szID, ref Microsoft.Web.UI.WebControls.TreeNode theAnswer)
		{		
			// Searches each child's subtree before testing the child itself and overwrites
			// theAnswer on every match, so the last match in that order is kept and a miss leaves
			// theAnswer unchanged.
			foreach (Microsoft.Web.UI.WebControls.TreeNode childNode in theRoot.Nodes)
			{
				this.FindNodeByID(childNode,szID, ref  theAnswer);
				if (childNode.ID==szID)
					theAnswer = childNode ;
			}
			
		}
		#endregion

		#region 通过检测树节点的编码的长度决定其在树中的深度，方便树的增长
		/// <summary>
		/// 通过检测树节点的编码的长度决定其在树中的深度，方便树的增长
		/// </summary>
		/// <param name="theNode">count the depth of which tree node</param>
		/// <returns>depth if success, of else -1 </returns>
		private int GetDepthofMine(Microsoft.Web.UI.WebControls.TreeNode theNode)
		{
			for(int i=1;i<arrEncodeRule.Length;i++)
			{
				if(theNode.ID.Length==arrEncodeRule[i][1])
				{
					return i;
				}
			}
			return -1;
		}
		#endregion

		#region 生成Root节点之下整棵树
		private void FillTreeView(string strItemID)
		{
			SqlCommand sqlCommand_FLBH=new SqlCommand();
			
			sqlCommand_FLBH.Connection=this.sqlConnection1;
			// Ordering by code puts each prefix before the longer codes that extend it, so a
			// parent node already exists when its children are inserted.
			sqlCommand_FLBH.CommandText="select 选项编号,选项名称 from  特征选项_选项编号  where  选项编号 like @ItemID + '%' order by 选项编号";
			sqlCommand_FLBH.Parameters.Add(new SqlParameter("@ItemID",strItemID));
			sqlConnection1.Open();
			SqlDataReader dbRead_FLBH=sqlCommand_FLBH.ExecuteReader();

			TreeView1.Nodes.Clear();
			
			Microsoft.Web.UI.WebControls.TreeNode root=new Microsoft.Web.UI.WebControls.TreeNode();
			
			// The root carries no code; top-level options are attached to it directly by
			// InsertIntoTreeView.
			root.ID=null;
			root.Text="产品特征选项";
			
			TreeView1.Nodes.Add(root);

			while(dbRead_FLBH.Read())
			{
				Microsoft.Web.UI.WebControls.TreeNode theNewNode=new Microsoft.Web.UI.WebControls.TreeNode();

				theNewNode.ID=dbRead_FLBH[0].ToString();
				theNewNode.Text=dbRead_FLBH[0].ToString()+" "+dbRead_FLBH[1].ToString();
				
				if(dbRead_FLBH[0].ToString().Length==12)
				{
					theNewNode.NavigateUrl=string.Format("chooseitem_main.aspx?ItemID={0}&&ItemName={1}",Server.UrlEncode(dbRead_FLBH[0].ToString()),Server.UrlEncode(dbRead_FLBH[1].ToString()));
				}
				this.InsertIntoTreeView(TreeView1.Nodes[0] as Microsoft.Web.UI.WebControls.TreeNode,theNewNode);
			}
			// Links open in the frame named frame_main, where chooseitem_main reads ItemID and
			// ItemName from the query string.
			TreeView1.Target="frame_main";
			dbRead_FLBH.Close();
			sqlConnection1.Close();
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			//check if login
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			
			if(!IsPostBack)
			{
				GetEncodeRule_FLBH();
				if(Session["strProduct"]!=null)
				{
					string strBomCodeIn =Session["strProduct"].ToString();
					if (strBomCodeIn!=null)
					{
						FillTreeView(strBomCodeIn);
					}
					// Removing the product code makes it a one-time handoff: a later first request
					// without a new code does not rebuild the tree.
					Session.Remove("strProduct");
				}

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
