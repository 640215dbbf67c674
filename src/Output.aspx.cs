/*
 * Exports data on request: the button creates a DataTransformService.Transformer bound to this
 * page, has it save in the format named by the dropdown's display text, and shows the returned
 * file name as a download link under DataTransformService/_DB.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra
{
	public class Output : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.DropDownList ddlFileExt;
		protected System.Web.UI.WebControls.Button btnGenerateFile;
		protected System.Web.UI.WebControls.Label lblOutputFile;

		private void Page_Load(object sender, System.EventArgs e)
		{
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
			this.btnGenerateFile.Click += new System.EventHandler(this.btnGenerateFile_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnGenerateFile_Click(object sender, System.EventArgs e)
		{
			DataTransformService.Transformer transformer = new DataTransformService.Transformer();
			transformer.thePage = this;
			// The selected item's Text, not its Value, is passed as the format.
			string fileName = transformer.Save( ddlFileExt.SelectedItem.Text );
			lblOutputFile.Text = "<a href=" + Request.ApplicationPath + "/DataTransformService/_DB/" + fileName + ">请点击下载...</a>";
		}
	}
}
