/*
 * Shows planned-cost rows joined with material data in a grid and carries out commands left in the
 * session by other pages. Init wires the SQL objects, resets the session keys that steer the page
 * on a first request and publishes the field list, then adds one bound column per name in
 * "ShowFields". Page_Load reloads the whole join into workTable with CreatDataTable, builds a
 * filtered and sorted DataView and binds it to DataGridPro1. The session key "Event" chooses
 * search, show-all, filter, range, output or print, and each named case sets "Event" to null so
 * that it runs only once.
 */
using System;
using System.ComponentModel;
using System.Data ;
using System.Web ;
using System.Web.SessionState ;
using System.Web.UI ;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.ProductData.StandardCost
{
	public class costquery_main : System.Web.UI.Page
	{
		/// <summary>
		/// Replaced by a fresh copy on every CreatDataTable call; both CreatDataView overloads
		/// filter and sort this table.
		/// </summary>
		protected System.Data.DataTable workTable = new DataTable("CostQueryTable");		//用于查询排序及输出操作的临时源数据表
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
		protected DataSet    theDataSet = new DataSet();
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Sort column list passed to ShowAll; it always holds exactly one name here.
		/// </summary>
		private string[] OrderStr;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if ( Session["uid"]==null || Session["uid"].ToString()=="" )
			{
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx" );
				Response.End();
			}

			//新的页面
			if ( !IsPostBack )
			{
				string[] sx = {Session["KeyField"].ToString()};
				// Init runs before Load and has just set "KeyField", so a first request shows
				// every row sorted by 物料编号.
				CreatDataTable();				//生成临时源数据表
				OrderStr = new string[1];
				OrderStr[0] = Session["KeyField"].ToString();
				// An empty condition means no row filter, so every loaded row is shown.
				this.ShowAll("",OrderStr);
			}

			// The event is handled on the first request too; in that case the table is loaded and
			// bound a second time.
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "Search":
						string OrderField;
						// A missing "OrderField" becomes "", which the string overload of
						// CreatDataView replaces with "KeyField".
						if (Session["OrderField"] != null)
						{
							OrderField = Session["OrderField"].ToString();
						}
						else
						{
							OrderField = "";
						}
						CreatDataTable();
						// "EventArg" holds plain search text here, matched with LIKE against every
						// column.
						this.Filter(Session["EventArg"].ToString(), OrderField);
						Session["Event"] = null;
						break;
					case "ShowAll":
						OrderStr = new string[1];
						if (Session["OrderField"] != null)
						{
							OrderStr[0]= Session["OrderField"].ToString();
						}
						else
						{
							OrderStr[0] = Session["KeyField"].ToString();
						}
						CreatDataTable();
						this.ShowAll("",OrderStr);
						Session["Event"] = null;
						break;
					// Unlike "Search", this case passes "EventArg" straight to the DataView as a
					// RowFilter expression.
					case "Filter":
						OrderStr = new string[1];
						if (Session["OrderField"] != null)
						{
							OrderStr[0]= Session["OrderField"].ToString();
						}
						else
						{
							OrderStr[0] = Session["KeyField"].ToString();
						}
						CreatDataTable();
						this.ShowAll(Session["EventArg"].ToString(), OrderStr);
						Session["Event"] = null;
						break;
					// Shows a range of material numbers, always sorted by the key field. With
					// "RecordStart" "A1" and "RecordEnd" "A9" the condition becomes "物料编号 >= 'A1'
					// and 物料编号 <= 'A9'"; quotes in either bound are doubled.
					case "FindAll":
						OrderStr = new string[1];
						OrderStr[0] = Session["KeyField"].ToString();
						CreatDataTable();
						string Condition = "物料编号 >= " ;
						if(Session["RecordStart"] != null)
							Condition= Condition + "'" + Session["RecordStart"].ToString().Replace("'", "''") + "' ";
						else
							Condition+= "''";

						// The upper bound is added only when a start was given and the end is
						// non-empty; without a start the lower bound is ''.
						if (Session["RecordEnd"] != null && Session["RecordStart"] != null && Session["RecordEnd"].ToString() != "")
							Condition= Condition + " and 物料编号 <= '" + Session["RecordEnd"].ToString().Replace("'", "''") + "'";
						this.ShowAll(Condition ,OrderStr);
						Session["Event"] = null;
						break;
					// Output uses the grid's current contents; the table is not reloaded.
					case "Output":
						this.Output();
						Session["Event"] = null;
						break;
					case "Print":
						// "Event" is cleared before the print script is registered.
						Session["Event"] = null;
						this.Print(DataGridPro1.theDataGrid);
						break;
					default:
						break;
				}
			}
		}

		
		#region 杂项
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
			this.Init += new System.EventHandler(this.costquery_main_Init);
		}
		#endregion

		#region  数据服务程序
		//编程人员必须自己添加的部分		
		private void PrepareSqlOperation() 
		{
			// Called from Init on every request, so the adapter is wired before any Fill in
			// Page_Load; all commands share sqlConnection1.
			theSqlSelectCommand.Connection = sqlConnection1;
			theSqlInsertCommand.Connection = sqlConnection1;
			theSqlDeleteCommand.Connection = sqlConnection1;
			theSqlUpdateCommand.Connection = sqlConnection1;
			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;
	
		}


		//用于把符合查询条件的记录填充至数据表成为源数据表
		protected void CreatDataTable()
		{
			// The WHERE join keeps only materials that have a row in 计划成本_成本主表.
			string strSelect = "SELECT [计划成本_成本主表].物料编号, [物料档案_基本档案].物料名称,"
				+ "[物料档案_基本档案].物料规格,    [物料档案_基本档案].物料序号,"
				+ "[计划成本_成本主表].当前材料增值,"+ "[计划成本_成本主表].当前人工增值 ,"
				+ "[计划成本_成本主表].当前制造增值 ,"+ "[计划成本_成本主表].当前材料累计,"
				+ "[计划成本_成本主表].当前人工累计, "+"[计划成本_成本主表].当前制造累计,"
				+ "[计划成本_成本主表].计划材料增值,"+ "[计划成本_成本主表].计划人工增值, "
				+ "[计划成本_成本主表].计划制造增值, "+"[计划成本_成本主表].计划材料累计,"
				+ "[计划成本_成本主表].计划人工累计, "+"[计划成本_成本主表].计划制造累计  "
				+ "FROM 物料档案_基本档案,计划成本_成本主表 WHERE [物料档案_基本档案].物料编号 = [计划成本_成本主表].物料编号" ;

			this.theSqlSelectCommand.CommandText = strSelect;
			this.theSqlDataAdapter.Fill(theDataSet,"成本主表");

            
			// CreatDataTable can run twice in one request and Clear keeps the schema, so the check
			// stops the computed columns from being added twice, which would throw.
			if (!theDataSet.Tables["成本主表"].Columns.Contains("当前成本增值合计"))
			{
			// Each total is a DataTable expression column computed per row, e.g. 1.5 + 2 + 3 gives
			// 6.5.
			theDataSet.Tables["成本主表"].Columns.Add("当前成本增值合计",typeof(double),"当前人工增值 + 当前制造增值 + 当前材料增值");
			theDataSet.Tables["成本主表"].Columns.Add("计划成本增值合计",typeof(double),"计划人工增值 + 计划制造增值 + 计划材料增值");
			theDataSet.Tables["成本主表"].Columns.Add("当前成本累计合计",typeof(double),"当前人工累计 + 当前制造累计 + 当前材料累计");
			theDataSet.Tables["成本主表"].Columns.Add("计划成本累计合计",typeof(double),"计划人工累计 + 计划制造累计 + 计划材料累计");
			}

			// Copy takes the schema, rows and expression columns; Clear then empties theDataSet
			// but keeps its tables, so the next Fill reuses them.
			workTable = theDataSet.Tables["成本主表"].Copy();
			theDataSet.Clear();

		}

		
		//用于把数据表中指定多个字段排序及构造显示的视图
		protected System.Data.DataView CreatDataView(string Codition, string[] SortFields)
		{
			// The sort fields are joined with commas, e.g. {"物料编号","物料名称"} gives "物料编号,物料名称"; an
			// empty array gives "", meaning no sort.
			string Sort;
			if (SortFields.Length > 0)
			{
				Sort = SortFields[0];
				for (int i = 1; i<SortFields.Length; i++)
				{
					Sort = Sort + "," + SortFields[i];
				}
			}
			else
			{
				Sort="";
			}
                
			System.Data.DataView dataView1 = new DataView(workTable, Codition, Sort, DataViewRowState.CurrentRows);
			dataView1.AllowDelete = true;
			dataView1.AllowEdit = true;
			dataView1.AllowNew = true;
			dataView1.ApplyDefaultSort = true;//这个属性 两个DataView 的RowFilter为不同时
			return dataView1;
		}

		//返回符合查询条件及排序的DataView对象
		protected System.Data.DataView CreatDataView(string FilterStr, string OrderField)
		{
			// Builds one OR of LIKE tests over every column, with numeric columns converted to
			// text. "12" matches 物料编号 "A123" or a 当前材料增值 of 12.5; a null FilterStr becomes '%%',
			// which matches any non-null value.
			string RowFilter="";
			if (OrderField == null || OrderField == "")
			{
				OrderField = Session["KeyField"].ToString();
			}
			if (FilterStr != null)
			{
				// Doubling quotes keeps text such as O'Brien inside the LIKE literal as O''Brien.
				FilterStr = FilterStr.Replace("'", "''");
			}

			RowFilter = RowFilter + "Convert(当前材料增值,'System.String') like '%" + FilterStr + "%' ";
			RowFilter = RowFilter + " or Convert(当前材料累计,'System.String') like '%" + FilterStr + "%' ";
			RowFilter = RowFilter + " or Convert(计划材料增值,'System.String') like '%" + FilterStr + "%' ";
            RowFilter = RowFilter + " or Convert(计划材料累计,'System.String') like '%" + FilterStr + "%' ";
			RowFilter = RowFilter + " or Convert(当前人工增值,'System.String') like '%" + FilterStr + "%' ";
            RowFilter = RowFilter + " or Convert(当前人工累计,'System.String') like '%" + FilterStr + "%' ";
			RowFilter = RowFilter + " or Convert(计划人工增值,'System.String') like '%" + FilterStr + "%' ";
            RowFilter = RowFilter + " or Convert(计划人工累计,'System.String') like '%" + FilterStr + "%' ";
			RowFilter = RowFilter + " or Convert(当前制造增值,'System.String') like '%" + FilterStr + "%' ";
            RowFilter = RowFilter + " or Convert(当前制造累计,'System.String') like '%" + FilterStr + "%' ";
			RowFilter = RowFilter + " or Convert(计划制造增值,'System.String') like '%" + FilterStr + "%' ";
            RowFilter = RowFilter + " or Convert(计划制造累计,'System.String') like '%" + FilterStr + "%' ";
			RowFilter = RowFilter + " or Convert(当前成本增值合计,'System.String') like '%" + FilterStr + "%' ";
            RowFilter = RowFilter + " or Convert(计划成本增值合计,'System.String') like '%" + FilterStr + "%' ";
			RowFilter = RowFilter + " or Convert(当前成本累计合计,'System.String') like '%" + FilterStr + "%' ";
            RowFilter = RowFilter + " or Convert(计划成本累计合计,'System.String') like '%" + FilterStr + "%' ";

			RowFilter = RowFilter + " or 物料编号 like '%" + FilterStr + "%' ";
        
			RowFilter = RowFilter + " or 物料名称 like '%" + FilterStr + "%' ";
			RowFilter = RowFilter + " or 物料规格 like '%" + FilterStr + "%' ";
			RowFilter = RowFilter + " or 物料序号 like '%" + FilterStr + "%' ";


			// The single OrderField is the sort; an unknown column name makes the DataView
			// constructor throw.
			System.Data.DataView dataView1 = new DataView(workTable, RowFilter, OrderField, DataViewRowState.CurrentRows);
			dataView1.AllowDelete = true;
			dataView1.AllowEdit = true;
			dataView1.AllowNew = true;
			dataView1.ApplyDefaultSort = true;//这个属性 两个DataView 的RowFilter为不同时 
           
			return dataView1;
		}
		
		//在页面的DataGrid控件中显示符合查询要求的数据记录
		protected void Filter(string filter, string order)
		{			
			this.BindDataGrid(this.CreatDataView(filter,order));
		}

		//将一个DataView对象绑定至页面的DataGrid控件
		private void BindDataGrid(System.Data.DataView view)
		{
			this.DataGridPro1.DataSource = view;
			DataGridPro1.DataBind();
		}
		//按条件和排序字段显示源数据表
		protected void ShowAll(string codition, string[] SortFields)
		{
			this.BindDataGrid(this.CreatDataView(codition, SortFields));
		}

		#endregion

		#region 打印和输出
		/// <summary>
		/// Emits client script with one col descriptor per visible column. Cols is sized for all
		/// columns, but t counts only visible ones, so Join takes the first t; headers A and B give
		/// SetColWidth="&lt;col colKey='A' .../&gt;"+"&lt;col colKey='B' .../&gt;".
		/// </summary>
		private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
		{
			string printScript = "<script language=javascript>";
			DataGridColumn printGridColumn;
			string[] Cols = new string[theDataGrid.Columns.Count];
			int t=0;
			for(int i =0;i<theDataGrid.Columns.Count;i++)
			{
				printGridColumn  = theDataGrid.Columns[i];
				if(printGridColumn.Visible)
					Cols[t++]="\"<col colKey='" + printGridColumn.HeaderText + "' colWidth='100' colSelect='block'/>\"";
			}
			string COL = string.Join("+",Cols,0,t);
			printScript = printScript + "SetColWidth=" +COL +";\n";
			printScript = printScript + "title1=\"计划成本_成本主表\";\n";
			printScript = printScript + "Print(\"计划成本_成本主表\");";
			printScript = printScript + "</script>";
			// The script runs when the page loads in the browser and calls a client-side Print
			// function the page must provide.
			RegisterStartupScript("_print", printScript);
		}
		private void Output()
		{
			// The grid's source table is handed to Output.aspx through the session key
			// "dtOutputSrc" and shown in a modal dialog.
			System.Data.DataTable theData = DataGridPro1.GenSourceTable();
			theData.TableName = "计划成本_成本主表";
			Session["dtOutputSrc"]=theData;
			string outputScript = "<script language=javascript>" ;
			outputScript += "window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			outputScript += "</script>";
			// Response.Write puts the script in the response ahead of the page markup, so the
			// dialog opens as the response arrives.
			Response.Write(outputScript);
		}
		#endregion

		/// <summary>
		/// Runs in Init, before Page_Load, which is why "KeyField" already exists when Page_Load
		/// reads it. Columns are created in code, so they are added again on every request.
		/// </summary>
		private void costquery_main_Init(object sender, System.EventArgs e)
		{
			this.PrepareSqlOperation();//今后编程人员添加的部分 

			if (!IsPostBack)
			{
				//清除Session中用于控制页面运行的字段信息
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("RecordStart");
				Session.Remove("RecordEnd");
				Session.Remove("NoOrderFields");

				//Session中保存字段信息

				string [] strField = {"物料编号", "物料名称","物料规格","物料序号",
										 "当前材料增值" ,
										 "当前人工增值" ,
										 "当前制造增值" ,
										 "当前成本增值合计",
										 "当前材料累计" ,
										 "当前人工累计" ,
										 "当前制造累计" ,
										 "当前成本累计合计",
										 "计划材料增值",
										 "计划人工增值",
										 "计划制造增值",
										 "计划成本增值合计",
										 "计划材料累计",
										 "计划人工累计",
										 "计划制造累计",
										 "计划成本累计合计"};
				// "AllFields" and "ShowFields" start as the same array instance.
				Session.Add("AllFields",strField);
				Session.Add("ShowFields",strField);
				Session.Add("KeyField",strField[0]);
				Session.Add("NoOrderFields","");

				//设置自定义服务器控件属性
				this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
				this.DataGridPro1.bAllowSelection = false;
				this.DataGridPro1.bAllowMultiSelection = false;
			}

			// If "ShowFields" is missing the grid gets no columns.
			string[] FieldGroup = (string[])Session["ShowFields"];
			if (FieldGroup == null)
				return;
			// GetUpperBound(0) is Length - 1, so each field name becomes one column, used both as
			// header and data field.
			for (int i = 0; i<= FieldGroup.GetUpperBound(0); i++)
			{
				BoundColumn myColumn = new BoundColumn();
				myColumn.HeaderText = FieldGroup[i];
				myColumn.DataField = FieldGroup[i];
				this.DataGridPro1.theDataGrid.Columns.Add(myColumn);
			}
		}
	}
}
