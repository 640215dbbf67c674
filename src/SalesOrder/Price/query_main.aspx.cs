/*
 * Lists quotation headers in a grid, lets the user search or filter them, and opens a detail
 * dialog for one quotation. Page_Load reacts to one-shot Session keys: strQuery or the ShowAll
 * event queries the database, while Search and Filter rework the table ShowAll cached in ViewState
 * under tblShowBom. query_main_Init must build grid columns whose DataField names equal the column
 * names ShowAll produces.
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
using System.Web.Security;

namespace brametra.SalesOrder.Price
{
	public class query_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Shared by every query on the page. Each method closes it before opening, because Open on
		/// an already open connection throws, and closes it again afterwards.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Returns the trimmed first column of the first employee row whose number equals strID, or
		/// null when no row matches. ShowAll calls it once per grid row.
		/// </summary>
		private string GetNameByID(string strID)
		{
			string strName = null;
			System.Data.SqlClient.SqlDataReader myReader;
			System.Data.SqlClient.SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection = this.sqlConnection1;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			sqlCommand1.CommandText = "select  员工姓名   from  基础信息_员工编号  where  员工编号=@ID";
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

		private void ShowAll()
		{
			string [] m_str;
			System.Data.DataTable tblShow = new DataTable();
			System.Data.SqlClient.SqlDataAdapter sqlDataAdapter1 = new System.Data.SqlClient.SqlDataAdapter();
			System.Data.SqlClient.SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
			System.Data.DataSet myDataSet=new DataSet();
			sqlDataAdapter1.SelectCommand = sqlCommand1;
			sqlCommand1.Connection = this.sqlConnection1;
			m_str =new string[8];
			m_str[0] = "报价单号";
			// DATENAME yields text, so the three parts join as strings into year-month-day, with
			// the month given as a name under the server's language setting.
			m_str[1] = "DATENAME(yyyy, 报价日期) + '-' + DATENAME(mm, 报价日期) + '-' + DATENAME(day, 报价日期)  AS  报价日期";
			m_str[2] = "DATENAME(yyyy, 跟催日期) + '-' + DATENAME(mm, 跟催日期) + '-' + DATENAME(day, 跟催日期)  AS  最后跟催日期";
			m_str[3] = "DATENAME(yyyy, 有效日期) + '-' + DATENAME(mm, 有效日期) + '-' + DATENAME(day, 有效日期)  AS  有效日期";
			m_str[4] = "基础信息_客户档案.客户编号+'.'+基础信息_客户档案.客户简称  as  客户信息";
			m_str[5] = "销售订单_报价主表.货币名称  as  货币名称 ";
			m_str[6] = "销售员";
			m_str[7] = "销售订单_报价主表.状态  as  状态";

			sqlCommand1.CommandText = "select  "+m_str[0];
			for(int i=1;i <= m_str.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText = sqlCommand1.CommandText + "," + m_str[i];
			}
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			sqlCommand1.CommandText = sqlCommand1.CommandText+"  FROM  销售订单_报价主表  INNER JOIN  基础信息_客户档案  ON  基础信息_客户档案.客户编号= 销售订单_报价主表.客户编号  ";
			// A stored condition is appended verbatim as the WHERE clause, then removed so that it
			// applies to this one query only.
			if(Session["strShowTerm"] != null)
			{
				sqlCommand1.CommandText = sqlCommand1.CommandText + " where "+ Session["strShowTerm"].ToString().Trim();
				Session.Remove("strShowTerm");
			}
			sqlDataAdapter1.Fill(myDataSet);
			tblShow = myDataSet.Tables[0];
			sqlConnection1.Close();
			
			if(tblShow != null)
			if(tblShow.Rows.Count != 0)
			{
				// The raw code column is renamed out of the way and a new string column takes the
				// name 状态, so the grid shows labels instead of codes. With no rows this step is
				// skipped and the raw codes stay.
				tblShow.Columns["状态"].ColumnName = "状态1";
				tblShow.Columns.Add(new DataColumn("状态",typeof(string)));
				for(int i=0;i<tblShow.Rows.Count;i++)
				{
					// Salesperson numbers become number.name; for example, E01 with a found name N
					// becomes E01.N. A number with no match is left unchanged.
					if(tblShow.Rows[i]["销售员"].ToString().Trim()!="")
					{
						string strName = GetNameByID(tblShow.Rows[i]["销售员"].ToString().Trim());
						if(strName!=null)
						{
							tblShow.Rows[i]["销售员"] = tblShow.Rows[i]["销售员"].ToString().Trim()+"."+strName;
						}

					}
					if(tblShow.Rows[i]["状态1"].ToString().Trim()!="")
					{
						// int.Parse throws on a non-numeric code, and codes other than 1 to 4
						// leave the new cell null.
						int iStatus = int.Parse(tblShow.Rows[i]["状态1"].ToString().Trim());
						if(iStatus==1)
							tblShow.Rows[i]["状态"] =  " 1.未审核";
						else if(iStatus==2)
							tblShow.Rows[i]["状态"] =  " 2.已审核";
						else if(iStatus==3)
							tblShow.Rows[i]["状态"] =  " 3.已确认";
						else if(iStatus==4)
							tblShow.Rows[i]["状态"] =  " 4.已关闭";
					}
				}
				tblShow.Columns.Remove("状态1");
			}

			this.DataGridPro1.DataSource = tblShow;
			this.DataGridPro1.DataBind();
			// Caches the labelled table so that Search and Filter on later postbacks need no new
			// query.
			this.ViewState.Add("tblShowBom",tblShow);
			// The else belongs to the inner if, so an empty result sets the flag to false.
			if(tblShow != null)
			if(tblShow.Rows.Count != 0)
			{
				Session.Add("EnableSearch_Filter","true");
			}
			else
			{
				Session.Add("EnableSearch_Filter","false");
			}
			JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].query_top");	

		}

		/// <summary>
		/// Keeps only the rows in which some column's text contains the EventArg string, matched
		/// case-sensitively. It works on a Copy, so every search starts from the full cached
		/// result.
		/// </summary>
		private void ShowSearchResult()
		{
			if(this.ViewState["tblShowBom"] == null)
				return;
			System.Data.DataTable tblShowBom = ((System.Data.DataTable)this.ViewState["tblShowBom"]).Copy();
			string strFilter = null;	
			bool bFind = false;
			if(Session["EventArg"] != null)
			{
				strFilter = Session["EventArg"].ToString();
				Session.Remove("EventArg");
			}
			for(int i=0;i<tblShowBom.Rows.Count;i++)
			{
				bFind = false;
				for(int j=0;j<tblShowBom.Columns.Count;j++)
				{
					if(tblShowBom.Rows[i][j].ToString().IndexOf(strFilter) != -1)
					{
						bFind = true;
						break;
					}

				}
				if(!bFind)
				{
					// After RemoveAt the next row slides into index i, so i is stepped back to
					// test it. Given rows A, B, C where B fails, B is removed at 1, C moves to 1
					// and is checked next.
					tblShowBom.Rows.RemoveAt(i);
					i--;
				}
			}
			this.DataGridPro1.DataSource = tblShowBom;
			this.DataGridPro1.DataBind();
		}

		/// <summary>
		/// Uses the EventArg text as a DataTable.Select expression on the cached table and binds
		/// the matches. The cache itself is never narrowed.
		/// </summary>
		private void ShowFilterResult()
		{
			if(this.ViewState["tblShowBom"] == null || Session["EventArg"] ==null)
				return;
			System.Data.DataTable tblShowBom = (System.Data.DataTable)this.ViewState["tblShowBom"];
			System.Data.DataRow[] m_dataRow;
			System.Data.DataTable tblShow = new DataTable();


			m_dataRow = tblShowBom.Select(Session["EventArg"].ToString());
			for(int i=0;i<tblShowBom.Columns.Count;i++)
			{
				// Rows returned by Select still belong to the cached table and cannot be added to
				// another one, so a table with the same names and types is filled value by value.
				tblShow.Columns.Add (new DataColumn(tblShowBom.Columns[i].ColumnName,tblShowBom.Columns[i].DataType));
			}

			for (int k = 0; k <= m_dataRow.GetUpperBound(0); k++)
			{
				System.Data.DataRow dr = tblShow.NewRow();
				for(int kk=0;kk<tblShow.Columns.Count;kk++)
				{
					dr[kk] = m_dataRow[k][kk].ToString();
				}
				tblShow.Rows.Add (dr);
			}
			
			this.DataGridPro1.DataSource = tblShow;
			this.DataGridPro1.DataBind();
		}

		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			int iIndex = iMouseDblClickedRowIndex;
			string strQuoteID = null;
			if(iIndex !=-1)
			{
				// Index -1 means no row was hit. The first cell holds the quotation number, which
				// query_quoteidshow_main and query_quoteidshow_below each read from their own key.
				strQuoteID=((TableRow)this.DataGridPro1.theDataGrid.Items[iIndex]).Cells[0].Text.ToString().Trim();
				Session.Add("strQuoteIDMain",strQuoteID);
				Session.Add("strQuoteIDBelow",strQuoteID);
				JSUtil.OpenDialog(this,"query_quoteidshow.aspx",560,430);		
			}

		}

		/// <summary>
		/// Requests with no uid in Session are sent to the login page. At most one of the
		/// strFilter, strQuery or Event branches below runs, tried in that order.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			if(Session["uid"]==null || Session["uid"].ToString()=="" )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// Attached on every request, postbacks included, because delegate wiring is not kept
			// between requests.
			this.DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

			if(!IsPostBack)
			{
				// Eight widths, one per column in the order that query_main_Init adds them.
				this.DataGridPro1.szColumnsWidth = "100,100,100,100,120,80,100,80";
			}
			
			// Passes the cached table on through Session as tblShowFilter and rebinds nothing.
			if(Session["strFilter"]!=null)
			{
				Session.Remove("strFilter");
				if(this.ViewState["tblShowBom"]!=null)
				{
					System.Data.DataTable tblShowBom = (System.Data.DataTable)this.ViewState["tblShowBom"];
					Session.Add("tblShowFilter",tblShowBom);
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].query_top");
				}
				return;
			}

			if(Session["strQuery"] != null)
			{
				Session.Remove("strQuery");
				this.ShowAll();
				return;
			}

			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						this.ShowAll();
						Session["Event"] = null;
						break;
					case "Search":
						this.ShowSearchResult();
						Session["Event"] = null;
						break;
					case "Filter":
						this.ShowFilterResult();
						Session["Event"] = null;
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.query_main_Init);

		}
		#endregion

		/// <summary>
		/// Runs at Init, before Load binds data. Each DataField must match a column that ShowAll
		/// produces, for example the alias 最后跟催日期, or binding that column fails.
		/// </summary>
		private void query_main_Init(object sender, System.EventArgs e)
		{
			string [] m_str =new string[8];
			m_str[0] = "报价单号";
			m_str[1] = "报价日期";
			m_str[2] = "最后跟催日期";
			m_str[3] = "有效日期";
			m_str[4] = "客户信息";
			m_str[5] = "货币名称";
			m_str[6] = "销售员";
			m_str[7] = "状态";
			this.DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			this.DataGridPro1.bAllowMultiSelection = false;

			for(int i=0;i <= m_str.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn column = new BoundColumn();
				column.HeaderText =  m_str[i];
				column.DataField =  m_str[i];
				this.DataGridPro1.theDataGrid.Columns.Add(column);
			}
		}

	}
}
