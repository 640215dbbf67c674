/*
 * Runs the dialog that creates a new file folder for the signed-in user. On a toolbar click whose
 * text is 保存, it rejects an empty name and asks f_Data whether the account in Session["uid"]
 * already has that name. If not, it inserts the folder, hands the escaped name back to the opener
 * through window.returnValue and closes the window. The 取消 button only closes the window.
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
	/// AddFolder 的摘要说明。
	/// </summary>
	public class AddFolder : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtFolderName;
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar1;
		protected FileData f_Data = new FileData();
		#region Web 窗体设计器生成的代码

		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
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
			this.f_toolbar1.ButtonClick += new System.EventHandler(this.f_toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private static string JsEscape(string s)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach(char c in s)
			{
				if(c == '\\' || c == '\'' || c == '"' || c == '<' || c == '>' || c == '&' || c < ' ' || c == '\u2028' || c == '\u2029')
					sb.Append("\\u" + ((int)c).ToString("x4"));
				else
					sb.Append(c);
			}
			return sb.ToString();
		}

		private void f_toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			Microsoft.Web.UI.WebControls.ToolbarButton tb = (Microsoft.Web.UI.WebControls.ToolbarButton)sender;
			if(tb.Text == "保存")
			{
				if(this.txtFolderName.Text == "")
				{
					JSUtil.Alert(this,"文件夹名称不能为空！");
					return;
				}

				if(this.f_Data.InspectFolderIfRepeat(this.txtFolderName.Text,Session["uid"].ToString()))
				{
					JSUtil.Alert(this,"这个文件夹已经存在，请重新命名！");
					return;
				}

				this.f_Data.InsertNewFolder(this.txtFolderName.Text,Session["uid"].ToString());
				JSUtil.ExecuteBlock(this,string.Format("window.returnValue='{0}'",JsEscape(this.txtFolderName.Text)));
				JSUtil.CloseWindow(this);
			}

			if(tb.Text == "取消")
			{
				JSUtil.CloseWindow(this);
			}
		
		}

	}
}
