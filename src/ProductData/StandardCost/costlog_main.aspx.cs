/*
 * Cost-log list. It joins the cost master, material and user-log tables into one DataSet table and
 * shows it in DataGridPro1 through a DataView filtered and sorted in memory. Init wires the SQL
 * objects, resets the Session field settings on a first visit, and rebuilds the grid columns on
 * every request. Page_Load shows everything on the first visit, then acts once on Session["Event"]
 * set by the dialogs or toolbar. "EventArg", "OrderField" and "TimeArg" give the search text, sort
 * field and extra SQL condition.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.ProductData.StandardCost {
	public class costlog_main : System.Web.UI.Page  
	{
		protected SqlCommand theSqlSelectCommand = new SqlCommand();
		protected SqlCommand theSqlInsertCommand = new SqlCommand();
		protected SqlCommand theSqlDeleteCommand = new SqlCommand();
		protected SqlCommand theSqlUpdateCommand = new SqlCommand();
    protected System.Data.SqlClient.SqlConnection theSqlConnection = new SqlConnection();
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
    protected DataSet theDataSet = new DataSet();
    protected brametra.CustomControl.DataGridPro DataGridPro1;


    private void Page_Load(object sender, System.EventArgs e)
		{
      // Put user code to initialize the page here
      if (Session["uid"] == null || Session["uid"].ToString() == "")
      {
        Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
        Response.End();
      }

      if (!IsPostBack)
      {
        // First visit: all rows, no sort and no extra SQL condition.
        ShowAll(null, null);
      }

      // Each handled case sets the flag to null so a later postback doesn't repeat the action; an
      // unknown value stays in Session.
      if (Session["Event"] != null)
      {
        switch (Session["Event"].ToString())
        {
          case "ShowAll":
            string strOrderField = null;
            if (Session["OrderField"] != null)
              strOrderField = Session["OrderField"].ToString();
            else
              strOrderField = Session["KeyField"].ToString();
            if (Session["TimeArg"] != null)
              ShowAll(strOrderField, Session["TimeArg"].ToString());
            else
              ShowAll(strOrderField, null);
            Session["Event"] = null;
            break;
          case "Search":
            string strSearchOrderField = null;
            string strSearchTimeArg = null;

            if (Session["TimeArg"] != null)
              strSearchTimeArg = Session["TimeArg"].ToString();

            if (Session["OrderField"] != null)
              strSearchOrderField = Session["OrderField"].ToString();
            else
              strSearchOrderField = null;
            if (Search(strSearchOrderField, strSearchTimeArg) == -1)
              JSUtil.Alert(this, "搜索不成功");
            Session["Event"] = null;
            break;
          case "Filter":
            string strFilterOrderField = null;
            string strFilterTimeArg = null;
            if (Session["OrderField"] != null)
              strFilterOrderField = Session["OrderField"].ToString();
            else
              strFilterOrderField = Session["KeyField"].ToString();
            if (Session["TimeArg"] != null)
              strFilterTimeArg = Session["TimeArg"].ToString();
            if (Filter(strFilterOrderField, strFilterTimeArg) == -1)
              JSUtil.Alert(this, "筛选不成功");
            Session["Event"] = null;
            break;
          case "FindAll":
            string strOrderFieldFA = null;
            if (Session["OrderField"] != null)
              strOrderFieldFA = Session["OrderField"].ToString();
            else
              strOrderFieldFA = Session["KeyField"].ToString();
            if (Session["TimeArg"] != null)
            {
              if (ShowAll(strOrderFieldFA, Session["TimeArg"].ToString()) == -1)
                JSUtil.Alert(this, "查询不成功");
            }
            else if (ShowAll(strOrderFieldFA, null) == -1)
              JSUtil.Alert(this, "查询不成功");
            Session["Event"] = null;
            break;
          case "Output":
            Output();
            Session["Event"] = null;
            break;
          case "Print":
            // Cleared before Print runs, since Print only registers a startup script and doesn't
            // read the flag.
            Session["Event"] = null;
            Print(DataGridPro1.theDataGrid);
            break;
				  
        }
      }
    }

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent must run before base.OnInit, which raises Init, so that
		/// costlog_main_Init is attached in time to prepare the SQL objects and grid columns.
		/// </summary>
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
      this.Init += new System.EventHandler(this.costlog_main_Init);
		}
		#endregion

    #region Web Form Event
    //建立与数据库的连接
    private void PrepareSqlOperation()
    {
      // All commands share one connection; the adapter opens and closes it itself during Fill.
      theSqlConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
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
    /// Rows go into the "查看日志" table of theDataSet, which each caller then views. Returns 0 on
    /// success and -1 if the query fails.
    /// </summary>
    protected int GetAlldata(string Condition)
    {

			theSqlSelectCommand.CommandText = "Select C.日志时间,C.用户帐号,B.物料编号,B.物料名称,B.物料规格,B.物料序号,C.事件描述 From 计划成本_成本主表 as A,物料档案_基本档案 as B,基础信息_用户日志 as C Where   A.自动编号=C.数据编号 and A.物料编号=B.物料编号";

      //CommandText中已经包含了Where子名词，且无筛选条件时：CommandText + and (查询条件); 
      if (Condition != null && Condition.Trim() != "")
        theSqlSelectCommand.CommandText += " and " + Condition;

      try
      {
        theSqlDataAdapter.Fill(theDataSet, "查看日志");
      }
      catch
      {
        return -1;
      }
      return 0;
    }
    //搜索
    protected int Search(string SoftField, string Condition)
    {
      // rowFilter stays null when there is no search text, and a null filter lets every row
      // through.
      string rowFilter = null;

      //搜索查询与各显示字段匹配的内容
      if (Session["EventArg"] != null)
      {
        // The same escaped text is matched anywhere in each of the seven columns, each converted
        // to a string first. For example, search text "5*" gives like '*5[*]*', so the asterisk is
        // literal.
        rowFilter = "Convert(日志时间,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
        rowFilter += " or Convert(用户帐号,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
        rowFilter += " or Convert(物料编号,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
        rowFilter += " or Convert(物料名称,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
        rowFilter += " or Convert(物料规格,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
        rowFilter += " or Convert(物料序号,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
        rowFilter += " or Convert(事件描述,'System.String') like '*" + FormatSpecialString(Session["EventArg"].ToString()) + "*'";
      }

      if (GetAlldata(Condition) == -1)
        return -1;
      try
      {
        // SoftField is the DataView sort. An unknown column or a bad filter throws here, and the
        // exception text is written into the response.
        DataView theDataView = new DataView(theDataSet.Tables["查看日志"], rowFilter, SoftField, DataViewRowState.CurrentRows);	

        //重新绑定数据到DtaGrid
        DataGridPro1.DataSource = theDataView;
        DataGridPro1.DataBind();
      }
      catch(Exception e)
      {
        Response.Write(e.ToString());
        return -1;
      }
      return 0;
    }
    //筛选
    protected int Filter(string SoftField, string Condition)
    {
      string rowFilter = null;

      //构造筛选条件
      if (Session["EventArg"] != null)
      {
        // The clause built by the filter dialog becomes the DataView row filter unchanged.
        rowFilter = Session["EventArg"].ToString();
      }
    
      if (GetAlldata(Condition) == -1)
        return -1;
      try
      {
        DataView theDataView = new DataView(theDataSet.Tables["查看日志"], rowFilter, SoftField, DataViewRowState.CurrentRows);	

        //重新绑定数据到DtaGrid
        DataGridPro1.DataSource = theDataView;
        DataGridPro1.DataBind();
      }
      catch(Exception e)
      {
        Response.Write(e.ToString());
        return -1;
      }
      return 0;
    }
    //显示所有
    protected int ShowAll(string SoftField, string Condition)
    {
      if (GetAlldata(Condition) == -1)
        return -1;
      try
      {
        DataView theDataView = new DataView(theDataSet.Tables["查看日志"], null, SoftField, DataViewRowState.CurrentRows);	
			
        //重新绑定数据到DtaGrid
        DataGridPro1.DataSource = theDataView;
        DataGridPro1.DataBind();
      }
      catch(Exception e)
      {
        Response.Write(e.ToString());
        return -1;
      }
      return 0;
    }
    //调用数据输出页面
    private void Output()
    {
      // The grid's source table reaches the output page through Session["dtOutputSrc"], named
      // 基础信息_用户日志. A modal dialog then opens Frame.aspx with Output.aspx as its source.
      DataTable theDataTable = DataGridPro1.GenSourceTable();
      theDataTable.TableName = "基础信息_用户日志";
      Session["dtOutputSrc"] = theDataTable;


		  string strTemp = "<script language=javascript>";

      strTemp = strTemp + "window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle=" 
        + Server.UrlEncode("数据输出") + "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300px" +
        "gffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";

		  strTemp += "</script>";
		  Response.Write(strTemp);
    }
    //打印
    private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
    {
      string strTemp = "<script language=javascript>";

      // nColumn counts only visible columns, so hidden ones leave no gaps. With 日志时间 and 用户帐号
      // visible, the script gets SetColWidth="<col colKey='日志时间' .../>"+"<col colKey='用户帐号'
      // .../>".
      int nColumn = 0;
      DataGridColumn myDataColumn;
      string[] SetColWidth = new string[theDataGrid.Columns.Count];
      for (int i = 0; i < theDataGrid.Columns.Count; i++)
      {
        myDataColumn = (DataGridColumn)theDataGrid.Columns[i];
        if (myDataColumn.Visible)
          SetColWidth[nColumn++] = "\"<col colKey='" + myDataColumn.HeaderText + "' colWidth='100' colSelect='block'/>\"";
      }
      string strColWidth = String.Join("+", SetColWidth, 0, nColumn);
      strTemp = strTemp + "SetColWidth=" + strColWidth + ";\n";
      strTemp += "title1=\"基础信息_用户日志\";\n";
      strTemp += "Print(\"基础信息_用户日志\");";
      strTemp += "</script>";
      // Registered under the key "_print", so the script runs when the page loads in the browser
      // and calls the client function Print.
      RegisterStartupScript("_print", strTemp);
    }

    private void costlog_main_Init(object sender, System.EventArgs e)
    {
      // Runs on every request so the commands have their connection before Page_Load queries.
      PrepareSqlOperation();

      if (!IsPostBack)
      {
        // A fresh visit drops the field, sort, record range and time settings left in Session by
        // an earlier visit.
        Session.Remove("AllFields");
        Session.Remove("ShowFields");
        Session.Remove("KeyField");
        Session.Remove("OrderField");
        Session.Remove("RecordStart");
        Session.Remove("RecordEnd");
        Session.Remove("NoOrderFields");
					Session.Remove("TimeArg");

        string[] theShowFields = new string[8] { "日志时间","用户帐号",
																								 "物料编号","物料序号","物料名称","物料规格","物料序号",
																								 "事件描述"
																							 };
        // The same array serves as AllFields, which the filter dialog reads, and as ShowFields,
        // which sets the grid columns; KeyField is 日志时间, the default sort.
        Session.Add("AllFields", theShowFields);
        Session.Add("ShowFields", theShowFields);
        Session.Add("KeyField", theShowFields[0]);
				Session.Add("NoOrderFields", "");
        DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
        DataGridPro1.bAllowSelection = false;
        DataGridPro1.bAllowMultiSelection = false;
      }

      // Columns added at runtime are not restored by view state, so they are rebuilt from
      // ShowFields on every request; nothing is added when the entry is missing.
      string [] theShowFields2 = (string[])Session["ShowFields"];
      if (theShowFields2 == null)
        return;
      for (int i = 0; i <= theShowFields2.GetUpperBound(0); i++)
      {
        BoundColumn col = new BoundColumn();
        col.HeaderText = theShowFields2[i];
        col.DataField = theShowFields2[i];
        DataGridPro1.theDataGrid.Columns.Add(col);
      }
    }

    //将字符串中的特殊字符替换为SQL中like允许使用的特殊字符
    protected string FormatSpecialString(string SpecialString)
    {
      StringBuilder sb = new StringBuilder();
       
      sb.Append(SpecialString);

      // Same bracket escaping as the filter dialog, except that the single quote is doubled, as a
      // string literal in a row filter requires.
      sb.Replace("]","?");
      sb.Replace("[","[[]");
      sb.Replace("~","[~]");

      sb.Replace("(","[(]");
      sb.Replace(")","[)]");
      sb.Replace("#","[#]");

      sb.Replace("\\","[\\]");
      sb.Replace("/","[/]");

      sb.Replace("=","[=]");
      sb.Replace(">","[>]");
      sb.Replace("<","[<]");

      sb.Replace("+","[+]");
      sb.Replace("-","[-]");
      sb.Replace("*","[*]");
      sb.Replace("%","[%]");
      sb.Replace("&","[&]");

      sb.Replace("|","[|]");
      sb.Replace("^","[^]");

      sb.Replace("'","''");
      sb.Replace("\"","[\"]");

      sb.Replace("\\n","[\\n]");
      sb.Replace("\\t","[\\t]");
      sb.Replace("\\r","[\\r]");

      return sb.ToString();
    }
    #endregion
	}
	
}
