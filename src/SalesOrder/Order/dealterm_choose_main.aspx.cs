/*
 * Lists a lookup table in a grid, filters it by search text and hands the double-clicked row back
 * through Session. ShowAll queries once and keeps the DataTable in ViewState, so searches filter
 * that copy without a new query. The grid's columns are created in the Init handler and must carry
 * the same names as the selected columns.
 */
namespace brametra.SalesOrder.Order
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
  using brametra.CustomControl;
  using System.Data.SqlClient;
  using System.Configuration;
	/// <summary>
	/// dealterm_choose_main 的摘要说明。
	/// </summary>
	public class dealterm_choose_main : System.Web.UI.Page
	{
  protected brametra.CustomControl.DataGridPro DataGridPro1;

  protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] );
    /// <summary>
    /// Builds "select &lt;col0&gt;,&lt;col1&gt; from &lt;table&gt;" from the name array, fills a
    /// DataTable and binds it; the table is kept in ViewState as tblShowBom for later searches.
    /// </summary>
    private void ShowAll()
    {
      SqlDataAdapter sda = new SqlDataAdapter();
      SqlCommand sqlCommand = new SqlCommand();
      DataSet dstemp = new DataSet();
      sqlCommand.Connection = this.sqlConnection1;
      sda.SelectCommand = sqlCommand;
      string[] straSql = new string[2];

      straSql[0] = "交易条件";
      straSql[1] = "说明";
      sqlCommand.CommandText = "select " + straSql[0];
      for (int i=1;i<=straSql.GetUpperBound(0);i++)
      {
        sqlCommand.CommandText = sqlCommand.CommandText +
          "," +straSql[i] ;
      }
      sqlCommand.CommandText = sqlCommand.CommandText +
        string.Format(" from   基础信息_交易条件 ");
      this.sqlConnection1.Close();
      this.sqlConnection1.Open();
      sda.Fill(dstemp);
      DataTable dt = dstemp.Tables[0];
      this.sqlConnection1.Close();
      this.DataGridPro1.DataSource = dt ;
      this.DataGridPro1.DataBind();
      this.ViewState.Add("tblShowBom",dt);
    }

    /// <summary>
    /// Stores the first and second cell text of the clicked row joined by " ." under strDealTerm,
    /// then closes the parent window with returnValue 'SubmitForm'.
    /// </summary>
    private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
    {
      int iRowIndex = iMouseDblClickedRowIndex;
      string strTemp = this.DataGridPro1.theDataGrid.Items[iRowIndex].Cells[0].Text.Trim().ToString() + @" ." +
        this.DataGridPro1.theDataGrid.Items[iRowIndex].Cells[1].Text.Trim().ToString();
      Session.Add("strDealTerm" , strTemp );
      string strScript = "";
      strScript += "window.returnValue='SubmitForm';\n";
      strScript += "window.parent.close()";
      JSUtil.ExecuteStartup( this , strScript);
    }

    /// <summary>
    /// Keeps each row where any column contains the EventArg text; an empty string keeps every row
    /// because IndexOf("") returns 0. RemoveAt is followed by i-- so the row that slides into the
    /// freed index is checked: with rows A, B, C and B removed at i=1, i drops to 0 and the loop's
    /// i++ checks C at index 1. The filtered table is bound but not saved, so each search starts
    /// from the full list.
    /// </summary>
    private void ShowSearchResult()
    {
      if (this.ViewState["tblShowBom"] == null)
      {
        return;
      }
      DataTable dt = ((DataTable) this.ViewState["tblShowBom"]).Copy();
      string strTemp = null;
      bool bExist = false;
      if (Session["EventArg"] != null)
      {
        strTemp = Session["EventArg"].ToString();
      }
      for (int i=0;i<dt.Rows.Count;i++)
      {
        bExist = false;
        for (int j=0;j<dt.Columns.Count ; j++)
        {
          if (dt.Rows[i][j].ToString().IndexOf(strTemp) != -1)
          {
            bExist = true;
            break;
          }
        }
        if (bExist == false)
        {
          dt.Rows.RemoveAt(i);
          i--;
        }
      }
      this.DataGridPro1.DataSource = dt;
      this.DataGridPro1.DataBind();
    }

		private void Page_Load(object sender, System.EventArgs e)
		{
      if (Session["uid"] == null || Session["uid"].ToString() == "")
      {
        Response.Redirect ( Request.ApplicationPath + "/PleaseLogin.aspx" );
        Response.End();
      }
      // Attached on every request, since event subscriptions do not survive postbacks.
      this.DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
      if (!IsPostBack)
      {
        // Widths for the two columns, in the order the Init handler adds them.
        this.DataGridPro1.szColumnsWidth = "80,300";
        this.ShowAll();
      }
      // Event is cleared after ShowAll or Search; other values stay in Session.
      if (Session["Event"]!=null)
      {
          switch(Session["Event"].ToString())
          {
            case "ShowAll":
              this.ShowAll();
              Session["Event"]=null;
              break;
            case "Search":
              this.ShowSearchResult();
              Session["Event"]=null;
              break;
            default :
              break ;
          }
      }
		}

		#region Web 窗体设计器生成的代码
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
      this.ID = "dealterm_choose_main";
      this.Load += new System.EventHandler(this.Page_Load);
      this.Init += new System.EventHandler(this.prefix_choose_main_Init);

		}
		#endregion

    /// <summary>
    /// Adds one BoundColumn per name on every request during Init, each bound to the field of the
    /// same name; the names must stay equal to those selected in ShowAll or binding fails.
    /// </summary>
    private void prefix_choose_main_Init(object sender, System.EventArgs e)
    {
      string[] straColName = new string[2];
      straColName[0] = "交易条件";
      straColName[1] = "说明";
      this.DataGridPro1.Align = DataGridPro.GridAlign.Full;
      this.DataGridPro1.bAllowMultiSelection=false;
      BoundColumn bcTemp;
      for (int i=0;i<=straColName.GetUpperBound(0);i++)
      {
        bcTemp = new BoundColumn();
        bcTemp.HeaderText = straColName[i];
        bcTemp.DataField = straColName[i];
        this.DataGridPro1.theDataGrid.Columns.Add(bcTemp);
      }
    }
  }
}
