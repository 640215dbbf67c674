/*
 * Shows the department tree in the left frame, and clicking a department loads its work centers
 * into frame_main. The tree shape comes from a coding rule read from 系统数据_参数规则: each digit of the
 * setting is the code length of one level. A department's parent is the department whose code is
 * its prefix at the previous level's length. The rule must be loaded before the tree is filled.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// techedit_d_selectWPName_left 的摘要说明。
	/// </summary>
	public class techedit_d_selectWPName_left : System.Web.UI.Page
	{
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		/// <summary>
		/// Row k holds the code length of level k and the total code length through level k, and
		/// row 0 is zero. For a setting of 223 the rows are (2,2), (2,4) and (3,7).
		/// </summary>
		protected int[][]arrEncodeRule;

		private void GetEncodeRule_FLBH()
		{
			string strEncodeRule="";
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
			myCommand.CommandText="Select 设置值 From 系统数据_参数规则 Where (参数编号=120) ";
			sqlConnection1.Open();
			SqlDataReader dreader=myCommand.ExecuteReader();
			if (dreader.Read())
			{
				strEncodeRule=dreader[0].ToString();
			}
			arrEncodeRule=new int[strEncodeRule.Length+1][];
			for(int nPointer=0;nPointer<strEncodeRule.Length+1;nPointer++)
				arrEncodeRule[nPointer]=new int[2];
			arrEncodeRule[0][0]=0; //第w级编码为
			arrEncodeRule[0][1]=0; //第w级编码起止位
			for(int nPointer=1;nPointer<strEncodeRule.Length+1;nPointer++)
			{
				// Subtracting 48 turns a digit character into its value, so '2' gives 2; the
				// second column adds up these lengths.
				arrEncodeRule[nPointer][0]=strEncodeRule[nPointer-1]-48;
				arrEncodeRule[nPointer][1]=arrEncodeRule[nPointer-1][1]+arrEncodeRule[nPointer][0];
			}
			dreader.Close();
			sqlConnection1.Close();
		}
		private void InsertIntoTreeView(TreeNode theRoot,TreeNode node)
		{
			string szID;
			TreeNode TheAnswer=null;
			// Codes as long as the first level hang directly under the root.
			if(node.ID.ToString().Length==arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(node);
				return;
			}
			// The parent is one level up: with rule 22, code 0103 is at level 2, so its parent
			// code is the prefix 01.
			int depthofmine=GetDepthofMine(node)-1;
			szID=node.ID.Substring(0,arrEncodeRule[depthofmine][1]);
			// The parent must already be in the tree; ordering by 部门编号 reads 01 before 0103.
			FindNodeByID(TreeView1.Nodes[0],szID,ref TheAnswer);
			TheAnswer.Nodes.Add(node);
		}
		
		private void FindNodeByID(TreeNode theRoot,string szID,ref TreeNode theAnswer)
		{
			// Searches the whole subtree depth-first, and when several nodes share an ID the last
			// one visited is kept.
			foreach(TreeNode theNode in theRoot.Nodes)
			{
				FindNodeByID(theNode,szID,ref theAnswer);
				if(theNode.ID==szID)
					theAnswer=theNode;
			}
		}

		private int GetDepthofMine(TreeNode theNode)
		{
			for(int nLoop1=1;nLoop1<=arrEncodeRule.Length;nLoop1++)
			{
				if(theNode.ID.Length==arrEncodeRule[nLoop1][1])
					return nLoop1;
			}
			return -1;
		}
		private void FillTreeView()
		{
			SqlCommand myCommand=new SqlCommand();
            myCommand.Connection=sqlConnection1;
            myCommand.CommandText = "select 部门编号,部门名称 from 基础信息_部门编号 order by 部门编号 ";
			sqlConnection1.Open();
			SqlDataReader dreader=myCommand.ExecuteReader();
			TreeView1.Nodes.Clear();
			TreeNode theTotalRoot=new TreeNode();
			theTotalRoot.ID=null;
			// The root links with an empty DepID, which makes the main page list every work
			// center.
			theTotalRoot.NavigateUrl="techedit_d_selectWPName_main.aspx?DepID=&DepName=";
			theTotalRoot.Text="部门树";
			TreeView1.Nodes.Add(theTotalRoot);
			theTotalRoot.Expanded=true;
			while(dreader.Read())
			{
				TreeNode theNode=new TreeNode();	
				theNode.ID=dreader[0].ToString();
				theNode.Text=dreader[0].ToString()+" "+dreader[1].ToString();
				theNode.NavigateUrl=String.Format("techedit_d_selectWPName_main.aspx?DepID={0}&DepName={1}",Server.UrlEncode(dreader[0].ToString()),Server.UrlEncode(dreader[1].ToString()));
				InsertIntoTreeView(TreeView1.Nodes[0],theNode);
			}
			TreeView1.Target="frame_main";
			dreader.Close();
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

			// The rule is read before the tree is filled because InsertIntoTreeView uses it;
			// postbacks rebuild neither.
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
	}
}
