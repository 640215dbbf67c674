/*
 * Rebuilds the last row of the invoice grid after a postback, so that the user's entries and any
 * values chosen in pickers survive the round trip. It binds the DataTable kept in ViewState to
 * DataGridPro1, then walks every column of the inner grid. Matching on the column's header text,
 * it writes raw HTML INPUT or SELECT markup into that column's cell of the last item. Each field
 * is filled from a one-shot Session value, from the posted form field named "text" plus the column
 * index, or from lookup and validation helpers. Posted fields are also read at fixed offsets to
 * the left (j-1, j-2, j-3, j-6, j-9) and by the fixed names text15 and text16, so the column order
 * is part of the contract. Values pass between columns and postbacks through the ViewState keys
 * BomID, strUnit, strPrice, fAgio and fCess, and through a local flag that blanks the computed
 * totals.
 */
namespace brametra.SalesOrder.Invoice
{
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Data;
	using Microsoft.Web.UI.WebControls;

	
	public partial class shipment_below : System.Web.UI.Page
	{
		#region DataGridPro控件的行数据更新
		/// <summary>
		/// DataGridPro控件的行数据更新
		/// </summary>
		private void Update()
		{
			// Nothing is rebuilt unless the post carries a field named text2. Every later
			// Request.Form read assumes that the grid's inputs were part of the submitted form.
			if(Request.Form["text2"] == null)
			{
				return;
			}

			// The invoice lines are kept in ViewState between postbacks. Only the last row, at
			// index Count-1, is rebuilt here; earlier rows keep whatever the binding renders.
			DataTable dataTable = (DataTable)ViewState["dtInvoice"];

			// Set to true when the quantity or the net unit price is rejected. Because the loop
			// runs left to right, it only blanks the computed columns it reaches after those two:
			// sales amount, tax amount, gross unit price and total.
			bool  flag = false;
			// An empty table has no last row to rebuild. Returning here also keeps rowCount from
			// becoming -1 further down.
			if(dataTable.Rows.Count == 0)
			{
				return;
			}

			// Filled by the sales order row column and read by the material number column later in
			// the same loop. The row column must therefore appear before the material column.
			string strSaleOrderRowID = null;
			// True only when a sales order row number was taken from Session or passed
			// InspectSaleOrderRowID. It makes the material number column derive the material from
			// the order instead of reading user input.
			bool	blsaleorderrowid = false;

			// Rebinding creates the grid items whose cell Text is overwritten below. Without it,
			// the Items lookup would find no row to write into.
			DataGridPro1.DataSource = dataTable;
			DataGridPro1.DataBind();

			// This is the index of the last grid item. It matches the last table row only if the
			// bound grid renders an item for every row of the table.
			int rowCount = dataTable.Rows.Count-1;
			// Each cell is emitted as an input named "text" plus its column index. On the next
			// postback, Request.Form["text"+j] therefore returns this column's value, and
			// "text"+(j-k) returns the value of the column k places to the left.
			for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
			{
				if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "行号")//行号
				{
					// The row number is the table's row count, which is the 1-based position of
					// the last row. With three rows, the read-only input shows 3.
					int g = dataTable.Rows.Count;
					DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; \" type=\"text\"  readOnly  name=\"text"+j.ToString()+"\" value=\""+g.ToString()+"\" >";
				}
					//库存
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "库存")
				{
					// Holds the posted stock/non-stock choice. Only the two exact option texts
					// below rebuild the cell; any other value leaves the cell as the data binding
					// rendered it.
					string stock = Request.Form["text"+j.ToString()].ToString().Trim();
					
					if(stock=="S--库存")
					{
						// The posted choice is listed first and the other option second, so the
						// current selection appears at the top of the rebuilt select.
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text = "<Select style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \"   name=\"text"+j.ToString()+"\"  > <OPTION  Select>S--库存</OPTION> <OPTION>N--非库存</OPTION> </Select>";
					}
					else if(stock=="N--非库存")
					{
						// This is the mirror case of the branch above, with the non-stock option
						// placed first.
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text = "<Select style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \"   name=\"text"+j.ToString()+"\"  > <OPTION  Select>N--非库存</OPTION> <OPTION>S--库存</OPTION> </Select>";
					}
				}
					//销售订单号码
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "销售订单号码")
				{
					// A sales order number left in Session takes priority over the posted value.
					// It is removed right after use, so it fills the field for one postback only.
					if(Session["strSaleOrderID"]!=null)
					{
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   onblur=\"Blur()\"  ondblclick=\"dblSaleOrderID()\"   name=\"text"+j.ToString()+"\"  value=\""+Server.HtmlEncode(Session["strSaleOrderID"].ToString().Trim())+"\">";
						Session.Remove("strSaleOrderID");
					}
					else  if(Request.Form["text"+j.ToString()].ToString() !="")
					{
						// A typed sales order number is checked with InspectSaleOrder. Only a true
						// result keeps the value in the field.
						bool flag1 = InspectSaleOrder(Request.Form["text"+j.ToString()].ToString().Trim());
						
						if(flag1 == false)
						{
							// When the number is rejected, an alert is raised and the input is
							// re-rendered empty, which drops the rejected number.
							JSUtil.Alert(this,"您输入的销售订单号码有误！");
							DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;;\" type=\"text\"   onblur=\"Blur()\"  ondblclick=\"dblSaleOrderID()\"   name=\"text"+j.ToString()+"\" >";
						}
						else
						{
							// When the number is accepted, the posted text is echoed back
							// HTML-encoded and untrimmed.
							DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;;\" type=\"text\"    onblur=\"Blur()\"  ondblclick=\"dblSaleOrderID()\"   name=\"text"+j.ToString()+"\"  value=\""+Server.HtmlEncode(Request.Form["text"+j.ToString()].ToString())+"\">";
						}
					}
					else
					{
						// With nothing posted and nothing in Session, an empty input is emitted
						// that still carries the blur and double-click handlers.
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;;\" type=\"text\"   onblur=\"Blur()\"  ondblclick=\"dblSaleOrderID()\"   name=\"text"+j.ToString()+"\" >";
					}
				}
				
				
					//销售订单行号
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "销售订单行号")
				{
					// A row number taken from Session is accepted without validation. Both the
					// local row id and its flag are set here so that the material number column
					// can look up the material for this order row.
					if(Session["strSaleRowID"]!=null)
					{
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   onblur=\"Blur()\"  ondblclick=\"dblSaleOrderRowID()\"   name=\"text"+j.ToString()+"\"  value=\""+Server.HtmlEncode(Session["strSaleRowID"].ToString().Trim())+"\">";
						// The untrimmed Session value is kept here, while the displayed value
						// above is trimmed.
						strSaleOrderRowID = Session["strSaleRowID"].ToString();
						Session.Remove("strSaleRowID");
						blsaleorderrowid = true;
					}
					else if(Request.Form["text"+j.ToString()].ToString() !="")
					{
						// Field j-1 is the sales order number column immediately to the left. A
						// row number entered without an order number is discarded and the input is
						// left blank.
						if(Request.Form["text"+(j-1).ToString()].ToString().Trim()=="")
						{
							DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   onblur=\"Blur()\"  ondblclick=\"dblSaleOrderRowID()\"   name=\"text"+j.ToString()+"\" >";
						}
						else
						{
							// The order number from the column to the left and the typed row
							// number are checked together. Only a true result lets the row number
							// drive the material lookup.
							bool flag2 = InspectSaleOrderRowID(Request.Form["text"+(j-1).ToString()].ToString().Trim(),Request.Form["text"+j.ToString()].ToString().Trim());
							if(flag2 == true)
							{
								// Marks the row as resolved so that the material number branch
								// uses GetBomIDByOrder instead of reading Session or the posted
								// field.
								blsaleorderrowid = true;
								strSaleOrderRowID = Request.Form["text"+j.ToString()].ToString().Trim();
								DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"    onblur=\"Blur()\"  ondblclick=\"dblSaleOrderRowID()\"   name=\"text"+j.ToString()+"\"  value=\""+Server.HtmlEncode(Request.Form["text"+j.ToString()].ToString().Trim())+"\" >";
							}
							else
							{
								// A rejected row number is cleared without an alert, unlike the
								// order number and material number checks.
								DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   onblur=\"Blur()\"   ondblclick=\"dblSaleOrderRowID()\"   name=\"text"+j.ToString()+"\" >";
							}
						}
					}
					else
					{
						// An empty posted row number produces an empty input and leaves
						// blsaleorderrowid false.
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"    onblur=\"Blur()\"  ondblclick=\"dblSaleOrderRowID()\"   name=\"text"+j.ToString()+"\" >";
					}
				}
				
					//物料编号
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "物料编号")
				{
					// There are three sources, in priority order: a material derived from a
					// resolved order row, a material left in Session by a picker, and a typed
					// material number that passes InspectBomID.
					if(blsaleorderrowid == true)
					{
						// Field j-2 is the sales order number, two columns to the left with the
						// row number column in between. The row id comes from the local variable,
						// because its Session copy has already been removed.
						string SOrderID = Request.Form["text"+(j-2).ToString()].ToString().Trim();
						string RowID =  strSaleOrderRowID;
						// If GetBomIDByOrder returns null, no branch writes this cell, so it keeps
						// its bound content and ViewState BomID stays unchanged.
						string BomID = GetBomIDByOrder(SOrderID,RowID);
						if(BomID!=null)
						{
							// StateBag.Add replaces an existing key. BomID therefore always holds
							// the latest accepted material, which the net unit price column later
							// uses for its minimum price check.
							ViewState.Add("BomID",BomID);
							// A material derived from the order row is shown read-only and without
							// the double-click picker, because the order row fixes it.
							DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text = "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; \"  type=\"text\"   readOnly   name=\"text"+j.ToString()+"\"  value=\""+Server.HtmlEncode(BomID)+"\" >";
						}
					}
					else if(Session["BomID"]!=null)
					{
						// Session BomID is not removed here but after the loop. Nothing else in
						// this method reads it, so the effect is the same one-postback lifetime.
						ViewState.Add("BomID",Session["BomID"].ToString());
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text = "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%; \" type=\"text\" ondblclick=\"dblclick()\"     name=\"text"+j.ToString()+"\"  value=\""+Server.HtmlEncode(Session["BomID"].ToString())+"\" >";
					}
						
					else if(Request.Form["text"+j.ToString()].ToString() !="")
					{
						// A typed material number must pass InspectBomID before it is stored as
						// the current BomID.
						bool flag3 = InspectBomID(Request.Form["text"+j.ToString()].ToString().Trim());
						
						if(flag3 == false)
						{
							// A rejected material number raises an alert and clears the input. The
							// BomID already in ViewState from an earlier postback is left as it
							// was.
							JSUtil.Alert(this,"您输入的物料编号有误！");
							DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;;\" type=\"text\" ondblclick=\"dblclick()\"   name=\"text"+j.ToString()+"\" >";
						}
						else
						{
							// The trimmed value is what gets stored, while the untrimmed posted
							// text is what is displayed.
							ViewState.Add("BomID",Request.Form["text"+j.ToString()].ToString().Trim());
							DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ;   WIDTH: 100%;\" type=\"text\" ondblclick=\"dblclick()\"     name=\"text"+j.ToString()+"\"  value=\""+Server.HtmlEncode(Request.Form["text"+j.ToString()].ToString())+"\">";
						}
					}
					else
					{
						// With no material from any source, an empty input with the picker's
						// double-click handler is emitted.
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text = "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" ondblclick=\"dblclick()\"   name=\"text"+j.ToString()+"\" >";
					}
				}

					//客户物料编号
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "客户物料编号")
				{
					// All three branches render this field read-only. It can only be filled
					// through the Session value set by the dblclick3 picker, or by echoing back a
					// value that was posted earlier.
					if(Session["strClientBomID"]!=null)
					{
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  readOnly    ondblclick=\"dblclick3()\"  name=\"text"+j.ToString()+"\"  value=\""+Server.HtmlEncode(Session["strClientBomID"].ToString().Trim())+"\" >";
						// Removing the key keeps a picked customer material number from
						// reappearing on later postbacks.
						Session.Remove("strClientBomID");
					}
					else if(Request.Form["text"+j.ToString()].ToString().Trim()!="")
					{
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  readOnly  ondblclick=\"dblclick3()\"   name=\"text"+j.ToString()+"\"  value=\""+Server.HtmlEncode(Request.Form["text"+j.ToString()].ToString())+"\" >";
					}
					else
					{
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  readOnly  ondblclick=\"dblclick3()\"   name=\"text"+j.ToString()+"\"  >";
					}
				}
			
					//物料名称
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "物料名称" && Request.Form["text"+(j-2).ToString()].ToString()!="")
				{
					// GetBomNameByBomID is called here with "BomName". This method also calls it
					// with "BomSpec", "Unit", "Price" and "MinPrice" for the other
					// material-derived columns.
					string BomName = GetBomNameByBomID(Request.Form["text"+(j-2).ToString()].ToString().Trim(),"BomName");
					
					DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text = "<INPUT  style=\"   BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text"+j.ToString()+"\" value=\""+Server.HtmlEncode(BomName)+"\" title=\""+Server.HtmlEncode(BomName)+"\">";
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "物料名称")
				{
					// With no material number posted, the name field is emitted empty.
					DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text"+j.ToString()+"\"  >";
				}

					//物料规格
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "物料规格" && Request.Form["text"+(j-3).ToString()].ToString()!="")
				{
					string BomSpec = GetBomNameByBomID(Request.Form["text"+(j-3).ToString()].ToString().Trim(),"BomSpec");
					
					DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text = "<INPUT  style=\"   BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text"+j.ToString()+"\" value=\""+Server.HtmlEncode(BomSpec)+"\" title=\""+Server.HtmlEncode(BomSpec)+"\">";
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "物料规格")
				{
					// With no material number posted, the specification field is emitted empty.
					DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text"+j.ToString()+"\"  >";
				}
			
					//仓库编号
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "仓库编号")
				{
					// A warehouse number chosen through the dblclick5 picker arrives in Session.
					// It is copied and removed before it is rendered, so it is used for one
					// postback only.
					if(Session["strStockID"]!=null)
					{
						string strStockID = Session["strStockID"].ToString().Trim();
						Session.Remove("strStockID");
						
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;     BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text"+j.ToString()+"\"  value=\""+Server.HtmlEncode(strStockID)+"\"  >";

					}
					else if(Request.Form["text"+j.ToString()].ToString().Trim()!="")
					{
						// Otherwise the trimmed posted warehouse number is echoed back.
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text"+j.ToString()+"\"  value=\""+Server.HtmlEncode(Request.Form["text"+j.ToString()].ToString().Trim())+"\"  >";
					}
					else
					{
						// An empty posted value produces an empty input.
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text"+j.ToString()+"\" >";
					}
				}
			
					//批号
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "批号")
				{
					// The batch number is only echoed back; no validation or lookup happens here.
					if(Request.Form["text"+j.ToString()].ToString().Trim()!="")
					{
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  ondblclick=\"dblBatchID()\"  name=\"text"+j.ToString()+"\"  value=\""+Server.HtmlEncode(Request.Form["text"+j.ToString()].ToString().Trim())+"\">";
					}
					else
					{
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  ondblclick=\"dblBatchID()\"  name=\"text"+j.ToString()+"\" >";
					}
				}


					//单位			   
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "单位"&&Session["strUnit"]!= null)
				{
					DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"   ondblclick=\"dblclick1()\"   name=\"text"+j.ToString()+"\" value=\""+Server.HtmlEncode(Session["strUnit"].ToString())+"\" >";
					ViewState.Add("strUnit",Session["strUnit"].ToString());//放进ViewState中给销售金额中使用
					Session.Remove("strUnit");
				}			  
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "单位")
				{
					// Without a Session value, the unit cached in ViewState wins. Only when none
					// is cached is it looked up from the material number six columns to the left
					// (j-6), and the result is then cached.
					string Unit=null;
					if(ViewState["strUnit"]==null)
					{
						// Field j-6 is the material number column, so the unit column must stay
						// exactly six places to its right.
						Unit = GetBomNameByBomID(Request.Form["text"+(j-6).ToString()].ToString().Trim(),"Unit");
						ViewState.Add("strUnit",Unit);
					}
					else
					{
						// Once cached, the unit is reused on later postbacks without a new lookup.
						Unit = ViewState["strUnit"].ToString();
					}
					
					DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"   ondblclick=\"dblclick1()\"   name=\"text"+j.ToString()+"\" value=\""+Server.HtmlEncode(Unit)+"\" >";
				}

					//辅助单位
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "辅助单位")
				{
					// The auxiliary unit is a plain editable field that just echoes the trimmed
					// posted text.
					if(Request.Form["text"+j.ToString()].ToString().Trim()!="")
					{
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"     name=\"text"+j.ToString()+"\"  value=\""+Server.HtmlEncode(Request.Form["text"+j.ToString()].ToString().Trim())+"\" >";
					}
					else
					{
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"     name=\"text"+j.ToString()+"\"  >";
					}
				}

					//辅助量
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "辅助量")
				{
					// The auxiliary quantity is echoed back like the auxiliary unit, with no
					// numeric check.
					if(Request.Form["text"+j.ToString()].ToString().Trim()!="")
					{
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"   name=\"text"+j.ToString()+"\"  value=\""+Server.HtmlEncode(Request.Form["text"+j.ToString()].ToString().Trim())+"\" >";
					}
					else
					{
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"    name=\"text"+j.ToString()+"\"  >";
					}
				}
			
				
			
			
					//定价
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "定价" && Request.Form["text"+(j-9).ToString()].ToString()!="")
				{

					//输入BomID根据物料编号显示定价

					string strPrice = GetBomNameByBomID(Request.Form["text"+(j-9).ToString()].ToString().Trim(),"Price");
					// The list price is cached so that the net unit price column can compute its
					// default value as price times discount rate.
					ViewState.Add("strPrice",strPrice); 
					// The list price input is disabled, so the browser leaves it out of the next
					// post and it is recomputed on every postback.
					DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  disabled   name=\"text"+j.ToString()+"\" value=\""+Server.HtmlEncode(strPrice)+"\" >";
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "定价")
				{

					//没输入BomID根据物料编号显示空
					DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  disabled   name=\"text"+j.ToString()+"\"  >";
				}
			

					//数量
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "数量" && Request.Form["text"+j.ToString()].ToString()!="")
				{
					// A rejected quantity raises an alert, clears the field and sets flag, so the
					// computed amount columns that follow render empty on this postback.
					if(InspectData(Request.Form["text"+j.ToString()].ToString().Trim())== false)
					{
						JSUtil.Alert(this,"您输入的数量有误！");
						flag = true;
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text = "<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text"+j.ToString()+"\">";
					}
					else
					{
						// An accepted quantity is echoed back untrimmed and HTML-encoded.
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text"+j.ToString()+"\" value=\""+Server.HtmlEncode(Request.Form["text"+j.ToString()].ToString())+"\">";
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "数量")
				{
					// An empty quantity gives an empty input and leaves flag unchanged.
					DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text"+j.ToString()+"\">";
				}
			

					//不含税单价
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() =="不含税单价")
				{
					// The net unit price is prefilled only when the field was posted empty and
					// both a material and its list price are known. It equals the list price times
					// the ViewState discount rate fAgio divided by 100: a price of 200 with fAgio
					// 90 gives 180. fAgio must already be stored as a float, because the cast
					// unboxes it.
					if(ViewState["BomID"]!= null && ViewState["strPrice"]!=null&&Request.Form["text"+j.ToString()].ToString()=="")
					{
						//计算不含税售价 = 定价 * 折扣率%
						float f_NTax = float.Parse(ViewState["strPrice"].ToString())*((float)ViewState["fAgio"]/100);
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text =
							"<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onblur=\"Blur()\"    name=\"text"+j.ToString()+"\" value=\""+f_NTax.ToString()+"\">";
					}
					else if(Request.Form["text"+j.ToString()].ToString()!="")
					{
						//直接输入不含税单价，如果小于最低售价，弹出提示
						if(InspectData(Request.Form["text"+j.ToString()].ToString().Trim())== false)
						{
							// A non-numeric net unit price raises an alert, clears the field and
							// sets flag for the computed columns that follow.
							JSUtil.Alert(this,"您输入的不含税单价有误！");
							DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text =
								"<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text"+j.ToString()+"\">";
							flag = true;
						}
						else if(ViewState["BomID"]!=null)
						{
							// The minimum price is looked up for the material currently in
							// ViewState and parsed as a float. With a minimum of 150, an entry of
							// 120 is rejected and an entry of 150 is kept.
							float MinPrice = float.Parse(GetBomNameByBomID(ViewState["BomID"].ToString(),"MinPrice"));
							
							if( float.Parse(Request.Form["text"+j.ToString()].ToString().Trim()) < MinPrice)
							{								
								// An entry below the minimum raises an alert and clears the field.
								// flag is set so that the amounts that follow are not computed
								// from the rejected price.
								JSUtil.Alert(this," 物料的不含税单价不允许小于其最低售价！");

								DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text =
									"<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text"+j.ToString()+"\"  >";
								flag = true;
							}
							else
							{

								// A price at or above the minimum is echoed back as posted.
								DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text =
									"<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text"+j.ToString()+"\"  value=\""+Server.HtmlEncode(Request.Form["text"+j.ToString()].ToString())+"\">";
							
							}
						}
						else
						{
							
							// When no material is known, a typed net unit price is not kept and
							// the field is re-rendered empty, without an alert or flag.
							DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text =
								"<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text"+j.ToString()+"\"  >";
						}
					}
					else
					{
						// An empty field with no material or no cached list price stays empty.
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text =
							"<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text"+j.ToString()+"\">";
					}
				}
					
					//税率
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() =="税率")
				{
					if(Request.Form["text"+j.ToString()].ToString()!="")
					{
						// When strChooseCess is present in ViewState, the rate stored in fCess is
						// shown in place of the posted text, or an empty value if fCess is
						// missing.
						if(ViewState["strChooseCess"]!= null)
						{
							//税率控件显示超级链接中选择的税率,移除ViewState(怕和下面的Request.Form冲突)
							ViewState.Remove("strChooseCess");
							DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text"+j.ToString()+"\" value=\""+(ViewState["fCess"]== null?"":ViewState["fCess"].ToString())+"\" >";
						
						}
						else if(InspectData(Request.Form["text"+j.ToString()].ToString().Trim())== false)
						{
							DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH:100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text"+j.ToString()+"\" value=\""+(ViewState["fCess"]== null?"":ViewState["fCess"].ToString())+"\" >";
						
						}
						else if(InspectCess(Request.Form["text"+j.ToString()].ToString().Trim())== false)
						{
							DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text"+j.ToString()+"\" value=\""+(ViewState["fCess"]== null?"":ViewState["fCess"].ToString())+"\" >";							
						}
						else
						{
							// An accepted rate is displayed, then parsed and stored as a float in
							// fCess. The tax amount, gross unit price and total columns read fCess
							// later in the loop.
							DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text"+j.ToString()+"\" value=\""+Server.HtmlEncode(Request.Form["text"+j.ToString()].ToString())+"\" >";
							// The (float) unboxing casts in the gross price and total columns
							// depend on fCess being stored here as a float.
							float f_Cess = float.Parse(Request.Form["text"+j.ToString()].ToString().Trim());
							//将输入的税率放在ViewState中
							ViewState.Add("fCess",f_Cess);
						}
					}
					else
					{
						// An empty posted rate shows the stored fCess value, or nothing if none is
						// stored.
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text"+j.ToString()+"\" value=\""+(ViewState["fCess"]== null?"":ViewState["fCess"].ToString())+"\" >";
					}
				}
			
					//折扣率
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() =="折扣率" && Request.Form["text"+j.ToString()].ToString()!="")
				{
					// An invalid discount rate falls back to the stored fAgio value. This branch,
					// like the branch for rates over 100 and the empty-field branch, expects fAgio
					// to be present in ViewState.
					if(InspectData(Request.Form["text"+j.ToString()].ToString().Trim())== false)
					{
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text"+j.ToString()+"\" value=\""+ViewState["fAgio"].ToString()+"\" >";
					}
					else 
					{
						// The upper bound is 100: 120 is replaced by the stored rate, while 100
						// and 95 are accepted.
						float f_100 = (float)100;
						float f = float.Parse(Request.Form["text"+j.ToString()].ToString().Trim());
						if(f_100 < f)
						{
							DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text"+j.ToString()+"\" value=\""+ViewState["fAgio"].ToString()+"\" >";

						}
						else
						{
							DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text"+j.ToString()+"\" value=\""+Server.HtmlEncode(Request.Form["text"+j.ToString()].ToString())+"\" >";
							// Only an accepted rate updates fAgio. It is stored as a float, which
							// matches the (float) cast the net unit price default relies on.
							ViewState.Add("fAgio",float.Parse(Request.Form["text"+j.ToString()].ToString()));
						}
					}
				
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() =="折扣率")
				{
					// When the field is posted empty, the stored discount rate is shown again.
					DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text"+j.ToString()+"\" value=\""+ViewState["fAgio"].ToString()+"\" >";
				}
			
					//销售金额
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "销售金额" && Request.Form["text"+(j-2).ToString()].ToString().Trim()!="" && Request.Form["text"+(j-1).ToString()].ToString().Trim()!="")
				{
					// The sales amount is computed only when both fields to its left, j-2 and j-1,
					// were posted non-empty. It is blanked if an earlier column in this pass set
					// flag.
					if(flag == true)
					{
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text"+j.ToString()+"\"  >";
					}
					else
					{
						float f1 = float.Parse(Request.Form["text"+(j-2).ToString()].ToString().Trim());
						float f2 = float.Parse(Request.Form["text"+(j-1).ToString()].ToString().Trim());
						// The product of the two posted values to the left: 5 and 36 give 180.
						// Both are parsed with float.Parse.
						float f = f1*f2;		
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text"+j.ToString()+"\" value=\""+f.ToString()+"\" >";

					}
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "销售金额")
				{
					// When either source field is empty, the sales amount is emitted blank.
					DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text"+j.ToString()+"\"  >";
				}
			
					//税额
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "税额" && Request.Form["text16"].ToString()!="" && Request["text15"].ToString() != "")
				{
					// The tax amount reads the fixed fields text16 and text15 rather than offsets
					// from j, so those column indexes must hold the two factors of the amount.
					if(flag == true)
					{
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text"+j.ToString()+"\"  >";
					}
					else
					{
						float f = 0;
						if(ViewState["fCess"]!= null)
						{
							// Tax equals text16 times text15 times fCess divided by 100. For
							// example, 180 and 5 at a rate of 17 give 153. Without a stored rate,
							// the tax stays 0.
							f = float.Parse(Request.Form["text16"].ToString())*float.Parse(Request.Form["text15"].ToString())*(float.Parse(ViewState["fCess"].ToString())/100);
						}
						
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\" name=\"text"+j.ToString()+"\"  value=\""+f.ToString()+"\">";
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "税额")
				{
					// When text16 or text15 is empty, the tax amount is emitted blank.
					DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text"+j.ToString()+"\"  >";
				}
			
					//含税单价
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "含税单价" && Request["text16"].ToString() !="")
				{
					// The gross unit price is computed from text16 alone. It is blanked when flag
					// was set earlier in this pass.
					if(flag == true)
					{
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text"+j.ToString()+"\"  >";
					}
					else
					{
						// For example, a rate of 17 gives a factor of 1.17, so a net price of 180
						// becomes a gross price of 210.6. With no stored rate the factor is 1.
						float f_100 = (float)1 + (ViewState["fCess"]== null ? 0 : (float)ViewState["fCess"])/100;
						// text16 is scaled by the rate factor from the line above. The factor is 1
						// when fCess is absent.
						float f = float.Parse(Request.Form["text16"].ToString().Trim())*f_100;
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text"+j.ToString()+"\" value=\""+f.ToString()+"\" >";
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "含税单价")
				{
					// When text16 is empty, the gross unit price is emitted blank.
					DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text"+j.ToString()+"\"  >";
				}
			
					//价税合计
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "价税合计" && Request.Form["text15"].ToString() !="" && Request["text16"].ToString() !="")
				{
					// The total is computed from text15, text16 and the stored rate. It is blanked
					// when flag was set earlier in this pass.
					if(flag == true)
					{
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text"+j.ToString()+"\"  >";
					}
					else
					{
						float f_100 = 1 + (ViewState["fCess"]== null ? 0 : (float)ViewState["fCess"])/100;
						// For example, 5 times 180 times 1.17 gives 1053. With no stored rate, the
						// total is just the product of the two fields.
						float f = float.Parse(Request.Form["text15"].ToString().Trim())*float.Parse(Request.Form["text16"].ToString())*f_100;
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text"+j.ToString()+"\" value=\""+f.ToString()+"\" >";
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "价税合计")
				{
					// When text15 or text16 is empty, the total is emitted blank.
					DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text"+j.ToString()+"\"  >";
				}
			
					//原因码
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() =="原因码")
				{
					// A reason code picked through dblclick6 comes from Session and is removed
					// once it has been shown.
					if(Session["strReasonCode"]!= null)
					{
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text"+j.ToString()+"\"  value=\""+Server.HtmlEncode(Session["strReasonCode"].ToString())+"\"  >";
						Session.Remove("strReasonCode");
					}
					else if(Request.Form["text"+j.ToString()].ToString().Trim()!="")
					{
						// Otherwise the trimmed posted reason code is echoed back.
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text"+j.ToString()+"\"  value=\""+Server.HtmlEncode(Request.Form["text"+j.ToString()].ToString().Trim())+"\"  >";
					}
					else
					{
						// An empty posted value produces an empty input.
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text"+j.ToString()+"\" >";
					}
				}


					//状态
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "状态")
				{
					// The status of the rebuilt row is always the fixed value OP, shown read-only
					// whatever was posted.
					string OutputStatus = "OP";
					DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  name=\"text"+j.ToString()+"\"  value=\""+OutputStatus+"\">";
				}
			
					//备注
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString() == "备注")
				{
					// The remark field is limited to 16 characters in the browser through
					// maxLength. The server only trims and echoes the posted text.
					if(Request.Form["text"+j.ToString()].ToString().Trim()!="")
					{
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"  maxLength=\"16\"   name=\"text"+j.ToString()+"\"  value=\""+Server.HtmlEncode(Request.Form["text"+j.ToString()].ToString().Trim())+"\">";
					}
					else
					{
						DataGridPro1.theDataGrid.Items[rowCount].Cells[j].Text ="<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"  maxLength=\"16\"    name=\"text"+j.ToString()+"\">";
					}
				}
			
					
			}

			// The picked material number in Session is cleared after all columns have been
			// processed, so it does not prefill the material field again on the next postback.
			if(Session["BomID"]!=null)
			{
				Session.Remove("BomID");
			}
		}
		#endregion
	}
}
