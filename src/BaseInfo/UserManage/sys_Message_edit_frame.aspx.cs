/*
 * Edits one row of 基础信息_信息提示. On first load, the key in the first element of the session array
 * DataGridSelection is copied into txtInfoID, and that row's 提示内容 and 备注 are loaded into the text
 * boxes. The Save toolbar button writes the text boxes back through UpdateInfo, which also logs
 * the change. After a successful save, Session Event is set to "ShowAll", window.returnValue is
 * set to "SubmitForm" and the window closes. Exit sets the same event but no return value.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using CrystalDecisions.Web;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.UserManage
{
	/// <summary>
	///		sys_msg_edit_frame 的摘要说明。
	/// </summary>
	public class sys_msg_edit_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtInfo;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtInfoID;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Built from the BrametraSqlConnectionString app setting for each page instance; each
		/// method opens and closes it itself.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label1;

		/// <summary>
		/// Returns -1 when the UPDATE throws, after alerting the error text, and 0 otherwise. 0
		/// also covers a key that matches no row, because the row count from ExecuteNonQuery is not
		/// checked.
		/// </summary>
		private int UpdateInfo()
		{
			SqlCommand Command = new SqlCommand();
			sqlConnection1.Open();
			Command.Connection = sqlConnection1;

			Command.CommandText = "update 基础信息_信息提示 set "
				+ "提示内容=@Info"
				+ ",备注=@Description"
				+ " where 提示编号=@InfoID";
			Command.Parameters.Add("@Info", SqlDbType.NVarChar).Value = this.txtInfo.Text;
			Command.Parameters.Add("@Description", SqlDbType.NVarChar).Value = this.txtDescription.Text;
			// The key is bound as NVarChar, so 提示编号 is matched as text.
			Command.Parameters.Add("@InfoID", SqlDbType.NVarChar).Value = this.txtInfoID.Text;


			try
			{
				Command.ExecuteNonQuery();
			}
			catch(Exception err)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+err.Message);
				sqlConnection1.Close();
				return -1;
			}
			// Reuses the same command and its @InfoID parameter to read the row's 自动编号, which goes
			// to DBUtil.WriteLog with the session uid and the client address.
			Command.CommandText = "select 自动编号 from 基础信息_信息提示 "
				+ "where 提示编号=@InfoID";
			SqlDataReader dreader = Command.ExecuteReader();
			if(dreader.Read())
			{
				// No log entry is written if this read finds no row.
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,9,dreader[0].ToString(),"更新信息提示成功！");
			}
			dreader.Close();
			sqlConnection1.Close();
			return 0;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests without a uid are redirected to the login page, and Response.End stops
			// further processing.
			if ( (Session["uid"] == null) || (Session["uid"].ToString() == "" ) )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			SqlCommand Command = new SqlCommand();
			if(!IsPostBack)
			{
				// Without a selection the page alerts and closes instead of loading.
				if(Session["DataGridSelection"] == null)
				{
					JSUtil.Alert(this,"没有选定要修改的提示信息！");
					JSUtil.CloseWindow(this);
					return;
				}
				// Only the first selected key is edited, even when several rows were selected in
				// the list.
				txtInfoID.Text = ((string[])Session["DataGridSelection"])[0];
				
				Command.Connection = sqlConnection1;
				Command.CommandText = "select 提示内容,备注 from 基础信息_信息提示 "
					+ "where 提示编号=@InfoID";
				Command.Parameters.Add("@InfoID", SqlDbType.NVarChar).Value = txtInfoID.Text;
				sqlConnection1.Open();
				SqlDataReader dreader = Command.ExecuteReader();
				if(dreader.Read())
				{
					txtInfo.Text = dreader[0].ToString();
					txtDescription.Text = dreader[1].ToString();
				}
				dreader.Close();
				sqlConnection1.Close();
			}
			return;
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The toolbar passes the clicked button as sender, and the button is identified by its
			// ToString text.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				Session.Add("Event","ShowAll");
				JSUtil.CloseWindow(this);
				return;
			}
			
			// Both checks run for every button except Exit, before the Save branch. The numbers
			// passed to Info choose the message that is shown.
			if(this.txtInfoID.Text == "")
			{
				ZenberiaDataBase oZenberiaDB = new ZenberiaDataBase();
				string strMessage = oZenberiaDB.Info(1405);
				JSUtil.Alert(this,strMessage);
				return;
			}
			
			if(this.txtInfo.Text == "")
			{
				ZenberiaDataBase oZenberiaDB = new ZenberiaDataBase();
				string strMessage = oZenberiaDB.Info(1406);
				JSUtil.Alert(this,strMessage);
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnSave")
			{
				// On failure the window stays open so the user can retry.
				if(this.UpdateInfo()==-1) return;
				Session.Add("Event","ShowAll");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
		}
	}
}
