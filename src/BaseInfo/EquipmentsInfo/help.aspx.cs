/*
 * Shows the help entry named by the FileName request value. On first load it reads the title and
 * content of the first matching help-table row into two labels, or shows a not-found title with
 * the HTML-encoded file name.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.BaseInfo.EquipmentsInfo
{
	/// <summary>
	/// help 的摘要说明。
	/// </summary>
	public class help : System.Web.UI.Page
	{
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label lblTitle;
		protected System.Web.UI.WebControls.Label lblContent;

		private void Page_Load(object sender, System.EventArgs e)
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			if(!IsPostBack)
			{
				// Postbacks, and requests with a missing or empty FileName, leave both labels
				// untouched.
				if(Request["FileName"] == null || Request["FileName"].ToString() == "")
					return ;
				//从数据库里取出帮助信息到相应控件里
				cmd.CommandText = "select 帮助标题,帮助内容 from 系统数据_帮助文件 where 文件名称=@FileName";
				// The name goes in as a SQL parameter rather than being joined into the command
				// text.
				cmd.Parameters.Add(new SqlParameter("@FileName", Request["FileName"].ToString()));
				sqlConnection1.Open();
				SqlDataReader reader = cmd.ExecuteReader();
				// Only the first row is read; any further matches are ignored.
				if(reader.Read())
				{
					lblTitle.Text = reader[0].ToString();
					lblContent.Text = reader[1].ToString();
				}
				else
				{
					lblTitle.Text = "没有找到帮助文件";
					lblContent.Text = Server.HtmlEncode(Request["FileName"].ToString()) + "的帮助文件不存在！";
				}
				reader.Close();
				sqlConnection1.Close();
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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	

	}
}
