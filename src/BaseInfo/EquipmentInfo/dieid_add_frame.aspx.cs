/*
 * Form for adding one die number record to 工艺路线_模具编号. On every load the read-only TextBox4 shows
 * the class from Session["DieID"] as "number，name", with the name looked up by GetFLMC, or "空"
 * when no class is set. Saving requires a number and a name. AddDie then rejects a number that
 * already exists and inserts the row. On success the page sets Session["Event"] to ShowDie,
 * returns "SubmitForm" through window.returnValue and closes.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;


namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	/// dieid_add_frame 的摘要说明。
	/// </summary>
	public class dieid_add_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);


		private int AddDie()
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;

			myCommand.CommandText="select 自动编号 from 工艺路线_模具编号 where 模具编号=@DieNo";
			myCommand.Parameters.Add(new SqlParameter("@DieNo",TextBox1.Text.ToString()));

			sqlConnection1.Open();
			SqlDataReader myReader = myCommand.ExecuteReader();
          
			// Any row at all means the number is taken.
			if (myReader.Read())				//查询出模具编号是要输入的模具编号，不能再次输入
			{
				JSUtil.Alert(this,"您填写的模具编号已经存在，请重新填写！");
				myReader.Close();
				sqlConnection1.Close();
				return -1;
								
			}

			myReader.Close();

			
			// With a non-empty DieID the class column is filled from TextBox4, which the save
			// handler has just reset to the bare class number. With an empty DieID the column is
			// left out of the insert.
			if(Session["DieID"]!=null)
			{
				if(Session["DieID"].ToString()!="")
				{
					myCommand.CommandText="insert into 工艺路线_模具编号(模具编号,模具名称,模具规格,模具分类,备注) values (@DieNo,@DieName,@DieSpec,@DieClass,@Remark)";
					myCommand.Parameters.Add(new SqlParameter("@DieName",TextBox2.Text));
					myCommand.Parameters.Add(new SqlParameter("@DieSpec",TextBox3.Text));
					myCommand.Parameters.Add(new SqlParameter("@DieClass",TextBox4.Text));
					myCommand.Parameters.Add(new SqlParameter("@Remark",TextBox5.Text));
					
				}
				else
				{
					myCommand.CommandText="insert into 工艺路线_模具编号(模具编号,模具名称,模具规格,备注) values (@DieNo,@DieName,@DieSpec,@Remark)";
					myCommand.Parameters.Add(new SqlParameter("@DieName",TextBox2.Text));
					myCommand.Parameters.Add(new SqlParameter("@DieSpec",TextBox3.Text));
					myCommand.Parameters.Add(new SqlParameter("@Remark",TextBox5.Text));
				}
				
			}
			

			try
			{
				myCommand.ExecuteNonQuery();
				// The log entry is written only after the insert has succeeded.
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,373,null,"模具编号增加成功！");
			}
			catch (Exception e1)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+e1.Message);
				sqlConnection1.Close();
				return -1;
			}

			myReader.Close();
			sqlConnection1.Close();
			return 0;

		}

		/// <summary>
		/// Maps the class number in Session["DieID"] to its name. BH starts as the number and is
		/// overwritten by each row read, so the last match wins. With no match the number itself
		/// comes back; for example, DieID "03" with no class row displays as "03，03".
		/// </summary>
		private string GetFLMC()
		{
			string BH=Session["DieID"].ToString();

			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;

			myCommand.CommandText="select  分类名称  from 工艺路线_模具分类 where 分类编号=@ClassNo";
			myCommand.Parameters.Add(new SqlParameter("@ClassNo",BH));

			sqlConnection1.Open();
			SqlDataReader myReader = myCommand.ExecuteReader();
			while (myReader.Read())
			{
				BH=myReader[0].ToString();
			}
			myReader.Close();
			sqlConnection1.Close();


			return BH;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			TextBox4.Enabled = false;
			if(Session["DieID"] != null && Session["DieID"].ToString()!="")
			{
				// The full-width comma joins number and name for display only.
				TextBox4.Text = Session["DieID"].ToString()+"，"+GetFLMC();
			}
			else
			{
				TextBox4.Text = "空";
			}

			if (Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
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
			this.TextBox5.TextChanged += new System.EventHandler(this.TextBox5_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}


		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit") 
			{
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
			// Number and name are checked for every button other than exit.
			if(TextBox1.Text == "")
			{
				JSUtil.Alert(this,"输入的模具编号不能为空！");
				return;
			}
			if(TextBox2.Text == "")
			{
				JSUtil.Alert(this,"输入的模具名称不能为空！");
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnSave") 
			{
				// Replaces the "number，name" display text with the bare number, so AddDie stores
				// only the number in the class column.
				TextBox4.Text=Session["DieID"].ToString();
				if(AddDie()==-1)return;
				// ShowDie stays in the shared session after this window closes.
				Session.Add("Event","ShowDie");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
		}

		private void TextBox5_TextChanged(object sender, System.EventArgs e)
		{
		
		}
	}
}
