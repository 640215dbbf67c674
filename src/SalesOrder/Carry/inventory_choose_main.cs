/*
 * Lists shipment or return documents in a DataGridPro grid so the user can pick one document
 * number for the inventory page. Session["ButtonList"] chooses the 交易格式 filter and the column set.
 * init builds the SELECT list, searchinit builds the search columns, and the Init handler builds
 * the grid headers. Session["payable"] and Session["statistics"] choose among three status
 * filters. ShowAll runs on first load and on the "ShowAll" event, and ShowSearchResult runs on
 * "Search". A single click stores the number in Session["Selection"] for the top frame; a double
 * click writes Session["thingNumber"] and closes the dialog.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.SalesOrder.Carry
{
	public class inventory_choose_main : System.Web.UI.Page
	{
		protected DataGridPro DataGridPro1;
		/// <summary>
		/// strs holds the five SELECT expressions with their aliases, and strss holds the same
		/// columns without aliases for the WHERE clause. The search loop takes its bound from strs,
		/// so both arrays must keep the same length.
		/// </summary>
		protected string[] strs =new string[5];
		protected string[] strss=new string[5];

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Event handlers are not kept between requests, so they are attached again on every
			// load, before any grid event is raised.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick+=new DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);
			if( !Page.IsPostBack )
			{
				ShowAll();
			}

			// 查询，显示所有
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"] = null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"] = null;
						break;
				}
			}
		}
		protected SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Calls init and then searchinit, so both column arrays are filled before use. The
		/// FROM/WHERE text repeats ShowAll's without ORDER BY, because the LIKE group has to be
		/// appended after the WHERE conditions.
		/// </summary>
		private void ShowSearchResult()
		{
			init();
			searchinit();
			//定义搜索语句
			SqlCommand command;//搜索交易单据
				command = new SqlCommand();
				command.Connection = sqlConnection1;
				command.CommandText="SELECT "+strs[0];
				for(int i=1;i<=strs.GetUpperBound(0);i++)
				{
					command.CommandText=command.CommandText+","+strs[i];
				}

				// Session["ButtonList"] must be set. A "payable" value selects status CL with 应收账款
				// not Y. Otherwise a "statistics" value selects CL with 销售分析 not Y. Anything else
				// selects OP. Session["statistics"] must be non-null when payable does not match.
				if(Session["ButtonList"].ToString()=="txtSale")
				{	
					if(Session["payable"]!=null&&Session["payable"].ToString()=="payable")
					{
						// The leading test "like '' + '%' or >= ''" is true for any non-null 出货单号.
						// The filtering is done by the conditions after it.
						command.CommandText +=" FROM 销售订单_出货主表,销售订单_出货子表 WHERE (销售订单_出货主表.出货单号 like rtrim(ltrim('')) + '%' or ( 销售订单_出货主表.出货单号 >= rtrim(ltrim(''))) ) and ( 销售订单_出货主表.交易格式 = '1' ) and  ( 销售订单_出货主表.应收账款 <> 'Y' ) and ( substring(销售订单_出货主表.销售类型,1,1) = 'O' ) and ( 销售订单_出货主表.状态 = 'CL' )and  (销售订单_出货主表.出货单号 = 销售订单_出货子表.出货单号) and (销售订单_出货主表.交易格式 = 销售订单_出货子表.交易格式)  ";
					}
					else if(Session["statistics"].ToString()=="statistics")
					{
						command.CommandText +="  from 销售订单_出货主表,销售订单_出货子表  WHERE (销售订单_出货主表.出货单号 like rtrim(ltrim('')) + '%' or  ( 销售订单_出货主表.出货单号 >= rtrim(ltrim(''))) ) and ( 销售订单_出货主表.交易格式 = '1' ) and  ( 销售订单_出货主表.状态 = 'CL' ) and ( 销售订单_出货主表.销售分析 <> 'Y' ) and  ( substring(销售订单_出货主表.销售类型,1,1) = 'O' ) and  (销售订单_出货主表.出货单号 = 销售订单_出货子表.出货单号) and (销售订单_出货主表.交易格式 = 销售订单_出货子表.交易格式)  ";
					}
					else
					{
						command.CommandText +="  from 销售订单_出货主表,销售订单_出货子表  WHERE (销售订单_出货主表.出货单号 like rtrim(ltrim('')) + '%' or  ( 销售订单_出货主表.出货单号 >= rtrim(ltrim(''))) ) and ( 销售订单_出货主表.交易格式 = '1' ) and  ( 销售订单_出货主表.状态 = 'OP' ) and  ( substring(销售订单_出货主表.销售类型,1,1) = 'O' ) and  (销售订单_出货主表.出货单号 = 销售订单_出货子表.出货单号) and (销售订单_出货主表.交易格式 = 销售订单_出货子表.交易格式)  ";
					}
				}
				else
				{
					if(Session["payable"]!=null&&Session["payable"].ToString()=="payable")
					{
						command.CommandText +=" FROM 销售订单_出货主表,销售订单_出货子表 WHERE (销售订单_出货主表.出货单号 like rtrim(ltrim('')) + '%' or ( 销售订单_出货主表.出货单号 >= rtrim(ltrim(''))) ) and ( 销售订单_出货主表.交易格式 = '2' ) and ( 销售订单_出货主表.应收账款 <> 'Y' ) and ( substring(销售订单_出货主表.销售类型,1,1) = 'O' ) and ( 销售订单_出货主表.状态 = 'CL' )  and  (销售订单_出货主表.出货单号 = 销售订单_出货子表.出货单号) and (销售订单_出货主表.交易格式 = 销售订单_出货子表.交易格式) ";
					}
					else if(Session["statistics"].ToString()=="statistics")
					{
							command.CommandText +="  from 销售订单_出货主表,销售订单_出货子表 WHERE (销售订单_出货主表.出货单号 like rtrim(ltrim('')) + '%' or  ( 销售订单_出货主表.出货单号 >= rtrim(ltrim(''))) ) and ( 销售订单_出货主表.交易格式 = '2' ) and  (销售订单_出货主表.出货单号 = 销售订单_出货子表.出货单号) and (销售订单_出货主表.交易格式 = 销售订单_出货子表.交易格式)  and  ( 销售订单_出货主表.状态 = 'CL' ) and ( 销售订单_出货主表.销售分析 <> 'Y' ) and  ( substring(销售订单_出货主表.销售类型,1,1) = 'O' )  ";
					}
					else
					{
						command.CommandText +="  from 销售订单_出货主表,销售订单_出货子表  WHERE (销售订单_出货主表.出货单号 like rtrim(ltrim('')) + '%' or  ( 销售订单_出货主表.出货单号 >= rtrim(ltrim(''))) ) and  (销售订单_出货主表.出货单号 = 销售订单_出货子表.出货单号) and (销售订单_出货主表.交易格式 = 销售订单_出货子表.交易格式)and ( 销售订单_出货主表.交易格式 = '2' ) and  ( 销售订单_出货主表.状态 = 'OP' ) and  ( substring(销售订单_出货主表.销售类型,1,1) = 'O' )  ";
					}
				}
			// Wrapping the OR chain in parentheses makes a match in any one column count, while
			// every earlier WHERE condition still applies.
			command.CommandText+=" and ( "+strss[0]+" like @EventArg";
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				command.CommandText=command.CommandText+"  or "+strss[i]+" like @EventArg";
			}
			command.CommandText+=")";
			command.Parameters.Add("@EventArg", System.Data.SqlDbType.NVarChar);
			// One parameter serves all five LIKE tests, with wildcards on both sides. For example,
			// EventArg "A1" becomes "%A1%" and matches any row with "A1" in any listed column.
			// Session["EventArg"] must be set.
			command.Parameters["@EventArg"].Value = "%"+Session["EventArg"].ToString()+"%";
			sqlConnection1.Open();
			SqlDataReader dataReader;
			// 执行搜索 
			dataReader=command.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}
		/// <summary>
		/// These are the same columns as in init but without aliases, because a WHERE clause cannot
		/// refer to SELECT aliases such as 输入日期.
		/// </summary>
		private void searchinit()
		{
			strss[0]="销售订单_出货主表.出货单号 ";
			strss[1]="单据日期 ";
			strss[2]="客户编号";
			if(Session["ButtonList"].ToString()=="txtSale" )
			{
				strss[3] ="销售订单_出货主表.销售订单号";
			}
			else
			{
				strss[3]="退出单号";
			}
			strss[4]="销售订单_出货主表.状态";
		}
		/// <summary>
		/// The aliases and qualified names give the result columns exactly the names the grid's
		/// BoundColumns bind to. For example, 销售订单_出货主表.销售订单号 comes back as 销售订单号, and 单据日期 as
		/// 输入日期.
		/// </summary>
		private void init()
		{
			if(Session["ButtonList"].ToString()=="txtSale" )
			{
				strs[0] ="销售订单_出货主表.出货单号 ";
			}
			else
			{
				strs[0]="销售订单_出货主表.出货单号 AS 退货单号";
			}
			strs[1]="单据日期 as 输入日期";
			strs[2]="客户编号";
			if(Session["ButtonList"].ToString()=="txtSale" )
			{
				strs[3] ="销售订单_出货主表.销售订单号";
			}
			else
			{
				strs[3]="退出单号";
			}
			strs[4]="销售订单_出货主表.状态";
		}

		/// <summary>
		/// Binds the open reader directly, so callers must call this before closing the reader and
		/// the connection.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dataReader)
		{
			DataGridPro1.DataSource = dataReader;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Uses the same SELECT and filter choice as the search, but sorts by 出货单号 and adds no
		/// pattern.
		/// </summary>
		private void ShowAll()
		{
			init();
			SqlCommand command;//搜索交易单据
			//显示所有
				command = new SqlCommand();
				command.Connection = sqlConnection1;
				command.CommandText="SELECT "+strs[0];
				for(int i=1;i<=strs.GetUpperBound(0);i++)
				{
					command.CommandText=command.CommandText+","+strs[i];
				}
				if(Session["ButtonList"].ToString()=="txtSale")
				{	
					if(Session["payable"]!=null&&Session["payable"].ToString()=="payable")
					{
						command.CommandText +=" FROM 销售订单_出货主表,销售订单_出货子表 WHERE (销售订单_出货主表.出货单号 like rtrim(ltrim('')) + '%' or ( 销售订单_出货主表.出货单号 >= rtrim(ltrim(''))) ) and ( 销售订单_出货主表.交易格式 = '1' ) and  ( 销售订单_出货主表.应收账款 <> 'Y' ) and ( substring(销售订单_出货主表.销售类型,1,1) = 'O' ) and ( 销售订单_出货主表.状态 = 'CL' ) and  (销售订单_出货主表.出货单号 = 销售订单_出货子表.出货单号) and (销售订单_出货主表.交易格式 = 销售订单_出货子表.交易格式) ORDER BY 销售订单_出货主表.出货单号  ASC ";
					}
					else if(Session["statistics"].ToString()=="statistics")
					{
						command.CommandText +="  from 销售订单_出货主表,销售订单_出货子表  WHERE (销售订单_出货主表.出货单号 like rtrim(ltrim('')) + '%' or  ( 销售订单_出货主表.出货单号 >= rtrim(ltrim(''))) ) and ( 销售订单_出货主表.交易格式 = '1' ) and  ( 销售订单_出货主表.状态 = 'CL' ) and ( 销售订单_出货主表.销售分析 <> 'Y' ) and  ( substring(销售订单_出货主表.销售类型,1,1) = 'O' ) and  (销售订单_出货主表.出货单号 = 销售订单_出货子表.出货单号) and (销售订单_出货主表.交易格式 = 销售订单_出货子表.交易格式)  order by 销售订单_出货主表.出货单号";
					}
					else
					{
						command.CommandText +="  from 销售订单_出货主表,销售订单_出货子表  WHERE (销售订单_出货主表.出货单号 like rtrim(ltrim('')) + '%' or  ( 销售订单_出货主表.出货单号 >= rtrim(ltrim(''))) ) and ( 销售订单_出货主表.交易格式 = '1' ) and  ( 销售订单_出货主表.状态 = 'OP' ) and  ( substring(销售订单_出货主表.销售类型,1,1) = 'O' ) and  (销售订单_出货主表.出货单号 = 销售订单_出货子表.出货单号) and (销售订单_出货主表.交易格式 = 销售订单_出货子表.交易格式)  order by 销售订单_出货主表.出货单号";
					}
				}
				else
				{
					if(Session["payable"]!=null&&Session["payable"].ToString()=="payable")
					{
						command.CommandText +=" FROM 销售订单_出货主表,销售订单_出货子表 WHERE (销售订单_出货主表.出货单号 like rtrim(ltrim('')) + '%' or ( 销售订单_出货主表.出货单号 >= rtrim(ltrim(''))) ) and ( 销售订单_出货主表.交易格式 = '2' ) and ( 销售订单_出货主表.应收账款 <> 'Y' ) and ( substring(销售订单_出货主表.销售类型,1,1) = 'O' ) and ( 销售订单_出货主表.状态 = 'CL' ) and  (销售订单_出货主表.出货单号 = 销售订单_出货子表.出货单号) and (销售订单_出货主表.交易格式 = 销售订单_出货子表.交易格式)  ORDER BY 销售订单_出货主表.出货单号          ASC ";
					}
					else if(Session["statistics"].ToString()=="statistics")
					{
						command.CommandText +="  from 销售订单_出货主表,销售订单_出货子表 WHERE (销售订单_出货主表.出货单号 like rtrim(ltrim('')) + '%' or  ( 销售订单_出货主表.出货单号 >= rtrim(ltrim(''))) ) and ( 销售订单_出货主表.交易格式 = '2' ) and  (销售订单_出货主表.出货单号 = 销售订单_出货子表.出货单号) and (销售订单_出货主表.交易格式 = 销售订单_出货子表.交易格式)  and  ( 销售订单_出货主表.状态 = 'CL' ) and ( 销售订单_出货主表.销售分析 <> 'Y' ) and  ( substring(销售订单_出货主表.销售类型,1,1) = 'O' )  order by 销售订单_出货主表.出货单号";
					}
					else
					{
						command.CommandText +="  from 销售订单_出货主表,销售订单_出货子表  WHERE (销售订单_出货主表.出货单号 like rtrim(ltrim('')) + '%' or  ( 销售订单_出货主表.出货单号 >= rtrim(ltrim(''))) ) and  (销售订单_出货主表.出货单号 = 销售订单_出货子表.出货单号) and (销售订单_出货主表.交易格式 = 销售订单_出货子表.交易格式)and ( 销售订单_出货主表.交易格式 = '2' ) and  ( 销售订单_出货主表.状态 = 'OP' ) and  ( substring(销售订单_出货主表.销售类型,1,1) = 'O' )  order by 销售订单_出货主表.出货单号";
					}
				}
			sqlConnection1.Open();
			SqlDataReader dataReader;
			// 执行搜索 
			dataReader=command.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}
		
		/// <summary>
		/// GetFirstSelectedItemIndex returns -1 when no row is selected, and Selection is then
		/// cleared. In both cases the top frame is resubmitted so it enables or disables 确定 from
		/// Session["Selection"].
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string out_str;
			int index=DataGridPro1.GetFirstSelectedItemIndex();
			
			if(index==-1)
			{
				Session["Selection"] = null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].inventory_choose_top");
				return;
			}

			// Column 0 is the document number. "&nbsp;" is what an empty cell renders as, so it is
			// stripped.
			out_str=DataGridPro1.theDataGrid.Items[index].Cells[0].Text;
			out_str=out_str.Replace("&nbsp;","");
			Session.Add("Selection",out_str);

			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].inventory_choose_top");
		}
		
		/// <summary>
		/// Both branches read column 0. The stored thingNumber is what the inventory page copies
		/// into a number box on its next load, while KindCommon still names that box.
		/// </summary>
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			string out_str;
			int index=iMouseDblClickedRowIndex;

			if(((Session["ButtonList"]==null)?"":Session["ButtonList"].ToString())=="txtSale"  )
			{
				out_str=DataGridPro1.theDataGrid.Items[index].Cells[0].Text;
			}
			else
			{
				out_str=DataGridPro1.theDataGrid.Items[index].Cells[0].Text;
			}
			out_str=out_str.Replace("&nbsp;","");
			Session.Add("thingNumber",out_str);
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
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
			this.Init += new System.EventHandler(this.inventory_choose_main_Init);

		}
		#endregion

		/// <summary>
		/// Runs during Init, before Load, so the columns exist before the grid is bound or its view
		/// state is restored.
		/// </summary>
		private void inventory_choose_main_Init(object sender, System.EventArgs e)
		{
			BoundColumn bc; // create new boundcolumn 
			string[] str_array={"",
                                  "",
                                  "",
                                  "",
                                  ""};
			// Session["ButtonList"] must already be set by the opener, or ToString throws here.
			if(Session["ButtonList"].ToString()=="txtSale" )
			{
				str_array[0] ="出货单号";
			}
			else
			{
				str_array[0]="退货单号";
			}

			str_array[1]="输入日期";
			str_array[2]="客户编号";
			if(Session["ButtonList"].ToString()=="txtSale" )
			{
				str_array[3] ="销售订单号";
			}
			else
			{
				str_array[3]="退出单号";
			}

			str_array[4]="状态";

			// Single selection keeps GetFirstSelectedItemIndex unambiguous. The width list has one
			// entry for each of the five columns.
			DataGridPro1.bAllowMultiSelection=false;
			DataGridPro1.szColumnsWidth="100,100,100,100,50";
	
			for(int j=0;j<=str_array.GetUpperBound(0);j++)
			{
				bc = new BoundColumn();
				bc.HeaderText = str_array[j];
				// HeaderText and DataField share one name, so each column label must equal a
				// column name returned by init's SELECT.
				bc.DataField = str_array[j];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}
	}
}
