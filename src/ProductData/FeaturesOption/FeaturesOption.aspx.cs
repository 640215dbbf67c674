/*
 * Places one image button for each entry that GetSubMenuForCurUser returns for menu 61 and the
 * logged-in user, and skips entries whose image is "images.gif". Each button links to the dialog
 * variant of the entry's page and sits on a grid of nRowImageNum columns inside the control whose
 * ID is FeaturesOption.
 */
using System;
using System.IO;  
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// FeaturesOption 的摘要说明。
	/// </summary>
	public class FeaturesOption : System.Web.UI.Page
	{
		protected ZenberiaDataBase db = new ZenberiaDataBase();
		protected int nHorizonImageSpace = 30;
		protected int nVerticalImageSpace = 30;
		protected int nRowImageNum = 4;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a uid in session the request is redirected to the login page and ended, so
			// the uid lookup below is never reached.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
                System.Web.HttpContext.Current.Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
                System.Web.HttpContext.Current.Response.End();
			}

			int nCount;
			int[] nNum;
			string[] strURL, strImageURL;
            string[] strTitle = this.db.GetSubMenuForCurUser(61, Session["uid"].ToString(), out nCount, out nNum, out strURL, out strImageURL);
			for (int i=0; i<nCount; i++)
			{
				if (strImageURL[i]!="images.gif")
				{
					brametra.CustomControl.MenuImageButton w = (brametra.CustomControl.MenuImageButton)LoadControl("../../CustomControl/MenuImageButton.ascx");
					w.ID = "MenuImageButton" + string.Format("{0}", i);
					w.ImageUrl = "../" + strImageURL[i];
					// Every dot in the file name gets "_dialog" put before it, so a URL ending in
					// item.aspx becomes item_dialog.aspx. The menu title is URL-encoded and passed
					// as MenuName.
					w.NavigateUrl = Path.GetFileName(strURL[i]).Replace(".", "_dialog.") + "?MenuName=" + Server.UrlEncode(strTitle[i]);
					w.Text = strTitle[i];
					// With 4 buttons per row, button i = 5 lands in column 1, row 1. That gives x
					// = 1*80 + 2*30 = 140 and y = 1*100 + 2*30 = 160: each cell is 80 wide or 100
					// tall, with a 30 gap before it.
					w.x = i % nRowImageNum * 80 + (i % nRowImageNum + 1) * nHorizonImageSpace;
					w.y = i / nRowImageNum * 100 + (i / nRowImageNum + 1) * nVerticalImageSpace;
					w.RelatedTableName = strTitle[i];
					this.FindControl("FeaturesOption").Controls.Add(w);
				}
			}
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
