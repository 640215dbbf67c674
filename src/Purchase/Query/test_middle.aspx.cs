/*
 * Collects a material number range and a type choice and pushes them to the test_main frame. Query
 * stores the trimmed text boxes and SelectedIndex + 1 in session. It then emits script that sets
 * the test_main form's action and submits it, and test_main reads and clears those keys. Query
 * runs on a radio change, on a request flagged myonchange, or when a picked material is waiting in
 * session.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace brametra.Purchase.Query
{
	/// <summary>
	/// 采购计划执行情况(明细)
	/// </summary>
	public class test_middle : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtMaterialNum2;
		protected System.Web.UI.WebControls.TextBox txtMaterialNum1;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
	
		///陈述函数
		private void myStatement()
		{
			// Added in Init on every request, because attributes set before view-state tracking
			// starts are not saved.
			txtMaterialNum1.Attributes.Add("OnDblClick","SelectMaterial()");
			txtMaterialNum2.Attributes.Add("OnDblClick","SelectMaterial()");

			txtMaterialNum1.Attributes.Add("onchange","myonchange()");
			txtMaterialNum2.Attributes.Add("onchange","myonchange()");
		}

		private void Query()
		{
			//***********************查询***********************
			Session.Add("mystartMaterialNum",txtMaterialNum1.Text.ToString().Trim());
			Session.Add("myendMaterialNum",txtMaterialNum2.Text.ToString().Trim());
			// With no radio item chosen, SelectedIndex is -1, so the stored type is 0.
			Session.Add("mytype",RadioButtonList1.SelectedIndex+1);
			//传递给右边框架 开始物料和结束物料
			JSUtil.ExecuteStartup(this,"parent.frames[\"main\"].test_main.action=\"test_main.aspx\";");
			//非特殊的form元素无法自动提交
			JSUtil.SubmitForm(this,"parent.frames[\"main\"].test_main");
			//***********************查询***********************
		}

		///事件函数
		private void myEvent()
		{	
			//***********************选择物料项返回时的动作***********************
			if(Session["mySelectedMaterielInMain2"] != null && Session["mySelectedMaterielNameInMain2"] != null)
			{
				///发送者是谁
				((TextBox)Page.FindControl(Request.QueryString["dblclickedid"].ToString())).Text=Session["mySelectedMaterielInMain2"].ToString();

				// Both keys are cleared so that a pick fills the text box named by dblclickedid
				// only once before the search is resubmitted.
				Session["mySelectedMaterielInMain2"] = null;
				Session["mySelectedMaterielNameInMain2"] = null;

				Query();
			}

			if(Request.QueryString["myonchange"]!=null)
			{
				Query();
			}
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// Set only on the first request. The list keeps the setting in view state, so
				// later changes post back and reach RadioButtonList1_SelectedIndexChanged.
				this.RadioButtonList1.AutoPostBack=true;
			}
			myEvent();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.test_middle_Init);
		}
		#endregion

		private void test_middle_Init(object sender, EventArgs e)
		{
			myStatement();
		}

		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Query();
		}
	}
}
