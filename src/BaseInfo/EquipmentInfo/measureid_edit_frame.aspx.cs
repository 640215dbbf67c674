/*
 * Edits an existing measuring-tool record whose number comes from Session["DataGridSelection"] and
 * is shown read-only. On the first load SetDDL fills the category list and preselects the record's
 * current category through GetGJFL, then SetAll fills name, spec and remark. On save the handler
 * cuts the category id out of the selected "id,name" entry and passes it to EditMeasureinfo, where
 * an empty id clears the category. sqlConnection1 serves the single-row lookups, while
 * sqlConnection2 keeps the category reader open.
 */
namespace brametra.BaseInfo.EquipmentInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		measureid_edit_frame 的摘要说明。
	/// </summary>
	public class measureid_edit_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;


		protected System.Web.UI.WebControls.Label Label1;
		private System.Data.SqlClient.SqlConnection sqlConnection1 =new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// A second connection is needed because SetDDL holds a reader open on sqlConnection2 while
		/// GetGJFL opens and closes sqlConnection1 for each row.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection2 =new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.DropDownList DropDownList1;


		private int EditMeasureinfo(string selectFL)		///修改量具档案信息
		{

			System.Data.SqlClient.SqlCommand mycom=new System.Data.SqlClient.SqlCommand();
			mycom.Connection=this.sqlConnection1;
			if(selectFL!="")
			{
				mycom.CommandText="update  工艺路线_量具编号 set 量具名称=@name,量具规格=@spec,量具分类=@category,备注=@remark where 量具编号=@id ";
				mycom.Parameters.Add(new System.Data.SqlClient.SqlParameter("@category",selectFL));
			}
			else
				mycom.CommandText="update  工艺路线_量具编号 set 量具名称=@name,量具规格=@spec,量具分类=NULL, 备注=@remark where 量具编号=@id ";//更改量具纪录
			mycom.Parameters.Add(new System.Data.SqlClient.SqlParameter("@name",this.TextBox2.Text));
			mycom.Parameters.Add(new System.Data.SqlClient.SqlParameter("@spec",this.TextBox3.Text));
			mycom.Parameters.Add(new System.Data.SqlClient.SqlParameter("@remark",this.TextBox5.Text));
			mycom.Parameters.Add(new System.Data.SqlClient.SqlParameter("@id",this.TextBox1.Text));
			// Opened outside the try, so a failure to connect throws out of this method instead of
			// showing the alert.
			this.sqlConnection1.Open();
			try
			{
				mycom.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress, 371, null, "量具编号修改成功！"); 
			}
			catch(Exception er)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+er.Message);
				this.sqlConnection1.Close();
				return -1;
			}
			this.sqlConnection1.Close();
			return 0;

		}
		/// <summary>
		/// Returns the current category of tool BH, or null when no such row exists; a stored NULL
		/// comes back as an empty string through ToString.
		/// </summary>
		private string GetGJFL(string BH)
		{
			string FL=null;
			System.Data.SqlClient.SqlCommand mycom=new System.Data.SqlClient.SqlCommand();
			mycom.Connection=this.sqlConnection1;
			mycom.CommandText="select  量具分类  from 工艺路线_量具编号 where 量具编号=@id";
			mycom.Parameters.Add(new System.Data.SqlClient.SqlParameter("@id",BH));
			this.sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader mydr=mycom.ExecuteReader();
			while(mydr.Read())
			{
				FL=mydr[0].ToString();
			}
			mydr.Close();
			this.sqlConnection1.Close();
			return FL;
		}
		/// <summary>
		/// Fills name, spec and remark for the selected tool; when no row matches, the boxes keep
		/// whatever they held.
		/// </summary>
		private void SetAll()
		{
			System.Data.SqlClient.SqlCommand mycom=new System.Data.SqlClient.SqlCommand();
			mycom.Connection=this.sqlConnection1;
			mycom.CommandText="select  量具名称,量具规格,备注  from 工艺路线_量具编号 where 量具编号=@id";
			mycom.Parameters.Add(new System.Data.SqlClient.SqlParameter("@id",Session["DataGridSelection"].ToString()));
			this.sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader mydr=mycom.ExecuteReader();
			if(mydr.Read())
			{
				this.TextBox2.Text =mydr[0].ToString();
				this.TextBox3.Text =mydr[1].ToString();
				this.TextBox5.Text =mydr[2].ToString();
			}
			mydr.Close();
			this.sqlConnection1.Close();
		}
		private void SetDDL()
		{
			System.Data.SqlClient.SqlCommand mycom=new System.Data.SqlClient.SqlCommand();
			mycom.Connection=this.sqlConnection2;
			this.sqlConnection2.Open();
			mycom.CommandText="select 分类编号,分类名称  from 工艺路线_量具分类 ";
			System.Data.SqlClient.SqlDataReader mydr=mycom.ExecuteReader();
			// Index 0 is the placeholder 空, so i counts from 1 and equals each added entry's
			// position; e.g. the third category read lands at index 3.
			this.DropDownList1.Items.Clear();
			this.DropDownList1.Items.Add("空");
			int i=0;
			Boolean Equaled=false;
			while(mydr.Read())
			{
				i++;
				// Entries use a plain comma between id and name, and the save handler relies on it
				// to cut the id back out.
				this.DropDownList1.Items.Add(String.Format("{0},{1}" ,mydr[0].ToString() ,mydr[1].ToString()) );
				// GetGJFL runs once for every category row; a tool without a category matches
				// nothing, which leaves 空 selected.
				if(mydr[0].ToString()==GetGJFL(Session["DataGridSelection"].ToString()))
				{
					this.DropDownList1.SelectedIndex=i;
					Equaled=true;
				}
			}
			if(!Equaled)
			{
				this.DropDownList1.SelectedIndex=0;
			}
			mydr.Close();
			this.sqlConnection2.Close();
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// 在此处放置用户代码以初始化页面

			if (!IsPostBack)
			{
				// Filled only on the first request so postbacks keep the user's edits; SetDDL runs
				// before SetAll, and both need Session["DataGridSelection"] to be set.
				this.TextBox1.Text=Session["DataGridSelection"].ToString();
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

		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/// <summary>
		/// Exit returns the same SubmitForm value as a successful save.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
			if(this.TextBox2.Text=="")
			{
				JSUtil.Alert(this ,"输入的量具名称不能为空！");
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				string selectFL="";
				//判断是否保存到新的分类下
				if (DropDownList1.SelectedItem.Text.ToString()!="空") //判断是否选择了分类
				{
					// Takes everything before the first comma as the category id; e.g. "03,Gauges"
					// gives 03, so later commas in a name do not matter.
					for(int i=0;i<DropDownList1.SelectedItem.Text.ToString().Length;i++)
					{
						if(DropDownList1.SelectedItem.Text.ToString()[i]==',')		//判断其中的，，,是编号与名称的分隔符
						{
							selectFL=DropDownList1.SelectedItem.Text.ToString().Substring(0,i);
							break;
						}
					}
				}
				if(EditMeasureinfo(selectFL)==-1)
				{
					return;
				}
				Session.Add("Event","ShowMeasure");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}
	}
}
