/*
 * Edits one record of 工艺路线_工艺分类. On the first load Page_Load reads 分类名称 and 备注 for the 分类编号 held
 * in DataGridSelection, and UpdateTech later writes the boxes back by that ID. The change is
 * logged with the row's 自动编号. Both Save and Exit set Event to ShowAll and return "SubmitForm", so
 * the list reloads.
 */
namespace brametra.BaseInfo.ProductInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using System.Data.SqlClient ;
	using System.Configuration;

	/// <summary>
	///		techclassify_edit_frame 的摘要说明。
	/// </summary>
	public class techclassify_edit_frame : System.Web.UI.Page
	{
		
		#region 变量
		private System.Data.SqlClient.SqlConnection sqlConnection1  =new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.TextBox txtTech;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtID;
		#endregion

		/// <summary>
		/// 更改工艺分类信息
		/// </summary>
		/// <returns></returns>
		private int UpdateTech()
		{
			SqlCommand sqlCommand1=new SqlCommand ();
			sqlConnection1.Open();
			sqlCommand1.Connection =sqlConnection1;
            // The row is matched by whatever txtID holds at save time.
            sqlCommand1.CommandText = "update 工艺路线_工艺分类 set 分类名称=@Tech, 备注=@Remark where 分类编号=@ID";
			sqlCommand1.Parameters.Add (new SqlParameter ("@Tech",txtTech.Text));
			sqlCommand1.Parameters.Add (new SqlParameter ("@Remark",txtRemark.Text));
			sqlCommand1.Parameters.Add (new SqlParameter ("@ID",txtID.Text));

			try
			{
				sqlCommand1.ExecuteNonQuery();
			}
			catch(System.Exception ss)
			{
				JSUtil.Alert (this,"更新数据库出错，请重新再试！" + ss.Message);
				sqlConnection1.Close ();
				return -1;
			}
			//写入日志
            sqlCommand1.CommandText = "select 自动编号 from 工艺路线_工艺分类 where 分类编号=@ID";
			SqlDataReader sqldr=sqlCommand1.ExecuteReader ();
			if (sqldr.Read ()) 
			{
                DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 364, sqldr[0].ToString(), "更改材料分类成功！");
			}
			sqldr.Close ();
			sqlConnection1.Close ();
			return 0;			
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if ( Session["uid"] == null || Session["uid"].ToString ()=="" )
			{
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End (); 
			}
			SqlCommand sqlCommand1=new SqlCommand ();
			if (!IsPostBack)
			{
				//根据分类编号读取分类信息
				sqlCommand1.Connection =sqlConnection1;
                // DataGridSelection must hold a single key here; the top frame enables Edit only
                // when exactly one row is selected.
                txtID.Text = Session["DataGridSelection"].ToString(); 
				sqlCommand1.CommandText = "select 分类名称,备注 from 工艺路线_工艺分类 where 分类编号=@ID";
				sqlCommand1.Parameters.Add (new SqlParameter ("@ID",txtID.Text));
				sqlConnection1.Open();
				SqlDataReader sqldr=sqlCommand1.ExecuteReader ();
				if (sqldr.Read ()) 
				{
					txtTech.Text =sqldr[0].ToString () ;
					txtRemark .Text =sqldr[1].ToString () ;
				}
				sqldr.Close ();
				sqlConnection1.Close();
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
			this.ID = "techclassify_edit_frame";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit") 
			{
				Session.Add ("Event","ShowAll");
				JSUtil.ExecuteBlock (this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow (this);
				return ;
			}
			if (sender.ToString() == "ToolbarButton - btnSave") 
			{
				// Only the name is required; an empty remark is saved as it is.
				if ( txtTech.Text == "")
				{
					JSUtil.Alert (this,"分类名称不能为空！！");
					return ;
				}
				if (UpdateTech()==-1) return ;
				Session.Add ("Event","ShowAll");
				JSUtil.ExecuteBlock (this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow (this);
			}
		}

	}
}
