/*
 * Lists the current user's pending requests for one category in a grid and turns query-string
 * commands into reloads, deletes, filters, searches or edit dialogs. The category lives in
 * ViewState["用品名称"], set from D_Bird or from a category-named Event. Grid clicks and commands pass
 * the chosen request number on through Session["Selection"]. The filter and search text arrives in
 * Session["EventArg"], and the user account in Session["uid"]. bus_Init runs during Init and
 * builds the grid columns before Page_Load binds any data.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;


namespace brametra.Office.assistant
{
	/// <summary>
	/// bus 的摘要说明。
	/// </summary>
	public class bus : System.Web.UI.Page
	{
		/// <summary>
		/// Cells are read by position, so index 0 is 申请单号, 2 is 填报人 and 4 is 申请部门, in the order
		/// bus_Init adds the columns.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Used only by the filter and search readers, each of which opens it and closes it on both
		/// its success and its error path.
		/// </summary>
		protected SqlConnection  sqlConnection1= new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Holds the plain column names in bus_Init and the select expressions in the query
		/// builders. Each alias after "as" must equal a bound column's DataField, or binding cannot
		/// find the field.
		/// </summary>
		protected String[] strShowFields;
		/// <summary>
		/// Scratch table that Edit_DataGridPro overwrites for each lookup and that filter and
		/// search also overwrite.
		/// </summary>
		protected System.Data.DataTable DTable=new DataTable();

		/// <summary>
		/// Event handlers are attached on every load, because delegate subscriptions do not carry
		/// over between requests.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(SwitchCaseTables.Bus == null)
			{
				//初始化哈希表;
      
				Hashtable ht=new Hashtable(28,0.5f);
				// Maps each category name or command name to its case number in the switch below.
				// The table is built once and cached in SwitchCaseTables.Bus for later requests,
				// so a new event needs both a key here and a matching case.
				ht.Add("用车",0);
				ht.Add("车辆维修",1);
				ht.Add("办公用品领用",2);
				ht.Add("办公用品采购",3);
				ht.Add("用款",4);
				ht.Add("报销",5);
				ht.Add("会议室",6);
				ht.Add("公务接待",7);
				ht.Add("文档发布",8);
				ht.Add("delete",9);
				ht.Add("Filter",10);
				ht.Add("Search",11);
				ht.Add("ShowAll",12);
				ht.Add("btnEdit",13);
				SwitchCaseTables.Bus=ht;
			}

			//注册DataGridPro内置事件处理方法
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			// Both grid events are wired before the Event dispatch below, which reads the grid's
			// selection.
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			//判断进入页面之前所打开的是哪个子菜单
			if(Request.QueryString["D_Bird"] != null)
			{
				// An empty D_Bird leaves the category unchanged but still sets the form action.
				if(Request.QueryString["D_Bird"].ToString() != "")
				{
                    //取用品名称或类别名
					ViewState["用品名称"] = Request.QueryString["D_Bird"].ToString();
				}
				//设置表单提交地址
				JSUtil.ExecuteBlock(this, "bus.action='bus.aspx'");
			}

			// On a first load with no D_Bird, ViewState holds no category, so Convert.ToString in
			// ShowAll yields "" and the query matches 类别名称=''.
			if(!this.Page.IsPostBack)
			{

				//刷新表单
				ShowAll();
			}

			// Event names the command, and a name missing from the table maps to -1 and reaches
			// default. For example, Event=Search looks up 11 and runs ShowSearchResult.
			if(Request.QueryString["Event"]!=null)
			{
				string strEvent = Request.QueryString["Event"].ToString();
				switch(SwitchCaseTables.Bus[strEvent]==null?-1:(int)SwitchCaseTables.Bus[strEvent])
				{
					// Cases 0 to 8 store the event text itself as the category, so the Event value
					// must equal a 类别名称 row in the category table.
					case 0://用车
						ViewState["用品名称"] = (Request.QueryString["Event"]).ToString();
						ShowAll();
						break;
					case 1://车辆维修
						ViewState["用品名称"] = (Request.QueryString["Event"]).ToString();	
						ShowAll();
						break;
					case 2://办公用品领用
						ViewState["用品名称"] = (Request.QueryString["Event"]).ToString();	
						ShowAll();
						break;
					case 3://办公用品采购
						ViewState["用品名称"] = (Request.QueryString["Event"]).ToString();	
						ShowAll();
						break;
					case 4://用款
						ViewState["用品名称"] = (Request.QueryString["Event"]).ToString();	
						ShowAll();
						break;
					case 5://报销
						ViewState["用品名称"] = (Request.QueryString["Event"]).ToString();	
						ShowAll();
						break;
					case 6://会议室
						ViewState["用品名称"] = (Request.QueryString["Event"]).ToString();	
						ShowAll();
						break;
					case 7://公务接待
						ViewState["用品名称"] = (Request.QueryString["Event"]).ToString();	
						ShowAll();
						break;
					case 8://文档发布
						ViewState["用品名称"] = (Request.QueryString["Event"]).ToString();	
						ShowAll();
						break;
					case 9://Delete
						// Returning here also skips the form-action script at the end of the
						// block.
						if(DataGridPro1.SelectedItemCount < 1)	//检查是否有选定项
						{
							JSUtil.Alert(this,"请选中记录");
							return;
						}
						//整理Session["Selection"]作为删除数据的依据
						String[] strFlag1 = new String[1];
						// The request number is wrapped in a one-element array because DeleteAll
						// reads Session["Selection"] as String[].
						strFlag1[0] = ((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()]).Cells[0].Text;  //申请单号
						Session.Add("Selection",strFlag1);
						// The list is refreshed after deleting so the removed request disappears.
						DeleteAll();
						ShowAll();	//刷新表单
						break;
					case 10://Filter
						// The filter text comes from Session["EventArg"], which must be set before
						// this request.
						ShowFilterResult();
						break;
					case 11://Search
						ShowSearchResult();
						break;
					case 12://ShowAll
						ShowAll();
						break;
					case 13://btnEdit
                        // Unlike delete, edit stores the request number as a plain string.
                        if(DataGridPro1.SelectedItemCount < 1)
						{
							JSUtil.Alert(this,"请选中记录");
							return;
						}
						string strFsshji = "";
						strFsshji = ((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()]).Cells[0].Text;
						Session.Add("Selection",strFsshji);

						// Only five categories open an edit dialog, and other categories do
						// nothing here. The last two arguments name the bus form in the main frame
						// and a bus.aspx URL that reselects the same category.
						if(ViewState["用品名称"].ToString()=="用车")
						{
							JSUtil.OpenDialog(this, "bus_frame_dialog.aspx?Event=btnEdit", 380, 340, "parent.frames[\"frame_main\"].bus", "bus.aspx?Event=用车");
						}
						else if(ViewState["用品名称"].ToString()=="办公用品领用")
						{
							JSUtil.OpenDialog(this, "application_neckthings.aspx?Event=btnEdit" , 400, 410, "parent.frames[\"frame_main\"].bus", "bus.aspx?Event=办公用品领用");
						}
						else if(ViewState["用品名称"].ToString()=="办公用品采购")
						{
							JSUtil.OpenDialog(this, "application_stock.aspx?Event=btnEdit" , 400, 410 , "parent.frames[\"frame_main\"].bus", "bus.aspx?Event=办公用品采购");
						}
						else if(ViewState["用品名称"].ToString()=="车辆维修")
						{
							JSUtil.OpenDialog(this, "application_maintain_dialog.aspx?Event=btnEdit" , 380, 380 , "parent.frames[\"frame_main\"].bus", "bus.aspx?Event=车辆维修");
						}
						else if(ViewState["用品名称"].ToString()=="会议室")
						{
							JSUtil.OpenDialog(this, "application_btnboardroom_dialog.aspx?Event=btnEdit", 400, 320, "parent.frames[\"frame_main\"].bus", "bus.aspx?Event=会议室");
						}
						
						break;

					default:
						break;   
				}
				//设置表单提交地址
				JSUtil.ExecuteBlock(this, "bus.action='bus.aspx'");
                
			}

		}

		#region 删除

		/// <summary>
		/// Removes every row carrying the selected 申请序号 from each related table in turn, one
		/// DBZenberia call per table. Session["Selection"] must hold a String[] whose first element
		/// is the request number.
		/// </summary>
		private void DeleteAll()
		{
			String strCmd, strCmd1;
			//申请单号传过来,删除各相关表中的记录
			strCmd = string.Format(" delete from 协同办公_审批建立 where 申请序号='{0}'", ((String[])Session["Selection"])[0].ToString() );
			DBZenberia dmlis1 = new DBZenberia();
			dmlis1.ExecuteSelectCommand(strCmd,"协同办公_用品类别");

			strCmd = string.Format(" delete from 协同办公_事务申请 where 申请序号='{0}'", ((String[])Session["Selection"])[0].ToString() );
			DBZenberia dmlis2 = new DBZenberia();
			dmlis2.ExecuteSelectCommand(strCmd,"协同办公_事务申请");

			strCmd = string.Format(" delete from 协同办公_用车申请 where 申请序号='{0}'", ((String[])Session["Selection"])[0].ToString() );
			DBZenberia dmli = new DBZenberia();
			dmli.ExecuteSelectCommand(strCmd,"协同办公_用品类别");
            
			strCmd = string.Format(" delete from 协同办公_申请附件 where 申请序号='{0}'", ((String[])Session["Selection"])[0].ToString() );
			DBZenberia dmlis = new DBZenberia();
			dmlis.ExecuteSelectCommand(strCmd,"协同办公_用品类别");

			strCmd = string.Format(" delete from 协同办公_会议室预定 where 申请序号='{0}'", ((String[])Session["Selection"])[0].ToString() );
			DBZenberia dmlis3 =new DBZenberia();
			dmlis.ExecuteSelectCommand(strCmd,"协同办公_用品申请");
			
			strCmd = string.Format(" delete from 协同办公_用品申请 where 申请序号='{0}'", ((String[])Session["Selection"])[0].ToString() );
			DBZenberia dmlis4 =new DBZenberia();
			dmlis.ExecuteSelectCommand(strCmd,"协同办公_用品申请");

			strCmd1 = string.Format(" delete from 协同办公_车辆维修申请 where 申请序号='{0}'", ((String[])Session["Selection"])[0].ToString() );
			DBZenberia dmlis5 =new DBZenberia();
			dmli.ExecuteSelectCommand(strCmd1,"协同办公_用品类别");

			strCmd = string.Format(" delete from 协同办公_采购申请明细表 where 申请序号='{0}'", ((String[])Session["Selection"])[0].ToString() );
			DBZenberia dmlis6 =new DBZenberia();
			dmli.ExecuteSelectCommand(strCmd,"协同办公_用品类别");
            
		}

		#endregion

		/// <summary>
		/// Selects distinct pending requests (审批否='0' and 登记否 not 'Y') in the current category
		/// where the user in Session["uid"] is the filler or the applicant, joining the request
		/// table to the category table.
		/// </summary>
		private void ShowAll()
		{
			//取一张表所有字段名
			strShowFields =new String[6];
			strShowFields[0]="申请序号 as 申请单号";
			strShowFields[1]="类别名称 as 申请类别";
			strShowFields[2]="填报人";
			strShowFields[3]="申请时间";
			strShowFields[4]="申请部门";
			strShowFields[5]="审批否 as 审批情况";

			string strCmd;
			// The loop yields "select distinct 申请序号 as 申请单号,类别名称 as 申请类别,填报人,申请时间,申请部门,审批否 as
			// 审批情况".
			strCmd="select distinct " + strShowFields[0];
			for(int iCol=1;iCol<=strShowFields.GetUpperBound(0);iCol++)
			{	
				strCmd=strCmd+","+strShowFields[iCol];
			}
			strCmd = strCmd + "  from  " + "协同办公_事务申请,协同办公_事务类别 ";
			// {0} appears twice, so the single uid fills both the filler and the applicant tests.
			strCmd = strCmd + string.Format(@"where (填报人='{0}' or 申请人='{0}')", Session["uid"].ToString(),Session["uid"].ToString());
			strCmd = strCmd + " and 协同办公_事务申请.类别=协同办公_事务类别.类别编号  ";
			// Doubling quotes keeps a category such as O'x inside the literal as 'O''x'.
			strCmd = strCmd + string.Format(" and 类别名称='{0}'",Convert.ToString(ViewState["用品名称"]).Replace("'","''"));
			strCmd = strCmd + "  and 审批否 ='0' and 登记否<>'Y'";
			DBZenberia db=new DBZenberia();
			
			db.ExecuteSelectCommand(strCmd,"协同办公_用品类别");

			// The result is read back from theDataSet under the same table name passed to
			// ExecuteSelectCommand.
			ShowDataGrid(db.theDataSet.Tables["协同办公_用品类别"]);
			// Must follow binding, because it rewrites the cells already in the grid.
			Edit_DataGridPro();
		}

		/// <summary>
		/// For each row, looks up the account in cell 2 to get the employee name and department
		/// number. It writes the name into cell 2 and the department name into cell 4, costing two
		/// queries per row. Each account needs an employee row and each department a department
		/// row, or Rows[0] throws.
		/// </summary>
		private void Edit_DataGridPro()
		{

			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				string  strCmd;
				strCmd= " select 员工姓名,部门编号 from 基础信息_员工编号 ";
				strCmd = strCmd + string.Format(" where 用户帐号 ='{0}'",((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text.Replace("'","''"));
				DBZenberia dj=new DBZenberia();
				dj.ExecuteSelectCommand(strCmd,"基础信息_员工编号");
				DTable = dj.theDataSet.Tables["基础信息_员工编号"];
				((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text=DTable.Rows[0][0].ToString();
				
				strCmd= " select 部门名称 from 基础信息_部门编号 ";
				strCmd = strCmd + string.Format(" where 部门编号='{0}'",DTable.Rows[0][1].ToString());
				DBZenberia sk=new DBZenberia();
				sk.ExecuteSelectCommand(strCmd,"基础信息_员工编号");
				DTable = sk.theDataSet.Tables["基础信息_员工编号"];
				((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[4].Text=DTable.Rows[0][0].ToString();

			}

		}
		#region 筛选过滤

		/// <summary>
		/// Builds the same pending-request query without distinct and adds the filter expression
		/// from Session["EventArg"]. That expression passes through DBUtil.ParameterizeFilter,
		/// which is given cmd itself.
		/// </summary>
		private void ShowFilterResult()
		{
			//取一张表所有字段名
			strShowFields =new String[6];
			strShowFields[0]="申请序号 as 申请单号";
			strShowFields[1]="类别名称 as 申请类别";
			strShowFields[2]="填报人";
			strShowFields[3]="申请时间";
			strShowFields[4]="申请部门";
			strShowFields[5]="审批否 as 审批情况";

			SqlCommand cmd =new SqlCommand();
			cmd.Connection = sqlConnection1;
			cmd.CommandText="select " + strShowFields[0];
			
			for(int iCol=1;iCol<=strShowFields.GetUpperBound(0);iCol++)
			{	
				cmd.CommandText=cmd.CommandText+","+strShowFields[iCol];
			}
			cmd.CommandText = cmd.CommandText + "  from  " + "协同办公_事务申请,协同办公_事务类别 ";

			cmd.CommandText = cmd.CommandText + string.Format(@"where (填报人='{0}' or 申请人='{0}')", Session["uid"].ToString(),Session["uid"].ToString());
			cmd.CommandText = cmd.CommandText + " and 协同办公_事务申请.类别=协同办公_事务类别.类别编号  ";
			cmd.CommandText = cmd.CommandText + string.Format(" and 类别名称='{0}'",ViewState["用品名称"].ToString().Replace("'","''"));
			cmd.CommandText = cmd.CommandText + "  and 审批否 ='0' and 登记否<>'Y' ";
			// The parentheses keep the filter expression as a single condition joined by "and" to
			// the fixed conditions before it.
			cmd.CommandText = cmd.CommandText + " and   (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),cmd) + ")";

			// The finished text is kept so the same query can also run through DBZenberia into
			// DTable.
			string strCmdFind = cmd.CommandText;
            sqlConnection1.Open();
			SqlDataReader dreader;
			try
			{
				// A malformed filter fails here. The catch closes the connection, alerts and
				// returns, leaving Session["EventArg"] in place.
				dreader=cmd.ExecuteReader();
			}
			catch
			{
				sqlConnection1.Close();
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}
			DBZenberia dmli =new DBZenberia();
			DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), dmli.theSqlSelectCommand);
			dmli.ExecuteSelectCommand(strCmdFind,"销售订单_地区商品");
			DTable = dmli.theDataSet.Tables["销售订单_地区商品"];
			
			// The reader must stay open until DataBind has read it, so Close comes after binding.
			ShowDataGrid(dreader);
			dreader.Close();
			// Cleared only on success, so the next command does not reuse this filter.
			Session["EventArg"]=null;

			sqlConnection1.Close();
			// Runs after the connection closes, since it issues its own DBZenberia queries.
			Edit_DataGridPro();
		}

		#endregion

		#region 搜索

		/// <summary>
		/// Matches the search text as a substring of any of the six listed columns, on top of the
		/// same pending-request conditions.
		/// </summary>
		private void ShowSearchResult()
		{
			//取一张表所有字段名
			strShowFields =new String[6];
			strShowFields[0]="申请序号 as 申请单号";
			strShowFields[1]="类别名称 as 申请类别";
			strShowFields[2]="填报人";
			strShowFields[3]="申请时间";
			strShowFields[4]="申请部门";
			strShowFields[5]="审批否 as 审批情况";

			// Quotes are doubled before the text is spliced into the LIKE patterns.
			// Session["EventArg"] must be non-null, or ToString throws.
			string strSearch = Session["EventArg"].ToString().Replace("'","''");

			SqlCommand cmd =new SqlCommand();
			cmd.Connection = sqlConnection1;
			cmd.CommandText="select " + strShowFields[0];
			
			for(int iCol=1;iCol<=strShowFields.GetUpperBound(0);iCol++)
			{	
				cmd.CommandText=cmd.CommandText+","+strShowFields[iCol];
			}
			cmd.CommandText = cmd.CommandText + "  from  " + "协同办公_事务申请,协同办公_事务类别 ";
			cmd.CommandText = cmd.CommandText + string.Format(@"where (填报人='{0}' or 申请人='{0}')", Session["uid"].ToString(),Session["uid"].ToString());
			cmd.CommandText = cmd.CommandText + " and 协同办公_事务申请.类别=协同办公_事务类别.类别编号  ";
			cmd.CommandText = cmd.CommandText + string.Format(" and 类别名称='{0}'",ViewState["用品名称"].ToString().Replace("'","''"));
			cmd.CommandText = cmd.CommandText + "  and 审批否 ='0' and 登记否<>'Y' ";
			// The WHERE clause uses raw column names, because aliases are not visible there. For
			// example, the text "12" gives 申请序号 like '%12%' or 类别名称 like '%12%' and so on.
			cmd.CommandText = cmd.CommandText + " and ( 申请序号 like '%" + strSearch +"%' or ";
			cmd.CommandText = cmd.CommandText + " 类别名称 like '%" + strSearch +"%' or ";
			cmd.CommandText = cmd.CommandText + " 填报人 like '%" + strSearch +"%' or ";
			cmd.CommandText = cmd.CommandText + " 申请时间 like '%" + strSearch +"%' or ";
			cmd.CommandText = cmd.CommandText + " 申请部门 like '%" + strSearch +"%' or ";
			cmd.CommandText = cmd.CommandText + "审批否 like '%" + strSearch +"%' )";

			string strCmdFind = cmd.CommandText;
			sqlConnection1.Open();
			SqlDataReader dreader;
			try
			{
				dreader=cmd.ExecuteReader();
			}
			catch
			{
				sqlConnection1.Close();
				JSUtil.Alert(this,"搜索字符串格式错误！");
				return;
			}
			DBZenberia dmli =new DBZenberia();
			dmli.ExecuteSelectCommand(strCmdFind,"销售订单_地区商品");
			DTable = dmli.theDataSet.Tables["销售订单_地区商品"];
			
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
			Session["EventArg"]=null;
			Edit_DataGridPro();
		}

		#endregion
		/// <summary>
		/// The reader overload only binds, so filter and search results get none of the cell
		/// styling below.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{	
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();	
		}
		/// <summary>
		/// Only ShowAll uses this overload, which centres each cell and sets a hand cursor after
		/// binding.
		/// </summary>
		private void ShowDataGrid(System.Data.DataTable  DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
			for(int i=0;i <DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
				    ((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Style.Add("TEXT-ALIGN","center");
					((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[j].Style.Add("CURSOR","hand");
				}
			}
		}
		#region DataGridPro内置控件事件处理：在这里进行DataGridPro内的事件处理软件开发

		/// <summary>
		/// With no selection, clears Session["Selection"] and submits the top frame with no event.
		/// Otherwise it stores cells 0 to 3 of the first selected row as a four-element array and
		/// submits the top frame with an event chosen by category.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			//单击选择时切换工具栏上排按钮。
			string[] strTemp = new string[4];
			int iMySelectedItemIndex = DataGridPro1.GetFirstSelectedItemIndex();
			if(iMySelectedItemIndex == -1)
			{
				Session["Selection"] = null;
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].application_top");
				return;
			}
			strTemp[0] = ((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[iMySelectedItemIndex]).Cells[0].Text;  //申请单号
			strTemp[1] = ((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[iMySelectedItemIndex]).Cells[1].Text;  //申请类别
			strTemp[2] = ((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[iMySelectedItemIndex]).Cells[2].Text;  //填报人
			strTemp[3] = ((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[iMySelectedItemIndex]).Cells[3].Text;  //申请时间
			Session.Add("Selection",strTemp);


			if(ViewState["用品名称"].ToString()=="用车")
			{
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].application_top", "application_top.aspx?Event=bus");
				return;
			}
			else if(ViewState["用品名称"].ToString()=="办公用品领用")
			{
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].application_top", "application_top.aspx?Event=neckthings");
				return;
			}
			else if(ViewState["用品名称"].ToString()=="办公用品采购")
			{
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].application_top", "application_top.aspx?Event=stock");
				return;
			}
			else if(ViewState["用品名称"].ToString()=="车辆维修")
			{
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].application_top", "application_top.aspx?Event=maintain");
				return;
			}
			else if(ViewState["用品名称"].ToString()=="会议室")
			{
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].application_top", "application_top.aspx?Event=btnboardroom");
			}
		}

		/// <summary>
		/// Uses the double-clicked row index rather than the selection, stores that row's request
		/// number as a string, and opens the category's detail dialog with Event=DBC.
		/// </summary>
		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex )
		{
			//双击时弹出业务明细窗口
			string strFsshji = "";
			strFsshji = ((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[0].Text;
			Session.Add("Selection",strFsshji);

			if(ViewState["用品名称"].ToString()=="用车")
			{
				JSUtil.OpenDialog(this, "bus_frame.aspx?Event=DBC", 380, 340);
			}
			else if(ViewState["用品名称"].ToString()=="办公用品领用")
			{
				JSUtil.OpenDialog(this, "application_neckthings.aspx?Event=DBC", 400, 410);
			}
			else if(ViewState["用品名称"].ToString()=="车辆维修")
			{
				JSUtil.OpenDialog(this, "application_maintain_dialog.aspx?Event=DBC", 380, 380);
			}
			else if(ViewState["用品名称"].ToString()=="办公用品采购")
			{
				JSUtil.OpenDialog(this, "application_stock.aspx?Event=DBC", 400, 410);
			}
			else if(ViewState["用品名称"].ToString()=="会议室")
			{
				JSUtil.OpenDialog(this, "application_btnboardroom_dialog.aspx?Event=DBC", 400, 320);
			}
		}
		#endregion////////////////////////////////

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit so that bus_Init is already attached when
		/// the Init event is raised.
		/// </summary>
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
			this.Init += new System.EventHandler(this.bus_Init);
		}
		#endregion

		/// <summary>
		/// The six widths in szColumnsWidth pair one-to-one with the six columns added below.
		/// </summary>
		private void bus_Init(object sender, System.EventArgs e)
		{
			//设置列表样式
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth= "100,100,100,100,100,100";

			strShowFields =new String[6];
			strShowFields[0]="申请单号";
			strShowFields[1]="申请类别";
			strShowFields[2]="填报人";
			strShowFields[3]="申请时间";
			strShowFields[4]="申请部门";
			strShowFields[5]="审批情况";
			// GetUpperBound(0) is 5, so iCol runs from 0 to 5. Each DataField equals an alias in
			// the query builders' select lists.
			for(int iCol=0;iCol<=strShowFields.GetUpperBound(0);iCol++)
			{
				BoundColumn mybc= new BoundColumn();
				mybc.HeaderText = strShowFields[iCol];
				mybc.DataField = strShowFields[iCol];
				DataGridPro1.theDataGrid.Columns.Add(mybc);
			}
		}

	}
}
