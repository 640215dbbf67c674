/*
 * Edits, inserts, deletes and renumbers the detail lines of one sales order, and keeps the order
 * header's 合计金额 in step with them. SaveEditRow reads the posted textN fields column by column and
 * builds an UPDATE for the selected line. SaveAddRow turns the last row of ViewState["dtOrder"]
 * into an INSERT. DeleteRecord removes a line by 物料编号 from both the database and that table, and
 * UpdateSaleOrderRowID then renumbers the remaining lines from the table and rewrites the total.
 * All of them share sqlConnection1: each closes it before opening and closes it again when done.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.SqlTypes; 
using System.Globalization;

namespace brametra.SalesOrder.Order
{
	public partial class create_below : System.Web.UI.Page
	{
        # region 保存修改的数据

		/// <summary>
		/// Validates the edited grid row from form fields named text0, text1, … (one per grid
		/// column index) and writes them as one UPDATE of the 销售订单_订单子表 line of the selected order.
		/// Returns 0 on success. Returns -1 when required ViewState is missing, when a check fails
		/// (after redrawing the grid through UpdateByEdit) or when the database call throws.
		/// </summary>
		private int SaveEditRow()
		{
			// fCess supplies the default tax rate and fAgio the default discount; iSelection says
			// which line to update.
			if(ViewState["iSelection"] == null || ViewState["fCess"] == null || ViewState["fAgio"] == null)
			{
				return -1;
			}

			bool bInspect = false;
			string strBomID = null;
			string strStockFlag = null;
			// Grid selection is zero-based while stored 行号 values start at 1, so selection 0
			// updates 行号 1.
			int iRow = Int32.Parse(ViewState["iSelection"].ToString().Trim()) + 1;
			// Default rate, replaced below if the row posts its own 税率, and used for 税额, 含税单价 and
			// 价税合计.
			float fCessRate = float.Parse(ViewState["fCess"].ToString());
			// Resets the shared class field so SET fragments from an earlier call are not carried
			// into this one.
			strFields = null;
			// One command collects the SET parameters here and the WHERE parameters later, so
			// every parameter name added to it must be distinct.
			SqlCommand dbCommand = new SqlCommand();

			//*********************检测数据正确性********************
			if(Request.Form["text2"] != null)
			{
				// Columns are matched by HeaderText in grid order, so later columns use values set
				// by earlier ones. 库存 sets strStockFlag before 物料编号 uses it; 物料编号 sets strBomID
				// for 客户物料编号, 单位 and 不含税单价; 税率 sets fCessRate for the tax columns. The first
				// failed check sets bInspect and breaks out of the loop.
				for(int i = 0;i < DataGridPro1.theDataGrid.Columns.Count;i++)
				{
					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行号")
					{
						continue;
					}

					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "库存")
					{
						// The 库存 choice opens the SET list: it is assigned rather than appended,
						// and every later fragment begins with a comma.
						if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim() == "S--库存")
						{
							strFields = " 库存= 'S'";
							strStockFlag = "S";
						}
						else if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim() == "N--非库存")
						{
							strFields = " 库存= 'N'";
							strStockFlag = "N";
						}
					}

					// Four checks run in turn, each with its own alert: an empty value,
					// InspectBomID rejecting it, InspectRepeatBomIDByEdit reporting a repeat, and
					// InsStockByBomID failing for the chosen strStockFlag.
					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料编号")
					{
						if(Request.Form[string.Format("text{0}",i.ToString())].ToString() == "")
						{
							JSUtil.Alert(this,"物料编号不允许为空！");
							bInspect = true;
							break;
						}
						else if(!InspectBomID(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的物料编号有误！");
							bInspect = true;
							break;
						}
						else if(InspectRepeatBomIDByEdit(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的物料编号重复！");
							bInspect = true;
							break;
						}
						else if(!InsStockByBomID(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim(),strStockFlag))
						{
							if(strStockFlag == "S")
							{
								JSUtil.Alert(this,"您输入的物料不是库存物料！");
							}
							else if(strStockFlag == "N")
							{
								JSUtil.Alert(this,"您输入的物料不是非库存物料！");
							}

							bInspect = true;
							break;
						}
						strFields += ", 物料编号= @BomID";
						dbCommand.Parameters.AddWithValue("@BomID",Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
						// Kept for the later 客户物料编号, 单位 and 不含税单价 columns; it stays null if this
						// column is absent.
						strBomID = Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
					}

					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "客户物料编号")
					{
						if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim() != "")
						{
							// The customer part number is checked against both the 物料编号 just
							// accepted and the customer id in ViewState["strClientID"].
							if(!InspectClientBomID(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim(),strBomID,ViewState["strClientID"].ToString()))
							{
								JSUtil.Alert(this," 您输入的客户物料编号有误！");
								bInspect = true;
								break;
							}

							strFields += ", 客户物料编号= @ClientBomID";
							dbCommand.Parameters.AddWithValue("@ClientBomID",Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
						}
						else
						{
							// An empty entry clears the stored customer part number rather than
							// leaving it unchanged.
							strFields += ", 客户物料编号=null ";
						}
					}

					//不检测物料名称,物料规格字段
					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料名称")
					{
						continue;
					}
					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料规格")
					{
						continue;
					}

					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "预出仓库")
					{
						if (Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim() != "")
						{
							// Only the text before the first '.' is kept and checked, so a posted
							// "code.description" option saves just the code.
							string[] strTemp = Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim().Split('.');
							if(!InspectDepot(strTemp[0]))
							{
								JSUtil.Alert(this,"您输入的预出仓库有误！");
								bInspect = true;
								break;
							}

							strFields += ", 预出仓库= @Depot";
							dbCommand.Parameters.AddWithValue("@Depot",strTemp[0]);
						}
						else
						{
							strFields += ", 预出仓库=null ";
						}
					}

					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "单位")
					{
						// A unit held in ViewState["strUnit"] takes precedence; otherwise the unit
						// is looked up from strBomID, and a null lookup result is stored as an
						// empty string.
						if(ViewState["strUnit"] != null)
						{
							strFields += ", 销售单位= @Unit";
							dbCommand.Parameters.AddWithValue("@Unit",ViewState["strUnit"].ToString());
						}
						else
						{
							strFields += ", 销售单位= @Unit";
							dbCommand.Parameters.AddWithValue("@Unit",(object)GetBomNameByBomID(strBomID,"Unit") ?? "");
						}
					}

					//不检测定价字段
					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "定价")
					{
						continue;
					}

					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "数量")
					{
						if(Request.Form[string.Format("text{0}",i.ToString())].ToString() == "")
						{
							JSUtil.Alert(this,"数量不允许为空！");
							bInspect = true;
							break;
						}
						else if(!InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的数量有误！");
							bInspect = true;
							break;
						}

						strFields += ", 数量= @Quantity";
						// Parsed as decimal with NumberStyles.Float, which accepts a sign, a
						// decimal point and an exponent.
						dbCommand.Parameters.AddWithValue("@Quantity",decimal.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim(),NumberStyles.Float));
					}

					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "不含税单价")
					{
						if(Request.Form[string.Format("text{0}",i.ToString())].ToString() == "")
						{
							JSUtil.Alert(this,"不含税单价不能为空！");
							bInspect = true;
							break;
						}
						else if(!InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的不含税单价有误！");
							bInspect = true;
							break;
						}
						#region 检测物料的不含税单价不能小于物料的最低售价
						// An empty or missing minimum price counts as 0. For example, a price of
						// 9.5 against a MinPrice of "10" is refused, while 10 passes.
						string strMinPrice=GetBomNameByBomID(strBomID,"MinPrice");
						if(float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString()) < (strMinPrice==null||strMinPrice==""?0:float.Parse(strMinPrice)))
						{
							JSUtil.Alert(this,"物料的不含税单价不能小于其最低售价！");
							bInspect = true;
							break;
						}
						#endregion
						strFields += ", 单价= @Price";
						dbCommand.Parameters.AddWithValue("@Price",decimal.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim(),NumberStyles.Float));
					}

					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "不含税金额")
					{
						// Multiplies the values posted for the two columns just before this one
						// and writes the product into the SQL text. For example, 4 and 2.5 give
						// 金额= 10.
						float fn1 = float.Parse(Request.Form[string.Format("text{0}",(i - 2).ToString())].ToString().Trim());
						float fn2 =	float.Parse(Request.Form[string.Format("text{0}",(i - 1).ToString())].ToString().Trim());
						strFields += string.Format(", 金额= {0}",(fn1 * fn2));
					}

					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税率")
					{
						// A completely empty field keeps the ViewState rate and writes no 税率. A
						// field holding only spaces passes this test but fails the trimmed test
						// below and raises the empty-rate alert.
						if (Request.Form[string.Format("text{0}",i.ToString())].ToString() != "")
						{
							if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim() == "")
							{
								JSUtil.Alert(this,"税率不允许为空！");
								bInspect = true;
								break;
							}
							else if(!InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
							{
								JSUtil.Alert(this," 您输入的税率有误！");
								bInspect = true;
								break;
							}
							else if(!InspectCess(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
							{
								JSUtil.Alert(this," 您输入的税率有误！");
								bInspect = true;
								break;
							}

							float fTemp = float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
							strFields +=  string.Format(", 税率= {0}",fTemp);
							// The tax columns that follow use this posted rate instead of the
							// ViewState default.
							fCessRate = fTemp;
						}
					}

					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "产品配制")
					{
						if(Request.Form[string.Format("text{0}",i.ToString())].ToString() != "")
						{
							// The check reads the fixed field text2. When InsProductByBomID
							// returns false, a non-empty configuration adds no fragment, so the
							// stored value stays as it was.
							if(InsProductByBomID(Request.Form["text2"].ToString().Trim()))
							{
								strFields += ", 产品配制= @Config";
								dbCommand.Parameters.AddWithValue("@Config",Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
							}
						}
						else
						{
							strFields += ", 产品配制=null ";
						}
					}

					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "原因码")
					{
						if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim() != "")
						{
							if(!InspectReasonCode(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
							{
								JSUtil.Alert(this,"您输入的原因码有误！");
								bInspect = true;
								break;
							}

							strFields += ", 原因码= @ReasonCode";
							dbCommand.Parameters.AddWithValue("@ReasonCode",Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
						}
						else
						{
							strFields += ", 原因码=null ";
						}
					}

					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣率")
					{
						if (Request.Form[string.Format("text{0}",i.ToString())].ToString() != "")
						{
							if(!InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
							{
								JSUtil.Alert(this,"您输入的折扣率有误！");
								bInspect = true;
								break;
							}
							// A discount above 100 is refused: 120 alerts, while 100 is accepted.
							// An empty entry falls back to ViewState["fAgio"], which must hold a
							// boxed float for the cast to succeed.
							float fTemp = 100;
							float fRightRate = float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
							if(fRightRate > fTemp)
							{
								JSUtil.Alert(this,"您输入的折扣率有误！");
								bInspect = true;
								break;
							}
							
							strFields += ", 折扣率= " + float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString());
						}
						else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣率")
						{
							strFields += ", 折扣率= " + (float)ViewState["fAgio"];
						}
					}

					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税额")
					{
						// 税额 is text10 × text11 × rate/100, read from fixed form fields rather
						// than by column lookup. For example, 4 × 2.5 at rate 17 gives 1.7.
						strFields += ", 税额= " + (float.Parse(Request.Form["text10"].ToString())*
							float.Parse(Request.Form["text11"].ToString())*(fCessRate/100));
					}

					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "含税单价")
					{
						// At rate 17 the multiplier is 1.17, so a price of 2.5 in text11 gives
						// 含税单价= 2.925.
						float fPriceTemp = 1+(fCessRate/100);
						float fPriceTemp1 = float.Parse(Request.Form["text11"].ToString().Trim())*fPriceTemp;
						strFields += ", 含税单价= " + fPriceTemp1;
					}

					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "价税合计")
					{
						// Price × quantity × (1 + rate/100). For example, 2.5 × 4 × 1.17 = 11.7.
						float fPriceTemp = 1+(fCessRate/100);
						float fPriceTemp1 = float.Parse(Request.Form["text11"].ToString().Trim())*
											float.Parse(Request.Form["text10"].ToString())*fPriceTemp;
						strFields += ", 价税合计= " + fPriceTemp1;
					}

					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "预完工日")
					{
						if (Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim() != "")
						{
							strFields += ", 预完工日= @FinishDate";
							dbCommand.Parameters.AddWithValue("@FinishDate",Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
						}
					}

					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "预出货日")
					{
						// The preceding column is taken as the finish date. An empty finish date
						// becomes DateTime.MinValue, so any ship date passes the comparison.
						DateTime dtTemp = Request.Form[string.Format("text{0}",(i - 1).ToString())].ToString().Trim() == "" ? DateTime.MinValue : Convert.ToDateTime(Request.Form[string.Format("text{0}",(i - 1).ToString())].ToString().Trim());
						DateTime dtTemp1 = Convert.ToDateTime(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
						if(dtTemp > dtTemp1)
						{
							JSUtil.Alert(this,"预出货日不能小于预完工日！");
							bInspect = true;
							break;
						}
						
						// 预出货日 and 预发日期 both receive the same @ShipDate value.
						strFields += ", 预出货日= @ShipDate, 预发日期= @ShipDate";
						dbCommand.Parameters.AddWithValue("@ShipDate",Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
					}

					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "状态")
					{
						// Every saved edit resets the line's 状态 to 'NA', whatever it was.
						strFields += ", 状态='NA' ";
					}

					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "备注")
					{
						// An empty 备注 leaves the stored remark unchanged, unlike 客户物料编号, 预出仓库 and
						// 原因码, which are set to null.
						if (Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim() != "")
						{
							strFields += ", 备注= @Remark";
							dbCommand.Parameters.AddWithValue("@Remark",Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
						}
					}
				}
			}

			// On a failed check nothing is written; the grid is redrawn before -1 is returned.
			if(bInspect)
			{
				//更新dataGrid
				this.UpdateByEdit();
				return -1;
			}

			//************************保存数据**************************
			dbCommand.Connection = sqlConnection1;

			//更新修改次数
			strFields += ", 修改次数=修改次数+1";

			//执行sql修改操作
			sqlConnection1.Close();
			// Closing first lets Open succeed even when an earlier path left the shared connection
			// open.
			sqlConnection1.Open();
			// The pair 销售订单号 and 行号 selects exactly one line; the order id comes from
			// ViewState["strSelectBelow"].
			dbCommand.CommandText = string.Format("update  销售订单_订单子表  set {0}   where   销售订单号=@SaleOrderID  and   行号=@RowID",strFields);
			dbCommand.Parameters.AddWithValue("@SaleOrderID",ViewState["strSelectBelow"].ToString());
			dbCommand.Parameters.AddWithValue("@RowID",iRow);

			//将sql命令的执行结果写入日志表
			try
			{
				dbCommand.ExecuteNonQuery();
				// The log entry is written only after the update succeeds. An exception from the
				// logging call also lands in the catch below.
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,272,null,"修改销售订单记录项成功！");
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection1.Close();
				return -1;
			}

			sqlConnection1.Close();	
			return 0;
		}
		# endregion

		# region 保存增加的数据

		private int SaveAddRow()
		{
			if(ViewState["dtOrder"] == null || ViewState["strSelectBelow"] == null || ViewState["strClientID"] == null)
			{
				return -1;
			}

			DataTable dt = (DataTable)ViewState["dtOrder"];
			// The new line is taken to be the last row of the table.
			int iLastRow = dt.Rows.Count - 1;

			//首先建立插入数据的字符串
			string strFields = null;
			string strValues = null;

			strFields = "销售订单号";
			strValues = "'" + ViewState["strSelectBelow"].ToString() + "'";

			//获得当前日期
			string dtCurDate = System.DateTime.Today.ToShortDateString();

			//创建日期
			strFields += ",创建日期";
			// Today's date is written in the server's short date format.
			strValues += ",'" + dtCurDate + "'";

			//创建人
			strFields += ",创建人";
			strValues += ",'" + Session["uid"].ToString().Trim() + "'";

			//候客户编号
			strFields += ",客户编号";
			strValues += ",'" + ViewState["strClientID"].ToString().Trim() + "'";

			//检测上限下限是否有值
			if(ViewState["UpperLimit"] != null)
			{

				strFields += ",允出上限";
               // The allowance limits are appended without quotes, so they are expected to be
               // numeric text.
               strValues +=   "," + ViewState["UpperLimit"].ToString();
			}

			if(ViewState["LowerLimit"] != null)
			{
				strFields += ",允出下限";
				strValues += "," + ViewState["LowerLimit"].ToString();
			}

			//新建sql语句，来插入数据
			SqlCommand dbCommand = new SqlCommand();

			// Each non-empty cell is mapped by its column Caption. Most captions are used directly
			// as column names, but 单位 goes to 销售单位, 不含税单价 to 单价 and 不含税金额 to 金额, and 物料名称, 定价 and
			// 物料规格 are skipped.
			for(int i = 0;i < dt.Columns.Count;i++)
			{
				if(dt.Rows[iLastRow][i].ToString() != "")
				{
					if(dt.Columns[i].Caption.ToString() == "库存")
					{
						strFields += ",库存";
						// Stock values in the table take the form "S.库存" / "N.非库存", not the
						// "S--库存" form that SaveEditRow reads from the form.
						if(dt.Rows[iLastRow][i].ToString().Trim() == "S.库存")
						{
							strValues += ",'S'";
						}
						else if(dt.Rows[iLastRow][i].ToString().Trim() == "N.非库存")
						{
							strValues += ",'N'";
						}
					}
					else if(dt.Columns[i].Caption.ToString() == "物料编号")
					{
						strFields += ",物料编号";
						strValues += ",@c" + i.ToString();
						dbCommand.Parameters.AddWithValue("@c" + i.ToString(),dt.Rows[iLastRow][i].ToString());
					}
						//客户物料编号
					else if(dt.Columns[i].Caption.ToString() == "客户物料编号")
					{
						strFields += ",客户物料编号";
						strValues += ",@c" + i.ToString();
						dbCommand.Parameters.AddWithValue("@c" + i.ToString(),dt.Rows[iLastRow][i].ToString());
					}
						//不检测物料名称,定价,物料规格
					else if(dt.Columns[i].Caption.ToString() == "物料名称")
					{
						continue;
					}
					else if(dt.Columns[i].Caption.ToString() == "定价")
					{
						continue;
					}
					else if(dt.Columns[i].Caption.ToString() == "物料规格")
					{
						continue;
					}
					else if(dt.Columns[i].Caption.ToString() == "预出仓库")
					{
						// Keeps only the code before the first '.', as SaveEditRow does.
						string[] strTemp = dt.Rows[iLastRow][i].ToString().Trim().Split('.');
						strFields += ",预出仓库";
						strValues += ",@c" + i.ToString();
						dbCommand.Parameters.AddWithValue("@c" + i.ToString(),strTemp[0]);
					}
						//销售单位
					else if(dt.Columns[i].Caption.ToString() == "单位")
					{
						strFields += ",销售单位";
						strValues += ",@c" + i.ToString();
						dbCommand.Parameters.AddWithValue("@c" + i.ToString(),dt.Rows[iLastRow][i].ToString());
					}
					else if(dt.Columns[i].Caption.ToString() == "产品配制")
					{
						strFields += ",产品配制";
						strValues += ",@c" + i.ToString();
						dbCommand.Parameters.AddWithValue("@c" + i.ToString(),dt.Rows[iLastRow][i].ToString().Trim());
					}
					else if(dt.Columns[i].Caption.ToString() == "原因码")
					{
						strFields += ",原因码";
						strValues += ",@c" + i.ToString();
						dbCommand.Parameters.AddWithValue("@c" + i.ToString(),dt.Rows[iLastRow][i].ToString().Trim());
					}
					else if(dt.Columns[i].Caption.ToString() == "预出货日")
					{
						strFields += ",预出货日,预发日期";
						// One parameter fills both 预出货日 and 预发日期.
						strValues += ",@c" + i.ToString() + ",@c" + i.ToString();
						dbCommand.Parameters.AddWithValue("@c" + i.ToString(),dt.Rows[iLastRow][i].ToString().Trim());
					}
					else if(dt.Columns[i].Caption.ToString() == "预完工日")
					{
						strFields += ",预完工日";
						strValues += ",@c" + i.ToString();
						dbCommand.Parameters.AddWithValue("@c" + i.ToString(),dt.Rows[iLastRow][i].ToString().Trim());
					}
					else if(dt.Columns[i].Caption.ToString() == "状态")
					{
						strFields += ",状态";
						// New lines always start in 状态 'NA', whatever the cell held.
						strValues += ",'NA'";
					}
					else if(dt.Columns[i].Caption.ToString() == "备注")
					{
						strFields += ",备注";
						strValues += ",@c" + i.ToString();
						dbCommand.Parameters.AddWithValue("@c" + i.ToString(),dt.Rows[iLastRow][i].ToString().Trim());
					}
					else if(dt.Columns[i].Caption.ToString() == "不含税单价")
					{
						strFields += ",单价";
						strValues += ",@c" + i.ToString();
						dbCommand.Parameters.AddWithValue("@c" + i.ToString(),decimal.Parse(dt.Rows[iLastRow][i].ToString().Trim(),NumberStyles.Float));
					}
					else if(dt.Columns[i].Caption.ToString() == "不含税金额")
					{
						strFields += ",金额";
						strValues += ",@c" + i.ToString();
						dbCommand.Parameters.AddWithValue("@c" + i.ToString(),decimal.Parse(dt.Rows[iLastRow][i].ToString().Trim(),NumberStyles.Float));
					}
					else
					{
						// Any other caption is used directly as a column name, and its value must
						// parse as a decimal, so a non-numeric column needs its own branch above.
						strFields += "," + dt.Columns[i].Caption.ToString();
						strValues += ",@c" + i.ToString();
						dbCommand.Parameters.AddWithValue("@c" + i.ToString(),decimal.Parse(dt.Rows[iLastRow][i].ToString().Trim(),NumberStyles.Float));
					}
				}
			}

			dbCommand.Connection = sqlConnection1;

			//关闭连接
			//打开数据连接
			sqlConnection1.Close();
			sqlConnection1.Open();

			//执行sql插入操作
			dbCommand.CommandText = string.Format(" insert into  销售订单_订单子表({0}) values({1})",strFields,strValues);

			try
			{
				dbCommand.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection1.Close();
				return -1;
			}

			//*****************更新不含税合价字段****************** 
			//计算单据的不含税合价
			float fTotPrice = 0;
			// Sums 不含税金额 over all rows and skips empty cells. For example, 10, an empty cell and
			// 2.5 give 12.5, which is formatted into the SQL text.
			for(int i = 0;i < dt.Rows.Count;i++)
			{
				if(dt.Rows[i]["不含税金额"].ToString().Trim() != "")
				{
                    fTotPrice += float.Parse(dt.Rows[i]["不含税金额"].ToString().Trim());
				}
			}

			//执行sql修改操作
			dbCommand.CommandText = string.Format("update  销售订单_订单主表   set   合计金额={0}   where   销售订单号=@SaleOrderID",fTotPrice);
			// The command still carries the INSERT's @c parameters; @SaleOrderID is added
			// alongside them.
			dbCommand.Parameters.AddWithValue("@SaleOrderID",ViewState["strSelectBelow"].ToString());

			try
			{
				dbCommand.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection1.Close();
				return -1;
			}

			//关闭数据连接
			sqlConnection1.Close();	

			return 0;
		}
		# endregion

		/// <summary>
		/// Recomputes 合计金额 from the 不含税金额 cells of ViewState["dtOrder"], the same sum used after an
		/// insert and a renumber, and writes it to the header of strSaleOrderID. A null id is sent
		/// as DBNull, which matches no row under SQL equality. A database error is shown as an
		/// alert and otherwise ends the method.
		/// </summary>
		private void UpdateTotPrice(string strSaleOrderID)
		{
			//建立sql命令
			SqlCommand dbCommand = new SqlCommand();
			dbCommand.Connection = sqlConnection1;

			//datatable中当前记录
			DataTable dt = (DataTable)ViewState["dtOrder"];

			//计算单据的不含税合价
			float fTotPrice = 0;
			for(int i = 0;i < dt.Rows.Count;i++)
			{
				if(dt.Rows[i]["不含税金额"].ToString().Trim() != "")
				{
					fTotPrice += float.Parse(dt.Rows[i]["不含税金额"].ToString().Trim());
				}
			}
			
			sqlConnection1.Close();
			//打开数据连接
			sqlConnection1.Open();
			//执行sql的更新操作
			dbCommand.CommandText = string.Format("update  销售订单_订单主表   set   合计金额={0}   where   销售订单号=@SaleOrderID",fTotPrice);
			dbCommand.Parameters.AddWithValue("@SaleOrderID",(object)strSaleOrderID ?? DBNull.Value);

			try
			{
				dbCommand.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection1.Close();
				return;
			}

			sqlConnection1.Close();
		}

		# region 删除记录
		/// <summary>
		/// Deletes every line of the selected order whose 物料编号 equals strBomID and logs the
		/// deletion. It then removes the first matching row from ViewState["dtOrder"] and stores
		/// the table back. Returns -1 if no order is selected or the delete throws; 行号 values are
		/// left as they were.
		/// </summary>
		private int DeleteRecord(string strBomID)
		{
			string strSaleOrderID = null;

			if(ViewState["strSelectBelow"] == null)
			{
				return -1;
			}
			strSaleOrderID = ViewState["strSelectBelow"].ToString();

			//建立sql命令
			SqlCommand dbCommand = new SqlCommand();
			dbCommand.Connection = sqlConnection1;

			//执行sql的删除操作
			sqlConnection1.Close();
			//打开数据连接
			sqlConnection1.Open();
			dbCommand.CommandText = "delete   销售订单_订单子表   where   物料编号=@BomID  and   销售订单号=@SaleOrderID";
			dbCommand.Parameters.AddWithValue("@BomID",(object)strBomID ?? DBNull.Value);
			dbCommand.Parameters.AddWithValue("@SaleOrderID",strSaleOrderID);

			try
			{
				dbCommand.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,272,null,"销售订单记录项删除成功！");
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection1.Close();
				return -1;
			}

			sqlConnection1.Close();

			//*****************修改datatable*************
			DataTable dtTemp = (DataTable)ViewState["dtOrder"];
			for(int i = 0;i < dtTemp.Rows.Count;i++)
			{
				// Only the first matching row is removed, and the loop stops there, since RemoveAt
				// shifts the indexes that follow.
				if(dtTemp.Rows[i]["物料编号"].ToString().Trim().CompareTo(strBomID) == 0)
				{
					dtTemp.Rows.RemoveAt(i);
					ViewState.Add("dtOrder",dtTemp);
					break;
				}
			}

			return 0;
		}
		# endregion

		# region 更新销售订单行号
		private void UpdateSaleOrderRowID()
		{
			if(ViewState["dtOrder"] == null ||  ViewState["strSelectBelow"] == null)
			{
				return;
			}
		
			//建立sql命令
			SqlCommand dbCommand = new SqlCommand();
			dbCommand.Connection = sqlConnection1;

			//datatable中当前记录
			DataTable dt = (DataTable)ViewState["dtOrder"];
			string strSaleOrderID = ViewState["strSelectBelow"].ToString();

			//更新销售订单订单子表相关项的记录行号
			int iRowID = 1;
			

			sqlConnection1.Close();
			//打开数据连接
			sqlConnection1.Open();
			for(int i = 0;i < dt.Rows.Count;i ++)
			{
				//执行sql的更新操作
				dbCommand.CommandText = " update  销售订单_订单子表  set   行号=@RowID   where  物料编号=@BomID and  销售订单号=@SaleOrderID";
				// The same command is reused on every pass, so its parameters are cleared first;
				// otherwise the names would be declared twice.
				dbCommand.Parameters.Clear();
				dbCommand.Parameters.AddWithValue("@RowID",iRowID);
				dbCommand.Parameters.AddWithValue("@BomID",dt.Rows[i]["物料编号"].ToString());
				dbCommand.Parameters.AddWithValue("@SaleOrderID",strSaleOrderID);
				
				try
				{
					dbCommand.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"更新数据库出错，请重新再试！" + ex.Message);
					sqlConnection1.Close();
					return;
				}

				iRowID++;
			}

			//更新销售订单主表相关项的合计金额
			//计算单据的不含税合价
			float fTotPrice = 0;
			for(int i = 0;i < dt.Rows.Count;i++)
			{
				if(dt.Rows[i]["不含税金额"].ToString().Trim() != "")
				{
					fTotPrice += float.Parse(dt.Rows[i]["不含税金额"].ToString().Trim());
				}
			}

			//修改主表相关字段
			dbCommand.CommandText = string.Format("update  销售订单_订单主表   set   合计金额={0}   where   销售订单号=@SaleOrderID",fTotPrice);
			// Clearing drops the last @RowID and @BomID, which this statement does not use.
			dbCommand.Parameters.Clear();
			dbCommand.Parameters.AddWithValue("@SaleOrderID",strSaleOrderID);

			try
			{
				dbCommand.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection1.Close();
				return;
			}

			sqlConnection1.Close();
		}
		# endregion

		# region 表格内容绑定事件

		/// <summary>
		/// Only plain item rows are touched; alternating, header and footer rows are not. A blue
		/// colour is inserted into every style=" attribute in cells 2, 10 and 11. Cells 10 and 11
		/// are lower-cased first, so their whole text, including an upper-case STYLE, ends up in
		/// lower case before matching.
		/// </summary>
		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
		    if(e.Item.ItemType == ListItemType.Item)
			{
				e.Item.Cells[2].Text = e.Item.Cells[2].Text.Replace("style=\""," style=\" COLOR: blue; ");
				e.Item.Cells[10].Text = e.Item.Cells[10].Text.ToLower().Replace("style=\""," style=\" COLOR: blue; ");
				e.Item.Cells[11].Text = e.Item.Cells[11].Text.ToLower().Replace("style=\""," style=\" COLOR: blue; ");
			}
		}
		# endregion

		# region 数据表格中的选择处理
		/// <summary>
		/// A value of -1 means no row was clicked and nothing happens. Otherwise the text of cell 2
		/// of the clicked row goes into ViewState["strDataGridSelection"], Session["strSelectRow"]
		/// is flagged, and the top frame's create_top form is submitted.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			int iSelection = iMouseClickedRowIndex;
			string strSaleOrderID = null;

			if (iSelection != -1)
			{
				//取得物料编号
				strSaleOrderID = ((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[2].Text.ToString().Trim();
				ViewState.Add("strDataGridSelection",strSaleOrderID);
				Session.Add("strSelectRow","yes");
				
				//刷新父窗口
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].create_top");
			}
		}
		# endregion

	}
}
