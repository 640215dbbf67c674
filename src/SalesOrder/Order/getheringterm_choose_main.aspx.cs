/*
 * Lists the rows of 基础信息_付款条件 in a DataGridPro and stores the double-clicked row in Session before
 * closing the parent window. Init builds three bound columns on every request. The first GET fills
 * the grid through ShowAll and keeps the table in ViewState. Later loads act on Session["Event"]:
 * "ShowAll" queries again, "Search" filters the kept table by Session["EventArg"], and either
 * value is cleared once handled.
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
using System.Web.SessionState;

using System.Data;
using Microsoft.Web.UI.WebControls;
using System.Web.UI.WebControls;
using brametra.CustomControl;
using DataTransformService;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// getheringterm_choose_main 的摘要说明。
	/// </summary>
	public class getheringterm_choose_main : System.Web.UI.Page
	{
	
	
	


		/// <summary>
		/// One connection per page instance, built from the BrametraSqlConnectionString app
		/// setting. ShowAll opens it and closes it around each fill.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		
		/// <summary>
		/// Builds the query "select 付款条件编号,付款条件名称,信用天数 from 基础信息_付款条件" from the column array, fills
		/// a DataSet and binds its first table. The table is kept in ViewState as "tblShowBom".
		/// </summary>
		private void ShowAll()
		{
			SqlDataAdapter MyCommand = new SqlDataAdapter();

			SqlCommand myselect = new SqlCommand();
			myselect.Connection = sqlConnection1;

			MyCommand.SelectCommand = myselect;

			DataSet myDS = new DataSet();
			//定义需要的栏位数组
			string[] areaArray = new string[3];
            areaArray[0] = "付款条件编号";
            areaArray[1] = "付款条件名称";
            areaArray[2] = "信用天数";
			//build sql text
			myselect.CommandText = "select " + areaArray[0];
			// The loop starts at 1 because name 0 already follows "select". Each later name gets a
			// leading comma, so the list has no trailing comma.
			for(int i=1; i<=areaArray.GetUpperBound(0); i++)
			{
				myselect.CommandText = myselect.CommandText + "," + areaArray[i];
			}

            myselect.CommandText += string.Format(" from   基础信息_付款条件 ");
            
			//提取表格数据
			sqlConnection1.Close();
			// Close is called first so this Open does not fail on a connection left open. Closing
			// an already closed connection does nothing.
			sqlConnection1.Open();
			MyCommand.Fill(myDS);
			DataTable myDT = myDS.Tables[0];
			// Fill leaves a connection it did not open itself in the open state, so it is closed
			// here.
			sqlConnection1.Close();
			//绑定表格数据
			DataGridPro1.DataSource = myDT;
			DataGridPro1.DataBind();
			// Keeping the table in ViewState lets a later Search postback filter it without
			// another query. The key must match the one ShowSearchResult reads.
			this.ViewState.Add("tblShowBom",myDT);
		}//end of the func ShowAll()
		

		/// <summary>
		/// Joins cells 0 and 1 of the clicked row with " ." and stores the result as
		/// Session["strGetheringTerm"]. For example, "01" and "X" give "01 .X".
		/// </summary>
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			int iRowIndex = iMouseDblClickedRowIndex;//指定控件隶属于哪行//
			//设定变量储存值
            string strBomMC = DataGridPro1.theDataGrid.Items[iRowIndex].Cells[0].Text.Trim().ToString() + " ." + DataGridPro1.theDataGrid.Items[iRowIndex].Cells[1].Text.Trim().ToString();
            
            Session.Add("strGetheringTerm", strBomMC);

			string o;
			o = "";
			// The startup script sets window.returnValue to 'SubmitForm' and then closes
			// window.parent.
			o = o + "window.returnValue='SubmitForm';\n";
			o = o + "window.parent.close()";
			JSUtil.ExecuteStartup(this,o);
		}

		/// <summary>
		/// Filters the table kept by ShowAll: a row stays if any of its columns contains
		/// Session["EventArg"] as a substring. With no stored table it returns at once and leaves
		/// the grid as it was.
		/// </summary>
		private void ShowSearchResult()
		{

			if(this.ViewState["tblShowBom"] == null)
				return;

			// Copy lets rows be removed without changing the ViewState table, so each search
			// starts again from the full list.
			DataTable myDT = ((DataTable)this.ViewState["tblShowBom"]).Copy();

			//提取搜索内容
			//Extract search content
			string strSearchCondition =  null;

			bool bFound = false;
			if(Session["EventArg"] != null)
				strSearchCondition = Session["EventArg"].ToString();

			//按搜索条件过滤数据
			//Filter the data according to the search condition
			for(int i=0;i<myDT.Rows.Count;i++)
			{
				bFound = false;
				for(int j=0;j<myDT.Columns.Count;j++)
				{
					// Values are compared through their ToString text, and IndexOf is a case- and
					// culture-sensitive substring test.
					if(myDT.Rows[i][j].ToString().IndexOf(strSearchCondition)!=-1)
					{
						bFound = true;
						break;
					}
				}
				//去掉不符合搜索条件的行
				//Eliminate the rows that do not match the condition
				if(!bFound)
				{
					// After RemoveAt the next row moves into index i, so i is stepped back. With
					// rows A, B, C and B failing: B is removed at i=1, i drops to 0 and rises to 1
					// again, which is now C.
					myDT.Rows.RemoveAt(i);
					i--;
				}
			}
			//显示搜索筛查后的数据
			//Show the data after searching and filtering 
			DataGridPro1.DataSource = myDT;
			DataGridPro1.DataBind();
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断用户是否有执行该项操作的权限
			//detect user if authorised to perform these operations
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			// Event handlers are not kept between requests, so this one is attached on every load,
			// postbacks included.
			DataGridPro1.OnDblClick +=new DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

		
			// Widths and the first fill happen only on the initial GET. Postbacks rebind only when
			// Session["Event"] asks for it.
			if(!IsPostBack)
			{
				DataGridPro1.szColumnsWidth = "80,300";
				ShowAll();
			}//end of the if(!IsPostBack)
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						// Clearing the event makes it act once; otherwise every later load of this
						// frame would refill or refilter.
						Session["Event"] =null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"] =null;
						break;
				
					default:
						break;
				}
			}
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ID = "getheringterm_choose_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.prefix_choose_main_Init);

		}
		
		/// <summary>
		/// Runs in Init, before Load, on every request, so the columns exist before any binding.
		/// Each DataField equals a column name in ShowAll's SELECT, and that match is how cells
		/// find their values.
		/// </summary>
		private void prefix_choose_main_Init(object sender,System.EventArgs e)
		{
			//初始化表格栏位，如果伯修改只在此修改
			//Initialize the list's area, if only modify modify herein
			BoundColumn areaColumn;
			//首先设置默认的不用重取数据的栏位
			//Set the default area that do not need to repeatly extract data
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection = false;
			//set all boundcolumn
			string[] areaArray = new string[3];
            areaArray[0] = "付款条件编号";
            areaArray[1] = "付款条件名称";
            areaArray[2] = "信用天数";
			for(int i=0; i<=areaArray.GetUpperBound(0);i++)
			{
				areaColumn = new BoundColumn();
				areaColumn.HeaderText = areaArray[i];
				areaColumn.DataField = areaArray[i];
				DataGridPro1.theDataGrid.Columns.Add(areaColumn);
			}
        }

		#endregion

	}
}
