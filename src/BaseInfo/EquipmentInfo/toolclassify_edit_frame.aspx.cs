/*
 * Renames an existing tool classification from a dialog page. Page_Load reads the selected code
 * from session, shows it in a disabled box and fetches its current name through GetName. The save
 * button validates the name and calls EditTool, which changes only the name for that code and logs
 * the change. Both database methods open and close the shared connection themselves, and on
 * success session values describe the edited node before the window closes.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Configuration;

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	///toolclassify_edit_frame 的摘要说明。
	/// </summary>
	public class toolclassify_edit_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;

		/// <summary>
		/// Opened and closed within each of EditTool and GetName, so neither method may be called
		/// while the other holds the connection open.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private int EditTool()
		{

			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;

			sqlCommand1.CommandText = "update  工艺路线_工具分类 set 分类名称=@name where 分类编号=@code ";
			sqlCommand1.Parameters.Add(new SqlParameter("@name", TextBox2.Text));
			sqlCommand1.Parameters.Add(new SqlParameter("@code", TextBox1.Text));

			sqlConnection1.Open();

			try
			{
				// The log entry is written only when the update does not throw, so an update that
				// matches no rows still counts as success.
				sqlCommand1.ExecuteNonQuery();
				//Record system log
				DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress,368,null,"工具分类修改成功！");
			}
			catch	(Exception e)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+e.Message);
				sqlConnection1.Close();
				return -1;
			}

			sqlConnection1.Close();

			return 0;

		}
		private string GetName()
		{
			string szReturn=null;
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;

			sqlCommand1.CommandText = "select  分类名称  from 工艺路线_工具分类 where 分类编号=@code";
			sqlCommand1.Parameters.Add(new SqlParameter("@code", Session["DataGridSelection"].ToString()));

			sqlConnection1.Open();
			SqlDataReader myReader = sqlCommand1.ExecuteReader(); 
			// If several rows match, the last name read wins; if none match, null is returned.
			while (myReader.Read())
			{
				szReturn = myReader[0].ToString();
			}

			myReader.Close(); 
			sqlConnection1.Close();
			return szReturn; 
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect("PleaseLogin.aspx");
				Response.End() ;
			}

			if (!IsPostBack)
			{
				TextBox1.Text = Session["DataGridSelection"].ToString();
				// Disabling the box keeps the code fixed, because EditTool uses it as the key of
				// the row to change.
				this.TextBox1.Enabled=false;
				TextBox2.Text = this.GetName(); 
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			
			switch(sender.ToString())
			{
				// Exit returns here, so closing the dialog skips the name check.
				case "ToolbarButton - btnExit":
                    JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                    JSUtil.CloseWindow(this);
					return;
			}

			if (TextBox2.Text=="")
			{
				JSUtil.Alert(this,"输入的分类名称不能为空！");
				return ;
			}
			if(sender.ToString()== "ToolbarButton - btnSave")
			{

				if(EditTool()== -1)				
				{
					return ;
				}

				// These session values mirror those set by the add page, with editnode in place of
				// addnode.
				Session.Add("Event", "ShowTool");
				Session["ToolID"] = "";
				Session["NodeID"] = TextBox1.Text.ToString();
				Session["NodeText"] = TextBox2.Text.ToString();
				Session.Add("editnode","true");
                JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow(this);


			}
		}
	}
}
