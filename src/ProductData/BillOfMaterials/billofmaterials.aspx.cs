using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;


using brametra.CustomControl;
using System.IO;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// Summary description for billofmaterials.
	/// </summary>
	public class billofmaterials : System.Web.UI.Page
	{
		protected ZenberiaDataBase db=new ZenberiaDataBase();
		protected int nHorizonImageSpace=30;
		protected int nVerticalImageSpace=30;
		/// <summary>
		/// Number of menu buttons per row. The pixel offsets below assume buttons of about 80 by
		/// 100.
		/// </summary>
		protected int nRowImageNum=4;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if(null==Session["uid"] || ""==Session["uid"].ToString())
			{
				// End stops processing after the redirect, so the menu code below never runs
				// without a uid.
				Response.Redirect(this.Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			int	nSubMenu;
			int[]	menu_layer;
			string[]	MenuNames;
			string[]	NavigateUrl;
			string[] MenuImageUrl;

			// The returned arrays are read up to nSubMenu, so all of them must hold at least that
			// many entries.
			string[] MenuNames_cur=db.GetSubMenuForCurUser(68,Session["uid"].ToString(),out nSubMenu,out menu_layer,out MenuNames,out MenuImageUrl);
			for(int i=0; i<nSubMenu; i++)
			{
				// Entries whose image is the placeholder images.gif get no button, but they still
				// keep their grid slot.
				if(MenuImageUrl[i]!="images.gif")
				{
					brametra.CustomControl.MenuImageButton mimg=(brametra.CustomControl.MenuImageButton)LoadControl("../../CustomControl/MenuImageButton.ascx");
					mimg.ID="MenuImageButton"+string.Format("{0}",i);
					mimg.ImageUrl="../"+MenuImageUrl[i];
					// Replace acts on every dot in the file name. For example, bom.aspx gives
					// bom_dialog.aspx, but a.b.aspx would give a_dialog.b_dialog.aspx.
					mimg.NavigateUrl=Path.GetFileName(MenuNames[i]).Replace(".","_dialog.")+"?MenuName="+Server.UrlEncode(MenuNames_cur[i]);
					mimg.Text=MenuNames_cur[i];
					// For example, with i=5 and 4 per row: column 1 gives x=80+2*30=140, and row 1
					// gives y=100+2*30=160.
					mimg.x=(i%nRowImageNum)*80+(i%nRowImageNum+1)*nHorizonImageSpace;
					mimg.y=(i/nRowImageNum)*100+(i/nRowImageNum+1)*nVerticalImageSpace;
					mimg.RelatedTableName=MenuNames_cur[i];
					// Requires a control with the ID billofmaterials on the page; otherwise
					// FindControl returns null and this line throws.
					this.FindControl("billofmaterials").Controls.Add(mimg);
				}
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
