/*
 * Adds a record to 系统数据_管理知识 from the title and content boxes. Page_Load checks the login, and
 * when Session "Copied" is set it prefills both boxes from the selected record with a 复制1 mark.
 * Toolbar clicks require a title, then AddInfo inserts and logs. Save closes the dialog returning
 * "SubmitForm" to the opener, while Next stays open for another entry.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.SoftwareInfo
{
	/// <summary>
	/// lore_add_frame 的摘要说明。
	/// </summary>
	public class lore_add_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtTitle;
		protected System.Web.UI.WebControls.TextBox txtContent;

		// SQLServer数据库连接对象
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);


		// 增加管理知识信息
		private int AddInfo()
		{
			// Returns 0 on success and -1 after a failed insert. On failure the alert is already
			// shown and the connection closed, so callers just stop.
			System.Data.SqlClient.SqlCommand objCommand = new System.Data.SqlClient.SqlCommand();

			objCommand.Connection = sqlConnection1;

			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader dr;


			// 增加新记录
			objCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Title", txtTitle.Text));
			objCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Content", txtContent.Text));
			objCommand.CommandText = "insert into 系统数据_管理知识(知识标题,知识内容) values (@Title,@Content)";
			try
			{
				objCommand.ExecuteNonQuery();
			}
			catch(System.Exception ep)
			{	
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + ep.Message );

				sqlConnection1.Close();
				return -1;
			}

			// 记录日志
			objCommand.CommandText = "select 自动编号 from 系统数据_管理知识 where 知识标题=@Title";
			// The new row's 自动编号 is found again by title through the still-bound @Title parameter;
			// when several rows share the title, the first one read is the one logged.
			dr = objCommand.ExecuteReader();
			if ( dr.Read() )
			{
				DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 23, dr[0].ToString() , "增加管理知识文件成功！");
			}

			dr.Close();
			

			sqlConnection1.Close();

			return 0;
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			// 检查用户登录合法性
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// The connection is opened on every load, including postbacks, and closed at the end
			// whether or not a copy was made.
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
			
			cmd.Connection = sqlConnection1;

			sqlConnection1.Open();

			// Copy mode reads the selected 知识编号 and appends (复制1) to both fields, so title "X"
			// becomes "X(复制1)".
			if ( Session["Copied"] != null )
			{
				//此处为复制
				string strid = Session["DataGridSelection"].ToString();

				cmd.Connection = sqlConnection1;
				cmd.CommandText = "select 知识标题,知识内容";
		
				cmd.CommandText = cmd.CommandText + " from 系统数据_管理知识 where 知识编号=@ID";
				cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ID", strid));

				System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();

				if ( dr.Read() )
				{
					txtTitle.Text = dr[0].ToString() + "(复制1)";
					txtContent.Text = dr[1].ToString() + "(复制1)";
				}

				dr.Close();
			}

			// Removed on every load, so the copy prefill happens once; later postbacks from
			// toolbar clicks keep what the user typed.
			Session.Remove("Copied");

			sqlConnection1.Close();

		}


		#region Web 窗体设计器生成的代码

		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ID = "lore_add_frame";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion


		/// <summary>
		/// Exit is handled before the title check so the dialog can always be closed. Exit and Save
		/// both set Event to ShowAll and return "SubmitForm".
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				Session.Add("Event", "ShowAll");
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}


			
			// An empty title blocks both Save and Next.
			if (txtTitle.Text == "" )
			{
				JSUtil.Alert(this , "知识标题不能为空！" );
				return;
			}

		
			if (sender.ToString() == "ToolbarButton - btnSave")
			{
				if ( AddInfo() == -1 ) return;

				Session.Add("Event", "ShowAll");
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}

			// Next saves and keeps the dialog open.
			if (sender.ToString() == "ToolbarButton - btnNext")
			{
				if ( AddInfo() == -1 ) return;

				// Both fields get a (复制1) prefix, so "X" becomes "(复制1)X" for the next entry.
				txtTitle.Text = "(复制1)" + txtTitle.Text;
				txtContent.Text = "(复制1)" + txtContent.Text;
			}

			
		}





	}
}
