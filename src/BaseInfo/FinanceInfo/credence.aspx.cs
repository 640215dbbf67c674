/*
 * Builds the icon page for the submenus the current user may open. ZenberiaDataBase returns
 * parallel arrays of names, menu numbers, links and image paths, and each entry becomes a
 * MenuImageButton user control placed on a grid inside the "credence" control.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data.SqlClient;
using System.Data.OleDb;
using brametra.CustomControl;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// credence 的摘要说明。
	/// </summary>
	public class credence : System.Web.UI.Page
	{
		protected ZenberiaDataBase db = new ZenberiaDataBase();
		protected int nHorizonImageSpace = 30;  //水平占用空间
		protected int nVerticalImageSpace = 30; //垂直占用空间
		protected int nRowImageNum = 4;	//每一行图标占用个数，用来计算图标摆放位置
				
		private void Page_Load(object sender, System.EventArgs e)
		{
			if ( Session["uid"] == null || Session["uid"].ToString()=="" ) 
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			int nDataNum;
			int[] iMenuNO;
			string[] sPageLink;
			string[] sImagePath;
			string[] Results = db.GetSubMenuForCurUser( 25, Session["uid"].ToString(), out nDataNum, out iMenuNO, out sPageLink, out sImagePath );

			for ( int Index = 0; Index < nDataNum ; Index ++ ) 
			{
				// Entries whose image is images.gif get no button. Their index still counts in the
				// layout, so they leave an empty cell.
				if ( sImagePath[Index] != "images.gif") 
				{
					MenuImageButton mib = (MenuImageButton) LoadControl("/brametra/CustomControl/MenuImageButton.ascx");

					mib.ID = "MenuImageButton"+string.Format("{0}",Index);
					mib.ImageUrl = "../" + sImagePath[Index];
					// The link is the page's file name with every dot replaced by "_dialog.", e.g.
					// bank.aspx becomes bank_dialog.aspx, followed by the URL-encoded menu name.
					mib.NavigateUrl = Path.GetFileName(sPageLink[Index]).Replace(".","_dialog.") + "?MenuName=" + Server.UrlEncode(Results[Index]);
					mib.Text = Results[Index];
					// Icons sit four to a row in 80-by-100 cells, each preceded by a 30-pixel gap.
					// Index 5 gives column 1, row 1, so x = 80 + 2*30 = 140 and y = 100 + 2*30 =
					// 160.
					mib.x = ( Index % nRowImageNum ) * 80 + ( Index % nRowImageNum + 1 ) * nHorizonImageSpace;
					mib.y = ( Index / nRowImageNum ) * 100 + ( Index / nRowImageNum + 1 ) * nVerticalImageSpace;
					mib.RelatedTableName = Results[Index];
					// Menu 27 always opens credence_dialog.aspx and is marked Invoked.
					if( iMenuNO[Index] == 27 ) 
					{
						mib.NavigateUrl = "credence_dialog.aspx?MenuName=" + Server.UrlEncode(Results[Index]);
						mib.Invoked = true;
					}
					this.FindControl("credence").Controls.Add(mib);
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
