/*
 * Shows a material-requirement grid for production orders, driven by Session values that the top
 * frame (querywant_top) sets. During Init, querywant_mainA_Init picks one of two column layouts
 * from Session["productionSeq"]. Each Load binds an empty result, and only when Session["btnOk"]
 * is set does it run the real query in ShowAll and then recompute stock and shortage per row in
 * DataGridPro_TOtable. Range mode lists order lines between a start and an end order/line; the
 * other mode sums required and issued quantities per item for one order. ShowAll clears the
 * criteria keys, so each query runs once per button press.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.Web.UI.WebControls;

namespace brametra.Production.MaterielPrint
{	
	/// <summary>
	/// querywant_mainA 的摘要说明。
	/// </summary>
	public class querywant_mainA : System.Web.UI.Page
	{
		/// <summary>
		/// Column header names, also used as each BoundColumn's DataField, so they must match the
		/// column aliases ShowAll selects.
		/// </summary>
		protected string[] strs;
		/// <summary>
		/// Reused for each lookup result; it is reassigned rather than refilled, so after
		/// DataGridPro_TOtable it holds the last row's stock lookup.
		/// </summary>
		protected System.Data.DataTable theDTable = new System.Data.DataTable();
		/// <summary>
		/// Used only by ShowAll's reader, which opens and closes it within that call; the
		/// connection string comes from the BrametraSqlConnectionString app setting.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack) 
			{
				Session["Event"] = null;
			}
			// 在此处放置用户代码以初始化页面
			DataGridPro_Init();
			// Runs after the empty bind, so a requested query replaces that bind within the same
			// request.
			EventDealWith();
		}
 #region 各种函数
		/// <summary>
		/// The flag is cleared first, so later postbacks of this frame keep the empty grid until
		/// the top frame sets it again. Both modes run ShowAll and then DataGridPro_TOtable; that
		/// order matters because the second reads the cells the first bound.
		/// </summary>
		private void EventDealWith()//控制点击查询按钮的条件跳转
 {
	 if(Session["btnOk"] != null && Session["btnOk"].ToString()=="btnOk") 
	 {
		 Session["btnOk"] = null;
		 if(Session["productionSeq"] != null && Session["productionSeq"].ToString() == "productionSeq")
		 {
			 ShowAll();
			 DataGridPro_TOtable();
		 }
		 else 
		 {
			 ShowAll();
			 DataGridPro_TOtable();
		 }
	 }
	 
 
 }
 /// <summary>
 /// A 'top 0' query returns no rows, so on every request the grid is bound empty until ShowAll
 /// rebinds it.
 /// </summary>
 private void DataGridPro_Init() 
 {
	 string sqlCommand;
	 if(Session["productionSeq"] != null && Session["productionSeq"].ToString() == "productionSeq")
	 {

		 sqlCommand = "SELECT top 0  生产控制_限额领料.生产订单号 ,生产控制_限额领料.生产订单行号 ,生产控制_限额领料.子项编号 ,生产控制_限额领料.应领数量 ,生产控制_限额领料.已领数量 ,物料档案_基本档案.物料名称";
	 sqlCommand+= " FROM 物料档案_基本档案 ,生产控制_已审订单 ,生产控制_限额领料  ";
	 }
	 else 
	 {
		 sqlCommand = " SELECT top 0  c.子项编号,";
		 sqlCommand+=" 物料档案_基本档案.物料名称 ,";
		 sqlCommand+=string.Format("qty");
		 sqlCommand+="= (select coalesce(sum(a.应领数量),0) from 生产控制_限额领料 a";
		 sqlCommand+=" where (a.生产订单号 = 生产控制_已审订单.生产订单号 and a.子项编号 = 物料档案_基本档案.物料编号)), ";
		 sqlCommand+=string.Format("issqty");
		 sqlCommand+="= (select coalesce(sum(b.已领数量),0) from 生产控制_限额领料 b";
		 sqlCommand+=" where (b.生产订单号 = 生产控制_已审订单.生产订单号 and b.子项编号 = 物料档案_基本档案.物料编号)),";
		 sqlCommand+="仓储库存_平均成本.现有量,";
		 sqlCommand+=" 缺料量=0";
		 sqlCommand+=" FROM 物料档案_基本档案, 生产控制_已审订单,生产控制_限额领料 c,仓储库存_平均成本";
	 }
	 DBZenberia comm = new DBZenberia();
	 comm.ExecuteSelectCommand(sqlCommand,"生产控制_已审订单");
	 theDTable.Clear();
	 theDTable=comm.theDataSet.Tables["生产控制_已审订单"];
	 ShowDataGrid(theDTable);
 }
 private void ShowDataGrid(System.Data.DataTable DT)
	{
		DataGridPro1.DataSource = DT;
		DataGridPro1.DataBind();
	}
		/// <summary>
		/// Binding from a reader needs the connection open; ShowAll closes the reader and
		/// connection only after DataBind has read the rows.
		/// </summary>
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader  dataReader)
		{
			DataGridPro1.DataSource = dataReader;
			DataGridPro1.DataBind();
		}
		/// <summary>
		/// Builds and runs the visible query for the current mode and binds its rows straight from
		/// a SqlDataReader. Order numbers go in as parameters; line numbers are formatted into the
		/// text.
		/// </summary>
		private void ShowAll()//very important!
		{
			SqlCommand com=new SqlCommand ();
			com.Connection=sqlConnection1;

			if(Session["productionSeq"] != null && Session["productionSeq"].ToString() == "productionSeq")
			{
				// Range mode: one row per order line and item still to be issued (required minus
				// issued above zero), for audited orders of type C or M whose status is not '0'.
				// Each clause ends in 'and', so the optional range blocks can be spliced in before
				// the type filter.
				com.CommandText = "SELECT DISTINCT 生产控制_限额领料.生产订单号 ,生产控制_限额领料.生产订单行号 as 行号 ,生产控制_限额领料.子项编号  as 物料编号 ,物料档案_基本档案.物料名称,生产控制_限额领料.应领数量  as 应领量,生产控制_限额领料.已领数量 as 已领量 ,";
				com.CommandText+="仓储库存_平均成本.现有量 as 模拟现存量,";
				com.CommandText+=" 缺料量=0";
				com.CommandText+=" FROM 物料档案_基本档案 ,生产控制_已审订单 ,生产控制_限额领料 ,仓储库存_平均成本 ";
				com.CommandText+=" WHERE ( 生产控制_限额领料.子项编号 = 物料档案_基本档案.物料编号 ) and";
				com.CommandText+=" ( 生产控制_已审订单.生产订单号 = 生产控制_限额领料.生产订单号 ) and (仓储库存_平均成本.物料编号 = 物料档案_基本档案.物料编号) and";
				com.CommandText+=" ( 生产控制_已审订单.行号 = 生产控制_限额领料.生产订单行号 ) and ";
				if(Session["txtStartNumber"]!=null)//判断是否填入起始生产订单号
				{
					com.CommandText = com.CommandText+" ((生产控制_限额领料.生产订单号 > @startNumber) or  "; 
				com.CommandText = com.CommandText+" (生产控制_限额领料.生产订单号 = @startNumber and ("; 
				// The line number is inserted through int.Parse, so only integer text reaches the
				// SQL. An empty start line is no lower bound (0); non-numeric text throws here.
				com.CommandText+=string.Format("  生产控制_限额领料.生产订单行号 >= {0})) ) and  ",Session["txtTextBox2"].ToString().Trim()=="" ? 0 : int.Parse(Session["txtTextBox2"].ToString()));
					//生产订单行号是float型，int.Parse和string.Format中有负责转换，否则出错
				com.Parameters.Add(new SqlParameter("@startNumber",Session["txtStartNumber"].ToString()));
				}
				// Upper bound mirrors the lower one: earlier orders, or the same order with line
				// <= the end line. When the end is null (the top frame maps "z" to null), the
				// range is open at the top; an empty end line is no upper bound on the end order's lines.
				if(Session["txtEndNumber"]!=null)//判断是否填入结束生产订单号
				{
				com.CommandText = com.CommandText+"  ((生产控制_限额领料.生产订单号 < @endNumber) or "; 
				com.CommandText = com.CommandText+" (生产控制_限额领料.生产订单号 = @endNumber and"; 
				com.CommandText+=string.Format(" ( 生产控制_限额领料.生产订单行号 <={0} ))) and ",Session["txtTextBox4"].ToString().Trim()=="" ? int.MaxValue : int.Parse(Session["txtTextBox4"].ToString())); 
				com.Parameters.Add(new SqlParameter("@endNumber",Session["txtEndNumber"].ToString()));
				}
				com.CommandText+=" (生产控制_已审订单.类型 = 'C' or  ";
				com.CommandText+=" ( 生产控制_已审订单.类型 = 'M') ) and ";
				com.CommandText+=" ( 生产控制_已审订单.状态 <> '0' ) and";
				com.CommandText+=" ( 生产控制_限额领料.应领数量 - 生产控制_限额领料.已领数量 > 0 ) ";
				com.CommandText+=" ORDER BY 生产控制_限额领料.生产订单号 ASC,生产控制_限额领料.生产订单行号 ASC,生产控制_限额领料.子项编号 ASC  ";
			}
			else 
			{

				// Single-order mode: one row per item, with 应领量 and 已领量 summed over all of the
				// order's lines for that item. The join still yields a row per order line, but
				// rows that differ only by line carry the same sums, so DISTINCT folds them; lines
				// requiring 30 and 50 of one item both show 80 and collapse to one row.
				com.CommandText = " SELECT DISTINCT c.子项编号 as 物料编号 ,";
				com.CommandText+=" 物料档案_基本档案.物料名称 ,";
				com.CommandText+=string.Format("应领量");
				com.CommandText+="= (select coalesce(sum(a.应领数量),0) from 生产控制_限额领料 a ";
				com.CommandText+=" where (a.生产订单号 = 生产控制_已审订单.生产订单号 and a.子项编号 = 物料档案_基本档案.物料编号) group by a.子项编号 )  , ";
				com.CommandText+=string.Format("已领量");
				com.CommandText+="= (select coalesce(sum(b.已领数量),0) from 生产控制_限额领料 b  ";
				com.CommandText+=" where (b.生产订单号 = 生产控制_已审订单.生产订单号 and b.子项编号 = 物料档案_基本档案.物料编号) group by b.子项编号 ) ,";
				com.CommandText+="仓储库存_平均成本.现有量 as 模拟现存量,";
				com.CommandText+=" 缺料量=0";
				com.CommandText+=" FROM 物料档案_基本档案, 生产控制_已审订单,生产控制_限额领料 c,仓储库存_平均成本";
				com.CommandText+=" WHERE ( c.子项编号 = 物料档案_基本档案.物料编号 ) and(物料档案_基本档案.物料编号=仓储库存_平均成本.物料编号) and ( 生产控制_已审订单.生产订单号 = c.生产订单号 ) and ";
				com.CommandText+=" ( 生产控制_已审订单.行号 = c.生产订单行号 ) and ";
				com.CommandText = com.CommandText+"( ( 生产控制_已审订单.生产订单号 = @startNumber) AND " ;
				// This mode needs the start number; the top frame refuses to submit without it.
				com.Parameters.Add(new SqlParameter("@startNumber",Session["txtStartNumber"].ToString()));
				com.CommandText+=" (生产控制_已审订单.类型 = 'C' OR  生产控制_已审订单.类型 = 'M') AND ";
				com.CommandText+=" 生产控制_已审订单.状态 <> '0' )  ORDER BY c.子项编号 asc";
			}
			// Cleared before running, so a later btnOk without fresh criteria never reuses them;
			// the order numbers are already held in com's parameters.
			Session["txtStartNumber"]= null;
			Session["txtEndNumber"]=null;
			Session["txtTextBox2"]=null;
			Session["txtTextBox4"]=null;
			sqlConnection1.Open();
			SqlDataReader dataReader = com.ExecuteReader();
			ShowDataGrid(dataReader);	

			dataReader.Close();
			sqlConnection1.Close();
		}
		/// <summary>
		/// Recomputes 模拟现存量 and 缺料量 for each bound row from a separate lookup of the item's stock
		/// in its default warehouse (缺省仓库), one query per grid row. Rows with no such stock row
		/// keep the values ShowAll bound. Item codes are embedded with single quotes doubled.
		/// </summary>
		private void DataGridPro_TOtable()
		{
			string sqlCommand="";
			if(Session["productionSeq"] != null && Session["productionSeq"].ToString() == "productionSeq")
			{
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++) 
				{				
					sqlCommand="";
					// Cells 2, 4, 5, 6 and 7 are the positions of 物料编号, 应领量, 已领量, 模拟现存量 and 缺料量 in
					// the eight-entry strs.
					string code =DataGridPro1.theDataGrid.Items[i].Cells[2].Text;;

				sqlCommand+=" SELECT  仓储库存_平均成本.物料编号 ,仓储库存_平均成本.现有量";
				sqlCommand+="  FROM 物料档案_基本档案 ,仓储库存_平均成本 , 仓储库存_仓库编号 ";
				sqlCommand+=" WHERE ( 仓储库存_平均成本.物料编号 = 物料档案_基本档案.物料编号 )";
				sqlCommand+=" and ( 仓储库存_仓库编号.仓库编号 = 仓储库存_平均成本.仓库编号 )";
				sqlCommand+=" and( 仓储库存_仓库编号.仓库编号 = 物料档案_基本档案.缺省仓库 )";
				sqlCommand+=string.Format(" and(  物料档案_基本档案.物料编号 = '{0}' )",code.Replace("'","''"));
				DBZenberia tempCommand = new DBZenberia();
				tempCommand.ExecuteSelectCommand(sqlCommand,"仓储库存_平均成本");
				theDTable.Clear();
				theDTable=tempCommand.theDataSet.Tables["仓储库存_平均成本"];
				// Only the first matching row's 现有量 is used.
				if(theDTable.Rows.Count!=0)
				{
				   // Simulated stock = on hand − (required − issued). Example: 50 on hand, 80
				   // required, 20 issued gives 50 − 60 = −10. The float quantities may be fractional.
				   DataGridPro1.theDataGrid.Items[i].Cells[6].Text=(decimal.Parse(theDTable.Rows[0][1].ToString())-(decimal.Parse(DataGridPro1.theDataGrid.Items[i].Cells[4].Text)-decimal.Parse(DataGridPro1.theDataGrid.Items[i].Cells[5].Text))).ToString();
					// A result of zero or more gives no shortage; otherwise the shortage is the
					// whole outstanding quantity, so 50 on hand, 80 required and 20 issued gives
					// 60, not 10.
					if(decimal.Parse(DataGridPro1.theDataGrid.Items[i].Cells[6].Text)>=0) {
						DataGridPro1.theDataGrid.Items[i].Cells[7].Text="0";
					}
					else {
						DataGridPro1.theDataGrid.Items[i].Cells[7].Text=(decimal.Parse(DataGridPro1.theDataGrid.Items[i].Cells[4].Text)-decimal.Parse(DataGridPro1.theDataGrid.Items[i].Cells[5].Text)).ToString();
					}
				}
				}
			}
			else {

				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++) 
				{				
					sqlCommand="";
					// Six-column layout: 物料编号 is cell 0, 应领量 2, 已领量 3, 模拟现存量 4, 缺料量 5.
					string code =DataGridPro1.theDataGrid.Items[i].Cells[0].Text;;
					sqlCommand+="  SELECT  仓储库存_平均成本.物料编号 ,仓储库存_平均成本.现有量 ";
				sqlCommand+=" FROM 物料档案_基本档案 ,仓储库存_平均成本 ,仓储库存_仓库编号";
				sqlCommand+=" WHERE ( 仓储库存_平均成本.物料编号 = 物料档案_基本档案.物料编号 ) and ( 仓储库存_仓库编号.仓库编号 = 仓储库存_平均成本.仓库编号 ) and ";
				sqlCommand+=string.Format(" ( 仓储库存_仓库编号.仓库编号 = 物料档案_基本档案.缺省仓库 ) and ( ( 物料档案_基本档案.物料编号 = '{0}' ) )",code.Replace("'","''"));
				DBZenberia tempCommand = new DBZenberia();
				tempCommand.ExecuteSelectCommand(sqlCommand,"仓储库存_平均成本");
				theDTable.Clear();
				theDTable=tempCommand.theDataSet.Tables["仓储库存_平均成本"];
				if(theDTable.Rows.Count!=0)
				{
					// Here the on-hand figure is cell 4 as ShowAll bound it (现有量 from its join),
					// not the lookup's value; the lookup only decides whether the row is
					// recomputed. Example: 40 bound, 100 required, 70 issued gives 10, so the
					// shortage stays 0.
					DataGridPro1.theDataGrid.Items[i].Cells[4].Text=(decimal.Parse(DataGridPro1.theDataGrid.Items[i].Cells[4].Text)-(decimal.Parse(DataGridPro1.theDataGrid.Items[i].Cells[2].Text)-decimal.Parse(DataGridPro1.theDataGrid.Items[i].Cells[3].Text))).ToString();
					if(decimal.Parse(DataGridPro1.theDataGrid.Items[i].Cells[4].Text)>=0) {
						DataGridPro1.theDataGrid.Items[i].Cells[5].Text="0";
					}
					else {
						DataGridPro1.theDataGrid.Items[i].Cells[5].Text=(decimal.Parse(DataGridPro1.theDataGrid.Items[i].Cells[2].Text)-decimal.Parse(DataGridPro1.theDataGrid.Items[i].Cells[3].Text)).ToString();
					}
				}
				}
			}
		}

 #endregion
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent wires querywant_mainA_Init before base.OnInit raises Init, so the
		/// columns exist before Page_Load binds.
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
      this.Init += new System.EventHandler(this.querywant_mainA_Init);

		}
		#endregion
		

    /// <summary>
    /// Adds the grid's BoundColumns on every request, following Session["productionSeq"] as the top
    /// frame set it before submitting this page. Range mode gets eight columns and the other mode
    /// six, and szColumnsWidth lists one width per column.
    /// </summary>
    private void querywant_mainA_Init(object sender, System.EventArgs e)
    {
      if (Session["productionSeq"] != null && Session["productionSeq"].ToString() == "productionSeq")
      {
        strs = new string[8];
        strs[0] = "生产订单号";
        strs[1] = "行号";
        strs[2] = "物料编号";
        strs[3] = "物料名称";
        strs[4] = "应领量";
        strs[5] = "已领量";
        strs[6] = "模拟现存量";
        strs[7] = "缺料量";


      }
      else
      {
        strs = new string[6];
        strs[0] = "物料编号";
        strs[1] = "物料名称";
        strs[2] = "应领量";
        strs[3] = "已领量";
        strs[4] = "模拟现存量";
        strs[5] = "缺料量";
      }
      DataGridPro1.bAllowMultiSelection = false;
      if (Session["productionSeq"] != null && Session["productionSeq"].ToString() == "productionSeq")
      {
        DataGridPro1.szColumnsWidth = "100,100,100,100,100,100,100,100";
      }
      else
      {
        DataGridPro1.szColumnsWidth = "100,100,100,100,100,100";
      }
      for (int intI = 0; intI <= strs.GetUpperBound(0); intI++)
      {

        // DataField equals the header, so each column shows whatever ShowAll selects under that
        // alias.
        BoundColumn bcol = new BoundColumn();
        bcol.HeaderText = strs[intI];

        bcol.DataField = strs[intI];
        DataGridPro1.theDataGrid.Columns.Add(bcol);

      }
    }

 }
}
