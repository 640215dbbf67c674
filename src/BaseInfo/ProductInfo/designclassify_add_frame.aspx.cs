/*
 * Adds design classifications to 物料档案_设计分类 from a dialog with a name box and a remark box. The
 * toolbar handler validates both boxes and calls AddDesign, which refuses duplicates, inserts the
 * row and logs its generated number. Afterwards Session["Event"] is set to ShowAll for the list
 * page. When a selection exists in Session, the boxes start filled from that record.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra;

namespace brametra.BaseInfo.ProductInfo
{
	/// <summary>
	/// designclassify_add_frame 的摘要说明。
	/// </summary>
	public class designclassify_add_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtDesign;
		protected System.Web.UI.WebControls.TextBox txtRemark;

		private System.Data.SqlClient.SqlConnection sqlConnection1= new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Returns -1 after alerting when the name already exists or the insert fails, 0 after a
		/// successful insert.
		/// </summary>
		private int AddDesign()
		{
			SqlCommand mycommand= new SqlCommand();
			mycommand.Connection= sqlConnection1;

			mycommand.CommandText= "select 设计分类 from 物料档案_设计分类 where 设计分类=@Design";
			mycommand.Parameters.Add(new SqlParameter("@Design",txtDesign.Text));
			sqlConnection1.Open();
			SqlDataReader dr;
			dr= mycommand.ExecuteReader();
			if(dr.Read())
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1506));
				dr.Close();
				sqlConnection1.Close();
				return -1;
			}
			// The reader must be closed before the same connection can run the insert.
			dr.Close();

			mycommand.CommandText= "insert into 物料档案_设计分类(设计分类,备注) values (@Design,@Remark)";
			// @Design from the duplicate check stays in the collection, so the insert and the
			// follow-up select reuse it.
			mycommand.Parameters.Add(new SqlParameter("@Remark",txtRemark.Text));
			try
			{
				mycommand.ExecuteNonQuery();
			}
			catch(System.Exception e)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+e.Message);
				sqlConnection1.Close();
				return -1;
			}

			// Reads back the auto number of the new row by its name, unique after the check above,
			// for the log entry.
			mycommand.CommandText="select 自动编号 from 物料档案_设计分类 where 设计分类=@Design";
			dr= mycommand.ExecuteReader();
			if(dr.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,49,dr[0].ToString(),"增加设计分类成功！");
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

			if(!IsPostBack)
			{
				if(Session["DataGridSelection"]!=null)
				{
					// The selection text is taken as the classification name and its stored remark
					// is loaded into the remark box.
					txtDesign.Text = Session["DataGridSelection"].ToString();
					SqlCommand mycommand= new SqlCommand();
					mycommand.Connection= sqlConnection1;
					
					mycommand.CommandText= "select 备注 from 物料档案_设计分类 where 设计分类=@Design";
					mycommand.Parameters.Add(new SqlParameter("@Design",Session["DataGridSelection"].ToString()));
					sqlConnection1.Open();
					SqlDataReader dr;
					dr= mycommand.ExecuteReader();

					if(dr.Read())
					{
						txtRemark.Text = dr[0].ToString();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ID = "designclassify_add_frame";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Exit is handled before validation so the dialog can close with empty boxes; it sets
			// ShowAll and returns SubmitForm as the dialog's return value.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				Session.Add("Event","ShowAll");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}

			if(txtDesign.Text=="")
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1507));
				return;
			}
			if(txtRemark.Text=="")
			{
				JSUtil.Alert(this,new ZenberiaDataBase().Info(1508));
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				if(AddDesign()==-1)
					return;
				Session.Add("Event","ShowAll");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnNext")
			{
				if(AddDesign()==-1)
					return;
				// Clears the boxes for another entry while the dialog stays open.
				txtDesign.Text="";
				txtRemark.Text="";
				Session.Add("Event","ShowAll");
				return;
			}
		}
	}
}
