/*
 * Lists quotes whose status is 3, joined with their customer records, in a grid and lets the user
 * pick one by double-clicking. ShowAll queries the database, appends each salesperson's name using
 * GetNameByID, and keeps the table in ViewState. ShowSearchResult later filters that stored copy
 * rather than querying again. Page_Load acts on Session["Event"], which the toolbar frame sets,
 * and clears it after handling. A double-click stores the quote number in Session and closes the
 * dialog window.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using System.Data.OleDb;

namespace brametra.SalesOrder.Price
{
	public class conversion_quoteid_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;


		/// <summary>
		/// One connection is shared by the query methods. Each method closes it before opening it,
		/// because Open on an already open connection throws, and closes it again after reading.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		/// <summary>
		/// Returns the trimmed name from the first matching employee row, or null when no row
		/// matches. A null ID is sent as DBNull, which SQL equality never matches.
		/// </summary>
		private string GetNameByID(string strID)
		{
			string strTmp=null;
			SqlDataReader sqlRead;
			SqlCommand sqlComm=new SqlCommand();
			sqlComm.Connection=this.sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlComm.CommandText="select  员工姓名   from  基础信息_员工编号  where  员工编号=@ID";
			sqlComm.Parameters.Add(new SqlParameter("@ID",strID==null?(object)DBNull.Value:strID));
			sqlRead=sqlComm.ExecuteReader();
			if(sqlRead.Read())
			{
				strTmp=sqlRead[0].ToString().Trim();
			}
			sqlRead.Close();
			sqlConnection1.Close();
			return strTmp;
		}

		/// <summary>
		/// Returns true only when a follow-up row exists for the quote and its quote number is not
		/// blank.
		/// </summary>
		private bool InsUrgeByQuoteID(string strQuoteID)
		{
			bool bolFind=false;

			SqlDataReader sqlRead;
			SqlCommand sqlComm=new SqlCommand();
			sqlComm.Connection=this.sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlComm.CommandText="select   报价单号   from  销售订单_报价跟催   where   报价单号=@QuoteID";
			sqlComm.Parameters.Add(new SqlParameter("@QuoteID",strQuoteID==null?(object)DBNull.Value:strQuoteID));
			sqlRead=sqlComm.ExecuteReader();
			if(sqlRead.Read())
			{
				if(sqlRead[0].ToString().Trim()!="")
				{
					bolFind=true;
				}
			}
			sqlRead.Close();
			sqlConnection1.Close();
			return bolFind;
		}



		private void ShowAll()
		{
			// These are the select expressions. Their aliases must equal the DataField names set
			// in saleman_choose_main_Init, or the bound columns find no data. The date comes back
			// as year, month name and day joined by hyphens.
			string[] field={" 销售订单_报价主表.报价单号  as  报价单号 ", "DATENAME(yyyy, 报价日期) + '-' + DATENAME(mm, 报价日期) + '-' + DATENAME(day, 报价日期)  AS  报价日期", "基础信息_客户档案.客户编号+','+基础信息_客户档案.客户简称  as  客户信息","销售员"};

			SqlCommand sqlComm=new SqlCommand();
			sqlComm.Connection=this.sqlConnection1;

	
			DataSet theDataSet=new DataSet();
			DataTable dltShowBom;
			SqlDataAdapter sqlAdapter=new SqlDataAdapter();
			sqlAdapter.SelectCommand=sqlComm;

	
			sqlComm.CommandText="select "+field[0];
			// Joins the expressions with commas. GetUpperBound(0) is the last index, so the loop
			// appends every expression after the first.
			for (int intLoop=1;intLoop<=field.GetUpperBound(0);intLoop++)
			{
				sqlComm.CommandText+=","+field[intLoop];
			}
			sqlConnection1.Close();
			sqlConnection1.Open();			
			sqlComm.CommandText+="  FROM  销售订单_报价主表  INNER JOIN  基础信息_客户档案  ON  基础信息_客户档案.客户编号= 销售订单_报价主表.客户编号   where  销售订单_报价主表.状态=3  ";

			sqlAdapter.Fill(theDataSet);
			dltShowBom=theDataSet.Tables[0];
			sqlConnection1.Close();

			//翻译销售员
			if(dltShowBom!=null&&dltShowBom.Rows.Count!=0)
			{
				for(int i=0;i<dltShowBom.Rows.Count;i++)
				{
					if(dltShowBom.Rows[i]["销售员"].ToString().Trim()!="")
					{
						// Each non-blank code costs one query. For example, code "E01" with found
						// name N becomes "E01,N", while a code with no match stays unchanged.
						string strSalemanName=GetNameByID(dltShowBom.Rows[i]["销售员"].ToString().Trim());
						if(strSalemanName!=null)
						{
							dltShowBom.Rows[i]["销售员"]=dltShowBom.Rows[i]["销售员"].ToString()+","+strSalemanName;
						}
					}
				}
			}

			// 绑定到DataGrid

			DataGridPro1.DataSource=dltShowBom;
			DataGridPro1.DataBind();			


			
			// The table is stored in ViewState so that later postbacks can search it without
			// querying again.
			this.ViewState.Add("tblShowBom",dltShowBom);

		}


		
		#region 鼠标双击事件
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			int iDblClickedRowIndex=iMouseDblClickedRowIndex;
			
			//得到当前选中的报价单号
			string strQuoteID=DataGridPro1.theDataGrid.Items[iDblClickedRowIndex].Cells[0].Text.Trim().ToString();

			// The chosen quote reaches the caller through Session. Cells[0] holds the quote number
			// because that column is added first at Init. The script sets returnValue so the
			// opener of the dialog can tell that a choice was made, then closes the frameset
			// window.
			Session.Add("strQuoteID_Conversion",strQuoteID);
			string strTmp="";
			strTmp+="window.returnValue='SubmitForm';\n";	
			strTmp+="window.parent.close()";
			JSUtil.ExecuteStartup(this,strTmp);


		}


		#endregion
		#region 执行搜索命令
		private void ShowSearchResult()
		{
			// There is nothing to search until ShowAll has stored a table.
			if(this.ViewState["tblShowBom"]==null)
			{
				return;
			}
			DataTable myShownDataTable=(DataTable)this.ViewState["tblShowBom"];

			string strSearchWord=null;
			bool bolHaveFind=false;
			if(Session["EventArg"]!=null)
			{
				strSearchWord=Session["EventArg"].ToString();
			}
			
			//搜索
			for (int i=0;i<myShownDataTable.Rows.Count;i++)
			{
				bolHaveFind=false;
				for (int j=0;j<myShownDataTable.Columns.Count;j++)
				{
					// A row stays only if the text of any of its columns contains the search word,
					// compared case-sensitively.
					if(myShownDataTable.Rows[i][j].ToString().IndexOf(strSearchWord)!=-1)
					{
						bolHaveFind=true;
						break;
					}
				}
				if(!bolHaveFind)
				{
					// Removing a row shifts the later rows up, so i steps back to recheck the same
					// index. Rows are removed from the ViewState table itself, so a later search
					// narrows the already filtered set until ShowAll reloads it.
					myShownDataTable.Rows.RemoveAt(i);
					i--;
				}
			}






			// 绑定到DataGrid

			DataGridPro1.DataSource=myShownDataTable;
			DataGridPro1.DataBind();
		}

		#endregion
		private void Page_Load(object sender, System.EventArgs e)
		{
			if((Session["uid"]==null)||(Session["uid"].ToString()==""))
			{
				// A request without a logged-in uid is sent to the login page.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			
			//鼠标双击事件
			this.DataGridPro1.OnDblClick+=new DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			
			
			// The double-click handler is attached on every request because event wiring is not
			// kept between postbacks. Column widths and data are set only on the first request;
			// after that the grid keeps its state through ViewState.
			if(!IsPostBack)
			{
				
//设置DataGrid
				DataGridPro1.szColumnsWidth ="100,100,180,150";
				//显示数据
				ShowAll () ;


			}
                     

			//对搜索命令的处理
			if(Session["Event"]!=null)
			{
				// Event is cleared after it is handled, so later postbacks do not repeat the
				// action.
				switch (Session["Event"].ToString())
				{
						//如果是显示全部
					case "ShowAll":
						ShowAll();
						Session["Event"]=null;
						break;
						//如果是搜索命令
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						break;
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ID = "conversion_quoteid_choose_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.saleman_choose_main_Init);

		}
		#endregion

		/// <summary>
		/// Builds the four bound columns during Init on every request, so they exist before view
		/// state is restored. Both the header and the DataField use the aliases from ShowAll.
		/// </summary>
		private void saleman_choose_main_Init(object sender, System.EventArgs e)
		{
			//设置dataGrid
			string[] showField={"报价单号","报价日期","客户信息","销售员"};

			this.DataGridPro1.Align=DataGridPro.GridAlign.Full;
			// Only one row can be selected at a time.
			this.DataGridPro1.bAllowMultiSelection =false;
			//生成DataGrid中的列
			for (int i=0;i<=showField.GetUpperBound(0);i++)
			{
				BoundColumn bcomColumn;
				bcomColumn=new BoundColumn();
				bcomColumn.HeaderText=showField[i];
				bcomColumn.DataField=showField[i];
				this.DataGridPro1.theDataGrid.Columns.Add(bcomColumn);
			}
		}
	}
}
