/*
 * Shows the current user's sub-menus under menu 52 as a grid of image buttons. Page_Load first
 * sends anyone without a session "uid" to the login page. It then gets parallel arrays of links,
 * names and images for that user from the database. For each entry that has an image, it loads a
 * MenuImageButton control, sets its link and pixel position, and adds it to the control named
 * "EquipmentInfo". Entries without an image are skipped, but they still take up their slot in the
 * grid.
 */
using System;

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	/// EquipmentInfo 的摘要说明。
	/// </summary>
	public class EquipmentInfo : System.Web.UI.Page
	{
		protected ZenberiaDataBase db = new ZenberiaDataBase();
		/// <summary>
		/// Pixel gaps between buttons, and the number of buttons per row, used by the x/y layout
		/// below.
		/// </summary>
		protected int nHorizonImageSpace = 30;
		protected int nVerticalImageSpace = 30;
		protected int nRowImageNum = 4;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect("../UserManage/PleaseLogin.aspx");
				// Response.End stops the request here, so a visitor who is not logged in never
				// reaches the menu building.
				Response.End();
			}

			int SubMenuNum;
			int[] CurMenuLId;
			string[] CurMenuName,CurMenuImage;

			string[] myMenuNames = db.GetSubMenuForCurUser(52,Session["uid"].ToString(),out SubMenuNum,out CurMenuLId,out CurMenuName,out CurMenuImage); 

			for(int i=0;i<SubMenuNum;i++)
			{
				if(CurMenuImage[i] != "")
				{
					brametra.CustomControl.MenuImageButton ib1 = (brametra.CustomControl.MenuImageButton)LoadControl("/brametra/CustomControl/MenuImageButton.ascx");
					ib1.ID = "MenuImageButton" + string.Format("{0}",i);
			
					ib1.ImageUrl = "../" + CurMenuImage[i];
                    // Path.GetFileName drops the directory, and Replace puts "_dialog" before
                    // every dot. For example, "sub/equipments.aspx" becomes
                    // "equipments_dialog.aspx?MenuName=..." with the display name URL-encoded.
                    ib1.NavigateUrl = System.IO.Path.GetFileName(CurMenuName[i]).Replace(".","_dialog.") + "?MenuName=" + Server.UrlEncode(myMenuNames[i]);
					ib1.Text = myMenuNames[i];
					// Column is i % nRowImageNum. Each column adds 80 px plus one more gap. With
					// i=5 and 4 per row: column 1, so x = 1*80 + 2*30 = 140.
					ib1.x = i % nRowImageNum * 80 + (i % nRowImageNum + 1) * nHorizonImageSpace;
					// Row is i / nRowImageNum. Each row adds 100 px plus one more gap. With i=5:
					// row 1, so y = 1*100 + 2*30 = 160.
					ib1.y = i / nRowImageNum * 100 + (i / nRowImageNum + 1) * nVerticalImageSpace; 

					ib1.RelatedTableName = myMenuNames[i];

					FindControl("EquipmentInfo").Controls.Add(ib1);					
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
