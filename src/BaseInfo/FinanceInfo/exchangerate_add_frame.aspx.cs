/*
 * Adds exchange-rate rows to 基础信息_货币汇率 from a form of currency name, period, rate type, date and
 * value. Double-clicking the date box posts back with the hidden field ondblclick set to "true",
 * which opens a date dialog. Its choice comes back in Session["Date"]. PreRender writes the posted
 * ondblclick value back into a hidden field, and every toolbar click resets it on the client so
 * the date dialog is not opened again. Save and Next both call AddPosition, which rejects a
 * duplicate name, period and type before inserting.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace brametra.BaseInfo.FinanceInfo
{
	/// <summary>
	/// Summary description for exchangerate_add_frame.
	/// </summary>
	public class exchangerate_add_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.Label Label1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtSquen;
		protected System.Web.UI.WebControls.TextBox txtValue;
		protected System.Web.UI.WebControls.TextBox txtType;
		protected System.Web.UI.WebControls.TextBox txtName;

		/// <summary>
		/// The connection is opened and closed within each AddPosition call, on every path that
		/// returns from it.
		/// </summary>
		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);


		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			this.txtDate.Attributes.Add("OnDblclick", "TextBox_OnDblClick();");

			// A date chosen in the date dialog is used once and then removed from session.
			if( Session["Date"] != null ) //更改日期
			{
				txtDate.Text = Session["Date"].ToString();
				Session.Remove("Date");
			}
			else if(Request["ondblclick"]=="true")
			{
				// The hidden field is reset on the client, so the next post does not reopen the
				// dialog.
				JSUtil.ExecuteStartup(this, "document.all.ondblclick.value = \"null\"");
				JSUtil.OpenDialog(this, "FinanceInfo_date_dialog.aspx", 350, 300, "exchangerate_add_frame");
				// Returning here skips the copy prefill for this request.
				return;
			}
            
			if(!IsPostBack)
			{
				if(Session["Copy"] is string[]) // 货币种类维护（moneyclass_main）在 Copy 中放的是选中的货币名称（字符串），不是本页的复制来源
				{
					string[] arrCopyData = (string[])Session["Copy"];
					this.txtName.Text=arrCopyData[0]+"复制";
					this.txtSquen.Text=arrCopyData[1];
					this.txtType.Text=arrCopyData[2];
				}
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.exchangerate_add_frame_PreRender);

		}
		#endregion


		private void exchangerate_add_frame_PreRender(object sender, System.EventArgs e)
		{
			// Writing the posted value back into a hidden field keeps ondblclick round-tripping
			// between requests.
			this.RegisterHiddenField("ondblclick", Request["ondblclick"]);

		}

		/// <summary>
		/// Returns -1 after showing an alert when the lookup fails, when a row with the same name,
		/// period and type exists, or when the insert fails. Returns 0 after inserting and logging.
		/// </summary>
		private int AddPosition() //增加
		{
			SqlCommand cmd =new SqlCommand();
			cmd.Connection=this.sqlConnection1;

			cmd.CommandText="select 货币名称,会计期间,汇率类型 from 基础信息_货币汇率 where 货币名称=@Name and 会计期间 = @Squen and 汇率类型 = @Type";
			cmd.Parameters.Add(new SqlParameter("@Name", this.txtName.Text));
			cmd.Parameters.Add(new SqlParameter("@Squen", this.txtSquen.Text));
			cmd.Parameters.Add(new SqlParameter("@Type", this.txtType.Text));
			
			sqlConnection1.Open();

			SqlDataReader sdr;
			try
			{
				sdr=cmd.ExecuteReader();

			}
			catch(Exception er)
			{
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1510) + er.Message );
				sqlConnection1.Close();
				return -1;
			}


			if(sdr.Read())
			{
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1523));
				sdr.Close();
				sqlConnection1.Close();
				return -1;

			}
			sdr.Close();



			// The command keeps the three lookup parameters, so the insert reuses @Name, @Squen
			// and @Type and only adds @Date and @Value.
			cmd.CommandText="insert into 基础信息_货币汇率(货币名称,会计期间,汇率类型,日期,汇率值) values (@Name,@Squen,@Type,@Date,@Value)";
			cmd.Parameters.Add(new SqlParameter("@Date", this.txtDate.Text));
			cmd.Parameters.Add(new SqlParameter("@Value", this.txtValue.Text));
			try
			{
				cmd.ExecuteNonQuery();

			}
			catch(Exception er)
			{
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1510) + er.Message );
				sqlConnection1.Close();
				return -1;
			}


			
			// The id for the log is read by currency name alone, and the first row returned is
			// logged.
			cmd.CommandText = "select 自动编号 from 基础信息_货币汇率 where 货币名称=@Name";
			sdr = cmd.ExecuteReader();
			if(sdr.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 30, sdr[0].ToString(), "增加货币汇率成功！");
			}
			sdr.Close();
			sqlConnection1.Close();
			return 0;



		}



		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{

			// Every click resets the double-click flag, so a toolbar post does not open the date
			// dialog.
			JSUtil.ExecuteStartup(this, "document.all.ondblclick.value = \"null\"");
			
			if( sender.ToString() == "ToolbarButton - btnExit" )
			{
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				Session.Remove("Copy");
				return;
			}


			// All five fields must be filled before save or next. Exit is handled above and skips
			// this check.
			if(this.txtName.Text==""||this.txtType.Text==""||this.txtDate.Text==""||this.txtSquen.Text==""||this.txtValue.Text=="")
			{
				JSUtil.Alert(this, new ZenberiaDataBase().Info(1511));
				return;
			}
			
			if( sender.ToString() == "ToolbarButton - btnSave" )
			{
				
				if(AddPosition()==-1)
				{
					return;
				}

				Session.Add("Event", "ShowAll");
				Session.Remove("Copy");
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;

			}


			// Next saves but keeps the dialog open for another entry, and sets ShowAll so the list
			// refreshes when the dialog later closes.
			if(sender.ToString() == "ToolbarButton - btnNext")
			{
				if(AddPosition()==-1)
				{
					return;
				}
				
				// "复制" is appended only once, so repeated Next clicks do not keep lengthening the
				// name.
				if(this.txtName.Text.ToString().IndexOf("复制")==-1)
					this.txtName.Text =this.txtName.Text+"复制";

				Session.Add("Event","ShowAll");

			}


		}
	}
}
