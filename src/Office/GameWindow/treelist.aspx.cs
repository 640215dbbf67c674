/*
 * Builds the game menu as a tree with one root node. Each row from GameData.GetGameInfoAll becomes
 * a child that opens PlayGame.aspx with that file name in frame_main. Page_Load adds the nodes on
 * every request, postbacks included.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.GameWindow
{
	/// <summary>
	/// TreeList 的摘要说明。
	/// </summary>
	public class TreeList : System.Web.UI.Page
	{
		protected string f_FilePath;
		protected Microsoft.Web.UI.WebControls.TreeView f_tvMenu;
		protected string[] f_FileName;
		protected GameData f_Data = new GameData();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Hooks a client-side click handler onto the tree.
			f_tvMenu.Attributes.Add("onclick","OnClick_tvMenu()");
			AddTreeNode();
		}

		private void AddTreeNode()
		{
			Microsoft.Web.UI.WebControls.TreeNode pNode = new Microsoft.Web.UI.WebControls.TreeNode();
			pNode.Text = "文件夹";
			pNode.ExpandedImageUrl = "../../images/open.png";
			pNode.ImageUrl = "../../images/close.png";
			// The root is added first, and every game is nested under it.
			f_tvMenu.Nodes.Add(pNode);

			string[] sFileName,sMenuName,sImageUrl;
			f_Data.GetGameInfoAll(out sFileName,out sMenuName,out sImageUrl);
			for(int iTemp=0;iTemp<sFileName.Length;iTemp++)
			{

				Microsoft.Web.UI.WebControls.TreeNode cNode = new Microsoft.Web.UI.WebControls.TreeNode();
				cNode.Text = sMenuName[iTemp];
				cNode.Target = "frame_main";

				// Icons come from the Images folder using the stored icon name.
				cNode.ImageUrl = "../../Images/" + sImageUrl[iTemp];
				// URL-encoding keeps names containing spaces, & or # intact in the query string.
				cNode.NavigateUrl = "PlayGame.aspx?sGameName=" + Server.UrlEncode(sFileName[iTemp]);
				pNode.Nodes.Add(cNode);
			}
		}
		private void GetFileName()
		{
			string[] arrFile = System.IO.Directory.GetFiles(Server.MapPath(Request.ApplicationPath) + "\\Office\\Game");
			for(int i=0;i<arrFile.Length;i++)
			{
				f_FilePath = arrFile[i].Substring(0,25);
				arrFile[i] = arrFile[i].Remove(0,25);							
			}
			int temp = 0;
			f_FileName = new string[arrFile.Length];
			for(int i=0;i<arrFile.Length;i++)
			{
				if (arrFile[i].IndexOf(".swf")!=-1)
					f_FileName[temp++] = arrFile[i];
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
