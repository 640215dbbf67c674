/*
 * Edits the production-equipment row whose ID is in session "DataGridSelection". On the first
 * load, it shows the ID read-only and fills DropDownList1 with "空" plus one "code,name" entry per
 * category, selecting the row's current category. SetAll then loads the remaining fields. On save,
 * it checks the rate fields, takes the category code from the chosen entry, and EditEquipinfo
 * writes an UPDATE keyed on the ID. There are two connections because SetDDL keeps a reader open
 * on sqlConnection2 while GetSBFL opens and closes sqlConnection1 for each row.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	/// equipments_edit_frame 的摘要说明。
	/// </summary>
	public class equipments_edit_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox7;
		protected System.Web.UI.WebControls.TextBox TextBox6;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		private SqlConnection sqlConnection2 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// An empty selectFL or an empty rate field sets that column to NULL, so clearing a field
		/// removes the stored value. Returns -1 after an alert on failure and 0 on success.
		/// </summary>
		private int EditEquipinfo(string selectFL)
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;

			cmd.CommandText = "update  工艺路线_生产设备 set 生产设备名称=@mc,生产设备规格=@gg ";
			cmd.Parameters.Add("@mc", TextBox2.Text);
			cmd.Parameters.Add("@gg", TextBox3.Text);

			if(selectFL != "")
			{
				cmd.CommandText += ",设备分类=@fl";
				cmd.Parameters.Add("@fl", selectFL);
			}
			else
			{
				cmd.CommandText += ",设备分类=NULL ";
			}

			if(TextBox5.Text.ToString() != "")
			{
				cmd.CommandText += ",制造费用费率=@zzfl ";
				cmd.Parameters.Add("@zzfl", TextBox5.Text);
			}
			else
			{
				cmd.CommandText += ",制造费用费率=NULL ";
			}
			
			if(TextBox6.Text.ToString() != "")
			{
				cmd.CommandText += ",人工费用费率=@rgfl ";
				cmd.Parameters.Add("@rgfl", TextBox6.Text);
			}
			else
			{
				cmd.CommandText += ",人工费用费率=NULL ";
			}

			//备注可以为空
			cmd.CommandText += ",备注=@bz where 生产设备编号=@bh ";
			// @bh comes from the disabled TextBox1, which was filled from "DataGridSelection" on
			// the first load, so the update hits the row that opened the dialog.
			cmd.Parameters.Add("@bz", TextBox7.Text);
			cmd.Parameters.Add("@bh", TextBox1.Text);
			
			sqlConnection1.Open();

			try 
			{

				cmd.ExecuteNonQuery();	
				
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,381,null,"生产设备编号修改成功！");
			} 
			catch(Exception ee) 
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + ee.Message);
				sqlConnection1.Close();
				return -1;
			}

			sqlConnection1.Close();

			return 0;
		}

		/// <summary>
		/// Returns the category code of the last matching row, or null when no row matches. A
		/// database NULL reads as "" through DBNull.ToString(), so it matches no code in the list.
		/// </summary>
		private string GetSBFL(string BH)
		{
			string   SBFLBH=null;

			SqlCommand myCommand=new SqlCommand();

			myCommand.Connection=sqlConnection1;
			myCommand.CommandText="select  设备分类  from 工艺路线_生产设备 where 生产设备编号=@bh";
			myCommand.Parameters.Add("@bh", BH);

			sqlConnection1.Open();

			SqlDataReader rr=myCommand.ExecuteReader();

			while(rr.Read())
			{
				SBFLBH=rr[0].ToString();
			}
			rr.Close();
			sqlConnection1.Close();

			return SBFLBH;
		}
	    
	    private void SetAll()
	    {
			
			SqlCommand myCommand3=new SqlCommand();

			myCommand3.Connection=sqlConnection1;
			myCommand3.CommandText="select  生产设备名称,生产设备规格,制造费用费率,人工费用费率,备注  from 工艺路线_生产设备 where 生产设备编号=@bh";
			myCommand3.Parameters.Add("@bh", Session["DataGridSelection"].ToString());

			sqlConnection1.Open();

			SqlDataReader myReader4=myCommand3.ExecuteReader();

			if(myReader4.Read())
			{
				TextBox2.Text=myReader4[0].ToString();
				TextBox3.Text=myReader4[1].ToString();
				TextBox5.Text=myReader4[2].ToString();
				TextBox6.Text=myReader4[3].ToString();
				TextBox7.Text=myReader4[4].ToString(); 	
			}
			myReader4.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Index 0 is "空", and j counts category rows, so the matching row's index equals j. For
		/// example, if the third category matches, j=3. GetSBFL is called again for every row with
		/// the same ID.
		/// </summary>
		private void SetDDL()
		{
			SqlCommand myCommand2=new SqlCommand();

			myCommand2.Connection=sqlConnection2;
			sqlConnection2.Open();

			myCommand2.CommandText=string.Format("select 分类编号,分类名称  from 工艺路线_设备分类 ");

			SqlDataReader myReader3=myCommand2.ExecuteReader();

			DropDownList1.Items.Clear();
			DropDownList1.Items.Add("空");
			
			int j=0;

			bool flag=false;

			while(myReader3.Read())
			{
				j++;
				DropDownList1.Items.Add(String.Format("{0},{1}",myReader3[0].ToString(),myReader3[1].ToString()));
			
				if(myReader3[0].ToString()==GetSBFL(Session["DataGridSelection"].ToString()))
				{
					DropDownList1.SelectedIndex=j;
					flag=true;
				}
			}
			// When there is no match, including a NULL category, "空" is selected.
			if(flag==false)
			{
				DropDownList1.SelectedIndex=0;
			}
			myReader3.Close();
			sqlConnection2.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{

			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
			
				//关闭该输出流。所有在此时刻之后进行的输出，都会被忽略
				Response.End();
				return;
			}

			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{
				// This runs only on the first load, so the user's edits on a postback are not
				// overwritten by database values.
				TextBox1.Text=Session["DataGridSelection"].ToString();
				TextBox1.Enabled=false;
				SetDDL();	
				SetAll();		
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

			// Rates must be digits only. An empty value passes and is saved as NULL.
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

			if (sender.ToString() == "ToolbarButton - btnSave")
			{
				string selectFL="";

				// Takes the code before the first comma. For example, "A01,lathe" gives "A01".
				// "空", or an entry with no comma, leaves selectFL empty, which saves NULL.
				if(DropDownList1.SelectedItem.Text.ToString()!="空")
				{
					for(int i=0;i<DropDownList1.SelectedItem.Text.ToString().Length;i++)
					{
						if(DropDownList1.SelectedItem.Text.ToString()[i]==',')
						{
							selectFL=DropDownList1.SelectedItem.Text.ToString().Substring(0,i);
							break;
						}
					}
				}
				if (EditEquipinfo(selectFL)== -1)
					return;

                
				// Sets "Event" to "ShowEquip" and the same window.returnValue as the add dialog
				// before closing.
				Session.Add("Event", "ShowEquip");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}
	}
}
