/*
 * Edits one parameter rule row, identified by the key that the main grid page stored in
 * Session["DataGridSelection"]. On the first load, the row's text fields go into the text boxes,
 * and the two flag columns set the radio lists. Save checks that the name is not empty, writes
 * every field through a parameterized update and adds a log entry. Both Save and Exit then set
 * Session["Event"] to "ShowAll", return "SubmitForm" to the opener and close the window, so the
 * main grid reloads every row.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;

namespace brametra.BaseInfo.UserManage
{
	/// <summary>
	/// parameter_edit 的摘要说明。
	/// </summary>
	public class parameter_edit_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList2;
		protected System.Web.UI.WebControls.TextBox txtParaName;
		protected System.Web.UI.WebControls.TextBox txtParaDescribe;
		protected System.Web.UI.WebControls.TextBox txtParaStyle;
		protected System.Web.UI.WebControls.TextBox txtParaSetup;
		protected System.Web.UI.WebControls.TextBox txtParaDefault;

		/// <summary>
		/// Each method that uses this connection opens it and closes it again on every path.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label8;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

			
		/// <summary>
		/// Returns 0 on success, or -1 after showing an alert when the update fails, so the caller
		/// can keep the dialog open.
		/// </summary>
		private int UpdateParameter()
		{
			string selectedRowNo;
			selectedRowNo=Session["DataGridSelection"].ToString();
			SqlCommand sqlCommand = new SqlCommand();
			sqlConnection1.Open();
			sqlCommand.Connection=sqlConnection1;
			byte byte1; byte byte2;
			// A "是" choice is saved as 1 and anything else as 0. The value is passed as text to
			// the flag column.
			if (RadioButtonList1.SelectedItem.Value == "是")
				byte1=1;
			else
				byte1=0;
			if (RadioButtonList2.SelectedItem.Value == "是")
				byte2=1;
			else
				byte2=0;
			// Every edited value travels as a named parameter, so the text entered in the boxes is
			// never joined into the statement.
			sqlCommand.CommandText=
				"update 系统数据_参数规则 set 名称=@Name"+
				",描述=@Describe"+
				",类型=@Style"+
				",设置值=@Setup"+
				",缺省值=@Default"+
				",是否可见=@Visible"+
				",是否有效=@Valid"+
				" where 参数编号=@No";
			sqlCommand.Parameters.Add("@Name",txtParaName.Text);
			sqlCommand.Parameters.Add("@Describe",txtParaDescribe.Text);
			sqlCommand.Parameters.Add("@Style",txtParaStyle.Text);
			sqlCommand.Parameters.Add("@Setup",txtParaSetup.Text);
			sqlCommand.Parameters.Add("@Default",txtParaDefault.Text);
			sqlCommand.Parameters.Add("@Visible",byte1.ToString());
			sqlCommand.Parameters.Add("@Valid",byte2.ToString());
			sqlCommand.Parameters.Add("@No",selectedRowNo);

			try
			{
				sqlCommand.ExecuteNonQuery();
			}
			catch(Exception ex)
			{	
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ ex.Message);
				sqlConnection1.Close();
				return -1;
			}
			
			// The parameters are cleared first because @No is added again for the follow-up query
			// on the same command.
			sqlCommand.Parameters.Clear();
			// Reads the row's 自动编号 so that the log entry, of type 20, names the changed record. If
			// no row is found, no log is written.
			sqlCommand.CommandText="select 自动编号 from 系统数据_参数规则 where 参数编号=@No";
			sqlCommand.Parameters.Add("@No",selectedRowNo);
			SqlDataReader dreader = sqlCommand.ExecuteReader();
			if (dreader.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress, (byte) 20,dreader[0].ToString(),"更改参数规则信息成功！");
			}
			dreader.Close();           
			sqlConnection1.Close();
			return 0;
		}		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 如果此用户未登录，则系统提示用户先登录
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if (!Page.IsPostBack)
			{
				string selectedRowNo;
				// The key comes only from session, so this page needs the main grid to have stored
				// a selection before it is opened.
				selectedRowNo=Session["DataGridSelection"].ToString();
				SqlCommand MyCommand=new SqlCommand();
				MyCommand.Connection=sqlConnection1;
				MyCommand.CommandText=
				    "select 参数编号,名称,描述,类型,设置值,缺省值,是否可见,是否有效 from 系统数据_参数规则 where 参数编号=@No";
				MyCommand.Parameters.Add("@No",selectedRowNo);
				sqlConnection1.Open();
				SqlDataReader DReader=MyCommand.ExecuteReader();
				if (DReader.Read())
				{
					txtParaName.Text=DReader[1].ToString();
					txtParaDescribe.Text=DReader[2].ToString();
					txtParaStyle.Text=DReader[3].ToString();
					txtParaSetup.Text=DReader[4].ToString();
					txtParaDefault.Text=DReader[5].ToString();
					// The flag columns read back as "True" or "False". "False" selects index 1 and
					// anything else selects index 0, the reverse of how Save maps "是".
					if (DReader[6].ToString()=="False")
                        RadioButtonList1.SelectedIndex = 1;
					else
                        RadioButtonList1.SelectedIndex = 0;
					if (DReader[7].ToString()=="False")
                        RadioButtonList2.SelectedIndex = 1;
					else
                        RadioButtonList2.SelectedIndex = 0;
				}
				// The reader is closed before the connection, and both stay closed when no row
				// matches.
				DReader.Close();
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

		/// <summary>
		/// Buttons are told apart by the text of sender.ToString(), which has the form
		/// "ToolbarButton - id".
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				// Exit also asks the main page to show every row, even though nothing was saved.
				Session.Add("Event","ShowAll");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			
			else if (sender.ToString()=="ToolbarButton - btnSave")
			{
                // An empty name stops the save before any database call and leaves the dialog
                // open.
                if (txtParaName.Text == "")
                {
                    JSUtil.Alert(this, "名称不能为空！！");
                    return;
                }

				// If the update fails, the dialog stays open with the user's edits in place.
				if (UpdateParameter()==-1)
					return;
				Session.Add("Event","ShowAll");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
		}
	}
}
