/*
 * Edits the title and content of one help record, keyed by the first file name in Session
 * "DataGridSelection". The first load reads the record and turns stored &nbsp; and <br> back into
 * spaces and line breaks; Save validates the title, then UpdateHelp converts them again, updates
 * the row by file name and logs its auto-number. Save and exit both set Session "Event" to
 * "ShowAll" for the list page; only save also sets window.returnValue.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using DataTransformService;

namespace brametra.BaseInfo.UserManage
{
	/// <summary>
	/// 修改帮助窗口逻辑代码
	/// </summary>
	public class sys_help_edit_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.TextBox txtHelpContent;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtHelpTitle;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtFileName;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label4;

		/// <summary>
		/// Returns -1 after an alert when the update throws and 0 otherwise; both commands share
		/// the connection opened at the start and closed on either exit.
		/// </summary>
		private int UpdateHelp()
		{
			SqlCommand sqlcmd = new SqlCommand();
			
			sqlConnection1.Open();
			sqlcmd.Connection = sqlConnection1;
            txtHelpContent.Text = txtHelpContent.Text.Replace(" ","&nbsp;");
            txtHelpContent.Text = txtHelpContent.Text.Replace("\r\n","<br>");
							
			// The file name is the only key in the WHERE clause; when no row matches, nothing is
			// updated, no error is raised and the following lookup finds no row, so nothing is
			// logged.
			sqlcmd.CommandText = "update 系统数据_帮助文件 set 帮助标题='" + txtHelpTitle.Text.Replace("'","''")
				+ "',帮助内容='" + txtHelpContent.Text.Replace("'","''") + "' where 文件名称='" + txtFileName.Text.Replace("'","''") + "'";
			try
			{
				sqlcmd.ExecuteNonQuery();
			}
			catch(Exception ee)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + ee.Message);
				sqlConnection1.Close();
				return -1;
			}
            sqlcmd.CommandText = "select 自动编号 from 系统数据_帮助文件 where 文件名称=@FileName";
            // Added only here because the update above embeds its values as quoted literals rather
            // than parameters.
            sqlcmd.Parameters.Add(new SqlParameter("@FileName",txtFileName.Text));
            SqlDataReader sqldreader = sqlcmd.ExecuteReader();
            if(sqldreader.Read())
            {
                DBUtil.WriteLog(Session["uid"].ToString(),
                    Request.UserHostAddress,
                    8,sqldreader[0].ToString(),"更新帮助文件成功！");
            }
            sqldreader.Close();
            sqlConnection1.Close();
			return 0;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			SqlCommand sqlcmd = new SqlCommand();

			if(!IsPostBack)
			{
				// Only a missing selection is caught; with several names selected, only the first
				// one is loaded.
				if(Session["DataGridSelection"] == null)
 				{
					JSUtil.Alert(this,"没有选定要修改的帮助！");
					JSUtil.CloseWindow(this);
					return;
				}
				// The file name box carries the key that UpdateHelp later uses in its WHERE
				// clause.
				txtFileName.Text = ((string [])Session["DataGridSelection"])[0];
				sqlcmd.Connection = sqlConnection1;
				sqlcmd.CommandText = "select 帮助标题,帮助内容 from 系统数据_帮助文件 where 文件名称=@FileName";
				sqlcmd.Parameters.Add(new SqlParameter("@FileName",txtFileName.Text));
				sqlConnection1.Open();
				SqlDataReader sqldreader = sqlcmd.ExecuteReader();
				if(sqldreader.Read())
				{
					txtHelpTitle.Text = sqldreader[0].ToString();
					txtHelpContent.Text = sqldreader[1].ToString();
                    txtHelpContent.Text = txtHelpContent.Text.Replace("&nbsp;"," ");
                    txtHelpContent.Text = txtHelpContent.Text.Replace("<br>","\r\n");
				}
				sqldreader.Close();
				sqlConnection1.Close();
			}
		}

		#region InitializeComponent
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				Session.Add("Event","ShowAll");
				JSUtil.CloseWindow(this);
				return;
			}
			// The alert text comes from a numbered message lookup.
			if(txtHelpTitle.Text == "")
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1409));
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnSave")
			{
				if(UpdateHelp() == -1)
					return;
				Session.Add("Event","ShowAll");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}
	}
}
