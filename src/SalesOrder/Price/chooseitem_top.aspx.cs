/*
 * Toolbar frame of the option chooser; it acts only through Session values and form submissions to
 * the main frame. Delete copies the grid selection into Session["Delete"] and goes through a
 * confirmation to chooseitem_main. Save sets Session["SaveItem"] and submits the main frame's
 * form, and Exit drops the list and closes the dialog. Delete is enabled only while
 * Session["DataGridSelection"] holds a selection.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;

namespace brametra.SalesOrder.Price
{
    /// <summary>
    /// chooseitem_top 的摘要说明。
    /// </summary>
    /// 
    public class chooseitem_top : System.Web.UI.Page
    {
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if ((Session["uid"] == null) || (Session["uid"].ToString() == ""))
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }

            if (!IsPostBack)
            {
                // The size setting must have exactly three comma parts with "max" as the third,
                // for example "800,600,max". The dialog is then maximized with left and top at -1,
                // and a width or height that fails to parse is ignored.
                if (Session["nMenuNO"] != null)
                {
                    string szDialogSize;
                    szDialogSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
                    if (szDialogSize != null)
                    {
                        string[] zDialogSize;
                        zDialogSize = szDialogSize.Split(',');
                        if (zDialogSize.GetUpperBound(0) == 2)
                        {
                            if (zDialogSize[2].ToLower() == "max")
                            {
                                DialogDblMaxMin1.IsDialogMax = true;
                                DialogDblMaxMin1.DialogLeft = -1;
                                DialogDblMaxMin1.DialogTop = -1;
                                try
                                {
                                    DialogDblMaxMin1.DialogWidth = int.Parse(zDialogSize[0]);
                                }
                                catch
                                {
                                }
                                try
                                {
                                    DialogDblMaxMin1.DialogHeight = int.Parse(zDialogSize[1]);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }


            if (Session["DataGridSelection"] == null)
            {
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);
            }
            else
            {
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", true);
            }
            // On the first load Delete is disabled regardless of any selection left in Session.
            if (!IsPostBack)
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnDelete", false);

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
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Toolbar1.ButtonClick += new System.EventHandler(Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        /// <summary>
        /// Buttons are told apart by the sender's ToString text, which ends with the button ID
        /// after "ToolbarButton - ".
        /// </summary>
        private void Toolbar1_ButtonClick(object sender, EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                Session.Remove("tblItem");
                JSUtil.CloseParent(this);
                return;
            }
            else if (sender.ToString() == "ToolbarButton - btnDelete")
            {
                ZenberiaDataBase myZenberiaDataBase = new ZenberiaDataBase();

                string strMenuSelection;
                // Delete is enabled only when a selection exists, so the Session value is expected
                // to be present here.
                strMenuSelection = Session["DataGridSelection"].ToString();
                Session.Add("Delete", strMenuSelection);
                
                // The confirmation text comes from ZenberiaDataBase.Info. The main frame and
                // chooseitem_main.aspx are passed as the targets of the confirmed action.
                JSUtil.Confirm(this, myZenberiaDataBase.Info(1129), "parent.frames[\"frame_main\"].chooseitem_main", @"chooseitem_main.aspx");
            }

            else if (sender.ToString() == "ToolbarButton - btnSave")
            {
                Session.Add("SaveItem", "yes");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].chooseitem_main");
            }

        }

    }
}
