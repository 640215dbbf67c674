/*
 * Fills a grid with sales order lines joined to their customer and material records, then narrows
 * the shown rows on later loads. Page_Load acts on Session flags set by the toolbar frame:
 * strFilter hands the cached table to that frame for the filter dialog, strQuery reruns the SQL
 * query, and Event picks ShowAll, ShowSearchResult or ShowFilterResult. ShowAll caches its result
 * in ViewState as tblShowBom. The search and filter methods read that cache and return without
 * binding when it is absent. Each flag is removed once read, and ShowAll resubmits the top frame
 * so its toolbar can follow whether rows were found.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

//连接数据库
using System.Data.SqlClient; 

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// querypart_main 的摘要说明。
	/// </summary>
	public class querypart_main : System.Web.UI.Page
	{
		/// <summary>
		/// Its bound columns are created in querypart_main_Init, one per alias in ShowAll's select
		/// list.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Shared by the page's queries; ShowAll opens it just before filling and closes it right
		/// after.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1= new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void ShowAll()
		{
			DataTable tempTable=new DataTable();
			SqlDataAdapter da1=new SqlDataAdapter();
			SqlCommand mycommand=new SqlCommand();
			DataSet ds =new DataSet();
			da1.SelectCommand=mycommand;
			mycommand.Connection=sqlConnection1;

			// Every alias here must equal a DataField set in querypart_main_Init, or that grid
			// column stays empty; for example 库存数量 as 已交量 feeds the header 已交量.
			String[] strColumnsName= new string[13];
			// The date is assembled from DATENAME parts, so the column comes back as text rather
			// than a date value.
			strColumnsName[0]="DATENAME(yyyy, 预出货日) + '-' + DATENAME(mm, 预出货日) + '-' + DATENAME(day, 预出货日)  AS  预出货日";
			strColumnsName[1]="销售订单号";
			strColumnsName[2]="行号";
			strColumnsName[3]="A.物料编号";
			strColumnsName[4]="C.物料名称";
			strColumnsName[5]="C.物料规格";
			strColumnsName[6]="预出仓库";
			strColumnsName[7]="销售单位 as 单位";
			strColumnsName[8]="数量";
			strColumnsName[9]="库存数量 as 已交量" ;
			strColumnsName[10]="退货数量 as 未交量";
			strColumnsName[11]="B.客户编号+'.'+B.客户简称  as  客户信息";
			strColumnsName[12]="A.状态  as  状态 ";

			mycommand.CommandText="select  "+strColumnsName[0];
			// GetUpperBound(0) is 12 here, so entries 1 to 12 are appended after entry 0, each
			// preceded by a comma.
			for(int i=1; i<=strColumnsName.GetUpperBound(0); i++)
			{
				mycommand.CommandText=mycommand.CommandText+","+strColumnsName[i];
			}

			// Closing first lets Open succeed even if the shared connection was left open.
			sqlConnection1.Close();
			sqlConnection1.Open();

			mycommand.CommandText=mycommand.CommandText + " FROM   销售订单_订单子表   A   INNER JOIN    基础信息_客户档案 B ON A.客户编号 = B.客户编号 INNER JOIN  物料档案_基本档案 C ON A.物料编号 = C.物料编号   ";
			// Without a stored term the whole join is returned, with no where clause and no
			// ordering. The query's term is kept in ViewState, so 全部 after a search or filter
			// lists the queried lines again.
			if(Session["strQueryTerm"] != null)
			{
				// Moving the term from Session to ViewState consumes it once and keeps it across
				// this page's own postbacks.
				ViewState["strQueryTerm"]=Session["strQueryTerm"].ToString();
				Session.Remove("strQueryTerm");
			}
			if(ViewState["strQueryTerm"] != null)
			{  
				// The term is SQL text built by querypart_top's InsTextBox and InsCheckBox and is
				// appended as it stands.
				mycommand.CommandText = mycommand.CommandText + " where "+ViewState["strQueryTerm"].ToString().Trim();
				mycommand.CommandText +=" ORDER  BY  A.预出货日  ";
			}

			// Fill creates one result table in the empty DataSet, read back as Tables[0].
			da1.Fill(ds);
			tempTable=ds.Tables[0];
			sqlConnection1.Close();

			//状态：若为NA、PE、OP、CL、SH，则转换显示状态字段-----------------
			if(tempTable!=null && tempTable.Rows.Count!=0)
			{
				for(int i=0;i<tempTable.Rows.Count;i++)
				{
					// Only these five codes are replaced by a code-plus-label text; any other
					// value is left as returned.
					if(tempTable.Rows[i]["状态"].ToString().Trim()=="NA")
						tempTable.Rows[i]["状态"]=" NA.未审核";
					else if(tempTable.Rows[i]["状态"].ToString()=="PE")
						tempTable.Rows[i]["状态"]="PE.保留";
					else if(tempTable.Rows[i]["状态"].ToString()=="OP")
						tempTable.Rows[i]["状态"]="OP.已审核";
					else if(tempTable.Rows[i]["状态"].ToString()=="CL")
						tempTable.Rows[i]["状态"]="CL.已关闭";
					else if(tempTable.Rows[i]["状态"].ToString()=="SH")
						tempTable.Rows[i]["状态"]="SH.出货未完";
				}
			}
			//------------------------------------------------------------------
		
			//把查询到的数据显示出来
			DataGridPro1.DataSource = tempTable;
			DataGridPro1.DataBind();

			// The cached table holds the relabelled status text, so later searches and filter
			// expressions must match labels such as OP.已审核, not the bare codes.
			ViewState.Add("tblShowBom",tempTable);

			// querypart_top's Page_Load reads this flag to enable or disable its search and filter
			// buttons.
			if(tempTable!=null && tempTable.Rows.Count!=0)
				Session.Add("EnableSearch_Filter","true");
			else
				Session.Add("EnableSearch_Filter","false");

			JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].querypart_top");
		}

		private void ShowSearchResult()
		{
			if(ViewState["tblShowBom"]==null)
				return;

			// Rows are removed from a copy, so the ViewState table keeps every row for later
			// searches and filters.
			DataTable tblShowBom = ((DataTable)ViewState["tblShowBom"]).Copy();
			String strEvent = null;
			bool bFind = false;
			int i,j;

			if(Session["EventArg"]!=null)
			{
				strEvent=Session["EventArg"].ToString();
				Session.Remove("EventArg");
			}
			
			//遍历每一行每一列若找到搜索条件则显示该行，否则删除该行
			for(i=0;i<tblShowBom.Rows.Count;i++)
			{
				bFind = false;
				for(j=0;j<tblShowBom.Columns.Count;j++)
				{
					// A row survives when any column's text contains the search string anywhere in
					// it.
					if(tblShowBom.Rows[i][j].ToString().IndexOf(strEvent) != -1)
					{
						bFind=true;
						break;
					}
				}
				if(bFind==false)
				{
					tblShowBom.Rows.RemoveAt(i);
					// Stepping back re-examines index i, which now holds the row that followed the
					// removed one.
					i--;
				}
			}
					
			//把查询到的数据显示出来
			DataGridPro1.DataSource = tblShowBom;
			DataGridPro1.DataBind();
		}
		
		private void ShowFilterResult()
		{
			if(ViewState["tblShowBom"]==null || Session["EventArg"]==null)
				return;

			DataTable tblShowBom;

			//对datatable进行筛选
			tblShowBom = (DataTable)ViewState["tblShowBom"];
			// The expression is the clause text built in querypart_filter_frame. It is evaluated
			// against the full cached table, not against an earlier search result.
			DataRow[] drsShowBom = tblShowBom.Select(Session["EventArg"].ToString());
			DataTable tblFilterResult = new DataTable();
			int i,j;

			//为datatable定义结构
			for(i=0;i<tblShowBom.Columns.Count;i++)
			{
				// Every column is recreated as string, so the filtered grid shows text copies of
				// the values.
				tblFilterResult.Columns.Add(new DataColumn(tblShowBom.Columns[i].ColumnName,typeof(string)));
			}

			//把筛选结果插入datatable中
			for(i=0;i<drsShowBom.GetUpperBound(0)+1;i++)
			{
				DataRow thisRow = tblFilterResult.NewRow();
				for(j=0;j<tblFilterResult.Columns.Count;j++)
				{
					thisRow[j]=drsShowBom[i][j].ToString();
				}
				tblFilterResult.Rows.Add(thisRow);
			}

			//显示筛选结果
			DataGridPro1.DataSource = tblFilterResult;
			DataGridPro1.DataBind();
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Sends users without a session uid to the login page before any flag is handled.
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			if(!IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1, 494); //494
			}
			
			//删除筛选值
			if(Session["strFilter"] != null)
			{
				// The cached table travels back through Session as tblShowFilter. The top frame's
				// Page_Load then opens the filter dialog with it. Returning here skips every other
				// flag on this request.
				Session.Remove("strFilter");
				if(ViewState["tblShowBom"]!=null)
				{
					DataTable tblShowBom = (DataTable)ViewState["tblShowBom"];
					Session.Add("tblShowFilter",tblShowBom);

					JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].querypart_top");
				}
				return;
			}

			if (Session["strQuery"] != null)
			{
				Session.Remove("strQuery");
				// Dropping the previous term makes ShowAll use only the term the top frame just
				// stored, or none at all.
				ViewState.Remove("strQueryTerm");
				ShowAll();
				return;
			}

			if(Session["Event"] != null)
			{
				String strEvent= Session["Event"].ToString();

				switch(strEvent)
				{
					case "ShowAll":
						ShowAll();
						// Clearing Event stops a later load from repeating the action. An
						// unmatched value stays set.
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						break;
					case "Filter":
						ShowFilterResult();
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
			this.Init += new System.EventHandler(this.querypart_main_Init);

		}
		#endregion

		//-------------------------------------------------------------
		private void querypart_main_Init(object sender, System.EventArgs e)
		{
			// Init runs on every request, postbacks included, so these columns are added again
			// each time before binding.
			string[] strDataGridHeadName= new string[13];
			strDataGridHeadName[0]="预出货日";
			strDataGridHeadName[1]="销售订单号";
			strDataGridHeadName[2]="行号";
			strDataGridHeadName[3]="物料编号";
			strDataGridHeadName[4]="物料名称";
			strDataGridHeadName[5]="物料规格";
			strDataGridHeadName[6]="预出仓库";
			strDataGridHeadName[7]="单位";
			strDataGridHeadName[8]="数量";
			strDataGridHeadName[9]="已交量" ;
			strDataGridHeadName[10]="未交量";
			strDataGridHeadName[11]="客户信息";
			strDataGridHeadName[12]="状态";

			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection= false;

			System.Web.UI.WebControls.BoundColumn bCol;
			for(int i=0;i<=strDataGridHeadName.GetUpperBound(0);i++)
			{
				bCol = new System.Web.UI.WebControls.BoundColumn();
				bCol.HeaderText=strDataGridHeadName[i];
				bCol.DataField=strDataGridHeadName[i];
				DataGridPro1.theDataGrid.Columns.Add(bCol);

			}

		}
	}
}
