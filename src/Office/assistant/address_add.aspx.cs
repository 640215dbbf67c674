/*
 * Add-or-edit form for one address-book entry. A numeric keyWord in the query string loads that
 * person's record and marks the page for update; with no keyWord, a save inserts a new record.
 * Saving is not started by a button on this page. The address_top toolbar sets Session["Event"] to
 * SaveData or SaveDataNext and posts this page. Save then builds one parameterised statement from
 * two parallel lists: TextFields holds the column names and Boxes holds the text boxes. Sex and
 * birthday are handled on their own. Afterwards script either reopens a blank form or returns to
 * address_main.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

//////////////////////////////////////////////////////////////////////////////////////////////////////////////
///  文件名：address_add.aspx.cs
///  文件功能描述：通讯簿增加、修改界面（keyWord 为修改的人员编号）；address_top 的保存、继续按钮
///  置 Session["Event"] 为 SaveData / SaveDataNext 后提交本页
////////////////////////////////////////////////////////////////////////////////////////////////////////////

namespace brametra.office.assistant
{
	public class address_add : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtNickName;
		protected System.Web.UI.WebControls.DropDownList ddlSex;
		protected System.Web.UI.WebControls.TextBox txtBirthday;
		protected System.Web.UI.WebControls.TextBox txtDuty;
		protected System.Web.UI.WebControls.TextBox txtMate;
		protected System.Web.UI.WebControls.TextBox txtChildren;
		protected System.Web.UI.WebControls.TextBox txtCompany;
		protected System.Web.UI.WebControls.TextBox txtCompanyAddress;
		protected System.Web.UI.WebControls.TextBox txtCompanyPostcode;
		protected System.Web.UI.WebControls.TextBox txtCompanyPhone;
		protected System.Web.UI.WebControls.TextBox txtCompanyFax;
		protected System.Web.UI.WebControls.TextBox txtHomeAddress;
		protected System.Web.UI.WebControls.TextBox txtHomePostcode;
		protected System.Web.UI.WebControls.TextBox txtHomePhone;
		protected System.Web.UI.WebControls.TextBox txtMobile;
		protected System.Web.UI.WebControls.TextBox txtPager;
		protected System.Web.UI.WebControls.TextBox txtEmail;
		protected System.Web.UI.WebControls.TextBox txtOICQ;
		protected System.Web.UI.WebControls.TextBox txtICQ;
		protected System.Web.UI.WebControls.TextBox txtRemark;

		//与下面 Boxes() 的次序一一对应（性别、出生日期另行处理）
		private static readonly string[] TextFields = new string[] {"姓名","昵称","职务","配偶","子女","单位名称","单位地址","单位邮编","单位电话","单位传真","家庭住址","家庭邮编","家庭电话","手机","寻呼机","电子邮件","OICQ_号码","ICQ_号码","备注"};

		/// <summary>
		/// Returns a new array on each call. Its order must match TextFields entry for entry,
		/// because ShowRecord and Save pair them by index.
		/// </summary>
		private TextBox[] Boxes()
		{
			return new TextBox[] {txtName,txtNickName,txtDuty,txtMate,txtChildren,txtCompany,txtCompanyAddress,txtCompanyPostcode,txtCompanyPhone,txtCompanyFax,txtHomeAddress,txtHomePostcode,txtHomePhone,txtMobile,txtPager,txtEmail,txtOICQ,txtICQ,txtRemark};
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if (!IsPostBack)
			{
				string strKey = Request.QueryString["keyWord"];
				if (strKey != null && strKey != "")
				{
					// The key is kept in ViewState as an int, so a postback can still tell update
					// from insert after the query string is gone.
					ViewState["keyWord"] = int.Parse(strKey);
					ShowRecord((int)ViewState["keyWord"]);
				}
				return;
			}
			// On a postback, anything other than the two save events is ignored. The event is
			// cleared before saving so that a refresh does not save twice.
			if (Session["Event"] == null)
				return;
			string strEvent = Session["Event"].ToString();
			if (strEvent != "SaveData" && strEvent != "SaveDataNext")
				return;
			Session["Event"] = null;
			// A failed save leaves the data on the form. For SaveData the top frame is reloaded
			// with Event=MissSave to bring its toolbar back. For SaveDataNext the toolbar was
			// never switched, so nothing needs restoring.
			if (!Save())
			{
				//保存未成功：工具条回到保存、取消状态（继续时工具条未曾切换）
				if (strEvent == "SaveData")
					JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].location=\"address_top.aspx?Event=MissSave\";");
				return;
			}
			// SaveDataNext opens address_add with no keyWord, which gives an empty form in insert
			// mode. SaveData goes back to the list and passes the top window's chosen display
			// fields as strGroup.
			if (strEvent == "SaveDataNext")
				JSUtil.ExecuteBlock(this, "location=\"address_add.aspx\";");
			else
				JSUtil.ExecuteBlock(this, "location=\"address_main.aspx?strGroup=\" + escape(top.strShowFileds);");
		}

		private void ShowRecord(int iKey)
		{
			SqlConnection conn = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlDataAdapter da = new SqlDataAdapter("select * from 协同办公_通讯记录 where 人员编号 = @key", conn);
			da.SelectCommand.Parameters.Add("@key", iKey);
			DataTable dt = new DataTable();
			da.Fill(dt);
			// If no record has the key, the form stays empty, but ViewState still marks the page
			// as editing that key.
			if (dt.Rows.Count == 0)
				return;
			TextBox[] boxes = Boxes();
			for (int i = 0; i < boxes.Length; i++)
				boxes[i].Text = dt.Rows[0][TextFields[i]].ToString();
			// The sex is selected only if the stored value is one of the dropdown's items, so an
			// unexpected value does not throw.
			if (ddlSex.Items.FindByValue(dt.Rows[0]["性别"].ToString()) != null)
				ddlSex.SelectedValue = dt.Rows[0]["性别"].ToString();
			// The birthday is shown as yyyy-MM-dd, a form that DateTime.Parse in Save reads back.
			if (dt.Rows[0]["出生日期"] != DBNull.Value)
				txtBirthday.Text = Convert.ToDateTime(dt.Rows[0]["出生日期"]).ToString("yyyy-MM-dd");
		}

		private bool Save()
		{
			if (txtName.Text.Trim() == "")
			{
				JSUtil.Alert(this, "姓名不能为空！");
				return false;
			}
			// An empty birthday box is saved as a database NULL, not as an empty string.
			object birthday = DBNull.Value;
			if (txtBirthday.Text.Trim() != "")
			{
				try
				{
					birthday = DateTime.Parse(txtBirthday.Text.Trim());
				}
				catch
				{
					JSUtil.Alert(this, "出生日期格式不正确！");
					return false;
				}
			}
			SqlCommand cmd = new SqlCommand();
			// The statement starts with the two special columns. The loop then adds every text
			// column to three strings at once: the update's SET list, the insert's column list and
			// its VALUES list.
			string strSet = "性别 = @p_sex, 出生日期 = @p_birthday";
			string strCols = "性别, 出生日期";
			string strValues = "@p_sex, @p_birthday";
			cmd.Parameters.Add("@p_sex", ddlSex.SelectedValue);
			cmd.Parameters.Add("@p_birthday", birthday);
			TextBox[] boxes = Boxes();
			for (int i = 0; i < boxes.Length; i++)
			{
				// Worked example: when i is 0, this adds ", 姓名 = @p0" to the SET list, ", 姓名" to
				// the columns, ", @p0" to the values, and the trimmed name as @p0.
				strSet += ", " + TextFields[i] + " = @p" + i;
				strCols += ", " + TextFields[i];
				strValues += ", @p" + i;
				cmd.Parameters.Add("@p" + i, boxes[i].Text.Trim());
			}
			// The stored key selects update. Otherwise an insert is run without a 人员编号 value.
			if (ViewState["keyWord"] != null)
			{
				cmd.CommandText = "update 协同办公_通讯记录 set " + strSet + " where 人员编号 = @key";
				cmd.Parameters.Add("@key", (int)ViewState["keyWord"]);
			}
			else
				cmd.CommandText = "insert into 协同办公_通讯记录 (" + strCols + ") values (" + strValues + ")";
			cmd.Connection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			try
			{
				cmd.Connection.Open();
				cmd.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				JSUtil.Alert(this, "保存记录出错！出错原因：" + ex.Message);
				return false;
			}
			finally
			{
				// The connection is closed in finally, so it is closed on success and on failure
				// alike.
				cmd.Connection.Close();
			}
			return true;
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
