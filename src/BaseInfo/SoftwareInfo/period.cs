using System; 
using System.ComponentModel; 
using System.Web; 
using System.Web.UI;
using System.Web.UI.WebControls; 
namespace brametra.BaseInfo.SoftwareInfo
{
	/// <summary>
	/// Frame page for the fiscal-period screen; the load handler does nothing.
	/// </summary>
	public class period : System.Web.UI.Page
	{

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent(){    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
