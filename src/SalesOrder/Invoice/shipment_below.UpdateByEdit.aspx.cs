/*
 * Rebuilds the HTML of one grid row after a postback so the user can keep editing it. The row
 * index comes from ViewState, each column is matched by its header text, and its cell is rewritten
 * as an input named text plus the column index, so the next post returns each value under that
 * name. Values come from the posted form, from Session entries that are used once, or from lookup
 * helpers, and bad input triggers a script alert. ViewState keys such as BomID, strPrice, strUnit,
 * fCess and fAgio pass values between columns within one pass and across postbacks, so the column
 * order matters.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Security.Cryptography;
using CrystalDecisions.CrystalReports;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;
using CrystalDecisions.ReportSource;

namespace brametra.SalesOrder.Invoice
{
	public partial class shipment_below : System.Web.UI.Page
	{	
		/// <summary>
		/// Columns are handled from left to right, so a flag or ViewState entry set by one column
		/// is only visible to columns further right in the same pass. This applies to bFlag,
		/// bOrderFlag, strRowId, BomID and strPrice. A column whose header matches none of the
		/// branches keeps whatever cell text it already had.
		/// </summary>
		private void UpdateByEdit()
		{
			// iSelection holds the index, into the grid's Items, of the row being edited. With no
			// row selected nothing is rewritten, and no Session value is consumed, including the
			// BomID that is otherwise removed at the end.
			if (this.ViewState["iSelection"]==null)
			{
				return;
			}
			// k must be a valid index into DataGridPro1.theDataGrid.Items, since every branch
			// below writes into that row's cells.
			int k = (int)this.ViewState["iSelection"];
			// bFlag becomes true when the quantity or the price without tax fails a check. The
			// computed amount columns to their right then render an empty field instead of a
			// product of bad numbers.
			bool bFlag=false;
			// bOrderFlag and strRowId are set by the sales order line column and read by the
			// material number column directly to its right. The material number is then taken from
			// that order line instead of being typed.
			bool bOrderFlag=false;
			string strRowId=null;
			// Each column index i is also the suffix of the form field name text{i}. So
			// Request.Form["text" + i] is what the user posted for this column, and text{i-n} is
			// the column n places to its left.
			for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				// The line number column is written back read-only with the posted value
				// attribute-encoded, so it cannot be edited in this row.
				if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="行号")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; \" type=\"text\"  readOnly  name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString()));
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="库存")
				{
					// The posted value is the text of the chosen option of the select written
					// below, one of the two stock labels.
					string strstock=Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
					// The current choice is written first and carries the Select attribute, so the
					// list opens on it. A posted value matching neither label leaves this cell
					// unchanged.
					if (strstock =="S--库存")
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<Select style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \"   name=\"text{0}\"  > <OPTION  Select>S--库存</OPTION> <OPTION>N--非库存</OPTION> </Select>",i.ToString());
					}
					else if (strstock =="N--非库存")
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<Select style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \"   name=\"text{0}\"  > <OPTION  Select>N--非库存</OPTION> <OPTION>S--库存</OPTION> </Select>",i.ToString());
					}
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "销售订单号码")
				{
					// A sales order number left in Session takes priority over the posted text. It
					// is removed right after use, so later postbacks fall back to whatever the
					// field posts.
					if (Session["strSaleOrderID"] != null)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   onblur=\"Blur()\"  ondblclick=\"dblSaleOrderID()\"   name=\"text{0}\"  value=\"{1}\">",i.ToString(),HttpUtility.HtmlAttributeEncode(((string)Session["strSaleOrderID"]).ToString().Trim()));
						Session.Remove("strSaleOrderID");
					}
					else 
					{
						// An empty field is redisplayed empty with no lookup. A non-empty one is
						// checked by InspectSaleOrder on its trimmed value.
						if (Request.Form[string.Format("text{0}",i.ToString())].ToString() !="")
						{
							if (!InspectSaleOrder(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
							{
								// On a failed check the user is alerted and the field is cleared.
								// bFlag is not set, so the computed columns further right are
								// still filled.
								JSUtil.Alert(this,"您输入的销售订单号码有误！");
								((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;;\" type=\"text\"   onblur=\"Blur()\"  ondblclick=\"dblSaleOrderID()\"   name=\"text{0}\" >",i.ToString());
							}
							else
							{
								((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;;\" type=\"text\"    onblur=\"Blur()\"  ondblclick=\"dblSaleOrderID()\"   name=\"text{0}\"  value=\"{1}\">",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString()));
							}
						}
						else
						{
							((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;;\" type=\"text\"   onblur=\"Blur()\"  ondblclick=\"dblSaleOrderID()\"   name=\"text{0}\" >",i.ToString());
						}
					}
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="销售订单行号")
				{
					// As with the order number, a sales order line from Session wins and is
					// removed after use. It also sets bOrderFlag and strRowId so the material
					// number column can take the material of that order line.
					if (Session["strSaleRowID"] != null)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   onblur=\"Blur()\"  ondblclick=\"dblSaleOrderRowID()\"   name=\"text{0}\"  value=\"{1}\">",i.ToString(),HttpUtility.HtmlAttributeEncode(((string)Session["strSaleRowID"]).ToString().Trim()));
						strRowId=((string)Session["strSaleRowID"]).ToString();
						Session.Remove("strSaleRowID");
						bOrderFlag=true;
					}
					else
					{
						// An empty line field is simply redisplayed empty, with no flag set.
						if (Request.Form[string.Format("text{0}",i.ToString())].ToString () !="")
						{
							// text{i-1} is read as the sales order number, so this column must
							// stand directly right of the order number column. Without an order
							// number the line cannot be checked, and the field is cleared.
							if(Request.Form[string.Format("text{0}",i-1)].ToString().Trim()=="") 
							{
								((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   onblur=\"Blur()\"  ondblclick=\"dblSaleOrderRowID()\"   name=\"text{0}\" >",i.ToString());
							}
							else
							{
								// InspectSaleOrderRowID gets the trimmed order number and line
								// together. Only a pair it accepts sets bOrderFlag and strRowId; a
								// rejected line is cleared without an alert.
								if (InspectSaleOrderRowID(Request.Form[string.Format("text{0}",i-1)].ToString().Trim(),Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
								{
									bOrderFlag=true;
									strRowId=Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
									((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"    onblur=\"Blur()\"  ondblclick=\"dblSaleOrderRowID()\"   name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()));
								}
								else
								{
									((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   onblur=\"Blur()\"   ondblclick=\"dblSaleOrderRowID()\"   name=\"text{0}\" >",i.ToString());
								}
							}
						}
						else
						{
							((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"    onblur=\"Blur()\"  ondblclick=\"dblSaleOrderRowID()\"   name=\"text{0}\" >",i.ToString());
						}
					}
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="物料编号") 
				{
					// With an order line accepted in this pass, the material number is fetched for
					// that line and shown read-only. Otherwise the user picks it through Session
					// or types it.
					if (bOrderFlag)
					{
						// text{i-2} is the sales order number, two columns left. The line comes
						// from strRowId, which covers both the Session case and the posted case.
						string strSaleOrderID=Request.Form[string.Format("text{0}",i-2)].ToString().Trim();
						string strSaleOrderRowID=strRowId;
						// When GetBomIDByOrder returns null, the cell keeps its earlier text and
						// no BomID is stored in ViewState.
						string strBomID=GetBomIDByOrder(strSaleOrderID,strSaleOrderRowID);
						if (strBomID!=null)
						{
							// BomID in ViewState is what the price-without-tax column later uses
							// to decide on a computed default and to look up the minimum price.
							this.ViewState.Add("BomID",strBomID);	
							((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; \"  type=\"text\"   readOnly   name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlAttributeEncode(strBomID));	
						}
					}
					else 
					{
						// A material number left in Session fills an editable field here. It is
						// read but not removed in this branch; removal happens once, after the
						// loop.
						if (Session["BomID"] != null)
						{
							this.ViewState.Add("BomID",(string)Session["BomID"]);
							((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%; \" type=\"text\" ondblclick=\"dblclick()\"     name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlAttributeEncode(Session["BomID"].ToString()));	
						}
						else 
						{
							// A typed material number must pass InspectBomID before it is stored
							// as BomID. A rejected one raises an alert and is cleared, and BomID
							// is not updated.
							if (Request.Form[string.Format("text{0}",i.ToString())].ToString() !="")
							{
								if (!InspectBomID(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
								{
									JSUtil.Alert(this,"您输入的物料编号有误！");
									((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;;\" type=\"text\" ondblclick=\"dblclick()\"   name=\"text{0}\" >",i.ToString());
								}
								else
								{
									// The trimmed value is stored in ViewState, while the field
									// shows the untrimmed posted text, attribute-encoded.
									this.ViewState.Add("BomID",Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
									((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ;   WIDTH: 100%;\" type=\"text\" ondblclick=\"dblclick()\"     name=\"text{0}\"  value=\"{1}\">",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString()));
								}
							}
							else
							{
								((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" ondblclick=\"dblclick()\"   name=\"text{0}\" >",i.ToString());
							}
						}
					}
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="客户物料编号") 
				{
					// The customer material field is read-only. Its content is either the Session
					// value, removed once shown, or the posted value written back as it came.
					if (Session["strClientBomID"] !=null)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  readOnly    ondblclick=\"dblclick3()\"  name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlAttributeEncode(Session["strClientBomID"].ToString().Trim()));
						Session.Remove("strClientBomID");
					}
					else
					{
						if (Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim() !="")
						{
							((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  readOnly  ondblclick=\"dblclick3()\"   name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString()));
						}
						else
						{
							((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  readOnly  ondblclick=\"dblclick3()\"   name=\"text{0}\"  >",i.ToString());
						}
					}
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="物料名称")
				{
					// Material name and spec are looked up on every pass from the material number
					// two and three columns left. They therefore follow that number rather than
					// anything posted in their own fields. The value is also set as the title, so
					// long text shows on hover.
					if (Request.Form[string.Format("text{0}",i-2)].ToString () !="")
					{
						// GetBomNameByBomID is called in this method with a different second
						// argument for each attribute used: BomName, BomSpec, Unit, Price and
						// MinPrice.
						string strBomName=GetBomNameByBomID(Request.Form[string.Format("text{0}",i-2)].ToString().Trim(),"BomName");
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\"   BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" title=\"{2}\">",i.ToString(),HttpUtility.HtmlAttributeEncode(strBomName),HttpUtility.HtmlAttributeEncode(strBomName));
					}
					else 
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="物料规格") 
				{
					// Offset 3: the material number is three columns left of the spec, with the
					// customer material number and the name between them.
					if (Request.Form[string.Format("text{0}",i-3)].ToString () !="")
					{
						string strSpec=GetBomNameByBomID(Request.Form[string.Format("text{0}",i-3)].ToString().Trim(),"BomSpec");
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\"   BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" title=\"{2}\">",i.ToString(),HttpUtility.HtmlAttributeEncode(strSpec),HttpUtility.HtmlAttributeEncode(strSpec));
					}
					else 
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="仓库编号") 
				{
					// A warehouse number left in Session is trimmed, removed from Session and
					// shown. Otherwise the trimmed posted value is kept, or the field is left
					// empty.
					if (Session["strStockID"] != null)
					{
						string strStockID=((string)Session["strStockID"]).ToString().Trim();
						Session.Remove("strStockID");
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;     BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text{0}\"  value=\"{1}\"  >",i.ToString(),HttpUtility.HtmlAttributeEncode(strStockID));
					}
					else 
					{
						if (Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim() !="")
						{
							((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text{0}\"  value=\"{1}\"  >",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()));
						}
						else 
						{
							((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text{0}\" >",i.ToString());
						}
					}
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="批号") 
				{
					// The batch number is carried over from the form trimmed, with no check here.
					if (Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()!="")
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  ondblclick=\"dblBatchID()\"  name=\"text{0}\"  value=\"{1}\">",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()));
					}
					else 
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  ondblclick=\"dblBatchID()\"  name=\"text{0}\" >",i.ToString());
					}
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="单位" && Session["strUnit"] != null)
				{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"   ondblclick=\"dblclick1()\"   name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlAttributeEncode(Session["strUnit"].ToString()));
					// A unit from Session is also cached in ViewState as strUnit, so later
					// postbacks keep showing it once the Session entry has been removed.
					this.ViewState.Add("strUnit",Session["strUnit"].ToString());
					Session.Remove("strUnit");
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="单位") 
				{
					string strUnitName=null;
					// With no cached unit, the unit is looked up from the material number six
					// columns left and cached. While strUnit stays in ViewState, later passes
					// reuse it without a new lookup.
					if (this.ViewState["strUnit"]==null) 
					{
						strUnitName=GetBomNameByBomID(Request.Form[string.Format("text{0}",i-6)].ToString().Trim(),"Unit");
						this.ViewState.Add("strUnit",strUnitName);
					}
					else 
					{
						strUnitName=(string)this.ViewState["strUnit"];
					}
					((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"   ondblclick=\"dblclick1()\"   name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlAttributeEncode(strUnitName));
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="辅助单位")
				{
					// The auxiliary unit is a plain pass-through: the trimmed posted text is
					// written back with no check.
					if (Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim() !="")
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"    name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()));
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"    name=\"text{0}\"  >",i.ToString());
					}
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="辅助量")
				{
					// The auxiliary quantity is also passed through trimmed, with no numeric check
					// here.
					if (Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim() !="")
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"    name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()));
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"     name=\"text{0}\"  >",i.ToString());
					}
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="定价")
				{
					// The list price field is disabled, and browsers do not submit disabled
					// fields. So it is rebuilt each pass from the material number nine columns
					// left rather than read back.
					if (Request.Form[string.Format("text{0}",i-9)].ToString () !="")
					{
						string strPrice=GetBomNameByBomID(Request.Form[string.Format("text{0}",i-9)].ToString().Trim(),"Price");
						// strPrice is cached for the price-without-tax column, which multiplies it
						// by fAgio to propose a default.
						this.ViewState.Add("strPrice",strPrice);
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  disabled   name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlAttributeEncode(strPrice));
					}
					else 
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  disabled   name=\"text{0}\"  >",i.ToString());
					}
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="数量") 
				{
					// An empty quantity is left empty without a check. A non-empty one must pass
					// InspectData.
					if (Request.Form[string.Format("text{0}",i.ToString())].ToString() !="")
					{
						if (!InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的数量有误！");
							// bFlag set here blanks the sales amount, tax, tax-inclusive price and
							// total columns when they come later in this loop.
							bFlag=true;
							((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\">",i.ToString());
						}
						else
						{
							((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\" value=\"{1}\">",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString()));
						}
					}
					else 
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\">",i.ToString());
					}
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="不含税单价") 
				{
					// A default price without tax is computed only when the field was posted empty
					// and both a material and its list price are in ViewState. Any typed value
					// takes precedence over the default.
					if (this.ViewState["BomID"] != null && this.ViewState["strPrice"] != null && Request.Form[string.Format("text{0}",i.ToString())].ToString() =="")
					{
						// fAgio is a percentage stored as a float by the discount column, and it
						// must be in ViewState for this cast. For example, list price "120" with
						// fAgio 90 gives 120 × 0.9 = 108.
						float iResult=float.Parse((string)this.ViewState["strPrice"]) *((float)this.ViewState["fAgio"]/100);
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onblur=\"Blur()\"    name=\"text{0}\" value=\"{1}\">",i.ToString(),iResult.ToString());
					}
					else if (Request.Form[string.Format("text{0}",i.ToString())].ToString() !="")
					{
						// A typed price must pass InspectData. When a material is known, it must
						// also be at least that material's MinPrice.
						if (!InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
						{
							// Unlike the sales order and material checks, a bad price also sets
							// bFlag, so the amounts computed to the right are blanked.
							JSUtil.Alert(this,"您输入的不含税单价有误！");
							((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\">",i.ToString());
							bFlag=true;
						}
						else 
						{
							// With no BomID in ViewState there is no minimum to compare against,
							// and the typed price is cleared rather than kept.
							if(this.ViewState["BomID"] !=null)
							{
								// MinPrice is looked up from BomID on every pass. For example,
								// with MinPrice 10 an entered 8 raises an alert and sets bFlag,
								// while 10 or more is kept.
								float lMinPrice=float.Parse(GetBomNameByBomID((string)this.ViewState["BomID"],"MinPrice"));
								if(float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()) <lMinPrice)
								{
									JSUtil.Alert(this," 物料的不含税单价不允许小于其最低售价！");
									((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\"  >",i.ToString());
									bFlag=true;
								}
								else
								{	((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\"  value=\"{1}\">",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString()));	
								}
							}
							else
							{
								((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\"  >",i.ToString());
							}
						}
					}
					else 
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\">",i.ToString());
					}
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="税率")
				{
					// An empty tax field shows the last accepted rate from fCess, or nothing if
					// none is stored. A rate failing InspectData or InspectCess is also replaced
					// by that stored rate, with no alert and no bFlag.
					if (Request.Form[string.Format("text{0}",i.ToString())].ToString() !="")
					{
						// strChooseCess acts as a one-time marker. When present, it is removed and
						// the stored fCess is shown instead of the posted text.
						if (this.ViewState["strChooseCess"] != null)
						{
							this.ViewState.Remove("strChooseCess");
							((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),this.ViewState["fCess"]==null? "":this.ViewState["fCess"].ToString());
						}
						else if (!InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
						{
							((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH:100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),this.ViewState["fCess"]==null? "":this.ViewState["fCess"].ToString());
						}
						else if (!InspectCess(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
						{
							((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),this.ViewState["fCess"]==null? "":this.ViewState["fCess"].ToString());
						}
						else 
						{
							((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString()));
							// Only a rate that passes both checks is parsed and stored as fCess.
							// That percentage feeds the tax, tax-inclusive price and total
							// columns; for example, 13 means 13%.
							float lCess= float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
							ViewState.Add("fCess",lCess);
						}
					}
					else 
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),this.ViewState["fCess"]==null? "":this.ViewState["fCess"].ToString());
					}

				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="折扣率" && Request.Form[string.Format("text{0}",i.ToString())].ToString()!="")
				{
					// This branch runs only for a non-empty discount. A value failing InspectData
					// is replaced by the previous fAgio, which must already be in ViewState, as it
					// must for the empty case below.
					if (!InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),this.ViewState["fAgio"].ToString());	
					}
					else
					{
						// 100 is the upper bound. A discount above it is refused and the previous
						// fAgio shown: 105 is refused, while 85 or 100 is accepted. No lower bound
						// is checked here.
						float lAgio=100;
						float lResult = float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
						if(lAgio<lResult)
						{
							((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),this.ViewState["fAgio"].ToString());	
						}
						else
						{
							((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString()));	
							// The accepted discount becomes fAgio, which the price-without-tax
							// column multiplies into its computed default.
							ViewState.Add("fAgio",float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString()));
						}
					}
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="折扣率")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),this.ViewState["fAgio"].ToString());	
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="销售金额" &&  Request.Form[string.Format("text{0}",i-2)].ToString().Trim() !="" && Request.Form[string.Format("text{0}",i-1)].ToString().Trim() !="" ) 
				{
					if (bFlag)//判断是否有错误
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
						
					}
					else
					{
						// The sales amount is the product of the two columns directly to its left,
						// for example 3 × 12.5 = 37.5. It is computed only when both are
						// non-empty; otherwise the next branch shows an empty field.
						float lSaleTotal=float.Parse(Request.Form[string.Format("text{0}",i-2)].ToString().Trim())*float.Parse(Request.Form[string.Format("text{0}",i-1)].ToString().Trim());
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",i.ToString(),lSaleTotal.ToString());
					}
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="销售金额")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="税额" &&  Request.Form["text16"].ToString() !="" && Request["text15"].ToString() !="")
				{
					// The tax amount reads the fixed fields text15 and text16 rather than offsets
					// from i, so it depends on those two column positions staying put.
					if (bFlag)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
					else
					{
						// lRate stays 0 when no tax rate has been accepted, so the field shows 0
						// rather than empty.
						float lRate=0;
						if (this.ViewState["fCess"] != null)
						{
							// For example, text16 = 10, text15 = 4 and fCess 13 give 10 × 4 × 0.13
							// ≈ 5.2. Here fCess is read through ToString and float.Parse, unlike
							// the direct cast in the next two columns.
							lRate	=float.Parse(Request.Form["text16"].ToString())*float.Parse(Request.Form["text15"].ToString())*(float.Parse(this.ViewState["fCess"].ToString())/100);
						}
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\" name=\"text{0}\"  value=\"{1}\">",i.ToString(),lRate.ToString());
					}
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="税额")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="含税单价" &&  Request["text16"].ToString() !="" )
				{
					// As in the tax column, a missing "fCess" is treated as a rate of 0.
					if (bFlag)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
					else
					{
						// For example, fCess 13 gives a factor of 1.13, so text16 = 10 shows 11.3.
						// Only text16 is multiplied, with no quantity.
						float lCess=1+ (this.ViewState["fCess"]==null? 0 : (float)this.ViewState["fCess"])/100;
						float lRate=float.Parse(Request.Form["text16"].ToString().Trim())*lCess;
                        ((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",i.ToString(),lRate.ToString());
			  
					}
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="含税单价")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="价税合计" && Request.Form["text15"].ToString() !="" && Request["text16"].ToString() !="")
				{
					// As in the other computed columns, an error flagged earlier in this pass
					// blanks the total. Without both text15 and text16, the next branch shows an
					// empty field instead.
					if (bFlag)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
					else
					{
						// A missing "fCess" is treated as a rate of 0 here too.
						float lRateCess=1+(this.ViewState["fCess"]==null? 0 : (float)this.ViewState["fCess"])/100;
						// For example, text15 = 4, text16 = 10 and fCess 13 give 4 × 10 × 1.13 ≈
						// 45.2.
						float lTotal=float.Parse(Request.Form["text15"].ToString().Trim())*float.Parse(Request.Form["text16"].ToString())*lRateCess;
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",i.ToString(),lTotal.ToString());
					}
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="价税合计")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="原因码")
				{
					// A reason code left in Session is shown and removed. Otherwise the trimmed
					// posted value is kept, or the field is left empty.
					if (Session["strReasonCode"] != null)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\"  value=\"{1}\"  >",i.ToString(),HttpUtility.HtmlAttributeEncode(((string)Session["strReasonCode"]).ToString()));
						Session.Remove("strReasonCode");
					}
					else 
					{
						if (Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim() !="")
						{
							((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\"  value=\"{1}\"  >",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()));
						}
						else
						{
							((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\" >",i.ToString());
						}
					}
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="状态") 
				{
					// The status is always shown as OP and read-only, whatever was posted.
					string strState="OP";
					((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  name=\"text{0}\"  value=\"{1}\">",i.ToString(),strState);
				}
				else if (DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString ()=="备注") 
				{
					// Remarks keep the trimmed posted text. maxLength 16 limits typing in the
					// browser, and no length check is made here.
					if (Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim() !="")
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"  maxLength=\"16\"   name=\"text{0}\"  value=\"{1}\">",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()));
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"  maxLength=\"16\"    name=\"text{0}\">",i.ToString());
					}
				}
			}
			// The Session material number is removed only after the loop, so the material column
			// could read it during the pass. The early return for a missing row leaves it in
			// Session.
			if (Session["BomID"] != null) 
			{
				Session.Remove("BomID");
			}
		}
	}
}
