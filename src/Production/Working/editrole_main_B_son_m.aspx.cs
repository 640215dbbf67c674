/*
 * Checks login, then fills seven text boxes from a string array that another page places in
 * Session["infor_to_Button"].
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Production.Working
{
	/// <summary>
	/// editrole_main_B_son_m 的摘要说明。
	/// </summary>
	public class editrole_main_B_son_m : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected System.Web.UI.WebControls.TextBox TextBox6;
		protected System.Web.UI.WebControls.TextBox TextBox7;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests without a logged-in user id are sent to the login page.
			if(Session["uid"] == null || Session["uid"].ToString() == "")  
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!IsPostBack)
			{
				// On first load only, the first three elements of Session["number"] are copied
				// into a local array and the entry is removed, so it is consumed once.
				if(Session["number"]!=null && Session["number"].ToString()!="" )
				{
					string[] conditionLevel={((string[])Session["number"])[0],((string[])Session["number"])[1],((string[])Session["number"])[2]};
					Session.Remove("number");
				}
			}
			//子窗口返回的值保存 记住：返回数组查看用户手册说明文件
			if( Session["infor_to_Button"]!=null )
			{
				// Runs on every request, postbacks included, while Session["infor_to_Button"]
				// exists. The entry is not removed here, so elements 0 to 6 overwrite TextBox1 to
				// TextBox7 each time, and the array must hold at least seven elements.
				TextBox1.Text=((string[])Session["infor_to_Button"])[0].ToString();
				TextBox2.Text=((string[])Session["infor_to_Button"])[1].ToString();
				TextBox3.Text=((string[])Session["infor_to_Button"])[2].ToString();
				TextBox4.Text=((string[])Session["infor_to_Button"])[3].ToString();
				TextBox5.Text=((string[])Session["infor_to_Button"])[4].ToString();
				TextBox6.Text=((string[])Session["infor_to_Button"])[5].ToString();
				TextBox7.Text=((string[])Session["infor_to_Button"])[6].ToString();
			}
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}

		/// <summary>
		/// The three parameters are not read; the method passes strSQL and a table name to
		/// DBZenberia.ExecuteSelectCommand and does nothing with the result.
		/// </summary>
		private void DataGridPro_Init(string str1,string str2,string str3)
		{
			string strSQL="";
			DBZenberia DBZenberia = new DBZenberia();
			DBZenberia.ExecuteSelectCommand(strSQL,"物料档案_基本档案");
		}
	}
}
