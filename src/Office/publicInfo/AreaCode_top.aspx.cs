/*
 * Drives the toolbar frame for the 协同办公_邮编区号 page: it keeps the selected region in
 * Session["btnToolbar"] and tells the main frame what to show. It does this by reloading that
 * frame or by submitting its form with an Event query string. A region change reloads the main
 * frame, whose Init and ShowAll then read the new value. When a request finds Session["Event"] set
 * to Search or Filter, Page_Load turns that button into 全部 and submits the main frame; clicking 全部
 * restores the button and asks for Event=ShowAll.
 */
namespace brametra.Office.publicInfo {
    using System;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Data.SqlClient;
    using brametra.CustomControl;
    using Microsoft.Web.UI.WebControls;
	/// <summary>
	/// AreaCode 的摘要说明。
	/// </summary>
    public class AreaCode_top : System.Web.UI.Page {

		private void Page_Load(object sender, System.EventArgs e) {
			// 在此处放置用户代码以初始化页面
			if ( !Page.IsPostBack){
				// First load selects the first dropdown entry and stores the matching 中国 value, so
				// region and dropdown agree before the main frame queries. Selection is cleared so
				// 确定 starts disabled.
				btnToolbar.SelectedIndex = 0;
				Session["btnToolbar"] = "中国";
				Session["Selection"] = null;
			}
			// The 确定 button is enabled only while Session["Selection"] holds a value, and this is
			// checked on every request.
			if (Session["Selection"] == null){
				UIUtil.EnableToolbarButton(this.Toolbar1,"确定",false);
			}else{
				UIUtil.EnableToolbarButton(this.Toolbar1,"确定",true);
			}
			// Session["Event"] is not cleared here; the main frame clears it after running the
			// query, which keeps this block from firing again.
			if (Session["Event"] != null){
				switch(Session["Event"].ToString()){
					case "Search":
						ToolbarButton toolBarButtonSearch = UIUtil.GetToolbarButtonByID(this.Toolbar1, "btnSearch");
						toolBarButtonSearch.Text = "全部";
						toolBarButtonSearch.ImageUrl = "../../images/all.png";
						// Submits the main frame's AreaCode_main form to this URL, where Page_Load
						// reads Event=Search and runs the parameterised search.
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].AreaCode_main", "AreaCode_main.aspx?Event=Search");	
						break;
					case "Filter":
						ToolbarButton toolBarButtonFilter = UIUtil.GetToolbarButtonByID(this.Toolbar1, "btnFilter");
						toolBarButtonFilter.Text = "全部";
						toolBarButtonFilter.ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].AreaCode_main", "AreaCode_main.aspx?Event=Filter");
						break;
				}         
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e) {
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
		private void InitializeComponent() {    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.btnToolbar.SelectedIndexChanged += new System.EventHandler(this.btnToolbar_SelectedIndexChanged);


		}
		#endregion

		/// <summary>
		/// Index 1 means 国际 and any other index 中国. Both cases reload the main frame without an
		/// Event, so its first-load path reruns ShowAll with the new region.
		/// </summary>
		private void btnToolbar_SelectedIndexChanged(object sender, System.EventArgs e) {
            if (btnToolbar.SelectedIndex == 1 ){
                Session["btnToolbar"] = "国际";
                JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].location='AreaCode_main.aspx'");
            }else{
                Session["btnToolbar"] = "中国";
                JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main\"].location='AreaCode_main.aspx'");
            }
        }

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e) {
			// The button is identified by comparing sender.ToString() with strings of the form
			// ToolbarButton - <id>.
			if (sender.ToString() == "ToolbarButton - btnExit") {
				JSUtil.CloseParent(this);
				return;
			}
            // Items[1] is taken as the filter button; the search branch replaces it by looking up
            // btnSearch by ID.
            ToolbarButton toolBarButton = (ToolbarButton) Toolbar1.Items[1];
            if (sender.ToString() ==  "ToolbarButton - btnFilter"){			
                if (toolBarButton.Text == "筛选"){
                    // strContext holds the display column list, the SQL column list and the table
                    // name for the filter dialog. Here both lists are the same because the columns
                    // are not aliased.
                    string[] strs=new string[3];
                    strs[0] = "地区名称,省份,邮政编码";
                    strs[1] = "地区名称,省份,邮政编码";
					strs[2] = "协同办公_邮编区号 ";
					Session["strContext"] =strs;
					JSUtil.OpenDialog(this, "../../CommonUtility/xuUtility/filter.htm", 385, 320, "parent.frames[\"frame_top\"].AreaCode_top");
				}else{
					toolBarButton.Text = "筛选";
					toolBarButton.ImageUrl = "../../images/filter.png";	
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].AreaCode_main", "AreaCode_main.aspx?Event=ShowAll");
				}
			}else if(sender.ToString() == "ToolbarButton - btnSearch"){	
                toolBarButton = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				if (toolBarButton.Text == "搜索") {
                    JSUtil.OpenDialog(this, "../../CommonUtility/xuUtility/search.htm", 320, 140, "parent.frames[\"frame_top\"].AreaCode_top");
				}else{
					toolBarButton.Text = "搜索";
					toolBarButton.ImageUrl = "../../images/search.png";	
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].AreaCode_main", "AreaCode_main.aspx?Event=ShowAll");
				}
			}else if(sender.ToString() == "ToolbarButton - btnHelp"){
				// Help is looked up as a static file under help\Office\publicInfo first, then
				// through DBUtil.IsHelpExists; otherwise message 1400 from ZenberiaDataBase.Info
				// is shown.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Office\\publicInfo\\AreaCode.htm")) {
					JSUtil.OpenIEWindowRight(this, "../../help/Office/publicInfo/AreaCode.htm", 250);
				} else {
					if (DBUtil.IsHelpExists("Office/publicInfo/AreaCode.aspx")) {
						JSUtil.OpenIEWindowRight(this, "../../CommonPage/help.aspx?FileName=Office/publicInfo/AreaCode.aspx", 250);
					} else {
						JSUtil.Alert(this, (new ZenberiaDataBase()).Info(1400));
					}

				}
			}
		}


        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        protected Microsoft.Web.UI.WebControls.ToolbarDropDownList btnToolbar;
    }
}
