/*
 * Builds a menu page of image buttons for the current user's entries under submenu 25, placing
 * them on a grid four per row inside the control with ID "payment". Each button is a loaded
 * MenuImageButton control. Its link is either the entry's dialog page or, for type 33,
 * payment_dialog.aspx.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;

namespace brametra.BaseInfo.FinanceInfo
{
	public class payment : System.Web.UI.Page
	{
		protected ZenberiaDataBase db = new ZenberiaDataBase();

		/// <summary>
		/// Layout constants in pixels, combined with fixed 80 by 100 cells below.
		/// </summary>
		protected  int nHorizonImageSpace=30;
		protected  int nVerticalImageSpace=30;
		protected  int nRowImageNum=4;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "" )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			int nSubMenuCount;
			int[] nSubMenuType;
			string[] MainMenuNames,MenuImageNames;

			// The four out arrays run parallel to MenuNames, and nSubMenuCount bounds the loop.
			String[] MenuNames=db.GetSubMenuForCurUser(25,Session["uid"].ToString(),out nSubMenuCount,out nSubMenuType,out MainMenuNames,out MenuImageNames);
			for(int i=0;i<nSubMenuCount;i++)
			{
				// Skipped entries still use up their index i, so their grid cell is left blank.
				if(MenuImageNames[i]!="images.gif")
				{
					brametra.CustomControl.MenuImageButton ctl=(brametra.CustomControl.MenuImageButton)LoadControl("/brametra/CustomControl/MenuImageButton.ascx");
					ctl.ID="MenuImageButton"+string.Format("{0}",i);
					ctl.ImageUrl="../" + MenuImageNames[i];
					// Every "." in the file name becomes "_dialog.", so "x/payment.aspx" links to
					// "payment_dialog.aspx?MenuName=…".
					ctl.NavigateUrl=Path.GetFileName(MainMenuNames[i]).Replace(".","_dialog.") + "?MenuName=" + Server.UrlEncode(MenuNames[i]);
					ctl.Text=MenuNames[i];
					// For i=5, column 1 and row 1 give x = 80 + 2*30 = 140 and y = 100 + 2*30 =
					// 160. For i=0, x and y are both 30.
					ctl.x=(i % nRowImageNum)*  80 + ((i % nRowImageNum) + 1)*nHorizonImageSpace;
					ctl.y=(i / nRowImageNum)*  100 +((i / nRowImageNum) + 1)*nVerticalImageSpace;
					ctl.RelatedTableName=MenuNames[i];

					// Type 33 overrides the link built above and marks the button Invoked.
					if(nSubMenuType[i]==33)
					{
						ctl.NavigateUrl ="payment_dialog.aspx?MenuName=" + Server.UrlEncode(MenuNames[i]);
						ctl.Invoked=true;
					}

					this.FindControl("payment").Controls.Add(ctl);
				}
			}
		

		}	

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}

	}
}
