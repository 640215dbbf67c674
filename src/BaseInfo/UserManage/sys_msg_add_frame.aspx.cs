/*
 * Adds a row to 基础信息_信息提示 from the three text boxes. On first load, if Session DataGridSelection
 * holds exactly one key, that row's 提示内容 and 备注 prefill the form as a template. txtInfoID stays as
 * the user enters it. Toolbar clicks first run the empty and validator checks. AddInfo then
 * rejects a duplicate 提示编号, inserts the row and logs the new 自动编号. Save closes the window with
 * returnValue "SubmitForm". Next keeps the window open and moves the key forward by one for the
 * next entry.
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
	/// sys_msg_add_frame 的摘要说明。
	/// </summary>
	public class sys_msg_add_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtInfoID;
		protected System.Web.UI.WebControls.TextBox txtInfo;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		/// <summary>
		/// Checked on the server only when Validate is called in the toolbar handler.
		/// </summary>
		protected System.Web.UI.WebControls.RegularExpressionValidator vldInfoID;
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label6;

		/// <summary>
		/// Returns -1 for a duplicate key or a failed insert and 0 on success. Both failure paths
		/// close the connection before returning.
		/// </summary>
		private int AddInfo()
		{
			SqlCommand Command = new SqlCommand();
			Command.Connection = sqlConnection1;
			// The @InfoID parameter is added once and shared by the duplicate check, the insert
			// and the follow-up select.
			Command.Parameters.Add("@InfoID", SqlDbType.NVarChar).Value = txtInfoID.Text;

			Command.CommandText = "select 提示编号 from 基础信息_信息提示 "
				+ "where 提示编号=@InfoID";
			sqlConnection1.Open();
			SqlDataReader dreader = Command.ExecuteReader();
			// Any existing row with the same 提示编号 blocks the insert.
			if(dreader.Read())
			{
				ZenberiaDataBase oZenberiaDB = new ZenberiaDataBase();
				string strMessage = oZenberiaDB.Info(1404);
				JSUtil.Alert(this,strMessage);
				dreader.Close();
				sqlConnection1.Close();
				return -1;
			}
			else
			{
				// The reader must be closed before the same connection can run the insert.
				dreader.Close();
			}


			Command.CommandText = "insert into 基础信息_信息提示(提示编号,提示内容,备注) "
				+"values (@InfoID,@Info,@Description)";
			Command.Parameters.Add("@Info", SqlDbType.NVarChar).Value = txtInfo.Text;
			Command.Parameters.Add("@Description", SqlDbType.NVarChar).Value = txtDescription.Text;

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

			// Reads back the 自动编号 of the inserted row for the log entry.
			Command.CommandText = "select 自动编号 from 基础信息_信息提示 "
				+ "where 提示编号=@InfoID";
			dreader = Command.ExecuteReader();
			if(dreader.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,9,dreader[0].ToString(),"增加信息提示成功！");
			}
			dreader.Close();

			sqlConnection1.Close();
			return 0;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if ( (Session["uid"] == null) || (Session["uid"].ToString() == "" ) )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
			{
				if(Session["DataGridSelection"] != null
					&& Session["DataGridSelection"].ToString() != "")
				{
					string[] strArray = (string[])Session["DataGridSelection"];
					// GetUpperBound(0) == 0 means exactly one key is selected. With several keys
					// selected, the form starts empty.
					if(strArray.GetUpperBound(0) == 0 )
					{
						SqlCommand Command = new SqlCommand();
						Command.Connection = sqlConnection1;
						Command.CommandText = "select 提示内容,备注 from 基础信息_信息提示 where 提示编号=@InfoID";
						// The selected key is used only for this lookup. txtInfoID is not filled,
						// so the user enters the new key.
						Command.Parameters.Add("@InfoID", SqlDbType.NVarChar).Value = strArray[0];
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
				}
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Exit returns "SubmitForm" but does not set Session Event, unlike Save and Next.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
			if(this.txtInfoID.Text == "")
			{
				ZenberiaDataBase oZenberiaDB = new ZenberiaDataBase();
				string strMessage = oZenberiaDB.Info(1401);
				JSUtil.Alert(this,strMessage);
				return;
			}
			// Runs after the empty check, so the validator only decides for non-empty keys.
			vldInfoID.Validate();
			if(!vldInfoID.IsValid)
			{
				ZenberiaDataBase oZenberiaDB = new ZenberiaDataBase();
				string strMessage = oZenberiaDB.Info(1402);
				JSUtil.Alert(this,strMessage);
				return;
			}
			if(this.txtInfo.Text == "")
			{
				ZenberiaDataBase oZenberiaDB = new ZenberiaDataBase();
				string strMessage = oZenberiaDB.Info(1403);
				JSUtil.Alert(this,strMessage);
				return;
			}

			// The checks above run for every button except Exit, so both Save and Next need a
			// valid key and non-empty content.
			if(sender.ToString() == "ToolbarButton - btnSave")
			{
				if(this.AddInfo()==-1) return;
				Session.Add("Event","ShowAll");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
			if(sender.ToString() == "ToolbarButton - btnNext")
			{
				if(this.AddInfo()==-1) return;
				// Moves the key forward for the next entry. For example, key 1007 leaves the form
				// with 1008 and empty content, while 备注 keeps its text. int.Parse requires the key
				// to be numeric text.
				this.txtInfoID.Text = (int.Parse(this.txtInfoID.Text)+1).ToString();
				this.txtInfo.Text = "";
				// Setting Event lets the list page refresh on its next postback, even though this
				// branch keeps the window open.
				Session.Add("Event","ShowAll");
				return;
			}
		}
	}
}
