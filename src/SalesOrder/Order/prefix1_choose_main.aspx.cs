/*
 * Lists rows of 系统数据_单据编号 in group 'ORD' whose 当前编号 differs from 结束编号, and stores the
 * double-clicked row's 前缀 in Session. ShowAll runs two queries: the first reads the qualifying 前缀
 * values, and the second selects four display columns for those prefixes, with one SQL parameter
 * each. Init builds matching bound columns. The first GET calls ShowAll and keeps the table in
 * ViewState. Later loads act on Session["Event"] ("ShowAll" refills, "Search" filters the kept
 * table) and then clear it.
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
	/// prefix1_choose_main 的摘要说明。
	/// </summary>
	public class prefix1_choose_main : System.Web.UI.Page
	{
	 

		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		
		private void ShowAll()
		{
			// name_part1 collects the prefixes as one comma-joined string. It stays null when the
			// first query returns no row, and null later selects the empty query.
			string name_part1 = null;
			string search = null;
			string[] name_part2;

			SqlDataReader myReader;
			SqlCommand rectext = new SqlCommand();
			rectext.Connection = sqlConnection1;




			DataSet myDS = new DataSet();
	
			SqlDataAdapter MyCommand = new SqlDataAdapter();

			SqlCommand myselect = new SqlCommand();
			myselect.Connection = sqlConnection1;

			MyCommand.SelectCommand = myselect;

			sqlConnection1.Close();
			// Close comes first so Open cannot fail on a connection left open.
			sqlConnection1.Open();
			int count = 0;

			//判断是否有订单号前缀字段
            rectext.CommandText = "SELECT  B.前缀   FROM 系统数据_单据编号 B   where   (B.当前编号 <> B.结束编号)  and   B.组别='ORD'  ";
			// Reads 前缀 from every 'ORD' row where 当前编号 is not 结束编号, one value per row, each
			// trimmed below.
			myReader = rectext.ExecuteReader();


			while(myReader.Read())
			{
				// count only separates the first row from the rest, so commas go between values:
				// rows "A" and "B" give "A,B".
				if(count == 0)
				{
					name_part1 = myReader[0].ToString().Trim();
				}
				else
				{
					name_part1 = name_part1 + "," + myReader[0].ToString().Trim();
				}
				count ++;
			}
			// The reader is closed before the connection is reused, because a connection serves
			// one open reader at a time.
			myReader.Close();
			sqlConnection1.Close();
			int i,j;

			//build search condition
			if(name_part1 != null)
			{
				// The joined string is split back into single prefixes. Each one becomes its own
				// parameter (@prefix0, @prefix1, ...), so prefix text never enters the SQL text.
				name_part2 = name_part1.Split(new Char[]{','});
				search = " 前缀= @prefix0" + " and  组别='ORD' ";
				myselect.Parameters.Add(new SqlParameter("@prefix0", name_part2[0]));

				for(i=1;i<=name_part2.GetUpperBound(0);i++)
				{
					// AND binds tighter than OR, so for "A,B" the condition is (前缀=@prefix0 and
					// 组别='ORD') or (前缀=@prefix1 and 组别='ORD').
					search = search + "or 前缀= @prefix" + i + " and    组别='ORD' ";
					myselect.Parameters.Add(new SqlParameter("@prefix" + i, name_part2[i]));
				}
			}

			//定义需要的栏位数组
			string[] areaArray = new string[4];
			areaArray[0] = "前缀";
			areaArray[1] = "当前编号";
			areaArray[2] = "说明";
            areaArray[3] = "结束编号";
			//build sql text
			myselect.CommandText = "select " + areaArray[0];
			// With no qualifying prefix the query becomes "select top 0 ..." with no WHERE. It
			// returns no rows but still gives the DataTable its four columns for the grid.
			if(search == null)
			{
				myselect.CommandText = "select top 0 " + areaArray[0];
			}
			for(j=1; j<=areaArray.GetUpperBound(0); j++)
			{
				myselect.CommandText = myselect.CommandText + "," + areaArray[j];
			}
			if(search == null)
			{
				myselect.CommandText += " from 系统数据_单据编号";
			}
			else
			{
				// search holds only fixed text and parameter names, so formatting it in adds no
				// row values to the SQL.
				myselect.CommandText += string.Format(" from 系统数据_单据编号 where {0} ", search);
			}



			//提取表格数据
			sqlConnection1.Close();
			sqlConnection1.Open();
			// Fill runs myselect together with the @prefix parameters added above.
			MyCommand.Fill(myDS);
			DataTable myDT = myDS.Tables[0];
			sqlConnection1.Close();
			//绑定表格数据
			DataGridPro1.DataSource = myDT;
			DataGridPro1.DataBind();
			// The ViewState key must match the one ShowSearchResult reads.
			this.ViewState.Add("tblShowBom",myDT);
		}//end of the func ShowAll()
		

		/// <summary>
		/// Only cell 0, the 前缀 value, is stored, as Session["strPrefixID"]. The script below then
		/// sets returnValue to 'SubmitForm' and closes the parent window.
		/// </summary>
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			int iRowIndex = iMouseDblClickedRowIndex;//指定控件隶属于哪行//
			//设定变量储存值
            string strBomMC = DataGridPro1.theDataGrid.Items[iRowIndex].Cells[0].Text.Trim().ToString();			
            
            Session.Add("strPrefixID", strBomMC);

			string o;
			o = "";
			o = o + "window.returnValue='SubmitForm';\n";
			o = o + "window.parent.close()";
			JSUtil.ExecuteStartup(this,o);
		}

		private void ShowSearchResult()
		{

			if(this.ViewState["tblShowBom"] == null)
				return;

			// The ViewState table is filtered directly, without a copy, so rows removed here are
			// removed from that same object.
			DataTable myDT = (DataTable)this.ViewState["tblShowBom"];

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
					// A row is kept if the ToString text of any column contains
					// Session["EventArg"]. IndexOf here is case- and culture-sensitive.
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
					// Stepping i back after RemoveAt makes the loop test the row that moved into
					// index i.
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

			// Attached on every request because event handlers are not carried across postbacks.
			DataGridPro1.OnDblClick +=new DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

		
			if(!IsPostBack)
			{
				// Four widths for the four bound columns, set together with the first fill on the
				// initial GET only.
				DataGridPro1.szColumnsWidth = "60,80,180,80";
				ShowAll();
			}//end of the if(!IsPostBack)
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						// Clearing Session["Event"] after handling means each event is acted on
						// once.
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
			this.ID = "prefix1_choose_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.prefix_choose_main_Init);

		}
		
		/// <summary>
		/// Runs in Init on each request, before Load binds data. Each DataField equals a column
		/// name in ShowAll's SELECT, so a new column must be added to both arrays.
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
			string[] areaArray = new string[4];
			areaArray[0] = "前缀";
            areaArray[1] = "当前编号";
            areaArray[2] = "说明";
            areaArray[3] = "结束编号";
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
