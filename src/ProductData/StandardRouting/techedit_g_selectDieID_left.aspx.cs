/*
 * Builds the category tree in the left frame of the die selector. On first load the digits of
 * parameter rule 230 become a table of per-level segment lengths and cumulative code lengths. Each
 * category row, read in code order, is then attached under the node whose ID is its own code cut
 * to the parent level's length. Every node links into frame_main with the category code and name,
 * and the main page uses the code as a prefix when matching die codes.
 */
namespace brametra.ProductData.StandardRouting
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

	/// <summary>
	/// 按照分类编码查找模具编号；
	/// 分类编码参照系统参数规则2.3.0.
	/// </summary>
	public class techedit_g_selectDieID_left : System.Web.UI.Page
	{
		protected brametra.ZenberiaDataBase hexiedb = new ZenberiaDataBase();
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		/// <summary>
		/// Row k holds the segment length of level k in [k][0] and the cumulative code length
		/// through level k in [k][1]. Row 0 is the root, with both values 0.
		/// </summary>
		protected int[][] arrEncodeRule;

		private void GetEncodeRule_FLBH()
		{
			/*
				分类编码：
				分类编码依次规则
				0234567
				01	
				012
				0123		
				01234
				012345
				0123456	
			*/
			string szRule = "";
			int i;

			SqlCommand sqlCommand1=new SqlCommand ();
			sqlCommand1.Connection=sqlConnection1;
			sqlCommand1.CommandText="Select 设置值 From 系统数据_参数规则 Where (参数编号=230) ";

			sqlConnection1.Open();
				
			SqlDataReader dataReader1=sqlCommand1.ExecuteReader();
			if(dataReader1.Read())
			{
				szRule = dataReader1[0].ToString();
			}

			//装入arrEncodeRule数组
			//0234567
			//0123
			//01
			arrEncodeRule = new int[szRule.Length + 1][];
			for(i = 0; i < szRule.Length +1; i++)
			{
				arrEncodeRule[i] = new int[2];
			}

			//第0级
			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;

			i = 1;
			while(i < szRule.Length + 1)
			{
				// Each rule character is one digit giving a level's segment length. For rule
				// "234": [1]={2,2}, [2]={3,5}, [3]={4,9}. An empty rule leaves only the root row.
				arrEncodeRule[i][0] = szRule[i-1] - '0';

				arrEncodeRule[i][1] = arrEncodeRule[i-1][1] + arrEncodeRule[i][0];
				i++;
			}
			

			dataReader1.Close();
			sqlConnection1.Close();
		}

		private void InsertIntoTreeView(TreeNode theRoot, TreeNode node)
		{
			// Codes as long as the first level are top categories and hang directly under the
			// root.
			if(node.ID.ToString().Length == arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(node);
				return;
			}

			//查找父节点
			int nParentDepth;
			string szParentID = "";
			// The parent code is the prefix as long as the level above. With cumulative lengths
			// 2,5,9, code "12345" has depth 2 and parent "12". The parent must already be in the
			// tree, which is why FillTreeView reads rows ordered by code.
			nParentDepth = GetDepthofMine(node) - 1;
			szParentID = node.ID.Substring(0, arrEncodeRule[nParentDepth][1]);

			TreeNode parent = null;
			FindNodeByID(TreeView1.Nodes[0], szParentID, ref parent);
			parent.Nodes.Add(node);
		}
		/// <summary>
		/// Depth-first over the whole subtree without stopping at the first hit, so when IDs
		/// repeat, the last match visited is the one returned.
		/// </summary>
		private void FindNodeByID(TreeNode theRoot, string szID, ref TreeNode theAnswer)
		{
			foreach(TreeNode node in theRoot.Nodes)
			{
				FindNodeByID(node, szID, ref theAnswer);
				if(node.ID == szID)
				{
					theAnswer = node;
				}
			}
		}

		/// <summary>
		/// Returns the first level whose cumulative length equals the code's length, or -1 when no
		/// level matches.
		/// </summary>
		private int GetDepthofMine(TreeNode theNode)
		{
			for(int i = 1; i <= arrEncodeRule.Length; i++)
			{
				if(theNode.ID.Length == arrEncodeRule[i][1])
				{
					return i;
				}
			}

			return -1;
		}

		private void FillTreeView()
		{
			SqlCommand sqlCommand1=new SqlCommand ();
			sqlCommand1.Connection=sqlConnection1;
			sqlCommand1.CommandText="select 分类编号,分类名称 from 工艺路线_模具分类 order by 分类编号 ";

			sqlConnection1.Open();
				
			SqlDataReader dataReader1=sqlCommand1.ExecuteReader();
			TreeView1.Nodes.Clear();

			TreeNode root = new TreeNode();
			// The root has no ID, and its link passes an empty DieID, which the main page treats
			// as matching every die.
			root.ID=null;
            root.NavigateUrl = "techedit_g_selectDieID_main.aspx?DieID=&DieName=";
			root.Text="模具分类";
			
			TreeView1.Nodes.Add(root);

			while(dataReader1.Read())
			{
				root = new TreeNode();
				root.ID=dataReader1[0].ToString();
				root.Text = dataReader1[0].ToString()+" "+dataReader1[1].ToString();

				root.NavigateUrl = string.Format("techedit_g_selectDieID_main.aspx?DieID={0}&DieName={1}", 
					Server.UrlEncode(dataReader1[0].ToString()),
					Server.UrlEncode(dataReader1[1].ToString()));

				InsertIntoTreeView(TreeView1.Nodes[0], root);
			}
			// All node links open in the frame named frame_main.
			TreeView1.Target="frame_main";

			dataReader1.Close();
			sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			
			if( Session["uid"] == null || Session["uid"].ToString()=="" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// The rule table and tree are built only on the first request. arrEncodeRule is not
			// kept across postbacks.
			if(!IsPostBack)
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
