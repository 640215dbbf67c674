/*
 * Sends a range of order numbers typed into two text boxes to stored procedure
 * CG_auditingpurchase1 and reports its return code as a browser alert. Init adds client-side
 * handlers to the toolbar and boxes. Load copies in a value that a selection window left in
 * session. The toolbar's OK handler checks the end number and calls DealData. DealData gets the
 * user's employee number through HaveEmployee, which uses the same sqlConnection1, so the two must
 * never hold it open at the same time.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.Purchase.Order
{
	public class auditingpurchase1_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtSalesOrderNum2;
		protected System.Web.UI.WebControls.TextBox txtSalesOrderNum1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label8;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		private void myStatement()
		{
			//  控件属性设置
			this.Toolbar1.Attributes.Add("OnMouseMove","myMouse1()");
			this.Toolbar1.Attributes.Add("OnMouseEnter","myMouse1()");
			this.Toolbar1.Attributes.Add("OnMouseDown","myMouse1()");
			this.Toolbar1.Attributes.Add("OnMouseOut","myMouse2()");
			this.txtSalesOrderNum1.Attributes.Add("OnDblClick","SelectSalesOrderNum()");
			this.txtSalesOrderNum2.Attributes.Add("OnDblClick","SelectSalesOrderNum()");
			this.txtSalesOrderNum1.Attributes.Add("onfocus","myfocus()");
			this.txtSalesOrderNum2.Attributes.Add("onfocus","myfocus()");
		}

		private void myEvent()
		{
			// A value chosen elsewhere arrives in Session["mySelectedSellOrder"], and the query
			// string clickedid names the text box to fill; clearing the key afterwards makes it
			// apply to one load only.
			if (Session["mySelectedSellOrder"]!=null)
			{
				((TextBox)(Page.FindControl(Request.QueryString["clickedid"].ToString()))).Text = Session["mySelectedSellOrder"].ToString().Trim();
				Session["mySelectedSellOrder"] = null;
			}
		}

		private void DealData()
		{
			//  业务数据处理
			SqlCommand myCommand;   //  声明 myCommand
			myCommand = new SqlCommand("CG_auditingpurchase1",sqlConnection1);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.CommandTimeout = 3600;

			//  设定参数
			//  起始采购订单号
			myCommand.Parameters.Add("@v_startdocno",SqlDbType.NVarChar,9);
			// An empty box is sent as "0", so a blank start number still gives the procedure a
			// value.
			if (this.txtSalesOrderNum1.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@v_startdocno"].Value = "0";
			}
				else
			{
				myCommand.Parameters["@v_startdocno"].Value = this.txtSalesOrderNum1.Text.ToString();
			}

			//  截止采购订单号
			myCommand.Parameters.Add("@v_enddocno",SqlDbType.NVarChar,9);
			if (this.txtSalesOrderNum2.Text.ToString().Equals(""))
			{
				myCommand.Parameters["@v_enddocno"].Value = "0";
			}
				else
			{
				myCommand.Parameters["@v_enddocno"].Value = this.txtSalesOrderNum2.Text.ToString();
			}
            
			//  起始输入日期
			myCommand.Parameters.Add("@v_startdate",SqlDbType.DateTime);
			// The parameter converts these strings to DateTime, giving a fixed range from
			// 1900-01-01 to 2099-12-31 so entry dates never narrow the selection.
			myCommand.Parameters["@v_startdate"].Value = "1900-1-1 0:0:0.000";

			//  截止输入日期
			myCommand.Parameters.Add("@v_enddate",SqlDbType.DateTime);
			myCommand.Parameters["@v_enddate"].Value = "2099-12-31 0:0:0.000";

			//  传统参数
			myCommand.Parameters.Add("@v_modifydate",SqlDbType.DateTime);
			myCommand.Parameters["@v_modifydate"].Value = System.DateTime.Now.ToShortDateString();

			//  获得员工编号
			myCommand.Parameters.Add("@v_modifyuser",SqlDbType.NVarChar,10);
			string employeehaveornothae=null;
			// HaveEmployee opens and closes sqlConnection1 itself, so it has to run before the
			// connection is opened below; when no employee row matches the user, the procedure
			// receives DBNull.
			bool employeeOK= this.HaveEmployee(Session["uid"].ToString(),ref employeehaveornothae);
			if (employeeOK.Equals(true))
			{
				myCommand.Parameters["@v_modifyuser"].Value = employeehaveornothae;
			}
			else
			{
				myCommand.Parameters["@v_modifyuser"].Value = System.DBNull.Value;
			}

			//  整理订单类型
			myCommand.Parameters.Add("@v_type",SqlDbType.Char,1);
			myCommand.Parameters["@v_type"].Value = "4";

			//  设定返回值
			myCommand.Parameters.Add("ReturnValue",SqlDbType.Int);
			myCommand.Parameters["ReturnValue"].Direction=ParameterDirection.ReturnValue;

			//  执行SQL语句
			myCommand.Connection.Open();
			try
			{
				myCommand.ExecuteNonQuery();
			}
			catch(Exception exc)
			{
				// A failed call is only reported and execution goes on to the switch, where
				// Convert.ToString turns an unset return value into an empty string that matches
				// no case.
				JSUtil.Alert(this,exc.ToString());
			}
			// Return code 99998 means nothing to process and 0 means success; any other code shows
			// no message.
			switch (Convert.ToString(myCommand.Parameters["ReturnValue"].Value))
			{
				case "99998":
					JSUtil.Alert(this,"无处理数据！");
					break;
				case "0":
					JSUtil.Alert(this,"处理成功！");
					break;
			}
			myCommand.Connection.Close();

		}

		/// <summary>
		/// Looks up the employee number for account strs1 and writes the first matching row into
		/// strs; returns false and leaves strs unchanged when no row matches.
		/// </summary>
		private bool HaveEmployee(string strs1,ref string strs)
		{
			bool ss = false;
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			sqlCommand1.CommandText+="select 员工编号 from 基础信息_员工编号 where 用户帐号=@uid";
			sqlCommand1.Parameters.Add("@uid",SqlDbType.NVarChar).Value = strs1;
			sqlConnection1.Open();
			SqlDataReader sqlDataReader1 = sqlCommand1.ExecuteReader();
			if (sqlDataReader1.Read())
			{
				strs=sqlDataReader1[0].ToString();
				ss=true;
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
			return ss;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			myEvent();
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs first so the Init handler that calls myStatement is
			// attached before base.OnInit raises Init.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.auditingpurchase1_frame_Init);
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//Cancel
			if (sender.ToString() == "ToolbarButton - btnCancel")
			{
				Response.Redirect("auditingpurchase_frame.aspx",true);
				return;
			}

			//OK
			if (sender.ToString() == "ToolbarButton - btnOK")
			{
				// Only the end number is required, since DealData sends a blank start number as
				// "0"; this check trims spaces while DealData does not.
				if (this.txtSalesOrderNum2.Text.ToString().Trim().Equals(""))
				{
					string strb = @"<script language=javascript>" +
						@"alert('此栏位必须填入！');" +
						"document.all.txtSalesOrderNum2.focus();" +
						@"</script>";
					// RegisterStartupScript ignores a key that is already registered, so appending
					// the current time gives a new key whenever the clock second changes.
					this.RegisterStartupScript("txtSalesOrderNum2"+System.DateTime.Now.ToString(),strb);
					return;
				}
				this.DealData();
				return;
			}

			//Help
			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				//  首先检测文件是否存在, 如果存在优先执行
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + @"\help\Purchase\Order\auditingpurchase1.htm"))
				{
					JSUtil.OpenIEWindowRight(this,Request.ApplicationPath + "/help/Purchase/Order/auditingpurchase1.htm",250);
					return;
				}
				
                    // Reached only when no static help file exists: the database help page is
                    // opened if DBUtil reports one, otherwise the text from AssistDB.Info(1400) is
                    // alerted.
                    if (DBUtil.IsHelpExists("Purchase/Order/auditingpurchase1.aspx"))
                    {
                        JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Purchase/Order/auditingpurchase1.aspx", 250);
                    }
                    else
                    {
                        ZenberiaDataBase AssistDB = new ZenberiaDataBase();
                        JSUtil.Alert(this, AssistDB.Info(1400));
                    }
			}
		}

		private void auditingpurchase1_frame_Init(object sender, System.EventArgs e)
		{
			myStatement();	
		}
	}
}
