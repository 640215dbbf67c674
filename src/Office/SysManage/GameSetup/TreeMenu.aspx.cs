/*
 * Lists every 协同办公_娱乐休闲 entry as a node in the left frame. Each node links to Main.aspx with its
 * file name and opens in frame_main. The tree is filled only on the first request. Later requests
 * arrive with an action: AddMenu appends one node for the FileName returned by the add dialog, and
 * Delete removes the selected entry and reloads all three frames.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.Office.GameWindow;

namespace brametra.Office.SysManage.GameSetup
{
	/// <summary>
	/// TreeMenu 的摘要说明。
	/// </summary>
	public class TreeMenu : System.Web.UI.Page
	{
		protected DBZenberia f_database=new DBZenberia();
		protected GameData f_Data=new GameData();
		protected Microsoft.Web.UI.WebControls.TreeView f_tvMenu;

		private void Page_Load(object sender, System.EventArgs e)
		{
			f_tvMenu.Attributes.Add("onclick","OnClick_tvMenu()");
			if(!IsPostBack)
			{
				DisplayAllTreeNode();
			}

			if(Request["action"]!=null)
			{
				Request_Handler();
			}
		}

		private void Request_Handler()
		{
			switch(Request["action"].ToString())
			{
				case "AddMenu":
					AddTreeNode();
					break;
				case "Delete":
					DeleteTreeNode();
					RegisteredClientScript_Refresh();
					break;
			}

			JSUtil.ExecuteBlock(this,"TreeMenu.action='TreeMenu.aspx'");
		}

		#region 更改icon的颜色
		/// <summary>
		/// Client script blocks need distinct keys, so the key is the current time followed by the
		/// first free counter from 0 up. If all of 0 to 9999 were taken, the loop ends at 10000 and
		/// that value is used.
		/// </summary>
		private void RegisteredClientScript_Refresh()
		{
			//<--注意-->要求不重名
			string script="<script language=javascript>\n";
			script+="parent.frames['frame_top'].location='ToolBox.aspx';\n";//刷新顶部工具条
			script+="parent.frames['frame_left'].location='TreeMenu.aspx';\n";//左边重载
			script+="parent.frames['frame_main'].location='Main.aspx';\n";
			script+="</script>";
			string scriptname=System.DateTime.Now.ToString();
			int ii=0;
			for(;ii<10000;ii++)
			{
				if(this.Page.IsClientScriptBlockRegistered(scriptname+ii.ToString())==false)
				{
					break;
				}
			}
			this.Page.RegisterClientScriptBlock(scriptname+ii.ToString(),script);
		}
		#endregion

		private void DeleteTreeNode()
		{
			string nodetext=GetNodeText();
			// The row is matched by menu name taken from the selected node's text. AddPage checks
			// for duplicate names when it inserts.
			string theSQLString="DELETE FROM 协同办公_娱乐休闲 WHERE 菜单名称=N'"+nodetext.Replace("'","''")+"'";
			f_database.ExecuteDeleteCommand(theSQLString);
		}

		private string GetNodeText()
		{
			Microsoft.Web.UI.WebControls.TreeNode trnode=f_tvMenu.GetNodeFromIndex(f_tvMenu.SelectedNodeIndex);
			return trnode.Text;
		}

		private void AddTreeNode()
		{
			string strMenuName;
			string strImageUrl;
			f_Data.GetGameInfoSingle(Request["FileName"],out strMenuName,out strImageUrl);

			Microsoft.Web.UI.WebControls.TreeNode MyNode=new Microsoft.Web.UI.WebControls.TreeNode();//新建树节点
			MyNode.Text=strMenuName;//菜单名称
			MyNode.Target="frame_main";//链接地址的目标框
			// Icon paths resolve into the Images folder three levels above this page.
			MyNode.ImageUrl="../../../Images/"+strImageUrl;//icon的路径
			MyNode.NavigateUrl="Main.aspx?sFileName="+Server.UrlEncode(Request["FileName"]);
			f_tvMenu.Nodes.Add(MyNode);
		}

		private void DisplayAllTreeNode()
		{
			string[] strMenuName_Array,strImageUrl_Array;
			string[] strFileName_Array;
			f_Data.GetGameInfoAll(out strFileName_Array,out strMenuName_Array,out strImageUrl_Array);

			// The three arrays are read in step by one index, so they must have the same length
			// and order.
			for(int ii=0;ii<strFileName_Array.Length;ii++)
			{
				Microsoft.Web.UI.WebControls.TreeNode MyNode=new Microsoft.Web.UI.WebControls.TreeNode();
				MyNode.Text=strMenuName_Array[ii];
				MyNode.Target="frame_main";
				MyNode.ImageUrl="../../../Images/"+strImageUrl_Array[ii];
				MyNode.NavigateUrl="Main.aspx?sFileName="+Server.UrlEncode(strFileName_Array[ii]);
				f_tvMenu.Nodes.Add(MyNode);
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
