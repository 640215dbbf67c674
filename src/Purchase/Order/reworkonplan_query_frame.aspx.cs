/*
 * Lets the user enter an order-number range and a row range, checks that the range returns at
 * least one row, and returns that range to the page that opened it. The Init handler wires
 * browser-side handlers onto the inputs. A postback fills a textbox with a value picked in another
 * window. The first button validates the input, probes the database with HaveData, and passes the
 * four conditions through the Session before it closes the dialog.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using Microsoft.Web.UI.WebControls;

namespace brametra.Purchase.Order
{
	public class reworkonplan_query_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtStartRow;
		protected System.Web.UI.WebControls.TextBox txtOrdernumFrom;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtEndRow;
		protected System.Web.UI.WebControls.TextBox txtOrdernumTo;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

	
		/// <summary>
		/// Adds client-side attributes only, so it runs from the Init handler before any rendering.
		/// The script functions it names must be defined in the page markup.
		/// </summary>
		private void myStatement()
		{
			txtOrdernumFrom.Attributes.Add("OnDblClick", "SelectOrderNum()");
			txtOrdernumTo.Attributes.Add("OnDblClick", "SelectOrderNum()");
			txtOrdernumFrom.Attributes.Add("onfocus", "myfocus()");
			txtOrdernumTo.Attributes.Add("onfocus", "myfocus()");
			txtStartRow.Attributes.Add("onkeydown", "MyOnKeyDown()");
			txtEndRow.Attributes.Add("onkeydown", "MyOnKeyDown()");
			txtStartRow.Attributes.Add("onkeyup", "MyOnKeyUp()");
			txtEndRow.Attributes.Add("onkeyup", "MyOnKeyUp()");
		}


		/// <summary>
		/// Takes a value picked in another window, passed through Session["thingNumber"], and puts
		/// it in the textbox whose ID arrives as the "clickedid" query-string value.
		/// </summary>
		private void myEvent()
		{
			if(Session["thingNumber"] != null)
			{
				((System.Web.UI.WebControls.TextBox)Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["thingNumber"].ToString().Trim();
				// Clears the value so each pick fills the textbox only once and is not applied
				// again on later postbacks.
				Session["thingNumber"] = null;
			}
		}


		/// <summary>
		/// Runs the same stored procedure the result list uses and reports true as soon as one row
		/// comes back. It only checks whether rows exist and never reads column values.
		/// </summary>
		private bool HaveData()
		{
			bool havedata = false;
			System.Data.SqlClient.SqlCommand myCommand = new SqlCommand("CG_reworkonplan_left_query", sqlConnection1);
			myCommand.CommandType=CommandType.StoredProcedure;
			myCommand.CommandTimeout=360;
			myCommand.Parameters.Add("@startproductionordernum",System.Data.SqlDbType.NVarChar,9);
			// An empty box is sent as "0". For example, an empty start field with an end of
			// "A00000123" sends @startproductionordernum = "0".
			if(txtOrdernumFrom.Text.ToString().Equals(""))
			{	myCommand.Parameters["@startproductionordernum"].Value="0";}
			else
			{   myCommand.Parameters["@startproductionordernum"].Value=txtOrdernumFrom.Text.ToString();}
			myCommand.Parameters.Add("@endproductionordernum",System.Data.SqlDbType.NVarChar,9);
			if(txtOrdernumTo.Text.ToString().Equals(""))
			{	myCommand.Parameters["@endproductionordernum"].Value="0";}
			else
			{   myCommand.Parameters["@endproductionordernum"].Value=txtOrdernumTo.Text.ToString();}
			myCommand.Parameters.Add("@startrow",System.Data.SqlDbType.Int);
			if(txtStartRow.Text.ToString().Equals(""))
			{	myCommand.Parameters["@startrow"].Value="0";}
			else
			{   myCommand.Parameters["@startrow"].Value=txtStartRow.Text.ToString();}
			myCommand.Parameters.Add("@endrow",System.Data.SqlDbType.Int);
			if(txtEndRow.Text.ToString().Equals(""))
			{	myCommand.Parameters["@endrow"].Value="0";}
			else
			{   myCommand.Parameters["@endrow"].Value=txtEndRow.Text.ToString();}
			// The connection is opened and closed around this single read, so the shared field
			// never stays open between requests.
			myCommand.Connection.Open();
			System.Data.SqlClient.SqlDataReader dr_data = myCommand.ExecuteReader();
			if(dr_data.Read())
			{
				havedata = true;
			}
			dr_data.Close();
			myCommand.Connection.Close();
			return havedata;
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// On the first request there is no pick to apply, so the textbox fill only happens
				// on postbacks.
				return;
			}
			myEvent();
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
			this.Init += new System.EventHandler(this.reworkonplan_query_frame_Init);

		}
		#endregion

		private void Button1_Click(object sender, System.EventArgs e)
		{
			// Only the two "to" fields are required, and the checks run in order, so at most one
			// alert is shown per click.
			if(txtOrdernumTo.Text.ToString().Trim().Equals(""))
			{
				string js="<script language=javascript>";
				js+="alert('此栏位必须填入！');document.all.txtOrdernumTo.focus();";
				js+="</script>";
				// Adding the current time to the key gives each registration a distinct key, so a
				// second alert is not dropped as a duplicate script block.
				this.RegisterStartupScript("txtOrdernumTo1"+System.DateTime.Now.ToString(),js);
				return;
			}
			if(txtEndRow.Text.ToString().Trim().Equals(""))
			{
				string js="<script language=javascript>";
				js+="alert('此栏位必须填入！');document.all.txtEndRow.focus();";
				js+="</script>";
				this.RegisterStartupScript("txtEndRow1"+System.DateTime.Now.ToString(),js);
				return;
			}
			if(HaveData().Equals(false))
			{
				JSUtil.Alert(this,"查询条件内无数据！");
				return;
			}
			else
			{
				// The four values are stored trimmed, and empty "from" and start-row values are
				// stored as empty strings rather than "0".
				Session.Add("myQueryCondition1",txtOrdernumFrom.Text.ToString().Trim());
				Session.Add("myQueryCondition2",txtStartRow.Text.ToString().Trim());
				Session.Add("myQueryCondition3",txtOrdernumTo.Text.ToString().Trim());
				Session.Add("myQueryCondition4",txtEndRow.Text.ToString().Trim());
				// Sets the dialog return value before closing, so the opener can tell a submit
				// apart from a plain close.
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseParent(this);
			}
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			JSUtil.CloseParent(this);
		}

		private void reworkonplan_query_frame_Init(object sender, System.EventArgs e)
		{
			myStatement();
		}
	}
}
