/*
 * Toolbar frame for the MPS agree screen: its buttons close the window, trigger a save in the main
 * frame, or open help. A save works by leaving a session flag and then submitting the
 * mpsagree_main form in the frame_main frame, whose Page_Load reads and clears the flag.
 */
namespace brametra.PlanManage.MpsManage {
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using brametra;


	public class mpsagree_top : System.Web.UI.Page {
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e) {
			// 在此处放置用户代码以初始化页面
		}

		protected override void OnInit(EventArgs e) {
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
		}

		/// <summary>
		/// The button is told apart by its ToString text, which includes the button ID; any other
		/// button does nothing.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e) {
			if (sender.ToString()=="ToolbarButton - btnExit"){
				JSUtil.CloseWindow(this);
			}else if (sender.ToString()=="ToolbarButton - btnSave"){
				// Must be set before the main frame posts back, because mpsagree_main checks it in
				// Page_Load.
				Session.Add("/brametra/PlanManage/MpsManage/mpsagree_top_Save","Save");
				JSUtil.SubmitForm(this,"top.frames[\"frame_main\"].mpsagree_main");

			}else if (sender.ToString()=="ToolbarButton - btnHelp"){
				// Help first tries a static page under the application's help folder, then a help
				// entry recorded for the page, and otherwise shows message 1400 as an alert.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\PlanManage\\MpsManage\\mpsagree.htm")){
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/PlanManage/MpsManage/mpsagree.htm",250);
				}else if (DBUtil.IsHelpExists("PlanManage/MpsManage/mpsagree.aspx")){
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=PlanManage/MpsManage/mpsagree.aspx",250);
				}else{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
				}
			}
		}
	}
}
