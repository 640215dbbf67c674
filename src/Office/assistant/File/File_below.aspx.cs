/*
 * Shows one file's name, content and optional attachment link for the number passed as FileNO.
 * Without FileNO it shows a not-selected message and stops; otherwise it fills the labels from the
 * first row that f_data.GetFileInfoAll returns.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.assistant.File
{
	/// <summary>
	/// File_below 的摘要说明。
	/// </summary>
	public class File_below : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtFileContent;
		protected System.Web.UI.WebControls.Label LbeFileName;
		protected System.Web.UI.WebControls.Label lbeAttach;
		protected FileData f_data = new FileData();
		protected int iFileN0 = 0;
		#region Web 窗体设计器生成的代码

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			
			if(Request["FileNO"]== null)
			{
				this.txtFileContent.Text = "                                            未选择文件。";
				return;
			}
			this.iFileN0 = int.Parse(Request["FileNO"]);

			System.Data.DataTable dt = this.f_data.GetFileInfoAll(iFileN0);
			
			this.LbeFileName.Text = dt.Rows[0]["文件名称"].ToString();
			this.txtFileContent.Text ="  "+ dt.Rows[0]["内容"].ToString();

			// The link appears only when the attachment name is neither DB null nor empty. Its
			// visible text is cut to 20 characters plus "...", so a 25-character name shows its
			// first 20 characters, the ellipsis and then the right-click hint.
			if(dt.Rows[0]["附件名称"] != System.DBNull.Value && dt.Rows[0]["附件名称"].ToString()!="")
			{
				string str = dt.Rows[0]["附件名称"].ToString();
				if(str.Length>20)
				{
					str = str.Substring(0,20);
					str+="...";
				}
				str+="  [右击下载]";

				// The href uses the attachment number and the full, untruncated name under the
				// fixed attach folder; the text is path-encoded first and then attribute-encoded.
				this.lbeAttach.Text = "<a target='_blank' title='请点击右键下载' href=\"" + HttpUtility.HtmlAttributeEncode(HttpUtility.UrlPathEncode("/brametra/Office/AttachFolder/"
					+dt.Rows[0]["附件编号"].ToString()+"/"+dt.Rows[0]["附件名称"].ToString()))+"\">"+HttpUtility.HtmlEncode(str)+"</a>";
				this.lbeAttach.Visible = true;
			}
			else
			{
				this.lbeAttach.Visible = false;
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
		}
		#endregion
	}
}
