/*
 * Shows one help entry on the first request: the FileName request value selects a row from the
 * help table through a parameterized query, its title and content fill lblTitle and lblContent,
 * and a missing row yields a not-found message naming the requested file.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;//操作web.config

namespace brametra.CommonPage
{
	/// <summary>
	/// Help 的摘要说明。
	/// </summary>
	public class Help : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lblContent;
		protected System.Web.UI.WebControls.Label lblTitle;
		private SqlConnection sqlConnection1 =new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			SqlCommand cmdHelp = new SqlCommand();
			cmdHelp.Connection=sqlConnection1;

			if( !this.IsPostBack )
			{
				// A missing or empty FileName ends the load with the labels left as the markup
				// defines them.
				if(Request["FileName"]==null||Request["FileName"].ToString()=="")
					return;
				cmdHelp.CommandText="select 帮助标题,帮助内容 from 系统数据_帮助文件 where 文件名称=@FileName";
				cmdHelp.Parameters.Add(new SqlParameter("@FileName",Request["FileName"].ToString()));
				sqlConnection1.Open();
				SqlDataReader readerHelp=cmdHelp.ExecuteReader();
				if( readerHelp.Read() )
				{
					// Only the first matching row is read; title and content are assigned without
					// encoding, so markup stored in the table renders as markup.
					lblTitle.Text=readerHelp[0].ToString();
					lblContent.Text=readerHelp[1].ToString();
				}
				else
				{
					lblTitle.Text="没有找到帮助文件";
					lblContent.Text=Server.HtmlEncode(Request["FileName"].ToString())+"的帮助文件不存在！";
				}
				readerHelp.Close();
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
