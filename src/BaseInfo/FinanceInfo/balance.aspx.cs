/*
 * Builds an icon menu from the current user's sub-menus of menu 25. Each entry whose image is not
 * "images.gif" becomes a MenuImageButton placed on a grid and added to the "balance" container.
 * Entries link to a "_dialog" version of their page, except menu 32, which is pointed at
 * balance_dialog.aspx and marked Invoked.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// balance 的摘要说明。
	/// </summary>
    public class balance : System.Web.UI.Page
    {
        protected ZenberiaDataBase db = new ZenberiaDataBase();
        protected int nHorizonImageSpace = 30;//图片间的水平间距
        protected int nVerticalImageSpace = 30;//与左边和上边的垂直间距
        /// <summary>
        /// With 80-pixel-wide images and spacing 30, the fourth button in a row starts at x = 3*80
        /// + 4*30 = 360 and ends at 440.
        /// </summary>
        protected int nRowImageNum = 4;//每一行的图片个数

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

            int nMenuCount;
            int[] arr_nMenuNO;
            string[] arr_strMenuFlash;
            string[] arr_strMenuImage;
            // The call fills parallel arrays, and the first nMenuCount entries of each are used.
            string[] menuName = db.GetSubMenuForCurUser(25, Session["uid"].ToString(), out nMenuCount, out arr_nMenuNO,
                out arr_strMenuFlash, out arr_strMenuImage);
            for (int i = 0; i < nMenuCount; i++)
            {
                // Skipped entries still use up their index, so later buttons keep the position of
                // their own i and leave a gap.
                if (arr_strMenuImage[i] != "images.gif")
                {
                    Control uctlMenuImageButton = LoadControl("/brametra/CustomControl/MenuImageButton.ascx");
                    // Position comes from the index: for i = 5, column 1 and row 1 give x = 80 +
                    // 2*30 = 140 and y = 100 + 2*30 = 160. The link is the page file name with "."
                    // replaced by "_dialog.", so "x.aspx" becomes "x_dialog.aspx".
                    uctlMenuImageButton.ID = "MenuImageButton" + string.Format("{0}", i);
                    ((CustomControl.MenuImageButton)uctlMenuImageButton).ImageUrl = "../" + arr_strMenuImage[i];
                    ((CustomControl.MenuImageButton)uctlMenuImageButton).NavigateUrl = Path.GetFileName(arr_strMenuFlash[i]).Replace(".", "_dialog.")
                        + "?MenuName=" + Server.UrlEncode(menuName[i]);
                    ((CustomControl.MenuImageButton)uctlMenuImageButton).Text = menuName[i];
                    ((CustomControl.MenuImageButton)uctlMenuImageButton).x = i % nRowImageNum * 80 + (i % nRowImageNum + 1) * nHorizonImageSpace;//*80中的80是图片的宽度
                    ((CustomControl.MenuImageButton)uctlMenuImageButton).y = i / nRowImageNum * 100 + (i / nRowImageNum + 1) * nVerticalImageSpace;//*100中的100是图片的高度
                    ((CustomControl.MenuImageButton)uctlMenuImageButton).RelatedTableName = menuName[i];

                    if (arr_nMenuNO[i] == 32)
                    {
                        ((CustomControl.MenuImageButton)uctlMenuImageButton).NavigateUrl = "balance_dialog.aspx?MenuName=" + Server.UrlEncode(menuName[i]);
                        ((CustomControl.MenuImageButton)uctlMenuImageButton).Invoked = true;//响应数据改变事件
                    }

                    // Buttons are rebuilt and added on every load, postbacks included.
                    this.FindControl("balance").Controls.Add(uctlMenuImageButton);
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
