/*
 * Main content frame that shows the sub-menus of nParentMenuID as thumb controls. Page_Load sets
 * the parent window title from system parameter 45, may run the set-home-page script, and reads
 * nParentMenuID and bEnable. It then calls CreateAllThumbs when system parameter 238 is "1" and
 * CreateThumbs otherwise. Both builders load CustomControl/Thumb.ascx for each item into the
 * control named MainFrame, point the detail frame at DisplayDetail.aspx on first load, and
 * register MenuImageButton_Reset for the thumbs they created.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra
{
    public class MainFrame : Page_Brametra
    {


        /// <summary>
        /// These values set the grid layout used by CreateThumbs: columns per row, horizontal and
        /// vertical gaps, and a left offset added to every x.
        /// </summary>
        protected int nThumbAreaLeft = -20;
        protected int nHorizonImageSpace = 20;
        protected int nVerticalImageSpace = 20;
        protected int nRowImageNum = 3;
        protected int nParentMenuID;

        /// <summary>
        /// Comes from the bEnable value written by Left's all-menus tree; when the value is absent,
        /// the menu counts as enabled.
        /// </summary>
        protected bool bParentMenuEnable;

        protected DBZenberia database = new DBZenberia();

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            Response.Cache.SetExpires(DateTime.MaxValue);
            Response.Cache.SetCacheability(HttpCacheability.Public);
            Response.Cache.SetValidUntilExpires(true);
            Response.Cache.VaryByParams["*"] = true;
            
            // The "MainFrame" key adds parameter 238, PageVersion, the user name and the
            // bPromptedSetHomePage cookie, so a cached page is kept separately for each user.
            Response.Cache.SetVaryByCustom("MainFrame");

            if (!IsPostBack)
            {
                // System parameter 45 must have a row, because Rows[0] is read without a count
                // check.
                string szJS = "window.parent.document.title='" + DBUtil.GetSystemParameter(45).Rows[0]["设置值"] + "'";
                JSUtil.ExecuteBlock(this, szJS);
            }
            if (RequireSetHomePage())
            {
                // The prompt script runs on every load until the browser sends
                // bPromptedSetHomePage=true.
                if (Request.Cookies.Get("bPromptedSetHomePage") == null || Request.Cookies["bPromptedSetHomePage"].Value != "true")
                    PromptCurrentUserToSetHomePage();
            }

            if (Request["nParentMenuID"] == null)
            {
                nParentMenuID = 0;
            }
            else
                nParentMenuID = int.Parse(Request["nParentMenuID"]);

            if (Request["bEnable"] == null)
                bParentMenuEnable = true;
            else
                bParentMenuEnable = bool.Parse(Request["bEnable"]);

            if (database.GetSystemParameterValue(238) == "1")
            {
                CreateAllThumbs();
            }
            else
            {
                CreateThumbs();
            }

        }
        /// <summary>
        /// Every sub-menu is listed. Unlike CreateThumbs, no x or y is set, thumbs are sized 64 by
        /// 64, and Visible starts false.
        /// </summary>
        private void CreateAllThumbs()
        {
            int nImageNumber;
            int[] rgnMenuID;
            string[] rgszTextMember;
            string[] rgszNavigateUrlMember;
            string[] rgszImageUrlMember;
            string[] rgszDialogSizeMember;
            string[] rgszTextTable = database.GetSubMenu(
                nParentMenuID,
                out nImageNumber,
                out rgnMenuID, out rgszTextMember, out rgszNavigateUrlMember,
                out rgszImageUrlMember, out rgszDialogSizeMember);

            bool bEnable;

            for (int nCount = 0; nCount < nImageNumber; nCount++)
            {
                // A thumb is enabled only if the parent was enabled and the user holds rights to
                // this menu.
                if (bParentMenuEnable)
                    bEnable = database.IsMenuEnableForThisUser(rgnMenuID[nCount], (string)Session["uid"]);
                else
                    bEnable = false;

                brametra.CustomControl.Thumb theThumb = (brametra.CustomControl.Thumb)LoadControl("CustomControl/Thumb.ascx");
                // IsLowestGradeMenu asks for the sub-menus visible to the current user, so a menu
                // counts as lowest when the user can see none of its children.
                if (IsLowestGradeMenu(rgnMenuID[nCount]))
                {
                    theThumb.IsLowestGradeMenu = true;
                }
                else
                {
                    theThumb.IsLowestGradeMenu = false;
                }
                // The IDs MenuImageButton0 to MenuImageButtonN-1 must match the element names that
                // MenuImageButton_Reset addresses, so both loops must count from zero the same
                // way.
                theThumb.ID = "MenuImageButton" + String.Format("{0}", nCount);
                theThumb.ImageUrl = "../" + rgszImageUrlMember[nCount];
                theThumb.Text = rgszTextTable[nCount];
                theThumb.ImageHeight = 64;
                theThumb.ImageWidth = 64;
                theThumb.RelatedTableName = rgszTextTable[nCount];
                theThumb.RelatedMenuNO = rgnMenuID[nCount];
                theThumb.ParentMenuNO = nParentMenuID;
                theThumb.Visible = false;
                // The dialog size reads "width,height[,max]"; for example, "640,480,max" gives
                // 640, 480 and IsDialogOpenMax. A missing or non-numeric part leaves that property
                // unset, since the parse error is caught.
                string[] rgszImageSize = new string[1];
                rgszImageSize = rgszDialogSizeMember[nCount].Split(',');
                try
                {
                    theThumb.DialogWidth = int.Parse(rgszImageSize[0]);
                }
                catch
                {
                }
                try
                {
                    theThumb.DialogHeight = int.Parse(rgszImageSize[1]);
                }
                catch
                {
                }
                // The max flag is read only when there are exactly three parts.
                if (rgszImageSize.GetUpperBound(0) == 2)
                {
                    if (rgszImageSize[2].ToLower() == "max")
                        theThumb.IsDialogOpenMax = true;
                }
                if (bEnable)
                {
                    if (!theThumb.IsLowestGradeMenu)
                    {
                        theThumb.Enabled = true;
                    }
                    else
                    {
                        // An enabled lowest-grade menu gets its NavigateUrl either way, but stays
                        // disabled when its page file is absent under the application root.
                        try
                        {
                            //查询文件是否存在
                            if (File.Exists(Server.MapPath(Request.ApplicationPath + "/" + rgszNavigateUrlMember[nCount])))
                            {
                                theThumb.NavigateUrl = rgszNavigateUrlMember[nCount] + "?MenuName=" + Server.UrlEncode(rgszTextTable[nCount]);
                                theThumb.Enabled = true;
                            }
                            else
                            {
                                theThumb.NavigateUrl = rgszNavigateUrlMember[nCount] + "?MenuName=" + Server.UrlEncode(rgszTextTable[nCount]);
                                theThumb.Enabled = false;
                            }
                        }
                        catch
                        {
                        }

                    }
                }
                else
                {
                    theThumb.Enabled = false;
                }
                // The thumb whose menu equals nMenuID is marked Invoked; a non-numeric nMenuID
                // makes int.Parse throw.
                if (Request["nMenuID"] != null && Request["nMenuID"]!="" && int.Parse(Request["nMenuID"])==rgnMenuID[nCount])
                {
                    theThumb.Invoked = true;
                }
                // The markup must contain a control named MainFrame. Thumbs are added again on
                // every request, postbacks included.
                this.FindControl("MainFrame").Controls.Add(theThumb);
            }

            // Only the first load redirects the detail frame, so postbacks leave its content
            // unchanged.
            if(!IsPostBack)
            {
                string szJS="window.parent.frames['detail'].location='DisplayDetail.aspx?nParentMenuID="+nParentMenuID.ToString()+"';";
                JSUtil.ExecuteStartup(this,szJS);
            }
            OutputClientScript_Function_MenuImageButton_Reset(nImageNumber);
        }
        /// <summary>
        /// Per-user variant: the rows come already filtered, every thumb keeps its default Enabled
        /// state and its link, and positions are computed on a grid.
        /// </summary>
        private void CreateThumbs()
        {
            int nImageNumber;
            int[] rgnMenuID;
            string[] rgszNavigateUrlMember;
            string[] rgszImageUrlMember;
            string[] rgszDialogSizeMember;
            string[] rgszTextTable = db.GetSubMenuForCurUser(
                nParentMenuID, Convert.ToString(Session["uid"]),
                out nImageNumber,
                out rgnMenuID, out rgszNavigateUrlMember,
                out rgszImageUrlMember, out rgszDialogSizeMember);

            for (int nCount = 0; nCount < nImageNumber; nCount++)
            {
                brametra.CustomControl.Thumb theThumb = (brametra.CustomControl.Thumb)LoadControl("CustomControl/Thumb.ascx");
                if (IsLowestGradeMenu(rgnMenuID[nCount]))
                {
                    theThumb.IsLowestGradeMenu = true;
                }
                else
                {
                    theThumb.IsLowestGradeMenu = false;
                }
                theThumb.ID = "MenuImageButton" + String.Format("{0}", nCount);
                theThumb.ImageUrl = "../" + rgszImageUrlMember[nCount];
                theThumb.NavigateUrl = rgszNavigateUrlMember[nCount] + "?MenuName=" + Server.UrlEncode(rgszTextTable[nCount]);
                theThumb.Text = rgszTextTable[nCount];

                // With three per row, thumb 4 sits in column 1 of row 1, so x = 1*80 + 2*20 - 20 =
                // 100 and y = 1*100 + 2*20 = 140.
                theThumb.x = nCount % nRowImageNum * 80 + (nCount % nRowImageNum + 1) * nHorizonImageSpace + nThumbAreaLeft;
                theThumb.y = nCount / nRowImageNum * 100 + (nCount / nRowImageNum + 1) * nVerticalImageSpace;

                theThumb.RelatedTableName = rgszTextTable[nCount];
                theThumb.RelatedMenuNO = rgnMenuID[nCount];
                theThumb.ParentMenuNO = nParentMenuID;

                string[] rgszImageSize = new string[1];
                rgszImageSize = rgszDialogSizeMember[nCount].Split(',');
                try
                {
                    theThumb.DialogWidth = int.Parse(rgszImageSize[0]);
                }
                catch
                {
                }
                try
                {
                    theThumb.DialogHeight = int.Parse(rgszImageSize[1]);
                }
                catch
                {
                }
                if (rgszImageSize.GetUpperBound(0) == 2)
                {
                    if (rgszImageSize[2].ToLower() == "max")
                        theThumb.IsDialogOpenMax = true;
                }

                if (Request["nMenuID"] != null && Request["nMenuID"]!="" && int.Parse(Request["nMenuID"])==rgnMenuID[nCount])
                {
                    theThumb.Invoked = true;
                }
                this.FindControl("MainFrame").Controls.Add(theThumb);
            }

            if (!IsPostBack)
            {
                string szJS = "window.parent.frames['detail'].location='DisplayDetail.aspx?nParentMenuID=" + nParentMenuID.ToString() + "';";
                JSUtil.ExecuteStartup(this, szJS);
            }
            OutputClientScript_Function_MenuImageButton_Reset(nImageNumber);
        }
        /// <summary>
        /// Emits a client function that resets the label colours to the system Window colours and
        /// hides the mask and shadow of thumbs 0 to nImageNum-1. It is registered under one key, so
        /// only one copy is written per page.
        /// </summary>
        private void OutputClientScript_Function_MenuImageButton_Reset(int nImageNum)
        {
            string szJS = "<script language=javascript>\n";
            szJS = szJS + "	function MenuImageButton_Reset(){\n";
            for (int i = 0; i < nImageNum; i++)
            {
                szJS = szJS + "	MenuImageButton" + i.ToString() + "_theLabel.style.background='Window';\n";
                szJS = szJS + "	MenuImageButton" + i.ToString() + "_theLabel.style.color='WindowText';\n";
                szJS = szJS + "\tdocument.all.MenuImageButton" + i.ToString() + "_theMask.style.visibility='hidden';\n";
                szJS = szJS + "\tdocument.all.MenuImageButton" + i.ToString() + "_theShadow.style.visibility='hidden';\n";
            }
            szJS = szJS + "}\n";
            szJS = szJS + "</" + "script>\n";
            RegisterClientScriptBlock("function_menuimagebutton_reset", szJS);
        }
        /// <summary>
        /// Appends script that declares a dialogArguments object whose sTableName is the button's
        /// text.
        /// </summary>
        private void InitDialogArgumentsForItem(MenuImageButton theThumbCurrent, ref string sClientScript)
        {
            sClientScript = sClientScript + "\tvar dialogArguments=new Object();\n";
            sClientScript = sClientScript + "\tdialogArguments.sTableName='" + theThumbCurrent.Text + "'\n";
        }
        /// <summary>
        /// Returns true when GetSubMenuForCurUser finds no sub-menus of nMenuID for the session
        /// user. Session["uid"] must be set, because ToString is called on it.
        /// </summary>
        private bool IsLowestGradeMenu(int nMenuID)
        {
            int nImageNumber;
            int[] rgnMenuID;
            string[] rgszTextTable;
            db.GetSubMenuForCurUser(
                nMenuID, Session["uid"].ToString(),
                out nImageNumber,
                out rgnMenuID, out rgszTextTable);

            if (nImageNumber == 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Tries to make the parent frame's URL the home page through the client object oHomePage.
        /// If it is still not the home page, the script stores the bPromptedSetHomePage cookie, so
        /// later loads skip the prompt.
        /// </summary>
        private void PromptCurrentUserToSetHomePage()
        {
            string szJS = "";
            szJS = szJS + "if (!oHomePage.isHomePage(window.parent.location.href))\n";
            szJS = szJS + "	oHomePage.setHomePage(window.parent.location.href);\n";

            szJS = szJS + "if (!oHomePage.isHomePage(window.parent.location.href))\n";
            szJS = szJS + "	SetCookie(\"bPromptedSetHomePage\",\"true\")";

            JSUtil.ExecuteBlock(this, szJS);
        }

        /// <summary>
        /// Only the value "0" for parameter 235 returns false; "1" or any other value returns true.
        /// The row must exist.
        /// </summary>
        private bool RequireSetHomePage()
        {
            theDBCenter.ExecuteSelectCommand("SELECT 设置值 FROM [系统数据_参数规则] WHERE (参数编号 = 235)" ,"IsSetHomePageRequired");
       
            if (theDBCenter.theDataSet.Tables["IsSetHomePageRequired"].Rows[0][0].Equals("1"))
                return true;
            else if (theDBCenter.theDataSet.Tables["IsSetHomePageRequired"].Rows[0][0].Equals("0"))
                return false;
            else return true;
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
