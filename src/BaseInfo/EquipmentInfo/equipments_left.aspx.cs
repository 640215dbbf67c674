/*
 * Builds the equipment category tree shown in the left frame from 工艺路线_设备分类. The hierarchy is
 * implied by code length: a parameter row gives the segment length of each level as a string of
 * digits, and GetEncodeRule_FLBH turns it into cumulative lengths. FillTreeView then reads the
 * codes in order and, through InsertIntoTreeView, hangs each under the node whose code equals its
 * prefix one level up. Each node links to equipments_main in frame_main, carrying the code and
 * name, and the rule must be loaded before the tree is filled.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient ;
using Microsoft.Web.UI.WebControls;
using System.Configuration;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	/// equipments_left 的摘要说明。
	/// </summary>
	public class equipments_left : System.Web.UI.Page
	{
		/// <summary>
		/// Holds the category tree. Its single top node is the root created in FillTreeView.
		/// </summary>
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;

		//sql连接对象
		private SqlConnection	sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		//树状视图编码规则
		protected int[][]	arrEncodeRule;

	
		//获取树状视图编码规则
		private void GetEncodeRule_FLBH()
		{
			// If no parameter row exists, str stays empty and the rule gets only row 0.
			string str="";
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;

			sqlCommand1.CommandText="Select 设置值 From 系统数据_参数规则 Where (参数编号=232) ";

			sqlConnection1.Open();

			SqlDataReader	dreader=sqlCommand1.ExecuteReader();
			if(dreader.Read())
			{	
				str=dreader[0].ToString();
			}

			arrEncodeRule = new int[str.Length+1][];

			for (int i = 0; i < str.Length+1;i++) arrEncodeRule[i] = new int[2];

			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;

			for (int i = 1; i < str.Length+1;i++)
			{
				// Turns each digit character into its value. For "224" the rows become [2,2],
				// [2,4] and [4,8].
				arrEncodeRule[i][0] = str[i-1]-48;
				arrEncodeRule[i][1] = arrEncodeRule[i-1][1] + arrEncodeRule[i][0];
			}


			dreader.Close() ;
			sqlConnection1.Close() ;
			return ;
		}


		//算出节点的几级节点
		private int GetDepthofMine(TreeNode theNode)
		{
			// Returns the first level whose cumulative length equals the ID's length. With "224",
			// an ID of length 4 gives level 2.
			for (int i = 1; i <= arrEncodeRule.Length; i++)
			{
				if (theNode.ID.Length == arrEncodeRule[i][1]) return i;
			}
				
			return -1;
		}

		//通过ID搜寻节点
		private void FindNodeByID( TreeNode theRoot,  string szID, ref TreeNode theAnswer)
		{
			// Searches all descendants depth first, recursing before comparing. When several nodes
			// match, the last one visited is kept, and theAnswer is left unchanged if none match.
			foreach (TreeNode node in theRoot.Nodes)
			{
				FindNodeByID(node,szID,ref theAnswer);

				if (node.ID == szID)
				{
					theAnswer = node;
				}
			}
		}

		//从相对应的父节点添加节点
		private void InsertIntoTreeView(TreeNode theRoot, TreeNode node)
		{
			string szID="";

			// Codes as long as the first level go straight under the root.
			if (node.ID.ToString().Length == arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(node);				
			}
			else
			{
				TreeNode nd = null ;
				// The parent's code is the prefix at one level up. With "224", "01020003" is level
				// 3, so its parent is "0102".
				int deep = GetDepthofMine(node)-1;

				szID = node.ID.Substring(0,arrEncodeRule[deep][1]);

				FindNodeByID(TreeView1.Nodes[0], szID, ref nd) ;
				// When no node has the parent code, the node is attached to the root instead.
				if (nd == null) nd = theRoot ;
				nd.Nodes.Add(node) ;
			}
		}

		//生成树状视图
		private void FillTreeView()
		{
			SqlCommand sqlCommand1 = new SqlCommand();

			sqlCommand1.Connection=sqlConnection1;			
			// Sorting by code puts every parent code before its longer child codes, so parents
			// exist when children are inserted.
			sqlCommand1.CommandText = "select 分类编号,分类名称 from 工艺路线_设备分类 order by 分类编号 ";
			sqlConnection1.Open();

			SqlDataReader dreader1=sqlCommand1.ExecuteReader();

			TreeView1.Nodes.Clear();//初始化树状视图
			TreeNode node1 = new TreeNode();
			// The root's link carries an empty EquipID, which equipments_main.ShowPart treats as
			// all rows.
			node1.ID = null;
			node1.NavigateUrl = "equipments_main.aspx?EquipID=&EquipName=";					
			node1.Text = "工艺路线_设备分类";
			TreeView1.Nodes.Add(node1);


			while (dreader1.Read())
			{				
				TreeNode node = new TreeNode();

				node.ID = dreader1[0].ToString(); 
				node.Text = dreader1[0].ToString()+" "+dreader1[1].ToString();
				node.NavigateUrl = String.Format("equipments_main.aspx?EquipID={0}&EquipName={1}"
					, Server.UrlEncode(dreader1[0].ToString())
					, Server.UrlEncode(dreader1[1].ToString()));
				InsertIntoTreeView(TreeView1.Nodes[0], node);
			}

			// Opens node links in the frame named frame_main.
			TreeView1.Target ="frame_main";

			dreader1.Close();
			sqlConnection1.Close();

		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx"); 
				Response.End();
				return;
			}
			
			// The rule is read and the tree built only on the first request.
			if(!IsPostBack)
			{
				GetEncodeRule_FLBH() ;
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
