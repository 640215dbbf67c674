/*
 * Lists sales order headers in a custom grid and then lets the user narrow that list by search or
 * filter without another database query. ShowAll runs the SQL query, turns salesperson IDs and
 * status codes into readable labels, binds the grid and keeps the finished table in ViewState.
 * ShowSearchResult and ShowFilterResult work only on that stored table. Page_Load chooses which of
 * these runs from flags that other frames leave in Session, and it removes or resets each flag so
 * it acts once. A double-click on a row passes the order number through Session to a detail
 * dialog.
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
using brametra.CustomControl;

namespace brametra.SalesOrder.Order
{
	public class querystatus_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		
		/// <summary>
		/// Looks up one employee name for an ID and returns the trimmed first column of the first
		/// row, or null when no row matches. It closes and reopens the shared connection, so it
		/// must not be called while a reader or fill is using that connection. ShowAll calls it
		/// once for each row whose salesperson value is not blank.
		/// </summary>
		private string GetNameByID(string strID)
		{
			string s=null;

			SqlDataReader MyReader;
			System.Data.SqlClient.SqlCommand MyCommand=new SqlCommand();
			MyCommand.Connection = sqlConnection1;
			

			sqlConnection1.Close();
			sqlConnection1.Open();

			MyCommand.CommandText="select  员工姓名   from  基础信息_员工编号  where  员工编号=@strID";
			MyCommand.Parameters.Add("@strID",strID);
			MyReader= MyCommand.ExecuteReader();
			if(MyReader.Read())
			{
				s=MyReader[0].ToString().Trim();
			}
			MyReader.Close();
			sqlConnection1.Close();

			return s;
		}
		
		private void ShowAll()
		{
			string[]  fieldsname;


			System.Data.SqlClient.SqlCommand     MyCommand = new System.Data.SqlClient.SqlCommand();
			System.Data.SqlClient.SqlDataAdapter MyDataAdapter1 = new System.Data.SqlClient.SqlDataAdapter();
            
	

			MyDataAdapter1.SelectCommand = MyCommand;
			MyCommand.Connection = sqlConnection1;

		
			
			// Each entry is one select expression. Its alias has to equal a DataField set up in
			// querystatus_main_Init, or that grid column finds no data.
			fieldsname = new string[7];		
			fieldsname[0]="销售订单号";
			fieldsname[1] = "DATENAME(yyyy, 单据日期) + '-' + DATENAME(mm, 单据日期) + '-' + DATENAME(day, 单据日期)  AS  单据日期";
			fieldsname[2]="客户单号";
			fieldsname[3]="基础信息_客户档案.客户编号+'.'+基础信息_客户档案.客户简称  as  客户信息";
			fieldsname[4]="销售订单_订单主表.货币名称  as  货币名称 ";
			fieldsname[5]="销售员";
			fieldsname[6]="销售订单_订单主表.状态  as  状态 ";
			


			MyCommand.CommandText=@"select  "+fieldsname[0];
			// GetUpperBound(0) is 6 here, so entries 1 to 6 are appended after entry 0, each with
			// a leading comma.
			for(int i=1;i<=fieldsname.GetUpperBound(0);i++)
				MyCommand.CommandText= MyCommand.CommandText +","+fieldsname[i];


			sqlConnection1.Close();
			sqlConnection1.Open();


			MyCommand.CommandText+="  FROM  销售订单_订单主表  INNER JOIN  基础信息_客户档案  ON  基础信息_客户档案.客户编号= 销售订单_订单主表.客户编号  ";
			
			// A new query term is moved from Session into ViewState once, so later postbacks of
			// this page reuse it. Without a term the query has no where clause and returns every
			// order.
			if(Session["strQueryTerm"]!=null)
			{
				this.ViewState["strQueryTerm"]=Session["strQueryTerm"].ToString();
				Session.Remove("strQueryTerm");
			}
			if(this.ViewState["strQueryTerm"]!=null)
				MyCommand.CommandText=MyCommand.CommandText+" where "+this.ViewState["strQueryTerm"].ToString().Trim();


			DataSet MyDataSet1=new DataSet();
			
			MyDataAdapter1.Fill(MyDataSet1);
			DataTable tblShowBom = MyDataSet1.Tables[0];
			sqlConnection1.Close();

			// The rows are edited in place before binding. A salesperson "E01" becomes
			// "E01.<name>" only when GetNameByID finds a name. A status code is matched exactly
			// against the listed codes, and any other value is left as it is.
			if(tblShowBom!=null && tblShowBom.Rows.Count!=0)
			{
				for(int i=0; i<tblShowBom.Rows.Count; i++)
				{
					if(tblShowBom.Rows[i]["销售员"].ToString().Trim()!="" )
					{
						string strName=GetNameByID(tblShowBom.Rows[i]["销售员"].ToString().Trim());
						if(strName!=null)
							tblShowBom.Rows[i]["销售员"]  = tblShowBom.Rows[i]["销售员"].ToString().Trim() + "."+strName;
					}


					if(tblShowBom.Rows[i]["状态"].ToString().Trim()=="NA")
						tblShowBom.Rows[i]["状态"] =" NA.未审核";
					else if(tblShowBom.Rows[i]["状态"].ToString() =="PE")
						tblShowBom.Rows[i]["状态"] ="PE.保留";
					else if(tblShowBom.Rows[i]["状态"].ToString()=="OP")
						tblShowBom.Rows[i]["状态"] ="OP.已审核";
					else if(tblShowBom.Rows[i]["状态"].ToString()=="CL")
						tblShowBom.Rows[i]["状态"] ="CL.已关闭";
					else if(tblShowBom.Rows[i]["状态"].ToString()=="SH")
						tblShowBom.Rows[i]["状态"] ="SH.出货未完";
				}
			}


			DataGridPro1.DataSource = tblShowBom; 
			DataGridPro1.DataBind();
			// The labelled table is kept in ViewState because search, filter and the filter dialog
			// all read it, not the database.
			this.ViewState.Add("tblShowBom",tblShowBom);

			// This Session flag records whether the list has rows, for pages that read it.
			if((tblShowBom!=null) && (tblShowBom.Rows.Count!=0))
			{
				Session.Add("EnableSearch_Filter","true");
			}
			else
			{
				Session.Add("EnableSearch_Filter","false");
			}


			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].querystatus_top");
			
			
		}

		private void ShowSearchResult()
		{

			// Nothing has been listed yet, so there is nothing to search.
			if(this.ViewState["tblShowBom"]==null) 
				return;

			// The search removes rows from a copy, so the full list in ViewState stays whole for
			// the next search or filter.
			DataTable tblShowBom = ((DataTable)this.ViewState["tblShowBom"]).Copy();

			string strSearch=null;
			bool bFind=false;

			if(Session["EventArg"]!=null)
			{
				strSearch=Session["EventArg"].ToString();
				Session.Remove("EventArg");
			}

			// A row is kept when any one column's text contains the search string. After RemoveAt,
			// i-- makes the loop test the row that moved into slot i: with rows A, B, C and B
			// removed at i=1, the loop goes back to 0 and then tests C at 1.
			for(int i=0;i<tblShowBom.Rows.Count;i++)
			{
				bFind=false;
				for(int j=0;j<tblShowBom.Columns.Count;j++)
				{
					if(tblShowBom.Rows[i][j].ToString().IndexOf(strSearch)!=-1)
					{
						bFind=true;
						break;
					}
				}
				if(!bFind)
				{
					tblShowBom.Rows.RemoveAt(i);
					i--;
				}
			}
		
			DataGridPro1.DataSource = tblShowBom; 
			DataGridPro1.DataBind();
		}

		private void ShowFilterResult()
		{
			// The filter expression comes from Session["EventArg"], which the filter dialog fills,
			// and is passed to DataTable.Select on the stored table. Unlike the search, this
			// method does not remove EventArg.
			if(this.ViewState["tblShowBom"]==null||Session["EventArg"]==null) 
				return;

			

			DataTable tblShowBom = (DataTable)this.ViewState["tblShowBom"];

			DataRow[] rowsFilter=tblShowBom.Select(Session["EventArg"].ToString());

			// The matching rows are copied into a new table whose columns are all strings and keep
			// the same names, so the bound columns still find their fields. With no match,
			// GetUpperBound(0) is -1 and the copy loop does not run.
			DataTable tblTemp=new DataTable();
			for(int i=0;i<tblShowBom.Columns.Count;i++)
			{
				tblTemp.Columns.Add(new DataColumn(tblShowBom.Columns[i].ColumnName,typeof(string)));
			}
			for(int i=0;i<=rowsFilter.GetUpperBound(0);i++)
			{
				DataRow row=tblTemp.NewRow();
				for(int j=0;j<tblTemp.Columns.Count;j++)
				{
					row[j]=rowsFilter[i][j].ToString();
				}
				tblTemp.Rows.Add(row);
			}
			DataGridPro1.DataSource = tblTemp; 
			DataGridPro1.DataBind();

		}

		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			int rowindex= iMouseDblClickedRowIndex;
			string clickedID=null;
			// An index of -1 means no data row was double-clicked.
			if(rowindex!=-1)
			{

				// Cell 0 holds the order number, because the order number is the first bound
				// column. It is stored under two keys: the detail page takes the Below key, so
				// each reader can remove its own copy.
				clickedID= DataGridPro1.theDataGrid.Items[rowindex].Cells[0].Text.ToString().Trim();
				Session.Add("strSaleOrderIDMain",clickedID);
				Session.Add("strSaleOrderIDBelow",clickedID);
				JSUtil.OpenDialog(this,"querystatus_saleordershow.aspx",650,520); //弹出窗口

			}
			 
		}

		/// <summary>
		/// Every request first checks the session login. It then runs at most one of three branches
		/// in a fixed priority order: a filter hand-off, a fresh query, or a pending Event.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if((Session["uid"]==null) ||  (Session["uid"].ToString() == ""))
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// The handler is attached on every request, because event subscriptions are not kept
			// between requests.
			DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);
			if(!IsPostBack)
			{				
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,493);

			}
			// A filter request hands the current list to the filter frame as tblShowFilter and
			// then returns, so no other branch runs on this request.
			if(Session["strFilter"]!=null)
			{
				Session.Remove("strFilter");
				if(this.ViewState["tblShowBom"]!=null)
				{
					DataTable tblShowBom=(DataTable)this.ViewState["tblShowBom"];
					Session.Add("tblShowFilter",tblShowBom);
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].querystatus_top");
				}
				return;
			}

			if(Session["strQuery"]!=null) // page_load事件是先于toolbar_buttonclick执行
			{
				// Removing the old term from ViewState lets ShowAll take a new term from Session.
				// When Session has no term, ShowAll lists all orders.
				Session.Remove("strQuery");
				this.ViewState.Remove("strQueryTerm");
				ShowAll();
				return;
			}
			if(Session["Event"]!=null)
			{
				// Each case sets Event back to null after it runs, so a refresh does not repeat
				// it. An unknown value is left in Session.
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						break;
					case "Filter":
						ShowFilterResult();
						Session["Event"]=null;
						break;
				}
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.querystatus_main_Init);

		}
		#endregion

		/// <summary>
		/// The bound columns are added in Init on every request, so the grid has the same columns
		/// on postbacks as on the first load. Each name is both the header and the DataField, and
		/// it matches the aliases that ShowAll selects.
		/// </summary>
		private void querystatus_main_Init(object sender, System.EventArgs e)
		{
			System.Web.UI.WebControls.BoundColumn boundCol;

			string[] field=new string[7];
	

			field[0]="销售订单号";
			field[1] ="单据日期";
			field[2]="客户单号";
			field[3]="客户信息";
			field[4]="货币名称";
			field[5]="销售员";
			field[6]="状态";
			

			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection = false;
			for(int i=0;i<=field.GetUpperBound(0);i++)
			{	
				
				boundCol=new BoundColumn();			//构造一BoundColumn（数据绑定类）
				boundCol.HeaderText=field[i];
				boundCol.DataField=field[i];		//数据字段与表列之间一一对应
				DataGridPro1.theDataGrid.Columns.Add(boundCol);
			}
		
		}


	}
}
