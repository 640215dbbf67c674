/*
 * Login page. Page_Load sends a client script that either offers to open the installer location
 * held in system parameter 236 and then navigates the top window away, or calls startLogin(). The
 * button handler checks both fields and verifies the account through AccountVerifyLogin. It then
 * stores the trimmed account in Session["uid"] and issues a non-persistent forms cookie.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Net.Sockets;
namespace brametra
{
	public class Login : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtUserID;
		protected System.Web.UI.WebControls.TextBox txtPassword;
		protected System.Web.UI.WebControls.Button btnLogin;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			PromptDownloadIE();
		}

		#region 提示用户安装较新的浏览器IE
		private void PromptDownloadIE()
		{
			DatabaseCenter_Brametra  db=new DatabaseCenter_Brametra();
			db.ExecuteSelectCommand("SELECT 设置值 FROM [系统数据_参数规则] WHERE (参数编号 = 236)" ,"IELocation");
			
			string strJs="";
			// Any browser that reports a major version below 6 gets the install prompt.
			if(Request.Browser.MajorVersion<6)
			{
				strJs=strJs+"	var bConfirmed=window.confirm('您正在使用的浏览器不是IE 6.0或更高版本，现在开始安装IE 6.0吗？');\n";
				strJs=strJs+"	if (bConfirmed){\n";
                // Backslashes are doubled so that a path keeps them inside the JavaScript string
                // literal.
                strJs=strJs+"		window.open('" +db.theDataSet.Tables["IELocation"].Rows[0][0].ToString().Replace("\\","\\\\")+"');\n";
				strJs=strJs+"	}\n";
				strJs=strJs+"	window.top.location='http://www.vendor.example'\n";
				JSUtil.ExecuteBlock(this,strJs);
			}else
			{
				strJs="startLogin();\n";
				JSUtil.ExecuteBlock(this,strJs);
			}
		}

		#endregion
		#region 登录：核对帐号口令，记下当前用户
		private void btnLogin_Click(object sender, System.EventArgs e)
		{
			// Only the account is trimmed; the password is checked exactly as typed.
			if(txtUserID.Text.Trim()=="" || txtPassword.Text=="")
			{
				JSUtil.Alert(this,"请输入帐号和口令！");
				return;
			}
			if(!new ZenberiaDataBase().AccountVerifyLogin(txtUserID.Text.Trim(),txtPassword.Text))
			{
				JSUtil.Alert(this,"帐号或口令不正确，请重新输入！");
				return;
			}
			// Both the session value and the cookie are needed, because
			// Application_AcquireRequestState signs out authenticated requests that lack
			// Session["uid"].
			Session["uid"]=txtUserID.Text.Trim();
			System.Web.Security.FormsAuthentication.SetAuthCookie(txtUserID.Text.Trim(),false);
			Response.Redirect("Default.aspx");
		}
		#endregion
		#region Web Form Designer generated code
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
			this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
