/*
 * Fills the page with image buttons for the current user's submenus of menu 25, laid out in a grid
 * of four per row inside the control with ID "exchangerate". Each button links to the dialog page
 * of its target, or to exchangerate_dialog.aspx for menu type 30.
 */
using System;
using System.IO;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using brametra.CustomControl;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// Summary description for exchangerate.
	/// </summary>
	public class exchangerate : System.Web.UI.Page
	{

		protected ZenberiaDataBase db = new ZenberiaDataBase();
		protected int nHorizonImageSpace = 30;
		protected int nVerticalImageSpace = 30;
		protected int nRowImageNum = 4;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if( Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx"); 
				Response.End();
			}

            int nSubMenuNum;
			int[] nMenuType;
			string[] szMenuTarget;
			string[] szMenuImage;
			string[] arrMenu = db.GetSubMenuForCurUser( 25, Session["uid"].ToString(), out nSubMenuNum, out nMenuType, out szMenuTarget, out szMenuImage);

			for( int i=0; i<nSubMenuNum; i++ )
			{
				// Entries whose image is "images.gif" are skipped. Their index is still used for
				// positions, so each skipped entry leaves an empty slot in the grid.
				if(szMenuImage[i] != "images.gif")
				{
					MenuImageButton m = (MenuImageButton)this.LoadControl("/brametra/CustomControl/MenuImageButton.ascx");
					m.ID = "MenuImageButton"+String.Format("{0}", i);
					m.ImageUrl = "../"+szMenuImage[i];
					// The link takes only the file name of the target and inserts "_dialog" before
					// its dot. For example, "x/credence.aspx" becomes "credence_dialog.aspx", and
					// the menu name is passed URL-encoded.
					m.NavigateUrl = Path.GetFileName(szMenuTarget[i]).Replace(".", "_dialog.")
						+ "?MenuName=" + Server.UrlEncode(arrMenu[i]);
					m.Text = arrMenu[i];
					// Each cell is 80 wide and 100 high with 30 of spacing. For i = 5, the column
					// is 1 and the row is 1, so x = 80 + 2×30 = 140 and y = 100 + 2×30 = 160.
					m.x = (i%nRowImageNum) * 80 + ((i%nRowImageNum)+1)*nHorizonImageSpace;
					m.y = (i/nRowImageNum) * 100 + ((i/nRowImageNum)+1)*nVerticalImageSpace;
					m.RelatedTableName = arrMenu[i];

					// Type 30 entries always open the exchange-rate dialog and are marked as
					// invoked.
					if(nMenuType[i]==30)
					{
						m.NavigateUrl = "exchangerate_dialog.aspx"
							+ "?MenuName=" + Server.UrlEncode(arrMenu[i]);
						m.Invoked = true;
					}

					this.FindControl("exchangerate").Controls.Add(m);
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
