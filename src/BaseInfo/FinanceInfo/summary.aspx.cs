/*
 * Builds a page of image buttons for the submenus of menu 25 that the current user may see. Each
 * entry whose image is not "images.gif" becomes a MenuImageButton, placed in a grid of
 * nRowImageNum columns and linked to the entry's page renamed to its _dialog form, with the menu
 * name passed in the query string. Entry 28 links to summary_dialog.aspx instead and is marked
 * Invoked.
 */
namespace brametra.BaseInfo.FinanceInfo
{
	using System;
	using System.Web;
	using System.Data.SqlClient;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.IO;
	using brametra.CustomControl;

	/// <summary>
	///		summary 的摘要说明。
	/// </summary>
	public class summary : System.Web.UI.Page
	{
		protected ZenberiaDataBase db = new ZenberiaDataBase();

		protected int nHorizonImageSpace=30;
		protected int nVerticalImageSpace=30;

		protected int nRowImageNum=4;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx"); 
				Response.End();
			}
			
			int DbNum;
			int[] MenuNO;
			string[] MenuName;
			string[] ImageUrl;
			string[] MenuTableName = db.GetSubMenuForCurUser(25,Session["uid"].ToString(),out DbNum,out MenuNO,out MenuName,out ImageUrl);

			for(int i=0;i<DbNum;i++)
			{
				if(ImageUrl[i] != "images.gif")
				{
					MenuImageButton MyImage = (MenuImageButton)LoadControl("/brametra/CustomControl/MenuImageButton.ascx");

					MyImage.ID = "MenuImageButton" + string.Format("{0}",i);

					MyImage.ImageUrl = "../" + ImageUrl[i];

					// Example: "x/subject.aspx" gives "subject_dialog.aspx"; Replace changes every
					// dot in the file name.
					MyImage.NavigateUrl = Path.GetFileName(MenuName[i]).Replace(".","_dialog.") + "?MenuName=" + Server.UrlEncode(MenuTableName[i]);

					MyImage.Text = MenuTableName[i];

					// Cells are 80 wide and 100 tall, with gaps before each one. With the
					// defaults, i=5 falls in column 1, row 1: x = 80 + 2*30 = 140 and y = 100 +
					// 2*30 = 160.
					MyImage.x = (i % nRowImageNum) * 80 + ((i % nRowImageNum) + 1) * nHorizonImageSpace ;
					MyImage.y = (i / nRowImageNum) * 100 + ((i / nRowImageNum) + 1) * nVerticalImageSpace ;

					MyImage.RelatedTableName=MenuTableName[i];


					if(MenuNO[i] == 28)
					{
						MyImage.NavigateUrl = "summary_dialog.aspx?MenuName=" + Server.UrlEncode(MenuTableName[i]);
						MyImage.Invoked = true;
					}
					
					// The page must contain a control with the ID "summary", or FindControl
					// returns null here.
					this.FindControl("summary").Controls.Add(MyImage);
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
