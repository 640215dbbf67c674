/*
 * Shows shipment header rows with the customer short name in an eight-column grid, lets the user
 * type an invoice number for each row, and saves those numbers back. On the first request the grid
 * is bound to an empty result with the same columns. A query range left in session by another page
 * is then run through a stored procedure and moved into view state, so a later save can repeat it.
 * The query-string Event value drives the rest. Edit rebuilds the table from the grid and turns
 * column 3 into text inputs named RowNColumn3. Save reads those inputs back into the table,
 * updates each shipment and reruns the query when all updates succeed.
 */
using System;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;

namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// invoice_main 的摘要说明。
	/// </summary>
	public class invoice_main : System.Web.UI.Page
	{
    /// <summary>
    /// 存放资料表的变数
    /// </summary>
    protected DataTable theDTable = new DataTable();

    /// <summary>
    /// Columns are added in invoice_main_Init, before load, in the order of the select list. Column
    /// 0 holds the shipment number and column 3 the editable invoice number; the edit and save
    /// steps use these positions.
    /// </summary>
    protected brametra.CustomControl.DataGridPro DataGridPro1;

    /// <summary>
    /// 数据库连接对象
    /// </summary>
    protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);   
    
    
    /// <summary>
    /// Runs on every request. It checks the login, binds the empty grid once, runs any range handed
    /// over in session, and then handles the query-string Event.
    /// </summary>
    private void Page_Load(object sender, System.EventArgs e)
    {
      // A request without a non-empty uid in session is sent to the login page, and the rest of
      // the processing is stopped.
      if( (Session["uid"] == null) || (Session["uid"].ToString() == "") )
      {
        Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
        Response.End();
        return;
      }
			
      // Binding the zero-row schema only on the first request gives the grid its column layout
      // before any query has run.
      if(!IsPostBack)
      {
        DataGridPro_Init();  
      }

      // The session range is used once. It is copied to view state and cleared from session, so
      // later postbacks rerun it only through Save.
      if(Session["ShipmentIDQuery1"]!=null && Session["ShipmentIDQuery2"]!=null)
      {
        ShowQueryResult(Session["ShipmentIDQuery1"].ToString(),Session["ShipmentIDQuery2"].ToString());
        this.ViewState["ShipmentIDQuery1"]=Session["ShipmentIDQuery1"];
        this.ViewState["ShipmentIDQuery2"]=Session["ShipmentIDQuery2"];
        Session["ShipmentIDQuery1"]=null;
        Session["ShipmentIDQuery2"]=null;
      }
      
      // Runs after the possible query, so an Edit or Save in the query string acts on whatever the
      // grid holds at that point.
      EventDealWith();
    }

    /// <summary>
    /// 调用Event事件
    /// </summary>
    private void EventDealWith()
    {
      // The script sets the form's action to the bare page URL, so the next submit no longer
      // carries this Event in its query string.
      if(Request.QueryString["Event"]!=null)
      {
        switch (Request.QueryString["Event"].ToString())
        {
          case "Edit":
            JSUtil.ExecuteBlock(this,"invoice_main.action=\"invoice_main.aspx\"");
            // GenSourceTable rebuilds a DataTable from the grid's current rows. Row i of theDTable
            // then lines up with grid item i in DataGridPro_Text.
            theDTable = DataGridPro1.GenSourceTable();
            DataGridPro_Text();
            break;

          case "Save":
            JSUtil.ExecuteBlock(this,"invoice_main.action=\"invoice_main.aspx\"");
            // Copies the posted inputs into theDTable before SaveData, which reads column 3 from
            // it.
            DataGridPro_TOtable();
            if(SaveData())
            {
              // When no range was ever stored in view state, the rerun uses "0" and "z" as the
              // bounds.
              ShowQueryResult(this.ViewState["ShipmentIDQuery1"]==null? "0" :this.ViewState["ShipmentIDQuery1"].ToString(),this.ViewState["ShipmentIDQuery2"]==null? "z" :this.ViewState["ShipmentIDQuery2"].ToString());
            }
            break;
          default:
            break;
        }
      }
    }

    /// <summary>
    /// 显示查询的结果
    /// </summary>
    private void ShowQueryResult(string strs1,string strs2)
    {

      SqlDataReader dsplan;

      // Sends the two range bounds and the current user id to the stored procedure, each as a
      // varchar of up to 9 characters. An empty start bound is replaced with "0"; an empty end
      // bound is passed as is.
      SqlCommand sqlCommand3 = new SqlCommand("XS_invoice_mian_query", sqlConnection1);
      sqlCommand3.CommandType = CommandType.StoredProcedure;    //存储过程
      // CommandTimeout is in seconds, so 360 allows six minutes.
      sqlCommand3.CommandTimeout = 360;   //存储过程超时

      sqlCommand3.Parameters.Add("@startnum",SqlDbType.VarChar,9);
      if(strs1.Equals(""))
      {
        sqlCommand3.Parameters["@startnum"].Value=""+"0";
      }
      else
      {
        sqlCommand3.Parameters["@startnum"].Value=""+strs1;
      }
      
      sqlCommand3.Parameters.Add("@endnum",SqlDbType.VarChar,9);
      sqlCommand3.Parameters["@endnum"].Value=""+strs2;

      sqlCommand3.Parameters.Add("@createuser",SqlDbType.VarChar,9);
      sqlCommand3.Parameters["@createuser"].Value=""+Session["uid"].ToString();


      sqlCommand3.Connection.Open();
      try
      {
        // If execution fails, the user gets an alert with the error text and the grid keeps its
        // previous binding.
        dsplan = sqlCommand3.ExecuteReader();
      }
      catch(Exception ep)
      {
        JSUtil.Alert(this,ep.Message.ToString()+"\n请检查[存储过程]存在后，再重试！") ;          
        sqlConnection1.Close();
        return ;
      }

      // Binding straight from the reader needs the connection to stay open until DataBind has read
      // every row, so it is closed only afterwards.
      DataGridPro1.DataSource = dsplan;
      DataGridPro1.DataBind();

      dsplan.Close();
      sqlCommand3.Connection.Close();
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    private bool SaveData()
    {
      // Updates one shipment per grid item over one open connection. The invoice number comes from
      // column 3 of theDTable and the shipment key from the text of cell 0. Each update commits on
      // its own, so a failure on row i leaves the earlier rows updated and returns false, which
      // skips the rerun of the query.
      SqlCommand sqlUpdate   = new SqlCommand();           //执行添加语句
      sqlUpdate.Connection=sqlConnection1;

      sqlConnection1.Open();

      for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
      {
        sqlUpdate.CommandText = "update  销售订单_出货主表  set 发票号码=@invoice where 出货单号=@shipment ";
        sqlUpdate.Parameters.Clear();
        // A DBNull cell is not null, so it goes through ToString and is sent as an empty string.
        sqlUpdate.Parameters.Add("@invoice",SqlDbType.VarChar).Value = theDTable.Rows[i][3]==null? "" :theDTable.Rows[i][3].ToString();
        sqlUpdate.Parameters.Add("@shipment",SqlDbType.VarChar).Value = DataGridPro1.theDataGrid.Items[i].Cells[0].Text;

        try
        {
          sqlUpdate.ExecuteNonQuery();
          // A log entry is written after each successful row update.
          DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,TableName.销售订单_商品代码,null,"修改表“销售订单_商品代码”中记录成功！");   //日志 
        }
        catch(Exception ep)
        {
          JSUtil.Alert(this,"更新数据库出错！原因为：" + ep.Message.ToString());
          sqlConnection1.Close();
          return false;
        }
      }      

      sqlConnection1.Close();
      return true;
    }

    /// <summary>
    /// 初始化DataGridPro
    /// </summary>
    private void DataGridPro_Init()
    {


      // "select top 0" returns no rows but still carries the join's column names and types, which
      // gives the grid its schema. The alias makes the fifth column's name match the DataField of
      // the fifth bound column.
      string strComm   ;

      strComm="select top 0";
      strComm+="    销售订单_出货主表.出货单号 ,";
      strComm+=" 	销售订单_出货主表.单据日期 ,";
      strComm+=" 	基础信息_客户档案.客户简称 ,";
      strComm+=" 	销售订单_出货主表.发票号码 ,";
      strComm+="    销售订单_出货主表.金额合计 AS 销货总额 ,";
      strComm+=" 	销售订单_出货主表.税额 ,";
      strComm+=" 	销售订单_出货主表.货币名称 ,";
      strComm+=" 	销售订单_出货主表.汇率  ";
      strComm+="    FROM  销售订单_出货主表,基础信息_客户档案 ";
      strComm+="    WHERE ( 销售订单_出货主表.客户编号 = 基础信息_客户档案.客户编号 )   ";


      DBZenberia dbindex = new DBZenberia();
      try
      {
        // On any query failure the grid is left unbound.
        dbindex.ExecuteSelectCommand(strComm,"销售订单_出货主表");
      }
      catch
      {
        return;
      }
      theDTable = dbindex.theDataSet.Tables["销售订单_出货主表"];

      ShowDataGrid(theDTable);
    }

    /// <summary>
    /// Binds the table and sets each rendered row to 22 pixels high, indexing grid items by table
    /// row position.
    /// </summary>
    private void ShowDataGrid(DataTable DT)
    {
      DataGridPro1.DataSource = DT;
      DataGridPro1.DataBind();

      for( int i=0; i<DT.Rows.Count; i++ )
      {
        DataGridPro1.theDataGrid.Items[i].Height = Unit.Parse( "22" ); //修改行高
      }

    }

    /// <summary>
    /// Rebinds theDTable and then, for every grid row, shades each cell except column 3. Column 3
    /// is replaced with a raw text input named RowNColumn3; for row 2 the name is Row2Column3. A
    /// non-DBNull value is HTML-encoded into the value attribute, and the input accepts up to 12
    /// characters. DataGridPro_TOtable reads these inputs back by the same names.
    /// </summary>
    private void DataGridPro_Text()
    {
      ShowDataGrid(theDTable);
      string strControlName="";
      for(int i=0; i < DataGridPro1.theDataGrid.Items.Count; i++)
      {
        for(int j=0; j<DataGridPro1.theDataGrid.Columns.Count; j++ )
        {
          if( j!=3 )
          {             
            DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor = Color.Thistle;
          }
          else
          {
            strControlName="Row"+i.ToString()+"Column3";
            if(theDTable.Rows[i][3]==System.DBNull.Value)
            {
              DataGridPro1.theDataGrid.Items[i].Cells[3].Text = string.Format(@"<INPUT name=""{0}"" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:white;""  type=""text""  maxLength=""12"">",strControlName);            
            }
            else
            {
              DataGridPro1.theDataGrid.Items[i].Cells[3].Text = string.Format(@"<INPUT name=""{0}"" style=""BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; BACKGROUND-COLOR:white;""  type=""text""  maxLength=""12"" value=""{1}"">",strControlName,HttpUtility.HtmlEncode(theDTable.Rows[i][3].ToString()));
            }
          }
        }
      }
    }

    /// <summary>
    /// Rebuilds theDTable from the grid and overwrites column 3 of each row with the posted
    /// RowNColumn3 field. A missing or empty field becomes DBNull, which SaveData then sends as an
    /// empty string.
    /// </summary>
    private void DataGridPro_TOtable()
    {
      theDTable = DataGridPro1.GenSourceTable();
      for(int i=0; i < DataGridPro1.theDataGrid.Items.Count; i++)
      {
        if(Request.Form["Row"+i.ToString()+"Column3"]!="" && Request.Form["Row"+i.ToString()+"Column3"]!=null)
        {
          theDTable.Rows[i][3]=Request.Form["Row"+i.ToString()+"Column3"].ToString();
        }
        else
        {
          theDTable.Rows[i][3]=System.DBNull.Value;
        }
      }
    }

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
      this.Init += new System.EventHandler(this.invoice_main_Init);

		}


    /// <summary>
    /// Runs during Init, before Page_Load, so all eight bound columns exist before any binding.
    /// Each label is both the header and the DataField, so the query's column names must match
    /// these strings exactly. Row selection is switched off.
    /// </summary>
    private void invoice_main_Init(object sender, System.EventArgs e)
    {
      DataGridPro1.bAllowSelection=false;
      DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
      string[] strLabel={"出货单号","单据日期","客户简称","发票号码","销货总额","税额","货币名称","汇率"};

      for(int i=0;i<=strLabel.GetUpperBound(0);i++)
      {
        BoundColumn dsc = new BoundColumn();
        dsc.HeaderText= strLabel[i];
        dsc.DataField= strLabel[i];
        DataGridPro1.theDataGrid.Columns.Add(dsc);
      }

    }
	}
}
