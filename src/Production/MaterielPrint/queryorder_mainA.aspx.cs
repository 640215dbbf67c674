/*
 * Shows the materials issued against a production order, each with a unit cost and a cost
 * variance. On every request DataGridPro_Init binds a zero-row query so the grid shows its six
 * columns. When Session["btnOk"] is "btnOk", EventDealWith clears it, loads the rows with ShowAll,
 * then has DataGridPro_TOtable fill in price and variance from the grid cells.
 * Session["txtproductionSeq"] picks the mode: when set, a single order line is shown; otherwise
 * the whole order is shown with quantities summed per material. In single-line mode the order
 * header fields are also put into Session and the top frame is resubmitted.
 */
namespace brametra.Production.MaterielPrint {
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;
	
	/// <summary>
	/// Summary description for queryorder_mainA.
	/// </summary>
	public class queryorder_mainA : System.Web.UI.Page
	{
		/// <summary>
		/// Reused for the zero-row schema and for each per-row cost lookup; each time the reference
		/// is replaced with the table DBZenberia returns.
		/// </summary>
		protected System.Data.DataTable theDTable = new System.Data.DataTable();
		/// <summary>
		/// Holds the header row of the order line: material number, 生产数量 and 完工数量.
		/// </summary>
		protected System.Data.DataTable theDTable1 = new System.Data.DataTable();
		/// <summary>
		/// Holds the name lookup for the order line's material.
		/// </summary>
		protected System.Data.DataTable theDTable2 = new System.Data.DataTable();
		/// <summary>
		/// These column names are also the DataField values, so they must match the aliases used in
		/// every query bound to the grid.
		/// </summary>
		protected string[] strs;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				Session["Event"]=null;
			}
			// Runs before EventDealWith on every request, so the grid always has its columns even
			// when no data is loaded.
			DataGridPro_Init();
			EventDealWith();
		}
		
		#region EventDealWith

		private void EventDealWith()
		{
			// This is a one-shot flag, cleared before the work starts so a reload does not repeat
			// it.
			if((Session["btnOk"]!=null)&&(Session["btnOk"].ToString()=="btnOk"))
			{
				Session["btnOk"]=null;
				ShowAll();				
				DataGridPro_TOtable();
			}
		}

		#endregion
		#region DataGridPro_Init	

		private void DataGridPro_Init()
		{
			string td;
			// top 0 returns no rows but gives the result set its column names. The aliases match
			// strs, so the bound columns find their fields.
			td= " SELECT top 0 生产控制_限额领料.子项编号 as 领用物料编号,";
			td+="物料档案_基本档案.物料名称 ,";
			td+="单价=0,";
			td+="生产控制_限额领料.应领数量 as 标准用量 ,";
			td+="生产控制_限额领料.已领数量  as 实际用量 ,";
			td+="差异成本=0";
			td+=" FROM 物料档案_基本档案 ,";
			td+="生产控制_已审订单 ,";
			td+=" 生产控制_限额领料,";
			td+="物料档案_成本档案 ";
			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(td,"生产控制_已审订单");
			theDTable.Clear();
			theDTable =(DataTable)db.theDataSet.Tables["生产控制_已审订单"];
			ShowDataGrid(theDTable);
		}

	
		#endregion
		#region ShowDataGrid
		
		private void ShowDataGrid(System.Data.DataTable DT)
		{

			DataGridPro1.DataSource=DT;
				
			DataGridPro1.DataBind();
		}

		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dataReader)
		{
                
			DataGridPro1.DataSource=dataReader;				
			DataGridPro1.DataBind();
		}
		
		#endregion
		#region ShowAll
	
		private void ShowAll()
		{
				
			//定义sqlcommand
			System.Data.SqlClient.SqlCommand sqlCommand1 = new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			// In single-line mode the query is filtered by order number and line (txtproduceSeqID,
			// txtSeqID) and returns raw quantities per 限额领料 row.
			if (Session["txtproductionSeq"]!= null && Session["txtproductionSeq"].ToString() == "txtproductionSeq")
			{	
				
				sqlCommand1.CommandText="Select Distinct 生产控制_限额领料.子项编号 as 领用物料编号 ,";
				sqlCommand1.CommandText+=" 物料名称=(select  物料档案_基本档案.物料名称 from 物料档案_基本档案  where  生产控制_限额领料.子项编号 = 物料档案_基本档案.物料编号),";
				sqlCommand1.CommandText+="单价=0,";
				sqlCommand1.CommandText+="生产控制_限额领料.应领数量 as 标准用量 ,";
				sqlCommand1.CommandText+="生产控制_限额领料.已领数量 as 实际用量 , ";
				sqlCommand1.CommandText+="差异成本=0";
				sqlCommand1.CommandText+="  FROM 物料档案_基本档案 inv10100_a , ";
				sqlCommand1.CommandText+="生产控制_已审订单 ,           生产控制_限额领料 ,";
				sqlCommand1.CommandText+="物料档案_基本档案 inv10100_b,物料档案_成本档案 ";				
				sqlCommand1.CommandText+=" WHERE ( 生产控制_已审订单.物料编号 = inv10100_a.物料编号 ) and ";
				sqlCommand1.CommandText+="( 生产控制_限额领料.子项编号 = inv10100_b.物料编号 ) and  ";
				sqlCommand1.CommandText+="( 生产控制_已审订单.生产订单号 = 生产控制_限额领料.生产订单号 ) and ";
				sqlCommand1.CommandText+="( 生产控制_已审订单.行号 = 生产控制_限额领料.生产订单行号 ) and ";
				sqlCommand1.CommandText+="( ( 生产控制_已审订单.生产订单号 = @txtproduceSeqID ) and ";
				// The Session values must be non-null, since ToString is called on them.
				sqlCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@txtproduceSeqID", Session["txtproduceSeqID"].ToString()));
				sqlCommand1.CommandText+="( 生产控制_已审订单.行号 = @txtSeqID ) and  ";
				sqlCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@txtSeqID", Session["txtSeqID"].ToString()));
				sqlCommand1.CommandText+="(生产控制_已审订单.类型 = 'P' or( 生产控制_已审订单.类型 = 'W')or( 生产控制_已审订单.类型 = 'M')or( 生产控制_已审订单.类型 = 'C') ) ) ";
				sqlCommand1.CommandText+="   ORDER BY 生产控制_限额领料.子项编号 ";
			}
			else
			{
				// In whole-order mode the query filters only by txtproduceID and sums quantities
				// per 子项编号. For example, two lines each needing 10 of one material show 标准用量 20.
				sqlCommand1.CommandText=" SELECT DISTINCT 生产控制_限额领料.子项编号 as 领用物料编号 , ";
				sqlCommand1.CommandText+="物料名称=(select  物料档案_基本档案.物料名称 from 物料档案_基本档案  where  生产控制_限额领料.子项编号 = 物料档案_基本档案.物料编号) ,";
				sqlCommand1.CommandText+="单价=0,";
				sqlCommand1.CommandText+="sum(生产控制_限额领料.应领数量) as 标准用量 ,";
				sqlCommand1.CommandText+="sum(生产控制_限额领料.已领数量) as 实际用量 , ";
				sqlCommand1.CommandText+="差异成本=0";
				sqlCommand1.CommandText+="  FROM 物料档案_基本档案 , ";
				sqlCommand1.CommandText+="生产控制_已审订单 ,";
				sqlCommand1.CommandText+="生产控制_限额领料";
				sqlCommand1.CommandText+=" WHERE ( 生产控制_限额领料.子项编号 = 物料档案_基本档案.物料编号 )";
				sqlCommand1.CommandText+="and ( 生产控制_已审订单.生产订单号 = 生产控制_限额领料.生产订单号 ) and ";
				sqlCommand1.CommandText+="( 生产控制_已审订单.行号 = 生产控制_限额领料.生产订单行号 )";
				sqlCommand1.CommandText+="and ( ( 生产控制_已审订单.生产订单号 = @txtproduceID ) and";
				sqlCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@txtproduceID", Session["txtproduceID"].ToString()));
				sqlCommand1.CommandText+="(生产控制_已审订单.类型 = 'P' or 生产控制_已审订单.类型 = 'M' or 生产控制_已审订单.类型 = 'C' or ";
				sqlCommand1.CommandText+="( 生产控制_已审订单.类型 = 'W') ) ) ";
				sqlCommand1.CommandText+=" group  by 生产控制_限额领料.子项编号  ORDER BY 生产控制_限额领料.子项编号 ";
			}
			// txtproduceID is cleared in both modes after the query text is built; the single-line
			// keys are cleared later in DataGridPro_TOtable.
			Session["txtproduceID"]=null;
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader dataReader=sqlCommand1.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		
		}
		#endregion
		#region DataGridPro_TOtable

		private void DataGridPro_TOtable()
		{
			string sql="";
			if (Session["txtproductionSeq"]!= null && Session["txtproductionSeq"].ToString() == "txtproductionSeq")
			{	
				// An empty grid returns here, before Session is touched, so txtproduceSeqID and
				// txtSeqID stay set and the top frame is not resubmitted.
				if(DataGridPro1.theDataGrid.Items.Count==0)
				{
					return;
				}
				else
				{
					for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
					{
						// Cell 0 holds 领用物料编号, and its quotes are doubled so it can sit inside a
						// SQL literal.
						string SQl=DataGridPro1.theDataGrid.Items[i].Cells[0].Text;
						sql=" SELECT 物料档案_成本档案.计划成本 ,";
						sql+="inv10100_b.购制 ,物料档案_成本档案.平均成本  ";
						sql+=" FROM 物料档案_基本档案 inv10100_a , ";
						sql+="生产控制_已审订单 ,生产控制_限额领料 ,";
						sql+="物料档案_基本档案 inv10100_b,物料档案_成本档案 ";
						sql+="WHERE ( 生产控制_已审订单.物料编号 = inv10100_a.物料编号 ) and  (物料档案_成本档案.物料编号=inv10100_b.物料编号) and";
						sql+="( 生产控制_限额领料.子项编号 = inv10100_b.物料编号 ) and";
						sql+=string.Format("( 生产控制_限额领料.子项编号 = '{0}' ) and",SQl.Replace("'","''"));
						sql+="( 生产控制_已审订单.生产订单号 = 生产控制_限额领料.生产订单号 ) and ";
						sql+="( 生产控制_已审订单.行号 = 生产控制_限额领料.生产订单行号 ) and ";
						sql+="(生产控制_已审订单.类型 = 'P'or ( 生产控制_已审订单.类型 = 'W') or ( 生产控制_已审订单.类型 = 'M') or ( 生产控制_已审订单.类型 = 'C')  ) ";
						
						DBZenberia db1 = new DBZenberia();
						db1.ExecuteSelectCommand(sql,"仓储库存_平均成本");
						theDTable.Clear();
						theDTable =(DataTable)db1.theDataSet.Tables["仓储库存_平均成本"];
						if(theDTable.Rows.Count!=0)
						{
							// Columns follow the SELECT order (计划成本, 购制, 平均成本). When 购制 is "P" the
							// price is 平均成本; otherwise it is 计划成本. Only the first matching row is
							// used.
							if(theDTable.Rows[0][1].ToString()=="P")
							{
								// The cells follow strs: 2 is 单价, 3 is 标准用量, 4 is 实际用量, 5 is 差异成本.
								DataGridPro1.theDataGrid.Items[i].Cells[2].Text=theDTable.Rows[0][2].ToString();
							}
							else
							{
								DataGridPro1.theDataGrid.Items[i].Cells[2].Text=theDTable.Rows[0][0].ToString();
							}
							// Variance = unit cost × (standard − actual); for example 5 × (100 −
							// 80) = 100. Decimal.Parse throws on empty text.
							DataGridPro1.theDataGrid.Items[i].Cells[5].Text=(Decimal.Parse(DataGridPro1.theDataGrid.Items[i].Cells[2].Text)*(Decimal.Parse(DataGridPro1.theDataGrid.Items[i].Cells[3].Text)-Decimal.Parse(DataGridPro1.theDataGrid.Items[i].Cells[4].Text))).ToString();
						}
					}
					// Reads the header of the chosen order line for the top frame.
					sql = " select 生产控制_已审订单.物料编号 , 生产控制_已审订单.生产数量 , 生产控制_已审订单.完工数量 ";
					sql = sql + " from 生产控制_已审订单 where ( 生产控制_已审订单.生产订单号 ='"+Session["txtproduceSeqID"].ToString().Replace("'","''")+"' ) and ";
					sql = sql + " ( 生产控制_已审订单.行号 ='"+Session["txtSeqID"].ToString().Replace("'","''")+"' ) ";
					DBZenberia db2 = new DBZenberia();
					db2.ExecuteSelectCommand(sql,"仓储库存_平均成本");
					theDTable1.Clear();
					theDTable1 =(DataTable)db2.theDataSet.Tables["仓储库存_平均成本"];
					// Each field becomes an empty string when no header row is found.
					Session.Add("txtMaterielID",theDTable1.Rows.Count==0?"":theDTable1.Rows[0][0].ToString());
					Session.Add("txtproduceNumber",theDTable1.Rows.Count==0?"":theDTable1.Rows[0][1].ToString());
					Session.Add("txtFinishNumber",theDTable1.Rows.Count==0?"":theDTable1.Rows[0][2].ToString());
					
					// Looks up the material name using the material number taken from the header
					// row.
					sql=string.Format(" select 物料档案_基本档案.物料名称 from 物料档案_基本档案 where 物料档案_基本档案.物料编号 ='{0}'",theDTable1.Rows.Count==0?"":theDTable1.Rows[0][0].ToString().Replace("'","''"));
					DBZenberia db3 = new DBZenberia();
					db3.ExecuteSelectCommand(sql,"仓储库存_平均成本");
					theDTable2.Clear();
					theDTable2 =(DataTable)db3.theDataSet.Tables["仓储库存_平均成本"];

					Session.Add("txtMaterielName",theDTable2.Rows.Count==0?"":theDTable2.Rows[0][0].ToString());
					// The single-line keys are cleared only after both lookups have used them.
					Session["txtproduceSeqID"] = null;
					Session["txtSeqID"] =null;
					
					// Resubmits the top frame so it can read the header values just put into
					// Session.
					JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].queryorder_top");

				}
			}
			else
			{
				// Whole-order mode looks up cost by material number alone, with no join to orders,
				// and neither sets header values nor resubmits the top frame.
				for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
				{
					string SQl=DataGridPro1.theDataGrid.Items[i].Cells[0].Text;
					sql="  SELECT 物料档案_成本档案.计划成本 , ";
					sql+=" 物料档案_基本档案.购制 ,    ";
					sql+=" 物料档案_成本档案.平均成本 ";
					sql+=" from 物料档案_成本档案,物料档案_基本档案";
					sql+=string.Format(" where (物料档案_成本档案.物料编号=物料档案_基本档案.物料编号) and (物料档案_基本档案.物料编号='{0}') ",SQl.Replace("'","''"));
					DBZenberia db = new DBZenberia();
					db.ExecuteSelectCommand(sql,"仓储库存_平均成本");
					theDTable.Clear();
					theDTable =(DataTable)db.theDataSet.Tables["仓储库存_平均成本"];
					if(theDTable.Rows.Count!=0)
					{
						if(theDTable.Rows[0][1].ToString()=="P")
						{
							DataGridPro1.theDataGrid.Items[i].Cells[2].Text=theDTable.Rows[0][2].ToString();
						}
						else
						{
							DataGridPro1.theDataGrid.Items[i].Cells[2].Text=theDTable.Rows[0][0].ToString();
						}
						DataGridPro1.theDataGrid.Items[i].Cells[5].Text=(Decimal.Parse(DataGridPro1.theDataGrid.Items[i].Cells[2].Text)*(Decimal.Parse(DataGridPro1.theDataGrid.Items[i].Cells[3].Text)-Decimal.Parse(DataGridPro1.theDataGrid.Items[i].Cells[4].Text))).ToString();

					}
				}
			}
		
		}
		#endregion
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
			this.Init += new System.EventHandler(this.queryorder_mainA_Init);

		}
		#endregion
		#region  queryorder_mainA_Init  
		/// <summary>
		/// Runs before Page_Load, so DataGridPro_Init binds into columns that already exist; the
		/// six widths match the six names.
		/// </summary>
		private void queryorder_mainA_Init(object sender, System.EventArgs e)
		{
			strs = new string[6];
			// In page init 
			strs[0]="领用物料编号";
			strs[1]="物料名称";
			strs[2]="单价";
			strs[3]="标准用量";
			strs[4]="实际用量";
			strs[5]="差异成本";
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro1.szColumnsWidth = "100,100,100,100,100,100";
			for(int i=0; i <= strs.GetUpperBound(0); i++)
			{
				BoundColumn pColumn = new BoundColumn();
				pColumn.HeaderText = strs[i];
				pColumn.DataField = strs[i];
				DataGridPro1.theDataGrid.Columns.Add(pColumn);
			}
		}
		#endregion
	}
}
