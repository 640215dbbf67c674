/*
 * Shows a grid that compares 当前 and 计划 cost values per material and adds six computed variance
 * columns. It re-queries the grid from a command that other pages leave in session. On a first
 * visit, Init stores the field lists and key field in session and builds the bound columns, and
 * Load then binds every row. On later requests, Session["Event"] picks a method, which reads the
 * sort field, the SQL condition in Session["differencecostID"] and Session["EventArg"]. Every
 * query goes through GetAlldata, which fills the shared DataSet.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

namespace brametra.ProductData.StandardCost
{
	/// <summary>
	/// 此类源于指定的表 基础信息_成本差异
	/// </summary>
	public class differencecost_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// The four commands share one connection and are wired to the adapter in
		/// PrepareSqlOperation; only the select command gets its text, in GetAlldata.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
		/// <summary>
		/// Holds table 成本差异, which GetAlldata fills and every binding method reads.
		/// </summary>
		protected System.Data.DataSet theDataSet = new System.Data.DataSet();
		
		/// <summary>
		/// 在此处放置用户代码以初始化页面
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A session with no uid is sent to the login page before any data is read.
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// A first visit binds every row with no condition and no sort.
			if (!IsPostBack)
			{
				ShowAll(null, null);
			}

			// Session["Event"] is a one-shot command: each handled case sets it back to null so a
			// later postback does not repeat it, while an unknown value falls to default and stays
			// set.
			if (Session["Event"] != null)
			{
				int iReturn=0;
				switch (Session["Event"].ToString())
				{
					#region ShowAll
					case "ShowAll":
						string SoftField=null;
						if (Session["OrderField"] != null)
						{
							SoftField = Session["OrderField"].ToString();
						}
						else
						{
							// KeyField is stored by Init on the first visit as 物料编号; if that entry
							// were absent, ToString on null would throw here.
							SoftField = Session["KeyField"].ToString();
						}
						if (Session["differencecostID"] != null)
						{
							// A differencecostID value becomes raw SQL appended to the WHERE
							// clause in GetAlldata.
							iReturn = ShowAll(SoftField, Session["differencecostID"].ToString());
						}
						else
						{
							iReturn = ShowAll(SoftField, null);
						}
						Session["Event"] = null;
						break;
					#endregion
					
					#region Search
					// Unlike the other cases, Search has no KeyField fallback, so with no
					// OrderField the view keeps the query's row order.
					case "Search":
						SoftField=null;
						string Condition=null;
						if (Session["differencecostID"] != null)
						{
							Condition = Session["differencecostID"].ToString();
						}
						if (Session["OrderField"] != null)
						{
							SoftField = Session["OrderField"].ToString();
						}
						// A return of -1 means loading or binding failed; the exception text was
						// already written to the response.
						if(Search(SoftField, Condition) == -1)
						{
							JSUtil.Alert(this, "搜索不成功");
						}
						Session["Event"] = null;
						break;
					#endregion

					#region Filter
					// Filter passes EventArg unchanged as a DataView row filter and sorts like
					// ShowAll.
					case "Filter":
						SoftField=null;
						Condition=null;
						if (Session["OrderField"] != null)
						{
							SoftField = Session["OrderField"].ToString();
						}
						else
						{
							SoftField = Session["KeyField"].ToString();
						}
						if (Session["differencecostID"] != null)
						{
							Condition = Session["differencecostID"].ToString();
						}
						if(Filter(SoftField, Condition) == -1)
						{
							JSUtil.Alert(this, "筛选不成功");
						}
						Session["Event"] = null;
						break;
					#endregion
					
					#region FindAll
					// Same work as ShowAll, but a failed load raises an alert, whereas the ShowAll
					// case ignores iReturn.
					case "FindAll":
						SoftField=null;
						if (Session["OrderField"] != null)
						{
							SoftField = Session["OrderField"].ToString();
						}
						else
						{
							SoftField = Session["KeyField"].ToString();
						}
						if (Session["differencecostID"] != null)
						{
							if(ShowAll(SoftField, Session["differencecostID"].ToString()) == -1)
								JSUtil.Alert(this, "查询不成功");
						}
						else
						{
							if(ShowAll(SoftField, null) == -1)
								JSUtil.Alert(this, "查询不成功");
						}
						Session["Event"] = null;
						break;
					#endregion
					
					#region Output
					case "Output":
						// Output reads the grid as it is currently bound, so it exports whatever
						// the last search or filter left showing.
						Output();
						Session["Event"] = null;
						break;
					#endregion
					
					#region Print
					case "Print":
						// The event is cleared before Print, which only registers a startup script
						// and does not query the database.
						Session["Event"] = null;
						Print(DataGridPro1.theDataGrid);
						break;
					#endregion

					default:
						break;
				}
			}
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent must come first: base.OnInit raises Init, and the
			// differencecost_main_Init handler is attached only inside InitializeComponent.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.differencecost_main_Init);
		}
		#endregion

		/// <summary>
		/// SqlCommand 初始化
		/// </summary>
		private void PrepareSqlOperation()
		{
			// The adapter opens and closes this connection itself during Fill, so no code here
			// opens it.
			this.theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];

			this.theSqlSelectCommand.Connection = this.theSqlConnection;
			this.theSqlInsertCommand.Connection = this.theSqlConnection;
			this.theSqlDeleteCommand.Connection = this.theSqlConnection;
			this.theSqlUpdateCommand.Connection = this.theSqlConnection;

			this.theSqlDataAdapter.SelectCommand = this.theSqlSelectCommand;
			this.theSqlDataAdapter.InsertCommand = this.theSqlInsertCommand;
			this.theSqlDataAdapter.DeleteCommand = this.theSqlDeleteCommand;
			this.theSqlDataAdapter.UpdateCommand = this.theSqlUpdateCommand;
		}

		/// <summary>
		/// 从数据库中获取全部数据
		/// </summary>
		protected int GetAlldata(string Condition)
		{
			// Joins the material master and the cost master on 物料编号 and returns the four material
			// columns plus the 当前/计划 pairs.
			this.theSqlSelectCommand.CommandText = "Select "+
				"A.物料编号,"+
				"A.物料名称,"+
				"A.物料规格,"+
				"A.物料序号,"+
				"B.当前材料增值,"+
				"B.计划材料增值,"+ //差异=计划值-当前值
				"B.当前人工增值,"+
				"B.计划人工增值,"+
				"B.当前制造增值,"+
				"B.计划制造增值,"+
				"B.当前材料累计,"+
				"B.计划材料累计,"+
				"B.当前人工累计,"+
				"B.计划人工累计,"+
				"B.当前制造累计,"+
				"B.计划制造累计 "+
				"From 物料档案_基本档案 as A,计划成本_成本主表 as  B "+
				"Where A.物料编号=B.物料编号 ";
			// A null or blank condition leaves the join alone; any other text is appended after
			// "and", so it must be a valid predicate over aliases A and B.
			if ( (Condition!=null) && (Condition.Trim() != "") )
			{
				this.theSqlSelectCommand.CommandText += " and " + Condition;
			}
							
			try
			{
				// Fill creates the table; each variance column then takes the data type of a 当前
				// column, and that type governs its expression result.
				this.theSqlDataAdapter.Fill( theDataSet, "成本差异" );
				DataColumn dc1; //材料增值差异
				dc1 = new DataColumn("材料增值差异", theDataSet.Tables["成本差异"].Columns["当前材料增值"].DataType);
				theDataSet.Tables["成本差异"].Columns.Add(dc1);
				DataColumn dc2; //人工增值差异
				dc2 = new DataColumn("人工增值差异", theDataSet.Tables["成本差异"].Columns["当前人工增值"].DataType);
				theDataSet.Tables["成本差异"].Columns.Add(dc2);
				DataColumn dc3; //制造增值差异
				dc3 = new DataColumn("制造增值差异", theDataSet.Tables["成本差异"].Columns["当前制造增值"].DataType);
				theDataSet.Tables["成本差异"].Columns.Add(dc3);
				DataColumn dc4; //材料累计差异
				dc4 = new DataColumn("材料累计差异", theDataSet.Tables["成本差异"].Columns["当前人工增值"].DataType);
				theDataSet.Tables["成本差异"].Columns.Add(dc4);
				DataColumn dc5; //人工累计差异
				dc5 = new DataColumn("人工累计差异", theDataSet.Tables["成本差异"].Columns["当前材料增值"].DataType);
				theDataSet.Tables["成本差异"].Columns.Add(dc5);
				DataColumn dc6; //制造累计差异
				dc6 = new DataColumn("制造累计差异", theDataSet.Tables["成本差异"].Columns["当前制造增值"].DataType);
				// Each expression below divides (plan − current) by plan. For example, plan 200
				// and current 150 give 50/200 = 0.25. When plan is 0, the denominator becomes the
				// numerator × 0.01, so plan 0 and current 30 give −30/−0.3 = 100. Plan 0 and
				// current 0 give 0/(1 × 0.01) = 0.
				theDataSet.Tables["成本差异"].Columns.Add(dc6);

				#region 增加 材料增值差异 列的计算方法
				// 如果是 计划材料增值 = 0 的情况，考虑分母是0的话处理为至少是1(100%)，如果分子都是0依然是0，则保持原来的显示;
				theDataSet.Tables["成本差异"].Columns["材料增值差异"].Expression = "(ISNULL(计划材料增值, 0) - ISNULL(当前材料增值, 0))/IIF(计划材料增值=0,IIF((ISNULL(计划材料增值, 0) - ISNULL(当前材料增值, 0))=0,1,(ISNULL(计划材料增值, 1) - ISNULL(当前材料增值, 0)))*0.01,ISNULL(计划材料增值, -1))";

				// 如果是 计划人工增值 = 0 的情况，考虑分母是0的话处理为至少是1(100%)，如果分子都是0依然是0，则保持原来的显示;
				theDataSet.Tables["成本差异"].Columns["人工增值差异"].Expression = "(ISNULL(计划人工增值, 0) - ISNULL(当前人工增值, 0))/IIF(计划人工增值=0,IIF((ISNULL(计划人工增值, 0) - ISNULL(当前人工增值, 0))=0,1,(ISNULL(计划人工增值, 1) - ISNULL(当前人工增值, 0)))*0.01,ISNULL(计划人工增值, -1))";

				// 如果是 计划制造增值 = 0 的情况，考虑分母是0的话处理为至少是1(100%)，如果分子都是0依然是0，则保持原来的显示;
				theDataSet.Tables["成本差异"].Columns["制造增值差异"].Expression = "(ISNULL(计划制造增值, 0) - ISNULL(当前制造增值, 0))/IIF(计划制造增值=0,IIF((ISNULL(计划制造增值, 0) - ISNULL(当前制造增值, 0))=0,1,(ISNULL(计划制造增值, 1) - ISNULL(当前制造增值, 0)))*0.01,ISNULL(计划制造增值, -1))";

				// 如果是 计划材料累计 = 0 的情况，考虑分母是0的话处理为至少是1(100%)，如果分子都是0依然是0，则保持原来的显示;
				theDataSet.Tables["成本差异"].Columns["材料累计差异"].Expression = "(ISNULL(计划材料累计, 0) - ISNULL(当前材料累计, 0))/IIF(计划材料累计=0,IIF((ISNULL(计划材料累计, 0) - ISNULL(当前材料累计, 0))=0,1,(ISNULL(计划材料累计, 1) - ISNULL(当前材料累计, 0)))*0.01,ISNULL(计划材料累计, -1))";

				// 如果是 计划人工累计 = 0 的情况，考虑分母是0的话处理为至少是1(100%)，如果分子都是0依然是0，则保持原来的显示;
				theDataSet.Tables["成本差异"].Columns["人工累计差异"].Expression = "(ISNULL(计划人工累计, 0) - ISNULL(当前人工累计, 0))/IIF(计划人工累计=0,IIF((ISNULL(计划人工累计, 0) - ISNULL(当前人工累计, 0))=0,1,(ISNULL(计划人工累计, 1) - ISNULL(当前人工累计, 0)))*0.01,ISNULL(计划人工累计, -1))";

				// 如果是 计划制造累计 = 0 的情况，考虑分母是0的话处理为至少是1(100%)，如果分子都是0依然是0，则保持原来的显示;
				theDataSet.Tables["成本差异"].Columns["制造累计差异"].Expression = "(ISNULL(计划制造累计, 0) - ISNULL(当前制造累计, 0))/IIF(计划制造累计=0,IIF((ISNULL(计划制造累计, 0) - ISNULL(当前制造累计, 0))=0,1,(ISNULL(计划制造累计, 1) - ISNULL(当前制造累计, 0)))*0.01,ISNULL(计划制造累计, -1))";
				#endregion
			}
			catch(System.Exception e)
			{
				// Any failure in Fill or while adding columns writes the exception text to the
				// page and returns −1, which every caller treats as failure.
				Response.Write(e.ToString());
				return -1;
			}
			return 0;
		}
	
		/// <summary>
		/// 显示所有数据
		/// </summary>
		protected int ShowAll(string SoftField, string Condition)
		{
			if (GetAlldata(Condition) == -1)
				return -1;
			try
			{
				#region 数据绑定
				// With a null SoftField the rows keep table order; otherwise SoftField is a
				// DataView sort string such as a column name.
				DataView dvi = new DataView(theDataSet.Tables["成本差异"], null, SoftField, DataViewRowState.CurrentRows);
				
				DataGridPro1.DataSource = dvi;
				DataGridPro1.DataBind();
				#endregion
			}
			catch(System.Exception e)
			{
				Response.Write(e.ToString());
				return -1;
			}
			return 0;
		}
	
		/// <summary>
		/// 搜索
		/// </summary>
		protected int Search(string SoftField, string Condition)
		{
			string sFilterString = null;
			if (Session["EventArg"] != null)
			{
				// The escaped text is wrapped in * wildcards and tested against every column
				// converted to a string, so numeric and computed columns match as well. For
				// example, text 12 keeps any row in which some column's string form contains 12.
				sFilterString = "Convert(物料编号,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
				sFilterString+=" or Convert(物料名称,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
				sFilterString+=" or Convert(物料规格,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
				sFilterString+=" or Convert(物料序号,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
				sFilterString+=" or Convert(当前材料增值,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
				sFilterString+=" or Convert(计划材料增值,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
				sFilterString+=" or Convert(材料增值差异,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
				sFilterString+=" or Convert(当前人工增值,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
				sFilterString+=" or Convert(计划人工增值,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
				sFilterString+=" or Convert(人工增值差异,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
				sFilterString+=" or Convert(当前制造增值,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
				sFilterString+=" or Convert(计划制造增值,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
				sFilterString+=" or Convert(制造增值差异,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
				sFilterString+=" or Convert(当前材料累计,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
				sFilterString+=" or Convert(计划材料累计,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
				sFilterString+=" or Convert(材料累计差异,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
				sFilterString+=" or Convert(当前人工累计,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
				sFilterString+=" or Convert(计划人工累计,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
				sFilterString+=" or Convert(人工累计差异,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
				sFilterString+=" or Convert(当前制造累计,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
				sFilterString+=" or Convert(计划制造累计,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
				sFilterString+=" or Convert(制造累计差异,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
			}
			// The filter names the computed variance columns, which exist only after GetAlldata
			// has refilled the table.
			if (GetAlldata(Condition) == -1)
				return -1;
			try
			{
				#region 数据绑定
				DataView dvi = new DataView(theDataSet.Tables["成本差异"], sFilterString, SoftField, DataViewRowState.CurrentRows);
				
				DataGridPro1.DataSource = dvi;
				DataGridPro1.DataBind();
				#endregion
			}
			catch(System.Exception e)
			{
				Response.Write(e.ToString());
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// Filter
		/// </summary>
		protected int Filter(string SoftField, string Condition)
		{
			string sFilterString = null;
			if (Session["EventArg"] != null)
			{
				// EventArg must be a complete RowFilter expression; an invalid one makes the
				// DataView constructor throw, which is reported and returns −1.
				sFilterString = Session["EventArg"].ToString();
			}
			if (GetAlldata(Condition) == -1)
				return -1;
			try
			{
				DataView dvi = new DataView(theDataSet.Tables["成本差异"], sFilterString, SoftField, DataViewRowState.CurrentRows);
				DataGridPro1.DataSource = dvi;
				DataGridPro1.DataBind();
			}
			catch(System.Exception e)
			{
				Response.Write(e.ToString());
				return -1;
			}
			return 0;
		}
		#region 导出 & 打印
		/// <summary>
		/// Output this instance.
		/// </summary>
		private void Output()
		{
			// The table is handed over through Session["dtOutputSrc"], and its name is set before
			// it is stored.
			DataTable dt = DataGridPro1.GenSourceTable();
			dt.TableName = "基础信息_成本差异";
			Session["dtOutputSrc"] = dt;
			string strScript="<script language=javascript>";
			// Server.UrlEncode keeps the title intact in the query string, and sSrc names the page
			// that Frame.aspx loads.
			strScript+= "window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			strScript+="</script>";
			Response.Write(strScript);
		}

		/// <summary>
		/// 打印
		/// </summary>
		/// <param name="theDataGrid">要打印的DataGrid</param>
		private void Print(DataGrid theDataGrid)
		{
			// 注册打印用的数据
			string strScript = "<script language=javascript>";
			// The array is sized for all columns, but only the first j slots are filled, with
			// visible columns, and Join reads only those j.
			string[] strColumns = new string[theDataGrid.Columns.Count];

			int j=0;
			for(int i=0; i < theDataGrid.Columns.Count; i++)
			{
				DataGridColumn col = theDataGrid.Columns[i];
				if(col.Visible)
				{
					// For example, with visible headers 物料编号 and 物料名称 the script assigns two
					// quoted col tags joined by +, each with width 100.
					strColumns[j++] = "\"<col colKey='" + col.HeaderText + "' colWidth='100' colSelect='block'/>\"";
				}
			}

			string strColumns2 = String.Join("+", strColumns, 0, j);
			
			strScript+="SetColWidth="+strColumns2+";\n";
			strScript+="title1=\"基础信息_成本差异\";\n";
			strScript+="Print(\"基础信息_成本差异\");";
			strScript+="</script>";

			// The key _print means only the first registration in a request is emitted.
			RegisterStartupScript("_print", strScript);
		}
		#endregion

		/// <summary>
		/// Runs on every request: it wires the SQL objects and rebuilds the bound columns from
		/// Session["ShowFields"]; the session setup runs only on a first visit.
		/// </summary>
		private void differencecost_main_Init(object sender, System.EventArgs e)
		{
			PrepareSqlOperation();

			// 在此处放置初始化页的用户代码
			if (!IsPostBack)
			{
				// Clears settings left from an earlier visit, including the SQL condition, so the
				// grid starts unfiltered and unsorted.
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("RecordStart");
				Session.Remove("RecordEnd");
				Session.Remove("NoOrderFields");

				Session.Remove("differencecostID");

				// Four material columns come first, then each 当前/计划 pair followed by its variance;
				// every name must match a column of 成本差异, or binding throws.
				String[] sAllFields = new String[22];
				sAllFields[0] = "物料编号";
				sAllFields[1] = "物料名称";
				sAllFields[2] = "物料规格";
				sAllFields[3] = "物料序号";
				sAllFields[4] = "当前材料增值";
				sAllFields[5] = "计划材料增值";
				sAllFields[6] = "材料增值差异";
				sAllFields[7] = "当前人工增值";
				sAllFields[8] = "计划人工增值";
				sAllFields[9] = "人工增值差异";
				sAllFields[10] = "当前制造增值";
				sAllFields[11] = "计划制造增值";
				sAllFields[12] = "制造增值差异";
				sAllFields[13] = "当前材料累计";
				sAllFields[14] = "计划材料累计";
				sAllFields[15] = "材料累计差异";
				sAllFields[16] = "当前人工累计";
				sAllFields[17] = "计划人工累计";
				sAllFields[18] = "人工累计差异";
				sAllFields[19] = "当前制造累计";
				sAllFields[20] = "计划制造累计";
				sAllFields[21] = "制造累计差异";

				// AllFields and ShowFields start as the same array; KeyField, the first name, is
				// the default sort.
				Session.Add("AllFields", sAllFields);
				Session.Add("ShowFields", sAllFields);
				Session.Add("KeyField", sAllFields[0]);
				Session.Add("NoOrderFields", "");

				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
				DataGridPro1.bAllowSelection = false;
				DataGridPro1.bAllowMultiSelection = false;
			}
			
			String[] sShowFields;
			sShowFields = (String[])Session["ShowFields"];

			// Adds one BoundColumn per shown field, using the field name both as the header and as
			// the data field.
			for(int i=0; i<=sShowFields.GetUpperBound(0); i++)
			{
				System.Web.UI.WebControls.BoundColumn theColumn;
				theColumn = new System.Web.UI.WebControls.BoundColumn();
				theColumn.HeaderText = sShowFields[i];
				theColumn.DataField = sShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add( theColumn );
			}
		}
		#region 字符过滤
		/// <summary>
		/// Formats the special string.
		/// </summary>
		/// <param name="SpecialString">The special string.</param>
		protected string FormatSpecialString(string SpecialString)
		{
			// Escapes text for a DataColumn LIKE pattern: special characters are wrapped in
			// brackets to match literally, and quotes are doubled to stay inside the literal. "]"
			// becomes ? first, and "[" is escaped before the other replacements add brackets, so
			// those brackets are not escaped again. For example, 5%+a'b becomes 5[%][+]a''b.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(SpecialString);
			sb.Replace("]", "?");
			sb.Replace("[", "[[]");
			sb.Replace("~", "[~]");
			sb.Replace("(", "[(]");
			sb.Replace(")", "[)]");
			sb.Replace("#", "[#]");
			sb.Replace("\\", "[\\]");
			sb.Replace("/", "[/]");
			sb.Replace("=", "[=]");
			sb.Replace(">", "[>]");
			sb.Replace("<", "[<]");
			sb.Replace("+", "[+]");
			sb.Replace("-", "[-]");
			sb.Replace("*", "[*]");
			sb.Replace("%", "[%]");
			sb.Replace("&", "[&]");
			sb.Replace("|", "[|]");
			sb.Replace("^", "[^]");
			sb.Replace("'", "''");
			sb.Replace("\"", "[\"]");
			sb.Replace("\\n", "[\\n]");
			sb.Replace("\\t", "[\\t]");
			sb.Replace("\\r", "[\\r]");

			return sb.ToString();
		}
		#endregion
	}
}
