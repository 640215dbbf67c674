/*
 * Handles the toolbar of a framed page by turning each button click into browser script that acts
 * on sibling frames. Buttons are identified by the string form of the sender. Edit, Save and
 * GiveUp first store an action name in Session["Event"], then post the main frame's form so that
 * page can act on it. Validation for Edit and Save runs in the browser against the main frame's
 * fields, and a rejected request posts the hidden frame instead of the main one.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;



namespace brametra.Purchase.Order
{
	public class reworkonplan_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Mouse handlers are added on every request, because the attributes must be present
			// each time the toolbar is rendered.
			Toolbar1.Attributes.Add("OnMouseMove","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseEnter","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseDown","myMouse1()");
			Toolbar1.Attributes.Add("OnMouseOut","myMouse2()");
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Matching relies on the exact text returned by the button's ToString, so renaming a
			// button ID changes this string.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnQuery")
			{
				// The last argument names the left-frame form that the dialog result is sent back
				// to.
				JSUtil.OpenDialog(this,"reworkonplan_query.aspx",340,240,"parent.frames[\"frame_left\"].reworkonplan_left");
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				
				// A static help page under the application folder takes priority. After that the
				// database help entry is tried, and if neither exists an alert shows message 1400.
				if(File.Exists(Server.MapPath(this.Request.ApplicationPath)+"\\help\\Purchase\\Order\\reworkonplan.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Purchase/Order/reworkonplan.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("Purchase/Order/reworkonplan"))
					{//查看是否存在帮助文件
						JSUtil.OpenIEWindowRight(this,
							Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Purchase/Order/reworkonplan",250);
					}
					else
					{
						ZenberiaDataBase chw = new ZenberiaDataBase();
						JSUtil.Alert(this,chw.Info(1400));
					}
				}
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnGiveUp")
			{
				// The Session value is set on the server before the script posts the main frame,
				// so the main page sees "GiveUp" on that post.
				Session.Add("Event","GiveUp");
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].reworkonplan_main.action=\"reworkonplan_main.aspx\";");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].reworkonplan_main");
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				Session.Add("Event","Edit");
				String js_str = "<script language=javascript>";
				// An enabled audit-date field means edit mode is already active, so the script
				// warns and posts the hidden frame instead of the main one.
				js_str+="if(parent.frames[\"frame_main\"].reworkonplan_main.document.all.txtAuditingDate.disabled==false)\n ";
				js_str+=" {   alert('已经在修改状态！');parent.frames[\"frame_hidden\"].reworkonplan_hidden.submit();}\n";
				js_str+="else \n";
				js_str+="if(parent.frames[\"frame_main\"].reworkonplan_main.document.all.txtOrderNum.value=='')\n ";
				js_str+=" {   alert('请选择您要修改的记录！');parent.frames[\"frame_hidden\"].reworkonplan_hidden.submit();}\n";
				js_str+="else \n";
				js_str+=" {  parent.frames[\"frame_main\"].reworkonplan_main.action=\"reworkonplan_main.aspx\";\n ";
				js_str+="   parent.frames[\"frame_main\"].reworkonplan_main.submit();}\n";
				js_str+="</script>";
				this.RegisterStartupScript("edit1"+System.DateTime.Now.ToString(),js_str);
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnSave")
			{
				Session.Add("Event","Save");
				String js_str = "<script language=javascript>";
				// The checks run in a fixed order: edit mode first, then audit date, provider,
				// currency and stock quantity. Only the first failing field gets the alert and
				// focus.
				js_str+="if(parent.frames[\"frame_main\"].reworkonplan_main.document.all.txtAuditingDate.disabled==true)\n ";
				js_str+=" { alert('请先修改！');parent.frames[\"frame_hidden\"].reworkonplan_hidden.submit();}\n";
				js_str+="else \n";
				js_str+="if(parent.frames[\"frame_main\"].reworkonplan_main.document.all.txtAuditingDate.value==\"\")\n ";
				js_str+=" { alert('此栏位必须填入！');parent.frames[\"frame_main\"].reworkonplan_main.document.all.txtAuditingDate.focus();parent.frames[\"frame_hidden\"].reworkonplan_hidden.submit();}\n";
				js_str+="else \n";
				js_str+="if(parent.frames[\"frame_main\"].reworkonplan_main.document.all.txtProvider.value==\"\")\n ";
				js_str+=" { alert('此栏位必须填入！');parent.frames[\"frame_main\"].reworkonplan_main.document.all.txtProvider.focus();parent.frames[\"frame_hidden\"].reworkonplan_hidden.submit();}\n";
				js_str+="else \n";
				js_str+="if(parent.frames[\"frame_main\"].reworkonplan_main.document.all.txtCurrency.value==\"\")\n ";
				js_str+=" { alert('此栏位必须填入！');parent.frames[\"frame_main\"].reworkonplan_main.document.all.txtCurrency.focus();parent.frames[\"frame_hidden\"].reworkonplan_hidden.submit();}\n";
				js_str+="else \n";
				js_str+="if(parent.frames[\"frame_main\"].reworkonplan_main.document.all.txtStockQuantity.value==\"\")\n ";
				js_str+=" { alert('此栏位必须填入！');parent.frames[\"frame_main\"].reworkonplan_main.document.all.txtStockQuantity.focus();parent.frames[\"frame_hidden\"].reworkonplan_hidden.submit();}\n";
				js_str+="else \n";
				js_str+="{ parent.frames[\"frame_main\"].reworkonplan_main.action=\"reworkonplan_main.aspx\";parent.frames[\"frame_main\"].reworkonplan_main.submit();}\n";
				js_str+="</script>";
				this.RegisterStartupScript("save1"+System.DateTime.Now.ToString(),js_str);
				return;
			}
		}
	}
}
