/*
 * Collects query criteria in the top frame and passes them to the main frame through Session.
 * DDLKind switches between single-order mode (index 0, one order number) and range mode (index 1,
 * start and end order numbers with line numbers), setting Session["productionSeq"] and
 * resubmitting the main frame's form so it rebuilds its columns. The query button stores the
 * criteria keys plus a btnOk flag and submits the main frame again, which reads and clears them. A
 * HiddenCommon value naming an order box opens a chooser dialog, and values later found in
 * Session["thingNumber"] fill that box.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;

namespace brametra.Production.MaterielPrint
{
	/// <summary>
	/// querywant_top 的摘要说明。
	/// </summary>
	public class querywant_top : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.TextBox txtStartNumber;
		protected System.Web.UI.WebControls.TextBox txtEndNumber;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected Microsoft.Web.UI.WebControls.ToolbarDropDownList DDLKind;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{ 
				DDLKind.SelectedIndex = 0;
				txtStartNumber.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('起始单号')");
				txtStartNumber.Attributes.Add("title","双击选择");
				txtEndNumber.Attributes.Add("OnDblClick","return DataGridPro_OnDblClick('结束单号')");
				txtEndNumber.Attributes.Add("title","双击选择");
				Form_top_Init();

			}

			EventDealWith();
			// Blanks HiddenCommon in the browser after each load so the posted tag does not reopen
			// the chooser on the next postback.
			JSUtil.ExecuteBlock(this,"querywant_top.HiddenCommon.value=\"\"");

		}
		#region 自定义函数
		/// <summary>
		/// Two-step picker: a postback whose HiddenCommon is 起始单号 or 结束单号 opens
		/// querywant_choose.aspx and records the target box in ViewState; a later postback finding
		/// both that marker and Session["thingNumber"] copies element 0 (order) and element 1
		/// (line) into the boxes and clears both, so the values apply once.
		/// </summary>
		private void EventDealWith() 
 {
	 if(Session["thingNumber"]!=null&&this.ViewState["KindCommon"]!=null){
		 switch(this.ViewState["KindCommon"].ToString())
		 {
			 case "起始单号":
				 txtStartNumber.Text=((string[])Session["thingNumber"])[0].ToString();
				 // The start line is filled only in range mode, where TextBox2 is visible.
				 if(DDLKind.SelectedIndex==1){
					 TextBox2.Text = ((string[])Session["thingNumber"])[1].ToString();}
				 this.ViewState["KindCommon"] = null;
				 Session["thingNumber"] =null;
				 break;
			 case "结束单号":
				 txtEndNumber.Text=((string[])Session["thingNumber"])[0].ToString();
				 TextBox4.Text = ((string[])Session["thingNumber"])[1].ToString();
				 this.ViewState["KindCommon"] = null;
				 Session["thingNumber"] = null;
				 break;
			 default: break;
		 }
	 }

	 else if(Request["HiddenCommon"]!=null&&Request["HiddenCommon"]!="")
	 {
		 switch(Request["HiddenCommon"])
		 {
			 case "起始单号":
				JSUtil.OpenDialog(this,"querywant_choose.aspx",380,520,"querywant_top");
				this.ViewState["KindCommon"] = "起始单号";
				
				 break;
			 case "结束单号":
				JSUtil.OpenDialog(this,"querywant_choose.aspx",380,520,"querywant_top");
				this.ViewState["KindCommon"] = "结束单号";
				 break;
			 default: break;
		 }

	 }
 }
		/// <summary>
		/// Resets to single-order layout with only Label1–3 and the start box visible; used on
		/// first load and when switching back to index 0.
		/// </summary>
		private void Form_top_Init()//初始化显示只显示起始单号
 {

	 Label1.Visible =true;
	 Label2.Visible =true;
	 Label3.Visible =true;
	 Label4.Visible =false;
	 Label5.Visible =false;
	 Label6.Visible =false;
	 Label7.Visible =false;
	 txtStartNumber.Visible =true;
	 TextBox2.Visible = false;
	 txtEndNumber.Visible =false;
	 TextBox4.Visible =false;
	 Session["productionSeq"] = null;
	 DDLKind.SelectedIndex = 0;
	 
 }
		#endregion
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.txtStartNumber.TextChanged += new System.EventHandler(this.txtStartNumber_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.querywant_top_PreRender);
			this.DDLKind.SelectedIndexChanged += new System.EventHandler(this.DDLKind_SelectedIndexChanged);

		}
		#endregion

		private void DDLKind_SelectedIndexChanged(object sender, System.EventArgs e)
		{   
			// The Session flag is set before SubmitForm so the main frame's Init builds the
			// eight-column layout.
			if(DDLKind.SelectedIndex == 1)
			{
				this.Label1.Visible =false;
				Label2.Visible =false;
				Label3.Visible =false;
				Label4.Visible =true;
				Label5.Visible =true;
				Label6.Visible =true;
				Label7.Visible =true;
				txtStartNumber.Visible =true;
				TextBox2.Visible = true;
				txtEndNumber.Visible =true;
				TextBox4.Visible =true;
				Session.Add("productionSeq","productionSeq");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].querywant_mainA");
		     }
			 else 
			 {
              Form_top_Init();	
			  Session["productionSeq"] = null;
			  JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].querywant_mainA");
			 }

		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
    // Buttons are told apart by their ToString text, which includes the button id.
    if(sender.ToString()== "ToolbarButton - btnExit")
    {
			JSUtil.CloseParent(this);
      return;
    }
    else if(sender.ToString()=="ToolbarButton - btnQuery")
    {
			//二级显示
			if(DDLKind.SelectedIndex == 1)
	{
				// Range rules: the end order is required; an empty start means no lower bound and
				// an end of "z" means no upper bound, both stored as null so ShowAll skips that
				// clause. Each line box travels with its order number.
				if(txtEndNumber.Text=="")
				{
					JSUtil.Alert(this,"请输入结束生产订单号！");
					return;
				}
				if(txtStartNumber.Text=="")
				{
				 Session["txtStartNumber"]=null;
				 Session["txtTextBox2"]=null;
				}
				else {
					Session.Add("txtStartNumber",txtStartNumber.Text);
				Session.Add("txtTextBox2",TextBox2.Text);}
				if(txtEndNumber.Text=="z"){
				Session["txtEndNumber"]=null;
					Session["txtTextBox4"]=null;}
				else {
					Session.Add("txtEndNumber",txtEndNumber.Text);
					Session.Add("txtTextBox4",TextBox4.Text);
				}

		}
			else {
				// Single-order mode: the start box is cleared after its value is copied to Label3
				// and Session.
				if(txtStartNumber.Text=="")
				{
					JSUtil.Alert(this,"请输入生产订单号！");
					return;
				}
				Label3.Text=txtStartNumber.Text;//隐藏域用一个来传递生产订单号（限制条件）
				Session.Add("txtStartNumber",txtStartNumber.Text);
				txtStartNumber.Text="";
			}
			// The main frame runs its query only when it finds this flag, and clears it after one
			// run.
			Session.Add("btnOk","btnOk");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].querywant_mainA");
       
    }
    else if(sender.ToString()=="ToolbarButton - btnHelp")
    {
			// Help lookup order: a static page under the app's help folder, then a help entry
			// known to DBUtil, else an alert with a message from ZenberiaDataBase.
			if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Production\\MaterielPrint\\querywant.htm"))
			{
				JSUtil.OpenIEWindowRight(this,"../../help/Production/MaterielPrint/querywant.htm",250);
				return;
			}
			else if(DBUtil.IsHelpExists("Production/MaterielPrint/querywant.aspx"))
			{
				JSUtil.OpenIEWindowRight(this,"../../CommonPage/help.aspx?FileName=Production/MaterielPrint/querywant.aspx",250);
				return;
			}
			else 
			{
				ZenberiaDataBase zenberiaDataBase = new ZenberiaDataBase();
				JSUtil.Alert(this,zenberiaDataBase.Info(1400));
			}       
    }
		}

		/// <summary>
		/// Renders the hidden field with the value just posted, so the server-side check sees it
		/// and the load script can blank it.
		/// </summary>
		private void querywant_top_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}

		private void txtStartNumber_TextChanged(object sender, System.EventArgs e)
		{
		
		}
		
	}
}
