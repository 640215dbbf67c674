/*
 * Edits the date and value of one exchange-rate row in 基础信息_货币汇率. The row is identified by
 * currency name, period and rate type, taken from the first entry of the "DataGridSelection"
 * session array. On the first request Init_Txt fills the key boxes from that array and reads the
 * row's current date and value. A save click checks both fields, runs UpdatePosition, and on
 * success sets Session["Event"] to "ShowAll" and closes the window. A double click on the date box
 * goes through a hidden "ondblclick" field and opens a date dialog, whose chosen date comes back
 * in Session["Date"].
 */
namespace brametra.BaseInfo.FinanceInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using System.Data.SqlClient;

	/// <summary>
	///		Summary description for exchangerate_edit_frame.
	/// </summary>
	public class exchangerate_edit_frame : System.Web.UI.Page
	{
		/// <summary>
		/// UpdatePosition and Init_Txt share this connection; each opens it and closes it again
		/// before returning on the paths shown.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtSquen;
		protected System.Web.UI.WebControls.TextBox txtValue;
		protected System.Web.UI.WebControls.TextBox txtType;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
            // Attached on every request, so the date box keeps its client double-click handler
            // after postbacks.
            txtDate.Attributes.Add("OnDblclick","TextBox_OnDblClick();");
            // A date picked in the dialog arrives here once. It is removed from session and the
            // hidden field is reset, so the next postback neither reuses the date nor reopens the
            // dialog.
            if (Session["Date"] != null)
            {
                txtDate.Text = Session["Date"].ToString();
                Session.Remove("Date");
                JSUtil.ExecuteStartup(this,"document.all.ondblclick.value = \"null\"");
            }
            else if (Request["ondblclick"] == "true")
            {
                // When the posted hidden field reads "true", the page only opens the 350 by 300
                // date dialog and returns, skipping Init_Txt so values the user typed are not
                // reloaded.
                JSUtil.OpenDialog(
                    this,
                    "FinanceInfo_date_dialog.aspx",
                    350,
                    300,
                    "exchangerate_edit_frame"
                );
                return;
            }

            // Boxes are filled from the database only on the first request; on postbacks they keep
            // the user's edits through view state.
            if (!IsPostBack)
            {
                Init_Txt();
            }

		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new EventHandler(exchangerate_edit_frame_PreRender);
		} 
		#endregion


        /// <summary>
        /// Returns 0 after the update runs and -1 when it throws; the -1 path first alerts with
        /// message 1510 plus the exception text. Toolbar1_ButtonClick stops on -1 and leaves the
        /// window open. The WHERE keys are the boxes Init_Txt filled, and all values are sent as
        /// parameters exactly as typed.
        /// </summary>
        private int UpdatePosition()
        {
            SqlCommand myCommand = new SqlCommand();
            sqlConnection1.Open();
            myCommand.Connection = sqlConnection1;
            myCommand.CommandText = "update 基础信息_货币汇率 set 日期=@date, 汇率值 = @value where 货币名称 =@name and 会计期间 = @period and 汇率类型 =@type";
            myCommand.Parameters.Add(new SqlParameter("@date", txtDate.Text));
            myCommand.Parameters.Add(new SqlParameter("@value", txtValue.Text));
            myCommand.Parameters.Add(new SqlParameter("@name", txtName.Text));
            myCommand.Parameters.Add(new SqlParameter("@period", txtSquen.Text));
            myCommand.Parameters.Add(new SqlParameter("@type", txtType.Text));
            try
            {
                myCommand.ExecuteNonQuery();
            }
            catch (Exception error)
            {
                JSUtil.Alert(this,new ZenberiaDataBase().Info(1510)+error.Message);
                sqlConnection1.Close();
                return -1;
            }

            // Reuses the same command and its @name, @period and @type parameters to read the
            // row's 自动编号 for the log entry, which records Session["uid"], the client address and
            // code 30. If no row matches, nothing is logged, yet 0 is still returned.
            myCommand.CommandText = "select 自动编号 from 基础信息_货币汇率 where 货币名称 =@name and 会计期间 = @period and 汇率类型 =@type";
            SqlDataReader myReader = myCommand.ExecuteReader();
            if (myReader.Read())
            {
                DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress, 30, myReader[0].ToString(), "更改货币汇率信息成功！");
            }

            myReader.Close();
            sqlConnection1.Close();
            return 0;
          
        }


        /// <summary>
        /// Needs Session["DataGridSelection"] to hold a string[][] whose first row has at least
        /// three keys in the order name, period, type; exchangerate_main builds it that way from
        /// its KeyField list. If the select finds no row, date and value stay empty, and a save
        /// then stops at the empty-field check.
        /// </summary>
        protected void Init_Txt()
        {
            this.txtName.Text = ((string[][])Session["DataGridSelection"])[0][0];
            this.txtSquen.Text = ((string[][])Session["DataGridSelection"])[0][1];
            this.txtType.Text = ((string[][])Session["DataGridSelection"])[0][2];

            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = sqlConnection1;
            myCommand.CommandText = "select 日期,汇率值 from 基础信息_货币汇率 where 货币名称 =@name and 会计期间 = @period and 汇率类型 =@type";
            myCommand.Parameters.Add(new SqlParameter("@name", txtName.Text));
            myCommand.Parameters.Add(new SqlParameter("@period", txtSquen.Text));
            myCommand.Parameters.Add(new SqlParameter("@type", txtType.Text));
            sqlConnection1.Open();
            SqlDataReader myReader = myCommand.ExecuteReader();
            if (myReader.Read())
            {
                this.txtDate.Text = myReader[0].ToString();
                this.txtValue.Text = myReader[1].ToString();
            }
            myReader.Close();
            sqlConnection1.Close();
    
        }
        /// <summary>
        /// Writes the posted ondblclick value back into a hidden field on each render, so client
        /// script can set it and Page_Load can read it on the next request.
        /// </summary>
        private void exchangerate_edit_frame_PreRender(object sender, EventArgs e)
        {
            RegisterHiddenField("ondblclick",Request["ondblclick"]);
        }

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
            // Every click first resets the hidden field to "null", so a save or exit is never
            // taken as a request for the date dialog. Buttons are told apart by the sender's
            // ToString text.
            JSUtil.ExecuteStartup(this,"document.all.ondblclick.value = \"null\"");

            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                // "ShowAll" in Session["Event"] makes exchangerate_main reload the full grid on
                // its next postback.
                Session.Add("Event", "ShowAll");
                JSUtil.CloseWindow(this);
            }
            else if (sender.ToString() == "ToolbarButton - btnSave")
            {
                // Date and value must both be non-empty; if either is empty, message 1511 is shown
                // and nothing is written.
                if (txtDate.Text == "")
                {
                    JSUtil.Alert(this,new ZenberiaDataBase().Info(1511));
                    return;
                }
                if (txtValue.Text == "")
                {
                    JSUtil.Alert(this, new ZenberiaDataBase().Info(1511));
                    return;
                    
                }
                if (this.UpdatePosition() == -1)
                {
                    return;
                }
                Session.Add("Event", "ShowAll");
                // returnValue "SubmitForm" is set before the window closes, for the opener to act
                // on.
                JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow(this);
            }
        }
	}
}
