/*
 * Builds and shows a list of materials whose master production schedule needs attention, in a
 * single page that reacts to a request code left in session. On each load it connects, fills three
 * tables from the database with filters taken from session values, and joins them in memory into a
 * result table of materials with a shortage date inside their planning window. One of three
 * display methods then binds that table to the grid, with or without a text or filter expression,
 * and a print or export script may follow. Grid columns come from session field lists set on the
 * first request, and a selected row's material number is passed back through session to another
 * frame.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;

namespace brametra.PlanManage.MpsManage
{
	/// <summary>
	/// mpsedit_right 的摘要说明。
	/// </summary>
	public class mpsedit_right : System.Web.UI.Page
	{
		/// <summary>
		/// The one select command is reused by all three loaders, each of which clears its
		/// parameters and replaces its text before filling.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Holds the three loaded tables, their two relations and the result table for the current
		/// request only.
		/// </summary>
		protected System.Data.DataSet theDataSet = new DataSet();

		/// <summary>
		/// The order is fixed: load the three source tables, build the result table, then run
		/// exactly one display method, because each display method removes the result table after
		/// binding it.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//初始化数据库连接
			PrepareSqlOperation();
			//订阅函数
			DataGridPro1.functionSelectedIndexChangedEventHandler+= new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			// A failure in any loader skips the rest, shows the message and returns before
			// anything is bound.
			try
			{
				ControlTable();
				PlanTable();
				BaseTable();
				DispTable();
			}
			catch(Exception err)
			{
				JSUtil.Alert(this,err.Message.ToString());
				return;
			}

			string sEvent = Session["Event"] == null ? "" : Session["Event"].ToString();
			// Any other request code, or none, still gets the full list, so Print and Output work
			// on a grid that was just bound by ShowAll.
			if(sEvent != "ShowAll" && sEvent != "Search" && sEvent != "Filter")
				ShowAll();
			
			//根据不同的event执行不同的操作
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
					case "Filter":
						ShowFilterResult();
						Session["Event"] = null;
						break;
					case "Print":
						Session["Event"] = null;
						// Print reads the visible columns of the grid that ShowAll bound a few
						// lines above.
						this.Print(DataGridPro1.theDataGrid);
						break;
					case "Output":
						this.Output();
						Session["Event"] = null;
						break;
					default:
						break;
				}
			}
		
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Fills the designer wiring before base.OnInit, so the Init handler that adds the grid
		/// columns is attached in time to run.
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
			this.Init += new System.EventHandler(this.mpsedit_right_Init);

		}
		#endregion

		#region Web 窗体设计器生成的方法
		//初始化数据库连接
		private void PrepareSqlOperation()
		{
			// The select, insert, delete and update commands all share this connection, and the
			// adapter opens and closes it around each Fill.
			theSqlConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theSqlSelectCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlDeleteCommand.Connection = theSqlConnection;
			theSqlUpdateCommand.Connection = theSqlConnection;
			theSqlDataAdapter.SelectCommand= theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand; 
		}
		private void ControlTable()
		{
			// Clearing is needed because the previous loader may have left @materID or other
			// parameters on the shared command.
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.CommandText = " SELECT 物料编号,需求时界,计划时界 FROM 物料档案_控制档案 " +
				                                " WHERE 需求时界 IS NOT NULL " +  
				                                " AND 计划时界 IS NOT NULL " +
												" AND 计划方法 = 'MPS' ";
			// Each optional filter is added only when its session value is present and not blank,
			// so with no filters every MPS material with both horizons set is loaded.
			if(Session["materID"] != null && Session["materID"].ToString().Trim() != "")
			{
				theSqlSelectCommand.CommandText += " AND 物料编号 = @materID ";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@materID", Session["materID"].ToString().Trim()));
			}
			if(Session["materDate"] != null && Session["materDate"].ToString().Trim() != "")
			{
				theSqlSelectCommand.CommandText += " AND 上次MPS计算时间 = @materDate";
				// The date is parsed with the current culture and sent as its short date text, so
				// an unparsable session value throws here, outside the try below, and reaches the
				// alert in Page_Load.
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@materDate", DateTime.Parse(Session["materDate"].ToString()).ToShortDateString()));
			}
			theSqlSelectCommand.CommandText += " ORDER BY 物料编号";
			try
			{
				theSqlDataAdapter.Fill(theDataSet, "物料档案_控制档案");
			}
			catch (Exception)
			{
				// The original exception is replaced by a fixed message, so only that message
				// reaches the user.
				throw new Exception("从[物料档案_控制档案]取数据不成功，重新再来。");
			}	
		}
		private void PlanTable()
		{
			theSqlSelectCommand.Parameters.Clear();
			// Only schedule rows with a negative projected available quantity are loaded, so every
			// plan row that reaches DispTable is a shortage.
			theSqlSelectCommand.CommandText = "SELECT 物料编号,需求日期 FROM 计划管理_主生产计划 " +
				                                    "WHERE 预计可用量 < 0 ";
			if(Session["materID"] != null && Session["materID"].ToString().Trim() != "")
			{
				theSqlSelectCommand.CommandText += " AND 物料编号 = @materID ";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@materID", Session["materID"].ToString().Trim()));
			}
			theSqlSelectCommand.CommandText += " ORDER BY 物料编号";	
	
			try
			{
				theSqlDataAdapter.Fill(theDataSet, "计划管理_主生产计划");
			}
			catch (Exception)
			{
				throw new Exception("从[计划管理_主生产计划]取数据不成功，重新再来。");
			}	
		}
		private void BaseTable()
		{
			theSqlSelectCommand.Parameters.Clear();
			// The material type and make-or-buy filters apply only to this table, so a control row
			// can end up with no parent here and is then left out of the result.
			theSqlSelectCommand.CommandText = "SELECT 物料编号,物料名称,物料分类,物料规格,物料序号 FROM 物料档案_基本档案	" +
                                              "WHERE   物料编号 IS NOT NULL ";
			if(Session["materID"] != null && Session["materID"].ToString().Trim() != "")
			{
				theSqlSelectCommand.CommandText += " AND 物料编号 = @materID ";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@materID", Session["materID"].ToString().Trim()));
			}
			if(Session["materPurchase"] != null && Session["materPurchase"].ToString().Trim() != "")
			{
				theSqlSelectCommand.CommandText += " AND 购制 = @materPurchase ";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@materPurchase", Session["materPurchase"].ToString().Trim()));
			}
			if(Session["materType"] != null && Session["materType"].ToString().Trim() != "")
			{
				theSqlSelectCommand.CommandText += " AND 物料分类 = @materType ";
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@materType", Session["materType"].ToString().Trim()));
			}
			theSqlSelectCommand.CommandText += " ORDER BY 物料编号";

			try
			{
				theSqlDataAdapter.Fill(theDataSet, "物料档案_基本档案");
			}
			catch (Exception)
			{
				throw new Exception("从[物料档案_基本档案]取数据不成功，重新再来。");
			}	
		}
		private void DispTable()
		{
			// Set before the relations are built, so material numbers that differ only by letter
			// case are not matched.
			theDataSet.CaseSensitive = true;
			//定义一个结果表
			DataTable dtErrMaterial = new DataTable("异常物料表");
			dtErrMaterial.Columns.Add("物料编号",Type.GetType("System.String"));
			dtErrMaterial.Columns.Add("物料名称",Type.GetType("System.String"));
			dtErrMaterial.Columns.Add("物料规格",Type.GetType("System.String"));
			dtErrMaterial.Columns.Add("物料序号",Type.GetType("System.String"));
			dtErrMaterial.Columns.Add("物料分类",Type.GetType("System.String"));
			//设定关系
			theDataSet.Relations.Add("rlsCtr",theDataSet.Tables["物料档案_控制档案"].Columns["物料编号"],
				                 theDataSet.Tables["计划管理_主生产计划"].Columns["物料编号"],false);
			theDataSet.Relations.Add("rlsBse",theDataSet.Tables["物料档案_基本档案"].Columns["物料编号"],
				                 theDataSet.Tables["物料档案_控制档案"].Columns["物料编号"],false);
			try
			{
				//临时辅助变量
				double fMin,fMax;
				DataRow drNew;
				//从"物料档案_控制档案"中取所需行
				foreach (DataRow drCntl in theDataSet.Tables["物料档案_控制档案"].Rows )
				{
					//从"计划管理_主生产计划"中的取所有子行
					foreach (DataRow drSub in drCntl.GetChildRows("rlsCtr") )
					{
						//所有控制档案"时界"需要换算成天，同时同计划生产的时间比较
						fMin = Convert.ToInt32(drCntl["需求时界"])* 7 - 7 ;
						fMax = Convert.ToInt32(drCntl["计划时界"])* 7 - 7 ;
						//小于需求时界，超过计划时界都不作为考虑
						if(Convert.ToDateTime(drSub["需求日期"]).CompareTo(SundayOfWeek().AddDays(fMin))>=0 
							&& Convert.ToDateTime(drSub["需求日期"]).CompareTo(SaturdayOfWeek().AddDays(fMax))<=0)
						{	
							try
							{
								//获取受影响的基本档案
								if(drCntl.GetParentRow("rlsBse") != null)
								{
									drNew  = dtErrMaterial.NewRow();
									drNew["物料编号"] = drCntl.GetParentRow("rlsBse")["物料编号"];
									drNew["物料名称"]  = drCntl.GetParentRow("rlsBse")["物料名称"];
									drNew["物料规格"]  = drCntl.GetParentRow("rlsBse")["物料规格"];
									drNew["物料序号"]  = drCntl.GetParentRow("rlsBse")["物料序号"];
									drNew["物料分类"]  = drCntl.GetParentRow("rlsBse")["物料分类"];
									dtErrMaterial.Rows.Add(drNew);
									// Stops at the first matching shortage, so each material
									// appears at most once even when it has several shortage dates
									// in the window.
									break;
								}
							}
							catch
							{
								drCntl.GetParentRow("rlsBse");
							}
						}
					}
				}
			}
			catch (Exception err)
			{
				JSUtil.Alert(this,err.ToString());
			}
			// The source tables are emptied once the result rows are copied out, and the relations
			// stay on the empty tables.
			theDataSet.Tables["物料档案_控制档案"].Clear();
			theDataSet.Tables["计划管理_主生产计划"].Clear();
			theDataSet.Tables["物料档案_基本档案"].Clear();
			// Without this the new rows would be in the Added state and the OriginalRows views
			// below would show none of them.
			dtErrMaterial.AcceptChanges();
			theDataSet.Tables.Add(dtErrMaterial);
		}
		//显示搜索结果
		private void ShowSearchResult()
		{
			//创建DataView
			string strFilter,strOrder,strStartMaterID,strEndMaterID;	
			strStartMaterID = null;
			strEndMaterID = null;

			if(Session["StartMaterID"]!=null)
				strStartMaterID = Session["StartMaterID"].ToString();
			if(Session["EndMaterID"]!=null)
				strEndMaterID = Session["EndMaterID"].ToString();

			if(Session["EventArg"]!=null)
			{
				// Each of the five columns is converted to text and matched with a contains
				// pattern, so a term such as 12 finds rows with 12 anywhere in number, name, spec,
				// serial or type.
				strFilter = "Convert(物料编号,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim())+"*'";
				strFilter += " or Convert(物料名称,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim())+"*'";
				strFilter += " or Convert(物料规格,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim())+"*'";
				strFilter += " or Convert(物料序号,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim())+"*'"; 
				strFilter += " or Convert(物料分类,'System.String') like '*" + this.FormatSpecialString(Session["EventArg"].ToString().Trim())+"*'"; 
			}
			else
			{
				strFilter = null;
			}

			if(Session["OrderField"]!=null)
				strOrder = Session["OrderField"].ToString();
			else
				strOrder = null;

			// The sort comes straight from the session OrderField value, and a null filter or sort
			// leaves that part unset.
			DataView myDataView= new DataView(theDataSet.Tables["异常物料表"],strFilter,strOrder,DataViewRowState.OriginalRows);

			DataGridPro1.DataSource = myDataView;
			DataGridPro1.DataBind();
			// Removing the table means no second display method can run on this request.
			theDataSet.Tables.Remove("异常物料表");
		}
		//显示全部记录
		private void ShowAll()
		{
			//创建DataView
			string strFilter,strOrder,strStartMaterID,strEndMaterID;	
			strFilter = null;

			strStartMaterID = null;
			strEndMaterID = null;

			if(Session["StartMaterID"]!=null)
				strStartMaterID = Session["StartMaterID"].ToString();
			if(Session["EndMaterID"]!=null)
				strEndMaterID = Session["EndMaterID"].ToString();

			if(Session["OrderField"]!=null)
				strOrder = Session["OrderField"].ToString();
			else
				strOrder = null;

			DataView myDataView= new DataView(theDataSet.Tables["异常物料表"],strFilter,strOrder,DataViewRowState.OriginalRows);
			DataGridPro1.DataSource = myDataView;
			DataGridPro1.DataBind();
			theDataSet.Tables.Remove("异常物料表");
		}

		private void ShowFilterResult()
		{
			String strFilter,strOrder,strStartMaterID,strEndMaterID;	

			strStartMaterID = null;
			strEndMaterID = null;

			if(Session["StartMaterID"]!=null)
				strStartMaterID = Session["StartMaterID"].ToString();
			if(Session["EndMaterID"]!=null)
				strEndMaterID = Session["EndMaterID"].ToString();

			if(Session["OrderField"]!=null)
				strOrder = Session["OrderField"].ToString();
			else
				strOrder = null;
			if(Session["EventArg"]!=null)
				strFilter = Session["EventArg"].ToString();
			else
				strFilter = null;

			// The filter expression is taken unchanged from the session EventArg, so it must
			// already be valid DataView filter syntax or the view throws.
			DataView myDataView= new DataView(theDataSet.Tables["异常物料表"],strFilter,strOrder,DataViewRowState.OriginalRows);
			DataGridPro1.DataSource = myDataView;
			DataGridPro1.DataBind();
			theDataSet.Tables.Remove("异常物料表");	
		}

		//输出
		private void Output()
		{
			// The table the grid is showing is stored in session so the output page opened by the
			// script can read it.
			DataTable dt = DataGridPro1.GenSourceTable();
			dt.TableName = "异常物料表";
			Session["dtOutputSrc"] = dt;
			string sHtml = "<script language=javascript>";
			sHtml = sHtml + "window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			sHtml = sHtml + "</script>";
			// The script is written straight to the response ahead of the page markup, so the
			// dialog opens as soon as the browser reaches it.
			Response.Write(sHtml);
		}

		private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
		{
			string strHtml = "<script language=javascript>";
			DataGridColumn dgc;
			string[] str_DataGridColumn = new String[theDataGrid.Columns.Count];
			int index = 0;

			// Only visible columns get an entry, and index counts them; with five columns of which
			// two are hidden, three entries are joined with plus signs.
			for(int i=0; i<theDataGrid.Columns.Count; i++)
			{
				dgc = theDataGrid.Columns[i];
				if(dgc.Visible == true)
					str_DataGridColumn[index++]="\"<col colKey='" + dgc.HeaderText + "' colWidth='100' colSelect='block'/>\"";
			}
			String str_DataGridColum = String.Join("+",str_DataGridColumn,0,index);


			strHtml = strHtml + "SetColWidth=" + str_DataGridColum + ";\n";
			strHtml = strHtml + "title1=\"异常物料表\";\n";
			strHtml = strHtml + "Print(\"异常物料表\");";
			strHtml = strHtml + "</script>";
			// Registered as a startup script, so it runs after the grid markup has been rendered
			// in the page.
			RegisterStartupScript("_print",strHtml);
		}
		//指定索引的改变所发生的事件
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// With nothing selected the stored material number is cleared before the top frame is
			// resubmitted, so that frame does not keep the last choice.
			if(DataGridPro1.SelectedItemCount==0)
			{
				Session.Remove("mpsMaterID");
				JSUtil.SubmitForm(this,"top.frames[\"edit_top\"].mpsedit_top");
				return;
			}
			string strMaterID;
			int iRow,iCell;
			// The key column is found by the KeyField name set on the first request, and only the
			// first selected row is read since multiple selection is turned off.
			iCell = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
			iRow = DataGridPro1.GetFirstSelectedItemIndex();
			strMaterID = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iRow].Cells[iCell]);
			Session.Add("mpsMaterID",strMaterID);
			JSUtil.SubmitForm(this,"top.frames[\"edit_top\"].mpsedit_top");
		}

		#endregion

		#region 求本周的周日、周六 报警日期
		//本周六
		private DateTime SaturdayOfWeek()
		{
			// Returns the Saturday on or after today, so on a Saturday it is today itself; weeks
			// here run Sunday to Saturday.
			if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Sunday))
				return DateTime.Today.AddDays(6);
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Monday))
				return DateTime.Today.AddDays(5);
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Tuesday))
				return DateTime.Today.AddDays(4);
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Wednesday))
				return DateTime.Today.AddDays(3);
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Thursday))
				return DateTime.Today.AddDays(2);
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Friday))
				return DateTime.Today.AddDays(1);
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Saturday))
				return DateTime.Today;
			return DateTime.Today;
		}

		private DateTime SundayOfWeek()
		{
			// Returns the Sunday on or before today, matching the week used by SaturdayOfWeek.
			if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Sunday))
				return DateTime.Today;
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Monday))
				return DateTime.Today.AddDays(-1);
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Tuesday))
				return DateTime.Today.AddDays(-2);
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Wednesday))
				return DateTime.Today.AddDays(-3);
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Thursday))
				return DateTime.Today.AddDays(-4);
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Friday))
				return DateTime.Today.AddDays(-5);
			else if(DateTime.Today.DayOfWeek.Equals(DayOfWeek.Saturday))
				return DateTime.Today.AddDays(-6);
			return DateTime.Today;
		}
		#endregion

		private void mpsedit_right_Init(object sender, System.EventArgs e)
		{
			// On the first request every session value this page reads is reset, so filters and
			// field lists from an earlier visit do not carry over.
			if (!IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("mpsMaterID");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");

				Session.Remove("materID");
				Session.Remove("materPurchase");
				Session.Remove("materType");
				Session.Remove("materDate");

				// The first field, the material number, becomes the key column used to read the
				// selected row.
				String[] AllFields = {"物料编号","物料名称","物料规格","物料序号","物料分类"}; //设定网格中的字段

				Session.Add("AllFields",AllFields);
				Session.Add("ShowFields",AllFields);
				this.ViewState.Add("ShowFields",AllFields);
				Session.Add("KeyField",AllFields[0]);
				Session.Add("NoOrderFields","");
			
				DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
				// Single selection keeps the rule that one selected row gives one material number.
				DataGridPro1.bAllowMultiSelection=false; 
			}
		
			if((IsPostBack == true) && (Session["ShowFields"]==null))
				JSUtil.Alert(this,"连SESSION都不能保存，计算机出现大问题");

			// Runs on every request, first load and postback alike, so the grid columns are built
			// again each time from the session field list.
			String[] s_ShowFields;
			try
			{
				// A session value of another type throws on the cast and falls back to the five
				// default fields, as does a missing one below.
				s_ShowFields = (String[])Session["ShowFields"];
			}
			catch
			{
				s_ShowFields = new String[] {"物料编号","物料名称","物料规格","物料序号","物料分类"}; //设定网格中的字段
			}
			if(s_ShowFields == null)
				s_ShowFields = new String[] {"物料编号","物料名称","物料规格","物料序号","物料分类"}; //设定网格中的字段
			for(int i=0;i<s_ShowFields.Length;i++)
			{
				BoundColumn bc = new BoundColumn();
				bc.HeaderText = s_ShowFields[i];
				bc.DataField = s_ShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}
		
		#region 对某些特殊字符进行转换，替换掉[，*等特殊字符
		///**********************************************************************
		/// 模 块 名：FormatSpecialString
		/// 功    能：对某些特殊字符进行转换，替换掉[，*等特殊字符
		/// 输入参数：要进行替换的字符串SpecialString
		/// 输出参数：无
		/// 返 回 值：替换后字符串
		/// 调用实例：FormatSpecialString("===*** abc");
		/// ***********************************************************************/	

		/// <summary>
		/// FormatSpecialString 格式化特殊字符
		/// </summary>		
		protected string FormatSpecialString(string SpecialString)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(SpecialString);

			// Closing brackets are changed first and opening ones next, before any step that adds
			// brackets, so the brackets added later are not escaped again; for example a*b becomes
			// a[*]b.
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
			// Doubling single quotes keeps the term inside the quoted pattern that
			// ShowSearchResult builds, so O'Neil becomes O''Neil.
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
