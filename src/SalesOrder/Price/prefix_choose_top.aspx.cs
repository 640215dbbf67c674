/*
 * Drives the toolbar above the prefix grid and coordinates with the main frame through
 * Session["Event"]. While the button reads "搜索", clicking it opens a search dialog and submits
 * this form. A later request with Session["Event"] equal to "Search" switches the button to "全部"
 * and submits the main frame, which filters. A click in the "全部" state restores "搜索", stores
 * "ShowAll" and submits the main frame.
 */
namespace brametra.SalesOrder.Price {
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.UI;
	using Microsoft.Web.UI.WebControls;
	using brametra.CustomControl;
	/// <summary>
	/// Summary description for prefix_choose_top.
	/// </summary>
	public class prefix_choose_top : System.Web.UI.Page {
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e) {
			if (Session["uid"] == null  ||Session["uid"].ToString()==""){
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End () ;
				return ;
			}

			// The value is left set so that the main frame, when submitted, sees the same event
			// and clears it.
			if (Session["Event"] != null) {
				switch (Session["Event"].ToString()){
					case "Search":
						ToolbarButton btnSearch=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						btnSearch.Text ="全部";
						btnSearch.ImageUrl = "../../images/all.png" ;
						JSUtil.SubmitForm (this,"parent.frames[\"frame_main\"].prefix_choose_main") ;
						break ;					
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

		}
		#endregion

		/// <summary>
		/// The clicked button is matched through its ToString text. btnExit closes the parent
		/// window, and btnSearch either opens the dialog or resets to show all rows.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e) {
			if (sender.ToString()=="ToolbarButton - btnExit") {
				JSUtil.CloseParent(this);
				return;
			}
			if (sender.ToString() =="ToolbarButton - btnSearch"){
				ToolbarButton btnSearch=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if (btnSearch == null){
					return ;
				}
				 
				if (btnSearch.Text=="搜索"){
					
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"prefix_choose_top");
					JSUtil.SubmitForm (this,"prefix_choose_top") ;
					return ;
					
				}
				btnSearch.Text="搜索" ;

				btnSearch.ImageUrl = "../../images/search.png" ;
				
				Session.Add("Event","ShowAll");
				JSUtil.SubmitForm (this,"parent.frames[\"frame_main\"].prefix_choose_main") ;
			}
		}

	}
}
