/*
 * Turns one row of the grid exposed by DataGridPro1 into an in-place HTML editor. EditRow takes a
 * selected key saved in ViewState, finds the matching row of the invoice DataTable also held in
 * ViewState, and replaces the text of every cell in that grid item with an input or select element
 * chosen by the column's header text. Each element is named "text" plus its column index, so
 * posted field names map back to grid columns. CellValue re-encodes each existing cell value so it
 * can sit inside a value attribute. The table row index is reused as the grid item index, so the
 * grid must list its items in the same order as the DataTable rows.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.SalesOrder.Invoice
{
	public partial class shipment_below : System.Web.UI.Page
	{
		/// <summary>
		/// Converts the selected row at most once per stored selection. The key is taken out of
		/// ViewState on entry, so a later call with no new selection returns at once.
		/// </summary>
		private void EditRow()
		{
			string sID = null;
			// Stays -1 unless the search below finds a row whose "物料编号" equals the key.
			int iSelection = -1;
			// With no stored selection the method returns before touching the grid or ViewState.
			if ( this.ViewState["strDataGridSelection"] == null)
			{
				return;
			}
			else
			{
				sID = ViewState["strDataGridSelection"].ToString();
				// The key is copied under "BomID" before "strDataGridSelection" is removed, so it
				// outlives the selection. Removing the selection is what makes a repeat call
				// return early.
				ViewState.Add("BomID",ViewState["strDataGridSelection"].ToString());
				ViewState.Remove("strDataGridSelection");
			}

			// The cast expects a DataTable stored under "dtInvoice". Only its "物料编号" column is
			// read here, to locate the row.
			DataTable dt = (DataTable) ViewState["dtInvoice"];

			// Row search by key. String.CompareTo uses the current culture and returns 0 for equal
			// text. Example: rows keyed "A01", "B02", "B02" with sID "B02" give iSelection 1.
			for (int i =0 ; i<dt.Rows.Count ; i++)
			{
				//物料编号
				if (dt.Rows[i]["物料编号"].ToString().CompareTo(sID) == 0)
				{
					iSelection = i;
					// StateBag.Add overwrites an existing entry, so "iSelection" always holds the
					// latest match. Nothing is stored when no row matches.
					ViewState.Add("iSelection",iSelection);
					// Stopping at the first hit means a duplicate key later in the table is never
					// selected.
					break;
				}
			}

			// Every column of the selected item is rewritten, left to right. The element name uses
			// the column index, so column 3 posts as "text3". All the markup shares borderless
			// white edges, a 9pt font and 100% width so it fills the cell. Every input given a
			// double-click handler also gets a lightsteelblue background. A header that matches
			// none of the branches falls to the last one, an editable box that calls Blur() on
			// mousedown.
			for (int i=0 ; i<DataGridPro1.theDataGrid.Columns.Count ; i ++)
			{
				// "行号" and "状态" become readOnly boxes; readOnly fields are still sent with the
				// form. "库存" becomes a select with two fixed options and does not carry over the
				// cell's value, so the first option shows by default. "定价" is disabled, and HTML
				// does not submit disabled controls. "备注" is capped at 16 characters with
				// maxLength. Boxes for "数量", "不含税单价", "折扣率" and the two sales-order columns call
				// Blur() when they lose focus.
				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行号")
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \" type=\"text\"  readOnly   name=\"text{0}\"  value=\"{1}\">", i.ToString(),CellValue(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()));
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "库存")
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<Select style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \"   name=\"text{0}\"  > <OPTION>S--库存</OPTION> <OPTION>N--非库存</OPTION> </Select>", i.ToString());
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "销售订单号码")
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   onblur=\"Blur()\"   ondblclick=\"dblSaleOrderID()\"   name=\"text{0}\"  value=\"{1}\">",i.ToString(),CellValue(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()));
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "销售订单行号")
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   ondblclick=\"dblSaleOrderRowID()\"  onblur=\"Blur()\"  name=\"text{0}\" value=\"{1}\">",i.ToString(),CellValue(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()));
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料编号")
				{
					// Reads the trimmed text of the two cells directly to the left in the same
					// item, so this column must sit at index 2 or later. When both are non-empty
					// the box is readOnly. Otherwise it is editable, opens dblclick() on
					// double-click and carries the fixed id "text1" whatever its column index.
					if(DataGridPro1.theDataGrid.Items[iSelection].Cells[i-1].Text.ToString().Trim() != "" && DataGridPro1.theDataGrid.Items[iSelection].Cells[i-2].Text.ToString().Trim() != "")
						DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; \"  type=\"text\"   readOnly   name=\"text{0}\"  value=\"{1}\" >",i.ToString(),CellValue(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()));
					else
						DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   ondblclick=\"dblclick()\"  id=\"text1\"   name=\"text{0}\"  value=\"{1}\">",i.ToString(),CellValue(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()));
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "客户物料编号")
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   readOnly  ondblclick=\"dblclick3()\"   name=\"text{0}\"  value=\"{1}\">",i.ToString(),CellValue(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()));
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料名称")
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\"  value=\"{1}\">",i.ToString(),CellValue(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()));
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料规格")
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\"  value=\"{1}\">",i.ToString(),CellValue(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()));
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "仓库编号")
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text{0}\"  value=\"{1}\" >",i.ToString(),CellValue(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()));
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "批号")
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  ondblclick=\"dblBatchID()\"  name=\"text{0}\"  value=\"{1}\" >",i.ToString(),CellValue(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()));
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "单位")
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   ondblclick=\"dblclick1()\"   type=\"text\" name=\"text{0}\" value=\"{1}\">",i.ToString(),CellValue(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()));
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "辅助单位")
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\" name=\"text{0}\"  value=\"{1}\">",i.ToString(),CellValue(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()));
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "辅助量")
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;     FONT-SIZE: 9pt ; WIDTH: 100%;\"      type=\"text\" name=\"text{0}\"  value=\"{1}\" >",i.ToString(),CellValue(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()));
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "数量")
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"  name=\"text{0}\" value=\"{1}\">",i.ToString(),CellValue(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()));
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "不含税单价")
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"  name=\"text{0}\"  value=\"{1}\">",i.ToString(),CellValue(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()));
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税率")
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  ondblclick=\"dblclick2()\"    name=\"text{0}\" value=\"{1}\">",i.ToString(),CellValue(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()));
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税额")
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  value=\"{1}\" >",i.ToString(),CellValue(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()));
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣率")
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\"  value=\"{1}\">",i.ToString(),CellValue(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()));
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "定价")
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"   disabled  name=\"text{0}\" value=\"{1}\">",i.ToString(),CellValue(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()));
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "原因码")
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\"  value=\"{1}\">",i.ToString(),CellValue(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()));
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "状态")
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  name=\"text{0}\"  value=\"{1}\">",i.ToString(),CellValue(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()));
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "备注")
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   maxLength=\"16\"  name=\"text{0}\" value=\"{1}\">",i.ToString(),CellValue(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()));
				else
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"   onmousedown=\"Blur()\" name=\"text{0}\"  value=\"{1}\">",i.ToString(),CellValue(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString()));
			}
		}
		/// <summary>
		/// Grid cell text is HTML. Decoding it before attribute-encoding keeps an already encoded
		/// value from being encoded twice, and still escapes characters that would end the value
		/// attribute.
		/// </summary>
		private static string CellValue(string cellText)
		{
			// Example: "A&amp;B" decodes to "A&B" and encodes back to "A&amp;B", not
			// "A&amp;amp;B". The text 5" becomes 5&quot;, so the quote cannot close value="...".
			return HttpUtility.HtmlAttributeEncode(HttpUtility.HtmlDecode(cellText));
		}
		private void SaveEditRow()
		{
		}
	}
}
