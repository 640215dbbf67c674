/*
 * After a login check on Session["uid"], the toolbar handles two buttons. The exit button closes
 * the window. The OK button joins the texts of the ticked checkboxes into a comma list and stores
 * it in Session["OKOKGXFL"]. It then sets the window's return value to "SubmitForm" and closes.
 * With nothing ticked, it alerts the user and keeps the window open.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// txtGXFL_frame 的摘要说明.
	/// </summary>
	public class txtGXFL_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.CheckBox CheckBoxM;
		protected System.Web.UI.WebControls.CheckBox CheckBoxP;
		protected System.Web.UI.WebControls.CheckBox CheckBoxS;
		protected System.Web.UI.WebControls.Panel 笑嘻嘻学习;
		protected System.Web.UI.WebControls.Label Label1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断是否有登录如果没有登录就退回到登录页面
			if(Session["uid"]==null|| Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			// Buttons are told apart by the sender's ToString text, which ends with the button ID.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow (this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				string s="";
				// The order is always S, P, M, regardless of the order the boxes were ticked.
				if(CheckBoxS.Checked)
				{
					s=s+ "," +CheckBoxS.Text.ToString();
				}
				if(CheckBoxP.Checked)
				{
					s=s+ "," +CheckBoxP.Text.ToString();
				}
				if(CheckBoxM.Checked)
				{
					s=s+ "," +CheckBoxM.Text.ToString();
				}
				if(s=="")
				{
					JSUtil.Alert(this,"您还没有选择工序分类!");
					return;
				}
				// Removes the leading comma: ",a,c" becomes "a,c". The empty case has already
				// returned, so s is never shorter than two characters here.
				s=s.Substring(1,s.Length-1);
				// Both branches leave s in Session["OKOKGXFL"], replacing any earlier value.
				if(Session["OKOKGXFL"]!=null)
				{
					Session["OKOKGXFL"]=s;
				}
				else
				{
					Session.Add("OKOKGXFL",s);
				}
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);

			}
		}
	}
}
