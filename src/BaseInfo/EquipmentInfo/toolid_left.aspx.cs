/*
 * Draws the tool category tree, with links that open toolid_main.aspx in frame_main. Category
 * numbers are hierarchical: a digit string from parameter 228 gives each level's length, which
 * GetEncodeRule_FLBH turns into per-level and cumulative lengths. FillTreeView then places each
 * category under the node whose number is its prefix.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	///		Toolid_left 的摘要说明。
	/// </summary>
	public class toolid_left : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		private System.Data.SqlClient.SqlConnection sqlConnection1 =new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected ZenberiaDataBase hexiedb=new ZenberiaDataBase();					//数据操作类
		/// <summary>
		/// Row i holds level i's length and the total length up to level i; row 0 is zeros. For
		/// rule "223" the rows are {0,0},{2,2},{2,4},{3,7}.
		/// </summary>
		protected int[][] arrEncodeRule;

		private void GetEncodeRule_FLBH()			//编码规则
		{
			string str="";
			int i;
			System.Data.SqlClient.SqlCommand mycom=new System.Data.SqlClient.SqlCommand();
			mycom.Connection=this.sqlConnection1;
			mycom.CommandText="Select 设置值 From 系统数据_参数规则 Where  (参数编号=228) ";	//取编码规则
			this.sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader mydr=mycom.ExecuteReader();
			if(mydr.Read())
			{
				str=mydr[0].ToString();
			}
			arrEncodeRule=new int[str.Length+1][];
			for(i=0;i<str.Length+1;i++)
			{
				arrEncodeRule[i]=new int[2];
			}
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			for(i=1;i<str.Length+1;i++)//装载编码规则
			{
				// Subtracting 48 turns each digit character into its value. An empty rule leaves
				// only row 0.
				arrEncodeRule[i][0]=str[i-1]-48;
				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}
			mydr.Close();
			this.sqlConnection1.Close();
		}

		/// <summary>
		/// A first-level number goes straight under the root. Otherwise the parent is the prefix
		/// one level shorter: with rule "223", "0102" is level 2, so its parent is "01". A number
		/// of unknown length, or one whose parent is absent, falls back to the root.
		/// </summary>
		private void InsertIntoTreeView(TreeNode theRoot,TreeNode node)		//将节点插入树形空载容器中
		{
			string szParentID="";
			int iDepth;
			TreeNode theP=null;
			if(node.ID.ToString().Length==arrEncodeRule[1][1])
			{//根下的二级节点处理
				theRoot.Nodes.Add(node);
				return;
			}
			iDepth=GetDepthofMine(node)-1;
			if(iDepth<1)
			{
				theRoot.Nodes.Add(node);
				return;
			}
			szParentID=node.ID.Substring(0,arrEncodeRule[iDepth][1]);
			FindNodeByID(TreeView1.Nodes[0],szParentID,ref theP);
			if(theP==null)
				theP=theRoot;
			theP.Nodes.Add(node);
		}
		/// <summary>
		/// Children are searched before the node itself is compared, and a later match overwrites
		/// an earlier one. theAnswer stays unchanged if nothing matches.
		/// </summary>
		private void FindNodeByID(TreeNode theRoot,string szID,ref TreeNode theAnswer)			//查找父亲节点
		{
			foreach(TreeNode node in theRoot.Nodes)
			{//添加处理
				
				FindNodeByID(node,szID,ref theAnswer);
				if(node.ID==szID)
				{
					theAnswer=node;
				}
			}

		}
		private int GetDepthofMine(TreeNode theNode)	//该结点属于第几级
		{
			int i=0;
			for(i=1;i<arrEncodeRule.Length;i++)
			{
				if(theNode.ID.Length==arrEncodeRule[i][1])
					return i;
			}
			return -1;
		}
		private void FillTreeView()			//填充树形栏
		{
			System.Data.SqlClient.SqlCommand mycom=new System.Data.SqlClient.SqlCommand();
			mycom.Connection=this.sqlConnection1;
			// Sorting by number puts "01" before "0102", so a parent is already in the tree when
			// its child arrives.
			mycom.CommandText="select 分类编号,分类名称 from 工艺路线_工具分类 order by 分类编号 ";	//取工具分类
			this.sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader mydr=mycom.ExecuteReader();
			this.TreeView1.Nodes.Clear();
			TreeNode node=new TreeNode();
			node.ID=null;
			node.NavigateUrl="toolid_main.aspx?ToolID=&ToolName=";
			node.Text="工艺路线_工具分类";
			this.TreeView1.Nodes.Add(node);
			while(mydr.Read())						//指定编码规则的作用
			{
				node=new TreeNode();					//建立新的树形节点
				node.ID=mydr[0].ToString();
				node.Text=mydr[0].ToString()+" "+mydr[1].ToString();
				node.NavigateUrl=String.Format("toolid_main.aspx?ToolID={0}&ToolName={1}",this.Server.UrlEncode(mydr[0].ToString()),this.Server.UrlEncode(mydr[1].ToString()));
				InsertIntoTreeView(TreeView1.Nodes[0],node);
			}

			this.TreeView1.Target="frame_main";

			mydr.Close();
			this.sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// 在此处放置用户代码以初始化页面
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
