/*
 * Validates and saves the grid's last, still-open invoice row on postback, then appends a new
 * blank row for the next entry. Each grid column's posted value arrives as the form field
 * "text"+column index, and the handling is chosen by the column's header text. Values read early
 * in the loop (stock type, material id) are used by later columns, so the work depends on the
 * grid's column order. On the first failed check the loop stops and no row is appended. Otherwise
 * the table is stored back in ViewState and rebound, and raw HTML inputs named the same way are
 * written into the new row so the next postback can read them.
 */
using System;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using System.Resources;
using System.Web.SessionState;
using DataTransformService;
using System.Data;
using System.Data.OleDb;

namespace brametra.SalesOrder.Invoice
{
	public partial class shipment_below : System.Web.UI.Page
	{
		private void AddRow()
		{
            
		
            // Dropping any stored grid selection here means a row add always starts without a
            // selected row.
            if(ViewState["strDataGridSelection"]!=null)
            {
                ViewState.Remove("strDataGridSelection");
            }

            // These hold values taken from one column for use by later columns and by the save
            // step after the loop; each stays null if its column is absent or left empty.
            string strBomID=null;
			string strSaleOrderID=null;
			string strSaleOrderRowID=null;
			bool bErr=false;
			string strStock=null;
         
			// The last row of this table is the row being entered; every write below targets
			// dt.Rows[count-1].
			DataTable dt=(DataTable)ViewState["dtInvoice"];
			int count=dt.Rows.Count;
            ////////////////////////////////////
			
			if(count!=0 && Request.Form["text2"]!=null)
			{
		
					// Each break below leaves this loop at the first invalid column with bErr set,
					// so later columns of that row are neither checked nor written.
					for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
					{
						if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="行号")
						{
                            // The row number is the table's row count, e.g. a table of 3 rows
                            // gives the last row the number 3.
                            dt.Rows[count-1]["行号"]=count;
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="库存")
						{
                            // The option texts must match the select written for this column
                            // further down; stock gives "S" and non-stock gives "N", and any other
                            // value leaves strStock null for the material check.
                            if(Request.Form["text"+j.ToString()].ToString().Trim()=="S--库存")
							{
                                dt.Rows[count-1]["库存"]="S.库存";
								strStock="S";
							}
							else if(Request.Form["text"+j.ToString()].ToString().Trim()=="N--非库存")
							{
								 dt.Rows[count-1]["库存"]="N.非库存";
								strStock="N";
							}
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="销售订单号码")
						{
                            // An empty order number is allowed unless the next column (j+1), the
                            // order row number, was filled in.
                            if(Request.Form["text"+j.ToString()].ToString().Trim()!="")
							{
								if(!InspectSaleOrder(Request.Form["text"+j.ToString()].ToString().Trim()))
								{
									JSUtil.Alert(this,"您输入的销售订单号码有误！");
									bErr=true;
									break;
								}
								strSaleOrderID=Request.Form["text"+j.ToString()].ToString().Trim();
							
							}
							else if(Request.Form["text"+Convert.ToString(j+1)].ToString().Trim()!="")
							{
								JSUtil.Alert(this,"请输入销售订单号码！");
								bErr=true;
								break;
							}
						}
						
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="销售订单行号")
						{
							if(Request.Form["text"+j.ToString()].ToString().Trim()!="")
							{
								
								// The row number is checked together with the order number from
								// the previous column (j-1), so these two columns must stay
								// adjacent.
								if(!InspectSaleOrderRowID(Request.Form["text"+Convert.ToString(j-1)].ToString().Trim(),Request.Form["text"+j.ToString()].ToString().Trim()))
								{
									JSUtil.Alert(this,"您输入的销售订单行号有误！");
									bErr=true;
									break;
								}
								strSaleOrderRowID=Request.Form["text"+j.ToString()].ToString().Trim();
								
							}
							else if(Request.Form["text"+Convert.ToString(j-1)].ToString().Trim()!="")
							{
								JSUtil.Alert(this,"请输入销售订单行号！");
								bErr=true;
								break;
							}
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="物料编号")
						{
							// The first test is on the untrimmed value; the checks after it use
							// the trimmed value.
							if(Request.Form["text"+j.ToString()].ToString()=="")
							{
								JSUtil.Alert(this,"物料编号不允许为空！");
								bErr=true;
								break;
							}
                            
							if(!InspectBomID(Request.Form["text"+j.ToString()].ToString().Trim()))
							{
								JSUtil.Alert(this,"您输入的物料编号有误！");
								bErr=true;
								break;
							}
							//检查是否有重复物料被加入的情况
							if(count!=1 && InspectRepeatBomID(Request.Form["text"+j.ToString()].ToString().Trim()))
							{
								JSUtil.Alert(this,"您输入的物料编号重复！");
								bErr=true;
								break;
							}
							
							//检查库存/非库存物料的加入是否正确
							if(!InsStockByBomID(Request.Form["text"+j.ToString()].ToString().Trim(),strStock))
							{
								if(strStock=="S")
								{
									JSUtil.Alert(this,"您输入的物料不是库存物料！");
								}
								else if(strStock=="N")
								{
									JSUtil.Alert(this,"您输入的物料不是非库存物料！");
								}
								bErr=true;
								break;
							}
							strBomID=Request.Form["text"+j.ToString()].ToString().Trim();
							
							}
							
								
					
							
						
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="客户物料编号")
						{
                            if(Request.Form["text"+j.ToString()].ToString().Trim()!="")
							{
								// The customer's material id is checked against the material id
								// from an earlier column and the client id kept in ViewState.
								if(!InspectClientBomID(Request.Form["text"+j.ToString()].ToString().Trim(),strBomID,ViewState["strClientID"].ToString()))
								{
									JSUtil.Alert(this,"您输入的客户物料编号有误！");
									bErr=true;
									break;
								}
								
								dt.Rows[count-1]["客户物料编号"]=Request.Form["text"+j.ToString()].ToString().Trim();
							
							}
					
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="物料名称")
						{
                            // Name, spec and unit are looked up by strBomID, so they are filled
                            // only if the 物料编号 column came earlier in the loop.
                            dt.Rows[count-1]["物料名称"]=GetBomNameByBomID(strBomID,"BomName");
						
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="物料规格")
						{
							dt.Rows[count-1]["物料规格"]=GetBomNameByBomID(strBomID,"BomSpec");
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="仓库编号")
						{
                            if(Request.Form["text"+j.ToString()].ToString().Trim()=="")
							{
								JSUtil.Alert(this,"仓库编号不允许为空！");
								bErr=true;
								break;
							}
							
							string[] strStockID=Request.Form["text"+j.ToString()].ToString().Trim().Split('.');
							// Only the part before the first '.' is checked, e.g. "W1.x" checks
							// "W1", while the whole entered text is stored.
							if(!InspectDepot(strStockID[0]))
							{
								JSUtil.Alert(this,"您输入的仓库编号有误！");
								bErr=true;
								break;
							}
                            dt.Rows[count-1]["仓库编号"]=Request.Form["text"+j.ToString()].ToString().Trim();
						}
                        else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="批号")
                        {
                            if(Request.Form["text"+j.ToString()].ToString().Trim()!="")
                            {
                                // This exact value is stored without a lookup; new rows get it as
                                // the batch input's default value.
                                if(Request.Form["text"+j.ToString()].ToString().Trim()=="**********")
                                {
                                     dt.Rows[count-1]["批号"]="**********";

                                }
                                else
                                {
                                    // The batch check reads fixed fields text4 and text8 rather
                                    // than a position relative to j, so it relies on those column
                                    // indexes.
                                    string strStockID=Request.Form["text4"].ToString().Trim();
                                    string strBomIDtmp=Request.Form["text8"].ToString().Trim();
                                    string strBatchID=Request.Form["text"+j.ToString()].ToString().Trim();
                                    if(!InspectBatchID(strStockID,strBomIDtmp,strBatchID))
                                    {
                                        JSUtil.Alert(this,"您输入的批号有误！");
                                        bErr=true;
                                        break;
						            }
                                    dt.Rows[count-1]["批号"]=strBatchID;
                                }

                                
                                
						
                            }
                        }
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="单位")
						{
							// A unit kept in ViewState takes precedence over the material's own
							// unit; it is removed after a successful save.
							if(ViewState["strUnit"]!=null)
							{
                                dt.Rows[count-1]["单位"]=ViewState["strUnit"].ToString();
							}
							else
							{
								
                                dt.Rows[count-1]["单位"]=GetBomNameByBomID(strBomID,"Unit");
									 
							}
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="定价")
						{
                           
                            // The list price is looked up by ViewState["BomID"], not by the id
                            // entered in the row; that key is removed once a new row is added.
                            dt.Rows[count-1]["定价"]=GetBomNameByBomID(ViewState["BomID"].ToString(),"Price");

					
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="数量")
						{
                            if(Request.Form["text"+j.ToString()].ToString()=="")
							{
								JSUtil.Alert(this,"数量不允许为空！");
								bErr=true;
								break;
							}
							// An empty quantity is rejected first; then the trimmed text must pass
							// InspectData.
							if(!InspectData(Request.Form["text"+j.ToString()].ToString().Trim()))
							{
								JSUtil.Alert(this,"您输入的数量有误！");
								bErr=true;
								break;
							}

                            dt.Rows[count-1]["数量"]=Request.Form["text"+j.ToString()].ToString().Trim();
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="辅助单位")
						{
                            if(Request.Form["text"+j.ToString()].ToString()!="")
							{
								
                                dt.Rows[count-1]["辅助单位"]=Request.Form["text"+j.ToString()].ToString().Trim();
							}
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="辅助量")
						{
							// The auxiliary quantity is only checked here; this branch does not
							// write it to the row.
							if(!InspectData(Request.Form["text"+j.ToString()].ToString().Trim()))
							{
								JSUtil.Alert(this,"您输入的辅助量有误！");
								bErr=true;
								break;
							}
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="不含税单价")
						{
							if(Request.Form["text"+j.ToString()].ToString()=="")
							{
								JSUtil.Alert(this,"不含税单价不能为空！");
								bErr=true;
								break;
							}
							if(!InspectData(Request.Form["text"+j.ToString()].ToString().Trim()))
							{
								JSUtil.Alert(this,"您输入的不含税单价有误！");
								bErr=true;
								break;
							}
							// The net price may not fall below the material's minimum price, which
							// is looked up by ViewState["BomID"] like the list price.
							if( float.Parse(Request.Form["text"+j.ToString()].ToString()) <  float.Parse(GetBomNameByBomID(ViewState["BomID"].ToString(),"MinPrice")))
							{
							   JSUtil.Alert(this,"物料的不含税单价不能小于其最低售价！");
							   bErr=true;
							   break;

							}

                            dt.Rows[count-1]["不含税单价"]= Request.Form["text"+j.ToString()].ToString().Trim();
					
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="销售金额")
						{
							
							// The sales amount is quantity (column j-2) times net price (column
							// j-1), e.g. 5 × 20 = 100, so both columns must sit directly before
							// this one.
							float dNum=float.Parse( Request.Form["text"+Convert.ToString(j-2)].ToString().Trim());
							float dPrice=float.Parse( Request.Form["text"+Convert.ToString(j-1)].ToString().Trim());

							dt.Rows[count-1]["销售金额"]=dNum*dPrice;
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="税率")
						{

							// A value made only of spaces passes this outer test and is then
							// rejected by the trimmed check inside.
							if(Request.Form["text"+j.ToString()].ToString()!="")

							{
								if(Request.Form["text"+j.ToString()].ToString().Trim()=="")
								{
									JSUtil.Alert(this,"税率不允许为空！");
									bErr=true;
									break;
								}
								if(!InspectData(Request.Form["text"+j.ToString()].ToString().Trim()))
								{
									JSUtil.Alert(this,"您输入的税率有误！");
									bErr=true;
									break;
								}
								// The rate must pass the general number check and then
								// InspectCess.
								if(!InspectCess(Request.Form["text"+j.ToString()].ToString().Trim()))
								{
									JSUtil.Alert(this,"您输入的税率有误！");
									bErr=true;
									break;
								}
								float cess=float.Parse(Request.Form["text"+j.ToString()].ToString().Trim());
								dt.Rows[count-1]["税率"]=cess;
							}
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="原因码")
						{
							if(Request.Form["text"+j.ToString()].ToString().Trim()!="")

							{
								if(!InspectReasonCode(Request.Form["text"+j.ToString()].ToString().Trim()))
								{
									JSUtil.Alert(this,"您输入的原因码有误！");
									bErr=true;
									break;
								}
								dt.Rows[count-1]["原因码"]=Request.Form["text"+j.ToString()].ToString().Trim();
							}							
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="折扣率" && Request.Form["text"+j.ToString()].ToString()!="")
						{
							
								if(!InspectData(Request.Form["text"+j.ToString()].ToString().Trim()))
								{
									JSUtil.Alert(this,"您输入的折扣率有误！");
									bErr=true;
									break;
								}
								float maxValue=100f;
								float sale=float.Parse(Request.Form["text"+j.ToString()].ToString().Trim());
								if(sale>maxValue)
								{
									JSUtil.Alert(this,"您输入的折扣率有误！");
									bErr=true;
									break;
								}
                                dt.Rows[count-1]["折扣率"]=float.Parse(Request.Form["text"+j.ToString()].ToString());
						}

						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="折扣率")
						{

                            // With the discount left empty, the stored default is used; the cast
                            // unboxes, so ViewState["fAgio"] must hold a float.
                            dt.Rows[count-1]["折扣率"]=(float)ViewState["fAgio"];
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="税额")
						{
							if(ViewState["fCess"]!=null)
							{
                                // Tax is text15 × text16 × rate/100, e.g. 5 × 20 × 13/100 = 13;
                                // with no stored rate the column is left unset.
                                dt.Rows[count-1]["税额"]= float.Parse(Request.Form["text15"].ToString())*float.Parse(Request.Form["text16"].ToString()) *(float.Parse(ViewState["fCess"].ToString())/100f);
                                
							}
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="含税单价")
						{
							// Gross unit price = net price × (1 + rate/100), e.g. 20 × 1.13 =
							// 22.6. As in the tax amount branch, no stored rate counts as 0.
							float num=1f+(ViewState["fCess"]==null ? 0f : (float)ViewState["fCess"])/100f;
							float money=float.Parse(Request.Form["text16"].ToString().Trim())*num;
							dt.Rows[count-1]["含税单价"]=money;

						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="价税合计")
						{
							float number=1f+(ViewState["fCess"]==null ? 0f : (float)ViewState["fCess"])/100f;
							// The total with tax is net price × quantity × (1 + rate/100), e.g. 20
							// × 5 × 1.13 = 113.
							float totalDue=float.Parse(Request.Form["text16"].ToString().Trim())* float.Parse(Request.Form["text15"].ToString())*number;
							dt.Rows[count-1]["价税合计"]=totalDue;

						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="状态")
						{
                            // The saved row always gets this status, while the new row's status
                            // input shows "OP".
                            dt.Rows[count-1]["状态"]= "NA.未审核";
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="备注")
						{
							if(Request.Form["text"+j.ToString()].ToString().Trim()!="")
							{
                                dt.Rows[count-1]["备注"]=Request.Form["text"+j.ToString()].ToString().Trim();
							}
						}
			
					}
			}

			// On error the table gets no new row and the row being entered stays the last one.
			if(bErr)
			{
				Update();
				iFlag=-1;
				
			}
			else
			{
				
				// The ids held in locals during the loop are written only when their form fields
				// hold a value.
				if(Request.Form["text4"]!=null && Request.Form["text4"].ToString().Trim()!="")
				{
                    dt.Rows[count-1]["物料编号"]=strBomID;
				}
				if(Request.Form["text2"]!=null && Request.Form["text2"].ToString().Trim()!="")
				{
                    dt.Rows[count-1]["销售订单号码"]=strSaleOrderID;
				}
				if(Request.Form["text3"]!=null && Request.Form["text3"].ToString().Trim()!="")
				{
                    dt.Rows[count-1]["销售订单行号"]=strSaleOrderRowID;
				}
				
				// Removing the unit override makes the next row fall back to the material's own
				// unit.
				ViewState.Remove("strUnit");
				
                //添加数据
				if(ViewState["SaveRecord"]!=null)
				{
                    ViewState.Remove("SaveRecord");
                    ViewState.Add("dtInvoice",dt);
					DataGridPro1.DataSource=dt;
					DataGridPro1.DataBind();
				}
				else
				{
                    // A blank row appended here becomes the new last row, which the next postback
                    // validates.
                    DataRow newDataRow=dt.NewRow();
                    dt.Rows.Add(newDataRow);
                    DataGridPro1.DataSource=dt;
					DataGridPro1.DataBind();
					
					ViewState.Add("dtInvoice",dt);
					// The new row count is also the number shown in the new row's read-only
					// row-number input, e.g. 4 after the fourth row is added.
					ViewState.Add("iRowCount",dt.Rows.Count);
					int iInt=(int)ViewState["iRowCount"];
					// count is refreshed so that Items[count-1] addresses the new blank row, not
					// the row just saved.
					count=dt.Rows.Count;

					if(ViewState["BomID"]!=null)
					{
						// Clearing BomID means the price lookups above use no earlier material for
						// the new row until the key is set again.
						ViewState.Remove("BomID");
					}
				
					// Every cell of the new row gets a raw HTML input named "text"+column index;
					// these are the fields the first loop reads back, so names and order must
					// match it.
					for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
					{
						
						if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="行号")
            			{
							// Read-only, so the row number is posted back unchanged.
							DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \" type=\"text\"  readOnly   name=\"text"+j.ToString()+"\" "+"  value=\""+ iInt.ToString()+"\" >";
							
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="库存")
						{
                            // These option texts are the exact strings the 库存 branch above
                            // compares against.
                            DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = "<Select style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \"   name=\"text"+j.ToString()+"\" "+"  > <OPTION>S--库存</OPTION> <OPTION>N--非库存</OPTION> </Select>";
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="销售订单号码")
						{if (ViewState["strSaleOrderID"]==null)
						 {	
							 DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   onblur=\"Blur()\"   ondblclick=\"dblSaleOrderID()\"   name=\"text"+j.ToString()+"\" "+">";
						 }
						 else
						 {
							 DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = 
								 "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   onblur=\"Blur()\"   ondblclick=\"dblSaleOrderID()\"   "+
								 "name=\"text"+j.ToString()+"\" "+" value=\""+Server.HtmlEncode(ViewState["strSaleOrderID"].ToString())+"\">";
						 }
						
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="销售订单行号")
						{
							DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   ondblclick=\"dblSaleOrderRowID()\"  onblur=\"Blur()\"  name=\"text"+j.ToString()+"\" "+">";
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="物料编号")
						{
							// Besides its indexed name this input has the fixed id "text1"; the
							// shaded inputs are the ones given a double-click handler.
							DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   ondblclick=\"dblclick()\"  id=\"text1\"   name=\"text"+j.ToString()+"\" "+">";
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="客户物料编号")
						{
							// Read-only, so this field can only be filled by script.
							DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   readOnly  ondblclick=\"dblclick3()\"   name=\"text"+j.ToString()+"\" "+">";
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="物料名称")
						{
							DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" "+" type=\"text\"  onmousedown=\"Blur()\"  name=\"text"+j.ToString()+"\" "+">";
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="物料规格")
						{
							DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" "+" type=\"text\"  onmousedown=\"Blur()\"  name=\"text"+j.ToString()+"\" "+">";
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="仓库编号")
						{
							// The warehouse input is prefilled, HTML-encoded, with
							// ViewState["strStockID"].
							DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\""+" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text"+j.ToString()+"\" "+"  value=\""+Server.HtmlEncode(ViewState["strStockID"].ToString())+"\" >";
						}
                        else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="批号")
                        {
                            DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\""+" type=\"text\"  ondblclick=\"dblBatchID()\"  name=\"text"+j.ToString()+"\" "+"  value=\""+"**********"+"\" >";
                        }
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="单位")
						{
							

							DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = "<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt ; WIDTH: 100%;\"  "+"ondblclick=\"dblclick1()\""+"  type=\"text\" name=\"text"+j.ToString()+"\" "+">";
							

						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="辅助单位")
						{
							DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = "<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\""+"   "+"   type=\"text\" name=\"text"+j.ToString()+"\" "+">";
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="辅助量")
						{
							DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = "<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;     FONT-SIZE: 9pt ; WIDTH: 100%;\" "+"     type=\"text\" name=\"text"+j.ToString()+"\" "+">";
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="数量")
						{
							DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" "+" type=\"text\"  onblur=\"Blur()\"  name=\"text"+j.ToString()+"\" "+">";
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="不含税单价")
						{
							DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\""+" type=\"text\"  onblur=\"Blur()\"  name=\"text"+j.ToString()+"\" "+">";
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="税率")
						{
							// The tax rate is prefilled from ViewState["fCess"], or left empty
							// when none is stored.
							DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\"" +" type=\"text\"  ondblclick=\"dblclick2()\"  "+" name=\"text"+j.ToString()+"\" "+"  "+" value=\""+((ViewState["fCess"]==null)?"":ViewState["fCess"].ToString())+"\">";
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="税额")
						{
							DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"" +" type=\"text\" onmousedown=\"Blur()\"  name=\"text"+j.ToString()+"\" "+">";
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="折扣率")
						{
							// The discount is prefilled from ViewState["fAgio"].
							DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" "+" type=\"text\"  onblur=\"Blur()\"  "+" name=\"text"+j.ToString()+"\" "+" value=\""+(ViewState["fAgio"]).ToString()+"\">";
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="定价")
						{
							// A disabled input is not submitted with the form, so this column
							// posts nothing; the 定价 branch looks the price up instead of reading
							// the form.
							DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" "+" type=\"text\" "+"  disabled  name=\"text"+j.ToString()+"\" "+">";
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="原因码")
						{
							DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\""+"   type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text"+j.ToString()+"\" "+">";
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="状态")
						{

                            string status="OP";

							DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\""+"   type=\"text\"   readOnly  "+" name=\"text"+j.ToString()+"\" "+"  value=\""+status+"\">";
						}
						else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="备注")
						{
							// The browser limits the remark to 16 characters; the server side does
							// not check its length.
							DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\""+"   type=\"text\"   maxLength=\"16\"  name=\"text"+j.ToString()+"\" "+">";
						}
						else
						{
							// Any column without its own branch gets a plain editable input.
							DataGridPro1.theDataGrid.Items[count-1].Cells[j].Text = "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\""+" type=\"text\"   onmousedown=\"Blur()\" name=\"text"+j.ToString()+"\" "+">";
						}
						

						
					}
				}
			}

		}

	} 

}
