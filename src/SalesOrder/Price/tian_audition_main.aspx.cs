/*
 * Lists sales quotes still waiting for price approval (状态=1) in a grid. When the top toolbar frame
 * signals approval, it marks the selected quote 状态=2, copies its lines into 销售订单_报价合并 and reloads
 * the list. The two frames talk only through session flags and form submits. Selecting a row
 * stores the quote number in ViewState and sets EnableAuditing for the top frame; the top frame
 * sets Audition or Event, and Page_Load here consumes each flag and removes it. ShowSearchResult
 * filters the table that ShowAll saved in ViewState under tblShowBom, so ShowAll must have run
 * first.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// tian_audition_main 的摘要说明。
	/// </summary>
	public class tian_audition_main : System.Web.UI.Page
	{
		public tian_audition_main()
		{
		}


		/// <summary>
		/// Shared by every query on the page; each method closes and reopens it at its start, since
		/// calling Open on a connection that is already open throws.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 =new System.Data.SqlClient.SqlConnection(((string)(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"])));

		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Data.DataTable dtAuditing=new System.Data.DataTable();	//绑定DataGridPro的数据源

		//获取对应编码的员工姓名
		private string GetNameByID(string strID)
		{
			// Stays null when no employee row matches, and ShowAll then leaves the salesperson
			// code unchanged.
			string szName=null;
			System.Data.SqlClient.SqlCommand sqlCommand1 =new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection=this.sqlConnection1;
			SqlDataReader dr;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();


			sqlCommand1.CommandText="select  员工姓名   from  基础信息_员工编号  where  员工编号=@ID";
			// A null ID is sent as an empty string so the parameter always has a value.
			sqlCommand1.Parameters.Add(new SqlParameter("@ID",strID==null ? "" : strID));
			dr=sqlCommand1.ExecuteReader();
			if(dr.Read())
			{
				// Only the first matching row is read.
				szName=dr[0].ToString().Trim();
			}
			dr.Close();
			sqlConnection1.Close();
			return szName;

		}

		
		//显示搜索结果
		private void ShowSearchResult()
		{
			// There is nothing to filter until ShowAll has stored the grid table in ViewState.
			if(this.ViewState["tblShowBom"]==null)
			{
				return;
			}
			DataTable dtTem=(DataTable)this.ViewState["tblShowBom"];
			string szSearchArg=null;
			bool iFound=false;
			if(Session["EventArg"]!=null)
			{
				szSearchArg=Session["EventArg"].ToString();
				// The search text is consumed here, so it applies to this one search only.
				Session.Remove("EventArg");
			}
			//使tblTem的每一行都进行查找
			for ( int i=0; i<dtTem.Rows.Count; i++)//行
			{
				iFound = false;
				for(int j=0;j<dtTem.Columns.Count;j++)
				{
					// A row is kept if the text of any column contains the search text; for
					// example, searching for "10" keeps a row whose 报价单号 is "Q100".
					if( dtTem.Rows[i][j].ToString().IndexOf(szSearchArg)!=-1)
					{
						iFound = true;	
						break;
					}
				}

				if (iFound==false)
				{
					// After RemoveAt the next row shifts into index i, so i is decremented to
					// examine that row on the next pass.
					dtTem.Rows.RemoveAt(i);
					i--;
				} 
			}
			DataGridPro1.DataSource=dtTem;
			this.DataGridPro1.DataBind();

		}
		//核价成功后函数
		private int AuditingQuote(string strQuoteID)
		{
			// Sets 状态 to 2, which takes the quote off the ShowAll list because that list shows
			// only 状态=1. Returns -1 if the update fails and 0 otherwise; Page_Load merges the
			// quote only when the result is not -1.
			System.Data.SqlClient.SqlCommand sqlCommand1 =new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection=this.sqlConnection1; 
			sqlConnection1.Close();
			sqlConnection1.Open();

			sqlCommand1.CommandText="update   销售订单_报价主表   set  状态=2   where   报价单号=@QuoteID";
			sqlCommand1.Parameters.Add(new SqlParameter("@QuoteID",strQuoteID==null ? "" : strQuoteID));
			try
			{
				sqlCommand1.ExecuteNonQuery();
			}
			catch(System.Exception e)
			{
				// On failure the browser shows an alert with the database message, and the
				// connection is closed before returning.
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + e.Message);
				sqlConnection1.Close();
				return -1;
			}

			//写log
			System.Data.SqlClient.SqlDataReader dr;
			string GuidStr;

			// Reuses sqlCommand1 and its @QuoteID parameter to read the quote's 自动编号 for the log
			// entry.
			sqlCommand1.CommandText=" select  自动编号  from  销售订单_报价主表   where  报价单号=@QuoteID";
			dr=sqlCommand1.ExecuteReader(); 
			if( dr.Read() )
			{ 
				GuidStr=dr[0].ToString();
				// Log code 286 is the same function code the top frame uses for toolbar rights; no
				// log is written when the quote row is not found.
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,286,GuidStr,"报价单审核成功！");
			} //if(dr.Read()))
			dr.Close();
			sqlConnection1.Close();
		return 0;
		}



		//核价成功后,合并并转储
		private void UniteQuote(string strQuoteID)
		{
			//声明变量
			string[] szArrQuote;
			// Copies every line of an approved quote, joined with its header, into 销售订单_报价合并, with
			// one insert per row inside a single transaction.
			System.Data.SqlClient.SqlDataAdapter sqlDataAdapter1 =new System.Data.SqlClient.SqlDataAdapter();
			System.Data.SqlClient.SqlCommand sqlCommand1 =new System.Data.SqlClient.SqlCommand();
			System.Data.DataSet dsInfo=new System.Data.DataSet();
			sqlDataAdapter1.SelectCommand =sqlCommand1;
			sqlCommand1.Connection=this.sqlConnection1;

			//要取出的项目名
			szArrQuote=new string[11];
			// 客户编号 must stay first, because the insert builder starts the field list from it
			// without a leading comma.
			szArrQuote[0]="销售订单_报价主表.客户编号  as  客户编号";
			szArrQuote[1]="物料编号";
			szArrQuote[2]="销售订单_报价主表.报价单号  as  报价单号";
			szArrQuote[3]="报价日期";
			szArrQuote[4]="货币名称";
			szArrQuote[5]="汇率";
			szArrQuote[6]="有效日期";
			szArrQuote[7]="单位";
			szArrQuote[8]="报价数量  as  数量";
			szArrQuote[9]="报价单价  as  单价";
			// This column comes back named 产品配制, which becomes the target field name.
			szArrQuote[10]="销售订单_报价子表.产品配制";

			sqlCommand1.CommandText="select "+szArrQuote[0];
			// Joins the select items with commas, e.g. "select 销售订单_报价主表.客户编号 as
			// 客户编号,物料编号,…,销售订单_报价子表.产品配制".
			for (int i=1;i<=szArrQuote.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText=sqlCommand1.CommandText + "," + szArrQuote[i];
			}
			sqlCommand1.CommandText=sqlCommand1.CommandText + "  FROM   销售订单_报价主表   INNER JOIN   销售订单_报价子表  ON  销售订单_报价主表.报价单号 = 销售订单_报价子表.报价单号  where  销售订单_报价主表.报价单号=@QuoteID";
			sqlCommand1.Parameters.Add(new SqlParameter("@QuoteID",strQuoteID==null ? "" : strQuoteID));
			

			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlDataAdapter1.Fill(dsInfo);
			sqlConnection1.Close();

			// When the quote has no lines, nothing is written and no transaction is opened.
			DataTable dtInfo = dsInfo.Tables[0];
			if(dtInfo!=null && dtInfo.Rows.Count!=0 )
			{
				string szFieldName=null;
				string szValue=null;
				System.Data.SqlClient.SqlCommand sqlCommand2 =new System.Data.SqlClient.SqlCommand();
				sqlCommand2.Connection=this.sqlConnection1;
				sqlConnection1.Close();
				sqlConnection1.Open();
				// All inserts for the quote share this transaction, so either every line is merged
				// or, on the first failure, none is.
				sqlCommand2.Transaction=sqlConnection1.BeginTransaction();
				//生成sql语句
				for ( int i=0; i<dtInfo.Rows.Count; i++)//行
				{
                    szFieldName=null;
                    szValue=null;
					// Parameters are cleared for each row because the names @p0…@pN repeat on
					// every row.
					sqlCommand2.Parameters.Clear();
					for(int j=0;j<dtInfo.Columns.Count;j++) //列
					{
						// Target fields mirror the result columns in order, and parameter names
						// follow column indexes. With the 11 selected columns a row yields ( 客户编号
						// ,物料编号,报价单号,报价日期,货币名称,汇率,有效日期,单位,数量,单价,产品配制) values(@p0,@p1,…,@p10).
						if(dtInfo.Columns[j].Caption.ToString() =="客户编号")
						{
							szFieldName=" 客户编号 ";
							szValue="@p" + j;
						}
						else if(dtInfo.Columns[j].Caption.ToString() =="汇率")
						{
							szFieldName=szFieldName+","+dtInfo.Columns[j].Caption.ToString();
							szValue=szValue+ ",@p" + j;
						}
						else if(dtInfo.Columns[j].Caption.ToString() =="数量")
						{
							szFieldName=szFieldName+","+dtInfo.Columns[j].Caption.ToString();
							szValue=szValue+ ",@p" + j;
						}
						else if(dtInfo.Columns[j].Caption.ToString() =="单价")
						{
							szFieldName=szFieldName+","+dtInfo.Columns[j].Caption.ToString();
							szValue=szValue+ ",@p" + j;
						}
						else
						{
							szFieldName=szFieldName+","+dtInfo.Columns[j].Caption.ToString().Trim();
							szValue=szValue+ ",@p" + j;
						}
						// Every value is bound as trimmed text, including dates and numbers, so
						// SQL Server converts them to the column types.
						sqlCommand2.Parameters.Add(new SqlParameter("@p" + j,dtInfo.Rows[i][j].ToString().Trim()));
					} //列 for(int j=0;j<dtInfo.Columns.Count;j++) //列
                    sqlCommand2.CommandText=string.Format(" insert into  销售订单_报价合并 ({0}) values({1})",szFieldName,szValue);
					try
					{
						sqlCommand2.ExecuteNonQuery();
					}
					catch(Exception e)
					{
						try
						{
							// On an insert failure the merge is rolled back and the quote's 状态 is
							// set back to 1 outside the transaction, so ShowAll lists it again as
							// unapproved. Errors in this recovery are ignored so that the alert
							// below still appears.
							sqlCommand2.Transaction.Rollback();
							sqlCommand2.Transaction=null;
							sqlCommand2.Parameters.Clear();
							sqlCommand2.CommandText="update   销售订单_报价主表   set  状态=1   where   报价单号=@QuoteID";
							sqlCommand2.Parameters.Add(new SqlParameter("@QuoteID",strQuoteID==null ? "" : strQuoteID));
							sqlCommand2.ExecuteNonQuery();
						}
						catch(Exception)
						{
						}
						JSUtil.Alert(this," 更新数据库出错，请重新再试！" + e.Message);
						sqlConnection1.Close();
						return;
					}
			} //行for ( int i=0; i<dtInfo.Rows.Count; i++)
			// Commit is reached only after every row has been inserted.
			sqlCommand2.Transaction.Commit();
			sqlConnection1.Close();
		} 

		}

		

	/// <summary>
	/// Loads every quote with 状态=1 joined to its customer record, keeps the table in ViewState for
	/// later searches and binds it to the grid.
	/// </summary>
	private void ShowAll()
	{
		//声明变量
		string[] szArrQuote;
		System.Data.SqlClient.SqlDataAdapter sqlDataAdapter1 =new System.Data.SqlClient.SqlDataAdapter();
		System.Data.SqlClient.SqlCommand sqlCommand1 =new System.Data.SqlClient.SqlCommand();
		System.Data.DataSet dsInfo=new System.Data.DataSet();
		sqlDataAdapter1.SelectCommand =sqlCommand1;
		sqlCommand1.Connection=this.sqlConnection1;

		//要取出的项目名
		szArrQuote=new string[4];
		szArrQuote[0]="报价单号";
		// Builds the quote date as year-month-day text from DATENAME parts.
		szArrQuote[1]="DATENAME(yyyy, 报价日期) + '-' + DATENAME(mm, 报价日期) + '-' + DATENAME(day, 报价日期)  AS  报价日期";
		// Shows the customer as its code and short name joined by a dot.
		szArrQuote[2]="基础信息_客户档案.客户编号+'.'+基础信息_客户档案.客户简称  as  客户信息";
		szArrQuote[3]="销售员";

		sqlCommand1.CommandText="select  " +szArrQuote[0];
		for (int i=1;i<=szArrQuote.GetUpperBound(0);i++)
		{
			sqlCommand1.CommandText=sqlCommand1.CommandText + "," + szArrQuote[i];
		}
		sqlConnection1.Close();
		sqlConnection1.Open();
		// The INNER JOIN drops quotes whose 客户编号 has no row in 基础信息_客户档案.
		sqlCommand1.CommandText=sqlCommand1.CommandText+ "  FROM  销售订单_报价主表  INNER JOIN  基础信息_客户档案  ON  基础信息_客户档案.客户编号= 销售订单_报价主表.客户编号  where 销售订单_报价主表.状态=1";
		sqlDataAdapter1.Fill(dsInfo);
		this.dtAuditing=dsInfo.Tables[0];
		sqlConnection1.Close();

		//生成额外的状态列
		this.dtAuditing.Columns.Add(new System.Data.DataColumn("状态",typeof(string)));
		//进行处理
		if (this.dtAuditing!=null && this.dtAuditing.Rows.Count!=0 )
		{
			//处理销售员姓名
			for (int n=0;n<this.dtAuditing.Rows.Count;n++)
			{
				// Blank salesperson codes are left as they are. Otherwise the code becomes
				// code.name, e.g. E01 becomes "E01." followed by the found name, and it stays bare
				// when GetNameByID finds nobody.
				if(this.dtAuditing.Rows[n]["销售员"].ToString().Trim()!="")
				{
				string syds=GetNameByID(this.dtAuditing.Rows[n]["销售员"].ToString().Trim());
				if(syds!=null)
					this.dtAuditing.Rows[n]["销售员"]=this.dtAuditing.Rows[n]["销售员"].ToString().Trim()+"."+syds;
				}
				this.dtAuditing.Rows[n]["状态"]="1.未审核";
			}
		}

		// ViewState.Add replaces any earlier tblShowBom, so later searches filter this fresh list.
		this.ViewState.Add("tblShowBom",this.dtAuditing);
		this.DataGridPro1.DataSource=this.dtAuditing;
		this.DataGridPro1.DataBind();
	}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// Init handlers wired in InitializeComponent run only because they are attached before
			// base.OnInit raises Init.
			base.OnInit(e);
		}
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.auditing_main_Init);
			
		}
		#endregion

		/// <summary>
		/// Creates the grid columns in Init on every request, before data binding, with DataField
		/// names equal to the aliases ShowAll selects. The selection handler relies on 报价单号 being
		/// column 0.
		/// </summary>
		private void auditing_main_Init(object sender, System.EventArgs e)
		{
			string[] szColumns={"报价单号","报价日期","客户信息","销售员","状态"};
			BoundColumn bc;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection=false;

			for (int i=0;i<=szColumns.GetUpperBound(0);i++)
			{
				bc=new BoundColumn();
				bc.HeaderText = szColumns[i];
				bc.DataField = szColumns[i];
				this.DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}

		/// <summary>
		/// Stores the clicked row's quote number for the approval step and tells the top frame to
		/// enable the approval button; a row index of -1 keeps whatever number was stored before.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid ,bool[] arr_bSelection ,int iMouseClickedRowIndex)
		{
			int iMouseClickedRow=iMouseClickedRowIndex;
			string szCode=null;
			if (iMouseClickedRow!=-1)
			{    
				szCode=DataGridPro1.theDataGrid.Items[iMouseClickedRow].Cells[0].Text.ToString().Trim();
				this.ViewState.Add("strSelectQuoteID",szCode);
			}
			Session.Add("EnableAuditing","yes");
			// Submitting the top frame makes its Page_Load see EnableAuditing.
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].tian_audition_top");
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler (this.DataGridPro1_OnSelectionChanged);
			if(!Page.IsPostBack)
			{
				// Five widths, one for each bound column.
				DataGridPro1.szColumnsWidth="120,120,150,150,80" ;
				this.ShowAll();
			}
			//核价成功后重新显示
			if(Session["Audition"]!=null)
			{
				Session.Remove("Audition");
				// Nothing happens unless a quote has been selected.
				if(this.ViewState["strSelectQuoteID"]!=null )
				{
					//核价成功
					if(AuditingQuote(this.ViewState["strSelectQuoteID"].ToString())!=-1)
					{
						//报价单核价合并生成
						UniteQuote(this.ViewState["strSelectQuoteID"].ToString());
						// Removed so that the same quote is not approved twice.
						this.ViewState.Remove("strSelectQuoteID");
						//传递变量 toolbar变成初始状态
						Session.Add("EnableToolbar_false","yes");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].tian_audition_top");
						// Reloads the list so the approved quote, now 状态=2, drops off it.
						this.ShowAll();

					}//if(AuditingQuote())
				} //if(this.ViewState["strSelectQuoteID"]!=null )
			}//if(Session["Audition"]!=null)
			// Event is cleared after it is handled so that a later postback does not repeat it;
			// unknown values stay in the session.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					//查找
					case "Search":
						this.ShowSearchResult();
						Session["Event"]=null;
						break;
					//显示全部报价单
					case "ShowAll":
						this.ShowAll();
						Session["Event"]=null;
						break;
					default:
						break;
				}
			} //if(Session["Event"]!=null)
	}
	}
}
