/*
 * Shows one supplier category read-only in the main frame. On the first request with a MenuID
 * query string, it records that code as Session "MenuID" and sets Session "Event" to "SelectMenu".
 * It then submits the top frame's form so that frame shows the browse toolbar with Edit and Delete
 * enabled, and fills the two text boxes. Without MenuID, and on every postback, it returns without
 * doing anything.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace brametra.BaseInfo.CorporationInfo
{
	public class providerclass_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		protected System.Web.UI.WebControls.TextBox TxtName;
		protected System.Web.UI.WebControls.TextBox txtNumber;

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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion



		private void Page_Load(object sender, System.EventArgs e)
		{
			sqlConnection1.ConnectionString=ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                this.Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }
            if (!Page.IsPostBack)
            {
                if (Request.QueryString["MenuID"] == null || Request.QueryString["MenuID"] == "")
                {
                    return;
                }
                // Request checks the query string before its other collections, so this is the
                // MenuID just tested.
                string strMenuID = Request["MenuID"];
                Session.Add("MenuID", strMenuID);
                Session.Add("Event", "SelectMenu");

                // The top frame's Page_Load reads "SelectMenu", clears it and shows Toolbar1.
                JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].providerclass_top");
                ShowMenu();
            }
            else
            {
                return;
            }
		}

		//取得菜单信息 
		private void ShowMenu()
		{
			SqlCommand thecommand=new SqlCommand();
			thecommand.Connection=sqlConnection1;
			if(Request.QueryString["MenuID"]!=null&&Request.QueryString["MenuID"]!="")
			{
				thecommand.CommandText=" SELECT 分类编号, 分类名称   FROM 基础信息_供应商分类 where 分类编号=@MenuID";
				thecommand.Parameters.Add(new SqlParameter("@MenuID",Request.QueryString["MenuId"].ToString()));
			}
			else
			{
				thecommand.CommandText="SELECT 分类编号, 分类名称   FROM 基础信息_供应商分类";
			}

			sqlConnection1.Open();

			SqlDataReader dr=thecommand.ExecuteReader();
			// Only the first row read is shown, and the boxes stay empty when the code matches
			// nothing.
			if(dr.Read())
			{
				txtNumber.Text=dr[0].ToString();
				TxtName.Text=dr[1].ToString();
			}
			dr.Close();
			sqlConnection1.Close();
		}
	}
}
