/*
 * Adds a record to 工艺路线_工艺分类 from three text boxes. AddTech checks that 分类编号 is unused, inserts
 * the row, and then reads the new row's 自动编号 for the log, returning -1 on any refusal. On the
 * first load an existing selection prefills the boxes, so the form starts as a copy of that row.
 * Save closes the dialog with returnValue "SubmitForm", while Next clears the boxes for another
 * entry.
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
	///		techclassify_add_frame 的摘要说明。
	/// </summary>
	public class techclassify_add_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtTech;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtID;
		protected System.Web.UI.WebControls.Label Label5;
		private System.Data.SqlClient.SqlConnection sqlConnection1  =new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// 保存工艺分类信息
		/// </summary>
		/// <returns></returns>
		private int AddTech()
		{
			SqlCommand sqlCommand1=new SqlCommand ();
			sqlCommand1.Connection =sqlConnection1;
			// The three parameters are added once and serve all three commands below, since each
			// references only the ones it names.
			sqlCommand1.Parameters.Add (new SqlParameter ("@ID",txtID.Text));
			sqlCommand1.Parameters.Add (new SqlParameter ("@Tech",txtTech.Text));
			sqlCommand1.Parameters.Add (new SqlParameter ("@Remark",txtRemark.Text));
			//根据分类编号查询其是否存在
			sqlConnection1.Open();
            sqlCommand1.CommandText = "select 分类编号 from 工艺路线_工艺分类 where 分类编号=@ID";
			SqlDataReader sqldr=sqlCommand1.ExecuteReader();
			// An existing 分类编号 aborts with message 1506, and no insert happens.
			if (sqldr.Read ())
			{
				JSUtil.Alert (this,new ZenberiaDataBase().Info (1506));
				sqldr.Close ();
				sqlConnection1.Close ();
				return -1;
			}
			// The reader is closed before the same connection runs the insert, since a connection
			// allows only one open reader at a time by default.
			sqldr.Close ();
			//命令对象中Command类型变量
            sqlCommand1.CommandText = "insert into 工艺路线_工艺分类(分类编号,分类名称,备注) values (@ID,@Tech,@Remark)";

			try
			{
				sqlCommand1.ExecuteNonQuery();
			}
			catch(System.Exception ss)
			{
				JSUtil.Alert (this,"更新数据库出错，请重新再试！"+ ss.Message);
				sqlConnection1.Close ();
				return -1;
			}
			//写入日志
            sqlCommand1.CommandText = "select 自动编号 from 工艺路线_工艺分类 where 分类编号=@ID";
			sqldr=sqlCommand1.ExecuteReader ();
			if (sqldr.Read ())
			{
                DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 364, sqldr[0].ToString(), "增加工艺分类成功！");
			}
			sqldr.Close ();
			sqlConnection1.Close();
			return 0;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if ( Session["uid"] == null || Session["uid"].ToString ()=="" )
			{
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End (); 
			}
			if (!IsPostBack)
			{
				// When a row is selected in the list, its values prefill the form, so the new
				// record must be given a different 分类编号 or the duplicate check rejects it.
				if ( Session["DataGridSelection"]!= null) 
				{
					txtID .Text = Session["DataGridSelection"].ToString () ;
					//根据分类编号读取分类信息
					SqlCommand sqlCommand1=new SqlCommand ();
					sqlCommand1.Connection =sqlConnection1;
                    sqlCommand1.CommandText = "select 分类名称,备注 from 工艺路线_工艺分类 where 分类编号=@ID";
					sqlCommand1.Parameters.Add (new SqlParameter ("@ID",Session["DataGridSelection"].ToString ()));
					sqlConnection1.Open();
					SqlDataReader sqldr=sqlCommand1.ExecuteReader ();
					if (sqldr.Read ())
					{
						txtTech .Text =sqldr[0].ToString ();
						txtRemark .Text =sqldr[1].ToString () ;
					}
					sqldr.Close ();
					sqlConnection1.Close();
				}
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
			this.ID = "techclassify_add_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit") 
			{
				Session.Add ("Event","ShowAll");
				JSUtil.ExecuteBlock (this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow (this);
				return ;
			}
			// Exit returns above before these checks, so only Save and Next require both the ID
			// and the name.
			if (txtID.Text=="") 
			{
				JSUtil.Alert (this,"分类编号不能为空！！");
				return ;
			}
			if (txtTech .Text =="") 
			{
				JSUtil.Alert (this,"工艺名称不能为空！！");
				return ;
			}
			if (sender.ToString() == "ToolbarButton - btnSave") 
			{
				if (AddTech()==-1) return ;
				// Setting Event to ShowAll makes the list reload all rows when the dialog's return
				// value resubmits it.
				Session.Add ("Event","ShowAll");
				JSUtil.ExecuteBlock (this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow (this);
				return ;
			}
			if (sender.ToString() == "ToolbarButton - btnNext") 
			{
				if (AddTech()==-1) return ;
				// Next keeps the dialog open and empties the boxes for the next record.
				txtID  .Text ="";
				txtTech .Text ="";
				txtRemark.Text ="";
				Session.Add ("Event","ShowAll");
				return ;
			}
		}
	}
}
