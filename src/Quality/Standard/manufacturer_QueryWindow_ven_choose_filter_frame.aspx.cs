/*
 * Builds a filter clause for the supplier table one condition at a time and keeps the growing text
 * in ViewState so it survives postbacks. Toolbar buttons add a condition, switch between typing a
 * value and picking one from a list, clear the clause, cancel, or confirm. On confirm the clause
 * is test-run against the table through DBUtil.ParameterizeFilter; if it executes, the clause is
 * handed to the calling window through Session "Event"/"EventArg" and this window closes. Changing
 * the field rebuilds the operator list and, in pick mode, reloads the distinct values of that
 * field.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Quality.Standard
{
	public class manufacturer_QueryWindow_ven_choose_filter_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList ddlOperator;
		protected System.Web.UI.WebControls.DropDownList ddlField;
		protected System.Web.UI.WebControls.DropDownList ddlFieldMembers;
		protected System.Web.UI.WebControls.DropDownList ddlLogic;
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
    
		protected System.Web.UI.WebControls.TextBox txtFilterValue;
		protected System.Web.UI.WebControls.TextBox txtFilterClause;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The clause is restored from ViewState on every request because the add branch
			// appends to this text box; a missing entry converts to "", so the first visit starts
			// empty.
			txtFilterClause.Text=Convert.ToString(ViewState["FilterClause"]);
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// The first condition needs no connector, so the logic list stays disabled until the
			// first add enables it.
			if(!Page.IsPostBack)
				ddlLogic.Enabled=false;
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
			this.ddlField.SelectedIndexChanged += new System.EventHandler(this.ddlField_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e) 
		{
			string val="";

			// Each button is recognised by the text its ToString returns, "ToolbarButton - "
			// followed by the button id.
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
				return;
			}
			
			if(sender.ToString()=="ToolbarButton - btnAdd")
			{
                ddlLogic.Enabled=true;

				// The value source follows the mode set by btnChoose: the typed text box, or the
				// value picked from the member list.
				if(txtFilterValue.Visible)
				{
					val=txtFilterValue.Text.Trim();
				}
				else
				{		
					if(ddlFieldMembers.SelectedItem!=null)
						val=ddlFieldMembers.SelectedItem.Value;
				}

				if(val=="")
				{
					JSUtil.Alert(this,"筛选值不能为空！");
					return;
				}
				decimal decValue;
				// A 状态 value is written into the clause without quotes, so it must parse as an
				// invariant-culture number; "2" passes and "2a" is rejected.
				if(ddlField.SelectedItem.Text=="状态" && !decimal.TryParse(val,System.Globalization.NumberStyles.Float,System.Globalization.CultureInfo.InvariantCulture,out decValue))
				{
					JSUtil.Alert(this,"筛选值必须为数值！");
					return;
				}

				// Doubling single quotes keeps the value inside its quote pair, so O'Neil becomes
				// O''Neil.
				val=val.Replace("'","''");

                // The 包含 operator maps to " like ", so the value gets wildcards on both sides:
                // "abc" becomes "%abc%".
                if (ddlOperator.SelectedItem.Text == "包含")
				{
					val="%"+val+"%";
				}

				// The first toolbar item is enabled once the clause has content; btnClear disables
				// it again.
				if(!(Toolbar1.Items[0].Enabled))
					Toolbar1.Items[0].Enabled=true;
				// Each condition starts with the selected connector value, then the field's Value,
				// then the operator's Value.
				txtFilterClause.Text+=ddlLogic.SelectedItem.Value + ddlField.SelectedItem.Value + ddlOperator.SelectedItem.Value;

                // Text fields are quoted, while 状态 is appended bare, which is why it was checked
                // as a number above.
                if (ddlField.SelectedItem.Text == "供应商编号" || ddlField.SelectedItem.Text == "供应商名称" )
                {
                    txtFilterClause.Text += "'" + val + "' \n";
                }
                else if (ddlField.SelectedItem.Text == "状态")
                {
                    txtFilterClause.Text += "  " + val + "   \n";

                }
                // Saving the text lets the next postback's Page_Load put it back before more
                // conditions are appended.
                ViewState["FilterClause"]=txtFilterClause.Text;

				// After the first condition the connector moves from the first entry to the
				// second, so later conditions are joined with it.
				if(ddlLogic.SelectedIndex==0)
				{
					ddlLogic.SelectedIndex=1;
				}
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnChoose")
			{
				Microsoft.Web.UI.WebControls.ToolbarButton btnChoose = UIUtil.GetToolbarButtonByID(Toolbar1,"btnChoose");
				if(btnChoose.Text=="选择")
				{
					btnChoose.Text="编辑";
					btnChoose.ImageUrl = "../../images/edit.png";
					txtFilterValue.Visible=false;
					ddlFieldMembers.Visible=true;
					// The change handler is called directly to fill the member list now that it is
					// visible; it does not read its sender or arguments.
					ddlField_SelectedIndexChanged(null,null);
				}
				else
				{
					btnChoose.Text="选择";
					btnChoose.ImageUrl = "../../images/choose.png";
					txtFilterValue.Visible=true;
					ddlFieldMembers.Visible=false;
				}				
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnClear")
			{
				// Clearing resets the text, its ViewState copy, the first toolbar item and the
				// connector, so the next add starts a fresh clause.
				txtFilterClause.Text="";
				ViewState["FilterClause"]="";
				Toolbar1.Items[0].Enabled=false;
				ddlLogic.SelectedIndex=0;
				return;
			}

			if(sender.ToString()=="ToolbarButton - btnOK")
			{
				if(txtFilterClause.Text.Trim()=="")
				{
					JSUtil.Alert(this,"筛选字符串不能为空！");
					return;
				}

				System.Data.SqlClient.SqlCommand objCommand=new System.Data.SqlClient.SqlCommand();
				objCommand.Connection=sqlConnection1;
                objCommand.CommandText = "select * from 基础信息_供应商档案 where ";

				sqlConnection1.Open();

				System.Data.SqlClient.SqlDataReader objReader;
				try
				{
					// The clause is appended after "where" and executed only to prove it runs; on
					// any error the message is shown and the connection is closed before
					// returning.
					objCommand.CommandText += DBUtil.ParameterizeFilter(txtFilterClause.Text, objCommand);
					objReader=objCommand.ExecuteReader();
				}
				catch(Exception ee)
				{
					JSUtil.Alert(this,"筛选字符串格式错误！"+ee.Message);
					sqlConnection1.Close();
					return;
				}
				// The reader is closed unread because the query serves only as a check.
				objReader.Close();
				sqlConnection1.Close();

				// The main page's Page_Load reads "Filter" from Session and runs the stored
				// clause, then clears the event.
				Session.Add("Event","Filter");
				Session.Add("EventArg",txtFilterClause.Text);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
		}

		private void ddlField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            // 供应商名称 offers only 包含, so the operator list is replaced with that single entry.
            if (ddlField.SelectedItem.Text == "供应商名称" )
            {

                ddlOperator.Items.Clear();
                System.Web.UI.WebControls.ListItem ls = new ListItem("包含", " like ");
                ddlOperator.Items.Add(ls);

            }
            else
            {
                // A missing ">" means the list holds only the like entry from the branch above, so
                // the full set is rebuilt; otherwise the list and its selection are left alone.
                if (ddlOperator.Items.FindByText(">") == null)
                {
                    ddlOperator.Items.Clear();
                    ddlOperator.Items.Add("=");
                 
                    ddlOperator.Items.Add(">");
                    ddlOperator.Items.Add(">=");
                    ddlOperator.Items.Add("<");
                    ddlOperator.Items.Add("<=");
                    ddlOperator.Items.Add("!=");
                    System.Web.UI.WebControls.ListItem ls = new ListItem("包含", " like ");
                    ddlOperator.Items.Add(ls);

                }
            }

			// Distinct values are only queried while the member list is shown, which is pick mode.
			if(!ddlFieldMembers.Visible)
				return;
			System.Data.SqlClient.SqlCommand objCommand=new System.Data.SqlClient.SqlCommand();
			objCommand.Connection=sqlConnection1;;
			string [] strs={"供应商编号","供应商名称","状态"};
            // The column is named by the field's display text here, while the ordering below uses
            // its Value.
            objCommand.CommandText = "SELECT distinct 基础信息_供应商档案." + ddlField.SelectedItem.Text + "";

            objCommand.CommandText += " from 基础信息_供应商档案";

            if (ddlField.SelectedItem.Text == "供应商编号" || ddlField.SelectedItem.Text == "状态")
            {
                objCommand.CommandText = objCommand.CommandText + " order by " + ddlField.SelectedItem.Value;
            }

			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader objReader=objCommand.ExecuteReader();
			// The old members are removed before the new values are added, so values from a
			// previous field do not stay in the list.
			ddlFieldMembers.Items.Clear();
			while(objReader.Read())
			{
				ddlFieldMembers.Items.Add(objReader[0].ToString());
			}
			objReader.Close();
			sqlConnection1.Close();
		}
	}
}
