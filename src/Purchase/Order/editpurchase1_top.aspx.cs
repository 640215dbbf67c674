/*
 * Serves the toolbar frame of the purchase edit screen. Toolbar1_ButtonClick picks an action by
 * comparing the sender's text. Exit closes the window, Query opens the criteria dialog, and Help
 * opens a help page or shows a message. Give up, Edit and Save each record the action in
 * Session["Event"], then emit script that works on the form in the main frame; Edit and Save first
 * check that form's state in the browser.
 */
namespace brametra.Purchase.Order
{
	using System;
	using System.IO; 
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	/// Summary description for editpurchase1_top.
	/// </summary>
	public class editpurchase1_top : System.Web.UI.Page
	{	
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// These handlers are added on every load, postbacks included.
			Toolbar1.Attributes.Add("OnMouseMove", "myMouse1()");
			Toolbar1.Attributes.Add("OnMouseEnter", "myMouse1()");
			Toolbar1.Attributes.Add("OnMouseDown", "myMouse1()");
			Toolbar1.Attributes.Add("OnMouseOut", "myMouse2()");
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Each branch is chosen by the sender's text in the form "ToolbarButton - &lt;id&gt;", so
		/// renaming a button id in the markup makes its branch stop matching without any error.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
	
			if (sender.ToString()=="ToolbarButton - btnQuery")
			{
				// Opens editpurchase1_query.aspx as a 340 by 240 dialog and passes the left-frame
				// form reference as the last argument.
				JSUtil.OpenDialog(this,"editpurchase1_query.aspx", 340,240,"parent.frames[\"frame_left\"].editpurchase1_left");
				return;
			}

			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// A static help file under the application's help folder is tried first. Otherwise
				// Help.aspx is used if DBUtil finds a help entry for this page; if not, message
				// 1400 from ZenberiaDataBase is shown.
				if (File.Exists(this.Server.MapPath(Request.ApplicationPath)+"\\help\\Purchase\\Order\\editpurchase1.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/Purchase/Order/editpurchase1.htm", 250);
					return;   
				}
				else
				{
					if(DBUtil.IsHelpExists("Purchase/Order/editpurchase1.aspx"))
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Purchase/Order/editpurchase1.aspx",250);
						return;
					}
					else
					{
						ZenberiaDataBase hexiedb1 = new ZenberiaDataBase();
						JSUtil.Alert(this,hexiedb1.Info(1400));
						return;
					}
				}								
		
			}

			// Session["Event"] is set on the server before the main-frame form is pointed back at
			// editpurchase1_main.aspx and submitted.
			if (sender.ToString() =="ToolbarButton - btnGiveUp")
			{			
				Session.Add("Event","GiveUp");
				JSUtil.ExecuteStartup(this, "parent.frames[\"frame_main\"].editpurchase1_main.action=\"editpurchase1_main.aspx\";");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].editpurchase1_main");				
				return;
			}
			// Session["Event"] is set to Edit before the client checks run, whichever branch they
			// take. An enabled txtPrePrefix means edit mode is already on, and an empty
			// txtMaterialNum means no record is selected; both paths alert and submit the hidden
			// frame. Otherwise the main form is submitted.
			if (sender.ToString()=="ToolbarButton - btnEdit")
			{
				Session.Add("Event","Edit");
				string strscript ="<script language=javascript>";				
				strscript =strscript + "if(parent.frames[\"frame_main\"].editpurchase1_main.document.all.txtPrePrefix.disabled==false)\n ";
				strscript =strscript + " {   alert('已经在修改状态！');parent.frames[\"frame_hidden\"].editpurchase1_hidden.submit();}\n";
				strscript =strscript + "else \n";
				strscript =strscript + "if(parent.frames[\"frame_main\"].editpurchase1_main.document.all.txtMaterialNum.value=='')\n ";
				strscript =strscript + " {   alert('请选择您要修改的记录！');parent.frames[\"frame_hidden\"].editpurchase1_hidden.submit();}\n";
				strscript =strscript + "else \n";
				strscript =strscript + " {  parent.frames[\"frame_main\"].editpurchase1_main.action=\"editpurchase1_main.aspx\";\n ";
				strscript =strscript + "   parent.frames[\"frame_main\"].editpurchase1_main.submit();}\n";
				strscript =strscript + "</script>";

				// The key includes the current time, so registering this script again does not hit
				// an existing key.
				RegisterStartupScript("edit1"+DateTime.Now.ToString(), strscript);				
				return;
			}

			// Save needs edit mode, meaning txtPrePrefix is enabled. It then requires txtOrderNum,
			// txtOrderRow, txtAuditingDate, txtProvider, txtCurrency and txtStockQuantity in that
			// order; the first empty one gets an alert and focus, and the hidden frame is
			// submitted instead.
			if (sender.ToString()=="ToolbarButton - btnSave")
			{
				Session.Add("Event","Save");
				string strscript ="<script language=javascript>";				
				strscript =strscript + "if(parent.frames[\"frame_main\"].editpurchase1_main.document.all.txtPrePrefix.disabled==true)\n ";
				strscript =strscript + " { alert('请先修改！');parent.frames[\"frame_hidden\"].editpurchase1_hidden.submit();}\n";
				strscript =strscript + "else \n";
				strscript =strscript + "if(parent.frames[\"frame_main\"].editpurchase1_main.document.all.txtOrderNum.value==\"\")\n ";
				strscript =strscript + " { alert('此栏位必须填入！');parent.frames[\"frame_main\"].editpurchase1_main.document.all.txtOrderNum.focus();parent.frames[\"frame_hidden\"].editpurchase1_hidden.submit();}\n";
				strscript =strscript + "else \n";
				strscript =strscript + "if(parent.frames[\"frame_main\"].editpurchase1_main.document.all.txtOrderRow.value==\"\")\n ";
				strscript =strscript + " { alert('此栏位必须填入！');parent.frames[\"frame_main\"].editpurchase1_main.document.all.txtOrderRow.focus();parent.frames[\"frame_hidden\"].editpurchase1_hidden.submit();}\n";
				strscript =strscript + "else \n";
				strscript =strscript + "if(parent.frames[\"frame_main\"].editpurchase1_main.document.all.txtAuditingDate.value==\"\")\n ";
				strscript =strscript + " { alert('此栏位必须填入！');parent.frames[\"frame_main\"].editpurchase1_main.document.all.txtAuditingDate.focus();parent.frames[\"frame_hidden\"].editpurchase1_hidden.submit();}\n";
				strscript =strscript + "else \n";
				strscript =strscript + "if(parent.frames[\"frame_main\"].editpurchase1_main.document.all.txtProvider.value==\"\")\n ";
				strscript =strscript + " { alert('此栏位必须填入！');parent.frames[\"frame_main\"].editpurchase1_main.document.all.txtProvider.focus();parent.frames[\"frame_hidden\"].editpurchase1_hidden.submit();}\n";
				strscript =strscript + "else \n";
				strscript =strscript + "if(parent.frames[\"frame_main\"].editpurchase1_main.document.all.txtCurrency.value==\"\")\n ";
				strscript =strscript + " { alert('此栏位必须填入！');parent.frames[\"frame_main\"].editpurchase1_main.document.all.txtCurrency.focus();parent.frames[\"frame_hidden\"].editpurchase1_hidden.submit();}\n";
				strscript =strscript + "else \n";
				strscript =strscript + "if(parent.frames[\"frame_main\"].editpurchase1_main.document.all.txtStockQuantity.value==\"\")\n ";
				strscript =strscript + " { alert('此栏位必须填入！');parent.frames[\"frame_main\"].editpurchase1_main.document.all.txtStockQuantity.focus();parent.frames[\"frame_hidden\"].editpurchase1_hidden.submit();}\n";
				strscript =strscript + "else \n";
				strscript =strscript + "{ parent.frames[\"frame_main\"].editpurchase1_main.action=\"editpurchase1_main.aspx\";parent.frames[\"frame_main\"].editpurchase1_main.submit();}\n";
				strscript =strscript + "</script>";

				RegisterStartupScript("save1"+DateTime.Now.ToString(), strscript);
		
			}
		}

	}
}
