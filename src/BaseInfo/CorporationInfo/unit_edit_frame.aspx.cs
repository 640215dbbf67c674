/*
 * Edits one department row, opened with its code in the MenuID query string. The first load fills
 * the boxes through ShowMenu. A later postback carrying the Session event "UpdateMenu" checks the
 * name and phone, then updateMenu rewrites the row found by the old code held in
 * Session["EventArg"]. Failure sets the event to "Editbrush" and resubmits the top frame; success
 * resubmits the left frame, which reads the same event to refresh its tree.
 */
namespace brametra.BaseInfo.CorporationInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient ;
	using System.Configuration;

	//menu中使用的一个编辑菜单的窗口
	/// <summary>
	///		unit_edit_frame 的摘要说明。
	/// </summary>
	public class unit_edit_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label label1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		protected System.Web.UI.WebControls.TextBox TxtNumber;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label17;
		protected System.Web.UI.WebControls.RegularExpressionValidator revphone;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox TextBox1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			sqlConnection1.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			if (Session["uid"] == null ||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
			}
			else
			{
				if (!this.IsPostBack)
				{
					//不是回发， 则进行编辑菜单界面的初始化
					if(Request.QueryString["MenuID"] == null || Request.QueryString["MenuID"] == "") 
					{

						return ;
					}
					string menuID=Request["MenuID"] ;

					ShowMenu();
				}
				else
				{
					//是回发， 下面是客户保存编辑信息后触发的事件，需要对进行修改信息
					if(Session["Event"] != null)
					{ 
						// Only "UpdateMenu" is handled; any other event leaves the page as posted.
						switch(Session["Event"].ToString())
						{
							case "UpdateMenu":
								if(this.TextBox1.Text == "")
								{
									JSUtil.Alert(this,"部门名称不能为空！");
									Session.Add("Event","Editbrush") ;
									JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].unit_top");
									return ;
								}
								//对部门的行政电话进行匹配性验证
								this.revphone.Validate() ;
								if(!this.revphone.IsValid)
								{
									Session.Add("Event","Editbrush") ;
									JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].unit_top");
									JSUtil.Alert(this,new ZenberiaDataBase().Info(1038));
									return ;
								}
							
								// EventArg holds the code the row had before editing, which the
								// where clause needs because the code itself can be changed.
								if(updateMenu(Session["EventArg"].ToString())== -1) 
								{
									Session.Add("Event","Editbrush");
									JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].unit_top");
									break ;
								}
								//如果已经将该结点，加入到树型控件左侧， 则提交
								JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].unit_left");
								break ;
						}
					}
				}
			}
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// 必需的设计器支持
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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Copies the first returned row into the boxes in column order; if no row matches, the
		/// boxes keep their current text.
		/// </summary>
		private void ShowMenu()
		{
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			if(Request.QueryString["MenuID"] != null && Request.QueryString["MenuID"] != "")
			{
				cmd.CommandText = "select  部门编号,部门名称,负责人,电话,地址,备注 from  基础信息_部门编号 where 部门编号=@MenuID";
				cmd.Parameters.Add(new SqlParameter("@MenuID",Request.QueryString["MenuId"].ToString()));
			}
			else
				cmd.CommandText = "select  部门编号,部门名称,负责人,电话,地址,备注 from  基础信息_部门编号";
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			if(dr.Read()){
				this.TxtNumber.Text=dr[0].ToString();
				this.TextBox1.Text=dr[1].ToString() ;
				this.TextBox2.Text=dr[2].ToString() ;
				this.TextBox3.Text=dr[3].ToString() ;
				this.TextBox4.Text=dr[4].ToString() ;
				this.TextBox5.Text=dr[5].ToString() ;
			}
			dr.Close();
  
			sqlConnection1.Close();
		}

		/// <summary>
		/// Returns -1 after an alert when the update fails, and 0 otherwise. Every column, the code
		/// included, is overwritten from the boxes, so a changed code renames the row.
		/// </summary>
		private int updateMenu(string MenuID)
		{
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			cmd.CommandText="update  基础信息_部门编号 set  部门编号=@Number,部门名称=@Name,负责人=@Person,电话=@Phone,地址=@Address,备注=@Remark   where 部门编号=@MenuID";
			cmd.Parameters.Add(new SqlParameter("@Number",TxtNumber.Text));
			cmd.Parameters.Add(new SqlParameter("@Name",TextBox1.Text));
			cmd.Parameters.Add(new SqlParameter("@Person",TextBox2.Text));
			cmd.Parameters.Add(new SqlParameter("@Phone",TextBox3.Text));
			cmd.Parameters.Add(new SqlParameter("@Address",TextBox4.Text));
			cmd.Parameters.Add(new SqlParameter("@Remark",TextBox5.Text));
			cmd.Parameters.Add(new SqlParameter("@MenuID",MenuID));
			sqlConnection1.Open();
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				JSUtil.Alert(this,e.Message);
				sqlConnection1.Close();
				return -1;
			}

			// The log lookup uses the new code in @Number, since after the update the old code may
			// no longer exist.
			cmd.CommandText="select 自动编号 from 基础信息_部门编号 where 部门编号=@Number";
			SqlDataReader dr=cmd.ExecuteReader();
			if(dr.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,13,dr[0].ToString(),"修改菜单信息成功！");
			}
			dr.Close();

			sqlConnection1.Close();
			return 0;
		}
	}
}
