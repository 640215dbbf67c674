/*
 * Lists sales orders, joined with customer data, that have 销售分析 equal to 'N' and status OP, SH or
 * CL, in a single-select grid. ShowAll decorates status codes and salesperson IDs and caches the
 * table in ViewState. A Search event filters that cached table in memory. Double-clicking a row
 * stores its order number in Session["strSaleOrderID"] and closes the dialog.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// saleorder_choose_main 的摘要说明。
	/// </summary>
	public class saleorder_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// One connection is shared by every query on the page; each method closes it and then
		/// opens it again, so a connection left open does not make Open fail.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Returns the trimmed name from the first matching employee row, or null when no employee
		/// matches.
		/// </summary>
		private string GetNameByID(string strID)
	{
		string strName=null;
		
		SqlDataReader dataReader;
		SqlCommand myCommand=new SqlCommand();
		myCommand.Connection =this.sqlConnection1;
              
		sqlConnection1.Close();
		this.sqlConnection1.Open();
		myCommand.CommandText="select   员工姓名   from   基础信息_员工编号   where   员工编号=@strID";
		myCommand.Parameters.Add(new SqlParameter("@strID",strID==null?(object)DBNull.Value:strID));

		dataReader=myCommand.ExecuteReader();
		if(dataReader.Read())
			strName=dataReader[0].ToString().Trim();
		
		dataReader.Close();
		
		this.sqlConnection1.Close() ;

		return strName;

	}
	private void ShowAll()
	{
		// The aliases and bare column names here must match the DataField names bound in
		// prefix_choose_main_Init.
		string[] strFiledName={"销售订单号","DATENAME(yyyy, 单据日期) + '-' + DATENAME(mm, 单据日期) + '-' + DATENAME(day,单据日期)  AS  单据日期","基础信息_客户档案.客户编号+','+基础信息_客户档案.客户简称  as  客户信息","销售员","销售订单_订单主表.状态"};
		SqlDataAdapter myCommand=new SqlDataAdapter();
		SqlCommand mySelectCommand=new SqlCommand();
		DataSet   myDataSet=new DataSet(); 

		mySelectCommand.Connection=this.sqlConnection1;
		myCommand.SelectCommand=mySelectCommand;
		mySelectCommand.CommandText="select "+strFiledName[0];
		for(int i=1;i<=strFiledName.GetUpperBound(0);i++)
			mySelectCommand.CommandText+=","+strFiledName[i];
       

		// The filter is fixed, so only the three status codes it admits need labels below.
		mySelectCommand.CommandText+=string.Format("  FROM  销售订单_订单主表  INNER JOIN  基础信息_客户档案  ON  基础信息_客户档案.客户编号= 销售订单_订单主表.客户编号   where   销售分析='N' and  ( 销售订单_订单主表.状态='OP' OR  销售订单_订单主表.状态='SH' OR  销售订单_订单主表.状态='CL') ");
				      
		sqlConnection1.Close();
		sqlConnection1.Open();

		myCommand.Fill(myDataSet);
		DataTable myDataTable=myDataSet.Tables[0];

		sqlConnection1.Close() ;

		for(int i=0;i<myDataTable.Rows.Count;i++)
		{
			if(myDataTable.Rows[i]["状态"].ToString()=="OP")
				myDataTable.Rows[i]["状态"]="OP.已审核";
			else if(myDataTable.Rows[i]["状态"].ToString()=="CL")
				myDataTable.Rows[i]["状态"]="CL.已关闭";
				else if(myDataTable.Rows[i]["状态"].ToString()=="SH")
				myDataTable.Rows[i]["状态"]="SH.出货未完";

			// A non-blank ID E01 becomes "E01." plus the looked-up name, or just "E01." when no
			// name is found; each row costs one query.
			if(myDataTable.Rows[i]["销售员"].ToString().Trim()!="")
				myDataTable.Rows[i]["销售员"]=myDataTable.Rows[i]["销售员"].ToString().Trim()+"."+this.GetNameByID(myDataTable.Rows[i]["销售员"].ToString().Trim());

		}

		DataGridPro1.DataSource=myDataTable;
		DataGridPro1.DataBind();
		// The cached table is what ShowSearchResult filters, so a search does not query the
		// database again.
		this.ViewState.Add("tblShowBom",myDataTable);
	}
	private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
	{
		int index=iMouseDblClickedRowIndex;
		// Cell 0 holds the order number because 销售订单号 is the first bound column.
		string strSaleOrderID=DataGridPro1.theDataGrid.Items[index].Cells[0].Text.Trim().ToString();

		Session.Add("strSaleOrderID",strSaleOrderID);

		string strScript="";
		// Setting returnValue before closing lets whichever window opened the dialog receive
		// SubmitForm.
		strScript+="window.returnValue='SubmitForm';\n";
		strScript+="window.parent.close()";

		JSUtil.ExecuteStartup(this,strScript);
	

	}
	private void ShowSearchResult()
	{
		if(this.ViewState["tblShowBom"]==null)
		{
			return;
		}
		DataTable tblShowBom=(DataTable)this.ViewState["tblShowBom"];
		string strSearch=null;
		bool bShow=false;

		if(Session["EventArg"]!=null)
			strSearch=Session["EventArg"].ToString();
		// A row survives if any column's string contains the search text. After RemoveAt, i--
		// makes sure the row that moved into slot i is checked next.
		for(int i=0;i<tblShowBom.Rows.Count;i++)
		{
            bShow=false;
			for(int j=0;j<tblShowBom.Columns.Count;j++)
				if(tblShowBom.Rows[i][j].ToString().IndexOf(strSearch)!=-1)
				{
                    bShow=true;
					break;
				}
            if(bShow==false)
			{
				tblShowBom.Rows.RemoveAt(i);
				i--;
			}
		}

		DataGridPro1.DataSource=tblShowBom;
		DataGridPro1.DataBind();
	}
	private void Page_Load(object sender, System.EventArgs e)
	{
		if(Session["uid"]==null || Session["uid"].ToString()=="")
		{
			Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
			Response.End();
		}
		
		// Handlers do not persist across requests, so the double-click handler is attached on
		// every load.
		this.DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);
		if(!IsPostBack)
		{
			DataGridPro1.szColumnsWidth="80,80,150,150,80";
			this.ShowAll();
		}

		// Only ShowAll and Search are cleared here; any other Event value stays in session.
		if(Session["Event"]!=null)
		switch(Session["Event"].ToString())
		{
			case "ShowAll":
				{
					this.ShowAll();
					Session["Event"]=null;
				}
				break;
			case "Search":
				{
					this.ShowSearchResult();
					Session["Event"]=null;
				}
				break;

			default:
				break;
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
		this.ID = "areaid_choose_main";
		this.Load += new System.EventHandler(this.Page_Load);
		
		this.Init += new System.EventHandler(this.prefix_choose_main_Init);

	}
		#endregion

		private void prefix_choose_main_Init(object sender, System.EventArgs e)
		{
			
			// Columns are created on every Init because columns added in code are not rebuilt from
			// state.
			string[] strFiledName={"销售订单号","单据日期","客户信息","销售员","状态"};
			

			this.DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;

			this.DataGridPro1.bAllowMultiSelection=false;
		
			for(int i=0;i<=strFiledName.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn boundcolumn=new BoundColumn();
				boundcolumn.HeaderText=strFiledName[i];
				boundcolumn.DataField=strFiledName[i];
				
				DataGridPro1.theDataGrid.Columns.Add(boundcolumn);
			}
		}

	}
}
