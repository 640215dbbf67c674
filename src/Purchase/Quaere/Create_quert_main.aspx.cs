/*
 * Runs the filter dialog for the quote list. Four boxes give start and end supplier and material
 * values, and OK turns them into a WHERE fragment in Session["strWhere"] with Session["Event"] set
 * to ShowAll_Quert. Double-clicking a box posts its label through HiddenCommon, and Page_Load
 * opens the matching picker and records in ViewState which box asked. When the picker leaves its
 * choice in Session, the next load copies it into that box and clears both entries.
 */
namespace brametra.Purchase.Quaere {
	#region 命名空间
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	#endregion

	/// <summary>
	/// 功能：供应商议价信息查询对话框
	/// 版本：1.1
	/// 日期：2006.02.25
	/// </summary>
	public class create_quert_main : System.Web.UI.Page {

		//控件变量定义
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtStartProvider;
		protected System.Web.UI.WebControls.TextBox txtEndProvider;
		protected System.Web.UI.WebControls.TextBox txtStartGoods;
		protected System.Web.UI.WebControls.TextBox txtEndGoods;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		//页面载入
		private void Page_Load(object sender, System.EventArgs e) {
			// Any request without a logged-in uid is sent to the login page before anything else
			// runs.
			if (Session["uid"] == null || Session["uid"].ToString() == "") { Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx"); Response.End(); return; }
			if(!Page.IsPostBack){
				// Attached on first load only; the attributes stay across postbacks through view
				// state.
				txtStartProvider.Attributes.Add("OnDblClick", "return TextBoxCommon_OnDblClick('起始供应商编号')");
				txtEndProvider.Attributes.Add("OnDblClick", "return TextBoxCommon_OnDblClick('结束供应商编号')");
				txtStartGoods.Attributes.Add("OnDblClick", "return TextBoxCommon_OnDblClick('起始物料编号')");
				txtEndGoods.Attributes.Add("OnDblClick", "return TextBoxCommon_OnDblClick('结束物料编号')");
			}
			// A pending picker result is applied only when KindCommon records which box asked, and
			// the method then returns so HiddenCommon is not acted on in the same request. Without
			// KindCommon the Session value waits for a later request.
			if(Session["thingNumber"]!=null || Session["mySelectedProvider"]!=null){
				if(ViewState["KindCommon"]!=null){
					switch(ViewState["KindCommon"].ToString()){
						case "起始供应商编号":
							if(Session["mySelectedProvider"]!=null) txtStartProvider.Text=Session["mySelectedProvider"].ToString();
							ViewState["KindCommon"]=null;
							Session["mySelectedProvider"]=null;
							break;
						case "结束供应商编号":
							if(Session["mySelectedProvider"]!=null) txtEndProvider.Text=Session["mySelectedProvider"].ToString();
							ViewState["KindCommon"]=null;
							Session["mySelectedProvider"]=null;
							break;
						case "起始物料编号":
							if(Session["thingNumber"]!=null) txtStartGoods.Text=Session["thingNumber"].ToString();
							ViewState["KindCommon"]=null;
							Session["thingNumber"]=null;
							break;
						case "结束物料编号":
							if(Session["thingNumber"]!=null) txtEndGoods.Text=Session["thingNumber"].ToString();
							ViewState["KindCommon"]=null;
							Session["thingNumber"]=null;
							break;
					}
					return;
				}
			}
			// HiddenCommon holds the label sent by the double-click handler. Both material cases
			// clear strWhere before opening the material picker, and the label is kept in
			// ViewState for the return trip.
			if(Request["HiddenCommon"]!=null && Request["HiddenCommon"]!=""){
				switch(Request["HiddenCommon"]){
					case "起始供应商编号":
						JSUtil.OpenDialog(this, "../Petition/SelectProvider_dialog.aspx" , 300, 450 ,"create_quert_main");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case "结束供应商编号":
						JSUtil.OpenDialog(this, "../Petition/SelectProvider_dialog.aspx" , 300, 450 ,"create_quert_main");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case "结束物料编号":
						Session["strWhere"]= null ;
						JSUtil.OpenDialog(this, "../../inventory/Purchase/goodsNumber_choose.aspx" , 580, 500 ,"create_quert_main");
						ViewState["KindCommon"]=Request["HiddenCommon"];
						break;
					case "起始物料编号":
						Session["strWhere"]=null;
						JSUtil.OpenDialog(this, "../../inventory/Purchase/goodsNumber_choose.aspx" , 580, 500, "create_quert_main");
						ViewState["KindCommon"]=Request["HiddenCommon"];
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
			Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.create_quert_main_PreRender);
		}
		#endregion

		//执行Tool Bar按钮事件
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e) {
			// Buttons are told apart by the text of the sender's ToString.
			if(sender.ToString()=="ToolbarButton - btnExit"){
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString()=="ToolbarButton - btnOK"){
				// Only the end values are required. An empty start compares as '' and sets no
				// lower bound; for example, an empty start and end P9 selects suppliers from '' up
				// to P9 as strings.
				if(txtEndProvider.Text.Trim()==""){
					JSUtil.Alert(this, "结束供应商编号不能为空！");
					return;
				}
				if(txtEndGoods.Text.Trim()==""){
					JSUtil.Alert(this, "结束物料编号不能为空！");
					return;
				}

				Session["Event"] = "ShowAll_Quert";
				// Single quotes are doubled so a value like A'B stays inside its SQL literal as
				// A''B.
				Session["strWhere"]=string.Format(" 采购进货_询价主表.供应商>='{0}' and 采购进货_询价主表.供应商 <='{1}'  and  采购进货_询价主表.物料编号>='{2}'  and   采购进货_询价主表.物料编号<='{3}'",txtStartProvider.Text.Replace("'", "''"),txtEndProvider.Text.Replace("'", "''"),txtStartGoods.Text.Replace("'", "''"),txtEndGoods.Text.Replace("'", "''"));
				// Hands "SubmitForm" back as the dialog's return value just before the window
				// closes.
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}

		//WEB显示或隐藏的客户端控件
		private void create_quert_main_PreRender(object sender, System.EventArgs e) {
			// Registered again on every render, so the page always has an empty HiddenCommon field
			// for the double-click script to fill.
			this.RegisterHiddenField("HiddenCommon", "");
		}
	}
}
