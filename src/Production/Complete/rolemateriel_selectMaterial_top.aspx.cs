/*
 * Drives the toolbar above the material list. The btnSearch button toggles between 搜索, which opens
 * the search dialog, and 全部, which asks the list to show every row again. The toggle state is kept
 * in the button's own Text. Requests to the list go through Session["Event"] and a submit of the
 * list frame's form, whose Page_Load runs the request and clears it.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace brametra.Production.Complete
{
	/// <summary>
	/// rolemateriel_selectMaterial_top 的摘要说明。
	/// </summary>
	public class rolemateriel_selectMaterial_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Event"]!=null)
				switch (Session["Event"].ToString())
				{
					case "Search": 
						// Once a search has been chosen, the button flips to 全部 and the list frame
						// is submitted so it runs SearchResult; Event is left for that frame to
						// clear.
						Microsoft.Web.UI.WebControls.ToolbarButton button1 = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
						if (button1 == null) return;
						((Microsoft.Web.UI.WebControls.ToolbarLabel)button1).Text = "全部";
						((Microsoft.Web.UI.WebControls.ToolbarLabel)button1).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames['frame_main'].rolemateriel_selectMaterial_frame");
						break;
				}
		}

        protected override void OnInit(System.EventArgs e)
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
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #region Web 窗体设计器生成的代码
        
        #endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit") //"Exit" button
			{
				// Removing Event keeps a pending request from firing in a page that loads later in
				// the session.
				Session.Remove("Event");
				JSUtil.CloseParent(this);
			}
			else if (sender.ToString()=="ToolbarButton - btnSearch") //"Search" Button 
			{
				Microsoft.Web.UI.WebControls.ToolbarButton button1 = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
				if (button1 == null) return;
				// The label text is the toggle state: 搜索 means no filter is active yet, so a click
				// asks for one.
				if (((Microsoft.Web.UI.WebControls.ToolbarLabel)button1).Text == "搜索")
				{
					JSUtil.OpenDialog(this,"rolemateriel_searchdate_dialog.aspx",220,140,"rolemateriel_selectMaterial_top");
				}
				else
				{
					((Microsoft.Web.UI.WebControls.ToolbarLabel)button1).Text = "搜索";
					((Microsoft.Web.UI.WebControls.ToolbarLabel)button1).ImageUrl = "../../images/search.png";
					// A click on 全部 resets the button and sends ShowAll, which makes the list run
					// its unfiltered query.
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames['frame_main'].rolemateriel_selectMaterial_frame");
				}
			}
		}

	}
}
