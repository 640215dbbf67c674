/*
 * Holds the lookup and validation helpers of the shipment detail page, plus ShowAll, which loads
 * the detail rows of the current shipment into the grid. The database helpers share
 * sqlConnection1: each closes and reopens it, runs one parameterized query, reads at most the
 * first row and closes it again, so they can be called one after another in any order. ShowAll
 * reads the shipment number from ViewState["strSelectBelow"] and reshapes the rows for display. It
 * then caches the table in ViewState["dtInvoice"], where InspectRepeatBomID and the row editing
 * code in the other part of the class read it.
 */
namespace brametra.SalesOrder.Invoice
{
	using System;
	using System.Data;
    using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

		public partial class shipment_below : System.Web.UI.Page
		{   
			/// <summary>
			/// Grid that shows the detail rows; its inner theDataGrid receives the columns built in
			/// shipment_below_Init and the table bound in ShowAll.
			/// </summary>
			protected brametra.CustomControl.DataGridPro DataGridPro1;


			/// <summary>
			/// Looks up the 仓库名称 for a depot number and returns it trimmed, or null when no row
			/// matches; null input is sent as an empty string rather than DBNull.
			/// </summary>
			private string GetNameByDepotID(string strDepotID)
			{
				string strName = null;
				System.Data.SqlClient.SqlCommand command=new System.Data.SqlClient.SqlCommand();
				command.Connection=sqlConnection1;
				// Closing before opening lets the call work whether or not an earlier step left
				// the shared connection open, since closing an already closed SqlConnection does
				// nothing.
				sqlConnection1.Close();
				sqlConnection1.Open();
				command.CommandText="select  仓库名称  from  仓储库存_仓库编号  where  仓库编号=@DepotID";
				command.Parameters.AddWithValue("@DepotID",strDepotID ?? "");
				System.Data.SqlClient.SqlDataReader myreader = command.ExecuteReader();
				if(myreader.Read())
				{
					strName=myreader[0].ToString().Trim();
				}
				myreader.Close();
				sqlConnection1.Close();
				return(strName);
			}



			/// <summary>
			/// Returns the 参考售价 (flag "SalePrice") or the 最低售价 (flag "MinPrice") of a material as
			/// trimmed text, or null when 物料档案_成本档案 has no row for it; only these two flags set a
			/// query text, so callers must pass one of them.
			/// </summary>
			private string GetPriceByBomID(string strBomID,string strFlag)
			{
				string strPrice=null;
				System.Data.SqlClient.SqlCommand command=new System.Data.SqlClient.SqlCommand();
				command.Connection=sqlConnection1;
				sqlConnection1.Close();
				sqlConnection1.Open();
				if(strFlag=="SalePrice")
				{
					command.CommandText="select  参考售价  from  物料档案_成本档案  where  物料编号=@BomID";
				}
				else if(strFlag=="MinPrice")
				{
					command.CommandText="select  最低售价  from  物料档案_成本档案  where  物料编号=@BomID";
				}
				command.Parameters.AddWithValue("@BomID",strBomID ?? "");
				System.Data.SqlClient.SqlDataReader myreader = command.ExecuteReader();
				// Only the first row is read; if several rows share the material number, the rest
				// are ignored.
				if(myreader.Read())
				{
					strPrice=myreader[0].ToString().Trim();
				}
				myreader.Close();
				sqlConnection1.Close();
				return(strPrice);
			}


			//检查原因码是否有效
			private bool InspectReasonCode(string strReasonCode)
			{
				// True only if 基础信息_原因码表 has a row with exactly this code; the content of that row
				// is not examined.
				bool bl=false;
				System.Data.SqlClient.SqlCommand command=new System.Data.SqlClient.SqlCommand();
				command.Connection=sqlConnection1;
				sqlConnection1.Close();
				sqlConnection1.Open();
				command.CommandText="select    原因码   from   基础信息_原因码表   where  原因码=@ReasonCode";
				command.Parameters.AddWithValue("@ReasonCode",strReasonCode ?? "");
				System.Data.SqlClient.SqlDataReader myreader = command.ExecuteReader();
				if(myreader.Read())
				{
					bl=true;
				}
				myreader.Close();
				sqlConnection1.Close();
				return(bl);
			}



			//根据销售订单记录的行号 返回该行的 物料编号
			private string GetBomIDByOrder(string strSaleOrderID,string strSaleOrderRowID)
			{
				// Returns the trimmed 物料编号 of the given row of a sales order, or null if the order
				// has no such row; here the text and parameters are set before the connection
				// opens, which makes no difference because nothing runs until ExecuteReader.
				string strBomID=null;
				System.Data.SqlClient.SqlDataReader myreader;
				System.Data.SqlClient.SqlCommand command=new System.Data.SqlClient.SqlCommand();
				command.Connection=sqlConnection1;
				command.CommandText="select   物料编号   from   销售订单_订单子表   where  销售订单号=@SaleOrderID and  行号=@SaleOrderRowID";
				command.Parameters.AddWithValue("@SaleOrderID",strSaleOrderID ?? "");
				command.Parameters.AddWithValue("@SaleOrderRowID",strSaleOrderRowID ?? "");
				sqlConnection1.Close();
				sqlConnection1.Open();
				myreader=command.ExecuteReader();
				if(myreader.Read())
				{
					strBomID=myreader[0].ToString().Trim();
				}
				myreader.Close();
				sqlConnection1.Close();
				return(strBomID);
			}



			//checks if user entered the data in datagrid
			private bool HasData()
			{
				// Checks the posted fields text0, text1 and so on, one per grid column, so with 24
				// columns that is text0 to text23; the loop does not stop at a hit, and the result
				// is true when at least one field is non-blank after trimming.
				bool bl=false;
				for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
				{
					if((Request.Form["text" + i.ToString() ]!=null) && (Request.Form["text" + i.ToString() ].ToString().Trim()!="" ))
					{
						bl=true;
					}
				}
				return(bl);
			}



			//它的功能是对输入的数据进行查库，
			//看是否存在税率为strCess的行。
			//查税率是否存在
			private bool InspectCess(string strCess)
			{
				bool bl=false;
				// Precondition: strCess must parse as a float in the current culture, otherwise
				// float.Parse throws before any query runs, and a null string throws as well.
				float fCess=float.Parse(strCess);
				System.Data.SqlClient.SqlCommand command=new System.Data.SqlClient.SqlCommand();
				command.Connection=sqlConnection1;
				sqlConnection1.Close();
				sqlConnection1.Open();
				command.CommandText="select  税率编号  from   基础信息_税率编号   where   税率=@Cess";
				// The rate is passed as a float parameter and compared for equality with the
				// stored 税率.
				command.Parameters.AddWithValue("@Cess",fCess);
				System.Data.SqlClient.SqlDataReader myreader = command.ExecuteReader();
				if(myreader.Read())
				{
					bl=true;
				}
				myreader.Close();
				sqlConnection1.Close();
				return(bl);
			}


			//检查输入数量的合法性
			private bool InspectData(string strTemp)
			{
				// Accepts only digits with at most one decimal point, which may be neither first
				// nor last: "12.5" passes, ".5", "5." and "-3" fail, and "1.2.3" reaches the end
				// with two points and fails on the count. An empty string has nothing to reject
				// and returns true, and a null string throws on Length.
				int nNumPoint=0;
				for(int i=0;i<strTemp.Length;i++)
				{
					if((strTemp[i]<'0' || strTemp[i]>'9'))
					{
						// Any non-digit other than '.' fails at once; a '.' fails here only in the
						// first or last position and is otherwise counted below.
						if(strTemp[i]!='.'){return(false);}
						if(i==0){return(false);}
						if(i==(strTemp.Length-1)){return(false);}
					}
					if(strTemp[i]=='.')
					{
						nNumPoint++;
					}
				}
				if(nNumPoint>1)
				{
					return(false);
				}
				return(true);
			}


			//查仓库是否有效
			private bool InspectDepot(string strDepotID)
			{
				// True only when a row with this depot number exists and its 仓库编号 is non-blank
				// after trimming.
				bool bl=false;
				System.Data.SqlClient.SqlCommand command=new System.Data.SqlClient.SqlCommand();
				command.Connection=sqlConnection1;
				sqlConnection1.Close();
				sqlConnection1.Open();
				command.CommandText="select  仓库编号  from  仓储库存_仓库编号  where  仓库编号=@DepotID";
				command.Parameters.AddWithValue("@DepotID",strDepotID ?? "");
				System.Data.SqlClient.SqlDataReader myreader = command.ExecuteReader();
				if(myreader.Read())
				{
					if(myreader[0].ToString().Trim()!="")
					{
						bl=true;
					}
				}
				myreader.Close();
				sqlConnection1.Close();
				return(bl);
			}


			//获得相关物料信息
			private string GetBomNameByBomID(string strBomID,string strFlag)
			{
				// Returns one attribute of a material chosen by strFlag: "BomSpec" and "BomName"
				// read 物料档案_基本档案, "Unit" reads 销售单位 from 物料档案_数量档案, and "Price" and "MinPrice"
				// read 物料档案_成本档案. The value comes back trimmed, or null when no row matches, and
				// any other flag leaves the command without text.
				string strBomName=null;
				System.Data.SqlClient.SqlCommand command=new System.Data.SqlClient.SqlCommand();
				command.Connection=sqlConnection1;
				sqlConnection1.Close();
				sqlConnection1.Open();
				if(strFlag=="BomSpec")
				{
					command.CommandText="select   物料规格   from   物料档案_基本档案   where  物料编号=@BomID";
				}
				else if(strFlag=="BomName")
				{
					command.CommandText="select   物料名称   from   物料档案_基本档案   where  物料编号=@BomID";
				}
				else if(strFlag=="Unit")
				{
					command.CommandText="select   销售单位  from  物料档案_数量档案   where  物料编号=@BomID";
				}
				else if(strFlag=="Price")
				{
					command.CommandText="select   参考售价   from  物料档案_成本档案  where  物料编号=@BomID";
				}
				else if(strFlag=="MinPrice")
				{
					command.CommandText="select   最低售价   from  物料档案_成本档案  where  物料编号=@BomID";
				}
				command.Parameters.AddWithValue("@BomID",strBomID ?? "");
				System.Data.SqlClient.SqlDataReader myreader = command.ExecuteReader();
				if(myreader.Read())
				{
					strBomName=myreader[0].ToString().Trim();
				}
				myreader.Close();
				sqlConnection1.Close();
				return(strBomName);
			}


			//客户物料编号
			private bool InspectClientBomID(string strClientBomID,string strBomID,string strClientID)
			{
				// True if 基础信息_客户物料 has one row in which the customer material number, the
				// material number and the customer number all match.
				bool bl=false;
				System.Data.SqlClient.SqlCommand command=new System.Data.SqlClient.SqlCommand();
				command.Connection=sqlConnection1;
				sqlConnection1.Close();
				sqlConnection1.Open();
				command.CommandText="select   客户物料编号   from   基础信息_客户物料   where  客户物料编号 =@ClientBomID and  物料编号=@BomID  and  客户编号=@ClientID";
				command.Parameters.AddWithValue("@ClientBomID",strClientBomID ?? "");
				command.Parameters.AddWithValue("@BomID",strBomID ?? "");
				command.Parameters.AddWithValue("@ClientID",strClientID ?? "");
				System.Data.SqlClient.SqlDataReader myreader = command.ExecuteReader();
				if(myreader.Read())
				{
					bl=true;
				}
				myreader.Close();
				sqlConnection1.Close();
				return(bl);
			}
	

			//检查批次编号是否有效
			private bool InspectBatchID(string strBomID,string strStockID,string strBatchID)
			{
				// True when 仓储库存_物料数量 has a row for this material in this depot with this batch
				// number, and that batch number is non-blank after trimming.
				bool bl=false;
				System.Data.SqlClient.SqlCommand command=new System.Data.SqlClient.SqlCommand();
				command.Connection=sqlConnection1;
				sqlConnection1.Close();
				sqlConnection1.Open();
				command.CommandText="select   批次编号   from   仓储库存_物料数量   where   物料编号=@BomID and  仓库编号=@StockID and  批次编号=@BatchID";
				command.Parameters.AddWithValue("@BomID",strBomID ?? "");
				command.Parameters.AddWithValue("@StockID",strStockID ?? "");
				command.Parameters.AddWithValue("@BatchID",strBatchID ?? "");
				System.Data.SqlClient.SqlDataReader myreader=command.ExecuteReader();
				if(myreader.Read())
				{
					if(myreader[0].ToString().Trim()!="")
					{
						bl=true;
					}
				}
				myreader.Close();
				sqlConnection1.Close();
				return(bl);
			}


			//检查是否是库存物料 或是 非库存物料  
			private bool InsStockByBomID(string strBomID,string strFlag)
			{
				// Checks the 库存 marker of a material: flag "S" asks whether it is 'S', flag "N"
				// whether it is 'N'. A material that does not exist returns false for both, so
				// false alone does not mean the other marker.
				bool bl=false;
				System.Data.SqlClient.SqlCommand command=new System.Data.SqlClient.SqlCommand();
				command.Connection=sqlConnection1;
				sqlConnection1.Close();
				sqlConnection1.Open();
				if(strFlag=="S")
				{
					command.CommandText="select   物料编号   from   物料档案_基本档案   where   物料编号=@BomID  and  库存='S'";
				}
				else if(strFlag=="N")
				{
					command.CommandText="select   物料编号   from   物料档案_基本档案   where   物料编号=@BomID  and  库存='N'";
				}
				command.Parameters.AddWithValue("@BomID",strBomID ?? "");
				System.Data.SqlClient.SqlDataReader myreader=command.ExecuteReader();
				if(myreader.Read())
				{
					bl=true;
				}
				myreader.Close();
				sqlConnection1.Close();
				return(bl);
			}


			//检查销售出库单的子表中是否有相同物料代码
			private bool InspectRepeatBomID(string strBomID)
			{
				// Looks for the material number in column 4 of the cached table, which is 物料编号 in
				// the order ShowAll selects. The cell is trimmed but strBomID is compared as
				// given, with culture-sensitive comparison, and ViewState["dtInvoice"] must
				// already hold a table from ShowAll.
				int nRowCount;
				DataTable dt=(DataTable)ViewState["dtInvoice"];
				nRowCount=dt.Rows.Count;
				for(int i=0;i<nRowCount;i++)
				{
					if(strBomID.CompareTo(dt.Rows[i][4].ToString().Trim())==0)
					{
						return(true);
					}
				}
				return(false);
			}


			//检查物料是否有效
			private bool InspectBomID(string strBomID)
			{
				// True if 物料档案_基本档案 has a row with this material number.
				bool bl=false;
				System.Data.SqlClient.SqlCommand command=new System.Data.SqlClient.SqlCommand();
				command.Connection=sqlConnection1;
				sqlConnection1.Close();
				sqlConnection1.Open();
				command.CommandText="select   物料编号   from   物料档案_基本档案   where   物料编号=@BomID";
				command.Parameters.AddWithValue("@BomID",strBomID ?? "");
				System.Data.SqlClient.SqlDataReader myreader=command.ExecuteReader();
				if(myreader.Read())
				{
					bl=true;
				}
				myreader.Close();
				sqlConnection1.Close();
				return(bl);
			}


			//检查表头上销售订单号的有效性
			private bool InspectSaleOrder(string strSaleOrderID)
			{
				// True only when the sales order number exists in 销售订单_订单主表 and the stored value
				// is non-blank after trimming.
				bool bl=false;
				System.Data.SqlClient.SqlCommand command=new System.Data.SqlClient.SqlCommand();
				command.Connection=sqlConnection1;
				sqlConnection1.Close();
				sqlConnection1.Open();
				command.CommandText="select  销售订单号  from   销售订单_订单主表  where  销售订单号=@SaleOrderID";
				command.Parameters.AddWithValue("@SaleOrderID",strSaleOrderID ?? "");
				System.Data.SqlClient.SqlDataReader myreader=command.ExecuteReader();
				if(myreader.Read())
				{
					if(myreader[0].ToString().Trim()!="")
					{
						bl=true;
					}
				}
				myreader.Close();
				sqlConnection1.Close();
				return(bl);
			}


			//查行号是否存在
			private bool InspectSaleOrderRowID(string strSaleOrderID,string strSaleOrderRowID)
			{
				// True when the sales order has a detail row with this 行号 in 销售订单_订单子表 and the
				// stored 行号 is non-blank.
				bool bl=false;
				System.Data.SqlClient.SqlCommand command=new System.Data.SqlClient.SqlCommand();
				command.Connection=sqlConnection1;
				sqlConnection1.Close();
				sqlConnection1.Open();
				command.CommandText="select  行号   from   销售订单_订单子表    where   销售订单号=@SaleOrderID   and   行号=@SaleOrderRowID";
				command.Parameters.AddWithValue("@SaleOrderID",strSaleOrderID ?? "");
				command.Parameters.AddWithValue("@SaleOrderRowID",strSaleOrderRowID ?? "");
				System.Data.SqlClient.SqlDataReader myreader=command.ExecuteReader();
				if(myreader.Read())
				{
					if(myreader[0].ToString().Trim()!="")
					{
						bl=true;
					}
				}
				myreader.Close();
				sqlConnection1.Close();
				return(bl);
			}



			//showall函数将关联的下层表的具体内容查出显示在DataGrid中
			//columns number is 23
			private void ShowAll()
			{
				// Without a shipment number in ViewState there is nothing to select, so the grid
				// keeps what it showed before.
				if(ViewState["strSelectBelow"]==null)
				{
					return;
				}
				System.Data.DataSet columnSet=new System.Data.DataSet();
				System.Data.DataTable dt;
				System.Data.SqlClient.SqlDataAdapter sqlDataAdapter2=new System.Data.SqlClient.SqlDataAdapter();
				System.Data.SqlClient.SqlCommand command=new System.Data.SqlClient.SqlCommand();
				sqlDataAdapter2.SelectCommand=command;
				command.Connection=this.sqlConnection1;
				sqlConnection1.Close();
				sqlConnection1.Open();

				// The 23 entries fix the order of the table's columns, and the aliases (销售订单号码,
				// 批号, 单位, 不含税单价, 销售金额) make the result names equal the DataField names of the grid
				// columns. Code elsewhere reads columns by position, such as index 4 for 物料编号, so
				// entries must not be reordered.
				string[] strArr;
				strArr=new string[23];
				strArr[0]="行号";
				strArr[1]="销售订单_出货子表.库存";
				strArr[2]="销售订单号  as 销售订单号码";
				strArr[3]=" 销售订单行号";
				strArr[4]="销售订单_出货子表.物料编号";
				strArr[5]="客户物料编号";
				strArr[6]="物料档案_基本档案.物料名称";
				strArr[7]="物料档案_基本档案.物料规格";
				strArr[8]="仓库编号";
				strArr[9]="批次编号 as  批号";
				strArr[10]="库存单位  as  单位";
				strArr[11]="辅助量";
				strArr[12]="折扣率";
				strArr[13]="数量";
				strArr[14]=" 单价 as 不含税单价";
				strArr[15]="  金额 as  销售金额  ";
				strArr[16]="税率";
				strArr[17]="含税单价";
				strArr[18]="税额";
				strArr[19]="价税合计";
				strArr[20]="原因码";
				strArr[21]="备注";
				strArr[22]="状态";
				command.CommandText="select " + strArr[0];
				int i;
				// GetUpperBound(0) is 22 for the 23-element array, so every entry after the first
				// is appended once with a leading comma.
				for(i=1;i<=strArr.GetUpperBound(0);i++)
				{
					command.CommandText=command.CommandText+ "," + strArr[i];
				}
				//目前排除  辅助单位、价格
				command.CommandText=command.CommandText + " FROM  销售订单_出货子表 INNER JOIN  物料档案_基本档案 ON 销售订单_出货子表.物料编号 = 物料档案_基本档案.物料编号  where  出货单号=@ShipmentID";
				command.Parameters.AddWithValue("@ShipmentID",ViewState["strSelectBelow"].ToString());
				sqlDataAdapter2.Fill(columnSet);
				dt=columnSet.Tables[0];
				// The connection is closed before the loop because GetNameByDepotID and
				// GetPriceByBomID each reopen it for every row.
				sqlConnection1.Close();
				// 定价 and 辅助单位 are grid columns but not in the select list, so they are added here;
				// 定价 is filled per row below and 辅助单位 stays empty. 状态 is the reverse: it is in the
				// table but has no grid column.
				DataColumn col_point=new DataColumn("定价",typeof(System.Single));
				dt.Columns.Add(col_point);
				DataColumn col_Auxiliaryunit=new DataColumn("辅助单位",typeof(System.String));
				dt.Columns.Add(col_Auxiliaryunit);

				for(int j=0;j<dt.Rows.Count;j++)
				{
					// Stored markers 'S' and 'N' become the display texts "S.库存" and "N.非库存",
					// which SaveAddRow turns back into 'S' and 'N'; any other value is left
					// unchanged.
					if(dt.Rows[j]["库存"].ToString()=="S")
					{
						dt.Rows[j]["库存"]="S.库存";
					}
					else if(dt.Rows[j]["库存"].ToString()=="N")
					{
						dt.Rows[j]["库存"]="N.非库存";
					}
					// A depot number such as "W01" is shown as "W01." followed by its name;
					// SaveAddRow and the batch lookup in Page_Load split on '.' and keep the first
					// part. If no name is found, the text ends with the dot.
					if(dt.Rows[j]["仓库编号"].ToString()!="")
					{
						string theTemp;
						theTemp=dt.Rows[j]["仓库编号"].ToString().Trim() + "." + GetNameByDepotID(dt.Rows[j]["仓库编号"].ToString().Trim());
						dt.Rows[j]["仓库编号"]=theTemp;
					}
					// A status that trims to "OP" is rewritten as exactly "OP", dropping padding
					// from the stored value.
					if(dt.Rows[j]["状态"].ToString().Trim()=="OP")
					{
						dt.Rows[j]["状态"]="OP";
					}
					// Column 4 is 物料编号; its 参考售价 goes into 定价, and a missing or empty price
					// becomes DBNull because the column is typed Single.
					string strSalePrice=GetPriceByBomID(dt.Rows[j][4].ToString().Trim(),"SalePrice");
					dt.Rows[j]["定价"]=string.IsNullOrEmpty(strSalePrice) ? (object)DBNull.Value : strSalePrice;
				}
				DataGridPro1.DataSource=dt;
				DataGridPro1.DataBind();
				// DeleteRecord, UpdateSaleOrderRowID, SaveAddRow, AddRowLog and InspectRepeatBomID
				// all read this cached table on later requests.
				this.ViewState.Add("dtInvoice",dt);
			}


		}
}
