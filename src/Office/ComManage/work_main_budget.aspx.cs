/*
 * Lists department supply budgets per year-month in a DataGridPro grid and passes the chosen row
 * to other frames through session state. The Init handler builds the grid columns on every
 * request. Page_Load then attaches the grid events and, on first load, shows the current month's
 * rows. The Event query value can instead run a search or a filter, both reading their text from
 * Session["EventArg"]. Selecting or double-clicking a row writes its first two cell texts to
 * Session["Selection"] before the top frame or a dialog is told to act.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace brametra.Office.ComManage
{
	public class work_main_budget : System.Web.UI.Page
	{
		/// <summary>
		/// Filled by the search and filter methods with a DataSet copy of the same rows that are
		/// bound to the grid.
		/// </summary>
		protected System.Data.DataTable DTable=new System.Data.DataTable();
		protected System.Data.DataTable theDTable=new System.Data.DataTable();
		/// <summary>
		/// Shared by the search and filter methods, which open it before ExecuteReader and close it
		/// after the reader; opening it a second time while still open would throw.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Column names used both as the SELECT list and as grid DataField values; every method
		/// resets it to the same four names, in the order the Init columns use.
		/// </summary>
		protected string[]strShowFields;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面	
			
			DataGridPro1.OnDblClick +=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			// Both grid handlers, this one and the double-click one above, are attached on every
			// request, postbacks included, because event wiring is not kept between requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			// Only the first load shows the current month and drops any earlier selection;
			// postbacks keep the rows restored from viewstate.
			if (!IsPostBack)
			{
				ShowAll();
				Session["Selection"]=null;
			}
			// Runs on every request, so an Event query value replaces the ShowAll result even on
			// first load.
			Eventdealwith();
		}
		private void Eventdealwith()
		{
			// An absent or unknown Event value leaves the grid as Page_Load left it.
			if (Request.QueryString["Event"] != null)
			{
				switch (Request.QueryString["Event"].ToString())
				{
					case "Search": 
						ShowSearchResult(); 
						break;
					case "Filter": 
						ShowFilterResult();
						break;
					case "ShowAll": 
						ShowAll();
						break;
					default:
						break;
				}
			}			
		}
		private void ShowFilterResult()
		{
			// The filter text comes from session, not from the query string; with none set, the
			// grid keeps its current rows.
			if (Session["EventArg"]==null) return;
			strShowFields = new string[]{"部门名称","年月","预算金额","实际领用金额"};
			SqlCommand command= new SqlCommand();
			command.Connection=sqlConnection1;
			// Builds "select a,b,c,d" by starting with the first name and putting a comma before
			// each later one.
			command.CommandText = "select " +strShowFields[0];
			for (int fieldIndex = 1; fieldIndex <= strShowFields.GetUpperBound(0); fieldIndex ++) 
			{
				command.CommandText = command.CommandText+"," +strShowFields[fieldIndex];
			}
			command.CommandText=command.CommandText+" from 协同办公_用品预算 left outer join 基础信息_部门编号 on (协同办公_用品预算.部门编号=基础信息_部门编号.部门编号)";
			// ParameterizeFilter gets the raw filter and this command; the text it returns becomes
			// the whole where clause.
			command.CommandText= command.CommandText+" where " +DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),command); 
			string strsql;
			strsql=command.CommandText;
			sqlConnection1.Open();
			SqlDataReader dr;
			// A malformed filter shows up as an exception here, so the user gets an alert and the
			// grid is not rebound.
			try{ dr=command.ExecuteReader(); }catch{JSUtil.Alert(this,"筛选字符串格式错误！");return;}
			
			DBZenberia d= new DBZenberia();
			//取出所有数据源，以便某些前端控件直接进行数据绑定
			DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),d.theSqlSelectCommand);
			d.ExecuteSelectCommand(strsql,"销售订单_地区商品");
			DTable=d.theDataSet.Tables["销售订单_地区商品"];
			// Bound straight from the open reader, so the reader and the connection are closed
			// only after DataBind; this overload adds no cell styles.
			ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close();
		}
		private void ShowDataGrid(SqlDataReader dreader) 
		{
			this.DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();  
		}
		private void ShowSearchResult()
		{
			if (Session["EventArg"]==null) return;
			strShowFields = new string[]{"部门名称","年月","预算金额","实际领用金额"};
			SqlCommand command= new SqlCommand();
			command.Connection=sqlConnection1;
			command.CommandText = "select " +strShowFields[0];
			for (int fieldIndex = 1; fieldIndex <= strShowFields.GetUpperBound(0); fieldIndex ++) 
			{ 
				command.CommandText = command.CommandText+"," +strShowFields[fieldIndex]; 
			}
			command.CommandText=command.CommandText+" from 协同办公_用品预算 left outer join 基础信息_部门编号 on (协同办公_用品预算.部门编号=基础信息_部门编号.部门编号)";
			// The search text is matched as a substring of every shown column, with single quotes
			// doubled: a'b gives like '%a''b%'.
			command.CommandText=command.CommandText+" where ( 部门名称 like '%"+Session["EventArg"].ToString().Replace("'","''")+"%' or ";
			command.CommandText=command.CommandText+"预算金额 like '%"+Session["EventArg"].ToString().Replace("'","''")+"%' or ";
			command.CommandText=command.CommandText+"实际领用金额 like '%"+Session["EventArg"].ToString().Replace("'","''")+"%' or ";
			command.CommandText=command.CommandText+"年月 like '%"+Session["EventArg"].ToString().Replace("'","''")+"%' ) ";

			string strsql;
			strsql=command.CommandText;
          
			sqlConnection1.Open();
			SqlDataReader dr;
			try{dr=command.ExecuteReader();}catch{JSUtil.Alert(this,"搜索字符串格式错误！");return;}

			DBZenberia d= new DBZenberia();
			// Runs the same text a second time into a DataTable kept in DTable; the grid itself is
			// bound from the reader.
			d.ExecuteSelectCommand(strsql,"销售订单_地区商品");
			DTable=d.theDataSet.Tables["销售订单_地区商品"];
			ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close();
		}
		private void ShowAll()
		{
			strShowFields = new string[]{"部门名称","年月","预算金额","实际领用金额"};
			System.Text.StringBuilder strsql=new System.Text.StringBuilder();
			strsql.Append("select distinct ");
			strsql.Append( strShowFields[0] );
			for (int fieldIndex = 1; fieldIndex <= strShowFields.GetUpperBound(0); fieldIndex ++) 
			{
				strsql.Append("," + strShowFields[fieldIndex].ToString());
			}
			strsql.Append(" from 协同办公_用品预算 left outer join 基础信息_部门编号 on (协同办公_用品预算.部门编号=基础信息_部门编号.部门编号)");
			string strsql1=strsql.ToString();
			string strTime;
			// Formatting today as yyyy-M-d gives the year and an unpadded month, so for month 3
			// this matches year-month values starting with Y-3.
			strTime=strsql1+string.Format(" where 年月 like '{0}%'", System.DateTime.Today.ToString("yyyy-M-d").Split('-')[0]+"-"+System.DateTime.Today.ToString("yyyy-M-d").Split('-')[1].Split('-')[0]);
			string strMonth=System.DateTime.Today.ToString("yyyy-M-d").Split('-')[1].Split('-')[0];
			// Single-digit months also get a zero-padded pattern, so month 3 matches Y-3% or
			// Y-03%, while month 11 only matches Y-11%.
			if(strMonth.Split('-')[0].Length<2)
			{
				strTime=strTime+string.Format(" or 年月 like '{0}%'", (System.DateTime.Today.ToString("yyyy-M-d").Split('-')[0]+"-0"+System.DateTime.Today.ToString("yyyy-M-d").Split('-')[1].Split('-')[0]));
			}
			

			DBZenberia d = new DBZenberia();
			d.ExecuteSelectCommand(strTime,"销售订单_地区商品");
			ShowDataGrid(d.theDataSet.Tables["销售订单_地区商品"]);
			
		}	
		private void ShowDataGrid(System.Data.DataTable DT) 
		{
			this.DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();

			// Runs after DataBind because Items exist only then; every cell of every row gets
			// centred text and a hand cursor.
			for (int i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for (int j=0;j<this.DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					((System.Web.UI.WebControls.TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[j].Style.Add("TEXT-ALIGN", "center");
					((System.Web.UI.WebControls.TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[j].Style.Add("CURSOR", "hand");
				}
			}
		}


		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent hooks work_main_budget_Init to Init before base.OnInit raises that
		/// event, so the columns are added on this same request.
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
			this.Init += new System.EventHandler(this.work_main_budget_Init);

		}
		#endregion

		/// <summary>
		/// Stores the double-clicked row's first two cell texts, then opens
		/// work_main_branch_particular.aspx through JSUtil.OpenDialog.
		/// </summary>
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			string[] selection = new string[2];
			selection[0]=((System.Web.UI.WebControls.TableRow)this.DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[0].Text;
			selection[1]=((System.Web.UI.WebControls.TableRow)this.DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[1].Text;
			// Session.Add replaces any earlier value under the key, so only the latest choice is
			// kept.
			Session.Add("Selection",selection);
			JSUtil.OpenDialog(this,"work_main_branch_particular.aspx",352,200);
		}
	
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string[] selection = new string[2];
			int iIndex;
			iIndex=DataGridPro1.GetFirstSelectedItemIndex();
			// An index of -1 means no row is selected: the selection is cleared and the top
			// frame's form is submitted without an event address.
			if( iIndex == -1 )
			{
				
				Session["Selection"]=null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].work_top");
				return;
			}
			else
			{
				selection[0]=((System.Web.UI.WebControls.TableRow)this.DataGridPro1.theDataGrid.Items[iIndex]).Cells[0].Text;
				selection[1]=((System.Web.UI.WebControls.TableRow)this.DataGridPro1.theDataGrid.Items[iIndex]).Cells[1].Text;
				Session.Add("Selection",selection);
				// The pair is stored before the submit so it is already in session when the top
				// frame posts with Event=budget.
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].work_top","work_top.aspx?Event=budget");
			}
		}


		/// <summary>
		/// Runs during Init on every request, before viewstate loads, so the bound columns exist
		/// when the grid restores its items; the header equals the DataField, and szColumnsWidth
		/// gives one width per column.
		/// </summary>
		private void work_main_budget_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
            DataGridPro1.szColumnsWidth="100,100,100,100";
			strShowFields = new string[]{"部门名称","年月","预算金额","实际领用金额"};
			System.Web.UI.WebControls.BoundColumn bcol;
			for (int fieldIndex = 0; fieldIndex <= strShowFields.GetUpperBound(0); fieldIndex ++) 
			{
				bcol=new System.Web.UI.WebControls.BoundColumn();
				bcol.HeaderText = strShowFields[fieldIndex]; 
                bcol.DataField=strShowFields[fieldIndex];  
				DataGridPro1.theDataGrid.Columns.Add(bcol);
			}
		}
	}
}
