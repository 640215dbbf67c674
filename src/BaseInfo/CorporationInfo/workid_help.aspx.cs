/*
 * Shows one help entry. On first load it looks up the title and content stored under the FileName
 * request value and writes them into two labels; when no row matches, it shows a not-found title
 * and message instead. With no FileName it returns at once, so the labels keep their markup
 * defaults and no query is run.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.BaseInfo.CorporationInfo
{
	/// <summary>
	/// 员工编号帮助文档
	/// </summary>
	public class workid_help : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lblContent;
		protected System.Web.UI.WebControls.Label lblTitle;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.HtmlControls.HtmlForm Form2;
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		protected System.Web.UI.HtmlControls.HtmlForm help;
	
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The connection string is set before the single Open call below.
			sqlConnection1.ConnectionString=System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			System.Data.SqlClient.SqlCommand cmdHelp=new System.Data.SqlClient.SqlCommand();
			cmdHelp.Connection=this.sqlConnection1;
			if (!this.IsPostBack)
			{		
				

				if ((Request["FileName"]==null) || (Request["FileName"].ToString()==""))
				{
					#region 如果无相关帮助文件
						
					// Returning here also skips opening the connection.
					return;
					#endregion
				}
				cmdHelp.CommandText="select 帮助标题,帮助内容 from 系统数据_帮助文件 where 文件名称=@fileName";
				cmdHelp.Parameters.Add(new System.Data.SqlClient.SqlParameter("@fileName",Request["FileName"].ToString()));
				sqlConnection1.Open();
				System.Data.SqlClient.SqlDataReader dreader=cmdHelp.ExecuteReader();
				if (dreader.Read())
				{
					this.lblTitle.Text=dreader[0].ToString();
					this.lblContent.Text=dreader[1].ToString();

				}
				else
				{
					this.lblTitle.Text="没有找到帮助文件";
					// The requested name is HTML-encoded before it is echoed back into the page.
					this.lblContent.Text=Server.HtmlEncode(Request["FileName"].ToString())+"的帮助文件不存在！";
				}
				dreader.Close();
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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
