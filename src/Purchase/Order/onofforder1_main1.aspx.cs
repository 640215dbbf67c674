/*
 * Shows one order's header in three text boxes when the left frame posts its number as leftkey.
 * After the login check, Observer runs a stored procedure with that number and copies the first
 * three columns of the first row into the boxes named by the Box enum, in enum order.
 */
namespace brametra.Purchase.Order
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		onofforder1_main1 的摘要说明。
	/// </summary>
	public class onofforder1_main1 : System.Web.UI.Page
	{
		private SqlConnection sqlConnection1 = new SqlConnection( System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] );
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtProviderShort;
		protected System.Web.UI.WebControls.TextBox txtProvider;
		protected System.Web.UI.WebControls.TextBox txtOrdernum;
		protected System.Web.UI.WebControls.Label Label3;

		private void Observer(string strs1)
		{
			SqlCommand SP=new SqlCommand("CG_onofforder1_main1_show",this.sqlConnection1);
			SP.CommandType=CommandType.StoredProcedure;
			
			SP.Parameters.Add("@ordernum1",SqlDbType.NVarChar,9);
			
			SP.Parameters["@ordernum1"].Value=strs1;

			SP.Connection.Open();
			SqlDataReader theReader = SP.ExecuteReader();

			if(theReader.Read())
			{
				// Box.GetName turns index i into a member name that must equal a text box id:
				// column 0 goes to txtOrdernum, 1 to txtProvider and 2 to txtProviderShort. With
				// no row returned, the boxes keep their text.
				for(int i = 0;i<3;i++)
				{
					((TextBox)this.Page.FindControl(Box.GetName(typeof(Box),i))).Text = theReader.GetValue(i).ToString();
				}
			}

			theReader.Close();

			SP.Connection.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{			
			if(Session["uid"]==null || Session["uid"].ToString()=="" )
			{
				this.Response.Redirect(this.Request.ApplicationPath  + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Without leftkey the page only renders its boxes; the key is trimmed first.
			if(Request.QueryString["leftkey"]!=null)
			{
				Observer(Request.QueryString["leftkey"].ToString().Trim());
			}
			
		}
		/// <summary>
		/// Member order fixes which column fills which box, so reordering members or renaming a
		/// text box breaks the mapping.
		/// </summary>
		private enum Box
		{
			txtOrdernum,
			txtProvider,
			txtProviderShort
		};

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
