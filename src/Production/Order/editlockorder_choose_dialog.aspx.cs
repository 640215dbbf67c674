/*
 * Lets the user pick the edit mode and an order-number range for lock-order maintenance and
 * returns them through the session. Only the toolbar handler does work: Exit just closes the
 * window, and Yes checks the range, stores three strings and closes with a return value.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.Production.Order
{
	/// <summary>
	/// editlockorder_choose_dialog: 锁定订单维护的选择对话框（editlockorder_top 的“选择”打开）。
	/// 选母件或子件修改及生产订单号范围，放入 Session["strData"]（{方式, 起始单号, 结束单号}），
	/// 返回 "SubmitForm" 让 editlockorder_top 换框。
	/// </summary>
	public class editlockorder_choose_dialog : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.TextBox txtNo1;
		protected System.Web.UI.WebControls.TextBox txtNo2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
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
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnYes")
			{
				// The end number is required. The start may stay empty, and it is then passed on
				// as an empty string.
				if(txtNo2.Text.Trim()=="")
				{
					JSUtil.Alert(this,"结束生产订单号不能为空！");
					return;
				}
				// Numbers are compared as strings, so "10" sorts before "9". Equal start and end
				// numbers are allowed.
				if(txtNo1.Text.Trim()!="" && string.Compare(txtNo1.Text.Trim(),txtNo2.Text.Trim())>0)
				{
					JSUtil.Alert(this,"起始生产订单号应小于结束生产订单号！");
					return;
				}
				// The mode is passed as the selected radio item's display text, not its value.
				string[] strData=new string[]{RadioButtonList1.SelectedItem.Text.Trim(),txtNo1.Text.Trim(),txtNo2.Text.Trim()};
				Session["strData"]=strData;
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}
	}
}
