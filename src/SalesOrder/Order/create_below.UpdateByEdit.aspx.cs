/*
 * Rebuilds the selected row of the order-line grid after a postback, turning each cell back into
 * an editable HTML input. Each value comes from one of three places: a pop-up pick left in
 * Session, the posted field text plus the column index, or a lookup or calculation. UpdateByEdit
 * walks the grid columns in index order and branches on each header text, and the row it rebuilds
 * is the int held in ViewState["iSelection"]. Pop-up picks are read from Session and then removed,
 * so each applies once. The item code, list price, unit, discount and tax rate stay in ViewState
 * for later columns and later posts, while failed quantity or net-price checks set a flag that
 * blanks the computed columns after them. GetRowBomID supplies the item code for the lookup
 * columns, preferring a pending Session pick until the loop ends.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Web.SessionState;


namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// create 的摘要说明。
	/// </summary>
	public partial class create_below : System.Web.UI.Page
	{
		#region 行信息更新
		//更新行信息

		private void UpdateByEdit()
		{
			// No selected row means there is nothing to rebuild, so the grid is left exactly as it
			// was rendered.
			if(this.ViewState["iSelection"]==null)
				return ;
			// The ViewState entry is unboxed straight to int, so it must hold an int. It must also
			// index an existing item of the grid, or every cell access below throws.
			int rowindex=(int)this.ViewState["iSelection"];;
			// Only the quantity and net unit price checks below ever set this flag. The amount,
			// tax, tax-inclusive price and total columns read it, so it affects them only when
			// they come after those two columns in the loop.
			bool bNum=false;//用于判断"数量","不含税单价","税率"是否输入错误,TURE输入错误，FALSE输入正确
			// Cells are matched by header text, and each posted field is named text plus the
			// column index. Renaming a header or reordering columns therefore changes both the
			// branch and the field a cell gets. Any branch that calls Request.Form[...].ToString()
			// needs its field in the post, because a missing key yields null and the call throws.
			for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				// The row number column simply echoes the posted value, attribute-encoded, in a
				// read-only input, so the user cannot change it here.
				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="行号")
					((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; \" type=\"text\"  readOnly  name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[String.Format(@"text{0}",i.ToString())].ToString().Trim()));
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="库存")
				{
					// Any value other than the two listed below leaves the cell untouched, since
					// neither branch matches it.
					string sKC=Request.Form[String.Format(@"text{0}",i.ToString())].ToString().Trim();
					// Each branch lists the posted choice first, so the re-rendered select opens
					// on the value the user had chosen.
					if(sKC=="S--库存")
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<Select style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \"   name=\"text{0}\"  > <OPTION  Select>S--库存</OPTION> <OPTION>N--非库存</OPTION> </Select>",i.ToString());
					}
					else if(sKC=="N--非库存")
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<Select style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \"   name=\"text{0}\"  > <OPTION  Select>N--非库存</OPTION> <OPTION>S--库存</OPTION> </Select>",i.ToString());
					}
				
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料编号")
				{	
					// A code picked in the pop-up and left in Session wins over whatever was
					// typed. It stays in Session until the end of the method, so GetRowBomID
					// returns it for the name, spec, unit and price columns in this same pass.
					if(Session["BomID"]!=null)
					{
						// ViewState.Add replaces any earlier BomID, so the latest accepted code is
						// the one used by the minimum price check further on.
						this.ViewState.Add("BomID",Session["BomID"].ToString());
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%; \" type=\"text\" ondblclick=\"dblclick()\"     name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlAttributeEncode(Session["BomID"].ToString()));
					}
					else
					{
						// An empty or rejected typed code leaves whatever BomID ViewState already
						// holds; only a code that passes InspectBomID replaces it.
						if(Request.Form[String.Format(@"text{0}",i.ToString())].ToString()!="")
						{
							// A code that fails InspectBomID raises an alert, and the field is
							// rendered empty so the user has to enter or pick it again.
							if(InspectBomID(Request.Form[String.Format(@"text{0}",i.ToString())].ToString().Trim())==false)
							{
								JSUtil.Alert(this,"您输入的物料编号有误！");
								((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;;\" type=\"text\" ondblclick=\"dblclick()\"   name=\"text{0}\" >",i.ToString());
							}
							else
							{
								// The code is stored trimmed, while the re-rendered field echoes
								// the posted text as it was sent.
								this.ViewState.Add("BomID",Request.Form[String.Format(@"text{0}",i.ToString())].ToString().Trim());
								((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ;   WIDTH: 100%;\" type=\"text\" ondblclick=\"dblclick()\"     name=\"text{0}\"  value=\"{1}\">",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[String.Format(@"text{0}",i.ToString())].ToString()));
							}
					
						}
						else
						{
							((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" ondblclick=\"dblclick()\"   name=\"text{0}\" >",i.ToString());
						}
					}					
				}

				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="客户物料编号")
				{
					// A client item code picked in the pop-up is shown and removed from Session at
					// once, so it applies to this post only. Later posts fall back to the value
					// echoed from the form.
					if(Session["strClientBomID"]!=null)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"      ondblclick=\"dblclick3()\"  name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlAttributeEncode(Session["strClientBomID"].ToString().Trim()));
						Session.Remove("strClientBomID");
					}
					else if(Request.Form[String.Format(@"text{0}",i.ToString())].ToString().Trim()!="")
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"    ondblclick=\"dblclick3()\"   name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[String.Format(@"text{0}",i.ToString())].ToString()));
					}
					else 
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"    ondblclick=\"dblclick3()\"   name=\"text{0}\"  >",i.ToString());
					}				
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料名称")
				{
					// The item code is the pop-up pick if any, else the field two columns to the left. Specification,
					// unit and list price use offsets 3, 5 and 6 from their own columns, so these
					// columns must keep their relative order.
					if(GetRowBomID(i-2) != "")	
					{//物料编号不为空
						// The name is looked up by the row's item code and encoded once. It is
						// then used as both the value and the tooltip, so a name too long for the
						// cell can still be read by hovering.
						string strBomName=HttpUtility.HtmlAttributeEncode(GetBomNameByBomID(GetRowBomID(i-2),"BomName"));
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\"   BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" title=\"{2}\">",i.ToString(),strBomName,strBomName);
					}
					else
					{//物料编号为空
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
					
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料规格")
				{
					// This is the same lookup as the name column, but for the BomSpec value, with
					// the item code read three columns to the left.
					if(GetRowBomID(i-3) != "")
					{
						string strBomStandard=HttpUtility.HtmlAttributeEncode(GetBomNameByBomID(GetRowBomID(i-3),"BomSpec"));
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\"   BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" title=\"{2}\">",i.ToString(),strBomStandard,strBomStandard);
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
					
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="预出仓库")
				{
					// The picked warehouse is copied to a local before its Session key is removed.
					// It is therefore rendered once, and a later post keeps it only through the
					// posted field.
					if(Session["strStockID"]!=null)
					{
						string strstockname=Session["strStockID"].ToString().Trim();
						Session.Remove("strStockID");
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;     BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text{0}\"  value=\"{1}\"  >",i.ToString(),HttpUtility.HtmlAttributeEncode(strstockname));
					}
					else if(Request.Form[String.Format(@"text{0}",i.ToString())].ToString().Trim()!="")
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text{0}\"  value=\"{1}\"  >",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[String.Format(@"text{0}",i.ToString())].ToString().Trim()));
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text{0}\" >",i.ToString());
					}

				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="单位")
				{	
					// A unit picked in the pop-up is shown and then cached together with the
					// current item code before its Session key is removed.
					if(Session["strUnit"]!=null)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"   ondblclick=\"dblclick1()\"   name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlAttributeEncode(Session["strUnit"].ToString()));
						// Caching the picked unit with the current code means a later post with
						// the same code keeps this pick rather than the looked-up unit. A
						// different code replaces it with that item's unit.
						this.ViewState.Add("strUnit",Session["strUnit"].ToString());
						this.ViewState.Add("strUnitBomID",GetRowBomID(i-5));
						Session.Remove("strUnit");
					}
					else
					{
						string strUnit=null;
						// The unit is cached in ViewState together with its item code. A change of
						// item code looks it up again.
						string strUnitBomID=GetRowBomID(i-5);
						// An empty ViewState unit, as on the first pass, also forces a lookup. For
						// example, with code A cached and A posted again, the cached unit is
						// reused, while posting code B looks up B's unit and caches both.
						if(this.ViewState["strUnit"]==null || strUnitBomID!=(string)this.ViewState["strUnitBomID"])
						{
							strUnit=GetBomNameByBomID(strUnitBomID,"Unit");
							this.ViewState.Add("strUnit",strUnit);
							this.ViewState.Add("strUnitBomID",strUnitBomID);
						}
						else
						{
							strUnit=this.ViewState["strUnit"].ToString();
						}
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"   ondblclick=\"dblclick1()\"   name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlAttributeEncode(strUnit));
					}
					
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="定价")
				{
					// The list price is looked up from the item on every pass rather than read
					// back from the form. The field is rendered disabled, and browsers do not
					// submit disabled fields.
					if(GetRowBomID(i-6) != "")
					{
						string strPrice=GetBomNameByBomID(GetRowBomID(i-6),"Price");
						// The price is kept in ViewState for the net unit price default further
						// on. An empty item code skips this line and leaves the previous price in
						// place.
						this.ViewState.Add("strPrice",strPrice);
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  disabled   name=\"text{0}\" value=\"{1}\" >",i.ToString(),strPrice);
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  disabled   name=\"text{0}\"  >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="数量")
				{
					// The empty test uses the untrimmed text, while InspectData receives the
					// trimmed text.
					if(Request.Form[String.Format(@"text{0}",i.ToString())].ToString()!="")
					{
						// A quantity that fails InspectData raises an alert and is cleared. It
						// also sets bNum, which blanks the amount, tax, tax-inclusive price and
						// total columns processed after it.
						if(InspectData(Request.Form[String.Format(@"text{0}",i.ToString())].ToString().Trim())==false)
						{
							JSUtil.Alert(this,"您输入的数量有误！");
							bNum=true;
							((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\">",i.ToString());
						}
						else
						{
							((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\" value=\"{1}\">",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[String.Format(@"text{0}",i.ToString())].ToString()));
						}
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\">",i.ToString());
					}
					
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="不含税单价")
				{
					// The list price and discount fill in the net unit price only while its field
					// is empty, so a price the user typed is kept. BomID and strPrice reflect this
					// pass only if the item code and price columns come earlier in the loop;
					// otherwise they hold values from an earlier post.
					if((this.ViewState["BomID"]!=null)&&(this.ViewState["strPrice"]!=null)&&(Request.Form[String.Format(@"text{0}",i.ToString())].ToString()==""))//bom id和定价不为空,并且不含税单价为空
					{
						// For example, a list price of 200 with fAgio 90 gives 200 × 90 / 100 =
						// 180. fAgio is unboxed directly, so it must be stored as a float, as the
						// discount branch does.
						float sl=(float)(float.Parse(this.ViewState["strPrice"].ToString())*((float)this.ViewState["fAgio"]/100));
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onblur=\"Blur()\"    name=\"text{0}\" value=\"{1}\">",i.ToString(),sl.ToString());
					}
					else if(Request.Form[String.Format(@"text{0}",i.ToString())].ToString()!="")//不含税单价不为空
					{
						// A typed price that fails InspectData raises an alert, is cleared and
						// sets bNum, so the computed columns after it stay empty.
						if(InspectData(Request.Form[String.Format(@"text{0}",i.ToString())].ToString().Trim())==false)
						{
							JSUtil.Alert(this,"您输入的不含税单价有误！");
							((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\">",i.ToString());
							bNum=true;
						}
						else if(this.ViewState["BomID"]!=null)
						{
							//判断是否低于最低售价
							string strMinPrice=GetBomNameByBomID(this.ViewState["BomID"].ToString(),"MinPrice");
							// A missing or empty MinPrice counts as 0, so with no minimum set any
							// price that is not below zero passes.
							float lPrice=strMinPrice==null||strMinPrice==""?0:float.Parse(strMinPrice);
							// The test is strictly less than. For example, with MinPrice 50, a
							// posted 45 is rejected, cleared and sets bNum, while 50 itself is
							// accepted. This check runs only when ViewState holds an item code.
							if(float.Parse(Request.Form[String.Format(@"text{0}",i.ToString())].ToString().Trim())<lPrice)
							{
								
								JSUtil.Alert(this," 物料的不含税单价不允许小于其最低售价！");
								((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\"  >",i.ToString());
								bNum=true;
							}
							else
							{
								((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\"  value=\"{1}\">",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[String.Format(@"text{0}",i.ToString())].ToString()));
							}
						}
						else 
						{
							((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\"  >",i.ToString());
						}
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\">",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="税率")
				{
					// Every path in this branch except one displays the stored fCess, so fCess
					// must already be in ViewState. The exception is a posted rate that passes
					// both checks.
					if(Request.Form[String.Format(@"text{0}",i.ToString())].ToString()!="")
					{//税率不为空
						// When the strChooseCess flag is present, it is consumed and the stored
						// fCess is shown in place of the posted text. Posted text that fails
						// InspectData or InspectCess is also replaced by the stored fCess, with no
						// alert and without setting bNum.
						if(this.ViewState["strChooseCess"]!=null)
						{
							this.ViewState.Remove("strChooseCess");
							((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),this.ViewState["fCess"].ToString());
						}
						else if(InspectData(Request.Form[String.Format(@"text{0}",i.ToString())].ToString().Trim())==false)
						{
							((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH:100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),this.ViewState["fCess"].ToString());
						}
						else if(InspectCess(Request.Form[String.Format(@"text{0}",i.ToString())].ToString().Trim())==false)
						{
							((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),this.ViewState["fCess"].ToString());
						}
						else
						{
							((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[String.Format(@"text{0}",i.ToString())].ToString()));
							// Only a rate that passes both checks becomes the new fCess. It is
							// stored as a float so the tax-inclusive columns can unbox it; for
							// example, posting 13 stores 13, and later columns use 1.13 as the
							// multiplier.
							float tax=float.Parse(Request.Form[String.Format(@"text{0}",i.ToString())].ToString().Trim());
							this.ViewState.Add("fCess",tax);
						}
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),this.ViewState["fCess"].ToString());
					}

				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="产品配制")
				{
					// The product configuration field is read-only, so its value only comes from
					// the pop-up pick, consumed here once, or from the value echoed by the
					// previous post.
					if(Session["strProductItem"]!=null)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   readOnly   ondblclick=\"dblclick4()\"  name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlAttributeEncode(Session["strProductItem"].ToString().Trim()));
						Session.Remove("strProductItem");
					}
					else if(Request.Form[String.Format(@"text{0}",i.ToString())].ToString()!="")
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  readOnly   ondblclick=\"dblclick4()\"   name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[String.Format(@"text{0}",i.ToString())].ToString()));
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  readOnly   ondblclick=\"dblclick4()\"   name=\"text{0}\"  >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="折扣率")
				{
					// An empty or invalid discount falls back to the stored fAgio, so fAgio must
					// already be in ViewState for those paths. Neither case raises an alert or
					// sets bNum.
					if(Request.Form[String.Format(@"text{0}",i.ToString())].ToString()!="")
					{//折扣率不为空
						if(InspectData(Request.Form[String.Format(@"text{0}",i.ToString())].ToString().Trim())==false)
						{
							((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),this.ViewState["fAgio"].ToString());
						}
						else
						{
							// 100 is the upper bound. A discount above it, such as 120, is
							// rejected and the stored fAgio shown again, while 85 is shown and
							// stored as the new fAgio.
							float iDisc=(float)100;
							float jDisc=(float)float.Parse(Request.Form[String.Format(@"text{0}",i.ToString())].ToString().Trim());
							if(iDisc<jDisc)
							{
								((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),this.ViewState["fAgio"].ToString());
							}
							else
							{
								((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[String.Format(@"text{0}",i.ToString())].ToString()));
								// The discount is stored as a float because the net unit price
								// default unboxes fAgio directly. A new discount only changes the
								// default price for lines whose net unit price field is still
								// empty.
								this.ViewState.Add("fAgio",float.Parse(Request.Form[String.Format(@"text{0}",i.ToString())].ToString()));
							}
						}
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),this.ViewState["fAgio"].ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="不含税金额")
				{
					// This multiplies the posted values of the two columns just to its left, so
					// those columns must stay adjacent and in that order; for example, 4 and 12.5
					// give 50. Both values are read from the form as posted, not from the cells
					// rebuilt earlier in this loop.
					if((Request.Form[String.Format(@"text{0}",(i-2).ToString())].ToString().Trim()!="")&&(Request.Form[String.Format(@"text{0}",(i-1).ToString())].ToString().Trim()!=""))
					{
						// When a quantity or price error was flagged earlier in the loop, the
						// amount is left empty rather than computed from rejected input.
						if(bNum==true)//为真，数量或者不含税单价输入错误
						{
							((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
						}
						else
						{
							float  strParticular=(float)float.Parse(Request.Form[String.Format(@"text{0}",(i-2).ToString())].ToString().Trim());
							float  strAgio=(float)float.Parse(Request.Form[String.Format(@"text{0}",(i-1).ToString())].ToString().Trim());
							float strParticulars=strParticular*strAgio;
							((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",i.ToString(),strParticulars.ToString());
						}
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="税额")
				{
					// Unlike the amount column, the tax, tax-inclusive price and total columns
					// read the fixed fields text10 and text11, so they depend on those two column
					// indexes rather than on their own position. Request[...] searches the query
					// string, form, cookies and server variables, and finds the posted field here.
					if((Request.Form["text11"].ToString()!="")&&(Request["text10"].ToString()!=""))
					{
						if(bNum==true)//数量或者不含税金额输入错误
						{
							((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
						}
						else
						{
							// For example, text11 = 12.5, text10 = 4 and fCess = 13 give 12.5 × 4
							// × 13 / 100 = 6.5. Here fCess is parsed from its string form, while
							// the next two columns unbox it.
							float  sl=(float.Parse(Request.Form["text11"].ToString()))*(float.Parse(Request.Form["text10"].ToString()))*(float.Parse(this.ViewState["fCess"].ToString())/100);
							((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\" name=\"text{0}\"  value=\"{1}\">",i.ToString(),sl.ToString());
						}
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="含税单价")
				{
					// Only text11 needs to be non-empty here. The result is text11 × (1 + fCess /
					// 100), for example 12.5 × 1.13 = 14.125.
					if(Request["text11"].ToString()!="")
					{
						if(bNum==true)//数量或者含税金额输入错误
						{
							((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
						}
						else
						{
							// fCess is unboxed as a float, so it must have been stored as one, as
							// the tax rate branch does, or this cast throws.
							float taxT=(float)1+((float)this.ViewState["fCess"]/100);
							float sl=(float.Parse(Request.Form["text11"].ToString().Trim()))*(taxT);
							((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",i.ToString(),sl.ToString());
						}
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="价税合计")
				{
					// Both fixed fields must be non-empty, and bNum set earlier in the loop blanks
					// the total.
					if((Request.Form["text10"].ToString()!="")&&(Request["text11"].ToString()!=""))
					{
						if(bNum==true)//数量或者含税金额输入错误
						{
							((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
						}
						else
						{
							float taxT=(float)1+((float)this.ViewState["fCess"]/100);
							// For example, 4 × 12.5 × 1.13 = 56.5, which matches the amount of 50
							// plus the tax of 6.5 from the same inputs.
							float sl=(float.Parse(Request.Form["text10"].ToString().Trim()))*(float.Parse(Request.Form["text11"].ToString()))*(taxT);
							((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",i.ToString(),sl.ToString());
						}
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="原因码")
				{
					// A reason code picked in the pop-up is shown and removed from Session, so
					// later posts keep it only through the posted field.
					if(Session["strReasonCode"]!=null)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\"  value=\"{1}\"  >",i.ToString(),HttpUtility.HtmlAttributeEncode(Session["strReasonCode"].ToString()));
						Session.Remove("strReasonCode");
					}
					else if(Request.Form[String.Format(@"text{0}",i.ToString())].ToString().Trim()!="")
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\"  value=\"{1}\"  >",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[String.Format(@"text{0}",i.ToString())].ToString().Trim()));
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\" >",i.ToString());
					
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="预完工日")
				{
					// The completion date field is read-only, so it only changes through the date
					// picker's Session value, consumed here once, or keeps the value echoed from
					// the previous post.
					if(Session["ChooseDateTime"]!=null)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate()\"  name=\"text{0}\"  value=\"{1}\" >",(i).ToString(),HttpUtility.HtmlAttributeEncode(Session["ChooseDateTime"].ToString()));
						Session.Remove("ChooseDateTime");
					}
					else if(Request.Form[String.Format(@"text{0}",i.ToString())].ToString().Trim()!="")
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate()\"  name=\"text{0}\"  value=\"{1}\" >",(i).ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[String.Format(@"text{0}",i.ToString())].ToString().Trim()));
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate()\"  name=\"text{0}\"  >",(i).ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="预出货日")
				{
					// The ship date works like the completion date but uses its own Session key
					// and double-click handler, so the two pickers do not overwrite each other.
					if(Session["ChooseDateTime1"]!=null)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate1()\"  name=\"text{0}\"  value=\"{1}\" >",(i).ToString(),HttpUtility.HtmlAttributeEncode(Session["ChooseDateTime1"].ToString()));
						Session.Remove("ChooseDateTime1");
					}
					else if(Request.Form[String.Format(@"text{0}",i.ToString())].ToString().Trim()!="")
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate1()\"  name=\"text{0}\"  value=\"{1}\" >",(i).ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[String.Format(@"text{0}",i.ToString())].ToString().Trim()));
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  ondblclick=\"dblClickDate1()\"  name=\"text{0}\"  >",(i).ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="状态")
				{
					
					// Every rebuilt row is reset to this fixed not-yet-approved status, whatever
					// was posted for it.
					string iStatuwM="NA.未审核";
					((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  name=\"text{0}\"  value=\"{1}\">",i.ToString(),iStatuwM);
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="备注")
				{
					// maxLength limits typing in the browser to 16 characters. The posted remark
					// itself is echoed, trimmed and encoded, with no length check here.
					if(Request.Form[String.Format(@"text{0}",i.ToString())].ToString().Trim()!="")
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"  maxLength=\"16\"   name=\"text{0}\"  value=\"{1}\">",i.ToString(),HttpUtility.HtmlAttributeEncode(Request.Form[String.Format(@"text{0}",i.ToString())].ToString().Trim()));
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[rowindex]).Cells[i].Text=String.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"  maxLength=\"16\"    name=\"text{0}\">",i.ToString());
					}
				}
			}

			// The picked code is removed only after the loop, so every lookup column in this pass
			// sees it through GetRowBomID. The code itself carries on in ViewState BomID.
			if(Session["BomID"]!=null)
			{
				Session.Remove("BomID");	
			}

		}

		/// <summary>
		/// Returns the item code for the current row, and a pending pop-up pick in Session wins
		/// over the posted field. Callers pass their own column index minus a fixed offset. The
		/// method throws if that field is absent from the post, and returns an empty string when it
		/// was left blank, which the lookup columns treat as no item.
		/// </summary>
		private string GetRowBomID(int col)
		{
			if(Session["BomID"]!=null)
				return Session["BomID"].ToString().Trim();
			// The value is trimmed, so a code posted as spaces only counts as empty to every
			// caller's test.
			return Request.Form[String.Format(@"text{0}",col.ToString())].ToString().Trim();
		}
		#endregion
	}
}
