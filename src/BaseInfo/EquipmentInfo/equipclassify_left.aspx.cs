/*
 * Builds and edits a tree of equipment categories whose codes grow by fixed-width segments, one
 * segment per level. The segment widths come from a digit string in the parameter table and are
 * turned into cumulative code lengths in arrEncodeRule. The first request loads every category
 * into TreeView1, and a node is hung under the prefix of its code that has its parent's length.
 * Later requests act on Session["Event"], using the NodeID and NodeText values left in the
 * session. They add, rename or delete a node in the database and the tree, then recompute the leaf
 * flag column from the tree's leaves.
 */
using System;
using Microsoft.Web.UI.WebControls;

using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	///	equipclassify_left 的摘要说明。
	/// </summary>
	public class equipclassify_left : System.Web.UI.Page
	{
		/// <summary>
		/// Shared by every database method here; each one opens it and closes it before returning,
		/// so they run one after another and never nested.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected TreeView TreeView1;
		protected ZenberiaDataBase hexiedb=new ZenberiaDataBase();

		/// <summary>
		/// Row n holds the width of level n and the total code length up to level n, and row 0 is
		/// {0,0}; with a rule string "224" it becomes {0,0},{2,2},{2,4},{4,8}.
		/// </summary>
		protected  int[][] arrEncodeRule;
		/// <summary>
		/// Reads one digit per level from the rule setting; a missing row leaves str empty, so only
		/// row 0 is built.
		/// </summary>
		private void GetEncodeRule_FLBH()
		{
			string str="";
			int i;
			SqlCommand command1=new SqlCommand();
			command1.Connection=sqlConnection1;
			command1.CommandText ="Select 设置值 From 系统数据_参数规则 Where (参数编号=232) ";
			sqlConnection1.Open();
			SqlDataReader sdr=command1.ExecuteReader();
			if(sdr.Read())
			{
				str=sdr[0].ToString();
			}
			arrEncodeRule=new int[str.Length+1][];
			for(i=0;i<str.Length+1;i++)
			{
				 arrEncodeRule[i]=new int[2];
			}
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			for(i=1;i<str.Length+1;i++)
			{
				// Subtracting 48 turns a digit character into its numeric value, and column 1 adds
				// it to the previous level's running length.
				arrEncodeRule[i][0]=Convert.ToInt32(str[i-1])-48;
				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}

			sdr.Close();
			sqlConnection1.Close();
		}
	
		private void InsertIntoTreeView(TreeNode theRoot,TreeNode node)
		{
			string szParentID="";
			int nMyDepth;
			TreeNode ParentNode=null;

			// A code as long as level 1's total length is a top-level category and goes straight
			// under the root.
			if(node.ID.ToString().Length==arrEncodeRule[1][1])			
			{
				theRoot.Nodes.Add(node);
				return;
			}
			//根据id长度计算自身的深度
			nMyDepth=GetDepthofMine(node)-1;
			//把本身的节点插入父节点
			szParentID=node.ID.Substring(0,arrEncodeRule[nMyDepth][1]);
			// The parent must already be in the tree; the ordered query in FillTreeView adds
			// shorter codes first. With rule "224", "0102" is level 2, so its parent prefix is
			// "01".
			FindNodeByID(TreeView1.Nodes[0],szParentID,ref ParentNode);
			ParentNode.Nodes.Add(node);

		}

		//根据ID寻找Node
		private void FindNodeByID(TreeNode theRoot,string szID,ref TreeNode theAnswer)
		{
			// Searches depth-first, looking at a node's descendants before the node itself;
			// theAnswer is left unchanged when nothing matches.
			foreach(TreeNode node in theRoot.Nodes)
			{
				FindNodeByID(node,szID,ref theAnswer);
				if( ((BaseChildNode)node).ID == szID)
				{
					theAnswer =  node;
				}
			}
			return;
		}
		//获得自己节点的深度
		private int GetDepthofMine(TreeNode theNode)
		{
			// Returns the first level whose cumulative length equals the node's ID length, e.g. 2
			// for a four-character ID under rule "224".
			for(int n=1;n<=arrEncodeRule.Length;n++)
			{
				if(theNode.ID.Length==arrEncodeRule[n][1])
				{
					return n;
				}
			}
			return -1;
		}
		private void FillTreeView()
		{
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection =sqlConnection1;
			// Rows are ordered by code length so each child comes after its parent.
			sqlCommand1.CommandText ="select 分类编号,分类名称 from 工艺路线_设备分类 order by len(分类编号),分类编号";

			sqlConnection1.Open();
			SqlDataReader dr = sqlCommand1.ExecuteReader();
			TreeView1.Nodes.Clear();
			TreeNode root1 = new	TreeNode();
			//编号赋空,==0,因此在展开时把根节点作为该界面初始值
			//如果一个成员没有指定ID,树框架会生成以下划线为开始的id
			root1.ID = null;
			// The root links to the main frame with an empty EquipID, which that page treats as a
			// click on the root.
			root1.NavigateUrl=string.Format("equipclassify_main.aspx?EquipID={0}&EquipName={1}", Server.UrlEncode(""),Server.UrlEncode(""));
			root1.Text="工艺路线_设备分类";
			TreeView1.Nodes.Add(root1);
			while(dr.Read())
			{
				// Each row becomes a node labelled "code name" whose link passes both values
				// URL-encoded to the main page.
				root1 = new TreeNode();
				root1.ID = dr[0].ToString();
				root1.Text = dr[0].ToString()+ " "+dr[1].ToString();
				root1.NavigateUrl=string.Format("equipclassify_main.aspx?EquipID={0}&EquipName={1}", Server.UrlEncode(dr[0].ToString()),Server.UrlEncode(dr[1].ToString()));
				InsertIntoTreeView(TreeView1.Nodes[0],root1);
			} 
			// Links open in the frame named frame_main rather than in this frame.
			TreeView1.Target ="frame_main";
			dr.Close();
			sqlConnection1.Close();
		}

		/////////////////////////////////////////////////////////////////////////
		//保存节点输入的数据到树结构中
		private void SaveNode()
		{
			TreeNode node=new TreeNode();
			// NodeID and NodeText are put in the session by the main page after it has inserted
			// the row.
			node.ID= (string)Session["NodeID"];
			node.Text=(string)Session["NodeID"]+" "+(string)Session["NodeText"];
			// The rule array is a field of the page instance and is filled only on the first
			// request, so it is read again before InsertIntoTreeView uses it.
			GetEncodeRule_FLBH();
			node.NavigateUrl=string.Format("equipclassify_main.aspx?EquipID={0}&EquipName={1}", Server.UrlEncode(Session["NodeID"].ToString()),Server.UrlEncode(Session["NodeText"].ToString()));

			TreeView1.Target ="frame_main";
			InsertIntoTreeView(TreeView1.Nodes[0],node);
		}
		//修改工艺数据的名称
		private void EditNode()
		{
			//更新数据库中记录
			SqlCommand Command=new SqlCommand();
			Command.Connection=sqlConnection1;
			Command.CommandText ="update  工艺路线_设备分类 set 分类名称=@NodeText where 分类编号=@NodeID";
			Command.Parameters.Add(new SqlParameter("@NodeText",Session["NodeText"].ToString()));
			Command.Parameters.Add(new SqlParameter("@NodeID",Session["NodeID"].ToString()));
			sqlConnection1.Open();
			try
			{
				Command.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,367,null,"生产设备分类修改成功!");
			}
			catch(Exception e)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+e.Message);
				sqlConnection1.Close();
				return;
			}
			sqlConnection1.Close();
			//修改树结构中的显示
			TreeNode node=new TreeNode();
			// If no tree node has this ID, the placeholder node is what gets changed and the tree
			// looks as before.
			FindNodeByID(TreeView1.Nodes[0],Session["NodeID"].ToString(),ref node);
			node.Text=(string)Session["NodeID"]+" "+(string)Session["NodeText"];
			node.NavigateUrl=string.Format("equipclassify_main.aspx?EquipID={0}&EquipName={1}", Server.UrlEncode(Session["NodeID"].ToString()),Server.UrlEncode(Session["NodeText"].ToString()));

		}
		//删除工艺数据名称
		private void DeleteNode()
		{
			//数据库中
			SqlCommand Command=new SqlCommand();
			Command.Connection=sqlConnection1;
			// The one @NodeID parameter is used by both the reference check and the delete below.
			Command.Parameters.Add(new SqlParameter("@NodeID",Session["NodeID"].ToString()));
			sqlConnection1.Open();

			//检查是否被引用
			Command.CommandText = "select * from 工艺路线_生产设备 where 设备分类=@NodeID";
			SqlDataReader dr = Command.ExecuteReader();
			// Any production equipment row that points at this category stops the delete before
			// anything is removed.
			while(dr.Read())
			{
				JSUtil.Alert(this,string.Format("{0}生产设备编号在其他地方已被使用，现不能删除。如果要删除的话，请先删除工艺路线_设备分类中有关信息！",Session["NodeID"].ToString()));
				dr.Close();
				sqlConnection1.Close();
				return;
			}
			dr.Close();

			Command.CommandText ="delete from 工艺路线_设备分类 where 分类编号=@NodeID";
			try
			{
				Command.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,367,null,"生产设备分类删除成功!");
			}
			catch(Exception e)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+e.Message);
				sqlConnection1.Close();
				return;
			}
			sqlConnection1.Close();
			//树结构中
			TreeNode node=new TreeNode();
			FindNodeByID(TreeView1.Nodes[0],Session["NodeID"].ToString(),ref node);
			// Detaches the matched node from its parent so the tree shows the delete without a
			// reload.
			node.Remove();
		}
		//判断该点是否有子节点
		private bool HaveChild()
		{
			SqlCommand Command=new SqlCommand();
			Command.Connection=sqlConnection1;

			// The pattern matches codes that start with this ID and have at least one more
			// character, so "01" finds "0101" but not "01" itself.
			Command.CommandText="select 分类编号 from 工艺路线_设备分类 where 分类编号 like  @NodeID + '_%'";
			Command.Parameters.Add(new SqlParameter("@NodeID",Session["NodeID"].ToString()));
			sqlConnection1.Open();
			SqlDataReader dr = Command.ExecuteReader();
			if(dr.Read())
			{
				sqlConnection1.Close();
				return true;
			}
			else
			{
				sqlConnection1.Close();
				return false;
			}
		}
		//末级节点标志		
		private void EndSign()
		{
			string nodesid="";
			string nodesid000="";			
			
			SqlCommand command1 = new SqlCommand();
			command1.Connection =sqlConnection1;
			sqlConnection1.Open();
			Ransack(TreeView1.Nodes[0],ref nodesid,ref nodesid000);
	
			// With leaves "A" and "B", the first statement sets the flag to 1 where the code is ''
			// or 'A' or 'B', and the second sets it to 0 for every other non-empty code.
			command1.CommandText = string.Format("update 工艺路线_设备分类 set 末级标志=1 where 分类编号='' {0}",nodesid);
			command1.ExecuteNonQuery();
			command1.CommandText = string.Format("update 工艺路线_设备分类 set 末级标志=0 where 分类编号<>'' {0} ",nodesid000);
			command1.ExecuteNonQuery();		
			sqlConnection1.Close();
		}
		//遍历树结构
		private void Ransack(TreeNode thenode,ref string nodesid,ref string nodesid000)
		{
			foreach(TreeNode node in thenode.Nodes)
			{        
				
				Ransack(node,ref nodesid,ref nodesid000);
				// Only nodes without children are collected, and the root itself is never visited
				// because the walk starts at its children.
				if(node.Nodes.Count==0)
				{
					nodesid +=" or 分类编号='"+((BaseChildNode)node).ID.ToString().Replace("'","''")+"'";
					nodesid000+=" and 分类编号<>'"+((BaseChildNode)node).ID.ToString().Replace("'","''")+"'";
				}
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a logged-in user id in the session, the request is sent to the login page
			// and nothing else runs.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!IsPostBack)
			{
				// The rule must be loaded before FillTreeView, which uses it to place every node.
				GetEncodeRule_FLBH();
				FillTreeView();
			}
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "SaveNode":	//保存节点
						// IsEdit is "yes" only when the main page has switched to rename mode; any
						// other value means a new node.
						if(Session["IsEdit"].ToString()!="yes")
						{
							SaveNode();
							EndSign();
						}
						//增加了修改的功能
						if(Session["IsEdit"].ToString()=="yes")
						{
							EditNode();
							Session["IsEdit"]="no";
						}

						// Removing the hand-off keys keeps a later request from repeating the same
						// action.
						Session.Remove("NodeID");
						Session.Remove("NodeText");
						Session.Remove("Event");
						Session.Add("Success","OK");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].equipclassify_top");
						break;
					case "Delete":						
						// A category that still has sub-categories is not deleted; an
						// informational message is shown instead.
						if(!HaveChild())
						{
							DeleteNode();	//删除无用的节点
							EndSign();
						}
						else
						{
							JSUtil.Alert(this,hexiedb.Info(1195));
						}
						Session.Remove("Event");
						Session.Add("Success","OK");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].equipclassify_top");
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
