/*
 * Shows the corporation record read-only and acts as the target frame for the toolbar's actions.
 * Show reads the first row of 基础信息_企业信息 into the text boxes. OutputTable loads the 16 editable
 * columns into a DataTable, and Output hands it to an export dialog through the session. Page_Load
 * picks the action from Session["Event"], which other pages set before reloading or submitting
 * this page: "Show" after the edit dialog saves, and "Output" from the toolbar's output button.
 * The event is cleared after it runs, so a later postback does not repeat it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;


namespace brametra.BaseInfo.CorporationInfo
{
	public class info_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label14;
		protected System.Web.UI.WebControls.Label Label15;
		protected System.Web.UI.WebControls.Label Label16;
		protected System.Web.UI.WebControls.TextBox txtCorporationNumber;
		protected System.Web.UI.WebControls.TextBox txtCorporationName;
		protected System.Web.UI.WebControls.TextBox txtEnglishName;
		protected System.Web.UI.WebControls.TextBox txtLoation;
		protected System.Web.UI.WebControls.TextBox txtCoding;
		protected System.Web.UI.WebControls.TextBox TxtPhone;
		protected System.Web.UI.WebControls.TextBox txtFax;
		protected System.Web.UI.WebControls.TextBox txtmail;
		protected System.Web.UI.WebControls.TextBox txtWebLocation;
		protected System.Web.UI.WebControls.TextBox txtTax;
		protected System.Web.UI.WebControls.TextBox txtCorporation;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.TextBox txtMonthly;
		protected System.Web.UI.WebControls.TextBox txtMoney;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.TextBox txtCorporationShort;
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		protected System.Data.SqlClient.SqlCommand sqlCommand1;
		protected System.Web.UI.WebControls.Label Label12;
		private void Page_Load(object sender, System.EventArgs e)
		{
			sqlConnection1.ConnectionString                 = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

			if ( Session["uid"]==null || Session["uid"].ToString() == "" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// On the first request the record is shown before the event check, so a pending "Show"
			// event on that request reads the table a second time.
			if( !Page.IsPostBack )
			{
				Show();
			}

			// Any other value, such as the "Print" set by info_top, stays in the session
			// untouched.
			if( Session["Event"] != null )
			{
				if( Session["Event"].ToString() == "Show")
				{	
					Show();
					Session["Event"] = null;
				}
				else if(Session["Event"].ToString() == "Output")
				{
					OutputTable();
					Session["Event"] = null;
				}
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.sqlCommand1 = new System.Data.SqlClient.SqlCommand();
			// 
			// sqlCommand1
			// 
			this.sqlCommand1.CommandText = "SELECT 基础信息_企业信息.* FROM 基础信息_企业信息";
			this.sqlCommand1.Connection = this.sqlConnection1;
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Opens and closes sqlConnection1 itself, so callers must not already have it open. Only
		/// the first row is used: column 0 is skipped and columns 1 to 16 map to the boxes in the
		/// order info_edit_frame saves them. The CommandText is set again here so the method does
		/// not depend on what the command held before.
		/// </summary>
		protected void Show()
		{
			sqlConnection1.Open();

			sqlCommand1.CommandText = "SELECT 基础信息_企业信息.* FROM 基础信息_企业信息";

			SqlDataReader theDataReader = sqlCommand1.ExecuteReader();
			if( theDataReader.Read() )
			{
				txtCorporationNumber.Text = theDataReader[1].ToString();
				txtCorporationName.Text   = theDataReader[2].ToString();
				txtCorporationShort.Text  = theDataReader[3].ToString();
				txtEnglishName.Text       = theDataReader[4].ToString();
				txtLoation.Text           = theDataReader[5].ToString();
				txtCoding.Text            = theDataReader[6].ToString();
				TxtPhone.Text             = theDataReader[7].ToString();
				txtFax.Text               = theDataReader[8].ToString();
				txtmail.Text              = theDataReader[9].ToString();
				txtWebLocation.Text       = theDataReader[10].ToString();
				txtTax.Text               = theDataReader[11].ToString();
				txtCorporation.Text       = theDataReader[12].ToString();
				txtYear.Text              = theDataReader[13].ToString();
				txtMonthly.Text           = theDataReader[14].ToString();
				txtMoney.Text             = theDataReader[15].ToString();
				txtRemark.Text            = theDataReader[16].ToString();
			}

			theDataReader.Close();			
			theDataReader = sqlCommand1.ExecuteReader();
			theDataReader.Close();

			sqlConnection1.Close();
		}//end Show

		/// <summary>
		/// Names the table and stores it in Session["dtOutputSrc"] for the export page. It then
		/// writes a script that opens Frame.aspx as a modal dialog, with Output.aspx as its source
		/// and a URL-encoded title. Response.Write puts the script ahead of the page markup, so it
		/// runs as soon as the browser parses the response.
		/// </summary>
		private void Output(System.Data.DataTable dt)
		{
			dt.TableName                    = "基础信息_企业信息";

			Session["dtOutputSrc"]          = dt;
						
			string strData                  = "<script language=javascript>";
			strData                        += "window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			strData                        += "</script>";

			Response.Write( strData );
		}

		/// <summary>
		/// Only the select command is given text. The adapter's Fill opens the closed connection
		/// itself and closes it again afterwards. The column list is the same 16 fields, in the
		/// same order, that info_edit_frame writes.
		/// </summary>
		private void OutputTable()
		{	
			ZenberiaDataBase DB                = new ZenberiaDataBase();

			SqlCommand myCommand1            = new SqlCommand();
			SqlCommand myCommand2            = new SqlCommand();						
			SqlCommand myCommand3            = new SqlCommand();
			SqlCommand myCommand4            = new SqlCommand();
			SqlDataAdapter myadapter         = new SqlDataAdapter();
			DataSet theDataSet               = new System.Data.DataSet();
			
			myCommand1.Connection           = sqlConnection1;
			myCommand2.Connection           = sqlConnection1;
			myCommand3.Connection           = sqlConnection1;
			myCommand4.Connection           = sqlConnection1;
			myadapter.SelectCommand         = myCommand1;
			myadapter.InsertCommand         = myCommand2;
			myadapter.DeleteCommand         = myCommand3;
			myadapter.UpdateCommand         = myCommand4;


			myCommand1.CommandText           = "SELECT 企业编号,企业名称,企业简称,英文名称,企业地址,邮政编码,电话,传真,电子邮件,网址,税号,法人,启用年度,启用月度,本位币名称,备注 FROM 基础信息_企业信息";

			myadapter.Fill(theDataSet, "基础信息_企业信息");
			Output( theDataSet.Tables["基础信息_企业信息"] );
		}//end OutPutTable
	}
}
