/*
 * Toolbar page for the top frame. Other frames reload it with action set to a comma-separated list
 * such as EnableDelete,DisableEdit, and each known token switches one button on or off; unknown
 * tokens are ignored. When FolderName is also given, the folder's number is looked up for the
 * session user and kept in view state for the New button. Edit and Delete do no work here: they
 * submit the main frame's form to File_main with an action that page handles.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using brametra;

namespace brametra.Office.assistant.File
{
	public class File_top : System.Web.UI.Page
	{
		#region 类级方法和变量
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected brametra.Office.GameWindow.GameData f_open = new brametra.Office.GameWindow.GameData();
		protected FileData f_data = new FileData();
		protected int FolderNO = 0;
		#endregion

		#region 页面初始化和载入页面过程
		private void Page_Load(object sender, System.EventArgs e)
		{
			
			if(Request["action"] != null)
			{
				string[] arr_action = Request["action"].Split(',');
				for(int i =0;i<arr_action.Length;i++)
				{
					switch(arr_action[i])
					{
						case "EnableAdd":
							UIUtil.EnableToolbarButton(Toolbar1,"新建",true);
							break;
						case "DisableAdd":
							UIUtil.EnableToolbarButton(Toolbar1,"新建",false);
							break;
						case "EnableDelete":
							UIUtil.EnableToolbarButton(Toolbar1,"删除",true);
							break;
						case "DisableDelete":
							UIUtil.EnableToolbarButton(Toolbar1,"删除",false);
							break;
						case "EnableEdit":
							UIUtil.EnableToolbarButton(Toolbar1,"修改",true);
							break;
						case "DisableEdit":
							UIUtil.EnableToolbarButton(Toolbar1,"修改",false);
							break;
					}
				}
				if(Request["FolderName"] != null)
				{
					// GetCatalogNO returns 0 when the name is not found, and that 0 is stored as
					// well.
					ViewState["FolderNO"]= f_data.GetCatalogNO(Session["uid"].ToString(),Request["FolderName"].Trim());
				}
				JSUtil.ExecuteBlock(this,"File_top.action='File_top.aspx'");
			}
		}
		
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region 工具栏响应过程
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			ToolbarButton itemclicked = (ToolbarButton)sender;
			switch(itemclicked.Text)
			{
				case "新建":
					// The folder number stays null until a request arrives carrying both action
					// and FolderName.
					if(ViewState["FolderNO"] == null)
					{
						JSUtil.Alert(this,"请先选择文件夹！");
						break;
					}
					f_open.OpenDialog(this,"Edit.aspx?sTitle=" + Server.UrlEncode("新建文件") + "&sSrc=NewFilePage.aspx&QueryPara=FolderNO=" + ViewState["FolderNO"].ToString(),380,260,"parent.frames['frame_main'].document.forms[0]");
					break;
				case "修改":
					JSUtil.SubmitForm(this,"parent.frames['frame_main'].document.forms[0]","File_main.aspx?action=Edit");
					break;
				case "删除":
					JSUtil.SubmitForm(this,"parent.frames['frame_main'].document.forms[0]","File_main.aspx?action=ConfirmDelete");
					break;
				case "帮助":
					// A static help page under the help folder is tried first; if it is missing,
					// the common help page is used when DBUtil reports an entry, and otherwise an
					// alert is shown.
					if(System.IO.File.Exists(Server.MapPath("\\brametra")+"\\help\\Office\\assistant\\SelfFile.htm"))
					{
						JSUtil.OpenIEWindowRight(this,"../../help/Office/assistant/SelfFile.htm",250);
					}
					else if(DBUtil.IsHelpExists("inventory/Office//SelfFile.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Office/Office/SelfFile.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,"帮助不存在！");
					}
					
					break;
				case "退出":
					JSUtil.CloseParent(this);
					break;
			}
		}
		


		#endregion

	}
}
