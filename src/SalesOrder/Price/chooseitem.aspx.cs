/*
 * Page with no behavior of its own: Load is wired to an empty handler, so the page only renders
 * its markup.
 */
namespace brametra.SalesOrder.Price
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// chooseitem 的摘要说明。
	/// </summary>
	public class chooseitem : System.Web.UI.Page
	{
			
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region OnInit
		/// <summary>
		/// InitializeComponent attaches the Load handler before base.OnInit runs.
		/// </summary>
		protected override void OnInit( EventArgs e )
		{
			InitializeComponent();
			base.OnInit( e );
		}
		
		/// <summary>
		///	设计器支持所需的方法 - 不要使用代码编辑器修改
		///	此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
