/*
 * The page lists purchase master rows in a DataGridPro grid and acts on the "Event" query-string
 * value to delete, filter, search, reload or open the edit dialog. The Init handler builds five
 * bound columns whose field names match the column names and aliases the three loaders select.
 * ShowAll, ShowFilterResult and ShowSearchResult each bind the grid, keep the same rows in DTable
 * and then call Edit_DataGridPro, which pairs grid items and DTable rows by index to rewrite two
 * cells. The chosen row's cells reach DeleteAll and the add/edit page through the "Selection"
 * session entry, while filter and search text arrive in "EventArg", which is cleared after use.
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
using Microsoft.Web.UI.WebControls;

namespace brametra.Office.ComManage
{
	/// <summary>
	/// 用品采购主表的管理页面。
	/// </summary>
	public class work_main_purchase_manage : System.Web.UI.Page
	{
		/// <summary>
		/// Holds the rows last bound to the grid; Edit_DataGridPro reads row i for grid item i, so
		/// it must come from the same query as the grid.
		/// </summary>
		protected System.Data.DataTable DTable = new System.Data.DataTable();
		protected System.Data.DataTable Table =new  System.Data.DataTable();
		protected System.Data.DataTable TableC =new  System.Data.DataTable();
		/// <summary>
		/// Used only by the filter and search reader paths, which open and close it inside those
		/// methods.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1= new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Reused: in the loaders it holds SQL select expressions, in the Init handler it holds
		/// column names.
		/// </summary>
		protected string[] strShowFields;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

	
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Handlers are attached on every request, postbacks included, because the event wiring
			// is not kept between requests.
			DataGridPro1.OnDblClick+= new DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			// On a first request all rows load before any Event is handled, so a first request
			// with Event=ShowAll queries twice.
			if(!Page.IsPostBack)
			{
				ShowAll();
			}
			if(Request.QueryString["Event"] != null )
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "delete":
						// GetFirstSelectedItemIndex gives -1 when nothing is selected, so this
						// check keeps Items from being indexed with -1.
						if(DataGridPro1.SelectedItemCount < 1)
						{
							JSUtil.Alert(this,"请选中记录");
							return;
						}
							
						// Cell 0 is the order number and cell 1 the handler's display name written
						// by Edit_DataGridPro; DeleteAll reads them from the session in this
						// order.
						String[] delSelection = new string[2];
						delSelection[0] = DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()].Cells[0].Text;
						delSelection[1] = DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()].Cells[1].Text;
						Session.Add("Selection", delSelection);
						DeleteAll();
						ShowAll();
						break;
					case "Filter":
						ShowFilterResult();
						break;
					case "Search":
						ShowSearchResult();
						break;
					case "ShowAll":
						ShowAll();
						break;
					case "btnEdit":
						if(DataGridPro1.SelectedItemCount < 1)
						{
							JSUtil.Alert(this,"请选中记录");
							return;
						}
						String[] sSelection1 = new string[2];
						sSelection1[0] = DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()].Cells[0].Text;
						sSelection1[1] = DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()].Cells[1].Text;

						Session.Add("Selection", sSelection1);

						// The add page reads the two-element Selection stored just above;
						// Event=btnEdit sets it apart from the four-element double-click case.
						JSUtil.OpenDialog(this,"work_main_purchase_manage_add.aspx?Event=btnEdit", 465,320, "parent.frames[\"frame_main\"].work_main_purchase_manage","work_main_purchase_manage.aspx?Event=ShowAll");
						break;
				}
				// Resets the form action to the page URL without a query string, so the next
				// postback does not repeat the same Event.
				JSUtil.ExecuteBlock(this, "work_main_purchase_manage.action='work_main_purchase_manage.aspx'");
			}
		}		
		
		/// <summary>
		/// The grid shows the employee name rather than the account, so the account is first looked
		/// up by name and the master row is deleted by order number plus account. At least one
		/// employee with that name must exist; if several match, the first row's account is used.
		/// </summary>
		private void DeleteAll()
		{
			string strSql=" select  用户帐号 from 基础信息_员工编号 where ";
			strSql+=	string.Format(" 员工姓名='{0}'",((String[])Session["Selection"])[1].ToString().Replace("'", "''") );
			DBZenberia dbhx=new DBZenberia();
			dbhx.ExecuteSelectCommand(strSql,"基础信息_员工编号");
			Table=dbhx.theDataSet.Tables["基础信息_员工编号"];
			string strSqll = "delete from 协同办公_用品采购主表 where  ";
			strSqll +=	string.Format("   采购入库单号='{0}'",((String[])Session["Selection"])[0].ToString().Replace("'", "''") );
			strSqll +=	string.Format(" and 经办人='{0}'",Table.Rows[0][0].ToString().Replace("'", "''"));
			DBZenberia dbhe=new DBZenberia();
			// The delete statement is sent through the same ExecuteSelectCommand call used for
			// queries.
			dbhe.ExecuteSelectCommand(strSqll,"协同办公_用品库存");

		}

		/// <summary>
		/// For each grid item it runs two queries: one maps the account in DTable column 1 to an
		/// employee name for cell 1, shown blank when none is found or the name is null; the other
		/// counts child rows for cell 4. Example: an order with 3 detail lines shows "3", while an
		/// order with none keeps the 1 produced by "明细=1".
		/// </summary>
		private void Edit_DataGridPro()
		{
			for(int i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{
			//显示经办人
			string strSql=" select  员工姓名 from 基础信息_员工编号 where ";
			strSql+=	string.Format(" 用户帐号='{0}'",DTable.Rows[i][1].ToString().Replace("'", "''") );
			DBZenberia dbhx=new DBZenberia();
			dbhx.ExecuteSelectCommand(strSql,"基础信息_员工编号");
			Table=dbhx.theDataSet.Tables["基础信息_员工编号"];
			if(this.Table.Rows.Count<1 || this.Table.Rows[0][0]==System.DBNull.Value )
				DataGridPro1.theDataGrid.Items[i].Cells[1].Text="";
			else
				DataGridPro1.theDataGrid.Items[i].Cells[1].Text=this.Table.Rows[0][0].ToString();
			//是否明细
			strSql="select count(协同办公_用品采购子表.采购入库单号) from  协同办公_用品采购主表, 协同办公_用品采购子表";
			strSql+=" where 协同办公_用品采购子表.采购入库单号=协同办公_用品采购主表.采购入库单号";
			strSql+=string.Format(" and 协同办公_用品采购主表.采购入库单号='{0}'",this.DTable.Rows[i][0].ToString().Replace("'", "''") );
			DBZenberia dbhe=new DBZenberia();
			dbhe.ExecuteSelectCommand(strSql,"协同办公_用品采购主表");
			this.TableC=dbhe.theDataSet.Tables["协同办公_用品采购主表"];
			// When the count is 0 the cell is left as bound, so "1" can mean either one line or
			// none.
			if(this.TableC.Rows.Count>0 && Convert.ToInt32(this.TableC.Rows[0][0])>0)
				DataGridPro1.theDataGrid.Items[i].Cells[4].Text=this.TableC.Rows[0][0].ToString();

			}
		}
		/// <summary>
		/// Builds "select 采购入库单号 as 采购单,经办人,备注说明,登记日期,明细=1 from 协同办公_用品采购主表", binds it, keeps it in
		/// DTable and rewrites the handler and detail cells.
		/// </summary>
		private void ShowAll()
		{
			//获取显示列的名称
			strShowFields = new string[5];
			strShowFields[0] = "采购入库单号 as 采购单";
			strShowFields[1] = "经办人";
			strShowFields[2] = "备注说明";
			strShowFields[3] = "登记日期";
			strShowFields[4] = "明细=1";
			
			string strSql="select  " +strShowFields[0];
			// GetUpperBound(0) is 4 for the five-element array, so indices 1 to 4 are appended,
			// each after a comma.
			for (int  i =1;i<= strShowFields.GetUpperBound(0);i++)
			{strSql=strSql+","+strShowFields[i];}
			strSql=strSql+"  from  协同办公_用品采购主表  ";
			DBZenberia dbhx=new DBZenberia();
			dbhx.ExecuteSelectCommand(strSql,"协同办公_用品类别");
			// Binding must come before Edit_DataGridPro, because a later DataBind would replace
			// the rewritten cell text.
			this.ShowDataGrid(dbhx.theDataSet.Tables["协同办公_用品类别"]  );
			this.DTable= dbhx.theDataSet.Tables["协同办公_用品类别"]  ;
			
			this.Edit_DataGridPro();
		}


		/// <summary>
		/// 显示Filter结果
		/// </summary>
	private void ShowFilterResult()
		{
			// Without filter text the grid is left as it is.
			if (Session["EventArg"] == null)
				return;
			//获取显示列的名称
			strShowFields = new string[5];
			strShowFields[0] = "采购入库单号 as 采购单";
			strShowFields[1] = "经办人";
			strShowFields[2] = "备注说明";
			strShowFields[3] = "登记日期";
			strShowFields[4] = "明细=1";
			
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			myCommand.CommandText="select "+ strShowFields[0] ;
			for (int  i =1;i<= strShowFields.GetUpperBound(0);i++)
				myCommand.CommandText = myCommand.CommandText + "," + strShowFields[i];
	
			myCommand.CommandText+=" from  协同办公_用品采购主表 ";
			// The where clause comes from DBUtil.ParameterizeFilter applied to the session text
			// and this command.
			myCommand.CommandText = myCommand.CommandText + " where  " + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),myCommand);
			string strSql=myCommand.CommandText;
			sqlConnection1.Open();
			SqlDataReader myReader;
			try
			{
				myReader = myCommand.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this, "筛选字符串格式错误！");
				return;
			}
			// The same SQL runs a second time through DBZenberia because the reader can be
			// consumed only once, while Edit_DataGridPro needs DTable rows by index.
			DBZenberia dbhx=new DBZenberia();
			// The return value is ignored here; the call is made on dbhx's own select command
			// before the same SQL text runs through dbhx.
			DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),dbhx.theSqlSelectCommand);
			dbhx.ExecuteSelectCommand(strSql,"销售订单_地区商品");
			DTable= dbhx.theDataSet.Tables["销售订单_地区商品"]  ;
			this.ShowDataGrid(myReader);
			myReader.Close();
			// Cleared so that a later Filter event without new text returns early.
			Session["EventArg"] = null;
			sqlConnection1.Close();
			this.Edit_DataGridPro();
		}


		/// <summary>
		/// 显示Search结果
		/// </summary>
		private void ShowSearchResult()
		{
			if (Session["EventArg"] == null)
				return;
			//获取显示列的名称
			strShowFields = new string[5];
			strShowFields[0] = "采购入库单号 as 采购单";
			strShowFields[1] = "经办人";
			strShowFields[2] = "备注说明";
			strShowFields[3] = "登记日期";
			strShowFields[4] = "明细=1";
			
			System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand();  
			myCommand.Connection = sqlConnection1;
			myCommand.CommandText="select "+ strShowFields[0] ;
			for (int  i =1;i<= strShowFields.GetUpperBound(0);i++)
				myCommand.CommandText = myCommand.CommandText + "," + strShowFields[i];
			myCommand.CommandText+=" from  协同办公_用品采购主表";
			
			// Single quotes are doubled, so a term such as O'B becomes O''B; the term is then
			// matched with LIKE '%…%' against five columns joined by OR.
			string strSearch = Session["EventArg"].ToString().Replace("'", "''");
			myCommand.CommandText+=" where ( ";
			myCommand.CommandText = myCommand.CommandText + "协同办公_用品采购主表.采购入库单号 like '%" + strSearch + "%' or ";
			myCommand.CommandText = myCommand.CommandText + "经办人 like '%" + strSearch + "%' or ";
			myCommand.CommandText = myCommand.CommandText + "备注说明 like '%" + strSearch + "%' or ";
			myCommand.CommandText = myCommand.CommandText + "登记日期 like '%" + strSearch + "%' or ";
			myCommand.CommandText = myCommand.CommandText + "明细 like '%" + strSearch + "%' ) ";
		

			string strSql=myCommand.CommandText;
			sqlConnection1.Open();
			SqlDataReader myReader;
			try
			{
				myReader = myCommand.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this, "搜索字符串格式错误！");
				return;
			}
			DBZenberia dbhx=new DBZenberia();
			dbhx.ExecuteSelectCommand(strSql,"销售订单_地区商品");
			// As in the filter path, DTable gets a separate copy of the rows for Edit_DataGridPro.
			DTable= dbhx.theDataSet.Tables["销售订单_地区商品"]  ;
			
			this.ShowDataGrid(myReader);
			myReader.Close();
			sqlConnection1.Close();
			Session["EventArg"] = null;
			this.Edit_DataGridPro();
		}

		/// <summary>
		/// 给控件指定 SqlDataReader 数据源，触发控件的 DataBind() 方法
		/// 筛选 和 查询 时使用
		/// </summary>
		/// <param name="dreader">SqlDataReader</param>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			//给控件指定数据源
			DataGridPro1.DataSource = dreader;
			//触发控件的 DataBind() 方法
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// 给控件指定 DataTable 数据源，绑定数据，并设置各单元格居中显示和手形光标
		/// </summary>
		/// <param name="DT"></param>
		private void ShowDataGrid( DataTable DT)
		{
			//给控件指定数据源
			DataGridPro1.DataSource = DT;
			//触发控件的 DataBind() 方法
			DataGridPro1.DataBind();
			//设置数据网格按出现的样式显示
			for (int i=0; i<this.DataGridPro1.theDataGrid.Items.Count; i++)
			{
				// Only the DataTable overload sets centering and the hand cursor, so filter and
				// search results are shown without them.
				for (int j=0; j<this.DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					this.DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("TEXT-ALIGN","center");
					this.DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("CURSOR","hand");
				}
			}
		}

		/// <summary>
		/// DataGridPro控件的双击事件，弹出修改所选采购单的窗口
		/// </summary>

		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			// The double-click path stores four cells, not two; Event=Dbl lets the add page tell
			// this case apart.
			String[] dblSelection = new string[4];
			dblSelection[0] = DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text;
			dblSelection[1] = DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[1].Text;
			dblSelection[2] = DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[2].Text;
			dblSelection[3] = DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[3].Text;

			Session.Add("Selection",dblSelection);

			JSUtil.OpenDialog(this,"work_main_purchase_manage_add.aspx?Event=Dbl", 465,320);
		}
		/// <summary>
		/// DataGridPro控件的SelectedIndexChanged事件，根据是否有选中行刷新顶部框架
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// With no selected row the Selection entry is cleared and the top frame's form is
			// submitted without a URL; otherwise the form goes to work_top.aspx with
			// Event=pmanage.
			int nSelectedRow = DataGridPro1.GetFirstSelectedItemIndex();

			if(nSelectedRow == -1)
			{
				Session["Selection"] = null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].work_top");
			}
			else
			{
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].work_top", "work_top.aspx?Event=pmanage");
			}
		}
/// <summary>
/// 初始化窗体:Init事件
/// </summary>
/// <param name="e"></param>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so the Init handler is registered
			// before the Init event is raised.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.work_main_purchase_manage_Init);

		}

		/// <summary>
		/// 动态设置页面
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void work_main_purchase_manage_Init(object sender, System.EventArgs e)
		{
			// Runs on every request, so the five bound columns are rebuilt each time before
			// Page_Load binds data.
			this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			
			// Five widths, one for each of the five columns added below.
			DataGridPro1.szColumnsWidth = "100,100,100,100,100";
			DataGridPro1.bAllowMultiSelection = false;
			strShowFields= new string[5];
			strShowFields[0] = "采购单";
			strShowFields[1] = "经办人";
			strShowFields[2] = "备注说明";
			strShowFields[3] = "登记日期";
			strShowFields[4] = "明细";
			
			BoundColumn bc;
			for (int i=0;i<= this.strShowFields.GetUpperBound(0);i++)
			{
				bc = new BoundColumn();
				bc.HeaderText = strShowFields[i];
				// DataField uses the header name, so the select lists must yield these exact
				// names: 采购单 comes from the alias and 明细 from "明细=1".
				bc.DataField = strShowFields[i];
				this.DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}
	}
}
