/*
 * Edits the 发运名称 of the one 基础信息_发运方式 record chosen by Session["DataGridSelection"]. The first
 * request loads the current name into the text box. Save checks that the name is not empty and
 * runs UpdatePosition. On success it sets ShowAll, submits the form shipmethod_main in frame_main
 * and closes the window.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;

namespace brametra.BaseInfo.SaleInfo
{
	public class shipmethod_edit_frame : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtMovementID;
		protected System.Web.UI.WebControls.TextBox txtMovementName;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;

		/// <summary>
		/// Updates by the trimmed 发运编号 in the text box and returns -1 only when the update throws.
		/// An update that matches no row still returns 0; the follow-up select then finds nothing
		/// and no log entry is written.
		/// </summary>
		private int UpdatePosition()
		{
			SqlCommand myCommand=new SqlCommand();
			sqlConnection1.Open();
			myCommand.Connection=sqlConnection1;
			myCommand.CommandText=" update 基础信息_发运方式 set 发运名称 = @MovementName"+
				"  where  发运编号=@MovementID";
			myCommand.Parameters.Add(new SqlParameter("@MovementName",txtMovementName.Text.Trim()));
			myCommand.Parameters.Add(new SqlParameter("@MovementID",txtMovementID.Text.Trim()));
			try
			{
				myCommand.ExecuteNonQuery();
			}
			catch(Exception exp)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+exp.Message);
				sqlConnection1.Close();
				return -1;
			}
			myCommand.CommandText="select  自动编号  from  基础信息_发运方式  where 发运编号=@MovementID";
			SqlDataReader myReader=myCommand.ExecuteReader();

			if (myReader.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress,37,myReader[0].ToString(),"发运方式更改成功！");
			}
			myReader.Close();
			sqlConnection1.Close();
			return 0;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			///检查有否登陆
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			//修改功能
			SqlCommand myCommand=new SqlCommand();

			// The lookup runs only on the first request, so postbacks keep the name the user
			// typed. If no row matches, the name box stays empty.
			if (!IsPostBack)
			{
				txtMovementID.Text=Session["DataGridSelection"].ToString();
				myCommand.Connection=sqlConnection1;
				myCommand.CommandText=" select  发运名称  from  基础信息_发运方式  where 发运编号=@MovementID";
				myCommand.Parameters.Add(new SqlParameter("@MovementID",txtMovementID.Text));

				sqlConnection1.Open();
				SqlDataReader myReader=myCommand.ExecuteReader();
				if (myReader.Read())
				{
					txtMovementName.Text=myReader[0].ToString();   
				}
				myReader.Close();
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				// Exit sets Session["Event"] to ShowAll before closing, just as a successful save
				// does.
				Session.Add("Event","ShowAll");
				JSUtil.CloseWindow(this);
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				if(txtMovementName .Text.Trim()=="")
				{
					JSUtil.Alert(this," 发运名称不能为空！");
					return;
				}
				// UpdatePosition has already shown the error, so the window stays open for another
				// try.
				if(UpdatePosition()==-1)	return;
				Session.Add("Event","ShowAll");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipmethod_main");
				JSUtil.CloseWindow(this);
			}
		}
	}
}
