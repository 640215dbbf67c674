/*
 * Shows one department's fields in the main frame, for the code in the MenuID query string. On the
 * first load it also stores that code in Session["MenuID"], sets the event "SelectMenu" and
 * resubmits the top frame, so that frame knows which code is selected. Postbacks do nothing.
 */
namespace brametra.BaseInfo.CorporationInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient ;
	using System.Configuration;

	/// <summary>
	///		unit_main 的摘要说明。
	/// </summary>
	public class unit_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox TxtNumber;
		protected System.Data.SqlClient.SqlConnection sqlConnection1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			sqlConnection1.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

			if (Session["uid"] == null ||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
			}
			else
			{
				if (!this.IsPostBack)
				{
					// Without a MenuID nothing is shown or sent to the top frame.
					if(Request.QueryString["MenuID"] == null || Request.QueryString["MenuID"] == "") 
					{

						return ;
					}
					string menuID=Request["MenuID"] ;
					//编辑菜单后，需要show的菜单ID赋值给session
					Session.Add("MenuID", menuID);
					Session.Add("Event","SelectMenu") ;
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].unit_top");
					ShowMenu();
				}
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// 必需的设计器支持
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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		#region 显示菜单
		/// <summary>
		/// Copies the first returned row into the boxes in column order; if nothing matches, the
		/// boxes stay empty. Page_Load calls it only when MenuID is present, so the where clause
		/// always applies there.
		/// </summary>
		private void ShowMenu()
		{
			
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			if(Request.QueryString["MenuID"] != null && Request.QueryString["MenuID"] != "")
			{
				cmd.CommandText = "select  部门编号,部门名称,负责人,电话,地址,备注 from  基础信息_部门编号 where 部门编号=@MenuID";
				cmd.Parameters.Add(new SqlParameter("@MenuID",Request.QueryString["MenuId"].ToString()));
			}
			else
				cmd.CommandText = "select  部门编号,部门名称,负责人,电话,地址,备注 from  基础信息_部门编号";
			
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			if(dr.Read())
			{
				TxtNumber.Text = dr[0].ToString() ;
				TextBox1.Text = dr[1].ToString() ;
				TextBox2.Text = dr[2].ToString() ;
				TextBox3.Text = dr[3].ToString() ;
				TextBox4.Text = dr[4].ToString() ;
				TextBox5.Text = dr[5].ToString() ;
			}
			dr.Close();
			sqlConnection1.Close();
		}
		#endregion
	}
}
