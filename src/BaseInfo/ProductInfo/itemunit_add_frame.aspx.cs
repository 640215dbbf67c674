/*
 * Adds a unit with an optional remark to the unit table from a dialog page. On first load
 * Page_Load checks the login and prefills the unit from the session's DataGridSelection and its
 * remark from the table. The toolbar handler checks that the unit text is not empty and calls
 * AddUnit. On success it sets Event to ShowAll and returns SubmitForm to the opener before
 * closing; btnNext instead clears the fields for another entry.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb;
using Microsoft.Web.UI.WebControls;

namespace brametra.BaseInfo.ProductInfo
{
	/// <summary>
	/// itemunit_add_frame 的摘要说明。
	/// </summary>
	public class itemunit_add_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtUnit;
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private int AddUnit()
		{
			SqlCommand sqlComm=new SqlCommand();
			sqlComm.Connection=sqlConnection1;

			sqlComm.CommandText="select 物料单位 from 物料档案_物料单位 where 物料单位=@unit";
			sqlComm.Parameters.Add(new SqlParameter("@unit",txtUnit.Text));
			
			sqlConnection1.Open();
			
			SqlDataReader dr = sqlComm.ExecuteReader();
			// Any matching row counts as a duplicate, and the reader and connection are closed
			// before the early return.
			if(dr.Read())
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1506));
				dr.Close();
				sqlConnection1.Close();
				return -1;
			}			
			
			// The reader has to be closed before the same connection runs the insert, because a
			// connection serves one open reader at a time.
			dr.Close();

			sqlComm.CommandText="insert into 物料档案_物料单位(物料单位,备注) values (@unit,@remark)";
			sqlComm.Parameters.Add(new SqlParameter("@remark",txtRemark.Text));

			try
			{				
				sqlComm.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection1.Close();
				return -1;
			}

			
			// The new row's auto number is read back by unit name and written to the log. If no
			// row comes back, nothing is logged but 0 is still returned.
			sqlComm.CommandText="select 自动编号 from 物料档案_物料单位 where 物料单位=@unit";

			dr=sqlComm.ExecuteReader();
			if(dr.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,47,dr[0].ToString(),"增加物料单位成功！");
			}
			dr.Close();
			
			sqlConnection1.Close();

			return 0;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// First load only, so postbacks keep what the user typed.
			if(!IsPostBack)
			{

				if(Session["DataGridSelection"]!=null)
				{
					txtUnit.Text=Session["DataGridSelection"].ToString();

					SqlCommand sqlComm=new SqlCommand();
					sqlComm.Connection=sqlConnection1;
					sqlComm.CommandText="select 备注 from 物料档案_物料单位 where 物料单位=@unit";
					sqlComm.Parameters.Add(new SqlParameter("@unit",Session["DataGridSelection"].ToString()));
					sqlConnection1.Open();
			
					SqlDataReader dr=sqlComm.ExecuteReader();
					if(dr.Read())
					{
						txtRemark.Text=dr[0].ToString();
					}

					dr.Close();
					sqlConnection1.Close();
				}
				
				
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ID = "designclassify_add_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		
		/// <summary>
		/// Exit saves nothing, but still sets Event to ShowAll and returns SubmitForm before
		/// closing.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				Session.Add("Event","ShowAll");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
			
			// This check sits after the exit branch and before save and next, so exit works with
			// an empty field.
			if(txtUnit.Text=="")
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1507));
				return;
			}
			
			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				if(AddUnit()==-1)
				{
					return;
				}

				Session.Add("Event","ShowAll");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
			
			// Next keeps the dialog open and clears both fields. Event is set to ShowAll, but no
			// return value is written here.
			if(sender.ToString()=="ToolbarButton - btnNext")
			{
				if(AddUnit()==-1)
				{
					return;
				}
				
				txtUnit.Text="";
				txtRemark.Text="";

				Session.Add("Event","ShowAll");

			}

		}
			

	}
}
