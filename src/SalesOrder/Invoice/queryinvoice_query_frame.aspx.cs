/*
 * A dialog frame that collects a starting shipment number and a starting client number for the
 * invoice query. Page_Load requires a session, attaches double-click pickers and copies a picked
 * value back from Session. On OK, Button1_Click validates, checks with the same filter as
 * queryinvoice_main that rows exist, and stores both values in the Session keys that
 * queryinvoice_main reads. It then sets window.returnValue to "SubmitForm" and closes the dialog.
 * Cancel only closes it.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// queryinvoice_query_frame 的摘要说明。
	/// </summary>
	public class queryinvoice_query_frame : System.Web.UI.Page
	{

		//连接到SQLServer的连接串，来自于web.config
		SqlConnection sqlConnection1 = 
			new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtClientID;
		protected System.Web.UI.WebControls.TextBox txtShipmentID;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a uid, the redirect and Response.End stop the request before the picker or
			// button handlers run.
			if (Session["uid"] == null || Session["uid"].ToString() == "")		//如果会话已过期
			{
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx"); //身份不正确，重定义到登录界面
				Response.End ();

				return;
			}
			txtShipmentID.Attributes.Add("ondblclick", "return  dblClickShipmentID();"); 
			txtClientID.Attributes.Add("ondblclick", "return  dblClickClientID();"); 

			// A picked value is used only when clickedid names the box it belongs to. Otherwise
			// the form action is reset to the bare page URL.
			if( Request["clickedid"] != null)
			{
				if(Request["clickedid"] == "txtShipmentID" && Session["BodID"] != null)
				{
					txtShipmentID.Text = Session["BodID"].ToString().Trim();
					Session["BodID"] = null;
					return;
				}

				if(Request["clickedid"] == "txtClientID" && Session["ClientID"] != null)
				{
					txtClientID.Text = Session["ClientID"].ToString().Trim();
					Session["ClientID"] = null;
					return;
				}		

				JSUtil.ExecuteBlock(this, "queryinvoice_query_frame.action=\"queryinvoice_query_frame.aspx\"");
			}
		}
		#region Custom Methods(自定义方法)
		/// <summary>
		/// 如果有数据就返回TRUE
		/// </summary>
		private bool HaveData()
		{
			// Uses the same joins and conditions as queryinvoice_main.ShowQueryResult, but with
			// trimmed inputs and no ORDER BY. A thrown query leaves RecordCount at 0 and returns
			// false.
			string strSql = "select";
			strSql += "    销售订单_出货主表.出货单号 ,";
			strSql += "    销售订单_出货主表.单据日期 AS 出货日期 ,";
			strSql += " \t销售订单_出货主表.客户编号 ,";
			strSql += "    基础信息_客户档案.客户名称, ";
			strSql += "    销售订单_出货主表.发票号码 ";
			strSql += "    FROM   销售订单_出货主表, 基础信息_客户档案";
			strSql += "    WHERE ( 销售订单_出货主表.客户编号 = 基础信息_客户档案.客户编号 ) AND  ";
			strSql += "    ( substring(销售订单_出货主表.销售类型,1,1) = 'O' ) AND ";
			strSql += "    ( 销售订单_出货主表.交易格式 = '1' ) AND ";
			strSql += string.Format(" ( 销售订单_出货主表.出货单号 >='{0} ') AND " ,txtShipmentID.Text.Trim().Replace("'", "''")); 
			strSql += string.Format(" ( 销售订单_出货主表.客户编号 >='{0} ') AND " ,txtClientID.Text.Trim().Replace("'", "''")); 	
			strSql += string.Format(" ( 销售订单_出货主表.创建人 ='{0} ')  " ,this.Session["uid"].ToString().Replace("'", "''")); 			

			DBZenberia theData = new DBZenberia();
			int RecordCount=0;
			try
			{
				RecordCount = theData.ExecuteSelectCommand(strSql, "销售订单_出货主表");
			}
			catch
			{
				
			}
			if(RecordCount<1)
				return false;
			return true;
		}

		/// <summary>
		/// 字段检查方法，数据合法则返回ture
		/// </summary>
		private bool InspectData()
		{
			// Both fields are required. The first empty one is alerted and focused.
			if(txtShipmentID.Text=="")
			{
				JSUtil.Alert(this,"出货单号不能为空！");
				JSUtil.Focus(this,"window.document.all.txtShipmentID");
				return false;
			}

			if(txtClientID.Text=="")
			{
				JSUtil.Alert(this,"客户编号不能为空！");
				JSUtil.Focus(this,"window.document.all.txtClientID");
				return false;
			}
			return true;
		}
		#endregion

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
			if(!InspectData()) 
				return;   

			if(HaveData().Equals(false))
			{
				JSUtil.Alert(this,"查询条件内无数据！");
				return;
			}
			// These key names must match those read and cleared by queryinvoice_main.Page_Load.
			// They store the untrimmed text, which ShowQueryResult uses as given.
			Session.Add("queryinvoice_ShipmentID",this.txtShipmentID.Text.ToString());
			Session.Add("queryinvoice_ClientID",this.txtClientID.Text.ToString());		
			// The return value is set before the parent closes, so the opener can read
			// "SubmitForm" when the dialog returns.
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseParent(this); 
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			JSUtil.CloseParent(this); 
		}
	}
}
