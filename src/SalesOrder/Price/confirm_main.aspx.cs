/*
 * Serves as the grid frame of the quote confirmation screen. ShowAll loads every quote header with
 * status 2, joined to its customer. It rewrites the salesperson ID as ID.name, marks each row
 * 2.已审核, binds the grid and keeps the table in ViewState["tblShowBom"]. Requests are driven by
 * Session flags that confirm_top sets before submitting this frame: strFilter hands the table back
 * for the filter dialog, Confirm sets the selected quote to status 3 and reloads, and Event picks
 * ShowAll, search or filter. Selecting a row stores its quote number and asks confirm_top to
 * enable its confirm button.
 */
namespace brametra.SalesOrder.Price
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;
	using System.Configuration;
	using System.Data.SqlClient;

	/// <summary>
	///		confirm_main 的摘要说明。
	/// </summary>
	public class confirm_main : System.Web.UI.Page
	{
		protected DataGridPro DataGridPro1;
		/// <summary>
		/// Shared by every helper on this page; each one calls Close before Open, because Open on a
		/// connection that is already open throws.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Holds the table last loaded by ShowAll, replaced on each call.
		/// </summary>
		protected DataTable dtConfirm=new DataTable() ;
		/// <summary>
		/// Looks up an employee name with a parameterised query. Returns the trimmed first column
		/// of the first row, or null when no row matches, so ShowAll then leaves the ID as it is.
		/// </summary>
		private string GetNameByID(string strID)
		{
			string strFileName=null;
			SqlDataReader myReader=null;
			SqlCommand oCmd=new SqlCommand();

			oCmd.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			oCmd.CommandText="select  员工姓名   from  基础信息_员工编号  where  员工编号=@ID";
			oCmd.Parameters.Add(new SqlParameter("@ID",strID));
			myReader=oCmd.ExecuteReader();
			if (myReader.Read()) 
			{
				strFileName=myReader[0].ToString().Trim();
			}
			myReader.Close();
			sqlConnection1.Close();

			return strFileName;
		}
		private void ShowAll()
		{
			// Select-list entries joined with commas below. The date is assembled from DATENAME
			// parts, so the month appears as its name rather than a number. The customer is
			// written as code.short name. The aliases give the column names that confirm_main_Init
			// binds to.
			string[] szLine={"报价单号","DATENAME(yyyy, 报价日期) + '-' + DATENAME(mm, 报价日期) + '-' + DATENAME(day, 报价日期)  AS  报价日期",
								"基础信息_客户档案.客户编号+'.'+基础信息_客户档案.客户简称  as  客户信息","销售员"};
			SqlDataAdapter oda=new SqlDataAdapter();
			SqlCommand ocmd=new SqlCommand();
			DataSet myDataSet=new DataSet();

			oda.SelectCommand=ocmd;
			ocmd.Connection=sqlConnection1;
			ocmd.CommandText="select  "+szLine[0];
			for(int i=1;i<=szLine.GetUpperBound(0);i++)
			{
				ocmd.CommandText+=","+szLine[i];
			}
			sqlConnection1.Close();
			sqlConnection1.Open();
			// Only status 2 quotes are listed; ConfirmQuote sets a quote to 3, so it drops out on
			// the next ShowAll.
			ocmd.CommandText+="  FROM  销售订单_报价主表  INNER JOIN  基础信息_客户档案  ON  基础信息_客户档案.客户编号= 销售订单_报价主表.客户编号  where  销售订单_报价主表.状态=2";
			oda.Fill(myDataSet);
			dtConfirm=myDataSet.Tables[0];
			sqlConnection1.Close();
            
			// The status column is added after the fill because the query does not select it, and
			// every row gets the same text.
			dtConfirm.Columns.Add(new DataColumn("状态",typeof(string)));
			if (dtConfirm!=null && dtConfirm.Rows.Count!=0) 
			{
				for(int i=0;i<dtConfirm.Rows.Count;i++)
				{
					//获取销售员姓名
					if(dtConfirm.Rows[i]["销售员"].ToString().Trim()!="")
					{
						// One lookup query runs per row with a non-blank salesperson; e.g. ID 007
						// becomes 007.<name> when a name is found and stays 007 otherwise.
						string strName=GetNameByID(dtConfirm.Rows[i]["销售员"].ToString().Trim());
						if (strName!=null)
						{
							dtConfirm.Rows[i]["销售员"]=dtConfirm.Rows[i]["销售员"].ToString().Trim()+"."+strName;
						}
					}
					dtConfirm.Rows[i]["状态"]="2.已审核";
				}
			}
			DataGridPro1.DataSource=dtConfirm;
			DataGridPro1.DataBind();
			// The bound table is kept in ViewState; search and filter work on this copy instead of
			// querying again.
			this.ViewState.Add("tblShowBom",dtConfirm);

		}

		/// <summary>
		/// A row index of -1 is ignored. Cell 0 holds the quote number because 报价单号 is the first
		/// bound column. It is stored under both Session keys before confirm_quoteidshow opens as a
		/// 560x430 dialog.
		/// </summary>
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			int iRow=iMouseDblClickedRowIndex ;
			string strQuoteIDMain=null;

			if (iRow!= -1)
			{
				
				strQuoteIDMain=DataGridPro1.theDataGrid.Items[iRow].Cells[0].Text.ToString().Trim();
	
				Session.Add("strQuoteIDMain",strQuoteIDMain);
				Session.Add("strQuoteIDBelow",strQuoteIDMain);
				JSUtil.OpenDialog(this,"confirm_quoteidshow.aspx",560, 430);
				
			}			
			return ;
		}

		/// <summary>
		/// Keeps only the rows in which some cell's text contains the search text taken once from
		/// Session EventArg. Rows are removed from the table read from ViewState and the remainder
		/// is bound; e.g. search 01 keeps a row whose 客户信息 is 0012.X.
		/// </summary>
		private void ShowSearchResult()
		{
			DataTable tblShow=new DataTable();
			string strClause=null;
			bool bTrue=false;
			int i,j;


			if (ViewState["tblShowBom"]==null)
				return;
			tblShow=(DataTable)ViewState["tblShowBom"];
			if (Session["EventArg"]!=null)
			{
				strClause=Session["EventArg"].ToString();
				Session.Remove("EventArg");
			}
			for (i=0;i<tblShow.Rows.Count;i++)
			{
				bTrue=false;
				for (j=0;j<tblShow.Columns.Count;j++)
				{
					if (tblShow.Rows[i][j].ToString().IndexOf(strClause)!=-1)
					{
						bTrue=true;
						break;
					}
				}
				if (bTrue==false)
				{
					tblShow.Rows.RemoveAt(i);
					// RemoveAt shifts the following rows down one place, so the index steps back;
					// without this the row after each removed one would be skipped.
					i--;
				}
			}
		
			DataGridPro1.DataSource=tblShow;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Applies the clause from confirm_filter_frame with DataTable.Select; an empty clause
		/// returns every row. Matches are copied into a new table with the same column names, all
		/// typed as string, and the ViewState table is left unchanged. EventArg is read here but
		/// not removed.
		/// </summary>
		private void ShowFilterResult()
		{
			DataTable tblShow=new DataTable();
			DataRow[] tblFilterResult;
			DataTable tblResult=new DataTable();

			if (ViewState["tblShowBom"]==null ||Session["EventArg"]==null)
				return;

			tblShow=(DataTable) ViewState["tblShowBom"];
			tblFilterResult=tblShow.Select(Session["EventArg"].ToString());
			
			for (int j=0;j<tblShow.Columns.Count;j++)
			{
				tblResult.Columns.Add(new DataColumn(tblShow.Columns[j].ColumnName, typeof(string)));
			}
			for (int i=0;i<=tblFilterResult.GetUpperBound(0);i++)
			{
				DataRow dr=tblResult.NewRow();
				for (int j=0;j<tblResult.Columns.Count;j++)
				{
					dr[j]=tblFilterResult[i][j].ToString();
				}
				tblResult.Rows.Add(dr);
			}
			
			DataGridPro1.DataSource=tblResult;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Stores the clicked row's quote number in ViewState for the confirm step. It then sets
		/// EnableConfirm and submits the top frame, so confirm_top enables its confirm button. The
		/// flag is set even for index -1; any earlier stored selection then stays.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex) 
		{
			
			int iRow=iMouseClickedRowIndex ;
			string strQuoteID=null;

			if (iRow!= -1)
			{
				strQuoteID = DataGridPro1.theDataGrid.Items[iRow].Cells[0].Text.ToString().Trim();
				ViewState.Add("strSelectQuoteID",strQuoteID);
			}

			Session.Add("EnableConfirm","yes");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].confirm_top");		
		}
		/// <summary>
		/// Sets the quote's status to 3, reads its 自动编号 and writes a log entry with the user, host
		/// address, 406 and that number. Returns -1 after an alert if the update throws, and 0
		/// otherwise, even when no row matched.
		/// </summary>
		private int ConfirmQuote(string strQuoteID)//通过报价单的状态为确认
		{
			SqlCommand oCmd=new SqlCommand();

			oCmd.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			oCmd.CommandText="update   销售订单_报价主表   set  状态=3   where   报价单号=@QuoteID";
			oCmd.Parameters.Add(new SqlParameter("@QuoteID",strQuoteID));

			try
			{
				oCmd.ExecuteNonQuery();
			}
			catch(Exception exp)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+exp.Message);
                sqlConnection1.Close();
				return -1;
			}
			// Only the command text changes; the @QuoteID parameter stays in the collection, so
			// the select reads the same quote.
			oCmd.CommandText = " select  自动编号  from  销售订单_报价主表   where  报价单号=@QuoteID";
			SqlDataReader myReader= oCmd.ExecuteReader();			
			if(myReader.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,406,myReader[0].ToString(),"报价单确认成功！");
			}
				
			myReader.Close();
			sqlConnection1.Close();
			return 0;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// Event handlers are attached on every request because delegate wiring is not kept
			// between postbacks.
			DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			// Column widths and the first load happen only on the initial request; postbacks rely
			// on the table kept in ViewState.
			if( !IsPostBack )
			{
				DataGridPro1.szColumnsWidth="120,120,150,150,80";
				ShowAll();
			}
			// At most one Session flag is handled per request, in the order strFilter, Confirm,
			// Event, and each is cleared when handled so it acts once.
			if(Session["strFilter"]!=null)//筛选事件,从上方过来
			{
				Session.Remove("strFilter");
				if (ViewState["tblShowBom"]!=null)
				{
					DataTable tbl=(DataTable)ViewState["tblShowBom"];
					// The current table goes to confirm_top, which moves it to tblShowBom for
					// confirm_filter_frame and opens the filter dialog.
					Session.Add("tblShowFilter",tbl);
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].confirm_top");
				}
				
			}
			else if(Session["Confirm"]!=null)  //确认
			{
				Session.Remove("Confirm");			
				if(ViewState["strSelectQuoteID"]!=null)
				{
					// On success the stored selection is dropped, confirm_top is told to disable
					// its confirm button, and the grid is reloaded without the confirmed quote.
					if(ConfirmQuote(ViewState["strSelectQuoteID"].ToString())!=-1)
					{
						ViewState.Remove("strSelectQuoteID");
						Session.Add("EnableToolbar_false","yes");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].confirm_top");
						ShowAll();
					}
				}
			}			
			else if(Session["Event"]!=null )
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"]=null;
						break;
					case "Search":		//查询
						ShowSearchResult();
						Session["Event"]=null;
						break;
					case "Filter":	//表格内容筛选
						ShowFilterResult();
						Session["Event"]=null;
						break;					
					// An unknown event value stays in Session untouched.
					default:
						break;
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.ID = "confirm_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.confirm_main_Init);

		}
		#endregion

		/// <summary>
		/// Builds the grid columns in code on every Init, before view state loads. Header and
		/// DataField use the same names, which must match the column names ShowAll produces. Single
		/// selection means one row index reaches the selection handler.
		/// </summary>
		private void confirm_main_Init(object sender, System.EventArgs e)
		{
			//此函数是为了方便修改着重加上去的
			string[] szLine={"报价单号","报价日期","客户信息","销售员","状态"};
			for(int i=0;i<=szLine.GetUpperBound(0);i++)
			{
				BoundColumn obc=new BoundColumn();
				obc.HeaderText=szLine[i];
				obc.DataField=szLine[i];
				DataGridPro1.theDataGrid.Columns.Add(obc);
			}
			DataGridPro1.Align=DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection=false;
		}

	}
}
