/*
 * Adds rows to the report-file table (columns 报表文件, 报表名称 and 调用文件) from three text boxes.
 * Page_Load checks the login; when the session Copied flag is set, it prefills the boxes from the
 * selected row with a "(复制1)" suffix, then clears the flag. Every toolbar click other than Exit
 * first checks that all three boxes are filled. AddFile then checks for a duplicate report file,
 * inserts the row and logs its auto number. Save and Exit set Session["Event"] to ShowAll and
 * return "SubmitForm" to the opening window before closing.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.BaseInfo.SoftwareInfo
{
	/// <summary>
	/// Summary description for report_add_frame.
	/// </summary>
	public class report_add_frame : System.Web.UI.Page
	{
		/// <summary>
		/// One connection serves the whole page instance; each method opens it and must close it on
		/// every return path.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtReportFile;
		protected System.Web.UI.WebControls.TextBox txtReportName;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtTransferReport;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
	

		/// <summary>
		/// Returns 0 after inserting and logging, or -1 after an alert when the report file already
		/// exists or the insert throws; callers stop on -1.
		/// </summary>
		private int AddFile()
		{
			SqlCommand commandAddFile = new SqlCommand();
			commandAddFile.Connection = sqlConnection1;
			
			commandAddFile.CommandText = "select 报表文件 from 系统数据_报表文件 where 报表文件=@ReportFile";
			// All three parameters are added up front, so the same command runs the duplicate
			// check, the insert and the id lookup without rebuilding its parameters.
			commandAddFile.Parameters.Add(new SqlParameter("@ReportFile", txtReportFile.Text));
			commandAddFile.Parameters.Add(new SqlParameter("@ReportName", txtReportName.Text));
			commandAddFile.Parameters.Add(new SqlParameter("@TransferReport", txtTransferReport.Text));

			sqlConnection1.Open();

			System.Data.SqlClient.SqlDataReader dr = commandAddFile.ExecuteReader();

			// Any matching row means the report file name is already taken, so nothing is
			// inserted.
			if(dr.Read())
			{
				JSUtil.Alert(this,"报表文件已经存在，请重新输入！");
				dr.Close();
				sqlConnection1.Close();
				return -1;
			}
			
			// The reader must be closed before the same connection can run the insert.
			dr.Close();
			
		
			//add a new row to database

			commandAddFile.CommandText = "insert into 系统数据_报表文件(报表文件,报表名称,调用文件) values (@ReportFile,@ReportName,@TransferReport)";
			try
			{
				commandAddFile.ExecuteNonQuery();

			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection1.Close();
				return -1;
			}
			
			//写user_log
			commandAddFile.CommandText = "select 自动编号 from 系统数据_报表文件 where 报表文件=@ReportFile";
			// The new row's auto number is read back by report file and written to the user log;
			// if no row comes back, no log entry is made.
			dr = commandAddFile.ExecuteReader();
			if(dr.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 24,dr[0].ToString(),"增加系统数据_报表文件成功！");
			}
			dr.Close();

			sqlConnection1.Close();

			return 0;
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "") //检测用户是否登录
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			SqlCommand commandEdiIndent = new SqlCommand();

			commandEdiIndent.Connection = sqlConnection1;

			sqlConnection1.Open();

			//add file information when copy
			if(Session["Copied"] != null)
			{
				txtReportFile.Text = Session["DataGridSelection"].ToString();

				commandEdiIndent.Connection = sqlConnection1;
				commandEdiIndent.CommandText = "select 报表名称,调用文件";

				commandEdiIndent.CommandText = commandEdiIndent.CommandText +" from 系统数据_报表文件 where 报表文件=@ReportFile";
				commandEdiIndent.Parameters.Add(new SqlParameter("@ReportFile", txtReportFile.Text));

				// The parameter already holds the unsuffixed key, so the suffix appended next
				// changes only the text box and not the lookup.
				System.Data.SqlClient.SqlDataReader dr = commandEdiIndent.ExecuteReader();
				//text for copy
				txtReportFile.Text = txtReportFile.Text + "(复制1)";

				if(dr.Read())
				{

					txtReportName.Text = dr[0].ToString() + "(复制1)";
					txtTransferReport.Text = dr[1].ToString() + "(复制1)";
		
				}
				dr.Close();

			}
	
			// Removing Copied means later postbacks or openings show empty boxes unless the flag
			// is set again.
			Session.Remove("Copied");
	
			sqlConnection1.Close();

		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				Session.Add("Event","ShowAll");

				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");

				JSUtil.CloseWindow(this);

				return;
			}

		
			// These empty-field checks run for every button except Exit, so both Save and Next
			// require all three values.
			if(txtReportFile.Text == "")
			{
				JSUtil.Alert(this, "报表文件不能为空！");
				return;
			}

			if(txtReportName.Text == "")
			{
				JSUtil.Alert(this, "报表名称不能为空！");
				return;
			}

			if(txtTransferReport.Text == "")
			{
				JSUtil.Alert(this, "调用文件不能为空！");
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnSave")		
			{
				//save data

				if(AddFile() == -1)
				{
					return;
				}

				Session.Add("Event","ShowAll");

				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");

				JSUtil.CloseWindow(this);

			}
			// Next saves the row but keeps the dialog open, appending 复制1 to each box so the next
			// entry starts distinct; for example, "a.rpt" becomes "a.rpt复制1".
			if(sender.ToString() == "ToolbarButton - btnNext")		
			{
				if(AddFile() == -1)
				{
					return;
				}
				txtReportFile.Text = txtReportFile.Text + "复制1";
				txtReportName.Text = txtReportName.Text + "复制1";
				txtTransferReport.Text = txtTransferReport.Text + "复制1";
			}																	

		}
	
    }
}
