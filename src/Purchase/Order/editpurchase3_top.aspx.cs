/*
 * Serves the toolbar frame of the purchase edit screen, turning each toolbar click into client
 * script that acts on the sibling frames frame_main, frame_left and frame_hidden. Query opens the
 * editpurchase3_query.aspx dialog. Help falls back from a static page to a database help page to a
 * message. Give up, Edit and Save first record the action in Session["Event"] and then post the
 * main frame's form to editpurchase3_main.aspx, so that request arrives with the action already
 * stored.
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
	/// <summary>
	/// editpurchase3_top 的摘要描述。
	/// </summary>
	public class editpurchase3_top : System.Web.UI.Page
	{
     	protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置初始化页的用户代码
			Toolbar1.Attributes.Add("OnMouseMove","myMouse1()");
			// Moving over, entering or pressing on the toolbar all call myMouse1; leaving it calls
			// myMouse2.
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
		///  设计器支持所需的方法 - 不要使用代码编辑器修改
		///  此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Buttons are matched by the exact text their ToString returns, "ToolbarButton - " plus
		/// the button id, so renaming an id in the markup means changing the string here too. Each
		/// branch ends the handler, so one click runs one action.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// 退出，直接关闭。
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this); 
				return;
			}
			//查询
			if (sender.ToString()=="ToolbarButton - btnQuery")
			{
				// The last argument names the form in the left frame that the dialog is tied to;
				// 340 by 240 is the dialog size.
				JSUtil.OpenDialog(this,"editpurchase3_query.aspx",340,240,"parent.frames[\"frame_left\"].editpurchase3_left");
				return;
			}
			//帮助
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help lookup order is a static page in the application's help folder, then a help
				// entry in the database, then a message from hxdb.Info. The first source found is
				// used.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\Purchase\Order\editpurchase3.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +"/help/Purchase/Order/editpurchase3.htm",250);	
					return;
				}

				if(DBUtil.IsHelpExists("Purchase/Order/editpurchase3.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath +"/CommonPage/Help.aspx?FileName=Purchase/Order/editpurchase3.aspx",250);	
					return;
				}

				ZenberiaDataBase hxdb=new ZenberiaDataBase();
				string strInfo=hxdb.Info(1400);
				JSUtil.Alert(this,strInfo);	
				return;
			}

			//放弃
			if (sender.ToString()=="ToolbarButton - btnGiveUp")
			{
				Session.Add("Event","GiveUp");
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].editpurchase3_main.action=\"editpurchase3_main.aspx\";");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editpurchase3_main");
				return;
			}

			//修改
			if (sender.ToString()=="ToolbarButton - btnEdit")
			{
				// Event is stored on the server before the client checks run, so it is already
				// "Edit" even when the script alerts and submits the hidden frame instead of the
				// main form.
				Session.Add("Event","Edit");
				string MyScript = "<script language=javascript>";
				// An enabled txtPrePrefix is taken to mean the form is already in edit mode, and
				// an empty txtMaterialNum means no record is loaded. Only when both checks pass is
				// the main form posted.
				MyScript += "if(parent.frames[\"frame_main\"].editpurchase3_main.document.all.txtPrePrefix.disabled==false)\n ";
				MyScript += " {   alert('已经在修改状态！');parent.frames[\"frame_hidden\"].editpurchase3_hidden.submit();}\n";
				MyScript += "else \n";
				MyScript += "if(parent.frames[\"frame_main\"].editpurchase3_main.document.all.txtMaterialNum.value=='')\n ";
				MyScript += " {   alert('请选择您要修改的记录！');parent.frames[\"frame_hidden\"].editpurchase3_hidden.submit();}\n";
				MyScript += "else \n";
				MyScript += " {  parent.frames[\"frame_main\"].editpurchase3_main.action=\"editpurchase3_main.aspx\";\n ";
				MyScript += "   parent.frames[\"frame_main\"].editpurchase3_main.submit();}\n";
				MyScript += "</script>";
				// The current time is appended to the key so repeated clicks each register their
				// own script.
				RegisterStartupScript("edit1" + System.DateTime.Now.ToString(),MyScript);
				return;
			}
			//保存
			if (sender.ToString()=="ToolbarButton - btnSave")
			{
				Session.Add("Event","Save");
				string MyScript = "<script language=javascript>";
				// Save needs txtPrePrefix enabled. The required fields are then checked in this
				// order and the first empty one gets focus. Every failure submits the hidden frame
				// rather than the main form.
				MyScript += "if(parent.frames[\"frame_main\"].editpurchase3_main.document.all.txtPrePrefix.disabled==true)\n ";
				MyScript += " { alert('请先修改！');parent.frames[\"frame_hidden\"].editpurchase3_hidden.submit();}\n";
				MyScript += "else \n";
				MyScript += "if(parent.frames[\"frame_main\"].editpurchase3_main.document.all.txtOrderNum.value==\"\")\n ";
				MyScript += " { alert('此栏位必须填入！');parent.frames[\"frame_main\"].editpurchase3_main.document.all.txtOrderNum.focus();parent.frames[\"frame_hidden\"].editpurchase3_hidden.submit();}\n";
				MyScript += "else \n";
				MyScript += "if(parent.frames[\"frame_main\"].editpurchase3_main.document.all.txtOrderRow.value==\"\")\n ";
				MyScript += " { alert('此栏位必须填入！');parent.frames[\"frame_main\"].editpurchase3_main.document.all.txtOrderRow.focus();parent.frames[\"frame_hidden\"].editpurchase3_hidden.submit();}\n";
				MyScript += "else \n";
				MyScript += "if(parent.frames[\"frame_main\"].editpurchase3_main.document.all.txtAuditingDate.value==\"\")\n ";
				MyScript += " { alert('此栏位必须填入！');parent.frames[\"frame_main\"].editpurchase3_main.document.all.txtAuditingDate.focus();parent.frames[\"frame_hidden\"].editpurchase3_hidden.submit();}\n";
				MyScript += "else \n";
				MyScript += "if(parent.frames[\"frame_main\"].editpurchase3_main.document.all.txtProvider.value==\"\")\n ";
				MyScript += " { alert('此栏位必须填入！');parent.frames[\"frame_main\"].editpurchase3_main.document.all.txtProvider.focus();parent.frames[\"frame_hidden\"].editpurchase3_hidden.submit();}\n";
				MyScript += "else \n";
				MyScript += "if(parent.frames[\"frame_main\"].editpurchase3_main.document.all.txtCurrency.value==\"\")\n ";
				MyScript += " { alert('此栏位必须填入！');parent.frames[\"frame_main\"].editpurchase3_main.document.all.txtCurrency.focus();parent.frames[\"frame_hidden\"].editpurchase3_hidden.submit();}\n";
				MyScript += "else \n";
				MyScript += "if(parent.frames[\"frame_main\"].editpurchase3_main.document.all.txtStockQuantity.value==\"\")\n ";
				MyScript += " { alert('此栏位必须填入！');parent.frames[\"frame_main\"].editpurchase3_main.document.all.txtStockQuantity.focus();parent.frames[\"frame_hidden\"].editpurchase3_hidden.submit();}\n";
				MyScript += "else \n";
				MyScript += "{ parent.frames[\"frame_main\"].editpurchase3_main.action=\"editpurchase3_main.aspx\";parent.frames[\"frame_main\"].editpurchase3_main.submit();}\n";
				MyScript += "</script>";
				RegisterStartupScript("save1" + System.DateTime.Now.ToString(),MyScript);
			}
		}	
	}
}
