/*
 * Top toolbar frame of the standard-cost edit screen. On the first load it checks the login and
 * sizes the dialog control from the menu's stored setting. After that it turns toolbar clicks into
 * Session flags ("Event", "Save") and then submits the form in the right-up or right-down frame,
 * which reads those flags. The Search and Filter buttons toggle: while a button reads "全部", a
 * click sends "ShowAll" instead of opening its dialog.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.ProductData.StandardCost {
	public class costedit_top : System.Web.UI.Page    {
    protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
    protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;

    private void Page_Load(object sender, System.EventArgs e)
    {
      // Put user code to initialize the page here
      if (Session["uid"] == null || Session["uid"].ToString() == "")
      {
        // With no user id in Session nothing below may run, because later steps call ToString on
        // Session["uid"]; the redirect ends the response here.
        Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
        Response.End();
      }

      if (!IsPostBack)
      {
        // Only on the first request: the toolbar is adjusted for the user id and the code "5", and
        // any grid selection left in Session is cleared.
        UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "5");

        Session["DataGridSelection"] = null;
        // 对话框大小(max/min) ------------------------single -----------------
        if (Session["nMenuNO"] != null)
        {
          string strSetOfBookSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
          if (strSetOfBookSize != null)
          {
            // The setting is read as "width,height,max". GetUpperBound(0) == 2 means exactly three
            // parts, so "800,600,max" maximizes the dialog at 800 by 600. Any other part count, or
            // a third part other than "max" in any case, leaves the control's defaults.
            string[] strParasize = strSetOfBookSize.Split(',');
            if (strParasize.GetUpperBound(0) == 2)
            {
              if (strParasize[2].ToLower() == "max")
              {
                DialogDblMaxMin1.IsDialogMax = true;
                DialogDblMaxMin1.DialogLeft = -1;
                DialogDblMaxMin1.DialogTop = -1;
                // Width and height are parsed separately, so a bad width doesn't stop a valid
                // height; a value that fails to parse keeps the control's default.
                try
                {
                  DialogDblMaxMin1.DialogWidth = int.Parse(strParasize[0]);
                }
                catch
                {
                }
                try
                {
                  DialogDblMaxMin1.DialogHeight = int.Parse(strParasize[1]);
                }
                catch
                {
                }
              }
            }
          }
        }
      }


      // A dialog reopens this page with an Event query value. It is copied to Session for the
      // switch below, and the form action is reset to the bare page URL so later postbacks don't
      // carry the value again.
      if (Request.QueryString["Event"] != null)
      {
        Session.Add("Event", Request.QueryString["Event"]);
        JSUtil.ExecuteBlock(this, "costedit_top.action=\"costedit_top.aspx\"");
      }
      if (Session["Event"] != null)
      {
        switch (Session["Event"].ToString())
        {
          case "Search":
            // After a search the button reads "全部", so its next click shows everything again; if
            // the button is missing, the rest of Page_Load is skipped.
            Microsoft.Web.UI.WebControls.ToolbarButton theToolbarButton = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
            if (theToolbarButton == null)
              return;
            theToolbarButton.Text = "全部";
            theToolbarButton.ImageUrl = "../../images/all.png";
            JSUtil.SubmitForm(this, "parent.frames[\"frame_right_up\"].costedit_right_up");
            break;
          case "Filter":
            Microsoft.Web.UI.WebControls.ToolbarButton filter = ReturnItem("btnFilter", Toolbar1);
            filter.Text = "全部";
            filter.ImageUrl = "../../images/all.png";
            JSUtil.SubmitForm(this, "parent.frames[\"frame_right_up\"].costedit_right_up");
            break;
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
      this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
		  this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
   
    //按工具栏Text查询返回相应项
    protected Microsoft.Web.UI.WebControls.ToolbarButton ReturnItem(string st, Microsoft.Web.UI.WebControls.Toolbar bar)
    {
      // Linear scan by control ID; returns null when no button has the ID st.
      for (int i = 0; i < bar.Items.Count; i++)
      {
        if (bar.Items[i].ID == st)
          return (Microsoft.Web.UI.WebControls.ToolbarButton)Toolbar1.Items[i];
      }
      return null;
    }

    #region Event Handler

    /// <summary>
    /// Each branch matches the text the clicked button's ToString gives (type name and ID), and
    /// each returns, so at most one branch runs.
    /// </summary>
    private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
    {
      // 退出
      if (sender.ToString() == "ToolbarButton - btnExit")
      {
        JSUtil.CloseWindow(this);
        return;
      }

      // 搜索本条
      if (sender.ToString() == "ToolbarButton - btnSearch")
      {
        Microsoft.Web.UI.WebControls.ToolbarButton tlbbtnSearch = ReturnItem("btnSearch", Toolbar1);
        if (tlbbtnSearch == null)
          return;
        // The label tells the mode. "搜索" means no search is active, so the 260x180 search dialog
        // opens. Any other label means results are narrowed, so the label and image are restored
        // and "ShowAll" makes the right-up frame reload all rows.
        if (tlbbtnSearch.Text == "搜索")
        {
          JSUtil.OpenDialog(this, "costedit_search_dialog.aspx", 260, 180, "costedit_top");
        }
        else
        {
          tlbbtnSearch.Text = "搜索";
          tlbbtnSearch.ImageUrl = "../../images/search.png";
          Session.Add("Event", "ShowAll");
          JSUtil.SubmitForm(this, "parent.frames[\"frame_right_up\"].costedit_right_up");
        }

        return;
      }

      // 筛选
      if (sender.ToString() == "ToolbarButton - btnFilter")
      {
        Microsoft.Web.UI.WebControls.ToolbarButton tlbbtnFilter = ReturnItem("btnFilter", Toolbar1);

        if (tlbbtnFilter.Text == "筛选")
        {
          JSUtil.OpenDialog(this, "costedit_filter_dialog.aspx", 380, 310, "costedit_top");
        }
        else
        {
          tlbbtnFilter.Text = "筛选";
          tlbbtnFilter.ImageUrl = "../../images/filter.png";
          Session.Add("Event", "ShowAll");
          JSUtil.SubmitForm(this, "parent.frames[\"frame_right_up\"].costedit_right_up");
        }
        return;
      }

      // 保存
      if (sender.ToString() == "ToolbarButton - btnSave")
      {
        // The right-down frame does the saving when the "Save" flag is set and its form is
        // submitted.
        Session.Add("Save", "Save");
        JSUtil.SubmitForm(this, "parent.frames[\"frame_right_down\"].costedit_right_down");
        return;
      }

      // 输出
      if (sender.ToString() == "ToolbarButton - btnOutput")
      {
        Session.Add("Event", "Output");
        JSUtil.SubmitForm(this, "parent.frames[\"frame_right_up\"].costedit_right_up");
        return;
      }

      // 打印
      if (sender.ToString() == "ToolbarButton - btnPrint")
      {
        Session.Add("Event", "Print");
        JSUtil.SubmitForm(this, "parent.frames[\"frame_right_up\"].costedit_right_up");
        return;
      }

      // 帮助
      if (sender.ToString() == "ToolbarButton - btnHelp")
      {
        // A static help file under the application's help folder wins; otherwise help stored in
        // the database is shown through the common help page, and if neither exists an alert is
        // shown.
        if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\ProductData\\StandardCost\\costedit.htm"))
          JSUtil.OpenIEWindowRight(this, "../../help/ProductData/StandardCost/costedit.htm", 400);
        else if (DBUtil.IsHelpExists("ProductData/StandardCost/costedit.aspx"))
          JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/help.aspx?FileName=ProductData/StandardCost/costedit.aspx", 250);
        else
          JSUtil.Alert(this, "帮助不存在！");
        return;
      }
    }
    #endregion
	}
	
}
