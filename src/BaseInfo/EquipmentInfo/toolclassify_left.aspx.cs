/*
 * Shows 工艺路线_工具分类 as a tree whose nesting comes from code lengths in an encoding rule read from
 * 系统数据_参数规则: a code's parent is its prefix at the previous level's cumulative length. Nodes link
 * to toolclassify_main.aspx in frame_main. When Session["Event"] is SaveNode or Delete, the page
 * adds, renames or removes a node, together with the database row for rename and delete, and
 * recomputes 末级标志 from the tree. It then sets Session["Success"] and submits the top frame.
 * arrEncodeRule must be loaded before any insert, because InsertIntoTreeView and GetDepthofMine
 * read it.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Configuration;

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	///toolclassify_left 的摘要说明。
	/// </summary>
	public class toolclassify_left : System.Web.UI.Page
	{
        protected Microsoft.Web.UI.WebControls.TreeView TreeView1;

		/// <summary>
		/// Row i holds the code length of level i in [0] and the total code length up to that level
		/// in [1]; row 0 is all zeros.
		/// </summary>
		protected int[][]arrEncodeRule=null;//编码规则

		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
        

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


		private void GetEncodeRule_FLBH()
		{
			string szEncodeRule="";

			int i;

			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;

			sqlCommand1.CommandText = "Select 设置值 From 系统数据_参数规则 Where (参数编号=228) ";


			sqlConnection1.Open();
			SqlDataReader myReader = sqlCommand1.ExecuteReader();

			if (myReader.Read())
			{
				szEncodeRule = myReader[0].ToString();
			}

			arrEncodeRule = new int[szEncodeRule.Length+1][];
			for(i=0;i<szEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i] = new int[2];
			}
			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;

			i=1;
			for(;i<szEncodeRule.Length+1;i++)
			{
				// Subtracting 48 turns a digit character into its value. Example: rule "224" gives
				// rows {0,0}, {2,2}, {2,4}, {4,8}, so codes of length 2, 4 and 8 are levels 1, 2
				// and 3. An empty rule leaves only row 0.
				arrEncodeRule[i][0] = szEncodeRule[i-1]-48;
				arrEncodeRule[i][1] = arrEncodeRule[i-1][1] + arrEncodeRule[i][0];
			}

			myReader.Close();
			sqlConnection1.Close();

		}

		private void InsertIntoTreeView(Microsoft.Web.UI.WebControls.TreeNode theRoot,Microsoft.Web.UI.WebControls.TreeNode node)
		{
			string theSuperID="";
			int theNodeDepth;
			Microsoft.Web.UI.WebControls.TreeNode theSuperNode=null;

			// Codes as long as the level-1 total hang directly under the root.
			if (node.ID.ToString().Length == arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(node);
			}
			else
			{
				// Example with rule "224": code "01020003" has depth 3, so its parent level is 2
				// with total length 4, and the parent ID is "0102". The parent must already be in
				// the tree; FillTreeView's order by 分类编号 puts each prefix before its longer codes.
				theNodeDepth = this.GetDepthofMine(node) -1;
				theSuperID = node.ID.Substring(0, arrEncodeRule[theNodeDepth][1]);
				this.FindNodeByID(this.TreeView1.Nodes[0],theSuperID,ref theSuperNode);
				theSuperNode.Nodes.Add(node);
			}
		}

		//查找theRoot节点下的id为szID的结点，返回到theAnswer
		private void FindNodeByID(Microsoft.Web.UI.WebControls.TreeNode theRoot,string szID,ref Microsoft.Web.UI.WebControls.TreeNode theAnswer)
		{
			// Walks the whole subtree without stopping early, so with duplicate IDs the last match
			// in traversal order wins. When nothing matches, theAnswer keeps the value passed in.
			foreach(Microsoft.Web.UI.WebControls.TreeNode theSubNode in theRoot.Nodes)
			{
				this.FindNodeByID(theSubNode,szID,ref theAnswer);
				if (theSubNode.ID == szID)
				{
					theAnswer = theSubNode;
				}
			}

		}

		//计算某节点所在的层次（从1开始）
		private int GetDepthofMine(Microsoft.Web.UI.WebControls.TreeNode theNode)
		{
			// Returns the level whose total length equals the node ID length, or -1 when no level
			// matches.
			for(int i = 1 ; i <= arrEncodeRule.GetLength(0);i++)
			{
				if (theNode.ID.Length == arrEncodeRule[i][1])
				{
					return i;
				}
			}
			return -1;
		}

		private void FillTreeView()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			sqlCommand1.CommandText = "select 分类编号,分类名称 from 工艺路线_工具分类 order by 分类编号";

			sqlConnection1.Open();
			SqlDataReader myReader = sqlCommand1.ExecuteReader(); 
			

			this.TreeView1.Nodes.Clear();


			Microsoft.Web.UI.WebControls.TreeNode theRoot = new Microsoft.Web.UI.WebControls.TreeNode();
			// The root has no ID and links to the main page with empty ToolID and ToolName, and
			// every level-1 node is added below it.
			theRoot.ID = null;
			theRoot.NavigateUrl = "toolclassify_main.aspx?ToolID=&ToolName=";
			theRoot.Text = "工艺路线_工具分类";
			
			this.TreeView1.Nodes.Add(theRoot);

			while (myReader.Read())
			{

				Microsoft.Web.UI.WebControls.TreeNode node = new Microsoft.Web.UI.WebControls.TreeNode();
				node.ID = myReader[0].ToString();
				node.Text = myReader[0].ToString() +" "+myReader[1].ToString();  //文本要求按编号排序，不要按文本排序，因为编号为“1110010101”文本的排列在“111002”之前
				node.NavigateUrl = string.Format("toolclassify_main.aspx?ToolID={0}&ToolName={1}",Server.UrlEncode(myReader[0].ToString()),Server.UrlEncode(myReader[1].ToString()));
				InsertIntoTreeView(this.TreeView1.Nodes[0],node);
			}
			this.TreeView1.Target="frame_main";
			myReader.Close(); 
			sqlConnection1.Close();
		}

		private void SaveNode()
		{
			Microsoft.Web.UI.WebControls.TreeNode node = new Microsoft.Web.UI.WebControls.TreeNode();

			// Only adds the node from Session NodeID and NodeText to the tree; no database write
			// happens here.
			node.ID = Session["NodeID"].ToString();
			node.Text = Session["NodeID"].ToString() +" "+Session["NodeText"].ToString();
			// arrEncodeRule is a per-request field that Page_Load fills only on first load, so it
			// is reloaded before the insert.
			this.GetEncodeRule_FLBH();
			node.NavigateUrl =string.Format("toolclassify_main.aspx?ToolID={0}&ToolName={1}",Server.UrlEncode(Session["NodeID"].ToString()),Server.UrlEncode(Session["NodeText"].ToString()));
			this.TreeView1.Target = "frame_main";

			
			this.InsertIntoTreeView(this.TreeView1.Nodes[0],node);

		}

		private void EditNode()
		{

			SqlCommand sqlCommand1 = new SqlCommand();

			sqlCommand1.Connection = sqlConnection1;

			sqlCommand1.CommandText = "update  工艺路线_工具分类 set 分类名称=@name where 分类编号=@code";
			sqlCommand1.Parameters.Add(new SqlParameter("@name", Session["NodeText"].ToString()));
			sqlCommand1.Parameters.Add(new SqlParameter("@code", Session["NodeID"].ToString()));

			sqlConnection1.Open();
			try
			{
				sqlCommand1.ExecuteNonQuery();
				//Record system log		
				DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress,367,null,"工具分类修改成功!");
			}
			catch	(Exception e)
			{

				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+e.Message);
				sqlConnection1.Close();
				return;
			}

			sqlConnection1.Close();

			// This new node is only a placeholder that FindNodeByID replaces with the matching
			// tree node.
			Microsoft.Web.UI.WebControls.TreeNode theNode = new Microsoft.Web.UI.WebControls.TreeNode();
			

			this.FindNodeByID(this.TreeView1.Nodes[0],Session["NodeID"].ToString(),ref theNode);

			theNode.Text = Session["NodeID"].ToString() + " " + Session["NodeText"].ToString();
			theNode.NavigateUrl = string.Format("toolclassify_main.aspx?ToolID={0}&ToolName={1}",Server.UrlEncode(Session["NodeID"].ToString()),Server.UrlEncode(Session["NodeText"].ToString()));
		
		}

		/// <summary>
		/// Refuses when 工艺路线_工具编号 still uses the code; otherwise deletes the row and then removes
		/// the node from the tree.
		/// </summary>
		private void DeleteNode()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;

              
			//检查该节点是否在工具编号中被使用了
			sqlConnection1.Open();

			sqlCommand1.CommandText = "select * from 工艺路线_工具编号 where 工具分类=@code" ;
			sqlCommand1.Parameters.Add(new SqlParameter("@code", Session["NodeID"].ToString()));
			SqlDataReader myReader = sqlCommand1.ExecuteReader();
			while (myReader.Read())
			{
				JSUtil.Alert(this,string.Format("{0}工具分类编号在其他地方已被使用，现不能删除。如果要删除的话，请先删除工艺路线_设备分类中有关信息！",Session["NodeID"].ToString()));
				myReader.Close();
				sqlConnection1.Close();
				return;
			}
			myReader.Close();

			// The command is reused, so the @code parameter added for the usage check also serves
			// the delete.
			sqlCommand1.CommandText = "delete from 工艺路线_工具分类 where 分类编号=@code";

			try
			{
				sqlCommand1.ExecuteNonQuery();
				//Record system log				
				DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress,367,null,"工具分类删除成功!");
			}
			catch	(Exception e)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+e.Message);
				sqlConnection1.Close();
				return;
			}

			sqlConnection1.Close();


			Microsoft.Web.UI.WebControls.TreeNode theNode = new Microsoft.Web.UI.WebControls.TreeNode();
			

			this.FindNodeByID(this.TreeView1.Nodes[0],Session["NodeID"].ToString(),ref theNode);

			//Delete this node
			theNode.Remove();

			
		}

		/// <summary>
		/// 判断一个结点有无孩子
		/// </summary>
		private bool HaveChild()
		{

			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;

			// "_%" needs at least one more character, so this finds longer codes that start with
			// NodeID: "01" matches "0102" but not "01" itself.
			sqlCommand1.CommandText = "select 分类编号 from 工艺路线_工具分类 where 分类编号 like @code + '_%'";
			sqlCommand1.Parameters.Add(new SqlParameter("@code", Session["NodeID"].ToString()));

			sqlConnection1.Open();			
			SqlDataReader myReader = sqlCommand1.ExecuteReader();
			while (myReader.Read())
			{
				sqlConnection1.Close();
				return true;
			}
			sqlConnection1.Close();
			return false;
		}

		private void EndSign()//末级标志设置函数，操作之前必须修改好树
		{
			
			string theChildren="";
			string theChildren000="";//表示有孩子和没孩子情况的sql命令
			
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			sqlConnection1.Open();
			this.Ransack(TreeView1.Nodes[0],ref theChildren,ref theChildren000);

			// Example with leaves A and B: the first update targets "分类编号='' or 分类编号='A' or
			// 分类编号='B'", setting leaves to 1. The second targets "分类编号<>'' and 分类编号<>'A' and
			// 分类编号<>'B'", setting every other code to 0. The '' term only gives each appended
			// chain a starting condition.
			sqlCommand1.CommandText = string.Format("update 工艺路线_工具分类 set 末级标志=1 where 分类编号='' {0}",theChildren);
			sqlCommand1.ExecuteNonQuery();

			sqlCommand1.CommandText=string.Format("update 工艺路线_工具分类 set 末级标志=0 where 分类编号<>'' {0} ",theChildren000);
			sqlCommand1.ExecuteNonQuery();
			sqlConnection1.Close();
		}

		private void Ransack(Microsoft.Web.UI.WebControls.TreeNode thenode,ref string nodesid,ref string nodesid000)
		{
			foreach(Microsoft.Web.UI.WebControls.TreeNode theSubNode in thenode.Nodes)
			{
				Ransack(theSubNode,ref nodesid,ref nodesid000);
			
				if(theSubNode.Nodes.Count ==0)
				{
					// A node without children counts as a leaf; quotes in IDs are doubled to stay
					// inside the SQL literals.
					nodesid +=" or 分类编号='"+theSubNode.ID.ToString().Replace("'","''")+"'";//得到树中的所有孩子，那么未加入的就是所有父亲啦!
					nodesid000+= " and 分类编号<>'"+theSubNode.ID.ToString().Replace("'","''")+"'"; 
				}
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End() ;
				return ;
			}

			if (!IsPostBack)
			{
				// The rule and the tree are built from the database only on first load.
				this.GetEncodeRule_FLBH();
				this.FillTreeView();
			}

			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					// Any IsEdit value other than "yes" adds the node and recomputes leaf flags.
					// "yes" updates the name and resets the flag to "no". Both paths clear the
					// node session keys and Event, then signal the top frame.
					case "SaveNode":
						//判断是新增还是修改
						if (Session["IsEdit"].ToString() != "yes")
						{
							this.SaveNode();
							this.EndSign();
						}
						if(Session["IsEdit"].ToString() == "yes")
						{
							this.EditNode();
							Session["IsEdit"] = "no";
						}
						Session.Remove("NodeID");
						Session.Remove("NodeText");
						Session.Remove("Event");
						Session.Add("Success","OK");
						JSUtil.SubmitForm(this ,"parent.frames[\"frame_top\"].toolclassify_top");
						break;
					case "Delete":
						//判断是否有孩子，如果有孩子则不允许删除
						if (!this.HaveChild())
						{
							this.DeleteNode();
							this.EndSign();
						}
						else
						{
							JSUtil.Alert(this,hexiedb.Info(1195));
						}
						Session.Remove("Event");
						Session.Add("Success","OK");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].toolclassify_top");
						break;
					default:
						break;
				}
			}
		}

	}
}
