/*
 * Edits the process lines of one document in a grid whose 数量 and 原因码 cells are rendered as text
 * inputs. Rows come from 生产控制_工序不良 for an existing document, or from 生产控制_任务工序 for an order line.
 * The working DataTable lives in ViewState "DTables" between posts. Page_Load dispatches:
 * query-string flags and Session values each select one action, and most branches reset the form
 * action so a later post does not repeat them. Save, edit and delete hand results to the main_T
 * and top frames through Session keys such as "Flag", "NEW_Table" and "Event", followed by a form
 * submit.
 */
using System;
using System.Configuration;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls; 
using System.Data.SqlClient; 
 using brametra;
using brametra.CustomControl;
namespace brametra.Production.Complete
{
	public class rolecomplete_main_B : System.Web.UI.Page
	{
		/// <summary>
		/// Working table; after DataGridPro_Init or ADD_Table_Init it is the same object that is
		/// stored in ViewState "DTables".
		/// </summary>
		protected System.Data.DataTable DTable; 
		/// <summary>
		/// Its posted value is compared with input names such as "Name2Row5" to find the row that a
		/// double-click or delete refers to.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		

		private void Page_Load(object sender, System.EventArgs e)
		{
			//初始化表格
			if (!Page.IsPostBack)
			{
				Table_Init();

			}

			//获得父窗口传过来的关于生产订单编号信息及生产订单行号的信息
			if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"] !="null")
			{
				// With db=true the parts are the order number and order line for ADD_Table_Init;
				// otherwise part 0 is taken as the 单据编号. For example, "P01,2" splits into P01 and
				// 2.
				string[] Senders = Request.QueryString["strNumber"].Split(',');
				
				// Kept so end_Save can reload the document by its first part on a later post.
				ViewState.Add( "senderNum",Senders);
				
				if (Request.QueryString["db"] !=null &&  Request.QueryString["db"].ToString() =="true")
				{
					ADD_Table_Init(Senders[0] ,Senders[1]);
					// ADD_Table_Init has just stored the new table under "DTables"; edit_DataGrid
					// then turns its 数量 and 原因码 cells into inputs.
					DTable =(DataTable)ViewState["DTables"];
					
					edit_DataGrid(DTable);

					// Resets the action to strNumber=null so this branch runs only once per
					// selection.
					JSUtil.ExecuteBlock(this,"window.document.rolecomplete_main_B.action=\"rolecomplete_main_B.aspx?db=false&strNumber=null\";");
				}
				else
				{
					DataGridPro_Init(((string[])ViewState["senderNum"])[0]);
					JSUtil.ExecuteBlock(this,"window.document.rolecomplete_main_B.action=\"rolecomplete_main_B.aspx?db=false&strNumber=null\";");
				}

				return;
			}

			
			//以下代码是标记双击事件，﹛dbdelete﹜，某行的值
			if(Request.QueryString["db"]=="true")
			{
				JSUtil.ExecuteBlock(this,"window.document.rolecomplete_main_B.action=\"rolecomplete_main_B.aspx?db=false&txt=null\";");
			
				IsOnDBClick(Hidden1.Value);

				return;
			}

			//以下代码是标记改变事件，﹛cg﹜，某行的值
			if(Request.QueryString["cg"]=="true")
			{
				// Chang uses neither argument; it takes every input value from the posted form.
				Chang(Hidden1.Value  ,Request.QueryString["txt"]);
				JSUtil.ExecuteBlock(this,"window.document.rolecomplete_main_B.action=\"rolecomplete_main_B.aspx?db=false&txt=null\";");
	
	
				return;
			}
				
			//以下代码在从原因码选择页面返回时,显示相应的数据
			if(Session["Row_infor"] !=null)
			{
				if(ViewState["RowNum"]!=null)
				{
					// The value in Session "Row_infor" goes into the 原因码 of the row whose input
					// name IsOnDBClick recorded in RowNum. For example, RowNum "Name2Row5" matches
					// i = 2.
					DTable=(DataTable)ViewState["DTables"];

					for (int i=0;i<	DTable.Rows.Count; i++)
					{
						if("Name"+i.ToString() +"Row5" ==ViewState["RowNum"].ToString())
						{
							DTable.Rows[i]["原因码"]=Session["Row_infor"].ToString();
							DataGridShow(DTable);
							edit_DataGrid(DTable);						
						}
					}
				}
				
				//需要清空的变量
				ViewState.Remove("TextboxNum");
				Session.Remove("Row_infor");
				

			}
			
			// The query-string delete is moved into Session so the switch below handles it in this
			// same request.
			if ( Request.QueryString["Event"] != null  && Request.QueryString["Event"].ToString() == "delete")
			{
				Session.Add("Event","delete");
				JSUtil.ExecuteBlock(this,"window.document.rolecomplete_main_B.action=\"rolecomplete_main_B.aspx?Event=null\";");
			}
			
			//以下代码负责在相应的事件发生时，激活相应的方法
			if(Session["Event"] !=null)
			{
				switch (Session["Event"].ToString())
				{
				
						#region  显示标题及表格行
					case "Recover":
					{
						// Drops the per-document ViewState entries and shows the empty grid again.
						Session.Remove("Event");
						ViewState.Remove("Editing");
						ViewState.Remove("edit_row");
						ViewState.Remove("DTables");
						ViewState.Remove("OldTableRowNum");
						ViewState.Remove("senderNum");

						//完工取消时清空相应的变量值，并初始化datagrid

						JSUtil.SubmitForm(this,"parent.frames['frame_main_B'].rolecomplete_main_B");

						Table_Init();
						break;
					}
						#endregion

						#region  删除表格行
					case "btnCutrow":
					{
						Session.Remove("Event");


						if (ViewState["DTables"] !=null)
						{
							DTable=(DataTable)ViewState["DTables"];
							DataGridPro_DelRow(Hidden1.Value ,DTable);
						}
						break;
					}

						#endregion

						#region//保存表格行信息及"btnSave2"

					case "btnSave2":                                  //保存表格行信息
					{
						Session.Remove("Event");

						// Posted input values are copied into the table first, so the tables
						// handed over carry the latest 数量 and 原因码.
						DataGridPro_TOtable((DataTable)ViewState["DTables"]);
						
						//没有保存完工单时,将经过修改的表格显示的内容传至下一页，同时设置选项为保存
						Session["NEW_Table"]=ViewState["DTables"];
						Session["OLD_Table"]=ViewState["old_DTables"];
						

						Session.Add("Flag","Save");
						JSUtil.SubmitForm(this,"parent.frames['frame_main_T'].rolecomplete_main_T");
						// The inputs are drawn again: when main_T refuses the save, the next 保存
						// posts them once more.
						edit_DataGrid((DataTable)ViewState["DTables"]);
						
						
						break;
					}

						#endregion

						#region "//修改表格行信息"

					case "bg_edit":
					{
						Session.Remove("Event");
					
						// With no table loaded there is nothing to edit.
						if (ViewState["DTables"] ==null)
						{
							break;

						}
						else
						{
							ViewState.Add("Editing","ON");
							DTable=(DataTable)ViewState["DTables"];

							edit_DataGrid(DTable);

							Session.Add("Flag","bg_edit");
							//将修改选项发往下一页
							JSUtil.SubmitForm(this,"parent.frames['frame_main_T'].rolecomplete_main_T");

							//令隐形网页中的按钮设成不可用
							Session.Add("Event","bg_edit");
							// Event is set again after being removed, so the top frame, submitted
							// next, sees "bg_edit".
							JSUtil.SubmitForm(this,"parent.frames['frame_top'].rolecomplete_top");
						}
				
						break;
					}

						#endregion

						#region //完工并保存及完工

				
					case "end_Save":  //如果保存完工，则将视图中的DataGrid绑定的view_DataGrid置为空，显示一个空的表格

					{
						Session.Remove("Event");
						
						// The event is handed on under the same key for the top frame.
						Session.Add("Event","end_Save" );				
						JSUtil.SubmitForm(this,"parent.frames['frame_top'].rolecomplete_top");


						// The old table is dropped before the reload below, so it is rebuilt from
						// the database.
						ViewState.Remove("DTables");
						ViewState.Remove("OldTableRowNum");

						DataGridPro_Init(((string[])ViewState["senderNum"])[0]);
						// After 增加, senderNum holds the order and line, not the document: that
						// reload finds no line, and an empty table must not be edited and saved.
						if(DTable.Rows.Count==0)
							ViewState.Remove("DTables");
  
						break;
					}

						#endregion
					case "delete":
					{
						Session.Remove("Event");
						//如果视图中的DataGrid绑定的view_DataGrid为空，则不需进行操作

						if (ViewState["DTables"]!=null)
						{
						
							// Only a loaded table is passed on for deletion, via Flag "delete" to
							// main_T.
							Session.Add("Flag","delete");
							JSUtil.SubmitForm(this,"parent.frames['frame_main_T'].rolecomplete_main_T");
						}

						break;

					}
				}

			}

		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{   
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.rolecomplete_main_B_Init);
		}
		#endregion
		#region//	以下代码负责表格有关的方法


		//数量改变时的操作
		private void Chang(string str1  ,string str2)
		{
			
			// Copies the posted inputs into the ViewState table and then redraws the input cells
			// from it.
			DTable=(DataTable)ViewState["DTables"];
			DataGridPro_TOtable(DTable);

			edit_DataGrid(DTable);

			

		}

		
		//	当工序区有变动时，将相应的数据存入表中
		private void  DataGridPro_TOtable(DataTable DTable)
		{
			// Row i of the grid maps to row i of the table, so both must have been bound from the
			// same rows. Input names follow edit_DataGrid's Name{i}Row{column} pattern, with 4 for
			// 数量 and 5 for 原因码.
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count ;i++)
			{

				DTable.Rows[i]["数量"]=Request.Form["Name"+i.ToString()+"Row4"];
				DTable.Rows[i]["原因码"]=Request.Form["Name"+i.ToString()+"Row5"];
			}

			// Written back so the next post sees the edited values.
			ViewState["DTables"]=   DTable;
			
		}
		
		//当弹出选择窗口时赋值；
		private void IsOnDBClick(string str)
		{


			DTable=(DataTable)ViewState["DTables"];

			

			// Only names ending in Row5 match, so only the 原因码 input opens the reason dialog. For
			// example, "Name1Row5" sets RowNum and saves the inputs before the dialog opens.
			for (int i=0;i<	DTable.Rows.Count;i++ )
			{
				if( "Name"+i.ToString() +"Row5"==str)
				{
					ViewState.Add("RowNum","Name"+i.ToString() +"Row5");

					//保存原因码到数据表中
					DataGridPro_TOtable(DTable);
					//弹出对话框
					JSUtil.OpenDialog(this,"rolemateriel_chooseSeason_dialog.aspx",550,450,"rolecomplete_main_B");
					
				}
			}
		}






		//将表格的内容显示给表的内容
		private void edit_DataGrid(DataTable DT)
		{
			string Name="";
			DTable=DT;
			// Counts come from the bound grid, so this must run after DataBind.
			int Row_number =DataGridPro1.theDataGrid.Items.Count;
			int Column_number=DataGridPro1.theDataGrid.Columns.Count;
			
			for(int i=0;i<Row_number;i++)
			{
				// Every cell is centered. Columns 4 and 5 get inputs named Name{i}Row{column}: row
				// 0, column 4 is "Name0Row4", the key DataGridPro_TOtable reads. Values are
				// HtmlEncoded, and an empty 数量 is shown as 0.
				for(int Column=0;Column<Column_number;Column++)
				{
					//设置表项的名称
					Name="Name"+i.ToString()+"Row"+ Column.ToString();
					//设成居中
					((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[Column].Style.Add("TEXT-ALIGN","center"); 


					//添加第4列内容
					if(Column==4)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[Column].Text =string
							.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightblue\" value=\"{1}\" type=\"text\"  onkeydown=\"MyOnKeyDown()\" onkeyup=\"MyOnKeyUp()\" OnFocus=\"return  DataGridPro_OnFocus('{2}')\">",Name,Server.HtmlEncode(DTable.Rows[i]["数量"].ToString()==""? "0":DTable.Rows[i]["数量"].ToString()),Name);
					}


					//添加第5列内容
					if(Column==5)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[Column].Text =string
							.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:lightyellow\" title=\"请双击文本框\"  value=\"{1}\" type=\"text\"  ondblclick=\"Onclick('{2}',this);\" OnFocus=\"return  DataGridPro_OnFocus('{3}')\" onchange=\"Chang('{4}',this);\">",Name,Server.HtmlEncode(DTable.Rows[i]["原因码"].ToString()),Name,Name,Name);
					}
					
				}
			}
		}

		//进行初始化表格显示，用于第一次进入系统的显示
		private void Table_Init()
		{
			
			// WHERE 1=2 returns no rows but the full column set, so the grid binds with headers
			// only. 行号='' is a placeholder column that DataGridShow fills.
			string sqlcmd =  " SELECT  行号='' ,  生产控制_工序不良.单据编号 , 生产控制_工序不良.单据行号 ,  生产控制_工序不良.工序名称 as 工序代号 ,   " ;
			sqlcmd += " 生产控制_工序不良.原因码 ,              生产控制_工序不良.数量 ,  生产控制_工序不良.单据日期 ,     " ;
			sqlcmd += " 生产控制_工序不良.工序号 as 工序行号 ,  生产控制_工序不良.生产订单号 ,   生产控制_工序不良.生产订单行号 ,     " ;
			sqlcmd += " 生产控制_工序不良.物料编号 ,            生产控制_工序不良.创建日期,  生产控制_工序不良.创建人,    " ;
			sqlcmd += " 生产控制_工序不良.修改日期,             生产控制_工序不良.修改人,  工艺路线_工序隶属.工序名称  " ;
			sqlcmd +="  FROM 生产控制_工序不良 ,               工艺路线_工序隶属  " ;
			sqlcmd += "  WHERE 1=2  " ;


			DBZenberia Table_init= new DBZenberia();
			Table_init.ExecuteSelectCommand(sqlcmd ,"工序不良_工序隶属");

			//清空数据表中的记录
			if(DTable!=null)
			{
				DTable.Clear();
			}
			DTable=Table_init.theDataSet.Tables["工序不良_工序隶属"];

			ViewState["DTable"]=DTable	;


			//显示该数据
			DataGridShow(DTable);
			
		}

		//以下的方法实现根据给出数据表显示数据
		private void DataGridShow(DataTable DT)
		{
			// 行号 is renumbered from 1 on every display, so after a deletion three rows read 1, 2,
			// 3 again.
			for (int i=0;i<DT.Rows.Count ;i++)
			{
				DT.Rows[i]["行号"]=i+1;
			}
	
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();

		}

		//	进行生产完工单时，表格显示的初始化
		private void DataGridPro_Init(string str)
		{
			string sqlcmd =  " SELECT   行号='' ,  生产控制_工序不良.单据编号 , 生产控制_工序不良.单据行号 ,  生产控制_工序不良.工序名称 as 工序代号 ,   " ;
			sqlcmd += " 生产控制_工序不良.原因码 ,              生产控制_工序不良.数量 ,  生产控制_工序不良.单据日期 ,     " ;
			sqlcmd += " 生产控制_工序不良.工序号 as 工序行号 ,  生产控制_工序不良.生产订单号 ,   生产控制_工序不良.生产订单行号 ,     " ;
			sqlcmd += " 生产控制_工序不良.物料编号 ,       生产控制_工序不良.创建日期,  生产控制_工序不良.创建人,    " ;
			sqlcmd += " 生产控制_工序不良.修改日期,           生产控制_工序不良.修改人,  工艺路线_工序隶属.工序名称  " ;
			sqlcmd +="  FROM 生产控制_工序不良 ,           工艺路线_工序隶属  " ;
			// The 单据编号 is embedded as a literal after SqlText doubles its quotes. The join keeps
			// only lines whose 工序名称 matches a 工序编号.
			sqlcmd += "  WHERE ( 工艺路线_工序隶属.工序编号 = 生产控制_工序不良.工序名称 ) and   ( ( 生产控制_工序不良.单据编号 = '" + SqlText(str) + "' ) )   " ;

			DBZenberia Table_init= new DBZenberia();
			Table_init.ExecuteSelectCommand(sqlcmd ,"工序不良_工序隶属");

			//清空数据表中的记录
			if(DTable!=null)
			{
				DTable.Clear();
			}
			DTable=Table_init.theDataSet.Tables["工序不良_工序隶属"];

			// Both keys are set from this load.
			ViewState["DTables"]=DTable;
			ViewState["old_DTables"]=DTable;
			//显示该数据
			DataGridShow(DTable);

		}

		//表格显示的初始化
		private void ADD_Table_Init(string str1 , string str2)
		{
			string sqlcmd =  " SELECT   行号='' , 生产控制_任务工序.生产订单号 ,  生产控制_任务工序.生产订单行号 ,  生产控制_任务工序.工序号 as 工序行号 ,    " ;
			sqlcmd += "  生产控制_任务工序.工序名称 as 工序代号 ,    生产控制_任务工序.物料编号,   工艺路线_工序隶属.工序名称 ,    数量='',    原因码=''  " ;
			sqlcmd +="  FROM 生产控制_任务工序 ,     工艺路线_工序隶属   " ;
			// *= is SQL Server's legacy left outer join, which keeps every 生产控制_任务工序 row even
			// without a matching 工序编号. 数量 and 原因码 start as empty strings for the inputs.
			sqlcmd += "  WHERE ( 生产控制_任务工序.工序名称  *= 工艺路线_工序隶属.工序编号) and  " ;
			sqlcmd += "  ( ( 生产控制_任务工序.生产订单号 = '" + SqlText(str1) + "' )  and ( 生产控制_任务工序.生产订单行号 = '"+SqlText(str2) +"' ) ) " ;

			DBZenberia Table_init= new DBZenberia();
			Table_init.ExecuteSelectCommand(sqlcmd ,"任务工序_工序隶属");

			//清空数据表中的记录
			if(DTable!=null)
			{
				DTable.Clear();
			}
			DTable=Table_init.theDataSet.Tables["任务工序_工序隶属"];

			ViewState["DTables"]=DTable;
			//显示该数据
			DataGridShow(DTable);

		}

		//将字符串中的单引号转义，以便放入SQL语句的字符串常量中
		private static string SqlText(string str)
		{
			// null passes through unchanged; otherwise each ' becomes '', so A'1 becomes A''1.
			if (str == null)
			{
				return str;
			}
			return str.Replace("'", "''");
		}

		//当接收到删除某项的消息时，进行删除特定的行
		private void DataGridPro_DelRow(string str ,DataTable DT)
		{
			DTable=DT;
			//如果只有一个标准工序时，不能删除
			if (DTable.Rows.Count  <2)
			{
				// With fewer than two rows nothing is removed, so the last row cannot be deleted.
				return ;
			}

			for(int i=0;i<DTable.Rows.Count;i++)
			{
				// Any of the row's inputs named Row3, Row4, Row5 or Row7 identifies it. The table
				// is then renumbered, rebound, and its inputs are redrawn.
				if("Name"+i.ToString()+"Row5"==str ||"Name"+i.ToString()+"Row3"==str
					||"Name"+i.ToString()+"Row4"==str  ||"Name"+i.ToString()+"Row7"==str) 
				{
					DTable.Rows.RemoveAt(i);
				}
			}

			DataGridShow(DTable);
			edit_DataGrid(DTable);
		}

		//以上代码完了，负责表格有关的方法			

		#endregion
		//初始化表格显示，添加表头
		private void rolecomplete_main_B_Init(object sender, System.EventArgs e)
		{
			// Rows cannot be selected; edits happen through the rendered inputs.
			DataGridPro1.bAllowSelection = false;
			
			string [] headinfor ={"行号","工序行号","工序代号","工序名称","数量","原因码"};


			for(int i=0;i<headinfor.Length;i++)
			{
				System.Web.UI.WebControls.BoundColumn TempCol=new System.Web.UI.WebControls.BoundColumn();

				TempCol.HeaderText =headinfor[i];
				// DataField equals the header, so every load query must yield these exact names.
				// This is why 工序名称 and 工序号 are aliased to 工序代号 and 工序行号.
				TempCol.DataField =headinfor[i];

				//将第一列设成红色
				if (i==0)
				{
					TempCol.HeaderStyle.CssClass ="MustFillItem";
				}

				DataGridPro1.theDataGrid.Columns.Add(TempCol);
			}

		}

		
	}
}
