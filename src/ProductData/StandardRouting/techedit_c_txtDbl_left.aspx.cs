/*
 * Fills TreeView1 with the categories in 物料档案_物料分类, nested by code prefix. Each node links to the
 * main frame with xID and xName. Segment lengths per level come from setting 参数编号=116, a string of
 * digits. GetEncodeRule_FLBH must therefore run before FillTreeView, because insertion relies on
 * the cumulative lengths it builds. Categories are read in code order, so a parent is already in
 * the tree when its children arrive.
 */
using System;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// techedit_c_txtDbl_left 的摘要说明。
	/// </summary>
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;
	using System.Configuration;
	using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

	public class techedit_c_txtDbl_left : System.Web.UI.Page
	{
		private SqlConnection sqlConnection1 =new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			if (!IsPostBack)
			{
				GetEncodeRule_FLBH();
				FillTreeView();
			}
		}
		/// <summary>
		/// Row i holds the segment length of level i and the total code length through level i; row
		/// 0 is [0,0]. Example: setting "223" gives [0,0], [2,2], [2,4], [3,7].
		/// </summary>
		protected int [][]arrEncodeRule;	//番号规则数组
        private void GetEncodeRule_FLBH(){
			string strTemp="";			
			int i;

			SqlCommand q7=new SqlCommand();
			q7.Connection=sqlConnection1;
			q7.CommandText = "Select 设置值 From 系统数据_参数规则 Where  (参数编号=116) ";
			sqlConnection1. Open();
			
			SqlDataReader drEncodeRule=q7.ExecuteReader();

			if(drEncodeRule.Read())
			{
				strTemp=drEncodeRule[0].ToString();
			}

			// With no setting row, strTemp stays empty and only row 0 is created.
			arrEncodeRule=new int[strTemp.Length+1][];
			for (i=0;i<strTemp.Length+1;i++) {
				arrEncodeRule[i]=new int[2];
			}
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			for(i=1;i<strTemp.Length+1;i++){
				// Each character is read as one digit by subtracting '0'.
				arrEncodeRule[i][0]=strTemp[i-1] - '0';
				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}
			drEncodeRule.Close();
			sqlConnection1.Close();
		}

		private void InsertIntoTreeView(TreeNode theRoot,TreeNode node){
			string strFatherID="";
			int FatherDepth;
			
			TreeNode FatherNode=null;
			// A code exactly as long as the first level is a top category and goes straight under
			// the root.
			if(node.ID.ToString().Length==arrEncodeRule[1][1]){
				theRoot.Nodes.Add(node);
				return;
			}
			FatherDepth=GetDepthofMine(node)-1;
			// Example with rule "223": code "0102" has depth 2, so the father has depth 1 and its
			// ID is the prefix "01".
			strFatherID=node.ID.Substring(0,arrEncodeRule[FatherDepth][1]);
			// Search starts from the root node; FatherNode stays null if no node carries that
			// prefix.
			FindNodeByID(TreeView1.Nodes[0],strFatherID,ref FatherNode);
			FatherNode.Nodes.Add(node);
		}
		

		/// <summary>
		/// Walks every descendant depth-first. When several nodes match, the last one visited wins,
		/// and theAnswer is left unchanged if none match.
		/// </summary>
		private void FindNodeByID(TreeNode theRoot,String szID,ref TreeNode theAnswer){
			foreach(TreeNode node in theRoot.Nodes){
				FindNodeByID(node,szID,ref theAnswer);
				if(node.ID==szID){
					theAnswer=node;
				}
			}
		}
		/// <summary>
		/// Returns the level whose cumulative length equals the node's ID length.
		/// </summary>
		private int GetDepthofMine(TreeNode theNode){
			for(int i=1;i<=arrEncodeRule.Length;i++){
				if (theNode.ID.Length==arrEncodeRule[i][1]){
					return i;
				}
			}
			return -1;
		}

		private void FillTreeView()
		{

			SqlCommand q5=new SqlCommand();
			q5.Connection=sqlConnection1;
			q5.CommandText = "select 分类编号,分类名称 from 物料档案_物料分类 order by 分类编号 ";	

			sqlConnection1.Open();
			SqlDataReader dreader5=q5.ExecuteReader();

			TreeView1.Nodes.Clear();

			TreeNode New = new TreeNode();
			// The root has no ID and links with an empty xID, which the main frame treats as all
			// categories.
			New.ID=null;
			New.NavigateUrl="techedit_c_txtDbl_main.aspx?xID=&xName=";
			New.Text="物料分类树";
			New.Expanded = true;
			TreeView1.Nodes.Add(New);

			while(dreader5.Read())
			{		
				New= new TreeNode();
				New.ID=(dreader5[0].ToString());
				New.Text=dreader5[0].ToString()+" "+dreader5[1].ToString();
				// Code and name are URL-encoded so any characters in them survive the query
				// string.
				New.NavigateUrl=String.Format("techedit_c_txtDbl_main.aspx?xID={0}&xName={1}",Server.UrlEncode(dreader5[0].ToString()),Server.UrlEncode(dreader5[1].ToString()));

				InsertIntoTreeView(TreeView1.Nodes[0],New);
			}

			// Node links open in the frame named frame_main.
			TreeView1.Target="frame_main";

			dreader5.Close();
			sqlConnection1.Close();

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
