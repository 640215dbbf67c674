/*
 * Shows the open lines of one sales order in an editable grid and lets the user add a line or
 * change one. Every entry is checked against the item, warehouse, tax-rate, reason-code and
 * customer-item tables before it is written to 销售订单_订单子表. Requests arrive from the top frame and
 * from pick dialogs through one-shot Session keys. The grid table, the chosen order, the edited
 * row and the default rate, discount and unit stay in ViewState between postbacks. Page_Load
 * dispatches the work: ShowAll loads the lines, AddRow and EditRow turn one row into inputs named
 * text{column index}, Update and UpdateByEdit redraw that row with derived amounts, and SaveAddRow
 * or SaveEditRow write it, after which the order total is recomputed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.SalesOrder.Order
{
		/// <summary>
		/// Instance fields last for one request only. Everything that must survive a postback is
		/// kept in ViewState: dtOrder (the grid table), strSelectBelow (the order number),
		/// iSelection (the edited row), BomID, strPrice, fCess (tax rate), fAgio (discount
		/// percent), strUnit and strClientID. Other values arrive once through Session from the top
		/// frame or a dialog and are removed after use.
		/// </summary>
		public class rework_below : System.Web.UI.Page
		{
				/// <summary>
				/// Grid whose 23 bound columns are added in rework_below_Init. Every input this
				/// page writes into cell i is named "text{i}", so Request.Form["text2"] is the item
				/// number box, "text10" the quantity and "text11" the pre-tax unit price. The fixed
				/// offsets used below, such as i-2, depend on this column order.
				/// </summary>
				protected brametra.CustomControl.DataGridPro DataGridPro1;
				/// <summary>
				/// Product series of the item that InsProductByBomID last found to be a matrix
				/// parent. Page_Load passes it to the item-choice dialog through
				/// Session["strProduct"].
				/// </summary>
				protected string  strProduct=null;
				/// <summary>
				/// AddRow sets this to -1 when a posted value fails a check. The save branch of
				/// Page_Load resets it to 0 first and inserts the line only while it is not -1.
				/// </summary>
				protected int iFlag=0;
				/// <summary>
				/// SET clause that SaveEditRow builds column by column as ", column=value" pieces
				/// and then places into its UPDATE statement.
				/// </summary>
				protected string strFields=null;
				protected string strValues=null;

				//空值作为数据库空值传入参数
				private static object ParamValue(string strValue)
				{
						// A SqlParameter whose Value is null counts as not supplied, so a null
						// string is sent as DBNull.Value instead. A lookup given a null key
						// therefore runs and returns no row rather than failing on the missing
						// parameter.
						if(strValue==null)
						{
								return DBNull.Value;
						}
						return strValue;
				}

				//将字符串中的单引号转义，用于拼接SQL语句
				private static string SqlText(string strValue)
				{
						// Doubles every single quote so the text can sit between quotes in a SQL
						// literal built by concatenation; for example a'b becomes a''b. Null stays
						// null, and concatenating null in C# adds nothing, so the literal becomes
						// ''.
						if(strValue==null)
						{
								return null;
						}
						return strValue.Replace("'","''");
				}

				//单元格文字放入输入框的value前编码；空单元格的&nbsp;原样保留
				private static string EncodeCellText(string strText)
				{
						// EditRow uses this when it copies a rendered cell's text into an input's
						// value attribute. An empty grid cell renders as &nbsp;, which is returned
						// unchanged so it is not turned into &amp;nbsp;. Any other text is
						// HTML-encoded so that quotes or angle brackets stay inside the attribute.
						if(strText=="&nbsp;")
						{
								return strText;
						}
						return HttpUtility.HtmlEncode(strText);
				}

				//根据物料编号返回相应数据信息
				private string GetBomNameByBomID(string strBomID,string strFlag)
				{
						// Returns one trimmed value for an item number, chosen by flag. BomSpec
						// and BomName come from 物料档案_基本档案, Unit (销售单位) from 物料档案_数量档案, and Price
						// (参考售价) and MinPrice (最低售价) from 物料档案_成本档案. The result is null when no
						// row matches. A database NULL reads as an empty string, because ToString
						// of DBNull gives "".
						string strReturn=null;
						SqlCommand sqlComBomName=new SqlCommand();
						sqlComBomName.Connection=sqlConnection1;
						// The connection is closed first so it opens cleanly whatever state an
						// earlier helper or ShowAll left it in. Closing an already closed
						// SqlConnection has no effect.
						sqlConnection1.Close();
						sqlConnection1.Open();
						// Only these five flags set a command text. Each query filters on the same
						// @BomID name, so the one parameter added below serves them all.
						if(strFlag=="BomSpec")
						{
								sqlComBomName.CommandText="select   物料规格   from   物料档案_基本档案   where  物料编号=@BomID";
						}
						else if(strFlag=="BomName")
						{
								sqlComBomName.CommandText="select   物料名称   from   物料档案_基本档案   where  物料编号=@BomID";
						}
						else if(strFlag=="Unit")
						{
								sqlComBomName.CommandText="select  销售单位  from  物料档案_数量档案   where  物料编号=@BomID";
						}
						else if(strFlag=="Price")
						{
								sqlComBomName.CommandText="select  参考售价  from  物料档案_成本档案  where  物料编号=@BomID";
						}
						else if(strFlag=="MinPrice")
						{
								sqlComBomName.CommandText="select  最低售价  from  物料档案_成本档案  where  物料编号=@BomID";
						}
						sqlComBomName.Parameters.Add(new SqlParameter("@BomID",ParamValue(strBomID)));
						SqlDataReader sqlDataReaderBom=sqlComBomName.ExecuteReader();
						// Only the first row is read. If a table held several rows for one item,
						// the value is whichever row the server returns first.
						if(sqlDataReaderBom.Read())
						{
								strReturn=sqlDataReaderBom[0].ToString().Trim();
						}
						sqlDataReaderBom.Close();
						// The reader is closed before the connection, and both are closed before
						// returning. Without multiple active result sets a SqlConnection allows
						// only one open reader, and the next helper reuses this connection.
						sqlConnection1.Close();
						return strReturn;
				}
				//根据物料编号返回最低售价，无最低售价时返回0
				private float GetMinPriceByBomID(string strBomID)
				{
						// Gives the minimum selling price used by the price checks in Update,
						// UpdateByEdit, AddRow and SaveEditRow. No cost row, or an empty 最低售价,
						// gives 0, so any non-negative price passes. For example, a stored 最低售价 of
						// "15.00" gives 15, and a typed price of 14 is then refused.
						string strMinPrice=GetBomNameByBomID(strBomID,"MinPrice");
						if(strMinPrice==null||strMinPrice=="")
						{
								return 0;
						}
						// float.Parse throws if the stored text is not a number in the server's
						// number format.
						return float.Parse(strMinPrice);
				}
				//根据物料编号返回相应数据信息
				private string GetPriceByBomID(string strBomID,string strFlag)
				{
						// Follows the same lookup pattern as GetBomNameByBomID but is limited to
						// two price columns of 物料档案_成本档案. ShowAll calls it with SalePrice to fill
						// the 定价 column of every loaded line.
						string strReturn=null;
						SqlCommand sqlComBomName=new SqlCommand();
						sqlComBomName.Connection=sqlConnection1;
						sqlConnection1.Close();
						sqlConnection1.Open();
						if(strFlag=="SalePrice")
						{
								sqlComBomName.CommandText="select  参考售价  from  物料档案_成本档案  where  物料编号=@BomID";
						}
						else if(strFlag=="MinPrice")
						{
								sqlComBomName.CommandText="select  最低售价  from  物料档案_成本档案  where  物料编号=@BomID";
						}
						sqlComBomName.Parameters.Add(new SqlParameter("@BomID",ParamValue(strBomID)));
						SqlDataReader sqlDataReaderBom=sqlComBomName.ExecuteReader();
						if(sqlDataReaderBom.Read())
						{
								strReturn=sqlDataReaderBom[0].ToString().Trim();
						}
						sqlDataReaderBom.Close();
						sqlConnection1.Close();
						return strReturn;
				}
				//根据仓库编号，返回仓库名称
				private string GetNameByDepotID(string strDepotID)
				{
						// Looks up a warehouse name by warehouse number. ShowAll uses it to turn a
						// stored 预出仓库 code into a "code.name" label. AddRow, SaveAddRow and
						// SaveEditRow later split that label at '.' and keep the first part. A
						// missing warehouse gives null.
						string strReturn=null;
						SqlCommand sqlCom=new SqlCommand();
						sqlCom.Connection=sqlConnection1;
						sqlConnection1.Close();
						sqlConnection1.Open();
						sqlCom.CommandText="select  仓库名称  from  仓储库存_仓库编号  where  仓库编号=@DepotID";
						sqlCom.Parameters.Add(new SqlParameter("@DepotID",ParamValue(strDepotID)));
						SqlDataReader sqlDataReader1=sqlCom.ExecuteReader();
						if(sqlDataReader1.Read())
						{
								strReturn=sqlDataReader1[0].ToString().Trim();
						}
						sqlDataReader1.Close();
						sqlConnection1.Close();
						return strReturn;

				}

				//根据销售订单号，返回相应的客户编号
				private string GetClientIDBySaleOrderID(string strSaleOrderID)
				{
						// Finds the customer of a sales order in the order header table, or
						// returns null when the order is not found. Page_Load stores the result in
						// ViewState["strClientID"] on entering edit mode, so SaveEditRow can check
						// a customer item number against that customer.
						string strReturn=null;
						SqlCommand sqlCom=new SqlCommand();
						sqlCom.Connection=sqlConnection1;
						sqlConnection1.Close();
						sqlConnection1.Open();
						sqlCom.CommandText="select  客户编号  from   销售订单_订单主表   where   销售订单号=@SaleOrderID";
						sqlCom.Parameters.Add(new SqlParameter("@SaleOrderID",ParamValue(strSaleOrderID)));
						SqlDataReader sqlDataReader1=sqlCom.ExecuteReader();
						if(sqlDataReader1.Read())
						{
								strReturn=sqlDataReader1[0].ToString().Trim();
						}
						sqlDataReader1.Close();
						sqlConnection1.Close();
						return strReturn;
				}

				//检查输入的物料编号是否在物料档案的基本档案里
				private bool InspectBomID(string strBomID)
				{
						// Returns true when the item number exists in 物料档案_基本档案. A null number
						// matches nothing and gives false.
						bool bReturn=false;
						SqlCommand sqlCom=new SqlCommand();
						sqlCom.Connection=sqlConnection1;
						sqlConnection1.Close();
						sqlConnection1.Open();
						sqlCom.CommandText="select   物料编号   from   物料档案_基本档案   where   物料编号=@BomID";
						sqlCom.Parameters.Add(new SqlParameter("@BomID",ParamValue(strBomID)));
						SqlDataReader sqlDataReader1=sqlCom.ExecuteReader();
						if(sqlDataReader1.Read())
						{
								bReturn=true;
						}
						sqlDataReader1.Close();
						sqlConnection1.Close();
						return bReturn;
				}

				//检查输入的物料编号是否在物料档案的基本档案里  ,并且检查是否是矩阵父项
				private bool InsProductByBomID(string strBomID)
				{
						// Tells whether the item is a matrix parent according to 物料档案_设计档案. A null
						// item number returns false before any query runs.
						if(strBomID==null)
						{
								return false;
						}
						bool bReturn=false;
						SqlCommand sqlCom=new SqlCommand();
						sqlCom.Connection=sqlConnection1;
						sqlConnection1.Close();
						sqlConnection1.Open();
						sqlCom.CommandText=" select   矩阵父项 , 产品系列   from   物料档案_设计档案   where   物料编号=@BomID";
						sqlCom.Parameters.Add(new SqlParameter("@BomID",ParamValue(strBomID)));
						SqlDataReader sqlDataReader1=sqlCom.ExecuteReader();
						// A missing row or an empty first column counts as not a parent. Otherwise
						// the bit value is read with GetBoolean. When it is true, the item's 产品系列
						// is stored in the strProduct field as a side effect, and Page_Load passes
						// it to the item-choice dialog.
						if(sqlDataReader1.Read()&&sqlDataReader1[0].ToString()!="")
						{
								bReturn=sqlDataReader1.GetBoolean(0);
								if(bReturn)
								{
										strProduct=sqlDataReader1[1].ToString().Trim();
								}
								
						}
						sqlDataReader1.Close();
						sqlConnection1.Close();
						return bReturn;
				}

				//检查输入的仓库编号是否在仓储库存的仓库编号里
				private bool InspectDepot(string strDepotID)
				{
						// Returns true only when the warehouse number exists and its stored value
						// is not blank after trimming. Callers pass just the part before the first
						// '.' of the posted "code.name" label.
						bool bReturn=false;
						SqlCommand sqlCom=new SqlCommand();
						sqlCom.Connection=sqlConnection1;
						sqlConnection1.Close();
						sqlConnection1.Open();
						sqlCom.CommandText="select  仓库编号  from  仓储库存_仓库编号  where  仓库编号=@DepotID";
						sqlCom.Parameters.Add(new SqlParameter("@DepotID",ParamValue(strDepotID)));
						SqlDataReader sqlDataReader1=sqlCom.ExecuteReader();
						if(sqlDataReader1.Read()&&sqlDataReader1[0].ToString().Trim()!="")
						{
								bReturn=true;
						}
						sqlDataReader1.Close();
						sqlConnection1.Close();
						return bReturn;
				}

				//检查原因码是否在基础信息的原因码表里
				private bool InspectReasonCode(string strReasonCode)
				{
						// Returns true when the reason code exists in 基础信息_原因码表. AddRow and
						// SaveEditRow call it only for non-empty input.
						bool bReturn=false;
						SqlCommand sqlCom=new SqlCommand();
						sqlCom.Connection=sqlConnection1;
						sqlConnection1.Close();
						sqlConnection1.Open();
						sqlCom.CommandText="select    原因码   from   基础信息_原因码表   where  原因码=@ReasonCode";
						sqlCom.Parameters.Add(new SqlParameter("@ReasonCode",ParamValue(strReasonCode)));
						SqlDataReader sqlDataReader1=sqlCom.ExecuteReader();
						if(sqlDataReader1.Read())
						{
								bReturn=true;
						}
						sqlDataReader1.Close();
						sqlConnection1.Close();
						return bReturn;
				}

				//检查输入的物料编号是否在物料档案的基本档案里
				private bool InsStockByBomID(string strBomID,string strFlag)
				{
						// Checks that the item exists and that its 库存 attribute matches the row's
						// choice: flag "S" requires 库存='S' and flag "N" requires 'N'. AddRow uses
						// it so an item can only be entered under the stock type it is filed with.
						bool bReturn=false;
						SqlCommand sqlCom=new SqlCommand();
						sqlCom.Connection=sqlConnection1;
						sqlConnection1.Close();
						sqlConnection1.Open();
						if(strFlag=="S")
						{
								sqlCom.CommandText="select   物料编号   from   物料档案_基本档案   where   物料编号=@BomID  and  库存='S'";
						}
						else if(strFlag=="N")
						{
								sqlCom.CommandText="select   物料编号   from   物料档案_基本档案   where   物料编号=@BomID  and  库存='N'";
						}
						sqlCom.Parameters.Add(new SqlParameter("@BomID",ParamValue(strBomID)));
						SqlDataReader sqlDataReader1=sqlCom.ExecuteReader();
						if(sqlDataReader1.Read())
						{
								bReturn=true;
						}
						sqlDataReader1.Close();
						sqlConnection1.Close();
						return bReturn;
				}

				//检查datagrid已经存在的物料编号中是否有重复
				private bool InspectRepeatBomID(string strBomID)
				{
						// Returns true when the item number already appears in column 2 (物料编号) of
						// any row of the grid table. The blank entry row being added has an empty
						// cell there, so a non-empty number cannot match it. This keeps one line
						// per item in an order, which EditRow and AddRowLog rely on to find a line
						// by its item number.
						DataTable dtTable=(DataTable)ViewState["dtOrder"];
						for(int i=0;i<=dtTable.Rows.Count-1;i++)
						{
								// The caller trims the input and the stored value is trimmed here,
								// so padding on either side does not hide a duplicate.
								if(strBomID.CompareTo(dtTable.Rows[i][2].ToString().Trim())==0)
								{
										return true;
								}
						}
						return false;
				}

				//编辑时检查datagrid已经存在的物料编号中是否有重复（不含正在编辑的行）
				private bool InspectRepeatBomIDByEdit(string strBomID)
				{
						// Same duplicate test for a row that is being edited. The row at
						// ViewState["iSelection"] is skipped so an item does not count as a
						// duplicate of itself.
						DataTable dtTable=(DataTable)ViewState["dtOrder"];
						for(int i=0;i<=dtTable.Rows.Count-1;i++)
						{
								if(i!= int.Parse(ViewState["iSelection"].ToString()))
								{
										if(strBomID.CompareTo(dtTable.Rows[i][2].ToString().Trim())==0)
										{
												return true;
										}
								}
						}
						return false;
				}

				//检查输入的客户物料编号是否在客户物料表里
				private bool InspectClientBomID(string strClientBomID,string strBomID,string strClientID)
				{
						bool bReturn=false;
						SqlCommand sqlCom=new SqlCommand();
						sqlCom.Connection=sqlConnection1;
						sqlConnection1.Close();
						sqlConnection1.Open();
						sqlCom.CommandText="select   客户物料编号   from   基础信息_客户物料   where  客户物料编号 =@ClientBomID and  物料编号=@BomID  and  客户编号=@ClientID";
						sqlCom.Parameters.Add(new SqlParameter("@ClientBomID",ParamValue(strClientBomID)));
						sqlCom.Parameters.Add(new SqlParameter("@BomID",ParamValue(strBomID)));
						sqlCom.Parameters.Add(new SqlParameter("@ClientID",ParamValue(strClientID)));
						SqlDataReader sqlDataReader1=sqlCom.ExecuteReader();
						if(sqlDataReader1.Read())
						{
								bReturn=true;
						}
						sqlDataReader1.Close();
						sqlConnection1.Close();
						return bReturn;
				}

				//检查税率是否在基础信息的税率表里
				private bool InspectCess(string strCess)
				{
						bool bReturn=false;
						// float.Parse throws on non-numeric text, so callers run InspectData on
						// the value before this check.
						float fCess=float.Parse(strCess);
						SqlCommand sqlCom=new SqlCommand();
						sqlCom.Connection=sqlConnection1;
						sqlConnection1.Close();
						sqlConnection1.Open();
						// The parsed rate is written into the query text as a number rather than
						// passed as a parameter; for example "17" becomes 税率=17. A matching row in
						// 基础信息_税率编号 means the rate is one the system defines.
						sqlCom.CommandText=String.Format("select    税率编号   from   基础信息_税率编号   where   税率={0}",fCess);
						SqlDataReader sqlDataReader1=sqlCom.ExecuteReader();
						if(sqlDataReader1.Read())
						{
								bReturn=true;
						}
						sqlDataReader1.Close();
						sqlConnection1.Close();
						return bReturn;
				}

				//检查输入的数据的有效性,可以是小数

				private bool InspectData(string strTemp)
				{
						// Accepts only digits plus at most one decimal point that is neither the
						// first nor the last character. "12.5" and "100" pass, while ".5", "5.",
						// "-3", "1e3" and "1.2.3" fail, so negative numbers cannot pass. An empty
						// string passes because the loop never runs, which is why callers test for
						// empty text separately.
						int pointCount =0;
						for(int i=0;i<strTemp.Length;i++)
						{
								if((strTemp[i]<'0'||strTemp[i]>'9'))
								{
									// A character outside 0-9 is allowed only when it is a '.'
									// strictly inside the string.
									if(!(strTemp[i]=='.'&&i>0&&i<strTemp.Length-1))
									{
										return false;
									}
								}

								if(strTemp[i]=='.')
								{
								pointCount ++;
								}
						}
						// Points are counted during the scan. "1.2.3" passes the position test for
						// each point but has two of them, so it is rejected here.
						if(pointCount > 1)
							return false;      
					  
						return true;
				}

				//显示销售订单子表所有的信息
				private void ShowAll()
				{
						// Without an order number from the top frame there is nothing to load, and
						// the grid is left as it was.
						if(ViewState["strSelectBelow"]== null)
						{
                            return;
						}
						DataSet dataSetBom=new DataSet();
						SqlDataAdapter sqlAdapterBom=new SqlDataAdapter();
						SqlCommand sqlComBom=new SqlCommand();
						sqlAdapterBom.SelectCommand=sqlComBom;
						sqlComBom.Connection=sqlConnection1;
						// The connection is opened here and closed right after Fill, so the
						// per-row lookups further down can open the same connection themselves.
						sqlConnection1.Open();

						// The select list, in order. Position matters because later code reads
						// Rows[i][2] as 物料编号. The aliases 单位, 不含税单价 and 不含税金额 make the result
						// columns match the grid columns' DataField names, so the grid binds each
						// column by name, not by position.
						String[] fieldStrArr= new String[22];
						fieldStrArr[0]= "行号";
						fieldStrArr[1]= "销售订单_订单子表.库存";
						fieldStrArr[2]= "销售订单_订单子表.物料编号";
						fieldStrArr[3]= "客户物料编号";
						fieldStrArr[4]= "物料名称";
						fieldStrArr[5]= "物料规格";
						fieldStrArr[6]= "预出仓库";
						fieldStrArr[7]= "销售订单_订单子表.销售单位  as  单位";
						fieldStrArr[8]= "折扣率";
						fieldStrArr[9]= "销售订单_订单子表.单价  as 不含税单价";
						fieldStrArr[10]= "数量";
						fieldStrArr[11]= "销售订单_订单子表.金额   as  不含税金额";
						fieldStrArr[12]= "税率";
						fieldStrArr[13]= "产品配制";
						fieldStrArr[14]= "原因码";
						fieldStrArr[15]= "含税单价";
						fieldStrArr[16]= "税额";
						fieldStrArr[17]= "价税合计";
						// Each date is rebuilt on the server as year, month name and day joined by
						// '-', because DATENAME returns text. The result is therefore a string
						// column, not a date.
						fieldStrArr[18]= "DATENAME(yyyy, 预出货日) + '-' + DATENAME(mm,预出货日) + '-' + DATENAME(day, 预出货日)  AS  预出货日";
						fieldStrArr[19]= "DATENAME(yyyy, 预完工日) + '-' + DATENAME(mm, 预完工日) + '-' + DATENAME(day, 预完工日)  AS  预完工日";
						fieldStrArr[20]= "状态";
						fieldStrArr[21]= "备注";
						// Joins the 22 expressions with commas. GetUpperBound(0) is 21, so the
						// loop appends entries 1 to 21 after entry 0.
						sqlComBom.CommandText="select "+fieldStrArr[0];
						for(int i=1;i<=fieldStrArr.GetUpperBound(0);i++)
						{
								sqlComBom.CommandText=sqlComBom.CommandText+","+fieldStrArr[i];
						}
						// The inner join drops lines whose item is missing from 物料档案_基本档案. The
						// filter keeps only status OP, so only open lines are shown, edited and
						// totalled by UpdateTotPrice.
						sqlComBom.CommandText=sqlComBom.CommandText+" FROM  销售订单_订单子表 INNER JOIN  物料档案_基本档案 ON 销售订单_订单子表.物料编号 = 物料档案_基本档案.物料编号  where  销售订单号=@SaleOrderID  and  状态='OP' ";
						sqlComBom.Parameters.Add(new SqlParameter("@SaleOrderID",ViewState["strSelectBelow"].ToString()));

						// Fill puts the result into Tables[0]. Its column names come from the
						// select list, so a qualified name such as 销售订单_订单子表.库存 comes back as 库存.
						sqlAdapterBom.Fill(dataSetBom);
						DataTable dataTableBom= dataSetBom.Tables[0];
						sqlConnection1.Close();

						// Adds the list price as a float column. Its values are looked up per row
						// because 参考售价 is not part of the select.
						DataColumn firstName=new DataColumn("定价",typeof(float));
						dataTableBom.Columns.Add(firstName);
						//修改ＤＡＴＡＧＲＩＤ表里datatable的内容
						for(int i=0;i<dataTableBom.Rows.Count;i++)
						{
								// Codes are replaced by display labels. AddRow writes the same
								// labels for new rows, and SaveAddRow maps "S.库存" and "N.非库存" back
								// to 'S' and 'N' before inserting.
								if(dataTableBom.Rows[i]["库存"].ToString()=="S")
								{
										dataTableBom.Rows[i]["库存"]="S.库存";
								}
								else if(dataTableBom.Rows[i]["库存"].ToString()=="N")
								{
										dataTableBom.Rows[i]["库存"]="N.非库存";
								}

								if(dataTableBom.Rows[i]["预出仓库"].ToString()!="")
								{
										// Builds "code.name"; for example, code A1 with name 成品仓
										// shows as "A1.成品仓". When no name is found the label is
										// "A1.", because concatenating null adds nothing.
										string strDepotID=dataTableBom.Rows[i]["预出仓库"].ToString().Trim()+"."+GetNameByDepotID(dataTableBom.Rows[i]["预出仓库"].ToString().Trim());
										dataTableBom.Rows[i]["预出仓库"]=strDepotID;
								}
								// OP is shown as "OP.已审核", the same text the entry row displays
								// for status.
								if(dataTableBom.Rows[i]["状态"].ToString().Trim()=="OP")
								{
										dataTableBom.Rows[i]["状态"]="OP.已审核";
								}
								// A missing or empty price becomes DBNull, because the float
								// column cannot take an empty string.
								string strSalePrice=GetPriceByBomID(dataTableBom.Rows[i][2].ToString().Trim(),"SalePrice");
								dataTableBom.Rows[i]["定价"]=strSalePrice==null||strSalePrice==""?(object)DBNull.Value:strSalePrice;
						}
						//将修改DATATABLE后的DATAGRID重新绑定
						DataGridPro1.DataSource= dataTableBom;
						// Binding raises ItemDataBound for each item, including the header row
						// that DataGridPro1_ItemDataBound restyles.
						DataGridPro1.DataBind();

						// The loaded table is kept in ViewState as dtOrder. Later postbacks, the
						// duplicate checks, EditRow and the save methods all work on this copy
						// instead of querying again, and Add replaces any earlier table under the
						// key.
						ViewState.Add("dtOrder",dataTableBom);
				}

				//新增行更新
				private void Update()
				{
						// Redraws the entry row being added after a postback. It runs only when
						// the form posted text2, meaning the grid currently shows an entry row,
						// and only when the table has a row to draw.
						if(Request.Form["text2"]==null)
						{
								return;
						}
						DataTable dataTable1= (DataTable)ViewState["dtOrder"];
						if(dataTable1.Rows.Count==0)
						{
								return;
						}
						bool bInspect=false;
						// Rebinding rebuilds plain cells from dtOrder, whose last row is the blank
						// entry row. Every cell of that row is then overwritten with input markup
						// carrying the posted or derived value, so nothing typed is lost across
						// the postback.
						DataGridPro1.DataSource=dataTable1;
						DataGridPro1.DataBind();

						//修改已经添加的一行的各个属性
						int m=dataTable1.Rows.Count;
						// n is the index of the last grid item, which is the entry row.
						int n=m-1;
						// The column's header text picks the branch, and the grid's column order
						// sets the evaluation order. 定价 (8) and 折扣率 (9) run before 不含税单价 (11), so
						// the default price uses this pass's list price and discount. 数量 (10) and
						// 不含税单价 (11) set bInspect before the amount columns read it, and 税率 (13)
						// updates fCess before 含税单价, 税额 and 价税合计 (16-18) use it.
						for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
						{
								if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="行号")
								{
										// The row number shown is the table's row count, so with
										// three rows the entry row shows 3.
										int iRowCount=dataTable1.Rows.Count;
										((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; \" type=\"text\"  readOnly  name=\"text{0}\" value=\"{1}\" >",i.ToString(),iRowCount.ToString());
								}

								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="库存")
								{
										// The posted select value decides which option is listed
										// first, so the user's choice stays selected after the
										// redraw.
										string strRow=Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim();
										if(strRow=="S--库存")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<Select style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \"   name=\"text{0}\"  > <OPTION  Select>S--库存</OPTION> <OPTION>N--非库存</OPTION> </Select>",(i.ToString()));
										}
										else if(strRow=="N--非库存")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<Select style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \"   name=\"text{0}\"  > <OPTION  Select>N--非库存</OPTION> <OPTION>S--库存</OPTION> </Select>",(i.ToString()));
										}
								}

								//物料编号不能为空
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料编号")
								{
										// A number picked in the item dialog arrives once in
										// Session["BomID"] and takes priority over the typed text.
										// It is copied to ViewState["BomID"] for the price lookups
										// later in this pass and is removed from Session at the
										// end of the method.
										if(Session["BomID"]!=null)
										{
												ViewState.Add("BomID",Session["BomID"].ToString());
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%; \" type=\"text\" ondblclick=\"dblclick()\"     name=\"text{0}\"  value=\"{1}\" >",(i.ToString()),Session["BomID"].ToString());
										}
										else if(Request.Form[String.Format("text{0}",(i.ToString()))].ToString()!="")
										{
												// A typed number is checked against the item master.
												// An unknown number raises an alert and clears the
												// box, and ViewState["BomID"] keeps its previous
												// value.
												if(InspectBomID(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim())==false)
												{
														JSUtil.Alert(this,"您输入的物料编号有误！");
														((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;;\" type=\"text\" ondblclick=\"dblclick()\"   name=\"text{0}\" >",(i.ToString()));
												}
												else
												{
														// A valid typed number becomes the current item for
														// the price and unit lookups. The redrawn value is
														// HTML-encoded so it stays inside the attribute.
														ViewState.Add("BomID",Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim());
														((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ;   WIDTH: 100%;\" type=\"text\" ondblclick=\"dblclick()\"     name=\"text{0}\"  value=\"{1}\">",(i.ToString()),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",(i.ToString()))].ToString()));
												}
										}
										else
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" ondblclick=\"dblclick()\"   name=\"text{0}\" >",(i.ToString()));

										}
								}

								//客户物料编号为可选项
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="客户物料编号")
								{
										// A customer item number chosen in the dialog is shown
										// once and then removed; after that, the posted text keeps
										// it.
										if(Session["strClientBomID"]!=null)
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"      ondblclick=\"dblclick3()\"  name=\"text{0}\"  value=\"{1}\" >",(i.ToString()),Session["strClientBomID"].ToString().Trim());
												Session.Remove("strClientBomID");
										}
										else if(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim()!="")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"    ondblclick=\"dblclick3()\"   name=\"text{0}\"  value=\"{1}\" >",(i.ToString()),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",(i.ToString()))]));

										}
										else
										{
										  ((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"    ondblclick=\"dblclick3()\"   name=\"text{0}\"  >",(i.ToString()));
										}
								}

								//物料名称不可选
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料名称"&&Request.Form[String.Format("text{0}",(i-2).ToString())].ToString()!="")
								{
										// i-2 is column 2, so the name is looked up from the
										// posted text2 item number. The encoded name is also put
										// into title, so a long name can be read on hover.
										string strBomName=HttpUtility.HtmlEncode(GetBomNameByBomID(Request.Form[String.Format("text{0}",(i-2).ToString())].ToString().Trim(),"BomName"));
										((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\"   BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" title=\"{2}\">",(i.ToString()),strBomName,strBomName);
								}
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料名称")
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\"  >",(i.ToString()));
								}
								//物料规格不可选
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料规格"&&Request.Form[String.Format("text{0}",(i-3).ToString())].ToString()!="")
								{
										// i-3 is also column 2 (物料编号). The spec is shown read-only
										// in the same way as the name.
										string strBomSpec = HttpUtility.HtmlEncode(GetBomNameByBomID(Request.Form[String.Format("text{0}",(i-3).ToString())].ToString().Trim(),"BomSpec")); 
										((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\"   BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" title=\"{2}\">",(i.ToString()),strBomSpec,strBomSpec);
								}
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料规格")
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\"  >",(i.ToString()));
								}

								//出货仓库为可选项
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="预出仓库")
								{
										// A warehouse picked in the dialog is shown once and
										// removed from Session; later postbacks carry it in the
										// posted text.
										if(Session["strStockID"]!=null)
										{
												string strStockID=Session["strStockID"].ToString().Trim();
												Session.Remove("strStockID");
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;     BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text{0}\"  value=\"{1}\"  >",(i.ToString()),strStockID);
										}
										else if(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim()!="")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text{0}\"  value=\"{1}\"  >",(i.ToString()),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim()));
										}
										else
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text{0}\" >",(i.ToString()));
										}
								}

								//单位可选
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="单位"&&Session["strUnit"]!=null)
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"   ondblclick=\"dblclick1()\"   name=\"text{0}\" value=\"{1}\" >",(i.ToString()),Session["strUnit"].ToString());
										// A unit picked in the dialog is also cached in
										// ViewState["strUnit"], so later redraws and AddRow keep
										// the pick instead of the item's default unit.
										ViewState.Add("strUnit",Session["strUnit"].ToString());
										Session.Remove("strUnit");
								}
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="单位")
								{
										string strUnit=null;
										// Without a pick, the item's sales unit is looked up once
										// through i-5 (column 2) and cached. AddRow removes the
										// cache once the line is stored, so the next line looks up
										// its own unit.
										if(ViewState["strUnit"]==null)
										{
												strUnit=GetBomNameByBomID(Request.Form[String.Format("text{0}",(i-5).ToString())].ToString().Trim(),"Unit");
												ViewState.Add("strUnit",strUnit);
										}
										else
										{
												strUnit=ViewState["strUnit"].ToString();
										}
										((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"   ondblclick=\"dblclick1()\"   name=\"text{0}\" value=\"{1}\" >",(i.ToString()),strUnit);
								}

								//定价不可选，仅当物料编号有效时返回参考售价
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="定价"&&Request.Form[String.Format("text{0}",(i-6).ToString())].ToString()!="")
								{
										// i-6 is column 2. The list price is stored as
										// ViewState["strPrice"] because the 不含税单价 branch, which
										// runs later in this same loop, derives its default from
										// it.
										string strPrice = GetBomNameByBomID(Request.Form[String.Format("text{0}",(i-6).ToString())].ToString().Trim(),"Price");
										ViewState.Add("strPrice",strPrice);
										((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  disabled   name=\"text{0}\" value=\"{1}\" >",(i.ToString()),strPrice);
								}
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="定价")
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  disabled   name=\"text{0}\"  >",(i.ToString()));
								}

								//数量必须是数字
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="数量"&&Request.Form[String.Format("text{0}",(i.ToString()))].ToString()!="")
								{
										// A malformed quantity raises an alert, clears the box and
										// sets bInspect. That leaves the amount, tax and total
										// cells drawn later in this pass empty.
										if(InspectData(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim())==false)
										{
												JSUtil.Alert(this,"您输入的数量有误！");
												bInspect=true;
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\">",i.ToString());
										}
										else
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\" value=\"{1}\">",i.ToString(),Request.Form[String.Format("text{0}",(i.ToString()))].ToString());
										}
								}
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="数量")
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\">",i.ToString());
								}

								//不含税单价，当没有输入时，仅当物料编号有效时返回物料编号相对应的定价乘以折扣率
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="不含税单价")
								{
										// When an item and its list price are known and no price
										// was typed, the default pre-tax price is the list price
										// times the discount percent.
										if(ViewState["BomID"]!=null&&ViewState["strPrice"]!=null&&Request.Form[String.Format("text{0}",(i.ToString()))].ToString()=="")
										{
												// For example, list price 20 with fAgio 90 gives 20
												// × 90/100 = 18. fAgio must already be in ViewState;
												// Page_Load copies it there from Session when adding
												// starts.
												float fPrice=float.Parse(ViewState["strPrice"].ToString())*((float)ViewState["fAgio"]/100);
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onblur=\"Blur()\"    name=\"text{0}\" value=\"{1}\">",i.ToString(),fPrice.ToString());
										}
										else if(Request.Form[String.Format("text{0}",(i.ToString()))].ToString()!="")
										{
												// A typed price is checked for form first and then
												// against the item's minimum price. Either failure
												// alerts, clears the box and sets bInspect.
												if(InspectData(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim())==false)
												{
														JSUtil.Alert(this,"您输入的不含税单价有误！");
														((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\">",i.ToString());
														bInspect=true;
												}
												//物料的不含税单价必须大于其最小售价
												else if(ViewState["BomID"]!=null)
												{
														// The minimum comes from ViewState["BomID"]. With a
														// minimum of 15, a typed 14 is refused and 15 or
														// more is kept as typed.
														float fMinPrice=GetMinPriceByBomID(ViewState["BomID"].ToString());
														if(float.Parse(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim())<fMinPrice)
														{
																JSUtil.Alert(this," 物料的不含税单价不允许小于其最低售价！");
																((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\"  >",i.ToString());
																bInspect=true;
														}
														else
														{
																((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\"  value=\"{1}\">",i.ToString(),Request.Form[String.Format("text{0}",(i.ToString()))].ToString());
														}
												}
												else
												{
														((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\"  >",i.ToString());
												}
										}
										else
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\">",i.ToString());
										}
								}

								//税率可选
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="税率")
								{
										// Tax rate precedence when text is posted: first a rate
										// just picked in the dialog; then, for a malformed rate or
										// one not in the tax table, the stored ViewState["fCess"]
										// is restored; otherwise the typed rate is kept. An empty
										// box shows ViewState["fCess"].
										if(Request.Form[String.Format("text{0}",(i.ToString()))].ToString()!="")
										{
												// Page_Load sets strChooseCess when the tax dialog
												// returned a rate. It is removed here so the pick is
												// shown once and later postbacks take the posted
												// text again.
												if(ViewState["strChooseCess"]!=null)
												{
														ViewState.Remove("strChooseCess");
														((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",(i.ToString()),ViewState["fCess"].ToString());
												}
												//税率为0时，输入0判定无效，应此先决条件应加终判定，下同
												else if(InspectData(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim())==false)
												{
														((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH:100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fCess"].ToString());
												}
												else if(InspectCess(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim())==false)
												{
														((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fCess"].ToString());
												}
												else
												{
														((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),Request.Form[String.Format("text{0}",(i.ToString()))].ToString());
														// A valid typed rate replaces ViewState["fCess"].
														// The 含税单价, 税额 and 价税合计 branches read it later in
														// this same pass.
														float fCess=float.Parse(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim());
														ViewState.Add("fCess",fCess);
												}
										}
										else
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fCess"].ToString());
										}
								}

								//产品配制可选
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="产品配制")
								{
										// The product configuration is read-only text filled
										// through its dialog. A pick arrives once in Session and
										// is removed after it is drawn.
										if(Session["strProductItem"]!=null)
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   readOnly   ondblclick=\"dblclick4()\"  name=\"text{0}\"  value=\"{1}\" >",i.ToString(),Session["strProductItem"].ToString().Trim());
												Session.Remove("strProductItem");
										}
										else if(Request.Form[String.Format("text{0}",(i.ToString()))].ToString()!="")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  readOnly   ondblclick=\"dblclick4()\"   name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",(i.ToString()))].ToString()));
										}
										else
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  readOnly   ondblclick=\"dblclick4()\"   name=\"text{0}\"  >",i.ToString());
										}
								}

								//折扣率可选，默认为１００
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="折扣率"&&Request.Form[String.Format("text{0}",(i.ToString()))].ToString()!="")
								{
										// Discount percent: a malformed value is replaced by the
										// stored ViewState["fAgio"], and that value is not
										// changed.
										if(InspectData(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim())==false)
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fAgio"].ToString());
										}
										else
										{
												float fAgioOver=100;
												float fAgio=float.Parse(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim());
												// Values above 100 also fall back to the stored
												// discount; for example, typing 120 shows the
												// previous value, such as 100, again. Values from 0
												// to 100 are accepted.
												if(fAgioOver<fAgio)
												{
														((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fAgio"].ToString());
												}
												else
												{
														((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),Request.Form[String.Format("text{0}",(i.ToString()))].ToString());
														// An accepted discount becomes the default that the
														// price calculation later in this pass and AddRow
														// both use.
														ViewState.Add("fAgio",float.Parse(Request.Form[String.Format("text{0}",(i.ToString()))].ToString()));
												}
										}
								}
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="折扣率")
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fAgio"].ToString());
								}

								//不含税金额＝不含税单价ｘ数量
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="不含税金额"&&Request.Form[String.Format("text{0}",(i-2).ToString())].ToString().Trim()!=""&&Request.Form[String.Format("text{0}",(i-1).ToString())].ToString().Trim()!="")
								{
										// When quantity or price failed a check, the amount box is
										// left empty rather than computed from bad input.
										if(bInspect==true)
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
										}
										else
										{
												// i-2 is column 10 (quantity) and i-1 is column 11
												// (pre-tax unit price). Their product is the pre-tax
												// amount; for example 3 × 12.5 = 37.5.
												float fUnitPrice=float.Parse(Request.Form[String.Format("text{0}",(i-2).ToString())].ToString().Trim());
												float fNum=float.Parse(Request.Form[String.Format("text{0}",(i-1).ToString())].ToString().Trim());
												float fTotPrice=fUnitPrice * fNum;
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",i.ToString(),fTotPrice.ToString());
										}
								}
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="不含税金额")
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
								}

								//税额＝物料总量×物料的未税价格×税率／100
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="税额"&&Request.Form["text11"].ToString()!=""&&Request["text10"].ToString()!="")
								{
										if(bInspect==true)
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
										}
										else
										{
												// Tax amount = price × quantity × rate / 100, read
												// directly from text11 and text10; for example 12.5
												// × 3 × 17/100 = 6.375.
												float fCount=float.Parse(Request.Form["text11"].ToString())*float.Parse(Request.Form["text10"].ToString())*(float.Parse(ViewState["fCess"].ToString())/100);
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\" name=\"text{0}\"  value=\"{1}\">",i.ToString(),fCount.ToString());
										}
								}
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="税额")
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
								}

								//含税单价＝未税价×(1+税率／１００)
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="含税单价"&&Request["text11"].ToString()!="")
								{
										if(bInspect==true)
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
										}
										else
										{
												// Price including tax = price × (1 + rate/100); for
												// example 12.5 × 1.17 = 14.625. The unboxing cast
												// needs ViewState["fCess"] to hold a float, which is
												// how Page_Load and this method store it.
												float fCount=1+(float)ViewState["fCess"]/100;
												float fCountPrice=float.Parse(Request.Form["text11"].ToString().Trim())*fCount;
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",i.ToString(),fCountPrice.ToString());
										}
								}
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="含税单价")
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
								}

								//价税合计＝未税价×数量×(1+税率／１００)
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="价税合计"&&Request.Form["text10"].ToString()!=""&&Request["text11"].ToString()!="")
								{
										if(bInspect==true)
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
										}
										else
										{
												// Total including tax = quantity × price × (1 +
												// rate/100); with 3, 12.5 and 17 this is 3 × 12.5 ×
												// 1.17 = 43.875.
												float fCount=1+(float)ViewState["fCess"]/100;
												float fTotCount=float.Parse(Request.Form["text10"].ToString().Trim())*float.Parse(Request.Form["text11"].ToString())*fCount;
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",i.ToString(),fTotCount.ToString());
										}
								}
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="价税合计")
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
								}

								//原因码可选
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="原因码")
								{
										// A reason code from the dialog is shown once and removed.
										// Otherwise the posted text is kept, HTML-encoded.
										if(Session["strReasonCode"]!=null)
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\"  value=\"{1}\"  >",(i.ToString()),Session["strReasonCode"].ToString());
												Session.Remove("strReasonCode");
										}
										else if(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim()!="")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\"  value=\"{1}\"  >",i.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim()));
										}
										else
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\" >",i.ToString());
										}
								}
								//日期记录：预完工日／预出货日
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="预完工日")
								{
										// The completion date box is read-only. A date picked in
										// the calendar dialog arrives in Session["ChooseDateTime"]
										// and is consumed here.
										if(Session["ChooseDateTime"]!=null)
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate()\"  name=\"text{0}\"  value=\"{1}\" >",i.ToString(),Session["ChooseDateTime"].ToString());
												Session.Remove("ChooseDateTime");
										}
										else if(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim()!="")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate()\"  name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim()));
										}
										else
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate()\"  name=\"text{0}\"  >",i.ToString());
										}
								}
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="预出货日")
								{
										// The ship date uses its own key, ChooseDateTime1, so the
										// two calendar picks do not overwrite each other.
										if(Session["ChooseDateTime1"]!=null)
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate1()\"  name=\"text{0}\"  value=\"{1}\" >",i.ToString(),Session["ChooseDateTime1"].ToString());
												Session.Remove("ChooseDateTime1");
										}
										else if(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim()!="")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate1()\"  name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim()));
										}
										else
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate1()\"  name=\"text{0}\"  >",i.ToString());
										}
								}
								//录入员默认为已审核
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="状态")
								{
										// Status is fixed display text; SaveAddRow writes 'OP'
										// whatever the cell holds.
										string str="OP.已审核";
										((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  name=\"text{0}\"  value=\"{1}\">",i.ToString(),str);
								}

								//可以为空
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="备注"&&Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim()!="")
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"  maxLength=\"16\"   name=\"text{0}\"  value=\"{1}\">",i.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim()));
								}
								else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="备注")
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[n])).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"  maxLength=\"16\"    name=\"text{0}\">",i.ToString());
								}
						}
						// The dialog's item number is removed only after the whole row is drawn,
						// so the pick is shown once. On the next postback the typed text2 carries
						// it.
						if(Session["BomID"]!=null)
						{
								Session.Remove("BomID");
						}
				}

				//检查是否至少录入了某一项数据
				private bool HasData()
				{
						// Returns true when any posted text{i} input for the grid's columns holds
						// non-blank text. Missing fields count as empty.
						bool bReturn=false;
						for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
						{
								if(Request.Form[String.Format("text{0}",(i.ToString()))]!=null&&Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim()!="")
								{
										bReturn=true;
								}
						}
						return bReturn;
				}

				//根据销售订单号更新销售订单总表
				private void UpdateTotPrice(string strSaleOrderID)
				{
						SqlCommand sqlCom=new SqlCommand();
						sqlCom.Connection=sqlConnection1;
						// The order total is the sum of the pre-tax amounts of the rows in
						// dtOrder, skipping empty cells.
						float fTotPrice=0;
						DataTable dtTable= (DataTable)ViewState["dtOrder"];
						for(int iCount=0;iCount<dtTable.Rows.Count;iCount++)
						{
								if(dtTable.Rows[iCount]["不含税金额"].ToString().Trim()!="")
								{
										// For example, rows with 37.5 and 12 give 49.5. Page_Load
										// calls this right after ShowAll, so the sum covers the
										// freshly reloaded open lines and not the edited copy.
										fTotPrice=fTotPrice+float.Parse(dtTable.Rows[iCount]["不含税金额"].ToString().Trim());
								}
						}
						sqlConnection1.Close();
						sqlConnection1.Open();
						// The total is written into the header's 合计金额 as a number in the query
						// text, and the order is matched by parameter.
						sqlCom.CommandText=String.Format("update  销售订单_订单主表   set   合计金额={0}   where   销售订单号=@SaleOrderID",fTotPrice);
						sqlCom.Parameters.Add(new SqlParameter("@SaleOrderID",ParamValue(strSaleOrderID)));
						// On failure the user sees the server's message and the connection is
						// closed. The caller gets no result and carries on.
						try
						{
								sqlCom.ExecuteNonQuery();
						}
						catch(System.Exception ee)
						{
								JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ee.Message);
								sqlConnection1.Close();
								return ;
						}
						sqlConnection1.Close();
				}

				//记录添加的一行的日志
				private void AddRowLog()
				{
						// Writes a log entry for the line just inserted. It needs both the grid
						// table and the order number and does nothing without them.
						if(ViewState["dtOrder"]==null||ViewState["strSelectBelow"]==null)
						{
								return;
						}
						DataTable dtTable= (DataTable)ViewState["dtOrder"];
						// The new line is the last row of dtOrder, which is why Page_Load calls
						// this before ShowAll replaces the table.
						int iTotRow= dtTable.Rows.Count-1;
						SqlDataReader sqlReader;
						//新记录日志
						SqlCommand sqlCom=new SqlCommand();
						sqlCom.Connection=sqlConnection1;
						sqlConnection1.Close();
						sqlConnection1.Open();
						// The inserted line's 自动编号 is found by order and item number. The pair
						// identifies one line because AddRow refuses a second line for the same
						// item.
						sqlCom.CommandText="select  自动编号  from  销售订单_订单子表   where  销售订单号=@SaleOrderID and  物料编号=@BomID";
						sqlCom.Parameters.Add(new SqlParameter("@SaleOrderID",ViewState["strSelectBelow"].ToString()));
						sqlCom.Parameters.Add(new SqlParameter("@BomID",dtTable.Rows[iTotRow]["物料编号"].ToString()));
						sqlReader=sqlCom.ExecuteReader();
						if(sqlReader.Read())
						{
								// The entry records the user from Session["uid"], the client
								// address and the new line's 自动编号. Nothing is logged when the line
								// is not found.
								DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,274,sqlReader[0].ToString(),"增加报价记录项成功！");
						}
						sqlReader.Close();
						sqlConnection1.Close();
				}

				//编辑时更新
				private void UpdateByEdit()
				{
						// Redraws the row being edited after each postback; it is the edit-mode
						// counterpart of Update. Without ViewState["iSelection"] no row is in edit
						// mode, and nothing happens.
						if(ViewState["iSelection"]==null)
						{
								return;
						}
						// Row index that EditRow stored when it opened the row.
						int i=(int)ViewState["iSelection"];

						// bInspect marks a failed quantity or price check so the derived amounts
						// stay empty. The 行号, 库存 and 物料编号 cells are left untouched because an
						// edited line keeps its number, stock type and item.
						bool bInspect=false;

						//修改已经添加的一行的各个属性
						for(int k=0;k<DataGridPro1.theDataGrid.Columns.Count;k++)
						{
								//行号、库存、物料编号不可编辑
								if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="行号"||DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="库存"||DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="物料编号")
								{
								}
								//客户物料编号可选
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="客户物料编号")
								{
										// Customer item number: a dialog pick is shown once;
										// otherwise the posted text is kept, HTML-encoded.
										if(Session["strClientBomID"]!=null)
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"      ondblclick=\"dblclick3()\"  name=\"text{0}\"  value=\"{1}\" >",k.ToString(),Session["strClientBomID"].ToString().Trim());
												Session.Remove("strClientBomID");
										}
										else if(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim()!="")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"    ondblclick=\"dblclick3()\"   name=\"text{0}\"  value=\"{1}\" >",k.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",k.ToString())].ToString()));

										}
										else
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"    ondblclick=\"dblclick3()\"   name=\"text{0}\"  >",k.ToString());
										}
								}
								//物料名称不可编辑
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="物料名称"&&ViewState["BomID"]!=null)
								{
										// In edit mode the item number cell is not an input, so
										// text2 is not posted. Name, spec, unit and price are
										// therefore looked up from ViewState["BomID"], which
										// EditRow set from the selected row.
										string strBomName=HttpUtility.HtmlEncode(GetBomNameByBomID(ViewState["BomID"].ToString().Trim(),"BomName")); 
										((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\"   BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" title=\"{2}\">",(k.ToString()),strBomName,strBomName);
								}
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="物料名称")
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\"  >",(k.ToString()));
								}
								//物料规格不可编辑
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="物料规格"&&ViewState["BomID"]!=null)
								{
										string strBomSpec = HttpUtility.HtmlEncode(GetBomNameByBomID(ViewState["BomID"].ToString().Trim(),"BomSpec")); 
										((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\"   BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" title=\"{2}\">",(k.ToString()),strBomSpec,strBomSpec);
								}
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="物料规格")
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\"  >",(k.ToString()));
								}

								//出货仓库为可选项
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="预出仓库")
								{
										if(Session["strStockID"]!=null)
										{
												string strStockID=Session["strStockID"].ToString().Trim();
												Session.Remove("strStockID");
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;     BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text{0}\"  value=\"{1}\"  >",k.ToString(),strStockID);
										}
										else if(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim()!="")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text{0}\"  value=\"{1}\"  >",k.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim()));
										}
										else
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text{0}\" >",k.ToString());
										}
								}

								//单位可编辑
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="单位"&&Session["strUnit"]!=null)
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"   ondblclick=\"dblclick1()\"   name=\"text{0}\" value=\"{1}\" >",(k.ToString()),Session["strUnit"].ToString());
										// A unit picked in the dialog is cached in ViewState so
										// SaveEditRow writes it as 销售单位.
										ViewState.Add("strUnit",Session["strUnit"].ToString());
										Session.Remove("strUnit");
								}
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="单位")
								{
										string strUnit=null;
										if(ViewState["strUnit"]==null)
										{
												// Without a unit pick, the item's sales unit is
												// looked up once and cached. This branch reads
												// ViewState["BomID"] directly and needs it to be
												// set.
												strUnit=GetBomNameByBomID(ViewState["BomID"].ToString().Trim(),"Unit");
												ViewState.Add("strUnit",strUnit);
										}
										else
										{
												strUnit=ViewState["strUnit"].ToString();
										}
										((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"   ondblclick=\"dblclick1()\"   name=\"text{0}\" value=\"{1}\" >",(k.ToString()),strUnit);
								}

								//定价不可编辑
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="定价"&&ViewState["BomID"]!=null)
								{
										// The list price is cached in ViewState["strPrice"] for
										// the default-price branch further down this loop.
										string strPrice = GetBomNameByBomID(ViewState["BomID"].ToString().Trim(),"Price");
										ViewState.Add("strPrice",strPrice);
										((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  disabled   name=\"text{0}\" value=\"{1}\" >",(k.ToString()),strPrice);
								}
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="定价")
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  disabled   name=\"text{0}\"  >",(k.ToString()));
								}

								//数量必须是数字
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="数量"&&Request.Form[String.Format("text{0}",k.ToString())].ToString()!="")
								{
										// Same quantity rule as in Update: a failure alerts,
										// clears the box and sets bInspect.
										if(InspectData(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim())==false)
										{
												JSUtil.Alert(this,"您输入的数量有误！");
												bInspect=true;
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\">",k.ToString());
										}
										else
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\" value=\"{1}\">",k.ToString(),Request.Form[String.Format("text{0}",k.ToString())].ToString());
										}
								}
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="数量")
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\">",k.ToString());
								}

								//不含税单价必须是数字
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="不含税单价")
								{
										if(ViewState["BomID"]!=null&&ViewState["strPrice"]!=null&&Request.Form[String.Format("text{0}",k.ToString())].ToString()=="")
										{
												// Default price = list price × fAgio/100. In edit
												// mode fAgio was read from the row's own 折扣率 cell by
												// EditRow, unless a new discount was accepted
												// earlier in this pass.
												float fPrice=float.Parse(ViewState["strPrice"].ToString())*((float)ViewState["fAgio"]/100);
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onblur=\"Blur()\"    name=\"text{0}\" value=\"{1}\">",k.ToString(),fPrice.ToString());
										}
										else if(Request.Form[String.Format("text{0}",k.ToString())].ToString()!="")
										{
												if(InspectData(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim())==false)
												{
														JSUtil.Alert(this,"您输入的不含税单价有误！");
														((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\">",k.ToString());
														bInspect=true;
												}
												//物料的不含税单价必须大于其最小售价
												else if(ViewState["BomID"]!=null)
												{
														// Same minimum-price rule as in Update: a price
														// below the item's 最低售价 is refused and cleared.
														float fMinPrice=GetMinPriceByBomID(ViewState["BomID"].ToString());
														if(float.Parse(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim())<fMinPrice)
														{
																JSUtil.Alert(this," 物料的不含税单价不允许小于其最低售价！");
																((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\"  >",k.ToString());
																bInspect=true;
														}
														else
														{
																((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\"  value=\"{1}\">",k.ToString(),Request.Form[String.Format("text{0}",k.ToString())].ToString());
														}
												}
												else
												{
														((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\"  >",k.ToString());
												}
										}
										else
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\">",k.ToString());
										}
								}

								//税率可选
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="税率")
								{
										if(Request.Form[String.Format("text{0}",(k.ToString()))].ToString()!="")
										{
												// Same tax-rate precedence as in Update.
												// ViewState["fCess"] holds the row's original rate,
												// set by EditRow, until a valid new rate replaces
												// it.
												if(ViewState["strChooseCess"]!=null)
												{
														ViewState.Remove("strChooseCess");
														((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",(k.ToString()),ViewState["fCess"].ToString());
												}
												//税率为0时，输入0判定无效，应此先决条件应加终判定，下同
												else if(InspectData(Request.Form[String.Format("text{0}",(k.ToString()))].ToString().Trim())==false)
												{
														((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH:100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",(k.ToString()),ViewState["fCess"].ToString());
												}
												else if(InspectCess(Request.Form[String.Format("text{0}",(k.ToString()))].ToString().Trim())==false)
												{
														((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",(k.ToString()),ViewState["fCess"].ToString());
												}
												else
												{
														((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",(k.ToString()),Request.Form[String.Format("text{0}",(k.ToString()))].ToString());
														// The accepted rate is what the tax amount, price
														// including tax and total below are computed with.
														float fCess=float.Parse(Request.Form[String.Format("text{0}",(k.ToString()))].ToString().Trim());
														ViewState.Add("fCess",fCess);
												}
										}
										else
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",(k.ToString()),ViewState["fCess"].ToString());
										}
								}

								//产品配制可选
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="产品配制")
								{
										if(Session["strProductItem"]!=null)
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   readOnly   ondblclick=\"dblclick4()\"  name=\"text{0}\"  value=\"{1}\" >",k.ToString(),Session["strProductItem"].ToString().Trim());
												Session.Remove("strProductItem");
										}
										else if(Request.Form[String.Format("text{0}",k.ToString())].ToString()!="")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  readOnly   ondblclick=\"dblclick4()\"   name=\"text{0}\"  value=\"{1}\" >",k.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",k.ToString())].ToString()));
										}
										else
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  readOnly   ondblclick=\"dblclick4()\"   name=\"text{0}\"  >",k.ToString());
										}
								}

								//折扣率可选
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="折扣率"&&Request.Form[String.Format("text{0}",k.ToString())].ToString()!="")
								{
										// Same discount rule: a malformed value or one above 100
										// shows the stored value; otherwise the value is accepted
										// and stored.
										if(InspectData(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim())==false)
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",k.ToString(),ViewState["fAgio"].ToString());
										}
										else
										{
												float fAgioOver=100;
												float fAgio=float.Parse(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim());
												if(fAgioOver<fAgio)
												{
														((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",k.ToString(),ViewState["fAgio"].ToString());
												}
												else
												{
														((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",k.ToString(),Request.Form[String.Format("text{0}",k.ToString())].ToString());
														// The accepted discount also becomes the value
														// SaveEditRow writes when the box is later left
														// empty.
														ViewState.Add("fAgio",float.Parse(Request.Form[String.Format("text{0}",k.ToString())].ToString()));
												}
										}
								}
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="折扣率")
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",k.ToString(),ViewState["fAgio"].ToString());
								}

								//不含税金额＝不含税单价ｘ数量
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="不含税金额"&&Request.Form[String.Format("text{0}",(k-2).ToString())].ToString().Trim()!=""&&Request.Form[String.Format("text{0}",(k-1).ToString())].ToString().Trim()!="")
								{
										if(bInspect==true)
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",k.ToString());
										}
										else
										{
												// Pre-tax amount from columns 10 and 11, as in
												// Update; for example 4 × 10 = 40.
												float fUnitPrice=float.Parse(Request.Form[String.Format("text{0}",(k-2).ToString())].ToString().Trim());
												float fNum=float.Parse(Request.Form[String.Format("text{0}",(k-1).ToString())].ToString().Trim());
												float fTotPrice=fUnitPrice * fNum;
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",k.ToString(),fTotPrice.ToString());
										}
								}
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="不含税金额")
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",k.ToString());
								}

								//税额＝物料总量×物料的未税价格×税率／１００％
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="税额"&&Request.Form["text11"].ToString()!=""&&Request["text10"].ToString()!="")
								{
										if(bInspect==true)
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",k.ToString());
										}
										else
										{
												// Tax amount; for example price 10, quantity 4 and
												// rate 13 give 10 × 4 × 13/100 = 5.2.
												float fCount=float.Parse(Request.Form["text11"].ToString())*float.Parse(Request.Form["text10"].ToString())*(float.Parse(ViewState["fCess"].ToString())/100);
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\" name=\"text{0}\"  value=\"{1}\">",k.ToString(),fCount.ToString());
										}
								}
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="税额")
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",k.ToString());
								}

								//含税单价＝未税价×(1+税率／１００)
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="含税单价"&&Request["text11"].ToString()!="")
								{
										if(bInspect==true)
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",k.ToString());
										}
										else
										{
												// Price including tax; for example 10 × (1 + 13/100)
												// = 11.3.
												float fCount=1+(float)ViewState["fCess"]/100;
												float fCountPrice=float.Parse(Request.Form["text11"].ToString().Trim())*fCount;
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",k.ToString(),fCountPrice.ToString());
										}
								}
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="含税单价")
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",k.ToString());
								}

								//价税合计＝未税价×数量×(1+税率／１００)
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="价税合计"&&Request.Form["text10"].ToString()!=""&&Request["text11"].ToString()!="")
								{
										if(bInspect==true)
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",k.ToString());
										}
										else
										{
												// Total including tax; for example 4 × 10 × 1.13 =
												// 45.2.
												float fCount=1+(float)ViewState["fCess"]/100;
												float fTotCount=float.Parse(Request.Form["text10"].ToString().Trim())*float.Parse(Request.Form["text11"].ToString())*fCount;
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",k.ToString(),fTotCount.ToString());
										}
								}
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="价税合计")
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",k.ToString());
								}

								//原因码可选
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="原因码")
								{
										// A reason code from the dialog is shown once and removed;
										// otherwise the posted text is kept.
										if(Session["strReasonCode"]!=null)
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\"  value=\"{1}\"  >",k.ToString(),Session["strReasonCode"].ToString());
												Session.Remove("strReasonCode");
										}
										else if(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim()!="")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\"  value=\"{1}\"  >",k.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim()));
										}
										else
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\" >",k.ToString());
										}
								}

								//预完工日
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="预完工日")
								{
										// A completion date picked in the calendar arrives once in
										// Session["ChooseDateTime"]; otherwise the posted text is
										// kept.
										if(Session["ChooseDateTime"]!=null)
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate()\"  name=\"text{0}\"  value=\"{1}\" >",k.ToString(),Session["ChooseDateTime"].ToString());
												Session.Remove("ChooseDateTime");
										}
										else if(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim()!="")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate()\"  name=\"text{0}\"  value=\"{1}\" >",k.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim()));
										}
										else
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate()\"  name=\"text{0}\"  >",k.ToString());
										}
								}
								//预出货日
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="预出货日")
								{
										// The ship date pick uses ChooseDateTime1, so it is kept
										// apart from the completion date.
										if(Session["ChooseDateTime1"]!=null)
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate1()\"  name=\"text{0}\"  value=\"{1}\" >",k.ToString(),Session["ChooseDateTime1"].ToString());
												Session.Remove("ChooseDateTime1");
										}
										else if(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim()!="")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate1()\"  name=\"text{0}\"  value=\"{1}\" >",k.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim()));
										}
										else
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate1()\"  name=\"text{0}\"  >",k.ToString());
										}
								}
								//状态为已审核
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="状态")
								{
										// Status stays display text; SaveEditRow writes 'OP'
										// regardless.
										string str="OP.已审核";
										((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  name=\"text{0}\"  value=\"{1}\">",k.ToString(),str);
								}

								//可以为空
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="备注"&&Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim()!="")
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"  maxLength=\"16\"   name=\"text{0}\"  value=\"{1}\">",k.ToString(),HttpUtility.HtmlEncode(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim()));
								}
								else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="备注")
								{
										((TableRow)( DataGridPro1.theDataGrid.Items[i])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"  maxLength=\"16\"    name=\"text{0}\">",k.ToString());
								}
						}
						// A leftover item pick is dropped so it cannot be applied to a later row.
						if(Session["BomID"]!=null)
						{
								Session.Remove("BomID");
						}
				}

				//添加一行
				private void AddRow()
				{
						// Starting or continuing an add clears any grid selection, so a later
						// EditRow cannot open a row chosen before the add.
						if(ViewState["strDataGridSelection"]!=null)
						{
								ViewState.Remove("strDataGridSelection");
						}
						// The 物料编号 branch fills strBomID, and later columns (customer item, name,
						// spec, unit) read it. This works because column 2 comes before them.
						string strBomID=null;

						//判断输入的数据是否有误
						bool bReturn=false;

						//用于记录用户输入的库存属性
						string strStock=null;

						//先检查输入数据的有效性
						DataTable dtTable= (DataTable)ViewState["dtOrder"];
						// Checks the posted entry row and stores it into the last row of dtOrder,
						// then either stops (when saving) or appends a fresh entry row. Checking
						// is skipped when the table is empty or no text2 was posted, which happens
						// on the first call because the grid then shows only stored lines.
						int iTotRow= dtTable.Rows.Count;
						if(iTotRow!=0&&Request.Form["text2"]!=null)
						{
								for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
								{
										if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="行号")
										{
												// The row number equals the row count; for example
												// the fourth row gets 4.
												dtTable.Rows[iTotRow-1]["行号"]=iTotRow;
										}
										//库存可选择，不可为空
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="库存")
										{
												// The select's option text is stored as the display
												// label and remembered as S or N for the stock-type
												// check on the item number in the next column.
												if(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim()=="S--库存")
												{
														dtTable.Rows[iTotRow-1]["库存"]="S.库存";
														strStock="S";
												}
												else if(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim()=="N--非库存")
												{
														dtTable.Rows[iTotRow-1]["库存"]="N.非库存";
														strStock="N";
												}
										}
										//物料编号为必须输项
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料编号")
										{
												// Every failure below alerts, sets bReturn and
												// breaks out of the loop, so later columns are
												// neither checked nor stored.
												if(Request.Form[String.Format("text{0}",(i.ToString()))].ToString()=="")
												{
														JSUtil.Alert(this,"物料编号不允许为空！");
														bReturn=true;
														break;
												}
												else if(InspectBomID(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim())==false)
												{
														JSUtil.Alert(this,"您输入的物料编号有误！");
														bReturn=true;
														break;
												}
												else if(iTotRow!=1 && InspectRepeatBomID(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim())==true)
												{
														// The duplicate check is skipped when the entry row
														// is the only row, since there is nothing it could
														// repeat.
														JSUtil.Alert(this,"您输入的物料编号重复！");
														bReturn=true;
														break;
												}
												else if(InsStockByBomID(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim(),strStock)==false)
												{
														// The alert names the stock type the item does not
														// have; the row is refused either way.
														if(strStock=="S")
														{
																JSUtil.Alert(this,"您输入的物料不是库存物料！");
														}
														else if(strStock=="N")
														{
																JSUtil.Alert(this,"您输入的物料不是非库存物料！");
														}
														bReturn=true;
														break;
												}
												// Only a number that passed every check becomes
												// strBomID, which later columns use for their
												// lookups.
												strBomID=Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim();
										}
										//客户物料编号可选
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="客户物料编号")
										{
												if(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim()!="")
												{
														// The customer item is checked against the item from
														// column 2 and the customer in
														// ViewState["strClientID"], which Page_Load copies
														// from Session when adding starts. It is checked and
														// stored only when given.
														if(InspectClientBomID(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim(),strBomID,ViewState["strClientID"].ToString())==false)
														{
																JSUtil.Alert(this,"您输入的客户物料编号有误！");
																bReturn=true;
																break;
														}
														dtTable.Rows[iTotRow-1]["客户物料编号"]=Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim();
												}
										}
										//物料名称不可输＝物料编号对应的物料名称
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料名称")
										{
												// Name and spec are not taken from the form; they
												// are looked up from the validated item number.
												dtTable.Rows[iTotRow-1]["物料名称"]=GetBomNameByBomID(strBomID,"BomName");
										}
										//物料规格不可输＝物料编号对应的物料规格
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料规格")
										{
												dtTable.Rows[iTotRow-1]["物料规格"]=GetBomNameByBomID(strBomID,"BomSpec");
										}
										//预出仓库可以为空
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="预出仓库")
										{
												if(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim()!="")
												{
														string strDepot=Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim();
														// The posted "code.name" label is checked by its
														// code part, for example A1 in "A1.成品仓". The whole
														// label is stored, and SaveAddRow strips the name
														// again.
														string[] strSplit = strDepot.Split('.');
														if(InspectDepot(strSplit[0])==false)
														{
																JSUtil.Alert(this,"您输入的预出仓库有误！");
																bReturn=true;
																break;
														}
														dtTable.Rows[iTotRow-1]["预出仓库"]=Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim();
												}
										}
										//单位不能输＝物料编号对应的销售单位，可以选择
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="单位")
										{
												// A unit picked in the dialog, which Update cached,
												// takes priority over the item's default sales unit.
												if(ViewState["strUnit"]!=null)
												{
														dtTable.Rows[iTotRow-1]["单位"]=ViewState["strUnit"].ToString();
												}
												else
												{
														dtTable.Rows[iTotRow-1]["单位"]=GetBomNameByBomID(strBomID,"Unit");
												}
										}
										//定价采用参考售价
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="定价")
										{
												// The list price is looked up from
												// ViewState["BomID"], the item Update last accepted.
												// An empty result becomes DBNull because the column
												// is float.
												string strPrice=GetBomNameByBomID(ViewState["BomID"].ToString(),"Price");
												dtTable.Rows[iTotRow-1]["定价"]=strPrice==null||strPrice==""?(object)DBNull.Value:strPrice;
										}
										//数量不可为空且必须是数字
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="数量")
										{
												// Quantity is required and must be numeric. The text
												// is stored as is, and the DataTable converts it to
												// the column's type.
												if(Request.Form[String.Format("text{0}",(i.ToString()))].ToString()=="")
												{
														JSUtil.Alert(this,"数量不允许为空！");
														bReturn=true;
														break;
												}
												else if(InspectData(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim())==false)
												{
														JSUtil.Alert(this,"您输入的数量有误！");
														bReturn=true;
														break;
												}
												dtTable.Rows[iTotRow-1]["数量"]=Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim();
										}
										//不含税单价不能为空且必须是数字
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="不含税单价")
										{
												// The pre-tax price is required, must be numeric,
												// and must be at least the item's minimum price.
												if(Request.Form[String.Format("text{0}",(i.ToString()))].ToString()=="")
												{
														JSUtil.Alert(this,"不含税单价不能为空！");
														bReturn=true;
														break;
												}
												else if(InspectData(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim())==false)
												{
														JSUtil.Alert(this,"您输入的不含税单价有误！");
														bReturn=true;
														break;
												}
												//物料的不含税单价必须大于其最小售价
												else if(float.Parse(Request.Form[String.Format("text{0}",(i.ToString()))].ToString())<GetMinPriceByBomID(ViewState["BomID"].ToString()))
												{
														// For example, with a minimum of 15 a posted 14 is
														// refused.
														JSUtil.Alert(this,"物料的不含税单价不能小于其最低售价！");
														bReturn=true;
														break;
												}
												dtTable.Rows[iTotRow-1]["不含税单价"]=Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim();
										}
										//不含税金额由数量以及单价决定不可输
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="不含税金额")
										{
												// Pre-tax amount from columns 10 and 11; for example
												// quantity 3 × price 12.5 = 37.5. Both values passed
												// their checks earlier in this loop.
												float iUnitPrice=float.Parse(Request.Form[String.Format("text{0}",(i-2).ToString())].ToString().Trim());
												float iNum=float.Parse(Request.Form[String.Format("text{0}",(i-1).ToString())].ToString().Trim());
												dtTable.Rows[iTotRow-1]["不含税金额"]=iUnitPrice*iNum;
										}
										//税率不能为空且必须是数字
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="税率"&&Request.Form[String.Format("text{0}",(i.ToString()))].ToString()!="")
										{
												// The rate is taken only when posted non-empty. It
												// must be numeric and listed in 基础信息_税率编号.
												if(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim()=="")
												{
														JSUtil.Alert(this,"税率不允许为空！");
														bReturn=true;
														break;
												}
												else if(InspectData(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim())==false)
												{
														JSUtil.Alert(this,"您输入的税率有误！");
														bReturn=true;
														break;
												}
												//检查输入的税率是否在税率编号表里
												else if(InspectCess(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim())==false)
												{
														JSUtil.Alert(this,"您输入的税率有误！");
														bReturn=true;
														break;
												}
												// The parsed rate is stored as a number in the row's
												// 税率 cell.
												float fCess=float.Parse(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim());
												dtTable.Rows[iTotRow-1]["税率"]=fCess;
										}
										//产品配制可以为空
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="产品配制"&&Request.Form[String.Format("text{0}",(i.ToString()))].ToString()!="")
										{
												//物料是矩阵父项时,可以加入
												if(InsProductByBomID(Request.Form["text2"].ToString().Trim())==true)
												{
														// A product configuration is kept only when the item
														// in text2 is a matrix parent; for other items it is
														// dropped without an alert.
														dtTable.Rows[iTotRow-1]["产品配制"]=Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim();
												}
										}
										//原因码可以为空
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="原因码"&&Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim()!="")
										{
												// The reason code is optional; when given, it must
												// exist in the reason code table.
												if(InspectReasonCode(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim())==false)
												{
														JSUtil.Alert(this,"您输入的原因码有误！");
														bReturn=true;
														break;
												}
												dtTable.Rows[iTotRow-1]["原因码"]=Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim();
										}
										//折扣率可以为空且要求数字
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="折扣率"&&Request.Form[String.Format("text{0}",(i.ToString()))].ToString()!="")
										{
												// The discount is optional; when given, it must be
												// numeric and at most 100.
												if(InspectData(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim())==false)
												{
														JSUtil.Alert(this,"您输入的折扣率有误！");
														bReturn=true;
														break;
												}
												float fAgioOver=100;
												float fAgio=float.Parse(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim());
												if(fAgioOver<fAgio)
												{
														JSUtil.Alert(this,"您输入的折扣率有误！");
														bReturn=true;
														break;
												}
												dtTable.Rows[iTotRow-1]["折扣率"]=float.Parse(Request.Form[String.Format("text{0}",(i.ToString()))].ToString());
										}
										//折扣率默认为100
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="折扣率")
										{
												// An empty discount takes the default from
												// ViewState["fAgio"].
												dtTable.Rows[iTotRow-1]["折扣率"]=(float)ViewState["fAgio"];
										}

										//税额＝物料总量×物料的未税价格×税率／１００％
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="税额")
										{
												// Tax amount = quantity × price × rate/100; for
												// example 3 × 12.5 × 17/100 = 6.375.
												dtTable.Rows[iTotRow-1]["税额"]=float.Parse(Request.Form["text10"].ToString())*float.Parse(Request.Form["text11"].ToString())*(float.Parse(ViewState["fCess"].ToString())/100);
										}

										//含税单价＝未税价×(1+税率／１００)
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="含税单价")
										{
												// Price including tax = price × (1 + rate/100); for
												// example 12.5 × 1.17 = 14.625.
												float fTmp=1+(float)ViewState["fCess"]/100;
												float fPrice=float.Parse(Request.Form["text11"].ToString().Trim())*fTmp;
												dtTable.Rows[iTotRow-1]["含税单价"]=fPrice;
										}

										//折扣金额＝数量×价格×（１－折扣率／１００）不可输
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="折扣金额")
										{
												float fAgioCount=(100-float.Parse(ViewState["fAgio"].ToString()))/100;
												//获得物料所对应的定价
												float fBomPrice=float.Parse(GetBomNameByBomID((ViewState["BomID"].ToString()),"Price"));
												float iUnitPrice=float.Parse(Request.Form["text10"].ToString().Trim())*fBomPrice*fAgioCount;
												dtTable.Rows[iTotRow-1]["折扣金额"]=iUnitPrice;
										}

										//价税合计＝未税价×数量×(1+税率／１００)
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="价税合计")
										{
												// Total including tax; for example 12.5 × 3 × 1.17 =
												// 43.875.
												float fCount=1+(float)ViewState["fCess"]/100;
												//价税合计＝价格ｘ数量ｘ（１＋税率／１００）
												float fTotCount=float.Parse(Request.Form["text11"].ToString().Trim())*float.Parse(Request.Form["text10"].ToString())*fCount;
												dtTable.Rows[iTotRow-1]["价税合计"]=fTotCount;
										}
										//预完工日可以为空
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="预完工日"&&Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim()!="")
										{
												// The completion date is stored only when given.
												dtTable.Rows[iTotRow-1]["预完工日"]=Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim();
										}
										//预出货日不能小于预完工日
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="预出货日")
										{
												// Both dates are parsed from the posted text; i-1 is
												// column 19 (预完工日). A ship date before the
												// completion date is refused, and equal dates pass.
												// Convert.ToDateTime needs text it can parse, and
												// the entry row prefills both boxes with today's
												// date.
												DateTime dateTimeMin =Convert.ToDateTime(Request.Form[String.Format("text{0}",(i-1).ToString())].ToString().Trim());
												DateTime dateTimeMax =Convert.ToDateTime(Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim());
												if(dateTimeMin>dateTimeMax)
												{
														JSUtil.Alert(this,"预出货日不能小于预完工日！");
														bReturn=true;
														break;
												}

												// The ship date is kept as the posted text;
												// SaveAddRow also writes it to 预发日期.
												dtTable.Rows[iTotRow-1]["预出货日"]=Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim();
										}
										//状态为已审核
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="状态")
										{
												// Status label for display; the database value is
												// set in SaveAddRow.
												dtTable.Rows[iTotRow-1]["状态"]="OP.已审核";
										}
										//备注可以为空
										else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="备注"&&Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim()!="")
										{
												dtTable.Rows[iTotRow-1]["备注"]=Request.Form[String.Format("text{0}",(i.ToString()))].ToString().Trim();
										}
								}
						}
						// On any failure the entry row is redrawn with what was posted, and iFlag
						// tells Page_Load not to insert.
						if(bReturn==true)
						{
								Update();
								iFlag=-1;
								return;
						}

						// The item number is written only after every check passed.
						if(Request.Form["text2"]!=null&&bReturn==false)
						{
								dtTable.Rows[iTotRow-1]["物料编号"]=strBomID;
						}
						// The unit pick belongs to the finished line, so it is dropped before the
						// next line starts.
						ViewState.Remove("strUnit");

						//保存记录时不再生成新的空行
						if(ViewState["SaveRecord"] != null)
						{
								// During a save no new entry row is added. The table with the
								// completed last row is stored and bound so SaveAddRow can read
								// that row.
								ViewState.Remove("SaveRecord");

								//存入ViewState["dtOrder"]
								ViewState.Add("dtOrder",dtTable);

								//将修改DATATABLE后的DATAGRID重新绑定
								DataGridPro1.DataSource= dtTable;
								DataGridPro1.DataBind();
						}
						else
						{
								//在dtTable中加入一个空行，作为新增行
								System.Data.DataRow dataRow= dtTable.NewRow();
								// Appends a blank row that becomes the new entry row. The table is
								// bound before its cells are replaced by inputs.
								dtTable.Rows.Add(dataRow);

								//将修改DATATABLE后的DATAGRID重新绑定
								DataGridPro1.DataSource= dtTable;
								DataGridPro1.DataBind();

								//存入ViewState["dtOrder"]
								ViewState.Add("dtOrder",dtTable);

								//将该变量存入ＶｉｅｗＳｔａｔｅ中，
								ViewState.Add("iRowCount",dtTable.Rows.Count);
								// The row count is read back from ViewState and shown as the new
								// row's 行号.
								int i=(int)ViewState["iRowCount"];

								int n =dtTable.Rows.Count;
								int m=n-1;

								// The previous item is forgotten so the new row's price and unit
								// lookups start empty.
								if(ViewState["BomID"]!=null)
								{
										ViewState.Remove("BomID");
								}
								// Draws the empty entry row. Warehouse, tax rate and discount
								// start from ViewState["strStockID"], ["fCess"] and ["fAgio"],
								// which must be set; Page_Load copies them from Session when
								// adding starts. Both dates start as today, and status is fixed.
								for(int k=0;k<DataGridPro1.theDataGrid.Columns.Count;k++)
								{
										if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="行号")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[(m)])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \" type=\"text\"  readOnly   name=\"text{0}\"  value=\"{1}\">",(k.ToString()),i.ToString());
										}
										//库存可选择，不可为空
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="库存")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[(m)])).Cells[k].Text=String.Format("<Select style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \"   name=\"text{0}\"  > <OPTION>S--库存</OPTION> <OPTION>N--非库存</OPTION> </Select>",(k.ToString()));
										}
										//物料编号为必须输项
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="物料编号")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[(m)])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   ondblclick=\"dblclick()\"  id=\"text1\"   name=\"text{0}\">",(k.ToString()));
										}
										//客户物料编号可选
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="客户物料编号")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[(m)])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   ondblclick=\"dblclick3()\"   name=\"text{0}\">",(k.ToString()));
										}
										//物料名称不可输＝物料编号对应的物料名称
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="物料名称")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[(m)])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\">",(k.ToString()));
										}
										//物料规格不可输＝物料编号对应的物料规格
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="物料规格")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[(m)])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\">",(k.ToString()));
										}
										//预出仓库为可选择项
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="预出仓库")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[(m)])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   ondblclick=\"dblclick5()\"   name=\"text{0}\"  value=\"{1}\">",(k.ToString()),ViewState["strStockID"].ToString());
										}

										//单位不能输＝物料编号对应的销售单位
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="单位")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[(m)])).Cells[k].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   ondblclick=\"dblclick1()\"   type=\"text\" name=\"text{0}\">",(k.ToString()));
										}

										//数量不可为空且必须是数字
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="数量")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[(m)])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"  name=\"text{0}\">",(k.ToString()));
										}
										//不含税单价不能为空且必须是数字
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="不含税单价")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[(m)])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"  name=\"text{0}\">",(k.ToString()));

										}
										//税率是数字
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="税率")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[(m)])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  ondblclick=\"dblclick2()\"    name=\"text{0}\" value=\"{1}\">",(k.ToString()),ViewState["fCess"].ToString());
										}

										//产品配制可以选择
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="产品配制")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[(m)])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  readOnly   name=\"text{0}\" >",(k.ToString()));
										}

										//税额＝物料总量×物料的未税价格×税率／１００％
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="税额")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[(m)])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\">",(k.ToString()));
										}
										//折扣率可选
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="折扣率")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[(m)])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\"  value=\"{1}\">",(k.ToString()),ViewState["fAgio"].ToString());
										}

										//不可输入
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="定价")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[(m)])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"   disabled  name=\"text{0}\">",(k.ToString()));
										}
										//原因码可以为空
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="原因码")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[(m)])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\">",(k.ToString()));
										}
										//预完工日可以为空
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="预完工日")
										{
												// Today's date in the server's short date format, so
												// Convert.ToDateTime in AddRow can parse it back.
												string str= System.DateTime.Today.ToShortDateString();
												((TableRow)( DataGridPro1.theDataGrid.Items[(m)])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    BACKGROUND-COLOR: lightsteelblue; FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate()\"  name=\"text{0}\"  value=\"{1}\">",(k.ToString()),str);
										}
										//预出货日可以为空
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="预出货日")
										{
												string str= System.DateTime.Today.ToShortDateString();
												((TableRow)( DataGridPro1.theDataGrid.Items[(m)])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate1()\"  name=\"text{0}\"  value=\"{1}\">",(k.ToString()),str);
										}
										//状态不可输
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="状态")
										{
												string str="OP.已审核";
												((TableRow)( DataGridPro1.theDataGrid.Items[(m)])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  name=\"text{0}\"  value=\"{1}\">",(k.ToString()),str);
										}
										//可以为空
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="备注")
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[(m)])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   maxLength=\"16\"  name=\"text{0}\">",(k.ToString()));
										}
										else
										{
												((TableRow)( DataGridPro1.theDataGrid.Items[(m)])).Cells[k].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"   onmousedown=\"Blur()\" name=\"text{0}\">",(k.ToString()));
										}
								}
						}
				}

				//编辑时将选中的一行改为可编辑
				private void EditRow()
				{
						// Puts the row chosen in the grid into edit mode.
						// ViewState["strDataGridSelection"] holds that row's item number, set by
						// DataGridPro1_OnSelectionChanged. The number becomes ViewState["BomID"]
						// and the selection is then cleared.
						string strIndexBomID=null;
						int iRow=-1;

						if(ViewState["strDataGridSelection"]==null)
						{
								return;
						}

						strIndexBomID=ViewState["strDataGridSelection"].ToString();
						ViewState.Add("BomID",ViewState["strDataGridSelection"].ToString());
						ViewState.Remove("strDataGridSelection");
						//根据物料编号找出datatable里相对应的行数
						DataTable dtTable= (DataTable)ViewState["dtOrder"];
						// The row index is found by matching 物料编号, which is unique within an order
						// because AddRow refuses duplicates. The selection must name a row in the
						// table for the cell lookups below to work.
						for(int k=0;k<dtTable.Rows.Count;k++)
						{
								if(dtTable.Rows[k]["物料编号"].ToString().CompareTo(strIndexBomID)==0)
								{
										iRow=k;
										ViewState.Add("iSelection",iRow);
										break;
								}
						}

						//将选中行的各个属性改为输入框，值取自原来的单元格
						for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
						{
								// Each cell is rebuilt as an input prefilled with the cell's
								// current text. An empty cell's rendered text is &nbsp;.
								string strHeader=DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString();
								TableCell cell=((TableRow)( DataGridPro1.theDataGrid.Items[iRow])).Cells[i];
								string strCell=cell.Text.ToString().Trim();

								//行号、库存、物料编号不可编辑
								if(strHeader=="行号"||strHeader=="库存"||strHeader=="物料编号")
								{
								}
								//客户物料编号可选
								else if(strHeader=="客户物料编号")
								{
										// Free-text cells go through EncodeCellText so their text
										// stays inside the value attribute.
										cell.Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   ondblclick=\"dblclick3()\"   name=\"text{0}\"  value=\"{1}\" >",i.ToString(),EncodeCellText(strCell));
								}
								//物料名称不可编辑
								else if(strHeader=="物料名称")
								{
										cell.Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\"  value=\"{1}\">",i.ToString(),EncodeCellText(strCell));
								}
								//物料规格不可编辑
								else if(strHeader=="物料规格")
								{
										cell.Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\"  value=\"{1}\" >",i.ToString(),EncodeCellText(strCell));
								}
								//预出仓库可选
								else if(strHeader=="预出仓库")
								{
										// Warehouse keeps its "code.name" label; SaveEditRow
										// stores only the code part.
										cell.Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   ondblclick=\"dblclick5()\"   name=\"text{0}\"  value=\"{1}\">",i.ToString(),strCell);
								}
								//单位可选
								else if(strHeader=="单位")
								{
										cell.Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   ondblclick=\"dblclick1()\"   type=\"text\" name=\"text{0}\"  value=\"{1}\" >",i.ToString(),strCell);
								}
								//数量
								else if(strHeader=="数量")
								{
										cell.Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"  name=\"text{0}\"  value=\"{1}\" >",i.ToString(),strCell);
								}
								//不含税单价
								else if(strHeader=="不含税单价")
								{
										cell.Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"  name=\"text{0}\"  value=\"{1}\" >",i.ToString(),strCell);
								}
								//税率可选，记下原来的税率
								else if(strHeader=="税率")
								{
										// The row's own rate becomes ViewState["fCess"], the
										// default that UpdateByEdit and SaveEditRow fall back on.
										// The cell must hold a number for float.Parse.
										ViewState.Add("fCess",float.Parse(strCell));
										cell.Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  ondblclick=\"dblclick2()\"    name=\"text{0}\" value=\"{1}\">",i.ToString(),strCell);
								}
								//产品配制可选
								else if(strHeader=="产品配制")
								{
										cell.Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  readOnly    ondblclick=\"dblclick4()\"  name=\"text{0}\"   value=\"{1}\">",i.ToString(),strCell);
								}
								//税额不可输
								else if(strHeader=="税额")
								{
										cell.Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  value=\"{1}\" >",i.ToString(),strCell);
								}
								//折扣率可选，记下原来的折扣率
								else if(strHeader=="折扣率")
								{
										// Likewise, the row's discount becomes ViewState["fAgio"],
										// used for the default price and when the discount box is
										// left empty.
										ViewState.Add("fAgio",float.Parse(strCell));
										cell.Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\"  value=\"{1}\">",i.ToString(),strCell);
								}
								//定价不可输
								else if(strHeader=="定价")
								{
										cell.Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"   disabled  name=\"text{0}\"  value=\"{1}\" >",i.ToString(),strCell);
								}
								//原因码可选
								else if(strHeader=="原因码")
								{
										cell.Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\" value=\"{1}\" >",i.ToString(),strCell);
								}
								//预完工日
								else if(strHeader=="预完工日")
								{
										cell.Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    BACKGROUND-COLOR: lightsteelblue; FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate()\"  name=\"text{0}\"  value=\"{1}\">",i.ToString(),strCell);
								}
								//预出货日
								else if(strHeader=="预出货日")
								{
										cell.Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate1()\"  name=\"text{0}\"  value=\"{1}\">",i.ToString(),strCell);
								}
								//状态只读
								else if(strHeader=="状态")
								{
										// Status is copied unchanged and shown read-only.
										string str=strCell;
										cell.Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  name=\"text{0}\"  value=\"{1}\">",i.ToString(),str);
								}
								//可以为空
								else if(strHeader=="备注")
								{
										cell.Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   maxLength=\"16\"  name=\"text{0}\" value=\"{1}\">",i.ToString(),EncodeCellText(strCell));
								}
								//其余为计算所得，不可输入
								else
								{
										// The remaining columns are computed amounts, shown
										// prefilled but not typed into.
										cell.Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"   onmousedown=\"Blur()\" name=\"text{0}\"  value=\"{1}\" >",i.ToString(),strCell);
								}
						}
				}

				//编辑时保存已修改的一行
				private int SaveEditRow()
				{
						// Writes the edited row with a single UPDATE. Returns -1 when edit state
						// is missing, when a check fails, or when the database reports an error,
						// and returns 0 on success. Page_Load reloads and recomputes the total
						// only on 0.
						if(ViewState["iSelection"]==null || ViewState["fCess"]==null || ViewState["fAgio"]==null || ViewState["BomID"]==null)
						{
								return -1;
						}
						bool bInspect=false;
						string strBomID=ViewState["BomID"].ToString().Trim();
						// count is the 行号 of the edited row, which, together with the order
						// number, selects the line in the UPDATE.
						int count = int.Parse(((DataTable)ViewState["dtOrder"]).Rows[int.Parse(ViewState["iSelection"].ToString().Trim())]["行号"].ToString().Trim());
						string strShipDate=null;

						// Every save increments 修改次数, and each column below appends ",
						// column=value".
						strFields=" 修改次数=修改次数+1 ";
						//修改已经添加的一行的各个属性
						if(Request.Form["text3"]!=null)
						{
								// Columns are read only when text3, the edit row's customer-item
								// input, was posted, meaning the form holds an edit row.
								for(int k=0;k<DataGridPro1.theDataGrid.Columns.Count;k++)
								{
										//行号、库存、物料编号不可编辑
										if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="行号"||DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="库存"||DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="物料编号")
										{
										}
										//客户物料编号可选
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="客户物料编号")
										{
												if(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim()!="")
												{
														if(InspectClientBomID(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim(),strBomID,ViewState["strClientID"].ToString())==false)
														{
																JSUtil.Alert(this," 您输入的客户物料编号有误！");
																bInspect=true;
																break;
														}
														// Text values are quoted after SqlText doubles any
														// quotes. An empty box sets the column to NULL.
														strFields=strFields+", 客户物料编号= '"+SqlText(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim())+"'";
												}
												else
												{
														strFields+=", 客户物料编号=null ";
												}
										}
										//物料名称不可编辑
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="物料名称")
										{
										}
										//物料规格不可编辑
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="物料规格")
										{
										}

										//出货仓库为可选项
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="预出仓库")
										{
												if(Request.Form[String.Format("text{0}",(k.ToString()))].ToString().Trim()!="")
												{
														string strDepot=Request.Form[String.Format("text{0}",(k.ToString()))].ToString().Trim();
														// Only the warehouse code before the first '.' is
														// checked and stored; for example "A1.成品仓" stores
														// A1. An empty box sets NULL.
														string[] strSplit = strDepot.Split('.');
														if(InspectDepot(strSplit[0])==false)
														{
																JSUtil.Alert(this,"您输入的预出仓库有误！");
																bInspect=true;
																break;
														}
														strFields=strFields+", 预出仓库= '"+SqlText(strSplit[0])+"'";
												}
												else
												{
														strFields+=", 预出仓库=null ";
												}
										}

										//单位可选
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="单位")
										{
												// The unit is the cached dialog pick when there is
												// one, otherwise the item's default sales unit.
												if(ViewState["strUnit"]!=null)
												{
														strFields=strFields+", 销售单位= '"+SqlText(ViewState["strUnit"].ToString())+"'";
												}
												else
												{
														strFields=strFields+", 销售单位= '"+SqlText(GetBomNameByBomID(strBomID,"Unit"))+"'";
												}
										}
										//定价不可编辑
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="定价")
										{
										}

										//数量必须是数字
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="数量")
										{
												if(Request.Form[String.Format("text{0}",(k.ToString()))].ToString()=="")
												{
														JSUtil.Alert(this,"数量不允许为空！");
														bInspect=true;
														break;
												}
												else if(InspectData(Request.Form[String.Format("text{0}",(k.ToString()))].ToString().Trim())==false)
												{
														JSUtil.Alert(this,"您输入的数量有误！");
														bInspect=true;
														break;
												}
												// Numeric values are appended without quotes.
												// InspectData has limited them to digits and one
												// inner point.
												strFields=strFields+", 数量= "+Request.Form[String.Format("text{0}",(k.ToString()))].ToString().Trim();
										}

										//不含税单价必须是数字
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="不含税单价")
										{
												if(Request.Form[String.Format("text{0}",(k.ToString()))].ToString()=="")
												{
														JSUtil.Alert(this,"不含税单价不能为空！");
														bInspect=true;
														break;
												}
												else if(InspectData(Request.Form[String.Format("text{0}",(k.ToString()))].ToString().Trim())==false)
												{
														JSUtil.Alert(this,"您输入的不含税单价有误！");
														bInspect=true;
														break;
												}
												//物料的不含税单价必须大于其最小售价
												else if(float.Parse(Request.Form[String.Format("text{0}",(k.ToString()))].ToString())<GetMinPriceByBomID(ViewState["BomID"].ToString()))
												{
														JSUtil.Alert(this,"物料的不含税单价不能小于其最低售价！");
														bInspect=true;
														break;
												}
												// Stored as 单价 after the same minimum-price rule as
												// in AddRow.
												strFields=strFields+", 单价= "+Request.Form[String.Format("text{0}",(k.ToString()))].ToString().Trim();
										}
										//不含税金额由数量以及单价决定不可输
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="不含税金额")
										{
												float iUnitPrice=float.Parse(Request.Form[String.Format("text{0}",(k-2).ToString())].ToString().Trim());
												float iNum=float.Parse(Request.Form[String.Format("text{0}",(k-1).ToString())].ToString().Trim());
												// 金额 is recomputed here from columns 10 × 11 rather
												// than taken from the form; for example 4 × 10 = 40.
												strFields=strFields+", 金额= "+iUnitPrice*iNum;
										}
										//税率可选
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="税率"&&Request.Form[String.Format("text{0}",(k.ToString()))].ToString()!="")
										{
												if(Request.Form[String.Format("text{0}",(k.ToString()))].ToString().Trim()=="")
												{
														JSUtil.Alert(this,"税率不允许为空！");
														bInspect=true;
														break;
												}
												else if(InspectData(Request.Form[String.Format("text{0}",(k.ToString()))].ToString().Trim())==false)
												{
														JSUtil.Alert(this," 您输入的税率有误！");
														bInspect=true;
														break;
												}
												else if(InspectCess(Request.Form[String.Format("text{0}",(k.ToString()))].ToString().Trim())==false)
												{
														JSUtil.Alert(this," 您输入的税率有误！");
														bInspect=true;
														break;
												}
												float fCess=float.Parse(Request.Form[String.Format("text{0}",(k.ToString()))].ToString().Trim());
												// The new rate is written only when posted and
												// listed; otherwise 税率 keeps its stored value.
												strFields=strFields+", 税率= "+fCess;
										}
										//产品配制可以为空
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="产品配制")
										{
												// The product configuration is written only for
												// matrix-parent items, and an empty box sets NULL. A
												// value given for a non-parent item leaves the
												// column unchanged.
												if(Request.Form[String.Format("text{0}",k.ToString())].ToString()!="")
												{
														//物料是矩阵父项时,可以加入
														if(InsProductByBomID(ViewState["BomID"].ToString().Trim())==true)
														{
																strFields=strFields+", 产品配制= '"+SqlText(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim())+"'";
														}
												}
												else
												{
														strFields+=", 产品配制=null ";
												}
										}
										//原因码可以为空
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="原因码")
										{
												// The reason code must exist when given; an empty
												// box sets NULL.
												if(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim()!="")
												{
														if(InspectReasonCode(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim())==false)
														{
																JSUtil.Alert(this,"您输入的原因码有误！");
																bInspect=true;
																break;
														}
														strFields=strFields+", 原因码= '"+SqlText(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim())+"'";
												}
												else
												{
														strFields+=", 原因码=null ";
												}
										}
										//折扣率可选
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="折扣率")
										{
												// An empty discount box writes the default fAgio,
												// which EditRow set from the row's original value.
												if(Request.Form[String.Format("text{0}",k.ToString())].ToString()!="")
												{
														if(InspectData(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim())==false)
														{
																JSUtil.Alert(this,"您输入的折扣率有误！");
																bInspect=true;
																break;
														}
														float fAgioOver=100;
														float fAgio=float.Parse(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim());
														if(fAgioOver<fAgio)
														{
																JSUtil.Alert(this,"您输入的折扣率有误！");
																bInspect=true;
																break;
														}
														else
														{
																strFields=strFields+", 折扣率= "+float.Parse(Request.Form[String.Format("text{0}",k.ToString())].ToString());
														}
												}
												else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="折扣率")
												{
														strFields=strFields+", 折扣率= "+(float)ViewState["fAgio"];
												}
										}
										//税额＝物料总量×物料的未税价格×税率／１００％
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="税额")
										{
												// Tax amount, price including tax and total use
												// ViewState["fCess"], the row's rate after
												// UpdateByEdit; for example 4 × 10 × 13/100 = 5.2.
												strFields=strFields+", 税额= "+float.Parse(Request.Form["text10"].ToString())*float.Parse(Request.Form["text11"].ToString())*(float.Parse(ViewState["fCess"].ToString())/100);
										}

										//含税单价＝未税价×(1+税率／１００)
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="含税单价")
										{
												float fTmp=1+(float)ViewState["fCess"]/100;
												float fPrice=float.Parse(Request.Form["text11"].ToString().Trim())*fTmp;
												strFields=strFields+", 含税单价= "+fPrice;
										}

										//价税合计＝未税价×数量×(1+税率／１００)
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="价税合计")
										{
												float fCount=1+(float)ViewState["fCess"]/100;
												//价税合计＝价格Ｘ数量Ｘ（１＋税率／１００）
												float fTotCount=float.Parse(Request.Form["text11"].ToString().Trim())*float.Parse(Request.Form["text10"].ToString())*fCount;
												strFields=strFields+", 价税合计= "+fTotCount;
										}
										//预完工日
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="预完工日")
										{
												if(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim()!="")
												{
														strFields=strFields+", 预完工日= '"+SqlText(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim())+"'";
												}
										}
										//预出货日
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="预出货日")
										{
												DateTime dateTimeMin =Convert.ToDateTime(Request.Form[String.Format("text{0}",(k-1).ToString())].ToString().Trim());
												DateTime dateTimeMax =Convert.ToDateTime(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim());
												if(dateTimeMin>dateTimeMax)
												{
														JSUtil.Alert(this,"预出货日不能小于预完工日！");
														bInspect=true;
														break;
												}
												// 预发日期 takes the same ship date through the
												// @ShipDate parameter.
												strFields=strFields+", 预出货日= '"+SqlText(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim())+"', 预发日期= @ShipDate";
												strShipDate=Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim();
										}

										//状态只读
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="状态")
										{
												// Status is set to OP on every edit.
												strFields+=", 状态='OP' ";
										}
										//可以为空
										else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString()=="备注"&&Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim()!="")
										{
												// The remark is written only when given; an empty
												// box leaves the stored remark.
												strFields=strFields+", 备注= '"+SqlText(Request.Form[String.Format("text{0}",k.ToString())].ToString().Trim())+"'";
										}
								}
						}
						// On a failed check the edit row is redrawn with the posted values and
						// nothing is written.
						if(bInspect==true)
						{
								UpdateByEdit();
								return -1;
						}

						//打开数据库联接
						SqlCommand sqlCom=new SqlCommand();
						sqlCom.Connection=sqlConnection1;
						sqlConnection1.Close();
						sqlConnection1.Open();
						//更新销售订单_订单子表总数据
						sqlCom.CommandText=String.Format("update  销售订单_订单子表  set {0}   where   销售订单号=@SaleOrderID  and   行号={1}",strFields,count);
						sqlCom.Parameters.Add(new SqlParameter("@SaleOrderID",ViewState["strSelectBelow"].ToString()));
						// When no ship date was given, @ShipDate carries NULL through ParamValue.
						sqlCom.Parameters.Add(new SqlParameter("@ShipDate",ParamValue(strShipDate)));
						try
						{
								sqlCom.ExecuteNonQuery();
								// The log is written only after the UPDATE succeeded.
								DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,274,null,"修改销售订单记录项成功！");
						}
						catch(System.Exception ee)
						{
								JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ee.Message);
								sqlConnection1.Close();
								return -1;
						}
						sqlConnection1.Close();
						return 0;
				}

				//添加一条记录
				private int SaveAddRow()
				{
						//取得DataGrid里的内容
						if(ViewState["dtOrder"]==null||ViewState["strSelectBelow"]==null || ViewState["strClientID"]==null)
						{
								// Inserts the last row of dtOrder as a new line. It needs the grid
								// table, the order number and the customer; it returns -1 on
								// missing state or a database error and 0 on success.
								return -1;
						}
						DataTable dtTable= (DataTable)ViewState["dtOrder"];
						int iTotRow= dtTable.Rows.Count-1;

						string strField=null;
						string strValue=null;
						strField="销售订单号";
						// Column and value lists are built side by side and must stay in step:
						// each field name appended is followed by one value.
						strValue="'"+SqlText(ViewState["strSelectBelow"].ToString())+"'";
						//生成日期记录
						string strDate= System.DateTime.Today.ToShortDateString();
						strField=strField+",修改日期";
						strValue=strValue+",'"+strDate+"'";
						//生成录入用户记录
						strField=strField+",修改人";
						strValue=strValue+",'"+SqlText(Session["uid"].ToString().Trim())+"'";
						//客户编号
						strField=strField+",客户编号";
						strValue=strValue+",'"+SqlText(ViewState["strClientID"].ToString().Trim())+"'";
						//如果上下限不为空时，以下添加
						if(ViewState["UpperLimit"]!=null)
						{
								// Allowed over- and under-shipment limits, copied from Session
								// when adding started, are written unquoted.
								strField=strField+",允出上限";
								strValue=strValue+","+ViewState["UpperLimit"].ToString();
						}
						if(ViewState["LowerLimit"]!=null)
						{
								strField=strField+",允出下限";
								strValue=strValue+","+ViewState["LowerLimit"].ToString();
						}

						for(int i=0;i<dtTable.Columns.Count;i++)
						{
								// Empty cells, including DBNull ones, are skipped, so those
								// columns take their database defaults.
								if(dtTable.Rows[iTotRow][i].ToString()!="")
								{
										if(dtTable.Columns[i].Caption.ToString()=="库存")
										{
												strField=strField+",库存";
												// The display label is mapped back to the stored
												// code: "S.库存" becomes 'S' and "N.非库存" becomes 'N'.
												if(dtTable.Rows[iTotRow][i].ToString().Trim()=="S.库存")
												{
														strValue=strValue+",'S'";
												}
												else if(dtTable.Rows[iTotRow][i].ToString().Trim()=="N.非库存")
												{
														strValue=strValue+",'N'";
												}
										}
										else if(dtTable.Columns[i].Caption.ToString()=="物料编号")
										{
												strField=strField+",物料编号";
												strValue=strValue+",'"+SqlText(dtTable.Rows[iTotRow][i].ToString())+"'";
										}

										else if(dtTable.Columns[i].Caption.ToString()=="客户物料编号")
										{
												strField=strField+",客户物料编号";
												strValue=strValue+",'"+SqlText(dtTable.Rows[iTotRow][i].ToString())+"'";
										}
										//物料名称不用插入
										else if(dtTable.Columns[i].Caption.ToString()=="物料名称")
										{
										}
										//定价、物料规格不用插入
										else if(dtTable.Columns[i].Caption.ToString()=="定价"||dtTable.Columns[i].Caption.ToString()=="物料规格")
										{
										}
										//预出仓库为可选项
										else if(dtTable.Columns[i].Caption.ToString()=="预出仓库")
										{
												// Only the code before the first '.' is inserted;
												// for example "A1.成品仓" stores A1.
												string strDepot=dtTable.Rows[iTotRow][i].ToString().Trim();
												string[] strSplit = strDepot.Split('.');
												strField=strField+",预出仓库";
												strValue=strValue+",'"+SqlText(strSplit[0])+"'";
										}
										else if(dtTable.Columns[i].Caption.ToString()=="单位")
										{
												strField=strField+",销售单位";
												strValue=strValue+",'"+SqlText(dtTable.Rows[iTotRow][i].ToString())+"'";
										}
										else if(dtTable.Columns[i].Caption.ToString()=="产品配制")
										{
												strField=strField+",产品配制";
												strValue=strValue+",'"+SqlText(dtTable.Rows[iTotRow][i].ToString().Trim())+"'";
										}
										else if(dtTable.Columns[i].Caption.ToString()=="原因码")
										{
												strField=strField+",原因码";
												strValue=strValue+",'"+SqlText(dtTable.Rows[iTotRow][i].ToString().Trim())+"'";
										}
										else if(dtTable.Columns[i].Caption.ToString()=="预出货日")
										{
												// The ship date is written both as 预出货日 and, through
												// @ShipDate, as 预发日期.
												strField=strField+",预出货日,预发日期";
												strValue=strValue+",'"+SqlText(dtTable.Rows[iTotRow][i].ToString().Trim())+"',@ShipDate";
										}
										else if(dtTable.Columns[i].Caption.ToString()=="预完工日")
										{
												strField=strField+",预完工日";
												strValue=strValue+",'"+SqlText(dtTable.Rows[iTotRow][i].ToString().Trim())+"'";
										}
										else if(dtTable.Columns[i].Caption.ToString()=="状态")
										{
												strField=strField+",状态";
												strValue=strValue+",'OP'";
										}
										else if(dtTable.Columns[i].Caption.ToString()=="备注")
										{
												strField=strField+",备注";
												strValue=strValue+",'"+SqlText(dtTable.Rows[iTotRow][i].ToString().Trim())+"'";
										}
										else if(dtTable.Columns[i].Caption.ToString()=="不含税单价")
										{
												strField=strField+",单价";
												strValue=strValue+","+dtTable.Rows[iTotRow][i].ToString().Trim();
										}
										else if(dtTable.Columns[i].Caption.ToString()=="不含税金额")
										{
												strField=strField+",金额";
												strValue=strValue+","+dtTable.Rows[iTotRow][i].ToString().Trim();
										}
										else
										{
												// The remaining columns (行号, 折扣率, 数量, 税率, 含税单价, 税额,
												// 价税合计) use the DataColumn caption, which defaults
												// to the column name, as the database column, with
												// the value unquoted.
												strField=strField+","+dtTable.Columns[i].Caption.ToString();
												strValue=strValue+","+dtTable.Rows[iTotRow][i].ToString();
										}
								}
						}
						//打开数据库联接
						SqlCommand sqlCom=new SqlCommand();
						sqlCom.Connection=sqlConnection1;
						sqlConnection1.Close();
						sqlConnection1.Open();
						// A single INSERT built from the two lists.
						sqlCom.CommandText=String.Format(" insert into  销售订单_订单子表({0}) values({1})",strField,strValue);
						// @ShipDate comes from the row's 预出货日 text.
						sqlCom.Parameters.Add(new SqlParameter("@ShipDate",dtTable.Rows[iTotRow]["预出货日"].ToString().Trim()));
						try
						{
								sqlCom.ExecuteNonQuery();
						}
						catch(System.Exception ee)
						{
								JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ee.Message);
								sqlConnection1.Close();
								return -1;
						}
						sqlConnection1.Close();
						return 0;
				}

				/// <summary>
				/// Restyles the grid header as each item is bound.
				/// </summary>
				private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
				{
						// Header row only: the header text of columns 2, 10 and 11 (物料编号, 数量,
						// 不含税单价) is lower-cased, and a blue colour is inserted into any style
						// attribute it contains.
						if(e.Item.ItemType==ListItemType.Header)
						{
								//不可输入项
								((TableRow)(e.Item.Cells[2].Parent)).Cells[2].Text=((TableRow)(e.Item.Cells[2].Parent)).Cells[2].Text.ToLower().Replace("style=\""," style=\" COLOR: blue; "); 
								((TableRow)(e.Item.Cells[10].Parent)).Cells[10].Text=((TableRow)(e.Item.Cells[10].Parent)).Cells[10].Text.ToLower().Replace("style=\""," style=\" COLOR: blue; "); 
								((TableRow)(e.Item.Cells[11].Parent)).Cells[11].Text=((TableRow)(e.Item.Cells[11].Parent)).Cells[11].Text.ToLower().Replace("style=\""," style=\" COLOR: blue; "); 
						}
				}
				/// <summary>
				/// Called by the grid when the user clicks a row.
				/// </summary>
				private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid ,bool[] arr_bSelection, int iMouseClickedRowIndex)
				{
						// -1 means the click was not on a row.
						int iIndex =iMouseClickedRowIndex;
						string strIndex=null;
						if(iIndex != -1)
						{
								// The clicked row's 物料编号 cell is stored as the selection that
								// EditRow later opens.
								strIndex=( ((TableRow)(DataGridPro1.theDataGrid.Items[iIndex])).Cells[2].Text.ToString()).Trim();
								ViewState.Add("strDataGridSelection",strIndex);

								//表明已经对数据进行了选择处理，返回内容到TOP页面
								Session.Add("strSelectRow","yes");
								// Session["strSelectRow"] tells the top frame that a row was
								// chosen, and submitting its form passes control to it.
								JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].rework_top");
						}
				}

				/// <summary>
				/// Runs on every request and dispatches on the Session and form flags below, in
				/// order. Most branches return after handling their request.
				/// </summary>
				private void Page_Load(object sender, System.EventArgs e)
				{
						// Without a logged-in user the request is redirected to the login page and
						// ended.
						if(Session["uid"]== null || Session["uid"].ToString()=="")
						{
								Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
								Response.End();
						}

						if(!IsPostBack)
						{
								// Column widths are reset only on the first request.
								UIUtil.ResetDataGridColumnWidth(this.DataGridPro1,274);
						}

						// Handlers are attached on every request because event wiring does not
						// persist across postbacks.
						DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
						DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);

						//从上抬进入，显示相应的销售订单号下的子表信息
						if(Session["strSelectBelow"]!=null)
						{
								// A new order number from the top frame is kept in ViewState for
								// later postbacks, its lines are shown, and nothing else runs on
								// this request.
								ViewState.Add("strSelectBelow",Session["strSelectBelow"].ToString());
								Session.Remove("strSelectBelow");
								ShowAll();
								return ;
						}

						//添加
						//数据录入时：高亮方式显示物料编号的选择
						if(Request.Form["hiddenBomID"]!=null&&Request.Form["hiddenBomID"].ToString().Trim()=="true")
						{
								// The hidden flag is reset in the browser so the item dialog opens
								// once per request.
								JSUtil.ExecuteStartup(this,"document.all.hiddenBomID.value=\"false\";");
								if(Request.Form["text1"]!=null)
								{
										if(Request.Form["text1"].ToString().Trim()=="S--库存")
										{
												Session.Add("strInsDepot","S");
										}
										else if(Request.Form["text1"].ToString().Trim()=="N--非库存")
										{
												Session.Add("strInsDepot","N");
										}
										// text1 is the entry row's stock-type select. Its S or N
										// goes to Session["strInsDepot"] for the item dialog,
										// which opens only when that select was posted.
										JSUtil.OpenDialog(this,"public_dialog.aspx",480,350,"parent.frames[\"frame_below\"].rework_below");
								}
						}

						//数据录入时：高亮方式显示列表项的选择
						if(Request.Form["hiddenProduct"]!=null&&Request.Form["hiddenProduct"].ToString().Trim()=="true")
						{
								JSUtil.ExecuteStartup(this,"document.all.hiddenProduct.value=\"false\";");
								if(ViewState["BomID"]!=null)
								{
										// The item-choice dialog opens only for a matrix-parent
										// item, receiving the product series that
										// InsProductByBomID found.
										if(InsProductByBomID(ViewState["BomID"].ToString())==true)
										{
												if(strProduct!=null)
												{
														Session.Add("strProduct",strProduct);
												}
												JSUtil.OpenDialog(this,"chooseitem.dialog.aspx",480,350,"parent.frames[\"frame_below\"].rework_below");
										}
										else
										{
												JSUtil.Alert(this,"此物料不是矩阵的！");
										}
								}

						}

						//列表中添加一行：客户物料选择
						if(Request.Form["hiddenClientBomID"]!=null&&Request.Form["hiddenClientBomID"].ToString().Trim()=="true")
						{
								JSUtil.ExecuteStartup(this,"document.all.hiddenClientBomID.value=\"false\";");
								if(ViewState["BomID"]!=null && InspectBomID(ViewState["BomID"].ToString().Trim())==true && ViewState["strClientID"]!=null)
								{
										// The customer-item dialog receives a filter, as SQL text
										// with quoted values, naming this customer and item.
										string strTerm=" 客户编号= '"+ViewState["strClientID"].ToString()+"' and  物料编号= '"+ViewState["BomID"].ToString().Trim()+"'";
										Session.Add("strSelectTerm",strTerm);
										JSUtil.OpenDialog(this,"clientbom_choose.aspx",480,350,"parent.frames[\"frame_below\"].rework_below");
								}
						}

						//编辑时双击列表行																	               
						if(Session["EditRow"]!=null)
						{
								// On entering edit mode, the order's customer is looked up for the
								// customer-item checks, and then EditRow opens the selected row.
								Session.Remove("EditRow");
								//编辑时双击列表行
								if(ViewState["strSelectBelow"]!=null)
								{
										//根据销售订单号，求出相应的客户编号
										string strClientID=GetClientIDBySaleOrderID(ViewState["strSelectBelow"].ToString().Trim());
										if(strClientID!=null)
										{
												ViewState.Add("strClientID",strClientID);
										}
										EditRow();
								}
								return ;
						}

						//新增一行
						if(Session["AddRowByEdit"]!=null)
						{
								// Starting an add: defaults prepared by the top frame (rate,
								// discount, warehouse, customer, shipment limits) are moved from
								// Session into ViewState once, and AddRow then appends the entry
								// row. AddRowByEdit stays in ViewState so later postbacks redraw
								// that row through Update.
								Session.Remove("AddRowByEdit");
								ViewState.Add("AddRowByEdit","yes");
								if(Session["fCess"]!=null)
								{
										// The casts need the top frame to have stored rate and
										// discount as float.
										ViewState.Add("fCess",(float)Session["fCess"]);
										Session.Remove("fCess");
								}
								if(Session["fAgio"]!=null)
								{
										ViewState.Add("fAgio",(float)Session["fAgio"]);
										Session.Remove("fAgio");
								}
								//预出仓库
								if(Session["strStockID"]!=null)
								{
										ViewState.Add("strStockID",Session["strStockID"].ToString());	
										Session.Remove("strStockID");
								}
								//客户编号
								if(Session["strClientID"]!=null)
								{
										ViewState.Add("strClientID",Session["strClientID"].ToString());	
										Session.Remove("strClientID");
								}
								if(Session["UpperLimit"]!=null)
								{
										ViewState.Add("UpperLimit",Session["UpperLimit"].ToString());	
										Session.Remove("UpperLimit");
								}
								if(Session["LowerLimit"]!=null)
								{
										ViewState.Add("LowerLimit",Session["LowerLimit"].ToString());	
										Session.Remove("LowerLimit");
								}
								AddRow();
								return ;
						}

						//关闭子框架
						if(Session["Event"]!=null)
						{
								// Commands from the top frame: leave editing, leave adding, save
								// the edited row, or save the new row. The event is removed after
								// handling.
								if(Session["Event"].ToString()=="ShowAllByExit")
								{
										ViewState.Remove("iSelection");
										ViewState.Remove("BomID");
										ShowAll();
								}
								//退出新增后，重新显示datagrid
								else if(Session["Event"].ToString()=="ShowAllByExitAddRow")
								{
										ViewState.Remove("AddRowByEdit");
										ShowAll();
								}
								//保存编辑的一行
								else if(Session["Event"].ToString()=="strSaveEditRow"&&ViewState["strSelectBelow"]!=null)
								{
										// After a successful edit, ShowAll reloads the lines first
										// so UpdateTotPrice sums the stored values. Edit state is
										// then cleared and the top frame is told.
										if(SaveEditRow()!=-1)
										{
												//运用输入数据库更新ＤＡＴＡＧＲＩＤ
												ShowAll();
												//根据销售订单号更新销售订单总表
												UpdateTotPrice(ViewState["strSelectBelow"].ToString());
												ViewState.Remove("iSelection");
												ViewState.Remove("BomID");

												Session.Add("SaveEditRowSuccess","yes");
												JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].rework_top");
										}
								}
								//保存添加的一行
								else if(Session["Event"].ToString()=="strSaveAddRow")
								{
										// Saving a new row: iFlag is reset, and SaveRecord makes
										// AddRow check and store the entry row without appending
										// another.
										iFlag=0;
										ViewState.Add("SaveRecord","yes");
										//添加记录
										AddRow();
										//当输入数据类型非法时，直接返回，不起做用
										if(iFlag!=-1)
										{
												// Order matters here: insert, log while the new line
												// is still the last row, reload, then total.
												if(SaveAddRow()!=-1)
												{
														//增加记录项后记录记录日志
														AddRowLog();
														ShowAll();
														//根据销售订单号更新销售订单总表
														if(ViewState["strSelectBelow"]!=null)
														{
																UpdateTotPrice(ViewState["strSelectBelow"].ToString());
														}

														ViewState.Remove("AddRowByEdit");
														ViewState.Remove("SaveRecord");

														Session.Add("SaveAddRowSuccess","yes");
														JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].rework_top");
												}
										}
								}
								Session.Remove("Event");
								return ;
						}

						// A tax rate returned by the tax dialog becomes the current rate, and
						// strChooseCess makes the next redraw show it.
						if(Session["fCess"]!=null)
						{
								float fYn= (float)Session["fCess"];
								ViewState.Add("fCess",fYn);
								ViewState.Add("strChooseCess","yes");
								Session.Remove("fCess");
						}
						//编辑时更新正在编辑的一行
						UpdateByEdit();

						//新增
						//一旦新增一行,重新生成行表；
						if(ViewState["AddRowByEdit"]!=null)
						{
								// While adding, the entry row is redrawn on every remaining
								// postback.
								Update();
						}
				}

				/// <summary>
				/// One connection per page instance, built from the BrametraSqlConnectionString
				/// setting. Every helper closes and reopens it around its own command.
				/// </summary>
				protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
				/// <summary>
				/// Wires Init and Load before the base class raises Init, so rework_below_Init
				/// builds the columns during this request's Init.
				/// </summary>
				override protected void OnInit(EventArgs e)
				{
						//
						//		CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
						this.Init += new System.EventHandler(this.rework_below_Init);

				}

				/// <summary>
				/// Runs on Init of every request and adds the 23 bound columns in the order that
				/// fixes each textN index. Each column's header and DataField share one name, so
				/// ShowAll's aliases must match them. Columns are rebuilt before view state is
				/// restored, and multi-selection is off, so only one row is chosen at a time.
				/// </summary>
				private void rework_below_Init(object sender, System.EventArgs e)
				{
						BoundColumn myBoundColumn;
						// The order of this list defines the column indexes the rest of the page
						// relies on: 2 is the item number, 10 the quantity, 11 the pre-tax price,
						// 19 and 20 the two dates.
						string[] myDataFields = new string[23] {"行号", "库存", "物料编号", "客户物料编号", "物料名称", "物料规格", "预出仓库", "单位","定价", "折扣率", "数量", "不含税单价","不含税金额",  "税率", "产品配制", "原因码", "含税单价", "税额","价税合计", "预完工日", "预出货日", "状态","备注"};
						DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
						DataGridPro1.bAllowMultiSelection = false;
						for(int i=0;i<=myDataFields.GetUpperBound(0);i++)
						{
								myBoundColumn = new BoundColumn();
								myBoundColumn.HeaderText = myDataFields[i];
								myBoundColumn.DataField = myDataFields[i];
								DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
						}
				}

		}
}
