/*
 * An empty page class: it only wires a Page_Load that does nothing to the Load event.
 */
namespace brametra.Quality.Report
{
	public class printmanufacturer : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form
		protected override void OnInit(System.EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
