/*
 * A query dialog collects an order-number range and a row range, checks the required fields and
 * asks the stored procedure CG_lockplan1_left_query whether any row matches. On success it stores
 * the four conditions in Session keys myQueryCondition1 to 4, sets the window's return value to
 * "SubmitForm" and closes the parent window. On Init, client-side handlers are attached to the
 * text boxes. On each postback, myEvent copies a selected order number left in Session into the
 * text box named by the "clickedid" query string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.Purchase.Order
{
	/// <summary>
	/// lockplan1_query_frame 的摘要说明。
	/// </summary>
	public class lockplan1_query_frame : System.Web.UI.Page
	{
		/// <summary>
		/// Only HaveData uses this connection, and it opens and closes it within the one call.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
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
	
		
		#region//Tools Function

		/// <summary>
		/// Attaches client-side handlers by name, so the page script must define SelectOrderNum,
		/// myfocus, MyOnKeyDown and MyOnKeyUp. It runs from Init, so the attributes are rendered on
		/// every request.
		/// </summary>
		private void myStatement()
		{
			this.txtOrdernumFrom.Attributes.Add("OnDblClick","SelectOrderNum()");
			this.txtOrdernumTo.Attributes.Add("OnDblClick","SelectOrderNum()");
			this.txtOrdernumFrom.Attributes.Add("onfocus","myfocus()");
			this.txtOrdernumTo.Attributes.Add("onfocus","myfocus()");
			this.txtStartRow.Attributes.Add("onkeydown","MyOnKeyDown()");
			this.txtEndRow.Attributes.Add("onkeydown","MyOnKeyDown()");
			this.txtStartRow.Attributes.Add("onkeyup","MyOnKeyUp()");
			this.txtEndRow.Attributes.Add("onkeyup","MyOnKeyUp()");
		}

		/// <summary>
		/// Acts only when both session keys are set. The query string "clickedid" must name a
		/// TextBox on this page, or the cast or lookup throws. Both keys are then cleared so a
		/// selection is applied once.
		/// </summary>
		private void myEvent()
		{
			if(Session["mySelectedSellOrder"] != null && Session["mySelectedSellOrder_row"] != null)
			{
				((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["mySelectedSellOrder"].ToString().Trim();
			
				Session["mySelectedSellOrder"] = null;
				Session["mySelectedSellOrder_row"] = null;
			}
		}

		private bool HaveData()
		{
			bool flag = false;
			SqlDataReader sqldr;			
			SqlCommand mycmd = new SqlCommand("CG_lockplan1_left_query", sqlConnection1);
			mycmd.CommandType = CommandType.StoredProcedure;
			mycmd.CommandTimeout = 360;
				
			mycmd.Parameters.Add("@startdocno",SqlDbType.NVarChar,9);
			if(this.txtOrdernumFrom.Text.ToString().Equals(""))
			{
				mycmd.Parameters["@startdocno"].Value = "0";
			}
			else
			{
				mycmd.Parameters["@startdocno"].Value = this.txtOrdernumFrom.Text.ToString();
			}

			mycmd.Parameters.Add("@enddocno",SqlDbType.NVarChar,9);
			if(this.txtOrdernumTo.Text.ToString().Equals(""))
			{
				mycmd.Parameters["@enddocno"].Value = "0";
			}
			else
			{
				mycmd.Parameters["@enddocno"].Value = this.txtOrdernumTo.Text.ToString();
			}

			// The row fields reach SmallInt parameters as strings, so the text must convert to a
			// whole number in the SmallInt range when the command runs.
			mycmd.Parameters.Add("@startrow",SqlDbType.SmallInt);
			if(this.txtStartRow.Text.ToString().Equals(""))
			{
				mycmd.Parameters["@startrow"].Value = "0";
			}
			else
			{
				mycmd.Parameters["@startrow"].Value = this.txtStartRow.Text.ToString();
			}

			mycmd.Parameters.Add("@endrow",SqlDbType.SmallInt);
			if(this.txtEndRow.Text.ToString().Equals(""))
			{
				mycmd.Parameters["@endrow"].Value = "0";
			}
			else
			{
				mycmd.Parameters["@endrow"].Value = this.txtEndRow.Text.ToString();
			}
				
			// The reader is closed before the connection; neither close is reached if Open or
			// ExecuteReader throws.
			mycmd.Connection.Open();
			sqldr = mycmd.ExecuteReader();
		
			if(sqldr.Read())
			{
				flag = true;
			}
			sqldr.Close();
			mycmd.Connection.Close();

			return flag;
		}
		
		#endregion
	
		/// <summary>
		/// A first GET does nothing. On a postback, myEvent runs during Load, which comes before
		/// the button click handlers.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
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
		/// 设计器支持所必需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.lockplan1_query_frame_Init);

		}
		#endregion

		/// <summary>
		/// Only the To order number and the end row are required; blank From and start-row values
		/// reach HaveData as "0". Each startup-script key ends with the current time so repeated
		/// alerts get distinct keys.
		/// </summary>
		private void Button1_Click(object sender, System.EventArgs e)
		{
			string mystr;
			if(this.txtOrdernumTo.Text.ToString().Trim().Equals(""))
			{
				mystr = "<script language=javascript>";
				mystr+="alert('此栏位必须填入！');document.all.txtOrdernumTo.focus();";
				mystr+="</script>";
				RegisterStartupScript("txtOrdernumTo1"+DateTime.Now.ToString(),mystr);		
				return;
			}

			if(this.txtEndRow.Text.ToString().Trim().Equals(""))
			{
				mystr = "<script language=javascript>";
				mystr+="alert('此栏位必须填入！');document.all.txtEndRow.focus();";
				mystr+="</script>";
				RegisterStartupScript("txtEndRow1"+DateTime.Now.ToString(),mystr);		
				return;
			}

			// With no matching data the dialog stays open and nothing is written to Session.
			if(HaveData().Equals(false))
			{
				JSUtil.Alert(this,"查询条件内无数据！");
				return;
			}
			// Key numbering interleaves the two ranges: 1 is the From order, 2 the start row, 3
			// the To order, 4 the end row.
			Session.Add("myQueryCondition1",this.txtOrdernumFrom.Text.ToString().Trim());
			Session.Add("myQueryCondition2",this.txtStartRow.Text.ToString().Trim());
			Session.Add("myQueryCondition3",this.txtOrdernumTo.Text.ToString().Trim());
			Session.Add("myQueryCondition4",this.txtEndRow.Text.ToString().Trim());

			// Only a successful query sets the return value; Button2 closes the window without
			// setting it, so the caller can tell submit from cancel.
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseParent(this);		
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			JSUtil.CloseParent(this);		
		}

		private void lockplan1_query_frame_Init(object sender, System.EventArgs e)
		{
			myStatement();
		}

	}
}
