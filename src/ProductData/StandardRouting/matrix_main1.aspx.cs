using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.Web.UI.WebControls;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;


namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// matrix_main1 的摘要说明。
	/// </summary>
	public class matrix_main1 : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		protected System.Web.UI.WebControls.Label Label1;

		protected int[][] arrEncodeRule=null;
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private System.Data.SqlClient.SqlConnection sqlConnection2 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		/// <summary>
		/// The rule "264" (parameter 234: product series, feature, option) gives segment lengths
		/// of 2, 6 and 4. Each entry holds {segment length, cumulative ID length}, so the
		/// cumulative lengths are 2, 8 and 12. The expression -48 turns a digit character into its
		/// value.
		/// </summary>
		private void GetEncodeRule_FLBH()
		{
			string EncodeRule = "";
			EncodeRule = "264";

			arrEncodeRule = new int[EncodeRule.Length + 1][];
			for(int i = 0; i < EncodeRule.Length + 1; i++)
			{
				arrEncodeRule[i] = new int[2];
			}
			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;
			for(int i = 1; i < EncodeRule.Length + 1; i++)
			{
				arrEncodeRule[i][0] = EncodeRule[i - 1] - 48;
				arrEncodeRule[i][1] = arrEncodeRule[i - 1][1] + arrEncodeRule[i][0];
			}
		}
		/// <summary>
		/// A top-level ID hangs off the root. Any other ID hangs off the node whose ID is its
		/// prefix one level up, and that parent must already be in the tree. Example: ID "ABCDEFGH"
		/// has length 8, which is depth 2, so its parent is "AB".
		/// </summary>
		private void InsertIntoTreeView(TreeNode theRoot, TreeNode node)
		{
			// Utility method to add details to tree
			string parentID = "";
			TreeNode RightNode = null;

			if (node.ID.Length == arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(node);
				return;
			}

			int depth = this.GetDepthofMine(node) - 1;
			parentID = node.ID.Substring(0, arrEncodeRule[depth][1]);
			FindNodeByID(this.TreeView1.Nodes[0], parentID, ref RightNode);
			RightNode.Nodes.Add(node);
		}
		/// <summary>
		/// Searches the whole subtree depth-first. If several nodes share an ID, the last one
		/// visited wins, and theAnswer is unchanged when none is found.
		/// </summary>
		private void FindNodeByID(TreeNode theRoot, string szID, ref TreeNode theAnswer)
		{
			foreach (TreeNode tn in theRoot.Nodes)
			{
				this.FindNodeByID(tn, szID, ref theAnswer);
				if (tn.ID == szID)
					theAnswer = tn;
			}
		}
		/// <summary>
		/// Returns the level whose cumulative length equals the ID length, or -1 for an ID of any
		/// other length.
		/// </summary>
		private int GetDepthofMine(TreeNode theNode)
		{
			// GetDepthofMine
			for (int i = 1; i < arrEncodeRule.Length; i++)
			{
				if (theNode.ID.Length == arrEncodeRule[i][1])
					return i;
			}
			return -1;
		}

		/// <summary>
		/// When several design records match, the last row read wins. An empty result means the
		/// item is not a matrix parent.
		/// </summary>
		private string GetSelectedNumber()
		{
			string sNumber = "";

			SqlCommand CMD = new SqlCommand();
			CMD.Connection = this.sqlConnection2;
			CMD.CommandText = "select  产品系列  from 物料档案_设计档案 where 物料编号=@materielNumber and 矩阵父项=1 ";
			CMD.Parameters.Add("@materielNumber", Session["MaterielNumber"].ToString());
			sqlConnection2.Open();
			SqlDataReader dreader = CMD.ExecuteReader();
			while(dreader.Read())
			{
				sNumber = dreader[0].ToString().Trim();
			}
			dreader.Close();
			sqlConnection2.Close();		

			return sNumber;
		}
		private void FillTreeView()
		{		
			// No product series is found, so the page shows Label1 and resubmits itself. The next
			// Page_Load sees Label1 visible and closes the window.
			if(GetSelectedNumber()=="")
			{
				this.Label1.Visible=true;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].matrix_main");
				return;
			}

			SqlCommand CMD = new SqlCommand();
			CMD.Connection = this.sqlConnection1;
			// Options are selected by the series number as a prefix, so the tree holds only that
			// series' option codes.
			CMD.CommandText = "select 选项编号,选项名称 from 特征选项_选项编号 where 选项编号 like @prefix + '%' order by 选项编号 ";
			CMD.Parameters.Add("@prefix", GetSelectedNumber());

			this.sqlConnection1.Open();
			SqlDataReader dreader = CMD.ExecuteReader();

			this.TreeView1.Nodes.Clear();
			TreeNode root = new TreeNode();
			root.ID = null;
			root.Text = "产品特征选项";
			this.TreeView1.Nodes.Add(root);
			
			root.Expanded=true;
			while (dreader.Read())
			{

				TreeNode node = new TreeNode();
				node.ID = dreader[0].ToString();
				node.Text = dreader[0].ToString()+ " " + dreader[1].ToString();
		
				this.InsertIntoTreeView(this.TreeView1.Nodes[0], node);

				node.Expanded=true;
			}

			this.TreeView1.SelectExpands=true;//一键到底
			this.TreeView1.BorderColor=System.Drawing.Color.DarkGray;
			this.TreeView1.BorderWidth=1;
			this.TreeView1.ShowToolTip=false;
			this.TreeView1.ToolTip="在最末级选择... ...";
			
 
			dreader.Close();
			this.sqlConnection1.Close();       
		}

		private void Ransack(TreeNode thenode)
		{
			foreach(TreeNode child in thenode.Nodes)
			{
				Ransack(child);

				if(child.Nodes.Count==0)
				{
					
					child.CheckBox=true;					
				}
			}
        
		}

		private void RansackCheck(TreeNode thenode,ref string strs)
		{
			foreach(TreeNode child in thenode.Nodes)
			{
				RansackCheck(child,ref strs);
				if(child.Nodes.Count==0)
				{
					if(child.Checked==true)
					{
						// Text is the ID, a space, then the name. Everything after the first space
						// is the option name.
						string text = child.Text.ToString().Trim();
						int sp = text.IndexOf(' ');
						strs = strs + "," + (sp < 0 ? "" : text.Substring(sp + 1).Trim());	
						
					}
				}				
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if( Session["uid"] == null || Session["uid"].ToString() =="" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();				
				return;
			}
			// Put user code to initialize the page here
			if(this.Label1.Visible)
			{
				System.Threading.Thread.Sleep(1500);
				JSUtil.CloseWindow(this);
				Label1.Visible=false;
				return;
			}			
			if(Session["MaterielNumber"]==null)
			{
				return;
			}
			if(!IsPostBack)
			{
				this.GetEncodeRule_FLBH();
				try
				{
					this.FillTreeView();
				}
				catch
				{
					JSUtil.Alert(this,"螺丝钉咖啡碱坷拉似的 ");
				}
				if(TreeView1.Nodes.Count==0)
				{
					return;
				}
				Ransack(this.TreeView1.Nodes[0]);	
			}
			// This key is set by matrix_top's Save button. The checked leaf names are passed back
			// as a comma-separated list, and the key is cleared so the result is sent only once.
			if(Session["configureok"]!=null&&Session["configureok"].ToString()=="okok")
			{
				string tstrs="";
				RansackCheck(this.TreeView1.Nodes[0],ref tstrs);
				Session.Add("ProductConfigure",tstrs.Length<1?"":tstrs.Remove(0,1));//要删除第一个“，”
				Session["configureok"]=null;
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}

		#region Web Form Designer generated code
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
