/*
 * Lists the materials whose cost rows meet the zero-total conditions in GetData, and carries out
 * requests that the dialog pages leave in Session. Each Page_Load wires the commands to
 * theSqlDataAdapter, checks the login, and then reads Session["Event"]. ShowAll, Search, Filter
 * and CheckAll load rows through GetData into the 基本档案 table and bind a DataView to DataGridPro1,
 * while Print and Output emit client script. On the first request Init seeds the shared Session
 * field lists, and on every request it builds grid columns from Session["ShowFields"].
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Web.Mail;
using Microsoft.Web.UI.WebControls;

namespace brametra.ProductData.StandardCost
{
	/// <summary>
	/// costcheck_main 的摘要说明。
	/// </summary>
	public class costcheck_main : System.Web.UI.Page
	{
  protected brametra.CustomControl.DataGridPro DataGridPro1;

  /// <summary>
  /// The connection string comes from the BrametraSqlConnectionString application setting.
  /// </summary>
  private SqlConnection theSqlConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
  /// <summary>
  /// All four commands share theSqlConnection; PrepareSqlOperation attaches them to the adapter,
  /// and GetData sets the select text before each Fill.
  /// </summary>
  protected SqlCommand theSqlSelectCommand = new SqlCommand();
  protected SqlCommand theSqlInsertCommand = new SqlCommand();
  protected SqlCommand theSqlDeleteCommand = new SqlCommand();
  protected SqlCommand theSqlUpdateCommand = new SqlCommand();
  protected SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
  protected DataSet theDataSet = new DataSet();

  private void Page_Load(object sender, System.EventArgs e)
  {
   // This has to run on every request before any branch below calls GetData, since Fill uses the
   // adapter's SelectCommand.
   PrepareSqlOperation();
    
   //验证用户是否已登陆
   if(Session["uid"]==null||Session["uid"].ToString()=="")
   {
    Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
    Response.End();
   }

   //操作事件分析
   if(Session["Event"]!=null)
   {
    // Setting the event to null after handling keeps a later reload from repeating it.
    // Session["EventArg"] is left as it is, and an unknown event name stays set.
    switch(Session["Event"].ToString())
    {
     case "ShowAll" :
      AllData();
      Session["Event"] = null;
      break;

     case "Search" :
      ShowSearchResult();
      Session["Event"] = null;
      break;

     case "Filter" :
      ShowFilterResult();
      Session["Event"] = null;
      break;

     case "CheckAll" :
      CheckData();
      Session["Event"] = null;
      break;
 
     case "Print"  :
      Session["Event"] = null;
      this.Print(DataGridPro1.theDataGrid);
      break;

     case "Output" :
      this.Output();
      Session["Event"] = null;
      break;
    }

   }

  }
  
  private void PrepareSqlOperation()
  {
   //为 SqlDataAdapter 准备增、删、查、改命令对象并关联到对应连接

   theSqlSelectCommand.Connection = theSqlConnection;
   theSqlInsertCommand.Connection = theSqlConnection;
   theSqlDeleteCommand.Connection = theSqlConnection;
   theSqlUpdateCommand.Connection = theSqlConnection;

   theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
   theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
   theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
   theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;

  }

  /// <summary>
  /// Applies Session["EventArg"], the clause from costcheck_filter_frame, as the DataView row
  /// filter and Session["OrderField"] as its sort; returns -1 when loading fails, otherwise 0.
  /// </summary>
  protected int ShowFilterResult()
  {
   //显示筛选结果
   string filter = "";
   string OrderField = "";
      
   if(Session["OrderField"]!=null)
   {
    OrderField = Session["OrderField"].ToString();
   }
        
      
      
   if(Session["EventArg"]!=null)
   {
    filter = Session["EventArg"].ToString();
   }

   if(GetData()==-1)
   {
    theDataSet.Tables["基本档案"].Clear();
    return -1;
   }
   DataView BarCodeDataView = new DataView(theDataSet.Tables["基本档案"],filter,OrderField,DataViewRowState.Unchanged|DataViewRowState.CurrentRows); 
   DataGridPro1.DataSource = BarCodeDataView;
   DataGridPro1.DataBind();

   // The grid keeps its bound rows, and emptying the table stops the next Fill from adding rows on
   // top of old ones.
   theDataSet.Tables["基本档案"].Clear();
   return 0;
  }

  protected int ShowSearchResult()
  {
   //显示查询结果
   string filter = "";
   string OrderField = "";
   string strSearch = "";
      

   if(Session["OrderField"]!=null)
   {
    OrderField = Session["OrderField"].ToString();
   }
        
   if(Session["EventArg"]!=null)
   {
    strSearch = Session["EventArg"].ToString();
   }
   strSearch = strSearch.Replace("'","''");
    
   // Matches the text as a substring of any of the four columns, each converted to string so that
   // like also works on non-text columns; e.g. ab'c gives Convert(物料编号,'System.String') like
   // '%ab''c%' and the same for each column.
   filter += "Convert(物料编号,'System.String') like '%" + strSearch + "%' ";
   filter += " or Convert(物料名称,'System.String') like '%" + strSearch + "%' ";
   filter += " or Convert(物料规格,'System.String') like '%" + strSearch + "%' ";
   filter += " or Convert(物料分类,'System.String') like '%" + strSearch + "%' ";

   if(GetData()==-1)
   {
    return -1;
   }

   DataView BarCodeDataView = new DataView(theDataSet.Tables["基本档案"],filter,OrderField,DataViewRowState.Unchanged|DataViewRowState.CurrentRows); 
   DataGridPro1.DataSource = BarCodeDataView;
   DataGridPro1.DataBind();

   theDataSet.Tables["基本档案"].Clear();
   return 0;
  }

  /// <summary>
  /// Loads distinct materials joined to 计划成本_成本主表 on 物料编号. A row qualifies when the three planned
  /// totals sum to zero, or when 购制 is P and the planned and current material totals are both zero,
  /// or when 购制 is M and the planned and current manufacturing totals are both zero. Returns -1
  /// when Fill throws, otherwise 0.
  /// </summary>
  protected int GetData()
  {
   //取得所有数据

   theSqlSelectCommand.CommandText = "select distinct [物料档案_基本档案].物料编号,[物料档案_基本档案].物料名称,[物料档案_基本档案].物料规格,[物料档案_基本档案].物料分类 "
   + " from 物料档案_基本档案,计划成本_成本主表 "
   + " where [物料档案_基本档案].物料编号 = [计划成本_成本主表].物料编号 and ([计划成本_成本主表].计划材料累计 + [计划成本_成本主表].计划人工累计 + [计划成本_成本主表].计划制造累计 = 0 "
   + "  or ([计划成本_成本主表].计划材料累计 = 0 and [计划成本_成本主表].当前材料累计 = 0 and [物料档案_基本档案].购制 = 'P')"
   + "  or ([计划成本_成本主表].计划制造累计 = 0 and [计划成本_成本主表].当前制造累计 = 0 and [物料档案_基本档案].购制 = 'M')) ";

   if(Session["OrderField"]!=null)
   {
    theSqlSelectCommand.CommandText += " order by " + Session["OrderField"].ToString();
   }

   try
   {
    // Fill creates the 基本档案 table on first use and appends rows to it afterwards.
    theSqlDataAdapter.Fill(theDataSet,"基本档案");
   }
   catch
   {
    return -1;
   }
   return 0;
  }

  /// <summary>
  /// Selects each Session["ShowFields"] name, comma-separated, from 物料档案_基本档案 into a separate 物料档案
  /// table; e.g. {物料编号, 物料名称} gives select 物料编号,物料名称 from 物料档案_基本档案.
  /// </summary>
  protected int GetAllData()
  {
   //返回显示字段构成的SQL字串
   if(Session["ShowFields"]==null)
   {
    JSUtil.Alert(this,"显示字段为空！");
    return -1;
   }
   string[] ShowFields = (string[])Session["ShowFields"];
   theSqlSelectCommand.CommandText = "select " + ShowFields[0];
   for(int i=1;i<=ShowFields.GetUpperBound(0);i++)
   {
    theSqlSelectCommand.CommandText += "," + ShowFields[i];
   }
   theSqlSelectCommand.CommandText += " from 物料档案_基本档案";

   if(Session["OrderField"]!=null)
   {
    theSqlSelectCommand.CommandText += " order by " + Session["OrderField"].ToString();
   }

   try
   {
    theSqlDataAdapter.Fill(theDataSet,"物料档案");
   }
   catch
   {
    return -1;
   }
   return 0;
  }
      

  /// <summary>
  /// Binds every loaded row with no filter, and the view sorts by 物料编号 whatever
  /// Session["OrderField"] says; the table is not cleared afterwards.
  /// </summary>
  protected void CheckData()
  {
   //检查数据
   GetData();

   DataView BarCodeDataView = new DataView(theDataSet.Tables["基本档案"],null,"物料编号",DataViewRowState.Unchanged|DataViewRowState.CurrentRows);
   DataGridPro1.DataSource = BarCodeDataView;
   DataGridPro1.DataBind();
  }


  /// <summary>
  /// Handles ShowAll, which costcheck_setup_frame raises after saving; rows are shown unfiltered,
  /// in the order given by GetData's order by.
  /// </summary>
  protected void AllData()
  {
   //将全部字段设置为显示字段
   if(GetData()==-1)    
   {
    return;
   }
    
   DataView BarCodeDataView = new DataView(theDataSet.Tables["基本档案"],null,null,DataViewRowState.Unchanged|DataViewRowState.CurrentRows); 
   DataGridPro1.DataSource = BarCodeDataView;
   DataGridPro1.DataBind();

  }


  /// <summary>
  /// Passes the grid's source table to the output page through Session["dtOutputSrc"] and writes a
  /// script that opens CommonPage/Frame.aspx modally with Output.aspx as its source; because this
  /// runs from Page_Load, the script comes ahead of the page markup.
  /// </summary>
  private void Output()
  {
   DataTable theSourceTable;
   theSourceTable = DataGridPro1.GenSourceTable();
   theSourceTable.TableName = "物料档案_基本档案";
   Session["dtOutputSrc"] = theSourceTable;
   string JScript  = "<script language=javascript>";
   JScript += "window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", \"dialogArguments\", \"" +
    "dialogHeight:300px;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no" + "\");"; 
   JScript += "</script>";
   Response.Write(JScript);
  }

  /// <summary>
  /// Builds a client expression that joins one &lt;col&gt; fragment per visible column with +; e.g.
  /// visible headers A and B give SetColWidth="&lt;col colKey='A' colWidth='100'
  /// colSelect='block'/&gt;"+"&lt;col colKey='B' .../&gt;". It then sets title1 and calls the
  /// client Print function.
  /// </summary>
  private void Print(DataGrid theDataGrid)
  {
   string JScript  = "<script language=javascript>";
   
   DataGridColumn GridColumn;
   string sSetColWidth;

   string[] ArraySetColWidth = new string[theDataGrid.Columns.Count];
   int iSetColWidthIndex = 0;
   for(int i=0;i<theDataGrid.Columns.Count;i++)
   {
    GridColumn = theDataGrid.Columns[i];
    if(GridColumn.Visible)
    {
     ArraySetColWidth[iSetColWidthIndex++] = "\"<col colKey='" + GridColumn.HeaderText + "' colWidth='100' colSelect='block'/>\"";
    }
   }
   
   // Only the first iSetColWidthIndex entries are joined, since hidden columns leave the tail of
   // the array empty.
   sSetColWidth = string.Join("+",ArraySetColWidth,0,iSetColWidthIndex);
   JScript += "SetColWidth=" + sSetColWidth + ";\n";
   JScript += "title1=\"物料档案_基本档案\";\n";
   JScript += "Print(\"物料档案_基本档案\");";
   JScript += "</script>";
   RegisterStartupScript("_print",JScript);
  }
  #region Web 窗体设计器生成的代码

  /// <summary>
  /// InitializeComponent attaches costcheck_main_Init before base.OnInit raises Init, which is why
  /// that handler runs.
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
   this.Init += new System.EventHandler(this.costcheck_main_Init);

  }
  #endregion

  private void costcheck_main_Init(object sender, System.EventArgs e)
  {
   //系统初始化
   if(!this.IsPostBack)
   {     
    // The shared keys are reset on the first request. AllFields and ShowFields start as the same
    // four names, KeyField starts as 物料编号, and NoOrderFields starts as an empty string, which
    // FillOrderField in costcheck_setup_frame reads.
    Session.Remove("DataGridSelection");
    Session.Remove("AllFields");    //en-us 全部字段集
    Session.Remove("ShowFields");   //en-us 显示字段集
    Session.Remove("KeyField");     //en-us 键字段名
    Session.Remove("OrderField");   //en-us 排序字段名
    Session.Remove("NoOrderFields");
    string[] myAllFields =  new string[]{"物料编号","物料名称","物料规格","物料分类"};
    Session.Add("AllFields",myAllFields);
    Session.Add("ShowFields",myAllFields);
    Session.Add("KeyField",myAllFields[0]);
    Session.Add("NoOrderFields","");
    this.DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full; 
   }

   string[] all = (string[])Session["ShowFields"];
   if(all==null)
    return;
   BoundColumn col;
   // 添加动态列表头
   for(int i = 0; i <= all.GetUpperBound(0); i ++)
   {
    col = new BoundColumn();
    col.HeaderText = all[i];
    col.DataField = all[i];
    this.DataGridPro1.theDataGrid.Columns.Add(col);
   }
  }
 }
}
