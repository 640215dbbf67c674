using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.Complete
{
	/// <summary>
	/// Summary description for completeaffirm.
	/// </summary>
	public class completeaffirm : System.Web.UI.Page
	{

		#region Web 窗体设计器生成的代码
		//下面一行代码是 Web 窗体设计器所必需的

		protected override void OnInit(EventArgs e)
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

		}
		#endregion

		/// <summary>
		/// Empty page with no handling and no login check.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}
	}
}
