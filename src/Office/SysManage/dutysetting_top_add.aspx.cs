/*
 * Dialog for adding or editing a duty schedule. A schedule has a name and six registration slots,
 * each with a required time and an on-duty or off-duty type. On first load, an integer in
 * Session["Event"] is taken as the schedule number to edit: it is stored in ViewState and the form
 * is filled from the database. Any other value leaves the form blank for adding. The OK button
 * checks the slots and then runs an update or an insert on the same connection. After that it sets
 * Session["Event"] to "ShowAll", returns "SubmitForm" as the window's return value, and closes the
 * dialog.
 */
namespace brametra.Office.SysManage
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	/// 排班设置的增加/修改对话框（dutysetting_top_add_dialog.htm 的内容）。
	/// Session["Event"] 为排班设置编号时修改该排班，否则增加；确定后以 "ShowAll" 返回 dutysetting_main。
	/// </summary>
	public class dutysetting_top_add : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.DropDownList ddlType1;
		protected System.Web.UI.WebControls.DropDownList ddlType2;
		protected System.Web.UI.WebControls.DropDownList ddlType3;
		protected System.Web.UI.WebControls.DropDownList ddlType4;
		protected System.Web.UI.WebControls.DropDownList ddlType5;
		protected System.Web.UI.WebControls.DropDownList ddlType6;
		protected System.Web.UI.WebControls.TextBox txtTime1;
		protected System.Web.UI.WebControls.TextBox txtTime2;
		protected System.Web.UI.WebControls.TextBox txtTime3;
		protected System.Web.UI.WebControls.TextBox txtTime4;
		protected System.Web.UI.WebControls.TextBox txtTime5;
		protected System.Web.UI.WebControls.TextBox txtTime6;
		/// <summary>
		/// These arrays are rebuilt on every request in Page_Load, so that TextBoxes_Init and the
		/// OK handler can treat the six slots by index: slot i uses ddlTypes[i] and txtTimes[i].
		/// </summary>
		private DropDownList[] ddlTypes;
		private TextBox[] txtTimes;
		protected SqlConnection sqlConnection1=new SqlConnection (ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// This must run before TextBoxes_Init and before the toolbar's click event, since both
			// index into these arrays.
			ddlTypes = new DropDownList[6] {ddlType1,ddlType2,ddlType3,ddlType4,ddlType5,ddlType6};
			txtTimes = new TextBox[6] {txtTime1,txtTime2,txtTime3,txtTime4,txtTime5,txtTime6};

			// Only the first load checks for an edit target. On later postbacks the ViewState key
			// carries the edit mode instead.
			if (!IsPostBack && Session["Event"] != null)
			{
				int nID;
				try
				{
					nID = int.Parse(Session["Event"].ToString());
				}
				catch
				{
					// A Session["Event"] that is not an integer, such as "ShowAll" left by an
					// earlier save, ends here. The value is not cleared and the form stays in add
					// mode.
					return;
				}
				// The schedule number is taken out of Session so that a later dialog does not open
				// the same record again. ViewState now holds it for the save.
				Session["Event"] = null;
				this.ViewState["SelectionNumber"] = nID.ToString();
				TextBoxes_Init(nID.ToString());
			}
		}

		private void TextBoxes_Init(string strID)
		{
			SqlCommand dbCommand = new SqlCommand("select * from 协同办公_排班设置 where 排班设置编号=@ID", this.sqlConnection1);
			dbCommand.Parameters.Add(new SqlParameter("@ID", strID));
			SqlDataAdapter da = new SqlDataAdapter(dbCommand);
			DataTable dt = new DataTable();
			da.Fill(dt);
			if (dt.Rows.Count < 1)
			{
				return;
			}
			txtName.Text = dt.Rows[0]["排班名称"].ToString();
			for (int i=0; i<6; i++)
			{
				// The numbered columns are read by index: slot i maps to the columns ending in
				// i+1, so slot 0 reads the columns ending in 1.
				txtTimes[i].Text = dt.Rows[0]["上下班规定时间" + (i+1).ToString()].ToString().Trim();
				// A stored type that is not among the dropdown's values leaves the default
				// selection in place instead of throwing.
				ListItem li = ddlTypes[i].Items.FindByValue(dt.Rows[0]["上下班登记类型" + (i+1).ToString()].ToString().Trim());
				if (li != null)
				{
					ddlTypes[i].ClearSelection();
					li.Selected = true;
				}
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The button is identified by comparing the sender's string form with a fixed text
			// such as "ToolbarButton - btnCancel".
			if (sender.ToString() == "ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			if (sender.ToString() != "ToolbarButton - btnOK")
			{
				return;
			}

			if (txtName.Text.Trim() == "")
			{
				JSUtil.Alert(this,"排班类型说明不能为空，请输入！");
				return;
			}
			// A slot is skipped only when both its time and its type are empty. A time without a
			// type gets the type alert, and a type without a time fails the time format check.
			for (int i=0; i<6; i++)
			{
				string strTime = txtTimes[i].Text.Trim();
				if (strTime == "" && ddlTypes[i].SelectedValue == "")
				{
					continue;
				}
				try
				{
					// The time must match HH:mm exactly, so "08:30" passes and "25:00" is
					// rejected.
					DateTime.ParseExact(strTime, "HH:mm", null);
				}
				catch
				{
					JSUtil.Alert(this,"第" + (i+1).ToString() + "次登记的规定时间应为 时:分（如 08:30）！");
					return;
				}
				if (ddlTypes[i].SelectedValue == "")
				{
					JSUtil.Alert(this,"请选择第" + (i+1).ToString() + "次登记是上班还是下班！");
					return;
				}
			}

			SqlCommand dbCommand = new SqlCommand();
			dbCommand.Connection = this.sqlConnection1;
			this.sqlConnection1.Open();
			string strNumber;
			// The ViewState key exists only when the dialog was opened for a specific schedule, so
			// it decides between update and insert.
			if (this.ViewState["SelectionNumber"] != null)
			{
				strNumber = this.ViewState["SelectionNumber"].ToString();
				dbCommand.CommandText = "update 协同办公_排班设置 set 排班名称=@Name,上下班登记类型1=@Type1,上下班登记类型2=@Type2,上下班登记类型3=@Type3,上下班登记类型4=@Type4,上下班登记类型5=@Type5,上下班登记类型6=@Type6,上下班规定时间1=@Time1,上下班规定时间2=@Time2,上下班规定时间3=@Time3,上下班规定时间4=@Time4,上下班规定时间5=@Time5,上下班规定时间6=@Time6 where 排班设置编号=@ID";
			}
			else
			{
				// The next number is the largest existing one plus one, with the column cast to
				// int. If the largest number is 7, the new one is "8". An empty table gives isnull
				// 0, so the first number is "1".
				dbCommand.CommandText = "select isnull(max(cast(排班设置编号 as int)),0) from 协同办公_排班设置";
				strNumber = (Convert.ToInt32(dbCommand.ExecuteScalar()) + 1).ToString();
				dbCommand.CommandText = "insert into 协同办公_排班设置(排班设置编号,排班名称,上下班登记类型1,上下班登记类型2,上下班登记类型3,上下班登记类型4,上下班登记类型5,上下班登记类型6,上下班规定时间1,上下班规定时间2,上下班规定时间3,上下班规定时间4,上下班规定时间5,上下班规定时间6) values(@ID,@Name,@Type1,@Type2,@Type3,@Type4,@Type5,@Type6,@Time1,@Time2,@Time3,@Time4,@Time5,@Time6)";
			}
			// The parameters are added only after ExecuteScalar has run, so the number query runs
			// with none. The insert and update texts share the same thirteen names plus @ID.
			dbCommand.Parameters.Add(new SqlParameter("@ID", strNumber));
			dbCommand.Parameters.Add(new SqlParameter("@Name", txtName.Text.Trim()));
			for (int i=0; i<6; i++)
			{
				dbCommand.Parameters.Add(new SqlParameter("@Type" + (i+1).ToString(), ddlTypes[i].SelectedValue));
				dbCommand.Parameters.Add(new SqlParameter("@Time" + (i+1).ToString(), txtTimes[i].Text.Trim()));
			}
			try
			{
				dbCommand.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				// On failure the connection is closed and the dialog stays open with the database
				// message shown, so the user can correct the input.
				this.sqlConnection1.Close();
				JSUtil.Alert(this,"保存排班设置出错，出错原因为："+ex.Message.ToString());
				return;
			}
			this.sqlConnection1.Close();
			// "ShowAll" tells dutysetting_main to reload its full list once the dialog's
			// "SubmitForm" return value triggers the opener.
			Session["Event"] = "ShowAll";
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}
	}
}
