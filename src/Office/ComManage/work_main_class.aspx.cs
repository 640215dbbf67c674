/*
 * Lists supply categories by code and name in a DataGridPro grid and lets the user search, filter,
 * edit or delete them, working with a top toolbar frame through session values. The Init handler
 * builds the columns on every request. Page_Load lists all rows on first load, and Eventdealwith
 * then acts on the Event query value. Session["btnToolbar"] can narrow a listing to one category
 * name, and Session["EventArg"] carries search or filter text that is cleared after a successful
 * run. Session["Selection"] holds the chosen row's code and name for the delete, the edit dialog
 * and the top frame.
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
	public class work_main_class : System.Web.UI.Page
	{
		/// <summary>
		/// Filled by the search and filter methods with a DataSet copy of the rows bound to the
		/// grid.
		/// </summary>
		protected System.Data.DataTable DTable=new System.Data.DataTable();
		protected System.Data.DataTable theDTable=new System.Data.DataTable();
		/// <summary>
		/// Shared by the search and filter methods, which open it before ExecuteReader and close it
		/// after the reader; only one of them runs per request.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected string[]strShowFields;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
	

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面	
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			
			// On first load ShowAll runs before btnToolbar is cleared, so a toolbar name still in
			// session narrows this first listing; both keys are reset afterwards.
			if (!IsPostBack)
			{

				ShowAll();
				Session["Selection"]=null;
				Session["btnToolbar"]=null;
				
			}
			// Runs on every request, so an Event value in the address is acted on even on first
			// load.
			Eventdealwith();
		}
		private void Eventdealwith()
		{
			if (Request.QueryString["Event"] != null)
			{
				switch (Request.QueryString["Event"].ToString())
				{
					case "delete":
						// With no row selected, the alert returns early and also skips the form
						// action reset at the end of this method.
						if (DataGridPro1.SelectedItemCount<1)
						{
							JSUtil.Alert(this,"请选中记录"); return;
						}
						
						string[] curListValue;
						curListValue=new string[2];
						curListValue[0]=((System.Web.UI.WebControls.TableRow)this.DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()]).Cells[0].Text;
						// A DataGrid renders an empty cell as "&nbsp;", so both forms are stored
						// as an empty name, and the delete then matches only an empty name.
						if (((System.Web.UI.WebControls.TableRow)this.DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()]).Cells[1].Text == ""||((System.Web.UI.WebControls.TableRow)this.DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()]).Cells[1].Text == "&nbsp;")
						{
							curListValue[1]="";
						}
						else
						{
							curListValue[1]=((System.Web.UI.WebControls.TableRow)this.DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()]).Cells[1].Text;
						}						
						Session.Add("Selection",curListValue);
						// DeleteOne reads the pair from session, so it must be stored first;
						// ShowAll then relists the rows and the top frame is reloaded without an
						// event.
						DeleteOne();
                        ShowAll();
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location='work_top.aspx'");
						break;
					case "Search": 
						ShowSearchResult(); 
						break;
					case "Filter": 
						ShowFilterResult();
						break;
					case "ShowAll": 
						ShowAll();
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location='work_top.aspx'");
						break;
					case "btnEdit":
						// Edit needs a selected row in the same way as delete, and captures the
						// code and name with the same "&nbsp;" handling.
						if (DataGridPro1.SelectedItemCount<1)
						{
							JSUtil.Alert(this,"请选中记录"); return;
						}
						string[] curList;
						curList=new string[2];
						curList[0]=((System.Web.UI.WebControls.TableRow)this.DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()]).Cells[0].Text;
						if (((System.Web.UI.WebControls.TableRow)this.DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()]).Cells[1].Text == ""||((System.Web.UI.WebControls.TableRow)this.DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()]).Cells[1].Text == "&nbsp;")
						{
							curList[1]="";
						}
						else
						{
							curList[1]=((System.Web.UI.WebControls.TableRow)this.DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()]).Cells[1].Text;
						}						
						Session.Add("Selection",curList);
						// Opens the dialog with the chosen pair already in session; the last two
						// arguments name the main frame form and an address with Event=ShowAll,
						// which relists this page when it is loaded.
						JSUtil.OpenDialog(this,"work_main_class_add_dialog.aspx",250,200,"parent.frames[\"frame_main\"].work_main_class","work_main_class.aspx?Event=ShowAll");
						break;
					default:
						break;
				}
				// Resets the form action to the bare page address, so the next postback does not
				// carry the Event value and repeat the action.
				JSUtil.ExecuteBlock(this,"work_main_class.action='work_main_class.aspx'");
			}
		}
		private void DeleteOne()
		{
			// Deletes every row whose code and name both equal the stored pair, with quotes
			// doubled; the statement goes through ExecuteSelectCommand like any query.
			string strSql="delete from  协同办公_用品类别 where ";
			strSql+=string.Format(" 类别编号='{0}'",((string[]) Session["Selection"])[0].ToString().Replace("'","''"));
			strSql+=string.Format(" and  类别名称='{0}'",((string[]) Session["Selection"])[1].ToString().Replace("'","''"));
			DBZenberia d=new DBZenberia();
			d.ExecuteSelectCommand(strSql,"协同办公_用品类别");
		}
		
		private void ShowFilterResult()
		{
			if (Session["EventArg"] == null)
				return;
			strShowFields = new string[]{"类别编号","类别名称"};
			SqlCommand command= new SqlCommand();
			command.Connection=sqlConnection1;
			command.CommandText = "select " +strShowFields[0];
			for (int fieldIndex = 1; fieldIndex <= strShowFields.GetUpperBound(0); fieldIndex ++) 
			{
				command.CommandText = command.CommandText+"," +strShowFields[fieldIndex];
			}
			command.CommandText=command.CommandText+" from  协同办公_用品类别  where   ";
			// When a toolbar name is set, it comes first and is joined with "and", then cleared,
			// so it narrows only this one filter run.
			if(Session["btnToolbar"]!=null&&Session["btnToolbar"].ToString()!="")
			{
				command.CommandText=command.CommandText+string.Format("  协同办公_用品类别.类别名称='{0}' and ",Session["btnToolbar"].ToString().Replace("'","''"));
				Session["btnToolbar"]=null;
			}
			// The parentheses keep an "or" inside the filter under the toolbar condition: with
			// name X the clause reads name='X' and (filter).
			command.CommandText=command.CommandText+"("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),command)+") order by 部门名称" ; 
			string strsql;
			strsql=command.CommandText;
			sqlConnection1.Open();
			SqlDataReader dr;
			// A malformed filter shows up as an exception here; the user gets an alert and the
			// grid is not rebound.
			try{ dr=command.ExecuteReader(); }catch{JSUtil.Alert(this,"筛选字符串格式错误！");return;}
			
			DBZenberia d= new DBZenberia();
		
			// The filter is handed to DBZenberia's own select command as well, before strsql is
			// run again there to fill DTable.
			DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),d.theSqlSelectCommand);
			d.ExecuteSelectCommand(strsql,"销售订单_地区商品");
			DTable=d.theDataSet.Tables["销售订单_地区商品"];
			// Bound straight from the open reader, so the reader and the connection are closed
			// only after DataBind.
			ShowDataGrid(dr);
			dr.Close();
			// Reached only after a successful run; on the error path above, EventArg stays in
			// session.
			Session["EventArg"]=null;//筛选子句以后就用不着了。
			sqlConnection1.Close();
		}
		private void ShowDataGrid(SqlDataReader dreader) 
		{
			this.DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();  
		
		}
		
		
		private void ShowSearchResult()
		{
			if (Session["EventArg"] == null)
				return;
			strShowFields = new string[]{"类别编号","类别名称"};
			SqlCommand command= new SqlCommand();
			command.Connection=sqlConnection1;
			command.CommandText = "select " +strShowFields[0];
			for (int fieldIndex = 1; fieldIndex <= strShowFields.GetUpperBound(0); fieldIndex ++) 
			{ 
				command.CommandText = command.CommandText+"," +strShowFields[fieldIndex]; 
			}
			command.CommandText=command.CommandText+" from  协同办公_用品类别 ";
			// The search text is matched as a substring of the code or the name, with single
			// quotes doubled: a'b gives like '%a''b%'.
			command.CommandText=command.CommandText+" where ( 类别编号 like '%"+Session["EventArg"].ToString().Replace("'","''")+"%' or ";
			command.CommandText=command.CommandText+"类别名称 like '%"+Session["EventArg"].ToString().Replace("'","''")+"%' ) ";
			// The toolbar name is joined with "and" after the grouped search terms but, unlike in
			// the filter, it is not cleared here.
			if(Session["btnToolbar"]!=null&&Session["btnToolbar"].ToString()!="")
			{
				command.CommandText=command.CommandText+string.Format(" and  协同办公_用品类别.类别名称='{0}'",Session["btnToolbar"].ToString().Replace("'","''"));			
			}
			command.CommandText=command.CommandText+" order by 类别编号" ; 
			string strsql;
			strsql=command.CommandText;
          
			sqlConnection1.Open();
			SqlDataReader dr;
			try{dr=command.ExecuteReader();}catch{JSUtil.Alert(this,"搜索字符串格式错误！");return;}

			DBZenberia d= new DBZenberia();
			d.ExecuteSelectCommand(strsql,"销售订单_地区商品");
			DTable=d.theDataSet.Tables["销售订单_地区商品"];
			ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close();
			// Clearing the search text means a later Search event without new text returns early
			// and leaves the grid unchanged.
			Session["EventArg"]=null;
		}
		private void ShowAll()
		{
			strShowFields = new string[]{"类别编号","类别名称"};
			System.Text.StringBuilder strsql=new System.Text.StringBuilder();
			// distinct folds rows with the same code and name into one; the optional toolbar name
			// narrows the list to that category, ordered by code.
			strsql.Append("select distinct " );
			strsql.Append( strShowFields[0] );
			for (int fieldIndex = 1; fieldIndex <= strShowFields.GetUpperBound(0); fieldIndex ++) 
			{
				strsql.Append("," + strShowFields[fieldIndex].ToString());
			}
			strsql.Append("  from 协同办公_用品类别   ");
			//当上面的工具栏按钮被激活时，
			if(Session["btnToolbar"]!=null&&Session["btnToolbar"].ToString()!="")
			{
				strsql.Append(string.Format(" where 协同办公_用品类别.类别名称='{0}'",Session["btnToolbar"].ToString().Replace("'","''")));			
			}
			strsql.Append(" order by  类别编号");
			DBZenberia d = new DBZenberia();
			d.ExecuteSelectCommand(strsql.ToString(),"销售订单_地区商品");
			ShowDataGrid(d.theDataSet.Tables["销售订单_地区商品"]);
			
		}	
		private void ShowDataGrid(System.Data.DataTable DT) 
		{
			this.DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
			// Runs after DataBind because Items exist only then; every cell gets centred text,
			// with no cursor style.
			for (int i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for (int j=0;j<this.DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					((System.Web.UI.WebControls.TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[j].Style.Add("TEXT-ALIGN", "center");
				}
			}
		}


		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent hooks work_main_class_Init to Init before base.OnInit raises that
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
			this.Init += new System.EventHandler(this.work_main_class_Init);
		}
		#endregion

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
				// The pair is stored before the submit so it is already in session when the top
				// frame posts with Event=class.
				Session.Add("Selection",selection);
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].work_top","work_top.aspx?Event=class");
			}
		}

		/// <summary>
		/// Runs during Init on every request, before viewstate loads, so the two bound columns
		/// exist when the grid restores its items; szColumnsWidth gives one width per column.
		/// </summary>
		private void work_main_class_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
            DataGridPro1.szColumnsWidth="100,100";
			strShowFields = new string[]{"类别编号","类别名称"};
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
