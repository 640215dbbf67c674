/*
 * Builds the navigation tree frame. On first load, it fills the children of the designer-created
 * root node from the menu tables, one level per recursive call. It then prunes leaf nodes, renames
 * the root from system parameter 142 and expands it. When system parameter 238 is "1",
 * InsertAllNodes adds every menu and greys the ones the user may not open; otherwise InsertNodes
 * adds only the menus returned for the current user. Output is cached per parameter set and per
 * the "UserName" custom key, which includes the user name.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace brametra
{
	public class Left : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView tvMenu;
		protected System.Web.UI.WebControls.Table Table1;
		protected System.Web.UI.HtmlControls.HtmlImage imgExpandAll;

		//动态生成菜单结构
		protected ZenberiaDataBase db;
		/// <summary>
		/// theDB serves the all-menus path and its permission checks, while db serves the per-user
		/// path.
		/// </summary>
		protected DBZenberia theDB=new DBZenberia();

		public Left()
		{
			db=new ZenberiaDataBase();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			Response.Cache.SetExpires(DateTime.MaxValue);
			Response.Cache.SetCacheability(HttpCacheability.Public);
			Response.Cache.SetValidUntilExpires(true);
			Response.Cache.VaryByParams["*"]=true;
			Response.Cache.SetVaryByCustom("UserName");

			if(!IsPostBack)
			{
				// The client function RefreshMainFrame runs when the tree selection changes.
				tvMenu.Attributes.Add("onselectedindexchange","RefreshMainFrame()");

				if(theDB.GetSystemParameterValue(238)=="1")
				{
					InsertAllNodes(
						tvMenu.Nodes[0].Nodes,
						0,
						true);
				}
				else
				{
					InsertNodes(
						tvMenu.Nodes[0].Nodes,
						0);
				
				}

				// Pruning must follow insertion, because only nodes with children receive text and
				// links, and the bare leaf nodes added during recursion are removed here.
				RemoveLeaves(tvMenu.Nodes[0]);

				DataTable dataTable=DBUtil.GetSystemParameter(142);
				if(dataTable.Rows.Count>0)
				{
					tvMenu.Nodes[0].Text=dataTable.Rows[0]["设置值"].ToString();
				}

				tvMenu.Nodes[0].Expanded=true;
			}
		}
		/// <summary>
		/// Depth-first, pre-order search that returns the first node whose NodeData equals the
		/// string, or null when no node matches.
		/// </summary>
		private Microsoft.Web.UI.WebControls.TreeNode SearchTreeNodeByNodeData(Microsoft.Web.UI.WebControls.TreeNode tnRoot,string strTreeNodeData)
		{
			Microsoft.Web.UI.WebControls.TreeNode tnResult;
			if(tnRoot.NodeData==strTreeNodeData)
				return tnRoot;
			if(tnRoot.Nodes.Count==0)
				return null;
			for(int i=0;i<tnRoot.Nodes.Count;i++)
			{
				tnResult=SearchTreeNodeByNodeData(tnRoot.Nodes[i],strTreeNodeData);
				if(tnResult!=null)
					return tnResult;
			}
			return null;
		}
		/// <summary>
		/// Removes childless children and recurses into the others. The i-- after RemoveAt keeps
		/// the index on the node that slides into the emptied slot. A node whose children are all
		/// removed stays, e.g. A with only the leaf child B keeps A.
		/// </summary>
		private void RemoveLeaves(Microsoft.Web.UI.WebControls.TreeNode tnTarget)
		{
			for( int i=0;i<tnTarget.Nodes.Count;i++)
				if(tnTarget.Nodes[i].Nodes.Count==0)
				{
					tnTarget.Nodes.RemoveAt(i);
					i--;
				}
				else
					RemoveLeaves(tnTarget.Nodes[i]);
		}


		/// <summary>
		/// Each call fetches the sub-menus of nParentMenuID, adds a node for each one and recurses
		/// into it before deciding that node's content. A menu is enabled only if its parent was
		/// enabled and IsMenuEnableForThisUser allows it, so a disabled parent greys its whole
		/// subtree. Only nodes that gained children get text, icons, a link and NodeData.
		/// </summary>
		private void InsertAllNodes(Microsoft.Web.UI.WebControls.TreeNodeCollection tncMenu, int nParentMenuID,bool bParentMenuEnable)
		{
			int nNodeNumber;
			int []rgnMenuID;
			string []rgszTextMember;
			string []rgszNavigateUrlMember;
			string []rgszImageUrlMember;
			string []rgszDialogSizeMember;
			
			string []rgszTextTable=theDB.GetSubMenu(
				nParentMenuID,
				out nNodeNumber,
				out rgnMenuID,out rgszTextMember,out rgszNavigateUrlMember,
				out rgszImageUrlMember,out rgszDialogSizeMember);

			Microsoft.Web.UI.WebControls.TreeNode tnSub;
			bool bEnable;
			//根节点由tvMenu在页面启动时创建
			//创建所有的节点到tvMenu中
			for(int i=0;i<nNodeNumber;i++)
			{
				if(bParentMenuEnable)
				{
					if(theDB.IsMenuEnableForThisUser(rgnMenuID[i],(string)Session["uid"]))
					{
						bEnable=true;
					}
					else
					{
						bEnable=false;
					}
				}
				else
				{
					bEnable=false;
				}

				tnSub=new Microsoft.Web.UI.WebControls.TreeNode();
				tncMenu.Add(tnSub);
				InsertAllNodes(tnSub.Nodes,rgnMenuID[i],bEnable);
				//每一个菜单 而不是只是子菜单
				if(tnSub.Nodes.Count>0)
				{
					// The link carries the flag so MainFrame can grey thumbs under a disabled
					// menu, e.g. MainFrame.aspx?nParentMenuID=12&bEnable=False.
					tnSub.NavigateUrl="MainFrame.aspx?nParentMenuID=" +
						rgnMenuID[i].ToString()+"&bEnable="+bEnable.ToString();
					if(bEnable)
						tnSub.Text=rgszTextTable[i];
					else
						tnSub.Text="<DIV style='COLOR: gray'>"+ rgszTextTable[i]+"</DIV>";
					tnSub.ImageUrl=rgszImageUrlMember[i];
					// The expanded and selected icons use the file name returned by
					// UIUtil.AddUnderlineForFileName.
					tnSub.ExpandedImageUrl=UIUtil.AddUnderlineForFileName(rgszImageUrlMember[i]);
					tnSub.SelectedImageUrl=tnSub.ExpandedImageUrl;
					tnSub.NodeData=rgnMenuID[i].ToString();
				}
			}
		}
		/// <summary>
		/// Same recursion as InsertAllNodes, but the rows come already filtered for the current
		/// user, so no enable flag is tracked or put into the link.
		/// </summary>
		private void InsertNodes(Microsoft.Web.UI.WebControls.TreeNodeCollection tncMenu, int nParentMenuID)
		{
			int nNodeNumber;
			int []rgnMenuID;
			string []rgszTextMember;
			string []rgszNavigateUrlMember;
			string []rgszImageUrlMember;
			string []rgszDialogSizeMember;
 
			string []rgszTextTable=db.GetSubMenuForCurUser(nParentMenuID,Convert.ToString(Session["uid"]),out nNodeNumber,
				out rgnMenuID,out rgszTextMember,out rgszNavigateUrlMember,
				out rgszImageUrlMember,out rgszDialogSizeMember);

			Microsoft.Web.UI.WebControls.TreeNode tnSub;
			//根节点由tvMenu在页面启动时创建
			//创建所有的节点到tvMenu中
			for(int i=0;i<nNodeNumber;i++)
			{
				tnSub=new Microsoft.Web.UI.WebControls.TreeNode();
				tncMenu.Add(tnSub);
				InsertNodes(tnSub.Nodes,rgnMenuID[i]);
				//每一个菜单 而不是只是子菜单
				if(tnSub.Nodes.Count>0)
				{
					tnSub.NavigateUrl=
						"MainFrame.aspx?nParentMenuID="+rgnMenuID[i];
					tnSub.Text=rgszTextTable[i];
					tnSub.ImageUrl=rgszImageUrlMember[i];
					tnSub.ExpandedImageUrl=UIUtil.AddUnderlineForFileName(rgszImageUrlMember[i]);
					tnSub.SelectedImageUrl=tnSub.ExpandedImageUrl;
					tnSub.NodeData=rgnMenuID[i].ToString();
				}
			}
		}
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender +=new EventHandler(Left_PreRender);
		}
		#endregion

		private void Left_PreRender(object sender, EventArgs e)
		{
			// The expanded ID is read from nExpandedMenuID but written to the field nExpandMenuID.
			// Both values are copied from the request as given.
			RegisterHiddenField("nExpandMenuID",Request["nExpandedMenuID"]);
			RegisterHiddenField("nSelectMenuID",Request["nSelectMenuID"]);
		}
	}
}
