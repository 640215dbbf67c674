/*
 * Form for editing the die number held in Session["DataGridSelection"]. On first load the number
 * is shown locked in TextBox1. SetDDL lists every class as "number,name" behind a leading "空"
 * entry and selects the die's current class, and SetAll fills name, spec and remark from the
 * stored row. On save, the class number is cut from the selected item's text and EditDieinfo
 * rewrites the row, storing NULL for "空". Session["Event"] then becomes ShowDie and the window
 * closes with returnValue "SubmitForm".
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using Microsoft.Web.UI.WebControls;
namespace brametra.BaseInfo.EquipmentInfo
{
	/// <summary>
	/// dieid_edit_frame 的摘要说明。
	/// </summary>
	public class dieid_edit_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		/// <summary>
		/// Two connections are needed because SetDDL keeps a reader open on sqlConnection2 while
		/// GetMJFL opens and closes sqlConnection1 for each row. A connection with an open data
		/// reader cannot run another command.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		SqlConnection sqlConnection2 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// selectFL is a class number or ""; "" sets the class column to NULL instead of binding a
		/// parameter. Returns -1 after an alert if the update throws, otherwise 0, even when no row
		/// matched the number.
		/// </summary>
		private int EditDieinfo(string selectFL)
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			if(selectFL!="")
			{
				myCommand.CommandText="update  工艺路线_模具编号 set 模具名称=@DieName,模具规格=@DieSpec,模具分类=@DieClass,备注=@Remark where 模具编号=@DieNo ";
				myCommand.Parameters.Add(new SqlParameter("@DieClass",selectFL));
			}
			else
			{
				myCommand.CommandText="update  工艺路线_模具编号 set 模具名称=@DieName,模具规格=@DieSpec,模具分类=NULL, 备注=@Remark where 模具编号=@DieNo ";
			}
			myCommand.Parameters.Add(new SqlParameter("@DieName",TextBox2.Text));
			myCommand.Parameters.Add(new SqlParameter("@DieSpec",TextBox3.Text));
			myCommand.Parameters.Add(new SqlParameter("@Remark",TextBox5.Text));
			myCommand.Parameters.Add(new SqlParameter("@DieNo",TextBox1.Text));
			
			sqlConnection1.Open();

			try
			{
				myCommand.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,373,null,"模具编号修改成功！");
			}
			catch (Exception e1)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+e1.Message);
				sqlConnection1.Close();
				return -1;
			}

			sqlConnection1.Close();
			return 0;
		}

		/// <summary>
		/// Returns the die's stored class number. It is null when no row matches and "" when the
		/// column is NULL, because DBNull converts to an empty string. If several rows match, the
		/// last value is returned.
		/// </summary>
		private string GetMJFL(string BH)
		{
			string str=null;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;

			myCommand.CommandText="select  模具分类  from 工艺路线_模具编号 where 模具编号=@DieNo";
			myCommand.Parameters.Add(new SqlParameter("@DieNo",BH));

			sqlConnection1.Open();
			SqlDataReader myReader = myCommand.ExecuteReader();
			while (myReader.Read())
			{
				str=myReader[0].ToString();
			}
			myReader.Close();
			sqlConnection1.Close();
			return str;
		}


		/// <summary>
		/// If no row matches, the three text boxes keep their previous contents.
		/// </summary>
		private void SetAll()
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;

			myCommand.CommandText="select  模具名称,模具规格,备注  from 工艺路线_模具编号 where 模具编号=@DieNo";
			myCommand.Parameters.Add(new SqlParameter("@DieNo",Session["DataGridSelection"].ToString()));

			sqlConnection1.Open();
			SqlDataReader myReader = myCommand.ExecuteReader();


			if (myReader.Read())
			{
				TextBox2.Text=myReader[0].ToString();
				TextBox3.Text=myReader[1].ToString();
				TextBox5.Text=myReader[2].ToString();
			}

			myReader.Close();
			sqlConnection1.Close();

		}

		/// <summary>
		/// Item 0 is "空", so counter i, incremented before each row is added, equals that row's
		/// item index; a match on the third row selects index 3. GetMJFL runs once per row, one
		/// extra query each. If several rows match, the last one stays selected.
		/// </summary>
		private void SetDDL()
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection2;
			sqlConnection2.Open();
			myCommand.CommandText=string.Format("select 分类编号,分类名称  from 工艺路线_模具分类 ");

			SqlDataReader myReader = myCommand.ExecuteReader();
			DropDownList1.Items.Clear();
			DropDownList1.Items.Add("空");
			int i=0;

			bool flag=false;

			while (myReader.Read())
			{
				i=i+1;
				DropDownList1.Items.Add(string.Format("{0},{1}",myReader[0].ToString(),myReader[1].ToString()));
				if(myReader[0].ToString()==GetMJFL(Session["DataGridSelection"].ToString()))
				{
					DropDownList1.SelectedIndex=i;
					flag=true;
				}
			}
			// With no match the die has no class, so "空" is selected.
			if( !flag ) //没有找到指定的项(说明没有所属分类)，则
			{
				DropDownList1.SelectedIndex = 0;
			}

			myReader.Close();
			sqlConnection2.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			//这里的输入的模具编号，禁止输入
			if(!IsPostBack)
			{
				// Filling only on the first load keeps the user's edits. On a postback, view state
				// restores the boxes and the list, and refilling them would overwrite what the
				// click handler reads.
				TextBox1.Text=Session["DataGridSelection"].ToString();
				this.TextBox1.Enabled=false;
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


		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit") 
			{
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
			if(TextBox2.Text == "")
			{
				JSUtil.Alert(this,"输入的模具名称不能为空！");
				return;
			}

			if(sender.ToString() == "ToolbarButton - btnSave") 
			{
				string tempSelectFL="";
				// Item text is "number,name", and the class number is the part before the first
				// comma; "05,name" gives "05". Text without a comma leaves "", which saves as
				// NULL.
				if(DropDownList1.SelectedItem.Text.ToString()!="空")
				{
					for(int i=0;i<DropDownList1.SelectedItem.Text.ToString().Length;i++)
					{
						if(DropDownList1.SelectedItem.Text.ToString()[i]==',')
						{
							tempSelectFL=DropDownList1.SelectedItem.Text.ToString().Substring(0,i);
							break;
						}

					}
				}
				if(EditDieinfo(tempSelectFL)==-1) return;
				
				// ShowDie stays in the shared session after this window closes.
				Session.Add("Event","ShowDie");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
		}
	}
}
