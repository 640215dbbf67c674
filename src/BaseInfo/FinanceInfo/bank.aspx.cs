/*
 * Builds a menu page as a grid of icon buttons from submenu 25 of the current user's menu, loading
 * one MenuImageButton user control per entry under the page's control with ID "bank".
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using brametra;
using System.Data.SqlClient;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// bank 的摘要说明。
	/// </summary>
	public class bank : System.Web.UI.Page
	{
		protected ZenberiaDataBase db = new ZenberiaDataBase();
		/// <summary>
		/// Spacing in pixels and the icons per row, used by the position formula below.
		/// </summary>
		protected int nHorizonImageSpace=30;
		protected int nVerticalImageSpace=30;
		protected int nRowImageNum=4;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			int count;
			int[] mType;
			string[] mPath, mImage;
			// The returned names and the four out arrays run in parallel, and count tells how many
			// entries to read.
			string[] mName = db.GetSubMenuForCurUser(25,Session["uid"].ToString(),out count,out mType,out mPath, out mImage);
			for(int i=0;i<count;i++)
			{
				// An entry whose image is "images.gif" gets no icon but still uses up its grid
				// slot, because the position is computed from i.
				if(mImage[i]!="images.gif")
				{
					CustomControl.MenuImageButton ico=(CustomControl.MenuImageButton)LoadControl("/brametra/CustomControl/MenuImageButton.ascx");
					ico.ID="MenuImageButton"+string.Format("{0}",i);
					ico.ImageUrl = "../" + mImage[i];
					// The link is the menu file name with "." replaced by "_dialog."; for example,
					// a path ending in bank.aspx gives bank_dialog.aspx?MenuName=...
					ico.NavigateUrl= System.IO.Path.GetFileName(mPath[i]).Replace(".","_dialog.") + "?MenuName=" + Server.UrlEncode(mName[i]);
					ico.Text = mName[i];
					// Each cell is 80 wide and 100 high plus spacing. For i = 5 with 4 per row,
					// column 1 and row 1 give x = 80 + 2*30 = 140 and y = 100 + 2*30 = 160.
					ico.x = (i%nRowImageNum)*80+((i%nRowImageNum)+1)*nHorizonImageSpace;
					ico.y = (i/nRowImageNum)*100+((i/nRowImageNum)+1)*nVerticalImageSpace;
					ico.RelatedTableName = mName[i];
					// Type 31 replaces the link with bank_dialog.aspx and marks the button as
					// invoked.
					if(mType[i]==31)
					{
						ico.NavigateUrl = "bank_dialog.aspx?MenuName="+ Server.UrlEncode(mName[i]);
						ico.Invoked=true;
					}
					// FindControl returns null when no control has ID "bank", which would make
					// this line throw.
					Page.FindControl("bank").Controls.Add(ico);
				}
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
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
