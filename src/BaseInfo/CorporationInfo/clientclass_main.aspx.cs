/*
 * Shows one customer category's code and name in the main frame. On first load with a MenuID in
 * the query string, it stores that code and a SelectMenu event in session. It then submits the top
 * frame's form so the toolbar there can react, and fills the two text boxes from the matching row.
 * Without a MenuID, nothing is loaded.
 */
namespace brametra.BaseInfo.CorporationInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class clientclass_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.TextBox TxtName;
		protected System.Data.SqlClient.SqlConnection sqlConnection1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			sqlConnection1.ConnectionString =System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End ();
				return;
			}

			if(!IsPostBack)
			{
				if(Request.QueryString["MenuID"]==null || Request.QueryString["MenuID"]=="")
					return;
				string MenuNode = Request["MenuID"];
				Session.Add("MenuID",MenuNode );
				Session.Add("Event","SelectMenu");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].clientclass_top");
				ShowMenu();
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
			sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void ShowMenu()
		{
			System.Data.SqlClient.SqlCommand Cmd = new System.Data.SqlClient.SqlCommand();
			Cmd.Connection=sqlConnection1;
			if (Request.QueryString["MenuID"]!=null && Request.QueryString["MenuID"]!="")
			{
				Cmd.CommandText="select   分类编号,分类名称 from  基础信息_客户分类 where 分类编号=@MenuID";
				// Query string keys are matched without regard to case, so "MenuId" reads the same
				// value as "MenuID".
				Cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@MenuID",Request.QueryString["MenuId"].ToString()));
			}
			else
				Cmd.CommandText="select   分类编号,分类名称 from  基础信息_客户分类";
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader myReader = Cmd.ExecuteReader();

			// Only the first row is read; a code with no matching row leaves both text boxes
			// unchanged.
			if(myReader.Read())
			{
				txtNumber.Text=myReader[0].ToString();
				TxtName.Text =myReader[1].ToString();
			}
			myReader.Close();
			sqlConnection1.Close();
		}

	}
}
