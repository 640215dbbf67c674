/*
 * Fills the header fields of one quote for the audit view. Page_Load takes the quote number from
 * the session key strQuoteIDMain, keeps it in view state and removes it from the session. ShowAll
 * then reads the quote's header row and writes each column into a text box by its position. Code
 * columns are shown as "code.name", with the name found by GetNameByID. GetNameByID closes,
 * reopens and closes the shared connection for each lookup, after ShowAll has closed its own use
 * of it.
 */
namespace brametra.SalesOrder.Price
{
	using System;
	using System.Data;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	/// <summary>
	///	auditing_quoteidshow_main 的摘要说明。
	/// </summary>
	public class auditing_quoteidshow_main : System.Web.UI.Page
	{
		/// <summary>
		/// Shared by ShowAll and GetNameByID. Each of them calls Close before Open, so a connection
		/// left open elsewhere does not make Open throw.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 =new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);		
		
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

		protected System.Web.UI.WebControls.TextBox txtQuoteID;
		protected System.Web.UI.WebControls.TextBox txtQuoteDate;
		protected System.Web.UI.WebControls.TextBox txtAvailaDate;
		protected System.Web.UI.WebControls.TextBox txtUrgeDate;
		protected System.Web.UI.WebControls.TextBox txtClientID;
		protected System.Web.UI.WebControls.TextBox txtDeptID;
		protected System.Web.UI.WebControls.TextBox txtSaleMan;
		protected System.Web.UI.WebControls.TextBox txtLucreName;
		protected System.Web.UI.WebControls.TextBox txtMakeList;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.TextBox txtExchange_rate;
		protected System.Web.UI.WebControls.TextBox txtState;

	
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label12;
		
		
		/// <summary>
		/// Returns the trimmed first column of the first matching row, or null when no row matches
		/// strID. strFlag picks the lookup: ClientID, DeptID, SaleMan, MakeList or LucreName. For
		/// LucreName the key is a currency name and the result is its symbol.
		/// </summary>
		private string GetNameByID(string strID, string strFlag)
		{
			string strBack=null;
			System.Data.SqlClient.SqlDataReader myReader;
			System.Data.SqlClient.SqlCommand myCommand=new System.Data.SqlClient.SqlCommand();
			myCommand.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();

			
			if(strFlag=="ClientID")
			{
				myCommand.CommandText="select 客户简称   from  基础信息_客户档案  where  客户编号=@ID";
			}
			else if(strFlag=="DeptID")
			{
				myCommand.CommandText="select 部门名称   from  基础信息_部门编号  where  部门编号=@ID";
			}
			else if(strFlag=="SaleMan")
			{
				myCommand.CommandText="select 员工姓名   from  基础信息_员工编号  where  员工编号=@ID";
			}
			else if(strFlag=="MakeList")
			{
				myCommand.CommandText="select  员工姓名  from  系统数据_单据用户   where  用户帐号=@ID";
			}
			else if(strFlag=="LucreName")
			{
				myCommand.CommandText="select  货币符号  from  基础信息_货币种类   where  货币名称=@ID";
			}
			myCommand.Parameters.AddWithValue("@ID",strID);
			
			myReader=myCommand.ExecuteReader();
			if(myReader.Read())
			{
				// Only the first row is read. A database null turns into an empty string here, so
				// a found row with a null name gives "" rather than null.
				strBack=myReader[0].ToString().Trim();
			}
			myReader.Close();
			sqlConnection1.Close();
			
			return strBack;

		}


		private void ShowAll()
		{		
			


			System.Data.SqlClient.SqlDataAdapter myDataAdapter=new System.Data.SqlClient.SqlDataAdapter();
			System.Data.SqlClient.SqlCommand myCommand=new System.Data.SqlClient.SqlCommand();
			myCommand.Connection=sqlConnection1;
			myDataAdapter.SelectCommand=myCommand;

			System.Data.DataSet ds=new System.Data.DataSet();
			sqlConnection1.Close();
			sqlConnection1.Open();
						
			string[] saFields; //SQL语句用到字段
			// ShowAll reads the result by column index, so inserting or reordering entries changes
			// which text box each value lands in.
			saFields=new string[]{"报价单号",
									 "客户编号",
									 "部门编号",
									 "DATENAME(yyyy, 报价日期) + '-' + DATENAME(mm, 报价日期) + '-' + DATENAME(day, 报价日期)  AS  报价日期",  //时间的转换
									 "DATENAME(yyyy, 有效日期) + '-' + DATENAME(mm, 有效日期) + '-' + DATENAME(day, 有效日期)  AS  有效日期",
									 "DATENAME(yyyy, 跟催日期) + '-' + DATENAME(mm, 跟催日期) + '-' + DATENAME(day, 跟催日期)  AS  跟催日期",
									 "货币名称",
									 "销售员",
									 "制单人",
									 "备注",
									 "汇率",
									 "状态"};

			myCommand.CommandText="select "+saFields[0];
			for(int i=1;i<=saFields.GetUpperBound(0);i++)
			{
				myCommand.CommandText=myCommand.CommandText+","+saFields[i];
			}
			myCommand.CommandText+=" from  销售订单_报价主表  where 报价单号=@QuoteID";//按报价单号查询
			// Page_Load stores this key just before it calls ShowAll.
			myCommand.Parameters.AddWithValue("@QuoteID",ViewState["strQuoteIDMain"].ToString());

			myDataAdapter.Fill(ds);
												
			sqlConnection1.Close();
			
			System.Data.DataTable dt=ds.Tables[0];
			// When no row matches, every box keeps its markup value.
			if(dt!=null && dt.Rows.Count!=0)
			{
				for(int i=0;i<dt.Columns.Count;i++)
				{
					txtQuoteID.Text=dt.Rows[0][0].ToString();
					txtQuoteDate.Text=dt.Rows[0][3].ToString();
					txtAvailaDate.Text=dt.Rows[0][4].ToString();
					txtUrgeDate.Text=dt.Rows[0][5].ToString();

					// The customer is written without a blank check. An empty code with no match
					// shows just ".", because null appended to a string adds nothing.
					txtClientID.Text=dt.Rows[0][1].ToString()+"."+GetNameByID(dt.Rows[0][1].ToString().Trim(),"ClientID");
					txtClientID.ToolTip=txtClientID.Text.ToString();//客户

					// Department, currency and salesperson are written only when their code is
					// non-blank; otherwise the box keeps its previous text. For example, code D01
					// with name Sales shows "D01.Sales".
					if(dt.Rows[0][2].ToString().Trim()!="")
					{
						txtDeptID.Text=dt.Rows[0][2].ToString()+"."+GetNameByID(dt.Rows[0][2].ToString().Trim(),"DeptID");
						txtDeptID.ToolTip=txtDeptID.Text.ToString();//部门
					}
					
					if(dt.Rows[0][6].ToString().Trim()!="")
					{
						// The currency lookup returns a symbol, so this box reads as the currency
						// name followed by "." and its symbol.
						txtLucreName.Text=dt.Rows[0][6].ToString()+"."+GetNameByID(dt.Rows[0][6].ToString().Trim(),"LucreName");
					}
					
					if(dt.Rows[0][7].ToString().Trim()!="")
					{
						txtSaleMan.Text=dt.Rows[0][7].ToString()+"."+GetNameByID(dt.Rows[0][7].ToString().Trim(),"SaleMan");
						txtSaleMan.ToolTip=txtSaleMan.Text.ToString();
					}

					// The maker shows only the looked-up name, with no code prefix.
					txtMakeList.Text=GetNameByID(dt.Rows[0][8].ToString().Trim(),"MakeList");
					txtRemark.Text=dt.Rows[0][9].ToString();
					txtExchange_rate.Text=dt.Rows[0][10].ToString();

					// State codes 1 to 4 map to numbered labels. Any other value leaves txtState
					// unchanged.
					if(dt.Rows[0][11].ToString().Trim()=="1")
					{
						txtState.Text="1.未审核";
					}
					else if(dt.Rows[0][11].ToString().Trim()=="2")
					{
						txtState.Text="2.已审核";
					}
					else if(dt.Rows[0][11].ToString().Trim()=="3")
					{
						txtState.Text="3.已确认";
					}
					else if(dt.Rows[0][11].ToString().Trim()=="4")
					{
						txtState.Text="4.已关闭";
					}
				}

			}
						
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// Removing the session key right after copying it means a later load without a new key
			// makes no query.
			if(Session["strQuoteIDMain"]!=null)
			{
				ViewState.Add("strQuoteIDMain",Session["strQuoteIDMain"].ToString());
				Session.Remove("strQuoteIDMain");

				ShowAll();

			}//审核界面报价单号

			
		}

		#region OnInit
		protected override void OnInit( EventArgs e )
		{
			InitializeComponent();
			base.OnInit( e );
		}
		
		/// <summary>
		///	设计器支持所需的方法 - 不要使用代码编辑器修改
		///	此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
