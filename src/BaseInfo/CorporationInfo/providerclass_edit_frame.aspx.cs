/*
 * Edits one supplier category's code and name in the main frame. The first request fills the two
 * text boxes from the row whose code is the MenuID query-string value. A postback carrying Session
 * "Event" "UpdateMenu", which the top frame's save button sets along with the old code in
 * "EventArg", writes the boxes back through updateMenu. It then hands control to the left frame,
 * or back to the top frame when the name is empty.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace brametra.BaseInfo.CorporationInfo
{
	public class providerclass_edit_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TxtName;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		protected System.Web.UI.WebControls.Label Label18;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label1;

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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.ID = "providerclass_edit_frame";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The connection string is set on every request, before the login check, because both
			// ShowMenu and updateMenu open this connection without assigning one.
			sqlConnection1.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                this.Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }
            if (!Page.IsPostBack)
            {
                ShowMenu();
            }
            else
            {
                if (Session["Event"] != null)
                {
                    switch (Session["Event"].ToString())
                    {
                        case "UpdateMenu":
                            if (TxtName.Text == "")
                            {
                                JSUtil.Alert(this, "分类名称不能为空！");
                                // Replaces the pending "UpdateMenu" with "Editbrush". Submitting
                                // the top frame's form next makes its Page_Load consume that value
                                // and show the edit toolbar again, so the name can be corrected.
                                Session.Add("Event", "Editbrush");
                                JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].providerclass_top");
                                break;
                            }
                            // A result of -1 means the update threw and an alert is already
                            // queued, so the left frame is not submitted and the tree keeps its
                            // old label.
                            if (this.updateMenu(Session["EventArg"].ToString()) == -1) break;
                            // Session "Event" is still "UpdateMenu" at this point, which is what
                            // the left frame's Page_Load needs to relabel the node named by
                            // EventArg.
                            JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].providerclass_left");
                            break;
                    }
                }

            }
		}
		private void ShowMenu()
		{
			SqlCommand thecommand=new SqlCommand();
			thecommand.Connection=sqlConnection1;
			if(Request.QueryString["MenuID"]!=null&&Request.QueryString["MenuID"]!="")
			{
				thecommand.CommandText="select   分类编号,分类名称 from 基础信息_供应商分类 where 分类编号=@MenuID";
				thecommand.Parameters.Add(new SqlParameter("@MenuID",Request.QueryString["MenuId"].ToString()));
			}
			else
			{
				thecommand.CommandText="select   分类编号,分类名称 from  基础信息_供应商分类";
			}

			sqlConnection1.Open();

			SqlDataReader dr=thecommand.ExecuteReader();
			// Without MenuID the unfiltered query runs and only its first returned row is shown.
			// When no row comes back the boxes stay empty.
			if(dr.Read())
			{
				txtNumber.Text=dr[0].ToString();
				TxtName.Text=dr[1].ToString();
			}
			dr.Close();
			sqlConnection1.Close();


		}

		/// <summary>
		/// Returns 0 on success and -1 when the UPDATE throws. MenuID is the code before editing,
		/// so the WHERE clause finds the row even when the user typed a new code into txtNumber.
		/// </summary>
		private int updateMenu(string MenuID)
		{
			SqlCommand thecommand=new SqlCommand();
			thecommand.Connection=sqlConnection1;

            thecommand.CommandText = @"update  基础信息_供应商分类 set 分类编号=@Number,分类名称=@Name where 分类编号=@MenuID";
            thecommand.Parameters.Add(new SqlParameter("@Number", this.txtNumber.Text));
            thecommand.Parameters.Add(new SqlParameter("@Name", this.TxtName.Text));
            thecommand.Parameters.Add(new SqlParameter("@MenuID", MenuID));
			
			sqlConnection1.Open();

			try
			{
				thecommand.ExecuteNonQuery();
			}
			catch(Exception exc)
			{
				JSUtil.Alert(this,"更新记录出错"+exc.Message);
				sqlConnection1.Close();
				return -1;
			}
			// This reuses the same command with its parameters still attached, so @Number now
			// matches archive rows under the new code. Only the first such row's 自动编号 is logged,
			// and nothing is logged when the category has no archive rows.
			thecommand.CommandText="select 自动编号 from 基础信息_供应商档案  where 分类编号=@Number";
			SqlDataReader dr=thecommand.ExecuteReader();
			if(dr.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress,17,dr[0].ToString(),"更新供应商档案成功！");
                
			}
			dr.Close();
			sqlConnection1.Close();



			return 0;

		}



	}
}
