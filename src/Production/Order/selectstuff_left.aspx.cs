/*
 * Builds a tree of 物料档案_物料分类 categories whose links load selectstuff_main.aspx in frame_main. A
 * parameter row gives the code length of each level and is turned into arrEncodeRule. Each code is
 * then placed under the node whose code is its prefix of the parent level's length. The rule must
 * be loaded before the tree is filled, and both steps run only on the first request of a logged-in
 * user.
 */
namespace brametra.Production.Order
{
	using System;
	using System.Web;
	using Microsoft.Web.UI.WebControls; 
	using System.Data.SqlClient;
	using System.Configuration;

	/// <summary>
	///		selectstuff_left 的摘要说明。
	/// </summary>
	public class selectstuff_left : System.Web.UI.Page
	{
		protected TreeView TreeView1;
		/// <summary>
		/// Row i holds the code length of level i and the total code length up to level i; row 0 is
		/// all zero.
		/// </summary>
		protected int[][] arrEncodeRule;
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// 得到各级编码规则长度
		/// </summary>	
		private void GetEncodeRule_FLBH()
		{
			String szRule="";
			SqlCommand mycommand=new SqlCommand();

			mycommand.Connection=sqlConnection1;
			mycommand.CommandText="Select 设置值 From 系统数据_参数规则 Where 参数编号= 116 ";
			sqlConnection1.Open();
			SqlDataReader dreader=mycommand.ExecuteReader();
			
			if (dreader.Read())
			{
				szRule=dreader[0].ToString();
			}
			
			//Calculate the encode rule
			arrEncodeRule=new int[szRule.Length+1][];
			for (int loop=0;loop<szRule.Length+1;loop++)
				arrEncodeRule[loop]=new int[2];//3 depth or 2 columns

			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			for (int loop=1;loop<szRule.Length+1;loop++)
			{
				// Each rule character is a digit, converted to its value by subtracting the code
				// of '0'; for example, rule 223 gives rows (0,0), (2,2), (2,4), (3,7).
				arrEncodeRule[loop][0]=szRule[loop-1]-48;
				arrEncodeRule[loop][1]=arrEncodeRule[loop-1][1]+arrEncodeRule[loop][0];
			}
			dreader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// 把节点插入树
		/// </summary>	
		private void InsertIntoTreeView(TreeNode theRoot,TreeNode node)
		{
			String szID="";
			// Top level is recognised purely by length; with rule 223 that is any 2-character
			// code.
			if (node.ID.ToString().Length==arrEncodeRule[1][1])//如果是顶级目录，直接加入
			{
				theRoot.Nodes.Add(node);
			}
			else//如果不是顶级目录，根据编码规则，截取字符串，找到父级节点，加入子目录
			{
				// The parent level is one below the node's level; with rule 223, code 0102003 is
				// level 3, so its parent is 0102, its first 4 characters.
				int theDepth=GetDepthofMine(node)-1;
				szID=node.ID.Substring(0,arrEncodeRule[theDepth][1]);
				TreeNode theFounder=null;
				// The parent must already be in the tree; FillTreeView orders rows by 分类编号 so that
				// shorter prefix codes arrive before their children.
				FindNodeByID(TreeView1.Nodes[0],szID,ref theFounder);//从顶部开始查找

				theFounder.Nodes.Add(node);

			}

		}
		/// <summary>
		/// 查找编号为szID的节点
		/// </summary>	
		private void FindNodeByID(TreeNode theRoot,string szID,ref TreeNode theAnswer)
		{
			// Searches depth-first over all descendants without stopping early, checking children
			// before their parent, and a later match overwrites an earlier one.
			foreach (TreeNode tnode in theRoot.Nodes)		
			{
				FindNodeByID(tnode,szID,ref theAnswer);			
				if (tnode.ID==szID)
				{
					theAnswer=tnode;
				}
			}
		}

		/// <summary>
		/// 查找某节点的深度
		/// </summary>
		private int GetDepthofMine(TreeNode theNode)
		{
			// Returns the level whose total length equals the code's length, or -1 when no level
			// matches.
			for (int loop=1;loop<=arrEncodeRule.Length;loop++)
			{
				if (theNode.ID.Length==arrEncodeRule[loop][1])
					return loop;
			}
			return -1;
		}
		/// <summary>
		/// 填充树结构的方法
		/// </summary>	
		private void FillTreeView()
		{
			SqlCommand mycommand=new SqlCommand();

			mycommand.Connection=sqlConnection1;
			mycommand.CommandText="select 分类编号,分类名称 from  物料档案_物料分类 order by 分类编号";
			sqlConnection1.Open();
			SqlDataReader dreader=mycommand.ExecuteReader();
			
			//Clear the nodes
			TreeView1.Nodes.Clear();

			//Add the top 
			TreeNode theRoot=new TreeNode();
			theRoot.ID=null;
			theRoot.Text="物料分类";
			TreeView1.Nodes.Add(theRoot);
				
			while(dreader.Read())
			{
				TreeNode tnode=new Microsoft.Web.UI.WebControls.TreeNode();
				tnode.ID=dreader[0].ToString();
				tnode.Text=dreader[0].ToString()+" "+dreader[1].ToString();
				// The code is URL-encoded into the publicID query value that selectstuff_main
				// reads.
				tnode.NavigateUrl=String.Format("selectstuff_main.aspx?publicID={0}",Server.UrlEncode(dreader[0].ToString())
					);
				InsertIntoTreeView(TreeView1.Nodes[0],tnode);//Insert the node in the TreeView
			}
			TreeView1.Target="frame_main";
			dreader.Close();
			sqlConnection1.Close();
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			//Ensure the Page isn't a PostBack
			if (!IsPostBack)
			{
				GetEncodeRule_FLBH();
				FillTreeView();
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
			this.ID="selectstuff_left";
			this.Load += new System.EventHandler(this.Page_Load);
			
		}
		#endregion
	}
}
