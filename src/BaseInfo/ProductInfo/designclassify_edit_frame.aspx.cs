/*
 * Edits the remark of one design-category row in 物料档案_设计分类, running as a dialog opened from the
 * category list. On first load it takes the key from Session["DataGridSelection"], which
 * designclassify_main fills from the grid selection, and reads the current remark. Save goes
 * through UpdateDesign, which updates the row and then logs its 自动编号. After a successful save, and
 * on Exit, the page sets Session["Event"] to "ShowAll" so the main page reloads its grid, then
 * returns "SubmitForm" to the opener and closes.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.BaseInfo.ProductInfo
{
	/// <summary>
	/// designclassify_edit_frame 的摘要说明。
	/// </summary>
	public class designclassify_edit_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtDesign;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		/// <summary>
		/// Built per request from the BrametraSqlConnectionString app setting; each method opens it
		/// for its own query and closes it afterwards.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Returns 0 after a completed update and -1 after a failed one, when the error has already
		/// been shown and the connection closed. The affected row count is not checked, so a key
		/// that matches no row still returns 0; the follow-up select then finds nothing and no log
		/// entry is written.
		/// </summary>
		private int UpdateDesign()
		{
			SqlCommand MyCommand = new SqlCommand();
			this.sqlConnection1.Open();
			MyCommand.Connection = this.sqlConnection1;
			MyCommand.CommandText = "update 物料档案_设计分类 set 备注=@remark where 设计分类=@design";
			MyCommand.Parameters.Add(new SqlParameter("@remark", txtRemark.Text.ToString()));
			MyCommand.Parameters.Add(new SqlParameter("@design", txtDesign.Text.ToString()));
			try
			{
				MyCommand.ExecuteNonQuery();		//修改记录成功
			}
			catch (Exception error)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + error.Message);
				sqlConnection1.Close();
				return -1;//更改记录失败
			}//Catch
			
			//Write log
			MyCommand.CommandText = "select 自动编号 from 物料档案_设计分类 where 设计分类=@design";
			SqlDataReader dreader = MyCommand.ExecuteReader();
			if(dreader.Read())
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress, 49, dreader[0].ToString(),"更改设计分类成功！");
			dreader.Close();

			this.sqlConnection1.Close();

			return 0;
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests without a session uid are sent to the login page, and Response.End stops
			// the rest of the page from running.
			if ( Session["uid"]==null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();	
			}

			SqlCommand MyCommand = new SqlCommand();
			// Loading only on the first request keeps the user's edits on postback; reloading here
			// would overwrite them before the Save handler reads them.
			if (!IsPostBack)
			{
				MyCommand.Connection = this.sqlConnection1;
				// If several grid rows were selected, this value holds their keys joined with
				// commas, so the lookup below finds no row and the remark box stays empty.
				txtDesign.Text = Session["DataGridSelection"].ToString();
				MyCommand.CommandText = "select 备注 from 物料档案_设计分类 where 设计分类=@design";
				MyCommand.Parameters.Add(new SqlParameter("@design", txtDesign.Text));
				this.sqlConnection1.Open();
				SqlDataReader dreader = MyCommand.ExecuteReader();
				if (dreader.Read())
				{
					txtRemark.Text = dreader[0].ToString();
				}
				dreader.Close();
				this.sqlConnection1.Close();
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
			this.ID = "designclassify_edit_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Buttons are told apart only by the text of sender.ToString(), so these literals must
		/// match the toolbar button ids.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				Session.Add("Event","ShowAll");
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnSave")
			{
				// An empty key is refused with message 1509 from ZenberiaDataBase before any
				// database work.
				if (this.txtDesign.Text == "")
				{
					JSUtil.Alert(this, new ZenberiaDataBase().Info(1509));
					return;
				}

				// On failure the dialog stays open so the user can correct the input and save
				// again.
				if (UpdateDesign() == -1)
					return;
				Session.Add("Event","ShowAll");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}

	}
}
