/*
 * Builds the material classification tree. On the first request the code-length rule is read from
 * 系统数据_参数规则 into arrEncodeRule. Every row of 物料档案_物料分类 is then read in code order and placed under
 * the node whose code is its prefix, using GetDepthofMine and FindNodeByID. Each node links to
 * public_main.aspx with its code as publicID and opens in frame_main, so FillTreeView must only
 * run after the rule has been loaded.
 */
namespace brametra.SalesOrder.Price
{
	using System;
	using System.Web;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	public class public_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Row n holds the width of level n in [0] and the total code length up to and including
		/// level n in [1]. Row 0 is a zero base for the running sum.
		/// </summary>
		protected int [][] arrEncodeRule;

		// 获取物料分类的编码规则
		private void GetEncodeRule_FLBH()
		{
			string szTemp = "";
			int nY;

			System.Data.SqlClient.SqlCommand objCommand = new System.Data.SqlClient.SqlCommand();
			objCommand.Connection = this.sqlConnection1;
			objCommand.CommandText = "Select 设置值 From 系统数据_参数规则 Where 参数编号= 116 ";
			this.sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader objReader=objCommand.ExecuteReader();
			if(objReader.Read())
			{
				szTemp=objReader[0].ToString();
			}

			this.arrEncodeRule = new int[szTemp.Length + 1][];  // 物料编码规则数组
			for(nY = 0; nY < szTemp.Length + 1; nY++)
			{
				this.arrEncodeRule[nY] = new int[2];
			}

			this.arrEncodeRule[0][0] = 0;
			this.arrEncodeRule[0][1] = 0;


			for(nY = 1; nY < szTemp.Length + 1; nY++)
			{
				// Each character of the setting is one level's width, and subtracting 48 turns a
				// digit character into its value. For a setting of "224" the rows become
				// {0,0},{2,2},{2,4},{4,8}, so codes are 2, 4 or 8 characters long. With no row
				// found, only the zero row exists.
				this.arrEncodeRule[nY][0] = szTemp[nY-1]-48;
				this.arrEncodeRule[nY][1] = this.arrEncodeRule[nY-1][1]+this.arrEncodeRule[nY][0];
			}
			
			objReader.Close();
			this.sqlConnection1.Close();		
		}

		// 将一个树节点插入树中
		private void InsertIntoTreeView(TreeNode theRoot, TreeNode node)
		{
			string szTemp = "";
			int nY;

			TreeNode pTheAnswer = null;

			// A code whose length equals the first level's total is a top-level class and goes
			// straight under the root.
			if(node.ID.ToString().Length == this.arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(node);
			}
			else
			{
				// Otherwise the parent's code is this code's prefix one level shorter. Under rule
				// "224", code "0102" is level 2, so its first 2 characters "01" name the parent,
				// which must already be in the tree.
				nY = this.GetDepthofMine(node) - 1;
				szTemp = node.ID.Substring(0, this.arrEncodeRule[nY][1]);
				FindNodeByID(this.TreeView1.Nodes[0], szTemp, ref pTheAnswer);
				pTheAnswer.Nodes.Add(node);
			}
		}

		// 根据编码，找到对应的树节点
		void FindNodeByID(TreeNode theRoot, string szID, ref TreeNode theAnswer)
		{
			// Walks every descendant depth-first without stopping early. theAnswer is left
			// unchanged when no node matches, and the node passed in is never compared itself.
			foreach(TreeNode peerNode in theRoot.Nodes)
			{
				this.FindNodeByID(peerNode, szID, ref theAnswer);
				
				if(peerNode.ID == szID)
				{
					theAnswer = peerNode;
				}	
			}
		}

		/// <summary>
		/// Returns the 1-based level whose total length equals the code's length (8 characters is
		/// level 3 under rule "224"), or -1 when no level matches.
		/// </summary>
		private int GetDepthofMine(TreeNode theNode)
		{
			int nY;
			for(nY = 1; nY <= this.arrEncodeRule.Length; nY++)
			{
				if(theNode.ID.Length == this.arrEncodeRule[nY][1])
				{
					return nY;
				}				
			}
			return -1;
		}

		// 填充物料分类树
		private void FillTreeView()
		{
			System.Data.SqlClient.SqlCommand objCommand = new System.Data.SqlClient.SqlCommand();
			objCommand.Connection = this.sqlConnection1;
			objCommand.CommandText = "select 分类编号,分类名称 from  物料档案_物料分类 order by 分类编号";
			this.sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader objReader = objCommand.ExecuteReader();
			TreeNode theRn = null;

			this.TreeView1.Nodes.Clear();
			theRn = new TreeNode();
			theRn.ID = null;
			theRn.Text = "物料分类";
			this.TreeView1.Nodes.Add(theRn);

			// Ordering by code means a parent, whose code is a prefix of its children's, is read
			// and inserted before them.
			while( objReader.Read() )
			{
				theRn  = new TreeNode();
				theRn.ID = objReader[0].ToString();
				theRn.Text = objReader[0].ToString() + " " + objReader[1].ToString();
				theRn.NavigateUrl = string.Format("public_main.aspx?publicID={0}", 
					Server.UrlEncode(objReader[0].ToString()));
				
				this.InsertIntoTreeView(this.TreeView1.Nodes[0], theRn);
			}

			this.TreeView1.Target = "frame_main";		
			objReader.Close();
			this.sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}	
	
			if(!IsPostBack)
			{							
				this.GetEncodeRule_FLBH();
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
