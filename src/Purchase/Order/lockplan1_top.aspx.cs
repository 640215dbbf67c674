/*
 * Runs the toolbar frame of a framed lock-plan screen. Each toolbar click is routed by the text of
 * sender.ToString(): it leaves the screen, opens the query dialog, opens help, or records an
 * action in Session["Event"] and sends client script that drives the form in frame_main. When the
 * client checks fail, the script submits the form in frame_hidden instead of the main form.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Purchase.Order
{
	/// <summary>
	/// lockplan1_top 的摘要说明。
	/// </summary>
	public class lockplan1_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/// <summary>
		/// Adds mouse handlers on every request, so the client script must define myMouse1 and
		/// myMouse2.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{	
			this.Toolbar1.Attributes.Add("OnMouseMove","myMouse1()");
			this.Toolbar1.Attributes.Add("OnMouseEnter","myMouse1()");
			this.Toolbar1.Attributes.Add("OnMouseDown","myMouse1()");
			this.Toolbar1.Attributes.Add("OnMouseOut","myMouse2()");	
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
		/// 设计器支持所必需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Matching depends on the exact text "ToolbarButton - " plus the button ID, so renaming a
		/// button breaks its branch; a button that matches nothing does nothing.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.ExecuteBlock(this,"parent.top.top.location = 'lockplan.aspx'");
			}
			else if(sender.ToString() == "ToolbarButton - btnQuery")
			{
				// Opens lockplan1_query.aspx as a 340 by 240 dialog and passes a reference to the
				// form in the left frame.
				JSUtil.OpenDialog(this,"lockplan1_query.aspx",340,240,"parent.frames[\"frame_left\"].lockplan1_left");
			}
			else if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				// Help is looked up in order: a static file under the application's physical help
				// folder, then a help entry found by DBUtil served through CommonPage/Help.aspx,
				// and otherwise the message numbered 1400 from ZenberiaDataBase.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Purchase\\Order\\lockplan1.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Purchase/Order/lockplan1.htm",250);
				}
				else
				{
					if(DBUtil.IsHelpExists("Purchase/Order/lockplan1.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Purchase/Order/lockplan1.aspx",250);
					}
					else
					{
						ZenberiaDataBase HDB = new ZenberiaDataBase();		
						JSUtil.Alert(this,HDB.Info(1400));	
					}
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnGiveUp")
			{
				// Session["Event"] is set on the server before the script posts the main form, so
				// the page that receives that post can read it. The form's action is set before
				// SubmitForm runs.
				Session.Add("Event","GiveUp");
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].lockplan1_main.action=\"lockplan1_main.aspx\";");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].lockplan1_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnEdit")
			{
				// The client script treats an enabled txtPrePrefix as edit mode. If that field is
				// already enabled, or txtMaterialNum is empty (no record selected), it alerts and
				// posts the hidden frame instead; otherwise it posts the main form.
				Session.Add("Event","Edit");
				string mystr2;
				mystr2 = "<script language=javascript>";
				mystr2+="if(parent.frames[\"frame_main\"].lockplan1_main.document.all.txtPrePrefix.disabled==false)\n ";
				mystr2+=" {   alert('已经在修改状态！');parent.frames[\"frame_hidden\"].lockplan1_hidden.submit();}\n";
				mystr2+="else \n";
				mystr2+="if(parent.frames[\"frame_main\"].lockplan1_main.document.all.txtMaterialNum.value=='')\n ";
				mystr2+=" {   alert('请选择您要修改的记录！');parent.frames[\"frame_hidden\"].lockplan1_hidden.submit();}\n";
				mystr2+="else \n";
				mystr2+=" {  parent.frames[\"frame_main\"].lockplan1_main.action=\"lockplan1_main.aspx\";\n ";
				mystr2+="   parent.frames[\"frame_main\"].lockplan1_main.submit();}\n";
				mystr2+="</script>";
				RegisterStartupScript("edit1"+DateTime.Now.ToString(),mystr2);					 
			}
			else if(sender.ToString() == "ToolbarButton - btnSave")
			{
				// Save requires edit mode (txtPrePrefix enabled). It then checks six fields in
				// turn: order number, order row, auditing date, provider, currency and stock
				// quantity. The first empty one gets an alert and focus, and the hidden frame is
				// posted; only when all six are filled is the main form posted.
				Session.Add("Event","Save");
				string mystr2;
				mystr2 = "<script language=javascript>";
				mystr2+="if(parent.frames[\"frame_main\"].lockplan1_main.document.all.txtPrePrefix.disabled==true)\n ";
				mystr2+=" { alert('请先修改！');parent.frames[\"frame_hidden\"].lockplan1_hidden.submit();}\n";
				mystr2+="else \n";
				mystr2+="if(parent.frames[\"frame_main\"].lockplan1_main.document.all.txtOrderNum.value==\"\")\n ";
				mystr2+=" { alert('此栏位必须填入！');parent.frames[\"frame_main\"].lockplan1_main.document.all.txtOrderNum.focus();parent.frames[\"frame_hidden\"].lockplan1_hidden.submit();}\n";
				mystr2+="else \n";
				mystr2+="if(parent.frames[\"frame_main\"].lockplan1_main.document.all.txtOrderRow.value==\"\")\n ";
				mystr2+=" { alert('此栏位必须填入！');parent.frames[\"frame_main\"].lockplan1_main.document.all.txtOrderRow.focus();parent.frames[\"frame_hidden\"].lockplan1_hidden.submit();}\n";
				mystr2+="else \n";
				mystr2+="if(parent.frames[\"frame_main\"].lockplan1_main.document.all.txtAuditingDate.value==\"\")\n ";
				mystr2+=" { alert('此栏位必须填入！');parent.frames[\"frame_main\"].lockplan1_main.document.all.txtAuditingDate.focus();parent.frames[\"frame_hidden\"].lockplan1_hidden.submit();}\n";
				mystr2+="else \n";
				mystr2+="if(parent.frames[\"frame_main\"].lockplan1_main.document.all.txtProvider.value==\"\")\n ";
				mystr2+=" { alert('此栏位必须填入！');parent.frames[\"frame_main\"].lockplan1_main.document.all.txtProvider.focus();parent.frames[\"frame_hidden\"].lockplan1_hidden.submit();}\n";
				mystr2+="else \n";
				mystr2+="if(parent.frames[\"frame_main\"].lockplan1_main.document.all.txtCurrency.value==\"\")\n ";
				mystr2+=" { alert('此栏位必须填入！');parent.frames[\"frame_main\"].lockplan1_main.document.all.txtCurrency.focus();parent.frames[\"frame_hidden\"].lockplan1_hidden.submit();}\n";
				mystr2+="else \n";
				mystr2+="if(parent.frames[\"frame_main\"].lockplan1_main.document.all.txtStockQuantity.value==\"\")\n ";
				mystr2+=" { alert('此栏位必须填入！');parent.frames[\"frame_main\"].lockplan1_main.document.all.txtStockQuantity.focus();parent.frames[\"frame_hidden\"].lockplan1_hidden.submit();}\n";
				mystr2+="else \n";
				mystr2+="{ parent.frames[\"frame_main\"].lockplan1_main.action=\"lockplan1_main.aspx\";parent.frames[\"frame_main\"].lockplan1_main.submit();}\n";
				mystr2+="</script>";
				RegisterStartupScript("save1"+DateTime.Now.ToString(),mystr2);					 
			}
		}

	}
}
