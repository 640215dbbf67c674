/*
 * Collects a from/to range of return numbers in a dialog and checks that the range returns at
 * least one row from the XS_cancel_left_query stored procedure. On success it puts both bounds in
 * session as CancelIDQuery1 and CancelIDQuery2, sets window.returnValue to "SubmitForm" and closes
 * the parent window. Double-clicking either box runs the client script dblClickCancelID. When the
 * page is requested again with clickedid naming one of the boxes and Session["CancelID"] set, as
 * cancelid_choose_main and cancelid_choose_top do, Page_Load copies that ID into the box.
 */
namespace brametra.SalesOrder.Invoice
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	
	/// <summary>
	///		退货查询控制范围
	/// </summary>
	public class cancel_query_frame : System.Web.UI.Page     
	{
//		控件声明

		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
        /// <summary>
        /// One connection per page instance, opened and closed inside HaveCancelID.
        /// </summary>
        System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings ["BrametraSqlConnectionString"]);

		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtCancelIDTo;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtCancelIDFrom;

		/// <summary>
		/// Returns true only when the procedure yields at least one row. A blank bound is sent as
		/// "0", so empty From and To boxes query with startnum "0" and endnum "0". If ExecuteReader
		/// throws, the error is alerted and false is returned after the connection is closed.
		/// </summary>
		private bool HaveCancelID()
		{
			bool blnResult = false;
			System.Data.SqlClient.SqlDataReader cancelDR;
			System.Data.SqlClient.SqlCommand cancelCommand = new System.Data.SqlClient.SqlCommand("XS_cancel_left_query",this.sqlConnection1);
			cancelCommand.CommandType = System.Data.CommandType.StoredProcedure;
			cancelCommand.Parameters.Add("@startnum", System.Data.SqlDbType.NVarChar, 9);
			if (this.txtCancelIDFrom.Text.ToString().Equals("")) 
			{
				cancelCommand.Parameters["@startnum"].Value = "0";
			}
			else
			{
				cancelCommand.Parameters["@startnum"].Value = this.txtCancelIDFrom.Text.ToString();
			}
			cancelCommand.Parameters.Add("@endnum", System.Data.SqlDbType.NVarChar, 9);
			if (this.txtCancelIDTo.Text.ToString().Equals("")) 
			{
				cancelCommand.Parameters["@endnum"].Value = "0";
			}
			else
			{
				cancelCommand.Parameters["@endnum"].Value = this.txtCancelIDTo.Text.ToString();
			}
			cancelCommand.Connection.Open();
			try
			{
				cancelDR = cancelCommand.ExecuteReader();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,ex.Message.ToString()+"\n请检查[存储过程]存在后，再重试！");
				this.sqlConnection1.Close();
				return blnResult;
			}
			if(cancelDR.Read())
			{
				blnResult = true;
			}
			cancelDR.Close();
			cancelCommand.Connection.Close();

			return blnResult;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] ==null || Session["uid"].ToString()=="" )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
      		//页面属性
			this.txtCancelIDFrom.Attributes.Add("ondblclick","return  dblClickCancelID();");
			this.txtCancelIDTo.Attributes.Add("ondblclick","return  dblClickCancelID();");
			// Clearing CancelID after use keeps a later postback from writing the same ID into the
			// box again.
			if(Session["CancelID"] != null && Request.QueryString["clickedid"] != null) 
			{
				((TextBox)(this.Page.FindControl(Request.QueryString["clickedid"].ToString()))).Text = Session["CancelID"].ToString().Trim();
				Session["CancelID"] = null;
			}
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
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
			//查询条件合法性检查
			if(this.HaveCancelID().Equals(false)) 
			{
				JSUtil.Alert(this,"查询条件内无数据！");
				return ;
			}
			// These session keys carry the checked range to the page that reads them after the
			// dialog closes.
			Session.Add("CancelIDQuery1",this.txtCancelIDFrom.Text.ToString());
			Session.Add("CancelIDQuery2",this.txtCancelIDTo.Text.ToString());
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\""); 
			JSUtil.CloseParent(this);
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			JSUtil.CloseParent(this);
		}

	}
}
