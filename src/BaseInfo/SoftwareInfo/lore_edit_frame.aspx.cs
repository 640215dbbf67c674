/*
 * Edits one record of 系统数据_管理知识 identified by the id in Session "DataGridSelection". On the first
 * load, an empty or multi-id selection is rejected with an alert and the window closes; otherwise
 * the title and content boxes are filled. Postbacks skip that load, so Save sends the user's edits
 * through UpdateManageKnowledge and closes with returnValue "SubmitForm". Exit closes the same way
 * without writing.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.SoftwareInfo
{
	/// <summary>
	/// lore_edit_frame 的摘要说明。
	/// </summary>
	public class lore_edit_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtTitle;
		protected System.Web.UI.WebControls.TextBox txtContent;

		// SQLServer数据库连接对象
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		// 修改管理知识表
		private int UpdateManageKnowledge()
		{
			// 得到要修改的编号，修改表
			string strid = Session["DataGridSelection"].ToString();

			// Returns -1 after a failed update, with the alert shown and the connection closed,
			// and 0 otherwise. An id that matches no row updates nothing and still returns 0.
			System.Data.SqlClient.SqlCommand objCommand = new System.Data.SqlClient.SqlCommand();
			
			sqlConnection1.Open();

			objCommand.Connection = sqlConnection1;
			objCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Title", txtTitle.Text));
			objCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Content", txtContent.Text));
			objCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ID", strid));
			objCommand.CommandText = "update 系统数据_管理知识 set 知识标题=@Title,知识内容=@Content where 知识编号=@ID";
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

			// 日志记录
			objCommand.CommandText = "select 自动编号 from 系统数据_管理知识 where 知识编号=@ID";
			System.Data.SqlClient.SqlDataReader dr;
			// The log entry uses the row's 自动编号, looked up through the same @ID, rather than the
			// 知识编号 key used for the update.
			dr = objCommand.ExecuteReader();
			if ( dr.Read() )
			{
				DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 23, dr[0].ToString() , "更新知识管理文件成功！");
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


			System.Data.SqlClient.SqlCommand objCommand = new System.Data.SqlClient.SqlCommand();

			// Data is loaded only on the first request; on postbacks the boxes keep the typed
			// text, which Save then writes.
			if ( ! IsPostBack ) 
			{
				if ( Session["DataGridSelection"] == null ) 
				{
					JSUtil.Alert(this, "没有选定要修改的帮助！" );
					JSUtil.CloseWindow(this);
					return;
				}

				// A comma means several ids were selected, such as "3,7"; only a single id can be
				// edited here.
				if ( Session["DataGridSelection"] != null && Session["DataGridSelection"].ToString().IndexOf(",",0) != -1 ) 
				{
					JSUtil.Alert(this, "没有正确选定要修改的管理知识！" );
					JSUtil.CloseWindow(this);
					return;
				}

				//编辑对象
				string strid = Session["DataGridSelection"].ToString();

				objCommand.Connection = sqlConnection1;
				objCommand.CommandText = "select 知识标题,知识内容";
		
				objCommand.CommandText = objCommand.CommandText + " from 系统数据_管理知识 where 知识编号=@ID";
				objCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ID", strid));
				sqlConnection1.Open();

				System.Data.SqlClient.SqlDataReader dr = objCommand.ExecuteReader();

				if ( dr.Read() )
				{
					txtTitle.Text = dr[0].ToString();
					txtContent.Text = dr[1].ToString();
				}

				dr.Close();

				sqlConnection1.Close();
			}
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
			this.ID = "lore_edit_frame";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion




		/// <summary>
		/// Exit is tested before the title check, so leaving never requires a title. Exit and Save
		/// both set Event to ShowAll for the opener.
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



			// An empty title stops the save and keeps the dialog open.
			if (txtTitle.Text == "" )
			{
				JSUtil.Alert(this , "帮助标题不能为空！" );
				return;
			}

		
			if (sender.ToString() == "ToolbarButton - btnSave")
			{
				if ( UpdateManageKnowledge() == -1 ) return;

				Session.Add("Event", "ShowAll");
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
		}




	}
}
