/*
 * A date-range query dialog: it collects a from/to date, checks that the stored procedure returns
 * rows for that range and the logged-in user, then saves the range in Session and closes with a
 * return value for the opener. Page_Load sends anonymous users to the login page, then either
 * writes a date picked in a popup into the textbox named by the query string or attaches the
 * double-click handlers. Button1_Click runs InspectData, then HaveCancelDate, then the Session
 * writes, stopping at the first failure. Button2_Click only closes the dialog.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;




namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// receipt_query_frame 的摘要说明。
	/// </summary>
	public class receipt_query_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtCancelDateTo;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtCancelDateFrom;
		/// <summary>
		/// Shared by every call in this page instance; HaveCancelDate opens it just before
		/// executing and closes it on both exit paths.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Returns true when the procedure yields at least one row for the date range and
		/// Session["uid"]; it returns false on an empty result and also after alerting on an
		/// execution error.
		/// </summary>
		bool HaveCancelDate()
		{
			bool bHaveHandDate = false;
			SqlDataReader myReader;

			SqlCommand sqlCommand = new SqlCommand("XS_receipt_mian_query", sqlConnection1);
			sqlCommand.CommandType = CommandType.StoredProcedure;
			
				
			sqlCommand.Parameters.Add("@startdate", System.Data.SqlDbType.DateTime);
			if (this.txtCancelDateFrom.Text.ToString().Equals(""))
			{
				// An empty box sends this fixed date text, which the DateTime parameter converts,
				// instead of leaving the parameter unset.
				sqlCommand.Parameters["@startdate"].Value = "1900-1-1 0:0:0.000";

			}
			else
			{
				sqlCommand.Parameters["@startdate"].Value = this.txtCancelDateFrom.Text.ToString();
			}

			
			sqlCommand.Parameters.Add("@enddate", System.Data.SqlDbType.DateTime);
			if (this.txtCancelDateTo.Text.ToString().Equals(""))
			{
				sqlCommand.Parameters["@enddate"].Value = "1900-1-1 0:0:0.000";
			}
			else
			{
				sqlCommand.Parameters["@enddate"].Value = this.txtCancelDateTo.Text.ToString();
			}

			sqlCommand.Parameters.Add("@createuser", System.Data.SqlDbType.NVarChar,9);
			// Reached only after Page_Load's login check, so Session["uid"] is expected to be set
			// here.
			sqlCommand.Parameters["@createuser"].Value = Session["uid"].ToString(); 
			

			
			sqlCommand.Connection.Open();
			try
			{
				myReader = sqlCommand.ExecuteReader();
			}
			catch(Exception ee)
			{
				JSUtil.Alert(this, ee.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				// The reader was never opened on this path, so only the connection is closed
				// before returning false.
				return bHaveHandDate;
			}
			// Only whether a first row exists matters; no column values are read.
			if(myReader.Read())
			{
				bHaveHandDate = true;
			}
			myReader.Close();
			sqlCommand.Connection.Close();
			
			return bHaveHandDate;
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			// A date picked in a popup comes back as Session["Date"] plus the target textbox ID in
			// clickedid; the value is copied in once and Session["Date"] is cleared so it is not
			// applied again.
			if((Session["Date"]!=null)&&(Request.QueryString["clickedid"]!=null))
			{
				((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text =Session["Date"].ToString().Trim();
				Session["Date"]=null;
			}
			else
			{
				// Any other request re-attaches the client double-click handler that opens the
				// date picker on both boxes.
				this.txtCancelDateFrom.Attributes.Add("ondblclick","return  dblClickDate();");
				this.txtCancelDateTo.Attributes.Add("ondblclick","return  dblClickDate();");

				return;
			}
		}

		/// <summary>
		/// Checks each non-empty box with IVUtil.InspectDate, the end date before the start date;
		/// the first bad one is alerted and cleared and false is returned. Two empty boxes pass.
		/// </summary>
		private bool InspectData()
		{
			//判断时间格式
			if((txtCancelDateTo.Text!="")&&(!IVUtil.InspectDate(txtCancelDateTo.Text)))
			{
				JSUtil.Alert(this,"日期输入有误,请重填！");
				txtCancelDateTo.Text="";
				return false;
			}

			if((txtCancelDateFrom.Text!="")&&(!IVUtil.InspectDate(txtCancelDateFrom.Text)))
			{
				JSUtil.Alert(this,"日期输入有误,请重填！");
				txtCancelDateFrom.Text="";
				return false;
			}
			return true;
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
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Button1_Click(object sender, System.EventArgs e)
		{
			//have data?
			if(!InspectData())
			{
				return;
			}

			// Reached only after the formats pass, so the procedure never gets unparsable text
			// from the boxes.
			if(this.HaveCancelDate().Equals(false))
			{
				JSUtil.Alert(this,"查询条件内无数据！");
				return;
			}

			// Raw box text, possibly empty, is stored for the opener under these keys.
			Session.Add("CancelDateQuery1",txtCancelDateFrom.Text.ToString());
			Session.Add("CancelDateQuery2",txtCancelDateTo.Text.ToString());


			// returnValue must be set before the parent window closes so the opener reads
			// "SubmitForm".
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseParent(this);
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			JSUtil.CloseParent(this);
		}
	}
}
