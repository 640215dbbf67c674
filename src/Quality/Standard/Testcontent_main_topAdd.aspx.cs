/*
 * Header form for adding an inspection content: a new content number, a description, and
 * optionally an existing number to copy lines from. Entering or choosing the copied number checks
 * that it exists and then points the lower frame at testcontent_main_downAdd.aspx with it. A
 * chooser dialog returns its result through Session on a later request. When Session["Event"] is
 * "AddSave", the fields are validated and stored in Session, and the lower frame's form is
 * submitted. On failure, the event becomes "AddSaveMiss" and the top frame's form is submitted.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Quality.Standard
{
	public class testcontent_main_topAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtContentNumber;
		protected System.Web.UI.WebControls.TextBox txtCopiedContentNumber;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.Label Label3;
		/// <summary>
		/// Each handler opens this connection and closes it on every exit path.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Checks that the number is non-empty, at most 16 characters long and not yet in
		/// 质量检验_检验内容, and that the description is at most 40 characters. It writes nothing to the
		/// database. On success it stores Session["strMatter"] as [number, description, copied
		/// number] and returns 0; otherwise it returns -1.
		/// </summary>
		private int AddSave()
		{
			System.Data.SqlClient.SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			sqlConnection1.Open();
			// The connection opens before validation, so every rejecting branch closes it first.
			if(this.txtContentNumber.Text == "")
			{
				sqlConnection1.Close();
				JSUtil.Alert(this, "检验内容编号不能为空，请填写！");
				JSUtil.ExecuteStartup(this, "document.all.txtContentNumber.focus();");
				return -1;
			}
			else if(txtContentNumber.Text.Length>16)
			{
				sqlConnection1.Close();
				JSUtil.Alert(this,"检验内容编号长度不能大于16！");
				JSUtil.ExecuteStartup(this, "document.all.txtContentNumber.focus(); \n document.all.txtContentNumber.select();");
				return -1;
			}
            else
			{
				sqlCommand1.CommandText = "select count (*) from 质量检验_检验内容 where  检验内容编号=@p0";
				sqlCommand1.Parameters.AddWithValue("@p0", this.txtContentNumber.Text.ToString());
			}
			// COUNT(*) comes back as an int, and any existing row with this number rejects the
			// save.
			if((int)sqlCommand1.ExecuteScalar() > 0)
			{	
				sqlConnection1.Close();
				JSUtil.Alert(this,"此检验内容编号已存在！");
				JSUtil.ExecuteStartup(this,"document.all.txtContentNumber.focus(); \n document.all.txtContentNumber.select();");
				return -1;
			}
			// An empty description is accepted, and only a non-empty one is length-checked.
			if(this.txtDescription.Text != "")
			{
				if(this.txtDescription.Text.Length>40)
				{
					sqlConnection1.Close();
					JSUtil.Alert(this,"说明长度不能大于40！");
					JSUtil.ExecuteStartup(this, "document.all.txtDescription.focus(); \n document.all.txtDescription.select();");
					return -1;
				}
			}
			sqlConnection1.Close();
			string[] strKey = new String[3];
			strKey[0] = txtContentNumber.Text;
			strKey[1] = txtDescription.Text;
			strKey[2] = txtCopiedContentNumber.Text;
			// The edit page reads this array as strKey: index 0 is the number and index 1 becomes
			// the header's 说明.
			Session["strMatter"] = strKey;
			return 0;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx"); 
				Response.End();
			}
			if(!this.Page.IsPostBack)
			{
				// The key passed here is the same string that the HiddenCommon switch below
				// matches to open the chooser.
				txtCopiedContentNumber.Attributes.Add("ondblclick", "return  TextBox_onDblClick('被拷贝检验内容编号');");
			}
			// The choose dialog returns its selection in Session "thingNumber". ViewState
			// "KindCommon" records which field asked for it; without it the value was left by
			// another page's picker and is not used.
			if(Session["thingNumber"]!=null && this.ViewState["KindCommon"]!=null)
			{
				switch(this.ViewState["KindCommon"].ToString())
				{
					case "被拷贝检验内容编号":
						txtCopiedContentNumber.Text = ((String[])Session["thingNumber"])[0];
						// Calls the change handler directly, so a chosen number is checked and the
						// lower frame reloaded just as if it had been typed.
						txtCopiedContentNumber_TextChanged(null,null);
						this.ViewState["KindCommon"] = null;
						Session["thingNumber"] = null;
						break;
					default:
						break;
				}
			}
			else if(Request["HiddenCommon"] != null)
			{
				switch(Request["HiddenCommon"])
				{
					case"被拷贝检验内容编号":
						this.ViewState["KindCommon"] = "被拷贝检验内容编号";
						// KindCommon is set before the dialog opens, so the value returned in
						// Session["thingNumber"] is applied to this field on a later request.
						JSUtil.OpenDialog(this, "testcontent_main_choose.aspx", 380, 520, "testcontent_main_topAdd");
						break;
					default:
						break;
				}
			}
			// Empties HiddenCommon in the browser, so the next postback does not reopen the
			// chooser.
			JSUtil.ExecuteBlock(this, "document.all.HiddenCommon.value=\"\";");

			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{					
					case "AddSave": 
						if(AddSave() == 0)
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].testcontent_main_downAdd");//返回增加检验内容页面的按钮信息
						else
						{
							Session["Event"] = "AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].testcontent_top");	
						}
						break;							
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
			this.txtContentNumber.TextChanged += new System.EventHandler(this.txtContentNumber_TextChanged);
			this.txtCopiedContentNumber.TextChanged += new System.EventHandler(this.txtCopiedContentNumber_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.testcontent_main_topAdd_PreRender);
		}
		#endregion

		private void testcontent_main_topAdd_PreRender(object sender, System.EventArgs e)
		{
			RegisterHiddenField("HiddenCommon", this.Request["HiddenCommon"]);
		}

		/// <summary>
		/// An empty box only opens and closes the connection. A number not found in 质量检验_检验内容
		/// clears the box and alerts instead of reloading the lower frame.
		/// </summary>
		private void txtCopiedContentNumber_TextChanged(object sender, System.EventArgs e)
		{
			System.Data.SqlClient.SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			sqlConnection1.Open();
			if(txtCopiedContentNumber.Text != "")
			{
				sqlCommand1.CommandText = "select count (*) from 质量检验_检验内容 where  检验内容编号=@p0";
				sqlCommand1.Parameters.AddWithValue("@p0", this.txtCopiedContentNumber.Text.ToString());
				if((int)sqlCommand1.ExecuteScalar() < 1)
				{
					sqlConnection1.Close();
					txtCopiedContentNumber.Text = "";
					JSUtil.Alert(this, "无此检验内容编号！");
					JSUtil.ExecuteStartup(this, "document.all.txtCopiedContentNumber.focus();");
					return;
				}
				// The number is URL-encoded into SelectionContentNumber, which the lower frame's
				// page reads to copy rows.
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_down\"].location =\"testcontent_main_downAdd.aspx?SelectionContentNumber=" + Server.UrlEncode(this.txtCopiedContentNumber.Text) + "\"");
			}
			sqlConnection1.Close();
		}

		/// <summary>
		/// Runs the same three number checks as AddSave whenever the number box changes, for early
		/// feedback. It stores nothing in Session.
		/// </summary>
		private void txtContentNumber_TextChanged(object sender, System.EventArgs e)
		{
			System.Data.SqlClient.SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			sqlConnection1.Open();
			if(this.txtContentNumber.Text == "")
			{
				sqlConnection1.Close();
				JSUtil.Alert(this, "检验内容编号不能为空，请填写！");
				JSUtil.ExecuteStartup(this, "document.all.txtContentNumber.focus();");
				return;
			}
			else if(txtContentNumber.Text.Length>16)
			{
				sqlConnection1.Close();
				JSUtil.Alert(this,"检验内容编号长度不能大于16！");
				JSUtil.ExecuteStartup(this, "document.all.txtContentNumber.focus(); \n document.all.txtContentNumber.select();");
				return;
			}
			else
			{
				sqlCommand1.CommandText = "select count (*) from 质量检验_检验内容 where  检验内容编号=@p0";
				sqlCommand1.Parameters.AddWithValue("@p0", this.txtContentNumber.Text.ToString());
			}
			if((int)sqlCommand1.ExecuteScalar() > 0)
			{	
				sqlConnection1.Close();
				JSUtil.Alert(this,"此检验内容编号已存在！");
				JSUtil.ExecuteStartup(this,"document.all.txtContentNumber.focus(); \n document.all.txtContentNumber.select();");
				return;
			}
			sqlConnection1.Close();
		}
	}
}
