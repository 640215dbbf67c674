/*
 * Turns one selected order line in the DataGridPro1 grid into an editable row by replacing each
 * cell's text with raw HTML input or select markup. The selected material number arrives in
 * ViewState under "strDataGridSelection" and is consumed there. It is matched against the 物料编号
 * column of the DataTable kept in ViewState "dtOrder" to find the row index. That same index then
 * addresses DataGridPro1.theDataGrid.Items, so the table rows and the grid items must be in the
 * same order. The row index, "BomID", "fCess" and "fAgio" are written back to ViewState so they
 * survive into later requests.
 */
using System;
using System.Data; 
using System.Data.SqlClient ;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DataTransformService;
using System.Web.Configuration;
using brametra.CustomControl;
using System.Xml.Serialization;
namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// Summary description for create_below.
	/// </summary>
	public partial class create_below : System.Web.UI.Page    
	{
		/// <summary>
		/// Builds the edit markup for a single row. It first finds the row index from the stored
		/// selection, then walks every grid column and chooses the markup by the column's header
		/// text. Each control is named "text" plus its column index, so column 4 yields name
		/// "text4" and names never repeat within the row. The cell's current display text becomes
		/// the control's value.
		/// </summary>
		private void EditRow()
		{
            // Holds the material number that identifies the selected row; it is compared against
            // the 物料编号 column below.
            string strColumnName = null;
			// Starts at -1 and takes the DataTable index of the first row whose material number
			// matches the selection.
			int iSelection = -1;
            //判断是是否有record被选择
			if (ViewState["strDataGridSelection"] == null)
			{
				// With no stored selection the grid is left exactly as it was rendered.
				return;
			}
            // Read before the key is removed below, because the removal discards the only copy of
            // the selection.
            strColumnName = ViewState["strDataGridSelection"].ToString();
            //把ims模式选择框中的value存入ViewState
            ViewState.Add("BomID",ViewState["strDataGridSelection"].ToString() );		
            // Removing the key makes the selection one-shot: a second call in a later request
            // returns early unless the selection is stored again.
            ViewState.Remove("strDataGridSelection");	

            // The order table lives in ViewState, so it is the same data that was bound to the
            // grid, row for row.
            DataTable dt_ine = (DataTable)ViewState["dtOrder"];
			// Linear scan over the order rows; with an empty table nothing matches and iSelection
			// stays -1.
			for (int iRow=0; iRow < dt_ine.Rows.Count; iRow++)
			{
				// String.CompareTo uses a culture-sensitive comparison, and a result of zero means
				// the texts are equal. For example, a selection of "A100" matches the row at index
				// 2 whose 物料编号 is "A100", giving iSelection = 2. The table value is not trimmed
				// here.
				if (dt_ine.Rows[iRow]["物料编号"].ToString().CompareTo(strColumnName) == 0)
				{
					iSelection = iRow;                 
					// Stores the row index so later requests know which grid item is being edited.
					// StateBag.Add replaces an existing value for the same key.
					ViewState.Add("iSelection",iSelection);
					// Stopping at the first match means that when material numbers repeat, the
					// earliest row is the one edited.
					break;
				}
			}

			// Every column of the selected item is rewritten in place. Columns with a
			// lightsteelblue background carry an ondblclick handler: dblclick, dblclick1 to
			// dblclick6, dblClickDate or dblClickDate1. 行号, 产品配制, the two date columns and 状态 are
			// readOnly. 定价 is disabled, and browsers do not submit disabled inputs with a form. 备注
			// is limited to 16 characters. Any header not named here falls to the last branch,
			// which gives a plain text input with onmousedown="Blur()".
			for (int iCols = 0; iCols < DataGridPro1.theDataGrid.Columns.Count; iCols ++)
			{
				// Headers are matched by exact string equality, so renaming a column header
				// silently moves that column to the default markup. In the 物料编号 branch the "BomID"
				// value is replaced with the trimmed cell text, and that input receives id
				// "text1". The 税率 and 折扣率 branches parse the cell text into "fCess" and "fAgio"
				// before overwriting the cell. The parse has to run first, because assigning the
				// markup replaces the number it reads.
				if (DataGridPro1.theDataGrid.Columns[iCols].HeaderText.ToString() == "行号")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text=
						"<INPUT " + " style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \""
						+" type=\"text\"  readOnly  "
						+ " name=\"text" + iCols + "\""
						+ "  value=\"" + DataGridPro1.theDataGrid.Items[iSelection].Cells[iCols].Text.ToString() + "\">" ;                       
				
                }
				else if (DataGridPro1.theDataGrid.Columns[iCols].HeaderText.ToString()=="库存")
				{
					// The value is trimmed before comparison, so padding around "S.库存" still
					// matches. A value that is neither of the two codes leaves the cell as plain
					// text, with no select rendered.
					string  str_select = DataGridPro1.theDataGrid.Items[iSelection].Cells[iCols].Text.ToString().Trim();
					// The option for the current value is listed first and marked, so the dropdown
					// opens on the row's existing stock type. The other option is listed second.
					if (str_select == "S.库存")
					{
							((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text=
								"<Select"
								+ " style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \""                            
								+ "   name=\"text" + iCols + "\"" 
								+ "  > <OPTION " + " Select>S--库存</OPTION> <OPTION>N--非库存</OPTION> </Select>";
					}
					else if (str_select == "N.非库存")
					{
							((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text=
								"<Select"
								+ " style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \""
								+ "   name=\"text" + iCols + "\"" 
								+ "  > <OPTION " + " Select>N--非库存</OPTION> <OPTION>S--库存</OPTION> </Select>";
					}

				}
				else if (DataGridPro1.theDataGrid.Columns[iCols].HeaderText.ToString()=="物料编号")
				{                 
                    //把ims模式选择框中的value存入ViewState
                    ViewState.Add("BomID",((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text.ToString().Trim() );		
                    ((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text=
						 "<INPUT " + " style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue; " 
						 + " FONT-SIZE: 9pt " + " ; WIDTH: 100%;\""
						 + " type=\"text\"  " 
						 + " ondblclick=\"dblclick()\" "+" id=\"text1\"  " 
						 + " name=\"text" + iCols + "\"" 
						 + "  value=\"" 
						 + DataGridPro1.theDataGrid.Items[iSelection].Cells[iCols].Text.ToString().Trim() + "\">" ;                        
				} 
				else if (DataGridPro1.theDataGrid.Columns[iCols].HeaderText.ToString()=="客户物料编号")
				{
                    ((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text=
						"<INPUT " + " style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue; " 
						+ " FONT-SIZE: 9pt " + " ; WIDTH: 100%;\""
						+" type=\"text\"  " 
						+ " ondblclick=\"dblclick3()\"  " 
						+ " name=\"text" + iCols + "\"" 
						+ "  value=\"" 
						+ DataGridPro1.theDataGrid.Items[iSelection].Cells[iCols].Text.ToString().Trim() + "\" >" ;
				}
				else if (DataGridPro1.theDataGrid.Columns[iCols].HeaderText.ToString()=="物料名称")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text=
						"<INPUT " + " style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt " + " ; WIDTH: 100%;\""
						+" type=\"text\" "  + " onmousedown=\"Blur()\" " 
						+ " name=\"text" + iCols + "\"" 
						+ "  value=\"" 
						+ DataGridPro1.theDataGrid.Items[iSelection].Cells[iCols].Text.ToString().Trim() + "\">" ;
				}
				else if (DataGridPro1.theDataGrid.Columns[iCols].HeaderText.ToString()=="物料规格")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text=
						"<INPUT " + " style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt " + " ; WIDTH: 100%;\""
						+" type=\"text\" " + " onmousedown=\"Blur()\" " 
						+ " name=\"text" + iCols + "\"" 
						+ "  value=\"" 
						+ DataGridPro1.theDataGrid.Items[iSelection].Cells[iCols].Text.ToString().Trim() + "\" >" ;

				}

				else if (DataGridPro1.theDataGrid.Columns[iCols].HeaderText.ToString()=="预出仓库")
				{

					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text = 
						"<INPUT " + " style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue; " 
						+ " FONT-SIZE: 9pt " + " ; WIDTH: 100%;\""
						+ " type=\"text\"  " 
						+ " ondblclick=\"dblclick5()\"  "
						+ " name=\"text" + iCols + "\"" 
						+ "  value=\"" 
						+ DataGridPro1.theDataGrid.Items[iSelection].Cells[iCols].Text.ToString().Trim() + "\">" ;

				}
				else if (DataGridPro1.theDataGrid.Columns[iCols].HeaderText.ToString()=="单位")
				{	              					
					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text=
						"<INPUT " 
						+ " style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  " 
						+ " FONT-SIZE: 9pt" + " ; WIDTH: 100%;\" " 
						+ "  ondblclick=\"dblclick1()\" "
						+ "  type=\"text\"" 
						+ " name=\"text" + iCols + "\"" 
						+ "  value=\"" 
						+ DataGridPro1.theDataGrid.Items[iSelection].Cells[iCols].Text.ToString().Trim() 
						+ "\" >" ;
				}

				else if (DataGridPro1.theDataGrid.Columns[iCols].HeaderText.ToString()=="数量")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text =
						"<INPUT " + " style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  "
						+ " FONT-SIZE: 9pt" + " ; WIDTH: 100%;\""
						+ " type=\"text\" " + " onblur=\"Blur()\" "
						+ " name=\"text" + iCols + "\"" 
						+ "  value=\"" 
						+ DataGridPro1.theDataGrid.Items[iSelection].Cells[iCols].Text.ToString().Trim() + "\" >" ;
				}

				else if (DataGridPro1.theDataGrid.Columns[iCols].HeaderText.ToString()=="不含税单价")
				{

					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text =
						"<INPUT " + " style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  "
						+ " FONT-SIZE: 9pt" + " ; WIDTH: 100%;\""
						 + " type=\"text\"  onblur=\"Blur()\" " 
						+ " name=\"text" + iCols + "\"" 
						+ "  value=\"" 
						+ DataGridPro1.theDataGrid.Items[iSelection].Cells[iCols].Text.ToString().Trim() + "\" >" ;

				}
				else if (DataGridPro1.theDataGrid.Columns[iCols].HeaderText.ToString()=="税率")
				{
                    //存入税率,不知道意义何在
                    ViewState.Add("fCess", Single.Parse( ((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text.Trim().ToString() )  );
					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text =
						"<INPUT " + " style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue; "
						+ " FONT-SIZE: 9pt" + " ; WIDTH: 100%;\""
						+  " type=\"text\" " + " ondblclick=\"dblclick2()\" "
						+ "   name=\"text" + iCols + "\"" 
						+ " value=\"" 
						+ DataGridPro1.theDataGrid.Items[iSelection].Cells[iCols].Text.ToString().Trim() + "\">" ;
				}
				else if (DataGridPro1.theDataGrid.Columns[iCols].HeaderText.ToString()=="产品配制")
				{

					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text =
						"<INPUT " + " style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue; "
						+ " FONT-SIZE: 9pt" + " ; WIDTH: 100%;\""
						+  " type=\"text\""+ "  readOnly   " +  " ondblclick=\"dblclick4()\""
						+ "  name=\"text" + iCols + "\"" 
						+ "   value=\"" 
						+ DataGridPro1.theDataGrid.Items[iSelection].Cells[iCols].Text.ToString().Trim() + "\">" ;
				}
				else if (DataGridPro1.theDataGrid.Columns[iCols].HeaderText.ToString()=="税额")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text =
						"<INPUT " + " style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  " 
						+ " FONT-SIZE: 9pt" + " ; WIDTH: 100%;\""
						+ " type=\"text\"" + " onmousedown=\"Blur()\" " 
						+ " name=\"text" + iCols + "\"" 
						+ "  value=\"" 
						+ DataGridPro1.theDataGrid.Items[iSelection].Cells[iCols].Text.ToString().Trim() + "\" >" ;
				}
				else if (DataGridPro1.theDataGrid.Columns[iCols].HeaderText.ToString()=="折扣率")
				{

                    //存入折扣率不知道意义何在
                    ViewState.Add("fAgio",float.Parse( ((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text.Trim().ToString() ) );
					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text =
						"<INPUT " + " style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; " 
						+ " FONT-SIZE: 9pt" + " ; WIDTH: 100%;\""
						+ " type=\"text\" " + " onblur=\"Blur()\" "
						+ "  name=\"text" + iCols + "\"" 
						+ "  value=\"" 
						+ DataGridPro1.theDataGrid.Items[iSelection].Cells[iCols].Text.ToString().Trim() + "\">" ;
				}
				else if (DataGridPro1.theDataGrid.Columns[iCols].HeaderText.ToString()=="定价")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text =
						"<INPUT " + " style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  "  
						+ " FONT-SIZE: 9pt" + " ; WIDTH: 100%;\""
						+" type=\"text\"  " + " disabled"
						+ "  name=\"text" + iCols + "\"" 
						+ "  value=\"" 
						+ DataGridPro1.theDataGrid.Items[iSelection].Cells[iCols].Text.ToString().Trim() + "\" >" ;
				}
				else if (DataGridPro1.theDataGrid.Columns[iCols].HeaderText.ToString() == "原因码")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text =
						"<INPUT " + " style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; " 
						+ "  BACKGROUND-COLOR: lightsteelblue; "
						+ " FONT-SIZE: 9pt" + " ; WIDTH: 100%;\" "
						+"  type=\"text\" " + " ondblclick=\"dblclick6()\" "
						+ " name=\"text" + iCols + "\"" 
						+ " value=\"" 
						+ DataGridPro1.theDataGrid.Items[iSelection].Cells[iCols].Text.ToString().Trim() + "\" >" ;
				}
				else if (DataGridPro1.theDataGrid.Columns[iCols].HeaderText.ToString()=="预完工日")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text =
						"<INPUT " + " style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   " 
						+ " BACKGROUND-COLOR: lightsteelblue;" + " FONT-SIZE: 9pt" + " ; WIDTH: 100%;\" "
						+ "  type=\"text\" "+ "  readOnly "+ " ondblclick=\"dblClickDate()\" "
						+ " name=\"text" + iCols + "\"" 
						+ "  value=\"" 
						+ DataGridPro1.theDataGrid.Items[iSelection].Cells[iCols].Text.ToString().Trim() + "\">" ;
				}
				else if (DataGridPro1.theDataGrid.Columns[iCols].HeaderText.ToString()=="预出货日")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text =
						"<INPUT " + " style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; " 
						+ " BACKGROUND-COLOR: lightsteelblue; " + " FONT-SIZE: 9pt" + " ; WIDTH: 100%;\" "
						+"  type=\"text\" " + "  readOnly "+ " ondblclick=\"dblClickDate1()\" "
						+ " name=\"text" + iCols + "\"" 
						+ "  value=\"" 
						+ DataGridPro1.theDataGrid.Items[iSelection].Cells[iCols].Text.ToString().Trim() + "\">" ;
				}
				else if (DataGridPro1.theDataGrid.Columns[iCols].HeaderText.ToString()=="状态")
				{
					// The status text must be captured before the assignment below, because that
					// assignment replaces the cell text it comes from. The resulting input is
					// readOnly, so the value can be shown but not typed over.
					string status = DataGridPro1.theDataGrid.Items[iSelection].Cells[iCols].Text.ToString().Trim() ;
					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text =
						"<INPUT " + " style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  " 
						+ " FONT-SIZE: 9pt" + " ; WIDTH: 100%;\" "
						+ "  type=\"text\" "  + "  readOnly " 
						+ " name=\"text" + iCols + "\"" 
						+ "  value=\"" 
						+ status + "\">" ;
				}
				else if (DataGridPro1.theDataGrid.Columns[iCols].HeaderText.ToString()=="备注")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text =
						"<INPUT " + " style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  " 
						+ " FONT-SIZE: 9pt" + " ; WIDTH: 100%;\" "
						+ "  type=\"text\" "
						+ "  maxLength=\"16\" " + " name=\"text" + iCols + "\"" 
						+ " value=\"" + DataGridPro1.theDataGrid.Items[iSelection].Cells[iCols].Text.ToString().Trim() + "\">" ;
				}

				else//Default  dor other columns
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[iCols].Text =
						"<INPUT " + " style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; "
						+ " FONT-SIZE: 9pt" + " ; WIDTH: 100%;\""
						+ " type=\"text\"  "  + " onmousedown=\"Blur()\"" 
						+ " name=\"text" + iCols + "\"" 
						+ "  value=\"" 
						+ DataGridPro1.theDataGrid.Items[iSelection].Cells[iCols].Text.ToString().Trim() + "\"" + " >" ;
				}
			}
		}

	}
}
