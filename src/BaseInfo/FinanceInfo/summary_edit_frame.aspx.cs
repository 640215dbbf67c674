/*
 * Edits one existing row of 基础信息_常用摘要 in a popup. On first load it fills the subject list from
 * 基础信息_会计科目, then loads the content and subject of the row whose ID is the first entry of
 * Session["DataGridSelection"], which summary_main writes on row selection. Save checks that both
 * fields are filled and runs UpdatePosition to update the row by ID and log the change. It then
 * sets Session["Event"] to "ShowAll" and returns "SubmitForm" so the main grid reloads. Exit also
 * sets "ShowAll" but saves nothing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.SessionState;
using Microsoft.Web.UI.WebControls;
using System.Configuration;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// summary_edit_frame 的摘要说明。
	/// </summary>
	public class summary_edit_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtID;
		protected System.Web.UI.WebControls.DropDownList drpSubject;
		protected System.Web.UI.WebControls.TextBox txtContent;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
			{
				// InitDrp has to run before Init_Txt: Init_Txt uses the list's selected item,
				// which exists only once the list holds at least its empty first entry.
				InitDrp();
				Init_Txt();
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

		protected void InitDrp()
		{
			//初始化drpSubject
			SqlCommand sqlcmd = new SqlCommand();
			sqlcmd.Connection = sqlConnection1;
			sqlcmd.CommandText = "select 科目名称 From 基础信息_会计科目";

			sqlConnection1.Open();
			SqlDataReader dreader = sqlcmd.ExecuteReader();

			drpSubject.Items.Add("");
			while(dreader.Read())
			{
				drpSubject.Items.Add(dreader.GetValue(0).ToString());
			}
			sqlConnection1.Close();		
		}

		protected void Init_Txt()
		{
			// When several rows are selected, only the first one is edited. This ID box is the key
			// for both this lookup and the later update.
			txtID.Text = ((string[])Session["DataGridSelection"])[0];
			
			SqlCommand sqlcmd = new SqlCommand();
			sqlcmd.Connection = sqlConnection1;
			sqlcmd.CommandText = "select 摘要正文,相关科目 from 基础信息_常用摘要 where 摘要编号 = @id";
			sqlcmd.Parameters.Add(new SqlParameter("@id", txtID.Text));
			
			sqlConnection1.Open();
			SqlDataReader dreader = sqlcmd.ExecuteReader();
			// If no row has this ID, the content and subject are left unchanged.
			if(dreader.Read())
			{
				txtContent.Text = dreader.GetValue(0).ToString();
				drpSubject.SelectedItem.Text = dreader.GetValue(1).ToString();
			}
			dreader.Close();
			sqlConnection1.Close();
		}
		
		/// <summary>
		/// Unlike AddPosition, there is no existence check. An ID that matches no row updates
		/// nothing and still returns 0, and no log is written because the log lookup finds no row.
		/// </summary>
		private int UpdatePosition()
		{
			SqlCommand sqlcmd = new SqlCommand();
			sqlConnection1.Open();
			sqlcmd.Connection = sqlConnection1;
			
			//更新
			sqlcmd.CommandText =  "update 基础信息_常用摘要 set 摘要正文 =@content,相关科目 = @subject" + 
				" where 摘要编号=@id";
			sqlcmd.Parameters.Add(new SqlParameter("@content", txtContent.Text));
			sqlcmd.Parameters.Add(new SqlParameter("@subject", drpSubject.SelectedItem.Text));
			sqlcmd.Parameters.Add(new SqlParameter("@id", txtID.Text));

			try
			{
				// If the update fails, Info(1510) plus the database message goes to JSUtil.Alert,
				// and -1 keeps the form open.
				sqlcmd.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				brametra.ZenberiaDataBase zenberiaData = new brametra.ZenberiaDataBase();
				JSUtil.Alert(this, zenberiaData.Info(1510) + ex.Message);
				sqlConnection1.Close();
				return -1;
			}
			
			//填写日志
			sqlcmd.CommandText = "select 自动编号 from 基础信息_常用摘要 where 摘要编号=@id";
			// The same command, still carrying @id, is reused to fetch 自动编号 as the log key.
			SqlDataReader dreader = sqlcmd.ExecuteReader();
			if(dreader.Read())
			{
				//填写日志
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,28,
					dreader[0].ToString(),"更改常用摘要信息成功！");
			}

			dreader.Close();
			sqlConnection1.Close();

			return 0;
		}

		/// <summary>
		/// Buttons are matched by the sender's ToString text. Exit sets Event to "ShowAll" and
		/// closes without setting a return value. Save validates, then closes only when
		/// UpdatePosition returns 0.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			brametra.ZenberiaDataBase zenberiaData = new brametra.ZenberiaDataBase();

			//退出
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				//修改页面原来打开页面的显示数据
				Session.Add("Event","ShowAll");
				JSUtil.CloseWindow(this);
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnSave") 
			{
				//保存
				//检查是否为空
				if(txtID.Text == "")
				{
					JSUtil.Alert(this,zenberiaData.Info(1511));
					return;
				}

				//检查是否为空
				if(txtContent.Text == "")
				{
					JSUtil.Alert(this,zenberiaData.Info(1511));
					return;
				}

				if(UpdatePosition() == -1)
				{
					return;
				}

				Session.Add("Event","ShowAll");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
		}
	}
}
