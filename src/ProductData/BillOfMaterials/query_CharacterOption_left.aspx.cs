/*
 * Builds a tree of all feature options from 特征选项_选项编号 whose links open in the frame_main frame.
 * Option numbers are hierarchical codes whose level lengths come from a digit string read by
 * GetEncodeRule_FLBH, which must run before FillTreeView. InsertIntoTreeView uses those lengths to
 * find each node's parent by the prefix of its number. Both run only on the first request.
 */
namespace brametra.ProductData.BillOfMaterials
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;
	using TreeView = Microsoft.Web.UI.WebControls.TreeView;
	using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

	public class query_CharacterOption_left : System.Web.UI.Page
	{
		protected TreeView TreeView1;
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		//编码规则
		protected int [][] arrEncodeRule;
		#region 私有方法
		/// <summary>
		/// Each digit of the setting is one level's length: arrEncodeRule[i][0] is the length of
		/// level i and [i][1] the total length up to it, with row 0 all zeros. For "2233" the rows
		/// are (0,0), (2,2), (2,4), (3,7), (3,10). When no row is found the string is empty and
		/// only row 0 exists.
		/// </summary>
		void GetEncodeRule_FLBH  ()
			//获取编码规则
		{
			string encodeRule = "";

			SqlCommand sqlCommand1 = new SqlCommand ();
			sqlCommand1.Connection = sqlConnection1;
			sqlCommand1.CommandText = "Select 设置值 From 系统数据_参数规则 Where 参数编号= 234 ";

			sqlConnection1.Open ();
			SqlDataReader dataReader1 = sqlCommand1.ExecuteReader ();
			if (dataReader1.Read())
				encodeRule = dataReader1[0].ToString();

            arrEncodeRule = new int [encodeRule.Length + 1][];
			for (int i = 0; i < encodeRule.Length + 1; i ++)   arrEncodeRule[i] = new int[2];

			arrEncodeRule[0][0] = 0; //编码级,层
			arrEncodeRule[0][1] = 0; //编码级,累积
			
			for (int i = 1; i < encodeRule.Length + 1; i ++)
			{
				// Subtracting 48 turns a digit character into its value, so '3' becomes 3; any
				// other character gives a meaningless length.
				arrEncodeRule [i][0] = encodeRule[i - 1] - 48;
				arrEncodeRule [i][1] = arrEncodeRule [i - 1][1] + arrEncodeRule [i][0];
			}

			dataReader1.Close();
			sqlConnection1.Close();
		}
		void InsertIntoTreeView (TreeNode theRoot, TreeNode node)
			//将node插入到treeview中
			//参数theRoot表示对父结点的引用，插入后刷新(因为是传引用)
		{
			string szID = "";

            // Codes as long as the first level hang directly under the root; any other code goes
            // under the node whose code is its prefix one level up, so with the rule above 0102345
            // (depth 3) goes under 0102.
            if (node.ID.ToString().Length == arrEncodeRule[1][1])
				theRoot.Nodes.Add (node);
			else 
			{
				int theDepth = GetDepthofMine (node) - 1;
				szID = node.ID.Substring (0, arrEncodeRule [theDepth][1]); 
				TreeNode theParent = null;
				// The search always starts at the top of the whole tree, so the parent must
				// already be inserted; the query's order by 选项编号 sorts a prefix before its longer
				// codes.
				FindNodeByID (TreeView1.Nodes[0], szID, ref theParent);
				theParent.Nodes.Add (node);
			}
		}

		void FindNodeByID(TreeNode theRoot, string szID, ref TreeNode theAnswer)
			//在theRoot节点下查找ID为szID的结点(树的先根遍历)
			//如果指定节点存在，则theAnswer做为引用参数返回该节点
		{
			// Children are searched before an item is compared, and a later match overwrites an
			// earlier one; with unique codes that gives the one node. theAnswer stays as passed
			// when nothing matches.
			foreach (TreeNode item in theRoot.Nodes)
			{
				FindNodeByID(item, szID, ref theAnswer);
				if (item.ID == szID)  
					theAnswer = item;
			}
		}
		
		int GetDepthofMine (TreeNode theNode)
			//求node所对应节点的深度
			//参数：node，某颗树的一个节点
			//返回值：该节点的深度
		{
            // Depth is the level whose cumulative length equals the code length; a length that
            // falls between levels gives -1.
            for (int i=1; i < arrEncodeRule.Length; i++)
                if (theNode.ID.Length == arrEncodeRule[i][1])
                    return i;
            return -1; //没有深度
		}
		
		private void FillTreeView ()
		{
			//装载特征选项树
			//1.从数据库中读出选项的所有信息

			SqlCommand sqlCommand1 = new SqlCommand ();
			sqlCommand1.Connection = sqlConnection1;
			sqlCommand1.CommandText = "select 选项编号,选项名称 from  特征选项_选项编号 order by 选项编号";

			sqlConnection1.Open();
			SqlDataReader dataReader1 = sqlCommand1.ExecuteReader();
			
			//2.将选项加到TreeView中
	
			//2.1选项树的根
			TreeView1.Nodes.Clear ();
			TreeNode treeNode1 = new TreeNode();
			// The root has no code, and FindNodeByID compares only descendants, so the root is
			// never taken as a parent.
			treeNode1.ID = null;
			treeNode1.Text = "产品_特征_选项";
			TreeView1.Nodes.Add(treeNode1);

			//2.2生成选项树的其他结点
			while (dataReader1.Read())
			{
				//2.3创建新结点
				treeNode1 = new TreeNode();

				treeNode1.ID = dataReader1[0].ToString(); 
				treeNode1.Text = dataReader1[0].ToString() + " " + dataReader1[1].ToString();
				// Each node links to the main page with the option number URL-encoded in the query
				// string.
				treeNode1.NavigateUrl = string.Format ("query_CharacterOption_main.aspx?query_CharacterOptionID={0}",Server.UrlEncode(dataReader1[0].ToString()));
			
				//2.4将所生成的结点插入到TreeView1中适当的位置
				InsertIntoTreeView(TreeView1.Nodes[0], treeNode1);
			}

			TreeView1.Target = "frame_main";

			dataReader1.Close();
			sqlConnection1.Close();
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End () ;
			}

			if (! IsPostBack)
			{
				GetEncodeRule_FLBH();
				FillTreeView();
			}

		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
