using System;



namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	/// equipments 的摘要说明。
	/// </summary>
	public class equipments : System.Web.UI.Page
	{
		

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Only a logged-in user can see this page; without "uid" it redirects to login.
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
			
				//关闭该输出流。所有在此时刻之后进行的输出，都会被忽略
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
