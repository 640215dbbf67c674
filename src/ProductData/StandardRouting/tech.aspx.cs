/*
 * Builds a page of menu image buttons for the signed-in user. After the login check, it asks for
 * the sub-menus of menu 75 for the session's user id. For each entry that has an image, it loads a
 * MenuImageButton control, places it on a grid four buttons wide and adds it to the control with
 * ID "tech".
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;


namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// tech 的摘要说明。
	/// </summary>
	public class tech :Page
	{
		protected ZenberiaDataBase db = new ZenberiaDataBase();
		protected int nHorizonImageSpace = 35;
		protected int nVerticalImageSpace = 35;
		protected int nRowImageNum = 4;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			int nMenuCount;
			int[] nMenuNOs;
			string[] sUrls, sImages;
			string[] sMenuNames = db.GetSubMenuForCurUser(75, Session["uid"].ToString(), out nMenuCount, out nMenuNOs, out sUrls, out sImages);
			for (int n = 0; n < nMenuCount; n++)
			{
				if (sImages[n] != "")
				{
					MenuImageButton button = (MenuImageButton)LoadControl("/brametra/CustomControl/MenuImageButton.ascx");
					button.ID = "MenuImageButton" + string.Format("{0}", n);
					button.ImageUrl = "../" + sImages[n];
					// Every dot in the target file name is replaced, so "techcheck.aspx" becomes
					// "techcheck_dialog.aspx"; the menu name is URL-encoded into the query string.
					button.NavigateUrl = Path.GetFileName(sUrls[n]).Replace(".", "_dialog.") + "?MenuName=" + Server.UrlEncode(sMenuNames[n]);
					button.Text = sMenuNames[n];
					// Positions use the entry index n, so entries skipped for lacking an image
					// leave empty slots. For n = 5, column 1 gives x = 80 + 2*35 = 150 and row 1
					// gives y = 100 + 2*35 = 170.
					button.x = n % nRowImageNum * 80 + (n % nRowImageNum + 1) * nHorizonImageSpace;
					button.y = n / nRowImageNum * 100 + (n / nRowImageNum + 1) * nVerticalImageSpace;
					button.RelatedTableName = sMenuNames[n];
					// The page markup must hold a control with ID "tech", or FindControl returns
					// null here.
					this.FindControl("tech").Controls.Add(button);
				}
			}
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
