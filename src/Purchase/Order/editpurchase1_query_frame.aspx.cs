/*
 * Runs a query-criteria dialog for buyer codes and a date range. The init handler attaches
 * client-side handlers to the four text boxes. On postbacks, myEvent copies values that picker
 * windows left in Session into the boxes named by the query string, then clears those Session
 * entries. Button1 checks the inputs, then runs the stored procedure to confirm that at least one
 * row matches. It stores the four trimmed criteria in Session keys myQueryCondition1 to
 * myQueryCondition4 and closes the dialog with a return value.
 */
namespace brametra.Purchase.Order
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using System.Data.SqlClient;
    using System.Configuration;

	/// <summary>
	/// Summary description for editpurchase1_query_frame.
	/// </summary>
	public class editpurchase1_query_frame : System.Web.UI.Page
	{	
		

		/// <summary>
		/// Each page instance builds its own connection from the BrametraSqlConnectionString app
		/// setting, and HaveData opens and closes it within one call.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label8;
        protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.TextBox txtBuyer2;
		protected System.Web.UI.WebControls.TextBox txtdate2;
		protected System.Web.UI.WebControls.TextBox txtBuyer1;
		protected System.Web.UI.WebControls.TextBox txtdate1;
        protected System.Web.UI.WebControls.Label Label4;

		/// <summary>
		/// Runs from the Init handler, so the attributes are added on every request, including
		/// postbacks. The attributes call client functions named SelectEmployee, SelectDate,
		/// HaveDate and myfocus.
		/// </summary>
		private void myStatement()
		{
			txtBuyer1.Attributes.Add("OnDblClick","SelectEmployee()");
			txtBuyer2.Attributes.Add("OnDblClick","SelectEmployee()");

			txtdate1.Attributes.Add("OnDblClick","SelectDate()");
			txtdate2.Attributes.Add("OnDblClick","SelectDate()");

			txtdate1.Attributes.Add("OnBlur","HaveDate()");
			txtdate2.Attributes.Add("OnBlur","HaveDate()");

			txtBuyer1.Attributes.Add("onfocus","myfocus()");
			txtBuyer2.Attributes.Add("onfocus","myfocus()");
			txtdate1.Attributes.Add("onfocus","myfocus()");
			txtdate2.Attributes.Add("onfocus","myfocus()");

		}

		/// <summary>
		/// Applies picker results on postback only. Each Session value is cleared once used, so a
		/// later postback does not write it into a box again.
		/// </summary>
		private void myEvent()
		{
	
			// Both Session values must be present. The clickedid query value must name a TextBox
			// on this page, because the result of FindControl is cast without a check; the box
			// gets the code as Text and the name as ToolTip.
			if (Session["mySelectedEmployee"] != null && Session["mySelectedEmployeeName"] != null)
			{
				((TextBox)(this.Page.FindControl(Request.QueryString["clickedid"].ToString()))).Text = Session["mySelectedEmployee"].ToString().Trim();
				
				((TextBox)(this.Page.FindControl(Request.QueryString["clickedid"].ToString()))).ToolTip = Session["mySelectedEmployeeName"].ToString().Trim();
				
				Session["mySelectedEmployee"] = null;
				Session["mySelectedEmployeeName"] = null;
			}
			// Only the ids txtdate1 and txtdate2 are matched. Any other id, or a missing
			// dateclickedid, leaves both boxes unchanged, yet the Session value is still cleared.
			if (Session["mySelectedData"] != null)
			{
				if (Request.QueryString["dateclickedid"] != null)
				{
					switch(Request.QueryString["dateclickedid"].ToString())
					{
						case "txtdate1":
							txtdate1.Text = Session["mySelectedData"].ToString();
							break;
						case "txtdate2":
							txtdate2.Text = Session["mySelectedData"].ToString();
							break;
					}
				}
				Session["mySelectedData"] = null;
			}

			// When the blurred date fails HaveDate, that call has already queued an alert. This
			// block then adds script that refocuses the box and selects its text; the box is
			// looked up with as, so an unknown id is skipped.
			if (Request.QueryString["dateonblur"] != null && Request.QueryString["dateonblurid"] != null)
			{
				if (HaveDate(Request.QueryString["dateonblur"].ToString().Trim()).Equals(false))
				{
					TextBox blurBox = this.Page.FindControl(Request.QueryString["dateonblurid"].ToString()) as TextBox;
					if (blurBox != null)
					{
						string strscript = "<script language=javascript>";
						strscript = strscript + String.Format("document.all.{0}.focus();document.all.{1}.select();",blurBox.ClientID,blurBox.ClientID);
						strscript = strscript + "</script>";
						// Adding DateTime.Now to the key makes it distinct, because
						// RegisterStartupScript registers only one script per key.
						RegisterStartupScript("onblurdate"+DateTime.Now.ToString(), strscript);
					}
				}
			}
		}
	
		/// <summary>
		/// Returns true exactly when DateTime.Parse accepts the text under the current culture. For
		/// example, "2005-13-01" returns false and also queues an alert, so callers only need to
		/// return.
		/// </summary>
		private bool HaveDate(string strs1)
		{
			bool returnvalue = true;
			DateTime datecomparer = DateTime.Parse("1900-01-01");
			try
			{
				DateTime dt1 = DateTime.Parse(strs1);
			}
			catch
			{
				returnvalue = false;
				JSUtil.Alert(this, "输入的日期有误！");
			}
			return returnvalue;
		}

		/// <summary>
		/// Runs CG_editpurchase1_query with the two dates and the two buyers, and returns true if
		/// the reader yields at least one row.
		/// </summary>
		private bool HaveData()
		{
			bool returnvalue =false;
			SqlDataReader dr;
			SqlCommand mycmd = new SqlCommand("CG_editpurchase1_query",sqlConnection1);
			mycmd.CommandType= CommandType.StoredProcedure;
			mycmd.CommandTimeout = 360;
			mycmd.Parameters.Add("@date1",SqlDbType.SmallDateTime);
			// An empty date or one on or before 1900-1-1 is sent as 1900-1-1; the procedure
			// receives this as its lower bound value, e.g. "1799-5-1" becomes 1900-1-1.
			if (txtdate1.Text.ToString().Equals(""))
			{
				mycmd.Parameters["@date1"].Value = "1900-1-1";
			}
			else
			{
				// Button1_Click has checked the dates with HaveDate before this runs.
				if (DateTime.Parse(txtdate1.Text.ToString()).CompareTo(DateTime.Parse("1900-1-1"))<=0)
				{
					mycmd.Parameters["@date1"].Value = "1900-1-1"; 
				}
				else
				{
					mycmd.Parameters["@date1"].Value = txtdate1.Text.ToString(); 
				}
			}
			
			// The upper date falls back to 1800-1-1 when the box is empty or holds a date on or
			// before 1800-1-1, e.g. "1750-6-1" is sent as 1800-1-1.
			mycmd.Parameters.Add("@date2",SqlDbType.SmallDateTime);
			if (txtdate2.Text.ToString().Equals(""))
			{
				mycmd.Parameters["@date2"].Value = "1800-1-1";
			}
			else
			{
				if (DateTime.Parse(txtdate2.Text.ToString()).CompareTo(DateTime.Parse("1800-1-1"))<=0)
				{
					mycmd.Parameters["@date2"].Value = "1800-1-1"; 
				}
				else
				{
					mycmd.Parameters["@date2"].Value = txtdate2.Text.ToString(); 
				}
			}
			
			// An empty buyer code is sent as "0", as in the second buyer below.
			mycmd.Parameters.Add("@purchaser1",SqlDbType.NVarChar,6);
			if (txtBuyer1.Text.ToString().Equals(""))
			{
				mycmd.Parameters["@purchaser1"].Value ="0";
			}
			else
			{
				mycmd.Parameters["@purchaser1"].Value =txtBuyer1.Text.ToString();
			}

			mycmd.Parameters.Add("@purchaser2",SqlDbType.NVarChar,6);
			if (txtBuyer2.Text.ToString().Equals(""))
			{
				mycmd.Parameters["@purchaser2"].Value ="0";
			}
			else
			{
				mycmd.Parameters["@purchaser2"].Value =txtBuyer2.Text.ToString();
			}

			mycmd.Connection.Open();

			dr = mycmd.ExecuteReader();
			// Only the first row is read; its content is not used.
			if (dr.Read())
			{
				returnvalue = true;
			}
			dr.Close();
			mycmd.Connection.Close();

			return returnvalue;			
		}

		/// <summary>
		/// The first request only renders the form, so picker and blur values in the query string
		/// are handled on postbacks only.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				return;
			}		
			myEvent();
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
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new EventHandler(editpurchase1_query_frame_Init);
		}
		#endregion

		/// <summary>
		/// The checks run in this order: buyer 2 is required, date 2 is required, date 1 may be
		/// empty but must parse if given, date 2 must parse, and the query must return data. Each
		/// failure returns early and leaves the dialog open.
		/// </summary>
		private void Button1_Click(object sender, System.EventArgs e)
		{
			string strscript;
			if (txtBuyer2.Text.ToString().Trim().Equals(""))
			{
				strscript ="<script language=javascript>";
				strscript =strscript + "alert('此栏位必须填入！');document.all.txtBuyer2.focus();";
				strscript =strscript + "</script>";
					
				RegisterStartupScript("txtBuyer2"+DateTime.Now.ToString(), strscript);
				return;
			}		
			if (txtdate2.Text.ToString().Trim().Equals(""))
			{
				strscript ="<script language=javascript>";
				strscript =strscript + "alert('此栏位必须填入！');document.all.txtdate2.focus();";
				strscript =strscript + "</script>";
					
				RegisterStartupScript("txtdate2"+DateTime.Now.ToString(), strscript);
				return;
			}
			if (!txtdate1.Text.ToString().Equals("") && HaveDate(txtdate1.Text.ToString()).Equals(false))
			{
				return;
			}
			if (HaveDate(txtdate2.Text.ToString()).Equals(false))
			{
				return;
			}
			if (HaveData().Equals(false))
			{
				JSUtil.Alert(this, "查询条件内无数据！");
				return;
			}
			// The criteria reach the next step only through these Session keys, trimmed; an empty
			// buyer or date is stored as "".
			Session.Add("myQueryCondition1",txtBuyer1.Text.ToString().Trim());
			Session.Add("myQueryCondition2",txtBuyer2.Text.ToString().Trim());
			Session.Add("myQueryCondition3",txtdate1.Text.ToString().Trim());
			Session.Add("myQueryCondition4",txtdate2.Text.ToString().Trim());
		
			// Sets the dialog's return value to SubmitForm before closing. Button2 closes without
			// setting it.
			JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
			JSUtil.CloseParent(this);
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			JSUtil.CloseParent(this);
		}

		private void editpurchase1_query_frame_Init(object sender, EventArgs e)
		{
			
			myStatement();
		}
    }
}
