/*
 * A page with no server-side behaviour: OnInit attaches Page_Load to Load, and Page_Load is empty.
 */
namespace brametra.Purchase.Petition
{
	/// <summary>
 /// create_remark_dialog 的摘要说明。
 /// </summary>
	public class create_remark_dialog : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		protected override void OnInit( System.EventArgs e )
		{

			InitializeComponent();
			base.OnInit( e );

		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
