/*
 * Lets the signed-in user name another employee as proxy for one document category. The person box
 * is filled through the same HiddenCommon and ViewState["KindCommon"] picker round trip, taking
 * element 0 of the picker's array. The save buttons call AddPosition, which checks the choice with
 * parameterized queries on one open connection and then updates or inserts the user's proxy row
 * for that category. A return of -1 stops the button; a successful save sets Session["Event"] to
 * "ShowAll".
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient ;
using System.Configuration;

namespace brametra.Office.document
{
	/// <summary>
	/// beonthemove_Transaction_surrogate_add 的摘要说明。
	/// </summary>
	public class beonthemove_Transaction_surrogate_add : System.Web.UI.Page
	{
		/// <summary>
		/// Opened only inside AddPosition and closed on each of its return paths.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.DropDownList ddlSort;
		protected System.Web.UI.WebControls.TextBox txtChoosePerson;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/// <summary>
		/// Unlike the handling page, this lists every category, whatever the drafting rights.
		/// </summary>
		private void InitddlSort()
		{
			string strSql = null;

			DBZenberia cDBHexinInterface = new DBZenberia();

			strSql = "select * from 协同办公_公文类别 order by 类别名称";
			cDBHexinInterface.ExecuteSelectCommand(strSql,"协同办公_公文类别");
			ListItem ZZ;
			DataTable theTable = cDBHexinInterface.theDataSet.Tables["协同办公_公文类别"];
			for(int i =0;i<theTable.Rows.Count;i++)
			{				
				ZZ = new ListItem (theTable.Rows[i]["类别名称"].ToString(),theTable.Rows[i]["类别序号"].ToString());
				ddlSort.Items.Add(ZZ);
			}
		}

		int AddPosition()
		{
			SqlCommand command = new SqlCommand();
			command.Connection = this.sqlConnection1 ;
			command.Parameters.Add(new SqlParameter("@ChoosePerson", this.txtChoosePerson.Text.Trim()));
			command.Parameters.Add(new SqlParameter("@ChoosePersonText", this.txtChoosePerson.Text));
			command.Parameters.Add(new SqlParameter("@Uid", Session["uid"].ToString().Trim()));
			
			//检查输入的员工编号是否正确
			command.CommandText = "select * from 基础信息_员工编号 where 员工编号=@ChoosePerson";			
			this.sqlConnection1.Open();
			SqlDataReader testDataReader = command.ExecuteReader();
			// The entered employee number must exist in the staff table.
			if(!testDataReader.Read())
			{
				JSUtil.Alert(this,"您输入的员工编号不存在，请重新输入！");
				testDataReader.Close();
				this.sqlConnection1.Close();
				return -1;
			}
			// Each reader is closed before the next command runs, since the connection holds one
			// open reader at a time.
			testDataReader.Close();
			
			//检查输入的员工代理关系
			command.CommandText = "select 员工编号,用户帐号 from 基础信息_员工编号 where 员工编号=@ChoosePerson and 用户帐号=@Uid";			
			testDataReader = command.ExecuteReader();
			if(testDataReader.Read())
			{
				JSUtil.Alert(this,"不能指定自己为代理人！");
				testDataReader.Close();
				this.sqlConnection1.Close();
				return -1;
			}
			testDataReader.Close();

			//检查输入的员工代理状态
			command.Parameters.Add(new SqlParameter("@Sort", ddlSort.SelectedItem.Value.Trim()));
			// Rejects a mutual proxy: the chosen person already has a row for this category whose
			// proxy is the current user.
			command.CommandText = "select a.*,b.员工编号,b.用户帐号 from 协同办公_办理代理 a ,基础信息_员工编号 b  where a.公文类别=@Sort and a.员工编号=@ChoosePerson";	
			command.CommandText = command.CommandText + " and b.用户帐号=@Uid and a.代理人编号=b.员工编号";			
			testDataReader = command.ExecuteReader();
			if(testDataReader.Read())
			{
				JSUtil.Alert(this,"您所指定的此类公文的代理人，已将此类公文指向您代理，您无法再把公文代理指向他！");
				testDataReader.Close();
				this.sqlConnection1.Close();
				return -1;
			}
			testDataReader.Close();

			//插入数据
			command.CommandText = "select b.员工编号,a.*,b.用户帐号 from 协同办公_办理代理 a ,基础信息_员工编号 b  where a.公文类别=@Sort";	
			command.CommandText = command.CommandText + " and b.用户帐号=@Uid and a.员工编号=b.员工编号";			
			testDataReader = command.ExecuteReader();
			if(testDataReader.Read())
			{
				command.Parameters.Add(new SqlParameter("@UserNumber", testDataReader[0].ToString()));
				command.CommandText = "update 协同办公_办理代理 set 代理人编号=@ChoosePersonText where 员工编号=@UserNumber and 公文类别=@Sort";
				try
				{
					// The lookup reader is still open here, so it is closed before ExecuteNonQuery
					// runs on the same connection.
					testDataReader.Close();
					command.ExecuteNonQuery();
				}
				catch(Exception e2)
				{
					JSUtil.Alert(this, "更新数据库出错，请重新再试！" + e2.Message);
					this.sqlConnection1.Close();
					return -1;
				}	
			}
			else
			{
				testDataReader.Close();
				// When no staff row has the current account, nothing is inserted, yet the method
				// still returns 0.
				command.CommandText = "select 员工编号 from 基础信息_员工编号   where 用户帐号=@Uid";	
				testDataReader = command.ExecuteReader();
				if(testDataReader.Read())
				{
					string UserNumber = testDataReader[0].ToString();
					command.Parameters.Add(new SqlParameter("@UserNumber", UserNumber));
					command.CommandText = "insert into 协同办公_办理代理(公文类别,员工编号,代理人编号) values (@Sort,@UserNumber,@ChoosePersonText)";
					try
					{
						testDataReader.Close();
						command.ExecuteNonQuery();
					}
					catch(Exception e2)
					{
						JSUtil.Alert(this, "更新数据库出错，请重新再试！" + e2.Message);
						this.sqlConnection1.Close();
						return -1;
					}
				}
				testDataReader.Close();
			}		
			this.sqlConnection1.Close();
			return 0;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(((Session["uid"] == null) || (Session["uid"].ToString()=="")))
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!IsPostBack)
			{
				this.InitddlSort();
				this.txtChoosePerson.Attributes.Add("OnDblClick","return TextBoxes_OnDblClick('选择人员')");
			}
			// Picker result: element 0 of the array in Session["thingNumber"] fills the box, and
			// both markers are then cleared so the result is applied once.
			if(this.ViewState["KindCommon"]!=null && Session["thingNumber"]!=null)
			{
				switch(this.ViewState["KindCommon"].ToString())
				{
					case "选择人员":
						this.txtChoosePerson.Text = ((string [])Session["thingNumber"])[0];
						this.ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break;
				}
			}
			else if(Request["HiddenCommon"]!=null && Request["HiddenCommon"]!="")
			{
				switch(Request["HiddenCommon"])
				{
					case "选择人员":
						JSUtil.OpenDialog(this,"beonthemove_personnel_choose.htm",420,600,"beonthemove_Transaction_surrogate_add");
						this.ViewState["KindCommon"] = Request["HiddenCommon"];
						break;
				}
			}
			JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].beonthemove_Transaction_surrogate_add.HiddenCommon.value=\"\"");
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
			this.PreRender += new System.EventHandler(this.beonthemove_Transaction_surrogate_add_PreRender);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{//退出
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			else if(this.txtChoosePerson.Text=="")
			{
				// This check comes before the save cases, so any button other than exit only shows
				// this alert while the person box is empty.
				JSUtil.Alert(this,"请选择代理人！");
				return;
			}
			else if(sender.ToString()=="ToolbarButton - btnSave")
			{
				if(this.AddPosition()==-1) return ;
				Session.Add("Event","ShowAll");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnNext")
			{//保存并录入下一条
				// Save-and-next keeps the dialog open and blanks only the person box, so the
				// chosen category stays selected.
				if(this.AddPosition()==-1) return ;
				this.txtChoosePerson.Text = "";
				Session.Add("Event","ShowAll");
			}
		}

		private void beonthemove_Transaction_surrogate_add_PreRender(object sender, System.EventArgs e)
		{
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
