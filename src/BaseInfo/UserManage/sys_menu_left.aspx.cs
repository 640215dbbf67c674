/*
 * Keeps the left-frame tree of menus in step with 基础信息_软件菜单. A fresh load builds the whole tree by
 * following 组别 links down from the top level (组别 = 0) in 顺序 order, storing each 菜单编号 in the node's
 * NodeData. Postbacks act on Session["Event"], which comes from the query string or from another
 * frame. AddMenu, UpdateMenu and DeleteMenu find the affected node by the ancestor path that
 * SearchMenu returns and patch the tree in place. The handler then steers the main and top frames
 * to their next state through Session and client script.
 */
namespace brametra.BaseInfo.UserManage 
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;
	using Microsoft.Web.UI.WebControls;
	using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;
	using TreeView = Microsoft.Web.UI.WebControls.TreeView;
	using TreeNodeCollection = Microsoft.Web.UI.WebControls.TreeNodeCollection;

	/// <summary>
	/// sys_menu_left 的摘要说明。
	/// </summary>
	public class sys_menu_left : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView TreeView1;
		protected ZenberiaDataBase db=new ZenberiaDataBase();
		/// <summary>
		/// Shared by AddMenu, UpdateMenu and DeleteMenu, each of which opens and closes it around
		/// its own work.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		
		/// <summary>
		/// 构造树(子过程)
		/// </summary>
		/// <param name="nodeRoot"></param>
		/// <param name="sqlCon"></param>
		private void ConstructTree(TreeNode nodeRoot,SqlConnection sqlCon)
		{
            // NodeData holds the 菜单编号 set when this node was created, and its children are the
            // rows whose 组别 equals it.
            string strMenuID = (string)nodeRoot.NodeData;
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

				nodeChild.NavigateUrl="sys_menu_main.aspx?MenuID="+sqlDR[0].ToString();
				nodeRoot.Nodes.Add(nodeChild);
			}
			// Closed before recursing, because the recursive calls reuse sqlCon for their own
			// readers and a SqlConnection normally serves one open reader at a time.
			sqlDR.Close();

			foreach(TreeNode tn in nodeRoot.Nodes)
			{
				ConstructTree(tn,sqlCon);	//递归
			}
		}

		/// <summary>
		/// 构造树(主过程)
		/// </summary>
		/// <param name="treeView"></param>
		/// <param name="sqlCon"></param>
		private void ConstructTree(TreeView treeView,SqlConnection sqlCon)
		{
			TreeNode nodeChild;
			SqlDataReader sqlDR;
			SqlCommand sqlCmd=new SqlCommand();
			sqlCmd.Connection=sqlCon;
            sqlCmd.CommandText = @"select 菜单编号,菜单名称 from 基础信息_软件菜单 where 组别=@组别 order by 顺序";
            // Top-level menus are the rows with 组别 = 0, and the recursion below fills in every
            // deeper level.
            sqlCmd.Parameters.Add("@组别", SqlDbType.BigInt).Value = 0;
			sqlDR=sqlCmd.ExecuteReader();

			while(sqlDR.Read())
			{
				nodeChild = new TreeNode();
				nodeChild.NodeData = sqlDR[0].ToString();
				nodeChild.Text=sqlDR[1].ToString();

				nodeChild.NavigateUrl="sys_menu_main.aspx?MenuID="+sqlDR[0].ToString();
				treeView.Nodes.Add(nodeChild);
			}
			sqlDR.Close();

			foreach(TreeNode tn in treeView.Nodes)
			{
				ConstructTree(tn,sqlCon);	//递归
			}
		}

		/// <summary>
		/// 寻找菜单(算法1)
		/// </summary>
		/// <param name="strMenuID"></param>
		private int[] SearchMenu(string strMenuID)
		{
			SqlDataReader sqlDR;
			SqlCommand sqlCmd=new SqlCommand();
			SqlConnection sqlCon=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			sqlCmd.Connection=sqlCon;
			sqlCon.Open();

			// Holds up to five ancestor ids, collected from the nearest parent upward.
			int[] nMenu=new int[5];
			int[] nResult;
			int i=0;
			
            sqlCmd.CommandText = @"select 组别 from 基础信息_软件菜单 where 菜单编号=@菜单编号";
            sqlCmd.Parameters.Add("@菜单编号", SqlDbType.BigInt).Value = strMenuID;
			sqlDR=sqlCmd.ExecuteReader();
			// Each pass reads the current row's 组别. A value of 0 ends the walk. Otherwise the
			// parent is stored and becomes the next lookup. A missing row also ends the walk, so
			// an unknown id yields an empty path.
			while(sqlDR.Read())
			{
				if((int)sqlDR[0]==0)	//为根结点，跳出循环
					break;
				else
					nMenu[i]=(int)sqlDR[0];
				sqlDR.Close();

                sqlCmd.CommandText = @"select 组别 from 基础信息_软件菜单 where 菜单编号=@菜单编号";
                sqlCmd.Parameters["@菜单编号"].Value = nMenu[i];
				i++;
				sqlDR=sqlCmd.ExecuteReader();
			}
			sqlDR.Close();
			sqlCon.Close();

			// Reversed so the result runs from the top level down and excludes the menu itself.
			// Example: for menu 42 under 7 under top-level 3, nMenu is [7, 3] and the result is
			// [3, 7].
			nResult=new int[i];
			for(int j=0;j<i;j++)
				nResult[j]=nMenu[i-j-1];

			return nResult;
		}

		/// <summary>
		/// 寻找菜单(算法2)
		/// </summary>
		/// <param name="Nodes"></param>
		/// <param name="strMenuID"></param>
		/// <returns></returns>
		private int GetMenuNode(TreeNodeCollection Nodes,string strMenuID)
		{
			// Scans one level only and returns the index of the first node whose NodeData matches,
			// or -1.
			for(int i=0;i<Nodes.Count;i++)
			{
				if(Nodes[i].NodeData==strMenuID)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// 新增菜单
		/// </summary>
		/// <param name="strMenuID"></param>
		private void AddMenu(string strMenuID)
		{
			int[] nArray;
			string index="";
			int k,m;
			SqlDataReader sqlDR;
			SqlCommand sqlCmd=new SqlCommand();
			TreeNodeCollection curNodes;
			TreeNode newNode=new TreeNode();
			//寻找当前组
			nArray=SearchMenu(strMenuID);
			// Descends from the root along the ancestor path and expands each ancestor so the new
			// node shows. Along the way it builds index as dotted positions, e.g. "0.2." when 3 is
			// first at the top and 7 is third under it.
			curNodes=TreeView1.Nodes;
			for(k=0;k<=nArray.GetUpperBound(0);k++)
			{
				m=GetMenuNode(curNodes,nArray[k].ToString());
				index=String.Concat(index,m.ToString(),".");
				curNodes[m].Expanded=true;
				curNodes=curNodes[m].Nodes;
			}
			//加进treenode
			sqlConnection1.Open();
			sqlCmd.Connection=sqlConnection1;
			sqlCmd.CommandText="select 菜单名称,顺序 from 基础信息_软件菜单 where 菜单编号=@菜单编号";
			sqlCmd.Parameters.Add("@菜单编号", SqlDbType.BigInt).Value = strMenuID;
			sqlDR=sqlCmd.ExecuteReader();
			sqlDR.Read();
			newNode.Text=sqlDR[0].ToString();
			newNode.NavigateUrl="sys_menu_main.aspx?MenuID="+strMenuID+"";
			newNode.NodeData=strMenuID;
			// 顺序 is a 1-based sibling position, so the node goes in at 顺序-1. With the path above
			// and 顺序 2, index becomes "0.2.1", which is then selected.
			curNodes.AddAt(Int32.Parse(sqlDR[1].ToString())-1,newNode);
			index=String.Concat(index,(Int32.Parse(sqlDR[1].ToString())-1).ToString());
			TreeView1.SelectedNodeIndex=index;
			sqlDR.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// 更新菜单
		/// </summary>
		/// <param name="strMenuID"></param>
		private void UpdateMenu(string strMenuID)
		{
			int[] nArray;
			int k;
			TreeNodeCollection curNodes;
			SqlDataReader sqlDR;
			SqlCommand sqlCmd=new SqlCommand();
			TreeNode newNode=new TreeNode();
			//寻找当前组
			nArray=SearchMenu(strMenuID);
			curNodes=TreeView1.Nodes;
			for(k=0;k<=nArray.GetUpperBound(0);k++)
			{
				// Ends at the direct parent's child collection, or at the top-level collection for
				// an empty path.
				curNodes=curNodes[GetMenuNode(curNodes,nArray[k].ToString())].Nodes;
			}
			//修改名称
			sqlConnection1.Open();
			sqlCmd.Connection=sqlConnection1;
			sqlCmd.CommandText="select 菜单名称 from 基础信息_软件菜单 where 菜单编号=@菜单编号";
			sqlCmd.Parameters.Add("@菜单编号", SqlDbType.BigInt).Value = strMenuID;
			sqlDR=sqlCmd.ExecuteReader();
			sqlDR.Read();
			k=GetMenuNode(curNodes,strMenuID);
			// Only the node's Text is refreshed from the stored 菜单名称.
			curNodes[k].Text=sqlDR[0].ToString();
			sqlDR.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// 级联删除菜单，即树种也删除说有子菜单
		/// </summary>
		/// <param name="strMenuID"></param>
		private void DeleteMenuCascade(string strMenuID)
		{
			SqlDataReader sqlDR;
			// A new connection per call, hiding the field, because each recursive call opens its
			// own reader while the caller's reader is still open.
			SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand sqlCmd=new SqlCommand();
			sqlCmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			sqlCmd.CommandText="select 菜单编号 from 基础信息_软件菜单 where 组别=@组别";
			sqlCmd.Parameters.Add("@组别", SqlDbType.BigInt).Value = strMenuID;
			sqlDR=sqlCmd.ExecuteReader();
			while(sqlDR.Read())
			{
				// Children, and their children in turn, are deleted before this row.
				DeleteMenuCascade(sqlDR[0].ToString());
			}
			sqlDR.Close();
			sqlCmd.CommandText="delete 基础信息_软件菜单 where 菜单编号=@菜单编号";
			sqlCmd.Parameters.Add("@菜单编号", SqlDbType.BigInt).Value = strMenuID;
			sqlCmd.ExecuteNonQuery();
			sqlConnection1.Close();
		}

		/// <summary>
		/// 删除菜单
		/// </summary>
		/// <param name="strMenuID"></param>
		private void DeleteMenu(string strMenuID)
		{
			int[] nArray;
			TreeNodeCollection Nodes;
			int k,m;
			SqlCommand sqlCmd=new SqlCommand();
			sqlConnection1.Open();
			//寻找当前菜单
			nArray=SearchMenu(strMenuID);
			//更新顺序
			sqlCmd.Connection=sqlConnection1;
			// Closes the gap in the sibling order, e.g. deleting position 2 of 4 turns 3 and 4
			// into 2 and 3. This must run before the delete, because both subqueries read the row
			// being removed.
			sqlCmd.CommandText="update 基础信息_软件菜单 set 顺序=顺序-1 where 组别=(select 组别 from 基础信息_软件菜单 where 菜单编号=@菜单编号) and 顺序>(select 顺序 from 基础信息_软件菜单 where 菜单编号=@菜单编号)";
			sqlCmd.Parameters.Add("@菜单编号", SqlDbType.BigInt).Value = strMenuID;
			sqlCmd.ExecuteNonQuery();
			//删除记录
			DeleteMenuCascade(strMenuID);
			//删除树
			Nodes=TreeView1.Nodes;
			// Walks down with the path read before the delete, because SearchMenu can no longer
			// find the removed row.
			for(k=0;k<=nArray.GetUpperBound(0);k++)
			{
				m=GetMenuNode(Nodes,nArray[k].ToString());
				Nodes=Nodes[m].Nodes;
			}
			sqlConnection1.Close();
			Nodes.RemoveAt(GetMenuNode(Nodes,strMenuID));
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!Page.IsPostBack)
			{
				// A fresh tree has no selection, so the top frame disables edit and delete on its
				// next load.
				Session.Remove("MenuID");
				SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
				sqlConnection1.Open();
				ConstructTree(TreeView1,sqlConnection1);
				sqlConnection1.Close();
			}
			else
			{
				// The delete confirmation reaches this page with Event in the query string. The
				// event is copied to Session, and the form action is reset to the bare page so
				// later submits do not repeat it.
				if(Request.QueryString["Event"]!=null)
				{
					Session.Add("Event",Request.QueryString["Event"]);
					JSUtil.ExecuteBlock(this,"sys_menu_left.action=\"sys_menu_left.aspx\"");
				}
				if(Session["Event"]==null)
					return;
				switch(Session["Event"].ToString())
				{
					case "AddMenu":
						//更新树
						AddMenu(Session["EventArg"].ToString());
						// Selects the new menu and passes "ShowMenu" to the main frame, whose
						// postback displays the row named in Session["EventArg"].
						Session.Add("MenuID",Session["EventArg"].ToString());
						Session["Event"]="ShowMenu";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].sys_menu_main");
						break;
					case "UpdateMenu":
						//更新树
						UpdateMenu(Session["EventArg"].ToString());
						// Clears the event that the edit frame left set, then reloads the main
						// frame in view mode for the edited menu.
						Session["Event"]=null;
						JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location=\"sys_menu_main.aspx?MenuID="+Session["EventArg"].ToString()+"\"");
						break;
					case "DeleteMenu":
						DeleteMenu(Session["EventArg"].ToString());
						Session["Event"]=null;
						// With the menu gone, clearing MenuID makes the resubmitted top frame
						// disable edit and delete. The main frame then loads without a MenuID, so
						// it shows nothing.
						Session["MenuID"]=null;
						JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].sys_menu_top");
						JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location=\"sys_menu_main.aspx\"");
						break;
					default:return;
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
			base.OnInit(e);;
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
