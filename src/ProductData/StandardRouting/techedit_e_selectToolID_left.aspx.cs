/*
 * Builds the category tree for the tool picker. Category codes nest by prefix, following a digit
 * string read from the parameter table. GetEncodeRule_FLBH turns that string into cumulative code
 * lengths per level. FillTreeView reads categories in code order, and InsertIntoTreeView hangs
 * each one under the node whose ID equals its parent-length prefix. Every node links into
 * frame_main, so clicking a node loads the main page with that category code as ToolID.
 */
namespace brametra.ProductData.StandardRouting
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		techedit_e_selectToolID_left 的摘要说明。
	/// </summary>
	public class techedit_e_selectToolID_left : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
		/// <summary>
		/// Row i holds the code-segment width of level i in [0] and the total code length up to
		/// level i in [1]. Row 0 is {0,0}.
		/// </summary>
		protected int[][] arrEncodeRule;

		private void  GetEncodeRule_FLBH()
		{
			string strEncod="";
			int i;
		
			System.Data.SqlClient.SqlCommand searchCommand = new System.Data.SqlClient.SqlCommand();
			searchCommand.Connection = sqlConnection1;
			searchCommand.CommandText = "Select 设置值 From 系统数据_参数规则 Where  (参数编号=228) ";
			sqlConnection1.Open();

			System.Data.SqlClient.SqlDataReader dr = searchCommand.ExecuteReader();

			if(dr.Read())
			{
				// If no row is found, the rule string stays empty and the array holds only row 0.
				strEncod = dr[0].ToString();
			}

			this.arrEncodeRule =new int[strEncod.Length+1][];
			
			for(i=0;i< strEncod.Length+1;i++)
			{
				arrEncodeRule[i]=new int[2];
			}

			arrEncodeRule[0][0]= 0;
			arrEncodeRule[0][1]= 0;
			for(i=1;i<strEncod.Length+1;i++)
			{
				// Subtracting 48 turns a digit character into its value. For rule "223" the rows
				// are {0,0},{2,2},{2,4},{3,7}.
				arrEncodeRule[i][0]= System.Convert.ToInt32(strEncod[i-1])-48;
				arrEncodeRule[i][1]= arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}

			dr.Close();
			sqlConnection1.Close();
		}

		private void InsertIntoTreeView(Microsoft.Web.UI.WebControls.TreeNode theRoot, Microsoft.Web.UI.WebControls.TreeNode node)
		{
			string szID ="";
			int i;
			Microsoft.Web.UI.WebControls.TreeNode theAnswer=null;
			// A code as long as the first level is a top category and goes straight under the
			// root.
			if(node.ID.ToString().Length == arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(node);
				return;
			}
			else
			{
				i=GetDepthofMine(node)-1;  //depth
				// For rule "223", code "01020" has length 7, which is depth 3. Its parent prefix
				// is the first 4 characters, "0102".
				szID = node.ID.Substring(0,arrEncodeRule[i][1]);
			}

			// The search always starts from the root node, not from theRoot.
			FindNodeByID(TreeView1.Nodes[0],szID,ref theAnswer);
			theAnswer.Nodes.Add(node);
		}

		private void FindNodeByID(Microsoft.Web.UI.WebControls.TreeNode theRoot, string szID, ref Microsoft.Web.UI.WebControls.TreeNode theAnswer)
		{
			// Depth-first search of the whole subtree. If several nodes match, the last one
			// visited wins.
			foreach(Microsoft.Web.UI.WebControls.TreeNode tvn in theRoot.Nodes)
			{
				FindNodeByID(tvn,szID,ref theAnswer);
				if( tvn.ID ==szID )
				{
					theAnswer = tvn;
				}
			}
		}

		private int GetDepthofMine(Microsoft.Web.UI.WebControls.TreeNode theNode)
		{
			int i;
			// Returns the level whose cumulative length equals the ID length, or -1 when no level
			// matches.
			for(i=1;i<arrEncodeRule.Length;i++)
			{
				if(theNode.ID.Length ==arrEncodeRule[i][1])
				{
					return i;
				}
			}
			return -1;
		}
		
		private void FillTreeView()
		{

			 System.Data.SqlClient.SqlCommand orderCommand = new System.Data.SqlClient.SqlCommand();
			orderCommand.Connection = sqlConnection1;
			// Ordering by code puts each parent before its children, because a prefix sorts ahead
			// of longer codes that start with it.
			orderCommand.CommandText = "select 分类编号,分类名称 from 工艺路线_工具分类 order by 分类编号 ";
			sqlConnection1.Open();

			System.Data.SqlClient.SqlDataReader dr = orderCommand.ExecuteReader();

			TreeView1.Nodes.Clear();

			Microsoft.Web.UI.WebControls.TreeNode tvn = new Microsoft.Web.UI.WebControls.TreeNode();
			tvn.ID = null;
			// The root link carries an empty ToolID, which the main page treats as "all tools".
			tvn.NavigateUrl = "techedit_e_selectToolID_main.aspx"+"?ToolID="+"&ToolName="+"";
			tvn.Text = "工具分类";
			TreeView1.Nodes.Add(tvn);

			while(dr.Read())
			{
				tvn = new Microsoft.Web.UI.WebControls.TreeNode();
				tvn.ID = dr[0].ToString();
				tvn.Text = dr[0].ToString()+" "+dr[1].ToString();
				tvn.NavigateUrl =  string.Format("techedit_e_selectToolID_main.aspx?ToolID={0}&ToolName={1}",Server.UrlEncode(dr[0].ToString()),Server.UrlEncode(dr[1].ToString()));
				
				InsertIntoTreeView(TreeView1.Nodes[0],tvn);
			}

			TreeView1.Target ="frame_main";
			dr.Close();
			sqlConnection1.Close();
		}
		
	

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End(); 
				return;
			}
			if(!Page.IsPostBack)
			{
				// The rule must be loaded before the tree is filled, because insertion depends on
				// arrEncodeRule.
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
