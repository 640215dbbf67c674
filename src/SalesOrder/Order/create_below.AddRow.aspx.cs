/*
 * AddRow validates the values the browser posted for the last row of an order grid, writes them
 * into the order table kept in ViewState, then appends a blank row and fills that row's cells with
 * hand-built HTML inputs. The inputs are named text{column index}, so on the next post the first
 * loop reads column k from the form field textk. Several lookups and defaults come from ViewState
 * keys that must already be set: dtOrder, BomID, fCess, fAgio, strStockID and strClientID. If any
 * check fails, the method shows an alert through JSUtil.Alert, calls Update, sets iFlag to -1 and
 * returns without adding a row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls ;
using System.Data.OleDb ;
using DataTransformService ;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// create_below 的摘要说明。
	/// </summary>
	public partial class create_below : System.Web.UI.Page
	{
		/// <summary>
		/// 增加行
		/// </summary>
		private void AddRow()
		{
			// Any stored grid selection is dropped before the row is processed.
			if(ViewState["strDataGridSelection"] != null)
			{
				ViewState.Remove("strDataGridSelection");
			}
		
			// strBomID is set only after the 物料编号 column passes every check. The later columns
			// 客户物料编号, 物料名称, 物料规格 and 单位 read it, so they get null if that column comes after them
			// in grid order.
			string strBomID = null;
			// blnIsOK turns true when a check fails, and that stops the column loop.
			bool blnIsOK = false;
			// The 库存 column sets this to "S" or "N", and the 物料编号 check reads it, so 库存 must come
			// earlier in the grid. It stays null if neither option text matched.
			string strStockType = null;
			
			// ViewState["dtOrder"] must already hold the order table.
			DataTable  theData  =  (DataTable)ViewState["dtOrder"];
			// The row being edited is always the last one, at index i - 1.
			int i = theData.Rows.Count;			// 表的行数
			
			string[] strDepotID;
			float fNotCessPrice, fItemNo, fInstancePrice, fCessRate, fAgio, fExtendPrice, fTaxExt, fBillSum, fCessMate;
			DateTime dtPreFinishDate, dtPreShipmentDate;
			DataRow theNewRow;
			int iLine, j;

			// Posted values are processed only when the table has rows and the form carries a
			// field named text2.
			if((i != 0) && (Request.Form["text2"] != null))
			{
				// The loop dispatches on each column's header text. The posted value for column k
				// is in the form field named "text" + k.
				for(int k = 0; k < DataGridPro1.theDataGrid.Columns.Count; k++)	// 结合表格的所有列
				{
					if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "行号")	// 行号
					{
						// Row numbers are 1-based and equal the row count. For example, the third
						// row gets 3.
						theData.Rows[i - 1]["行号"] = i;
					}
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "库存")	// 库存/非库存
					{
						// These option texts must match the ones rendered into the select below,
						// or neither branch runs and strStockType stays null.
						if(Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim() == "S--库存")
						{
							theData.Rows[i - 1]["库存"] = "S.库存";
							strStockType = "S";
						}
						else if(Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim() == "N--非库存")
						{
							theData.Rows[i - 1]["库存"] = "N.非库存";
							strStockType = "N";
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "物料编号") // 物料编号
					{
						// The check is made on the untrimmed value, so a value of only spaces
						// passes this test and goes on to InspectBomID.
						if(Request.Form[string.Format("text{0}", k.ToString())].ToString() == "")
						{
							JSUtil.Alert(this, "物料编号不允许为空！");
							blnIsOK = true;
							break;
						}

						if(InspectBomID(Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim()) == false)
						{
							JSUtil.Alert(this, "您输入的物料编号有误！");
							blnIsOK = true;
							break;
						}
						// The duplicate check is skipped for the first row, since there is nothing
						// to compare it against.
						if(i != 1)
						{
							if(InspectRepeatBomID(Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim()) == true)
							{
								JSUtil.Alert(this, "您输入的物料编号重复！");
								blnIsOK = true;
								break;
							}
						}
						// 检验是否为库存品
						if(InsStockByBomID(Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim(), strStockType) == false)
						{
							if(strStockType == "S")
							{
								JSUtil.Alert(this, "您输入的物料不是库存物料！");
							}
							else if(strStockType == "N")
							{
								JSUtil.Alert(this, "您输入的物料不是非库存物料！");
							}
							blnIsOK = true;
							break;
						}
						// This is reached only after every check above has passed.
						strBomID = Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim();
					}
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "客户物料编号")	// 客户物料编号
					{
						// An empty customer code is skipped, and the cell keeps its old value.
						if((Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim() != ""))
						{
							// The customer code is checked against the material code accepted
							// earlier and the client held in ViewState["strClientID"].
							if(InspectClientBomID(Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim(), strBomID, ViewState["strClientID"].ToString()) == false)
							{
								JSUtil.Alert(this, "您输入的客户物料编号有误！");
								blnIsOK = true;
								break;
							}
							theData.Rows[i - 1]["客户物料编号"] = Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim();
						}
					}	
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "物料名称")	// 物料名称
					{
						// The name and the spec both come from the same lookup keyed by strBomID.
						theData.Rows[i - 1]["物料名称"] = GetBomNameByBomID(strBomID, "BomName");
					}
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "物料规格")	// 物料规格
					{
						theData.Rows[i - 1]["物料规格"] = GetBomNameByBomID(strBomID, "BomSpec");
					}
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "预出仓库")	// 预出仓库
					{
						if(Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim() != "")
						{
							// Only the part before the first dot is checked, but the whole text is
							// stored. For example, "01.Main" checks "01" and stores "01.Main".
							strDepotID = Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim().Split(new Char[] {'.'});
							if(InspectDepot(strDepotID[0]) == false)
							{
								JSUtil.Alert(this, "您输入的预出仓库有误！");
								blnIsOK = true;
								break;
							}
							theData.Rows[i - 1]["预出仓库"] = Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim();
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "单位")	// 单位
					{
						// A unit held in ViewState["strUnit"] takes priority over the lookup. It
						// is removed after the loop, so it applies to one row only.
						if(ViewState["strUnit"] != null)
						{
							theData.Rows[i - 1]["单位"] = ViewState["strUnit"].ToString();
						}
						else
						{
							theData.Rows[i - 1]["单位"] = GetBomNameByBomID(strBomID, "Unit");
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "定价")	// 定价
					{
						// The list price is looked up by ViewState["BomID"], not strBomID. That
						// key is removed once a row is added, so it must be set again before the
						// next call.
						theData.Rows[i - 1]["定价"] = GetBomNameByBomID(ViewState["BomID"].ToString(), "Price");
					}
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "数量")	// 数量
					{
						// An empty quantity is rejected here, and InspectData then checks the
						// trimmed text.
						if(Request.Form[string.Format("text{0}", k.ToString())].ToString() == "")
						{
							JSUtil.Alert(this, "数量不允许为空！");
							blnIsOK = true;
							break;
						}
						if(InspectData(Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim()) == false)
						{
							JSUtil.Alert(this, "您输入的数量有误！");
							blnIsOK = true;
							break;
						}
						theData.Rows[i - 1]["数量"] = Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim();
					}
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "不含税单价")	// 不含税单价
					{
						if(Request.Form[string.Format("text{0}", k.ToString())].ToString() == "")
						{
							JSUtil.Alert(this, "不含税单价不能为空！");
							blnIsOK = true;
							break;
						}
						if(InspectData(Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim()) == false)
						{
							JSUtil.Alert(this, "您输入的不含税单价有误！");
							blnIsOK = true;
							break;
						}
						// 检验不含税单价是否小于最低售价
						if(float.Parse(Request.Form[string.Format("text{0}", k.ToString())].ToString()) < float.Parse(GetBomNameByBomID(ViewState["BomID"].ToString(), "MinPrice")))
						{
							JSUtil.Alert(this, "物料的不含税单价不能小于其最低售价！");
							blnIsOK = true;
							break;
						}

						theData.Rows[i - 1]["不含税单价"] = Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim();
					}
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "不含税金额")	// 不含税金额
					{
						// This depends on column order: quantity must sit two columns before this
						// one, and unit price one column before. For example, 5 and 12.5 give
						// 62.5.
						fItemNo = float.Parse(Request.Form[string.Format("text{0}", k - 2)].ToString().Trim());
						fNotCessPrice = float.Parse(Request.Form[string.Format("text{0}", k - 1)].ToString().Trim());
						theData.Rows[i - 1]["不含税金额"] = fItemNo * fNotCessPrice;
					}
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "税率" && Request.Form[string.Format("text{0}", k.ToString())].ToString() != "")		// 税率
					{
						if(Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim() == "")
						{
							JSUtil.Alert(this, "税率不允许为空！");
							blnIsOK = true;
							break;
						}	
						if(InspectData(Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim()) == false)
						{
							JSUtil.Alert(this, "您输入的税率有误！");
							blnIsOK = true;
							break;
						}
						// 检验税率的范围
						if(InspectCess(Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim()) == false)
						{
							JSUtil.Alert(this, "您输入的税率有误！");
							blnIsOK = true;
							break;
						}	
						fCessRate = float.Parse(Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim());
						theData.Rows[i - 1]["税率"] = fCessRate;
					}
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "产品配制" && Request.Form[string.Format("text{0}", k.ToString())].ToString() != "")     // 产品配制
					{
						// The product configuration is stored only when InsProductByBomID accepts
						// the value of field text2, which is read directly rather than through
						// strBomID.
						if(InsProductByBomID(Request.Form["text2"].ToString().Trim()) == true)
						{
							theData.Rows[i - 1]["产品配制"] = Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim();
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "原因码" && Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim() != "")  // 原因码
					{
						if(InspectReasonCode(Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim()) == false)
						{
							JSUtil.Alert(this, "您输入的原因码有误！");
							blnIsOK = true;
							break;
						}
						theData.Rows[i - 1]["原因码"] = Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim();
					}
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "折扣率" && Request.Form[string.Format("text{0}", k.ToString())].ToString() != "")		// 折扣率
					{
						if(InspectData(Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim()) == false)
						{
							JSUtil.Alert(this, "您输入的折扣率有误！");
							blnIsOK = true;
							break;
						}	
						// 检验折扣率是否超过100
						fCessMate = 100;
						fBillSum = float.Parse(Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim());
						if(fBillSum > fCessMate)
						{
							JSUtil.Alert(this, "您输入的折扣率有误！");
							blnIsOK = true;
							break;
						}
						theData.Rows[i - 1]["折扣率"] = float.Parse(Request.Form[string.Format("text{0}", k.ToString())].ToString());
					}
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "折扣率")		// 折扣率
					{
						theData.Rows[i - 1]["折扣率"] = (float)ViewState["fAgio"];
					}
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "税额")			// 税额
					{
						// Tax uses the fixed fields text10 and text11 and ViewState["fCess"], not
						// the rate posted in this row. For example, 10 × 8 × 17 / 100 = 13.6.
						theData.Rows[i - 1]["税额"] = float.Parse(Request.Form["text10"].ToString()) * float.Parse(Request.Form["text11"].ToString()) * (float.Parse(ViewState["fCess"].ToString()) / 100f);
					}
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "含税单价")		// 含税单价
					{
						// The direct cast requires ViewState["fCess"] to hold a float. For
						// example, 17 gives 1.17, so a text11 value of 8 yields 9.36.
						fTaxExt = 1 + (float)ViewState["fCess"] / 100.00f;
						fInstancePrice = float.Parse(Request.Form["text11"].ToString().Trim()) * fTaxExt;
					
						theData.Rows[i - 1]["含税单价"] = fInstancePrice;	
					}
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "折扣金额")		// 折扣金额
					{
						// The discount amount is text10 × list price × (100 − fAgio) / 100. For
						// example, fAgio 10, price 100 and text10 3 give 3 × 100 × 0.9 = 270.
						fAgio = (100 - float.Parse(ViewState["fAgio"].ToString())) / 100;
						fCessMate = float.Parse(GetBomNameByBomID(ViewState["BomID"].ToString(), "Price"));
						fExtendPrice = float.Parse(Request.Form["text10"].ToString().Trim()) * fCessMate * fAgio;
					
						theData.Rows[i - 1]["折扣金额"] = fExtendPrice;
					}
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "价税合计")	// 价税合计
					{
						// The total is text11 × text10 × (1 + fCess/100). For example, 8 × 10 ×
						// 1.17 = 93.6.
						fTaxExt = 1 + (float)ViewState["fCess"] / 100.00f;
						fBillSum = float.Parse(Request.Form["text11"].ToString().Trim()) * float.Parse(Request.Form["text10"].ToString())  * fTaxExt;
					
						theData.Rows[i - 1]["价税合计"] = fBillSum;
					}
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "预完工日")	// 预完工日
					{
						if(Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim() != "")
						{
							theData.Rows[i - 1]["预完工日"] = Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim();
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "预出货日")	// 预出货日
					{
						// The finish date is read from column k - 1, so 预完工日 must sit directly
						// before 预出货日. Equal dates are accepted.
						dtPreFinishDate = System.Convert.ToDateTime(Request.Form[string.Format("text{0}", k - 1)].ToString().Trim());
						dtPreShipmentDate = System.Convert.ToDateTime(Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim());
						if(dtPreFinishDate > dtPreShipmentDate)
						{
							JSUtil.Alert(this, "预出货日不能小于预完工日！");
							blnIsOK = true;
							break;
						}
						theData.Rows[i - 1]["预出货日"] = Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim();
					}
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "状态") // 状态
					{
						// Every processed row is forced to the unaudited status, whatever was
						// posted.
						theData.Rows[i - 1]["状态"] = "NA.未审核";
					}
					else if(DataGridPro1.theDataGrid.Columns[k].HeaderText.ToString() == "备注" && Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim() != "")	// 备注
					{
						theData.Rows[i - 1]["备注"] = Request.Form[string.Format("text{0}", k.ToString())].ToString().Trim();
					}
				} // for
			}

			// On failure, the method returns before a new row is added and before dtOrder is
			// stored again.
			if(blnIsOK == true)
			{
				Update();		// 客服端转到服务器端
				iFlag = -1;
				return;
			}
			// The material code is written only here, after the loop. It is null if the 物料编号
			// column never ran its checks.
			if((Request.Form["text2"] != null) && (blnIsOK == false))	// 当物料编号不为空，且输入无误时给物料编号赋值
			{
				theData.Rows[i - 1]["物料编号"] = strBomID;
			}
			// Removing strUnit makes the unit override last for one row.
			ViewState.Remove("strUnit");

			// A refresh caused by a save only rebinds the grid and does not append a row.
			if(ViewState["SaveRecord"] != null)	// 是保存操作引起的刷新，不需添加行
			{
				ViewState.Remove("SaveRecord");
				ViewState.Add("dtOrder", theData);
				DataGridPro1.DataSource = theData;
				DataGridPro1.DataBind();

				return;
			}
			
			// The grid must be bound after the append, because Items[i - 1] below exists only once
			// the new row is bound.
			theNewRow = theData.NewRow();
			theData.Rows.Add(theNewRow);		// 增加一新行
			DataGridPro1.DataSource = theData;
			DataGridPro1.DataBind();
			ViewState.Add("dtOrder", theData);		// 将改变了的数据表更新到ViewState

			// The stored row count is read back and shown as the new row's line number.
			ViewState.Add("iRowCount", theData.Rows.Count);	// 表的行数
			iLine = (int)ViewState["iRowCount"];
			i = theData.Rows.Count;

			// BomID is cleared so that the next row's price lookups need a fresh value.
			if(ViewState["BomID"] != null)
			{
				ViewState.Remove("BomID");
			}

			// 给新增行的单元格赋值
			for(j = 0; j < DataGridPro1.theDataGrid.Columns.Count; j++)
			{
				if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "行号")	// 行号
				{
					DataGridPro1.theDataGrid.Items[i - 1].Cells[j].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \" type=\"text\"  readOnly   name=\"text{0}\"  value=\"{1}\">", j.ToString(), iLine.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "库存")	// 库存
				{
					// These option texts are the exact strings compared in the 库存 branch above.
					DataGridPro1.theDataGrid.Items[i - 1].Cells[j].Text = string.Format("<Select style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \"   name=\"text{0}\"  > <OPTION>S--库存</OPTION> <OPTION>N--非库存</OPTION> </Select>", j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "物料编号")	// 物料编号
				{
					// The id text1 and the dblclick handlers refer to client-side script functions
					// on the page.
					DataGridPro1.theDataGrid.Items[i - 1].Cells[j].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   ondblclick=\"dblclick()\"  id=\"text1\"   name=\"text{0}\">", j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "客户物料编号")	// 客户物料编号
				{
					DataGridPro1.theDataGrid.Items[i - 1].Cells[j].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   ondblclick=\"dblclick3()\"   name=\"text{0}\">", j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "物料名称")	// 物料名称
				{
					DataGridPro1.theDataGrid.Items[i - 1].Cells[j].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\">", j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "物料规格")	// 物料规格
				{
					DataGridPro1.theDataGrid.Items[i - 1].Cells[j].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\">", j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "预出仓库")	// 预出仓库
				{
					// The default warehouse comes from ViewState["strStockID"], which must be set.
					DataGridPro1.theDataGrid.Items[i - 1].Cells[j].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   ondblclick=\"dblclick5()\"   name=\"text{0}\"  value=\"{1}\">", j.ToString(), ViewState["strStockID"].ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "单位")	// 单位
				{
					DataGridPro1.theDataGrid.Items[i - 1].Cells[j].Text = string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   ondblclick=\"dblclick1()\"   type=\"text\" name=\"text{0}\">", j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "数量")	// 数量
				{
					DataGridPro1.theDataGrid.Items[i - 1].Cells[j].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"  name=\"text{0}\">", j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "不含税单价")	// 不含税单价
				{
					DataGridPro1.theDataGrid.Items[i - 1].Cells[j].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"  name=\"text{0}\">", j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "税率")		// 税率
				{
					// The default rate is ViewState["fCess"], the same value used for the tax and
					// total calculations.
					DataGridPro1.theDataGrid.Items[i - 1].Cells[j].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  ondblclick=\"dblclick2()\"    name=\"text{0}\" value=\"{1}\">", j.ToString(), ViewState["fCess"].ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "产品配制")		// 产品配置
				{
					DataGridPro1.theDataGrid.Items[i - 1].Cells[j].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  readOnly   name=\"text{0}\" >", j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "税额")		    // 税额
				{
					DataGridPro1.theDataGrid.Items[i - 1].Cells[j].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\">", j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "折扣率")		// 折扣率
				{
					// The default discount comes from ViewState["fAgio"], the same value used when
					// the discount field is left empty.
					DataGridPro1.theDataGrid.Items[i - 1].Cells[j].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\"  value=\"{1}\">", j.ToString(), ViewState["fAgio"].ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "定价")		// 定价
				{
					DataGridPro1.theDataGrid.Items[i - 1].Cells[j].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"   disabled  name=\"text{0}\">", j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "原因码")		// 原因码
				{
					DataGridPro1.theDataGrid.Items[i - 1].Cells[j].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\">", j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "预完工日")	// 预完工日
				{
					// The default date is formatted with the server culture, and
					// Convert.ToDateTime in the 预出货日 branch parses it back with that same culture.
					string strDefaultDate = System.DateTime.Today.ToShortDateString();
					
					DataGridPro1.theDataGrid.Items[i - 1].Cells[j].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    BACKGROUND-COLOR: lightsteelblue; FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate()\"  name=\"text{0}\"  value=\"{1}\">", j.ToString(), strDefaultDate);
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "预出货日")	// 预出货日
				{
					string strDefaultDate = System.DateTime.Today.ToShortDateString();
					
					DataGridPro1.theDataGrid.Items[i - 1].Cells[j].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate1()\"  name=\"text{0}\"  value=\"{1}\">", j.ToString(), strDefaultDate);
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "状态")		// 状态
				{
					// The default status matches the value the first loop writes for the 状态
					// column.
					string strDefaultState = "NA.未审核";
					
					DataGridPro1.theDataGrid.Items[i - 1].Cells[j].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  name=\"text{0}\"  value=\"{1}\">", j.ToString(), strDefaultState);
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "备注")		// 备注
				{
					// maxLength limits the remark to 16 characters in the browser only.
					DataGridPro1.theDataGrid.Items[i - 1].Cells[j].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   maxLength=\"16\"  name=\"text{0}\">", j.ToString());
				}
				else
				{
					// Any other column gets a plain input that calls Blur() on mouse down.
					DataGridPro1.theDataGrid.Items[i - 1].Cells[j].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"   onmousedown=\"Blur()\" name=\"text{0}\">", j.ToString());
				}
				
			}		
		}
	}
}
