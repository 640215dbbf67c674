/*
 * Left frame that builds a one-level tree of numbering groups. A root node links to
 * autonumber_main.aspx with an empty ID, and one child per level-1 row of 系统数据_单据编号 links there
 * with its 组别, all loading into frame_main. The tree is built only on the first request after the
 * login check.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using TreeNode=Microsoft.Web.UI.WebControls.TreeNode;

namespace brametra.BaseInfo.SoftwareInfo
{
	/// <summary>
	/// 单据自动编号左边框架
	/// </summary>
	public class autonumber_left : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		private SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// 在此处放置用户代码以初始化页面
			if (!IsPostBack)
			{
				// 在此处放置用户代码以初始化页面
				TreeView1.ShowLines = true;
				TreeView1.ShowPlus = true;
				TreeView1.SelectExpands = true;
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
			this.Load+=new System.EventHandler(this.Page_Load);
		}
		#endregion
		

		
		/// <summary>
		/// Nodes are cleared first so a rebuild does not duplicate them. Only rows with 级数 '1' are
		/// read, sorted by 说明.
		/// </summary>
		private void FillTreeView()
		{
			TreeView1.Nodes.Clear ();     
			TreeNode theRootNode=new TreeNode();
			theRootNode.ID=null;
			theRootNode.Text="单据自动编号";     
			theRootNode.NavigateUrl="autonumber_main.aspx?ID=";
			theRootNode.Target="frame_main";
			TreeView1.Nodes.Add(theRootNode); 

			SqlCommand myCommand=new SqlCommand();
			myCommand.CommandText="SELECT "+
					" 组别,说明"+               		
					" FROM 系统数据_单据编号"+
					" WHERE 级数='1'"+
					" ORDER BY 说明 ASC";
			myCommand.Connection=sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dreader=myCommand.ExecuteReader();
			
			while (dreader.Read())
			{
				TreeNode newNode=new TreeNode();
				newNode.ID=dreader[0].ToString().Trim();
				newNode.Text="&nbsp"+dreader[1].ToString().Trim();     
				// The group is URL-encoded so spaces or non-ASCII text stay valid in the query
				// string; "A 1" becomes "A+1".
				newNode.NavigateUrl=string.Format("autonumber_main.aspx?ID={0}",Server.UrlEncode(dreader[0].ToString().Trim()));
				newNode.Target="frame_main";
				InsertIntoTreeView(theRootNode,newNode);
			}
			dreader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Every group is added directly under the root, so the tree is only one level deep.
		/// </summary>
		private void InsertIntoTreeView(TreeNode theRoot,TreeNode newNode)
		{
			theRoot.Nodes.Add (newNode);
		}
	}
}
