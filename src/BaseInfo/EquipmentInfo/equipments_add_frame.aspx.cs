/*
 * Adds one production-equipment row from a dialog form. Page_Load fills the read-only category box
 * with the session "EquipID" followed by the name found by GetFLMC. On save, Toolbar1_ButtonClick
 * trims and checks the equipment ID and the two rate fields. AddEquipinfo then rejects an ID that
 * already exists and inserts a row that names only the columns with values. On success, the
 * session "Event" becomes "ShowEquip" and the window closes. Both database helpers share
 * sqlConnection1 and open and close it within one call, so they must not run nested.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	/// equipments_add_frame 的摘要说明。
	/// </summary>
	public class equipments_add_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected System.Web.UI.WebControls.TextBox TextBox6;
		protected System.Web.UI.WebControls.TextBox TextBox7;

		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);


		/// <summary>
		/// Returns -1 after showing an alert when the ID is taken or the insert fails, and 0 on
		/// success.
		/// </summary>
		private int AddEquipinfo()
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;

			cmd.CommandText = "select 自动编号 from 工艺路线_生产设备 where 生产设备编号=@bh";
			cmd.Parameters.Add("@bh", TextBox1.Text.ToString());
			sqlConnection1.Open();
			SqlDataReader objReader = cmd.ExecuteReader();

			// Any row with the same equipment ID blocks the insert.
			if (objReader.Read())
			{
				JSUtil.Alert(this,"您填写的生产设备编号已经存在，请重新填写！");
				objReader.Close();
				sqlConnection1.Close();
				return -1;
			}
			objReader.Close();
			
			// The same command is reused for the insert. Clearing first keeps @bh from being added
			// twice.
			cmd.Parameters.Clear();
			string strSql1 = "insert into 工艺路线_生产设备(生产设备编号,生产设备名称,生产设备规格";
			string strSql2 = "values (@bh,@mc,@gg";
			cmd.Parameters.Add("@bh", TextBox1.Text);
			cmd.Parameters.Add("@mc", TextBox2.Text);
			cmd.Parameters.Add("@gg", TextBox3.Text);

			// The category column is included only when the session has an EquipID. Its value is
			// TextBox4, which the save handler has reset to the bare ID.
			if(Session["EquipID"] != null && Session["EquipID"].ToString() != "")
			{
				strSql1 += ",设备分类";
				strSql2 += ",@fl";
				cmd.Parameters.Add("@fl", TextBox4.Text);
			}

			// An empty rate field is left out of the column list, so this insert does not set that
			// column. With only the manufacturing rate filled, the columns are ID, name, spec,
			// manufacturing rate and remark.
			if(TextBox5.Text.ToString() != "")
			{
				strSql1 += ",制造费用费率";
				strSql2 += ",@zzfl ";
				cmd.Parameters.Add("@zzfl", TextBox5.Text);
			}

			if(TextBox6.Text.ToString() != "")
			{
				strSql1 += ",人工费用费率";
				strSql2 += ",@rgfl ";
				cmd.Parameters.Add("@rgfl", TextBox6.Text);
			}

			strSql1 += ",备注) ";
			strSql2 += ",@bz) ";
			cmd.Parameters.Add("@bz", TextBox7.Text);
			
			string strSql = strSql1 + strSql2;
			
			cmd.CommandText = strSql;

			
			try 
			{
				cmd.ExecuteNonQuery();	

				// Writes log entry 381 only after the insert succeeds.
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,381,null,"生产设备编号增加成功！");
			} 
			catch(Exception ee) 
			{
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + ee.Message);
				sqlConnection1.Close();
				return -1;
			}

			objReader.Close();
			sqlConnection1.Close();

			return 0;
		}

		/// <summary>
		/// Returns the category name of the last matching row. If nothing matches, it returns the
		/// EquipID itself. Callers must have checked that "EquipID" is set.
		/// </summary>
		private string GetFLMC()
		{
			string TmpStr=Session["EquipID"].ToString();
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
			myCommand.CommandText="select  分类名称  from 工艺路线_设备分类 where 分类编号=@flbh";
			myCommand.Parameters.Add("@flbh", TmpStr);

			sqlConnection1.Open();
			SqlDataReader myReader=myCommand.ExecuteReader();

			while(myReader.Read())
			{
				TmpStr=myReader[0].ToString();
			}
			myReader.Close();
			sqlConnection1.Close();

			return TmpStr;
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			TextBox4.Enabled=false;
			

			
			// This is read before the login check, so a missing "EquipID" is shown as empty
			// before any redirect happens.
			if(Session["EquipID"] != null && Session["EquipID"].ToString() != "")
			{
				// The display form is "ID，name". Saving replaces it with the bare ID.
				TextBox4.Text = Session["EquipID"].ToString()+"，"+GetFLMC();
			}
			else
			{
				TextBox4.Text = "空";
			}

			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
			
				//关闭该输出流。所有在此时刻之后进行的输出，都会被忽略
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
			
			// The trimmed value is written back, so the saved ID has no surrounding spaces.
			string tmpstr = TextBox1.Text.ToString().Trim();
			TextBox1.Text = tmpstr;

			if (TextBox1.Text == "")
			{
				JSUtil.Alert(this, "输入的生产设备编号不能为空！");
				return;
			}

			// Only ASCII letters and digits pass. For example, "AB-1" is rejected at '-'.
			for(int i = 0; i < tmpstr.Length; i ++)
			{
				if((tmpstr[i] > 'z') || (tmpstr[i] < 'a'))
				{
					if((tmpstr[i] > '9') || (tmpstr[i] < '0'))
					{
						if((tmpstr[i] > 'Z') || (tmpstr[i] < 'A'))
						{
							JSUtil.Alert(this, "输入的生产设备编号类型(不在0-9,a-z,A-Z范围)有误，请重新输入！");
							return;
						}
					}
				}
			}

			// Rates must be digits only, so "12.5" is rejected. An empty value passes and is then
			// left out of the insert.
			for (int i=0;i<TextBox5.Text.ToString().Length;i++)
			{
				if(TextBox5.Text.ToString()[i] > '9' || TextBox5.Text.ToString()[i] < '0')
				{                
					JSUtil.Alert(this,"输入的制造费用费率类型(不在0-9范围)有误，请重新输入！");
					return;
				}                        
			}

			for (int i=0;i<TextBox6.Text.ToString().Length;i++)
			{
				if(TextBox6.Text.ToString()[i] > '9' || TextBox6.Text.ToString()[i] < '0')
				{                
					JSUtil.Alert(this,"输入的人工费用费率类型(不在0-9范围)有误，请重新输入！");
					return;
				}                        
			}
				
			// Any button other than Exit or Save stops after validation without touching the
			// database.
			if (sender.ToString() == "ToolbarButton - btnSave")
			{
				TextBox4.Text = Session["EquipID"].ToString();

				if (AddEquipinfo() == -1)
					return;
                                                                            
				Session.Add("Event", "ShowEquip");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}
        
	}
}
