/*
 * Shows the die-category table as a tree in the left frame and applies changes requested through
 * Session. On first load it reads the code-length rule and builds the tree, placing each code
 * under the code that is its prefix one level up. On later requests Session["Event"] picks a save,
 * edit or delete of the code in Session["NodeID"]. The tree is changed only after the database,
 * and EndSign recomputes leaf flags after adds and deletes. The top frame's form is then posted.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Microsoft.Web.UI.WebControls;


//////////////////////////////////////////////////////////////////////
//程序描述：	［资产信息－设备信息］模具分类，该页面管理工艺路线-模具分类
//////////////////////////////////////////////////////////////////////

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	/// dieclassify_left 的摘要说明。
	/// </summary>
	public class dieclassify_left : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		private System.Data.SqlClient.SqlConnection sqlConnection1 =new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected ZenberiaDataBase hexiedb=new ZenberiaDataBase();
		///////////////////加载编码规则///////////////////////////////////////////////////////
		protected int[][] arrEncodeRule;
		/// <summary>
		/// Builds arrEncodeRule from the digit string in parameter row 230. Row 0 is {0,0}. Row k
		/// holds the k-th digit as that level's segment length, using its character code minus 48
		/// (the code of '0'), and the running sum as the full code length at that level. Rule "224"
		/// gives {0,0},{2,2},{2,4},{4,8}.
		/// </summary>
		private void GetEncodeRule_FLBH()
		{
			string theEncodeRule="";
			int loop;
			System.Data.SqlClient.SqlCommand mycomm6=new System.Data.SqlClient.SqlCommand();
			mycomm6.Connection=this.sqlConnection1;
			mycomm6.CommandText="Select 设置值 From 系统数据_参数规则 Where  (参数编号=230) ";
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader objReader6=mycomm6.ExecuteReader();
			if(objReader6.Read())
			{
				theEncodeRule=objReader6[0].ToString();
			}

			arrEncodeRule=new int[theEncodeRule.Length+1][];
			for(loop=0;loop<theEncodeRule.Length+1;loop++)
			{
				arrEncodeRule[loop]=new int[2];
			}

			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			for(loop=1;loop<theEncodeRule.Length+1;loop++)
			{
				arrEncodeRule[loop][0]=(int)(theEncodeRule[loop-1])-48;
				arrEncodeRule[loop][1]=arrEncodeRule[loop-1][1]+arrEncodeRule[loop][0];
			}
			objReader6.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Level-1 codes go under theRoot, and deeper codes go under the node whose code is their
		/// prefix one level shorter. With rule "224", "0102" is at depth 2, so its parent is the
		/// first arrEncodeRule[1][1]=2 characters, "01".
		/// </summary>
		private void InsertIntoTreeView(Microsoft.Web.UI.WebControls.TreeNode theRoot,Microsoft.Web.UI.WebControls.TreeNode node)
		{
			string theFatherID="";
			int DepthOfMine;
			Microsoft.Web.UI.WebControls.TreeNode theAnswer=null;
			//插入有关的结点

			//当深度是第一层时就和根挂接
			if(node.ID.ToString().Length==arrEncodeRule[1][1])
			{
				theRoot.Nodes.Add(node);
				return;
			}
			DepthOfMine=GetDepthofMine(node)-1;
			theFatherID=node.ID.Substring(0,arrEncodeRule[DepthOfMine][1]);
			// The parent must already be in the tree. FillTreeView sorts its query by code length,
			// so a parent is always read before its children.
			this.FindNodeByID(this.TreeView1.Nodes[0],theFatherID,ref theAnswer);
			theAnswer.Nodes.Add(node);
		}

		//////////////////在TreeView中查找ID///////////////////
		private void FindNodeByID(Microsoft.Web.UI.WebControls.TreeNode theRoot,string szID,ref Microsoft.Web.UI.WebControls.TreeNode theAnswer)
		{
			// Depth-first search below theRoot, which itself is not compared. theAnswer is set
			// only on a match, so it keeps the caller's value when nothing matches, and when
			// several match the last one visited wins.
			foreach(Microsoft.Web.UI.WebControls.TreeNode thenode in theRoot.Nodes)
			{
				FindNodeByID(thenode,szID,ref theAnswer);
				if(thenode.ID==szID)
				{
                    theAnswer=thenode;
				}
			}
			
		}

		/// <summary>
		/// Returns the 1-based level whose full code length equals the ID's length, or -1. For rule
		/// "224" an 8-character ID gives 3.
		/// </summary>
		private int GetDepthofMine(Microsoft.Web.UI.WebControls.TreeNode theNode)
		{
			int loop;
			for(loop=1;loop<=arrEncodeRule.Length;loop++)
			{
				if(theNode.ID.Length==arrEncodeRule[loop][1])
					return loop;
			}
			return -1;
		}

		/// <summary>
		/// Rebuilds the tree: a root with a null ID and empty query values, then one node per row.
		/// Each node is labelled with its code plus name and links to the main page with both
		/// values url-encoded. Clicks open in frame_main.
		/// </summary>
		private void FillTreeView()
		{
			System.Data.SqlClient.SqlCommand mycomm0=new System.Data.SqlClient.SqlCommand();
			mycomm0.Connection=this.sqlConnection1;
			mycomm0.CommandText="select 分类编号,分类名称 from 工艺路线_模具分类 order by len(分类编号),分类编号";
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader objReader0=mycomm0.ExecuteReader();
			
			TreeView1.Nodes.Clear();
			
			Microsoft.Web.UI.WebControls.TreeNode node0=new Microsoft.Web.UI.WebControls.TreeNode();
			node0.ID=null;
			node0.NavigateUrl="dieclassify_main.aspx?DieID=&DieName=";
			node0.Text="工艺路线_模具分类";
			TreeView1.Nodes.Add(node0);
			while(objReader0.Read())
			{
				node0=new Microsoft.Web.UI.WebControls.TreeNode();
				node0.ID=objReader0[0].ToString();
				node0.Text=objReader0[0]+" "+objReader0[1];
				node0.NavigateUrl=String.Format("dieclassify_main.aspx?DieID={0}&DieName={1}",Server.UrlEncode(objReader0[0].ToString()),Server.UrlEncode(objReader0[1].ToString()));
				InsertIntoTreeView(TreeView1.Nodes[0],node0);
			}
			TreeView1.Target="frame_main";
			objReader0.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Adds the node for the code the main page has already inserted. The rule is reloaded here
		/// because Page_Load loads it only on the first request.
		/// </summary>
		private void SaveNode()
		{
			Microsoft.Web.UI.WebControls.TreeNode node0=new Microsoft.Web.UI.WebControls.TreeNode();
			
			node0.ID=Session["NodeID"].ToString();
			node0.Text=Session["NodeID"].ToString()+" "+Session["NodeText"].ToString();	
		
			GetEncodeRule_FLBH();
			node0.NavigateUrl=String.Format("dieclassify_main.aspx?DieID={0}&DieName={1}",Server.UrlEncode(Session["NodeID"].ToString()),Server.UrlEncode(Session["NodeText"].ToString()));
			TreeView1.Target="frame_main";			
			InsertIntoTreeView((Microsoft.Web.UI.WebControls.TreeNode) TreeView1.Nodes[0],node0);
		}


		/// <summary>
		/// Renames the category in Session["NodeID"] and logs it. Only after the update succeeds
		/// does it change the tree node's text and link; on error it shows the message and leaves
		/// the tree as is.
		/// </summary>
		private void EditNode()
		{
			System.Data.SqlClient.SqlCommand mycomm2=new System.Data.SqlClient.SqlCommand();
			mycomm2.Connection=this.sqlConnection1;
			mycomm2.CommandText="update  工艺路线_模具分类 set 分类名称=@NodeText where 分类编号=@NodeID";
			mycomm2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@NodeText",Session["NodeText"].ToString()));
			mycomm2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@NodeID",Session["NodeID"].ToString()));
			sqlConnection1.Open();
			try
			{
				mycomm2.ExecuteNonQuery();

				//记录系统日志
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,372,null,"模具分类修改成功!");				
			}
			catch(Exception ex)
			{
                JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message);
				sqlConnection1.Close();
				return;
			}
			sqlConnection1.Close();
			//信息更新成功后，更新树中的结点
			Microsoft.Web.UI.WebControls.TreeNode node0=new Microsoft.Web.UI.WebControls.TreeNode();
			
			this.FindNodeByID(this.TreeView1.Nodes[0],Session["NodeID"].ToString() ,ref node0);//根据编号找结点
			node0.Text=Session["NodeID"].ToString()+ " "+ Session["NodeText"].ToString();	
			node0.NavigateUrl=String.Format("dieclassify_main.aspx?DieID={0}&DieName={1}",Server.UrlEncode(Session["NodeID"].ToString()),Server.UrlEncode(Session["NodeText"].ToString()));
		}

		private void DeleteMeasure(  )
		{
			System.Data.SqlClient.SqlCommand mycomm4=new System.Data.SqlClient.SqlCommand();
			mycomm4.Connection=this.sqlConnection1;
			mycomm4.Parameters.Add(new System.Data.SqlClient.SqlParameter("@NodeID",Session["NodeID"].ToString()));
			///////////////////////////////////////////
			sqlConnection1.Open();
			mycomm4.CommandText="select * from 工艺路线_模具编号 where 模具分类=@NodeID";
			System.Data.SqlClient.SqlDataReader objReader4=mycomm4.ExecuteReader();
			while(objReader4.Read()){
				JSUtil.Alert(this,string.Format("{0}模具编号在其他地方已被使用，现不能删除。如果要删除的话，请先删除工艺路线_模具编号中有关信息！",Session["NodeID"].ToString()));
				objReader4.Close();
				sqlConnection1.Close();
				return;
			}
			objReader4.Close();
			//////////////////////////////////////////////////////////////////
			mycomm4.CommandText="delete from 工艺路线_模具分类 where 分类编号=@NodeID";
			try
			{
				mycomm4.ExecuteNonQuery();
				//记录系统日志
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,372,null,"模具分类删除成功!");				
			}
			catch (Exception ex)
			{
                JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message);
				sqlConnection1.Close();
				return;
			}
			sqlConnection1.Close();

			////////删除相应的结点//////////////
			Microsoft.Web.UI.WebControls.TreeNode node0=new Microsoft.Web.UI.WebControls.TreeNode();
			FindNodeByID(TreeView1.Nodes[0] ,Session["NodeID"].ToString() ,ref node0);
			node0.Remove();
		}

		/// <summary>
		/// True when some code starts with NodeID and is longer. In LIKE, '_' needs one more
		/// character and '%' allows any more, so for "01" both "0102" and "01020003" match but "01"
		/// does not.
		/// </summary>
		private bool HaveChild()
		{
			System.Data.SqlClient.SqlCommand mycomm6=new System.Data.SqlClient.SqlCommand();
			mycomm6.Connection=this.sqlConnection1;
			mycomm6.CommandText="select 自动编号 from 工艺路线_模具分类 where 分类编号 like  @NodeID+'_%'";
			mycomm6.Parameters.Add(new System.Data.SqlClient.SqlParameter("@NodeID",Session["NodeID"].ToString()));
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader objReader3=mycomm6.ExecuteReader();
			if(objReader3.Read())
			{
				sqlConnection1.Close();
				return true;
			}
			sqlConnection1.Close();
			return false;
		}
		
		/// <summary>
		/// Sets 末级标志 to 1 for codes that are leaves in the tree and to 0 for all others. The
		/// constant '' tests give each WHERE a base so Ransack's clauses can be appended. For
		/// example, leaves "01" and "0201" give 分类编号='' or 分类编号='01' or 分类编号='0201'. The tree must
		/// already match the table.
		/// </summary>
		private void EndSign()
		{
			string nodesid="";
			string nodesid000="";
			System.Data.SqlClient.SqlCommand mycomm7=new System.Data.SqlClient.SqlCommand();
			mycomm7.Connection=this.sqlConnection1;			
			sqlConnection1.Open();
			Ransack(TreeView1.Nodes[0],ref nodesid,ref nodesid000);
			mycomm7.CommandText=string.Format("update 工艺路线_模具分类 set 末级标志=1 where 分类编号='' {0}"	,nodesid);
			mycomm7.ExecuteNonQuery();
			mycomm7.CommandText=string.Format("update 工艺路线_模具分类 set 末级标志=0 where 分类编号<>'' {0} "	,nodesid000);
			mycomm7.ExecuteNonQuery();			
			sqlConnection1.Close();
		}
		
		/// <summary>
		/// Children are handled before their parent. The node passed in is never added, so the
		/// root's null ID is skipped. Single quotes are doubled so each code stays inside its SQL
		/// literal.
		/// </summary>
		private void Ransack(Microsoft.Web.UI.WebControls.TreeNode thenode,ref string nodesid,ref string nodesid000)
		{
			foreach(Microsoft.Web.UI.WebControls.TreeNode node0 in thenode.Nodes)
			{
				Ransack(node0,ref nodesid,ref nodesid000);
				if(node0.Nodes.Count==0)
				{
					nodesid=nodesid+" or 分类编号='"+node0.ID.ToString().Replace("'","''")+"'";
					nodesid000=nodesid000+" and 分类编号<>'"+node0.ID.ToString().Replace("'","''")+"'";
				}
			}
		}
		
		/// <summary>
		/// The tree is built only on the first request; the Event handlers below change it in place
		/// on later requests.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect (Request.ApplicationPath+"/PleaseLogin.aspx" ) ;
				Response.End ();
				return;
			}
			if (!Page.IsPostBack)
			{
				GetEncodeRule_FLBH();
				FillTreeView();
			}

			if(Session["Event"]!=null)
				switch (Session["Event"].ToString() )
				{
					case "SaveNode"://增加新结点,或编辑结点
						// Any IsEdit other than "yes" means a new code the main page has already
						// inserted, so only the tree and leaf flags change here.
						if(Session["IsEdit"].ToString()!="yes")
						{
							SaveNode();
							EndSign(); 
						}
						if(Session["IsEdit"].ToString()=="yes")
						{
							EditNode();
							Session["IsEdit"]="no";
						}
						Session.Remove("NodeID");
						Session.Remove("NodeText");
						Session.Remove("Event");
						Session.Add("Success","OK");
                        JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].dieclassify_top");
						break;
					case "Delete"://删除
						// Leaf flags are recomputed even when DeleteMeasure refuses because die
						// numbers still use the code.
						if(!this.HaveChild())
						{
							DeleteMeasure();
							EndSign();
						}
						else
						{
							JSUtil.Alert(this,"您所删除的结点有子结点，不能删除！");
						}
						Session.Remove("Event");
						Session.Add("Success","OK");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].dieclassify_top");
						break;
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
			this.Load+=new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
