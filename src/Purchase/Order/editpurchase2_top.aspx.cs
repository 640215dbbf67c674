/*
 * Handles the toolbar frame: each button click posts back here and is routed by the sender's
 * string form. Most actions reply with client script that works on the other frames (frame_main,
 * frame_hidden, frame_left). Edit, Save and GiveUp first store their name in Session["Event"], and
 * then the main frame's form is posted to editpurchase2_main.aspx. The Edit and Save field checks
 * run in the browser, because those fields live in another frame's document.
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
	/// 储备件订货统计--工具条
	/// </summary>
	public class editpurchase2_top : System.Web.UI.Page
	{
		#region 自动产生变量
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		#endregion

		/// <summary>
		/// Runs on every request, so the mouse handlers are present however the page was reached.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//脚本
			//动作：当鼠标进入到工具条上时，隐藏框架下方的菜单
			Toolbar1.Attributes.Add("OnMouseMove","myMouse1()");     
			Toolbar1.Attributes.Add("OnMouseEnter","myMouse1()"); 
			Toolbar1.Attributes.Add("OnMouseDown","myMouse1()");
			//动作：当鼠标离开工具条时，显示框架下方的菜单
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Each branch matches the exact text "ToolbarButton - " plus a button id; a click whose
		/// sender matches none of them does nothing.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//动作：退出
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			//动作:查询
			if(sender.ToString()=="ToolbarButton - btnQuery")										
			{
				// Opens editpurchase2_query.aspx as a 340 by 240 dialog and passes the left
				// frame's form expression to JSUtil.OpenDialog.
				JSUtil.OpenDialog(this,"editpurchase2_query.aspx",340,240,"parent.frames[\"frame_left\"].editpurchase2_left");
				return;
			}
			//动作:帮助
			if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help falls through three sources in order: first a static page under
				// help/Purchase/Order in the application folder, then a database entry checked by
				// DBUtil.IsHelpExists and shown through CommonPage/Help.aspx, and last a message
				// from ZenberiaDataBase.Info.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Purchase\\Order\\editpurchase2.htm"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Purchase/Order/editpurchase2.htm",250);
				else if(DBUtil.IsHelpExists("Purchase/Order/editpurchase2.aspx"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath.ToString()+"/CommonPage/Help.aspx?FileName=Purchase/Order/editpurchase2.aspx",250);
					
				else
				{
					ZenberiaDataBase hDB=new ZenberiaDataBase();
					JSUtil.Alert(this,hDB.Info(1400));
				}
				return;
			}

			//动作:放弃
			if(sender.ToString()=="ToolbarButton - btnGiveUp")
			{
				// The session write finishes on the server before this script reaches the browser,
				// so the main frame is posted only after Event is set.
				Session.Add("Event","GiveUp");
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].editpurchase2_main.action=\"editpurchase2_main.aspx\";");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editpurchase2_main");
                return;
			}

			//动作:修改
			if(sender.ToString()=="ToolbarButton - btnEdit")
			{
				// Event is set before the client checks run, so it stays set even when a check
				// stops the edit and only the hidden frame is submitted.
				Session.Add("Event","Edit");				
				string strScript;
				strScript="<script language=javascript>";
				// An enabled txtPrePrefix means the main frame is already in edit mode; an empty
				// txtMaterialNum means no record was picked.
				strScript+="if(parent.frames[\"frame_main\"].editpurchase2_main.document.all.txtPrePrefix.disabled==false)\n ";
				strScript+=" {   alert('已经在修改状态！');parent.frames[\"frame_hidden\"].editpurchase2_hidden.submit();}\n";
				strScript+="else \n";
				strScript+="if(parent.frames[\"frame_main\"].editpurchase2_main.document.all.txtMaterialNum.value=='')\n ";
				strScript+=" {   alert('请选择您要修改的记录！');parent.frames[\"frame_hidden\"].editpurchase2_hidden.submit();}\n";
				strScript+="else \n";
				strScript+=" {  parent.frames[\"frame_main\"].editpurchase2_main.action=\"editpurchase2_main.aspx\";\n ";
				strScript+="   parent.frames[\"frame_main\"].editpurchase2_main.submit();}\n";
				strScript+="</script>";
				this.RegisterStartupScript("edit1"+System.DateTime.Now.ToString(),strScript);
				return;
			}
			//动作:保存
			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				Session.Add("Event","Save");
				//动作：检查栏位是否有空白并返回，要一一检查
				string strScript;
				strScript="<script language=javascript>";
				// This is the edit check turned around: a disabled txtPrePrefix means editing has
				// not started, so saving is refused.
				strScript+="if(parent.frames[\"frame_main\"].editpurchase2_main.document.all.txtPrePrefix.disabled==true)\n ";
				strScript+=" { alert('请先修改！');parent.frames[\"frame_hidden\"].editpurchase2_hidden.submit();}\n";
				strScript+="else \n";
				// The else-if chain stops at the first empty field, checked in the order OrderNum,
				// OrderRow, AuditingDate, Provider, Currency, StockQuantity. That field gets focus
				// and only the hidden frame is submitted, so the main form is posted only when all
				// six fields are filled.
				strScript+="if(parent.frames[\"frame_main\"].editpurchase2_main.document.all.txtOrderNum.value==\"\")\n ";
				strScript+=" { alert('此栏位必须填入！');parent.frames[\"frame_main\"].editpurchase2_main.document.all.txtOrderNum.focus();parent.frames[\"frame_hidden\"].editpurchase2_hidden.submit();}\n";
				strScript+="else \n";
				strScript+="if(parent.frames[\"frame_main\"].editpurchase2_main.document.all.txtOrderRow.value==\"\")\n ";
				strScript+=" { alert('此栏位必须填入！');parent.frames[\"frame_main\"].editpurchase2_main.document.all.txtOrderRow.focus();parent.frames[\"frame_hidden\"].editpurchase2_hidden.submit();}\n";
				strScript+="else \n";
				strScript+="if(parent.frames[\"frame_main\"].editpurchase2_main.document.all.txtAuditingDate.value==\"\")\n ";
				strScript+=" { alert('此栏位必须填入！');parent.frames[\"frame_main\"].editpurchase2_main.document.all.txtAuditingDate.focus();parent.frames[\"frame_hidden\"].editpurchase2_hidden.submit();}\n";
				strScript+="else \n";
				strScript+="if(parent.frames[\"frame_main\"].editpurchase2_main.document.all.txtProvider.value==\"\")\n ";
				strScript+=" { alert('此栏位必须填入！');parent.frames[\"frame_main\"].editpurchase2_main.document.all.txtProvider.focus();parent.frames[\"frame_hidden\"].editpurchase2_hidden.submit();}\n";
                strScript+="else \n";
				strScript+="if(parent.frames[\"frame_main\"].editpurchase2_main.document.all.txtCurrency.value==\"\")\n ";
				strScript+=" { alert('此栏位必须填入！');parent.frames[\"frame_main\"].editpurchase2_main.document.all.txtCurrency.focus();parent.frames[\"frame_hidden\"].editpurchase2_hidden.submit();}\n";
				strScript+="else \n";
				strScript+="if(parent.frames[\"frame_main\"].editpurchase2_main.document.all.txtStockQuantity.value==\"\")\n ";
				strScript+=" { alert('此栏位必须填入！');parent.frames[\"frame_main\"].editpurchase2_main.document.all.txtStockQuantity.focus();parent.frames[\"frame_hidden\"].editpurchase2_hidden.submit();}\n";
				strScript+="else \n";
				strScript+="{ parent.frames[\"frame_main\"].editpurchase2_main.action=\"editpurchase2_main.aspx\";parent.frames[\"frame_main\"].editpurchase2_main.submit();}\n";
				strScript+="</script>";
				this.RegisterStartupScript("save1"+System.DateTime.Now.ToString(),strScript);
				return;
			}
		}
	}
}
