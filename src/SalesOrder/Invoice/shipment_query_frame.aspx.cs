/*
 * Lets a logged-in user enter a shipment ID range, checks it against the database, and passes the
 * range back to the window that opened this page. Page_Load sends users without a "uid" session
 * value to the login page. It also copies a number picked in a popup, held in session "BodID",
 * into the text box named by the "clickedid" query string. Button1_Click uses HaveShipmentID to
 * run the stored procedure and acts only if a row comes back. Button2_Click skips the check and
 * stores nothing.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.SalesOrder.Invoice
{
	public class shipment_query_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtShipmentIDTo;
		protected System.Web.UI.WebControls.TextBox txtShipmentIDFrom;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		/// <summary>
		/// One connection shared by the page; HaveShipmentID opens it and closes it again on each
		/// path.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		/// <summary>
		/// 查询条件内是否有数据
		/// </summary>
		/// <returns></returns>
		private bool HaveShipmentID()
		{
			bool m_bResult = false;

			SqlDataReader rsRead;
			SqlCommand objComm4	= new SqlCommand("XS_invoice_mian_query",this.sqlConnection1);
			objComm4.CommandType = CommandType.StoredProcedure;

			objComm4.Parameters.Add("@startnum",SqlDbType.NVarChar,9);
			// An empty bound is sent as "0"; each parameter is declared with a size of 9.
			if (txtShipmentIDFrom.Text.ToString().Equals(""))
			{
				objComm4.Parameters["@startnum"].Value = "0";
			}		
			else
			{
				objComm4.Parameters["@startnum"].Value = txtShipmentIDFrom.Text.ToString();
			}

			objComm4.Parameters.Add("@endnum",SqlDbType.NVarChar,9);
			if (txtShipmentIDTo.Text.ToString().Equals(""))
			{
				objComm4.Parameters["@endnum"].Value = "0";
			}		
			else
			{
				objComm4.Parameters["@endnum"].Value = txtShipmentIDTo.Text.ToString();
			}

			objComm4.Parameters.Add("@createuser",SqlDbType.NVarChar,9);
			// Page_Load redirects when "uid" is missing, so it is expected to be set by the time
			// this runs.
			objComm4.Parameters["@createuser"].Value	= this.Session["uid"].ToString();
			objComm4.Connection.Open();
			
			// Only the execute is guarded: on failure the error is shown in an alert, the
			// connection is closed and false is returned.
			try
			{
				rsRead = objComm4.ExecuteReader();
			}
			catch (Exception e)
			{
				JSUtil.Alert(this,e.Message.ToString()+"\n"+"请检查[存储过程]存在后，再重试！");
				sqlConnection1.Close();
				return m_bResult;
			}			
			
			// True as soon as one row exists; no column values are read.
			if (rsRead.Read())
			{
				m_bResult = true;
			}
			rsRead.Close();
			objComm4.Connection.Close();
			return m_bResult;
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			#region 接收弹出窗口返回的单号
			((WebControl)this.txtShipmentIDFrom).Attributes.Add("ondblclick","return  dblClickShipmentID();");
			((WebControl)this.txtShipmentIDTo).Attributes.Add("ondblclick","return  dblClickShipmentID();");
			// Both values must be present; "BodID" is cleared afterwards so later loads don't fill
			// the box again.
			if (Session["BodID"] != null && Request.QueryString["clickedid"] != null)
			{
				((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text = Session["BodID"].ToString().Trim();
				Session["BodID"] = null;
			}
			#endregion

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
			if (this.HaveShipmentID().Equals(false))
			{
				JSUtil.Alert(this,"查询条件内无数据！"); 
				return;
			}
			// The raw text is stored, so an empty bound stays empty here rather than "0".
			Session.Add("ShipmentIDQuery1",this.txtShipmentIDFrom.Text.ToString());
			Session.Add("ShipmentIDQuery2",this.txtShipmentIDTo.Text.ToString());
			// Sets the dialog's return value to "SubmitForm" before calling JSUtil.CloseParent.
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseParent(this);
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			JSUtil.CloseParent(this);
		}
	}
}
