/*
 * Fills read-only text boxes with the header fields of one quotation. Page_Load moves the number
 * from the Session key strQuoteIDMain into ViewState and calls ShowAll. ShowAll reads one header
 * row, reads its fields by position, and calls GetNameByID to turn customer, department,
 * salesperson, creator and currency codes into readable text. Each lookup opens and closes the
 * shared connection.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;


namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// Summary description for query_quoteidshow_main.
	/// </summary>
	public class query_quoteidshow_main : System.Web.UI.Page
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
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.TextBox txtQuoteID;
		protected System.Web.UI.WebControls.TextBox txtQuoteDate;
		protected System.Web.UI.WebControls.TextBox txtAvailaDate;
		protected System.Web.UI.WebControls.TextBox txtUrgeDate;
		protected System.Web.UI.WebControls.TextBox txtClientID;
		protected System.Web.UI.WebControls.TextBox txtLucreName;
		protected System.Web.UI.WebControls.TextBox txtDeptID;
		protected System.Web.UI.WebControls.TextBox txtExchange_rate;
		protected System.Web.UI.WebControls.TextBox txtSaleMan;
		protected System.Web.UI.WebControls.TextBox txtMakeList;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// strFlag picks the lookup table, and the result is the trimmed first column of the first
		/// matching row, or null. An unrecognised flag leaves CommandText empty, so ExecuteReader
		/// throws.
		/// </summary>
		private string GetNameByID(string strID,string strFlag)
		{
			string strName = null;
			System.Data.SqlClient.SqlDataReader myReader;
			System.Data.SqlClient.SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection = this.sqlConnection1;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			if(strFlag == "ClientID")
			{
				sqlCommand1.CommandText = "select 客户简称   from  基础信息_客户档案  where  客户编号=@ID";
			}
			else if(strFlag == "DeptID")
			{
				sqlCommand1.CommandText = "select 部门名称   from  基础信息_部门编号  where  部门编号=@ID";
			}
			else if(strFlag == "SaleMan")
			{
				sqlCommand1.CommandText = "select 员工姓名   from  基础信息_员工编号  where  员工编号=@ID";
			}
			else if(strFlag == "MakeList")
			{
				sqlCommand1.CommandText = "select  员工姓名  from  系统数据_单据用户   where  用户帐号=@ID";
			}
			else if(strFlag == "LucreName")
			{
				sqlCommand1.CommandText = "select  货币符号  from  基础信息_货币种类   where  货币名称=@ID";
			}
			sqlCommand1.Parameters.Add(new SqlParameter("@ID", strID));
			myReader = sqlCommand1.ExecuteReader();
			if (myReader.Read()) 
			{
				strName = myReader[0].ToString().Trim();
			}
			myReader.Close();
			this.sqlConnection1.Close();
			return strName;
		}

		/// <summary>
		/// Reads the header row by quotation number. The twelve select expressions fix the
		/// positions that the text-box code below uses, so reordering m_str means updating every
		/// index there.
		/// </summary>
		private void ShowAll()
		{
			string [] m_str;
			System.Data.SqlClient.SqlDataAdapter sqlDataAdapter1 = new System.Data.SqlClient.SqlDataAdapter();
			System.Data.SqlClient.SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection = this.sqlConnection1;
			sqlDataAdapter1.SelectCommand = sqlCommand1;

			System.Data.DataSet myDataSet=new DataSet();
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			m_str=new string[12];
			m_str[0]="报价单号";
			m_str[1]="客户编号";
			m_str[2]="部门编号";
			m_str[3]="DATENAME(yyyy, 报价日期) + '-' + DATENAME(mm, 报价日期) + '-' + DATENAME(day, 报价日期)  AS  报价日期";
			m_str[4]="DATENAME(yyyy, 有效日期) + '-' + DATENAME(mm, 有效日期) + '-' + DATENAME(day, 有效日期)  AS  有效日期";
			m_str[5]="DATENAME(yyyy, 跟催日期) + '-' + DATENAME(mm, 跟催日期) + '-' + DATENAME(day, 跟催日期)  AS  跟催日期";
			m_str[6]="货币名称";
			m_str[7]="销售员";
			m_str[8]="制单人";
			m_str[9]="备注";
			m_str[10]="汇率";
			m_str[11]="状态";
			sqlCommand1.CommandText= "select "+m_str[0];
			for(int i=1;i <= m_str.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText = sqlCommand1.CommandText + "," + m_str[i];
			}

			sqlCommand1.CommandText = sqlCommand1.CommandText + " from  销售订单_报价主表  where 报价单号=@QuoteID";
			sqlCommand1.Parameters.Add(new SqlParameter("@QuoteID", this.ViewState["strQuoteIDMain"].ToString()));
			
			sqlDataAdapter1.Fill(myDataSet);
			this.sqlConnection1.Close();
			System.Data.DataTable tblShow = myDataSet.Tables[0];
			if(tblShow!=null)
			if(tblShow.Rows.Count!=0)
			{
				for(int i=0;i<tblShow.Columns.Count;i++)
				{
					// Positions follow m_str: 0 number, 1 customer, 2 department, 3 to 5 dates, 6
					// currency, 7 salesperson, 8 creator, 9 remark, 10 rate, 11 status.
					this.txtQuoteID.Text = tblShow.Rows[0][0].ToString();
					this.txtQuoteDate.Text = tblShow.Rows[0][3].ToString();
					this.txtAvailaDate.Text = tblShow.Rows[0][4].ToString();
					this.txtUrgeDate.Text = tblShow.Rows[0][5].ToString();
					// The customer is always joined with a dot. A failed lookup concatenates null
					// as empty, so C001 shows as "C001.".
					this.txtClientID.Text =tblShow.Rows[0][1].ToString() + "." + this.GetNameByID(tblShow.Rows[0][1].ToString().Trim(),"ClientID");
					this.txtClientID.ToolTip = this.txtClientID.Text.ToString();
					// Department, currency and salesperson are joined only when a code is present,
					// which avoids a lone dot.
					if(tblShow.Rows[0][2].ToString().Trim()!="")
					{
						this.txtDeptID.Text = tblShow.Rows[0][2].ToString() + "." + this.GetNameByID(tblShow.Rows[0][2].ToString().Trim(),"DeptID");
						this.txtDeptID.ToolTip = this.txtDeptID.Text.ToString();
					}
					if(tblShow.Rows[0][6].ToString().Trim()!="")
					{
						this.txtLucreName.Text = tblShow.Rows[0][6].ToString() + "." + this.GetNameByID(tblShow.Rows[0][6].ToString().Trim(),"LucreName");
					}
					if(tblShow.Rows[0][7].ToString().Trim()!="")
					{
						this.txtSaleMan.Text = tblShow.Rows[0][7].ToString() + "." + this.GetNameByID(tblShow.Rows[0][7].ToString().Trim(),"SaleMan");
						this.txtSaleMan.ToolTip = this.txtSaleMan.Text.ToString();
					}
					// Shows only the looked-up name, so a creator account with no match leaves the
					// box empty.
					this.txtMakeList.Text = this.GetNameByID(tblShow.Rows[0][8].ToString().Trim(),"MakeList");
					this.txtRemark.Text = tblShow.Rows[0][9].ToString();
					this.txtExchange_rate.Text = tblShow.Rows[0][10].ToString();
					// Codes other than 1 to 4 leave txtState unchanged.
					if(tblShow.Rows[0][11].ToString().Trim()=="1")
						this.txtState.Text =  "1.未审核";
					else if(tblShow.Rows[0][11].ToString().Trim()=="2")
						this.txtState.Text =  "2.已审核";
					else if(tblShow.Rows[0][11].ToString().Trim()=="3")
						this.txtState.Text =  "3.已确认";
					else if(tblShow.Rows[0][11].ToString().Trim()=="4")
						this.txtState.Text =  "4.已关闭";

				}
			}
			
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="" )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// The number is consumed once: it moves to ViewState and leaves Session, so other
			// requests do not query again.
			if(Session["strQuoteIDMain"] != null)
			{
				this.ViewState.Add("strQuoteIDMain",Session["strQuoteIDMain"].ToString());
				Session.Remove("strQuoteIDMain");
				this.ShowAll();
			}
			
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ID = "query_quoteidshow_main";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
