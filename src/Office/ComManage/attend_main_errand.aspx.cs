/*
 * Lists attendance records of type '3' in a DataGridPro and handles delete, filter, search and
 * show-all requests that arrive through the Event query string. Each listing also fills DTable
 * with the same SQL, and Edit_DataGridPro then reads that table by row index to rewrite the status
 * column. The selection handler puts the chosen row's cell texts into Session["Selection"] and
 * submits the top frame. DeleteAll later reads those texts back to find the record to remove. Grid
 * columns are built in the Init handler and bound by alias.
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
namespace brametra.Office.ComManage
{
	public class attend_main_errand : System.Web.UI.Page
	{
		/// <summary>
		/// Holds the latest query result. Edit_DataGridPro indexes it by grid item, so it must be
		/// filled from the same query that feeds the grid.
		/// </summary>
		protected System.Data.DataTable DTable = new System.Data.DataTable();
		/// <summary>
		/// Reused for two purposes: in the Init handler it holds the column aliases used as
		/// DataField, and in the query methods it holds select expressions whose "as" names must
		/// match those aliases.
		/// </summary>
		protected string[] strShowFields;
		/// <summary>
		/// Used only by the filter and search reader paths, each of which opens and closes it.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1; 
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The page object is created anew on every request, so the selection handler has to be
			// attached on every load.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			if(!IsPostBack)
			{
				ShowAll();
			}
			// Checked on postbacks as well as on the first request, so a posted form that still
			// carries Event in its URL runs the action again.
			if(Request.QueryString["Event"]!=null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "delete":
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
				}
				// The script given to JSUtil.ExecuteBlock points the form at the page URL without
				// a query string, so the next postback does not repeat the Event.
				JSUtil.ExecuteBlock(this,"attend_main_errand.action='attend_main_errand.aspx'");
			}
		}
		/// <summary>
		/// Doubles single quotes so a value stays inside its '...' literal: O'Neil becomes O''Neil.
		/// A null value is returned unchanged.
		/// </summary>
		private static string EscapeSql(string value)
		{
			return value==null ? value : value.Replace("'","''");
		}
		/// <summary>
		/// Matches the five display texts stored in Session["Selection"] against type-3 records
		/// whose 状态 is '2'. If nothing matches, it alerts and returns. Otherwise it deletes the
		/// record with the first matching 顺序编号.
		/// </summary>
		private void DeleteAll()
		{
			string strSql="";
			strSql=" select distinct 顺序编号 ";
			strSql+="  from  基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_考勤登记 ";
			strSql+=" where 基础信息_员工编号.用户帐号=协同办公_考勤登记.用户帐号 ";
			strSql+=" and 协同办公_考勤登记.考勤登记类型='3'";
			strSql+=string.Format(" and  基础信息_部门编号.部门名称='{0}'",EscapeSql(((string[])Session["Selection"])[0].ToString()));
			strSql+=string.Format(" and  基础信息_员工编号.员工姓名='{0}'",EscapeSql(((string[])Session["Selection"])[1].ToString()));
			strSql+=string.Format(" and  协同办公_考勤登记.处理事宜='{0}'",EscapeSql(((string[])Session["Selection"])[2].ToString()));
			strSql+=string.Format(" and  协同办公_考勤登记.开始日期='{0}'",EscapeSql(((string[])Session["Selection"])[3].ToString()));
			strSql+=string.Format(" and  协同办公_考勤登记.结束日期='{0}'",EscapeSql(((string[])Session["Selection"])[4].ToString()));
			strSql+="and 协同办公_考勤登记.状态='2'";
			DBZenberia dbZenberia=new DBZenberia();
			dbZenberia.ExecuteSelectCommand(strSql,"销售订单_地区商品");
			DTable=((DataSet)dbZenberia.theDataSet).Tables["销售订单_地区商品"];
			if(DTable.Rows.Count<1)
			{
				JSUtil.Alert(this,"此记录不能删除");
				return;
			}
			strSql="delete from 协同办公_考勤登记 ";
			// Only the first found 顺序编号 is deleted, even if several records match the same texts.
			strSql+=string.Format(" where 顺序编号='{0}'",EscapeSql(DTable.Rows[0][0].ToString()));
			DBZenberia dbZenberia1=new DBZenberia();
			dbZenberia1.ExecuteSelectCommand(strSql,"销售订单_地区商品");
		}
		/// <summary>
		/// Binds straight from a reader. Unlike the DataTable overload, this one does not center
		/// the cells.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}
		private void ShowFilterResult()
		{
			strShowFields= new string[6];
			strShowFields[0]="基础信息_部门编号.部门名称 as 部门";
			strShowFields[1]="基础信息_员工编号.员工姓名 as 姓名";
			strShowFields[2]="协同办公_考勤登记.处理事宜 as  出差地点";
			strShowFields[3]="协同办公_考勤登记.开始日期 ";
			strShowFields[4]="协同办公_考勤登记.结束日期";
			strShowFields[5]="协同办公_考勤登记.状态";
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
			myCommand.CommandText="select "+strShowFields[0];
			for(int i=1; i<=strShowFields.GetUpperBound(0); i++)
			{
				myCommand.CommandText=myCommand.CommandText+"," + strShowFields[i];
			}
			myCommand.CommandText+=" from  基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_考勤登记   where 基础信息_员工编号.用户帐号=协同办公_考勤登记.用户帐号   ";
			myCommand.CommandText+=" and 协同办公_考勤登记.考勤登记类型='3'";
			// DBUtil.ParameterizeFilter turns the session filter text into a SQL fragment for
			// myCommand. The fragment is wrapped in parentheses and ANDed onto the type-3
			// condition.
			myCommand.CommandText=myCommand.CommandText + "and (" +DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),myCommand)+")";
			// The text is captured after the filter fragment has been added, so the DBZenberia
			// query below runs the same SQL.
			string strSql=myCommand.CommandText;
			sqlConnection1.Open();
			SqlDataReader dreader;
			// If ExecuteReader fails, for example on a malformed filter, the connection is closed
			// and the method returns without binding. In that case Session["EventArg"] is not
			// cleared.
			try
			{
				dreader = myCommand.ExecuteReader();
			}
			catch
			{		
				sqlConnection1.Close();
				JSUtil.Alert(this,"筛选字符串格式错误！");	
				return;
				
			}
			DBZenberia dbZenberia=new DBZenberia();
			// The same filter text is applied to dbZenberia.theSqlSelectCommand and the return
			// value is discarded, before the captured SQL runs there.
			DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),dbZenberia.theSqlSelectCommand);
			dbZenberia.ExecuteSelectCommand(strSql,"销售订单_地区商品");
			DTable=((DataSet)dbZenberia.theDataSet).Tables["销售订单_地区商品"];
			// The grid binds from the reader while DTable comes from the second run of the same
			// SQL.
			ShowDataGrid(dreader);
			dreader.Close();	
			Session["EventArg"]=null;
			sqlConnection1.Close();
			// Must run after binding, because it rewrites cells of the items that the bind
			// created.
			Edit_DataGridPro();
		}
		/// <summary>
		/// Matches the session term as a substring of any displayed column. For example, the term
		/// "Li" finds a row if any department, name, 处理事宜 or status contains "Li".
		/// </summary>
		private void ShowSearchResult()
		{
			
			strShowFields= new string[6];
			strShowFields[0]="基础信息_部门编号.部门名称 as 部门";
			strShowFields[1]="基础信息_员工编号.员工姓名 as 姓名";
			strShowFields[2]="协同办公_考勤登记.处理事宜 as  出差地点";
			strShowFields[3]="协同办公_考勤登记.开始日期 ";
			strShowFields[4]="协同办公_考勤登记.结束日期";
			strShowFields[5]="协同办公_考勤登记.状态";
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
			myCommand.CommandText="select "+strShowFields[0];
			for(int i=1; i<=strShowFields.GetUpperBound(0); i++)
			{
				myCommand.CommandText=myCommand.CommandText+"," + strShowFields[i];
			}
			myCommand.CommandText+=" from  基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_考勤登记   where 基础信息_员工编号.用户帐号=协同办公_考勤登记.用户帐号   ";
			myCommand.CommandText+=" and 协同办公_考勤登记.考勤登记类型='3'";
			myCommand.CommandText+=" and ( ";

			myCommand.CommandText=myCommand.CommandText + "基础信息_部门编号.部门名称 like '%"+EscapeSql(Session["EventArg"].ToString())+"%' or ";

			myCommand.CommandText=myCommand.CommandText + "基础信息_员工编号.员工姓名 like '%"+EscapeSql(Session["EventArg"].ToString())+"%' or ";

			myCommand.CommandText=myCommand.CommandText + "协同办公_考勤登记.处理事宜 like '%"+EscapeSql(Session["EventArg"].ToString())+"%' or ";

			// Style 120 renders yyyy-mm-dd hh:mi:ss, which is 19 characters, so part of a date
			// typed in that form can match.
			myCommand.CommandText=myCommand.CommandText + "convert(nvarchar(19),协同办公_考勤登记.开始日期,120) like '%"+EscapeSql(Session["EventArg"].ToString())+"%' or ";

			myCommand.CommandText=myCommand.CommandText + "convert(nvarchar(19),协同办公_考勤登记.结束日期,120) like '%"+EscapeSql(Session["EventArg"].ToString())+"%' or ";

			myCommand.CommandText=myCommand.CommandText + "协同办公_考勤登记.状态 like '%"+EscapeSql(Session["EventArg"].ToString())+"%' )";
			string strSql=myCommand.CommandText;
			sqlConnection1.Open();
			SqlDataReader dreader;
			try
			{
				dreader = myCommand.ExecuteReader();
			}
			catch
			{		
				sqlConnection1.Close();
				JSUtil.Alert(this,"搜索字符串格式错误！");	
				return;
				
			}
			DBZenberia dbZenberia=new DBZenberia();
			dbZenberia.ExecuteSelectCommand(strSql,"销售订单_地区商品");
			DTable=((DataSet)dbZenberia.theDataSet).Tables["销售订单_地区商品"];
			ShowDataGrid(dreader);
			dreader.Close();	
			sqlConnection1.Close();
			Session["EventArg"]=null;

			Edit_DataGridPro();

		}
		/// <summary>
		/// Uses distinct, and binds the DataTable overload, which also centers every cell.
		/// </summary>
		private void ShowAll()
		{
			strShowFields= new string[6];
			strShowFields[0]="基础信息_部门编号.部门名称 as 部门";
			strShowFields[1]="基础信息_员工编号.员工姓名 as 姓名";
			strShowFields[2]="协同办公_考勤登记.处理事宜 as  出差地点";
			strShowFields[3]="协同办公_考勤登记.开始日期 ";
			strShowFields[4]="协同办公_考勤登记.结束日期";
			strShowFields[5]="协同办公_考勤登记.状态";
			string strSql="select distinct "+strShowFields[0];
			for(int i=1; i<=strShowFields.GetUpperBound(0); i++)
			{
				strSql=strSql+"," + strShowFields[i];
			}
			strSql+="  from  基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_考勤登记  ";
			strSql+=" where 基础信息_员工编号.用户帐号=协同办公_考勤登记.用户帐号 ";
			strSql+=" and 协同办公_考勤登记.考勤登记类型='3'";
			DBZenberia dbZenberia=new DBZenberia();
			dbZenberia.ExecuteSelectCommand(strSql,"销售订单_地区商品");
			DTable=((DataSet)dbZenberia.theDataSet).Tables["销售订单_地区商品"];
			ShowDataGrid(((DataSet)dbZenberia.theDataSet).Tables["销售订单_地区商品"]);

			Edit_DataGridPro();
		}
		/// <summary>
		/// Rewrites column 5 for each grid item from DTable.Rows[i][5]: "1" becomes 在外, "2" becomes
		/// 归来, and any other value becomes 无. DTable needs at least as many rows as the grid has
		/// items.
		/// </summary>
		private void Edit_DataGridPro()
		{
			for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
			{
				if (DTable.Rows[i][5].ToString() == "1")
				{
					DataGridPro1.theDataGrid.Items[i].Cells[5].Text = "在外";
				}
				else if (DTable.Rows[i][5].ToString() == "2")
				{
					DataGridPro1.theDataGrid.Items[i].Cells[5].Text = "归来";
				}
				else
				{
					DataGridPro1.theDataGrid.Items[i].Cells[5].Text = "无";
				}
			}
		}

		/// <summary>
		/// Centers every cell of every item after binding.
		/// </summary>
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					DataGridPro1.theDataGrid.Items[i].Cells[j].Style.Add("TEXT-ALIGN","center");
				}
			}
		}
		/// <summary>
		/// The ref grid and selection array are not read; the row comes from
		/// GetFirstSelectedItemIndex. An index of -1 clears Session["Selection"] and submits the
		/// top frame with no URL.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string[] temp;
			temp=new string[5];
			int i= DataGridPro1.GetFirstSelectedItemIndex();
			
			if(i==-1)
			{
				Session["Selection"]=null;

				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].attend_top");
			}
			else
			{
				// Cells 0 to 4 are stored in the order DeleteAll expects: department, name, 处理事宜,
				// start date, end date.
				temp[0]=DataGridPro1.theDataGrid.Items[i].Cells[0].Text;
				temp[1]=DataGridPro1.theDataGrid.Items[i].Cells[1].Text;
				temp[2]=DataGridPro1.theDataGrid.Items[i].Cells[2].Text;
				temp[3]=DataGridPro1.theDataGrid.Items[i].Cells[3].Text;
				temp[4]=DataGridPro1.theDataGrid.Items[i].Cells[4].Text;
				Session.Add("Selection",temp);
				// Turns the displayed status back into its code: 在外 becomes 1 and 归来 becomes 2,
				// while 无 is stored as is.
				Session.Add("Toolbarerrand",DataGridPro1.theDataGrid.Items[i].Cells[5].Text.Replace("在外","1").Replace("归来","2"));
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].attend_top","attend_top.aspx?Event=errand");
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Init handler that builds the columns
		/// is attached before the Init event is raised.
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
			this.Init += new System.EventHandler(this.attend_main_leave_Init);

		}
		#endregion

		/// <summary>
		/// Adds one BoundColumn per alias. DataField must equal the select aliases, or the column
		/// names for the two dates, for binding to find the data.
		/// </summary>
		private void attend_main_leave_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Align =brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth = "100,100,100,100,100";
			strShowFields= new string[6];
			strShowFields[0]="部门";
			strShowFields[1]="姓名";
			strShowFields[2]="出差地点";
			strShowFields[3]="开始日期";
			strShowFields[4]="结束日期";
			strShowFields[5]="状态";
			for(int i=0;i<=strShowFields.GetUpperBound(0);i++)
			{
				BoundColumn bc = new BoundColumn();
				bc.HeaderText = strShowFields[i];
				// Indices 3 and 4 are the start and end dates, shown in short date format.
				if(i==4||i==3)
				{
					bc.DataFormatString = "{0:d}";
				}
				bc.DataField = strShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(bc);   
                
			}
		}

		
	}
}
