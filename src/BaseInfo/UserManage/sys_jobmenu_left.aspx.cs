/*
 * Builds the menu tree for the frameset that sets job menu rights, with one node per row of
 * 基础信息_软件菜单, nested by 组别. Clicking a node opens sys_jobmenu_main.aspx in frame_main with that
 * node's menu number.
 */
namespace brametra.BaseInfo.UserManage 
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Configuration;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	/// 岗位菜单权限设置的菜单树（frame_left）：点击菜单在 frame_main 打开
	/// sys_jobmenu_main.aspx?MenuID=菜单编号，按 sys_menu_left 的方式构造。
	/// </summary>
	public class sys_jobmenu_left : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;

		/// <summary>
		/// 构造树(递归)
		/// </summary>
		private void ConstructTree(TreeNodeCollection nodes,string strMenuID,SqlConnection sqlCon)
		{
			// Adds the menus whose 组别 equals strMenuID under nodes, in 顺序 order, and stores each
			// menu number in NodeData. It then recurses into every node with that number, so the
			// tree ends at menus that have no children.
			TreeNode nodeChild;
			SqlDataReader sqlDR;
			SqlCommand sqlCmd=new SqlCommand();
			sqlCmd.Connection=sqlCon;
			sqlCmd.CommandText = @"select 菜单编号,菜单名称 from 基础信息_软件菜单 where 组别=@组别 order by 顺序";
			sqlCmd.Parameters.Add("@组别", SqlDbType.BigInt).Value = strMenuID;
			sqlDR=sqlCmd.ExecuteReader();
			while(sqlDR.Read())
			{
				nodeChild = new TreeNode();
				nodeChild.NodeData = sqlDR[0].ToString();
				nodeChild.Text=sqlDR[1].ToString();
				nodeChild.NavigateUrl="sys_jobmenu_main.aspx?MenuID="+sqlDR[0].ToString();
				nodes.Add(nodeChild);
			}
			// The reader must be closed before recursing, because every level reuses the same
			// connection.
			sqlDR.Close();
			foreach(TreeNode tn in nodes)
			{
				ConstructTree(tn.Nodes,tn.NodeData,sqlCon);	//递归
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!Page.IsPostBack)
			{
				SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
				sqlConnection1.Open();
				// Top-level menus are the ones with 组别 0. The tree is built once and then kept by
				// the control across postbacks.
				ConstructTree(TreeView1.Nodes,"0",sqlConnection1);
				sqlConnection1.Close();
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
