/*
 * Builds the same kind of category tree as the txtFromDbl frame, but its nodes link to
 * techquery_txtToDblData_frame.aspx in frame_main. Category codes nest by leading segments whose
 * lengths are read from system parameter 116. For that reason GetEncodeRule_FLBH must fill
 * arrEncodeRule before FillTreeView inserts any node. Each query method opens and closes one
 * shared connection itself.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using DataTransformService;
using System.Configuration;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;
namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// techquery_txtToDbl_frame 的摘要说明。
	/// </summary>
	public class techquery_txtToDbl_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
	
		/// <summary>
		/// Turns the parameter's digit string into arrEncodeRule: entry 0 is (0,0) and entry j is
		/// (length of segment j, total length of segments 1..j). Each digit is taken as its
		/// character minus '0'. A rule of "2233" yields (2,2), (2,4), (3,7), (3,10); an empty rule
		/// leaves only entry 0.
		/// </summary>
		private void GetEncodeRule_FLBH()
		{
			string	strFLEncodeRule="";
			
			SqlCommand oCommand =new SqlCommand();
			oCommand.Connection=sqlConnection1;

			oCommand.CommandText="Select 设置值 From 系统数据_参数规则 Where  (参数编号=116) ";
			sqlConnection1.Open();
			SqlDataReader oReader = oCommand.ExecuteReader();
			if(oReader.Read())
			{
				strFLEncodeRule=oReader[0].ToString();
			}
			arrEncodeRule = new int[strFLEncodeRule.Length+1][];
			for(int i=0;i<strFLEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i]=new int[2];
			}
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			for(int j=1;j<strFLEncodeRule.Length+1;j++)
			{
				arrEncodeRule[j][0]=(int)(strFLEncodeRule[j - 1]) - (int)'0';
				arrEncodeRule[j][1]=arrEncodeRule[j-1][1]+arrEncodeRule[j][0];
			}    
			oReader.Close();
			sqlConnection1.Close();
		}
		
		/// <summary>
		/// A code whose length equals the first running total is a top-level node. Otherwise its
		/// parent ID is its prefix at the running total one depth up; for example, with "2233" code
		/// 0102305 (depth 3) goes under 0102. Ordering by code in FillTreeView is what makes
		/// parents arrive before their children.
		/// </summary>
		private void InsertIntoTreeView(TreeNode theRoot,TreeNode node)
		{
			string strParentID = "";
			int depthofParentNode;
			TreeNode ParentNode = null;
			//node是CategoryID为分类编码第一字段长度的那些节点.
			if (node.ID.ToString().Length == arrEncodeRule[1][1])
			{
				//把CategoryID为第一字段的那些节点添加到treeview中
				theRoot.Nodes.Add(node);
				return;
			}
			depthofParentNode = GetDepthofMine(node) - 1;
			strParentID = node.ID.Substring(0,arrEncodeRule[depthofParentNode][1]);
			//在整个树中把名字为父节点名的那些添加到找到的节点中?而且总只能找到一个.
			FindNodeByID(TreeView1.Nodes[0],strParentID,ref ParentNode);
			ParentNode.Nodes.Add(node);
		}  
		
		//在树中找一个名字叫"theID"的节点,返回给ref型节点变量onde.
		private void FindNodeByID(TreeNode theRoot,string strID,ref TreeNode theAnswer) 
		{
			// Recurses into each child before testing it and never stops early, so the last
			// matching node visited is returned. theRoot itself is not tested, and theAnswer is
			// unchanged when nothing matches.
			int i;
			for(i=0;i < theRoot.Nodes.Count;++i) 
			{
				FindNodeByID(theRoot.Nodes[i],strID,ref theAnswer);
				if (theRoot.Nodes[i].ID == strID) 
				{
					theAnswer = theRoot.Nodes[i];
				}
			}
		}
		private int GetDepthofMine(TreeNode theNode)
		{
			// Returns the index of the first running total equal to the ID length, or -1; for
			// example, length 7 under "2233" returns 3.
			for (int i=1;i<arrEncodeRule.Length;i++)
			{
				if (theNode.ID.Length==arrEncodeRule[i][1])return i;
			}
			//出错了.
			return -1;
		}
		private void FillTreeView()
		{
			//构造树状图
			SqlCommand oCommand =new SqlCommand();
			oCommand.Connection=sqlConnection1;
			//填写分类编码
			oCommand.CommandText="select 分类编号,分类名称 from 物料档案_物料分类 order by 分类编号 ";
			sqlConnection1.Open();
			SqlDataReader oReader = oCommand.ExecuteReader();
			
			TreeView1.Nodes.Clear();
			
			// The root is added first with a null ID because insertion always searches from
			// TreeView1.Nodes[0].
			TreeNode rootNode = new TreeNode();
			rootNode.ID = null;//CategoryID
			rootNode.NavigateUrl="techquery_txtToDblData_frame.aspx?MaterielID=&MaterielName=";
			rootNode.Text = "物料分类树";//CategoryName
			rootNode.Expanded= true;
			TreeView1.Nodes.Add(rootNode);
			while (oReader.Read()) 
			{
				TreeNode leafNode1 = new TreeNode();
				leafNode1.ID = oReader[0].ToString();//CategoryID
				leafNode1.Text = oReader[0].ToString()+" "+oReader[1].ToString();//CategoryName.
				leafNode1.NavigateUrl=string.Format("techquery_txtToDblData_frame.aspx?MaterielID={0}&MaterielName={1}",Server.UrlEncode(oReader[0].ToString()),Server.UrlEncode(oReader[1].ToString()));
				this.InsertIntoTreeView(TreeView1.Nodes[0],leafNode1);
			}
			TreeView1.Target = "frame_main";
			TreeView1.ShowToolTip = false;
			oReader.Close();
			sqlConnection1.Close();
		}    
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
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

		protected int[][] arrEncodeRule;//变量arrEncodeRule保存编码规则数组.
		private System.Data.SqlClient.SqlConnection sqlConnection1 =  new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	}
}
