/*
 * Drives the toolbar above the group-item grid and steers the main frame through Session["Event"].
 * While the search button reads "搜索", a click opens a search dialog and submits this form. A
 * request that arrives with Session["Event"] equal to "Search" flips the button to "全部" and
 * submits the main frame's form. Clicking in that state restores "搜索", stores "ShowAll" and
 * submits the main frame again.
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
	/// Summary description for groupitem_choose_top.
	/// </summary>
	public class groupitem_choose_top : System.Web.UI.Page {
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private void Page_Load(object sender, System.EventArgs e) {
			if (Session["uid"] == null  ||Session["uid"].ToString()==""){
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End () ;
				return ;
			}

			// Session["Event"] is only read here, not cleared, because the main frame needs the
			// same value when its form is submitted.
			if (Session["Event"] != null) {
				switch (Session["Event"].ToString()){
					case "Search":
						ToolbarButton btnSearch=UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						btnSearch.Text ="全部";
						btnSearch.ImageUrl = "../../images/all.png" ;
						JSUtil.SubmitForm (this,"parent.frames[\"frame_main\"].groupitem_choose_main") ;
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
		/// Buttons are told apart by their ToString text, so a renamed button ID would match
		/// neither branch.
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
					
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",210,160,"groupitem_choose_top");
					JSUtil.SubmitForm (this,"groupitem_choose_top") ;
					return ;
					
				}
				btnSearch.Text="搜索" ;

				btnSearch.ImageUrl = "../../images/search.png" ;
				
				Session.Add("Event","ShowAll");
				JSUtil.SubmitForm (this,"parent.frames[\"frame_main\"].groupitem_choose_main") ;
			}
		}

	}
}
