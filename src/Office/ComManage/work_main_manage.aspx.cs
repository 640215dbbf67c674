/*
 * Lists office supply stock rows from 协同办公_用品库存 joined to their category names in a DataGridPro
 * and acts on the "Event" query string value: delete, Filter, Search, ShowAll, dialog or btnEdit.
 * Init builds seven bound columns whose DataField names match the aliases in the select lists;
 * each Show method builds SQL, binds the grid, then Edit_DataGridPro rewrites the 领用 column.
 * Session carries the shared state: "Selection" or "Selectiondialog" hold the seven cell texts of
 * a chosen row, "btnToolbar" limits rows to one category name, and "EventArg" carries the filter
 * or search text. When txtdialog holds "dialog", row picks go to "Selectiondialog" and the dialog
 * handling instead of the normal edit dialog.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using brametra.CustomControl;
namespace brametra.Office.ComManage
{
	/// <summary>
	/// work_main_manage 的摘要说明。
	/// </summary>
	public class work_main_manage : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds the seven column names during Init, but is overwritten with SQL select
		/// expressions, aliases included, by each Show method.
		/// </summary>
		protected string[]strShowFields;
		/// <summary>
		/// Receives the table from the most recent DeleteAll, filter or search query.
		/// </summary>
		protected System.Data.DataTable DTable=new System.Data.DataTable();
		/// <summary>
		/// Opened only by ShowFilterResult and ShowSearchResult, and closed again on both their
		/// success and failure paths.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// A text box keeps its Text across postbacks, so once set to "dialog" the selection
		/// handlers stay in dialog mode.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtdialog;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Handlers are attached on every request, before any Event is handled, so grid events
			// raised on postback reach them.
			DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			if (!Page.IsPostBack)
			{
				ShowAll();
				Session["btnToolbar"]=null;
			}
			if(Request.QueryString["Event"]!=null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "delete":
						if(DataGridPro1.SelectedItemCount<1)
						{
							JSUtil.Alert(this,"请选中记录");
							return;
						}
						// Copies the cells of the first selected row in grid column order.
						// DeleteAll reads only indexes 0 to 3, and ShowAll then rebinds without
						// the deleted rows.
						string[]Selected=new string[7];
						Selected[0]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()])).Cells[0].Text;
						Selected[1]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()])).Cells[1].Text;
						Selected[2]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()])).Cells[2].Text;
						Selected[3]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()])).Cells[3].Text;
						Selected[4]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()])).Cells[4].Text;
						Selected[5]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()])).Cells[5].Text;
						Selected[6]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()])).Cells[6].Text;

						Session.Add("Selection",Selected);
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
					case "dialog":
						txtdialog.Text="dialog";
						break;
					case "btnEdit":
						if(DataGridPro1.SelectedItemCount<1)
						{
							JSUtil.Alert(this,"请选中记录");
							return;
						}
						// The edit dialog reads the same "Selection" array. The last two
						// OpenDialog arguments name a frame and a URL with Event=ShowAll.
						string[]Selected1=new string[7];
						Selected1[0]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()])).Cells[0].Text;
						Selected1[1]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()])).Cells[1].Text;
						Selected1[2]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()])).Cells[2].Text;
						Selected1[3]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()])).Cells[3].Text;
						Selected1[4]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()])).Cells[4].Text;
						Selected1[5]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()])).Cells[5].Text;
						Selected1[6]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()])).Cells[6].Text;
						Session.Add("Selection",Selected1);
						JSUtil.OpenDialog(this,"work_main_manage_add_dialog.aspx?Event=btnEdit",430,260,"parent.frames[\"frame_main\"].work_main_manage","work_main_manage.aspx?Event=ShowAll");
						break;						
				}
				
				// Points the form back at the page without a query string, so a later postback
				// does not repeat the handled Event.
				JSUtil.ExecuteBlock(this,"work_main_manage.action='work_main_manage.aspx'");
			}


		}
		/// <summary>
		/// Doubles single quotes so the value fits inside a quoted SQL literal, e.g. O'Neil becomes
		/// O''Neil. A null stays null, which string.Format writes as empty text.
		/// </summary>
		private static string SqlText(string s)
		{
			return s==null?null:s.Replace("'","''");
		}
		/// <summary>
		/// Grid cells hold HTML-encoded text and show an empty value as "&amp;nbsp;". This maps
		/// that to "" and decodes the rest, e.g. "A&amp;amp;B" becomes "A&amp;B".
		/// </summary>
		private static string CellText(string s)
		{
			return s==null||s=="&nbsp;"?"":HttpUtility.HtmlDecode(s);
		}
		/// <summary>
		/// Matches stock rows by the selected name, category, 规格 and 单位 rather than by 序号.
		/// </summary>
		private void DeleteAll()
		{
			string SqlComm="select distinct 类别编号 from 协同办公_用品类别 ";
			SqlComm+=string.Format(" where 类别名称 ='{0}'",SqlText(CellText(((string[])Session["Selection"])[1].ToString())));
			DBZenberia db1=new DBZenberia();
			db1.ExecuteSelectCommand(SqlComm,"协同办公_用品类别");
			DTable=db1.theDataSet.Tables["协同办公_用品类别"];
			SqlComm="delete from 协同办公_用品库存 where  ";
			SqlComm+=string.Format("   用品名称='{0}'",SqlText(CellText(((string[]) Session["Selection"])[0].ToString())));
			// A row shown with no category came from the left join with no match. The else branch
			// therefore matches rows whose 类别编号 is null or absent from the category table.
			if(DTable.Rows.Count>0)
				SqlComm+=string.Format(" and 类别编号='{0}'",SqlText(DTable.Rows[0][0].ToString()));
			else
				SqlComm+=" and (类别编号 is null or 类别编号 not in (select 类别编号 from 协同办公_用品类别))";
			// isnull(...,'') lets a null 规格 or 单位 match a cell that CellText turned into "".
			SqlComm+=string.Format(" and  isnull(规格,'')='{0}'",SqlText(CellText(((string[])Session["Selection"])[2].ToString())));
			SqlComm+=string.Format(" and isnull(单位,'')='{0}'",SqlText(CellText(((string[]) Session["Selection"])[3].ToString())));
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(SqlComm,"协同办公_用品库存");


		}
	

		private void ShowAll()
		{
			// GetUpperBound(0) is 6, so the loop appends entries 1 to 6 after the first, with a
			// comma before each.
			strShowFields=new string[7];
			strShowFields[0]="协同办公_用品库存.用品名称  as 办公用品名称";
			strShowFields[1]="协同办公_用品类别.类别名称 as 所属类别 ";
			strShowFields[2]="规格";
			strShowFields[3]="单位";
			strShowFields[4]="入库数量 as 领用";
			strShowFields[5]="仓库数量 as 库存";
			strShowFields[6]="用品编号 as 序号";


			String  SqlComm="select distinct "+strShowFields[0];

			for(int j=1;j<=strShowFields.GetUpperBound(0);j++)
				SqlComm=SqlComm+","+strShowFields[j];
			// The left outer join keeps stock rows that have no category, which then show an empty
			// 所属类别.
			SqlComm+="  from  协同办公_用品库存 left outer join 协同办公_用品类别 on (协同办公_用品库存.类别编号=协同办公_用品类别.类别编号) ";
			if(Session["btnToolbar"]!=null&&Session["btnToolbar"].ToString()!="")	
				SqlComm+=string.Format(" where 协同办公_用品类别.类别名称='{0}'",SqlText(Session["btnToolbar"].ToString()));
			SqlComm+=" order by 序号 ";
			DBZenberia db=new DBZenberia();
			// The same string names the DataSet table here and on the next line, where it is read
			// back.
			db.ExecuteSelectCommand(SqlComm,"协同办公_用品类别");
			ShowDataGrid(db.theDataSet.Tables["协同办公_用品类别"]);
			Edit_DataGridPro();
		}
		/// <summary>
		/// Replaces 领用 with 领用 minus 库存 in every row, e.g. 50 and 30 give 20. It must run exactly
		/// once after each fresh bind, because a second run would subtract again. int.Parse throws
		/// if either cell is not integer text.
		/// </summary>
		private void Edit_DataGridPro()
		{
			for(int j=0;j<DataGridPro1.theDataGrid.Items.Count;j++)
				((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[j])).Cells[4].Text=System.Convert.ToString(int.Parse(((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[j])).Cells[4].Text)-int.Parse(((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[j])).Cells[5].Text));
		}

		private void ShowFilterResult()
		{
			// Returns without rebinding when no filter text is stored.
			if(Session["EventArg"]==null)
				return;
			strShowFields=new string[7];
			strShowFields[0]="协同办公_用品库存.用品名称  as 办公用品名称";
			strShowFields[1]="协同办公_用品类别.类别名称 as 所属类别 ";
			strShowFields[2]="规格";
			strShowFields[3]="单位";
			strShowFields[4]="入库数量 as 领用";
			strShowFields[5]="仓库数量 as 库存";
			strShowFields[6]="用品编号 as 序号";
			

			SqlCommand sqlcommand1=new SqlCommand();
			sqlcommand1.Connection=sqlConnection1;
			sqlcommand1.CommandText="select "+strShowFields[0];
			SqlDataReader dreader;

			//从字段名称列表中得到字段名称
			for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
				sqlcommand1.CommandText=sqlcommand1.CommandText+","+strShowFields[i];
			sqlcommand1.CommandText+=" from  协同办公_用品库存 left outer join 协同办公_用品类别  on (协同办公_用品库存.类别编号=协同办公_用品类别.类别编号)";
			//获得查询条件字符串
			sqlcommand1.CommandText=sqlcommand1.CommandText+" where  ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),sqlcommand1)+")";
			if(Session["btnToolbar"]!=null&&Session["btnToolbar"].ToString()!="")	
			{
				sqlcommand1.CommandText+=string.Format(" and  协同办公_用品类别.类别名称='{0}'",SqlText(Session["btnToolbar"].ToString()));
				// Unlike in search, the category restriction is cleared after one filtered query.
				Session["btnToolbar"]=null;
			}
			sqlcommand1.CommandText+=" order by 序号 ";
			string SqlComm=sqlcommand1.CommandText;
			sqlConnection1.Open();
			try{
				// Any failure to execute, such as a malformed filter, closes the connection and
				// alerts the user. It returns leaving "EventArg" set.
				dreader=sqlcommand1.ExecuteReader();
			}catch{
				sqlConnection1.Close();
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}
			DBZenberia db=new DBZenberia();
			// Applied again to db's own select command so that command runs the same SQL text as
			// sqlcommand1.
			DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),db.theSqlSelectCommand);
			db.ExecuteSelectCommand(SqlComm,"销售订单_地区商品");
			DTable=db.theDataSet.Tables["销售订单_地区商品"];
			//返回结果
			ShowDataGrid(dreader);
			dreader.Close();
			Session["EventArg"]=null;
			sqlConnection1.Close();
			Edit_DataGridPro();
		}
		private void ShowSearchResult()
		{
			if(Session["EventArg"]==null)
				return;
			strShowFields=new string[7];
			strShowFields[0]="协同办公_用品库存.用品名称  as 办公用品名称";
			strShowFields[1]="协同办公_用品类别.类别名称 as 所属类别 ";
			strShowFields[2]="规格";
			strShowFields[3]="单位";
			strShowFields[4]="入库数量 as 领用";
			strShowFields[5]="仓库数量 as 库存";
			strShowFields[6]="用品编号 as 序号";
			

			SqlCommand sqlcommand1=new SqlCommand();
			sqlcommand1.Connection=sqlConnection1;
			sqlcommand1.CommandText="select "+strShowFields[0];
			SqlDataReader dreader;

			//从字段名称列表中得到字段名称
			for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
				sqlcommand1.CommandText=sqlcommand1.CommandText+","+strShowFields[i];
			sqlcommand1.CommandText+=" from  协同办公_用品库存 left outer join 协同办公_用品类别  on (协同办公_用品库存.类别编号=协同办公_用品类别.类别编号)";
			sqlcommand1.CommandText+=" where ( ";
			// The search text is tried with LIKE '%text%' against six columns joined by "or". Any
			// % or _ in it acts as a wildcard.
			sqlcommand1.CommandText=sqlcommand1.CommandText+"协同办公_用品库存.用品名称 like '%"+SqlText(Session["EventArg"].ToString())+"%' or ";
			sqlcommand1.CommandText=sqlcommand1.CommandText+"仓库数量 like '%"+SqlText(Session["EventArg"].ToString())+"%' or ";
			sqlcommand1.CommandText=sqlcommand1.CommandText+"协同办公_用品类别.类别名称 like '%"+SqlText(Session["EventArg"].ToString())+"%' or ";
			sqlcommand1.CommandText=sqlcommand1.CommandText+"规格 like '%"+SqlText(Session["EventArg"].ToString())+"%' or ";
			
			sqlcommand1.CommandText=sqlcommand1.CommandText+"单位 like '%"+SqlText(Session["EventArg"].ToString())+"%' or ";
			// The closing parenthesis groups the six ORs so the optional category "and" applies to
			// all of them.
			sqlcommand1.CommandText=sqlcommand1.CommandText+"入库数量 like '%"+SqlText(Session["EventArg"].ToString())+"%' )";
			if(Session["btnToolbar"]!=null&&Session["btnToolbar"].ToString()!="")			
				sqlcommand1.CommandText+=string.Format(" and  协同办公_用品类别.类别名称='{0}'",SqlText(Session["btnToolbar"].ToString()));

			sqlcommand1.CommandText+=" order by 序号 ";
			string SqlComm=sqlcommand1.CommandText;
			sqlConnection1.Open();
			try{
				dreader=sqlcommand1.ExecuteReader();
			}catch{
				sqlConnection1.Close();
				JSUtil.Alert(this,"搜索字符串格式错误！");
				return;
			}
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(SqlComm,"销售订单_地区商品");
			DTable=db.theDataSet.Tables["销售订单_地区商品"];
			//返回结果
			ShowDataGrid(dreader);
			
			dreader.Close();
			sqlConnection1.Close();
			// "EventArg" is cleared only after a successful search. "btnToolbar" is left set for
			// later queries.
			Session["EventArg"]=null;
			Edit_DataGridPro();
		}
		private void ShowDataGrid(SqlDataReader dreader)
		{
			//设置数据源和字段
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}
		/// <summary>
		/// Only the ShowAll path uses this overload. It centers every cell and sets the hand cursor
		/// after binding.
		/// </summary>
		private void ShowDataGrid(System.Data.DataTable DT)
		{
			//设置数据源和字段
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					((System.Web.UI.WebControls.WebControl)(((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[i])).Cells[j])).Style.Add("TEXT-ALIGN","center");
					((System.Web.UI.WebControls.WebControl)(((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[i])).Cells[j])).Style.Add("CURSOR","hand");
				}
			}
		}
	

		/// <summary>
		/// Double-click copies the clicked row, taken from the event's row index, instead of the
		/// selected row.
		/// </summary>
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			string[]Selected=new string[7];
			Selected[0]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex])).Cells[0].Text;
			Selected[1]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex])).Cells[1].Text;
			Selected[2]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex])).Cells[2].Text;
			Selected[3]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex])).Cells[3].Text;
			Selected[4]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex])).Cells[4].Text;
			Selected[5]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex])).Cells[5].Text;
			Selected[6]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex])).Cells[6].Text;

			// In dialog mode the row is stored for the opener, the window's returnValue is set to
			// "SubmitForm", and the window closes.
			if(txtdialog.Text.ToString()=="dialog")
			{
				Session.Add("Selectiondialog",Selected);
		
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
				return;
			}
			Session.Add("Selection",Selected);
			JSUtil.OpenDialog(this,"work_main_manage_add_dialog.aspx?Event=ShowAll",430,260);
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string[]Selected=new string[7];
			// Uses the first selected row rather than iMouseClickedRowIndex. A result of -1 means
			// nothing is selected.
			int iSelectedItemIndex=DataGridPro1.GetFirstSelectedItemIndex();
			if(iSelectedItemIndex==-1)
			{
				// Clears the stored row before submitting the top frame, so work_top does not see
				// a stale selection.
				Session["Selection"]=null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].work_top");
				return ;
			}
			Selected[0]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iSelectedItemIndex])).Cells[0].Text;
			Selected[1]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iSelectedItemIndex])).Cells[1].Text;
			Selected[2]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iSelectedItemIndex])).Cells[2].Text;
			Selected[3]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iSelectedItemIndex])).Cells[3].Text;
			Selected[4]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iSelectedItemIndex])).Cells[4].Text;
			Selected[5]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iSelectedItemIndex])).Cells[5].Text;
			Selected[6]=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iSelectedItemIndex])).Cells[6].Text;

			if(txtdialog.Text.ToString()=="dialog")
			{
				Session.Add("Selectiondialog",Selected);
		
				// Dialog mode submits a different top-frame form and does not touch "Selection".
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].work_main_purchase_manage_add_main_things_top");
				return;
			}
			// Session.Add with an existing key replaces the value, so each pick overwrites the
			// previous one.
			Session.Add("Selection",Selected);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].work_top","work_top.aspx?Event=manage");
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches the Init handler before base.OnInit raises Init, so
		/// work_main_manage_Init runs on every request.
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
			this.Init += new System.EventHandler(this.work_main_manage_Init);
		}
		#endregion

		private void work_main_manage_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Align=DataGridPro.GridAlign.Full;
			// The seven widths line up with the seven columns added below, so adding a column
			// needs another width entry.
			DataGridPro1.szColumnsWidth="100,100,100,100,100,100,40";
			strShowFields=new string[7];
			strShowFields[0]="办公用品名称";
			strShowFields[1]="所属类别";
			strShowFields[2]="规格";
			strShowFields[3]="单位";
			strShowFields[4]="领用";
			strShowFields[5]="库存";
			strShowFields[6]="序号";

			for(int i=0;i<=strShowFields.GetUpperBound(0);i++)
			{
				BoundColumn bdc=new BoundColumn();
				bdc.HeaderText=strShowFields[i];
				// The DataField must equal a result column alias from the Show methods, such as
				// "as 办公用品名称", so renaming an alias there needs the same change here.
				bdc.DataField=strShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(bdc);
			}
		}

	}
}
