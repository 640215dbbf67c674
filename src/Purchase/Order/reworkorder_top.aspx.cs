/*
 * Toolbar for deleting purchase orders: Exit closes the parent window, Delete stores
 * Session["Event"] = "Delete" and sends a confirmation script, and Help looks for the reworkorder
 * help. The script runs in the browser after the postback. It reads SelectData from the left frame
 * and submits that frame on confirmation; otherwise it submits the hidden frame.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.Purchase.Order
{
	/// <summary>
	/// reworkorder_top 的摘要说明：采购订单删除/重工的工具栏。
	/// 删除：左边选中的订单号在 reworkorder_left 的 SelectData 中，确认后以 Session["Event"] = "Delete" 提交左边，
	/// 由它删除；没有选中或不确认时提交 reworkorder_hidden，清掉 Event。
	/// </summary>
	public class reworkorder_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Clearing Event on first load keeps a leftover value from triggering a delete in the
			// left frame.
			if(!IsPostBack)
				Session["Event"]=null;
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The sender's ToString text identifies the clicked button, e.g. "ToolbarButton -
			// btnExit".
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				Session.Add("Event","Delete");
				string executescript="<script language=javascript>";
				executescript+="var strs=parent.frames[\"frame_left\"].reworkorder_left.document.all.SelectData.value;\n";
				executescript+="if(strs==\"\")\n";
				executescript+="{  alert('请选择您要删除的记录！');parent.frames[\"frame_hidden\"].reworkorder_hidden.submit();}\n";
				// The confirm text lists the selected order numbers exactly as SelectData holds
				// them.
				executescript+="else if(window.confirm(\"您确认删除:\\n   采购订单号=\"+strs+\"\\n的资料吗？\")==true)\n";
				executescript+="{  parent.frames[\"frame_left\"].reworkorder_left.action=\"reworkorder_left.aspx\";\n";
				executescript+="   parent.frames[\"frame_left\"].reworkorder_left.submit();}\n";
				executescript+="else\n";
				executescript+="{  parent.frames[\"frame_hidden\"].reworkorder_hidden.submit();}\n";
				executescript+="</script>";
				// RegisterStartupScript ignores a key already registered on the page, so the time
				// in the key keeps each registration distinct.
				RegisterStartupScript("delete1"+DateTime.Now.ToString(),executescript);
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is looked up in order: a static file under help, then a database entry
				// shown through CommonPage/Help.aspx, otherwise message 1400.
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Purchase\\Order\\reworkorder.htm"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Purchase/Order/reworkorder.htm",250);
				else if(DBUtil.IsHelpExists("Purchase/Order/reworkorder.aspx"))
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Purchase/Order/reworkorder.aspx",250);
				else
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
			}
		}
	}
}
