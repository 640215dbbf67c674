/*
 * Toolbar frame of the query screen. On the first load it adjusts Toolbar1 for the signed-in user
 * through UIUtil.AdjustToolbar. Clicks are handled for two buttons: one closes the parent window,
 * the other opens help.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Purchase.Quaere
{
    /// <summary>
    /// Summary description for query_top.
    /// </summary>
    public class query_top : System.Web.UI.Page
    {
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // The toolbar is adjusted only on the first request, and this requires Session["uid"]
            // to be set, since ToString is called on it directly.
            if(this.IsPostBack==false)
                UIUtil.AdjustToolbar(this.Toolbar1,Session["uid"].ToString(),"181");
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
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            // Buttons are told apart by the sender's ToString text, so the match depends on that
            // exact "ToolbarButton - name" form.
            if(sender.ToString()=="ToolbarButton - btnExit")
            {
                JSUtil.CloseParent(this);
            }
            if(sender.ToString()=="ToolbarButton - btnHelp")
            {
                // Help is resolved in order: a static page under the application's help folder,
                // then a database help entry shown through Help.aspx, and otherwise an alert with
                // a message from ZenberiaDataBase.Info.
                if(System.IO.File.Exists(this.Server.MapPath(Request.ApplicationPath)+"\\help\\Purchase\\Quaere\\query.htm"))
                {
                    JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Purchase/Quaere/query.htm",250);
                }
                else
                {
                    if(DBUtil.IsHelpExists("Purchase/Quaere/query.aspx")==true)
                        JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Purchase/Quaere/query.aspx",250);
                    else
                        JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
                }
            }

        }
    }
}
