/*
 * Builds and maintains the left-frame tree of categories from 工艺路线_量具分类, whose codes are
 * hierarchical prefixes. The level lengths come from a digit string stored as parameter 229, which
 * GetEncodeRule_FLBH turns into cumulative lengths that InsertIntoTreeView and GetDepthofMine use
 * to find each node's parent. Page_Load fills the tree on first load, then handles SaveNode and
 * Delete events left in the session. It changes table and tree together, recomputes leaf flags
 * through EndSign, and submits the top frame's form.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

using System.Data.SqlClient;

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	/// measureclassify_left 的摘要说明。
	/// </summary>
	public class measureclassify_left : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// For each level i from 1, [i][0] is that level's code length and [i][1] the total code
		/// length up to it; [0] is {0,0}. The field is not kept across requests, so
		/// GetEncodeRule_FLBH must fill it before any insert.
		/// </summary>
		protected int[][] arrEncodeRule;

        private void GetEncodeRule_FLBH()
		{
			//从数据库读取编码规则
			string EncodeRule="";
			int i;
			
			SqlCommand cmd = new SqlCommand();
			cmd.Connection=sqlConnection1;
			cmd.CommandText = "Select 设置值 From 系统数据_参数规则 Where (参数编号=229) ";
			sqlConnection1.Open();

			SqlDataReader tempreader=cmd.ExecuteReader();
			
			if (tempreader.Read())
			{
				EncodeRule=tempreader[0].ToString();
			}
			
			// Each digit of the rule is one level's length, made numeric by subtracting 48, the
			// code of '0'. For rule "223" this gives [1]={2,2}, [2]={2,4} and [3]={3,7}, so codes
			// of length 2, 4 and 7 are levels 1, 2 and 3. InsertIntoTreeView reads [1], so the
			// rule needs at least one digit.
			arrEncodeRule=new int[EncodeRule.Length+1][];
			for(i=0;i<EncodeRule.Length+1;i++)
				arrEncodeRule[i]=new int[2];

			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			for(i=1;i<EncodeRule.Length+1;i++)
			{
				arrEncodeRule[i][0]=(int)(EncodeRule[i-1])-48;

				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}
			tempreader.Close();
			sqlConnection1.Close();
		}

		/*
		 * 从数据库表里检索数据，插入到Treeview合适的位置上
		 */
		private void InsertIntoTreeView(TreeNode theRoot, TreeNode node) 
		{
			string tempID="";

			// Codes as long as level 1 hang off the root. A longer code takes the prefix one level
			// shorter as its parent ID: with rule "223", "0102" is level 2 and its parent is "01".
			// The parent must already be in the tree.
			if (node.ID.ToString().Length==arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(node);
				return; 
			} 
			else 
			{			
				//要插入结点的父结点
				TreeNode temp=null;
				int depth=GetDepthofMine(node)-1;
				tempID=node.ID.Substring(0, arrEncodeRule[depth][1]);
				FindNodeByID(TreeView1.Nodes[0], tempID, ref temp);
				temp.Nodes.Add(node);
			}
			
		}

		/*
		* 递归查找树结点，查找结点的ID
		* 如果找到，返回，参数为对象引用
		*/
		private void FindNodeByID(TreeNode theRoot, string szID, ref TreeNode theAnswer)
		{
			// Searches depth-first, children before the node itself, and does not stop at a match.
			// theAnswer therefore ends as the last match visited, stays unchanged when none
			// matches, and the root passed in is never compared.
			foreach(TreeNode node in theRoot.Nodes) 
			{
				FindNodeByID(node, szID, ref theAnswer);
				if(node.ID == szID)
				{
					theAnswer=node;
				}
			}
		}

		/*
		 *  从数据库表里的条类的ID来获取该条记录类别的深度（亦即是层数）
		 */
		private int GetDepthofMine(TreeNode theNode)
		{
			for (int i=1; i < this.arrEncodeRule.Length; i++)
			{
				if (theNode.ID.Length==this.arrEncodeRule[i][1])
				{
					return i ;
				}
			}
			return -1;
		}

		/// <summary>
		/// 访问数据库，填充树型控件
		/// </summary>
		private void FillTreeView()
		{	
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			// Ordering by code puts every parent before its children, because a prefix sorts
			// before longer codes that start with it; InsertIntoTreeView relies on this.
			cmd.CommandText = "select 分类编号,分类名称 from 工艺路线_量具分类 order by 分类编号";
			sqlConnection1.Open();
			SqlDataReader aReader = cmd.ExecuteReader();			
			TreeView1.Nodes.Clear();
			TreeNode node1 = new TreeNode();
            node1.Text = "工艺路线_量具分类";
			node1.ID = null;
			node1.NavigateUrl = "measureclassify_main.aspx?MeasureID=&MeasureName=";
			TreeView1.Nodes.Add(node1);

			while(aReader.Read())
			{
				TreeNode node = new TreeNode();
				node.ID = aReader[0].ToString();
				node.Text = aReader[0].ToString() + " " + aReader[1].ToString();
				node.NavigateUrl = string.Format("measureclassify_main.aspx?MeasureID={0}&MeasureName={1}", Server.UrlEncode(aReader[0].ToString()), Server.UrlEncode(aReader[1].ToString()));
				InsertIntoTreeView(TreeView1.Nodes[0], node);		
			}
            TreeView1.Target = "frame_main";
			aReader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// 点击确定按钮时，保存结点
		/// </summary>
		private void SaveNode()
		{			
			TreeNode node = new TreeNode();
			node.ID = Session["NodeID"].ToString();		
			node.Text = Session["NodeID"].ToString() + " " + Session["NodeText"].ToString();	
            
				// The rule is reloaded because arrEncodeRule is empty on a postback. The node is
				// added only to the tree control; this method runs no database command.
				GetEncodeRule_FLBH();
				node.NavigateUrl = string.Format("measureclassify_main.aspx?MeasureID={0}&MeasureName={1}", Server.UrlEncode(Session["NodeID"].ToString()), Server.UrlEncode(Session["NodeText"].ToString()));
			 	
			TreeView1.Target="frame_main";
			InsertIntoTreeView(TreeView1.Nodes[0], node);		
		}

		/// <summary>
		/// 编辑某结点
		/// </summary>
		private void EditNode()
		{			

			SqlCommand cmd = new SqlCommand();

			cmd.Connection = sqlConnection1;


			cmd.CommandText = "update  工艺路线_量具分类 set 分类名称=@NodeText where 分类编号=@NodeID";
			cmd.Parameters.Add(new SqlParameter("@NodeText", Session["NodeText"].ToString()));
			cmd.Parameters.Add(new SqlParameter("@NodeID", Session["NodeID"].ToString()));

			sqlConnection1.Open();

			try
			{
				// On failure the alert is shown and the method returns before the tree is touched;
				// on success a log entry with code 370 is written.
				cmd.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,370,null, "量具分类修改成功!");
				
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection1.Close();
				return;
			}
			sqlConnection1.Close();
			
	
			TreeNode node = new TreeNode();

			// If no node carries NodeID, the placeholder node is updated instead and the tree
			// shows no change.
			FindNodeByID(TreeView1.Nodes[0], Session["NodeID"].ToString(), ref node);
			node.Text = Session["NodeID"].ToString() + " " + Session["NodeText"].ToString();	
		
				node.NavigateUrl = string.Format("measureclassify_main.aspx?MeasureID={0}&MeasureName={1}", Server.
					UrlEncode(Session["NodeID"].ToString()), Server.UrlEncode(Session["NodeText"].ToString()));
			 	
		}

		private void DeleteMeasure()
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			sqlConnection1.Open();
			cmd.Parameters.Add(new SqlParameter("@NodeID", Session["NodeID"].ToString()));
			cmd.CommandText = "select * from 工艺路线_量具编号 where 量具分类=@NodeID";
			SqlDataReader aReader = cmd.ExecuteReader();
			// Any row in 工艺路线_量具编号 using this category stops the delete at the first row read. The
			// @NodeID parameter is then reused by the delete statement.
			while(aReader.Read())
			{
				JSUtil.Alert(this,string.Format("{0}量具编号在其他地方已被使用，现不能删除。如果要删除的话，请先删除工艺路线_量具编号中有关信息！",Session["NodeID"].ToString()));
				aReader.Close();
				sqlConnection1.Close();
				return;
			}
			aReader.Close();
			
			cmd.CommandText = "delete from 工艺路线_量具分类 where 分类编号=@NodeID";

			try
			{
				cmd.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,370,null, "量具分类删除成功!");
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection1.Close();
				return;
			}
			sqlConnection1.Close();

			TreeNode node = new TreeNode();
			FindNodeByID(TreeView1.Nodes[0], Session["NodeID"].ToString(), ref node);
			node.Remove();
		}

		private bool HaveChild()
		{
			//查找结点是检查是否有孩子结点
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			// LIKE @NodeID + '_%' matches codes that begin with NodeID and have at least one more
			// character, e.g. "0102" for NodeID "01", so any deeper code counts as a child.
			cmd.CommandText = "select 分类编号 from 工艺路线_量具分类 where 分类编号 like @NodeID + '_%'";
			cmd.Parameters.Add(new SqlParameter("@NodeID", Session["NodeID"].ToString()));
			sqlConnection1.Open();
			SqlDataReader aReader = cmd.ExecuteReader();
			if (aReader.Read())
			{
				sqlConnection1.Close();
				return true;
			}
			sqlConnection1.Close();
			return false;
		}

		/// <summary>
		/// 将结点分类编号存在数据库并将标志区分开（非常重要）
		/// </summary>
		private void EndSign()
		{
			string str="";
			string str1="";
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			sqlConnection1.Open();
			// Ransack builds an OR list of leaf codes and an AND list excluding them. For leaves A
			// and B, 末级标志 becomes 1 where 分类编号='' or 分类编号='A' or 分类编号='B', and 0 where the code is
			// non-empty and neither A nor B. It reads the tree, so it must run after the tree has
			// changed.
			Ransack(TreeView1.Nodes[0],ref str,ref str1);
			cmd.CommandText = string.Format("update 工艺路线_量具分类 set 末级标志=1 where 分类编号='' {0}",str);
			cmd.ExecuteNonQuery();
			cmd.CommandText = string.Format("update 工艺路线_量具分类 set 末级标志=0 where 分类编号<>'' {0} ",str1);
			cmd.ExecuteNonQuery();
			sqlConnection1.Close();						
		}

		private void Ransack(TreeNode thenode,ref string nodesid,ref string nodesid000)
		{
			foreach(TreeNode node in thenode.Nodes)
			{
				Ransack(node,ref nodesid,ref nodesid000);
				if (node.Nodes.Count==0)
				{						
					// Single quotes in IDs are doubled so each ID stays inside its SQL string
					// literal. Nodes with children are recursed into but not listed.
					nodesid=nodesid+" or 分类编号='"+node.ID.ToString().Replace("'", "''")+"'";
					nodesid000=nodesid000+" and 分类编号<>'"+node.ID.ToString().Replace("'", "''")+"'";
				}
			}
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if (!IsPostBack)
			{
				GetEncodeRule_FLBH();
				FillTreeView();
			}

			if (Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "SaveNode":

						// Session["IsEdit"] must be set. Any value other than "yes" adds a new
						// node and recomputes leaf flags; "yes" updates the name and is then reset
						// to "no". An edit keeps the tree shape, so EndSign is not called on that
						// path.
						if (Session["IsEdit"].ToString() != "yes")
						{
							SaveNode();
							EndSign();
						}
						if(Session["IsEdit"].ToString() == "yes")
						{
							EditNode();
							Session["IsEdit"] = "no";
						}
					
					
						// The node values and the event are cleared so a later load does not
						// repeat the action. Success and a submit of the top frame then report
						// back.
						Session.Remove("NodeID");
						Session.Remove("NodeText");

						Session.Remove("Event");

						Session.Add("Success","OK");
						JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].measureclassify_top");
						break;
					case "Delete":
						// A category with deeper codes is refused. EndSign still runs after
						// DeleteMeasure even when that method stopped early because the category
						// was in use.
						if(!HaveChild())
						{
							DeleteMeasure();
							EndSign();
						}
						else
						{
							JSUtil.Alert(this, "您所删除的结点有子结点，现不能删除！");	

						}

						Session.Remove("Event");
						Session.Add("Success","OK");

						JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].measureclassify_top");
						break;
					case "Search":
						break;
					default:
						break;
				}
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
