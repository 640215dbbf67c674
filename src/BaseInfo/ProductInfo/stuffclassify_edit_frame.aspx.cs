/*
 * Form that changes the 备注 of an existing 物料档案_材料分类 row keyed by 材料. On the first visit it copies
 * the session DataGridSelection value into the 材料 box and loads the current remark. Save runs
 * UpdateStuff, sets Event to ShowAll and returnValue to SubmitForm, and closes so the opener
 * reloads. Exit sends the same signal without saving.
 */
namespace brametra.BaseInfo.ProductInfo
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	/// <summary>
	/// Summary description for stuffclassify_edit_frame.
	/// </summary>
	public class stuffclassify_edit_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.TextBox txtStuff;
		private int UpdateStuff()
		{
			SqlCommand sqlCommand1 =new SqlCommand();
			sqlConnection1.Open();
			sqlCommand1.Connection=sqlConnection1;
			sqlCommand1.CommandText="update 物料档案_材料分类 set 备注=@Remark where 材料=@Stuff";
			sqlCommand1.Parameters.Add("@Remark",SqlDbType.NVarChar).Value=txtRemark.Text;
			sqlCommand1.Parameters.Add("@Stuff",SqlDbType.NVarChar).Value=txtStuff.Text;
			try
			{
				sqlCommand1.ExecuteNonQuery();
			}
			catch (Exception e)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+e.Message);
				sqlConnection1.Close();
				return -1;
			}
			sqlCommand1.CommandText="select 自动编号 from 物料档案_材料分类 where 材料=@Stuff";
			SqlDataReader sqlReader1=sqlCommand1.ExecuteReader();
			if (sqlReader1.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,48,sqlReader1[0].ToString(),"更改材料分类成功！");
			}
			sqlReader1.Close();

			sqlConnection1.Close();
			return 0;


		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null||Session["uid"].ToString()=="") 
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			SqlCommand sqlCommand1=new SqlCommand();
			
			if (!(IsPostBack))
			{
				sqlCommand1.Connection=sqlConnection1;

				// DataGridSelection must be in session on the first visit, or ToString throws.
				txtStuff.Text=Session["DataGridSelection"].ToString();
				sqlCommand1.CommandText="select 备注 from 物料档案_材料分类 where 材料=@Stuff";
				sqlCommand1.Parameters.Add("@Stuff",SqlDbType.NVarChar).Value=txtStuff.Text;
				sqlConnection1.Open();
				SqlDataReader sqlReader1=sqlCommand1.ExecuteReader();
				if (sqlReader1.Read())
				{
					txtRemark.Text=sqlReader1[0].ToString();
				}
				sqlReader1.Close();

				sqlConnection1.Close();
			}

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
			this.ID = "stuffclassify_edit_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				Session.Add("Event","ShowAll");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
			if (sender.ToString()=="ToolbarButton - btnSave")
			{
				// 材料 is the value in the where clause, so an empty box is rejected before any
				// update runs.
				if (txtStuff.Text=="")
				{
					JSUtil.Alert(this,new ZenberiaDataBase().Info(1509));
					return;
				}
				if (UpdateStuff()==-1) return;
				Session.Add("Event","ShowAll");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}

		}

		#region Private Fields
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#endregion

	}
}
