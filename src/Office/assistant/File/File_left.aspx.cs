/*
 * Builds and maintains the folder tree in the left frame of the file page. The first load attaches
 * client handlers to f_tvMenu and fills it with the user's folders. Any request carrying an action
 * value goes to Request_Handler, which adds a node, deletes the selected folder and reloads all
 * three frames, or rebuilds the tree and reloads the top frame. PreRender writes the user id and
 * the application's physical path into hidden fields for the client script.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.assistant.File
{
	/// <summary>
	/// File_left 的摘要说明。
	/// </summary>
	public class File_left : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView f_tvMenu;
		protected DBZenberia f_database = new DBZenberia();
		protected FileData f_Data = new FileData();
		#region Web 窗体设计器生成的代码

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!this.IsPostBack)
			{
				f_tvMenu.Attributes.Add("onselectedindexchange","tvMenu_onselectedindexchange()");
				f_tvMenu.Attributes.Add("oncontextmenu","tvMenu_oncontextmenu()");
				f_tvMenu.Attributes.Add("onhover","tvMenu_onhover()");
				this.DisplayAllTreeNode();
			}

			if(Request["action"]!= null)
			{
				this.Request_Handler();
			}
		}

		private void Request_Handler()
		{
			switch(Request["action"])
			{
				case "AddMenu":
					this.AddTreeNode();
					break;
				
				case "Delete":
					this.DeleteTreeNode();
					this.RegisteredClientScript_Refresh();
					break;
				
				case "ShowAll":
					this.DisplayAllTreeNode();
					JSUtil.ExecuteStartup(this,"parent.frames['frame_top'].location='File_top.aspx'");
					break;
				
			}
			// Runs after every action, including unknown ones, and resets File_left.action on the
			// client to the bare page address.
			JSUtil.ExecuteBlock(this,"File_left.action='File_left.aspx'");
		}

		private void RegisteredClientScript_Refresh()
		{
			string myScript = "<script language=javascript>\n";
			myScript  +=  "parent.frames['frame_top'].location='File_top.aspx';\n";
			myScript += "parent.frames['frame_left'].location='File_left.aspx';\n";
			myScript += "parent.frames['frame_main'].location='File_main.aspx';\n";
			myScript +="</script>";
			// The key is the current time text plus the first counter from 0 to 9999 that is not
			// yet registered. A second refresh script in the same request therefore gets a new key
			// and is not dropped as a duplicate; if every counter is taken, 10000 is used.
			string sKey =  System.DateTime.Now.ToString();
			int   j   =   0;   
			for(j   =   0;   j   <   10000;   j++)   
			{   
				if(!this.Page.IsClientScriptBlockRegistered(sKey+j.ToString()))   
					break;   
			} 
			this.Page.RegisterClientScriptBlock(sKey+j.ToString(),myScript);	
		}		

		private void DeleteTreeNode()
		{
			string f_strCatlog = this.GetNodeText();
			
			// Matches rows on the selected node's text, with single quotes doubled for the N'...'
			// literal.
			string f_strSQL = string.Format("DELETE FROM 协同办公_文件分类 WHERE 分类名称=N'{0}'",f_strCatlog.Replace("'","''"));
			this.f_database.ExecuteDeleteCommand(f_strSQL);
		}
		
		private string GetNodeText()
		{
			Microsoft.Web.UI.WebControls.TreeNode tNode = f_tvMenu.GetNodeFromIndex(f_tvMenu.SelectedNodeIndex);
			return tNode.Text;
		}

		private void AddTreeNode()
		{
			// Looks up the folder's number so the node link can pass it as FolderNO; the node is
			// appended under the first root, like the nodes built in DisplayAllTreeNode.
			int f_iCatalogNO =this.f_Data.GetCatalogNO(Session["uid"].ToString(),Request["CatalogName"]);

			Microsoft.Web.UI.WebControls.TreeNode tNode = new Microsoft.Web.UI.WebControls.TreeNode();
			tNode.Text = Request["CatalogName"];
			tNode.ID = Request["CatalogName"];
			tNode.Target = "frame_main";
			tNode.ImageUrl = "../../../Images/close.png";
			tNode.ExpandedImageUrl = "../../../Images/open.png";
			tNode.NavigateUrl = string.Format("File_main.aspx?FolderNO={0}&sCatalogName={1}",f_iCatalogNO,Server.UrlEncode(Request["CatalogName"]));
			f_tvMenu.Nodes[0].Nodes.Add(tNode);
		}

		private void DisplayAllTreeNode()
		{
			// Clearing the children first keeps a repeat call, as ShowAll makes, from duplicating
			// folders; f_iCatalogNO and f_strCatalog are parallel arrays with matching indexes.
			f_tvMenu.Nodes[0].Nodes.Clear();
			int[] f_iCatalogNO;
			string[] f_strCatalog;
			
			this.f_Data.GetFileInfoAll(Session["uid"].ToString(),out f_iCatalogNO,out f_strCatalog);

			for(int i=0;i<f_strCatalog.Length;i++)
			{
				Microsoft.Web.UI.WebControls.TreeNode tNode = new Microsoft.Web.UI.WebControls.TreeNode();
				tNode.Text = f_strCatalog[i];
				tNode.Target = "frame_main";
				tNode.ID = f_strCatalog[i];
				tNode.ImageUrl = "../../../Images/close.png";
				tNode.ExpandedImageUrl = "../../../Images/open.png";
				tNode.NavigateUrl = string.Format("File_main.aspx?FolderNO={0}&sCatalogName={1}",f_iCatalogNO[i],Server.UrlEncode(f_strCatalog[i]));
				f_tvMenu.Nodes[0].Nodes.Add(tNode);

				
			}
		}


		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.PreRender += new System.EventHandler(this.File_left_PreRender);
		}
		#endregion

		private void File_left_PreRender(object sender, System.EventArgs e)
		{
			this.Page.RegisterHiddenField("userid",Session["uid"].ToString());			//register session["uid"]
			this.Page.RegisterHiddenField("applicationpath",Server.MapPath(Request.ApplicationPath));
		}

	}
}
