/*
 * Rebuilds the last row of the order-line grid as raw HTML inputs after a postback. Each field is
 * named text{n}, where n is the column index, so the next postback can read each value back by
 * position. Update binds the order DataTable kept in ViewState, then walks the grid columns by
 * header text. For each column it takes a value from one of three places: a one-shot Session value
 * left by a picker, the posted form field, or a value cached in ViewState (BomID, strUnit,
 * strPrice, fAgio, fCess). Derived money columns are computed from the posted price, quantity and
 * cached rates. CurrentBomID gives the name, spec, unit and list-price lookups the Session pick
 * first and the posted code second.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;



namespace brametra.SalesOrder.Order
{
	public partial class create_below : System.Web.UI.Page
	{
		
		/// <summary>
		/// Only the last grid row (index Rows.Count - 1) is rewritten; earlier rows keep the text
		/// bound from dtCreate. Columns are handled in index order, which matters twice. Validation
		/// failures set blnError, and only computed columns at higher indexes see it.
		/// Session["BomID"] must also survive until the name, spec, unit and price columns have
		/// read it, so it is removed only after the loop ends.
		/// </summary>
		private void  Update()
		{
			// With no text2 field in the post, there is no edited row to rebuild, so nothing is
			// done.
			if(Request.Form["text2"]==null)
				return;
			// The order lines live in ViewState under dtOrder. An empty table means there is no
			// last row to rewrite.
			DataTable dtCreate=(DataTable )ViewState["dtOrder"];
			//行数
			if(dtCreate.Rows.Count==0)
				return;
			// Set when a quantity or no-tax unit price fails validation. Later computed columns
			// then render empty instead of parsing bad input.
			bool blnError=false;
			// Binding first recreates the grid items so that Items[intRow] exists and its Cells
			// can be overwritten with HTML below.
			DataGridPro1.DataSource=dtCreate;
			DataGridPro1.DataBind();
			// intRow becomes the zero-based index of the last row. For example, 3 rows give index
			// 2.
			int intRow=dtCreate.Rows.Count;
			intRow--;
			// Each header text selects one branch. A column whose header matches none of them
			// keeps the text bound from the DataTable.
			for( int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="行号")
				{
					//取当前行数
					int count=dtCreate.Rows.Count;
					// The read-only line-number field shows the table's row count, which is the
					// 1-based number of the last row. For example, 3 rows give the value 3.
					DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  readOnly  name=""text{0}"" value=""{1}"" >",i.ToString(),count.ToString());		
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="库存")
				{
					// The posted choice is redrawn as a select with that choice listed first. A
					// value that is neither of the two option texts leaves the cell as bound.
					string Store=Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim();
					// S--库存 and N--非库存 are the only two values this branch recognises.
					if(Store=="S--库存")
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<Select style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; ""   name=""text{0}""  > <OPTION  Select>S--库存</OPTION> <OPTION>N--非库存</OPTION> </Select>",i.ToString());
		
					}
					else if(Store=="N--非库存")
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<Select style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; ""   name=""text{0}""  > <OPTION  Select>N--非库存</OPTION> <OPTION>S--库存</OPTION> </Select>",i.ToString());
							
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料编号")
				{
					// A material code picked in another window (Session["BomID"]) wins over
					// whatever was typed in the field.
					if(Session["BomID"]!=null)
					{
						// A different material invalidates the cached unit, so the 单位 column looks
						// the unit up again for the new code.
						if(ViewState["BomID"]==null || ViewState["BomID"].ToString()!=Session["BomID"].ToString())
							ViewState.Remove("strUnit");
						ViewState.Add("BomID",Session["BomID"].ToString());
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" ondblclick=""dblclick()""     name=""text{0}""  value=""{1}"" >",i.ToString(),HttpUtility.HtmlEncode(Session["BomID"].ToString()));
					}
					else if(Request.Form[string.Format(@"text{0}",i.ToString())].ToString()!="")
					{
						// A typed code is kept only if InspectBomID accepts it. Otherwise an alert
						// is raised and the field is redrawn empty, and ViewState["BomID"] is left
						// unchanged.
						if(!this.InspectBomID(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的物料编号有误！");
							DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;;"" type=""text"" ondblclick=""dblclick()""   name=""text{0}"" >",i.ToString());
							
						}
						else
						{
							// Same cache rule as for a picked code: changing to another material
							// drops the cached unit before the new code is stored.
							if(ViewState["BomID"]==null || ViewState["BomID"].ToString()!=Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim())
								ViewState.Remove("strUnit");
							ViewState.Add("BomID",Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim());
							DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ;   WIDTH: 100%;"" type=""text"" ondblclick=""dblclick()""     name=""text{0}""  value=""{1}"">",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format(@"text{0}",i.ToString())].ToString()));
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;"" type=""text"" ondblclick=""dblclick()""   name=""text{0}"" >",i.ToString());
						
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="客户物料编号")
				{
					// The customer material code follows the same precedence used by most lookup
					// columns: a one-shot Session pick first, then the posted text, else empty.
					if(Session["strClientBomID"]!=null)
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;"" type=""text""      ondblclick=""dblclick3()""  name=""text{0}""  value=""{1}"" >",i.ToString(),HttpUtility.HtmlEncode(Session["strClientBomID"].ToString().Trim()));
						// The pick is removed right after use so it applies to this postback only.
						Session.Remove("strClientBomID");
					}
					else if(this.Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()!="")
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;"" type=""text""    ondblclick=""dblclick3()""   name=""text{0}""  value=""{1}"" >",i.ToString(),HttpUtility.HtmlEncode(this.Request.Form[string.Format(@"text{0}",i.ToString())].ToString()));
					}
					else
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;"" type=""text""    ondblclick=""dblclick3()""   name=""text{0}""  >",i.ToString());
					}
				}
					
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料名称" && (Session["BomID"]!=null || Request.Form[string.Format(@"text{0}",i-2)].ToString()!=""))
				{
					
					// The name and spec lookups use offsets from the material-code column (i-2,
					// i-3). They run only when a material was picked or that field was posted non-empty.
					string ChBomName=GetBomNameByBomID(CurrentBomID(i-2),"BomName");
					DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style=""   BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""  onmousedown=""Blur()""  name=""text{0}"" value=""{1}"" title=""{2}"">",i.ToString(),HttpUtility.HtmlEncode(ChBomName),HttpUtility.HtmlEncode(ChBomName));
		
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料名称")
				{
					DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""  onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料规格" && (Session["BomID"]!=null || Request.Form[string.Format(@"text{0}",i-3)].ToString()!=""))
				{
					// The spec lookup reads the material code three columns to the left, the same
					// way the name lookup reads two to the left.
					string Spec=GetBomNameByBomID(CurrentBomID(i-3),"BomSpec");
					DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style=""   BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""  onmousedown=""Blur()""  name=""text{0}"" value=""{1}"" title=""{2}"">",i.ToString(),HttpUtility.HtmlEncode(Spec),HttpUtility.HtmlEncode(Spec));
					
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料规格")
				{
					DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""  onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
				}
				
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="预出仓库")
				{
					// The warehouse pick is copied and removed from Session before rendering, so
					// it fills the field once. Later postbacks keep it through the posted value.
					if(Session["strStockID"]!=null)
					{
						string strStockID=Session["strStockID"].ToString().Trim();
						Session.Remove("strStockID");
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;     BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""  ondblclick=""dblclick5()""  name=""text{0}""  value=""{1}""  >",i.ToString(),HttpUtility.HtmlEncode(strStockID));	
					}
					else if(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()!="")
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""  ondblclick=""dblclick5()""  name=""text{0}""  value=""{1}""  >",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()));	
					}
					else
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""  ondblclick=""dblclick5()""  name=""text{0}"" >",i.ToString());	
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="单位" && Session["strUnit"]!=null )
				{
					// A unit picked in another window overrides the cached one. It is moved from
					// Session into ViewState so later postbacks reuse it.
					DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""   ondblclick=""dblclick1()""   name=""text{0}"" value=""{1}"" >",i.ToString(),HttpUtility.HtmlEncode(Session["strUnit"].ToString()));
					ViewState.Add("strUnit",Session["strUnit"].ToString());
					Session.Remove("strUnit");
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="单位")
				{
					string ChBomName=null;
					// Once a unit is cached in ViewState it is reused on later postbacks. The
					// material's own unit is looked up when no unit is cached for the current material.
					if(ViewState["strUnit"]==null)
					{
						// The material code sits five columns to the left of the unit column. The
						// looked-up unit is cached so it is not fetched again until the material
						// changes.
						ChBomName=GetBomNameByBomID(CurrentBomID(i-5),"Unit");
						ViewState.Add("strUnit",ChBomName);
					}
					else
					{
						ChBomName=ViewState["strUnit"].ToString();
					}
					DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""   ondblclick=""dblclick1()""   name=""text{0}"" value=""{1}"" >",i.ToString(),HttpUtility.HtmlEncode(ChBomName));					
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="定价" && (Session["BomID"]!=null || Request.Form[string.Format(@"text{0}",i-6)].ToString()!=""))
				{
					string strPrice=null;

					// The list price is looked up from the material code six columns to the left.
					// It is cached as strPrice because the no-tax unit price column uses it to
					// fill a default.
					strPrice=GetBomNameByBomID(CurrentBomID(i-6),"Price");
					ViewState.Add("strPrice",strPrice);
					// The price field is rendered disabled, so the browser does not post it back.
					// This is why the value is always looked up again instead of read from the
					// form.
					DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""  disabled   name=""text{0}"" value=""{1}"" >",i.ToString(),HttpUtility.HtmlEncode(strPrice));					
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="定价")
				{
					DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""  disabled   name=""text{0}""  >",i.ToString());					
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="数量" &&Request.Form[string.Format(@"text{0}",i.ToString())].ToString()!="")
				{
					// A quantity rejected by InspectData clears the field and sets blnError. The
					// amount, tax and total columns then stay empty for this postback.
					if(!this.InspectData(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
					{
						JSUtil.Alert(this,"您输入的数量有误！");	
						blnError=true;
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text""  onblur=""Blur()""   name=""text{0}"">",i.ToString());
					}
					else
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text""  onblur=""Blur()""   name=""text{0}"" value=""{1}"">",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format(@"text{0}",i.ToString())].ToString()));
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="数量")
				{
					DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text""  onblur=""Blur()""   name=""text{0}"">",i.ToString());
					
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="不含税单价")
				{
					// The default price is filled in only when the user left the field empty, a
					// material is known and a list price is cached. A typed price is never
					// overwritten here.
					if(ViewState["BomID"]!=null && ViewState["strPrice"]!=null && Request.Form[string.Format(@"text{0}",i)].ToString()=="")
					{
						//找到折扣率
						float fPrice=float.Parse(ViewState["strPrice"].ToString())*((float)ViewState["fAgio"]/100);
						// The default is the list price scaled by the cached discount percentage.
						// For example, strPrice "200" with fAgio 90 gives 200 × 0.9 = 180. The
						// direct (float) cast needs fAgio to be stored as a boxed float.
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text"" onblur=""Blur()""    name=""text{0}"" value=""{1}"">",i.ToString(),fPrice.ToString());
					}
					else if(Request.Form[string.Format(@"text{0}",i.ToString())].ToString()!="")
					{
						if(!this.InspectData(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的不含税单价有误！");
							DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text""  onblur=""Blur()""    name=""text{0}"">",i.ToString());
							blnError=true;
						}
						else if(ViewState["BomID"]!=null)
						{
							// A typed price is checked against the material's minimum selling
							// price. A null or empty MinPrice counts as 0, so any valid price
							// passes.
							string strMinPrice=GetBomNameByBomID(ViewState["BomID"].ToString(),"MinPrice");
							float fPrice=strMinPrice==null||strMinPrice==""?0:float.Parse(strMinPrice);
							// For example, with MinPrice "80", a typed 75 raises the alert, clears
							// the field and sets blnError. A typed 80 is kept.
							if(float.Parse(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim())<fPrice)
							{
								JSUtil.Alert(this," 物料的不含税单价不允许小于其最低售价！");
								DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text""  onblur=""Blur()""    name=""text{0}""  >",i.ToString());					
								blnError=true;
							}
							else
							{	
								DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text""  onblur=""Blur()""    name=""text{0}""  value=""{1}"">",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format(@"text{0}",i.ToString())].ToString()));
							}
						}
						else
						{
							DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text""  onblur=""Blur()""    name=""text{0}""  >",i.ToString());					
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text""  onblur=""Blur()""    name=""text{0}"">",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="税率")
				{
					if(Request.Form[string.Format(@"text{0}",i.ToString())].ToString()!="")
					{
						// The strChooseCess flag makes this postback show the cached fCess instead
						// of the posted text. The flag is removed so this happens only once.
						if(ViewState["strChooseCess"]!=null)
						{
							ViewState.Remove("strChooseCess");
							DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%;"" type=""text""     ondblclick=""dblclick2()""     name=""text{0}"" value=""{1}"" >",i.ToString(),ViewState["fCess"].ToString());
							
						}
						else if(!this.InspectData(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
						{
							// A rate that fails InspectData or InspectCess is not kept. The field
							// reverts to the last accepted rate cached in fCess.
							DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH:100%;"" type=""text""     ondblclick=""dblclick2()""     name=""text{0}"" value=""{1}"" >",i.ToString(),ViewState["fCess"].ToString());
						}
						else if(!this.InspectCess(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
						{
							DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH: 100%;"" type=""text""     ondblclick=""dblclick2()""     name=""text{0}"" value=""{1}"" >",i.ToString(),ViewState["fCess"].ToString());
						}
						else 
						{
							DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;"" type=""text""     ondblclick=""dblclick2()""     name=""text{0}"" value=""{1}"" >",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format(@"text{0}",i.ToString())].ToString()));
							// An accepted rate is cached as a float. The tax, tax-included price
							// and total columns read fCess from here.
							float fCess=float.Parse(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim());
							ViewState.Add("fCess",fCess);
						}

					}
					else
					{
						// An empty rate field falls back to the cached fCess. This branch
						// therefore needs fCess to be present in ViewState.
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;"" type=""text""     ondblclick=""dblclick2()""     name=""text{0}"" value=""{1}"" >",i.ToString(),ViewState["fCess"].ToString());
					}
					
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="产品配制")
				{
					// The configuration field is read-only in the browser, so it changes only
					// through the Session pick or by echoing the posted value.
					if(Session["strProductItem"]!=null)
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;"" type=""text""   readOnly   ondblclick=""dblclick4()""  name=""text{0}""  value=""{1}"" >",i.ToString(),HttpUtility.HtmlEncode(Session["strProductItem"].ToString().Trim()));
						Session.Remove("strProductItem");
					}
					else if(Request.Form[string.Format(@"text{0}",i.ToString())].ToString()!="")
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;"" type=""text""  readOnly   ondblclick=""dblclick4()""   name=""text{0}""  value=""{1}"" >",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format(@"text{0}",i.ToString())].ToString()));
					}
					else
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;"" type=""text""  readOnly   ondblclick=""dblclick4()""   name=""text{0}""  >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="折扣率" && Request.Form[string.Format(@"text{0}",i.ToString())].ToString()!="")
				{
					// A discount rejected by InspectData reverts to the cached fAgio.
					if(!this.InspectData(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text""  onblur=""Blur()"" name=""text{0}"" value=""{1}"" >",i.ToString(),ViewState["fAgio"].ToString());
					}
					else
					{
						// 100 acts as the upper bound for the discount percentage.
						float fMinAgio=100;
							
						float fAgio=float.Parse(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim());
						
						// For example, a typed 120 exceeds 100 and reverts to the cached fAgio. A
						// typed 95 is shown and cached, and it then drives the default no-tax
						// price on later postbacks.
						if(fMinAgio<fAgio)
						{
							DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text""  onblur=""Blur()"" name=""text{0}"" value=""{1}"" >",i.ToString(),ViewState["fAgio"].ToString());
						}
						else
						{
							DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text""  onblur=""Blur()"" name=""text{0}"" value=""{1}"" >",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format(@"text{0}",i.ToString())].ToString()));
							ViewState.Add("fAgio",float.Parse(Request.Form[string.Format(@"text{0}",i.ToString())].ToString()));
						}
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="折扣率")
				{
					// An empty discount field shows the cached fAgio, so the rate persists across
					// postbacks.
					DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text""  onblur=""Blur()"" name=""text{0}"" value=""{1}"" >",i.ToString(),ViewState["fAgio"].ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="不含税金额" && Request.Form[string.Format(@"text{0}",i-2)].ToString().Trim()!="" && Request.Form[string.Format(@"text{0}",i-1)].ToString().Trim()!="")
				{
					// The amount is computed only when both fields to its left were posted
					// non-empty and no earlier column set blnError.
					if(blnError)
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
					}
					else
					{
						float fNoCessPrice=float.Parse(Request.Form[string.Format(@"text{0}",i-2)].ToString().Trim());
						float fNum=float.Parse(Request.Form[string.Format(@"text{0}",i-1)].ToString().Trim());

						// The fields two columns and one column to the left are multiplied. For
						// example, 12.5 and 4 give 50.
						float fsum=fNoCessPrice*fNum;
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text"" onmousedown=""Blur()""  name=""text{0}"" value=""{1}"" >",i.ToString(),fsum.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="不含税金额")
				{
					DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="税额" && Request.Form["text11"].ToString()!="" && Request["text10"].ToString()!="")
				{
					if(blnError)
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
					}
					else
					{
		
						// Unlike the offset-based columns, this one reads the fixed fields text11
						// and text10. For example, 10 × 4 = 40.
						float fNoCessMom=float.Parse(Request.Form["text11"].ToString())*float.Parse(Request.Form["text10"].ToString());
						// The product is scaled by the cached rate as a percentage. For example,
						// 40 with fCess 17 gives 40 × 0.17 = 6.8.
						float fMom=fNoCessMom*(( float.Parse(this.ViewState["fCess"].ToString()))/100);
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text""  onmousedown=""Blur()"" name=""text{0}""  value=""{1}"">",i.ToString(),fMom.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="税额")
				{
					DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="含税单价"&& Request["text11"].ToString()!="")
				{
					if(blnError)
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
					}
					else
					{
						// The tax-included unit price is text11 scaled up by the rate. For
						// example, 10 with fCess 17 gives 10 × 1.17 = 11.7. The cast needs fCess
						// to be stored as a boxed float, as it is when a rate is accepted.
						float fCess=1+(float)ViewState["fCess"]/100;
						float fPrice=float.Parse(Request.Form["text11"].ToString().Trim())*fCess;
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;"" type=""text"" onmousedown=""Blur()""  name=""text{0}"" value=""{1}"" >",i.ToString(),fPrice.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="含税单价")
				{
					DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="价税合计"&& Request.Form["text10"].ToString()!="" && Request["text11"].ToString()!="")
				{
					if(blnError)
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
					}
					else
					{
						float fCess=1+(float)ViewState["fCess"]/100;
						// The total multiplies text10, text11 and (1 + rate/100). For example, 4 ×
						// 10 × 1.17 = 46.8.
						float fPrice=float.Parse(Request.Form["text10"].ToString().Trim())*float.Parse(Request.Form["text11"].ToString())*fCess;
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;"" type=""text"" onmousedown=""Blur()""  name=""text{0}"" value=""{1}"" >",i.ToString(),fPrice.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="价税合计")
				{
					DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="原因码")
				{
					// The reason code follows the same pick-then-posted precedence, and the
					// Session pick is cleared after use.
					if(Session["strReasonCode"]!=null)
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""  ondblclick=""dblclick6()""  name=""text{0}""  value=""{1}""  >",i.ToString(),HttpUtility.HtmlEncode(Session["strReasonCode"].ToString()));
						Session.Remove("strReasonCode");					
					}
					else if(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()!="")
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""  ondblclick=""dblclick6()""  name=""text{0}""  value=""{1}""  >",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()));
					}
					else
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""  ondblclick=""dblclick6()""  name=""text{0}"" >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="预完工日")
				{
					// The two date fields are read-only in the browser. They change only through
					// their own Session keys, ChooseDateTime and ChooseDateTime1, each consumed
					// once.
					if(Session["ChooseDateTime"]!=null)
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt ; WIDTH: 100%;""   type=""text""   readOnly  ondblclick=""dblClickDate()""  name=""text{0}""  value=""{1}"" >",i.ToString(),HttpUtility.HtmlEncode(Session["ChooseDateTime"].ToString()));
						Session.Remove("ChooseDateTime");
					}
					else if(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()!="")
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;""   type=""text""   readOnly  ondblclick=""dblClickDate()""  name=""text{0}""  value=""{1}"" >",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()));
					}
					else
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt ; WIDTH: 100%;""   type=""text""   readOnly  ondblclick=""dblClickDate()""  name=""text{0}""  >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="预出货日")
				{
					if(Session["ChooseDateTime1"]!=null)
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt ; WIDTH: 100%;""   type=""text""   readOnly  ondblclick=""dblClickDate1()""  name=""text{0}""  value=""{1}"" >",i.ToString(),HttpUtility.HtmlEncode(Session["ChooseDateTime1"].ToString()));
						Session.Remove("ChooseDateTime1");
					}
					else if(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()!="")
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;""   type=""text""   readOnly  ondblclick=""dblClickDate1()""  name=""text{0}""  value=""{1}"" >",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()));
					}
					else
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;""   type=""text""   readOnly  ondblclick=""dblClickDate1()""  name=""text{0}""  >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="状态")
				{
					// The status is always set to this fixed text for the row being built,
					// whatever was posted.
					string Status="NA.未审核";
					DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;""   type=""text""   readOnly  name=""text{0}""  value=""{1}"">",i.ToString(),Status);
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="备注")
				{
					if(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()!="")
					{
						// maxLength limits the remark to 16 characters in the browser only. The
						// posted value is echoed back trimmed and HTML-encoded.
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;""   type=""text""  maxLength=""16""   name=""text{0}""  value=""{1}"">",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()));
					}
					else
					{
						DataGridPro1.theDataGrid.Items[intRow].Cells[i].Text=string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;""   type=""text""  maxLength=""16""    name=""text{0}"">",i.ToString());
					
					}
				}
			
			}
			// Removed only after every column has run, because the name, spec, unit and price
			// branches all test or read Session["BomID"].
			if(Session["BomID"]!=null)
				Session.Remove("BomID");
		}

		/// <summary>
		/// Returns the Session-picked material code when one is pending. Otherwise it returns the
		/// trimmed posted value of field text{col}, where col is the material-code column index the
		/// caller derives by offset.
		/// </summary>
		private string CurrentBomID(int col)
		{
			if(Session["BomID"]!=null)
				return Session["BomID"].ToString().Trim();
			return Request.Form[string.Format(@"text{0}",col)].ToString().Trim();
		}
	}
}
